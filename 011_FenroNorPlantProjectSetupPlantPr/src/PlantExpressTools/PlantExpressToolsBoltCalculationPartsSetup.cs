/*
 * Adds the bolt parts node to the setup tree. One DataNodeBoltCalculationParts of type
 * BoltCalculationParts is created under the given parent and appended to
 * plantProjectSetup.ClassTreeNodes. It gets a new Guid, a fixed Name, a localized display name and
 * a help key equal to the resource name. The bolt calculation branch builder calls this last,
 * after the setup and length nodes.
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
    public class PlantExpressToolsBoltCalculationPartsSetup
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetBoltCalculationPartsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // The parent link lives only on the new node, and nothing is added to a child list
                // on parentNode itself.
                DataNodeBoltCalculationParts nodeBoltCalculationParts = new DataNodeBoltCalculationParts
                {
                    TypeOfNode = DataNodeTree.NodeType.BoltCalculationParts,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "BoltCalculationParts",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts,
                    HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts"
                };
                // Because the parts builder runs last, this node follows the setup and length
                // nodes in ClassTreeNodes.
                plantProjectSetup.ClassTreeNodes.Add(nodeBoltCalculationParts);
                
                
                
            }
            catch (Exception ex)
            {
                // The exception is not rethrown: the user sees a dialog owned by the setup form,
                // and the error is logged with the method name.
                GenericDialog.ShowError(284, plantProjectSetup, $"{plantProjectSetup.Text} (GetBoltCalculationPartsTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetBoltCalculationPartsTreeNode )", ex.Message), ex);
            }
        }
    }
}
