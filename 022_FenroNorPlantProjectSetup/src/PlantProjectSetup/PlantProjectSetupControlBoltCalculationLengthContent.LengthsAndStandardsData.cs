/*
 * Edits bolt length standards: a tree of part types and their standards, and a grid of size,
 * length and weight rows for the standard picked in the tree. Editor validation handlers write the
 * typed value into the selected BoltLengthStandardsSize row and run Validate, which asks the
 * standard to check the row and then refreshes the tree and buttons. They then raise the
 * has-changes event. Rows copied from a size key share a FreshAddedGroupGuid until their new key
 * is entered, when they merge with existing rows. UpdateTreeData rebuilds the tree, restores focus
 * and expansion, and then binds the grid for the selected standard.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
    {
        #region Lengths

        /// <summary>
        /// Commits an edited size key. A key that is not in the default list is registered in the
        /// size key list two levels above the standard, for its length unit. If the row belongs to
        /// a copy group and fails validation, each copy in the group either merges into an existing
        /// row with the new key and the same length, or takes the new key and leaves the group.
        /// </summary>
        private void OnLengthSizeKeyLookup_Validating(object sender, CancelEventArgs e)
        {
            TextEdit edit = sender as TextEdit;
            BoltLengthStandardsSize sizeDef = SelectedData;
            string eValue = edit.EditValue.ToString();
            // An empty group Guid means the row was added singly or has already left its group, so
            // it takes the key here; group rows get the key in the loop below.
            if (sizeDef.FreshAddedGroupGuid == Guid.Empty)
            {
                sizeDef.SizeKey = eValue;
            }
            // The default list is matched ignoring case under the current culture, so a key
            // differing only in case is not registered again.
            if (!DefaultSizeKeyList.Contains(eValue, StringComparer.CurrentCultureIgnoreCase))
            {
                _standard.Parent.Parent.SizeKeyListAdd(_standard.LengtUnit, eValue);
            }
            // Validate is evaluated first, so the edited row is always revalidated; the group is
            // resolved only when that check fails.
            if (!Validate(sizeDef) && sizeDef.FreshAddedGroupGuid != Guid.Empty)
            {
                // setFirstAsFreshAdded keeps the first existing row a copy merged into;
                // isLastFreshAddedFound records that the fresh-added marker sat on a removed copy
                // and has not yet been passed on.
                BoltLengthStandardsSize setFirstAsFreshAdded = null;
                bool isLastFreshAddedFound = false;
                // ToList takes a snapshot, because the loop removes copies from StandardLengths
                // while iterating.
                foreach (BoltLengthStandardsSize setFreshAddedDef in _standard.StandardLengths.Where(o => o.FreshAddedGroupGuid == sizeDef.FreshAddedGroupGuid).ToList())
                {
                    // Looks up a row with the new key and this copy's length; null means there is
                    // no clash and the copy survives.
                    BoltLengthStandardsSize existingLengthDef = _standard[eValue, setFreshAddedDef.StandardLength];
                    if (existingLengthDef != null)
                    {
                        // A matching row that was marked deleted is restored, so the copy's value
                        // reappears without a duplicate row.
                        if (existingLengthDef.IsDeleted)
                        {
                            existingLengthDef.SetIsDeleted(false, false);
                        }
                        if (setFreshAddedDef.IsFreshAdded)
                        {
                            isLastFreshAddedFound = true;
                        }
                        if (setFirstAsFreshAdded == null)
                        {
                            setFirstAsFreshAdded = existingLengthDef;
                        }
                        // The copy is dropped in favour of the existing row, and that row is
                        // revalidated.
                        _standard.StandardLengths.Remove(setFreshAddedDef);
                        Validate(existingLengthDef);
                    }
                    else
                    {
                        setFreshAddedDef.SizeKey = eValue;
                        setFreshAddedDef.FreshAddedGroupGuid = Guid.Empty;
                        // A surviving copy inherits the marker from a removed copy just before it,
                        // and the flag is then cleared so only one copy inherits. Example: copies
                        // A (fresh), B and C, where A clashes; B becomes fresh-added and C stays
                        // unmarked.
                        if (!setFreshAddedDef.IsFreshAdded)
                        {
                            setFreshAddedDef.IsFreshAdded = isLastFreshAddedFound;
                        }
                        if (setFreshAddedDef.IsFreshAdded)
                        {
                            _lastFreshAdded = setFreshAddedDef;
                        }
                        isLastFreshAddedFound = false;
                        Validate(setFreshAddedDef);
                    }
                }
                // If the marker was still unplaced after the loop, because the fresh copy and
                // every copy after it clashed, it moves to the first existing row that was
                // matched.
                if (isLastFreshAddedFound && setFirstAsFreshAdded != null)
                {
                    setFirstAsFreshAdded.IsFreshAdded = true;
                    _lastFreshAdded = setFirstAsFreshAdded;
                }
            }
            // The grid is rebuilt because rows may have been removed, restored or rekeyed.
            UpdateGridData();
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Before the key dropdown opens, rows that are not bolt class are offered only the default
        /// keys unused elsewhere in the standard, plus their own current key; bolt-class rows get
        /// the full default list. These comparisons are case-sensitive.
        /// </summary>
        private void OnSizeKeyLookup_BeforePopup(object sender, EventArgs e)
        {
            BoltLengthStandardsSize sizeDef = GetRowPropertyData(_gvLength.FocusedRowHandle);
            LookUpEdit edit = _gvLength.ActiveEditor as LookUpEdit;
            List<string> sizeKeyList = DefaultSizeKeyList;
            if (!sizeDef.IsBoltClass)
            {
                sizeKeyList = new List<string>();
                List<string> existingSizeKeys = _standard.StandardLengths.Select(o => o.SizeKey).ToList();
                foreach (string eachDefaultSizeKey in DefaultSizeKeyList)
                {
                    if (eachDefaultSizeKey == sizeDef.SizeKey || !existingSizeKeys.Contains(eachDefaultSizeKey))
                    {
                        sizeKeyList.Add(eachDefaultSizeKey);
                    }
                }
            }
            edit.Properties.DataSource = sizeKeyList;
        }

        /// <summary>
        /// Widens the dropdown popup to the width of the editor.
        /// </summary>
        private void OnSizeKeyLookup__Popup(object sender, EventArgs e)
        {
            LookUpEdit edit = sender as LookUpEdit;
            (((IPopupControl)edit).PopupWindow as PopupLookUpEditForm).Width = edit.Width;
        }

        private void OnLengthTextEditNumeric_Validating(object sender, CancelEventArgs e)
        {
            TextEdit edit = sender as TextEdit;
            BoltLengthStandardsSize sizeDef = SelectedData;
            sizeDef.StandardLength = Convert.ToDouble(edit.EditValue);
            if (_standard.IsBoltClass)
            {
                SortLengthGrid();
            }
            Validate(sizeDef);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Stores the weight and revalidates; unlike a length edit, no re-sort takes place.
        /// </summary>
        private void OnWeightTextEditNumeric_Validating(object sender, CancelEventArgs e)
        {
            TextEdit edit = sender as TextEdit;
            BoltLengthStandardsSize sizeDef = SelectedData;
            sizeDef.Weight = Convert.ToDouble(edit.EditValue);
            Validate(sizeDef);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Every edit path calls this method. It returns the standard's own validation result after
        /// refreshing the tree display and the enabled state of the grid's top buttons.
        /// </summary>
        private bool Validate(BoltLengthStandardsSize sizeDef)
        {
            bool validated = _standard.ValidateSize(sizeDef);
            _tlStandards.Refresh();
            UpdateLengthTopButtonsState();
            return validated;
        }

        /// <summary>
        /// Shows an error icon, with the row's error text as its tooltip, only in the length and
        /// size-name columns and only when that text is non-empty.
        /// </summary>
        private void OnLength_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
           string errorText = null;
            BoltLengthStandardsSize sizeDef = GetRowPropertyData(e.RowHandle);
            if (e.Column == _dgLengthLengthColumn)
            {
                errorText = sizeDef.StandardLengthErrorText;
            }
            else if (e.Column == _dgLengthSizeNameColumn)
            {
                errorText = sizeDef.SizeKeyErrorText;
            }
            if (!string.IsNullOrEmpty(errorText))
            {
                if (e.Cell is GridCellInfo cell)
                {
                    cell.ViewInfo.ErrorIconText = errorText;
                    cell.ViewInfo.ShowErrorIcon = true;
                }
            }
        }

        /// <summary>
        /// Colours a cell from the row's state: deleted, not removable, new and fresh-added. The
        /// remaining flags are false and no default colour is given.
        /// </summary>
        private void OnLength_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            BoltLengthStandardsSize sizeDef = GetRowPropertyData(e.RowHandle);
            if (sizeDef != null)
            {
                string colDefaultColor = null;
                PlantProjectSetup.SetRowCellStyle(e.Appearance, sizeDef.IsDeleted, !sizeDef.IsRemovable, sizeDef.IsNew, sizeDef.IsFreshAdded, false, false, false, colDefaultColor);
            }
        }

        /// <summary>
        /// Adds one row with length and weight 0. Without a key it takes the first free "prefix
        /// NNN" name with three-digit padding; for example, if 001 and 002 are taken, index 3 gives
        /// "prefix 003".
        /// </summary>
        private void AddNewStandardsLength(string sizeKey = null)
        {
            string testSizeKey = sizeKey;
            if (string.IsNullOrEmpty(testSizeKey))
            {
                List<string> existingSizeKeys = _standard.SizeKeys;
                int index = 1;
                do
                {
                    testSizeKey = $"{NewSizePrefix} {index:000}";
                    ++index;
                }
                while (existingSizeKeys.Contains(testSizeKey));
            }
            BoltLengthStandardsSize newDef = new BoltLengthStandardsSize(_standard, testSizeKey, 0d, 0d, Guid.NewGuid()) { IsNew = true };
            _standard.StandardLengths.Add(newDef);
            SelectedData = newDef;
            // The earlier fresh-added marker is reset before the new row is marked, so the reset
            // step cannot clear this row's marker.
            ResetFreshAdded();
            newDef.IsFreshAdded = true;
            _lastFreshAdded = newDef;
            Validate(newDef);
            UpdateGridData();
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Copies every row of the given size key under a newly generated key. The argument only
        /// selects the source rows; the new key is always generated by the loop.
        /// </summary>
        private void OnStandardsLengthCopyRange_ButtonClick(string sizeKey)
        {
            List<string> existingSizeKeys = _standard.SizeKeys;
            string testSizeKey = sizeKey;
            int index = 1;
            do
            {
                testSizeKey = $"{NewSizePrefix} {index:000}";
                ++index;
            }
            while (existingSizeKeys.Contains(testSizeKey));
            ResetFreshAdded();
            // One group Guid for all copies lets OnLengthSizeKeyLookup_Validating resolve them
            // together when their key is edited.
            Guid lastGroupGuid = Guid.NewGuid();
            // Only the first copy is selected and marked fresh-added; the copies are not validated
            // here.
            bool eachNewIsFreshAdded = true;
            foreach (BoltLengthStandardsSize orgDef in _standard.StandardLengths.Where(o => o.SizeKey == sizeKey).ToList())
            {
                BoltLengthStandardsSize newDef = new BoltLengthStandardsSize(_standard, testSizeKey, orgDef.StandardLength, orgDef.Weight, Guid.NewGuid()) { IsNew = true, FreshAddedGroupGuid = lastGroupGuid };
                _standard.StandardLengths.Add(newDef);
                if (eachNewIsFreshAdded)
                {
                    this.SelectedData = newDef;
                    _lastFreshAdded = newDef;
                    newDef.IsFreshAdded = true;
                }
                eachNewIsFreshAdded = false;
            }
            UpdateGridData();
            RaiseNotifyHasChangesEvent();
        }

        #endregion

        #region Drag and Drop
        /// <summary>
        /// Unsubscribing before subscribing means repeated calls leave exactly one subscription of
        /// each handler, since removing an absent delegate does nothing.
        /// </summary>
        public void SetUpGridDragAndDrop()
        {
            this._gvLength.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.OnLength_MouseMove);
            this._gvLength.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnLength_MouseDown);
            this._gvLength.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnLength_MouseMove);
            this._gvLength.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnLength_MouseDown);
        }

        /// <summary>
        /// Records a drag origin only for a left-button press on a data row (handle at or above 0)
        /// or a group row; any other press clears it, so no drag can start.
        /// </summary>
        private void OnLength_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            _dragStartHitInfo = null;
            GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
            if (e.Button == MouseButtons.Left && ((hitInfo.RowHandle >= 0) || (view.IsGroupRow(hitInfo.RowHandle))))
            {
                _dragStartHitInfo = hitInfo;
            }
        }

        /// <summary>
        /// A drag starts only once the pointer leaves the system drag rectangle centred on the
        /// press point. Example: with a 4x4 size and a press at (100,50), the rectangle spans x 98
        /// to 101, so a move to (101,51) does not start one.
        /// </summary>
        private void OnLength_MouseMove(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            if (e.Button == MouseButtons.Left && _dragStartHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragRect = new Rectangle(new Point(_dragStartHitInfo.HitPoint.X - dragSize.Width / 2, _dragStartHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    // A null list means nothing qualified, and no drag starts.
                    List<BoltLengthStandardsSize> socketDefs = GetSelectedSizeLengthDefinitions(true, false);
                    if (socketDefs != null)
                    {
                        BoltLengthStandardsSizeDragInfo info = new BoltLengthStandardsSizeDragInfo(socketDefs);
                        view.GridControl.DoDragDrop(info, DragDropEffects.Copy | DragDropEffects.Move);
                        // Clearing the origin ensures one press starts at most one drag, and
                        // marking the mouse args handled stops the grid from treating the move as
                        // its own.
                        _dragStartHitInfo = null;
                        DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                    }
                }
            }
        }
        #endregion

        #region Standards

        /// <summary>
        /// Binds the tree columns, sets ascending, natural, case-insensitive sort flags, wires the
        /// toolbar buttons and custom sorting on the first column, then builds the tree and expands
        /// all nodes.
        /// </summary>
        public void InitStandardsTree()
        {
            _tcStandardsMainColumn.FieldName = "Standard";
            _tcStandardsUnitOrIsBoltColumn.FieldName = "LengthUnit";
            _tcStandardsCommentColumn.FieldName = "Comment";

            _isTreeSortNatural = true;
            _isTreeSortDescending = false;
            _isTreeSortIgnoreCase = true;

            _tbStandards.OnAddBtnClick = new EventHandler(OnAddPartTypeBtn_Click);
            _tbStandards.OnDeleteBtnClick = new EventHandler(this.OnDeleteTreeItemBtn_Click);
            _tbStandards.OnRestoreBtnClick = new EventHandler(this.OnRestoreTreeItemBtn_Click);
            _tbStandards.OnShowDeletedBtnClick = new EventHandler(this.OnShowDeletedTreeItemBtn_Click);
            _tbStandards.ShowDeletedBtn_Checked = ShowMarkedForRemovedTreeNodes;

            _tlStandards.Columns[0].SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;

            InitStandardsDragAndDrop();
            UpdateTreeData();

            _tlStandards.ExpandAll();
        }

        /// <summary>
        /// Rebuilds the tree from scratch. _isStandardsTreeRefreshing mutes
        /// OnTreeList_FocusedNodeChanged while nodes are cleared and re-added. Items marked deleted
        /// are hidden unless the toolbar option shows them.
        /// </summary>
        private void UpdateTreeData(bool refreshGrid = false)
        {
            // The settings refresh flag drops the cached standards so the getter reloads them; the
            // flag is reset at the end of the rebuild.
            if (SettingsManager.Instance.BoltCalculationData.Settings.IsBoltLengthForRefresh)
            {
                BoltLengthStandards = null;
            }
            TreeListNode nodeToFocus = null;
            Guid selectedTreeNodeGuid = SelectedTreeData == null ? Guid.Empty : SelectedTreeData.Guid;
            this._isStandardsTreeRefreshing = true;
            this._tlStandards.Nodes.Clear();
            if (BoltLengthStandards != null && BoltLengthStandards.PartTypes != null)
            {
                List<BoltLengthStandardsPartType> partTypeslist = BoltLengthStandards.PartTypes;

                if (!ShowMarkedForRemovedTreeNodes)
                {
                    partTypeslist = BoltLengthStandards.PartTypes.Where(o => !o.IsDeleted).ToList();
                }
                // A new sort dictionary is created before each sort pass.
                _treeSortDict = new Dictionary<string, string[]>();

                partTypeslist.Sort(new Comparison<BoltLengthStandardsPartType>((first, second) =>
                {
                    return TreeCompare(first, second);
                }));

                foreach (BoltLengthStandardsPartType eachPartType in partTypeslist)
                {
                    TreeListNode node = _tlStandards.Nodes.Add(new object[] { eachPartType.DisplayName, eachPartType.IsBoltClass });
                    node.Tag = eachPartType;
                    // Focus goes to the last node whose Guid matches the previous selection or
                    // that is fresh-added, since later matches overwrite earlier ones.
                    if (eachPartType.Guid == selectedTreeNodeGuid || eachPartType.IsFreshAdded)
                    {
                        nodeToFocus = node;
                    }
                    
                    if (eachPartType.Standards != null)
                    {
                        List<BoltLengthStandardsStandard> ltStandardlist = eachPartType.Standards;
                        if (!ShowMarkedForRemovedTreeNodes)
                        {
                            ltStandardlist = eachPartType.Standards.Where(o => !o.IsDeleted).ToList();
                        }
                        _treeSortDict = new Dictionary<string, string[]>();
                        ltStandardlist.Sort(new Comparison<BoltLengthStandardsStandard>((first, second) =>
                        {
                            return TreeCompare(first, second);
                        }));

                        foreach (BoltLengthStandardsStandard eachStandateLength in ltStandardlist)
                        {
                            TreeListNode childnode = node.Nodes.Add(new object[] { eachStandateLength.Standard, eachStandateLength.LengtUnit, eachStandateLength.WeightUnit, eachStandateLength.Comment });
                            childnode.Tag = eachStandateLength;
                            if (eachStandateLength.Guid == selectedTreeNodeGuid || eachStandateLength.IsFreshAdded)
                            {
                                nodeToFocus = childnode;
                            }
                        }
                    }
                    // Part type expansion is restored from the remembered Guids.
                    node.Expanded = _expandedTreeNodes.Contains(eachPartType.Guid);
                }
                // With no match, focus falls back to the first root node, which is null for an
                // empty tree.
                if (nodeToFocus == null)
                {
                    nodeToFocus = _tlStandards.Nodes.FirstNode;
                }
                SelectedTreeNode = nodeToFocus;
                if (nodeToFocus != null)
                {
                    SelectedTreeData = nodeToFocus.Tag as BoltLengthStandardsBase;
                    this._tlStandards.FocusedColumn = this._tlStandards.VisibleColumns[0];
                    this._tlStandards.ShowEditor();
                }
            }
            else
            {
                SelectedTreeData = null;
            }
            _tlStandards.Refresh();
            _tlStandards.BestFitColumns(true);
            // The grid is bound to the selected standard; a part type or no selection passes null.
            SetGridData(_selectedTreeData as BoltLengthStandardsStandard);
            UpdateStandardsTopButtonsState();
            this._isStandardsTreeRefreshing = false;
            SettingsManager.Instance.BoltCalculationData.Settings.IsBoltLengthForRefresh = false;
        }

        /// <summary>
        /// Clears the fresh-added marker on the previously added tree item unless that item is the
        /// current selection.
        /// </summary>
        private void ResetFreshAddedTreeNode()
        {
            if (_lastFreshAddedTreeNode != null && SelectedTreeData.Guid != _lastFreshAddedTreeNode.Guid)
            {
                _lastFreshAddedTreeNode.IsFreshAdded = false;
            }
        }

        /// <summary>
        /// Loads lazily from the settings; setting null forces a reload on the next read.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltLengthStandards BoltLengthStandards
        {
            get
            {
                if (_boltLengthStandards == null)
                {
                    _boltLengthStandards = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards;
                }
                return _boltLengthStandards;
            }
            set
            {
                _boltLengthStandards = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoltLengthStandardsBase SelectedTreeData
        {
            get { return _selectedTreeData; }
            set
            {
                _selectedTreeData = value;
            }
        }

        /// <summary>
        /// Finds the node whose Guid field matches the selected data, falling back to the focused
        /// node; setting it moves tree focus.
        /// </summary>
        private TreeListNode SelectedTreeNode
        {
            get
            {
                TreeListNode node = SelectedTreeData == null ? null : _tlStandards.FindNodeByFieldValue(BoltLengthStandardsBase.DataGuidKey, SelectedTreeData.Guid);
                if (node == null)
                {
                    node = _tlStandards.FocusedNode;
                }
                if (node != null)
                {
                    return node;
                }
                return null;
            }
            set
            {
                _tlStandards.FocusedNode = value;
            }
        }

        /// <summary>
        /// Ignores focus changes made while the tree is rebuilding, so the rebuild's own focusing
        /// does not trigger a second selection update.
        /// </summary>
        private void OnTreeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (!this._isStandardsTreeRefreshing && e.Node != null)
            {
                SelectedTreeData = e.Node.Tag as BoltLengthStandardsBase;
                UpdateOnTreeList_SelectionChanged();
            }
        }

        /// <summary>
        /// True when any part type, deleted ones included, reports deleted content; false when
        /// there is no part type list.
        /// </summary>
        public bool HasDeleted
        {
            get
            {
                if (BoltLengthStandards.PartTypes != null)
                {
                    return BoltLengthStandards.PartTypes.Where(o => o.HasDeleted).ToList().Count > 0;
                }
                return false;
            }
        }

        #endregion

    }
}
