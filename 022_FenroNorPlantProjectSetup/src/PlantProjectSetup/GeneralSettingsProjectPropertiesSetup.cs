/*
 * Builds the project-properties child node under the general settings branch and appends it to the
 * setup form's node list. The node points at the project category table and the form's current
 * project.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using log4net;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using System;

    public class GeneralSettingsProjectPropertiesSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetGeneralSettingsProjectPropertiesTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // CurrentProject is read once here, so the node keeps whatever project the form
                // held when it was built.
                DataNodeProject dataNodeProject = new DataNodeProject()
                {
                    TypeOfNode = DataNodeTree.NodeType.ProjectProperties,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "PnPProject",
                    DisplayName = PlantToolsResources.Node_GeneralSettings_ProjectProperties,
                    CategoryTableName = "PnPProjectCategories",
                    CurrentProject = plantProjectSetup.CurrentProject,
                    HelpSource = "Node_GeneralSettings_ProjectProperties"
                };
                plantProjectSetup.ClassTreeNodes.Add(dataNodeProject);
            }
            catch (Exception ex)
            {
                // The caption puts the form's title first and the method name in parentheses, and
                // it is used for the error dialog.
                string caption = $"{plantProjectSetup.Text} (GetProjectPropertiesTreeNode)";
                GenericDialog.ShowError(291, plantProjectSetup, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
                return;
            }
        }
    }
}
