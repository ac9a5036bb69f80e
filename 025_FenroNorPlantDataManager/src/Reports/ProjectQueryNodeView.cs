/*
 * Tree node for ProjectQueryDataView: a node with a ProjectQuery is a leaf named after the query,
 * and one without is the root, shown with a fixed label, or an unnamed node.
 */
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;

namespace FenroNor.PlantDataManager.Reports
{
	internal class ProjectQueryNodeView : NodeView
	{
		private const string RootDisplayName = "Data Views";
		private readonly ProjectQuery _query;

		internal ProjectQueryNodeView(HierarchicalDataView parentDataView, ProjectQueryNodeView baseView, PelberaDataTable aqaDataTable, ProjectQuery query)
			: base(parentDataView, baseView, aqaDataTable)
		{
			this._query = query;
		}

		public override string Name
		{
			get
			{
				if (this._query == null) {
					// A node with no query and no parent is the root; any other such node shows an
					// empty name.
					return this.ParentNode != null ? string.Empty : RootDisplayName;
				}

				return this._query.Name;
			}
		}

		public override string DisplayName
		{
			get
			{
				if (this._query == null) {
					return this.ParentNode != null ? string.Empty : RootDisplayName;
				}

				return this._query.Name;
			}
		}

		/// <summary>
		/// Reported as false for every node of this type, the root included.
		/// </summary>
		public override bool HasHierarchicalData
		{
			get { return false; }
		}

		internal ProjectQuery Query => this._query;
	}
}
