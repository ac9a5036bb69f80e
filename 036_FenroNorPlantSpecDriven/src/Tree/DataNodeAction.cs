/*
 * Kinds of change to a DataNode that DataNodeEventArgs reports along with the node.
 */
namespace FenroNor.PlantSpecDriven.Tree
{
   #region Internal Enums

   internal enum DataNodeAction
   {
      Added,
      Deleted,
      NameChanged,
      Explored,
      CatalogDataStatusChanged,
      ObjectLocationChanged,
      FilteredStatusChanged,
      ReSorted,
   }

   #endregion Internal Enums
}
