using System;

namespace FenroNor.ElriTor.RuleOperator
{
    /// <summary>
    /// A parameter-less counterpart to <see cref="RelatedTableColumnOperator"/>: the
    /// relationship type and endpoint roles are omitted, only the table and column
    /// names are given.
    /// </summary>
    public class AnyRelatedTableColumnOperator : Operator
    {
        /// <summary>
        /// A related-table column reference with no relationship type or roles; only table and
        /// column are kept.
        /// </summary>
        private readonly string m_tableName;
        private readonly string m_columnName;

        public AnyRelatedTableColumnOperator(string table, string columnName)
        {
            // Both names must be non-empty; an empty string throws ArgumentNullException too.
            if (string.IsNullOrEmpty(table))
            {
                throw new ArgumentNullException("table");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentNullException("columnName");
            }

            m_tableName = table;
            m_columnName = columnName;
        }

        public string TableName { get { return m_tableName; } }

        public string ColumnName { get { return m_columnName; } }
    }
}
