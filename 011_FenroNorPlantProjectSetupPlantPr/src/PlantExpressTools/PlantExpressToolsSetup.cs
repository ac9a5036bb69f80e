/*
 * Builds the top branch for the express tools settings. A rich-edit node that shows the
 * PET_Features resource is added under the given parent. Four sub-branches are then built beneath
 * it in a fixed order: bolt calculation, symbol insertion rules, change log and off-page
 * connectors. Each sub-builder takes the new node as its parent and handles its own exceptions.
 */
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
    public class PlantExpressToolsSetup
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetPlantExpressToolsSettingsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                DataNodeRichEditView dataNodeExpressPlugins = new DataNodeRichEditView
                {
                    TypeOfNode = DataNodeTree.NodeType.PlantExpressTools,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "PlantExpressTools",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools,
                    ResourceObject = PlantToolsResources.PET_Features,
                    HelpSource = "Node_PlantToolsSettings_PlantExpressTools"
                };
                plantProjectSetup.ClassTreeNodes.Add(dataNodeExpressPlugins);

                // The call order decides the order in which the sub-branch nodes are appended to
                // ClassTreeNodes. The bolt calculation builder also clears cached bolt data when
                // IsInit is set.
                PlantExpressToolsBoltCalculationSetup.GetBoltCalculationTreeNode(plantProjectSetup, dataNodeExpressPlugins);
                PlantExpressToolsSymbolInsertionRules.GetTreeNode(plantProjectSetup, dataNodeExpressPlugins);
                PlantExpressToolsChangeLogSetup.GetTreeNode(plantProjectSetup, dataNodeExpressPlugins);
                PlantExpressToolsOffPageConnectors.GetTreeNode(plantProjectSetup, dataNodeExpressPlugins);
                
            }
            catch (Exception ex)
            {
                // This handler is reached only if creating or adding this branch node fails, since
                // the four sub-builders swallow their own errors.
                GenericDialog.ShowError(286, plantProjectSetup, $"{plantProjectSetup.Text} (GetPlantExpressToolsSettingsTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetPlantExpressToolsSettingsTreeNode )", ex.Message), ex);
            }
        }
    }
}
