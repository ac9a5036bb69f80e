/*
 * Declares a data-access contract over ADO.NET types, implemented outside this interface. Several
 * members turn a DataTable into a List<DbCommand> instead of running it, and
 * ExecuteNonQueryTransaction and AppendRevisionTransaction accept such a list, so commands can be
 * built first and executed later. With no access modifier, the interface is internal to its
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace FenroNor.PlantReporterCommon.Revisions
{

	interface IDataHelper
	{

		bool IsDBExists();
		void CreateDataBase();

        bool TableOrViewExists(string name, bool isTable);

        void CreateAndInsertTable(DataTable dt, bool overwriteExisting);
        void AddColumnToTable(DataTable dt, DataColumn column);
        string DecorateNameForSqlQuery(string name);

        /// <summary>
        /// rowProgress defaults to null, so callers may omit the progress callback here and in the
        /// other list-building members.
        /// </summary>
        List<DbCommand> InsertTableCommands(DataTable dt,
            string insertStatement, List<string> parameters,
                Action<int> rowProgress = null);

        DataTable GetTableFromDatabase(string tableName);
        DataTable CorrectDataTableTypes(DataTable dt, string sourceTableName);
        List<DbCommand> CreateAndInsertTableCommands(DataTable dt, bool overwriteExisting, Action<int> rowProgress = null);
        List<DbCommand> AppendTableCommands(DataTable dt, Action<int> rowProgress = null);

        void AppendRevisionTransaction(List<DbCommand> recordCommands, IList<DataTable> snapshotTables, Action<int> rowProgress = null);

        void ExecuteSql(string sqlStatement);
        void ExecuteSql(DataTable dt, string sqlStatement, List<string> parameters);

        void ExecuteNonQueryTransaction(List<DbCommand> commands);
        DataTable GetData(string selectStatement);
        void CloseConnection();
	}
}
