/*
 * Builds the general-settings branch: a general node hung from the form's root settings node, then
 * its project-properties and drawing-properties children, built by the two sibling setup classes.
 * All three nodes go into the form's shared ClassTreeNodes list, linked to each other through
 * ParentNode.
 */
using System;

using DevExpress.Utils;
using DevExpress.XtraLayout;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class GeneralSettingsSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetGeneralSettingsTreeNode(PlantProjectSetup plantProjectSetup)
        {
            try
            {
                #region GeneralSettings

                DataNodeGeneral dataNodeGeneral = new DataNodeGeneral();
                dataNodeGeneral.ParentNode = plantProjectSetup.RootSettingsNode;
                dataNodeGeneral.TypeOfNode = DataNodeTree.NodeType.General;
                dataNodeGeneral.UniqueId = Guid.NewGuid();
                dataNodeGeneral.Name = "General";
                dataNodeGeneral.DisplayName = PlantToolResources.Resources.PlantToolsResources.Node_GeneralSettings;
                dataNodeGeneral.HelpSource = "Node_GeneralSettings";

                // Added before the children, so the list holds the parent ahead of the nodes that
                // reference it.
                plantProjectSetup.ClassTreeNodes.Add(dataNodeGeneral);

                // Each child builder catches its own exceptions, so a failure in the project node
                // still lets the drawing node be added.
                GeneralSettingsProjectPropertiesSetup.GetGeneralSettingsProjectPropertiesTreeNode(plantProjectSetup, dataNodeGeneral);
                GeneralSettingsDrawingPropertiesSetup.GetGeneralSettingsDrawingPropertiesTreeNode(plantProjectSetup, dataNodeGeneral);

                #endregion GeneralSettings
            }
            catch (Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(289, plantProjectSetup, plantProjectSetup.Text + " (" + "GetGeneralSettingsTreeNode " + ")", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} ({"GetGeneralSettingsTreeNode "})", ex.Message), ex);
            }
        }
    }
}
