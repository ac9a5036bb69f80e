/*
 * Answers P&ID project queries through the links manager _dlm inherited from ProjectPartManager:
 * which drawings, pipeline groups, equipment, nozzles, pipeline segments and inline assets belong
 * together. Most lookups follow a named relationship (PipeLineGroupRelationship, AssetOwnership,
 * LineInlineAsset, LineStartAsset, LineEndAsset) with GetRelatedRowIds, choose the direction by
 * the order of the two role names, and filter the rows with IsObjectOfType. Overloads that take a
 * PlantObjectId or a long only narrow it to int and call the int version, which does the work.
 * Single-row lookups return -1 when nothing matches, and list lookups return an empty list.
 * CreateACPDatabase builds the project's ACP database from the project folder and the P&ID
 * relationship-types template.
 */
using FenroNor.PlantSpecDriven.Utils;
namespace FenroNor.PlantSpecDriven
{
    using System;
    using System.Collections.Generic;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.ProcessPower.ProjectManager;

    using FenroNor.AcPlant.Extensions;
    using FenroNor.AcPlant.ACP;
    using FenroNor.ElriTor.ACP;
    using FenroNor.ElriTor;
    using FenroNor.PlantToolLogger;
    
    /// <summary>
    /// Uses the _prjMng, _database and _dlm members of ProjectPartManager, and dereferences them
    /// directly, so they must be set before any query here runs.
    /// </summary>
    class PidProjectPartManager : ProjectPartManager
    {
        /// <summary>
        /// Expression-bodied, so LogHelper.Log() is called again on every access rather than
        /// cached.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();
        public PidProjectPartManager(ProjectManager prjMng,
            FenroNor.ElriTor.ProjectPartType partType, 
            Autodesk.ProcessPower.ProjectManager.Project project, 
            string partName) : 
                base(prjMng, partType, project, partName)
        {
        }

        /// <summary>
        /// Passes the project folder and the template chosen by PIDRelationshipTypesTemplateFile,
        /// so the database gets the project-specific relationship types when the project has them.
        /// </summary>
        internal void CreateACPDatabase()
        {
            string projectFolder = _prjMng.ProjectFolder;  
            _database.CreateACPDatabase(projectFolder, PIDRelationshipTypesTemplateFile);
        }

        /// <summary>
        /// Finds the drawings that hold any pipeline of group plgRowId. It joins PipeLines to the
        /// data links and their drawings, then, for each row, asks which groups that pipeline
        /// belongs to. Each matching drawing id is added once, in the order first met.
        /// </summary>
        public override List<int> GetPipeLineGroupDrawings(int plgRowId)
        {
            Log.Debug("[GetPipeLineGroupDrawings]: " + plgRowId.ToString());    

            var d = _dlm.GetPnPDatabase();

            // Query source for drawing rows; its PnPID is the drawing id read back as
            // PnPDrawings.PnPID.
            PnPTableQuerySpecification specDwg =
                new PnPTableQuerySpecification("PnPDrawings");

            PnPTableQuerySpecification specPlg =
                new PnPTableQuerySpecification("PipeLines");

            // Inner join PnPDataLinks.DwgId = PnPDrawings.PnPID, so only links that point at an
            // existing drawing survive.
            PnPEqualJoinQuerySpecification dwgJn =
                new PnPEqualJoinQuerySpecification()
                {
                    RightQuerySpecification = specDwg,
                    LeftQuerySpecification = new PnPTableQuerySpecification("PnPDataLinks"),
                    RightJoinColumns = new System.Collections.Specialized.StringCollection()
                };

            dwgJn.RightJoinColumns.Add(PnPDatabase.PnPID);
            dwgJn.LeftJoinColumns = new System.Collections.Specialized.StringCollection() { "DwgId" };
            dwgJn.JoinOperation = JoinType.Inner;

            // Outer join: PipeLines.PnPID (left) = RowId of the link/drawing join (right), inner,
            // so each result row pairs a pipeline with one drawing that links it.
            PnPEqualJoinQuerySpecification joinSpec =
                new PnPEqualJoinQuerySpecification()
                {
                    RightJoinColumns = new System.Collections.Specialized.StringCollection()
                };

            joinSpec.RightJoinColumns.Add("RowId");

            joinSpec.LeftJoinColumns =
                new System.Collections.Specialized.StringCollection() { PnPDatabase.PnPID };

            joinSpec.LeftQuerySpecification = specPlg;
            joinSpec.RightQuerySpecification = dwgJn;
            joinSpec.JoinOperation = JoinType.Inner;

            var drawings = new List<int>();

            // The qualified PnPDrawings.PnPID column is needed so the drawing id can be read by
            // name from each result row; pnpIdColumn holds the same string for that read.
            var columns = new System.Collections.Specialized.StringCollection() { "PnPID" };
            string pnpIdColumn = "PnPDrawings.PnPID";
            columns.Add("PnPDrawings.PnPID");

            // Both the query and its results are disposable and are released by the using blocks
            // even when the loop returns early or throws.
            using (PnPQuery query =
                new PnPQuery(d, new PnPQueryDefinition(columns, joinSpec)))
            {
                using (PnPQueryResults results = query.Execute())
                {
                    while (results.Next())
                    {
                        // The row id of the current joined row is used as the pipeline row id when
                        // asking for its groups.
                        int plsId = results.CurrentRow.RowId;
                        PnPRowIdArray linkedPlg = _dlm.GetRelatedRowIds("PipeLineGroupRelationship",
                            "PipeLine", plsId, "PipeLineGroup");
                        
                        // A pipeline with no group relationship adds no drawing.
                        if (linkedPlg != null && linkedPlg.Count > 0)
                        {
                            foreach (int plsRow in linkedPlg)
                            {
                                // Compares every group the pipeline belongs to, so a pipeline in
                                // several groups still matches when any one of them is plgRowId.
                                if (plgRowId == plsRow)
                                {
                                    var val = results.CurrentRow[pnpIdColumn];
                                    int drawingId = -1;
                                    // A null or non-numeric drawing value is skipped instead of
                                    // adding the -1 default.
                                    if (val != null &&
                                        int.TryParse(val.ToString(), out drawingId))
                                    {
                                        // The same drawing appears once per linked pipeline, so
                                        // the Contains check keeps each id once; e.g. two group
                                        // pipelines in drawing 7 yield [7].
                                        if (!drawings.Contains(drawingId))
                                            drawings.Add(drawingId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return drawings;
        }

        /// <summary>
        /// Returns every row of the PipeLineGroup table, without checking whether a group appears
        /// in any drawing.
        /// </summary>
        public override List<int> GetPipeLineGroupsInProject()
        {
            List<int> result = new List<int>();

            var pDisp = _dlm.GetPnPDatabase();
            foreach (var prow in pDisp.Tables["PipeLineGroup"].Select())
            {
            	result.Add(prow.RowId);
            }
            return result;
        }

        /// <summary>
        /// Unlike the pipeline-group list, only equipment rows for which _dlm.HasLinks is true are
        /// returned.
        /// </summary>
        public override List<int> GetAllEquipmentInProject()
        {
            List<int> result = new List<int>();
            
            var pDisp = _dlm.GetPnPDatabase();
            foreach (var prow in pDisp.Tables["Equipment"].Select())
            {
                if (_dlm.HasLinks(prow.RowId))
                {
                    result.Add(prow.RowId);
                }
            }

            return result;
        }
        /// <summary>
        /// Collects the groups of every pipeline _dlm finds in drawing dwgId. A group shared by
        /// several pipelines is listed once, and a null pipeline selection gives an empty list.
        /// </summary>
        public override List<int> GetPipeLineGroupsInDrawing(int dwgId)
        {
            var result = new List<int>();

            var plsAcadIsAcPp = _dlm.SelectAcPpRowIds(dwgId, "PipeLines");
            if (plsAcadIsAcPp!=null)
            {
                foreach (var plsId in plsAcadIsAcPp)
                {
                    var linkedPlg = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", 
                        "PipeLine", plsId, "PipeLineGroup");

                    if (linkedPlg != null && linkedPlg.Count > 0)
                    {
                        foreach(int plspRow in linkedPlg)
                        {
                            if(!result.Contains(plspRow))
                                result.Add(plspRow);
                        }
                    }
                }

            }
            plsAcadIsAcPp = null;

            return result;
        }

        /// <summary>
        /// Copies the equipment row ids _dlm selects for the drawing into a new list; a null
        /// selection gives an empty list.
        /// </summary>
        public override List<int> GetEquipmentInDrawing(int dwgId)
        {
            var result = new List<int>();

            var equInDwg = _dlm.SelectAcPpRowIds(dwgId, "Equipment");
            if (equInDwg != null)
            {
                foreach (var equipId in equInDwg)
                {
                    result.Add(equipId);
                }
            }
            equInDwg = null;

            return result;
        }
        /// <summary>
        /// Follows AssetOwnership from Owner to Owned and keeps only rows of type Nozzles, so other
        /// owned assets are dropped.
        /// </summary>
        public List<int> GetEquipmentNozzles(int equipId)
        {
            var result = new List<int>();
            var nozzles = _dlm.GetRelatedRowIds("AssetOwnership", "Owner", equipId, "Owned");

            foreach (var nozzId in nozzles)
            {
                if (_dlm.IsObjectOfType(nozzId, "Nozzles"))
                {
                    result.Add(nozzId);
                }
            }
            return result;
        }

        /// <summary>
        /// Follows AssetOwnership the other way, from Owned to Owner, and returns the first owner
        /// of type Equipment, or -1 when there is none.
        /// </summary>
        public int GetNozzleEquipment(int nozzleId)
        {
            var result = _dlm.GetRelatedRowIds("AssetOwnership", "Owned", nozzleId, "Owner");

            if (result != null && result.Count > 0)
            {
                foreach (int rowId in result)
                {
                    if (_dlm.IsObjectOfType(rowId, "Equipment"))
                    {
                        return rowId;
                    }
                }
            }
            
            return -1;
        }

        /// <summary>
        /// All pipelines of the group via PipeLineGroupRelationship, whatever drawing they are in;
        /// null from _dlm gives an empty list.
        /// </summary>
        public List<int> GetAllGroupLineSegments(int plgId)
        {
            List<int> result = new List<int>();
            var plsIds = _dlm.GetRelatedRowIds("PipeLineGroupRelationship",
                        "PipeLineGroup", plgId, "PipeLine");

            if (plsIds != null)
            {
                result.AddRange(plsIds);
            }
            return result;
        }

        /// <summary>
        /// Keeps group pipelines that have links and whose first linked drawing object lies in
        /// dwgId. Only the first object id is compared, so a pipeline whose first object is in
        /// another drawing is left out.
        /// </summary>
        public List<int> GetGroupLineSegmentsInDrawing(int plgId, int dwgId)
        {
            var result = new List<int>();
            var plsListPnp = _dlm.GetRelatedRowIds("PipeLineGroupRelationship",
                "PipeLineGroup", plgId, "PipeLine");

            if (plsListPnp != null)
            {
                foreach (var plsRow in plsListPnp)
                {
                    if (_dlm.HasLinks(plsRow))
                    {
                        var dwgObjIdList = _dlm.FindAcPpObjectIds(plsRow);
                        var firstId = dwgObjIdList.First;
                        PpObjectId objId = firstId.Value;
                        if (objId.DwgId == dwgId)
                        {
                             result.Add(plsRow);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the first group of the pipeline; when there is none it logs an error and returns
        /// -1.
        /// </summary>
        public int GetPipeLineGroupId(int plsRowId)
        {
            var plgRow = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", plsRowId, "PipeLineGroup");

            if (plgRow.Count == 0)
            {
                Log.Error("[GetPipeLineGroupId] - plg not found for PLS: " + plsRowId.ToString());
                return -1;
            }
            else
            {
                return plgRow.First.Value;
            }
        }
        /// <summary>
        /// Converts the drawing object to a row id first; -1 from ObjectIdToRowId is passed
        /// straight back without a lookup.
        /// </summary>
        public int GetPipeLineGroupId(ObjectId plsObjId)
        {
            int plsRowId = _dlm.ObjectIdToRowId(plsObjId);
            if(plsRowId != -1)
            {
                return GetPipeLineGroupId(plsRowId);
            }
            return -1;
        }

        /// <summary>
        /// Returns the related array as received, or null after logging when the group has no
        /// pipelines.
        /// </summary>
        public PnPRowIdArray GetPipeLineFromGroupId(int plgRowId)
        {
            var plsRowIds = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", plgRowId, "PipeLine");

            if (plsRowIds.Count == 0)
            {
                Log.Error("[GetPipeLineGroupId] - pls not found for PLG: " + plgRowId.ToString());
                return null;
            }
            else
            {
                return plsRowIds;
            }
        }
        /// <summary>
        /// Returns null when the object id maps to no row.
        /// </summary>
        public PnPRowIdArray GetPipeLineFromGroupId(ObjectId plgObjId)
        {
            int plgRowId = _dlm.ObjectIdToRowId(plgObjId);
            if (plgRowId != -1)
            {
                return GetPipeLineFromGroupId(plgRowId);
            }
            return null;
        }
        
        /// <summary>
        /// Forwards PlantObjectId.RowId to the long or int overload with the same flags.
        /// </summary>
        public int GetInlineObjectPLS(PlantObjectId inlineAssetId, bool isReducer, bool usePort2 = false, bool checkNPO = false)
        {
            return GetInlineObjectPLS(inlineAssetId.RowId, isReducer, usePort2, checkNPO);
        }
        
        /// <summary>
        /// The long row id is narrowed to int by a cast before the lookup.
        /// </summary>
        public int GetInlineObjectPLS(long inlineAssetId, bool isReducer, bool usePort2 = false, bool checkNPO = false)
        {
            return GetInlineObjectPLS((int)inlineAssetId, isReducer, usePort2, checkNPO);
        }
        
        /// <summary>
        /// Picks the pipeline an asset sits on. An inline relationship wins first. Otherwise start
        /// and end lines are used, and for reducers the line with the larger size is taken. If none
        /// of these is found and checkNPO is set, a PipeLines owner is used. Returns -1 when
        /// nothing fits.
        /// </summary>
        public int GetInlineObjectPLS(int inlineAssetId, bool isReducer, bool usePort2 = false, bool checkNPO = false)
        {
            var inlineLines = _dlm.GetRelatedRowIds("LineInlineAsset", "Asset", inlineAssetId, "Line");
            if (inlineLines != null && inlineLines.Count > 0)
            {
                return inlineLines.First.Value;
            }

            //not inline found
            var startLines = _dlm.GetRelatedRowIds("LineStartAsset", "Asset", inlineAssetId, "Line");
            // Both ends are read up front because the reducer case compares a start line with an
            // end line.
            var endLines = _dlm.GetRelatedRowIds("LineEndAsset", "Asset", inlineAssetId, "Line");
            if (startLines != null && startLines.Count > 0)
            {
                if(endLines != null && endLines.Count > 0)
                {
                    if (isReducer)
                    {
                        // Only the first start line and first end line are compared, even when an
                        // asset has several.
                        int sLine = startLines.First.Value;
                        int eLine = endLines.First.Value;
                        double? ss = _dlm.GetSizeProperty(sLine);
                        double? es = _dlm.GetSizeProperty(eLine);

                        if(ss.HasValue && es.HasValue)
                        {
                            if (!usePort2)
                            {
                                // The larger size wins and a tie goes to the start line; e.g.
                                // start 6 and end 4 gives the start line, start 4 and end 6 gives
                                // the end line.
                                if (ss.Value >= es.Value)
                                {
                                    return sLine;
                                }
                                else
                                {
                                    return eLine;
                                }
                            }
                            else
                            {
                                // With usePort2 the end line is returned whenever both sizes
                                // exist, whichever is larger.
                                return eLine;
                            }
                        }
                        else
                        {
                            // With one size missing, the line that has a size is taken; with both
                            // missing the code falls through to the type checks below.
                            if (ss.HasValue)
                            {
                                return sLine;
                            }
                            else if (es.HasValue)
                            {
                                return eLine;
                            }
                        }
                    }
                    // no reducer, no size spec, no inlines
                    // just prefer PipingRun
                    foreach (int id in startLines)
                    {
                        if (_dlm.IsObjectOfType(id, "PipeLines"))
                        {
                            return id;
                        }
                    }
                    foreach (int id in endLines)
                    {
                        if (_dlm.IsObjectOfType(id, "PipeLines"))
                        {
                            return id;
                        }
                    }
                }
                // Reached when there are start lines but no end line, or none of both of type
                // PipeLines; falls back to the first start line, so this branch always returns a
                // row.
                foreach (int id in startLines)
                {
                    if (_dlm.IsObjectOfType(id, "PipeLines"))
                    {
                        return id;
                    }
                }
                return startLines.First.Value;
            }
            else
            {
                // Only end lines exist: prefer one of type PipeLines, else the first end line.
                if (endLines != null && endLines.Count > 0)
                {
                    foreach (int id in endLines)
                    {
                        if (_dlm.IsObjectOfType(id, "PipeLines"))
                        {
                            return id;
                        }
                    }
                    return endLines.First.Value;
                }
            }

            // Reached only when the asset has no inline, start or end line at all.
            if(checkNPO)
            {
                //find NPO asset and pipeline
                PnPRowIdArray ownedAssets = _dlm.GetRelatedRowIds("AssetOwnership", "Owned",
                    inlineAssetId, "Owner");
                if (ownedAssets != null && ownedAssets.Count > 0)
                {
                    foreach (int prow in ownedAssets)
                    {
                        if (_dlm.IsObjectOfType(prow, "PipeLines"))
                        {
                            return prow;
                        }
                    }
                }
            }
            return -1;
        }
        
        public int GetInlineObjectPLS(PlantObjectId inlineAssetId)
        {
            return GetInlineObjectPLS(inlineAssetId.RowId);
        }
        
        public int GetInlineObjectPLS(long inlineAssetId)
        {
            return GetInlineObjectPLS((int)inlineAssetId);
        }
        
        /// <summary>
        /// Treats reducers and segment breakers alike, so both get the size comparison between
        /// their start and end lines.
        /// </summary>
        public int GetInlineObjectPLS(int inlineAssetId)
        {
            bool isReducer = IsReducer(inlineAssetId) || IsSegmentBreaker(inlineAssetId);
            return GetInlineObjectPLS(inlineAssetId, isReducer);
        }

        public int GetInlineObjectPLS2(PlantObjectId inlineAssetId)
        {
            return GetInlineObjectPLS2(inlineAssetId.RowId);
        }

        public int GetInlineObjectPLS2(long inlineAssetId)
        {
            return GetInlineObjectPLS2((int)inlineAssetId);
        }

        /// <summary>
        /// Same as GetInlineObjectPLS but with usePort2 set, so a reducer with both sizes known
        /// returns its end line.
        /// </summary>
        public int GetInlineObjectPLS2(int inlineAssetId)
        {
            bool isReducer = IsReducer(inlineAssetId) || IsSegmentBreaker(inlineAssetId);
            return GetInlineObjectPLS(inlineAssetId, isReducer, true);
        }

        public bool IsInlineAsset(ObjectId objId)
        {
            return _dlm.IsObjectOfType(objId, "InLineAssets");
        }

        public bool IsInlineAsset(int rowId)
        {
            return _dlm.IsObjectOfType(rowId, "InLineAssets");
        }

        public bool IsInlineAsset(PlantObjectId plantObjectId)
        {
            return IsObjectOfType(plantObjectId, "InLineAssets");
        }

        public bool IsInlineInstruments(ObjectId objId)
        {
            return _dlm.IsObjectOfType(objId, "InlineInstruments");
        }

        public bool IsInlineInstruments(int rowId)
        {
            return _dlm.IsObjectOfType(rowId, "InlineInstruments");
        }

        public bool IsInlineInstruments(PlantObjectId plantObjectId)
        {
            return IsObjectOfType(plantObjectId, "InlineInstruments");
        }

        public bool IsLine(int rowId)
        {
            return _dlm.IsObjectOfType(rowId, "Lines");
        }

        public bool IsLine(PlantObjectId plantObjectId)
        {
            return IsObjectOfType(plantObjectId, "Lines");
        }

        /// <summary>
        /// Returns the Tag of the line an object belongs to, or an empty string when no line is
        /// found. A line returns its own tag, a placed inline asset the tag of the pipeline from
        /// GetInlineObjectPLS, and an unplaced inline asset the tag found through its owners.
        /// </summary>
        public string GetObjectLineTag(PlantObjectId pidObj)
        {
            if (IsLine(pidObj))
            {
                return GetObjectPropertyAsString(pidObj, "Tag");
            }

            PnPRow linesRow;

            if(pidObj.IsPlaced)
            {
                if(IsInlineAsset(pidObj))
                {
                    int plsRow = GetInlineObjectPLS((int)pidObj.RowId);
                    if (plsRow != -1)
                    {
                        // The row found through the out parameter is not used; only the tag string
                        // is returned.
                        return _dlm.GetObjectProperty(plsRow, "Tag", out linesRow);
                    }
                }
            }
            else if (pidObj.IsNotPlaced)
            {
                if (IsInlineAsset(pidObj))
                {
                    // The null-conditional call yields null when there is no ACP database, which
                    // skips the owner search.
                    var owners = ACPDatabase?.GetOwners(pidObj, false);
                    if (owners != null)
                    {
                        // Returns on the first owner that is a Lines object or is placed; owners
                        // that are neither are skipped.
                        foreach (var owner in owners)
                        {
                            if (IsObjectOfType(owner, "Lines"))
                            {
                                return _dlm.GetObjectProperty((int)owner.RowId, "Tag", out linesRow);
                            }
                            else if(owner.IsPlaced)
                            {
                                // A placed owner that is not a line is resolved by calling this
                                // method on the owner, e.g. an asset placed inline on a pipeline.
                                return GetObjectLineTag(owner);
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        public List<int> GetInLineAssets(PlantObjectId plsRowId)
        {
            return GetInLineAssets(plsRowId.RowId);
        }

        public List<int> GetInLineAssets(long plsRowId)
        {
            return GetInLineAssets((int)plsRowId);
        }
        
        /// <summary>
        /// Row ids of assets inline on the line (LineInlineAsset, Line to Asset), copied into a new
        /// list.
        /// </summary>
        public List<int> GetInLineAssets(int plsRowId)
        {
            List<int> result = new List<int>();

            var list = _dlm.GetRelatedRowIds("LineInlineAsset", "Line", plsRowId, "Asset");
            result.AddRange(list);
            list = null;

            return result;
        }

        public List<int> GetLineStartAssets(PlantObjectId plsRowId)
        {
            return GetLineStartAssets(plsRowId.RowId);
        }

        public List<int> GetLineStartAssets(long plsRowId)
        {
            return GetLineStartAssets((int)plsRowId);
        }

        /// <summary>
        /// Assets at the start of the line, read from LineStartAsset in the Line-to-Asset
        /// direction.
        /// </summary>
        public List<int> GetLineStartAssets(int plsRowId)
        {
            List<int> result = new List<int>();

            var list = _dlm.GetRelatedRowIds("LineStartAsset", "Line", plsRowId, "Asset");
            result.AddRange(list);
            list = null;

            return result;
        }

        public List<int> GetLineEndAssets(PlantObjectId plsRowId)
        {
            return GetLineEndAssets(plsRowId.RowId);
        }

        public List<int> GetLineEndAssets(long plsRowId)
        {
            return GetLineEndAssets((int)plsRowId);
        }

        /// <summary>
        /// Assets at the end of the line, read from LineEndAsset in the Line-to-Asset direction.
        /// </summary>
        public List<int> GetLineEndAssets(int plsRowId)
        {
            List<int> result = new List<int>();

            var list = _dlm.GetRelatedRowIds("LineEndAsset", "Line", plsRowId, "Asset");
            result.AddRange(list);
            list = null;

            return result;
        }

        public List<int> GetAssetInLines(PlantObjectId assetRowId)
        {
            return GetAssetInLines(assetRowId.RowId);
        }

        public List<int> GetAssetInLines(long assetRowId)
        {
            return GetAssetInLines((int)assetRowId);
        }

        /// <summary>
        /// Reverse of GetInLineAssets: the lines that carry the asset inline.
        /// </summary>
        public List<int> GetAssetInLines(int assetRowId)
        {
            List<int> result = new List<int>();

            var list = _dlm.GetRelatedRowIds("LineInlineAsset", "Asset", assetRowId, "Line");
            result.AddRange(list);
            list = null;

            return result;
        }
        
        public List<int> GetAssetStartLines(PlantObjectId assetRowId)
        {
            return GetAssetStartLines(assetRowId.RowId);
        }

        public List<int> GetAssetStartLines(long assetRowId)
        {
            return GetAssetStartLines((int)assetRowId);
        }

        /// <summary>
        /// Lines that start at the asset; the same relationship GetInlineObjectPLS reads for its
        /// start lines.
        /// </summary>
        public List<int> GetAssetStartLines(int assetRowId)
        {
            List<int> result = new List<int>();

            var list = _dlm.GetRelatedRowIds("LineStartAsset", "Asset", assetRowId, "Line");
            result.AddRange(list);
            list = null;

            return result;
        }

        public List<int> GetAssetEndLines(PlantObjectId assetRowId)
        {
            return GetAssetEndLines(assetRowId.RowId);
        }

        public List<int> GetAssetEndLines(long assetRowId)
        {
            return GetAssetEndLines((int)assetRowId);
        }

        /// <summary>
        /// Lines that end at the asset; the same relationship GetInlineObjectPLS reads for its end
        /// lines.
        /// </summary>
        public List<int> GetAssetEndLines(int assetRowId)
        {
            List<int> result = new List<int>();

            var list = _dlm.GetRelatedRowIds("LineEndAsset", "Asset", assetRowId, "Line");
            result.AddRange(list);
            list = null;

            return result;
        }
        #region Private properties
        /// <summary>
        /// Uses the project's PnId relationship-types template when one is set, and otherwise falls
        /// back to the default P&amp;ID template file name. An empty or whitespace-only value
        /// counts as not set.
        /// </summary>
        internal string PIDRelationshipTypesTemplateFile
        {
            get
            {
                string result = ACPRelationshipTypes.Instance.ProjectRelationshipTypesTemplateFile(FenroNor.ElriTor.ProjectPartType.PnId);

                if (!String.IsNullOrWhiteSpace(result))
                {
                    return result;
                }

                return ACPRelationshipTypes.Instance.TemplatePidRelationshipTypesFileName;
            }
        }
        #endregion Private properties

        /// <summary>
        /// Returns the ParamOnLine property as a double, or 0.0 when it has no value, so a missing
        /// value cannot be told apart from a stored zero.
        /// </summary>
        public double GetParamOnline(PlantObjectId plantObjId)
        {
            double? obInLine = GetObjectPropertyAsDouble(plantObjId, "ParamOnLine");
            if (obInLine.HasValue)
            {
                return obInLine.Value;
            }
            return 0.0;
        }
    }
}
