/*
 * Drives the main form's reports grid. It binds a revisions DataTable to a DevExpress grid, sets
 * each column's caption, visibility and editor from the fixed revision columns and the project's
 * revision field settings, and formats and sorts type and date cells. Edits are checked in
 * ValidatingEditor and written back row by row in CellValueChanged, but only after
 * EnsureReportsDbWritable succeeds. A context menu over the selected rows runs a single-report
 * print or a two-revision comparison; both rebuild Revision objects from grid rows and fetch
 * snapshots scoped by the focused tree entity. For collaboration projects, the flags
 * _reportsDidCheckOut and _reportsDbWritableThisSession link check-out in EnsureReportsDbWritable
 * to the later check-in in CheckInReportsDbIfNeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenroNor.ElriTor.Enums;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantReporter.Revisions;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantReporter
{
    public partial class MainForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// The report name is stored in the grid's Tag. CellValueChanged, UpdateSelectedReport and
        /// CompareSelectedReports read it back and return early when it is empty. Any exception is
        /// logged and swallowed, which can leave the columns only partly configured.
        /// </summary>
        private void BindReportsGrid(string reportName, DataTable dt)
        {
            try
            {
                _reportsGridControl.DataSource = dt;
                _reportsGridControl.Tag = reportName;

                // Regenerates one column per DataTable column, so captions, editors and visibility
                // from a previously bound report are discarded and set again below.
                _reportsGridView.PopulateColumns();

                foreach (DevExpress.XtraGrid.Columns.GridColumn column in _reportsGridView.Columns)
                {
                    string fieldName = column.FieldName;
                    // Each column starts read-only with no caption override. Any field outside the
                    // fixed revision columns falls to the final else and is hidden, unless a
                    // revision field setting below turns it back on.
                    bool visible = true;
                    string caption = null;
                    bool allowEdit = false;

                    if (fieldName.Equals(RevisionsTableColumns.VersionType.Name(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        caption = PlantToolsResources.Revisons_Type;
                    }
                    else if (fieldName.Equals(RevisionsTableColumns.VersionNumber.Name(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        caption = PlantToolsResources.Revisons_Number;
                    }
                    else if (fieldName.Equals(RevisionsTableColumns.DateTime.Name(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        caption = PlantToolsResources.Revisons_Date;
                        // The date is stored as text, so Custom sort mode sends comparisons to
                        // OnReportsGridView_CustomColumnSort, which parses the dates. The
                        // descending order puts the newest revisions first.
                        column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                        column.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                    }
                    else if (fieldName.Equals(RevisionsTableColumns.UserName.Name(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        caption = PlantToolsResources.Revisons_User;
                    }
                    else if (fieldName.Equals(RevisionsTableColumns.ChangeDescription.Name(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        // ChangeDescription is the only fixed column made editable here, and it
                        // uses the read-write memo editor so that multi-line text fits.
                        caption = PlantToolsResources.Revisons_Description;
                        allowEdit = true;
                        column.ColumnEdit = _reportsMemoEdit_RW;
                    }
                    else if (fieldName.Equals("Guid", StringComparison.CurrentCultureIgnoreCase))
                    {
                        visible = false;
                    }
                    else
                    {
                        visible = false;
                    }

                    // If this column corresponds to a custom field, apply saved caption/visibility/editability.
                    var prop = SettingsManager.Instance.RevisionFields[fieldName];
                    // A matching revision field setting overrides the choices made above. The
                    // caption falls back to the raw field name when the display name is blank.
                    // System fields keep their earlier visibility and edit state, except
                    // ChangeDescription. Non-system fields are always shown and editable; for
                    // example, a non-system field named Checker with no display name becomes
                    // visible, editable and captioned Checker.
                    if (prop != null)
                    {
                        caption = string.IsNullOrWhiteSpace(prop.DisplayName) ? fieldName : prop.DisplayName;
                        if (!prop.IsSystem || fieldName.Equals(RevisionsTableColumns.ChangeDescription.Name(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            visible = true;
                            allowEdit = true;
                            // Array-typed fields get the memo editor and date-time fields get the
                            // date editor. Other types keep the default editor that
                            // PopulateColumns created.
                            if (prop.Type == typeof(Array))
                                column.ColumnEdit = _reportsMemoEdit_RW;
                            else if (prop.IsDateTimeType)
                                column.ColumnEdit = _reportsDateEdit;
                        }
                    }

                    column.Caption = caption;
                    column.Visible = visible;
                    column.OptionsColumn.AllowEdit = allowEdit;
                    // Sizes each column to its content only after the caption is set, so the
                    // caption width is taken into account.
                    column.BestFit();
                }

                // Lets rows grow taller so that multi-line memo text is fully visible.
                _reportsGridView.OptionsView.RowAutoHeight = true;
                _reportsGridControl.RefreshDataSource();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void ClearReportsGrid()
        {
            // Clearing the Tag as well as the data source makes the edit and menu actions return
            // early until another report is bound.
            _reportsGridControl.DataSource = null;
            _reportsGridControl.Tag = null;
            _reportsGridView.Columns.Clear();
        }

        /// <summary>
        /// Changes only the displayed text; the underlying cell values stay as stored. VersionType
        /// values that match a RevisionTypes name get localized labels, and any other value is
        /// shown unchanged.
        /// </summary>
        private void OnReportsGridView_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                if (e.Column.FieldName.Equals(RevisionsTableColumns.VersionType.Name(), StringComparison.CurrentCultureIgnoreCase))
                {
                    if (e.Value != null)
                    {
                        if (e.Value.ToString().Equals(RevisionTypes.Revision.Name(), StringComparison.CurrentCultureIgnoreCase))
                            e.DisplayText = PlantToolsResources.Revisons_Revisons;
                        else if (e.Value.ToString().Equals(RevisionTypes.Version.Name(), StringComparison.CurrentCultureIgnoreCase))
                            e.DisplayText = PlantToolsResources.Revisons_Version;
                    }
                }
                else
                {
                    // Custom display for any date/time revision field columns (date kind, or text with dateformat applied).
                    string fieldName = e.Column.FieldName;
                    bool isDateColumn = false;
                    // A column counts as a date column when its revision field setting has type
                    // DateTime, or when it is the fixed DateTime column.
                    var prop = SettingsManager.Instance.RevisionFields[fieldName];
                    if (prop != null && prop.Type == typeof(DateTime))
                        isDateColumn = true;

                    if (isDateColumn || fieldName.Equals(RevisionsTableColumns.DateTime.Name(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Only string values are parsed; a non-string value becomes null here, so
                        // TryParse fails and the default text stays. Parsed text is redrawn in the
                        // current culture's general date/time pattern, and text that cannot be
                        // parsed is shown as stored.
                        if (DateTime.TryParse(e.Value as string, out DateTime dateValue))
                            e.DisplayText = dateValue.ToString("G", CultureInfo.CurrentCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnReportsGridView_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            try
            {
                // Other columns return without setting Handled, so the grid keeps its own
                // comparison for them.
                if (!e.Column.FieldName.Equals(RevisionsTableColumns.DateTime.Name(), StringComparison.CurrentCultureIgnoreCase))
                    return;

                // Custom date format is stored as text, so compare the parsed date explicitly
                // and tie-break identical timestamps by the real Guid instead of the row handle.
                int result = DateTime.Compare(ParseSortDateTime(e.Value1), ParseSortDateTime(e.Value2));
                // Two rows with the same timestamp are ordered by their Guid text, compared
                // case-insensitively. Rows without a Guid column give an empty string, so two such
                // rows compare as equal.
                if (result == 0)
                {
                    result = string.Compare(
                        GetSortGuid(e.RowObject1 as DataRowView),
                        GetSortGuid(e.RowObject2 as DataRowView),
                        StringComparison.OrdinalIgnoreCase);
                }

                e.Result = result;
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private static DateTime ParseSortDateTime(object value)
        {
            // Null, DBNull and unparsable text all become DateTime.MinValue, so those rows compare
            // as older than every parsed date.
            return DateTime.TryParse(value == null || value == DBNull.Value ? null : value.ToString(),
                CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dateTime)
                ? dateTime
                : DateTime.MinValue;
        }

        private static string GetSortGuid(DataRowView rowView)
        {
            // Returns an empty string when the row view or its row is missing, so the tie-break
            // never compares against null.
            return rowView?.Row == null ? string.Empty : GetRowString(rowView.Row, "Guid");
        }

        private void OnReportsGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            try
            {
                // Validation uses the focused column's field name, so it applies only to the cell
                // being edited.
                DevExpress.XtraGrid.Columns.GridColumn focused = _reportsGridView.FocusedColumn;
                if (focused == null)
                    return;

                var prop = SettingsManager.Instance.RevisionFields[focused.FieldName];
                // Only fields that have a revision field setting with AllowDbNull false are
                // required; fixed columns without a setting are never checked.
                if (prop == null || prop.AllowDbNull)
                    return;

                // Required: empty value on non-nullable custom field → invalid.
                string valueText = e.Value == null || e.Value == DBNull.Value ? null : e.Value.ToString();
                if (string.IsNullOrWhiteSpace(valueText))
                {
                    // Uses the same display-name fallback as the column caption in
                    // BindReportsGrid, so the error names the field as the header shows it.
                    string displayName = string.IsNullOrWhiteSpace(prop.DisplayName) ? focused.FieldName : prop.DisplayName;
                    // Marking the value invalid makes the grid reject it and show ErrorText
                    // instead of posting the value.
                    e.Valid = false;
                    e.ErrorText = string.Format(PlantToolsResources.Msg_RequiredRevisionFieldEmpty_Content0, displayName);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Saves each edited cell right away by passing the whole underlying DataRow to the
        /// revisions handler.
        /// </summary>
        private void OnReportsGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            try
            {
                string reportName = _reportsGridControl.Tag as string;
                if (string.IsNullOrEmpty(reportName))
                    return;

                // When the database cannot be made writable, nothing is written and the grid is
                // filled again. The entity-scoped fill is used when the focused tree node is an
                // entity, and the full report fill otherwise.
                if (!EnsureReportsDbWritable())
                {
                    if (_reportsTreeList?.FocusedNode?.Tag is ReportsEntityNodeInfo reportsEntityNodeInfo)
                        FillReportsGridForEntity(reportsEntityNodeInfo);
                    else
                        FillReportsGrid(reportName);

                    return;
                }

                // GetRow yields no DataRowView for handles that are not data rows, and those edits
                // are ignored.
                DataRowView rowView = _reportsGridView.GetRow(e.RowHandle) as DataRowView;
                if (rowView == null)
                    return;

                Manager.Instance.RevisionsHandler.UpdateReportRevisionData(rowView.Row);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnReportsGridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            try
            {
                // Items are added only when the menu opens over a row cell, and they are appended
                // to the grid's own menu.
                if (e.Menu == null || !e.HitInfo.InRowCell)
                    return;

                // The count comes from GetSelectedReportRows, so a selected handle without a
                // DataRowView is not counted. Update needs exactly one row and Compare exactly
                // two.
                int selectedCount = GetSelectedReportRows().Count;

                var updateItem = new DevExpress.Utils.Menu.DXMenuItem(PlantToolsResources.PR_ReportsTab_UpdateReport)
                {
                    BeginGroup = true,
                    Enabled = selectedCount == 1
                };
                // The click handlers read the selection again when clicked instead of keeping the
                // rows from when the menu opened.
                updateItem.Click += (o, args) => UpdateSelectedReport();

                var compareItem = new DevExpress.Utils.Menu.DXMenuItem(PlantToolsResources.PR_ReportsTab_CompareSelected)
                {
                    Enabled = selectedCount == 2
                };
                compareItem.Click += (o, args) => CompareSelectedReports();

                e.Menu.Items.Add(updateItem);
                e.Menu.Items.Add(compareItem);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        // Track the order in which the rows are added to the selection, since the grid's
        // selected rows come back in row-handle order rather than the order the user selected them.
        private void OnReportsGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    case System.ComponentModel.CollectionChangeAction.Add:
                        // Negative handles are skipped. A handle that is already tracked keeps its
                        // first position, so selecting it again does not move it to the end.
                        if (e.ControllerRow >= 0 && !_reportsSelectionOrder.Contains(e.ControllerRow))
                            _reportsSelectionOrder.Add(e.ControllerRow);
                        break;

                    case System.ComponentModel.CollectionChangeAction.Remove:
                        // Removing a handle that is not in the list does nothing.
                        _reportsSelectionOrder.Remove(e.ControllerRow);
                        break;

                    default:
                        // Clear (or any bulk reset) — rebuild the order from the grid's current selection.
                        _reportsSelectionOrder.Clear();
                        // After a bulk reset the order is rebuilt in the grid's handle order, so
                        // the user's earlier click order is lost.
                        int[] selectedHandles = _reportsGridView.GetSelectedRows();
                        if (selectedHandles != null)
                        {
                            foreach (int handle in selectedHandles)
                            {
                                if (handle >= 0)
                                    _reportsSelectionOrder.Add(handle);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        // All currently-selected reports, ordered by the user's row-selection order. Falls back to
        // the grid's selection order if the tracked order hasn't caught up (e.g. a programmatic
        // selection change that bypassed the SelectionChanged handler).
        private List<DataRow> GetSelectedReportRows()
        {
            // For example, if the user clicks row 7 and then row 3, the grid returns [3, 7] while
            // the tracker holds [7, 3]. The result is rows 7 and 3 in that order, so row 7 becomes
            // the old revision in CompareSelectedReports.
            var rows = new List<DataRow>();
            int[] selectedHandles = _reportsGridView.GetSelectedRows();
            if (selectedHandles == null)
                return rows;

            var selectedSet = new HashSet<int>();
            foreach (int handle in selectedHandles)
            {
                if (handle >= 0)
                    selectedSet.Add(handle);
            }

            // Preserve the click-order from _reportsSelectionOrder, dropping rows that are no
            // longer selected.
            var orderedHandles = new List<int>();
            foreach (int handle in _reportsSelectionOrder)
            {
                // Tracked handles that are no longer selected are skipped, and the check keeps any
                // handle from being added twice.
                if (selectedSet.Contains(handle) && !orderedHandles.Contains(handle))
                    orderedHandles.Add(handle);
            }

            // Append any selected rows the tracker doesn't know about, in grid order.
            foreach (int handle in selectedHandles)
            {
                if (handle >= 0 && !orderedHandles.Contains(handle))
                    orderedHandles.Add(handle);
            }

            foreach (int handle in orderedHandles)
            {
                // Handles whose row is not a DataRowView are dropped, so the list can be shorter
                // than the grid's selection.
                DataRow row = (_reportsGridView.GetRow(handle) as DataRowView)?.Row;
                if (row != null)
                    rows.Add(row);
            }

            return rows;
        }

        private void UpdateSelectedReport()
        {
            Cursor originalCursor = Cursor.Current;
            try
            {
                var selectedRows = GetSelectedReportRows();
                // Returns silently unless exactly one row is selected and a report name is bound.
                if (selectedRows.Count != 1)
                    return;

                string reportName = _reportsGridControl.Tag as string;
                if (string.IsNullOrEmpty(reportName))
                    return;

                // Posts any edit still in progress to the row before BuildRevisionFromRow reads
                // it.
                _reportsGridView.CloseEditor();
                _reportsGridView.UpdateCurrentRow();

                Revision selectedRevision = BuildRevisionFromRow(selectedRows[0]);
                // Fetches the source-table snapshot for this revision. It is scoped by the focused
                // entity guid, which is empty unless exactly one entity is focused, and by the
                // row's own Guid.
                DataTable snapshot = Manager.Instance.RevisionsHandler.GetRevisionData(reportName,
                    selectedRevision.RevisionType,
                    selectedRevision.Number,
                    ReportTableTypes.Source,
                    GetFocusedEntityGuid(),
                    selectedRevision.RecordGuid);

                if (snapshot == null || snapshot.Rows.Count == 0)
                {
                    ShowReportsNoDataDialog();
                    return;
                }

                // Passing null as the second revision prepares the snapshot for a single-revision
                // report rather than a comparison.
                Revision.PopulateOldAndNewRevisionColumns(selectedRevision, null, snapshot);

                // A report configuration must be set and present before printing; if not, the user
                // sees the no-data dialog instead of an error.
                if (!Manager.Instance.SetCurrentReportConfig(reportName) || Manager.Instance.CurrentReportConfiguration == null)
                {
                    ShowReportsNoDataDialog();
                    return;
                }

                ReportConfiguration reportConfig = Manager.Instance.CurrentReportConfiguration;
                reportConfig.Revision1 = new Revision(selectedRevision);
                reportConfig.Revision2 = null;

                // The wait cursor is set only after the database queries. The finally block
                // restores the original cursor on every exit path, including early returns.
                Cursor.Current = Cursors.WaitCursor;
                var reportData = ComparisonDataGenerator.GetSingleReportData(reportConfig, snapshot,
                    GetCurrentProjectFolder());
                // When the generated report data is empty, nothing is printed and the no-data
                // dialog is shown.
                if (reportData.Count == 0)
                {
                    ShowReportsNoDataDialog();
                    return;
                }

                string exportedFilePath;
                // Drive the history popup off the same guid as the read-side query above so the
                // query and the history dialog stay consistent.
                using (var reportingFacade = new ReportingFacade(reportData, reportConfig))
                {
                    reportingFacade.RevisionHistoryScopeGuidOverride = GetFocusedEntityGuid();
                    // Cap history entries to the time the selected revision was saved.
                    reportingFacade.RevisionHistoryAsOfRecordGuid = selectedRevision.RecordGuid;
                    // The path returned by Print is kept and shown only after the facade has been
                    // disposed.
                    exportedFilePath = reportingFacade.Print();
                }

                Cursor.Current = originalCursor;
                ShowExportedFilePaths(exportedFilePath, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Unlike the grid event handlers, which only log, failures here are also shown to
                // the user.
                ShowReportsActionErrorDialog(ex);
            }
            finally
            {
                Cursor.Current = originalCursor;
            }
        }

        private void CompareSelectedReports()
        {
            Cursor originalCursor = Cursor.Current;
            try
            {
                var selectedRows = GetSelectedReportRows();
                // Needs exactly two selected rows. The first row in selection order becomes the
                // old revision and the second the new one.
                if (selectedRows.Count != 2)
                    return;

                string reportName = _reportsGridControl.Tag as string;
                if (string.IsNullOrEmpty(reportName))
                    return;

                _reportsGridView.CloseEditor();
                _reportsGridView.UpdateCurrentRow();

                Revision oldRevision = BuildRevisionFromRow(selectedRows[0]);
                Revision newRevision = BuildRevisionFromRow(selectedRows[1]);
                // Both snapshots use the same entity scope and the source table type, but each
                // uses its own record Guid.
                string scopeGuid = GetFocusedEntityGuid();
                ReportTableTypes snapshotMode = ReportTableTypes.Source;

                DataTable oldSnapshot = Manager.Instance.RevisionsHandler.GetRevisionData(reportName,
                    oldRevision.RevisionType, oldRevision.Number, snapshotMode, scopeGuid, oldRevision.RecordGuid);
                DataTable newSnapshot = Manager.Instance.RevisionsHandler.GetRevisionData(reportName,
                    newRevision.RevisionType, newRevision.Number, snapshotMode, scopeGuid, newRevision.RecordGuid);

                // Each snapshot must be non-null, but one of them may be empty. Only when both are
                // empty is the no-data dialog shown, so a revision with no rows can still be
                // compared against one with rows.
                if (oldSnapshot == null || newSnapshot == null ||
                    (oldSnapshot.Rows.Count == 0 && newSnapshot.Rows.Count == 0))
                {
                    ShowReportsNoDataDialog();
                    return;
                }

                // Both tables are given the columns of both revisions so that the comparison can
                // line them up.
                Revision.PopulateOldAndNewRevisionColumns(oldRevision, newRevision, oldSnapshot);
                Revision.PopulateOldAndNewRevisionColumns(oldRevision, newRevision, newSnapshot);

                if (!Manager.Instance.SetCurrentReportConfig(reportName) || Manager.Instance.CurrentReportConfiguration == null)
                {
                    ShowReportsNoDataDialog();
                    return;
                }

                ReportConfiguration reportConfig = Manager.Instance.CurrentReportConfiguration;
                reportConfig.Revision1 = new Revision(oldRevision);
                reportConfig.Revision2 = new Revision(newRevision);

                // The handler's pre-print settings are used when present; otherwise a new default
                // settings object is used.
                PrePrintModel prePrintModel = new PrePrintModel
                {
                    Compare = true,
                    OldTable = oldSnapshot,
                    NewTable = newSnapshot,
                    Settings = Manager.Instance.RevisionsHandler.PrePrintSettings ?? new PrePrintSettings(),
                    Revision1 = oldRevision,
                    Revision2 = newRevision
                };

                Cursor.Current = Cursors.WaitCursor;
                PrintComparison(prePrintModel, GetCurrentProjectFolder(), false);
                Cursor.Current = originalCursor;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                ShowReportsActionErrorDialog(ex);
            }
            finally
            {
                Cursor.Current = originalCursor;
            }
        }

        /// <summary>
        /// A type text equal to the Revision name, ignoring case, gives RevisionTypes.Revision. Any
        /// other text, including an empty or missing value, gives Version. The number is read as
        /// text, and RecordGuid comes from the Guid column, or is empty when that column is absent.
        /// </summary>
        private static Revision BuildRevisionFromRow(DataRow row)
        {
            var revision = new Revision(
                string.Equals(GetRowString(row, RevisionsTableColumns.VersionType.Name()), RevisionTypes.Revision.Name(), StringComparison.OrdinalIgnoreCase)
                    ? RevisionTypes.Revision
                    : RevisionTypes.Version,
                GetRowString(row, RevisionsTableColumns.VersionNumber.Name()))
            {
                RecordGuid = GetRowString(row, "Guid")
            };

            // Seed every custom field defined by the project, defaulting to the DB value when the
            // column is present in this revision row.
            var fieldValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            var fields = SettingsManager.Instance.RevisionFields;
            if (fields != null && fields.HasProperties)
            {
                foreach (var prop in fields.Properties)
                {
                    // Fields with a null setting or a blank name are skipped. Fields whose column
                    // is not in this row's table are left out, so FieldValues holds only the
                    // columns the row actually has.
                    if (prop == null || string.IsNullOrWhiteSpace(prop.Name))
                        continue;
                    if (row.Table.Columns.Contains(prop.Name))
                        fieldValues[prop.Name] = row[prop.Name];
                }
            }
            revision.FieldValues = fieldValues;

            return revision;
        }

        private static string GetRowString(DataRow row, string columnName)
        {
            // Never returns null. A null row, a blank column name, a missing column, null and
            // DBNull all give an empty string.
            if (row == null || string.IsNullOrEmpty(columnName) || !row.Table.Columns.Contains(columnName))
                return string.Empty;

            object value = row[columnName];
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        private string GetFocusedEntityGuid()
        {
            // Returns a scope only when the focused node is an entity with exactly one guid. Zero
            // or several guids give an empty string, and that empty string is then used as the
            // scope for the snapshot query and the history popup.
            if (_reportsTreeList?.FocusedNode?.Tag is ReportsEntityNodeInfo nodeInfo &&
                nodeInfo.Guids != null && nodeInfo.Guids.Count == 1)
            {
                return nodeInfo.Guids[0] ?? string.Empty;
            }

            return string.Empty;
        }

        private static string GetCurrentProjectFolder()
        {
            List<ProjectManager> projectManagers = Manager.Instance.CurrentProjectManagers;
            // Uses the first project manager's folder, and null when there is none.
            return projectManagers != null && projectManagers.Count > 0 ? projectManagers[0].ProjectFolder : null;
        }

        private void ShowReportsNoDataDialog()
        {
            GenericDialog.ShowGenericDialog(ReportsNoDataDialogId, -1, this,
                null, PlantToolsResources.Msg_QueryTableNoData_MainInstruction, PlantToolsResources.Msg_NoData,
                GenericDialogButtons.OK, GenericDialogIcons.Information);
        }

        private void ShowReportsActionErrorDialog(Exception ex)
        {
            GenericDialog.ShowError(ReportsActionErrorDialogId, PlantToolsResources.ErrorText, ex.Message, ex);
        }

        private static string GetReportsRevisionsDbPath()
        {
            // Check-out and check-in both use this path, so they always refer to the same database
            // file.
            return Path.Combine(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");
        }

        private static bool IsReportsCloudProject()
        {
            // A project counts as a collaboration project only when the collaboration utilities
            // exist and report it as one.
            var u = SettingsManager.Instance.CollaborationUtils;
            return u != null && u.IsCollaborationProject();
        }

        private void ConvertReportsDateTimesToUtcIfNeeded()
        {
            try
            {
                RevisionsHandler handler = Manager.Instance.RevisionsHandler;
                // Runs only when the handler reports that a conversion is needed.
                if (handler == null || !handler.NeedsDateTimeConversion())
                    return;

                // Check out the DB so the one-off conversion UPDATEs are persisted (then check back in).
                if (EnsureReportsDbWritable(suppressCheckedOutByOtherDialog: true))
                {
                    try { handler.ConvertDateTimesToUtc(); }
                    finally { CheckInReportsDbIfNeeded(); }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private bool EnsureReportsDbWritable(bool suppressCheckedOutByOtherDialog = false)
        {
            // Local projects are always writable. For collaboration projects, one success per
            // session is cached in _reportsDbWritableThisSession.
            if (!IsReportsCloudProject())
                return true;

            if (_reportsDbWritableThisSession)
                return true;

            var u = SettingsManager.Instance.CollaborationUtils;
            if (u == null)
                return false;

            string dbPath = GetReportsRevisionsDbPath();
            bool ok = false;

            // Every call brackets its server queries between Start and Close.
            u.Start(Manager.Instance.CurrentAutoCADVersion);
            try
            {
                if (u.IsFileCheckedOutByMe(dbPath))
                {
                    // The database is already checked out by this user, so it is loaded but
                    // _reportsDidCheckOut stays false. CheckInReportsDbIfNeeded therefore does not
                    // check in a file it did not check out.
                    Manager.Instance.RevisionsHandler.LoadRevisionsDatabase();
                    _reportsDbWritableThisSession = true;
                    ok = true;
                }
                else
                {
                    string user = u.GetCheckedOutByUser(dbPath);
                    // An empty user name is taken to mean that nobody holds the file, so it is
                    // checked out here and marked for check-in later.
                    if (string.IsNullOrEmpty(user))
                    {
                        u.CheckOut(dbPath, string.Empty);
                        Manager.Instance.RevisionsHandler.LoadRevisionsDatabase();
                        _reportsDidCheckOut = true;
                        _reportsDbWritableThisSession = true;
                        ok = true;
                    }
                    else
                    {
                        if (!suppressCheckedOutByOtherDialog)
                            ShowReportsCannotCheckOutDialog(user);

                        // Another user holds the file, so both flags stay false and every later
                        // edit goes through this check again.
                        ok = false; // load nothing; saves stay disabled
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Any failure, including one from the load, leaves ok false. If the load fails,
                // the session flag is not set either.
                ok = false;
            }
            finally
            {
                u.Close();
            }

            return ok;
        }

        private void CheckInReportsDbIfNeeded()
        {
            // The session-writable flag is always cleared. A check-in happens only when this code
            // performed the check-out.
            if (!_reportsDidCheckOut)
            {
                _reportsDbWritableThisSession = false;
                return;
            }

            // Both flags are cleared before the server calls, so a failed check-in is only logged
            // and these flags will not trigger another attempt.
            _reportsDidCheckOut = false;
            _reportsDbWritableThisSession = false;

            var u = SettingsManager.Instance.CollaborationUtils;
            if (u == null)
                return;

            string dbPath = GetReportsRevisionsDbPath();

            try
            {
                u.Start(Manager.Instance.CurrentAutoCADVersion);
                try
                {
                    // Creates the project file entry when it is missing from Misc, then adds the
                    // file to the server and checks it in with an empty comment.
                    if (!u.ExistsInMisc(dbPath))
                        u.CreateProjectFile(dbPath);

                    u.AddFileToServer(dbPath);
                    u.CheckIn(dbPath, comment: string.Empty);
                }
                finally
                {
                    u.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Shows which user holds the check-out; EnsureReportsDbWritable skips this dialog when
        /// asked to suppress it.
        /// </summary>
        private void ShowReportsCannotCheckOutDialog(string user)
        {
            string mainInstruction = PlantToolsResources.PR_VersionRevision_CannotCheckOut_MainInstruction;
            string content = string.Format(
                PlantToolsResources.PR_VersionRevision_CannotCheckOut_Content0_Line0,
                user);

            GenericDialog.ShowGenericDialog(
                ReportsCannotCheckOutDialogId,
                -1,
                this,
                null,
                mainInstruction,
                content,
                GenericDialogButtons.OK,
                GenericDialogIcons.Information);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, but only on explicit disposal; the base
            // class then releases the form itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
