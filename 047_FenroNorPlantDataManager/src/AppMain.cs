using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Application context whose constructor runs the whole program lifetime: it logs the
    /// arguments, initializes the manager, runs the main form and then ends the process itself.
    /// </summary>
    public class AppMain : ApplicationContext 
    {
        #region (interface)
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        #endregion

        public static Process App { get; private set; }
        public static int AppId { get; private set; }
        public AppMain(string[] args) : base()
        {
            DevExpress.UserSkins.BonusSkins.Register();



            // The process id is captured before anything starts so the cleanup in the finally
            // block can target consoles and temp files belonging to this instance only.
            App = Process.GetCurrentProcess();
            AppId = AppId = App.Id;
            int exitCode = 0;
 
            try
            {
                // Log args
                var argsStr = string.Empty;
                foreach (string arg in args)
                {
                    // Each argument is quoted and joined by single spaces, so args {a, b c} log as
                    // "a" "b c".
                    argsStr += (string.IsNullOrEmpty(argsStr) ? string.Empty : " ") + "\"" + arg + "\"";
                }

                Log.Info("[PlantDataManager Desktop] ... start (" + (string.IsNullOrEmpty(argsStr) ? string.Empty : ": " + argsStr) + ")");

                // Initialize Manager
                try
                {
                    Manager.Instance.Initialize();
                }
                catch (Exception ex)
                {
                    // On a failed initialization the early return still passes through the finally
                    // block, which cleans up and exits the process with -2.
                    PlantToolsCommon.GenericDialog.ShowError(83, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                    Log.Error(ex.Message, ex);
                    exitCode = -2;
                    return;
                }
                // Clean the orphaned temp profiles from a previous crash of PDM
                CloudCliConsole.CleanOrphanedTempProfiles();

                // Logged a second time after temp profile cleanup so the log shows initialization
                // and cleanup completed before the main form starts.
                Log.Info("[PlantDataManager Desktop] ... start");

                // show mainform & close message pump 
                exitCode = (int)Manager.Instance.StartApplication(args);
            }
            catch (Exception eOuter)
            {
                Log.Fatal("[Base Initialize] - PlantDataManager Desktop ... error", eOuter);
                PlantToolsCommon.GenericDialog.ShowError(84, PlantToolResources.Resources.PlantToolsResources.ErrorText, eOuter.Message, eOuter);
                Log.Error(eOuter.Message, eOuter);
            }
            finally
            {
                // always close all ProcessConsole processes, started from this PDM instance
                CloudCliConsole.TerminateObsoleteConsoles(AppId);

                // clean temporary CloudCli files from the temp directory
                CloudCliConsole.CleanTemporaryCloudCliFiles(AppId);

                // Clean the orphaned temp profiles from a previous crash of PDM
                CloudCliConsole.CleanOrphanedTempProfiles();

                // Exit code is 0 if the outer catch fired after a successful init, because it is
                // never changed there.
                Log.Info(string.Format("[PlantDataManager Desktop] ... ended: <{0}>", exitCode));

                // force close the log!
                log4net.LogManager.Shutdown();

                // Force exit of process and all threads
                // (avoid ShowDialog blocking)
                Environment.Exit(exitCode);
            }
        }
    }
}
