/*
 * Object node for equipment, with its type fixed to Equipment; IsP3DObject is false, so the
 * inherited IsPidObject is true and the image lookup uses the non-P3D flag.
 */
using FenroNor.ElriTor;
using log4net;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class EquipmentDataNode : ObjectDataNode
    {
        #region Constructor

        public EquipmentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, DataNodeType.Equipment, id, name, objId)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => false;

        #endregion Public Properties and methods
    }
}
