using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The reports of the project as a tree: a root node with one child node per report, each with the
    /// objects of the classes its definition names.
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

        /// <summary>
        /// The rows of a report: the objects of the classes its definition file names (Class elements
        /// with a Name, in this build's report definitions), one table over all of them; only the
        /// filtered objects when the view has a filter. The root node holds no table.
        /// </summary>
        public override PelberaDataTable PrepareDataTable(NodeView nodeView)
        {
            ReportInfo report = (nodeView as ReportNodeView)?.ReportInfo;
            if (report == null || !File.Exists(report.FullFilePath)) return null;
            List<string> classes = XDocument.Load(report.FullFilePath).Descendants("Class")
                .Select(c => (string)c.Attribute("Name")).Where(n => !string.IsNullOrEmpty(n)).ToList();
            if (classes.Count == 0) return null;
            PelberaDataTable table;
            using (var view = new MultiClassDataView(Database, SelectedDrawings, ReadOnlyMode, DataViewObjectTypeFlag, false, NPOxUtils))
            {
                foreach (string className in classes)
                    view.AddClassDefinition(className);
                table = view.GetDataTable();
            }
            RemoveFilteredOutRows(table);
            return table;
        }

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
