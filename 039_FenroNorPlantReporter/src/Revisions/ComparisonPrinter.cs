/*
 * Prints a side-by-side revision report from an old and a new DataTable on a DevExpress
 * XtraReport, tinting each bound control by whether its value was added, deleted, changed or
 * unchanged. Prepare takes the report (or a clone of it), builds one layout table per revision
 * plus a merged comparison table that becomes the report's data source, then hooks print events on
 * every bound control and detail band. While the report renders, each event handler looks up the
 * current band's row in both layout tables by primary key, group index or page index, and sets the
 * control's text and back colour from what it finds. Prepare must run before any printing, because
 * all handlers read the tables, the report and the printed-key set it fills in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using FenroNor.PlantReporterCommon;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Expressions;
using DevExpress.XtraReports.Security;
using DevExpress.XtraReports.UI;
using log4net;

namespace FenroNor.PlantReporter.Revisions
{
    /// <summary>
    /// Holds the tables and state for one comparison run; a single instance serves one prepared
    /// report at a time, since every Prepare call overwrites all the fields below.
    /// </summary>
    public class ComparisonPrinter
    {
        /// <summary>
        /// Key columns, in this order, used to match detail rows between old and new data and to
        /// build the composite key strings; both places that build keys walk this list in the same
        /// order.
        /// </summary>
        private readonly List<string> _primaryKeyColumns;

        /// <summary>
        /// Colours, compare mode and field selection mode used throughout the run.
        /// </summary>
        private readonly FormattingOptions _formatting;

        /// <summary>
        /// Report actually printed, either the caller's instance or a clone made in Prepare.
        /// </summary>
        private XtraReport _report;

        /// <summary>
        /// Built over _report and used to read the current grouping field values while printing.
        /// </summary>
        private LayoutTableCommon _layoutTableCommon;

        private DataTable _oldTable;

        private DataTable _newTable;

        /// <summary>
        /// Per-revision layout tables, searched by primary key pairs, GroupLevel/GroupIndex pairs
        /// or a page key; their columns are addressed by control name.
        /// </summary>
        private DataTable _oldLayoutTable;

        private DataTable _newLayoutTable;

        /// <summary>
        /// Merged table bound as the report's data source, so the report iterates over the union of
        /// old and new rows.
        /// </summary>
        private DataTable _compTable;

        /// <summary>
        /// Composite primary key strings of detail rows whose controls were already filled in with
        /// a same-group comparison; OnDetailBand_BeforePrint cancels any later print of a detail
        /// with one of these keys.
        /// </summary>
        private HashSet<string> _detailBandPrintOncePrimaryKeys;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Stores settings only; nothing is computed until Prepare is called.
        /// </summary>
        public ComparisonPrinter(List<string> primaryKeyColumns, FormattingOptions formatting)
        {
            _primaryKeyColumns = primaryKeyColumns;
            _formatting = formatting;
        }

        /// <summary>
        /// Builds all tables, binds the comparison table and registers print handlers, returning
        /// the report to print. The order matters: the layout tables need _report, _oldTable and
        /// _newTable set first, and handlers are registered last so they never fire against
        /// half-built state.
        /// </summary>
        public XtraReport Prepare(XtraReport report, bool createClone, DataTable oldTable, DataTable newTable)
        {
            try
            {
                // Report scripts are permitted only while preparing and only when the general
                // settings allow SQL scripts; the finally block below always resets this to Deny.
                Manager.SetScriptPermission(
                    Manager.Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports
                        ? new ScriptPermissionManager(ExecutionMode.Unrestricted)
                        : new ScriptPermissionManager(ExecutionMode.Deny));

                // Whether the reports must not be edited, an editable clone should
                // be created at the moment to change the properties and for print.
                if (createClone)
                {
                    // With a clone, property changes and event handlers made below land on the
                    // copy and leave the caller's report untouched.
                    _report = ReportHandler.CloneReport(report);
                }
                else
                {
                    _report = report;
                }

                // Created after _report is chosen so it reads grouping information from the report
                // that will print.
                _layoutTableCommon = new LayoutTableCommon(_report);

                _oldTable = oldTable;

                _newTable = newTable;

                // Generates the both header/groups-layout tables for switch old and new
                // report repeater controls to the corresponding colors.
                _oldLayoutTable = GenerateLayoutTable(true);
                // Both layout tables are generated against the same report layout, so their rows
                // and columns line up control by control.
                _newLayoutTable = GenerateLayoutTable(false);

                // Get the used fields in the report
                HashSet<string> usedFields = null;
                // In any other selection mode usedFields stays null and that null is what
                // GetComparisonTable receives.
                if (_formatting.FieldsSelectionMode == FieldsSelectionModes.FieldsInQuery)
                {
                    usedFields = CollectAllUsedFields();
                }

                // Creates the comparison table with "Added","Deleted",... flag
                _compTable = LayoutTableCommon.GetComparisonTable(_oldTable, _newTable, _primaryKeyColumns,
                    _formatting.CompareMode, usedFields);

                // Reset on every Prepare so detail keys recorded in an earlier run cannot hide
                // rows in this one.
                _detailBandPrintOncePrimaryKeys = new HashSet<string>();

                ReportHandler.SetReportDataSource(_report, _compTable);

                // Register the accessing events to the updating of all report layout controls.
                RegisterReportEvents();

                return _report;
            }
            finally
            {
                // Runs on success and on exceptions alike, so script execution is never left
                // enabled after Prepare returns.
                Manager.SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
        }

        /// <summary>
        /// Always prepares a clone, so previewing leaves the passed report unchanged.
        /// </summary>
        public void Preview(XtraReport report, DataTable oldTable, DataTable newTable)
        {
            PrintTool printTool = new ReportPrintTool(Prepare(report, true, oldTable, newTable));
            printTool.ShowPreviewDialog();
        }

        /// <summary>
        /// Returns every field name a control reads, from plain data bindings and from columns
        /// referenced inside expression bindings. Duplicates can appear; CollectAllUsedFields
        /// removes them with a HashSet.
        /// </summary>
        private static List<string> GetControlUsedFields(XRControl control)
        {
            List<string> fields = new List<string>();

            // Collect fields from databindings
            if (control.DataBindings != null && control.DataBindings.Count > 0)
            {
                foreach (XRBinding binding in control.DataBindings)
                {
                    if (!string.IsNullOrEmpty(binding.DataMember))
                    {
                        fields.Add(binding.DataMember);
                    }
                }
            }

            // Collect fields from expressions (e.g., [ColumnName] or formulas)
            if (control.ExpressionBindings != null && control.ExpressionBindings.Count > 0)
            {
                foreach (ExpressionBinding expBinding in control.ExpressionBindings)
                {
                    if (expBinding == null)
                        continue;

                    try
                    {
                        // An expression such as [Qty] * [Price] parses into a criteria tree whose
                        // column operands yield Qty and Price below.
                        CriteriaOperator criteria = CriteriaOperator.Parse(expBinding.Expression);
                        if (criteria != null)
                        {
                            ICollection columns = ColumnsContainedCollector.CollectColumns(criteria);
                            if (columns != null)
                            {
                                foreach (object column in columns)
                                {
                                    // Only column references are kept; constants, functions and
                                    // other nodes in the collected set are skipped.
                                    OperandProperty operandProp = column as OperandProperty;
                                    if (operandProp != null && !string.IsNullOrEmpty(operandProp.PropertyName))
                                    {
                                        fields.Add(operandProp.PropertyName);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore parse errors for complex expressions
                    }
                }
            }

            return fields;
        }

        /// <summary>
        /// Merges the fields of all bound controls into one set, passed to GetComparisonTable in
        /// FieldsInQuery mode.
        /// </summary>
        private HashSet<string> CollectAllUsedFields()
        {
            HashSet<string> allFields = new HashSet<string>();

            List<XRControl> boundControls = ReportHandler.GetBoundControls(_report);

            foreach (XRControl control in boundControls)
            {
                List<string> controlFields = GetControlUsedFields(control);
                foreach (string field in controlFields)
                {
                    allFields.Add(field);
                }
            }

            return allFields;
        }

        /// <summary>
        /// Generates the layout table for one revision from the same report, picking the old or new
        /// data by the flag.
        /// </summary>
        private DataTable GenerateLayoutTable(bool old)
        {
            DataTable dataTable = old ? _oldTable : _newTable;

            LayoutTableGenerator layoutTableGenerator =
                new LayoutTableGenerator(_report, true, dataTable, _primaryKeyColumns);

            DataTable layoutTable = layoutTableGenerator.Generate();

            // The two names differ, so the old and new tables can be told apart, for example in
            // logs or a debugger.
            layoutTable.TableName = old ? "Old Layout Table" : "New Layout Table";
            return layoutTable;
        }

        /// <summary>
        /// Finds the single column a control shows: the first data binding wins; otherwise the
        /// first expression binding is parsed. A plain column like [Name] gives Name, a function
        /// like Upper([Name]) gives its first column operand Name, and anything else, such as [A] +
        /// [B], gives null.
        /// </summary>
        private static string GetControlColumnName(XRControl control)
        {
            string propertyName = null;

            if (control.DataBindings != null && control.DataBindings.Count > 0)
            {
                propertyName = control.DataBindings[0].DataMember;
            }
            else if (control.ExpressionBindings != null && control.ExpressionBindings.Count > 0)
            {
                ExpressionBinding expBinding = control.ExpressionBindings[0];
                if (expBinding == null)
                {
                    return null;
                }

                CriteriaOperator criteria;
                try
                {
                    // TryParse is used, so an unparsable expression normally yields a null
                    // criteria, and both casts below then fail and null is returned.
                    criteria = CriteriaOperator.TryParse(expBinding.Expression);
                }
                catch (Exception)
                {
                    // Ignore probably complex expressions
                    return propertyName;
                }

                string functionName;
                OperandProperty bindingPropertyName = criteria as OperandProperty;
                if (bindingPropertyName != null)
                {
                    propertyName = bindingPropertyName.PropertyName;
                }
                else if ((functionName = (criteria as FunctionOperator)?.OperatorType.ToString()) != null)
                {
                    List<CriteriaOperator> operands = (criteria as FunctionOperator).Operands;
                    // Stops at the first operand that is a column, so for a function with several
                    // columns only the first one counts.
                    foreach (CriteriaOperator item in operands)
                    {
                        OperandProperty bindingFieldNameInFunction = item as OperandProperty;
                        if (bindingFieldNameInFunction != null)
                        {
                            propertyName = bindingFieldNameInFunction.PropertyName;
                            break;
                        }
                    }
                }
            }

            return propertyName;
        }

        /// <summary>
        /// Hooks every bound control to the event that suits its band and switches off running
        /// summaries, then hooks each detail band for duplicate suppression.
        /// </summary>
        private void RegisterReportEvents()
        {
            List<XRControl> boundControls = ReportHandler.GetBoundControls(_report);

            foreach (XRControl control in boundControls)
            {
                // Margin and page header/footer controls need the page index, which only
                // PrintOnPage supplies; every other band's controls use BeforePrint and are looked
                // up by key or group index instead.
                switch (ReportHandler.GetControlOwnerBandKind(control))
                {
                    case BandKind.TopMargin:
                    case BandKind.BottomMargin:
                    case BandKind.PageHeader:
                    case BandKind.PageFooter:
                        control.PrintOnPage += OnBoundControl_PrintOnPage; // PrintOnPage need for show page numbers
                        break;
                    default:
                        control.BeforePrint += OnBoundControl_BeforePrint;
                        break;
                }

                // Running summaries are switched off for every label; the values shown come from
                // the layout tables, not from a running total over the comparison rows.
                if (control is XRLabel)
                {
                    (control as XRLabel).Summary.Running = SummaryRunning.None;
                }

                // Applied to every bound control, whatever band it sits in.
                ReportHandler.EnableControlGrowth(control);
            }

            foreach (Band band in _report.Bands)
            {
                // Only detail bands get the band-level handler, because only detail rows are
                // recorded in the printed-key set.
                if (ReportHandler.GetBandKind(band) == BandKind.Detail)
                {
                    band.BeforePrint += OnDetailBand_BeforePrint;
                }
            }
        }

        /// <summary>
        /// Colours one control and sets its text for the band instance now printing, with a
        /// separate lookup rule per band kind. Added means present only in the new data, deleted
        /// only in the old; when both exist the layout values are compared as strings. pageIndex is
        /// only meaningful when called from the PrintOnPage handler; BeforePrint callers leave it
        /// at 0.
        /// </summary>
        private void PrintBoundControl(XRControl control, EventTypes eventType, int pageIndex = 0)
        {
            try
            {
                string controlName = control.Name;

                BandKind controlBandKind = ReportHandler.GetControlOwnerBandKind(control);
                // The description is a prefix of every GroupIndex key built below, matching how
                // keys are stored in the layout tables.
                string bandDescription = LayoutTableCommon.GetBandDescription(controlBandKind);

                // Detail band
                if (controlBandKind == BandKind.Detail)
                {
                    // Compose the primary key(s) index of current print detail band
                    List<Tuple<string, string>> primaryKeyValueList = new List<Tuple<string, string>>();
                    // Reads the current key values from the report's data row, producing pairs
                    // like (OrderNo, "42"), which are matched against rows of the old and new
                    // tables.
                    foreach (string primaryKeyColumn in _primaryKeyColumns)
                    {
                        string primaryKeyValue = LayoutTableCommon.ValueToString(_report.GetCurrentColumnValue(primaryKeyColumn));
                        primaryKeyValueList.Add(new Tuple<string, string>(primaryKeyColumn, primaryKeyValue));
                    }

                    // A null row means the key is not present in that revision's data.
                    DataRow oldRow = LayoutTableCommon.GetRowInTable(primaryKeyValueList, _oldTable);
                    DataRow newRow = LayoutTableCommon.GetRowInTable(primaryKeyValueList, _newTable);

                    // Added detail
                    if (oldRow == null && newRow != null)
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorAdded);
                    }
                    // Deleted detail
                    else if (oldRow != null && newRow == null)
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorDeleted);
                    }
                    // Detail may be with changes or without changes
                    else if (oldRow != null && newRow != null)
                    {
                        // A detail present in both data tables may still be absent from one layout
                        // table, so the layout rows decide the colour here.
                        DataRow oldLayoutRow = LayoutTableCommon.GetRowInTable(primaryKeyValueList, _oldLayoutTable);
                        DataRow newLayoutRow = LayoutTableCommon.GetRowInTable(primaryKeyValueList, _newLayoutTable);

                        // Because Group layout tables maybe have different structure, then maybe not all details in them
                        // Added or deleted details
                        if (oldLayoutRow == null && newLayoutRow != null)
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorAdded);
                        }
                        else if (oldLayoutRow != null && newLayoutRow == null)
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorDeleted);
                        }
                        else if (oldLayoutRow != null && newLayoutRow != null)
                        {
                            // First detail shows with changes
                            string oldGroupIndex = oldLayoutRow["GroupIndex"] as string;
                            string newGroupIndex = newLayoutRow["GroupIndex"] as string;
                            // Equal group indexes mean the detail sits in the same group in both
                            // revisions, so its per-control values can be compared directly.
                            if (string.Equals(newGroupIndex, oldGroupIndex))
                            {
                                // It's a changes from old to new
                                string oldValue = oldLayoutRow[controlName] as string;
                                // Columns of the layout rows are named after controls, so
                                // controlName picks this control's rendered value in each
                                // revision.
                                string newValue = newLayoutRow[controlName] as string;

                                if (!string.Equals(oldValue, newValue))
                                {
                                    LayoutTableCommon.SetChangedControlTextAndColor(control, oldValue, newValue, _formatting);
                                }
                                else
                                {
                                    // Unchanged values print the old text with the transparent
                                    // colour, so they do not stand out.
                                    control.Text = oldValue;
                                    ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                                }

                                // Create a unique key from all primary key values
                                List<string> primaryKeyValues = new List<string>();
                                foreach (var kvp in primaryKeyValueList)
                                {
                                    primaryKeyValues.Add(kvp.Item2);
                                }
                                // Built from the same values, in the same order and with the same
                                // join as OnDetailBand_BeforePrint, so the two keys match;
                                // changing one without the other stops duplicate suppression from
                                // working.
                                string compositeKey = LayoutTableCommon.GetConcatenatedString(primaryKeyValues);

                                // Recording the key makes the detail band's BeforePrint cancel any
                                // later print of this same detail.
                                _detailBandPrintOncePrimaryKeys.Add(compositeKey);
                            }
                            else
                            {
                                // First detail may all was deleted or added, seemed it a group of details was deleted or added
                                string bandIndex = bandDescription + _layoutTableCommon.GetGroupingFieldsCurrentValues(_report);
                                if (string.Equals(bandIndex, oldGroupIndex))
                                {
                                    ReportHandler.SetControlBackColor(control, _formatting.ColorDeleted);
                                }
                                else if (string.Equals(bandIndex, newGroupIndex))
                                {
                                    ReportHandler.SetControlBackColor(control, _formatting.ColorAdded);
                                }
                                else
                                {
                                    // Exceptional circumstance
                                    ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                                }
                            }
                        }

                    }
                    // Work around for some times detail band is not correct identified
                    else
                    {
                        // Reached when neither data table holds the current key, for example when
                        // key values format differently; the control is left uncoloured.
                        ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                    }
                }
                // Group header band or group footer band
                else if (controlBandKind == BandKind.GroupHeader || controlBandKind == BandKind.GroupFooter)
                {
                    // The cast assumes a group header or footer control always sits in a
                    // GroupBand; Level then separates nested groups that share grouping values.
                    GroupBand controlBand = control.Band as GroupBand;
                    int controlBandLevel = controlBand.Level;

                    string level = controlBandLevel.ToString();
                    // Layout rows for groups are keyed by level plus the band description followed
                    // by the current grouping field values up to this level.
                    string index = bandDescription + _layoutTableCommon.GetGroupingFieldsCurrentValues(_report, controlBandLevel);
                    List<Tuple<string, string>> layoutValueList = new List<Tuple<string, string>>
                    {
                        new Tuple<string, string>("GroupLevel", level),
                        new Tuple<string, string>("GroupIndex", index),
                    };

                    DataRow oldLayoutRow = LayoutTableCommon.GetRowInTable(layoutValueList, _oldLayoutTable);
                    DataRow newLayoutRow = LayoutTableCommon.GetRowInTable(layoutValueList, _newLayoutTable);

                    // Group header band (can include group field)
                    if (controlBandKind == BandKind.GroupHeader)
                    {
                        // Defaults to transparent, so controls with no resolvable column, and
                        // grouping field controls present in both revisions, print uncoloured.
                        Color backColor = _formatting.ColorTransparent;
                        bool colorFilled = true;
                        GroupHeaderBand groupHeaderBand = control.Band as GroupHeaderBand;
                        string columnName = GetControlColumnName(control);
                        if (!string.IsNullOrEmpty(columnName))
                        {
                            if (oldLayoutRow == null && newLayoutRow != null)
                            {
                                string value = newLayoutRow[controlName] as string;
                                backColor = _formatting.ColorAdded;

                                // A group that exists only in the new data shows the new row's
                                // value with the added colour.
                                LayoutTableCommon.SetChangedControlTextAndColor(control, value, backColor);
                            }
                            else if (oldLayoutRow != null && newLayoutRow == null)
                            {
                                string value = oldLayoutRow[controlName] as string;
                                backColor = _formatting.ColorDeleted;

                                LayoutTableCommon.SetChangedControlTextAndColor(control, value, backColor);
                            }
                            else if (oldLayoutRow != null && newLayoutRow != null)
                            {
                                // Controls showing a grouping field are skipped here, since
                                // matching GroupIndex keys already imply equal grouping values.
                                if (!ReportHandler.GetGroupingFields(groupHeaderBand).Contains(columnName))
                                {
                                    string oldValue = oldLayoutRow[controlName] as string;
                                    string newValue = newLayoutRow[controlName] as string;
                                    if (!string.Equals(oldValue, newValue))
                                    {
                                        LayoutTableCommon.SetChangedControlTextAndColor(control, oldValue, newValue, _formatting);
                                        // This overload receives the formatting options and sets
                                        // the colour itself, so the final SetControlBackColor is
                                        // skipped to avoid overwriting it.
                                        colorFilled = false;
                                    }
                                    else
                                    {
                                        control.Text = oldValue;
                                    }
                                }
                            }
                        }

                        if (colorFilled)
                        {
                            ReportHandler.SetControlBackColor(control, backColor);
                        }
                    }
                    // Group footer band (cannot group field, it can be omitted when it only includes static controls)
                    else if (controlBandKind == BandKind.GroupFooter)
                    {
                        // Footer controls are compared whether or not they are bound to a grouping
                        // field, and a footer found in neither layout table is only cleared to
                        // transparent.
                        if (oldLayoutRow == null && newLayoutRow != null)
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorAdded);

                            object newValue = newLayoutRow[controlName];
                            // A null cell becomes an empty string; a DBNull cell also ends up
                            // empty through its ToString.
                            control.Text = newValue == null ? string.Empty : newValue.ToString();
                        }
                        else if (oldLayoutRow != null && newLayoutRow == null)
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorDeleted);

                            object oldValue = oldLayoutRow[controlName];
                            control.Text = oldValue == null ? string.Empty : oldValue.ToString();
                        }
                        else if (oldLayoutRow != null && newLayoutRow != null)
                        {
                            object oldValue = oldLayoutRow[controlName];
                            object newValue = newLayoutRow[controlName];

                            // Values are compared as strings, so for example 5 and "5" count as
                            // equal.
                            string oldString = oldValue == null ? string.Empty : oldValue.ToString();
                            string newString = newValue == null ? string.Empty : newValue.ToString();
                            if (string.Equals(oldString, newString))
                            {
                                ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                                control.Text = oldString;
                            }
                            else
                            {
                                LayoutTableCommon.SetChangedControlTextAndColor(control, oldString, newString, _formatting);
                            }
                        }
                        else
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                        }
                    }
                }
                // Report header band or report footer band
                else if (controlBandKind == BandKind.ReportHeader || controlBandKind == BandKind.ReportFooter)
                {
                    // Report header and footer occur once per report, so the band description
                    // alone is the layout key.
                    string index = bandDescription;
                    List<Tuple<string, string>> layoutValueList = new List<Tuple<string, string>>
                    {
                        new Tuple<string, string>("GroupIndex", index),
                    };

                    DataRow oldLayoutRow = LayoutTableCommon.GetRowInTable(layoutValueList, _oldLayoutTable);
                    DataRow newLayoutRow = LayoutTableCommon.GetRowInTable(layoutValueList, _newLayoutTable);

                    if (oldLayoutRow == null && newLayoutRow != null)
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorAdded);

                        object newValue = newLayoutRow[controlName];
                        control.Text = newValue == null ? string.Empty : newValue.ToString();
                    }
                    else if (oldLayoutRow != null && newLayoutRow == null)
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorDeleted);

                        object oldValue = oldLayoutRow[controlName];
                        control.Text = oldValue == null ? string.Empty : oldValue.ToString();
                    }
                    else if (oldLayoutRow != null && newLayoutRow != null)
                    {
                        object oldValue = oldLayoutRow[controlName];
                        object newValue = newLayoutRow[controlName];
                        string oldString = oldValue == null ? string.Empty : oldValue.ToString();
                        string newString = newValue == null ? string.Empty : newValue.ToString();
                        if (string.Equals(oldString, newString))
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                            control.Text = oldString;
                        }
                        else
                        {
                            LayoutTableCommon.SetChangedControlTextAndColor(control, oldString, newString, _formatting);
                        }
                    }
                    else
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                    }
                }
                // Margin bands or page header/footer band
                else if (controlBandKind == BandKind.TopMargin || controlBandKind == BandKind.BottomMargin ||
                         controlBandKind == BandKind.PageHeader || controlBandKind == BandKind.PageFooter)
                {
                    // Page bands repeat per page, so the key joins the description and the
                    // zero-based page index; for a description D on the third page the key is D_2.
                    string index = string.Format("{0}_{1}", bandDescription, pageIndex);
                    List<Tuple<string, string>> layoutValueList = new List<Tuple<string, string>>
                    {
                        new Tuple<string, string>("GroupIndex", index),
                    };

                    DataRow oldLayoutRow = LayoutTableCommon.GetRowInTable(layoutValueList, _oldLayoutTable);
                    DataRow newLayoutRow = LayoutTableCommon.GetRowInTable(layoutValueList, _newLayoutTable);

                    if (oldLayoutRow == null && newLayoutRow != null)
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorAdded);

                        object newValue = newLayoutRow[controlName];
                        control.Text = newValue == null ? string.Empty : newValue.ToString();
                    }
                    else if (oldLayoutRow != null && newLayoutRow == null)
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorDeleted);

                        object oldValue = oldLayoutRow[controlName];
                        control.Text = oldValue == null ? string.Empty : oldValue.ToString();
                    }
                    else if (oldLayoutRow != null && newLayoutRow != null)
                    {
                        object oldValue = oldLayoutRow[controlName];
                        object newValue = newLayoutRow[controlName];
                        string oldString = oldValue == null ? string.Empty : oldValue.ToString();
                        string newString = newValue == null ? string.Empty : newValue.ToString();
                        if (string.Equals(oldString, newString))
                        {
                            ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                            control.Text = oldString;
                        }
                        else
                        {
                            LayoutTableCommon.SetChangedControlTextAndColor(control, oldString, newString, _formatting);
                        }
                    }
                    else
                    {
                        ReportHandler.SetControlBackColor(control, _formatting.ColorTransparent);
                        // A page band missing from both layout tables shows this marker text in
                        // place of a value.
                        control.Text = "???";
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so rendering stops instead of printing a
                // partly coloured report.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Routes BeforePrint from controls in detail, group and report bands; those lookups do not
        /// use a page index.
        /// </summary>
        private void OnBoundControl_BeforePrint(object sender, CancelEventArgs e)
        {
            // The event sender can be detail, detail header, detail footer,
            // or group header, group footer bands. But no can be none-static
            // page header, page footer control
            XRControl control = sender as XRControl;

            PrintBoundControl(control, EventTypes.BeforePrint);
        }

        /// <summary>
        /// The page index from the event is what makes page band keys distinct per page.
        /// </summary>
        private void OnBoundControl_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            // The event sender can be none-static page
            // header or page footer band control
            XRControl control = sender as XRControl;

            int pageIndex = e.PageIndex;

            PrintBoundControl(control, EventTypes.PrintOnPage, pageIndex);
        }

        /// <summary>
        /// Cancels printing the whole detail band when its composite key was already recorded by
        /// PrintBoundControl. A key is added only while that detail's controls are filled, so the
        /// first time a detail is reached it is absent and prints normally; later repeats of the
        /// same key are hidden.
        /// </summary>
        private void OnDetailBand_BeforePrint(object sender, CancelEventArgs e)
        {
            // New page BeforePrint hide subsequent detail lines
            // When sender band BeforePrint event decides to cancel, then the other bands on the same ReportLayout will not be printed.
            // So I decide only to cancel those that have already been printed.

            List<string> primaryKeyValueList = new List<string>();
            // The key must be built exactly as in PrintBoundControl: same columns, same order,
            // same ValueToString and GetConcatenatedString.
            foreach (string primaryKeyColumn in _primaryKeyColumns)
            {
                string primaryKeyValue = LayoutTableCommon.ValueToString(_report.GetCurrentColumnValue(primaryKeyColumn));
                primaryKeyValueList.Add(primaryKeyValue);
            }

            string primaryKeyValues = LayoutTableCommon.GetConcatenatedString(primaryKeyValueList);

            // Setting Cancel hides only this band instance; other bands of the same layout still
            // print.
            if (_detailBandPrintOncePrimaryKeys.Contains(primaryKeyValues))
            {
                e.Cancel = true;
            }
        }
    }
}
