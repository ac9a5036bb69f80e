/*
 * Shows a fixed info dialog telling the user that a configuration file already exists, with its
 * texts taken from PlantToolsResources strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Utilities {
    public static class Dialogs
    {
        public static void ShowConfigurationExistsDialog(string filename)
        {
            string headLine = PlantToolsResources.ConfigurationExistsDialog_Main;

            string line = string.Format(PlantToolsResources.ConfigurationExistsDialog_Content0_Line0,
                                                filename);
            string line2 = PlantToolsResources.ConfigurationExistsDialog_Content0_Line1;
            var list = new List<string> { line, line2 };
            string content = string.Join(Environment.NewLine, list);
            var list2 = new List<string> { content };
            // The two lines, the first formatted with filename, are joined by a newline into a
            // single "|"-separated part and shown with no owner window.
            string mainContent = string.Join("|", list2);

            GenericDialog.ShowInfo(1213, (System.Windows.Forms.IWin32Window) null, headLine, mainContent);
        }
    }
}
