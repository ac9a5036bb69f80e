/*
 * Tree root whose parent is null and whose identifier and name are both "Root"; the null parent is
 * what ends the path walks.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class RootDataNode : DataNode
   {
      #region Public Constructors

      public RootDataNode(TreeDataModel dataModel) : base(dataModel, null, DataNodeType.Root, "Root", "Root")
      {
      }

      #endregion Public Constructors
   }
}
