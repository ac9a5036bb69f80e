/*
 * Acts as the AutoCAD extension entry point for PlantLink: the host calls Initialize and Terminate
 * around the module's lifetime. Initialize first builds the list of module directories under the
 * common application data folder and hooks the AppDomain assembly resolve and load events. It then
 * configures log4net from an XML file beside the assembly, marks the PlantLink API as loaded on
 * the Manager singleton and initializes that singleton. Missing assemblies are looked up through
 * PlantToolsAssemblyResolver in ModuleDirectories, and each assembly loaded afterwards is recorded
 * in a static map. Static helpers list the assemblies currently in the domain as text or write
 * that list to a temp file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Config;
using FenroNor.PlantTools.AssemblyResolution;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using FenroNor.PlantToolLogger;
using Exception = System.Exception;

namespace FenroNor.PlantLink
{
    public class PlantLinkExtApp : IExtensionApplication
    {

        private static log4net.Repository.ILoggerRepository _loggingRepository = null;

        // ensure that only one instance is started at one time
        static readonly Mutex _appMutex = new Mutex(true, "PlantLink_EADD0C30-679D-4717-A281-4287C1D85E55");
        /// <summary>
        /// Maps each loaded assembly's full name to its CodeBase, filled by
        /// AssemblyLoadEventHandler; loading again under the same full name overwrites the entry.
        /// </summary>
        private static readonly Dictionary<String, String> _loadedDll = new Dictionary<string, string>();
        private static List<string> _moduleDirectories = null;

        /// <summary>
        /// Root of the shared libraries under the common application data folder;
        /// SetupAssemblySearch derives the version subfolder and the FrameWork folder from it.
        /// </summary>
        public static string GeneralDllPath = Path.Combine(new[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries" });

        private static ILog Log => LogHelper.Log();

        #region Start Load Methods
        public void Initialize()
        {
            try
            {
                // The resolver is hooked before logging and Manager setup, so the assemblies that
                // later steps need can already be resolved from the module directories.
                SetupAssemblySearch();

                SetupLogging("PlantLink.log4net.xml");

                Log.Info("[Base Initialize] - PlantLink ... start");

                Manager.Instance.IsPlantLinkAPILoaded = true;

                // subscribe
                Application.QuitWillStart += OnApplication_QuitWillStart;

                Manager.Instance.Initialize();

                Log.Info("[Base Initialize] - PlantLink ... end");

            }
            catch (Exception e)
            {
                // Errors from the steps above are logged and not rethrown, so a failed setup does
                // not propagate to the host.
                Log.Error("[Base Initialize] - PlantLink ... error", e);
            }
        }

        private void SetupLogging(string logFileName)
        {
            try
            {
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), allAssembliesUsingForwarders: true);

                // The config file is expected next to the executing assembly; any failure in this
                // block is ignored, and the repository then keeps no configuration from this file.
                var log4NetConfigFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), logFileName);
                XmlConfigurator.Configure(_loggingRepository, new FileInfo(log4NetConfigFile));
            }
            catch (Exception)
            {
            }
        }

        private void SetupAssemblySearch()
        {
            // add the known assembly directories
            AddModulDirectory(GetGlobalLibAcadSubPath(GeneralDllPath));
            // Directories are added in this order: the version subfolder, then FrameWork, then the
            // library root itself.
            AddModulDirectory(Path.Combine(GeneralDllPath, "FrameWork"));
            AddModulDirectory(GeneralDllPath);

            var domain = AppDomain.CurrentDomain;
            // add the handler to resolve missing assemblies
            domain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // Hook an assembly load event and check all assemblies loaded.
            // This works with static and C# dynamic types.
            domain.AssemblyLoad += AssemblyLoadEventHandler;
        }

        public static void AddModulDirectory(string modulPath)
        {
            // Null or blank paths are ignored, which covers GetGlobalLibAcadSubPath returning null
            // for a version it does not list.
            if (string.IsNullOrWhiteSpace(modulPath))
            {
                return;
            }

            // An empty list is replaced just as a null one is; either way the result is a fresh
            // list.
            if (ModuleDirectories == null || ModuleDirectories.Count == 0)
            {
                ModuleDirectories = new List<string>();
            }

            // List Contains compares strings case-sensitively, so the same folder written in a
            // different letter case is added a second time.
            if (!ModuleDirectories.Contains(modulPath))
            {
                ModuleDirectories.Add(modulPath);
            }
        }

        private string GetGlobalLibAcadSubPath(string baseGlobalLibPath)
        {
            string acadSubFolder = null;

            var version = Application.Version;

            // Maps the host's major and minor version to a subfolder name; any pair not listed
            // leaves acadSubFolder null. For example, version 25.0 takes the first case under 25
            // and yields the library root combined with that folder.
            switch (version.Major)
            {
                case 24:
                    switch (version.Minor)
                    {
                        case 1:
                            acadSubFolder = "2022";
                            break;
                        case 2:
                            acadSubFolder = "2023";
                            break;
                        case 3:
                            acadSubFolder = "2024";
                            break;
                    }
                    break;
                case 25:
                    switch (version.Minor)
                    {
                        case 0:
                            acadSubFolder = "2025";
                            break;
                        case 1:
                            acadSubFolder = "2026";
                            break;
                    }
                    break;
                case 26:
                    switch (version.Minor)
                    {
                        case 0:
                            acadSubFolder = "2027";
                            break;
                    }
                    break;
            }

            // With a blank base path the bare folder name is returned; with no folder, null is
            // returned whatever the base.
            if (!string.IsNullOrWhiteSpace(baseGlobalLibPath) && !string.IsNullOrEmpty(acadSubFolder))
            {
                return Path.Combine(baseGlobalLibPath, acadSubFolder);
            }

            return acadSubFolder;
        }

        public static List<String> ModuleDirectories { get => _moduleDirectories; set => _moduleDirectories = value; }

        #region Additional Assembly Loading Information
        private static Dictionary<string, AssemblyName> _allLoadedDll = new Dictionary<string, AssemblyName>();

        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            // The map is rebuilt on every call and keyed by short name, so when two assemblies
            // share a short name, only the later one enumerated is kept.
            _allLoadedDll = new Dictionary<string, AssemblyName>();

            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var asm = a.GetName();
                var shortName = asm.Name;
                if (shortName != null) _allLoadedDll[shortName] = asm;
            }
        }

        public static string LoadedAssembliesStr
        {
            get
            {
                string txt = null;
                // The 80-dash line is written before the first entry and after every entry; with
                // no assemblies, txt stays null.
                var s = new string('-', 80);
                GetAssemblyInformation();
                var first = true;
                // Keys are sorted case-insensitively so that the listing order does not depend on
                // load order.
                foreach (var key in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (first)
                    {
                        txt += $"{s}{Environment.NewLine}";
                    }

                    var asmName = _allLoadedDll[key];
                    txt += $"{key}{Environment.NewLine}    Assembly Version: {asmName.Version}{Environment.NewLine}    Details: {asmName.FullName}{Environment.NewLine}    CodeBase: {asmName.CodeBase}{Environment.NewLine}{s}{Environment.NewLine}";
                    first = false;
                }

                return txt;
            }
        }

        public static void LogLoadedAssemlyDefinitions()
        {
            var now = DateTime.Now;
            // The file name carries a timestamp down to the second, and this StreamWriter
            // constructor replaces an existing file, so two calls within the same second write one
            // file.
            using (var log = new StreamWriter(Path.Combine(Path.GetTempPath(), $"PlantLink_LoadedAssemblies_{now.ToString("yyMMdd_HHmmss")}.log")))
            {
                log.WriteLine($"PlantLink loaded assemblies {now.ToString()}\n");
                log.Write(LoadedAssembliesStr);
            }
        }

        /// <summary>
        /// Resolves missing assemblies from the known module directories.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        /// <summary>
        /// Returns a default log file in %TEMP% for tracked assembly load events.
        /// </summary>
        /// <value>The name of the assembly load tracking file.</value>
        private static string DummyLogFileName
        {
            get
            {
                // The file is created on first access only; File.Create truncates an existing file
                // of that name, and the handle is closed at once.
                if (string.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = Path.Combine(Path.GetTempPath(), "PlantLink_LoadedAssemblies.log");
                    // make sure the file exists
                    using (var csw = File.Create(_dummyLogFileName))
                    {
                    }
                }

                return _dummyLogFileName;
            }
        }

        private static void AssemblyLoadEventHandler(Object sender, AssemblyLoadEventArgs args)
        {
            // Dynamic assemblies have no CodeBase, so an empty string is stored for them instead.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.CodeBase;
        }

        private static string _dummyLogFileName = null;
        #endregion

        #endregion

        #region End Methods
        public void Terminate()
        {
            try
            {
                // Errors during Manager shutdown are logged and not rethrown to the host.
                Manager.Instance.Terminate();
            }
            catch (Exception e)
            {
                Log.Error("[Terminate]", e);
            }
        }

        private void OnApplication_QuitWillStart(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
