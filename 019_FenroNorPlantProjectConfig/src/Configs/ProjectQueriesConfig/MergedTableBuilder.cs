using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig
{
    /// <summary>
    /// The Project Query "Merged" view type.
    ///
    /// A source table with one row per Query Class instance is read, filtered per Class and joined with
    /// the linked and related data, then projected onto the Query Columns: the result is a flat
    /// <see cref="PelberaDataTable"/> with one <see cref="PelberaDataColumn"/> per Query Column.
    /// </summary>
    public static class MergedTableBuilder
    {
        /// <summary>
        /// Holds the 1-based position of the row's Class in the Query's class list, 1 naming
        /// Classes[0]; a value outside 1..Classes.Count falls back to the plant object's class.
        /// </summary>
        private const string ClassOrderColumn = "ACP_ClassOrder";
        /// <summary>
        /// A qualified name longer than this makes CreateSourceView throw before any view is built,
        /// for example a class name of 40 characters and a property of 24 give 40 + 1 + 24 = 65 and
        /// fail.
        /// </summary>
        private const int MaxQualifiedColumnNameLength = 64;

        /// <summary>
        /// Checked in this order and copied as they stand, each at most once, and only when the
        /// source has the column.
        /// </summary>
        private static readonly string[] IdentityColumnCandidates = { "PnPID", "PnPDrawingGuid", "PnPDrawings_PnPDrawingGuid" };

        /// <summary>
        /// Keyed weakly on the table, so an index lives as long as its table and is built once per
        /// table; columns added to a table after its first lookup are not seen by the index.
        /// </summary>
        private static readonly ConditionalWeakTable<DataTable, Dictionary<string, List<PelberaDataColumn>>> PropertyIndexCache = new ConditionalWeakTable<DataTable, Dictionary<string, List<PelberaDataColumn>>>();

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Builds the unprojected source of the Query, one row per Class instance, with the Class Filters
        /// applied.
        /// </summary>
        public static PelberaDataTable BuildSourceTable(ProjectQuery query, IDatabase_ database, INPOUtils npoUtils, bool readOnly, DataViewObjectType objectType, System.Collections.Specialized.StringCollection dwgGuids, Action<int, int, string> progress, ICollection<string> filterErrors = null, IDatabase_ linkedDatabase = null)
        {
            // The joiner and the related resolver are discarded here, only the merged build needs
            // them for its templates.
            return BuildSourceTableCore(query, database, npoUtils, readOnly, objectType, dwgGuids, progress, filterErrors, linkedDatabase, out _, out _);
        }

        /// <summary>The shared source build: the joined source table plus the resolvers that produced it.</summary>
        private static PelberaDataTable BuildSourceTableCore(ProjectQuery query, IDatabase_ database, INPOUtils npoUtils, bool readOnly, DataViewObjectType objectType, System.Collections.Specialized.StringCollection dwgGuids, Action<int, int, string> progress, ICollection<string> filterErrors, IDatabase_ linkedDatabase, out ProjectQueryLinkJoiner joiner, out ProjectQueryRelatedResolver relatedResolver)
        {
            // Set before anything else so both out values are null when no view is built.
            joiner = null;
            relatedResolver = null;
            MultiClassDataView view = CreateSourceView(query, database, npoUtils, readOnly, objectType, dwgGuids, progress);
            if (view == null)
            {
                return null;
            }

            try
            {
                // The view is disposed in the finally block while the table it returned is handed
                // to the caller, who then owns and disposes it.
                PelberaDataTable table = view.GetDataTable();

                // Per-class filters

                ApplyClassFilters(table, query, filterErrors);

                // Both resolvers are returned to the caller through the out parameters and must be
                // disposed by it.
                joiner = ProjectQueryLinkJoiner.Apply(table, query, linkedDatabase, npoUtils, objectType, filterErrors);
                relatedResolver = ProjectQueryRelatedResolver.Apply(table, query, database, npoUtils, objectType, filterErrors);

                return table;
            }
            finally
            {
                view.Dispose();
            }
        }

        /// <summary>
        /// Builds the <see cref="MultiClassDataView"/> over every Query Class the database knows, bound to
        /// dwgGuids. Null when the Query has no classes.
        /// </summary>
        public static MultiClassDataView CreateSourceView(ProjectQuery query, IDatabase_ database, INPOUtils npoUtils, bool readOnly, DataViewObjectType objectType, System.Collections.Specialized.StringCollection dwgGuids, Action<int, int, string> progress)
        {
            // A Query with no classes gives null rather than an empty view, and every caller then
            // gets a null source.
            if (query == null || database == null || !query.HasClasses)
            {
                return null;
            }

            // Checked over every Query Class before the view is created, so one overlong name
            // stops the whole Query.
            List<string> overlongColumns = FindOverlongQualifiedColumnNames(query, database);
            if (overlongColumns.Count > 0)
            {
                throw new InvalidOperationException($"Qualified column name(s) exceed {MaxQualifiedColumnNameLength} characters: {string.Join(", ", overlongColumns)}");
            }

            MultiClassDataView view = new MultiClassDataView(database, dwgGuids, readOnly, objectType, true, npoUtils)
            {
                ProgressCallback = progress,
            };
            foreach (ProjectQueryClass queryClass in query.Classes)
            {
                // Classes with no name or unknown to the database are skipped, so the view can
                // hold fewer classes than the Query lists.
                if (queryClass == null || string.IsNullOrEmpty(queryClass.ClassName))
                {
                    continue;
                }
                if (database.GetClassDefinition(queryClass.ClassName) == null)
                {
                    continue;
                }

                view.AddClassDefinition(queryClass.ClassName);
            }

            return view;
        }

        /// <summary>
        /// Builds the merged table: the source table projected onto the Query Columns.
        /// </summary>
        public static PelberaDataTable BuildMergedTable(ProjectQuery query, IDatabase_ database, INPOUtils npoUtils, bool readOnly, DataViewObjectType objectType, System.Collections.Specialized.StringCollection dwgGuids, Action<int, int, string> progress, ICollection<string> filterErrors = null, IDatabase_ linkedDatabase = null)
        {
            // The merged build needs the resolvers alive until projection ends, which is why it
            // takes them out of the core build.
            PelberaDataTable source = BuildSourceTableCore(query, database, npoUtils, readOnly, objectType, dwgGuids, progress, filterErrors, linkedDatabase, out ProjectQueryLinkJoiner joiner, out ProjectQueryRelatedResolver relatedResolver);
            try
            {
                return ProjectToMergedColumns(source, query, joiner, relatedResolver);
            }
            finally
            {
                // Everything built for the source is disposed here, only the merged result
                // survives the call.
                source?.Dispose();
                joiner?.Dispose();
                relatedResolver?.Dispose();
            }
        }

        /// <summary>
        /// Projects a source table onto the Query columns, one row in, one row out.
        /// </summary>
        public static PelberaDataTable ProjectToMergedColumns(PelberaDataTable source, ProjectQuery query)
            => ProjectToMergedColumns(source, query, null, null);

        /// <summary>
        /// <paramref name="joiner"/> and <paramref name="relatedResolver"/> are only used to find the
        /// template column that gives a merged column its type and flags.
        /// </summary>
        internal static PelberaDataTable ProjectToMergedColumns(PelberaDataTable source, ProjectQuery query, ProjectQueryLinkJoiner joiner, ProjectQueryRelatedResolver relatedResolver)
        {
            // An unnamed Query gives a table named "ProjectQuery".
            PelberaDataTable result = new PelberaDataTable(string.IsNullOrEmpty(query?.Name) ? "ProjectQuery" : query.Name);

            // With no source or no columns an empty, named table is returned rather than null.
            if (source == null || query?.Columns?.Columns == null)
            {
                return result;
            }

            try
            {
                // Paired with EndPopulatingTable in the finally block so the table leaves its
                // populating state even when a row fails.
                result.BeginPopulatingTable();

                // The identity columns of the source are carried over as they are

                List<string> identityColumns = new List<string>();
                foreach (string identityColumn in IdentityColumnCandidates)
                {
                    // The last test guards against a candidate also being added as a Query
                    // Column.
                    if (!source.Columns.Contains(identityColumn) || result.Columns.Contains(identityColumn) ||
                        query.Columns.Columns.Any(c => c != null && string.Equals(c.FieldName, identityColumn, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    result.Columns.Add(new DataColumn(identityColumn, source.Columns[identityColumn].DataType));
                    identityColumns.Add(identityColumn);
                }

                // Columns that cover rows from several Query Classes cannot be read off one column, their
                // property depends on the Class of the row, see PelberaDataColumn.HasPerRowSourceProperties

                List<ViewColumn> perRowColumns = new List<ViewColumn>();

                foreach (ViewColumn viewColumn in query.Columns.Columns)
                {
                    if (viewColumn == null)
                    {
                        continue;
                    }

                    PelberaDataColumn column = CreateMergedColumn(source, query, viewColumn, joiner, relatedResolver);
                    result.Columns.Add(column);
                    if (column.HasPerRowSourceProperties)
                    {
                        perRowColumns.Add(viewColumn);
                    }
                }

                foreach (DataRow sourceRow in source.Rows)
                {
                    // The cast holds because the result is a PelberaDataTable whose NewRow is
                    // taken to return its own row type.
                    PelberaDataRow row = (PelberaDataRow)result.NewRow();

                    if (sourceRow is PelberaDataRow sourcePelberaRow)
                    {
                        // Carrying the plant object over lets the merged row be tied back to the
                        // drawing object it came from.
                        row.PlantObjectId = sourcePelberaRow.PlantObjectId;
                    }

                    foreach (string identityColumn in identityColumns)
                    {
                        row[identityColumn] = sourceRow[identityColumn];
                    }

                    foreach (ViewColumn viewColumn in query.Columns.Columns)
                    {
                        if (viewColumn == null)
                        {
                            continue;
                        }

                        // A value that resolves to null is stored as DBNull, since DataRow does
                        // not take null.
                        row[viewColumn.FieldName] = ResolveValue(sourceRow, query, viewColumn) ?? DBNull.Value;
                    }

                    if (perRowColumns.Count > 0)
                    {
                        // Looked up once per row and shared by all per-row columns.
                        string selectedClassName = GetSelectedClassName(sourceRow, query);
                        foreach (ViewColumn viewColumn in perRowColumns)
                        {
                            // A column with no map for the row's Class keeps no per-row property,
                            // so that cell has no property to write to.
                            if (string.IsNullOrEmpty(selectedClassName) ||
                                !viewColumn.TryResolveProperty(selectedClassName, out string property))
                            {
                                continue;
                            }

                            row.SetPerRowSourceProperty(viewColumn.FieldName, property);
                        }
                    }

                    result.Rows.Add(row);
                }
            }
            finally
            {
                result.EndPopulatingTable();
            }

            return result;
        }

        /// <summary>
        /// Applies the per-Class <see cref="ProjectQueryFilter">Class Filters</see> over the joined source.
        ///
        /// A row whose Class instance fails its filter is dropped from the source, before the Project
        /// Query Columns project it. A filter that does not parse or evaluate leaves its class
        /// unfiltered and the reason is reported.
        /// </summary>
        private static void ApplyClassFilters(PelberaDataTable source, ProjectQuery query, ICollection<string> filterErrors)
        {
            Dictionary<string, ProjectQueryFilter> filtersByClasses = CompileClassFilters(query);
            // Without any filter the source is left untouched and no error is collected.
            if (filtersByClasses.Count == 0)
            {
                return;
            }

            try
            {
                // The null check sits inside the try so that filter parse errors are still
                // reported on a null source.
                if (source == null)
                {
                    return;
                }

                // One accessor per class is reused across rows by swapping its Row, rather than
                // one per row.
                Dictionary<string, DataRowPropertyAccessor> accessorsByClasses = new Dictionary<string, DataRowPropertyAccessor>(StringComparer.Ordinal);

                // Walked from the end so that dropping a row does not shift the index of the rows still to
                // be visited

                for (int i = source.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = source.Rows[i];
                    string className = GetSelectedClassName(row, query);
                    // Rows of a Class with no filter, or with a filter that failed to parse or
                    // evaluate, are kept.
                    if (string.IsNullOrEmpty(className) || !filtersByClasses.TryGetValue(className, out ProjectQueryFilter filter) || !filter.IsActive)
                    {
                        continue;
                    }

                    if (!accessorsByClasses.TryGetValue(className, out DataRowPropertyAccessor accessor))
                    {
                        accessor = new DataRowPropertyAccessor(className);
                        accessorsByClasses.Add(className, accessor);
                    }

                    accessor.Row = row;
                    // A filter that fails on this row turns inactive and keeps the row, and every
                    // later row of its Class is kept too.
                    if (!filter.Matches(accessor))
                    {
                        source.Rows.RemoveAt(i);
                    }
                }
            }
            finally
            {
                // Collected in the finally block on purpose, the errors are reported whatever happened to
                // the rows

                CollectFilterErrors(filtersByClasses, filterErrors);
            }
        }

        private static Dictionary<string, ProjectQueryFilter> CompileClassFilters(ProjectQuery query)
        {
            Dictionary<string, ProjectQueryFilter> filters = new Dictionary<string, ProjectQueryFilter>(StringComparer.Ordinal);
            if (query?.Classes == null)
            {
                return filters;
            }

            foreach (ProjectQueryClass queryClass in query.Classes)
            {
                // A blank filter text is treated as no filter.
                if (queryClass == null || string.IsNullOrEmpty(queryClass.ClassName) || string.IsNullOrWhiteSpace(queryClass.Filter))
                {
                    continue;
                }

                // When a Class is listed twice only its first filter is used.
                if (filters.ContainsKey(queryClass.ClassName))
                {
                    continue;
                }

                filters.Add(queryClass.ClassName, new ProjectQueryFilter(queryClass.ClassName, queryClass.Filter));
            }

            return filters;
        }

        private static void CollectFilterErrors(Dictionary<string, ProjectQueryFilter> filters, ICollection<string> filterErrors)
        {
            if (filterErrors == null)
            {
                return;
            }

            foreach (ProjectQueryFilter filter in filters.Values)
            {
                if (filter == null || string.IsNullOrEmpty(filter.Error))
                {
                    continue;
                }

                // Reported as "ClassName: error", one entry per failed filter.
                filterErrors.Add($"{filter.ClassName}: {filter.Error}");
            }
        }

        /// <summary>
        /// The source property every map of the column resolves to, or null when the column has no map
        /// or its maps point at different properties. A coherent column keeps its property's type and
        /// the property's own control, a column gathering unrelated properties cannot borrow either.
        /// </summary>
        private static string GetCoherentProperty(ViewColumn viewColumn)
        {
            // A column with no maps has no coherent property and becomes an untyped column.
            if (viewColumn?.Maps == null || viewColumn.Maps.Count == 0)
            {
                return null;
            }

            string property = null;
            foreach (ClassPropertyMap map in viewColumn.Maps)
            {
                // One map without a property makes the whole column incoherent.
                if (map == null || string.IsNullOrEmpty(map.PropertyName))
                {
                    return null;
                }

                if (property == null)
                {
                    property = map.PropertyName;
                }
                else if (!string.Equals(property, map.PropertyName, StringComparison.Ordinal))
                {
                    return null;
                }
            }

            return property;
        }

        private static PelberaDataColumn CreateMergedColumn(PelberaDataTable source, ProjectQuery query, ViewColumn viewColumn, ProjectQueryLinkJoiner joiner, ProjectQueryRelatedResolver relatedResolver)
        {
            // A column holding a map to a Class outside the Query is display only

            bool isForeign = HasForeignMap(query, viewColumn);

            // Only a coherent column has a template column to take its type and flags from

            string property = GetCoherentProperty(viewColumn);
            // The merged source is searched first, then the P3D source, then the related source.
            PelberaDataColumn template = property == null
                ? null
                : FindTemplateColumn(source, joiner?.P3dSourceTable, relatedResolver?.RelatedSourceTable, viewColumn, property);

            // Without a template the column is typed as object.
            Type type = template?.DataType ?? typeof(object);

            // A foreign column never gets the tag or acquisition flag nor a source property, even
            // when its template has them.
            PelberaDataColumn column = new PelberaDataColumn(viewColumn.FieldName, type, false, !isForeign && (template?.IsTagColumn ?? false), !isForeign && (template?.IsAcquisitionColumn ?? false), false, (isForeign ? null : property) ?? string.Empty)
            {
                Caption = viewColumn.Header,
            };

            if (!isForeign)
            {
                // The Picklist of the Class Property travels with it

                if (template?.Picklist != null)
                {
                    column.Picklist = template.Picklist;
                }
            }

            column.DefaultWidth = viewColumn.Width;
            if (viewColumn.SortOrder != ViewColumnSortOrder.None)
            {
                // A negative sort index is clamped to 0.
                column.DefaultSortIndex = Math.Max(0, viewColumn.SortIndex);
                column.DefaultSortDescending = viewColumn.SortOrder == ViewColumnSortOrder.Descending;
            }

            // A foreign column cannot be written back, a column whose maps name different properties is
            // resolved per row

            if (isForeign)
            {
                column.ReadOnly = true;
            }
            else if (property == null)
            {
                // Only a coherent or foreign column escapes per-row resolution; any other column
                // gets its property per row.
                column.HasPerRowSourceProperties = true;
            }

            return column;
        }

        private static bool HasForeignMap(ProjectQuery query, ViewColumn viewColumn)
        {
            if (viewColumn?.Maps == null)
            {
                return false;
            }

            foreach (ClassPropertyMap map in viewColumn.Maps)
            {
                // A map with no class name never counts as foreign.
                if (map != null && !string.IsNullOrEmpty(map.ClassName) && query != null && !query.ContainsClass(map.ClassName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds, in the merged source, the P3D source or the related source, the
        /// <see cref="PelberaDataColumn"/> already carrying the Class Property a Query Column resolves to.
        /// Returns null when no table carries the property, the merged column then falls back to an
        /// untyped column.
        /// </summary>
        private static PelberaDataColumn FindTemplateColumn(PelberaDataTable source, PelberaDataTable p3dSource, PelberaDataTable relatedSource, ViewColumn viewColumn, string property)
        {
            return FindTemplateColumn(source, viewColumn, property)
                   ?? FindTemplateColumn(p3dSource, viewColumn, property)
                   ?? FindTemplateColumn(relatedSource, viewColumn, property);
        }

        private static PelberaDataColumn FindTemplateColumn(PelberaDataTable source, ViewColumn viewColumn, string property)
        {
            if (source == null || viewColumn?.Maps == null)
            {
                return null;
            }

            // Looked up in the per-table property index first, then by column name for every map

            List<PelberaDataColumn> propertyColumns = GetColumnsForProperty(source, property);
            // When several columns carry the property the first one in column order is taken.
            if (propertyColumns.Count > 0)
            {
                return propertyColumns[0];
            }

            foreach (ClassPropertyMap map in viewColumn.Maps)
            {
                string sourceColumnName = ResolveSourceColumnName(source, map?.ClassName, property);
                if (sourceColumnName != null && source.Columns[sourceColumnName] is PelberaDataColumn col)
                {
                    return col;
                }
            }

            return null;
        }

        /// <summary>
        /// The qualified <c>&lt;Class&gt;.&lt;Property&gt;</c> names of the Query Classes that are longer
        /// than a column name may be, sorted and without duplicates.
        /// </summary>
        public static List<string> FindOverlongQualifiedColumnNames(ProjectQuery query, IDatabase_ database)
        {
            // Duplicates are dropped ignoring case, so names that differ only in case are listed
            // once.
            SortedSet<string> overlongNames = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            if (query?.Classes == null || database == null)
            {
                return overlongNames.ToList();
            }

            foreach (ProjectQueryClass queryClass in query.Classes)
            {
                IClassDefinition classDefinition = SafeGetClassDefinition(database, queryClass?.ClassName);
                if (classDefinition?.AllProperties == null)
                {
                    continue;
                }

                foreach (IClassPropertyDefinition propertyDefinition in classDefinition.AllProperties)
                {
                    if (propertyDefinition == null)
                    {
                        continue;
                    }

                    // The dot form is only used to measure the length; source columns use the
                    // underscore form.
                    string qualifiedName = queryClass.ClassName + "." + propertyDefinition.Name;
                    if (qualifiedName.Length > MaxQualifiedColumnNameLength)
                    {
                        overlongNames.Add(qualifiedName);
                    }
                }
            }

            return overlongNames.ToList();
        }

        /// <summary>
        /// The Query Class a source row belongs to: by the class order column where the row carries one,
        /// else by the class of the row's plant object.
        /// </summary>
        public static string GetSelectedClassName(DataRow sourceRow, ProjectQuery query)
        {
            if (sourceRow == null || query?.Classes == null)
            {
                return null;
            }

            DataTable table = sourceRow.Table;
            // A DBNull class order falls through to the plant object's class.
            if (table != null && table.Columns.Contains(ClassOrderColumn) && sourceRow[ClassOrderColumn] != DBNull.Value)
            {
                try
                {
                    // A value that does not convert is logged and the row falls back to its plant
                    // object's class instead of failing.
                    int classOrder = Convert.ToInt32(sourceRow[ClassOrderColumn]);
                    if (classOrder >= 1 && classOrder <= query.Classes.Count)
                    {
                        return query.Classes[classOrder - 1]?.ClassName;
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn(ex.Message, ex);
                }
            }

            PelberaDataRow pelberaRow = sourceRow as PelberaDataRow;
            if (pelberaRow == null)
            {
                return null;
            }

            // Used for rows without a valid class order, so it may name a Class outside the Query.
            return pelberaRow.PlantObjectId.ClassName;
        }

        /// <summary>
        /// The source column of a property: the qualified <c>&lt;Class&gt;_&lt;Property&gt;</c> column
        /// where the table has one, else the plain property column, else null.
        /// </summary>
        public static string ResolveSourceColumnName(DataTable source, string className, string property)
        {
            if (source == null || string.IsNullOrEmpty(property))
            {
                return null;
            }

            // With a null className this tests "_" + property, which normally misses and falls
            // back to the plain name.
            string qualified = className + "_" + property;
            if (source.Columns.Contains(qualified))
            {
                return qualified;
            }

            return source.Columns.Contains(property) ? property : null;
        }

        private static List<PelberaDataColumn> GetColumnsForProperty(DataTable source, string property)
        {
            // The index is built on the first lookup for a table and reused after that.
            PropertyIndexCache.GetValue(source, BuildPropertyIndex).TryGetValue(property, out List<PelberaDataColumn> columns);
            return columns ?? new List<PelberaDataColumn>();
        }

        private static Dictionary<string, List<PelberaDataColumn>> BuildPropertyIndex(DataTable source)
        {
            Dictionary<string, List<PelberaDataColumn>> byProperty = new Dictionary<string, List<PelberaDataColumn>>(StringComparer.Ordinal);
            foreach (DataColumn column in source.Columns)
            {
                if (column is PelberaDataColumn pelberaColumn && !string.IsNullOrEmpty(pelberaColumn.SourceObjectProperty))
                {
                    if (!byProperty.TryGetValue(pelberaColumn.SourceObjectProperty, out List<PelberaDataColumn> columns))
                    {
                        columns = new List<PelberaDataColumn>();
                        byProperty.Add(pelberaColumn.SourceObjectProperty, columns);
                    }

                    columns.Add(pelberaColumn);
                }
            }

            return byProperty;
        }

        /// <summary>
        /// Resolves the source column of a property on a source row. A <see cref="PelberaDataRow"/> takes the
        /// column that belongs to its own plant object, so a property declared by two classes resolves to
        /// the right one. Otherwise the qualified or plain column name is used.
        /// </summary>
        internal static string ResolvePhysicalColumn(DataRow sourceRow, string className, string property)
        {
            if (sourceRow is PelberaDataRow pelberaRow)
            {
                foreach (PelberaDataColumn column in GetColumnsForProperty(sourceRow.Table, property))
                {
                    // Of the columns that carry the property, the first belonging to this row's
                    // plant object wins.
                    if (pelberaRow.DoesColumnBelongToPlantObject(column))
                    {
                        return column.ColumnName;
                    }
                }
            }

            // Non-Pelbera rows, and rows none of whose columns belong to their plant object, fall
            // back to the name lookup.
            return ResolveSourceColumnName(sourceRow.Table, className, property);
        }

        /// <summary>
        /// Resolves a merged column's value for a source row through the Class Property Maps of the
        /// Query Column: the row's own Class first, then the linked P3D row, then a related row.
        /// </summary>
        public static object ResolveValue(DataRow sourceRow, ProjectQuery query, ViewColumn column)
        {
            if (sourceRow == null || column == null)
            {
                return null;
            }

            string className = GetSelectedClassName(sourceRow, query);
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }

            // A direct map on the row's own Class wins even when its value is DBNull, the linked
            // and related sources are then not tried.
            if (column.TryResolveProperty(className, out string property))
            {
                string physicalColumn = ResolvePhysicalColumn(sourceRow, className, property);
                return physicalColumn == null ? null : sourceRow[physicalColumn];
            }

            // Only reached when the column has no map on the row's Class; a null from the link
            // lets the related rows be tried.
            return ResolveLinkedValue(sourceRow, query, className, column)
                   ?? ResolveRelatedValue(sourceRow, query, column);
        }

        /// <summary>
        /// A map on the Link's P3D Class resolves against the P3D row the joiner matched to the source row.
        /// </summary>
        private static object ResolveLinkedValue(DataRow sourceRow, ProjectQuery query, string className, ViewColumn column)
        {
            ProjectQueryLink link = query?.GetClass(className)?.Link;
            if (link == null || string.IsNullOrEmpty(link.P3dClassName) ||
                !column.TryResolveProperty(link.P3dClassName, out string p3dProperty))
            {
                return null;
            }

            // A row with no P3D match gives null, which lets the related lookup run.
            if (!ProjectQueryLinkJoiner.TryGetMatch(sourceRow, out DataRow p3dRow, out string p3dClassName))
            {
                return null;
            }

            string physicalColumn = ResolvePhysicalColumn(p3dRow, p3dClassName, p3dProperty);
            return physicalColumn == null ? null : p3dRow[physicalColumn];
        }

        /// <summary>
        /// A map on a related class takes the value of the related row of that class matched to the source
        /// row. The first map that resolves wins.
        /// </summary>
        private static object ResolveRelatedValue(DataRow sourceRow, ProjectQuery query, ViewColumn column)
        {
            if (column.Maps == null)
            {
                return null;
            }

            foreach (ClassPropertyMap map in column.Maps)
            {
                // Maps are tried in order and a map whose related row is missing is skipped.
                if (map == null || !ProjectQueryRelatedResolver.IsRelatedMapClass(query, map.ClassName) ||
                    !ProjectQueryRelatedResolver.TryGetMatch(sourceRow, map.ClassName, out DataRow relatedRow))
                {
                    continue;
                }

                string physicalColumn = ResolvePhysicalColumn(relatedRow, map.ClassName, map.PropertyName);
                if (physicalColumn != null)
                {
                    return relatedRow[physicalColumn];
                }
            }

            return null;
        }

        /// <summary>
        /// Whether a column shows a value on the rows of a Query Class: the selected Class itself, the
        /// Link P3D Class of that Class, or any related Class the column maps.
        /// </summary>
        public static bool ColumnCoversRow(ProjectQuery query, string className, ViewColumn column)
        {
            if (column == null || string.IsNullOrEmpty(className))
            {
                return false;
            }

            // The selected Class itself

            if (column.Covers(className))
            {
                return true;
            }

            // A Link P3D Class, the row it hosts carries the column's value

            ProjectQueryLink link = query?.GetClass(className)?.Link;
            // A Link only counts when it names a P3D Class the column maps.
            if (link != null && !string.IsNullOrEmpty(link.P3dClassName) && column.Covers(link.P3dClassName))
            {
                return true;
            }

            // A map on a related Class

            return HasRelatedMap(query, column);
        }

        private static bool HasRelatedMap(ProjectQuery query, ViewColumn column)
        {
            if (column?.Maps == null)
            {
                return false;
            }

            foreach (ClassPropertyMap map in column.Maps)
            {
                if (map != null && ProjectQueryRelatedResolver.IsRelatedMapClass(query, map.ClassName))
                {
                    return true;
                }
            }

            return false;
        }

        private static IClassDefinition SafeGetClassDefinition(IDatabase_ database, string className)
        {
            if (database == null || string.IsNullOrEmpty(className))
            {
                return null;
            }

            try
            {
                return database.GetClassDefinition(className);
            }
            catch (Exception ex)
            {
                // A failing lookup is logged and treated as an unknown class, so the length check
                // skips that class.
                Log.Warn(ex.Message, ex);
                return null;
            }
        }
    }

    /// <summary>
    /// Reads the properties of one Query Class off a source row, DBNull read as null.
    /// </summary>
    internal sealed class DataRowPropertyAccessor : IPropertyAccessor
    {
        private readonly string _className;

        public DataRowPropertyAccessor(string className)
        {
            _className = className;
        }

        public bool NullConvert { get; set; }

        public DataRow Row { get; set; }

        public object this[string propertyName]
        {
            get
            {
                DataRow row = Row;
                if (row == null || string.IsNullOrEmpty(propertyName))
                {
                    return null;
                }

                string physicalColumn = MergedTableBuilder.ResolvePhysicalColumn(row, _className, propertyName);
                if (physicalColumn == null)
                {
                    return null;
                }

                object value = row[physicalColumn];
                // DBNull is returned as null so the criteria see a missing value as null.
                return value != DBNull.Value ? value : null;
            }
        }
    }

    /// <summary>
    /// A class filter that can be evaluated over a joined source row.
    ///
    /// The criterion is parsed and evaluated with the DevExpress criteria language, the property names
    /// are read through the <see cref="IPropertyAccessor"/> handed to <see cref="Matches"/>. A filter that
    /// does not parse or fails to evaluate is inactive and keeps every row, its error is reported.
    /// </summary>
    internal sealed class ProjectQueryFilter
    {
        // Criteria are evaluated case sensitively

        private const bool CaseSensitive = true;

        private readonly ExpressionEvaluator _evaluator;
        private bool _evaluationFailed;

        private static ILog Log => LogHelper.Log();

        public ProjectQueryFilter(string className, string criteria)
        {
            ClassName = className;
            // A blank criterion leaves no evaluator and no error, the filter is simply inactive.
            if (string.IsNullOrWhiteSpace(criteria))
            {
                return;
            }

            try
            {
                CriteriaOperator parsed = CriteriaOperator.Parse(criteria);
                if (parsed == null)
                {
                    // The parse produced nothing to evaluate, which is reported as an error so the
                    // class stays unfiltered.
                    Error = "the filter expression is empty after parsing";
                    Log.Error($"ProjectQueryFilter <{className}> - <{criteria}>: {Error}");
                    return;
                }

                _evaluator = new ExpressionEvaluator(new PropertyAccessorContextDescriptor(), parsed, CaseSensitive);
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                Log.Error($"ProjectQueryFilter <{className}> - could not parse <{criteria}>", ex);
            }
        }

        public string ClassName { get; }

        /// <summary>
        /// The parse or evaluation error, null otherwise. The class such a filter belongs to stays
        /// unfiltered and the user is told why.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Once an evaluation fails the filter stays inactive for the rest of its life.
        /// </summary>
        public bool IsActive => _evaluator != null && !_evaluationFailed;

        /// <summary>
        /// Whether the row passes the filter. An inactive filter keeps every row.
        /// </summary>
        public bool Matches(IPropertyAccessor accessor)
        {
            if (!IsActive)
            {
                return true;
            }

            try
            {
                return _evaluator.Fit(accessor);
            }
            catch (Exception ex)
            {
                // The failing row is kept, and the flag makes every later call keep its rows
                // without evaluating.
                _evaluationFailed = true;
                Error = ex.Message;
                Log.Error($"ProjectQueryFilter <{ClassName}> - evaluation failed, the class is left unfiltered", ex);
                return true;
            }
        }
    }

    /// <summary>
    /// Exposes an <see cref="IPropertyAccessor"/> as an <see cref="EvaluatorContext"/>, the property
    /// names of a filter are resolved by the accessor itself.
    /// </summary>
    internal sealed class PropertyAccessorContextDescriptor : EvaluatorContextDescriptor
    {
        public override object GetPropertyValue(object source, EvaluatorProperty propertyPath)
        {
            // Property paths go straight to the accessor, so names are resolved against the
            // filter's own Class.
            return source is IPropertyAccessor accessor ? accessor[propertyPath.PropertyPath] : null;
        }

        public override EvaluatorContext GetNestedContext(object source, string propertyPath)
        {
            // Nested and collection paths are not supported and evaluate against nothing.
            return null;
        }

        public override System.Collections.IEnumerable GetCollectionContexts(object source, string collectionName)
        {
            return null;
        }
    }
}
