/*
 * Builds SQL text and DataTable filter expressions for reading part class names, port values,
 * nominal sizes and end types from an external data source, and reacts to drawing, command and
 * database events for the spec-driven link. The query builders all follow one pattern: an optional
 * early return of null when the input is empty, then a condition that is "is null", a quoted and
 * escaped text match (exact or prefix "like"), or a bare invariant-culture number. The nominal
 * builders join a base size and the alternative size from GetAlternativeND with "or". The event
 * handlers first drop out when disposed, undoing, busy or suspended, then record row ids,
 * documents or modified line properties in shared collections. Work is posted through InvokeHelper
 * only when no command is running, and the command end, fail and cancel handlers clear the new
 * line segment set and call HandleCachedEvents.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.AcPlant.Extensions;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSpecDrivenCommon;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.Styles;
using PlantToolsCommonStrings = FenroNor.PlantToolResources.Resources.PlantToolsResources;
using Autodesk.AutoCAD.EditorInput;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Appender;
using Autodesk.AutoCAD.ApplicationServices;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
	internal partial class SpecDrivenClassLink : ISpecLink
	{
        /// <summary>
        /// Reads the class name of one part row from PnPBase; returns null unless the query gives
        /// exactly one row with a non-null first cell.
        /// </summary>
        private string GetPartClassName(ExternalDataSource extDs, int partRowId)
        {
            // partRowId is an int, so putting it straight into the text cannot add quotes or other
            // SQL.
            string partQuery = $"select PnPClassName from PnPBase where PnPID={partRowId}";

            // Names the table and columns the query reads, and is passed to GetDataTable along
            // with the SQL text.
            var requestedTables = new Dictionary<string, List<string>>
            {
                ["PnPBase"] = new List<string>
                {
                    "PnPID",
                    "PnPClassName"
                }
            };

            // The using declaration disposes the table when the method returns, after the value
            // has been read.
            using var dataTable = GetDataTable(extDs, partQuery, requestedTables);
            // The property pattern is false for a null table and for zero or several rows, so an
            // ambiguous match falls through to null.
            if (dataTable is { Rows.Count: 1 })
            {
                // Column 0 holds PnPClassName, the only column the select asks for.
                var p = dataTable.Rows[0][0];
                if (p != null)
                    return p.ToString();
            }

            return null;
        }

        /// <summary>
        /// Builds a select that reads the mapped columns of one named port of one part by joining
        /// Port to PartPort; returns null when the port has no mapped columns, so callers must
        /// check for null before running it.
        /// </summary>
        private static string GeneratePortQuery(ExternalDataSource extDs, PortColumnInfo pci, int partRowId)
        {
            string resQuery = null;

            // With zero mapped columns there would be nothing to select, so the method returns
            // null.
            if (pci.MappedColumns.Count > 0)
            {
                var sbPortColumns = new StringBuilder();
                // Tracks the first column so that commas go only between columns and never before
                // the first one.
                bool first = true;

                // Every table and column name goes through DecorateDbEntityName, so the same text
                // works with whatever name quoting the data source uses.
                string dbPortName = extDs.DecorateDbEntityName("Port");
                string dbPartPortName = extDs.DecorateDbEntityName("PartPort");
                string dbPartName = extDs.DecorateDbEntityName("Part");
                string dbPortId = extDs.DecorateDbEntityName("Port");
                string dbNameName = extDs.DecorateDbEntityName("Name");

                foreach (LinkedPortColumnInfo item in pci.MappedColumns)
                {
                    if (!first)
                        sbPortColumns.Append(',');
                    first = false;

                    // Column names from the mapping are decorated too, so a mapped name that is a
                    // keyword or holds spaces is still read as a column.
                    string dbExternalColumn = extDs.DecorateDbEntityName(item.ExternalColumn);
                    sbPortColumns.AppendFormat("{0}.{1}", dbPortName, dbExternalColumn);

                    // A nominal diameter means nothing without its unit, so NominalUnit is always
                    // selected right after it; e.g. mapped NominalDiameter and EndType give three
                    // columns: Port.NominalDiameter, Port.NominalUnit, Port.EndType.
                    if (item.ExternalColumn.Equals("NominalDiameter"))
                    {
                        sbPortColumns.Append(',');
                        string dbNominalUnitName = extDs.DecorateDbEntityName("NominalUnit");
                        sbPortColumns.AppendFormat("{0}.{1}", dbPortName, dbNominalUnitName);
                    }
                }

                // The part id is an int and goes into the text unquoted.
                string conditionClause1 = $"{dbPartPortName}.{dbPartName} = {partRowId}";
                // Single quotes in the port name are doubled, so a name like A'1 becomes 'A''1'
                // and stays one SQL string literal.
                string conditionClause2 = $"{dbPartPortName}.{dbNameName} = '{pci.PortName?.Replace("'", "''")}'";
                // This clause joins the two tables in the where clause, because the from list
                // names them with commas and no join syntax.
                string conditionClause3 = $"{dbPartPortName}.{dbPortId} = {dbPortName}.PnPID";
                string whereClause = $"{conditionClause1} and {conditionClause2} and {conditionClause3}";

                // Example result: select Port.X from Port, PartPort where PartPort.Part = 42 and
                // PartPort.Name = 'S1' and ..., with names in whatever form the data source
                // decorates them.
                resQuery = $"select {sbPortColumns.ToString()} from {dbPortName}, {dbPartPortName} where {whereClause}";
            }

            return resQuery;
        }

        /// <summary>
        /// Builds a SQL condition that matches a nominal size given either in its base unit or in
        /// the alternative unit from GetAlternativeND, always against the EngineeringItems
        /// NominalDiameter and NominalUnit columns.
        /// </summary>
        private static string GenerateNominalConditionStatement(ExternalDataSource extDataSource, string tableName, double baseNominalValue, string baseNominalUnit, bool exactMatch, bool returnNullIfValueEmpty)
        {
            string resCondition = null;

            // early exit
            if (returnNullIfValueEmpty)
            {
                // When returnNullIfValueEmpty is set, a size of zero or less or a blank unit gives
                // null, so the caller can leave the size out of its where clause.
                if (baseNominalValue <= 0 || string.IsNullOrWhiteSpace(baseNominalUnit.ToString()))
                    return resCondition;
            }

            // The alternative size is worked out from the base one, so both halves of the
            // condition describe the same physical size.
            var nd = new NominalDiameter(baseNominalUnit, baseNominalValue);
            var ndAlt = nd.GetAlternativeND(null);
            double value = ndAlt.Value;
            string units = ndAlt.Units;

            // The diameter follows exactMatch, but since it is a double the helper writes it as
            // =value either way.
            string baseNominalValueCondition = GenerateConditionStatement(extDataSource, "EngineeringItems", "NominalDiameter", typeof(double), baseNominalValue, exactMatch, returnNullIfValueEmpty);
            // Units are always matched exactly, so a short unit text cannot prefix-match a longer
            // one.
            string baseNominalUnitCondition = GenerateConditionStatement(extDataSource, "EngineeringItems", "NominalUnit", typeof(string), baseNominalUnit, true, returnNullIfValueEmpty);
            string altNominalValueCondition = GenerateConditionStatement(extDataSource, "EngineeringItems", "NominalDiameter", typeof(double), value, exactMatch, returnNullIfValueEmpty);
            string altNominalUnitCondition = GenerateConditionStatement(extDataSource, "EngineeringItems", "NominalUnit", typeof(string), units, true, returnNullIfValueEmpty);

            // Result shape: ((NominalDiameter=2 and NominalUnit='x') or (NominalDiameter=v and
            // NominalUnit='y')), where v and y are the alternative size and unit.
            resCondition = $"(({baseNominalValueCondition} and {baseNominalUnitCondition}) or ({altNominalValueCondition} and {altNominalUnitCondition}))";

            return resCondition;
        }

        /// <summary>
        /// Builds the same base-or-alternative nominal condition as a DataTable filter, using port
        /// column names built from portName; all four columns must exist in dataTable, since their
        /// DataType is read from it.
        /// </summary>
        private static string GeneratePortNominalConditionStatement(DataTable dataTable, string portName, double baseNominalValue, string baseNominalUnit, bool exactMatch, bool returnNullIfValueEmpty)
        {
            string resCondition = null;

            // early exit
            if (returnNullIfValueEmpty)
            {
                // Same early return as the SQL version: a size of zero or less or a blank unit
                // gives null when returnNullIfValueEmpty is set.
                if (baseNominalValue <= 0 || string.IsNullOrWhiteSpace(baseNominalUnit.ToString()))
                    return resCondition;
            }

            var nd = new NominalDiameter(baseNominalUnit, baseNominalValue);
            var ndAlt = nd.GetAlternativeND(null);
            double value = ndAlt.Value;
            string units = ndAlt.Units;

            // AssemblePortColumnName turns the port name and property into the column name used in
            // the table, so the filter fits the columns the port query produced.
            string columnNameBaseNominalValue = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalDiameter", false);
            // The column type decides quoting: a string column gets quotes and possibly like, a
            // numeric column gets a bare invariant number.
            Type columnTypeBaseNominalValue = dataTable.Columns[columnNameBaseNominalValue].DataType;
            string baseNominalValueCondition = GenerateConditionStatement(columnNameBaseNominalValue, columnTypeBaseNominalValue, baseNominalValue, exactMatch, returnNullIfValueEmpty);

            string columnNameBaseNominalUnit = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalUnit", false);
            Type columnTypeBaseNominalUnit = dataTable.Columns[columnNameBaseNominalUnit].DataType;
            // Here the unit condition follows exactMatch; the SQL version above always matches
            // units exactly.
            string baseNominalUnitCondition = GenerateConditionStatement(columnNameBaseNominalUnit, columnTypeBaseNominalUnit, baseNominalUnit, exactMatch, returnNullIfValueEmpty);

            // Base and alternative values are checked against the same diameter and unit columns;
            // only the compared values differ.
            string columnNameAltNominalValue = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalDiameter", false);
            Type columnTypeAltNominalValue = dataTable.Columns[columnNameAltNominalValue].DataType;
            string altNominalValueCondition = GenerateConditionStatement(columnNameAltNominalValue, columnTypeAltNominalValue, value, exactMatch, returnNullIfValueEmpty);

            string columnNameAltNominalUnit = SpecDrivenLinkConfiguration.AssemblePortColumnName(portName, "NominalUnit", false);
            Type columnTypeAltNominalUnit = dataTable.Columns[columnNameAltNominalUnit].DataType;
            string altNominalUnitCondition = GenerateConditionStatement(columnNameAltNominalUnit, columnTypeAltNominalUnit, units, exactMatch, returnNullIfValueEmpty);

            // Combined the same way as the SQL version, so a row in either unit system passes the
            // filter.
            resCondition = $"(({baseNominalValueCondition} and {baseNominalUnitCondition}) or ({altNominalValueCondition} and {altNominalUnitCondition}))";

            return resCondition;
        }

        /// <summary>
        /// Builds a condition on an end type column, widened to an "or" over extra end types when a
        /// flange list is given; tableName, extDataSource and columnType do not change the output.
        /// </summary>
        private static string GeneratePortEndTypeConditionStatement(ExternalDataSource extDataSource, string tableName, string columnName, Type columnType, object value, bool exactMatch, bool returnNullIfValueEmpty, List<string> endTypesForFlanges = null)
        {
            string resCondition = null;

            // early exit
            if (returnNullIfValueEmpty)
            {
                // A null or blank end type gives null when returnNullIfValueEmpty is set, so the
                // caller can drop the condition.
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                    return resCondition;
            }

            var sb = new StringBuilder();
            
            // DBNull passes the blank check above (its text is empty only when
            // returnNullIfValueEmpty is off), and both null forms become an "is null" test.
            if (value == null || value == DBNull.Value)
                sb.Append($"{columnName} is null");
            else
            {
                bool multipleEndTypesForFlanges = false;
                // The requested end type always comes first, so it is the first term in the "or"
                // list.
                var possibleEndTypes = new List<string> { value.ToString() };
                if (endTypesForFlanges != null && endTypesForFlanges.Count > 0)
                {
                    foreach (var endType in endTypesForFlanges)
                    {
                        // Duplicates are skipped, so a flange list that only repeats the requested
                        // value leaves a single plain term with no brackets.
                        if (!possibleEndTypes.Contains(endType))
                        {
                            possibleEndTypes.Add(endType);
                            // Brackets are needed only when at least one extra end type was added,
                            // so that the "or" list stays grouped when the caller joins it with
                            // "and".
                            multipleEndTypesForFlanges = true;
                        }
                    }
                }

                if (multipleEndTypesForFlanges)
                    sb.Append("(");

                bool isFirstEndType = true;
                // Example: value FL with flange list FL, LUG and exact match gives (EndType='FL'
                // or EndType='LUG').
                foreach (var endType in possibleEndTypes)
                {
                    if (!isFirstEndType)
                        sb.Append(" or ");

                    // Quotes are doubled so that each end type stays one string literal.
                    string escapedEndType = endType?.Replace("'", "''");
                    // A non-exact match is a prefix match: FL becomes like 'FL%'.
                    if (exactMatch)
                        sb.Append($"{columnName}='{escapedEndType}'");
                    else
                        sb.Append($"{columnName} like '{escapedEndType}%'");

                    isFirstEndType = false;
                }

                if (multipleEndTypesForFlanges)
                    sb.Append(")");
            }

            resCondition = sb.ToString();

            return resCondition;
        }

        /// <summary>
        /// Builds a single-column SQL condition; tableName and extDataSource do not change the
        /// output, and the column name is written as given, without decoration.
        /// </summary>
        private static string GenerateConditionStatement(ExternalDataSource extDataSource, string tableName, string columnName, Type columnType, object value, bool exactMatch, bool returnNullIfValueEmpty)
        {
            string resCondition = null;

            // early exit
            if (returnNullIfValueEmpty)
            {
                // The blank check is on value.ToString(), so for numbers only null counts as
                // empty; a numeric 0 still gives =0.
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                    return resCondition;
            }

            var sb = new StringBuilder();
            sb.Append(columnName);
            // DBNull.Value is compared by reference, which works because DBNull has a single
            // instance.
            if (value == null || value == DBNull.Value)
                sb.Append(" is null");
            else if (columnType == typeof(string) || columnType == typeof(Guid))
            {
                // Guid values are quoted as strings; every other non-string type is written bare
                // with invariant-culture formatting.
                string escapedValue = value.ToString().Replace("'", "''");
                // Example: exact gives NominalUnit='in', otherwise NominalUnit like 'in%'; the
                // quote doubling keeps a value with an apostrophe inside the literal.
                if (exactMatch)
                    sb.Append(string.Format("='{0}'", escapedValue));
                else
                    sb.Append(string.Format(" like '{0}%'", escapedValue));
            }
            else
            {
                // The invariant culture writes 2.5 as 2.5 and not 2,5, which would break the SQL
                // on a comma-decimal system.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "={0}", value));
            }

            resCondition = sb.ToString();

            return resCondition;
        }

        /// <summary>
        /// DataTable filter twin of the overload above, taking only the column name and type; it
        /// produces the same text for the same inputs.
        /// </summary>
        private static string GenerateConditionStatement(string columnName, Type columnType, object value, bool exactMatch, bool returnNullIfValueEmpty)
        {
            // early exit
            if (returnNullIfValueEmpty)
            {
                // This overload returns null directly, so callers joining conditions must allow
                // for a missing part.
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                    return null;
            }

            var sb = new StringBuilder();
            sb.Append(columnName);
            if (value == null || value == DBNull.Value)
                sb.Append(" is null");
            else if (columnType == typeof(string) || columnType == typeof(Guid))
            {
                string escapedValue = value.ToString().Replace("'", "''");
                if (exactMatch)
                    sb.Append(string.Format("='{0}'", escapedValue));
                else
                    sb.Append(string.Format(" like '{0}%'", escapedValue));
            }
            else
            {
                // Numbers use invariant formatting, which is the form DataTable filter expressions
                // expect for decimal literals.
                sb.Append(string.Format(CultureInfo.InvariantCulture, "={0}", value));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Removes from dt every row whose PnPID also appears in the data source BlindFlange table;
        /// dt is changed in place and any failure leaves it as it was before the failing step.
        /// </summary>
        private static void ExcludeBlindFlanges(ExternalDataSource extDs, DataTable dt)
        {
            try
            {
                // Only PnPID is fetched, since the ids are all that is needed for the match.
                var colCollection = new StringCollection { "PnPID" };
                DataTable blindFlangeColumns = extDs.GetDataTable("BlindFlange", colCollection);
                // No blind flange rows means nothing to remove, and dt is left as is.
                if (blindFlangeColumns != null && blindFlangeColumns.Rows.Count > 0)
                {
                    var blindFlangePnPIDs = new List<long>();
                    foreach (DataRow row in blindFlangeColumns.Rows)
                    {
                        // Unreadable ids come back as -1 and are still added to the list.
                        var pnPID = GetPnPID(row);
                        blindFlangePnPIDs.Add(pnPID);
                    }

                    // Rows are gathered first and removed afterwards, because removing from
                    // dt.Rows while looping over it would break the foreach enumerator.
                    List<DataRow> rowsToDelete = new List<DataRow>();
                    foreach (DataRow row in dt.Rows)
                    {
                        var pnPID = GetPnPID(row);
                        // List.Contains is a linear scan, so the cost grows with the product of
                        // the two row counts.
                        if (blindFlangePnPIDs.Contains(pnPID))
                            rowsToDelete.Add(row);
                    }

                    foreach (var row in rowsToDelete)
                    {
                        dt.Rows.Remove(row);
                    }
                }
            }
            catch (Exception)
            {
                // in case blind flange table is missing or something like that skip it silently
            }
        }

        /// <summary>
        /// Reads PnPID as a long through its text form, so int, long or numeric string cells all
        /// work; anything else gives -1.
        /// </summary>
        private static long GetPnPID(DataRow row)
        {
            var value = row["PnPID"];
            if (value != null && long.TryParse(value.ToString(), out long res))
                return res;

            return -1;
        }

        /// <summary>
        /// Returns the position, in the DataView's current sort order, of the first table row that
        /// matches filter, or -1 for a blank filter, no match, or a match not visible in the view.
        /// </summary>
        private static int GetFirstFilteredRow(DataView dv, string filter)
        {
            if (!string.IsNullOrWhiteSpace(filter))
            {
                // The filter runs on the underlying table, not the view, so the row-filter of the
                // view does not restrict the match.
                var dfrs = dv.Table.Select(filter);
                int idx = 0;
                // idx counts view rows, so the result is usable as a view or grid index and not as
                // a table row index.
                if (dfrs.Length > 0)
                {
                    var dfr = dfrs[0];

                    foreach (DataRowView rowView in dv)
                    {
                        // Rows are compared by reference, which finds the exact DataRow returned
                        // by Select.
                        if (rowView.Row == dfr)
                            return idx;
                        idx++;
                    }
                }
            }

            return -1;
        }

        private static void TracePipeObject(ConnectionManager cm, DataLinksManager p3dDlm, Transaction tr, ObjectId objId, ObjectId skipConnectionWithObjId)
        {
        }

        private static void TraceConnection(DataLinksManager dlm, Connection connection)
        {
        }

        /// <summary>
        /// Hooks the four command events of each new document that belongs to the P&amp;ID project
        /// part, once per document, and marks it to be handled when it is first activated.
        /// </summary>
        private void OnDocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;

                // The list is created on first use, so it is null until the first document
                // arrives.
                if (_docsWithConnectedEventsList == null)
                    _docsWithConnectedEventsList = new List<Document>();

                // The membership check stops a second set of handlers being added if the same
                // document is reported again.
                if (!_docsWithConnectedEventsList.Contains(e.Document))
                {
                    if (ProjectManager.DoesDocumentBelongToPnIdProjectPart(e.Document))
                    {
                        e.Document.CommandCancelled += OnDocument_CommandCancelled;
                        e.Document.CommandFailed += OnDocument_CommandFailed;
                        e.Document.CommandEnded += OnDocument_CommandEnded;
                        e.Document.CommandWillStart += OnDocument_CommandWillStart;

                        // Recording the document lets OnDocumentManager_DocumentToBeDestroyed know
                        // which documents need their handlers removed.
                        _docsWithConnectedEventsList.Add(e.Document);
                    }
                }

                // Documents opened by the attribute flow itself are not queued, so its own open
                // and activate steps do not start the opened-and-activated handling.
                if (!_openActivateDwgForAttributeFlow)
                {
                    if (ProjectManager.DoesDocumentBelongToPnIdProjectPart(e.Document))
                    {
                        _createdAndNotActivatedDocuments.Add(e.Document);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentCreated] - caught ex", ex);
            }
        }

        /// <summary>
        /// Before a command runs, starts AutopipeGroup on the first QSAVE, and, when enabled in the
        /// settings, collects segment breakers from the pickfirst set just before an ERASE removes
        /// them.
        /// </summary>
        private void OnDocument_CommandWillStart(object sender, CommandEventArgs e)
        {
            if (IsDisposed)
                return;

            // Commands started while the link is busy with its own work are ignored, which keeps
            // its own commands from triggering these steps again.
            if (IsBusy)
                return;

            try
            {
                var doc = (Document)sender;

                // _isQsaveInProgress makes AutopipeGroup run once per save; it is cleared when
                // QSAVE ends, fails or is cancelled.
                if (e.GlobalCommandName.Contains("QSAVE") && !_isQsaveInProgress)
                {
                    _isQsaveInProgress = true;
                    AutopipeGroup(doc, true);
                }
                else if (LinkConfig.AttributeFlowSettings.TriggerAttributeFlowWhenDeletingSegmentBreakers)
                {
                    // The check is case-insensitive and by substring, so any global command name
                    // containing ERASE takes this path.
                    if (e.GlobalCommandName.Contains("ERASE", StringComparison.OrdinalIgnoreCase))
                    {
                        // SelectImplied returns the pickfirst set, i.e. the objects selected
                        // before the command started, which are the ones about to be erased.
                        var ssetObj = doc.Editor.SelectImplied();
                        if (ssetObj != null)
                        {
                            var selectionSet = ssetObj.Value;
                            if (selectionSet != null)
                            {
                                using (Transaction tr = doc.TransactionManager.StartTransaction())
                                {
                                    var assetsFromSelSet = new List<Asset>();
                                    foreach (var id in selectionSet.GetObjectIds())
                                    {
                                        var obj = tr.GetObject(id, OpenMode.ForRead) as Asset;
                                        if (obj != null)
                                        {
                                            var assetStyle = tr.GetObject(obj.StyleId, OpenMode.ForRead) as AssetStyle;
                                            if (assetStyle != null)
                                            {
                                                // Only assets whose style join type is
                                                // SegmentBreaker are collected; other assets and
                                                // non-asset objects are skipped.
                                                if (assetStyle.JoinType == Autodesk.ProcessPower.Styles.JoinType.SegmentBreaker)
                                                    assetsFromSelSet.Add(obj);
                                            }
                                        }
                                    }

                                    if (assetsFromSelSet.Count > 0)
                                    {
                                        // This runs while the breakers still exist, because the
                                        // erase has not started yet.
                                        ProcessSegmentBreakersAboutToBeErased(doc, assetsFromSelSet);
                                    }

                                    // The transaction only read objects; it is committed so that
                                    // it ends normally.
                                    tr.Commit();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocument_CommandWillStart] - ex", ex);
            }
        }

        /// <summary>
        /// On first activation of a queued document, removes it from the queue and runs
        /// HandleDocumentOpenedAndActivated once; later activations do nothing.
        /// </summary>
        private void OnDocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            if (IsDisposed)
                return;

            try
            {
                // While the attribute flow opens and activates drawings itself, the queue is
                // neither read nor changed.
                if (_openActivateDwgForAttributeFlow)
                    return;

                if (_createdAndNotActivatedDocuments.Contains(e.Document))
                {
                    _createdAndNotActivatedDocuments.Remove(e.Document);

                    HandleDocumentOpenedAndActivated(e.Document);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentActivated] - caught ex", ex);
            }
        }

        /// <summary>
        /// Removes the four command handlers from a closing document that had them added and drops
        /// it from the tracking list.
        /// </summary>
        private void OnDocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                if (_docsWithConnectedEventsList != null && _docsWithConnectedEventsList.Contains(e.Document))
                {
                    // The inner try makes sure the document is still removed from the list even if
                    // taking off a handler throws.
                    try
                    {
                        e.Document.CommandCancelled -= OnDocument_CommandCancelled;
                        e.Document.CommandFailed -= OnDocument_CommandFailed;
                        e.Document.CommandEnded -= OnDocument_CommandEnded;
                        e.Document.CommandWillStart -= OnDocument_CommandWillStart;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[OnDocumentManager_DocumentToBeDestroyed] - ex while disconnecting events", ex);
                    }


                    _docsWithConnectedEventsList.Remove(e.Document);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentToBeDestroyed] - caught ex", ex);
            }
        }

        /// <summary>
        /// The QSAVE check comes before the disposed check, so the save flag is cleared even after
        /// the link is disposed and the next save can start AutopipeGroup again.
        /// </summary>
        private void OnDocument_CommandEnded(object sender, CommandEventArgs e)
        {
            if (e.GlobalCommandName.Contains("QSAVE"))
            {
                _isQsaveInProgress = false;
                return;
            }

            if (IsDisposed)
                return;

            try
            {
                // New line segment ids only hold for one command, so they are cleared before
                // HandleCachedEvents processes the events gathered during that command.
                _newPlsObjects.Clear();
                HandleCachedEvents();
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocument_CommandEnded]", ex);
            }
        }

        /// <summary>
        /// Same steps as command end: a failed QSAVE clears the save flag, any other command clears
        /// the new line segments and processes cached events.
        /// </summary>
        private void OnDocument_CommandFailed(object sender, CommandEventArgs e)
        {
            if (e.GlobalCommandName.Contains("QSAVE"))
            {
                _isQsaveInProgress = false;
                return;
            }

            if (IsDisposed)
                return;

            try
            {
                _newPlsObjects.Clear();
                HandleCachedEvents();
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocument_CommandFailed]", ex);
            }
        }

        /// <summary>
        /// Same steps as command end, so a cancelled command also clears the save flag or processes
        /// the cached events.
        /// </summary>
        private void OnDocument_CommandCancelled(object sender, CommandEventArgs e)
        {
            if (e.GlobalCommandName.Contains("QSAVE"))
            {
                _isQsaveInProgress = false;
                return;
            }

            if (IsDisposed)
                return;

            try
            {
                _newPlsObjects.Clear();
                HandleCachedEvents();
            }
            catch (Exception ex)
            {
                Log.Error("[OnDocument_CommandCancelled]", ex);
            }
        }

        /// <summary>
        /// Stops the link when its class table is dropped or one of its used columns is removed,
        /// reporting the class in the editor and in _status.
        /// </summary>
        private void OnPnPDb_SchemaChanged(object sender, PnPSchemaChangedEventArgs e)
        {
            // Both checks are independent ifs, so a single event that matched both would report
            // and clean up twice.
            if (e.DatabaseAction == PnPDatabaseAction.DatabaseTableDropped && e.Table == _pnpTable)
            {
                string msg = string.Format(PlantToolsCommonStrings.ClassMissing, GetClassDisplayName(_pnpTable));
                EditorHelper.WriteMessage(_specDrivenLinkConfig.Name, msg);
                _status.Error = new PSDException(msg, false);

                CleanUp();
            }

            // Only removal of a column in UsedClassColumns counts; other column removals on the
            // same table are ignored.
            if (e.TableAction == PnPTableAction.RemoveColumn && e.Table == _pnpTable && e.Column != null && UsedClassColumns.Contains(e.Column.Name))
            {
                string msg = string.Format(PlantToolsCommonStrings.ClassPropertyMissing, e.Column.Name, GetClassDisplayName(_pnpTable));
                EditorHelper.WriteMessage(_specDrivenLinkConfig.Name, msg);
                _status.Error = new PSDException(msg, false);

                CleanUp();
            }
        }

        /// <summary>
        /// Queues the row id of each new row of the class table, and posts
        /// HandleNewlyAddedObjectsAndNozzles right away only when no command is running.
        /// </summary>
        private void OnTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;

                // Rows brought back by undo are not treated as new objects.
                if (PidDataLinksMng.IsUndoing)
                    return;

                if (IsBusy)
                    return;

                if (e.Row == null)
                    return;
                
                if (_prjMng.IsPSDSuspended())
                    return;

                // The Contains check keeps each row id once, even if the event comes more than
                // once.
                if (!_newInlineAssetsObjects.Contains(e.Row.RowId))
                    _newInlineAssetsObjects.Add(e.Row.RowId);

                // During a command the id just stays in _newInlineAssetsObjects; posting happens
                // only outside a command.
                if (!IsCommandInProgress())
                    InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(HandleNewlyAddedObjectsAndNozzles));
            }
            catch (Exception ex)
            {
                Log.Error("[OnTable_TableNewRow]", ex);
            }
        }

        /// <summary>
        /// Same as OnTable_TableNewRow, but for nozzle rows: ids go into _nozzleObjects and the
        /// same handler is posted.
        /// </summary>
        private void OnNozzlesPnPTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;

                if (PidDataLinksMng.IsUndoing)
                    return;

                if (IsBusy)
                    return;

                if (e.Row == null)
                    return;

                if (_prjMng.IsPSDSuspended())
                    return;

                if (!_nozzleObjects.Contains(e.Row.RowId))
                    _nozzleObjects.Add(e.Row.RowId);

                if (!IsCommandInProgress())
                    InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(HandleNewlyAddedObjectsAndNozzles));
            }
            catch (Exception ex)
            {
                Log.Error("[OnNozzlesPnPTable_TableNewRow]", ex);
            }
        }

        /// <summary>
        /// Caches a changed line segment property for attribute flow, keyed by row, and posts
        /// HandleModifiedLines right away only when no command is running.
        /// </summary>
        private void OnPlsTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;

                if (PidDataLinksMng.IsUndoing)
                    return;

                //return if attribute flow is disabled
                if (!_specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowEnabled)
                    return;

                if (IsBusy)
                    return;

                if (_prjMng.IsPSDSuspended())
                    return;

                // Rows added during the current command are skipped, so the values written while a
                // new line segment is created do not start attribute flow.
                if (_newPlsObjects.Contains(e.Row.RowId))
                    return;

                if (_specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowProperties == null)
                    return;

                bool shouldProcess = false;
                // Only properties listed in the attribute flow settings count, compared without
                // case, so PipeSpec and pipespec match.
                foreach (var ap in _specDrivenLinkConfig.AttributeFlowSettings.AttributeFlowProperties)
                {
                    if (e.Column.Name.Equals(ap.PropertyName, StringComparison.OrdinalIgnoreCase))
                    {
                        shouldProcess = true;
                        break;
                    }
                }

                if (!shouldProcess)
                    return;

                Document doc = null;
                // The drawing id comes from the first drawing object linked to the row; -1 means
                // it has none.
                int dwgFileId = PidDataLinksMng.FindAcPpObjectIds(e.Row.RowId).First.Value.DwgId;
                if (dwgFileId == -1)
                    return;

                // Changes on rows whose drawing is not open are ignored, since there is no
                // Document to record.
                if (!PidDataLinksMng.IsDrawingOpened(dwgFileId))
                    return;

                Database db = PidDataLinksMng.GetDrawing(dwgFileId);
                doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.GetDocument(db);

                var currentValue = e.CurrentValue?.ToString();
                
                //Cache the modified line info, so that we can later get its current size, spec, nominal diameter etc with one single query for all modified lines
                var lineSegmentInfo = GetCachedLineSegmentInfo(e.Row.RowId);
                if(lineSegmentInfo == null)
                { 
                    lineSegmentInfo = new LineSegmentInfo()
                    {
                        Doc = doc,
                        LineSegmentRowId = e.Row.RowId,
                     };
                    _modifiedLines.Add(lineSegmentInfo);
                }

                // The current value is stored as text, or null when the new value is null.
                lineSegmentInfo.AddModifiedProperty(e.Column.Name, currentValue);
                
                if (!IsCommandInProgress())  
                    InvokeHelper.Instance.PostMessage(new InvokeHelper.VoidNoArgMethodDelegate(HandleModifiedLines));
            }
            catch (Exception ex)
            {
                Log.Error("[OnPlsTable_ColumnChanged]", ex);
            }
        }

        /// <summary>
        /// Records new line segment rows so that OnPlsTable_ColumnChanged ignores property changes
        /// on them until the command ends, fails or is cancelled and the set is cleared.
        /// </summary>
        private void OnPlsTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return;

                if (PidDataLinksMng.IsUndoing)
                    return;

                if (IsBusy)
                    return;

                if (_prjMng.IsPSDSuspended())
                    return;

                // The set is not cleared here; it is emptied by the command end, fail and cancel
                // handlers.
                if (!_newPlsObjects.Contains(e.Row.RowId))
                    _newPlsObjects.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error("[OnPlsTable_TableNewRow] - caught ex", ex);
            }
        }
    }
}
