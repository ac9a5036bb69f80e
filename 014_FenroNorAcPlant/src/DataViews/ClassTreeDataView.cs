using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A hierarchical view along the class tree of the part database: the root node is the root
    /// class, the child nodes of a class are its derived classes, and the table of a node lists the
    /// objects of the class (and of its derived classes) placed in the selected drawings, or in the
    /// whole project when none are selected. With filtered object ids, only those rows stay.
    /// </summary>
    public abstract class ClassTreeDataView : HierarchicalDataView
    {
        private readonly IDatabase_ _database;
        private ClassNodeView _rootNode;

        protected ClassTreeDataView(IDatabase_ database, bool readOnlyMode, StringCollection selectedDrawings, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : base(database, readOnlyMode, filteredObjectIds, dataViewObjectTypeFlag, false, selectedDrawings, npoxUtils)
        {
            _database = database;
        }

        /// <summary>Rows of one pipe or signal line group in several drawings are merged into one row.</summary>
        public bool MergeLineGroupRows { get; protected set; }

        public string LineGroupDrawingNumberDelimiter { get; protected set; }

        /// <summary>Rows of one symbol in several drawings are merged into one row.</summary>
        public bool MergeSymbolRows { get; protected set; }

        public string SymbolRowsDrawingNumberDelimiter { get; protected set; }

        public override NodeView GetRootNode()
        {
            if (_rootNode == null)
            {
                IClassDefinition root = _database.GetRootClassDefinition();
                if (root != null)
                    _rootNode = new ClassNodeView(this, null, root);
            }
            return _rootNode;
        }

        public override NodeViewCollection GetChildNodes(NodeView parentNodeView)
        {
            var nodes = new NodeViewCollection();
            if (parentNodeView is ClassNodeView classNode && classNode.ClassDefinition.HasDerivedClasses)
            {
                foreach (IClassDefinition derived in ObjectClasses(classNode.ClassDefinition))
                    nodes.Add(new ClassNodeView(this, parentNodeView, derived));
            }
            return nodes;
        }

        public override PelberaDataTable PrepareDataTable(NodeView nodeView)
        {
            if (!(nodeView is ClassNodeView classNode)) return null;

            var view = new MultiClassDataView(_database, SelectedDrawings, ReadOnlyMode, DataViewObjectTypeFlag, false, NPOxUtils)
            {
                MergePipeAndSignalLineGroupRows = MergeLineGroupRows,
                LineGroupDrawingNumberDelimiter = LineGroupDrawingNumberDelimiter,
                MergeSymbolRows = MergeSymbolRows,
                SymbolRowsDrawingNumberDelimiter = SymbolRowsDrawingNumberDelimiter,
            };
            AddClassAndDerived(view, classNode.ClassDefinition);
            PelberaDataTable table = view.GetDataTable();
            if (table != null && _database is Database.PlantDatabase plantDatabase)
            {
                foreach (System.Data.DataColumn column in table.Columns)
                {
                    if (column is PelberaDataColumn dataColumn)
                        dataColumn.IsExtensionColumn = plantDatabase.IsExtensionColumn(classNode.ClassDefinition.Name, dataColumn.ColumnName);
                }
            }
            RemoveFilteredOutRows(table);
            table?.Rows.Cast<PelberaDataRow>().Where(r => !IsObjectClass(r.PlantObjectId.ClassName)).ToList().ForEach(table.Rows.Remove);
            return table;
        }

        private static void AddClassAndDerived(MultiClassDataView view, IClassDefinition classDefinition)
        {
            view.AddClassDefinition(classDefinition.Name);
            if (!classDefinition.HasDerivedClasses) return;
            foreach (IClassDefinition derived in ObjectClasses(classDefinition))
                AddClassAndDerived(view, derived);
        }

        /// <summary>
        /// Whether the rows of a class are objects: those of the host's own tables (PnPDrawings, PnPDataLinks,
        /// PnPProject …, named PnP…) are not, as the assembly properties leave them out; the class query joins
        /// each class with the drawings table, and a base class's query (PnPBase's) takes their rows too.
        /// </summary>
        private static bool IsObjectClass(string className) => className?.StartsWith("PnP", System.StringComparison.Ordinal) != true;

        /// <summary>The derived classes of a class whose rows are objects.</summary>
        private static IEnumerable<IClassDefinition> ObjectClasses(IClassDefinition classDefinition) =>
            classDefinition.GetDerivedClasses().Where(c => IsObjectClass(c.Name));

        public override List<PlantObjectId> GetNodeRowIds(NodeView nodeView)
        {
            PelberaDataTable table = nodeView.GetDataTable();
            return table?.Rows.Cast<PelberaDataRow>().Select(r => r.PlantObjectId).Distinct().ToList() ?? new List<PlantObjectId>();
        }

        /// <summary>The derived classes of a class do not change while the view lives.</summary>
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
