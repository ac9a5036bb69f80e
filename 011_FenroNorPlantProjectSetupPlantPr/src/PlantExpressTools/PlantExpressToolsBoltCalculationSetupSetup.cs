/*
 * Adds the bolt calculation setup node to the setup tree. One DataNodeBoltCalculationSetup of type
 * BoltCalculationSetup is created under the given parent and appended to
 * plantProjectSetup.ClassTreeNodes. It gets a new Guid, a fixed Name, a localized display name and
 * a help key equal to the resource name. The bolt calculation branch builder calls this first,
 * before the length and parts nodes.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.Configs.PlantExpressTools;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
    public class PlantExpressToolsBoltCalculationSetupSetup
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetBoltCalculationSetupTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // The settings behaviour belongs to DataNodeBoltCalculationSetup, and this builder
                // only fills in identity, parent and display data.
                DataNodeBoltCalculationSetup nodeBoltCalculationSetup = new DataNodeBoltCalculationSetup
                {
                    TypeOfNode = DataNodeTree.NodeType.BoltCalculationSetup,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "BoltCalculationSetup",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup,
                    HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup"
                };
                // Because this builder runs first, the setup node comes ahead of the length and
                // parts nodes in ClassTreeNodes.
                plantProjectSetup.ClassTreeNodes.Add(nodeBoltCalculationSetup);
                
                
                
            }
            catch (Exception ex)
            {
                // The error is shown and logged but not rethrown, so the length and parts builders
                // still run.
                GenericDialog.ShowError(285, plantProjectSetup, $"{plantProjectSetup.Text} (GetBoltCalculationSetupTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetBoltCalculationSetupTreeNode )", ex.Message), ex);
            }
        }
    }
}
