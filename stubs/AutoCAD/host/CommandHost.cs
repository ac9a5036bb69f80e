// Host program of the CAD host stand-in: does the CAD host's part for a plug-in (load, Initialize, run commands, Terminate) and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.PlantInstance;
using CoreApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcadHost
{
    /// <summary>
    /// The host's session: a new drawing is open, the plug-ins are loaded and initialised, the
    /// commands run one after the other (text that a command sends to the command line runs
    /// right after it), and at the end the plug-ins are terminated.
    /// </summary>
    public class CommandHost
    {
        private readonly TextWriter _output;
        private readonly List<LoadedPlugin> _plugins = new List<LoadedPlugin>();
        private readonly bool _interactive;

        public CommandHost(TextReader input, TextWriter output)
        {
            _output = output;
            Editor.Input = input;
            Editor.Output = output;
            _interactive = input == Console.In && !Console.IsInputRedirected;
        }

        public int Run(string projectFolder, IEnumerable<string> pluginPaths, IEnumerable<string> commands)
        {
            CoreApplication.DocumentManager.Add(string.Empty);
            if (projectFolder != null && !OpenProject(projectFolder))
            {
                return 1;
            }

            foreach (string path in pluginPaths)
            {
                if (!Load(path))
                {
                    return 1;
                }
            }

            CoreApplication.RaiseIdle();
            var named = new Queue<string>(commands);
            while (true)
            {
                string line;
                if (Editor.HasQueuedInput || named.Count == 0)
                {
                    if (!Editor.HasQueuedInput && _interactive)
                    {
                        _output.Write("Command: ");
                    }

                    line = Editor.ReadInputLine();
                    if (line == null)
                    {
                        break;
                    }
                }
                else
                {
                    line = named.Dequeue();
                }

                if (!Execute(line))
                {
                    break;
                }
            }

            // Quitting closes the open drawings without saving them.
            foreach (Document open in CoreApplication.DocumentManager.Cast<Document>().ToList())
            {
                try
                {
                    open.CloseAndDiscard();
                }
                catch (Exception ex)
                {
                    _output.WriteLine("Close of " + open.Name + " failed: " + ex.Message);
                }
            }

            CoreApplication.RaiseQuit();
            PlantApplication.CloseProject();
            foreach (LoadedPlugin plugin in _plugins)
            {
                try
                {
                    plugin.Application?.Terminate();
                }
                catch (Exception ex)
                {
                    _output.WriteLine("Terminate failed: " + ex.Message);
                }
            }

            return 0;
        }

        /// <summary>Loads a plug-in assembly (a bare name beside this program) and calls Initialize on its extension application.</summary>
        public bool Load(string path)
        {
            string fullPath = File.Exists(path) ? Path.GetFullPath(path) : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            if (!File.Exists(fullPath))
            {
                _output.WriteLine("Cannot load " + path + ": file not found");
                return false;
            }

            LoadedPlugin plugin;
            try
            {
                // An assembly that is loaded already (by the host or as another plug-in's dependency) is not loaded twice.
                string fullName = AssemblyName.GetAssemblyName(fullPath).FullName;
                Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == fullName) ?? Assembly.LoadFrom(fullPath);
                plugin = new LoadedPlugin(assembly);
            }
            catch (Exception ex)
            {
                _output.WriteLine("Cannot load " + path + ": " + (ex is TargetInvocationException ? ex.InnerException : ex).Message);
                return false;
            }

            _plugins.Add(plugin);
            _output.WriteLine("Loaded " + plugin.Assembly.GetName().Name + " (" + plugin.Commands.Count + " commands)");
            if (plugin.Application != null)
            {
                try
                {
                    plugin.Application.Initialize();
                }
                catch (Exception ex)
                {
                    _output.WriteLine("Initialize failed: " + ex);
                }
            }

            return true;
        }

        /// <summary>Runs one command line (name, then what the command reads); false when the host should quit.</summary>
        public bool Execute(string line)
        {
            string text = new string(line.Where(c => c >= ' ').ToArray()).Trim();
            int space = text.IndexOf(' ');
            string name = (space < 0 ? text : text.Substring(0, space)).TrimStart('_', '.');
            if (space >= 0)
            {
                Editor.QueueInput(text.Substring(space + 1) + "\n");
            }

            if (name.Length == 0)
            {
                return true;
            }

            Document document = CoreApplication.DocumentManager.MdiActiveDocument;
            switch (name.ToUpperInvariant())
            {
                case "QUIT":
                case "EXIT":
                    return false;
                case "NETLOAD":
                    Load(Editor.ReadInputLine() ?? string.Empty);
                    return true;
                case "OPEN":
                    Open((Editor.ReadInputLine() ?? string.Empty).Trim().Trim('"'));
                    return true;
                case "QSAVE":
                    RunHostCommand(document, name, d =>
                    {
                        if (Path.IsPathRooted(d.Name))
                        {
                            d.Database.SaveAs(d.Name, DwgVersion.Current);
                        }
                    });
                    return true;
                case "CLOSE":
                    RunHostCommand(document, name, d => d.CloseAndDiscard());
                    return true;
                case "REGEN":
                    RunHostCommand(document, name, d => { });
                    return true;
                case Autodesk.ProcessPower.PnP3dObjects.PipeRouter.CommandName:
                    RunHostCommand(document, name, d => Autodesk.ProcessPower.PnP3dObjects.PipeRouter.PlantPipeAdd(d));
                    return true;
            }

            LoadedPlugin plugin = _plugins.FirstOrDefault(p => p.Commands.ContainsKey(name));
            if (plugin == null)
            {
                _output.WriteLine("Unknown command \"" + name.ToUpperInvariant() + "\".");
                return true;
            }

            if (document != null && CoreApplication.DocumentManager.RaiseLockModeChanged(document, name))
            {
                _output.WriteLine("Command " + name + " was vetoed.");
                return true;
            }

            bool failed = false;
            document?.RaiseCommandWillStart(name);
            try
            {
                plugin.Invoke(plugin.Commands[name]);
            }
            catch (TargetInvocationException ex)
            {
                failed = true;
                _output.WriteLine("Command " + name + " failed: " + ex.InnerException);
            }

            document?.RaiseCommandEnded(name, failed);
            ModelessWindows.Wait();
            CoreApplication.RaiseIdle();
            return true;
        }

        /// <summary>Runs a command of the host or of the Plant add-on (pipe routing) in the document, between its command events (a closed document raises no end).</summary>
        private void RunHostCommand(Document document, string name, Action<Document> command)
        {
            if (document == null)
            {
                return;
            }

            bool failed = false;
            document.RaiseCommandWillStart(name);
            try
            {
                command(document);
            }
            catch (Exception ex)
            {
                failed = true;
                _output.WriteLine("Command " + name + " failed: " + ex.Message);
            }

            if (!document.IsDisposed)
            {
                document.RaiseCommandEnded(name, failed);
            }
        }

        /// <summary>Opens a drawing (a relative path: in the current project's folder, else in the working folder) and makes it the current one, as a user opens one from the project.</summary>
        private void Open(string path)
        {
            string projectFolder = PlantApplication.CurrentProject?.ProjectFolderPath;
            string inProject = projectFolder == null || path.Length == 0 ? null : Path.Combine(projectFolder, path);
            try
            {
                Document opened = CoreApplication.DocumentManager.Open(inProject != null && File.Exists(inProject) ? inProject : path, false);
                _output.WriteLine("Drawing " + opened.Name + " opened");
            }
            catch (Exception ex)
            {
                _output.WriteLine("Command OPEN failed: " + ex.Message);
            }
        }

        /// <summary>Opens the Plant project of the folder (its Project.xml) as the current project.</summary>
        private bool OpenProject(string projectFolder)
        {
            string projectFile = Directory.Exists(projectFolder) ? Path.Combine(projectFolder, "Project.xml") : projectFolder;
            try
            {
                PlantApplication.OpenProject(projectFile);
                _output.WriteLine("Project " + PlantApplication.CurrentProject.Name + " opened");
                return true;
            }
            catch (Exception ex)
            {
                _output.WriteLine("Cannot open project " + projectFolder + ": " + ex.Message);
                return false;
            }
        }
    }
}
