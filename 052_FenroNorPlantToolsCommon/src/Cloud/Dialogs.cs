using System;
using System.Collections.Generic;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Messages of the programs' cloud access.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Tells the user that no AutoCAD Plant that can run the cloud console is installed.
        /// </summary>
        public static void ShowAutoCADNotInstalledDialog()
        {
            string message = string.Join("|", new List<string>
            {
                PlantToolsResources.PlantCloud_AutoCADNotInstalled_Content0,
                string.Join(Environment.NewLine, PlantToolsResources.PlantCloud_AutoCADNotInstalled_Content10, PlantToolsResources.PlantCloud_AutoCADNotInstalled_Content11),
            });
            GenericDialog.ShowError(1198, null, PlantToolsResources.PlantCloud_AutoCADNotInstalled_Main, message);
        }
    }
}
