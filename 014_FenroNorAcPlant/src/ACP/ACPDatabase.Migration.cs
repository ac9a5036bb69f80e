/*
 * Copies objects, tags, object types and relationships from an external ACP database into a target
 * PnP database, and keeps status flags as marker rows in that database. MigrateACPDatabase runs
 * the copy: it creates tables the target lacks, reloads relationship types from the external
 * database, and pairs external drawings with target drawings by drawing GUID. For each pair it
 * copies every linked object and then its data link, object type, tags and relationships. The
 * static _migratedPnpIds map (old row id to new row id) is filled as objects are copied and read
 * when relationships are resolved. Every added, changed or deleted row id goes into the caller's
 * PnPRowIdArray, and the map is written to ACPMigratedPnpIds at the end. StatusFromDbGet and
 * StatusFromDbSet use that same table, keyed by marker values near Int32.MinValue.
 */
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using DevExpress.XtraSplashScreen;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolResources.Resources;
using System.Linq;
using VDF=Autodesk.ProcessPower;

namespace FenroNor.AcPlant.ACP
{
    public partial class ACPDatabase : IACPDatabase, IDisposable, IObjectDataAccessor
    {
        static PnPDatabase _migrateIntoDbPnPDatabase = null;

        #region Migrate from Access to Sqlite

        /// <summary>
        /// Static map from external row id to the new row id in the target database, shared by all
        /// instances. It is first filled from MigratedPnpIds when the first object is copied and is
        /// never cleared here, so entries from an earlier migration in the same process stay in it
        /// and are written out again.
        /// </summary>
        static Dictionary<int, int> _migratedPnpIds = null;

        /// <summary>
        /// Returns false at once when either database is null. Otherwise it returns true only if
        /// migrateIntoPnpRowIdArray ends up holding at least one row id. hasRelationshipProblems is
        /// only ever set to true, never reset, so the caller must start it at false. Any exception
        /// is logged and rethrown, and row ids appended before the failure stay in the array.
        /// </summary>
        public bool MigrateACPDatabase(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase, 
            PnPRowIdArray migrateIntoPnpRowIdArray, SplashScreenManager migratingACPProcessPowerWaitFormManager,
            ref bool hasRelationshipProblems)
        {
            bool returnValue = false;
            bool isMigrated = false;

            try
            {
                string progressText = PlantToolsResources.UpdatingDatabaseProperties;
                string progressBarText = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + progressText;
                // These two tables are not created in the target database. Their content arrives
                // another way: ACPObjectInfo as the PT_ObjectType column of each copied row, and
                // ACPRelationships as relationships added through AddRelationshipInternal.
                List<string> skipTables = new List<string> { "ACPObjectInfo", "ACPRelationships" };

                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null)
                {
                    CheckTableBaseColumns(migrateIntoDbPnPDatabase);

                    foreach (PnPTable externalAcpTable in externalAcpPnPDatabase.Tables)
                    {
                        // A table is created only when the target has none of that name. A table
                        // that already exists keeps its own schema and is not merged with the
                        // external one.
                        if (!migrateIntoDbPnPDatabase.Tables.Contains(externalAcpTable.Name) && !skipTables.Contains(externalAcpTable.Name))
                        {
                            progressText = string.Format(PlantToolsResources.CreatingClass, externalAcpTable.Name);
                            progressBarText = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + progressText;

                            migratingACPProcessPowerWaitFormManager.SetWaitFormDescription(progressBarText);

                            CreateNewTable(externalAcpTable);
                        }
                    }

                    // Copy ACPRelationshipTypes from existing Database to migration Database
                    MigrateACPDatabase_CopyACPRelationshipTypes(externalAcpPnPDatabase, migrateIntoDbPnPDatabase, migrateIntoPnpRowIdArray);

                    // By this point the relationship types have been reloaded from the external
                    // database. This must happen before any object is copied, because the
                    // relationship step inside the loop adds relationships under those types.
                    progressText = PlantToolsResources.GettingDrawingData;
                    progressBarText = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + progressText;
                    migratingACPProcessPowerWaitFormManager.SetWaitFormDescription(progressBarText);

                    // Maps an external drawing row id to the matching target drawing row id. It
                    // also always holds the pair -1 to -1 for project-level objects, so it is
                    // non-empty here. External drawings with no GUID match in the target are
                    // absent, and their objects are not copied.
                    Dictionary<int, int> dwgIds = MigrateACPDatabase_GetDwgIds(externalAcpPnPDatabase, migrateIntoDbPnPDatabase); // <ExternalDwg, MigratedDwg>
                    Dictionary<int, PnPRow> dwgObjectRows = null;

                    List<int> dwgObjectIds = new List<int>();
                    int dwgCounter = 0;

                    if (dwgIds != null && dwgIds.Count > 0)
                    {
                        // This can be null when the external database has no ACPObjectInfo table
                        // or the table has no rows. CopyACPObjectInfos then copies no object
                        // types.
                        Dictionary<int, PnPRow> acpObjectInfoRows = MigrateACPDatabase_GetACPObjectInfos(externalAcpPnPDatabase);

                        foreach (KeyValuePair<int, int> pair in dwgIds)
                        {
                            dwgCounter++;

                            progressText = string.Format(PlantToolsResources.MigratingDrawingData, dwgCounter, dwgIds.Count);
                            progressBarText = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + progressText;

                            migratingACPProcessPowerWaitFormManager.SetWaitFormDescription(progressBarText);

                            // ExternalAcpDrawingId, MigratedDrawingDataBaseId
                            int externalDwgId = pair.Key;
                            int migratedDataBaseDwgId = pair.Value;

                            // When the key is -1 this returns objects that have no data link at
                            // all. Otherwise it returns objects linked to that drawing. It returns
                            // null when there are none.
                            dwgObjectRows = MigrateACPDatabase_GetDwgObjects(externalAcpPnPDatabase, externalDwgId);

                            if (dwgObjectRows != null && dwgObjectRows.Count > 0)
                            {
                                foreach (KeyValuePair<int, PnPRow> kv in dwgObjectRows)
                                {
                                    int rowId = kv.Key;
                                    int newRowId = MigrateACPDatabase_CopyObject(externalAcpPnPDatabase, migrateIntoDbPnPDatabase, kv, migrateIntoPnpRowIdArray);

                                    // Add MigratedPnpId
                                    if (_migratedPnpIds == null)
                                        _migratedPnpIds = MigratedPnpIds;
                                    // The mapping is recorded before relationships are copied. A
                                    // relationship between this object and one already copied can
                                    // then be resolved now. A relationship to an object copied
                                    // later is skipped now and added when that object is copied,
                                    // because the relationship query matches either side. For
                                    // example, with 10 copied first, the relationship 10–20 is
                                    // skipped; when 20 is copied the same row is found again and
                                    // both ends are mapped.
                                    _migratedPnpIds[rowId] = newRowId;
                                    isMigrated = true;

                                    if (!dwgObjectIds.Contains(rowId))
                                        dwgObjectIds.Add(rowId);

                                    // Add new DataLinksRecord
                                    int newDataLinksRecord = AddDataLinkRecord(newRowId, migratedDataBaseDwgId, kv.Value.Table.Name);
                                    // The data link record ties the new row to the target drawing
                                    // id. For project-level objects that id is -1.
                                    migrateIntoPnpRowIdArray.AddLast(newDataLinksRecord);
                                    if (!dwgObjectIds.Contains(rowId))
                                        dwgObjectIds.Add(rowId);

                                    //Copy ACPObjectInfo
                                    MigrateACPDatabase_CopyACPObjectInfos(externalAcpPnPDatabase, migrateIntoDbPnPDatabase, acpObjectInfoRows, rowId, newRowId, migrateIntoPnpRowIdArray);

                                    // Copy objects with tags
                                    MigrateACPDatabase_CopyTag(externalAcpPnPDatabase, migrateIntoDbPnPDatabase, dwgObjectRows, rowId, newRowId, migrateIntoPnpRowIdArray);

                                    // Copy references between objects
                                    MigrateACPDatabase_CopyACPRelationship(externalAcpPnPDatabase, migrateIntoDbPnPDatabase, dwgObjectRows, rowId, newRowId, migrateIntoPnpRowIdArray,
                                        ref hasRelationshipProblems);
                                }
                            }
                        }
                    }

                    // The map is written only when at least one object was copied in this call.
                    if (isMigrated)
                        MigrateACPDatabase_WriteMigratedPnIds(migrateIntoDbPnPDatabase, _migratedPnpIds, migrateIntoPnpRowIdArray);
                    returnValue = migrateIntoPnpRowIdArray != null && migrateIntoPnpRowIdArray.Count > 0;
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error("MigrateACPDatabase (2): " + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Pairs external and target drawings by the text of their PnPDrawingGuid values. For
        /// example, external drawing row 5 and target row 12 that share a GUID give the entry 5→12.
        /// If several target rows match, the first one is used. The method returns null only when a
        /// database is null.
        /// </summary>
        private Dictionary<int, int> MigrateACPDatabase_GetDwgIds(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase)
        {
            Dictionary<int, int> returnValue = null;

            try
            {
                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null)
                {
                    if (returnValue == null)
                        returnValue = new Dictionary<int, int>();

                    if (externalAcpPnPDatabase.Tables.Contains("PnPDrawings") && migrateIntoDbPnPDatabase.Tables.Contains("PnPDrawings"))
                    {
                        PnPTable externalTable = externalAcpPnPDatabase.Tables["PnPDrawings"];
                        PnPTable migratedTable = migrateIntoDbPnPDatabase.Tables["PnPDrawings"];

                        foreach (PnPRow externalRow in externalTable.Select())
                        {
                            object drawingGuid = externalRow["PnPDrawingGuid"];

                            if (drawingGuid != null)
                            {
                                string str = drawingGuid.ToString();
                                // The GUID text is quoted in the filter, because it is compared as
                                // a string value.
                                string lookForRow = string.Format("{0}='{1}'", "PnPDrawingGuid", str);
                                PnPRow[] migratedRows = migratedTable.Select(lookForRow);

                                if (migratedRows != null && migratedRows.Length > 0)
                                    returnValue[externalRow.RowId] = migratedRows[0].RowId;
                            }
                        }
                        
                    }

                    // This entry is added even when either PnPDrawings table is missing, so
                    // unassigned objects are still migrated.
                    returnValue[-1] = -1; // Support unassigned objects that belongs to project, not to a drawing
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error("MigrateACPDatabase (GetDwgIds): " + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Indexes ACPObjectInfo rows by their RowId column, which holds the id of the object they
        /// describe. CopyACPObjectInfos later looks them up by the object's old row id. A later row
        /// with the same RowId replaces an earlier one. Returns null when the table is missing or
        /// has no rows with a RowId.
        /// </summary>
        private Dictionary<int, PnPRow> MigrateACPDatabase_GetACPObjectInfos(PnPDatabase externalAcpPnPDatabase)
        {
            Dictionary<int, PnPRow> returnValue = null;

            try
            {
                if (externalAcpPnPDatabase != null && externalAcpPnPDatabase.Tables.Contains("ACPObjectInfo"))
                {
                    foreach (PnPRow externalRow in externalAcpPnPDatabase.Tables["ACPObjectInfo"].Select())
                    {
                        object value = externalRow["RowId"];

                        if (value != null)
                        {
                            if (returnValue == null)
                                returnValue = new Dictionary<int, PnPRow>();

                            int rowId = Convert.ToInt32(value);

                            returnValue[rowId] = externalRow;
                        }
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error("MigrateACPDatabase (GetACPObjectInfos): " + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the external object rows keyed by row id, fetched with GetRow from whichever
        /// table holds them. It works in two modes: -1 selects project-level objects, and any other
        /// value selects objects linked to that drawing. Returns null when nothing is found.
        /// </summary>
        private Dictionary<int, PnPRow> MigrateACPDatabase_GetDwgObjects(PnPDatabase externalAcpPnPDatabase, int externalDwgRowId)
        {
            Dictionary<int, PnPRow> returnValue = null;

            try
            {
                if (externalAcpPnPDatabase != null)
                {
                    if (externalDwgRowId == -1)  // Support unassigned objects that belongs to project, not to a drawing
                    {
                        if (externalAcpPnPDatabase.Tables.Contains("ACPObjectInfo") &&
                            externalAcpPnPDatabase.Tables.Contains("PnPDataLinks"))
                        {
                            // Negative RowId values in ACPObjectInfo are left out of the
                            // project-level set.
                            string lookForRow = string.Format("{0}>=0", "RowId");

                            foreach (PnPRow externalRow in externalAcpPnPDatabase.Tables["ACPObjectInfo"].Select(lookForRow))
                            {
                                int rowId = Convert.ToInt32(externalRow["RowId"]);

                                string lookForRow1 = string.Format("{0}={1}", "RowId", rowId);
                                PnPRow[] objectDataLinksRows = externalAcpPnPDatabase.Tables["PnPDataLinks"].Select(lookForRow1);

                                // Only objects with no PnPDataLinks row count as project-level.
                                // Objects that have a link are copied with their drawing instead,
                                // so no object is copied twice through this branch.
                                if (objectDataLinksRows == null || objectDataLinksRows.Length <= 0)
                                {
                                    PnPRow oneRow = externalAcpPnPDatabase.GetRow(rowId);

                                    if (oneRow != null)
                                    {
                                        if (returnValue == null)
                                            returnValue = new Dictionary<int, PnPRow>();

                                        returnValue[rowId] = oneRow;
                                    }
                                }

                            }
                        }
                    }
                    else if (externalAcpPnPDatabase.Tables.Contains("PnPDataLinks"))
                    {
                        // An object linked more than once to the same drawing appears only once in
                        // the result, because the dictionary is keyed by row id.
                        string lookForRow = string.Format("{0}={1}", "DwgId", externalDwgRowId);

                        foreach (PnPRow externalRow in externalAcpPnPDatabase.Tables["PnPDataLinks"].Select(lookForRow))
                        {
                            int rowId = Convert.ToInt32(externalRow["RowId"]);
                            PnPRow oneRow = externalAcpPnPDatabase.GetRow(rowId);

                            if (oneRow != null)
                            {
                                if (returnValue == null)
                                    returnValue = new Dictionary<int, PnPRow>();

                                returnValue[rowId] = oneRow;
                            }
                        }
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("MigrateACPDatabase (GetDwgObjects: {0}): {1}", externalDwgRowId, ex.Message), ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a new row to the target table with the same name as the source row's table,
        /// creating that table first if needed. It then copies every non-system column value. The
        /// new RowId is read after the row is added to the table, and it is appended to the row id
        /// array. Returns -1 only when a database is null.
        /// </summary>
        private int MigrateACPDatabase_CopyObject(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase,
            KeyValuePair<int, PnPRow> pair, PnPRowIdArray migrateIntoPnpRowIdArray)
        {
            int returnValue = -1;

            try
            {
                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null)
                {
                    int externalRowId = pair.Key;
                    PnPRow externalRow = pair.Value;
                    string externalTableName = externalRow.Table.Name;
                    PnPTable migratedTable = null;

                    if (migrateIntoDbPnPDatabase.Tables.Contains(externalTableName))
                        migratedTable = migrateIntoDbPnPDatabase.Tables[externalTableName];
                    else
                    {
                        migratedTable = CreateNewTable(externalRow.Table);
                    }

                    PnPRow migratedRow = migratedTable.NewRow();
                    migratedTable.Rows.Add(migratedRow);
                    returnValue = migratedRow.RowId;
                    migrateIntoPnpRowIdArray.AddLast(returnValue);

                    // System columns are not copied, so the new row keeps the system values the
                    // target database gave it.
                    foreach (PnPColumn externalColumn in externalRow.Table.AllColumns)
                    {
                        if (!externalColumn.IsSystem)
                        {
                            string propertyName = externalColumn.Name;
                            object propertyValue = externalRow[propertyName];

                            // Set column value
                            migratedRow.SetPropertyValue(propertyName, propertyValue);
                        }
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("MigrateACPDatabase (CopyObject: {0}): {1}", pair.Key, ex.Message), ex);
                throw;
            }
        }

        /// <summary>
        /// Writes the ObjectType value from the object's ACPObjectInfo row into PT_ObjectType of
        /// the new row, but only if that column exists. Returns newPnpId when written and -1
        /// otherwise. CopyObject has already appended newPnpId, so the Contains check keeps it from
        /// being added twice.
        /// </summary>
        private int MigrateACPDatabase_CopyACPObjectInfos(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase,
            Dictionary<int, PnPRow> acpObjectInfoRows, int oldPnpId, int newPnpId, PnPRowIdArray migrateIntoPnpRowIdArray)
        {
            int returnValue = -1;

            try
            {
                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null && acpObjectInfoRows != null && acpObjectInfoRows.ContainsKey(oldPnpId))
                {
                    PnPRow externalRow = acpObjectInfoRows[oldPnpId];

                    if (externalRow != null)
                    {
                        object objectType = externalRow["ObjectType"];
                        PnPRow migratedRow = migrateIntoDbPnPDatabase.GetRow(newPnpId);

                        if (migratedRow != null && migratedRow.Table.AllColumns.Contains("PT_ObjectType"))
                        {
                            migratedRow.SetPropertyValue("PT_ObjectType", objectType);
                            returnValue = newPnpId;
                        }

                        if (returnValue != -1 && !migrateIntoPnpRowIdArray.Contains(returnValue))
                            migrateIntoPnpRowIdArray.AddLast(returnValue);
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("MigrateACPDatabase (CopyACPObjectInfos: {0}): {1}", oldPnpId, ex.Message), ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a tag registry entry for the new row for every PnPTagRegistry row of the old id, so
        /// an object with several tags gets them all.
        /// </summary>
        private void MigrateACPDatabase_CopyTag(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase,
            Dictionary<int, PnPRow> dwgObjectRows, int oldPnpId, int newPnpId, PnPRowIdArray migrateIntoPnpRowIdArray)
        {
            try
            {
                // Copy objects with tags
                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null)
                {
                    PnPTable tagRegistryTable = externalAcpPnPDatabase.Tables["PnPTagRegistry"];
                    string lookForRow = string.Format("{0}={1}", "RowId", oldPnpId);

                    foreach (PnPRow tagRegistryRow in tagRegistryTable.Select(lookForRow))
                    {
                        object tag = tagRegistryRow["Tag"];
                        SetTagRegistryEntry(newPnpId, tag, migrateIntoPnpRowIdArray);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("MigrateACPDatabase (CopyTag: {0}): {1}", oldPnpId, ex.Message), ex);
                throw;
            }
        }

        // Get old ACP RelationShips and set corresponding new ACP RelationShips to migrateIntoDbPnPDatabase
        private bool MigrateACPDatabase_CopyACPRelationship(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase,
            Dictionary<int, PnPRow> dwgObjectRows, int oldPnpId, int newPnpId, PnPRowIdArray migrateIntoPnpRowIdArray,
            ref bool hasRelationshipProblems)
        {
            // These are declared outside the try block so the catch can log the pair of ids that
            // failed.
            int rowId1 = -1;
            int rowId2 = -1;
            bool returnValue = false;

            try
            {
                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null && dwgObjectRows != null)
                {
                    PnPTable acpRelationshipTable = externalAcpPnPDatabase.Tables["ACPRelationships"];
                    string lookForRow = null;
                    // Selects every relationship in which the old id is on either side. For
                    // example, oldPnpId 10 gives "RowId1=10 or RowId2=10".
                    lookForRow = string.Format("{0}={2} or {1}={2}", "RowId1", "RowId2", oldPnpId);

                    // Loop through ACP relationship with oldPnPId on either side. The relations is an external database
                    foreach (PnPRow acpRelationshipRow in acpRelationshipTable.Select(lookForRow))
                    {
                        string relName = acpRelationshipRow["RelationshipName"].ToString();
                        string role1 = acpRelationshipRow["Role1"].ToString();
                        string role2 = acpRelationshipRow["Role2"].ToString();

                        // Lightweight connections. OldPnpId can be a DataLink, but connections are considered AcpObjects.
                        // Lightweight connections is a bit in advance and does not determine correct ObjectType and ObjectId.
                        PlantObjectId objectId1 = PlantObjectId.Null;
                        object value1 = acpRelationshipRow["RowId1"];
                        rowId1 = value1 != null && value1 != DBNull.Value ? Convert.ToInt32(value1) : -1;
                        int objectId = Math.Abs(rowId1);
                        // A negative RowId marks an object already in the target database, looked
                        // up there by its absolute value with type Placed. A positive RowId is looked
                        // up in the external database with type NonGraphicalNotPlaced. For example, -42 reads row 42
                        // of the target database and 42 reads row 42 of the external one.
                        PlantObjectType objectType =  rowId1 < 0 ? PlantObjectType.Placed : PlantObjectType.NonGraphicalNotPlaced;
                        PnPRow objectRow1 = (rowId1 < 0 ? migrateIntoDbPnPDatabase.GetRow(objectId) : externalAcpPnPDatabase.GetRow(objectId));
                        bool row1Exists = objectRow1 != null;

                        PlantObjectId objectId2 = PlantObjectId.Null;
                        object value2 = acpRelationshipRow["RowId2"];
                        rowId2 = value2 != null && value2 != DBNull.Value ? Convert.ToInt32(value2) : -1; //id for connected object
                        int objectId_2 = Math.Abs(rowId2);
                        PlantObjectType objectType_2 = rowId2 < 0 ? PlantObjectType.Placed : PlantObjectType.NonGraphicalNotPlaced; //Prepare for lightweight connections
                        PnPRow objectRow2 = (rowId2 < 0 ? migrateIntoDbPnPDatabase.GetRow(objectId_2) : externalAcpPnPDatabase.GetRow(objectId_2));
                        bool row2Exists = objectRow2 != null;

                        // Could not find objects on both sides of the Relationship. It didnt't exist. It'll be removed and dummy objects cannot be added
                        if (row1Exists && row2Exists)
                        {
                            // A partner not yet copied links this relationship when it is copied itself
                            if ((rowId1 >= 0 && !_migratedPnpIds.ContainsKey(rowId1)) || (rowId2 >= 0 && !_migratedPnpIds.ContainsKey(rowId2)))
                                continue;

                            // There was an object with this id in the external database, get the corresponding id in the migrated database
                            objectId = _migratedPnpIds.ContainsKey(rowId1) ? _migratedPnpIds[rowId1] : objectId;
                            // A mapped row id is replaced by its new target id. For example,
                            // rowId1 10 copied as 57 gives 57. An id that is not in the map keeps
                            // its absolute value. The GUID and class name come from the row read
                            // above, which for a positive id is the external row.
                            objectId1 = new PlantObjectId(objectId, objectRow1.RowGuid.ToString(), objectType, objectRow1.ClassName);

                             objectId_2 = _migratedPnpIds.ContainsKey(rowId2) ? _migratedPnpIds[rowId2] : objectId_2;
                             objectId2 = new PlantObjectId(objectId_2, objectRow2.RowGuid.ToString(), objectType_2, objectRow2.ClassName);

                             // Only the result of the last relationship added is returned. A
                             // relationship skipped or logged leaves the previous value in place.
                             returnValue = AddRelationshipInternal(relName, objectId1, role1, objectId2, role2, false);
                        }
                        else 
                        {
                            // Builds a reason that names each missing side and the database it was
                            // looked up in. For example, a missing -42 reads "<42> does not exist
                            // inside database <ProcessPower>". The relationship is skipped and
                            // logged at info level, not thrown, and the caller is told through
                            // hasRelationshipProblems.
                            string why = null;

                            if (!row1Exists)
                                why = string.Format("<{0}> does not exist inside database <{1}>", objectId, (rowId1 < 0 ? "ProcessPower" : "ACPProcessPower"));
                            if (!row2Exists)
                                why = string.Format("{0}{1}<{2}> does not exist inside database <{3}>", why, (!string.IsNullOrEmpty(why) ? " and " : string.Empty), objectId_2, 
                                    (rowId2 < 0 ? "ProcessPower" : "ACPProcessPower"));

                            Log.Info(string.Format("Relationship {0}/{1} could not be migrated because {2}.", rowId1, rowId2, why));
                            hasRelationshipProblems = true;
                        }
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("MigrateACPDatabase (CopyACPRelationship: {0}/{1}): {2}", rowId1, rowId2, ex.Message), ex);
                throw;
            }
        }
        /// <summary>
        /// Listeners are first notified with null types and then with the types loaded from the
        /// external database for the main database's part type. After that, UpdatePnpRelationShips
        /// brings the PnP relationships in line with the loaded types. _relTypes keeps the external
        /// types after the migration.
        /// </summary>
        private void MigrateACPDatabase_CopyACPRelationshipTypes(PnPDatabase externalAcpPnPDatabase, PnPDatabase migrateIntoDbPnPDatabase,
            PnPRowIdArray migrateIntoPnpRowIdArray)
        {
            Dictionary<string, string> renamedRels = new Dictionary<string, string>();
            renamedRels.Add("InLineAsstes", "InLineAssets");

            try
            {
                // Update Runtime Cache
                if (externalAcpPnPDatabase != null && migrateIntoDbPnPDatabase != null)
                {
                    RaiseACPRelationshipTypesChanged(null, ACPRelationshipTypesChangedArgs.CollaborationMode.Update, this._mainDb.PartType);
                    _relTypes = ACPRelationshipTypes.Instance.Load(this._mainDb.PartType, externalAcpPnPDatabase);
                    RaiseACPRelationshipTypesChanged(_relTypes, ACPRelationshipTypesChangedArgs.CollaborationMode.Update, this._mainDb.PartType);

                    UpdatePnpRelationShips(_relTypes);
                }
            }
            catch (Exception ex)
            {
                Log.Error("MigrateACPDatabase (CopyACPRelationshipTypes): " + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Does nothing when the target has no ACPMigratedPnpIds table. Otherwise it deletes every
        /// existing row and writes one row per map entry. The loop reads the static
        /// _migratedPnpIds, which is the same object the caller passes as migratedPnpIds.
        /// </summary>
        private void MigrateACPDatabase_WriteMigratedPnIds(PnPDatabase migrateIntoDbPnPDatabase,
            Dictionary<int, int> migratedPnpIds, PnPRowIdArray migrateIntoPnpRowIdArray)
        {
            try
            {
                if (migrateIntoDbPnPDatabase != null && migratedPnpIds != null && migratedPnpIds.Count > 0)
                {
                    PnPTable migratedPnpIdsTable = null;

                    if (migrateIntoDbPnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
                    {
                        migratedPnpIdsTable = migrateIntoDbPnPDatabase.Tables["ACPMigratedPnpIds"];

                        foreach (PnPRow pnpIdRow in migratedPnpIdsTable.Select())
                        {
                            // The ids of deleted rows also go into the array, so their removal is
                            // part of the change set.
                            migrateIntoPnpRowIdArray.AddLast(pnpIdRow.RowId);
                            pnpIdRow.Delete();
                        }

                        foreach (KeyValuePair<int, int> pair in _migratedPnpIds)
                        {
                            PnPRow newRow = migratedPnpIdsTable.NewRow();

                            newRow.SetPropertyValue(MigratedPnpIdsTableOldCol, pair.Key);
                            newRow.SetPropertyValue(MigratedPnpIdsTableNewCol, pair.Value);

                            migratedPnpIdsTable.Rows.Add(newRow);
                            migrateIntoPnpRowIdArray.AddLast(newRow.RowId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("MigrateACPDatabase (WriteMigratedPnIds): " + ex.Message, ex);
                throw;
            }
        }


        #endregion Migrate from Access to Sqlite

        /// <summary>
        /// Returns a cached flag: when isStatusChecked is already true, the database is not read.
        /// Otherwise it looks up rows in the current project part whose old-id column equals
        /// markerKey. It sets isStatusChecked to true and keeps the rows in statusCheckedRows when
        /// any are found, and to false when none are. If there is no current project or no part of
        /// that name, the flag is left as it was, possibly null, and false is returned.
        /// </summary>
        public static bool StatusFromDbGet(string projectPart, int markerKey, ref bool? isStatusChecked, ref PnPRow[] statusCheckedRows)
        {
            if (!isStatusChecked.HasValue || !isStatusChecked.Value)
            {
                if (PlantApplication.CurrentProject != null)
                {
                    // The project part is looked up by name, for example the value passed as
                    // projectPart.
                    Autodesk.ProcessPower.ProjectManager.Project project = PlantApplication.CurrentProject.ProjectParts[projectPart];

                    if (project != null)
                    {
                        isStatusChecked = false;
                        PnPDatabase database = project.DataLinksManager.GetPnPDatabase();

                        if (database != null && database.Tables.Contains("ACPMigratedPnpIds"))
                        {
                            PnPTable migratedPnpIdsTable = database.Tables["ACPMigratedPnpIds"];
                            string lookForRow = string.Format("{0}={1}", MigratedPnpIdsTableOldCol, markerKey);
                            statusCheckedRows = migratedPnpIdsTable.Select(lookForRow);

                            if (statusCheckedRows != null && statusCheckedRows.Length > 0)
                                isStatusChecked = true;
                        }
                    }
                }
            }

            return isStatusChecked.HasValue && isStatusChecked.Value;
        }

        /// <summary>
        /// First makes sure ACPMigratedPnpIds and its two long columns exist, accepting schema
        /// changes only when something was added. It then reads the current flag. To set the flag
        /// it adds a marker row; to clear it, it deletes the marker rows. Only the changed row ids
        /// are committed. When no project part of that name exists, nothing changes and nothing is
        /// committed.
        /// </summary>
        public static void StatusFromDbSet(string projectPart, int markerKey, bool value, ref bool? isStatusChecked, ref PnPRow[] statusCheckedRows)
        {
            PnPRowIdArray changedRowIds = new PnPRowIdArray();
            PnPTable migratedPnpIdsTable = null;
            PnPDatabase database = null;
            Autodesk.ProcessPower.ProjectManager.Project project = PlantApplication.CurrentProject.ProjectParts[projectPart];

            if (project != null)
            {
                database = project.DataLinksManager.GetPnPDatabase();

                if (database != null)
                {
                    bool schemaChanged = false;

                    if (database.Tables.Contains("ACPMigratedPnpIds"))
                        migratedPnpIdsTable = database.Tables["ACPMigratedPnpIds"];
                    else
                    {
                        // The new table is based on the PnPBase table and marked with the ISSYSTEM
                        // attribute.
                        migratedPnpIdsTable = new PnPTable("ACPMigratedPnpIds", database.Tables[PnPDatabase.PnPBase], true);
                        database.Tables.Add(migratedPnpIdsTable);
                        migratedPnpIdsTable.SetTableAttribute("ISSYSTEM", "TRUE", "String");
                        schemaChanged = true;
                    }

                    PnPColumns columns = migratedPnpIdsTable.AllColumns;
                    PnPColumn newColumn;

                    if (!columns.Contains(MigratedPnpIdsTableOldCol))
                    {
                        newColumn = new PnPColumn(MigratedPnpIdsTableOldCol, typeof(long), -1);
                        migratedPnpIdsTable.Columns.Add(newColumn);
                        schemaChanged = true;
                    }

                    if (!columns.Contains(MigratedPnpIdsTableNewCol))
                    {
                        newColumn = new PnPColumn(MigratedPnpIdsTableNewCol, typeof(long), -1);
                        migratedPnpIdsTable.Columns.Add(newColumn);
                        schemaChanged = true;
                    }

                    // The schema is accepted before any marker row is added, so the new table and
                    // columns exist when rows are committed.
                    if (schemaChanged)
                        database.AcceptSchemaChanges();
                }
            }

            // This read happens after the schema is ensured. When isStatusChecked is already true,
            // no query runs and statusCheckedRows stays as the caller passed it.
            bool isSet = StatusFromDbGet(projectPart, markerKey, ref isStatusChecked, ref statusCheckedRows);

            // Setting adds one row whose old and new columns both hold markerKey. For example,
            // MigratedMarker maps to itself. isStatusChecked is not changed here, so the next read
            // queries the database and finds the row.
            if (value && !isSet)
            {
                if (migratedPnpIdsTable != null)
                {
                    PnPRow newRow = migratedPnpIdsTable.NewRow();
                    newRow[MigratedPnpIdsTableOldCol] = markerKey;
                    newRow[MigratedPnpIdsTableNewCol] = markerKey;
                    migratedPnpIdsTable.Rows.Add(newRow);
                    int newRowId = newRow.RowId;
                    changedRowIds.AddLast(newRowId);
                }
            }
            else if (!value && isSet && statusCheckedRows != null && statusCheckedRows.Length > 0)
            {
                // Every row found for the marker is deleted, so duplicate marker rows are all
                // removed.
                foreach (PnPRow statusRow in statusCheckedRows)
                {
                    changedRowIds.AddLast(statusRow.RowId);
                    statusRow.Delete();
                }
                isStatusChecked = false;
            }

            // Nothing is committed when the flag already had the requested value.
            if (changedRowIds.Count > 0)
                database.AcceptChanges(changedRowIds);

            // The cached rows are dropped so the next unset reads them again. isStatusChecked
            // keeps its value unless the marker was cleared above.
            statusCheckedRows = null;
        }

        #region Constants
        /// <summary>
        /// Marker keys are consecutive integers starting at Int32.MinValue; BoltDataSyncedMarker,
        /// for example, is Int32.MinValue + 3. They share the old-id column of ACPMigratedPnpIds
        /// with copied row ids, and being negative they cannot equal a non-negative row id.
        /// </summary>
        public static readonly int MigratedMarker = Int32.MinValue; // So no migration is done back and forth between DBs.
        public static readonly int MigratedRemoveACPRelationShipMarker = MigratedMarker + 1; // ACPRelationship obsolete
        public static readonly int MigratedToPnPGuidMarker = MigratedRemoveACPRelationShipMarker + 1;
        public static readonly int BoltDataSyncedMarker = MigratedToPnPGuidMarker + 1;
        public static readonly int SymbolsPaletteMigratedMarker = BoltDataSyncedMarker + 1;
        public static readonly int MigrateNpoDataLinksMarker = SymbolsPaletteMigratedMarker + 1;
        #endregion Constants
        private static readonly List<string> _specialColumns = new List<string>
        {
            "PT_ObjectType"
        };
        public static ACPDatabase Instance { get; private set; } = null;
    }
}
