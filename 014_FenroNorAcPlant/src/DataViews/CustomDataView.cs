using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A user-defined view: its levels (a class and a property each) group the objects into a tree.
    /// The root node holds the objects of the first level's class; below a node of depth d stand one
    /// node per distinct value of level d's property, each holding the objects with that value.
    /// With drawing scope only the given drawings are read; with filtered ids only those rows stay.
    /// </summary>
    public class CustomDataView : HierarchicalDataView
    {
        /// <summary>The name, scope and levels of a custom view.</summary>
        public class CustomViewInfo
        {
            private readonly List<CustomViewItem.Level> _levels = new List<CustomViewItem.Level>();

            public CustomViewInfo(DataViewScope scope, string name)
            {
                ViewScope = scope;
                Name = name;
            }

            public DataViewScope ViewScope { get; }

            public bool IsDrawingScope => ViewScope == DataViewScope.Drawing;

            public string Name { get; }

            public IList<CustomViewItem.Level> Levels => _levels;

            public void AddLevel(string objectName, string property)
            {
                _levels.Add(new CustomViewItem.Level(objectName, property));
            }
        }

        private readonly CustomViewInfo _info;
        private CustomNodeView _rootNode;

        public CustomDataView(IDatabase_ database, bool readOnlyMode, CustomViewInfo customViewInfo, StringCollection drawingIds, bool is2009,
            DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : this(database, readOnlyMode, customViewInfo, drawingIds, is2009, null, dataViewObjectTypeFlag, npoxUtils)
        {
        }

        public CustomDataView(IDatabase_ database, bool readOnlyMode, CustomViewInfo customViewInfo, StringCollection drawingIds, bool is2009,
            List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : base(database, readOnlyMode, filteredObjectIds, dataViewObjectTypeFlag, false,
                  customViewInfo.IsDrawingScope ? drawingIds : null, npoxUtils)
        {
            _info = customViewInfo;
        }

        public override NodeView GetRootNode()
        {
            if (_rootNode == null && _info.Levels.Count > 0)
                _rootNode = new CustomNodeView(this, null, 0, _info.Name, null);
            return _rootNode;
        }

        public override NodeViewCollection GetChildNodes(NodeView parentNodeView)
        {
            var nodes = new NodeViewCollection();
            if (!(parentNodeView is CustomNodeView node) || node.Depth >= _info.Levels.Count) return nodes;
            string property = _info.Levels[node.Depth].Property;
            PelberaDataTable table = node.GetDataTable();
            property = PropertyColumn(table, property);
            if (property == null) return nodes;
            IEnumerable<string> values = table.Rows.Cast<PelberaDataRow>()
                .Select(r => r[property]?.ToString() ?? string.Empty).Distinct().OrderBy(v => v);
            foreach (string value in values)
                nodes.Add(new CustomNodeView(this, node, node.Depth + 1, value, value));
            return nodes;
        }

        public override PelberaDataTable PrepareDataTable(NodeView nodeView)
        {
            if (!(nodeView is CustomNodeView node)) return null;
            // A value node holds the rows of its parent's class whose grouping property has that value.
            int classLevel = node.ParentNode == null ? 0 : node.Depth - 1;
            PelberaDataTable table = ReadClass(_info.Levels[classLevel].Object);
            if (table == null) return null;
            var remove = new List<PelberaDataRow>();
            if (node.ParentNode != null)
            {
                string property = PropertyColumn(table, _info.Levels[classLevel].Property);
                remove.AddRange(table.Rows.Cast<PelberaDataRow>().Where(r => (r[property]?.ToString() ?? string.Empty) != node.Value));
            }
            if (FilteredObjectIds != null)
            {
                var keep = new HashSet<PlantObjectId>(FilteredObjectIds);
                remove.AddRange(table.Rows.Cast<PelberaDataRow>().Where(r => !keep.Contains(r.PlantObjectId)));
            }
            foreach (PelberaDataRow row in remove.Distinct().ToList())
                table.Rows.Remove(row);
            table.AcceptChanges();
            return table;
        }

        /// <summary>The column of the table that holds the property (named after its class: "Class_Property"); null when it has none.</summary>
        private static string PropertyColumn(PelberaDataTable table, string property)
        {
            if (table == null || string.IsNullOrEmpty(property)) return null;
            if (table.Columns.Contains(property)) return property;
            return table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).FirstOrDefault(n => n.EndsWith("_" + property));
        }

        private PelberaDataTable ReadClass(string className)
        {
            using (var view = new MultiClassDataView(Database, SelectedDrawings, ReadOnlyMode, DataViewObjectTypeFlag, false, NPOxUtils))
            {
                view.AddClassDefinition(className);
                return view.GetDataTable();
            }
        }

        public override List<PlantObjectId> GetNodeRowIds(NodeView nodeView)
        {
            PelberaDataTable table = nodeView.GetDataTable();
            return table?.Rows.Cast<PelberaDataRow>().Select(r => r.PlantObjectId).Distinct().ToList() ?? new List<PlantObjectId>();
        }

        /// <summary>The value nodes are built again from the node's table when it is read next.</summary>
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
