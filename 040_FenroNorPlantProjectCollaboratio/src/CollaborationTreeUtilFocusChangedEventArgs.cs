/*
 * Carries a focused tree node and its bound collaboration data record to event handlers; both are
 * set once in the constructor and exposed read-only.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantProjectCollaboration
{
    /// <summary>
    /// Collaboration tree event Args
    /// </summary>
    public class CollaborationTreeUtilFocusChangedEventArgs : EventArgs
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public CollaborationTreeUtilFocusChangedEventArgs(CollaborationDataNodeBase nodeData, TreeListNode node)
        {
            NodeData = nodeData;
            Node = node;
        }

        public TreeListNode Node { get; }

        public CollaborationDataNodeBase NodeData { get; }
    }
}
