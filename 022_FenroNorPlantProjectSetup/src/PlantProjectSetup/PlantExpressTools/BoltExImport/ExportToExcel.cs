/*
 * Writes one bolt DataTable to an .xlsx workbook through ExcelXlsxUtility, together with an
 * optional "Enums" sheet that lists allowed values for popup columns. WriteToExcel adds a
 * "Command" column to the data table. It builds the enums table from the popup definitions, and
 * WriteToExcel_ExportDataSetDefinitions supplies per-sheet decimal places, colours, and hidden and
 * protected columns. All sheets are then saved in a single call. Errors during export are shown in
 * a dialog and logged, not rethrown.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport
{
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    public class ExportToExcel : ExcelExImportBase
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// An empty or whitespace filePath writes nothing. The caller's dataTable is changed in
        /// place when the Command column is added, so that column stays on the table after the
        /// call.
        /// </summary>
        public static void WriteToExcel(DataTable dataTable,
            bool exportBoltLength,
            string filePath,
            Dictionary<string, string[]> popupDefinition = null)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    var xlsxHelper = new ExcelXlsxUtility(filePath);

                    var orderedTableCollection = new List<DataTable> { dataTable };

                    foreach (var dt in orderedTableCollection)
                    {
                        // Add fake column "Command" which changes the row into a deleted record.
                        if (!dataTable.Columns.Contains("Command"))
                        {
                            var loColumn = dataTable.Columns.Add("Command", typeof(string));
                            // Existing rows get an empty Command. DefaultPopupDefinitions lists
                            // "DELETE" as the only other value for this column.
                            loColumn.DefaultValue = string.Empty;
                        }
                    }

                    // Add enums sheet
                    var enumsTable = GenerateEnumsSheet(popupDefinition);
                    // A null popup definition, or one that merges into no entries, produces no
                    // Enums sheet, so only the data sheet is written.
                    if (enumsTable != null)
                    {
                        orderedTableCollection.Add(enumsTable);
                    }

                    // Create settings for the work book
                    var exportDataSetDefinitions = WriteToExcel_ExportDataSetDefinitions(orderedTableCollection, exportBoltLength);

                    // Save all sheets at once
                    xlsxHelper.SaveDataTablesToExcel(orderedTableCollection, filePath, exportDataSetDefinitions);
                }
            }
            catch (Exception ex)
            {
                var captionMessage = "Some troubles while export";

                var returnErrorText = "The content text for the Export Error Exeption is shown here";
                var workaroundErrorText = string.Empty;
                var errorText = string.Join(Environment.NewLine, new List<string> { returnErrorText, workaroundErrorText });

                var errorForLog = string.Join("|", new List<string> { errorText });

                // Shows the error dialog with id 275 and the exception, then logs the same text.
                // The exception is not passed on, so callers cannot tell a failed export from a
                // successful one.
                GenericDialog.ShowError(275, null, captionMessage, errorForLog, ex);
                Log.Error(errorForLog);
            }
        }

        /// <summary>
        /// A new dictionary on every read, so callers can add or remove entries without affecting
        /// later reads. Keys are column names, apart from "boolean", and each value lists the
        /// allowed cell values.
        /// </summary>
        public static Dictionary<string, string[]> DefaultPopupDefinitions
        {
            get
            {
                var popupBoltDefinition = new Dictionary<string, string[]>();

                // Internal popups
                popupBoltDefinition.Add("Command", new string[] { string.Empty, "DELETE" });

                // Common popups
                popupBoltDefinition.Add("LengthUnit", new string[] { "mm", "in" });
                popupBoltDefinition.Add("NominalUnit", new string[] { "mm", "in" });
                popupBoltDefinition.Add("WeightUnit", new string[] { "kg", "lb" });

                // Generic popups
                popupBoltDefinition.Add("boolean", new string[] { "TRUE", "FALSE" });

                return popupBoltDefinition;
            }
        }

        /// <summary>
        /// Returns null for a null or empty list. Otherwise every table, including the Enums table,
        /// gets a sheet definition chosen only by exportBoltLength, keyed by its TableName. Column
        /// names that a table does not have are still listed in its definition.
        /// </summary>
        public static ExportDataSetDefinitions WriteToExcel_ExportDataSetDefinitions(
            List<DataTable> orderedTableCollection,
            bool exportBoltLength)
        {
            ExportDataSetDefinitions retVal = null;
            try
            {
                if ((orderedTableCollection != null) && (orderedTableCollection.Count > 0))
                {
                    retVal = new ExportDataSetDefinitions();
                    foreach (var dt in orderedTableCollection)
                    {
                        // Base definition for sheet
                        var sheetDefn = new ExportDataSheetSetDefinitions();
                        if (exportBoltLength)
                        {
                            sheetDefn.DecimalPlaces3 = new List<string> { "StandardLength" };
                        }
                        else
                        {
                            sheetDefn.DecimalPlaces3 = new List<string> { "NominalDiameter", "Length", "FlangeThickness", "WallThickness", "EngagementLength" };
                        }
                        // Names of columns formatted with 3 or 5 decimal places; Weight always
                        // uses 5.
                        sheetDefn.DecimalPlaces5 = new List<string> { "Weight" };
                        // Background colours as hex RGB strings, one per column role: editable,
                        // internal, optional, popup and change effect.
                        var colorEditable = "#F8CBAD";
                        var colorInternal = "#C6E0B4";
                        var colorOptional = "#A6A6A6";
                        var colorPopup = "#B4C6E7";
                        var colorChangeEffect = "#FFE699";

                        if (exportBoltLength)
                        {
                            sheetDefn.ColumnBackGround = new Dictionary<string, string>
                                {
                                  // Editable
                                  { "PartType",              colorEditable } ,
                                  { "PartTypesGuid",         colorEditable } ,
                                  // Internal
                                  { "Standard",              colorInternal } ,
                                  { "LengthUnit",            colorInternal } ,
                                  { "WeightUnit",            colorInternal } ,
                                  { "Comment",               colorInternal } ,
                                  { "StandardsGuid",         colorInternal } ,
                                };
                        }
                        else
                        {
                            sheetDefn.ColumnBackGround = new Dictionary<string, string>
                                {
                                  { "Spec",                  colorEditable } , // Editable
                                  { "SpecGuid",              colorEditable } , // Editable
                                  { "FlangeStandard",        colorInternal } ,
                                  { "Comment",               colorInternal } ,
                                  { "FlangeStandardGuid",    colorInternal } ,
                                  { "JointName",             colorOptional } , // Optional
                                  { "EndConditions1",        colorOptional } , // Optional
                                  { "EndConditions2",        colorOptional } , // Optional
                                  { "IsLugSet",              colorOptional } , // Optional
                                  { "JointGuid",             colorOptional } , // Optional
                                  { "PressureClass",         colorPopup } ,
                                  { "PressureClassGuid",     colorPopup } ,
                                  { "NominalDiameter",       colorChangeEffect } ,
                                  { "NominalUnit",           colorChangeEffect } ,
                                  { "NominalDiameterGuid",   colorChangeEffect } ,
                                };
                        }

                        if (exportBoltLength)
                        {
                            sheetDefn.HideColumns = new List<string> { "LengthsGuid", "PartTypesGuid", "StandardsGuid" };
                        }
                        else
                        {
                            sheetDefn.HideColumns = new List<string> { "SpecGuid", "FlangeStandardGuid", "JointGuid", "PressureClassGuid", "NominalDiameterGuid", "BoltPartDefinitionGuid" };
                        }

                        // Hidden columns are also protected. A separate copy is used, so later
                        // changes to one list do not affect the other.
                        sheetDefn.ProtectColumns = new List<string>(sheetDefn.HideColumns);

                        // Write sheet into definition. The sheetname is expected to be the same as the tablename.
                        if (retVal.SheetDefinitions == null)
                        {
                            retVal.SheetDefinitions = new Dictionary<string, ExportDataSheetSetDefinitions>();
                        }
                        // Sheet definitions are looked up by table name, so two tables with the
                        // same name would share one entry, with the last one kept.
                        retVal.SheetDefinitions[dt.TableName] = sheetDefn;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Logs and rethrows, so WriteToExcel's handler shows the failure.
                throw;
            }
        }

        /// <summary>
        /// Returns null when popupDefinitions is null. Each column entry is merged into a list of
        /// row dictionaries, and that list becomes a table named "Enums" only when it has at least
        /// one entry.
        /// </summary>
        private static DataTable GenerateEnumsSheet(Dictionary<string, string[]> popupDefinitions)
        {
            DataTable retVal = null;

            if (popupDefinitions != null)
            {
                var enumDefinitions = new List<Dictionary<string, object>>();

                foreach (var key in popupDefinitions)
                {
                    ExcelXlsxUtility.GenerateEnumsSheet_MergeDefinitions(enumDefinitions, key);
                }

                if (enumDefinitions.Count > 0)
                {
                    retVal = enumDefinitions.ToDataTable("Enums");
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds an Excel number format with thousands separators. For example, 3 gives
        /// "#,##0.000", and 0 or a negative count gives "#,##0".
        /// </summary>
        private static string GetNumberFormatString(int decimalDigits)
        {
            return "#,##0" + ((decimalDigits > 0) ? "." + string.Empty.PadRight(decimalDigits, '0') : string.Empty);
        }
    }
}
