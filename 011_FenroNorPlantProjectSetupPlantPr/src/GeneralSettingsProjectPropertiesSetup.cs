/*
 * Adds the project-properties node beneath a given parent in the setup form's flat node list. It
 * ties the node to the form's current project and the project category table, and gives it a new
 * id and help key. A failure while building or adding the node is reported through an error dialog
 * and the log, and the caller carries on.
 */
using System;

using DevExpress.Utils;
using DevExpress.XtraLayout;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class GeneralSettingsProjectPropertiesSetup
    {
        private static ILog Log => LogHelper.Log();


        public static void GetGeneralSettingsProjectPropertiesTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                #region ProjectProperties

                DataNodeProject projectNode = new DataNodeProject();
                projectNode.TypeOfNode = DataNodeTree.NodeType.ProjectProperties;
                projectNode.UniqueId = Guid.NewGuid();
                projectNode.ParentNode = parentNode;
                projectNode.Name = "PnPProject";

                projectNode.DisplayName = PlantToolResources.Resources.PlantToolsResources.Node_GeneralSettings_ProjectProperties;
                projectNode.CategoryTableName = "PnPProjectCategories";
                projectNode.CurrentProject = plantProjectSetup.CurrentProject;
                projectNode.HelpSource = "Node_GeneralSettings_ProjectProperties";   // ProjectProperties

                // The node keeps its parent in ParentNode, so the list itself stays flat. A second
                // call appends another node with a different id.
                plantProjectSetup.ClassTreeNodes.Add(projectNode);

                #endregion ProjectProperties
            }
            catch (Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(291, plantProjectSetup, plantProjectSetup.Text + " (" + "GetProjectPropertiesTreeNode" + ")", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} ({"GetProjectPropertiesTreeNode"})", ex.Message), ex);
            }
        }
    }
}
