using DevExpress.Skins;
using log4net.Repository;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenroNor.AcPlant;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    ///     Equivalent to PlantIso main entry method
    /// </summary>
    internal static class Program
    {
        /// <summary>
        ///     Grants access to the Log
        /// </summary>
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        ///     The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Any exception from setup or from the running application ends up in the catch below,
            // which logs it and shows the message; Main then returns normally.
            try
            {
                // First thing to do is add our resolvers...
                SetupAssemblySearch();
                // Setup Logging
                // We set this up after the assembly search as we 
                // assume the Log4net dll is going to be in one of our
                // module paths
                SetupLogging("PlantDataManager.log4net.xml");

                Log.Info(@"[Base Initialize] - PlantDataManager ... start");

                // Catch terminating events
                AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;

                // Setup the windows stuff
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Log.Info(@"[Base Initialize] - PlantDataManager ... end");

                // Blocks until the main form closes; the OLE DB pool is released later in
                // ProcessExit.
                Application.Run(new AppMain(args));
            }
            catch (Exception ex)
            {
                Log.Error("[Base Initialize] - PlantDataManager ... error", ex);
                EditorHelper.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        ///     Prevent multiple instances
        /// </summary>
        private static readonly Mutex _appMutex = new Mutex(true, "PlantDataManager_24E1F545-C2B3-494b-8343-994DD72CFCF4");

        #region Loging

        private static log4net.Repository.ILoggerRepository _loggingRepository = null;

        /// <summary>
        ///     Creates and sets up the log4net framework for this
        ///     appliaction
        /// </summary>
        /// <param name="logFileName">
        ///     The name of the config file to use for this run
        /// </param>
        private static void SetupLogging(string logFileName)
        {
            try
            {
                // We need to provide a custom repository for this anything and all plugins...so they don't conflict...
                _loggingRepository = PlantToolLogger.LogHelper.CreateRepository(Assembly.GetExecutingAssembly(),
                    throwOnError: true);

                // We know that this couldn't be loaded till we added the module path for the search, and
                // even if it could...very unlikely it knows to look in the PlantIso Module directory for the config
                // file...
                // Where are we?
                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // An empty location skips XML configuration and leaves the repository as created.
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                // The config file is read from the parent of the executable's folder, not from
                // beside the executable.
                var info = Directory.GetParent(path);
                if (info == null)
                {
                    return;
                }

                path = info.FullName;
                // Set the configuration file to the given config file that sits in the parent directory
                var configFile = Path.Combine(path, logFileName);
                // A missing or bad config file is swallowed by the catch below, so the application
                // still starts without this configuration.
                log4net.Config.XmlConfigurator.Configure(_loggingRepository, new FileInfo(configFile));
            }
            catch (Exception)
            {
                // Not going to do anything here, since we are going to use the 
                // BasicConfiguration call when the LogHelper is invoked...
            }
        }

        #endregion Loging

        #region Termination

        private static void OnApplicationExit(object sender, EventArgs e)
        {
            FenroNor.ElriTor.ExternalData.ExternalDataSource.ReleaseOleDbConnectionPool();
        }

        #endregion Termination

        #region Assembly Resolution

        /// <summary>
        ///     Contains the module paths where we expect to find our assemblies
        /// </summary>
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

        private static List<string> _moduleDirectories = null;

        public static string GeneralDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries");

        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();

        private static Dictionary<string, AssemblyName> _allLoadedDll = new Dictionary<string, AssemblyName>();
        private static Dictionary<string, AssemblyName> _allLoadedDllFromEventHandler = new Dictionary<string, AssemblyName>();

        /// <summary>
        ///     Attaches our custom resolution delegates to the AppDomain
        /// </summary>
        private static void SetupAssemblySearch()
        {
            // Search order is the order added: the folder beside the entry assembly first, then
            // FrameWork, DwgViewer and finally the general Libraries folder.
            AddModulDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "PlantDataManager"));

            AddModulDirectory(Path.Combine(GeneralDllPath, "FrameWork"));
            AddModulDirectory(Path.Combine(GeneralDllPath, "FrameWork", "DwgViewer"));


            AddModulDirectory(GeneralDllPath);

            // Both handlers are attached after the directories are filled, so the first resolve
            // request already sees the full list.
            var currentDomain = AppDomain.CurrentDomain;
            // Called when the assembly was not found in the 
            // AppDomain.CurrentDomain.BaseDirectory...we could add the bin folder to the base directory but
            // we would be changing the behavoire for all plugins and applications...not sure
            // that is what we want
            currentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            // Log loaded asemblies
            //
            // Called after the Assemlby is loaded
            currentDomain.AssemblyLoad += new AssemblyLoadEventHandler(AssemblyLoadEventHandler);
        }

        /// <summary>
        /// Add a module directory to the search path.
        /// </summary>
        /// <param name="modulPath"></param>
        /// <param name="position"></param>
        public static void AddModulDirectory(string modulPath, int position = -1)
        {
            if (string.IsNullOrWhiteSpace(modulPath))
                return;

            // An empty list is also replaced with a new one, which drops the reference any caller
            // passed in through the setter.
            if (ModuleDirectories is null || ModuleDirectories.Count is 0)
                ModuleDirectories = new List<string>();

            // Duplicates are skipped with an ordinal, case-sensitive match, so paths differing
            // only in case or a trailing slash are both kept.
            if (!ModuleDirectories.Contains(modulPath))
            {
                // A position beyond Count makes Insert throw ArgumentOutOfRangeException; -1 or
                // any negative value appends.
                if (position > -1)
                    ModuleDirectories.Insert(position, modulPath);
                else
                    ModuleDirectories.Add(modulPath);
            }
        }

        public static void AddNativeDllDirectory(string directory)
        {
        }

        internal static void GetAssemblyInformation()
        {
            // Rebuilt on every call; an assembly name found in more than one source keeps the
            // entry from the last source looped.
            _allLoadedDll = new Dictionary<string, AssemblyName>();

            // Loop all AppDomain Assemblies.GetAssemblies() first
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var assemblyName = assembly.GetName();
                var name = assemblyName.Name;
                if (name != null)
                {
                    _allLoadedDll[name] = assemblyName;
                }
            }

            // Then loop the referenced assemblies....
            foreach (var assembly in Assembly.GetExecutingAssembly().GetReferencedAssemblies()
                .Select(item => Assembly.Load(item))
                .ToList())
            {
                var assemblyName = assembly.GetName();
                var name = assemblyName.Name;
                if (name != null)
                {
                    _allLoadedDll[name] = assemblyName;
                }
            }

            // Finaly...save anything we loaded using the Load event hanlder...
            foreach (KeyValuePair<string, AssemblyName> assemblyEvent in _allLoadedDllFromEventHandler)
            {
                // Entries seen by the load event override the others because this loop runs last.
                _allLoadedDll[assemblyEvent.Key] = assemblyEvent.Value;
            }
        }

        /// <summary>
        ///     For debugging - presents a dump of all the assemblies loaded
        ///     in the current AppDomain
        /// </summary>
        /// <returns>a string dump of the loaded assemblies</returns>
        public static string LoadedAssembliesStr
        {
            get
            {
                // Stays null when no assemblies are found, so callers can receive null rather than
                // an empty string.
                string assemblyString = null;
                string line = new string('-', 80);
                GetAssemblyInformation();
                bool first = true;
                // Sorted without regard to case so the dump order stays stable from run to run.
                foreach (string assemblyname in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    // The separator is written once before the first entry; every entry then ends
                    // with its own separator.
                    if (first)
                    {
                        assemblyString += line + Environment.NewLine;
                    }
                    AssemblyName assemblyInfo = _allLoadedDll[assemblyname];
                    assemblyString += string.Format("{0}{5}    Assembly Version: {1}{5}    Details: {2}{5}    CodeBase: {3}{5}{4}{5}",
                        assemblyname, assemblyInfo.Version, assemblyInfo.FullName, assemblyInfo.CodeBase, line, Environment.NewLine);
                    first = false;
                }
                return assemblyString;
            }
        }

        public static void LogLoadedAssemlyDefinitions()
        {
            DateTime now = DateTime.Now;
            // The file name has second resolution, so two calls within the same second target the
            // same file and the later one overwrites it. A null CurrentAutoCadVersionDisplay
            // formats as nothing.
            using (StreamWriter outputFile = new StreamWriter(Path.Combine(Path.GetTempPath(), string.Format("PlantDataManager{0}_LoadedAssemblies_{1:yyMMdd_HHmmss}.log", CurrentAutoCadVersionDisplay, now))))
            {
                outputFile.WriteLine(string.Format("PlantDataManager loaded assemblies {0}{1}", now, Environment.NewLine));
                outputFile.Write(LoadedAssembliesStr);
            }

            // Writes a second file listing native and managed modules of the process, sorted by
            // path.
            LogProcessLoadedAssemblyFiles();
        }

        public static string? CurrentAutoCadVersionDisplay { get; set; }

        public static void LogProcessLoadedAssemblyFiles()
        {
            // Log all loaded assemlies
            List<string> loadedAssemblyFiles = new List<string>();
            foreach (ProcessModule mod in Process.GetCurrentProcess().Modules)
            {
                loadedAssemblyFiles.Add(mod.FileName);
            }
            loadedAssemblyFiles.Sort();

            DateTime now = DateTime.Now;
            // Same naming scheme as the assembly dump, so both files from one call share a
            // timestamp prefix when written within the same second.
            using (StreamWriter outputFile = new StreamWriter(Path.Combine(Path.GetTempPath(), string.Format("PlantDataManager{0}_ProcessLoadedAssemlyFiles_{1:yyMMdd_HHmmss}.log", CurrentAutoCadVersionDisplay, now))))
            {
                outputFile.WriteLine(string.Format("PlantDataManager loaded assemblies files by process {0}{1}", now, Environment.NewLine));
                outputFile.Write(string.Join(Environment.NewLine, loadedAssemblyFiles));
            }
        }


        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = args.Name.Split(',')[0] + ".dll";
            IList<string> moduleDirs = ModuleDirectories;


            // If the requested assembly is DocumentFormat.OpenXM, we need to exclude the AutoCad paths
            // When using PLAN3D, we have to throw out the Autocad specific assemblies...
            if (string.Equals(assemblyName, "DocumentFormat.OpenXml.dll", System.StringComparison.OrdinalIgnoreCase))
            {
                // A filtered copy is built so the shared ModuleDirectories list is never altered;
                // only this one lookup skips every path containing "PLNT3D".
                List<string> modules = new List<string>();
                foreach (string libPath in ModuleDirectories)
                {
                    if (libPath is not null && !libPath.Contains("PLNT3D"))
                    {
                        modules.Add(libPath);
                    }
                }

                moduleDirs = modules;
            }

            // Any other assembly name searches the full module list in its current order.
            return PlantTools.AssemblyResolution.PlantToolsAssemblyResolver.ResolveViaAppDomain(args, moduleDirs);
        }

        private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            var loadedAssembly = args.LoadedAssembly;

            // Keyed by full name, so each loaded version gets its own entry; a later load with the
            // same full name overwrites the code base.
            _loadedDll[args.LoadedAssembly.FullName] = loadedAssembly.CodeBase;
            var assemblyName = loadedAssembly.GetName();
            var name = assemblyName.Name;
            if (name != null)
            {
                // Keyed by simple name only, so when two versions load, the later one replaces the
                // earlier in this map.
                _allLoadedDllFromEventHandler[name] = assemblyName;
            }
        }

        #endregion Assembly Resolution
    }
}
