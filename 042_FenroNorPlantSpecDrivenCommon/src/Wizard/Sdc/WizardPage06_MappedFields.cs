/*
 * Lets the user map columns of an external table to properties of the selected class, each with a
 * visible and a key flag, and keeps SpecDrivenConfig.MappedColumns in step with the grid. On
 * entering the page, UpdateControls fills the two combo columns from the external data source and
 * the class definition. It then adds one row per stored mapping, dropping and reporting any
 * mapping whose column or property no longer exists. Each grid row carries its MappedColumnInfo in
 * Tag, and every committed cell edit or row deletion rebuilds MappedColumns from those tags and
 * raises the completed-status event. The _updatingDataGrid flag stops that rebuild while rows are
 * filled by code, and leaving the page rejects duplicate mappings when catalog data is enabled.
 */
using SpecDrivenConfig = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantToolResources;
using FenroNor.PlantProjectConfig.Configs;
using System.Collections.ObjectModel;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Wizard page to settings for importing and updating catalog database from external table.
    /// </summary>
    internal class WizardPage06_MappedFields : LinkConfigWizardPage
    {
        #region Class ClassPropertyInfo

        /// <summary>
        /// Class property info
        /// </summary>
        class ClassPropertyInfo
        {
            #region Fields

            private static ILog Log => PlantToolLogger.LogHelper.Log();

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="name">Name</param>
            /// <param name="displayName">Display name</param>
            /// <param name="visible">Visible</param>
            /// <param name="readOnly">readOnly</param>
            /// <param name="isNew">Is new</param>
            public ClassPropertyInfo(string name, string displayName, bool visible, bool readOnly, bool isNew)
            {
                // Values are fixed here, because the setters are private and nothing else assigns
                // them.
                Name = name;
                DisplayName = displayName;
                Visible = visible;
                ReadOnly = readOnly;
                IsNew = isNew;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Name property
            /// </summary>
            public static string NameProperty => "Name";

            /// <summary>
            /// Gets the name of the property.
            /// </summary>
            public string Name
            {
                get;
                private set;
            }

            /// <summary>
            /// User display name property
            /// </summary>
            public static string UserDisplayNameProperty => "UserDisplayName";

            /// <summary>
            /// Gets the name in the user interface table.
            /// </summary>
            public string UserDisplayName
            {
                // New properties show with a leading asterisk: DisplayName "Length" with IsNew
                // true appears as "*Length". Every entry built in LoadUpdateClassProperties passes
                // false, so those entries show the plain name.
                get { return IsNew ? "*" + DisplayName : DisplayName; }
            }

            /// <summary>
            /// Gets the display name.
            /// </summary>
            public string DisplayName
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets a value indicating whether the property is visible.
            /// </summary>
            public bool Visible
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets a value indicating whether the property is read only.
            /// </summary>
            public bool ReadOnly
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets a value indicating whether the property is new.
            /// </summary>
            public bool IsNew
            {
                get;
                private set;
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// While true, OnDataGridView_CellValueChanged returns at once, so cell values set by code
        /// do not trigger UpdateLinkConfig.
        /// </summary>
        private bool _updatingDataGrid;

        private const string NewColumn = "New column";

        /// <summary>
        /// Backing list for the class property combo column. It is cleared and refilled in place,
        /// which is why UpdateClassPropertyColumnDataSource rebinds it.
        /// </summary>
        private readonly Collection<ClassPropertyInfo> _classPropertiesCol = new Collection<ClassPropertyInfo>();
        private readonly DataGridViewCellStyle _readOnlyCellStyle;

        private System.ComponentModel.IContainer components;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private Label _mappedFieldsLbl;
        private DataGridView _dataGridView;
        private DataGridViewComboBoxColumn _externalTableProperty;
        private DataGridViewComboBoxColumn _classPropertyColumn;
        private DataGridViewCheckBoxColumn _visibleOptionColumn;
        private DataGridViewCheckBoxColumn _keyColumn;

        #endregion Fields

        #region Properties

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wizard">Property wizard</param>
        public WizardPage06_MappedFields(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing before adding keeps the handler from being attached twice.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The language event is static and would keep a reference to this page, so the handler
            // is removed again when the page is disposed.
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            // Localize needs the controls that InitializeComponent has just created.
            Localize();
            _tableLayoutPanel.SetControlDoubleBuffer();
            _dataGridView.SetControlDoubleBuffer();

            _readOnlyCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
            _readOnlyCellStyle.BackColor = System.Drawing.Color.LightGray;
            _readOnlyCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            _readOnlyCellStyle.SelectionForeColor = System.Drawing.Color.Black;
        }
        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Indicates whether all information is entered.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                // The page counts as complete when catalog data is turned off, or when at least
                // one mapping exists. A null or empty MappedColumns list with catalog data on
                // keeps the wizard from treating the page as done.
                return !SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled ||
                    (SpecDrivenConfig.MappedColumns != null && SpecDrivenConfig.MappedColumns.Count > 0);
            }
        }

        /// <summary>
        /// Name of the wizard page.
        /// </summary>
        public override string PageName
        {
            get { return PlantToolsResources.MappedFieldsPage_Title; }
        }

        /// <summary>
        /// Wizard page description.
        /// </summary>
        public override string PageDescription
        {
            get { return PlantToolsResources.MappedFieldsPage_Description; }
        }

        /// <summary>
        /// Title of wizard page.
        /// </summary>
        public override string PageTitle
        {
            get { return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"; }
        }

        /// <summary>
        /// Entered in the wizard page.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // The grid is rebuilt first. The enabled state is set afterwards and depends only on
            // CatalogDataEnabled, so it replaces whatever Enabled value UpdateControls left.
            UpdateControls();

            if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _dataGridView.Enabled = false;
                return;
            }
            _dataGridView.Enabled = true;
        }

        /// <summary>
        /// Leaving the page.
        /// If false is returned, the leaving of the page is stopped.
        /// The page's performFinish method can be used to check wheter the wizard page
        /// validates.
        /// </summary>
        /// <returns></returns>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
                {
                    // Throws ValidationException on the first duplicate it finds. Any other
                    // exception is not caught here and propagates.
                    ValidateMappedColumns();
                }
                else
                {
                    return true;
                }
            }
            catch (ValidationException ex)
            {
                // The message is shown and false is returned, so the wizard stays on this page
                // until the duplicate is removed.
                ShowError(ex.Message);
                return false;
            }
            return true;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Localization.
        /// You should localize all controls in your wizard page.
        /// </summary>
        private void Localize()
        {
            // Called from the constructor, from the language-change handler and at the start of
            // each grid rebuild, so headers follow the current language.
            _mappedFieldsLbl.Text = PlantToolsResources.MappedFieldsPage_MappedFields;
            _externalTableProperty.HeaderText = PlantToolsResources.ExternalTableColumn;
            _classPropertyColumn.HeaderText = PlantToolsResources.ClassProperty;
            _visibleOptionColumn.HeaderText = PlantToolsResources.NewPropertyForm_VisibleAttribute;
            _keyColumn.HeaderText = PlantToolsResources.KeyOptionColumn;
       }

        /// <summary>
        /// Change culture.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Validate mapped columns
        /// </summary>
        private void ValidateMappedColumns()
        {
            // Compares every pair once: j starts after i, so n mappings give n*(n-1)/2 checks.
            for (int i = 0; i < SpecDrivenConfig.MappedColumns.Count; i++)
            {
                SpecDrivenConfig.MappedColumnInfo mapCol = SpecDrivenConfig.MappedColumns[i];

                // Check no duplicate mappings
                for (int j = i + 1; j < SpecDrivenConfig.MappedColumns.Count; j++)
                {
                    SpecDrivenConfig.MappedColumnInfo mapCol2 = SpecDrivenConfig.MappedColumns[j];

                    // The comparison ignores case, so "Tag" and "TAG" count as the same external
                    // column. For each pair, the external column is checked before the class
                    // property.
                    if (mapCol.ExternalColumn.ToUpper().Equals(mapCol2.ExternalColumn.ToUpper()))
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumn, mapCol.ExternalColumn));
                    }

                    // The class property is checked the same way. One property may not receive
                    // values from two external columns.
                    if (mapCol.ClassColumn.ToUpper().Equals(mapCol2.ClassColumn.ToUpper()))
                    {
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateClassColumn, mapCol.ClassColumn));
                    }
                }
            }
        }

        /// <summary>
        /// Update link config
        /// </summary>
        private void UpdateLinkConfig()
        {
            Localize();
            // The list is rebuilt from scratch, so its order follows the grid's row order.
            // Mappings without a usable row are dropped.
            SpecDrivenConfig.MappedColumns.Clear();

            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                // Rows with either combo still empty are skipped. This includes the grid's blank
                // new-entry row and rows the user has only half filled.
                if (row.Cells[_classPropertyColumn.Name].Value != null &&
                    row.Cells[_externalTableProperty.Name].Value != null)
                {
                    // The Tag is either a mapping loaded in UpdateControls or a fresh one from
                    // OnDataGridView_DefaultValuesNeeded. Rows without such a Tag are not saved.
                    var mapColInfo = row.Tag as SpecDrivenConfig.MappedColumnInfo;
                    if (mapColInfo != null)
                    {
                        // The combo cells hold the ValueMember, so ClassColumn receives the
                        // property Name rather than its display text.
                        mapColInfo.ClassColumn = (string)row.Cells[_classPropertyColumn.Name].Value;
                        mapColInfo.ExternalColumn = (string)row.Cells[_externalTableProperty.Name].Value;

                        // A null checkbox cell leaves the flag already stored on the
                        // MappedColumnInfo unchanged.
                        if (row.Cells[_visibleOptionColumn.Name].Value != null)
                        {
                            mapColInfo.Visible = (bool)row.Cells[_visibleOptionColumn.Name].Value;
                        }

                        if (row.Cells[_keyColumn.Name].Value != null)
                        {
                            mapColInfo.IsKey = (bool)row.Cells[_keyColumn.Name].Value;
                        }

                        SpecDrivenConfig.MappedColumns.Add(mapColInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Update controls
        /// </summary>
        private void UpdateControls()
        {
            Localize();

            // Clearing rows first means every early return below leaves an empty grid.
            _dataGridView.Rows.Clear();

            // Without a base class or an external table there is nothing to map, so the grid is
            // disabled.
            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName) ||
                string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
            {
                _dataGridView.Enabled = false;
                return;
            }

            IClassDefinition clsDef = Wizard.LinkConfigClassDefinition;
            if (clsDef == null)
            {
                _dataGridView.Enabled = false;
                return;
            }

            // With no data source the method returns with the grid empty and its Enabled state
            // left as it was.
            if (Wizard.ExternalDataSource == null)
            {
                return;
            }
            List<string> externalTableCols = Wizard.ExternalDataSource.GetTableColumnNames(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
            // Sorting orders the combo items alphabetically by List<string>'s default string
            // comparison.
            externalTableCols.Sort();

            _externalTableProperty.DataSource = externalTableCols;

            // The class properties must be loaded before the column is rebound, or the combo would
            // show the previous class's list.
            LoadUpdateClassProperties(clsDef);
            UpdateClassPropertyColumnDataSource();

            bool isTableUpdatable = Wizard.ExternalDataSource.IsUpdatable(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);

            try
            {
                // The flag is set for the whole fill. Otherwise each cell assignment below would
                // run UpdateLinkConfig, which clears MappedColumns while this loop enumerates it.
                _updatingDataGrid = true;

                if (SpecDrivenConfig.MappedColumns != null && SpecDrivenConfig.MappedColumns.Count > 0)
                {
                    List<SpecDrivenConfig.MappedColumnInfo> itemsToRemove = new List<FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.MappedColumnInfo>();
                    foreach (SpecDrivenConfig.MappedColumnInfo col in SpecDrivenConfig.MappedColumns)
                    {
                        // Contains is case-sensitive. A stored mapping to "Diameter" is removed if
                        // the table now only has "DIAMETER".
                        if (!externalTableCols.Contains(col.ExternalColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, col.ExternalColumn, SpecDrivenConfig.ExternalTableSettings.ExternalTableName));
                            itemsToRemove.Add(col);
                        }
                        else if (!clsDef.HasProperty(col.ClassColumn, false))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, col.ClassColumn, clsDef.LocalizedDisplayName));
                            itemsToRemove.Add(col);
                        }
                        else
                        {
                            // Rows.Add() returns the index of the new row, which is then used to
                            // fetch the row.
                            DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                            // The stored MappedColumnInfo object itself becomes the row's Tag, so
                            // later edits write into that same object.
                            row.Tag = col;
                            row.Cells[_classPropertyColumn.Name].Value = col.ClassColumn;
                            row.Cells[_externalTableProperty.Name].Value = col.ExternalColumn;
                            row.Cells[_visibleOptionColumn.Name].Value = col.Visible;
                            row.Cells[_keyColumn.Name].Value = col.IsKey;
                        }
                    }

                    // Removal waits until the loop ends, because the loop above enumerates
                    // MappedColumns. Reported mappings leave the configuration right away, not
                    // only when the user edits.
                    foreach (SpecDrivenConfig.MappedColumnInfo itemToRemove in itemsToRemove)
                    {
                        SpecDrivenConfig.MappedColumns.Remove(itemToRemove);
                    }
                }
            }
            finally
            {
                // Reset in finally so that an exception during the fill cannot leave edits
                // permanently ignored.
                _updatingDataGrid = false;
            }
        }

        /// <summary>
        /// Update the class property column's data source.
        /// </summary>
        private void UpdateClassPropertyColumnDataSource()
        {
            // Assigning null first forces the column to rebind, because the same collection
            // instance is assigned again after its contents changed.
            _classPropertyColumn.DataSource = null;
            _classPropertyColumn.DataSource = _classPropertiesCol;
            // The cell stores the property Name, matched against MappedColumnInfo.ClassColumn,
            // while the list shows UserDisplayName.
            _classPropertyColumn.ValueMember = ClassPropertyInfo.NameProperty;
            _classPropertyColumn.DisplayMember = ClassPropertyInfo.UserDisplayNameProperty;
        }

        /// <summary>
        /// Load class properties and update the class properties column in the collection.
        /// </summary>
        /// <param name="clsDef">Class definition</param>
        private void LoadUpdateClassProperties(IClassDefinition clsDef)
        {
            // The collection is reused across calls, so it is emptied before refilling.
            _classPropertiesCol.Clear();
            // Items are ordered by the definition's UserDisplayName. The text shown comes from
            // LocalizedDisplayName.
            foreach (IClassPropertyDefinition propDef in clsDef.Properties.OrderBy(o => o.UserDisplayName).ToList())
            {
                // Hidden is inverted into Visible. Every property loaded here is marked as not
                // new.
                ClassPropertyInfo info = new ClassPropertyInfo(propDef.Name, propDef.LocalizedDisplayName, !propDef.Hidden, propDef.ReadOnly, false);
                _classPropertiesCol.Add(info);
            }
        }

        // Cell value changed - update the link configuration
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores values written by UpdateControls, so loading the grid never rewrites the
            // configuration.
            if (_updatingDataGrid) return;

            // An index of -1 means a header cell, which holds no mapping value.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                // Any single change rebuilds the whole mapping list, then tells the wizard that
                // completeness may have changed.
                UpdateLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        // Attach the selection handler to the combo box editing control
        private void OnDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only the two combo columns produce a ComboBox editing control; checkbox cells have
            // none.
            ComboBox cmbBox = e.Control as ComboBox;
            if (cmbBox != null)
            {
                // DataGridView reuses its editing control across cells, so the handler is detached
                // before it is attached again. This keeps it from stacking up on every edit.
                cmbBox.SelectionChangeCommitted -= OnCmbBox_SelectionChangeCommitted;
                cmbBox.SelectionChangeCommitted += OnCmbBox_SelectionChangeCommitted;
            }
        }

        // Combo box selection committed.
        private void OnCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!Wizard.AllowAddingNewPropertiesForMappedFields)
            {
                return;
            }
        }

        /// <summary>
        /// DataGrid error event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //Does nothing
        }

        /// <summary>
        /// A new row has been added to the view.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Runs when the user starts a new row. The fresh MappedColumnInfo in Tag is what
            // UpdateLinkConfig later fills in and saves.
            if (e.Row != null)
            {
                try
                {
                    _updatingDataGrid = true;

                    SpecDrivenConfig.MappedColumnInfo mapColInfo = new SpecDrivenConfig.MappedColumnInfo();
                    e.Row.Tag = mapColInfo;
                }
                finally
                {
                    _updatingDataGrid = false;
                }
            }
        }

        /// <summary>
        /// A row has been deleted.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // A deleted row takes its Tag with it, so rebuilding drops that mapping from the
            // configuration.
            UpdateLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Commits check box edits immediately.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox change normally stays pending until the cell loses focus. Committing at
            // once fires CellValueChanged immediately, so a click updates the configuration
            // straight away.
            if (_dataGridView.IsCurrentCellDirty && _dataGridView.CurrentCell != null && _dataGridView.CurrentCell is DataGridViewCheckBoxCell)
            {
                _dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion Private methods

        #region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the page.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _dataGridView = new DataGridView();
            _externalTableProperty = new DataGridViewComboBoxColumn();
            _classPropertyColumn = new DataGridViewComboBoxColumn();
            _visibleOptionColumn = new DataGridViewCheckBoxColumn();
            _keyColumn = new DataGridViewCheckBoxColumn();
            _mappedFieldsLbl = new Label();
            _tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_dataGridView).BeginInit();
            SuspendLayout();

            // _tableLayoutPanel
            _tableLayoutPanel.ColumnCount = 4;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_dataGridView, 0, 1);
            _tableLayoutPanel.Controls.Add(_mappedFieldsLbl, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new System.Drawing.Size(466, 243);
            _tableLayoutPanel.TabIndex = 0;

            // _dataGridView
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridView.Columns.AddRange(new DataGridViewColumn[] { _externalTableProperty, _classPropertyColumn, _visibleOptionColumn, _keyColumn });
            _tableLayoutPanel.SetColumnSpan(_dataGridView, 4);
            _dataGridView.Dock = DockStyle.Fill;
            _dataGridView.EnableHeadersVisualStyles = false;
            _dataGridView.Location = new System.Drawing.Point(13, 26);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            _dataGridView.RowHeadersWidth = 25;
            _dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dataGridView.Size = new System.Drawing.Size(440, 204);
            _dataGridView.TabIndex = 10;
            _dataGridView.CellValueChanged += OnDataGridView_CellValueChanged;
            _dataGridView.CurrentCellDirtyStateChanged += OnDataGridView_CurrentCellDirtyStateChanged;
            _dataGridView.DataError += OnDataGridView_DataError;
            _dataGridView.DefaultValuesNeeded += OnDataGridView_DefaultValuesNeeded;
            _dataGridView.EditingControlShowing += OnDataGridView_EditingControlShowing;
            _dataGridView.UserDeletedRow += OnDataGridView_UserDeletedRow;

            // _externalTableProperty
            _externalTableProperty.FillWeight = 20F;
            _externalTableProperty.HeaderText = "External table column";
            _externalTableProperty.Name = "_externalTableProperty";

            // _classPropertyColumn
            _classPropertyColumn.FillWeight = 20F;
            _classPropertyColumn.HeaderText = "Class property";
            _classPropertyColumn.Name = "_classPropertyColumn";

            // _visibleOptionColumn
            _visibleOptionColumn.FillWeight = 5F;
            _visibleOptionColumn.HeaderText = "Visible";
            _visibleOptionColumn.Name = "_visibleOptionColumn";

            // _keyColumn
            _keyColumn.FillWeight = 5F;
            _keyColumn.HeaderText = "Key";
            _keyColumn.Name = "_keyColumn";

            // _mappedFieldsLbl
            _mappedFieldsLbl.AutoSize = true;
            _mappedFieldsLbl.Dock = DockStyle.Bottom;
            _mappedFieldsLbl.Location = new System.Drawing.Point(13, 10);
            _mappedFieldsLbl.Name = "_mappedFieldsLbl";
            _mappedFieldsLbl.Size = new System.Drawing.Size(76, 13);
            _mappedFieldsLbl.TabIndex = 9;
            _mappedFieldsLbl.Text = "Mapped fields:";

            // WizardPage06_MappedFields
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "WizardPage06_MappedFields";
            Size = new System.Drawing.Size(466, 243);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_dataGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion Designer
    }
}
