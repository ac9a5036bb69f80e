/*
 * Registers the AutoCAD commands of the data manager plugin. Import and export report any failure
 * through the log and an error dialog, each with its own code, so an exception does not leave the
 * command. The cleanup command and the project setup command have no handler of their own.
 */
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using log4net;
using System;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManagerPlugin
{
  public class PelberaPlantDataManagerCommands
  {
    private static ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }
    [CommandMethod("AQAPTRemoveDuplicateACPlantToolsFolder")]
    public void RemoveDuplicateACPlantToolsFolder()
    {
      CollaborationUtils.RemoveDuplicateACPlantToolsFolder();
    }

    /// <summary>
    /// This command name matches the macro of the ribbon's Import data button. It opens the
    /// manager's palette set.
    /// </summary>
    [CommandMethod("PelberaImportData")]
    public void ImportData()
    {
      try
      {
        Manager.Instance.ShowPaletteSet();
      }
      catch (System.Exception ex)
      {
        Log.Error("[ImportData] - caught away exception", ex);
        GenericDialog.ShowError(1037, PlantToolsResources.ErrorText, ex.Message, ex);
      }
    }

    [CommandMethod("PelberaExportPIDTagFormats")]
    public static void ExportPIDTagFormats()
    {
      try
      {
        // Tag formats are exported before style definitions. If the first step throws, the second
        // never runs and no success message is written.
        TagFormatExporter.ExportPIDTagFormats(true);
        StyleDefinitionExporter.ExportPIDStyleDefinitions(true);

        // When no document is active there is no editor, and the success message is skipped.
        Editor editor = Application.DocumentManager.MdiActiveDocument?.Editor;
        editor?.WriteMessage("Tag formats export succeeded");
      }
      catch (System.Exception ex)
      {
        Log.Error("[ExportPIDTagFormats] - caught away exception", ex);
        GenericDialog.ShowError(1038, PlantToolsResources.ErrorText, ex.Message, ex);
      }
    }

    [CommandMethod("PelberaPDMPlantProjectSetup", CommandFlags.Session | CommandFlags.NoHistory | CommandFlags.NoUndoMarker)]
    public static void PDMPlantProjectSetup()
    {
      // The setup dialog is disposed when it closes, because it sits in a using block.
      using (var plantProjectSetup = new PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.PlantDataManagerAPI, PlantToolsResources.ApplicationIconPDM))
      {
        plantProjectSetup.ShowDialog();
      }
    }
  }
}
