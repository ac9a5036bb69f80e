/*
 * Reads bolt length standard rows from an Excel file and merges them into the settings tree of
 * part types, their standards and their sizes. The constructor gets a path from
 * ExcelExImportBase.GetExcelFilePath, opens a wait form and runs the worker, which reads the rows
 * into the settings' ex/import DataTable and handles each added or modified row. A row whose
 * Command is "DELETE" marks its size deleted and then deletes the standard and part type upward
 * once they have no undeleted children. Any other row is validated and then matched down the part
 * type, standard and size chain, first by guid and then by name, and is updated in place or added
 * as new. Static state on ExcelExImportBase carries the wait form, row counter and collected
 * errors across these steps, and the parent control reloads once at the end if anything changed.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using log4net;
using BoltLengthStandardsSettings = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards.BoltLengthStandards;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltLengthStandards
{
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once ClassNeverInstantiated.Global
    /// <summary>
    /// imports bolt length standards from excel
    /// </summary>
    internal class BoltLengthStandardsExcelImport
    {
        /// <summary>
        /// Set in the constructor from the bolt length standards settings, and only when a
        /// non-blank path was returned; otherwise it stays null.
        /// </summary>
        private readonly PlantProjectConfig.DataHandler.DataHandler _boltCatalogDataHandler;
        /// <summary>
        /// Receives UpdateData and RaiseNotifyHasChangesEvent once, after the last row, and only
        /// when some row changed the settings.
        /// </summary>
        private readonly PlantProjectSetupControlBoltCalculationLengthContent _parent;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// stores parent
        /// </summary>
        /// <param name="parent"></param>
        public BoltLengthStandardsExcelImport(PlantProjectSetupControlBoltCalculationLengthContent parent)
        {
            //store parent
            _parent = parent;

            //excel file path
            var path = ExcelExImportBase.GetExcelFilePath(true, true);
            // A blank path ends the constructor with nothing read, no wait form and no error
            // display.
            if (!string.IsNullOrWhiteSpace(path))
            {
                //progress dlg
                ExcelExImportBase.ExportWaitFormManager = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);

                //start import
                ExcelExImportBase.CleanErrors();
                // The finally block closes the wait form even if the worker throws. In that case
                // the exception propagates, so ShowImportErrors below is not reached.
                try
                {
                    //show progress dlg
                    ExcelExImportBase.ExportWaitFormManager.ShowWaitForm();
                    //set location to parent center
                    ExcelExImportBase.ExportWaitFormManager.SetWaitFormLocation();
                    ExcelExImportBase.ExportWaitFormManager.SetWaitFormCaption(ExcelExImportBase
                        .WaitFormImportCaption);

                    // Assigned inside the try, so if an earlier wait form call throws the field
                    // stays null.
                    _boltCatalogDataHandler = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards
                        .DataHandler;
                    //start import worker
                    BoltLengthStandardsExcelImportWorker(path);
                }
                finally
                {
                    //stop and close
                    if (ExcelExImportBase.ExportWaitFormManager != null &&
                        ExcelExImportBase.ExportWaitFormManager.IsSplashFormVisible)
                    {
                        ExcelExImportBase.ExportWaitFormManager.CloseWaitForm();
                    }
                }

                // Shows the errors that validation collected through AddImportError, after the
                // wait form is gone so the two do not overlap.
                ExcelExImportBase.ShowImportErrors();
            }
        }

        /// <summary>
        /// import data from excel into own grid
        /// </summary>
        internal void BoltLengthStandardsExcelImportWorker(string filePath)
        {
            //exist filePath
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                // StopImportCounter runs in every case, including when ReadFromExcel returns false
                // and StartImportCounter was never called.
                try
                {
                    //prepare import DataTable
                    var exportDataTable = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards
                        .ExImportDataTable;

                    //update reading hint
                    ExcelExImportBase.ExportWaitFormManager.SetWaitFormDescription(ExcelExImportBase
                        .WaitFormImportHintReading);
                    //try to import grid data from excel
                    //ReSharper disable once UseObjectOrCollectionInitializer
                    if (ImportFromExcel.ReadFromExcel(ref exportDataTable, true, filePath))
                    {
                        // The same settings object that supplied the DataTable; rows are merged
                        // into it directly, with no copy made first.
                        var standards = SettingsManager.Instance.BoltCalculationData.Settings.BoltLengthStandards;

                        var hasChanges = false;

                        //loop on all rows
                        ExcelExImportBase.RowNo = 0;
                        // RowNo is incremented before each row is handled, so the first row
                        // reports as 1. Skipped rows are counted too, which keeps error row
                        // numbers aligned with the table rows.
                        ExcelExImportBase.MaxRows = exportDataTable.Rows.Count;
                        ExcelExImportBase.StartImportCounter();
                        foreach (DataRow dataRow in exportDataTable.Rows)
                        {
                            ExcelExImportBase.RowNo++;

                            // Rows still in the Unchanged state are skipped, so only rows that
                            // ReadFromExcel left added or modified are processed.
                            if (dataRow.RowState == DataRowState.Unchanged)
                                continue;

                            Guid lengthGuid = Guid.Empty;
                            Guid standardsGuid = Guid.Empty;
                            Guid partTypesGuid = Guid.Empty;
                            var isNew = true;
                            // A row counts as existing only when all three guid columns are
                            // filled. If even one is missing, for example a row with only
                            // LengthsGuid set, all three stay Guid.Empty and isNew stays true. The
                            // guid lookups then find nothing and the row falls through to the name
                            // lookups.
                            if (!dataRow.IsNull("LengthsGuid") && !dataRow.IsNull("StandardsGuid") &&
                                !dataRow.IsNull("PartTypesGuid"))
                            {
                                lengthGuid = (Guid)dataRow["LengthsGuid"];
                                standardsGuid = (Guid)dataRow["StandardsGuid"];
                                partTypesGuid = (Guid)dataRow["PartTypesGuid"];
                                isNew = false;
                            }

                            //delete
                            if ("DELETE".Equals(dataRow["Command"].ToString()))
                            {
                                //try to delete
                                if (!isNew)
                                {
                                    // A DELETE row that lacks any of the three guids is skipped
                                    // without an error. hasChanges is passed in and returned, so
                                    // an earlier change is never reset to false.
                                    hasChanges = DeleteDefinition(standards, lengthGuid, standardsGuid,
                                        partTypesGuid, hasChanges);
                                }
                            }
                            else
                            {
                                //import grid details
                                if (IsValidRowDefinitions(ExcelExImportBase.RowNo, dataRow,
                                        standards, lengthGuid, standardsGuid, partTypesGuid))
                                {
                                    //define/update bolt definition in table
                                    hasChanges = UpdateDefinitionCheckPartType(dataRow, standards,
                                        lengthGuid, standardsGuid, partTypesGuid, hasChanges);
                                }

                            }
                        }

                        //update all
                        if (hasChanges)
                        {
                            // Reloads the parent once for the whole file, not once per row, and
                            // only when at least one row changed.
                            _parent.UpdateData(true);
                            _parent.RaiseNotifyHasChangesEvent();
                        }
                    }
                }
                finally
                {
                    ExcelExImportBase.StopImportCounter();
                }
            }
        }

        /// <summary>
        /// Each ValidateString or ValidateDouble call receives the current flag and returns it, so
        /// one failure keeps valid false while later columns still add their own errors. LengthUnit
        /// and WeightUnit pass false as the last argument, where PartType, Standard and BoltSize
        /// pass true.
        /// </summary>
        internal bool IsValidRowDefinitions(int rowNo, DataRow dataRow, BoltLengthStandardsSettings boltLengthStandards,
            Guid lengthGuid, Guid standardsGuid, Guid partTypesGuid)
        {
            var valid = true;

            valid = ExcelExImportBase.ValidateString(rowNo, dataRow, "PartType", valid, true);
            valid = ExcelExImportBase.ValidateString(rowNo, dataRow, "Standard", valid, true);
            valid = ExcelExImportBase.ValidateString(rowNo, dataRow, "LengthUnit", valid, false);
            valid = ExcelExImportBase.ValidateString(rowNo, dataRow, "WeightUnit", valid, false);
            valid = ExcelExImportBase.ValidateString(rowNo, dataRow, "BoltSize", valid, true);

            var standardLength = dataRow["StandardLength"];
            // An empty StandardLength makes the row invalid. This also guarantees that the later
            // (double) cast in UpdateDefinitionSize never sees DBNull.
            if (standardLength == DBNull.Value)
            {
                valid = false;
                ExcelExImportBase.AddImportError(rowNo,
                    string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnEmpty,
                        "StandardLength"), true);
            }
            else if (Convert.ToDouble(standardLength) < 0)
            {
                // A negative length adds an error but does not clear valid here. The error's last
                // argument is true only when the row resolves to a standard whose IsBoltClass is
                // set.
                var isBoltClass = false;
                // Resolves the part type by guid first and falls back to the row's PartType name
                // when the guid finds nothing.
                var partType = boltLengthStandards[partTypesGuid];
                if (partType == null)
                {
                    var partTypeObj = dataRow["PartType"];
                    var partTypeName = partTypeObj == DBNull.Value ? null : partTypeObj.ToString();
                    if (!string.IsNullOrWhiteSpace(partTypeName))
                    {
                        partType = boltLengthStandards[partTypeName];
                        if(partType != null && partType.Name != partTypeName)
                            partType = boltLengthStandards[partTypeName];
                    }
                }
                if (partType != null)
                {
                    // The standard is resolved the same way, by guid first and then by the row's
                    // Standard name. If either level stays unresolved, isBoltClass stays false.
                    var standardType = partType[standardsGuid];
                    if (standardType == null)
                    {
                        var standardObj = dataRow["Standard"];
                        var standardName = standardObj == DBNull.Value ? null : standardObj.ToString();
                        if (!string.IsNullOrWhiteSpace(standardName))
                        {
                            standardType = partType[standardName];
                        }
                    }

                    if (standardType != null)
                    {
                        isBoltClass = standardType.IsBoltClass;
                    }
                }
                ExcelExImportBase.AddImportError(rowNo,
                    string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnSmallerThan,
                        "StandardLength"), isBoltClass);
            }

            // Weight is checked last, so an error on it is listed after the errors for the string
            // columns and StandardLength.
            valid = ExcelExImportBase.ValidateDouble(rowNo, dataRow, "Weight", false, valid, true, false);

            return valid;
        }

        ///<summary>
        /// import part type and standards, if not exist</summary>
        /// <param name="dataRow"></param>
        /// <param name="boltLengthStandards"></param>
        /// <param name="lengthGuid"></param>
        /// <param name="standardsGuid"></param>
        /// <param name="partTypesGuid"></param>
        /// <param name="hasChanges"></param>
        internal bool UpdateDefinitionCheckPartType(DataRow dataRow, BoltLengthStandardsSettings boltLengthStandards,
            Guid lengthGuid, Guid standardsGuid, Guid partTypesGuid, bool hasChanges)
        {
            // The part type is found by guid, then by name. The row's name takes precedence over
            // the guid: if the guid finds "Bolt" while the row says "Stud", the code looks up
            // "Stud", and if that is absent it adds a new "Stud" part type. The "Bolt" entry is
            // left unchanged.
            var partType = boltLengthStandards[partTypesGuid];
            var partTypeName = dataRow["PartType"].ToString();
            if (partType == null)
            {
                partType = boltLengthStandards[partTypeName];
            }
            if (partType != null)
            {
                if (partType.Name != partTypeName)
                {
                    partType = boltLengthStandards[partTypeName];
                    if (partType == null)
                    {
                        return UpdateDefinitionAddPartType(dataRow, boltLengthStandards);
                    }
                }
            }
            else
            {
                return UpdateDefinitionAddPartType(dataRow, boltLengthStandards);
            } 

            // A resolved part type passes down to the standard level with the current hasChanges.
            // Adding paths return true instead.
            return UpdateDefinitionStandard(dataRow, partType, lengthGuid, standardsGuid, hasChanges);
        }

        ///<summary>
        /// import Standard and Size if not exist</summary>
        /// <param name="dataRow"></param>
        /// <param name="partType"></param>
        /// <param name="lengthGuid"></param>
        /// <param name="standardsGuid"></param>
        /// <param name="hasChanges"></param>
        internal bool UpdateDefinitionStandard(DataRow dataRow, BoltLengthStandardsPartType partType,
            Guid lengthGuid, Guid standardsGuid, bool hasChanges)
        {
            // Uses the same guid-then-name rule as the part type level. If the names differ and no
            // standard has the row's name, a new standard is created under the resolved part type.
            var standard = partType[standardsGuid];
            var standardsName = dataRow["Standard"].ToString();
            if (standard == null)
            {
                standard = partType[standardsName];
            }
            if (standard != null)
            {
                var lengthUnit = dataRow["LengthUnit"].ToString();
                var weightUnit = dataRow["WeightUnit"].ToString();
                var comment = dataRow["Comment"].ToString();

                if (standard.Name != standardsName)
                {
                    standard = partType[standardsName];
                    if (standard == null)
                    {
                        return UpdateDefinitionAddStandard(dataRow, partType);
                    }
                }

                // Comment is the only standard field compared and updated here; LengthUnit and
                // WeightUnit from the row are not applied to an existing standard.
                if (standard.Comment != comment)
                {
                    standard.Comment = comment;
                    hasChanges = true;
                }
            }
            else
            {
                return UpdateDefinitionAddStandard(dataRow, partType);
            }

            return UpdateDefinitionSize(dataRow, standard, lengthGuid, hasChanges);
        }

        ///<summary>
        /// import Size, if not exist</summary>
        /// <param name="dataRow"></param>
        /// <param name="standard"></param>
        /// <param name="lengthGuid"></param>
        /// <param name="hasChanges"></param>
        internal bool UpdateDefinitionSize(DataRow dataRow, BoltLengthStandardsStandard standard,
            Guid lengthGuid, bool hasChanges)
        {
            // Looks the size up by guid. If that fails, a bolt class standard looks it up by both
            // size key and length, and any other standard takes the first entry listed under the
            // size key.
            var size = standard[lengthGuid];
            var sizeKey = dataRow["BoltSize"].ToString();
            // This direct cast relies on the DataTable column holding doubles and on validation
            // having rejected DBNull.
            var standardLength = (double)dataRow["StandardLength"];
            if(size == null)
            {
                if(standard.IsBoltClass)
                {
                    size = standard[sizeKey, standardLength];
                }
                else
                {
                    var list = standard[sizeKey];
                    if (list != null)
                    {
                        size = list.First();
                    }
                }
            }
            else
            {
                // For a bolt class standard, a guid match whose length differs is dropped, and a
                // new size is added instead. For example, an existing M12 at 50 with a row giving
                // 60 adds M12 at 60 and leaves the 50 entry in place. Only non-bolt-class sizes
                // can have their length changed below.
                if (standard.IsBoltClass && size.StandardLength != standardLength)
                {
                    size = null;
                }
            }
            if (size != null)
            {
                var weight = (double)dataRow["Weight"];

                // Each differing field is overwritten and sets hasChanges; if all three fields
                // match, the flag passes through unchanged.
                if (size.SizeKey != sizeKey)
                {
                    size.SizeKey = sizeKey;
                    hasChanges = true;
                }
                if (size.StandardLength != standardLength)
                {
                    size.StandardLength = standardLength;
                    hasChanges = true;
                }
                if (size.Weight != weight)
                {
                    size.Weight = weight;
                    hasChanges = true;
                }
            }
            else
            {
                return UpdateDefinitionAddSized(dataRow, standard);
            }

            return hasChanges;
        }

        /// <summary>
        /// New part types are always created with isBoltClass false, so sizes under them are later
        /// matched by size key alone. The row then adds a new standard and size beneath the new
        /// part type.
        /// </summary>
        internal bool UpdateDefinitionAddPartType(DataRow dataRow, BoltLengthStandardsSettings boltLengthStandards)
        {
            var partTypeName = dataRow["PartType"].ToString();

            var isBoltClass = false;
            var partType = boltLengthStandards.AddPartType(partTypeName, isBoltClass);
            partType.IsNew = true;
            return UpdateDefinitionAddStandard(dataRow, partType);
        }

        internal bool UpdateDefinitionAddStandard(DataRow dataRow, BoltLengthStandardsPartType partType)
        {
            var standardsName = dataRow["Standard"].ToString();
            var lengthUnit = dataRow["LengthUnit"].ToString();
            var weightUnit = dataRow["WeightUnit"].ToString();
            var comment = dataRow["Comment"].ToString();
            // Takes its guid from Guid.NewGuid rather than the row's StandardsGuid, and is marked
            // IsNew like the part type and size.
            var standard = new BoltLengthStandardsStandard(partType, standardsName, lengthUnit, weightUnit, comment,
                Guid.NewGuid())
            {
                IsNew = true
            };

            partType.Standards.Add(standard);
            
            return UpdateDefinitionAddSized(dataRow, standard);
        }

        internal bool UpdateDefinitionAddSized(DataRow dataRow, BoltLengthStandardsStandard standard)
        {
            var sizeKey = dataRow["BoltSize"].ToString();
            var standardLength = (double)dataRow["StandardLength"];
            var weight = (double) dataRow["Weight"];

            var size = new BoltLengthStandardsSize(standard, sizeKey, standardLength, weight, Guid.NewGuid())
            {
                IsNew = true
            };
            
            // Always reports a change. A row that also altered a comment higher up still ends with
            // true, since the caller returns this value.
            standard.StandardLengths.Add(size);

            return true;
        }

        /// <summary>
        /// Walks the three levels by guid only, with no name fallback. The size is marked deleted
        /// first, so the counts below already exclude it.
        /// </summary>
        internal bool DeleteDefinition(BoltLengthStandardsSettings boltLengthStandards,
            Guid lengthGuid, Guid standardsGuid, Guid partTypesGuid, bool hasChanges)
        {
            var partType = boltLengthStandards[partTypesGuid];
            if (partType != null)
            {
                var standard = partType[standardsGuid];
                if (standard != null)
                {
                    var size = standard[lengthGuid];
                    if (size != null)
                    {
                        size.SetIsDeleted(true, true);
                        hasChanges = true;
                    }

                    // Marks the standard deleted when it has no undeleted sizes left. This also
                    // happens when the guid size was not found but the standard's sizes were all
                    // deleted already.
                    if (standard.StandardLengths.Where(o => !o.HasDeleted).ToList().Count == 0)
                    {
                        standard.SetIsDeleted(true, true);
                        hasChanges = true;
                    }
                }

                // Checked whenever the part type exists, even if the standard guid matched
                // nothing, so a part type whose standards are all deleted gets marked here too.
                if (partType.Standards.Where(o => !o.HasDeleted).ToList().Count == 0)
                {
                    partType.SetIsDeleted(true, true);
                    hasChanges = true;
                }
            }

            return hasChanges;
        }
    }
}
