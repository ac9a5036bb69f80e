/*
 * Creates the top-level general settings node under the form's settings root. It then builds two
 * children, first project properties and then drawing properties, and passes the new node to both
 * as their parent.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using log4net;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using System;

    public class GeneralSettingsSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetGeneralSettingsTreeNode(PlantProjectSetup plantProjectSetup)
        {
            try
            {
                DataNodeGeneral dataNodeGeneral = new DataNodeGeneral()
                {
                    ParentNode = plantProjectSetup.RootSettingsNode,
                    TypeOfNode = DataNodeTree.NodeType.General,
                    UniqueId = Guid.NewGuid(),
                    Name = "General",
                    DisplayName = PlantToolsResources.Node_GeneralSettings,
                    HelpSource = "Node_GeneralSettings"
                };
                // The parent is added to the list before the children are built, so it comes
                // before them in ClassTreeNodes.
                plantProjectSetup.ClassTreeNodes.Add(dataNodeGeneral);

                // Each child builder catches its own exceptions, so a failure in the
                // project-properties node still lets the drawing-properties node be added.
                GeneralSettingsProjectPropertiesSetup.GetGeneralSettingsProjectPropertiesTreeNode(plantProjectSetup, dataNodeGeneral);
                GeneralSettingsDrawingPropertiesSetup.GetGeneralSettingsDrawingPropertiesTreeNode(plantProjectSetup, dataNodeGeneral);
            }
            catch (Exception ex)
            {
                // If the general node itself fails, neither child builder runs, because both calls
                // follow it inside the same try.
                string caption = $"{plantProjectSetup.Text} (GetGeneralSettingsTreeNode )";
                GenericDialog.ShowError(289, plantProjectSetup, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
                return;
            }
        }
    }
}
