/*
 * Persists each user's pending property changes as rows of one "DataCache" table through an
 * IADBProcessor and converts those rows to and from in-memory DataCache objects. Derived handlers
 * implement the abstract members by passing their own processor to the protected static helpers.
 * Loading gathers every user, maps each row back to a project row id through a lazily built
 * PnPGuid-to-row-id dictionary, resolves data types once per property and merges rows by object
 * id. Saving replaces the owner's rows and restores them on failure, also writing a CSV rescue
 * copy. Pruning drops rows whose object or property no longer exists in the project database.
 */
using System.Diagnostics;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FenroNor.ElriTor;

namespace FenroNor.DataCacheLibrary
{
	/// <summary>
	/// The abstract members form the handler contract. The protected helpers take the processor as
	/// an argument, so they do not depend on which connection or SQL dialect a derived handler
	/// uses.
	/// </summary>
	public abstract class DataCacheHandlerBase
	{
		#region Properties

		/// <summary>
		/// The property calls LogHelper.Log() on every access rather than caching the logger in a
		/// field.
		/// </summary>
		protected static ILog Log => PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// Every query in this class targets this table, and its name is interpolated directly into
		/// the SQL text.
		/// </summary>
		protected const string DB_TABLE_NAME = "DataCache";
		/// <summary>
		/// Older tables may lack this column, so readers probe for it first and treat its absence
		/// as "every row is an object row".
		/// </summary>
		protected const string RowTypeColumn = "RowType";

		/// <summary>
		/// Used to turn PnPGuids and drawing guids into project row ids, to look up property data
		/// types and to enumerate the PnPBase objects of both parts.
		/// </summary>
		protected readonly IPlantProject_ PlantProject;
		/// <summary>
		/// Stored for derived handlers; nothing in this class reads it.
		/// </summary>
		public readonly string DbDirectory;
		// performance optimization (cache instead of query DB per property change)
		protected Dictionary<string, int> RowGuidToRowIdDict;

		#endregion

		/// <summary>
		/// Values are stored in the ProjectPart column by name via ToString(). ConvertProjectPart
		/// rewrites the legacy "PID" and "P3D" spellings to these names.
		/// </summary>
		public enum ProjectPart
		{
			Piping, // P3D ProjectPart
			PnId    // PID ProjectPart
		}

		public abstract void ConvertProjectPart();

		public abstract DataCache Load();

		public abstract DataCache Load(string user);

		/// <summary>
		/// isReadyForImport is written to every row of the owner after the rows are replaced.
		/// </summary>
		public abstract void Save(DataCache data, bool isReadyForImport);

		public abstract void Close();

		public abstract void DeleteIfEmpty();

		public abstract bool IsReadyForImport(string username);

		/// <summary>
		/// A null readyForImport removes all of the user's rows regardless of their flag.
		/// </summary>
		public abstract void Remove(string user, bool? readyForImport);

		public abstract void Remove(ProjectPart projectPart, int cacheRowId, string propName);

		public abstract void RemoveObject(ProjectPart projectPart, int cacheRowId);

		public abstract bool HasChanges(ProjectPart projectPart, bool readyForImport);

		public abstract bool HasChanges(string user);

		public abstract void MarkForDeletion(ProjectPart projectPart, int objId, string propName, string user);

		public abstract void CommitDeletions();

		public abstract string[] GetUsers();

		public abstract DataTable GetUserInfo(string username);

		/// <summary>
		/// existsInProjectDb is asked about a project row id, and hasProperty about a row id and
		/// property name. excludedUsers skips whole cache files by name.
		/// </summary>
		public abstract void RemoveObsoleteRows(ProjectPart projectPart,
			Func<int, bool> existsInProjectDb,
			Func<int, string, bool> hasProperty,
			string[] excludedUsers);

		public abstract string[] GetDrawingsReadyForImport(ProjectPart projectPart);

		public abstract string[] GetDrawings(string username);

		/// <summary>
		/// The constructor only stores its arguments. The catch logs and rethrows, so a failure
		/// still reaches the caller.
		/// </summary>
		protected DataCacheHandlerBase(string dbDirectory, IPlantProject_ plantProject)
		{
			try
			{
				DbDirectory = dbDirectory;
				PlantProject = plantProject;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		// implemented for JSON cache to improve performance.
		public virtual string GetDataCacheFilesSignature()
		{
			// Null means no signature is available; a derived handler overrides this when it can
			// supply one.
			return null;
		}

		/// <summary>
		/// Only rows with ReadyForImport = 1 in the given part are examined. If an object is gone,
		/// all of its rows in that part are deleted for every user and flag. If only a property is
		/// gone, just that property's ReadyForImport = 1 rows are deleted.
		/// </summary>
		protected void RemoveObsoleteRows(IADBProcessor dbProcessor,
			ProjectPart projectPart,
			Func<int, bool> existsInProjectDb,
			Func<int, string, bool> hasProperty,
			string[] excludedUsers)
		{
			try
			{
				// A null processor, a missing database or an absent connection ends pruning
				// silently, without throwing.
				if (dbProcessor == null || !dbProcessor.IsDBExists() || !dbProcessor.HasConnection())
				{
					return;
				}

				string dbName = dbProcessor.DbName;
				// A whole cache file is skipped when its name embeds an excluded user. For
				// example, excluded user "u1" matches a DbName containing "PDMDataCache_u1.dcf".
				if (excludedUsers.Any(o => dbName.Contains($"PDMDataCache_{o}.dcf")))
				{
					return;
				}

				// Previously, also rows of other users were removed during import.
				// However, keep in mind that removal of rows should be limited to pending changes

				DataTable usersTable;
				bool containsPnPGuidColumn;

				bool existsRowTypeColumn;

				try
				{
					// Both column probes decide the shape of the SELECT and how each row is mapped
					// back to the project, so they must run before the query is built.
					containsPnPGuidColumn = dbProcessor.ContainsColumn(DB_TABLE_NAME, "PnPGuid");
					existsRowTypeColumn = dbProcessor.ContainsColumn(DB_TABLE_NAME, RowTypeColumn);
					var rowTypeSelect = existsRowTypeColumn ? $", [{RowTypeColumn}]" : string.Empty;
					var drawingSelect = ", [Drawing]";
					// With both optional columns present the projection is "DISTINCT [PnPID],
					// [PnPGuid], [PropertyName], [RowType], [Drawing]". Without PnPGuid, the guid
					// part is left out.
					string[] columnsToSelect = containsPnPGuidColumn
						? new[] { $"DISTINCT [PnPID], [PnPGuid], [PropertyName]{rowTypeSelect}{drawingSelect}" }
						: new[] { $"DISTINCT [PnPID], [PropertyName]{rowTypeSelect}{drawingSelect}" };
					// The filter entries are passed as separate conditions: the part by its enum
					// name, and only ReadyForImport = 1 rows.
					usersTable = dbProcessor.Select(DB_TABLE_NAME, columnsToSelect, new string[]
					{
						 $"[ProjectPart]='{projectPart}'",
						"ReadyForImport = 1",
					});
				}
				catch (Exception ex)
				{
					Log.Error($"usersTable: {ex.Message}", ex);
					throw;
				}


				// A null table means there is nothing to prune.
				if (usersTable == null)
				{
					return;
				}

				// performance optimization (cache instead of query DB per property change)
				InitializeRowGuidToRowIdDict();
				// Holds data-cache PnPIDs whose objects are gone; RemoveObjects later deletes
				// these whole objects.
				var duplicateRows = new List<int>();
				// Holds pairs whose object still exists but whose property does not; only these
				// properties are deleted.
				var propertiesToDelete = new List<(int rowId, string propertyName)>();
				foreach (DataRow item in usersTable.Rows)
				{
					var propertyName = item["PropertyName"].ToString();
					// An unparsable PnPID yields 0 here, not an exception.
					var rowIdInDataCache = GetRowIdInDataCache(item);
					// Drawing rows are resolved through PnPDrawings by their Drawing guid, while
					// object rows are resolved through PnPGuid.
					var isDrawingRow = GetRowType(item, existsRowTypeColumn) == DataCacheRowType.Drawing;

					// When the guid column exists, a row with an empty PnPGuid is neither removed
					// nor checked.
					if (containsPnPGuidColumn)
					{
						if (!string.IsNullOrEmpty(item["PnPGuid"].ToString()))
						{
							// query project-DB (it has the actual rowId)
							var rowId = GetRowIdInProject(item, true, projectPart, isDrawingRow ? DataCacheRowType.Drawing : DataCacheRowType.Object);

							// A negative id means the guid was not in RowGuidToRowIdDict, or the
							// drawing has no PnPDrawings row. Either way the cached object is
							// treated as gone.
							if (rowId < 0 || !existsInProjectDb.Invoke(rowId))
							{
								// the PnPGuid might has been changed OR there is an inconsistency between DB entries and the ones in the dictionary RowGuidToRowIdDict
								duplicateRows.Add(rowIdInDataCache);
							}
							else if (!isDrawingRow && !hasProperty.Invoke(rowId, propertyName))
							{
								// drawing rows keep their PnPDrawings row id and canonical property name,
								// so never drop them through this object-property probe
								propertiesToDelete.Add((rowIdInDataCache, propertyName));
							}
						}
					}
					else
					{
						// query PID/P3D database 
						if (rowIdInDataCache < 0 || !existsInProjectDb.Invoke(rowIdInDataCache))
						{
							// Without a guid column, the stored PnPID is itself the project row id
							// and is checked directly.
							duplicateRows.Add(rowIdInDataCache);
						}
						else if (!hasProperty.Invoke(rowIdInDataCache, propertyName))
						{
							propertiesToDelete.Add((rowIdInDataCache, propertyName));
						}
					}
				}

				// Deletion runs after the loop, so the table being iterated is never changed while
				// it is read.
				if (duplicateRows.Any())
				{
					// ready for import = 1 -> removes also rows of other users
					RemoveObjects(dbProcessor, projectPart, duplicateRows);
				}
				if (propertiesToDelete.Any())
				{
					RemoveProperties(dbProcessor, projectPart, propertiesToDelete);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns 0 when PnPID cannot be parsed, because TryParse sets its out value to 0 on
		/// failure.
		/// </summary>
		private static int GetRowIdInDataCache(DataRow item)
		{
			_ = int.TryParse(item["PnPID"].ToString(), out int rowIdInDataCache);
			return rowIdInDataCache;
		}

		/// <summary>
		/// Close is called only when the database exists, so a handler that never created a file
		/// does not close one.
		/// </summary>
		protected static void Close(IADBProcessor dbProcessor)
		{
			if (!dbProcessor.IsDBExists())
			{
				return;
			}

			dbProcessor.Close();
		}

		/// <summary>
		/// Rewrites legacy part names in place. Running it again matches no rows once every row
		/// uses the enum names.
		/// </summary>
		protected static void ConvertProjectPart(IADBProcessor dbProcessor)
		{
			void Convert(string from, string to)
			{
				Dictionary<string, object> params_Updated = new Dictionary<string, object>
				{
					{ "ProjectPart", to }
				};

				var filter = new List<string> { $"[ProjectPart] = '{from}'" };
				dbProcessor.Update(DB_TABLE_NAME, params_Updated, filter.ToArray());
			}

			try
			{
				if (!dbProcessor.IsDBExists())
				{
					return;
				}

				// "PID" becomes "PnId" and "P3D" becomes "Piping". Each call is one UPDATE,
				// filtered on the old value.
				Convert("PID", $"{ProjectPart.PnId}");
				Convert("P3D", $"{ProjectPart.Piping}");
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns the distinct PnPIDs of the part and silently skips values that are not integers.
		/// </summary>
		protected static List<int> GetObjects(IADBProcessor dbProcessor, ProjectPart projectPart)
		{
			var rowIds = new List<int>();
			try
			{
				var dt = dbProcessor.Select(DB_TABLE_NAME, new[]
				{
					"DISTINCT [PnPID]"
				}, new[]
				{
					$"ProjectPart='{projectPart}'"
				});

				foreach (DataRow item in dt.Rows)
				{
					if (int.TryParse(item["PnPID"].ToString(), out var rowId))
					{
						rowIds.Add(rowId);
					}
				}

				return rowIds;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns null when the table is missing. Otherwise it returns a table with at most one
		/// row holding SaveTimeStamp and ReadyForImport for the user.
		/// </summary>
		protected static DataTable GetUserInfo(IADBProcessor dbProcessor, string username)
		{
			try
			{
				if (!dbProcessor.IsTableExists(DB_TABLE_NAME))
				{
					return null;
				}

				username = EscapeApostrophe(username);
				string sql;
				// SQLite limits rows with LIMIT, while the other dialect uses TOP and brackets
				// User.
				if (dbProcessor.IsSQLite())
				{
					sql = $"SELECT SaveTimeStamp, ReadyForImport FROM [{DB_TABLE_NAME}] WHERE User = '{username}' limit 1";
				}
				else
				{
					sql = $"SELECT top 1 SaveTimeStamp, ReadyForImport FROM [{DB_TABLE_NAME}] WHERE [User] = '{username}'";
				}

				return dbProcessor.ExecuteQuery(sql);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns an empty array when there is no database. Otherwise it returns every distinct
		/// User value, including an empty string if such rows exist.
		/// </summary>
		protected static string[] GetUsers(IADBProcessor dbProcessor)
		{
			try
			{
				var users = new List<string>();
				if (!dbProcessor.IsDBExists())
				{
					return Array.Empty<string>();
				}

				DataTable table = dbProcessor.Select(DB_TABLE_NAME, new[]
				{
					"DISTINCT [User]"
				}, null);

				foreach (DataRow item in table.Rows)
				{
					users.Add(item["User"].ToString());
				}

				return users.ToArray();
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		///     Load data from db for the given user
		/// </summary>
		/// <param name="dbProcessor">IADBProcessor</param>
		/// <param name="user"></param>
		/// <returns>SerializableDictionary</returns>
		protected DataCache Load(IADBProcessor dbProcessor, string user)
		{
			try
			{
				// A missing database gives an empty DataCache rather than an error, so callers can
				// load before anything has been saved.
				if (!dbProcessor.IsDBExists())
				{
					return new DataCache();
				}

				// Passing null as the column list selects every column, which DataCacheFromReader
				// needs for the row type, the guid and the values.
				DataTable dt = dbProcessor.Select(DB_TABLE_NAME, null,
					new[] { $"[User]='{EscapeApostrophe(user)}'" });

				DataCache result = DataCacheFromReader(dt);
				// User is set from the requested name before SetUser runs, so SetUser sees this
				// loader's user and not one taken from the rows.
				result.User = LockingInfo.WithUser(user);
				result.SetUser();
				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		///     Load data from the db
		/// </summary>
		/// <param name="dbPath">path of the SQLite db in <see cref="SqLiteDataCacheHandler"/></param>
		/// <param name="dbProcessor">IADBProcessor</param>
		/// <returns>SerializableDictionary</returns>
		protected DataCache Load(string dbPath, IADBProcessor dbProcessor)
		{
			DataCache result = null;
			try
			{
				if (!dbProcessor.IsDBExists())
				{
					return new DataCache();
				}

				// The user list is read before the loop, so every user is loaded against the same
				// database state.
				var users = GetUsers(dbProcessor);

				result = new DataCache
				{
					AssociatedFileName = dbPath
				};

				// performance optimization (cache instead of query DB per property change)
				RowGuidToRowIdDict = null;

				// RowGuidToRowIdDict was cleared just before this loop. The first user's load
				// rebuilds it from the current project, and later users reuse that same
				// dictionary.
				foreach (var user in users)
				{
					var partialDataCache = Load(dbProcessor, user);

					// Merge combines each user's partial cache into the single result, which is
					// tagged with dbPath.
					result.Merge(partialDataCache);
				}
				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Deletes whole objects of one part for every user and every ReadyForImport value. A null
		/// or empty list issues no query.
		/// </summary>
		protected static void RemoveObjects(IADBProcessor dbProcessor, ProjectPart projectPart, List<int> rowIds)
		{
			try
			{
				if (rowIds == null || !rowIds.Any())
				{
					return;
				}

				// Ids go in batches of 500 to keep each IN list bounded. For example, 1200 ids
				// give three deletes of 500, 500 and 200.
				for (int i = 0; i < rowIds.Count; i += 500)
				{
					var chunk = rowIds.Skip(i).Take(500).ToList();
					var unionOfRows = string.Join(",", chunk);

					// single query – no OR chains, no parenthesis nesting
					dbProcessor.Delete(DB_TABLE_NAME, new[]
					{
						$"PnPID IN ({unionOfRows})",
						$"ProjectPart='{projectPart}'"
					});
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Deletes every row of one object in the part, regardless of user or ReadyForImport.
		/// </summary>
		protected static void RemoveObject(IADBProcessor dbProcessor, ProjectPart projectPart, int rowId)
		{
			try
			{
				dbProcessor.Delete(DB_TABLE_NAME, new[]
				{
					$"PnPID={rowId}",
					$"ProjectPart='{projectPart}'",
				});
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Only ReadyForImport = 1 rows of the property are deleted. A null property name is
		/// matched as the empty string.
		/// </summary>
		protected static void RemoveProperty(IADBProcessor dbProcessor, ProjectPart projectPart, int rowId,
			string propertyName)
		{
			try
			{
				// remove from database any row that matches these conditions
				dbProcessor.Delete(DB_TABLE_NAME, new[]
				{
					$"ProjectPart='{projectPart}'",
					$"PnPID={rowId}",
					$"PropertyName='{EscapeApostrophe(propertyName ?? string.Empty)}'",
					"ReadyForImport=1",
				});
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Each batch of up to 500 pairs becomes one WHERE string passed as a single condition. For
		/// example, (7, "Size 'A'") yields "(PnPID = 7 AND PropertyName = 'Size ''A''')".
		/// </summary>
		protected static void RemoveProperties(
			IADBProcessor dbProcessor,
			ProjectPart projectPart,
			List<(int rowId, string propertyName)> propertiesToDelete)
		{
			try
			{
				if (propertiesToDelete == null || !propertiesToDelete.Any())
				{
					return;
				}

				// Build chunks of OR-conditions
				for (int i = 0; i < propertiesToDelete.Count; i += 500)
				{
					var chunk = propertiesToDelete.Skip(i).Take(500).ToList();

					// Build WHERE (PnPID = X AND PropertyName = 'y') OR (...)
					var conditions = chunk
						.Select(p => $"(PnPID = {p.rowId} AND PropertyName = '{EscapeApostrophe(p.propertyName ?? string.Empty)}')");

					var whereClause =
						$"ProjectPart = '{projectPart}' AND ({string.Join(" OR ", conditions)}) AND ReadyForImport = 1";

					dbProcessor.Delete(DB_TABLE_NAME, new[]
					{
						whereClause
					});
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// A true readyForImport deletes only flagged rows, false deletes only unflagged rows, and
		/// null deletes all of the user's rows.
		/// </summary>
		protected static void Remove(IADBProcessor dbProcessor, string user, bool? readyForImport)
		{
			try
			{
				if (!dbProcessor.IsDBExists())
				{
					return;
				}

				user = EscapeApostrophe(user);
				string[] filter;
				if (readyForImport.HasValue)
				{
					filter = readyForImport.Value
						? new[] { $"[User]='{user}'", "ReadyForImport=1" }
						: new[] { $"[User]='{user}'", "ReadyForImport=0" };
				}
				else
				{
					filter = new[] { $"[User]='{user}'" };
				}

				dbProcessor.Delete(DB_TABLE_NAME, filter);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// True when at least one row of the part carries the requested ReadyForImport value.
		/// </summary>
		protected static bool HasChanges(IADBProcessor dbProcessor, ProjectPart projectPart, bool readyForImport)
		{
			try
			{
				if (!dbProcessor.IsDBExists())
				{
					return false;
				}

				int iReadyForImport = readyForImport ? 1 : 0;
				DataTable dataTable = dbProcessor.Select(DB_TABLE_NAME,
					new[] { "ProjectPart" },
					new[] { $"[ReadyForImport]={iReadyForImport}", $"ProjectPart='{projectPart}'" });

				return dataTable != null && dataTable.Rows.Count > 0;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// A null user is matched as the empty string instead of throwing in EscapeApostrophe.
		/// </summary>
		protected static bool HasChanges(IADBProcessor dbProcessor, string user)
		{
			try
			{
				if (!dbProcessor.IsDBExists())
				{
					return false;
				}

				DataTable dataTable = dbProcessor.Select(DB_TABLE_NAME,
					new[] { "PnPID" },
					new[] { $"[User]='{EscapeApostrophe(user ?? string.Empty)}'" });

				return dataTable != null && dataTable.Rows.Count > 0;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// True when the table holds any row at all.
		/// </summary>
		protected static bool HasChanges(IADBProcessor dbProcessor)
		{
			try
			{
				if (!dbProcessor.IsDBExists())
				{
					return false;
				}

				DataTable dataTable = dbProcessor.Select(DB_TABLE_NAME,
					new[] {
						"PnPID"
					},
					null);

				return dataTable != null && dataTable.Rows.Count > 0;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns the distinct drawing values of flagged rows in the part, or an empty array when
		/// there is no database.
		/// </summary>
		protected static string[] GetDrawingsReadyForImport(IADBProcessor dbProcessor, ProjectPart projectPart)
		{
			try
			{
				if (!dbProcessor.IsDBExists()) return Array.Empty<string>();

				var drawings = new List<string>();
				DataTable dt = dbProcessor.Select(DB_TABLE_NAME,
					new[]
					{
						"DISTINCT Drawing"
					},
					new[]
					{
						"[ReadyForImport]=1", $"ProjectPart='{projectPart}'"
					});

				foreach (DataRow item in dt.Rows)
				{
					drawings.Add(item["Drawing"].ToString());
				}

				return drawings.ToArray();
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns the distinct drawing values of the user's rows. A null user is matched as the
		/// empty string.
		/// </summary>
		protected static string[] GetDrawings(IADBProcessor dbProcessor, string user)
		{
			try
			{
				if (!dbProcessor.IsDBExists()) return Array.Empty<string>();


				var drawings = new List<string>();
				DataTable dt = dbProcessor.Select(DB_TABLE_NAME,
					new[] { "DISTINCT Drawing" },
					new[] { $"[User]='{EscapeApostrophe(user ?? string.Empty)}'" });

				foreach (DataRow item in dt.Rows)
				{
					drawings.Add(item["Drawing"].ToString());
				}

				return drawings.ToArray();
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		///     Save partial data cache to database
		/// </summary>
		/// <param name="dbProcessor"></param>
		/// <param name="data">The cache data to be saved</param>
		/// <param name="isReadyForImport"></param>
		/// <param name="owner">partial datas owner </param>
		protected void Save(IADBProcessor dbProcessor, DataCache data, bool isReadyForImport, string owner)
		{
			try
			{
				// When no owner is given, the cache's own user is the owner. It stays null if the
				// cache has none.
				if (string.IsNullOrEmpty(owner))
				{
					owner = data.User?.User;
				}

				// The table is created and the two newer columns are added on every save, so
				// tables written by earlier schemas gain PnPGuid and RowType before rows that
				// carry them are inserted.
				CreateDB(dbProcessor);
				// Column added with different implementation
				dbProcessor.AddColumn(DB_TABLE_NAME, "PnPGuid", "VARCHAR(255)");
				dbProcessor.AddColumn(DB_TABLE_NAME, RowTypeColumn, "VARCHAR(255)");

				// Rows are built before anything is deleted. A conversion failure here (for
				// example, a drawing that is not a guid) therefore leaves the stored rows
				// untouched.
				List<Dictionary<string, object>> params_Insert = DataCacheToDict(data, owner);
				if (params_Insert != null) Log.Debug($"New rows to be inserted in database: {params_Insert.Count}");

				// Keep pre-existing rows of this user in memory: on a failed save, Remove() has already deleted them.
				DataTable oldRows = dbProcessor.Select(DB_TABLE_NAME, null, new[] { $"[User]='{EscapeApostrophe(owner)}'" });
				// Snapshots the owner's current rows as column-to-value dictionaries so
				// RestorePreviousRows can reinsert them.
				List<Dictionary<string, object>> oldSqlData = oldRows.Rows.OfType<DataRow>()
					.Select(row => oldRows.Columns.OfType<DataColumn>().ToDictionary(c => c.ColumnName, c => (object)row[c]))
					.ToList();

				// Clear old data
				try
				{
					// The delete must come before the insert, so the owner's rows are replaced
					// rather than duplicated.
					Remove(dbProcessor, owner, null);

					// Insert new data
					dbProcessor.Insert(DB_TABLE_NAME, params_Insert);
					Log.Debug("Inserting rows complete.");
				}
				catch (Exception ex)
				{
					Log.Error(ex.Message, ex);
					// Do not leave the user with neither the old nor the new changes, and offer a rescue copy to the
					// user rather than silently losing them.
					RestorePreviousRows(dbProcessor, owner, oldSqlData);
					// An empty rescue path selects the plain failure message; otherwise the
					// message names the file. The original exception becomes the inner exception,
					// and the outer catch logs again and rethrows.
					string rescueFile = WriteRescueCopy(params_Insert, owner);
					throw new DataCacheException(string.IsNullOrEmpty(rescueFile)
							? string.Format(PlantToolResources.Resources.PlantToolsResources.DataCacheSave_Failed, ex.Message)
							: string.Format(
								PlantToolResources.Resources.PlantToolsResources.DataCacheSave_FailedWithRescueCopy,
								rescueFile, ex.Message),
						ex);
				}

				// Runs only after a successful insert. It stamps the flag and a UTC SaveTimeStamp
				// onto every row of the owner.
				SetReadyForImport(dbProcessor, owner, isReadyForImport);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// False when the table is missing. Otherwise true if the user has at least one row with
		/// ReadyForImport = 1.
		/// </summary>
		protected static bool IsReadyForImport(IADBProcessor dbProcessor, string username)
		{
			try
			{
				// Check if database exists
				DataTable dataTable = null;
				if (dbProcessor.IsTableExists(DB_TABLE_NAME))
				{
					username = EscapeApostrophe(username);
					// Select all property changes committed by the user
					string sql;
					if (dbProcessor.IsSQLite())
					{
						sql = $"SELECT SaveTimeStamp, ReadyForImport FROM [{DB_TABLE_NAME}] WHERE User = '{username}' AND ReadyForImport = 1 LIMIT 1";
					}
					else
					{
						sql = $"SELECT TOP 1 SaveTimeStamp, ReadyForImport FROM [{DB_TABLE_NAME}] WHERE [User] = '{username}' AND [ReadyForImport] = 1";
					}
					dataTable = dbProcessor.ExecuteQuery(sql);
				}

				return dataTable != null && dataTable.Rows.Count > 0;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Doubles single quotes for SQL literals, so "a'b" becomes "a''b". A null argument throws,
		/// which is why callers holding a possibly null value pass "?? string.Empty".
		/// </summary>
		protected static string EscapeApostrophe(string str)
		{
			return str.Replace("'", "''");
		}

		/// <summary>
		/// Best-effort restore of the user's pre-existing rows after a failed save (Remove had already wiped them).
		/// </summary>
		private static void RestorePreviousRows(IADBProcessor dbProcessor, string owner,
			List<Dictionary<string, object>> oldSqlData)
		{
			try
			{
				// Clears anything the failed insert may have written before reinserting the
				// snapshot. Any error here is logged and swallowed, so the original failure is the
				// one reported.
				Remove(dbProcessor, owner, null);
				if (oldSqlData != null && oldSqlData.Count > 0)
				{
					dbProcessor.Insert(DB_TABLE_NAME, oldSqlData);
				}
			}
			catch (Exception ex)
			{
				Log.Error(
					$"[Save] restoring the previous rows of <{owner}> failed as well: {ex.Message}", ex);
			}
		}

		/// <summary>
		/// Writes the pending changes that could not be saved to a CSV file in the user's PDM rescue folder,
		/// so the work is not lost. Returns the file path, or an empty string if nothing was written.
		/// </summary>
		private static string WriteRescueCopy(List<Dictionary<string, object>> rows, string owner)
		{
			try
			{
				// An empty string tells Save that no file was written, which switches it to the
				// message without a path.
				if (rows == null || rows.Count == 0)
				{
					return string.Empty;
				}

				// The folder sits under the user's LocalApplicationData and is created if absent.
				var dir = System.IO.Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FenroNor",
					"PlantTools", "PDM Rescue");
				System.IO.Directory.CreateDirectory(dir);

				string file = System.IO.Path.Combine(dir,
					$"PendingChanges_{owner}_{DateTime.Now:yyyyMMdd_HHmmss}.csv");

				// Columns come from the first row only. Rows differ in keys because the
				// acquisition-mode entries are added only in some cases, so a key absent from the
				// first row is not written for any row.
				var columns = rows[0].Keys.ToList();
				var sb = new System.Text.StringBuilder();
				// Fields are separated by semicolons, and every field, including the header, is
				// quoted.
				sb.AppendLine(string.Join(";", columns.Select(Quote)));
				foreach (var row in rows)
				{
					sb.AppendLine(string.Join(";",
						columns.Select(c => Quote(row.TryGetValue(c, out var v) ? v?.ToString() : null))));
				}

				System.IO.File.WriteAllText(file, sb.ToString(), System.Text.Encoding.UTF8);
				Log.Info($"[Save] {rows.Count} pending change(s) of <{owner}> written to <{file}> because the save failed");
				return file;
			}
			catch (Exception ex)
			{
				Log.Error($"[Save] the rescue copy for <{owner}> could not be written: {ex.Message}", ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Wraps the value in double quotes and doubles any inner ones, so a"b becomes "a""b". Null
		/// becomes "".
		/// </summary>
		private static string Quote(string value)
		{
			return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Both dialects get the same fourteen columns. SQLite receives bracketed names, GUID for
		/// Drawing and BOOLEAN for ReadyForImport, while the other dialect uses uniqueidentifier
		/// and int.
		/// </summary>
		private static void CreateDB(IADBProcessor dbProcessor)
		{
			try
			{
				dbProcessor.CreateDataBase();

				Dictionary<string, string> columns = new Dictionary<string, string>();
				List<string> constraints = new List<string>();
				if (dbProcessor.IsSQLite())
				{
					columns.Add("[PnPGuid]", "VARCHAR(255)");
					columns.Add("[PnPID]", "int");
					columns.Add("[ProjectPart]", "VARCHAR(255)");
					columns.Add("[PropertyName]", "VARCHAR(255)");
					columns.Add("[PDMNewValue]", "VARCHAR(255)");
					columns.Add("[PDMOldValue]", "VARCHAR(255)");
					columns.Add("[AcquisitionModeOldValue]", "VARCHAR(255)");
					columns.Add("[AcquisitionModeNewValue]", "VARCHAR(255)");
					columns.Add("[TimeStamp]", "VARCHAR(255)");
					columns.Add("[Drawing]", "GUID");
					columns.Add("[User]", "VARCHAR(255)");
					columns.Add("[ReadyForImport]", "BOOLEAN");
					columns.Add("[SaveTimeStamp]", "VARCHAR(255)");
					columns.Add("[RowType]", "VARCHAR(255)");

					// The same six columns are listed as constraint columns for both dialects.
					constraints.Add("[PnPGuid]");
					constraints.Add("[PnPID]");
					constraints.Add("[PropertyName]");
					constraints.Add("[Drawing]");
					constraints.Add("[User]");
					constraints.Add("[ProjectPart]");
				}
				else
				{
					columns.Add("PnPGuid", "VARCHAR(255)");
					columns.Add("PnPID", "int");
					columns.Add("ProjectPart", "VARCHAR(255)");
					columns.Add("PropertyName", "VARCHAR(255)");
					columns.Add("PDMNewValue", "VARCHAR(255)");
					columns.Add("PDMOldValue", "VARCHAR(255)");
					columns.Add("AcquisitionModeOldValue", "VARCHAR(255)");
					columns.Add("AcquisitionModeNewValue", "VARCHAR(255)");
					columns.Add("TimeStamp", "VARCHAR(255)");
					columns.Add("Drawing", "uniqueidentifier");
					columns.Add("User", "VARCHAR(255)");
					columns.Add("ReadyForImport", "int");
					columns.Add("SaveTimeStamp", "VARCHAR(255)");
					columns.Add(RowTypeColumn, "VARCHAR(255)");

					constraints.Add("[PnPGuid]");
					constraints.Add("[PnPID]");
					constraints.Add("[PropertyName]");
					constraints.Add("[Drawing]");
					constraints.Add("[User]");
					constraints.Add("[ProjectPart]");
				}

				dbProcessor.CreateTable(DB_TABLE_NAME, columns, constraints, "REPLACE");
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		// converts faster from DataTable to DataCache (serializable dictionary)
		private DataCache DataCacheFromReader(DataTable dt)
		{
			// Uses three passes over the rows: resolve data types per property key, resolve
			// LockingInfo per user, then build and merge the ObjectDataChange entries.
			DataCache result = new DataCache();
			try
			{
				var pnIdChanges = result.PIDChanges;
				var p3dChanges = result.P3DChanges;

				// An empty table returns an empty cache without touching the project database.
				if (dt.Rows.Count > 0)
				{
					// Whether the PnPGuid column exists decides whether object rows are mapped by
					// guid or by the raw PnPID.
					var existsPnPGuidColumn = ExistsPnPGuidColumn(dt);
					// performance optimization (cache instead of query DB per property change)
					InitializeRowGuidToRowIdDict();

					var existsRowTypeColumn = ExistsRowTypeColumn(dt);

					// Types are cached per part because the same property name can have different
					// types in the two parts.
					var pnidDataTypeDict = new Dictionary<string, Type>();
					var p3dDataTypeDict = new Dictionary<string, Type>();

					// resolve every cached property's DataType ONCE up-front per
					// (part, drawing-vs-object scope, property) instead of once per row. Drawing rows carry the
					// PnPDrawings row id + the canonical property name and are typed from PnPDrawings, not from PnPBase.
					foreach (DataRow row in dt.Rows)
					{
						var propertyName = row["PropertyName"].ToString();
						// Any value other than "Piping" is treated as PnId.
						var part = row["ProjectPart"].ToString()
							.Equals(ProjectPart.Piping.ToString())
							? ProjectPart.Piping
							: ProjectPart.PnId;

						var dataTypeDict = (part == ProjectPart.Piping) ? p3dDataTypeDict : pnidDataTypeDict;

						var rowType = GetRowType(row, existsRowTypeColumn);
						var cacheKey = DataTypeCacheKey(propertyName, rowType);
						// The first row that resolves to a valid row id fixes the type for its
						// key. A key whose row id was -1 stays unset, so the next row with that
						// key tries again.
						if (dataTypeDict.ContainsKey(cacheKey))
						{
							continue;
						}

						var rowId = GetRowIdInProject(row, existsPnPGuidColumn, part, rowType);
						if (rowId > -1)
						{
							// Drawing rows are typed from the PnPDrawings class; object rows are
							// typed through PlantProject. With PlantProject null the stored type
							// is null, and values then stay unconverted.
							dataTypeDict[cacheKey] = rowType == DataCacheRowType.Drawing
								? GetDrawingPropertyDataType(propertyName, part)
								: PlantProject?.GetDataType(rowId, propertyName,
									part == ProjectPart.Piping);
						}
					}

					// resolve each distinct user's LockingInfo ONCE instead of calling
					// LockingInfo.WithUser(user) per row.
					var lockingInfoByUser = new Dictionary<string, LockingInfo>();
					// Each distinct user string gets one LockingInfo, which is shared by all of
					// that user's changes.
					foreach (DataRow row in dt.Rows)
					{
						var u = row["User"].ToString();
						if (!lockingInfoByUser.ContainsKey(u))
						{
							lockingInfoByUser[u] = LockingInfo.WithUser(u);
						}
					}

					foreach (DataRow row in dt.Rows)
					{
						// PnId is the default; only an exact "Piping" value switches the part.
						var part = ProjectPart.PnId;
						if (row["ProjectPart"] != null)
						{
							var projectPart = row["ProjectPart"].ToString();
							if (projectPart.Equals(ProjectPart.Piping.ToString()))
							{
								part = ProjectPart.Piping;
							}
						}
						var dataTypeDict = (part == ProjectPart.Piping) ? p3dDataTypeDict : pnidDataTypeDict;


						var propertyName = row["PropertyName"].ToString();
						var rowType = GetRowType(row, existsRowTypeColumn);
						var cacheKey = DataTypeCacheKey(propertyName, rowType);
						var rowIdInProject = GetRowIdInProject(row, existsPnPGuidColumn, part, rowType);
						// a drawing row whose drawing has no PnPDrawings entry yields no row id
						// (GetDrawingRowIdInProject -> -1); it is dropped with a warning instead of being
						// forwarded under a bogus PnPGuid.
						if (rowIdInProject <= -1)
						{
							// Only dropped drawing rows are logged. Object rows with an unknown
							// guid are skipped silently.
							if (rowType == DataCacheRowType.Drawing)
							{
								Log.Warn(
									$"dropping pending drawing-property change on property <{propertyName}> — " +
									$"drawing <{row["Drawing"]}> has no PnPDrawings row in part <{part}>.");
							}

							continue;
						}

						// Rows whose key never got a type entry are skipped. Keys holding a null
						// type still pass and keep their raw values.
						if (dataTypeDict.TryGetValue(cacheKey, out Type dataType))
						{
							string user = row["User"].ToString();
							LockingInfo lockingInfo = lockingInfoByUser[user];
							var objectDataChange = ObjectCacheFromReader(row, rowIdInProject, dataType, lockingInfo);
							objectDataChange.RowType = rowType;

							if (part == ProjectPart.PnId)
							{
								// Rows of the same object id merge into one entry. Their drawings
								// are unioned, and for each property the first row read wins.
								if (pnIdChanges.ContainsKey(objectDataChange.ObjectId))
								{
									// the same logical row may exist for multiple drawings with the same ObjectId.
									if (!pnIdChanges[objectDataChange.ObjectId].Drawings.Contains(objectDataChange.Drawings[0]))
									{
										pnIdChanges[objectDataChange.ObjectId].Drawings.Add(objectDataChange.Drawings[0]);
									}

									// merge the property changes of THIS row without overwriting the
									// accumulated entries; an already present property is kept.
									foreach (KeyValuePair<string, PropertyDataChange> kv in objectDataChange.Changes)
									{
										if (!pnIdChanges[objectDataChange.ObjectId].Changes.ContainsKey(kv.Key))
										{
											var changes = pnIdChanges[objectDataChange.ObjectId].Changes;
											changes.Add(kv.Key, kv.Value);
											pnIdChanges[objectDataChange.ObjectId].Changes = changes;
										}
									}
								}
								else
								{
									pnIdChanges.Add(objectDataChange.ObjectId, objectDataChange);
								}
							}
							else
							{
								// Piping merging mirrors the PnId branch, working through a local
								// reference to the existing entry.
								if (p3dChanges.ContainsKey(objectDataChange.ObjectId))
								{
									// same logical row may exist for multiple drawings with same ObjectId.
									// see the PnID branch above for the merge rationale
									var existingObj = p3dChanges[objectDataChange.ObjectId];
									if (!existingObj.Drawings.Contains(objectDataChange.Drawings[0]))
									{
										existingObj.Drawings.Add(objectDataChange.Drawings[0]);
									}

									foreach (KeyValuePair<string, PropertyDataChange> kv in objectDataChange.Changes)
									{
										if (!existingObj.Changes.ContainsKey(kv.Key))
										{
											var changes = existingObj.Changes;
											changes.Add(kv.Key, kv.Value);
											existingObj.Changes = changes;
										}
									}
								}
								else
								{
									p3dChanges.Add(objectDataChange.ObjectId, objectDataChange);
								}
							}
						}
					}
				}

				// Assigning the collections back ensures the result holds the filled dictionaries
				// even if the getters return copies.
				result.PIDChanges = pnIdChanges;
				result.P3DChanges = p3dChanges;
				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		private bool ExistsPnPGuidColumn(DataTable dt)
		{
			return dt.Columns.Contains("PnPGuid");
		}

		private static bool ExistsRowTypeColumn(DataTable dt)
		{
			return dt.Columns.Contains(RowTypeColumn);
		}

		/// <summary>
		/// Returns Drawing only for a case-insensitive "Drawing" value. A missing column, DBNull or
		/// any other text gives Object.
		/// </summary>
		private static DataCacheRowType GetRowType(DataRow row, bool existsRowTypeColumn)
		{
			if (!existsRowTypeColumn)
			{
				return DataCacheRowType.Object;
			}

			var rowType = row[RowTypeColumn];
			if (rowType == null || rowType == DBNull.Value)
			{
				return DataCacheRowType.Object;
			}

			var typeString = rowType.ToString();
			return string.Equals(typeString, DataCacheRowType.Drawing.ToString(), StringComparison.OrdinalIgnoreCase)
				? DataCacheRowType.Drawing
				: DataCacheRowType.Object;
		}

		/// <summary>
		/// Drawing-property changes land in the same DataTable as object-property changes but are written from a
		/// different property namespace (PnPDrawings vs PnPBase). For that reason the resolved DataType cache must
		/// be partitioned per (propertyName, rowType) so a drawing row whose canonical property is missing on
		/// object changes is not silently dropped, and an object row never picks up a drawing-namespace label.
		/// Object-property rows keep the plain propertyName key.
		/// </summary>
		private static string DataTypeCacheKey(string propertyName, DataCacheRowType rowType)
		{
			// For example, "Tag" on a drawing row becomes "PnPDrawings.Tag", while on an object
			// row it stays "Tag", so the two never share a type entry.
			return rowType == DataCacheRowType.Drawing ? $"PnPDrawings.{propertyName}" : propertyName;
		}

		// prepare dict with all row ids of the project, which actually holds more rows than required.
		private void InitializeRowGuidToRowIdDict()
		{
			// The dictionary is built once and reused until Load(dbPath, ...) resets it to null.
			// Rows added to the project afterwards are therefore unknown until the next such load.
			if (RowGuidToRowIdDict == null)
			{
				var pidObjectIds =
					GetPlantObjectIds(ProjectPart.PnId);
				var p3dObjectIds = GetPlantObjectIds(ProjectPart.Piping);

				// Both parts go into one dictionary keyed by guid, so a guid lookup does not need
				// to know the part.
				var plantObjectIds = pidObjectIds.Union(p3dObjectIds).ToList();
				RowGuidToRowIdDict = ListToDict(plantObjectIds);
			}
		}

		/// <summary>
		/// Blank guids are skipped, a repeated guid keeps the last row id seen, and RowId is cast
		/// to int.
		/// </summary>
		private static Dictionary<string, int> ListToDict(List<PlantObjectId> list)
		{
			var dict = new Dictionary<string, int>();
			foreach (var pnPId in list)
			{
				if (!string.IsNullOrWhiteSpace(pnPId.RowGuid))
				{
					dict[pnPId.RowGuid] = (int)pnPId.RowId;
				}
			}

			return dict;
		}

		private List<PlantObjectId> GetPlantObjectIds(ProjectPart projectPart)
		{
			if (projectPart == ProjectPart.PnId)
			{
				// Collects every object of class type "PnPBase" in the chosen part.
				return PlantProject.PnIdProjectPart.Database.GetObjectsOfClassType("PnPBase");
			}
			else
			{
				return PlantProject.PipingProjectPart.Database.GetObjectsOfClassType("PnPBase");
			}
		}

		/// <summary>
		/// Builds an ObjectDataChange with one drawing and one property change taken from a single
		/// row, with values converted to dataType.
		/// </summary>
		private static ObjectDataChange ObjectCacheFromReader(DataRow row, int rowId, Type dataType,
			LockingInfo user)
		{
			ObjectDataChange result = null;
			try
			{
				result = new ObjectDataChange
				{
					ObjectId = rowId
				};

				var drawing = row["Drawing"].ToString();
				result.Drawings = new System.Collections.Specialized.StringCollection() { drawing };

				var changedProperty = new PropertyDataChange
				{
					User = user,
					PropertyName = row["PropertyName"].ToString()
				};

				// With dataType int, "12" becomes 12 and "" becomes DBNull. With dataType string,
				// "" stays "". If conversion fails, the error is logged and the new value stays
				// DBNull.
				if (row["PDMNewValue"] != DBNull.Value)
				{
					// the "PDMNewValue" field holds the proposed/new value; it is converted to dataType here.
					string strNewVal = row["PDMNewValue"].ToString();
					object newVal = DBNull.Value;
					if (dataType != null)
					{
						try
						{
							// empty -> DBNull unless dataType is string (an intent to clear).
							bool empty = string.IsNullOrEmpty(strNewVal);
							newVal = empty && dataType != typeof(string)
								? DBNull.Value
								// Use invariant culture to correctly parse persisted values in a DE-locale OS
								// independent of the culture in which they were written (RT-3200).
								: Convert.ChangeType(strNewVal, dataType, System.Globalization.CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							Log.Error(
								$"[ObjectCacheFromReader] - ex when converting new val'{strNewVal}' to type {dataType}",
								ex);
						}
					}

					changedProperty.PDMNewValue = newVal;
				}
				else
				{
					changedProperty.PDMNewValue = DBNull.Value;
				}

				if (row["PDMOldValue"] != DBNull.Value)
				{
					// PDMOldValue is converted by dataType like the new value; it stays a string
					// if no dataType is known.
					string strOldVal = row["PDMOldValue"].ToString();
					object oldVal = strOldVal;
					// Unlike the new value, the old value keeps its raw string when dataType is
					// null or conversion fails.
					if (dataType != null)
					{
						try
						{
							// empty -> DBNull unless dataType is string (an intent to clear).
							bool empty = string.IsNullOrEmpty(strOldVal);
							oldVal = empty && dataType != typeof(string)
								? DBNull.Value
								// invariant culture, like the new value.
								: Convert.ChangeType(strOldVal, dataType, System.Globalization.CultureInfo.InvariantCulture);
						}
						catch (Exception ex)
						{
							Log.Error(
								$"[ObjectCacheFromReader] - ex when converting old val'{strOldVal}' to type {dataType}",
								ex);
						}
					}

					changedProperty.PDMOldValue = oldVal;
				}
				else
				{
					changedProperty.PDMOldValue = DBNull.Value;
				}

				// An empty or unknown mode leaves the property at its default instead of throwing.
				if (Enum.TryParse(row["AcquisitionModeOldValue"].ToString(), out AcquisitionMode acquisitionModeOldValue))
				{
					changedProperty.AcquisitionModeOldValue = acquisitionModeOldValue;
				}

				if (Enum.TryParse(row["AcquisitionModeNewValue"].ToString(), out AcquisitionMode acquisitionModeNewValue))
				{
					changedProperty.AcquisitionModeNewValue = acquisitionModeNewValue;
				}

				// DateTime.Parse uses the current culture and throws on bad text, which aborts the
				// whole load. The round-trip UTC text written on save ends in Z and is converted
				// to local time.
				changedProperty.Timestamp = DateTime.Parse(row["TimeStamp"].ToString());


				// The freshly created Changes holds nothing yet, so this Add cannot hit a
				// duplicate key.
				result.Changes.Add(changedProperty.PropertyName, changedProperty);
				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Drawing rows store the PnPDrawings row id in PnPID while objects use PnPBase ids.
		/// </summary>
		private string GetObjectGuidInPart(int rowId, ProjectPart part)
		{
			// Resolves a guid within one part, because drawing row ids are PnPDrawings ids local
			// to that part.
			var projectPart = (part == ProjectPart.Piping)
				? PlantProject?.PipingProjectPart
				: PlantProject?.PnIdProjectPart;

			return projectPart?.GetObjectGuid(rowId);
		}

		private int GetDrawingRowIdInProject(DataRow row, ProjectPart part)
		{
			// Returns -1 for an empty drawing value or when the project, the part or its database
			// is null.
			var dwgGuid = row["Drawing"]?.ToString();
			if (string.IsNullOrWhiteSpace(dwgGuid))
			{
				return -1;
			}

			var projectPart = (part == ProjectPart.Piping)
				? PlantProject?.PipingProjectPart
				: PlantProject?.PnIdProjectPart;

			return projectPart?.Database?.GetDrawingRowId(dwgGuid) ?? -1;
		}

		private Type GetDrawingPropertyDataType(string propertyName, ProjectPart part)
		{
			var projectPart = (part == ProjectPart.Piping)
				? PlantProject?.PipingProjectPart
				: PlantProject?.PnIdProjectPart;

			return projectPart?.Database?.GetClassPropertyDataType("PnPDrawings", propertyName);
		}

		/// <summary>
		/// Drawing rows are mapped through their Drawing guid; all other rows go through the
		/// PnPID/PnPGuid lookup.
		/// </summary>
		private int GetRowIdInProject(DataRow row, bool existsPnPGuidColumn, ProjectPart part, DataCacheRowType rowType)
		{
			if (rowType == DataCacheRowType.Drawing)
			{
				return GetDrawingRowIdInProject(row, part);
			}

			return GetRowIdInProject(row, existsPnPGuidColumn);
		}

		// use dict to query rowId, in order to improve performance.
		protected int GetRowIdInProject(DataRow row, bool existsPnPGuidColumn)
		{
			// Without a guid column, PnPID is parsed with int.Parse, which throws on non-numbers.
			// With a guid, the lookup relies on InitializeRowGuidToRowIdDict having run, and an
			// unknown guid returns -1. An empty guid falls back to PnPID.
			int rowId;
			if (!existsPnPGuidColumn)
			{
				rowId = int.Parse(row["PnPID"].ToString());
			}
			else
			{
				var pnPGuid = row["PnPGuid"]?.ToString();
				if (!string.IsNullOrWhiteSpace(pnPGuid))
				{
					if (RowGuidToRowIdDict.TryGetValue(pnPGuid, out rowId))
					{
						return rowId;
					}

					// pnPGuid was not found
					return -1;
				}

				// use PnPID as fallback
				rowId = int.Parse(row["PnPID"].ToString());
			}

			return rowId;
		}

		/// <summary>
		/// PnId rows come before Piping rows in the returned list.
		/// </summary>
		private List<Dictionary<string, object>> DataCacheToDict(DataCache data, string owner)
		{
			var result = new List<Dictionary<string, object>>();
			try
			{
				if (string.IsNullOrEmpty(owner))
				{
					owner = data.User?.User;
				}

				result.AddRange(DataCachePartToDict(data.PIDChanges, ProjectPart.PnId, owner));
				result.AddRange(DataCachePartToDict(data.P3DChanges, ProjectPart.Piping, owner));

				return result;

			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		private List<Dictionary<string, object>> DataCachePartToDict(SerializableDictionary<int, ObjectDataChange> data,
			ProjectPart part, string owner)
		{
			var result = new List<Dictionary<string, object>>();
			// Counts changes dropped because they belong to another user; the count is logged once
			// per part.
			var skippedForeign = 0;
			try
			{
				foreach (var objectDataChange in data)
				{
					if (objectDataChange.Value.Changes == null)
					{
						continue;
					}

					foreach (var kvpPropertyChanges in objectDataChange.Value.Changes)
					{
						// An object without drawings yields no rows, because each row needs a
						// drawing.
						if (objectDataChange.Value.Drawings == null)
						{
							continue;
						}

						// The current change and any merged PrevData changes are each written as
						// rows after the owner check.
						var changesToPersist = new List<PropertyDataChange> { kvpPropertyChanges.Value };
						if (kvpPropertyChanges.Value.PrevData != null)
						{
							// Merged changes are kept in memory next to the current attribute change,
							// but each PropertyDataChange row belongs to a single logged-in user.
							changesToPersist.AddRange(kvpPropertyChanges.Value.PrevData);
						}

						foreach (var propChange in changesToPersist)
						{
							// Only the current user's changes are persisted. This prevents broken rows
							// when changes list contains changes of another user.
							if (!BelongsToCacheOwner(propChange, owner))
							{
								skippedForeign++;
								continue;
							}

							// One row is written per drawing, so an object on three drawings
							// yields three rows per change.
							foreach (var drawing in objectDataChange.Value.Drawings)
							{
								// Drawing changes take their guid from the part's PnPDrawings row,
								// while object changes use PlantProject's guid lookup.
								var pnpGuid = objectDataChange.Value.IsDrawingChange
									? GetObjectGuidInPart(objectDataChange.Value.ObjectId, part)
									: PlantProject.GetObjectGuid(objectDataChange.Value.ObjectId);

								// Only drawing changes without a guid are skipped. Object rows are
								// written even with an empty guid.
								if (objectDataChange.Value.IsDrawingChange && string.IsNullOrWhiteSpace(pnpGuid))
								{
									Log.Error(
										$"skipping drawing-property row for drawing <{drawing}>, property <{propChange.PropertyName}> — " +
										$"the PnPDrawings row id <{objectDataChange.Value.ObjectId}> has no PnPGuid in the project database.");
									continue;
								}

								var tempRow = new Dictionary<string, object>
								{
									{ "PnPGuid", pnpGuid },
									{ "PnPID", objectDataChange.Value.ObjectId },
									{ "ProjectPart", part.ToString() },
									{ "PropertyName", propChange.PropertyName }
								};
								tempRow.Add(RowTypeColumn, objectDataChange.Value.RowType.ToString());

								// Changed values are stored as invariant strings; otherwise both value columns
								// carry the old value.
								if (propChange.IsValueChanged)
								{
									// Changed values are written as invariant-culture strings.
									// When the value did not change, both columns receive the old
									// value as it is.
									tempRow.Add("PDMNewValue",
										Convert.ChangeType(propChange.PDMNewValue, typeof(string), System.Globalization.CultureInfo.InvariantCulture));
									tempRow.Add("PDMOldValue",
										Convert.ChangeType(propChange.PDMOldValue, typeof(string), System.Globalization.CultureInfo.InvariantCulture));
								}
								else
								{
									tempRow.Add("PDMNewValue", propChange.PDMOldValue);
									tempRow.Add("PDMOldValue", propChange.PDMOldValue);
								}

								// persist acquisition modes explicitly when they changed.
								if (propChange.IsAcquisitionModeChanged)
								{
									// Changed modes write both columns. If the current value is
									// Unknown, both are written as explicit null; otherwise the
									// keys are left out entirely.
									tempRow.Add("AcquisitionModeOldValue", propChange.AcquisitionModeOldValue);
									tempRow.Add("AcquisitionModeNewValue", propChange.AcquisitionModeNewValue);
								}
								else if (propChange.AcquisitionModeCurrentDbValue == AcquisitionMode.Unknown)
								{
									// Preserve prior behavior for rows whose cached current value is unknown.
									tempRow.Add("AcquisitionModeOldValue", null);
									tempRow.Add("AcquisitionModeNewValue", null);
								}

								// The "o" format after ToUniversalTime gives an ISO text ending in
								// Z, which ObjectCacheFromReader parses back.
								tempRow.Add("TimeStamp", propChange.Timestamp.ToUniversalTime().ToString("o")); // UTC round-trip

								// new Guid throws FormatException on a non-guid drawing. Because
								// this runs before any delete, the stored rows survive.
								tempRow.Add("Drawing", new Guid(drawing).ToString());
								// The owner's name is used when set; otherwise each change keeps
								// its own user.
								tempRow.Add("User", string.IsNullOrEmpty(owner) ? propChange.User.User : owner);

								result.Add(tempRow);
							}
						}
					}
				}

				if (skippedForeign > 0)
				{
					Log.Debug($"[DataCachePartToDict] {part}: skipped {skippedForeign} change(s) of other users - the cache of <{owner}> only stores that user's changes");
				}

				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// An empty owner accepts every change. Changes without a user are kept, and names are
		/// compared case-insensitively.
		/// </summary>
		private static bool BelongsToCacheOwner(PropertyDataChange propChange, string owner)
		{
			if (string.IsNullOrEmpty(owner))
			{
				return true;
			}

			var changeUser = propChange?.User?.User;
			return string.IsNullOrEmpty(changeUser) || string.Equals(changeUser, owner, StringComparison.OrdinalIgnoreCase);
		}

		private static void SetReadyForImport(IADBProcessor dbProcessor, string user, bool isReadyForImport)
		{
			try
			{
				user = EscapeApostrophe(user);

				// The same UTC round-trip format as TimeStamp is used, and one value is shared by
				// all of the user's rows.
				var saveTimeStamp = DateTime.Now.ToUniversalTime().ToString("o"); // UTC round-trip

				Dictionary<string, object> params_Updated = new Dictionary<string, object>
				{
					{ "ReadyForImport", isReadyForImport },
					{ "SaveTimeStamp", saveTimeStamp }
				};

				// The update matches every row of the user, so the flag applies to the whole saved
				// set.
				var filter = new List<string> { $"[User] = '{user}'" };
				dbProcessor.Update(DB_TABLE_NAME, params_Updated, filter.ToArray());
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}
	}
}
