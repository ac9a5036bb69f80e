/*
 * Starts the desktop application and gathers assembly diagnostics. Main first installs the
 * assembly search, then sets up log4net from a config file in the parent of the executing
 * assembly's folder. It then hooks process exit to release the OLE DB connection pool and runs
 * AppMain with the command-line arguments. When the runtime cannot resolve an assembly, it looks
 * in ModuleDirectories, except that DocumentFormat.OpenXml skips any folder whose path contains
 * "PLNT3D". Each load is recorded by the load handler, and the diagnostic methods merge those
 * records with the AppDomain's assemblies and write timestamped reports to the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using FenroNor.AcPlant;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantDataManager;
using FenroNor.PlantTools.AssemblyResolution;
using FenroNor.PlantToolLogger;
using log4net;
using log4net.Config;
using log4net.Repository;


namespace FenroNor.PlantDataManager
{
	static class Program
    {
       /// <summary>
       /// Requests initial ownership when the class is first used; the static field keeps the mutex
       /// referenced for the life of the process.
       /// </summary>
       static readonly Mutex _appMutex = new Mutex(true, @"PlantDataManager_24E1F545-C2B3-494b-8343-994DD72CFCF4");
        
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features such as dialogs
        /// and the clipboard.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Runs before logging so that the resolve and load handlers are already installed
                // when logging and later libraries load assemblies.
                SetupAssemblySearch();

                SetupLogging("PlantDataManager.log4net.xml");
                Log.Info("[Base Initialize] - PlantDataManager ... start");
                // On shutdown the OLE DB connection pool is released, whichever way the process
                // ends normally.
                AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Log.Info("[Base Initialize] - PlantDataManager ... end");
				// Blocks until the main form closes, so exceptions escaping the message loop also
				// reach the catch below.
				Application.Run(new AppMain(args));
            }
            catch (Exception ex)
            {
                Log.Error("[Base Initialize] - PlantDataManager ... error", ex);
                // The exception message is also passed to the editor helper, besides the log.
                FenroNor.AcPlant.EditorHelper.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        /// Created by SetupLogging; it stays unconfigured if the config folder cannot be found.
        /// </summary>
        private static ILoggerRepository _loggingRepository = null;

        /// <summary>
        /// Logging aktivieren
        /// Setup logging (patterns & output [files, console, Trace console(doesn´t work at now) etc])
        /// </summary>
        /// <param name="logFileName"></param>
        private static void SetupLogging(string logFileName)
        {
            // Every failure is swallowed, so startup continues even without working logging. If
            // the assembly path gives no folder, or that folder has no parent, the repository is
            // left unconfigured.
            try
            {
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);           // configurator needs the same assembly  
                string configFileFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(configFileFolder))
                {
                    return;
                }
                // über den Parent-Pfad erfolgt die config der Log4net <file value="log4netAssembly.log" />
                var catSearchStart = Directory.GetParent(configFileFolder);
                if (catSearchStart == null)
                {
                    return;
                }
                configFileFolder = catSearchStart.FullName;

                // The config sits one level above the executable's folder: for an assembly in
                // C:\App\bin, this gives C:\App\PlantDataManager.log4net.xml.
                var logConfigFile = Path.Combine(configFileFolder, logFileName);
                XmlConfigurator.Configure(_loggingRepository, new FileInfo(logConfigFile));
            }
            catch (Exception)
            {
            }
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
            // Runs once when the process exits, registered by Main.
            ExternalDataSource.ReleaseOleDbConnectionPool();
        }

        // Store all assembly loads to locate important ones and log them
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
        /// <summary>
        /// Shared by AddModulDirectory and the resolve handler; the public property below can
        /// replace it.
        /// </summary>
        private static List<string> _moduleDirectories = null;
        /// <summary>
        /// Public and writable, and read only when SetupAssemblySearch runs, so any change must
        /// come before that.
        /// </summary>
        public static string GeneralDllPath = Path.Combine(
                                     Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                     "FenroNor",
                                     "PlantTools",
                                     "General",
                                     "Libraries");

        /// <summary>
        /// Adds three folders at list positions 0, 1 and 2: the app's PlantDataManager subfolder,
        /// General\Libraries\NetCore, then General\Libraries. It then subscribes to failed
        /// resolutions and to every load.
        /// </summary>
        private static void SetupAssemblySearch()
        {
            // Setup search for assemblies that could not be loaded
            var esePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "PlantDataManager");
            AddModulDirectory(esePath);
            AddModulDirectory(Path.Combine(GeneralDllPath, "NetCore"));
            AddModulDirectory(GeneralDllPath);

            var currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            currentDomain.AssemblyLoad += AssemblyLoadEventHandler;
        }

        /// <summary>
        /// Blank paths are ignored. Duplicates are found by exact, case-sensitive string match. The
        /// default -1 appends; a position larger than the list's count makes List.Insert throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void AddModulDirectory(string modulPath, int position = -1)
        {
            if (string.IsNullOrWhiteSpace(modulPath))
            {
                return;
            }
            // A null list or an empty one assigned from outside is replaced by a fresh list.
            if (ModuleDirectories == null || ModuleDirectories.Count==0)
            {
                ModuleDirectories = new List<string>();
            }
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

        // Configure kernel32's default DLL search directory to include the given
        // folder. Must be called before any P/Invoke that loads native DLLs.
        private const uint LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000;
        /// <summary>
        /// Makes the process-wide search-mode change happen only on the first successful call.
        /// </summary>
        private static bool _defaultDllDirsConfigured;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr AddDllDirectory(string newDirectory);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDefaultDllDirectories(uint directoryFlags);

        /// <summary>
        /// Folders that are missing or empty are skipped. The first call switches the process to
        /// the default search directories, which include folders added with AddDllDirectory, before
        /// the folder is added.
        /// </summary>
        public static void AddNativeDllDirectory(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;

            if (!_defaultDllDirsConfigured)
            {
                SetDefaultDllDirectories(LOAD_LIBRARY_SEARCH_DEFAULT_DIRS);
                _defaultDllDirsConfigured = true;
            }

            AddDllDirectory(directory);
        }

		/// <summary>
		/// Public so other code can read the folders or swap the whole list; a swapped empty list
		/// is replaced on the next AddModulDirectory.
		/// </summary>
		public static List<string> ModuleDirectories { get => _moduleDirectories; set => _moduleDirectories = value; }

		/// <summary>
		/// Keyed by simple assembly name, so each name keeps only one entry.
		/// </summary>
		private static Dictionary<string, Assembly> _allLoadedDll = new Dictionary<string, Assembly>();
        /// <summary>
        /// Filled only by AssemblyLoadEventHandler; GetAssemblyInformation copies it over the other
        /// sources last.
        /// </summary>
        private static Dictionary<string, Assembly> _allLoadedDllFromEventHandler = new Dictionary<string, Assembly>();

        /// <summary>
        /// Not needed, used to analyse missing DLLs and investigate version conflicts
        /// </summary>
        internal static void GetAssemblyInformation()
        {
            // Rebuilt on each call. AppDomain assemblies come first, then the executing assembly's
            // references, then load-handler entries, and a later source overwrites an earlier one
            // with the same simple name.
            _allLoadedDll = new Dictionary<string, Assembly>();
            // Get loaded assemblies
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                string dllName = assembly.GetName().Name;
                if (dllName != null)
                {
                    _allLoadedDll[dllName] = assembly;
                }
            }

            // The below does search for all assemblies referenced, load them from default search, and add them to the list
            var aRefs = Assembly.GetExecutingAssembly().GetReferencedAssemblies().Select(item => Assembly.Load(item)).ToList();
            // Assembly.Load above throws if a referenced assembly cannot be found, and that
            // exception reaches the caller of this method or LoadedAssembliesStr.
            foreach (var assembly in aRefs)
            {
                string dllName = assembly.GetName().Name;
                if (dllName != null)
                {
                    _allLoadedDll[dllName] = assembly;
                }
            }

            // Load-handler entries win, so the assembly recorded last for each name is the one
            // reported.
            foreach (var item in _allLoadedDllFromEventHandler)
            {
                _allLoadedDll[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Each access refreshes the data. The result has one block per assembly: name, version,
        /// full name and location, each block closed by an 80-dash line, and a single dash line
        /// before the first block. With no entries it returns null.
        /// </summary>
        public static string LoadedAssembliesStr
        {
            get
            {
                string txt = null;
                string line = new string('-',80);
                // Update (refresh) all to be sure we have same on hand in list as in assembly
                GetAssemblyInformation();
                // Sort names (key) ignoring case
                bool head = true;
                // Sorted without regard to case, so "log4net" and "Log4Net" style names interleave
                // alphabetically.
                foreach (string labelName in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (head)
                    {
                        txt += line + Environment.NewLine;
                        head = false;
                    }
                    Assembly a = _allLoadedDll[labelName];
                    AssemblyName assemblyName = a.GetName();
                    txt += string.Format("{0}{5}    Assembly Version: {1}{5}    Details: {2}{5}    CodeBase: {3}{5}{4}{5}"
                      , labelName      // 0 different name
                      , assemblyName.Version  // 1
                      , assemblyName.FullName     // 2
                      , a.Location
                      , line
                      , Environment.NewLine
                                        );
                    head = false;
                }
                return txt;
            }
        }

        /// <summary>
        /// Only for analysis. If there are missing assemblies and the project is not loaded
        /// (e.g. during development), analyse the log for detected available assemblies
        /// </summary>
        public static void LogLoadedAssemlyDefinitions()
        {
            DateTime now = DateTime.Now;
            // The file name holds CurrentAutoCadVersionDisplay (empty when null) and a
            // yyMMdd_HHmmss stamp, so a second call within the same second overwrites the file.
            using (var tw = new StreamWriter(Path.Combine(Path.GetTempPath(), $"PlantDataManager{CurrentAutoCadVersionDisplay}_LoadedAssemblies_{now:yyMMdd_HHmmss}.log")))
            {
                tw.WriteLine($"PlantDataManager loaded assemblies {now}{Environment.NewLine}");
                tw.Write(LoadedAssembliesStr);
            }
            // A second file lists native modules too, so the two reports show managed and
            // process-level loads side by side.
            LogProcessLoadedAssemblyFiles();
        }

        /// <summary>
        /// Used only as a file-name part for the diagnostic logs.
        /// </summary>
        public static string CurrentAutoCadVersionDisplay { get; set; }

        public static void LogProcessLoadedAssemblyFiles()
        {
            // Log also the complete process module list (all loaded DLLs): 
            // AppDomain.CurrentDomain.GetAssemblies() only returns the
            // CLR-managed assemblies, not every dependency loaded into the process.
            // Since we use this after some Dlls are loaded (e.g after P/Invoke) this is more complete.
            List<string> modules = new List<string>();
            // Each process module gives its full file path, native DLLs included.
            foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
            {
                modules.Add(module.FileName);
            }
            modules.Sort();
            DateTime now = DateTime.Now;
            using (var tw = new StreamWriter(Path.Combine(Path.GetTempPath(), $"PlantDataManager{CurrentAutoCadVersionDisplay}_ProcessLoadedAssemlyFiles_{now:yyMMdd_HHmmss}.log")))
            {
                tw.WriteLine($"PlantDataManager loaded assemblies files by process {now}{Environment.NewLine}");
                tw.Write(string.Join(Environment.NewLine, modules));
            }
        }

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Takes the simple name before the first comma: "DocumentFormat.OpenXml, Version=…,
            // Culture=neutral" becomes "DocumentFormat.OpenXml.dll".
            string assemblyFileName = args.Name.Split(',')[0] + ".dll";
            IList<string> searchDirectories = ModuleDirectories;
            // Compared without regard to case; any other assembly is searched in the shared list
            // itself.
            if (string.Equals(assemblyFileName, "DocumentFormat.OpenXml.dll", StringComparison.OrdinalIgnoreCase))
            {
                // OpenXml must not be resolved from the PLNT3D directories
                var filteredDirectories = new List<string>();
                foreach (var directory in ModuleDirectories)
                {
                    // The match is case-sensitive, so a folder named with "plnt3d" in lower case
                    // is kept; null entries are also dropped.
                    if (directory != null && !directory.Contains("PLNT3D"))
                    {
                        filteredDirectories.Add(directory);
                    }
                }
                searchDirectories = filteredDirectories;
            }
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, searchDirectories);
		}

		static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
		{
            Assembly assembly = args.LoadedAssembly;
            // Keyed by full name, so side-by-side versions of one library stay separate entries.
            // Dynamic assemblies have no file and are stored with an empty location.
            _loadedDll[args.LoadedAssembly.FullName] = assembly.IsDynamic ? string.Empty : assembly.Location;       // This is capable to identify multiple Plant Assembly instances
            string dllName = assembly.GetName().Name;
            if (dllName != null)
            {
                // By simple name, a later load replaces an earlier one under the same key.
                _allLoadedDllFromEventHandler[dllName] = assembly;
            }
        }
	}
}
