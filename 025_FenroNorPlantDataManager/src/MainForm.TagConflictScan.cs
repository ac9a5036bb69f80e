/*
 * Part of the main form that holds the shared project-list state, an auto-save adapter, the
 * background tag-conflict scan and recursive drawing selection from the project tree. The scan
 * runs in a fixed order. It first checks whether a scan is already running and whether a project
 * is loaded. It may then ask whether to save or discard pending changes, and it reloads data
 * caches synchronously. Only then does the part scan run on a worker thread, and the UI is always
 * restored at the end. Drawing selection reads the view options to decide which tree items count.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System.Xml.Serialization;
using FenroNor.AcPlant;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;
using FenroNor.PlantCommonUI;
using FenroNor.PlantDataManager;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManager
{
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        #region Fields

        private static readonly Dictionary<string, int> _projectMruTypes = new Dictionary<string, int>();
        private static StringCollection _projectMruList = new StringCollection();

        /// <summary>
        /// These indices start at -1, a value no list position can hold.
        /// </summary>
        private static int _prjBim360Idx = (-1);
        private static bool _isBim360Project = false;
        private static int _prjVaultIdx = (-1);
        private static bool _isVaultProject = false;
        private static int _prjDefaultIdx = (-1);

        /// <summary>
        /// A fixed file name under the current user's temp folder, so every reader and writer of
        /// this field uses the same file.
        /// </summary>
        public static string TempCommandLineArgsFile = Path.Combine(Path.GetTempPath(), "5595c6ae-c860-42c5-9318-3c3b4faf2634.tmp");

        #endregion
        #region Auto-save

        /// <summary>Adapter that exposes MainForm state to the auto-save logic.</summary>
        private class MainFormAutoSaveContext : IAutoSaveContext
        {
            private readonly MainForm _form;
            public MainFormAutoSaveContext(MainForm form) { _form = form; }

            /// <summary>
            /// HasUnsavedChanges reads CurrentProject directly, so it is only meaningful while
            /// IsProjectLoaded is true.
            /// </summary>
            public bool IsProjectLoaded => MainForm.CurrentProject != null;
            /// <summary>
            /// Busy means a save is running or the form is being forced closed.
            /// </summary>
            public bool IsAppBusy => _form._isSaving || _form._forceClosePDM;
            public bool HasUnsavedChanges => MainForm.CurrentProject.HasUnsavedChanges;
            /// <summary>
            /// Saves with the (false, true, false) flags and shows the auto-save message only if
            /// the save reports success; the save result is returned unchanged.
            /// </summary>
            public async Task<bool> PerformAutoSaveAsync()
            {
                bool result = await _form.SaveCurrentProjectChanges(false, true, false);
                if (result) _form.ShowAutoSaveMessage();
                return result;
            }
        }

        #endregion
        #region Tag-conflict background scan (async pipeline)

        private async void BeginBackgroundTagConflictScan(bool resolveOnComplete)
        {
            // Only one scan at a time: a second request while one is in flight is dropped, not
            // queued.
            if (_baselineScanInFlight)
                return;

            ProjectManager project = Manager.Instance.CurrentProject;
            if (project == null)
                return;

            // If settings are null, the option counts as on. A project with no folder counts as
            // not a collaboration project, so it still reloads.
            bool reloadCaches = (Manager.Instance.Settings?.ReloadOtherUsersDataCachesForTagConflicts ?? true)
                && project.ChangesManager != null
                && (project.ProjectFolder == null || !FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(project.ProjectFolder));
            bool discardChanges = false;

            // The save/discard prompt appears only when the scan is not set to resolve on
            // completion, a reload will happen, and there are pending changes, ACP changes or link
            // changes.
            if (!resolveOnComplete && reloadCaches &&
                ((project.ChangesManager?.HasUnsavedChanges ?? false) || project.HasACPChanges || project.HasLinksChanges))
            {
                bool saveChanges;
                if (Manager.Instance.Settings.OthersSettings.NoSaveChangesDialogOnRefresh)
                {
                    // With the prompt turned off, a stored option of 0 means save and any other
                    // value means discard.
                    saveChanges = Manager.Instance.Settings.OthersSettings.SaveChangesDialogOnRefreshOption == 0;
                }
                else
                {
                    // A result of -1 cancels the whole scan before any state changes, 0 saves, and
                    // any other value discards. The choice is stored only when the verification
                    // box is checked.
                    int choice = ShowSaveChangesOnRefresh();
                    if (choice == -1)
                        return;

                    saveChanges = choice == 0;
                    bool remember = GenericDialog.VerificationChecked;
                    Manager.Instance.Settings.OthersSettings.NoSaveChangesDialogOnRefresh = remember;
                    if (remember)
                        Manager.Instance.Settings.OthersSettings.SaveChangesDialogOnRefreshOption = choice;

                    try
                    {
                        // A settings save failure is only logged, so the scan still goes ahead.
                        Manager.Instance.Settings.Save(false);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("Settings save after refresh dialog: " + ex.Message);
                    }
                }

                if (saveChanges)
                {
                    try
                    {
                        await SaveCurrentProjectChanges(false, true, true);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[BeginBackgroundTagConflictScan] SaveCurrentProjectChanges", ex);
                        // If saving fails, the scan stops before the scan UI or cancellation
                        // source is touched.
                        return;
                    }
                }
                else
                {
                    discardChanges = true;
                }
            }

            // The property is read and its value dropped, so any work its getter does happens here
            // on the UI thread before the scan.
            _ = Manager.Instance.TagConflictsPaletteManager;
            ProjectPartManager activePart = project.ActivePart;
            // Piping parts are labelled "3D"; every other part, and no active part, is labelled
            // "P&ID".
            string activeLabel = activePart?.PartType == ProjectPartType.Piping ? "3D" : "P&ID";

            // The old token source is disposed and replaced. ct holds this run's token, so the
            // worker keeps it even if a later call swaps the field.
            _baselineScanCts?.Dispose();
            _baselineScanCts = new CancellationTokenSource();
            CancellationToken ct = _baselineScanCts.Token;
            // These flags are read when the scan finishes.
            _resolveConflictsAfterScan = resolveOnComplete;
            _scanDiscardedChanges = discardChanges;
            BeginBaselineScanUI();

            if (reloadCaches)
            {
                // _isUpdatingData stays true only while the reload runs, and finally clears it
                // even when the reload throws.
                _modifiedPlantObjectIds = new List<PlantObjectId>();
                _isUpdatingData = true;
                try
                {
                    // The reload runs synchronously on the calling thread, and its progress
                    // callbacks are ignored.
                    if (discardChanges)
                        project.ChangesManager.DiscardChangesAndReload((cur, tot) => { });
                    else
                        project.ChangesManager.ReloadOtherUsers((cur, tot) => { });
                }
                catch (Exception ex)
                {
                    Log.Warn("[BeginBackgroundTagConflictScan] sync cache reload: " + ex.Message);
                }
                finally
                {
                    _isUpdatingData = false;
                }

                try
                {
                    // The views receive the ids gathered during the reload. The list is then
                    // replaced, so later changes start from an empty list.
                    _dataViewsContainer?.HandleObjectsDataChanged(_modifiedPlantObjectIds);
                }
                catch (Exception ex)
                {
                    Log.Warn("[BeginBackgroundTagConflictScan] post-reload refresh: " + ex.Message);
                }
                _modifiedPlantObjectIds = new List<PlantObjectId>();
            }

            // The task is not awaited, so the method returns once the work is queued.
            Task.Run(() =>
            {
                try
                {
                    ct.ThrowIfCancellationRequested();
                    ResetScanBar();
                    RunPartScan(activePart, activeLabel, ct);
                    // This pause of up to 500 ms ends at once if the token is cancelled.
                    ct.WaitHandle.WaitOne(500);
                }
                catch (OperationCanceledException)
                {
                    Log.Info("Tag conflict scan cancelled by user");
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                }
                finally
                {
                    // Runs in finally and is marshalled to the UI thread, so the scan UI ends
                    // after success, cancellation or error.
                    this.BeginInvokeIfRequired(() => EndBaselineScanUI());
                }
            });
        }

        #endregion
        #region Select Nodes

        /// <summary>
        /// With inverse set, check becomes the opposite of this node's own Checked state, and each
        /// visited node recomputes it. Otherwise one value applies to all nodes. Recursion only
        /// runs from a root node, so a root and its direct children are handled but grandchildren
        /// are not. Folders always pass through SelectDrawings.
        /// </summary>
        private static void SelectNodeDrawings(TreeListNode node, bool inverse, ref bool check)
        {
            // Toggle drawing to set
            if (inverse) check = !node.Checked;

            if (Manager.Instance.Settings.ViewOptions.ShowAllObjects)
            {
                if (node.Tag is DrawingFileProjectItem drawing)
                {
                    ActivePart.SelectDrawing(drawing, check);
                }
                else 
                {
                    if (node.Tag is FolderProjectItem folder)
                    {
                        ActivePart.SelectDrawings(folder, check);
                    }
                }
            }
            else
            {
                // When not all objects are shown, a drawing is selected only if its change status
                // is not None; unchanged drawings are skipped.
                if (node.Tag is DrawingFileProjectItem drawing)
                {
                    if (ActivePart.ChangesManager.GetDrawingChangeStatus(drawing.Id) != ChangeStatus.None)
                        ActivePart.SelectDrawing(drawing, check);
                }
                else
                {
                    if (node.Tag is FolderProjectItem folder)
                    {
                        ActivePart.SelectDrawings(folder, check);
                    }
                }
            }

            // Process children if current is a root node
            if (node.ParentNode == null)
                foreach (TreeListNode child in node.Nodes)
                    SelectNodeDrawings(child, inverse, ref check);
        }

        #endregion
    }
}
