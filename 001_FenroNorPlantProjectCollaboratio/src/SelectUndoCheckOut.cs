/*
 * Lets the user choose which project files to release from check-out and whether to clean up
 * cached working copies. The constructor reads each passed file's check-out owner from the
 * DocumentServer and splits the files into two DataTables. Files checked out by the current online
 * user go to the main grid, or every file does in admin mode. In normal mode the remaining files
 * go to a second grid that starts hidden, and a button showing their count toggles it. Each change
 * of selection in the main grid rebuilds UndoCheckOutItemList and enables the confirm button, and
 * the choices stay in public properties after the dialog closes. On load and on close, the window
 * layout is restored from and saved to a workspace XML file, and on each activation the skin is
 * reapplied.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;

using log4net;

using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.InternalUtils;
using Exception = System.Exception;
using Autodesk.ProcessPower.ProjectManager;


using DataTable = System.Data.DataTable;
using SysIcon = FenroNor.PlantToolResources.Resources.PlantToolsResources;
using Control = System.Windows.Forms.Control;

#endregion


namespace FenroNor.PlantProjectCollaboration
{
    public partial class SelectUndoCheckOut : XtraFormWithHelpButton, DevExpress.Utils.Serializing.IXtraSerializable
    {
        /// <summary>
        /// Resolves the logger through LogHelper on each access rather than storing it.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private readonly bool                _isAdminMode;
        /// <summary>
        /// These three keys are filled from the designer columns' FieldName values in
        /// UpdateGridDataSource, so the DataTable columns bind to those grid columns; they are null
        /// until that call.
        /// </summary>
        private          string              _nameKey;
        private          string              _pathKey;
        private          string              _checkedOutByKey;
        /// <summary>
        /// These key the extra DataTable columns that no grid column displays: a per-row "mine"
        /// flag, the PnPProjectFile and its DocFile, which later handlers read back from the
        /// selected rows.
        /// </summary>
        private readonly string              _checkedOutByMeKey = "CheckedOutByMe";
        private readonly string              _pnpProjectFileKey = "PnPProjectFile";
        private readonly string              _docFileKey = "DocFile";
        /// <summary>
        /// Backing field for DeleteWorkingCopies, kept in step with the cleanup checkbox.
        /// </summary>
        private          bool                _deleteWorkingCopies;


        /// <summary>
        /// Order matters here: InitializeComponent must create the controls before Localize,
        /// UpdateGridDataSource and SetCheckedOutByOthersInfo touch them, and the count set by
        /// UpdateGridDataSource is what SetCheckedOutByOthersInfo reads.
        /// </summary>
        public SelectUndoCheckOut(List<PnPProjectFile> associatedFiles, string prjPartType, DocumentServer documentService, bool isAdminMode = false)
        {
            DocumentService = documentService;
            _isAdminMode = isAdminMode;

            // The language event is static; removing the handler before adding it keeps at most
            // one subscription for this instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            _lblKeepCheckedOutNote.ImageOptions.Image = SysIcon.SysIcon_Warning_16x16;


            Localize();
            // True when at least one row placed in the main grid is a PnPProjectDrawing; it
            // decides whether the warning note about open drawings is shown.
            var isDrawingSelected = UpdateGridDataSource(associatedFiles, _isAdminMode);
            SetCheckedOutByOthersInfo();

            // Every row starts selected, and the selection handler is then run directly so
            // UndoCheckOutItemList and the button state match that initial selection.
            _gcvFiles.SelectAll();
            Files_SelectionChanged();


            // Hide the list of files checked out by other users.
            _gccFilesOther.Visible = false;
            _lblKeepCheckedOutNote.Visible = isDrawingSelected;
        }

        private void Localize()
        {
            // The dialog number is formatted into the status bar caption; the ref flag it fills is
            // not used further here.
            int    dialogId  = 1300;
            bool isStandard = false;
            _bsiDialogId.Caption = GenericDialogForm.FormatDialogId(dialogId, ref isStandard);

            Text = SysIcon.PETSelectUndoCheckOut_Editor_Title;

            _header.Text = SysIcon.PETSelectUndoCheckOut_Editor_Header;
            _description.Text = SysIcon.PETSelectUndoCheckOut_Editor_Description;

            _gcName.Caption = SysIcon.PETSelectUndoCheckOut_Editor_Column_Name;
            _gcPath.Caption = SysIcon.PETSelectUndoCheckOut_Editor_Column_Path;
            _gcCheckedOutBy.Caption = SysIcon.PETSelectUndoCheckOut_Editor_Column_CheckedOutBy;

            _gcNameOther.Caption = SysIcon.PETSelectUndoCheckOut_Editor_Column_Name;
            _gcPathOther.Caption = SysIcon.PETSelectUndoCheckOut_Editor_Column_Path;
            _gcCheckedOutByOther.Caption = SysIcon.PETSelectUndoCheckOut_Editor_Column_CheckedOutBy;

            _chkCleanUpCached.Properties.Caption = SysIcon.PETSelectUndoCheckOut_Editor_CleanupCachedFiles;

            _lblKeepCheckedOutNote.Text = SysIcon.PETSelectUndoCheckOut_Editor_DrawingClosed_Info;

            _btnUndoCheckOut.Text = SysIcon.UndoCheckOutBtn;
            _btnCancel.Text = SysIcon.CancelBtn;
        }

        /// <summary>
        /// Reapplies all localized texts when the tool language changes while the dialog exists.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }


        #region Public Properties.

        private DocumentServer DocumentService {get;}

        /// <summary>
        /// Writing the property also sets the checkbox, and checking the box writes the property
        /// through OnCleanUpCached_CheckedChanged, so field and checkbox agree whichever side
        /// changes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DeleteWorkingCopies
        {
            get => _deleteWorkingCopies;
            set
            {
                _deleteWorkingCopies = value;
                _chkCleanUpCached.Checked = value;
            }
        }

        /// <summary>
        /// Null, not empty, when no data row is selected; it holds only files flagged as checked
        /// out by the current user, each at most once.
        /// </summary>
        public List<PnPProjectFile> UndoCheckOutItemList { get; private set; }

        public Dictionary<PnPProjectFile,      DSDIncludeOverride?>
               VisualizationOptions { get; private set; }

        #endregion


        /// <summary>
        /// Updates the grid datasource using the passed list of PnPProjectFiles
        /// </summary>
        /// <param name="associatedFiles">The PnPProjectFiles to be shown</param>
        private bool UpdateGridDataSource(List<PnPProjectFile> associatedFiles, bool isAdminMode = false)
        {
            // Accumulates across the loop whether any drawing reached the main table; the outer
            // catch also returns what has been gathered so far.
            bool returnValue = false;
            try
            {
                // Reset so the count reflects only this call's files.
                OverallCheckedOutByOthersCount = 0;


                _nameKey         = _gcName.FieldName;
                _pathKey         = _gcPath.FieldName;
                _checkedOutByKey = _gcCheckedOutBy.FieldName;

                var checkedOutByMeDataTable = new DataTable();
                checkedOutByMeDataTable.Clear();
                checkedOutByMeDataTable.Columns.Add(_nameKey, typeof(String));
                checkedOutByMeDataTable.Columns.Add(_pathKey, typeof(String));
                checkedOutByMeDataTable.Columns.Add(_checkedOutByKey, typeof(String));
                checkedOutByMeDataTable.Columns.Add(_pnpProjectFileKey, typeof(PnPProjectFile));
                checkedOutByMeDataTable.Columns.Add(_docFileKey, typeof(DocFile));
                checkedOutByMeDataTable.Columns.Add(_checkedOutByMeKey, typeof(bool));

                // In admin mode every file satisfies the main-table condition below, so this table
                // is never needed and stays null.
                DataTable checkedOutByOtherDataTable = null;
                if (!isAdminMode)
                {
                    checkedOutByOtherDataTable = new DataTable();
                    checkedOutByOtherDataTable.Clear();
                    checkedOutByOtherDataTable.Columns.Add(_nameKey, typeof(String));
                    checkedOutByOtherDataTable.Columns.Add(_pathKey, typeof(String));
                    checkedOutByOtherDataTable.Columns.Add(_checkedOutByKey, typeof(String));
                    checkedOutByOtherDataTable.Columns.Add(_pnpProjectFileKey, typeof(PnPProjectFile));
                    checkedOutByOtherDataTable.Columns.Add(_docFileKey, typeof(DocFile));
                    checkedOutByOtherDataTable.Columns.Add(_checkedOutByMeKey, typeof(bool));
                }


                // The current user comes from the ONLINEUSERNAME system variable, with an empty
                // string when the variable is missing, and is matched against each file's
                // CheckedOutBy value with Equals.
                var variable  = SystemObjects.Variables["ONLINEUSERNAME"];
                var onlineUser = variable != null ? variable.Value.ToString() : string.Empty;
                foreach (PnPProjectFile pnpProjectFile in associatedFiles)
                {
                    try
                    {
                        // Any exception from these lookups or from a null CheckedOutBy is caught
                        // below, so that file is logged and left out of both grids while the loop
                        // goes on.
                        string localResolvedFilePath = DocumentService.LocalResolvedFilePath(pnpProjectFile);
                        DocFile docFile = DocumentService.GetDocFile(pnpProjectFile);

                        var checkedOutByValue = docFile.CheckedOutBy;
                        var isCheckedOutByMe = checkedOutByValue.Equals(onlineUser);

                        // Example: in admin mode a file checked out by someone else still lands
                        // here with its owner's name shown and the flag false, while the user's
                        // own files show the localized CheckOutByYou text instead of their name.
                        if (isCheckedOutByMe || isAdminMode)
                        {
                            DataRow newRow = checkedOutByMeDataTable.NewRow();
                            // The local resolved path is split into file name and directory for
                            // the Name and Path columns.
                            newRow[_nameKey] = Path.GetFileName(localResolvedFilePath);
                            newRow[_pathKey] = Path.GetDirectoryName(localResolvedFilePath);
                            newRow[_checkedOutByKey] = isCheckedOutByMe ? SysIcon.CheckOutByYou : checkedOutByValue;
                            newRow[_checkedOutByMeKey] = isCheckedOutByMe;
                            newRow[_pnpProjectFileKey] = pnpProjectFile;
                            newRow[_docFileKey] = docFile;
                            checkedOutByMeDataTable.Rows.Add(newRow);

                            returnValue = returnValue || pnpProjectFile is PnPProjectDrawing;
                            continue;
                        }

                        // Counted for the text of the info button that reveals the second grid.
                        OverallCheckedOutByOthersCount++;
                        DataRow row = checkedOutByOtherDataTable.NewRow();
                        row[_nameKey] = Path.GetFileName(localResolvedFilePath);
                        row[_pathKey] = Path.GetDirectoryName(localResolvedFilePath);
                        row[_checkedOutByKey] = checkedOutByValue;
                        row[_checkedOutByMeKey] = isCheckedOutByMe;
                        row[_pnpProjectFileKey] = pnpProjectFile;
                        row[_docFileKey] = docFile;
                        checkedOutByOtherDataTable.Rows.Add(row);
                    }
                    catch (Exception err)
                    {
                        // The file's resolved name prefixes the logged message so a failing entry
                        // can be identified.
                        var isStandard = false;
                        Log.Error(pnpProjectFile.ResolveFileName(ref isStandard) + ": " +
                                  err.Message,
                                  err);
                    }
                }

                // BestFit runs after binding so the columns are sized to the loaded content.
                _gccFiles.DataSource = checkedOutByMeDataTable;
                _gcName.BestFit();
                _gcPath.BestFit();
                _gcCheckedOutBy.BestFit();

                if (checkedOutByOtherDataTable != null)
                {
                    _gccFilesOther.DataSource = checkedOutByOtherDataTable;
                    _gcNameOther.BestFit();
                    _gcPathOther.BestFit();
                    _gcCheckedOutByOther.BestFit();
                }

                return returnValue;
            }
            catch (Exception error)
            {
                // On a failure outside the per-file handling, both grids are emptied and the error
                // is logged instead of being thrown to the constructor.
                _gccFiles.DataSource = null;
                _gccFilesOther.DataSource = null;
                Log.Error(error.Message, error);
                return returnValue;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long            OverallSelectedFileCount { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long            OverallCheckedOutByOthersCount { get; set; }


        /// <summary>
        /// Chooses the format string by count, for example 1 uses the Single text and 3 uses the
        /// Multiple text with 3 filled in; at zero the button and its auto-sized layout panel are
        /// both hidden so that row takes no space.
        /// </summary>
        public void SetCheckedOutByOthersInfo()
        {
            if (OverallCheckedOutByOthersCount > 0)
            {
                _lblCheckedOutByOthersInfo.Visible = true;
                _tlpCheckedOutByOthersInfo.Visible = true;
                _lblCheckedOutByOthersInfo.Text = string.Format(OverallCheckedOutByOthersCount >
                                                                1
                                                                    ? SysIcon.PETSelectUndoCheckOut_CheckedOutByOtherInfo_Multiple
                                                                    : SysIcon.PETSelectUndoCheckOut_CheckedOutByOtherInfo_Single,
                                                                OverallCheckedOutByOthersCount);
            }
            else
            {
                _lblCheckedOutByOthersInfo.Visible = false;
                _tlpCheckedOutByOthersInfo.Visible = false;
            }
        }

        void OnCheckedOutByOthersInfo_Click(object sender, EventArgs e)
        {
            // Toggles the second grid, which the constructor leaves hidden.
            _gccFilesOther.Visible = !_gccFilesOther.Visible;
        }

        private void OnCleanUpCached_CheckedChanged(object sender,
                                                    EventArgs      e)
        {
            DeleteWorkingCopies = _chkCleanUpCached.Checked;
        }

        private void OnFiles_SelectionChanged(object                    sender,
                                              DevExpress.Data.SelectionChangedEventArgs e)
        {
            Files_SelectionChanged();
        }

        /// <summary>
        /// Rebuilds the count and list from scratch on every selection change rather than applying
        /// the change incrementally.
        /// </summary>
        private void Files_SelectionChanged()
        {
            OverallSelectedFileCount = 0;
            UndoCheckOutItemList = null;
            var rows = _gcvFiles.GetSelectedRows();
            foreach (var row in rows)
            {
                // Negative handles are not data rows, such as group rows, and are skipped.
                if (row < 0)
                    continue;

                OverallSelectedFileCount++;
                if (UndoCheckOutItemList == null)
                {
                    UndoCheckOutItemList = new List<PnPProjectFile>();
                }

                DataRow dataRow = _gcvFiles.GetDataRow(row);
                // Only rows flagged as the user's own reach the list; in admin mode selected rows
                // owned by others are counted but not added.
                if ((bool)dataRow[_checkedOutByMeKey])
                {
                    PnPProjectFile projectFile = (PnPProjectFile)dataRow[_pnpProjectFileKey];
                    if (!UndoCheckOutItemList.Contains(projectFile))
                    {
                        UndoCheckOutItemList.Add(projectFile);
                    }
                }
            }

            // The button follows the count of selected data rows, not the list, so in admin mode
            // it can be enabled while UndoCheckOutItemList stays null.
            _btnUndoCheckOut.Enabled = OverallSelectedFileCount > 0;
        }

        /// <summary>
        /// Shared by both grids: rows not checked out by the current user are painted with the
        /// active skin's disabled colors, which in normal mode is every row of the second grid.
        /// </summary>
        private void Files_RowCellStyle(object                         sender,
                                        DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            var gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (gridView == null)
            {
                return;
            }

            // A null row, such as one for a handle with no data row, keeps the default appearance.
            DataRow dataRow = gridView.GetDataRow(e.RowHandle);
            if (dataRow == null || (bool)dataRow[_checkedOutByMeKey])
            {
                return;
            }

            DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default
                                                                                        .ActiveLookAndFeel);

            e.Appearance.BackColor = skin.Colors[DevExpress.Skins.CommonColors.DisabledControl];
            e.Appearance.ForeColor = skin.Colors[DevExpress.Skins.CommonColors.DisabledText];
        }

        private void OnUndoCheckOut_Click(object sender,
                                          EventArgs      e)
        {
            // The result is set before Close so the caller sees OK after the dialog closes.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel_Click(object sender,
                                    EventArgs      e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Runs on every activation so skin changes made while the dialog was inactive are picked
        /// up, and the info panel colors are translated through the skin from the system window
        /// colors.
        /// </summary>
        void OnSelectUndoCheckOut_Activated(object sender, EventArgs e)
        {
            SetCurrentSkin();
            var skin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
            _lpInfo.BackColor = skin.TranslateColor(SystemColors.Window);
            _lpInfo.ForeColor = skin.TranslateColor(SystemColors.WindowText);
        }

        /// <summary>
        /// Inside AutoCAD the skin name is taken from AutoCAD's color scheme, and in the standalone
        /// exe the DevExpress skin is used; the style is set on the global default look-and-feel,
        /// so it reaches every control following that default.
        /// </summary>
        void SetCurrentSkin()
        {
            if (LookAndFeel == null)
                return;

            string skinKey;

            if (!AllModuleSettings.IsInsideExe)
            {
                var acadColorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
                skinKey = acadColorScheme.GetSkinName();
            }

            else
            {
                skinKey = DevExpress.LookAndFeel.SkinStyle.DevExpress;
            }
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinKey);
            // Parents the bar controller to the form's look-and-feel so the status bar matches the
            // form.
            _barAndDockingController.LookAndFeel.ParentLookAndFeel = LookAndFeel;
            Refresh();
        }

        void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Location is redeclared so the workspace manager can serialize it, and a restored
        /// position is applied only when it is on screen, otherwise the current position stays.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point Location
        {
            get => base.Location;
            set
            {
                if (FormPositionUtils.IsOnScreen(value))
                    base.Location = value;
            }
        }

        /// <summary>
        /// Redeclared only to mark Size for workspace serialization; restored values are applied
        /// unchanged.
        /// </summary>
        [DevExpress.Utils.Serializing.XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size Size
        {
            get => base.Size;
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// IXtraSerializable callbacks; none needs extra work around serialization.
        /// </summary>
        public void OnEndDeserializing(string restoredVersion)
        {
        }

        public void OnEndSerializing()
        {
        }

        public void OnStartDeserializing(DevExpress.Utils.LayoutAllowEventArgs e)
        {
        }

        public void OnStartSerializing()
        {
        }

        /// <summary>
        /// For example, with Name "SelectUndoCheckOut" the file is PET.SelectUndoCheckOut.xml
        /// inside the general workspace folder.
        /// </summary>
        private string            WorkspaceModulKey       => "PET";
        private string            WorkspaceFilePath       => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath,
                                                                          WorkspaceModulKey + "." + Name + ".xml");
        private void OSelectUndoCheckOut_Load(object      sender,
                                              EventArgs e)
        {
            // The "Compact" workspace is applied only when its file could be loaded, so a first
            // run keeps the designer layout.
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
            {
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        private void OnSelectUndoCheckOut_FormClosed(object                  sender,
                                                     FormClosedEventArgs e)
        {
            // The current layout is captured before saving, and CreateDirectory ensures the folder
            // exists on first save.
            _workspaceManager.CaptureWorkspace("Compact");

            Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
            _workspaceManager.SaveWorkspace("Compact", this.WorkspaceFilePath, true);
        }

        private void OnSelectUndoCheckOut_HelpButtonClicked(object                     sender,
                                                            CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnSelectUndoCheckOut_HelpRequested(object                 sender,
                                                        HelpEventArgs e)
        {
            ShowHelp();
        }

        internal void ShowHelp()
        {
            ShowHelp(SysIcon.PETSelectUndoCheckOut_Editor_HelpSource);
        }

        /// <summary>
        /// Tries the internal help viewer first, then falls back to opening the address through the
        /// shell; failures of both are swallowed so a help request never raises an error from the
        /// dialog.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
