/*
 * Generic node of type Folder; the caller supplies both the identifier and the display name.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    internal class FolderDataNode : DataNode
    {
        #region Constructor

        public FolderDataNode(TreeDataModel dataModel, DataNode parentNode, string identifier, string name) : 
            base(dataModel, parentNode, DataNodeType.Folder, identifier, name)
        { }

        #endregion Constructor
    }
}
