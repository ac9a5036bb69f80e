/*
 * Carries a focused tree-list node and its bound collaboration record as event data. Both values
 * are set once in the constructor and exposed read-only.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantProjectCollaboration
{
    public class CollaborationTreeUtilFocusChangedEventArgs : EventArgs
    {
        /// <summary>The logger for this class</summary>
        private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        #region Constructors and Destructor

        /// <summary>
        /// Neither argument is checked for null, so handlers may receive null values.
        /// </summary>
        public CollaborationTreeUtilFocusChangedEventArgs(CollaborationDataNodeBase nodeData, TreeListNode node)
        {
            NodeData = nodeData;
            Node = node;
        }

        #endregion

        #region Public Properties

        public TreeListNode Node { get; }

        public CollaborationDataNodeBase NodeData { get; }

        #endregion
    }
}
