/*
 * Collects the relationships of plant objects from two sources: the data-links row tables and the
 * NPOxUtils lookup. It can also preload every internal relationship type into _relationshipsCache
 * in both directions. It converts between row ids and row GUIDs, choosing the project's own PnP
 * database or the main database either by object type or by the sign of the row id. Migration
 * state is kept as marker rows in the ACPMigratedPnpIds table, and the static MigratedPnpIds map,
 * the migration checks and the marker setters all read or add rows keyed by its old-id column.
 * MigrateRemoveACPRelationShips moves links out of ACP-prefixed relationship types and then drops
 * the emptied types, while MigrateACPDatabase wraps the migration of an external database in a
 * transaction, an edit bracket and a wait form.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;

using log4net;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantToolsCommon.Extensions;

using Autodesk.ProcessPower.DataObjects;

using FenroNor.PlantToolResources.Resources;

namespace FenroNor.AcPlant.ACP
{
   public partial class ACPDatabase : IACPDatabase
   {
      #region relationships

      /// <summary>
      /// Get the list of relationships of a given kind
      /// </summary>
      /// <param name="objId1"></param>
      /// <param name="objRole"></param>
      /// <param name="relations"></param>
      private void GetRelationshipsInternal(PlantObjectId objId1, RelationshipRole objRole, List<Relationship> relations, bool getAll = false, bool isAny = false)
      {
         // Appends to the caller's list every relationship of objId1 across all internal
         // relationship types, using two sources per type: related row ids from the data-links
         // tables, then NPOxUtils results looked up by row GUID. The list is never cleared or
         // deduplicated, so a pair found by both sources is added once by each. objRole says which
         // end of each type objId1 sits at.
         try
         {
            // Placed objects are held by negative row ids here. Convert.ToInt32 throws OverflowException for row ids outside the int range. Every
            // nested catch logs the exception with its level number and rethrows it, so a single
            // failure produces several log entries.
            int rid = RelationshipRowId(objId1);

            try
            {
               // search over all internal relationship-types
               foreach (string relationshipName in InternalRelationshipTypeNames)
               {
                  // GetRelationshipRoles gives the type's two role names and the class each role
                  // holds; class1 and class2 are used below only to filter the NPOxUtils results.
                  string role1;
                  string role2;
                  string class1;
                  string class2;
                  GetRelationshipRoles(relationshipName, out role1, out role2, out class1, out class2);

                  // Example: for a type with roles A and B and objRole Second, the query looks for
                  // objId1's row in role B and reads related ids from role A, and each
                  // Relationship is built with r1 = B and r2 = A.
                  string relationshipRole1 = role1;
                  string relationshipRole2 = role2;

                  // For Second the roles are swapped. After the swap, relationshipRole1 is
                  // always the role that objId1 plays and relationshipRole2 is always the other
                  // end.
                  if (objRole == RelationshipRole.Second)
                  {
                     relationshipRole1 = role2;
                     relationshipRole2 = role1;
                  }

                  // relationshipRole1: role of objId1
                  // relationshipRole2: other role

                  // search all 'relationshipTypeNames'
                  List<string> relationshipTypeNames = new List<string>(){ relationshipName };

                  try
                  {
                     // The list holds just the current type name, so this loop runs once per outer
                     // iteration.
                     foreach (var relationshipTypeName in relationshipTypeNames)
                     {
                        try
                        {
                           // to get all we need to do a select (here simplified)
                           PnPRowIdArray relatedRowIds = ACPDataLinksManager.GetRelatedRowIds(relationshipTypeName, relationshipRole1, rid, relationshipRole2);
                           try
                           {
                              // A null or empty result adds nothing from this source, but the
                              // NPOxUtils lookup below still runs for this type.
                              if (relatedRowIds is object && relatedRowIds.Count > 0)
                              {
                                 foreach (int relatedRowId in relatedRowIds)
                                 {
                                    var relatedPlantId = this.RowIdToPlantObjectId(relatedRowId);
                                    var r1 = relationshipRole1;
                                    var r2 = relationshipRole2;
                                    // relationships that are to be removed are ignored
                                    if (!(NPOxUtils?.HasRelationshipsRemoveTask(objId1, relatedPlantId) ?? false))
                                    {
                                       // Relationships from this source keep objId1 as it was
                                       // passed in, and their type name comes from the data-links
                                       // query itself.
                                       Relationship r = new Relationship(objId1, relatedPlantId, relationshipTypeName, r1, r2, true);
                                       relations.Add(r);
                                    }
                                 }
                              }
                           }
                           catch (Exception ex)
                           {
                              Log.Error("... 1 ... " + ex.Message, ex);
                              throw;
                           }

                           // The role passed on depends on objRole: Main (objId1 owns) asks
                           // for its children (Child), Second for its owners (Owner), and any
                           // other value for Any. A null NPOxUtils gives null results, which the check
                           // below skips.
                           Dictionary<PlantObjectId, string> results = NPOxUtils?.GetRelationships(objId1.RowGuid, objRole switch { RelationshipRole.Main => RelationshipGetRole.Child, RelationshipRole.Second => RelationshipGetRole.Owner, _ => RelationshipGetRole.Any });
                           // The NPOxUtils query takes only the GUID and the role kind, so it
                           // returns the same pairs for every relationship type and the pairs
                           // carry no type. The class filter below decides which type names a pair
                           // is kept under, and a pair whose classes fit several types is added
                           // once for each.
                           try
                           {
                              if (results is object && results.Count > 0)
                              {
                                 foreach (var result in results)
                                 {
                                    PlantObjectId guid = result.Key;
                                    var r1 = relationshipRole1;
                                    var r2 = relationshipRole2;

                                    // check the objidi ... should be already initialialized (via setAppliedTags)
                                    // We can't work with such items that cannot map to the xml settings

                                    var c1 = objId1;
                                    // Rebuilds the id from its GUID when its class name is blank,
                                    // or when it is not in the XML data cache and has RowId -1
                                    // with a non-blank GUID; the rebuilt id is then passed to
                                    // AssignFrom on the original.
                                    if (!c1.IsInXmlDataCache && (c1.RowId == -1 && !string.IsNullOrWhiteSpace(c1.RowGuid)) || string.IsNullOrWhiteSpace(c1.ClassName)) {
                                       c1 = GenerateId(c1.RowGuid);  // [2022-06-24]  IPlantRelationships can't be instantiated without an objectId in the XMLdata caches
                                       objId1.AssignFrom(c1);  // Strange that this happens at all ... but does no harm  
                                    }

                                    // The same check for the other end; guid here is the result
                                    // key, which is a PlantObjectId and not a string.
                                    var c2 = guid;
                                    if (!c2.IsInXmlDataCache && (c2.RowId == -1 && !string.IsNullOrWhiteSpace(c2.RowGuid)) || string.IsNullOrWhiteSpace(c2.ClassName))
                                    {
                                       c2 = GenerateId(c2.RowGuid);  // [2022-06-24]  IPlantRelationships can't be instantiated without an objectId in the XMLdata caches
                                       guid.AssignFrom(c2);  // Strange that this happens at all ... but does no harm  
                                    }

                                    // Keeps the pair only if both ids are valid and their classes
                                    // fit the type, with the class slots swapped for Second.
                                    // Example: for a type with classes P and Q and objRole Second,
                                    // c1 must be a kind of Q and c2 a kind of P.
                                    if (c1.IsValid && c2.IsValid &&
                                       IsKindOf(c1.ClassName, objRole == RelationshipRole.Second ? class2 : class1) &&
                                       IsKindOf(c2.ClassName, objRole == RelationshipRole.Second ? class1 : class2))
                                    {
                                       // Uses c1 and c2, which are the rebuilt ids whenever
                                       // regeneration ran above.
                                       Relationship r = new Relationship(c1, c2, relationshipTypeName, r1, r2, true);
                                       relations.Add(r);
                                    }
                                 }
                              }
                           }
                           catch (Exception ex)
                           {
                              Log.Error("... 2 ... " + ex.Message, ex);
                              throw;
                           }
                        }
                        catch (Exception ex)
                        {
                           Log.Error("... 3 ... " + ex.Message, ex);
                           throw;
                        }
                     }
                  }
                  catch (Exception ex)
                  {
                     Log.Error("... 4 ... " + ex.Message, ex);
                     throw;
                  }
               }
            }
            catch (Exception ex)
            {
               Log.Error("... 5 ... " + ex.Message, ex);
               throw;
            }
         }
         catch (Exception ex)
         {
            Log.Error("... 6 ... " + ex.Message, ex);
            throw;
         }
      }

      /// <summary>
      /// Load all relationships if known
      /// loads all PlantObjectIds (PnPBase/PlantBase) + relationships + stores them in the
      ///   dictionary ACPDatabase._relationshipsCache
      /// It primarily does this for better performance
      /// </summary>
      private void LoadAllRelationships()
      {
         // Preloads every PnPBase object keyed by RowId so most relationship rows resolve by
         // lookup. Ids not found here are resolved one at a time and added to the map, so each row
         // id maps to a single PlantObjectId object across the whole cache.
         Dictionary<long, PlantObjectId> plantObjectIds = new Dictionary<long, PlantObjectId>();
         foreach (var plantObjectId in GetObjectsOfClassType("PnPBase", null))
         {
            plantObjectIds[plantObjectId.RowId] = plantObjectId;
         }

         // The cache is replaced, not merged, on each run. _allRelationshipsLoaded is set only at
         // the end, so an exception partway through leaves a partly filled cache with the flag
         // unchanged.
         _relationshipsCache = new Dictionary<PlantObjectId, List<Relationship>>();
         PnPRelationshipTypes relationshipTypes = _pnpDatabase.RelationshipTypes;
         foreach (string relationshipName in InternalRelationshipTypeNames)
         {
            // search all 'relationshipTypeNames'
            List<string> relationshipTypeNames = new List<string>();
            relationshipTypeNames.Add(relationshipName);
            foreach (var relationshipTypeName in relationshipTypeNames)
            {
               // A type is read only if its table exists, it is registered in RelationshipTypes
               // and it currently holds relationships; any other type is skipped without a
               // message.
               if (relationshipTypes.Database.DBEngine.TableExists(relationshipTypeName))
               {
                  if (relationshipTypes.Contains(relationshipTypeName))
                  {
                     PnPRelationshipType relationshipType = relationshipTypes[relationshipTypeName];
                     if (relationshipType.HasRelationships)
                     {
                        PnPRelationship[] relationships = relationshipType.Select();

                        string role1;
                        string role2;
                        string class1;
                        string class2;
                        GetRelationshipRoles(relationshipType.Name, out role1, out role2, out class1, out class2);

                        foreach (PnPRelationship relationship in relationships)
                        {
                           // The indexer gives the row id stored in the named role column of this
                           // relationship row.
                           int r1 = relationship[role1];
                           int r2 = relationship[role2];
                           if (!plantObjectIds.TryGetValue(r1, out var plantObjectId1))
                           {
                              plantObjectId1 = RowIdToPlantObjectId(r1);
                              plantObjectIds[r1] = plantObjectId1;
                           }
                           if (!plantObjectIds.TryGetValue(r2, out var plantObjectId2))
                           {
                              plantObjectId2 = RowIdToPlantObjectId(r2);
                              plantObjectIds[r2] = plantObjectId2;
                           }

                           // Each row is stored twice, once under each end. Example: a row with
                           // role1 = 10 and role2 = 20 adds (10, 20, name, role1, role2) to the
                           // list for 10 and (20, 10, name, role2, role1) to the list for 20, so a
                           // lookup from either side finds the entry with its own role first.
                           if (!_relationshipsCache.ContainsKey(plantObjectId1) || _relationshipsCache[plantObjectId1] == null)
                           {
                              _relationshipsCache[plantObjectId1] = new List<Relationship>();
                           }

                           Relationship relationship1 = new Relationship(plantObjectId1, plantObjectId2, relationshipTypeName, role1, role2, true);
                           _relationshipsCache[plantObjectId1].Add(relationship1);

                           if (!_relationshipsCache.ContainsKey(plantObjectId2) || _relationshipsCache[plantObjectId2] == null)
                           {
                              _relationshipsCache[plantObjectId2] = new List<Relationship>();
                           }

                           Relationship relationship2 = new Relationship(plantObjectId2, plantObjectId1, relationshipTypeName, role2, role1, true);
                           _relationshipsCache[plantObjectId2].Add(relationship2);
                        }
                     }
                  }
               }
            }
         }

         _allRelationshipsLoaded = true;
      }

      #endregion relationships

      #region conversion from plant id to pnid rowid

      /// <summary>
      /// Returns the object's RowId cast to int in both branches, so IsPlaced does not change the
      /// result; guid is always left null and isNpo false.
      /// </summary>
      public int GetPnIdRowIdFromPlantObjectId(PlantObjectId plantObjectId, out string guid, out bool isNpo)
      {
         isNpo = false;
         guid = null;
         int result = -1;
         if (plantObjectId.IsPlaced)
         {
            result = (int)plantObjectId.RowId;
         }
         else
         {
            result = (int)plantObjectId.RowId;
         }
         return result;
      }

      /// <summary>
      /// Looks up the row id of a GUID in the project's own PnP database and gives -1 when that
      /// database is null. The first assignment of isNpo is always overwritten: it ends true only
      /// when RelationsManager classes the row id as non-graphical and not placed.
      /// </summary>
      public int GetPnIdRowIdFromPetGuid(string petGuid, out string guid, out bool isNpo)
      {
         int result = -1;
         isNpo = true;
         guid = petGuid;

         if (_pnpDatabase is object)
         {
            result = (int)_pnpDatabase.GetRowId(petGuid);
         }

         PlantObjectType type = RelationsManager.GetObjectType(result);
         isNpo = type == PlantObjectType.NonGraphicalNotPlaced;
         return result;
      }

      #endregion conversion from plant id to pnid rowid

      #region GetPetGuidFromPnId
      /// <summary>
      /// The long overloads narrow with Convert.ToInt32, which throws OverflowException for values
      /// outside the int range.
      /// </summary>
      public string GetPetGuidFromPnId(long rowId, PlantObjectType plantObjectType)
      {
         return GetPetGuidFromPnId(Convert.ToInt32(rowId), plantObjectType);
      }

      /// <summary>
      /// Placed objects are read from the main database; every other object type is read from the
      /// project's own PnP database.
      /// </summary>
      public string GetPetGuidFromPnId(int rowId, PlantObjectType plantObjectType)
      {
         PnPDatabase database = null;
         if (plantObjectType != PlantObjectType.Placed)
         {
            database = _pnpDatabase;
         }
         else
         {
            database = _mainDb.PnPDatabase;
         }
         return GetPetGuidFromPnId(database, rowId);
      }

      public string GetPetGuidFromPnId(long rowId)
      {
         return GetPetGuidFromPnId(Convert.ToInt32(rowId));
      }

      /// <summary>
      /// Chooses the database by sign: positive ids go to the project's own database, while zero
      /// and negative ids go to the main database.
      /// </summary>
      public string GetPetGuidFromPnId(int rowId)
      {
         PnPDatabase database = null;
         if (rowId > 0)
         {
            database = _pnpDatabase;
         }
         else
         {
            database = _mainDb.PnPDatabase;
         }
         return GetPetGuidFromPnId(database, rowId);
      }

      /// <summary>
      /// Reads the row at the absolute value of the id, so -42 and 42 both read row 42 of the given
      /// database. Returns null when the database is null, the row is not found or its GUID is
      /// null. Math.Abs throws OverflowException for int.MinValue.
      /// </summary>
      public static string GetPetGuidFromPnId(PnPDatabase pnpDatabase, int rowId)
      {
         string result = null;
         if (pnpDatabase is object)
         {
            int rId = Math.Abs(rowId);
            PnPRow row = pnpDatabase.GetRow(rId);
            if (row is object)
            {
               if (row.RowGuid != null)
               {
                  result = row.RowGuid.ToString();
               }
            }
         }
         return result;
      }
      #endregion GetPetGuidFromPnId

      /// <summary>
      /// Registers a relationship type in the project's own PnP database for each owner/owned pair
      /// in the definitions, creating it only when its name is not yet known; the returned types
      /// are discarded.
      /// </summary>
      public void UpdatePnpRelationShips(IACPRelationshipTypes relTypes)
      {
         if (relTypes is object && relTypes.RelationshipTypes is object)
         {
            foreach (ACPRelationshipType relType in relTypes.RelationshipTypes)
            { // Another format of CreatePnpRelationShip that uses the definitions in IACPRelationshipTypes // [2025-08-05] 
               CreatePnpRelationShip(_pnpDatabase, relType.Owner, relType.Owned, dontUpdate: false);
            }
         }
      }

      /// <summary>
      /// Returns null when the database is null, either class name is empty, or
      /// GetRelationshipTypeDefinition fails. An existing type with the derived name is returned as
      /// it is, without comparing its roles or classes. A new type gets two roles, both with Many
      /// cardinality, and is added to the database's collection.
      /// </summary>
      public PnPRelationshipType CreatePnpRelationShip(PnPDatabase acpPnPDatabase, string ownerClass, string ownedClass, bool dontUpdate = false)
      {
         string name = null;
         string role1 = null;
         string role2 = null;
         string class1 = null;
         string class2 = null;
         PnPRelationshipType result = null;
         if (acpPnPDatabase is null || string.IsNullOrEmpty(ownerClass) || string.IsNullOrEmpty(ownedClass))
         {
            return result;
         }

         bool resultSuccess = GetRelationshipTypeDefinition(ownerClass, ownedClass, out name, out role1, out role2, out class1, out class2);
         PnPRelationshipTypes relTypes = acpPnPDatabase.RelationshipTypes;

         if (resultSuccess)
         {
            if (!relTypes.Contains(name))   // Create the relationship
            {
               result = new PnPRelationshipType(name);
               PnPRoleTypes roleTypes = result.RoleTypes;
               PnPRoleType roleType = new PnPRoleType(role1, class1, RoleCardinality.Many);
               roleTypes.Add(roleType);
               PnPRoleType roleType2 = new PnPRoleType(role2, class2, RoleCardinality.Many);
               roleTypes.Add(roleType2);
               relTypes.Add(result);
            }
            else
            {
               result = relTypes[name];
            }
         }


         return result;
      }

      /// <summary>
      /// The database that data is migrated into
      /// </summary>
      public static PnPDatabase MigrateIntoDbPnPDatabase
      {
         // Backed by a static field, so every ACPDatabase instance reads from and migrates into
         // the same database.
         get { return _migrateIntoDbPnPDatabase; }
         set { _migrateIntoDbPnPDatabase = value; }
      }

      /// <summary>
      /// &lt;previous, new&gt; PnP rowids
      /// </summary>
      public static Dictionary<int, int> MigratedPnpIds
      {
         get
         {
            // The map is built on first read and cached in a static field. It is seeded with
            // MigratedMarker mapped to itself and then filled from the target's ACPMigratedPnpIds
            // table, where a later row overwrites an earlier one with the same old id. Setting it
            // to null makes the next read rebuild it from the table.
            if (_migratedPnpIds == null)
            {
               _migratedPnpIds = new Dictionary<int, int>() { { MigratedMarker, MigratedMarker } };

               if (_migrateIntoDbPnPDatabase is object && _migrateIntoDbPnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
               {
                  // there is already a table with migrated previous/new pnp ids
                  foreach (PnPRow row in _migrateIntoDbPnPDatabase.Tables["ACPMigratedPnpIds"].Select())
                  {
                     int previous = Convert.ToInt32(row[MigratedPnpIdsTableOldCol]);
                     int unew = Convert.ToInt32(row[MigratedPnpIdsTableNewCol]);
                     _migratedPnpIds[previous] = unew;
                  }
               }
            }
            return _migratedPnpIds;
         }
         set
         {
            _migratedPnpIds = value;
         }
      }

      /// <summary>
      /// Deletes the ACPMigratedPnpIds rows whose old-id column matches any id in
      /// migratedPnpIdsUsed, and appends each deleted row id to pnpRowIdArray for the caller. A
      /// null argument returns without action, and an empty list or a missing table deletes
      /// nothing. Errors are logged and rethrown.
      /// </summary>
      public static void CleanMigratedPnpIds(PnPRowIdArray migratedPnpIdsUsed, PnPDatabase pnpDatabase, PnPRowIdArray pnpRowIdArray)
      {
         try
         {
            if (migratedPnpIdsUsed is null || pnpDatabase is null || pnpRowIdArray is null) return;

            if (migratedPnpIdsUsed.Count > 0)
            {
               PnPRowIdArray rowIds2Delete = new PnPRowIdArray();
               if (pnpDatabase.Tables.Contains("ACPMigratedPnpIds"))
               {
                  var pnpTable = pnpDatabase.Tables["ACPMigratedPnpIds"];
                  foreach (int oldRowId in migratedPnpIdsUsed)
                  {
                     // Example: for old id 123 the filter compares the old-id column to 123; the
                     // id is an int, so it is written without quotes.
                     string expr = $"{MigratedPnpIdsTableOldCol}={oldRowId}";
                     var rowPnPs = pnpTable.Select(expr);
                     if (rowPnPs is null || rowPnPs.Length == 0)
                     {
                        continue;
                     }

                     foreach (PnPRow row in rowPnPs)
                     {
                        rowIds2Delete.AddLast(row.RowId);
                        pnpRowIdArray.AddLast(row.RowId);
                     }
                  }
                  // All matching rows are deleted in one call, after every old id has been
                  // searched.
                  pnpDatabase.DeleteRows(rowIds2Delete);
               }
            }
         }
         catch (Exception error)
         {
            Log.Error(error.Message, error);
            throw;
         }
      }

      public bool NeedToMigrate
      {
         get
         {
            // Starts as true and turns false only when the migration target has the
            // ACPMigratedPnpIds table with a row whose old-id column equals MigratedMarker. A null
            // target or a missing table therefore reports that migration is still needed.
            bool result = true;
            if (_migrateIntoDbPnPDatabase is object && _migrateIntoDbPnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
            {
               var pnpTable = _migrateIntoDbPnPDatabase.Tables["ACPMigratedPnpIds"];
               string expr = $"{MigratedPnpIdsTableOldCol}={MigratedMarker}";
               var rowPnPs = pnpTable.Select(expr);
               if (rowPnPs is { Length: > 0 })
               {
                  result = false;
               }
            }
            return result;
         }
      }


      /// <summary>
      /// True only when the target's ACPMigratedPnpIds table holds a row whose old-id column equals
      /// MigratedToPnPGuidMarker; a null database or a missing table gives false.
      /// </summary>
      public static bool IsMigrateToPnPGuid(PnPDatabase migrateIntoDbPnPDatabase)
      {
         bool result = false;
         if (migrateIntoDbPnPDatabase is object && migrateIntoDbPnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
         {
            var pnpTable = migrateIntoDbPnPDatabase.Tables["ACPMigratedPnpIds"];
            string expr = $"{MigratedPnpIdsTableOldCol}={MigratedToPnPGuidMarker}";
            var rowPnPs = pnpTable.Select(expr);
            if (rowPnPs is { Length: > 0 })
            {
               result = true;
            }
         }
         return result;
      }

      public static void SetIsMigrateToPnPGuid(PnPDatabase migrateIntoDbPnPDatabase, PnPRowIdArray pnpRowIdArray2d)
      {
         // Adds the MigratedToPnPGuidMarker row at most once, checked through IsMigrateToPnPGuid,
         // and appends its row id to pnpRowIdArray2d. When the table is missing, only a warning is
         // logged and nothing is stored, so later checks still report false.
         if (migrateIntoDbPnPDatabase is object && !IsMigrateToPnPGuid(migrateIntoDbPnPDatabase))
         {
            if (!migrateIntoDbPnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
            {
               Log.Warn("SetIsMigrateToPnPGuid: table <ACPMigratedPnpIds> is missing in <" + migrateIntoDbPnPDatabase.Name + "> - the migrated-to-PnPGuid marker is not stored");
            }
            if (migrateIntoDbPnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
            {
               var pnpTable = migrateIntoDbPnPDatabase.Tables["ACPMigratedPnpIds"];
               PnPRow row = pnpTable.NewRow();
               row[MigratedPnpIdsTableOldCol] = MigratedToPnPGuidMarker;
               row[MigratedPnpIdsTableNewCol] = MigratedToPnPGuidMarker;
               pnpTable.Rows.Add(row);
               int rowId = row.RowId;
               pnpRowIdArray2d.AddLast(rowId);
            }
         }
      }

      /// <summary>
      /// Have the relationships with names starting with ACP been removed?
      /// </summary>
      public bool AreACPRelationShipsRemoved
      {
         get
         {
            bool result = false;

            // Reads the marker from this instance's own PnPDatabase, unlike the migration checks
            // above, which read the static migration target.
            if (PnPDatabase is object && PnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
            {
               var pnpTable = PnPDatabase.Tables["ACPMigratedPnpIds"];
               string expr = $"{MigratedPnpIdsTableOldCol}={MigratedRemoveACPRelationShipMarker}";
               var rowPnPs = pnpTable.Select(expr);
               if (rowPnPs is { Length: > 0 })
               {
                  result = true;
               }
            }
            return result;
         }
      }

      /// <summary>
      /// Records that the relationships with names starting with ACP have been removed
      /// </summary>
      public void SetACPRelationShipsRemoved(PnPRowIdArray pnpRowIdArray2d)
      {
         // Adds the MigratedRemoveACPRelationShipMarker row at most once and appends its row id to
         // the caller's array. When PnPDatabase or the table is missing, nothing is written and
         // AreACPRelationShipsRemoved stays false.
         if (PnPDatabase is { } && !AreACPRelationShipsRemoved && PnPDatabase.Tables.Contains("ACPMigratedPnpIds"))
         {
            // Remember that this happened in this project
            var pnpTable = PnPDatabase.Tables["ACPMigratedPnpIds"];
            PnPRow row = pnpTable.NewRow();
            row[MigratedPnpIdsTableOldCol] = MigratedRemoveACPRelationShipMarker;
            row[MigratedPnpIdsTableNewCol] = MigratedRemoveACPRelationShipMarker;
            pnpTable.Rows.Add(row);
            int rowId = row.RowId;
            pnpRowIdArray2d.AddLast(rowId);
         }
      }

      public void MigrateRemoveACPRelationShips()
      {
         // Runs in two edit brackets. First, each link of every ACP-prefixed type is related in
         // the type named without the prefix, unless that pair is already related there, and is
         // then unrelated from the ACP type. Second, each ACP type left with no relationships is
         // removed.
         if (!AreACPRelationShipsRemoved)
         {             // If we have not done this work on this project before
            // Get a list of all ACP* relationships.

            List<PnPRelationshipType> relationshipTypesAcp = new List<PnPRelationshipType>();

            // First, build the list of relationships to delete.
            foreach (PnPRelationshipType prtype in PnPDatabase.RelationshipTypes)
            {
               // The prefix test ignores case, so names starting with "acp" or "Acp" are collected
               // too.
               if (prtype.Name.StartsWith("ACP", StringComparison.InvariantCultureIgnoreCase))
               {
                  relationshipTypesAcp.Add(prtype);
               }
            }

            // An empty list returns before the wait form and edit brackets are created and without
            // writing the marker, so each later call scans the types again.
            if (relationshipTypesAcp.Count == 0) return;  // Did not find anything

            EnsureMigratedPnpIdsTable();
            var dlg = new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(FenroNor.DevExpressUtils.WaitFormDlg), true, true, false);
            try
            {
               dlg.ShowWaitForm();
               dlg.SetWaitFormLocation();
               dlg.SetWaitFormCaption(PlantToolsResources.MigratingRemoveACPRelationships);
               string comment = PlantToolsResources.MigratingRemoveACPRelationships_Collecting;
               string description = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + comment;
               dlg.SetWaitFormDescription(description);


               PnPRowIdArray migratedPnpRowIds = FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditStart(PnPDatabase);
               try
               {
                  int counter = 0;
                  int total = relationshipTypesAcp.Count;


                  foreach (PnPRelationshipType prtype in relationshipTypesAcp)
                  {
                     counter++;
                     comment = String.Format(PlantToolsResources.MigratingRemoveACPRelationships_Updating, counter, total);
                     description = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + comment;
                     dlg.SetWaitFormDescription(description);

                     string RelationshipNameWithACPPrefix = prtype.Name;
                     // Drops the first three characters and trims, so a type named "ACP Xyz" maps
                     // to "Xyz".
                     string nameWithoutACPPrefix = RelationshipNameWithACPPrefix.Substring("ACP".Length).Trim();

                     if (prtype.HasRelationships)
                     {
                        PnPRoleTypes roleTypes = prtype.RoleTypes;

                        // The first two role types are taken as the two ends, and the same role
                        // names are used when querying and relating in the unprefixed type.
                        string role1 = roleTypes[0].Name;
                        string role2 = roleTypes[1].Name;

                        // The counterpart type may not exist; the result is checked for null
                        // below.
                        PnPRelationshipType existing = PnPDatabase.RelationshipTypes[nameWithoutACPPrefix];

                        PnPRelationship[] relationships = prtype.Select();
                        if (relationships is object)
                        {
                           foreach (PnPRelationship pnPRelationship in relationships)
                           {
                              int relationshipId = pnPRelationship.RelationshipId;
                              int row1id = pnPRelationship[role1];
                              int row2id = pnPRelationship[role2];

                              // When no counterpart type exists, the link is still unrelated from
                              // the ACP type without being copied anywhere.
                              if (!(existing is null))
                              {
                                 PnPRowIdArray relatedToArray = new PnPRowIdArray();
                                 relatedToArray.AddLast(row1id);

                                 // Check for the logical relationship in the existing table
                                 if (!existing.FindRelatedRows(role1, relatedToArray, role2).Contains(row2id))
                                 {
                                    ACPDataLinksManager.Relate(nameWithoutACPPrefix, role1, row1id, role2, row2id);
                                 }
                              }
                              ACPDataLinksManager.Unrelate(RelationshipNameWithACPPrefix, role1, row1id, role2, row2id);
                              // The relationship id is handed to PnPDatabaseMultiEditEnd, and a
                              // non-empty list also triggers AcceptChanges.
                              migratedPnpRowIds.AddLast(relationshipId);
                           }
                        }
                     }
                  }
               }
               finally
               {
                  // Runs in a finally, so the first edit bracket is ended even if relating or
                  // unrelating throws, and changes are accepted when at least one link was
                  // handled.
                  FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditEnd(PnPDatabase, migratedPnpRowIds);
                  if (migratedPnpRowIds.Count > 0)
                  {
                     PnPDatabase.AcceptChanges();
                  }

                  //
                  // Remove the actual relationship definitions now, but only if they are empty
                  // and accept the pending changes
                  //

                  PnPRowIdArray pnpRowIdArray2d = FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditStart(PnPDatabase);
                  int removed = 0;
                  try
                  {
                     foreach (PnPRelationshipType prtype in relationshipTypesAcp)
                     {
                        comment = String.Format(PlantToolsResources.MigratingRemoveACPRelationships_Remove, prtype.Name);
                        description = PlantToolsResources.ProgressBar_Comment + Environment.NewLine + Environment.NewLine + comment;
                        dlg.SetWaitFormDescription(description);

                        string relationshipName = prtype.Name;

                        if (!prtype.HasRelationships)
                        {
                           // removed counts each type found empty, even when Remove returns false;
                           // a type that still holds links is kept and is not counted.
                           removed++;
                           if (PnPDatabase.RelationshipTypes.Remove(prtype))
                           {
                              Log.Info("Relationship <" + relationshipName + "> removed");
                           }
                        }

                     }
                  }
                  finally
                  {
                     // Because of the early return above, the marker is written only when at least
                     // one type was found empty; otherwise no marker is stored and a later call
                     // repeats the work.
                     if (removed > 0 || relationshipTypesAcp.Count == 0)
                     {
                        // we now remember that this is done
                        SetACPRelationShipsRemoved(pnpRowIdArray2d);
                        FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditEnd(PnPDatabase, pnpRowIdArray2d);
                        PnPDatabase.AcceptChanges();
                     }
                  }
               }

            }
            finally
            {
               // The wait form is closed here whether the work finished or threw.
               if (!(dlg is null) && dlg.IsSplashFormVisible)
               {
                  dlg.CloseWaitForm();
               }
               dlg = null;
            }
         }

      }

      public PlantDatabase MainDb
      {
         get { return _mainDb; }
      }

      #region Migration of PnpGuids - places that do it wrong and forget to remap the ids shall end with muliple and in the worst case wrong relationships

      /// <summary>
      /// Migrates an external ACP database into the static migration target and does nothing for a
      /// null argument. The migration overload receives a shared row-id array, the wait form and
      /// realyMigrated by reference.
      /// </summary>
      public void MigrateACPDatabase(ACPDatabase externalAcpDb)
      {
         try
         {
            bool realyMigrated = false;
            if (externalAcpDb is object)
            {
               var dlg = new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(FenroNor.DevExpressUtils.WaitFormDlg), true, true, false);
               try
               {
                  dlg.ShowWaitForm();
                  dlg.SetWaitFormLocation();
                  dlg.SetWaitFormCaption(PlantToolsResources.MigratingACPProcessPower);

                  // The 'old' database
                  PnPDatabase externalPnpDatabase = externalAcpDb.PnPDatabase;

                  try
                  {
                  // The inner finally always ends the edits and commits the transaction, so work
                  // done before a failure is committed, while AcceptChanges runs only when the
                  // overload reports success.
                  _migrateIntoDbPnPDatabase.StartTransaction();
                  _migrateIntoDbPnPDatabase.BeginEdits();

                  PnPRowIdArray pnpRowIdArray = new PnPRowIdArray();
                  bool migratedOk = false;
                  try
                  {
                  migratedOk = this.MigrateACPDatabase(externalPnpDatabase, _migrateIntoDbPnPDatabase, pnpRowIdArray, dlg, ref realyMigrated);
                  if (migratedOk)
                  {
                     // On success, a non-public instance field named m_opStack on the target
                     // database object is set to null by reflection; if no such field exists,
                     // nothing is changed.
                     System.Reflection.FieldInfo fi = _migrateIntoDbPnPDatabase.GetType().GetField("m_opStack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                     if (fi is not null) fi.SetValue(_migrateIntoDbPnPDatabase, null);
                  }
                  }
                  finally
                  {
                  _migrateIntoDbPnPDatabase.EndEdits();
                  _migrateIntoDbPnPDatabase.CommitTransaction();
                  }
                  if (migratedOk)
                  {
                     // Changes are accepted first for the row ids collected during migration, then
                     // for the whole database.
                     _migrateIntoDbPnPDatabase.AcceptChanges(pnpRowIdArray);
                     _migrateIntoDbPnPDatabase.AcceptChanges();
                  }

                  }
                  finally
                  {
                  // The external database is closed on both paths. If anything above throws,
                  // the exception is logged, shown to the user and rethrown.
                  externalPnpDatabase.Close();
                  }


               }
               finally
               {
                  if (!(dlg is null) && dlg.IsSplashFormVisible)
                  {
                     dlg.CloseWaitForm();
                  }
                  dlg = null;

                  // This runs in a finally, so the info dialog is shown whenever realyMigrated was
                  // set, even if an exception then passes to the catch below.
                  if (realyMigrated)
                  {
                     string sMessTitle = PlantToolResources.Resources.PlantToolsResources.Relationship_Migration_Info_Header;
                     string sMess =PlantToolResources.Resources.PlantToolsResources.Relationship_Migration_Info_Message;

                     // The list holds one message, so the "|" join returns it unchanged.
                     List<string> titellist = new List<string> { sMess };
                     string sMess2 = string.Join("|", titellist);
                     FenroNor.PlantToolsCommon.GenericDialog.ShowInfo(1175, null, sMessTitle, sMess2);
                  }
               }
            }     // done with external database
         }
         catch (Exception ex)
         {
            Log.Error("MigrateACPDatabase (1): " + ex.Message, ex);

            string sMessTitle = PlantToolResources.Resources.PlantToolsResources.Migration_Error_Info_Header;
            string sMess = PlantToolResources.Resources.PlantToolsResources.Migration_Error_Info_Message;

            List<string> titellist = new List<string> { sMess };
            string sMess2 = string.Join("|", titellist);
            FenroNor.PlantToolsCommon.GenericDialog.ShowError(1176, null, sMessTitle, sMess2);
            throw;
         }
      }
      #endregion Migration of PnpGuids - places that do it wrong and forget to remap the ids shall end with muliple and in the worst case wrong relationships

   }

}
