/*
 * Adds the general node of the plant tools branch under a given parent. The node carries the
 * form's current module key, a new id, a name, display text and a help key. Exceptions are shown
 * in an error dialog, logged and swallowed.
 */
using System;

using DevExpress.Utils;
using DevExpress.XtraLayout;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;


namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class PlantToolsGeneralSetup
    {
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// PlantToolsSettingsSetup calls this for every module key except PlantReporterStandAlone,
        /// passing its plant tools node as parent.
        /// </summary>
        public static void GetPlantToolsGeneralTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                DataNodePlantToolsGeneral dataNodePlantToolsGeneral = new DataNodePlantToolsGeneral();
                dataNodePlantToolsGeneral.CurrentModuleKey = plantProjectSetup.CurrentModuleKey;
                dataNodePlantToolsGeneral.TypeOfNode = DataNodeTree.NodeType.PlantToolsGeneral;
                dataNodePlantToolsGeneral.UniqueId = Guid.NewGuid();
                dataNodePlantToolsGeneral.ParentNode = parentNode;
                dataNodePlantToolsGeneral.Name = "PlantToolsGeneral";
                dataNodePlantToolsGeneral.DisplayName = PlantToolResources.Resources.PlantToolsResources.Node_GeneralSettings;
                dataNodePlantToolsGeneral.HelpSource = "Node_GeneralSettings";

                // Nothing checks for an existing node, so each call appends another one with a
                // fresh id.
                plantProjectSetup.ClassTreeNodes.Add(dataNodePlantToolsGeneral);
            }
            catch (Exception ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(1196, plantProjectSetup, plantProjectSetup.Text + " (" + "GetPlantToolsGeneralTreeNode " + ")", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} ({"GetPlantToolsGeneralTreeNode "})", ex.Message), ex);
            }
        }
    }
}
