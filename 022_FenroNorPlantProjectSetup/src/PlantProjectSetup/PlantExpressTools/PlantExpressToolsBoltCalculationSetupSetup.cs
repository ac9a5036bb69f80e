/*
 * Creates the bolt-calculation setup node under the given parent and appends it to the form's flat
 * ClassTreeNodes list. Any exception is caught, shown in a dialog with the form title and method
 * name, and logged, so the bolt-calculation builder still goes on to the length and parts nodes.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsBoltCalculationSetupSetup
  {
    private static ILog Log
    {
      get
      {
        return FenroNor.PlantToolLogger.LogHelper.Log();
      }
    }

    public static void GetBoltCalculationSetupTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // A new Guid per call gives the node a fresh UniqueId on every build. Name is a fixed key,
        // and DisplayName is the localised caption.
        DataNodeBoltCalculationSetup calculationSetupTreeNode = new DataNodeBoltCalculationSetup()
        {
          TypeOfNode = DataNodeTree.NodeType.BoltCalculationSetup,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "BoltCalculationSetup",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup,
          HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Setup"
        };
        // Added only after every property is set, so the list never holds a half-built node.
        plantProjectSetup.ClassTreeNodes.Add(calculationSetupTreeNode);
      }
      catch (Exception ex)
      {
        FenroNor.PlantToolsCommon.GenericDialog.ShowError(285, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationSetupTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationSetupTreeNode "), ex.Message), ex);
      }
    }
  }
}
