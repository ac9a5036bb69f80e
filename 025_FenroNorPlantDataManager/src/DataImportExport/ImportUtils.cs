/*
 * Static helpers for the import path. They resolve a plant object from its GUID and type string,
 * check imported values against a 255-character limit and show the warning dialog for that limit.
 * They also open an Excel workbook and list its sheet names. The out values of GetSpreadsheets
 * match the workbook parameters of ImportProgressForm's longer constructor.
 */
using FenroNor.ElriTor;
using FenroNor.PlantDataManager;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager.DataImportExport
{
    internal class ImportUtils
    {
        #region Private Properties

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Returns PlantObjectId.Null, with dwgGuid null, when either argument is null. Otherwise
        /// the current project's plant project resolves the object and sets dwgGuid.
        /// </summary>
        public static PlantObjectId GetPlantObjectId(string objGuid, string objTypeString, out string dwgGuid)
        {
            dwgGuid = null;
            var plantObjectId = PlantObjectId.Null;

            if (objGuid is null || objTypeString is null)
            {
                return PlantObjectId.Null;
            }

            return ImportProgressForm.CurrentProject.PlantProject.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
        }

        /// <summary>
        /// Scans every cell of every result and returns true at the first NewValue whose text is
        /// longer than 255 characters, so a 256-character value fails and a 255-character one
        /// passes. Null values are skipped, and an empty list returns false.
        /// </summary>
        public static bool IsInvalidDataToBeImported(List<KeyValuePair<string, List<ExcelCellInfo>>> resultsList)
        {
            foreach (var item in resultsList)
            {
                foreach (var r in item.Value)
                {
                    if (r.NewValue != null && r.NewValue.ToString().Length > 255)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same 255-character test to a DataTable, column by column and then row by
        /// row, stopping at the first long value. DBNull cells are not null and their text is
        /// empty, so they pass; a table with no rows returns false.
        /// </summary>
        public static bool IsInvalidDataToBeImported(DataTable dt)
        {
            foreach (DataColumn col in dt.Columns)
            {
                foreach (DataRow rowItem in dt.Rows)
                {
                    var value = rowItem[col];
                    if (value != null && value.ToString().Length > 255)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a warning dialog with an OK button from resource strings, joining the content
        /// lines and the expanded details with newlines. It returns the button the user chose;
        /// owner is null, so the dialog has no owner window.
        /// </summary>
        public static DialogResult ShowPropertyValueExceedsLengthLimitDialog()
        {
            var appTitle = "PlantDataManager";
            var mainInstruction = PlantToolsResources.PDM_PropertyValueExceedsLengthLimitDialog_MainInstruction;
            var strContent0 = PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Content0;
            var strContent1 = PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Content1;
            var content = string.Join(Environment.NewLine, new List<string> { strContent0, strContent1 });

            var buttons = GenericDialogButtons.OK;
            var icon = GenericDialogIcons.Warning;

            var strExpand0 = PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Expand0;
            var strExpand1 = PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Expand1;
            var strExpand2 = PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Expand2;
            var expandInfo = string.Join(Environment.NewLine, new List<string> { strExpand0, strExpand1, strExpand2 });

            return
                GenericDialog.
                ShowGenericDialog(dialogId: 1166, width: -1, owner: null, title: appTitle,
                                  mainInstruction: mainInstruction, content: content,
                                  buttons: buttons,
                                  icon: icon, expandedInfo: expandInfo);
        }

        /// <summary>
        /// Opens the workbook read-only from the stream and returns its sheet names in workbook
        /// order, with sheetCount set to their number; a workbook with three sheets gives three
        /// names and sheetCount 3. On any failure it shows an error dialog with owner, logs the
        /// exception and returns null with sheetCount -1.
        /// </summary>
        public static List<string> GetSpreadsheets(FileStream fileStream,
                                                   out SpreadsheetDocument spreadsheet,
                                                   out int sheetCount,
                                                   IWin32Window owner = null)
        {
            spreadsheet = null;
            sheetCount = -1;
            List<string> sheetList = null;

            try
            {
                // The inner try reports a stream that cannot be opened as a workbook before
                // WorkbookPart is touched, so that failure gets its own message and never reaches
                // the outer handler.
                try
                {
                    spreadsheet = SpreadsheetDocument.Open(fileStream, false);
                } catch (Exception ex)
                {
                    var mainInstruction = $"{PlantToolsResources.MSG_FailedToImport}{ex.Message}";

                    GenericDialog.ShowError(112, owner, PlantToolsResources.ErrorText, mainInstruction, ex);
                    Log.Error(ex.Message, ex);

                    return null;
                }

                // An empty workbook is turned into an exception so the outer catch reports it the
                // same way as any other read failure.
                if (spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>().Any() is false)
                {
                    throw new Exception("No worksheet found in Excel");
                }

                sheetCount = spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>().Count();

                sheetList = new List<string>();
                foreach (Sheet sheet in spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>())
                {
                    sheetList.Add(sheet.Name);
                }

            } catch (Exception ex)
            {
                var mainInstruction = $"{PlantToolsResources.MSG_FailedToImport}{ex.Message}";

                GenericDialog.ShowError(112, owner, PlantToolsResources.ErrorText, mainInstruction, ex);
                Log.Error(ex.Message, ex);

                return null;
            }

            return sheetList;
        }

        #endregion Public Methods
    }
}
