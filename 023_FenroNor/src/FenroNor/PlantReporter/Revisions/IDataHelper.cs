/*
 * Declares the database operations SqliteHelper provides: checking and creating the database file,
 * building table create and insert commands, running them in one transaction, and reading tables
 * back.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace FenroNor.PlantReporter.Revisions
{
    internal interface IDataHelper
    {

        bool IsDBExists();
        void CreateDatabase(bool deleteDatabaseIfExists);
        bool TableOrViewExists(string name, bool isTable);
        /// <summary>
        /// SqliteHelper throws when the table exists and overwriteExisting is false.
        /// </summary>
        List<DbCommand> CreateAndInsertTableCommands(DataTable dt, long? autoIncrementSeed, bool clusteredPrimaryKey, bool ignorePrimaryKeys, bool overwriteExisting);
        string DecorateNameForSqlQuery(string name);
        List<DbCommand> InsertTableCommands(DataTable dt, string insertStatement, List<string> parameters);
        DataTable GetTableFromDatabase(string tableName);
        void ExecuteNonQueryTransaction(List<DbCommand> commands);
        DataTable GetData(string selectStatement);
        void CloseConnection();
    }

}
