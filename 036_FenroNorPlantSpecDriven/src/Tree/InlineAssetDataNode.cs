/*
 * Inline asset node whose catalog data status is either given up front or left null, in which case
 * it is fetched from the model on first read. Both constructors default the node type to
 * InlineAsset but let callers pass another DataNodeType.
 */
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
   internal class InlineAssetDataNode : InlineObjectDataNode
   {
      #region Public Constructors

      public InlineAssetDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId, CatalogDataStatus? catalogDataStatus, DataNodeType type = DataNodeType.InlineAsset) : base(dataModel, parentNode, id, name, objId, catalogDataStatus, type)
      {
      }

      public InlineAssetDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId, DataNodeType type = DataNodeType.InlineAsset) : this(dataModel, parentNode, id, name, objId, null, type)
      {

      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }
}
