/*
 * Handles the bolt-parts tree editor: adding nominal diameters under a pressure class, copying
 * pressure classes and specs, adding flange standards under a spec, editing spec names through a
 * shared lookup editor, and setting up the tree. The add and copy handlers follow one pattern.
 * They expand the focused node, clear the drag flag and read the node's Tag as the expected parent
 * type. They then create the item, mark it IsNew and IsFreshAdded, select it and record it as the
 * last fresh-added node. Finally they rebuild the tree with UpdateTreeData and raise the
 * has-changes event.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Data;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Editor control for Parts
    /// </summary>
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {


        #region Pressure
        // Pressure methods
        private void OnPressureAddDiameter_ButtonClick(Object sender, EventArgs e)
        {
            // The focused node is the parent of the new diameter; it is expanded so the added
            // child shows after the rebuild.
            TreeListNode item = _tlPartsTree.FocusedNode;
            if (!item.Expanded)
                item.Expand(false);
            if (_draggingFromPartsTree)
                _draggingFromPartsTree = false;
            // The node's Tag holds its data object, and nothing happens unless the focused node is
            // a pressure class.
            BoltPartsPressure pressureParent = item.Tag as BoltPartsPressure;
            if (pressureParent != null)
            {
                // The new diameter's value and unit come from GenerateNewNominalDiameterDefinition
                // for this pressure class, and a fresh Guid identifies it.
                var nd = GenerateNewNominalDiameterDefinition(pressureParent);
                BoltPartsDiameter newData = new BoltPartsDiameter(pressureParent, nd.NominalDiameter, nd.NominalUnit, Guid.NewGuid(), false);
                // The SaveCopy snapshot is cloned before AddDefaultParts runs, after the diameter
                // is created.
                newData.SaveCopy = newData.Clone();
                newData.IsNew = true;
                pressureParent.NominalDiameters.Add(newData);
                newData.AddDefaultParts();
                SelectedTreeData = newData;
                // The previous fresh-added marker is reset before this item is recorded, because
                // the single field tracks only the latest addition.
                ResetFreshAddedTreeNode();
                _lastFreshAddedTreeNode = newData;
                newData.IsFreshAdded = true;
                // The tree is rebuilt from the data first, and then listeners are told that there
                // are unsaved changes.
                UpdateTreeData(false);
                RaiseNotifyHasChangesEvent();
            }
        }
        private void OnPressureCopyAs_ButtonClick(Object sender, EventArgs e)
        {
            TreeListNode item = _tlPartsTree.FocusedNode;
            if (!item.Expanded)
                item.Expand(false);
            if (_draggingFromPartsTree)
                _draggingFromPartsTree = false;
            BoltPartsPressure SpecParent = item.Tag as BoltPartsPressure;
            if (SpecParent != null)
            {
                // A wait cursor shows during the copy, and the finally block restores the old
                // cursor even if CopyAs throws.
                Cursor saveCursor = _tlPartsTree.Cursor;
                _tlPartsTree.Cursor = Cursors.WaitCursor;
                try
                {
                    BoltPartsJoint jointParent = SpecParent.Parent;
                    // The new pressure-class name is generated from the joint that will hold the
                    // copy, and CopyAs receives that same joint as the parent.
                    string presureName = GenerateNewPressureClassName(jointParent);
                    BoltPartsPressure newData = SpecParent.CopyAs(jointParent, presureName);
                    newData.SaveCopy = newData.Clone();
                    newData.IsNew = true;
                    newData.IsFreshAdded = true;
                    SelectedTreeData = newData;
                    ResetFreshAddedTreeNode();
                    _lastFreshAddedTreeNode = newData;
                    UpdateTreeData(false);
                    RaiseNotifyHasChangesEvent();
                }
                finally
                {
                    _tlPartsTree.Cursor = saveCursor;
                }
            }
        }

        #endregion

        #region Spec
        // Spec methods
        public RepositoryItem GetSpecPropertyEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // The lookup editor is built once and reused on later calls, so the Validating and
            // Closed handlers are attached only once.
            if (_leSpecEdit == null)
            {
                // Value and display both use the Spec property, and AcceptEditorTextAsNewValue
                // lets typed text that is not in the list become the value, so new spec names can
                // be entered.
                _leSpecEdit = new RepositoryItemLookUpEdit()
                {
                    AcceptEditorTextAsNewValue = DefaultBoolean.True,
                    AllowNullInput = DefaultBoolean.False,
                    AutoHeight = false,
                    BestFitMode = BestFitMode.BestFitResizePopup,
                    Name = "_leSpecEdit",
                    SearchMode = SearchMode.AutoComplete,
                    TextEditStyle = TextEditStyles.Standard,
                    ValidateOnEnterKey = true,
                    ValueMember = "Spec",
                    DisplayMember = "Spec"
                };

                // The two popup columns take their captions from the bolt property display names
                // for Spec and ShortDescription.
                _leSpecEdit.Columns.AddRange(new LookUpColumnInfo[]
                {
                    new LookUpColumnInfo("Spec",
                        SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("Spec"),
                        20, FormatType.None, string.Empty, true, HorzAlignment.Default, ColumnSortOrder.None, DefaultBoolean.False),
                    new LookUpColumnInfo("ShortDescription",
                        SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("ShortDescription"),
                        20, FormatType.None, string.Empty, true, HorzAlignment.Default, ColumnSortOrder.None, DefaultBoolean.False)
                });
                _leSpecEdit.Validating += OnSpecEdit_Validating;
                _leSpecEdit.Closed += OnSpecEdit_Closed;
            }

            // Whatever the arguments, the spec editor is returned as editable.
            isReadOnly = false;
            return _leSpecEdit;
        }
        private void OnSpecEdit_Validating(object sender, CancelEventArgs e)
        {
            // Validation writes to the currently selected tree data, read as a spec, and not to a
            // grid row; the typed name is trimmed before it is stored.
            TextEdit editor = sender as TextEdit;
            BoltPartsSpec pressureParent = SelectedTreeData as BoltPartsSpec;
            pressureParent.SpecName = editor.EditValue.ToString().Trim();
            // The error text is cleared and then worked out again. An empty name gets the
            // empty-name error. A name matched by more than one spec, case-insensitively, is a
            // duplicate: the edited spec already carries the new name, so for specs "A1" and "a1"
            // the count is 2.
            pressureParent.SpecErrorText = null;
            if (string.IsNullOrEmpty(pressureParent.SpecName))
                pressureParent.SpecErrorText = PlantToolsResources.BoltCalculationSetup_Error_EmptySpecName;
            else if (BoltParts.Specs != null && (from o in BoltParts.Specs where o.SpecName.Equals(pressureParent.SpecName, StringComparison.CurrentCultureIgnoreCase) select o).ToList().Count > 1)
                pressureParent.SpecErrorText = PlantToolsResources.BoltCalculationSetup_Error_DuplicateSpec;
            // When the name has no error and is a key in the parent's project spec list, the spec
            // takes that key and uses the list's value as its Comment.
            if (!pressureParent.SpeceHasError && pressureParent.Parent.ProjectSpecsList.ContainsKey(pressureParent.SpecName))
            {
                var currentProject = pressureParent.Parent.ProjectSpecsList.SingleOrDefault(p => p.Key == pressureParent.SpecName);
                pressureParent.SpecName = currentProject.Key;
                pressureParent.Comment = currentProject.Value;
            }
            // After validation the tree is rebuilt with true, unlike the add and copy handlers,
            // and the change is announced.
            UpdateTreeData(true);
            RaiseNotifyHasChangesEvent();
        }
        /// <summary>
        /// When the popup closes with EditValue differing from OldEditValue, validation runs by
        /// hand with a non-cancelled argument.
        /// </summary>
        public void OnSpecEdit_Closed(object sender, ClosedEventArgs e)
        {
            TextEdit editor = sender as TextEdit;
            if (editor.EditValue != editor.OldEditValue)
            {
                OnSpecEdit_Validating(sender, new CancelEventArgs() { Cancel = false });
            }
        }

        /// <summary>
        /// The counter starts at 1 and rises until the formatted resource name is not in the spec
        /// name list, so if the names for 1 and 2 exist, the name for 3 is returned.
        /// </summary>
        private string GenerateNewSpecName(BoltParts boltParts, out string comment)
        {
            string ret = null;
            List<string> specNames = BoltParts.SpecNamesList;
            int cnt = 1;
            do
            {
                ret = string.Format(PlantToolsResources.BoltCalculationSetup_NewSpec, cnt);
                cnt++;
            } while (specNames.Contains(ret));
            // The name is trimmed after the loop. If the trimmed name is a project spec, its key
            // and comment are returned; otherwise the comment is null.
            ret = ret.Trim();
            comment = null;
            if (BoltParts.ProjectSpecsList.ContainsKey(ret))
            {
                var currentProject = BoltParts.ProjectSpecsList.SingleOrDefault(p => p.Key == ret);
                ret = currentProject.Key;
                comment = currentProject.Value;
            }
            return ret;
        }

        private void OnSpecAddFlangeStandard_ButtonClick(Object sender, EventArgs e)
        {
            TreeListNode item = _tlPartsTree.FocusedNode;
            if (!item.Expanded)
                item.Expand(false);
            if (_draggingFromPartsTree)
                _draggingFromPartsTree = false;
            BoltPartsSpec SpecParent = item.Tag as BoltPartsSpec;
            if (SpecParent != null)
            {
                // The spec proposes a standard name and a diameter, and AddFlangeStandard creates
                // the standard under the spec from them.
                string standardName = SpecParent.GenerateNewFlangeStandardDefinition(out string diameter);
                BoltPartsFlangeStandard newData = SpecParent.AddFlangeStandard(standardName, diameter);
                newData.SaveCopy = newData.Clone();
                newData.IsNew = true;
                SelectedTreeData = newData;
                ResetFreshAddedTreeNode();
                _lastFreshAddedTreeNode = newData;
                newData.IsFreshAdded = true;
                UpdateTreeData(false);
                RaiseNotifyHasChangesEvent();
            }
        }

        private void OnSpecCopy_ButtonClick(Object sender, EventArgs e)
        {
            TreeListNode item = _tlPartsTree.FocusedNode;
            if (!item.Expanded)
                item.Expand(false);
            if (_draggingFromPartsTree)
                _draggingFromPartsTree = false;
            BoltPartsSpec SpecParent = item.Tag as BoltPartsSpec;
            if (SpecParent != null)
            {
                Cursor saveCursor = _tlPartsTree.Cursor;
                _tlPartsTree.Cursor = Cursors.WaitCursor;
                try
                {
                    BoltParts BoltCalculationParts = SpecParent.Parent;
                    // The generated name and any project comment are passed to CopyAs, which
                    // places the copy under the same BoltParts as the source.
                    string specName = GenerateNewSpecName(BoltCalculationParts, out string comment);
                    // The static copying flag and the data handler's cache are switched on for the
                    // copy and the tree refresh, then switched off again.
                    BoltPartsBase.IsCopying = true;
                    BoltCalculationParts.DataHandler.UseCache = true;
                    BoltPartsSpec newData = SpecParent.CopyAs(BoltCalculationParts, specName, comment);
                    newData.IsNew = true;
                    newData.IsFreshAdded = true;
                    SelectedTreeData = newData;
                    ResetFreshAddedTreeNode();
                    _lastFreshAddedTreeNode = newData;
                    UpdateTreeData(false);
                    RaiseNotifyHasChangesEvent();
                    BoltPartsBase.IsCopying = false;
                    BoltCalculationParts.DataHandler.UseCache = false;
                }
                finally
                {
                    _tlPartsTree.Cursor = saveCursor;
                }
            }
        }
        #endregion

        public bool InitStandardsTree(bool isFirstCall = false)
        {
            // The collapsed and expanded images are frames 0 and 1 of the skin's plus/minus
            // element. A blank 13x15 bitmap stands in when the skin has no image. The image list
            // is rebuilt on every call.
            Skin currentSkin = GridSkins.GetSkin(_tbPartsTree.LookAndFeel);
            string expandButtonName = GridSkins.SkinPlusMinus;
            SkinElement treePlusMinus = currentSkin[expandButtonName];

            _nodeStateImgList = new ImageList()
            {
                ImageSize = new Size(13, 15),
                ColorDepth = ColorDepth.Depth32Bit,
                TransparentColor = Color.Transparent
            };
            _nodeStateImgList.Images.Add(TREESTATE_COLLAPSED, treePlusMinus.Image != null ? treePlusMinus.Image.GetImages().Images[0] : new Bitmap(13, 15));
            _nodeStateImgList.Images.Add(TREESTATE_EXPANDED, treePlusMinus.Image != null ? treePlusMinus.Image.GetImages().Images[1] : new Bitmap(13, 15));
            _nodeStateImgList.Images.Add(TREESTATE_PLUS, PlantToolsResources.TreePlus);
            _nodeStateImgList.Images.Add(TREESTATE_MINUS, PlantToolsResources.TreeMinus);


            // When a refresh is requested, the loaded BoltParts is dropped.
            if (SettingsManager.Instance.BoltCalculationData.Settings.IsBoltPartForRefresh)
                BoltParts = null;
            // On the first call or a refresh, the cached pressure-class and diameter lists and the
            // catalog handler's cache are cleared.
            if (isFirstCall || SettingsManager.Instance.BoltCalculationData.Settings.IsBoltPartForRefresh)
            {
                SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.PressureClassesList = null;
                SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.NominalDiameterList = null;
                DataHandler dh = SettingsManager.Instance.BoltCalculationData.GetDataHandler(SettingsManager.Instance.BoltCalculationData.Settings.BoltCatalogInternal,
                                                                                             SettingsManager.Instance.BoltCalculationData.Settings.BoltCatalogDbType);
                if (dh != null)
                {
                    dh.ClearCache();
                    bool ensureIndexes = SettingsManager.Instance.BoltCalculationData.EnsureBoltCatalogIndexes();
                    // The parent-index cache is used only when EnsureBoltCatalogIndexes returns
                    // false.
                    dh.UseParentIndexCache = ensureIndexes ? false : true;
                }
            }
            // The three tree columns bind to Standard, LengthUnit and Comment, and the tree is
            // sorted in natural, ascending, case-insensitive order.
            _tlPartsTreeMainColumn.FieldName = "Standard";
            _tlPartsTreeValue1Column.FieldName = "LengthUnit";
            _tlPartsTreeValue2Column.FieldName = "Comment";
            _isTreeSortNatural = true;
            _isTreeSortDescending = false;
            _isTreeSortIgnoreCase = true;


            // The toolbar callbacks are assigned rather than added, so repeated calls do not stack
            // handlers.
            _tbPartsTree.OnAddBtnClick = OnAddTreeItemBtn_Click;
            _tbPartsTree.OnDeleteBtnClick = OnDeleteTreeItemBtn_Click;
            _tbPartsTree.OnRestoreBtnClick = OnRestoreTreeItemBtn_Click;
            _tbPartsTree.OnShowDeletedBtnClick = OnShowDeletedTreeItemBtn_Click;
            // The show-deleted toggle starts from the static ShowMarkedForRemovedTreeNodes
            // setting.
            _tbPartsTree.ShowDeletedBtn_Checked = PlantProjectSetupControlBoltCalculationPartsContent.ShowMarkedForRemovedTreeNodes;

            //PartsTree
            // disable users sorting , as we do this programmatically
            _tlPartsTree.Columns[0].SortMode = ColumnSortMode.Custom;

            // Drag and drop is set up before the tree is filled, and only the first call expands
            // the tree to level 3.
            InitPartsContentDragAndDrop();
            bool retVal = UpdateTreeData(false);
            if (isFirstCall)
            {
                _tlPartsTree.ExpandToLevel(3);
            }
            // The refresh flag is cleared at the end, so later calls reload data only if it is set
            // again; the result is the one UpdateTreeData returned.
            SettingsManager.Instance.BoltCalculationData.Settings.IsBoltPartForRefresh = false;
            return retVal;
        }
    }
}
