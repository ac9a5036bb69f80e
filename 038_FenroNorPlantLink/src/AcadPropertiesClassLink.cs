/*
 * Keeps AutoCAD graphical properties of plant objects (layer, color, linetype, line weight, scale,
 * hyperlink, transparency, line style) in step with rows of an external data source that match the
 * object's linked class properties. The constructor sets up an ExternalDataSelector with the
 * linking filter and the mapped columns, then subscribes to table, schema, document and command
 * events. Drawing open and save, explicit update calls and imports end in UpdateAcadProperties,
 * which picks the matching external row and writes each mapped value onto the row's live AutoCAD
 * entities, falling back to the P&ID symbol style. Edits of linked class properties are raised
 * through RaiseObjectLinkedPropertiesValueChanged, either at once or after the running command
 * ends. Formatted layer names containing [Class.Property] tokens are expanded from related
 * objects, and edits to those properties re-apply only the layer mapping.
 */
using Autodesk.ProcessPower.PnIDObjects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Styles;
using log4net;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.ExternalData;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PluginUtils.PlantLink.DataFilters;
using FenroNor.PluginUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantLink
{
  /// <summary>
  /// Class link whose mapped targets are AutoCAD entity properties. Construction leaves _status at
  /// Success or holds the exception. A failed construction has already run CleanUp, so the instance
  /// still exists but has detached what it managed to attach.
  /// </summary>
  internal class AcadPropertiesClassLink : ClassLink
  {
    /// <summary>
    /// Queries the external table through the linking filter. CleanUp sets it to null, which is why
    /// the public readers test it first and return their fallback value.
    /// </summary>
    private ExternalDataSelector _externalDataSelector;
    /// <summary>
    /// True while an UpdateInternal variant runs. OnTable_ColumnChanged ignores every column change
    /// raised during that time, so writes made by the link itself do not start another update.
    /// </summary>
    private bool _updatingInternal;
    /// <summary>
    /// Class table this link watches. It is resolved once from ClassName in the constructor and
    /// compared by reference in OnPnPDb_SchemaChanged.
    /// </summary>
    private readonly PnPTable _pnpTable;
    /// <summary>
    /// These three flags record which subscriptions were made, so CleanUp only detaches handlers
    /// that were attached, even when construction stopped halfway with an exception.
    /// </summary>
    private bool _pnpTableEventConnected;
    private bool _docCreatedEventConnected;
    private bool _dbSchemaChangedEventConnected;
    /// <summary>
    /// Set when the watched table creates a row. It is cleared when a command other than
    /// EXECUTETOOL or PASTECLIP starts, when any command ends, or when a column changes on a row
    /// that is not in Added state. While it is set, UpdateAcadProperties skips objects whose linked
    /// values are still incomplete.
    /// </summary>
    private bool _newobjectplacing;
    /// <summary>
    /// True between the start and end of any command whose global name contains ERASE. Both
    /// column-change handlers ignore changes during that window.
    /// </summary>
    private bool _eraseCommandExecuting;
    /// <summary>
    /// True only while a column change or a queued row is being handled. UpdateAcadProperties uses
    /// it to decide whether a missing dataset is reported to the user.
    /// </summary>
    private bool _changingProperty;
    private static ILog Log { get { return LogHelper.Log(); } }

    /// <summary>
    /// Tables and property names referenced by bracketed tokens in formatted layer values, filled
    /// by ExtractClassesAndPropsToMonitor. Keys compare by table name, and each key's ColumnChanged
    /// event is wired to OnRelatedTable_ColumnChanged. The same property can appear more than once
    /// in a list when several layer values reference it.
    /// </summary>
    private readonly Dictionary<PnPTable, List<string>> _monitoredClasses = new Dictionary<PnPTable, List<string>>(new PnPTableComparer());
    /// <summary>
    /// Set by AnalyzeFormattedLayerValues to the first Layer mapping. OnRelatedTable_ColumnChanged
    /// re-applies only this mapping.
    /// </summary>
    private MappedAcadPropertyInfo _mappedLayer; // this implementation supports only 1 layer-related setting

    /// <summary>
    /// Row ids whose linked values changed while a command was in progress. Entries are unique and
    /// are processed oldest first when the command ends, fails or is cancelled.
    /// </summary>
    private readonly List<int> _objectsToUpdate = new List<int>();
    /// <summary>
    /// External row the user picked. It is held only for the span of ImportValues, so that
    /// UpdateAcadProperties uses it instead of searching, and is reset to null in a finally block.
    /// </summary>
    private DataRow _selectedRow;

    /// <summary>
    /// Compares tables by name only, so two PnPTable instances for the same class share one
    /// _monitoredClasses entry.
    /// </summary>
    public class PnPTableComparer : IEqualityComparer<PnPTable>
    {
      public bool Equals(PnPTable x, PnPTable y)
      {
        // A null on either side, including both sides null, compares unequal.
        if (x == null || y == null)
        {
          return false;
        }

        return x.Name == y.Name;
      }

      public int GetHashCode(PnPTable obj)
      {
        // Hashes the same name that Equals compares, which keeps the two consistent for dictionary
        // lookups.
        return obj.Name.GetHashCode();
      }
    }

    /// <summary>
    /// Builds the link in a fixed order: shared data source, validation, filter, selector columns,
    /// viewer registration, event subscriptions, formatted layer analysis, then P3D layer and color
    /// settings. Any exception stops the sequence and is logged and stored in _status. CleanUp then
    /// undoes whatever was already attached.
    /// </summary>
    public AcadPropertiesClassLink(
      LinkConfigHandler linkHandler, 
      LinkConfiguration linkConfig, 
      ProjectPartManager prjPartMng)
      : base(linkHandler, linkConfig, prjPartMng)
    {
      try
      {
        // Registers this link as a user of the data source shared through the project links
        // manager. CleanUp unregisters it by the same internal file name.
        _extDataSource = _linkHandler.ProjectLinksManager.GetOrCreateExternalDataSourceAndRegisterUser(
          this,
          linkConfig.DataSource.DataSourceFileNameInternal,
          linkConfig.DataSource.DataSourceType);

        ValidateLinkConfig(_pnpDb, _extDataSource);

        IDataFilter dataFilter;

        // Every row selection and the table events subscribed below use this table.
        _pnpTable = _pnpDb.Tables[_linkConfig.ClassName];

        // Simple mode filters by column pairs. Any other mode uses the condition from
        // ComplexLinkingData.
        if (_linkConfig.LinkingMode == LinkingMode.Simple)
        {
          dataFilter = new SimpleDataFilter(_linkConfig.LinkedColumns);
        }
        else
        {
          dataFilter = new ComplexDataFilter(_linkConfig.ComplexLinkingData.Condition);
        }

        _externalDataSelector = new ExternalDataSelector(
          _extDataSource,
          dataFilter,
          linkConfig.DataSource.ExternalTableName);

        // used when LinkingMode.Simple
        if (_linkConfig.LinkingMode == LinkingMode.Simple)
        {
          // Each pair adds its class property and its external column in the same order, so the
          // selector's two lists stay index-aligned.
          foreach (var linkedColumnInfo in linkConfig.LinkedColumns)
          {
            _externalDataSelector.AddLinkedClassProperty(linkedColumnInfo.ClassColumn);
            _externalDataSelector.AddLinkedExternalColumn(linkedColumnInfo.ExternalColumn);
          }
        }

        // used when LinkingMode.Complex
        else if (_linkConfig.ComplexLinkingData != null)
        {
          if (_linkConfig.ComplexLinkingData.ClassProperties != null)
          {
            foreach (var classProp in _linkConfig.ComplexLinkingData.ClassProperties)
            {
              _externalDataSelector.AddLinkedClassProperty(classProp);
            }
          }

          if (_linkConfig.ComplexLinkingData.ExternalColumns != null)
          {
            foreach (var externalColumn in _linkConfig.ComplexLinkingData.ExternalColumns)
            {
              _externalDataSelector.AddLinkedExternalColumn(externalColumn);
            }
          }
        }

        // Mapped AutoCAD property columns are registered in addition to the linked columns, so
        // matching rows carry the values to apply.
        foreach (var mappedAcadPropertyInfo in linkConfig.MappedAcadProperties)
        {
          _externalDataSelector.AddMappedAcadPropColumn(mappedAcadPropertyInfo.ExternalColumn);
        }

        // register the class link so the external data can look it up
        ExternalDataViewerManager.RegisterClassLink(this, _pnpTable);

        // TableNewRow marks object placement. ColumnChanged drives updates when a linked property
        // is edited.
        _pnpTable.TableNewRow += OnTable_TableNewRow;
        _pnpTable.ColumnChanged += OnTable_ColumnChanged;
        _pnpTableEventConnected = true;

        _pnpDb.SchemaChanged += OnPnPDb_SchemaChanged;
        _dbSchemaChangedEventConnected = true;

        // Documents opened later are handled by OnDocumentManager_DocumentCreated, which
        // subscribes their command events and applies the OnDrawingOpen mappings. Documents of the
        // project that are already open only get the command subscriptions below.
        Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;
        _docCreatedEventConnected = true;

        foreach (Document doc in Application.DocumentManager)
        {
          if (DoesDocumentBelongToCurrentProject(doc))
          {
            doc.CommandWillStart += OnDocument_CommandWillStart;
            doc.CommandEnded += OnDocument_CommandEnded;
            // Cancelled and failed commands share the CommandEnded handler, so the placement flag,
            // the erase flag and the queued rows are also processed when a command does not
            // complete normally.
            doc.CommandCancelled += OnDocument_CommandEnded;
            doc.CommandFailed += OnDocument_CommandEnded;
          }
        }

        // Needs the selector configured above, because it reads the external data view to find
        // formatted layer values.
        AnalyzeFormattedLayerValues();

        // For 3D classes with any Layer, ColorIndex or ColorRgb mapping, the project's automatic
        // layer and color assignment is turned off before this link writes those properties.
        if (_linkConfig.ClassType == ClassType.P3D)
        {
          bool bHandleLayerOrColor = false;

          foreach (MappedAcadPropertyInfo mappedAcadProp in linkConfig.MappedAcadProperties)
          {
            if (mappedAcadProp.AcProperty == AcProperty.Layer || mappedAcadProp.AcProperty == AcProperty.ColorIndex ||
                mappedAcadProp.AcProperty == AcProperty.ColorRgb)
            {
              bHandleLayerOrColor = true;
              break;
            }
          }

          if (bHandleLayerOrColor)
          {
            var pipingProject = prjPartMng.Project as Autodesk.ProcessPower.P3dProjectParts.PipingProject;

            if (pipingProject != null)
            {
              pipingProject.SetAutomateLayerAndColor(false);

              // After automation is disabled, pending changes on every row of
              // LayerColorGlobalSettings are accepted in one call. Nothing happens when that table
              // is missing or has no rows.
              if (_pnpDb.Tables.Contains("LayerColorGlobalSettings"))
              {
                var rows = _pnpDb.Tables["LayerColorGlobalSettings"].Select();

                if (rows != null && rows.Length > 0)
                {
                  PnPRowIdArray rowIdArray = new PnPRowIdArray();

                  foreach (PnPRow row in rows)
                  {
                    rowIdArray.AddLast(row.RowId);
                  }

                  _pnpDb.AcceptChanges(rowIdArray);
                }
              }
            }
          }
        }

        _status.Status = Status.Success;
      }
      catch (Exception ex)
      {
        // The failure is not rethrown. Callers read it from _status.Error.
        Log.Error("[SourceClassLink]" + _linkConfig.Name, ex);
        _status.Error = ex;
        CleanUp();
      }
    }

    /// <summary>
    /// Returns null once CleanUp has released the selector.
    /// </summary>
    public override DataView GetExternalDataView()
    {
      return _externalDataSelector?.GetExternalDataView();
    }

    /// <summary>
    /// Filters external data by the current values of the given row's class properties, and passes
    /// includeEmptyValuesInFilter through to the selector. Returns null when the selector is gone
    /// or no accessor can be made for the row.
    /// </summary>
    public override DataView GetExternalDataView(int rowId, bool includeEmptyValuesInFilter)
    {
      if (_externalDataSelector == null)
      {
        return null;
      }

      IPropertyAccessor propAccessor = CreatePropertyAccessor(rowId);

      if (propAccessor == null)
      {
        return null;
      }

      return _externalDataSelector.GetExternalDataView(propAccessor, includeEmptyValuesInFilter);
    }



    /// <summary>
    /// Reports false when nothing can be checked. The overload below reports true in the same
    /// cases.
    /// </summary>
    public override bool AreAllLinkedValuesPresent(PlantObjectId objId)
    {
      if (_externalDataSelector == null)
      {
        return false;
      }

      var propAccessor = CreatePropertyAccessor((int)objId.RowId);

      if (propAccessor == null)
      {
        return false;
      }

      return _externalDataSelector.AreAllLinkedValuesPresent(propAccessor);
    }

    /// <summary>
    /// emptyLinkedClassProperties starts as a new empty list and is filled by the selector with the
    /// names of linked properties that are empty. With usePropertiesDisplayNames, those names are
    /// replaced in place by the display names of the link class.
    /// </summary>
    public override bool AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames)
    {
      emptyLinkedClassProperties = new List<string>();

      if (_externalDataSelector == null)
      {
        return true;
      }

      var propAccessor = CreatePropertyAccessor((int)objId.RowId);

      if (propAccessor == null)
      {
        return true;
      }

      bool result = _externalDataSelector.AreAllLinkedValuesPresent(propAccessor, ref emptyLinkedClassProperties);

      // Name conversion is skipped when it is not requested or when nothing is empty, which leaves
      // the internal property names.
      if (!usePropertiesDisplayNames || emptyLinkedClassProperties == null || emptyLinkedClassProperties.Count == 0)
      {
        return result;
      }

      for (int i = 0; i < emptyLinkedClassProperties.Count; i++)
      {
        emptyLinkedClassProperties[i] = GetClassPropertyDisplayName(LinkConfig.ClassName, emptyLinkedClassProperties[i]);
      }

      return result;
    }



    /// <summary>
    /// With no selector or accessor, the object is treated as having only empty linked values.
    /// </summary>
    public override bool AreAllLinkedValuesEmpty(PlantObjectId objId)
    {
      if (_externalDataSelector == null)
      {
        return true;
      }

      var propAccessor = CreatePropertyAccessor((int)objId.RowId);

      if (propAccessor == null)
      {
        return true;
      }

      return _externalDataSelector.AreAllLinkedValuesEmpty(propAccessor);
    }



    /// <summary>
    /// Full refresh of the active document: every row of the class in it, all mapped properties,
    /// with external data reloaded first.
    /// </summary>
    public override void UpdateLink()
    {
      if (IsDisposed)
      {
        return;
      }

      UpdateInternalInCurrentDoc(_linkConfig.MappedAcadProperties, true);
    }



    /// <summary>
    /// Single-row refresh in the active document, without reloading external data and without a
    /// project check.
    /// </summary>
    public override void UpdateLink(int rowId)
    {
      this.UpdateInternal(rowId);
    }



    /// <summary>
    /// Updates the objects of the link class found in doc with all mapped properties, reloading
    /// external data first.
    /// </summary>
    public override void UpdateLinkInDrawing(Document doc, bool isMultiDwgPropUpdate = false)
    {
      if (IsDisposed)
      {
        return;
      }

      if (!DoesDocumentBelongToCurrentProject(doc))
      {
        return;
      }


      // Line group classes are not selected by class name. Their rows come from helper lookups by
      // drawing id. Signal and pipe line groups match exact names, while the P3dLineGroup test
      // also covers every class derived from it.
      PnPRowIdArray rows;

      if (_pnpTable.Name == "SignalLineGroup")
      {
        rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if (_pnpTable.Name == "PipeLineGroup")
      {
        rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if (_pnpTable.IsKindOf("P3dLineGroup")) // PipeGroup
      {
        rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else
      {
        rows = _dlm.SelectAcPpRowIds(doc.Database, _pnpTable.Name);
      }

      // When the drawing has no rows, external data is not reloaded either.
      if (rows == null || rows.Count == 0)
      {
        return;
      }

      this.UpdateInternal(rows, _linkConfig.MappedAcadProperties, true);
    }

    /// <summary>
    /// Uses the same row selection as UpdateLinkInDrawing, but is limited to mappings whose
    /// SyncMode is OnDrawingSave. It is skipped entirely when no mapping uses that mode.
    /// </summary>
    public override void UpdateLinkOnDrawingSave(Document doc)
    {
      if (IsDisposed)
      {
        return;
      }

      if (!IsSyncModeUsed(SyncMode.OnDrawingSave))
      {
        return;
      }

      if (!DoesDocumentBelongToCurrentProject(doc))
      {
        return;
      }

      PnPRowIdArray rows;

      if (_pnpTable.Name == "SignalLineGroup")
      {
        rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if (_pnpTable.Name == "PipeLineGroup")
      {
        rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else if (_pnpTable.IsKindOf("P3dLineGroup")) // PipeGroup
      {
        rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
      }
      else
      {
        rows = _dlm.SelectAcPpRowIds(doc.Database, _pnpTable.Name);
      }

      if (rows == null || rows.Count == 0)
      {
        return;
      }

      this.UpdateInternal(rows, GetMappedAcadPropertiesWithSyncMode(SyncMode.OnDrawingSave), true);
    }

    /// <summary>
    /// Entry point for a single row. The row is skipped when the project part manager rejects it or
    /// when its class is neither the link class nor derived from it. Exceptions are logged at debug
    /// level only.
    /// </summary>
    public void UpdateObject(int rowId, bool isP3D)
    {
      try
      {
        string classType;

        if (!_prjPartMng.IsObjectValid(rowId, out classType))
        {
          return;
        }

        // IsKindOf accepts subclasses, so a row of a class derived from ClassName is updated too.
        if (string.IsNullOrEmpty(classType) || !_pnpDb.Tables[classType].IsKindOf(_linkConfig.ClassName))
        {
          return;
        }

        this.UpdateInternal(rowId);
      }
      catch (Exception ex)
      {
        Log.Debug("[UpdateObject] - ex", ex);
      }
    }

    /// <summary>
    /// Stores values from a chosen external row onto the object, then re-applies the mapped AutoCAD
    /// properties. Objects that are not placed are ignored.
    /// </summary>
    public override void ImportValues(PlantObjectId objId, DataRow externalRow)
    {
      if (!objId.IsPlaced)
      {
        return;
      }

      try
      {
        // Must be set before the UpdateInternal call below, because UpdateAcadProperties reads it
        // when AssigningData is true.
        _selectedRow = externalRow;

        // init first the properties/values dictionary
        var propertiesAndValues = new Dictionary<string, object>();

        // if the link use only the simple equal operator, and values can be extracted from the selected data row
        if (LinkConfig.IsUsingOnlySimpleEqualOperator)
        {
          // Keys are the external column names listed by LinkedExternalColumns, each read from the
          // selected row.
          foreach (string linkedColumn in LinkedExternalColumns)
          {
            // we must keep the external DataRow value type otherwise it we will
            // get a castbinding exception when saving the value to the mapped column,
            // or when retrieving external values that match the attribut class values
            // e.g. SetDataRowValue((int)objId.RowId, "INTEGER_VALUE", "8"); --> throw casting exception...

            object linkedValue = externalRow[linkedColumn];
            propertiesAndValues.Add(linkedColumn, linkedValue);
          }
        }

        // otherwise, check if the required linked values are present
        else if (AreAllLinkedValuesPresent(objId) == false)
        {
          // In other modes no values are copied. The dictionary stays empty, and the object must
          // already have all its linked values for the update to go ahead.
          return;
        }

        // save values
        ImportValues((int)objId.RowId, propertiesAndValues);

        // update the PP/AutoCAD link with the new values
        this.UpdateInternal((int)objId.RowId);
      }
      finally
      {
        _selectedRow = null;
      }
    }


    /// <summary>
    /// Builds a property accessor for the row and delegates. See the overload for the cases that
    /// return null.
    /// </summary>
    public override DataRow GetMappedDataRow(PlantObjectId objId)
    {
      IPropertyAccessor propertyAccessor;
      propertyAccessor = CreatePropertyAccessor((int)objId.RowId);

      return GetMappedDataRow(objId, propertyAccessor);
    }

    /// <summary>
    /// Returns the external row whose mapped values already match the object's AutoCAD entities, or
    /// null. A caller may pass an accessor to reuse; when it passes null, one is created here.
    /// </summary>
    public override DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
    {
      if (objId.IsNotPlaced)
      {
        return null;
      }

      // Check if there is any active document.
      // In some tricky situations of uninstalling the toolset, there could be no active document.
      if (Application.DocumentManager.MdiActiveDocument == null)
      {
        return null;
      }

      IPropertyAccessor propertyValues = propertyAccessor ?? CreatePropertyAccessor((int)objId.RowId);

      // retrieve external rows
      DataRow[] extRows = _externalDataSelector?.GetMatchingExternalRows(propertyValues, true);

      if (extRows == null || extRows.Length == 0)
      {
        return null;
      }

      // Read only to confirm that the row still exists in the project database.
      PnPRow classRow = _pnpDb.GetRow((int)objId.RowId);

      if (classRow == null)
      {
        return null;
      }

      // find all mapped props
      return MatchClassRow(classRow, extRows, _linkConfig.MappedAcadProperties, (int)objId.RowId, Application.DocumentManager.MdiActiveDocument.Database);
    }

    /// <summary>
    /// True when at least one mapped property is configured with the given mode. An empty mapping
    /// list gives false.
    /// </summary>
    public override bool IsSyncModeUsed(SyncMode syncMode)
    {
      return _linkConfig.MappedAcadProperties.Any(mappedAcadPropertyInfo => mappedAcadPropertyInfo.SyncMode == syncMode);
    }



    /// <summary>
    /// The disposing flag is not checked; the same cleanup runs on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      CleanUp();
    }



    /// <summary>
    /// Detaches what the constructor attached. The steps are guarded by the connection flags or by
    /// null checks, so a link built only partway can still be cleaned up. An exception stops the
    /// remaining steps and is logged.
    /// </summary>
    private void CleanUp()
    {
      try
      {
        if (_pnpTableEventConnected && _pnpTable != null)
        {
          _pnpTable.TableNewRow -= OnTable_TableNewRow;
          _pnpTable.ColumnChanged -= OnTable_ColumnChanged;
          _pnpTableEventConnected = false;
        }

        if (_externalDataSelector != null)
        {
          // Disposing and nulling the selector is what makes the public query methods return their
          // fallback values afterwards.
          _externalDataSelector.Dispose();
          _externalDataSelector = null;
        }

        if (_docCreatedEventConnected)
        {
          Application.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
          _docCreatedEventConnected = false;

          // Only documents of the current project were subscribed, so only those are detached.
          foreach (Document doc in Application.DocumentManager)
          {
            if (DoesDocumentBelongToCurrentProject(doc))
            {
              // Prevent any tricky case of a document which has been closed since. 
              // There is no way to check if the document is still open apart from being enclosed in a try/catch block.
              try
              {
                doc.CommandWillStart -= OnDocument_CommandWillStart;
                doc.CommandEnded -= OnDocument_CommandEnded;
                doc.CommandCancelled -= OnDocument_CommandEnded;
                doc.CommandFailed -= OnDocument_CommandEnded;
              }
              catch (Exception ex)
              {
                Log.Error(ex);
              }
            }
          }
        }

        if (_dbSchemaChangedEventConnected && _pnpDb != null)
        {
          _pnpDb.SchemaChanged -= OnPnPDb_SchemaChanged;
          _dbSchemaChangedEventConnected = false;
        }

        // _monitoredClasses keeps its entries after this detach.
        if (_monitoredClasses.Count > 0)
        {
          foreach (KeyValuePair<PnPTable, List<string>> kvp in _monitoredClasses)
          {
            kvp.Key.ColumnChanged -= OnRelatedTable_ColumnChanged;
          }
        }

        if (_pnpTable != null)
        {
          // After this call the external data viewer no longer finds this link for the class
          // table.
          ExternalDataViewerManager.UnRegisterClassLink(this, _pnpTable);
        }

        if (_extDataSource != null)
        {
          _linkHandler.ProjectLinksManager.UnregisterUserFromExternalDataSource(this, LinkConfig.DataSource.DataSourceFileNameInternal);
        }
      }
      catch (Exception ex)
      {
        Log.Error("[CleanUp]" + _linkConfig.Name, ex);
      }
    }



    /// <summary>
    /// Rebuilds _monitoredClasses and its event wiring from the current external data. Existing
    /// subscriptions are removed and the map is cleared first, so calling this again after a reload
    /// does not subscribe a handler twice.
    /// </summary>
    private void AnalyzeFormattedLayerValues()
    {
      if (_monitoredClasses.Count > 0)
      {
        foreach (KeyValuePair<PnPTable, List<string>> kvp in _monitoredClasses)
        {
          kvp.Key.ColumnChanged -= OnRelatedTable_ColumnChanged;
        }

        _monitoredClasses.Clear();
      }

      try
      {
        // Without the LayerIsFormatted setting, the map stays empty and nothing is subscribed.
        if (!_linkConfig.LayerIsFormatted)
        {
          return;
        }

        // Only the first Layer mapping is examined; the break below ends the loop after it.
        foreach (MappedAcadPropertyInfo mappedAcadProp in _linkConfig.MappedAcadProperties)
        {
          if (mappedAcadProp.AcProperty == AcProperty.Layer)
          {
            _mappedLayer = mappedAcadProp;

            Dictionary<string, string> layersUsingFormattedValues = new Dictionary<string, string>();
            DataView externalDataView = _externalDataSelector.GetExternalDataView();

            // Scans the layer column of every external row. Each distinct formatted value is
            // parsed once, tracked by the local dictionary used as a set. Example: rows holding
            // "L-[Pump.Tag]", "L-[Pump.Tag]" and "L-0" parse only the first value, because the
            // second is a repeat and the third has no brackets.
            foreach (DataRowView rowView in externalDataView)
            {
              object extValueObj = rowView[mappedAcadProp.ExternalColumn];

              if (extValueObj != null)
              {
                // Convert external data to string
                string extValueStr = Utils.ExternalValueToString(extValueObj);

                if (!string.IsNullOrEmpty(extValueStr) && IsValueFormatted(extValueStr) &&
                    !layersUsingFormattedValues.ContainsKey(extValueStr))
                {
                  ExtractClassesAndPropsToMonitor(_pnpDb, extValueStr);

                  layersUsingFormattedValues.Add(extValueStr, string.Empty);
                }
              }
            }

            break;
          }
        }

        // No referenced class properties were found, so there is nothing to subscribe.
        if (_monitoredClasses.Count == 0)
        {
          return;
        }

        foreach (KeyValuePair<PnPTable, List<string>> kvp in _monitoredClasses)
        {
          kvp.Key.ColumnChanged += OnRelatedTable_ColumnChanged;
        }
      }
      catch (Exception ex)
      {
        // Failures are logged and shown on the command line, and are not rethrown.
        Log.Error("[AnalyzeFormattedLayerValues] - ex", ex);
        EditorHelper.WriteMessage(_linkConfig.Name, "Failed to analyze formatted layer values: " + ex.Message);
      }
    }


    /// <summary>
    /// The reload must be followed by re-analysis, because the formatted layer values, and with
    /// them the monitored classes, come from the external data.
    /// </summary>
    private void ReloadData()
    {
      _externalDataSelector.ReloadData();

      AnalyzeFormattedLayerValues();
    }

    /// <summary>
    /// Applies the given mappings to each object of the link class in the active document,
    /// reloading external data first when requested. The flag is cleared in finally, including on
    /// the early returns.
    /// </summary>
    private void UpdateInternalInCurrentDoc(List<MappedAcadPropertyInfo> acadPropsToUpdate, bool reloadExternalData)
    {
      try
      {
        _updatingInternal = true;

        var doc = Application.DocumentManager.MdiActiveDocument;

        // Documents from another project are left untouched.
        if (!DoesDocumentBelongToCurrentProject(doc))
        {
          return;
        }

        Database db = doc.Database;
        PnPRowIdArray rowIds;

        if (_pnpTable.Name == "SignalLineGroup")
        {
          rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
        }
        else if (_pnpTable.Name == "PipeLineGroup")
        {
          rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
        }
        else if (_pnpTable.IsKindOf("P3dLineGroup")) // PipeGroup
        {
          rowIds = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(doc.Database)));
        }
        else
        {
          rowIds = _dlm.SelectAcPpRowIds(db, _pnpTable.Name);
        }

        if (rowIds.Count == 0)
        {
          return;
        }

        // The reload happens only after at least one row is found, so a drawing without rows
        // triggers no external query.
        if (reloadExternalData)
        {
          ReloadData();
        }

        foreach (int rowId in rowIds)
        {
          UpdateAcadProperties(doc, rowId, acadPropsToUpdate);
        }
      }
      finally
      {
        _updatingInternal = false;
      }
    }

    /// <summary>
    /// Collection variant used by drawing open and save and by related-table changes. Like the
    /// method above, it checks the active document's project and can reload first.
    /// </summary>
    private void UpdateInternal(ICollection<int> rowIds, List<MappedAcadPropertyInfo> acadPropsToUpdate, bool reloadExternalData)
    {
      if (rowIds == null || rowIds.Count == 0)
      {
        return;
      }

      try
      {
        _updatingInternal = true;

        // we only update objects that belong to the same project and drawing
        var doc = Application.DocumentManager.MdiActiveDocument;

        if (!DoesDocumentBelongToCurrentProject(doc))
        {
          return;
        }

        if (reloadExternalData)
        {
          ReloadData();
        }

        foreach (int rowId in rowIds)
        {
          UpdateAcadProperties(doc, rowId, acadPropsToUpdate);
        }
      }
      finally
      {
        _updatingInternal = false;
      }
    }

    /// <summary>
    /// Single-row variant without the project check or reload. It applies every mapped property.
    /// </summary>
    private void UpdateInternal(int rowId)
    {
      try
      {
        _updatingInternal = true;

        UpdateAcadProperties(
          Application.DocumentManager.MdiActiveDocument,
          rowId,
          _linkConfig.MappedAcadProperties);
      }
      finally
      {
        _updatingInternal = false;
      }
    }



    /// <summary>
    /// Keeps the configured order, so the filtered mappings are applied in the same sequence as in
    /// the full list.
    /// </summary>
    private List<MappedAcadPropertyInfo> GetMappedAcadPropertiesWithSyncMode(SyncMode syncMode)
    {
      List<MappedAcadPropertyInfo> matchingProperties = new List<MappedAcadPropertyInfo>();

      // find all mapped props
      foreach (MappedAcadPropertyInfo mappedAcadPropertyInfo in _linkConfig.MappedAcadProperties)
      {
        if (mappedAcadPropertyInfo.SyncMode == syncMode)
        {
          matchingProperties.Add(mappedAcadPropertyInfo);
        }
      }

      return matchingProperties;
    }



    /// <summary>
    /// Collects class and property pairs referenced by bracketed tokens in a formatted layer name
    /// into _monitoredClasses. Text outside brackets is ignored. A token is kept only when it has
    /// exactly one dot, its class exists and the property is one of that class's columns. Example:
    /// "L-[Pump.Tag]-[Line.Size]" adds Tag under Pump and Size under Line, provided both exist.
    /// </summary>
    private void ExtractClassesAndPropsToMonitor(PnPDatabase pnpDb, string formattedLayerName)
    {
      StringBuilder classTextReference = null;

      foreach (char ch in formattedLayerName)
      {
        if (ch == '[')
        {
          // A second '[' before the closing ']' stops parsing the whole value, but tokens already
          // closed earlier stay recorded.
          if (classTextReference != null)
          {
            // we're already gathering characters for something else - invalid value
            return;
          }

          classTextReference = new StringBuilder();
        }
        else if (ch == ']')
        {
          // A ']' with no open token is ignored.
          if (classTextReference != null)
          {
            string classTextRef = classTextReference.ToString();

            if (classTextRef.Contains("."))
            {
              var parts = classTextRef.Split('.');

              if (parts.Length == 2)
              {
                string className = parts[0];
                string propName = parts[1];

                if (pnpDb.Tables.Contains(className))
                {
                  PnPTable connClassTable = pnpDb.Tables[className];

                  if (connClassTable.AllColumns.Contains(propName))
                  {
                    if (_monitoredClasses.ContainsKey(connClassTable))
                    {
                      _monitoredClasses[connClassTable].Add(propName);
                    }
                    else
                    {
                      _monitoredClasses.Add(connClassTable, new List<string>());
                      _monitoredClasses[connClassTable].Add(propName);
                    }
                  }
                }
              }
            }

            // The reset also happens for rejected tokens, so parsing continues with the next one.
            classTextReference = null;
          }
        }
        else
        {
          if (classTextReference != null)
          {
            classTextReference.Append(ch);
          }
        }
      }
    }



    /// <summary>
    /// Picks, among several external rows, the first whose mapped values already appear on the
    /// object's AutoCAD entities. Rows are tried in order. For each row, every mapped property is
    /// compared on every live entity, and the first mismatch moves on to the next row. Example:
    /// candidates with Layer "A" then "B" and an entity on layer B; row one fails and row two is
    /// returned. Returns null when no row matches or when any step throws.
    /// </summary>
    private DataRow MatchClassRow(PnPRow classRow, DataRow[] extRows, List<MappedAcadPropertyInfo> mappedAcadProperties, int rowId, Database db)
    {
      try
      {
        var propertyValues = new Dictionary<string, object>();

        foreach (DataRow extRow in extRows)
        {
          bool match = true;

          foreach (MappedAcadPropertyInfo mappedAcadProp in mappedAcadProperties)
          {
            string extValueString = null;

            object extValue = extRow?[mappedAcadProp.ExternalColumn];

            if (extValue != null)
            {
              extValueString = Utils.ExternalValueToString(extValue);
            }

            // One transaction per mapped property. It is only read from, except that a Linetype
            // comparison may clone a linetype into the drawing.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
              // Each live entity of the row must match. An object that is not an Entity is skipped
              // and does not count against the row.
              foreach (PpObjectId ppoId in _dlm.FindAcPpObjectIds(rowId))
              {
                if (!ppoId.IsNull)
                {
                  ObjectId acadObjId = _dlm.MakeAcDbObjectId(ppoId);

                  if (acadObjId.IsValid && !acadObjId.IsErased && !acadObjId.IsEffectivelyErased)
                  {
                    Entity ent = tr.GetObject(acadObjId, OpenMode.ForRead) as Entity;

                    if (ent == null)
                    {
                      Log.DebugFormat("[MatchClassRow] - entity is null");
                      continue;
                    }

                    string strValue;

                    switch (mappedAcadProp.AcProperty)
                    {
                      // No comparison is made, so a None mapping never rules a row out.
                      case AcProperty.None:
                        // do nothing
                        break;

                      // The external value must parse as an integer. Anything else throws, and the
                      // catch below then ends the search with null.
                      case AcProperty.ColorIndex:
                        int intValue = int.Parse(extValueString);

                        if (ent.ColorIndex != intValue)
                        {
                          match = false;
                        }

                        break;

                      case AcProperty.ColorRgb:
                        Color colValue = AcadUtils.ColorRgbToColor(extValueString);

                        if (ent.Color != colValue)
                        {
                          match = false;
                        }

                        break;

                      // A formatted value is expanded for this object first, so the comparison
                      // uses the same name SetObjectLayer would assign. Example: "L-[Pump.Tag]"
                      // with Tag "P101" is compared against layer "L-P101".
                      case AcProperty.Layer:
                        strValue = extValueString;
                        string layerName = string.Empty;

                        ObjectId layerId;

                        if (IsValueFormatted(strValue))
                        {
                          layerName = GenerateLayerName(_dlm, rowId, strValue);
                          layerId = DatabaseUtils.GetLayerId(db, tr, layerName, true);
                        }
                        else
                        {
                          layerId = DatabaseUtils.GetLayerId(db, tr, strValue, true);
                        }

                        if (ent.LayerId != layerId)
                        {
                          match = false;
                        }

                        break;

                      // An empty value matches. If the linetype is not in the drawing, it is
                      // copied from the project symbol style database before comparing, so
                      // matching can add a linetype record. When the linetype cannot be found
                      // anywhere, the row is not ruled out.
                      case AcProperty.Linetype:
                        if (!string.IsNullOrEmpty(extValueString))
                        {
                          ObjectId lTypeId = DatabaseUtils.GetLineTypeId(db, tr, extValueString);

                          if (lTypeId.IsValid)
                          {
                            if (ent.LinetypeId != lTypeId)
                            {
                              match = false;
                            }
                          }
                          else
                          {
                            ObjectId lTypeIdSource;
                            var dbLSS = _prjPartMng.ProjSymbolStyleDb;

                            using (
                              Transaction tr1 = dbLSS.TransactionManager.StartTransaction())
                            {
                              lTypeIdSource = DatabaseUtils.GetLineTypeId(dbLSS, tr1, extValueString);
                              tr1.Commit();
                            }

                            bool status = false;

                            try
                            {
                              if (lTypeIdSource.IsValid)
                              {
                                ObjectIdCollection lTypeIds = new ObjectIdCollection { lTypeIdSource };
                                IdMapping iMap = new IdMapping();

                                // DuplicateRecordCloning.Ignore keeps any record already present
                                // under the same name.
                                db.WblockCloneObjects(lTypeIds, db.LinetypeTableId, iMap,
                                  DuplicateRecordCloning.Ignore, false);

                                status = true;
                              }
                            }
                            catch (Exception ex)
                            {
                              Log.Error(ex);
                            }

                            if (status)
                            {
                              lTypeId = DatabaseUtils.GetLineTypeId(db, tr, extValueString);

                              if (lTypeId.IsValid)
                              {
                                if (ent.LinetypeId != lTypeId)
                                {
                                  match = false;
                                }
                              }
                            }
                          }
                        }

                        break;

                      // The text is normalised to a dot decimal and parsed with English culture,
                      // so "0,35" and "0.35" both read as 0.35. Values that do not parse, or do
                      // not map to a LineWeight, do not rule the row out.
                      case AcProperty.LineWeight:
                        double lineWeightValue;

                        if (!string.IsNullOrEmpty(extValueString) &&
                            double.TryParse(extValueString.Replace(',', '.'),
                              NumberStyles.Any, new CultureInfo("en"), out lineWeightValue))
                        {
                          LineWeight? matchingLineWeight = AcadUtils.DoubleToLineWeight(lineWeightValue);

                          if (matchingLineWeight.HasValue)
                          {
                            if (ent.LineWeight != matchingLineWeight.Value)
                            {
                              match = false;
                            }
                          }
                        }

                        break;

                      // Only positive scales are compared, and only against block references or
                      // P&ID assets. Other entity types, and zero, negative or unparsable values,
                      // leave the row in play. The comparison is exact double equality.
                      case AcProperty.ScaleX:
                        if (!string.IsNullOrEmpty(extValueString))
                        {
                          double scaleXValue;
                          if (double.TryParse(extValueString.Replace(',', '.'),
                            NumberStyles.Any, new CultureInfo("en"), out scaleXValue))
                          {
                            if (scaleXValue > 0)
                            {
                              BlockReference blkRefEnt = ent as BlockReference;

                              if (blkRefEnt != null)
                              {
                                if (scaleXValue != blkRefEnt.ScaleFactors.X)
                                {
                                  match = false;
                                }
                              }
                              else
                              {
                                Autodesk.ProcessPower.PnIDObjects.Asset assetEnt =
                                  ent as Autodesk.ProcessPower.PnIDObjects.Asset;
                                if (assetEnt != null)
                                {
                                  if (scaleXValue != assetEnt.ScaleFactors.X)
                                  {
                                    match = false;
                                  }
                                }
                              }
                            }
                          }
                        }

                        break;

                      // Same rules as ScaleX, applied to the Y factor.
                      case AcProperty.ScaleY:
                        if (!string.IsNullOrEmpty(extValueString))
                        {
                          double scaleYValue;
                          if (double.TryParse(extValueString.Replace(',', '.'),
                            NumberStyles.Any, new CultureInfo("en"), out scaleYValue))
                          {
                            if (scaleYValue > 0)
                            {
                              BlockReference blkRefEnt = ent as BlockReference;

                              if (blkRefEnt != null)
                              {
                                if (scaleYValue != blkRefEnt.ScaleFactors.Y)
                                {
                                  match = false;
                                }
                              }
                              else
                              {
                                Autodesk.ProcessPower.PnIDObjects.Asset assetEnt =
                                  ent as Autodesk.ProcessPower.PnIDObjects.Asset;
                                if (assetEnt != null)
                                {
                                  if (scaleYValue != assetEnt.ScaleFactors.Y)
                                  {
                                    match = false;
                                  }
                                }
                              }
                            }
                          }
                        }

                        break;

                      // Same rules as ScaleX, applied to the Z factor.
                      case AcProperty.ScaleZ:
                        if (!string.IsNullOrEmpty(extValueString))
                        {
                          double scaleZValue;
                          if (double.TryParse(extValueString.Replace(',', '.'),
                            NumberStyles.Any, new CultureInfo("en"), out scaleZValue))
                          {
                            if (scaleZValue > 0)
                            {
                              BlockReference blkRefEnt = ent as BlockReference;

                              if (blkRefEnt != null)
                              {
                                if (scaleZValue != blkRefEnt.ScaleFactors.Z)
                                {
                                  match = false;
                                }
                              }
                              else
                              {
                                Autodesk.ProcessPower.PnIDObjects.Asset assetEnt =
                                  ent as Autodesk.ProcessPower.PnIDObjects.Asset;
                                if (assetEnt != null)
                                {
                                  if (scaleZValue != assetEnt.ScaleFactors.Z)
                                  {
                                    match = false;
                                  }
                                }
                              }
                            }
                          }
                        }

                        break;

                      // Compared with the first hyperlink's description only. An entity without
                      // hyperlinks matches any value.
                      case AcProperty.HyperlinkText:
                        strValue = extValueString;
                        string hyperLinkDescription = strValue;
                        if (ent.Hyperlinks != null && ent.Hyperlinks.Count > 0)
                        {
                          if (ent.Hyperlinks[0].Description != hyperLinkDescription)
                          {
                            match = false;
                          }
                        }

                        break;

                      // Compared with the first hyperlink's name, which SetObjectHyperlinkUrl
                      // fills with the URL. An entity without hyperlinks matches any value.
                      case AcProperty.HyperlinkUrl:
                        strValue = extValueString;
                        string hyperLinkUrl = strValue;
                        if (ent.Hyperlinks != null && ent.Hyperlinks.Count > 0)
                        {
                          if (ent.Hyperlinks[0].Name != hyperLinkUrl)
                          {
                            match = false;
                          }
                        }

                        break;

                      // Percent values from 0 to 90 are converted as in SetObjectTransparency.
                      // Example: 50 gives (255 × 50) / 100 = 12750 / 100 = 127 in integer math; 0
                      // gives 255 and 90 gives 25. Values above 90 are not compared.
                      case AcProperty.Transparency:
                        if (!string.IsNullOrEmpty(extValueString))
                        {
                          byte autocadTransparencyValue;
                          if (byte.TryParse(extValueString.Replace(',', '.'), NumberStyles.Any, new CultureInfo("en"), out autocadTransparencyValue))
                          {
                            if (autocadTransparencyValue <= 90)
                            {
                              byte alphaChannelValue = (byte)((255 * (100 - autocadTransparencyValue)) / 100);

                              if (ent.Transparency != new Transparency(alphaChannelValue))
                              {
                                match = false;
                              }
                            }
                          }
                          else
                          {
                            // byLayer
                            if (string.Equals(extValueString, "ByLayer", StringComparison.OrdinalIgnoreCase))
                            {
                              if (ent.Transparency != new Transparency(TransparencyMethod.ByLayer))
                              {
                                match = false;
                              }
                            }

                            // byBlock
                            else if (string.Equals(extValueString, "ByBlock", StringComparison.OrdinalIgnoreCase))
                            {
                              if (ent.Transparency != new Transparency(TransparencyMethod.ByBlock))
                              {
                                match = false;
                              }
                            }
                          }
                        }
                        break;

                      // Exact double comparison with the parsed scale. An empty or unparsable
                      // value matches.
                      case AcProperty.LineTypeScale:
                        if (!string.IsNullOrEmpty(extValueString))
                        {
                          double lineTypeScaleValue;
                          if (double.TryParse(extValueString.Replace(',', '.'), NumberStyles.Any, new CultureInfo("en"), out lineTypeScaleValue))
                          {
                            if (ent.LinetypeScale != lineTypeScaleValue)
                            {
                              match = false;
                            }
                          }
                        }
                        break;

                      // Mappings not handled in this switch, such as SlineType and the Layer_
                      // variants, reach this throw. The catch below turns it into a null result.
                      default:
                        throw new ArgumentOutOfRangeException();
                    }
                  }

                  // One mismatching entity is enough; the remaining entities are not checked.
                  if (!match)
                  {
                    break;
                  }
                }
              }

              tr.Commit();
            }

            if (!match)
            {
              break;
            }
          }

          // Reached with match still true when every property matched on every entity, or when the
          // row has no live entity to compare.
          if (match)
          {
            return extRow;
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }

      return null;
    }



    /// <summary>
    /// Core update for one row: choose the external row, then write each mapped value to the row's
    /// AutoCAD entities in doc. Selection order: the row picked during an import; otherwise skip
    /// while a newly placed object lacks linked values; otherwise query the selector. With several
    /// candidates, MatchClassRow keeps the one the entities already show; if none matches, the
    /// configured behaviour either asks the user or takes the first row. Errors are logged and do
    /// not reach the caller.
    /// </summary>
    private void UpdateAcadProperties(Document doc, int rowId, List<MappedAcadPropertyInfo> mappedAcadProperties)
    {
      try
      {
        Database db = doc.Database;

        // Writes are skipped while the data links manager reports an undo in progress.
        if (_dlm.IsUndoing)
        {
          return;
        }

        PpObjectIdArray ppoIds = _dlm.FindAcPpObjectIds(rowId);

        if (ppoIds == null || ppoIds.Count == 0)
        {
          Log.Debug("[UpdateAcadProperties] - ppos empty");
          return;
        }

        string symbolName = null;

        // The symbol style name is looked up only for P&ID classes configured to fall back to the
        // class symbol. It stays null otherwise, which turns off the symbol-style fallbacks in the
        // setters.
        if (_linkConfig.AcadPropertyDefaultValue == AcadPropertyDefaultValue.ClassSymbol &&
            _linkConfig.ClassType == ClassType.PID)
        {
          string classname = _dlm.GetObjectClassname(rowId);
          PnPDatabase dbProject = _dlm.GetPnPDatabase();

          symbolName = dbProject.Tables[classname].GetTableAttributeValue("GraphicalStyleName");
        }

        DataRow[] matchingRows = null;
        DataRow matchingRow = null;
        IPropertyAccessor propertyValues;
        propertyValues = CreatePropertyAccessor(rowId);

        // During an import, the selected external row is the only candidate. Without one,
        // matchingRows stays null and no external value is applied.
        if (AssigningData)
        {
          if (_selectedRow != null)
          {
            matchingRows = new List<DataRow>() { _selectedRow }.ToArray();
          }
        }
        else
        {
          // Here we could end with an empty image (failure from external view) 
          // Case : change the value of a new P&ID object property from PIPINGLINEON
          //        to another value and on another propert value validation, no image is computed and target layer is not set
          if (_newobjectplacing && !_externalDataSelector.AreAllLinkedValuesPresent(propertyValues))
          {
            return;
          }
          matchingRows = _externalDataSelector.GetMatchingExternalRows(propertyValues, true);
        }

        // With no candidate, a message is shown only when all of these hold: the property change
        // is interactive, its linked values are all filled, and MessageNoDatasets is on. The view
        // zooms to the first entity before the message.
        if (matchingRows == null || matchingRows.Length == 0)
        {
          if (_changingProperty)
          {
            if (_externalDataSelector.AreAllLinkedValuesPresent(propertyValues))
            {
              if (_linkConfig.MessageNoDatasets)
              {
                try
                {
                  PpObjectIdArray idsInDwg = _dlm.FindAcPpObjectIds(rowId);

                  if (idsInDwg != null && idsInDwg.Count > 0)
                  {
                    ProjectUtils.ZoomToObject(Application.DocumentManager.MdiActiveDocument, _dlm.MakeAcDbObjectId(idsInDwg.First.Value), true, true);
                  }
                }
                catch (Exception ex)
                {
                  Log.Error(ex);
                }

                EditorHelper.WriteMessage("[PlantLink] " + PlantToolsResources.NoDatasetFound_Content0);
              }
            }
          }
        }
        else if (matchingRows.Length == 1)
        {
          matchingRow = matchingRows[0];
        }
        else if (matchingRows.Length > 1)
        {
          // A candidate that the entities already reflect is kept before any other rule applies.
          PnPRow row = _pnpDb.GetRow(rowId);

          matchingRow = MatchClassRow(row, matchingRows, mappedAcadProperties, rowId, db);

          if (matchingRow == null)
          {
            if (_linkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser)
            {
              // During a data manager import, no dialog is shown and the object is left unchanged.
              if (AllModuleStaticVariableStorage.IsPlantDataManagerImportInProgress)
              {
                return;
              }

              try
              {
                PpObjectIdArray idsInDwg = _dlm.FindAcPpObjectIds(rowId);

                if (idsInDwg != null && idsInDwg.Count > 0)
                {
                  PpObjectId objId = idsInDwg.First.Value;
                  PlantProject plantProj = ProjectUtils.GetCurrentPlantProject();

                  // Builds the drawing path from the PnPRelativePath drawing property under the
                  // project folder. The first entry is used, or null if there is none; in that
                  // case OpenDrawing can only return a drawing that GetDrawing already provides.
                  var paths = _dlm.GetDrawingProperties(objId.DwgId).Where(pair => pair.Key == "PnPRelativePath").Select(pair => Path.Combine(plantProj.ProjectFolderPath, pair.Value));

                  OpenDrawing(plantProj.ProjectParts["PnId"], objId.DwgId, paths.FirstOrDefault(), true);

                  ProjectUtils.ZoomToObject(Application.DocumentManager.MdiActiveDocument, _dlm.MakeAcDbObjectId(idsInDwg.First.Value), true, true);
                }
              }
              catch (Exception ex)
              {
                Log.Error(ex);
              }

              // The viewer table is created with the selector's external structure and filled with
              // copies of the candidate rows.
              DataTable extViewerTable = _externalDataSelector.GetExternalDataTableStructure();

              foreach (DataRow row1 in matchingRows)
              {
                extViewerTable.Rows.Add(row1.ItemArray);
              }

              PlantObjectId objectId = new PlantObjectId(rowId, PlantObjectType.Placed);

              using (ExternalDataViewer dataViewer = new ExternalDataViewer(PlantToolsResources.ApplicationPL_Name, _linkHandler, objectId, extViewerTable, propertyValues))
              {
                // Cancelling the dialog leaves matchingRow null. The loop below then applies only
                // defaults, and only if AcadPropertyDefaultValue allows them.
                matchingRow = dataViewer.ShowDialog() == DialogResult.OK ? dataViewer.SelectedRow : null;
              }
            }
            else
            {
              // Without AskUser, the first candidate in selector order is used.
              matchingRow = matchingRows[0];
            }
          }
        }


        // Each mapped property gets its own document lock and transaction, so a failure in one
        // property rolls back only that property's changes on all entities. HyperlinkText is
        // skipped here because the HyperlinkUrl case reads it.
        foreach (MappedAcadPropertyInfo mappedAcadProp in mappedAcadProperties)
        {
          if (mappedAcadProp.AcProperty != AcProperty.None && mappedAcadProp.AcProperty != AcProperty.HyperlinkText)
          {
            object extValue = null;

            if (matchingRow != null && matchingRow.Table.Columns.Contains(mappedAcadProp.ExternalColumn))
            {
              extValue = matchingRow[mappedAcadProp.ExternalColumn];
            }

            string extValueString = null;

            if (extValue != null)
            {
              extValueString = Utils.ExternalValueToString(extValue);
            }

            // An empty value is skipped unless a default is configured. With any default other
            // than None, null or empty values reach the setters, which fall back to the symbol
            // style when symbolName is set.
            if (string.IsNullOrEmpty(extValueString) && _linkConfig.AcadPropertyDefaultValue == AcadPropertyDefaultValue.None)
            {
              continue;
            }

            // The document lock is taken before the write transaction, as AutoCAD requires for
            // changes made outside a command.
            using (doc.LockDocument())
            {
              using (Transaction tr = db.TransactionManager.StartTransaction())
              {
                try
                {
                  foreach (PpObjectId ppoId in ppoIds)
                  {
                    if (!ppoId.IsNull)
                    {
                      ObjectId acadObjId = _dlm.MakeAcDbObjectId(ppoId);

                      if (acadObjId.IsValid && !acadObjId.IsErased && !acadObjId.IsEffectivelyErased)
                      {
                        // Opened for write because the setters below modify either the entity or
                        // its layer record.
                        DBObject dbObj = tr.GetObject(acadObjId, OpenMode.ForWrite);

                        if (dbObj == null)
                        {
                          Log.DebugFormat("[UpdateAcadProperties] - DBObject is null");
                          continue;
                        }

                        Entity ent = dbObj as Entity;

                        if (ent == null)
                        {
                          Log.DebugFormat("[UpdateAcadProperties] - entity is null");
                          continue;
                        }

                        switch (mappedAcadProp.AcProperty)
                        {
                          case AcProperty.None:
                            break;

                          case AcProperty.HyperlinkText:
                            // if mapped together with hyperlinks, it's managed within the hyperlink
                            break;

                          case AcProperty.SlineType:
                            SetObjectSlineType(db, tr, ent, extValueString, symbolName);
                            break;

                          case AcProperty.ColorIndex:
                            SetObjectColor(db, ent, extValueString, symbolName);
                            break;

                          case AcProperty.ColorRgb:
                            SetObjectColorRgb(db, ent, extValueString, symbolName);
                            break;

                          case AcProperty.Layer:
                            SetObjectLayer(db, tr, ent, extValueString, rowId, symbolName);
                            break;

                          // The Layer_ variants change the layer record the entity is on, so every
                          // entity on that layer is affected, not only this object.
                          case AcProperty.Layer_ColorIndex:
                            SetObjectLayerColor(db, tr, ent, extValueString, rowId, symbolName);
                            break;

                          case AcProperty.Layer_ColorRgb:
                            SetObjectLayerColorRgb(db, tr, ent, extValueString, rowId, symbolName);
                            break;

                          case AcProperty.Layer_Linetype:
                            SetObjectLayerLinetype(db, tr, ent, extValueString, rowId, symbolName);
                            break;

                          case AcProperty.Layer_LineWeight:
                            SetObjectLayerLineWeight(db, tr, ent, extValueString, rowId, symbolName);
                            break;

                          case AcProperty.Layer_Transparency:
                            SetObjectLayerTransparency(db, tr, ent, extValueString, rowId);
                            break;

                          case AcProperty.Linetype:
                            SetObjectLinetype(db, tr, ent, extValueString, symbolName);
                            break;

                          case AcProperty.LineTypeScale:
                            SetObjectLineTypeScale(db, tr, ent, extValueString, symbolName);
                            break;

                          case AcProperty.LineWeight:
                            SetObjectLineWeight(db, tr, ent, extValueString, symbolName);
                            break;
                          case AcProperty.ScaleX:
                            // Scale mappings are applied only outside 3D classes, although
                            // MatchClassRow still compares them.
                            if (LinkConfig.ClassType != ClassType.P3D)
                            {
                              SetObjectScaleX(db, tr, ent, extValueString, symbolName);
                            }
                            break;
                          case AcProperty.ScaleY:
                            if (LinkConfig.ClassType != ClassType.P3D)
                            {
                              SetObjectScaleY(db, tr, ent, extValueString, symbolName);
                            }
                            break;
                          case AcProperty.ScaleZ:
                            if (LinkConfig.ClassType != ClassType.P3D)
                            {
                              SetObjectScaleZ(db, tr, ent, extValueString, symbolName);
                            }
                            break;
                          case AcProperty.HyperlinkUrl:
                            string hyperLinkDescription = null;
                            // The description comes from the first HyperlinkText mapping. It stays
                            // null when no such mapping exists or when its column is missing from
                            // the row.
                            foreach (MappedAcadPropertyInfo mappedAcadProp2 in mappedAcadProperties)
                            {
                              if (mappedAcadProp2.AcProperty == AcProperty.HyperlinkText)
                              {
                                object extValue2 = null;
                                if (matchingRow == null || !matchingRow.Table.Columns.Contains(mappedAcadProp2.ExternalColumn))
                                {
                                  break;
                                }

                                extValue2 = matchingRow[mappedAcadProp2.ExternalColumn];

                                hyperLinkDescription = extValue2 != null ? Utils.ExternalValueToString(extValue2) : null;
                                break;
                              }
                            }

                            SetObjectHyperlinkUrl(db, tr, ent, extValueString, hyperLinkDescription);
                            break;

                          case AcProperty.Transparency:
                            SetObjectTransparency(db, tr, ent, extValueString);
                            break;

                          default:
                            throw new ArgumentOutOfRangeException();
                        }
                      }
                    }
                  }

                  // Disposing the transaction without this commit discards the property's changes,
                  // and an exception on any entity skips the commit.
                  tr.Commit();
                }
                catch (Exception ex)
                {
                  // Logged at debug level only; the next mapped property is then processed.
                  Log.Debug("[UpdateAcadProperties] - ex", ex);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }
    
    /// <summary>
    /// Assigns a P&amp;ID line style by name to line segments and refreshes their display. Other
    /// entities and empty names are left alone, and an unknown style keeps the current style and
    /// logs a warning.
    /// </summary>
    private void SetObjectSlineType(
      Database db,
      Transaction tr,
      Entity ent,
      string sStyleName,
      string symbolName)
    {
      if (!string.IsNullOrEmpty(sStyleName))
      {
        var objId = ent as Autodesk.ProcessPower.PnIDObjects.LineSegment;
        if (objId != null)
        {
          var currStyleId = objId.StyleID;

          ObjectId styleId = PnIDStyleUtils.GetStyleIdFromName(sStyleName, false);

          if (!styleId.IsValid || styleId.IsNull)
          {
            Log.Warn(string.Format("[SetObjectSlineType] - style '{0}' not found in the project, keeping the existing style of {1}", sStyleName, objId.Handle));
            return;
          }

          objId.StyleID = styleId;
          // Called after StyleID changes, to redraw the segment from its new style.
          Autodesk.ProcessPower.PnIDObjects.LineSegment.RefreshSline(objId.ObjectId);
        }
      }
    }

    /// <summary>
    /// Accepts an AutoCAD color index from 0 to 256 given as text, where 0 and 256 are ByBlock and
    /// ByLayer; both Color and ColorIndex are assigned. Otherwise it falls back to the symbol
    /// style's color when a symbol name is known. Example: "7" gives index 7, while "300" or "red"
    /// fall back.
    /// </summary>
    private void SetObjectColor(Database db, Entity ent, string value, string symbolName)
    {
      try
      {
        bool done = false;
        int intValue;

        if (!string.IsNullOrEmpty(value) && int.TryParse(value, out intValue) && intValue >= 0 && intValue <= 256)
        {
          ent.Color = AcadUtils.ColorIndexToColor((short)intValue);
          ent.ColorIndex = intValue;
          done = true;
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }
        
        var symbolColorIndex = GetSymbolColorIndex(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolColorIndex.HasValue)
        {
          return;
        }

        ent.Color = AcadUtils.ColorIndexToColor(symbolColorIndex.Value);
        ent.ColorIndex = symbolColorIndex.Value;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Same parsing and fallback as SetObjectColor, but writes the layer record, so the color
    /// changes for every entity on that layer.
    /// </summary>
    private void SetObjectLayerColor(Database db, Transaction tr, Entity ent, string value, int rowId, string symbolName)
    {
      try
      {
        ObjectId layerId = ent.LayerId;
        if (!layerId.IsValid)
        {
          return;
        }

        LayerTableRecord layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;
        if (layer == null)
        {
          return;
        }

        bool done = false;
        int intValue;

        if (!string.IsNullOrEmpty(value) && int.TryParse(value, out intValue) && intValue >= 0 && intValue <= 256)
        {
          layer.Color = AcadUtils.ColorIndexToColor((short)intValue);
          done = true;
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        var symbolColorIndex = GetSymbolColorIndex(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolColorIndex.HasValue)
        {
          return;
        }

        layer.Color = AcadUtils.ColorIndexToColor(symbolColorIndex.Value);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Parses the value through AcadUtils.ColorRgbToColor. An unreadable value is reported on the
    /// command line and then handled like an empty one, using the symbol style's indexed color when
    /// available.
    /// </summary>
    private void SetObjectColorRgb(Database db, Entity ent, string value, string symbolName)
    {
      try
      {
        bool done = false;

        if (!string.IsNullOrEmpty(value))
        {
          var color = AcadUtils.ColorRgbToColor(value);

          if (color != null)
          {
            ent.Color = color;
            done = true;
          }
          else
          {
            EditorHelper.WriteMessage("Error: cannot create RGB color from '" + value + "'");
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        var symbolColorIndex = GetSymbolColorIndex(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolColorIndex.HasValue)
        {
          return;
        }

        ent.Color = AcadUtils.ColorIndexToColor(symbolColorIndex.Value);
        ent.ColorIndex = symbolColorIndex.Value;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// RGB variant of SetObjectLayerColor. It writes the layer record and uses the same fallback.
    /// </summary>
    private void SetObjectLayerColorRgb(Database db, Transaction tr, Entity ent, string value, int rowId, string symbolName)
    {
      try
      {
        ObjectId layerId = ent.LayerId;

        if (!layerId.IsValid)
        {
          return;
        }

        LayerTableRecord layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;

        if (layer == null)
        {
          return;
        }

        bool done = false;

        if (!string.IsNullOrEmpty(value))
        {
          var color = AcadUtils.ColorRgbToColor(value);

          if (color != null)
          {
            layer.Color = color;
            done = true;
          }
          else
          {
            EditorHelper.WriteMessage("Error: cannot create RGB color from '" + value + "'");
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        var symbolColorIndex = GetSymbolColorIndex(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolColorIndex.HasValue)
        {
          return;
        }

        layer.Color = AcadUtils.ColorIndexToColor(symbolColorIndex.Value);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }
    
    /// <summary>
    /// Moves the entity to the named layer, expanding a formatted name from the object's properties
    /// first. A name that expands to null or empty, or a layer id that is not valid, falls back to
    /// the symbol style's layer. Example: "L-[Pump.Tag]" with Tag "P.101" becomes "L-P_101",
    /// because GenerateLayerName replaces the dot.
    /// </summary>
    private void SetObjectLayer(Database db, Transaction tr, Entity ent, string layerName, int rowId, string symbolName)
    {
      try
      {
        bool done = false;

        if (!string.IsNullOrEmpty(layerName))
        {
          if (IsValueFormatted(layerName))
          {
            string layerNameGenerated = GenerateLayerName(_dlm, rowId, layerName);

            if (!string.IsNullOrEmpty(layerNameGenerated))
            {
              ObjectId layerId = DatabaseUtils.GetLayerId(db, tr, layerNameGenerated, true);

              if (layerId.IsValid)
              {
                ent.LayerId = layerId;
                done = true;
              }
            }
          }
          else
          {
            ObjectId layerId = DatabaseUtils.GetLayerId(db, tr, layerName, true);

            if (layerId.IsValid)
            {
              ent.LayerId = layerId;
              done = true;
            }
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        var symbolLayerName = GetSymbolLayerName(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (string.IsNullOrEmpty(symbolLayerName))
        {
          return;
        }

        ObjectId objId = DatabaseUtils.GetLayerId(db, tr, symbolLayerName, true);
        if (objId.IsValid)
        {
          ent.LayerId = objId;
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Resolves the linetype in up to four steps, stopping at the first that gives a valid id: the
    /// drawing, a copy from the project symbol style database, the symbol style's own linetype, and
    /// finally acad.lin. The copy and acad.lin steps catch their own exceptions and report them on
    /// the command line. Other exceptions propagate to the caller's per-property catch.
    /// </summary>
    private void SetObjectLinetype(Database db, Transaction tr, Entity ent, string lineTypeName, string symbolName)
    {
      bool done = false;
      ObjectId lTypeId = ObjectId.Null;

      if (!string.IsNullOrEmpty(lineTypeName))
      {
        lTypeId = DatabaseUtils.GetLineTypeId(db, tr, lineTypeName);
        if (lTypeId.IsValid)
        {
          ent.LinetypeId = lTypeId;
          done = true;
        }
        else
        {
          // The linetype is read from the symbol style database in a separate transaction, which
          // is committed before cloning into the drawing.
          ObjectId lTypeIdSource;
          var dbLSS = _prjPartMng.ProjSymbolStyleDb;

          using (Transaction tr1 = dbLSS.TransactionManager.StartTransaction())
          {
            lTypeIdSource = DatabaseUtils.GetLineTypeId(dbLSS, tr1, lineTypeName);
            tr1.Commit();
          }

          bool status = false;

          try
          {
            if (lTypeIdSource.IsValid)
            {
              ObjectIdCollection lTypeIds = new ObjectIdCollection { lTypeIdSource };
              IdMapping iMap = new IdMapping();

              db.WblockCloneObjects(lTypeIds, db.LinetypeTableId, iMap, DuplicateRecordCloning.Ignore, false);

              status = true;
            }
          }
          catch (Exception ex)
          {
            EditorHelper.WriteMessage(_linkConfig.Name, "Failed to copy line type '" + lineTypeName + "' from projSymbolStyle.dwg to current drawing: '" + ex.Message + "'");
          }

          if (status)
          {
            lTypeId = DatabaseUtils.GetLineTypeId(db, tr, lineTypeName);
            if (lTypeId.IsValid)
            {
              ent.LinetypeId = lTypeId;
              done = true;
            }
          }
        }
      }

      // A linetype set from the external value ends here, without consulting the symbol style.
      if (done)
      {
        return;
      }

      if (!string.IsNullOrEmpty(symbolName))
      {
        var symbolLineType = GetSymbolLineType(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (string.IsNullOrEmpty(symbolLineType))
        {
          return;
        }

        lTypeId = DatabaseUtils.GetLineTypeId(db, tr, symbolLineType);
        if (lTypeId.IsValid)
        {
          ent.LinetypeId = lTypeId;
        }
      }

      // Reached when neither the external name nor the symbol style gave a valid id. The external
      // name is then loaded from the standard acad.lin file.
      if (!lTypeId.IsValid)
      {
        try
        {
          db.LoadLineTypeFile(lineTypeName, @"acad.lin");
          lTypeId = DatabaseUtils.GetLineTypeId(db, tr, lineTypeName);
          if (lTypeId.IsValid)
          {
            ent.LinetypeId = lTypeId;
            done = true;
          }
        }
        catch (Exception ex)
        {
          EditorHelper.WriteMessage(_linkConfig.Name, "Failed to load line type '" + lineTypeName + "' from acad.lin to current drawing: '" + ex.Message + "'");
        }
      }
    }

    /// <summary>
    /// Layer-record version of SetObjectLinetype with the same four-step lookup, so the change
    /// applies to every entity on the layer. Only the copy and acad.lin steps are wrapped in
    /// try/catch.
    /// </summary>
    private void SetObjectLayerLinetype(Database db, Transaction tr, Entity ent, string lineTypeName, int rowId, string symbolName)
    {
      ObjectId layerId = ent.LayerId;
      if (!layerId.IsValid)
      {
        return;
      }

      LayerTableRecord layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;

      if (layer == null)
      {
        return;
      }

      ObjectId lTypeId = ObjectId.Null;
      bool done = false;

      if (!string.IsNullOrEmpty(lineTypeName))
      {
        lTypeId = DatabaseUtils.GetLineTypeId(db, tr, lineTypeName);

        if (lTypeId.IsValid)
        {
          layer.LinetypeObjectId = lTypeId;
          done = true;
        }
        else
        {
          ObjectId lTypeIdSource;
          var dbLSS = _prjPartMng.ProjSymbolStyleDb;

          using (Transaction tr1 = dbLSS.TransactionManager.StartTransaction())
          {
            lTypeIdSource = DatabaseUtils.GetLineTypeId(dbLSS, tr1, lineTypeName);
            tr1.Commit();
          }

          bool status = false;

          try
          {
            if (lTypeIdSource.IsValid)
            {
              ObjectIdCollection lTypeIds = new ObjectIdCollection { lTypeIdSource };
              IdMapping iMap = new IdMapping();

              db.WblockCloneObjects(lTypeIds, db.LinetypeTableId, iMap, DuplicateRecordCloning.Ignore, false);

              status = true;
            }
          }
          catch (Exception ex)
          {
            EditorHelper.WriteMessage(_linkConfig.Name, "Failed to copy line type '" + lineTypeName + "' from projSymbolStyle.dwg to current drawing: '" + ex.Message + "'");
          }

          if (status)
          {
            lTypeId = DatabaseUtils.GetLineTypeId(db, tr, lineTypeName);
            if (lTypeId.IsValid)
            {
              layer.LinetypeObjectId = lTypeId;
              done = true;
            }
          }
        }
      }

      if (done)
      {
        return;
      }

      if (!string.IsNullOrEmpty(symbolName))
      {
        var symbolLineType = GetSymbolLineType(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (string.IsNullOrEmpty(symbolLineType))
        {
          return;
        }

        lTypeId = DatabaseUtils.GetLineTypeId(db, tr, symbolLineType);

        if (lTypeId.IsValid)
        {
          layer.LinetypeObjectId = lTypeId;
        }
      }

      if (!lTypeId.IsValid)
      {
        try
        {
          db.LoadLineTypeFile(lineTypeName, @"acad.lin");
          lTypeId = DatabaseUtils.GetLineTypeId(db, tr, lineTypeName);
          if (lTypeId.IsValid)
          {
            layer.LinetypeObjectId = lTypeId;
          }
        }
        catch (Exception ex)
        {
          EditorHelper.WriteMessage(_linkConfig.Name, "Failed to load line type '" + lineTypeName + "' from acad.lin to current drawing: '" + ex.Message + "'");
        }
      }
    }

    /// <summary>
    /// Parses a line weight number with a comma or dot decimal and English culture, then maps it
    /// through AcadUtils.DoubleToLineWeight. When the number is unusable, it falls back to the
    /// symbol style's weight. Example: "0,25" becomes 0.25 before mapping.
    /// </summary>
    private void SetObjectLineWeight(Database db, Transaction tr, Entity ent, string strValue, string symbolName)
    {
      try
      {
        bool done = false;
        double lineWeightValue;

        if (!string.IsNullOrEmpty(strValue) && double.TryParse(strValue.Replace(',', '.'),
          NumberStyles.Any, new CultureInfo("en"), out lineWeightValue))
        {
          LineWeight? lineWeight = AcadUtils.DoubleToLineWeight(lineWeightValue);
          if (lineWeight.HasValue)
          {
            ent.LineWeight = lineWeight.Value;
            done = true;
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        var symbolLineWeight = GetSymbolLineWeight(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolLineWeight.HasValue)
        {
          return;
        }

        ent.LineWeight = symbolLineWeight.Value;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Same parsing and fallback as SetObjectLineWeight, applied to the layer record the entity is
    /// on.
    /// </summary>
    private void SetObjectLayerLineWeight(Database db, Transaction tr, Entity ent, string strValue, int rowId, string symbolName)
    {
      try
      {
        ObjectId layerId = ent.LayerId;
        if (!layerId.IsValid)
        {
          return;
        }

        LayerTableRecord layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;
        if (layer == null)
        {
          return;
        }

        bool done = false;
        double lineWeightValue;

        if (!string.IsNullOrEmpty(strValue) && double.TryParse(strValue.Replace(',', '.'),
          NumberStyles.Any, new CultureInfo("en"), out lineWeightValue))
        {
          LineWeight? lineWeight = AcadUtils.DoubleToLineWeight(lineWeightValue);

          if (lineWeight.HasValue)
          {
            layer.LineWeight = lineWeight.Value;
            done = true;
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        var symbolLineWeight = GetSymbolLineWeight(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolLineWeight.HasValue)
        {
          return;
        }

        layer.LineWeight = symbolLineWeight.Value;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Sets the X scale of a block reference or P&amp;ID asset and keeps Y and Z. A positive parsed
    /// value sets done even when the entity is neither type, so no fallback follows. Zero, negative
    /// or unparsable values fall back to the symbol style's single scale factor.
    /// </summary>
    private void SetObjectScaleX(Database db, Transaction tr, Entity ent, string strValue, string symbolName)
    {
      try
      {
        bool done = false;
        double scaleXValue;

        if (!string.IsNullOrEmpty(strValue) && double.TryParse(strValue.Replace(',', '.'),
          NumberStyles.Any, new CultureInfo("en"), out scaleXValue))
        {
          if (scaleXValue > 0)
          {
            BlockReference blkRefEnt = ent as BlockReference;
            
            if (blkRefEnt != null)
            {
              blkRefEnt.ScaleFactors = new Scale3d(scaleXValue, blkRefEnt.ScaleFactors.Y, blkRefEnt.ScaleFactors.Z);
            }
            else
            {
              Autodesk.ProcessPower.PnIDObjects.Asset assetEnt = ent as Autodesk.ProcessPower.PnIDObjects.Asset;
              if (assetEnt != null)
              {
                assetEnt.ScaleFactors = new Scale3d(scaleXValue, assetEnt.ScaleFactors.Y, assetEnt.ScaleFactors.Z);
              }
            }
            
            done = true;
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        double? symbolScaleX = GetSymbolScaleFactor(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolScaleX.HasValue)
        {
          return;
        }

        BlockReference blkRef = ent as BlockReference;

        if (blkRef != null)
        {
          blkRef.ScaleFactors = new Scale3d(symbolScaleX.Value, blkRef.ScaleFactors.Y, blkRef.ScaleFactors.Z);
        }
        else
        {
          Autodesk.ProcessPower.PnIDObjects.Asset assetEnt = ent as Autodesk.ProcessPower.PnIDObjects.Asset;
          if (assetEnt != null)
          {
            assetEnt.ScaleFactors = new Scale3d(symbolScaleX.Value, assetEnt.ScaleFactors.Y, assetEnt.ScaleFactors.Z);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Y-scale counterpart of SetObjectScaleX with the same rules; X and Z are kept.
    /// </summary>
    private void SetObjectScaleY(Database db, Transaction tr, Entity ent, string strValue, string symbolName)
    {
      try
      {
        bool done = false;
        double scaleYValue;

        if (!string.IsNullOrEmpty(strValue) && double.TryParse(strValue.Replace(',', '.'),
          NumberStyles.Any, new CultureInfo("en"), out scaleYValue))
        {
          if (scaleYValue > 0)
          {
            BlockReference blkRefEnt = ent as BlockReference;

            if (blkRefEnt != null)
            {
              blkRefEnt.ScaleFactors = new Scale3d(blkRefEnt.ScaleFactors.X, scaleYValue, blkRefEnt.ScaleFactors.Z);
            }
            else
            {
              Autodesk.ProcessPower.PnIDObjects.Asset assetEnt = ent as Autodesk.ProcessPower.PnIDObjects.Asset;
              if (assetEnt != null)
              {
                assetEnt.ScaleFactors = new Scale3d(assetEnt.ScaleFactors.X, scaleYValue, assetEnt.ScaleFactors.Z);
              }
            }

            done = true;
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        double? symbolScaleY = GetSymbolScaleFactor(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolScaleY.HasValue)
        {
          return;
        }

        BlockReference blkRef = ent as BlockReference;

        if (blkRef != null)
        {
          blkRef.ScaleFactors = new Scale3d(blkRef.ScaleFactors.X, symbolScaleY.Value, blkRef.ScaleFactors.Z);
        }
        else
        {
          Autodesk.ProcessPower.PnIDObjects.Asset assetEnt = ent as Autodesk.ProcessPower.PnIDObjects.Asset;
          if (assetEnt != null)
          {
            assetEnt.ScaleFactors = new Scale3d(assetEnt.ScaleFactors.X, symbolScaleY.Value, assetEnt.ScaleFactors.Z);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Z-scale counterpart of SetObjectScaleX with the same rules; X and Y are kept.
    /// </summary>
    private void SetObjectScaleZ(Database db, Transaction tr, Entity ent, string strValue, string symbolName)
    {
      try
      {
        bool done = false;
        double scaleZValue;

        if (!string.IsNullOrEmpty(strValue) && double.TryParse(strValue.Replace(',', '.'),
          NumberStyles.Any, new CultureInfo("en"), out scaleZValue))
        {
          if (scaleZValue > 0)
          {
            BlockReference blkRefEnt = ent as BlockReference;

            if (blkRefEnt != null)
            {
              blkRefEnt.ScaleFactors = new Scale3d(blkRefEnt.ScaleFactors.X, blkRefEnt.ScaleFactors.Y, scaleZValue);
            }
            else
            {
              Autodesk.ProcessPower.PnIDObjects.Asset assetEnt = ent as Autodesk.ProcessPower.PnIDObjects.Asset;
              if (assetEnt != null)
              {
                assetEnt.ScaleFactors = new Scale3d(assetEnt.ScaleFactors.X, assetEnt.ScaleFactors.Y, scaleZValue);
              }
            }

            done = true;
          }
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        double? symbolScaleZ = GetSymbolScaleFactor(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolScaleZ.HasValue)
        {
          return;
        }

        BlockReference blkRef = ent as BlockReference;

        if (blkRef != null)
        {
          blkRef.ScaleFactors = new Scale3d(blkRef.ScaleFactors.X, blkRef.ScaleFactors.Y, symbolScaleZ.Value);
        }
        else
        {
          Autodesk.ProcessPower.PnIDObjects.Asset assetEnt = ent as Autodesk.ProcessPower.PnIDObjects.Asset;
          if (assetEnt != null)
          {
            assetEnt.ScaleFactors = new Scale3d(assetEnt.ScaleFactors.X, assetEnt.ScaleFactors.Y, symbolScaleZ.Value);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Replaces all hyperlinks with at most one. Existing entries are removed first, so an empty
    /// URL leaves the entity without hyperlinks. The description may be null.
    /// </summary>
    private static void SetObjectHyperlinkUrl(Database db, Transaction tr, Entity ent, string strValue, string hyperLinkDescription)
    {
      try
      {
        // Removing index 0 repeatedly empties the collection whatever its size.
        while (ent.Hyperlinks.Count > 0)
        {
          ent.Hyperlinks.RemoveAt(0);
        }

        if (string.IsNullOrEmpty(strValue))
        {
          return;
        }

        HyperLink hyperLink = new HyperLink() { Name = strValue, Description = hyperLinkDescription };
        ent.Hyperlinks.Add(hyperLink);
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Accepts a whole percentage from 0 to 90. Anything else, including empty text or values from
    /// 91 to 100, resets the entity to ByLayer transparency.
    /// </summary>
    private static void SetObjectTransparency(Database db, Transaction tr, Entity ent, string strValue)
    {
      try
      {
        bool done = false;
        byte value;

        if (!string.IsNullOrEmpty(strValue) && byte.TryParse(strValue.Replace(',', '.'), NumberStyles.Any, new CultureInfo("en"), out value))
        {
          // Example: 30 gives (255 × 70) / 100 = 17850 / 100 = 178.
          if (value <= 90)
          {
            // convert autocad transparency % value to alphaChannel
            // 100% transparency = alphaChannel 0
            // 0% transparency = alphaChannel 255
            // the formula to make the conversion is very simple : ( 255 x (100 - x) ) / 100
            // which is approximatively the same as the integer math used below
            byte alphaChannelValue = (byte)((255 * (100 - value)) / 100);
            ent.Transparency = new Transparency(alphaChannelValue);
            done = true;
          }
        }

        if (!done)
        {
          ent.Transparency = new Transparency(TransparencyMethod.ByLayer); // default
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Layer version of SetObjectTransparency, with the same 0 to 90 range and conversion. ByLayer
    /// is written to the layer record when the value is not usable.
    /// </summary>
    private static void SetObjectLayerTransparency(Database db, Transaction tr, Entity ent, string strValue, int rowId)
    {
      try
      {
        ObjectId layerId = ent.LayerId;
        if (!layerId.IsValid)
        {
          return;
        }

        LayerTableRecord layer = tr.GetObject(layerId, OpenMode.ForWrite) as LayerTableRecord;
        if (layer == null)
        {
          return;
        }

        bool done = false;
        byte value;

        if (!string.IsNullOrEmpty(strValue) && byte.TryParse(strValue.Replace(',', '.'), NumberStyles.Any, new CultureInfo("en"), out value))
        {
          if (value <= 90)
          {
            // convert autocad transparency % value to alphaChannel
            // 100% transparency = alphaChannel 0
            // 0% transparency = alphaChannel 255
            // the formula to make the conversion is very simple : ( 255 x (100 - x) ) / 100
            // which is approximatively the same as the integer math used below
            byte alphaChannelValue = (byte)((255 * (100 - value)) / 100);
            layer.Transparency = new Transparency(alphaChannelValue);
            done = true;
          }
        }

        if (done)
        {
          return;
        }

        layer.Transparency = new Transparency(TransparencyMethod.ByLayer); // default
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Any parsed number becomes the entity's linetype scale, without a range check. Otherwise the
    /// symbol style's scale is used when known.
    /// </summary>
    private void SetObjectLineTypeScale(Database db, Transaction tr, Entity ent, string strValue, string symbolName)
    {
      try
      {
        bool done = false;
        double lineTypeScaleValue;

        if (!string.IsNullOrEmpty(strValue) && double.TryParse(strValue.Replace(',', '.'),
          NumberStyles.Any, new CultureInfo("en"), out lineTypeScaleValue))
        {
          ent.LinetypeScale = lineTypeScaleValue;
          done = true;
        }

        if (done || string.IsNullOrEmpty(symbolName))
        {
          return;
        }

        double? symbolLineTypeScale = GetSymbolLineTypeScale(_prjPartMng.ProjSymbolStyleDb, symbolName);

        if (!symbolLineTypeScale.HasValue)
        {
          return;
        }

        ent.LinetypeScale = symbolLineTypeScale.Value;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// True when the active document reports a running command name. No active document counts as
    /// no command.
    /// </summary>
    private static bool IsCommandInProgress()
    {
      Document doc = Application.DocumentManager.MdiActiveDocument;

      return doc != null && !string.IsNullOrEmpty(doc.CommandInProgress);
    }

    /// <summary>
    /// Expands each [Class.Property] token in formattedLayerName with the value from the object
    /// itself or, failing that, from objects up to two relationships away. Text outside brackets is
    /// copied as is. Returns null when a token is malformed, names a missing property or finds no
    /// value. Characters not allowed in layer names, plus the dot, become underscores. Example:
    /// "L-[Pump.Tag]" with Tag "P-101" gives "L-P-101".
    /// </summary>
    private static string GenerateLayerName(DataLinksManager dlm, int rowId, string formattedLayerName)
    {
      PnPDatabase pnpDb = dlm.GetPnPDatabase();

      StringBuilder result = new StringBuilder();

      StringBuilder classTextReference = null;
      string strResult;

      foreach (char ch in formattedLayerName)
      {
        if (ch == '[')
        {
          if (classTextReference != null)
          {
            // we're already gathering characters for something else - invalid value, return null result
            return null;
          }

          classTextReference = new StringBuilder();
        }
        else if (ch == ']')
        {
          if (classTextReference != null)
          {
            // classTextReference end reached :
            // examine what we could get on the class text reference we've gathered, and put it on the result
            string classTextRef = classTextReference.ToString();

            if (classTextRef.Contains("."))
            {
              var parts = classTextRef.Split('.');

              if (parts.Length == 2)
              {
                string className = parts[0];
                string propName = parts[1];

                // A token naming a class that is not in the database is dropped without failing
                // the whole name. Example: "A[Nope.X]B" gives "AB".
                if (pnpDb.Tables.Contains(className))
                {
                  PnPTable connClassTable = pnpDb.Tables[className];

                  if (connClassTable.AllColumns.Contains(propName))
                  {
                    bool propValueFound = false;

                    string connObjPropValue;

                    // search for the related property from the current object
                    GetObjectProperty(dlm, rowId, className, propName, out connObjPropValue);

                    if (string.IsNullOrEmpty(connObjPropValue))
                    {
                      // search for the related property in related objects
                      GetRelatedObjectProperty(dlm, rowId, className, propName, true, out connObjPropValue);
                    }

                    if (!string.IsNullOrEmpty(connObjPropValue))
                    {
                      result.Append(connObjPropValue);
                      propValueFound = true;
                    }

                    if (propValueFound == false)
                    {
                      return null;
                    }
                  }
                  else
                  {
                    return null;
                  }
                }
              }
              else
              {
                return null;
              }
            }
            else
            {
              return null;
            }
          }

          // Also reached for a stray ']' outside any token, which is dropped from the result. An
          // unclosed '[' drops everything after it.
          classTextReference = null;
        }
        else
        {
          if (classTextReference != null)
          {
            classTextReference.Append(ch);
          }
          else
          {
            result.Append(ch);
          }
        }
      }

      strResult = result.ToString();

      // remove any invalid layer character
      if (!string.IsNullOrEmpty(strResult))
      {
        // Applied after expansion, so characters that come from property values are replaced too.
        var invalidLayerChars = new List<char> { '\\', '/', ':', '*', '?', '\"', '<', '>', '|', '.' };

        foreach (char invalidChar in invalidLayerChars)
        {
          strResult = strResult.Replace(invalidChar, '_');
        }
      }
      return strResult;
    }

    /// <summary>
    /// Adds to result the related rows whose class is className or derives from it, without
    /// duplicates. With exploreSecondaryRelationships, it also checks the neighbours of each
    /// neighbour, one level further. That second pass can add the starting row itself when it is of
    /// the class.
    /// </summary>
    private static void GetRelatedObjectsOfType(DataLinksManager dlm, int rowId, string className, bool exploreSecondaryRelationships, ref List<int> result)
    {
      PnPDatabase pnpDb = dlm.GetPnPDatabase();

      var rowIds = new List<int>();

      var relationships = pnpDb.SelectRowRelationships(rowId);

      foreach (var relationship in relationships)
      {
        // Each relationship is a pair of row ids; the end that is not rowId is the related row.
        rowIds.Add((relationship[0] == rowId) ? relationship[1] : relationship[0]);
      }

      foreach (var relRowId in rowIds)
      {
        var classname = dlm.GetObjectClassname(relRowId);

        if (pnpDb.Tables[classname].IsKindOf(className))
        {
          if (result.Contains(relRowId) == false)
          {
            result.Add(relRowId);
          }
        }
      }

      if (exploreSecondaryRelationships)
      {
        foreach (var relRowId in rowIds)
        {
          GetRelatedObjectsOfType(dlm, relRowId, className, false, ref result);
        }
      }
    }

    /// <summary>
    /// Returns the property from the first directly related row of class className that yields
    /// values. Failing that, it searches each neighbour's own direct relations once. The value can
    /// be empty when the related row has the property unset, and the search still stops there.
    /// </summary>
    private static bool GetRelatedObjectProperty(DataLinksManager dlm, int rowId, string className, string propertyName, bool exploreSecondaryRelationshipsIfNeeded, out string value)
    {
      value = null;

      PnPDatabase pnpDb = dlm.GetPnPDatabase();

      var rowIds = new List<int>();

      var relationships = pnpDb.SelectRowRelationships(rowId);

      foreach (var relationship in relationships)
      {
        rowIds.Add((relationship[0] == rowId) ? relationship[1] : relationship[0]);
      }

      // Search for the property in matching classnames
      if (pnpDb.Tables[className].AllColumns.Contains(propertyName))
      {
        foreach (var relRowId in rowIds)
        {
          var classname = dlm.GetObjectClassname(relRowId);

          if (pnpDb.Tables[classname].IsKindOf(className))
          {
            var relPropertyNames = new StringCollection { propertyName };
            var relPropertyValues = dlm.GetProperties(relRowId, relPropertyNames,true);

            if (relPropertyValues != null && relPropertyValues.Count > 0)
            {
              value = relPropertyValues[0];
              return true;
            }
          }
        }
      }

      if (exploreSecondaryRelationshipsIfNeeded)
      {
        foreach (var relRowId in rowIds)
        {
          var result = GetRelatedObjectProperty(dlm, relRowId, className, propertyName, false, out value);

          if (result)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Reads the property only when the row itself is of class className or a subclass, and only if
    /// that class declares the property.
    /// </summary>
    private static bool GetObjectProperty(DataLinksManager dlm, int rowId, string className, string propertyName, out string value)
    {
      value = null;

      PnPDatabase pnpDb = dlm.GetPnPDatabase();

      if (pnpDb.Tables[className].AllColumns.Contains(propertyName))
      {
        var classname = dlm.GetObjectClassname(rowId);

        if (pnpDb.Tables[classname].IsKindOf(className))
        {
          var relPropertyNames = new StringCollection { propertyName };
          var relPropertyValues = dlm.GetProperties(rowId, relPropertyNames,true);

          if (relPropertyValues != null && relPropertyValues.Count > 0)
          {
            value = relPropertyValues[0];
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Looks up a P&amp;ID style by name in the styles dictionary of the given database and returns
    /// its color index. Returns null when the style is missing or any lookup throws. The symbol
    /// helpers below share this lookup.
    /// </summary>
    private static short? GetSymbolColorIndex(Database db, string symbolName)
    {
      try
      {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
          DBDictionary styles = StyleTagUtils.GetPIDStylesDictionary(db, tr);

          if (styles.Contains(symbolName))
          {
            Style style = tr.GetObject(styles.GetAt(symbolName), OpenMode.ForRead) as Style;

            if (style != null)
            {
              return style.Color.ColorIndex;
            }
          }

          tr.Commit();
        }
      }
      catch (Exception ex)
      {
        Log.Error("[GetSymbolColorIndex] - exception", ex);
      }

      return null;
    }

    /// <summary>
    /// Returns the name of the style's layer, or null under the same conditions as
    /// GetSymbolColorIndex.
    /// </summary>
    private static string GetSymbolLayerName(Database db, string symbolName)
    {
      try
      {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
          DBDictionary styles = StyleTagUtils.GetPIDStylesDictionary(db, tr);

          if (styles.Contains(symbolName))
          {
            Style style = tr.GetObject(styles.GetAt(symbolName), OpenMode.ForRead) as Style;

            if (style != null)
            {
              return DatabaseUtils.GetLayerName(db, tr, style.LayerId);
            }
          }

          tr.Commit();
        }
      }
      catch (Exception ex)
      {
        Log.Error("[GetSymbolColorIndex] - exception", ex);
      }

      return null;
    }

    /// <summary>
    /// Returns the name of the style's linetype, or null.
    /// </summary>
    private static string GetSymbolLineType(Database db, string symbolName)
    {
      try
      {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
          DBDictionary styles = StyleTagUtils.GetPIDStylesDictionary(db, tr);

          if (styles.Contains(symbolName))
          {
            Style style = tr.GetObject(styles.GetAt(symbolName), OpenMode.ForRead) as Style;

            if (style != null)
            {
              return DatabaseUtils.GetLineTypeName(db, tr, style.LinetypeId);
            }
          }

          tr.Commit();
        }
      }
      catch (Exception ex)
      {
        Log.Error("[GetSymbolLineType] - exception", ex);
      }

      return null;
    }

    /// <summary>
    /// Returns the style's line weight, or null.
    /// </summary>
    private static LineWeight? GetSymbolLineWeight(Database db, string symbolName)
    {
      try
      {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
          DBDictionary styles = StyleTagUtils.GetPIDStylesDictionary(db, tr);

          if (styles.Contains(symbolName))
          {
            Style style = tr.GetObject(styles.GetAt(symbolName), OpenMode.ForRead) as Style;

            if (style != null)
            {
              return style.LineWeight;
            }
          }

          tr.Commit();
        }
      }
      catch (Exception ex)
      {
        Log.Error("[GetSymbolLineWeight] - exception", ex);
      }

      return null;
    }

    /// <summary>
    /// Returns the style's linetype scale, or null.
    /// </summary>
    private static double? GetSymbolLineTypeScale(Database db, string symbolName)
    {
      try
      {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
          DBDictionary styles = StyleTagUtils.GetPIDStylesDictionary(db, tr);

          if (styles.Contains(symbolName))
          {
            Style style = tr.GetObject(styles.GetAt(symbolName), OpenMode.ForRead) as Style;

            if (style != null)
            {
              return style.LinetypeScale;
            }
          }

          tr.Commit();
        }
      }
      catch (Exception ex)
      {
        Log.Error("[GetSymbolLineTypeScale] - exception", ex);
      }

      return null;
    }

    /// <summary>
    /// Only asset and annotation styles carry a scale factor; other style kinds give null. The
    /// scale setters use this one value for X, Y and Z.
    /// </summary>
    private static double? GetSymbolScaleFactor(Database db, string symbolName)
    {
      try
      {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
          DBDictionary styles = StyleTagUtils.GetPIDStylesDictionary(db, tr);

          if (styles.Contains(symbolName))
          {
            Style style = tr.GetObject(styles.GetAt(symbolName), OpenMode.ForRead) as Style;

            if (style != null)
            {
              AssetStyle assetStyle = style as AssetStyle;

              if (assetStyle != null)
              {
                return assetStyle.ScaleFactor;
              }

              AnnotationStyle annotationStyle = style as AnnotationStyle;

              if (annotationStyle != null)
              {
                return annotationStyle.ScaleFactor;
              }
            }
            else
            {
              Log.Debug("GetSymbolScaleFactor - style is null: " + symbolName);
            }
          }

          tr.Commit();
        }
      }
      catch (Exception ex)
      {
        Log.Error("[GetSymbolScaleFactor] - exception", ex);
      }

      return null;
    }

    /// <summary>
    /// Only checks that both bracket characters occur somewhere. Their order and pairing are
    /// checked later by the parsers. Example: "]x[" counts as formatted.
    /// </summary>
    private static bool IsValueFormatted(string strVal)
    {
      return !string.IsNullOrEmpty(strVal) && strVal.Contains("[") && strVal.Contains("]");
    }



    /// <summary>
    /// Returns the document for a drawing id, opening the file when the drawing is not loaded, and
    /// activates it on request. Returns null when neither lookup nor file open yields a document.
    /// </summary>
    private static Document OpenDrawing(
      Project project, 
      int dwgId, 
      string dwgFile, 
      bool activateDocument)
    {
      Document doc = null;

      DataLinksManager dlm = project.DataLinksManager;

      bool doOpen = true;

      try
      {
        // Succeeds for a drawing the data links manager already holds, in which case its document
        // is reused.
        Database db = dlm.GetDrawing(dwgId);
        doOpen = false;
        doc = Application.DocumentManager.GetDocument(db);
      }
      catch (DLException ex)
      {
        // doOpen is already true whenever GetDrawing throws a DLException, so the file is opened
        // for any error code. Other exception types propagate.
        if (ex.ErrorCode == DLStatus.UnknownDrawing)
        {
          doOpen = true;
        }
      }

      if (doOpen && File.Exists(dwgFile))
      {
        doc = Application.DocumentManager.Open(dwgFile, false);
      }

      // activate the document if requested
      if (activateDocument && doc != null && !doc.IsActive)
      {
        if (Application.DocumentManager.MdiActiveDocument != doc)
        {
          Application.DocumentManager.MdiActiveDocument = doc;
        }
      }

      return doc;
    }



    /// <summary>
    /// Puts the link into an error state when its class table, or a class column it uses, is
    /// removed: a message is shown, _status.Error is set and CleanUp detaches everything. Other
    /// schema changes are ignored.
    /// </summary>
    private void OnPnPDb_SchemaChanged(object sender, PnPSchemaChangedEventArgs e)
    {
      // check if our table is being removed
      if (e.DatabaseAction == PnPDatabaseAction.RemoveTable)
      {
        if (e.Table == _pnpTable)
        {
          string msg = string.Format(PlantToolsResources.ClassMissing, this.GetClassDisplayName(_pnpTable));

          EditorHelper.WriteMessage(_linkConfig.Name, msg);

          _status.Error = new PLException(msg);

          CleanUp();
        }
      }

      // check if a column we depend on is being removed
      if (e.TableAction != PnPTableAction.RemoveColumn)
      {
        return;
      }

      if (e.Table != _pnpTable || e.Column == null)
      {
        return;
      }

      // UsedClassColumns decides which removed columns matter. Removing an unrelated column keeps
      // the link running.
      if (!this.UsedClassColumns.Contains(e.Column.Name))
      {
        return;
      }

      string msg2 = string.Format(PlantToolsResources.ClassPropertyMissing, e.Column.Name, this.GetClassDisplayName(_pnpTable));

      EditorHelper.WriteMessage(_linkConfig.Name, msg2);

      _status.Error = new PLException(msg2);

      CleanUp();
    }

    /// <summary>
    /// Only raises the placement flag. Command and column events clear it later.
    /// </summary>
    private void OnTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
    {
      _newobjectplacing = true;
    }

    /// <summary>
    /// Reacts to edits of linked class properties. Changes are ignored while disposed, while the
    /// link writes internally, for unlinked columns, for placeholder values, for empty-to-empty
    /// changes and during an erase. During a command, the row id is queued for
    /// OnDocument_CommandEnded; otherwise the linked-properties-changed notification is raised at
    /// once.
    /// </summary>
    private void OnTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
    {
      // If the row state is not Added, we are in a modification case
      // If the row state is Added, it maybe the continuing of an object placing or the user redoing an insert after having undone it.
      if (e.Row.RowState.ToString() != "Added")
      {
        if (_newobjectplacing)
        {
          _newobjectplacing = false;
        }
      }

      if (IsDisposed)
      {
        return;
      }

      if (_updatingInternal)
      {
        return;
      }

      if (!_externalDataSelector.IsClassColumnLinked(e.Column.Name))
      {
        return;
      }

      try
      {
        // Workaround; exchange property value from .NET wrapper "~" is a placeholder for an unloaded reference.

        if (e.CurrentValue.Equals("~") || e.ProposedValue.Equals("~"))
        {
          return;
        }

        // Example: a column going from "" to "" carries no change and is skipped.
        if (e.CurrentValue.ToString().Equals(string.Empty) && e.ProposedValue.ToString().Equals(string.Empty))
        {
          return;
        }

        if (_eraseCommandExecuting)
        {
          return;
        }

        _changingProperty = true;

        // Updates during a running command are deferred. A row changed several times in one
        // command is queued once.
        if (IsCommandInProgress())
        {
          if (!_objectsToUpdate.Contains(e.Row.RowId))
          {
            _objectsToUpdate.Add(e.Row.RowId);
          }
        }
        else
        {
          // isP3D is derived from the class type here, while queued rows are raised with false.
          bool isP3D = (_linkConfig.ClassType == ClassType.P3D);

          // Update objects
          RaiseObjectLinkedPropertiesValueChanged(e.Row.RowId, isP3D);
        }
      }
      catch (Exception ex)
      {
        // The message is shown, but the exception is neither logged nor rethrown.
        string msg = string.Format(PlantToolsResources.FailedToUpdateMappedValues, ex.Message);

        EditorHelper.WriteMessage(_linkConfig.Name, msg);
      }
      finally
      {
        _changingProperty = false;
      }
            
    }

    /// <summary>
    /// Handles documents opened after construction. It subscribes their command events, then
    /// applies the OnDrawingOpen mappings to the rows of the link class found in the new document.
    /// The two stages have separate catches, so a subscription failure still lets the update run.
    /// </summary>
    private void OnDocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
    {
      if (IsDisposed)
      {
        return;
      }

      if (!DoesDocumentBelongToCurrentProject(e.Document))
      {
        return;
      }

      // register for CommandWillStart event
      try
      {
        e.Document.CommandWillStart += OnDocument_CommandWillStart;
        e.Document.CommandEnded += OnDocument_CommandEnded;
        e.Document.CommandCancelled += OnDocument_CommandEnded;
        e.Document.CommandFailed += OnDocument_CommandEnded;
      }
      catch (Exception ex)
      {
        Log.Error("[OnDocumentManager_DocumentCreated]: " + _linkConfig.Name, ex);
        string message = string.Format(PlantToolsResources.UpdateOnDrawingSaveErrorDetail, ex.Message);

        EditorHelper.WriteMessage(_linkConfig.Name, message);
      }

      // update object for the new document created
      try
      {
        PnPRowIdArray rows;

        if (_pnpTable.Name == "SignalLineGroup")
        {
          rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetSignalLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(e.Document.Database)));
        }
        else if (_pnpTable.Name == "PipeLineGroup")
        {
          rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetPipeLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(e.Document.Database)));
        }
        else if (_pnpTable.IsKindOf("P3dLineGroup")) // PipeGroup
        {
          rows = DataLinksManagerUtils.IdListToRowIdArray(DataLinksManagerUtils.GetP3DLineGroupsInDrawing(_dlm, _dlm.GetDrawingId(e.Document.Database)));
        }
        else
        {
          rows = _dlm.SelectAcPpRowIds(e.Document.Database, _pnpTable.Name);
        }

        // UpdateInternal reloads external data, so each opened project drawing with matching rows
        // triggers a reload.
        if (rows != null && rows.Count > 0)
        {
          this.UpdateInternal(rows, GetMappedAcadPropertiesWithSyncMode(SyncMode.OnDrawingOpen), true);
        }
      }
      catch (Exception ex)
      {
        Log.Error("[OnDocumentManager_DocumentCreated]: " + _linkConfig.Name, ex);
        string message = string.Format(PlantToolsResources.UpdateOnDrawingOpenErrorDetail, ex.Message);

        EditorHelper.WriteMessage(_linkConfig.Name, message);
      }
    }

    /// <summary>
    /// Commands other than EXECUTETOOL and PASTECLIP end the placement phase when they start.
    /// Command names are matched by substring.
    /// </summary>
    private void OnDocument_CommandWillStart(object sender, CommandEventArgs e)
    {
      if (!e.GlobalCommandName.Contains("EXECUTETOOL") && !e.GlobalCommandName.Contains("PASTECLIP"))
      {
        _newobjectplacing = false;
      }

      if (e.GlobalCommandName.Contains("ERASE"))
      {
        _eraseCommandExecuting = true;
      }
    }

    /// <summary>
    /// Shared by ended, cancelled and failed commands. Clears the placement flag, clears the erase
    /// flag for ERASE commands, then drains the queue oldest first. Example: changes to rows 12, 15
    /// and 12 during one command queue [12, 15], which are raised in that order.
    /// </summary>
    private void OnDocument_CommandEnded(object sender, CommandEventArgs e)
    {
      if (IsDisposed)
      {
        return;
      }

      _newobjectplacing = false;

      if (e.GlobalCommandName.Contains("ERASE"))
      {
        _eraseCommandExecuting = false;
      }

      try
      {
        // Each id is removed before it is raised, so an exception does not repeat it. The outer
        // catch then ends the drain and leaves any remaining ids for the next command end.
        while (_objectsToUpdate.Count > 0)
        {
          int rowId = _objectsToUpdate[0];
          _objectsToUpdate.RemoveAt(0);
          try
          {
            _changingProperty = true;

            // ** Update objects
            RaiseObjectLinkedPropertiesValueChanged(rowId, false);
          }
          finally
          {
            _changingProperty = false;
          }
        }
      }
      catch (Exception ex)
      {
        Log.Debug("[OnDocument_CommandEnded] - ex", ex);
      }
    }

    /// <summary>
    /// Keeps formatted layer names current. When a monitored property of a related class changes,
    /// it finds objects of the link class within two relationships of the changed row and
    /// re-applies only the layer mapping, without reloading external data.
    /// </summary>
    private void OnRelatedTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
    {
      try
      {
        PnPTable table = sender as PnPTable;
        if (table == null || !_monitoredClasses.ContainsKey(table))
        {
          return;
        }

        if (!_monitoredClasses[table].Contains(e.Column.Name))
        {
          return;
        }

        // Workaround; exchange property value from .NET wrapper "~" is a placeholder for an unloaded reference.

        if (e.CurrentValue.Equals("~") || e.ProposedValue.Equals("~"))
        {
          return;
        }

        if (e.CurrentValue.ToString().Equals("") && e.ProposedValue.ToString().Equals(""))
        {
          return;
        }

        // A DBNull proposed value is ignored here as well, unlike in OnTable_ColumnChanged.
        if (e.ProposedValue == DBNull.Value || _eraseCommandExecuting)
        {
          return;
        }

        // Find all object of class 'ClassName'
        List<int> rowIds = new List<int>();

        GetRelatedObjectsOfType(_dlm, e.Row.RowId, _linkConfig.ClassName, true, ref rowIds);

        if (rowIds.Count == 0)
        {
          return;
        }

        // _mappedLayer is set whenever a table is monitored, because monitoring only comes from
        // the Layer mapping.
        List<MappedAcadPropertyInfo> mappedAcadProperties = new List<MappedAcadPropertyInfo> { _mappedLayer };

        this.UpdateInternal(rowIds, mappedAcadProperties, false);
      }
      catch (Exception ex)
      {
        Log.Error("[OnRelatedTable_ColumnChanged] - ex", ex);
      }
    }
  } // end of class
} // end of namespace
