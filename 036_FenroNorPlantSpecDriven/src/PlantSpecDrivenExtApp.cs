/*
 * Acts as the AutoCAD extension entry point for the spec-driven module. Initialize first registers
 * assembly search directories and resolve/load handlers, then configures log4net from an XML file
 * beside the assembly, marks the Manager as loaded, hooks the quit event and initializes the
 * Manager. Terminate hands shutdown to the Manager. Static helpers collect the loaded assemblies
 * into a sorted text report that can be written to the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

using FenroNor.PlantSpecDriven;
using FenroNor.PlantTools.AssemblyResolution;
using FenroNor.PlantToolsCommon;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

using log4net;
using log4net.Config;
using log4net.Repository;

using FenroNor.PlantToolLogger;

[assembly: CommandClass(typeof(PlantSpecDrivenCommands))]
[assembly: ExtensionApplication(typeof(PlantSpecDrivenExtApp))]
namespace FenroNor.PlantSpecDriven
{
    public class PlantSpecDrivenExtApp : IExtensionApplication
    {
        /// <summary>
        /// Named mutex created with initial ownership when the type is first used and kept alive in
        /// a static field.
        /// </summary>
        private static readonly Mutex _appMutex = new Mutex(true, "PlantSpecDriven_E7A544A2-51D0-4F77-B9DC-7037F4DD9BDA");

        private static ILoggerRepository _loggingRepository = null;

        // Used to hold and check already loaded AutoCAD dll's
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();

        /// <summary>
        /// Any exception is logged and swallowed, so a failing step skips the steps after it while
        /// AutoCAD keeps loading the module.
        /// </summary>
        public void Initialize()
        {
            try
            {
                SetupAssemblySearch();
                SetupLogging("PlantSpecDriven.log4net.xml");

                Log.Info("[Base Initialize] - PlantSpecDriven ... start");

                Manager.Instance.IsPlantSpecDrivenAPILoaded = true;

                Application.QuitWillStart += new EventHandler(OnApplication_QuitWillStart);

                Manager.Instance.Initialize();
                Log.Info("[Base Initialize] - PlantSpecDriven ... end");
            }
            catch (System.Exception ex)
            {
                Log.Error("[Base Initialize] - PlantSpecDriven ... error", ex);
            }
        }

        private void SetupLogging(string logFileName)
        {
            try
            {
                // Any failure is ignored, so a missing or bad config file leaves logging
                // unconfigured without stopping Initialize.
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);

                string log4NetConfigFile = Path.Combine(Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location), logFileName);

                XmlConfigurator.Configure(_loggingRepository, new FileInfo(log4NetConfigFile));
            }
            catch (System.Exception)
            {
            }
        }

        #region Searching assemblies
        private void SetupAssemblySearch()
        {
            // Adds directories in this order: the version-specific subfolder, NetCore, then the
            // base folder. When the running version is not mapped, the first call gets null and
            // adds nothing.
            AddModulDirectory(GetGlobalLibAcadSubPath(GeneralDllPath));
            AddModulDirectory(Path.Combine(GeneralDllPath, "NetCore"));
            AddModulDirectory(GeneralDllPath);

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Assembly resolution is hooked here, before logging and Manager setup, so
            // dependencies loaded by those steps can be found in the module directories.
            currentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            currentDomain.AssemblyLoad += new AssemblyLoadEventHandler(AssemblyLoadEventHandler);
        }

        /// <summary>
        /// Blank paths are ignored, and a path already listed is not added again, so the comparison
        /// is an exact string match.
        /// </summary>
        public static void AddModulDirectory(string modulPath)
        {
            if (string.IsNullOrWhiteSpace(modulPath))
            {
                return;
            }

            // An empty list is replaced as well as a null one, which gives the same result because
            // nothing was in it.
            if (ModuleDirectories == null || ModuleDirectories.Count == 0)
            {
                ModuleDirectories = new List<string>();
            }

            if (!ModuleDirectories.Contains(modulPath))
            {
                ModuleDirectories.Add(modulPath);
            }
        }

        /// <summary>
        /// Maps the running AutoCAD version to a folder name: for example Major 25, Minor 1 gives
        /// "&lt;base&gt;\2026". An unmapped version returns null. A blank base with a known version
        /// returns just the folder name, such as "2024".
        /// </summary>
        private string GetGlobalLibAcadSubPath(string baseGlobalLibPath)
        {
            string acadSubPath = null;
            var acadVersion = Autodesk.AutoCAD.ApplicationServices.Core.Application.Version;

            switch (acadVersion.Major)
            {
                case 24:
                    switch (acadVersion.Minor)
                    {
                        case 3:
                            acadSubPath = "2024";
                            break;
                        case 2:
                            acadSubPath = "2023";
                            break;
                        case 1:
                            acadSubPath = "2022";
                            break;
                    }
                    break;
                case 25:
                    switch (acadVersion.Minor)
                    {
                        case 0:
                            acadSubPath = "2025";
                            break;
                        case 1:
                            acadSubPath = "2026";
                            break;
                    }
                    break;
                case 26:
                    if (acadVersion.Minor == 0)
                    {
                        acadSubPath = "2027";
                    }

                    break;
            }

            if (!(string.IsNullOrWhiteSpace(baseGlobalLibPath)
                  || string.IsNullOrEmpty(acadSubPath)))
            {
                return Path.Combine(baseGlobalLibPath, acadSubPath);
            }
            else
            {
                return acadSubPath;
            }
        }

        /// <summary>
        /// Read by the assembly resolver each time resolution fails, so directories added later are
        /// also searched.
        /// </summary>
        public static List<string> ModuleDirectories { get; set; } = null;
        #endregion

        public void Terminate()
        {
            try
            {
                Manager.Instance.Terminate();
            }
            catch (System.Exception ex)
            {
                Log.Error("[Terminate]", ex);
            }
        }

        #region Assembly loading
        /// <summary>
        /// Called only when normal probing fails; the shared resolver searches the module
        /// directories.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        /// <summary>
        /// Resolves to the FenroNor\PlantTools\General\Libraries folder under the common application
        /// data folder.
        /// </summary>
        public static string GeneralDllPath = Path.Combine(
             Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
             "FenroNor", "PlantTools", "General", "Libraries");

        /// <summary>
        /// Rebuilds the snapshot from scratch, keyed by simple name. When two loaded assemblies
        /// share a name, the one listed later by GetAssemblies replaces the earlier one.
        /// </summary>
        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            _allLoadedDll = new Dictionary<string, Assembly>();
            Assembly[] asmArray = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in asmArray)
            {
                string asmName = asm.GetName().Name;
                if (asmName != null)
                    _allLoadedDll[asmName] = asm;
            }
        }

        /// <summary>
        /// Sorted case-insensitively; an 80-dash line comes before the first entry and after each
        /// one. With no assemblies the result is null.
        /// </summary>
        public static string LoadedAssembliesStr
        {
            get
            {
                string assemblyStr = null;
                string dashLine = new string('-', 80);

                GetAssemblyInformation();
                bool firstLine = true;
                foreach (string name in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (firstLine)
                    {
                        assemblyStr += string.Format("{0}{1}", dashLine, Environment.NewLine);
                    }

                    Assembly asm = _allLoadedDll[name];
                    AssemblyName asmName = asm.GetName();
                    assemblyStr += string.Format("{0}{5}    Assembly Version: {1}{5}    Details: {2}{5}    CodeBase: {3}{5}{4}{5}", name, asmName.Version,
                        asmName.FullName, asm.Location, dashLine, Environment.NewLine);

                    firstLine = false;
                }

                return assemblyStr;
            }
        }

        public static void LogLoadedAssemlyDefinitions()
        {
            DateTime startTime = DateTime.Now;
            // The file name has a timestamp to the second, so two calls within the same second
            // write to the same file, and the second overwrites the first.
            using (StreamWriter sw = new StreamWriter(Path.Combine(
                Path.GetTempPath(), string.Format("PlantSpecDriven_LoadedAssemblies_{0}.log",
                startTime.ToString("yyMMdd_HHmmss")))))
            {
                sw.WriteLine(string.Format("PlantSpecDriven loaded assemblies {0}\n",
                                           startTime.ToString()));

                sw.Write(LoadedAssembliesStr);
            }
        }

        private static Dictionary<string, Assembly> _allLoadedDll = new Dictionary<string, Assembly>();
        private static string _dummyLogFileName = null;
        
        /// <summary>
        /// Creates an empty file in the temp folder on first access, then reuses that path.
        /// </summary>
        private static string DummyLogFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = Path.Combine(
                        Path.GetTempPath(), "PlantSpecDriven_LoadedAssemblies.log");

                    using (var stream = File.Create(_dummyLogFileName))
                    { }
                }

                return _dummyLogFileName;
            }
        }

        private static void AssemblyLoadEventHandler(object sender,
                                                      AssemblyLoadEventArgs args)
        {
            // A later load with the same full name overwrites the entry, so each name keeps the
            // most recent location.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.Location;
        }
        #endregion

        private static ILog Log { get => PlantToolLogger.LogHelper.Log(); }

        private void OnApplication_QuitWillStart(object sender, EventArgs e)
        {
            // Clears the loaded flag as soon as AutoCAD begins to quit, before Terminate runs.
            Manager.Instance.IsPlantSpecDrivenAPILoaded = false;
        }
    }
}
