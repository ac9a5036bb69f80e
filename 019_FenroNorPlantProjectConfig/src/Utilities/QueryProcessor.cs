using System.Data.Common;
using System.Linq;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Builds the SELECT statements the data handlers and selection lists send to an external
    /// database. Table and column names are quoted as identifiers; they cannot be parameters.
    /// </summary>
    public static class QueryProcessor
    {
        /// <summary>
        /// SELECT of the given columns (all columns when none are given) of a table or view.
        /// </summary>
        public static string CreateSelectQuery(DbConnection connection, string tableName, params string[] columns)
        {
            string columnList = columns == null || columns.Length == 0
                ? "*"
                : string.Join(", ", columns.Select(QuoteIdentifier));
            return $"SELECT {columnList} FROM {QuoteIdentifier(tableName)}";
        }

        /// <summary>Brackets, with a closing bracket inside the name doubled (OLE DB and SQLite both read it).</summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
