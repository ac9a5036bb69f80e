/*
 * Defines the AutoCAD commands that start the console command loop: one keeps the current resource
 * language, and the other two first switch the dialog resources to English or German. Each call
 * builds a new CommandManager, and its Execute waits until that manager's hidden form closes.
 */
using System.Diagnostics;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using log4net;

namespace PlantCloudCLI
{
    public class Commands
    {
        private static ILog Log => LogHelper.Log();

        [Autodesk.AutoCAD.Runtime.CommandMethod("PlantCLIStartPlantCloud")]
        public static void StartPlantCloud()
        {
            CommandManager commandManager = new CommandManager();
            commandManager.Execute();
        }

        [Autodesk.AutoCAD.Runtime.CommandMethod("PlantCLIStartPlantCloudEn")]
        public static void StartPlantCloudEn()
        {
            // The language is fixed for this command and logged before the resources are switched,
            // so the dialogs shown afterwards use English text.
            Language language = Language.English;
            Log.Debug($"Current used language for PlantTool dialogs: {language}");
            PlantToolResources.SetResourcesLanguage(language, true);
            StartPlantCloud();
        }

        [Autodesk.AutoCAD.Runtime.CommandMethod("PlantCLIStartPlantCloudDe")]
        public static void StartPlantCloudDe()
        {
            Language language = Language.German;
            Log.Debug($"Current used language for PlantTool dialogs: {language}");
            PlantToolResources.SetResourcesLanguage(language, true);
            StartPlantCloud();
        }

    }
}
