/*
 * Links 3D piping parts that come with a placed pipe (reducers, single-branch fittings and other
 * extra parts) to their P&ID counterparts. Each link writes a formatted P&ID identifier into a
 * link property on the 3D row and then copies properties from the P&ID side.
 * LinkAdditionalObjects3d2d handles reducers and single-branch fittings: it finds the 2D reducer
 * among the line group's start or end assets, then links connector lines and their line groups.
 * LinkOtherAdditionalObjects3d2d matches the remaining parts either to a 2D reducer by size record
 * GUID or to unlinked assets of the P&ID line group by size record id, breaking ties by following
 * connected pipes. Size record ids are cached per pass in dictionaries keyed by row id, and
 * ConnectPIDAndP3DObjects is the shared write step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using log4net;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using DataLinksManager = Autodesk.ProcessPower.DataLinks.DataLinksManager;

namespace FenroNor.PlantSpecDriven
{
  internal partial class SpecDrivenClassLink : ISpecLink, IDisposable
  {
    /// <summary>
    /// Returns the 2D reducer found for the last reducer in the list, or Null if that lookup failed
    /// or no reducer was present; single-branch fittings are linked but never change the return
    /// value.
    /// </summary>
    private PlantObjectId LinkAdditionalObjects3d2d(List<int> additionalObjectRowIds
                                                  , PlantObjectId pipelineGroupPlantObjetId
                                                  , string pipeNominalDiameter3d)
    {
      PlantObjectId base2dObject = PlantObjectId.Null;
      // A null or empty list, a blank diameter or an invalid line group skips all work and returns
      // Null.
      if ((additionalObjectRowIds != null) && (additionalObjectRowIds.Count > 0)
        && (!string.IsNullOrWhiteSpace(pipeNominalDiameter3d)) && (pipelineGroupPlantObjetId.IsValid))
      {
        // The unit (metric or imperial) of the pipe's own diameter is used later to parse the P&ID
        // line group size, so that both diameters are compared in the same unit system.
        Units pipeNominalDiameter3d_Unit = NominalDiameter.FromDisplayString(null, pipeNominalDiameter3d).EUnits;
        PnPDatabase pidP2D = PidDataLinksMng.GetPnPDatabase();
        PnPDatabase pipingP3D = PipingDataLinksMng.GetPnPDatabase();
        // One list is shared by every single-branch fitting in this call and is passed to each
        // lookup, so results gathered for one fitting are still there for the next.
        List<int> allPidConnected3d = new List<int>();
        foreach (int additionalObject3dRowId in additionalObjectRowIds)
        {
          PlantObjectId base2dPlantObjectId = PlantObjectId.Null;
          // The 3D row's class name selects its table in the piping database; "Reducer" is tested
          // first, so a class that is both kinds is handled as a reducer.
          string tableName2d = PipingDataLinksMng.GetObjectClassname(additionalObject3dRowId);
          PnPTable pnPTable = pipingP3D.Tables[tableName2d];
          bool isReducerExtension2d = pnPTable.IsKindOf("Reducer");
          bool isThreadOletExtension2d = !isReducerExtension2d ? pnPTable.IsKindOf("SingleBranchFitting") : false;

          // Stays null for anything that is not a reducer, so the connector step at the end of the
          // loop does nothing for those parts.
          Dictionary<PlantObjectId, PlantObjectId> connectorsAtLine = null;

          if (isReducerExtension2d)
          {
            // The chained assignment also updates the method's return value, so each reducer
            // overwrites the previous result, even with Null.
            base2dPlantObjectId = base2dObject = Get2dReducerPlantObjectId(pipingP3D
                                                                         , additionalObject3dRowId
                                                                         , pipelineGroupPlantObjetId
                                                                         , pipeNominalDiameter3d_Unit
                                                                         , out connectorsAtLine);
          }
          else if (isThreadOletExtension2d)
          {
            base2dPlantObjectId = Get2dSingleBranchFittingPlantObjectId(pipingP3D
                                                                      , additionalObject3dRowId
                                                                      , pipelineGroupPlantObjetId
                                                                      , pipeNominalDiameter3d_Unit
                                                                      , allPidConnected3d);
          }

          // Parts of neither kind, or with no 2D match, get no link, but the connector step below
          // still runs.
          if (base2dPlantObjectId.IsValid)
          {
            ConnectPIDAndP3DObjects(base2dPlantObjectId, additionalObject3dRowId);
            TransferPropertiesFromPIDToP3D(base2dPlantObjectId, additionalObject3dRowId);
          }

          // Runs after the reducer itself is linked, so connector lines are processed once the
          // reducer already has its link.
          LinkAdditionalObjects3d2d_ConnectorsAtLine(connectorsAtLine);
        }
      }
      return base2dObject;
    }

    /// <summary>
    /// Keys are 3D connector objects and values are their 2D counterparts. Each pair is linked,
    /// then the 2D object's P&amp;ID line group is looked up; when GetPIDObjectLocation reports any
    /// location other than None, the matching 3D line group is linked to it as well. A null
    /// dictionary does nothing.
    /// </summary>
    private void LinkAdditionalObjects3d2d_ConnectorsAtLine(Dictionary<PlantObjectId, PlantObjectId> connectorsAtLine)
    {
      if (connectorsAtLine != null)
      {
        foreach (KeyValuePair<PlantObjectId, PlantObjectId> connecAtLine in connectorsAtLine)
        {
          // Each pair has its own try block, so a failure is logged and the remaining pairs are
          // still processed.
          try
          {
            PlantObjectId base2dPlantObjectId = connecAtLine.Value;
            PlantObjectId base3dPlantObjectId = connecAtLine.Key;

            ConnectPIDAndP3DObjects(base2dPlantObjectId, (int)base3dPlantObjectId.RowId);
            int pidLineGroupRowId = PidProjectPartMng.GetPipeLineGroupId((int)base2dPlantObjectId.RowId);
            PlantObjectId pidP2DLineGroup = PidDataLinksMng.RowIdToPlantObjectId(pidLineGroupRowId);
            List<int> allPidConnected;
            List<InconsistencyData> inconsistencyData;
            ObjectLocation res = GetPIDObjectLocation(pidP2DLineGroup, out allPidConnected, out inconsistencyData);
            if (res != ObjectLocation.None)
            {
              int lineGroupRowId = ProjectUtils.GetLineGroupRowId(base3dPlantObjectId);
              PlantObjectId lineGroupP3DPlantObject = PipingDataLinksMng.RowIdToPlantObjectId(lineGroupRowId);
              if ((pidP2DLineGroup.IsValid) && (lineGroupP3DPlantObject.IsValid))
              {
                ConnectPIDAndP3DObjects(pidP2DLineGroup, lineGroupRowId);
                TransferPropertiesFromPIDToP3D(pidP2DLineGroup, lineGroupRowId);
              }
            }
          }
          catch (Exception e)
          {
            Log.Error(e.Message, e);
          }
        }
      }
    }

    /// <summary>
    /// Needs the 3D row to exist and connection info for both port 1 and port 2; otherwise Null is
    /// returned and connectorsAtLine stays null. Exceptions are logged and rethrown to the caller.
    /// </summary>
    private PlantObjectId Get2dReducerPlantObjectId(PnPDatabase p3dDatabase, int reducer3dObjectId, PlantObjectId pipelineGroupPlantObjectId, Units requestedNominalUnit, out Dictionary<PlantObjectId, PlantObjectId> connectorsAtLine)
    {
      connectorsAtLine = null;
      PlantObjectId reducer2dPlantObjectId = PlantObjectId.Null;
      try
      {
        if (p3dDatabase.RowExists(reducer3dObjectId))
        {
          PartConnectionInfo connectionInfo = GetConnectedParts3d(reducer3dObjectId);
          // The line group size comes from the P&ID side as a display string and is parsed below
          // in the unit of the 3D pipe.
          string pipeNominalDiameter3d = PidProjectPartMng.GetObjectPropertyAsString(pipelineGroupPlantObjectId, "Size");
          if (connectionInfo != null)
          {

            if (connectionInfo.Base3dConnectionPartInfo.TryGetValue(1, out PortConnectionInfo base3dPortInfo))
            {
              int base3d_PartRowId = base3dPortInfo.PartRowId;
              NominalDiameter base3d_NominalDiameter = base3dPortInfo.NominalDiameter;
              PlantObjectId base3d_PartPlantObjectId = base3dPortInfo.PartPlantObjectId;

              if (connectionInfo.Base3dConnectionPartInfo.TryGetValue(2, out PortConnectionInfo base3dPortInfoOther2))
              {
                int base3d_PartRowIdOther2 = base3dPortInfoOther2.PartRowId;
                NominalDiameter base3d_NominalDiameterOther2 = base3dPortInfoOther2.NominalDiameter;
                PlantObjectId base3d_PartPlantObjectIdOther2 = base3dPortInfoOther2.PartPlantObjectId;

                NominalDiameter pipeNominalDiameter3d_NominalDiameter = FenroNor.PlantProjectConfig.Utilities.PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(pipeNominalDiameter3d, requestedNominalUnit);
                // Decides which end of the line to search. Example: line group size 2" equal to
                // the port 1 diameter of 2" gives isDiameter1 true, so the line's end assets are
                // searched first; a 3" port 1 would search the start assets first.
                bool isDiameter1 = pipeNominalDiameter3d_NominalDiameter.Equals(base3d_NominalDiameter);
                List<int> lineEndAssets;
                if (isDiameter1)
                {
                  lineEndAssets = PidProjectPartMng.GetLineEndAssets(pipelineGroupPlantObjectId);
                }
                else
                {
                  lineEndAssets = PidProjectPartMng.GetLineStartAssets(pipelineGroupPlantObjectId);
                }
                // Falls back to the other end when the preferred end has no assets, so a line
                // drawn in the opposite direction still finds its reducer.
                if ((lineEndAssets == null) || (lineEndAssets.Count == 0))
                {
                  if (isDiameter1)
                  {
                    lineEndAssets = PidProjectPartMng.GetLineStartAssets(pipelineGroupPlantObjectId);
                  }
                  else
                  {
                    lineEndAssets = PidProjectPartMng.GetLineEndAssets(pipelineGroupPlantObjectId);
                  }

                }
                if (lineEndAssets != null)
                {
                  // The loop does not stop at the first match, so when several end assets are
                  // reducers the last one in the list is chosen.
                  foreach (int linEndAsset in lineEndAssets)
                  {
                    PlantObjectId linEndAssetPlantObjectId = PidProjectPartMng.DataLinksManager.RowIdToPlantObjectId(linEndAsset);
                    if (PidProjectPartMng.IsReducer(linEndAssetPlantObjectId))
                    {
                      reducer2dPlantObjectId = linEndAssetPlantObjectId;
                    }
                  }

                }
                // Runs whenever both ports are known, even if no 2D reducer was found; isDiameter1
                // tells the connector search which side of the reducer the pipe is on.
                connectorsAtLine = Get2dReducerConnectorLines(p3dDatabase, reducer2dPlantObjectId, pipelineGroupPlantObjectId, connectionInfo, isDiameter1);

              }


            }
          }
        }

        return reducer2dPlantObjectId;
      }
      catch (Exception e)
      {
        Log.Error(e.Message, e);
        throw;
      }
    }

    public PlantObjectId PlantObjectId { get; private set; }

    /// <summary>
    /// Chooses between the two matching strategies: a valid 2D reducer base uses size-record
    /// matching against that reducer; otherwise the line group's assets are searched. With the
    /// default null diameter the line group search does nothing, because its overload requires a
    /// non-blank diameter.
    /// </summary>
    private void LinkOtherAdditionalObjects3d2d(Document document
                                              , PlantObjectId base2dObject
                                              , List<int> additionalPartRowIds
                                              , PlantObjectId pipelineGroupPlantObjetId
                                              , string pipeNominalDiameter3d = null)
    {
      if (additionalPartRowIds != null && additionalPartRowIds.Count > 0)
      {
        if (base2dObject.IsValid && PidProjectPartMng.IsReducer(base2dObject))
        {
          LinkOtherAdditionalObjects3d2d(document, base2dObject, additionalPartRowIds);
        }
        else if (pipelineGroupPlantObjetId.IsValid)
        {
          LinkOtherAdditionalObjects3d2d(document, new List<PlantObjectId>() { pipelineGroupPlantObjetId }, additionalPartRowIds, pipeNominalDiameter3d);
        }
      }
    }

    /// <summary>
    /// Matches parts around a 2D reducer by size record GUID. GetSizeRecordsFromParts gives the
    /// candidate 2D objects with their GUIDs and, through the out map, the row id used for each
    /// candidate.
    /// </summary>
    private void LinkOtherAdditionalObjects3d2d(Document document, PlantObjectId base2dObject
                                              , List<int> additionalPartRowIds)
    {
      if (base2dObject.IsValid && PidProjectPartMng.IsReducer(base2dObject))
      {
        if (additionalPartRowIds != null && additionalPartRowIds.Count > 0)
        {
          Dictionary<PlantObjectId, Guid> dicSizeRecordsFromParts = GetSizeRecordsFromParts(base2dObject, out var rowIdSizeRecordIdPidObject);

          foreach (int additionalPartRowId in additionalPartRowIds)
          {
            bool linked = false;
            PlantObjectId p3dPlantObject = PipingDataLinksMng.RowIdToPlantObjectId(additionalPartRowId);
            if (p3dPlantObject.IsValid)
            {
              // The 3D part's SizeRecordId is parsed as a Guid with no guard, so a missing or
              // malformed value throws here and ends the whole method.
              Guid sizeRecordIdGuid = new Guid(PipingProjectPartMng.GetObjectPropertyAsString(p3dPlantObject, "SizeRecordId"));
              if (dicSizeRecordsFromParts != null)
              {
                // Keeps only 2D candidates whose size record GUID equals the 3D part's.
                var partsDic = dicSizeRecordsFromParts
                  .Where(p => p.Value == sizeRecordIdGuid)
                  .ToDictionary(p => p.Key, p => p.Value);
                foreach (KeyValuePair<PlantObjectId, Guid> pair in partsDic)
                {
                  Guid objIdGuid = pair.Value;
                  // The test looks only at the 3D part: it must be a pipe run component and its
                  // P&ID link property must still be blank. When it passes, the first matching
                  // candidate is linked, placed and the loop stops.
                  if (PipingProjectPartMng.IsPipeRunComponent(p3dPlantObject)
                    && string.IsNullOrWhiteSpace(PipingDataLinksMng
                    .GetObjectProperty(additionalPartRowId, CheckP3dPidPnPidProperty(additionalPartRowId), out var pidP3dPIDPnPidPropertyPnPRow)))
                  {
                    ConnectPIDAndP3DObjects(pair.Key, additionalPartRowId);
                    TransferPropertiesFromPIDToP3D(pair.Key, additionalPartRowId);
                    ProcessPlacedPart(document, pair.Key, additionalPartRowId);

                    PlantObjectId p2dPlantObject = PidDataLinksMng.RowIdToPlantObjectId(rowIdSizeRecordIdPidObject[pair.Key]);
                    int p3dLineGroup = PipingProjectPartMng.GetPartPipeLineGroup(additionalPartRowId);

                    linked = true;
                    break;
                  }
                }
              }
            }
            // Logged for invalid 3D objects, for parts without a matching GUID and for parts that
            // are already linked or are not pipe run components.
            if (!linked)
            {
              Log.Warn($"Part {p3dPlantObject} could not get linked to 2D part.");
            }
          }
        }
      }
    }

    /// <summary>
    /// Needs a document, both lists and a non-blank diameter; otherwise nothing happens.
    /// </summary>
    private void LinkOtherAdditionalObjects3d2d(Document document
                                              , List<PlantObjectId> pipelineGroupPlantObjetIdCollection
                                              , List<int> additionalPartRowIds
                                              , string pipeNominalDiameter3d)
    {
      if (document != null && pipelineGroupPlantObjetIdCollection != null && additionalPartRowIds != null && !string.IsNullOrWhiteSpace(pipeNominalDiameter3d))
      {

        List<int> possible2dPidObjects_db = new List<int>();

        PnPDatabase pnPDatabase = PipingDataLinksMng.GetPnPDatabase();

        Units pipeNominalDiameter3d_Unit = NominalDiameter.FromDisplayString(null, pipeNominalDiameter3d).EUnits;

        foreach (PlantObjectId pipelineGroupPlantObjetId in pipelineGroupPlantObjetIdCollection)
        {
          int[] pidRelated = PidProjectPartMng.GetInLineAssets(pipelineGroupPlantObjetId).ToArray();

          // The candidate P&ID assets for a line group are its in-line, start and end assets;
          // Union removes duplicates, e.g. an asset that is both in-line and a line end appears
          // once.
          List<int> pidRelatedIds = new List<int>(pidRelated)
            .Union(PidProjectPartMng.GetLineStartAssets(pipelineGroupPlantObjetId))
            .Union(PidProjectPartMng.GetLineEndAssets(pipelineGroupPlantObjetId))
            .ToList();

          // Runs once per line group, each time with that group's assets. A 2D object linked in an
          // earlier pass is not offered again, because the candidate search drops 2D objects that
          // a 3D row already refers to.
          LinkOtherAdditionalObjects3d2d_Parts(document, pipelineGroupPlantObjetIdCollection, additionalPartRowIds, pipeNominalDiameter3d_Unit, pidRelatedIds);
        }


      }
    }

    /// <summary>
    /// For each 3D part, reads its part GUID, collects unlinked 2D candidates with the same size
    /// record id, and links one of them. One candidate is taken directly; several are passed to the
    /// tie-breaker. Errors are logged and rethrown.
    /// </summary>
    private void LinkOtherAdditionalObjects3d2d_Parts(Document document
                                                    , List<PlantObjectId> pipelineGroupPlantObjetIdCollection
                                                    , List<int> additionalPartRowIds
                                                    , Units pipeNominalDiameter3dUnit
                                                    , List<int> pidRelatedIds)
    {
      try
      {
        if (document != null && pipelineGroupPlantObjetIdCollection != null && additionalPartRowIds != null && pidRelatedIds != null)
        {
          // Row id to size record id caches for 2D and 3D objects. They are created fresh for each
          // call and shared with the tie-breaker so that no property or entity is read twice.
          Dictionary<int, string> rowIdSizeRecordIdPidObject = new Dictionary<int, string>();
          Dictionary<int, string> rowIdSizeRecordIdRelatedObject = new Dictionary<int, string>();

          foreach (int additionalObject3dRowId in additionalPartRowIds)
          {
            PlantObjectId newObject = PlantObjectId.Null;
            PlantObjectId additionalPlantObjectId = PipingProjectPartMng.DataLinksManager.RowIdToPlantObjectId(additionalObject3dRowId);
            string additionalSizeRecordId = LinkOtherAdditionalObjects3d2d_SizeRecordId3d(additionalPlantObjectId, rowIdSizeRecordIdRelatedObject, document);
            List<PlantObjectId> pidObjectPlObjIdList = LinkOtherAdditionalObjects3d2d_PartsLinked(additionalSizeRecordId, rowIdSizeRecordIdPidObject, pidRelatedIds);

            // A part with no candidate is left unlinked without any log entry.
            if (pidObjectPlObjIdList != null && pidObjectPlObjIdList.Count > 0)
            {
              if (pidObjectPlObjIdList.Count == 1)
              {
                newObject = pidObjectPlObjIdList[0];
              }
              else
              {
                newObject = LinkOtherAdditionalObjects3d2d_MultipleLinkPossibilities(
                  document
              , additionalObject3dRowId
              , pidObjectPlObjIdList
              , rowIdSizeRecordIdPidObject
              , rowIdSizeRecordIdRelatedObject, pidRelatedIds);
              }

              if (newObject.IsValid)
              {
                ConnectPIDAndP3DObjects(newObject, additionalObject3dRowId);
                TransferPropertiesFromPIDToP3D(newObject, additionalObject3dRowId);
                ProcessPlacedPart(document, newObject, additionalObject3dRowId);
              }
            }
          }
        }

      }
      catch (Exception e)
      {

        Log.Error(e.Message, e);
        throw;

      }

    }

    /// <summary>
    /// Resolves several candidates by looking at the 3D pipes connected to the part. For each pipe,
    /// the 2D objects with that pipe's size record id are found, and the P&amp;ID objects attached
    /// to them are checked. The first attached object that belongs to the line group's assets is
    /// chosen, so the result need not be one of possiblePidObjects.
    /// </summary>
    private PlantObjectId LinkOtherAdditionalObjects3d2d_MultipleLinkPossibilities(Document document
                                                                                 , int additionalObject3dRowId
                                                                                 , List<PlantObjectId> possiblePidObjects
                                                                                 , Dictionary<int, string> p2dRowIdSizeRecordId2d
                                                                                 , Dictionary<int, string> p3dRowIdSizeRecordId3d
                                                                                 , List<int> pidRelatedIds)
    {
      PlantObjectId selectedRes = PlantObjectId.Null;
      try
      {
        if (document != null && possiblePidObjects != null && p2dRowIdSizeRecordId2d != null && p3dRowIdSizeRecordId3d != null && pidRelatedIds != null)
        {

          //get connected parts
          bool hasConnectedParts = false;

          // Only connected parts of class "Pipe" are considered; with no pipes the result stays
          // Null and the part is not linked.
          List<int> pipes = PipingProjectPartMng.GetConnectedParts(additionalObject3dRowId, "Pipe");
          if (pipes != null && pipes.Count > 0)
          {

            hasConnectedParts = true;

            foreach (int pipe in pipes)
            {
              PlantObjectId pipePlantObjectId = PipingProjectPartMng.DataLinksManager.RowIdToPlantObjectId(pipe);
              string additionalSizeRecordId = LinkOtherAdditionalObjects3d2d_SizeRecordId3d(pipePlantObjectId, p3dRowIdSizeRecordId3d, document, additionalObject3dRowId);

              List<PlantObjectId> res2dPidObjects = null;
              if (!string.IsNullOrWhiteSpace(additionalSizeRecordId))
              {
                res2dPidObjects = LinkOtherAdditionalObjects3d2d_PartsLinked(additionalSizeRecordId, p2dRowIdSizeRecordId2d, pidRelatedIds);
              }
              else
              {
                // A pipe without a part GUID clears the flag and nothing sets it again, so the
                // first-candidate fallback below is lost for the rest of the search.
                hasConnectedParts = false;
              }

              if (res2dPidObjects != null)
              {
                foreach (PlantObjectId pidObjectPlObjId in res2dPidObjects)
                {
                  //get pid connected
                  List<int> pidConnections = LinkOtherAdditionalObjects3d2d_PidConnected(pidObjectPlObjId);
                  if (pidConnections != null && pidConnections.Count > 0)
                  {
                    foreach (int pidConnected in pidConnections)
                    {
                      if (pidRelatedIds.Contains(pidConnected))
                      {
                        selectedRes = PidProjectPartMng.DataLinksManager.RowIdToPlantObjectId(pidConnected);
                        break;
                      }
                    }
                  }
                  if (selectedRes.IsValid)
                  {
                    break;
                  }
                }
              }
              if (selectedRes.IsValid)
              {
                break;
              }
            }
          }

          // The fallback to the first candidate applies only when pipes were found, each pipe
          // examined had a size record id, and none of them led to a connected asset.
          if (hasConnectedParts && !selectedRes.IsValid)
          {
            if (possiblePidObjects.Count > 0)
            {
              selectedRes = possiblePidObjects[0];
            }
          }
        }
        return selectedRes;
      }
      catch (Exception e)
      {
        Log.Error(e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// Returns the distinct row ids of P&amp;ID objects connected to the given asset through its
    /// attachment points, or null if the asset is not placed, cannot be opened as an Asset, or has
    /// no connections. Errors are logged at debug level and rethrown.
    /// </summary>
    private List<int> LinkOtherAdditionalObjects3d2d_PidConnected(PlantObjectId pidPlObjId)
    {
      List<int> res = null;
      try
      {
        if (!pidPlObjId.IsNotPlaced)
        {
          Document pidDwg = null;
          Document doc = Application.DocumentManager.MdiActiveDocument;
          DataLinksManager pidP3dDataLinkMng = PidProjectPartMng.DataLinksManager;
          // Uses the first drawing object linked to the row to find the P&ID drawing; if the row
          // has no drawing objects, First is null and the exception is rethrown.
          PpObjectId p2dpPpObjId = pidP3dDataLinkMng.FindAcPpObjectIds((int)pidPlObjId.RowId, false).First.Value;

          // The P&ID drawing may not be open, so it is opened if needed and its database is used
          // for the transaction below.
          Database pidDwgDatabase = OpenPidDrawingIfNeeded(p2dpPpObjId.DwgId, PidProjectPartMng, out pidDwg, doc, MustBeCtrlActivation);

          ObjectId pnpIdPidObjectId = pidP3dDataLinkMng.RowIdToObjectId((int)pidPlObjId.RowId);

          using (Transaction trans = pidDwgDatabase.TransactionManager.StartTransaction())
          {
            Asset asset = trans.GetObject(pnpIdPidObjectId, OpenMode.ForRead) as Asset;

            // Returning inside the using block still disposes the transaction.
            if (asset == null)
            {
              return null;
            }

            foreach (Point3d attachmentPoint in asset.AttachmentPoints)
            {

              // Each attachment point is tested for a line segment attached at that point within
              // the class tolerance; points without one are skipped.
              ObjectId lineSegmentID = trans.GetAssetLineSegmentForAttachmentPoint(asset, attachmentPoint, Tolerance
                );

              if (lineSegmentID.IsValid)
              {
                ObjectId portConnectedObjId;
                ObjectId portConnectedLineSegId;
                Tolerance toleranceCorrectConnect;
                // The flange tolerance used to find the object at the far end of the line depends
                // on whether the project uses the metric standard.
                if (Manager.Instance.ProjectMetricStandard)
                {
                  toleranceCorrectConnect = _flangeMetricTolerance;
                }
                else
                {
                  toleranceCorrectConnect = _flangeImperialTolerance;
                }

                trans.GetOppositeObjectAndLineForPort(
                   pnpIdPidObjectId
                 , lineSegmentID
                 , attachmentPoint
                 , toleranceCorrectConnect
                 , pidP3dDataLinkMng
                 , true
                 , out portConnectedObjId
                 , out portConnectedLineSegId
                 , out List<LineObject> lines
                  );

                // Only valid far-end objects are added, and each row id is added once even if
                // several lines reach the same object.
                if (portConnectedObjId.IsValid)
                {

                  int p2dConnectedRowId = pidP3dDataLinkMng.ObjectIdToRowId(portConnectedObjId);
                  if (res == null)
                  {
                    res = new List<int>();
                  }
                  if (!res.Contains(p2dConnectedRowId))
                  {
                    res.Add(p2dConnectedRowId);
                  }
                }
              }
            }
          }
        }
        return res;
      }
      catch (Exception e)
      {
        Log.Debug(e.Message, e);
        throw;
      }
    }

    /// <summary>
    /// Returns the 2D objects among pidRelatedIds whose size record id equals sizeRecordId3d
    /// (ignoring case) and that no 3D row links to yet. Returns null, not an empty list, when none
    /// qualify or the inputs are missing. Example: a 3D GUID "ab12…" matches a 2D SizeRecordId
    /// "AB12…".
    /// </summary>
    private List<PlantObjectId> LinkOtherAdditionalObjects3d2d_PartsLinked(string sizeRecordId3d, Dictionary<int, string> p2dRowIdSizeRecordId2d, List<int> pidRelatedIds)
    {
      List<PlantObjectId> pidObjectPlObjIdList = null;
      try
      {
        if (p2dRowIdSizeRecordId2d != null && pidRelatedIds != null && !string.IsNullOrWhiteSpace(sizeRecordId3d))
        {
          foreach (int pidRelated in pidRelatedIds)
          {
            bool found = false;

            PlantObjectId pidObjectPlObjId = PidProjectPartMng.DataLinksManager.RowIdToPlantObjectId(pidRelated);
            string additionalSizeRecordId = LinkOtherAdditionalObjects3d2d_SizeRecordId2d(pidObjectPlObjId, p2dRowIdSizeRecordId2d);
            if (!string.IsNullOrWhiteSpace(sizeRecordId3d) && !string.IsNullOrWhiteSpace(additionalSizeRecordId) && sizeRecordId3d.Equals(additionalSizeRecordId, StringComparison.InvariantCultureIgnoreCase))
            {
              found = true;

              //check if PID has a link assigned to P3D object
              try
              {
                PnPDatabase p3dPnPDatabase = PipingProjectPartMng.DataLinksManager.GetPnPDatabase();
                // The filter uses the candidate's link value, formatted as it is written to 3D parts.
                string filter = $@"{_specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty}='{PSDUtils.FormatPnPID(pidObjectPlObjId, PidProjectPartMng)}'";
                // Only the EngineeringItems table is searched for existing links.
                List<string> p3DObjectType = new List<string>()
                {
                    "EngineeringItems"
                };
                foreach (string p3dTableToCheckLink in p3DObjectType)
                {
                  PnPTable pnPTable = p3dPnPDatabase.Tables[p3dTableToCheckLink];
                  PnPRow[] res = pnPTable.Select(filter);
                  if (res != null && res.Length > 0)
                  {
                    // Some 3D row already carries this candidate's formatted identifier, so the
                    // candidate is dropped.
                    found = false;
                    break;
                  }
                }
              }
              catch (Exception ex)
              {
                Log.Error("link exists check ... " + ex.Message, ex);
                throw;
              }

            }
            if (found)
            {
              if (pidObjectPlObjIdList == null)
              {
                pidObjectPlObjIdList = new List<PlantObjectId>();
              }
              // Duplicate row ids in pidRelatedIds produce only one entry.
              if (!pidObjectPlObjIdList.Contains(pidObjectPlObjId))
              {
                pidObjectPlObjIdList.Add(pidObjectPlObjId);
              }
            }
          }
        }
        return pidObjectPlObjIdList;
      }
      catch (Exception e)
      {

        Log.Error(e.Message, e);
        throw;

      }


    }

    /// <summary>
    /// Reads the 2D size record id through the cache. On a miss the property is read and stored
    /// even when it is null or empty, so the same row is never read twice in one pass. An invalid
    /// id or a null cache returns null.
    /// </summary>
    private string LinkOtherAdditionalObjects3d2d_SizeRecordId2d(PlantObjectId plantObjectId, Dictionary<int, string> rowIdSizeRecordId)
    {
      string sizeRecordId2d = null;
      try
      {
        if (rowIdSizeRecordId != null && plantObjectId.IsValid)
        {
          int plantRowId = (int)plantObjectId.RowId;
          if (!rowIdSizeRecordId
            .TryGetValue(plantRowId, out sizeRecordId2d))
          {
            sizeRecordId2d = PidProjectPartMng.GetObjectPropertyAsString(plantObjectId, SizeRecordIdClassProperty);
            rowIdSizeRecordId[plantRowId] = sizeRecordId2d;
          }
        }
        return sizeRecordId2d;
      }
      catch (Exception e)
      {

        Log.Error(e.Message, e);
        throw;

      }
    }

    /// <summary>
    /// Reads a 3D object's part GUID from its Part entity in a transaction on the given document
    /// and caches it by row id. The value is cached only when the object opens as a Part, so failed
    /// reads are tried again on later calls. The last parameter is not used in this method.
    /// </summary>
    private string LinkOtherAdditionalObjects3d2d_SizeRecordId3d(PlantObjectId plantObjectId, Dictionary<int, string> rowIdSizeRecordId, Document document, int additionalObject3dRowId = -1)
    {
      string sizeRecordId3d = null;
      try
      {
        if (document != null && rowIdSizeRecordId != null && plantObjectId.IsValid)
        {
          int plantRowId = (int)plantObjectId.RowId;
          // Resolves the drawing ObjectId before the cache check; an invalid id leaves
          // plantP3Object null and the result null.
          ObjectId plantObjectId3D = PipingProjectPartMng.DataLinksManager.RowIdToObjectId(plantRowId);
          if (!rowIdSizeRecordId.TryGetValue(plantRowId, out sizeRecordId3d))
          {
            using (Transaction trans = document.TransactionManager.StartTransaction())
            {
              Part plantP3Object = null;
              if (plantObjectId3D.IsValid)
              {
                plantP3Object = trans.GetObject(plantObjectId3D, OpenMode.ForRead) as Part;
              }

              if (plantP3Object != null)
              {
                sizeRecordId3d = plantP3Object.PartSizeProperties.PartGuid;
                rowIdSizeRecordId[plantRowId] = sizeRecordId3d;
              }
              trans.Commit();
            }
          }
        }
        return sizeRecordId3d;
      }
      catch (Exception e)
      {

        Log.Error(e.Message, e);
        throw;

      }
    }

    /// <summary>
    /// Writes the formatted P&amp;ID identifier into the 3D row's P&amp;ID link property and raises
    /// ObjectLocationChanged for the 2D object.
    /// </summary>
    private void ConnectPIDAndP3DObjects(PlantObjectId pidPlObjId, int p3dRowId)
    {
      try
      {
        string pnIdPropertyName = CheckP3dPidPnPidProperty(p3dRowId);
        try
        {
          string propertyValue = PSDUtils.FormatPnPID(pidPlObjId, PidProjectPartMng);
          PipingDataLinksMng.SetObjectProperty(p3dRowId, pnIdPropertyName, propertyValue);
          ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(pidPlObjId));
        }
        catch (Exception e)
        {
          Log.Error("[ConnectPIDAndP3DObjects] - ex", e);
          GenericDialog.ShowError(946, PlantToolsResources.ErrorText, "ConnectPIDAndP3DObjects: " + e.Message, e);
        }
      }
      catch (Exception e)
      {

        Log.Error(e.Message, e);
        throw;

      }
    }
  }
}
