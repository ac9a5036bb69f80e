/*
 * Builds the top of the Plant Express Tools settings branch. It creates a rich-text root node
 * under the given parent, followed by the bolt-calculation, symbol-insertion-rules, change-log and
 * off-page-connectors sub-branches in that order. All nodes land in the setup form's flat
 * ClassTreeNodes list and point back to their parent through ParentNode, so this call order fixes
 * the order of the list. Errors are shown in a dialog and logged, not rethrown.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsSetup
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetPlantExpressToolsSettingsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        DataNodeRichEditView petRootTreeNode = new DataNodeRichEditView()
        {
          TypeOfNode = DataNodeTree.NodeType.PlantExpressTools,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "PlantExpressTools",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools,
          ResourceObject = PlantToolsResources.PET_Features,
          HelpSource = "Node_PlantToolsSettings_PlantExpressTools"
        };
        plantProjectSetup.ClassTreeNodes.Add(petRootTreeNode);

        // Each builder catches its own exceptions, so a failing sub-branch does not keep the later
        // ones from being added under petRootTreeNode.
        PlantExpressToolsBoltCalculationSetup.GetBoltCalculationTreeNode(plantProjectSetup, petRootTreeNode);
        PlantExpressToolsSymbolInsertionRules.GetTreeNode(plantProjectSetup, petRootTreeNode);
        PlantExpressToolsChangeLogSetup.GetTreeNode(plantProjectSetup, petRootTreeNode);
        PlantExpressToolsOffPageConnectors.GetTreeNode(plantProjectSetup, petRootTreeNode);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(286, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetPlantExpressToolsSettingsTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetPlantExpressToolsSettingsTreeNode "), ex.Message), ex);
      }
    }
  }
}
