/*
 * Creates the revision-fields node of the version/revision branch and adds it to the form's
 * ClassTreeNodes list. VersionRevisionSetup calls it only when a project is loaded. The node's
 * class routes error checks, apply and reset to the shared revision-fields settings. A failure is
 * caught, shown in a dialog and logged.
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
  public class VersionRevisionSetupRevisionFields
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetVersionRevisionSetupRevisionFieldsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // The node starts enabled with its changed flag false. UniqueId is a fresh Guid each time
        // the tree is built.
        DataNodeVersionRevisionSetupRevisionFields nodeBase = new DataNodeVersionRevisionSetupRevisionFields()
        {
          TypeOfNode = DataNodeTree.NodeType.VersionRevisionFields,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "VersionRevisionSetupRevisionFields",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields,
          HelpSource = "Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields"
        };
        plantProjectSetup.ClassTreeNodes.Add(nodeBase);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(1367, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionFieldsTreeNode )", ex.Message, ex);
        Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionFieldsTreeNode )", ex.Message), ex);
      }
    }
  }
}
