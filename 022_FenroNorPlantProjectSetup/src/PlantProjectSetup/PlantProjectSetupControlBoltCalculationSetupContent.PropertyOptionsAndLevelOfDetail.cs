/*
 * Backs the bolt calculation setup page's property pickers and its level-of-detail grid, writing
 * each editor change into the shared Settings object and then raising the has-changes
 * notification. The bolt-set and single-part checkboxes choose which definitions list feeds the
 * grid. UpdateClassesGrid builds the class-name and part-type lookups and then calls
 * SetCurrentPropertiesFiltered to rebind the grid. That rebind sets _isPropertyGridRefreshing so
 * that the focus handler skips its bookkeeping while rows are replaced.
 * UpdateLevelOfDetailTopButtonsState runs after most edits; it re-validates the rows, enables or
 * disables the toolbar buttons and reports changes and errors to the parent setup control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FenroNor.PlantToolResources.Resources;
using static FenroNor.PlantToolResources.Resources.PlantToolsResources;
using FenroNor.PlantProjectConfig;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationSettings;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationSettingsLevelOfDetails;
using System.Resources;
using DevExpress.XtraEditors.Controls;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationSetupContent : FenroNor.PlantToolsCommon.XtraFormWithHelpButton
    {
        #region FlangeStandardProperty

        private void UpdateFlangeStandardProperty_Tooltip()
        {
            // The tooltip is cleared first, so it stays empty when the property has an error or
            // has no matching row in the lookup table.
            _leFlangeStdPropName.ToolTip = null;

            if (!Settings.FlangeStandardPropertyHasError)
            {
                // Single quotes are doubled because DataTable.Select parses a string literal. For
                // example, a name a'b becomes the filter ColumnName = 'a''b'.
                var filteredDataTable = (_leFlangeStdPropName.Properties.DataSource as DataTable).Select($"ColumnName = '{Settings.FlangeStandardProperty?.Replace("'", "''")}'").ToList();
                _leFlangeStdPropName.ToolTip = null;

                // The tooltip shows the DisplayText of the first row whose ColumnName matches the
                // stored property.
                if (filteredDataTable.Count > 0)
                {
                    _leFlangeStdPropName.ToolTip = filteredDataTable[0]["DisplayText"].ToString();
                }
            }
        }

        #endregion

        #region PrioritizedPartProperty

        private void OnPrioritizedPartPropName_EditValueChanged(object sender, EventArgs e)
        {
            // The stored setting is the lookup's edit value converted to text. The tooltip and
            // validation state are refreshed from that stored value, not from the editor.
            Settings.PrioritizedPartProperty = _lePrioritizedPartPropName.EditValue.ToString();

            UpdatePrioritizedPartProperty_Tooltip();
            ValidatePrioritizedPart();
            RaiseNotifyHasChangesEvent();
        }

        private void OnPrioritizedPartPropName_Properties_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Sizes the dropdown columns to their content each time the popup opens.
            _lePrioritizedPartPropName.Properties.BestFit();
        }

        private void OnPrioritizedPartPropName_Properties_Validating(object sender, CancelEventArgs e)
        {
            ValidatePrioritizedPart();
        }

        private void ValidatePrioritizedPart()
        {
            String errorText = null;

            if (Settings.PrioritizedPartPropertyHasError)
            {
            }

            _lePrioritizedPartPropName.ErrorText = errorText;
        }

        private void UpdatePrioritizedPartProperty_Tooltip()
        {
            _lePrioritizedPartPropName.ToolTip = null;

            if (!Settings.PrioritizedPartPropertyHasError)
            {
            }
        }

        #endregion

        #region SpecLink

        private void OnSpecLink_CheckedChanged(object sender, EventArgs e)
        {
            // Turning SpecLink on or off re-runs the category tooltip and validation, even though
            // only the checkbox changed.
            Settings.UseSpecLink = _ccSpecLink.Checked;

            UpdateSpecLinkCategoryProperty_Tooltip();
            ValidateSpecLinkCategory();
            RaiseNotifyHasChangesEvent();
        }

        private void OnSpecLinkCategoryPropName_EditValueChanged(object sender, EventArgs e)
        {
            // Follows the same order as the prioritized part handler: store the setting, refresh
            // the tooltip, validate, then notify.
            Settings.SpecLinkCategoryProperty = _leSpecLinkCategoryPropName.EditValue.ToString();

            UpdateSpecLinkCategoryProperty_Tooltip();
            ValidateSpecLinkCategory();
            RaiseNotifyHasChangesEvent();
        }

        private void OnSpecLinkCategoryPropName_Properties_QueryPopUp(object sender, CancelEventArgs e)
        {
            _leSpecLinkCategoryPropName.Properties.BestFit();
        }

        private void OnSpecLinkCategoryPropName_Properties_Validating(object sender, CancelEventArgs e)
        {
            ValidateSpecLinkCategory();
        }

        private void ValidateSpecLinkCategory()
        {
            String errorText = null;

            if (Settings.SpecLinkCategoryPropertyHasError)
            {
            }

            _leSpecLinkCategoryPropName.ErrorText = errorText;
        }

        private void UpdateSpecLinkCategoryProperty_Tooltip()
        {
            _leSpecLinkCategoryPropName.ToolTip = null;

            if (!Settings.SpecLinkCategoryPropertyHasError)
            {
            }
        }

        #endregion

        #region Bolt Sets

        private void SetBoltSetUse(bool isChecked)
        {
            // Keeps the two checkboxes mutually exclusive, so exactly one of bolt set or single
            // part is checked.
            _ceBoltSet.Checked = isChecked;
            _ceUseSingleBolt.Checked = !isChecked;

            UpdateClassesGrid(isChecked);
        }

        private void OnBoltSet_Properties_CheckedChanged(object sender, EventArgs e)
        {
            // Only the bolt-set checkbox raises this handler, and its checked state alone decides
            // the mode.
            UpdateClassesGrid(_ceBoltSet.Checked);
        }

        private void UpdateClassesGrid(Boolean isSetEnabled)
        {
            // Settings.UseBoltSet is stored before the category is chosen, so the settings and the
            // grid agree on the mode.
            Settings.UseBoltSet = isSetEnabled;

            // The toolbar callbacks are reassigned on every call. This keeps the toolbar wired to
            // this page's handlers whichever mode is active.
            _tbLevelOfDetail.OnAddBtnClick = OnAddPropertyBtn_Click;
            _tbLevelOfDetail.OnDeleteBtnClick = OnDeletePropertyBtn_Click;
            _tbLevelOfDetail.OnRestoreBtnClick = OnRestorePropertyBtn_Click;
            _tbLevelOfDetail.OnShowDeletedBtnClick = OnShowDeletedPropertyBtn_Click;
            _tbLevelOfDetail.ShowDeletedBtn_Checked = ShowMarkedForRemoveProperties;
            SelectedCategory = null;

            if (isSetEnabled)
            {
                SelectedCategory = Settings.BoltSetDefinitions;
            }
            else
            {
                SelectedCategory = Settings.SinglePartsDefinitions;
            }

            if (SelectedCategory != null)
            {
                // Class-name choices begin with the table names from the piping data handler.
                // PETClasses and the category's own class names are then added, each only if not
                // already present, so the merged list has no duplicates from these sources.
                var _dataModelTables = SettingsManager.Instance.BoltCalculationData.GetDataHandler("Piping", FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData.DatabaseType.PlantDataCache).GetTableNames(FenroNor.ElriTor.Enums.DataSourceEntityType.Table).ToList();

                foreach (var newClassName in BoltCalculationSettings.PETClasses)
                {
                    if (!_dataModelTables.Contains(newClassName) )
                    {
                        _dataModelTables.Add(newClassName);
                    }
                }

                foreach (var additionalClass in SelectedCategory.PartClasses)
                {
                    if (!_dataModelTables.Contains(additionalClass.ClassName))
                    {
                        _dataModelTables.Add(additionalClass.ClassName);
                    }
                }

                // Sorting Classes Alphabetically
                _dataModelTables.Sort();

                // After sorting, the merged list becomes the data source of the ClassName cell
                // editor. AddNewClassDefinition and the cell-value handler later read it back to
                // check names and to extend it.
                _colLevelOfDetail_ClassName_LookUpEdit.DataSource = _dataModelTables;

                SelectedLevelType = isSetEnabled ? BoltCalculationSettingsLevelOfDetails.LevelType.BoltSet : BoltCalculationSettingsLevelOfDetails.LevelType.SingleParts; // Bolt Set/Single Part
                foreach (var clasDef in SelectedCategory.PartClasses)
                {
                    // Registers every part type already used in the category under the current
                    // level type, so the PartType lookup offers all existing values.
                    Settings.AddPartType(SelectedLevelType, clasDef.PartType);
                }

                _colLevelOfDetail_PartType_LookUpEdit.DataSource = Settings.GetPartTypes(SelectedLevelType);
            }

            // The grid is rebound even when no category is available, in which case
            // SetCurrentPropertiesFiltered clears it.
            SetCurrentPropertiesFiltered();
            RaiseNotifyHasChangesEvent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the data source filtered of the level of detail grid.
        /// </summary>
        private void SetCurrentPropertiesFiltered()
        {
            // While this flag is set, OnLevelOfDetail_FocusedRowChanged skips clearing the
            // fresh-added flag and storing the last selected row. Without it, rebinding could
            // overwrite the stored selection.
            _isPropertyGridRefreshing = true;

            if (CurrentProperties != null)
            {
                var freshAddedItem = false;
                var sourceData = CurrentProperties.PartClasses;

                if (!ShowMarkedForRemoveProperties)
                {
                    // Rows marked deleted stay in PartClasses and are only hidden here, unless the
                    // show-deleted toggle is on. Restore can therefore bring them back.
                    sourceData = CurrentProperties.PartClasses.Where(o => !o.IsDeleted).ToList();
                }

                _dgLevelOfDetail.DataSource = sourceData;
                _dgLevelOfDetail.ForceInitialize();

                // Setting initial columns layout parameters
                _dvLevelOfDetail.OptionsView.ColumnAutoWidth = false;
                _dvLevelOfDetail.BestFitColumns();

                // Checking if there was a freshly added item and if it is selected or not
                var _newVisibleItem = CurrentProperties.PartClasses.Where(o => o.IsFreshAdded).ToList();

                if (_newVisibleItem != null && _newVisibleItem.Count > 0)
                {
                    freshAddedItem = true;
                    // Looking for freshly added item and marking it as selected
                    int selectedIndex = _dvLevelOfDetail.LocateByValue(BoltCalculationSettingsBoltPartType.FreshAddedKey, true);
                    SelectedCategory.LastSelectedChildItem = selectedIndex;
                }

                // Focus returns to the row remembered for this category, which is either the fresh
                // row or the last row the user selected.
                CurrentSelectedRowIndex = SelectedCategory.LastSelectedChildItem;
                SelectedProperty = CurrentSelectedRowData;

                // Update Grid UI no matter what
                _dgLevelOfDetail.Refresh();

                if (freshAddedItem)
                {
                    // Forcing edition mode
                    _dvLevelOfDetail.FocusedColumn = _dvLevelOfDetail.VisibleColumns[0];
                    _dvLevelOfDetail.ShowEditor();
                }
            }
            else
            {
                _dgLevelOfDetail.DataSource = null;

                // Update Grid UI no matter what
                _dgLevelOfDetail.Refresh();

                SelectedProperty = null;
            }

            // Update active status for level of detail top buttons
            UpdateLevelOfDetailTopButtonsState();
            // The flag is cleared only after the button state update. Focus changes raised during
            // the refresh therefore keep the remembered selection.
            _isPropertyGridRefreshing = false;
        }

        /// <summary>
        /// Checks for errors that could be on the selected property type
        /// </summary>
        private void LevelOfDetailValidate()
        {
            foreach (var pType in CurrentProperties.PartClasses)
            {
                // A row with an empty class name is flagged. A row's part type is flagged when
                // more than one non-deleted row shares it. For example, rows A and B with type X
                // and row C with type Y: A and B are flagged, and C is not.
                pType.ClassNameError = string.IsNullOrEmpty(pType.ClassName);
                var partList = CurrentProperties.PartClasses.Where(o => o.PartType == pType.PartType && !o.IsDeleted).ToList();
                pType.PartTypeHasError = (partList != null && partList.Count > 1);
            }
        }

        private void OnLevelOfDetail_RowCountChanged(object sender, EventArgs e)
        {
            // The grid's height follows its row count, and the buttons are updated because the
            // available row may have changed.
            UpdateGridHeight(_dgLevelOfDetail);
            UpdateLevelOfDetailTopButtonsState();
        }

        private void UpdateGridHeight(GridControl gridControl)
        {
            const int minGridHeight = 50;
            const int maxGridHeight = 125;

            var gridView = gridControl.MainView as GridView;

            // The scroll info is read through reflection from a non-public GridView field. This
            // adds the horizontal scrollbar height when the bar is showing, which the view-height
            // calculation leaves out.
            var viewInfo = (GridViewInfo)gridView.GetViewInfo();

            var scrollInfo = (DevExpress.XtraGrid.Scrolling.ScrollInfo)typeof(GridView)
                .GetField("scrollInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(gridView);

            int gridHeight = viewInfo.CalcRealViewHeight(new System.Drawing.Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height), true);
            if (scrollInfo.HScrollVisible)
            {
                gridHeight += scrollInfo.HScrollSize;
            }

            // The height is clamped to the range 50 to 125 and then to the space below the grid.
            // For example, 200 becomes 125 and 30 becomes 50; with a client height of 400 and the
            // grid at Y 320, the result is at most 80.
            gridHeight = Math.Max(minGridHeight, Math.Min(maxGridHeight, gridHeight));
            gridHeight = Math.Min(ClientSize.Height - gridControl.Location.Y, gridHeight);

            UpdateControlHeight(gridControl, gridHeight);

            gridView.LayoutChanged();
        }

        private void UpdateControlHeight(Control control, int controlChangedHeight)
        {
            int controlBaseHeight = control.Height;
            // The scroll container's minimum size is grown or shrunk by the height change before
            // the control is resized. The old height is still readable at this point. For example,
            // growing from 100 to 125 adds 25 to AutoScrollMinSize.Height.
            UpdateAutoScrollMinSize(controlBaseHeight, controlChangedHeight);

            control.Size = new System.Drawing.Size(control.Width, controlChangedHeight);
        }

        private void UpdateAutoScrollMinSize(int controlBaseHeight, int controlChangedHeight)
        {
            int delta = controlChangedHeight - controlBaseHeight;

            _sbcBase.AutoScrollMinSize = new System.Drawing.Size(
                _sbcBase.AutoScrollMinSize.Width,
                _sbcBase.AutoScrollMinSize.Height + delta);
        }

        private Int32 GetDatasourceIndex(Int32 rowIdx)
        {
            // Converts a grid row handle into an index in the bound list. The bound list is the
            // filtered list, which may omit deleted rows.
            return _dvLevelOfDetail.GetDataSourceRowIndex(rowIdx);
        }

        #endregion

        #region Grid Row Handlers

        /// <summary>
        /// Get the data object which is binded to the level of detail grid based on the index provided
        /// </summary>
        /// <param name="rowIdx">Row index</param>
        /// <returns>The property information object</returns>
        private BoltCalculationSettingsBoltPartType GetRowBoltPartTypData(Int32 rowIdx)
        {
            if (_dvLevelOfDetail.DataSource != null)
            {
                // Get a list with all shown properties
                var shownProperties = _dvLevelOfDetail.DataSource as List<BoltCalculationSettingsBoltPartType>;
                // The cast only succeeds for the List data source set by
                // SetCurrentPropertiesFiltered. The method returns null when there is no data
                // source.
                if (shownProperties.Count > 0)
                {
                    // A handle past the end is pulled back to the last row, and focus is moved
                    // there. This covers the case where the focused row was the last one and was
                    // removed.
                    if (rowIdx >= shownProperties.Count)
                    {
                        // When deleting the last row add one row before a new one is added with the FreshAdded item as selected
                        rowIdx = shownProperties.Count - 1;
                        CurrentSelectedRowIndex = rowIdx;
                    }
                    // Since there may be some deleted properties the order of the data object list and the filtered object list could be different, so using the datasource index always brings what was expected
                    return shownProperties[GetDatasourceIndex(rowIdx)];
                };
            }

            // No selected data
            return null;
        }

        #endregion

        #region Selected table grid properties

        /// <summary>
        /// Gets the currently selected settings object
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltCalculationSettingsLevelOfDetails CurrentProperties
        {
            get
            {
                // Chooses the definitions list from the bolt-set checkbox. SelectedCategory is
                // chosen from the same flag in UpdateClassesGrid, so the two match after
                // SetBoltSetUse.
                if (_ceBoltSet.Checked)
                {
                    return Settings.BoltSetDefinitions;
                }
                return Settings.SinglePartsDefinitions;
            }
        }

        /// <summary>
        /// Gets or sets the current selected grid row index
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private int CurrentSelectedRowIndex
        {
            get
            {
                // This is the grid's focused row handle. Negative handles, such as no row or
                // special rows, are rejected by CurrentSelectedRowData.
                return _dvLevelOfDetail.FocusedRowHandle;
            }
            set
            {
                _dvLevelOfDetail.FocusedRowHandle = value;
            }
        }

        /// <summary>
        /// Gets the current data object which is binded to the level of detail grid based on the index provided
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private BoltCalculationSettingsBoltPartType CurrentSelectedRowData
        {
            get
            {
                // Negative handles and handles beyond the full PartClasses count return null. Any
                // other handle is resolved through the filtered list.
                if (CurrentProperties != null && CurrentSelectedRowIndex >= 0 && CurrentSelectedRowIndex < CurrentProperties.PartClasses.Count)
                {
                    return GetRowBoltPartTypData(CurrentSelectedRowIndex);
                }
                // No selected data
                return null;
            }
        }

        public List<String> EditableColumns
        {
            get
            {
                // The column field names are read once, on first use, and then cached.
                if (_editableColumns == null)
                {
                    _editableColumns = new List<string>()
                    {
                        _colLevelOfDetail_ClassName.FieldName,
                        _colLevelOfDetail_DisplayName.FieldName,
                        _colLevelOfDetail_PartType.FieldName,
                        _colLevelOfDetail_IsBolt.FieldName
                    };
                }
                return _editableColumns;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltCalculationSettingsLevelOfDetails SelectedCategory { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltCalculationSettingsBoltPartType SelectedProperty { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltCalculationSettingsLevelOfDetails.LevelType SelectedLevelType { get; set; }

        /// <summary>
        /// Determines if a cell is editable or not.
        /// </summary>
        /// <param name="classData">The data object of the part class</param>
        /// <param name="fieldName">The grid field name</param>
        /// <returns>Returns true if the cell is editable or false otherwise</returns>
        private bool IsEditableCell(BoltCalculationSettingsBoltPartType classData, string fieldName)
        {
            // Deleted rows are never editable. New rows are editable in every column. Existing
            // rows are editable only in the columns listed in EditableColumns.
            if (classData.IsDeleted || (!classData.IsNew && !EditableColumns.Contains(fieldName)))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Level Of Detail Grid Management

        /// <summary>
        /// Formatting special cells to show proper information is some of them are not editable
        /// </summary>
        private void OnLevelOfDetail_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            var classData = GetRowBoltPartTypData(e.RowHandle);

            if (classData != null)
            {
                String imageKeyName = null;
                // The row's deleted, non-removable, new, fresh-added and non-editable states
                // decide the cell appearance through the shared styling helper.
                PlantProjectSetup.SetRowCellStyle(e.Appearance, classData.IsDeleted, !classData.IsRemovable, classData.IsNew, classData.IsFreshAdded, !IsEditableCell(classData, e.Column.FieldName), false, false, imageKeyName);
            }
        }

        private void OnLevelOfDetail_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (!_isPropertyGridRefreshing)
            {
                // When focus leaves the previously selected row, that row loses its fresh-added
                // mark. SetCurrentPropertiesFiltered will then not refocus it and open its editor
                // again.
                if (SelectedProperty != CurrentSelectedRowData &&
                    SelectedProperty != null)
                {
                    SelectedProperty.IsFreshAdded = false;
                }

                SelectedCategory.LastSelectedChildItem = CurrentSelectedRowIndex;
            }

            // SelectedProperty is refreshed even during a grid refresh, so it always follows the
            // focused row.
            if (SelectedCategory != null && SelectedCategory.HasClasses)
            {
                SelectedProperty = CurrentSelectedRowData;
            }
            else
            {
                SelectedProperty = null;
            }

            // Update active status for level of detail top buttons
            UpdateLevelOfDetailTopButtonsState();
        }

        private void OnLevelOfDetail_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // A class name typed into a cell is added to the lookup list, which is then re-sorted.
            // The next new-name search in AddNewClassDefinition then avoids it.
            if (e.Column == _colLevelOfDetail_ClassName)
            {
                if (e.Value != null &&
                    !string.IsNullOrEmpty(e.Value.ToString()))
                {
                    string newName = e.Value.ToString();
                    var classList = _colLevelOfDetail_ClassName_LookUpEdit.DataSource as List<string>;

                    if (!classList.Contains(newName))
                    {
                        classList.Add(newName);
                        classList.Sort();
                        _colLevelOfDetail_ClassName_LookUpEdit.DataSource = classList;
                    }
                }
            }
            else if (e.Column == _colLevelOfDetail_PartType)
            {
                // Update part type lookup content if necessary
                if (e.Value != null)
                {
                    string newValue = e.Value.ToString();
                    // A new part type is registered under the current level type, and the lookup
                    // is refreshed from Settings so the value can be chosen in other rows.
                    Settings.AddPartType(SelectedLevelType, newValue);

                    _colLevelOfDetail_PartType_LookUpEdit.DataSource = Settings.GetPartTypes(SelectedLevelType);
                }
            }


            // Update active status for level of detail top buttons
            UpdateLevelOfDetailTopButtonsState();
            RaiseNotifyHasChangesEvent();
        }

        private void OnLevelOfDetail_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column.FieldName == _colLevelOfDetail_ClassName.FieldName)
            {
                GridCellInfo gridCellInfo = e.Cell as GridCellInfo;
                // The error icon is drawn per cell while painting, using the same empty-name and
                // duplicate-part-type rules as LevelOfDetailValidate.
                if (gridCellInfo != null && (e.CellValue == null || string.IsNullOrEmpty(e.CellValue.ToString())))
                {
                    gridCellInfo.ViewInfo.ErrorIconText = PlantToolsResources.BoltCalculationSetup_Error_EmptyClass;
                    gridCellInfo.ViewInfo.ShowErrorIcon = true;
                }
            }
            else if (e.Column.FieldName == _colLevelOfDetail_PartType.FieldName)
            {
                GridCellInfo gridCellInfo = e.Cell as GridCellInfo;
                if (gridCellInfo != null)
                {
                    var partList = CurrentProperties.PartClasses.Where(o => o.PartType == e.CellValue?.ToString() && !o.IsDeleted).ToList();
                    if (partList != null && partList.Count > 1)
                    {
                        gridCellInfo.ViewInfo.ErrorIconText = PlantToolsResources.BoltCalculationSetup_Error_DuplicatePartType;
                        gridCellInfo.ViewInfo.ShowErrorIcon = true;
                    }
                }
            }
        }

        private void OnlLevelOfDetail_IsBolt_EditValueChanged(object sender, EventArgs e)
        {
            foreach (var part in SelectedCategory.PartClasses)
            {
                // Whatever value was entered, the selected row ends up the only one in the
                // category with IsBolt set, and every other row is cleared.
                part.IsBolt = SelectedProperty.BoltCalculationSettingsBoltPartTypeGuid == part.BoltCalculationSettingsBoltPartTypeGuid;
            }

            // The grid is rebound so the other rows show their cleared IsBolt values, and the
            // pending editor value is then posted.
            SetCurrentPropertiesFiltered();
            _dvLevelOfDetail.PostEditor();
        }

        #endregion

        #region Level Of Detail Top Buttons Management

        private void UpdateLevelOfDetailTopButtonsState()
        {
            // Updating active status for level of detail top buttons
            var currentModeAllowsEdit = !_ceBoltSet.Checked;
            _tbLevelOfDetail.AddBtn.Enabled = currentModeAllowsEdit;
            _tbLevelOfDetail.Enabled = currentModeAllowsEdit;

            if (currentModeAllowsEdit)
            {
                // Mode otherwise do not allow buttons check or modify
                var currentClassInfo = CurrentSelectedRowData;
                // A row can be deleted only when it is removable and is not the bolt row. It can
                // be restored only when it is already marked deleted.
                _tbLevelOfDetail.DeleteBtn.Enabled = currentClassInfo != null && currentClassInfo.IsRemovable && !currentClassInfo.IsBolt;
                _tbLevelOfDetail.RestoreBtn.Enabled = currentClassInfo != null && currentClassInfo.IsDeleted;
                _tbLevelOfDetail.ShowDeletedBtn.Enabled = CurrentProperties != null && CurrentProperties.HasDeleted;
            }

            // Perform a validation of the entered data for manual error list generation
            if (CurrentProperties != null)
            {
                // Validation runs before HasChanges and HasErrors are read, so the parent control
                // receives up-to-date error flags.
                LevelOfDetailValidate();
                var categoryHasChanges = CurrentProperties.HasChanges;
                var categoryHasErrors = CurrentProperties.HasErrors;

                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, categoryHasChanges, categoryHasErrors);
            }

            // Check locked mode
            if (_plantProjectSetupControl.LockedMode)
            {
                // In locked mode the toolbar is locked after the enable states are set, so locking
                // is applied last.
                _tbLevelOfDetail.LockUI();
            }
        }

        #endregion

        #region Level Of Detail Add/Delete/Restore/ShowDeleted handlers

        private void AddNewClassDefinition()
        {            
            // First clean all possible new items
            foreach (var freshToDelete in CurrentProperties.PartClasses.Where(o => o.IsFreshAdded).ToList())
            {
                freshToDelete.IsFreshAdded = false;
            }

            // Resolving next class name
            var _classNameList = _colLevelOfDetail_ClassName_LookUpEdit.DataSource as List<string>;
            var _partTypeList = _colLevelOfDetail_PartType_LookUpEdit.DataSource as List<string>;

            string newClassName = null;
            string newClassDisplay = null;
            string newPartType = null;
            int increment = 1;
            // The increment is tried as 1, 2 and so on until the formatted class name is absent
            // from the class-name lookup and the formatted part type is absent from the part-type
            // lookup. For example, if both names for 1 and 2 are taken, 3 is used. The display
            // name is not checked.
            do
            {
                newClassName = String.Format(PlantToolsResources.BoltCalculationSetup_NewPartClassName, increment);
                newClassDisplay = String.Format(PlantToolsResources.BoltCalculationSetup_NewPartClassDisplay, increment);
                newPartType = String.Format(PlantToolsResources.BoltCalculationSetup_NewPartType, increment);
                increment++;
            }
            while (_classNameList.Contains(newClassName) || 
                    _partTypeList.Contains(newPartType));

            // Adding new data for the new item

            var newData = new BoltCalculationSettingsBoltPartType()
            {
                ClassName = newClassName,
                DisplayName = newClassDisplay,
                PartType = newPartType,
                IsBolt = false
            };

            // The clone is taken before IsNew and IsFreshAdded are set, so the saved copy holds
            // only the initial field values.
            newData.SaveCopy = newData.Clone();
            newData.IsNew = true;
            newData.IsFreshAdded = true;
            CurrentProperties.PartClasses.Add(newData);
        }

        private void OnAddPropertyBtn_Click(object sender, EventArgs e)
        {
            AddNewClassDefinition();
            // Rebuilding the grid registers the new part type in the lookup, and the rebind
            // focuses the fresh row in edit mode.
            UpdateClassesGrid(_ceBoltSet.Checked);
        }

        private void OnDeletePropertyBtn_Click(object sender, EventArgs e)
        {
            // Deletion only sets IsDeleted, and the row is hidden unless the show-deleted toggle
            // is on. The rebind then moves focus.
            CurrentSelectedRowData.IsDeleted = true;
            SetCurrentPropertiesFiltered();
            RaiseNotifyHasChangesEvent();
        }

        private void OnRestorePropertyBtn_Click(object sender, EventArgs e)
        {
            // Restoring clears the deletion mark on the focused row. That row can be focused only
            // while deleted rows are being shown.
            CurrentSelectedRowData.IsDeleted = false;
            SetCurrentPropertiesFiltered();
            RaiseNotifyHasChangesEvent();
        }

        #endregion
    }
}
