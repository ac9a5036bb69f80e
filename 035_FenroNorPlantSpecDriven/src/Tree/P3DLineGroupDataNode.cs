/*
 * Object node for a P3D line group, with its node type fixed to P3DPipeLineGroup and IsP3DObject
 * true. It also stores an optional drawing id, which is null when the caller passes none.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class P3DLineGroupDataNode : ObjectDataNode
    {
        #region Private Fields

        private readonly int? _dwgId;

        #endregion

        #region Constructor

        public P3DLineGroupDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId, int? dwgId) :
            base(dataModel, parentNode, DataNodeType.P3DPipeLineGroup, id, name, objId)
        {
            _dwgId = dwgId;
        }

        #endregion Constructor

        #region Public Properties and methods

        public int? DwgId => _dwgId;

        public override bool IsP3DObject => true;

        #endregion Public Properties and methods
    }
}
