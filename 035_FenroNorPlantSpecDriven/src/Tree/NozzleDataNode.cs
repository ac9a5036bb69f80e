/*
 * Object node for a nozzle, with its type fixed to Nozzle; IsP3DObject is false, so the inherited
 * IsPidObject is true.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class NozzleDataNode : ObjectDataNode
    {
        #region Constructor

        public NozzleDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, DataNodeType.Nozzle, id, name, objId)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => false;

        #endregion Public Properties and methods
    }
}
