/*
 * Exports the selected bolt-part catalog entries to an Excel file, and the whole export runs
 * inside the constructor. The constructor asks for a target path and shows a wait form. It gathers
 * the selected, non-deleted diameters under a five-part key and hands them to the worker. The
 * worker builds one table row per single bolt part, builds the dropdown lists per column, and
 * writes both through ExportToExcel.WriteToExcel. The data handler field is set in the constructor
 * before the worker runs, because row collection reads it. GetDiametersSortOrder is a separate
 * helper that reorders such keys into a nested, naturally sorted sequence.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltParts
{
    using BoltLengthStandards = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards.BoltLengthStandards;
    /// <summary>
    /// Creating an instance performs the export, so the object holds no useful state afterwards;
    /// the readonly handler field can only be assigned inside the constructor.
    /// </summary>
    internal class BoltPartsExcelExport
    {
        // data handler for bolt catalog database
        private readonly DataHandler _boltCatalogDataHandler;

        // logger
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Exceptions raised by the worker are not caught here: the finally block closes the wait
        /// form and the exception continues to the caller.
        /// </summary>
        public BoltPartsExcelExport(PlantProjectSetupControlBoltCalculationPartsContent parent)
        {
            // get export file path
            string excelFilePath = ExcelExImportBase.GetExcelFilePath(false, false);
            // A null or blank path, for example when the user cancels the file dialog, ends the
            // constructor before any wait form is created, so nothing is collected or written.
            if (string.IsNullOrWhiteSpace(excelFilePath))
                return;

            // process with wait form manager, all exceptions are logged in inner methods
            var exportWaitFormManager = new SplashScreenManager(null, typeof(WaitFormDlg), true, true);
            // The try/finally makes sure the wait form is closed even when the worker rethrows
            // after logging.
            try
            {
                exportWaitFormManager.ShowWaitForm();
                exportWaitFormManager.SetWaitFormLocation();
                exportWaitFormManager.SetWaitFormCaption(ExcelExImportBase.WaitFormExportCaption);

                // prepare export data
                _boltCatalogDataHandler = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.DataHandler;

                // The list guards against repeated keys and the dictionary maps each key to its
                // diameter, so both grow together and always hold the same keys.
                var diametersForExport = new Dictionary<string, BoltPartsDiameter>();
                var spec_flangeStd_joint_pressureClass_diameterKeys = new List<string>();
                // collect selected diameters, that are not deleted, each key only once
                exportWaitFormManager.SetWaitFormDescription(ExcelExImportBase.WaitFormExportHintCollecting);
                // Each selected diameter walks up its parents, from pressure class to joint to
                // flange standard to spec, to build the key; every diameter is expected to have
                // that full parent chain.
                foreach (BoltPartsDiameter diameter in parent.SelectedBoltParts)
                {
                    if (diameter.IsDeleted)
                        continue;
                    BoltPartsPressure pressureClass = diameter.Parent;
                    BoltPartsJoint joint = pressureClass.Parent;
                    BoltPartsFlangeStandard flangeStandard = joint.Parent;
                    BoltPartsSpec spec = flangeStandard.Parent;

                    // Example key for spec "S1", flange standard "F1", joint "J1", pressure 150
                    // and diameter "DN50": "S1|F1|J1|150|DN50". GetDiametersSortOrder splits keys
                    // of this form back into their five parts.
                    string key = spec.SpecName + "|" + flangeStandard.FlangeStandardName + "|" + joint.JointName + "|" + pressureClass.Pressure + "|" + diameter.DisplayName;
                    // When two selected diameters give the same key, only the first one is kept
                    // and later ones are skipped.
                    if (!spec_flangeStd_joint_pressureClass_diameterKeys.Contains(key))
                    {
                        spec_flangeStd_joint_pressureClass_diameterKeys.Add(key);
                        diametersForExport[key] = diameter;
                    }
                }

                // An empty selection still reaches the worker; it then adds no rows, and whether a
                // file is written depends only on whether the catalog's export table is null.
                BoltPartsExcelExportWorker(diametersForExport, excelFilePath, exportWaitFormManager);
            }
            finally
            {
                // The form is closed only while it is visible, so a form that was never shown, or
                // was already closed, is not closed again.
                if (exportWaitFormManager != null && exportWaitFormManager.IsSplashFormVisible)
                    exportWaitFormManager.CloseWaitForm();
            }
        }

        /// <summary>
        /// Writes the given diameters to the file at filePath. The wait form manager must not be
        /// null, because its description is set without any check. Errors from the helper methods
        /// are logged there and logged again here before being rethrown.
        /// </summary>
        internal void BoltPartsExcelExportWorker(Dictionary<string, BoltPartsDiameter> diametersForExport, string filePath, SplashScreenManager exportWaitFormManager)
        {
            try
            {
                // The blank-path check is repeated because the worker is internal and can be
                // called without going through the constructor.
                if (string.IsNullOrWhiteSpace(filePath)) 
                    return;

                // A null table means the catalog offers no export table, and the method then
                // returns without writing anything.
                DataTable exportDataTable = BoltPartsExcelExportWorker_CollectData(diametersForExport, exportWaitFormManager);
                // abort if there's no data to export
                if (exportDataTable == null) return;

                // get popup definitions
                Dictionary<string, string[]> popupContent = BoltPartsExcelExportWorker_GeneratePopupContent( exportWaitFormManager);

                // write data to excel with dropdown into catalog columns
                exportWaitFormManager.SetWaitFormDescription(ExcelExImportBase.WaitFormExportHintWriting);
                // The popup dictionary maps column names to allowed values. It may be null when
                // ExportToExcel.DefaultPopupDefinitions is null, and it is passed on as it is.
                ExportToExcel.WriteToExcel(exportDataTable, false, filePath, popupContent);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Fills the catalog's ExImportDataTable with one row per single bolt part of each
        /// diameter, with the columns taken from the link view or the plain view depending on
        /// UseSpecLink.
        /// </summary>
        private DataTable BoltPartsExcelExportWorker_CollectData(Dictionary<string, BoltPartsDiameter> diametersForExport, SplashScreenManager exportWaitFormManager)
        {
            DataTable exportDataTable = null;
            try
            {
                exportWaitFormManager.SetWaitFormDescription(ExcelExImportBase.WaitFormExportHintFormating);
                // get diameter keys in collected order
                List<string> diameterSortOrder = diametersForExport.Keys.ToList();
                // prepare data row
                exportDataTable = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.ExImportDataTable;
                
                // The view column names decide which cells are filled. A name that has no matching
                // column in the export table makes the cell assignment throw, and the per-column
                // catch below swallows that error.
                List<string> tableColumnNames = _boltCatalogDataHandler.GetTableColumnNames(
                    SettingsManager.Instance.BoltCalculationData.Settings.UseSpecLink
                        ? "BoltPartDefinitionsLink_VIEW"
                        : "BoltPartDefinitions_VIEW", true);

                foreach (string diameterKey in diameterSortOrder)
                {
                    BoltPartsDiameter diameterOrdered = diametersForExport[diameterKey];
                    // A null diameter stored under a key is skipped and adds no rows.
                    if (diameterOrdered == null)
                        continue;

                    // Every single bolt part becomes its own row, so a diameter without parts adds
                    // nothing to the table.
                    foreach (BoltPartsPart partSorted in diameterOrdered.SingleBoltParts)
                    {
                        DataRow dataRow = exportDataTable.NewRow();
                        // set values
                        foreach (string columnName in tableColumnNames)
                        {
                            // Any failure while reading or assigning one column leaves that cell
                            // at the row's default, and the export carries on with the next
                            // column.
                            try
                            {
                                // A column such as "Material_Link" gets the result of
                                // IsLinkedWithSpec("Material"); only the column whose name starts
                                // with BoltPartDefinitionGuid is left out here and gets the link
                                // object's Guid instead.
                                if (columnName.EndsWith("_Link") && !columnName.StartsWith("BoltPartDefinitionGuid"))
                                {
                                    // spec link column for export - determine value
                                    string fieldName = columnName.Replace("_Link", string.Empty);
                                    dataRow[columnName] = partSorted.IsLinkedWithSpec(fieldName);
                                }
                                else if (columnName.EndsWith("_Link") && columnName.StartsWith("BoltPartDefinitionGuid"))
                                {
                                    dataRow[columnName] = partSorted.BoltPartsPartSpecLnk.Guid;
                                }
                                else if (SettingsManager.Instance.BoltCalculationData.Settings.UseSpecLink && partSorted.IsLinkedWithSpec(columnName))
                                {
                                    // When spec linking is on and the field is linked, the value
                                    // is read through the indexer key with the suffix appended,
                                    // for example "Material|NoSpecLnk", instead of the plain
                                    // column name.
                                    dataRow[columnName] = partSorted[columnName + "|NoSpecLnk"].ValueObject;
                                }
                                else
                                {
                                    // When the indexer returns null for the WeightUnit column, the
                                    // cell gets "kg" as its default value.
                                    var exportField = partSorted[columnName, true];
                                    if (exportField == null && columnName == "WeightUnit")
                                        exportField = "kg";
                                    dataRow[columnName] = exportField;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // The row is added only after every column has been tried, so a row is
                        // never left out because one cell failed.
                        exportDataTable.Rows.Add(dataRow);
                    }
                }

                return exportDataTable;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Starts from ExportToExcel.DefaultPopupDefinitions and overwrites the entries for the
        /// catalog-driven columns; any column not overwritten keeps its default list. When the
        /// defaults are null, the method returns null and sets nothing.
        /// </summary>
        private Dictionary<string, string[]> BoltPartsExcelExportWorker_GeneratePopupContent(SplashScreenManager exportWaitFormManager)
        {
            Dictionary<string, string[]> popupDefinitions = null;
            try
            {
                // for sorting of popup dictionaries
                var sortDict = new Dictionary<string, string[]>();

                // get popup definitions
                popupDefinitions = ExportToExcel.DefaultPopupDefinitions;
                if (popupDefinitions != null)
                {
                    // init with catalog popup content
                    var catalog = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts;
                    if (catalog != null)
                    {
                        // spec names
                        var specs = new List<string>();
                        // The spec list comes back as a DataTable, and only its "Spec" column is
                        // read.
                        var specRows = catalog.GetSpecsList(true);
                        foreach (DataRow row in specRows.Rows)
                        {
                            specs.Add(row["Spec"].ToString());
                        }
                        if (specs.Count > 0)
                        {
                            sortDict = new Dictionary<string, string[]>();
                            // Sorting compares the upper-cased names with NaturalCompare, so case
                            // does not affect the order; each list is sorted with its own new
                            // sortDict.
                            specs.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                            popupDefinitions["Spec"] = specs.ToArray();
                        }

                        // flange standard names
                        var flangeStandardNames = catalog.CatalogFlangeStandardsList.Keys.ToList();
                        foreach (var spec in catalog.Specs)
                        {
                            // Concat keeps duplicate entries, so a flange standard name found both
                            // in the catalog and in a spec appears more than once in the dropdown.
                            flangeStandardNames = flangeStandardNames.Concat(spec.FlangeStandardNamesList).ToList();
                        }
                        if (flangeStandardNames.Count > 0)
                        {
                            sortDict = new Dictionary<string, string[]>();
                            flangeStandardNames.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                            popupDefinitions["FlangeStandard"] = flangeStandardNames.ToArray();
                        }

                        // joint names
                        var joints = PlantJointConfigurations.FlangedJoints;
                        // When no flanged joints are configured, either null or an empty list, all
                        // configured joints are offered instead.
                        if (joints == null || joints.Count == 0)
                            joints = PlantJointConfigurations.Joints;
                        var jointNames = new List<string>();
                        foreach (var joint in joints)
                        {
                            jointNames.Add(joint.Name);
                        }

                        if (jointNames.Count > 0)
                        {
                            sortDict = new Dictionary<string, string[]>();
                            jointNames.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                            popupDefinitions["JointName"] = jointNames.ToArray();
                        }

                        // pressure classes
                        if (catalog.PressureClassesList != null)
                        {
                            // Pressure classes are copied in the catalog's own order, without
                            // sorting.
                            popupDefinitions["PressureClass"] = catalog.PressureClassesList.ToArray();
                        }

                        // diameters in mm
                        List<NominalDiameterClass> nominalDiameters = PlantNominalDiameters.GetPredefinedNominalDiameters(null);
                        // Nominal diameters are split by unit, and only the entries with unit "mm"
                        // or "in" are kept in the two lists.
                        List<string> mm = nominalDiameters.Where(o => o.NominalUnit == "mm").ToList().Select(o => o.NominalDiameter.ToString()).ToList();

                        // diameters in inch
                        List<string> inch = nominalDiameters.Where(o => o.NominalUnit == "in").ToList().Select(o => o.NominalDiameter.ToString()).ToList();

                        List<string> nominalDiametersPopup;
                        // The project's unit comes first in the list: with "mm" the metric values
                        // come before the inch values, and with any other unit the inch values
                        // come first.
                        if (ProjectUtils.ProjectUnit == "mm")
                            nominalDiametersPopup = mm.Concat(inch).ToList();
                        else
                            nominalDiametersPopup = inch.Concat(mm).ToList();

                        popupDefinitions["NominalDiameter"] = nominalDiametersPopup.ToArray();
                    }

                    // other options
                    popupDefinitions["NumberInSet"] = new[] { "4", "8", "16", "32", "64", "128" };

                    // bolt length standards
                    BoltLengthStandards boltLengthStandards = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards;
                    // Each bolt-length list replaces its default entry only when the source list
                    // is not null; otherwise that column keeps the default popup content.
                    if (boltLengthStandards != null)
                    {
                        // part types
                        if (boltLengthStandards.PartTypeNamesList != null)
                        {
                            popupDefinitions["PartType"] = boltLengthStandards.PartTypeNamesList.ToArray();
                        }

                        // bolt length standards
                        if (boltLengthStandards.StandardNamesList != null)
                        {
                            popupDefinitions["BoltCompatibleStd"] = boltLengthStandards.StandardNamesList.ToArray();
                        }

                        // bolt length codes
                        if (boltLengthStandards.SizeKeys != null)
                        {
                            popupDefinitions["BoltSize"] = boltLengthStandards.SizeKeys.ToArray();
                        }
                    }
                }

                return popupDefinitions;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the key order by splitting each "spec|flange|joint|pressure|diameter" key and
        /// nesting the parts into dictionaries. It then sorts every level case-insensitively with
        /// NaturalCompare and outputs the original keys depth first. For example, "b|F|J|1|D" comes
        /// after "a|F|J|1|D". Each key must have at least five '|' parts, or indexing throws.
        /// </summary>
        internal List<string> GetDiametersSortOrder(Dictionary<string, BoltPartsDiameter> diametersForExport)
        {
            List<string> originalOrder = diametersForExport.Keys.ToList();

            List<string> diameterSortOrder = new List<string>();

            // tree key containes
            // 0: spec name
            // 1: flange standard name
            // 2: joint name
            // 3: pressure class
            // 4: nominal diameter
            var docHierachy = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>>();


            // create doc hierarchy
            foreach (var originalKey in originalOrder)
            {
                // Parts after the fifth are ignored, so two keys that differ only there end up on
                // the same leaf.
                string[] printUp = originalKey.Split('|');
                string spec = printUp[0];
                Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>> subDoc1;
                if (docHierachy.ContainsKey(spec))
                    subDoc1 = docHierachy[spec];
                else
                    docHierachy[spec] = subDoc1 = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>();

                string flangeStd = printUp[1];
                Dictionary<string, Dictionary<string, Dictionary<string, string>>> subDoc2;
                if (subDoc1.ContainsKey(flangeStd))
                    subDoc2 = subDoc1[flangeStd];
                else
                    subDoc1[flangeStd] = subDoc2 = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

                string jointName = printUp[2];
                Dictionary<string, Dictionary<string, string>> subDoc3;
                if (subDoc2.ContainsKey(jointName))
                    subDoc3 = subDoc2[jointName];
                else
                    subDoc2[jointName] = subDoc3 = new Dictionary<string, Dictionary<string, string>>();

                string pressureClass = printUp[3];
                Dictionary<string, string> subDoc4;
                if (subDoc3.ContainsKey(pressureClass))
                    subDoc4 = subDoc3[pressureClass];
                else
                    subDoc3[pressureClass] = subDoc4 = new Dictionary<string, string>();

                string nominalDiameter = printUp[4];
                // When two keys share all five parts, the later key overwrites the earlier one, so
                // the result can be shorter than the input.
                subDoc4[nominalDiameter] = originalKey;
            }

            // iterate doc hierarchy for sorted order
            List<string> specKeysSorted = docHierachy.Keys.ToList();
            Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
            // Sorting by the upper-cased keys means "a" and "A" compare as equal, and
            // NaturalCompare alone decides their order.
            specKeysSorted.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
            foreach (var specKey in specKeysSorted)
            {
                var flangeStd1 = docHierachy[specKey];
                List<string> flangeStdKeysSorted = flangeStd1.Keys.ToList();
                sortDict = new Dictionary<string, string[]>();
                flangeStdKeysSorted.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                foreach (var flangeStdKey in flangeStdKeysSorted)
                {
                    var joint = flangeStd1[flangeStdKey];
                    List<string> jointKeysSorted = joint.Keys.ToList();
                    sortDict = new Dictionary<string, string[]>();
                    jointKeysSorted.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                    foreach (var jointKey in jointKeysSorted)
                    {
                        var pressureClass = joint[jointKey];
                        List<string> pressureClassKeysSorted = pressureClass.Keys.ToList();
                        sortDict = new Dictionary<string, string[]>();
                        pressureClassKeysSorted.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                        foreach (var pressureClassKey in pressureClassKeysSorted)
                        {
                            var nominalDiameter = pressureClass[pressureClassKey];
                            List<string> nominalDiameterKeysSorted = nominalDiameter.Keys.ToList();
                            sortDict = new Dictionary<string, string[]>();
                            nominalDiameterKeysSorted.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), sortDict));
                            foreach (var nominalDiameterKey in nominalDiameterKeysSorted)
                            {
                                // Leaves store the full original key, so the result can be used
                                // directly as lookup keys into diametersForExport.
                                diameterSortOrder.Add(nominalDiameter[nominalDiameterKey]);
                            }
                        }
                    }
                }
            }

            // The result holds one key for each distinct five-part path, ordered spec first and
            // nominal diameter last.
            return diameterSortOrder;
        }
    }
}
