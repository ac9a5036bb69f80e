/*
 * Keeps the query-definition dialog's controls in step with the m_queryDef object. It rebuilds the
 * included-classes grid, sets the enabled state of the add, remove, sort and execute buttons, and
 * builds a properties DataTable for the focused class. That table has five columns in a fixed
 * order: displayed field, filter, sort order, hidden column name and hidden owning class name.
 * m_sortIndex and m_sortColumns are shared sort state: PreparePropertiesDataTable resets them,
 * AddPropertiesForClass fills them, RearrangeSortColumns reorders the sorted rows by them, and
 * AssembleClassSortOrder reads them to build the sort text. A query-type change goes through
 * HandleQueryTypeChanged, which updates m_queryDef first and then refreshes the class list and the
 * property grid.
 */
using ColumnInfo = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.ColumnInfo;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using AxaResources = FenroNor.PlantToolResources;
using static log4net.Appender.RollingFileAppender;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantToolsCommon.Sort;
using IO = System.IO;
using FenroNor.PlantReporterCommon;
using FenroNor.PlantToolsCommon;
using System.Runtime.CompilerServices;

namespace FenroNor.PlantReporter
{
    // Summary:
    //     Dialog for specifying the class definitions and properties to be included
    //     in the query.
    public partial class QueryDefinitionForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Rebuilds the included-classes grid with one ClassListItem per m_queryDef item, then
        /// restores the previously focused row, clamped to the new last row. For example, row 4
        /// focused with 3 remaining items gives focus to row 2. A null Items list yields an empty
        /// grid with no focus set.
        /// </summary>
        private void UpdateIncludedClassesList()
        {
            // Remember selected row
            int row = m_includedClassesGridView.FocusedRowHandle;

            // A fresh BindingList replaces the data source, so the grid's own focus does not
            // survive the rebind; that is why the row is captured first.
            var items = new BindingList<ClassListItem>();
            List<QueryDefinitionItem> qryDefItems = m_queryDef.Items;
            if (qryDefItems != null)
            {
                foreach (QueryDefinitionItem qryDefItem in qryDefItems)
                {
                    ClassListItem item = CreateGridItem(qryDefItem);
                    items.Add(item);
                }
            }

            m_includedClassesGrid.DataSource = items;
            m_includedClassesGrid.Enabled = true;
            if (items.Count > 0)
            {
                // Clamping keeps the focus handle valid after items were removed.
                if (row >= items.Count)
                {
                    row = items.Count - 1;
                }

                m_includedClassesGridView.FocusedRowHandle = row;
            }
            UpdateExecuteQueryBtnState();
        }

        /// <summary>
        /// Decides whether the focused class in the class tree may be added, based on the query
        /// type, on whether the class is already in the query, and on whether its related base
        /// class is already included.
        /// </summary>
        private void UpdateAddBtnState()
        {
            // Adding classes is not allowed when the query type is Drawings, where the only
            // included class is Drawings, or when the query type is a table source
            if (m_queryDef.QueryType == QueryType.Drawings ||
                m_queryDef.QueryType.IsTableSource())
            {
                m_addBtn.Enabled = false;
                return;
            }

            // Add trigger enabled if focus class is present and if not already added

            TreeListNode treeListNode = m_classDefinitionsTreeList.FocusedNode;
            if (treeListNode != null)
            {
                // Nodes whose Tag is not a List<IClassDefinition> return early and leave the
                // button in its previous state.
                List<IClassDefinition> clsDefCol = treeListNode.Tag as List<IClassDefinition>;
                if (clsDefCol == null)
                {
                    return;
                }

                string className = null;
                // The loop keeps the name of the last non-null definition in the list; if every
                // entry is null, className stays null and is passed on as is.
                foreach (IClassDefinition clsDef in clsDefCol)
                {
                    if (clsDef != null)
                    {
                        className = clsDef.Name;        
                    }
                }

                bool clsAdded = m_queryDef.IsClassAdded(className);
                if (clsAdded)
                {
                    m_addBtn.Enabled = false;
                    return;
                }


                // The class is also blocked when any included item already holds the related base
                // class that GetRelatedBaseClass maps it to. That class name is the same for every
                // item, so it is computed once per item.
                foreach (QueryDefinitionItem qdItem in m_queryDef.Items)
                {
                    clsAdded = qdItem.IsClassAdded(GetRelatedBaseClass(className));
                    if (clsAdded) break;
                }
                   
                m_addBtn.Enabled = !clsAdded;
                return;
            }

            // With no focused tree node, nothing can be added.
            m_addBtn.Enabled = false;
        }

        private void UpdateRemoveBtnState()
        {
            // Class removal is only allowed if a class is in the IncludedClassesGridView and
            // the QueryType is not Drawings since the only included class include Drawings
            // and if the query type is a table source, the only table is always included.
            m_removeBtn.Enabled = (
                m_queryDef != null &&
                m_includedClassesGridView.FocusedRowHandle >= 0 &&
                m_queryDef.QueryType != QueryType.Drawings &&
                !m_queryDef.QueryType.IsTableSource());
        }

        /// <summary>
        /// Enables Up unless the first row is focused and Down unless the last is. For example,
        /// with 3 rows and row 2 focused, Up is on and Down is off. Both are off with no rows or no
        /// focus.
        /// </summary>
        private void UpdateSortBtnState()
        {
            int currRow = m_includedClassesGridView.FocusedRowHandle;

            if (m_includedClassesGridView.DataRowCount > 0 && currRow >= 0)
            {
                m_upBtn.Enabled = currRow > 0;
                m_downBtn.Enabled = currRow < m_includedClassesGridView.DataRowCount - 1;
            }
            else
            {
                m_upBtn.Enabled = false;
                m_downBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Binds the properties grid to a freshly built table for the focused included class. The
        /// item itself goes into the view's Tag so later handlers know which query item the rows
        /// belong to. With no focus or no query item, the grid and Tag are cleared.
        /// </summary>
        private void UpdatePropertyGrid()
        {
            int currRow = m_includedClassesGridView.FocusedRowHandle;
            if (currRow < 0)
            {
                // Reset the property grid ui
                m_propertiesGridControl.DataSource = null;
                m_propertiesGridView.Tag = null;
                return;
            }

            ClassListItem classListItem = m_includedClassesGridView.GetRow(currRow) as ClassListItem;
            if (classListItem?.GetQueryDefItem() == null)
            {
                // Reset the property grid ui
                m_propertiesGridControl.DataSource = null;
                m_propertiesGridView.Tag = null;
                return;
            }

            // Update the property grid
            DataTable dt = PreparePropertiesDataTable(classListItem.GetQueryDefItem());
            m_propertiesGridControl.DataSource = dt;
            m_propertiesGridView.Tag = classListItem.GetQueryDefItem();

            // dt is null when no class definition was found; columns 3 and 4 are the "Name" and
            // "Class" columns that PreparePropertiesDataTable adds last.
            if (dt != null && m_propertiesGridView.Columns.Count > 3)
            {
                // The Name column holds the property name used for the handling of the
                // currently selected row in the grid. It is hidden from the user.
                m_propertiesGridView.Columns[3].Visible = false;

                // The Class column holds the name of the class the property belongs to.
                // It is hidden from the user.
                m_propertiesGridView.Columns[4].Visible = false;
            }
        }

        /// <summary>
        /// Same rule as UpdateSortBtnState, applied to the properties grid and using its RowCount.
        /// </summary>
        private void UpdatePropertyUpDownBtnState()
        {
            int currRow = m_propertiesGridView.FocusedRowHandle;

            if (currRow >= 0)
            {
                m_propertyUpBtn.Enabled = currRow > 0;
                m_propertyDownBtn.Enabled = currRow < m_propertiesGridView.RowCount - 1;
            }
            else
            {
                m_propertyUpBtn.Enabled = false;
                m_propertyDownBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Radio buttons are checked in a fixed order, and Revisions is returned whenever none of
        /// the first three is checked.
        /// </summary>
        private QueryType GetSelectedQueryType()
        {
            if (m_pidClassesRadioBtn.Checked)
            {
                return QueryType.PIDClasses;
            }

            if (m_plant3DRadioBtn.Checked)
            {
                return QueryType.Plant3DClasses;
            }

            if (m_drawingsRadioBtn.Checked)
            {
                return QueryType.Drawings;
            }

            return QueryType.Revisions;
        }

        /// <summary>
        /// Applies a new query type to m_queryDef and resets the dependent options. It does nothing
        /// while m_initializing is set or when the type is unchanged, so repeated events cause no
        /// rework.
        /// </summary>
        private void HandleQueryTypeChanged()
        {
            if (m_initializing) return;

            var queryType = GetSelectedQueryType();

            if (m_queryDef.QueryType != queryType)
            {
                // Update the query definition object
                m_queryDef.QueryType = queryType;
                // Available classes are refreshed before any class is added for the new type.
                UpdateAvailableClasses();
                // In case of a drawing-based query, the only class that can be included
                // in the query is the DRAWING class. The DRAWING class definition is
                // automatically added to the query definition for ease for the user. 
                // The user cannot remove it or add anything else.
                if (m_queryDef.QueryType == QueryType.Drawings)
                {
                    IClassDefinition qryClassDef = GetDrawingsClassDefinition();
                    m_queryDef.AddClassDefinition(qryClassDef.Name);
                }
                else if (m_queryDef.QueryType == QueryType.Plant3DClasses)
                {
                    // Plant 3D queries always start with only placed objects selected.
                    m_poCheckBox.Checked = true;
                    m_ngnpoCheckBox.Checked = false;
                    m_gnpoCheckBox.Checked = false;
                }
                else if (m_queryDef.QueryType == QueryType.Revisions)
                {
                    m_queryDef.AddClassDefinition(AxaResources.Resources.PlantToolsResources.RevisionInformation);
                }

                // Related-properties and grouping options only apply to P&ID queries. For P&ID
                // their checked state is restored from m_queryDef; for other types they are
                // cleared in the UI only. ValidateCurrentSettings later stores grouping as Enabled
                // && Checked.
                m_relatedPropertiesCheckBox.Enabled = queryType == QueryType.PIDClasses;
                m_relatedPropertiesCheckBox.Checked = queryType == QueryType.PIDClasses && m_queryDef.IncludeRelatedProperties;
                m_groupLineGroupsCheckBox.Enabled = queryType == QueryType.PIDClasses;
                m_groupLineGroupsCheckBox.Checked = queryType == QueryType.PIDClasses && m_queryDef.GroupLineGroups;
                m_groupSymbolsCheckBox.Enabled = queryType == QueryType.PIDClasses;
                m_groupSymbolsCheckBox.Checked = queryType == QueryType.PIDClasses && m_queryDef.GroupSymbols;
                UpdateGroupRowsDelimiterState();

                // The object-type choice is only editable for P&ID queries.
                m_poCheckBox.Enabled = queryType == QueryType.PIDClasses;
                m_ngnpoCheckBox.Enabled = queryType == QueryType.PIDClasses;
                m_gnpoCheckBox.Enabled = queryType == QueryType.PIDClasses;

                // The class list and property grid are refreshed last so they show the classes
                // added above.
                UpdateIncludedClassesList();
                UpdatePropertyGrid();
            }
        }

        /// <summary>
        /// Copies the three object-type checkboxes into m_queryDef, except while the form is
        /// initializing.
        /// </summary>
        private void HandleObjectTypeChanged()
        {
            if (m_initializing) return;

            m_queryDef.IncludePlacedObjects = m_poCheckBox.Checked;
            m_queryDef.IncludeNonGraphicalNotPlacedObjects = m_ngnpoCheckBox.Checked;
            m_queryDef.IncludeGraphicalNotPlacedObjects = m_gnpoCheckBox.Checked;

            UpdateExecuteQueryBtnState();
        }

        /// <summary>
        /// Builds the properties table for one query item. It returns null for a null item or when
        /// the class rows cannot be produced; otherwise it adds the item's own properties and, when
        /// related properties are on, those of its predefined related classes.
        /// </summary>
        private DataTable PreparePropertiesDataTable(QueryDefinitionItem qryDefItem)
        {
            if (qryDefItem == null)
            {
                return null;
            }

            var dt = new DataTable();
            // Column order is relied on by index everywhere: 0 field, 1 filter, 2 sort order, 3
            // column name, 4 owning class name.
            dt.Columns.Add(AxaResources.Resources.PlantToolsResources.Column_Field);
            dt.Columns.Add(AxaResources.Resources.PlantToolsResources.Column_Filter);
            dt.Columns.Add(AxaResources.Resources.PlantToolsResources.Column_SortOrder);
            dt.Columns.Add("Name");
            dt.Columns.Add("Class");
            // Only the displayed field name is locked at the table level; editability of the other
            // columns is set on the grid view.
            dt.Columns[0].ReadOnly = true;

            // The shared sort state is reset before rows are added, so the first sort index
            // assigned in AddPropertiesForClass is 0 and m_sortColumns holds positions in this
            // table only.
            m_sortIndex = -1;
            m_sortColumns.Clear();
            bool success;
            // GetClassDefinition returns null for Revisions, so that query type needs its own
            // path.
            if (m_queryDef.QueryType != QueryType.Revisions) success = AddPropertiesForClass(dt, qryDefItem);
            else success = AddPropertiesForRevisions(dt, qryDefItem);
            if (!success)
            {
                return null;
            }

            // With related properties off, the item's related classes and definition file are
            // dropped, and the table is returned without reordering sort rows.
            if (!IncludeRelatedProperties)
            {
                qryDefItem.RemoveAllRelatedClasses();
                qryDefItem.QueryDefinitionFile = null;
                return dt;
            }

            // A null list means no related classes apply to this class; the table is returned
            // without RearrangeSortColumns.
            List<string> relatedClasses = GetRelatedClassesFromPredefinedQueryFiles(qryDefItem.ClassName);
            if (relatedClasses == null)
            {
                return dt;
            }
           
            qryDefItem.QueryDefinitionFile = GetQueryDefinitionFile(qryDefItem.ClassName);

            foreach (string className in relatedClasses)
            {
                // An already registered related class goes through the item overload, so its
                // stored filters and sorts reappear. A new related class gets all its properties
                // blank and is then registered on the item.
                if (qryDefItem.IsClassAdded(className))
                {
                    AddPropertiesForClass(dt, qryDefItem[className]);
                }
                else
                {
                    AddPropertiesForClass(dt, className);
                    qryDefItem.AddRelatedClassDefinition(className);
                }
            }
            // Sorted rows are only moved into sort-index order when related classes were
            // processed.
            RearrangeSortColumns(dt);
            return dt;
        }

        //The following method is a workaround for how valid m_sortColumns are calculated
        public void RearrangeSortColumns(DataTable dt)
        {
            // idxs and dRs are parallel lists: each entry pairs a row's sort index with a copy of
            // that row.
            List<int> idxs = new List<int>();
            List<DataRow> dRs = new List<DataRow>();

            // m_sortColumns holds table positions of rows with a sort order; the hidden columns 4
            // and 3 give the owning class and column name.
            foreach (int i in m_sortColumns)
            {
                string className = dt.Rows[i][4].ToString();
                string shortName = dt.Rows[i][3].ToString();
                string qdItemName = GetSelectedClassName();
                QueryDefinitionItem qdItem;
                // A row owned by the selected class is looked up directly; any other row belongs
                // to one of that class's related items.
                if(qdItemName==className)
                    qdItem = GetQueryDefinitionItem(qdItemName);
                else
                    qdItem = GetQueryDefinitionItem(qdItemName, className);

                if (qdItem != null)
                {
                    int idx = qdItem.GetSortIndex(shortName);
                    // Copies are taken because the original rows are removed below.
                    DataRow dr = dt.NewRow();
                    dr[0] = dt.Rows[i][0];
                    dr[1] = dt.Rows[i][1];
                    dr[2] = dt.Rows[i][2];
                    dr[3] = dt.Rows[i][3];
                    dr[4] = dt.Rows[i][4];

                    // An index past the end of the list is appended; otherwise the row is inserted
                    // at position idx. For example, idx 2 then idx 0 gives idxs [0, 2].
                    if (idxs.Count == 0 || idx > idxs.Count)
                    {
                        idxs.Add(idx);
                        dRs.Add(dr);
                    }
                    else
                    {
                        idxs.Insert(idx, idx);
                        dRs.Insert(idx, dr);
                    }
                }

            }

            // Removal relies on m_sortColumns being ascending: each removal shifts later rows up
            // by one, and k offsets that. For example, positions 2 and 5 remove RowAt(2), then
            // RowAt(4).
            int k = 0;
            foreach (int i in m_sortColumns)
            {
                dt.Rows.RemoveAt(i-k);
                k++;
            }

            // From here on, m_sortColumns holds the sort indexes used as table positions, which
            // AssembleClassSortOrder then walks in order.
            m_sortColumns = idxs;
            int p = 0;
            foreach (int i in idxs)
            {
                // dRs[p] is the row at the same list position as sort index i. The
                // reinserted row is then placed at table position i, so the sort rows come back
                // ordered by their sort index.
                dt.Rows.InsertAt(dRs[p++], i);
            }
        }

        /// <summary>
        /// Only the filter column is editable; with fewer than three columns, for example when no
        /// table is bound, nothing is configured.
        /// </summary>
        private void ConfigurePropertyGridColumns()
        {
            if (m_propertiesGridView.Columns.Count < 3) return;
    
            m_propertiesGridView.Columns[0].OptionsColumn.AllowEdit = false;
            m_propertiesGridView.Columns[1].OptionsColumn.AllowEdit = true;
            m_propertiesGridView.Columns[2].OptionsColumn.AllowEdit = false;
        }

        /// <summary>
        /// Revisions queries have no class definition here, and any type other than the three
        /// listed falls back to the P&amp;ID lookup.
        /// </summary>
        private IClassDefinition GetClassDefinition(string className)
        {
            switch (m_queryDef.QueryType)
            {
                case QueryType.PIDClasses:
                    return GetPidClassDefinition(className);
                case QueryType.Plant3DClasses:
                    return GetPipingClassDefinition(className);
                case QueryType.Revisions:
                    return null;
                default:
                    return GetPidClassDefinition(className);
            }
        }

        /// <summary>
        /// Adds rows for one item in two passes and returns false when the class is unknown. First
        /// come the stored columns that have a filter, sort order or sort index; then every other
        /// property of the class, blank and unsorted.
        /// </summary>
        private bool AddPropertiesForClass(DataTable propertiesDataTable, QueryDefinitionItem qryDefItem)
        {
            IClassDefinition classDef = GetClassDefinition(qryDefItem.ClassName);
            if (classDef == null)
            {
                return false;
            }

            var addedClassFields = new List<string>();

            ReadOnlyCollection<IClassPropertyDefinition> properties = classDef.AllProperties;

            TypeConverter sortOrderTypeConverter = TypeDescriptor.GetConverter(SortOrderType.None);

            //Initially add all fields that have a filter or sort setting, also keep track
            //of a temporary sorting order

            foreach (ColumnInfo colInfo in qryDefItem.ColumnInfos)
            {
                //Only fields with a filter or sort setting are added first.
                int index = colInfo.ColumnName.LastIndexOf(".");
                // Any prefix up to the last dot is stripped before the lookup, so "Pump.Tag"
                // becomes "Tag"; a name starting with a dot is kept whole.
                string colName = index > 0 ? colInfo.ColumnName.Substring(index + 1) : colInfo.ColumnName;
                IClassPropertyDefinition propDef = classDef.GetProperty(colName);
                // Stored columns that the class no longer defines are skipped.
                if (propDef == null) continue;
                if (String.IsNullOrEmpty(colInfo.Filter) && colInfo.SortOrder == SortOrderType.None && colInfo.SortIndex == -1)
                    continue;

                DataRow dr = propertiesDataTable.NewRow();
                dr[0] = classDef.LocalizedDisplayName + "." + propDef.LocalizedDisplayName;
                dr[1] = colInfo.Filter;
                dr[2] = sortOrderTypeConverter.ConvertToString(colInfo.SortOrder);
                dr[3] = colInfo.ColumnName;
                dr[4] = qryDefItem.ClassName;
                // Without related properties, sort indexes are cleared; with them, an unset index
                // gets the next number after m_sortIndex.
                if (!IncludeRelatedProperties)
                {
                    colInfo.SortIndex = -1;
                }
                else if (colInfo.SortIndex == -1)
                {
                    colInfo.SortIndex = ++m_sortIndex;
                }

                // m_sortIndex tracks the highest index seen, so later assignments continue past
                // stored ones. For example, a stored index 3 lifts m_sortIndex from 0 to 3, and
                // the next unset column gets 4.
                if (colInfo.SortIndex != -1)
                {
                    if (m_sortIndex < colInfo.SortIndex)
                        m_sortIndex = colInfo.SortIndex;
                }

                // Rows.Count before Add is the position this row will take; the list is kept
                // sorted for the removal arithmetic in RearrangeSortColumns.
                if (colInfo.SortOrder != SortOrderType.None)
                {
                    m_sortColumns.Add(propertiesDataTable.Rows.Count);
                    m_sortColumns.Sort();
                }

                propertiesDataTable.Rows.Add(dr);
                // Recorded names let the second pass skip properties already listed.
                addedClassFields.Add(colInfo.ColumnName);

            }

            // The second pass runs only when some properties are still missing from the first
            // pass.
            if (addedClassFields.Count < properties.Count)
            {
                foreach (IClassPropertyDefinition prop in properties)
                {
                    if (addedClassFields.Contains(prop.Name)) continue;

                    DataRow dr = propertiesDataTable.NewRow();
                    dr[0] = classDef.LocalizedDisplayName + "_" + prop.LocalizedDisplayName;
                    dr[1] = "";
                    dr[2] = sortOrderTypeConverter.ConvertToString(SortOrder.None);
                    dr[3] = prop.Name;
                    dr[4] = qryDefItem.ClassName;
                    propertiesDataTable.Rows.Add(dr);

                    addedClassFields.Add(prop.Name);
                }
            }

            return true;
        }

        /// <summary>
        /// Adds every property of a class as a blank, unsorted row owned by className; unknown
        /// classes add nothing.
        /// </summary>
        private void AddPropertiesForClass(DataTable propertieDataTable, string className)
        {
            IClassDefinition classDef = GetClassDefinition(className);
            if (classDef == null)
            {
                return;
            }

            var addedClassFields = new List<string>();

            ReadOnlyCollection<IClassPropertyDefinition> properties = classDef.AllProperties;

            TypeConverter sortOrderTypeConverter = TypeDescriptor.GetConverter(SortOrderType.None);

            foreach (IClassPropertyDefinition prop in properties)
            {
                // Skips repeated property names in AllProperties so each appears once.
                if (addedClassFields.Contains(prop.Name)) continue;
                DataRow dr = propertieDataTable.NewRow();
                dr[0] = classDef.LocalizedDisplayName + "_" + prop.LocalizedDisplayName;
                dr[1] = "";
                dr[2] = sortOrderTypeConverter.ConvertToString(SortOrder.None);
                dr[3] = prop.Name;
                dr[4] = className;
                propertieDataTable.Rows.Add(dr);

                addedClassFields.Add(prop.Name);
            }
        }

        /// <summary>
        /// Returns the class name of the focused included row, or null when nothing is focused or
        /// the row has no query item.
        /// </summary>
        private string GetSelectedClassName()
        {
            int selectedRow = m_includedClassesGridView.FocusedRowHandle;
            if (selectedRow < 0)
            {
                return null;
            }

            ClassListItem classListItem = m_includedClassesGridView.GetRow(selectedRow) as ClassListItem;
            return classListItem?.GetQueryDefItem()?.ClassName;
        }

        /// <summary>
        /// Maps a class to the first class in GetClassesWithRelatedProperties for which
        /// IsDescendentOf holds, or returns the name unchanged when none matches.
        /// </summary>
        private string GetRelatedBaseClass(string className)
        {
            IClassDefinition clsDef = GetClassDefinition(className);
            foreach (var relCls in GetClassesWithRelatedProperties())
            {
                if (IsDescendentOf(relCls, clsDef)) return relCls;
            }

            return className;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns -1 when no entry matches, and
        /// throws when className is null because Equals is called on it.
        /// </summary>
        private static int FindIndexOfClass(string className, Class[] classes)
        {
            for (int i = 0; i < classes.Length; i++)
            {
                if (className.Equals(classes[i].Name))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first top-level item with that class name, or null.
        /// </summary>
        private QueryDefinitionItem GetQueryDefinitionItem(string className)
        {
            foreach (QueryDefinitionItem qdItem in m_queryDef.Items)
            {
                if (qdItem.ClassName == className) return qdItem;
            }

            return null;
        }

        /// <summary>
        /// Looks inside the related classes of the matching top-level item; returns null when
        /// either the item or the related class is not registered.
        /// </summary>
        private QueryDefinitionItem GetQueryDefinitionItem(string className, string relatedClass)
        {     
            foreach (QueryDefinitionItem qdItem in m_queryDef.Items)
            {
                if(qdItem.ClassName == className)
                {
                    foreach (QueryDefinitionItem relClsDef in qdItem.RelatedClasses)
                    {
                        if(relClsDef.ClassName == relatedClass)
                        {
                            return relClsDef;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Removes an item from the query, clears its related classes and file on the object
        /// itself, refreshes the grids and buttons, and then refocuses the same index or the new
        /// last row. For example, removing row 2 of 3 leaves 2 items, so focus moves to row 1.
        /// </summary>
        private void RemoveQueryDefinitionItemFromQuery(int index, QueryDefinitionItem qryDefItem)
        {
            // Remove the class definition from the query definition
            m_queryDef.RemoveClassDefinition(qryDefItem.ClassName);

            qryDefItem.RemoveAllRelatedClasses();
            qryDefItem.QueryDefinitionFile = null;

            // Update the gui using the remaining classes
            UpdateIncludedClassesList();
            UpdatePropertyGrid();

            // Update the action buttons state
            UpdateRemoveBtnState();
            UpdateSortBtnState();
            UpdateExecuteQueryBtnState();

            var sourceList = m_includedClassesGrid.DataSource as BindingList<ClassListItem>;
            if (sourceList != null && sourceList.Count > 0)
            {
                // Stay at the same position in the list
                if (index < sourceList.Count)
                {
                    m_includedClassesGridView.FocusedRowHandle = index;

                    return;
                }

                if (sourceList.Count > 0)
                {
                    m_includedClassesGridView.FocusedRowHandle = sourceList.Count - 1;
                }
            }
        }

        private bool ValidateCurrentSettings()
        {
            // Returns false when validation fails or a required delimiter is empty, so the dialog
            // stays open; otherwise it stores the grouping settings.
            try
            {
                m_queryDef.Validate();
            }
            catch (ValidationException vEx)
            {
                // The validation exception is shown in its own modal dialog instead of being
                // rethrown.
                var validationInfoForm = new ValidationInfoForm(vEx);
                validationInfoForm.ShowDialog();

                return false;
            }

            // Line grouping settings
            m_queryDef.GroupLineGroups = m_groupLineGroupsCheckBox.Enabled && m_groupLineGroupsCheckBox.Checked;
            if (m_queryDef.GroupLineGroups)
            {
                if (string.IsNullOrEmpty(m_lineGroupDelimiterTextBox.Text))
                {
                    PlantToolsCommon.GenericDialog.ShowError(1434, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, PlantToolResources.Resources.PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                    return false; // User cannot leave the window without entering a delimiter.
                }

                // The delimiter is written only when grouping is on; otherwise the stored value is
                // left unchanged.
                m_queryDef.LineGroupDrawingNumberDelimiter = m_lineGroupDelimiterTextBox.Text;
            }
            // Symbol grouping settings
            m_queryDef.GroupSymbols = m_groupSymbolsCheckBox.Enabled && m_groupSymbolsCheckBox.Checked;
            if (m_queryDef.GroupSymbols)
            {
                if (string.IsNullOrEmpty(m_symbolDelimiterTextBox.Text))
                {
                    PlantToolsCommon.GenericDialog.ShowError(1437, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, PlantToolResources.Resources.PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.SettingsForm_DelimiterEmptyMsg);
                    return false; // User cannot leave the window without entering a delimiter.
                }

                m_queryDef.SymbolDrawingNumberDelimiter = m_symbolDelimiterTextBox.Text;
            }

            return true;
        }

        //Preserves the user selected sort order of columns, however this does not
        //apply to related class sorting as this rearranges rows in the datagrid itself
        private string AssembleClassSortOrder(QueryDefinitionItem qryDefItem)
        {
            // Builds the sort text as comma-separated "Class.Column A-Z" or "Class.Column Z-A"
            // entries, for example "Pump.Tag A-Z, Valve.Size Z-A". A null item gives an empty
            // string.
            string sortedClass = "";

            if (qryDefItem == null)
            {
                return sortedClass;
            }

            //If the user selected sort on columns, traverse in this order (this is how it appears to user also)
            if (m_sortColumns.Count != 0)
            {
                // Grid positions are visited in m_sortColumns order, and each row's hidden columns
                // identify the owning item. The qryDefItem parameter is overwritten along the way.
                foreach (int i in m_sortColumns)
                {
                    var colName = GetSelectedClassName(); //The parent class
                    // With no focused class, the loop stops and whatever text was built so far is
                    // returned.
                    if (colName == null) break;

                    string currClass = m_propertiesGridView.GetDataRow(i)[4] as string;
                    if (colName == currClass)
                    {
                        qryDefItem = this.GetQueryDefinitionItem(currClass);
                    }
                    else
                    {
                        qryDefItem = this.GetQueryDefinitionItem(colName, currClass);
                    }

                    if (qryDefItem == null) continue;
                    string shortName = m_propertiesGridView.GetDataRow(i)[3] as string;

                    if (string.IsNullOrEmpty(shortName)) continue;

                    SortOrderType sortOrderType = qryDefItem.GetSortOrder(shortName);

                    string colSort = string.Empty;
                    // Orders other than Ascending and Descending leave colSort empty.
                    switch (sortOrderType)
                    {
                        case SortOrderType.Ascending:
                            colSort = qryDefItem.ClassName + "." + shortName + " A-Z";
                            break;
                        case SortOrderType.Descending:
                            colSort = qryDefItem.ClassName + "." + shortName + " Z-A";
                            break;
                    }

                    if (!string.IsNullOrEmpty(sortedClass))
                    {
                        sortedClass += ", ";
                    }
                    sortedClass += colSort;
                }
                 return sortedClass;
            }

            //If user did not select sort sequence, the traverse the sorted recreation of appearance
            List<string> orderedSort = new List<string>();
            // orderedSort and positions are parallel lists kept ascending by SortIndex through
            // insertion.
            List<int> positions = new List<int>();

            foreach (ColumnInfo colInfo in qryDefItem.ColumnInfos)
            {
                if (colInfo.SortOrder == SortOrderType.None)
                {
                    continue;
                }

                string colSort = string.Empty;
                switch (colInfo.SortOrder)
                {
                    case SortOrderType.Ascending:
                        colSort = qryDefItem.ClassName + "." + colInfo.ColumnName + " A-Z";
                        break;
                    case SortOrderType.Descending:
                        colSort = qryDefItem.ClassName + "." + colInfo.ColumnName + " Z-A";
                        break;
                }

                // With only the parent class, entries are appended in ColumnInfos order without
                // reordering.
                if (!IncludeRelatedProperties) //If only Parent class is included, then append this as complete recreation is not necessary
                {
                    if (!string.IsNullOrEmpty(sortedClass))
                    {
                        sortedClass += ", ";
                    }
                    sortedClass += colSort;
                    continue;
                }

                //A little bit of same relative sort order for presented fields is preserved
                //however this is not possible if user has not selected sort seq etc...
                if (positions.Count == 0)
                {
                    orderedSort.Add(colSort);
                    positions.Add(colInfo.SortIndex);
                    continue;
                }

                int apdCnt = 0;

                // apdCnt counts stored indexes lower than this one, which is the insertion point.
                // For example, positions [0, 3] and index 2 give apdCnt 1, so the result is [0, 2,
                // 3]; an equal index goes before the existing one.
                for (int i = 0; i < positions.Count; i++)
                {
                    if (positions[i] < colInfo.SortIndex)
                    {
                        apdCnt++;
                    }
                }

                if (apdCnt == positions.Count)
                {
                    orderedSort.Add(colSort);
                    positions.Add(colInfo.SortIndex);
                    continue;
                }

                orderedSort.Insert(apdCnt, colSort);
                positions.Insert(apdCnt, colInfo.SortIndex);

            }

            // Sorted columns of related classes are merged into the same ordering, using each
            // related class's own name.
            foreach (var clInfo in qryDefItem.RelatedClasses)
            {
                foreach (ColumnInfo colInfo in clInfo.ColumnInfos)
                {
                    if (colInfo.SortOrder == SortOrderType.None)
                    {
                        continue;
                    }

                    string colSort = string.Empty;
                    switch (colInfo.SortOrder)
                    {
                        case SortOrderType.Ascending:
                            colSort = clInfo.ClassName + "." + colInfo.ColumnName + " A-Z";
                            break;
                        case SortOrderType.Descending:
                            colSort = clInfo.ClassName + "." + colInfo.ColumnName + " Z-A";
                            break;
                    }

                    //A little bit of same relative sort order for presented fields is preserved
                    //however this is not possible if user has not selected sort seq etc...
                    if (positions.Count == 0)
                    {
                        orderedSort.Add(colSort);
                        positions.Add(colInfo.SortIndex);
                        continue;
                    }

                    int apdCnt = 0;

                    for (int i = 0; i < positions.Count; i++)
                    {
                        if (positions[i] < colInfo.SortIndex)
                        {
                            apdCnt++;
                        }
                    }

                    if (apdCnt == positions.Count)
                    {
                        orderedSort.Add(colSort);
                        positions.Add(colInfo.SortIndex);
                        continue;
                    }

                    orderedSort.Insert(apdCnt, colSort);
                    positions.Insert(apdCnt, colInfo.SortIndex);
                }
            }

            // With related properties off, only the parent entries built above are returned.
            if (!IncludeRelatedProperties)
            {
                return sortedClass;
            }

            // The merged entries are joined in ascending sort-index order.
            foreach (string srt in orderedSort)
            {
                if (!string.IsNullOrEmpty(sortedClass))
                {
                    sortedClass += ", ";
                }

                sortedClass += srt;
            }
            return sortedClass;
        }
    }
}
