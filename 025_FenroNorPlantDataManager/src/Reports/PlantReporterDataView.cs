/*
 * Shows a collection of report entries as a two-level tree: a root node created lazily on first
 * request, with one leaf per ReportInfo in collection order. Table data is produced only when
 * PrepareDataTable is asked for a report node. It finds the report configuration by file path in
 * the shared settings collection, loads and caches it on a miss, then runs its query against the
 * current project. If IncludePOs is false, each tree method returns null or an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using log4net;

using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using ACP = FenroNor.ElriTor.ACP;
using PlantReporterConfig = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;

namespace FenroNor.PlantDataManager.Reports
{
	internal class PlantReporterDataView : HierarchicalDataView
	{
		#region Fields

		/// <summary>
		/// Held so that GetChildNodes and PrepareDataTable can tell the root from report nodes by
		/// reference; stays null until GetRootNode runs.
		/// </summary>
		private PlantReporterNodeView _rootNode;
		private readonly Collection<ReportInfo> _reports;
		private readonly ProjectPartManager _prjPartManager;

		#endregion

		#region ICONSTRUCTORS

		/// <summary>
		/// Same as the full constructor, with no object-id filter passed to the base view.
		/// </summary>
		public PlantReporterDataView(ProjectPartManager prjPartManager, IDatabase_ database, bool readOnlyMode, Collection<ReportInfo> reports, DataViewObjectType dataViewObjectType, ACP.INPOUtils npoxUtils)
			: this(prjPartManager, database, readOnlyMode, reports, null, dataViewObjectType, npoxUtils)
		{
		}

		private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

		public PlantReporterDataView(ProjectPartManager prjPartManager, IDatabase_ database, bool readOnlyMode, Collection<ReportInfo> reports, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectType, ACP.INPOUtils npoxUtils)
			: base(database, readOnlyMode, filteredObjectIds, dataViewObjectType, false, null, npoxUtils)
		{
			if (reports == null) {
				throw new ArgumentNullException(nameof(reports));
			}

			this._prjPartManager = prjPartManager;
			this._reports = reports;
		}

		#endregion

		#region public methods

		public override NodeView GetRootNode()
		{
			// With plant objects excluded the view has no root, and callers get no children or
			// data either.
			if (!this.IncludePOs) { return null; }

			if (this._rootNode == null) {
				this._rootNode = new PlantReporterNodeView(this, null, null, null);
			}

			return this._rootNode;
		}

		public override NodeViewCollection GetChildNodes(NodeView parentNodeView)
		{
			if (!this.IncludePOs) { return new NodeViewCollection(); }

			if (parentNodeView == null) {
				throw new ArgumentNullException(nameof(parentNodeView));
			}

			if (!(parentNodeView is PlantReporterNodeView thisNode)) {
				throw new ArgumentException("Invalid argument", nameof(parentNodeView));
			}

			NodeViewCollection nodes = new NodeViewCollection();

			// Only the root has children, so a report node gets an empty collection and the tree
			// stays two levels deep.
			if (ReferenceEquals(parentNodeView, this._rootNode)) {
				foreach (ReportInfo reportInfo in this._reports) {
					PelberaDataTable dataTable = null;

					// Leaves are built without a table; their rows come from PrepareDataTable when
					// asked for.
					PlantReporterNodeView node = new PlantReporterNodeView(this, thisNode, dataTable, reportInfo);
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

			if (!(nodeView is PlantReporterNodeView reporterNodeView)) { throw new ArgumentException("Invalid arg", nameof(nodeView)); }
			// The root carries no report and so has no table.
			if (ReferenceEquals(reporterNodeView, this._rootNode)) { return null; }

			if (reporterNodeView.ReportInfo == null) { return null; }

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

		private PelberaDataTable PrepareDataTable(ReportInfo repInfo)
		{
			PelberaDataTable dataTable = null;

			if (repInfo != null) {

				PlantReporterConfig.ReportConfigurationCollection reportConfigurationCollection = SettingsManager.Instance.ReportConfigurationCollection;

				// The file path is the cache key: a second report with the same path reuses the
				// configuration loaded for the first. When Load returns null nothing is cached, so
				// the next request tries to load it again.
				PlantReporterConfig.ReportConfiguration rc = reportConfigurationCollection[repInfo.FullFilePath];
				if (rc == null) {
					rc = PlantReporterConfig.ReportConfiguration.Instance.Load(repInfo.FullFilePath, true);
					if (rc == null) { return dataTable; }
					reportConfigurationCollection.Add(repInfo.FullFilePath, rc);
				}

				// Each call runs the query anew; the resulting table is not kept by this view.
				dataTable = ReportDataGenerator.GetQueryData(Manager.Instance.CurrentProject, rc.Query, true);
			}

			return dataTable;
		}

		#endregion

		#region public methods
		public override void Dispose()
		{
			if (this._rootNode != null) {
				this._rootNode.Dispose();
			}
		}
		#endregion

		#region inner classes

		/// <summary>
		/// Copies name and path from the configuration when built, so a null configuration throws
		/// at construction; the path is the key used for the settings lookup.
		/// </summary>
		public class ReportInfo
		{
			#region Fields

			private readonly string _name;
			private readonly string _fullFilePath;
			private PlantReporterConfig.ReportConfiguration _reportConfiguration;

			#endregion

			#region ICONSTRUCTORS

			public ReportInfo(PlantReporterConfig.ReportConfiguration reportConfiguration)
			{
				this._name = reportConfiguration.Name;
				this._fullFilePath = reportConfiguration.FileName;
				this._reportConfiguration = reportConfiguration;
			}
			#endregion

			#region public methods
			public string Name => this._name;
			public string FullFilePath => this._fullFilePath;
			public PlantReporterConfig.ReportConfiguration ReportConfiguration => this._reportConfiguration;
			#endregion
		}

		#endregion
	}
}
