/*
 * Starts the migration desktop tool. The static constructor registers library directories and the
 * assembly resolve and load hooks. Main then configures log4net from an XML file beside the
 * executable, applies a DevExpress skin and runs MainForm with the command-line arguments.
 * Assemblies the runtime cannot find are looked up by file name in the registered directories, in
 * order, and directories that no longer exist are pruned from that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using FenroNor.MigrationTool;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

using DevExpress.LookAndFeel;
using DevExpress.Skins;

using log4net;
using log4net.Repository;

namespace FenroNor.MigrationTool
{
    static class Program
    {
        static private ILoggerRepository _loggingRepository = null;
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Maps each loaded assembly's full name to its code base, or to an empty string for a
        /// dynamic assembly.
        /// </summary>
        private static readonly Dictionary<String, String> _loadedDll = new Dictionary<string, string>();
        static private List<string>          _moduleDirectories = null;

        /// <summary>
        /// Static field initializers run before the static constructor body, so this path is
        /// already set when SetupAssemblySearch reads it.
        /// </summary>
        static public string GeneralDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\General\Libraries");
        static private string                _dummyLogFileName = null;

        /// <summary>
        /// Runs before any code in Main, so the resolve and load hooks are active from the start.
        /// </summary>
        static Program()
        {
            Program.SetupAssemblySearch();
        }

        [STAThread]
        static void Main(string[] parameters)
        {
            try
            {
                SetupLogging("MigrationTool.log4net.xml");

                Log.Info("[Base Initialize] - MigrationTool Desktop ... start");
                AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;
              
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                SkinManager.EnableFormSkins();
                SkinManager.EnableMdiFormSkins();

                // A null or empty preferred skin falls back to the built-in DevExpress skin.
                string pst = SkinStyleManager.Instance.PreferedSkin;
                if (!String.IsNullOrEmpty(pst))
                {
                    UserLookAndFeel.Default.SetSkinStyle(pst);
                }
                else
                {
                    UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
                }

                Log.Info("[Base Initialize] - MigrationTool Desktop ... end");
                // Blocks until the main form closes; exceptions that escape it are logged by the
                // catch below.
                Application.Run(new MainForm(parameters));
            }
            catch (Exception oException)
            {
                Log.Error("[Base Initialize] - MigrationTool Desktop ... error", oException);
            }
        }

        /// <summary>
        /// Loads the log4net configuration from the executing assembly's folder. Any exception is
        /// swallowed, so the tool still starts without logging.
        /// </summary>
        static private void SetupLogging(string logFileName)
        {
            try
            {
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);
                _loggingRepository = LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);

                String path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), logFileName);
                log4net.Config.XmlConfigurator.Configure(_loggingRepository, new System.IO.FileInfo(path));
            }
            catch (Exception)
            {
            }
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
        }

        static private void SetupAssemblySearch()
        {
            // Registered first, so the FrameWork subfolder is searched before the general library
            // folder.
            Program.AddModulDirectory(Path.Combine(Program.GeneralDllPath, "FrameWork"));
            Program.AddModulDirectory(Program.GeneralDllPath);

            var currentDomain = AppDomain.CurrentDomain;
            currentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            currentDomain.AssemblyLoad += AssemblyLoadEventHandler;
        }

        /// <summary>
        /// Blank paths are ignored, and a null or empty list is replaced by a new one. Duplicates
        /// are detected by exact, case-sensitive comparison, so 'C:\Lib' and 'c:\lib' are both
        /// kept.
        /// </summary>
        static public void AddModulDirectory(String modulPath)
        {
            if (String.IsNullOrWhiteSpace(modulPath))
            {
                return;
            }
            if ((Program.ModuleDirectories == null) ||
                (Program.ModuleDirectories.Count == 0))
            {
                Program.ModuleDirectories = new List<String>();
            }
            if (Program.ModuleDirectories.Contains(modulPath) == false)
            {
                Program.ModuleDirectories.Add(modulPath);
            }
        }

        static public List<string> ModuleDirectories
        {
            get { return _moduleDirectories; }
            set { _moduleDirectories = value; }
        }

        static private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            List<string> toRemove = null;

            foreach (string path1 in Program.ModuleDirectories)
            {
                if (Directory.Exists(path1) == true)
                {
                    DirectoryInfo di = new DirectoryInfo(path1);
                    string dllName = args.Name.Split(new char[] { ',' })[0] + ".dll";
                    FileInfo fi = di.GetFiles().FirstOrDefault(i => String.Equals(i.Name, dllName, StringComparison.CurrentCultureIgnoreCase));
                    if (fi == null)
                    {
                        continue;
                    }
                    else
                    {
                        return (Assembly.LoadFrom(fi.FullName));
                    }
                }
                else
                {
                    // Missing directories are removed after the loop, since the list cannot change
                    // while it is enumerated. A match returns first, so pruning only happens when
                    // no directory held the file.
                    if (toRemove == null)
                    {
                        toRemove = new List<string>();
                    }
                    toRemove.Add(path1);
                }
            }
            if (toRemove != null)
            {
                foreach (String path2 in toRemove)
                {
                    Program.ModuleDirectories.Remove(path2);
                }
            }

            return (null);
        }

        /// <summary>
        /// First access creates the file in the temp folder, or truncates an existing one to empty,
        /// and caches its path.
        /// </summary>
        static private string DummyLogFileName
        {
            get
            {
                if (String.IsNullOrEmpty(_dummyLogFileName))
                {
                    _dummyLogFileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MigrationTool_LoadedAssemblies.log");
                    using (System.IO.File.Create(Program._dummyLogFileName))
                    {
                    }
                }

                return _dummyLogFileName;
            }
        }

        private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
        {
            // A repeated full name overwrites its entry. CodeBase is skipped for dynamic
            // assemblies, which have no file location.
            _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? String.Empty : args.LoadedAssembly.CodeBase;
        }
    }
}
