/*
 * Builds the drawing-properties child node of the general settings branch and appends it to the
 * setup form's flat node list. The node is linked to its parent by reference and to the drawing
 * category table by name.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using log4net;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using System;

    public class GeneralSettingsDrawingPropertiesSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetGeneralSettingsDrawingPropertiesTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // A fresh Guid is generated on every call, so calling this twice adds two distinct
                // nodes rather than replacing one.
                DataNodeDrawing dataNodeDrawing = new DataNodeDrawing()
                {
                    TypeOfNode = DataNodeTree.NodeType.DrawingProperties,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "PnPDrawings",
                    DisplayName = PlantToolsResources.Node_GeneralSettings_DrawingProperties,
                    CategoryTableName = "PnPDrawingCategories",
                    CurrentProject = plantProjectSetup.CurrentProject,
                    HelpSource = "Node_GeneralSettings_DrawingProperties"
                };
                plantProjectSetup.ClassTreeNodes.Add(dataNodeDrawing);
            }
            catch (Exception ex)
            {
                string caption = $"{plantProjectSetup.Text} (GetGeneralSettingsDrawingPropertiesTreeNode )";
                // Errors are shown and logged here rather than rethrown, so the caller carries on
                // even when no node was added.
                GenericDialog.ShowError(290, plantProjectSetup, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
                return;
            }
        }
    }
}
