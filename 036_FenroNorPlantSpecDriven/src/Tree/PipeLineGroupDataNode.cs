/*
 * Pipe line group node typed PipeLineGroup, with IsP3DObject false. It also keeps an optional
 * drawing id that stays null when none is passed.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   internal class PipeLineGroupDataNode : ObjectDataNode
   {
      #region Private Fields

      private readonly int? _dwgId;

      #endregion Private Fields

      #region Public Constructors

      public PipeLineGroupDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId, int? dwgId) : base(dataModel, parentNode, DataNodeType.PipeLineGroup, id, name, objId)
      {
         this._dwgId = dwgId;
      }

      #endregion Public Constructors

      #region Public Properties
      public int? DwgId => _dwgId;

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }
}
