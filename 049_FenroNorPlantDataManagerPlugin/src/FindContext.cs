/*
 * Holds one find location: a tree-list node, a row index and a property name. All three are set
 * once in the constructor and cannot be changed from outside the class.
 */
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
   internal class FindContext
   {
      private static ILog Log => LogHelper.Log();

      public FindContext(DevExpress.XtraTreeList.Nodes.TreeListNode node, int index, string property )
      {
         TreeNode = node;
         RowIndex = index;
         Property = property;
      }

      public DevExpress.XtraTreeList.Nodes.TreeListNode TreeNode { get; private set; }
      public int RowIndex { get; private set; }
      public string Property { get; private set; }
    }
}
