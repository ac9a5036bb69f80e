/*
 * Builds the report tree for query-backed reports: a lazily created root with one leaf per
 * ReportInfo. Each leaf gets its table while the children are listed rather than on demand. A
 * report's table comes from one of two sources: in project-query mode, MergedTableBuilder turns
 * the named ProjectQuery from settings into a merged table; otherwise the report's own query runs
 * through a MultiClassDataView. Every query view and merged table made this way is kept in a list,
 * and Dispose releases them along with the root node. A report that fails to build is logged and
 * gets a leaf with no table, so the others still load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using log4net;

using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using ACP = FenroNor.ElriTor.ACP;
using PlantReporterConfig = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;

namespace FenroNor.PlantDataManager.Reports
{
	internal class PlantReporterQueryDataView : HierarchicalDataView
	{
		#region Fields

		private PlantReporterQueryNodeView _rootNode;
		private readonly Collection<PlantReporterDataView.ReportInfo> _reports;
		private readonly ProjectPartManager _prjPartManager;

		#endregion

		#region ICONSTRUCTORS

		public PlantReporterQueryDataView(ProjectPartManager prjPartManager, IDatabase_ database, bool readOnlyMode, Collection<PlantReporterDataView.ReportInfo> reports, DataViewObjectType dataViewObjectType, ACP.INPOUtils npoxUtils)
			: this(prjPartManager, database, readOnlyMode, reports, null, dataViewObjectType, npoxUtils)
		{
		}

		private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// Query views created for non-project reports; each GetChildNodes or PrepareDataTable call
		/// adds one per report, and they live until Dispose.
		/// </summary>
		private readonly List<MultiClassDataView> _queryViews = new List<MultiClassDataView>();
		/// <summary>
		/// Merged tables built for project-query reports, kept for Dispose in the same way.
		/// </summary>
		private readonly List<PelberaDataTable> _mergedTables = new List<PelberaDataTable>();

		public PlantReporterQueryDataView(ProjectPartManager prjPartManager, IDatabase_ database, bool readOnlyMode, Collection<PlantReporterDataView.ReportInfo> reports, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectType, ACP.INPOUtils npoxUtils)
			: base(database, readOnlyMode, filteredObjectIds, dataViewObjectType, false, null, npoxUtils)
		{
			this._prjPartManager = prjPartManager;
			// A null report list fails here rather than later during enumeration.
			this._reports = reports ?? throw new ArgumentNullException(nameof(reports));
		}

		#endregion

		#region public methods

		public override NodeView GetRootNode()
		{
			if (!this.IncludePOs) { return null; }

			if (this._rootNode == null) {
				this._rootNode = new PlantReporterQueryNodeView(this, null, null, null);
			}

			return this._rootNode;
		}

		public override NodeViewCollection GetChildNodes(NodeView parentNodeView)
		{
			if (!this.IncludePOs) { return new NodeViewCollection(); }

			if (parentNodeView == null) {
				throw new ArgumentNullException(nameof(parentNodeView));
			}

			if (!(parentNodeView is PlantReporterQueryNodeView thisNode)) {
				throw new ArgumentException("Invalid argument", nameof(parentNodeView));
			}

			NodeViewCollection nodes = new NodeViewCollection();

			// Only the root has children; a report node yields an empty collection.
			if (ReferenceEquals(parentNodeView, this._rootNode)) {
				foreach (PlantReporterDataView.ReportInfo reportInfo in this._reports) {
					PelberaDataTable dataTable = null;

					// Build the table for the row count
					try {
						// Building every report here means that listing the root's children runs
						// all report queries; calling it twice builds and tracks a second set of
						// tables.
						dataTable = this.PrepareDataTable(reportInfo);
					} catch (Exception ex) {
						Log.Warn("[GetChildNodes] failed to build query data for report \"" + reportInfo?.Name + "\"", ex);
					}

					// On failure dataTable is still null, so the leaf is added without rows.
					PlantReporterQueryNodeView node = new PlantReporterQueryNodeView(this, thisNode, dataTable, reportInfo);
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

			if (!(nodeView is PlantReporterQueryNodeView reporterNodeView)) { throw new ArgumentException("Invalid argument", nameof(nodeView)); }
			if (ReferenceEquals(reporterNodeView, this._rootNode)) { return null; }

			if (reporterNodeView.ReportInfo == null) { return null; }

			// This builds a new table on each call.
			return PrepareDataTable(reporterNodeView.ReportInfo);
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

		private PelberaDataTable PrepareDataTable(PlantReporterDataView.ReportInfo repInfo)
		{
			if (repInfo == null) { return null; }

			// The configuration stored in ReportInfo is used first. Only when it is null is the
			// settings collection consulted by file path, with a load and cache on a miss.
			PlantReporterConfig.ReportConfiguration reportConfiguration = repInfo.ReportConfiguration;
			if (reportConfiguration == null) {

				PlantReporterConfig.ReportConfigurationCollection reportConfigurationCollection = SettingsManager.Instance.ReportConfigurationCollection;
				reportConfiguration = reportConfigurationCollection[repInfo.FullFilePath];
				if (reportConfiguration == null) {
					reportConfiguration = PlantReporterConfig.ReportConfiguration.Instance.Load(repInfo.FullFilePath, true);
					reportConfigurationCollection.Add(repInfo.FullFilePath, reportConfiguration);
				}
			}

			if (reportConfiguration == null) { return null; }

			// Project mode ignores the report's own query and depends only on ProjectQueryName.
			if (reportConfiguration.QueryMode == PlantReporterConfig.Enums.QuerySourceMode.Project) {
				return this.PrepareProjectQueryDataTable(reportConfiguration);
			}

			if (reportConfiguration.Query == null) { return null; }

			MultiClassDataView resultObjectsView = ReportDataGenerator.CreateQueryDataView(this._prjPartManager.ProjectManager, reportConfiguration.Query);
			if (resultObjectsView == null) { return null; }

			// Recorded before the table is read, so the view is disposed even when GetDataTable
			// returns null or throws.
			this._queryViews.Add(resultObjectsView);

			PelberaDataTable dataTable = resultObjectsView.GetDataTable();

			// Change values are applied only when the part manager has a ChangesManager; unlike
			// the project-query path, an exception here reaches the caller.
			if (dataTable != null && this._prjPartManager.ChangesManager != null) {
				this._prjPartManager.ChangesManager.UpdateTableValues(dataTable);
			}

			return dataTable;
		}

		/// <summary>
		/// Resolves the report's referenced Project Query and builds its merged table
		/// via the MergedTableBuilder.
		/// </summary>
		private PelberaDataTable PrepareProjectQueryDataTable(PlantReporterConfig.ReportConfiguration reportConfiguration)
		{
			var queries = SettingsManager.Instance.Queries;
			// A null Queries collection and an unknown name both end in the warning below and a
			// null table.
			ProjectQuery query = queries?.Get(reportConfiguration.ProjectQueryName);
			if (query == null) {
				Log.Warn(
					$"[PrepareProjectQueryDataTable] report \"{reportConfiguration.Name}\" references the unknown Data View \"{reportConfiguration.ProjectQueryName}\"");
				return null;
			}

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

			if (dataTable != null) {
				// Tracked so that Dispose releases it.
				this._mergedTables.Add(dataTable);
				// A failure while applying change values is logged and the table is still
				// returned, since it is already built and tracked.
				try {
					// Tracking-change columns for configured properties on the merged table.
					this._prjPartManager.ChangesManager?.UpdateTableValues(dataTable);
				} catch (Exception ex) {
					Log.Warn("[PrepareProjectQueryDataTable] UpdateTableValues on merged table failed", ex);
				}
			}

			return dataTable;
		}
		#endregion

		#region public methods

		public override void Dispose()
		{
			// The query views created per report are not owned by any node,
			// so they are disposed here together with the merged tables.
			foreach (MultiClassDataView mcdView in this._queryViews) {
				mcdView?.Dispose();
			}
			this._queryViews.Clear();

			// Merged tables are disposed after the query views and before the root node, and both
			// lists are cleared so a second Dispose finds them empty.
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
