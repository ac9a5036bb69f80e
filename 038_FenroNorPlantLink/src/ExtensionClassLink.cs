/*
 * Links one plant class table to an external database table through extension columns, so external
 * values appear as extra, read-only or write-back properties on the class. The constructor sets up
 * a shared external data source, then CheckAndCreate builds the data selector, registers a
 * datasource, one or more extension references and their column maps in the project database,
 * validates and attaches them as runtime extensions, and subscribes to schema and drawing-open
 * events. Refresh entry points (whole link, single row, drawing open, drawing save, drawing
 * update) collect row ids and refill each reference, using reflection on non-public reference
 * members to keep unsaved edits and toggle read-only columns. CleanUp reverses the registration
 * step by step and runs on errors, on schema changes that break the link, and on Dispose.
 */
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.PlantLink.DataFilters;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.ProcessPower.DataObjects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FenroNor.PlantLink
{
  /// <summary>
  /// class link extension
  /// contains cc handling and comications with data extension framework of class
  /// </summary>
  internal class ExtensionClassLink : ClassLink
  {
    #region ctor

    /// <summary>
    /// Logger used by every method here; fetched through the helper on each access instead of being
    /// stored in a field.
    /// </summary>
    private static log4net.ILog Log
    {
      get { return LogHelper.Log(); }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="linkHandler"></param>
    /// <param name="linkConfig"></param>
    /// <param name="prjPartMng"></param>
    public ExtensionClassLink(LinkConfigHandler linkHandler, LinkConfiguration linkConfig, ProjectPartManager prjPartMng)
      : base(linkHandler, linkConfig, prjPartMng)
    {
      // The invalid-name collection is static and shared by all links; until the warning has been
      // shown once, each new link empties it here, so the warning below only reports names
      // collected while registering this link.
      if (!FenroNor.PlantProjectConfig.SettingsManager.Instance.WasExtensionClassLinkInvalidColumNamsDialogShown)
      {
        _notValidColumnNames = null; //initialize on a new way 
      }

      // The internal file name is the key under which invalid extension column names are collected
      // and looked up.
      var linkName = linkConfig.InternalFileName;
      var pnpDatabase = prjPartMng.DataLinksManager.GetPnPDatabase();

      // Full path of the "XDB.edf" file in the project folder, exposed through the public property
      // below.
      XdbConfigFilePath = System.IO.Path.Combine(prjPartMng.PlantProject.ProjectFolder, "XDB.edf");

      // The class table is looked up by the configured class name; it is kept for the lifetime of
      // the link and used by every refresh, event handler and cleanup step.
      _pnpTable = pnpDatabase.Tables[linkConfig.ClassName];

      // Registers this link as a user of the shared external data source; CleanUp unregisters it
      // with the same data source file name and drops the reference.
      _extDataSource = _linkHandler.ProjectLinksManager.GetOrCreateExternalDataSourceAndRegisterUser(this, linkConfig.DataSource.DataSourceFileNameInternal, linkConfig.DataSource.DataSourceType);
      ValidateLinkConfig(pnpDatabase, _extDataSource);

      //the main logic starts here
      CheckAndCreate(pnpDatabase, _pnpTable, linkConfig, _references);

      //notify user on invalid column names
      if (!FenroNor.PlantProjectConfig.SettingsManager.Instance.WasExtensionClassLinkInvalidColumNamsDialogShown)
      {
        // The warning is only shown if registration recorded invalid names for this link's key;
        // links without invalid names leave the flag unset so a later link can still warn.
        if (_notValidColumnNames != null && _notValidColumnNames.ContainsKey(linkName))
        {
          //extract column names and sort them
          var colNames = _notValidColumnNames[linkName];
          colNames.Sort(); //sort will help user to speed up finding invalid rows; all columns are starting with the same char sequence "ext_"
          // Wraps each name in bold italic tags and quotes; for sorted names ["ext_a", "ext_b"]
          // the result is <i><b>"ext_a</b></i>", "<i><b>ext_b</b></i>".
          var extColumnNames = "<i><b>\"" + String.Join("</b></i>\", \"<i><b>", colNames) + "</b></i>\"";

          var head = PlantToolsResources.ExtensionClassLink_NotValidColumNames_Header;
          var content0 = String.Format(PlantToolsResources.ExtensionClassLink_NotValidColumNames_Content0,
                                       linkConfig.Name, extColumnNames);
          var content1 = PlantToolsResources.ExtensionClassLink_NotValidColumNames_Content1;
          // The formatted text with link name and column list and the fixed second text are passed
          // to the dialog as one string separated by a pipe character.
          var content = string.Join("|", new List<string>() { content0, content1 });

          const short colWidth = 650;
          const int dlgId = 1251;
          GenericDialog.ShowWarning(dlgId, colWidth, null, head, content);

          // Setting the flag also stops the constructor of later links from resetting the shared
          // invalid-name collection.
          FenroNor.PlantProjectConfig.SettingsManager.Instance.WasExtensionClassLinkInvalidColumNamsDialogShown = true; //the user was notified; do not show the custom warning message again until next plant project open
        }
      }

      return;
    }

    /// <summary>
    /// 
    /// </summary>
    public string XdbConfigFilePath { get; private set; }

    #endregion ctor

    #region Link methods

    /// <summary>
    /// 
    /// </summary>
    /// <param name="pnPDatabase"></param>
    /// <param name="pnpTable"></param>
    /// <param name="linkConfig"></param>
    /// <param name="references"></param>
    private void CheckAndCreate(PnPDatabase pnPDatabase, PnPTable pnpTable, LinkConfiguration linkConfig, List<XDbReferenceInfo> references)
    {
      // Orchestrates registration in a fixed order: selector first, then datasource and column
      // maps, then attaching and validating references, then event hooks; each later step relies
      // on the reference list filled by the earlier ones.
      try
      {
        // Missing arguments make the whole registration a silent no-op, leaving the selector null
        // so the data-view and value-check methods return their fallback results.
        if(pnPDatabase == null || linkConfig == null || references == null)
        {
          return;
        }

        var linkName = linkConfig.InternalFileName;
        var pnpXDbReferenceManager = pnPDatabase.XDbReferenceManager;

        // Create external data selector
        IDataFilter dataFilter = new SimpleDataFilter(_linkConfig.LinkedColumns);
        // The selector is built on the shared external data source and filtered by the linked
        // column pairs; the loops below tell it which class properties match which external key
        // columns and which external columns feed which extension columns.
        _externalDataSelector = new ExternalDataSelector(_extDataSource, dataFilter, linkConfig.DataSource.ExternalTableName);
        foreach (var map in linkConfig.LinkedColumns)
        {
          _externalDataSelector.AddLinkedClassProperty(map.ClassColumn);
          _externalDataSelector.AddLinkedExternalColumn(map.ExternalColumn);
        }

        foreach (var extCol in linkConfig.ExtensionColumns)
        {
          // Every configured extension column is added to the selector here, including ones whose
          // names are rejected later during datasource registration.
          _externalDataSelector.AddMappedColumns(extCol.ExternalColumn, extCol.ExtensionColumnName, extCol.WriteBack, "true", string.Empty);
        }

        // Check and create data source
        CheckAndCreateDataSource(linkConfig, pnPDatabase, pnpTable, pnpXDbReferenceManager, references);

        // Update XDB references
        UpdateXDbReferences(linkConfig, pnPDatabase, pnpTable, pnpXDbReferenceManager, references);

        // Monitor schema changes
        MonitorSchemaChanges(linkConfig, pnPDatabase, pnpXDbReferenceManager, references);
      }
      catch(Exception e)
      {
        // Any exception from the three steps ends here: the error is logged and stored in the link
        // status, and CleanUp removes whatever was registered up to the failure.
        Log.Error("<" + linkConfig.Name + ">: " + e.Message, e);
        _status.Error = e;
        CleanUp();
      }
    }
    
    /// <summary>
    /// Checks and updates external data source in local "XDB.edf"-file
    /// </summary>
    /// <param name="linkConfig"></param>
    /// <param name="pnPDatabase"></param>
    /// <param name="pnpTable"></param>
    /// <param name="pnpXDbReferenceManager"></param>
    /// <param name="references"></param>
    private void CheckAndCreateDataSource(LinkConfiguration linkConfig, PnPDatabase pnPDatabase, PnPTable pnpTable, PnPXDbReferenceManager pnpXDbReferenceManager, List<XDbReferenceInfo> references)
    {
      // Ensures the database knows a datasource for this link and that the extension reference has
      // a column map entry for each valid extension column, saving the schema only when something
      // changed.
      try
      {
        if (linkConfig == null || pnPDatabase == null || pnpXDbReferenceManager == null || references == null)
        {
          return;
        }

        // Accumulates whether any sub-check altered the reference manager; each Check method
        // returns true only when it added or changed something.
        var dbChanged = false;
        var linkName = linkConfig.InternalFileName;
        var serial = 0;

        var referenceName = string.Format("{0}-{1}", linkConfig.Id, serial++);//For tables

        // Check for existing PnPXDbDatasource
        PnPXDbDatasource pnpXDbDataSource=null;
        // Datasources are keyed by the link's display name, so two links with the same name share
        // one datasource entry.
        if(!pnpXDbReferenceManager.Datasources.Contains(linkConfig.Name))
        {
          // The connection string is read from the link's UDL file after path variables are
          // resolved.
          var connectionString = UdlHelper.ParseFile(linkConfig.DataSource.DataSourceFileNameInternal, PathVariablesUtilities.PathVariables);//Resolve Path Variables
          pnpXDbDataSource = new PnPXDbDatasource(linkConfig.Name)
          {
            ConnectionString = connectionString,
          };
          pnpXDbReferenceManager.Datasources.Add(pnpXDbDataSource);
          dbChanged = true;
        }
        else
        {
          pnpXDbDataSource = pnpXDbReferenceManager.Datasources[linkConfig.Name];
        }

        if(!pnpXDbDataSource.IsConnected)
        {
          // An existing but disconnected datasource is connected with empty user name and
          // password, so only connection strings that carry their own credentials or use
          // integrated login can succeed.
          pnpXDbDataSource.Connect(string.Empty, string.Empty);
        }

        // Stays null until the first valid extension column is processed; that column's settings
        // choose the reference that all later valid columns of this link are mapped into.
        XDbReferenceInfo xDbReferenceInfo = null;
        //for each external extension column we need to create an xDbReference or use the existing one
        foreach (var extColInfo in linkConfig.ExtensionColumns)
        {
          // Names recorded as invalid by an earlier pass for the same link key are skipped without
          // being validated again.
          if (_notValidColumnNames != null && _notValidColumnNames.ContainsKey(linkName) &&
              _notValidColumnNames[linkName].Contains(extColInfo.ExternalColumn))
          {
            continue; //not valid will be skipped/not registered
          }

          var localColumn = "";
          //check also if the column name is compliant with AutoCAD
          if(!ExtensionColumnInfo.ValidateExtensionLinkExternalColumnName(extColInfo.ExternalColumn, linkConfig.Name))
          {
            //add to collection and show a message after all links are registered
            if (_notValidColumnNames == null)
            {
              _notValidColumnNames = new Dictionary<string, List<string>>();
            }

            List<string> colNames = null;
            if (!_notValidColumnNames.ContainsKey(linkName))
              colNames = _notValidColumnNames[linkName] = new List<string>();
            else
              colNames = _notValidColumnNames[linkName];

            //add teh column to be registered
            if (!colNames.Contains(extColInfo.ExternalColumn))
              colNames.Add(extColInfo.ExternalColumn);
          }
          else
          {
            // The local column is the alias when set, otherwise the external column name; for
            // alias "Maker" and external column "MANUFACTURER" the map entry becomes ("Maker",
            // "MANUFACTURER").
            localColumn = string.IsNullOrEmpty(extColInfo.Alias) ? extColInfo.ExternalColumn : extColInfo.Alias;

            // The reference is resolved only once; if the link has no id it stays null and the
            // lookup is retried for the next column, and the map check then returns without
            // changes.
            if (xDbReferenceInfo is null)
            {
              dbChanged |= CheckXDbReference(linkConfig, pnpXDbReferenceManager, extColInfo, references, out xDbReferenceInfo);
              // Stale map entries are removed before new ones are added, so entries for columns no
              // longer in the configuration do not survive a re-registration.
              dbChanged |= CheckXDbReferenceCleanColumnMap(xDbReferenceInfo, linkConfig.ExtensionColumns);
            }
            dbChanged |= CheckXDbReferenceColumnMap(xDbReferenceInfo, extColInfo, localColumn, linkConfig);
          }
        }

        if(dbChanged)
        {
          // Only called when a datasource, reference or map entry was added or changed, so an
          // unchanged configuration does not rewrite the schema.
          pnPDatabase.AcceptSchemaChanges(); //Update File "xdb.edf"
        }
      }
      catch(Exception e)
      {
        // The error is logged and rethrown so CheckAndCreate records it in the status and runs
        // CleanUp.
        Log.Error("<" + _linkConfig.Name + ">: " + e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// Checks and updates, if necessary, XDbReference in "PnPDatabase.XDbReferenceManager.ProjectReferences".
    /// </summary>
    /// <param name="linkConfig"></param>
    /// <param name="pnpXDbReferenceManager"></param>
    /// <param name="extColInfo"></param>
    /// <param name="xdbReferenceInfosList"></param>
    /// <param name="xDbReferenceInfo"></param>
    /// <returns></returns>
    private bool CheckXDbReference(LinkConfiguration linkConfig, PnPXDbReferenceManager pnpXDbReferenceManager, ExtensionColumnInfo extColInfo, List<XDbReferenceInfo> xdbReferenceInfosList, out XDbReferenceInfo xDbReferenceInfo)
    {
      // The out value starts null and is only set when the link has an id; callers must treat null
      // as no reference.
      xDbReferenceInfo = null;
      var dbChanged = false;

      try
      {
        if(linkConfig == null || pnpXDbReferenceManager == null || extColInfo == null || xdbReferenceInfosList == null)
        {
          return dbChanged;
        }

        // The link id is the reference name, so each link owns at most one named extension
        // reference per class project reference.
        var refName = linkConfig.Id ?? "";
        // Project references are grouped by the class type's name as returned by the helper; a
        // missing group is created and marks the schema as changed.
        var cClass = ClassTypeExtension.P3dName(linkConfig.ClassType);
        
        //references for the class/project part
        var pnpXDbProjectReferenceCollection = pnpXDbReferenceManager.ProjectReferences;
        PnPXDbProjectReference pnpXDbProjectReference = null;
        if(pnpXDbProjectReferenceCollection.Contains(cClass))
        {
          pnpXDbProjectReference = pnpXDbProjectReferenceCollection[cClass];
        }
        else
        {
          pnpXDbProjectReference = new PnPXDbProjectReference(cClass);
          pnpXDbProjectReferenceCollection.Add(pnpXDbProjectReference);
          dbChanged = true;
        }

        //references itself
        var pnpXDbReferenceCollection = pnpXDbProjectReference.References;
        // With an empty id nothing below runs, the method returns any change from creating the
        // project reference, and the out value stays null.
        if(!string.IsNullOrEmpty(refName))
        {
          //if write back no cached reference
          if(!extColInfo.WriteBack)
          {
            //try to find reference with same settings (there could be more than one per ColumnMap when mixing N-1 and N-N sync modes!)
            foreach(var ref2 in xdbReferenceInfosList)
            {
              if((ref2.SyncMode == extColInfo.SyncMode) && (ref2.WriteBackOption == extColInfo.WriteBack))
              {
                xDbReferenceInfo = ref2;
                break;
              }
            }
          }

          // Either takes the named reference and forces it to be an extension, or creates a new
          // extension reference; both paths then align table, datasource and external table with
          // the configuration.
          if(xDbReferenceInfo == null)
          {
            PnPXDbReference pnpXDbReference;
            if(pnpXDbReferenceCollection.Contains(refName))
            {
              pnpXDbReference = pnpXDbReferenceCollection[refName];
              if(!pnpXDbReference.IsExtension)
              {
                pnpXDbReference.IsExtension = true;
                dbChanged = true;
              }
            }
            else
            {
              pnpXDbReference = new PnPXDbReference(refName)
              {
                IsExtension = true,
              };
              pnpXDbReferenceCollection.Add(pnpXDbReference);
              dbChanged = true;
            }

            if(linkConfig.ClassName != pnpXDbReference.Referencing.TableName)
            {
              pnpXDbReference.Referencing.TableName = linkConfig.ClassName;
              dbChanged = true;
            }

            if(linkConfig.Name != pnpXDbReference.Referenced.DatasourceName)
            {
              pnpXDbReference.Referenced.DatasourceName = linkConfig.Name;
              dbChanged = true;
            }

            var tableName = linkConfig.DataSource.ExternalTableName;
            if(tableName != pnpXDbReference.Referenced.TableName)
            {
              pnpXDbReference.Referenced.TableName = tableName;
              dbChanged = true;
            }


            //update here also to the linked columns, which cold be used in database queries
            List<LinkedColumnInfo> currLinkedColumns = new List<LinkedColumnInfo>(); //sync the columns only as in the link config
            // Keeps only stored key pairs that also appear in the configuration; any stored pair
            // not configured marks a change. Pairs are only compared when both key lists are
            // non-empty and of equal length.
            if (pnpXDbReference.Referencing.ForeignKey != null && pnpXDbReference.Referencing.ForeignKey.Count > 0
                                                               && pnpXDbReference.Referenced.PrimaryKey != null && pnpXDbReference.Referenced.PrimaryKey.Count > 0
                                                               && pnpXDbReference.Referencing.ForeignKey.Count == pnpXDbReference.Referenced.PrimaryKey.Count)
            {
              //add only if column lists are same length
              for (var lci = 0; lci < pnpXDbReference.Referencing.ForeignKey.Count; lci++)
              {
                var foreignKey = pnpXDbReference.Referencing.ForeignKey[lci];
                var primaryKey = pnpXDbReference.Referenced.PrimaryKey[lci];

                if (linkConfig.LinkedColumns.Any(o => o.ClassColumn.Equals(foreignKey) && o.ExternalColumn.Equals(primaryKey)))
                {
                  currLinkedColumns.Add(new LinkedColumnInfo() { ClassColumn = foreignKey, ExternalColumn = primaryKey });
                }
                else
                {
                  dbChanged = true; //only database changes the linked columns; they could not be changed by user manually
                }
              }
            }

            //do it anyway, because of having some cross data base queries in external tables
            pnpXDbReference.Referencing.ForeignKey.Clear();
            pnpXDbReference.Referenced.PrimaryKey.Clear();

            foreach (var map in linkConfig.LinkedColumns)
            {
              pnpXDbReference.Referencing.ForeignKey.Add(map.ClassColumn);
              pnpXDbReference.Referenced.PrimaryKey.Add(map.ExternalColumn);

              // A configured pair that was not found among the stored pairs also marks a change,
              // so adding a new linked column forces a schema save.
              if (!currLinkedColumns.Any(o => o.ClassColumn.Equals(map.ClassColumn) && o.ExternalColumn.Equals(map.ExternalColumn)))
              {
                dbChanged = true;
              }
            }

            // The info stores the sync mode and write-back flag of the column that triggered the
            // lookup; it is added to the shared list used later for attaching, filling and
            // cleanup.
            xDbReferenceInfo = new XDbReferenceInfo(pnpXDbReference, extColInfo.SyncMode, extColInfo.WriteBack);
            xdbReferenceInfosList.Add(xDbReferenceInfo);
          }
        }

        return (dbChanged);
      }
      catch(Exception e)
      {
        Log.Error("<" + linkConfig.Name + ">: " + e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// Check, if extension ColumnMaps still exist in "PnPDatabase.XDbReferenceManager.ProjectReferences" and remove if not used anymore.
    /// </summary>
    /// <param name="xDbReferenceInfo"></param>
    /// <param name="extensionColumns"></param>
    /// <returns></returns>
    private bool CheckXDbReferenceCleanColumnMap(XDbReferenceInfo xDbReferenceInfo, List<ExtensionColumnInfo> extensionColumns)
    {
      // Returns true if at least one map entry was removed.
      var dbChanged = false;

      try
      {
        if(xDbReferenceInfo == null || xDbReferenceInfo.Reference == null || xDbReferenceInfo.Reference.ColumnMap == null || extensionColumns == null)
        {
          return dbChanged;
        }

        List<PnPXDbColumnMapEntry> oldColMaps = new List<PnPXDbColumnMapEntry>();
        // An entry survives only if some configured extension column has an alias equal to its
        // local column and an extension column name equal to its external column; entries with
        // blank names are always removed.
        foreach (var colMapEntry in xDbReferenceInfo.Reference.ColumnMap)
        {
          var localColumn = colMapEntry.LocalColumn;
          var externalColumn = colMapEntry.ExternalColumn;

          if (!string.IsNullOrWhiteSpace(localColumn) && !string.IsNullOrWhiteSpace(externalColumn) &&
              extensionColumns.Any(o => localColumn.Equals(o.Alias) && externalColumn.Equals(o.ExtensionColumnName)))
          {
            //ok;
          }
          else
          {
            // Entries to remove are collected first and removed after the loop so the column map
            // is not changed while it is enumerated.
            oldColMaps.Add(colMapEntry); //can not be removet inline; iterating
          }
        }

        foreach (var colMap in oldColMaps)
        {
          var colSuccess = xDbReferenceInfo.Reference.ColumnMap.Remove(colMap);
          // The change flag is set for every removal attempt, regardless of the value returned by
          // Remove.
          dbChanged = true;
        }

        return (dbChanged);
      }
      catch(Exception e)
      {
        Log.Error("<" + _linkConfig.Name + ">: " + e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// Check and add, if necessary, ExtensionColumn to "PnPDatabase.XDbReferenceManager.ProjectReferences[x].References[x].ColumnMap"
    /// </summary>
    /// <param name="xDbReferenceInfo"></param>
    /// <param name="extColInfo"></param>
    /// <param name="classProperty"></param>
    /// <param name="linkConfig"></param>
    /// <returns></returns>
    private bool CheckXDbReferenceColumnMap(XDbReferenceInfo xDbReferenceInfo, ExtensionColumnInfo extColInfo, string classProperty, LinkConfiguration linkConfig)
    {
      // Returns true only when a new map entry was added; an existing matching entry or any null
      // or blank input leaves the map unchanged.
      var dbChanged = false;

      try
      {
        if(xDbReferenceInfo == null || extColInfo == null || string.IsNullOrEmpty(classProperty) || linkConfig == null)
        {
          return dbChanged;
        }

        if(xDbReferenceInfo.Reference != null && xDbReferenceInfo.Reference.ColumnMap != null)
        {
          if(!string.IsNullOrWhiteSpace(classProperty) && !string.IsNullOrWhiteSpace(extColInfo.ExternalColumn))
          {
            // Match is by both local and external column name, so the same external column mapped
            // under a new alias gets a second entry.
            if(xDbReferenceInfo.Reference.ColumnMap.Any(o => classProperty.Equals(o.LocalColumn) && extColInfo.ExternalColumn.Equals(o.ExternalColumn)))
            {
              //ok, column map entry exists (after resolving class property display name)
            }
            else
            {
              var colmap = new PnPXDbColumnMapEntry(classProperty, extColInfo.ExternalColumn);

              //check if it already exists, otherwise add it
              if(!xDbReferenceInfo.Reference.ColumnMap.Contains(colmap))
              {
                xDbReferenceInfo.Reference.ColumnMap.Add(colmap);
                dbChanged = true;
              }
            }
          }
        }

        return (dbChanged);
      }
      catch(Exception e)
      {
        // Both the link name and the column names use null-safe access so the log line can be
        // built even when an argument was null.
        Log.Error("<" + linkConfig?.Name + ">, <" + xDbReferenceInfo + "> ... check/add: ClassProperty: <" + classProperty +
                  ">, ExternalColumn <" + extColInfo?.ExternalColumn + ">: " + e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="linkConfig"></param>
    /// <param name="pnPDatabase"></param>
    /// <param name="pnpTable"></param>
    /// <param name="pnpXDbReferenceManager"></param>
    /// <param name="references"></param>
    private void UpdateXDbReferences(LinkConfiguration linkConfig, PnPDatabase pnPDatabase, PnPTable pnpTable, PnPXDbReferenceManager pnpXDbReferenceManager, List<XDbReferenceInfo> references)
    {
      // Attaches each reference to the class table: replaces any same-named reference in both the
      // project reference and manager collections, validates it, adds it as a runtime extension,
      // announces the schema change and loads its external rows.
      try
      {
        if(linkConfig == null || pnPDatabase == null || pnpXDbReferenceManager == null || references == null)
        {
          return;
        }

        foreach (var info in references)
        {
          // A same-named runtime extension is removed from the table before its reference is
          // removed, so the table never points at a reference that is no longer registered.
          if (pnpXDbReferenceManager.ProjectReference.References.Contains(info.Reference.Name))
          {
            if (pnpTable.RuntimeExtensions.Contains(info.Reference.Name))
            {
              pnpTable.RemoveRuntimeExtension(info.Reference.Name);
            }
            pnpXDbReferenceManager.ProjectReference.References.Remove(info.Reference.Name);
          }
          pnpXDbReferenceManager.ProjectReference.References.Add(info.Reference);

          if(pnpXDbReferenceManager.References.Contains(info.Reference.Name))
          {
            if(pnpTable.RuntimeExtensions.Contains(info.Reference.Name))
            {
              pnpTable.RemoveRuntimeExtension(info.Reference.Name);
            }
            pnpXDbReferenceManager.References.Remove(info.Reference.Name);
          }
          pnpXDbReferenceManager.References.Add(info.Reference);

          //validate data beause of thefollowinng can not possible with wrong config data in xdb file
          //reset of sync mode when table was changed; when it is, then remove the reference to store it again; the ppe wont do it!
          var validationResult = info.Reference.Validate();
          switch (validationResult)
          {
            case PnPXDbValidationResult.Valid:
              break;
            case PnPXDbValidationResult.NoExtensionColumnsDefined:
              throw new ValidationException(PlantToolsResources.NoExtensionColumnsDefined);
            case PnPXDbValidationResult.ExternalTableMissing:
              // The message names the configured external table so the user sees which table is
              // missing.
              throw new ValidationException(string.Format(PlantToolsResources.ExternalTableMissing, _linkConfig.DataSource.ExternalTableName));
            case PnPXDbValidationResult.ExternalDatabaseMissing:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            case PnPXDbValidationResult.ColumnMapInvalid:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            case PnPXDbValidationResult.SchemaChanged:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            case PnPXDbValidationResult.ExternalConnectionUnknown:
              throw new ValidationException(PlantToolsResources.FailedToConnectToExternalDatabase);
            case PnPXDbValidationResult.EntityNotSea:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            case PnPXDbValidationResult.PrimaryKeyInvalid:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            case PnPXDbValidationResult.ClassMissing:
              throw new ValidationException(string.Format(PlantToolsResources.ClassMissing, _linkConfig.ClassName));
            case PnPXDbValidationResult.ForeignKeyInvalid:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            case PnPXDbValidationResult.ProtectedPropertyClash:
              throw new ValidationException(string.Format(PlantToolsResources.FailedToApplyLink, validationResult));
            default:
              break;
          }

          // The runtime extension is added only after validation passed, so a reference failing
          // validation is registered in the manager but not attached to the class table.
          pnpTable.AddRuntimeExtension(info.Reference.Name);
          AllModuleSettings.RaiseDatabaseSchemaChanged(this, pnPDatabase.Name, pnpTable.Name, info.Reference.Name, false);

          info.Reference.Fill();
        }

        // Registers the table with the external data viewer; CleanUp unregisters it when the table
        // is known.
        ExternalDataViewerManager.RegisterClassLink(this, pnpTable);

        // MonitorSchemaChanges subscribes this handler only if it is not attached yet, so CleanUp
        // removes the single subscription.
        pnPDatabase.SchemaChanged += OnPnPDb_SchemaChanged;
        _dbSchemaChangedEventConnected = true;

        // References without write back get their mapped data columns marked read-only right after
        // the first fill, so users cannot edit values that would not be stored.
        foreach (var refInfo in references)
        {
          if (refInfo.WriteBackOption == false)
          {
            SetReferenceExtensionColumnsReadOnlyFlag(refInfo.Reference, true);
          }
        }

        foreach (var refInfo in references)
        {
          // The document-created handler is subscribed at most once, even when several references
          // use the drawing-open sync mode.
          if (refInfo.SyncMode is SyncMode.OnDrawingOpen && !_drawingOpenEventConnected)
          {
            Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;
            _drawingOpenEventConnected = true;
          }
        }

        // Reached only when every reference validated; a disabled link still registers everything
        // but reports Disabled.
        _status.Status = linkConfig.LinkDisabled ? PluginUtils.PlantLink.Status.Disabled : PluginUtils.PlantLink.Status.Success;
      }
      catch(Exception e)
      {
        Log.Error("<" + linkConfig?.Name + ">: " + e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="linkConfig"></param>
    /// <param name="pnPDatabase"></param>
    /// <param name="pnpXDbReferenceManager"></param>
    /// <param name="references"></param>
    private void MonitorSchemaChanges(LinkConfiguration linkConfig, PnPDatabase pnPDatabase, PnPXDbReferenceManager pnpXDbReferenceManager, List<XDbReferenceInfo> references)
    {
      // Runs after UpdateXDbReferences and repeats its event and read-only steps; the connected
      // flags keep the event handlers from being added twice.
      try
      {
        if(linkConfig == null || pnPDatabase == null || pnpXDbReferenceManager == null || references == null)
        {
          return;
        }

        if (!_dbSchemaChangedEventConnected)
        {
          pnPDatabase.SchemaChanged += OnPnPDb_SchemaChanged;
          _dbSchemaChangedEventConnected = true;
        }

        foreach (var refInfo in references)
        {
          if(refInfo.WriteBackOption == false)
          {
            SetReferenceExtensionColumnsReadOnlyFlag(refInfo.Reference, true);
          }
        }

        foreach(var refInfo in references)
        {
          if(refInfo.SyncMode is SyncMode.OnDrawingOpen && !_drawingOpenEventConnected)
          {
            Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;
            _drawingOpenEventConnected = true;
          }
        }
      }
      catch(Exception e)
      {
        Log.Error("<" + linkConfig?.Name + ">: " + e.Message, e);
        throw;
      }
    }


    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    public override DataView GetExternalDataView()
    {
      // Returns null when registration did not build a selector or CleanUp has already disposed
      // it.
      return _externalDataSelector?.GetExternalDataView();
    }
    /// <summary>
    /// 
    /// </summary>
    public override DataView GetExternalDataView(int rowId, bool includeEmptyValuesInFilter)
    {
      // Filters the external data by the linked property values of one class row; returns null
      // when there is no selector or no property accessor can be made for the row.
      if (_externalDataSelector == null)
      {
        return null;
      }

      var valueAccessor = CreatePropertyAccessor(rowId);
      if (valueAccessor == null)
      {
        return null;
      }

      return _externalDataSelector.GetExternalDataView(valueAccessor, includeEmptyValuesInFilter);
    }

    /// <summary>
    /// 
    /// </summary>
    public override void UpdateLink()
    {
      // Refreshes every reference by a full fill of its external data, not limited to any rows.
      UpdateInternal();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="isMultiDwgPropUpdate"></param>
    public override void UpdateLinkInDrawing(Autodesk.AutoCAD.ApplicationServices.Document doc, bool isMultiDwgPropUpdate = false)
    {
      if (IsDisposed)
      {
        return;
      }

      if (!DoesDocumentBelongToCurrentProject(doc))
      {
        return;
      }

      // Line group classes are resolved through helpers that list the groups used in the drawing;
      // every other class selects the row ids of its own table objects in the drawing database.
      // The same branching appears in the save and drawing-open paths.
      PnPRowIdArray rowIds = null;
      if (_pnpTable.Name == "SignalLineGroup")
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if (_pnpTable.Name == "PipeLineGroup")
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if (_pnpTable.IsKindOf("P3dLineGroup"))
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else
      {
        rowIds = _dlm.SelectAcPpRowIds(doc.Database, _pnpTable.Name);
      }

      // A drawing without objects of this class causes no database work.
      if (rowIds == null || rowIds.Count == 0)
      {
        return;
      }

      foreach (var refInfo in _references)
      {
        // Fills every reference regardless of its sync mode; exceptions from the fill are not
        // caught here and reach the caller.
        FillReference(refInfo, rowIds); //will retrieve and fill the info into the extension
      }
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="rowId"></param>
    public override void UpdateLink(int rowId)
    {
      if (IsDisposed)
      {
        return;
      }

      // The temporary one-element row id array is disposed once the fill has finished.
      using (var rowIds = new PnPRowIdArray())
      {
        rowIds.AddLast(rowId);
        UpdateInternal(rowIds);
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    public override void UpdateLinkOnDrawingSave(Autodesk.AutoCAD.ApplicationServices.Document doc)
    {
      if(IsDisposed)
      {
        return;
      }

      // Only runs when at least one configured extension column uses the drawing-save sync mode,
      // but then refreshes all references for the drawing's rows.
      if(!IsSyncModeUsed(SyncMode.OnDrawingSave))
      {
        return;
      }

      if(!DoesDocumentBelongToCurrentProject(doc))
      {
        return;
      }

      PnPRowIdArray rowIds = null;
      if(_pnpTable.Name == "SignalLineGroup")
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if(_pnpTable.Name == "PipeLineGroup")
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if(_pnpTable.IsKindOf("P3dLineGroup"))
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else
      {
        rowIds = _dlm.SelectAcPpRowIds(doc.Database, _pnpTable.Name);
      }

      if(rowIds == null || rowIds.Count == 0)
      {
        return;
      }

      UpdateInternal(rowIds);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="objId"></param>
    /// <returns></returns>
    public override bool AreAllLinkedValuesPresent(PlantObjectId objId)
    {
      // Returns false when there is no selector or row accessor, while the overload below returns
      // true in the same situations.
      if (_externalDataSelector == null)
      {
        return false;
      }

      var valueAccessor = CreatePropertyAccessor((int)objId.RowId);
      if (valueAccessor == null)
      {
        return false;
      }

      var res = _externalDataSelector.AreAllLinkedValuesPresent(valueAccessor);

      return (res);
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="objId"></param>
    /// <param name="emptyLinkedClassProperties"></param>
    /// <param name="usePropertiesDisplayNames"></param>
    /// <returns></returns>
    public override bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames)
    {
      // The list is always non-null on return, even when the method exits early.
      emptyLinkedClassProperties = new List<string>();

      if (_externalDataSelector == null)
      {
        return true;
      }

      var valueAccessor = CreatePropertyAccessor((int)objId.RowId);
      if (valueAccessor == null)
      {
        return true;
      }

      // The selector fills the list with the names of linked class properties that have no value;
      // they are then optionally replaced by display names.
      var res = _externalDataSelector.AreAllLinkedValuesPresent(valueAccessor, ref emptyLinkedClassProperties);

      if (!usePropertiesDisplayNames || emptyLinkedClassProperties == null || emptyLinkedClassProperties.Count <= 0)
      {
        return res;
      }

      for (var i = 0; i < emptyLinkedClassProperties.Count; ++i)
      {
        emptyLinkedClassProperties[i] = GetClassPropertyDisplayName(LinkConfig.ClassName, emptyLinkedClassProperties[i]);
      }

      return res;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="objId"></param>
    /// <returns></returns>
    public override bool AreAllLinkedValuesEmpty(PlantObjectId objId)
    {
      // Treats a link without selector or accessor as having only empty linked values.
      if (_externalDataSelector == null)
      {
        return true;
      }

      var valueAccessor = CreatePropertyAccessor((int)objId.RowId);
      if (valueAccessor == null)
      {
        return true;
      }

      return _externalDataSelector.AreAllLinkedValuesEmpty(valueAccessor);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="objId"></param>
    /// <param name="externalRow"></param>
    public override void ImportValues(PlantObjectId objId, DataRow externalRow)
    {
      try
      {
        // Only placed objects are written, and only when the link uses nothing but simple equality
        // between linked columns, since only then the external key values can be copied back as
        // class property values.
        if (!objId.IsPlaced)
        {
          return;
        }

        if (!LinkConfig.IsUsingOnlySimpleEqualOperator)
        {
          return;
        }

        StringCollection propertyNames = new StringCollection();
        StringCollection propertyValues = new StringCollection();
        foreach (var map in LinkConfig.LinkedColumns)
        {
          // When several linked columns use the same class column, the first mapping wins and
          // later ones are ignored.
          if (propertyNames.Contains(map.ClassColumn))
          {
            continue;
          }

          propertyNames.Add(map.ClassColumn);

          var rawValue = externalRow[map.ExternalColumn];
          System.Type columnType = null;
          try
          {
            // The class column type guides the value conversion; if it cannot be read the type
            // stays null and the conversion runs without it, with the failure only logged at debug
            // level.
            if (_pnpTable is not null && _pnpTable.AllColumns.Contains(map.ClassColumn))
            {
              columnType = _pnpTable.AllColumns[map.ClassColumn].ColumnType;
            }
          }
          catch (Exception exc)
          {
            Log.Debug("[ImportValues] - class column type", exc);
          }
          propertyValues.Add(rawValue.ExternalValueToString(columnType));
        }

        if (propertyNames.Count == 0)
        {
          return;
        }

        try
        {
          // All collected properties are written in one call; a failure is logged and printed in
          // the editor but not thrown.
          _dlm.SetProperties((int)objId.RowId, propertyNames, propertyValues);
        }
        catch (Exception exc)
        {
          Log.Error("[ImportValues] " + _linkConfig.Name, exc);
          EditorHelper.WriteMessage(string.Format(PlantToolsResources.ImportValuesError, _linkConfig.Name, exc.Message));
        }
      }
      catch (Exception exc)
      {
        // Errors such as a missing external column in the row are reported to the user the same
        // way and also not thrown.
        Log.Error("[ImportValues] " + _linkConfig.Name, exc);
        EditorHelper.WriteMessage(string.Format(PlantToolsResources.ImportValuesError, _linkConfig.Name, exc.Message));
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="objId"></param>
    /// <returns></returns>
    public override DataRow GetMappedDataRow(PlantObjectId objId)
    {
      // Returns the external row matching the object's linked values, or null for unplaced objects
      // or when no selector exists.
      if (!objId.IsPlaced)
      {
        return null;
      }

      if (_externalDataSelector == null)
      {
        return null;
      }

      var propertyAccessor = CreatePropertyAccessor((int)objId.RowId);

      return _externalDataSelector.GetMappedDataRow(propertyAccessor);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="objId"></param>
    /// <param name="propertyAccessor"></param>
    /// <returns></returns>
    public override DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
    {
      if (!objId.IsPlaced)
      {
        return null;
      }

      if (_externalDataSelector == null)
      {
        return null;
      }

      // A caller-supplied accessor is used as is; otherwise one is created from the object's row
      // id.
      if (propertyAccessor != null)
      {
        return _externalDataSelector.GetMappedDataRow(propertyAccessor);
      }

      var temp_propertyAccessor = CreatePropertyAccessor((int)objId.RowId);

      return _externalDataSelector.GetMappedDataRow(temp_propertyAccessor);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="syncMode"></param>
    /// <returns></returns>
    public override bool IsSyncModeUsed(SyncMode syncMode)
    {
      // Looks only at the extension columns of the configuration, not at the loaded references, so
      // the answer holds even before or after registration.
      foreach (var c in _linkConfig.ExtensionColumns)
      {
        if (c.SyncMode == syncMode)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // Cleanup runs for both disposing and finalizer calls and does not depend on the flag.
      CleanUp();
    }

    /// <summary>
    /// Reflection handle to a non-public instance method of the reference that returns its backing
    /// data table; a found handle is cached in a static field shared by all links, while a failed
    /// lookup is logged and retried on the next access.
    /// </summary>
    private static MethodInfo GetDataTableMethodInfo
    {
      get
      {
        if (_getDataTableMetInfo != null)
        {
          return _getDataTableMetInfo;
        }

        try
        {
          _getDataTableMetInfo = typeof(PnPXDbReference).GetMethod("GetDataTable", BindingFlags.NonPublic | BindingFlags.Instance);
        }
        catch (Exception exc)
        {
          Log.Error("[GetDataTableMethodInfo] - error", exc);
          EditorHelper.WriteMessage("Failed to get 'GetDataTable' method info : " + exc.Message);
        }

        if (_getDataTableMetInfo != null)
        {
          return _getDataTableMetInfo;
        }

        Log.Error("[GetDataTableMethodInfo] - Failed to get method info"); // Danger of stack overflow when using Logger.LogAndRaiseErrorDialog
        return _getDataTableMetInfo; 
      }
    }
    /// <summary>
    /// Reflection handle to a non-public instance method of the reference that fills rows for given
    /// class rows; cached and retried like the data table handle.
    /// </summary>
    private static MethodInfo RetrieveReferencedXDbRowsMethodInfo
    {
      get
      {
        if (_retrieveReferencedXDbRowsMetInfo != null)
        {
          return _retrieveReferencedXDbRowsMetInfo;
        }

        try
        {
          _retrieveReferencedXDbRowsMetInfo = typeof(PnPXDbReference).GetMethod("RetrieveReferencedXDbRows", BindingFlags.NonPublic | BindingFlags.Instance);
        }
        catch (Exception exc)
        {
          Log.Error("[RetrieveReferencedXDbRowsMethodInfo] - error", exc);
          EditorHelper.WriteMessage("Failed to get 'RetrieveReferencedXDbRowsMethodInfo' method info : " + exc.Message);
        }

        if (_retrieveReferencedXDbRowsMetInfo != null)
        {
          return _retrieveReferencedXDbRowsMetInfo;
        }

        Log.Error("[RetrieveReferencedXDbRowsMethodInfo] - Failed to get method info"); // Danger of stack overflow when using Logger.LogAndRaiseErrorDialog
        return _retrieveReferencedXDbRowsMetInfo;
      }
    }

    /// <summary>
    /// Undoes registration in order: drawing-open event, references and runtime extensions, unused
    /// datasources, data source user, selector, schema event, viewer registration. The first
    /// exception stops the remaining steps and is logged with the name of the step that failed.
    /// </summary>
    private void CleanUp()
    {
      var step = string.Empty; //for error logging; step on which the last time an exception was thrown
      try
      {
        step = "DrawingOpenEventConnected";
        if(_drawingOpenEventConnected)
        {
          Application.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
          _drawingOpenEventConnected = false;
        }

        step = "CleanUp_ReferenceInfo";
        CleanUp_ReferenceInfo();

        //projectDatabase is not available here for some reason and so have to be catched to avoid nulrefex here!
        step = "PnPDatabase";
        // The database is fetched only if the data links manager still exists; when it is missing,
        // datasources are not cleaned and the schema event stays subscribed.
        PnPDatabase pnpDb = null;
        if(this._prjPartMng.DataLinksManager is not null)
        {
          pnpDb = this._prjPartMng.DataLinksManager.GetPnPDatabase();
        }

        step = "CleanUp_ReferenceManager";
        CleanUp_ReferenceManager(pnpDb);

        step = "UnregisterUserFromExternalDataSource";
        if (_extDataSource != null)
        {
          _linkHandler.ProjectLinksManager.UnregisterUserFromExternalDataSource(this, LinkConfig.DataSource.DataSourceFileNameInternal);
          _extDataSource = null;
        }

        step = "ExternalDataSelector.Dispose";
        if (_externalDataSelector != null)
        {
          _externalDataSelector.Dispose();
          _externalDataSelector = null;
        }

        step = "DbSchemaChangedEventConnected";
        if (_dbSchemaChangedEventConnected && pnpDb != null)
        {
          pnpDb.SchemaChanged -= OnPnPDb_SchemaChanged;
          _dbSchemaChangedEventConnected = false;
        }

        step = "UnRegisterClassLink";
        if (_pnpTable is not null) //was called incorrectly sometimes on plant project close; to be seen when it was fixed
        {
          ExternalDataViewerManager.UnRegisterClassLink(this, _pnpTable);
        }
      }
      catch(Exception e)
      {
        Log.Error(_linkConfig.Name + ", <" + step + ">", e);
      }
      return;
    }

    /// <summary>
    /// CleanUp all ReferenceInfos
    /// </summary>
    private void CleanUp_ReferenceInfo()
    {
      // Removes each reference's runtime extension from the class table and the reference from its
      // manager; an error rethrown from the inner catch stops the loop and the outer catch logs
      // it, leaving the list uncleared.
      try
      {
        foreach (XDbReferenceInfo info in _references)
        {
          try
          {
            if (_pnpTable is not null && _pnpTable.RuntimeExtensions.Contains(info.Reference.Name))
            {
              _pnpTable.RemoveRuntimeExtension(info.Reference.Name);
            }

            // A reference that was never attached to a manager only needs its runtime extension
            // removed.
            if (info.Reference.Manager == null)
            {
              continue;
            }

            if (info.Reference.Manager.References.Contains(info.Reference.Name))
            {
              info.Reference.Manager.References.Remove(info.Reference.Name);
            }
          }
          catch (Exception e)
          {
            Log.Error(_linkConfig.Name + "." + info.Reference.Name + ": " + e.Message, e);
            throw;
          }
        }

        _references.Clear();
      }
      catch (Exception e)
      {
        Log.Error(_linkConfig.Name + ": " + e.Message, e);
      }

      return;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="pnpDb"></param>
    private void CleanUp_ReferenceManager(PnPDatabase pnpDb)
    {
      // Collects every datasource that no reference in the manager and no reference in any project
      // reference uses, then removes and disposes them; datasources still in use by any link are
      // kept.
      try
      {
        if (pnpDb != null)
        {
          var pnpXDbReferenceManager = pnpDb.XDbReferenceManager;
          var dbSourcesToRemove = new List<PnPXDbDatasource>();
          try
          {
            if (pnpXDbReferenceManager?.Datasources != null)
            {
              foreach (var pnpXDbDatasource in pnpXDbReferenceManager.Datasources)
              {
                // Despite its name, the flag is true when the datasource is still referenced; only
                // datasources where both scans return false are queued for removal.
                var removeDatasource = CleanUp_ReferenceManager_References(pnpXDbDatasource, pnpXDbReferenceManager.References);
                if (!removeDatasource)
                {
                  removeDatasource = CleanUp_ReferenceManager_ProjectReferences(pnpXDbDatasource, pnpXDbReferenceManager.ProjectReferences);
                }
                if (!removeDatasource)
                {
                  dbSourcesToRemove.Add(pnpXDbDatasource);
                }
              }
            }
          }
          catch (Exception e)
          {
            Log.Error(_linkConfig.Name + ", " + pnpDb?.Name, e);
            throw;
          }
          // Removal happens after the enumeration so the datasource collection is not modified
          // while iterated.
          CleanUp_ReferenceManager_CleanDataSources(pnpXDbReferenceManager, dbSourcesToRemove);
        }
      }
      catch (Exception e)
      {
        Log.Error("[CleanUp]" + _linkConfig.Name, e);
      }
    }
    /// <summary>
    /// Returns true as soon as any reference points to the datasource by name; null input or an
    /// exception yields false.
    /// </summary>
    private bool CleanUp_ReferenceManager_References(PnPXDbDatasource pnpXDbDatasource, PnPXDbReferenceCollection references)
    {
      var removeDatasource = false;
      try
      {
        if (pnpXDbDatasource == null || references == null)
        {
          return removeDatasource;
        }

        foreach (var reference in references)
        {
          if (reference.Referenced.DatasourceName == pnpXDbDatasource.Name)
          {
            removeDatasource = true;
            break;
          }
        }

        return removeDatasource;
      }
      catch (Exception e)
      {
        Log.Error(_linkConfig.Name + ", " + pnpXDbDatasource?.Name, e);
        return removeDatasource;
      }
    }
    /// <summary>
    /// Scans each project reference's own reference collection and stops at the first one that uses
    /// the datasource.
    /// </summary>
    private bool CleanUp_ReferenceManager_ProjectReferences(PnPXDbDatasource pnpXDbDatasource, PnPXDbProjectReferenceCollection pnpXDbProjectReferenceCollection)
    {
      var removeDatasource = false;
      try
      {
        if (pnpXDbDatasource == null || pnpXDbProjectReferenceCollection == null)
        {
          return removeDatasource;
        }

        foreach (var pnpXDbProjectReference in pnpXDbProjectReferenceCollection)
        {
          removeDatasource = CleanUp_ReferenceManager_References(pnpXDbDatasource, pnpXDbProjectReference.References);
          if (removeDatasource)
          {
            break;
          }
        }

        return removeDatasource;
      }
      catch (Exception e)
      {
        Log.Error(_linkConfig.Name + ", " + pnpXDbDatasource?.Name, e);
        throw;
      }
    }
    private void CleanUp_ReferenceManager_CleanDataSources(PnPXDbReferenceManager pnpXDbReferenceManager, List<PnPXDbDatasource> dbSourcesToRemove)
    {
      try
      {
        if (pnpXDbReferenceManager == null || dbSourcesToRemove == null)
        {
          return;
        }

        // Each datasource is removed from the manager before it is disposed.
        foreach (var pnpXDbDatasource in dbSourcesToRemove)
        {
          pnpXDbReferenceManager.Datasources.Remove(pnpXDbDatasource);
          pnpXDbDatasource.Dispose();
        }
      }
      catch (Exception e)
      {
        Log.Error(_linkConfig.Name, e);
        throw;
      }
    }

    /// <summary>
    /// Full refresh of one reference: unlocks read-only columns, saves unsaved user edits, reloads
    /// all external rows, clears the change state, merges the saved edits back and locks the
    /// columns again.
    /// </summary>
    private void FillReference(XDbReferenceInfo refInfo)
    {
      
      try
      {
        if (IsDisposed)
        {
          return;
        }

        // Read-only columns must be writable during the fill, otherwise loading new external
        // values into them would fail.
        if (refInfo.WriteBackOption == false)
        {
          SetReferenceExtensionColumnsReadOnlyFlag(refInfo.Reference, false);
        }

        DataTable modifiedRows = null;

        var refDataTable = GetReferenceDataTable(refInfo.Reference);
        if (refDataTable != null) //add modified column entries last minute; do not overwrite by fill
        {
          modifiedRows = refDataTable.GetChanges(DataRowState.Modified); //get all changed rows (by user not yet saved); store them temporary and merge later
        }

        //fill the external data rows from database
        refInfo.Reference.Fill(); //after save, this causes in data connection; the external property values are there but not filled anymore; while not save, all the external values are ok

        refDataTable = GetReferenceDataTable(refInfo.Reference);
        if (refDataTable != null) //add modified column entries last minute; do not overwrite by fill
        {
          refDataTable.AcceptChanges(); //after import there is still data in working table; will be overwritten on next fill, but should bee cleared to not confuse because of visible data changed

          //merge back in case FillReference was called too and the value was filled latest (avoid interruption of just writing back cached properties)
          if (modifiedRows != null)
          {
            refDataTable.Merge(modifiedRows);
            modifiedRows.Dispose();
          }
        }

        if (refInfo.WriteBackOption == false)
        {
          SetReferenceExtensionColumnsReadOnlyFlag(refInfo.Reference, true);
        }
      }
      catch(Exception e)
      {
        Log.Error("[FillReference]" + _linkConfig.Name, e);
        throw;
      }
    }
    /// <summary>
    /// Same refresh as the full fill, but only for the class rows given by row id; returns early
    /// when the table yields no rows for them.
    /// </summary>
    private void FillReference(XDbReferenceInfo refInfo, PnPRowIdArray rowIds)
    {
      if(IsDisposed)
      {
        return;
      }

      try
      {
        // A null filter with the row id array selects exactly those rows from the class table.
        var rows = _pnpTable.Select(null, rowIds);
        if(rows == null || rows.Length == 0)
        {
          return;
        }

        if(refInfo.WriteBackOption == false)
        {
          SetReferenceExtensionColumnsReadOnlyFlag(refInfo.Reference, false);
        }

        DataTable modifiedRows = null;

        var refDataTable = GetReferenceDataTable(refInfo.Reference);
        if(refDataTable != null) //add modified column entries last minute; do not overwrite by fill
        {
          modifiedRows = refDataTable.GetChanges(DataRowState.Modified); //get all changed rows (by user not yet saved); store them temporary and merge later
        }

        // Fill the external data rows from database
        FillRows(refInfo.Reference, rows); //after save, this causes in disconnection; the external property values are there but not filled anymore; while not save, all the external values are ok

        refDataTable = GetReferenceDataTable(refInfo.Reference);
        if(refDataTable != null) //add modified column entries last minute; do not overwrite by fill
        {
          refDataTable.AcceptChanges(); //after import there is still data in working table; will be overwritten on next fill, but should bee cleared to not confuse because of visible data changed

          //merge back in case FillReference was called too and the value was filled latest (avoid interruption of just writing back cached properties)
          if(modifiedRows != null)
          {
            refDataTable.Merge(modifiedRows);
            modifiedRows.Dispose();
          }
        }

        if(refInfo.WriteBackOption == false)
        {
          SetReferenceExtensionColumnsReadOnlyFlag(refInfo.Reference, true);
        }
      }
      catch(Exception e)
      {
        Log.Error("[FillReference]" + _linkConfig.Name, e);
        throw;
      }
    }

    /// <summary>
    /// Full refresh of every reference; any exception from a fill stops the loop and reaches the
    /// caller.
    /// </summary>
    private void UpdateInternal()
    {
      if (IsDisposed)
      {
        return;
      }

      foreach (var refInfo in _references)
      {
        FillReference(refInfo);
      }
    }
    /// <summary>
    /// Refreshes every reference for the given rows only; a null array is ignored.
    /// </summary>
    private void UpdateInternal(PnPRowIdArray rowIds)
    {
      if (IsDisposed)
      {
        return;
      }

      if (rowIds == null)
      {
        return;
      }

      foreach (var refInfo in _references)
      {
        FillReference(refInfo, rowIds);
      }
    }

    /// <summary>
    /// Sets the read-only flag on each data column of the reference's backing table whose name
    /// matches an external column in its column map; if the reflection handle or table is missing
    /// nothing happens, while exceptions from the invoke reach the caller.
    /// </summary>
    private static void SetReferenceExtensionColumnsReadOnlyFlag(PnPXDbReference reference, bool readOnlyFlag)
    {
      //get method info
      var mi = GetDataTableMethodInfo;
      if (mi == null)
      {
        return;
      }

      //get table
      var table = mi.Invoke(reference, null) as DataTable;
      if (table == null)
      {
        return;
      }

      //for each column map entry set read only
      foreach (var map in reference.ColumnMap)
      {
        if (table.Columns.Contains(map.ExternalColumn))
        {
          table.Columns[map.ExternalColumn].ReadOnly = readOnlyFlag;
        }
      }
    }
    /// <summary>
    /// Returns the reference's backing data table through reflection, or null when the handle is
    /// missing, the call fails or the result is not a data table; errors are only logged.
    /// </summary>
    private static DataTable GetReferenceDataTable(PnPXDbReference reference)
    {
      try
      {
        //get method info
        var memberInfo = GetDataTableMethodInfo;
        if (memberInfo != null)
        {
          var dataTable = memberInfo.Invoke(reference, null);
          if (dataTable != null)
          {
            return dataTable as DataTable;
          }
        }
      }
      catch (Exception exc)
      {
        Log.Error("[GetReferenceDataTable]", exc);
      }

      return null;
    }
    /// <summary>
    /// Invokes the non-public row fill with the class rows and a true flag; exceptions are logged
    /// and not thrown, so a failed fill looks like a successful one to the caller.
    /// </summary>
    private static void FillRows(PnPXDbReference reference, PnPRow[] rows)
    {
      try
      {
        //get method info
        var memberInfo = RetrieveReferencedXDbRowsMethodInfo;
        if (memberInfo != null)
        {
          //invoke
          memberInfo.Invoke(reference, new object[] { rows, true });
        }
      }
      catch (Exception exc)
      {
        Log.Error("[FillRows]", exc);
      }
    }

    /// <summary>
    /// Reacts to schema changes that break this link: dropping its class table, or removing one of
    /// its used class columns from that table. Each case prints a message, stores the error in the
    /// status and runs CleanUp; all other changes are ignored.
    /// </summary>
    private void OnPnPDb_SchemaChanged(object sender, PnPSchemaChangedEventArgs e)
    {
      string msg;
      if(e.DatabaseAction == PnPDatabaseAction.DropTable && e.Table == _pnpTable)
      {
        msg = string.Format(PlantToolsResources.ClassMissing, GetClassDisplayName(_pnpTable));
        EditorHelper.WriteMessage(_linkConfig.Name, msg);
        _status.Error = new PLException(msg);
        CleanUp();
      }

      // After the drop case has cleaned up, the column-removal checks still run for the same
      // event.
      if(e.TableAction != PnPTableAction.RemoveColumn)
      {
        return;
      }

      if(e.Table != _pnpTable || e.Column == null)
      {
        return;
      }

      // Removing a column of the class that the link does not use leaves the link untouched.
      if(!UsedClassColumns.Contains(e.Column.Name))
      {
        return;
      }

      msg = string.Format(PlantToolsResources.ClassPropertyMissing, e.Column.Name, GetClassDisplayName(_pnpTable));
      EditorHelper.WriteMessage(_linkConfig.Name, msg);
      _status.Error = new PLException(msg);
      CleanUp();
    }

    /// <summary>
    /// On opening a drawing of the current project, refreshes only references with the drawing-open
    /// sync mode, for the class rows found in that drawing.
    /// </summary>
    private void OnDocumentManager_DocumentCreated(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
    {
      if (IsDisposed)
      {
        return;
      }

      if (!DoesDocumentBelongToCurrentProject(e.Document))
      {
        return;
      }

      if (!IsSyncModeUsed(SyncMode.OnDrawingOpen))
      {
        return;
      }

      PnPRowIdArray rowIds = null;
      if (_pnpTable.Name == "SignalLineGroup")
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(e.Document.Database)));
      }
      else if (_pnpTable.Name == "PipeLineGroup")
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(e.Document.Database)));
      }
      else if (_pnpTable.IsKindOf("P3dLineGroup"))
      {
        rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(e.Document.Database)));
      }
      else
      {
        rowIds = _dlm.SelectAcPpRowIds(e.Document.Database, _pnpTable.Name);
      }

      if (rowIds == null || rowIds.Count == 0)
      {
        return;
      }

      foreach (var refInfo in _references)
      {
        if (refInfo.SyncMode is SyncMode.OnDrawingOpen)
        {
          // Errors are caught per reference and printed in the editor, so one failing reference
          // does not stop the others or the drawing open.
          try
          {
            FillReference(refInfo, rowIds);
          }
          catch (Exception exc)
          {
            Log.Error("[OnDocumentManager_DocumentCreated]: " + _linkConfig.Name, exc);
            string exceptionMessage = string.Format(PlantToolsResources.UpdateOnDrawingOpenErrorDetail, exc.Message);
            EditorHelper.WriteMessage(_linkConfig.Name, exceptionMessage);
          }
        }
      }
    }

    #endregion Methods

    #region Member variables

    /// <summary>
    /// Created during registration and disposed and set to null in CleanUp; every reader checks it
    /// for null.
    /// </summary>
    private ExternalDataSelector _externalDataSelector;

    /// <summary>
    /// References created by the column map checks; attached, validated and filled later, and
    /// emptied by CleanUp.
    /// </summary>
    private readonly List<XDbReferenceInfo> _references = new List<XDbReferenceInfo>();
    private readonly PnPTable _pnpTable;

    /// <summary>
    /// Guards against subscribing the document-created handler more than once; reset when CleanUp
    /// unsubscribes.
    /// </summary>
    private bool _drawingOpenEventConnected;
    /// <summary>
    /// Set when the schema-changed handler is subscribed; CleanUp only unsubscribes and resets it
    /// when the project database is still reachable.
    /// </summary>
    private bool _dbSchemaChangedEventConnected;

    /// <summary>
    /// Static caches shared by all link instances so the reflection lookups run once per process
    /// when they succeed.
    /// </summary>
    private static MethodInfo _getDataTableMetInfo;
    private static MethodInfo _retrieveReferencedXDbRowsMetInfo;

    //key = the cocebts link name; value = collection of invalid column names
    private static Dictionary<string, List<string>> _notValidColumnNames;
    #endregion Member variables
  }
}
