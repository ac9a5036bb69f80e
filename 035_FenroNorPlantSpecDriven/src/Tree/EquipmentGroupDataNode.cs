/*
 * Group node of type EquipmentGroup whose display name comes from the Equipment resource string;
 * the caller passes the identifier, and the constant Id is available as a key.
 */
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal class EquipmentGroupDataNode : DataNode
    {
        #region Private Fields
        
        public const string Id = "Equipment";

        #endregion

        #region Constructor

        public EquipmentGroupDataNode(TreeDataModel dataModel, DataNode parentNode, string identifier) :
            base(dataModel, parentNode, DataNodeType.EquipmentGroup, identifier, PlantToolsResources.Equipment)
        { }

        #endregion Constructor
    }
}
