/*
 * Pipe line group node on the P3D side, typed P3DPipeLineGroup, with IsP3DObject true. Besides its
 * PlantObjectId it keeps an optional drawing id, which is null when the caller has none.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   #region Internal Classes

   internal class P3DLineGroupDataNode : ObjectDataNode
   {
      #region Private Fields

      private readonly int? _dwgId;

      #endregion Private Fields

      #region Public Constructors

      public P3DLineGroupDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId, int? dwgId) : base(dataModel, parentNode, DataNodeType.P3DPipeLineGroup, id, name, objId)
      {
         this._dwgId = dwgId;
      }

      #endregion Public Constructors

      #region Public Properties
      public int? DwgId => _dwgId;

      public override bool IsP3DObject { get { return true; } }


      #endregion Public Properties
   }
}

#endregion Internal Classes
