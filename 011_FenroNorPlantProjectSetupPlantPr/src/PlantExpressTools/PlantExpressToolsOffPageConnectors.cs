/*
 * Builds the off-page connector branch of the setup tree. A rich-edit node that shows the
 * PET_OffPageManager resource is added under the given parent. The general and mappings child
 * nodes are then added beneath it, in that order. The parent node goes into ClassTreeNodes before
 * its children, which take it as ParentNode.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantExpressTools;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using System;
using log4net;
using log4net.Repository.Hierarchy;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
    public class PlantExpressToolsOffPageConnectors
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                DataNodeRichEditView dataNodeExpressPlugins = new DataNodeRichEditView
                {
                    TypeOfNode = DataNodeTree.NodeType.OffPageConnectors,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "OffPageConnectors",
                    DisplayName = PlantToolsResources.OPC_Settings_TreeListNode_Root,
                    ResourceObject = PlantToolsResources.PET_OffPageManager,
                    HelpSource = "PET_OffPageManager"
                };
                plantProjectSetup.ClassTreeNodes.Add(dataNodeExpressPlugins);

                // Both child builders catch and report their own errors, so the mappings node is
                // still added if the general one fails.
                PlantExpressToolsOffPageConnectorsGeneral.GetTreeNode(plantProjectSetup, dataNodeExpressPlugins);
                PlantExpressToolsOffPageConnectorsMappings.GetTreeNode(plantProjectSetup, dataNodeExpressPlugins);

            }
            catch (Exception ex)
            {
                // Only failures in creating or adding the branch node itself reach this handler;
                // the exception is shown, logged and not rethrown.
                GenericDialog.ShowError(282, plantProjectSetup, $"{plantProjectSetup.Text} (GetOffPageConnectorsTreeNode)", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetOffPageConnectorsTreeNode)", ex.Message), ex);
            }
        }
    }
}
