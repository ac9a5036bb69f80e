using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// The message that other users' changes are ready for import: accept them all, review them in
    /// the data import page, or ignore them; with a "do not show again" box.
    /// </summary>
    internal static class AvailableChangesExists
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Shows the message and runs the chosen action. <paramref name="startupLocation"/> is the
        /// <see cref="DataImportSettings.DataImportStartupLocation"/> the message is shown for.
        /// </summary>
        internal static void ShowMessage(string content, string doNotShowAgainText, Action accept, Action review,
            out bool doNotShowAgain, int startupLocation)
        {
            string tasks = PlantToolsResources.AvailableChangesDialog_Accept + "\n" + PlantToolsResources.AvailableChangesDialog_Accept_Description + "|" +
                           PlantToolsResources.AvailableChangesDialog_Review + "\n" + PlantToolsResources.AvailableChangesDialog_Review_Description + "|" +
                           PlantToolsResources.AvailableChangesDialog_Ignore + "\n" + PlantToolsResources.AvailableChangesDialog_Ignore_Description;
            int selected;
            using (var form = new GenericDialogForm(-1, PlantToolsResources.AvailableChangesDialog_Title, PlantToolsResources.AvailableChangesDialog_Title,
                       content, GenericDialogButtons.OK, GenericDialogIcons.Information, verificationText: doNotShowAgainText,
                       taskButtons: tasks, defaultTaskButton: 1))
            {
                form.ShowDialog();
                selected = form.SelectedTaskIndex;
                doNotShowAgain = form.VerificationChecked;
            }

            Log.Info($"[ShowMessage] location {(DataImportSettings.DataImportStartupLocation)startupLocation}: task {selected}");
            switch (selected)
            {
                case 0:
                    accept?.Invoke();
                    break;
                case 1:
                    review?.Invoke();
                    break;
            }
        }
    }
}
