/*
 * Runs administrative SQL Server tasks through SqlClient: opening connections, running a batch of
 * commands in one transaction, backing up and restoring databases, reading the instance's default
 * folders and creating server-side directories. The builder-based BackupDatabase and
 * RestoreDatabase open their own connection, ask GetDatabaseDefaultLocation for the backup folder,
 * build "<folder>\<database>.bak" and hand off to the connection-based overloads. Restore first
 * asks GetBackupSetPosition which backup set in the file to use, then switches the database to
 * single-user mode, restores it and returns it to multi-user mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using log4net;

namespace FenroNor.AcPlant.ExternalData
{
    public class SqlServerHelper
    {
        private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// The returned connection is already open and belongs to the caller, who must close it.
        /// </summary>
        public static SqlConnection OpenConnection(SqlConnectionStringBuilder builder)
        {
            var connection = new SqlConnection { ConnectionString = builder.ConnectionString };
            connection.Open();
            return connection;
        }
        
        /// <summary>
        /// Every command shares one transaction on the given connection, which must already be
        /// open; the first failing command rolls back all earlier ones and the exception is
        /// rethrown. A null or empty list returns without starting a transaction. Each command's
        /// Connection and Transaction properties are overwritten.
        /// </summary>
        public static void ExecuteNonQueryTransaction(SqlConnection connection, List<SqlCommand> commands)
        {
            if (commands == null || commands.Count == 0)
                return;

            // Create the transaction
            SqlTransaction transaction = connection.BeginTransaction();

            // Set the transaction to each command and execute the command
            try
            {
                foreach (SqlCommand command in commands)
                {
                    command.Transaction = transaction;
                    command.Connection = connection;
                    command.ExecuteNonQuery();
                }

                // Commit the transaction
                transaction.Commit();
            }
            catch
            {
                // Rollback the transaction
                transaction.Rollback();
                throw;
            }
        }
        
        public static string GetDefaultBackupFilePath(string backupFolder, string databaseName)
        {
            // The extension is appended after Combine, so "D:\Bak" and "Plant" give
            // "D:\Bak\Plant.bak".
            return Path.Combine(backupFolder, databaseName) + ".bak";
        }
        
        /// <summary>
        /// Backups database in the default Backup location. Use this method when there is no permission to create/backup in custom backup location
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="backupName"></param>
        public static void BackupDatabase(SqlConnectionStringBuilder builder, string backupName)
        {
            var databaseName = builder.InitialCatalog;
            // The connection keeps the target database as its catalog, which a backup allows.
            var connection = OpenConnection(builder);
            try
            {
                string fileName = GetDefaultBackupFilePath(GetDatabaseDefaultLocation(connection, DatabaseLocationTypes.Backup), databaseName);
                BackupDatabase(connection, databaseName, fileName, backupName, BackupCompressionTypes.DefaultSettings);
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown unchanged; the finally still closes the
                // connection.
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                connection?.Close();
            }
        }
        
        /// <summary>
        /// Restores latest database backup from the default Backup location. Use this method when there is no permission to backup/restore in custom backup location
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="backupName">If backupName is not null used backup version is determined by matching this</param>
        /// <param name="restoreLastIfBackupSetNotFound">If true then database backup with maximum version is restored</param>
        public static void RestoreDatabase(SqlConnectionStringBuilder builder, string backupName, bool restoreLastIfBackupSetNotFound)
        {
            var databaseName = builder.InitialCatalog;
            // The catalog is cleared because the connection-based RestoreDatabase refuses to run
            // when the connection's InitialCatalog equals the database being restored.
            var connectionString = new SqlConnectionStringBuilder(builder.ConnectionString) { InitialCatalog = string.Empty };
            var connection = OpenConnection(connectionString);
            try
            {
                string fileName = GetDefaultBackupFilePath(GetDatabaseDefaultLocation(connection, DatabaseLocationTypes.Backup), databaseName);
                RestoreDatabase(connection, databaseName, fileName, backupName, restoreLastIfBackupSetNotFound);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                connection?.Close();
            }
        }

        private static string EscapeIdentifier(string value)
        {
            // Doubling "]" keeps a name inside the [ ] delimiters, so "a]b" becomes "a]]b"; null
            // stays null.
            return value?.Replace("]", "]]");
        }

        private static string EscapeLiteral(string value)
        {
            // Doubling single quotes keeps a value inside a T-SQL string literal, so "O'Hara"
            // becomes "O''Hara".
            return value?.Replace("'", "''");
        }

        public static void BackupDatabase(SqlConnection connection, string databaseName, string filePath, string backupName, BackupCompressionTypes compressionType)
        {
            try
            {
                // WITH NOINIT appends a new backup set to an existing file rather than overwriting
                // it, so one .bak file can hold several sets, which GetBackupSetPosition later
                // picks between by name.
                string commText = $"BACKUP DATABASE [{EscapeIdentifier(databaseName)}] TO DISK = '{EscapeLiteral(filePath)}' WITH NOINIT";
                if (!string.IsNullOrEmpty(backupName))
                    commText += ", NAME = '" + EscapeLiteral(backupName) + "'";

                // BackupCompressionTypes.DefaultSettings adds neither option, leaving compression
                // to the server's default.
                if (compressionType == BackupCompressionTypes.Compress)
                    commText += ", COMPRESSION";
                else if (compressionType == BackupCompressionTypes.DoNotCompress)
                    commText += ", NO_COMPRESSION";

                var command = new SqlCommand(commText, connection);
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns backup position of backupName. If backupName not found then returns last backup position if lastIfBackupSetNotFound is true
        /// otherwise returns -1.
        /// </summary>
        /// <param name="connection">Opened connection</param>
        /// <param name="filePath">Backup file path</param>
        /// <param name="backupName">BackupName</param>
        /// <param name="lastPositionIfNotFound">If true then last backup position is returned</param>
        /// <returns></returns>
        public static int GetBackupSetPosition(SqlConnection connection, string filePath, string backupName, bool lastPositionIfNotFound)
        {
            // RESTORE HEADERONLY returns one row per backup set in the file, including its
            // BackupName and Position columns.
            var adapter = new SqlDataAdapter("RESTORE HEADERONLY FROM DISK = '" + EscapeLiteral(filePath) + "'", connection);
            var backupInfoTable = new DataTable();

            adapter.Fill(backupInfoTable);
            var rowCount = backupInfoTable.Rows.Count;

            var backupNameIndex = backupInfoTable.Columns.IndexOf("BackupName");
            var backupPositionIndex = backupInfoTable.Columns.IndexOf("Position");

            // When either column is missing or the file holds no sets, the method returns -1.
            if (backupNameIndex >= 0 && backupPositionIndex >= 0 && rowCount > 0)
            {
                // The scan runs from the last row back, so the latest set with a matching name
                // wins: rows at positions 1 "A", 2 "B", 3 "A" with backupName "A" give 3. Because
                // an unnamed set reads as null through "as string", a null backupName matches the
                // latest unnamed set.
                for (int i = rowCount - 1; i >= 0; i--)
                {
                    if (string.Equals(backupName, backupInfoTable.Rows[i][backupNameIndex] as string))
                        return Convert.ToInt32(backupInfoTable.Rows[i][backupPositionIndex]);
                }
                // Without a name match, the position comes from the last row returned.
                if (lastPositionIfNotFound)
                    return Convert.ToInt32(backupInfoTable.Rows[rowCount - 1][backupPositionIndex]);
            }

            return -1;
        }
        
        public static void RestoreDatabase(SqlConnection connection, string databaseName, string filePath, string backupName, bool restoreLastIfBackupSetNotFound)
        {
            var parsedConnection = new SqlConnectionStringBuilder(connection.ConnectionString);
            // The comparison is ordinal and case-sensitive, so a catalog differing only in letter
            // case passes this check.
            if (string.Equals(parsedConnection.InitialCatalog, databaseName))
                throw new Exception("Cannot restore the database because is it used as the Initial Catalog.");

            // A negative position means no match and no fallback, which ends the restore before
            // any statement runs.
            var backupSetPosition = GetBackupSetPosition(connection, filePath, backupName, restoreLastIfBackupSetNotFound);
            if (backupSetPosition < 0)
                throw new Exception("The backup set with name " + backupName + " was not found.");

            var commands = new List<SqlCommand>();
            // SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions and rolls back their
            // open transactions so the restore can get exclusive access.
            string commText = "ALTER DATABASE [" + EscapeIdentifier(databaseName) + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
            commands.Add(new SqlCommand(commText, connection));


            // FILE selects the backup set by the position found above.
            commText = $"RESTORE DATABASE [{EscapeIdentifier(databaseName)}] FROM DISK = '{EscapeLiteral(filePath)}' WITH FILE = {backupSetPosition}";
            commands.Add(new SqlCommand(commText, connection));

            // Runs whether or not the restore succeeded, so the database never stays in
            // SINGLE_USER mode.
            commText = "ALTER DATABASE [" + EscapeIdentifier(databaseName) + "] SET MULTI_USER";
            var multiUserCommand = new SqlCommand(commText, connection);

            try
            {
                foreach (var command in commands)
                {
                    // If the ALTER fails, the RESTORE is not attempted; the exception propagates
                    // after the finally has run.
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                // If this statement throws, its exception replaces any exception from the restore.
                multiUserCommand.ExecuteNonQuery();
            }
        }

        public static string GetDatabaseDefaultLocation(SqlConnection connection, DatabaseLocationTypes locationType)
        {
            var comm = new SqlCommand("master.dbo.xp_instance_regread", connection);
            comm.CommandType = CommandType.StoredProcedure;

            const string regKeyArgName = "@RegKey";
            const string regPathArgName = "@RegPath";
            const string regValueArgName = "@RegValue";
            const string locationArgName = "@Location";

            comm.Parameters.Add(regKeyArgName, SqlDbType.VarChar, 512);
            comm.Parameters.Add(regPathArgName, SqlDbType.VarChar, 512);
            comm.Parameters.Add(regValueArgName, SqlDbType.VarChar, 512);
            comm.Parameters.Add(locationArgName, SqlDbType.VarChar, 512).Direction = ParameterDirection.Output;

            const string regKeyValue = "HKEY_LOCAL_MACHINE";
            var regPathValue = @"Software\Microsoft\MSSQLServer\MSSQLServer";
            var regValueValue = string.Empty;

            if (locationType == DatabaseLocationTypes.Data)
                regValueValue = "DefaultData";
            else if (locationType == DatabaseLocationTypes.Log)
                regValueValue = "DefaultLog";
            else if (locationType == DatabaseLocationTypes.Backup)
                regValueValue = "BackupDirectory";

            comm.Parameters[regKeyArgName].Value = regKeyValue;
            comm.Parameters[regPathArgName].Value = regPathValue;
            comm.Parameters[regValueArgName].Value = regValueValue;

            comm.ExecuteNonQuery();
            var value = Convert.ToString(comm.Parameters[locationArgName].Value);

            if (string.IsNullOrEmpty(value))
            {
                // in case of the error 0x80070005 Access denied (see this link http://support.microsoft.com/?id=1206005)
                if (locationType == DatabaseLocationTypes.Backup)
                {
                    // For Backup, the DefaultLog value is tried next and returned if it is not
                    // empty.
                    comm.Parameters[regValueArgName].Value = "DefaultLog";
                    comm.ExecuteNonQuery();
                    value = Convert.ToString(comm.Parameters[locationArgName].Value);

                    if (!string.IsNullOrEmpty(value))
                        return value;
                }

                // The last fallback reads a startup argument from the Parameters subkey: SqlArg0
                // for Data, and SqlArg2 for both Log and Backup.
                regPathValue += @"\Parameters";
                if (locationType == DatabaseLocationTypes.Data)
                {
                    regValueValue = "SqlArg0";
                }
                else
                {
                    regValueValue = "SqlArg2";
                }

                comm.Parameters[regPathArgName].Value = regPathValue;
                comm.Parameters[regValueArgName].Value = regValueValue;
                comm.ExecuteNonQuery();
                // The value then loses its first two characters and its file name, so
                // "-dC:\Data\master.mdf" becomes "C:\Data".
                value = Convert.ToString(comm.Parameters[locationArgName].Value);

                // remove filename (it is the last startup parameter)
                value = Path.GetDirectoryName(value.Substring(2));
            }

            return value;
        }
        
        /// <summary>
        /// xp_create_subdir runs on the server, so directoryPath is resolved on the SQL Server
        /// machine, not on the client.
        /// </summary>
        public static void CreateDirectory(SqlConnection connection, string directoryPath)
        {
            var comm = new SqlCommand("master.dbo.xp_create_subdir", connection);
            comm.CommandType = CommandType.StoredProcedure;

            const string pathArgName = "@Path";

            comm.Parameters.Add(pathArgName, SqlDbType.VarChar, 512);
            comm.Parameters[pathArgName].Value = directoryPath;

            comm.ExecuteNonQuery();
        }
    }
}
