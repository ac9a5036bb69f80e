/*
 * Backs the dialog that edits one QueryDefinition in place: the query type, the object-type and
 * grouping options, the available class tree, the included classes and the properties grid with
 * sort orders. The constructor stores the definition, sets up controls and fills every field from
 * it, with m_initializing set so that change handlers do not write the loaded values back. Each
 * edit in the properties grid is written into a QueryDefinitionItem as column info, and the
 * focused included class then gets a rebuilt filter and sort summary. The two
 * RecalculateSortIndexes overloads keep the sort indexes of the rows in m_sortColumns in order,
 * and a language change event re-runs Localize.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using FenroNor.ElriTor;

using log4net;

using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;

namespace FenroNor.PlantReporter
{
    public partial class QueryDefinitionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// The definition being edited. Every handler reads and writes this object directly, so
        /// edits land on the object the caller passed in as they are made.
        /// </summary>
        private readonly QueryDefinition m_queryDef = null;

        /// <summary>
        /// Starts false, so the constructor's call to UpdateFiltersExample hides the examples panel
        /// and shrinks the form by the panel's height.
        /// </summary>
        private bool m_filtersExampleVisible = false;
        /// <summary>
        /// Being readonly, this can only change inside the constructor, so it is true only while
        /// the constructor runs. The checkbox handlers test it to skip writing values back into
        /// m_queryDef while the form is being filled from that same definition.
        /// </summary>
        private readonly bool m_initializing = false;

        private const string QueryDefinitionFormAlias = "QueryDefinitionForm";

        private const string MainSplitter = "MainSplitter";
        private const string SecondarySplitter = "SecondarySplitter";
        private const string IncludedClassesListView = "IncludedClassesListView";
        private const string PropertiesDataGridView = "PropertiesDataGridView";
        private const string RelatedPropertiesFile = "RelatedProperties.xml";

        private IContainer components;

        /// <summary>
        /// Looked up through the logger helper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public QueryDefinitionForm(QueryDefinition queryDef)
        {
            // The finally block clears m_initializing even when the constructor throws, for
            // example on a null definition.
            try
            {
                // Removing the handler before adding it means this instance is never subscribed
                // twice to the static language event.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;                
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

                this.m_initializing = true;

                if (queryDef == null)
                {
                    throw new ArgumentNullException("queryDef");
                }

                // Stored before any Update method runs, because all of them dereference
                // m_queryDef.
                this.m_queryDef = queryDef;

                this.InitializeComponent();
                this.Icon = PlantToolsResources.ApplicationIconPR;

                this.Localize();
                this.SetVisualStyle();

                // Attached after InitializeComponent, so it is wired to the tree that the designer
                // code built.
                this.m_classDefinitionsTreeList.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.OnClassDefinitionsTreeList_BeforeExpand);

                // Delays are in milliseconds: one second before the first tip, half a second
                // between tips and five seconds on screen.
                this.m_toolTip.InitialDelay = 1000;
                this.m_toolTip.ReshowDelay = 500;
                this.m_toolTip.AutoPopDelay = 5000;
                this.m_toolTip.ShowAlways = true;

                ControlUtils.SetControlDoubleBuffer(this.m_classDefinitionsTreeList);
                ControlUtils.SetControlDoubleBuffer(this.m_includedClassesGrid);
                ControlUtils.SetControlDoubleBuffer(this.m_propertiesGridControl);
                ControlUtils.SetControlDoubleBuffer(this.m_queryTypeTableLayoutPanel);

                // With m_filtersExampleVisible false this hides the examples panel. For example, a
                // 700-pixel form with a 120-pixel panel becomes 580 pixels tall.
                this.UpdateFiltersExample();
                // Loads the query type, the options and both class lists from m_queryDef while
                // m_initializing is still true.
                this.UpdateCurrentQueryFields();
            }
            finally
            {
                this.m_initializing = false;
            }
        }

        /// <summary>
        /// Starts at -1; UpdateProperty gives it to a property that newly gets a sort order while
        /// related properties are included.
        /// </summary>
        private int m_sortIndex = -1;
        /// <summary>
        /// Grid row handles of the properties grid that take part in sorting; both
        /// RecalculateSortIndexes overloads read the rows through these handles.
        /// </summary>
        private List<int> m_sortColumns = new List<int>();

        /// <summary>
        /// The show/hide button uses image 0 to show the examples and image 1 to hide them, the
        /// same mapping UpdateFiltersExample uses.
        /// </summary>
        internal void SetVisualStyle()
        {
            m_upBtn.ImageOptions.Image = PlantToolsResources.MoveUp_16x16;
            m_downBtn.ImageOptions.Image = PlantToolsResources.MoveDown_16x16;
            m_propertyUpBtn.ImageOptions.Image = PlantToolsResources.MoveUp_16x16;
            m_propertyDownBtn.ImageOptions.Image = PlantToolsResources.MoveDown_16x16;

            ImageList infoImageList = new ImageList();
            infoImageList.Images.Add(PlantToolsResources.ShowDetail_16x16);
            infoImageList.Images.Add(PlantToolsResources.HideDetail_16x16);
            m_showHideBtn.ImageList = infoImageList;
            m_showHideBtn.ImageIndex = m_filtersExampleVisible ? 1 : 0;
        }

        /// <summary>
        /// Reads the checkbox directly, so it reflects what the user ticked even before
        /// m_queryDef.IncludeRelatedProperties is changed.
        /// </summary>
        private bool IncludeRelatedProperties
        {
            get
            {
                return m_relatedPropertiesCheckBox.Checked;
            }
        }

        private static List<ProjectManager> CurrentProjectManagers
        {
            get
            {
                return Manager.Instance.CurrentProjectManagers;
            }
        }

        /// <summary>
        /// Sets every visible caption from the resource strings, so calling it again after a
        /// language change relabels the whole form.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.QryDefForm_Title;
            m_availableClassesLbl.Text = PlantToolsResources.QryDefForm_AvailableClassesLbl;
            m_includedClassesLbl.Text = PlantToolsResources.QryDefForm_IncludedClassesLbl;
            m_okBtn.Text = PlantToolsResources.OKBtn;
            m_cancelBtn.Text = PlantToolsResources.CancelBtn;

            this.m_drawingsRadioBtn.Text = PlantToolsResources.QryDefForm_Drawings;
            this.m_pidClassesRadioBtn.Text = PlantToolsResources.QryDefForm_PIDClasses;
            this.m_plant3DRadioBtn.Text = PlantToolsResources.QryDefForm_Plant3DClasses;
            this.m_revisionsRadioBtn.Text = PlantToolsResources.Revisions;
            this.m_relatedPropertiesCheckBox.Text = PlantToolsResources.QryDefForm_RelatedProperties;
            this.m_groupLineGroupsCheckBox.Text = PlantToolsResources.GroupPlgSlgMsg;
            this.m_lineGroupDelimiterLbl.Text = PlantToolsResources.SettingsForm_Delimiter;
            this.m_groupSymbolsCheckBox.Text = PlantToolsResources.GroupSymbolsMsg;
            this.m_symbolDelimiterLbl.Text = PlantToolsResources.SettingsForm_Delimiter;
            this.m_poCheckBox.Text = PlantToolsResources.QryDefForm_PO;
            this.m_ngnpoCheckBox.Text = PlantToolsResources.QryDefForm_NGNPO;
            this.m_gnpoCheckBox.Text = PlantToolsResources.QryDefForm_GNPO;

            this.m_optionsLbl.Text = PlantToolsResources.OptionsWithColon;

            this.m_operatorsDescription1Lbl.Text = PlantToolsResources.Filter_Operators1Description;
            this.m_operatorsDescription2Lbl.Text = PlantToolsResources.Filter_Operators2Description;
            this.m_examples1Lbl.Text = PlantToolsResources.Filter_Examples1;

            // The three listed early versions get the first set of filter examples; any other
            // version setting gets the second set.
            if (Manager.Instance.PRSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2009 ||
                Manager.Instance.PRSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2010 ||
                Manager.Instance.PRSettings.PlantDataSettings.AutoCADVersion == AutoCADVersion.AC2011)
            {
                this.m_examples2Lbl.Text = PlantToolsResources.Filter_Examples2_V1;
            }
            else
            {
                this.m_examples2Lbl.Text = PlantToolsResources.Filter_Examples2_V2;
            }

            this.m_helpLbl.Text = PlantToolsResources.Filter_Help;

            this.m_executeQueryBtn.Text = PlantToolsResources.QryDefForm_ExecuteQueryBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }

        /// <summary>
        /// Rebuilds the filter and sort summary text of the focused included class and redraws only
        /// that row.
        /// </summary>
        private void UpdateIncludedSelectedClass()
        {
            int rowHandle = m_includedClassesGridView.FocusedRowHandle;
            
            // A negative handle means no data row is focused, so there is nothing to update.
            if (rowHandle < 0)
            {
                return;
            }

            ClassListItem curSelectedClass = m_includedClassesGridView.GetRow(rowHandle) as ClassListItem;

            // Covers both a row that is not a ClassListItem and an item that has no query
            // definition item.
            if (curSelectedClass?.GetQueryDefItem() == null)
            {
                return;
            }

            string filters = null;
            
            // Table-source query types get their filter text from the revisions assembler; every
            // other type uses the class assembler.
            if (m_queryDef.QueryType.IsTableSource())
            {
                filters = AssembleRevisionsFilters(curSelectedClass.GetQueryDefItem());
            }
            else
            {
                filters = AssembleClassFilters(curSelectedClass.GetQueryDefItem());
            }

            string order = AssembleClassSortOrder(curSelectedClass.GetQueryDefItem());
            curSelectedClass.Filters = filters;
            curSelectedClass.Order = order;

            this.m_includedClassesGridView.RefreshRow(rowHandle);
        }

        /// <summary>
        /// Writes one edited properties-grid row back into its QueryDefinitionItem. The row's
        /// columns are read by position: 1 holds the caption, 2 the sort order text, 3 the property
        /// name and 4 the owning class name.
        /// </summary>
        private void UpdateProperty(int rowHandle)
        {
            string curSelectedClass = GetSelectedClassName();
            DataRow dataRow = this.m_propertiesGridView.GetDataRow(rowHandle);

            string targetClassName = dataRow[4] as string;

            QueryDefinitionItem queryDefItem = null;

            // A property of the selected class itself is found by its name alone, while a property
            // that belongs to another class is looked up through the selected class and that class
            // name.
            if (curSelectedClass == targetClassName)
            {
                queryDefItem = GetQueryDefinitionItem(targetClassName);
            }
            else
            {
                queryDefItem = GetQueryDefinitionItem(curSelectedClass, targetClassName);
            }

            if (queryDefItem == null)
            {
                return;
            }                  

            string propertyName = dataRow[3] as string;

            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            string propertyCaption = dataRow[1] as string;

            // Stays None when the sort cell is DBNull or empty; otherwise the text is parsed into
            // the enum by its type converter.
            SortOrderType sortOrder = SortOrderType.None;

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(SortOrderType));

            object valueSort = dataRow[2];

            if (valueSort != DBNull.Value)
            {
                string propertySortOrder = valueSort as string;

                if (!string.IsNullOrEmpty(propertySortOrder))
                {
                    sortOrder = (SortOrderType)converter.ConvertFromString(propertySortOrder);
                }
            }

            // With related properties included, sort indexes are tracked per property; without
            // them every column is saved with -1, meaning no sort position.
            if (this.IncludeRelatedProperties)
            {
                // A property that had no sort index and now has an order gets m_sortIndex; any
                // other property keeps its current index, even when its order changes.
                if (queryDefItem.GetSortIndex(propertyName) == -1 && sortOrder != SortOrderType.None)
                {
                    queryDefItem.SetColumnInfo(propertyName, propertyCaption, sortOrder, m_sortIndex);
                }
                else
                {
                    queryDefItem.SetColumnInfo(propertyName, propertyCaption, sortOrder, queryDefItem.GetSortIndex(propertyName));
                }
            }
            else
            {
                queryDefItem.SetColumnInfo(propertyName, propertyCaption, sortOrder, -1);
            }

            // Refreshes the focused included class so its summary shows the column change.
            UpdateIncludedSelectedClass();
        }

        /// <summary>
        /// Takes one row out of the sort sequence and closes the gap. The row's index becomes -1,
        /// and every tracked row whose index is at least the removed one moves down by one. For
        /// example, indexes 0, 1 and 2 with 1 removed become 0, -1 and 1.
        /// </summary>
        private void RecalculateSortIndexes(int rowHandle)
        {
            string curSelectedClass = GetSelectedClassName();
            DataRow dataRow = this.m_propertiesGridView.GetDataRow(rowHandle);

            string targetClassName = dataRow[4] as string;

            QueryDefinitionItem queryDefItem;

            if (curSelectedClass == targetClassName)
            {
                queryDefItem = GetQueryDefinitionItem(targetClassName);
            }
            else
            {
                queryDefItem = GetQueryDefinitionItem(curSelectedClass, targetClassName);
            }

            if (queryDefItem == null)
            {
                return;
            }

            string propertyName = dataRow[3] as string;

            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            // Read before it is cleared, because the loop below compares the other rows against
            // it.
            int rowSortIndex = queryDefItem.GetSortIndex(propertyName);
            queryDefItem.SetSortIndex(propertyName, -1);

            foreach (int rowSortHandle in m_sortColumns)
            {
                dataRow = this.m_propertiesGridView.GetDataRow(rowSortHandle);

                targetClassName = dataRow[4] as string;

                if (curSelectedClass == targetClassName)
                {
                    queryDefItem = GetQueryDefinitionItem(targetClassName);
                }
                else
                {
                    queryDefItem = GetQueryDefinitionItem(curSelectedClass, targetClassName);
                }

                if (queryDefItem == null)
                {
                    continue;
                }

                propertyName = dataRow[3] as string;

                if (string.IsNullOrEmpty(propertyName))
                {
                    continue;
                }

                int queryDefItemSortIndex = queryDefItem.GetSortIndex(propertyName);

                // Rows sorted before the removed one keep their index; the removed row itself now
                // holds -1, which is smaller than any non-negative removed index, so it is skipped
                // here.
                if (queryDefItemSortIndex < rowSortIndex)
                {
                    continue;
                }

                queryDefItem.SetSortIndex(propertyName, queryDefItemSortIndex-1);
            }
        }

        /// <summary>
        /// Puts the sort indexes of the tracked rows into the same order as their grid row handles
        /// by swapping pairs that are out of order. For example, handles 3 and 7 with indexes 1 and
        /// 0 are swapped to 0 and 1. Each pair is visited in both orders, and the two branches
        /// apply the same rule from either side.
        /// </summary>
        private void RecalculateSortIndexes()
        {
            for (int n = 0; n < m_sortColumns.Count; n++)
            {
                for (int z = 0; z < m_sortColumns.Count; z++)
                {
                    if (n != z)
                    {
                        // The selected class is read again for every pair, but it does not change
                        // inside the loops.
                        string curSelectedClass = GetSelectedClassName();
                       
                        DataRow dataRow1 = this.m_propertiesGridView.GetDataRow(m_sortColumns[n]);
                        DataRow dataRow2 = this.m_propertiesGridView.GetDataRow(m_sortColumns[z]);

                        string targetClassName1 = dataRow1[4] as string;
                        string targetClassName2 = dataRow2[4] as string;

                        QueryDefinitionItem queryDefItem1 = null;
                        QueryDefinitionItem queryDefItem2 = null;

                        if (curSelectedClass == targetClassName1)
                        {
                            queryDefItem1 = GetQueryDefinitionItem(targetClassName1);
                        }
                        else
                        {
                            queryDefItem1 = GetQueryDefinitionItem(curSelectedClass, targetClassName1);
                        }

                        if (queryDefItem1 == null)
                        {
                            continue;
                        }

                        if (curSelectedClass == targetClassName2)
                        {
                            queryDefItem2 = GetQueryDefinitionItem(targetClassName2);
                        }
                        else
                        {
                            queryDefItem2 = GetQueryDefinitionItem(curSelectedClass, targetClassName2);
                        }

                        if (queryDefItem2 == null)
                        {
                            continue;
                        }

                        string propertyName1 = dataRow1[3] as string;

                        if (string.IsNullOrEmpty(propertyName1))
                        {
                            // An empty property name ends the whole recalculation, not just this
                            // pair; a missing definition item only skips the pair.
                            return;
                        }

                        string propertyName2 = dataRow2[3] as string;

                        if (string.IsNullOrEmpty(propertyName2))
                        {
                            return;
                        }

                        int property1SortNum = queryDefItem1.GetSortIndex(propertyName1);
                        int property2SortNum = queryDefItem2.GetSortIndex(propertyName2);

                        if (m_sortColumns[n] < m_sortColumns[z])
                        {
                            if (property1SortNum > property2SortNum)
                            {
                                queryDefItem1.SetSortIndex(propertyName1, property2SortNum);
                                queryDefItem2.SetSortIndex(propertyName2, property1SortNum);
                            }
                        }
                        else
                        {
                            if (property1SortNum < property2SortNum)
                            {
                                queryDefItem1.SetSortIndex(propertyName1, property2SortNum);
                                queryDefItem2.SetSortIndex(propertyName2, property1SortNum);
                            }
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Toggles the examples panel by resizing the form by the panel's height, so the rest of
        /// the layout keeps its size. The flag is expected to have changed since the last call,
        /// otherwise the form would grow or shrink twice.
        /// </summary>
        private void UpdateFiltersExample()
        {
            // Read before the panel is hidden or shown, so the same height is added or removed.
            int height = this.m_filterExamplesTableLayoutPanel.Height;

            this.m_showHideBtn.ImageIndex = m_filtersExampleVisible ? 1 : 0;
            this.m_showHideBtn.Text = m_filtersExampleVisible ? PlantToolsResources.Filter_HideFilterExamplesBtn : PlantToolsResources.Filter_ShowFilterExamplesBtn;

            // Layout is suspended so the resize and visibility change are applied together in one
            // layout pass.
            this.m_mainDBufferedTableLayoutPanel.SuspendLayout();
            this.Size = m_filtersExampleVisible ? new Size(this.Width, this.Height + height) : new Size(this.Width, this.Height - height);
            this.m_filterExamplesTableLayoutPanel.Visible = m_filtersExampleVisible;
            this.m_mainDBufferedTableLayoutPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Replaces the tree with one root per given class definition, adding derived classes below
        /// each root, then explores and expands every root.
        /// </summary>
        private void DisplayClassDefinitions(List<IClassDefinition> rootClasses)
        {            
            this.m_classDefinitionsTreeList.ClearNodes();

            List<TreeListNode> nodes = this.CreateNodesWithDerivedClasses(rootClasses, null);
            
            foreach (TreeListNode rootNode in nodes)
            {
                this.ExploreNode(rootNode);
                rootNode.Expand();
            }
        }

        /// <summary>
        /// Fills the tree with one drawings class definition from the database of each current
        /// project manager, added as root nodes because the parent passed is null.
        /// </summary>
        private void DisplayDrawingsClassDefinition()
        {
            this.m_classDefinitionsTreeList.Nodes.Clear();      

            List<IClassDefinition> rootClasses = new List<IClassDefinition>();

            foreach (var curPM in CurrentProjectManagers)
            {
                rootClasses.Add(curPM.PidDatabase.GetDrawingsClassDefinition());
            }

            this.CreateClassTreeNode(rootClasses, null);
        }

        /// <summary>
        /// Refreshes every part of the form from m_queryDef; the add, remove and sort button states
        /// are updated after both class lists are rebuilt.
        /// </summary>
        private void UpdateCurrentQueryFields()
        {
            this.UpdateQueryType();
            this.UpdateObjectType();
            this.UpdateAvailableClasses();
            this.UpdateIncludedClassesList();
            this.UpdateAddBtnState();
            this.UpdateRemoveBtnState();
            this.UpdateSortBtnState();
        }

        /// <summary>
        /// Disabled when there is no definition or the definition reports itself as not valid.
        /// </summary>
        private void UpdateExecuteQueryBtnState()
        {
            this.m_executeQueryBtn.Enabled = this.m_queryDef == null ? false : this.m_queryDef.IsValid();
        }

        /// <summary>
        /// Sets the radio buttons and options from the query type. The related-property, grouping
        /// and object-type options are enabled only for P&amp;ID class queries, and for any other
        /// type the related-property and grouping boxes are shown unchecked.
        /// </summary>
        private void UpdateQueryType()
        {
            this.m_pidClassesRadioBtn.Enabled = true;
            this.m_drawingsRadioBtn.Enabled = true;
            // The revisions choice is available only when revision definitions are enabled in the
            // shared settings.
            this.m_revisionsRadioBtn.Enabled = Manager.Instance.PRSharedSettings.RevisionDefinitionEnabled;

            this.m_pidClassesRadioBtn.Checked = m_queryDef.QueryType == QueryType.PIDClasses;
            this.m_drawingsRadioBtn.Checked = m_queryDef.QueryType == QueryType.Drawings;
            this.m_plant3DRadioBtn.Checked = m_queryDef.QueryType == QueryType.Plant3DClasses;
            this.m_revisionsRadioBtn.Checked = m_queryDef.QueryType == QueryType.Revisions;

            this.m_relatedPropertiesCheckBox.Enabled = m_queryDef.QueryType == QueryType.PIDClasses;
            this.m_relatedPropertiesCheckBox.Checked = m_queryDef.QueryType == QueryType.PIDClasses ? m_queryDef.IncludeRelatedProperties : false;

            this.m_groupLineGroupsCheckBox.Enabled = m_queryDef.QueryType == QueryType.PIDClasses;
            this.m_groupLineGroupsCheckBox.Checked = m_queryDef.QueryType == QueryType.PIDClasses ? m_queryDef.GroupLineGroups : false;
            // An empty or missing delimiter is shown as a comma followed by a space.
            this.m_lineGroupDelimiterTextBox.Text = string.IsNullOrEmpty(m_queryDef.LineGroupDrawingNumberDelimiter) ? ", " : m_queryDef.LineGroupDrawingNumberDelimiter;

            this.m_groupSymbolsCheckBox.Enabled = m_queryDef.QueryType == QueryType.PIDClasses;
            this.m_groupSymbolsCheckBox.Checked = m_queryDef.QueryType == QueryType.PIDClasses ? m_queryDef.GroupSymbols : false;
            this.m_symbolDelimiterTextBox.Text = string.IsNullOrEmpty(m_queryDef.SymbolDrawingNumberDelimiter) ? ", " : m_queryDef.SymbolDrawingNumberDelimiter;

            this.UpdateGroupRowsDelimiterState();

            this.m_poCheckBox.Enabled = m_queryDef.QueryType == QueryType.PIDClasses;
            this.m_ngnpoCheckBox.Enabled = m_queryDef.QueryType == QueryType.PIDClasses;
            this.m_gnpoCheckBox.Enabled = m_queryDef.QueryType == QueryType.PIDClasses;
        }

        /// <summary>
        /// A delimiter label and its box are usable only while their grouping checkbox is both
        /// enabled and checked.
        /// </summary>
        private void UpdateGroupRowsDelimiterState()
        {
            bool isEnabled = (this.m_groupLineGroupsCheckBox.Enabled && this.m_groupLineGroupsCheckBox.Checked);
            this.m_lineGroupDelimiterLbl.Enabled = isEnabled;
            this.m_lineGroupDelimiterTextBox.Enabled = isEnabled;

            isEnabled = (this.m_groupSymbolsCheckBox.Enabled && this.m_groupSymbolsCheckBox.Checked);
            this.m_symbolDelimiterLbl.Enabled = isEnabled;
            this.m_symbolDelimiterTextBox.Enabled = isEnabled;
        }

        /// <summary>
        /// The delimiter state is refreshed even during construction so the boxes match the loaded
        /// value; only the write to m_queryDef is skipped.
        /// </summary>
        private void OnGroupLineGroupsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateGroupRowsDelimiterState();

            if (this.m_initializing)
            {
                return;
            }

            m_queryDef.GroupLineGroups = this.m_groupLineGroupsCheckBox.Checked;
        }

        private void OnGroupSymbolsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateGroupRowsDelimiterState();

            if (this.m_initializing)
            {
                return;
            }

            m_queryDef.GroupSymbols = this.m_groupSymbolsCheckBox.Checked;
        }

        /// <summary>
        /// Copies the three object-type flags from the definition; their enabled state is set
        /// separately in UpdateQueryType.
        /// </summary>
        private void UpdateObjectType()
        {
            this.m_poCheckBox.Checked = m_queryDef.IncludePlacedObjects;
            this.m_ngnpoCheckBox.Checked = m_queryDef.IncludeNonGraphicalNotPlacedObjects;
            this.m_gnpoCheckBox.Checked = m_queryDef.IncludeGraphicalNotPlacedObjects;
        }

        /// <summary>
        /// Chooses the tree contents by query type. Class queries list one hierarchy root per
        /// current project manager, while drawings and revisions show a fixed definition in a
        /// disabled tree.
        /// </summary>
        private void UpdateAvailableClasses()
        {
            List<IClassDefinition> classes = new List<IClassDefinition>();

            switch (m_queryDef.QueryType)
            {
                
                case QueryType.PIDClasses:
                {
                    this.m_classDefinitionsTreeList.Enabled = true;

                    foreach (var curPM in CurrentProjectManagers)
                    {
                        classes.Add(curPM.GetPIDClassDefsHierarchy());
                    }

                    this.DisplayClassDefinitions(classes);

                    break;
                }
                // The tree is disabled because a drawings query offers no class choice.
                case QueryType.Drawings:
                {
                    this.m_classDefinitionsTreeList.Enabled = false;

                    this.DisplayDrawingsClassDefinition();
                    break;
                }
                case QueryType.Plant3DClasses:
                {
                    this.m_classDefinitionsTreeList.Enabled = true;

                    foreach (var curPM in CurrentProjectManagers)
                    {
                        classes.Add(curPM.GetPipingClassDefsHierarchy());
                    }

                    this.DisplayClassDefinitions(classes);
                    break;
                }
                // Same as drawings: the revisions definition is shown but cannot be browsed.
                case QueryType.Revisions:
                    {
                        this.m_classDefinitionsTreeList.Enabled = false;

                        this.DisplayRevisionsClassDefinition();

                        break;
                    }
            }
        }
    }
}
