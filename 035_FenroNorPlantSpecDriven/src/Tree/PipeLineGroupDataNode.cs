/*
 * Object node for a pipeline group, with its node type fixed to PipeLineGroup and IsP3DObject
 * false. It also stores an optional drawing id, which is null when the caller passes none.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class PipeLineGroupDataNode : ObjectDataNode
    {
        #region Private Fields

        private readonly int? _dwgId;

        #endregion

        #region Constructor

        public PipeLineGroupDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId, int? dwgId) :
            base(dataModel, parentNode, DataNodeType.PipeLineGroup, id, name, objId)
        {
            _dwgId = dwgId;
        }

        #endregion Constructor

        #region Public Properties and methods

        public int? DwgId => _dwgId;

        public override bool IsP3DObject => false;

        #endregion Public Properties and methods
    }
}
