/*
 * Shows and edits the size entries of one bolt length standard in a grid beside the standards
 * tree. InitSizeGrid runs once to bind the columns, set the sort defaults and wire the toolbar
 * callbacks. SetGridData takes a standard, and UpdateGridData then rebinds the grid from its
 * StandardLengths, restoring group expansion, focus and the editor on a freshly added entry. Focus
 * changes update SelectedData, clear fresh-added marks and refresh the toolbar. Delete and restore
 * only flip a deleted flag on the selected entries, then rebind, refresh the tree and raise a
 * change notification; _standard, _selectedData and _lastFreshAdded carry state between these
 * calls.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTreeList;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
    {
        #region Standard Size Definition
        public void InitSizeGrid()
        {
            // Columns bind by property name to BoltLengthStandardsSize, so a renamed property
            // leaves its column empty without any compile error.
            _dgLengthSizeNameColumn.FieldName = "SizeKey";
            _dgLengthLengthColumn.FieldName = "StandardLength";
            _dgLengthWeightColumn.FieldName = "Weight";

            // Sort defaults are natural order, ascending and case-insensitive; they are set here,
            // before any data is bound.
            _isSortNatural = true;
            _isSortDescending = false;
            _isSortIgnoreCase = true;

            _tbLength.OnAddBtnClick = OnAddLengthBtn_Click;
            _tbLength.OnDeleteBtnClick = OnDeleteLengthBtn_Click;
            _tbLength.OnRestoreBtnClick = OnRestoreLengthBtn_Click;
            _tbLength.OnShowDeletedBtnClick = OnShowDeletedLengthBtn_Click;
            // The toggle starts from the current show-deleted state, so the button and the filter
            // used in UpdateGridData agree from the start.
            _tbLength.ShowDeletedBtn_Checked = ShowMarkedForRemovedGridRow;

            _tlStandards.Columns[0].SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // Group rows get the same back colour as data rows.
            _gvLength.PaintAppearance.GroupRow.BackColor = _gvLength.Appearance.Row.BackColor;

            // The culture is captured once and later supplies both the default decimal digits and
            // the mask culture for the numeric editors.
            _curentCulture = CultureInfo.CurrentCulture;

            SetUpGridDragAndDrop();

            // No standard is set yet at this point, so this leaves the toolbar disabled.
            UpdateLengthTopButtonsState();
        }

        #region Grid Data
        /// <summary>
        /// Sets a new standard and clears the sort dictionary, the selection and the fresh-added
        /// entry, so no focus or edit state carries over from the previous standard.
        /// </summary>
        private void SetGridData(BoltLengthStandardsStandard standard)
        {
            _standard = standard;
            _SortDict = new Dictionary<string, string[]>();

            _selectedData = null;
            _lastFreshAdded = null;
            UpdateGridData();
        }

        private void UpdateGridData()
        {
            // While this flag is set, OnLength_FocusedRowChanged ignores the focus changes caused
            // by rebinding and by the focus set below, so SelectedData and the fresh-added marks
            // are not touched.
            _isSizeGridefreshing = true;
            _gvLength.ClearSorting();

            // Data is shown only for exactly one selected tree node holding a Standard class; any
            // other case clears the grid.
            if (_tlStandards.Selection.Count == 1 && _standard != null && _standard.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.Standard)
            {
                _gvLengthSizeKeyLookup.DataSource = DefaultSizeKeyList;

                int decDigits = _curentCulture.NumberFormat.NumberDecimalDigits;
                // The culture's digit count is raised to at least 3 for inches and 2 for
                // millimetres. For example, a culture with 2 digits shows inch lengths with 3,
                // while a culture with 3 digits keeps 3 for millimetres.
                if (_standard.LengtUnit == "in" && decDigits < 3)
                {
                    decDigits = 3;
                }
                else
                if (_standard.LengtUnit == "mm" && decDigits < 2)
                {
                    decDigits = 2;
                }
                _gvLengthLengthEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                _gvLengthLengthEdit.Mask.EditMask = string.Format("n{0}", decDigits);
                _gvLengthLengthEdit.Mask.EditMask = StringUtils.GetNumberMaskString(false, decDigits);
                _gvLengthLengthEdit.Mask.Culture = _curentCulture;
                _gvLengthLengthEdit.Mask.UseMaskAsDisplayFormat = true;


                // Weight always gets 6 decimal places, whatever the culture.
                int decWeidhtDigits = 6;
                _gvLengthWeightEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                _gvLengthWeightEdit.Mask.EditMask = string.Format("n{0}", decWeidhtDigits);
                _gvLengthWeightEdit.Mask.EditMask = StringUtils.GetNumberMaskString(false, decWeidhtDigits);
                _gvLengthWeightEdit.Mask.Culture = _curentCulture;
                _gvLengthWeightEdit.Mask.UseMaskAsDisplayFormat = true;

                string captionTxt = null;
                // The caption follows the owning class: "Washer" gives thickness, "Nut" gives
                // height, and anything else gives length. The unit is then appended, as in "Length
                // (mm)".
                switch (_standard.Parent.Name)
                {
                    case "Washer":
                        captionTxt = PlantToolsResources.PlantProjectSetupControl_Property_Thickness;
                        break;
                    case "Nut":
                        captionTxt = PlantToolsResources.PlantProjectSetupControl_Property_Height;
                        break;
                    default:
                        captionTxt = PlantToolsResources.PlantProjectSetupControl_Property_Length;
                        break;
                }
                _dgLengthLengthColumn.Caption = captionTxt + " (" + _standard.LengtUnit + ")";
                _dgLengthWeightColumn.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Weight + " (" + _standard.WeightUnit + ")";
                
                // Only bolt classes group rows by size key; -1 removes any grouping.
                _dgLengthSizeNameColumn.GroupIndex = _standard.IsBoltClass ? 1 : -1;

                List<BoltLengthStandardsSize> standardLengths = _standard.StandardLengths;
                if (!ShowMarkedForRemovedGridRow)
                {
                    // Deleted entries stay in the standard and are only filtered out of the bound
                    // list, which is what restore relies on.
                    standardLengths = _standard.StandardLengths.Where(o => !o.IsDeleted).ToList();
                }
                

                _dgLength.DataSource = standardLengths;
                // Sorting was cleared above and is reapplied here after the data source changes.
                SortLengthGrid();   

                _dgLength.Refresh();
                _gvLength.BestFitColumns(true);

                // Group row handles are negative, starting at -1, so the loop walks every group
                // row and expands only those whose value is stored in ExpandedGroups.
                for (int i = -1; _gvLength.IsValidRowHandle(i); i--)
                {
                    string name = _gvLength.GetGroupRowValue(i).ToString();
                    _gvLength.SetRowExpanded(i, _standard.ExpandedGroups.Contains(name));
                }

                if (_lastFreshAdded != null)
                {
                    // LocateByValue returns int.MinValue when no row holds that Guid, and focus is
                    // then left where it is.
                    int handleRow = _gvLength.LocateByValue("Guid", _lastFreshAdded.Guid);
                    if (handleRow != int.MinValue)
                    {
                        _gvLength.FocusedRowHandle = handleRow;
                    }

                    // A size key that still carries NewSizePrefix opens the name column so the
                    // user can rename it; otherwise the length column opens. Selecting all the
                    // text lets typing replace the default value.
                    _gvLength.FocusedColumn = SelectedData.SizeKey.StartsWith(NewSizePrefix) ? _dgLengthSizeNameColumn : _dgLengthLengthColumn;
                    _gvLength.ShowEditor();
                    if (_gvLength.ActiveEditor is TextEdit te)
                    {
                        te.SelectAll();
                    }
                } 
                else if (SelectedData != null)
                {
                    int handleRow = _gvLength.LocateByValue("Guid", SelectedData.Guid);
                    if (handleRow != int.MinValue)
                    {
                        _gvLength.FocusedRowHandle = handleRow;
                    }
                }
            }
            else
            {
                _dgLength.DataSource = null;
                _dgLength.Refresh();
                _gvLength.BestFitColumns(true);
            }

            UpdateLengthTopButtonsState();

            // The tree is refreshed only after a delete or restore, and the flag is cleared before
            // the call.
            if (_isTreeUpdateNeeded)
            {
                _isTreeUpdateNeeded = false;
                UpdateTreeData(false);
            }
            _isSizeGridefreshing = false;
        }

        /// <summary>
        /// The key list comes from the standard's grandparent and depends on the length unit, so it
        /// needs a non-null _standard.
        /// </summary>
        public List<string> DefaultSizeKeyList => _standard.Parent.Parent.GetSizeKeyList(_standard.LengtUnit);

        /// <summary>
        /// Takes the first entry still marked fresh and clears its fresh state, and the group id
        /// shared by its siblings, once focus has moved to a different entry. A null SelectedData
        /// counts as focus on a different entry.
        /// </summary>
        private void ResetFreshAdded()
        {
            // Only the first entry still marked fresh is taken, and it replaces whatever
            // _lastFreshAdded held before.
            List<BoltLengthStandardsSize> standardLengths = _standard.StandardLengths.Where(o => o.IsFreshAdded).ToList();
            if (standardLengths.Count > 0)
            {
                _lastFreshAdded = standardLengths.First();
            }

            // While focus stays on the fresh entry itself, nothing is cleared, so the entry keeps
            // its fresh state during editing.
            if (_lastFreshAdded != null && SelectedData?.Guid != _lastFreshAdded.Guid)
            {
                _lastFreshAdded.IsFreshAdded = false;
                if (_lastFreshAdded.FreshAddedGroupGuid != Guid.Empty)
                {
                    foreach (var preFreshAdded in _standard.StandardLengths.Where(o => o.FreshAddedGroupGuid == _lastFreshAdded.FreshAddedGroupGuid).ToList())
                    {
                        preFreshAdded.FreshAddedGroupGuid = Guid.Empty;
                    }
                }
                _lastFreshAdded = null;

                _dgLength.Refresh();
            }
        }

        /// <summary>
        /// Group rows in the selection expand to every entry of the standard with that size key,
        /// unless a data row with the same key is also selected, in which case only the explicitly
        /// selected rows of that key count. For example, the group "M12" plus one M16 row gives all
        /// M12 entries and that single M16 entry. onlyDeleted keeps deleted entries, onlyNotDeleted
        /// keeps live ones, and both together yield an empty list.
        /// </summary>
        private List<BoltLengthStandardsSize> GetSelectedSizeLengthDefinitions(bool onlyNotDeleted = false, bool onlyDeleted = false)
        {
            List<BoltLengthStandardsSize> rl = new List<BoltLengthStandardsSize>();

            List<string> LengthMarkedForRemoved = new List<string>();
            List<string> sizeKeySelected = new List<string>();
            foreach (int i in _gvLength.GetSelectedRows())
            {
                // A group row's size key is taken from its group value.
                BoltLengthStandardsSize bd = GetRowPropertyData(i);

                if (_gvLength.IsGroupRow(i))
                {
                    LengthMarkedForRemoved.Add(_gvLength.GetGroupRowValue(i)?.ToString());
                }
                else
                {
                    if (!sizeKeySelected.Contains(bd.SizeKey))
                    {
                        sizeKeySelected.Add(bd.SizeKey);
                    }

                    if (!onlyDeleted || bd.IsDeleted)
                    {
                        if (!onlyNotDeleted || !bd.IsDeleted)
                        {
                            rl.Add(bd);
                        }
                    }
                }
            }

            if (LengthMarkedForRemoved.Count > 0)
            {
                foreach (string sizeKey in LengthMarkedForRemoved)
                {
                    if (!sizeKeySelected.Contains(sizeKey))
                    {
                        // The lookup goes to the full StandardLengths, so it also reaches entries
                        // hidden from the grid, and the flags below then filter them.
                        List<BoltLengthStandardsSize> standardLengths = _standard.StandardLengths.Where(o => o.SizeKey == sizeKey).ToList();
                        foreach (BoltLengthStandardsSize standardLength in standardLengths)
                        {
                            if (!onlyDeleted || standardLength.IsDeleted)
                            {
                                if (!onlyNotDeleted || !standardLength.IsDeleted)
                                {
                                    rl.Add(standardLength);
                                }
                            }
                        }
                    }
                }
            }
            return rl;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltLengthStandardsSize SelectedData
        {
            get
            {
                return _selectedData;
            }
            set
            {
                _selectedData = value;
            }
        }

        private int SelectedNode
        {
            get
            {
                // The selected entry is looked up by its Guid key; the focused row handle is used
                // as a fallback.
                int rowHandle = SelectedData != null ? _gvLength.LocateByValue(BoltLengthStandardsBase.DataGuidKey, SelectedData.Guid) : -1;

                if (rowHandle != int.MinValue || rowHandle == -1)
                {
                    rowHandle = _gvLength.FocusedRowHandle;
                }
                return rowHandle != -1 ? rowHandle : -1;
            }
            set
            {
                _gvLength.FocusedRowHandle = value;
            }
        }
        private int GetDatasourceIndex(int rowIdx)
        {
            return _gvLength.GetDataSourceRowIndex(rowIdx);
        }

        /// <summary>
        /// A visible row handle is mapped to an index in the bound list. Any exception, such as a
        /// data source of another type or an index out of range, makes the result null.
        /// </summary>
        private BoltLengthStandardsSize GetRowPropertyData(int rowIdx)
        {
            try
            {
                return _gvLength.DataSource != null ?
                    (_gvLength.DataSource as List<BoltLengthStandardsSize>)[GetDatasourceIndex(rowIdx)] : null;
            }
            catch (Exception) { }
            return null;
        }

        private void OnLength_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (!_isSizeGridefreshing)
            {
                _isSelectedRowGroupHeader = false;
                // This records whether focus sits on a group header rather than on a size entry.
                if ((sender is GridView gridView && gridView.IsGroupRow(e.FocusedRowHandle)))
                {
                    _isSelectedRowGroupHeader = true;
                }

                SelectedData = GetRowPropertyData(e.FocusedRowHandle);
                // This has to run after SelectedData is set, because ResetFreshAdded compares the
                // new selection with the fresh entry.
                ResetFreshAdded();
                UpdateLengthTopButtonsState();
            }
        }

        private void OnLength_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateLengthTopButtonsState();
        }

        private void UpdateLengthTopButtonsState()
        {
            bool allisEnabled = _standard != null && _standard != null;

            _tbLength.Enabled = allisEnabled;
            if (allisEnabled)
            {
                _tbLength.AddBtn.Enabled = allisEnabled;

                // The selection is read twice with opposite filters. Delete is enabled when any
                // selected entry is live, and restore when any is deleted, so a mixed selection
                // enables both.
                List<BoltLengthStandardsSize> rlNotDeleted = GetSelectedSizeLengthDefinitions(onlyNotDeleted: true);
                List<BoltLengthStandardsSize> rlDeleted = GetSelectedSizeLengthDefinitions(onlyDeleted: true);

                _tbLength.DeleteBtn.Enabled = rlNotDeleted.Count > 0;
                bool enabled = rlDeleted.Count > 0;
                _tbLength.RestoreBtn.Enabled = enabled;

                // Show deleted is enabled from the whole standard, not from the selection.
                _tbLength.ShowDeletedBtn.Enabled = _standard.StandardLengths.Where(o => o.IsDeleted).ToList().Count > 0;

                string caption = PlantToolsResources.BoltCalculationSetup_SizeDefinition_Property;
                _tbLength.DeleteBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, caption);
                _tbLength.RestoreBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, caption);
            }
        }

        private void OnAddLengthBtn_Click(object sender, EventArgs e)
        {
            string newItemSizeKey = null;
            // For bolt classes, the new entry takes the selected entry's size key so it lands in
            // the same group; otherwise a null key is passed.
            if (_standard.IsBoltClass && SelectedData != null)
            {
                newItemSizeKey = SelectedData.SizeKey;
            }
            AddNewStandardsLength(newItemSizeKey);
        }

        private void OnDeleteLengthBtn_Click(object sender, EventArgs e)
        {
            if (SelectedData != null)
            {
                // Entries are only marked deleted, not removed, so restore can bring them back.
                List<BoltLengthStandardsSize> rl = GetSelectedSizeLengthDefinitions();

                foreach (BoltLengthStandardsSize bd in rl)
                {
                    bd.SetIsDeleted(true, true);
                }

                if (rl.Count > 0)
                {
                    int idx = SelectedNode;
                    // When deleted rows are hidden, focus moves to the next handle, or to the
                    // previous one past the end, before the rebind drops the deleted rows.
                    if (!ShowMarkedForRemovedGridRow)
                    {
                        int i = idx + 1;
                        if (i > _gvLength.RowCount)
                        {
                            i = idx - 1;
                        }
                        SelectedNode = i;
                    }
                }
                _isTreeUpdateNeeded = true;
                UpdateGridData();
                RaiseNotifyHasChangesEvent();
            }
        }

        private void OnRestoreLengthBtn_Click(object sender, EventArgs e)
        {
            if (SelectedData != null)
            {
                // Only deleted entries in the selection are restored; live ones in the same
                // selection are left as they are.
                List<BoltLengthStandardsSize> rl = GetSelectedSizeLengthDefinitions(onlyDeleted: true);

                foreach (BoltLengthStandardsSize bd in rl)
                {
                    bd.SetIsDeleted(false, true);
                }
                _isTreeUpdateNeeded = true;
                UpdateGridData();
                RaiseNotifyHasChangesEvent();
            }
        }

        private void OnShowDeletedLengthBtn_Click(object sender, EventArgs e)
        {
            // The checked state is read from the button and then stored, and the rebind applies it
            // through the filter in UpdateGridData.
            ShowMarkedForRemovedGridRow = _tbLength.ShowDeletedBtn_Checked;
            UpdateGridData();
        }

        #endregion
        #endregion Standard Size Definition
    }
}
