/*
 * Lets the user map external table columns to class properties in a grid, with per-mapping options
 * for write back, clear value, acquisition mode override and sync mode, plus a choice of behavior
 * when several records match. Each time the page is entered, UpdateControls rebuilds the grid from
 * LinkConfig.MappedColumns and drops mappings whose external column or class property no longer
 * exists. Each row's Tag holds its MappedColumnInfo, and UpdateLinkConfig rebuilds MappedColumns
 * from those Tags after edits. The _updatingDataGrid flag keeps programmatic cell writes from
 * starting that rebuild. Leaving the page is refused while any external column or class property
 * is mapped twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using log4net;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using PlantLinkConfig = FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    /// <summary>
    /// The page that allows the user to select the columns to map from the external table to the class
    /// </summary>
    internal partial class MappedFieldsWizardPage : LinkConfigWizardPage
    {
        private static ILog Log => LogHelper.Log();

        #region Fields

        /// <summary>Stores the classproperties information.</summary>
        private readonly Collection<ClassPropertyInfo> _classPropertiesCol = new Collection<ClassPropertyInfo>();

        /// <summary>
        /// Only OnDataGridView_CellValueChanged reads this flag. It is set while code fills cells,
        /// so half-filled rows are not written back into LinkConfig mid-load.
        /// </summary>
        private bool _updatingDataGrid;

        /// <summary>
        /// Name of the placeholder entry placed at index 0 of the class property list when new
        /// properties are allowed. OnCmbBox_SelectionChangeCommitted treats choosing index 0 as a
        /// request to create a property.
        /// </summary>
        private const string NewColumn = "New column";
        
        /// <summary>
        /// Gray style put on the write-back column when the external table cannot be updated.
        /// </summary>
        private readonly DataGridViewCellStyle _readOnlyCellStyle;

        /// <summary>
        /// The write-back column's original style, captured in the constructor so UpdateControls
        /// can restore it once the table becomes updatable again.
        /// </summary>
        private readonly DataGridViewCellStyle _writeBackDefaultCellStyle;
        #endregion

        #region Constructors

        public MappedFieldsWizardPage(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it keeps this instance subscribed at most once to
            // the language-change event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before Localize and the column settings below, because it creates the
            // controls they use.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(_dataGridView);
            // Captured before UpdateControls can replace the column's DefaultCellStyle with the
            // read-only one.
            _writeBackDefaultCellStyle = _writeBackOptionColumn.DefaultCellStyle;
            // Built from a separate new column's style, so the gray colors set below are not
            // applied to the write-back column's own style.
            _readOnlyCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
            _readOnlyCellStyle.BackColor = System.Drawing.Color.LightGray;
            _readOnlyCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            _readOnlyCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            // The clear value column is three-state and holds CheckState values rather than bools.
            // UpdateLinkConfig casts cell values to CheckState, and UpdateControls and
            // OnDataGridView_DefaultValuesNeeded write CheckState values.
            _clearValueOptionColumn.TrueValue = CheckState.Checked;
            _clearValueOptionColumn.FalseValue = CheckState.Unchecked;
            _clearValueOptionColumn.IndeterminateValue = CheckState.Indeterminate;
            _clearValueOptionColumn.ValueType = typeof(CheckState);
            _documentReferenceColumn.Visible = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True only when MappedColumns is non-null and has at least one entry.
        /// </summary>
        public override bool IsCompleted => LinkConfig.MappedColumns is {Count: > 0};

        public override string PageName => PlantToolsResources.MappedFieldsPage_Title;

        public override string PageNumber => string.Empty;

        public override string PageDescription => PlantToolsResources.MappedFieldsPage_Description;            

        /// <summary>
        /// Rebuilt on every entry, so a class or table changed on another page is reflected here.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        /// <summary>
        /// Returning false keeps the wizard on this page after showing the duplicate message.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                ValidateMappedColumns();
                return true;
            }
            catch (ValidationException ex)
            {
                ShowError(ex.Message);
                return false;
            }
        }

        private void Localize()
        {
            _mappedFieldsLbl.Text = PlantToolsResources.MappedFieldsPage_MappedFields;
            _externalTableProperty.HeaderText = PlantToolsResources.ExternalTableColumn;
            _classPropertyColumn.HeaderText = PlantToolsResources.ClassProperty;
            _writeBackOptionColumn.HeaderText = PlantToolsResources.WriteBack;
            _clearValueOptionColumn.HeaderText = PlantToolsResources.ClearValue;
            _overrideAcqModeColum.HeaderText = PlantToolsResources.OverrideAcquisitionMode;
            _syncModeColumn.HeaderText = PlantToolsResources.SyncMode;
            _multiplerecordslbl.Text = PlantToolsResources.MappedFieldsPage_multirecordText;
            _askUserRadioBtn.Text = PlantToolsResources.MappedFieldsPage_AskUser;
            _selectFirstRadioBtn.Text = PlantToolsResources.MappedFieldsPage_SelectFirst;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Compares every pair (i, j) with j &gt; i and throws on the first match, testing the
        /// external column before the class column. Example: mappings (A, X) and (B, X) differ on
        /// external column, share class column X, and throw DuplicateClassColumn formatted with X.
        /// The == comparison is ordinal and case-sensitive.
        /// </summary>
        private void ValidateMappedColumns()
        {
            for (int i = 0; i < LinkConfig.MappedColumns.Count; ++i)
            {
                var item = LinkConfig.MappedColumns[i];

                for (int j = i + 1; j < LinkConfig.MappedColumns.Count; j++)
                {
                    var subsequentItem = LinkConfig.MappedColumns[j];
                    if(item.ExternalColumn == subsequentItem.ExternalColumn)
                    {
                        throw new ValidationException(
                            string.Format(PlantToolsResources.DuplicateExtColumn, item.ExternalColumn));
                    }

                    if(item.ClassColumn == subsequentItem.ClassColumn)
                    {
                        throw new ValidationException(
                            string.Format(PlantToolsResources.DuplicateClassColumn, item.ClassColumn));
                    }
                }
            }
        }

        /// <summary>
        /// Clears MappedColumns and re-adds the Tag object of each row that has both a class
        /// property and an external column, so the list follows grid row order and half-filled rows
        /// are left out. It also sets the override column's visibility and the multiple-record
        /// behavior.
        /// </summary>
        private void UpdateLinkConfig()
        {
            LinkConfig.MappedColumns.Clear();
            // The acquisition mode override column is hidden when the link type is
            // ExternalLookupTable.
            _dataGridView.Columns[_overrideAcqModeColum.Name].Visible = LinkConfig.LinkType != LinkConfigType.ExternalLookupTable;

            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                // ignore added row for columns that hasn't been mapped yet
                if(row.Cells[_classPropertyColumn.Name].Value != null && row.Cells[_externalTableProperty.Name].Value != null)
                {
                    var map = row.Tag as PlantLinkConfig.MappedColumnInfo;
                    if(map != null)
                    {
                        // class name is editable so update it from the data grid
                        map.ClassColumn = row.Cells[_classPropertyColumn.Name].Value as string;
                        // Finds the list entry with the chosen Name. Properties created on this
                        // page have IsNew set, and their visibility, read-only and display name
                        // settings are copied into ClassNewColumnInfo.
                        var property = _classPropertiesCol.First(x => x.Name.Equals(map.ClassColumn));
                        if (property != null && property.IsNew)
                        {
                            map.ClassNewColumnInfo = new PlantLinkConfig.ClassNewColumnInfo()
                            {
                                Visible = property.Visible,
                                ReadOnly = property.ReadOnly,
                                DisplayName = property.DisplayName
                            };
                        }
                        
                        // save other fields that has changed
                        map.ExternalColumn = row.Cells[_externalTableProperty.Name].Value as string;

                        // A null check box value leaves the mapping's existing WriteBack setting
                        // unchanged.
                        if(row.Cells[_writeBackOptionColumn.Name].Value != null)
                        {
                            map.WriteBack = (bool)row.Cells[_writeBackOptionColumn.Name].Value;
                        }

                        // Uses the expression already stored on the mapping. The clear value
                        // tooltip shows that expression only when the cell is Indeterminate and an
                        // expression exists; otherwise it is blank.
                        bool hasClearValueExpression = !String.IsNullOrEmpty(map.ClearValueExpression);
                        if (row.Cells[_clearValueOptionColumn.Name] is DataGridViewCheckBoxCell clearValueCell)
                        {
                            var clearValueState = (CheckState)clearValueCell.Value;
                            map.ClearValue = map.ConvertCheckStateToString(clearValueState);
                            clearValueCell.ToolTipText = hasClearValueExpression 
                                                         && clearValueState == CheckState.Indeterminate 
                                ? PlantToolsResources.ClearValue_ToolTip + "\n" + map.ClearValueExpression 
                                : string.Empty;
                        }

                        // The expression button's tooltip tells the user to change the existing
                        // expression, or to set one when none is stored.
                        row.Cells[_clearValueExpressionColumn.Name].ToolTipText = hasClearValueExpression
                                                                                  ? PlantToolsResources.ClearValue_ChangeExpression_ToolTip + "\n" + map.ClearValueExpression
                                                                                  : PlantToolsResources.ClearValue_SetExpression_ToolTip;
                        if(row.Cells[_syncModeColumn.Name].Value != null)
                        {
                            map.SyncMode = (SyncMode)row.Cells[_syncModeColumn.Name].Value;
                        }

                        if (row.Cells[_overrideAcqModeColum.Name].Value != null)
                        {
                            map.OverrideAcquisitionMode = (bool)row.Cells[_overrideAcqModeColum.Name].Value;
                        }

                        LinkConfig.MappedColumns.Add(map);
                    }
                }
            }

            // AskUser when its radio button is checked, otherwise SelectFirst. Both radio handlers
            // call this method, so switching buttons runs it for the button being cleared and the
            // one being checked.
            var newMultiType = _askUserRadioBtn.Checked ? 
                MutipleRecordBehaviorConfigType.AskUser : MutipleRecordBehaviorConfigType.SelectFirst;

            if (newMultiType != LinkConfig.MutipleRecordBehaviorType)
            {
                LinkConfig.MutipleRecordBehaviorType = newMultiType;
            }
        }

        /// <summary>
        /// Starts from an empty grid. The grid is disabled when no class or external table is
        /// chosen, or when the class definition is unavailable. With no external data source it
        /// stays enabled but empty, and the early returns leave the radio buttons as they were.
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

            if(Wizard.ExternalDataSource == null)
            {
                return;
            }

            // The combo data sources are assigned before any rows are added, so the values written
            // into cells below can match the combo items.
            var tableColumns = Wizard.ExternalDataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);
            _externalTableProperty.DataSource = tableColumns;
            LoadUpdateClassProperties(clsDef);
            UpdateClassPropertyColumnDataSource();

            _syncModeColumn.DataSource = PrepareSyncModeColumnDataSource();
            _syncModeColumn.ValueMember = SyncModeValue.ValueProperty;
            _syncModeColumn.DisplayMember = SyncModeValue.DisplayNameProperty;

            // Decides whether the write-back column is read-only, and below it also clears
            // WriteBack on loaded mappings.
            var isTableUpdatable = Wizard.ExternalDataSource.IsUpdatable(LinkConfig.DataSource.ExternalTableName);

            try
            {
                // Suppresses UpdateLinkConfig while rows are added and filled. The finally block
                // clears the flag even if loading throws.
                _updatingDataGrid = true;
                if (!isTableUpdatable)
                {
                    _writeBackOptionColumn.DefaultCellStyle = _readOnlyCellStyle;
                    _writeBackOptionColumn.CellTemplate.ToolTipText = "The write back feature is disabled because the external view/table is not updatable";
                    _writeBackOptionColumn.ReadOnly = true;
                }
                else
                {
                    _writeBackOptionColumn.DefaultCellStyle = _writeBackDefaultCellStyle;
                    _writeBackOptionColumn.CellTemplate.ToolTipText = string.Empty;
                    _writeBackOptionColumn.ReadOnly = false;
                }
                if (LinkConfig.MappedColumns is {Count: > 0})
                {
                    // Mappings to drop are collected and removed after the loop, because the loop
                    // enumerates the same MappedColumns collection.
                    var extraneousColumns = new List<PlantLinkConfig.MappedColumnInfo>();
                    foreach (var map in LinkConfig.MappedColumns)
                    {
                        // remove PI mapping that do not exist anymore in the external table.
                        if (!tableColumns.Contains(map.ExternalColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, map.ExternalColumn, LinkConfig.DataSource.ExternalTableName));
                            extraneousColumns.Add(map);
                            continue;
                        }

                        // remove PI mapping that do not exist anymore in the class.
                        if (!clsDef.HasProperty(map.ClassColumn, false))
                        {
                            // A class property created on this page is not in the class definition
                            // yet. It is added back to the combo list so the cell can display it,
                            // and the combo data source is refreshed after each such addition.
                            if (map.IsNewClassProperty)
                            {
                                var na = new ClassPropertyInfo(map.ClassColumn, 
                                    map.ClassNewColumnInfo.DisplayName, 
                                    map.ClassNewColumnInfo.Visible, 
                                    map.ClassNewColumnInfo.ReadOnly, 
                                    true);
                                _classPropertiesCol.Add(na);
                                UpdateClassPropertyColumnDataSource();
                            }
                            else
                            {
                                ShowError(string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, map.ClassColumn, clsDef.LocalizedDisplayName));
                                extraneousColumns.Add(map);
                                continue;
                            }
                        }

                        // the datasource may not be updatable
                        if (map.WriteBack)
                        {
                            if (!isTableUpdatable)
                            {
                                // This changes the stored mapping itself, not only the grid, so a
                                // non-updatable table permanently turns write back off for it.
                                map.WriteBack = false;
                            }
                        }

                        // Rows.Add() returns the new row's index. The Tag is the same mapping
                        // object that UpdateLinkConfig later edits and re-adds.
                        var row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                        row.Tag = map;
                        row.Cells[_classPropertyColumn.Name].Value = map.ClassColumn;
                        row.Cells[_externalTableProperty.Name].Value = map.ExternalColumn;
                        row.Cells[_writeBackOptionColumn.Name].Value = map.WriteBack;
                        row.Cells[_clearValueOptionColumn.Name].Value = map.ConvertStringToCheckState(map.ClearValue);
                        row.Cells[_overrideAcqModeColum.Name].Value = map.OverrideAcquisitionMode;
                        row.Cells[_syncModeColumn.Name].Value = map.SyncMode;
                    }

                    foreach (var extraneousColumn in extraneousColumns)
                    {
                        LinkConfig.MappedColumns.Remove(extraneousColumn);                        
                    }
                }
            }
            finally
            {
                _updatingDataGrid = false;
            }

            // Checking a radio button raises CheckedChanged only if its state changes, and that
            // handler then runs UpdateLinkConfig against the freshly filled grid.
            if(LinkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser)
            {
                _askUserRadioBtn.Checked = true;
            }
            else
            {
                _selectFirstRadioBtn.Checked = true;
            }
        }

        /// <summary>
        /// Collection&lt;T&gt; raises no change notifications, so the data source is cleared and
        /// set again to make the column read the list anew. ValueMember and DisplayMember are set
        /// again after the reassignment.
        /// </summary>
        private void UpdateClassPropertyColumnDataSource()
        {
            _classPropertyColumn.DataSource = null;
            _classPropertyColumn.DataSource = _classPropertiesCol;
            _classPropertyColumn.ValueMember = ClassPropertyInfo.NameProperty;
            _classPropertyColumn.DisplayMember = ClassPropertyInfo.UserDisplayNameProperty;
        }

        /// <summary>
        /// The list is rebuilt from scratch: the optional NewColumn placeholder first, then every
        /// class property. Visible is the inverse of Hidden, and none of these is marked new.
        /// </summary>
        private void LoadUpdateClassProperties(IClassDefinition clsDef)
        {
            _classPropertiesCol.Clear();
            if (Wizard.AllowAddingNewPropertiesForMappedFields)
            {
                _classPropertiesCol.Add(new ClassPropertyInfo(NewColumn, PlantToolsResources.NewColumn, true, false, false));
            }
            
            foreach (var property in clsDef.Properties)
            {
                var item = new ClassPropertyInfo(property.Name, property.LocalizedDisplayName, !property.Hidden, property.ReadOnly, false);
                _classPropertiesCol.Add(item);
            }
        }

        /// <summary>
        /// Includes every SyncMode value whose display name is not blank, so values without a
        /// display name never appear in the combo.
        /// </summary>
        private static List<SyncModeValue> PrepareSyncModeColumnDataSource()
        {
            List<SyncModeValue> result = new List<SyncModeValue>();
            var allEnumValues = Enum.GetValues(typeof(SyncMode));
            foreach (SyncMode syncType in allEnumValues)
            {
                SyncModeValue value = new SyncModeValue(syncType);
                if (!String.IsNullOrWhiteSpace(value.DisplayName))
                {
                    result.Add(value);
                }
            }
            return result;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Header cells report -1 for the row or column index and are ignored. Real cell edits
        /// rebuild the config and let the wizard re-check IsCompleted.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid) return;

            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdateLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// The grid reuses one editing control for all combo columns, so the handler is detached
        /// before being attached to avoid stacking subscriptions. OnCmbBox_SelectionChangeCommitted
        /// then filters by data source.
        /// </summary>
        private void OnDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox cmbBox)
            {
                cmbBox.SelectionChangeCommitted -= OnCmbBox_SelectionChangeCommitted;
                cmbBox.SelectionChangeCommitted += OnCmbBox_SelectionChangeCommitted;
            }
        }

        /// <summary>
        /// Acts only when the placeholder at index 0 of the class property combo is chosen.
        /// Comparing data sources tells this combo apart from the external column and sync mode
        /// combos. On OK the new property is appended and selected as the last index; on cancel the
        /// selection is cleared to -1.
        /// </summary>
        private void OnCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!Wizard.AllowAddingNewPropertiesForMappedFields) return;
            if (sender is ComboBox cmbBoc && cmbBoc.SelectedIndex == 0 && cmbBoc.DataSource == _classPropertyColumn.DataSource)
            {
                IClassDefinition clsDef = Wizard.LinkConfigClassDefinition;
                if (clsDef == null) return;
                var validatorName = new NewPropertyNameValidator(clsDef);
                IValidator validatorDisplayName = new PropertyDisplayNameValidator();
                NewPropertyForm dlg = new NewPropertyForm(validatorName, validatorDisplayName);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var pif = new ClassPropertyInfo(dlg.PropertyName, dlg.DisplayName, dlg.VisibleOption, dlg.ReadOnlyOption, true);
                    _classPropertiesCol.Add(pif);
                    UpdateClassPropertyColumnDataSource();
                    cmbBoc.SelectedIndex = _classPropertiesCol.Count - 1;
                }
                else
                {
                    cmbBoc.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Handling the event without action keeps the grid from showing its default error dialog,
        /// for example when a cell value is not among its combo's items.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            //ignored
        }

        /// <summary>
        /// This event handler manually sets the tag property when a row is added. The initial value of the tag
        /// property is null and if any value in the row is needed prior to entering the cell edit mode in
        /// code, then this will result in an error because the tag property is null.
        /// </summary>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            //Set the value of the tag property to a value
            if (e.Row != null)
            {
                try
                {
                    // Setting the defaults would otherwise raise CellValueChanged and rebuild the
                    // config from an incomplete row.
                    _updatingDataGrid = true;
                    var col = new PlantLinkConfig.MappedColumnInfo();
                    e.Row.Tag = col;
                    e.Row.Cells[_writeBackOptionColumn.Name].Value = col.WriteBack;
                    e.Row.Cells[_clearValueOptionColumn.Name].Value = col.ConvertStringToCheckState(col.ClearValue);
                    e.Row.Cells[_clearValueExpressionColumn.Name].Value = col.ClearValueExpression;
                    e.Row.Cells[_overrideAcqModeColum.Name].Value = col.OverrideAcquisitionMode;
                    e.Row.Cells[_syncModeColumn.Name].Value = col.SyncMode;
                }
                finally
                {
                    _updatingDataGrid = false;
                }
            }
        }

        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The config is rebuilt from the rows that remain, and the completion status is raised
            // again because removing the last mapping makes IsCompleted false.
            UpdateLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// A check box click leaves the cell dirty until focus moves. Committing at once raises
        /// CellValueChanged right away, so the config and completion status follow each click.
        /// Combo and other cells are not committed here.
        /// </summary>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_dataGridView.IsCurrentCellDirty)
            {
                if(_dataGridView.CurrentCell != null)
                {
                    if(_dataGridView.CurrentCell is DataGridViewCheckBoxCell)
                    {
                        _dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                }
            }
        }

        private void OnAskUserRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler's work; see UpdateLinkConfig for how the
            // checked one decides the behavior type.
            UpdateLinkConfig();
        }

        private void OnSelectFirstRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }
        #endregion
        #region ClearValueExpression Column
        
        /// <summary>
        /// Clicking the expression button opens ExpressionEditor for the row's mapping. On OK the
        /// trimmed expression is stored, and ClearValue becomes Indeterminate when the expression
        /// is non-empty or Unchecked when it is empty. Errors are shown and logged. Clicking the
        /// clear value check box resets ClearValue when it shows Indeterminate with no expression.
        /// </summary>
        private void OnDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView currentGrid = (DataGridView)sender;
            if (e.RowIndex >= 0)
            {
                DataGridViewRow dataGridViewRow = currentGrid.Rows[e.RowIndex];
                DataGridViewColumn dataGridViewColumn = currentGrid.Columns[e.ColumnIndex];
                bool updatedExpression = false;
                var mappedColumnInfo = dataGridViewRow.Tag as PlantLinkConfig.MappedColumnInfo;
                if (dataGridViewColumn is DataGridViewButtonColumn && dataGridViewColumn.Name == _clearValueExpressionColumn.Name)
                {
                    try
                    {
                        IClassDefinition icd = Wizard.LinkConfigClassDefinition;
                        if (icd != null)
                        {
                            // The mapping is the row's Tag, set either by UpdateControls or by
                            // OnDataGridView_DefaultValuesNeeded.
                            ExpressionEditor frm = new ExpressionEditor(mappedColumnInfo.ClearValueExpression, icd);                           
                            if (frm.ShowDialog(this) == DialogResult.OK)
                            {
                                mappedColumnInfo.ClearValueExpression = frm.Expression.Trim();
                                mappedColumnInfo.ClearValue = mappedColumnInfo.ConvertCheckStateToString(
                                    string.IsNullOrEmpty(mappedColumnInfo.ClearValueExpression) ? CheckState.Unchecked : CheckState.Indeterminate);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GenericDialog.ShowError(236, this, PlantToolsResources.ClearValue_ExpressionEditor_Title, ex.Message);
                        Log.Error(ex.Message, ex);
                    }
                    // Set even after a cancel or an error, so any click on the expression button
                    // rebuilds the grid below.
                    updatedExpression = true;
                }
                else if(dataGridViewColumn is DataGridViewCheckBoxColumn && dataGridViewColumn.Name == _clearValueOptionColumn.Name)
                {
                    // When the cell reads Indeterminate but the mapping has no expression,
                    // ClearValue is forced to Unchecked, and the rebuild below redraws the cell
                    // from that stored value.
                    var cell = (DataGridViewCheckBoxCell) dataGridViewRow.Cells[e.ColumnIndex];
                    if (string.IsNullOrEmpty(mappedColumnInfo.ClearValueExpression) && (CheckState)cell.Value == CheckState.Indeterminate)
                    {
                        // this case occurs when user have entered and expression and unselected the clear value then want select it again
                        mappedColumnInfo.ClearValue = mappedColumnInfo.ConvertCheckStateToString(CheckState.Unchecked);                        
                        updatedExpression = true;
                    }
                }
                // UpdateControls first redraws the rows from the changed mappings.
                // UpdateLinkConfig then reads them back and refreshes the clear value tooltips,
                // which UpdateControls does not set.
                if (updatedExpression)
                {
                    // update UI & properties pane
                    UpdateControls();
                    UpdateLinkConfig();
                }
            }
        }
        #endregion

        #region Private helper classes

        /// <summary>
        /// Contains information abour a class property.
        /// </summary>
        private class ClassPropertyInfo
        {
            /// <summary>
            /// Entry type for the class property combo. isNew is true only for properties created
            /// on this page, and it is not yet part of the class definition.
            /// </summary>
            public ClassPropertyInfo(string name, string displayName, bool visible, bool readOnly, bool isNew)
            {
                this.Name = name;
                this.DisplayName = displayName;
                this.Visible = visible;
                this.ReadOnly = readOnly;
                this.IsNew = isNew;
            }
            /// <summary>
            /// These strings name the properties used for the combo column's ValueMember and
            /// DisplayMember, so they must match the actual property names.
            /// </summary>
            public static string NameProperty => "Name";
            
            public string Name { get; private set; }

            public static string UserDisplayNameProperty => "UserDisplayName";

            /// <summary>
            /// New properties are shown with a leading asterisk. For example, display name
            /// "Pressure" appears as "*Pressure"; existing properties show their name unchanged.
            /// </summary>
            public string UserDisplayName
            {
                get
                {
                    if (IsNew)
                    {
                        return "*" + DisplayName;
                    }
                    return DisplayName;
                }
            }

            public string DisplayName { get; private set; }
            public bool Visible { get; private set; }
            public bool ReadOnly { get; private set; }
            public bool IsNew { get; private set; }
        }

        #endregion

    }
}
