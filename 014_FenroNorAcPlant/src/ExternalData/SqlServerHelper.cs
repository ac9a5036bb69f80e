using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.AcPlant.ExternalData
{
	/// <summary>
	/// Provides helper methods for managing external data project SQL databases.
	/// </summary>
	public class SqlServerHelper
	{
		/// <summary>
		/// Resolved on each use, so the logger currently configured is used.
		/// </summary>
		private static ILog Log
		{
			get { return LogHelper.Log(); }
		}


		/// <summary>
		/// Opens a connection with a SQL database.
		/// </summary>
		/// <param name="builder">SQL connection string parameters builder.</param>
		/// <returns>Connection object.</returns>
		public static SqlConnection OpenConnection( SqlConnectionStringBuilder builder )
		{
			SqlConnection connection = new SqlConnection() { ConnectionString = builder.ConnectionString };
			connection.Open();
			return connection;
		}

		/// <summary>
		/// Executes the specified sequence of commands using the specified connection within a single transaction. 
		/// Commits the transaction if no errors occurrs.
		/// Rolls back the transaction if errors occurr during command execution.
		/// </summary>
		/// <param name="connection">Connection with a database.</param>
		/// <param name="commands">Collection of commands.</param>
		public static void ExecuteNonQueryTransaction( SqlConnection connection, List<SqlCommand> commands )
		{
			// Throw no exception if the commands are not defined
			if( commands == null || commands.Count == 0 ) { return; }

			// Begins a database transaction
			SqlTransaction transaction = connection.BeginTransaction();

			// Any failing command rolls back every earlier command of the batch before the error
			// is rethrown.
			try
			{
				// Commands run in list order, all on the given connection and the one transaction.
				foreach( SqlCommand command in commands )
				{
					// Associate current transaction with the command
					command.Transaction = transaction;

					// Connect current command with the connection
					command.Connection = connection;

					// Execute the command without returning a result
					command.ExecuteNonQuery();
				}

				// Commits the database transaction
				transaction.Commit();
			}
			catch
			{
				// Rolls back a transaction from a pending state
				transaction.Rollback();

				throw;
			}
		}

		/// <summary>
		/// Returns the file name of the backup file for the specified location and database name, using the default extensions.
		/// </summary>
		/// <param name="backupFolder">Folder of the backup file.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <returns>File name of the backup file.</returns>
		public static string GetDefaultBackupFilePath( string backupFolder, string databaseName )
		{
			// Example: folder C:\Backup and database Plant1 give C:\Backup\Plant1.bak.
			return Path.Combine( backupFolder, databaseName ) + ".bak";
		}

		/// <summary>
		/// Backs up a database using the specified connection string parameters.
		/// </summary>
		/// <param name="builder">SQL connection string parameters builder.</param>
		/// <param name="backupName">Name of the SQL backup set.</param>
		public static void BackupDatabase( SqlConnectionStringBuilder builder, string backupName )
		{
			// Define the name of the database
			string databaseName = builder.InitialCatalog;

			SqlConnection connection = OpenConnection( builder );

			try
			{
				// Define the full path of the file for backup
				string filePath = GetDefaultBackupFilePath( GetDatabaseDefaultLocation( connection, DatabaseLocationTypes.Backup ), databaseName );

				// The backup runs on a connection to the database itself, since InitialCatalog is
				// kept here.
				BackupDatabase( connection, databaseName, filePath, backupName, BackupCompressionTypes.DefaultSettings );
			}
			catch( Exception error )
			{
				Log.Error( error.Message, error );
				throw;
			}
			finally
			{
				if( connection != null ) { connection.Close(); }
			}
		}

		/// <summary>
		/// Restores a database using the specified connection string parameters.
		/// </summary>
		/// <param name="builder">SQL connection string parameters builder.</param>
		/// <param name="backupName">Name of the SQL backup set.</param>
		/// <param name="restoreLastIfBackupSetNotFound">Flag stating whether to use the last backup set if the specified backup set is not found in file.</param>
		public static void RestoreDatabase( SqlConnectionStringBuilder builder, string backupName, bool restoreLastIfBackupSetNotFound )
		{
			// Define the name of the database
			string databaseName = builder.InitialCatalog;

			// The connection has no initial catalog so that it is not itself using the database
			// being restored, which the overload below refuses.
			SqlConnection connection = OpenConnection( new SqlConnectionStringBuilder( builder.ConnectionString ) { InitialCatalog = string.Empty } );

			try
			{
				// Define the full path of the file for backup
				string filePath = GetDefaultBackupFilePath( GetDatabaseDefaultLocation( connection, DatabaseLocationTypes.Backup ), databaseName );

				RestoreDatabase( connection, databaseName, filePath, backupName, restoreLastIfBackupSetNotFound );
			}
			catch( Exception )
			{
				throw;
			}
			finally
			{
				if( connection != null ) { connection.Close(); }
			}
		}

		/// <summary>
		/// Backs up the database using the specified connection.
		/// </summary>
		/// <param name="connection">SQL connection.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="filePath">Path of the backup file.</param>
		/// <param name="backupName">Name of the SQL backup set.</param>
		/// <param name="compressionType">Type of backup compression.</param>
		public static void BackupDatabase( SqlConnection connection, string databaseName, string filePath, string backupName, BackupCompressionTypes compressionType )
		{
			try
			{
				// Define the SQL command for backup
				string commandText = "BACKUP DATABASE [" + EscapeIdentifier( databaseName ) + "] TO DISK = @FilePath WITH NOINIT";

				// Add backup name, if specified 
				if( !string.IsNullOrEmpty( backupName ) )
				{
					commandText += ", NAME = @BackupName";
				}

				// Apply compression settings to the back up, if available
				if( compressionType == BackupCompressionTypes.Compress )
				{
					// DefaultSettings adds neither option, leaving compression to the server
					// default.
					commandText += ", COMPRESSION";
				}
				else if( compressionType == BackupCompressionTypes.DoNotCompress )
				{
					commandText += ", NO_COMPRESSION";
				}

				// Define the backup command 
				SqlCommand command = new SqlCommand( commandText, connection );
				// The path goes as a parameter; the database name cannot, so it is bracket-escaped
				// instead.
				command.Parameters.AddWithValue( "@FilePath", filePath ?? string.Empty );
				if( !string.IsNullOrEmpty( backupName ) )
				{
					command.Parameters.AddWithValue( "@BackupName", backupName );
				}

				// Execute the backup command without returning and values
				command.ExecuteNonQuery();
			}
			catch( Exception error )
			{
				Log.Error( error.Message, error );
				throw;
			}
		}

		/// <summary>
		/// Returns the index of the backup set with the specified name.
		/// </summary>
		/// <param name="connection">SQL connection.</param>
		/// <param name="filePath">Path of the backup file.</param>
		/// <param name="backupName">Backup set name for which backup set is to be returned.</param>
		/// <param name="lastPositionIfNotFound">Flag specifying whether to return the most recent backup set if the specified backup set is not found.</param>
		/// <returns>Index of the back up set.</returns>
		public static int GetBackupSetPosition( SqlConnection connection, string filePath, string backupName, bool lastPositionIfNotFound )
		{
			// Creates a data adapter for executing SQL commands
			SqlDataAdapter adapter = new SqlDataAdapter( "RESTORE HEADERONLY FROM DISK = @FilePath", connection );
			adapter.SelectCommand.Parameters.AddWithValue( "@FilePath", filePath ?? string.Empty );

			// Create an in-memory table that will store the result of the specified query
			DataTable resultsTable = new DataTable();

			// Fills the result table with the results of the specify query
			adapter.Fill( resultsTable );

			// Define the number of rows in the results table
			int rowsCount = resultsTable.Rows.Count;

			// Define the index of the column that holds the backup set name
			int nameColumnIndex = resultsTable.Columns.IndexOf( "BackupName" );

			// Define the index of the column that holds the backup set position
			int positionColumnIndex = resultsTable.Columns.IndexOf( "Position" );

			// Ensures that the backup set name and position columns are defined and resultsTable is not empty
			if( nameColumnIndex >= 0 && positionColumnIndex >= 0 && rowsCount > 0 )
			{
				// Go throught the results table looking for the specified backup set
				for( int index = rowsCount - 1; index >= 0; index-- )
				{
					// Selects row that hold the specified backup name
					if( string.Equals( backupName, resultsTable.Rows[index][nameColumnIndex] as string ) )
					{
						// Returns the backup set position in file
						return Convert.ToInt32( resultsTable.Rows[index][positionColumnIndex] );
					}
				}

				// If backup set is not found and lastPositionIfNotFound is set to true, return the last backup set
				if( lastPositionIfNotFound )
				{
					// With no name match, the last row of the header, the most recently appended
					// set, is used.
					return Convert.ToInt32( resultsTable.Rows[rowsCount - 1][positionColumnIndex] );
				}
			}

			// Backup set not found
			return -1;
		}

		/// <summary>
		/// Restores the database using the specified connection.
		/// </summary>
		/// <param name="connection">SQL connection.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="filePath">Path of the backup file.</param>
		/// <param name="backupName">Name of the SQL backup set.</param>
		/// <param name="restoreLastIfBackupSetNotFound">Flag stating whether to use the last backup set if the specified backup set is not found in file.</param>
		public static void RestoreDatabase( SqlConnection connection, string databaseName, string filePath, string backupName, bool restoreLastIfBackupSetNotFound )
		{
			// Define the initial SQL connection string parameters
			SqlConnectionStringBuilder startConnectionStringBuilder = new SqlConnectionStringBuilder( connection.ConnectionString );

			// Ensure that databaseName does not match the name of the Initial Catalog 
			if( string.Equals( startConnectionStringBuilder.InitialCatalog, databaseName ) )
			{
				// Restoring the database the connection itself uses would fail, so this is
				// rejected up front.
				throw new Exception( "Cannot restore the database because is it used as the Initial Catalog." );
			}

			// Get the backup set position in the backup file
			int backupSetPosition = GetBackupSetPosition( connection, filePath, backupName, restoreLastIfBackupSetNotFound );

			// Ensure that backup set exists in backup file
			if( backupSetPosition < 0 )
			{
				// Throw exception if backup set was not found in backup file
				throw new Exception( "The backup set with name " + backupName + " was not found." );
			}

			// Define the list of restore commands
			List<SqlCommand> restoreCommands = new List<SqlCommand>();

			// Define SQL command for placing the database into single user mode
			string commandText = "ALTER DATABASE [" + EscapeIdentifier( databaseName ) + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
			// Single user mode with immediate rollback disconnects other sessions, which would
			// otherwise block the restore.
			restoreCommands.Add( new SqlCommand( commandText, connection ) );

			// Define SQL command for restoring the database
			commandText = string.Format( "RESTORE DATABASE [{0}] FROM DISK = @FilePath WITH FILE = {1}", EscapeIdentifier( databaseName ), backupSetPosition );
			SqlCommand restoreCommand = new SqlCommand( commandText, connection );
			restoreCommand.Parameters.AddWithValue( "@FilePath", filePath ?? string.Empty );
			restoreCommands.Add( restoreCommand );

			// Define SQL command for placing the database back into multi user mode
			commandText = "ALTER DATABASE [" + EscapeIdentifier( databaseName ) + "] SET MULTI_USER";
			// Multi user mode is set again after a successful restore, and also when an earlier
			// command fails.
			restoreCommands.Add( new SqlCommand( commandText, connection ) );

			// Execute the command for database restore
			try
			{
				foreach( SqlCommand command in restoreCommands )
				{
					// The commands run one by one with no transaction, so a failure is followed by
					// an attempt to return the database to multi user mode.
					command.ExecuteNonQuery();
				}
			}
			catch
			{
				try
				{
					restoreCommands[restoreCommands.Count - 1].ExecuteNonQuery();
				}
				catch( Exception cleanupError )
				{
					Log.Error( cleanupError.Message, cleanupError );
				}

				throw;
			}
		}

		/// <summary>
		/// Gets the default location of the database files for SQL Server.
		/// </summary>
		/// <param name="connection">SQL connection.</param>
		/// <param name="locationType">Type of file location.</param>
		/// <returns>Full path to the default operating system folder for the specified location type path.</returns>
		public static string GetDatabaseDefaultLocation( SqlConnection connection, DatabaseLocationTypes locationType )
		{
			// Creates the SQL command for getting the default database folder path 
			SqlCommand command = new SqlCommand( "master.dbo.xp_instance_regread", connection ) { CommandType = CommandType.StoredProcedure };

			// Defines the names of the parameters used for the command
			string rootKeyParameterName = "@RegKey";
			string rootPathParameterName = "@RegPath";
			string rootValueParameterName = "@RegValue";
			string resultParameterName = "@Location";

			// Adds the command parameters
			command.Parameters.Add( rootKeyParameterName, SqlDbType.VarChar, 512 );
			command.Parameters.Add( rootPathParameterName, SqlDbType.VarChar, 512 );
			command.Parameters.Add( rootValueParameterName, SqlDbType.VarChar, 512 );
			// Output parameter receiving the registry value read on the server machine.
			command.Parameters.Add( resultParameterName, SqlDbType.VarChar, 512 ).Direction = ParameterDirection.Output;

			// Define the value for each of the command parameters
			string rootKey = "HKEY_LOCAL_MACHINE";
			string rootPath = @"Software\Microsoft\MSSQLServer\MSSQLServer";
			string rootValue = String.Empty;
			// Any other location type leaves the value name empty.
			if( locationType == DatabaseLocationTypes.Data )
			{
				rootValue = "DefaultData";
			}
			else if( locationType == DatabaseLocationTypes.Log )
			{
				rootValue = "DefaultLog";
			}
			else if( locationType == DatabaseLocationTypes.Backup )
			{
				rootValue = "BackupDirectory";
			}

			// Sets the values of the command parameters
			command.Parameters[rootKeyParameterName].Value = rootKey;
			command.Parameters[rootPathParameterName].Value = rootPath;
			command.Parameters[rootValueParameterName].Value = rootValue;

			// Executes the command without returning results
			command.ExecuteNonQuery();

			// Obtains the result of the command 
			string result = Convert.ToString( command.Parameters[resultParameterName].Value );

			// If result is empty, look for secondary location specifications
			if( string.IsNullOrEmpty( result ) )
			{
				// If the result is empty and the location type is for backup,
				// we check the DefaultLog section for a valid path
				if( locationType == DatabaseLocationTypes.Backup )
				{
					// An empty backup folder falls back to the default log folder before trying
					// the startup parameters.
					command.Parameters[rootValueParameterName].Value = "DefaultLog";
					command.ExecuteNonQuery();
					result = Convert.ToString( command.Parameters[resultParameterName].Value );
					if( !String.IsNullOrEmpty( result ) )
					{
						return result;
					}
				}

				// Last fallback reads the server startup parameters: SqlArg0 for data, SqlArg2 for
				// log and backup.
				rootPath = @"Software\Microsoft\MSSQLServer\MSSQLServer\Parameters";
				if( locationType == DatabaseLocationTypes.Data )
				{
					rootValue = "SqlArg0";
				}
				else
				{
					rootValue = "SqlArg2";
				}

				command.Parameters[rootPathParameterName].Value = rootPath;
				command.Parameters[rootValueParameterName].Value = rootValue;
				command.ExecuteNonQuery();
				result = Convert.ToString( command.Parameters[resultParameterName].Value );
				// The startup parameter value carries a two-character switch before the path, so
				// the first two characters are dropped and the folder of that file is kept; a
				// value shorter than two characters makes Substring throw.
				result = Path.GetDirectoryName( result.Substring( 2 ) );
			}

			return result;
		}

		/// <summary>
		/// Creates a directory using the specified SQL connection.
		/// </summary>
		/// <param name="connection">SQL connection.</param>
		/// <param name="directoryPath">Full path of the directory.</param>
		public static void CreateDirectory( SqlConnection connection, string directoryPath )
		{
			// Creates the SQL command for creating a directory
			SqlCommand command = new SqlCommand( "master.dbo.xp_create_subdir", connection ) { CommandType = CommandType.StoredProcedure };

			// Defines the names of the parameters used for the command
			string pathParameterName = "@Path";

			// Adds the command parameters
			command.Parameters.Add( pathParameterName, SqlDbType.VarChar, 512 );

			// Define the value for each of the command parameters
			command.Parameters[pathParameterName].Value = directoryPath;

			// Execute the command without returning results
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Escapes a name for use inside a bracket-delimited SQL identifier.
		/// </summary>
		/// <param name="name">Name to escape.</param>
		/// <returns>Escaped name.</returns>
		private static string EscapeIdentifier( string name )
		{
			// Doubling a closing bracket keeps a name such as a]b inside its brackets as [a]]b].
			return ( name ?? string.Empty ).Replace( "]", "]]" );
		}
	}
}
