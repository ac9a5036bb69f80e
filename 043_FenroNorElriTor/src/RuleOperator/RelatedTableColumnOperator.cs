using System;

namespace FenroNor.ElriTor.RuleOperator
{
    /// <summary>
    /// Retrieves information from the database for the <see cref="PlantObjectId"/>
    /// that is currently enumerated by the surrounding operation.
    /// The <see cref="RelatedTableColumnOperator"/> contains the name of a relationship type,
    /// the roles at each end of the relationship, and the name of a table and a column
    /// of that table. Spec of RELATION.[Relationship type].[Source role].[Target role].[Table].[Column].
    /// </summary>
    public class RelatedTableColumnOperator : Operator
    {
        private readonly string m_relationshipTypeName;
        private readonly string m_sourceRole;
        private readonly string m_targetRole;
        private readonly string m_tableName;
        private readonly string m_columnName;

        /// <summary>
        /// All five names are required, and an empty string throws the same as null. The order of
        /// the arguments follows the RELATION specification.
        /// </summary>
        public RelatedTableColumnOperator(
            string relationshipTypeName, string sourceRole, string targetRole, string table, string columnName)
        {
            if (string.IsNullOrEmpty(relationshipTypeName))
            {
                throw new ArgumentNullException("relationshipTypeName");
            }

            if (string.IsNullOrEmpty(sourceRole))
            {
                throw new ArgumentNullException("sourceRole");
            }

            if (string.IsNullOrEmpty(targetRole))
            {
                throw new ArgumentNullException("targetRole");
            }

            if (string.IsNullOrEmpty(table))
            {
                throw new ArgumentNullException("table");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentNullException("columnName");
            }

            m_relationshipTypeName = relationshipTypeName;
            m_sourceRole = sourceRole;
            m_targetRole = targetRole;
            m_tableName = table;
            m_columnName = columnName;
        }

        public string RelationshipTypeName { get { return m_relationshipTypeName; } }

        public string SourceRole { get { return m_sourceRole; } }

        public string TargetRole { get { return m_targetRole; } }

        public string TableName { get { return m_tableName; } }

        public string ColumnName { get { return m_columnName; } }
    }
}
