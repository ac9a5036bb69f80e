/*
 * Supplies the System.Data.SQLite pieces that the base external data source works with, for a
 * database held in one file. The schema tables come from the GetSchema collections "Tables",
 * "Views" and "Columns" of the base's _connection. The select commands cast that connection to
 * SQLiteConnection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using FenroNor.ElriTor.ExternalData;

namespace FenroNor.AcPlant.ExternalData
{
    /// <summary>An external data source held in a SQLite file (System.Data.SQLite).</summary>
    public class SQLiteExternalDataSourceImp : ExternalDataSourceImp
    {
        private readonly string _fileName;

        public SQLiteExternalDataSourceImp(string fileName)
        {
            _fileName = fileName;
        }

        public override string DataLinkPath => _fileName;

        protected override DbConnection Connection => new SQLiteConnection();

        protected override DbDataAdapter DataAdapter => new SQLiteDataAdapter();

        protected override DbCommand Command => new SQLiteCommand();

        protected override DataTable TablesSchema => _connection.GetSchema("Tables");

        protected override DataTable ViewsSchema => _connection.GetSchema("Views");

        protected override DataTable ColumnsSchema => _connection.GetSchema("Columns");

        protected override string DefaultSchemaName => string.Empty;

        /// <summary>
        /// The parameter type is Object only for a column typed object; every other column binds as
        /// String, e.g. an int column gets DbType.String.
        /// </summary>
        protected override DbParameter ParameterModified(DataColumn col) =>
            new SQLiteParameter(col.ColumnName, col.DataType == typeof(object) ? DbType.Object : DbType.String) { SourceColumn = col.ColumnName, SourceVersion = DataRowVersion.Current };

        /// <summary>
        /// No DbType is given, so the provider takes the type from the value it is handed.
        /// </summary>
        protected override DbParameter ParameterLinked(DataColumn col) =>
            new SQLiteParameter("Original_" + col.ColumnName) { SourceColumn = col.ColumnName, SourceVersion = DataRowVersion.Original };

        /// <summary>
        /// FailIfMissing makes opening throw when the file does not exist, rather than creating an
        /// empty database there.
        /// </summary>
        protected override string CreateConnectionString() => new SQLiteConnectionStringBuilder { DataSource = _fileName, FailIfMissing = true }.ConnectionString;

        protected override DbCommand SelectCommand(string selectStatement) => new SQLiteCommand(selectStatement, (SQLiteConnection)_connection);

        protected override DbCommand SelectCommand(string selectStatement, List<KeyValuePair<string, object>> parameters)
        {
            var command = new SQLiteCommand(selectStatement, (SQLiteConnection)_connection);
            // A null list adds no parameters; each key is matched to a named parameter in the
            // statement.
            foreach (KeyValuePair<string, object> parameter in parameters ?? new List<KeyValuePair<string, object>>())
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }

            return command;
        }
    }
}
