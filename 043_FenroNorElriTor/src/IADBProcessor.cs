/*
 * Contract for a database backend. It covers creating and deleting the database, tables, columns
 * and indexes, plus transactions and raw queries, readers and non-queries. Rows are inserted,
 * updated and selected on a named table using column-to-value dictionaries and arrays of condition
 * strings. IsSQLite lets callers branch on the backend.
 */
using System.Collections.Generic;
using System.Data;

namespace FenroNor.ElriTor
{
  public interface IADBProcessor
  {
    string DbName { get; }

    IDBTransactionScope BeginTransaction();
    void AddColumn(string tableName, string name, string type);
    bool ContainsColumn(string tableName, string name);
    void CreateDataBase();
    void DeleteDataBase();
    /// <summary>
    /// Column definitions, unique columns and conflict handling are optional and default to null.
    /// </summary>
    void CreateTable(string name, Dictionary<string, string> columns = null, List<string> unique = null, string onConflict = null);
    void Delete(string tableName, string[] conditions);
    void ExecuteNonQuery(string query);
    DataTable ExecuteQuery(string query);
    void Insert(string tableName, Dictionary<string, object> data);
    void Insert(string tableName, List<Dictionary<string, object>> records);
    bool HasConnection();
    bool IsDBExists();
    bool IsTableExists(string tableName);
    DataTable Select(string tableName, string[] columns, string[] conditions);
    void Update(string tableName, Dictionary<string, object> data, string[] conditions);
    void UpdateOrInsert(string tableName, List<Dictionary<string, object>> records);

    bool IsIndexed(string tableName, string column, string indexName);
    void CreateIndex(string tableName, string column, string indexName);

    bool IsSQLite();

    IDataReader ExecuteReader(string query);
    void Close();

    /// <summary>
    /// Returns another processor bound to the given path.
    /// </summary>
    IADBProcessor Create(string path);
  }
}
