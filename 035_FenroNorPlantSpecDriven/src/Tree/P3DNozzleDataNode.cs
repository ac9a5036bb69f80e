/*
 * Object node for a P3D nozzle, with its type fixed to P3DNozzle; IsP3DObject is true, so
 * IsPidObject is false.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class P3DNozzleDataNode : ObjectDataNode
    {
        #region Constructor

        public P3DNozzleDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, DataNodeType.P3DNozzle, id, name, objId)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => true;

        #endregion Public Properties and methods
    }
}
