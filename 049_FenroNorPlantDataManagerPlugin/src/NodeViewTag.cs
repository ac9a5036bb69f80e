/*
 * Carries a NodeView, and optionally its PelberaDataView and sort state, as the tag of a tree-list
 * node. It can also rebuild that node's name path.
 */
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Sort;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
   internal class NodeViewTag
   {
      private static ILog Log => LogHelper.Log();

      public NodeViewTag( NodeView nodeView, PelberaDataView dataView = null )
      {
         NodeView = nodeView;
         DataView = dataView;
      }

      public PelberaDataView DataView { get; set; }

      public NodeView NodeView { get; private set; }

      public SortInfo SortInfo { get; set; }

      /// <summary>
      /// Builds the path from the top down and leaves out the topmost ancestor. Called on Line in
      /// Root &gt; Area &gt; Line, it inserts Line, then Area, and stops at Root because Root has
      /// no parent, giving [Area, Line]. A root node yields only its own name.
      /// </summary>
      public System.Collections.Specialized.StringCollection GetNodePath()
      {
         var strCol = new System.Collections.Specialized.StringCollection();
         NodeView node = NodeView;
         strCol.Insert( 0, node.Name );

         for (NodeView parent = node.ParentNode; parent != null && parent.ParentNode != null; parent = parent.ParentNode)
         {
            strCol.Insert( 0, parent.Name );
         }

         return strCol;
      }
   }
}
