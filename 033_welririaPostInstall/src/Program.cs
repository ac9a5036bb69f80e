/*
 * Entry point that sets up assembly resolution and then runs the post-install step, so that
 * libraries outside the executable's folder can be found. Main registers two module directories
 * under the common application data Libraries path, hooks AssemblyResolve and AssemblyLoad, and
 * then returns the code from PostInstall.PostInstallExecute, or -1 if it throws. The resolver
 * searches ModuleDirectories in order and removes directories it finds missing. The remaining
 * members collect the loaded assemblies and format them for a log in the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;

namespace welriria.PostInstall
{
    internal class Program
    {
        /// <summary>
        /// Maps each loaded assembly's full name to its CodeBase, or to an empty string for dynamic
        /// assemblies; AssemblyLoadEventHandler fills it.
        /// </summary>
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
        /// <summary>
        /// Stays null until AddModulDirectory first runs, and the resolve handler enumerates it, so
        /// SetupAssemblySearch must run before any resolution is needed.
        /// </summary>
        private static List<String> _moduleDirectories = null;
        public static string GeneralDllPath = Path.Combine(new[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries" });
        private static Dictionary<string, AssemblyName> _allLoadedDll = new Dictionary<string, AssemblyName>();
        private static string _dummyLogFileName = null;

        private static int Main(string[] args)
        {
            int retval = 0;
            try
            {
                // This must come before PostInstallExecute, because the assemblies that method
                // references are resolved when it first runs.
                SetupAssemblySearch();
                AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnApplicationExit);

                retval = PostInstall.PostInstallExecute(args);
            }
            catch (Exception)
            {
                retval = -1;
            }
            return retval;
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
        }

        private static void SetupAssemblySearch()
        {
            // Registration order sets search priority: the FrameWork subfolder is checked before
            // the Libraries folder itself.
            AddModulDirectory(Path.Combine(GeneralDllPath, "FrameWork"));

            AddModulDirectory(GeneralDllPath);

            AppDomain currentDomain = AppDomain.CurrentDomain;

            // Add the handler to automatically resolve assemblies
            currentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            currentDomain.AssemblyLoad += new AssemblyLoadEventHandler(AssemblyLoadEventHandler);
        }

        public static void AddModulDirectory(string modulPath)
        {
            if (string.IsNullOrWhiteSpace(modulPath))
                return; // no path added

            if (ModuleDirectories == null || ModuleDirectories.Count == 0) // initialization
                ModuleDirectories = new List<string>();

            // Duplicates are skipped by exact, case-sensitive string comparison, so the same
            // folder written with different casing is added twice.
            if (!ModuleDirectories.Contains(modulPath))
                ModuleDirectories.Add(modulPath); // add to list
        }

        public static List<string> ModuleDirectories
        {
            get
            {
                return _moduleDirectories;
            }

            set
            {
                _moduleDirectories = value;
            }
        }

        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            // The dictionary is rebuilt on each call and keyed by simple name, so assemblies
            // sharing a name collapse into the last one enumerated.
            _allLoadedDll = new Dictionary<string, AssemblyName>();
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in assemblies)
            {
                AssemblyName assemblyName = asm.GetName();
                string key = assemblyName.Name;
                if (key == null) continue;
                _allLoadedDll[key] = assemblyName;
            }
        }

        public static string LoadedAssembliesStr
        {
            get
            {
                string msg = null;
                const int cbLen = 80;
                string codebaseLine = new string('-', cbLen);
                GetAssemblyInformation();
                bool first = true;
                // Keys are sorted case-insensitively, and each name gets a block of version, full
                // name and CodeBase closed by a dashed line; because msg starts as null, the
                // result is null when no keys exist.
                foreach (var key in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (first)
                        msg += $"{codebaseLine}{Environment.NewLine}";
                    var assyDef = _allLoadedDll[key];
                    msg += $"{key}{Environment.NewLine}" +
                                $"    Assembly Version: {assyDef.Version}{Environment.NewLine}" +
                                $"    Details: {assyDef.FullName}{Environment.NewLine}" +
                                $"    CodeBase: {assyDef.CodeBase}{Environment.NewLine}" +
                                $"{codebaseLine}{Environment.NewLine}";
                    first = false;
                }
                return msg;
            }
        }

        private static void LogLoadedAssemlyDefinitions()
        {
            DateTime now = DateTime.Now;
            // The timestamp has one-second resolution, so two runs in the same second share a file
            // name and the StreamWriter overwrites the earlier log.
            string logFileName = Path.Combine(Path.GetTempPath(), String.Format("PostInstall_LoadedAssemblies_{0}.log", now.ToString("yyMMdd_HHmmss")));
            using (StreamWriter outputFile = new StreamWriter(logFileName))
            {
                outputFile.WriteLine(String.Format("PostInstall loaded assemblies {0}\n", now.ToString()));
                outputFile.Write(LoadedAssembliesStr);
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            List<String> assembliesToRemove = null; // missing dirs

            foreach (var modulPath in ModuleDirectories)
            {
                if (Directory.Exists(modulPath))
                {
                    DirectoryInfo directory = new DirectoryInfo(modulPath);
                    // args.Name is a display name such as "Name, Version=..., Culture=...", and
                    // only the part before the first comma is used, so the version is ignored and
                    // the first matching file found wins.
                    string dllName = args.Name.Split(',')[0] + ".dll";
                    var myFile = directory.GetFiles().FirstOrDefault(i => i.Name.Equals(dllName, StringComparison.CurrentCultureIgnoreCase));

                    if (null == myFile)
                        continue;

                    // A hit returns at once, so directories found missing earlier in this search
                    // are not removed.
                    return Assembly.LoadFrom(myFile.FullName);
                }
                else
                {
                    if (assembliesToRemove == null)
                        assembliesToRemove = new List<string>();
                    assembliesToRemove.Add(modulPath);
                }
            }

            // Removal waits until after the loop because changing ModuleDirectories while
            // enumerating it would throw.
            if (assembliesToRemove != null)
            {
                foreach (var assyPath in assembliesToRemove)
                {
                    ModuleDirectories.Remove(assyPath);
                }
            }

            // Returning null lets the runtime report its usual load failure.
            return null;
        }

        private static string DummyLogFileName
        {
            get
            {
                // The empty file is created only on first access; later reads return the cached
                // path without touching the file.
                if (String.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = Path.Combine(Path.GetTempPath(), "PostInstall_LoadedAssemblies.log");
                    using (File.Create(_dummyLogFileName)) { }
                }
                return _dummyLogFileName;
            }
        }

        private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            // Reading CodeBase on a dynamic assembly throws, which is why dynamic assemblies get
            // an empty string; a repeated full name overwrites its earlier entry.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.CodeBase; 
        }
    }
}
