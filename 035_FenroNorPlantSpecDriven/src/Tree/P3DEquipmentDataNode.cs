/*
 * Object node for P3D equipment, with its type fixed to P3DEquipment; IsP3DObject is true, so
 * IsPidObject is false.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class P3DEquipmentDataNode : ObjectDataNode
    {
        #region Constructor

        public P3DEquipmentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, DataNodeType.P3DEquipment, id, name, objId)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => true;

        #endregion Public Properties and methods
    }
}
