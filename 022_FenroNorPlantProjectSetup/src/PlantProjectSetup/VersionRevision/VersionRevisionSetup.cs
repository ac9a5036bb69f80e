/*
 * Builds the version/revision branch of the settings tree. The root node is added whether or not a
 * project is loaded, but it is enabled only when SettingsManager reports one. Without a loaded
 * project the branch stays a disabled node with no children. With a project it gets the general
 * and revision-fields children, and the revision-table child is added only when the form's module
 * key is not None.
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
  public class VersionRevisionSetup
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetVersionRevisionSetupSettingsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        DataNodeRichEditView nodeBase = new DataNodeRichEditView()
        {
          TypeOfNode = DataNodeTree.NodeType.VersionRevision,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "VersionRevision",
          DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision,
          ResourceObject = PlantToolsResources.VersionRevision_Features,
          HelpSource = "Node_PlantToolsSettings_VersionRevision"
        };
        // The same value drives both the enabled state and the early return below.
        bool isProjectLoaded = SettingsManager.Instance.IsProjectLoaded;
        nodeBase.SetIsEnabled(isProjectLoaded);
        plantProjectSetup.ClassTreeNodes.Add(nodeBase);
        // The root stays in the list but disabled, with no children.
        if (!isProjectLoaded)
          return;
        VersionRevisionSetupGeneral.GetVersionRevisionSetupGeneralTreeNode(plantProjectSetup, nodeBase);
        VersionRevisionSetupRevisionFields.GetVersionRevisionSetupRevisionFieldsTreeNode(plantProjectSetup, nodeBase);
        // With ModuleKey.None the branch keeps its general and fields nodes but leaves out the
        // revision table.
        if (plantProjectSetup.CurrentModuleKey == FenroNor.PlantToolsAllModule.ModuleKey.None)
          return;
        VersionRevisionSetupRevisionTable.GetVersionRevisionSetupRevisionTableTreeNode(plantProjectSetup, nodeBase);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(1363, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupSettingsTreeNode)", ex.Message, ex);
        Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupSettingsTreeNode)", ex.Message), ex);
      }
    }
  }
}
