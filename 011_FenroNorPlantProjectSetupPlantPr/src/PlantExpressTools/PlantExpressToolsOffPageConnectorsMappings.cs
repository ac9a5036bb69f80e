/*
 * Adds the mappings node of the off-page connector branch. One DataNodeOffPageConnectorsMappings
 * of type OffPageConnectorsMappings is created under the given parent and appended to
 * ClassTreeNodes. It gets a new Guid, a fixed Name, a localized display name and a help key. The
 * branch builder calls this after the general node, so it follows that node in the collection.
 */
using FenroNor.PlantProjectConfig.Configs.PlantExpressTools;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
    public class PlantExpressToolsOffPageConnectorsMappings
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // HelpSource repeats the resource key used for DisplayName.
                DataNodeOffPageConnectorsMappings treeNode = new DataNodeOffPageConnectorsMappings
                {
                    TypeOfNode = DataNodeTree.NodeType.OffPageConnectorsMappings,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "OffPageConnectorsMappings",
                    DisplayName = PlantToolsResources.OPC_Settings_TreeListNode_Mapping,
                    HelpSource = "OPC_Settings_TreeListNode_Mapping"
                };
                plantProjectSetup.ClassTreeNodes.Add(treeNode);
            }
            catch (Exception ex)
            {
                // The failure ends up in a dialog and a log entry, and the exception is not
                // rethrown to the branch builder.
                GenericDialog.ShowError(283, plantProjectSetup, $"{plantProjectSetup.Text} (GetOffPageConnectorsMappingsTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetOffPageConnectorsMappingsTreeNode )", ex.Message), ex);
            }
        }
    }
}
