// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects.DbEngine): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Specialized;

namespace Autodesk.ProcessPower.DataObjects.DbEngine
{
    /// <summary>The low-level access of a <see cref="PnPDatabase"/>: prepared select commands over its tables.</summary>
    public class PnPDbEngine
    {
        private readonly PnPDatabase _database;

        internal PnPDbEngine(PnPDatabase database)
        {
            _database = database;
        }

        public bool TableExists(string tableName) => _database.Tables.Contains(tableName) || _database.RelationshipTypes.Contains(tableName);

        /// <summary>A command selecting <paramref name="columns"/> of the rows of <paramref name="tableName"/> (and its derived tables) that match the filter.</summary>
        public PnPDbSelectCommand CreateSelectCommand(string tableName, string filter, StringCollection columns)
        {
            return new PnPDbSelectCommand(_database, tableName, filter, columns);
        }

        /// <summary>Runs SQL statements (e.g. a project's update script) against the database's tables and writes the result.</summary>
        public void ExecuteNonQuery(string commandText) => PnPDbScript.ExecuteNonQuery(_database, commandText);
    }
}
