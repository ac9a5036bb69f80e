// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Data;
using System.Linq;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// A relationship type: two roles, and the relationships stored as a table of the same name
    /// (a relationship id and one row id column per role).
    /// </summary>
    public class PnPRelationshipType
    {
        internal const string RelationshipIdColumn = "RelationshipId";
        internal const string RelationshipTableProperty = "RelationshipType";

        public PnPRelationshipType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public PnPRoleTypes RoleTypes { get; } = new PnPRoleTypes();

        public PnPDatabase Database { get; private set; }

        internal DataTable Table { get; private set; }

        /// <summary>The property columns of the type (those besides the id and the role columns).</summary>
        public PnPRelationshipProperties Properties
        {
            get
            {
                var properties = new PnPRelationshipProperties();
                if (Table == null) return properties;
                foreach (DataColumn column in Table.Columns)
                {
                    if (column.ColumnName != RelationshipIdColumn && !RoleTypes.Any(r => r.Name == column.ColumnName)) properties.Add(column.ColumnName);
                }
                return properties;
            }
        }

        public bool HasRelationships => Table != null && Table.Rows.Count > 0;

        /// <summary>The relationships in which the row plays the role (Key: role name, Value: row id).</summary>
        public PnPRelationship[] GetRelationships(System.Collections.Generic.KeyValuePair<string, int> roleAndRowId) =>
            Select().Where(r => Table.Columns.Contains(roleAndRowId.Key) && r[roleAndRowId.Key] == roleAndRowId.Value).ToArray();

        public PnPRelationship[] Select() => Table == null ? new PnPRelationship[0] : Table.Rows.Cast<DataRow>().Select(r => new PnPRelationship(r)).ToArray();

        /// <summary>Row ids playing <paramref name="resultRole"/> in relationships where one of <paramref name="rowIds"/> plays <paramref name="givenRole"/>.</summary>
        public PnPRowIdArray FindRelatedRows(string givenRole, PnPRowIdArray rowIds, string resultRole)
        {
            var result = new PnPRowIdArray();
            if (Table == null)
            {
                return result;
            }

            foreach (DataRow row in Table.Rows)
            {
                if (rowIds.Contains((int)row[givenRole]))
                {
                    result.AddLast((int)row[resultRole]);
                }
            }

            return result;
        }

        /// <summary>Relates two rows: <paramref name="rowId1"/> plays the first role, <paramref name="rowId2"/> the second.</summary>
        public int Relate(int rowId1, int rowId2)
        {
            if (Table == null)
            {
                throw new InvalidOperationException("The relationship type is not in a database: " + Name);
            }

            int relationshipId = Database.NewRowId();
            Table.Rows.Add(relationshipId, rowId1, rowId2);
            return relationshipId;
        }

        /// <summary>Removes the relationships between the two rows in these roles; true when there was one.</summary>
        public bool Unrelate(string role1, int rowId1, string role2, int rowId2)
        {
            DataRow[] rows = Table?.Rows.Cast<DataRow>().Where(r => (int)r[role1] == rowId1 && (int)r[role2] == rowId2).ToArray() ?? new DataRow[0];
            foreach (DataRow row in rows)
            {
                Table.Rows.Remove(row);
            }

            return rows.Length > 0;
        }

        internal void Attach(PnPDatabase database, DataTable table)
        {
            Database = database;
            Table = table;
        }

        internal static DataTable CreateTable(PnPRelationshipType type)
        {
            var table = new DataTable(type.Name);
            table.ExtendedProperties[RelationshipTableProperty] = string.Join("|", type.RoleTypes.Select(r => r.Name + "," + r.ClassName + "," + r.Cardinality));
            table.Columns.Add(RelationshipIdColumn, typeof(int));
            foreach (PnPRoleType role in type.RoleTypes)
            {
                table.Columns.Add(role.Name, typeof(int));
            }

            return table;
        }

        internal static PnPRelationshipType FromTable(PnPDatabase database, DataTable table)
        {
            var type = new PnPRelationshipType(table.TableName);
            foreach (string role in ((string)table.ExtendedProperties[RelationshipTableProperty]).Split('|'))
            {
                string[] parts = role.Split(',');
                type.RoleTypes.Add(new PnPRoleType(parts[0], parts[1], (RoleCardinality)Enum.Parse(typeof(RoleCardinality), parts[2])));
            }

            type.Attach(database, table);
            return type;
        }
    }
}
