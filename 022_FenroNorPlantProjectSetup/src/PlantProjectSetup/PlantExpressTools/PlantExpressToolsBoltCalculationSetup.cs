/*
 * Builds the bolt-calculation branch of the settings tree. It creates a rich-text root node for
 * the branch, then its setup, length and parts child nodes in that order, and adds each to
 * ClassTreeNodes after the root. While the form is initialising, the cached bolt parts and length
 * standards in the shared bolt settings are cleared and marked for refresh before the children are
 * built. An exception here stops the remaining steps and is shown and logged.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsBoltCalculationSetup
  {
    private static ILog Log
    {
      get
      {
        return FenroNor.PlantToolLogger.LogHelper.Log();
      }
    }

    public static void GetBoltCalculationTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        DataNodeRichEditView boltCalculationRootTreeNode = new DataNodeRichEditView()
        {
          TypeOfNode = DataNodeTree.NodeType.BoltCalculation,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "BoltCalculation",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation,
          ResourceObject = PlantToolsResources.PET_BoltCalculation,
          HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation"
        };
        plantProjectSetup.ClassTreeNodes.Add(boltCalculationRootTreeNode);
        // Only during initialisation: both cached lists are set to null and IsBoltPartForRefresh
        // is raised, so later code finds the refresh flag set and no earlier lists.
        if (plantProjectSetup.IsInit)
        {
          FenroNor.PlantProjectConfig.SettingsManager.Instance.BoltCalculationData.Settings.IsBoltPartForRefresh = true;
          FenroNor.PlantProjectConfig.SettingsManager.Instance.BoltCalculationData.Settings.BoltParts = null;
          FenroNor.PlantProjectConfig.SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards = null;
        }
        // The root was added before these calls, so each child follows its parent in
        // ClassTreeNodes. Each child builder catches its own errors, so one failing does not stop
        // the other two.
        PlantExpressToolsBoltCalculationSetupSetup.GetBoltCalculationSetupTreeNode(plantProjectSetup, boltCalculationRootTreeNode);
        PlantExpressToolsBoltCalculationLengthSetup.GetBoltCalculationLengthTreeNode(plantProjectSetup, boltCalculationRootTreeNode);
        PlantExpressToolsBoltCalculationPartsSetup.GetBoltCalculationPartsTreeNode(plantProjectSetup, boltCalculationRootTreeNode);
      }
      catch (Exception ex)
      {
        FenroNor.PlantToolsCommon.GenericDialog.ShowError(282, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationTreeNode "), ex.Message), ex);
      }
    }
  }
}
