using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using PathVariables = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables;
using ColumnInfo = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.ColumnInfo;

namespace FenroNor.PlantReporter
{
    internal static class ReportDataGenerator
    {
        internal const string DrawingNameColumnName = "ACP_DrawingName";
        internal const string DrawingPathColumnName = "ACP_DrawingPath";
        internal const string DrawingTitleColumnName = "ACP_DrawingTitle";
        private const string PnPDrawingGuidColumn = "PnPDrawingGuid";
        private const string PnPDrawingGuidJoinedColumn = "PnPDrawings_PnPDrawingGuid";
        private const int c_MaxQualifiedColumnNameLength = 64;
        static private ILog Log => LogHelper.Log();

        /// <summary>
        /// Obtain the data for a simple query. This is the data that comes from using the query in a
        /// report without "AllDrawings" or in the portion of data that corresponds to a simple query
        /// when "AllDrawings" are considered.
        /// </summary>
        /// <param name="prjMngList"></param>
        /// <param name="queryDef"></param>
        /// <param name="useProjectData"></param>
        /// <param name="errList"></param>
        /// <param name="progressCallback"></param>
        /// <param name="repConfig"></param>
        /// <returns></returns>
        internal static DataTable GetQueryData(List<ProjectManager> prjMngList,
            QueryDefinition queryDef, bool useProjectData, ref List<string> errList,
            Action<int, int, string> progressCallback = null,
            ReportConfiguration repConfig = null)
        {
            // Check to use an stored project query
            var reportConfig = repConfig;
            if (reportConfig == null)
            {
                repConfig = Manager.Instance.CurrentReportConfiguration;
            }
           
            // A resolved stored project query allows queryDef to be null. Without one, a null
            // queryDef is rejected before it can be dereferenced below.
            bool useProjectQuery = ResolveProjectQuery(repConfig) != null;
            // Check input data
            if ((queryDef == null) && (!useProjectQuery))
                throw new PRException(PlantToolsResources.Msg_InvalidQuery);

            DataTable dt = null;

            // Table sources bypass the per-project loop, because the revisions table does not
            // depend on any project.
            if (!useProjectQuery && queryDef.QueryType.IsTableSource())
            {
                dt = GetTableSourceData(prjMngList, queryDef);
            }
            else
            {
                foreach (ProjectManager prjMng in prjMngList)
                {
                    // Obtaining the drawings from what the user selected
                    Collection<DrawingFileProjectItem> dwgs = useProjectData ? null : prjMng.SelectedDrawings;// drawings are select in the interface using a treeview
                 
                    // Getting the query
                    PelberaDataTable dtTemp = GetQueryData(prjMng, queryDef, dwgs, ref errList, progressCallback, repConfig);
                    if (dtTemp != null)
                    {
                        if (dt == null)
                            dt = dtTemp;
                        else
                            dt.Merge(dtTemp);
                    }
                }
            }


            // A null result means no project returned data, or the table source was not a
            // revisions query. Both cases are treated as an invalid query.
            if (dt == null)
                throw new PRException(PlantToolsResources.Msg_InvalidQuery);

            // Only the revision columns are added here. Their values are filled in later by
            // GetReportData through PopulateOldAndNewRevisionColumns.
            Revision.AddOldAndNewRevisionColumns(dt);

            return dt;
        }

        /// <summary>
        /// Get report data
        /// </summary>
        /// <param name="prjMngList"></param>
        /// <param name="repConfig"></param>
        /// <param name="useProjectData"></param>
        /// <param name="errList"></param>
        /// <returns></returns>
        internal static Collection<ReportData> GetReportData(List<ProjectManager> prjMngList,
            ReportConfiguration repConfig, bool useProjectData, ref List<string> errList,
            System.Data.DataTable preloadedQueryTable = null,   // when set, the query is not run again
                                                                // and this table is split into the
                                                                // reports
            Action<int, int, string> progressCallback = null,           // row-level progress inside a
                                                                        // single query run (MultiClassDataView)
            Action<int, int, string> drawingProgressCallback = null)    // per-drawing progress inside a
                                                                        // drawing-based report
        {
            Collection<ReportData> reportDataCollection = new Collection<ReportData>();

            // Check to use an stored project query
            ProjectQuery projectQuery = ResolveProjectQuery(repConfig);
            bool useProjectQuery = projectQuery != null;

            // Checking input data
            if ((prjMngList == null) || (prjMngList.Count == 0)
                || ((repConfig.Query == null) && (!useProjectQuery)))
                return reportDataCollection;

            // Obtaining the query and fetching the data
            // Do multiple queries only if required.

            Collection<DrawingFileProjectItem> dwgs = null;
            PelberaDataTable dtQueryData = null;

            PathVariables generalVars;


            // folder-by-drawings only applies when the snapshot is actually used, and only to query-based
            // sources (not table sources / revisions)
            bool perDrawingFolders = UsesFolderVariable(repConfig) && !useProjectData;

            // Table sources ignore OutputType and always produce a single project-scoped record.
            if (repConfig.Query != null && repConfig.Query.QueryType.IsTableSource())
            {
                DataTable dataTable = GetTableSourceData(prjMngList, repConfig.Query);
                // Revision columns are filled here because this path returns before the common
                // population loop at the end.
                Revision.PopulateOldAndNewRevisionColumns(repConfig.Revision1, repConfig.Revision2, dataTable);
                // A single report takes its project number from the first project only.
                generalVars = CreateGeneralVariables(prjMngList[0], repConfig, false);
                reportDataCollection.Add(CreateReportData(dataTable, generalVars, null, prjMngList[0], ReportScope.Project));
               
                return reportDataCollection;
            }

            switch (repConfig.OutputType)
            {
                // One report for all selected projects
                case OutputType.OneReport:
                    // No per-drawing progress applies here: one report covers every
                    // selected drawing, so a per-drawing "reading..." marquee would
                    // have no drawing to attribute the query cost to.
                    if (preloadedQueryTable != null)
                    {
                        // In single mode the preloaded table is taken as it is, without splitting.
                        generalVars = CreateGeneralVariables(prjMngList[0], repConfig, false);
                        reportDataCollection.Add(CreateReportData(preloadedQueryTable, generalVars, null, prjMngList[0], ReportScope.Project));
                    }
                    else
                    {
                        foreach (ProjectManager prjMng in prjMngList)
                        {
                            // Obtains the drawings of the project
                            dwgs = useProjectData ? null : prjMng.SelectedDrawings;

                            // Some configurations don't need to get records per project. The query returns info for all
                            // drawings simultaneously. Get the data
                            PelberaDataTable dt = GetQueryData(prjMng, repConfig.Query, dwgs, ref errList, progressCallback, repConfig);
                            if (dt != null)
                            {
                                // The first non-null table becomes the accumulator and later
                                // tables are merged into it, so the result keeps the first
                                // project's schema and extra columns from the others.
                                if (dtQueryData == null)
                                    dtQueryData = dt;
                                else
                                    dtQueryData.Merge(dt);
                            }
                        }
                        // When every project returns null, no record is added and the collection
                        // stays empty.
                        if (dtQueryData != null)
                        {
                            generalVars = CreateGeneralVariables(prjMngList[0], repConfig, false);
                            var reportData = CreateReportData(dtQueryData, generalVars, null, prjMngList[0], ReportScope.Project);
                            reportDataCollection.Add(reportData);
                        }
                    }
                    break;

                // One report per project
                case OutputType.OneReportPerProject:
                    if (preloadedQueryTable != null)
                    {
                        foreach (KeyValuePair<ProjectManager, DataTable> kvp
                            in SplitPreloadedByProject(preloadedQueryTable, prjMngList))
                        {
                            // The short-circuit means folder splitting is tried only when
                            // "[FOLDER]" is in the export path and the snapshot is used. A false
                            // result from AddPerFolderReports falls through to one per-project
                            // record.
                            if (!perDrawingFolders || !AddPerFolderReports(kvp.Value, kvp.Key, repConfig, reportDataCollection))
                            {
                                generalVars = CreateGeneralVariables(kvp.Key, repConfig, true);
                                var reportData = CreateReportData(kvp.Value, generalVars, null, kvp.Key, ReportScope.Project);
                                reportDataCollection.Add(reportData);
                            }
                        }
                    }
                    else
                    {
                        foreach (ProjectManager prjMng in prjMngList)
                        {
                            // Obtains the drawings of the project
                            dwgs = useProjectData ? null : prjMng.SelectedDrawings;

                            // Get the data
                            dtQueryData = GetQueryData(prjMng, repConfig.Query, dwgs, ref errList, progressCallback, repConfig);
                            if (dtQueryData != null)
                            {
                                if (!perDrawingFolders || !AddPerFolderReports(dtQueryData, prjMng, repConfig, reportDataCollection))
                                {
                                    generalVars = CreateGeneralVariables(prjMng, repConfig, true);
                                    var reportData = CreateReportData(dtQueryData, generalVars, null, prjMng, ReportScope.Project);
                                    reportDataCollection.Add(reportData);
                                }
                            }
                        }
                    }
                    break;

                // One report per drawing
                case OutputType.OneReportPerDrawing:
                    // When the caller has already run the query, split the loaded table
                    // up by drawing GUID instead of running the query again once per
                    // drawing. The GUID slice is in-memory through GetDrawingGuidColumn
                    // + ImportRow, no extra query executes.
                    //
                    // A query with no drawing-guid column has nothing to group by, so
                    // it falls back to running the query once per drawing.
                    if (preloadedQueryTable != null && GetDrawingGuidColumn(preloadedQueryTable) != null)
                    {
                        // The preloaded split receives only the first project manager, so the
                        // variables of every record use the first project's number.
                        AddPerDrawingReportsFromPreloaded(preloadedQueryTable, prjMngList[0], repConfig, reportDataCollection);
                        break;
                    }

                    // Materialize the (project, drawing) pairs first so the per-drawing progress can
                    // show a real count and drawing name.
                    List<KeyValuePair<ProjectManager, Collection<DrawingFileProjectItem>>> drawingTargets
                        = new List<KeyValuePair<ProjectManager, Collection<DrawingFileProjectItem>>>();
                    int drawingTotal = 0;
                    foreach (ProjectManager prjMng in prjMngList)
                    {
                        // Obtains the drawings of the project
                        if (useProjectData)
                        {
                            if (useProjectQuery)
                            {
                                // With project data, a stored project query selects the P&ID or
                                // the piping drawings according to its mode.
                                dwgs = (projectQuery.Mode == ProjectQueryClassMode.Pid)
                                    ? prjMng.GetPnIdDrawings()
                                    : prjMng.GetPipingDrawings();
                            }
                            else
                            {
                                // Any other query type leaves dwgs with the value from the
                                // previous project, or null on the first pass.
                                switch (repConfig.Query.QueryType)
                                {
                                    case QueryType.PIDClasses:
                                        dwgs = prjMng.GetPnIdDrawings();
                                        break;
                                    case QueryType.Plant3DClasses:
                                        dwgs = prjMng.GetPipingDrawings();
                                        break;
                                    case QueryType.Drawings:
                                        dwgs = prjMng.GetPidAndPipingDrawings();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            dwgs = prjMng.SelectedDrawings;
                        }
                        // Projects with no drawing list are skipped, and they do not count toward
                        // the progress total.
                        if (dwgs != null)
                        {
                            drawingTargets.Add(new KeyValuePair<ProjectManager, Collection<DrawingFileProjectItem>>(prjMng, dwgs));
                            // The total is summed before any query runs, so the callback can
                            // report "n of total". For example, 3 and 4 drawings give a total of
                            // 7, and the counter runs from 1 to 7 across both projects.
                            drawingTotal += dwgs.Count;
                        }
                    }

                    int drawingNumber = 0;
                    foreach (KeyValuePair<ProjectManager, Collection<DrawingFileProjectItem>> drawingTarget in drawingTargets)
                    {
                        ProjectManager prjMng = drawingTarget.Key;
                        foreach (DrawingFileProjectItem dwg in drawingTarget.Value)
                        {
                            drawingNumber++;
                            if (drawingProgressCallback != null)
                            {
                                drawingProgressCallback(drawingNumber, drawingTotal, prjMng.GetDrawingDisplayName(dwg));
                            }

                            // A one-element collection limits the query to this drawing, so each
                            // drawing costs one full query run.
                            Collection<DrawingFileProjectItem> oneDrawing =
                                new Collection<DrawingFileProjectItem> { dwg };
                            dtQueryData = GetQueryData(prjMng, repConfig.Query, oneDrawing, ref errList, progressCallback, repConfig);
                            if (dtQueryData != null)
                            {
                                generalVars = CreateGeneralVariables(prjMng, repConfig, true);
                                // Resolved path of the current drawing, surfaced as the drawing
                                // folder, file name and title path variables.
                                string resolvedDrawingPath = dwg.ResolvedFileName;
                                // GetDirectoryName returns null for a root path and throws
                                // ArgumentException for invalid path characters. A null or empty
                                // ResolvedFileName produces null here.
                                string drawingFolderPath = System.IO.Path.GetDirectoryName(resolvedDrawingPath);
                                generalVars.SetVariable(Variables.DrawingPath, drawingFolderPath);
                                generalVars.SetVariable(Variables.DrawingName,
                                    System.IO.Path.GetFileNameWithoutExtension(resolvedDrawingPath));
                                generalVars.SetVariable(Variables.DrawingTitle, dwg.Title);
                                // The drawing GUID is normalized so that these records match the
                                // GUIDs used by the preloaded per-drawing split.
                                var reportData = CreateReportData(dtQueryData, generalVars, NormalizeGuid(dwg.Id), prjMng, ReportScope.Drawing, NormalizeGuid(dwg.Id));
                                reportDataCollection.Add(reportData);
                            }
                        }
                    }
                    break;

                // One report per object in the project
                case OutputType.OneReportPerObject:
                    if (preloadedQueryTable != null)
                    {
                        foreach (KeyValuePair<ProjectManager, DataTable> kvp
                            in SplitPreloadedByProject(preloadedQueryTable, prjMngList))
                        {
                            AddPerObjectReports(kvp.Value, kvp.Key, repConfig, reportDataCollection);
                        }
                    }
                    else
                    {
                        foreach (ProjectManager prjMng in prjMngList)
                        {
                            // Obtains the drawings of the project
                            dwgs = useProjectData ? null : prjMng.SelectedDrawings;

                            // Some configurations don't need to get records per project. The query returns info for all
                            // drawings simultaneously. Get the data
                            dtQueryData = GetQueryData(prjMng, repConfig.Query, dwgs, ref errList, progressCallback, repConfig);
                            if (dtQueryData != null)
                            {
                                AddPerObjectReports(dtQueryData, prjMng, repConfig, reportDataCollection);
                            }
                        }
                    }
                    break;

                default:
                    break;
            }

            // Revision values are filled in per record after splitting, so each split table gets
            // its own columns. This assumes the old and new revision columns already exist in each
            // table.
            foreach (ReportData rd in reportDataCollection)
            {
                Revision.PopulateOldAndNewRevisionColumns(repConfig.Revision1, repConfig.Revision2, rd.DataTable);
            }

           
            return reportDataCollection;
        }

        private static DataTable GetTableSourceData(List<ProjectManager> prjMngList, QueryDefinition queryDef)
        {
            return (GetRevisionsTableForQuery(queryDef));
        }

        internal static DataTable GetRevisionsTable(List<ColumnInfo> columnInfoList)
        {
            RevisionsHandler repRevHandler = Manager.Instance.RevisionsHandler;
            DataTable dt = repRevHandler.GetRevisionsTable(columnInfoList);
            // The revisions connection is closed right after the table is read, so every call
            // opens its own connection.
            repRevHandler.CloseConnection();
            return dt;
        }

        /// <summary>
        /// Project number of the currently loaded project(s), or null when there is no current project.
        /// </summary>
        internal static string GetCurrentProjectNumber()
        {
            List<ProjectManager> prjMngList = Manager.Instance?.CurrentProjectManagers;
            if ((prjMngList == null) || (prjMngList.Count == 0))
                return null;
            return GetProjectNumber(prjMngList[0]);
        }

        /// <summary>
        /// AutoCAD plant project number. The property name is "Project_Number", with the column
        /// name "Number" as the fallback. Returns null when not exposed.
        /// </summary>
        internal static string GetProjectNumber(ProjectManager prjMng)
        {
            try
            {
                var props = prjMng?.ProjectProperties;
                if (props == null)
                    return null;
                    
                foreach (var prop in props.GetProperties())
                {
                    // A property matches if its name is "Project_Number" or its column is
                    // "Number", ignoring case. The first matching property with a non-empty value
                    // wins.
                    if (string.Equals(prop.Name, "Project_Number", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(prop.ColumnName, "Number", StringComparison.OrdinalIgnoreCase))
                    {
                        string value = props.GetPropertyValue(prop);
                        if (!string.IsNullOrEmpty(value))
                            return value;
                    }
                }
            }
            catch (Exception)
            {
                // Project not loaded or property unavailable
            }
            return null;
        }

        /// <summary>
        /// Creates the path variables shared by every report record (report id, project number, revisions).
        /// </summary>
        private static PathVariables CreateGeneralVariables(ProjectManager prjMng, ReportConfiguration reportConfig,
            bool setProjectPathAndName)
        {
            PathVariables pv = new PathVariables();
            pv.SetVariable(Variables.ReportConfigurationName, reportConfig.Name);
            // GetProjectNumber returns null when the number cannot be read, and the variable is
            // then set to null.
            pv.SetVariable(Variables.ProjectNumber, GetProjectNumber(prjMng));

            // Revision variables are always set, to null when no revision is configured, so every
            // variable has a defined value in each record.
            if (reportConfig.Revision1 != null)
            {
                pv.SetVariable(Variables.RevisionNumber1, reportConfig.Revision1.Number);
                pv.SetVariable(Variables.RevisionType1, FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums.RevisonTypesExtension.Name(reportConfig.Revision1.RevisionType));
            }
            else
            {
                pv.SetVariable(Variables.RevisionNumber1, null);
                pv.SetVariable(Variables.RevisionType1, null);
            }
            if (reportConfig.Revision2 != null)
            {
                pv.SetVariable(Variables.RevisionNumber2, reportConfig.Revision2.Number);
                pv.SetVariable(Variables.RevisionType2, FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums.RevisonTypesExtension.Name(reportConfig.Revision2.RevisionType));
            }
            else
            {
                pv.SetVariable(Variables.RevisionNumber2, null);
                pv.SetVariable(Variables.RevisionType2, null);
            }

            return pv;
        }

        /// <summary>
        /// Adds computed drawing-name/path/title columns (sourced from the project item tree for
        /// the current project manager) for every row that carries a drawing GUID. Used to make
        /// [DRAWING] / [DRAWING_PATH] / [DRAWING_TITLE] resolvable for query-based groups without
        /// requiring the query developer to reference them by GUID.
        /// </summary>
        private static void AddDrawingIdentityColumns(DataTable dt, ProjectManager prjMng)
        {
            if (dt == null || prjMng == null)
                return;

            string guidColName = GetDrawingGuidColumn(dt);
            if (guidColName == null)
                return;

            // normalized GUID -> drawing item of the project
            var drawingsByGuid = new Dictionary<string, DrawingFileProjectItem>(StringComparer.OrdinalIgnoreCase);
            foreach (DrawingFileProjectItem dwg in prjMng.GetPidAndPipingDrawings())
            {
                string guid = NormalizeGuid(dwg.Id);
                // The first drawing that claims a GUID is kept. Later duplicates are ignored, so
                // the dictionary indexer never replaces an entry.
                if (guid != null && !drawingsByGuid.ContainsKey(guid))
                    drawingsByGuid[guid] = dwg;
            }

            dt.Columns.Add(DrawingNameColumnName, typeof(string));
            dt.Columns.Add(DrawingPathColumnName, typeof(string));
            dt.Columns.Add(DrawingTitleColumnName, typeof(string));

            foreach (DataRow row in dt.Rows)
            {
                object guidValue = row[guidColName];
                if (guidValue == null || guidValue == DBNull.Value)
                    continue; // reference data with no drawing (e.g. project-wide instruments, classes, specs)

                string guid = NormalizeGuid(guidValue.ToString());
                if (guid == null || !drawingsByGuid.TryGetValue(guid, out DrawingFileProjectItem dwg))
                    continue; // orphan: row points at a drawing that no longer exists

                string resolved = dwg.ResolvedFileName;
                // When the resolved file name is null or empty, the name and path columns are left
                // DBNull, but the title is still set.
                if (!String.IsNullOrEmpty(resolved))
                {
                    row[DrawingNameColumnName] = System.IO.Path.GetFileNameWithoutExtension(resolved);
                    row[DrawingPathColumnName] = System.IO.Path.GetDirectoryName(resolved);
                }
                row[DrawingTitleColumnName] = dwg.Title;
            }
        }
        /// <summary>
        /// Splits a combined query result into one table per project by matching the "ACP_DataSourceName"
        /// column to the project name. This recovers the per-project grouping that GetQueryData merges away,
        /// so the per-project output (one report per project) honors the chosen drawing snapshot per project
        /// instead of one combined dataset.
        /// </summary>
        private static IEnumerable<KeyValuePair<ProjectManager, DataTable>> SplitPreloadedByProject(
            DataTable table, List<ProjectManager> prjMngList)
        {
            var result = new List<KeyValuePair<ProjectManager, DataTable>>();

            if (table == null || prjMngList == null || prjMngList.Count == 0)
                return result;

            const string dataSourceColumn = "ACP_DataSourceName";
            if (!table.Columns.Contains(dataSourceColumn))
            {
                result.Add(new KeyValuePair<ProjectManager, DataTable>(prjMngList[0], table));
                return result;
            }

            var byName = new Dictionary<string, ProjectManager>(StringComparer.OrdinalIgnoreCase);
            foreach (ProjectManager prjMng in prjMngList)
            {
                // When project names repeat, ignoring case, the first manager wins. Rows for the
                // later duplicates therefore map to that first manager.
                if (prjMng.Name != null && !byName.ContainsKey(prjMng.Name))
                    byName[prjMng.Name] = prjMng;
            }

            var buckets = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
            var order = new List<string>();

            foreach (DataRow row in table.Rows)
            {
                object cell = row[dataSourceColumn];
                string projName = cell == null || cell == DBNull.Value ? String.Empty : cell.ToString();

                if (!buckets.TryGetValue(projName, out DataTable bucket))
                {
                    // Clone copies the schema only. ImportRow then copies each row with its values
                    // and row state into the bucket, leaving the source table unchanged.
                    bucket = table.Clone();
                    buckets[projName] = bucket;
                    order.Add(projName);
                }
                bucket.ImportRow(row);
            }

            // The buckets are emitted in the order of the first row seen for each project, not in
            // the order of prjMngList.
            foreach (string projName in order)
            {
                ProjectManager prjMng = byName.TryGetValue(projName, out ProjectManager m) ? m : prjMngList[0];
                result.Add(new KeyValuePair<ProjectManager, DataTable>(prjMng, buckets[projName]));
            }

            return result;
        }


        /// <summary>
        /// Creates report data
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="vars"></param>
        /// <param name="scopeGuid">Per-record drawing GUID for Drawing-scoped data,
        /// otherwise null</param>
        /// <param name="projectManager">Source project (null for preview placeholder data)</param>
        /// <param name="scope">Granularity this record covers (project, drawing folder, drawing or object)</param>
        /// <returns></returns>
        private static ReportData CreateReportData(DataTable dt, PathVariables vars, string scopeGuid,
            ProjectManager projectManager, ReportScope scope, string ownerGuid=null, string ownerDrawingGuid=null)
        {
            return new ReportData(dt, vars, scopeGuid);
        }

        private static void AddPerObjectReports(DataTable dt, ProjectManager projectManager,
            ReportConfiguration repConfig, Collection<ReportData> reportDataCollection)
        {
            if (dt == null)
                return;

            System.Data.DataView dv = dt.DefaultView;
            // Setting Sort on the table's DefaultView changes the shared default view, so other
            // users of dt.DefaultView see the PnPID order too.
            dv.Sort = "PnPID";

            // Identify each object among the query results
            Dictionary<string, string> pnpIds = new Dictionary<string, string>();
            foreach (DataRow row in dt.Rows)
            {
                // The "PnPID" column must exist, or both the sort above and this lookup throw. A
                // DBNull id becomes the empty string and is grouped like any other id.
                string pnpId = row["PnPID"].ToString();
                if (!pnpIds.ContainsKey(pnpId))
                {
                    // FindRows searches on the sort key, so it returns every row with this PnPID
                    // in one call. The dictionary then makes sure each id yields exactly one
                    // report, even when the id appears in several rows.
                    DataRowView[] id = dv.FindRows(row["PnPID"]);
                    if (id.Length > 0)
                    {
                        DataTable dt2 = dt.Clone();
                        foreach (DataRowView drv in id)
                        {
                            // The rows are added through ItemArray, so the copies are new rows in
                            // the Added state. The source row state is not kept.
                            dt2.Rows.Add(drv.Row.ItemArray);
                        }
                        PathVariables generalVars = CreateGeneralVariables(projectManager, repConfig, true);
                        generalVars.SetVariable(Variables.ObjectPID, pnpId);
                        string tmp2 = null;
                        string tmp3 = null;
                        reportDataCollection.Add(CreateReportData(dt2, generalVars, null, projectManager, ReportScope.Object, tmp2, tmp3));
                        // The dictionary is used only as a set of the ids already emitted. Its
                        // values are always null.
                        pnpIds.Add(pnpId, null);
                    }
                }
            }
        }

        /// <summary>
        /// True when the "[FOLDER]" variable is referenced in the export path.
        /// </summary>
        private static bool UsesFolderVariable(ReportConfiguration repConfig)
        {
            // The "[FOLDER]" token is matched without regard to case, so "[folder]" also enables
            // folder splitting.
            if (string.IsNullOrEmpty(repConfig?.ExportFilePath))
                return false;
            return repConfig.ExportFilePath.IndexOf("[FOLDER]", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Splits the query result into one report per drawing folder, used by the "[FOLDER]"
        /// variable in the export path. Each record groups the rows of all drawings that are directly
        /// inside that folder; rows whose drawing has no folder go into one record with no folder name.
        /// Returns false when no drawing GUID column can be resolved, so the caller falls back to
        /// per-project output.
        /// </summary>
        private static bool AddPerFolderReports(DataTable dt, ProjectManager prjMng,
            ReportConfiguration repConfig, Collection<ReportData> reportDataCollection)
        {
            if (dt == null || prjMng == null)
                return false;

            string guidColName = GetDrawingGuidColumn(dt);
            if (guidColName == null)
            {
                Log.Info("[AddPerFolderReports] Query result has no drawing-guid column; " +
                    "[FOLDER] cannot be resolved - falling back to one report per project.");
                return false;
            }

            // Prefer the folder set captured with the selection; otherwise build the map from the
            // project item tree. Empty folder bucket = drawing not found in the map (orphan / no drawing).
            var snapshotMap = BuildSelectedFolderMap(); // GUID -> folder name (captured) or null
            // A captured selection snapshot replaces the live tree entirely. Drawings that are
            // missing from the snapshot fall into the empty-folder bucket even if the live tree
            // has a folder for them.
            var folderByDrawingGuid = snapshotMap ?? BuildDrawingFolderMap(prjMng);
            // Folder name -> folder GUID, from the live item tree.
            var folderGuidByName = BuildFolderGuidByName(prjMng);

            // Group rows by the resolved folder name, preserving first-seen order; rows whose drawing is
            // not in the map fall into the empty-name bucket.
            Dictionary<string, DataTable> buckets = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
            List<string> order = new List<string>();

            foreach (DataRow row in dt.Rows)
            {
                string folderName = String.Empty;
                object gv = row[guidColName];
                if (gv != null && gv != DBNull.Value)
                {
                    string guid = NormalizeGuid(gv.ToString());
                    // A GUID that is not in the map, or that maps to a null or empty folder name
                    // (a top-level drawing), goes into the empty-name bucket.
                    if (guid != null && folderByDrawingGuid.TryGetValue(guid, out string mapped)
                        && !String.IsNullOrEmpty(mapped))
                    {
                        folderName = mapped;
                    }
                }

                if (!buckets.TryGetValue(folderName, out DataTable bucket))
                {
                    bucket = dt.Clone();
                    buckets[folderName] = bucket;
                    order.Add(folderName);
                }
                bucket.ImportRow(row);
            }

            foreach (string folderName in order)
            {
                PathVariables vars = CreateGeneralVariables(prjMng, repConfig, true);
                vars.SetVariable(Variables.Folder,
                    string.IsNullOrEmpty(folderName) ? null : folderName);

                string folderGuid = null;
                // The folder GUID is looked up by name only. When two folders share a name,
                // ignoring case, the last one visited in the tree wins.
                if (!string.IsNullOrEmpty(folderName))
                    folderGuidByName.TryGetValue(folderName, out folderGuid);

                // A record whose folder GUID could not be resolved, including the empty-name
                // bucket, is scoped to the project instead of a drawing folder.
                var reportData = CreateReportData(buckets[folderName], vars, folderGuid, prjMng, string.IsNullOrEmpty(folderGuid) ? ReportScope.Project : ReportScope.DrawingFolder, folderGuid);
                reportDataCollection.Add(reportData);
            }

            // True means the rows were split into folder records, and false means nothing was
            // added. The caller relies on this to add the single per-project record only when
            // false comes back.
            return true;
        }

        /// <summary>
        /// Maps each project folder name to its normalized folder GUID, covering both the P&IDs and
        /// the Piping copies of the project tree.
        /// </summary>
        private static Dictionary<string, string> BuildFolderGuidByName(ProjectManager prjMng)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            AddFolderGuidByNameItems(prjMng?.GetPidDrawingsAndFolders()?.ChildItems, map);
            AddFolderGuidByNameItems(prjMng?.GetPipingDrawingsAndFolders()?.ChildItems, map);
            return map;
        }

        private static void AddFolderGuidByNameItems(Collection<ProjectItem> items,
            Dictionary<string, string> map)
        {
            if (items == null)
                return;

            foreach (ProjectItem item in items)
            {
                if (item is FolderProjectItem folder)
                {
                    string guid = NormalizeGuid(item.Guid);
                    if (!string.IsNullOrEmpty(folder.Name) && !string.IsNullOrEmpty(guid))
                        map[folder.Name] = guid;
                    AddFolderGuidByNameItems(folder.ChildItems, map);
                }
            }
        }

        /// <summary>
        /// Folder snapshot captured with the selection (Manager.Instance.SelectedFolderNamesByDrawingGuid,
        /// keyed by drawing GUID with the folder name as the value), re-keyed by normalized GUID.
        /// Returns null when there is no snapshot so the caller falls back to reading the live item tree.
        /// </summary>
        private static Dictionary<string, string> BuildSelectedFolderMap()
        {
            var snapshot = Manager.Instance?.SelectedFolderNamesByDrawingGuid;
            if (snapshot == null || snapshot.Count == 0)
                return null;

            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in snapshot)
            {
                string key = NormalizeGuid(kvp.Key);
                // The snapshot keys are re-normalized so that they match the normalized GUIDs read
                // from query rows. When two keys normalize to the same GUID, the first one is
                // kept.
                if (!string.IsNullOrEmpty(key) && !map.ContainsKey(key))
                    map[key] = kvp.Value;
            }
            // A snapshot whose keys are all empty yields null rather than an empty map. The caller
            // then falls back to the live tree instead of putting every row in the empty folder.
            return map.Count > 0 ? map : null;
        }

        /// <summary>
        /// Maps each drawing GUID (normalized) to the name of the project folder that directly contains
        /// it. Both representations of the same project tree are covered: the P&IDs and Piping managers
        /// each hold their own copy of the tree, and a drawing appears in one or the other. Top-level
        /// drawings have a null folder name.
        /// </summary>
        private static Dictionary<string, string> BuildDrawingFolderMap(ProjectManager prjMng)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            AddFolderMapItems(prjMng.GetPidDrawingsAndFolders()?.ChildItems, null, map);
            AddFolderMapItems(prjMng.GetPipingDrawingsAndFolders()?.ChildItems, null, map);
            return map;
        }

        private static void AddFolderMapItems(Collection<ProjectItem> items, string currentFolderName,
            Dictionary<string, string> map)
        {
            if (items == null)
                return;

            foreach (ProjectItem item in items)
            {
                if (item is FolderProjectItem folder)
                {
                    // Only the immediate parent folder name is passed down, so a drawing maps to
                    // its direct folder and not to the full folder path.
                    AddFolderMapItems(folder.ChildItems, folder.Name, map);
                }
                else if (item is DrawingFileProjectItem dwg)
                {
                    string guid = NormalizeGuid(dwg.Id);
                    // The first placement of a drawing wins, and P&ID placements are visited
                    // before piping ones.
                    if (!string.IsNullOrEmpty(guid) && !map.ContainsKey(guid))
                        map[guid] = currentFolderName;
                }
            }
        }

        /// <summary>
        /// Splits a preloaded query table into one report per drawing GUID, using the drawing as the
        /// record unit. Records are created from the loaded rows, no query is re-run per drawing.
        /// Drawings with no matching rows are simply omitted from the output.
        /// </summary>
        private static void AddPerDrawingReportsFromPreloaded(DataTable table, ProjectManager prjMng,
            ReportConfiguration repConfig, Collection<ReportData> reportDataCollection)
        {
            string guidColName = GetDrawingGuidColumn(table);
            if (guidColName == null)
                return;

            var buckets = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
            var order = new List<string>();

            foreach (DataRow row in table.Rows)
            {
                object gv = row[guidColName];
                // Rows with no drawing GUID are dropped from per-drawing output and appear in no
                // record.
                if (gv == null || gv == DBNull.Value)
                    continue;

                string guid = NormalizeGuid(gv.ToString());
                if (string.IsNullOrEmpty(guid))
                    continue;

                if (!buckets.TryGetValue(guid, out DataTable bucket))
                {
                    bucket = table.Clone();
                    buckets[guid] = bucket;
                    order.Add(guid);
                }
                bucket.ImportRow(row);
            }

            foreach (string guid in order)
            {
                DataTable bucket = buckets[guid];
                PathVariables vars = CreateGeneralVariables(prjMng, repConfig, true);

                // Every bucket holds at least one row, because a bucket is created only when a row
                // is imported. All drawing variables come from the first row, on the assumption
                // that every row of one GUID carries the same drawing columns.
                DataRow firstRow = bucket.Rows.Count > 0 ? bucket.Rows[0] : null;
                if (firstRow != null)
                {
                    // Drawing variables are resolved from the computed drawing columns added by
                    // AddDrawingIdentityColumns.
                    vars.SetVariable(Variables.DrawingPath, GetColumnValue(firstRow, DrawingPathColumnName));
                    vars.SetVariable(Variables.DrawingName, GetColumnValue(firstRow, DrawingNameColumnName));
                    vars.SetVariable(Variables.DrawingTitle, GetColumnValue(firstRow, DrawingTitleColumnName));
                }

                var reportData = CreateReportData(bucket, vars, guid, prjMng, ReportScope.Drawing, guid);
                reportDataCollection.Add(reportData);
            }
        }

        private static string GetColumnValue(DataRow row, string columnName)
        {
            if (row == null || !row.Table.Columns.Contains(columnName))
                return null;
            object value = row[columnName];
            return (value == null || value == DBNull.Value) ? null : value.ToString();
        }

        /// <summary>
        /// Finds the drawing GUID column in a query result: "PnPDrawingGuid" if present, otherwise
        /// "PnPDrawings_PnPDrawingGuid" (the "PnPDrawings" table reached through the relation).
        /// </summary>
        private static string GetDrawingGuidColumn(DataTable table)
        {
            if (table == null)
                return null;
            // The direct column is preferred over the joined one, so a table that has both is
            // grouped by "PnPDrawingGuid".
            if (table.Columns.Contains(PnPDrawingGuidColumn))
                return PnPDrawingGuidColumn;
            if (table.Columns.Contains(PnPDrawingGuidJoinedColumn))
                return PnPDrawingGuidJoinedColumn;
            return null;
        }

        /// <summary>
        /// Tells whether the query result carries a drawing GUID column.
        /// </summary>
        internal static bool HasDrawingGuidColumn(DataTable table)
        {
            return GetDrawingGuidColumn(table) != null;
        }

        /// <summary>
        /// Normalizes a GUID string to canonical form for case-insensitive comparison.
        /// </summary>
        private static string NormalizeGuid(string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;
            try
            {
                // The "D" format gives lowercase hyphenated GUIDs, so "{ABC...}" and "abc..."
                // compare equal. A string that does not parse is returned unchanged and can still
                // match itself through the case-insensitive dictionaries.
                return new Guid(guid).ToString("D");
            }
            catch (Exception)
            {
                return guid;
            }
        }

        private static PelberaDataTable GetQueryData(ProjectManager prjMng,
            QueryDefinition queryDef, Collection<DrawingFileProjectItem> dwgs,
            ref List<string> errList, Action<int, int, string> progressCallback = null,
            ReportConfiguration repConfig = null)
        {
            PelberaDataTable dt = null;

            // If a project query is specified, use it instead of the query definition contained in the report configuration
            ProjectQuery projectQuery = ResolveProjectQuery(repConfig);
            // A stored project query takes priority over queryDef, so queryDef may be null on this
            // path. The column-length check and validation below apply only to embedded query
            // definitions.
            if (projectQuery != null)
            {
                try
                {
                    IDatabase_ database = projectQuery.Mode == FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig.ProjectQueryClassMode.Pid
                        ? prjMng.PidDatabase
                        : prjMng.PipingDatabase;

                    // The method returns null when the project has no database for the query mode.
                    // Callers treat null as "no data for this project" and skip it.
                    if (database == null)
                        return null;

                    // A stored project query reads from the P&ID or piping database depending on
                    // its mode. Only a P&ID query passes the piping database as the cross-entity
                    // side.
                    dt = MergedTableBuilder.BuildMergedTable(projectQuery, database,
                        prjMng.NPOxUtils, true, projectQuery.ObjectTypes, ToDrawingGuids(dwgs),
                        progressCallback, null,
                        // Cross-entity side: the piping database for a P&ID query, none otherwise.
                        projectQuery.Mode == FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig.ProjectQueryClassMode.Pid
                            ? prjMng.PipingDatabase
                            : null);
                    // The project and data-source columns are added before the result is returned.
                    // SplitPreloadedByProject and the folder and drawing splits depend on
                    // "ACP_DataSourceName" and on the drawing identity columns added here.
                    AddProjectAndDataSourceColumns(dt, prjMng);
                }
                catch (AcPlantException e)
                {
                    throw new PRException(e.Message, e);
                }

                return dt;
            }

            if (queryDef == null)
                return dt;

            // Fail fast on qualified column names that are too long, before any data is read,
            // with one message listing every offender.
            List<string> overlong = FindOverlongQualifiedColumnNames(prjMng, queryDef);
            if (overlong.Count > 0)
                throw new QueryColumnNameTooLongException(overlong);
            
            // Validate the query
            try
            {
                queryDef.Validate();
            }
            catch (ValidationException e)
            {
                throw new PRException(PlantToolsResources.Msg_InvalidQuery, e);
            }

            // Obtaining the data
            try
            {
                if (queryDef.QueryType == QueryType.PIDClasses)
                {
                    // Merged into a single result. The query is restricted to P&Ids drawings.
                    IDatabase_ db = prjMng.PidDatabase;

                    MultiClassDataView mcView = PrepareMultiClassDataView(prjMng, queryDef, db, dwgs, ref errList, progressCallback);
                   
                    dt = mcView.GetDataTable();
                }
                else if (queryDef.QueryType == QueryType.Plant3DClasses)
                {
                    // Merged into a single result. The query is restricted to piping drawings.
                    IDatabase_ db = prjMng.PipingDatabase;

                    if (db != null)
                    {
                        MultiClassDataView mcView = PrepareMultiClassDataView(prjMng, queryDef, db, dwgs, ref errList, progressCallback);

                        dt = mcView.GetDataTable();
                    }
                    else
                        return null;
                }
                else if (queryDef.QueryType == QueryType.Drawings)
                {
                    // P&ID drawings
                    DrawingsDataView drDataView = PrepareDrawingsDataView(queryDef, prjMng.PidDatabase, dwgs);
                    dt = drDataView.GetDataTable();


                    // The DrawingType column is added to each source table before its merge, so
                    // that Merge aligns the columns by name and every row carries "PID",
                    // "Plant3D", "Iso" or "Ortho".
                    DataColumn dc = dt.Columns.Add("DrawingType", typeof(string));
                    dc.Caption = PlantToolsResources.DrawingType;

                    // Remove non-dwg rows
                    List<DataRow> rowsToRemove = new List<DataRow>();
                    foreach (DataRow row in dt.Rows)
                    {
                        // The cast assumes that PnPType is a string column. A DBNull value would
                        // throw InvalidCastException. Rows are only collected here and deleted in
                        // the next loop, because deleting inside a foreach over Rows throws
                        // "Collection was modified".
                        if (!"DWG".Equals((string)row["PnPType"], StringComparison.InvariantCultureIgnoreCase))
                            rowsToRemove.Add(row);
                        else
                            row[dc] = "PID";
                    }
                    // Using the list instead of directly delete the row
                    // inside the first foreach, solves the foreach exception
                    // "Collection was modified"
                    foreach (DataRow row in rowsToRemove)
                    {
                        // Remove takes the row out of the table at once, so later code that
                        // reads dt.Rows no longer enumerates it.
                        dt.Rows.Remove(row);
                    }

                    // Plant 3D drawings
                    var pipingDb = prjMng.PipingDatabase;
                    if (pipingDb != null)
                    {
                        var pipingRowsToRemove = new List<DataRow>();
                        DrawingsDataView drDataViewPiping = PrepareDrawingsDataView(queryDef, pipingDb, dwgs);
    
                        PelberaDataTable pipingTable = drDataViewPiping.GetDataTable();
                        DataColumn dcPiping = pipingTable.Columns.Add("DrawingType", typeof(string));
                        dcPiping.Caption = PlantToolsResources.DrawingType;

                        // Remove non-dwg rows
                        foreach (DataRow row in pipingTable.Rows)
                        {
                            if (!"DWG".Equals((string)row["PnPType"], StringComparison.InvariantCultureIgnoreCase))
                                pipingRowsToRemove.Add(row);
                            else 
                                row[dcPiping] = "Plant3D";
                        }
                        foreach (DataRow row in pipingRowsToRemove)
                        {
                            pipingTable.Rows.Remove(row);
                        }
                        // Merge appends the piping rows to the P&ID table. Rows with matching
                        // primary keys, if the tables define any, are combined rather than
                        // duplicated.
                        dt.Merge(pipingTable);
                    }

                    // Isometric drawings
                    var isoDb = prjMng.IsoDatabase;
                    if (isoDb != null)
                    {
                        DrawingsDataView drDataViewIso = PrepareDrawingsDataView(queryDef, isoDb, dwgs);
                        PelberaDataTable isoTable = drDataViewIso.GetDataTable();
                        DataColumn dcIso = isoTable.Columns.Add("DrawingType", typeof(string));
                        dcIso.Caption = PlantToolsResources.DrawingType;
                        // Iso and Ortho tables are not filtered on PnPType, so every row they
                        // return is kept.
                        foreach (DataRow row in isoTable.Rows)
                        {
                            row[dcIso] = "Iso";
                        }
                        dt.Merge(isoTable);
                    }

                    // Orthographic drawings
                    var orthoDb = prjMng.OrthoDatabase;
                    if (orthoDb != null)
                    {
                        DrawingsDataView drDataViewO = PrepareDrawingsDataView(queryDef, orthoDb, dwgs);
                       
                        PelberaDataTable orthoTable = drDataViewO.GetDataTable();
                        DataColumn dcO = orthoTable.Columns.Add("DrawingType", typeof(string));
                        dcO.Caption = PlantToolsResources.DrawingType;
                        foreach (DataRow row in orthoTable.Rows)
                        {
                            row[dcO] = "Ortho";
                        }
                        dt.Merge(orthoTable);
                    }
                }

                // Project and data-source columns are added after all per-type tables are merged,
                // so that every row, whatever database it came from, gets the same project values.
                AddProjectAndDataSourceColumns(dt, prjMng);
            }
            catch (AcPlantException e)
            {
                throw new PRException(e.Message, e);
            }

            return dt;
        }
        private static void AddProjectAndDataSourceColumns(PelberaDataTable dt, ProjectManager prjMng)
        {
            if (dt == null)
                return;

            // Add project info columns
            String colName;
            var projProps = prjMng.ProjectProperties;
            var projProps2 = projProps.GetProperties();

            // Sorting the column names so they always come in the same order.
            var sortedProps = new SortedDictionary<string, string>();
            foreach (var v in projProps2)
            {
                string column = "Project_";
                if (!String.IsNullOrEmpty(v.Category))
                    column += v.Category + "_";
                column += v.Name;
                // The keys are "Project_" plus the optional category plus "_" plus the property
                // name. For example, category "General" and name "Client" give
                // "Project_General_Client". Two properties that build the same key make
                // SortedDictionary.Add throw ArgumentException.
                sortedProps.Add(column, projProps.GetPropertyValue(v));
            }
            foreach (var kvp in sortedProps)
            {
                colName = kvp.Key;
                // Columns.Add throws DuplicateNameException if the query result already has a
                // column with this name. The same applies to "ACP_DataSourceName" and to the
                // drawing identity columns.
                dt.Columns.Add(colName, typeof(string));
                foreach (DataRow dr in dt.Rows)
                {
                    dr[colName] = kvp.Value;
                }
            }

            // Add other column
            colName = "ACP_DataSourceName";
            // Every row gets the project name. SplitPreloadedByProject later uses this column to
            // recover which project each merged row came from.
            dt.Columns.Add(colName, typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                dr[colName] = prjMng.Name;
            }

            // This runs last, so the drawing name, path and title columns follow the project
            // columns in the table.
            AddDrawingIdentityColumns(dt, prjMng);
        }
        /// <summary>
        /// Converts the drawing item collection into the per-drawing GUID list that the merged-table
        /// builder filters on. Null or empty input means "no drawing filter".
        /// </summary>
        private static StringCollection ToDrawingGuids(Collection<DrawingFileProjectItem> dwgs)
        {
            // An empty collection also means no filter, so an empty selection reads every drawing
            // rather than none.
            if (dwgs == null || dwgs.Count == 0)
                return null;

            StringCollection coll = new StringCollection();
            foreach (DrawingFileProjectItem dwg in dwgs)
            {
                // Null items are skipped, so the list may be shorter than the input.
                if (dwg != null)
                    coll.Add(dwg.Id);
            }
            return coll;
        }

        /// <summary>
        /// Returns the project query reference from the report configuration
        /// if the query mode is set to stored project and the name is not empty, otherwise returns null
        /// to fall back to the embedded query definition stored in the report configuration.
        /// </summary>
        internal static ProjectQuery ResolveProjectQuery(ReportConfiguration repConfig)
        {
            if (repConfig == null)
                return null;

            if (repConfig.QueryMode != QuerySourceMode.Project)
                return null;

            // A whitespace-only name counts as no name, so the embedded query definition is used.
            if (string.IsNullOrWhiteSpace(repConfig.ProjectQueryName))
                return null;

            // The result is null when the stored query is not found, and callers then fall back to
            // the embedded definition.
            return FenroNor.PlantProjectConfig.SettingsManager.Instance.Queries?.Get(repConfig.ProjectQueryName);
        }

        private static MultiClassDataView PrepareMultiClassDataView(ProjectManager prjMng, QueryDefinition qryDef, IDatabase_ db,
            Collection<DrawingFileProjectItem> dwgs, ref List<string> errList, Action<int, int, string> progressCallback = null)
        {
            // Get the object types
            DataViewObjectType objectTypes = FromQueryObjectTypeToDataViewObjectType(qryDef.ObjectTypeFlag);

            // Get the selected drawings
            StringCollection dwgsColl = null;
            if (dwgs != null)
            {
                dwgsColl = new StringCollection();
                foreach (DrawingFileProjectItem drawing in dwgs)
                {
                    // Unlike ToDrawingGuids, an empty non-null collection here passes an empty
                    // list to the view, and a null item throws NullReferenceException.
                    dwgsColl.Add(drawing.Id);
                }
            }

            // Create the data view
            MultiClassDataView mcView = new MultiClassDataView(db, dwgsColl, true, objectTypes, true, prjMng.NPOxUtils);
            mcView.ProgressCallback = progressCallback;
            mcView.MergePipeAndSignalLineGroupRows = qryDef.GroupLineGroups;
            mcView.LineGroupDrawingNumberDelimiter = qryDef.LineGroupDrawingNumberDelimiter;
            mcView.MergeSymbolRows = qryDef.GroupSymbols;
            mcView.SymbolRowsDrawingNumberDelimiter = qryDef.SymbolDrawingNumberDelimiter;

            // Add the column info

            // Remember: The strucure is like this
            // <Class1> C1.F1, C1.F2...l
            // |- <Class2> C2.F1, C2.F2...
            // |- <Class3> C3.F1, C3.F2...
            // |- <Class4> C4.F1, C4.F2...
            // <Class2> C2.F1, C2.F2...
            // <Class3> C3.F1, C3.F2...
            // <Class4> C4.F1, C4.F2...
            foreach (QueryDefinitionItem qryDefItem in qryDef.Items)
            {
                // Add the properties of the class
                try
                {
                    // Adding class
                    if (String.IsNullOrEmpty(qryDefItem.QueryDefinitionFile))
                    {
                        mcView.AddClassDefinition(qryDefItem.ClassName);
                    }
                    else
                    {
                        // Obtain the AutoCAD extension in the format used by the option files ("2018", ...).
                        string autoCadExtension = string.Empty;
                        // The switch covers every supported version explicitly. Any version
                        // without a case stops the whole preparation with a PRException rather
                        // than loading an option file with the wrong suffix.
                        // The AcPlantException handler does not catch it.
                        switch (Manager.Instance.PRSettings.PlantDataSettings.AutoCADVersion)
                        {
                            case AutoCADVersion.AC2009:
                                autoCadExtension = "2009";
                                break;
                            case AutoCADVersion.AC2010:
                                autoCadExtension = "2010";
                                break;

                            case AutoCADVersion.AC2011:
                                autoCadExtension = "2011";
                                break;

                            case AutoCADVersion.AC2012:
                                autoCadExtension = "2012";
                                break;

                            case AutoCADVersion.AC2013:
                                autoCadExtension = "2013";
                                break;

                            case AutoCADVersion.AC2014:
                                autoCadExtension = "2014";
                                break;

                            case AutoCADVersion.AC2015:
                                autoCadExtension = "2015";
                                break;

                            case AutoCADVersion.AC2016:
                                autoCadExtension = "2016";
                                break;

                            case AutoCADVersion.AC2017:
                                autoCadExtension = "2017";
                                break;

                            case AutoCADVersion.AC2018:
                                autoCadExtension = "2018";
                                break;

                            case AutoCADVersion.AC2019:
                                autoCadExtension = "2019";
                                break;

                            case AutoCADVersion.AC2020:
                                autoCadExtension = "2020";
                                break;

                            case AutoCADVersion.AC2021:
                                autoCadExtension = "2021";
                                break;

                            case AutoCADVersion.AC2022:
                                autoCadExtension = "2022";
                                break;

                            case AutoCADVersion.AC2023:
                                autoCadExtension = "2023";
                                break;

                            case AutoCADVersion.AC2024:
                                autoCadExtension = "2024";
                                break;

                            case AutoCADVersion.AC2025:
                                autoCadExtension = "2025";
                                break;

                            case AutoCADVersion.AC2026:
                                autoCadExtension = "2026";
                                break;

                            case AutoCADVersion.AC2027:
                                autoCadExtension = "2027";
                                break;
                               
                            default:
                                throw new PRException("Unknown AutoCAD version");
                        }
                        // Relations to other objects: add the cross-entity class definitions
                        // of the related classes.
                        List<IClassDefinition> crossClasses = new List<IClassDefinition>();
                        foreach (QueryDefinitionItem rel in qryDefItem.RelatedClasses)
                        {
                            IClassDefinition cross = null;
                            // Any query type other than piping or revisions looks up the related
                            // classes in the P&ID class definitions.
                            switch (qryDef.QueryType)
                            {
                                case QueryType.PIDClasses:
                                    cross = prjMng.GetPidClassDefinition(rel.ClassName);
                                    break;
                                case QueryType.Revisions:
                                    cross = null;
                                    break;
                                case QueryType.Plant3DClasses:
                                    cross = prjMng.GetPipingClassDefinition(rel.ClassName);
                                    break;
                                default:
                                    cross = prjMng.GetPidClassDefinition(rel.ClassName);
                                    break;
                            }
                            // The list gets an entry for each related class even when that entry
                            // is null, as it always is for RevisionsDb, so the list lines up one
                            // to one with RelatedClasses.
                            crossClasses.Add(cross);
                        }

                        // Add the option file to the class.
                        int dotIndex = qryDefItem.QueryDefinitionFile.LastIndexOf(".");
                        // The AutoCAD version suffix goes right before the last dot of the option
                        // file name. For example, "Lines.xml" with the 2018 setting becomes
                        // "Lines2018.xml". A file name with no dot gives a LastIndexOf of -1, and
                        // Substring then throws ArgumentOutOfRangeException, which the
                        // AcPlantException handler below does not catch.
                        string optFileName = qryDefItem.QueryDefinitionFile.Substring(0, dotIndex)
                            + autoCadExtension + qryDefItem.QueryDefinitionFile.Substring(dotIndex);
                        mcView.AddClassDefinition(qryDefItem.ClassName, optFileName, crossClasses);
                    }

                }
                catch (AcPlantException e)
                {
                    // The list comes in by ref and may be null, so it is created on the first
                    // error. The caller then sees the new list. A class that fails to load is
                    // recorded and skipped, so its columns and related columns are never added.
                    if (errList == null)
                        errList = new List<string>();
                    errList.Add(e.Message);
                    // This skips the column loops for a class that failed to load, because adding
                    // columns to a class the view does not know would only produce more errors.
                    continue;
                }

                // Add the info columns of the class
                foreach (ColumnInfo colDefinition in qryDefItem.ColumnInfos)
                {
                    try
                    {
                        mcView.AddColumnInfo(qryDefItem.ClassName, colDefinition.AsAcPlantCommonColumnInfo());
                    }
                    catch (AcPlantException e)
                    {
                        if (errList == null)
                            errList = new List<string>();
                        errList.Add(e.Message);
                    }
                }

                // Add the related class item properties
                foreach (var r in qryDefItem.RelatedClasses)
                {
                    foreach (ColumnInfo colDefinition in r.ColumnInfos)
                    {
                        try
                        {
                            mcView.AddColumnInfo(qryDefItem.ClassName, r.ClassName, colDefinition.AsAcPlantCommonColumnInfo());
                        }
                        catch (AcPlantException e)
                        {
                            if (errList == null)
                                errList = new List<string>();
                            errList.Add(e.Message);
                        }
                    }
                }
            }

            return mcView;
        }

        private static FenroNor.ElriTor.Enums.DataViewObjectType FromQueryObjectTypeToDataViewObjectType(ObjectTypeFlag objectTypeFlag)
        {
            int r = 0;

            ObjectTypeFlag val = objectTypeFlag;

            // Each query flag is mapped on its own and the results are OR-ed into one mask. A flag
            // with none of the three bits gives 0, which is an empty object type set.
            if ((val & ObjectTypeFlag.Placed) == ObjectTypeFlag.Placed)
                r |= (int)FenroNor.ElriTor.Enums.DataViewObjectType.Placed;

            if ((val & ObjectTypeFlag.GraphicalNotPlaced) == ObjectTypeFlag.GraphicalNotPlaced)
                r |= (int)FenroNor.ElriTor.Enums.DataViewObjectType.GraphicalNotPlaced;

            if ((val & ObjectTypeFlag.NonGraphicalNotPlaced) == ObjectTypeFlag.NonGraphicalNotPlaced)
                r |= (int)FenroNor.ElriTor.Enums.DataViewObjectType.NonGraphicalNotPlaced;

            // The cast from the int mask assumes that the DataViewObjectType members are bit
            // values that can be combined.
            return (FenroNor.ElriTor.Enums.DataViewObjectType)r;
        }

        private static DrawingsDataView PrepareDrawingsDataView(QueryDefinition qryDef, IDatabase_ db,
            IEnumerable<DrawingFileProjectItem> dwgs)
        {
            DrawingsDataView dView = new DrawingsDataView(db, db.NPOxUtils);
            // A drawings query reads its columns only from the first item, so any other items are
            // ignored. An empty Items list throws here.
            List<FenroNor.ElriTor.ColumnInfo> colDefList = qryDef.Items[0]
                .ColumnInfosAsAcPlantCommon;
            dView.AddColumnsInfo(colDefList);

            // A null drawing collection adds no drawing filter to the view. An empty collection
            // also adds none.
            if (dwgs != null)
            {
                foreach (DrawingFileProjectItem dwg in dwgs)
                {
                    dView.AddDrawing(dwg.Id);
                }
            }
            return dView;
        }

        private static DataTable GetRevisionsTableForQuery(QueryDefinition queryDef)
        {
            // Check
            if ((queryDef == null) || (queryDef.QueryType != QueryType.Revisions))
                return null;

            // Checking input data
            try
            {
                queryDef.Validate();
            }
            catch (ValidationException e)
            {
                throw new PRException(PlantToolsResources.Msg_InvalidQuery, e);
            }

            // Obtaining the data
            return GetRevisionsTable(queryDef.Items[0].ColumnInfos);
        }

        /// <summary>
        /// Returns the distinct "Class.Property" names, sorted ordinally, that are longer than
        /// the allowed qualified column-name length. Only object queries (P&ID and piping) are
        /// checked; the class definitions come from the project manager.
        /// </summary>
        internal static List<string> FindOverlongQualifiedColumnNames(ProjectManager prjMng,
            FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinition queryDef)
        {
            // Sorting ignores case, so two names that differ only in case are reported once.
            var offenders = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);

            if (prjMng == null || queryDef?.Items == null)
                return new List<string>();

            // Only object queries are checked.
            if (queryDef.QueryType != QueryType.PIDClasses && queryDef.QueryType != QueryType.Plant3DClasses)
                return new List<string>();

            foreach (FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinitionItem item
                in queryDef.Items)
            {
                CollectOverlongQualifiedNames(prjMng, queryDef.QueryType, item, offenders);
                // Related classes are checked one level deep. Their own related classes are not
                // visited.
                if (item?.RelatedClasses != null)
                {
                    foreach (FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinitionItem rel
                        in item.RelatedClasses)
                    {
                        CollectOverlongQualifiedNames(prjMng, queryDef.QueryType, rel, offenders);
                    }
                }
            }

            return new List<string>(offenders);
        }

        private static void CollectOverlongQualifiedNames(ProjectManager prjMng,
            FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums.QueryType queryType,
            FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinitionItem item,
            SortedSet<string> offenders)
        {
            if (item == null || string.IsNullOrEmpty(item.ClassName))
                return;

            FenroNor.ElriTor.IClassDefinition classDef;
            switch (queryType)
            {
                case FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums.QueryType.PIDClasses:
                    classDef = prjMng.GetPidClassDefinition(item.ClassName);
                    break;
                case FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums.QueryType.Plant3DClasses:
                    classDef = prjMng.GetPipingClassDefinition(item.ClassName);
                    break;
                default:
                    return;
            }

            // Classes the project does not define are skipped silently here. Any failure from them
            // surfaces later, during view preparation.
            if (classDef?.AllProperties == null)
                return;

            foreach (FenroNor.ElriTor.IClassPropertyDefinition propDef in classDef.AllProperties)
            {
                if (propDef == null || string.IsNullOrEmpty(propDef.Name))
                    continue;
                string qualified = item.ClassName + "." + propDef.Name;
                // The limit applies to the whole "Class.Property" string. For example, a
                // 10-character class and a 54-character property give 10 + 1 + 54 = 65 characters,
                // which is over 64, so the name is reported.
                if (qualified.Length > c_MaxQualifiedColumnNameLength)
                    offenders.Add(qualified);
            }
        }

        private enum ReportScope
        {
            Project = 0,
            DrawingFolder = 1,
            Drawing = 2,
            Object = 3,
        }
    }
}
