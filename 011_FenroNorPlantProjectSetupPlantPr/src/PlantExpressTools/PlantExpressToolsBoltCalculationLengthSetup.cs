/*
 * Adds the bolt length node to the setup tree. One DataNodeBoltCalculationLength of type
 * BoltCalculationLength is created under the given parent and appended to
 * plantProjectSetup.ClassTreeNodes. It gets a new Guid, a fixed Name, a localized display name and
 * a help key that matches the resource name. The bolt calculation branch builder calls this with
 * its own node as the parent.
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
    public class PlantExpressToolsBoltCalculationLengthSetup
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetBoltCalculationLengthTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // A new Guid is made on every call, so two calls would add two nodes with the same
                // Name but different UniqueId values.
                DataNodeBoltCalculationLength nodeBoltCalculationLength = new DataNodeBoltCalculationLength
                {
                    TypeOfNode = DataNodeTree.NodeType.BoltCalculationLength,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "BoltCalculationLength",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length,
                    HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length"
                };
                // The parent is referenced only through ParentNode, and this Add is the only
                // registration done here.
                plantProjectSetup.ClassTreeNodes.Add(nodeBoltCalculationLength);
                
            }
            catch (Exception ex)
            {
                // The failure is shown to the user and logged, then swallowed, so the caller goes
                // on to build the parts node.
                GenericDialog.ShowError(283, plantProjectSetup, $"{plantProjectSetup.Text} (GetBoltCalculationLengthTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetBoltCalculationLengthTreeNode )", ex.Message), ex);
            }
        }
    }
}
