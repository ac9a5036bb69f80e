/*
 * Adds the general settings node of the off-page connector branch. One
 * DataNodeOffPageConnectorsGeneral of type OffPageConnectorsGeneral is created under the given
 * parent and appended to ClassTreeNodes. It gets a new Guid, a fixed Name, a localized display
 * name and a help key. The branch builder calls this before the mappings node.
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
    public class PlantExpressToolsOffPageConnectorsGeneral
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // HelpSource is the same text as the resource key that supplies DisplayName.
                DataNodeOffPageConnectorsGeneral treeNode = new DataNodeOffPageConnectorsGeneral
                {
                    TypeOfNode = DataNodeTree.NodeType.OffPageConnectorsGeneral,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "OffPageConnectorsGeneral",
                    DisplayName = PlantToolsResources.OPC_Settings_TreeListNode_General,
                    HelpSource = "OPC_Settings_TreeListNode_General"
                };
                plantProjectSetup.ClassTreeNodes.Add(treeNode);
            }
            catch (Exception ex)
            {
                // The error is shown and logged without being rethrown, so the branch builder
                // continues to the mappings node.
                GenericDialog.ShowError(283, plantProjectSetup, $"{plantProjectSetup.Text} (GetOffPageConnectorsGeneralTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetOffPageConnectorsGeneralTreeNode )", ex.Message), ex);
            }
        }
    }
}
