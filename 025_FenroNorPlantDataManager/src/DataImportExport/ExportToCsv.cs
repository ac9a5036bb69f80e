/*
 * Writes the data behind an export tree node, and optionally every node below it, to CSV files,
 * reporting progress through the ExportProgressForm that created it. Export chooses between a
 * single file and a recursive run. WriteCsvForAllChildNodes names one file per descendant after
 * its parent's file. WriteCsvFile writes two header lines and then one line per data row. The form
 * starts Export on a background task, so every progress-bar change is posted to the form's
 * SynchronizationContext. A thrown exception closes the form, shows an error dialog and logs the
 * message.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager.DataImportExport;

/// <summary>
/// To export data in CSV format
/// </summary>
internal class ExportToCsv
{
    /// <summary>
    /// Supplies the tree node, ViewHandler, Step, progress bar and UI context, and is closed or
    /// given a DialogResult when the export ends.
    /// </summary>
    private readonly ExportProgressForm _exportProgressForm;
    /// <summary>
    /// The file for the top node, and in a recursive export the base from which descendant file
    /// names are built.
    /// </summary>
    private readonly string _csvFilePath;
    private readonly bool _includeChildNode;
    private static ILog Log => LogHelper.Log();

    public ExportToCsv(ExportProgressForm exportProgressForm, string csvFilePath, bool includeChildNode)
    {
        _exportProgressForm = exportProgressForm;
        _csvFilePath = csvFilePath;
        _includeChildNode = includeChildNode;
    }

    public void Export()
    {
        try
        {
            bool exportSucceeded;
            if (_includeChildNode)
            {
                // The same path is passed twice because the top node writes to the chosen file and
                // also serves as the parent path for its children's names.
                exportSucceeded = WriteCsvForAllChildNodes(_csvFilePath, _csvFilePath, _exportProgressForm.ExportTreeNode);
            }
            else
            {
                // This step is taken before WriteCsvFile, which is why WriteCsvFile sizes the bar
                // one unit larger than its row count.
                _exportProgressForm.Step($"{PlantToolResources.Resources.PlantToolsResources.MSG_Exporting} '{_exportProgressForm.ExportTreeNode[0]}'");
                exportSucceeded = WriteCsvFile(_csvFilePath, _exportProgressForm.ExportTreeNode);
            }

            if (!exportSucceeded)
            {
                _exportProgressForm.Close();
                ShowCsvExportFailedInfoDialog();
                _exportProgressForm.DialogResult = DialogResult.Cancel;
            }
            else
            {
                _exportProgressForm.Step(PlantToolResources.Resources.PlantToolsResources.MSG_ExportComplete);
                _exportProgressForm.DialogResult = DialogResult.OK;
            }
        }
        catch (Exception ex)
        {
            _exportProgressForm.Close();
            var msg = ShowCsvExportFailedErrorDialog(ex);
            // The logged text is the same "|"-joined text the dialog showed.
            Log.Error(msg);
        }
    }

    /// <summary>
    /// Recursively write data of the node and its child nodes in CSV files.
    /// </summary>
    /// <returns>
    /// false in case of error, true if successful
    /// </returns>
    private bool WriteCsvForAllChildNodes(string parentFilePath, string csvFilePath, TreeListNode treeNode)
    {
        // Each node gets its own status line before its rows are written.
        _exportProgressForm.Step($"{PlantToolResources.Resources.PlantToolsResources.MSG_Exporting} '{treeNode[0]}'");
        // Only this node's own write result decides the return value; the results of the recursive
        // calls below are not checked.
        if (!WriteCsvFile(csvFilePath, treeNode))
        {
            return false;
        }

        foreach (TreeListNode node in treeNode.Nodes)
        {
            ViewHandler.ExploreNode(node);

            // Child names are built from the parent's path. For "C:\out\area.csv" and child "P-1"
            // the file is "C:\out\area-P-1.csv", and its child "V-2" gives
            // "C:\out\area-P-1-V-2.csv", so nodes of one name under different parents keep
            // files of their own.
            csvFilePath = parentFilePath.Substring(0, parentFilePath.LastIndexOf(".", StringComparison.Ordinal));
            csvFilePath = $"{csvFilePath}-{node[0]}.csv";
            WriteCsvForAllChildNodes(csvFilePath, csvFilePath, node);
        }

        return true;
    }

    private bool WriteCsvFile(string csvFilePath, TreeListNode treeNode)
    {
        var exportableNodeData = _exportProgressForm.ViewHandler.GetData(treeNode);

        var dataTable = exportableNodeData.Table;
        var rowCount = dataTable.Rows.Count;
        var columnCount = dataTable.Columns.Count;

        StringBuilder sb = new StringBuilder();
        StringBuilder captionSb = new StringBuilder();

        // Columns are split with the current culture's list separator, not a fixed comma, so the
        // file matches the reader's regional settings.
        string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        HashSet<int> excludedColumnIndices = new HashSet<int>();

        int step;
        for (int j = 0; j < columnCount; j++)
        {
            string columnName = dataTable.Columns[j].ColumnName;
            string columnCaption = dataTable.Columns[j].Caption;

            // These two columns are left out here and appended at the end of every line from the
            // row's plant object, so they always come last.
            if (columnName == "PT_ObjectType" || columnName == "PnPGuid")
            {
                excludedColumnIndices.Add(j);
            }
            else
            {
                // Header names and captions are only wrapped in quotes; quotes already inside them
                // are not doubled as they are for cell values.
                if (columnName.Contains(listSeparator))
                {
                    columnName = $"\"{columnName}\"";
                }

                if (columnCaption.Contains(listSeparator))
                {
                    columnCaption= $"\"{columnCaption}\"";
                }

                if (j < columnCount - 1)
                {
                    sb.Append(columnName + listSeparator);
                    captionSb.Append(columnCaption + listSeparator);
                }
                else
                {
                    sb.Append(columnName);
                    captionSb.Append(columnCaption);
                }
            }
        }
        
        // Separators come before these names because the last kept column was appended without
        // one.
        sb.Append($"{listSeparator}PT_ObjectType");
        captionSb.Append($"{listSeparator}PT_ObjectType");
        sb.Append($"{listSeparator}PnPGuid");
        captionSb.Append($"{listSeparator}PnPGuid");

        // Passing false overwrites any existing file, so a rerun starts clean before rows are
        // appended.
        using (StreamWriter writeText = new StreamWriter(csvFilePath, false))
        {
            // The first line holds column names and the second holds their display captions.
            writeText.WriteLine(sb);
            writeText.WriteLine(captionSb);
        }

        int totalRows = rowCount;
        int processedRowsPerStep = 0;
        // The bar's Maximum belongs to the UI thread, so it is set in a posted callback. For 50
        // rows it becomes 51 with a step every row; for 1000 rows it becomes 101 with a step every
        // 10 rows.
        _exportProgressForm.SynchronizationContext.Post(_ =>
        {
            if (totalRows < 100)
            {
                _exportProgressForm.ProgressBar.Properties.Maximum = totalRows + 1;
                processedRowsPerStep = 1;
            }
            else
            {
                _exportProgressForm.ProgressBar.Properties.Maximum = 101;
                processedRowsPerStep = totalRows / 100;
            }
        }, null);

        step = 0;
        int executedProgressSteps = 0;
        int rowCounter = 0;
        for (int i = 0; i < rowCount; i++)
        {
            rowCounter++;
            string row = string.Empty;
            step++;
            // With processedRowsPerStep 10, this fires on rows 10, 20, … and resets the counter
            // each time.
            if (step == processedRowsPerStep)
            {
                _exportProgressForm.Step($"{PlantToolResources.Resources.PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})");
                step = 0;
                ++executedProgressSteps;
            }

            for (int j = 0; j < columnCount; j++)
            {
                if (!excludedColumnIndices.Contains(j))
                {
                    string cellValue = dataTable.Rows[i][j]?.ToString() ?? "";
                    // A value holding the separator, a quote or a line break is quoted with inner
                    // quotes doubled, so a"b becomes "a""b".
                    if (cellValue.Contains(listSeparator) || cellValue.Contains("\"") || cellValue.Contains("\n") || cellValue.Contains("\r"))
                    {
                        cellValue = $"\"{cellValue.Replace("\"", "\"\"")}\"";
                    }

                    if (j < columnCount - 1)
                    {
                        row += cellValue + listSeparator;
                    }
                    else
                    {
                        row += cellValue;
                    }
                }
            }

            // The cast requires every row of this table to be a PelberaDataRow, since its plant
            // object id supplies the two trailing columns.
            var tagRow = (PelberaDataRow)dataTable.Rows[i];

            var tagId = tagRow.PlantObjectId;
            string objectType = tagId.ObjectType.ToDescStringFromType();
            row += $"{listSeparator}{objectType}";

            string enterpriseObject = ExportProgressForm.CurrentProject.PlantProject.GetObjectGuid(tagId);
            row += $"{listSeparator}{enterpriseObject}";

            // Each row is appended and the file closed again, so the header written above stays
            // first.
            File.AppendAllText(csvFilePath, row + "\r\n");
        }

        // Runs on the UI thread and takes the steps that the row loop did not, so the bar reaches
        // its end.
        _exportProgressForm.SynchronizationContext.Post(_ =>
        {
            for (int i = executedProgressSteps; i < _exportProgressForm.ProgressBar.Properties.Maximum - 1; i++)
            {
                _exportProgressForm.Step($"{PlantToolResources.Resources.PlantToolsResources.MSG_Exporting} '{treeNode[0]}' ({rowCounter} of {totalRows})");
            }
        }, null);

        return true;
    }

    private static void ShowCsvExportFailedInfoDialog()
    {
        string mainInstruction = $"{PlantToolResources.Resources.PlantToolsResources.ExportDataFormTitle_MainInstruction}";
        string message = PlantToolResources.Resources.PlantToolsResources.MSG_FailedToExport;

        // The message parts are joined with "|" into a single string for GenericDialog; the error
        // variant adds the exception text as a second part.
        string insAndExp = string.Join("|", new List<string>
        {
            $"{message}"
        });

        const int width = 108;

        GenericDialog.ShowInfo(width, mainInstruction, insAndExp);
    }
    private static string ShowCsvExportFailedErrorDialog(Exception ex)
    {
        string mainInstruction = $"{PlantToolResources.Resources.PlantToolsResources.ExportDataFormTitle_MainInstruction}";
        string message = PlantToolResources.Resources.PlantToolsResources.MSG_FailedToExport;

        string insAndExp = string.Join("|", new List<string>
        {
            $"{message}",
            $"{ex.Message}",
        });

        const int width = 109;

        GenericDialog.ShowError(
            width,
            mainInstruction,
            insAndExp,
            ex);

        // The joined text is returned so Export can log what the user saw.
        return insAndExp;
    }
}
