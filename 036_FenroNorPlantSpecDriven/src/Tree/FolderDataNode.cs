/*
 * Generic folder node whose identifier and display name are both given by the caller.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class FolderDataNode : DataNode
   {
      #region Public Constructors

      public FolderDataNode(TreeDataModel dataModel, DataNode parentNode, string identifier, string name) : base(dataModel, parentNode, DataNodeType.Folder, identifier, name)
      {
      }

      #endregion Public Constructors
   }
}
