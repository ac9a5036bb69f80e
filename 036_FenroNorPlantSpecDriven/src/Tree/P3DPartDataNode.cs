/*
 * Node for a single part on the P3D side, typed P3DPart. IsP3DObject is true, which also steers
 * the model's image lookup for it.
 */
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
   #region Internal Classes

   internal class P3DPartDataNode : ObjectDataNode
   {
      #region Public Constructors

      public P3DPartDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId) : base(dataModel, parentNode, DataNodeType.P3DPart, id, name, objId)
      {
      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return true; } }

      #endregion Public Properties
   }
}

#endregion Internal Classes
