/*
 * Read-only text a part-placing view exposes: identity data id, name, description and commodity
 * code.
 */
namespace FenroNor.PlantSpecDriven.PlacingFeature
{
   internal interface IPartPlacerUi
   {
      #region Internal Properties

      string IdentityDataId { get; }

      string Name { get; }

      string Description { get; }

      string CommodityCode { get; }

      #endregion Internal Properties
   }
}
