using System;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.AcPlant.ACP
{
    /// <summary>
    /// Relates and unrelates objects by the relationship types of the current ACP database
    /// (<see cref="ACPDatabase.Instance"/>).
    /// </summary>
    public static class ACPDataLinksManager
    {
        private static PnPDatabase Database => ACPDatabase.Instance?.PnPDatabase ?? throw new InvalidOperationException("No ACP database is open.");

        /// <summary>Row ids playing <paramref name="resultRole"/> in relationships of the type where <paramref name="rowId"/> plays <paramref name="givenRole"/>; empty for an unknown type.</summary>
        public static PnPRowIdArray GetRelatedRowIds(string relationshipType, string givenRole, int rowId, string resultRole)
        {
            PnPRelationshipType type = Database.RelationshipTypes[relationshipType];
            return type == null ? new PnPRowIdArray() : type.FindRelatedRows(givenRole, new PnPRowIdArray(new[] { rowId }), resultRole);
        }

        /// <summary>Relates the rows: <paramref name="rowId1"/> in <paramref name="role1"/>, <paramref name="rowId2"/> in <paramref name="role2"/>; the relationship id.</summary>
        public static int Relate(string relationshipType, string role1, int rowId1, string role2, int rowId2)
        {
            PnPRelationshipType type = Database.RelationshipTypes[relationshipType] ?? throw new ArgumentException("Unknown relationship type: " + relationshipType);
            return type.RoleTypes[0].Name == role1 ? type.Relate(rowId1, rowId2) : type.Relate(rowId2, rowId1);
        }

        public static void Unrelate(string relationshipType, string role1, int rowId1, string role2, int rowId2)
        {
            Database.RelationshipTypes[relationshipType]?.Unrelate(role1, rowId1, role2, rowId2);
        }
    }
}
