/*
 * Runs a whole desktop reporter session from the constructor. It raises the shared loaded flag,
 * logs the quoted arguments and passes them to Manager.Instance.StartApplication. In every case it
 * then clears the flag, logs the result, shuts down log4net and exits the process with that result
 * as the exit code.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantReporter
{

    /// <summary>
    /// Zusammenfassung für AppContext.
    /// </summary>
    public class AppMain : ApplicationContext
    {
        private static ILog Log => LogHelper.Log();


        internal bool IsPlantReporterEXELoaded
        {
            get { return AllModuleSettings.IsPlantReporterEXELoaded; }
            // The flag lives in the shared AllModuleSettings, not in this instance.
            set { AllModuleSettings.IsPlantReporterEXELoaded = value; }
        }

        /// <summary>
        /// Constructor for AppContext
        /// </summary>
        public AppMain(string[] args)
        {
            IsPlantReporterEXELoaded = true;

            // Stays -1 as the exit code when StartApplication throws.
            int value = -1;
            try
            {
                String info = string.Empty;
                foreach (String s in args)
                {
                    // Quotes each argument and joins the arguments with one space, so a and b c
                    // log as "a" "b c".
                    info += (String.IsNullOrEmpty(info) ? string.Empty : " ") + "\"" + s + "\"";
                }
                Log.Info($"[PlantReporter Desktop] ... start ({(String.IsNullOrEmpty(info) ? string.Empty : ": " + info)})");

                value = (int)Manager.Instance.StartApplication(args);
            }
            catch (Exception ex)
            {
                Log.Fatal("[Base Initialize] - PlantReporter Desktop ... error", ex);
                GenericDialog.ShowError(660, ex, PlantToolsResources.ErrorText);
            }
            finally
            {
                IsPlantReporterEXELoaded = false;
                Log.Info($"[PlantReporter Desktop] ... ended: <{value}>");
                LogManager.Shutdown();
                // The process ends here, so the constructor never returns.
                Environment.Exit(value);
            }
        }

    }
}
