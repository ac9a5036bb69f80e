using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantSpecDrivenCommon.Wizard;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Class representing the wizard page for link fields
    /// </summary>
    internal class WizardPage05_LinkedFields : LinkConfigWizardPage
    {             
        /// <summary>
        /// Flag to prevent events from firing during setting of wizard fields
        /// </summary>
        private bool _updatingControls;
        public static bool _assigncatalogcheck = false;

        /// <summary>
        /// A mapping table from display names to names in the external database.
        /// </summary>
        private Dictionary<string, string> _displayNameToNameDict;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.Label _linkedFieldsLbl;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _lblRohrklasse;
        private System.Windows.Forms.ComboBox _specColumnCmbBox;
        private System.Windows.Forms.Label _catalogDataEnabled;
        private System.Windows.Forms.CheckBox _catalogDataCheckBox;
        private System.Windows.Forms.DataGridViewComboBoxColumn _externalTablePropertyColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _classPropertyColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _visibleFlagColumn;

        #region Properties

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }


        #endregion   Properties

        #region Constructors

        public WizardPage05_LinkedFields(LinkConfigWizard wizard)
            : base(wizard)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            // Localize all controls
            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(_dataGridView);
            ControlUtils.SetControlDoubleBuffer(_specColumnCmbBox);
          
        }
        #endregion  Constructors


        #region Implementation of WizardPage
       
        /// <summary>
        /// Check if the page has been completed.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
               
                return !_assigncatalogcheck || (SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns != null && SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count > 0); 

            }
        }

        /// <summary>
        /// Returns the name of the page to show in the wizard shell.
        /// </summary>
        public override string PageName
        {
            get { return PlantToolsResources.LinkedFieldsPage_Title; }
        }

        /// <summary>
        /// Returns the description of the page to show in the wizard shell.
        /// </summary>
        public override string PageDescription
        {
            get { return PlantToolsResources.LinkedFieldsPage_Description; }
        }

        /// <summary>
        /// Returns the title of the page
        /// </summary>
        public override string PageTitle
        {
            get { return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"; }
        }

        /// <summary>
        /// Called when moving to this page in the wizard
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        /// <summary>
        /// Called when leaving this page of the wizard
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
               
                 
                        if (_catalogDataCheckBox.Checked == true)
                        {
                            _assigncatalogcheck = true;
                            SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _assigncatalogcheck; 
                        }
                        else
                        {
                            _assigncatalogcheck = false;
                            SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _assigncatalogcheck;
                        }

                        //Store finally all settings in class wizard
                        if (_assigncatalogcheck)
                            ValidateLinkFields();
                    
              
            }
            catch (ValidationException ex)
            {
                ShowError(ex.Message);
                return false;
            }
            return true;
        }

        #endregion Implementation of WizardPage

        #region Controls event handlers

        /// <summary>
        /// Set localization of controls
        /// </summary>
        private void Localize()
        {
            _linkedFieldsLbl.Text = PlantToolsResources.LinkedFieldsPage_LinkedFields;
            _classPropertyColumn.HeaderText = PlantToolsResources.ClassProperty;
            _externalTablePropertyColumn.HeaderText = PlantToolsResources.ExternalTableColumn;
            _visibleFlagColumn.HeaderText = PlantToolsResources.NewPropertyForm_VisibleAttribute;
            _catalogDataEnabled.Text = PlantToolsResources.AssignCatalogDataEnabledWizard;
            _lblRohrklasse.Text = PlantToolsResources.Class_Property_spec_name_Wizard;
        }

        /// <summary>
        /// Called when language in Plant Tools was changed
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void ValidateLinkFields()
        {
            //Fill the mapping from external database to nodes in class definition
            if (_specColumnCmbBox.Text == null || _specColumnCmbBox.Text.Trim() == "" || !_displayNameToNameDict.ContainsKey(_specColumnCmbBox.Text))
                throw new ValidationException(string.Format(PlantToolsResources.LinkUpdateFailed, PlantToolsResources.WizardErrorMsg));
            SpecDrivenConfig.LinkedFieldsSettings.SpecColumn = _displayNameToNameDict[_specColumnCmbBox.Text];

            //Check from the mapping table that there aren't duplicated values for external columns or class columns
            for (int i = 0; i < SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count; i++)
            {
                PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo linkColumnInfo1 = SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns[i];
                for (int j = i + 1; j < SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count; j++)
                {
                    PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo linkColumnInfo2 = SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns[j];

                    if (linkColumnInfo1.ExternalColumn.ToUpper().Equals(linkColumnInfo2.ExternalColumn.ToUpper()))
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumn, linkColumnInfo1.ExternalColumn));
                    }

                    if (linkColumnInfo1.ClassColumn.ToUpper().Equals(linkColumnInfo2.ClassColumn.ToUpper()))
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateClassColumn, linkColumnInfo1.ClassColumn));
                    }

                }
            }         
        }


        private void UpdateControls()
        {
            try
            {
                Localize();

                if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
                {
                    _dataGridView.Enabled = false;
                    _specColumnCmbBox.Enabled = false;
                    _catalogDataCheckBox.Enabled = true;
                    _catalogDataCheckBox.Checked = false;
                    SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = false;
                }
                else
                {
                    _dataGridView.Enabled = true;
                    _specColumnCmbBox.Enabled = true;
                    _catalogDataCheckBox.Enabled = true;
                    _catalogDataCheckBox.Checked = true;
                   
                    SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = true;
                }
                _dataGridView.Rows.Clear();
                DataTable dataTable = new DataTable();
                DataColumn name = new DataColumn("Name");
                DataColumn displayName = new DataColumn("DisplayName");
                dataTable.Columns.Add(name);
                dataTable.Columns.Add(displayName);

                //Adding class properties to the left at first
                IClassDefinition classDefinition = this.Wizard.LinkConfigClassDefinition;
                if (classDefinition == null)
                {
                    _dataGridView.Enabled = false;
                    return;
                }
                if (this.Wizard.ExternalDataSource == null)
                {
                    return;
                }

                _specColumnCmbBox.Items.Clear();
                string specKeyColumn = null;
                //set mapping from display name to name
                //Order the properties by display name and fill in the _displayNameToNameDict for right name mapping
                _displayNameToNameDict = new Dictionary<string, string>();
                foreach (IClassPropertyDefinition classProperty in classDefinition.Properties.OrderBy(o => o.LocalizedDisplayName).ToList())
                {

                    DataRow newRow = dataTable.NewRow();
                    newRow[0] = classProperty.Name;
                    newRow[1] = classProperty.LocalizedDisplayName;
                    dataTable.Rows.Add(newRow);
                    if (_displayNameToNameDict.ContainsKey(classProperty.LocalizedDisplayName))
                    {
                        string nameOfConflictingProperty = _displayNameToNameDict[classProperty.LocalizedDisplayName];
                        throw new PSDException(string.Format("Properties '{0}' and '{1}' have the same display name '{2}'.", nameOfConflictingProperty, classProperty.Name, classProperty.LocalizedDisplayName), false);
                    }
                    _displayNameToNameDict.Add(classProperty.LocalizedDisplayName, classProperty.Name);
                    _specColumnCmbBox.Items.Add(classProperty.LocalizedDisplayName);
                    if (classProperty.Name.Equals("Spec", StringComparison.InvariantCultureIgnoreCase))
                    {
                        specKeyColumn = classProperty.LocalizedDisplayName;
                    }
                }

                if (_displayNameToNameDict.ContainsValue(SpecDrivenConfig.LinkedFieldsSettings.SpecColumn))
                {

                    foreach (string dname in _displayNameToNameDict.Keys)
                    {
                        if (_displayNameToNameDict[dname] == SpecDrivenConfig.LinkedFieldsSettings.SpecColumn)
                        {
                            _specColumnCmbBox.Text = dname;
                            break;
                        }
                    }

                }


                _classPropertyColumn.DataSource = dataTable;
                _classPropertyColumn.ValueMember = name.ColumnName;
                _classPropertyColumn.DisplayMember = displayName.ColumnName;

                //Adding the external data source columns to the right
                List<string> externalColumns = this.Wizard.ExternalDataSource.GetTableColumnNames(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
                externalColumns.Sort();
                _externalTablePropertyColumn.DataSource = externalColumns;

                _updatingControls = true;
                //Setting up the mapping table
                if (SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns != null && SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count > 0)
                {
                    List<PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo> invalidateColumnInfos = new List<PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo>();
                    for (int i = 0; i < SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count; i++)
                    {
                        PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo info = SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns[i];

                        //Check the external table column is existing. If not, ask user to remove the assignment in the mapping table.
                        if (!externalColumns.Contains(info.ExternalColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, info.ExternalColumn, SpecDrivenConfig.ExternalTableSettings.ExternalTableName));
                            invalidateColumnInfos.Add(info);
                            continue;
                        }

                        //Check the class column is existing. If not, ask user to remove the assignment in the mapping table.
                        if (!classDefinition.HasProperty(info.ClassColumn, false))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, info.ClassColumn, classDefinition.LocalizedDisplayName));
                            invalidateColumnInfos.Add(info);
                            continue;
                        }

                        int newRowIndex = _dataGridView.Rows.Add();
                        DataGridViewRow newRow = _dataGridView.Rows[newRowIndex];
                        newRow.Cells[_classPropertyColumn.Name].Value = info.ClassColumn;
                        newRow.Cells[_externalTablePropertyColumn.Name].Value = info.ExternalColumn;
                        newRow.Cells[_visibleFlagColumn.Name].Value = info.Visible;
                    }

                    foreach (PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo info in invalidateColumnInfos)
                    {
                        SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Remove(info);
                    }
                }
                else if (SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count == 0)
                {
                    //If there isn't, first default our spec drivendesign knows
                    int newRowIndex = _dataGridView.Rows.Add();
                    DataGridViewRow newRow = _dataGridView.Rows[newRowIndex];
                    newRow.Cells[_classPropertyColumn.Name].Value = _classPropertyColumn.Name = "Size";
                    newRow.Cells[_externalTablePropertyColumn.Name].Value = _externalTablePropertyColumn.Name = "NominalDiameter";
                    newRow.Cells[_visibleFlagColumn.Name].Value = _visibleFlagColumn.Visible;

                    foreach (DataGridViewRow dataGridViewRow in _dataGridView.Rows)
                    {
                        if (dataGridViewRow.Cells[0].Value != null && dataGridViewRow.Cells[1].Value != null)
                        {

                            PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo addColumn = new PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo
                            {
                                ClassColumn = (string)dataGridViewRow.Cells[_classPropertyColumn.Name].Value,
                                ExternalColumn = (string)dataGridViewRow.Cells[_externalTablePropertyColumn.Name].Value
                            };
                            if (dataGridViewRow.Cells[_visibleFlagColumn.Name].Value != null)
                            {
                                addColumn.Visible = (bool)dataGridViewRow.Cells[_visibleFlagColumn.Name].Value;
                            }

                            SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Add(addColumn);
                        }
                    }

                }
                if (SpecDrivenConfig.LinkedFieldsSettings.SpecColumn == null)
                {
                    _specColumnCmbBox.SelectedItem = specKeyColumn;
                }


            }
            finally
            {
                _updatingControls = false;
            }
        }


        private void UpdateLinkConfig()
        {
            SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Clear();

            foreach (DataGridViewRow dataGridViewRow in _dataGridView.Rows)
            {
                if (dataGridViewRow.Cells[0].Value != null && dataGridViewRow.Cells[1].Value != null)
                {

                    PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo column = new PlantProjectConfig.Configs.SpecDrivenConfig.LinkedColumnInfo
                    {
                        ClassColumn = (string)dataGridViewRow.Cells[_classPropertyColumn.Name].Value,
                        ExternalColumn = (string)dataGridViewRow.Cells[_externalTablePropertyColumn.Name].Value
                    };
                    if (dataGridViewRow.Cells[_visibleFlagColumn.Name].Value != null)
                    {
                        column.Visible = (bool)dataGridViewRow.Cells[_visibleFlagColumn.Name].Value;
                    }

                    SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Add(column);
                }
            }
        }


        /// <summary>
        /// Called if a value of a grid cell has changed
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
                return;
            //Ignore the notification events of header
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdateLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Called when a row is deleted by an user.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        private void OnCatalogDataCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_updatingControls)
            {
                SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _catalogDataCheckBox.Checked;
            }
            if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _specColumnCmbBox.Enabled = false;
                _dataGridView.Enabled = false;
                _assigncatalogcheck = false;
            }
            if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _specColumnCmbBox.Enabled = true;
                _dataGridView.Enabled = true;
                _assigncatalogcheck = true;
            }

        }

        private void OnSpecColumnCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SpecDrivenConfig.LinkedFieldsSettings.SpecColumn = _displayNameToNameDict[_specColumnCmbBox.Text];

        }

        /// <summary>
        /// Called when Catalogdatacheckbox is focused by leaving editing field, now Specolumncmobox and Datagridview are enable(true) or disabled(false)
        /// </summary>
        private void OnCatalogDataCheckBox_Leave(object sender, EventArgs e)
        {

            SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _catalogDataCheckBox.Checked;
            if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _dataGridView.Enabled = false;
                _specColumnCmbBox.Enabled = false;
                _catalogDataCheckBox.Enabled = true;
               

            }
            else
            {
                _dataGridView.Enabled = true;
                _specColumnCmbBox.Enabled = true;
                _catalogDataCheckBox.Enabled = true;
               
            }

        }



        #endregion Controls event handlers

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._linkedFieldsLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new DBufferedTableLayoutPanel();
            this._specColumnCmbBox = new System.Windows.Forms.ComboBox();
            this._lblRohrklasse = new System.Windows.Forms.Label();
            this._catalogDataEnabled = new System.Windows.Forms.Label();
            this._catalogDataCheckBox = new System.Windows.Forms.CheckBox();
            this._externalTablePropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._classPropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._visibleFlagColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dataGridView
            // 
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._externalTablePropertyColumn,
            this._classPropertyColumn,
            this._visibleFlagColumn});
            this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 3);
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.EnableHeadersVisualStyles = false;
            this._dataGridView.Location = new System.Drawing.Point(13, 79);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersWidth = 25;
            this._dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._dataGridView.Size = new System.Drawing.Size(354, 218);
            this._dataGridView.TabIndex = 4;
            this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
            // 
            // _linkedFieldsLbl
            // 
            this._linkedFieldsLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._linkedFieldsLbl, 3);
            this._linkedFieldsLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._linkedFieldsLbl.Location = new System.Drawing.Point(13, 60);
            this._linkedFieldsLbl.Margin = new System.Windows.Forms.Padding(3);
            this._linkedFieldsLbl.Name = "_linkedFieldsLbl";
            this._linkedFieldsLbl.Size = new System.Drawing.Size(354, 13);
            this._linkedFieldsLbl.TabIndex = 5;
            this._linkedFieldsLbl.Text = "Linked fields:";
            this._linkedFieldsLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._specColumnCmbBox, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._lblRohrklasse, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._linkedFieldsLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._catalogDataEnabled, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._catalogDataCheckBox, 1, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(380, 310);
            this._tableLayoutPanel.TabIndex = 8;
            // 
            // _specColumnCmbBox
            // 
            this._specColumnCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._specColumnCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._specColumnCmbBox.FormattingEnabled = true;
            this._specColumnCmbBox.Location = new System.Drawing.Point(162, 33);
            this._specColumnCmbBox.MaximumSize = new System.Drawing.Size(150, 0);
            this._specColumnCmbBox.Name = "_specColumnCmbBox";
            this._specColumnCmbBox.Size = new System.Drawing.Size(150, 21);
            this._specColumnCmbBox.Sorted = true;
            this._specColumnCmbBox.TabIndex = 0;
            this._specColumnCmbBox.SelectedIndexChanged += new System.EventHandler(this.OnSpecColumnCmbBox_SelectedIndexChanged);
            // 
            // _lblRohrklasse
            // 
            this._lblRohrklasse.AutoSize = true;
            this._lblRohrklasse.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblRohrklasse.Location = new System.Drawing.Point(13, 30);
            this._lblRohrklasse.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._lblRohrklasse.Name = "_lblRohrklasse";
            this._lblRohrklasse.Size = new System.Drawing.Size(143, 24);
            this._lblRohrklasse.TabIndex = 1;
            this._lblRohrklasse.Text = "Class property for spec name";
            this._lblRohrklasse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _catalogDataEnabled
            // 
            this._catalogDataEnabled.AutoSize = true;
            this._catalogDataEnabled.Dock = System.Windows.Forms.DockStyle.Fill;
            this._catalogDataEnabled.Location = new System.Drawing.Point(13, 10);
            this._catalogDataEnabled.Name = "_catalogDataEnabled";
            this._catalogDataEnabled.Size = new System.Drawing.Size(143, 20);
            this._catalogDataEnabled.TabIndex = 6;
            this._catalogDataEnabled.Text = "Assign Catalog Data";
            this._catalogDataEnabled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _catalogDataCheckBox
            // 
            this._catalogDataCheckBox.AutoSize = true;
            this._catalogDataCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._catalogDataCheckBox.Location = new System.Drawing.Point(162, 13);
            this._catalogDataCheckBox.Name = "_catalogDataCheckBox";
            this._catalogDataCheckBox.Size = new System.Drawing.Size(150, 14);
            this._catalogDataCheckBox.TabIndex = 7;
            this._catalogDataCheckBox.UseVisualStyleBackColor = true;
            this._catalogDataCheckBox.CheckedChanged += new System.EventHandler(this.OnCatalogDataCheckBox_CheckedChanged);
            this._catalogDataCheckBox.Leave += new System.EventHandler(this.OnCatalogDataCheckBox_Leave);
            // 
            // _externalTablePropertyColumn
            // 
            this._externalTablePropertyColumn.HeaderText = "External table column";
            this._externalTablePropertyColumn.Name = "_externalTablePropertyColumn";
            // 
            // _classPropertyColumn
            // 
            this._classPropertyColumn.HeaderText = "Class property";
            this._classPropertyColumn.Name = "_classPropertyColumn";
            // 
            // _visibleFlagColumn
            // 
            this._visibleFlagColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._visibleFlagColumn.FillWeight = 5F;
            this._visibleFlagColumn.HeaderText = "Visible";
            this._visibleFlagColumn.Name = "_visibleFlagColumn";
            this._visibleFlagColumn.Width = 42;
            // 
            // WizardPage05_LinkedFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "WizardPage05_LinkedFields";
            this.Size = new System.Drawing.Size(380, 310);
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
