/*
 * Handles part of the bolt calculation parts editor: it checks a tree drag-drop against items the
 * target already holds, asks the user whether to replace them, and fills the property grid for the
 * selected part or tree item. UpdatePropertiesGrid finds the part behind the focused row of the
 * active tab's grid under a selected nominal diameter and hands it to FillPropertiesGrid, or
 * clears the grid when there is no such row. FillPropertiesGrid stores the shown item in fields
 * and properties that SetPropertyGroupLabel reads. It then drops ignored properties and merges the
 * spec-link state across all selected diameters before passing the list to the grid control.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectDb;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.DevExpressCommon;
using FenroNor.ProjectConfig.Properties;
using DevExpress.Data;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup;
using static DevExpress.XtraEditors.Mask.MaskSettings;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Returns false only when the user cancels the dialog; otherwise it returns true, and
        /// replace tells the caller whether duplicates should be overwritten. With no duplicates no
        /// dialog is shown and replace stays false. isMove only switches the wording between moved
        /// and copied.
        /// </summary>
        private bool PartsContentDragDrop_CheckDuplicates(TreeListSelection dragNodes, BoltPartsBase target, bool isMove, ref bool replace)
        {
            // Number of dragged items whose definition the target already contains; zero skips the
            // dialog entirely.
            int duplicates = 0;

            // Check for duplicates
            replace = false;
            BoltPartsClassType targetClassType = target.ClassType;

            // Declared outside the loop, so after it dragData holds the last node of the
            // selection; every item-type name and the source path in the dialog come from that one
            // node.
            BoltPartsBase dragData = null;
            foreach (TreeListNode fromNode in (TreeListMultiSelection)dragNodes)
            {
                dragData = fromNode.Tag as BoltPartsBase;
                BoltPartsClassType fromClassType = dragData.ClassType;
                // A duplicate is judged by ContainsDefinition on the target rather than by
                // reference, and each selected node adds at most one to the count.
                if (target.ContainsDefinition(dragData))
                {
                    duplicates += 1;
                }
            }

            if (duplicates > 0)
            {
                // Items that are not duplicates; when positive, each offer gets an extra line
                // about them. Example: 5 dragged with 2 duplicates gives count 3.
                int count = ((TreeListMultiSelection)dragNodes).Count - duplicates;
                string title = Resources.PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools;

                // FromPath => ToPath
                List<string> paths1 = new List<string>();

                // Collects display names from the target upward, stopping before the root, and
                // inserts each at the front so the list reads top-down.
                BoltPartsBase node0 = target;
                while (node0.ClassType != BoltPartsClassType.Root)
                {
                    paths1.Insert(0, node0.DisplayName);
                    node0 = node0.Parent;
                }
                List<string> paths2 = new List<string>();
                // The source path starts at the dragged item's parent, because the item itself is
                // what gets moved or copied.
                BoltPartsBase node1 = dragData.Parent;
                while (node1.ClassType != BoltPartsClassType.Root)
                {
                    paths2.Insert(0, node1.DisplayName);
                    node1 = node1.Parent;
                }

                // Drops the shared leading part of both paths so the dialog shows only where they
                // differ. Example: target A\B\C and source A\B\D first differ at index 2, leaving
                // C and D. A difference at index 0, or none at all, keeps the full paths.
                for (int i = 0; i < paths1.Count; i++)
                {
                    if (paths1[i] != paths2[i])
                    {
                        if (i > 0)
                        {
                            paths1 = paths1.Skip(i).ToList();
                            paths2 = paths2.Skip(i).ToList();
                        }
                        break;
                    }
                }

                // Path segments are joined with backslashes and wrapped in guillemets for the
                // message text.
                string path = $"«{string.Join("\\", paths1)}»";
                string path1 = $"«{string.Join("\\", paths2)}»";

                string resourceString = Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_MainInstruction;
                // The boolean passed to ToFriendlyString is whether the count used in that
                // sentence exceeds one, so the type names follow the numbers in each line.
                string mainInstruction = string.Format(resourceString, target.ClassType.ToFriendlyString(), path, duplicates, dragData.ClassType.ToFriendlyString(duplicates > 1));
                string resourceString1 = Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0;
                // The first content line describes the whole drag: the total selected count, the
                // source and target with their paths, and whether the items are moved or copied.
                string content0 = string.Format(resourceString1, ((TreeListMultiSelection)dragNodes).Count,
                    dragData.ClassType.ToFriendlyString(((TreeListMultiSelection)dragNodes).Count > 1),
                    isMove ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Moved : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Copied,
                    dragData.Parent.ClassType.ToFriendlyString(),
                    path1,
                    target.ClassType.ToFriendlyString(),
                    path,
                    ((TreeListMultiSelection)dragNodes).Count > 1 ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Are : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line0_Is);
                // The second content line reports only the duplicates; TrimEnd strips trailing
                // whitespace from the is/are word taken from resources.
                string content1 = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line1,
                    duplicates,
                    dragData.ClassType.ToFriendlyString(duplicates > 1),
                    duplicates > 1 ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line1_Are.TrimEnd() : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_Content_Line1_Is.TrimEnd());

                string content = string.Join(Environment.NewLine, new List<string>() { content0, content1 });

                GenericDialogIcons Icon = GenericDialogIcons.None;
                string cancelDescription = null;

                // First offer block; a result of 0 from the dialog is answered below with replace
                // = true.
                string offers0 = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line0,
                    dragData.ClassType.ToFriendlyString(duplicates > 1));
                string resourceString2 = Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1;

                string offers0_1 = string.Format(resourceString2,
                    duplicates,
                    dragData.ClassType.ToFriendlyString(duplicates > 1),
                    target.ClassType.ToFriendlyString(),
                    path,
                    isMove ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Moving : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Coping,
                    duplicates > 1 ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Are : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line1_Is
                    );


                string offers0_all = string.Join(Environment.NewLine, new List<string>() { offers0, offers0_1 });
                // The third line, about the non-duplicate items, is added only when there are
                // some.
                if (count > 0)
                {
                    string offers0_2 = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2,
                        count,
                        dragData.ClassType.ToFriendlyString(count > 1),
                        isMove ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Moved : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Copied,
                        target.ClassType.ToFriendlyString(),
                        path,
                        count > 1 ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Are : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons0_Line2_Is
                       );
                    offers0_all = string.Join(Environment.NewLine, new List<string>() { offers0, offers0_1, offers0_2 });
                }
                // Second offer block; a result of 1 is answered below with replace = false.
                string offers1 = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line0,
                    dragData.ClassType.ToFriendlyString(duplicates > 1));
                string resourceString3 = Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1;
                string offers1_1 = string.Format(resourceString3,
                    duplicates,
                    dragData.ClassType.ToFriendlyString(duplicates > 1),
                    target.ClassType.ToFriendlyString(),
                    path,
                    isMove ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Moving : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_Coping,
                    duplicates > 1 ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillMulti : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line1_WillSingle
                    );

                string offers1_all = string.Join(Environment.NewLine, new List<string>() { offers1, offers1_1 });
                if (count > 0)
                {
                    string offers1_2 = string.Format(Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2,
                        count,
                        dragData.ClassType.ToFriendlyString(count > 1),
                        isMove ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Moved : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Copied,
                        target.ClassType.ToFriendlyString(),
                        path,
                        count > 1 ? Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Are : Resources.PlantToolsResources.BoltCalculationSetup_DDTaskDialog_TaskButtons1_Line2_Is
                       );
                    offers1_all = string.Join(Environment.NewLine, new List<string>() { offers1, offers1_1, offers1_2 });
                }


                // Both offer blocks go to the dialog as one string joined by '|', each keeping its
                // own newline-separated lines; their order matches the result values 0 and 1
                // handled below.
                string offers = string.Join("|", new List<string>() { offers0_all, offers1_all });

                int offerCancelIndex = 0;
                bool applyThemeColors = true;

                int result = GenericDialog.ShowTaskBox(width: 280,
                    Owner: PlantProjectSetupControl,
                    TitleText: title,
                    MainInstruction: mainInstruction,
                    Content: content,
                    Icon: Icon,
                    FallbackIcon: null,
                    ImagePath: null,
                    ImageIcon: GenericDialogIcons.Save,
                    ContentText: offers,
                    IndexOfElementToCancel: offerCancelIndex,
                    ApplyThemeColors: applyThemeColors,
                    CancelButtonDescription: cancelDescription
                    );

                // -1 refuses the drop. Any result other than -1, 0 or 1 falls through to the final
                // return true with replace still false.
                if (result == -1)
                {
                    return false;
                }
                else if (result == 0)
                {
                    replace = true;
                    return true;
                }
                else if (result == 1)
                {
                    replace = false;
                    return true;
                }
            }

            // Reached when there were no duplicates or when the dialog result was not one of the
            // handled values.
            return true;
        }

        /// <summary>
        /// Shows the part behind the focused row of the active tab's grid, but only while the
        /// selected tree item is a nominal diameter. The row's Guid column is looked up in that
        /// diameter. A row whose part is not found leaves the grid unchanged, while no row at all
        /// clears the grid and refreshes the bolt detail grid.
        /// </summary>
        private void UpdatePropertiesGrid(DevExpress.XtraTab.XtraTabPage activePage)
        {
            DataRow selectedPartRow = null;

            BoltPartsDiameter diameterData = null;

            if (SelectedTreeData != null && SelectedTreeData.ClassType == BoltPartsClassType.NominalDiameter)
            {
                diameterData = SelectedTreeData as BoltPartsDiameter;
                if (diameterData != null)
                {
                    // Each tab has its own grid view, so the focused row is read from the view
                    // that belongs to activePage; any other page yields no row.
                    if (activePage == _npBoltDefSet && _gvBoltDefSet.IsValidRowHandle(_gvBoltDefSet.FocusedRowHandle))
                    {
                        selectedPartRow = (_gvBoltDefSet.GetRow(_gvBoltDefSet.FocusedRowHandle) as DataRowView).Row;
                    }
                    else if (activePage == _npBoltDefParts && _gvBoltDefParts.IsValidRowHandle(_gvBoltDefParts.FocusedRowHandle))
                    {
                        selectedPartRow = (_gvBoltDefParts.GetRow(_gvBoltDefParts.FocusedRowHandle) as DataRowView).Row;
                    }
                }
            }

            if (selectedPartRow != null)
            {
                // The grid rows carry the part identifier in a column named Guid, and the
                // diameter's indexer uses that identifier to find the part.
                Guid partGuid = (Guid)selectedPartRow["Guid"];
                if (diameterData != null)
                {
                    BoltPartsPart selectedPartData = diameterData[partGuid];

                    if (selectedPartData != null)
                    {
                        FillPropertiesGrid(selectedPartData, selectedPartData.ClassType, selectedPartData.SingleBoltPartsProperties, partGuid, selectedPartData.PartType,
                            selectedPartData.IsReadOnly, selectedPartData.IsNew, selectedPartData.IsDeleted, selectedPartData.IsFreshAdded);
                    }
                }
            }
            else
            {
                CleanPropertiesGrid();
                UpdateBoltDetailGridData(true);
            }
        }

        /// <summary>
        /// Picks the caption for the property group from the class type. Part and any unlisted type
        /// share the single-part caption with PropertyPartType appended, so PropertyPartType must
        /// be set before this call, as FillPropertiesGrid does.
        /// </summary>
        private void SetPropertyGroupLabel(BoltPartsClassType classType)
        {
            string label = null;

            switch (classType)
            {
                case BoltPartsClassType.Spec:
                    label = Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_Spec_Text;
                    break;
                case BoltPartsClassType.FlangeStandard:
                    label = Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_FlangeStandard_Text;
                    break;
                case BoltPartsClassType.Joint:
                    label = Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_Joint_Text;
                    break;
                case BoltPartsClassType.PressureClass:
                    label = Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_PressureClass_Text;
                    break;
                case BoltPartsClassType.NominalDiameter:
                    label = Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_NominalDiameter_Text;
                    break;
                case BoltPartsClassType.Part:
                default:
                    // Example: with PropertyPartType "Nut" the caption is the single-part text
                    // followed by " (Nut)"; a null part type gives empty parentheses.
                    label = Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_SinglePart_Text + $" ({PropertyPartType})";
                    break;
            }

            _gcProperties.Text = label;
        }

        /// <summary>
        /// Records the shown item in fields and properties first, then builds the list of
        /// properties to display and passes it to UpdatePropertiesGridControl. Each call also
        /// resets _simpleEditorProperties to a new empty list.
        /// </summary>
        private void FillPropertiesGrid(BoltPartsBase partData, BoltPartsClassType classType, List<CategorizedPropertyObject> data, Guid guid, string partType = null, bool isReadOnly = false,
            bool isNew = false, bool isDeleted = false, bool isFreshAdded = false)
        {
            // These assignments must come before SetPropertyGroupLabel, which reads
            // PropertyPartType, and before the loop below, which uses PropertyPartType to find the
            // matching part under each selected diameter.
            _partData = partData;
            _simpleEditorProperties = new List<string>();
            _gcProperties.Enabled = true;
            PropertyData = data;
            PropertyGuid = guid;
            PropertyClassType = classType;

            PropertyPartType = partType;
            PropertyIsReadOnly = isReadOnly;
            PropertyIsNew = isNew;
            PropertyIsDeleted = isDeleted;
            PropertyIsFreshAdded = isFreshAdded;

            SetPropertyGroupLabel(PropertyClassType);

            // Starts from the shared ignore list of BoltPartsDiameter. When a part type is given,
            // Concat and ToList build a new combined list, so the shared list itself is never
            // extended.
            List<string> ignorePropNames = BoltPartsDiameter.IgnoreProperties;

            if (!string.IsNullOrEmpty(partType))
            {
                // For a part, the fixed names below and the configured spec-link category property
                // are also hidden.
                List<string> second = new List<string>() { "PartType", "Length", "GasketStd", "FlangeThickness", "WallThickness", "EngagementLength", "Parent", "LengthUnit", SettingsManager.Instance.BoltCalculationData.Settings.SpecLinkCategoryProperty };

                // The configured flange standard property is hidden as well, but only when it
                // differs from the default one.
                if (SettingsManager.Instance.BoltCalculationData.Settings.FlangeStandardProperty != SettingsManager.Instance.BoltCalculationData.Settings.DefaultFlangeStandardProperty)
                {
                    second.Add(SettingsManager.Instance.BoltCalculationData.Settings.FlangeStandardProperty);
                }

                ignorePropNames = BoltPartsDiameter.IgnoreProperties.Concat(second).ToList();
            }

            // Null when partData is not a BoltPartsPart, in which case the objects from data are
            // shown as they are.
            _boltPartsPartDataOri = partData as BoltPartsPart;

            List<CategorizedPropertyObject> altData = new List<CategorizedPropertyObject>();
            foreach (var prop in data)
            {
                // Filtering goes by ColumnName, while the part lookup below goes by PropertyName.
                if (!ignorePropNames.Contains(prop.ColumnName))
                {
                    CategorizedPropertyObject p = prop;
                    if (_boltPartsPartDataOri != null)
                    {
                        // For a part, the property object is taken from the part itself by
                        // PropertyName, in place of the entry from data.
                        p = _boltPartsPartDataOri[prop.PropertyName];
                    }

                    // Becomes true once the first matching value from a selected diameter has been
                    // taken.
                    bool multiValueNotInit = false;
                    // Merges this property's spec-link state across every selected nominal
                    // diameter that has a part of PropertyPartType with this column. The first
                    // value found is taken, and the first value that differs sets null and ends
                    // the scan. Example: true, true, false gives true, then null. If no selected
                    // diameter has the property, IsMultiLinkedWithSpec keeps its earlier value.
                    foreach (TreeListNode node in _tlPartsTree.Selection)
                    {
                        // Selected nodes of any other class type are skipped.
                        if ((node.Tag as BoltPartsBase).ClassType == BoltPartsClassType.NominalDiameter)
                        {
                            BoltPartsPart data0 = (node.Tag as BoltPartsDiameter)[PropertyPartType];
                            if (data0 != null)
                            {
                                CategorizedPropertyObject data1 = data0[p.ColumnName];

                                if (data1 != null)
                                {
                                    if (!multiValueNotInit)
                                    {
                                        p.IsMultiLinkedWithSpec = data1.IsLinkedWithSpec;
                                        multiValueNotInit = true;
                                    }
                                    else
                                    {
                                        if (data1.IsLinkedWithSpec != p.IsMultiLinkedWithSpec)
                                        {
                                            p.IsMultiLinkedWithSpec = null;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    altData.Add(p);
                }
            }

            // Only properties that passed the ignore filter reach the grid control, in the same
            // order as in data.
            UpdatePropertiesGridControl(altData);
        }
    }
}
