/*
 * Inline object node that caches its catalog data status in a nullable field. A value from the
 * constructor or the setter is used as given; otherwise the model computes it on first read.
 */
using FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
   internal class InlineObjectDataNode : ObjectDataNode
   {
      #region Private Fields

      private CatalogDataStatus? _catalogDataStatus;

      #endregion Private Fields

      #region Public Constructors

      public InlineObjectDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, FenroNor.ElriTor.PlantObjectId objId, CatalogDataStatus? catalogDataStatus, DataNodeType type) : base(dataModel, parentNode, type, id, name, objId)
      {
         _catalogDataStatus = catalogDataStatus;
      }

      #endregion Public Constructors

      #region Public Properties

      public CatalogDataStatus CatalogDataStatus
      {
         get
         {
            // Null means not yet known. The model's result is stored, so later reads make no
            // further call, and assigning a value skips the model entirely.
            if (!_catalogDataStatus.HasValue)
            {
               _catalogDataStatus = _dataModel.GetInlineObjectCatalogStatus(this);
            }
            return _catalogDataStatus.Value;
         }

         set
         {
            _catalogDataStatus = value;
         }
      }

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }
}
