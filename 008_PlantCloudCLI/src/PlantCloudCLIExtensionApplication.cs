/*
 * Entry point loaded by AutoCAD. Initialize builds the assembly search folders, hooks
 * AssemblyResolve so missing assemblies are resolved from those folders through
 * PlantToolsAssemblyResolver, and sets up a log4net repository of this assembly's own. It then
 * calls Main.Init, which adds version-specific folders to the same list. If Main.Init throws, the
 * exception is swallowed and a sorted list of every loaded assembly is written to a time-stamped
 * file in the temp folder. A named mutex is created with initial ownership requested when the type
 * is first used.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenroNor.PlantToolLogger;
using FenroNor.PlantTools.AssemblyResolution;
using log4net;
using log4net.Repository;

namespace PlantCloudCLI
{
    public class PlantCloudCLIExtensionApplication : IExtensionApplication
    {
        /// <summary>
        /// As a static initializer, this runs once when the type is first touched, requesting
        /// initial ownership of a mutex with this system-wide name.
        /// </summary>
        private static readonly Mutex AppMutex = new Mutex(true, "PlantCloudCLI_F28E4BC2-42E0-4589-95D7-AA200CFCE8B3");

        private static ILog Log => LogHelper.Log();
        private static ILoggerRepository _loggingRepository = null;

        /// <summary>
        /// Maps an assembly's full name to its file location, or to an empty string for dynamic
        /// assemblies. It is filled by AssemblyLoadEventHandler.
        /// </summary>
        private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
        /// <summary>
        /// Maps simple assembly names to assemblies. GetAssemblyInformation replaces it on every
        /// call.
        /// </summary>
        private static Dictionary<string, Assembly> _allLoadedDll = new Dictionary<string, Assembly>();

        /// <summary>
        /// Set in Initialize before the resolver is hooked, extended by Main.Init, and read on each
        /// resolve request.
        /// </summary>
        public static List<string> ModuleDirectories { get; set; }

        public void Initialize()
        {
            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries");
            // only a single library path at first -> further libs paths depending on Autocad version -> addable in Main.Init()
            ModuleDirectories = new List<string>
            {
                dataPath
            };

            // Register the callback for the assembly resolve process based on the pt settings 
            AppDomain domain = AppDomain.CurrentDomain;
            // Hooked before Main.Init runs, so assemblies needed from there on can be found in
            // ModuleDirectories.
            domain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            domain.AssemblyLoad += AssemblyLoadEventHandler;

            // Any failure while creating or configuring the repository is swallowed, and startup
            // continues regardless.
            try
            {
                // Setup log4net logging system generation. 
                // We use a "specific assembly own Repository" to avoid all problems of multiple instances 
                // of Log4net.dll potentially loaded (e.g. from Autocad directories), 
                // all merging loads to the same "namespace"(!)  (or concurrent use of static method 
                // log4net.Config.XmlConfigurator.Configure() )
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), false);
                // The configuration file is read from the folder one level above this assembly's
                // own folder.
                string configFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "..\\PlantCloudCLI.log4net.xml");
                log4net.Config.XmlConfigurator.Configure(_loggingRepository, new FileInfo(configFile));
            }
            catch
            {
                // empty catch to avoid "snafus"(!)  
            }
            Log.Info("PlantCloudCLI start ------------------------------------------------------------------------------");
            Log.Info("using additional path definitions for dll load:");
            Log.Info($"    <{dataPath}>");

            try
            {
                // If subscribing or Main.Init throws, the exception is not rethrown. Only the
                // assembly dump is written.
                Application.QuitWillStart += OnApplication_QuitWillStart;
                Main.Init();
            }
            catch (Exception)
            {
                LogLoadedAssemlyDefinitions();
            }
        }

        /// <summary>
        /// The assembly parameter is not used. Because the dictionary is keyed by simple name, a
        /// later assembly with the same name overwrites an earlier one, giving one entry per name.
        /// </summary>
        internal static void GetAssemblyInformation(AssemblyName assembly = null)
        {
            _allLoadedDll = new Dictionary<string, Assembly>();
            foreach (Assembly asb in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName assemblyName = asb.GetName();
                _allLoadedDll[assemblyName.Name] = asb;
            }
        }

        /// <summary>
        /// Lists assemblies sorted by name, ignoring case. Each entry holds the name, version, full
        /// name and location (empty for dynamic assemblies), followed by a line of 80 dashes. One
        /// extra dash line comes before the first entry only. The result is null when nothing is
        /// listed.
        /// </summary>
        public static string LoadedAssembliesStr
        {
            get
            {
                string retStr = null;
                string devider = new string('-', 80);
                GetAssemblyInformation();
                bool first = true;
                foreach (string key in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    if (first)
                        retStr += $"{devider}{Environment.NewLine}";
                    Assembly asb = _allLoadedDll[key];
                    AssemblyName assemblyName = asb.GetName();
                    retStr += $"{key}{Environment.NewLine}    Assembly Version: {assemblyName.Version}{Environment.NewLine}    Details: {assemblyName.FullName}{Environment.NewLine}    CodeBase: {(asb.IsDynamic ? string.Empty : asb.Location)}{Environment.NewLine}{devider}{Environment.NewLine}";
                    first = false;
                }
                return retStr;
            }
        }

        public static void LogLoadedAssemlyDefinitions()
        {
            DateTime now = DateTime.Now;
            // The file name carries the current time in yyMMdd_HHmmss form, so each dump goes to
            // its own file unless two are written within the same second.
            using (StreamWriter w = new StreamWriter(Path.Combine(Path.GetTempPath(), $@"PlantCloudCLI_LoadedAssemblies_{now.ToString("yyMMdd_HHmmss")}.log")))
            {
                w.WriteLine($"PlantExpressTools loaded assemblies {now.ToString()}\n");
                w.Write(LoadedAssembliesStr);
            }
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The list is read on every call, so folders added after Initialize, such as by
            // Main.Init, are included.
            return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
        }

        // "un-hide" run time resolved assemblies
        static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            // Keyed by full name, so loading the same assembly again overwrites its entry.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.Location;
        }

        public void Terminate()
        {
        }

        public static string GetProductKey()
        {
            return HostApplicationServices.Current.MachineRegistryProductRootKey;
        }

        private void OnApplication_QuitWillStart(object sender, EventArgs e)
        {
            Log.Info("PlantCloudCLI end --------------------------------------------------------------------------------");
        }
    }
}
