/*
 * Drives two grids on the pre-print form: a creation grid, where each source row gets a next
 * version or revision identifier and custom field values, and a compare grid, where each source
 * picks a previous and a newer stored revision. The validation methods first flush any pending
 * cell edit, then check the rows in order. On the first failure they show a numbered error dialog,
 * log the message and return false. BuildCreationUnits turns the creation rows into
 * RevisionCreationUnit objects with filtered query tables and generated layout tables, and can add
 * a linked sister Version unit for each row. The compare grid is built once by BuildCompareGrid
 * and refilled by PopulateCompareGrid, which keeps _compareRows index-aligned with the rows of
 * _compareGridData so that handlers can look up per-row state by row handle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using log4net;
using XReport = DevExpress.XtraReports.UI.XtraReport;

namespace FenroNor.PlantReporter.Revisions
{
    public partial class PrePrintForm : XtraFormWithHelpButton
    {
        #region CREATION GRID

        /// <summary>
        /// For each custom field that already has a matching column in the creation view, sets the
        /// caption (DisplayName, or Name when DisplayName is blank) and makes the column visible
        /// and editable. Fields with no matching column are skipped, so this only has an effect
        /// once the view's columns exist.
        /// </summary>
        private void ConfigureCreationCustomColumns()
        {
            // Without configured custom fields, the grid columns are left exactly as they are.
            if (_creationCustomFields == null) return;

            foreach (var field in _creationCustomFields)
            {
                var column = _creationGridView.Columns[field.Name];
                if (column == null) continue;

                column.Caption = !string.IsNullOrWhiteSpace(field.DisplayName) ? field.DisplayName : field.Name;
                column.Visible = true;
                column.OptionsColumn.AllowEdit = true;

                // The Array check runs before IsDateTimeType, so an Array-typed field always gets
                // the memo editor. Fields of any other type keep the view's default editor.
                if (field.Type == typeof(Array))
                {
                    column.ColumnEdit = _creationGridMemoEdit;
                }
                else if (field.IsDateTimeType)
                {
                    column.ColumnEdit = _creationGridDateEdit;
                }
            }
        }

        // Collects the user-entered custom values from a grid row into a name-keyed
        // dictionary; empty values are left out.
        private Dictionary<string, object> ReadCreationCustomValues(DataRow gridRow)
        {
            // When there is nothing to read, an empty dictionary is returned instead of null, so
            // callers can assign the result directly.
            var values = new Dictionary<string, object>();
            if (_creationCustomFields == null || gridRow == null || _creationGridData == null) return values;

            foreach (var field in _creationCustomFields)
            {
                // A field with no column in the backing table is skipped rather than throwing on
                // the indexer below.
                if (!_creationGridData.Columns.Contains(field.Name)) continue;
                object raw = gridRow[field.Name];
                if (raw == null || raw == DBNull.Value) continue;
                string asString = raw.ToString();
                if (string.IsNullOrWhiteSpace(asString)) continue;
                // Every value is stored as its ToString text, including dates, and is keyed by
                // field name. If the same field name is listed twice, the later entry overwrites
                // the earlier one with the same value.
                values[field.Name] = asString;
            }

            return values;
        }

        // Renders the stored DateTime strings of date-typed creation columns in the
        // current culture.
        private void OnCreationGridCustomColumnDisplayText(object sender,
            DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // Only columns whose field name is in _creationCustomDateColumns are reformatted, and
            // every other column keeps the grid's default text.
            if (e.Column == null || !_creationCustomDateColumns.Contains(e.Column.FieldName)) return;
            // A value that is not a string becomes null under "as string", so TryParse fails and
            // the default display text is kept. Unparsable strings are also left unchanged.
            if (DateTime.TryParse(e.Value as string, out DateTime parsed))
            {
                // The "G" format gives the culture's short date followed by its long time.
                e.DisplayText = parsed.ToString("G", CultureInfo.CurrentCulture);
            }
        }

        /**
         * Validates the creation grid: guards against empty next-identifier entries, duplicate
         * (guid, type, identifier) combinations already known to the handler and empty required
         * custom fields. Flushes the grid's pending edit first so the backing DataTable reflects
         * the latest keystrokes.
         */
        private bool ValidateCreationGrid(RevisionTypes revisionType)
        {
            // The grid is filled lazily. If it is still empty after that, there is nothing to
            // check, so the method reports success.
            if (_creationGridData == null) PopulateCreationGrid(revisionType);
            if (_creationGridData == null) return true;

            // flush any in-progress cell edit into the backing DataTable before reading it
            _creationGridView.CloseEditor();
            _creationGridView.UpdateCurrentRow();

            // Rows are checked in table order, and the first failing row ends validation.
            foreach (DataRow row in _creationGridData.Rows)
            {
                var pnpDrawingGuid = row["Guid"] as string;
                // A null Next value counts as empty. Because the value is trimmed, a cell holding
                // only spaces also fails the empty check.
                var nextIdentifier = ((row["Next"] as string) ?? string.Empty).Trim();

                if (string.IsNullOrEmpty(nextIdentifier))
                {
                    // Any revision type other than Version gets the revision wording.
                    string instruction = revisionType == RevisionTypes.Version
                        ? PlantToolsResources.Msg_NextVersionEmpty_MainInstruction
                        : PlantToolsResources.Msg_NextRevisionEmpty_MainInstruction;
                    string message = revisionType == RevisionTypes.Version
                        ? PlantToolsResources.Msg_NextVersionEmpty_Content0
                        : PlantToolsResources.Msg_NextRevisionEmpty_Content0;

                    GenericDialog.ShowError(1407, instruction, message);
                    Log.Error(message);
                    return false;
                }

                // Looks up the stored revisions for this row's drawing guid, which may be null for
                // a project row. A clash needs both the same revision type and an exact,
                // case-sensitive match of the trimmed identifier: for example, "A" does not clash
                // with a stored "a".
                var existing = RevisionsHandler.GetRevisionsByGuid(_reportName, pnpDrawingGuid);
                foreach (var stored in existing)
                {
                    if (stored.RevisionType != revisionType) continue;
                    if (!string.Equals(stored.Number, nextIdentifier)) continue;

                    string instruction = revisionType == RevisionTypes.Version
                        ? PlantToolsResources.Msg_VersionAlreadyExists_MainInstruction
                        : PlantToolsResources.Msg_RevisionAlreadyExists_MainInstruction;
                    string message = revisionType == RevisionTypes.Version
                        ? PlantToolsResources.Msg_VersionAlreadyExists_Content0
                        : PlantToolsResources.Msg_RevisionAlreadyExists_Content0;

                    GenericDialog.ShowError(1408, instruction, message);
                    Log.Error(message);
                    return false;
                }

                // Required custom fields are checked only after both identifier checks for that
                // row have passed.
                if (!ValidateRequiredCustomFields(row)) return false;
            }

            return true;
        }

        // A field is required when AllowDbNull is false. The error names the field's
        // DisplayName (falling back to Name); only columns present in the backing table
        // are checked.
        private bool ValidateRequiredCustomFields(DataRow gridRow)
        {
            // With no fields, row or table, there is nothing required to check, so this returns
            // true.
            if (_creationCustomFields == null || gridRow == null || _creationGridData == null) return true;

            foreach (var field in _creationCustomFields)
            {
                if (field.AllowDbNull) continue;
                if (!_creationGridData.Columns.Contains(field.Name)) continue;

                object raw = gridRow[field.Name];
                // DBNull, null and whitespace-only text all count as empty for a required field.
                string asString = raw == null || raw == DBNull.Value ? null : raw.ToString();
                if (string.IsNullOrWhiteSpace(asString))
                {
                    string displayName = !string.IsNullOrWhiteSpace(field.DisplayName)
                        ? field.DisplayName
                        : field.Name;

                    string message = string.Format(
                        PlantToolsResources.Msg_RequiredRevisionFieldEmpty_Content0,
                        displayName);

                    GenericDialog.ShowError(
                        1413,
                        PlantToolsResources.Msg_RequiredRevisionFieldEmpty_MainInstruction,
                        message);
                    Log.Error(message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sums the query-table and layout-table row counts over all units, counting a null table
        /// as zero and returning zero for a null list. For example, units with 3+5 and 2+0 rows
        /// give 10.
        /// </summary>
        private static int GetTotalStoreRows(IList<RevisionCreationUnit> units)
        {
            int total = 0;
            if (units != null)
            {
                foreach (var unit in units)
                {
                    total += (unit.QueryTable?.Rows.Count ?? 0) + (unit.LayoutTable?.Rows.Count ?? 0);
                }
            }
            return total;
        }

        /**
         * Builds one RCU per creation-grid row, plus a sister version RCU when the active
         * definition makes revisions version masters. Each RCU's query data is filtered to the
         * row's drawing guids, turned into a layout table, and stamped with the row's
         * Next-Identifier and drawing guid.
         */
        private List<RevisionCreationUnit> BuildCreationUnits(RevisionTypes revisionType)
        {
            // Unlike ValidateCreationGrid, this flushes the editor before checking whether the
            // table exists. A null table yields an empty list.
            if (_creationGridData == null) PopulateCreationGrid(revisionType);
            _creationGridView.CloseEditor();
            _creationGridView.UpdateCurrentRow();

            // The primary key columns are fetched once and shared by every layout generator in the
            // loop.
            var autocadPrimaryKeys = ComparisonDataGenerator.GetAutocadPrimaryKeyColumns();
            var units = new List<RevisionCreationUnit>();
            if (_creationGridData == null) return units;

            // When the active definition makes revisions version masters and a Revision is
            // created, a sister Version is created for each row too. It is linked to the new
            // Revision via ParentGuid and numbered with the definition's reset version number.
            var activeDefinition = GetActiveRevisionDefinition();
            // A sister Version is only possible when a Revision is being created, and only when an
            // active definition exists and marks revisions as version masters.
            bool createSisterVersion = revisionType == RevisionTypes.Revision
                                       && activeDefinition != null
                                       && activeDefinition.RevisionIsVersionMaster;
            // The sister number is computed once, so every sister Version in this batch gets the
            // same number.
            string sisterVersionNumber = createSisterVersion
                ? GetMasterResetVersionNumber(Manager.Instance.PRSharedSettings.RevisionSettings, activeDefinition)
                : null;

            foreach (DataRow row in _creationGridData.Rows)
            {
                var pnpDrawingGuid = row["Guid"] as string;      // null or empty: use the full query table
                var nextIdentifier = ((row["Next"] as string) ?? string.Empty).Trim();

                DataTable queryTable;
                if (string.IsNullOrEmpty(pnpDrawingGuid))
                {
                    // Copy gives this unit its own table, so later column population does not
                    // change the shared query table.
                    queryTable = GetQueryTable().Copy();
                }
                else
                {
                    // When the guid resolves to no unit, or to a unit that is not a folder, only
                    // the row's own guid is used.
                    var unit = FindUnit(pnpDrawingGuid);
                    ICollection<string> guids;
                    if (unit != null && unit.IsFolder)
                    {
                        // Folder row: gather every descendant drawing guid so the new
                        // revision covers the whole folder.
                        var collected = new HashSet<string>();
                        CollectDescendantDrawingGuids(unit.Node, collected);
                        guids = collected;
                    }
                    else
                    {
                        guids = new List<string> { pnpDrawingGuid };
                    }
                    // This builds a new table from the rows that FilterByGuids returns for the
                    // collected guids.
                    queryTable = FilterByGuids(GetQueryTable(), guids);
                }

                // The Revision carries the row's type and trimmed identifier into
                // PopulateOldAndNewRevisionColumns. With a null baseline, every row is treated as
                // new.
                var creationRevision = new Revision(revisionType, nextIdentifier);

                // Custom revision field values the user typed in the creation grid.
                var customValues = ReadCreationCustomValues(row);
                // The same dictionary instance is later assigned to the unit and to any sister
                // unit, so a change through one of them is visible in all.
                creationRevision.FieldValues = customValues;

                // No previous revision as baseline.
                Revision.PopulateOldAndNewRevisionColumns(creationRevision, null, queryTable);

                // The layout table is generated from the query table after its revision columns
                // have been populated, so it depends on the call above.
                var layoutTable = new LayoutTableGenerator(_report, true, queryTable, autocadPrimaryKeys).Generate();

                // An empty drawing guid is normalised to null, and the unit's Name comes from the
                // row's Source column.
                var unitOut = new RevisionCreationUnit
                {
                    RevisionType = revisionType,
                    Number = nextIdentifier,
                    PnPDrawingGuid = string.IsNullOrEmpty(pnpDrawingGuid) ? null : pnpDrawingGuid,
                    Name = row["Source"] as string,
                    QueryTable = queryTable,
                    LayoutTable = layoutTable,
                };
                // Keep the custom field values with the creation unit.
                unitOut.CustomFieldValues = customValues;
                units.Add(unitOut);

                // The Revision unit must have a RecordGuid before the sister unit is built,
                // because the sister copies it as ParentGuid.
                if (createSisterVersion)
                {
                    // Id linking the sister RCU to the new Revision RCU.
                    if (string.IsNullOrEmpty(unitOut.RecordGuid))
                        unitOut.RecordGuid = Guid.NewGuid().ToString("B");

                    // Own copy of the query table for the sister RCU.
                    DataTable versionQueryTable = queryTable.Copy();

                    // The sister revision uses the Version type, the shared reset number and the
                    // same custom values as the Revision.
                    var sisterRevision = new Revision(RevisionTypes.Version, sisterVersionNumber)
                    {
                        FieldValues = customValues,
                    };
                    Revision.PopulateOldAndNewRevisionColumns(sisterRevision, null, versionQueryTable);
                    var sisterLayoutTable = new LayoutTableGenerator(
                        _report,
                        true,
                        versionQueryTable,
                        autocadPrimaryKeys).Generate();

                    // The sister gets its own fresh brace-formatted RecordGuid. Its ParentGuid
                    // ties it to the Revision unit built just above, and it keeps the same drawing
                    // guid and name.
                    var sisterUnit = new RevisionCreationUnit
                    {
                        RevisionType = RevisionTypes.Version,
                        Number = sisterVersionNumber,
                        PnPDrawingGuid = unitOut.PnPDrawingGuid,
                        Name = unitOut.Name,
                        QueryTable = versionQueryTable,
                        LayoutTable = sisterLayoutTable,
                        RecordGuid = Guid.NewGuid().ToString("B"),
                        ParentGuid = unitOut.RecordGuid,
                    };
                    // This shares the Revision unit's dictionary rather than copying it.
                    sisterUnit.CustomFieldValues = unitOut.CustomFieldValues;
                    // Each sister is added right after its Revision, so two rows give the order
                    // R1, V1, R2, V2. This doubles the unit count compared with rows.
                    units.Add(sisterUnit);
                }
            }
            return units;
        }

        #endregion


        #region COMPARE GRID

        /// <summary>
        /// Creates the compare grid and its view inside a BeginInit/EndInit pair, and makes it
        /// editable without allowing rows to be added, deleted or sorted. It also wires the per-row
        /// editor, editor-gating, styling and tooltip handlers. The grid starts hidden, and this
        /// method never shows it.
        /// </summary>
        private void BuildCompareGrid()
        {
            // Hide + remove the legacy Label/ComboBox pair; the grid will supersede them.
            RemoveLegacyCompareControls();

            _compareGrid = new GridControl();
            _compareGridView = new GridView();
            ((System.ComponentModel.ISupportInitialize)(_compareGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_compareGridView)).BeginInit();
            _compareGrid.MainView = _compareGridView;
            _compareGrid.ViewCollection.AddRange(new BaseView[] { _compareGridView });
            _compareGrid.Dock = DockStyle.Fill;
            // Fixed height so the grid doesn't take over the panel's free space.
            _compareGrid.MinimumSize = new Size(0, 100);
            _compareGrid.MaximumSize = new Size(0, 100);
            _compareGrid.Visible = false;
            _compareGridView.GridControl = _compareGrid;
            _compareGridView.OptionsBehavior.Editable = true;
            _compareGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            _compareGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            _compareGridView.OptionsView.ShowGroupPanel = false;
            _compareGridView.OptionsView.ShowIndicator = false;
            // With sorting disabled, and with no group panel, row handles stay equal to indices
            // into _compareRows, which every handler below relies on.
            _compareGridView.OptionsCustomization.AllowSort = false;
            _compareGridView.CustomRowCellEdit += OnCompareGridCustomRowCellEdit;
            _compareGridView.ShowingEditor += OnCompareGridShowingEditor;
            _compareGridView.RowStyle += OnCompareGridRowStyle;

            // A single read-only text editor, kept in the grid's repository, is shared by the
            // Previous and Newer cells of every inactive row.
            _compareReadOnlyEditor = new RepositoryItemTextEdit();
            _compareReadOnlyEditor.ReadOnly = true;
            _compareGrid.RepositoryItems.Add(_compareReadOnlyEditor);

            // The tooltip controller explains on inactive rows why compare is not
            // possible for that source.
            var toolTipController = new DevExpress.Utils.ToolTipController();
            toolTipController.GetActiveObjectInfo += OnCompareGridGetActiveObjectInfo;
            _compareGrid.ToolTipController = toolTipController;

            // Placed in row 11, spanning five columns.
            _prePrintTableLayoutPanel.Controls.Add(_compareGrid, 1, 11);
            // The grid starts in column 1 of the layout panel.
            _prePrintTableLayoutPanel.SetColumnSpan(_compareGrid, 5);

            ((System.ComponentModel.ISupportInitialize)(_compareGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_compareGrid)).EndInit();
        }

        /// <summary>
        /// Hides the two label and combo-box pairs and takes them out of the layout panel, freeing
        /// their cells for the compare grid.
        /// </summary>
        private void RemoveLegacyCompareControls()
        {
            var legacyControls = new System.Windows.Forms.Control[]
            {
                _previousVersionRevisionLabel,
                _previousVersionRevisionComboBox,
                _newerVersionRevisionLabel,
                _newerVersionRevisionComboBox,
            };
            foreach (var control in legacyControls)
            {
                control.Visible = false;
                _prePrintTableLayoutPanel.Controls.Remove(control);
            }
        }

        private void PopulateCompareGrid()
        {
            // Nothing is built until _classified is set. Otherwise the table and _compareRows are
            // rebuilt from scratch on every call.
            if (!_classified) return;

            _compareRows = new List<CompareRowInfo>();
            _compareGridData = new DataTable();
            _compareGridData.Columns.Add("Source", typeof(string));
            _compareGridData.Columns.Add("Previous", typeof(string));
            _compareGridData.Columns.Add("Newer", typeof(string));
            _compareGridData.Columns.Add("Guid", typeof(string));

            // Strip editors left behind by a previous invocation of this method so repeated
            // LoadForm calls don't leak combobox repositories into the container.
            for (int i = _compareGrid.RepositoryItems.Count - 1; i >= 0; i--)
            {
                // Only combo-box repository items are removed, so the shared read-only text editor
                // stays registered.
                if (_compareGrid.RepositoryItems[i] is RepositoryItemComboBox)
                {
                    _compareGrid.RepositoryItems.RemoveAt(i);
                }
            }

            // A project source gives a single row with a null guid. Otherwise there is one row per
            // selection unit, in selection order.
            if (_isProjectSource)
            {
                AddCompareRow(PlantToolsResources.Project, null);
            }
            else
            {
                foreach (var unit in _selectionUnits)
                {
                    AddCompareRow(unit.Name, unit.Guid);
                }
            }

            // PopulateColumns must run after DataSource is set, so that the column lookups by name
            // below find the four table columns.
            _compareGrid.DataSource = _compareGridData;
            _compareGridView.PopulateColumns();
            _compareGridView.Columns["Source"].Caption = PlantToolsResources.Source;
            _compareGridView.Columns["Source"].OptionsColumn.AllowEdit = false;
            _compareGridView.Columns["Previous"].Caption = PlantToolsResources.PreviousVersionRevisionColumn;
            _compareGridView.Columns["Newer"].Caption = PlantToolsResources.NewerVersionRevisionColumn;
            _compareGridView.Columns["Guid"].Visible = false;
            _compareGridView.BestFitColumns();
        }

        // Adds one compare row per source (project or selected drawing). The display strings are
        // pre-computed and mirrored into a per-row RepositoryItemComboBox.
        private void AddCompareRow(string name, string guid)
        {
            // Revisions are sorted oldest first by DateTime, so the last two entries are the two
            // newest ones.
            var revisions = RevisionsHandler.GetRevisionsByGuid(_reportName, guid);
            revisions.Sort(CompareRevisionsByDate);

            var info = new CompareRowInfo
            {
                Guid = guid,
                Name = name,
                Revisions = revisions,
                Active = revisions.Count >= 2,
                ByDisplay = new Dictionary<string, Revision>(),
                Editor = new RepositoryItemComboBox(),
            };
            info.Editor.TextEditStyle = TextEditStyles.DisableTextEditor;

            // The same DisplayText can occur more than once; the first revision with it is
            // kept, so the editor items and the ByDisplay lookup stay in lock-step.
            foreach (var revision in revisions)
            {
                string display = revision.DisplayText;
                if (info.ByDisplay.ContainsKey(display)) continue; // duplicate DisplayText; first wins
                info.ByDisplay[display] = revision;
                info.Editor.Items.Add(display);
            }
            // Registering the editor in the grid's repository is what allows PopulateCompareGrid
            // to find and remove it on the next refill.
            _compareGrid.RepositoryItems.Add(info.Editor);

            string previousText;
            string newerText;
            // For revisions dated A<B<C, Previous defaults to B and Newer to C. With one revision,
            // Previous shows a placeholder and Newer shows that revision. With none, both cells
            // show placeholders.
            if (revisions.Count >= 2)
            {
                previousText = revisions[revisions.Count - 2].DisplayText;
                newerText = revisions[revisions.Count - 1].DisplayText;
            }
            else if (revisions.Count == 1)
            {
                previousText = PlantToolsResources.NoPreviousVersionAvailable;
                newerText = revisions[0].DisplayText;
            }
            else
            {
                previousText = PlantToolsResources.NoPreviousVersionAvailable;
                newerText = PlantToolsResources.NoVersionAvailable;
            }

            // The table row and its CompareRowInfo are appended together, which keeps their
            // indices aligned.
            _compareGridData.Rows.Add(name, previousText, newerText, guid);
            _compareRows.Add(info);
        }

        /// <summary>
        /// Orders revisions by ascending DateTime. Equal dates compare as 0, and because List.Sort
        /// is unstable, such revisions have no fixed relative order.
        /// </summary>
        private static int CompareRevisionsByDate(Revision a, Revision b)
        {
            return DateTime.Compare(a.DateTime, b.DateTime);
        }

        /// <summary>
        /// Maps the text in a Previous or Newer cell back to a Revision through the row's ByDisplay
        /// lookup. It returns null for an index out of range, empty text, or text with no entry,
        /// such as a placeholder.
        /// </summary>
        private Revision ResolveCompareRevision(int rowIndex, string column)
        {
            if (_compareGridData == null || rowIndex < 0 || rowIndex >= _compareGridData.Rows.Count) return null;
            string display = _compareGridData.Rows[rowIndex][column] as string;
            if (string.IsNullOrEmpty(display)) return null;
            // Because the first revision with a given DisplayText wins, a later revision sharing
            // that text always resolves to the earlier one.
            if (_compareRows[rowIndex].ByDisplay.TryGetValue(display, out var rev))
            {
                return rev;
            }
            return null;
        }

        // Merges two tables by unioning their rows; if one of them is null the other is
        // returned.
        private static DataTable AppendTable(DataTable accumulated, DataTable toAppend)
        {
            // When both tables are null, the result is null.
            if (toAppend == null) return accumulated;
            if (accumulated == null) return toAppend;
            return RevisionDatabaseUtil.MergeDataTables(new List<DataTable> { accumulated, toAppend });
        }

        private bool ValidateCompareGrid()
        {
            // The grid is filled lazily and the pending edit is flushed, so the checks read the
            // user's latest choices.
            if (_compareGridData == null) PopulateCompareGrid();
            _compareGridView.CloseEditor();
            _compareGridView.UpdateCurrentRow();

            int activeRows = 0;
            for (int i = 0; i < _compareRows.Count; i++)
            {
                // Inactive rows and rows where either choice does not resolve are skipped and are
                // not counted as active.
                if (!_compareRows[i].Active) continue;

                var previous = ResolveCompareRevision(i, "Previous");
                var newer = ResolveCompareRevision(i, "Newer");
                if (previous == null || newer == null) continue;

                activeRows++;
                // Two revisions are "the same" when their stored RecordGuids match. Without
                // RecordGuids, the (Number, RevisionType) tuple is compared instead.
                bool samePersisted = !string.IsNullOrEmpty(previous.RecordGuid)
                                     && !string.IsNullOrEmpty(newer.RecordGuid)
                    ? string.Equals(previous.RecordGuid, newer.RecordGuid)
                    : (previous.RevisionType == newer.RevisionType
                       && string.Equals(previous.Number, newer.Number));
                // The first row that picks the same revision twice fails the whole validation.
                if (samePersisted)
                {
                    GenericDialog.ShowError(
                        1409,
                        PlantToolsResources.Msg_SameVersionRevision_MainInstruction,
                        PlantToolsResources.Msg_SameVersionRevision_Content0);
                    Log.Error(PlantToolsResources.Msg_SameVersionRevision_Content0);
                    return false;
                }
            }

            // At least one row must yield a valid pair. Otherwise the user is asked to select
            // versions or revisions.
            if (activeRows == 0)
            {
                GenericDialog.ShowError(
                    1410,
                    PlantToolsResources.Msg_SelectVersionsRevisions_MainInstruction,
                    PlantToolsResources.Msg_SelectVersionsRevisions_Content0);
                Log.Error(PlantToolsResources.Msg_SelectVersionsRevisions_Content0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the Previous and Newer cells of active rows that row's own combo box, and the
        /// shared read-only editor for inactive rows. Other columns keep their default editor.
        /// </summary>
        private void OnCompareGridCustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (_compareRows == null || e.RowHandle < 0 || e.RowHandle >= _compareRows.Count) return;
            if (e.Column.FieldName != "Previous" && e.Column.FieldName != "Newer") return;

            var info = _compareRows[e.RowHandle];
            e.RepositoryItem = info.Active ? (RepositoryItem)info.Editor : _compareReadOnlyEditor;
        }

        private void OnCompareGridShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The focused row decides the outcome, and editing is cancelled for every cell of an
            // inactive row.
            int rowHandle = _compareGridView.FocusedRowHandle;
            if (_compareRows == null || rowHandle < 0 || rowHandle >= _compareRows.Count) return;
            if (!_compareRows[rowHandle].Active) e.Cancel = true;
        }

        /// <summary>
        /// Greys out inactive rows with the system control and gray-text colours. Active rows keep
        /// the default appearance.
        /// </summary>
        private void OnCompareGridRowStyle(object sender, RowStyleEventArgs e)
        {
            if (_compareRows == null || e.RowHandle < 0 || e.RowHandle >= _compareRows.Count) return;
            if (!_compareRows[e.RowHandle].Active)
            {
                e.Appearance.BackColor = SystemColors.Control;
                e.Appearance.ForeColor = SystemColors.GrayText;
            }
        }

        // Tooltip attached to the compare grid via ToolTipController. Shows the
        // CompareImpossible* string only when the cursor is over an inactive row so users
        // see the "no compare available for this source" reason rather than a generic
        // grid-wide hint.
        private void OnCompareGridGetActiveObjectInfo(
            object sender,
            DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The handler responds only when the controller asks about this grid and the rows have
            // been built.
            if (_compareRows == null || !ReferenceEquals(e.SelectedControl, _compareGrid)) return;

            try
            {
                var hitInfo = _compareGridView.CalcHitInfo(e.ControlMousePosition);
                if (!hitInfo.InRowCell || hitInfo.RowHandle < 0 || hitInfo.RowHandle >= _compareRows.Count) return;

                var info = _compareRows[hitInfo.RowHandle];
                if (info.Active) return;

                // An inactive row has either no revisions or exactly one, and the tooltip text
                // distinguishes those two cases.
                string text = info.Revisions.Count == 0
                    ? PlantToolsResources.CompareImpossibleNoVersion
                    : PlantToolsResources.CompareImpossibleNoPrevious;

                // Stable object id keyed by row handle so the controller can reuse the
                // tooltip info across mouse moves within the same row.
                object objectId = "cmp" + hitInfo.RowHandle;
                e.Info = new DevExpress.Utils.ToolTipControlInfo(objectId, text);
            }
            catch (Exception)
            {
                // Swallow — tooltips are best-effort and shouldn't surface unrelated grid errors.
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// When disposing, disposes the components container if it exists, then always calls the
        /// base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
