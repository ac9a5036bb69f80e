/*
 * Fixed folder node with the constant identifier Id, display name "3D" and node type P3DFolder.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    internal class P3DFolderDataNode : DataNode
    {
        #region Private Fields
        
        public const string Id = "P3dFolder";

        #endregion

        #region Constructor

        public P3DFolderDataNode(TreeDataModel dataModel, DataNode parentNode) : 
            base(dataModel, parentNode, DataNodeType.P3DFolder, Id, "3D")
        { }

        #endregion Constructor
    }
}
