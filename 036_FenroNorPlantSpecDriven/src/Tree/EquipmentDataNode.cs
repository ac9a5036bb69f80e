/*
 * Equipment object node: NodeType is fixed to Equipment and the PlantObjectId is kept by
 * ObjectDataNode. IsP3DObject is false, which makes IsPidObject true.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class EquipmentDataNode : ObjectDataNode
   {
      #region Public Constructors

      public EquipmentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId) : base(dataModel, parentNode, DataNodeType.Equipment, id, name, objId)
      {
      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }
}
