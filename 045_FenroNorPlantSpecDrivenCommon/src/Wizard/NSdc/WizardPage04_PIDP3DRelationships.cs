using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;

using DevExpress.XtraEditors;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
    /// <summary>
    /// Page used to enter the Map Between PID and P3D
    /// </summary>
    internal class WizardPage04_PIDP3DRelationships : LinkConfigWizardPage
    {
        #region [ NameConstants ]
        //DataTable column name constants
        private const string NameColumn = "Name";
        /// <summary>
        /// Both column names are also used as the data-binding member names, so they must match the
        /// columns added to each DataTable.
        /// </summary>
        private const string DisplayNameColumn = "DisplayName";
        #endregion
        #region [ Member Variables ]

        /// <summary>
        /// field used to supress any inadvertent updating that may happen
        /// </summary>
        bool _updating = false;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _pidPnPID_PropLbl;
        private Label _pid3DMapLbl;
        private ComboBox _pid_pnpid_propCombo;
        private DataGridView _mapDgv;
        private ErrorProvider _errorProvider;
        private SimpleButton _deletePnPIDPropBtn;
        private DataGridViewComboBoxColumn _pidPropertyGridColumn;
        private DataGridViewComboBoxColumn _p3dPropertyGridColumn;
        private DataGridViewCheckBoxColumn _mapGridColumn;
        private DataGridViewCheckBoxColumn _useForInconsistencyGridColumn;
        private DataGridViewComboBoxColumn _updateTypeGridColumn;

        #endregion

        #region [ Properties ]

        /// <summary>
        ///  Get or sets the log
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        #endregion

        #region [ Constructors/Destructors ]

        /// <summary>
        /// Default constructor
        /// </summary>
        public WizardPage04_PIDP3DRelationships()
        {
            //because we are responding to translation language switching
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler before adding it keeps one subscription even if it was already
            // attached, so Localize never runs twice for one language change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            SetVisualStyle();
        }

        /// <summary>
        /// This overloaded constructor takes the wizard in question and casts it appropriately so that we have one object of references instead of three.
        /// </summary>
        /// <param name="wizard"></param>
        public WizardPage04_PIDP3DRelationships(LinkConfigWizard wizard) : base(wizard)
        {
            //Notes: the base class will initialize the Wizard Property
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            SetVisualStyle();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region [ ISpecDrivenLinkConfigWizardPage Members ]

        /// <summary>
        /// Gets a string that signifies the name of this page as shown in under the wizard title, during the defining stage
        /// </summary>
        public override string PageName { get { return PlantToolsResources.PIDP3DRelationship_PageName; } }

        /// <summary>
        /// Gets a string that signifies the description of this page, during the defining stage
        /// </summary>
        public override string PageDescription {  get { return PlantToolsResources.PIDP3DRelationship_Desc; } }

        /// <summary>
        /// Gets a string that signifies the title of this page, during the defining stage
        /// </summary>
        public override string PageTitle { get { return Wizard.WizardName + " (" + PlantToolsResources.NonSpecDriven + ")"; } }

        /// <summary>
        /// IsCompleted property
        /// A page is set as completed when the P&ID PnPID property has been defined
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                // Completion depends only on the ID property being set. An empty mapping grid
                // still counts as complete.
                bool pid_pnpID = string.IsNullOrEmpty(NonSpecDrivenConfig.P3D_PIDPnPIDProperty);
                return !pid_pnpID;
            }
        }

        /// <summary>
        /// The event that the Wizard will respond to, when we click the next button
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // The ID combo stays usable on every entry; only the grid and delete button depend on
            // whether a selection shows.
            _pid_pnpid_propCombo.Enabled = true;

            //if empty is selected, disable the map datagridview
            if (!String.IsNullOrEmpty(_pid_pnpid_propCombo.SelectedText))
            {
                _mapDgv.Enabled = true;
                _deletePnPIDPropBtn.Enabled = true;
            }
            else
            {
                _mapDgv.Enabled = false;
                _deletePnPIDPropBtn.Enabled = false;
            }
            // Order matters. The combo and column sources must be bound before UpdateControls
            // writes the saved values into them. PopulateP3DClassProperties also clears the
            // combo's selection, and UpdateControls then restores the saved one.
            PopulateP3DClassProperties();
            PopulateDataGrid();
            UpdateControls();
            // Lets the wizard re-read IsCompleted once the page has been refilled from the saved
            // configuration.
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// The event that the Wizard will respond to, when we click the previous button
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            Log.Debug("OnLeaveWizardPage");
            // Rebuilds the mapping list from the grid so edits not yet written by a cell or row
            // event are kept.
            AddGridValuetoLinkConfig();
            return true;
        }
        #endregion

        #region [ Methods ]
        private void SetVisualStyle()
        {
            _deletePnPIDPropBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, System.Drawing.Color.White);

        }

        /// <summary>
        /// Shows a Question/Information message, expecting Yes/No Answers in response
        /// </summary>
        /// <param name="msg">String representing information</param>
        /// <returns>User selection</returns>
        private DialogResult ShowYNQuestion(string msg)
        {
            return GenericDialog.ShowYNQuestion(823, this, PlantToolsResources.LinkConfigurations, msg);
        }

        /// <summary>
        /// Localize control text
        /// </summary>
        public void Localize()
        {
            _useForInconsistencyGridColumn.HeaderText = PlantToolsResources.PIDuseForInconsistencyGridHeader;
            _pidPropertyGridColumn.HeaderText = PlantToolsResources.PIDPropertyGridHeader;
            _p3dPropertyGridColumn.HeaderText = PlantToolsResources.P3DPropertyGridHeader;
            _mapGridColumn.HeaderText = PlantToolsResources.PIDMapGridHeader;
            _updateTypeGridColumn.HeaderText = PlantToolsResources.PIDUpdateTypeGridHeader;
            _pid3DMapLbl.Text = PlantToolsResources.PIDP3D_MappingDGVLbl;
            _pidPnPID_PropLbl.Text = PlantToolsResources.PIDPnPID_Property;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// This method will populate the data grid, which is the main working table
        /// within this page.
        /// </summary>
        private void PopulateDataGrid()
        {
            //because we are going to be dynamically changing the contents of the datatable, we need to clear all the rows first (they are bound to the combobox)
            _mapDgv.Rows.Clear();
            // The column data sources are set before any rows are added, so restored cell values
            // can resolve against them.
            PopulateUpdateTypeColumn();
            PopulatePIDClassPropertiesColumn();
            PopulateP3DClassPropertiesColumn();
        }

        /// <summary>
        /// This method will populate the combo in this column with data from the P&ID project
        /// </summary>
        private void PopulatePIDClassPropertiesColumn()
        {
            //fills all of the property definitions of the specdriven report
            IClassDefinition reportClassDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(NonSpecDrivenConfig.PIDClassName);

            if (reportClassDef != null)
            {
                //populate the p&id datagriview combobox
                //create a datatable because the value and display
                //members are not the same and the combobox will error out if given a duplicate name. 
                DataTable dt = new DataTable();
                DataColumn dcName = new DataColumn(NameColumn);
                DataColumn dc = new DataColumn(DisplayNameColumn);
                dt.Columns.Add(dcName);
                dt.Columns.Add(dc);

                Dictionary<string, IClassPropertyDefinition> propDefs;
                foreach (KeyValuePair<string, string> propDef in SpecDrivenLinkConfiguration.GetAllProperties(reportClassDef, out propDefs, true))
                {
                    DataRow dr = dt.NewRow();
                    dr[NameColumn] = propDef.Key;
                    dr[DisplayNameColumn] = propDef.Value;
                    dt.Rows.Add(dr);
                }

                var dv = new DataView(dt);
                //here is where the column name matters,
                //this is how we sort it internally in datatable land.
                dv.Sort = DisplayNameColumn;

                // Cell values in this column are property names (ValueMember), not display names.
                // A stored value missing from this list raises DataError, which this page handles.
                _pidPropertyGridColumn.DataSource = dv;
                _pidPropertyGridColumn.ValueMember = NameColumn;
                _pidPropertyGridColumn.DisplayMember = DisplayNameColumn;
            }
        }

        /// <summary>
        /// This method will populate the combo in this column with data from the P3D project
        /// </summary>
        private void PopulateP3DClassPropertiesColumn()
        {
            // Without a piping project part the 3D column keeps no data source.
            if (Wizard.Project.PipingProjectPart == null)
                return;
            //fills all of the property definitions of the specdriven report
            IClassDefinition reportClassDef = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(NonSpecDrivenConfig.P3DClassName);

            if (reportClassDef != null)
            {
                //populate the p3d datagriview combobox
                //create a datatable because the value and display
                //members are not the same and the combobox will error out if given a duplicate name. 
                DataTable dt = new DataTable();
                DataColumn dcName = new DataColumn(NameColumn);
                DataColumn dc = new DataColumn(DisplayNameColumn);
                dt.Columns.Add(dcName);
                dt.Columns.Add(dc);

                Dictionary<string, IClassPropertyDefinition> propDefs;
                foreach (KeyValuePair<string, string> propDef in SpecDrivenLinkConfiguration.GetAllProperties(reportClassDef, out propDefs, true))
                {
                    DataRow dr = dt.NewRow();
                    dr[NameColumn] = propDef.Key;
                    dr[DisplayNameColumn] = propDef.Value;
                    dt.Rows.Add(dr);
                }

                var dv = new DataView(dt);
                //here is where the column name matters,
                //this is how we sort it internally in datatable land.
                dv.Sort = DisplayNameColumn;

                _p3dPropertyGridColumn.DataSource = dv;
                _p3dPropertyGridColumn.ValueMember = NameColumn;
                _p3dPropertyGridColumn.DisplayMember = DisplayNameColumn;
            }
        }

        /// <summary>
        /// This method will populate the combo in this column with enum specified from the SpecDrivenConfig.Enums namespace
        /// </summary>
        private void PopulateUpdateTypeColumn()
        {
            // Each choice must expose "Name" and "Value". AddGridRowLinkConfig casts the cell
            // value back to InconsistencyUpdateType, so Value must be that enum.
            _updateTypeGridColumn.DataSource = InconsistencyUpdateTypeChoice.GetChoices();
            _updateTypeGridColumn.DisplayMember = NameColumn;
            _updateTypeGridColumn.ValueMember = "Value";
        }

        /// <summary>
        /// This method will populate the combo to the left of the Delete button, with Properties
        /// from the P3D project
        /// </summary>
        private void PopulateP3DClassProperties()
        {
            // we do this because we don't want events to be triggered and we don't want to run more than once
            try
            {
                // Keeps SelectedIndexChanged from writing to the configuration while the combo is
                // rebound and its selection cleared.
                _updating = true;
                IClassDefinition reportClassDef = null;
                // Either level can be missing. The combo then keeps its old source and only its
                // selection is cleared.
                if (Wizard.Project.PipingProjectPart != null)
                    if (Wizard.Project.PipingProjectPart.Database != null)
                        reportClassDef = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(NonSpecDrivenConfig.P3DClassName);

                if (reportClassDef != null)
                {
                    //populate the PnPID property combobox
                    //create a datatable because the value and display
                    //members are not the same and the combobox will error out if given a duplicate name. 
                    DataTable dt = new DataTable();
                    DataColumn dcName = new DataColumn(NameColumn);
                    DataColumn dc = new DataColumn(DisplayNameColumn);
                    dt.Columns.Add(dcName);
                    dt.Columns.Add(dc);

                    Dictionary<string, IClassPropertyDefinition> propDefs;
                    foreach (KeyValuePair<string, string> propDef in SpecDrivenLinkConfiguration.GetAllProperties(reportClassDef, out propDefs, true))
                    {
                        DataRow dr = dt.NewRow();
                        dr[NameColumn] = propDef.Key;
                        dr[DisplayNameColumn] = propDef.Value;
                        dt.Rows.Add(dr);
                    }

                    var dv = new DataView(dt);
                    //here is where the column name matters,
                    //this is how we sort it internally in datatable land.
                    dv.Sort = DisplayNameColumn;

                    _pid_pnpid_propCombo.DataSource = dv;
                    _pid_pnpid_propCombo.ValueMember = NameColumn;
                    _pid_pnpid_propCombo.DisplayMember = DisplayNameColumn;
                }
                

                // Clears the selection left by binding, so nothing shows until UpdateControls
                // restores the saved value. Any exception here is ignored on purpose.
                try
                {
                    _pid_pnpid_propCombo.SelectedItem = null;
                }
                catch (Exception) { }

            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// This method will add the selected P&ID > P3D selected property to the Link Configuration file.
        /// </summary>
        private void AddPIDPnPIDPropertyToLinkConfig()
        {
            //only set it if there is actually a value to set it to.
            if (_pid_pnpid_propCombo.SelectedItem != null)
            {
                // With no selection the stored value is left as it was, not cleared.
                NonSpecDrivenConfig.P3D_PIDPnPIDProperty = _pid_pnpid_propCombo.SelectedValue as string;
            }
        }
        
        /// <summary>
        /// This method will iterate through all the rows of the datagridview to add the Link configurations.
        /// </summary>
        private void AddGridValuetoLinkConfig()
        {
            // The whole list is rebuilt from the grid each time. This drops rows the user deleted
            // and avoids adding the same pair twice.
            NonSpecDrivenConfig.PIDToP3DPropertiesMap.Clear();
            foreach (DataGridViewRow item in _mapDgv.Rows)
            {
                AddGridRowLinkConfig(item);
            }
        }

        /// <summary>
        /// This method will add the selected row from the P&ID > P3D datagridview .
        /// </summary>
        private void AddGridRowLinkConfig(DataGridViewRow row)
        {
            // Rows missing either property are skipped. This includes the grid's empty new-entry
            // row.
            if (row.Cells[_pidPropertyGridColumn.Name].Value == null || row.Cells[_p3dPropertyGridColumn.Name].Value == null)
                return;

            // The tag set in DefaultValuesNeeded or UpdateGrid is the PropertyPair itself. It is
            // updated in place and added back, so the list keeps the same objects across rebuilds.
            PropertyPair prop = row.Tag as PropertyPair;
            if (prop == null)
            {
                Log.Error("AddGridRowLinkConfig: - empty tag");
                return;
            }

            prop.PIDProperty = (string)row.Cells[_pidPropertyGridColumn.Name].Value;
            prop.P3DProperty = (string)row.Cells[_p3dPropertyGridColumn.Name].Value;
            // A null checkbox or update-type cell leaves the pair's current value unchanged.
            if (row.Cells[_mapGridColumn.Name].Value != null)
            {
                prop.MapProperty = (bool)row.Cells[_mapGridColumn.Name].Value;
            }
            if (row.Cells[_useForInconsistencyGridColumn.Name].Value != null)
            {
                prop.UseForInconsistencyCheck = (bool)row.Cells[_useForInconsistencyGridColumn.Name].Value;
            }
            if (row.Cells[_updateTypeGridColumn.Name].Value != null)
            {
                prop.InconsistencyUpdateType = (InconsistencyUpdateType)row.Cells[_updateTypeGridColumn.Name].Value;
            }
            NonSpecDrivenConfig.PIDToP3DPropertiesMap.Add(prop);
        }

        /// <summary>
        /// This method will update the grid from the data top to bottom
        /// </summary>
        private void UpdateGrid()
        {
            foreach (PropertyPair prop in NonSpecDrivenConfig.PIDToP3DPropertiesMap)
            {
                // Pairs missing either side are not shown. The next rebuild from the grid drops
                // them from the configuration.
                if (prop.PIDProperty != null && prop.P3DProperty != null)
                {
                    //Add a new row
                    DataGridViewRow row = _mapDgv.Rows[_mapDgv.Rows.Add()];
                    //associate the PropertyPair with the DataGridViewRow
                    row.Tag = prop;
                    //Make the left column the current column
                    row.Cells[_pidPropertyGridColumn.Name].Value = prop.PIDProperty.Trim();
                    //Make the right column the selected column
                    row.Cells[_p3dPropertyGridColumn.Name].Value = prop.P3DProperty.Trim();
                    //Make the Map column
                    row.Cells[_mapGridColumn.Name].Value = prop.MapProperty;
                    //Make the use for inconsistency column
                    row.Cells[_useForInconsistencyGridColumn.Name].Value = prop.UseForInconsistencyCheck;
                    //Make the update type column
                    row.Cells[_updateTypeGridColumn.Name].Value = prop.InconsistencyUpdateType;
                }
            }
        }

        /// <summary>
        /// This method will update all the iportant controls.
        /// It is fired on Enter of this page
        /// </summary>
        private void UpdateControls()
        {
            // we do this because we don't want events to be triggered and we don't want to run more than once
            try
            {
                // Suppresses the combo and grid change handlers while saved values are loaded, so
                // loading does not write back to the configuration.
                _updating = true;

                //Update the combo box to left of Delete button with loaded data
                if (NonSpecDrivenConfig.P3D_PIDPnPIDProperty != null)
                {
                    // Selects by value, so the saved text must equal a property name in the
                    // combo's source. Otherwise nothing is selected.
                    _pid_pnpid_propCombo.SelectedValue = NonSpecDrivenConfig.P3D_PIDPnPIDProperty;
                }

                // update the grid
                if (NonSpecDrivenConfig.PIDToP3DPropertiesMap != null)
                {
                    // UpdateGrid appends rows. PopulateDataGrid cleared the grid just before, so
                    // rows are not duplicated across page entries.
                    if (NonSpecDrivenConfig.PIDToP3DPropertiesMap.Count > 0)
                    {
                        UpdateGrid();
                    }
                }
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._deletePnPIDPropBtn = new SimpleButton();
            this._pidPnPID_PropLbl = new Label();
            this._pid3DMapLbl = new Label();
            this._pid_pnpid_propCombo = new ComboBox();
            this._mapDgv = new DataGridView();
            this._pidPropertyGridColumn = new DataGridViewComboBoxColumn();
            this._p3dPropertyGridColumn = new DataGridViewComboBoxColumn();
            this._mapGridColumn = new DataGridViewCheckBoxColumn();
            this._useForInconsistencyGridColumn = new DataGridViewCheckBoxColumn();
            this._updateTypeGridColumn = new DataGridViewComboBoxColumn();
            this._errorProvider = new ErrorProvider(this.components);
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._mapDgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 168F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._deletePnPIDPropBtn, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._pidPnPID_PropLbl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._pid3DMapLbl, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._pid_pnpid_propCombo, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._mapDgv, 0, 2);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new Padding(3);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(453, 380);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _deletePnPIDPropBtn
            // 
            this._deletePnPIDPropBtn.Dock = DockStyle.Left;
            this._deletePnPIDPropBtn.Location = new System.Drawing.Point(339, 6);
            this._deletePnPIDPropBtn.Name = "_deletePnPIDPropBtn";
            this._deletePnPIDPropBtn.Size = new System.Drawing.Size(33, 21);
            this._deletePnPIDPropBtn.TabIndex = 31;
            this._deletePnPIDPropBtn.Click += new EventHandler(this.OnDeletePnPIDPropBtn_Click);
            // 
            // _pidPnPID_PropLbl
            // 
            this._pidPnPID_PropLbl.AutoSize = true;
            this._pidPnPID_PropLbl.Dock = DockStyle.Fill;
            this._pidPnPID_PropLbl.Location = new System.Drawing.Point(6, 10);
            this._pidPnPID_PropLbl.Margin = new Padding(3, 7, 3, 0);
            this._pidPnPID_PropLbl.Name = "_pidPnPID_PropLbl";
            this._pidPnPID_PropLbl.Size = new System.Drawing.Size(162, 20);
            this._pidPnPID_PropLbl.TabIndex = 0;
            this._pidPnPID_PropLbl.Text = "P&&ID PnPID Property";
            // 
            // _pid3DMapLbl
            // 
            this._pid3DMapLbl.AutoSize = true;
            this._pid3DMapLbl.Dock = DockStyle.Fill;
            this._pid3DMapLbl.Location = new System.Drawing.Point(6, 35);
            this._pid3DMapLbl.Margin = new Padding(3, 5, 3, 0);
            this._pid3DMapLbl.Name = "_pid3DMapLbl";
            this._pid3DMapLbl.Size = new System.Drawing.Size(162, 19);
            this._pid3DMapLbl.TabIndex = 3;
            this._pid3DMapLbl.Text = "P&&ID <--> 3D Mapping";
            // 
            // _pid_pnpid_propCombo
            // 
            this._pid_pnpid_propCombo.Dock = DockStyle.Fill;
            this._pid_pnpid_propCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._pid_pnpid_propCombo.FormattingEnabled = true;
            this._pid_pnpid_propCombo.Location = new System.Drawing.Point(174, 6);
            this._pid_pnpid_propCombo.Name = "_pid_pnpid_propCombo";
            this._pid_pnpid_propCombo.Size = new System.Drawing.Size(159, 21);
            this._pid_pnpid_propCombo.TabIndex = 4;
            this._pid_pnpid_propCombo.SelectedIndexChanged += new EventHandler(this.OnPid_pnpid_propCombo_SelectedIndexChanged);
            // 
            // _mapDgv
            // 
            this._mapDgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this._mapDgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._mapDgv.Columns.AddRange(new DataGridViewColumn[] {
            this._pidPropertyGridColumn,
            this._p3dPropertyGridColumn,
            this._mapGridColumn,
            this._useForInconsistencyGridColumn,
            this._updateTypeGridColumn});
            this._tableLayoutPanel.SetColumnSpan(this._mapDgv, 4);
            this._mapDgv.Dock = DockStyle.Fill;
            this._mapDgv.Location = new System.Drawing.Point(6, 57);
            this._mapDgv.Name = "_mapDgv";
            this._mapDgv.Size = new System.Drawing.Size(441, 317);
            this._mapDgv.TabIndex = 7;
            this._mapDgv.CellValueChanged += new DataGridViewCellEventHandler(this.OnMapDgv_CellValueChanged);
            this._mapDgv.DataError += new DataGridViewDataErrorEventHandler(this.OnMapDgv_DataError);
            this._mapDgv.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.OnMapDgv_DefaultValuesNeeded);
            this._mapDgv.RowLeave += new DataGridViewCellEventHandler(this.OnMapDgv_RowLeave);
            this._mapDgv.UserDeletedRow += new DataGridViewRowEventHandler(this.OnMapDgv_UserDeletedRow);
            // 
            // _pidPropertyGridColumn
            // 
            this._pidPropertyGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._pidPropertyGridColumn.DropDownWidth = 10;
            this._pidPropertyGridColumn.FillWeight = 86.49746F;
            this._pidPropertyGridColumn.HeaderText = "P&ID Property";
            this._pidPropertyGridColumn.Name = "_pidPropertyGridColumn";
            // 
            // _p3dPropertyGridColumn
            // 
            this._p3dPropertyGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._p3dPropertyGridColumn.DropDownWidth = 10;
            this._p3dPropertyGridColumn.FillWeight = 86.49746F;
            this._p3dPropertyGridColumn.HeaderText = "3D Property";
            this._p3dPropertyGridColumn.Name = "_p3dPropertyGridColumn";
            // 
            // _mapGridColumn
            // 
            this._mapGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this._mapGridColumn.FillWeight = 167.5127F;
            this._mapGridColumn.HeaderText = "Map";
            this._mapGridColumn.MinimumWidth = 3;
            this._mapGridColumn.Name = "_mapGridColumn";
            this._mapGridColumn.Width = 34;
            // 
            // _useForInconsistencyGridColumn
            // 
            this._useForInconsistencyGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._useForInconsistencyGridColumn.FillWeight = 86.49746F;
            this._useForInconsistencyGridColumn.HeaderText = "Use for Inconsistency";
            this._useForInconsistencyGridColumn.MinimumWidth = 3;
            this._useForInconsistencyGridColumn.Name = "_useForInconsistencyGridColumn";
            // 
            // _updateTypeGridColumn
            // 
            this._updateTypeGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._updateTypeGridColumn.DropDownWidth = 10;
            this._updateTypeGridColumn.FillWeight = 86.49746F;
            this._updateTypeGridColumn.HeaderText = "Update Type";
            this._updateTypeGridColumn.Name = "_updateTypeGridColumn";
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // WizardPage04_PIDP3DRelationships
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "WizardPage04_PIDP3DRelationships";
            this.Size = new System.Drawing.Size(453, 380);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._mapDgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region [ Events ]
        /// <summary>
        /// When the user selects an item in the combo below,
        /// the grid will be finished.
        /// In this method we re-calculate the page status,
        /// the add the map property to the Link Configurations.
        /// </summary>
        private void OnPid_pnpid_propCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            //because events can run in non expected order
            if (_updating)
            {
                // During programmatic updates, the controls are only enabled when a saved ID
                // property exists. Nothing is written.
                if (!string.IsNullOrEmpty(NonSpecDrivenConfig.P3D_PIDPnPIDProperty))
                {
                    _pid_pnpid_propCombo.Enabled = true;
                    _mapDgv.Enabled = true;
                    _deletePnPIDPropBtn.Enabled = true;
                }
                return;
            }
            // A user selection always enables the grid and delete button and saves the choice, so
            // the page can become complete.
            _pid_pnpid_propCombo.Enabled = true;
            _mapDgv.Enabled = true;
            _deletePnPIDPropBtn.Enabled = true;
            AddPIDPnPIDPropertyToLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Handling DataError stops the grid's default error dialog. This happens, for example,
        /// when a restored value is not in a column's list.
        /// </summary>
        private void OnMapDgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// This event fired when a row is deleted in the datagridview.
        /// the status updated and the Link Configurations updated.
        /// </summary>
        private void OnMapDgv_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            //This will clear and iterate  through the grid rows to fill the Link Config.
            AddGridValuetoLinkConfig();
            // The completion status is raised again after a row is removed.
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// This event fired when a cell value changes in the datagridview.
        /// the status updated and the Link Configurations updated.
        /// </summary>
        private void OnMapDgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes made while loading or setting defaults are ignored.
            if (this._updating)
            {
                return;
            }
            // Index -1 means a header cell. Only edits to real cells rebuild the configuration.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {                
                AddGridValuetoLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// This event is fired when the row is left in the datagridview.
        /// the Link Configurations updated.
        /// </summary>
        private void OnMapDgv_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (this._updating)
            {
                return;
            }
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                // Saves pending row edits when focus moves, even if no value-change event has been
                // committed yet.
                AddGridValuetoLinkConfig();
            }
        }

        /// <summary>
        /// This event is fired when a new row is added in the datagridview.
        /// Initial default values are set here, row tag.
        /// </summary>
        private void OnMapDgv_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                // we do this because we don't want events to be triggered and we don't want to run more than once
                try
                {
                    // Filling the default cells raises CellValueChanged. The flag stops that from
                    // rebuilding the configuration before the row holds any properties.
                    _updating = true;
                    // Each new grid row gets its own PropertyPair. That pair's defaults fill the
                    // checkbox and update-type cells.
                    PropertyPair pp = new PropertyPair();
                    e.Row.Tag = pp;
                    e.Row.Cells[_mapGridColumn.Name].Value = pp.MapProperty;
                    e.Row.Cells[_useForInconsistencyGridColumn.Name].Value = pp.UseForInconsistencyCheck;
                    e.Row.Cells[_updateTypeGridColumn.Name].Value = pp.InconsistencyUpdateType;
                }
                finally
                {
                    _updating = false;
                }
            }
        }

        /// <summary>
        /// This event is fired when the Detete(x) button is clicked, for clearing the combo above.
        /// </summary>
        private void OnDeletePnPIDPropBtn_Click(object sender, EventArgs e)
        {
            // Ignored while the page is refreshing its controls.
            if (_updating)
                return;

            var reply = ShowYNQuestion(PlantToolsResources.Nsdc_PnPIDComboDeleteBtnMsg);
            if(reply == DialogResult.Yes)
            {
                _pid_pnpid_propCombo.SelectedText = string.Empty;
                // Setting the index to -1 raises SelectedIndexChanged, which enables the grid and
                // button again. The disabling steps below must come after it.
                _pid_pnpid_propCombo.SelectedIndex = -1;
                _pid_pnpid_propCombo.Enabled = true;
                AddPIDPnPIDPropertyToLinkConfig();
                NonSpecDrivenConfig.P3D_PIDPnPIDProperty = string.Empty;
                // Rows are cleared before rebuilding, so the configuration's mapping list ends up
                // empty.
                _mapDgv.Rows.Clear();
                _mapDgv.Enabled = false;
                AddGridValuetoLinkConfig();
                _deletePnPIDPropBtn.Enabled = false;
                RaiseCompletedStatusChangedEvent();
            }
        }
        #endregion
    }
}
