/*
 * Manages the grid of additional bolt calculation properties bound to
 * Settings.AdditionalProperties: it binds and sizes the grid, labels each row, and decides which
 * cells can be edited. A lookup editor lists property names, which are narrowed to the focused
 * row's field type whenever the editor opens. Edits register a property field definition in
 * Settings, then rebind the grid and report the changed and error state to the parent setup
 * control. The same read-only rule drives both cell shading and editor cancellation, so what looks
 * locked is also blocked from editing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationSetupContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Reads the toolbar's show-deleted check state into ShowMarkedForRemoveProperties before
        /// refiltering, so the filter uses the new value.
        /// </summary>
        private void OnShowDeletedPropertyBtn_Click(object sender, EventArgs e)
        {
            ShowMarkedForRemoveProperties = _tbLevelOfDetail.ShowDeletedBtn_Checked;
            SetCurrentPropertiesFiltered();
        }
        
        private void UpdateAdditionalProperties()
        {
            // Rebinds the grid, grows the row indicator to fit labels, and configures the
            // property-name lookup; it runs again after every cell edit.
            _dgAdvancedBoltSetProperties.DataSource = Settings.AdditionalProperties;
                
                int IndicatorWith = _dvAdvancedBoltSetProperties.IndicatorWidth;

                // The indicator only ever widens: each label's measured width plus 16 is compared
                // with the current width. A label measuring 84 gives 100, which replaces a width
                // of 90; a later label measuring 60 gives 76 and changes nothing.
                foreach (var item in Settings.AdditionalProperties)
                {
                    var size = System.Windows.Forms.TextRenderer.MeasureText(item.Label, _dgAdvancedBoltSetProperties.Font);
                    IndicatorWith = size.Width + 16;
                    if (_dvAdvancedBoltSetProperties.IndicatorWidth < IndicatorWith)
                    { _dvAdvancedBoltSetProperties.IndicatorWidth = IndicatorWith; }
                }

                _advancedBoltSetProperties_PropertyName_LookUpEdit.DataSource = Settings.GetPropertyFieldDefinitions();
                _advancedBoltSetProperties_PropertyName_LookUpEdit.ValueMember = "PropertyName";
                _advancedBoltSetProperties_PropertyName_LookUpEdit.DisplayMember = "PropertyName";

                var columnsToShow = new[]{ "PropertyName", "DisplayName" };
                // Columns are generated from the data source and best-fitted before their widths
                // are read below.
                _advancedBoltSetProperties_PropertyName_LookUpEdit.ForceInitialize();
                _advancedBoltSetProperties_PropertyName_LookUpEdit.PopulateColumns();
                int MIN_COLUMN_WIDTH = 4;
                _advancedBoltSetProperties_PropertyName_LookUpEdit.BestFit();
                int totalSum = 0;
                // Hides every generated column except PropertyName and DisplayName and sums the
                // visible widths plus 4 each. Widths 80 and 120 give 208, and the popup minimum
                // width becomes 212.
                foreach (LookUpColumnInfo column in _advancedBoltSetProperties_PropertyName_LookUpEdit.Columns)
                {
                    column.Visible = columnsToShow.Contains(column.FieldName);
                    if (column.Visible) { totalSum += column.Width + MIN_COLUMN_WIDTH; }
                }
                // The size is a value type, so it is copied, changed and assigned back.
                var size1 = _advancedBoltSetProperties_PropertyName_LookUpEdit.PopupFormMinSize;
                size1.Width = totalSum + MIN_COLUMN_WIDTH;
                _advancedBoltSetProperties_PropertyName_LookUpEdit.PopupFormMinSize = size1;

                _dgAdvancedBoltSetProperties.ForceInitialize();
                
                // Auto width is turned off so BestFitColumns sizes columns to their content
                // instead of stretching them to the grid.
                _dvAdvancedBoltSetProperties.OptionsView.ColumnAutoWidth = false;
                _dvAdvancedBoltSetProperties.BestFitColumns();
                
        }
        
        /// <summary>
        /// Wraps the view's focused row handle; setting it moves the grid focus.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private int CurrentSelectedAdvancedPropertyRowIndex
        {
            get { return _dvAdvancedBoltSetProperties.FocusedRowHandle; }
            set { _dvAdvancedBoltSetProperties.FocusedRowHandle = value; }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private BoltCalculationSettingsAdditionalProperty CurrentSelectedAdvancedPropertyRowData
        {
            // Returns null when there are no field definitions or the handle is negative or past
            // the last row.
            get
            {
                // The bound is checked against the grid row count, so every valid row resolves to
                // its data.
                if (Settings.GetPropertyFieldDefinitions() != null && CurrentSelectedAdvancedPropertyRowIndex >= 0 && CurrentSelectedAdvancedPropertyRowIndex < _dvAdvancedBoltSetProperties.RowCount)
                {
                    return GetRowAdvancedPropertyData(CurrentSelectedAdvancedPropertyRowIndex);
                }

                return null;
            }
        }
        
        /// <summary>
        /// Converts a view row handle into an index in the bound list, which can differ once the
        /// view is sorted or filtered.
        /// </summary>
        private int GetAdvancedPropertyRDatasourceIndex(int rowIdx)
        {
            return _dvAdvancedBoltSetProperties.GetDataSourceRowIndex(rowIdx);
        }
        
        /// <summary>
        /// Returns null while _dvLevelOfDetail has no data source or the bound list is empty.
        /// </summary>
        private BoltCalculationSettingsAdditionalProperty GetRowAdvancedPropertyData(int rowIdx)
        {
            if (_dvLevelOfDetail.DataSource == null) { return null; }

            var data = _dvAdvancedBoltSetProperties.DataSource as System.Collections.Generic.List<BoltCalculationSettingsAdditionalProperty>;

            if (data.Count <= 0) { return null; }

            // A handle past the end is clamped to the last row and focus moves there too: with 3
            // items, row 5 becomes row 2.
            if (rowIdx >= data.Count)
            {
                rowIdx = data.Count - 1;
                CurrentSelectedAdvancedPropertyRowIndex = rowIdx;
            }

            return data[GetAdvancedPropertyRDatasourceIndex(rowIdx)];
        }
        
        /// <summary>
        /// MaxSize is locked for IsAcad rows and for rows whose FieldType is not string;
        /// DisplayName is locked only for IsAcad rows. Every other column, and a null row, stays
        /// editable.
        /// </summary>
        private static bool IsAdvancedBoltSetPropertiesCellReadOnly(BoltCalculationSettingsAdditionalProperty rowData, string fieldName)
        {
            if (rowData == null) { return false; }
            switch (fieldName)
            {
                case "MaxSize":
                    if (rowData.IsAcad) { return true; }

                    if (rowData.FieldType != typeof(string)) { return true; }
                    break;
                case "DisplayName":
                    if (rowData.IsAcad) { return true; }

                    break;
            }

            return false;
        }
        
        /// <summary>
        /// Shades cells with the shared read-only color using the same rule that blocks their
        /// editors.
        /// </summary>
        private void OnAdvancedBoltSetProperties_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (IsAdvancedBoltSetPropertiesCellReadOnly(GetRowAdvancedPropertyData(e.RowHandle), e.Column.FieldName))
            {
                e.Appearance.BackColor = PlantProjectSetup.ReadOnlyBackColor;
            }
        }

        private void OnAdvancedBoltSetProperties_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Only a non-empty property name is registered: the definition is added with the row's
            // current PropertyInfo, and the row is then pointed at the definition Settings holds
            // under that name.
            if (e.Column == _advancedBoltSetProperties_PropertyName)
            {
                if (e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()))
                {
                    var propertyName = e.Value.ToString();
                    
                    var rowdata = CurrentSelectedAdvancedPropertyRowData;
                    
                    Settings.AddNewPropertyFieldDefinition(propertyName, rowdata.PropertyInfo);
                    rowdata.PropertyInfo = Settings.GetPropertyFieldDefinition(propertyName);
                }
            }

            // Any edit, in any column, rebinds the grid and reports the change.
            UpdateAdditionalProperties();
            
            RaiseNotifyHasChangesEvent();    
        }

        private void OnAdvancedBoltSetProperties_ShownEditor(object sender, EventArgs e)
        {
            var rowdata = CurrentSelectedAdvancedPropertyRowData;
            
            if ((sender as GridView).FocusedColumn.FieldName == "PropertyName")
            {
                var editor = (sender as GridView).ActiveEditor as DevExpress.XtraEditors.LookUpEdit;
            
                // Narrows the open editor to definitions matching the row's FieldType. The
                // repository list set in UpdateAdditionalProperties stays complete, so other rows
                // still display their names.
                editor.Properties.DataSource = Settings.GetPropertyFieldDefinitions().Where(o => o.FieldType == rowdata.FieldType).ToList();
            }
        }
        
        
        private void OnAdvancedBoltSetProperties_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var rowData = CurrentSelectedAdvancedPropertyRowData;
            string fieldName = (sender as GridView).FocusedColumn.FieldName;
            
            // Cancelling here stops the editor from opening on a locked cell.
            e.Cancel = IsAdvancedBoltSetPropertiesCellReadOnly(rowData, fieldName);
        }
        
        private void OnAdvancedBoltSetProperties_RowCountChanged(object sender, System.EventArgs e)
        {
            // Keeps the grid's height in step with its number of rows.
            UpdateGridHeight(_dgAdvancedBoltSetProperties);
        }

        private void OnAdvancedBoltSetProperties_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator)
            {
                // Row handles are mapped to data source indexes into AdditionalProperties, so labels
                // follow the rows as the view sorts or filters them.
                e.Info.DisplayText = Settings.AdditionalProperties[GetAdvancedPropertyRDatasourceIndex(e.RowHandle)].Label;
            }
        }
        
        private void OnUseNominalUnit_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the checkbox state into the setting and reports the change.
            Settings.UseNominalUnitForBlockLengthConversion = _ccUseNominalUnit.Checked;
            RaiseNotifyHasChangesEvent();
        }

        private void OnCleanSync_Click(object sender, EventArgs e)
        {
            // The ignore list is cleared before the sync event fires, so the sync runs with it
            // already empty.
            Settings.IgnoreColumnsToRemove = null;
            BoltCalculationData.FireSyncTablesAndJointsEvent();
        }
        
        public void RaiseNotifyHasChangesEvent()
        {
            // Passes this control with the current changed and error flags to the parent setup
            // control.
            _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, Settings.HasChanges(), Settings.HasErrors());
        }
        
        /// <summary>
        /// Designer components are disposed only on an explicit dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
