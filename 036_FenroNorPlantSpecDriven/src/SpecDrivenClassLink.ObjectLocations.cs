/*
 * Works out how P&ID objects and 3D piping objects are linked and gathers the project's helper
 * lookups and catalog-data writes. The P&ID side finds 3D rows by searching configured 3D tables
 * for the P&ID object's formatted PnPID. The 3D side reads that stored PnPID back and parses it.
 * Each linked pair found is passed to InconsistencyChecker to pick the reported ObjectLocation.
 * Catalog data reaches a P&ID object through AssignPartRow, which copies mapped columns from a
 * catalog row. Spec names are checked once and the result is cached in _validatedSpecs, so a spec
 * is warned about at most once per instance.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using log4net;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
  internal partial class SpecDrivenClassLink : FenroNor.PlantSpecDrivenCommon.ISpecLink, FenroNor.PlantSpecDrivenCommon.IBaseLink, IDisposable
  {
    /// <summary>
    /// Classifies a P&amp;ID object as only in P&amp;ID, in both P&amp;ID and 3D, or Inconsistent,
    /// and returns the linked 3D row ids and any inconsistencies found along the way. Both out
    /// values stay null when nothing applies.
    /// </summary>
    public ObjectLocation GetPIDObjectLocation(
      FenroNor.ElriTor.PlantObjectId pidObjId,
      out List<int> p3dRowIds,
      out List<InconsistencyData> inconsistencies)
    {
      p3dRowIds = null;
      inconsistencies = null;
      ObjectLocation pidObjectLocation = ObjectLocation.None;
      try
      {
        // Pipe line groups and pipe lines may legitimately map to several 3D rows, so these two
        // flags exempt them from the multiple-link rule below.
        bool isPipeLineGroup = this.PidProjectPartMng.IsObjectOfType(pidObjId, "PipeLineGroup");
        bool isPipeLine = this.PidProjectPartMng.IsObjectOfType(pidObjId, "PipeLines");
        p3dRowIds = this.GetCorrespondingP3DObjects(pidObjId);
        // Any other object linked to more than one 3D row is reported as one
        // MultipleLinked3DObject inconsistency, and the per-row checks are skipped. The first
        // linked row supplies the 3D tag and class shown in it.
        if (!isPipeLineGroup && !isPipeLine && p3dRowIds != null && p3dRowIds.Count > 1)
        {
          FenroNor.ElriTor.PlantObjectId id = new FenroNor.ElriTor.PlantObjectId(p3dRowIds[0], FenroNor.ElriTor.PlantObjectType.Placed);
          string pidTag = this.PidProjectPartMng.GetObjectPropertyAsString(pidObjId, "Tag");
          string pidClassName = this.PidProjectPartMng.GetObjectClassname(pidObjId);
          string p3dTag = this.PipingProjectPartMng.GetObjectPropertyAsString(id, "Tag");
          string p3dClassName = this.PipingProjectPartMng.GetObjectClassname(id);
          InconsistencyData inconsistencyData = new InconsistencyData(pidObjId, pidClassName, id, p3dClassName, pidTag, p3dTag, null, InconsistencyReason.MultipleLinked3DObject, InconsistencyUpdateType.PIDToP3DCopy);
          if (inconsistencies == null)
            inconsistencies = new List<InconsistencyData>();
          inconsistencies.Add(inconsistencyData);
          pidObjectLocation = ObjectLocation.Inconsistent;
        }
        else if (p3dRowIds != null && p3dRowIds.Count > 0)
        {
          // Each linked row is checked on its own, so an object linked to three rows can collect
          // up to three inconsistency entries.
          foreach (int p3dRowId in p3dRowIds)
          {
            FenroNor.ElriTor.PlantObjectId plantObjectId = this.GetNewP3dPlantObjectId(p3dRowId, FenroNor.ElriTor.PlantObjectType.Placed);
            InconsistencyData inconsistencyData = new InconsistencyChecker(this, pidObjId, plantObjectId).Check();
            if (inconsistencyData != null)
            {
              if (inconsistencies == null)
                inconsistencies = new List<InconsistencyData>();
              inconsistencies.Add(inconsistencyData);
            }
          }
          // The result is Inconsistent as soon as at least one row check reported a difference.
          pidObjectLocation = inconsistencies == null ? ObjectLocation.ObjectInPIDAndP3D : ObjectLocation.Inconsistent;
        }
        else
          pidObjectLocation = ObjectLocation.ObjectInPID;
        return pidObjectLocation;
      }
      catch (Exception ex)
      {
        // Errors are logged, not thrown. The caller gets whatever location was set before the
        // failure, which is None if it failed early, and p3dRowIds may already be filled.
        FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error(ex.Message, ex);
        return pidObjectLocation;
      }
    }

    /// <summary>
    /// Convenience overload that drops the inconsistency list.
    /// </summary>
    public ObjectLocation GetPIDObjectLocation(
      FenroNor.ElriTor.PlantObjectId pidObjId,
      out List<int> p3dRowIds)
    {
      p3dRowIds = null;
      List<InconsistencyData> inconsistencies;
      return this.GetPIDObjectLocation(pidObjId, out p3dRowIds, out inconsistencies);
    }

    /// <summary>
    /// Classifies a 3D object from its stored PnPID. If that PnPID parses to a valid P&amp;ID
    /// object, the pair is checked for inconsistencies; otherwise the object counts as 3D-only.
    /// Unlike the P&amp;ID variant, errors are rethrown after logging.
    /// </summary>
    public ObjectLocation GetP3DObjectLocation(
      FenroNor.ElriTor.PlantObjectId p3dObjId,
      out FenroNor.ElriTor.PlantObjectId pidObjId,
      out InconsistencyData inconsistencyData)
    {
      pidObjId = FenroNor.ElriTor.PlantObjectId.Null;
      inconsistencyData = null;
      ObjectLocation p3dObjectLocation = ObjectLocation.None;
      try
      {
        pidObjId = this.GetCorrespondingPIDObject(p3dObjId);
        if (pidObjId.IsValid)
        {
          inconsistencyData = new InconsistencyChecker(this, pidObjId, p3dObjId).Check();
          p3dObjectLocation = inconsistencyData == null ? ObjectLocation.ObjectInPIDAndP3D : ObjectLocation.Inconsistent;
        }
        else
          p3dObjectLocation = ObjectLocation.ObjectInP3D;
        return p3dObjectLocation;
      }
      catch (Exception ex)
      {
        FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error(ex.Message, ex);
        throw;
      }
    }

    /// <summary>
    /// Overload that drops the inconsistency details. It adds the 3D object id to the log line
    /// before rethrowing.
    /// </summary>
    public ObjectLocation GetP3DObjectLocation(
      FenroNor.ElriTor.PlantObjectId p3dObjId,
      out FenroNor.ElriTor.PlantObjectId pidObjId)
    {
      pidObjId = FenroNor.ElriTor.PlantObjectId.Null;
      try
      {
        InconsistencyData inconsistencyData;
        return this.GetP3DObjectLocation(p3dObjId, out pidObjId, out inconsistencyData);
      }
      catch (Exception ex)
      {
        FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error($"<{p3dObjId}>: {ex.Message}", ex);
        throw;
      }
    }

    /// <summary>
    /// Reads the configured PnPID property from the 3D row and parses it into a P&amp;ID object id.
    /// It returns PlantObjectId.Null when the property is empty or any error occurs.
    /// </summary>
    public FenroNor.ElriTor.PlantObjectId GetCorrespondingPIDObject(
      FenroNor.ElriTor.PlantObjectId p3dObjId)
    {
      FenroNor.ElriTor.PlantObjectId correspondingPidObject = FenroNor.ElriTor.PlantObjectId.Null;
      try
      {
        PnPRow pnPid;
        string objectProperty = this.PipingDataLinksMng.GetObjectProperty((int) p3dObjId.RowId, this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, out pnPid);
        if (!string.IsNullOrEmpty(objectProperty))
          correspondingPidObject = this.ParsePnPID(objectProperty);
        return correspondingPidObject;
      }
      catch (Exception ex)
      {
        FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error($"<{p3dObjId}>: {ex.Message}", ex);
        correspondingPidObject = FenroNor.ElriTor.PlantObjectId.Null;
        return correspondingPidObject;
      }
    }

    /// <summary>
    /// Finds the 3D rows whose configured PnPID column holds exactly the formatted PnPID of the
    /// given P&amp;ID object, or of its inline assets when includeLineObjects is set. It returns an
    /// empty list when no PnPID property is configured.
    /// </summary>
    public List<int> GetCorrespondingP3DObjects(
      FenroNor.ElriTor.PlantObjectId pidObjId,
      bool includeLineObjects = false)
    {
      List<int> p3dRowIds = new List<int>();
      if (string.IsNullOrEmpty(this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
        return p3dRowIds;
      DataLinksManager pipingDataLinksMng = this.PipingDataLinksMng;
      PnPDatabase osPnPdb = pipingDataLinksMng.GetPnPDatabase();
      List<string> p3dTableNames = new List<string>();
      bool isPipingGroup;
      // A pipe line group is searched only in P3dLineGroup. Other objects are searched in
      // EngineeringItems, and line objects also in P3dConnector.
      if (this.PidProjectPartMng.IsObjectOfType(pidObjId, "PipeLineGroup"))
      {
        p3dTableNames.Add("P3dLineGroup");
        isPipingGroup = true;
      }
      else
      {
        p3dTableNames.Add("EngineeringItems");
        if (this.PidProjectPartMng.IsObjectOfType(pidObjId, "Lines"))
          p3dTableNames.Add("P3dConnector");
        isPipingGroup = false;
      }
      List<FenroNor.ElriTor.PlantObjectId> plantObjectIdList = new List<FenroNor.ElriTor.PlantObjectId>()
      {
        pidObjId
      };
      // seenRowIds starts with the object's own row so it is never added twice. Assets reported by
      // more than one of the inline, start and end queries are examined once. Only assets of type
      // InLineAssets are added to the search.
      if (includeLineObjects)
      {
        List<List<int>> assetRowIdLists = new List<List<int>>();
        assetRowIdLists.Add(this.PidProjectPartMng.GetInLineAssets(pidObjId));
        assetRowIdLists.Add(this.PidProjectPartMng.GetLineStartAssets(pidObjId));
        assetRowIdLists.Add(this.PidProjectPartMng.GetLineEndAssets(pidObjId));
        List<int> seenRowIds = new List<int>() { (int) pidObjId.RowId };
        foreach (List<int> assetRowIds in assetRowIdLists)
        {
          foreach (int rowID in assetRowIds)
          {
            if (!seenRowIds.Contains(rowID))
            {
              FenroNor.ElriTor.PlantObjectId plantObjectId = this.PidDataLinksMng.RowIdToPlantObjectId(rowID);
              if (this.PidProjectPartMng.IsObjectOfType(plantObjectId, "InLineAssets"))
                plantObjectIdList.Add(plantObjectId);
              seenRowIds.Add(rowID);
            }
          }
        }
      }
      foreach (string tableName in p3dTableNames)
      {
        // A table missing from the piping database, or lacking the PnPID column, is skipped rather
        // than treated as an error.
        if (osPnPdb.Tables.Contains(tableName))
        {
          PnPTable table = osPnPdb.Tables[tableName];
          if (table.AllColumns.Contains(this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
          {
            foreach (FenroNor.ElriTor.PlantObjectId searchObjId in plantObjectIdList)
            {
              string pnPid = PSDUtils.FormatPnPID(searchObjId, this.PidProjectPartMng);
              // Single quotes in the PnPID are doubled so the value stays inside the quoted filter
              // literal; for example, a'b becomes a''b.
              string filter = string.Format("{0}='{1}'", this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, pnPid?.Replace("'", "''"));
              PnPRow[] pnProwArray = table.Select(filter);
              if (pnProwArray != null && pnProwArray.Length != 0)
              {
                foreach (PnPRow pnProw in pnProwArray)
                {
                  string storedPnPid = pnProw[this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty]?.ToString();
                  // Each row is compared again with an exact string comparison. Only rows whose
                  // stored value equals the formatted PnPID are kept, even if Select returned
                  // others.
                  if (!string.IsNullOrEmpty(storedPnPid) && !(storedPnPid != pnPid))
                  {
                    // Line group rows must pass IsPLGValid. Other rows count only when the piping
                    // data links manager reports links for them.
                    if (isPipingGroup)
                    {
                      if (this.PipingProjectPartMng.IsPLGValid(pnProw.RowId))
                        p3dRowIds.Add(pnProw.RowId);
                    }
                    else if (pipingDataLinksMng.HasLinks(pnProw.RowId))
                      p3dRowIds.Add(pnProw.RowId);
                  }
                }
              }
            }
          }
        }
      }
      return p3dRowIds;
    }

    /// <summary>
    /// Clears the stored PnPID on the 3D row, which breaks the link that GetCorrespondingPIDObject
    /// reads.
    /// </summary>
    public void RemoveDeletedPnPIDFrom3DObject(FenroNor.ElriTor.PlantObjectId p3dObjId) => this.PipingDataLinksMng.SetObjectProperty((int) p3dObjId.RowId, this._specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, null);

    /// <summary>
    /// Collects distinct, non-blank NPO class names from all Autopipe NPO rules, in the order first
    /// seen. It returns an empty list when there are no rules.
    /// </summary>
    public List<string> GetNPOClassNames()
    {
      List<string> npoClassNames = new List<string>();
      List<AutopipeNPORule> autopipeNpoRules = this._specDrivenLinkConfig.NotPlacedObjectRulesSettings.AutopipeNPORules;
      if (autopipeNpoRules != null && autopipeNpoRules.Count > 0)
      {
        foreach (AutopipeNPORule autopipeNpoRule in autopipeNpoRules)
        {
          if (autopipeNpoRule.NGNPOList != null)
          {
            foreach (AutopipeNPORule.NGNPO ngnpo in autopipeNpoRule.NGNPOList)
            {
              if (!string.IsNullOrWhiteSpace(ngnpo.ClassName) && !npoClassNames.Contains(ngnpo.ClassName))
                npoClassNames.Add(ngnpo.ClassName);
            }
          }
        }
      }
      return npoClassNames;
    }

    /// <summary>
    /// An NPO object counts as orphaned when it has no owners, or when its only owner is a placed
    /// object of type Lines. Nothing is collected when the P&amp;ID database is unavailable.
    /// </summary>
    public List<FenroNor.ElriTor.PlantObjectId> CollectOrphanNPOs()
    {
      List<string> npoClassNames = this.GetNPOClassNames();
      List<FenroNor.ElriTor.PlantObjectId> orphanNpos = new List<FenroNor.ElriTor.PlantObjectId>();
      if (this.PidProjectPartMng.ACPDatabase != null)
      {
        foreach (string npoClassName in npoClassNames)
        {
          List<FenroNor.ElriTor.PlantObjectId> objectsOfClassType = this.PidProjectPartMng.ACPDatabase.GetObjectsOfClassType(npoClassName);
          if (objectsOfClassType != null && objectsOfClassType.Count > 0)
          {
            foreach (FenroNor.ElriTor.PlantObjectId plantObjectId in objectsOfClassType)
            {
              List<FenroNor.ElriTor.PlantObjectId> owners = this.PidProjectPartMng.ACPDatabase.GetOwners(plantObjectId);
              if (owners == null || owners.Count == 0)
                orphanNpos.Add(plantObjectId);
              else if (owners.Count == 1 && owners[0].IsPlaced && this.PidProjectPartMng.IsObjectOfType(owners[0], "Lines"))
                orphanNpos.Add(plantObjectId);
            }
          }
        }
      }
      return orphanNpos;
    }

    public void ClearDataCache() => this.CleanUpCatalogCache();

    /// <summary>
    /// Errors during cleanup are logged and swallowed. In that case Instance and _isDisposed keep
    /// their previous values, because the assignments come after CleanUp.
    /// </summary>
    public void Dispose()
    {
      try
      {
        this.CleanUp();
        Instance = null;
        this._isDisposed = true;
      }
      catch (Exception ex)
      {
        FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error("[Dispose] - error", ex);
      }
    }

    internal string FlangesClassName => this._specDrivenLinkConfig.OpposingFlangesSettings.FlangesClassName;

    /// <summary>
    /// Returns the configured branch symbol class names, or an empty list when the configuration or
    /// its list is missing or empty.
    /// </summary>
    internal List<string> BranchClassNames
    {
      get
      {
        List<string> list = new List<string>();
        if (this._specDrivenLinkConfig != null && this._specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses != null && this._specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses.Count > 0)
          list = this._specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses.Select<BranchClass, string>(o => o.ClassName).ToList<string>();
        return list;
      }
    }

    internal string DefaultFlangeSymbol => this._specDrivenLinkConfig.OpposingFlangesSettings.DefaultFlangeSymbol;

    internal PidProjectPartManager PidProjectPartMng => this._prjMng.PidProjectPartManager;

    internal PipingProjectPartManager PipingProjectPartMng => this._prjMng.PipingProjectPartManager;

    internal DataLinksManager PidDataLinksMng => this._prjMng.PidProjectPartManager.DataLinksManager;

    /// <summary>
    /// Null when the project has no piping part, so callers must check it before use.
    /// </summary>
    internal DataLinksManager PipingDataLinksMng => this._prjMng.PipingProjectPartManager == null ? null : this._prjMng.PipingProjectPartManager.DataLinksManager;

    internal PnPDatabase PnIdDb => this._prjMng.PidProjectPartManager.PnPDatabase;

    /// <summary>
    /// Throws PSDException when the part family class property is not configured, rather than
    /// returning an empty name.
    /// </summary>
    internal string PartFamilyClassProperty
    {
      get
      {
        if (string.IsNullOrEmpty(this.LinkConfig.AssignCatalogSettings.PartFamilyClassProperty))
          throw new PSDException(PlantToolsResources.Msg_PartFamilyClassPropertyNotSpecified);
        return this.LinkConfig.AssignCatalogSettings.PartFamilyClassProperty;
      }
    }

    /// <summary>
    /// Same rule as PartFamilyClassProperty: a missing setting throws PSDException.
    /// </summary>
    internal string PartFamilySpecProperty
    {
      get
      {
        if (string.IsNullOrEmpty(this.LinkConfig.AssignCatalogSettings.PartFamilySpecProperty))
          throw new PSDException(PlantToolsResources.Msg_PartFamilySpecPropertyNotSpecified);
        return this.LinkConfig.AssignCatalogSettings.PartFamilySpecProperty;
      }
    }

    internal bool AutoPipeEnabledProperty => this._specDrivenLinkConfig.OpposingFlangesSettings.AutoPipeEnabled;

    internal bool CatalogDataEnabledProperty => this._specDrivenLinkConfig.LinkedFieldsSettings.CatalogDataEnabled;

    internal string PidSymbolExternalProperty => this._specDrivenLinkConfig.OpposingFlangesSettings.PIDSymbolColumn;

    internal Tolerance Tolerance => this._tolerance;

    public static bool IsBranchSymbol
    {
      get => false;
      set => SpecDrivenClassLink._isBranchSymbol = value;
    }

    /// <summary>
    /// A linear search over MappedColumns, comparing class column names exactly.
    /// </summary>
    internal bool IsClassColumnMapped(string classColumn)
    {
      foreach (MappedColumnInfo mappedColumn in this._specDrivenLinkConfig.MappedColumns)
      {
        if (mappedColumn.ClassColumn == classColumn)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns true only when welding point classes are configured, the object has a class name,
    /// and it is of at least one of those classes.
    /// </summary>
    internal bool IsWeldingPoint(ObjectId objectId)
    {
      if (this._specDrivenLinkConfig.MiscellaneousSettings.WeldingPointClasses != null && this._specDrivenLinkConfig.MiscellaneousSettings.WeldingPointClasses.Count > 0 && !string.IsNullOrEmpty(this.PidDataLinksMng.TryGetObjectClassname(objectId)))
      {
        foreach (string weldingPointClass in this._specDrivenLinkConfig.MiscellaneousSettings.WeldingPointClasses)
        {
          if (this.PidDataLinksMng.IsObjectOfType(objectId, weldingPointClass))
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Row ids from every line go into one shared list through the ref parameter. Each id is then
    /// turned back into a drawing ObjectId. Invalid or erased entities are dropped, and Autopipe
    /// flanges are dropped too unless includeAutopipeFlanges is set.
    /// </summary>
    internal List<ObjectId> GetAssetsAndNozzlesOnLines(
      Transaction tr,
      List<ObjectId> lines,
      bool includeNozzles,
      bool includeAutopipeFlanges)
    {
      List<int> lineRowIds = new List<int>();
      foreach (ObjectId line in lines)
        lineRowIds.Add(this.PidDataLinksMng.ObjectIdToRowId(line));
      List<int> assetAndNozzleRowIds = new List<int>();
      foreach (int lineId in lineRowIds)
        this.PidProjectPartMng.GetLineAssetsAndNozzles(lineId, includeNozzles, ref assetAndNozzleRowIds, this._specDrivenLinkConfig);
      List<ObjectId> assetsAndNozzlesOnLines = new List<ObjectId>();
      foreach (int rowId in assetAndNozzleRowIds)
      {
        ObjectId objId = this.PidDataLinksMng.RowIdToObjectId(rowId);
        if (objId.IsValid && !objId.IsErased)
        {
          if (includeAutopipeFlanges)
            assetsAndNozzlesOnLines.Add(objId);
          else if (!this.IsAutopipeFlange(tr, objId))
            assetsAndNozzlesOnLines.Add(objId);
        }
      }
      return assetsAndNozzlesOnLines;
    }

    /// <summary>
    /// Single-line form of GetAssetsAndNozzlesOnLines with the same filtering of invalid, erased
    /// and Autopipe-flange entities.
    /// </summary>
    internal List<ObjectId> GetAssetsAndNozzlesOnLine(
      Transaction tr,
      ObjectId lineObjId,
      bool includeNozzles,
      bool includeAutopipeFlanges)
    {
      int lineId = this.PidDataLinksMng.ObjectIdToRowId(lineObjId);
      List<int> rowIds = new List<int>();
      this.PidProjectPartMng.GetLineAssetsAndNozzles(lineId, includeNozzles, ref rowIds, this._specDrivenLinkConfig);
      List<ObjectId> assetsAndNozzlesOnLine = new List<ObjectId>();
      foreach (int rowId in rowIds)
      {
        ObjectId objId = this.PidDataLinksMng.RowIdToObjectId(rowId);
        if (objId.IsValid && !objId.IsErased)
        {
          if (includeAutopipeFlanges)
            assetsAndNozzlesOnLine.Add(objId);
          else if (!this.IsAutopipeFlange(tr, objId))
            assetsAndNozzlesOnLine.Add(objId);
        }
      }
      return assetsAndNozzlesOnLine;
    }

    /// <summary>
    /// Entry point from a drawing entity. When catalog data is disabled, or the entity's class is
    /// not configured, it shows a dialog only for user-initiated calls and does nothing otherwise.
    /// In every other case it hands off to the PlantObjectId overload.
    /// </summary>
    internal void AssignCatalogData(
      ObjectId objId,
      bool isNewObject,
      bool isUserInitiated,
      bool autopipe)
    {
      if (!this._specDrivenLinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
      {
        if (isUserInitiated)
        {
          string mainInstruction = PlantToolsResources.Msg_CatalogDataNotEnabled_MainInstruction;
          string content0 = PlantToolsResources.Msg_CatalogDataNotEnabled_Content0;
          string content = string.Join("|", new List<string>()
          {
            content0
          });
          GenericDialog.ShowInfo(925, mainInstruction, content);
        }
      }
      else
      {
        string className = this._specDrivenLinkConfig.GetValidClassName(this.PidDataLinksMng, objId);
        if (string.IsNullOrEmpty(className))
        {
          if (isUserInitiated)
          {
            GenericDialog.ShowInfo(string.Format(PlantToolsResources.Msg_CatalogDataNotConfiguredForClass, className));
            string mainInstruction = PlantToolsResources.Msg_CatalogDataNotConfiguredForClass_MainInstruction;
            string classNameList = string.Empty;
            int count = this._specDrivenLinkConfig.ClassSelectedSettings.ClassNames.Count;
            // Joins configured class names into readable text. For ['A','B','C']: index 0 gives
            // 'A'; index 1 appends a comma, giving 'A', 'B'; index 2 is the last, so the Or
            // resource joins it, giving 'A', 'B' or 'C'.
            for (int index = 0; index < count; ++index)
            {
              if (index > 0)
                classNameList += index + 1 == count ? " " + PlantToolsResources.Msg_CatalogDataNotConfiguredForClass_Content0_Or + " " : ", ";
              classNameList = classNameList + "'" + this._specDrivenLinkConfig.ClassSelectedSettings.ClassNames[index] + "'";
            }
            string content0 = string.Format(PlantToolsResources.Msg_CatalogDataNotConfiguredForClass_Content0_Base, classNameList);
            string content = string.Join("|", new List<string>()
            {
              content0
            });
            GenericDialog.ShowInfo(927, mainInstruction, content);
          }
        }
        else
        {
          int rowId = this.PidDataLinksMng.ObjectIdToRowId(objId);
          this.AssignCatalogData(this.GetNewPlantObjectId(rowId, FenroNor.ElriTor.PlantObjectType.Placed), isNewObject, isUserInitiated, autopipe);
        }
      }
    }

    /// <summary>
    /// Finds the row through FindAcPpRowId and resolves the spec on the PlantObjectId overload.
    /// </summary>
    internal string GetSpecName(ObjectId objId, out bool hasSpecColumn)
    {
      int rowId = this.PidDataLinksMng.FindAcPpRowId(objId);
      return this.GetSpecName(this.GetNewPlantObjectId(rowId, FenroNor.ElriTor.PlantObjectType.Placed), out hasSpecColumn);
    }

    /// <summary>
    /// Returns the object's spec name only when the spec column exists, holds a non-blank value,
    /// and ValidateSpec accepts it; otherwise it returns null. hasSpecColumn tells callers whether
    /// null means no column at all.
    /// </summary>
    internal string GetSpecName(
      FenroNor.ElriTor.PlantObjectId plantObjectId,
      out bool hasSpecColumn)
    {
      hasSpecColumn = false;
      string specName = null;
      hasSpecColumn = this.PidProjectPartMng.HasProperty(plantObjectId, this._specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn);
      if (hasSpecColumn)
      {
        string propertyAsString = this.PidProjectPartMng.GetObjectPropertyAsString(plantObjectId, this._specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn);
        specName = string.IsNullOrWhiteSpace(propertyAsString) ? null : (this.ValidateSpec(propertyAsString) ? propertyAsString : null);
      }
      return specName;
    }

    /// <summary>
    /// A spec is valid when SpecManager has a repository for it that lists at least one part type.
    /// The answer is cached per name, including false answers and lookups that threw, so later
    /// calls skip the lookup and the warning.
    /// </summary>
    internal bool ValidateSpec(string specName)
    {
      bool warnUser = true;
      bool validateSpec = false;
      if (this._validatedSpecs.ContainsKey(specName))
      {
        validateSpec = this._validatedSpecs[specName];
      }
      else
      {
        try
        {
          SpecManager specManager = SpecManager.GetSpecManager();
          if (specManager.GetRepository(specName) != null)
          {
            string[] availablePartTypes = specManager.GetAvailablePartTypes(specName);
            if (availablePartTypes != null && availablePartTypes.Count<string>() > 0)
            {
              validateSpec = true;
              warnUser = false;
            }
          }
        }
        catch (Exception ex)
        {
          FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error("[" + specName + "]: " + ex.Message, ex);
        }
        if (warnUser)
        {
          int dialogResultStorageKey = 1171;
          // The dialog is suppressed when the user has set do-not-show-again for this storage key.
          // The command-line message and log warning are still written.
          if (!DoNotShowAgainFlagDialogResultStorage.GetDefinition(dialogResultStorageKey).DoNotShowAgainFlag)
          {
            GenericDialog.ShowWarning(dialogResultStorageKey, (System.Windows.Forms.IWin32Window) null, string.Format(PlantToolsResources.SpecNotValidMessage_Instruction, specName), PlantToolsResources.SpecNotValidMessage_Content, true);
          }
          // Writes the same instruction to the command line as plain text: the placeholder is
          // wrapped in double quotes and the bold and italic tags are removed, so a spec CS1
          // appears as "CS1".
          EditorHelper.WriteLine(string.Format(PlantToolsResources.SpecNotValidMessage_Instruction.Replace("{0}", "\"{0}\"").Replace("<b>", string.Empty).Replace("</b>", string.Empty).Replace("<i>", string.Empty).Replace("</i>", string.Empty), specName));
          FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Warn("Unable to load spec file <" + specName + ">");
        }
        this._validatedSpecs[specName] = validateSpec;
      }
      return validateSpec;
    }

    /// <summary>
    /// Copies catalog values into the P&amp;ID object's class table. A mapped column is used only
    /// when it exists both in the part row and in that table. It returns without writing when the
    /// object has no class table or nothing matched.
    /// </summary>
    internal void AssignPartRow(
      FenroNor.ElriTor.PlantObjectId plantObjectId,
      DataRowView partRow)
    {
      string objectClassname = this.PidProjectPartMng.GetObjectClassname(plantObjectId);
      if (string.IsNullOrWhiteSpace(objectClassname) || !this.PnIdDb.Tables.Contains(objectClassname))
        return;
      PnPTable table = this.PnIdDb.Tables[objectClassname];
      List<string> columnList = new List<string>();
      List<object> objList = new List<object>();
      foreach (MappedColumnInfo mappedColumn in this._specDrivenLinkConfig.MappedColumns)
      {
        if (partRow.Row.Table.Columns.Contains(mappedColumn.ExternalColumn) && table.AllColumns.Contains(mappedColumn.ClassColumn))
        {
          columnList.Add(mappedColumn.ClassColumn);
          object obj = partRow[mappedColumn.ExternalColumn];
          objList.Add(obj);
        }
      }
      // Port columns are looked up in the part row under the name built by AssemblePortColumnName.
      // Filter-only mappings and acquisition-driven class columns are left out so they are not
      // overwritten.
      foreach (PortColumnInfo mappedPortColumn in this._specDrivenLinkConfig.MappedPortColumns)
      {
        foreach (LinkedPortColumnInfo mappedColumn in mappedPortColumn.MappedColumns)
        {
          if (!mappedColumn.UseAsFilter)
          {
            string name = SpecDrivenLinkConfiguration.AssemblePortColumnName(mappedPortColumn.PortName, mappedColumn.ExternalColumn);
            if (partRow.Row.Table.Columns.Contains(name) && table.AllColumns.Contains(mappedColumn.ClassColumn) && !this.PidProjectPartMng.IsAcquisition(plantObjectId, mappedColumn.ClassColumn))
            {
              columnList.Add(mappedColumn.ClassColumn);
              object obj = partRow[name];
              objList.Add(obj);
            }
          }
        }
      }
      // columnList and objList grow together, so their entries pair by index when passed to
      // SetObjectProperties.
      if (columnList.Count <= 0 || objList.Count <= 0)
        return;
      try
      {
        // _currentlySettingObjectProperties marks which object is being written during the call,
        // and the finally block clears it even when the write fails.
        this._currentlySettingObjectProperties = plantObjectId;
        this.PidProjectPartMng.SetObjectProperties(plantObjectId, columnList.ToList(), objList.ToList());
      }
      catch (Exception ex)
      {
        FenroNor.PlantSpecDriven.SpecDrivenClassLink.Log.Error("[AssignPartRow] " + this._specDrivenLinkConfig.Name, ex);
        string exceptionMessage = ExceptionHelper.GetExceptionMessage(ex);
        // A failure is logged with the configuration name and rethrown as PSDException with a
        // localized message, keeping the original exception as the inner one.
        throw new PSDException(string.Format(PlantToolsResources.Msg_FailedToAssignCatalogData, exceptionMessage), ex);
      }
      finally
      {
        this._currentlySettingObjectProperties = FenroNor.ElriTor.PlantObjectId.Null;
      }
    }
  }
}
