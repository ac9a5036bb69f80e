/*
 * Tree node for PlantReporterQueryDataView: a node holding a ReportInfo is a report leaf named
 * after it, and one without is either the root, shown with a fixed label, or an unnamed node.
 */
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager.Reports
{
	internal class PlantReporterQueryNodeView : NodeView
	{
		private const string RootDisplayName = "PR Report Data";
		private readonly PlantReporterDataView.ReportInfo _reportInfo;

		internal PlantReporterQueryNodeView(HierarchicalDataView parentDataView, PlantReporterQueryNodeView baseView, PelberaDataTable aqaDataTable, PlantReporterDataView.ReportInfo reportInfo)
			: base(parentDataView, baseView, aqaDataTable)
		{
			this._reportInfo = reportInfo;
		}

		public override string Name
		{
			get
			{
				if (this._reportInfo != null) {
					return this._reportInfo.Name;
				}

				// Without a report, a node with no parent is the root and gets the fixed label;
				// any other node shows an empty name.
				return this.ParentNode != null ? string.Empty : RootDisplayName;
			}
		}

		public override string DisplayName
		{
			get
			{
				if (this._reportInfo != null) {
					return this._reportInfo.Name;
				}

				return this.ParentNode != null ? string.Empty : RootDisplayName;
			}
		}

		public override bool HasHierarchicalData
		{
			get { return false; }
		}

		internal PlantReporterDataView.ReportInfo ReportInfo => this._reportInfo;
	}
}
