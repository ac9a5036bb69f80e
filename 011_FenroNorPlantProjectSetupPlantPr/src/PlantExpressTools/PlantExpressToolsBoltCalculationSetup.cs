/*
 * Builds the bolt calculation branch of the setup tree. A rich-edit node that shows the
 * PET_BoltCalculation resource is added first, followed by three children for setup, length and
 * parts, in that order. During the dialog's init pass, the shared bolt settings in SettingsManager
 * are first flagged for refresh, and their cached parts and length standards are set to null. The
 * parent node is created and added before the child builders run, since each child takes it as
 * ParentNode.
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
using log4net;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
    public class PlantExpressToolsBoltCalculationSetup
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetBoltCalculationTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // ResourceObject supplies the rich-edit content for this node, while the children
                // carry the actual settings pages.
                DataNodeRichEditView dataNodeBoltCalculation = new DataNodeRichEditView
                {
                    TypeOfNode = DataNodeTree.NodeType.BoltCalculation,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "BoltCalculation",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation,
                    ResourceObject = PlantToolsResources.PET_BoltCalculation,
                    HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation"
                    
                };
                plantProjectSetup.ClassTreeNodes.Add(dataNodeBoltCalculation);

                // When IsInit is false, the shared bolt parts and length standards are left
                // untouched.
                if (plantProjectSetup.IsInit)
                {
                    SettingsManager.Instance.BoltCalculationData.Settings.IsBoltPartForRefresh = true;
                    // Any code that reads these two properties from the shared instance sees null
                    // from this point on.
                    SettingsManager.Instance.BoltCalculationData.Settings.BoltParts = null;
                    SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards = null;
                }

                // Each child builder catches its own exceptions, so a failure in one does not stop
                // the next from adding its node.
                PlantExpressToolsBoltCalculationSetupSetup.GetBoltCalculationSetupTreeNode(plantProjectSetup, dataNodeBoltCalculation);
                PlantExpressToolsBoltCalculationLengthSetup.GetBoltCalculationLengthTreeNode(plantProjectSetup, dataNodeBoltCalculation);
                PlantExpressToolsBoltCalculationPartsSetup.GetBoltCalculationPartsTreeNode(plantProjectSetup, dataNodeBoltCalculation);

            }
            catch (Exception ex)
            {
                // Only failures in building or adding the branch node, or in resetting the shared
                // settings, reach this handler.
                GenericDialog.ShowError(282, plantProjectSetup, $"{plantProjectSetup.Text} (GetBoltCalculationTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetBoltCalculationTreeNode )", ex.Message), ex);
            }
        }
    }
}
