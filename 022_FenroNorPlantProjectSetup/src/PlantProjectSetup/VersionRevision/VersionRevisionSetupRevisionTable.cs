/*
 * Creates the revision-table node of the version/revision branch and adds it to the form's
 * ClassTreeNodes list under the given parent. VersionRevisionSetup calls this only with a loaded
 * project and a module key other than None. The node's class forwards apply and reset to the
 * shared revision-table settings. Errors are shown and logged, not rethrown.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.VersionRevision
{
  public class VersionRevisionSetupRevisionTable
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetVersionRevisionSetupRevisionTableTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // UniqueId is new on every build. The node starts enabled and unchanged.
        DataNodeVersionRevisionSetupRevisionTable nodeBase = new DataNodeVersionRevisionSetupRevisionTable()
        {
          TypeOfNode = DataNodeTree.NodeType.VersionRevisionTable,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "VersionRevisionSetupRevisionTable",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable,
          HelpSource = "Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable"
        };
        plantProjectSetup.ClassTreeNodes.Add(nodeBase);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(1368, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionTableTreeNode )", ex.Message, ex);
        Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionTableTreeNode )", ex.Message), ex);
      }
    }
  }
}
