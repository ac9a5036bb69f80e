/*
 * Adds the symbol insertion rules node. One DataNodeSymbolInsertionRules of type
 * SymbolInsertionRules is created under the given parent with a new Guid, a fixed Name, a caption
 * taken from the setup window resource and a matching help key, then appended to ClassTreeNodes.
 * The sealed class holds only this static builder and its logger.
 */
using FenroNor.PlantProjectConfig.Configs.PlantExpressTools;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using System;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public sealed class PlantExpressToolsSymbolInsertionRules
    {
        /// <summary>
        /// логгер
        /// </summary>
        private static ILog Log => LogHelper.Log();
        
        public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
        {
            try
            {
                // Here the help key and the display name come from different resource names,
                // unlike most sibling builders.
                DataNodeSymbolInsertionRules rulesLibrarytreeNode = new DataNodeSymbolInsertionRules
                {
                    TypeOfNode = DataNodeTree.NodeType.SymbolInsertionRules,
                    UniqueId = Guid.NewGuid(),
                    ParentNode = parentNode,
                    Name = "SymbolInsertionRules",
                    DisplayName = PlantToolsResources.RuleBasedBlocks_SetupWindow_Caption,
                    HelpSource = "RuleBasedBlocks_SetupWindow",
                };
                plantProjectSetup.ClassTreeNodes.Add(rulesLibrarytreeNode);
                
            }
            catch (Exception ex)
            {
                // A dialog and a log entry replace the exception, so the express tools builder
                // still reaches the change log node.
                GenericDialog.ShowError(287, plantProjectSetup, $"{plantProjectSetup.Text} (GetInsertionRulesTreeNode )", ex.Message, ex);
                Log.Error(string.Join($"{plantProjectSetup.Text} (GetInsertionRulesTreeNode )", ex.Message), ex);
            }
        }
    }
}
