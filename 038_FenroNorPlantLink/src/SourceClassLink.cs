/*
 * Keeps the rows of one plant-database class in step with a table of an external data source,
 * following a link configuration. The constructor builds an ExternalDataSelector from the linked
 * (matching) and mapped (copied) columns, can create new class properties, and attaches table,
 * database, drawing and command events. Updates cover the whole class, a set of rows or one row:
 * each row is matched to external rows and its mapped properties are written, cleared or chosen by
 * the user. Rows being written are marked so the column-change handler skips them, while user
 * edits flow back out or start a new lookup.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.ExternalData;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.DevExpressUtils;
using FenroNor.PlantLinkCommon;
using FenroNor.PluginUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PLSettings;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using DevExpress.XtraSplashScreen;
using log4net;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Database = Autodesk.AutoCAD.DatabaseServices.Database;
using DwgVersion = Autodesk.AutoCAD.DatabaseServices.DwgVersion;
using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using PnPProjectDrawing = Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing;

#endregion Using directives

namespace FenroNor.PlantLink
{
  // SourceClassLink
  internal class SourceClassLink : ClassLink
  {
    #region Fields

    /// <summary>
    /// Matches class rows against the external table and holds the mapped columns. It is set in the
    /// constructor, then disposed and set to null by CleanUp, which is why most public methods
    /// check it for null first.
    /// </summary>
    private ExternalDataSelector _externalDataSelector;
    /// <summary>
    /// The class table named by the link configuration. Its events are the source of user edits and
    /// new-row notices.
    /// </summary>
    private readonly PnPTable _pnpTable;
    /// <summary>
    /// Each connected flag records that a handler was attached. CleanUp, which can run after a
    /// constructor that stopped part way, detaches only what these flags mark and then clears them,
    /// so a second call detaches nothing.
    /// </summary>
    private bool _dlmEventConnected;
    private bool _pnpTableEventConnected;
    private bool _drawingOpenEventConnected;
    private bool _drawingCreatedEventConnected;
    private bool _dbSchemaChangedEventConnected;
    /// <summary>
    /// True from the moment a new row is added until one of three things happens: a command other
    /// than tool execution or paste starts, a command ends, or a change arrives on a row not in
    /// Added state. While it is set, linked changes are treated as input for a freshly placed
    /// object.
    /// </summary>
    private bool _newObjectPlacing;
    /// <summary>
    /// Stops the no-dataset message from being shown more than once for a newly placed object. It
    /// is reset on each new row and on changes made outside new placement.
    /// </summary>
    private bool _noDataSetMsgDisplayed;
    /// <summary>
    /// Set while a command whose name contains ERASE runs, so linked-property changes caused by
    /// erasing do not start a lookup.
    /// </summary>
    private bool _eraseCommandExecuting;

    /// <summary>
    /// Cache of clear-value expression evaluators keyed by mapping, built on first use so each
    /// expression is set up once per link. CleanUp clears it.
    /// </summary>
    private Dictionary<MappedColumnInfo, CalculatedExpressionEvaluator> _clearExpressionEvaluatorDict;

    /// <summary>
    /// True during a whole-class update. While it is set, the column-change handler ignores every
    /// change.
    /// </summary>
    private bool _updatingInternal;
    /// <summary>
    /// Row ids this link is currently writing itself; changes on these rows are ignored by the
    /// column-change handler. The list is kept null when empty.
    /// </summary>
    private List<int> _updatingInternalIds;

    /// <summary>
    /// Class columns that are both mapped and acquisition properties. Writes to them follow the
    /// acquisition-mode rules in UpdateObjectMappedProperties and ClearObjectMappedValues.
    /// </summary>
    private readonly List<string> _mappedAcquisitionProperties = new List<string>();

    #endregion Fields

    #region Private Properties

    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    #endregion Private Properties

    #region Constructors

    /// <summary>
    /// Sets the link up in a fixed order. It registers as a user of the shared external data
    /// source, validates, resolves the class table and external columns, and builds the selector.
    /// It then creates missing properties, registers with the viewer manager and attaches events.
    /// If any argument is null nothing is set up and the status stays as the base left it.
    /// </summary>
    public SourceClassLink(LinkConfigHandler linkHandler, LinkConfiguration linkConfig, ProjectPartManager prjPartMng)
      : base(linkHandler, linkConfig, prjPartMng)
    {
      // Any failure is logged, stored as the link's status error and followed by CleanUp. A
      // half-built link therefore detaches what it attached, and the constructor itself does not
      // throw.
      try
      {
        if (linkHandler != null && linkConfig != null && prjPartMng != null)
        {
          _extDataSource = _linkHandler.ProjectLinksManager.GetOrCreateExternalDataSourceAndRegisterUser(this, linkConfig.DataSource.DataSourceFileNameInternal, linkConfig.DataSource.DataSourceType);

          ValidateLinkConfig(_pnpDb, _extDataSource);

          _pnpTable = _pnpDb.Tables[_linkConfig.ClassName];

          ColumnDescriptorCollection extCols = _extDataSource.GetTableColumns(_linkConfig.DataSource.ExternalTableName, false);

          // Simple mode matches on the column pairs in LinkedColumns; any other mode evaluates the
          // complex condition instead.
          IDataFilter filter;
          if (_linkConfig.LinkingMode == LinkingMode.Simple)
          {
            filter = new PluginUtils.PlantLink.DataFilters.SimpleDataFilter(_linkConfig.LinkedColumns);
          }
          else
          {
            filter = new PluginUtils.PlantLink.DataFilters.ComplexDataFilter(_linkConfig.ComplexLinkingData.Condition);
          }

          _externalDataSelector = new ExternalDataSelector(_extDataSource,
                                                           filter,
                                                           linkConfig.DataSource.ExternalTableName);

          // The selector needs both sides of the link. In simple mode each pair gives its class
          // and external column; in complex mode the two lists are taken separately and either one
          // may be missing.
          if (_linkConfig.LinkingMode == LinkingMode.Simple)
          {
            foreach (LinkedColumnInfo lcInfo in linkConfig.LinkedColumns)
            {
              _externalDataSelector.AddLinkedClassProperty(lcInfo.ClassColumn);
              _externalDataSelector.AddLinkedExternalColumn(lcInfo.ExternalColumn);
            }
          }
          else
          {
            if (_linkConfig.ComplexLinkingData != null)
            {
              if (_linkConfig.ComplexLinkingData.ClassProperties != null)
                foreach (string prop in _linkConfig.ComplexLinkingData.ClassProperties)
                {
                  _externalDataSelector.AddLinkedClassProperty(prop);
                }
              if (_linkConfig.ComplexLinkingData.ExternalColumns != null)
                foreach (string col in _linkConfig.ComplexLinkingData.ExternalColumns)
                {
                  _externalDataSelector.AddLinkedExternalColumn(col);
                }
            }
          }

          // For each mapping, a missing class property is created only when the mapping asks for a
          // new property; existing properties are reused as they are. Every mapping is then
          // registered with the selector together with its write-back and clear settings.
          foreach (MappedColumnInfo mcInfo in linkConfig.MappedColumns)
          {
            // create a new prop & set attributes(display name & visible) if it's not already in the class
            if (!_pnpTable.AllColumns.Contains(mcInfo.ClassColumn) && mcInfo.IsNewClassProperty)
            {
              // The new property takes the data type of the external column, except that Guid is
              // stored as string.
              Type colType = extCols[mcInfo.ExternalColumn].DataType;

              if (colType == typeof(Guid)) // Guid is not supported
                colType = typeof(string); // store it as a string

              PnPColumn col;

              // If the property rejects the external type, it is created as a string instead and a
              // warning is logged, so the link can still be built.
              try
              {
                col = new PnPColumn(mcInfo.ClassColumn,
                                    colType,
                                    int.MaxValue);
              }
              catch (Exception ex)
              {
                Log.Warn($"[SourceClassLink]{_linkConfig.Name} - unsupported data type <{colType}> of external column <{mcInfo.ExternalColumn}> for new property <{mcInfo.ClassColumn}>, creating it as string instead", ex);
                col = new PnPColumn(mcInfo.ClassColumn,
                                    typeof(string),
                                    int.MaxValue);
              }

              // CheckColumnAdd validates before Columns.Add, and the schema change is accepted
              // before any attributes are set on the new column. A failure here aborts the whole
              // link through PLException.
              try
              {
                _pnpTable.CheckColumnAdd(col);
                _pnpTable.Columns.Add(col);

                _pnpTable.Database.AcceptSchemaChanges();
              }
              catch (Exception ex)
              {
                throw new PLException(string.Format(PlantToolsResources.FailedToCreateNewProperty, mcInfo.ClassColumn, _pnpTable.Name), ex);
              }

              try
              {
                // Display name
                _pnpTable.SetColumnAttribute(mcInfo.ClassColumn,
                                             "DISPLAYNAME",
                                             mcInfo.ClassNewColumnInfo.DisplayName);

                // isHidden
                string att = (mcInfo.ClassNewColumnInfo.Visible) ? System.Boolean.FalseString : System.Boolean.TrueString;
                // ISHIDDEN is the inverse of Visible, so a visible property gets the string False.
                // ISREADONLY below follows ReadOnly directly.
                _pnpTable.SetColumnAttribute(mcInfo.ClassColumn,
                                             "ISHIDDEN",
                                             att);

                // isReadOnly
                att = (mcInfo.ClassNewColumnInfo.ReadOnly) ? System.Boolean.TrueString : System.Boolean.FalseString;
                _pnpTable.SetColumnAttribute(mcInfo.ClassColumn,
                                             "ISREADONLY",
                                             att);
              }
              catch (Exception ex)
              {
                throw new PLException(string.Format(PlantToolsResources.FailedToSetAttributesForNewProperty, mcInfo.ClassColumn, _pnpTable.Name), ex);
              }
            }

            _externalDataSelector.AddMappedColumns(mcInfo.ExternalColumn,
                                                   mcInfo.ClassColumn,
                                                   mcInfo.WriteBack,
                                                   mcInfo.ClearValue,
                                                   mcInfo.ClearValueExpression);
          }

          // register object table -> prop mngr 
          ExternalDataViewerManager.RegisterClassLink(this, _pnpTable);

          // build the list of mapped acquired properties
          foreach (MappedColumnInfo mappedColumn in _linkConfig.MappedColumns)
          {
            // The acquisition list is filled only here, so it reflects the acquisition settings at
            // the time the link was built.
            if (_prjPartMng.IsAcquisitionProperty(_linkConfig.ClassName, mappedColumn.ClassColumn))
              _mappedAcquisitionProperties.Add(mappedColumn.ClassColumn);
          }

          // events
          _pnpTable.TableNewRow += OnTable_TableNewRow;
          // TableNewRow and ColumnChanged feed new-object tracking and user edits. The database
          // SchemaChanged handler shuts the link down if its class or a used property is removed.
          _pnpTable.ColumnChanged += OnTable_ColumnChanged;
          _pnpTableEventConnected = true;

          _dlm.DrawingEventOccurred += OnDlm_DrawingEventOccurred;
          _dlmEventConnected = true;

          _pnpDb.SchemaChanged += OnPnPDb_SchemaChanged;
          _dbSchemaChangedEventConnected = true;

          // drawing open -> update
          Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;

          // Command events are attached to project drawings that are already open; drawings opened
          // later get them through DocumentCreated. These events drive the new-object and erase
          // flags.
          foreach (Document doc in Application.DocumentManager)
          {
            if (DoesDocumentBelongToCurrentProject(doc))
            {
              doc.CommandWillStart += OnDocument_CommandWillStart;
              doc.CommandEnded += OnDocument_CommandEnded;
              doc.CommandCancelled += OnDocument_CommandEnded;
              doc.CommandFailed += OnDocument_CommandEnded;
            }
          }
          _drawingCreatedEventConnected = true;

          // Success is set only after every step above has completed.
          _status.Status = PluginUtils.PlantLink.Status.Success;
        }
      }
      catch (Exception ex)
      {
        Log.Error("[SourceClassLink]" + _linkConfig.Name, ex);
        _status.Error = ex;
        CleanUp();
      }
    }

    #endregion Constructors

    #region Private/Public Methods


    /// <summary>
    /// Adds a row id to the set of rows this link is writing; duplicates are ignored. Example:
    /// Add(5), Add(5), Remove(5) leaves the list empty, and it is set back to null.
    /// </summary>
    private void UpdatingInternalId_Add(int rowId)
    {
      if (_updatingInternalIds == null) _updatingInternalIds = new List<int>();

      if (!_updatingInternalIds.Contains(rowId))
        _updatingInternalIds.Add(rowId);
    }

    /// <summary>
    /// Batch form of the add. A null or empty array leaves the list untouched.
    /// </summary>
    private void UpdatingInternalId_Add(PnPRowIdArray rowIds)
    {
      if (rowIds != null && rowIds.Count > 0)
      {
        if (_updatingInternalIds == null)
          _updatingInternalIds = new List<int>();

        foreach (int objId in rowIds)
        {
          if (!_updatingInternalIds.Contains(objId))
            _updatingInternalIds.Add(objId);
        }
      }
    }

    /// <summary>
    /// Removing the last id sets the list back to null, which UpdatingInternalId_HasId reads as no
    /// rows in progress.
    /// </summary>
    private void UpdatingInternalId_Remove(int rowId)
    {
      if (_updatingInternalIds != null && _updatingInternalIds.Contains(rowId))
      {
        _updatingInternalIds.Remove(rowId);

        if (_updatingInternalIds.Count == 0)
          _updatingInternalIds = null;
      }
    }

    /// <summary>
    /// Ids that are not in the list are ignored. The reset to null happens only when the list
    /// existed and the array was not empty.
    /// </summary>
    private void UpdatingInternalId_Remove(PnPRowIdArray rowIds)
    {
      if (_updatingInternalIds != null && rowIds != null && rowIds.Count > 0)
      {
        foreach (int objId in rowIds)
        {
          if (_updatingInternalIds.Contains(objId))
            _updatingInternalIds.Remove(objId);
        }

        if (_updatingInternalIds.Count == 0)
          _updatingInternalIds = null;
      }
    }

    private bool UpdatingInternalId_HasId(int rowId)
    {
      if (_updatingInternalIds == null) return false;

      return _updatingInternalIds.Contains(rowId);
    }

    /// <summary>
    /// Returns the whole external view, or null once the link has been cleaned up.
    /// </summary>
    public override DataView GetExternalDataView()
    {
      return _externalDataSelector?.GetExternalDataView();
    }

    /// <summary>
    /// Filters the external view by the linked values of one class row. Returns null when the
    /// selector is gone or no accessor can be made for the row.
    /// </summary>
    public override DataView GetExternalDataView(int rowId, bool includeEmptyValuesInFilter)
    {
      if (_externalDataSelector == null)
        return null;

      IPropertyAccessor accessor = CreatePropertyAccessor(rowId);
      if (accessor == null)
        return null;

      return _externalDataSelector.GetExternalDataView(accessor, includeEmptyValuesInFilter);
    }

    /// <summary>
    /// Returns false when the link has no selector or the row cannot be accessed. Otherwise the
    /// selector decides whether every linked property of the row has a value.
    /// </summary>
    public override bool AreAllLinkedValuesPresent(PlantObjectId objId)
    {
      if (_externalDataSelector == null)
        return false;

      IPropertyAccessor accessor = CreatePropertyAccessor((int) objId.RowId);
      
      return accessor != null && _externalDataSelector.AreAllLinkedValuesPresent(accessor);
    }

    /// <summary>
    /// The defaults run the other way from the overload above: with no selector or no accessor the
    /// answer is true with an empty list. When asked, the names of empty linked properties are
    /// replaced in place by their display names.
    /// </summary>
    public override bool AreAllLinkedValuesPresent(PlantObjectId objId, 
                                                   out List<string> emptyLinkedClassProperties, 
                                                   bool usePropertiesDisplayNames)
    {
      emptyLinkedClassProperties = new List<string>();
      if (_externalDataSelector == null)
        return true;

      IPropertyAccessor accessor = CreatePropertyAccessor((int) objId.RowId);

      if (accessor == null)
        return true;

      bool result = _externalDataSelector.AreAllLinkedValuesPresent(accessor, ref emptyLinkedClassProperties);

      if (usePropertiesDisplayNames && emptyLinkedClassProperties != null && emptyLinkedClassProperties.Count > 0)
      {
        for (int idx = 0; idx < emptyLinkedClassProperties.Count; idx++)
          emptyLinkedClassProperties[idx] = GetClassPropertyDisplayName(LinkConfig.ClassName, emptyLinkedClassProperties[idx]);
      }

      return result;
    }

    /// <summary>
    /// Returns true when nothing can be checked, that is with no selector or no accessor.
    /// </summary>
    public override bool AreAllLinkedValuesEmpty(PlantObjectId objId)
    {
      if (_externalDataSelector == null)
        return true;

      IPropertyAccessor accessor = CreatePropertyAccessor((int) objId.RowId);

      return accessor == null || _externalDataSelector.AreAllLinkedValuesEmpty(accessor);
    }

    // update whole link -> fill in with data from ext db
    public override void UpdateLink()
    {
      // A disposed link does nothing; otherwise every row of the class is matched again.
      if (IsDisposed)
        return;

      // Null means no column restriction, so all mapped columns are updated.
      UpdateInternal(null);
    }

    // update just one object/row
    public override void UpdateLink(int rowId)
    {
      // Single-row update: wraps the id in an array and updates without reloading the external
      // data.
      UpdateInternal(rowId);
    }

    /// <summary>
    /// Picks the rows of this class that live in the given drawing. Line groups use dedicated
    /// helpers. For drawing rows, only the row whose id equals the drawing id is taken, unless
    /// isMultiDwgPropUpdate asks for every drawing row. Example: drawing id 12 with the flag false
    /// yields [12]; with the flag true it yields all rows of PnPDrawings. Other classes use the
    /// rows the manager finds in that database.
    /// </summary>
    private PnPRowIdArray GetRowIdsForUpdate(Database db, bool isMultiDwgPropUpdate = false)
    {
      PnPRowIdArray idArray;

      int dwgId = _dlm.GetDrawingId(db);

      // The first matching branch wins, so the exact table names are tested before the kind-of
      // checks.
      if (_pnpTable.Name == "SignalLineGroup")
      {
        idArray = PluginUtils.DataLinksManagerUtils.IdListToRowIdArray(PluginUtils.DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, dwgId));
      }
      else if (_pnpTable.Name == "PipeLineGroup")
      {
        idArray = PluginUtils.DataLinksManagerUtils.IdListToRowIdArray(PluginUtils.DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, dwgId));
      }
      else if (_pnpTable.IsKindOf("P3dLineGroup"))
      {
        idArray = PluginUtils.DataLinksManagerUtils.IdListToRowIdArray(PluginUtils.DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, dwgId));
      }
      else if (_pnpTable.IsKindOf("PnPDrawings"))
      {
        idArray = new PnPRowIdArray();
        foreach (PnPRow currRow in _dlm.GetPnPDatabase().Tables["PnPDrawings"].Select())
        {
          if ((currRow.RowId == dwgId) || (isMultiDwgPropUpdate == true))
          {
            idArray.AddLast(currRow.RowId);
          }
        }
      }
      else
      {
        idArray = _dlm.SelectAcPpRowIds(db, _pnpTable.Name);
      }

      return idArray;
    }

    // update objects in specific drawing
    public override void UpdateLinkInDrawing(Document doc, bool isMultiDwgPropUpdate = false)
    {
      // Does nothing for a disposed link, a drawing outside the project, or a drawing with no rows
      // of this class. Otherwise it reloads the external data and updates all mapped columns of
      // those rows.
      if (IsDisposed)
        return;

      if (!DoesDocumentBelongToCurrentProject(doc))
        return;

      PnPRowIdArray idArray = GetRowIdsForUpdate(doc.Database, isMultiDwgPropUpdate);
      
      if (idArray == null || idArray.Count == 0)
        return;

      // load values from external db and set class props
      UpdateInternal(idArray, null, true);
    }

    // adjusted UpdateLinkInDrawing method, used only for updateOnSave
    public override void UpdateLinkOnDrawingSave(Document doc)
    {
      // Save-time variant. It runs only when at least one mapping uses the OnDrawingSave sync
      // mode, and then updates only those columns.
      if (IsDisposed)
        return;

      if (!(IsSyncModeUsed(SyncMode.OnDrawingSave)))
        return;

      if (!DoesDocumentBelongToCurrentProject(doc))
        return;

      PnPRowIdArray idArray = GetRowIdsForUpdate(doc.Database);

      if (idArray == null || idArray.Count == 0)
        return;

      UpdateInternal(idArray, GetClassColumnsWithSyncMode(SyncMode.OnDrawingSave), true);
    }

    /// <summary>
    /// Applies one chosen external row to a placed object. When the link uses only simple equality,
    /// the linked class properties are first set from the external row so the object matches it.
    /// Otherwise the object must already carry the linked values (checked for non-complex modes),
    /// or the import stops. Mapped properties are then copied from the row.
    /// </summary>
    public override void ImportValues(PlantObjectId objId, DataRow externalRow)
    {
      try
      {
        // Only placed objects are handled; other object ids are ignored.
        if (!objId.IsPlaced)
          return;

        if (LinkConfig.IsUsingOnlySimpleEqualOperator)
        {
          // just set the class columns
          StringCollection classProperties = new StringCollection();
          StringCollection newValues = new StringCollection();
          foreach (LinkedColumnInfo linkInfo in LinkConfig.LinkedColumns)
          {
            // for some reason PlantData gives us same class-column multiple times - ignore
            if (classProperties.Contains(linkInfo.ClassColumn))
              continue;

            classProperties.Add(linkInfo.ClassColumn);

            object extValue = externalRow[linkInfo.ExternalColumn];
            // Values are converted to strings in the format of the target class column type,
            // because SetProperties takes strings.
            newValues.Add(Utils.ExternalValueToString(extValue, GetClassColumnType(linkInfo.ClassColumn)));
          }

          if (classProperties.Count > 0)
          {
            try
            {
              // The row is marked as internally written, so the ColumnChanged event this causes
              // does not start a new lookup for the very link values being set. The finally
              // removes the mark even on failure.
              UpdatingInternalId_Add((int) objId.RowId);
              _dlm.SetProperties((int) objId.RowId, classProperties, newValues);
            }
            catch (Exception ex)
            {
              Log.Error("[ImportValues] " + _linkConfig.Name, ex);
              EditorHelper.WriteMessage(String.Format(PlantToolsResources.ImportValuesError, _linkConfig.Name, ex.Message));
            }
            finally
            {
              UpdatingInternalId_Remove((int) objId.RowId);
            }
          }
        }
        else
        {
          // needs to match the ext row
          IPropertyAccessor accessor = CreatePropertyAccessor((int) objId.RowId);

          if (accessor == null)
            return;

          if (_linkConfig.LinkingMode != LinkingMode.Complex)
          {
            if (!_externalDataSelector.AreAllLinkedValuesPresent(accessor))
              return;
          }
        }

        // Mapped properties are still written after a failed linked-value write, as long as the
        // class row exists.
        PnPRow classRow = _pnpDb.GetRow((int) objId.RowId);

        if (classRow != null)
          UpdateObjectMappedProperties(classRow, externalRow, null);
      }
      catch (Exception ex)
      {
        Log.Error("[ImportValues] " + _linkConfig.Name, ex);
        EditorHelper.WriteMessage(String.Format(PlantToolsResources.ImportValuesError, _linkConfig.Name, ex.Message));
      }
    }

    /// <summary>
    /// Returns the external row that matches the object's linked values, or null for an unplaced
    /// object or a cleaned-up link.
    /// </summary>
    public override DataRow GetMappedDataRow(PlantObjectId objId)
    {
      if (!objId.IsPlaced)
        return null;

      if (_externalDataSelector == null)
        return null;

      IPropertyAccessor accessor = CreatePropertyAccessor((int) objId.RowId);
      return _externalDataSelector.GetMappedDataRow(accessor);
    }

    /// <summary>
    /// Uses the supplied accessor when there is one; otherwise it builds one from the stored row.
    /// </summary>
    public override DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
    {
      if (!objId.IsPlaced)
        return null;

      if (_externalDataSelector == null)
        return null;

      if (propertyAccessor != null)
        return _externalDataSelector.GetMappedDataRow(propertyAccessor);

      // create default
      IPropertyAccessor accessor = CreatePropertyAccessor((int) objId.RowId);
      return _externalDataSelector.GetMappedDataRow(accessor);
    }

    /// <summary>
    /// Returns true when any mapping uses the given sync mode. The open and save paths use it to
    /// skip their updates entirely.
    /// </summary>
    public override bool IsSyncModeUsed(SyncMode syncMode)
    {
      return _linkConfig.MappedColumns.Any(map => map.SyncMode == syncMode);
    }

    /// <summary>
    /// Disposal only runs CleanUp. Its flags and null checks stop anything from being detached
    /// twice.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      CleanUp();
    }

    /// <summary>
    /// Undoes the constructor: events, selector, viewer registration, data-source user registration
    /// and expression cache. Each step is guarded so it can follow a constructor that stopped part
    /// way. An exception in any step is logged and skips the steps after it.
    /// </summary>
    private void CleanUp()
    {
      try
      {
        if ((_pnpTableEventConnected) && (_pnpTable != null))
        {
          _pnpTable.ColumnChanged -= OnTable_ColumnChanged;
          _pnpTable.TableNewRow -= OnTable_TableNewRow;
          _pnpTableEventConnected = false;
        }

        if ((_dlmEventConnected) && (_dlm != null))
        {
          _dlm.DrawingEventOccurred -= OnDlm_DrawingEventOccurred;
          _dlmEventConnected = false;
        }

        if (_externalDataSelector != null)
        {
          _externalDataSelector.Dispose();
          _externalDataSelector = null;
        }

        if (_drawingOpenEventConnected)
        {
          Application.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
          _drawingOpenEventConnected = false;
        }

        if (_drawingCreatedEventConnected)
        {
          Application.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
          _drawingCreatedEventConnected = false;

          // Command handlers are removed from the project drawings open now. Removing a handler
          // that was never added has no effect for C# events. A failure on one document is logged
          // at debug level and does not stop the others.
          foreach (Document doc in Application.DocumentManager)
          {
            if (DoesDocumentBelongToCurrentProject(doc))
            {
              try
              {
                doc.CommandWillStart -= OnDocument_CommandWillStart;
                doc.CommandEnded -= OnDocument_CommandEnded;
                doc.CommandCancelled -= OnDocument_CommandEnded;
                doc.CommandFailed -= OnDocument_CommandEnded;
              }
              catch (Exception ex)
              {
                Log.Debug("[CleanUp] - dettaching command events", ex);
              }
            }
          }
        }

        if (_dbSchemaChangedEventConnected && _pnpDb != null)
        {
          _pnpDb.SchemaChanged -= OnPnPDb_SchemaChanged;
          _dbSchemaChangedEventConnected = false;
        }

        if (_pnpTable != null)
        {
          ExternalDataViewerManager.UnRegisterClassLink(this, _pnpTable);
        }

        // Releases this link's use of the shared data source, matching the registration made at
        // the start of the constructor.
        if (_extDataSource != null)
        {
          _linkHandler.ProjectLinksManager.UnregisterUserFromExternalDataSource(this, LinkConfig.DataSource.DataSourceFileNameInternal);
        }

        if (_clearExpressionEvaluatorDict != null)
        {
          _clearExpressionEvaluatorDict.Clear();
          _clearExpressionEvaluatorDict = null;
        }
      }
      catch (Exception ex)
      {
        Log.Error("[CleanUp]" + _linkConfig.Name, ex);
      }
    }

    // update whole class
    private void UpdateInternal(StringCollection columnsToUpdate)
    {
      // Whole-class update. _updatingInternal blocks the column-change handler for all rows while
      // values are written, and the finally clears it even on failure. IsUpdated is only set to
      // true here, never reset.
      try
      {
        _updatingInternal = true;

        ZoomObject zoomer = new ZoomObject(_dlm);

        if (columnsToUpdate != null)
        {
          // The AskUser setting lets the update show a selection dialog when several external rows
          // match, and the zoomer lets that dialog show the object.
          if (UpdateClassData(columnsToUpdate, (_linkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser), zoomer))
          {
            IsUpdated = true;
          }
        }
        else
        {
          if (UpdateClassData(null, (_linkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser), zoomer))
          {
            IsUpdated = true;
          }
        }
      }
      finally
      {
        _updatingInternal = false;
      }
    }

    /// <summary>
    /// Row-set update. The rows are marked as internally written for the duration, so only their
    /// own changes are ignored and edits to other rows still reach the handler. Null or empty input
    /// returns before anything is marked, and the finally then removes nothing.
    /// </summary>
    private void UpdateInternal(PnPRowIdArray rowIds, StringCollection columnsToUpdate, bool reloadData)
    {
      try
      {
        if (rowIds == null || rowIds.Count == 0)
          return;

        UpdatingInternalId_Add(rowIds);

        ZoomObject zoomer = new ZoomObject(_dlm);
        var askUser = (_linkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser);

        if (UpdateClassData(rowIds, columnsToUpdate, reloadData, askUser, zoomer))
        {
          IsUpdated = true;
        }
      }
      finally
      {
        UpdatingInternalId_Remove(rowIds);
      }
    }

    // Class row
    private void UpdateInternal(int rowId)
    {
      // The temporary id array is disposed after the update.
      using (var rowIds = new PnPRowIdArray())
      {
        rowIds.AddLast(rowId);
        UpdateInternal(rowIds, null, false);
      }
    }

    /// <summary>
    /// Reacts to a user change of a linked property on one row by looking up matching external
    /// rows. With none, the mapped values are cleared, after a one-time no-dataset message for a
    /// complete key. With one, the values are filled in. With several, the row is left alone if it
    /// already matches one; otherwise a dialog is shown or the first row is used, per the
    /// multiple-record setting.
    /// </summary>
    private void HandleObjectLinkedPropertyChanged(int rowId, PnPDatabase db, string propertyName, object value,
                                                   bool isNewRow)
    {
      try
      {
        UpdatingInternalId_Add(rowId);

        // find matching row in external table
        IPropertyAccessor accessor = CreatePropertyAccessor(rowId);

        if (accessor == null)
          return;

        // For a newly placed object in non-complex modes, the lookup waits until every linked
        // value is filled. Partial keys entered during placement therefore do not clear mapped
        // values.
        if ((isNewRow) && (_linkConfig.LinkingMode != LinkingMode.Complex))
        {
          if (!_externalDataSelector.AreAllLinkedValuesPresent(accessor))
            return;
        }

        // get data matching the class row
        DataRow[] foundRows = _externalDataSelector.GetMatchingExternalRows(accessor, true);
        if (foundRows == null || foundRows.Length == 0) // not found, can happen if user created new empty row
        {
          // The message appears only when the key is complete, messages are enabled for the link,
          // and it has not yet been shown for the current new object. The object is zoomed to
          // first so the user sees which one has no data.
          if ((_externalDataSelector.AreAllLinkedValuesPresent(accessor))
              && (_linkConfig.MessageNoDatasets)
              && (!_noDataSetMsgDisplayed))
          {
            try
            {
              PpObjectIdArray ppObjIds = _dlm.FindAcPpObjectIds(rowId);
              if (ppObjIds != null && ppObjIds.Count > 0)
              {
                ProjectUtils.ZoomToObject(Application.DocumentManager.MdiActiveDocument, _dlm.MakeAcDbObjectId((ppObjIds.First).Value), true,
                                          true, -1, true);
              }
            }
            catch (Exception exZoom)
            {
              Log.Error(exZoom);
            }
            EditorHelper.WriteMessage($"[PlantLink] {PlantToolsResources.NoDatasetFound_Content0}");

            // Only a new object suppresses repeats; for existing rows the message can appear on
            // every change.
            if (isNewRow)
              _noDataSetMsgDisplayed = true;
          }
          // Runs whether or not the message was shown: with no external row, the mapped values are
          // cleared according to their clear settings.
          UpdateClassData(rowId, null);
        }
        else if (foundRows.Length == 1) // exactly one found -> ok
        {
          UpdateClassData(rowId, foundRows[0]);
        }
        else if (foundRows.Length > 1) // found multiple
        {
          // If the object already agrees with one of the candidate rows, nothing changes and no
          // dialog appears.
          if (_externalDataSelector.MatchClassRow(accessor, foundRows, null))
            return; // finish, class matches one of db rows

          // With several matches and a behavior other than AskUser or SelectFirst, the row is left
          // unchanged.
          if (_linkConfig.MutipleRecordBehaviorType
              == MutipleRecordBehaviorConfigType.AskUser)
          {
            // ask user, display selection dialog
            if (AllModuleStaticVariableStorage.IsPlantDataManagerImportInProgress)
              return; // PDM is importing, won't display viewer
            // Zooming is skipped while the edit comes from the properties palette; the dialog
            // itself is still shown.
            if (!AllModuleStaticVariableStorage.EditInPropertiesPaletteInProgress)
            {
              try
              {
                PpObjectIdArray ppObjIds = _dlm.FindAcPpObjectIds(rowId);
                if (ppObjIds != null && ppObjIds.Count > 0)
                {
                  ObjectId objId = _dlm.MakeAcDbObjectId(ppObjIds.First.Value);
                  ProjectUtils.ZoomToObject(Application.DocumentManager.MdiActiveDocument, objId, true, true,
                                            -1, true);
                }
              }
              catch (Exception exZoom)
              {
                Log.Error(exZoom);
              }
            }

            try
            {
              PlantObjectId objectId = new PlantObjectId(rowId, PlantObjectType.Placed);
              ObjectPropertyValueProvider vp = new ObjectPropertyValueProvider(db, rowId, propertyName, value);

              // Primarily intended to be displayed with DataRowPropertyAccessor
              using (DataTable extTable = _externalDataSelector.GetExternalDataTableStructure())
              {
                // Candidate rows are copied into a new table with the external structure, and the
                // dialog works on that table.
                foreach (DataRow row in foundRows)
                  extTable.Rows.Add(row.ItemArray);

                using (PluginUtils.PlantLink.ExternalDataViewer fDataViewer = new PluginUtils.PlantLink.ExternalDataViewer(PlantToolsResources.ApplicationPL_Name,
                                                                                                                       _linkHandler,
                                                                                                                       objectId,
                                                                                                                       extTable,
                                                                                                                       accessor))
                {
                  // Cancelling the dialog leaves the object unchanged.
                  if (fDataViewer.ShowDialog() != DialogResult.OK)
                    return;

                  if (fDataViewer.SelectedRow != null)
                    UpdateClassData(rowId, fDataViewer.SelectedRow);
                }

                return;
              }
            }
            catch (Exception exDisplay)
            {
              Log.Debug("[DisplayExternalData] - ex", exDisplay);
              EditorHelper.WriteMessage(exDisplay.Message);
            }
          }
          else if (_linkConfig.MutipleRecordBehaviorType
                   == MutipleRecordBehaviorConfigType.SelectFirst)
          {
            // use first match : action: fill in data with first external row
            UpdateClassData(rowId, foundRows[0]);
          }
        }
      }
      finally
      {
        // The properties-palette flag is reset on every exit from this method. The row mark is
        // removed even when the method returns early.
        AllModuleStaticVariableStorage.EditInPropertiesPaletteInProgress = false;
        UpdatingInternalId_Remove(rowId);
      }
    }

    /// <summary>
    /// Collects the class columns whose mapping uses the given sync mode. Returns an empty
    /// collection when none do.
    /// </summary>
    private StringCollection GetClassColumnsWithSyncMode(SyncMode syncMode)
    {
      StringCollection cols = new StringCollection();
      foreach (MappedColumnInfo map in _linkConfig.MappedColumns)
      {
        if (map.SyncMode == syncMode)
          cols.Add(map.ClassColumn);
      }

      return cols;
    }

    /// <summary>
    /// Decides whether the last update changed anything and, for drawing-properties links, saves
    /// the changes. Other link types return true as soon as any row changed. Otherwise each drawing
    /// matching a changed row's PnPDrawingGuid is opened or reused, optionally zoomed to extents,
    /// and saved in place in the newest format. It is closed again only if it was not already open
    /// and the settings ask for that.
    /// </summary>
    private bool HasChangedDocumentRows()
    {
      if (!(HasChangedRows))
        return false;

      // only save for "cross drawing" link
      if (_linkConfig.LinkType != LinkConfigType.DrawingProperties)
        return true;

      bool alreadyOpen = false;

      foreach (DrawingFileProjectItem prjDwg in this._prjPartMng.GetDrawings())
      {
        // find which drawings need to be saved
        foreach (PnPRow row in ChangedPRows)
        {
          if (prjDwg.Id != ((row)["PnPDrawingGuid"]).ToString())
            continue;

          PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;

          Document doc = ProjectUtils.OpenDrawing(this._prjPartMng.Project, prjDwg.Id, prjDwg.FileName, true, ref alreadyOpen);

          if (sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg)
          {
            ((dynamic) Application.AcadApplication).ZoomExtents();
          }

          doc.Database.SaveAs(prjDwg.FileName, true, DwgVersion.Newest, doc.Database.SecurityParameters);

          if (!alreadyOpen && sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg)
            doc.CloseAndDiscard();

          // One save per drawing is enough, so the inner loop stops at the first changed row that
          // belongs to it.
          break;
        }
      }

      // Reaching this point means there were changed rows, so the result is true whatever was
      // saved.
      return true;
    }

    /// <summary>
    /// Whole-class update. The external data is reloaded and each class row is matched. Rows
    /// without a match have their mapped values cleared according to the clear settings. Rows with
    /// one or several matches are written unless MatchClassRow reports they already agree.
    /// ChangedRowIds and ChangedPRows collect the written rows for HasChangedDocumentRows.
    /// </summary>
    private bool UpdateClassData(StringCollection colsToUpdate, bool askUser = false,
                                 IZoomObject zoomObject = null)
    {
      _externalDataSelector.ReloadData();

      ChangedRowIds = new PnPRowIdArray();
      ChangedPRows = new List<PnPRow>();
      PnPRow[] classRows = _pnpTable.Select();

      foreach (PnPRow classRow in classRows)
      {
        DataRow foundExtRow = null;

        IPropertyAccessor accessor = new RowDataPropertyAccessor(classRow);

        DataRow[] foundExtRows = _externalDataSelector.GetMatchingExternalRows(accessor, true);
        if (foundExtRows == null || foundExtRows.Length == 0)
        {
          if (ClearObjectMappedValues(classRow))
          {
            ChangedRowIds.AddLast((classRow).RowId);
            ChangedPRows.Add(classRow);
          }
        }
        else
        {
          bool result = true;

          SplashScreenManager swManager = null;
          try
          {
            // In a collaboration project, the drawings holding the row are downloaded and checked
            // out before they are written. With several drawings, a refused checkout of any of
            // them is kept in the result.
            if (CollaborationUtils.IsCollaborationProjectStatic() && classRows.Length > 0)
            {
              // A wait form is shown around the checkout work and closed in the finally, even if a
              // download or checkout throws.
              swManager = new SplashScreenManager((Form) null, typeof(WaitFormDlg), true, true, false);
              swManager.ShowWaitForm();
              swManager.SetWaitFormLocation();
              swManager.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
              swManager.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);

              // A drawing-properties row uses its own row id as the drawing id. Other rows check
              // out every drawing that holds one of their objects, and any refusal sets result to
              // false.
              if (classRow.ClassName == "PnPDrawings")
              {
                result = DownloadAndCheckOut(classRow.RowId);
              }
              else
              {
                foreach (PpObjectId ppObject in _dlm.FindAcPpObjectIds(classRow.RowId))
                {
                  if (!DownloadAndCheckOut(ppObject.DwgId))
                    result = false;
                }
              }
            }
          }
          finally
          {
            swManager?.CloseWaitForm();
          }

          // When MatchClassRow reports that the single row already agrees, the row is skipped and
          // not counted as changed.
          if (foundExtRows.Length == 1) // exactly one found -> ok
          {
            if (_externalDataSelector.MatchClassRow(accessor, foundExtRows, colsToUpdate))
              continue;
            else
              foundExtRow = foundExtRows[0];
          }
          else if (foundExtRows.Length > 1) // found multiple
          {
            if (_externalDataSelector.MatchClassRow(accessor, foundExtRows, colsToUpdate))
              continue;
            else if (askUser)
            {
              // During a plant data manager import no dialog is shown, and the row keeps its
              // values.
              if (AllModuleStaticVariableStorage.IsPlantDataManagerImportInProgress)
                continue; // PDM is importing, ignore
              // ask user, display wpfdlg
              try
              {
                // zoom object
                if (zoomObject != null)
                  zoomObject.Zoom(classRow.RowId);

                // external rows were cloned for each class row -> display cloned row table
                using (DataTable extTable = _externalDataSelector.GetExternalDataTableStructure())
                {
                  foreach (DataRow row in foundExtRows)
                    extTable.Rows.Add(row.ItemArray);

                  PlantObjectId objId = new PlantObjectId(classRow.RowId, PlantObjectType.Placed);

                  using (PluginUtils.PlantLink.ExternalDataViewer fDataViewer = new PluginUtils.PlantLink.ExternalDataViewer(PlantToolsResources.ApplicationPL_Name, _linkHandler,
                                                                                                                         objId, extTable, accessor))
                  {
                    if (fDataViewer.ShowDialog() != DialogResult.OK)
                      continue;
                    else
                      foundExtRow = fDataViewer.SelectedRow;
                  }
                }
              }
              catch (Exception exDisplay)
              {
                // After a logged dialog failure foundExtRow stays null, so the write below only
                // applies clear values.
                Log.Error(exDisplay);
              }
              finally
              {
                if (zoomObject != null)
                  zoomObject.RestoreView(classRow.RowId);
              }
            }
            else
            {
              // use first match : action: fill in data with first external row
              foundExtRow = foundExtRows[0];
            }
          }

          // update mapped properties even if foundExtRow is null (values will be blanked)
          if (!result || UpdateObjectMappedProperties(classRow, foundExtRow, colsToUpdate))
          {
            ChangedRowIds.AddLast((classRow).RowId);
            ChangedPRows.Add(classRow);
          }
        }
      }

      // The return value says whether anything changed, and so whether the caller sets IsUpdated.
      return HasChangedDocumentRows();
    }

    /// <summary>
    /// Downloads the drawing and checks it out for editing. Ids that are not project drawings
    /// return true; only a refused checkout returns false.
    /// </summary>
    private bool DownloadAndCheckOut(int dwgId)
    {
      PnPProjectDrawing pnpDrawing = _prjPartMng.Project.GetProjectItem(dwgId) as PnPProjectDrawing;
      if (pnpDrawing == null)
        return true;

      CollaborationUtils.Download(pnpDrawing, false);

      if (!CollaborationUtils.CheckOutDrawing(pnpDrawing, true, null))
      {
        //skipping 
        return false;
      }

      return true;
    }

    /// <summary>
    /// Same matching as the whole-class overload, but limited to the given rows, with the reload
    /// optional and without the collaboration checkout.
    /// </summary>
    private bool UpdateClassData(PnPRowIdArray rowIds, StringCollection colsToUpdate, bool reloadData,
                                 bool askUser = false, IZoomObject zoomObject = null)
    {
      if (reloadData)
        _externalDataSelector.ReloadData();

      ChangedPRows = new List<PnPRow>();
      // ChangedRowIds is disposed when the using block ends, after HasChangedDocumentRows has read
      // it. ChangedPRows stays available.
      using (ChangedRowIds = new PnPRowIdArray())
      {
        foreach (PnPRow classRow in _pnpTable.Select(null, rowIds))
        {
          DataRow foundExtRow = null;

          IPropertyAccessor accessor = new RowDataPropertyAccessor(classRow);

          DataRow[] foundExtRows = _externalDataSelector.GetMatchingExternalRows(accessor, true);
          if (foundExtRows == null || foundExtRows.Length == 0)
          {
            if (ClearObjectMappedValues(classRow))
            {
              ChangedRowIds.AddLast(classRow.RowId);
              ChangedPRows.Add(classRow);
            }
          }
          else
          {
            if (foundExtRows.Length == 1) // exactly one found -> ok
            {
              if (_externalDataSelector.MatchClassRow(accessor, foundExtRows, colsToUpdate))
                continue;
              else
                foundExtRow = foundExtRows[0];
            }
            else if (foundExtRows.Length > 1) // found multiple
            {
              if (_externalDataSelector.MatchClassRow(accessor, foundExtRows, colsToUpdate))
                continue;
              else if (askUser)
              {
                if (AllModuleStaticVariableStorage.IsPlantDataManagerImportInProgress)
                  continue; // PDM is importing, ignore
                // ask user, display wpfdlg
                try
                {
                  // zoom object
                  if (zoomObject != null)
                    zoomObject.Zoom(classRow.RowId);

                  // external rows were cloned for each class row -> display cloned row table
                  using (DataTable extTable = _externalDataSelector.GetExternalDataTableStructure())
                  {
                    foreach (DataRow row in foundExtRows)
                      extTable.Rows.Add(row.ItemArray);

                    PlantObjectId objId = new PlantObjectId(classRow.RowId, PlantObjectType.Placed);

                    using (PluginUtils.PlantLink.ExternalDataViewer fDataViewer = new PluginUtils.PlantLink.ExternalDataViewer(PlantToolsResources.ApplicationPL_Name, _linkHandler,
                                                                                                                           objId, extTable, accessor))
                    {
                      if (fDataViewer.ShowDialog() != DialogResult.OK)
                        continue;
                      else
                        foundExtRow = fDataViewer.SelectedRow;
                    }
                  }
                }
                catch (Exception exDisplay)
                {
                  Log.Error(exDisplay);
                }
                finally
                {
                  if (zoomObject != null)
                    zoomObject.RestoreView(classRow.RowId);
                }
              }
              else
              {
                // use first match : action: fill in data with first external row
                foundExtRow = foundExtRows[0];
              }
            }

            // update mapped properties even if foundExtRow is null (values will be blanked)
            if (UpdateObjectMappedProperties(classRow, foundExtRow, colsToUpdate))
            {
              ChangedRowIds.AddLast(classRow.RowId);
              ChangedPRows.Add(classRow);
            }
          }
        }

        return HasChangedDocumentRows();
      }
    }

    /// <summary>
    /// Applies one external row to one class row; a null external row clears the mapped values
    /// instead. A missing class row is ignored.
    /// </summary>
    private void UpdateClassData(int rowId, DataRow extRow)
    {
      PnPRow classRow = _pnpDb.GetRow(rowId);
      if (classRow == null)
        return;

      if (extRow == null)
      {
        ClearObjectMappedValues(classRow);
        return;
      }

      UpdateObjectMappedProperties(classRow, extRow, null);
    }

    /// <summary>
    /// Decides whether a mapping should be cleared for this row. A plain true setting wins;
    /// otherwise a clear expression is evaluated against the row's current values. Mappings with
    /// neither return false. The result is unboxed to bool, so an expression that does not yield a
    /// boolean throws.
    /// </summary>
    private bool IsClearValueSet(MappedColumnInfo mappedColumn, PnPRow classRow)
    {
      if (mappedColumn == null)
        throw new ArgumentNullException(nameof(mappedColumn));

      if (mappedColumn.IsClearValueTrue())
        return true;

      // do we have an expression then?
      if (!mappedColumn.IsClearValueExpression())
        return false;

      if (_clearExpressionEvaluatorDict == null)
        _clearExpressionEvaluatorDict = new Dictionary<MappedColumnInfo, CalculatedExpressionEvaluator>(); // create empty dict

      // do we have evaluator for this column stored ?
      if (!_clearExpressionEvaluatorDict.ContainsKey(mappedColumn))
      {
        // no -> create new one
        CalculatedExpressionEvaluator evaluator = new CalculatedExpressionEvaluator(_prjPartMng.Database.GetClassDefinition(_linkConfig.ClassName), mappedColumn.ClearValueExpression);
        // and store it
        _clearExpressionEvaluatorDict.Add(mappedColumn, evaluator);
      }

      // at this point we have evaluator to work with
      CalculatedExpressionEvaluator eval = _clearExpressionEvaluatorDict[mappedColumn];
      IPropertyAccessor accessor = new RowDataPropertyAccessor(classRow);

      return (bool) eval.Evaluate(accessor);
    }

    /// <summary>
    /// Returns the declared type of a class column, or null when the table, name or column is
    /// missing. Lookup errors are logged at debug level and also give null.
    /// </summary>
    private Type GetClassColumnType(string classColumn)
    {
      try
      {
        if (_pnpTable != null && !String.IsNullOrEmpty(classColumn) && _pnpTable.AllColumns.Contains(classColumn))
          return _pnpTable.AllColumns[classColumn].ColumnType;
      }
      catch (Exception ex)
      {
        Log.Debug("[GetClassColumnType] - ex", ex);
      }

      return null;
    }

    /// <summary>
    /// Builds one SetProperties call for a row from the mappings. When mappedPropertiesToUpdate has
    /// entries, only those class columns are considered; null or empty means all. A mapping is
    /// written when an external row exists (with its value) or, without one, when the clear rule
    /// applies (with an empty value). Values are compared as strings, so unchanged properties are
    /// not written. Returns true only when a write was sent.
    /// </summary>
    private bool UpdateObjectMappedProperties(PnPRow classRow, DataRow extRow, StringCollection mappedPropertiesToUpdate)
    {
      bool isConstraintUpdate = (mappedPropertiesToUpdate != null && mappedPropertiesToUpdate.Count > 0);

      StringCollection classColumns = new StringCollection();
      StringCollection newValues = new StringCollection();

      foreach (MappedColumnInfo mappedColumn in LinkConfig.MappedColumns)
      {
        if (isConstraintUpdate && (!mappedPropertiesToUpdate.Contains(mappedColumn.ClassColumn)))
          continue;

        object extValue = null; // set value to NULL
        bool update = false;

        // The clear check runs first and the external value then replaces it. With a matching row
        // the clear settings therefore have no effect; they matter only when extRow is null.
        if (IsClearValueSet(mappedColumn, classRow))
        {
          extValue = DBNull.Value;
          update = true;
        }

        if (extRow != null) // or if we have a match from Ext DB, set the value
        {
          extValue = extRow[mappedColumn.ExternalColumn];
          update = true;
        }

        // update property if match is found or clear value is set in the link mapping
        if (update)
        {
          object currentValue = (classRow)[mappedColumn.ClassColumn];
          Type currentValType = null;
          string currentValueString = String.Empty;

          if (currentValue != null)
          {
            currentValType = currentValue.GetType();
            currentValueString = currentValue.ToString();
          }

          // convert external value to string, especially for Date and Boolean types
          string extValueString = Utils.ExternalValueToString(extValue, GetClassColumnType(mappedColumn.ClassColumn));

          // Acquisition properties follow their mode. Unknown writes when the value differs.
          // Acquire writes only if the mapping may override, and then switches to Override.
          // Override with override allowed resets to Acquire and compares the stored value.
          // Override without that permission writes when the cached value differs.
          if (_mappedAcquisitionProperties.Contains(mappedColumn.ClassColumn))
          {
            // make PlantObjectId for acquisitions
            PlantObjectId plantObjId = new PlantObjectId(classRow.RowId, PlantObjectType.Placed);

            AcquisitionMode currentMode = _prjPartMng.GetAcquisitionMode(plantObjId, mappedColumn.ClassColumn);

            if (currentMode == AcquisitionMode.Unknown)
            {
              // Undefined acquisition mode -> the acquisition mode has to be set according to the real value
              if (!Utils.AreEqual(currentValueString, extValueString, currentValType))
              {
                classColumns.Add(mappedColumn.ClassColumn);
                newValues.Add(extValueString);
              }
            }
            else if (currentMode == AcquisitionMode.Acquire)
            {
              // Acquired acquisition mode -> if the value should be overridden then overwrite it if outdated otherwise do nothing
              if (mappedColumn.OverrideAcquisitionMode)
              {
                if (!Utils.AreEqual(currentValueString, extValueString, currentValType))
                {
                  classColumns.Add(mappedColumn.ClassColumn);
                  newValues.Add(extValueString);
                  _prjPartMng.SetAcquisitionMode(plantObjId, mappedColumn.ClassColumn, AcquisitionMode.Override);
                }
              }
            }
            else if (currentMode == AcquisitionMode.Override)
            {
              // Manual acquisition mode -> if the value should be overridden then check if the value was changed manually if yes then retain it otherwise overwrite it
              if (mappedColumn.OverrideAcquisitionMode)
              {
                _prjPartMng.SetAcquisitionMode(plantObjId, mappedColumn.ClassColumn, AcquisitionMode.Acquire);

                // read the value directly from database
                StringCollection propName = new StringCollection { mappedColumn.ClassColumn };
                // Example: stored value 10 and external value 10 leave the mode at Acquire and
                // nothing is written. Stored 12 and external 10 set the mode back to Override and
                // write 10.
                StringCollection values = _dlm.GetProperties(classRow.RowId, propName, true);
                string dbCurrValue = null;
                if (values != null && values.Count > 0)
                  dbCurrValue = values[0];

                // check if real current value (not the ones from cache) is not the same as external value then retain manually acquired
                if (!Utils.AreEqual(dbCurrValue, extValueString, currentValType))
                {
                  _prjPartMng.SetAcquisitionMode(plantObjId, mappedColumn.ClassColumn, AcquisitionMode.Override);
                  classColumns.Add(mappedColumn.ClassColumn);
                  newValues.Add(extValueString);
                }
              }
              else
              {
                if (!Utils.AreEqual(currentValueString, extValueString, currentValType))
                {
                  classColumns.Add(mappedColumn.ClassColumn);
                  newValues.Add(extValueString);
                }
              }
            }
          }
          else
          {
            // Ordinary mapped properties are written only when the string forms differ, compared
            // using the type of the current value. Example: current 5 and external 5 write
            // nothing.
            if (!Utils.AreEqual(currentValueString, extValueString, currentValType))
            {
              classColumns.Add(mappedColumn.ClassColumn);
              newValues.Add(extValueString);
            }
          }
        }
      }

      // Write failures are logged at debug level and reported as no change.
      try
      {
        if ((classColumns.Count > 0)
            && (newValues.Count > 0))
        {
          _dlm.SetProperties(classRow.RowId, classColumns, newValues);
          return true;
        }
      }
      catch (Exception ex)
      {
        Log.Debug("[UpdateObjectMappedProperties] - ex", ex);
      }

      return false;
    }

    // returns true if something was changed, otherwise false
    private bool ClearObjectMappedValues(PnPRow classRow)
    {
      // Clears the mapped properties whose clear rule applies when a row has no external match;
      // other properties keep their values. Cleared values are written as empty strings, and
      // current values are compared with the string form of DBNull. For acquisition properties,
      // Unknown and Override without permission clear, Override with permission only returns the
      // mode to Acquire, and Acquire is left alone. Returns true when a write was sent.
      try
      {
        string dbNullStr = DBNull.Value.ToString();
        string currentValueString = null;

        StringCollection classColumns = new StringCollection();
        StringCollection newValues = new StringCollection();

        foreach (MappedColumnInfo mappedColumn in LinkConfig.MappedColumns)
        {
          if (IsClearValueSet(mappedColumn, classRow))
          {
            object currentValue = (classRow)[mappedColumn.ClassColumn];
            Type currentValType = null;
            if (currentValue != null)
            {
              currentValueString = currentValue.ToString();
              currentValType = currentValue.GetType();
            }

            if (_mappedAcquisitionProperties.Contains(mappedColumn.ClassColumn))
            {
              // make PlantObjectId for acquisitions
              PlantObjectId plantObjId = new PlantObjectId(classRow.RowId, PlantObjectType.Placed);

              AcquisitionMode currentMode = _prjPartMng.GetAcquisitionMode(plantObjId, mappedColumn.ClassColumn);

              if (currentMode == AcquisitionMode.Unknown)
              {
                // Undefined acquisition mode -> the acquisition mode has to be set according to the real value
                if (!Utils.AreEqual(currentValueString, dbNullStr, currentValType))
                {
                  classColumns.Add(mappedColumn.ClassColumn);
                  newValues.Add(String.Empty);
                }
              }
              else if (currentMode == AcquisitionMode.Override)
              {
                // Manual acquisition mode -> if the value should be overridden (cleared) then set it back to original acquired value if outdated otherwise do nothing
                if (mappedColumn.OverrideAcquisitionMode)
                {
                  _prjPartMng.SetAcquisitionMode(plantObjId, mappedColumn.ClassColumn, AcquisitionMode.Acquire);
                }
                else
                {
                  if (!Utils.AreEqual(currentValueString, dbNullStr, currentValType))
                  {
                    classColumns.Add(mappedColumn.ClassColumn);
                    newValues.Add(String.Empty);
                  }
                }
              }
              else if (currentMode == AcquisitionMode.Acquire)
              {
                // ok
              }
            }
            else
            {
              if (!Utils.AreEqual(currentValueString, dbNullStr, currentValType))
              {
                classColumns.Add(mappedColumn.ClassColumn);
                newValues.Add(String.Empty);
              }
            }
          }
        }

        if ((classColumns.Count > 0)
            && (newValues.Count > 0))
        {
          _dlm.SetProperties(classRow.RowId, classColumns, newValues);
          return true;
        }
      }
      catch (Exception ex)
      {
        Log.Debug("[ClearObjectMappedValues] - ex", ex);
      }

      return false;
    }

    #endregion Private/Public Methods

    #region event handlers

    /// <summary>
    /// Shuts the link down when its class table is removed, or when a column used by the link is
    /// removed from that table. The reason is stored as the status error and written to the editor.
    /// Removals of unused columns or of other tables are ignored.
    /// </summary>
    private void OnPnPDb_SchemaChanged(object sender, PnPSchemaChangedEventArgs e)
    {
      // class is being deleted
      if (e.DatabaseAction == PnPDatabaseAction.RemoveTable)
      {
        if (e.Table == _pnpTable)
        {
          string msg = string.Format(PlantToolsResources.ClassMissing, GetClassDisplayName(_pnpTable));
          EditorHelper.WriteMessage(_linkConfig.Name, msg);
          _status.Error = new PLException(msg);
          CleanUp();
        }
      }

      // user deleting a property (schema)
      if (e.TableAction != PnPTableAction.RemoveColumn)
        return;

      // my table with removed column (is this check necessary?)
      if (e.Table != _pnpTable || e.Column == null)
        return;

      // is the removed column used in the link, if not -> nevermind..
      if (!UsedClassColumns.Contains(e.Column.Name))
        return;

      string msg2 = string.Format(PlantToolsResources.ClassPropertyMissing, e.Column.Name, GetClassDisplayName(_pnpTable));
      EditorHelper.WriteMessage(_linkConfig.Name, msg2);
      _status.Error = new PLException(msg2);

      CleanUp();
    }

    /// <summary>
    /// A new row starts a placement: linked changes on it are treated as new-object input, and the
    /// no-dataset message may be shown once again.
    /// </summary>
    private void OnTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
    {
      _newObjectPlacing = true;
      _noDataSetMsgDisplayed = false;
    }

    /// <summary>
    /// Main path for user edits. After the placement flags are updated, changes are ignored while
    /// the link is disposed, while this link writes the row itself, or during undo. A
    /// mapped-property change is passed to the selector. A linked-property change starts a lookup
    /// unless one of the checks below returns first; while the tag editor is open, the row is
    /// queued with the tag-editor monitor instead.
    /// </summary>
    private void OnTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
    {
      try
      {
        // new object placing ? false..
        if (e.Row.RowState.ToString() != "Added" && _newObjectPlacing)
        {
          // not adding or undoing but still flag
          _newObjectPlacing = false;
        }

        // add new, no data set occured : reset message flag
        if (e.Row.RowState.ToString() != "Added" || !_newObjectPlacing)
        {
          _noDataSetMsgDisplayed = false;
        }

        if (IsDisposed)
          return;

        // This check turns the marks set by the update methods into suppression, so the link's own
        // writes do not come back as user edits.
        if ((_updatingInternal || UpdatingInternalId_HasId(e.Row.RowId)))
          return;

        if (_dlm.IsUndoing)
          return;

        if (_externalDataSelector.IsClassColumnMapped(e.Column.Name))
        {
          try
          {
            IPropertyAccessor accessor;

            // A row of this table is read directly; any other row is read through a new accessor
            // built for its id.
            if (e.Row.Table != null && e.Row.Table.Name == _pnpTable.Name)
              accessor = new RowDataPropertyAccessor(e.Row);
            else
              accessor = CreatePropertyAccessor(e.Row.RowId);

            // The selector receives both the proposed and the current value of the mapped
            // property.
            _externalDataSelector.SetExternalColumnValue(accessor, e.Column.Name, e.ProposedValue, e.CurrentValue);
          }
          catch (Exception ex)
          {
            Log.Error("[OnTable_ColumnChanged]" + _linkConfig.Name, ex);
          }
        }

        if (!_externalDataSelector.IsClassColumnLinked(e.Column.Name))
          return;

        try
        {
          if (ClassLink.AssigningData)
            return;

          if (e.CurrentValue.Equals("~") || e.ProposedValue.Equals("~"))
            return;

          if (e.CurrentValue.ToString().Equals("") && e.ProposedValue.ToString().Equals(""))
            return;

          if (_eraseCommandExecuting)
            return;

          // A change counts as new-object input only while the row is in Added state and placement
          // is still flagged.
          bool isNewRow = e.Row.RowState.ToString() == "Added" && _newObjectPlacing;

          // if tag editor is opened, register it and update it later, after the tag editor is closed
          if (TagEditorMonitor.IsTagEditorOpen())
          {
            TagEditorMonitor.RegisterObject(LinkConfig.Name, e.Row.RowId);
            return;
          }

          if (e.Row.Table != null)
          {
            // Passes the value the column held before the change, not the proposed one.
            HandleObjectLinkedPropertyChanged(e.Row.RowId, e.Row.Table.Database, e.Column.Name,
                                              e.CurrentValue, isNewRow);
          }
        }
        catch (Exception ex)
        {
          Log.Error("[OnTable_ColumnChanged]" + _linkConfig.Name, ex);
          string msg = string.Format(PlantToolsResources.FailedToUpdateMappedValues, ex.Message);
          EditorHelper.WriteMessage(_linkConfig.Name, msg);
        }
      }
      catch (Exception ex)
      {
        // Errors outside the inner handlers are logged and rethrown to whoever raised the event.
        Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// For a project drawing that opens, this attaches the command handlers. Then, if any mapping
    /// syncs on open, it updates that drawing's rows for those columns. With update loops allowed,
    /// the update repeats while it keeps changing values, up to MaximumNumberOfLoops runs. With
    /// loops not allowed, the loop is skipped and exactly one update runs.
    /// </summary>
    private void OnDocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
    {
      if (IsDisposed)
        return;

      if (!DoesDocumentBelongToCurrentProject(e.Document))
        return;

      try
      {
        e.Document.CommandEnded += OnDocument_CommandEnded;
        e.Document.CommandWillStart += OnDocument_CommandWillStart;
        e.Document.CommandCancelled += OnDocument_CommandEnded;
        e.Document.CommandFailed += OnDocument_CommandEnded;
      }
      catch (Exception ex)
      {
        Log.Error("[OnDocumentManager_DocumentCreated]: " + _linkConfig.Name, ex);
      }

      if (!(IsSyncModeUsed(SyncMode.OnDrawingOpen)))
        return;

      try
      {
        PnPRowIdArray idArray = GetRowIdsForUpdate(e.Document.Database);

        if (idArray != null && idArray.Count > 0)
        {
          PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;
          int i = 0;
          while (i < sharedSettings.LinkUpdate.MaximumNumberOfLoops && sharedSettings.LinkUpdate.AllowUpdateLoops)
          {
            // Reset before each run, so only a change made in this run keeps the loop going.
            // Example with a maximum of 3: runs happen at i=0, 1 and 2; if the third still changed
            // something, i reaches 3 and the limit message is shown.
            IsUpdated = false;

            // load values from external db and set class props
            UpdateInternal(idArray, GetClassColumnsWithSyncMode(SyncMode.OnDrawingOpen), true);

            if (!IsUpdated || i >= sharedSettings.LinkUpdate.MaximumNumberOfLoops)
              break;

            i++;

            if (i == sharedSettings.LinkUpdate.MaximumNumberOfLoops)
              EditorHelper.WriteMessage($"[PlantLink] {PlantToolsResources.MaxLoopLimitReached_Content0}");
          }

          if (!sharedSettings.LinkUpdate.AllowUpdateLoops)
            UpdateInternal(idArray, GetClassColumnsWithSyncMode(SyncMode.OnDrawingOpen), true);
        }
      }
      catch (Exception ex)
      {
        Log.Error("[OnDocumentManager_DocumentCreated]: " + _linkConfig.Name, ex);
        string msg = string.Format(PlantToolsResources.UpdateOnDrawingOpenErrorDetail, ex.Message);
        EditorHelper.WriteMessage(_linkConfig.Name, msg);
      }
    }

    private void OnDocumentManager_DocumentSaved(object sender, DocumentCollectionEventArgs e)
    {
      if (IsDisposed)
        return;

      if (!DoesDocumentBelongToCurrentProject(e.Document))
        return;

      try
      {
        e.Document.CommandEnded += OnDocument_CommandEnded;
        e.Document.CommandWillStart += OnDocument_CommandWillStart;
      }
      catch (Exception ex)
      {
        Log.Error("[OnDocument_DocumentSaved]: " + _linkConfig.Name, ex);
        string msg = string.Format(PlantToolsResources.UpdateOnDrawingSaveErrorDetail, ex.Message);
        EditorHelper.WriteMessage(_linkConfig.Name, msg);
      }
    }

    /// <summary>
    /// Any command other than tool execution or paste ends new-object placement. A command whose
    /// name contains ERASE sets the erase flag until the command ends.
    /// </summary>
    private void OnDocument_CommandWillStart(object sender, CommandEventArgs e)
    {
      if (!e.GlobalCommandName.Contains("EXECUTETOOL") && !e.GlobalCommandName.Contains("PASTECLIP"))
      {
        _newObjectPlacing = false;
      }

      if (e.GlobalCommandName.Contains("ERASE"))
      {
        _eraseCommandExecuting = true; // toggle on erase
      }
    }

    /// <summary>
    /// Attached to the end, cancel and failure events, so the flags are reset however a command
    /// finishes.
    /// </summary>
    private void OnDocument_CommandEnded(object sender, CommandEventArgs e)
    {
      _newObjectPlacing = false;
      if (e.GlobalCommandName.Contains("ERASE"))
      {
        _eraseCommandExecuting = false; //toggle off erase
      }
    }

    /// <summary>
    /// Acts only on drawing saves, when the selector's pending external-data changes are saved.
    /// Failures are caught, logged and written to the editor.
    /// </summary>
    private void OnDlm_DrawingEventOccurred(object sender, DrawingEventArgs e)
    {
      if (IsDisposed || _externalDataSelector == null)
        return;

      if (e.Type != DrawingEventType.Save)
        return;

      try
      {
        _externalDataSelector.SaveExternalDataChanges();
      }
      catch (Exception ex)
      {
        Log.Error("[OnDlm_DrawingEventOccurred]: " + _linkConfig.Name, ex);
        string msg = string.Format(PlantToolsResources.SaveDataError, ex.Message);
        EditorHelper.WriteMessage(_linkConfig.Name, msg);
      }
    }

    #endregion event handlers
  } // class SourceClassLink 
} // namespace FenroNor.PlantLink
