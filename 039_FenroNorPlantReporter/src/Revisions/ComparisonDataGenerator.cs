/*
 * Turns revision comparison tables into one or more report inputs, grouped by the configured
 * output type. GetReportData works on an old/new table pair and yields ComparisonData, while
 * GetSingleReportData does the same for one table and yields ReportData. For per-project,
 * per-drawing and per-object output, both call SplitTables to cut the tables into groups that
 * share the same key column values. They then read each group's first row with GetColumnFirstValue
 * to fill a fresh PathVariables from CreateGeneralVariables. Column indexes are looked up once on
 * the first table's schema and reused for every group, which works because SplitTables clones that
 * schema for each group.
 */
using System.Collections.Generic;
using System.Data;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantReporter.Revisions
{
    internal class ComparisonDataGenerator
    {
        /// <summary>
        /// Object id column; together with ColumnProjectName it forms the per-object split key and
        /// the list returned by GetAutocadPrimaryKeyColumns.
        /// </summary>
        private const string ColumnObjectId = "PnPID";

        /// <summary>
        /// Data source column, added to every split key so that equal ids or drawing GUIDs in
        /// different projects land in separate groups.
        /// </summary>
        private const string ColumnProjectName = "ACP_DataSourceName";

        /// <summary>
        /// Columns for DrawingInfo (Revision per drawing)
        /// </summary>
        private const string DrawingHeader = "PnPDrawings_";

        /// <summary>
        /// Drawing GUID under its plain and its PnPDrawings_-prefixed name; the per-drawing split
        /// keys on whichever of the two the table has, or on both when both exist.
        /// </summary>
        private const string ColumnDrawingGuid1 = "PnPDrawingGuid";
        private const string ColumnDrawingGuid2 = "PnPDrawings_PnPDrawingGuid";

        /// <summary>
        /// Name, path and title follow the same pairing: the value from the plain column is used,
        /// and the prefixed column is read only when that yields null.
        /// </summary>
        private const string ColumnDrawingName1 = "Dwg Name";
        private const string ColumnDrawingName2 = "PnPDrawings_Dwg Name";

        private const string ColumnDrawingPath1 = "Path";
        private const string ColumnDrawingPath2 = "PnPDrawings_Path";

        private const string ColumnDrawingTitle1 = "Title";
        private const string ColumnDrawingTitle2 = "PnPDrawings_Title";

        /// <summary>
        /// A new list is built on each call, so a caller may change it without affecting later
        /// calls.
        /// </summary>
        internal static List<string> GetAutocadPrimaryKeyColumns()
        {
            return new List<string> { ColumnObjectId, ColumnProjectName };
        }

        private static ReportData CreateReportData(DataTable dt, PathVariables vars, ReportScope scope, string projectName, string ownerKey = null)
        {
            return new ReportData(dt, vars);
        }

        /// <summary>
        /// Builds one ComparisonData per report to write. OneReport passes the whole old and new
        /// tables through with only the general variables. The other modes split both tables on
        /// their key columns and add project, drawing or object variables read from each group.
        /// projectFolder becomes ProjectPath only in the split modes, and an OutputType the switch
        /// does not handle yields an empty list.
        /// </summary>
        internal static List<ComparisonData> GetReportData(ReportConfiguration repConfig, PrePrintModel prePrintModel, string projectFolder)
        {
            var reportList = new List<ComparisonData>();

            var oldTable = prePrintModel.OldTable;
            var newTable = prePrintModel.NewTable;

            // Put the tables in a list, for easy retrieval and editing.
            var dataTables = new List<DataTable>
            {
                oldTable, newTable
            };

            // The schema checks and column indexes below use the old table only; SplitTables gives
            // every group table this same schema, so the indexes stay valid inside the loops.
            var cols = oldTable.Columns;

            PathVariables vars;
            List<string> primaryKeys;

            int idxProject, idxId;
            string projectName;

             switch(repConfig.OutputType)
             {
                 case OutputType.OneReport:
                      vars = CreateGeneralVariables(repConfig);
                      reportList.Add(new ComparisonData(oldTable, newTable, vars));
                    break;
                case OutputType.OneReportPerProject:
                    primaryKeys = new List<string> { ColumnProjectName };
                    
                    // Each pair holds the old group table at index 0 and the new one at index 1; a
                    // project found in only one of the two tables still gets a pair, with the
                    // other table empty.
                    var pairs = SplitTables(dataTables, primaryKeys);

                    foreach (var pair in pairs)
                    {
                        var old = pair[0];
                        var @new = pair[1];

                        // Read from the old group, or from the new group when that project has no
                        // old rows.
                        projectName = GetColumnFirstValue(old, @new, ColumnProjectName);

                        // A fresh variable set per group, so values from one group never carry
                        // into the next report.
                        vars = CreateGeneralVariables(repConfig);

                        if (projectName != null)
                            vars.SetVariable(Variables.ProjectName, projectName);
                        if (projectFolder != null)
                            vars.SetVariable(Variables.ProjectPath, projectFolder);

                        reportList.Add(new ComparisonData(old, @new, vars));
                    }
                    break;
                case OutputType.OneReportPerDrawing:
                    primaryKeys = new List<string>();

                    // When both GUID names exist, both go into the key, so rows are grouped on the
                    // pair of values.
                    if (cols.Contains(ColumnDrawingGuid1))
                        primaryKeys.Add(ColumnDrawingGuid1);
                    if (cols.Contains(ColumnDrawingGuid2))
                        primaryKeys.Add(ColumnDrawingGuid2);

                    // Per-drawing output cannot group without a GUID column, so this throws with
                    // the resource message instead of producing an unsplit report.
                    if (primaryKeys.Count == 0)
                        throw new System.Exception(string.Format(PlantToolsResources.Msg_ColumnNotFound, "DrawingGuid"));
                    
                    // Project name is appended so the same drawing GUID in two data sources forms
                    // two groups.
                    primaryKeys.Add(ColumnProjectName);
                    var tblPairsD = SplitTables(dataTables, primaryKeys);
                    
                    idxProject = cols.IndexOf(ColumnProjectName);
                    var idxName = cols.IndexOf(ColumnDrawingName1);
                    var idxNameOld = cols.IndexOf(ColumnDrawingName2);
                    var idxPath = cols.IndexOf(ColumnDrawingPath1);
                    var idxPathOld = cols.IndexOf(ColumnDrawingPath2);
                    var idxTitle = cols.IndexOf(ColumnDrawingTitle1);
                    var idxTitleOld = cols.IndexOf(ColumnDrawingTitle2);
                    foreach (var pair in tblPairsD)
                    {
                        var old = pair[0];
                        var @new = pair[1];

                        projectName = GetColumnFirstValue(old, @new, idxProject);

                        // The prefixed column is read only when the plain one gives null, which
                        // here means the plain column is missing from the schema, since every
                        // group has at least one row in one of its tables.
                        var dwgName = GetColumnFirstValue(old, @new, idxName) ?? GetColumnFirstValue(old, @new, idxNameOld);
                        var dwgPath = GetColumnFirstValue(old, @new, idxPath) ?? GetColumnFirstValue(old, @new, idxPathOld);
                        var dwgTitle = GetColumnFirstValue(old, @new, idxTitle) ?? GetColumnFirstValue(old, @new, idxTitleOld);

                        vars = CreateGeneralVariables(repConfig);

                        if (projectName != null)
                            vars.SetVariable(Variables.ProjectName, projectName);
                        if (projectFolder != null)
                            vars.SetVariable(Variables.ProjectPath, projectFolder);
                        // Only the file name without extension is kept: a stored value of
                        // C:\Plant\PID\P-101.dwg gives P-101 here, and the path line below gives
                        // C:\Plant\PID.
                        if (dwgName != null)
                            vars.SetVariable(Variables.DrawingName, System.IO.Path.GetFileNameWithoutExtension(dwgName));
                        if (dwgPath != null)
                            vars.SetVariable(Variables.DrawingPath, System.IO.Path.GetDirectoryName(dwgPath));
                        if (dwgTitle != null)
                            vars.SetVariable(Variables.DrawingTitle, dwgTitle);

                        reportList.Add(new ComparisonData(old, @new, vars));
                    }
                    break;
                case OutputType.OneReportPerObject:
                    // Object id plus project name, so each object of each data source becomes its
                    // own old/new pair.
                    primaryKeys = new List<string> { ColumnObjectId, ColumnProjectName };
                    
                    var tblPairsO = SplitTables(dataTables, primaryKeys);

                    idxProject = cols.IndexOf(ColumnProjectName);
                    idxId = cols.IndexOf(ColumnObjectId);
                    foreach (var pair in tblPairsO)
                    {
                        var old = pair[0];
                        var @new = pair[1];

                        projectName = GetColumnFirstValue(old, @new, idxProject);
                        // Every row of the group shares this PnPID, so the first row's value
                        // stands for the whole group.
                        var objId = GetColumnFirstValue(old, @new, idxId);

                        vars = CreateGeneralVariables(repConfig);

                        if (projectName != null)
                            vars.SetVariable(Variables.ProjectName, projectName);
                        if (projectFolder != null)
                            vars.SetVariable(Variables.ProjectPath, projectFolder);
                        if (objId != null)
                            vars.SetVariable(Variables.ObjectPID, objId);

                        reportList.Add(new ComparisonData(old, @new, vars));
                    }
                    break;
            }            

            return reportList;
        }

        /// <summary>
        /// Return the report data based on the report configuration (Support more then one 
        /// report to be create based on the number of projects in the source table).
        /// </summary>
        internal static System.Collections.ObjectModel.Collection<ReportData> GetSingleReportData(ReportConfiguration repConfig, DataTable table, string projectFolder)
        {
            // Mirrors GetReportData for a lone table. SplitTables gets a one-table list, so each
            // group list holds only the group table at index 0. That table is passed as both the
            // old and the new table to GetColumnFirstValue. A null configuration or table gives an
            // empty collection, as does an OutputType the switch does not handle.
            var reportList = new System.Collections.ObjectModel.Collection<ReportData>();

            if (repConfig == null || table == null)
                return reportList;

            var dataTables = new List<DataTable> { table };

            var cols = table.Columns;
            PathVariables vars;
            List<string> primaryKeys;

            int idxProject, idxId;
            string projectName;

            switch (repConfig.OutputType)
            {
                case OutputType.OneReport:
                    vars = CreateGeneralVariables(repConfig);
                    // The whole table becomes one report with only the general variables;
                    // projectFolder is not applied in this mode.
                    reportList.Add(CreateReportData(table, vars, ReportScope.Project, null, null));
                    break;
                case OutputType.OneReportPerProject:
                    primaryKeys = new List<string> { ColumnProjectName };

                    var singlePairs = SplitTables(dataTables, primaryKeys);
                    foreach (var p in singlePairs)
                    {
                        var dt = p[0];
                        projectName = GetColumnFirstValue(dt, dt, ColumnProjectName);

                        vars = CreateGeneralVariables(repConfig);
                        if (projectName != null)
                            vars.SetVariable(Variables.ProjectName, projectName);
                        if (projectFolder != null)
                            vars.SetVariable(Variables.ProjectPath, projectFolder);

                        reportList.Add(CreateReportData(dt, vars, ReportScope.Project, projectName, null));
                    }
                    break;
                case OutputType.OneReportPerDrawing:
                    primaryKeys = new List<string>();
                    if (cols.Contains(ColumnDrawingGuid1))
                        primaryKeys.Add(ColumnDrawingGuid1);
                    if (cols.Contains(ColumnDrawingGuid2))
                        primaryKeys.Add(ColumnDrawingGuid2);

                    // Same rule as for comparison data: without a GUID column there is no
                    // per-drawing split.
                    if (primaryKeys.Count == 0)
                        throw new System.Exception(string.Format(PlantToolsResources.Msg_ColumnNotFound, "DrawingGuid"));

                    primaryKeys.Add(ColumnProjectName);
                    var singlePairsD = SplitTables(dataTables, primaryKeys);

                    idxProject = cols.IndexOf(ColumnProjectName);
                    var idxName = cols.IndexOf(ColumnDrawingName1);
                    var idxNameOld = cols.IndexOf(ColumnDrawingName2);
                    var idxPath = cols.IndexOf(ColumnDrawingPath1);
                    var idxPathOld = cols.IndexOf(ColumnDrawingPath2);
                    var idxTitle = cols.IndexOf(ColumnDrawingTitle1);
                    var idxTitleOld = cols.IndexOf(ColumnDrawingTitle2);

                    foreach (var p in singlePairsD)
                    {
                        var dt = p[0];
                        projectName = GetColumnFirstValue(dt, dt, idxProject);
                        var dwgName = GetColumnFirstValue(dt, dt, idxName) ?? GetColumnFirstValue(dt, dt, idxNameOld);
                        var dwgPath = GetColumnFirstValue(dt, dt, idxPath) ?? GetColumnFirstValue(dt, dt, idxPathOld);
                        var dwgTitle = GetColumnFirstValue(dt, dt, idxTitle) ?? GetColumnFirstValue(dt, dt, idxTitleOld);

                        vars = CreateGeneralVariables(repConfig);
                        if (projectName != null)
                            vars.SetVariable(Variables.ProjectName, projectName);
                        if (projectFolder != null)
                            vars.SetVariable(Variables.ProjectPath, projectFolder);
                        if (dwgName != null)
                            vars.SetVariable(Variables.DrawingName, System.IO.Path.GetFileNameWithoutExtension(dwgName));
                        if (dwgPath != null)
                            vars.SetVariable(Variables.DrawingPath, System.IO.Path.GetDirectoryName(dwgPath));
                        if (dwgTitle != null)
                            vars.SetVariable(Variables.DrawingTitle, dwgTitle);

                        // The owner key passed along is the group's GUID, from the plain column or
                        // else the prefixed one.
                        reportList.Add(CreateReportData(dt, vars, ReportScope.Drawing, projectName, GetColumnFirstValue(dt, dt, ColumnDrawingGuid1) ?? GetColumnFirstValue(dt, dt, ColumnDrawingGuid2)));
                    }
                    break;
                case OutputType.OneReportPerObject:
                    primaryKeys = new List<string> { ColumnObjectId, ColumnProjectName };
                    var singlePairsO = SplitTables(dataTables, primaryKeys);

                    idxProject = cols.IndexOf(ColumnProjectName);
                    idxId = cols.IndexOf(ColumnObjectId);

                    foreach (var p in singlePairsO)
                    {
                        var dt = p[0];
                        projectName = GetColumnFirstValue(dt, dt, idxProject);
                        var objId = GetColumnFirstValue(dt, dt, idxId);

                        vars = CreateGeneralVariables(repConfig);
                        if (projectName != null)
                            vars.SetVariable(Variables.ProjectName, projectName);
                        if (projectFolder != null)
                            vars.SetVariable(Variables.ProjectPath, projectFolder);
                        if (objId != null)
                            vars.SetVariable(Variables.ObjectPID, objId);

                        // The object id doubles as the owner key, and the scope marks the report
                        // as per object.
                        reportList.Add(CreateReportData(dt, vars, ReportScope.Object, projectName, objId));
                    }
                    break;
            }

            return reportList;
        }

        /// <summary>
        /// Splits in Tables a list of tables based on the list of columns given.
        /// The return data is the list of list of tables (by one table there will be created as many as 
        /// tables as unique combinations of the columns existst).
        /// </summary>
        /// <param name="sourceTables"></param>
        /// <param name="groupByColumnNames"></param>
        /// <returns></returns>
        public static List<List<DataTable>> SplitTables(List<DataTable> sourceTables, List<string> groupByColumnNames)
        {
            // Null or empty input in either list gives null rather than an empty list, so callers
            // must pass at least one table and one key column.
            if (sourceTables == null || sourceTables.Count == 0 || groupByColumnNames == null || groupByColumnNames.Count == 0)
            {
                return null;
            }

            // Create a temporary DataTable to store unique key combinations
            DataTable sourceTable = sourceTables[0];
            var numTables = sourceTables.Count;

            DataTable uniqueKeys = new DataTable("UniqueKeys");
            foreach (var groupByColumnName in groupByColumnNames)
            {
                // Key column types come from the first table; if a key column is missing there,
                // the indexer returns null and reading DataType throws.
                uniqueKeys.Columns.Add(groupByColumnName, sourceTable.Columns[groupByColumnName].DataType);
            }

            // Read all distinct pairs Project/Id
            foreach(var table in sourceTables)
            {
                // Each row is checked against the keys found so far by a linear search, so cost
                // grows with rows times distinct keys. Keys keep the order in which they are first
                // met, and all rows of one table are scanned before the next. Example: old
                // projects A, A, B and new projects B, C give keys A, B, C and three groups. A has
                // two old rows and an empty new table, B has one row in each, and C has an empty
                // old table and one new row.
                foreach (DataRow row in table.Rows)
                {
                    bool exists = false;
                    foreach (DataRow uniqueRow in uniqueKeys.Rows)
                    {
                        bool allMatch = true;
                        foreach (var groupByColumnName in groupByColumnNames)
                        {
                            // object.Equals compares the boxed cell values, so two DBNull cells
                            // count as equal and empty keys form one group.
                            if (!object.Equals(row[groupByColumnName], uniqueRow[groupByColumnName]))
                            {
                                allMatch = false;
                                break;
                            }
                        }
                        if (allMatch)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        DataRow newRow = uniqueKeys.Rows.Add();
                        foreach (var groupByColumnName in groupByColumnNames)
                        {
                            newRow[groupByColumnName] = row[groupByColumnName];
                        }
                    }
                }
            }

            // Create the list that will store list of tables.
            var tableList = new List<List<DataTable>> { };

            // Create individual tables for each unique key combination
            foreach (DataRow uniqueRow in uniqueKeys.Rows)
            {
                var tables = new List<DataTable>();
                // One result table per source table, in source order, so index 0 is the first
                // source and index 1 the second.
                for (int i=0; i < numTables; i++)
                {
                    // Clone the table structure from the first
                    tables.Add(sourceTables[0].Clone());

                    // Filter rows matching the current unique key combination
                    foreach (DataRow row in sourceTables[i].Rows)
                    {
                        bool match = true;
                        foreach (var groupByColumnName in groupByColumnNames)
                        {
                            if (!object.Equals(row[groupByColumnName], uniqueRow[groupByColumnName]))
                            {
                                match = false;
                                break;
                            }
                        }
                        if (match)
                        {
                            // Rows are copied as value arrays into a clone of the first table's
                            // schema, so every source table must have the same column layout; a
                            // group absent from a table leaves that table empty.
                            tables[i].Rows.Add(row.ItemArray);
                        }
                    }
                }
                // Add tables to the list
                tableList.Add(tables);
            }

            // Holds one inner list per distinct key combination, in the order those keys were
            // first met.
            return tableList;
        }

        /// <summary>
        /// Return the first value found on the first row of a given column (Enables retrieve
        /// from the Old and New Plant Data).
        /// </summary>
        /// <param name="oldTable"></param>
        /// <param name="newTable"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private static string GetColumnFirstValue(DataTable oldTable, DataTable newTable, string columnName)
        {
            // The index is resolved on the old table's columns and then used for both tables,
            // which relies on both sharing a schema, as the split tables do.
            var columnIdx = oldTable.Columns.IndexOf(columnName);
            return GetColumnFirstValue(oldTable, newTable, columnIdx);
        }

        /// <summary>
        /// overload for the above method called repeatedly (number of rows) get the index
        /// of the column outside the loop and call the second method directly
        /// </summary>
        /// <param name="oldTable"></param>
        /// <param name="newTable"></param>
        /// <param name="columnIdx"></param>
        /// <returns></returns>
        private static string GetColumnFirstValue(DataTable oldTable, DataTable newTable, int columnIdx)
        {
            // A missing column (IndexOf gives -1) yields null, which lets callers chain a fallback
            // column with ??.
            if (columnIdx < 0)
                return null;

            object projectName = null;

            // The old table's first row wins; the new table is read only when the old one has no
            // rows, so a value changed between revisions is reported as it was in the old data.
            if (oldTable.Rows.Count > 0)
                projectName = oldTable.Rows[0][columnIdx];
            else if (newTable.Rows.Count > 0)
                projectName = newTable.Rows[0][columnIdx];


            // Empty cells hold DBNull rather than null, so this catches only the case of no rows
            // in either table; a DBNull cell is returned as its ToString text.
            if (projectName == null)
                return null;

            return projectName.ToString();
        }

        /// <summary>
        /// Create the main part of the variables used for the background info.
        /// This is for all types of the comparison info.
        /// </summary>
        /// <param name="reportConfig"></param>
        /// <returns></returns>
        private static PathVariables CreateGeneralVariables(ReportConfiguration reportConfig)
        {
            // Called once per report, so each report gets its own variable set.
            var vars = new PathVariables();
            vars.SetVariable(Variables.ReportConfigurationName, reportConfig.Name);
            // The project number comes from ReportDataGenerator, not from the configuration or the
            // tables.
            vars.SetVariable(Variables.ProjectNumber, ReportDataGenerator.GetCurrentProjectNumber());

            // A missing revision still sets both of its variables, explicitly to null, so every
            // report carries the same set of revision variables.
            if (reportConfig.Revision1 != null)
            {
                vars.SetVariable(Variables.RevisionNumber1, reportConfig.Revision1.Number);
                vars.SetVariable(Variables.RevisionType1, reportConfig.Revision1.RevisionType.Name());
            }
            else
            {
                vars.SetVariable(Variables.RevisionNumber1, null);
                vars.SetVariable(Variables.RevisionType1, null);
            }

            if (reportConfig.Revision2 != null)
            {
                vars.SetVariable(Variables.RevisionNumber2, reportConfig.Revision2.Number);
                vars.SetVariable(Variables.RevisionType2, reportConfig.Revision2.RevisionType.Name());
            }              
            else
            {
                vars.SetVariable(Variables.RevisionNumber2, null);
                vars.SetVariable(Variables.RevisionType2, null);
            }

            return vars;
        }

        /// <summary>
        /// Aggregation level of the report data.
        /// </summary>
        private enum ReportScope
        {
            /// <summary>
            /// Passed to CreateReportData to mark whether a report covers a project, a drawing or
            /// an object; OneReport output is also marked Project.
            /// </summary>
            Project = 0,
            Drawing = 1,
            Object = 2
        }
    }
}
