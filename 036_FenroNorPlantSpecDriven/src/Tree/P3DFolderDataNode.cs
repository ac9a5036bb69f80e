/*
 * Fixed folder node whose identifier is "P3dFolder", taken from its Id constant, and whose display
 * name is "3D".
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class P3DFolderDataNode : DataNode
   {
      #region Public Constructors

      public const string Id = "P3dFolder";
      public P3DFolderDataNode(TreeDataModel dataModel, DataNode parentNode) : base(dataModel, parentNode, DataNodeType.P3DFolder, Id, "3D")
      {
      }

      #endregion Public Constructors
   }
}
