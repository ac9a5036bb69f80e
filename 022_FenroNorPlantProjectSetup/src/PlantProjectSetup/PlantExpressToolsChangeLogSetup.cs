/*
 * Creates the change-log setup node and appends it to the form's ClassTreeNodes list under the
 * given parent. Exceptions are caught here and reported by dialog and log, so the Plant Express
 * Tools builder still goes on to the off-page connectors branch.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public sealed class PlantExpressToolsChangeLogSetup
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
        // A new Guid per call; Name is the fixed key "ChangeLogSetup", which HelpSource also uses.
        DataNodeChangeLogSetup changeLogSetupTreeNode = new DataNodeChangeLogSetup()
        {
          TypeOfNode = DataNodeTree.NodeType.ChangeLogSetup,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "ChangeLogSetup",
          DisplayName = PlantToolsResources.ChangeLogSetup_Caption,
          HelpSource = "ChangeLogSetup"
        };
        plantProjectSetup.ClassTreeNodes.Add(changeLogSetupTreeNode);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(288, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetChangeLogSetupTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetChangeLogSetupTreeNode "), ex.Message), ex);
      }
    }
  }
}
