/*
 * Event handlers for the main plant data window. They cover undoing user changes and syncing the
 * user cache with the cloud server, and editing properties palette settings with a rollback on
 * cancel. Others refresh the properties and relationships palettes, show tooltips for report nodes
 * and project combo items, and switch projects only after a save prompt. The rest limit the
 * explorer panel width, follow the skin stored in the registry, keep the wait-form position in
 * line with the window bounds, and open explorer help. For collaboration projects, the CLI console
 * is keyed by the current process id and is started, used and closed around each cloud operation.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using log4net;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataManager.PropertiesPalette;
using FenroNor.PlantDataManager.Reports;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.Swp;

namespace FenroNor.PlantDataManager
{
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        #region Event Handlers

        /// <summary>
        /// The task box offers three options. Index 0 removes all of the current user's changes,
        /// index 1 removes only changes made after the last save, and any other result returns with
        /// nothing touched. After a removal, the views, button state and data cache are refreshed,
        /// and for collaboration projects the user cache file is then removed from the server or
        /// checked in.
        /// </summary>
        private async void OnRemoveUserChanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Each option is a main line and a description joined by a newline, and the three
            // options are then joined with "|" into one string for the task box.
            var option0 = string.Join(Environment.NewLine, new List<string>
            {
                PlantToolsResources.PDM_RemoveChanges_Task0_Main,
                PlantToolsResources.PDM_RemoveChanges_Task0_Desc
            });
            var option1 = string.Join(Environment.NewLine, new List<string>
            {
                PlantToolsResources.PDM_RemoveChanges_Task1_Main,
                PlantToolsResources.PDM_RemoveChanges_Task1_Desc
            });
            var option2 = PlantToolsResources.PDM_RemoveChanges_Task2_Main;
            var taskBoxOptions = string.Join("|", new List<string>
            {
                option0, option1, option2
            });

            int result = GenericDialog.ShowTaskBox(195, -1, null, null,
                PlantToolsResources.PDM_RemoveChanges_MainInstruction,
                PlantToolsResources.PDM_RemoveChanges_Content_NPO,
                GenericDialogIcons.Question, PlantToolsResources.PDM_RemoveChanges_ExpandedInfo_NPO,
                null, GenericDialogIcons.None, false, taskBoxOptions, 0, false);

            // Option 2 and any other returned value end the handler here, so no view refresh or
            // cloud call happens.
            if (result != 0 && result != 1)
                return;

            switch (result)
            {
                case 0:
                    CurrentProject.RemoveAllCurrentUserChanges();
                    break;
                case 1:
                    CurrentProject.RemoveChangesAfterLastSave();
                    // After reverting to the last save, the storage is refreshed so it holds the
                    // same state as the reverted project.
                    CurrentProject.NPOxUtils.RefreshStorageAfterLastSave();
                    break; 
            }

            // The trees are repainted and the editor is reloaded for the first selected node (null
            // when nothing is selected), so the reverted data is shown.
            _viewTreeView.Invalidate();
            _drawingsTreeView.Invalidate();
            var selectedNode = _viewTreeView.Selection.FirstOrDefault();
            UpdateCurrentDataViewEditor(selectedNode);

            // The button stays enabled only if changes remain, for example when option 1 keeps
            // changes that were already saved.
            _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();

            CurrentProject.DeleteEmptyDataCache();

            // Only collaboration projects sync the cache with the server; local projects are
            // finished at this point.
            if (FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Manager.Instance.CurrentProject.ProjectFolder))
            {
                //SHOW THE WAITING DIALOG BOX
                SplashScreenManager.ShowForm(this, typeof(WaitFormDlg), true, true, ParentFormState.Locked);

                // The default manager refers to the wait form that was just shown, so the
                // location, caption and description set below apply to it.
                SplashScreenManager waitFormManaget = SplashScreenManager.Default;

                //ADJUST FORM POSITION AFTER SPLASHFORM SHOW
                waitFormManaget.SetWaitFormLocation(Bounds);

                waitFormManaget.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                waitFormManaget.SetWaitFormDescription(PlantToolsResources.PlantCloud_Checking_In_PDMDataCache);

                // The current process id identifies this window's CLI console session in every
                // CloudCliConsole call below.
                var process = Process.GetCurrentProcess();

                try
                {

                    // The console is started only when it is not already ready for this process,
                    // with the watcher setting copied over before the start.
                    if (!CloudCliConsole.IsReady(process.Id))
                    {
                        CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher;
                        await CloudCliConsole.Start(process.Id, Manager.Instance.Settings.AutoCADVersion);
                    }
                    var path = GetCurrentUserCacheFilePath(CurrentProject.ProjectFilePath);

                    //IF CACHE DOESN'T HAVE CHANGES ANYMORE, REMOVE THE UP-TO-DATE FILE
                    if (!CurrentProject.HasCurrentUserChanges())
                    {
                        // With no changes left, the cache file for the current user is removed
                        // from the server instead of being checked in.
                        await CloudCliConsole.RemoveFileFromServer(process.Id, CurrentProject.ProjectFilePath, path);
                    }
                    else
                    {
                        // Otherwise the single cache file at path is added or checked in for the
                        // project.
                        await CloudCliConsole.AddOrCheckInFiles(process.Id, CurrentProject.ProjectFilePath, new[] { path }, true, false);
                    }
                }
                finally
                {
                    // The finally block closes the console session and the wait form even when a
                    // cloud call throws, so the window is not left locked.
                    CloudCliConsole.Close(process.Id);

                    //HIDE WAITING DIALOG BOX
                    SplashScreenManager.CloseForm();
                }
            }
        }

        private void OnCalculationsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // This is evaluated each time the menu opens, so both items follow the current project
            // and whether it has a calculations manager.
            bool HasCalculations = CurrentProject != null && CurrentProject.CalculationsManager != null;
            _editCalculationsToolStripMenuItem.Enabled = HasCalculations;
            _updateCalculationsToolStripMenuItem.Enabled = HasCalculations;
        }

        /// <summary>
        /// The settings are snapshotted before the dialog opens so that they can be restored if it
        /// is not confirmed. For collaboration projects, a login and an opened zip file are
        /// required first, and a failure at either step closes the collaboration utilities,
        /// refreshes the palette and returns.
        /// </summary>
        private void OnPropertiesPaletteSettingsMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var settings = SettingsManager.Instance.PropertyPaletteConfiguration;

            var _collaborationUtils = SettingsManager.Instance.CollaborationUtils;
            var cloud = _collaborationUtils != null && _collaborationUtils.IsCollaborationProject();

            // The clone is the restore point that AssignFrom copies back when the dialog is
            // cancelled.
            var clone = settings.Clone(false);

            if (cloud)
            {
                _collaborationUtils.Start(Manager.Instance.Settings.AutoCADVersion);

                if (!_collaborationUtils.EnsureProjectLoggedIn())
                {
                    Log.Warn($"Cloud project login failed or was cancelled.");
                    _collaborationUtils.Close();
                    UpdatePropertiesPalette();
                    return;
                }

                if (!SettingsManager.Instance.OpenZipFile())
                {
                    _collaborationUtils.Close();
                    UpdatePropertiesPalette();
                    return;
                }
            }

            try
            {
                using (var palette = new PropertiesPaletteSettingsForm())
                {
                    // Any result other than OK copies the snapshot back into the live settings
                    // object, so changes made through the dialog are dropped.
                    if (palette.ShowDialog() != DialogResult.OK)
                        settings.AssignFrom(clone, false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the finally block and the palette
                // update still run.
                Log.Error($"[OnPropertiesPaletteSettingsMenuItem_Click] - exception", ex);
            }
            finally
            {
                //WE ONLY ALLOW FOR THE SETTINGS TO BE CHANGED WITH THE PROJECT SAVED (TO GIVE YOU THE PROPER WARNINGS IF YOU WANTED TO SAVE OR NOT), SO OUTSIDE OF CONTEXT OF CLOUD WE DON'T NEED TO CHECK IN THE SETTINGS
                if (cloud)
                {
                    // The zip file and the collaboration utilities are closed only in the cloud
                    // case, because only that path opened them.
                    SettingsManager.Instance.CloseZipFile();

                    if (_collaborationUtils != null)
                        _collaborationUtils.Close();
                }
            }

            // The palette is refreshed after the dialog whether it was confirmed, cancelled or
            // threw.
            UpdatePropertiesPalette();
        }

        private void OnPropertiesPaletteMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Palette settings can be edited only while a project is loaded and a palette manager
            // exists.
            _propertiesPaletteSettingsMenuItem.Enabled = CurrentProject != null && Manager.Instance.PropertiesPaletteManager != null;
        }

        private void OnPropertiesDockPanel_ControlContainer_VisibleChanged(object sender, EventArgs e)
        {
            // The update runs only when the container becomes visible, so a hidden palette is not
            // rebuilt.
            if (((Control)sender).Visible)
                UpdatePropertiesPalette();
        }

        private void OnRelationshipsDockPanel_ControlContainer_VisibleChanged(object sender, EventArgs e)
        {
            if (((Control)sender).Visible)
                UpdateRelationshipsPalette();
        }

        private void OnDataViewsContainer_CurrentSelectionChanged(object sender, EventArgs e)
        {
            // A new selection in the data views changes what both palettes show, so both are
            // rebuilt.
            UpdateRelationshipsPalette();
            UpdatePropertiesPalette();
        }

        /// <summary>
        /// Two cases are handled. Over a tree list, a node whose tag holds a report node view gets
        /// its report's full file path as the tooltip. Over a popup list box owned by an
        /// ImageComboBoxEdit, the hovered item's own Tooltip text is shown, and blank paths or
        /// tooltips leave e.Info unset.
        /// </summary>
        private void OnToolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (!(e.SelectedControl is DevExpress.XtraEditors.Popup.PopupListBox popupListBox))
            {
                if (e.SelectedControl is TreeList treeList)
                {
                    var info = treeList.CalcHitInfo(e.ControlMousePosition);
                    if (info != null && info.Node != null && info.Node.Tag != null)
                    {
                        if (info.Node.Tag is PlantDataManager.TreeNodeTag tag)
                        {
                            if (tag.NodeView is PlantDataManager.Reports.PlantReporterNodeView nodeView)
                            {
                                if (nodeView.ReportInfo != null && !string.IsNullOrWhiteSpace(nodeView.ReportInfo.FullFilePath))
                                {
                                    var tooltipInfo = new DevExpress.Utils.ToolTipControlInfo(info.Node, nodeView.ReportInfo.FullFilePath);
                                    e.Info = tooltipInfo;
                                }
                            }
                        }
                    }
                }
                return;
            }
            // A negative index means the pointer is not over a list item, so no tooltip is
            // produced.
            var itemIndex = ((DevExpress.XtraEditors.BaseListBoxControl)popupListBox).IndexFromPoint(e.ControlMousePosition);
            if (itemIndex < 0)
                return;
            if (!(popupListBox.OwnerEdit is DevExpress.XtraEditors.ImageComboBoxEdit combo))
                return;
            // The hovered index is used to read the owning combo's item, which is cast to
            // ComboBoxProjectItem to get its Tooltip text.
            var cbItem = combo.Properties.Items[itemIndex] as ComboBoxProjectItem;
            if (string.IsNullOrWhiteSpace(cbItem.Tooltip))
                return;
            var info2 = new DevExpress.Utils.ToolTipControlInfo(cbItem, cbItem.Tooltip);
            e.Info = info2;
        }

        private void OnPrjComboBoxEdit_Popup(object sender, EventArgs e)
        {
            // PopupForm is a non-public instance property of PopupBaseEdit, so it is read by
            // reflection to reach the popup list box.
            var popupField = typeof(DevExpress.XtraEditors.PopupBaseEdit).GetProperty("PopupForm",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var popupForm = popupField.GetValue(_prjComboBoxEdit, null) as DevExpress.XtraEditors.Popup.PopupListBoxForm;
            // Giving the list box this tooltip controller is what routes its hover events to
            // OnToolTipController1_GetActiveObjectInfo.
            popupForm.ListBox.ToolTipController = _toolTipController1;
        }

        /// <summary>
        /// The project switch is done by this handler itself. The incoming change is always
        /// cancelled, and after a successful save the matching item is selected through
        /// SelectedIndex, while EnableEditValueChangingEvent(false) and _isChangingComboBox guard
        /// against re-entering this handler.
        /// </summary>
        private async void OnPrjComboBoxEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if (_isChangingComboBox) //we don't want to trigger this event, because we are the ones who trigger it when selecting another object.
                return;
            EnableEditValueChangingEvent(false);
            try
            {

                // A "-" value is never accepted as a selection.
                if (e.NewValue?.ToString() == "-")
                {
                    e.Cancel = true;
                    return;
                }

                if (CurrentProject == null)
                    return;

                // Cancel is set before the await because the editor reads the event args when this
                // async void handler returns at its first await, so the change is blocked while
                // the save prompt is pending.
                e.Cancel = true;
                var result = await SaveCurrentProjectChanges(true, false, true);
                // A false save result keeps the cancel, so the current project stays selected.
                e.Cancel = !result;

                if (e.Cancel || e.NewValue == null)
                    return;

                _prjComboBoxEdit.Focus();

                // Items are matched by comparing value strings. If no item matches, nothing is
                // selected and the current project stays active.
                for (int j = 0; j < _prjComboBoxEdit.Properties.Items.Count; j++)
                {
                    if (_prjComboBoxEdit.Properties.Items[j].Value.ToString() == e.NewValue.ToString())
                    {
                        var process = Process.GetCurrentProcess();
                        // The current project is removed from the active projects list, and for a
                        // cloud project its console session is closed before the new index is
                        // selected.
                        ActiveProjects.Remove(process.ProcessName, process.Id, CurrentProject.ProjectFilePath);

                        if (FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(CurrentProject.ProjectFolder))
                        {
                            CloudCliConsole.Close(process.Id);
                        }

                        _prjComboBoxEdit.SelectedIndex = j;
                        e.Cancel = true;
                        return;
                    }
                }
            }
            finally
            {
                EnableEditValueChangingEvent(true);
            }
        }

        private void OnDockManager_Sizing(object sender, DevExpress.XtraBars.Docking.SizingEventArgs e)
        {
            if (e.Panel == _explorerDockPanel)
            {
                // The explorer panel cannot be made narrower than 220 pixels, while other panels
                // resize freely.
                if (e.NewSize.Width < 220)
                    e.Cancel = true;
            }
        }

        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            // The form state follows the license result each time the product status changes.
            CheckState(Manager.Instance.IsValidLicense(false));
        }

        /// <summary>
        /// Builds a two-option task box, each option a main line plus a detail line, and returns
        /// the index of the option that was chosen.
        /// </summary>
        private int ShowSaveChangesOnRefresh()
        {
            var mainInstruction = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Main;
            var content0 = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Content0;
            var content1 = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Content1;
            var content = string.Join(Environment.NewLine, new List<string>
            {
                content0, content1
            });
            var expandInfo = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_ExpandInfo;
            var option00 = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Task00;
            var option01 = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Task01;
            var option0 = string.Join(Environment.NewLine, new List<string>
            {
                option00, option01
            });
            var option10 = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Task10;
            var option11 = PlantToolsResources.PlantCloud_SaveChangesOnRefresh_Task11;
            var option1 = string.Join(Environment.NewLine, new List<string>
            {
                option10, option11
            });
            var taskBoxOptions = string.Join("|", new List<string>
            {
                option0, option1
            });

            return GenericDialog.ShowTaskBox(1181, -1, this, null, mainInstruction, content,
                GenericDialogIcons.Question, expandInfo, null, GenericDialogIcons.None, true, taskBoxOptions, 0, true);
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Activating the window also brings any CLI dialog for this process to the front.
            CloudCliConsole.BringCliDialogToForegroundIfExists(Process.GetCurrentProcess().Id);

            var current = LookAndFeel.SkinName;
            var registry = SkinStyleManager.GetSkinNameFromRegistry();

            // The skin is changed only when the registry holds a name that differs from the
            // current skin, and the form is refreshed to repaint with it.
            if (!string.IsNullOrEmpty(registry) && !current.Equals(registry))
            {
                SkinStyleManager.Instance.PreferedSkin = registry;
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(registry);
                Refresh();
            }

            // Wait forms are centred on these bounds, which the size and location handlers below
            // keep up to date.
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        private void OnMainForm_SizeChanged(object sender, EventArgs e)
        {
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        private void OnMainForm_LocationChanged(object sender, EventArgs e)
        {
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        /// <summary>
        /// Adds the explorer help button at most once, identified by its tag, and subscribes the
        /// click handler.
        /// </summary>
        private void EnsureExplorerHelpButton(DevExpress.XtraBars.Docking.DockPanel dockPanel)
        {
            if (dockPanel == null)
                return;

            foreach (var button in dockPanel.CustomHeaderButtons)
            {
                if ((button as DevExpress.XtraBars.Docking.CustomHeaderButton)?.Tag as string == ExplorerHelpButtonTag)
                    return;
            }

            var helpButton = new DevExpress.XtraBars.Docking.CustomHeaderButton
            {
                ImageOptions = { Image = PlantToolsResources.SysIcon_Question_16x16 },
                UseImage = true,
                UseCaption = false,
                Tag = ExplorerHelpButtonTag
            };

            dockPanel.CustomHeaderButtons.Add(helpButton);
            // Removing the handler before adding it keeps a single subscription, even if this is
            // called again for the same panel.
            dockPanel.CustomButtonClick -= OnExplorerDockPanel_CustomButtonClick;
            dockPanel.CustomButtonClick += OnExplorerDockPanel_CustomButtonClick;
        }

        private void OnExplorerDockPanel_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.ButtonEventArgs e)
        {
            // Clicks on other custom header buttons are ignored.
            if ((e.Button as DevExpress.XtraBars.Docking.CustomHeaderButton)?.Tag as string != ExplorerHelpButtonTag)
                return;

            OpenExplorerHelpUrl();
        }

        /// <summary>
        /// The URL comes from the explorer panel resource key, and exceptions during that lookup
        /// are swallowed; if it is empty, the palette help source is used instead, and with no URL
        /// at all nothing opens.
        /// </summary>
        private static void OpenExplorerHelpUrl()
        {
            string url = null;
            try
            {
                url = PlantToolsResources.ResourceManager.GetString("PDMMainForm_explorerDockPanel_HelpSource");
            }
            catch (Exception)
            {
            }

            if (string.IsNullOrEmpty(url))
                url = PlantToolsResources.PDMExplorerPalette_HelpSource;

            if (string.IsNullOrEmpty(url))
                return;

            // Prefer the in-app help viewer; fall back to the user's default browser if it fails.
            try
            {
                // When HelpViewerBase is null, nothing is shown and the browser fallback is not
                // reached, because that only runs when ShowHelp throws.
                GenericDialog.HelpViewerBase?.ShowHelp(url);
            }
            catch (Exception ex)
            {
                Log.Warn($"MainForm.OpenExplorerHelpUrl internal viewer failed for <{url}>: {ex.Message}");
                try
                {
                    // UseShellExecute lets the shell open the URL with its default handler.
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception browserEx)
                {
                    Log.Warn($"MainForm.OpenExplorerHelpUrl browser fallback failed for <{url}>: {browserEx.Message}");
                }
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The handler is unsubscribed whether or not disposing is true, so the event no longer
            // calls into a disposed form.
            ProjectManager.OperationStatusChanged -= OnProjectManager_OperationStatusChanged;            

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion        
    }
}
