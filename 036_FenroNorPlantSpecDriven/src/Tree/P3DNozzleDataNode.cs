/*
 * Nozzle node on the P3D side, typed P3DNozzle. IsP3DObject is true, so IsPidObject is false.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class P3DNozzleDataNode : ObjectDataNode
   {
      #region Public Constructors

      public P3DNozzleDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId) : base(dataModel, parentNode, DataNodeType.P3DNozzle, id, name, objId)
      {
      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return true; } }

      #endregion Public Properties
   }
}
