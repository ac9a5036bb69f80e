using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
	internal class WizardPage02_DataSource : LinkConfigWizardPage
	{
		#region Members
		private static ILog Log
		{
			get
			{
				return LogHelper.Log();
			}
		}
		private Dictionary<RadioButton, List<Control>> _radioDependentControls;

		private string _dataSourcePath;
		private System.ComponentModel.IContainer components = null;
		private RadioButton _rdOleDb;
		private TextBox _txtUdl;
		private DevExpress.XtraEditors.SimpleButton _btnUdlBrowse;
		private RadioButton _rdSQLite;
		private TextBox _txtSQLite;
		private DevExpress.XtraEditors.SimpleButton _btnSQLiteBrowse;
		private DBufferedTableLayoutPanel _tableLayoutPanel;
		private DevExpress.XtraEditors.SimpleButton _btnUdlNew;
		private DevExpress.XtraEditors.SimpleButton _btnUdlEdit;
		private GroupBox _variablesGroupBox;
		private Label _projectPathLbl;
		private Label _projectNameLbl;
		private Label _exampleLbl;
		private ErrorProvider _errorProvider;
		private ToolTip _toolTip;

		private Label _sharedCatalogLbl;
		private Label _applicationDataLbl;
		#endregion Members

		#region Constructor/Dispose
		public WizardPage02_DataSource(LinkConfigWizard wizard) : base(wizard)
		{
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			InitializeComponent();

			this.ApplySkinColors();

			Localize();

			InitDependentControls();

			AssignRadioEvents();

			ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Constructor/Dispose

		#region Properties
		public override bool IsCompleted
		{
			get
			{
				return IsDataSourceValid();
			}
		}

		public override string PageName
		{
			get
			{
				return PlantToolResources.Resources.PlantToolsResources.DataSourcePage_Title;
			}
		}

		public override string PageDescription
		{
			get
			{
				return PlantToolResources.Resources.PlantToolsResources.DataSourcePage_Description;
			}
		}

		public override string PageTitle
		{
			get
			{
				return string.Format("{0} ({1})", Wizard.WizardName, PlantToolResources.Resources.PlantToolsResources.SpecDriven);
			}
		}
		#endregion Properties

		#region Methods
		public override void OnEnterWizardPage()
		{
			UpdateControls();
		}

		public override bool OnLeaveWizardPage()
		{
			if (_rdSQLite.Checked == true)
			{
				ValidateInput(_txtUdl, DataSourceType.SQLite);
			}
			else
			{
				ValidateInput(_txtSQLite, DataSourceType.OleDb);
			}
			return ValidateSQLiteFilePath();
		}

		private void InitDependentControls()
		{
			if (_radioDependentControls != null && _radioDependentControls.Count > 0)
			{
				return;
			}

			List<Control> udlNone = new List<Control>()
			{
				_txtUdl, _btnUdlBrowse, _btnUdlNew, _btnUdlEdit
			};

			List<Control> sqlite = new List<Control>()
			{
				_txtSQLite,
				_btnSQLiteBrowse
			};

			// init the private variable
			_radioDependentControls = new Dictionary<RadioButton, List<Control>>()
			{
				{ _rdOleDb, udlNone },
				{ _rdSQLite, sqlite }
			};
		}

		private void AssignRadioEvents()
		{
			_rdSQLite.CheckedChanged += OnRadio_CheckedChanged;
		}

		private void Localize()
		{
			#region Localize "fixed" controls
			_rdOleDb.Text = PlantToolResources.Resources.PlantToolsResources.DataSourcePage_ExternalDataSourceUdl;
			_rdSQLite.Text = PlantToolResources.Resources.PlantToolsResources.SpecTemplate;

			_btnSQLiteBrowse.Text = PlantToolResources.Resources.PlantToolsResources.DataSourcePage_Browse;
			_btnUdlBrowse.Text = PlantToolResources.Resources.PlantToolsResources.DataSourcePage_Browse;
			_btnUdlEdit.Text = PlantToolResources.Resources.PlantToolsResources.DataSourcePage_Edit;
			_btnUdlNew.Text = PlantToolResources.Resources.PlantToolsResources.DataSourcePage_New;
			#endregion

			_variablesGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.Variables;
			_projectPathLbl.Text = PlantToolResources.Resources.PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path;
			_projectNameLbl.Text = PlantToolResources.Resources.PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name;
			_applicationDataLbl.Text = PlantToolResources.Resources.PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_AppData;
			_sharedCatalogLbl.Text = PlantToolResources.Resources.PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_SharedCatalogFolder;
			_exampleLbl.Text = PlantToolResources.Resources.PlantToolsResources.Example + ": [PP]\\ProcessPower.dcf";
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		/// <summary>
		/// Updates the controls on the UI from the Properties
		/// </summary>
		/// <remarks>
		/// Takes the variables and matches them to the corresponding variables in the UI
		/// </remarks>
		private void UpdateControls()
		{
			_rdSQLite.Checked = _txtSQLite.Enabled = (SpecDrivenConfig.DataSourceSettings.DataSourceType == DataSourceType.SQLite);
			if (_rdSQLite.Checked == true)
			{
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

			_btnUdlEdit.Enabled = _txtUdl.Enabled && !string.IsNullOrEmpty(_txtUdl.Text);
		}

		/// <summary>
		/// Sets the data source type of the configuration to the spec template
		/// </summary>
		private void UpdateLinkConfig()
		{
			DataSourceType dataSourceType = DataSourceType.SQLite;

			SpecDrivenConfig.DataSourceSettings.DataSourceType = dataSourceType;
		}

		private bool IsDataSourceValid()
		{
			if (string.IsNullOrEmpty(SpecDrivenConfig.DataSourceSettings.DataSourceFileName) ||
				!System.IO.File.Exists(SpecDrivenConfig.DataSourceSettings.DataSourceFileName))
			{
				return false;
			}

			ExternalDataSource eds = Wizard.ExternalDataSource;
			if (eds == null)
			{
				return false;
			}

			return eds.IsConnected;
		}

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

		/// <summary>
		/// Performs basic properties setup, that are not user configurable
		/// </summary>
		/// <param name="fileName">the file name of the data source</param>
		/// <param name="dsType">the type of the data source</param>
		private void InitialLinkConfigSetup(string fileName, DataSourceType dsType, string varFilePath = "")
		{
			SpecDrivenConfig.DataSourceSettings.DataSourceFileName = string.Empty;
			RaiseCompletedStatusChangedEvent();

			SpecDrivenConfig.DataSourceSettings.DataSourceFileName = fileName;
			SpecDrivenConfig.DataSourceSettings.DataSourceType = dsType;
		}

		private bool SetPathVariables()
		{
			try
			{
				bool variableChanged = false;
				string temp = null;
				PlantProjectConfig.Utilities.PathVariablesUtilities.SetFileNameFormats(_dataSourcePath, true,
						ref temp, ref _dataSourcePath, ref variableChanged);
			}
			catch (Exception exc)
			{
				ShowError(exc.Message);
				return false;
			}

			return true;
		}

		private bool ValidateSQLiteFilePath()
		{
			_dataSourcePath = _txtSQLite.Text;
			OpenFileDialogConfiguration item = new OpenFileDialogConfiguration("pspc", "pspc", "PSPC", DataSourceType.SQLite);
			return ValidateFilePath(item, PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text));
		}

		private bool ValidateFilePath(OpenFileDialogConfiguration conf, string filePath)
		{
			_errorProvider.SetError(_txtUdl, string.Empty);
			_errorProvider.SetError(_txtSQLite, string.Empty);

			if (SetPathVariables())
			{
				bool isValid = false;
				if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
				{
					try
					{
						if (string.Compare(SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal, filePath, true) != 0)
						{
							InitialLinkConfigSetup(_dataSourcePath, conf.DataSourceType, filePath);
							TryConnect();
							isValid = true;
						}
						else
						{
							TryConnect();
							SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal = filePath;
							isValid = true;
						}
					}
					catch (Exception ex)
					{
						ShowError(ex);
						isValid = false;
					}
					UpdateControls();
				}
				else if (!string.IsNullOrEmpty(filePath) && !System.IO.File.Exists(filePath))
				{
					isValid = false;
					// no tests are performed - the file does not exist
					System.IO.FileNotFoundException fnf = new System.IO.FileNotFoundException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FileNotFound,
						filePath), filePath);
					if (conf.DataSourceType == DataSourceType.OleDb)
					{
						_errorProvider.SetError(_txtUdl, fnf.Message);
					}
					else if (conf.DataSourceType == DataSourceType.SQLite)
					{
						_errorProvider.SetError(_txtSQLite, fnf.Message);
					}
				}
				return isValid;
			}
			UpdateControls();
			return false;
		}

		private void OnBtnUdlNew_Click(object sender, EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = string.Format(PlantToolResources.Resources.PlantToolsResources.ExternalDataSource_FileDialog_Filter,
				"Udl", "udl");
			sfd.FilterIndex = 1;
			sfd.RestoreDirectory = true;
			sfd.CheckFileExists = false;
			sfd.Title = PlantToolResources.Resources.PlantToolsResources.ExternalDataSource_UdlFileSaveDialog_Title;

			if (sfd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					InitialLinkConfigSetup(sfd.FileName, DataSourceType.OleDb);
					sfd.OpenFile().Close();

					// invoke the file properties of the new udl
					PlantProjectSetup.ImportExport.InvokeUdlProperties.Instance.Fire(sfd.FileName);
					TryConnect();
				}
				catch (Exception exc)
				{
					ShowError(exc);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
					UpdateControls();
				}
			}
		}

		private void OnBtnUdlEdit_Click(object sender, EventArgs e)
		{
			PlantProjectSetup.ImportExport.InvokeUdlProperties.Instance.Fire(_txtUdl.Text);
		}

		private void OnBrowseBtnUdl_Click(object sender, EventArgs e)
		{
			OpenFileDialogConfiguration item = new OpenFileDialogConfiguration("Udl", "udl", "UDL",
				DataSourceType.OleDb);
			OnBrowseFile(item);
		}

		private void OnBrowseBtnSQLite_Click(object sender, EventArgs e)
		{
			OpenFileDialogConfiguration item = new OpenFileDialogConfiguration("pspc", "pspc", "pspc",
				DataSourceType.SQLite);
			OnBrowseFile(item);
		}

		private void OnBrowseFile(OpenFileDialogConfiguration conf)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = string.Format(PlantToolResources.Resources.PlantToolsResources.ExternalDataSource_FileDialog_Filter,
				conf.FileType, conf.FileExtension);
			ofd.FilterIndex = 1;
			ofd.Multiselect = false;
			ofd.CheckFileExists = true;
			ofd.Title = string.Format(PlantToolResources.Resources.PlantToolsResources.ExternalDataSource_FileDialog_Title,
				conf.DialogTitle);

			string initialDir = null;
			if (conf.DataSourceType == DataSourceType.OleDb)
			{
				initialDir = PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
			}
			else if (conf.DataSourceType == DataSourceType.SQLite)
			{
				initialDir = PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
			}

			if (string.IsNullOrWhiteSpace(initialDir))
			{
				ofd.RestoreDirectory = true;
			}
			else
			{
				ofd.InitialDirectory = System.IO.Path.GetDirectoryName(initialDir);
				ofd.FileName = System.IO.Path.GetFileName(initialDir);
			}
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					InitialLinkConfigSetup(ofd.FileName, conf.DataSourceType);
					TryConnect();
				}
				catch (Exception exc)
				{
					ShowError(exc);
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
			// Change the state of the dependent controls
			foreach (RadioButton rb in _radioDependentControls.Keys)
			{
				foreach (Control c in _radioDependentControls[rb])
				{
					c.Enabled = rb.Checked;
				}
			}
		}

		private void OnTxtUdl_Enter(object sender, EventArgs e)
		{
			RaiseCompletedStatusChangedEvent();
		}

		private void OnTxtSQLite_Enter(object sender, EventArgs e)
		{
			RaiseCompletedStatusChangedEvent();
		}

		private bool ValidateInput(TextBox textBox, DataSourceType dataSourceType)
		{
			string validatedPath = null;
			bool isSuccessfulProcess = true;

			if (dataSourceType == DataSourceType.OleDb)
			{
				validatedPath = PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtUdl.Text);
			}
			else if (dataSourceType == DataSourceType.SQLite)
			{
				validatedPath = PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(_txtSQLite.Text);
			}

			_errorProvider.SetError(_txtUdl, string.Empty);
			_errorProvider.SetError(_txtSQLite, string.Empty);

			if (!string.IsNullOrEmpty(validatedPath) && System.IO.File.Exists(validatedPath))
			{
				try
				{
					InitialLinkConfigSetup(validatedPath, dataSourceType);
					TryConnect();
				}
				catch (Exception exc)
				{
					isSuccessfulProcess = false;
					ShowError(exc);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
					UpdateControls();
					RaiseCompletedStatusChangedEvent();
				}
			}
			else if (!string.IsNullOrEmpty(validatedPath) && !System.IO.File.Exists(validatedPath))
			{
				// no tests are performed - the file does not exist
				System.IO.FileNotFoundException fnf = new System.IO.FileNotFoundException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FileNotFound,
					validatedPath), validatedPath);
				isSuccessfulProcess = false;
				if (dataSourceType == DataSourceType.OleDb)
				{
					_errorProvider.SetError(_txtUdl, fnf.Message);
				}
				else if (dataSourceType == DataSourceType.SQLite)
				{
					_errorProvider.SetError(_txtSQLite, fnf.Message);
				}
			}
			return isSuccessfulProcess;
		}

		private void OnTxtUdl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateInput(_txtSQLite, DataSourceType.SQLite);
		}

		private void OnTxtUdl_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
				this.Validate();
			}
		}

		private void OnTxtSQLite_Validating(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateInput(_txtSQLite, DataSourceType.SQLite);
		}

		private void OnxtSQLite_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
				this.Validate();
			}
		}

		#endregion Methods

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

		private class OpenFileDialogConfiguration
		{
			private static ILog Log
			{
				get
				{
					return LogHelper.Log();
				}
			}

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
