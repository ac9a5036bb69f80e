/*
 * Lets the user map columns of an external table to properties of the selected class, and keeps
 * the result in the shared SpecDrivenConfig.MappedColumns list. On entering the page,
 * UpdateControls fills both combo lists and loads the stored mappings into the grid, dropping any
 * whose column or property no longer exists. Each committed cell edit or row deletion goes through
 * UpdateLinkConfig, which rebuilds MappedColumns from the grid rows. On leaving, duplicate
 * mappings are rejected. The _updatingDataGrid flag keeps programmatic grid filling from
 * triggering that write-back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.ObjectModel;
using FenroNor.ElriTor;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using static FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Wizard page whose grid rows each carry a MappedColumnInfo in Row.Tag, so edits update the
    /// configuration objects in place rather than creating new ones.
    /// </summary>
    internal class WizardPage06_MappedFields : LinkConfigWizardPage
    {
        /// <summary>
        /// True while code fills the grid; without it, CellValueChanged would call
        /// UpdateLinkConfig, which clears and rebuilds MappedColumns while UpdateControls is still
        /// enumerating that same list.
        /// </summary>
        bool _updatingDataGrid;
        const string NewColumn = "New column";

        #region Constructor

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Light gray in both normal and selected state, built from a fresh checkbox column's
        /// default style so no shared style object is altered.
        /// </summary>
        readonly System.Windows.Forms.DataGridViewCellStyle _readOnlyCellStyle;
        /// <summary>
        /// Items of the class property combo column, refilled by LoadUpdateClassProperties each
        /// time the page is entered.
        /// </summary>
        readonly Collection<ClassPropertyInfo> _classPropertiesCol = new Collection<ClassPropertyInfo>();

        /// <summary>
        /// Immutable item for the class property combo list; the combo binds to its Name as the
        /// value and to UserDisplayName as the shown text.
        /// </summary>
        private class ClassPropertyInfo
        {
            #region Class

            private static ILog Log
            {
                get
                {
                    return LogHelper.Log();
                }
            }

            public ClassPropertyInfo(string name, string displayName, bool visible, bool readOnly, bool isNew)
            {
                this.Name = name;
                this.DisplayName = displayName;
                this.Visible = visible;
                this.ReadOnly = readOnly;
                this.IsNew = isNew;
            }

            /// <summary>
            /// Must equal the property name exactly, because the combo column's ValueMember and
            /// DisplayMember look up members by this string.
            /// </summary>
            public static string NameProperty
            {
                get
                {
                    return "Name";
                }
            }

            public string Name
            {
                get;
                private set;
            }

            public static string UserDisplayNameProperty
            {
                get
                {
                    return "UserDisplayName";
                }
            }

            /// <summary>
            /// Prefixes new properties with an asterisk, e.g. DisplayName "Length" with IsNew true
            /// gives "*Length"; LoadUpdateClassProperties passes false, so items built there show
            /// their plain name.
            /// </summary>
            public string UserDisplayName
            {
                get
                {
                    if (!this.IsNew)
                    {
                        return this.DisplayName;
                    }

                    return "*" + this.DisplayName;
                }
            }

            public string DisplayName
            {
                get;
                private set;
            }

            public bool Visible
            {
                get;
                private set;
            }

            public bool ReadOnly
            {
                get;
                private set;
            }

            public bool IsNew
            {
                get;
                private set;
            }
            #endregion
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardPage06_MappedFields"/> class.
        /// </summary>
        public WizardPage06_MappedFields(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing before adding keeps the page subscribed exactly once to the language change
            // event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            this.InitializeComponent();
            this.Localize();

            ControlUtils.SetControlDoubleBuffer(this._tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(this._dataGridView);

            // Only the colours are changed; the rest of the style keeps the checkbox column
            // defaults.
            _readOnlyCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
            _readOnlyCellStyle.BackColor = Color.LightGray;
            _readOnlyCellStyle.SelectionBackColor = Color.LightGray;
            _readOnlyCellStyle.SelectionForeColor = Color.Black;
        }

        #endregion // Constructor

        #region LinkConfigWizardPage

        /// <summary>
        /// Gets a value indicating whether this instance is completed.
        /// </summary>
        /// <value><c>true</c> if this instance is completed; otherwise, <c>false</c>.</value>
        public override bool IsCompleted
        {
            get
            {
                // With catalog data disabled the page has nothing to map, so it never blocks the
                // wizard.
                if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
                {
                    return true;
                }

                // Otherwise at least one complete mapping must exist; UpdateLinkConfig only adds
                // rows that have both a class property and an external column.
                return SpecDrivenConfig.MappedColumns != null && SpecDrivenConfig.MappedColumns.Count > 0;
            }
        }

        /// <summary>
        /// Gets the page name.
        /// </summary>
        /// <value>The name of the page.</value>
        public override string PageName
        {
            get 
            {
                return Resources.PlantToolsResources.MappedFieldsPage_Title;
            }
        }

        public override string PageDescription
        {
            get 
            {
                return Resources.PlantToolsResources.MappedFieldsPage_Description;
            }
        }

        public override string PageTitle
        {
            get
            {
                return this.Wizard.WizardName + " (" + Resources.PlantToolsResources.SpecDriven + ")";
            }
        }

        /// <summary>
        /// UpdateControls may disable the grid, but the final Enabled state set below depends only
        /// on CatalogDataEnabled.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            this.UpdateControls();

            if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                this._dataGridView.Enabled = false;
                return;
            }

            this._dataGridView.Enabled = true;
        }

        /// <summary>
        /// Returning false keeps the user on the page; this happens only when validation finds a
        /// duplicate and its message has been shown.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
                {
                    this.ValidateMappedColumns();
                }
                else
                {
                    return true;
                }
            }
            catch (ValidationException ex)
            {
                this.ShowError(ex.Message);
                return false;
            }

            return true;
        }

        #endregion // LinkConfigWizardPage

        #region Private

        private void Localize()
        {
            this._mappedFieldsLbl.Text = Resources.PlantToolsResources.MappedFieldsPage_MappedFields;

            this._externalTableProperty.HeaderText = Resources.PlantToolsResources.ExternalTableColumn;
            this._classPropertyColumn.HeaderText = Resources.PlantToolsResources.ClassProperty;
            this._visibleOptionColumn.HeaderText = Resources.PlantToolsResources.NewPropertyForm_VisibleAttribute;
            this._keyColumn.HeaderText = Resources.PlantToolsResources.KeyOptionColumn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }

        /// <summary>
        /// Compares every pair exactly once, case-insensitively: for the first item i becomes 1 and
        /// Skip(1) yields the items after it, and so on. Mappings "Tag→A" and "TAG→B" fail on the
        /// external column, which is checked before the class column. The first duplicate found
        /// throws.
        /// </summary>
        private void ValidateMappedColumns()
        {
            int i = 0;
            foreach (MappedColumnInfo mci in SpecDrivenConfig.MappedColumns)
            {
                foreach (MappedColumnInfo tempMci in SpecDrivenConfig.MappedColumns.Skip(++i))
                {
                    if (mci.ExternalColumn.ToUpper().Equals(tempMci.ExternalColumn.ToUpper()))
                    {
                        throw new ValidationException(
                            string.Format(Resources.PlantToolsResources.DuplicateExtColumn, mci.ExternalColumn));
                    }

                    if (mci.ClassColumn.ToUpper().Equals(tempMci.ClassColumn.ToUpper()))
                    {
                        throw new ValidationException(
                            string.Format(Resources.PlantToolsResources.DuplicateClassColumn, mci.ClassColumn));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds MappedColumns in grid row order from the Tag objects, writing cell values back
        /// into them. Rows missing either combo value, or without a tag, are left out of the list.
        /// </summary>
        private void UpdateLinkConfig()
        {
            this.Localize();
            SpecDrivenConfig.MappedColumns.Clear();

            foreach (DataGridViewRow row in this._dataGridView.Rows)
            {
                if (row.Cells[this._classPropertyColumn.Name].Value != null &&
                    row.Cells[this._externalTableProperty.Name].Value != null)
                {
                    MappedColumnInfo mci = row.Tag as MappedColumnInfo;
                    if (mci != null)
                    {
                        mci.ClassColumn = (String)row.Cells[this._classPropertyColumn.Name].Value;
                        mci.ExternalColumn = (String)row.Cells[this._externalTableProperty.Name].Value;

                        // A null checkbox keeps the MappedColumnInfo's existing Visible value; the
                        // Key check below behaves the same way.
                        if (row.Cells[this._visibleOptionColumn.Name].Value != null)
                        {
                            mci.Visible = (bool)row.Cells[this._visibleOptionColumn.Name].Value; 
                        }
                        if (row.Cells[this._keyColumn.Name].Value != null)
                        {
                            mci.IsKey = (bool)row.Cells[this._keyColumn.Name].Value;
                        }

                        SpecDrivenConfig.MappedColumns.Add(mci);
                    }
                }
            }
        }

        /// <summary>
        /// Called on every page entry; clears the grid and disables it when the base class, the
        /// table name or the class definition is missing. With no external data source it returns
        /// with an empty grid and leaves Enabled as it was.
        /// </summary>
        private void UpdateControls()
        {
            this.Localize();

            this._dataGridView.Rows.Clear();

            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName) ||
                string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
            {
                this._dataGridView.Enabled = false;
                return;
            }

            IClassDefinition classDefinition = this.Wizard.LinkConfigClassDefinition;
            if (classDefinition == null)
            {
                this._dataGridView.Enabled = false;
                return;
            }

            if(this.Wizard.ExternalDataSource == null)
            {
                return;
            }

            
            // Sorting makes the external column combo alphabetical; the same list is used below to
            // check the stored mappings.
            List<String> columns = this.Wizard.ExternalDataSource.GetTableColumnNames(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
            columns.Sort();
            this._externalTableProperty.DataSource = columns;

            
            // All classifying properties are supposed to be visible in combobox, also used out of the linked table scope.
            this.LoadUpdateClassProperties(classDefinition);
            this.UpdateClassPropertyColumnDataSource();

            bool isUpdatable = this.Wizard.ExternalDataSource.IsUpdatable(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);

            try
            {
                this._updatingDataGrid = true;

                
                if (SpecDrivenConfig.MappedColumns != null && SpecDrivenConfig.MappedColumns.Count > 0)
                {
                    // Clean mapping if there has not ben done any change to this table.
                    List<MappedColumnInfo> removeableMappedColumnInfos = new List<MappedColumnInfo>();

                    foreach (MappedColumnInfo mci in SpecDrivenConfig.MappedColumns)
                    {
                        // List Contains uses an exact, case-sensitive match, so a stored "TAG" is
                        // dropped when the table reports "Tag", even though ValidateMappedColumns
                        // compares ignoring case.
                        if (!columns.Contains(mci.ExternalColumn))
                        {
                            this.ShowError(string.Format(Resources.PlantToolsResources.MissingExternalColumnToBeRemoved,
                                mci.ExternalColumn, SpecDrivenConfig.ExternalTableSettings.ExternalTableName));
                            removeableMappedColumnInfos.Add(mci);

                            continue;
                        }
                        if (!classDefinition.HasProperty(mci.ClassColumn, false))
                        {
                            this.ShowError(string.Format(Resources.PlantToolsResources.MissingClassPropertyToBeRemoved,
                                mci.ClassColumn, classDefinition.LocalizedDisplayName));
                            removeableMappedColumnInfos.Add(mci);

                            continue;
                        }

                        // Rows.Add returns the new row index; tagging the row with the existing
                        // object lets UpdateLinkConfig update that object rather than replace it.
                        DataGridViewRow newRow = this._dataGridView.Rows[this._dataGridView.Rows.Add()];
                        newRow.Tag = mci;

                        newRow.Cells[this._classPropertyColumn.Name].Value = mci.ClassColumn;

                        newRow.Cells[this._externalTableProperty.Name].Value = mci.ExternalColumn;

                        newRow.Cells[this._visibleOptionColumn.Name].Value = mci.Visible;
                        newRow.Cells[this._keyColumn.Name].Value = mci.IsKey;
                    }


                    // Removal waits until after the loop so the collection is not changed while it
                    // is being enumerated.
                    foreach (MappedColumnInfo mci in removeableMappedColumnInfos)
                    {
                        SpecDrivenConfig.MappedColumns.Remove(mci);
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception during loading cannot leave later user edits
                // ignored.
                this._updatingDataGrid = false;
            }
        }

        private void UpdateClassPropertyColumnDataSource()
        {
            // Clearing first makes reassigning the same collection instance a real change, so the
            // column re-reads the refreshed items.
            this._classPropertyColumn.DataSource = null;
            this._classPropertyColumn.DataSource = this._classPropertiesCol;
            // Cell values therefore hold the property Name string, which UpdateLinkConfig casts to
            // String and stores in ClassColumn.
            this._classPropertyColumn.ValueMember = ClassPropertyInfo.NameProperty;
            this._classPropertyColumn.DisplayMember = ClassPropertyInfo.UserDisplayNameProperty;
        }

        /// <summary>
        /// Items are ordered by UserDisplayName, while the text each item shows comes from
        /// LocalizedDisplayName. Visible is the inverse of Hidden.
        /// </summary>
        private void LoadUpdateClassProperties(IClassDefinition clsDef)
        {
            this._classPropertiesCol.Clear();


            // By user display name:
            List<IClassPropertyDefinition> propertyDefinitions = clsDef.Properties.OrderBy(o => o.UserDisplayName).ToList();

            foreach (IClassPropertyDefinition prop in propertyDefinitions)
            {
                ClassPropertyInfo classPropInfo = new ClassPropertyInfo(prop.Name, prop.LocalizedDisplayName,
                        (!prop.Hidden), prop.ReadOnly, false);

                this._classPropertiesCol.Add(classPropInfo);
            }
        }

        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this._updatingDataGrid)
            {
                return;
            }

            // Header cells report index -1 and carry no mapping data.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                this.UpdateLinkConfig();
                // IsCompleted depends on how many mappings exist, so the wizard must re-query it
                // after every rebuild.
                this.RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control across cells, so removing before adding keeps a
            // single handler attached.
            ComboBox comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                comboBox.SelectionChangeCommitted -= this.OnCmbBox_SelectionChangeCommitted;

                comboBox.SelectionChangeCommitted += this.OnCmbBox_SelectionChangeCommitted;
            }
        }

        private void OnCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!this.Wizard.AllowAddingNewPropertiesForMappedFields)
            {
                return;
            }
        }

        /// <summary>
        /// Handling this event suppresses the grid's default error dialog, e.g. when a cell value
        /// is not among the combo column's items.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Gives each new row a fresh MappedColumnInfo, so UpdateLinkConfig includes the row once
        /// both of its combo cells have values.
        /// </summary>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                try
                {
                    this._updatingDataGrid = true;
                    MappedColumnInfo mci = new MappedColumnInfo();
                    e.Row.Tag = mci;
                }
                finally
                {
                    this._updatingDataGrid = false;
                }
            }
        }

        /// <summary>
        /// The deleted row's tag is no longer in the grid, so the rebuild drops its mapping.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            this.UpdateLinkConfig();
            this.RaiseCompletedStatusChangedEvent();
        }

        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox click would otherwise stay uncommitted until the cell loses focus,
            // delaying CellValueChanged and the write-back.
            if (this._dataGridView.IsCurrentCellDirty &&
                this._dataGridView.CurrentCell != null &&
                this._dataGridView.CurrentCell as DataGridViewCheckBoxCell != null)
            {
                this._dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }


        #endregion // Private


        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _mappedFieldsLbl;
        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.DataGridViewComboBoxColumn _externalTableProperty;
        private System.Windows.Forms.DataGridViewComboBoxColumn _classPropertyColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _visibleOptionColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _keyColumn;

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

        /// <summary>
        /// The column Name values assigned here are the keys used by every Cells[...] lookup in
        /// this page, and the grid event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanel = new DBufferedTableLayoutPanel();
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._externalTableProperty = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._classPropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._visibleOptionColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._keyColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._mappedFieldsLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this.SuspendLayout();

            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._mappedFieldsLbl, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(466, 243);
            this._tableLayoutPanel.TabIndex = 0;

            // 
            // _dataGridView
            // 
            this._dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._externalTableProperty,
            this._classPropertyColumn,
            this._visibleOptionColumn,
            this._keyColumn});
            this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 4);
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.EnableHeadersVisualStyles = false;
            this._dataGridView.Location = new System.Drawing.Point(13, 26);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.RowHeadersWidth = 25;
            this._dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._dataGridView.Size = new System.Drawing.Size(440, 204);
            this._dataGridView.TabIndex = 10;
            this._dataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnDataGridView_CurrentCellDirtyStateChanged);
            this._dataGridView.DataError += new DataGridViewDataErrorEventHandler(this.OnDataGridView_DataError);
            this._dataGridView.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.OnDataGridView_DefaultValuesNeeded);
            this._dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.OnDataGridView_EditingControlShowing);
            this._dataGridView.UserDeletedRow += new DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);

            this._externalTableProperty.FillWeight = 20f;
            this._externalTableProperty.HeaderText = "External table column";
            this._externalTableProperty.Name = "_externalTableProperty";

            this._classPropertyColumn.FillWeight = 20f;
            this._classPropertyColumn.HeaderText = "Class property";
            this._classPropertyColumn.Name = "_classPropertyColumn";

            this._visibleOptionColumn.FillWeight = 5f;
            this._visibleOptionColumn.HeaderText = "Visible";
            this._visibleOptionColumn.Name = "_visibleOptionColumn";

            this._keyColumn.FillWeight = 5f;
            this._keyColumn.HeaderText = "Key";
            this._keyColumn.Name = "_keyColumn";
            
            // 
            // _mappedFieldsLbl
            // 
            this._mappedFieldsLbl.AutoSize = true;
            this._mappedFieldsLbl.Dock = System.Windows.Forms.DockStyle.Left;
            this._mappedFieldsLbl.Location = new System.Drawing.Point(13, 10);
            this._mappedFieldsLbl.Name = "_mappedFieldsLbl";
            this._mappedFieldsLbl.Size = new System.Drawing.Size(76, 13);
            this._mappedFieldsLbl.TabIndex = 9;
            this._mappedFieldsLbl.Text = "Mapped fields:";
            // 
            // WizardPage06_MappedFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "WizardPage06_MappedFields";
            this.Size = new System.Drawing.Size(466, 243);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
