// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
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
    }
}
