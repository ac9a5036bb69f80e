/*
 * Builds the plant tools branch of the settings tree: a plant tools node under the form's root
 * settings node, then whichever children fit the current module key and the loaded-module flags in
 * AllModuleSettings. Children are added in a fixed order: general, express tools, version
 * revision, queries. Each is built by its own setup class with the plant tools node as parent.
 * Exceptions from this method's steps are shown, logged and not rethrown.
 */
using System;

using DevExpress.Utils;
using DevExpress.XtraLayout;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantProjectSetup.PlantProjectSetup.Queries;
using FenroNor.PlantProjectSetup.PlantProjectSetup.VersionRevision;


namespace FenroNor.PlantProjectSetup.PlantProjectSetup

{
    public class PlantToolsSettingsSetup
    {
        private static ILog Log => LogHelper.Log();

        public static void GetPlantToolsSettingsTreeNode(PlantProjectSetup plantProjectSetup)
        {
            try
            {
                DataNodePlantTools dataNodePlantTools = new DataNodePlantTools();
                dataNodePlantTools.ParentNode = plantProjectSetup.RootSettingsNode;
                dataNodePlantTools.TypeOfNode = DataNodeTree.NodeType.PlantTools;
                dataNodePlantTools.UniqueId = Guid.NewGuid();
                dataNodePlantTools.Name = "PlantTools";
                dataNodePlantTools.DisplayName = PlantToolResources.Resources.PlantToolsResources.Node_PlantToolsSettingss;
                dataNodePlantTools.HelpSource = "Node_PlantToolsSettings";

                // Appended first and for every module key, so the branch exists even when no child
                // condition below holds.
                plantProjectSetup.ClassTreeNodes.Add(dataNodePlantTools);


                // The stand-alone reporter gets no general node; every other key, including
                // ReportExeReportFrom, does.
                if (plantProjectSetup.CurrentModuleKey != ModuleKey.PlantReporterStandAlone)
                {
                    PlantToolsGeneralSetup.GetPlantToolsGeneralTreeNode(plantProjectSetup, dataNodePlantTools);
                }

                // Express tools settings need both a reporter key and the express tools API
                // loaded; with the key alone the node is skipped.
                if (plantProjectSetup.CurrentModuleKey == ModuleKey.PlantReporter || plantProjectSetup.CurrentModuleKey == ModuleKey.PlantReporterStandAlone)
                {
                    if (AllModuleSettings.IsPlantExpressToolsAPILoaded)
                    {
                        PlantExpressTools.PlantExpressToolsSetup.GetPlantExpressToolsSettingsTreeNode(plantProjectSetup, dataNodePlantTools);
                    }
                }



                // Version revision appears for a reporter key with the express tools API loaded,
                // or for ReportExeReportFrom with the reporter EXE loaded. Example:
                // PlantReporterStandAlone with the API loaded yields express tools, version
                // revision and queries, but no general node.
                if (((plantProjectSetup.CurrentModuleKey == ModuleKey.PlantReporter || plantProjectSetup.CurrentModuleKey == ModuleKey.PlantReporterStandAlone) && AllModuleSettings.IsPlantExpressToolsAPILoaded) ||
                    (PlantToolsAllModule.AllModuleSettings.IsPlantReporterEXELoaded && plantProjectSetup.CurrentModuleKey == ModuleKey.ReportExeReportFrom))
                {
                    VersionRevisionSetup.GetVersionRevisionSetupSettingsTreeNode(plantProjectSetup, dataNodePlantTools);
                }


                // Queries appear when the current key's own module is loaded: reporter keys need
                // the express tools API, the link, spec driven, sync and data manager keys need
                // their APIs, and the two EXE keys their EXEs. Example: PlantSpecDriven with its
                // API loaded gets general and queries only.
                if (((plantProjectSetup.CurrentModuleKey == ModuleKey.PlantReporter || plantProjectSetup.CurrentModuleKey == ModuleKey.PlantReporterStandAlone) && AllModuleSettings.IsPlantExpressToolsAPILoaded) ||
                    ((plantProjectSetup.CurrentModuleKey == ModuleKey.PlantLinkP2NTool || plantProjectSetup.CurrentModuleKey == ModuleKey.PlantLinkP2NToolStandAlone) && AllModuleSettings.IsPlantLinkAPILoaded) ||
                   (plantProjectSetup.CurrentModuleKey == ModuleKey.PlantSpecDriven && AllModuleSettings.IsPlantSpecDrivenAPILoaded) ||
                   (plantProjectSetup.CurrentModuleKey == ModuleKey.SyncPnPGD && AllModuleSettings.IsPlantSyncAPILoaded) ||
                   (plantProjectSetup.CurrentModuleKey == ModuleKey.PlantDataManagerStandAlone && AllModuleSettings.IsPlantDataManagerAPILoaded) ||
                   (plantProjectSetup.CurrentModuleKey == ModuleKey.DataManagerExe && AllModuleSettings.IsPlantDataManagerEXELoaded) ||
                   (PlantToolsAllModule.AllModuleSettings.IsPlantReporterEXELoaded && plantProjectSetup.CurrentModuleKey == ModuleKey.ReportExeReportFrom))
                {
                    QueriesSetup.GetQueriesSetupSettingsTreeNode(plantProjectSetup, dataNodePlantTools);
                }


            }
            catch (Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(292, plantProjectSetup, plantProjectSetup.Text + " (" + "GetPlantToolsSettingsTreeNode" + ")", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} ({"GetPlantToolsSettingsTreeNode"})", ex.Message), ex);
            }
        }



    }
}
