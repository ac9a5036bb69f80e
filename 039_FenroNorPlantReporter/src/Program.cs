/*
 * Starts a Windows Forms reporting application. It first registers extra assembly search
 * directories and load hooks, then configures log4net from an XML file in the directory above the
 * executable, and finally runs AppMain. The module directory list is passed to the shared resolver
 * whenever normal assembly probing fails, and the diagnostic log methods also write it out. The
 * load event handler records each assembly load. GetAssemblyInformation merges those records with
 * the domain's assemblies and the executable's references, and the string and log methods format
 * that merge into temp-folder files. Search setup runs before logging setup, so assemblies the
 * logging code needs can already be found through the added directories.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using FenroNor.PlantTools.AssemblyResolution;
using FenroNor.PlantToolLogger;
using log4net;
using log4net.Repository;
using log4net.Config;
using FenroNor.PlantTools;
using System.Linq;
using System.Diagnostics;

namespace FenroNor.PlantReporter
{
    static class Program
    {
        /// <summary>
        /// Named mutex, requested with initial ownership as soon as the static class initializes;
        /// the static field keeps it reachable for the whole process.
        /// </summary>
        private static readonly Mutex _appMutex = new Mutex(true, "PlantReporter_88ECD82F-9BFD-455a-A784-D62E9F0ACDE7");
        /// <summary>
        /// Fetched from LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }
        private static ILoggerRepository _loggingRepository = null;
        /// <summary>
        /// Maps an assembly's full name to its code base, or to null for dynamic assemblies; only
        /// the load event handler writes it.
        /// </summary>
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
        /// <summary>
        /// Stays null until the first AddModulDirectory call creates the list.
        /// </summary>
        private static List<string> _moduleDirectories = null;
        /// <summary>
        /// Public and mutable; the FrameWork subfolder and this folder itself become search
        /// directories.
        /// </summary>
        public static string GeneralDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "FenroNor", "PlantTools", "General", "Libraries");
        // List of loaded dlls
        private static Dictionary<string, AssemblyName> _allLoadedDll = new Dictionary<string, AssemblyName>();
        /// <summary>
        /// Keyed by simple name, so a later load of the same name replaces the earlier entry.
        /// </summary>
        private static Dictionary<string, AssemblyName> _allLoadedDllFromEventHandler = new Dictionary<string, AssemblyName>();

        /// <summary>
        /// Created lazily by DummyLogFileName.
        /// </summary>
        private static string _dummyLogFileName = null;

        /// <summary>
        /// Main entry point of the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Must run before any code that needs assemblies from the added directories.
                SetupAssemblySearch();

                SetupLogging("PlantReporter.log4net.xml");
                Log.Info("[Base Initialize] - PlantReporter ... start");

                AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Log.Info("[Base Initialize] - PlantReporter ... end");
                // Blocks until the application's message loop ends.
                Application.Run(new AppMain(args));
            }
            catch (Exception ex)
            {
                Log.Error("[Base Initialize] - PlantReporter ... error", ex);
            }
        }

        private static void SetupLogging(string logFileName)
        {
            try
            {
                // The repository is created even if a later early return leaves it unconfigured;
                // any exception in this method is swallowed, so startup continues without file
                // logging.
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);
                string curAssemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(curAssemblyDir))
                {
                    return;
                }
                DirectoryInfo parentDir = System.IO.Directory.GetParent(curAssemblyDir);
                if (parentDir == null)
                {
                    return;
                }
                // The config is looked for one level up: an executable in X\bin gives
                // X\PlantReporter.log4net.xml.
                curAssemblyDir = parentDir.FullName;

                string logFilePath = Path.Combine(curAssemblyDir, logFileName);
                XmlConfigurator.Configure(_loggingRepository, new FileInfo(logFilePath));
            }
            catch (Exception) { }
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setup assembly search 
        /// </summary>
        /// First we will check for an PlantReporter directory where our PRsingle dll is
        private static void SetupAssemblySearch()
        {
            // Search order is the executable's PlantReporter subfolder, then the FrameWork
            // libraries, then the general libraries.
            AddModulDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "PlantReporter"));
            AddModulDirectory(Path.Combine(GeneralDllPath, "FrameWork"));
            AddModulDirectory(GeneralDllPath);

            // Add event callbacks for failed assembly loads and resolution of new assemblies
            AppDomain domain = AppDomain.CurrentDomain;
            // AssemblyResolve fires only after normal probing fails; AssemblyLoad fires for every
            // successful load.
            domain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            domain.AssemblyLoad += AssemblyLoadEventHandler;
        }

        /// <summary>
        /// Add a directory to the list of directories to be scanned at load time
        /// </summary>
        /// <param name="modulPath">The directory to be added</param>
        /// <param name="position">The position for the search list. -1 is the end of the list.</param>
        public static void AddModulDirectory(string modulPath, int position = -1)
        {
            if(string.IsNullOrWhiteSpace(modulPath))
            {
                return;
            }
            // A null or empty list is replaced by a fresh one; nothing is lost in either case.
            if(ModuleDirectories == null || ModuleDirectories.Count == 0)
            {
                ModuleDirectories = new List<string>();
            }
            // Duplicates are skipped using case-sensitive string equality. Position 0 puts the
            // directory at the front; a position beyond the count makes Insert throw
            // ArgumentOutOfRangeException.
            if (!ModuleDirectories.Contains(modulPath))
            {
                if (position > -1)
                {
                    ModuleDirectories.Insert(position, modulPath);
                }
                else
                {
                    ModuleDirectories.Add(modulPath);
                }
            }
        }

        public static void AddNativeDllDirectory(string directory)
        {
            // Intentionally left blank
        }

        public static List<string> ModuleDirectories { get => _moduleDirectories; set => _moduleDirectories = value; }

        internal static void GetAssemblyInformation()
        {

            // Rebuilt on every call, so entries reflect the current state only.
            _allLoadedDll = new Dictionary<string, AssemblyName>();

            // Get the assemblies of the current domain
            List<Assembly> listDomainAssemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            foreach (Assembly asm in listDomainAssemblies)
            {
                AssemblyName an = asm.GetName();
                if (an.Name != null)
                {
                    // Keyed by simple name; of several versions with one name, the last seen wins.
                    _allLoadedDll[an.Name] = an;
                }
            }

            // Get the assemblies referenced by this assembly
            List<Assembly> listOfReferences = Assembly.GetExecutingAssembly().GetReferencedAssemblies().Select(item => Assembly.Load(item)).ToList();
            foreach (Assembly asm in listOfReferences)
            {
                AssemblyName an = asm.GetName();
                _allLoadedDll[an.Name] = an;
            }

            // add the assemblies recorded by the load event handler
            foreach (KeyValuePair<string, AssemblyName> asm in _allLoadedDllFromEventHandler)
            {
                // Entries from the load handler are applied last and override the earlier sources.
                _allLoadedDll[asm.Key] = asm.Value;
            }
        }

        public static string LoadedAssembliesStr
        {
            get
            {
                // Remains null when no assemblies are known; appending to a null string acts like
                // appending to an empty one.
                string allLoadedAssemblies = null;
                string separator = new string('-', 80);
                GetAssemblyInformation();

                bool firstItem = true;
                // Ordered case-insensitively. Each entry prints the name, version, full name and
                // code base, then a separator line.
                foreach (string name in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    // The separator is written once at the top; every entry already closes with
                    // its own separator.
                    if (firstItem)
                    {
                        allLoadedAssemblies += separator + Environment.NewLine;
                    }
                    AssemblyName an = _allLoadedDll[name];
                    allLoadedAssemblies += String.Format("{0}" +
                        "{5}    Assembly Version: {1}" +
                        "{5}    Details: {2}" +
                        "{5}    CodeBase: {3}" +
                        "{5}{4}{5}", name, an.Version, an.FullName, an.CodeBase, separator, Environment.NewLine);
                    firstItem = false;
                }
                return allLoadedAssemblies;
            }
        }

        public static string CurrentAutoCadVersionDisplay { get; set; }

        /// <summary>
        /// Write a log with all loaded assembly names and locations to the temp folder (PlantReporter*_LoadedAssemblies_*.log)
        /// </summary>
        public static void LogLoadedAssemblyDefinitions()
        {
            DateTime creationDate = DateTime.Now;
            // The timestamp has one-second resolution, so two calls in the same second write the
            // same file, and the later call overwrites it. A null version display becomes empty
            // text in the name.
            string filePath = Path.Combine(Path.GetTempPath(), $"PlantReporter{CurrentAutoCadVersionDisplay}_LoadedAssemblies_{creationDate.ToString("yyMMdd_HHmmss")}.log");
            using (StreamWriter w = new StreamWriter(filePath))
            {
                w.WriteLine($"PlantReporter loaded assemblies {creationDate}{Environment.NewLine}");
                w.Write(LoadedAssembliesStr);
            }
            // Also writes the search directories and the process module list to a second file.
            LogProcessLoadedAssemblyFiles();

        }

        public static void LogProcessLoadedAssemblyFiles()
        {
            List<string> modulList = new List<string>();
            // Process modules are the files mapped into the process, native and managed alike.
            foreach (ProcessModule m in Process.GetCurrentProcess().Modules)
            {
                modulList.Add(m.FileName);
            }
            modulList.Sort();

            DateTime creationDate = DateTime.Now;
            string filePath = Path.Combine(Path.GetTempPath(), $"PlantReporter{CurrentAutoCadVersionDisplay}_ProcessLoadedAssemlyFiles_{creationDate.ToString("yyMMdd_HHmmss")}.log");
            using (StreamWriter w = new StreamWriter(filePath))
            {
                w.WriteLine($"PlantReporter assemblies files additional search path {creationDate}{Environment.NewLine}");
                // Relies on SetupAssemblySearch having created the list; String.Join throws on a
                // null list.
                w.Write(String.Join(Environment.NewLine, ModuleDirectories));
                w.Write(Environment.NewLine);
                w.Write(Environment.NewLine);
                w.Write(Environment.NewLine);
                w.WriteLine($"PlantReporter loaded assemblies files by process {creationDate}{Environment.NewLine}");
                w.Write(String.Join(Environment.NewLine, modulList));
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Resolution goes through the current search directory list, so directories added
            // later are used too.
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        private static string DummyLogFileName
        {
            get
            {
                // The first read creates an empty file and caches its path; later reads return the
                // cached path without touching the file.
                if (String.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = Path.Combine(Path.GetTempPath(), $"PlantReporter_LoadedAssemblies.log");
                    using (var fs = File.Create(_dummyLogFileName))
                    {
                        // Do nothing
                    }
                }
                return _dummyLogFileName;
            }
        }

        private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            Assembly asm = args.LoadedAssembly;
            // Dynamic assemblies have no code base, so null is stored for them.
            _loadedDll[asm.FullName] = asm.IsDynamic ? null : asm.CodeBase;

            AssemblyName an = asm.GetName();
            _allLoadedDllFromEventHandler[an.Name] = an;
        }
    }
}
