/*
 * Adds the change log settings node. One DataNodeChangeLogSetup of type ChangeLogSetup is created
 * under the given parent with a new Guid, a fixed Name, a localized caption and the help key
 * ChangeLogSetup, then appended to plantProjectSetup.ClassTreeNodes. The sealed class holds only
 * this static builder and its logger.
 */
using FenroNor.PlantProjectConfig.Configs.PlantExpressTools;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList.Localization;
using System;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public sealed class PlantExpressToolsChangeLogSetup
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                DataNodeChangeLogSetup treeNode = new DataNodeChangeLogSetup
                {
                    TypeOfNode = DataNodeTree.NodeType.ChangeLogSetup,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "ChangeLogSetup",
                    DisplayName = PlantToolsResources.ChangeLogSetup_Caption,
                    HelpSource = "ChangeLogSetup"
                };
                plantProjectSetup.ClassTreeNodes.Add(treeNode);
            }
            catch (Exception ex)
            {
                // The failure is shown and logged but not rethrown, so the express tools builder
                // goes on to the off-page connector branch.
                GenericDialog.ShowError(288, plantProjectSetup, $"{plantProjectSetup.Text} (GetChangeLogSetupTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetChangeLogSetupTreeNode )", ex.Message), ex);
            }
        }
    }
}
