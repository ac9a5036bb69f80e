/*
 * Helpers over the Plant DataLinksManager that follow relationship tables between row ids, mapping
 * drawings to pipeline, signal-line and P3D line groups, groups to their lines, and lines to their
 * group. Each method takes the manager as a parameter and keeps no state of its own. A lookup that
 * finds no group returns -1. The list-returning methods give an empty list when nothing matches,
 * while the extension methods pass the relationship result through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.PluginUtils
{
    public static class DataLinksManagerUtils
    {
        /// <summary>
        /// Reads every PipeLines row in drawing dwgId and follows PipeLineGroupRelationship from
        /// each one to its groups. Each group id is added once, in the order it is first met, so
        /// two pipelines in one group yield that group a single time. A drawing with no pipelines
        /// gives an empty list.
        /// </summary>
        public static List<int> GetPipeLineGroupsInDrawing(DataLinksManager dlm, int dwgId)
        {
            var pnpLineGroups = new List<int>();
            PnPRowIdArray pnpPipelines = dlm.SelectAcPpRowIds(dwgId, "PipeLines");
            if (pnpPipelines != null)
            {
                foreach (int rowId in pnpPipelines)
                {
                    PnPRowIdArray relatedRowIds = dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", rowId, "PipeLineGroup");
                    if (relatedRowIds != null && relatedRowIds.Count > 0)
                    {
                        foreach (int plg in relatedRowIds)
                        {
                            if (!pnpLineGroups.Contains(plg))
                            {
                                pnpLineGroups.Add(plg);
                            }
                        }
                    }
                }
            }

            return pnpLineGroups;
        }

        /// <summary>
        /// Works the same way as GetPipeLineGroupsInDrawing, using the SignalLines table and
        /// SignalLineGroupRelationship.
        /// </summary>
        public static List<int> GetSignalLineGroupsInDrawing(DataLinksManager dlm, int dwgId)
        {
            var pnpLineGroups = new List<int>();
            PnPRowIdArray pnpSignalLines = dlm.SelectAcPpRowIds(dwgId, "SignalLines");
            if (pnpSignalLines != null)
            {
                foreach (int rowId in pnpSignalLines)
                {
                    PnPRowIdArray relatedRowIds = dlm.GetRelatedRowIds("SignalLineGroupRelationship", "SignalLine", rowId, "SignalLineGroup");
                    if (relatedRowIds != null && relatedRowIds.Count > 0)
                    {
                        foreach (int slg in relatedRowIds)
                        {
                            if (!pnpLineGroups.Contains(slg))
                            {
                                pnpLineGroups.Add(slg);
                            }
                        }
                    }
                }
            }

            return pnpLineGroups;
        }

        /// <summary>
        /// Keeps only the pipelines of the group that have links and whose first linked object has
        /// a DwgId equal to dwgId. A line whose first link points to another drawing is left out,
        /// even if a later link points to dwgId.
        /// </summary>
        public static List<int> GetPipeLineGroupLinesInDrawing(DataLinksManager dlm, int plgId, int dwgId)
        {
            var results = new List<int>();
            PnPRowIdArray rowIds = dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", plgId, "PipeLine");
            if (rowIds != null)
            {
                foreach (int rowId in rowIds)
                {
                    if (dlm.HasLinks(rowId))
                    {
                        if (dlm.FindAcPpObjectIds(rowId).First.Value.DwgId == dwgId)
                        {
                            results.Add(rowId);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Works the same way as GetPipeLineGroupLinesInDrawing, applied to signal lines.
        /// </summary>
        public static List<int> GetSignalLineGroupLinesInDrawing(DataLinksManager dlm, int slgId, int dwgId)
        {
            var results = new List<int>();
            PnPRowIdArray rowIds = dlm.GetRelatedRowIds("SignalLineGroupRelationship", "SignalLineGroup", slgId, "SignalLine");
            if (rowIds != null)
            {
                foreach (int rowId in rowIds)
                {
                    if (dlm.HasLinks(rowId))
                    {
                        if (dlm.FindAcPpObjectIds(rowId).First.Value.DwgId == dwgId)
                        {
                            results.Add(rowId);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the first LineGroup related to the part, or -1 when there is none, so a part in
        /// several groups reports only the first.
        /// </summary>
        public static int GetP3DLineGroupForP3DLine(DataLinksManager dlm, int p3dLineRowId)
        {
            PnPRowIdArray relatedRowIds = dlm.GetRelatedRowIds("P3dLineGroupPartRelationship", "Part", p3dLineRowId, "LineGroup");
            if (relatedRowIds != null && relatedRowIds.Count > 0)
            {
                return relatedRowIds.First.Value;
            }

            return -1;
        }

        /// <summary>
        /// Unlike the helpers that return a list, this passes the relationship result through with
        /// no null check or filtering.
        /// </summary>
        public static PnPRowIdArray GetPipeLineIds(this DataLinksManager dlm, int pipeLineGroup)
        {
            return dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", pipeLineGroup, "PipeLine");
        }

        public static PnPRowIdArray GetSignalLineIds(this DataLinksManager dlm, int signalLineGroup)
        {
            return dlm.GetRelatedRowIds("SignalLineGroupRelationship", "SignalLineGroup", signalLineGroup, "SignalLine");
        }

        public static PnPRowIdArray GetP3dLineGroupParts(this DataLinksManager dlm, int p3DLineGroup)
        {
            return dlm.GetRelatedRowIds("P3dLineGroupPartRelationship", "LineGroup", p3DLineGroup, "Part");
        }

        /// <summary>
        /// Returns the first related group, or -1 when the pipeline has none.
        /// </summary>
        public static int GetPipeLineGroupForPipeLine(DataLinksManager dlm, int pipeLineRowId)
        {
            PnPRowIdArray relatedRowIds = dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", pipeLineRowId, "PipeLineGroup");
            if (relatedRowIds != null && relatedRowIds.Count > 0)
            {
                return relatedRowIds.First.Value;
            }

            return -1;
        }

        public static int GetSignalLineGroupForSignalLine(DataLinksManager dlm, int signalLineRowId)
        {
            PnPRowIdArray relatedRowIds = dlm.GetRelatedRowIds("SignalLineGroupRelationship", "SignalLine", signalLineRowId, "SignalLineGroup");
            if (relatedRowIds != null && relatedRowIds.Count > 0)
            {
                return relatedRowIds.First.Value;
            }

            return -1;
        }

        /// <summary>
        /// Finds the class name of the row and then asks the PnP database whether that table is of
        /// kind className, so a row of a derived class can also match. A null database, an empty
        /// class name, a table that is not found or any exception all give false.
        /// </summary>
        public static bool IsObjectOfType(DataLinksManager dlm, int rowId, string className)
        {
            // Reference this issue for more details: https://forums.autodesk.com/t5/spf-api/dlm-gettableview-has-a-wrong-behavior/m-p/6025666/highlight/true#M2024
            var database = dlm.GetPnPDatabase();
            if (database != null)
            {
                try
                {
                    var table = dlm.GetObjectClassname(rowId);
                    if (string.IsNullOrEmpty(table))
                    {
                        return false;
                    }

                    if (database.Tables.Contains(table) && database.Tables[table].IsKindOf(className))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes the line groups related to the drawing and then scans every
        /// P3dLineGroupPartRelationship row. Only groups that appear in at least one part
        /// relationship are kept, each of them once. A LineGroup value that does not parse as an
        /// int is skipped.
        /// </summary>
        public static List<int> GetP3DLineGroupsInDrawing(DataLinksManager dlm, int dwgId)
        {
            var results = new List<int>();
            PnPRowIdArray p3DLineGroups = dlm.GetRelatedRowIds("P3dDrawingLineGroupRelationship", "Drawing", dwgId, "LineGroup");
            if (p3DLineGroups == null)
            {
                return results;
            }

            var pnpRelationshipCollection = dlm.GetPnPDatabase().RelationshipTypes["P3dLineGroupPartRelationship"].Select();
            foreach (PnPRelationship pnpRelationship in pnpRelationshipCollection)
            {
                object o = pnpRelationship.PropertyValues["LineGroup"];
                if (o != null && int.TryParse(o.ToString(), out int rowId) && p3DLineGroups.Contains(rowId) && !results.Contains(rowId))
                {
                    results.Add(rowId);
                }
            }

            return results;
        }

        /// <summary>
        /// Copies the ids in list order. A null list gives null, and an empty list gives an empty
        /// array.
        /// </summary>
        public static PnPRowIdArray IdListToRowIdArray(List<int> list)
        {
            if (list == null)
            {
                return null;
            }

            var rowIdArray = new PnPRowIdArray();
            foreach (var id in list)
            {
                rowIdArray.AddLast(id);
            }

            return rowIdArray;
        }
    }
}
