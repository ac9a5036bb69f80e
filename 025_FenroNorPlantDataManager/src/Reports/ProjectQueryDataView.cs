/*
 * Lists the configured project queries as a flat tree: a root created on first request with one
 * leaf per query, in list order. Each leaf gets its merged table while the children are being
 * listed; MergedTableBuilder builds it from the project part manager's database and utilities.
 * Every built table is tracked and released in Dispose, and a query whose build throws is logged
 * and left without a table. If IncludePOs is false, the tree methods return null or an empty
 * collection.
 */
using System;
using System.Collections.Generic;

using log4net;

using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using ACP = FenroNor.ElriTor.ACP;

namespace FenroNor.PlantDataManager.Reports
{
	/// <summary>
	/// <see cref="HierarchicalDataView"/> over the configured Project Queries.
	/// GetChildNodes(root) returns a flat list with one leaf node per query.
	/// </summary>
	internal class ProjectQueryDataView : HierarchicalDataView
	{
		#region Fields

		/// <summary>
		/// Compared by reference to tell the root from query leaves; null until GetRootNode runs.
		/// </summary>
		private ProjectQueryNodeView _rootNode;
		private readonly List<ProjectQuery> _queries;
		private readonly ProjectPartManager _prjPartManager;

		#endregion

		#region ICONSTRUCTORS

		/// <summary>
		/// Convenience overload that passes no object-id filter to the base view.
		/// </summary>
		public ProjectQueryDataView(ProjectPartManager prjPartManager, IDatabase_ database, bool readOnlyMode, List<ProjectQuery> queries, DataViewObjectType dataViewObjectType, ACP.INPOUtils npoxUtils)
			: this(prjPartManager, database, readOnlyMode, queries, null, dataViewObjectType, npoxUtils)
		{
		}

		private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

		private readonly List<PelberaDataTable> _mergedTables = new List<PelberaDataTable>();

		public ProjectQueryDataView(ProjectPartManager prjPartManager, IDatabase_ database, bool readOnlyMode, List<ProjectQuery> queries, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectType, ACP.INPOUtils npoxUtils)
			: base(database, readOnlyMode, filteredObjectIds, dataViewObjectType, false, null, npoxUtils)
		{
			this._prjPartManager = prjPartManager;
			// A null query list throws at construction.
			this._queries = queries ?? throw new ArgumentNullException(nameof(queries));
		}

		#endregion

		#region public methods

		public override NodeView GetRootNode()
		{
			if (!this.IncludePOs) { return null; }

			if (this._rootNode == null) {
				this._rootNode = new ProjectQueryNodeView(this, null, null, null);
			}

			return this._rootNode;
		}

		public override NodeViewCollection GetChildNodes(NodeView parentNodeView)
		{
			if (!this.IncludePOs) { return new NodeViewCollection(); }

			if (parentNodeView == null) {
				throw new ArgumentNullException(nameof(parentNodeView));
			}

			if (!(parentNodeView is ProjectQueryNodeView thisNode)) {
				throw new ArgumentException("Invalid argument", nameof(parentNodeView));
			}

			NodeViewCollection nodes = new NodeViewCollection();

			// Children exist only under the root; a query leaf returns an empty collection.
			if (ReferenceEquals(parentNodeView, this._rootNode)) {
				foreach (ProjectQuery query in this._queries) {
					PelberaDataTable dataTable = null;

					// Build the merged table to give the node its row data.
					try {
						// Listing the root's children builds a table for every query, and each
						// call adds another set to the tracked list.
						dataTable = this.PrepareDataTable(query);
					} catch (Exception ex) {
						Log.Warn("[GetChildNodes] failed to build data for Data View \"" + query?.Name + "\"", ex);
					}

					// On failure the leaf is still added, with a null table.
					ProjectQueryNodeView node = new ProjectQueryNodeView(this, thisNode, dataTable, query);
					nodes.Add(node);
				}
			}

			return nodes;
		}

		public override PelberaDataTable PrepareDataTable(NodeView nodeView)
		{
			if (!this.IncludePOs) { return null; }

			if (nodeView == null) {
				throw new ArgumentNullException(nameof(nodeView));
			}

			if (!(nodeView is ProjectQueryNodeView dataViewNode)) { throw new ArgumentException("Invalid argument", nameof(nodeView)); }
			// The root and any leaf without a query have no table.
			if (ReferenceEquals(dataViewNode, this._rootNode) || dataViewNode.Query == null) { return null; }

			// A new table is built and tracked on every call.
			return this.PrepareDataTable(dataViewNode.Query);
		}

		public override List<PlantObjectId> GetNodeRowIds(NodeView nodeView)
		{
			return null;
		}

		public override void RefreshChildNodes(NodeView nodeView, NodeViewCollection childNodes)
		{

		}
		#endregion

		#region private methods

		/// <summary>
		/// Builds the merged table for one configured query via the MergedTableBuilder.
		/// </summary>
		private PelberaDataTable PrepareDataTable(ProjectQuery query)
		{
			if (query == null) { return null; }

			PelberaDataTable dataTable = MergedTableBuilder.BuildMergedTable(
				query,
				this._prjPartManager.Database,
				this._prjPartManager.NPOxUtils,
				readOnly: false,
				objectType: query.ObjectTypes,
				dwgGuids: null,
				progress: null,
				filterErrors: null,
				// The piping database is passed only for filtered-object queries.
				linkedDatabase: query.Mode == ProjectQueryClassMode.FilteredObjects ? this._prjPartManager.ProjectManager.PipingDatabase : null);

			// A null result from the builder is returned as is and not tracked.
			if (dataTable != null) {
				// Tracked so that Dispose releases it.
				this._mergedTables.Add(dataTable);
				try {
					// Tracking-change columns for configured properties on the merged table.
					this._prjPartManager.ChangesManager?.UpdateTableValues(dataTable);
				} catch (Exception ex) {
					// Errors while applying change values are logged, and the already tracked
					// table is still returned.
					Log.Warn("[PrepareDataTable] UpdateTableValues on merged table failed", ex);
				}
			}

			return dataTable;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Tables are disposed before the root node, and the list is cleared so a second Dispose
		/// finds it empty.
		/// </summary>
		public override void Dispose()
		{
			foreach (PelberaDataTable mergedTable in this._mergedTables) {
				mergedTable?.Dispose();
			}
			this._mergedTables.Clear();

			if (this._rootNode != null) {
				this._rootNode.Dispose();
			}
		}
		#endregion
	}
}
