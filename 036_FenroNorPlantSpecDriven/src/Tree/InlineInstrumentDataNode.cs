/*
 * Inline instrument node built like InlineAssetDataNode, with a type that defaults to
 * InlineInstrument. The status-less constructor forwards null, so CatalogDataStatus is loaded
 * lazily.
 */
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.ElriTor;

namespace FenroNor.PlantSpecDriven.Tree
{
   #region Internal Classes

   internal class InlineInstrumentDataNode : InlineObjectDataNode
   {
      #region Public Constructors

      public InlineInstrumentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId, CatalogDataStatus? catalogDataStatus, DataNodeType type = DataNodeType.InlineInstrument) : base(dataModel, parentNode, id, name, objId, catalogDataStatus, type)
      {
      }

      /// <summary>
      /// Delegates to the first constructor with a null status instead of fetching it now, which
      /// defers the model call until CatalogDataStatus is read.
      /// </summary>
      public InlineInstrumentDataNode(TreeDataModel dataModel, DataNode parentNode, string id, string name, PlantObjectId objId, DataNodeType type = DataNodeType.InlineInstrument) : this(dataModel, parentNode, id, name, objId, null, type)
      {

      }

      #endregion Public Constructors

      #region Public Properties

      public override bool IsP3DObject { get { return false; } }

      #endregion Public Properties
   }

   #endregion Internal Classes
}
