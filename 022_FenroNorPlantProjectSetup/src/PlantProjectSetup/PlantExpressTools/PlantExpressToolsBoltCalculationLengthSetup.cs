/*
 * Builds the bolt-calculation length node and appends it to the setup form's flat ClassTreeNodes
 * list. The node is linked to its parent only through ParentNode. A failure is shown to the user
 * in a dialog and written to the log instead of being thrown, so the calling builder goes on with
 * its remaining nodes.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsBoltCalculationLengthSetup
  {
    private static ILog Log
    {
      get
      {
        return FenroNor.PlantToolLogger.LogHelper.Log();
      }
    }

    public static void GetBoltCalculationLengthTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // UniqueId is a fresh Guid on every call, so rebuilding the tree gives this node a new id
        // each time. HelpSource repeats the resource key name used for DisplayName.
        DataNodeBoltCalculationLength calculationLengthTreeNode = new DataNodeBoltCalculationLength()
        {
          TypeOfNode = DataNodeTree.NodeType.BoltCalculationLength,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "BoltCalculationLength",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length,
          HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Length"
        };
        plantProjectSetup.ClassTreeNodes.Add(calculationLengthTreeNode);
      }
      catch (Exception ex)
      {
        FenroNor.PlantToolsCommon.GenericDialog.ShowError(283, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationLengthTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationLengthTreeNode "), ex.Message), ex);
      }
    }
  }
}
