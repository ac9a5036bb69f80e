using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PartsRepository;
using FenroNor.ElriTor;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        /// <summary>
        /// Adds branch-symbol assets of one line, with their port sizes, to foundBranchFittings. A
        /// null getStartSingleBranchFitting means inline assets, true means start assets and false
        /// means end assets. Rows listed in bypassUsedTees are skipped, and a row already in the
        /// dictionary keeps its first size list. The dictionary is created only when something is
        /// added, so it can stay null. bypassUsedTees must not be null.
        /// </summary>
        private void GetStartEndSingleBranchFitting2D(
            PlantObjectId lineSegmentPnIdObjId,
            PnPDatabase pnpDatabase,
            bool? getStartSingleBranchFitting,
            Units requestedNominalUnit,
            List<int> bypassUsedTees,
             ref Dictionary<PnPRow, List<NominalDiameter?>> foundBranchFittings)
        {
            // The nullable bool works as a three-way switch between the inline, start and end
            // asset queries for the same line row id.
            List<int> connectingAssetIds = getStartSingleBranchFitting == null ? PidProjectPartMng.GetInLineAssets((int)lineSegmentPnIdObjId.RowId) :
                (getStartSingleBranchFitting.Value == true ? PidProjectPartMng.GetLineStartAssets((int)lineSegmentPnIdObjId.RowId) : PidProjectPartMng.GetLineEndAssets((int)lineSegmentPnIdObjId.RowId));

            // A null or empty asset list leaves foundBranchFittings exactly as passed in.
            if ((connectingAssetIds != null) && (connectingAssetIds.Count > 0))
            {
                List<PnPRow> pnpRows = null;

                foreach (var itemRowId in connectingAssetIds)
                {
                    PnPRow tmpPnpRow2d = pnpDatabase.GetRow(itemRowId);
                    if (tmpPnpRow2d != null)
                    {
                        // The table is looked up by the row's class name so that IsKindOf can test
                        // the class hierarchy, not just the exact class.
                        PnPTable pnpTable = pnpDatabase.Tables[tmpPnpRow2d.ClassName];

                        // With no config or no configured branch symbol classes, no asset is ever
                        // collected.
                        if ((_specDrivenLinkConfig != null) && (_specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses != null) && (_specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses.Count > 0))
                        {
                            foreach (var item in _specDrivenLinkConfig.MiscellaneousSettings.BranchSymbolClasses)
                            {
                                // A row whose table derives from two configured classes is added
                                // once per match; the key check before insertion keeps the
                                // dictionary free of duplicates.
                                if (pnpTable.IsKindOf(item.ClassName))
                                {
                                    pnpRows ??= new List<PnPRow>();
                                    pnpRows.Add(tmpPnpRow2d);

                                }
                            }
                        }
                    }

                    // pnpRows is declared outside the asset loop, so rows gathered for earlier
                    // assets are visited again on later passes; the ContainsKey check below keeps
                    // each fitting's first size list.
                    if ((pnpRows != null) && (pnpRows.Count > 0))
                    {
                        foreach (var pnpRow in pnpRows)
                        {
                            // The 2D row id is wrapped as a placed object id because the property
                            // reads below take a PlantObjectId.
                            var pid = new PlantObjectId(pnpRow.RowId, PlantObjectType.Placed);
                            NominalDiameter? nominalDiameter1 = null;
                            NominalDiameter? nominalDiameter2 = null;
                            NominalDiameter? nominalDiameter3 = null;
                            // The first size is read without a guard, so a failure here propagates
                            // to the caller. Size2 and Size3 are wrapped in handlers that swallow
                            // any exception and leave that entry null.
                            string port1Size = PidProjectPartMng.GetObjectPropertyAsString(pid, "Size");
                            if (!string.IsNullOrEmpty(port1Size))
                            {
                                nominalDiameter1 = PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(port1Size, requestedNominalUnit);
                            }

                            try
                            {
                                string port2Size = PidProjectPartMng.GetObjectPropertyAsString(pid, "Size2");
                                if (!string.IsNullOrEmpty(port2Size))
                                {
                                    nominalDiameter2 = PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(port2Size, requestedNominalUnit);
                                }
                            }
                            catch (Exception) { }

                            try
                            {
                                string port3Size = PidProjectPartMng.GetObjectPropertyAsString(pid, "Size3");
                                if (!string.IsNullOrEmpty(port3Size))
                                {
                                    nominalDiameter3 = PlantNominalDiameters.NominalDiameterFromDisplayStringByUnit(port3Size, requestedNominalUnit);
                                }
                            }
                            catch (Exception) { }

                            // Tees listed in bypassUsedTees are left out so that they are not
                            // recorded again.
                            if (!bypassUsedTees.Contains(pnpRow.RowId))
                            {
                                foundBranchFittings ??= new Dictionary<PnPRow, List<NominalDiameter?>>();
                                if (!foundBranchFittings.ContainsKey(pnpRow))
                                {
                                    // The list always has three entries in port order, and any of
                                    // them may be null when the size was empty or could not be
                                    // read.
                                    foundBranchFittings[pnpRow] = new List<NominalDiameter?> { nominalDiameter1, nominalDiameter2, nominalDiameter3 };
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the inline, start and end lines of a 2D asset into one list without duplicates,
        /// in that order. For example, inline [5], start [5, 7] and end [7, 9] give [5, 7, 9]. The
        /// list stays null when all three queries return nothing.
        /// </summary>
        private void GetSingleBranchFitting2DConnectedLineIds(
            int singleBranchFittingRowId,
            PnPDatabase pnpDatabase,
            out List<int> lines)
        {
            lines = null;

            var lineIds = PidProjectPartMng.GetAssetInLines(singleBranchFittingRowId);
            if ((lineIds != null) && (lineIds.Count > 0))
            {
                // The first non-empty list becomes the result itself. Excepting it against itself
                // adds nothing, and later lists append only ids not already present; Except also
                // drops repeats within the appended list.
                lines ??= lineIds;

                lines.AddRange(lineIds.Except(lines));
            }

            var lineStartIds = PidProjectPartMng.GetAssetStartLines(singleBranchFittingRowId);
            if ((lineStartIds != null) && (lineStartIds.Count > 0))
            {
                lines ??= lineStartIds;

                lines.AddRange(lineStartIds.Except(lines));
            }

            var lineEndIds = PidProjectPartMng.GetAssetEndLines(singleBranchFittingRowId);
            if ((lineEndIds != null) && (lineEndIds.Count > 0))
            {
                lines ??= lineEndIds;

                lines.AddRange(lineEndIds.Except(lines));
            }
        }

        /// <summary>
        /// Finds the parts connected to each port of a 3D branch fitting. Each outgoing
        /// relationship is followed through intermediate parts until a pipe or elbow, equipment or
        /// a dead end is reached. The fitting's port number on that relationship chooses which id,
        /// diameter and P&amp;ID link outputs are filled. Ports with no match keep -1, null and
        /// PlantObjectId.Null. isInFreeSpace is set when port 1 ends at equipment or at a connector
        /// leading back to the fitting. useSingleBranchFittingKindOfCheck also stops the walk at
        /// another branch fitting.
        /// </summary>
        private void GetP3dConnectPipesToSingleBranchFitting(
            int singleBranchFittingRowId,
            PnPDatabase p3dDatabase,
            out bool isInFreeSpace,
            out int port1PipeId,
            out NominalDiameter? port1PipeNominalDiameter,
            out PlantObjectId port1PipePidLink,
            out int port2PipeId,
            out NominalDiameter? port2PipeNominalDiameter,
            out PlantObjectId port2PipePidLink,
            out int port3PipeId,
            out NominalDiameter? port3PipeNominalDiameter,
            out PlantObjectId port3PipePidLink,
            bool useSingleBranchFittingKindOfCheck = false)
        {
            port1PipeId = -1;
            port2PipeId = -1;
            port3PipeId = -1;
            port1PipeNominalDiameter = null;
            port2PipeNominalDiameter = null;
            port3PipeNominalDiameter = null;
            port1PipePidLink = PlantObjectId.Null;
            port2PipePidLink = PlantObjectId.Null;
            port3PipePidLink = PlantObjectId.Null;
            isInFreeSpace = false;
            try
            {
                List<PnPRelationship> firstPartRelationship = null;
                List<PnPRelationship> secondPartRelationship = null;
                PnPRelationshipType relationshipType = p3dDatabase.RelationshipTypes["P3dPartConnection"];
                var pnpRelationships = relationshipType.GetRelationships(new KeyValuePair<string, int>("Part1", singleBranchFittingRowId)).ToList();
                // A copy of the relationships where the fitting is Part1 is kept before the merge
                // below. The port lookup later needs it to know which side of each relationship
                // the fitting is on.
                firstPartRelationship = new List<PnPRelationship>(pnpRelationships);
                // If three or more relationships already name the fitting as Part1, the Part2
                // query is skipped.
                if ((pnpRelationships == null) || (pnpRelationships.Count < 3))
                {
                    var secondKeyInfo = relationshipType.GetRelationships(new KeyValuePair<string, int>("Part2", singleBranchFittingRowId)).ToList();
                    secondPartRelationship = new List<PnPRelationship>(secondKeyInfo);
                    if ((secondKeyInfo != null) && (secondKeyInfo.Count > 0))
                    {
                        // Only relationships not already in the list are merged, so one found by
                        // both queries is walked once.
                        pnpRelationships.AddRange(secondKeyInfo.FindAll(o => !pnpRelationships.Contains(o)));
                    }
                }

                foreach (var pnpRelationship in pnpRelationships)
                {
                    bool foundPipeOrElbow = false;
                    bool foundEquipment = false;
                    bool isSingleBranchFitting = false;
                    int tmpPartId;
                    string tmpPartClass;
                    int dynamicPartId;
                    string dynamicClassName;

                    //Get the values based upon the provided PnPRow
                    tmpPartClass = GetRelationshipPropertyValues(pnpRelationship, singleBranchFittingRowId, p3dDatabase,
                                out tmpPartId, out _, out dynamicPartId, out dynamicClassName);

                    int found = 0;

                    // foundValues is keyed by that side name and maps port 1 or 2 to the first row
                    // id seen there. When both side names have both ports recorded, the walk stops
                    // without having found a pipe.
                    Dictionary<string, Dictionary<int, int>> foundValues = new Dictionary<string, Dictionary<int, int>>();
                    bool tmpFoundPipeOrElbow = false;

                    // When the first step yields no class name, there is no walk and dynamicPartId
                    // stays the directly related part.
                    while ((!foundPipeOrElbow) && (!string.IsNullOrEmpty(dynamicClassName)) && !foundEquipment && !isSingleBranchFitting && !tmpFoundPipeOrElbow)
                    {
                        PnPTable tmp2Table = p3dDatabase.Tables[dynamicClassName];
                        // The current part is tested before searching further, so a pipe, elbow,
                        // equipment or nozzle directly on the port ends the walk at once.
                        foundPipeOrElbow = tmp2Table.IsKindOf("Pipe") || tmp2Table.IsKindOf("Elbow");
                        foundEquipment = tmp2Table.IsKindOf("Equipment") || tmp2Table.IsKindOf("Nozzles");
                        if (!(foundPipeOrElbow || foundEquipment))
                        {
                            var pnpDynamicRelationships = relationshipType.GetRelationships(new KeyValuePair<string, int>(tmpPartClass, dynamicPartId));
                            // A part with no further relationships is treated as a dead end, which
                            // ends the loop.
                            if (pnpDynamicRelationships == null || pnpDynamicRelationships.Length == 0)
                            {
                                isSingleBranchFitting = true;
                            }
                            else
                            {
                                foreach (var pnpDynamicRelationship in pnpDynamicRelationships)
                                {
                                    int tmp2PartId;
                                    string tmp2PartClass;
                                    int tmp3PartId;
                                    string tmp3ClassName;
                                    tmpPartClass = GetRelationshipPropertyValues(pnpDynamicRelationship, dynamicPartId, p3dDatabase,
                                       out tmp2PartId, out tmp2PartClass, out tmp3PartId, out tmp3ClassName);
                                    found++;
                                    // Each relationship moves the walk to its far part. If none
                                    // matches, the far part of the last relationship becomes the
                                    // starting point of the next pass.
                                    dynamicPartId = tmp3PartId;
                                    dynamicClassName = tmp3ClassName;

                                    PnPTable tmp3Table = p3dDatabase.Tables[dynamicClassName];
                                    if (useSingleBranchFittingKindOfCheck)
                                    {
                                        foundPipeOrElbow = tmp3Table.IsKindOf("Pipe") || tmp3Table.IsKindOf("Elbow") || tmp3Table.IsKindOf("SingleBranchFitting");
                                    }
                                    else
                                    {
                                        foundPipeOrElbow = tmp3Table.IsKindOf("Pipe") || tmp3Table.IsKindOf("Elbow");
                                    }
                                    if (foundPipeOrElbow)
                                    {
                                        tmpFoundPipeOrElbow = true;
                                        break;
                                    }
                                    else
                                    {
                                        Dictionary<int, int> portCheck;
                                        if (!foundValues.TryGetValue(tmpPartClass, out portCheck))
                                        {
                                            foundValues[tmpPartClass] = portCheck = [];
                                        }

                                        int whichPort = -1;
                                        int dynamicPnpRowId = -1;
                                        // Port 1 is recorded when the near part is not a
                                        // P3dConnector, otherwise port 2 when the far part is not
                                        // one. When both are connectors, nothing is recorded on
                                        // this step.
                                        if (!"P3dConnector".Equals(tmp2PartClass))
                                        {
                                            whichPort = 1;
                                            dynamicPnpRowId = tmp2PartId;
                                        }
                                        else if (!"P3dConnector".Equals(tmp3ClassName))
                                        {
                                            whichPort = 2;
                                            dynamicPnpRowId = tmp3PartId;
                                        }

                                        int rId;
                                        // Only the first row id per side and port is kept; later
                                        // sightings do not overwrite it.
                                        if ((whichPort > -1) && !portCheck.TryGetValue(whichPort, out rId))
                                        {
                                            portCheck[whichPort] = dynamicPnpRowId;
                                        }
                                        // This is true only when both side names are present and
                                        // each has both ports recorded. The non-short-circuit &
                                        // still visits every entry.
                                        tmpFoundPipeOrElbow = foundValues.Count == 2;
                                        foreach (var device in foundValues)
                                        {
                                            tmpFoundPipeOrElbow = (device.Value.Count == 2) & tmpFoundPipeOrElbow;
                                        }

                                        if (tmpFoundPipeOrElbow)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    string Port1on1Property = null;
                    // If the relationship came from the Part1 query, its Port1 value is the
                    // fitting's own port; if it came only from the Part2 query, Port2 is.
                    if ((firstPartRelationship != null) && firstPartRelationship.Contains(pnpRelationship))
                    {
                        Port1on1Property = (string)pnpRelationship.PropertyValues["Port1"];
                    }
                    else if ((secondPartRelationship != null) && secondPartRelationship.Contains(pnpRelationship))
                    {
                        Port1on1Property = (string)pnpRelationship.PropertyValues["Port2"];
                    }

                    int port = -1;
                    if (!string.IsNullOrWhiteSpace(Port1on1Property))
                    {
                        // An empty number group makes Convert.ToInt32 throw, which the outer
                        // handler logs and rethrows.
                        port = Convert.ToInt32(_portSplitter.Match(Port1on1Property).Groups[_portSplitterNumber].Value);
                    }

                    // Only ports 1 to 3 are used. If two relationships report the same port, the
                    // later one overwrites the earlier outputs.
                    if (port == 1)
                    {
                        port1PipeId = dynamicPartId;
                        var port1PipeRow = p3dDatabase.GetRow(port1PipeId);

                        string pidPropertyValue = null;

                        // When port 1 ends at a connector, the diameter is taken from the part
                        // directly related to the fitting. If that part is the fitting itself, the
                        // port counts as free space and no P&ID link is read.
                        if (port1PipeRow.Table.IsKindOf("P3dConnector"))
                        {
                            var connectedPartRow = p3dDatabase.GetRow(tmpPartId);

                            var nominalUnit = (string)connectedPartRow["NominalUnit"];
                            var nominalDiameter = (double)connectedPartRow["NominalDiameter"];

                            port1PipeNominalDiameter = new NominalDiameter(nominalUnit, nominalDiameter);

                            if (connectedPartRow.RowId == singleBranchFittingRowId)
                            {
                                isInFreeSpace = true;
                            }
                            else
                            {
                                pidPropertyValue = PipingDataLinksMng.GetObjectProperty(port1PipeRow, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty);
                            }
                        }
                        else if (port1PipeRow.Table.IsKindOf("Equipment"))
                        {
                            // Equipment on port 1 sets the free-space flag and leaves the diameter
                            // and link unset.
                            isInFreeSpace = true;
                        }
                        else
                        {
                            // The casts assume NominalUnit and NominalDiameter hold a string and a
                            // double. A missing or differently typed value throws into the outer
                            // handler.
                            var nominalUnit = (string)port1PipeRow["NominalUnit"];
                            var nominalDiameter = (double)port1PipeRow["NominalDiameter"];

                            port1PipeNominalDiameter = new NominalDiameter(nominalUnit, nominalDiameter);

                            pidPropertyValue = PipingDataLinksMng.GetObjectProperty(port1PipeRow, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty);
                        }

                        // The P&ID row id is resolved from the stored property value only when
                        // that value is non-empty; otherwise the link stays PlantObjectId.Null.
                        if (!string.IsNullOrEmpty(pidPropertyValue))
                        {
                            var rowId = PSDUtils.GetPnIdRowIdFromPetGuid(PidDataLinksMng, pidPropertyValue, out _);
                            port1PipePidLink = new PlantObjectId(rowId, pidPropertyValue, PlantObjectType.Placed);
                        }
                    }
                    else if (port == 2)
                    {
                        port2PipeId = dynamicPartId;

                        var port2PipeRow = p3dDatabase.GetRow(port2PipeId);

                        // Unlike port 1, a connector on port 2 is replaced by the directly related
                        // part, whose row then supplies the id, diameter and link.
                        if (port2PipeRow.Table.IsKindOf("P3dConnector"))
                        {
                            port2PipeId = tmpPartId;
                            port2PipeRow = p3dDatabase.GetRow(port2PipeId);
                        }

                        var nominalUnit = (string)port2PipeRow["NominalUnit"];
                        var nominalDiameter = (double)port2PipeRow["NominalDiameter"];

                        port2PipeNominalDiameter = new NominalDiameter(nominalUnit, nominalDiameter);

                        var pidPropertyValue = PipingDataLinksMng.GetObjectProperty(port2PipeRow, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty);

                        if (!string.IsNullOrEmpty(pidPropertyValue))
                        {
                            var rowId = PSDUtils.GetPnIdRowIdFromPetGuid(PidDataLinksMng, pidPropertyValue, out _);
                            port2PipePidLink = new PlantObjectId(rowId, pidPropertyValue, PlantObjectType.Placed);
                        }
                    }
                    else if (port == 3)
                    {
                        port3PipeId = dynamicPartId;
                        // Port 3 has no connector or equipment handling, so the walked part's row
                        // must itself carry the nominal size columns.
                        var port3PipeRow = p3dDatabase.GetRow(port3PipeId);


                        var nominalUnit = (string)port3PipeRow["NominalUnit"];
                        var nominalDiameter = (double)port3PipeRow["NominalDiameter"];

                        port3PipeNominalDiameter = new NominalDiameter(nominalUnit, nominalDiameter);

                        var pidPropertyValue = PipingDataLinksMng.GetObjectProperty(port3PipeRow, _specDrivenLinkConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty);

                        if (!string.IsNullOrEmpty(pidPropertyValue))
                        {
                            var rowId = PSDUtils.GetPnIdRowIdFromPetGuid(PidDataLinksMng, pidPropertyValue, out _);
                            port3PipePidLink = new PlantObjectId(rowId, pidPropertyValue, PlantObjectType.Placed);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers see the failure. Outputs already
                // set before the throw keep their values.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Records the size record id and the line row id for each inline asset on a line, leaving
        /// out the base object. Both dictionaries are created when the first asset qualifies and
        /// always get the same keys. An object already present keeps its first GUID and line. An
        /// empty or malformed size record property makes the Guid constructor throw.
        /// </summary>
        private void GetSizeRecordsFromPartsPerLine(
            PlantObjectId base2dObject,
            List<int> lineRelatedParts,
            int lineRowId,
            ref Dictionary<PlantObjectId, Guid> sizeRecordIdDict,
            ref Dictionary<PlantObjectId, int> lineIdDict)
        {
            if (lineRelatedParts != null)
            {
                foreach (var relatedPart in lineRelatedParts)
                {
                    // Comparing against the base object's row id keeps the object being examined
                    // out of its own neighbour list.
                    if (!relatedPart.Equals((int)base2dObject.RowId) && PidProjectPartMng.IsInlineAsset(relatedPart))
                    {
                        var piping2dObjNew = PidDataLinksMng.RowIdToPlantObjectId(relatedPart);
                        PidProjectPartMng.GetObjectPropertyAsString(piping2dObjNew, SizeRecordIdClassProperty);
                        var sizeRecordId = new Guid(PidProjectPartMng.GetObjectPropertyAsString(piping2dObjNew, SizeRecordIdClassProperty));

                        sizeRecordIdDict ??= [];
                        lineIdDict ??= [];

                        // The key check keeps the two dictionaries in step, because lineIdDict is
                        // added to only when sizeRecordIdDict is.
                        if (!sizeRecordIdDict.ContainsKey(piping2dObjNew))
                        {
                            sizeRecordIdDict.Add(piping2dObjNew, sizeRecordId);
                            lineIdDict.Add(piping2dObjNew, lineRowId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects size record ids of inline assets on every line returned for the base object by
        /// GetReducer2DConnectedLineIds. Each line's end, start and inline assets are scanned in
        /// that order, so the first line and list that reach an object decide its entry. Returns
        /// null, with lineIdDict null, when no qualifying asset is found.
        /// </summary>
        private Dictionary<PlantObjectId, Guid> GetSizeRecordsFromParts(
            PlantObjectId base2dObject,
            out Dictionary<PlantObjectId, int> lineIdDict)
        {
            Dictionary<PlantObjectId, Guid> sizeRecordIdDict = null;
            lineIdDict = null;
            GetReducer2DConnectedLineIds((int)base2dObject.RowId, PidProjectPartMng.PnPDatabase, out List<int> lineIds);
            if ((lineIds != null) && (lineIds.Count > 0))
            {
                foreach (var itemRowId in lineIds)
                {
                    //Lines the end might be tied in to
                    var endTiedToLineIds = PidProjectPartMng.GetLineEndAssets(itemRowId);
                    GetSizeRecordsFromPartsPerLine(base2dObject, endTiedToLineIds, itemRowId, ref sizeRecordIdDict, ref lineIdDict);

                    //Lines the start might be tied in to
                    var startTiedToLineIds = PidProjectPartMng.GetLineStartAssets(itemRowId);
                    GetSizeRecordsFromPartsPerLine(base2dObject, startTiedToLineIds, itemRowId, ref sizeRecordIdDict, ref lineIdDict);

                    //Lines someone's inline on
                    var inLineToLineIds = PidProjectPartMng.GetInLineAssets(itemRowId);
                    GetSizeRecordsFromPartsPerLine(base2dObject, inLineToLineIds, itemRowId, ref sizeRecordIdDict, ref lineIdDict);

                }
            }

            return sizeRecordIdDict;
        }

        /// <summary>
        /// Orients a relationship around baseRowId and returns which side, "Part1" or "Part2", the
        /// walk should query next. Invalid input yields ids of -1, null classes and "Part1". Unless
        /// the dynamic-port step resolved a connector to ignore, firstPart is set to baseRowId and
        /// secondPart to the other part. The class names come from the rows and are null when a row
        /// is not found.
        /// </summary>
        private string GetRelationshipPropertyValues(PnPRelationship pnpRelationship, int baseRowId, PnPDatabase p3dDatabase,
            out int firstPart, out string firstPartClass, out int secondPart, out string secondPartClass)
        {
            string Port1on1Property = "Part1";

            firstPart = -1;
            secondPart = -1;
            firstPartClass = null;
            secondPartClass = null;

            if ((pnpRelationship != null) && (baseRowId > -1) && (p3dDatabase != null))
            {
                Port1on1Property = GetRelationshipPropertyValuesDynamicPort(pnpRelationship, baseRowId, p3dDatabase,
                out firstPart, out firstPartClass, out secondPart, out secondPartClass, out bool isConnectingToP3dConnector);

                // When the connector is ignored, the parts chosen by the dynamic-port step are
                // kept and the plain Part1 and Part2 values are not re-read.
                if (!isConnectingToP3dConnector)
                {
                    var relationShipInfo = pnpRelationship.PropertyValues;
                    firstPart = (int)relationShipInfo["Part1"];
                    secondPart = (int)relationShipInfo["Part2"];

                    if (baseRowId == secondPart)
                    {
                        firstPart = (int)relationShipInfo["Part2"];
                        secondPart = (int)relationShipInfo["Part1"];
                        Port1on1Property = "Part2";
                    }

                    //We are modifying Part2's first port, make sure it isn't a slave to Part1's first port
                    if (Port1on1Property.Equals("Part2"))
                    {
                        // Port2 belongs to the base part here. If it is port 1, the result
                        // switches back to "Part1"; for example, with Part1 10, Part2 20 and base
                        // 20 on port 1, the result is first 20, second 10 and "Part1".
                        var port1on1 = (string)relationShipInfo["Port2"];
                        var portNumber = Convert.ToInt32(_portSplitter.Match(port1on1).Groups[_portSplitterNumber].Value);
                        if (portNumber == 1)
                        {
                            Port1on1Property = "Part1";
                        }
                    }
                }
                var firstPartRow = p3dDatabase.GetRow(firstPart);
                firstPartClass = firstPartRow?.ClassName;
                var secondPartRow = p3dDatabase.GetRow(secondPart);
                secondPartClass = secondPartRow?.ClassName;
            }

            return Port1on1Property;
        }
        /// <summary>
        /// Reads a relationship relative to baseRowId and looks through a P3dConnector on the other
        /// side. When the base is Part1, firstPart becomes the other part and "Part2" is returned;
        /// otherwise the values are left as stored and "Part1" is returned. For a connector, all
        /// its relationships are gathered and the part on their far side collected. ignoreConnector
        /// becomes true when any of their port type groups is "D", ignoring case.
        /// </summary>
        private string GetRelationshipPropertyValuesDynamicPort(PnPRelationship pnpRelationship, int baseRowId, PnPDatabase p3dDatabase,
            out int firstPart, out string firstPartClass, out int secondPart, out string secondPartClass, out bool ignoreConnector)
        {
            string Port1on1Property = "Part1";

            firstPart = -1;
            secondPart = -1;
            firstPartClass = null;
            secondPartClass = null;
            ignoreConnector = false;

            if ((pnpRelationship != null) && (baseRowId > -1) && (p3dDatabase != null))
            {
                var relationShipInfo = pnpRelationship.PropertyValues;
                firstPart = (int)relationShipInfo["Part1"];
                secondPart = (int)relationShipInfo["Part2"];

                var dynamicPart1Id = -1;
                string p3dConnectorType = null;
                // Only the part opposite the base is tested for being a P3dConnector.
                if (baseRowId == firstPart)
                {
                    if (PipingDataLinksMng.IsObjectOfType(secondPart, "P3dConnector", out p3dConnectorType))
                    {
                        dynamicPart1Id = secondPart;
                    }
                    firstPart = (int)relationShipInfo["Part2"];
                    secondPart = (int)relationShipInfo["Part1"];
                    Port1on1Property = "Part2";
                }
                else
                {
                    if (PipingDataLinksMng.IsObjectOfType(firstPart, "P3dConnector", out p3dConnectorType))
                    {
                        dynamicPart1Id = firstPart;
                    }
                }

                //SPECIAL CASE the attachment is a dynamic part, likely a P3d Connector.  Navigate that connector to find the other side attachment
                List<int> otherAttachments = null;
                if (dynamicPart1Id != -1)
                {
                    PnPRelationshipType relationshipType2 = p3dDatabase.RelationshipTypes["P3dPartConnection"];
                    otherAttachments = [];
                    var pnpRelationships1 = relationshipType2.GetRelationships(new KeyValuePair<string, int>("Part1", dynamicPart1Id)).ToList();
                    var pnpRelationships2 = relationshipType2.GetRelationships(new KeyValuePair<string, int>("Part2", dynamicPart1Id)).ToList();
                    // Union merges both directions and drops relationships that appear in both
                    // queries.
                    var unionRelationship = pnpRelationships1.Union(pnpRelationships2).ToList();
                    foreach (var relation in unionRelationship)
                    {
                        var relationPropertyValues = relation.PropertyValues;
                        var part1 = (int)relationPropertyValues["Part1"];
                        var port1 = (string)relationPropertyValues["Port1"];

                        var port1t = _portSplitter.Match(port1).Groups[_portSplitterType].Value;
                        var part2 = (int)relationPropertyValues["Part2"];
                        var port2 = (string)relationPropertyValues["Port2"];
                        var port2t = _portSplitter.Match(port2).Groups[_portSplitterType].Value;

                        // The flag only accumulates, so one matching relationship is enough to set
                        // it for the whole connector.
                        ignoreConnector = ignoreConnector || port1t.Equals("D", StringComparison.InvariantCultureIgnoreCase) || port2t.Equals("D", StringComparison.InvariantCultureIgnoreCase);

                        // The part that is not the connector is collected, so each entry is a part
                        // attached on the far side of the connector.
                        if (dynamicPart1Id != part1)
                        {
                            otherAttachments.Add(part1);
                        }
                        else
                        {
                            otherAttachments.Add(part2);
                        }
                    }
                }

                // Exactly two attachments mean the connector joins two parts. They replace the
                // plain relationship ends, with the base placed first when it is the first
                // attachment.
                if (ignoreConnector && otherAttachments != null && otherAttachments.Count == 2)
                {
                    var part1 = otherAttachments[0];
                    var part2 = otherAttachments[1];
                    if (part1 == baseRowId)
                    {
                        firstPart = part1;
                        secondPart = part2;
                    }
                    else
                    {
                        firstPart = part2;
                        secondPart = part1;
                    }
                }
            }
            return Port1on1Property;
        }
    }
}
