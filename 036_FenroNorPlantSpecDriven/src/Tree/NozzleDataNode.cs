/*
 * Nozzle node typed Nozzle, with its PlantObjectId held by ObjectDataNode. IsP3DObject is false,
 * so IsPidObject is true.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class NozzleDataNode : ObjectDataNode
   {
      #region Public Constructors

      public NozzleDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId) : base(dataModel, parentNode, DataNodeType.Nozzle, id, name, objId)
      {
      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }
}
