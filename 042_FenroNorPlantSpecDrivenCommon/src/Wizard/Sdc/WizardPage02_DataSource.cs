/*
 * Shows a wizard page where the user picks the data source file for the spec-driven configuration:
 * a spec template file (the SQLite type) or a UDL file, whose controls start out disabled.
 * Browsing, creating, typing a path or leaving the page all lead to InitialLinkConfigSetup. It
 * writes the file name and type into SpecDrivenConfig.DataSourceSettings, and TryConnect then
 * connects the wizard's ExternalDataSource and raises the completed-status event. UpdateControls
 * refills the text boxes and tooltips from those settings, so the settings, not the boxes, hold
 * the page state. The page counts as complete only when the stored file exists and the data source
 * reports a connection.
 */
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.ImportExport;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal class WizardPage02_DataSource : LinkConfigWizardPage
    {
        /// <summary>
        /// Bundles the file-dialog filter name, extension and title text with the data source type
        /// that one browse or validation run applies.
        /// </summary>
        private class OpenFileDialogConfiguration
        {
            #region Log

            private static log4net.ILog Log { get { return LogHelper.Log(); } }

            #endregion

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

        /// <summary>
        /// Maps each radio button to the controls it governs; OnRadio_CheckedChanged sets each
        /// listed control's Enabled to that radio's Checked state.
        /// </summary>
        private System.Collections.Generic.Dictionary<RadioButton, System.Collections.Generic.List<Control>> _radioDependentControls;
        /// <summary>
        /// Receives the raw SQLite box text from ValidateSQLiteFilePath; SetPathVariables then
        /// overwrites it through its out parameter, and that converted value is what gets stored as
        /// DataSourceFileName.
        /// </summary>
        private string _dataSourcePath;

        #region Log

        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        #endregion

        public WizardPage02_DataSource(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing before adding keeps the handler from being attached twice; the Disposed
            // handler detaches it so the static event stops referencing a disposed page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // This call is required by the designer.
            InitializeComponent();
            // These steps must follow InitializeComponent because they use its controls, and
            // AssignRadioEvents comes after InitDependentControls so the radio handler always
            // finds a filled map.
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            InitDependentControls();

            AssignRadioEvents();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        /// <summary>
        /// Status if page is completed or not
        /// </summary>
        public override bool IsCompleted
        {
            // Evaluated on every read, so callers always see the current file and connection state
            // rather than a cached flag.
            get { return IsDataSourceValid(); }
        }

        public override string PageName
        {
            get { return PlantToolsResources.DataSourcePage_Title; }
        }

        public override string PageDescription
        {
            get { return PlantToolsResources.DataSourcePage_Description; }
        }

        public override string PageTitle
        {
            // Joins the wizard's name with the localized SpecDriven text in parentheses.
            get { return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"; }
        }

        public override void OnEnterWizardPage()
        {
            // Reloads the controls from the stored settings each time the page is shown, so
            // changes made elsewhere in the wizard appear here.
            UpdateControls();
        }

        public override bool OnLeaveWizardPage()
        {
            // The type argument picks the box ValidateInput reads: SQLite when the spec template
            // radio is checked, Udl otherwise. Its return value is not used.
            if (_rdSQLite.Checked)
            {
                ValidateInput(_txtUdl, DataSourceType.SQLite);
            }
            else
            {
                ValidateInput(_txtSQLite, DataSourceType.Udl);
            }
            // The page may be left only when this returns true; it reads the SQLite text box.
            return ValidateSQLiteFilePath();
        }

        #region Dialog methods


        /// <summary>
        /// Builds the map once; an already filled map returns early, so repeated calls keep the
        /// original lists.
        /// </summary>
        private void InitDependentControls()
        {
            if (_radioDependentControls != null && _radioDependentControls.Count > 0)
            {
                return;
            }
            // The UDL group: path box plus browse, new and edit buttons, driven by _rdOleDb.
            System.Collections.Generic.List<Control> ctrlEdit = new System.Collections.Generic.List<Control> { _txtUdl, _btnUdlBrowse, _btnUdlNew, _btnUdlEdit };
            System.Collections.Generic.List<Control> projFile = new System.Collections.Generic.List<Control> { _txtSQLite, _btnSQLiteBrowse };

            _radioDependentControls = new System.Collections.Generic.Dictionary<RadioButton, System.Collections.Generic.List<Control>>
                                         {
                                             { _rdOleDb, ctrlEdit },
                                             { _rdSQLite, projFile  }
                                         };
        }

        private void AssignRadioEvents()
        {
            // Only the SQLite radio is wired. Radio buttons sharing a container uncheck each
            // other, so this event fires on either transition.
            _rdSQLite.CheckedChanged += OnRadio_CheckedChanged;
        }

        private void Localize()
        {
            _rdOleDb.Text = PlantToolsResources.DataSourcePage_ExternalDataSourceUdl;
            _rdSQLite.Text = PlantToolsResources.SpecTemplate;
            _btnSQLiteBrowse.Text = PlantToolsResources.DataSourcePage_Browse;
            _btnUdlBrowse.Text = PlantToolsResources.DataSourcePage_Browse;
            _btnUdlEdit.Text = PlantToolsResources.DataSourcePage_Edit;
            _btnUdlNew.Text = PlantToolsResources.DataSourcePage_New;

            _variablesGroupBox.Text = PlantToolsResources.Variables;
            _projectPathLbl.Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path;
            _projectNameLbl.Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name;
            _applicationDataLbl.Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_AppData;
            _sharedCatalogLbl.Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_SharedCatalogFolder;
            // Only the word "Example" is localized; the path sample after it stays the same in
            // every language.
            _exampleLbl.Text = PlantToolsResources.Example + ": [PP]\\ProcessPower.dcf";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            //1. Localize current form
            Localize();
        }

        private void UpdateControls()
        {
            // Both the radio and the SQLite box's Enabled follow the stored type. Setting Checked
            // to a new value raises CheckedChanged, so OnRadio_CheckedChanged and UpdateLinkConfig
            // also run from here.
            _rdSQLite.Checked = _txtSQLite.Enabled = (SpecDrivenConfig.DataSourceSettings.DataSourceType == DataSourceType.SQLite);
            if (_rdSQLite.Checked)
            {
                // The box shows DataSourceFileName as entered, and the tooltip shows
                // DataSourceFileNameInternal. The other box is cleared, so only the active one
                // shows a path.
                _txtSQLite.Text = SpecDrivenConfig.DataSourceSettings.DataSourceFileName;
                _toolTip.SetToolTip(_txtSQLite, SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal);
                _txtUdl.Text = null;
                _toolTip.SetToolTip(_txtUdl, null);
            }
            else
            {
                _txtUdl.Text = SpecDrivenConfig.DataSourceSettings.DataSourceFileName;
                _toolTip.SetToolTip(_txtUdl, SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal);
                _txtSQLite.Text = null;
                _toolTip.SetToolTip(_txtSQLite, null);
            }
            // Edit needs an enabled UDL box with text; a disabled box keeps Edit disabled whatever
            // it contains.
            _btnUdlEdit.Enabled = (_txtUdl.Enabled && String.IsNullOrEmpty(_txtUdl.Text) == false);
        }

        /// <summary>
        /// Writes SQLite as the type whichever radio changed.
        /// </summary>
        private void UpdateLinkConfig()
        {
            DataSourceType dataSourceType = DataSourceType.SQLite;
            SpecDrivenConfig.DataSourceSettings.DataSourceType = dataSourceType;
        }
        #endregion

        private bool IsDataSourceValid()
        {
            // An empty or missing file fails before the connection is consulted. File.Exists gets
            // the stored name exactly as it stands.
            if (string.IsNullOrEmpty(SpecDrivenConfig.DataSourceSettings.DataSourceFileName) || !File.Exists(SpecDrivenConfig.DataSourceSettings.DataSourceFileName))
            {
                return false;
            }

            ExternalDataSource externalDataSource = Wizard.ExternalDataSource;
            // A null data source counts as not completed.
            return externalDataSource != null && externalDataSource.IsConnected;
        }

        /// <summary>
        /// Shows the wait cursor during Connect. The finally block restores it even when Connect
        /// throws; the exception then reaches the caller's catch and the completed-status event is
        /// skipped.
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
            // Raised only after an attempt that did not throw, including when there is no data
            // source to connect.
            RaiseCompletedStatusChangedEvent();
        }


        /// <summary>
        /// The name is cleared and the event raised first, so listeners see the page incomplete
        /// before the new name and type are stored; the callers then run TryConnect, which raises
        /// it again.
        /// </summary>
        private void InitialLinkConfigSetup(string fileName, DataSourceType dsType, string varFilePath = "")
        {
            SpecDrivenConfig.DataSourceSettings.DataSourceFileName = string.Empty;
            RaiseCompletedStatusChangedEvent();
            SpecDrivenConfig.DataSourceSettings.DataSourceFileName = fileName;
            SpecDrivenConfig.DataSourceSettings.DataSourceType = dsType;
        }


        /// <summary>
        /// Converts _dataSourcePath into the stored file-name format in place. Any exception is
        /// shown and turned into false, which makes ValidateFilePath reload the controls and fail.
        /// </summary>
        private bool SetPathVariables()
        {
            bool checkProjectDataFormat;
            string tmpSQLiteFile;
            try
            {
                checkProjectDataFormat = false;
                PathVariablesUtilities.SetFileNameFormats(_dataSourcePath, true, out tmpSQLiteFile, out _dataSourcePath, ref checkProjectDataFormat);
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
            _dataSourcePath = _txtSQLite.Text;
            // Of this configuration, ValidateFilePath uses only the SQLite type, which decides
            // which box gets a file-not-found marker.
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration("pspc", "pspc", "PSPC", DataSourceType.SQLite);
            // filePath is the resolved path checked on disk, while _dataSourcePath keeps the typed
            // form for SetPathVariables.
            string filePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
            return ValidateFilePath(conf, filePath);
        }


        private bool ValidateFilePath(OpenFileDialogConfiguration conf, string filePath)
        {
            // Both markers are cleared first so an old file-not-found message does not linger
            // after a later success.
            _errorProvider.SetError(_txtUdl, String.Empty);
            _errorProvider.SetError(_txtSQLite, String.Empty);
            if (SetPathVariables())
            {
                bool returnValue = false;
                // Three outcomes: an existing file is stored and connected; a non-empty missing
                // path sets an error marker and returns false; an empty path returns false with no
                // marker.
                if (!String.IsNullOrEmpty(filePath)
                    && File.Exists(filePath) == true)
                {
                    //setting values and refresh the wizard
                    try
                    {
                        //when values are different connect to another connection, else nothing
                        if (String.Compare(SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal, filePath, true) != 0)
                        {
                            // A different internal path means a new source, so the settings are
                            // reset to the converted name and type before connecting.
                            InitialLinkConfigSetup(_dataSourcePath, conf.DataSourceType, filePath);
                            TryConnect();
                            returnValue = true;
                        }
                        else
                        {
                            // The comparison ignores case, so typing "C:\P\a.pspc" while
                            // "c:\p\A.pspc" is stored lands here: the page reconnects and then
                            // stores the newly resolved spelling as the internal path.
                            TryConnect();
                            SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal = filePath;
                            returnValue = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Connection errors are shown and make the result false; UpdateControls
                        // still runs afterwards.
                        ShowError(ex);
                        returnValue = false;
                    }
                    UpdateControls();
                }
                else if (!String.IsNullOrEmpty(filePath)
                         && File.Exists(filePath) == false)
                {
                    returnValue = false;
                    // The exception is built only for its message and is never thrown.
                    FileNotFoundException fileNotFoundException = new FileNotFoundException(String.Format(PlantToolsResources.Msg_FileNotFound, filePath), filePath);
                    if (conf.DataSourceType == DataSourceType.Udl)
                    {
                        _errorProvider.SetError(_txtUdl, fileNotFoundException.Message);
                    }
                    else if (conf.DataSourceType == DataSourceType.SQLite)
                    {
                        _errorProvider.SetError(_txtSQLite, fileNotFoundException.Message);
                    }
                }
                return returnValue;                
            }
            else
            {
                // If conversion failed, the boxes are reloaded from the stored settings, replacing
                // what was typed.
                UpdateControls();
                return false;
            }
        }


        #region Events
        /// <summary>
        /// Lets the user choose where a new UDL file goes, creates it, stores it as the Udl source,
        /// hands it to InvokeUdlProperties for editing and then connects.
        /// </summary>
        private void OnBtnUdlNew_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Filter, "Udl", "udl");
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            // Disabled so the user can pick a name that does not exist yet.
            saveFileDialog.CheckFileExists = false;
            saveFileDialog.Title = PlantToolsResources.ExternalDataSource_UdlFileSaveDialog_Title;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    InitialLinkConfigSetup(saveFileDialog.FileName, DataSourceType.Udl, "");
                    // Opening and closing the stream at once creates the file on disk before its
                    // properties are edited.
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
                    // UpdateControls runs in finally so the boxes show whatever ended up stored,
                    // even after a failure.
                    Cursor.Current = Cursors.Default;
                    UpdateControls();
                }
            }
        }


        private void OnBtnUdlEdit_Click(object sender, EventArgs e)
        {
            // Passes the box text as typed; unlike browsing and validation, no path variables are
            // resolved here.
            InvokeUdlProperties.Instance.Fire(_txtUdl.Text);
        }


        private void OnBrowseBtnUdl_Click(object sender, EventArgs e)
        {
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration("Udl", "udl", "UDL", DataSourceType.Udl);
            OnBrowseFile(conf);
        }

        private void OnBrowseBtnSQLite_Click(object sender, EventArgs e)
        {
            // The spec template dialog filters on the "pspc" extension.
            OpenFileDialogConfiguration conf = new OpenFileDialogConfiguration("pspc", "pspc", "pspc" , DataSourceType.SQLite);
            OnBrowseFile(conf);
        }

        /// <summary>
        /// Shared by both browse buttons: the filter and title come from conf, the start folder
        /// comes from the current box content, and an accepted file is stored and connected.
        /// </summary>
        private void OnBrowseFile(OpenFileDialogConfiguration conf)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Filter, conf.FileType, conf.FileExtension);
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = false;
            openFileDialog.CheckFileExists = true;
            openFileDialog.Title = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Title, conf.DialogTitle);

            string currentFileName = null;
            if (conf.DataSourceType == DataSourceType.Udl)
            {
                currentFileName = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
            }
            else if (conf.DataSourceType == DataSourceType.SQLite)
            {
                currentFileName = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
            }

            // An empty box lets the dialog restore its previous folder. Otherwise a resolved
            // "C:\Specs\a.pspc" opens in "C:\Specs" with "a.pspc" preselected.
            if (string.IsNullOrWhiteSpace(currentFileName))
            {
                openFileDialog.RestoreDirectory = true;
            }
            else
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(currentFileName);
                openFileDialog.FileName = Path.GetFileName(currentFileName);
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Stores the absolute selected path, not a path-variable form.
                    InitialLinkConfigSetup(openFileDialog.FileName, conf.DataSourceType, "");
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
        /// Handles the CheckedChanged event of the SQLite radio button
        /// </summary>
        private void OnRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Runs before the control loop, so the stored type is already updated when the
            // controls change.
            UpdateLinkConfig();
            // With SQLite checked, the UDL box and its three buttons are disabled and the SQLite
            // box and browse button are enabled.
            foreach (RadioButton radioButton in _radioDependentControls.Keys)
            {
                foreach (Control control in _radioDependentControls[radioButton])
                {
                    control.Enabled = radioButton.Checked;
                }
            }
        }

        #region eventhandler

        /// <summary>
        /// Entering either box raises the completed-status event again so the page state is
        /// re-evaluated.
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
        /// The type argument selects which box is read and which gets the marker. An existing
        /// resolved file is stored and connected; a non-empty missing one is marked and returns
        /// false; an empty box returns true and changes nothing.
        /// </summary>
        private bool ValidateInput(TextBox textBox, DataSourceType dataSourceType)
        {

            string currentFileName = null;
            bool returnValue = true;

            if (dataSourceType == DataSourceType.Udl)
            {
                currentFileName = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
            }
            else if (dataSourceType == DataSourceType.SQLite)
            {
                currentFileName = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
            }

            _errorProvider.SetError(_txtUdl, String.Empty);
            _errorProvider.SetError(_txtSQLite, String.Empty);

            if (!String.IsNullOrEmpty(currentFileName) && File.Exists(currentFileName) == true)
            {
                //setting values and refresh the wizard

                try
                {
                    // Stores the resolved path, whereas ValidateFilePath stores the converted form
                    // from SetPathVariables.
                    InitialLinkConfigSetup(currentFileName, dataSourceType, "");
                    TryConnect();
                }
                catch (Exception ex)
                {
                    returnValue = false;
                    ShowError(ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    UpdateControls();
                    // Raised in finally, so the page status updates even when connecting failed.
                    RaiseCompletedStatusChangedEvent();
                }
            }
            else if (!String.IsNullOrEmpty(currentFileName)
                     && File.Exists(currentFileName) == false)
            {
                var fileNotFoundEx = new FileNotFoundException(string.Format(PlantToolsResources.Msg_FileNotFound, currentFileName), currentFileName);
                returnValue = false;

                if (dataSourceType == DataSourceType.Udl)
                {
                    _errorProvider.SetError(_txtUdl, fileNotFoundEx.Message);
                }
                else if (dataSourceType == DataSourceType.SQLite)
                {
                    _errorProvider.SetError(_txtSQLite, fileNotFoundEx.Message);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Leaving the UDL box validates with the SQLite type, which reads the SQLite text box.
        /// </summary>
        private void OnTxtUdl_Validating(object sender, CancelEventArgs e)
        {
            ValidateInput(_txtSQLite, DataSourceType.SQLite);
        }

        private void OnTxtUdl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter calls Validate, which runs the Validating handler without the focus having to
            // leave the box.
            if (e.KeyChar == '\r')
            {
                Validate();
            }
        }

        private void OnTxtSQLite_Validating(object sender, CancelEventArgs e)
        {
            ValidateInput(_txtSQLite, DataSourceType.SQLite);
        }

        private void OnxtSQLite_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                Validate();
            }
        }
        #endregion

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Starts disabled, like the UDL box and buttons; after startup only the radio map changes
        /// their Enabled state.
        /// </summary>
        private RadioButton _rdOleDb;
        private TextBox _txtUdl;
        private DevExpress.XtraEditors.SimpleButton _btnUdlBrowse;
        private RadioButton _rdSQLite;
        private TextBox _txtSQLite;
        private DevExpress.XtraEditors.SimpleButton _btnSQLiteBrowse;
        /// <summary>
        /// Double-buffered panel; the constructor also calls SetControlDoubleBuffer on it.
        /// </summary>
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton _btnUdlNew;
        private DevExpress.XtraEditors.SimpleButton _btnUdlEdit;
        private GroupBox _variablesGroupBox;
        private Label _projectPathLbl;
        private Label _projectNameLbl;
        private Label _exampleLbl;
        /// <summary>
        /// Shows file-not-found markers beside the boxes; every validation run clears both first.
        /// </summary>
        private ErrorProvider _errorProvider;
        /// <summary>
        /// Holds the internal-path tooltips that UpdateControls sets and clears.
        /// </summary>
        private ToolTip _toolTip;
        private Label _sharedCatalogLbl;
        private Label _applicationDataLbl;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the error provider and tooltip, so disposing it releases both.
            if (disposing)
            {
				if (components != null) 
				{
					components.Dispose();
				}
            }
            base.Dispose(disposing);
        }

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
            this._sharedCatalogLbl = new System.Windows.Forms.Label();
            this._applicationDataLbl = new System.Windows.Forms.Label();
            this._projectNameLbl = new System.Windows.Forms.Label();
            this._projectPathLbl = new System.Windows.Forms.Label();
            this._btnUdlNew = new DevExpress.XtraEditors.SimpleButton();
            this._btnUdlEdit = new DevExpress.XtraEditors.SimpleButton();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tableLayoutPanel.SuspendLayout();
            this._variablesGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _rdOleDb
            // 
            this._rdOleDb.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._rdOleDb, 3);
            this._rdOleDb.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rdOleDb.Enabled = false;
            this._rdOleDb.Location = new System.Drawing.Point(19, 19);
            this._rdOleDb.Name = "_rdOleDb";
            this._rdOleDb.Size = new System.Drawing.Size(344, 17);
            this._rdOleDb.TabIndex = 0;
            this._rdOleDb.Text = "OleDb data source (UDL):";
            // 
            // _txtUdl
            // 
            this._tableLayoutPanel.SetColumnSpan(this._txtUdl, 3);
            this._txtUdl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtUdl.Enabled = false;
            this._txtUdl.Location = new System.Drawing.Point(19, 73);
            this._txtUdl.Name = "_txtUdl";
            this._txtUdl.Size = new System.Drawing.Size(344, 21);
            this._txtUdl.TabIndex = 1;
            this._txtUdl.Enter += new System.EventHandler(this.OnTxtUdl_Enter);
            this._txtUdl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTxtUdl_KeyPress);
            this._txtUdl.Validating += new System.ComponentModel.CancelEventHandler(this.OnTxtUdl_Validating);
            // 
            // _btnUdlBrowse
            // 
            this._btnUdlBrowse.Enabled = false;
            this._btnUdlBrowse.Location = new System.Drawing.Point(19, 42);
            this._btnUdlBrowse.Name = "_btnUdlBrowse";
            this._btnUdlBrowse.Size = new System.Drawing.Size(82, 25);
            this._btnUdlBrowse.TabIndex = 2;
            this._btnUdlBrowse.Text = "...";
            this._btnUdlBrowse.Click += new System.EventHandler(this.OnBrowseBtnUdl_Click);
            // 
            // _rdSQLite
            // 
            this._rdSQLite.AutoSize = true;
            this._rdSQLite.Checked = true;
            this._tableLayoutPanel.SetColumnSpan(this._rdSQLite, 3);
            this._rdSQLite.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rdSQLite.Location = new System.Drawing.Point(19, 100);
            this._rdSQLite.Name = "_rdSQLite";
            this._rdSQLite.Size = new System.Drawing.Size(344, 18);
            this._rdSQLite.TabIndex = 4;
            this._rdSQLite.TabStop = true;
            this._rdSQLite.Text = "Spec template";
            // 
            // _txtSQLite
            // 
            this._tableLayoutPanel.SetColumnSpan(this._txtSQLite, 3);
            this._txtSQLite.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txtSQLite.Location = new System.Drawing.Point(19, 155);
            this._txtSQLite.Name = "_txtSQLite";
            this._txtSQLite.Size = new System.Drawing.Size(344, 21);
            this._txtSQLite.TabIndex = 5;
            this._txtSQLite.Enter += new System.EventHandler(this.OnTxtSQLite_Enter);
            this._txtSQLite.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnxtSQLite_KeyPress);
            this._txtSQLite.Validating += new System.ComponentModel.CancelEventHandler(this.OnTxtSQLite_Validating);
            // 
            // _btnSQLiteBrowse
            // 
            this._btnSQLiteBrowse.Location = new System.Drawing.Point(19, 124);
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
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(16);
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
            this._tableLayoutPanel.Size = new System.Drawing.Size(382, 308);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _variablesGroupBox
            // 
            this._variablesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel.SetColumnSpan(this._variablesGroupBox, 4);
            this._variablesGroupBox.Controls.Add(this._exampleLbl);
            this._variablesGroupBox.Controls.Add(this._sharedCatalogLbl);
            this._variablesGroupBox.Controls.Add(this._applicationDataLbl);
            this._variablesGroupBox.Controls.Add(this._projectNameLbl);
            this._variablesGroupBox.Controls.Add(this._projectPathLbl);
            this._variablesGroupBox.Location = new System.Drawing.Point(19, 182);
            this._variablesGroupBox.Name = "_variablesGroupBox";
            this._tableLayoutPanel.SetRowSpan(this._variablesGroupBox, 3);
            this._variablesGroupBox.Size = new System.Drawing.Size(344, 107);
            this._variablesGroupBox.TabIndex = 10;
            this._variablesGroupBox.TabStop = false;
            this._variablesGroupBox.Text = "Variables";
            // 
            // _exampleLbl
            // 
            this._exampleLbl.AutoSize = true;
            this._exampleLbl.Location = new System.Drawing.Point(8, 83);
            this._exampleLbl.Name = "_exampleLbl";
            this._exampleLbl.Size = new System.Drawing.Size(164, 13);
            this._exampleLbl.TabIndex = 4;
            this._exampleLbl.Text = "Example: [PP]\\ProcessPower.dcf";
            // 
            // _sharedCatalogLbl
            // 
            this._sharedCatalogLbl.AutoSize = true;
            this._sharedCatalogLbl.Location = new System.Drawing.Point(8, 66);
            this._sharedCatalogLbl.Name = "_sharedCatalogLbl";
            this._sharedCatalogLbl.Size = new System.Drawing.Size(131, 13);
            this._sharedCatalogLbl.TabIndex = 3;
            this._sharedCatalogLbl.Text = "Shared Catalog data path";
            // 
            // _applicationDataLbl
            // 
            this._applicationDataLbl.AutoSize = true;
            this._applicationDataLbl.Location = new System.Drawing.Point(8, 50);
            this._applicationDataLbl.Name = "_applicationDataLbl";
            this._applicationDataLbl.Size = new System.Drawing.Size(148, 13);
            this._applicationDataLbl.TabIndex = 3;
            this._applicationDataLbl.Text = "Application-specific data path";
            // 
            // _projectNameLbl
            // 
            this._projectNameLbl.AutoSize = true;
            this._projectNameLbl.Location = new System.Drawing.Point(8, 34);
            this._projectNameLbl.Name = "_projectNameLbl";
            this._projectNameLbl.Size = new System.Drawing.Size(71, 13);
            this._projectNameLbl.TabIndex = 3;
            this._projectNameLbl.Text = "Project Name";
            // 
            // _projectPathLbl
            // 
            this._projectPathLbl.AutoSize = true;
            this._projectPathLbl.Location = new System.Drawing.Point(8, 17);
            this._projectPathLbl.Name = "_projectPathLbl";
            this._projectPathLbl.Size = new System.Drawing.Size(66, 13);
            this._projectPathLbl.TabIndex = 1;
            this._projectPathLbl.Text = "Project Path";
            // 
            // _btnUdlNew
            // 
            this._btnUdlNew.Enabled = false;
            this._btnUdlNew.Location = new System.Drawing.Point(107, 42);
            this._btnUdlNew.Name = "_btnUdlNew";
            this._btnUdlNew.Size = new System.Drawing.Size(82, 25);
            this._btnUdlNew.TabIndex = 7;
            this._btnUdlNew.Text = "New";
            this._btnUdlNew.Click += new System.EventHandler(this.OnBtnUdlNew_Click);
            // 
            // _btnUdlEdit
            // 
            this._btnUdlEdit.Enabled = false;
            this._btnUdlEdit.Location = new System.Drawing.Point(195, 42);
            this._btnUdlEdit.Name = "_btnUdlEdit";
            this._btnUdlEdit.Size = new System.Drawing.Size(62, 25);
            this._btnUdlEdit.TabIndex = 8;
            this._btnUdlEdit.Text = "Edit";
            this._btnUdlEdit.Click += new System.EventHandler(this.OnBtnUdlEdit_Click);
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // WizardPage02_DataSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "WizardPage02_DataSource";
            this.Size = new System.Drawing.Size(382, 308);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._variablesGroupBox.ResumeLayout(false);
            this._variablesGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
