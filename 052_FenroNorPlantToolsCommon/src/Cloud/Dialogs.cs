using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.DataCacheLibrary;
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

        /// <summary>
        /// Tells the user that the data cache is in use by <paramref name="owner"/> (checked out on
        /// the cloud server, or locked locally) and asks whether to open the project read-only (Yes)
        /// or to close it (No).
        /// </summary>
        public static CannotUseDataCacheDialogResult ShowCannotUseDataCacheDialog(string owner, bool isCloudProject)
        {
            string content = string.Format(PlantToolsResources.CannotUseDataCacheDialog_Content0, owner);
            DialogResult result = GenericDialog.ShowGenericDialog(1214, 0, null, null, PlantToolsResources.PlantCloud_ReadOnlyMode, content,
                GenericDialogButtons.YesNo, GenericDialogIcons.Warning, PlantToolsResources.CannotUseDataCacheDialog_ExpandInfo);
            return result == DialogResult.Yes ? CannotUseDataCacheDialogResult.OpenReadOnly : CannotUseDataCacheDialogResult.ForceClose;
        }
    }
}
