// Host program of the CAD host stand-in: does the CAD host's part for a plug-in (load, Initialize, run commands, Terminate) and no more.
using System;
using System.Collections.Generic;

namespace AcadHost
{
    /// <summary>
    /// AcadHost [--project DIR] &lt;plugin.dll&gt;… [COMMAND …]: loads the plug-ins (a bare name is
    /// looked for beside this program), runs the named commands, then those typed at the
    /// Command: prompt until the end of input.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string projectFolder = null;
            var plugins = new List<string>();
            var commands = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--project" && i + 1 < args.Length)
                {
                    projectFolder = args[++i];
                }
                else if (args[i].EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    plugins.Add(args[i]);
                }
                else
                {
                    commands.Add(args[i]);
                }
            }

            if (plugins.Count == 0)
            {
                Console.Error.WriteLine("usage: AcadHost [--project DIR] <plugin.dll>... [COMMAND ...]");
                return 2;
            }

            ProductRegistration.Register();
            return new CommandHost(Console.In, Console.Out).Run(projectFolder, plugins, commands);
        }
    }
}
