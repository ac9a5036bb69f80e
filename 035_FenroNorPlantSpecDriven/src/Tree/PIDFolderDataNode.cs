/*
 * Fixed folder node with the constant identifier Id, display name "P&ID" and node type PIDFolder.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    internal class PIDFolderDataNode : DataNode
    {
        #region Private Fields

        public const string Id = "PIDFolder";

        #endregion

        #region Constructor

        public PIDFolderDataNode(TreeDataModel dataModel, DataNode parentNode) :
            base(dataModel, parentNode, DataNodeType.PIDFolder, Id, "P&ID")
        { }

        #endregion Constructor
    }
}
