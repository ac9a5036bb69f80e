/*
 * Runs schema and data operations on one SQLite file through a single connection that opens on
 * first use and is shared by every command. CreateCommand attaches the processor's current
 * transaction to each command. BeginTransaction sets that transaction, and the callback it passes
 * to the scope clears it again. Write puts its records into that transaction, or into one of its
 * own when none is active. Close drops the connection and the transaction field, so the next use
 * opens the file again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// Processor of a local database file (SQLite), the counterpart of <see cref="MSSqlDBProcessor"/>.
    /// The file is created when the database is created, or on first use.
    /// </summary>
    public class SQLiteDBProcessor : ADBProcessor, IDisposable
    {
        /// <summary>
        /// The one connection. It is null until DbConnection is first read, and null again after
        /// Close.
        /// </summary>
        private SQLiteConnection _dbConnection;
        /// <summary>
        /// The transaction set by BeginTransaction, or null. CreateCommand attaches it to every
        /// command so that the command joins it.
        /// </summary>
        private SQLiteTransaction _transaction;

        public SQLiteDBProcessor(string path)
            : base(path)
        {
        }

        private SQLiteConnection DbConnection
        {
            get
            {
                if (_dbConnection == null)
                {
                    // The folder is created first so that opening the connection can create the
                    // file inside it.
                    string folder = Path.GetDirectoryName(Path.GetFullPath(_dbName));
                    Directory.CreateDirectory(folder);
                    _dbConnection = new SQLiteConnection(connectionString);
                    _dbConnection.Open();
                }

                return _dbConnection;
            }
        }

        /// <summary>
        /// Reading DbConnection opens the connection or throws, so this never returns false.
        /// </summary>
        public override bool HasConnection() => DbConnection != null;

        public override IDBTransactionScope BeginTransaction()
        {
            // Only one transaction can be active at a time; a second call throws rather than
            // replacing the active one.
            if (_transaction != null)
            {
                throw new InvalidOperationException("A transaction is already active on this processor.");
            }

            _transaction = DbConnection.BeginTransaction();
            // The callback resets the field, which lets commands run outside a transaction again
            // and lets BeginTransaction be called again.
            return new DBTransactionScope(_transaction, () => { _transaction = null; });
        }

        private SQLiteCommand CreateCommand(string sql) => new SQLiteCommand(sql, DbConnection) { Transaction = _transaction };

        /// <summary>
        /// A name that starts with '[' is taken as already quoted: "Pipe" becomes "[Pipe]", while
        /// "[Pipe]" stays as it is.
        /// </summary>
        private static string Quote(string name) => name.StartsWith("[") ? name : "[" + name + "]";

        /// <summary>
        /// This checks for the file, not the connection, because reading DbConnection would open
        /// it.
        /// </summary>
        public override bool IsDBExists() => File.Exists(_dbName);

        public override bool IsTableExists(string tableName)
        {
            SQLiteCommand command = CreateCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name");
            command.Parameters.AddWithValue("@name", tableName);
            return command.ExecuteScalar() != null;
        }

        public override void AddColumn(string tableName, string name, string type)
        {
            // An existing column (matched ignoring case) is left as it is, so its type is never
            // changed here.
            if (ContainsColumn(tableName, name))
            {
                return;
            }

            ExecuteNonQuery("ALTER TABLE " + Quote(tableName) + " ADD COLUMN " + Quote(name) + " " + type);
        }

        public override bool ContainsColumn(string tableName, string name)
        {
            DataTable columns = ExecuteQuery("PRAGMA table_info(" + Quote(tableName) + ")");
            return columns.Rows.Cast<DataRow>().Any(r => string.Equals((string)r["name"], name, StringComparison.OrdinalIgnoreCase));
        }

        public override void CreateDataBase()
        {
            if (!IsDBExists())
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_dbName)));
                SQLiteConnection.CreateFile(_dbName);
            }
        }

        public override void DeleteDataBase()
        {
            // The connection is closed first so that it no longer holds the file when the file is
            // deleted.
            Close();
            if (IsDBExists())
            {
                File.Delete(_dbName);
            }
        }

        /// <summary>
        /// Creates the table unless it exists. <paramref name="unique"/> makes a unique key of those
        /// columns and <paramref name="onConflict"/> (e.g. REPLACE) says what an insert of an existing
        /// key does.
        /// </summary>
        public override void CreateTable(string name, Dictionary<string, string> columns = null, List<string> unique = null, string onConflict = null)
        {
            if (IsTableExists(name))
            {
                return;
            }

            // Each entry is the quoted name followed by its type text; for example, {"Tag":"TEXT"}
            // gives "[Tag] TEXT".
            var elements = (columns ?? new Dictionary<string, string>()).Select(c => Quote(c.Key) + " " + c.Value).ToList();
            if (unique != null && unique.Count > 0)
            {
                // For example, unique ["Tag","Line"] with onConflict "REPLACE" adds
                // "UNIQUE([Tag],[Line]) ON CONFLICT REPLACE".
                elements.Add("UNIQUE(" + string.Join(",", unique.Select(Quote)) + ")" + (string.IsNullOrEmpty(onConflict) ? string.Empty : " ON CONFLICT " + onConflict));
            }

            ExecuteNonQuery("CREATE TABLE " + Quote(name) + " (" + string.Join(", ", elements) + ")");
        }

        /// <summary>Inserts the records, replacing rows whose unique key (or first column's primary key) they repeat.</summary>
        public override void UpdateOrInsert(string tableName, List<Dictionary<string, object>> records)
        {
            // INSERT OR REPLACE deletes the conflicting row and inserts a new one, so columns
            // missing from the record get their defaults rather than keeping their old values.
            Write("INSERT OR REPLACE INTO ", tableName, records);
        }

        public override bool IsIndexed(string tableName, string column, string indexName)
        {
            // Looks up the index by its name and table in sqlite_master.
            SQLiteCommand command = CreateCommand("SELECT name FROM sqlite_master WHERE type = 'index' AND tbl_name = @table AND name = @name");
            command.Parameters.AddWithValue("@table", tableName);
            command.Parameters.AddWithValue("@name", indexName);
            return command.ExecuteScalar() != null;
        }

        public override void CreateIndex(string tableName, string column, string indexName)
        {
            // IF NOT EXISTS leaves any existing index of that name untouched, even one on a
            // different column.
            ExecuteNonQuery("CREATE INDEX IF NOT EXISTS " + Quote(indexName) + " ON " + Quote(tableName) + " (" + Quote(column) + ")");
        }

        /// <summary>Conditions are SQL fragments joined with AND; no columns select all.</summary>
        public override DataTable Select(string tableName, string[] columns, string[] conditions)
        {
            // Unlike other methods, this one puts the column list and table name into the SQL
            // without quoting them, exactly as given.
            string sql = "SELECT " + (columns != null && columns.Length > 0 ? string.Join(",", columns) : "*") + " FROM " + tableName;
            if (conditions != null && conditions.Length > 0)
            {
                sql += " WHERE " + string.Join(" AND ", conditions);
            }

            return ExecuteQuery(sql);
        }

        public override void Insert(string tableName, Dictionary<string, object> data)
        {
            Write("INSERT INTO ", tableName, new List<Dictionary<string, object>> { data });
        }

        public override void Insert(string tableName, List<Dictionary<string, object>> records)
        {
            Write("INSERT INTO ", tableName, records);
        }

        /// <summary>Conditions are SQL fragments joined with AND; no conditions update every row.</summary>
        public override void Update(string tableName, Dictionary<string, object> data, string[] conditions)
        {
            // Parameters are numbered in key order: {"A":1,"B":null} gives "[A]=@p0,[B]=@p1". The
            // loop below binds Values in the same order as Keys, with @p1 bound to DBNull.
            string sql = "UPDATE " + Quote(tableName) + " SET " + string.Join(",", data.Keys.Select((k, i) => Quote(k) + "=@p" + i));
            if (conditions != null && conditions.Length > 0)
            {
                sql += " WHERE " + string.Join(" AND ", conditions);
            }

            SQLiteCommand command = CreateCommand(sql);
            int index = 0;
            foreach (object value in data.Values)
            {
                command.Parameters.AddWithValue("@p" + index++, value ?? DBNull.Value);
            }

            command.ExecuteNonQuery();
        }

        public override void Delete(string tableName, string[] conditions)
        {
            // Without conditions, every row is deleted.
            string sql = "DELETE FROM " + Quote(tableName);
            if (conditions != null && conditions.Length > 0)
            {
                sql += " WHERE " + string.Join(" AND ", conditions);
            }

            ExecuteNonQuery(sql);
        }

        /// <summary>
        /// The open reader is handed to the caller, who must dispose of it.
        /// </summary>
        public override IDataReader ExecuteReader(string query) => CreateCommand(query).ExecuteReader();

        public override void ExecuteNonQuery(string query) => CreateCommand(query).ExecuteNonQuery();

        public override DataTable ExecuteQuery(string query)
        {
            var result = new DataTable();
            // Load reads the whole reader, so the table stays usable after the reader is disposed.
            using (SQLiteDataReader reader = CreateCommand(query).ExecuteReader())
            {
                result.Load(reader);
            }

            return result;
        }

        public override void Close()
        {
            // Only the field is cleared here; the transaction itself ends along with the
            // connection it belongs to.
            _transaction = null;
            if (_dbConnection != null)
            {
                _dbConnection.Close();
                _dbConnection.Dispose();
                _dbConnection = null;
            }
        }

        public override IADBProcessor Create(string path) => new SQLiteDBProcessor(path);

        public override bool IsSQLite() => true;

        public void Dispose() => Close();

        /// <summary>Writes each record with its own column list, in the current transaction or in one of its own.</summary>
        private void Write(string verb, string tableName, List<Dictionary<string, object>> records)
        {
            // When the caller has a transaction active, the records join it. Otherwise they all
            // commit or roll back together in a transaction of their own.
            bool ownTransaction = _transaction == null;
            SQLiteTransaction transaction = ownTransaction ? DbConnection.BeginTransaction() : _transaction;
            try
            {
                foreach (Dictionary<string, object> record in records)
                {
                    // Each record builds its own statement, so records with different keys can be
                    // passed in one call. For example, {"Tag":"P1","Size":2} gives "INSERT INTO
                    // [T] ([Tag],[Size]) VALUES (@p0,@p1)".
                    string sql = verb + Quote(tableName) + " (" + string.Join(",", record.Keys.Select(Quote)) + ") VALUES ("
                        + string.Join(",", record.Keys.Select((k, i) => "@p" + i)) + ")";
                    using (var command = new SQLiteCommand(sql, DbConnection, transaction))
                    {
                        int index = 0;
                        foreach (object value in record.Values)
                        {
                            command.Parameters.AddWithValue("@p" + index++, value ?? DBNull.Value);
                        }

                        command.ExecuteNonQuery();
                    }
                }

                if (ownTransaction)
                {
                    transaction.Commit();
                }
            }
            catch
            {
                // A caller's transaction is not rolled back here; the exception is rethrown, and
                // the caller's scope decides what happens.
                if (ownTransaction)
                {
                    transaction.Rollback();
                }

                throw;
            }
            finally
            {
                if (ownTransaction)
                {
                    transaction.Dispose();
                }
            }
        }
    }
}
