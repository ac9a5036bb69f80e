/*
 * Drives the editable property grid of the bolt calculation parts setup form. For each row it
 * picks a cell editor, chosen by the row's content type and the current class type. Edits, value
 * copies and spec-link changes are pushed to the part of type PropertyPartType in every
 * nominal-diameter node selected in the parts tree. After each change it refreshes the set, parts
 * and properties grids and raises the has-changes notification. Shared state includes the
 * properties view's List<CategorizedPropertyObject> data source, the tree selection, the
 * _simpleEditorProperties list and a lazily cached list of bolt grid field names.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Drawing;

using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;

using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraRichEdit;

using Resources = FenroNor.PlantToolResources.Resources;

using BoltParts = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using BoltPartsClassType = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts.BoltPartsClassType;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.DevExpressUtils;

using FenroNor.ElriTor;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {

        #region Properties for Containers
        /// <summary>
        /// Hidden from designer serialization, so the designer never writes these runtime container
        /// values into its generated initialization code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CategorizedPropertyObject> PropertyData { 
            get { return _propertyData; }
            set { _propertyData = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid PropertyGuid { 
            get { return _propertyGuid; }
            set { _propertyGuid = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltParts.BoltPartsClassType PropertyClassType { 
            get { return _propertyClassType; }
            set { _propertyClassType = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PropertyPartType { 
            get { return _propertyPartType; }
            set { _propertyPartType = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PropertyIsReadOnly { 
            get { return _propertyIsReadOnly; }
            set { _propertyIsReadOnly = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PropertyIsNew { 
            get { return _propertyIsNew; }
            set { _propertyIsNew = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PropertyIsDeleted { 
            get { return _propertyIsDeleted; }
            set { _propertyIsDeleted = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PropertyIsFreshAdded { 
            get { return _propertyIsFreshAdded; }
            set { _propertyIsFreshAdded = value; }
        }

        #endregion

        /// <summary>
        /// Row handles follow the view's current sort and grouping, so they must be mapped to the
        /// position in the underlying list before indexing it.
        /// </summary>
        private int GetDatasourceIndex(int rowIdx)
        {
            return _gvProperties.GetDataSourceRowIndex(rowIdx);
        }

        private CategorizedPropertyObject GetRowPropertyData(int rowIdx)
        {
            // Assumes the view's data source is a List<CategorizedPropertyObject>; the row handle
            // is translated first, so a sorted view still returns the right object.
            return (_gvProperties.DataSource as List<CategorizedPropertyObject>)[GetDatasourceIndex(rowIdx)];
        }

        /// <summary>
        /// Shared by both CustomRowCellEdit events. Only the value column (matched by FieldName)
        /// and the copy and spec-link columns (matched by Name) get a custom editor; every other
        /// column keeps its default.
        /// </summary>
        private void OnPropertyPage_CustomNodeCellEdit(CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName != _propertyValueGridCol.FieldName && e.Column.Name != _propertyValueCopyGridCol.Name && e.Column.Name != _propertySpecLnkGridCol.Name ) {
                return;
            }
            CategorizedPropertyObject rowData = GetRowPropertyData(e.RowHandle);
            // Computed once and reused for the copy column, the value column and the row tooltip.
            bool isRo = IsPropertyReadOnly(rowData);
            if (e.Column.Name == _propertyValueCopyGridCol.Name)
            {
                // Copy buttons exist only for Part pages; for other class types no editor is
                // assigned and the cell keeps the view's default.
                if (PropertyClassType == BoltPartsClassType.Part) {
                    e.RepositoryItem = GetPropertyValueCopyColumnEditor(rowData, true);
                    // NominalUnit and NominalDiameter are never editable or copyable, whatever
                    // IsPropertyReadOnly returns.
                    e.RepositoryItem.ReadOnly = isRo || rowData.ColumnName == "NominalUnit" || rowData.ColumnName == "NominalDiameter"; 
                }
                return;
            }
            if (e.Column.Name == _propertySpecLnkGridCol.Name)
            {
                if (PropertyClassType == BoltPartsClassType.Part) {
                    // The checkbox is disabled for columns listed in PropertyWithoutSpecLink, but
                    // it is never read-only, so spec linking stays toggleable even on read-only
                    // rows.
                    e.RepositoryItem = GetPropertySpecLinkColumnEditor(rowData, !PropertyWithoutSpecLink.Contains(rowData.ColumnName));
                    e.RepositoryItem.ReadOnly = false;
                }
                return;
            }
            // A specific editor for this column takes precedence; the switch below is only the
            // fallback when none is returned.
            RepositoryItem repItem = GetRepositoryItemEditor(SelectedTreeData, rowData.ColumnName);
            if (repItem == null)
            {
                // ContentType holds a full .NET type name. Int16 and Int32 share the integer mask,
                // and any unlisted type falls through to a plain text editor.
                switch (rowData.ContentType)
                {
                    case "System.Int16":
                    case "System.Int32":
                        repItem = GetRepositoryItemTextEdit(isInt: true);
                        break;
                    case "System.Boolean":
                        repItem = GetRepositoryItemCheckEdit();
                        break;
                    case "System.Double":
                        repItem = GetRepositoryItemTextEdit(isDouble: true);
                        break;
                    case "System.String":
                    default:
                        repItem = GetRepositoryItemTextEdit();
                        break;
                }
                // Remembers columns that got a fallback editor, so
                // OnPropertiesGridView_CellValueChanged raises the change notification for them.
                if (!_simpleEditorProperties.Contains(rowData.ColumnName))
                {
                    _simpleEditorProperties.Add(rowData.ColumnName);
                }
            }
            if (repItem != null)
            {
                // Removing before adding keeps exactly one Validating subscription. A fresh text
                // editor already subscribed in GetRepositoryItemTextEdit ends with one handler,
                // not two, and a reused editor never collects duplicates.
                repItem.Validating -= new CancelEventHandler(this.OnRepositoryItemTextEdit_Validating);
                repItem.Validating += new CancelEventHandler(this.OnRepositoryItemTextEdit_Validating);
                e.RepositoryItem = repItem;
                e.RepositoryItem.ReadOnly = isRo || rowData.ColumnName == "NominalUnit" || rowData.ColumnName == "NominalDiameter";
                // The read-only tooltip is stored on the row, so the tooltip handler can show it
                // later; it is cleared again when the row becomes editable.
                rowData.ValueTooltip = isRo ? Resources.PlantToolsResources.Properties_ToolTip_RO : null;
            }
        }

        #region TextEdit/CheckEdit Editor

        /// <summary>
        /// Builds a new editor on every call. Without flags it is plain text; otherwise it gets a
        /// numeric mask in the current culture.
        /// </summary>
        internal RepositoryItemTextEdit GetRepositoryItemTextEdit(bool isInt = false, bool isDouble = false)
        {
            RepositoryItemTextEdit textedit = new RepositoryItemTextEdit();
            textedit.AutoHeight = false;
            textedit.Name = "_repositoryItemTextEdit";
            if (isInt || isDouble)
            {
                // One of the two flags is always true in this branch, so the 6 is replaced: 0
                // digits for integers, or the culture's NumberDecimalDigits for doubles (for
                // example 2 under en-US).
                int digits = 6;
                // set to 0 for integer
                // set to the culture's decimal digits for double values 
                if (isInt)
                {
                    digits = 0;
                }
                else if (isDouble)
                {
                    digits = _curentCulture.NumberFormat.NumberDecimalDigits;
                }

                // set format (view) to number
                textedit.DisplayFormat.FormatType = FormatType.Numeric;
                textedit.EditFormat.FormatType = FormatType.Numeric;
                textedit.Mask.MaskType = MaskType.Numeric;
                textedit.Mask.EditMask = string.Format("n{0}", digits);
                // The mask that takes effect is the one built by StringUtils.GetNumberMaskString
                // with the chosen digit count.
                textedit.Mask.EditMask = StringUtils.GetNumberMaskString(true, digits);
                textedit.Mask.Culture = _curentCulture;
                // Using the mask as display format makes an unfocused cell look the same as while
                // editing.
                textedit.Mask.UseMaskAsDisplayFormat = true;
            }
            textedit.Validating += new CancelEventHandler(this.OnRepositoryItemTextEdit_Validating);
            return textedit;
        }

        /// <summary>
        /// Never sets e.Cancel, so validation always succeeds; it refreshes the three grids so
        /// values derived from the edit show at once.
        /// </summary>
        private void OnRepositoryItemTextEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _dgBoltDefSet.RefreshDataSource();
            _dgBoltDefParts.RefreshDataSource();
            _dgProperties.RefreshDataSource();
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Returns a new check editor per call with its caption cleared, so only the box is drawn
        /// in the cell.
        /// </summary>
        public RepositoryItem GetRepositoryItemCheckEdit()
        {
            RepositoryItemCheckEdit repCheckEdit = new RepositoryItemCheckEdit();
            repCheckEdit.AutoHeight = false;
            repCheckEdit.Caption = null;
            repCheckEdit.Name = "_repositoryItemCheckEdit";
            repCheckEdit.CheckedChanged += new EventHandler(OnRepositoryItemCheckEdit_CheckedChanged);
            return repCheckEdit;
        }

        private void OnRepositoryItemCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Posting first commits the new check state into the row; refreshing without it would
            // redraw the old value.
            _gvProperties.PostEditor();
            _dgBoltDefSet.RefreshDataSource();
            _dgBoltDefParts.RefreshDataSource();
            _dgProperties.RefreshDataSource();
            RaiseNotifyHasChangesEvent();
        }

        #endregion TextEdit/CheckEdit Editor


        #region Grid ValueCopy Editor

        /// <summary>
        /// Builds a button-only cell: one glyph button whose tooltip names the part type and
        /// property, tagged with the category field name. The name varies with the enabled flag, so
        /// enabled and disabled editors are told apart.
        /// </summary>
        private RepositoryItemButtonEdit GetPropertyValueCopyColumnEditor(CategorizedPropertyValue propertyData, bool isCopyAsEnabled)
        {
            EditorButtonImageOptions imgOptions = new EditorButtonImageOptions { Image = Resources.PlantToolsResources.MultiCopyImage12x12 };
            RepositoryItemButtonEdit repItemButtonEdit = new RepositoryItemButtonEdit { AutoHeight = true };

            string columnName = propertyData.CategoryFieldName;
            string tooltip = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_PropertyValueCopyColumnEditor_Tooltip, PropertyPartType, propertyData.PropertyDisplayName);
            EditorButton buttonObject;

            repItemButtonEdit.Buttons.Clear();
            // The button's Enabled flag follows isCopyAsEnabled; the editor itself stays active.
            buttonObject = new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, imgOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), tooltip, columnName, null, ToolTipAnchor.Default)
                { Enabled = isCopyAsEnabled };
            repItemButtonEdit.Buttons.Add(buttonObject);
            buttonObject.Click += new EventHandler(this.OnPropertyValueCopy_ButtonClick);

            repItemButtonEdit.Name = string.Format("_be{0}CopyValue_{1}", columnName, isCopyAsEnabled);
            repItemButtonEdit.Tag = columnName;
            // Text editing is disabled, so the cell acts only as a button host.
            repItemButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

            return repItemButtonEdit;
        }

        /// <summary>
        /// Copies the focused row's value to every selected nominal-diameter node. The target is
        /// that node's part of type PropertyPartType, and only where the part already has the
        /// column.
        /// </summary>
        private void OnPropertyValueCopy_ButtonClick(object sender, EventArgs e)
        {
            // A click ends any pending drag from the parts tree, so the drag state is reset before
            // copying.
            if (_draggingFromPartsTree) { _draggingFromPartsTree = false; }

            CategorizedPropertyValue rowData = GetRowPropertyData(_gvProperties.FocusedRowHandle);
            foreach (TreeListNode node in _tlPartsTree.Selection)
            {
                // Only nominal-diameter nodes hold parts; nodes of other class types in the
                // selection are skipped.
                if ((node.Tag as BoltParts.BoltPartsBase).ClassType == BoltPartsClassType.NominalDiameter)
                {
                    BoltParts.BoltPartsPart boltPartData = (node.Tag as BoltParts.BoltPartsDiameter)[PropertyPartType];
                    if (boltPartData != null)
                    {
                        // A part without this column is left unchanged, so no new value is created
                        // on it.
                        if (boltPartData[rowData.ColumnName] != null)
                        {
                            boltPartData.SetValue(rowData.ColumnName, rowData.Value, false);
                        }
                    }
                }
            }
            _dgBoltDefSet.RefreshDataSource();
            _dgBoltDefParts.RefreshDataSource();
            _dgProperties.RefreshDataSource();
            RaiseNotifyHasChangesEvent();
        }
        #endregion Grid ValueCopy

        #region Grid CheckEdit Editor

        private RepositoryItemCheckEdit GetPropertySpecLinkColumnEditor(CategorizedPropertyValue propertyData, bool isCopyAsEnabled)
        {
            string columnName = propertyData.CategoryFieldName;
            RepositoryItemCheckEdit repCheckEdit = new RepositoryItemCheckEdit { AutoHeight = true, Tag = columnName, Enabled=isCopyAsEnabled, Name = "_ce" + columnName + "SpecLink" };

            repCheckEdit.CheckedChanged += new EventHandler(OnPropertySpecLink_CheckedChanged);

            return repCheckEdit;
        }

        /// <summary>
        /// Focus is captured first because the refresh and the Focus call below would otherwise
        /// leave a different cell focused.
        /// </summary>
        public void OnPropertySpecLink_CheckedChanged(object sender, EventArgs e)
        {
            int focusedRowHandle = _gvProperties.FocusedRowHandle;
            GridColumn focusedColumn = _gvProperties.FocusedColumn;

            CheckEdit chkBox = (sender as CheckEdit);

            // apply changes to the selected parts
            CategorizedPropertyObject rowData = GetRowPropertyData(_gvProperties.FocusedRowHandle);
            // Pushes the new state to the selected parts before the header checkbox is recomputed
            // from the grid rows.
            SetPropertySpecLink_CheckedChanged(rowData.ColumnName, chkBox.Checked);
            UpdatePropertySpecLinkHeaderCheckState();

            // apply changes to CategorizedPropertyObject
            if (!UpdateBoltDetailGridDataColumns.Contains(rowData.ColumnName) && _boltPartsPartDataOri != null)
            {
                CategorizedPropertyObject prop = _boltPartsPartDataOri[rowData.PropertyName];
                prop.IsMultiLinkedWithSpec = chkBox.Checked;
                List<CategorizedPropertyObject> props = (_gvProperties.DataSource as List<CategorizedPropertyObject>);
                // IndexOf finds the row by reference; if it is no longer in the list, nothing is
                // replaced.
                int i = props.IndexOf(rowData);
                if (i > -1)
                {
                    props[i] = prop;
                }
            }

            _dgBoltDefSet.RefreshDataSource();
            _dgBoltDefParts.RefreshDataSource();
            _dgProperties.RefreshDataSource();
            RaiseNotifyHasChangesEvent();
			
			// re-focussed the edited cell
			_gvProperties.Focus ( );
			_gvProperties.FocusedRowHandle = focusedRowHandle;
			_gvProperties.FocusedColumn  = focusedColumn ;
		}

        /// <summary>
        /// Applies the spec-link flag to the same selected parts as the value copy.
        /// UpdateBoltDetailGridData runs once per matching node, so selecting three diameters
        /// refreshes the detail grids three times.
        /// </summary>
        private void SetPropertySpecLink_CheckedChanged(string columnName, bool isChecked)
        {
            foreach (TreeListNode node in _tlPartsTree.Selection)
            {
                if ((node.Tag as BoltParts.BoltPartsBase).ClassType == BoltPartsClassType.NominalDiameter)
                {
                    BoltParts.BoltPartsPart boltPartData = (node.Tag as BoltParts.BoltPartsDiameter)[PropertyPartType];
                    if (boltPartData != null)
                    {
                        if (boltPartData[columnName] != null)
                        {
                            boltPartData.SetIsLinkedWithSpec(columnName, isChecked);
                            UpdateBoltDetailGridData(columnName, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The header is checked only when every spec-linkable row has IsLinkedWithSpec true. Flags
        /// true, true, false give false; true, true give true. With no eligible rows it stays
        /// false.
        /// </summary>
        private void UpdatePropertySpecLinkHeaderCheckState()
        {
            bool checkState = false;
            List<CategorizedPropertyObject> props = (_gvProperties.DataSource as List<CategorizedPropertyObject>);
            bool isFirst = true;
            foreach (CategorizedPropertyObject prop in props)
            {
                if (!(PropertyWithoutSpecLink.Contains(prop.ColumnName)))
                {
                    if (isFirst)
                    {
                        checkState = prop.IsLinkedWithSpec;
                        isFirst = false;
                    }
                    else if (checkState != prop.IsLinkedWithSpec)
                    {
                        checkState = false;
                        break;
                    }
                }
            }
            _gvPropertiesColumnHeaderExtender.SetChecked(_propertySpecLnkGridCol, checkState, false);
        }

        /// <summary>
        /// Handles the spec-link header checkbox by setting or clearing the flag on every
        /// spec-linkable row at once.
        /// </summary>
        private void OnPropertiesColumnHeaderExtender_ColumnCheckedChanged(object sender, ColumnCheckedChangedEventArgs e)
        {
            if (e.Column == _propertySpecLnkGridCol)
            {
                bool isChecked = e.Checked;
                GridColumn col = e.Column;

                // The panels are hidden and the view is locked so the grid does not repaint once
                // per row while many cells change.
                _tpBoltDef.Hide();
                _gcProperties.Hide();
                _gvProperties.BeginUpdate();

                List<CategorizedPropertyObject> props = (_gvProperties.DataSource as List<CategorizedPropertyObject>);
                // j counts every list entry, including skipped ones, so it stays equal to the data
                // source index that GetRowHandle expects.
                int j = 0;
                foreach (CategorizedPropertyObject prop in props)
                {
                    if (!(PropertyWithoutSpecLink.Contains(prop.ColumnName)))
                    {
                        prop.IsLinkedWithSpec = isChecked;
                        SetPropertySpecLink_CheckedChanged(prop.PropertyName, isChecked);
                        // Converts the list index into the current row handle; a negative result
                        // means the row is not in the view, and then the cell write is skipped.
                        int i = _gvProperties.GetRowHandle(j);
                        if (i > -1)
                        {
                            _gvProperties.SetRowCellValue(i, col, isChecked);
                        }
                    }
                    j++;
                }
                _gvProperties.EndUpdate();
                _gcProperties.Show();
                _tpBoltDef.Show();

                // Recomputed after the loop because rows listed in PropertyWithoutSpecLink were
                // left untouched.
                UpdatePropertySpecLinkHeaderCheckState();

                _gvProperties.PostEditor();
                _dgBoltDefSet.RefreshDataSource();
                _dgBoltDefParts.RefreshDataSource();
                _dgProperties.RefreshDataSource();
                RaiseNotifyHasChangesEvent();
            }
        }

        #endregion Grid CheckEdit Editor

        /// <summary>
        /// Only data cells get tooltips: the display name column shows the description, and the
        /// spec-link column explains whether linking is possible. Other columns show the read-only
        /// note stored on the row.
        /// </summary>
        private void OnPropertiesToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            GridView view = _dgProperties.GetViewAt(e.ControlMousePosition) as GridView;
            if (view == null) { return; }

            ToolTipControlInfo info = null;

            GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);

            if(hitInfo.HitTest == GridHitTest.RowCell)
            {
                CategorizedPropertyObject rowData = view.GetRow(hitInfo.RowHandle) as CategorizedPropertyObject;
                string tooltip = null;
                if (rowData != null)
                {
                    if (hitInfo.Column == _propertyDisplayNameGridCol)
                    {
                        tooltip = rowData.Description;
                    }
                    else if (hitInfo.Column == _propertySpecLnkGridCol)
                    {
                        if (PropertyWithoutSpecLink.Contains(rowData.PropertyName))
                        {
                            tooltip = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_PropertySpecLink_Disabled_Tooltip, rowData.PropertyDisplayName, rowData.PropertyName);
                        }
                        else
                        {
                            tooltip = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_PropertySpecLink_Tooltip, rowData.PropertyDisplayName, rowData.PropertyName);
                        }
                    }
                    else if(!string.IsNullOrEmpty(rowData.ValueTooltip))
                    {
                        tooltip = rowData.ValueTooltip;
                    }

                    // An invalid spec definition adds a notice on every column except spec-link,
                    // separated from any earlier text by a blank line.
                    if (hitInfo.Column != _propertySpecLnkGridCol && !rowData.SpecDefinitionIsValid) 
                    {
                        if (!string.IsNullOrWhiteSpace(tooltip))
                            tooltip += System.Environment.NewLine + System.Environment.NewLine;

                        tooltip += string.Format(Resources.PlantToolsResources.BoltCalculationSetup_PropertyNoSpecLink_Tooltip, rowData.PropertyName);
                    }

                    if (!string.IsNullOrWhiteSpace(tooltip))
                    {
                        // The key combines the hit area and row handle, so the tooltip controller
                        // treats each row as a separate object and updates its text when the mouse
                        // moves to another row.
                        info = new ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), tooltip);
                        e.Info = info;
                    }
                }                
            }
        }

        /// <summary>
        /// Sorts the category column by the group's position in PropertyGroupsortOrder and then by
        /// list position. Group 2 with list index 5 gives 2005, and group 0 with index 40 gives 40.
        /// Groups therefore stay apart while the list has fewer than 1000 rows.
        /// </summary>
        private void OnPropertiesGridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (!(sender is GridView)) return;

            if (e.Column == _categoryGridCol)
            {
                List<CategorizedPropertyObject> props = (_dgProperties.DataSource as List<CategorizedPropertyObject>);
                if (props != null)
                {
                    try
                    {
                        CategorizedPropertyObject propertyData_1 = e.RowObject1 as CategorizedPropertyObject;
                        CategorizedPropertyObject propertyData_2 = e.RowObject2 as CategorizedPropertyObject;
                        if (propertyData_1 != null && propertyData_2 != null)
                        {
                            // A category missing from PropertyGroupsortOrder has index -1, giving
                            // negative keys that sort ahead of the first known group.
                            int rowValue_1 = (PropertyGroupsortOrder.IndexOf(propertyData_1.CategoryName) * 1000) 
                                             + props.IndexOf(propertyData_1);

                            int rowValue_2 = (PropertyGroupsortOrder.IndexOf(propertyData_2.CategoryName) * 1000) 
                                             + props.IndexOf(propertyData_2);

                            e.Result = Comparer.Default.Compare(rowValue_1, rowValue_2);
                        }
                    }
                    catch (Exception)
                    {
                        // ignore exception
                    }
                }
                // The comparison is marked handled even when the rows could not be read, so the
                // view never falls back to its own sort for this column.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The editing and display events share one handler, so the in-place editor always matches
        /// the editor drawn in the cell.
        /// </summary>
        private void OnPropertiesGridView_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            OnPropertyPage_CustomNodeCellEdit(e);
        }

        private void OnPropertiesGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            OnPropertyPage_CustomNodeCellEdit(e);
        }

        /// <summary>
        /// The change notification is raised here only for fallback-editor columns; every changed
        /// column still goes to UpdateBoltDetailGridData, which filters by field name.
        /// </summary>
        private void OnPropertiesGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            CategorizedPropertyValue rowData = GetRowPropertyData(e.RowHandle);

            if (rowData != null)
            {
                if (_simpleEditorProperties.Contains(rowData.ColumnName))
                {
                    RaiseNotifyHasChangesEvent();
                }
                UpdateBoltDetailGridData(rowData.ColumnName, true);
            }
        }

        #region UpdateBoltDetailGridData
        /// <summary>
        /// Returns a list of all column field names in the Bolt Calculation grids
        /// </summary>
        private List<string> UpdateBoltDetailGridDataColumns { 
            // Built on first access from the distinct field names of the set and parts views;
            // columns added to those views later are not picked up.
            get {
                if (_updateBoltDetailGridDataColumns == null)
                {
                    _updateBoltDetailGridDataColumns = new List<string>();
                    List<GridView> Views = new List<GridView> {  _gvBoltDefSet, _gvBoltDefParts };
                    foreach (GridView View in Views)
                    {
                        foreach (GridColumn col in View.Columns)
                        {
                            string fieldname = col.FieldName;
                            if (!_updateBoltDetailGridDataColumns.Contains(fieldname))
                            {
                                _updateBoltDetailGridDataColumns.Add(fieldname);
                            }
                        }
                    }
                }
                return _updateBoltDetailGridDataColumns;
            }
        }

        /// <summary>
        /// Refreshes the bolt detail grids only when the column is blank or shown in one of them.
        /// Focus on the properties grid is restored in every case.
        /// </summary>
        private void UpdateBoltDetailGridData(string columnName, bool isValueChanged = false)
        {
            int focusedRowHandle = _gvProperties.FocusedRowHandle;
            GridColumn focusedColumn = _gvProperties.FocusedColumn;

            if (String.IsNullOrWhiteSpace(columnName))
            {
                UpdateBoltDetailGridData(isValueChanged);
            }
            else if (UpdateBoltDetailGridDataColumns.Contains(columnName))
            {
                UpdateBoltDetailGridData(isValueChanged);
            }

            // re-focussed the edited cell
            _gvProperties.Focus();
            _gvProperties.FocusedRowHandle = focusedRowHandle;
            _gvProperties.FocusedColumn = focusedColumn;
        }

        #endregion UpdateBoltDetailGridData

        /// <summary>
        /// Starts from the page-wide PropertyIsReadOnly flag, and the first matching rule wins. Any
        /// IsMultiLinkedWithSpec value other than false forces read-only when spec linking is in
        /// use. Otherwise the class type decides.
        /// </summary>
        private bool IsPropertyReadOnly(CategorizedPropertyObject rowData)
        {
            bool isRo = PropertyIsReadOnly;
            if (rowData != null)
            {
                if (_useLinkedWithSpec && rowData.IsMultiLinkedWithSpec != false)
                {
                    isRo = true;
                }
                else if (PropertyClassType == BoltPartsClassType.FlangeStandard)
                {
                    if (rowData.PropertyName == "FlangeStandard")
                    {
                        isRo = true;
                    }
                }
                else if (PropertyClassType == BoltPartsClassType.Joint)
                {
                    isRo = true;
                    if (rowData.PropertyName == "IsLugSet" ||
                        (rowData.PropertyName == "JointName" && PropertyIsNew))
                    {
                        isRo = false;
                    }
                }
                else if (PropertyClassType == BoltPartsClassType.NominalDiameter)
                {
                    // Diameter and unit identify the node, so they stay fixed on nominal-diameter
                    // pages.
                    if (rowData.PropertyName == "NominalDiameter" || 
                        rowData.PropertyName == "NominalUnit")
                    {
                        isRo = true;
                    }
                }
            }
            return isRo;
        }
    }
}
