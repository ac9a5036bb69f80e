/*
 * AutoCAD extension entry point of the CLI. Initialize sets ModuleDirectories to the common
 * library folder and hooks the assembly resolve and load events. It then configures log4net from a
 * file one folder above this assembly, registers a quit handler that logs the end, and calls
 * Main.Init to add the AutoCAD folders. If that registration or Main.Init throws, the exception is
 * not logged; a list of the loaded assemblies is written to a temp file instead. Assembly
 * resolution hands ModuleDirectories to a shared resolver, so the list must exist before the first
 * resolve.
 */
using FenroNor.PlantToolLogger;

using Autodesk.AutoCAD.Runtime;

using log4net;
using log4net.Config;
using log4net.Repository;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace PlantCloudCLI
{
    #region Class PlantCloudCLIExtensionApplication : IExtensionApplication

    public class PlantCloudCLIExtensionApplication : IExtensionApplication
    {
        #region Fields

        /// <summary>
        /// Named mutex created when the type initializes, requesting initial ownership; the static
        /// field keeps it referenced for the life of the process.
        /// </summary>
        private static readonly Mutex AppMutex = new Mutex(true, "PlantCloudCLI_F28E4BC2-42E0-4589-95D7-AA200CFCE8B3");
        private static ILoggerRepository _loggingRepository = null;
        /// <summary>
        /// Maps each loaded assembly's full name to its location, with an empty string for dynamic
        /// assemblies; filled by AssemblyLoadEventHandler.
        /// </summary>
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
        /// <summary>
        /// Rebuilt on each GetAssemblyInformation call and keyed by simple name, so assemblies
        /// sharing a simple name collapse to the last one enumerated.
        /// </summary>
        private static Dictionary<string, Assembly> _allLoadedDll = new Dictionary<string, Assembly>();

        #endregion Fields

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion Properties

        #region Methods

        public void Initialize()
        {
            // Library search path.

            var localLibraryPath = @"FenroNor\PlantTools\General\Libraries";
            var commonLibraryPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), localLibraryPath);

            // Assigned before the resolve handler is hooked, since that handler reads this list.
            // Main.Init later adds entries to both ends.
            ModuleDirectories = new List<string>
            {
                commonLibraryPath,
            };

            AppDomain thisDomain = AppDomain.CurrentDomain;
            thisDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            thisDomain.AssemblyLoad += AssemblyLoadEventHandler;

            try
            {
                // Any failure while setting up logging is swallowed, and startup continues without
                // that configuration.
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), false);
                string configFilePath =
                    Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..\\PlantCloudCLI.log4net.xml");
                XmlConfigurator.Configure(_loggingRepository, new FileInfo(configFilePath));
            }
            catch
            { }

            Log.Info("PlantCloudCLI start ------------------------------------------------------------------------------");
            Log.Info("using additional path definitions for dll load:");
            Log.Info($"    <{commonLibraryPath}>");

            try
            {
                // A failure here is not rethrown or logged. Only the loaded-assembly list is
                // written to a temp file.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.QuitWillStart += OnApplication_QuitWillStart;
                Main.Init();
            }
            catch (System.Exception)
            {
                LogLoadedAssemlyDefinitions();
            }
        }

        /// <summary>
        /// Replaces the map with a fresh snapshot of the assemblies in the current AppDomain.
        /// </summary>
        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            _allLoadedDll = new Dictionary<string, Assembly>();

            foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName info = loadedAssembly.GetName();
                _allLoadedDll[info.Name] = loadedAssembly;
            }
        }

        /// <summary>
        /// Builds one text block per loaded assembly, sorted by name ignoring case, with 80-dash
        /// separators; it is null when no assemblies are listed.
        /// </summary>
        public static string LoadedAssembliesStr
        {
            get
            {
                string info = null;
                string sep = new string('-', 80);
                GetAssemblyInformation();
                bool first = true;
                foreach (string k in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    // A separator goes before the first entry only, and every entry ends with its
                    // own separator.
                    if (first)
                        info += $"{sep}{Environment.NewLine}";
                    Assembly ass = _allLoadedDll[k];
                    AssemblyName a = ass.GetName();
                    info += $"{k}" +
                            $"{Environment.NewLine}    " +
                            $"Assembly Version: {a.Version}" +
                            $"{Environment.NewLine}    " +
                            $"Details: {a.FullName}" +
                            $"{Environment.NewLine}    " +
                            $"CodeBase: {(ass.IsDynamic ? string.Empty : ass.Location)}" +
                            $"{Environment.NewLine}{sep}{Environment.NewLine}";

                    first = false;
                }

                return info;
            }
        }

        /// <summary>
        /// The file name carries a timestamp to the second, so a second dump within the same second
        /// overwrites the first.
        /// </summary>
        public static void LogLoadedAssemlyDefinitions()
        {
            DateTime now = DateTime.Now;
            using (StreamWriter writer =
                new StreamWriter(Path.Combine(Path.GetTempPath(),
                                              $"PlantCloudCLI_LoadedAssemblies_{now.ToString("yyMMdd_HHmmss")}.log")))
            {
                writer.WriteLine($"PlantExpressTools loaded assemblies {now.ToString()}\n");
                writer.Write(LoadedAssembliesStr);
            }
        }

        #region Library resolve handlers

        public static List<string> ModuleDirectories { get; set; }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Delegates to the shared resolver, which searches the current ModuleDirectories list.
            return FenroNor.PlantTools.AssemblyResolution.PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            // A repeated full name overwrites the earlier entry.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.Location;
        }

        #endregion Library resolve handlers

        public void Terminate()
        {
        }

        public static String GetProductKey()
        {
            return Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey;
        }

        /// <summary>
        /// Marks the end of the session in the log, matching the start line written in Initialize.
        /// </summary>
        private void OnApplication_QuitWillStart(object sender, EventArgs e)
        {
            Log.Info("PlantCloudCLI end --------------------------------------------------------------------------------");
        }

        #endregion Methods
    }

    #endregion Class PlantCloudCLIExtensionApplication : IExtensionApplication
}
