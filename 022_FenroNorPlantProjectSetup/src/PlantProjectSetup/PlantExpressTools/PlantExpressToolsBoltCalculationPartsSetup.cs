using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsBoltCalculationPartsSetup
  {
    private static ILog Log
    {
      get
      {
        return FenroNor.PlantToolLogger.LogHelper.Log();
      }
    }

    /// <summary>
    /// Creates the bolt-calculation parts node under parentNode and adds it to the setup form's
    /// ClassTreeNodes list. A failure is reported through a dialog and the log rather than
    /// rethrown, so the caller carries on with its next node.
    /// </summary>
    public static void GetBoltCalculationPartsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // Name stays a fixed, untranslated key, while DisplayName comes from the resource table.
        // HelpSource carries the same key as that resource entry, and each call gets a new Guid.
        DataNodeBoltCalculationParts calculationPartsTreeNode = new DataNodeBoltCalculationParts()
        {
          TypeOfNode = DataNodeTree.NodeType.BoltCalculationParts,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "BoltCalculationParts",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts,
          HelpSource = "Node_PlantToolsSettings_PlantExpressTools_BoltCalculation_Parts"
        };
        // The list is flat; the tree shape comes only from ParentNode pointing at the
        // bolt-calculation root.
        plantProjectSetup.ClassTreeNodes.Add(calculationPartsTreeNode);
      }
      catch (Exception ex)
      {
        FenroNor.PlantToolsCommon.GenericDialog.ShowError(284, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationPartsTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetBoltCalculationPartsTreeNode "), ex.Message), ex);
      }
    }
  }
}
