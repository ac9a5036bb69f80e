/*
 * AutoCAD loads this extension and calls Initialize. Initialize registers directories for
 * resolving dependent assemblies, configures a log4net repository from an XML file beside this
 * assembly, and then flags the shared Manager as loaded and initializes it. The AppDomain hooks
 * resolve failed loads by searching ModuleDirectories, and every completed load is recorded by
 * full name. The search list is made of a per-release subfolder of a common library path, its
 * NetCore subfolder, and then the path itself. For diagnostics, all loaded assemblies can be
 * written, sorted by name, to a timestamped file in the temp folder, while Terminate hands
 * shutdown to the Manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenroNor.PlantTools.AssemblyResolution;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace FenroNor.PlantSync
{
    public class PlantSyncExtApp : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        /// <summary>
        /// Named system mutex requested with initial ownership when the type is first initialized.
        /// </summary>
        private static readonly Mutex _appMutex = new Mutex(true, "PlantSync_7227E0EE-A7B2-404a-96D7-04BAD9168602");
        static private ILoggerRepository _loggingRepository = null;
        /// <summary>
        /// Full assembly name mapped to file location, filled by AssemblyLoadEventHandler.
        /// </summary>
        static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
        static List<string> _moduleDirectories = null;
        /// <summary>
        /// Rooted at the machine-wide common application data folder, which all users share.
        /// </summary>
        public static string GeneralDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Northwind Software", "PlantTools", "General", "Libraries");
        public void Initialize()
        {
            // Any failure is logged and swallowed, so an error here does not propagate out of
            // Initialize.
            try
            {
                // -----------------------------------
                // Setup assemblies search directories
                // -----------------------------------
                SetupAssemblySearch();

                // --------------
                // Setup logging
                // --------------
                SetupLogging("PlantSync.log4net.xml");

                FenroNor.PlantSync.PlantSyncExtApp.Log.Info("[Base Initialize] - PlantSync ... start");
                // Set before Manager.Initialize runs, and cleared again by
                // OnApplication_QuitWillStart.
                Manager.Instance.IsPlantSyncAPILoaded = true;
                Application.QuitWillStart += OnApplication_QuitWillStart;
                Manager.Instance.Initialize();
                FenroNor.PlantSync.PlantSyncExtApp.Log.Info("[Base Initialize] - PlantSync ... end");
            }
            catch (System.Exception ex)
            {
                FenroNor.PlantSync.PlantSyncExtApp.Log.Error("[Base Initialize] - PlantSync ... error", ex);
            }
        }

        private void SetupLogging(string logFileName)
        {
            // If creating the repository or reading the config fails, the exception is swallowed
            // and logging stays unconfigured.
            try
            {
                _loggingRepository = PlantToolLogger.LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);
                // The config file is looked up in the folder this assembly was loaded from, so
                // PlantSync.log4net.xml must sit next to the DLL.
                var log4netFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), logFileName);
                XmlConfigurator.Configure(_loggingRepository, new FileInfo(log4netFilePath));
            }
            catch (Exception)
            {
                /// Silence is golden ...
            }
        }

        void SetupAssemblySearch()
        {
            // Call order sets search order: release folder first, then NetCore, then the base
            // folder. For an unknown release GetGlobalLibAcadSubPath returns null, and
            // AddModulDirectory skips that entry.
            AddModulDirectory(this.GetGlobalLibAcadSubPath(GeneralDllPath));
            AddModulDirectory(Path.Combine(GeneralDllPath, "NetCore"));
            AddModulDirectory(GeneralDllPath);
            var currentDomain = System.AppDomain.CurrentDomain;
            // The handlers are attached only after the list is built, so resolution sees all
            // registered folders.
            currentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            currentDomain.AssemblyLoad += new AssemblyLoadEventHandler(AssemblyLoadEventHandler);
        }

        public static void AddModulDirectory(string modulPath)
        {
            if (string.IsNullOrWhiteSpace(modulPath))
            { 
                return ;
            }

            // A list that exists but is empty is replaced as well.
            if (ModuleDirectories == null || ModuleDirectories.Count == 0)
            {
                ModuleDirectories = new List<string>();
            }

            // Duplicates are ignored, and List.Contains compares strings ordinally and
            // case-sensitively.
            if (!ModuleDirectories.Contains(modulPath))
            {
                ModuleDirectories.Add(modulPath);
            }
        }

        string GetGlobalLibAcadSubPath(string baseGlobalLibPath)
        {
            // Maps the AutoCAD release number to a year folder: for example, version 24.3 gives
            // "2024" and 25.1 gives "2026". Any major and minor pair not listed leaves the folder
            // null.
            System.Version version = Application.Version;
            string acadSubFolder = null;
            switch (version.Major)
            {
                case 26:
                    {
                        switch (version.Minor)
                        {
                            case 0:
                                {
                                    acadSubFolder = "2027";
                                }
                                break;
                        }
                    }
                    break;
                case 25:
                    {
                        switch (version.Minor)
                        {
                            case 0:
                                {
                                    acadSubFolder = "2025";
                                }
                                break;
                            case 1:
                                {
                                    acadSubFolder = "2026";
                                }
                                break;
                        }
                    }
                    break;
                case 24:
                    {
                        switch (version.Minor)
                        {
                            case 1:
                                {
                                    acadSubFolder = "2022";
                                }
                                break;
                            case 2:
                                {
                                    acadSubFolder = "2023";
                                }
                                break;
                            case 3:
                                {
                                    acadSubFolder = "2024";
                                }
                                break;
                        }
                    }
                    break;
            }

            // With a base path, the year is appended to it; without one, the bare year or null is
            // returned.
            if (!string.IsNullOrWhiteSpace(baseGlobalLibPath) && !string.IsNullOrEmpty(acadSubFolder))
            {
                return Path.Combine(baseGlobalLibPath, acadSubFolder);
            }
            return acadSubFolder;
        }

        public static List<string> ModuleDirectories
        {
            get { return PlantSyncExtApp._moduleDirectories; }
            set { PlantSyncExtApp._moduleDirectories = value; }
        }

        private static Dictionary<string, Assembly> _allLoadedDll = new Dictionary<string, Assembly>();
        /// <summary>
        /// Rebuilds the map on each call, keyed by simple name, so when two loaded assemblies share
        /// a name the later one in GetAssemblies wins.
        /// </summary>
        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            _allLoadedDll = new Dictionary<string, Assembly>();

            AssemblyName currentAssembly = null;
            foreach (var assemblyBuffer in AppDomain.CurrentDomain.GetAssemblies())
            {
                currentAssembly = assemblyBuffer.GetName();
                if (currentAssembly.Name != null)
                {
                    _allLoadedDll[currentAssembly.Name] = assemblyBuffer;
                }
            }
        }

        public static string LoadedAssembliesStr
        {
            get
            {
                // Stays null when no assemblies are found.
                string result = null;
                var line = new string('-', 80);

                GetAssemblyInformation();

                bool start = true;
                // Names are sorted case-insensitively; the separator line is written once before
                // the first entry and after every entry.
                foreach (var value in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (start)
                    {
                        result += string.Format("{0}{1}", line, System.Environment.NewLine);
                    }

                    var assembly = _allLoadedDll[value];
                    var assemblyName = assembly.GetName();


                    // Each entry has the name, then indented lines for version, full name and
                    // location, and then the separator.
                    result += string.Format("{0}{5}    Assembly Version: {1}{5}    Details: {2}{5}    CodeBase: {3}{5}{4}{5}",
                    value,
                    assemblyName.Version,
                    assemblyName.FullName,
                    assembly.Location,
                    line,
                    System.Environment.NewLine);
                    start = false;
                }

                return result;
            }
        }

        public static void LogLoadedAssemlyDefinitions()
        {
            var now = System.DateTime.Now;
            // The yyMMdd_HHmmss stamp gives each second its own file; a second call within the
            // same second overwrites the earlier file.
            using (StreamWriter file = new StreamWriter(Path.Combine(Path.GetTempPath(), string.Format("PlantSync_LoadedAssemblies_{0}.log", now.ToString("yyMMdd_HHmmss")))))
            {
                var created = now.ToString();
                file.WriteLine(string.Format("PlantSync loaded assemblies {0}\n", created));
                file.Write(LoadedAssembliesStr);
            }
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Returns whatever the shared resolver finds in ModuleDirectories, where the actual
            // search takes place.
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        private static string _dummyLogFileName = null;
        /// <summary>
        /// On first read, creates or truncates an empty file in the temp folder and caches its
        /// path; later reads return the cached path.
        /// </summary>
        private static string DummyLogFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = Path.Combine(Path.GetTempPath(), "PlantSync_LoadedAssemblies.log");
                    using (File.Create(_dummyLogFileName))
                    {
                    }

                }
                return _dummyLogFileName;
            }
        }

        static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            // Keyed by full name, so loading the same identity again only updates its location.
            // A dynamic assembly has no Location; it is recorded with an empty one.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.Location;
        }

        private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Exceptions from the Manager's shutdown are logged and not rethrown.
        /// </summary>
        public void Terminate()
        {
            try
            {
                Manager.Instance.Terminate();
            }
            catch (Exception ex)
            {
                FenroNor.PlantSync.PlantSyncExtApp.Log.Error("[Terminate]", ex);
            }
        }

        private void OnApplication_QuitWillStart(object sender, EventArgs e)
        {
            // Cleared as soon as AutoCAD announces that it is quitting.
            Manager.Instance.IsPlantSyncAPILoaded = false;
        }
    }
}
