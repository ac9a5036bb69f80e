using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A data view whose rows are shown as a tree of <see cref="NodeView"/>s: a root node, child
    /// nodes and a table per node, which the derived view builds.
    /// </summary>
    public abstract class HierarchicalDataView : SimpleDataView
    {
        protected HierarchicalDataView(IDatabase_ database, bool readOnlyMode, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag, bool mergeRows, StringCollection selectedDrawings, INPOUtils npoxUtils)
            : base(database, readOnlyMode, dataViewObjectTypeFlag, npoxUtils)
        {
            FilteredObjectIds = filteredObjectIds;
            MergeRows = mergeRows;
            SelectedDrawings = selectedDrawings;
        }

        /// <summary>When set, only these objects are shown.</summary>
        public List<PlantObjectId> FilteredObjectIds { get; }

        public bool MergeRows { get; }

        public StringCollection SelectedDrawings { get; }

        /// <summary>Whether the view shows placed objects.</summary>
        public bool IncludePOs => (DataViewObjectTypeFlag & DataViewObjectType.Placed) != 0;

        public abstract NodeView GetRootNode();

        public abstract NodeViewCollection GetChildNodes(NodeView parentNodeView);

        public abstract PelberaDataTable PrepareDataTable(NodeView nodeView);

        public abstract List<PlantObjectId> GetNodeRowIds(NodeView nodeView);

        public abstract void RefreshChildNodes(NodeView nodeView, NodeViewCollection childNodes);

        /// <summary>Takes the rows of objects that the filter doesn't hold out of the table; nothing without a filter.</summary>
        protected void RemoveFilteredOutRows(PelberaDataTable table)
        {
            if (table == null || FilteredObjectIds == null) return;
            var keep = new HashSet<PlantObjectId>(FilteredObjectIds);
            foreach (PelberaDataRow row in table.Rows.Cast<PelberaDataRow>().Where(r => !keep.Contains(r.PlantObjectId)).ToList())
                table.Rows.Remove(row);
            table.AcceptChanges();
        }

        /// <summary>The table of the root node.</summary>
        public override PelberaDataTable GetDataTable() => GetRootNode()?.GetDataTable();
    }
}
