/*
 * Makes sure that a named table in a piping spec, and in the catalogs that spec references, has a
 * required set of columns. Each missing column is added as a 255-character string property and
 * saved; in checking mode the code only reports whether any column is missing. SyncNow runs the
 * spec step first, passes its list of referenced catalogs to the catalog step, and ORs the two
 * results. Each step logs and returns false on any exception. GetColumnDisplayNames reads the same
 * spec table to map each column name to a display name.
 */
using Autodesk.ProcessPower.PartsRepository.Specification;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;

using Autodesk.ProcessPower.Common;

using Guid = System.Guid;

using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace FenroNor.PlantProjectConfig.Utilities
{
  public class SyncSpecColumns
  {
    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }
    public static bool SyncNow(string specDataFilePathName, string externalTableName, List<string> externalColumnsForSyncCheck = null, bool isChecking = false)
    {
      var retVal = false;
      if (string.IsNullOrWhiteSpace(specDataFilePathName) ||
          string.IsNullOrWhiteSpace(externalTableName) ||
          !File.Exists(specDataFilePathName))
      { return retVal; }

      Project pipingProject = PlantApplication.CurrentProject.ProjectParts["Piping"];
      // The spec file is the given path with its extension changed, e.g. Spec1.xlsx gives
      // Spec1.pspx; a path that already ends in .pspx is unchanged.
      string PSPXSpecDataPathFileName = Path.ChangeExtension(specDataFilePathName, "pspx");
      if (!File.Exists(specDataFilePathName)) { return retVal; }
      try
      {
        StringCollection referencedCatalogs;
        retVal = SyncNow_Spec(specDataFilePathName, externalTableName, out referencedCatalogs, externalColumnsForSyncCheck, isChecking);
        // The non-short-circuit | makes the catalog step run even when the spec step has already
        // returned true.
        retVal = SyncNow_Catalog(specDataFilePathName, externalTableName, PSPXSpecDataPathFileName, referencedCatalogs, externalColumnsForSyncCheck, isChecking) | retVal;
      }
      catch (Exception ex)
      { Log.Error($"Sync <{externalTableName}> inside <{specDataFilePathName}> ... ", ex); retVal = false; return retVal; }

      return retVal;
    }

    public static bool SyncNow_Spec(string specDataFilePathName, string externalTableName, out StringCollection referencedCatalogs, List<string> externalColumnsForSyncCheck = null, bool isChecking = false)
    {
      referencedCatalogs = null;
      var retVal = false;
      if (string.IsNullOrWhiteSpace(specDataFilePathName) ||
          string.IsNullOrWhiteSpace(externalTableName) ||
          !File.Exists(specDataFilePathName))
      { return retVal; }

      Project pipingProject = PlantApplication.CurrentProject.ProjectParts["Piping"];
      string PSPXSpecDataPathFileName = Path.ChangeExtension(specDataFilePathName, "pspx");
      if (!File.Exists(specDataFilePathName)) { return retVal; }
      try
      {
        // If opening the .pspx throws, the catch logs and returns false with referencedCatalogs
        // still null, so SyncNow's catalog step then does nothing.
        using (PipePartSpecification partSpec = PipePartSpecification.OpenSpecification(PSPXSpecDataPathFileName))
        {
          // Captured before Update, so the catalog list is handed back even when no column is
          // missing.
          referencedCatalogs = partSpec.ReferencedCatalogs;
          PnPTable table;
          if (Update(partSpec, externalTableName, out table, externalColumnsForSyncCheck, isChecking))
          {
            retVal = true;
            // Saves only when Update found a missing column and this is not a check; the table's
            // database is accepted before the spec itself.
            if (!isChecking)
            {
              table.Database.AcceptChanges();
              partSpec.AcceptChanges();
            }
          }

        }
      }
      catch (Exception ex)
      { Log.Error($"Sync <{externalTableName}> inside <{specDataFilePathName}> ... ", ex); retVal = false; return retVal; }

      return retVal;
    }
    public static bool SyncNow_Catalog(string specDataFilePathName, string externalTableName, string specPackagePathName, StringCollection referencedCatalogs, List<string> externalColumnsForSyncCheck = null, bool isChecking = false)
    {
      var retVal = false;
      try
      {
        // Runs only for a real sync with the catalog-sync setting on and a catalog list from the
        // spec step; otherwise no file is touched.
        if (!isChecking && SettingsManager.Instance.PSDSharedSettings.Synchronize.SyncCatalog && referencedCatalogs != null)
        {
          foreach (var catalog in referencedCatalogs)
          {
            string catalogFileName = null;
            if (!string.IsNullOrEmpty(catalog))
            {
              // Each catalog entry becomes a file name by setting its extension, e.g. Pipes
              // becomes Pipes.pcat.
              catalogFileName = System.IO.Path.ChangeExtension(catalog, "pcat");

              string[] catalogWithExts = null;
              // Searches recursively under the spec's folder first and takes the first match; the
              // folder resolved from the [SC] formula is searched only when nothing is found
              // there.
              catalogWithExts = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(specPackagePathName), catalogFileName, SearchOption.AllDirectories);
              if (catalogWithExts != null && catalogWithExts.Length > 0) { catalogFileName = catalogWithExts[0]; }
              else
              {
                string designCatalogDir = PathVariablesUtilities.GetProjectDirectoryFromFormula("[SC]");
                catalogWithExts = System.IO.Directory.GetFiles(designCatalogDir, catalogFileName, SearchOption.AllDirectories);
                if (catalogWithExts != null && catalogWithExts.Length > 0) { catalogFileName = catalogWithExts[0]; }
              }
            }
            if (catalogFileName != null)
            {
              // When neither search finds a file, catalogFileName is still the bare .pcat name, so
              // File.Exists tests it relative to the current working directory.
              if (System.IO.File.Exists(catalogFileName))
              {
                using (PipePartCatalog partCat = PipePartCatalog.OpenCatalog(catalogFileName))
                {
                  PnPTable table;
                  // This point is reached only when not checking, so a true result means columns
                  // were added, and they are saved at once.
                  if (Update(partCat, externalTableName, out table, externalColumnsForSyncCheck, isChecking))
                  {
                    table.Database.AcceptChanges();
                    partCat.AcceptChanges();
                  }
                }
              }
              else
              { Log.Info("Catalog <" + catalogFileName + "> not found, update not possible."); }
            }
          }
        }
        return retVal;
      }
      catch (Exception ex)
      { Log.Error($"Sync <{externalTableName}> inside <{specDataFilePathName}> ... ", ex); retVal = false; return retVal; }
    }

    /// <summary>
    /// Chooses the columns to require, looks up the table and adds each required column the table
    /// lacks, unless checking. Returns true if any column was missing, so in checking mode true
    /// means a sync would change something. Returns false when the table does not exist.
    /// </summary>
    static bool Update(PartsRepository partSpec, string externalTableName, out PnPTable table, List<string> externalColumnsForSyncCheck = null, bool isChecking = false)
    {
      table = null;
      var retVal = false;
      if (partSpec.Database.Tables.Contains(externalTableName))
      {
        List<string> externalColumnsForSync = new List<string>();
        // A supplied list, even an empty one, replaces the defaults entirely; only null falls back
        // to the columns of the loaded add-in APIs.
        if (externalColumnsForSyncCheck != null)
        {
          externalColumnsForSync = externalColumnsForSyncCheck;
        }
        else
        {
          if (AllModuleSettings.IsPlantExpressToolsAPILoaded)
          {
            var expressColumns = new List<string>();
            externalColumnsForSync.AddRange(expressColumns);

          }

          if (AllModuleSettings.IsPlantSpecDrivenAPILoaded)
          {
            var specDrivenColumns = new List<string>()
            { 
              ProjectConstants.PSD_KeyProperty,
              ProjectConstants.PSD_PIDSymbolNameProperty,
            };
            externalColumnsForSync.AddRange(specDrivenColumns);
          }
        }

        // Drops duplicate names, so a column listed twice is checked and added once.
        externalColumnsForSync = externalColumnsForSync.Distinct().ToList();
        table = partSpec.Database.Tables[externalTableName];

        if (table != null)
        {
          foreach (var externalColumn in externalColumnsForSync)
          {
            if (!table.Columns.Contains(externalColumn))
            {
              if (!isChecking)
              {
                AddProperty(table, externalColumn);
              }
              retVal = true;
            }
          }
        }
      }
      // Logs only real changes; a check that finds missing columns stays silent.
      if (!isChecking & retVal)
      { Log.Info($"Synced <{externalTableName}> inside <{partSpec.Name}>"); }
      return retVal;
    }

    static void AddProperty(PnPTable table, string propertyName)
    {
      // Each added column is a string of length 255, and the CHARLENGTH attribute records that
      // same length next to the ADDEDPROPERTY flag.
      var column = new PnPColumn(propertyName, typeof(string), 255);
      table.Columns.Add(column);
      table.SetColumnAttribute(propertyName, "ADDEDPROPERTY", "TRUE");
      table.SetColumnAttribute(propertyName, "CHARLENGTH", 255.ToString());
    }
    /// <summary>
    /// Returns an empty map when either argument is blank, the given file or its .pspx is missing,
    /// or the spec has no such table.
    /// </summary>
    public static Dictionary<string, string> GetColumnDisplayNames(string specDataFilePathName, string externalTableName)
    {
      var columnNameVsDisplayName = new Dictionary<string, string>();

      if (string.IsNullOrWhiteSpace(specDataFilePathName) ||
          string.IsNullOrWhiteSpace(externalTableName) ||
          !File.Exists(specDataFilePathName))
      { return columnNameVsDisplayName; }

      Project pipingProject = PlantApplication.CurrentProject.ProjectParts["Piping"];
      string PSPXSpecDataPathFileName = Path.ChangeExtension(specDataFilePathName, "pspx");
      if (!File.Exists(PSPXSpecDataPathFileName)) { return columnNameVsDisplayName; }
      using (PipePartSpecification partSpec = PipePartSpecification.OpenSpecification(PSPXSpecDataPathFileName))
      {
        if (partSpec.Database.Tables.Contains(externalTableName))
        {
          PnPTable table = partSpec.Database.Tables[externalTableName];
          if (table != null)
          {
            AppStringTableReader stringTable = partSpec.StringTable;
            AppStringTableReader.StringTableType part = AppStringTableReader.StringTableType.Part;
            // Falls back to the project's string table when the spec has none.
            if (stringTable == null)
            {
              stringTable = pipingProject.OwnerPlantProject.GetStringTableReader();
            }

            foreach (PnPColumn column in table.AllColumns)
            {
              var columnDisplayName = string.Empty;
              // System columns skip both lookups and keep their own name; other columns try the
              // localized string first, then the DisplayName attribute, and finally the column
              // name.
              if (stringTable != null && !column.IsSystem)
              {

                if (!stringTable.FindLocalizedString(part, table.Name, column.Name, ref columnDisplayName))
                {
                  columnDisplayName = table.GetColumnAttribute(column.Name, PnPDatabase.DisplayNameAttribute);
                }
              }
              if (string.IsNullOrEmpty(columnDisplayName))
              {
                columnDisplayName = column.Name;
              }
              columnNameVsDisplayName[column.Name] = columnDisplayName;
            }
          }
        }
      }

      return columnNameVsDisplayName;
    }
  }
}
