/*
 * Manages the bolt-parts tree's drag-and-drop duplicate check and the properties grid that shows
 * the selected bolt part or table row. PartsContentDragDrop_CheckDuplicates counts how many
 * dragged nodes the drop target already contains. When there is at least one, it builds a
 * two-button task dialog, and the choice comes back through a ref flag. The two FillPropertiesGrid
 * overloads load either a part's categorized properties or a DataRow's columns into shared
 * Property* fields, set the group label, and hand a filtered list to UpdatePropertiesGridControl.
 * That method binds the grid and sizes its columns, whose visibility comes from the two Show*
 * properties reading the same state and the tree selection.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using FenroNor.ElriTor;
    using PlantProjectConfig;
    using PlantProjectConfig.Configs.BoltCalculationConfig;
    using PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
    using PlantToolResources.Resources;
    using PlantToolsCommon;

    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Returns false only when the user cancels the dialog; otherwise returns true, and replace
        /// says whether existing definitions should be overwritten. With no duplicates, no dialog
        /// is shown and replace stays false.
        /// </summary>
        private bool PartsContentDragDrop_CheckDuplicates(DevExpress.XtraTreeList.TreeListSelection dragNodes, BoltPartsBase target, bool isMove, ref bool replace)
        {
            var repeated = 0;

            // Resetting replace first means every path that skips the dialog, or gets an unmapped
            // dialog result, reports "do not replace".
            replace = false;
            var targetClassType = target.ClassType;

            BoltPartsBase dragNodeBase = null;
            BoltPartsClassType dragNodeBaseClassType;
            // After the loop, dragNodeBase holds the last dragged node. Its parent path and class
            // type stand for the whole selection in every text below.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in dragNodes)
            {
                dragNodeBase = node.Tag as BoltPartsBase;
                dragNodeBaseClassType = dragNodeBase.ClassType;

                // Each dragged node whose definition already exists under the target adds one to
                // repeated, so repeated ranges from 0 to dragNodes.Count.
                if (target.ContainsDefinition(dragNodeBase))
                {
                    repeated++;
                }
            }

            // At least one clash is needed for the dialog; with none, the method falls through to
            // return true.
            if (repeated > 0)
            {
                // skipped is the number of dragged nodes with no clash, which go in either way.
                // For example, 5 dragged with 2 clashes gives 3.
                var skipped = dragNodes.Count - repeated;

                var title = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools;

                List<string> hierarchy = new List<string>();
                // The walk goes up parent links until it reaches a node of class Base, which is
                // not included. Insert(0) puts the top-most name first, so the list reads from
                // root to target.
                var pathNode = target;
                while (pathNode.ClassType != BoltPartsClassType.Base)
                {
                    hierarchy.Insert(0, pathNode.DisplayName);
                    pathNode = pathNode.Parent;
                }

                List<string> sourceHierarchy = new List<string>();
                // The source path starts at the last dragged node's parent, because that is the
                // container the nodes come from.
                pathNode = dragNodeBase.Parent;
                while (pathNode.ClassType != BoltPartsClassType.Base)
                {
                    sourceHierarchy.Insert(0, pathNode.DisplayName);
                    pathNode = pathNode.Parent;
                }

                // Drops the shared leading part of both paths at the first position where they
                // differ. For example, A\B\C against A\B\D differs at i = 2, so the paths become
                // «C» and «D». A difference at i = 0, or no difference at all, leaves both paths
                // whole.
                for (var i = 0; i < hierarchy.Count; ++i)
                {
                    if (hierarchy[i] != sourceHierarchy[i])
                    {
                        if (i > 0)
                        {
                            hierarchy = hierarchy.Skip(i).ToList();
                            sourceHierarchy = sourceHierarchy.Skip(i).ToList();
                        }

                        break;
                    }
                }

                // Each path is joined with backslashes and wrapped in « » for display.
                var tPath = string.Format("«{0}»", string.Join(@"\", hierarchy));
                var sPath = string.Format("«{0}»", string.Join(@"\", sourceHierarchy));

                // The class-type text for the dragged parts gets the flag repeated > 1, so it
                // follows whether more than one clash was found.
                var tComboInstruction = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_MainInstruction,
                    target.ClassType.ToFriendlyString(false), tPath, repeated, dragNodeBase.ClassType.ToFriendlyString(repeated > 1));

                // The first content line reports the whole drag: the count and type of the dragged
                // nodes, whether they were moved or copied, and the source and target paths.
                var tComboContent = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0,
                    dragNodes.Count, dragNodeBase.ClassType.ToFriendlyString(dragNodes.Count > 1),
                    isMove ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Moved : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Copied,
                    dragNodeBase.Parent.ClassType.ToFriendlyString(false), sPath, targetClassType.ToFriendlyString(false), tPath,
                    dragNodes.Count > 1 ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Are : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Is);

                // TrimEnd removes trailing whitespace from the is/are resource text, since this
                // line ends the content block.
                var skippedLine = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line1, repeated,
                    dragNodeBase.ClassType.ToFriendlyString(repeated > 1),
                    repeated > 1 ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line1_Are.TrimEnd() : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line1_Is.TrimEnd());

                var tContent = string.Join(Environment.NewLine, new List<string>() {
                    tComboContent, skippedLine
                });

                // tIcon and tIcons are two separate icon arguments: the first is None and the
                // second is Question.
                var tIcon = GenericDialogIcons.None;
                var tFooter = null as string;

                // The first task button is the replace choice. Its position in tButtonsStr makes
                // it dialog result 0.
                var tButton = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line0,
                    dragNodeBase.ClassType.ToFriendlyString(repeated > 1));
                var tButtonContent = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1,
                    repeated, dragNodeBase.ClassType.ToFriendlyString(repeated > 1), targetClassType.ToFriendlyString(false), tPath,
                    isMove ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Moving :
                    PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Coping,
                    repeated > 1 ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Are :
                    PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Is);

                var tButtonLines = new List<string>() {
                    tButton, tButtonContent
                };

                // A third line about the parts without a clash is added only when some exist. The
                // same rule applies to the second button.
                if (skipped > 0)
                {
                    var line2 = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2,
                        skipped, dragNodeBase.ClassType.ToFriendlyString(skipped > 1),
                        isMove ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Moved : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Copied,
                        targetClassType.ToFriendlyString(false), tPath, skipped > 1 ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Are : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Is);

                    tButtonLines = new List<string>() {
                        tButton, tButtonContent, line2
                    };
                }

                // The second task button is the keep-existing choice, which returns dialog result
                // 1.
                var tButton1 = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line0,
                    dragNodeBase.ClassType.ToFriendlyString(repeated > 1));
                var tButton1Content = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1,
                    repeated, dragNodeBase.ClassType.ToFriendlyString(repeated > 1),
                    targetClassType.ToFriendlyString(false), tPath,
                    isMove ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Moving : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Coping,
                    repeated > 1 ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillMulti : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillSingle);

                var tButton1Lines = new List<string>() {
                    tButton1, tButton1Content
                };


                if (skipped > 0)
                {
                    var line2 = string.Format(PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2,
                        skipped, dragNodeBase.ClassType.ToFriendlyString(skipped > 1),
                        isMove ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Moved : PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Copied,
                        targetClassType.ToFriendlyString(false), tPath, skipped > 1 ? PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Are :
                        PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Is);

                    tButton1Lines = new List<string>() {
                        tButton1, tButton1Content, line2
                    };
                }

                // Buttons are separated by "|" and the lines within a button by newlines. The list
                // order sets which index each button returns.
                var tButtonsStr = string.Join("|", new List<string>() {
                    string.Join(Environment.NewLine,tButtonLines),
                    string.Join(Environment.NewLine,tButton1Lines)
                });

                var tIcons = PlantToolsCommon.GenericDialogIcons.Question;
                // The default button index 0 points at the replace button.
                var tDefaultButton = 0;
                var tAllowDialogCancel = true;

                // The call returns the chosen button's index, or -1 when the dialog is cancelled,
                // which tAllowDialogCancel permits.
                int dialogResult = GenericDialog.ShowTaskBox(280, -1, PlantProjectSetupControl,
                   title, tComboInstruction, tContent,
                   tIcon, tFooter, null,
                   tIcons, false,
                   tButtonsStr, tDefaultButton, tAllowDialogCancel,
                   PlantToolsCommon.SkipReminderFlagDefinition.SkipReminderFlag.None);

                // -1 aborts the drop; 0 means replace; 1 means keep the existing parts. Any other
                // value skips every case and reaches the final return true with replace still
                // false.
                switch (dialogResult)
                {
                    case -1:
                        return false;
                    case 0:
                        replace = true;

                        return true;
                    case 1:
                        replace = false;

                        return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the properties of the part behind the focused row in the grid that belongs to
        /// activePage. This happens only when the selected tree item is a nominal diameter;
        /// otherwise the grid is cleared.
        /// </summary>
        private void UpdatePropertiesGrid(DevExpress.XtraTab.XtraTabPage activePage)
        {
            DataRow dataRow = null;
            BoltPartsDiameter diameter = null;

            if (SelectedTreeData != null)
            {
                if (SelectedTreeData.ClassType == BoltPartsClassType.NominalDiameter)
                {
                    diameter = SelectedTreeData as BoltPartsDiameter;

                    if (diameter != null)
                    {
                        // Each tab page is paired with its own grid view. A row is used only when
                        // that view's focused handle is valid, so a page with no focused row leads
                        // to the clear branch.
                        if (activePage == _npBoltDefSet && _gvBoltDefSet.IsValidRowHandle(_gvBoltDefSet.FocusedRowHandle))
                        {
                            dataRow = (_gvBoltDefSet.GetRow(_gvBoltDefSet.FocusedRowHandle) as DataRowView).Row;
                        }
                        else if (activePage == _npBoltDefParts && _gvBoltDefParts.IsValidRowHandle(_gvBoltDefParts.FocusedRowHandle))
                        {
                            dataRow = (_gvBoltDefParts.GetRow(_gvBoltDefParts.FocusedRowHandle) as DataRowView).Row;
                        }
                    }
                }
            }

            if (dataRow != null)
            {
                // The row's "Guid" column is the key used to find the part inside the selected
                // diameter.
                var partGuid = (Guid)dataRow["Guid"];

                if (diameter != null)
                {
                    var part = diameter[partGuid];
                    // If the diameter has no part with that Guid, nothing is filled or cleared,
                    // and the grid keeps its previous content.
                    if (part != null)
                    {
                        FillPropertiesGrid(part, part.ClassType, part.SingleBoltPartsProperties, partGuid,
                            part.PartType, part.IsReadOnly, part.IsNew, part.IsDeleted, part.IsFreshAdded);
                    }
                }
            }
            else
            {
                // Clearing is followed by UpdateBoltDetailGridData(true), so the detail grid is
                // refreshed whenever no row is shown.
                CleanPropertiesGrid();
                UpdateBoltDetailGridData(true);
            }
        }

        /// <summary>
        /// 设置属性分组的header
        /// </summary>
        private void SetPropertyGroupLabel(BoltPartsClassType classType)
        {
            string text = null;

            switch (classType)
            {
                case BoltPartsClassType.Spec:
                    text = PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_Spec_Text;
                    break;
                case BoltPartsClassType.FlangeStandard:
                    text = PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_FlangeStandard_Text;
                    break;
                case BoltPartsClassType.Joint:
                    text = PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_Joint_Text;
                    break;
                case BoltPartsClassType.PressureClass:
                    text = PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_PressureClass_Text;
                    break;
                case BoltPartsClassType.NominalDiameter:
                    text = PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_NominalDiameter_Text;
                    break;
                // Any class type not listed shares the Part branch.
                default:
                case BoltPartsClassType.Part:
                    // The Part label appends PropertyPartType in parentheses, so callers must
                    // assign that property before calling this method.
                    text = PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_SinglePart_Text + " (" + PropertyPartType + ")";
                    break;
            }

            _gcProperties.Text = text;
        }

        /// <summary>
        /// Stores the part's state in the Property* fields, filters out ignored columns, and
        /// computes a combined spec-link state across all selected diameters for each shown
        /// property before binding.
        /// </summary>
        private void FillPropertiesGrid(BoltPartsBase partData, BoltPartsClassType classType, List<CategorizedPropertyObject> data, Guid guid,
           string partType = null, bool isReadOnly = false, bool isNew = false, bool isDeleted = false, bool isFreshAdded = false)
        {
            _partData = partData;
            // The simple-editor list is reset on every fill, so names collected for an earlier
            // part do not carry over.
            _simpleEditorProperties = new List<string>();

            _gcProperties.Enabled = true;

            // These fields are set before SetPropertyGroupLabel because the label reads
            // PropertyPartType.
            PropertyData = data;
            PropertyGuid = guid;
            PropertyClassType = classType;
            PropertyPartType = partType;
            PropertyIsReadOnly = isReadOnly;
            PropertyIsNew = isNew;
            PropertyIsDeleted = isDeleted;
            PropertyIsFreshAdded = isFreshAdded;

            SetPropertyGroupLabel(PropertyClassType);

            // With no part type, only the diameter-level ignore list applies.
            var pNames = BoltPartsDiameter.IgnoreProperties;

            if (!string.IsNullOrEmpty(partType))
            {
                // For a single part, the structural columns and the spec-link category property
                // from the settings are also hidden.
                var part = new List<string>() {
                    "PartType", "Length", "GasketStd", "FlangeThickness" ,"WallThickness", "EngagementLength",
                    "Parent", "LengthUnit",
                    SettingsManager.Instance.BoltCalculationData.Settings.SpecLinkCategoryProperty };

                // The flange standard property is hidden only when the settings name a property
                // other than the default one.
                if (SettingsManager.Instance.BoltCalculationData.Settings.FlangeStandardProperty !=
                    SettingsManager.Instance.BoltCalculationData.Settings.DefaultFlangeStandardProperty)
                {
                    part.Add(SettingsManager.Instance.BoltCalculationData.Settings.FlangeStandardProperty);
                }


                // Concat builds a new list, so the shared IgnoreProperties list is left unchanged.
                pNames = BoltPartsDiameter.IgnoreProperties.Concat(part).ToList();
            }

            _boltPartsPartDataOri = partData as BoltPartsPart;

            var properties = new List<CategorizedPropertyObject>();
            foreach (var pd in data)
            {
                if (!pNames.Contains(pd.ColumnName))
                {
                    CategorizedPropertyObject ori_pd = pd;

                    if (_boltPartsPartDataOri != null)
                    {
                        // When partData is a BoltPartsPart, the entry shown is the part's own
                        // property object, looked up by PropertyName, in place of the one in data.
                        ori_pd = _boltPartsPartDataOri[pd.PropertyName];
                    }

                    // IsMultiLinkedWithSpec takes the IsLinkedWithSpec value of the first selected
                    // diameter that has this part type and column. A later diameter with a
                    // different value sets it to null and stops the scan. For example, selected
                    // values true, true, false give true and then null.
                    bool firstSet = false;
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _tlPartsTree.Selection)
                    {
                        // Only nominal-diameter nodes in the tree selection count; other selected
                        // node types are passed over.
                        if ((node.Tag as BoltPartsBase).ClassType == BoltPartsClassType.NominalDiameter)
                        {
                            var dia = node.Tag as BoltPartsDiameter;
                            var po = dia[PropertyPartType];
                            if (po != null)
                            {
                                var opd = po[ori_pd.ColumnName];

                                if (opd != null)
                                {
                                    if (!firstSet)
                                    {
                                        ori_pd.IsMultiLinkedWithSpec = opd.IsLinkedWithSpec;
                                        firstSet = true;
                                    }
                                    else
                                    {
                                        if (opd.IsLinkedWithSpec != ori_pd.IsMultiLinkedWithSpec)
                                        {
                                            ori_pd.IsMultiLinkedWithSpec = null;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    properties.Add(ori_pd);
                }
            }

            UpdatePropertiesGridControl(properties);
        }

        /// <summary>
        /// Builds the property list straight from a DataRow's columns. Guid, class type and flags
        /// are read from the row's columns of the same names, and PropertyPartType is not assigned.
        /// </summary>
        private void FillPropertiesGrid(BoltPartsBase partData, DataRow dataRow, Guid guid)
        {
            _partData = partData;
            _simpleEditorProperties = new List<string>();

            _gcProperties.Enabled = true;

            PropertyGuid = (Guid)dataRow["Guid"];
            PropertyClassType = (BoltPartsClassType)dataRow["ClassType"];
            PropertyIsReadOnly = Convert.ToBoolean(dataRow["IsReadOnly"]);
            PropertyIsNew = Convert.ToBoolean(dataRow["IsNew"]);
            PropertyIsDeleted = Convert.ToBoolean(dataRow["IsDeleted"]);
            PropertyIsFreshAdded = Convert.ToBoolean(dataRow["IsFreshAdded"]);

            SetPropertyGroupLabel(PropertyClassType);

            PropertyData = new List<CategorizedPropertyObject>();
            var tmpPropertyList = new List<CategorizedPropertyObject>();
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                // A column gets the "BoltGroup_Global" group unless BoltPartsPart.PropertyGroups
                // maps its name to another group.
                var groupName = "BoltGroup_Global";
                var attributeName = column.ColumnName;
                var displayName = column.Caption + " "; //如果不是自定义的列，那么column.Caption就是等于column.ColumnName的
                var description = string.Empty;
                object val = dataRow[column.ColumnName];
                var valueType = column.DataType.ToString();

                string selValue = null;
                string defValue = null;

                if (BoltPartsPart.PropertyGroups.ContainsKey(attributeName))
                {
                    groupName = BoltPartsPart.PropertyGroups[attributeName];
                }

                string groupDisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(groupName);
                CategorizedPropertyObject pd = new CategorizedPropertyObject(groupName, groupDisplayName,
                    attributeName, displayName,
                    description, val, false, valueType,
                    selValue, defValue, null);

                // PropertyData keeps every column, while the grid receives only the columns not in
                // IgnoreProperties.
                PropertyData.Add(pd);
                if (!BoltPartsDiameter.IgnoreProperties.Contains(column.ColumnName))
                {
                    tmpPropertyList.Add(pd);
                }
            }

            UpdatePropertiesGridControl(tmpPropertyList);
        }

        /// <summary>
        /// Binds a prepared property list to the grid and sets the widths and visibility of its
        /// columns. Both FillPropertiesGrid overloads end here.
        /// </summary>
        private void UpdatePropertiesGridControl(List<CategorizedPropertyObject> properties)
        {
            _gvPropertiesColumnHeaderExtender.AddColumnWithCheckBox(_propertySpecLnkGridCol);

            //Set the data source
            _dgProperties.DataSource = properties;
            // The collapsed or expanded state of groups is restored after the data source is set,
            // because rebinding rebuilds the groups.
            RestoreGroupCollapsedExpandedState();

            //Set the widths.
            var newWidth = _gvProperties.CalcColumnBestWidth(_propertyDisplayNameGridCol);
            // The display-name column only ever widens. For example, a stored width of 120 and a
            // new best fit of 90 keep 120, while 150 raises it to 150.
            _firstColumnWidth = newWidth > _firstColumnWidth ? newWidth : _firstColumnWidth;
            _propertyDisplayNameGridCol.Width = _firstColumnWidth;
            var copyValueWidth = _gvProperties.CalcColumnBestWidth(_propertyValueCopyGridCol);
            _propertyValueCopyGridCol.Width = copyValueWidth;
            // Visibility comes from properties that read PropertyClassType and the tree selection,
            // so those must already be set by the fill.
            _propertyValueCopyGridCol.Visible = ShowPropertyValueCopyColumn;
            _propertyValueCopyGridCol.Caption = " ";

            var specLinkWidth = _gvProperties.CalcColumnBestWidth(_propertySpecLnkGridCol);
            _propertySpecLnkGridCol.Width = specLinkWidth;
            _propertySpecLnkGridCol.Visible = ShowPropertySpecLinkColumn;
            _propertySpecLnkGridCol.Caption = " ";

            // The header checkbox state is updated last, after the spec-link column's visibility
            // and width are final.
            UpdatePropertySpecLinkHeaderCheckState();
        }

        private void CleanPropertiesGrid()
        {
            _dgProperties.DataSource = null;
            _dgProperties.Tag = null;

            // Guid.Empty and None mark that no property set is shown. The read-only and
            // new/deleted flags keep their last values.
            PropertyGuid = Guid.Empty;
            PropertyClassType = BoltPartsClassType.None;
            PropertyPartType = null;
            PropertyData = null;
        }

        /// <summary>
        /// The copy column shows only for a Part when two or more nominal-diameter nodes are
        /// selected. The count stops at the second match.
        /// </summary>
        internal bool ShowPropertyValueCopyColumn
        {
            get
            {
                // While the init flag is false the value is recomputed on every read; once the
                // flag is true the stored value is returned.
                if (!_showPropertyValueCopyColumnIsInit)
                {
                    _showPropertyValueCopyColumn = PropertyClassType == BoltPartsClassType.Part;

                    if (_showPropertyValueCopyColumn)
                    {
                        _showPropertyValueCopyColumn = false;

                        var cnt = 0;
                        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _tlPartsTree.Selection)
                        {
                            if ((node.Tag as BoltPartsBase).ClassType == BoltPartsClassType.NominalDiameter)
                            {
                                cnt++;
                                if (cnt > 1)
                                {
                                    _showPropertyValueCopyColumn = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                return _showPropertyValueCopyColumn;
            }
        }

        /// <summary>
        /// Recomputed on every read, and the result is also stored in _useLinkedWithSpec.
        /// </summary>
        internal bool ShowPropertySpecLinkColumn
        {
            get
            {
                // It stays false unless the shown class is Part and _partData is a BoltPartsPart
                // whose UseLinkedWithSpec returns true.
                _useLinkedWithSpec = false;

                if (PropertyClassType == BoltPartsClassType.Part)
                {
                    var part = _partData as BoltPartsPart;
                    if (part != null)
                    {
                        _useLinkedWithSpec = part.UseLinkedWithSpec();
                    }
                }

                return _useLinkedWithSpec;
            }
        }
    }
}
