/*
 * Pipe line segment node typed PipeLineSegment, with its PlantObjectId held by ObjectDataNode.
 * IsP3DObject is false, so it counts as a Pid object.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class PipeLineSegmentDataNode : ObjectDataNode
   {
      #region Public Constructors

      public PipeLineSegmentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId) : base(dataModel, parentNode, DataNodeType.PipeLineSegment, id, name, objId)
      {
      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }
}
