/*
 * Builds the version and revision branch of the setup tree. A rich-edit node that shows the
 * VersionRevision_Features resource is added under the given parent, and it is enabled only when a
 * project is loaded. Its children are built only in that case. The general and revision fields
 * nodes come first, and the revision table node is added unless the current module key is
 * REF_10_Content_Bulider_P_ID.
 */
using FenroNor.PlantProjectConfig.Configs.VersionRevision;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using log4net;
using System.Windows.Forms;
using FenroNor.PlantToolsAllModule;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.VersionRevision
{
    public class VersionRevisionSetup
        {
            /// <summary>
            /// логгер
            /// </summary>
            private static ILog Log => LogHelper.Log();
        
            public static void GetVersionRevisionSetupSettingsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
            {
                try
                {
                    DataNodeRichEditView treeNode = new DataNodeRichEditView
                    {
                        TypeOfNode = DataNodeTree.NodeType.VersionRevision,
                        UniqueId = Guid.NewGuid(),
                        ParentNode = parentNode,
                        Name = "VersionRevision",
                        DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision,
                        ResourceObject = PlantToolsResources.VersionRevision_Features,
                        HelpSource = "Node_PlantToolsSettings_VersionRevision"
                };
                    bool enabled = SettingsManager.Instance.IsProjectLoaded;
                    // The node is added even when disabled, so without a loaded project the branch
                    // node is still in ClassTreeNodes, just with no children.
                    treeNode.SetIsEnabled(enabled);
                    plantProjectSetup.ClassTreeNodes.Add(treeNode);
                    if (enabled)
                    {
                        VersionRevisionSetupGeneral.GetVersionRevisionSetupGeneralTreeNode(plantProjectSetup, treeNode);
                        VersionRevisionSetupRevisionFields.GetVersionRevisionSetupRevisionFieldsTreeNode(plantProjectSetup, treeNode);

                    // For example, with a project loaded and that module key, the branch gets two
                    // children, general and fields; with any other key it gets three.
                    if (plantProjectSetup.CurrentModuleKey != ModuleKey.REF_10_Content_Bulider_P_ID)
                    {
                        VersionRevisionSetupRevisionTable.GetVersionRevisionSetupRevisionTableTreeNode(plantProjectSetup, treeNode);
                    }
                    }
                    
                }
                catch (Exception ex)
                {
                    // The child builders report their own errors, so this handler covers only the
                    // branch node and the checks made here.
                    GenericDialog.ShowError(1363, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupSettingsTreeNode)", ex.Message, ex);
                    Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupSettingsTreeNode)", ex.Message), ex);
                }
            }
        }
    }
