/*
 * Creates the mappings node of the off-page connectors branch and appends it to the form's flat
 * ClassTreeNodes list under the given parent. A failure is caught, shown to the user and logged,
 * so it does not reach the caller.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsOffPageConnectorsMappings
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
        // UniqueId is regenerated on every build. Name is a fixed key. DisplayName and HelpSource
        // use the same resource entry for the mapping caption.
        DataNodeOffPageConnectorsMappings connectorsMappingsTreeNode = new DataNodeOffPageConnectorsMappings()
        {
          TypeOfNode = DataNodeTree.NodeType.OffPageConnectorsMappings,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "OffPageConnectorsMappings",
          DisplayName = PlantToolsResources.OPC_Settings_TreeListNode_Mapping,
          HelpSource = "OPC_Settings_TreeListNode_Mapping"
        };
        plantProjectSetup.ClassTreeNodes.Add(connectorsMappingsTreeNode);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(283, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetOffPageConnectorsMappingsTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetOffPageConnectorsMappingsTreeNode "), ex.Message), ex);
      }
    }
  }
}
