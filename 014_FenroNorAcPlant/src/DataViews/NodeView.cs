using System;
using System.Collections.Generic;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// One node of a <see cref="HierarchicalDataView"/>: it has a name, a parent node, the table of
    /// its rows and child nodes, which its data view builds on demand.
    /// </summary>
    public abstract class NodeView : IDisposable
    {
        private PelberaDataTable _dataTable;
        private NodeViewCollection _childNodes;

        protected NodeView(HierarchicalDataView parentDataView, NodeView parentNode, PelberaDataTable dataTable)
        {
            ParentDataView = parentDataView;
            ParentNode = parentNode;
            _dataTable = dataTable;
        }

        public HierarchicalDataView ParentDataView { get; }

        public NodeView ParentNode { get; }

        public abstract string Name { get; }

        public abstract string DisplayName { get; }

        public virtual bool HasHierarchicalData => true;

        /// <summary>Whether the child nodes were already asked of the data view.</summary>
        public bool IsExplored => _childNodes != null;

        /// <summary>The child nodes, asked of the data view on first use.</summary>
        public NodeViewCollection GetChildNodes()
        {
            if (_childNodes == null)
            {
                _childNodes = ParentDataView.GetChildNodes(this) ?? new NodeViewCollection();
            }
            return _childNodes;
        }

        /// <summary>The table of the node's rows, prepared by the data view on first use.</summary>
        public PelberaDataTable GetDataTable()
        {
            if (_dataTable == null)
            {
                _dataTable = ParentDataView.PrepareDataTable(this);
            }
            return _dataTable;
        }

        public virtual List<PlantObjectId> GetRowIds() => ParentDataView.GetNodeRowIds(this);

        /// <summary>
        /// Drops the node's table so that it is read again, and lets the data view refresh the child
        /// nodes; with <paramref name="descendants"/> the child nodes refresh too.
        /// </summary>
        public void Refresh(bool descendants = true)
        {
            _dataTable = null;
            if (_childNodes != null)
            {
                ParentDataView.RefreshChildNodes(this, _childNodes);
                if (descendants)
                {
                    foreach (NodeView child in _childNodes)
                    {
                        child.Refresh(true);
                    }
                }
            }
        }

        public virtual void Dispose()
        {
            if (_childNodes != null)
            {
                foreach (NodeView child in _childNodes)
                {
                    child.Dispose();
                }
                _childNodes = null;
            }
        }
    }
}
