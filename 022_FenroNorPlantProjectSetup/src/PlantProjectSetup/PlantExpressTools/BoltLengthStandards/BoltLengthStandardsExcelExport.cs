/*
 * Exports the bolt length standards the user has selected into an Excel file. The constructor does
 * all the work. It asks for a target path and shows a wait form. It then gathers the selected
 * entries into a dictionary of unique standards keyed by "partTypeName|standardName" and passes
 * them to the worker. The worker fills rows through CollectData into the export table held in
 * settings, builds dropdown lists through GeneratePopupContent, and writes both with
 * ExportToExcel.WriteToExcel. Errors are logged and rethrown, and the wait form is closed in the
 * constructor's finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltLengthStandards
{
    /// <summary>
    /// generate the table view to export to excel
    /// </summary>
    internal class BoltLengthStandardsExcelExport
    {
        /// <summary>
        /// Supplies the column names of the "BoltLengthStandards_VIEW" table that CollectData
        /// copies into each row; it is assigned in the constructor before the worker runs.
        /// </summary>
        private readonly PlantProjectConfig.DataHandler.DataHandler _boltCatalogDataHandler; 
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="parent"></param>
        public BoltLengthStandardsExcelExport(
            PlantProjectSetupControlBoltCalculationLengthContent parent)
        {
            // When the returned path is null, empty or whitespace, nothing is exported and no wait
            // form is shown.
            string filePath = ExcelExImportBase.GetExcelFilePath(true, false);
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    // Declared outside the try block so that the finally block can reach it; the
                    // null check there covers a failure while it is being created.
                    SplashScreenManager splashScreenManager = null;
                    try
                    {
                        splashScreenManager = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
                        splashScreenManager.ShowWaitForm();
                        splashScreenManager.SetWaitFormLocation(); // Set the position
                        //caption text
                        splashScreenManager.SetWaitFormCaption(ExcelExImportBase.WaitFormExportCaption);
                        // Set here because a readonly field can only be assigned in the
                        // constructor, and CollectData reads it later through the worker.
                        _boltCatalogDataHandler =
                            SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.DataHandler;
                        // Holds one standard per "partTypeName|standardName" key; the key list
                        // beside it is checked before each insert, so the first entry found for a
                        // key is the one kept.
                        Dictionary<string, BoltLengthStandardsStandard> standardsForExport =
                            new Dictionary<string, BoltLengthStandardsStandard>();
                        List<String> standardKeys = new List<string>();
                        //description text
                        splashScreenManager.SetWaitFormDescription(ExcelExImportBase.WaitFormExportHintCollecting);

                        //first step: e.g. once select for "SH" twice for "SS" to get rid of duplicated
                        foreach (var selectedBoltLengthStandard in parent.SelectedBoltLengthStandards)
                        {
                            // Deleted selections are skipped; entries whose class type is neither
                            // Standard nor PartType add nothing.
                            if (!selectedBoltLengthStandard.IsDeleted)
                            {
                                if (selectedBoltLengthStandard.ClassType ==
                                    BoltLengthStandardsBase.BoltLengthStandardsClassType.Standard)
                                {
                                    // A Standard class type is taken to be a
                                    // BoltLengthStandardsStandard; its Parent's name forms the key
                                    // prefix. If part type "P" and its standard "S" are both
                                    // selected, both give the key "P|S", so S is exported once.
                                    BoltLengthStandardsStandard standard = selectedBoltLengthStandard as BoltLengthStandardsStandard;
                                    string tmpKey = standard.Parent.Name + "|" + standard.Standard;
                                    if (!standardKeys.Contains(tmpKey))
                                    {
                                        standardKeys.Add(tmpKey);
                                        standardsForExport[tmpKey] =
                                            standard;
                                    }
                                }
                                else if (selectedBoltLengthStandard.ClassType ==
                                         BoltLengthStandardsBase.BoltLengthStandardsClassType.PartType)
                                {
                                    // Selecting a part type adds every standard under it, each
                                    // under the key partTypeName|standardName.
                                    BoltLengthStandardsPartType partType = selectedBoltLengthStandard as BoltLengthStandardsPartType;
                                    foreach (var s in partType.Standards)
                                    {
                                        string tmpKey = partType.Name + "|" + s.Standard;
                                        if (!standardKeys.Contains(tmpKey))
                                        {
                                            standardKeys.Add(tmpKey);
                                            standardsForExport[tmpKey] =
                                                s;
                                        }
                                    }
                                }
                            }
                        }


                        // When the dictionary is empty, CollectData adds no rows, but the table is
                        // still written.
                        BoltLengthStandardsExcelExportWorker(standardsForExport, filePath, splashScreenManager);
                    }
                    finally
                    {
                        // The form is closed only if it is still showing, so a failure before
                        // ShowWaitForm does not lead to a second error.
                        if (splashScreenManager != null && splashScreenManager.IsSplashFormVisible)
                        {
                            splashScreenManager.CloseWaitForm();
                        }
                    }
                }
        }

        /// <summary>
        /// write the excel
        /// </summary>
        /// <param name="standardsForExport"></param>
        /// <param name="filePath"></param>
        /// <param name="exportWaitFormManager"></param>
        internal void BoltLengthStandardsExcelExportWorker(
            Dictionary<string, BoltLengthStandardsStandard> standardsForExport, string filePath,
            SplashScreenManager exportWaitFormManager)
        {
            // Any failure is logged and rethrown with "throw", which keeps the stack trace for the
            // caller.
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    // collect data
                    DataTable dataTable =
                        BoltLengthStandardsExcelExportWorker_CollectData(standardsForExport, exportWaitFormManager);//collect the date
                    // A null table, possible when settings hold no export table and no keys were
                    // selected, skips both building the popup lists and writing the file.
                    if (dataTable != null)
                    {
                        // Prepare data for popup content in excel
                        Dictionary<string, string[]> popupContent =
                            BoltLengthStandardsExcelExportWorker_GeneratePopupContent(exportWaitFormManager);
                        // The popup lists are built before this description changes, so the
                        // "writing" hint covers only the file write.
                        exportWaitFormManager.SetWaitFormDescription(ExcelExImportBase.WaitFormExportHintWriting);
                        // Export to excel
                        ExportToExcel.WriteToExcel(
                            dataTable, true, filePath, popupContent);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// collect data
        /// </summary>
        /// <param name="standardsForExport"></param>
        /// <param name="exportWaitFormManager"></param>
        /// <returns></returns>
        private DataTable BoltLengthStandardsExcelExportWorker_CollectData(
            Dictionary<string, BoltLengthStandardsStandard> standardsForExport,
            SplashScreenManager exportWaitFormManager)
        {
            try
            {
                //Get the export data
                DataTable dataTable = null;
                //generate header
                exportWaitFormManager.SetWaitFormDescription(ExcelExImportBase.WaitFormExportHintFormating);
                // The keys are sorted with a natural comparison on upper-cased copies, so case
                // does not affect the order of standards in the sheet; the same sortDict is passed
                // to this sort and the size sort.
                List<string> selectedStandardNames = standardsForExport.Keys.ToList();
                //sort standard keys
                Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
                selectedStandardNames.Sort(
                    (x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(),
                        sortDict));

                // The table is taken from settings rather than built here, so rows are added to
                // that shared instance. Its columns must include every name returned below, or the
                // assignment into the row throws.
                dataTable = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards.ExImportDataTable;
                var cachedDataColumns = _boltCatalogDataHandler.GetTableColumnNames("BoltLengthStandards_VIEW", true);
                foreach (var key in selectedStandardNames)
                {
                    BoltLengthStandardsStandard boltLengthStandardsStandard = standardsForExport[key];
                    if (boltLengthStandardsStandard != null)
                    {
                        // Sorts the standard's own SizeKeys list in place, so the new order stays
                        // on the object after the export.
                        boltLengthStandardsStandard.SizeKeys.Sort((x, y) =>
                            StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(),
                                sortDict));
                        foreach (var size in boltLengthStandardsStandard.SizeKeys)
                        {
                            // The indexer returns the size entries for one size key; a null result
                            // skips that size.
                            var boltLengthStandardsSizeList = boltLengthStandardsStandard[size];

                            if (boltLengthStandardsSizeList != null)
                            {
                                // Within one size, rows are written in ascending StandardLength;
                                // for example, lengths 60, 40 and 50 come out as 40, 50 and 60.
                                foreach (BoltLengthStandardsSize boltLengthStandardsSize in  boltLengthStandardsSizeList.OrderBy(o =>o.StandardLength).ToList())
                                {
                                    // Deleted size entries produce no row.
                                    if (!boltLengthStandardsSize.IsDeleted)
                                    {
                                        DataRow row = dataTable.NewRow();
                                        foreach (var columnName in cachedDataColumns)
                                        {
                                            // Each value is read from the size entry by column
                                            // name, so the view's column list decides which fields
                                            // appear in the sheet.
                                            row[columnName] =
                                                boltLengthStandardsSize[columnName];
                                        }

                                        dataTable.Rows.Add(row);
                                    }
                                }
                            }
                        }
                    }
                }

                return dataTable;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }



        /// <summary>
        /// generate popup content for dropdowns in excel export
        /// </summary>
        /// <param name="exportWaitFormManager"></param>
        /// <returns></returns>
        private Dictionary<string, string[]> BoltLengthStandardsExcelExportWorker_GeneratePopupContent(
            SplashScreenManager exportWaitFormManager)
        {
            try
            {
                // Start with the default definitions
                var popupContent = ExportToExcel.DefaultPopupDefinitions;


                // If no default definitions exist, null is returned and the file is written
                // without dropdown content.
                if (popupContent != null)
                {
                    var settings =
                        SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards;
                    if (settings != null)
                    {
                        // 1. Part Types
                        if (settings.AllPartTypeNames != null)
                        {
                            // The part type, standard and size lists are copied into arrays when
                            // this runs, so each dropdown holds the values present at export time.
                            popupContent["PartType"] = settings.AllPartTypeNames.ToArray();
                        }

                        // 2. Standards
                        if (settings.StandardNamesList != null)
                        {
                            popupContent["Standard"] = settings.StandardNamesList.ToArray();
                        }

                        // 3. Bolt Sizes
                        if (settings.SizeKeys != null)
                        {
                            popupContent["BoltSize"] = settings.SizeKeys.ToArray();
                        }
                    }

                }

                return popupContent;

            }
            catch (Exception e)
            {
                // The error is logged and rethrown; the constructor's finally block still closes
                // the wait form.
                Log.Error(e.Message, e);
                throw;
            }
        }
    }
}
