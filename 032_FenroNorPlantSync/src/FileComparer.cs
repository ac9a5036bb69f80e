using System;
using System.Diagnostics;
using System.IO;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Starts the compare tool of the PlantSync settings on a source and a target file. The
    /// command line is the tool's path (quoted, or up to ".exe") followed by its arguments, in
    /// which %S stands for the source file and %T for the target file.
    /// </summary>
    internal static class FileComparer
    {
        internal static bool DoesCompareToolExist(string commandLine)
        {
            string tool = SplitCommandLine(commandLine, out _);
            return !string.IsNullOrEmpty(tool) && File.Exists(tool);
        }

        internal static void Launch(string sourceFile, string targetFile, string commandLine)
        {
            string tool = SplitCommandLine(commandLine, out string arguments);
            if (string.IsNullOrEmpty(tool))
                return;

            arguments = arguments.Replace("%S", "\"" + sourceFile + "\"").Replace("%T", "\"" + targetFile + "\"");
            Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false });
        }

        private static string SplitCommandLine(string commandLine, out string arguments)
        {
            arguments = string.Empty;
            if (string.IsNullOrWhiteSpace(commandLine))
                return null;

            commandLine = commandLine.Trim();
            int end;
            string tool;
            if (commandLine.StartsWith("\""))
            {
                end = commandLine.IndexOf('"', 1);
                if (end < 0)
                    return commandLine.Trim('"');
                tool = commandLine.Substring(1, end - 1);
                end++;
            }
            else
            {
                int exe = commandLine.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                end = exe >= 0 ? exe + 4 : (commandLine.IndexOf(' ') >= 0 ? commandLine.IndexOf(' ') : commandLine.Length);
                tool = commandLine.Substring(0, end);
            }

            arguments = commandLine.Substring(end).Trim();
            return tool;
        }
    }
}
