/*
 * Starts a Windows Forms reporting tool and manages where its assemblies are found and how they
 * are recorded. Main first registers extra probing directories and assembly event handlers, then
 * sets up log4net, then runs the AppMain form. The static ModuleDirectories list is shared by the
 * resolve handler and the diagnostic dump. Every assembly load is recorded, so the dump methods
 * can later list loaded assemblies and process modules in timestamped files in the temp folder.
 */
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using FenroNor.PlantToolLogger;
using FenroNor.PlantTools.AssemblyResolution;
using log4net.Repository;

namespace FenroNor.PlantReporter
{
    internal static class Program
    {
        /// <summary>
        /// Named system-wide mutex created when the class is first used; because the name is
        /// global, every running instance of the program opens the same mutex.
        /// </summary>
        private static readonly Mutex _appMutex = new Mutex(true, "PlantReporter_88ECD82F-9BFD-455a-A784-D62E9F0ACDE7");
        private static  ILoggerRepository _loggingRepository = null;
        /// <summary>
        /// Filled by AssemblyLoadEventHandler, keyed by assembly full name, with the file location
        /// as value.
        /// </summary>
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();

        /// <summary>
        /// Stays null until the first AddModulDirectory call creates the list.
        /// </summary>
        private static List<string> _moduleDirectories = null;
        public static string GeneralDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor", @"PlantTools", @"General", @"Libraries");

        // Constante für die Flags
        private const uint LOAD_LIBRARY_SEARCH_APPLICATION_DIR = 0x00000200; // Messager Exe-Dir
        private const uint LOAD_LIBRARY_SEARCH_USER_DIRS = 0x00000400;       // Manuell hinzugefügte Pfade
        private const uint LOAD_LIBRARY_SEARCH_SYSTEM32 = 0x00000800;        // Windows System-Core
        private const uint LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000;   // System32 etc.

        // Flag, um zu prüfen, ob diese Methode bereits einmal aufgerufen wurde
        private static bool _defaultDllDirsConfigured = false;

        // P/Invoke-Signatur
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "AddDllDirectory")]
        private static extern IntPtr AddDllDirectory(string newDirectory);


        /// <summary>
        /// Called with LOAD_LIBRARY_SEARCH_DEFAULT_DIRS, which limits native DLL lookups for the
        /// process to the application directory, System32 and directories added through
        /// AddDllDirectory.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, EntryPoint = "SetDefaultDllDirectories")]
        private static extern bool SetDefaultDllDirectories(uint directoryFlags);

        private static log4net.ILog Log => LogHelper.Log();

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Runs before logging is set up so that the resolve handler and extra directories
                // are already in place when the logging assemblies are first needed.
                SetupAssemblySearch();
                SetupLogging(@"PlantReporter.log4net.xml");
                Log.Info(@"[Base Initialize] - PlantReporter ... start");
                AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Log.Info(@"[Base Initialize] - PlantReporter ... end");
                Application.Run(new AppMain(args));
            }
            catch (Exception ex)
            {
                Log.Error(@"[Base Initialize] - PlantReporter ... error", ex);
            }
        }

        /// <summary>
        /// Creates the log4net repository, then reads the configuration file from the parent of the
        /// executable's folder, e.g. an exe in C:\App\bin uses C:\App\PlantReporter.log4net.xml.
        /// </summary>
        static void SetupLogging(string logFileName)
        {
            try
            {
                // Liest die Existierende Konfigurationsdatei
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);

                var strExeFile = Assembly.GetExecutingAssembly().Location;
                var strRelativePath = Path.GetDirectoryName(strExeFile);
                // If the folder cannot be found, the method returns with the repository created
                // but not configured; any exception is also swallowed, so startup continues
                // without file logging.
                if (string.IsNullOrEmpty(strRelativePath)) return; 

                var drInfo = Directory.GetParent(strRelativePath!);
                if (drInfo == null) return;

                strRelativePath = drInfo.FullName; // Geht einen Ordner höher
                var strLogFilePath = Path.Combine(strRelativePath, logFileName);

                log4net.Config.XmlConfigurator.Configure(_loggingRepository, new FileInfo(strLogFilePath));
            }
            catch
            {
                //keine Fehlerbehandlung
            }
        }

        private static void OnApplicationExit(object? sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Adds three folders to ModuleDirectories in this order: a PlantReporter subfolder next to
        /// the entry assembly, General\Libraries\NetCore, then General\Libraries.
        /// </summary>
        private static void SetupAssemblySearch()
        {
            //Additional search path
            AddModulDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()!.Location!)!, @"PlantReporter"));
            AddModulDirectory(Path.Combine(GeneralDllPath, @"NetCore"));
            AddModulDirectory(GeneralDllPath);

            var currentDomain = AppDomain.CurrentDomain;

            currentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            currentDomain.AssemblyLoad += AssemblyLoadEventHandler;
        }

        /// <summary>
        /// Empty or whitespace paths and paths already in the list are ignored, and the match is
        /// case-sensitive. A position of 0 or more inserts there, e.g. [A,B] with C at 0 gives
        /// [C,A,B]. A position greater than Count throws.
        /// </summary>
        public static void AddModulDirectory(string modulPath, int position = -1)
        {
            if (string.IsNullOrWhiteSpace(modulPath)) 
                return;
            if (ModuleDirectories == null || ModuleDirectories.Count == 0)
                ModuleDirectories = [];

            if (!ModuleDirectories.Contains(modulPath))
            {
                if (position > -1)
                    ModuleDirectories.Insert(position, modulPath);
                else
                    ModuleDirectories.Add(modulPath);
            }
        }

        /// <summary>
        /// Adds a directory to the Windows DLL search path (safe for Belegung).
        /// </summary>
        /// <param name="directory">Path to the folder with the extra DLLs.</param>
        public static void AddNativeDllDirectory(string directory)
        {
            // Folders that do not exist are skipped silently.
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                return;

            // Nur beim ersten Mal aufrufen, um Belegung nicht zu brechen
            if (!_defaultDllDirsConfigured)
            {
                SetDefaultDllDirectories(LOAD_LIBRARY_SEARCH_DEFAULT_DIRS);
                // The flag is set after the first call whatever SetDefaultDllDirectories returns,
                // so later calls only add directories.
                _defaultDllDirsConfigured = true;
            }

            AddDllDirectory(directory);
        }

        public static List<string> ModuleDirectories
        {
            get => _moduleDirectories;
            set => _moduleDirectories = value;
        }


        private static Dictionary<string, Assembly> _allLoadedDll = [];
        private static Dictionary<string, Assembly> _allLoadedDllFromEventHandler = [];
        /// <summary>
        /// Rebuilds _allLoadedDll keyed by simple name from three sources in turn, so a later
        /// source wins on equal names: assemblies in the AppDomain, referenced assemblies, then
        /// those seen by the load handler. Two versions of one assembly appear only once.
        /// </summary>
        internal static void GetAssemblyInformation()
        {
            _allLoadedDll = [];
            foreach (var assembler in AppDomain.CurrentDomain.GetAssemblies())
            {
                var assemblyName = assembler.GetName().Name;

                if (assemblyName != null)
                    _allLoadedDll[assemblyName] = assembler;
            }

            // Assembly.Load loads any referenced assembly that is not yet in memory, which also
            // raises AssemblyLoad for it.
            var referencedAssemblies = Assembly.GetExecutingAssembly().GetReferencedAssemblies().Select(item => Assembly.Load(item)).ToList();
            foreach (var assembler in referencedAssemblies)
            {
                var assemblyName = assembler.GetName();
                _allLoadedDll[assemblyName.Name] = assembler;
            }

            // von Hand gefundene noch nicht geladene DLLs
            foreach (var kvp in _allLoadedDllFromEventHandler)
            {
                _allLoadedDll[kvp.Key] = kvp.Value;
            }
        }

        /// <summary>
        /// Returns one block per assembly, sorted case-insensitively: name, version, full name and
        /// location, each block followed by an 80-dash line, with one more dash line before the
        /// first. If there are no entries it returns null.
        /// </summary>
        public static string LoadedAssembliesStr
        {
            get
            {
                string msg = null;

                var decorator = new string('-', 80);

                GetAssemblyInformation();

                var isFirst = true;

                foreach (var strDll in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (isFirst)
                        msg += decorator + Environment.NewLine;

                    var assembler = _allLoadedDll[strDll];
                    var assembName = assembler.GetName();

                    msg +=
                        $"{strDll}{Environment.NewLine}    Assembly Version: {assembName.Version}{Environment.NewLine}    Details: {assembName.FullName}{Environment.NewLine}    CodeBase: {assembler.Location}{Environment.NewLine}{decorator}{Environment.NewLine}";

                    isFirst = false;
                }

                return msg;
            }
        }

        /// <summary>
        /// Inserted into the dump file names; when null, nothing is added.
        /// </summary>
        public static string CurrentAutoCadVersionDisplay { get; set; } = null;

        /// <summary>
        /// Writes the assembly list to a temp file stamped to the second, then writes the process
        /// module file. Two calls in the same second overwrite the earlier files.
        /// </summary>
        public static void LogLoadedAssemblyDefinitions()
        {
            var now = DateTime.Now;
            var file = Path.Combine(Path.GetTempPath(), $@"PlantReporter{CurrentAutoCadVersionDisplay}_LoadedAssemblies_{now:yyMMdd_HHmmss}.log");
            using (StreamWriter writer = new StreamWriter(file))
            {
                writer.WriteLine($@"PlantReporter loaded assemblies {now}{Environment.NewLine}");
                writer.Write(LoadedAssembliesStr);
            }
            LogProcessLoadedAssemblyFiles();
        }

        /// <summary>
        /// Lists the file names of all modules in the process, native and managed, sorted
        /// ordinally, after the probing directories. ModuleDirectories must already be set, because
        /// joining a null list throws.
        /// </summary>
        public static void LogProcessLoadedAssemblyFiles()
        {
            var sb = new List<string>();
            var currentProcess = Process.GetCurrentProcess();

            foreach (var module in currentProcess.Modules)
            {
                sb.Add(((ProcessModule)module).FileName);
            }

            sb.Sort();
            var now = DateTime.Now;
            var file = Path.Combine(Path.GetTempPath(), $"PlantReporter{CurrentAutoCadVersionDisplay}_ProcessLoadedAssemlyFiles_{now:yyMMdd_HHmmss}.log");
            using StreamWriter writer = new StreamWriter(file);
            writer.WriteLine($"PlantReporter assemblies files additional search path {now}{Environment.NewLine}");
            writer.Write(string.Join(Environment.NewLine, ModuleDirectories));
            writer.Write(Environment.NewLine);
            writer.Write(Environment.NewLine);
            writer.Write(Environment.NewLine);
            writer.WriteLine($"PlantReporter loaded assemblies files by process {now}{Environment.NewLine}");
            writer.Write(string.Join(Environment.NewLine, sb));
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Hands over the live ModuleDirectories list, so directories added later are used by
            // later resolves.
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        private static string _dummyLogFileName = null;
        /// <summary>
        /// On first use, creates or empties PlantReporter_LoadedAssemblies.log in the temp folder
        /// and closes the handle at once. Later calls return the cached path without touching the
        /// file.
        /// </summary>
        private static string DummyLogFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = Path.Combine(Path.GetTempPath(), "PlantReporter_LoadedAssemblies.log");
                    using (File.Create(_dummyLogFileName))
                    {
                    }
                }

                return _dummyLogFileName;
            }
        }

        /// <summary>
        /// Eventhandler executed anytime a .NET assembly is loaded into the AppDomain
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            var newAssembly = args.LoadedAssembly;
            // Each load is recorded twice: by full name with its location, and by simple name with
            // the Assembly, where a later load with the same simple name replaces the earlier one.
            _loadedDll[newAssembly.FullName] = newAssembly.Location;
            var assemblyName = newAssembly.GetName();
            _allLoadedDllFromEventHandler[assemblyName.Name] = newAssembly;
        }

    }
}
