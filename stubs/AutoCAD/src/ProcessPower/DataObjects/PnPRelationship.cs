// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Data;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>One relationship: the row ids playing each role.</summary>
    public class PnPRelationship
    {
        private readonly DataRow _row;

        internal PnPRelationship(DataRow row)
        {
            _row = row;
        }

        public int RelationshipId => (int)_row[PnPRelationshipType.RelationshipIdColumn];

        /// <summary>Row id of the row playing the role.</summary>
        public int this[string roleName] => (int)_row[roleName];

        /// <summary>The relationship's values by column name (its role row ids among them); null for an unknown name.</summary>
        public PnPRelationshipPropertyValues PropertyValues
        {
            get
            {
                var values = new PnPRelationshipPropertyValues();
                foreach (DataColumn column in _row.Table.Columns)
                {
                    values[column.ColumnName] = _row[column] == System.DBNull.Value ? null : _row[column];
                }

                return values;
            }
        }
    }
}
