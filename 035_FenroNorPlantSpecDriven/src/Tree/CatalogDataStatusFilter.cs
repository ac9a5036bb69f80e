/*
 * Choices for filtering tree objects by catalog data status, including a combined
 * not-available-or-not-assigned option.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
    public enum CatalogDataStatusFilter
    {
        All,
        ObjectsWithAssignedCatalogData,
        ObjectsWithNotAvailableCatalogData,
        ObjectsWithNotAssignedCatalogData,
        ObjectsWithNotAvailableNotAssignedCatalogData
    }
}
