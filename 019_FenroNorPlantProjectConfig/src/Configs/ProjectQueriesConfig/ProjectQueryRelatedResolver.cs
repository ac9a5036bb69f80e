using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig
{
	/// <summary>
	/// Resolves, for every row of a merged Data View table, the rows of the related map
	/// classes linked to that row through the P3D relationships.
	/// </summary>
	/// <remarks>
	/// The data source is a second <c>PelberaDataTable</c> of the same merged shape, built from
	/// a throwaway <c>ProjectQuery</c> that contains only the related-class map classes.
	/// The match is stored on the side - a <c>ConditionalWeakTable</c> from source row to
	/// (class name -&gt; related source row).
	/// </remarks>
	internal sealed class ProjectQueryRelatedResolver : IDisposable
	{
		private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// Keyed weakly by source row, so a match lives only as long as its row and needs no
		/// cleanup when the table goes away.
		/// </summary>
		private static readonly ConditionalWeakTable<DataRow, Dictionary<string, DataRow>> Matches =
			new();

		private PelberaDataTable _relatedSourceTable;

		private ProjectQueryRelatedResolver(PelberaDataTable relatedSourceTable)
		{
			_relatedSourceTable = relatedSourceTable;
		}

		/// <summary>
		/// Source-shaped table of the resolved related rows, owned by this resolver
		/// (kept referenced for the lifetime of the matches so its cells stay stable).
		/// </summary>
		internal PelberaDataTable RelatedSourceTable => _relatedSourceTable;

		/// <summary>
		/// Builds the related-class source table and matches it to every row of
		/// <paramref name="source"/>. Returns null when the query has no related map
		/// classes or when the related-class table could not be built; build errors
		/// are added to <paramref name="errors"/>.
		/// </summary>
		internal static ProjectQueryRelatedResolver Apply(PelberaDataTable source, ProjectQuery query,
			IDatabase_ database, INPOUtils npoUtils, DataViewObjectType objectType, ICollection<string> errors)
		{
			var relatedClasses = GetRelatedMapClasses(query);
			// Null when no map class falls outside the query's own classes and links, or when
			// there are no source rows or no database.
			if (relatedClasses.Count == 0 || source == null || source.Rows.Count == 0 ||
				database == null)
			{
				return null;
			}

			try
			{
				var relatedSource = BuildRelatedSourceTable(query, relatedClasses, database, npoUtils,
					objectType, errors, out var relatedQuery);
				if (relatedSource == null)
				{
					return null;
				}

				// Built before matching, so a failed match still hands back the related table, and
				// the caller owns and disposes it.
				var resolver = new ProjectQueryRelatedResolver(relatedSource);
				try
				{
					MatchRows(source, relatedSource, relatedQuery, database, errors);
				}
				catch (Exception ex)
				{
					// Cells stay empty but the data view stays usable.
					Log.Error("related-class matching failed", ex);
					Report(errors, "Related classes: " + ex.Message);
				}

				return resolver;
			}
			catch (Exception ex)
			{
				Log.Error("could not build the related-class side of the view", ex);
				Report(errors, "Related classes: " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Returns true when the row has a match for the related map class.
		/// No match (out row = null, false) also for an empty name or when no match
		/// was stored for the row.
		/// </summary>
		internal static bool TryGetMatch(DataRow sourceRow, string relatedClassName, out DataRow relatedRow)
		{
			relatedRow = null;
			// A row with nothing stored gives false and a null out row, the same as an empty class
			// name.
			return sourceRow != null &&
				!string.IsNullOrEmpty(relatedClassName) &&
				Matches.TryGetValue(sourceRow, out var byClass) &&
				byClass.TryGetValue(relatedClassName, out relatedRow);
		}

		/// <summary>
		/// True when the name is neither a class of the query nor the P3D class of one
		/// of its class links (the select class keeps its normal behavior).
		/// </summary>
		internal static bool IsRelatedMapClass(ProjectQuery query, string className)
		{
			// A class of the query itself is never related, so the select class keeps its normal
			// behavior.
			if (string.IsNullOrEmpty(className) || query == null || query.ContainsClass(className))
			{
				return false;
			}

			if (query.Classes != null)
			{
				foreach (var cls in query.Classes)
				{
					if (string.Equals(cls?.Link?.P3dClassName, className, StringComparison.Ordinal))
					{
						return false;
					}
				}
			}

			return true;
		}

		public void Dispose()
		{
			_relatedSourceTable?.Dispose();
			_relatedSourceTable = null;
		}

		private static List<string> GetRelatedMapClasses(ProjectQuery query)
		{
			var result = new List<string>();
			if (query?.Columns?.Columns == null)
			{
				return result;
			}

			foreach (var column in query.Columns.Columns)
			{
				if (column?.Maps == null)
				{
					continue;
				}

				foreach (var map in column.Maps)
				{
					// Each class name is taken once, in first-seen column order, even if several
					// columns map to it.
					if (map != null && IsRelatedMapClass(query, map.ClassName) &&
						!result.Contains(map.ClassName))
					{
						result.Add(map.ClassName);
					}
				}
			}

			return result;
		}

		private static PelberaDataTable BuildRelatedSourceTable(ProjectQuery query, List<string> relatedClasses,
			IDatabase_ database, INPOUtils npoUtils, DataViewObjectType objectType, ICollection<string> errors,
			out ProjectQuery relatedQuery)
		{
			// Only the related-class map classes.
			relatedQuery = new ProjectQuery(query.Name + " (related)") { Mode = query.Mode };
			foreach (var className in relatedClasses)
			{
				// A class missing from the database is reported and skipped, and the other related
				// classes still load.
				if (GetClassDefinitionSafe(database, className) == null)
				{
					Report(errors, $"Related class <{className}> was not found in the database; its cells stay empty");
					continue;
				}

				var single = new ProjectQuery { Mode = query.Mode };
				single.GetOrCreateClass(className);
				// Each class is checked alone in a one-class query, so only the class with an
				// overlong name is dropped.
				if (MergedTableBuilder.FindOverlongQualifiedColumnNames(single, database).Count > 0)
				{
					// Skipping the class keeps the rest of the data view usable.
					Report(errors, $"Related class <{className}> carries a qualified property name over " +
						"64 characters; its cells stay empty");
					continue;
				}

				relatedQuery.GetOrCreateClass(className);
			}

			// When every related class was skipped, no table is built and Apply returns null.
			if (!relatedQuery.HasClasses)
			{
				return null;
			}

			return MergedTableBuilder.BuildSourceTable(relatedQuery, database, npoUtils,
				readOnly: true, objectType: objectType, dwgGuids: null, progress: null);
		}

		private static IClassDefinition GetClassDefinitionSafe(IDatabase_ database, string className)
		{
			try
			{
				return database.GetClassDefinition(className);
			}
			catch (Exception ex)
			{
				Log.Warn(ex.Message, ex);
				return null;
			}
		}

		/// <summary>
		/// Resolves, for every source row, the related-class row in the related source
		/// table. Ambiguous relationships log an Info diagnostics.
		/// </summary>
		private static void MatchRows(PelberaDataTable source, PelberaDataTable relatedTable,
			ProjectQuery relatedQuery, IDatabase_ database, ICollection<string> errors)
		{
			// Rows are indexed once per class by record id, so each relationship becomes a
			// dictionary lookup rather than a table scan.
			var relatedRowsByClass = IndexByClassAndRowId(relatedTable, relatedQuery);
			if (relatedRowsByClass.Count == 0)
			{
				return;
			}

			var ambiguousRowsByClass = new Dictionary<string, int>(StringComparer.Ordinal);

			// The relationship cache is raised for the matching and restored in the finally.
			bool? previousFlag = null;
			bool? acpPreviousFlag = null;
			try
			{
				previousFlag = database.UseCacheForRelationships;
				database.UseCacheForRelationships = true;
				if (database.ACPDatabase != null)
				{
					acpPreviousFlag = database.ACPDatabase.UseCacheForRelationships;
					database.ACPDatabase.UseCacheForRelationships = true;
				}

				foreach (DataRow sourceRow in source.Rows)
				{
					MatchRow(sourceRow, relatedRowsByClass, database, ambiguousRowsByClass);
				}
			}
			finally
			{
				if (previousFlag.HasValue)
				{
					database.UseCacheForRelationships = previousFlag.Value;
				}

				// The ACP flag is restored only if it was raised, and only while the ACP database
				// is still there.
				if (acpPreviousFlag.HasValue && database.ACPDatabase != null)
				{
					database.ACPDatabase.UseCacheForRelationships = acpPreviousFlag.Value;
				}
			}

			// Logged once per class after the loop, with a count, so each row does not log its own
			// line.
			foreach (var pair in ambiguousRowsByClass)
			{
				Log.Info($"related class {pair.Key}: {pair.Value} row(s) related to more " +
					"than one object; the first match is used");
			}
		}

		private static void MatchRow(DataRow sourceRow,
			Dictionary<string, Dictionary<long, DataRow>> relatedRowsByClass,
			IDatabase_ database, Dictionary<string, int> ambiguousRowsByClass)
		{
			// No valid Id means no relationships
			if (!(sourceRow is PelberaDataRow pelberaRow) || pelberaRow.PlantObjectId.RowId <= 0)
			{
				return;
			}

			var relationships = database.GetRelationships(pelberaRow.PlantObjectId, RelationshipRole.Any,
				sort: false);
			if (relationships == null || relationships.Count == 0)
			{
				return;
			}

			Dictionary<string, DataRow> matches = null;
			foreach (var pair in relatedRowsByClass)
			{
				DataRow matched = null;
				foreach (var relationship in relationships)
				{
					// A relationship can name this row on either side, so the other end is taken
					// as the related object.
					var relatedId = relationship.MainPlantObjectId.RowId == pelberaRow.PlantObjectId.RowId
						? relationship.RelatedPlantObjectId
						: relationship.MainPlantObjectId;

					if (!pair.Value.TryGetValue(relatedId.RowId, out var candidate))
					{
						continue;
					}

					if (matched == null)
					{
						matched = candidate; // first match
						continue;
					}

					// A second relationship to the same row is not ambiguous; only a different row
					// counts it and stops the scan, keeping the first match.
					if (!ReferenceEquals(matched, candidate))
					{
						ambiguousRowsByClass.TryGetValue(pair.Key, out var count);
						ambiguousRowsByClass[pair.Key] = count + 1;
						break;
					}
				}

				if (matched == null)
				{
					continue;
				}

				matches ??= new Dictionary<string, DataRow>(StringComparer.Ordinal);
				matches[pair.Key] = matched;
			}

			if (matches != null)
			{
				// Remove first because ConditionalWeakTable.Add throws on a key that is already
				// there, so matching again replaces the old entry.
				Matches.Remove(sourceRow);
				Matches.Add(sourceRow, matches);
			}
		}

		/// <summary>
		/// Indexes related source rows by their class name and P3D record id.
		/// </summary>
		private static Dictionary<string, Dictionary<long, DataRow>> IndexByClassAndRowId(
			PelberaDataTable relatedTable, ProjectQuery relatedQuery)
		{
			var result = new Dictionary<string, Dictionary<long, DataRow>>(StringComparer.Ordinal);
			foreach (DataRow row in relatedTable.Rows)
			{
				// Rows with no positive record id can never match a relationship, so they are left
				// out of the index.
				if (!(row is PelberaDataRow pelberaRow) || pelberaRow.PlantObjectId.RowId <= 0)
				{
					continue;
				}

				var className = MergedTableBuilder.GetSelectedClassName(row, relatedQuery);
				if (string.IsNullOrEmpty(className))
				{
					continue;
				}

				if (!result.TryGetValue(className, out var byRowId))
				{
					byRowId = new Dictionary<long, DataRow>();
					result.Add(className, byRowId);
				}

				// On a duplicate record id within a class, the later row replaces the earlier one.
				byRowId[pelberaRow.PlantObjectId.RowId] = row;
			}

			return result;
		}

		private static void Report(ICollection<string> errors, string message)
		{
			// Repeated messages, such as one ex.Message from several steps, are reported only
			// once.
			if (errors != null && !errors.Contains(message))
			{
				errors.Add(message);
			}
		}
	}
}
