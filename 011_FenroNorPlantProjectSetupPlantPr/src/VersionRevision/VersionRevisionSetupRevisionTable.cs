/*
 * Adds the revision table node of the version and revision branch. One
 * DataNodeVersionRevisionSetupRevisionTable of type VersionRevisionTable is created under the
 * given parent, with a new Guid, a fixed Name, a localized display name and a help key, and is
 * appended to ClassTreeNodes. That node passes its error check, apply and reset to
 * SettingsManager.Instance.RevisionTables and clears its change flag afterwards. The branch
 * builder skips this call for the REF_10_Content_Bulider_P_ID module.
 */
using FenroNor.PlantProjectConfig.Configs.VersionRevision;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.VersionRevision
{

    public class VersionRevisionSetupRevisionTable
        {
            /// <summary>
            /// логгер
            /// </summary>
            private static ILog Log => LogHelper.Log();
        
            public static void GetVersionRevisionSetupRevisionTableTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
            {
                try
                {
                    // The new node starts unchanged and enabled; only later SetIsChanged or
                    // SetIsEnabled calls alter that.
                    DataNodeVersionRevisionSetupRevisionTable treeNode = new DataNodeVersionRevisionSetupRevisionTable
                    {
                        TypeOfNode = DataNodeTree.NodeType.VersionRevisionTable,
                        UniqueId = Guid.NewGuid(),
                        ParentNode = parentNode,
                        Name = "VersionRevisionSetupRevisionTable",
                        DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable,
                        HelpSource = "Node_PlantToolsSettings_VersionRevision_Setup_RevisionTable"
                };
                    plantProjectSetup.ClassTreeNodes.Add(treeNode);
                }
                catch (Exception ex)
                {
                    // The error is shown to the user and logged, and the exception does not
                    // propagate to the branch builder.
                    GenericDialog.ShowError(1368, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionTableTreeNode )", ex.Message, ex);
                    Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionTableTreeNode )", ex.Message), ex);
                }
            }
        }
    }
