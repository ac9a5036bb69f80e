/*
 * Builds the general node of the Plant Tools settings branch and tags it with the form's current
 * module key. The node is appended to the setup form's node list under the parent it is given.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using log4net;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using System;

    public class PlantToolsGeneralSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetPlantToolsGeneralTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // The display text and help source reuse the general settings resources, so this
                // node is labelled like the general settings node while its type and Name differ.
                DataNodePlantToolsGeneral dataNode = new DataNodePlantToolsGeneral()
                {
                    CurrentModuleKey = plantProjectSetup.CurrentModuleKey,
                    TypeOfNode = DataNodeTree.NodeType.PlantToolsGeneral,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "PlantToolsGeneral",
                    DisplayName = PlantToolsResources.Node_GeneralSettings,
                    HelpSource = "Node_GeneralSettings"
                };
                plantProjectSetup.ClassTreeNodes.Add(dataNode);
            }
            catch (Exception ex)
            {
                string caption = $"{plantProjectSetup.Text} (GetPlantToolsGeneralTreeNode )";
                // Failure is reported and logged, and the method returns with no node added,
                // because Add is the last step in the try.
                GenericDialog.ShowError(1196, plantProjectSetup, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
                return;
            }
        }
    }
}
