/*
 * Reads one sheet of a bolt-related Excel workbook into a DataTable and reports each failure to
 * the user through an error dialog and the log. ReadFromExcel picks a sheet name and a settings
 * table, depending on whether bolt lengths or bolt parts are imported, and passes both to
 * ExcelXlsxUtility.Read. It hands back the first returned table only when that table has rows. The
 * caller's table is assigned only on that success path; every failure path leaves it untouched and
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;


namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport
{
    public class ImportFromExcel : ExcelExImportBase
    {
        #region Properties

        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        /// <summary>
        /// Read Excel file(s) and put them into DataTable
        /// </summary>
        /// <param name="dataTable">Receives the imported table</param>
        /// <param name="importBoltLength">True to import bolt lengths, false to import bolt parts</param>
        /// <param name="filePath">Path of the Excel file</param>
        /// <returns>True when a table with rows was read</returns>
        public static bool ReadFromExcel(ref DataTable dataTable, bool importBoltLength, string filePath)
        {
            bool retVal = false;
            try
            {
                // A missing file throws a plain Exception, which the general catch further down
                // turns into dialog ERR_ID_278 and a false result.
                if (File.Exists(filePath))
                {
                    //--- Setup the sheet that has to be imported from the Excel file
                    string ExImport_DataTableName = null;
                    DataTable ExImport_DataTable = null;

                    // The flag picks both the sheet name and the settings table handed to Read
                    // under that same name as dictionary key: true gives "BoltLength" with the
                    // bolt length standards table, false gives "BoltPart" with the bolt parts
                    // table.
                    if (importBoltLength)
                    {
                        ExImport_DataTableName = "BoltLength";
                        ExImport_DataTable = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.ExImportDataTable;
                    }
                    else
                    {
                        ExImport_DataTableName = "BoltPart";
                        ExImport_DataTable = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.ExImportDataTable;
                    }

                    //--- Read the Excel into DataTable
                    DataTable[] dtRcvd = new ExcelXlsxUtility(filePath).Read(ExImport_DataTableName, true, true, new Dictionary<string, DataTable>() { { ExImport_DataTableName, ExImport_DataTable } });

                    // Failure here means a null or empty array, or a first table with zero rows;
                    // only the first table is ever examined or returned, so any further tables are
                    // ignored.
                    if ((dtRcvd == null) || (dtRcvd.Length == 0) || (dtRcvd.FirstOrDefault() != null && dtRcvd.FirstOrDefault().Rows.Count <= 0))
                    {
                        string mainInstruction = PlantToolResources.Resources.PlantToolsResources.ImportFromExcel_NotValid_MainInstruction;
                        string conText = PlantToolResources.Resources.PlantToolsResources.ImportFromExcel_NotValid_Content00;
                        string content00 = "(" + filePath + ")";
                        // Puts the resource text and the parenthesised file path on separate
                        // lines, e.g. the text, a newline, then "(C:\data\bolts.xlsx)".
                        string content01 = string.Join(Environment.NewLine, new List<string>() { conText, content00 });
                        GenericDialog.ShowError(ErrorMessageIds.ERR_ID_276, null, mainInstruction, content01);
                        Log.Error(content01);
                        retVal = false;
                    }
                    else
                    {
                        dataTable = dtRcvd.FirstOrDefault();
                        retVal = true;
                    }

                    return retVal;
                }
                else
                    throw new Exception("The specified file <" + filePath + "> does NOT exist.");
            }
            catch (IOException e)
            {
                string mainInstruction = PlantToolResources.Resources.PlantToolsResources.ImportFromExcel_NotValid_MainInstruction;
                string content00 = PlantToolResources.Resources.PlantToolsResources.ImportFromExcel_IOException_Content00;
                string content01 = "(" + filePath + ")";
                string content02 = string.Join(Environment.NewLine, new List<string>() { content00, content01 });
                string content10 = PlantToolResources.Resources.PlantToolsResources.ExportToExcel_IOException_Content10 + Environment.NewLine;
                string content11 = e.Message;
                string content12 = string.Join(Environment.NewLine, new List<string>() { content10, content11 });
                // Joins the two message blocks with "|": first the IO text with the path, then the
                // IO heading followed by the exception message.
                string content = string.Join("|", new List<string>() { content02, content12 });
                GenericDialog.ShowError(ErrorMessageIds.ERR_ID_277, null, mainInstruction, content);
                Log.Error(content);
                retVal = false;
                return retVal;
            }
            catch (Exception e)
            {
                // Catches every other exception, including the missing-file one thrown above; the
                // exception object goes to the dialog, while the log receives only the fixed text.
                string mainInstruction = "Some troubles while import";
                string content00 = "The content text for the Import Error Exeption is shown here";
                string content01 = string.Empty;
                string content02 = string.Join(Environment.NewLine, new List<string>() { content00, content01 });
                // Joining a one-item list yields content02 unchanged; because content01 is empty,
                // content02 is content00 followed by a trailing newline.
                string content03 = string.Join("|", new List<string>() { content02 });
                GenericDialog.ShowError(ErrorMessageIds.ERR_ID_278, null, mainInstruction, content03, e);
                Log.Error(content03);
                retVal = false;
                return retVal;
            }
        }
    }
}
