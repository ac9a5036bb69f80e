/*
 * Object node for a P3D part, with its type fixed to P3DPart; IsP3DObject is true, so IsPidObject
 * is false.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class P3DPartDataNode : ObjectDataNode
    {
        #region Constructor

        public P3DPartDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, DataNodeType.P3DPart, id, name, objId)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => true;

        #endregion Public Properties and methods
    }
}
