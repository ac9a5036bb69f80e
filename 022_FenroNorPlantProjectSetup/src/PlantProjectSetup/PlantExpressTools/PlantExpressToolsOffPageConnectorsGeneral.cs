/*
 * Creates the general node of the off-page connectors branch and appends it to the form's
 * ClassTreeNodes list, linked to its parent by ParentNode. Errors are caught, shown in a dialog
 * and logged, so the mappings node can still be built after it.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsOffPageConnectorsGeneral
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // Each call assigns a new Guid. Name is a fixed key, while DisplayName and HelpSource both
        // point at the same resource entry.
        DataNodeOffPageConnectorsGeneral connectorsGeneralTreeNode = new DataNodeOffPageConnectorsGeneral()
        {
          TypeOfNode = DataNodeTree.NodeType.OffPageConnectorsGeneral,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "OffPageConnectorsGeneral",
          DisplayName = PlantToolsResources.OPC_Settings_TreeListNode_General,
          HelpSource = "OPC_Settings_TreeListNode_General"
        };
        plantProjectSetup.ClassTreeNodes.Add(connectorsGeneralTreeNode);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(283, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetOffPageConnectorsGeneralTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text,  "GetOffPageConnectorsGeneralTreeNode "), ex.Message), ex);
      }
    }
  }
}
