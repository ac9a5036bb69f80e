/*
 * Creates the general node of the version/revision branch and appends it to the form's
 * ClassTreeNodes list under the given parent. VersionRevisionSetup calls this only once a project
 * is loaded. An exception is shown in a dialog and logged instead of being thrown, so the
 * revision-fields node is still built afterwards.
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
  public class VersionRevisionSetupGeneral
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetVersionRevisionSetupGeneralTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // Each call gets a new Guid. DisplayName and HelpSource share the same resource key.
        DataNodeVersionRevisionSetupGeneral nodeBase = new DataNodeVersionRevisionSetupGeneral()
        {
          TypeOfNode = DataNodeTree.NodeType.VersionRevisionGeneral,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "VersionRevisionSetupGeneral",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision_Setup_General,
          HelpSource = "Node_PlantToolsSettings_VersionRevision_Setup_General"
        };
        plantProjectSetup.ClassTreeNodes.Add(nodeBase);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(1364, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupGeneralTreeNode )", ex.Message, ex);
        Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupGeneralTreeNode )", ex.Message), ex);
      }
    }
  }
}
