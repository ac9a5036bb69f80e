/*
 * Grouping node for equipment whose display name comes from the PlantToolsResources.Equipment
 * string. The identifier is supplied by the caller, and the Id constant holds the text
 * "Equipment".
 */
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven.Tree
{
   #region Internal Classes

   internal class EquipmentGroupDataNode : DataNode
   {
      #region Public Constructors

      public const string Id = "Equipment";
      public EquipmentGroupDataNode(TreeDataModel dataModel, DataNode parentNode, string identifier) : base(dataModel, parentNode, DataNodeType.EquipmentGroup, identifier, PlantToolsResources.Equipment)
      {
      }

      #endregion Public Constructors
   }
}

#endregion Internal Classes
