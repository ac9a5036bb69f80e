/*
 * Lets the user choose an OleDb UDL file or a SQLite file as the external data source of the link
 * configuration, and reports the page as complete only while that file exists and the wizard's
 * external data source is connected. The two radio buttons decide which controls are enabled and
 * which DataSourceType is written to LinkConfig.DataSource. The browse, new and leave-page paths
 * each write a file name into LinkConfig.DataSource, try to connect through
 * Wizard.ExternalDataSource and raise the completion event so the wizard re-reads IsCompleted. The
 * working field _dataSourcePath carries a path from the text boxes into SetPathVariables, which
 * replaces it with the resolved path. In collaboration projects the UDL edit path checks out the
 * UDL and the file it points to, opens the UDL properties, then checks them back in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.ElriTor.ExternalData;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using System.IO;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantProjectSetup.ImportExport;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using log4net;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    /// <summary>
    /// Wizard page bound to LinkConfig.DataSource and Wizard.ExternalDataSource through the
    /// LinkConfigWizardPage base.
    /// </summary>
    internal class DataSourceWizardPage : LinkConfigWizardPage
    {
        #region Private Members

        /// <summary>
        /// Maps each radio button to the controls that are enabled only while it is checked. It is
        /// built once in InitDependentControls and read on every CheckedChanged.
        /// </summary>
        private Dictionary<RadioButton, List<Control>> _radioDependentControls;
        /// <summary>
        /// Working path shared by the validate methods, the edit handler and SetPathVariables:
        /// first set to the raw text box text, then overwritten in place with the resolved path.
        /// </summary>
        private string _dataSourcePath;

        #endregion

        #region Constructor

        public DataSourceWizardPage(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing before adding keeps this handler attached at most once. Dispose removes it
            // again so the static event does not keep the page alive.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Localize and the skin helper both work on the controls, so they must run after
            // InitializeComponent has created them.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();

            // Init member
            InitDependentControls();
            // The dictionary must already exist here, because OnRadio_CheckedChanged iterates it
            // as soon as any radio changes state.
            AssignRadioEvents();
            
            // accelerate table layout drawing
            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        #endregion

        #region  Property Implementation

        /// <summary>
        /// Evaluated on every read, so it reflects the current file and connection state rather
        /// than a cached value.
        /// </summary>
        public override bool IsCompleted
        {
            get { return IsDataSourceValid(); }
        }

        public override string PageName
        {
            get { return PlantToolsResources.DataSourcePage_Title; }
        }

        /// <summary>
        /// Empty string, so this page shows no number.
        /// </summary>
        public override string PageNumber
        {
            get { return ""; }
        }

        public override string PageDescription
        {
            get { return PlantToolsResources.DataSourcePage_Description; }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Radio buttons and text boxes are re-synchronised from LinkConfig every time the page is
        /// shown.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        /// <summary>
        /// Returns false when neither radio is checked. Otherwise the outcome of validating the
        /// matching text box is returned, and that validation also stores the path and reconnects
        /// as a side effect.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            bool result = false;
            
            if (_rdOleDb.Checked)
            {
                result = ValidateUDLFilePath();
            }
            else if (_rdSQLite.Checked)
            {
                result = ValidateSQLiteFilePath();
            }           
            return result;
        }

        #endregion

        #region Private Functions

        #region Inititialization

        /// <summary>
        /// The guard makes repeated calls harmless: an already filled map is kept as it is.
        /// </summary>
        private void InitDependentControls()
        {
            if (_radioDependentControls != null && _radioDependentControls.Count > 0)
            {
                return;
            }
            var udlControls = new List<Control> { _txtUdl, _btnUdlBrowse, _btnUdlNew, _btnUdlEdit };
            var sqliteControls = new List<Control> { _txtSQLite, _btnSQLiteBrowse };
            _radioDependentControls = new Dictionary<RadioButton, List<Control>>
                                          {
                                              {_rdOleDb, udlControls},
                                              {_rdSQLite, sqliteControls}
                                          };
        }

        private void AssignRadioEvents()
        {
            _rdOleDb.CheckedChanged += OnRadio_CheckedChanged;
            _rdSQLite.CheckedChanged += OnRadio_CheckedChanged;
        }

        private void Localize()
        {
            _rdOleDb.Text = PlantToolsResources.DataSourcePage_ExternalDataSourceUdl;
            _rdSQLite.Text = PlantToolsResources.DataSourcePage_ExternalDataSourceSQLite;
            _btnSQLiteBrowse.Text = PlantToolsResources.DataSourcePage_Browse;
            _btnUdlBrowse.Text = PlantToolsResources.DataSourcePage_Browse;
            _btnUdlEdit.Text = PlantToolsResources.DataSourcePage_Edit;
            _btnUdlNew.Text = PlantToolsResources.DataSourcePage_New;

            _variablesGroupBox.Text = PlantToolsResources.Variables;
            _projectPathLbl.Text = PlantToolsResources.ProjectPath;
            _projectNameLbl.Text = PlantToolsResources.ProjectName;
            // The example text is built from the localized word plus a fixed variable path. The
            // escaped backslash yields a single backslash in the label.
            _exampleLbl.Text = string.Format("{0}: [PP]\\ProcessPower.dcf", PlantToolsResources.Example);
        }
        #endregion

        /// <summary>
        /// Cuurent language changed implementation.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Rewrites every localized caption when the application language changes at runtime.
            Localize();
        }

        private void UpdateControls()
        {
            // Each chained assignment sets the radio's Checked and its text box's Enabled from one
            // comparison. If the type is neither UDL nor SQLite, both radios end up unchecked and
            // both boxes disabled. A Checked change raises CheckedChanged, which writes the type
            // back through UpdateLinkConfig.
            _rdOleDb.Checked = _txtUdl.Enabled = LinkConfig.DataSource.DataSourceType == DataSourceType.Udl;
            _rdSQLite.Checked = _txtSQLite.Enabled = LinkConfig.DataSource.DataSourceType == DataSourceType.SQLite;
            if (_txtUdl.Enabled)
            {
                _txtUdl.Text = LinkConfig.DataSource.DataSourceFileName;
                // The text box shows DataSourceFileName, while the tooltip shows
                // DataSourceFileNameInternal.
                _toolTip.SetToolTip(_txtUdl, LinkConfig.DataSource.DataSourceFileNameInternal);
            }
            if (_txtSQLite.Enabled)
            {
                _txtSQLite.Text = LinkConfig.DataSource.DataSourceFileName;
                _toolTip.SetToolTip(_txtSQLite, LinkConfig.DataSource.DataSourceFileNameInternal);
            }

            // Edit is available only when the UDL box is enabled and holds text. An empty box
            // leaves Edit disabled even in UDL mode.
            _btnUdlEdit.Enabled = _txtUdl.Enabled && !string.IsNullOrEmpty(_txtUdl.Text);
        }

        private void UpdateLinkConfig()
        {
            // Anything other than the OleDb radio being checked maps to SQLite, including the case
            // where neither radio is checked.
            DataSourceType type = _rdOleDb.Checked ? DataSourceType.Udl : DataSourceType.SQLite;
            LinkConfig.DataSource.DataSourceType = type;
        }

        /// <summary>
        /// Cheap checks come first: an empty name or a missing file (DataSourceFileNameInternal)
        /// fails before the external data source is consulted. A missing data source object also
        /// counts as invalid, and only a connected one passes.
        /// </summary>
        private bool IsDataSourceValid()
        {
            if (string.IsNullOrEmpty(LinkConfig.DataSource.DataSourceFileName) ||
                !File.Exists(LinkConfig.DataSource.DataSourceFileNameInternal))
            {
                return false;
            }

            ExternalDataSource externalDataSource = Wizard.ExternalDataSource;
            if (externalDataSource == null)
            {
                return false;
            }

            return externalDataSource.IsConnected;
        }

        /// <summary>
        /// The cursor is reset in finally. If Connect throws, the exception reaches the caller and
        /// the completion event below is not raised.
        /// </summary>
        private void TryConnect()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (Wizard.ExternalDataSource != null)
                {
                    Wizard.ExternalDataSource.Connect();
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

			RaiseCompletedStatusChangedEvent();
        }

        private void InitialLinkConfigSetup(string fileName, DataSourceType dsType, string varFilePath = null)
        {
            LinkConfig.DataSource.DataSourceFileNameInternal = null; // reset first to avoid the event that refresshes UDL config by old UDL file name             
            // Raised while the file name is null, so listeners re-reading IsCompleted see an
            // incomplete page before the new name is set.
            RaiseCompletedStatusChangedEvent();
            LinkConfig.DataSource.DataSourceFileNameInternal = fileName;
            LinkConfig.DataSource.DataSourceType = dsType;
        }

        /// <summary>
        /// Resolves _dataSourcePath in place. On any exception the message is shown,
        /// _dataSourcePath keeps its unresolved value and false is returned, which callers treat as
        /// a failed validation.
        /// </summary>
        private bool SetPathVariables()
        {
            try
            {
                _dataSourcePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_dataSourcePath);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                return false;
            }
            return true;
        }

        private bool ValidateSQLiteFilePath()
        {
            // Only conf.DataSourceType is used further down the validation path. The dialog
            // strings are unused here.
            _dataSourcePath = _txtSQLite.Text;
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration("SQLite", "SQLite", "SQLite", DataSourceType.SQLite);
            return ValidateFilePath(conf, _txtSQLite.Text); 
        }
        
        private bool ValidateUDLFilePath()
        {
            _dataSourcePath = _txtUdl.Text;
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration("Udl", "udl", "UDL", DataSourceType.Udl);
            return ValidateFilePath(conf, _txtUdl.Text);    
        }

        /// <summary>
        /// Resolves the typed path, then reconnects. If the resolved path differs from the stored
        /// name, the config is first re-initialised with the resolved path and type. Either branch
        /// then writes the text box's text back as DataSourceFileNameInternal and returns true. Any
        /// exception is shown and returns false. Example: if the stored name already equals the
        /// resolved path ignoring case, only the reconnect and the restore run.
        /// </summary>
        private bool ValidateFilePath(OpenFileDialogConfiguration conf, string filePath)
        {
            if (SetPathVariables())
            {
                bool result = false;
                try
                {
                    // string.Compare with ignoreCase true, so "C:\A.udl" and "c:\a.UDL" count as
                    // the same file and skip re-initialisation.
                    if (string.Compare(LinkConfig.DataSource.DataSourceFileName, _dataSourcePath, true) != 0)
                    {
                        // Note: Need to set filename in link config to render UDL provider, so set DataSourceFileName 
                        // will cause the event that refresshes UDL configuration but the varible file path is not stored yet 
                        InitialLinkConfigSetup(_dataSourcePath, conf.DataSourceType, filePath);
                        // The connection is made while the resolved path is stored. Only
                        // afterwards is the text box's form put back.
                        TryConnect();

                        // restore special UDL file path
                        LinkConfig.DataSource.DataSourceFileNameInternal = filePath;

                        // avoid further actions
                        result = true;
                    }
                    else
                    {
                        // Same file: no reset and no type change, just a reconnect so a dropped
                        // connection is re-established.
                        TryConnect();

                        // restore special UDL file path
                        LinkConfig.DataSource.DataSourceFileNameInternal = filePath;

                        // avoid further actions
                        result = true;
                    }


                }
                catch (Exception ex)
                {
                    // Returning false here makes OnLeaveWizardPage report failure.
                    ShowError(ex);
                    result = false;
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// Creates a new UDL file: the config points at the chosen path, the file is created empty,
        /// the UDL properties are opened on it and a connection is attempted. Errors are shown, and
        /// the controls are always refreshed afterwards.
        /// </summary>
        private void OnBtnUdlNew_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
                                            {
                                                Filter = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Filter, "Udl", "udl"),
                                                FilterIndex = 1,
                                                RestoreDirectory = true,
                                                CheckFileExists = false,
                                                Title = PlantToolsResources.ExternalDataSource_UdlFileSaveDialog_Title
                                            };
            // CheckFileExists is false above, so any new path can be entered.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    InitialLinkConfigSetup(saveFileDialog.FileName, DataSourceType.Udl);
                    // SaveFileDialog.OpenFile opens with FileMode.Create, which creates the file
                    // or truncates an existing one to zero length before the properties dialog
                    // fills it.
                    saveFileDialog.OpenFile().Close();
                    InvokeUdlProperties.Instance.Fire(saveFileDialog.FileName);
                    TryConnect();
                }
                catch (Exception ex)
                {
                    ShowError(ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Opens the UDL properties for the resolved UDL path. In collaboration projects the UDL
        /// and the file it references are checked out before and checked in after.
        /// </summary>
        private void OnBtnUdlEdit_Click(object sender, EventArgs e)
        {
            // Note: In order to get the path of the DCF file we have to resolve UDL expression
            // and separate path by path variables

            _dataSourcePath = _txtUdl.Text;
            // An unresolvable path shows an error and stops before any checkout or dialog.
            if (!SetPathVariables())
            {
                return;
            }
            string udlPath = _dataSourcePath;

            // Checkout both UDL and DCF file for editing from PlantCloud
            string dcfPath = ""; 
            bool wasUDLCheckedout = false;
            ICollaborationUtils checkoutUtils = SettingsManager.Instance.CollaborationUtils;
            // Without collaboration utilities the handler returns here, so the properties are
            // never opened in that case.
            if (checkoutUtils == null)
            {
                return;
            }

            #region PlantCloud part
            // Shows a wait form, checks out the UDL, then the data file read from it by UdlHelper.
            // Either checkout failing returns early; finally closes the wait form, and the
            // properties and check-in steps are skipped.
            if (checkoutUtils.IsCollaborationProject())
            {
                SplashScreenManager.ShowForm(this, typeof(WaitFormDlg), true, true, ParentFormState.Locked);
                SplashScreenManager checkOutSplash = SplashScreenManager.Default;
                SplashScreenManagerExtension.SetWaitFormLocation(checkOutSplash, Bounds);
                checkOutSplash.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                checkOutSplash.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);

                try
                {
                    if (!TryCheckOut(checkoutUtils, udlPath))
                    {
                        return;
                    }
                    wasUDLCheckedout = true;
                    dcfPath =
                        new UdlHelper(udlPath, new PathVariables())
                            .FullDataSourcePath;
                    if (!TryCheckOut(checkoutUtils, dcfPath))
                    {
                        return;
                    }
                }
                finally
                {
                    SplashScreenManager.CloseForm(false);
                }
            }
            #endregion

            // In non-collaboration projects this, after path resolution, is the only step that
            // runs.
            InvokeUdlProperties.Instance.Fire(udlPath);

            #region PlantCloud finalization
            // Reached in a collaboration project only after both checkouts succeeded, since a
            // failed checkout returns earlier.
            if (checkoutUtils.IsCollaborationProject() && wasUDLCheckedout)
            {
                try
                {
                    // This wait form is placed over ParentForm, whereas the checkout form used
                    // this page's Bounds.
                    SplashScreenManager.ShowForm(ParentForm, typeof(WaitFormDlg), true, true, ParentFormState.Locked);
                    SplashScreenManager checkInSplash = SplashScreenManager.Default;
                    SplashScreenManagerExtension.SetWaitFormLocation(checkInSplash, ParentForm);
                    checkInSplash.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                    checkInSplash.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingIn);

                    // check in UDL file and DCF file
                    checkoutUtils.CheckIn(udlPath, "", false);
                    checkoutUtils.CheckIn(dcfPath, "", false);

                    // The UDL is read again after the properties dialog, so this path reflects the
                    // UDL as now saved and can differ from dcfPath. If the file exists, it is
                    // checked in when already known, otherwise created and added to the server.
                    string connectionString = new UdlHelper(udlPath, new PathVariables()).FullDataSourcePath;
                    if (!string.IsNullOrEmpty(connectionString) && File.Exists(connectionString))
                    {
                        if (checkoutUtils.ExistsInMisc(connectionString))
                        {
                            checkoutUtils.CheckIn(connectionString, "", false);
                        }
                        else
                        {
                            checkoutUtils.CreateProjectFile(connectionString);
                            checkoutUtils.AddFileToServer(connectionString, false);
                        }
                    }
                }
                finally
                {
                    SplashScreenManager.CloseForm(false);
                }
            }
            #endregion
        }

        #region PlantCloud helpers

        /// <summary>
        /// Returns true when no checkout is needed or it succeeds. An empty path fails; a
        /// non-collaboration project, a file not found by ExistsInMisc, or one already checked out
        /// by this user passes. An available file is checked out and logged. Otherwise the holder
        /// is looked up, the cannot-check-out dialog is shown and false is returned.
        /// </summary>
        private bool TryCheckOut(ICollaborationUtils utils, string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            if (!utils.IsCollaborationProject())
            {
                return true;
            }
            if (!utils.ExistsInMisc(filePath))
            {
                return true;
            }
            if (utils.IsFileCheckedOutByMe(filePath))
            {
                return true;
            }
            if (utils.AvailableForCheckOut(filePath))
            {
                utils.CheckOut(filePath, "");
                Log.Info("File <" + filePath + "> checked out");
                return true;
            }
            string userName = utils.GetCheckedOutByUser(filePath);
            utils.ShowCannotCheckOutDialog(filePath, userName);
            return false;
        }

        #endregion

        /// <summary>
        /// File type, extension and title are passed into the shared browse dialog; the type
        /// selects which text box seeds the start folder.
        /// </summary>
        private void OnBrowseBtnUdl_Click(object sender, EventArgs e)
        {
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration("Udl", "udl", "UDL", DataSourceType.Udl);
            OnBrowseFile(conf);
        }

        private void OnBrowseBtnSQLite_Click(object sender, EventArgs e)
        {
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration(@"SQLite;*.db", @"SQLite;*.db", @"SQLite;*.db", DataSourceType.SQLite);
            OnBrowseFile(conf);
        }

        /// <summary>
        /// Opens a file picker starting at the folder of the current resolved path. On OK the
        /// chosen absolute path becomes the data source, a connection is attempted, errors are
        /// shown and the controls are refreshed.
        /// </summary>
        private void OnBrowseFile(OpenFileDialogConfiguration conf)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Filter, conf.FileType, conf.FileExtension),
                FilterIndex = 1,
                Multiselect = false,
                CheckFileExists = true,
                Title = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Title, conf.DialogTitle)
            };

            //// Set dialogue path, if file path where already available in our config
            // Resolve variables
            string resolvedFilePath = null;
            // The text box is chosen by type, so the dialog starts from the path belonging to the
            // selected kind.
            if (conf.DataSourceType == DataSourceType.Udl)
            {
               resolvedFilePath =  PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
            }
            else if (conf.DataSourceType == DataSourceType.SQLite)
            {
                resolvedFilePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
            }

            // With no resolved path the dialog falls back to restoring its previous directory.
            // Otherwise it opens in the file's folder with the file name preselected.
            if (string.IsNullOrWhiteSpace(resolvedFilePath))
            {
                openFileDialog.RestoreDirectory = true;
            }
            else
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(resolvedFilePath);
                openFileDialog.FileName = Path.GetFileName(resolvedFilePath);
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The absolute path from the dialog is stored as is. Only the leave-page
                    // validation writes the text box's own form back.
                    InitialLinkConfigSetup(openFileDialog.FileName, conf.DataSourceType);                
                    TryConnect();
                }
                catch (Exception ex)
                {
                    ShowError(ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Runs for both the radio being unchecked and the one being checked, so a switch runs it
        /// twice. Each pass writes the type and sets every dependent control's Enabled to its own
        /// radio's Checked.
        /// </summary>
        private void OnRadio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();

            foreach (RadioButton rd in _radioDependentControls.Keys)
            {
                foreach (Control control in _radioDependentControls[rd])
                {
                    control.Enabled = rd.Checked;
                }
            }
        }

        /// <summary>
        /// Entering either text box raises the completion event so the wizard re-queries
        /// IsCompleted.
        /// </summary>
        private void OnTxtUdl_Enter(object sender, EventArgs e)
        {
			RaiseCompletedStatusChangedEvent();
        }

        private void OnTxtSQLite_Enter(object sender, EventArgs e)
        {
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Nested Structures
        /// </summary>
        private class OpenFileDialogConfiguration
        {
            /// <summary>
            /// Immutable set of dialog strings and source type, assigned only in the constructor.
            /// </summary>
            public string FileType { get; private set; }
            public string FileExtension { get; private set; }
            public string DialogTitle { get; private set; }
            public DataSourceType DataSourceType { get; private set; }
            public OpenFileDialogConfiguration(string ft, string ext, string dlg, DataSourceType ds)
            {
                FileType = ft;
                FileExtension = ext;
                DialogTitle = dlg;
                DataSourceType = ds;
            }
        }

        #endregion Private Functions
 
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        // Logger
        private static ILog Log
        {
            // The logger is fetched from the helper on each access rather than cached in a field.
            get { return PlantToolLogger.LogHelper.Log(); }
        }
        private RadioButton _rdOleDb;
        private TextBox _txtUdl;
        private DevExpress.XtraEditors.SimpleButton _btnUdlBrowse;
        private RadioButton _rdSQLite;
        private TextBox _txtSQLite;
        private DevExpress.XtraEditors.SimpleButton _btnSQLiteBrowse;
        /// <summary>
        /// Double-buffered panel; the constructor also enables double buffering on it.
        /// </summary>
        private PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _btnUdlNew;
        private DevExpress.XtraEditors.SimpleButton _btnUdlEdit;
        private GroupBox _variablesGroupBox;
        private Label _pnVariableLbl;
        private Label _projectPathLbl;
        private Label _ppVariableLbl;
        private Label _projectNameLbl;
        private Label _exampleLbl;
        private ToolTip _toolTip;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the static language handler is needed, since a static event would
                // otherwise keep a reference to this disposed page.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._rdOleDb = new System.Windows.Forms.RadioButton();
            this._txtUdl = new System.Windows.Forms.TextBox();
            this._btnUdlBrowse = new DevExpress.XtraEditors.SimpleButton();
            this._rdSQLite = new System.Windows.Forms.RadioButton();
            this._txtSQLite = new System.Windows.Forms.TextBox();
            this._btnSQLiteBrowse = new DevExpress.XtraEditors.SimpleButton();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._variablesGroupBox = new System.Windows.Forms.GroupBox();
            this._exampleLbl = new System.Windows.Forms.Label();
            this._projectNameLbl = new System.Windows.Forms.Label();
            this._pnVariableLbl = new System.Windows.Forms.Label();
            this._projectPathLbl = new System.Windows.Forms.Label();
            this._ppVariableLbl = new System.Windows.Forms.Label();
            this._btnUdlNew = new DevExpress.XtraEditors.SimpleButton();
            this._btnUdlEdit = new DevExpress.XtraEditors.SimpleButton();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tableLayoutPanel.SuspendLayout();
            this._variablesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _rdOleDb
            // 
            this._rdOleDb.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._rdOleDb, 3);
            this._rdOleDb.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rdOleDb.Location = new System.Drawing.Point(13, 13);
            this._rdOleDb.Name = "_rdOleDb";
            this._rdOleDb.Size = new System.Drawing.Size(356, 17);
            this._rdOleDb.TabIndex = 0;
            this._rdOleDb.TabStop = true;
            this._rdOleDb.Text = "OleDb data source (UDL):";
            // 
            // _txtUdl
            // 
            this._txtUdl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel.SetColumnSpan(this._txtUdl, 3);
            this._txtUdl.Location = new System.Drawing.Point(13, 67);
            this._txtUdl.Name = "_txtUdl";
            this._txtUdl.Size = new System.Drawing.Size(356, 21);
            this._txtUdl.TabIndex = 1;
            this._txtUdl.Enter += new System.EventHandler(this.OnTxtUdl_Enter);
            // 
            // _btnUdlBrowse
            // 
            this._btnUdlBrowse.Location = new System.Drawing.Point(13, 36);
            this._btnUdlBrowse.Name = "_btnUdlBrowse";
            this._btnUdlBrowse.Size = new System.Drawing.Size(82, 25);
            this._btnUdlBrowse.TabIndex = 2;
            this._btnUdlBrowse.Text = "...";
            this._btnUdlBrowse.Click += new System.EventHandler(this.OnBrowseBtnUdl_Click);
            // 
            // _rdSQLite
            // 
            this._rdSQLite.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._rdSQLite, 3);
            this._rdSQLite.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rdSQLite.Location = new System.Drawing.Point(13, 94);
            this._rdSQLite.Name = "_rdSQLite";
            this._rdSQLite.Size = new System.Drawing.Size(356, 18);
            this._rdSQLite.TabIndex = 4;
            this._rdSQLite.TabStop = true;
            this._rdSQLite.Text = "SQLite data source:";
            // 
            // _txtSQLite
            // 
            this._txtSQLite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel.SetColumnSpan(this._txtSQLite, 3);
            this._txtSQLite.Location = new System.Drawing.Point(13, 146);
            this._txtSQLite.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._txtSQLite.Name = "_txtSQLite";
            this._txtSQLite.Size = new System.Drawing.Size(359, 21);
            this._txtSQLite.TabIndex = 5;
            this._txtSQLite.Enter += new System.EventHandler(this.OnTxtSQLite_Enter);
            // 
            // _btnSQLiteBrowse
            // 
            this._btnSQLiteBrowse.Location = new System.Drawing.Point(13, 118);
            this._btnSQLiteBrowse.Name = "_btnSQLiteBrowse";
            this._btnSQLiteBrowse.Size = new System.Drawing.Size(82, 25);
            this._btnSQLiteBrowse.TabIndex = 6;
            this._btnSQLiteBrowse.Text = "...";
            this._btnSQLiteBrowse.Click += new System.EventHandler(this.OnBrowseBtnSQLite_Click);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._variablesGroupBox, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._rdOleDb, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._btnUdlBrowse, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._txtSQLite, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._btnSQLiteBrowse, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._txtUdl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._btnUdlNew, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._btnUdlEdit, 2, 1);
            this._tableLayoutPanel.Controls.Add(this._rdSQLite, 0, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 9;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(382, 229);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _variablesGroupBox
            // 
            this._variablesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel.SetColumnSpan(this._variablesGroupBox, 4);
            this._variablesGroupBox.Controls.Add(this._exampleLbl);
            this._variablesGroupBox.Controls.Add(this._projectNameLbl);
            this._variablesGroupBox.Controls.Add(this._pnVariableLbl);
            this._variablesGroupBox.Controls.Add(this._projectPathLbl);
            this._variablesGroupBox.Controls.Add(this._ppVariableLbl);
            this._variablesGroupBox.Location = new System.Drawing.Point(13, 170);
            this._variablesGroupBox.Name = "_variablesGroupBox";
            this._tableLayoutPanel.SetRowSpan(this._variablesGroupBox, 3);
            this._variablesGroupBox.Size = new System.Drawing.Size(356, 46);
            this._variablesGroupBox.TabIndex = 10;
            this._variablesGroupBox.TabStop = false;
            this._variablesGroupBox.Text = "Variables";
            // 
            // _exampleLbl
            // 
            this._exampleLbl.AutoSize = true;
            this._exampleLbl.Location = new System.Drawing.Point(5, 50);
            this._exampleLbl.Name = "_exampleLbl";
            this._exampleLbl.Size = new System.Drawing.Size(164, 13);
            this._exampleLbl.TabIndex = 4;
            this._exampleLbl.Text = "Example: [PP]\\ProcessPower.dcf";
            // 
            // _projectNameLbl
            // 
            this._projectNameLbl.AutoSize = true;
            this._projectNameLbl.Location = new System.Drawing.Point(44, 34);
            this._projectNameLbl.Name = "_projectNameLbl";
            this._projectNameLbl.Size = new System.Drawing.Size(71, 13);
            this._projectNameLbl.TabIndex = 3;
            this._projectNameLbl.Text = "Project Name";
            // 
            // _pnVariableLbl
            // 
            this._pnVariableLbl.AutoSize = true;
            this._pnVariableLbl.Location = new System.Drawing.Point(5, 34);
            this._pnVariableLbl.Name = "_pnVariableLbl";
            this._pnVariableLbl.Size = new System.Drawing.Size(39, 13);
            this._pnVariableLbl.TabIndex = 2;
            this._pnVariableLbl.Text = "[PN] =";
            // 
            // _projectPathLbl
            // 
            this._projectPathLbl.AutoSize = true;
            this._projectPathLbl.Location = new System.Drawing.Point(44, 17);
            this._projectPathLbl.Name = "_projectPathLbl";
            this._projectPathLbl.Size = new System.Drawing.Size(66, 13);
            this._projectPathLbl.TabIndex = 1;
            this._projectPathLbl.Text = "Project Path";
            // 
            // _ppVariableLbl
            // 
            this._ppVariableLbl.AutoSize = true;
            this._ppVariableLbl.Location = new System.Drawing.Point(5, 17);
            this._ppVariableLbl.Name = "_ppVariableLbl";
            this._ppVariableLbl.Size = new System.Drawing.Size(38, 13);
            this._ppVariableLbl.TabIndex = 0;
            this._ppVariableLbl.Text = "[PP] =";
            // 
            // _btnUdlNew
            // 
            this._btnUdlNew.Location = new System.Drawing.Point(101, 36);
            this._btnUdlNew.Name = "_btnUdlNew";
            this._btnUdlNew.Size = new System.Drawing.Size(82, 25);
            this._btnUdlNew.TabIndex = 7;
            this._btnUdlNew.Text = "New";
            this._btnUdlNew.Click += new System.EventHandler(this.OnBtnUdlNew_Click);
            // 
            // _btnUdlEdit
            // 
            this._btnUdlEdit.Location = new System.Drawing.Point(189, 36);
            this._btnUdlEdit.Name = "_btnUdlEdit";
            this._btnUdlEdit.Size = new System.Drawing.Size(62, 25);
            this._btnUdlEdit.TabIndex = 8;
            this._btnUdlEdit.Text = "Edit";
            this._btnUdlEdit.Click += new System.EventHandler(this.OnBtnUdlEdit_Click);
            // 
            // DataSourceWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DataSourceWizardPage";
            this.Size = new System.Drawing.Size(382, 229);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._variablesGroupBox.ResumeLayout(false);
            this._variablesGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
