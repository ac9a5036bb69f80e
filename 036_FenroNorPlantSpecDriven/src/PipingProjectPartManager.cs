/*
 * Answers piping-project queries against the Plant 3D data links database and the connection
 * configuration: which line groups exist and where, which parts belong to them, how parts and
 * connectors link, where equipment and nozzles are, and which joints fit two end types. Most
 * queries go through the data links manager, either by following a named relationship type from
 * one row id to another or by selecting every row of a table, then filtering by class with
 * IsObjectOfType and returning plain lists of row ids. GetConnectedParts is built on
 * GetPartConnectors and GetConnectorParts, and the class-aware GetJoints is built on the end-type
 * one. Joint lookups reach the connection manager only when the project is a PipingProject, and
 * return an empty list or null otherwise. The class declares no fields of its own, so each call
 * reads the current project data through _project and _dlm.
 */
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;

using log4net;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven
{
    internal class PipingProjectPartManager : ProjectPartManager
    {
        #region Private Properties

        private static ILog Log => LogHelper.Log();

        #endregion

        #region Constructors

        /// <summary>
        /// Passes every argument to the base constructor; nothing piping-specific is set up here.
        /// </summary>
        public PipingProjectPartManager(ProjectManager prjMng, FenroNor.ElriTor.ProjectPartType partType, Autodesk.ProcessPower.ProjectManager.Project project, string partName)
               : base(prjMng, partType, project, partName)
        {

        }

        #endregion

        #region Public Methode

        //
        // PLG

        /// <summary>
        /// Check if row exist as PipeLineGroup
        /// </summary>
        /// <param name="rowId"></param>
        /// <returns></returns>
        public bool IsPLG(int rowId)
        {
            // True when the row's class is P3dLineGroup as judged by IsObjectOfType; it does not
            // check whether the group still has parts, which is what IsPLGValid does.
            return _project.DataLinksManager.IsObjectOfType(rowId, "P3dLineGroup");
        }

        /// <summary>
        /// Check if a PipeLineGroup still valid
        /// </summary>
        /// <param name="rowId"></param>
        /// <returns></returns>
        public bool IsPLGValid(int rowId)
        {
            // A line group counts as valid only while at least one Part row is related to it
            // through P3dLineGroupPartRelationship; a null lookup result is treated like an empty
            // one and gives false.
            var rowIds = _project.DataLinksManager.GetRelatedRowIds("P3dLineGroupPartRelationship", "LineGroup", rowId, "Part");
            if (rowIds != null)
            {
                return rowIds.Count > 0;
            }
            return false;
        }
        /// <summary>
        /// Get all P3dLineGroup rowIds in project
        /// </summary>
        /// <returns></returns>
        public override List<int> GetPipeLineGroupsInProject()
        {
            var rowIds = new List<int>();
            // Scans every P3dLineGroupPartRelationship row rather than a line group table, so only
            // groups that own at least one part are returned, each once, in the order they are
            // first met.
            foreach (PnPRelationship relationship in _project.DataLinksManager.GetPnPDatabase().RelationshipTypes["P3dLineGroupPartRelationship"].Select())
            {
                var lg = relationship.PropertyValues["LineGroup"];
                int lgId;
                // The LineGroup value is read as an object and parsed from its string form; rows
                // whose value is null or not an integer are skipped.
                if (lg != null && int.TryParse(lg.ToString(), out lgId))
                {
                    if (!rowIds.Contains(lgId))
                    {
                        rowIds.Add(lgId);
                    }
                }
            }

            return rowIds;
        }

        /// <summary>
        /// Get all P3dLineGroup rowIds in drawing
        /// </summary>
        /// <param name="dwgId"></param>
        /// <returns></returns>
        public override List<int> GetPipeLineGroupsInDrawing(int dwgId)
        {
            var rowIds = new List<int>();

            var _dlm = _project.DataLinksManager;

            // These are the line groups linked to the drawing; the loop below keeps only those
            // that also appear in a part relationship, giving the intersection of the two sets
            // without duplicates.
            var drwIds = _dlm.GetRelatedRowIds("P3dDrawingLineGroupRelationship", "Drawing", dwgId, "LineGroup");
            foreach (PnPRelationship relationship in _dlm.GetPnPDatabase().RelationshipTypes["P3dLineGroupPartRelationship"].Select())
            {
                var lg = relationship.PropertyValues["LineGroup"];
                int lgId;
                if (lg != null && int.TryParse(lg.ToString(), out lgId))
                {
                    if (drwIds.Contains(lgId) && !rowIds.Contains(lgId))
                    {
                        rowIds.Add(lgId);
                    }
                }

            }

            return rowIds;
        }

        /// <summary>
        /// Get all Drawings for a PipingLineGroup
        /// </summary>
        /// <param name="plgRowId"></param>
        /// <returns></returns>
        public override List<int> GetPipeLineGroupDrawings(int plgRowId)
        {
            var rowIds = new List<int>();

            // Follows the drawing relationship from the line group side and copies the row id
            // array into a new list, which stays empty when no drawings are related.
            var drwIds = _project.DataLinksManager.GetRelatedRowIds("P3dDrawingLineGroupRelationship", "LineGroup", plgRowId, "Drawing");
            if (drwIds != null)
            {
                foreach (int drwId in drwIds)
                {
                    rowIds.Add(drwId);
                }
            }

            return rowIds;
        }

        /// <summary>
        /// Get all P3dLineGroup parts in drawing
        /// </summary>
        /// <param name="dwgId"></param>
        /// <returns></returns>
        public List<int> GetPipeLineGroupPartsInDrawing(int plgId, int dwgId, string partClass)
        {
            var rowIds = new List<int>();

            // A part of the line group is kept only when it has a data link in the given drawing
            // and is of the requested class; for example, partClass "Pipe" with dwgId 5 returns
            // the group's pipes placed in drawing 5.
            var plgIds = _dlm.GetRelatedRowIds("P3dLineGroupPartRelationship", "LineGroup", plgId, "Part");
            if (plgIds != null)
            {
                foreach (int plgPartId in plgIds)
                {
                    if (_dlm.HasLinksInDwg(plgPartId, dwgId) &&
                        _dlm.IsObjectOfType(plgPartId, partClass))
                    {
                        rowIds.Add(plgPartId);
                    }
                }
            }

            return rowIds;
        }

        /// <summary>
        /// Get all P3dLineGroup parts 
        /// </summary>
        /// <param name="dwgId"></param>
        /// <returns></returns>
        public List<int> GetPipeLineGroupParts(int plgId, string partClass)
        {
            var rowIds = new List<int>();

            // Uses the same filter as GetPipeLineGroupPartsInDrawing but without the drawing
            // check, so parts in any drawing or in none are returned.
            var plgIds = _dlm.GetRelatedRowIds("P3dLineGroupPartRelationship", "LineGroup", plgId, "Part");
            if (plgIds != null)
            {
                foreach (int plgPartId in plgIds)
                {
                    if (_dlm.IsObjectOfType(plgPartId, partClass))
                    {
                        rowIds.Add(plgPartId);
                    }
                }
            }

            return rowIds;
        }

        /// <summary>
        /// Create relationship between a PipeLineGroup and a part
        /// </summary>
        /// <param name="plgRowId"></param>
        /// <param name="partRowId"></param>
        public void AddRelationshipBetweenPLGAndPart(int plgRowId, int partRowId)
        {
            // Writes a P3dLineGroupPartRelationship row with the line group in the LineGroup role
            // and the part in the Part role; after that the part counts towards IsPLGValid and the
            // line group listings above.
            DataLinksManager.Relate("P3dLineGroupPartRelationship", "LineGroup", plgRowId, "Part", partRowId);
        }

        public string GetPartDisplayName(PlantObjectId plantObjId)
        {
            // Builds "Tag (ClassName)"; for example, tag P-101 on a Pipe row gives "P-101 (Pipe)".
            // The row id is cast from the PlantObjectId to int for the class lookup.
            string tag01 = GetObjectPropertyAsString(plantObjId, "Tag");
            string className = _dlm.GetObjectClassname((int)plantObjId.RowId);

            return string.Format("{0} ({1})", tag01, className);
        }

        /// <summary>
        /// Get All Parts will connect with a connector, except One Class
        /// </summary>
        /// <param name="partRowId"></param>
        /// <param name="ignoreClass"></param>
        /// <returns></returns>
        public List<int> GetConnectedParts(int partRowId, string ignoreClass)
        {
            // A blank or whitespace class becomes a null list, so the list overload then ignores
            // connectors only.
            List<string> ignoreClasses = null;
            if (!string.IsNullOrWhiteSpace(ignoreClass))
            {
                ignoreClasses = new() { ignoreClass };
            }

            return GetConnectedParts(partRowId, ignoreClasses);
        }

        /// <summary>
        /// Get All Parts will connect with a connector, except List of Classes
        /// </summary>
        /// <param name="partRowId"></param>
        /// <param name="ignoreClass"></param>
        /// <returns></returns>
        public List<int> GetConnectedParts(int partRowId, List<string> ignoreClasses = null)
        {
            var connectedParts = new List<int>();

            // Walks from part to connector to other parts: each connector of the part is asked for
            // its related parts, the starting part is passed as skipId so it is not returned as
            // its own neighbour, and the results are merged without duplicates.
            var connectors = GetPartConnectors(partRowId);
            if (connectors is { Count: > 0 })
            {
                foreach (var connectorRowId in connectors)
                {
                    var parts = GetConnectorParts(connectorRowId, partRowId, ignoreClasses);
                    foreach (var part in parts)
                    {
                        if (!connectedParts.Contains(part))
                        {
                            connectedParts.Add(part);
                        }
                    }
                }
            }

            return connectedParts;
        }

        /// <summary>
        /// Get All Connectors connected with the part
        /// </summary>
        /// <param name="partRowId"></param>
        /// <returns></returns>
        public List<int> GetPartConnectors(int partRowId)
        {
            var rowIds = new List<int>();

            // Get PipeRunComponents connects to IN Connector 
            var rIds1 = _dlm.GetRelatedRowIds("P3dPartConnection", "Part1", partRowId, "Part2");
            // P3dPartConnection is directional, so the part is looked up as Part2 here and as
            // Part1 below; only related rows of class P3dConnector are kept, and duplicates are
            // not removed in this method.
            foreach (int rId in rIds1)
            {
                if (_dlm.IsObjectOfType(rId, "P3dConnector"))
                {
                    rowIds.Add(rId);
                }
            }

            // Get PipeRunComponents connects to OUT Connector 
            var rIds2 = _dlm.GetRelatedRowIds("P3dPartConnection", "Part2", partRowId, "Part1");
            foreach (int rId in rIds2)
            {
                if (_dlm.IsObjectOfType(rId, "P3dConnector"))
                {
                    rowIds.Add(rId);
                }
            }

            return rowIds;
        }

        /// <summary>
        /// Get all parts connected to the connector, in skip be row if
        /// </summary>
        /// <param name="connectorRowId"></param>
        /// <param name="partRowId"></param>
        /// <param name="ignoreClass"></param>
        /// <returns></returns>
        public List<int> GetConnectorParts(int connectorRowId, int skipId = -1, List<string> ignoreClasses = null)
        {
            List<int> parts = new();
            // A null list is replaced by a fresh one, but a list passed in by the caller is used
            // as it is, so P3dConnector is added to the caller's own list below.
            if (ignoreClasses == null)
            {
                ignoreClasses = new List<string>();
            }

            // Connectors are always excluded, so a connector linked to another connector never
            // shows up among the returned parts.
            if (!ignoreClasses.Contains("P3dConnector"))
            {
                ignoreClasses.Add("P3dConnector");
            }

            // Get PipeRunComponents to IN Connector 
            var rIds1 = _dlm.GetRelatedRowIds("P3dPartConnection", "Part1", connectorRowId, "Part2");
            // Both directions of P3dPartConnection feed the same list, which the helper extends in
            // place and keeps free of duplicates.
            GetConnectorParts(rIds1, ref parts, skipId, ignoreClasses);

            // Get PipeRunComponents to OUT Connector 
            var rIds2 = _dlm.GetRelatedRowIds("P3dPartConnection", "Part2", connectorRowId, "Part1");
            GetConnectorParts(rIds2, ref parts, skipId, ignoreClasses);

            return parts;
        }

        private void GetConnectorParts(PnPRowIdArray array, ref List<int> parts, int skipId = -1, List<string> ignoreClasses = null)
        {
            foreach (var rId in array)
            {
                // A skipId of -1 turns skipping off; any other value drops that one row id, which
                // is the starting part when called from GetConnectedParts.
                if ((skipId == -1) || (rId != skipId))
                {
                    bool validObject = true;
                    // A row is rejected as soon as it matches one ignored class, so each row costs
                    // at most one IsObjectOfType lookup per class in the list.
                    if(ignoreClasses != null)
                    {
                        foreach(string ignoreClass in ignoreClasses)
                        {
                            if (_dlm.IsObjectOfType(rId, ignoreClass))
                            {
                                validObject = false;
                                break;
                            }
                        }                        
                    }

                    if (validObject)
                    {
                        // The list is passed by ref so that a null list can be replaced here and
                        // the new list is seen by the caller.
                        if (parts == null)
                        {
                            parts = new List<int>();
                        }

                        if (!parts.Contains(rId))
                        {
                            parts.Add(rId);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Get all Connectors Sub Parts
        /// </summary>
        /// <param name="connectorRowId"></param>
        /// <returns></returns>
        public List<int> GetConnectorSubIds(int connectorRowId)
        {
            List<int> subIds = new();

            // Maps the connector row to its drawing object ids, asks each one for its sub objects,
            // and maps every sub object back to a row id; connector rows among them are left out,
            // and each row id is added only once.
            var ids = _dlm.FindAcPpObjectIds(connectorRowId);
            foreach (PpObjectId id in ids)
            {
                var rIds = _dlm.SelectObjectSubIds(id);
                foreach (PpObjectId rId in rIds)
                {
                    var subRowId = _dlm.FindAcPpRowId(rId);
                    if (subIds.Contains(subRowId) == false)
                    {
                        if (_dlm.IsObjectOfType(subRowId, "P3dConnector"))
                        {
                            continue;
                        }

                        subIds.Add(subRowId);
                    }
                }
            }
            return subIds;
        }

        /// <summary>
        /// Get List of all PipeRunComponents
        /// </summary>
        /// <returns></returns>
        public List<int> GetAllPipeRunComponents()
        {
            // Returns an empty list when there is no data links manager or the project database
            // has no PipeRunComponent table.
            List<int> _rows = new();
            if (_dlm == null)
            {
                return _rows;
            }

            PnPDatabase _db = _dlm.GetPnPDatabase();
            if (_db.Tables.Contains("PipeRunComponent"))
            {
                foreach (PnPRow _row in _db.Tables["PipeRunComponent"].Select())
                {
                    // Only rows with data links are returned, so rows that exist in the database
                    // without a linked drawing object are left out.
                    if (_dlm.HasLinks(_row.RowId))
                    {
                        _rows.Add(_row.RowId);
                    }
                }
            }

            return _rows;
        }

        /// <summary>
        /// Get List of all Fasteners
        /// </summary>
        /// <returns></returns>
        public List<int> GetAllFasteners()
        {
            // Follows the same pattern as GetAllPipeRunComponents, applied to the Fasteners table.
            List<int> _rows = new();
            if (_dlm == null)
            {
                return _rows;
            }

            PnPDatabase _db = _dlm.GetPnPDatabase();
            if (_db.Tables.Contains("Fasteners"))
            {
                foreach (PnPRow _row in _db.Tables["Fasteners"].Select())
                {
                    if (_dlm.HasLinks(_row.RowId))
                    {
                        _rows.Add(_row.RowId);
                    }
                }
            }

            return _rows;
        }

        //
        // EQ

        /// <summary>
        /// Get all Equipment in project
        /// </summary>
        /// <returns></returns>
        public override List<int> GetAllEquipmentInProject()
        {
            var rowIds = new List<int>();

            // Unlike the piping lists, every Equipment row is returned whether or not it has data
            // links, and the table is indexed directly without a Contains check.
            PnPRowCollection rows = _dlm.GetPnPDatabase().Tables["Equipment"].Select();
            foreach (PnPRow row in rows)
            {
                rowIds.Add(row.RowId);
            }

            return rowIds;
        }

        /// <summary>
        /// Get all Equipment in drawing
        /// </summary>
        /// <param name="dwgId"></param>
        /// <returns></returns>
        public override List<int> GetEquipmentInDrawing(int dwgId)
        {
            // Builds a two-level inner join: the inner join pairs PnPDataLinks rows with the
            // PnPDrawings row whose PnPID equals dwgId, and the outer join pairs Equipment rows
            // with those links.
            PnPDatabase db = _dlm.GetPnPDatabase();

            // Query where DwgID = Drawing.PnPID
            PnPTableQuerySpecification tableSpec1 = new PnPTableQuerySpecification("PnPDrawings");
            // The filter text reads "PnPID=<dwgId>"; for example, dwgId 12 gives "PnPID=12".
            tableSpec1.Filter = string.Format("{0}={1}", "PnPID", dwgId);
            // Query Equipment with RowId from PnPDataLinks
            PnPTableQuerySpecification tableSpec2 = new PnPTableQuerySpecification("Equipment");
            // Query Drawing with DwgID from PnPDataLinks
            PnPEqualJoinQuerySpecification w1 = new PnPEqualJoinQuerySpecification();
            w1.RightJoinColumns = new System.Collections.Specialized.StringCollection();
            w1.RightJoinColumns.Add(PnPDatabase.PnPID);
            w1.RightQuerySpecification = tableSpec1;
            w1.LeftQuerySpecification = new PnPTableQuerySpecification("PnPDataLinks");
            w1.LeftJoinColumns = new System.Collections.Specialized.StringCollection();
            w1.LeftJoinColumns.Add("DwgId");
            w1.JoinOperation = JoinType.Inner;
            // 
            //          Query Drawings where Drawing.PnPId=DataLinks.DwgId
            //               and 
            //              Query Where DataLinks.RowId = Equipment.RowId <Right>

            PnPEqualJoinQuerySpecification w = new PnPEqualJoinQuerySpecification();
            // Inner join: Equipment.PnPID matched against the data link's RowId, so each result
            // row is a piece of equipment placed in the drawing.
            w.RightJoinColumns = new System.Collections.Specialized.StringCollection();
            w.RightJoinColumns.Add("RowId");
            w.LeftQuerySpecification = tableSpec2;
            w.RightQuerySpecification = w1;
            w.LeftJoinColumns = new System.Collections.Specialized.StringCollection();
            w.LeftJoinColumns.Add(PnPDatabase.PnPID);
            w.JoinOperation = JoinType.Inner;

            var rowIds = new List<int>();

            // Only the PnPID column is selected and each result row's RowId is collected; the
            // using blocks dispose of the query and its results even if reading throws.
            using (PnPQuery query = new PnPQuery(db,
               new PnPQueryDefinition(new System.Collections.Specialized.StringCollection { "PnPID" }, w)))
            {
                using (PnPQueryResults results = query.Execute())
                {
                    while (results.Next())
                    {
                        rowIds.Add(results.CurrentRow.RowId);
                    }
                }
            }

            return rowIds;
        }

        public List<int> GetEquipmentNozzles(int equipId)
        {
            var rowIds = new List<int>();

            // Nozzles are found through AssetOwnership with the equipment as Owner; owned rows of
            // other classes are skipped.
            var eqIds = _dlm.GetRelatedRowIds("AssetOwnership", "Owner", equipId, "Owned");
            foreach (int eqId in eqIds)
            {
                if (_dlm.IsObjectOfType(eqId, "Nozzle"))
                {
                    rowIds.Add(eqId);
                }
            }

            return rowIds;
        }

        public List<int> GetAllNozzlesInProject()
        {
            var rowIds = new List<int>();

            // Returns every Nozzle row in the project, linked or not, with the table indexed
            // directly.
            PnPRowCollection rows = _dlm.GetPnPDatabase().Tables["Nozzle"].Select();
            foreach (PnPRow row in rows)
            {
                rowIds.Add(row.RowId);
            }

            return rowIds;
        }

        public int GetNozzleEquipment(int nozzleId)
        {
            // Walks AssetOwnership from the Owned side and returns the first owner of class
            // Equipment; -1 means there is no such owner or no ownership rows at all.
            var eqIds = _dlm.GetRelatedRowIds("AssetOwnership", "Owned", nozzleId, "Owner");
            if (eqIds != null && eqIds.Count > 0)
            {
                foreach (int eqId in eqIds)
                {
                    if (_dlm.IsObjectOfType(eqId, "Equipment"))
                    {
                        return eqId;
                    }
                }
            }

            return -1;
        }

        #endregion

        #region Protected Properties


        internal string P3DRelationshipTypesTemplateFile
        {
            get
            {
                // A project-specific relationship template for Piping wins when its path is not
                // blank; otherwise the default P3d relationship types file name is used.
                var headFile = ACPRelationshipTypes.Instance.ProjectRelationshipTypesTemplateFile(FenroNor.ElriTor.ProjectPartType.Piping);
                if (!string.IsNullOrWhiteSpace(headFile))
                {
                    return headFile;
                }

                return ACPRelationshipTypes.Instance.TemplateP3dRelationshipTypesFileName;
            }
        }

        /// <summary>
        /// Returns a list of possible joint between 2 end types
        /// </summary>
        /// <param name="endType1">Conecntion end type of the first part</param>
        /// <param name="endType2">Conecntion end type of the second part</param>
        /// <returns></returns>
        public List<P3dJoint> GetJoints(string endType1, string endType2)
        {

            var joints = new List<P3dJoint>();

            try
            {
                // Joints come from the connection manager configuration and are matched on the two
                // end condition types; a project that is not a PipingProject yields an empty list.
                if (Project is PipingProject prj)
                {
                    // The cast yields null when the project's connection manager is not a
                    // ConnectionManager, and then no joints are collected.
                    ConnectionManager connMgr = prj.ConnectionManager as ConnectionManager;
                    if (connMgr != null)
                    {
                        ArrayList jts = connMgr.Config.Joints.FindJointsForEndConditions(endType1, endType2);
                        if (jts != null)
                        {
                            foreach (P3dJoint jt in jts)
                            {
                                joints.Add(jt);
                            }
                        }
                    }

                    // The unit filter runs only when there are matches: with project units equal
                    // to ImperialMetric only joints flagged IsImperialMetric remain, and with any
                    // other units only unflagged joints remain.
                    if (joints.Count > 0)
                    {
                        //If part file joint set is imperial, we can use only imperial joints and viceversa.
                        bool isImperialMetric = prj.ProjectUnits == ProjectUnitsType.ImperialMetric.ToString();

                        joints = joints.Where(o => o.IsImperialMetric == isImperialMetric).ToList();
                    }
                }

                return joints;
            }
            catch (Exception ex)
            {

                // The exception is logged and whatever the list holds at that point is returned,
                // which may be empty or not yet unit-filtered.
                Log.Error(ex.Message, ex);
                return joints;
            }
        }

        public List<P3dJoint> GetJoints(string endType1, string class1, string endType2, string class2)
        {
            var joints = new List<P3dJoint>();

            try
            {

                // Starts from every joint for the two end types, then keeps a joint only when each
                // side's part type list is null, empty, or has an entry for which
                // IsClassDerivedFromBase with that side's class returns true.
                var all = GetJoints(endType1, endType2);
                if (all != null)
                {
                    foreach (var jt in all)
                    {
                        bool okExist1 = true;
                        // Side 1 is checked against class1 and side 2 against class2, so argument
                        // order matters: swapping the two parts can change the result.
                        if (jt.PartTypes1 != null && jt.PartTypes1.Count > 0)
                        {
                            okExist1 = false;
                            foreach (var part1 in jt.PartTypes1)
                            {
                                okExist1 = _project.DataLinksManager.IsClassDerivedFromBase(part1, class1);
                                if (okExist1)
                                {
                                    break;
                                }
                            }
                        }


                        bool okExist2 = true;
                        if (jt.PartTypes2 != null && jt.PartTypes2.Count > 0)
                        {
                            okExist2 = false;
                            foreach (var part2 in jt.PartTypes2)
                            {
                                okExist2 = _project.DataLinksManager.IsClassDerivedFromBase(part2, class2);
                                if (okExist2)
                                {
                                    break;
                                }
                            }
                        }


                        if (okExist1 && okExist2)
                        {
                            joints.Add(jt);
                        }

                    }
                }

                return joints;

            }
            catch (Exception ex)
            {

                // The exception is logged and the joints accepted before the failure are returned.
                Log.Error(ex.Message, ex);
                return joints;
            }
        }

        /// <summary>
        /// Returns the joint object corresponding to the joint name, or null if not found
        /// </summary>
        /// <param name="jointName">The name of the joint to find</param>
        /// <returns></returns>
        public P3dJoint GetJoint(string jointName)
        {

            P3dJoint joint = null;
            try
            {
                // Looks the name up in the configured joint collection; null comes back when the
                // project is not a PipingProject, has no ConnectionManager, lacks the name, or the
                // lookup throws.
                if (Project is PipingProject prj)
                {
                    ConnectionManager connMgr = prj.ConnectionManager as ConnectionManager;
                    if (connMgr != null)
                    {
                        P3dJointCollection jts = connMgr.Config.Joints;
                        if (jts.Contains(jointName))
                        {
                            joint = jts[jointName];
                        }
                    }
                }

                return joint;

            }
            catch (Exception ex)
            {
                Log.Error("[GetJoint] - error", ex);
                joint = null;
                return joint;
            }
        }


        #endregion
    }
}
