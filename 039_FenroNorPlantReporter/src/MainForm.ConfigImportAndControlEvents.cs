/*
 * Handles the main form's events for importing and editing report configurations, checking
 * drawings in the tree, and several look-and-feel details. Import copies each chosen .rcf file,
 * plus any matching layout and rev-layout files, into the project zip archive or into a plain
 * report files directory. Both import and edit keep one order when report files live in the
 * project: set up collaboration utilities, start them for a collaboration project, open the
 * settings zip, do the work, then close the zip and collaboration in a finally block. Drawing
 * check changes go up the tree to parent nodes and then to the owning project manager.
 */
using System.Linq;
using FenroNor.PlantProjectConfig.Exceptions;
#region

using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig;
using System.Reflection;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab;

#endregion


namespace FenroNor.PlantReporter
{
    public partial class MainForm : XtraFormWithHelpButton
    {
        #region Events

        /// <summary>
        /// Imports report configuration files with their layout companions; on every path that
        /// enters the try block, the available configuration list is refreshed afterwards.
        /// </summary>
        private void OnRepConfigImportButton_Click(object sender, EventArgs e)
        {
            string zipFilePath = null;
            string[] sourceFilePaths;
            // The dialog returns the chosen files and, as zipFilePath, a temporary folder that
            // must be cleaned up later; any result other than OK ends the import.
            if (new PTZipFileManager(PlantProject_.ProjectFolderPath).ShowImportDialog(
                    ".rcf", PlantToolsResources.FileExtension_Rcf_Description,
                    SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesProjectRelativePath,
                    out sourceFilePaths, out zipFilePath,
                    true)
                !=
                DialogResult.OK) return;
            if (sourceFilePaths == null || sourceFilePaths.Length == 0)
            {
                return;
            }

            // Decides later whether collaboration utilities must be started and closed around the
            // zip access.
            var cloudProject = false;
            var locationType = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
            if (locationType == LocationType.Project)
            {
                var projectFolderPath = PlantProject_.ProjectFolderPath;
                if (!string.IsNullOrEmpty(projectFolderPath) && Directory.Exists(projectFolderPath))
                {
                    // Assumes at least one project manager is loaded; the collaboration check uses
                    // the folder of the first project file.
                    var projectFilePath = CurrentProjectManagers[0].FilePath;
                    cloudProject = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                    SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), cloudProject);
                }
                else
                {
                    // The try/finally is not reached on this path, so the temporary import folder
                    // is removed here before returning.
                    PTZipFileManager.CleanupTempFolder(ref zipFilePath);
                    return;
                }
            }

            var zipFileOpened = false;
            var updateRequired = false;
            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
            try
            {
                var reportFilesDirectory = Manager.Instance.GetCurrentReportFilesDirectory();
                var configurations = SettingsManager.Instance.ReportConfigurationCollection;
                if (locationType == LocationType.Project)
                {
                    if (cloudProject)
                    {
                        collaborationUtils.Start(Manager.Instance.CurrentAutoCADVersion);
                    }

                    // In project mode every write goes into the settings zip, so nothing proceeds
                    // if it cannot be opened; the finally block still cleans up.
                    zipFileOpened = SettingsManager.Instance.OpenZipFile();
                    if (!zipFileOpened) return;
                }
                // Existing names are compared case-insensitively, so importing "Pipes.rcf" when
                // "PIPES" exists asks for confirmation.
                var reportConfigs = new HashSet<string>(Manager.Instance.GetAvailableReportConfigs().Cast<string>(),
                    StringComparer.OrdinalIgnoreCase);
                foreach (var sourceFilePath in sourceFilePaths)
                {
                    var fileNameWithExtension = Path.GetFileName(sourceFilePath);

                    // Check if configuration already exists by name (case-insensitive)
                    var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileNameWithExtension);
                    // Declining the overwrite skips this configuration and also its layout and
                    // rev-layout files.
                    if (reportConfigs.Contains(fileNameWithoutExtension) &&
                        !ConfirmReportConfigOverwrite(fileNameWithExtension))
                    {
                        continue;
                    }

                    var destinationFilePath = Path.Combine(reportFilesDirectory, fileNameWithExtension);
                    if (locationType == LocationType.Project)
                    {
                        // In project mode the file content is read as UTF-8 text and stored in the
                        // zip under the destination path instead of being copied on disk.
                        updateRequired = true;
                        new PTZipFileManager(PlantProject_.ProjectFolderPath).AddFileToZip(destinationFilePath,
                            File.ReadAllText(sourceFilePath, Encoding.UTF8));
                    }
                    else
                    {
                        // The report directory may not exist yet for file-system locations;
                        // copying overwrites an existing file.
                        Directory.CreateDirectory(reportFilesDirectory);
                        updateRequired = true;
                        PlantToolsCommon.Utils.FileCopy(sourceFilePath, destinationFilePath, true);
                    }

                    // Layout File
                    var layoutSourceFilePath =
                        ReportLayoutTemplate.GetLayoutFilePath(sourceFilePath,
                            out var layoutSourceFileName, false);
                    // A layout file is optional; only an existing one is imported.
                    if (!string.IsNullOrWhiteSpace(layoutSourceFilePath) && File.Exists(layoutSourceFilePath))
                    {
                        // The destination layout path is derived from the destination config path,
                        // then every ".name" segment of the derived layout name is replaced by the
                        // source's, so the copy keeps the source layout's name.
                        var layoutDestinationFilePath = ReportLayoutTemplate.GetLayoutFilePath(
                            destinationFilePath, out var layoutDestinationFileName, true);
                        layoutDestinationFilePath = layoutDestinationFilePath.Replace($".{layoutDestinationFileName}",
                            $".{layoutSourceFileName}");

                        if (locationType == LocationType.Project)
                        {
                            updateRequired = true;
                            new PTZipFileManager(PlantProject_.ProjectFolderPath).AddFileToZip(
                                layoutDestinationFilePath,
                                File.ReadAllText(layoutSourceFilePath, Encoding.UTF8));
                        }
                        else
                        {
                            updateRequired = true;
                            PlantToolsCommon.Utils.FileCopy(layoutSourceFilePath, layoutDestinationFilePath, true);
                        }
                    }

                    // Rev Layout File
                    var revLayoutSourceFilePath =
                        ReportLayoutTemplate.GetLayoutFilePath(sourceFilePath,
                            out var revLayoutSourceFileName, false, ".revlayout.");
                    // Same handling as the layout file, but the ".revlayout." marker selects the
                    // revision layout.
                    if (!string.IsNullOrWhiteSpace(revLayoutSourceFilePath) && File.Exists(revLayoutSourceFilePath))
                    {
                        var revLayoutDestinationFilePath = ReportLayoutTemplate.GetLayoutFilePath(
                            destinationFilePath, out var revLayoutDestinationFileName, true,
                            ".revlayout.");
                        revLayoutDestinationFilePath = revLayoutDestinationFilePath.Replace($".{revLayoutDestinationFileName}",
                            $".{revLayoutSourceFileName}");

                        if (locationType == LocationType.Project)
                        {
                            updateRequired = true;
                            new PTZipFileManager(PlantProject_.ProjectFolderPath).AddFileToZip(
                                revLayoutDestinationFilePath,
                                File.ReadAllText(revLayoutSourceFilePath, Encoding.UTF8));
                        }
                        else
                        {
                            updateRequired = true;
                            PlantToolsCommon.Utils.FileCopy(revLayoutSourceFilePath, revLayoutDestinationFilePath, true);
                        }
                    }
                }

                // Returning here still runs the finally block; the configuration collection is
                // only synced and saved when at least one file was written.
                if (!updateRequired) return;
                // Sync runs before Save so the saved collection includes the newly imported files.
                configurations.Sync();
                configurations.Save(true);
            }
            finally
            {
                // Only a successfully opened zip is closed, and collaboration is closed after it.
                if (zipFileOpened)
                {
                    SettingsManager.Instance.CloseZipFile();
                    if (cloudProject && collaborationUtils != null)
                    {
                        collaborationUtils.Close();
                    }
                }
                // Passed by reference so the helper can update the caller's temporary folder path.
                PTZipFileManager.CleanupTempFolder(ref zipFilePath);
                UpdateAvailableReportConfigs();
            }
        }

        /// <summary>
        /// Asks whether an existing configuration should be overwritten; true only when the user
        /// answers Yes.
        /// </summary>
        private bool ConfirmReportConfigOverwrite(string fileName)
        {
            var title = PlantToolsResources.ConfigurationExistsDialog_Main;
            var line0 = string.Format(PlantToolsResources.ConfigurationExistsDialog_Content0_Line0, fileName);
            var line1 = PlantToolsResources.Msg_FileAlreadyExists_Overwrite_Content0_Line1;
            var lines = string.Join(Environment.NewLine, new List<string> { line0, line1 });
            // Joining a single-element list leaves the text unchanged, so content equals the two
            // lines joined by a newline.
            var content = string.Join("|", new List<string> { lines });
            var result = GenericDialog.ShowYNQuestion(1405, title, content);
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Opens the configuration editor for the configuration selected in the combo box, with the
        /// settings zip open in project mode.
        /// </summary>
        private void OnRepConfigEditButton_Click(object sender, EventArgs e)
        {
            var configName = _repConfigCmbBox.SelectedItem as string;
            // Nothing selected or an empty name means there is nothing to edit.
            if (string.IsNullOrEmpty(configName))
            {
                return;
            }

            var configFullPath = Manager.Instance.GetRepConfigFullPath(configName);

            var reportConfigurations = SettingsManager.Instance.ReportConfigurationCollection;

            // A configuration missing from the collection is loaded from disk and added under its
            // full path.
            var reportConfiguration = reportConfigurations[configName];
            if (reportConfiguration == null)
            {
                reportConfiguration = ReportConfiguration.Instance.Load(configFullPath, false);
                reportConfigurations.Add(configFullPath, reportConfiguration);
            }

            // Loading can yield null, in which case the editor is not opened.
            if (reportConfiguration == null)
            {
                return;
            }

            var cloudProject = false;
            var locationType = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
            if (locationType == LocationType.Project)
            {
                var projectFolderPath = PlantProject_.ProjectFolderPath;
                if (!string.IsNullOrEmpty(projectFolderPath) && Directory.Exists(projectFolderPath))
                {
                    var projectFilePath = CurrentProjectManagers[0].FilePath;
                    cloudProject = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                    SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), cloudProject);
                }
                else
                {
                    // Without an existing project folder, project-located configurations cannot be
                    // edited, so the click is ignored.
                    return;
                }
            }

            var zipFileOpened = false;
            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
            if (locationType == LocationType.Project)
            {
                if (cloudProject)
                {
                    collaborationUtils.Start(Manager.Instance.CurrentAutoCADVersion);
                }
                // The zip stays open for the whole dialog so the editor can read and write
                // project-stored configurations.
                zipFileOpened = SettingsManager.Instance.OpenZipFile();
                if (!zipFileOpened) return;
            }
            
            try
            {
                var repConfigurationForm = new ReportConfigurationForm();
                // The dialog takes over the main form's look and feel before it is shown.
                repConfigurationForm.LookAndFeel.Assign(LookAndFeel);
                repConfigurationForm.SetCurrentReportConfig(_repConfigCmbBox.SelectedItem as string);
                if (repConfigurationForm.ShowDialog() == DialogResult.OK)
                {
                    // The list is refreshed before selecting the last edited configuration so a
                    // new or renamed name is present.
                    UpdateAvailableReportConfigs();
                    try
                    {
                        // A PRException here is shown and logged but does not stop the zip from
                        // being closed.
                        Manager.Instance.SetCurrentReportConfig(repConfigurationForm.LastEditedReportConfigurationName());
                    }
                    catch (PRException exception)
                    {
                        GenericDialog.ShowError(690, exception, PlantToolsResources.ErrorText);
                        Log.Error(exception.Message, exception);
                    }
                }
                else
                {
                    // The list is refreshed on cancel as well.
                    UpdateAvailableReportConfigs();
                }
            }
            finally
            {
                // The finally block closes the zip and, for collaboration projects, the
                // collaboration utilities, even if the dialog throws.
                if (zipFileOpened)
                {
                    SettingsManager.Instance.CloseZipFile();
                    if (cloudProject)
                    {
                        collaborationUtils.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Passes a check change in the drawings tree on to parent nodes and to the owning project
        /// manager's drawing selection.
        /// </summary>
        private void OnDwgsTreeView_AfterCheck(object sender, NodeEventArgs e)
        {
            // The flag is set while the code itself changes check states, which stops this handler
            // from re-entering.
            if (_updatingSelectedDwgs) return;
            if (!IsCurrentProjectValid) return;
            var checkedChangedNode = e.Node;
            var check = e.Node.Checked;
            // Parent nodes are updated first so their check state reflects the new child state.
            UpdateParentNodesCheckState(checkedChangedNode);
            if (checkedChangedNode.Tag is ProjectManager projectManager)
            {
                // Checking a project node selects or deselects every drawing below it in that
                // project.
                var drawingFileProjectItems = UpdateChildNodesAndGetDrawings(checkedChangedNode);
                projectManager.SelectDrawings(drawingFileProjectItems, check);
            }
            else
            {
                // For folder and drawing nodes, the child drawings are gathered and the node's own
                // drawing is added if it is one.
                var drawingFileProjectItems = UpdateChildNodesAndGetDrawings(checkedChangedNode);
                if (checkedChangedNode.Tag is DrawingFileProjectItem drawingFileProjectItem)
                {
                    drawingFileProjectItems.Add(drawingFileProjectItem);
                }
                var projManager = GetProjectManagerForNode(checkedChangedNode);
                projManager?.SelectDrawings(drawingFileProjectItems, check);
            }
        }

        /// <summary>
        /// Walks up from the node to the nearest ancestor tagged with a project manager, including
        /// the node itself.
        /// </summary>
        private ProjectManager GetProjectManagerForNode(TreeListNode node)
        {
            for (var currentNode = node; currentNode != null; currentNode = currentNode.ParentNode)
            {
                if (currentNode.Tag is ProjectManager projectManager)
                {
                    return projectManager;
                }
            }
            // Falls back to the first loaded project manager, or null when none are loaded.
            return (CurrentProjectManagers.Count > 0) ? CurrentProjectManagers[0] : null;
        }

        private void OnToolStripStatusLbl_DoubleClick(object sender, ItemClickEventArgs e)
        {
            // Double-clicking the status label checks the installed modules for this tool.
            ModuleVersion.CheckInstalledModules(true, "PR");
        }

        /// <summary>
        /// The F1 help request and the title-bar help button both open the same help.
        /// </summary>
        private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Manager.Instance.ShowHelp();
        }

        private void OnMainForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Manager.Instance.ShowHelp();
        }

        private void OnMainTabControl_SelectedIndexChanged(object sender, TabPageChangedEventArgs e)
        {
            // Print preview buttons depend on the active tab, so their state is recomputed on each
            // tab change.
            UpdatePrintPreviewButtonsState();
        }

        #endregion Events

        /// <summary>
        /// Draws "-" items as separator lines and the Projects and Groups headings as disabled
        /// items; other items keep default drawing.
        /// </summary>
        private void OnProjectComboBox_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            // draw separator
            if (e.Item != null && e.Item.ToString() == "-")
            {
                // Marking the event handled suppresses the default text drawing of "-".
                e.Handled = true;
                if (LookAndFeel.ActiveStyle == ActiveLookAndFeelStyle.Skin)
                {
                    var si = new SkinElementInfo(BarSkins.GetSkin(LookAndFeel)[BarSkins.SkinPopupMenuSeparator], Rectangle.Empty);
                    int height = si.Element.Size.MinSize.Height;
                    // Centers the skin separator vertically: for item bounds 20 high and a minimum
                    // separator height of 2, it is drawn at Y + 9.
                    si.Bounds = new Rectangle(e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - height) / 2, e.Bounds.Width, height);
                    ObjectPainter.DrawObject(e.Cache, SkinElementPainter.Default, si);
                }
                else
                {
                    // Without a skin, a 2-pixel black line is centered in the item bounds instead.
                    var rect = new Rectangle(e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - 2) / 2, e.Bounds.Width, 2);
                    e.Graphics.FillRectangle(Brushes.Black, rect);
                }
            }
            //draw separator's texts
            else if (e.Item?.ToString() == PlantToolsResources.Projects ||
                     e.Item?.ToString() == PlantToolsResources.Groups)
            {
                // Only the current item index is passed, so each heading is drawn disabled on its
                // own draw call.
                DrawComboBoxWithDisabledItems(e, new List<int> { e.Index }, 19);
            }
        }

        /// <summary>
        /// The popup list box is reachable only through a non-public property, so reflection is
        /// used to attach the tooltip controller each time the popup opens.
        /// </summary>
        private void OnPrjComboBoxEdit_Popup(object sender, EventArgs e)
        {
            // Access popup form via reflection since it's private
            var popupForm = (PopupListBoxForm)typeof(PopupBaseEdit).GetProperty("PopupForm",
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_prjComboBoxEdit);
            popupForm.ListBox.ToolTipController = _toolTipController;
        }

        /// <summary>
        /// Shows a project item's tooltip while the mouse is over that item in the popup list.
        /// </summary>
        private void OnToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl is PopupListBox listBox)
            {
                // IndexFromPoint gives a negative index when the mouse is not over an item, and
                // then no tooltip is shown.
                var itemIndex = listBox.IndexFromPoint(e.ControlMousePosition);
                if (itemIndex >= 0)
                {
                    // Only popups owned by an image combo box are handled; the index maps straight
                    // into its Properties.Items.
                    if ((listBox.OwnerEdit as ImageComboBoxEdit) is not { } comboBox) return;
                    var item = comboBox.Properties.Items[itemIndex] as ComboBoxProjectItem;
                    // Items with a blank tooltip get no tooltip info, so nothing is displayed.
                    if (!string.IsNullOrWhiteSpace(item.Tooltip))
                    {
                        var toolTipControlInfo = new ToolTipControlInfo(item, item.Tooltip);
                        e.Info = toolTipControlInfo;
                    }
                }
            }
        }

        private async void OnRefreshBtn_Click(object sender, EventArgs e)
        {
            // Reloads the same project file paths again.
            await LoadProjects(_projectFilePaths);
        }

        /// <summary>
        /// On activation, brings this process's CLI dialog to the front, applies a skin changed
        /// elsewhere, and stores the form bounds for the wait form.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            var processId = Process.GetCurrentProcess().Id;
            CloudCliConsole.BringCliDialogToForegroundIfExists(processId);

            // Check if the skin was changed while the window wasn't visible
            var currentSkin = UserLookAndFeel.Default.SkinName;
            var registrySkin = SkinStyleManager.GetSkinNameFromRegistry();
            // The registry skin wins only when it is set and differs from the current skin;
            // Refresh redraws with the new skin.
            if (!string.IsNullOrEmpty(registrySkin) && !currentSkin.Equals(registrySkin))
            {
                SkinStyleManager.Instance.PreferedSkin = registrySkin;
                UserLookAndFeel.Default.SetSkinStyle(registrySkin);
                Refresh();
            }
            // Wait forms are positioned over the form's current bounds.
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        private void OnMainForm_SizeChanged(object sender, EventArgs e)
        {
            // Resizing also updates the stored bounds so wait forms stay centered on the form.
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        private void OnMainForm_LocationChanged(object sender, EventArgs e)
        {
            // Moving the form updates the stored bounds in the same way.
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }
    }
}
