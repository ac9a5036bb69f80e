// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>
    /// Joins a project part's database rows with the drawing objects that show them. The
    /// stand-in keeps the links between drawing object ids and row ids in memory.
    /// </summary>
    public class DataLinksManager
    {
        private readonly PnPDatabase _database;
        private readonly Dictionary<ObjectId, int> _rowIdsByObject = new Dictionary<ObjectId, int>();

        internal DataLinksManager(Project project, PnPDatabase database)
        {
            Project = project;
            _database = database;
        }

        public Project Project { get; }

        public PnPDatabase GetPnPDatabase() => _database;

        /// <summary>Links a drawing object to the row it shows.</summary>
        public void Link(ObjectId objectId, int rowId) => _rowIdsByObject[objectId] = rowId;

        /// <summary>The row id linked to the drawing object, or -1.</summary>
        public int ObjectIdToRowId(ObjectId objectId) => _rowIdsByObject.TryGetValue(objectId, out int rowId) ? rowId : -1;

        /// <summary>Name of the class table of the row, or null for an unknown row.</summary>
        public string GetObjectClassname(int rowId) => _database.GetRow(rowId)?.Table.Name;

        /// <summary>True when the row's class is <paramref name="className"/> or derives from it.</summary>
        public bool IsObjectOfType(int rowId, string className) => _database.GetRow(rowId)?.Table.IsKindOf(className) ?? false;

        public bool IsObjectOfType(ObjectId objectId, string className) => IsObjectOfType(ObjectIdToRowId(objectId), className);

        /// <summary>Row ids playing <paramref name="resultRole"/> in relationships of the type where <paramref name="rowId"/> plays <paramref name="givenRole"/>; empty for an unknown type.</summary>
        public PnPRowIdArray GetRelatedRowIds(string relationshipType, string givenRole, int rowId, string resultRole)
        {
            PnPRelationshipType type = _database.RelationshipTypes[relationshipType];
            return type == null ? new PnPRowIdArray() : type.FindRelatedRows(givenRole, new PnPRowIdArray(new[] { rowId }), resultRole);
        }

        /// <summary>Relates two rows (<paramref name="rowId1"/> in <paramref name="role1"/>) by a relationship of the type; returns the relationship id.</summary>
        public int Relate(string relationshipType, string role1, int rowId1, string role2, int rowId2)
        {
            PnPRelationshipType type = _database.RelationshipTypes[relationshipType] ?? throw new ArgumentException("Unknown relationship type: " + relationshipType);
            return type.RoleTypes[0].Name == role1 ? type.Relate(rowId1, rowId2) : type.Relate(rowId2, rowId1);
        }

        public void Unrelate(string relationshipType, string role1, int rowId1, string role2, int rowId2)
        {
            _database.RelationshipTypes[relationshipType]?.Unrelate(role1, rowId1, role2, rowId2);
        }

        /// <summary>Whether the database has a table (class) of this name.</summary>
        public bool HasTable(string tableName) => _database.Tables.Contains(tableName);

        /// <summary>Keeps changes to tables and columns.</summary>
        public void AcceptMetadataChanges() => _database.AcceptSchemaChanges();

        /// <summary>
        /// Whether the row is linked to an object of the drawing. The stand-in keeps one link
        /// table for all drawings, so any link counts.
        /// </summary>
        public bool HasLinksInDwg(int rowId, int drawingRowId) => _rowIdsByObject.ContainsValue(rowId);

        /// <summary>The off-page connector related to this one (a row of the same class), or -1.</summary>
        public int GetPairOPC(int opcRowId)
        {
            string className = _database.GetRow(opcRowId)?.Table.Name;
            return className == null ? -1 : RelatedRows(opcRowId).Where(id => id != opcRowId && IsObjectOfType(id, className)).DefaultIfEmpty(-1).First();
        }

        /// <summary>The line related to the row (a row of a class whose name holds "Line"), or -1.</summary>
        public int GetConnectedLine(int rowId)
        {
            return RelatedRows(rowId).Where(id => (_database.GetRow(id)?.Table.Name ?? string.Empty).IndexOf("Line", StringComparison.OrdinalIgnoreCase) >= 0).DefaultIfEmpty(-1).First();
        }

        /// <summary>The rows related to the row by any relationship, in any role.</summary>
        private IEnumerable<int> RelatedRows(int rowId)
        {
            foreach (PnPRelationshipType type in _database.RelationshipTypes)
            {
                foreach (PnPRelationship relationship in type.Select())
                {
                    int[] roles = type.RoleTypes.Select(role => relationship[role.Name]).ToArray();
                    if (roles.Contains(rowId))
                    {
                        foreach (int other in roles.Where(id => id != rowId))
                        {
                            yield return other;
                        }
                    }
                }
            }
        }
    }
}
