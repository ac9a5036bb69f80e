/*
 * Builds the DevExpress repository editors used by the bolt parts tree list and its property page,
 * and handles the tree's mouse and in-place editor events. A cell request flows from a tree column
 * through GetFieldNameFromColumnAndType, which maps the node's class type and column to a field
 * name. GetRepositoryItemEditor then dispatches on that field name to a per-field getter.
 * Action-column editors are built by GetStandardsSpacerColumnEditor and cached in
 * _beActionButtons, keyed by type and button state, so their click handlers are attached only
 * once. The ShowingEditor handler stores the focused node's data in SelectedTreeData, and the
 * ShownEditor handler reads it back afterwards. The mouse handlers share the drag flag, drag start
 * point and shift-click anchor node.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Layout;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList.Nodes.Operations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Grid Editors
        /// <summary>
        /// Creates the standards spacer action column button editor for the Add and Copy As buttons.
        /// </summary>
        /// <param name="type">The spacer part class type.</param>
        /// <param name="isAddEnabled">If the add button is enabled.</param>
        /// <param name="isCopyAsEnabled">If the copy as button is enabled.</param>
        /// <returns></returns>
        private RepositoryItemButtonEdit GetStandardsSpacerColumnEditor(BoltPartsClassType type, bool isAddEnabled, bool isCopyAsEnabled)
        {
            // Only a NominalDiameter node gets the null image for Add. That node is the one level
            // whose Add button is also created invisible further down, and it gets no Add tooltip
            // or Add click handler.
            EditorButtonImageOptions addImageOptions = new EditorButtonImageOptions { Image = type == BoltPartsClassType.NominalDiameter ? PlantToolsResources.NullImage12x12 : PlantToolsResources.AddImage12x12 };
            EditorButtonImageOptions copyImageOptions = new EditorButtonImageOptions { Image = PlantToolsResources.CopyImage12x12 };

            // This editor is cached by the caller and reused for every node with the same type and
            // flag combination, so nothing here may depend on a specific node.
            RepositoryItemButtonEdit result = new RepositoryItemButtonEdit() { AutoHeight = true };
            // Both tooltips stay null for any class type the switch does not list, and the Add
            // tooltip stays null for NominalDiameter.
            string addToolTip = null;
            string copyAsToolTip = null;
            // The Add tooltip names the child level that Add creates: Spec adds a FlangeStandard,
            // FlangeStandard adds a Joint, Joint adds a PressureClass and PressureClass adds a
            // NominalDiameter. The Copy As tooltip names the node's own level. When a button is
            // disabled, the disabled-add text is used for both buttons.
            switch (type)
            {
                case BoltPartsClassType.Spec:
                    if (isAddEnabled)
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_FlangeStandard_Property);
                    }
                    else
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_FlangeStandard_Property);
                    }

                    if (isCopyAsEnabled)
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_Spec_Property);
                    }
                    else
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_Spec_Property);
                    }
                    break;
                case BoltPartsClassType.FlangeStandard:
                    if (isAddEnabled)
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_Joint_Property);
                    }
                    else
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_Joint_Property);
                    }

                    if (isCopyAsEnabled)
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_FlangeStandard_Property);
                    }
                    else
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_FlangeStandard_Property);
                    }
                    break;
                case BoltPartsClassType.Joint:
                    if (isAddEnabled)
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_PressureClass_Property);
                    }
                    else
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_PressureClass_Property);
                    }

                    if (isCopyAsEnabled)
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_Joint_Property);
                    }
                    else
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_Joint_Property);
                    }
                    break;
                case BoltPartsClassType.PressureClass:
                    if (isAddEnabled)
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_NominalDiameter_Property);
                    }
                    else
                    {
                        addToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_NominalDiameter_Property);
                    }

                    if (isCopyAsEnabled)
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_PressureClass_Property);
                    }
                    else
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_PressureClass_Property);
                    }
                    break;
                // NominalDiameter is the last level, so only its Copy As tooltip is filled in.
                case BoltPartsClassType.NominalDiameter:
                    if (isCopyAsEnabled)
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_NominalDiameter_Property);
                    }
                    else
                    {
                        copyAsToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtnDisabled_ToolTip, PlantToolsResources.BoltCalculationSetup_NominalDiameter_Property);
                    }
                    break;
            }

            // Removes any button the new repository item already holds, so the editor shows
            // exactly two buttons, Add first and Copy As second.
            result.Buttons.Clear();
            // The arguments are: glyph kind, empty caption, automatic width (-1), visible only
            // when the type is not NominalDiameter, enabled, not left-aligned, image, no shortcut,
            // four default appearances, tooltip, Tag set to the class type, no super tip, and the
            // default tooltip anchor. The initializer then overrides the enabled argument with
            // isAddEnabled.
            EditorButton addButton = new EditorButton(ButtonPredefines.Glyph,
                                                      string.Empty,
                                                      -1,
                                                      type != BoltPartsClassType.NominalDiameter,
                                                      true,
                                                      false,
                                                      addImageOptions,
                                                      new DevExpress.Utils.KeyShortcut(Keys.None),
                                                      new DevExpress.Utils.SerializableAppearanceObject(),
                                                      new DevExpress.Utils.SerializableAppearanceObject(),
                                                      new DevExpress.Utils.SerializableAppearanceObject(),
                                                      new DevExpress.Utils.SerializableAppearanceObject(),
                                                      addToolTip,
                                                      type,
                                                      null,
                                                      DevExpress.Utils.ToolTipAnchor.Default) { Enabled = isAddEnabled };
            result.Buttons.Add(addButton);
            // Copy As is always visible, whatever the type. Its enabled state comes only from
            // isCopyAsEnabled.
            EditorButton copyAsButton = new EditorButton(ButtonPredefines.Glyph,
                                                         string.Empty,
                                                         -1,
                                                         true,
                                                         true,
                                                         false,
                                                         copyImageOptions,
                                                         new DevExpress.Utils.KeyShortcut(Keys.None),
                                                         new DevExpress.Utils.SerializableAppearanceObject(),
                                                         new DevExpress.Utils.SerializableAppearanceObject(),
                                                         new DevExpress.Utils.SerializableAppearanceObject(),
                                                         new DevExpress.Utils.SerializableAppearanceObject(),
                                                         copyAsToolTip,
                                                         type,
                                                         null,
                                                         DevExpress.Utils.ToolTipAnchor.Default) { Enabled = isCopyAsEnabled };
            result.Buttons.Add(copyAsButton);

            // Handlers are attached when the editor is built. Because the caller caches each
            // editor, every editor gets one subscription per button, not one per cell request.
            switch (type)
            {
                case BoltPartsClassType.Spec:
                    addButton.Click += OnSpecAddFlangeStandard_ButtonClick;
                    copyAsButton.Click += OnSpecCopy_ButtonClick;
                    break;
                case BoltPartsClassType.FlangeStandard:
                    addButton.Click += OnFlangeStandardAddJoin_ButtonClick;
                    copyAsButton.Click += OnFlangeStandardCopy_ButtonClick;
                    break;
                case BoltPartsClassType.Joint:
                    addButton.Click += OnJointAddPressure_ButtonClick;
                    copyAsButton.Click += OnJointCopyAs_ButtonClick;
                    break;
                case BoltPartsClassType.PressureClass:
                    addButton.Click += OnPressureAddDiameter_ButtonClick;
                    copyAsButton.Click += OnPressureCopyAs_ButtonClick;
                    break;
                // NominalDiameter wires only Copy As, which matches its hidden Add button.
                case BoltPartsClassType.NominalDiameter:
                    copyAsButton.Click += OnDiameterCopyAs_ButtonClick;
                    break;
            }

            // Names the editor after its type and flags. For example, a Joint with Add enabled and
            // Copy As disabled gives "_beJointEdit_True_False".
            result.Name = $"_be{type}Edit_{isAddEnabled}_{isCopyAsEnabled}";
            result.Tag = type;
            // DisableTextEditor lets the cell respond only to its buttons, with no typed text.
            result.TextEditStyle = TextEditStyles.DisableTextEditor;
            return result;
        }
        #endregion

        #region GetRepositoryItemEditor()
        /// <summary>
        /// Gets the repository item editor for a given field name.
        /// </summary>
        /// <param name="selectedData">The selected tree data.</param>
        /// <param name="fieldName">The field name to use.</param>
        /// <param name="isPropertyPage">If the call is from a property page or the tree view.</param>
        /// <param name="partType">The part type if the call is from a property page.</param>
        /// <returns>The repository editor control.</returns>
        public RepositoryItem GetRepositoryItemEditor(BoltPartsBase selectedData, string fieldName, bool isPropertyPage = false, string partType = null)
        {
            // Each per-field getter receives this flag by ref and may set it. It is applied to the
            // returned editor at the end.
            bool isReadOnly = false;
            RepositoryItem result = null;

            // Removing a part can edit the selected tree item.
            if (selectedData == null)
            {
                // A null selection gives no editor at all, not even the read-only fallback used in
                // the default case.
                return result;
            }
            switch (fieldName)
            {
                // This key is the fixed name that GetFieldNameFromColumnAndType returns for the
                // action column, for every class type.
                case "__ActionColumn__":
                    bool isAddEnabled = true;
                    bool isCopyAsEnabled = true;
                    // Both flags start true. Only two cases turn one off: a FlangeStandard whose
                    // GetJointNamesList(false) is null or empty disables Add, and a Joint whose
                    // parent's list is null or empty disables Copy As. Spec, PressureClass and
                    // NominalDiameter keep both buttons enabled.
                    switch (selectedData.ClassType)
                    {
                        case BoltPartsClassType.Spec:
                            isAddEnabled = true;
                            break;
                        case BoltPartsClassType.FlangeStandard:
                            if (selectedData is BoltPartsFlangeStandard flangeStandard)
                            {
                                List<List<object>> jointNameLists = flangeStandard.GetJointNamesList(false);
                                if (jointNameLists == null || jointNameLists.Count == 0)
                                {
                                    isAddEnabled = false;
                                }
                            }
                            break;
                        case BoltPartsClassType.Joint:
                            if (selectedData is BoltPartsJoint joint)
                            {
                                // A Joint with no parent flange standard keeps Copy As enabled,
                                // because the list check is skipped.
                                BoltPartsFlangeStandard flangeStd = joint.Parent;
                                if (flangeStd != null)
                                {
                                    List<List<object>> jointNameLists = flangeStd.GetJointNamesList(false);
                                    if (jointNameLists == null || jointNameLists.Count == 0)
                                    {
                                        isCopyAsEnabled = false;
                                    }
                                }
                            }
                            break;
                    }

                    // The cache is created on first use and lives for the control's lifetime.
                    if (_beActionButtons == null)
                    {
                        _beActionButtons = new Dictionary<string, RepositoryItemButtonEdit>();
                    }

                    // The key carries the same three values the editor is built from. For example,
                    // a FlangeStandard with no joint names gives "FlangeStandard|False|True".
                    // Across the five listed types, at most seven distinct keys can occur.
                    string actionButtonName = $"{selectedData.ClassType}|{isAddEnabled}|{isCopyAsEnabled}";
                    RepositoryItemButtonEdit actionButton = null;
                    // Reusing the cached editor avoids attaching the click handlers again and
                    // building a new editor on every cell request.
                    if (_beActionButtons.ContainsKey(actionButtonName))
                    {
                        actionButton = _beActionButtons[actionButtonName];
                    }
                    else
                    {
                        _beActionButtons[actionButtonName] = actionButton = GetStandardsSpacerColumnEditor(selectedData.ClassType, isAddEnabled, isCopyAsEnabled);
                    }
                    result = actionButton;
                    break;
                case "Spec":
                    result = GetSpecPropertyEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "FlangeStandard":
                    result = GetFlangeStandardPropertyEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                // The base-name field shares the flange standard lookup editor and its validation
                // handlers.
                case "FlangeStandardBaseName":
                    result = GetFlangeStandardPropertyEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "Language":
                    result = GetFlangeStandardLanguagePropertyEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "Comment":
                    result = GetFlangeStandardCommentEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "JointName":
                    result = GetJointNameEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                // Read-only is preset before the getter runs. The getter gets the flag by ref, so
                // its own setting is the one that is kept.
                case "EndConditions1":
                    isReadOnly = true;
                    result = GetJointEndcondition1Editor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "EndConditions2":
                    isReadOnly = true;
                    result = GetJointEndcondition2Editor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "IsLugSet":
                    result = GetJointIsLugSetEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "PressureClass":
                    result = GetPressureClassEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "NominalDiameterKey":
                    result = GetNominalDiameterEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "LengthUnit":
                    result = GetLengthUnitEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "NominalUnit":
                    result = GetNominalUnitEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "WeightUnit":
                    result = GetWeightUnitEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "BoltCompatibleStd":
                    result = GetBoltCompatibleStdEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "BoltSize":
                    result = GetBoltSizeEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "NumberInSet":
                    result = GetNumberInSetEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "PartFamilyLongDesc":
                    result = GetPartFamilyLongDescEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "PartSizeLongDesc":
                    result = GetPartSizeLongDescEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                case "PartType":
                    result = GetBoltPartTypeEditor(selectedData, fieldName, ref isReadOnly, isPropertyPage, partType);
                    break;
                // Any field name without a case lands here, including the null name returned for a
                // column that the node's level does not use. The tree gets a shared, lazily
                // created read-only text editor, while the property page gets null and so shows no
                // editor.
                default:
                    if (_teNullEdit == null)
                    {
                        _teNullEdit = new RepositoryItemTextEdit()
                        {
                            AutoHeight = true,
                            ReadOnly = true,
                            Name = "_teNullEdit",
                            ValidateOnEnterKey = true,
                            AllowNullInput = DevExpress.Utils.DefaultBoolean.False,
                            NullValuePromptShowForEmptyValue = true,
                        };
                    }
                    isReadOnly = true;
                    result = isPropertyPage ? null : _teNullEdit;
                    break;
            }

            // Always set the ReadOnly property, because it needs to be set in case
            // the user selects the edit control by clicking it and then chooses to start editing.
            // If the read only flag is not set, the edit will not be usable.
            if (result != null)
            {
                // Editors are cached and shared between nodes, so the flag is reapplied on every
                // request. Otherwise a value set for one node would carry over to the next. The
                // action-column editor always gets false here, because its branch never changes
                // the flag.
                result.ReadOnly = isReadOnly;
            }
            return result;
        }

        /// <summary>
        /// Gets the repository item editor for a given column.
        /// </summary>
        /// <param name="selectedData">The selected tree data.</param>
        /// <param name="column">The column to use.</param>
        /// <returns>The repository editor control.</returns>
        public RepositoryItem GetRepositoryItemEditor(BoltPartsBase selectedData, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            // The tree path always passes false for isPropertyPage and leaves partType null.
            return GetRepositoryItemEditor(selectedData, GetFieldNameFromColumnAndType(selectedData, column), false);
        }

        /// <summary>
        /// Gets the field name from the data type and tree list column.
        /// </summary>
        /// <param name="selectedData">The selected tree data.</param>
        /// <param name="column">The tree list column to find the name from.</param>
        /// <returns>The name of the data field, or null if not found.</returns>
        public string GetFieldNameFromColumnAndType(BoltPartsBase selectedData, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            // Returning null sends GetRepositoryItemEditor into its default branch, which in the
            // tree means the read-only fallback editor.
            if (selectedData == null || column == null)
            {
                return null;
            }

            // The action column is checked before the class type, so every level gets the action
            // buttons in that column.
            if (column == _tlPartsTreeActionColumn)
            {
                return "__ActionColumn__";
            }

            // Each level maps only the columns it uses. For example, a Spec node in the first
            // value column matches nothing and gets null, which falls to the read-only fallback. A
            // Joint in the same column maps to "EndConditions1".
            switch (selectedData.ClassType)
            {
                case BoltPartsClassType.Spec:
                    if (column == _tlPartsTreeMainColumn)
                    {
                        return "Spec";
                    }
                    break;
                case BoltPartsClassType.FlangeStandard:
                    if (column == _tlPartsTreeMainColumn)
                    {
                        return "FlangeStandard";
                    }
                    else if (column == _tlPartsTreeValue1Column)
                    {
                        return "Language";
                    }
                    break;
                case BoltPartsClassType.Joint:
                    if (column == _tlPartsTreeMainColumn)
                    {
                        return "JointName";
                    }
                    else if (column == _tlPartsTreeValue1Column)
                    {
                        return "EndConditions1";
                    }
                    else if (column == _tlPartsTreeValue2Column)
                    {
                        return "EndConditions2";
                    }
                    else if (column == _tlPartsTreeIsLugSetColumn)
                    {
                        return "IsLugSet";
                    }
                    break;
                case BoltPartsClassType.PressureClass:
                    if (column == _tlPartsTreeMainColumn)
                    {
                        return "PressureClass";
                    }
                    break;
                case BoltPartsClassType.NominalDiameter:
                    if (column == _tlPartsTreeMainColumn)
                    {
                        return "NominalDiameterKey";
                    }
                    break;
            }
            return null;
        }
        #endregion

        #region XTraTreeListControl
        /// <summary>
        /// Event handler for the tree list showing the editor for a tree cell.
        /// </summary>
        private void OnPartsTree_ShowingEditor(object sender, CancelEventArgs e)
        {
            // SelectedTreeData is set here before any cancel decision. OnPartsTree_ShownEditor and
            // the editor getters read it later. A node whose Tag is not a BoltPartsBase leaves it
            // null and never cancels.
            DevExpress.XtraTreeList.TreeList tl = (sender as DevExpress.XtraTreeList.TreeList);
            SelectedTreeData = (tl.FocusedNode.Tag as BoltPartsBase);
            if (SelectedTreeData != null)
            {
                string fieldName = GetFieldNameFromColumnAndType(SelectedTreeData, tl.FocusedColumn);
                // Only the joint name column is locked, and only for joints that are not new. A
                // new joint can still be edited.
                if (fieldName == "JointName" &&
                    SelectedTreeData.IsNew == false)
                {
                    // Existing joints can't be edited, since the name is used for part
                    // names and can't be changed; new ones can be selected from the dropdown tree list.
                    e.Cancel = true;
                }
                // Deleted nodes cancel the editor in every column, including the action column.
                if (SelectedTreeData.IsDeleted)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Event handler for the tree list shown editor for updating data.
        /// </summary>
        private void OnPartsTree_ShownEditor(object sender, EventArgs e)
        {
            // This relies on the ShowingEditor handler having already set SelectedTreeData for the
            // same focused node. The mapped field name and the active editor instance are passed
            // on so the shown editor can be prepared for that node.
            DevExpress.XtraTreeList.TreeList tl = (sender as DevExpress.XtraTreeList.TreeList);
            string fieldName = GetFieldNameFromColumnAndType(SelectedTreeData, tl.FocusedColumn);
            UpdateEditor(fieldName, SelectedTreeData, tl.ActiveEditor, PropertyPartType);
        }

        /// <summary>
        /// Event handler for the treeview mouse down action.
        /// </summary>
        private void OnPartsTree_MouseDown(object sender, MouseEventArgs e)
        {
            // Only left-button presses on a cell are handled. Presses on headers, indicators or
            // empty space go through the tree's normal handling.
            DevExpress.XtraTreeList.TreeListHitInfo hi = _tlPartsTree.CalcHitInfo(e.Location);
            if (hi.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell &&
                e.Button == MouseButtons.Left)
            {
                // Remember Drag Start Point...
                _draggingFromPartsTree = true;
                // The drag start is recorded even for action-column presses, so a drag can begin
                // from any cell.
                _draggingStartPoint = new Point(e.X, e.Y);

                // Check for Action Button Clicks
                if (hi.Column != _tlPartsTreeActionColumn)
                {
                    // NOTE: Set the Focused Column first, because settings
                    //       FocusedNode triggers the ShowingEditor event
                    _tlPartsTree.FocusedColumn = hi.Column;
                    // From here the tree's built-in selection is bypassed. In the action column,
                    // the click is left unhandled so the cell's Add and Copy As buttons still
                    // receive it.
                    _tlPartsTree.FocusedNode = hi.Node;

                    // Handle single click
                    if (e.Clicks == 1)
                    {
                        // Command Click - Individual item selection, don't deselect single.
                        if (ModifierKeys == Keys.Control)
                        {
                            // If already selected...remove it
                            if (_tlPartsTree.Selection.Contains(hi.Node))
                            {
                                _tlPartsTree.Selection.Remove(hi.Node);
                            }
                            else
                            {
                                // Adding a new selection node
                                _tlPartsTree.Selection.Add(hi.Node);
                                // The anchor is set here and is also overwritten after the
                                // branches, so every handled click moves the anchor to the clicked
                                // node.
                                _previousSelectedNode = hi.Node;
                            }
                        }

                        // Shift and CTRL clicked combo
                        else if ((ModifierKeys & Keys.Shift) == Keys.Shift &&
                                 (ModifierKeys & Keys.Control) == Keys.Control &&
                                 _previousSelectedNode != null)
                        {
                            List<DevExpress.XtraTreeList.Nodes.TreeListNode> oldSelectedNodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _tlPartsTree.Selection)
                            {
                                oldSelectedNodes.Add(node);
                            }
                            _tlPartsTree.Selection.Clear();
                            _tlPartsTree.SelectNodes(_previousSelectedNode, hi.Node);

                            List<DevExpress.XtraTreeList.Nodes.TreeListNode> selectedNodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _tlPartsTree.Selection)
                            {
                                selectedNodes.Add(node);
                            }

                            // Toggle new selections
                            List<DevExpress.XtraTreeList.Nodes.TreeListNode> toggledSelectedNodes = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>(oldSelectedNodes);
                            // If last selected item was in the old selected list, we deselect the region.
                            if (oldSelectedNodes.Contains(hi.Node))
                            {
                                // Remove ones already in the list
                                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in selectedNodes)
                                {
                                    if (toggledSelectedNodes.Contains(node))
                                    {
                                        toggledSelectedNodes.Remove(node);
                                    }
                                }
                            }
                            else
                            {
                                // Add the region's nodes to the list
                                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in selectedNodes)
                                {
                                    toggledSelectedNodes.Add(node);
                                }
                            }

                            // Now update the selection to ones from the previous selection list
                            _tlPartsTree.Selection.Clear();
                            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in toggledSelectedNodes)
                            {
                                _tlPartsTree.Selection.Add(node);
                            }
                        }
                        // Shift click - Select region of items, only deselect single.
                        else if (ModifierKeys == Keys.Shift &&
                                 _previousSelectedNode != null)
                        {
                            // Region out
                            _tlPartsTree.SelectNodes(_previousSelectedNode, hi.Node);
                        }
                        // Single click - Individual item selected, deselect all, focus on single
                        else if (!_tlPartsTree.Selection.Contains(hi.Node))
                        {
                            _tlPartsTree.Selection.Set(new System.Collections.ArrayList() { hi.Node });
                        }
                        else
                        {
                            // Show the editor for the tree list control
                            _tlPartsTree.ShowEditor();
                        }
                    }
                    // Handle Double Click
                    else if (e.Clicks == 2)
                    {
                        // Show the editor for the tree list control
                        _tlPartsTree.ShowEditor();
                    }

                    // The clicked node becomes the anchor for the next Shift or Ctrl+Shift click.
                    _previousSelectedNode = hi.Node;

                    // Fully handle this click
                    DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
                }
            }
        }

        /// <summary>
        /// Event handler for the tree list mouse up action.
        /// </summary>
        private void OnPartsTree_MouseUp(object sender, MouseEventArgs e)
        {
            // Any button release ends a possible drag, so later mouse moves cannot start one.
            if (_draggingFromPartsTree)
            {
                _draggingFromPartsTree = false;
            }

            // Context Menu, anyone??
            DevExpress.XtraTreeList.TreeList tl = sender as DevExpress.XtraTreeList.TreeList;

            // The popup opens only for a right-button release with no modifier keys while the tree
            // is in its regular state. Control.MousePosition is in screen coordinates, which
            // places the menu at the cursor.
            if (e.Button == MouseButtons.Right &&
                Control.ModifierKeys == Keys.None &&
                tl.State == DevExpress.XtraTreeList.TreeListState.Regular)
            {
                _pmPartsPopup.ShowPopup(Control.MousePosition);
            }
        }

        /// <summary>
        /// Event handler for the tree list mouse movement action.
        /// </summary>
        private void OnPartsTree_MouseMove(object sender, MouseEventArgs e)
        {
            // Only do this if we are dragging
            if (_draggingFromPartsTree)
            {
                // Check if we're beyond 10px of the start point so moving a tiny bit
                // doesn't trigger a drag event
                if (Math.Abs(e.X - _draggingStartPoint.X) > 10 ||
                    Math.Abs(e.Y - _draggingStartPoint.Y) > 10)
                {
                    // A drag begins only once the cursor is more than 10 pixels from the press
                    // point on either axis. For example, a press at (100,100) and a move to
                    // (105,112) gives a Y distance of 12, which starts the drag, while a move to
                    // (108,109) does not.
                    PartsContent_StartDragging(_tlPartsTree);
                }
            }
        }
        #endregion

        #region Flange Standard Tab Editors
        /// <summary>
        /// Gets the Flange Standard property editor for the tree and property page.
        /// </summary>
        /// <param name="selectedData">The selected tree data.</param>
        /// <param name="fieldName">The field name to use.</param>
        /// <param name="isReadOnly">Returns if the edit is read only or not.</param>
        /// <param name="isPropertyPage">If the call is from a property page or the tree view.</param>
        /// <param name="partType">The part type if the call is from a property page.</param>
        /// <returns>The repository editor control.</returns>
        public RepositoryItem GetFlangeStandardPropertyEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // One lookup editor is created on first use and shared by every flange standard cell
            // and property page request. Its columns and event handlers are therefore set up once.
            if (_leFlangeStandardEdit == null)
            {
                // Typed text that is not in the list is accepted as the new value, and the value
                // and displayed text come from the same FlangeStd field, so the edit value is the
                // standard's name itself. Null input is refused.
                _leFlangeStandardEdit = new RepositoryItemLookUpEdit()
                {
                    AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.True,
                    AllowNullInput = DevExpress.Utils.DefaultBoolean.False,
                    AutoHeight = false,
                    BestFitMode = BestFitMode.BestFitResizePopup,
                    Name = "_leFlangeStandardEdit",
                    SearchMode = SearchMode.AutoComplete,
                    TextEditStyle = TextEditStyles.Standard,
                    ValidateOnEnterKey = true,
                    ValueMember = "FlangeStd",
                    DisplayMember = "FlangeStd",
                };
                // The column captions are read from the bolt calculation settings once, when the
                // editor is first created.
                _leFlangeStandardEdit.Columns.AddRange(new LookUpColumnInfo[] {
                    new LookUpColumnInfo("FlangeStd", SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("FlangeStd"), 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.False),
                    new LookUpColumnInfo("ShortDescription",SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("ShortDescription"), 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.False) });
                // Both handlers are attached inside the creation block, so each fires once per
                // event rather than once per request.
                _leFlangeStandardEdit.Validating += OnFlangeStandardEdit_Validating;
                _leFlangeStandardEdit.Closed += OnFlangeStandardEdit_Closed;
            }
            RepositoryItemLookUpEdit result = _leFlangeStandardEdit;
            // The flange standard editor is always editable. GetRepositoryItemEditor writes this
            // value onto the shared instance before returning it.
            isReadOnly = false;
            return result;
        }
        #endregion
    }
}
