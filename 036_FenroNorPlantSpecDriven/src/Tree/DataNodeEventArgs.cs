/*
 * Event payload pairing a DataNode with the DataNodeAction that happened to it. Both values are
 * set once in the constructor and exposed read-only, so handlers cannot change them.
 */
using System;

namespace FenroNor.PlantSpecDriven.Tree
{
   internal class DataNodeEventArgs : EventArgs
   {
      #region Private Fields

      private readonly DataNode _node;

      private readonly DataNodeAction _action;

      #endregion Private Fields

      #region Public Constructors

      public DataNodeEventArgs(DataNode node, DataNodeAction nodeAction)
      {
         _node = node;
         this._action = nodeAction;
      }

      #endregion Public Constructors

      #region Public Properties

      public DataNode Node => _node;

      public DataNodeAction Action => _action;

      #endregion Public Properties
   }
}
