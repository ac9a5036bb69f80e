using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The reports of the project as a tree: a root node with one child node per report. The report
    /// definitions are read by the CAD host's report creator, which is not part of this suite, so a
    /// report node holds no table of its own here.
    /// </summary>
    public class ProjectReportsDataView : HierarchicalDataView
    {
        /// <summary>The name and definition file of one project report.</summary>
        public class ReportInfo
        {
            public ReportInfo(string name, string fullFilePath)
            {
                Name = name;
                FullFilePath = fullFilePath;
            }

            public string Name { get; }

            public string FullFilePath { get; }
        }

        private readonly Collection<ReportInfo> _reports;
        private ReportNodeView _rootNode;

        public ProjectReportsDataView(IDatabase_ database, bool readOnlyMode, Collection<ReportInfo> reports,
            DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : this(database, readOnlyMode, reports, null, dataViewObjectTypeFlag, npoxUtils)
        {
        }

        public ProjectReportsDataView(IDatabase_ database, bool readOnlyMode, Collection<ReportInfo> reports,
            List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : base(database, readOnlyMode, filteredObjectIds, dataViewObjectTypeFlag, false, null, npoxUtils)
        {
            _reports = reports ?? new Collection<ReportInfo>();
        }

        public override NodeView GetRootNode() => _rootNode ?? (_rootNode = new ReportNodeView(this, null, null));

        public override NodeViewCollection GetChildNodes(NodeView parentNodeView)
        {
            var nodes = new NodeViewCollection();
            if (ReferenceEquals(parentNodeView, _rootNode))
            {
                foreach (ReportInfo report in _reports)
                    nodes.Add(new ReportNodeView(this, parentNodeView, report));
            }
            return nodes;
        }

        public override PelberaDataTable PrepareDataTable(NodeView nodeView) => null;

        public override List<PlantObjectId> GetNodeRowIds(NodeView nodeView)
        {
            PelberaDataTable table = nodeView.GetDataTable();
            return table?.Rows.Cast<PelberaDataRow>().Select(r => r.PlantObjectId).Distinct().ToList() ?? new List<PlantObjectId>();
        }

        /// <summary>The list of reports does not change while the view lives.</summary>
        public override void RefreshChildNodes(NodeView nodeView, NodeViewCollection childNodes)
        {
        }

        public override void Dispose()
        {
            _rootNode?.Dispose();
            _rootNode = null;
        }
    }
}
