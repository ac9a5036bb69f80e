/*
 * Creates the symbol-insertion-rules node and adds it to the setup form's ClassTreeNodes list,
 * linked to its parent through ParentNode. Errors are caught, shown in a dialog and logged, so the
 * caller's later builders still run.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public sealed class PlantExpressToolsSymbolInsertionRules
  {
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    public static void GetTreeNode(PlantProjectSetup plantProjectSetup, DataNodeTree parentNode)
    {
      try
      {
        // DisplayName and HelpSource point at the rule-based blocks setup window entries, while
        // Name stays the key "SymbolInsertionRules". UniqueId is new on every build.
        DataNodeSymbolInsertionRules rulesTreeNode = new DataNodeSymbolInsertionRules()
        {
          TypeOfNode = DataNodeTree.NodeType.SymbolInsertionRules,
          UniqueId = Guid.NewGuid(),
          ParentNode = parentNode,
          Name = "SymbolInsertionRules",
          DisplayName = PlantToolsResources.RuleBasedBlocks_SetupWindow_Caption,
          HelpSource = "RuleBasedBlocks_SetupWindow"
        };
        plantProjectSetup.ClassTreeNodes.Add(rulesTreeNode);
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(287, plantProjectSetup, string.Format("{0} ({1})", plantProjectSetup.Text, "GetInsertionRulesTreeNode "), ex.Message, ex);
        Log.Error(string.Join(string.Format("{0} ({1})", plantProjectSetup.Text, "GetInsertionRulesTreeNode "), ex.Message), ex);
      }
    }
  }
}
