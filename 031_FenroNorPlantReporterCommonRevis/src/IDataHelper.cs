/*
 * Declares the database operations the revision code relies on: checking for and creating the
 * database and tables, adding or removing columns, reading tables and query results, and running
 * SQL. Several methods return lists of DbCommand instead of running them, and such a list is the
 * argument ExecuteNonQueryTransaction takes. The optional rowProgress callbacks receive an int.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace FenroNor.PlantReporterCommon.Revisions
{
    internal interface IDataHelper
    {
        bool IsDBExists();
        void CreateDataBase();
        bool TableOrViewExists(string name, bool isTable = true);
        void CreateAndInsertTable(DataTable dt, bool overwriteExisting);
        void AddColumnToTable(DataTable dt, DataColumn column);
        void DeleteColumnFromTable(DataTable dt, DataColumn column);
        string DecorateNameForSqlQuery(string name);
        List<DbCommand> InsertTableCommands(DataTable dt, string insertStatement, List<string> parameters, Action<int> rowProgress = null);
        DataTable GetTableFromDatabase(string tableName);
        DataTable CorrectDataTableTypes(DataTable dt, string sourceTableName);
        List<DbCommand> CreateAndInsertTableCommands(DataTable dt, bool overwriteExisting, Action<int> rowProgress = null);
        List<DbCommand> AppendTableCommands(DataTable dt, Action<int> rowProgress = null);
        void AppendRevisionTransaction(
            List<DbCommand> recordCommands,
            IList<DataTable> snapshotTables,
            Action<int> rowProgress = null);
        void ExecuteSql(string sqlStatement);
        /// <summary>
        /// This overload also takes a DataTable and a list of parameter names along with the
        /// statement, while the other takes the statement alone.
        /// </summary>
        void ExecuteSql(DataTable dt, string sqlStatement, List<string> parameters);
        void ExecuteNonQueryTransaction(List<DbCommand> commands);
        DataTable GetData(string selectStatement);
        void CloseConnection();
    }
}
