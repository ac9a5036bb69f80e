/*
 * Lets the user map columns of an external table to properties of a class, one grid row per
 * mapping, and keeps the wizard's LinkConfig.MappedColumns in step with that grid. UpdateControls
 * fills the grid from the config each time the page is entered. While filling, it drops mappings
 * whose external column or class property no longer exists. UpdateLinkConfig works the other way:
 * it rebuilds the config from the grid rows after each committed cell change, row deletion or
 * radio button change. The _updatingDataGrid flag keeps that reverse sync from running while code
 * fills rows. Leaving the page fails if two mappings share an external column or a class property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.AdvancedSettings;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    internal class MappedFieldsWizardPage : LinkConfigWizardPage
    {
        /// <summary>
        /// Resolved through LogHelper on each access; it is only used to record failures of the
        /// expression editor.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Bound as the data source of the class-property combo column, so its order is what the
        /// user sees. When adding properties is allowed, index 0 is the "new column" entry, which
        /// OnCmbBox_SelectionChangeCommitted relies on. It is rebuilt by LoadUpdateClassProperties
        /// and grows as new properties are added.
        /// </summary>
        private readonly Collection<ClassPropertyInfo> _classPropertiesCol = new Collection<ClassPropertyInfo>();
        /// <summary>
        /// One entry of the class-property combo: Name is the value stored in the cell and in
        /// MappedColumnInfo.ClassColumn, while UserDisplayName is the text shown.
        /// </summary>
        private class ClassPropertyInfo
        {
            public ClassPropertyInfo( string name, string displayName, bool visible, bool readOnly, bool isNew)
            {
                Name = name;
                DisplayName = displayName;
                Visible = visible ;
                ReadOnly = readOnly ;
                IsNew = isNew ;
            }

            /// <summary>
            /// These strings are used as ValueMember and DisplayMember, so they must match the
            /// property names for the combo binding to resolve.
            /// </summary>
            public static string NameProperty => "Name";

            public string Name { get; private set; }
            public static string UserDisplayNameProperty => "UserDisplayName";
            /// <summary>
            /// New properties are marked with a leading asterisk; for example, DisplayName
            /// "Pressure" with IsNew true shows "*Pressure".
            /// </summary>
            public string UserDisplayName =>  IsNew ? "*" + DisplayName : DisplayName;
            public string DisplayName { get; private set; }
            public bool Visible { get; private set; }
            public bool ReadOnly { get; private set; }
            public bool IsNew { get; private set; }
        }

        /// <summary>
        /// True while code writes cells itself, so CellValueChanged does not run UpdateLinkConfig
        /// against half-filled rows.
        /// </summary>
        private bool _updatingDataGrid;
        /// <summary>
        /// Name of the pseudo-entry that opens the new-property dialog; the text shown for it comes
        /// from the resource string instead.
        /// </summary>
        private const string NewColumn = "New column";
        /// <summary>
        /// Gray style applied to the write-back column when the external table cannot be updated.
        /// </summary>
        private readonly DataGridViewCellStyle _readOnlyCellStyle;

        private IContainer components;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private Label _mappedFieldsLbl;
        private DataGridView _dataGridView;
        private Label _multiplerecordslbl;
        private RadioButton _askUserRadioBtn;
        private RadioButton _selectFirstRadioBtn;
        private DataGridViewComboBoxColumn _externalTableProperty;
        private DataGridViewComboBoxColumn _classPropertyColumn;
        private DataGridViewCheckBoxColumn _writeBackOptionColumn;
        private DataGridViewCheckBoxColumn _clearValueOptionColumn;
        private DataGridViewButtonColumn _clearValueExpressionColumn;
        private DataGridViewCheckBoxColumn _overrideAcqModeColum;
        private DataGridViewComboBoxColumn _syncModeColumn;
        private DataGridViewCheckBoxColumn _documentReferenceColumn;

        public MappedFieldsWizardPage(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing before adding leaves exactly one registration of this handler for this
            // instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);

            Localize();
            _tableLayoutPanel.SetControlDoubleBuffer();
            _dataGridView.SetControlDoubleBuffer();

            // Takes a fresh default style from a throwaway checkbox column and grays it, with
            // black selection text so selected read-only cells keep the gray look.
            _readOnlyCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
            _readOnlyCellStyle.BackColor = System.Drawing.Color.LightGray;
            _readOnlyCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            _readOnlyCellStyle.SelectionForeColor = System.Drawing.Color.Black;

            // The clear-value column is three-state and stores CheckState values, not bools. This
            // lets UpdateLinkConfig cast cell values straight to CheckState, with Indeterminate
            // being the state tied to a clear-value expression.
            _clearValueOptionColumn.TrueValue = CheckState.Checked;
            _clearValueOptionColumn.FalseValue = CheckState.Unchecked;
            _clearValueOptionColumn.IndeterminateValue = CheckState.Indeterminate;
            _clearValueOptionColumn.ValueType = typeof(CheckState);

            _documentReferenceColumn.Visible = false;
        }

        /// <summary>
        /// The page counts as complete once at least one mapping exists; handlers call
        /// RaiseCompletedStatusChangedEvent after edits so this is read again.
        /// </summary>
        public override bool IsCompleted => LinkConfig.MappedColumns != null && LinkConfig.MappedColumns.Count > 0;

        public override string PageName => PlantToolsResources.MappedFieldsPage_Title;

        public override string PageNumber => string.Empty;

        public override string PageDescription => PlantToolsResources.MappedFieldsPage_Description;

        /// <summary>
        /// Rebuilds the grid on every entry, so a class or table chosen on another page is picked
        /// up.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        /// <summary>
        /// Returning false keeps the user on this page after the duplicate message is shown.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                ValidateMappedColumns();
            }
            catch (ValidationException ex)
            {
                ShowError(ex.Message);
                return false;
            }

            return true;
        }

        private void Localize()
        {
            _mappedFieldsLbl.Text = PlantToolsResources.MappedFieldsPage_MappedFields;

            _externalTableProperty.HeaderText = PlantToolsResources.ExternalTableColumn ;
            _classPropertyColumn.HeaderText = PlantToolsResources.ClassProperty ;
            _writeBackOptionColumn.HeaderText = PlantToolsResources.WriteBack ;
            _clearValueOptionColumn.HeaderText = PlantToolsResources.ClearValue ;
            _overrideAcqModeColum.HeaderText = PlantToolsResources.OverrideAcquisitionMode ;
            _syncModeColumn.HeaderText = PlantToolsResources.SyncMode;

            _multiplerecordslbl.Text = PlantToolsResources.MappedFieldsPage_multirecordText;
            _askUserRadioBtn.Text = PlantToolsResources.MappedFieldsPage_AskUser;
            _selectFirstRadioBtn.Text =  PlantToolsResources.MappedFieldsPage_SelectFirst;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Compares every pair of mappings and throws on the first pair that shares an external
        /// column, or else a class column, with the external column checked first. For example,
        /// rows A→X and B→X report class column X. An empty list passes.
        /// </summary>
        private void ValidateMappedColumns()
        {
            for ( var i = 0; i < LinkConfig.MappedColumns.Count; i ++)
            {
                var info = LinkConfig.MappedColumns[i] ;
                for ( var j = i+1; j < LinkConfig.MappedColumns.Count; j ++)
                {
                    var infoN = LinkConfig.MappedColumns[j];
                    if( info.ExternalColumn == infoN.ExternalColumn)
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumn, info.ExternalColumn));
                    if(info.ClassColumn == infoN.ClassColumn)
                        throw new ValidationException(string.Format (PlantToolsResources.DuplicateClassColumn, info.ClassColumn));
                }
            }
        }

        /// <summary>
        /// Clears MappedColumns and re-adds the MappedColumnInfo held in each row's Tag. Fields the
        /// grid does not show, such as ClearValueExpression, therefore survive. Rows missing either
        /// combo value, including the placeholder new row, are left out of the config.
        /// </summary>
        private void UpdateLinkConfig()
        {
            LinkConfig.MappedColumns.Clear();
            // The override column is shown for every link type except ContentSheetFree.
            _dataGridView.Columns[_overrideAcqModeColum.Name].Visible = (LinkConfig.LinkType != LinkConfigType.ContentSheetFree);

            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                if (row.Cells[_classPropertyColumn.Name].Value != null && row.Cells[_externalTableProperty.Name].Value != null)
                {
                    if (row.Tag is PlantLinkConfig.MappedColumnInfo mappedInfo)
                    {
                        mappedInfo.ClassColumn = (string)row.Cells[_classPropertyColumn.Name].Value;
                        // Looks up the combo entry for the chosen name. Only properties added
                        // through this page carry their display name, visibility and read-only
                        // flag into ClassNewColumnInfo.
                        var classPropInfo = _classPropertiesCol.First(x => x.Name.Equals(mappedInfo.ClassColumn));
                        if (classPropInfo != null && classPropInfo.IsNew)
                            mappedInfo.ClassNewColumnInfo = new PlantLinkConfig.ClassNewColumnInfo()
                            {
                                Visible = classPropInfo.Visible,
                                ReadOnly = classPropInfo.ReadOnly,
                                DisplayName = classPropInfo.DisplayName
                            };

                        mappedInfo.ExternalColumn = (string)row.Cells[_externalTableProperty.Name].Value;
                        if (row.Cells[_writeBackOptionColumn.Name].Value != null)
                            mappedInfo.WriteBack = (bool)row.Cells[_writeBackOptionColumn.Name].Value;

                        // The checkbox tooltip shows the expression only when an expression exists
                        // and the state is Indeterminate. The button tooltip offers to change an
                        // existing expression or to set a new one.
                        var clearValueExpressionExists = !string.IsNullOrEmpty(mappedInfo.ClearValueExpression);
                        if (row.Cells[_clearValueOptionColumn.Name] is DataGridViewCheckBoxCell clearValueOptionCell)
                        {
                            // The cast relies on the column's ValueType having been set to
                            // CheckState in the constructor.
                            var clearValueState = (CheckState)clearValueOptionCell.Value;
                            mappedInfo.ClearValue = mappedInfo.ConvertCheckStateToString(clearValueState);
                            clearValueOptionCell.ToolTipText = clearValueExpressionExists && clearValueState == CheckState.Indeterminate
                                ? PlantToolsResources.ClearValue_ToolTip + "\n" + mappedInfo.ClearValueExpression
                                : string.Empty;
                        }

                        row.Cells[_clearValueExpressionColumn.Name].ToolTipText = clearValueExpressionExists
                            ? PlantToolsResources.ClearValue_ChangeExpression_ToolTip + "\n" + mappedInfo.ClearValueExpression
                            : PlantToolsResources.ClearValue_SetExpression_ToolTip ;

                        if (row.Cells[_syncModeColumn.Name].Value != null)
                            mappedInfo.SyncMode = (SyncMode)row.Cells[_syncModeColumn.Name].Value;
                        if (row.Cells[_overrideAcqModeColum.Name].Value != null)
                            mappedInfo.OverrideAcquisitionMode = (bool)row.Cells[_overrideAcqModeColum.Name].Value;
                        LinkConfig.MappedColumns.Add(mappedInfo);
                    }
                }
            }

            // The radio buttons decide the multiple-record behavior, which is written only when it
            // differs from the stored value.
            MutipleRecordBehaviorConfigType behaviorType = _askUserRadioBtn.Checked
                ? MutipleRecordBehaviorConfigType.AskUser
                : MutipleRecordBehaviorConfigType.SelectFirst;
            if (behaviorType != LinkConfig.MutipleRecordBehaviorType)
                LinkConfig.MutipleRecordBehaviorType = behaviorType;
        }

        /// <summary>
        /// Clears the grid, then disables it and stops if the class name, the external table name
        /// or the class definition is missing. With no external data source, it stops with the grid
        /// enabled but empty. Otherwise it binds the three combo columns and adds one row per
        /// mapping that still fits the table and class.
        /// </summary>
        private void UpdateControls()
        {
            _dataGridView.Rows.Clear();

            if (string.IsNullOrEmpty(LinkConfig.ClassName) || string.IsNullOrEmpty(LinkConfig.DataSource.ExternalTableName))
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

            _dataGridView.Enabled = true;

            if (Wizard.ExternalDataSource == null)
                return;
            
            var tableCols = Wizard.ExternalDataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);

            _externalTableProperty.DataSource = tableCols;
            // The class-property list is loaded and bound before rows are added; the loop below
            // appends new properties from the config to the same collection.
            LoadUpdateClassProperties(clsDef);
            UpdateClassPropertyColumnDataSource();
            _syncModeColumn.DataSource = PrepareSyncModeColumnDataSource();
            _syncModeColumn.ValueMember = SyncModeValue.ValueProperty;
            _syncModeColumn.DisplayMember = SyncModeValue.DisplayNameProperty;

            var isUpdatable = Wizard.ExternalDataSource.IsUpdatable(LinkConfig.DataSource.ExternalTableName);
            // The try/finally resets the flag even if filling a row throws, so later user edits
            // still reach the config.
            try
            {
                _updatingDataGrid = true;
                if (!isUpdatable)
                {
                    // For a table that cannot be updated, the write-back column becomes gray and
                    // read-only, and the loop below forces stored WriteBack flags to false.
                    _writeBackOptionColumn.DefaultCellStyle = _readOnlyCellStyle;
                    _writeBackOptionColumn.CellTemplate.ToolTipText = "The write back feature is disabled because the external view/table is not updatable";
                    _writeBackOptionColumn.ReadOnly = true;
                }
                else
                {
                    // A fresh default style undoes the gray look left from a previous visit to a
                    // table that could not be updated.
                    _writeBackOptionColumn.DefaultCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
                    _writeBackOptionColumn.CellTemplate.ToolTipText = string.Empty;
                    _writeBackOptionColumn.ReadOnly = false;
                }

                if (LinkConfig.MappedColumns != null && LinkConfig.MappedColumns.Count > 0)
                {
                    // Removals are collected and applied after the loop, so MappedColumns is not
                    // modified while it is being enumerated.
                    var toBeRemoved = new List<PlantLinkConfig.MappedColumnInfo>();
                    foreach (var mappedInfo in LinkConfig.MappedColumns)
                    {
                        if (!tableCols.Contains(mappedInfo.ExternalColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, mappedInfo.ExternalColumn, LinkConfig.DataSource.ExternalTableName));
                            toBeRemoved.Add(mappedInfo);
                        }
                        else
                        {
                            // A property missing from the class is kept only if the mapping
                            // created it as new; it is re-added to the combo list so the cell can
                            // display it. Otherwise the mapping is dropped with an error.
                            if (!clsDef.HasProperty(mappedInfo.ClassColumn))
                            {
                                if (mappedInfo.IsNewClassProperty)
                                {
                                    var clsPropInfo = new ClassPropertyInfo(mappedInfo.ClassColumn, mappedInfo.ClassNewColumnInfo.DisplayName, mappedInfo.ClassNewColumnInfo.Visible, mappedInfo.ClassNewColumnInfo.ReadOnly, true);
                                    _classPropertiesCol.Add(clsPropInfo);
                                }
                                else
                                {
                                    ShowError(string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, mappedInfo.ClassColumn, clsDef.LocalizedDisplayName));
                                    toBeRemoved.Add(mappedInfo);
                                    continue;
                                }                                
                            }
                            // This changes the config object itself, not just the cell.
                            if (mappedInfo.WriteBack && !isUpdatable)
                                mappedInfo.WriteBack = false;
                            // Rows.Add returns the new row's index. The Tag links the row to its
                            // MappedColumnInfo, which UpdateLinkConfig later updates in place.
                            DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                            row.Tag = mappedInfo;
                            row.Cells[_classPropertyColumn.Name].Value = mappedInfo.ClassColumn;
                            row.Cells[_externalTableProperty.Name].Value = mappedInfo.ExternalColumn;
                            row.Cells[_writeBackOptionColumn.Name].Value = mappedInfo.WriteBack;
                            row.Cells[_clearValueOptionColumn.Name].Value = mappedInfo.ConvertStringToCheckState(mappedInfo.ClearValue);
                            row.Cells[_overrideAcqModeColum.Name].Value = mappedInfo.OverrideAcquisitionMode;
                            row.Cells[_syncModeColumn.Name].Value = mappedInfo.SyncMode;
                        }
                    }

                    foreach (var removedInfo in toBeRemoved)
                    {
                        LinkConfig.MappedColumns.Remove(removedInfo);
                    }
                }
            }
            finally
            {
                _updatingDataGrid = false;
            }
            // Set after the flag is reset: if the checked state changes, its CheckedChanged
            // handler runs UpdateLinkConfig against the newly filled grid.
            if (LinkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser )
                _askUserRadioBtn.Checked = true;
            else
                _selectFirstRadioBtn.Checked = true;
        }

        /// <summary>
        /// Setting the data source to null and then reassigning the same collection makes the
        /// column rebind, picking up entries appended since the last binding.
        /// </summary>
        private void UpdateClassPropertyColumnDataSource()
        {
            _classPropertyColumn.DataSource = null;
            _classPropertyColumn.DataSource = _classPropertiesCol;
            _classPropertyColumn.ValueMember = ClassPropertyInfo.NameProperty;
            _classPropertyColumn.DisplayMember = ClassPropertyInfo.UserDisplayNameProperty;
        }

        /// <summary>
        /// Order: the "new column" entry first when adding is allowed, then the class properties in
        /// definition order, with hidden properties marked not visible.
        /// </summary>
        private void LoadUpdateClassProperties(IClassDefinition clsDef)
        {
            _classPropertiesCol.Clear();
            if (Wizard.AllowAddingNewPropertiesForMappedFields)
                _classPropertiesCol.Add(new ClassPropertyInfo(NewColumn, PlantToolsResources.NewColumn, true, false, false));
            foreach (IClassPropertyDefinition prop in clsDef.Properties)
            {
                var prpInfo = new ClassPropertyInfo(prop.Name, prop.LocalizedDisplayName, !prop.Hidden, prop.ReadOnly, false);
                _classPropertiesCol.Add(prpInfo);
            }
        }

        /// <summary>
        /// Builds one entry per SyncMode value, skipping values whose display name is blank so they
        /// cannot be chosen.
        /// </summary>
        private static List<SyncModeValue> PrepareSyncModeColumnDataSource()
        {
            List<SyncModeValue> syncModes = new List<SyncModeValue>();

            foreach (var value in Enum.GetValues(typeof(SyncMode)))
            {
                SyncModeValue syncMode = new SyncModeValue((SyncMode)value);
                if (!string.IsNullOrWhiteSpace(syncMode.DisplayName))
                    syncModes.Add(syncMode);
            }
            return syncModes;
        }

        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid)
                return;
            // Index -1 means a header cell, which carries no mapping data.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdateLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// The grid reuses its editing controls, so removing before adding stops the handler from
        /// stacking up on each edit. It is attached to every combo editor, and the handler tells
        /// them apart.
        /// </summary>
        private void OnDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox comboBox)
            {
                comboBox.SelectionChangeCommitted -= OnCmbBox_SelectionChangeCommitted;
                comboBox.SelectionChangeCommitted += OnCmbBox_SelectionChangeCommitted;
            }
        }

        /// <summary>
        /// Acts only when index 0 of the class-property combo is chosen. On OK, it appends the new
        /// property, rebinds and selects that last entry. On cancel, it clears the selection.
        /// </summary>
        private void OnCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!Wizard.AllowAddingNewPropertiesForMappedFields)
                return;

            if (sender is ComboBox comboBox)
            {
                // Comparing data sources tells the class-property combo apart from the
                // external-column and sync-mode combos, whose index 0 is an ordinary value.
                if (comboBox.SelectedIndex == 0 && comboBox.DataSource == _classPropertyColumn.DataSource) // the add new column selected
                {
                    IClassDefinition clsDef = Wizard.LinkConfigClassDefinition;
                    if (clsDef != null)
                    {
                        var propNameValidator = new NewPropertyNameValidator(clsDef);
                        IValidator propDisplayValidator = new PropertyDisplayNameValidator();
                        var form = new NewPropertyForm(propNameValidator ,  propDisplayValidator);
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            ClassPropertyInfo clsPropInfo = new ClassPropertyInfo(form.PropertyName, form.DisplayName, form.VisibleOption, form.ReadOnlyOption, true);
                            _classPropertiesCol.Add(clsPropInfo);
                            UpdateClassPropertyColumnDataSource();
                            comboBox.SelectedIndex = _classPropertiesCol.Count - 1;
                        }
                        else
                        {
                            comboBox.SelectedIndex = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left empty so the grid does not show its default error dialog for these cases.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //ignore the error when combobox column gets the values from new added lines
        }

        /// <summary>
        /// Runs when the user starts the new row: a fresh MappedColumnInfo goes into the Tag and
        /// its defaults fill the cells. Once both combos are set, UpdateLinkConfig adds that object
        /// to the config.
        /// </summary>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                try
                {
                    _updatingDataGrid = true;
                    PlantLinkConfig.MappedColumnInfo mappedInfo = new PlantLinkConfig.MappedColumnInfo();
                    e.Row.Tag = mappedInfo;
                    e.Row.Cells[_writeBackOptionColumn.Name].Value = mappedInfo.WriteBack;
                    e.Row.Cells[_clearValueOptionColumn.Name].Value = mappedInfo.ConvertStringToCheckState(mappedInfo.ClearValue);
                    e.Row.Cells[_clearValueExpressionColumn.Name].Value = mappedInfo.ClearValueExpression;
                    e.Row.Cells[_overrideAcqModeColum.Name].Value = mappedInfo.OverrideAcquisitionMode;
                    e.Row.Cells[_syncModeColumn.Name].Value = mappedInfo.SyncMode;
                }
                finally
                {
                    _updatingDataGrid = false;
                }
            }
        }

        /// <summary>
        /// Rebuilding from the remaining rows drops the deleted mapping from the config.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// A checkbox edit would otherwise stay pending until the cell loses focus. Committing at
        /// once raises CellValueChanged, so the config changes on the click itself.
        /// </summary>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_dataGridView.IsCurrentCellDirty && _dataGridView.CurrentCell != null)
            {
                if (_dataGridView.CurrentCell is DataGridViewCheckBoxCell)
                    _dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit); //immediately send the check box value to the underlying DataGridView cell
            }
        }

        /// <summary>
        /// Moving the selection fires both radio handlers, one for the button unchecked and one for
        /// the button checked; each runs a full rebuild, so running twice gives the same result.
        /// </summary>
        private void OnAskUserRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }

        private void OnSelectFirstRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }

        /// <summary>
        /// Handles two clicks: the expression button opens the expression editor, and clicking an
        /// Indeterminate clear-value box with no expression resets it to Unchecked. Both paths
        /// change mappedInfo directly and then reload the grid from it.
        /// </summary>
        private void OnDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            if ( e.RowIndex >= 0 )
            {
                DataGridViewRow row = dgv.Rows[e.RowIndex] ;
                DataGridViewColumn column = dgv.Columns[e.ColumnIndex];

                bool updateAndReloadTable = false;
                if ( row.Tag is PlantLinkConfig.MappedColumnInfo mappedInfo )
                {
                    if (column is DataGridViewButtonColumn && column.Name == _clearValueExpressionColumn.Name)
                    {
                        try
                        {
                            IClassDefinition clsDef = Wizard.LinkConfigClassDefinition;
                            if (clsDef != null)
                            {
                                var dlg = new ExpressionEditor(mappedInfo.ClearValueExpression, clsDef);
                                if (dlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    mappedInfo.ClearValueExpression = dlg.Expression.Trim();
                                    // The expression is trimmed, and its presence sets the state:
                                    // for example "  x  " becomes "x" and Indeterminate, while an
                                    // empty result becomes Unchecked.
                                    mappedInfo.ClearValue = mappedInfo.ConvertCheckStateToString(string.IsNullOrEmpty(mappedInfo.ClearValueExpression) ? CheckState.Unchecked : CheckState.Indeterminate);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            GenericDialog.ShowError(this, PlantToolsResources.ClearValue_ExpressionEditor_Title, ex.Message);
                            Log.Error(ex.Message, ex);
                        }
                        // The reload also happens after a cancel or an error, which redraws the
                        // row from mappedInfo.
                        updateAndReloadTable = true;
                    }
                    else if (column is DataGridViewCheckBoxColumn && column.Name == _clearValueOptionColumn.Name)
                    {
                        var cell = (DataGridViewCheckBoxCell)row.Cells[e.ColumnIndex];

                        if (string.IsNullOrEmpty(mappedInfo.ClearValueExpression) && (CheckState)cell.Value == CheckState.Indeterminate)
                        {
                            // if the clear value expression is none and the cell value is in indeterminate state then uncheck the checkbox.
                            // actually, when a checkbox is in indeterminate state, a click will switch its value to null and will blocked a double-click at all. We don't want that
                            mappedInfo.ClearValue = mappedInfo.ConvertCheckStateToString(CheckState.Unchecked);
                            updateAndReloadTable = true;
                        }
                    }
                }

                if ( updateAndReloadTable)
                {
                    // UpdateControls must come first so the cells show the ClearValue just set on
                    // mappedInfo. UpdateLinkConfig then reads them back and refreshes the
                    // tooltips. In the reverse order, the stale cell value would overwrite
                    // mappedInfo.ClearValue.
                    UpdateControls();
                    UpdateLinkConfig();
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a four-column table with the heading label on top, the grid spanning
        /// all columns and filling the spare height, and the multiple-record label and radio
        /// buttons in the bottom row. It wires every grid and radio event handler. The clear-value
        /// column is made three-state and shows "Unchecked" for null cells.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle clearValueCellStyle = new DataGridViewCellStyle();
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _askUserRadioBtn = new RadioButton();
            _dataGridView = new DataGridView();
            _externalTableProperty = new DataGridViewComboBoxColumn();
            _classPropertyColumn = new DataGridViewComboBoxColumn();
            _writeBackOptionColumn = new DataGridViewCheckBoxColumn();
            _clearValueOptionColumn = new DataGridViewCheckBoxColumn();
            _clearValueExpressionColumn = new DataGridViewButtonColumn();
            _overrideAcqModeColum = new DataGridViewCheckBoxColumn();
            _syncModeColumn = new DataGridViewComboBoxColumn();
            _documentReferenceColumn = new DataGridViewCheckBoxColumn();
            _mappedFieldsLbl = new Label();
            _selectFirstRadioBtn = new RadioButton();
            _multiplerecordslbl = new Label();
            _tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_dataGridView).BeginInit();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 4;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_askUserRadioBtn, 0, 2);
            _tableLayoutPanel.Controls.Add(_dataGridView, 0, 1);
            _tableLayoutPanel.Controls.Add(_mappedFieldsLbl, 0, 0);
            _tableLayoutPanel.Controls.Add(_selectFirstRadioBtn, 1, 2);
            _tableLayoutPanel.Controls.Add(_multiplerecordslbl, 0, 2);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new System.Drawing.Size(555, 263);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _askUserRadioBtn
            // 
            _askUserRadioBtn.AutoSize = true;
            _askUserRadioBtn.Location = new System.Drawing.Point(165, 229);
            _askUserRadioBtn.Name = "_askUserRadioBtn";
            _askUserRadioBtn.Size = new System.Drawing.Size(68, 17);
            _askUserRadioBtn.TabIndex = 14;
            _askUserRadioBtn.TabStop = true;
            _askUserRadioBtn.Text = "Ask User";
            _askUserRadioBtn.UseVisualStyleBackColor = true;
            _askUserRadioBtn.CheckedChanged += OnAskUserRadioBtn_CheckedChanged;
            // 
            // _dataGridView
            // 
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                _externalTableProperty,
                _classPropertyColumn,
                _writeBackOptionColumn,
                _clearValueOptionColumn,
                _clearValueExpressionColumn,
                _overrideAcqModeColum,
                _syncModeColumn,
                _documentReferenceColumn});
            _tableLayoutPanel.SetColumnSpan(_dataGridView, 4);
            _dataGridView.Dock = DockStyle.Fill;
            _dataGridView.EnableHeadersVisualStyles = false;
            _dataGridView.Location = new System.Drawing.Point(13, 26);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            _dataGridView.RowHeadersWidth = 25;
            _dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dataGridView.Size = new System.Drawing.Size(529, 197);
            _dataGridView.TabIndex = 10;
            _dataGridView.CellContentClick += OnDataGridView_CellContentClick;
            _dataGridView.CellValueChanged += OnDataGridView_CellValueChanged;
            _dataGridView.CurrentCellDirtyStateChanged += OnDataGridView_CurrentCellDirtyStateChanged;
            _dataGridView.DataError += OnDataGridView_DataError;
            _dataGridView.DefaultValuesNeeded += OnDataGridView_DefaultValuesNeeded;
            _dataGridView.EditingControlShowing += OnDataGridView_EditingControlShowing;
            _dataGridView.UserDeletedRow += OnDataGridView_UserDeletedRow;
            // 
            // _externalTableProperty
            // 
            _externalTableProperty.FillWeight = 38.37563F;
            _externalTableProperty.HeaderText = "External table column";
            _externalTableProperty.Name = "_externalTableProperty";
            // 
            // _classPropertyColumn
            // 
            _classPropertyColumn.FillWeight = 38.37563F;
            _classPropertyColumn.HeaderText = "Class property";
            _classPropertyColumn.Name = "_classPropertyColumn";
            // 
            // _writeBackOptionColumn
            // 
            _writeBackOptionColumn.FillWeight = 26.86295F;
            _writeBackOptionColumn.HeaderText = "Write back";
            _writeBackOptionColumn.Name = "_writeBackOptionColumn";
            // 
            // _clearValueOptionColumn
            // 
            clearValueCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            clearValueCellStyle.NullValue = "Unchecked";
            _clearValueOptionColumn.DefaultCellStyle = clearValueCellStyle;
            _clearValueOptionColumn.FillWeight = 17.26904F;
            _clearValueOptionColumn.HeaderText = "Clear Value";
            _clearValueOptionColumn.Name = "_clearValueOptionColumn";
            _clearValueOptionColumn.ThreeState = true;
            // 
            // _clearValueExpressionColumn
            // 
            _clearValueExpressionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            _clearValueExpressionColumn.FillWeight = 8.121827F;
            _clearValueExpressionColumn.HeaderText = "";
            _clearValueExpressionColumn.Name = "_clearValueExpressionColumn";
            _clearValueExpressionColumn.Resizable = DataGridViewTriState.False;
            _clearValueExpressionColumn.Text = "";
            _clearValueExpressionColumn.Width = 21;
            // 
            // _overrideAcqModeColum
            // 
            _overrideAcqModeColum.FillWeight = 30.70051F;
            _overrideAcqModeColum.HeaderText = "Override Acquisition Mode";
            _overrideAcqModeColum.Name = "_overrideAcqModeColum";
            // 
            // _syncModeColumn
            // 
            _syncModeColumn.FillWeight = 40.29441F;
            _syncModeColumn.HeaderText = "Sync mode";
            _syncModeColumn.Name = "_syncModeColumn";
            // 
            // _documentReferenceColumn
            // 
            _documentReferenceColumn.FillWeight = 26.86295F;
            _documentReferenceColumn.HeaderText = "Document link";
            _documentReferenceColumn.Name = "_documentReferenceColumn";
            // 
            // _mappedFieldsLbl
            // 
            _mappedFieldsLbl.AutoSize = true;
            _mappedFieldsLbl.Dock = DockStyle.Bottom;
            _mappedFieldsLbl.Location = new System.Drawing.Point(13, 10);
            _mappedFieldsLbl.Name = "_mappedFieldsLbl";
            _mappedFieldsLbl.Size = new System.Drawing.Size(146, 13);
            _mappedFieldsLbl.TabIndex = 9;
            _mappedFieldsLbl.Text = "Mapped fields:";
            // 
            // _selectFirstRadioBtn
            // 
            _selectFirstRadioBtn.AutoSize = true;
            _selectFirstRadioBtn.Location = new System.Drawing.Point(239, 229);
            _selectFirstRadioBtn.Name = "_selectFirstRadioBtn";
            _selectFirstRadioBtn.Size = new System.Drawing.Size(158, 17);
            _selectFirstRadioBtn.TabIndex = 13;
            _selectFirstRadioBtn.TabStop = true;
            _selectFirstRadioBtn.Text = "Select first matching records";
            _selectFirstRadioBtn.UseVisualStyleBackColor = true;
            _selectFirstRadioBtn.CheckedChanged += OnSelectFirstRadioBtn_CheckedChanged;
            // 
            // _multiplerecordslbl
            // 
            _multiplerecordslbl.AutoSize = true;
            _multiplerecordslbl.Dock = DockStyle.Fill;
            _multiplerecordslbl.Location = new System.Drawing.Point(13, 229);
            _multiplerecordslbl.Margin = new Padding(3);
            _multiplerecordslbl.Name = "_multiplerecordslbl";
            _multiplerecordslbl.Size = new System.Drawing.Size(146, 21);
            _multiplerecordslbl.TabIndex = 11;
            _multiplerecordslbl.Text = "Behavior for multiple records :";
            _multiplerecordslbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MappedFieldsWizardPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "MappedFieldsWizardPage";
            Size = new System.Drawing.Size(555, 263);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)_dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
