using System;
using System.Collections.Specialized;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.DbEngine;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.AcPlant.Extensions
{
	public static class PnPDatabaseExtension
	{

		private static ILog Log
		{
			get { return LogHelper.Log(); }
		}
		/// <summary>
		/// Returns the unique identifier associated with a row.
		/// </summary>
		/// <param name="db">PnP database containing the row information.</param>
		/// <param name="rowId">Identifier of the row for which the data is returned.</param>
		/// <returns>The unique identifier associated with the row if the property value has been set. Otherwise, null.</returns>
		public static string GetRowGuid( this PnPDatabase db, int rowId )
		{
			// Only PnPGuid is requested; a missing row yields null.
			PnPRow row = db.GetRow( rowId, new StringCollection { "PnPGuid" } );

			if( row != null )
			{
				// Get the GUID of the part
				string guid = row.RowGuid.ToString();

				// Checks whether the PET_GUID is empty
				// and in such case adds the PnP Guid to the
				// the PET_GUID property for compatibility
				// with PCS dattook
				if( row.Table.Columns.Contains( "PET_GUID" ) )
				{
					object petGuidObject = row["PET_GUID"];
					// PET_GUID is filled only when null, DBNull or blank, so an existing value is
					// never overwritten.
					if( ( petGuidObject == null || petGuidObject == DBNull.Value || string.IsNullOrWhiteSpace( petGuidObject.ToString() ) ) )
					{
						// This writes to the row as a side effect of reading its identifier.
						row.SetPropertyValue( "PET_GUID", guid );
					}
				}

				return guid;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Return the row id from the row guid
		/// This function id provisional till the issue (Using Skey Parameter as a Query)
		/// will be fixed, meanwhile it is an equal implementation of the PnPDatabase.GetRowId().
		/// </summary>
		/// <param name="rowGuid">The guid of the row</param>
		/// <returns>The P&ID id of the row</returns>
		public static long GetRowId( this PnPDatabase pnpDatabase, string rowGuid )
		{
			// If no row is found return -1
			long rowId = -1;

			// Creates select command
			var selectCommand = CreateSelectCommand( pnpDatabase, rowGuid );

			// Executes the query
			var reader = selectCommand.Execute();
			try
			{
				while( reader.Read() )
				{
					// A valid (>0) row id was found
					rowId = reader.GetInt64( 0 );
					// Returns the first row found; -1 remains when no row matches.
					if( rowId != -1 )
					{
						return rowId;
					}
				}
			}
			finally
			{
				// Closes the DB reader
				reader.Close();
			}
			return rowId;
		}

		private static PnPDbSelectCommand CreateSelectCommand( PnPDatabase pnpDatabase, string rowGuid )
		{
			// Sets the filter and the properties
			string dbFilter = "PnPGuid=:PnPGuid";
			StringCollection properties =
				new StringCollection { "PnPID", "PnPGuid" };

			// Creates the select command
			PnPDbSelectCommand selectCmd =
				pnpDatabase.DBEngine.CreateSelectCommand( "PnPBase", dbFilter, properties );
			// Prepares the command
			selectCmd.Prepare();
			// The parameter is typed as Guid, so rowGuid must parse as a GUID or Guid.Parse throws
			// FormatException.
			selectCmd.AddParameter( "PnPGuid", typeof( Guid ) );

			// Sets the parameter value.
			selectCmd.SetParameterValue( "PnPGuid", Guid.Parse( rowGuid ) );

			return selectCmd;
		}

	}
}
