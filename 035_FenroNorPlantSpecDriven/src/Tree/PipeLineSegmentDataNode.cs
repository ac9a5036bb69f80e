/*
 * Object node for a pipeline segment, with its type fixed to PipeLineSegment; IsP3DObject is
 * false, so IsPidObject is true.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class PipeLineSegmentDataNode : ObjectDataNode
    {
        #region Constructor

        public PipeLineSegmentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId) :
            base(dataModel, parentNode, DataNodeType.PipeLineSegment, id, name, objId)
        { }

        #endregion Constructor

        #region Public Properties and methods

        public override bool IsP3DObject => false;

        #endregion Public Properties and methods
    }
}
