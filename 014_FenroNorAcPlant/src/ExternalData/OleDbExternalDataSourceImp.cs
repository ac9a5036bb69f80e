/*
 * Supplies the OLE DB pieces that the base external data source works with: connection, adapter
 * and command objects, schema tables, update parameters, the connection string and select
 * commands. The database and provider are named by a data link file, which is passed as the whole
 * connection string. The schema properties and select commands cast the base's _connection to
 * OleDbConnection, so that connection must be an OLE DB one, and it must be open for the schema
 * reads.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using FenroNor.ElriTor.ExternalData;

namespace FenroNor.AcPlant.ExternalData
{
    /// <summary>An external data source named by an OLE DB data link file (.udl).</summary>
    public class OleDbExternalDataSourceImp : ExternalDataSourceImp
    {
        private readonly string _udlFileName;

        public OleDbExternalDataSourceImp(string udlFileName)
        {
            _udlFileName = udlFileName;
        }

        public override string DataLinkPath => _udlFileName;

        protected override DbConnection Connection => new OleDbConnection();

        protected override DbDataAdapter DataAdapter => new OleDbDataAdapter();

        protected override DbCommand Command => new OleDbCommand();

        /// <summary>
        /// The fourth restriction is the table type, so only rows of type "TABLE" come back; the
        /// nulls leave catalog, schema and name unfiltered.
        /// </summary>
        protected override DataTable TablesSchema => ((OleDbConnection)_connection).GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

        protected override DataTable ViewsSchema => ((OleDbConnection)_connection).GetOleDbSchemaTable(OleDbSchemaGuid.Views, null);

        protected override DataTable ColumnsSchema => ((OleDbConnection)_connection).GetOleDbSchemaTable(OleDbSchemaGuid.Columns, null);

        protected override string DefaultSchemaName => string.Empty;

        /// <summary>
        /// Binds the row's current value under the column name; Variant lets the provider take any
        /// column type.
        /// </summary>
        protected override DbParameter ParameterModified(DataColumn col) =>
            new OleDbParameter(col.ColumnName, OleDbType.Variant) { SourceColumn = col.ColumnName, SourceVersion = DataRowVersion.Current };

        /// <summary>
        /// Binds the row's original value, e.g. column Tag becomes parameter Original_Tag.
        /// </summary>
        protected override DbParameter ParameterLinked(DataColumn col) =>
            new OleDbParameter("Original_" + col.ColumnName, OleDbType.Variant) { SourceColumn = col.ColumnName, SourceVersion = DataRowVersion.Original };

        /// <summary>The data link file names the provider and the database.</summary>
        protected override string CreateConnectionString() => "File Name=" + _udlFileName;

        /// <summary>
        /// The cast throws InvalidCastException when _connection is not an OleDbConnection.
        /// </summary>
        protected override DbCommand SelectCommand(string selectStatement) => new OleDbCommand(selectStatement, (OleDbConnection)_connection);

        protected override DbCommand SelectCommand(string selectStatement, List<KeyValuePair<string, object>> parameters)
        {
            var command = new OleDbCommand(selectStatement, (OleDbConnection)_connection);
            // A null list adds no parameters; OLE DB binds text-command parameters by position to
            // the ? markers, so the list order must follow the statement.
            foreach (KeyValuePair<string, object> parameter in parameters ?? new List<KeyValuePair<string, object>>())
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value);
            }

            return command;
        }
    }
}
