/*
 * Builds the off-page connectors branch. It creates a rich-text root node, then its general and
 * mappings child nodes, and appends them to ClassTreeNodes with the root first. An exception while
 * creating or adding the root skips both children. Errors are shown in a dialog and logged instead
 * of propagating.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools
{
  public class PlantExpressToolsOffPageConnectors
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
        DataNodeRichEditView opcTreeNode = new DataNodeRichEditView()
        {
          TypeOfNode = DataNodeTree.NodeType.OffPageConnectors,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "OffPageConnectors",
          DisplayName = PlantToolsResources.OPC_Settings_TreeListNode_Root,
          ResourceObject = PlantToolsResources.PET_OffPageManager,
          HelpSource = "PET_OffPageManager"
        };
        plantProjectSetup.ClassTreeNodes.Add(opcTreeNode);

        // Both children catch their own errors, so a failure while building general still lets
        // mappings be added.
        PlantExpressToolsOffPageConnectorsGeneral.GetTreeNode(plantProjectSetup, opcTreeNode);
        PlantExpressToolsOffPageConnectorsMappings.GetTreeNode(plantProjectSetup, opcTreeNode);
      }
      catch (Exception ex)
      {
        // The form title and method name are combined as "Title (GetOffPageConnectorsTreeNode)"
        // for the dialog.
        GenericDialog.ShowError(282, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetOffPageConnectorsTreeNode"), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetOffPageConnectorsTreeNode"), ex.Message), ex);
      }
    }
  }
}
