/*
 * Opens a DWG drawing in an external DWG TrueView process, replacing the viewer this helper
 * instance launched before. ShowDrawing checks the file, stops the earlier viewer, and reads the
 * viewer path from the PDM EXE settings. When that path is blank or points to no file, it shows an
 * info dialog, then a file browser, and saves the chosen path before launching. Failures are shown
 * in an error dialog and logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using FenroNor.PlantDataManager;
using FenroNor.PlantToolsCommon;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;

namespace FenroNor.PlantDataManager
{
    public class DwgViewerHelper
    {
        /// <summary>
        /// Holds the viewer from the last launch by this instance. It is null until then, so only a
        /// viewer started by this same helper is ever stopped.
        /// </summary>
        Process _currentTrueViewProcess = null;
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Returns the picked path only when the user confirms and the file still exists, otherwise
        /// null. The filter shows only files named dwgviewr.exe. The dialog starts in Program
        /// Files\Autodesk if that folder exists, else in Program Files.
        /// </summary>
        public static string BrowseForTrueViewPath(IWin32Window owner)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                var pf = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                var autodesk = Path.Combine(pf, "Autodesk");
                ofd.InitialDirectory = Directory.Exists(autodesk) ? autodesk : pf;
                ofd.Filter = "DWG TrueView|dwgviewr.exe";
                ofd.Title = PlantToolResources.Resources.PlantToolsResources.SelectDWGViewer;
                ofd.FileName = "dwgviewr.exe";
                ofd.FilterIndex = 1;
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog(owner) == DialogResult.OK && File.Exists(ofd.FileName)) return ofd.FileName;
            }

            return null;
        }
        public void ShowDrawing(string filePath, IWin32Window owner)
        {
            // A null or empty path is ignored silently, with no dialog or log entry.
            if (string.IsNullOrEmpty(filePath)) return;
            if (!File.Exists(filePath))
            {
                string mainInstruction = PlantToolResources.Resources.PlantToolsResources.Msg_FileNotFound_MainInstruction;
                string content0 = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FileNotFound_Content0, filePath);
                string msg = string.Join("|", new[] { content0 });
                GenericDialog.ShowError(160, owner, mainInstruction, msg);
                Log.Error(msg);
            }
            else try
            {
                // A failed kill is only logged, and the new launch still goes ahead. The wait is
                // capped at one second.
                if (_currentTrueViewProcess != null && !_currentTrueViewProcess.HasExited)
                {
                    try
                    {
                        _currentTrueViewProcess.Kill();
                        _currentTrueViewProcess.WaitForExit(1000);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("Could not kill existing TrueView process", ex);
                    }
                }

                PDMSettingsEXE settingsEXE = SettingsManager.Instance.PDMSettingsEXE;
                string trueView = settingsEXE.DWGTrueViewPath;
                if (string.IsNullOrWhiteSpace(trueView) || !File.Exists(trueView))
                {
                    var result = ShowSelectTrueViewDialog(owner);
                    // Only a Cancel result opens the file browser. Any other result, or an empty
                    // pick, returns without opening the drawing.
                    if (result == DialogResult.Cancel)
                    {
                        var userPicked = BrowseForTrueViewPath(owner);
                        if (!string.IsNullOrEmpty(userPicked))
                        {
                            trueView = userPicked;
                            settingsEXE.DWGTrueViewPath = trueView;
                            // Saving the path means later calls skip both prompts while the file
                            // exists.
                            settingsEXE.Save(false);
                        }
                        else return;
                    }
                    else return;
                }

                // The drawing path is quoted so paths with spaces reach the viewer as one
                // argument.
                if (File.Exists(trueView)) _currentTrueViewProcess = Process.Start(trueView, $"/nologo \"{filePath}\"");
            }
            catch (Exception ex)
            {
                string text = string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_CouldNotOpenDwg, filePath, ex.Message);
                GenericDialog.ShowError(161, owner, PlantToolResources.Resources.PlantToolsResources.ErrorText, text, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private static DialogResult ShowSelectTrueViewDialog(IWin32Window owner)
        {
            string mainInstruction = PlantToolResources.Resources.PlantToolsResources.Msg_SelectTrueView_MainInstruction;
            string content0 = PlantToolResources.Resources.PlantToolsResources.Msg_SelectTrueView_Content0;
            string content1 = PlantToolResources.Resources.PlantToolsResources.Msg_SelectTrueView_Content1;
            string msg = string.Join("|", new[] { content0, content1 });
            Dictionary<GenericDialogButtonKey, string> dict = null;
            // The dictionary starts as null and is filled through ref with the relabelled Button2
            // text. The dialog result is returned unchanged for ShowDrawing to test.
            GenericDialog.ChangeButtonText(GenericDialogButtonKey.Button2, PlantToolResources.Resources.PlantToolsResources.SelectBtn, ref dict);
            return GenericDialog.ShowInfo(1339, owner, mainInstruction, msg, dict);
        }
    }
}
