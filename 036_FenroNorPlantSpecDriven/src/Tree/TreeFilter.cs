/*
 * Filter choices for the tree. One enum selects objects by where they are found or by
 * inconsistencies, and the other by catalog data status.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
   #region Public Enums

   public enum TreeObjectLocationFilter
   {
      All,
      ObjectsInPidOnly,
      ObjectsInP3dOnly,
      ObjectsInPidAndP3d,
      ObjectsWithInconsistencies,
   }

   public enum CatalogDataStatusFilter
   {
      All,
      ObjectsWithAssignedCatalogData,
      ObjectsWithNotAvailableCatalogData,
      ObjectsWithNotAssignedCatalogData,
      ObjectsWithNotAvailableNotAssignedCatalogData,
   }

   #endregion Public Enums
}
