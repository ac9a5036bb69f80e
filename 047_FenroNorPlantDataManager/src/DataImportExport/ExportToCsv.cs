/*
 * Writes the data behind a plant view tree node to CSV, either as one file or as one file per node
 * for the node and all its descendants. It runs on the progress form's background task and reads
 * the node, view handler and synchronization context from that form. For each node it writes two
 * header lines, then appends one line per data row, with the object type and project GUID added as
 * the last two fields. Progress goes to the form's Step method, and the outcome is recorded in the
 * form's DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager.DataImportExport
{
    /// <summary>
    /// Export the selected plant view data to Csv file
    /// </summary>
    internal class ExportToCsv
    {
        /// <summary>
        /// The form supplies the node to export, data access and progress reporting, and receives
        /// the final DialogResult.
        /// </summary>
        private readonly ExportProgressForm _exportProgressForm;

        private readonly string _csvFilePath;
        private readonly bool _includeChildNode;

        /// <summary>
        /// The logger is fetched through LogHelper on each access.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Constructors
        public ExportToCsv(ExportProgressForm exportProgressForm, string csvFilePath, bool includeChildNode)
        {
            _exportProgressForm = exportProgressForm;
            _csvFilePath = csvFilePath;
            _includeChildNode = includeChildNode;
        }
        #endregion

        //***************************************************************************
        /// <summary>
        /// Exports data to file
        /// </summary>
        public void Export()
        {
            try
            {
                var returnValue = false;
                if (_includeChildNode)
                {
                    // The same path is passed as both parent path and target, so the root node's
                    // file is the chosen file and descendant file names are derived from it.
                    returnValue = WriteCsvForAllChildNodes(_csvFilePath, _csvFilePath, _exportProgressForm.ExportTreeNode);
                }
                else
                {
                    _exportProgressForm.Step($@"{PlantToolsResources.MSG_Exporting} '{_exportProgressForm.ExportTreeNode[0]}'");
                    returnValue = WriteCsvFile(_csvFilePath, _exportProgressForm.ExportTreeNode);
                }

                // WriteCsvFile reports completion with true, so write errors reach the catch block
                // as exceptions and not through a false result.
                if (!returnValue)
                {
                    _exportProgressForm.Close();
                    ShowCsvExportFailedInfoDialog();
                    _exportProgressForm.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    _exportProgressForm.Step(PlantToolsResources.MSG_ExportComplete);
                    _exportProgressForm.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                _exportProgressForm.Close();
                // The error dialog's content text, the failure message plus the exception message
                // joined by "|", is also what gets logged.
                Log.Error(ShowCsvExportFailedErrorDialog(ex));
            }
        }

        //***************************************************************************
        /// <summary>
        /// Writes all child nodes into Csv file
        /// </summary>
        private bool WriteCsvForAllChildNodes(string parentFilePath, string csvFilePath, TreeListNode treeNode)
        {
            // One Step per node matches the form's node count, which adds one unit per descendant.
            _exportProgressForm.Step($@"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}'");
            if (!WriteCsvFile(csvFilePath, treeNode))
            {
                return false;
            }

            foreach (TreeListNode node in treeNode.Nodes)
            {
                // Validation is necessary so that hidden node will not get into the csv file 
                ViewHandler.ExploreNode(node);

                // Built from the parent's path, so grandchildren carry their parent's name too and
                // nodes of one name under different parents keep files of their own.
                csvFilePath = parentFilePath.Substring(0, parentFilePath.LastIndexOf(".", StringComparison.Ordinal));
                // For example, a parent path of "C:\out\Plant.csv" and a child named "Pumps" give
                // "C:\out\Plant-Pumps.csv", and a grandchild "P1" then gives
                // "C:\out\Plant-Pumps-P1.csv".
                csvFilePath = $@"{csvFilePath}-{node[0]}.csv";
                WriteCsvForAllChildNodes(csvFilePath, csvFilePath, node);
            }

            return true;
        }


        //***************************************************************************
        /// <summary>
        /// Writes Csv file
        /// </summary>
        private bool WriteCsvFile(string csvFilePath, TreeListNode treeNode)
        {
            TreeListNode currentNode = treeNode;
            // The cast requires the view handler to return a PelberaDataTable, because rows are
            // later read as PelberaDataRow for their object ids.
            var dataTable = ((PelberaDataTable)_exportProgressForm.ViewHandler.GetData(currentNode).Table);

            int rows = dataTable.Rows.Count;
            int columns = dataTable.Columns.Count;
            StringBuilder nameStringBuilder = new StringBuilder();
            StringBuilder headerStringBuilder = new StringBuilder();
            // The separator follows the current culture, for example "," under en-US and ";" under
            // many European cultures, so the file matches what spreadsheet programs expect
            // locally.
            string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            // the indexes of column to be ignored when outputting
            HashSet<int> indexesToBeIgnored = new HashSet<int>();

            for (int columnIndex = 0; columnIndex < columns; columnIndex++)
            {
                string columnName = dataTable.Columns[columnIndex].ColumnName;
                string headerName = dataTable.Columns[columnIndex].Caption;

                // These two columns are held back here and appended as the last two fields of
                // every line, so they always end each line.
                if (columnName == "PT_ObjectType" ||
                    columnName == "PnPGuid")
                {
                    indexesToBeIgnored.Add(columnIndex);
                    continue;
                }

                // Names and captions are quoted only when they contain the separator; embedded
                // quotes are not doubled here, unlike in data cells.
                if (columnName.Contains(listSeparator))
                {
                    columnName = "\"" + columnName + "\"";
                }

                if (headerName.Contains(listSeparator))
                {
                    headerName = "\"" + headerName + "\"";
                }
                // Separators come before each later field, so the index check against the last
                // column decides whether one follows.
                if (columnIndex < columns - 1)
                {
                    nameStringBuilder.Append(columnName + listSeparator);
                    headerStringBuilder.Append(headerName + listSeparator);
                }
                else
                {
                    nameStringBuilder.Append(columnName);
                    headerStringBuilder.Append(headerName);
                }
            }

            // append 'PT_ObjectType' column
            nameStringBuilder.Append(listSeparator + "PT_ObjectType");
            // The first line holds the column names and the second holds the captions, so both
            // lines gain the same trailing fields.
            headerStringBuilder.Append(listSeparator + "PT_ObjectType");

            // PnP GUID
            nameStringBuilder.Append(listSeparator + "PnPGuid");
            headerStringBuilder.Append(listSeparator + "PnPGuid");

            // write first two columns' names
            using (StreamWriter writer = new StreamWriter(csvFilePath, false))
            {
                // Opening the file with append set to false replaces any existing file; the data
                // rows are appended to it afterwards.
                writer.WriteLine(nameStringBuilder);
                writer.WriteLine(headerStringBuilder);
            }

            int totalRows = rows;
            // For example, 40 rows give one step per row, and 1000 rows give one step every 10
            // rows, which is 100 steps.
            int processedRowsPerStep = totalRows < 100 ? 1 : totalRows / 100;

            _exportProgressForm.SynchronizationContext.Post(_ =>
            {
                if (totalRows < 100)
                {
                    // This replaces the maximum the form set from the node count for each file
                    // written; 40 rows give a maximum of 41.
                    _exportProgressForm.ProgressBar.Properties.Maximum = totalRows + 1;
                }
                else
                {
                    _exportProgressForm.ProgressBar.Properties.Maximum = 101;
                }
            }, null);
            
            // recording the rows processed since last progress bar update
            int processed = 0;
            // recording the progress step count already executed
            int executedProgressSteps = 0;
            // record the rows processed in total
            int rowCounter = 0;

            // write data
            for (int i = 0; i < rows; i++)
            {
                // temporary string to record row data
                string temp = String.Empty;

                // record the rows processed in total
                ++rowCounter;

                ++processed;
                if (processed == processedRowsPerStep)
                {
                    // The label shows the running row count, for example "(20 of 40)".
                    _exportProgressForm.Step($@"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})");
                    processed = 0;
                    ++executedProgressSteps;
                }

                for (int j = 0; j < columns; j++)
                {
                    if (indexesToBeIgnored.Contains(j))
                    {
                        continue;
                    }

                    // A null reference becomes an empty cell, and DBNull.ToString also yields an
                    // empty string.
                    object data = dataTable.Rows[i][j];
                    string cell = data != null ? data.ToString() : "";
                    if (cell.Contains(listSeparator) || cell.Contains("\"") || cell.Contains("\r") || cell.Contains("\n"))
                    {
                        // Cells with the separator, a quote or a line break are quoted, and inner
                        // quotes are doubled; for example, a"b becomes "a""b".
                        cell = "\"" + cell.Replace("\"", "\"\"") + "\"";
                    }
                    if (j < columns - 1)
                    {
                        temp = temp + cell + listSeparator;
                    }
                    else
                    {
                        temp += cell;
                    }
                }

                //append 'PT_ObjectType' to the row temp
                PlantObjectId plantObjectId = ((PelberaDataRow)dataTable.Rows[i]).PlantObjectId;
                // The type description and the GUID come from the row's plant object id, not from
                // the skipped table columns.
                string postFix = plantObjectId.ObjectType.ToDescStringFromType();
                temp = temp + listSeparator + postFix;

                // append 'PnPGuid' to the row temp
                string pnpGuid = ExportProgressForm.CurrentProject.PlantProject.GetObjectGuid(plantObjectId);
                temp = temp + listSeparator + pnpGuid;

                // Each row is appended to the file with its own AppendAllText call and ends with
                // CRLF.
                File.AppendAllText(csvFilePath, temp + "\r\n");
            }

            _exportProgressForm.SynchronizationContext.Post(_ =>
            {
                // Runs on the UI thread after the rows are written and calls Step up to one below
                // the maximum, so the bar fills even when the row steps fell short of it.
                for (int i = executedProgressSteps; i < _exportProgressForm.ProgressBar.Properties.Maximum - 1; ++i)
                {
                    _exportProgressForm.Step($@"{PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})");
                }
            }, null);
            
            return true;
        }

        private static void ShowCsvExportFailedInfoDialog()
        {
            string mainInstruction = PlantToolsResources.ExportDataFormTitle_MainInstruction;
            string message = PlantToolsResources.MSG_FailedToExport;
            // The single message is passed in the same "|"-joined form the other dialogs use.
            string content = string.Join("|", new List<string> { message });

            GenericDialog.ShowInfo(108, mainInstruction, content);
        }

        private static string ShowCsvExportFailedErrorDialog(Exception ex)
        {
            string mainInstruction = PlantToolsResources.ExportDataFormTitle_MainInstruction;

            string content0 = PlantToolsResources.MSG_FailedToExport;
            string content = string.Join("|", new List<string> { content0, ex.Message });

            GenericDialog.ShowError(109, mainInstruction, content, ex);

            // The content is returned so Export can log the same text the user saw.
            return content;
        }
    }
}
