/*
 * Drives the pre-print dialog for a report. Radio-button handlers switch the dialog between no
 * version, new version, new revision and compare modes, and each switch refreshes the creation or
 * compare grid. The Create button runs the chosen action with a report script permission that is
 * reset to Deny afterwards, and the closing handler stores the final choices in fields.
 * ClassifySelection turns the checked tree nodes into folder or drawing selection units and sets
 * _classified. PopulateCreationGrid relies on that flag and on the query table's drawing-GUID
 * column to build one row per unit that owns data, with its last number and suggested next number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionSettings;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList.Nodes;
using Security = DevExpress.XtraReports.Security;

namespace FenroNor.PlantReporter.Revisions
{
    public partial class PrePrintForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Returns false after showing one error dialog and writing one log entry, or true when the
        /// table has data and every required column. Only the first failure found is reported.
        /// </summary>
        private static bool IsQueryTableValid(DataTable queryTable)
        {
            // A null table, a table with no rows and a table with no columns are all rejected in
            // the same way, under error code 751.
            if (queryTable == null || queryTable.Rows.Count == 0 || queryTable.Columns.Count == 0)
            {
                string instruction = PlantToolsResources.Msg_QueryTableNoData_MainInstruction;
                string content0 = PlantToolsResources.Msg_QueryTableNoData_Content0;
                string content1 = PlantToolsResources.Msg_QueryTableNoData_Content1;
                // The two message parts are joined with "|" into a single content string, which is
                // passed to the dialog and also logged.
                string content = string.Join("|", new List<string> {content0, content1});
                const int errorCode = 751;
                GenericDialog.ShowError(errorCode, instruction, content);
                Log.Error(content);
                return false;
            }
            // The required set is the AutoCAD primary-key columns followed by the old/new revision
            // columns. AddRange appends to the list returned by the first call.
            List<string> columnNames = ComparisonDataGenerator.GetAutocadPrimaryKeyColumns();
            columnNames.AddRange(Revision.GetOldAndNewRevisionColumns());
            // Columns are checked in list order, so the error under code 752 names the first
            // missing column only.
            foreach (string columnName in columnNames)
            {
                if (!queryTable.Columns.Contains(columnName))
                {
                    string instruction = PlantToolsResources.Msg_PrimaryKeyColumnNotFound_MainInstruction;
                    string content0 = string.Format(PlantToolsResources.Msg_PrimaryKeyColumnNotFound_Content0, columnName);
                    string content = string.Join("|", new List<string> {content0});
                    const int errorCode = 752;
                    GenericDialog.ShowError(errorCode, instruction, content);
                    Log.Error(content);
                    return false;
                }
            }
            return true;
        }

        #region Version/revision - events

        /// <summary>
        /// Each mode handler acts only when its own button is checked, so a button that is being
        /// cleared does nothing. The newly checked one then sets all three control groups and
        /// refreshes the grids once.
        /// </summary>
        private void OnCreateNoVersionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_createNoVersionRadioButton.Checked)
            {
                SetControlsStateForCreateVersion(false);
                SetControlsStateForCreateRevision(false);
                SetControlsStateForCompareVersionsRevisions(false);
                RefreshCreationGrid();
            }
        }

        private void OnCreateNewVersionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_createNewVersionRadioButton.Checked)
            {
                SetControlsStateForCreateVersion(true);
                SetControlsStateForCreateRevision(false);
                SetControlsStateForCompareVersionsRevisions(false);
                RefreshCreationGrid();
            }
        }

        private void OnCreateNewRevisionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_createNewRevisionRadioButton.Checked)
            {
                SetControlsStateForCreateVersion(false);
                SetControlsStateForCreateRevision(true);
                SetControlsStateForCompareVersionsRevisions(false);
                RefreshCreationGrid();
            }
        }

        private void OnCompareVersionsRevisionsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_compareVersionsRevisionsRadioButton.Checked)
            {
                SetControlsStateForCreateVersion(false);
                SetControlsStateForCreateRevision(false);
                SetControlsStateForCompareVersionsRevisions(true);
                RefreshCreationGrid();
            }
        }

        #endregion

        #region Values - events

        /// <summary>
        /// A disabled radio button counts as not selected, so the old/new value controls switch off
        /// even if the button still shows as checked.
        /// </summary>
        private void OnValuesShowOldAndNewRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            bool showOldAndNewValues = _valuesShowOldAndNewRadioButton.Enabled && _valuesShowOldAndNewRadioButton.Checked;
            SetControlsStateForOldAndNewValues(showOldAndNewValues);
        }

        /// <summary>
        /// The delimiter text box is editable only while the delimiter option is both enabled and
        /// checked.
        /// </summary>
        private void OnValuesDelimiterRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            bool showDelimiterValues = _valuesDelimiterRadioButton.Enabled && _valuesDelimiterRadioButton.Checked;
            _valuesDelimiterTextBox.Enabled = showDelimiterValues;
        }

        #endregion

        #region Buttons - events

        /// <summary>
        /// The dialog closes with OK only when the chosen action reports success. On failure or an
        /// exception it stays open, so the user can change the selection and try again.
        /// </summary>
        private void OnCreateButton_Click(object sender, EventArgs e)
        {
            // ValidateSelection runs before any script permission is changed. When it fails, the
            // handler leaves permissions as they were and returns.
            if (!ValidateSelection())
            {
                return;
            }
            bool isValid = false;
            try
            {
                // No-version mode needs no report action and counts as success straight away. The
                // finally block still resets the permission to Deny.
                if (_createNoVersionRadioButton.Checked)
                {
                    isValid = true;
                }
                if (!isValid)
                {
                    // The AllowSqlScriptsInReports setting selects Unrestricted or Deny script
                    // execution for the length of the create or compare call only.
                    if (Manager.Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports)
                    {
                        Security.ScriptPermissionManager newManager =
                            new Security.ScriptPermissionManager(Security.ExecutionMode.Unrestricted);
                        Manager.SetScriptPermission(newManager);
                    }
                    else
                    {
                        Security.ScriptPermissionManager newManager =
                            new Security.ScriptPermissionManager(Security.ExecutionMode.Deny);
                        Manager.SetScriptPermission(newManager);
                    }
                    // Handle or Compare (one branch, not both)
                    isValid = _compareVersionsRevisionsRadioButton.Checked ? HandleCompare() : HandleCreate();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the action is shown with code 753 and logged. isValid is
                // cleared so the dialog is not closed.
                const int errorCode = 753;
                string instruction = PlantToolsResources.ErrorText;
                GenericDialog.ShowError(errorCode, ex, instruction);
                Log.Error(ex.Message, ex);
                isValid = false;
            }
            finally
            {
                // The permission is reset to Deny on every path, including success, failure and
                // exception, so the Unrestricted mode never outlasts this click.
                Security.ScriptPermissionManager manager =
                    new Security.ScriptPermissionManager(Security.ExecutionMode.Deny);
                Manager.SetScriptPermission(manager);
            }
            if (isValid)
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Cancel sets the result before Close so callers that read DialogResult see Cancel.
        /// </summary>
        private void OnCancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
        /// Copies the radio states and the two chosen revisions into fields when the form closes,
        /// so they stay available after the controls are gone. This runs for OK and Cancel alike.
        /// </summary>
        private void OnPrePrintForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _createNoVersionRadioButtonChecked = _createNoVersionRadioButton.Checked;
            _createNewVersionRadioButtonChecked = _createNewVersionRadioButton.Checked;
            _createNewRevisionRadioButtonChecked = _createNewRevisionRadioButton.Checked;
            _compareVersionsRevisionsRadioButtonChecked = _compareVersionsRevisionsRadioButton.Checked;

            // The combo's EditValue is a key. GetDataSourceRowByKeyValue maps it back to the bound
            // row, and the "as" cast yields null when no row matches or the row is not a Revision.
            _previousVersionRevision = _previousVersionRevisionComboBox.Properties.GetDataSourceRowByKeyValue(_previousVersionRevisionComboBox.EditValue) as Revision;
            _newerVersionRevision = _newerVersionRevisionComboBox.Properties.GetDataSourceRowByKeyValue(_newerVersionRevisionComboBox.EditValue) as Revision;
        }

        private void OnPrePrintForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnPrePrintForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Both help events end here. The built-in help viewer is tried first, and the help source
        /// is then opened with the shell as a fallback.
        /// </summary>
        private void ShowHelp()
        {
            string helpFilePath = PlantToolsResources.PRPrePrintForm_HelpSource;
            try
            {
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpFilePath);
            }
            catch (Exception)
            {
                // If the shell cannot open the path either, the exception is swallowed and no help
                // appears. The form is not interrupted.
                try
                {
                    System.Diagnostics.Process.Start(helpFilePath);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

        #region Creation per folder/drawing

        /// <summary>
        /// Classifies the TreeView check selection into folder/drawing selection units: when all
        /// drawings of a project folder are checked, the folder is one unit, otherwise each checked
        /// drawing is a unit. For per-drawing PDF output every checked drawing is a unit. Project data,
        /// and queries without a drawing-GUID column, are handled project-wide with no units.
        /// </summary>
        private void ClassifySelection()
        {
            // The flag is set before any early return, so PopulateCreationGrid treats the
            // selection as classified even when it ends up project-wide with an empty unit list.
            _classified = true;
            _selectionUnits = new List<SelectionUnit>();

            _isProjectSource = UseProjectData;
            // With project data, or with no tree nodes, the unit list stays empty. The creation
            // grid then shows a single Project row.
            if (_isProjectSource || TreeNodes == null)
            {
                return;
            }

            // A query without a drawing-GUID column is treated as project data.
            if (GetDrawingGuidColumn(GetQueryTable()) == null)
            {
                _isProjectSource = true;
                return;
            }

            // One recursive pass fills both lists. Fully checked folders that are not inside
            // another fully checked folder go into completeFolders, and every checked drawing goes
            // into checkedDrawings.
            List<TreeListNode> completeFolders = new List<TreeListNode>();
            List<TreeListNode> checkedDrawings = new List<TreeListNode>();
            CollectNodes(TreeNodes, completeFolders, checkedDrawings, false);

            // In per-drawing and per-object output, folders are ignored and every checked drawing
            // becomes its own unit. The seen set drops repeated GUIDs.
            bool perPdfMode = OutputType == OutputType.OneReportPerDrawing
                              || OutputType == OutputType.OneReportPerObject;
            HashSet<string> seen = new HashSet<string>();
            if (perPdfMode)
            {
                foreach (TreeListNode drawingNode in checkedDrawings)
                {
                    AddDrawingUnit(drawingNode, seen);
                }
                return;
            }

            // Folder units are added first and their drawing GUIDs collected, so a checked drawing
            // inside a complete folder is skipped. It only becomes its own unit if no folder
            // covers it.
            HashSet<string> coveredByFolder = new HashSet<string>();
            foreach (TreeListNode folderNode in completeFolders)
            {
                AddFolderUnit(folderNode, seen, coveredByFolder);
            }
            foreach (TreeListNode drawingNode in checkedDrawings)
            {
                // A drawing without a GUID is passed on, and AddDrawingUnit rejects it there.
                string guid = NodeGuid(drawingNode);
                if (string.IsNullOrEmpty(guid) || !coveredByFolder.Contains(guid))
                {
                    AddDrawingUnit(drawingNode, seen);
                }
            }
        }

        /// <summary>
        /// insideCompleteFolder becomes true below the first checked folder. Nested checked folders
        /// are then not added again, but checked drawings at any depth are still collected. Nodes
        /// that are neither folders nor drawings are walked through without changing the flag.
        /// </summary>
        private void CollectNodes(TreeListNodes nodes, List<TreeListNode> completeFolders,
            List<TreeListNode> checkedDrawings, bool insideCompleteFolder)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node.Tag is FolderProjectItem)
                {
                    // Only a folder whose CheckState is Checked counts as complete. A partly
                    // checked (Indeterminate) folder is walked like any container.
                    if (!insideCompleteFolder && node.CheckState == CheckState.Checked)
                    {
                        completeFolders.Add(node);
                        CollectNodes(node.Nodes, completeFolders, checkedDrawings, true);
                    }
                    else
                    {
                        CollectNodes(node.Nodes, completeFolders, checkedDrawings, insideCompleteFolder);
                    }
                }
                else if (node.Tag is DrawingFileProjectItem)
                {
                    if (node.CheckState == CheckState.Checked)
                    {
                        checkedDrawings.Add(node);
                    }
                }
                else
                {
                    CollectNodes(node.Nodes, completeFolders, checkedDrawings, insideCompleteFolder);
                }
            }
        }

        /// <summary>
        /// Adds a drawing unit only for a non-empty GUID not already in seen. HashSet.Add returns
        /// false for a repeat, so each GUID yields one unit at most.
        /// </summary>
        private void AddDrawingUnit(TreeListNode node, HashSet<string> seen)
        {
            string guid = NodeGuid(node);
            if (string.IsNullOrEmpty(guid) || !seen.Add(guid))
            {
                return;
            }
            _selectionUnits.Add(new SelectionUnit {IsFolder = false, Guid = guid, Name = NodeName(node), Node = node});
        }

        /// <summary>
        /// Records every descendant drawing GUID of the folder as covered, whether or not that
        /// drawing is checked, and then adds the folder as one unit.
        /// </summary>
        private void AddFolderUnit(TreeListNode node, HashSet<string> seen, HashSet<string> coveredByFolder)
        {
            HashSet<string> folderGuids = new HashSet<string>();
            CollectDescendantDrawingGuids(node, folderGuids);
            foreach (string guid in folderGuids)
            {
                coveredByFolder.Add(guid);
            }

            string folderGuid = NodeGuid(node);
            // A folder without its own GUID cannot be a unit, so each descendant drawing becomes a
            // drawing unit instead, still deduplicated through seen.
            if (string.IsNullOrEmpty(folderGuid))
            {
                foreach (TreeListNode drawingNode in DescendantDrawingNodes(node))
                {
                    AddDrawingUnit(drawingNode, seen);
                }
                return;
            }

            _selectionUnits.Add(new SelectionUnit {IsFolder = true, Guid = folderGuid, Name = NodeName(node), Node = node});

            // Record the folder name for each covered drawing GUID that has none yet.
            string folderName = NodeName(node);
            // The first folder that covers a drawing GUID keeps its name in
            // FolderNamesByDrawingGuid. Later folders do not overwrite it.
            foreach (string drawingGuid in folderGuids)
            {
                if (!string.IsNullOrEmpty(drawingGuid) && !FolderNamesByDrawingGuid.ContainsKey(drawingGuid))
                {
                    FolderNamesByDrawingGuid[drawingGuid] = folderName;
                }
            }
        }

        /// <summary>
        /// Drawings without a GUID are skipped, so the set holds only non-empty GUIDs in their raw
        /// form.
        /// </summary>
        private void CollectDescendantDrawingGuids(TreeListNode folderNode, HashSet<string> guids)
        {
            foreach (TreeListNode drawingNode in DescendantDrawingNodes(folderNode))
            {
                string guid = NodeGuid(drawingNode);
                if (!string.IsNullOrEmpty(guid))
                {
                    guids.Add(guid);
                }
            }
        }

        /// <summary>
        /// Walks depth-first and lazily. A drawing node is yielded and its own children are
        /// searched too, so drawings nested under drawings are also returned.
        /// </summary>
        private IEnumerable<TreeListNode> DescendantDrawingNodes(TreeListNode node)
        {
            foreach (TreeListNode child in node.Nodes)
            {
                if (child.Tag is DrawingFileProjectItem)
                {
                    yield return child;
                }
                foreach (TreeListNode descendant in DescendantDrawingNodes(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Returns null when the node's Tag is not a ProjectItem, and callers treat that like an
        /// empty GUID.
        /// </summary>
        private static string NodeGuid(TreeListNode node)
        {
            ProjectItem projectItem = node.Tag as ProjectItem;
            return projectItem == null ? null : projectItem.Guid;
        }

        /// <summary>
        /// The set of drawing GUIDs that own rows in the query table, normalized, or null when the
        /// table has no drawing-GUID column at all.
        /// </summary>
        private static HashSet<string> GetPresentDrawingGuids(DataTable table)
        {
            string guidColumn = GetDrawingGuidColumn(table);
            if (guidColumn == null)
            {
                return null;
            }
            // The set ignores case, and each value is first normalized. For example, a braced GUID
            // and the same GUID in hyphenated form land in the set as one entry.
            HashSet<string> guids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in table.Rows)
            {
                object value = row[guidColumn];
                if (value != null && value != DBNull.Value)
                {
                    // DBNull and null cells are skipped. Strings that do not parse are kept as
                    // they are, and empty strings are dropped.
                    string guid = NormalizeGuidKey(value.ToString());
                    if (!string.IsNullOrEmpty(guid))
                    {
                        guids.Add(guid);
                    }
                }
            }
            return guids;
        }

        /// <summary>
        /// Whether a selection unit owns at least one row of the query table. A drawing unit owns its
        /// own GUID's rows; a folder unit owns the union of its drawing descendants' rows.
        /// </summary>
        private bool UnitHasData(SelectionUnit unit, HashSet<string> presentGuids)
        {
            // Without a unit or a drawing-GUID column there is nothing to test against, so the
            // unit is assumed to have data and keeps its grid row.
            if (unit == null || presentGuids == null)
            {
                return true;
            }
            HashSet<string> unitGuids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (unit.IsFolder)
            {
                // Folder membership is worked out again from the tree on each call, so it follows
                // the folder's current descendants rather than only its checked ones.
                CollectDescendantDrawingGuids(unit.Node, unitGuids);
            }
            else if (!string.IsNullOrEmpty(unit.Guid))
            {
                unitGuids.Add(unit.Guid);
            }
            foreach (string guid in unitGuids)
            {
                // The unit's GUIDs are normalized the same way as presentGuids, so format
                // differences between the tree and the table do not prevent a match. The first
                // match returns true.
                if (presentGuids.Contains(NormalizeGuidKey(guid)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses a raw GUID string and returns normalized "D" format ("8-4-4-4-12", lowercase), so
        /// GUIDs of different string formats compare equal. Returns null for empty, and the raw string
        /// when it does not parse.
        /// </summary>
        private static string NormalizeGuidKey(string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return null;
            }
            try
            {
                // The Guid constructor accepts the common string layouts and throws for anything
                // else. "D" then writes the 36-character hyphenated form.
                Guid parsed = new Guid(guid);
                return parsed.ToString("D");
            }
            catch (Exception)
            {
                // An unparseable value is returned unchanged, so it can still match an identical
                // raw string in the case-insensitive set.
                return guid;
            }
        }

        /// <summary>
        /// Uses the text of the node's first column as the unit name.
        /// </summary>
        private static string NodeName(TreeListNode node)
        {
            return node.GetDisplayText(0);
        }

        /// <summary>
        /// Linear search over _selectionUnits that returns the first unit whose GUID matches, or
        /// null when none does or before classification has filled the list.
        /// </summary>
        private SelectionUnit FindUnit(string guid)
        {
            foreach (SelectionUnit unit in _selectionUnits)
            {
                if (StringUtils.AreGuidsEqual(unit.Guid, guid))
                {
                    return unit;
                }
            }
            return null;
        }
        #region Query table/rows filtering

        /// <summary>
        /// The query's drawing-GUID column, the plain column first then the joined one, or null when
        /// the table has no drawing-GUID column at all.
        /// </summary>
        private static string GetDrawingGuidColumn(DataTable table)
        {
            if (table == null)
            {
                return null;
            }
            // When both columns exist, the plain drawing-GUID column wins over the joined one.
            if (table.Columns.Contains(PnPDrawingGuidColumn))
            {
                return PnPDrawingGuidColumn;
            }
            if (table.Columns.Contains(PnPDrawingGuidJoinedColumn))
            {
                return PnPDrawingGuidJoinedColumn;
            }
            return null;
        }

        /// <summary>
        /// Returns a table with the source's schema holding only rows whose drawing GUID matches
        /// one of the given GUIDs. The source table is left unchanged.
        /// </summary>
        private static DataTable FilterByGuids(DataTable source, ICollection<string> guids)
        {
            // Clone copies the columns and constraints but no rows. A table without a GUID column
            // therefore comes back empty rather than unfiltered.
            DataTable filtered = source.Clone();
            string guidColumn = GetDrawingGuidColumn(source);
            if (guidColumn == null)
            {
                return filtered;
            }
            foreach (DataRow row in source.Rows)
            {
                object value = row[guidColumn];
                if (value == null || value == DBNull.Value)
                {
                    continue;
                }
                string rowGuid = value.ToString();
                // Each row is compared with every GUID until the first match. The break makes sure
                // a row is imported once even if several GUIDs match it.
                foreach (string guid in guids)
                {
                    if (StringUtils.AreGuidsEqual(rowGuid, guid))
                    {
                        filtered.ImportRow(row);
                        break;
                    }
                }
            }
            return filtered;
        }

        /// <summary>
        /// Creation grid: one editable row per selection unit, carrying the name and the last, next
        /// and custom revision fields.
        /// </summary>
        private void BuildCreationGrid()
        {
            // The single-value version and revision controls are removed first, so the grid takes
            // over their part of the layout panel.
            RemoveLegacyCreationControls();

            // The control and its view are wrapped in BeginInit/EndInit, so the property changes
            // below are applied as one batch when EndInit runs.
            _creationGrid = new DevExpress.XtraGrid.GridControl();
            _creationGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(_creationGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_creationGridView)).BeginInit();

            _creationGrid.MainView = _creationGridView;
            _creationGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]
            {
                _creationGridView
            });
            _creationGrid.Dock = DockStyle.Fill;
            // Spans columns 1-5 and rows 4-5 of the layout panel.
            _creationGrid.MinimumSize = new System.Drawing.Size(0, 100);
            // Equal minimum and maximum heights fix the grid at 100 pixels. A width of 0 leaves
            // the width free, so Dock Fill can stretch it across the spanned columns.
            _creationGrid.MaximumSize = new System.Drawing.Size(0, 100);
            // The grid starts hidden, and RefreshCreationGrid shows it only in new-version or
            // new-revision mode.
            _creationGrid.Visible = false;

            _creationGridView.GridControl = _creationGrid;
            _creationGridView.OptionsBehavior.Editable = true;
            // Users can edit cells but cannot add or delete rows, so the grid keeps one row per
            // selection unit.
            _creationGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            _creationGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            _creationGridView.OptionsView.ShowGroupPanel = false;
            _creationGridView.OptionsView.ShowIndicator = false;

            _prePrintTableLayoutPanel.Controls.Add(_creationGrid, 1, 4);
            _prePrintTableLayoutPanel.SetColumnSpan(_creationGrid, 5);
            _prePrintTableLayoutPanel.SetRowSpan(_creationGrid, 2);

            _creationGridMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            _creationGridDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            // Both display and edit use the "G" date/time pattern with time editing in the
            // calendar, so custom date fields keep their time of day.
            _creationGridDateEdit.CalendarTimeEditing = DevExpress.Utils.DefaultBoolean.True;
            _creationGridDateEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            _creationGridDateEdit.DisplayFormat.FormatString = "G";
            _creationGridDateEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            _creationGridDateEdit.EditFormat.FormatString = "G";
            _creationGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
            {
                _creationGridMemoEdit,
                _creationGridDateEdit
            });

            _creationGridView.OptionsView.RowAutoHeight = true;
            // Cell text shown in the grid is produced by OnCreationGridCustomColumnDisplayText
            // rather than taken as stored.
            _creationGridView.CustomColumnDisplayText += OnCreationGridCustomColumnDisplayText;

            ((System.ComponentModel.ISupportInitialize)(_creationGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_creationGrid)).EndInit();
        }

        /// <summary>
        /// Removes the single previous/next version and revision controls and their labels, replaced
        /// by the creation grid.
        /// </summary>
        private void RemoveLegacyCreationControls()
        {
            Control[] legacyControls =
            {
                _previousVersionLabel, _previousVersionTextBox, _nextVersionLabel, _nextVersionTextBox,
                _previousRevisionLabel, _previousRevisionTextBox, _nextRevisionLabel, _nextRevisionTextBox
            };
            // Each control is hidden and taken out of the panel, so it no longer occupies a layout
            // cell.
            foreach (Control control in legacyControls)
            {
                control.Visible = false;
                _prePrintTableLayoutPanel.Controls.Remove(control);
            }
        }

        /// <summary>
        /// Creation grid shows version rows when creating a new version, revision rows when creating a
        /// new revision, compare grid when comparing versions/revisions.
        /// </summary>
        private void RefreshCreationGrid()
        {
            // RefreshCreationGrid can run from the mode handlers before BuildCreationGrid has
            // created the grid, and it does nothing in that case.
            if (_creationGrid == null)
            {
                return;
            }

            // The grid moves to row 4 for versions and row 7 for revisions, next to the option
            // that is active. It is repopulated on every switch, so edits made in the other mode
            // are discarded.
            if (_createNewVersionRadioButton.Checked)
            {
                _prePrintTableLayoutPanel.SetRow(_creationGrid, 4);
                PopulateCreationGrid(RevisionTypes.Version);
                _creationGrid.Visible = true;
            }
            else if (_createNewRevisionRadioButton.Checked)
            {
                _prePrintTableLayoutPanel.SetRow(_creationGrid, 7);
                PopulateCreationGrid(RevisionTypes.Revision);
                _creationGrid.Visible = true;
            }
            else
            {
                _creationGrid.Visible = false;
            }

            // The compare grid is handled on its own and only when it exists. It is repopulated
            // every time the compare mode is active during a refresh.
            if (_compareGrid != null)
            {
                if (_compareVersionsRevisionsRadioButton.Checked)
                {
                    PopulateCompareGrid();
                    _compareGrid.Visible = true;
                }
                else
                {
                    _compareGrid.Visible = false;
                }
            }
        }

        private void PopulateCreationGrid(RevisionTypes revisionType)
        {
            // Nothing to populate before the selection is classified.
            if (!_classified)
            {
                return;
            }

            // Without shared revision settings, next numbers cannot be computed, so the grid keeps
            // its previous data source.
            RevisionsSettings revisionsSettings = Manager.Instance.PRSharedSettings.RevisionSettings;
            if (revisionsSettings == null)
            {
                return;
            }
            // In automatic mode the suggested next number is used as it is, and the Next column is
            // made read-only further down.
            bool automatic = revisionType == RevisionTypes.Version
                ? revisionsSettings.VersionData.VersionsAutomatic
                : revisionsSettings.RevisionData.RevisionsAutomatic;

            // A new table is built on each call. Its first four columns must match the order of
            // the values passed in AddCreationRow.
            _creationGridData = new DataTable();
            _creationGridData.Columns.Add("Source", typeof(string));
            _creationGridData.Columns.Add("Last", typeof(string));
            _creationGridData.Columns.Add("Next", typeof(string));
            _creationGridData.Columns.Add("Guid", typeof(string));

            _creationCustomFields = GetEditableCustomRevisionFields();
            _creationCustomDateColumns.Clear();
            // A custom field whose name matches an existing column is not added twice. Date-typed
            // fields are recorded by name in _creationCustomDateColumns, which is cleared first.
            foreach (RevisionFieldsProperty field in _creationCustomFields)
            {
                if (!_creationGridData.Columns.Contains(field.Name))
                {
                    _creationGridData.Columns.Add(field.Name, typeof(string));
                }
                if (field.IsDateTimeType)
                {
                    _creationCustomDateColumns.Add(field.Name);
                }
            }

            // Project data produces a single row with a null GUID, so the revision history is read
            // at project level.
            if (_isProjectSource)
            {
                AddCreationRow(PlantToolsResources.Project, null, revisionType, revisionsSettings);
            }
            else
            {
                // One row per selection unit that owns query rows.
                HashSet<string> presentGuids = GetPresentDrawingGuids(GetQueryTable());
                // Units whose drawings own no query rows get no row, so no number is suggested for
                // a source with nothing to report. When the table has no GUID column, every unit
                // is listed.
                foreach (SelectionUnit unit in _selectionUnits)
                {
                    if (presentGuids == null || UnitHasData(unit, presentGuids))
                    {
                        AddCreationRow(unit.Name, unit.Guid, revisionType, revisionsSettings);
                    }
                }
            }

            // PopulateColumns rebuilds the columns from the new table, so captions and edit rights
            // have to be set again after every rebinding.
            _creationGrid.DataSource = _creationGridData;
            _creationGridView.PopulateColumns();
            _creationGridView.Columns["Source"].Caption = PlantToolsResources.Source;
            _creationGridView.Columns["Source"].OptionsColumn.AllowEdit = false;
            _creationGridView.Columns["Last"].Caption = PlantToolsResources.LastVersionRevisionColumn;
            _creationGridView.Columns["Last"].OptionsColumn.AllowEdit = false;
            _creationGridView.Columns["Next"].Caption = PlantToolsResources.NextVersionRevisionColumn;
            _creationGridView.Columns["Next"].OptionsColumn.AllowEdit = !automatic;
            // The GUID column stays in the data to link each row to its unit but is hidden from
            // the user.
            _creationGridView.Columns["Guid"].Visible = false;
            ConfigureCreationCustomColumns();
            _creationGridView.BestFitColumns();
        }

        /// <summary>
        /// One creation grid row for a selection unit (GUID null = project row), with its last number
        /// and the suggested next number.
        /// </summary>
        private void AddCreationRow(string name, string guid, RevisionTypes revisionType,
            RevisionsSettings revisionSettings)
        {
            // Loads the stored revisions of this report for the unit's GUID, or for the project
            // when guid is null. All later steps work on this list only.
            List<Revision> revisionsByGuid = RevisionsHandler.GetRevisionsByGuid(_reportName, guid);

            // For versions of a revision master, only versions whose parent is the master with the
            // latest revision count.
            string activeMasterGuid = null;
            // In version mode for a revision master, the latest record of type Revision, by
            // DateTime, is the active master. Ties keep the earlier entry in the list.
            bool isMasterVersion = revisionType == RevisionTypes.Version && IsRevisionMaster();
            if (isMasterVersion)
            {
                Revision latestMasterRevision = null;
                foreach (Revision record in revisionsByGuid)
                {
                    if (record.RevisionType == RevisionTypes.Revision
                        && (latestMasterRevision == null || record.DateTime > latestMasterRevision.DateTime))
                    {
                        latestMasterRevision = record;
                    }
                }
                // With no revision record, activeMasterGuid stays null. string.Equals(null, null)
                // is true, so only versions with a null ParentGuid then count.
                activeMasterGuid = latestMasterRevision == null ? null : latestMasterRevision.RecordGuid;
            }

            List<Revision> precedingRevisions = new List<Revision>();
            foreach (Revision revision in revisionsByGuid)
            {
                // && binds tighter than ||, so a record is skipped when its type differs, or when
                // it is a master version whose parent is not the active master.
                if (revision.RevisionType != revisionType
                    || isMasterVersion
                        && !string.Equals(revision.ParentGuid, activeMasterGuid))
                {
                    continue;
                }
                precedingRevisions.Add(revision);
            }

            // An empty Last cell means no earlier number of this type exists for the unit.
            string lastRevision = string.Empty;
            Revision lastPrecedingRevision = null;
            // The latest record by DateTime gives the Last column. On equal times, the first one
            // in the list is kept because the comparison is strict.
            foreach (Revision revision in precedingRevisions)
            {
                if (lastPrecedingRevision == null || revision.DateTime > lastPrecedingRevision.DateTime)
                {
                    lastPrecedingRevision = revision;
                }
            }
            if (lastPrecedingRevision != null)
            {
                lastRevision = lastPrecedingRevision.Number;
            }

            List<string> precedingNumbers = new List<string>();
            foreach (Revision revision in precedingRevisions)
            {
                precedingNumbers.Add(revision.Number);
            }
            // The next value is derived from all earlier numbers of this type, not only the last
            // one, using the numbering mode and length configured for versions or for revisions.
            string nextRevision = revisionType == RevisionTypes.Version
                ? RevisionsFirstVersion.GetNextNumberingValue(revisionSettings.VersionData.VersionsNumberingMode,
                    precedingNumbers, revisionSettings.VersionData.VersionsLength)
                : RevisionsFirstVersion.GetNextNumberingValue(revisionSettings.RevisionData.RevisionsNumberingMode,
                    precedingNumbers, revisionSettings.RevisionData.RevisionsLength);

            // Values fill Source, Last, Next and Guid in that order. Custom field columns start
            // empty for the user to fill in.
            _creationGridData.Rows.Add(name, lastRevision, nextRevision, guid);
        }

        #endregion
        /// <summary>
        /// Configured custom revision fields that are neither system, deleted nor hidden.
        /// </summary>
        private static List<RevisionFieldsProperty> GetEditableCustomRevisionFields()
        {
            // Returns an empty list rather than null when no configuration or no properties exist,
            // so callers can loop over the result without checks.
            List<RevisionFieldsProperty> fields = new List<RevisionFieldsProperty>();
            RevisionFields revisionFieldsConfig = SettingsManager.Instance.RevisionFields;
            if (revisionFieldsConfig == null || revisionFieldsConfig.Properties == null)
            {
                return fields;
            }
            foreach (RevisionFieldsProperty property in revisionFieldsConfig.Properties)
            {
                // Null entries and system or deleted properties are skipped.
                if (property == null || property.IsSystem || property.IsDeleted)
                {
                    continue;
                }
                // The hidden-name list is checked only when the configuration reports hidden
                // properties, and names are compared as the list's Contains defines.
                if (revisionFieldsConfig.HasHiddenProperties
                    && revisionFieldsConfig.HiddenProperties.Contains(property.Name))
                {
                    continue;
                }
                fields.Add(property);
            }
            return fields;
        }

        #endregion
    }
}
