/*
 * Top of the tree: it has no parent, and its identifier and name are both "Root".
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    internal class RootDataNode : DataNode
    {
        #region Constructor

        public RootDataNode(TreeDataModel dataModel) : 
            base(dataModel, null, DataNodeType.Root, "Root", "Root")
        { }

        #endregion Constructor
    }
}
