/*
 * Opens a drawing file in DWG TrueView using the viewer path held in settings. When that path is
 * missing or no longer exists, it asks the user to locate the viewer and saves the chosen path.
 * Each instance tracks the viewer process it last started and kills it before launching another,
 * so a new drawing replaces the one shown before.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using log4net;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// Provides a capability for showing a drawing file in the appropriate application.
	/// </summary>
	public class DwgViewerHelper
	{
		/// <summary>
		/// This is set by each launch and checked on the next ShowDrawing call; it can be null if
		/// Process.Start returned no process.
		/// </summary>
		private Process? _currentTrueViewProcess;
		private static ILog Log => LogHelper.Log();

		public static string? BrowseForTrueViewPath(IWin32Window owner)
		{
			using (var ofd = new OpenFileDialog())
			{
				// VB6: InitialDir = ProgramFiles & "\Autodesk"
				string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				string autodeskPath = Path.Combine(programFilesPath, "Autodesk");
				
				// Falls back to Program Files when it has no Autodesk folder.
				ofd.InitialDirectory = Directory.Exists(autodeskPath) ? autodeskPath : programFilesPath;
				
				ofd.Filter = "DWG TrueView|dwgviewr.exe";
				ofd.Title = PlantToolsResources.SelectDWGViewer;
				ofd.FileName = "dwgviewr.exe";
				ofd.FilterIndex = 1;
				ofd.RestoreDirectory = true;
				
				if (ofd.ShowDialog(owner) == DialogResult.OK)
				{
					// An OK result whose file has since vanished still yields null, the same as
					// cancelling.
					if (File.Exists(ofd.FileName))
						return ofd.FileName;
				}
			}
			return null;
		}

		public void ShowDrawing(string? filePath, IWin32Window owner)
		{
			// A null or empty path returns silently, with no dialog.
			if (string.IsNullOrEmpty(filePath)) return;

			if (!File.Exists(filePath))
			{
				var messageMainInstructiion = PlantToolsResources.Msg_FileNotFound_MainInstruction;
				var messageContent0 = string.Format(PlantToolsResources.Msg_FileNotFound_Content0, filePath);
				var contents = new List<string>() { messageContent0 };
				var messageContents = string.Join("|", contents);
				GenericDialog.ShowError(160, owner, messageMainInstructiion, messageContents);
				Log.Error(messageContents);
				return;
			}

			try
			{
				// Kill previous TrueView process if running (VB6 behavior)
				if (_currentTrueViewProcess != null && !_currentTrueViewProcess.HasExited)
				{
					try { 
						_currentTrueViewProcess.Kill(); 
						// Waits up to one second for the old viewer to exit; a failed kill is
						// logged and the new launch still goes ahead.
						_currentTrueViewProcess.WaitForExit(1000);
					} catch (Exception ex) { 
						Log.Warn("Could not kill existing TrueView process", ex); 
					}
				}

				// Get TrueView path from settings
				var settings = SettingsManager.Instance.PDMSettingsEXE;
				string? trueViewPath = settings.DWGTrueViewPath;

				if (string.IsNullOrWhiteSpace(trueViewPath) || !File.Exists(trueViewPath))
				{
					// Prompt user to select executable
					if (ShowSelectTrueViewDialog(owner) == DialogResult.Cancel)
					{
						// A selected path is saved to settings so later calls skip the prompt; no
						// selection ends the call without opening anything.
						var msg = BrowseForTrueViewPath(owner);
						if (!string.IsNullOrEmpty(msg))
						{
							trueViewPath = msg;
							settings.DWGTrueViewPath = trueViewPath;
							settings.Save(false);
						}
						else return;
					}
					else return;
				}

				// The path here is either the stored one that passed the earlier existence check
				// or one checked by BrowseForTrueViewPath. The drawing path is quoted so a path
				// with spaces reaches the viewer as one argument.
				if (File.Exists(trueViewPath))
				{
					// Start process with /nologo and file path
					_currentTrueViewProcess = Process.Start(trueViewPath, $"/nologo \"{filePath}\"");
				}
			}
			catch (Exception ex)
			{
				// Any failure in the kill check, the settings access or the launch ends here and
				// is shown with the file path and the exception message.
				string message = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg, filePath, ex.Message);
				GenericDialog.ShowError(161, owner, PlantToolsResources.ErrorText, message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Shows the "Select TrueView.exe path" prompt using GenericDialog.
		/// </summary>
		private static DialogResult ShowSelectTrueViewDialog(IWin32Window owner)
		{
			string messageMainInstructiion = PlantToolsResources.Msg_SelectTrueView_MainInstruction;
			string messageContent0 = PlantToolsResources.Msg_SelectTrueView_Content0;
			string messageContent1 = PlantToolsResources.Msg_SelectTrueView_Content1;
			var contents = new List<string>() { messageContent0, messageContent1 };
			var messageContents = string.Join("|", contents);
			Dictionary<GenericDialogButtonKey, string>? buttonsCustomTextValues = null;
			// The OK button is relabelled with the select text, and the custom labels reach
			// ShowInfo through the dictionary passed by ref.
			GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK, PlantToolsResources.SelectBtn, ref buttonsCustomTextValues);
			return GenericDialog.ShowInfo(1339, owner, messageMainInstructiion, messageContents, buttonsCustomTextValues);
		}
	}
}
