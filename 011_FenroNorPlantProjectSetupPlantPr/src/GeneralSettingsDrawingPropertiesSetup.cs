/*
 * Adds the drawing-properties node under a given parent to the setup form's flat list of tree
 * nodes. The node gets a fresh id, the form's current project, the drawing category table name and
 * a help key. Any exception is shown in an error dialog and logged rather than passed to the
 * caller.
 */
using System;

using DevExpress.Utils;
using DevExpress.XtraLayout;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class GeneralSettingsDrawingPropertiesSetup
    {
        private static ILog Log => LogHelper.Log();


        /// <summary>
        /// Called by GeneralSettingsSetup with the general node as parent. Each call appends a new
        /// node, since nothing here looks for one already in the list.
        /// </summary>
        public static void GetGeneralSettingsDrawingPropertiesTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                #region DrawingProperties

                DataNodeDrawing drawingNode = new DataNodeDrawing();
                drawingNode.TypeOfNode = DataNodeTree.NodeType.DrawingProperties;
                drawingNode.UniqueId = Guid.NewGuid();
                drawingNode.ParentNode = parentNode;
                drawingNode.Name = "PnPDrawings";

                drawingNode.DisplayName = PlantToolResources.Resources.PlantToolsResources.Node_GeneralSettings_DrawingProperties;
                drawingNode.CategoryTableName = "PnPDrawingCategories";
                drawingNode.CurrentProject = plantProjectSetup.CurrentProject;
                drawingNode.HelpSource = "Node_GeneralSettings_DrawingProperties";   // DrawingProperties

                plantProjectSetup.ClassTreeNodes.Add(drawingNode);

                #endregion DrawingProperties
            }
            catch (Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(290, plantProjectSetup, plantProjectSetup.Text + " (" + "GetGeneralSettingsDrawingPropertiesTreeNode " + ")", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} ({"GetGeneralSettingsDrawingPropertiesTreeNode "})", ex.Message), ex);
            }
        }
    }
}
