/*
 * Builds the Plant Tools settings branch under the form's settings root. Its children are chosen
 * from the current module key and the load flags in PlantToolsAllModule.AllModuleSettings. The
 * root node is appended first, then the general node, the Express Tools node, the version/revision
 * node and the queries node, in that order, each only when its condition holds. Each child builder
 * handles its own errors, so one failing child does not stop the rest.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using log4net;
    using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools;
    using FenroNor.PlantProjectSetup.PlantProjectSetup.Queries;
    using FenroNor.PlantProjectSetup.PlantProjectSetup.VersionRevision;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using System;

    public class PlantToolsSettingsSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetPlantToolsSettingsTreeNode(PlantProjectSetup plantProjectSetup)
        {
            try
            {
                //This is our base/root node for all Plant Tools Setting in the Setup Tool
                DataNodePlantTools dataNodeSettings = new DataNodePlantTools
                {
                    ParentNode = plantProjectSetup.RootSettingsNode,
                    TypeOfNode = DataNodeTree.NodeType.PlantTools,
                    UniqueId = Guid.NewGuid(),
                    Name = "PlantTools",
                    DisplayName = PlantToolsResources.Node_PlantToolsSettingss,
                    HelpSource = "Node_PlantToolsSettings"
                };
                // The root is added before any child, so it comes before them in ClassTreeNodes
                // and already exists when it is passed to them as their parent.
                plantProjectSetup.ClassTreeNodes.Add(dataNodeSettings);

                // The general node is added for every module key except PlantExpressToolsAPI, and
                // that includes PlantExpressToolsAPI_TELRERIX.
                if (plantProjectSetup.CurrentModuleKey != PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI
                    && plantProjectSetup.CurrentModuleKey != PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI)
                {
                    PlantToolsGeneralSetup.GetPlantToolsGeneralTreeNode(plantProjectSetup, dataNodeSettings);
                }

                // Both Express Tools keys need the API to be reported as loaded before their
                // settings node is built; otherwise the branch simply lacks that child.
                if (plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI_TELRERIX
                    || plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI)
                {
                    if (PlantToolsAllModule.AllModuleSettings.IsPlantExpressToolsAPILoaded)
                    {
                        PlantExpressToolsSetup.GetPlantExpressToolsSettingsTreeNode(plantProjectSetup, dataNodeSettings);
                    }
                }

                // && binds tighter than ||, so this reads as (either Express Tools key and Express
                // Tools loaded) or (PlantReporterEXE and Reporter loaded). For example,
                // PlantReporterEXE with Reporter not loaded gets no version/revision node.
                if ((plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI_TELRERIX
                    || plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI)
                    && PlantToolsAllModule.AllModuleSettings.IsPlantExpressToolsAPILoaded || (plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantReporterEXE
                    && PlantToolsAllModule.AllModuleSettings.IsPlantReporterEXELoaded))
                {
                    VersionRevisionSetup.GetVersionRevisionSetupSettingsTreeNode(plantProjectSetup, dataNodeSettings);
                }

                // Grouped by && in the same way, the queries node appears when the key is either
                // Express Tools key, PlantLinkAPI or PlantLinkAPI_TELRERIX, PlantSpecDrivenAPI,
                // PlantSyncAPI, PlantDataManagerAPI, PlantDataManagerEXE or PlantReporterEXE, and
                // that module's load flag is true. Both Link keys share IsPlantLinkAPILoaded. For
                // example, PlantSyncAPI with IsPlantSyncAPILoaded false gets no queries node.
                if ((plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI_TELRERIX
                    || plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantExpressToolsAPI)
                    && PlantToolsAllModule.AllModuleSettings.IsPlantExpressToolsAPILoaded || ((plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantLinkAPI
                    || plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantLinkAPI_TELRERIX)
                    && PlantToolsAllModule.AllModuleSettings.IsPlantLinkAPILoaded
                    || (plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantSpecDrivenAPI
                    && PlantToolsAllModule.AllModuleSettings.IsPlantSpecDrivenAPILoaded
                    || (plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantSyncAPI
                    && PlantToolsAllModule.AllModuleSettings.IsPlantSyncAPILoaded
                    || ((plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantDataManagerAPI
                    && PlantToolsAllModule.AllModuleSettings.IsPlantDataManagerAPILoaded)
                    || (plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantDataManagerEXE
                    && PlantToolsAllModule.AllModuleSettings.IsPlantDataManagerEXELoaded)
                    || (plantProjectSetup.CurrentModuleKey == PlantToolsAllModule.ModuleKey.PlantReporterEXE
                    && PlantToolsAllModule.AllModuleSettings.IsPlantReporterEXELoaded))))))
                {
                    QueriesSetup.GetQueriesSetupSettingsTreeNode(plantProjectSetup, dataNodeSettings);
                }
            }
            catch (Exception ex)
            {
                // If the root node fails, none of the child builders run, because they follow it
                // inside the same try.
                string caption = $"{plantProjectSetup.Text} (GetPlantToolsSettingsTreeNode)";
                GenericDialog.ShowError(292, plantProjectSetup, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
                return;
            }
        }
    }
}
