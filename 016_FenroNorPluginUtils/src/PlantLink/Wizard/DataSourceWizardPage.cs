/*
 * Lets the user choose the external data source for a link configuration, either an OleDb UDL file
 * or a SQLite file, and connect to it. Two radio buttons pick the type, and each one enables its
 * own text box and buttons through a shared map. The Browse, New and leave-page paths write the
 * chosen file into LinkConfig.DataSource through InitialLinkConfigSetup, then TryConnect connects
 * Wizard.ExternalDataSource and raises the completed-status event. IsCompleted holds only while
 * the file exists and the source is connected. In a collaboration project, Edit checks out the UDL
 * and the data file it names before opening them, and checks them back in afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNor.ElriTor.ExternalData;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.ImportExport;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using log4net;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    /// <summary>
    /// The configuration lives in LinkConfig and Wizard from the base page. The page itself keeps
    /// only the radio-to-controls map and the last resolved path.
    /// </summary>
    internal class DataSourceWizardPage : LinkConfigWizardPage
    {
        /// <summary>
        /// Maps each radio to the controls it enables. InitDependentControls builds it once, and
        /// OnRadio_CheckedChanged walks it.
        /// </summary>
        private Dictionary<RadioButton, List<Control>> _radioDependentControls;
        /// <summary>
        /// Holds the text box path. SetPathVariables then replaces it with the
        /// GetProjectDirectoryFromFormula result, and ValidateFilePath compares that result with
        /// the stored file name.
        /// </summary>
        private string _dataSourcePath;

        private IContainer components;
        private RadioButton _rdOleDb;
        private TextBox _txtUdl;
        private SimpleButton _btnUdlBrowse;
        private RadioButton _rdSQLite;
        private TextBox _txtSQLite;
        private SimpleButton _btnSQLiteBrowse;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private SimpleButton _btnUdlNew;
        private SimpleButton _btnUdlEdit;
        private GroupBox _variablesGroupBox;
        private Label _pnVariableLbl;
        private Label _projectPathLbl;
        private Label _ppVariableLbl;
        private Label _projectNameLbl;
        private Label _exampleLbl;
        private ToolTip _toolTip;

        private static ILog Log => LogHelper.Log();
 
        public DataSourceWizardPage(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it keeps this instance from being subscribed
            // twice to the static language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The controls must exist before they are localized, mapped or wired. The map is built
            // before the radio events are attached, so OnRadio_CheckedChanged always finds it.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            InitDependentControls();
            AssignRadioEvents();
            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        /// <summary>
        /// Evaluated on every read, so it reflects the file and connection state at that moment
        /// rather than a cached flag.
        /// </summary>
        public override bool IsCompleted => IsDataSourceValid();

        public override string PageName => PlantToolsResources.DataSourcePage_Title;

        public override string PageNumber => "";

        public override string PageDescription => PlantToolsResources.DataSourcePage_Description;

        public override void OnEnterWizardPage()
        {
            // Reloads the radios and text boxes from LinkConfig each time the page is shown.
            // Setting the radios can fire OnRadio_CheckedChanged.
            UpdateControls();
        }

        public override bool OnLeaveWizardPage()
        {
            // With no radio checked this returns false. Otherwise the checked type's path is
            // resolved, may be reapplied, and is reconnected before leaving is allowed.
            var ok = false;
            if (_rdOleDb.Checked)
            {
                ok = ValidateUdlFilePath();
            }
            else if (_rdSQLite.Checked)
            {
                ok = ValidateSQLiteFilePath();
            }
            return ok;
        }
         
        /// <summary>
        /// Initialized the dependent controls dictionary.
        /// When we select a radio button we want to enable that radio's relative controls.
        /// </summary>
        private void InitDependentControls()
        {
            // Building only on the first call keeps the map keyed to the same radio instances.
            if (_radioDependentControls != null && _radioDependentControls.Count > 0)
            {
                return;
            }

            var oleDbControls = new List<Control>
            {
                _txtUdl,
                _btnUdlBrowse,
                _btnUdlNew,
                _btnUdlEdit
            };

            var sqLiteControls = new List<Control>
            {
                _txtSQLite,
                _btnSQLiteBrowse,
            };

            _radioDependentControls = new Dictionary<RadioButton, List<Control>>
            {
                { _rdOleDb, oleDbControls },
                { _rdSQLite, sqLiteControls },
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
            // The localized word is joined with a fixed example path that uses the [PP] variable.
            _exampleLbl.Text = PlantToolsResources.Example + ": [PP]\\ProcessPower.dcf";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateControls()
        {
            // Chained assignment gives the radio's Checked and the text box's Enabled the same
            // comparison result. A type that is neither OleDb nor SqLite leaves both radios
            // unchecked and both boxes disabled.
            _rdOleDb.Checked = _txtUdl.Enabled = LinkConfig.DataSource.DataSourceType == DataSourceType.OleDb;
            _rdSQLite.Checked = _txtSQLite.Enabled = LinkConfig.DataSource.DataSourceType == DataSourceType.SqLite;

            if (_txtUdl.Enabled)
            {
                // The box shows DataSourceFileName while its tooltip shows
                // DataSourceFileNameInternal. These are separate LinkConfig properties and can
                // differ.
                _txtUdl.Text = LinkConfig.DataSource.DataSourceFileName;
                _toolTip.SetToolTip(_txtUdl, LinkConfig.DataSource.DataSourceFileNameInternal);
            }

            if (_txtSQLite.Enabled)
            {
                _txtSQLite.Text = LinkConfig.DataSource.DataSourceFileName;
                _toolTip.SetToolTip(_txtSQLite, LinkConfig.DataSource.DataSourceFileNameInternal);
            }

            // Edit works only on a UDL path, so it needs the UDL box enabled and non-empty.
            _btnUdlEdit.Enabled = _txtUdl.Enabled && !string.IsNullOrEmpty(_txtUdl.Text);
        }

        private void UpdateLinkConfig()
        {
            // Anything other than OleDb being checked is written as SqLite, including a moment
            // when neither radio is checked.
            var dsType = _rdOleDb.Checked ? DataSourceType.OleDb : DataSourceType.SqLite;
            LinkConfig.DataSource.DataSourceType = dsType;
        }

        private bool IsDataSourceValid()
        {
            // Both a non-empty display name and an existing internal file are required before the
            // connection is checked. A null ExternalDataSource counts as not connected.
            if (string.IsNullOrEmpty(LinkConfig.DataSource.DataSourceFileName) || File.Exists(LinkConfig.DataSource.DataSourceFileNameInternal) == false)
                return false;

            return Wizard.ExternalDataSource?.IsConnected ?? false;
        }

        private void TryConnect()
        {
            try
            {
                // The finally restores the cursor even when Connect throws. In that case the
                // completed event below is skipped and the exception reaches the caller's catch.
                Cursor.Current = Cursors.WaitCursor;
                Wizard.ExternalDataSource?.Connect();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            RaiseCompletedStatusChangedEvent();
        }

        private void InitialLinkConfigSetup(string fileName, DataSourceType dsType, string varFilePath = null)
        {
            // Clearing the internal name and raising the event first makes listeners see the page
            // as incomplete, because File.Exists(null) is false. The new path is set afterwards
            // without another event, so callers follow with TryConnect.
            LinkConfig.DataSource.DataSourceFileNameInternal = null;
            RaiseCompletedStatusChangedEvent();

            LinkConfig.DataSource.DataSourceFileNameInternal = fileName;
            LinkConfig.DataSource.DataSourceType = dsType;
        }

        private bool SetPathVariables()
        {

            try
            {
                // Expands variables such as [PP] in the typed path, as the Variables labels
                // describe. A failure shows the message and stops validation.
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
            _dataSourcePath = _txtSQLite.Text;
            // Only the DataSourceType of this configuration is read by ValidateFilePath.
            var conf = new OpenFileDialogConfiguration("SQLite", "SQLite", "SQLite", DataSourceType.SqLite);
            return ValidateFilePath(conf, _txtSQLite.Text);
        }

        private bool ValidateUdlFilePath()
        {
            _dataSourcePath = _txtUdl.Text;
            var conf = new OpenFileDialogConfiguration("Udl", "udl", "UDL", DataSourceType.OleDb);
            return ValidateFilePath(conf, _txtUdl.Text);
        }

        private bool ValidateFilePath(OpenFileDialogConfiguration conf, string filePath)
        {
            if (!SetPathVariables()) return false;

            var ok = false;
            try
            {
                // The current name and the resolved path are compared case-insensitively. If they
                // differ, the config is reset to the resolved path and reconnected. If they match,
                // the source is reconnected and the unresolved text is kept as the internal name.
                // Example: typed "[PP]\a.udl" resolves to "C:\P\a.udl"; if the stored name is
                // "c:\p\a.udl", the internal name becomes "[PP]\a.udl".
                if (string.Compare(LinkConfig.DataSource.DataSourceFileName, _dataSourcePath, true) != 0)
                {
                    InitialLinkConfigSetup(_dataSourcePath, conf.DataSourceType, filePath);
                    TryConnect();
                    ok = true;
                }
                else
                {
                    TryConnect();
                    LinkConfig.DataSource.DataSourceFileNameInternal = filePath;
                    ok = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from setup or Connect is shown and keeps the user on the page.
                ShowError(ex);
                ok = false;
            }
            return ok;
        }

        private void OnBtnUdlNew_Click(object sender, EventArgs e)
        {
            // CheckFileExists is false so the user can name a UDL file that does not exist yet.
            var dialog = new SaveFileDialog
            {
                Filter = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Filter, "Udl", "udl"),
                FilterIndex = 1,
                RestoreDirectory = true,
                CheckFileExists = false,
                Title = PlantToolsResources.ExternalDataSource_UdlFileSaveDialog_Title
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The config points at the file before it exists. SaveFileDialog.OpenFile then
                    // creates the file, or truncates an existing one, so an empty UDL is on disk
                    // before Fire receives its name.
                    InitialLinkConfigSetup(dialog.FileName, DataSourceType.OleDb);
                    dialog.OpenFile().Close();
                    var invokeUdlProperties = InvokeUdlProperties.Instance;
                    invokeUdlProperties.Fire(dialog.FileName);
                    TryConnect();
                }
                catch (Exception exp)
                {
                    ShowError(exp);
                }
                finally
                {
                    // UpdateControls reloads the page from LinkConfig whether the connect
                    // succeeded or failed.
                    Cursor.Current = Cursors.Default;
                    UpdateControls();
                }
            }
        }

        private void OnBtnUdlEdit_Click(object sender, EventArgs e)
        {
            // Resolves the UDL box text and also overwrites _dataSourcePath with it.
            var udlFile = _dataSourcePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
            var datasource = "";
            var checkoutSelf = false;
            var utils = SettingsManager.Instance.CollaborationUtils;
            // Without collaboration utilities, Edit does nothing, even in a project that is not
            // collaborative.
            if (utils == null)
                return;
            if (utils.IsCollaborationProject())
            {
                SplashScreenManager.ShowForm(this, typeof(WaitFormDlg), true, true);
                var ssm = SplashScreenManager.Default;
                ssm.SetWaitFormLocation(Bounds);
                ssm.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                ssm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                try
                {
                    // Returning here still closes the wait form through the finally. checkoutSelf
                    // is set only after the UDL itself is checked out.
                    if (!TryCheckOut(utils, udlFile))
                        return;

                    checkoutSelf = true;

                    // Reads the data file path named inside the UDL. If its checkout fails, the
                    // handler returns without editing and without checking the UDL back in.
                    datasource = new UdlHelper(udlFile, new PathVariables()).FullDataSourcePath;
                    if (!TryCheckOut(utils, datasource))
                        return;
                }
                finally
                {
                    SplashScreenManager.CloseForm(false);
                }
            }

            var invokeUdlProperties = InvokeUdlProperties.Instance;
            invokeUdlProperties.Fire(udlFile);

            // Check-in runs only when this handler did the checkout.
            if (utils.IsCollaborationProject() && checkoutSelf)
            {
                try
                {
                    SplashScreenManager.ShowForm(ParentForm, typeof(WaitFormDlg), true, true);
                    var ssm = SplashScreenManager.Default;
                    ssm.SetWaitFormLocation(ParentForm);
                    ssm.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                    ssm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingIn);
                    utils.CheckIn(udlFile);
                    utils.CheckIn(datasource);

                    // The UDL is read again after editing, so a data source path changed in the
                    // editor is handled. That file is checked in if it is already on the server,
                    // or created and added otherwise.
                    var udlDirectory = new UdlHelper(udlFile, new PathVariables()).FullDataSourcePath;
                    if (string.IsNullOrEmpty(udlDirectory) || !File.Exists(udlDirectory)) return;

                    if (utils.ExistsInMisc(udlDirectory))
                    {
                        utils.CheckIn(udlDirectory);
                    }
                    else
                    {
                        utils.CreateProjectFile(udlDirectory);
                        utils.AddFileToServer(udlDirectory, false);
                    }
                }
                finally
                {
                    SplashScreenManager.CloseForm(false);
                }
            }
        }

        private bool TryCheckOut(ICollaborationUtils utils, string filePath)
        {
            // Returns false for an empty path or a refused checkout. It returns true when nothing
            // needs checking out: outside a collaboration project, for a file not in Misc, for a
            // file already checked out by this user, or after a successful checkout. A refusal
            // shows who holds the file.
            if (string.IsNullOrEmpty(filePath))
                return false;
            if (!utils.IsCollaborationProject())
                return true;
            if (!utils.ExistsInMisc(filePath))
                return true;
            if (utils.IsFileCheckedOutByMe(filePath))
                return true;
            if (utils.AvailableForCheckOut(filePath))
            {
                utils.CheckOut(filePath);
                Log.Info($"File <{filePath}> checked out");
                return true;
            }
            var checkedOutBy = utils.GetCheckedOutByUser(filePath);
            utils.ShowCannotCheckOutDialog(filePath, checkedOutBy);
            return false;
        }

        private void OnBrowseBtnUdl_Click(object sender, EventArgs e)
        {
            var conf = new OpenFileDialogConfiguration("Udl", "udl", "UDL", DataSourceType.OleDb);
            OnBrowseFile(conf);
        }

        private void OnBrowseBtnSQLite_Click(object sender, EventArgs e)
        {
            // The ";*.db" suffix goes through the same filter format as the UDL case.
            var conf = new OpenFileDialogConfiguration("SQLite;*.db", "SQLite;*.db", "SQLite;*.db", DataSourceType.SqLite);
            OnBrowseFile(conf);
        }

        private void OnBrowseFile(OpenFileDialogConfiguration conf)
        {
            var dialog = new OpenFileDialog
            {
                Filter = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Filter, conf.FileType, conf.FileExtension),
                FilterIndex = 1,
                Multiselect = false,
                CheckFileExists = true,
                Title = string.Format(PlantToolsResources.ExternalDataSource_FileDialog_Title, conf.DialogTitle),
            };

            // The dialog starts at the resolved path from the matching text box. An empty or
            // whitespace result falls back to RestoreDirectory.
            string fullPath = null;
            if (conf.DataSourceType == DataSourceType.OleDb)
            {
                fullPath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
            }
            else if (conf.DataSourceType == DataSourceType.SqLite)
            {
                fullPath = PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
            }

            if (string.IsNullOrWhiteSpace(fullPath))
            {
                dialog.RestoreDirectory = true;
            }
            else
            {
                dialog.InitialDirectory = Path.GetDirectoryName(fullPath);
                dialog.FileName = Path.GetFileName(fullPath);
            }

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The dialog path is stored as picked, without path variables.
                    InitialLinkConfigSetup(dialog.FileName, conf.DataSourceType);
                    TryConnect();
                }
                catch (Exception exp)
                {
                    ShowError(exp);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    UpdateControls();
                }
            }
        }

        private void OnRadio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();
            // Every radio's controls follow that radio's own Checked state, so only the checked
            // radio's group stays enabled. Both radios run this handler.
            foreach (var radio in _radioDependentControls.Keys)
            {
                foreach (var control in _radioDependentControls[radio])
                {
                    control.Enabled = radio.Checked;
                }
            }
        }
        
        private void OnTxtUdl_Enter(object sender, EventArgs e)
        {
            // Entering either text box raises the completed-status event again.
            RaiseCompletedStatusChangedEvent();
        }

        private void OnTxtSQLite_Enter(object sender, EventArgs e)
        {
            RaiseCompletedStatusChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and attaches the Click and Enter handlers. CheckedChanged is
        /// attached later in AssignRadioEvents. Rows run as follows: the UDL radio, then its
        /// buttons, then its text box; the SQLite radio, then its browse button at row 5 and its
        /// text box at row 6; the variables group starts at row 7.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _rdOleDb = new RadioButton();
            _txtUdl = new TextBox();
            _btnUdlBrowse = new SimpleButton();
            _rdSQLite = new RadioButton();
            _txtSQLite = new TextBox();
            _btnSQLiteBrowse = new SimpleButton();
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _variablesGroupBox = new GroupBox();
            _exampleLbl = new Label();
            _projectNameLbl = new Label();
            _pnVariableLbl = new Label();
            _projectPathLbl = new Label();
            _ppVariableLbl = new Label();
            _btnUdlNew = new SimpleButton();
            _btnUdlEdit = new SimpleButton();
            _toolTip = new ToolTip(components);
            _tableLayoutPanel.SuspendLayout();
            _variablesGroupBox.SuspendLayout();
            SuspendLayout();
            //
            // _rdOleDb
            //
            _rdOleDb.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_rdOleDb, 3);
            _rdOleDb.Dock = DockStyle.Fill;
            _rdOleDb.Location = new Point(13, 13);
            _rdOleDb.Name = "_rdOleDb";
            _rdOleDb.Size = new Size(356, 17);
            _rdOleDb.TabIndex = 0;
            _rdOleDb.TabStop = true;
            _rdOleDb.Text = "OleDb data source (UDL):";
            //
            // _txtUdl
            //
            _txtUdl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _tableLayoutPanel.SetColumnSpan(_txtUdl, 3);
            _txtUdl.Location = new Point(13, 67);
            _txtUdl.Name = "_txtUdl";
            _txtUdl.Size = new Size(356, 21);
            _txtUdl.TabIndex = 1;
            _txtUdl.Enter += OnTxtUdl_Enter;
            //
            // _btnUdlBrowse
            //
            _btnUdlBrowse.Location = new Point(13, 36);
            _btnUdlBrowse.Name = "_btnUdlBrowse";
            _btnUdlBrowse.Size = new Size(82, 25);
            _btnUdlBrowse.TabIndex = 2;
            _btnUdlBrowse.Text = "...";
            _btnUdlBrowse.Click += OnBrowseBtnUdl_Click;
            //
            // _rdSQLite
            //
            _rdSQLite.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_rdSQLite, 3);
            _rdSQLite.Dock = DockStyle.Fill;
            _rdSQLite.Location = new Point(13, 94);
            _rdSQLite.Name = "_rdSQLite";
            _rdSQLite.Size = new Size(356, 18);
            _rdSQLite.TabIndex = 4;
            _rdSQLite.TabStop = true;
            _rdSQLite.Text = "SQLite data source:";
            //
            // _txtSQLite
            //
            _txtSQLite.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _tableLayoutPanel.SetColumnSpan(_txtSQLite, 3);
            _txtSQLite.Location = new Point(13, 146);
            _txtSQLite.Margin = new Padding(3, 0, 0, 0);
            _txtSQLite.Name = "_txtSQLite";
            _txtSQLite.Size = new Size(359, 21);
            _txtSQLite.TabIndex = 5;
            _txtSQLite.Enter += OnTxtSQLite_Enter;
            //
            // _btnSQLiteBrowse
            //
            _btnSQLiteBrowse.Location = new Point(13, 118);
            _btnSQLiteBrowse.Name = "_btnSQLiteBrowse";
            _btnSQLiteBrowse.Size = new Size(82, 25);
            _btnSQLiteBrowse.TabIndex = 6;
            _btnSQLiteBrowse.Text = "...";
            _btnSQLiteBrowse.Click += OnBrowseBtnSQLite_Click;
            //
            // _tableLayoutPanel
            //
            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_variablesGroupBox, 0, 7);
            _tableLayoutPanel.Controls.Add(_rdOleDb, 0, 0);
            _tableLayoutPanel.Controls.Add(_btnUdlBrowse, 0, 1);
            _tableLayoutPanel.Controls.Add(_txtSQLite, 0, 6);
            _tableLayoutPanel.Controls.Add(_btnSQLiteBrowse, 0, 5);
            _tableLayoutPanel.Controls.Add(_txtUdl, 0, 2);
            _tableLayoutPanel.Controls.Add(_btnUdlNew, 1, 1);
            _tableLayoutPanel.Controls.Add(_btnUdlEdit, 2, 1);
            _tableLayoutPanel.Controls.Add(_rdSQLite, 0, 3);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 9;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 44F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 8F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new Size(382, 229);
            _tableLayoutPanel.TabIndex = 0;
            //
            // _variablesGroupBox
            //
            _variablesGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _tableLayoutPanel.SetColumnSpan(_variablesGroupBox, 4);
            _variablesGroupBox.Controls.Add(_exampleLbl);
            _variablesGroupBox.Controls.Add(_projectNameLbl);
            _variablesGroupBox.Controls.Add(_pnVariableLbl);
            _variablesGroupBox.Controls.Add(_projectPathLbl);
            _variablesGroupBox.Controls.Add(_ppVariableLbl);
            _variablesGroupBox.Location = new Point(13, 170);
            _variablesGroupBox.Name = "_variablesGroupBox";
            _tableLayoutPanel.SetRowSpan(_variablesGroupBox, 3);
            _variablesGroupBox.Size = new Size(356, 46);
            _variablesGroupBox.TabIndex = 10;
            _variablesGroupBox.TabStop = false;
            _variablesGroupBox.Text = "Variables";
            //
            // _exampleLbl
            //
            _exampleLbl.AutoSize = true;
            _exampleLbl.Location = new Point(5, 50);
            _exampleLbl.Name = "_exampleLbl";
            _exampleLbl.Size = new Size(164, 13);
            _exampleLbl.TabIndex = 4;
            _exampleLbl.Text = "Example: [PP]\\ProcessPower.dcf";
            //
            // _projectNameLbl
            //
            _projectNameLbl.AutoSize = true;
            _projectNameLbl.Location = new Point(44, 34);
            _projectNameLbl.Name = "_projectNameLbl";
            _projectNameLbl.Size = new Size(71, 13);
            _projectNameLbl.TabIndex = 3;
            _projectNameLbl.Text = "Project Name";
            //
            // _pnVariableLbl
            //
            _pnVariableLbl.AutoSize = true;
            _pnVariableLbl.Location = new Point(5, 34);
            _pnVariableLbl.Name = "_pnVariableLbl";
            _pnVariableLbl.Size = new Size(39, 13);
            _pnVariableLbl.TabIndex = 2;
            _pnVariableLbl.Text = "[PN] =";
            //
            // _projectPathLbl
            //
            _projectPathLbl.AutoSize = true;
            _projectPathLbl.Location = new Point(44, 17);
            _projectPathLbl.Name = "_projectPathLbl";
            _projectPathLbl.Size = new Size(66, 13);
            _projectPathLbl.TabIndex = 1;
            _projectPathLbl.Text = "Project Path";
            //
            // _ppVariableLbl
            //
            _ppVariableLbl.AutoSize = true;
            _ppVariableLbl.Location = new Point(5, 17);
            _ppVariableLbl.Name = "_ppVariableLbl";
            _ppVariableLbl.Size = new Size(38, 13);
            _ppVariableLbl.TabIndex = 0;
            _ppVariableLbl.Text = "[PP] =";
            //
            // _btnUdlNew
            //
            _btnUdlNew.Location = new Point(101, 36);
            _btnUdlNew.Name = "_btnUdlNew";
            _btnUdlNew.Size = new Size(82, 25);
            _btnUdlNew.TabIndex = 7;
            _btnUdlNew.Text = "New";
            _btnUdlNew.Click += OnBtnUdlNew_Click;
            //
            // _btnUdlEdit
            //
            _btnUdlEdit.Location = new Point(189, 36);
            _btnUdlEdit.Name = "_btnUdlEdit";
            _btnUdlEdit.Size = new Size(62, 25);
            _btnUdlEdit.TabIndex = 8;
            _btnUdlEdit.Text = "Edit";
            _btnUdlEdit.Click += OnBtnUdlEdit_Click;
            //
            // DataSourceWizardPage
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "DataSourceWizardPage";
            Size = new Size(382, 229);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _variablesGroupBox.ResumeLayout(false);
            _variablesGroupBox.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Groups file type, extension, dialog title and data source type. OnBrowseFile reads all
        /// four, while validation reads only the type.
        /// </summary>
        private class OpenFileDialogConfiguration
        {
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
    }
}
