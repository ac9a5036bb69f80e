/*
 * Adds the revision fields node of the version and revision branch. One
 * DataNodeVersionRevisionSetupRevisionFields of type VersionRevisionFields is created under the
 * given parent, with a new Guid, a fixed Name, a localized display name and a help key, and is
 * appended to ClassTreeNodes. That node passes its error check, apply and reset through to
 * SettingsManager.Instance.RevisionFields. The branch builder calls this only when a project is
 * loaded.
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
    public class VersionRevisionSetupRevisionFields
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetVersionRevisionSetupRevisionFieldsTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // The node starts with its change flag false and its enabled flag true, as set by
                // its own field initialisers.
                DataNodeVersionRevisionSetupRevisionFields treeNode = new DataNodeVersionRevisionSetupRevisionFields
                {
                    TypeOfNode = DataNodeTree.NodeType.VersionRevisionFields,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "VersionRevisionSetupRevisionFields",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields,
                    HelpSource = "Node_PlantToolsSettings_VersionRevision_Setup_RevisionFields"
                };
                plantProjectSetup.ClassTreeNodes.Add(treeNode);
            }
            catch (Exception ex)
            {
                // The failure is reported and logged without rethrowing, so the revision table
                // builder can still run.
                GenericDialog.ShowError(1367, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionFieldsTreeNode )", ex.Message, ex);
                Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupRevisionFieldsTreeNode )", ex.Message), ex);
            }
        }
    }
}
