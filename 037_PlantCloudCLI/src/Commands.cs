/*
 * Defines the AutoCAD commands that start the console command loop, each blocking until the close
 * notice arrives. The En and De variants first log and set the dialog resource language, to US or
 * German, and then start the same loop.
 */
using System;
using System.Diagnostics;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using Autodesk.AutoCAD.Runtime;
using Exception = System.Exception;

namespace PlantCloudCLI
{
    public class Commands
    {
        private static log4net.ILog Log => LogHelper.Log();

        [CommandMethod("PlantCLIStartPlantCloud")]
        public static void StartPlantCloud()
        {
            new CommandManager().Execute();
        }

        [CommandMethod("PlantCLIStartPlantCloudEn")]
        public static void StartPlantCloudEn()
        {
            var language = Language.US;
            Log.Debug($"Current used language for PlantTool dialogs: {language}");
            // The language is set before the loop starts, so dialogs shown by dispatched commands
            // use it.
            PlantToolResources.SetResourcesLanguage(language, true);
            Commands.StartPlantCloud();
        }
        [CommandMethod("PlantCLIStartPlantCloudDe")]
        public static void StartPlantCloudDe()
        {
            var language = Language.DE;
            Log.Debug($"Current used language for PlantTool dialogs: {language}");
            PlantToolResources.SetResourcesLanguage(language, true);
            Commands.StartPlantCloud();
        }
    }
}
