/*
 * Equipment node on the P3D side, typed P3DEquipment. IsP3DObject is true, so IsPidObject is false
 * and the image lookup uses the P3D flag.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class P3DEquipmentDataNode : ObjectDataNode
   {
      #region Public Constructors

      public P3DEquipmentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId) : base(dataModel, parentNode, DataNodeType.P3DEquipment, id, name, objId)
      {
      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return true; } }

      #endregion Public Properties
   }
}
