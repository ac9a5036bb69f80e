/*
 * Immutable event payload pairing a tree node with the DataNodeAction that happened to it; both
 * values are fixed when the object is constructed.
 */
using System;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class DataNodeEventArgs : EventArgs
    {
        #region Private Fields

        private readonly DataNode _node;

        private readonly DataNodeAction _action;

        #endregion

        #region Constructor

        public DataNodeEventArgs(DataNode node, DataNodeAction nodeAction)
        {
            _node = node;
            _action = nodeAction;
        }

        #endregion

        #region Public Properties

        public DataNode Node => _node;

        public DataNodeAction Action => _action;

        #endregion
    }
}
