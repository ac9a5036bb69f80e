using ColumnInfo = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.ColumnInfo;
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;


using FenroNor.ElriTor;

using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Utilities;

using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using FenroNor.PlantToolsCommon.Sort;

namespace FenroNor.PlantReporter
{
	/// <summary>
	/// Class to show current item list (of query definition) and to edit options for every query definition item.
	/// </summary>
	public partial class QueryDefinitionForm : XtraFormWithHelpButton
	{
		/// <summary>
		/// Retrieves the queryDefItem of the gridrow that is currently selected.
		/// </summary>
		/// <returns>selected queryDefItem or null if a wrong index is recovered.</returns>
		private QueryDefinitionItem GetSelectedQueryDefinitionItem()
		{
			int index = m_includedClassesGridView.FocusedRowHandle;
			if (index < 0)
			{
				return null;
			}
			// A negative handle means no row has focus. A row that is not a ClassListItem also
			// returns null.
			return (m_includedClassesGridView.GetRow(index) as ClassListItem)?.GetQueryDefItem();
		}

		/// <summary>
		/// Creates a grid item for <see cref="m_queryDef"/>.
		/// </summary>
		/// <param name="qryDefItem">Item to create grid item for.</param>
		/// <returns></returns>
		private ClassListItem CreateGridItem(QueryDefinitionItem qryDefItem)
		{
			IClassDefinition classDefinition = null;
			// Table-source queries have no class definition, so the display name falls back to the
			// raw class name.
			if (m_queryDef.QueryType == QueryType.Plant3DClasses)
			{
				// Piping.
				classDefinition = GetPipingClassDefinition(qryDefItem.ClassName);
			}
			else if (!QueryTypeExtensions.IsTableSource(m_queryDef.QueryType))
			{
				// P&ID.
				classDefinition = GetPidClassDefinition(qryDefItem.ClassName);
			}
			// Table-source query types show their filters through the revision format, and every
			// other type uses the class property format.
			string filter = !QueryTypeExtensions.IsTableSource(m_queryDef.QueryType) ? AssembleClassFilters(qryDefItem) : AssembleRevisionsFilters(qryDefItem);
			string sort = AssembleClassSortOrder(qryDefItem);
			string className = qryDefItem.ClassName;
			var gridItem = new ClassListItem()
			{
				ClassName = classDefinition != null ? classDefinition.LocalizedDisplayName : className,
				Filters = filter,
				Order = sort
			};
			gridItem.SetQueryDefItem(qryDefItem);
			return gridItem;
		}

		/// <summary>
		/// Compares the query with the files with the configuration of related properties, if a XML file matching
		/// the new class is found in the configuration, its related classes are removed from
		/// the <see cref="QueryDefinition"/>.
		/// </summary>
		/// <param name="className">Name of the new class added to the query.</param>
		private void CheckAndRemoveRelatedClassDefinitionFromQuery(string className)
		{
			// A null result means there is nothing to remove. That covers a missing base class, an
			// unreadable or non-matching XML file, or a class with no entry in the file.
			List<string> relatedClasses = GetRelatedClassesFromPredefinedQueryFiles(className);
			if (relatedClasses == null)
			{
				return;
			}
			// The loop walks over a copy because removing an item changes m_queryDef.Items while
			// it is being enumerated. The index is looked up again on every pass, since each
			// removal moves the items that follow it.
			foreach (QueryDefinitionItem item in new List<QueryDefinitionItem>(m_queryDef.Items))
			{
				if (!relatedClasses.Contains(item.ClassName))
				{
					continue;
				}
				int index = m_queryDef.Items.IndexOf(item);
				RemoveQueryDefinitionItemFromQuery(index, item);
			}
		}

		/// <summary>
		/// Get the related classes to a class in the XML configuration file.
		/// </summary>
		/// <param name="className">name of the class</param>
		/// <returns>A list with the related classes else null</returns>
		private List<string> GetRelatedClassesFromPredefinedQueryFiles(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			string baseClassName = GetRelatedBaseClass(className);
			if (string.IsNullOrEmpty(baseClassName))
			{
				return null;
			}
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor/PlantTools/PlantReporter/"), RelatedPropertiesFile);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ClassesWithRelatedProperties));
			ClassesWithRelatedProperties classes = null;
			// Setting the resolver to null stops the reader from fetching external entities or
			// DTDs. Only InvalidOperationException, which is what the serializer throws for
			// malformed content, is swallowed and treated as "no configuration". A missing file is
			// not caught here.
			using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
			{
				try
				{
					classes = xmlSerializer.Deserialize(reader) as ClassesWithRelatedProperties;
				}
				catch (InvalidOperationException) { }
			}
			if (classes == null)
			{
				return null;
			}
			int index = FindIndexOfClass(baseClassName, classes.Classes);
			if (index < 0)
			{
				return null;
			}
			var relatedClasses = new List<string>();
			foreach (RelatedClass item in classes.Classes[index].RelatedClasses)
			{
				relatedClasses.Add(item.Name);
			}
			return relatedClasses;
		}

		/// <summary>
		/// Get the name of the query defintion file name associated to a class
		/// </summary>
		/// <param name="className">name of the class</param>
		/// <returns>the name of the file if applicable else null</returns>
		private string GetQueryDefinitionFile(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			className = GetRelatedBaseClass(className);
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor/PlantTools/PlantReporter/"), RelatedPropertiesFile);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ClassesWithRelatedProperties));
			ClassesWithRelatedProperties classes = null;
			using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
			{
				try
				{
					classes = xmlSerializer.Deserialize(reader) as ClassesWithRelatedProperties;
				}
				catch (InvalidOperationException) { }
			}
			if (classes == null)
			{
				return null;
			}
			foreach (Class cl in classes.Classes)
			{
				if (cl.Name == className)
				{
					return cl.QueryDefinitionFile;
				}
			}
			return null;
		}


		/// <summary>
		/// Display the revisions class definition.
		/// </summary>
		private void DisplayRevisionsClassDefinition()
		{
			m_classDefinitionsTreeList.ClearNodes();
			TreeListNode revisionsTreeNode = m_classDefinitionsTreeList.AppendNode(null, null);
			revisionsTreeNode.SetValue(0, PlantToolsResources.RevisionInformation);
		}

		/// <summary>
		/// Adds the information of the revisions properties to a data table.
		/// </summary>
		/// <param name="propertiesDataTable">The data table to be filled with the properties of revisions.</param>
		/// <param name="qryDefItem">The information to be used to set the filter, sort order and column name of the property.</param>
		/// <returns>True</returns>
		private bool AddPropertiesForRevisions(DataTable propertiesDataTable, QueryDefinitionItem qryDefItem)
		{
			List<string> revisionColumnNames = Manager.Instance.RevisionsHandler.GetRevisionTableColumnNames();
			List<string> addedColumnNames = new List<string>();
			TypeConverter sortOrderConverter = TypeDescriptor.GetConverter(typeof(SortOrderType));
			foreach (var info in qryDefItem.ColumnInfos)
			{
				// A revision column gets a row in this first pass only when it has a filter, a
				// sort order or a sort index. Every other column is added with empty values in the
				// second pass below.
				if (!string.IsNullOrEmpty(info.Filter) || info.SortOrder != SortOrderType.None || info.SortIndex != -1)
				{
					DataRow dr = propertiesDataTable.NewRow();
					dr[0] = info.ColumnName;
					dr[1] = info.Filter;
					dr[2] = sortOrderConverter.ConvertToString(info.SortOrder);
					dr[3] = info.ColumnName;
					dr[4] = qryDefItem.ClassName;
					// Every kept column's sort index is reset to -1 here so the indexes can be
					// renumbered in row order afterwards. The row count is read before the row is
					// added, so it equals the index this row will get. For example, with two rows
					// already present, the row lands at index 2.
					info.SortIndex = -1; // This is to fill the sort indexes in order later
					if (info.SortOrder != SortOrderType.None)
					{
						// m_sortColumns holds the row indexes of sorted properties. It is kept in
						// ascending order so that sort priority follows the row position in the
						// grid.
						m_sortColumns.Add(propertiesDataTable.Rows.Count);
						m_sortColumns.Sort();
					}
					propertiesDataTable.Rows.Add(dr);
					addedColumnNames.Add(info.ColumnName);
				}
			}
			// This covers the revision table columns that no column info in the item has set.
			// Columns already added are skipped, so no column gets two rows.
			if (addedColumnNames.Count < revisionColumnNames.Count)
			{
				foreach (string name in revisionColumnNames)
				{
					if (!addedColumnNames.Contains(name))
					{
						DataRow dr = propertiesDataTable.NewRow();
						dr[0] = name;
						dr[1] = "";
						// This converts SortOrderType.None, the enum the converter was built for.
						dr[2] = sortOrderConverter.ConvertToString(SortOrderType.None);
						dr[3] = name;
						dr[4] = qryDefItem.ClassName;
						propertiesDataTable.Rows.Add(dr);
						addedColumnNames.Add(name);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Get the next sort order for <paramref name="order"/> so that it can cycle through None, Ascending and Descending.
		/// </summary>
		/// <param name="order">The current sort order.</param>
		/// <returns>The next sort order.</returns>
		private static SortOrderType GetNextSortOrder(SortOrderType order)
		{
			// Any value not in the enum also maps to None.
			switch (order)
			{
				case SortOrderType.None:
					return SortOrderType.Ascending;
				case SortOrderType.Ascending:
					return SortOrderType.Descending;
				case SortOrderType.Descending:
					return SortOrderType.None;
				default:
					return SortOrderType.None;
			}
		}


		/// <summary>
		/// Expand <paramref name="node"/>.
		/// </summary>
		/// <param name="node">Node to expand.</param>
		private void ExploreNode(TreeListNode node)
		{
			// A node that already has children has been populated before, so it is not populated
			// again. Nodes are filled lazily, one level below the node being expanded.
			if (node.Nodes.Count > 0)
			{
				return;
			}
			var defs = node.Tag as List<IClassDefinition>;
			CreateNodesWithDerivedClasses(defs, node);
		}


		/// <summary>
		/// Create a node from a list of <see cref="IClassDefinition"/>s.
		/// Class definitions to create the node from ordered after project.
		/// </summary>
		/// <param name="classList"></param>
		/// <param name="parentNode"></param>
		/// <returns></returns>
		private TreeListNode CreateClassTreeNode(List<IClassDefinition> classList, TreeListNode parentNode)
		{
			foreach (IClassDefinition classDef in classList)
			{
				if (classDef == null)
				{
					continue;
				}
				TreeListNode node = m_classDefinitionsTreeList.AppendNode(null, parentNode);
				node.SetValue(0, classDef.LocalizedDisplayName);
				// The tag holds the whole per-project list, not just the first definition.
				// ExploreNode and the add button read derived classes and the class name from this
				// list later.
				node.Tag = classList;
				// Only one node is made for each list. It is labelled with the first non-null
				// project definition.
				return node;
			}
			return null;
		}

		private static string AssembleClassFilters(QueryDefinitionItem qryDefItem)
		{
			string filters = string.Empty;
			if (qryDefItem == null)
			{
				return filters;
			}

			IClassDefinition classDef = GetPidClassDefinition(qryDefItem.ClassName);
			if (classDef == null)
			{
				return filters;
			}
			foreach (ColumnInfo columnInfo in qryDefItem.ColumnInfos)
			{
				if (string.IsNullOrEmpty(columnInfo.Filter))
				{
					continue;
				}
				IClassPropertyDefinition propDef = classDef.GetProperty(columnInfo.ColumnName);
				if (propDef == null)
				{
					continue;
				}
				if (!string.IsNullOrEmpty(filters))
				{
					filters += ", ";
				}
				// Entries are joined with ", " and take the form Class.DisplayName filter. For
				// example: Pump.Tag LIKE 'P%', Valve.Size > 2. Properties the class does not
				// define are left out.
				filters += classDef.Name + "." + propDef.DisplayName + " " + columnInfo.Filter;
			}

			// Load filters from related classes
			foreach (QueryDefinitionItem childQryDefItem in qryDefItem.RelatedClasses)
			{
				classDef = GetPidClassDefinition(childQryDefItem.ClassName);
				if (classDef == null)
				{
					continue;
				}
				foreach (ColumnInfo columnInfo in childQryDefItem.ColumnInfos)
				{
					if (string.IsNullOrEmpty(columnInfo.Filter))
					{
						continue;
					}
					IClassPropertyDefinition propDef = classDef.GetProperty(columnInfo.ColumnName);
					if (propDef == null)
					{
						continue;
					}
					if (!string.IsNullOrEmpty(filters))
					{
						filters += ", ";
					}
					filters += classDef.Name + "." + propDef.DisplayName + " " + columnInfo.Filter;
				}
			}
			return filters;
		}

		/// <summary>
		/// Examines wether a class' lineage is descendent from <paramref name="parent"/>.
		/// Recurxion is used.
		/// </summary>
		/// <param name="parent">Class name.</param>
		/// <param name="cd">ClassDefinition object.</param>
		/// <returns>True or false.</returns>
		private static bool IsDescendentOf(string parent, IClassDefinition cd)
		{
			if (cd == null)
			{
				return false;
			}
			// The name is compared at each level, walking up BaseClass until it reaches null. A
			// class counts as its own descendant.
			if (cd.Name == parent)
			{
				return true;
			}
			return IsDescendentOf(parent, cd.BaseClass);
		}

		private static List<string> GetClassesWithRelatedProperties()
		{
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor/PlantTools/PlantReporter/"), RelatedPropertiesFile);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ClassesWithRelatedProperties));
			ClassesWithRelatedProperties classes = null;
			using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
			{
				try
				{
					classes = xmlSerializer.Deserialize(reader) as ClassesWithRelatedProperties;
				}
				catch (InvalidOperationException) { }
			}
			if (classes == null)
			{
				return null;
			}
			List<string> classNames = new List<string>();
			foreach (Class prop in classes.Classes)
			{
				classNames.Add(prop.Name);
			}
			return classNames;
		}

		/// <summary>
		/// Creates for each node derived from each classdefinition in the list
		/// </summary>
		/// <param name="projectsClasses">A list with the class definition obtained from each project.</param>
		/// <param name="parentNode">parent node of the nodes to be created.</param>
		/// <returns>A list with the treelist nodes.</returns>
		private List<TreeListNode> CreateNodesWithDerivedClasses(List<IClassDefinition> projectsClasses, TreeListNode parentNode)
		{
			var nodes = new List<TreeListNode>();
			if (projectsClasses == null || projectsClasses.Count == 0)
			{
				return nodes;
			}
			int numberOfProjects = projectsClasses.Count;
			var classProjectList = new Dictionary<string, List<IClassDefinition>>();
			// Each derived class name maps to a list that has one slot per project, in the same
			// order as projectsClasses. A slot stays null when that project does not define the
			// class. For example, with 3 projects and a class found only in project 2, the list is
			// [null, def, null].
			for (int i = 0; i < numberOfProjects; i++)
			{
				IClassDefinition classDef = projectsClasses[i];
				if (classDef == null)
				{
					continue;
				}
				foreach (IClassDefinition derivedClassDef in classDef.GetDerivedClasses())
				{
					if (!classProjectList.ContainsKey(derivedClassDef.Name))
					{
						var initialList = new List<IClassDefinition>();
						for (int j = 0; j < numberOfProjects; j++)
						{
							initialList.Add(null);
						}
						classProjectList.Add(derivedClassDef.Name, initialList);
					}
					classProjectList[derivedClassDef.Name][i] = derivedClassDef;
				}
			}
			foreach (string className in classProjectList.Keys)
			{
				// CreateClassTreeNode returns null when every slot in the list is null. Because
				// each key was created from a real definition, at least one slot is always filled
				// here.
				nodes.Add(CreateClassTreeNode(classProjectList[className], parentNode));
			}
			return nodes;
		}

		/// <summary>
		/// Gets the <see cref="IClassDefinition"/> for a specific class in the first project in the list <see cref="CurrentProjectManagers"/>.
		/// </summary>
		/// <param name="className">Base class name.</param>
		/// <returns>The <see cref="IClassDefinition"/> for <paramref name="className"/>.</returns>
		private static IClassDefinition GetPidClassDefinition(string className)
		{
			// Projects are searched in list order, and the first one that defines the class wins.
			foreach (ProjectManager manager in CurrentProjectManagers)
			{
				IClassDefinition cd = manager.GetPidClassDefinition(className);
				if (cd != null)
				{
					return cd;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the <see cref="IClassDefinition"/> for a specific class in the first project <see cref="AcApPidDatabase"/> for piping.
		/// </summary>
		/// <param name="className">Base class name.</param>
		/// <returns>The <see cref="IClassDefinition"/> for <paramref name="className"/>.</returns>
		private static IClassDefinition GetPipingClassDefinition(string className)
		{
			foreach (ProjectManager manager in CurrentProjectManagers)
			{
				IClassDefinition cd = manager.GetPipingClassDefinition(className);
				if (cd != null)
				{
					return cd;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the <see cref="IClassDefinition"/> for the drawings class in the first project <see cref="AcApPidDatabase"/>.
		/// </summary>
		/// <returns>The <see cref="IClassDefinition"/> for the drawings class.</returns>
		private static IClassDefinition GetDrawingsClassDefinition()
		{
			foreach (ProjectManager manager in CurrentProjectManagers)
			{
				IClassDefinition cd = manager.PidDatabase.GetDrawingsClassDefinition();
				if (cd != null)
				{
					return cd;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates a string with the revision column filters to display.
		/// </summary>
		/// <param name="qryDefItem">The query definition item that holds the column information, can't be null</param>
		/// <returns>string with the filters</returns>
		private static string AssembleRevisionsFilters(QueryDefinitionItem qryDefItem)
		{
			string filters = string.Empty;
			if (qryDefItem == null)
			{
				return filters;
			}
			foreach (ColumnInfo columnInfo in qryDefItem.ColumnInfos)
			{
				if (string.IsNullOrEmpty(columnInfo.Filter))
				{
					continue;
				}
				if (!string.IsNullOrEmpty(filters))
				{
					filters += ", ";
				}
				// Revision columns are not checked against a class definition, so the raw column
				// name is used.
				filters += qryDefItem.ClassName + "." + columnInfo.ColumnName + " " + columnInfo.Filter;
			}
			return filters;
		}

		/// <summary>
		/// Validate if an input columnName/filter combination is valid for a revision query
		/// </summary>
		/// <param name="columnName">Name of the revision column</param>
		/// <param name="filter">sql filter for the columnName</param>
		/// <returns>True if the combination is valid else False</returns>
		private static bool IsValidRevisionsFilter(string columnName, string filter)
		{
			ColumnInfo newColumnInfo = new ColumnInfo() { ColumnName = columnName, Filter = filter };
#pragma warning disable CA1031 // Do not catch general exception types
			try
			{
				ReportDataGenerator.GetRevisionsTable(new List<ColumnInfo>() { newColumnInfo });
			}
			catch
			{
				return false;
			}
#pragma warning restore CA1031 // Do not catch general exception types
			return true;
		}


		/// <summary>
		/// Before expanding a node, check to make sure it is populated.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnClassDefinitionsTreeList_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
		{
			// The children are populated when their parent expands, so each child already shows an
			// expand arrow when it has derived classes of its own.
			foreach (TreeListNode node in e.Node.Nodes)
			{
				ExploreNode(node);
			}
		}

		/// <summary>
		/// Form loads.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnQueryDefinitionForm_Load(object sender, EventArgs e)
		{
			RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPR_Name, QueryDefinitionFormAlias, this, "Software\\FenroNor\\PlantTools\\");
			RegistrySettings.LoadSplitterSettings(PlantToolsResources.ApplicationPR_Name, QueryDefinitionFormAlias, MainSplitter, m_mainDBufferedSplitContainer);
			RegistrySettings.LoadSplitterSettings(PlantToolsResources.ApplicationPR_Name, QueryDefinitionFormAlias, SecondarySplitter, m_secDBufferedSplitContainer);
			this.Refresh();
		}


		private void OnIncludedClassesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdatePropertyUpDownBtnState();
			UpdatePropertyGrid();
			UpdateRemoveBtnState();
			UpdateSortBtnState();
		}

		/// <summary>
		/// The add button event(s) received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnAddBtn_Click(object sender, EventArgs e)
		{
			try
			{
				TreeListNode focusedNode = m_classDefinitionsTreeList.FocusedNode;
				if (focusedNode == null)
				{
					return;
				}
				var cds = focusedNode.Tag as List<IClassDefinition>;
				string className = null;
				// The last non-null project definition wins. Since every entry in the list shares
				// the same class name, the choice does not change the result.
				foreach (IClassDefinition cd in cds)
				{
					if (cd != null)
					{
						className = cd.Name;
					}
				}

				// Check if the newly added class is the third related class now, in which case remove the original class and its related class
				if (IncludeRelatedProperties)
				{
					CheckAndRemoveRelatedClassDefinitionFromQuery(GetRelatedBaseClass(className));
				}
				var queryItem = m_queryDef.AddClassDefinition(className);
				// The grid may not have a data source yet. A fresh binding list is created and
				// attached so that later additions show up in the grid.
				if (m_includedClassesGrid.DataSource is not BindingList<ClassListItem> list)
				{
					list = new BindingList<ClassListItem>();
					m_includedClassesGrid.DataSource = list;
				}
				var newGridItem = CreateGridItem(queryItem);
				list.Add(newGridItem);
				UpdateAddBtnState();
				UpdateRemoveBtnState();
				UpdateSortBtnState();
				UpdateExecuteQueryBtnState();

				// Move focus to next class.
				if (focusedNode.NextVisibleNode != null)
				{
					m_classDefinitionsTreeList.FocusedNode = focusedNode.NextVisibleNode;
				}

				// Sets selected item on added grid item.
				m_includedClassesGridView.FocusedRowHandle = list.Count - 1;
			}
			catch (PRException) { }
		}

		/// <summary>
		/// The remove button event(s) received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnRemoveBtn_Click(object sender, EventArgs e)
		{
			int index = m_includedClassesGridView.FocusedRowHandle;
			if (index < 0)
			{
				return;
			}
			var gridItem = m_includedClassesGridView.GetRow(index) as ClassListItem;
			if (gridItem?.GetQueryDefItem() == null)
			{
				return;
			}
			RemoveQueryDefinitionItemFromQuery(index, gridItem.GetQueryDefItem());
		}


		/// <summary>
		/// The up button event received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnUpBtn_Click(object sender, EventArgs e)
		{
			int index = m_includedClassesGridView.FocusedRowHandle;
			// Row 0 cannot move up. The guard also keeps index - 1 a valid row handle.
			if (index <= 0)
			{
				return;
			}
			QueryDefinitionItem item1 = GetSelectedQueryDefinitionItem();
			QueryDefinitionItem item2 = (m_includedClassesGridView.GetRow(index - 1) as ClassListItem)?.GetQueryDefItem();
			if (item1 != null && item2 != null)
			{
				m_queryDef.SwitchClassDefOrder(item2.ClassName, item1.ClassName);
				// The grid is rebuilt from m_queryDef, and that resets focus. Focus is then set
				// back so it follows the moved row.
				UpdateIncludedClassesList();

				// Set focused row back to the switched row.
				m_includedClassesGridView.FocusedRowHandle = index - 1;
			}
		}

		/// <summary>
		/// The down button event received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnDownBtn_Click(object sender, EventArgs e)
		{
			int index = m_includedClassesGridView.FocusedRowHandle;
			// The last row cannot move down. DataRowCount - 1 is the last valid handle, so index +
			// 1 always stays in range.
			if (index < 0 || index >= m_includedClassesGridView.DataRowCount - 1)
			{
				return;
			}
			QueryDefinitionItem item1 = GetSelectedQueryDefinitionItem();
			QueryDefinitionItem item2 = (m_includedClassesGridView.GetRow(index + 1) as ClassListItem)?.GetQueryDefItem();
			if (item1 != null && item2 != null)
			{
				m_queryDef.SwitchClassDefOrder(item1.ClassName, item2.ClassName);
				UpdateIncludedClassesList();

				// Set focused row back to the switched row.
				m_includedClassesGridView.FocusedRowHandle = index + 1;
			}
		}

		/// <summary>
		/// Selected node changes.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnClassDefinitionsTreeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			UpdateAddBtnState();
		}

		/// <summary>
		/// The ok button event(s) received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			// The dialog stays open when validation fails, and DialogResult is left unset.
			if (!ValidateCurrentSettings())
			{
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Switch up button image.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnUpBtn_EnabledChanged(object sender, EventArgs e)
		{
			m_upBtn.ImageIndex = !m_upBtn.Enabled ? 1 : 0;
		}

		/// <summary>
		/// Switch down button image.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnDownBtn_EnabledChanged(object sender, EventArgs e)
		{
			m_downBtn.ImageIndex = !m_downBtn.Enabled ? 1 : 0;
		}

		/// <summary>
		/// The cancel button event(s) received.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnCancelBtn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Show hide query filter example
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnShowHideBtn_Click(object sender, EventArgs e)
		{
			m_filtersExampleVisible = !m_filtersExampleVisible;
			UpdateFiltersExample();
		}

		/// <summary>
		/// Cell in grid double-clicked.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnPropertiesGridView_DoubleClick(object sender, EventArgs e)
		{
			var view = sender as GridView;
			if (view == null)
			{
				return;
			}
			// hitInfo is used so when double clicked on a position where no rows exist in the lower half of the grid
			// will return those coordinates as valid for RowHandle and Column fields.
			var hitInfo = view.CalcHitInfo(view.GridControl.PointToClient(MousePosition));
			if (!hitInfo.InRowCell)
			{
				return;
			}
			int columnIndex = hitInfo.Column.VisibleIndex;
			int rowIndex = hitInfo.RowHandle;
			// Filters column.
			if (columnIndex == 1)
			{
				m_propertiesGridView.ShowEditor();
				return;
			}
			// Sort column.
			if (columnIndex == 2)
			{
				DataTable data;
				// The grid may be bound either to a DataView or directly to a DataTable. Both
				// cases are reduced to the underlying table so that rows can be reached by the
				// grid row handle.
				if (m_propertiesGridControl.DataSource is DataView)
				{
					data = ((DataView)m_propertiesGridControl.DataSource).Table;
				}
				else
				{
					data = (DataTable)m_propertiesGridControl.DataSource;
				}
				var currentSort = SortOrderType.None;
				var converter = TypeDescriptor.GetConverter(typeof(SortOrderType));
				// An empty sort cell is read as None, so the first double click sets the order to
				// Ascending.
				if (data.Rows[rowIndex][columnIndex] != System.DBNull.Value)
				{
					string text = data.Rows[rowIndex][columnIndex] as string;
					currentSort = (SortOrderType)converter.ConvertFromString(text);
				}

				// Sorting cycles None, then Ascending, then Descending, then back to None. The row
				// only joins m_sortColumns on the step to Ascending and leaves it on the step to
				// None. The step to Descending keeps its position.
				var nextSort = GetNextSortOrder(currentSort);
				data.Rows[rowIndex][columnIndex] = converter.ConvertToString(nextSort);
				// Check if the new sort index belongs to a related class.
				if (nextSort == SortOrderType.Ascending)
				{
					if (IncludeRelatedProperties)
					{
						m_sortIndex += 1;
					}
					m_sortColumns.Add(rowIndex);
				}
				// Check if the removed sort index belonged to a related class.
				if (nextSort == SortOrderType.None)
				{
					m_sortColumns.Remove(rowIndex);
					// Obtain all the rows that had a sort index and where after it,
					// and decrement its correspondent index by one.
					if (IncludeRelatedProperties)
					{
						m_sortIndex -= 1;
						// Removing a sort shifts down the indexes of the sorted rows that came
						// after it. The full recalculation below then renumbers every index in
						// order.
						RecalculateSortIndexes(rowIndex);
					}
				}
				m_sortColumns.Sort();
				UpdateProperty(rowIndex);
				if (IncludeRelatedProperties)
				{
					RecalculateSortIndexes();
				}
				UpdateIncludedSelectedClass();
			}
		}

		/// <summary>
		/// Validate the input of the filter property.
		/// </summary>
		/// <param name="sender">The property grid</param>
		/// <param name="e">The event args with the property value</param>
		private void OnPropertiesGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			// Only the filter column (visible index 1) is checked, and only while it is being
			// edited. Column 3 holds the property name that the filter is tested against.
			if (!m_propertiesGridView.IsEditing)
			{
				return;
			}
			if (m_propertiesGridView.FocusedColumn.VisibleIndex != 1)
			{
				return;
			}

			var propertyNameObj = m_propertiesGridView.GetRowCellValue(m_propertiesGridView.FocusedRowHandle, m_propertiesGridView.Columns[3]);
			if (propertyNameObj is not string propertyName ||
				string.IsNullOrEmpty(propertyName))
			{
				return;
			}
			var item = (QueryDefinitionItem)m_propertiesGridView.Tag;

			if (e.Value is { } eValue)
			{
				string filter = eValue.ToString();
				// An empty filter is always accepted, which lets the user clear a filter.
				if (!string.IsNullOrEmpty(filter))
				{
					bool filterValid = false;
					// Revision filters are checked by running a revisions table query with only
					// this column. Any exception counts as invalid. Every other query type is
					// checked against the first project manager.
					if (m_queryDef.QueryType == QueryType.Revisions)
					{
						filterValid = IsValidRevisionsFilter(propertyName, filter);
					}
					else
					{
						// The property name and the filter are joined with one space, the same
						// form AssembleClassFilters shows to the user.
						filterValid = CurrentProjectManagers[0].IsValidFilter(item.ClassName, propertyName + " " + filter, m_queryDef.QueryType == QueryType.Plant3DClasses);
					}
					if (!filterValid)
					{
						string sTitle = PlantToolsResources.Msg_InvalidFilter_MainInstruction;
						string sErrorMessage = PlantToolsResources.Msg_InvalidFilter_Content0;

						string sReasons = string.Join("|", new List<string> { sErrorMessage });
						GenericDialog.ShowError(731, sTitle, sReasons);
						Log.Error(sReasons);
						// Setting Valid to false keeps the editor open and stops the value from
						// being committed.
						e.Valid = false;
					}
				}
			}
		}

		/// <summary>
		/// Property value of a cell in the grid is altered.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnPropertiesGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			UpdateProperty(e.RowHandle);
		}
	}
}
