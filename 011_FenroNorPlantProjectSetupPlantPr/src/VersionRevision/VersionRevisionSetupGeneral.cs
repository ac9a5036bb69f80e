/*
 * Adds the general settings node of the version and revision branch. One
 * DataNodeVersionRevisionSetupGeneral of type VersionRevisionGeneral is created under the given
 * parent, with a new Guid, a fixed Name, a localized display name and a help key, and is appended
 * to ClassTreeNodes. The branch builder calls this first, and only when a project is loaded.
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
    public class VersionRevisionSetupGeneral
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetVersionRevisionSetupGeneralTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                DataNodeVersionRevisionSetupGeneral treeNode = new DataNodeVersionRevisionSetupGeneral
                {
                    TypeOfNode = DataNodeTree.NodeType.VersionRevisionGeneral,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "VersionRevisionSetupGeneral",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettings_VersionRevision_Setup_General,
                    HelpSource = "Node_PlantToolsSettings_VersionRevision_Setup_General"
                };
                plantProjectSetup.ClassTreeNodes.Add(treeNode);
            }
            catch (Exception ex)
            {
                // The error is shown and logged, then swallowed, so the branch builder still goes
                // on to the revision fields node.
                GenericDialog.ShowError(1364, plantProjectSetup, plantProjectSetup.Text + " (GetVersionRevisionSetupGeneralTreeNode )", ex.Message, ex);
                Log.Error(string.Join(plantProjectSetup.Text + " (GetVersionRevisionSetupGeneralTreeNode )", ex.Message), ex);
            }
        }
    }
}
