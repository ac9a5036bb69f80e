using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.ProcessPower.P3dConnectionManager;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Exceptions;
using DevExpress.XtraSplashScreen;
using BoltPartsConfig = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts.BoltParts;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltParts
{
    /// <summary>
    /// Imports the standards from an Excel File.
    /// </summary>
    internal class BoltPartsExcelImport
    {
        /// <summary>
        /// The parent control that is used for an update of the data in the ui.
        /// </summary>
        private readonly PlantProjectSetupControlBoltCalculationPartsContent _parent;

        /// <summary>
        /// A regular expression used to find a property name from a <see cref="InvalidPropertyPathException"/>.
        /// </summary>
        /// <remarks>The match gives the property name in the group 'propName'.</remarks>
        internal Regex _getPropertyNameFromInvalidPropertyPathException = new Regex(@".* '(?<propName>.*)'$", RegexOptions.IgnoreCase);

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BoltPartsExcelImport"/> class.
        /// </summary>
        /// <param name="parent">The parent control that is used for an update of the data in the ui.</param>
        public BoltPartsExcelImport(PlantProjectSetupControlBoltCalculationPartsContent parent)
        {
            // Set before the file dialog, so a cancelled selection leaves the object with only the
            // parent set and nothing imported.
            _parent = parent;
            string filePath = ExcelExImportBase.GetExcelFilePath(false, true);
            // An empty path means no file was chosen; no wait form is shown and no errors are
            // reported.
            if (string.IsNullOrWhiteSpace(filePath))
                return;

            // Set all global variables to their default values before starting the import.
            ExcelExImportBase.ExportWaitFormManager =
                new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
            // Cleared before the import so ShowImportErrors reports only errors of this run.
            ExcelExImportBase.CleanErrors();

            try
            {
                // show wait form
                ExcelExImportBase.ExportWaitFormManager.ShowWaitForm();
                ExcelExImportBase.ExportWaitFormManager.SetWaitFormLocation();
                ExcelExImportBase.ExportWaitFormManager.SetWaitFormCaption(
                    ExcelExImportBase.WaitFormImportCaption);

                // Do work
                BoltPartsStandardsExcelImportWorker(filePath);
            }
            finally
            {
                // Runs even if the worker throws, so the wait form is never left open; the manager
                // is reset only when the form was visible.
                if ((ExcelExImportBase.ExportWaitFormManager != null) &&
                    ExcelExImportBase.ExportWaitFormManager.IsSplashFormVisible)
                {
                    ExcelExImportBase.ExportWaitFormManager.CloseWaitForm();
                    ExcelExImportBase.ExportWaitFormManager = null;
                }
            }

            // inform the user if there was an error
            ExcelExImportBase.ShowImportErrors();
        }
        #endregion


        #region Internal Methods

        /// <summary>
        /// The main import.
        /// </summary>
        /// <param name="filePath">The Excel file path</param>
        internal void BoltPartsStandardsExcelImportWorker(string filePath)
        {
            // Also guards direct calls that bypass the constructor.
            if (string.IsNullOrWhiteSpace(filePath))
                return;
            try
            {
                // read data from Excel file
                DataTable dataTable = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.ExImportDataTable;
                // ExportWaitFormManager must be set before this call; the constructor does so.
                ExcelExImportBase.ExportWaitFormManager.SetWaitFormDescription(
                    ExcelExImportBase.WaitFormImportHintReading);
                // A failed read ends the import with no changes; the finally block still stops the
                // counter.
                if (!ImportFromExcel.ReadFromExcel(ref dataTable, false, filePath))
                    return;
                BoltPartsConfig boltParts = SettingsManager.Instance.BoltCalculationData.Settings.BoltParts;

                bool hasChanges = false;

                ExcelExImportBase.RowNo = 0;
                // MaxRows includes unchanged rows, matching RowNo, which counts every row.
                ExcelExImportBase.MaxRows = dataTable.Rows.Count;
                ExcelExImportBase.StartImportCounter();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    ExcelExImportBase.RowNo++;
                    // Only rows whose state is not Unchanged are imported; the row number is still
                    // counted first so error messages keep the spreadsheet row position.
                    if (dataRow.RowState == DataRowState.Unchanged)
                        continue;

                    BoltPartsPart singlePart = null;

                    // init guids with empty guid, if they are not null in export file use to correct value
                    Guid specGuid = Guid.Empty;
                    Guid flangeStandardGuid = Guid.Empty;
                    Guid jointGuid = Guid.Empty;
                    Guid pressureClassGuid = Guid.Empty;
                    Guid nominalDiameterGuid = Guid.Empty;
                    Guid boltPartDefinitionGuid = Guid.Empty;
                    bool updateDefinitions = true;

                    // GUIDs are used only when all six are present; if any is missing, all stay
                    // Guid.Empty and every level below is matched by name instead.
                    if ((!dataRow.IsNull("SpecGuid")) &&
                        (!dataRow.IsNull("FlangeStandardGuid")) &&
                        (!dataRow.IsNull("JointGuid")) &&
                        (!dataRow.IsNull("PressureClassGuid")) &&
                        (!dataRow.IsNull("NominalDiameterGuid")) &&
                        (!dataRow.IsNull("BoltPartDefinitionGuid")))
                    {
                        specGuid = (Guid)dataRow["SpecGuid"];
                        flangeStandardGuid = (Guid)dataRow["FlangeStandardGuid"];
                        jointGuid = (Guid)dataRow["JointGuid"];
                        pressureClassGuid = (Guid)dataRow["PressureClassGuid"];
                        nominalDiameterGuid = (Guid)dataRow["NominalDiameterGuid"];
                        boltPartDefinitionGuid = (Guid)dataRow["BoltPartDefinitionGuid"];
                        // false means the row carries a complete GUID path, which is required for
                        // a delete.
                        updateDefinitions = false;
                    }

                    // check command is Delete
                    if ("DELETE".Equals(dataRow["Command"].ToString()))
                    {
                        // no guids were in excel no delete possible
                        if (updateDefinitions)
                            continue;
                        // delete definiton
                        hasChanges = DeleteDefinition(boltParts,
                                                      specGuid,
                                                      flangeStandardGuid,
                                                      jointGuid,
                                                      pressureClassGuid,
                                                      nominalDiameterGuid,
                                                      boltPartDefinitionGuid,
                                                      hasChanges);
                        // A delete row is never validated or updated, even if its other columns
                        // are filled.
                        continue;
                    }
                    // check all definitions in row
                    if (IsValidRowDefinitions(ExcelExImportBase.RowNo,
                                              dataRow,
                                              boltParts,
                                              specGuid,
                                              flangeStandardGuid,
                                              jointGuid,
                                              pressureClassGuid,
                                              nominalDiameterGuid,
                                              boltPartDefinitionGuid))
                    {
                        // Update all definitions
                        hasChanges = UpdateDefinitionCheckSpec(dataRow,
                                                               boltParts,
                                                               specGuid,
                                                               flangeStandardGuid,
                                                               jointGuid,
                                                               pressureClassGuid,
                                                               nominalDiameterGuid,
                                                               boltPartDefinitionGuid,
                                                               hasChanges,
                                                               ref singlePart);
                    }

                    // singlePart is non-null only when a part was created or one of its long
                    // descriptions changed, so formulas of untouched parts are not re-evaluated.
                    if (singlePart != null)
                    {
                        ValidateFormula(ExcelExImportBase.RowNo, singlePart, singlePart.PartFamilyLongDesc, "PartFamilyLongDesc");
                        ValidateFormula(ExcelExImportBase.RowNo, singlePart, singlePart.PartSizeLongDesc, "PartSizeLongDesc");
                    }
                }

                // The UI is refreshed and notified once for the whole file, not per row.
                if (hasChanges)
                {
                    _parent.UpdateData();
                    _parent.RaiseNotifyHasChangesEvent();
                }
            }
            finally
            {
                // Stopped in finally so the counter ends even when reading or a row throws.
                ExcelExImportBase.StopImportCounter();
            }
        }

        /// <summary>
        /// Validates the definitions in a data row.
        /// </summary>
        /// <param name="rowNo">the row no</param>
        /// <param name="dataRow">The data row.</param>
        /// <param name="boltParts">The BoltParts config.</param>
        /// <param name="specGuid">The specification GUID from the Excel file.</param>
        /// <param name="flangeStandardGuid">The Flange Standard GUID from the Excel file.</param>
        /// <param name="jointGuid">The Joint GUID from the Excel file.</param>
        /// <param name="pressureClassGuid">The Pressure-Class GUID from the Excel file.</param>
        /// <param name="nominalDiameterGuid">The Nominal Diameter GUID from the Excel file.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <returns>false if there was an error, true otherwise</returns>
        internal bool IsValidRowDefinitions(int rowNo, DataRow dataRow,
            BoltPartsConfig boltParts, Guid specGuid, Guid flangeStandardGuid,
            Guid jointGuid, Guid pressureClassGuid, Guid nominalDiameterGuid, Guid boltPartDefinitionGuid)
        {
            // The running result is passed into each check and replaced by its return value.
            bool ok = true;
            // Spec
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "Spec",
                                                  ok, true);
            // Std.
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "FlangeStandard",
                                                  ok, true);
            // Joint
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "JointName",
                                                  ok, true);
            // pressure class
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "PressureClass",
                                                  ok, true);
            // nominal
            ok = ExcelExImportBase.ValidateDouble(rowNo, dataRow, "NominalDiameter", true,
                                                  ok, true, true);
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "NominalUnit",
                                                  ok, true);
            // PartType
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "PartType",
                                                  ok, true);
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "BoltCompatibleStd",
                                                  ok, true);
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "BoltSize",
                                                  ok, true);
            // NumberInSet must be an integer.
            ok = ExcelExImportBase.ValidateInt(rowNo, dataRow, "NumberInSet",
                                                  true, ok, true, true);
            // PartFamily Long description
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "PartFamilyLongDesc",
                                                  ok, false);
            // PartSize Long description
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "PartSizeLongDesc",
                                                  ok, false);
            // ContentIsoSymbolTypeDefinition
            ok = ExcelExImportBase.ValidateString(rowNo, dataRow, "ContentIsoSymbolTypeDefinition",
                                                  ok, false);

            // False stops the row before any entry is added or changed.
            return ok;
        }

        /// <summary>
        /// Validate the formula of a <see cref="BoltPartsPart"/> long description.
        /// </summary>
        /// <param name="rowNo">Excel row no.</param>
        /// <param name="singlePart">The <see cref="BoltPartsPart"/> to validate.</param>
        /// <param name="formula">The formula.</param>
        /// <param name="property">the property</param>
        internal void ValidateFormula(int rowNo, BoltPartsPart singlePart, string formula, string property)
        {
            // Empty descriptions are allowed (validated with required set to false) and are not
            // parsed.
            if (string.IsNullOrWhiteSpace(formula))
                return;

            try
            {
                // Only the exceptions caught below are turned into import errors; any other
                // exception ends the whole import.
                singlePart.GetEvaluatedLongDescription(formula, true);
            }
            catch (CriteriaParserException e)
            {
                // The parser reports line and column of the bad character, so both are shown with
                // the formula.
                string message = string.Format(Resources.PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnFormula_Character,
                                               property, e.Line, e.Column,
                                               formula);

                ExcelExImportBase.AddImportError(rowNo,
                                                 string.Format(Resources.PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnFormula, property, message), false);
                // The error is stored on the part as well as in the import error list, so it also
                // shows in the part data after the import.
                singlePart.AddError(message);
            }
            catch (InvalidPropertyPathException e)
            {
                // Takes the text inside the last pair of single quotes at the end of the message,
                // e.g. "... 'Size'" gives "Size"; an empty string results when the message has no
                // such ending.
                string propertyName = _getPropertyNameFromInvalidPropertyPathException.Match(e.Message).Groups["propName"].Value;
                string message = string.Format(Resources.PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnFormula_Property,
                                               property, propertyName, formula);

                ExcelExImportBase.AddImportError(rowNo,
                                                 string.Format(Resources.PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnFormula, property, message), false);
                singlePart.AddError(message);
            }
        }

        /// <summary>
        /// Validates the Specification of a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="boltParts">The BoltParts config.</param>
        /// <param name="specGuid">The specification GUID from the Excel file.</param>
        /// <param name="flangeStandardGuid">The Flange Standard GUID from the Excel file.</param>
        /// <param name="jointGuid">The Joint GUID from the Excel file.</param>
        /// <param name="pressureClassGuid">The Pressure-Class GUID from the Excel file.</param>
        /// <param name="nominalDiameterGuid">The Nominal Diameter GUID from the Excel file.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <param name="hasChanges">Set to true if there where any changes made</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionCheckSpec(
            DataRow dataRow, BoltPartsConfig boltParts,Guid specGuid, Guid flangeStandardGuid,
            Guid jointGuid, Guid pressureClassGuid, Guid nominalDiameterGuid, Guid boltPartDefinitionGuid,
            bool hasChanges, ref BoltPartsPart singlePart)
        {
            // get the existing spec
            BoltPartsSpec exSpec = boltParts[specGuid];
            string nameSpec = dataRow["Spec"].ToString();
            // Rows without GUIDs arrive with Guid.Empty, so this name lookup is the normal path
            // for them.
            if (exSpec == null)
            {
                exSpec = boltParts[nameSpec];
            }

            if (exSpec == null)
            {
                // no existing spec create a new one else check there was a change in the existing one
                return UpdateDefinitionAddSpec(dataRow, boltParts, hasChanges, ref singlePart);
            }

            // A GUID match with a different name means the row's name wins: the name is looked up
            // again, and if it is not found a new spec is created rather than the existing one
            // renamed.
            if (exSpec.Name != nameSpec)
            {
                // checking by name
                exSpec = boltParts[nameSpec];
                if (exSpec == null)
                {
                    // no existing spec with this name create a new one else check there was a change in the existing one
                    return UpdateDefinitionAddSpec(dataRow, boltParts, hasChanges, ref singlePart);
                }
            }

            // Only reached with a spec whose name equals the row's name.
            return UpdateDefinitionFlangeStandard(dataRow, exSpec, flangeStandardGuid, jointGuid, pressureClassGuid, nominalDiameterGuid, boltPartDefinitionGuid, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Validates the Flange Standard of a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="spec">The <see cref="BoltPartsSpec"/>.</param>
        /// <param name="flangeStandardGuid">The Flange Standard GUID from the Excel file.</param>
        /// <param name="jointGuid">The Joint GUID from the Excel file.</param>
        /// <param name="pressureClassGuid">The Pressure-Class GUID from the Excel file.</param>
        /// <param name="nominalDiameterGuid">The Nominal Diameter GUID from the Excel file.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <param name="hasChanges">Set to true if there where any changes made</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionFlangeStandard(
            DataRow dataRow, BoltPartsSpec spec, Guid flangeStandardGuid,
            Guid jointGuid, Guid pressureClassGuid, Guid nominalDiameterGuid, Guid boltPartDefinitionGuid,
            bool hasChanges, ref BoltPartsPart singlePart)
        {
            // get the existing flange standard
            BoltPartsFlangeStandard exFlangeStandard = spec[flangeStandardGuid];
            // Lookup by name is the fallback when the GUID finds nothing.
            string nameFlangeStandard = dataRow["FlangeStandard"].ToString();
            if (exFlangeStandard == null)
            {
                exFlangeStandard = spec[nameFlangeStandard];
            }

            if (exFlangeStandard == null)
            {
                // no existing flange standard create a new one
                return UpdateDefinitionAddFlangeStandard(dataRow, spec, hasChanges, ref singlePart);
            }

            string comment = dataRow["Comment"].ToString();
            // As with the spec, a differing name leads to a name lookup and possibly a new entry,
            // never a rename.
            if (exFlangeStandard.Name != nameFlangeStandard)
            {
                // checking by name
                exFlangeStandard = spec[nameFlangeStandard];
                if (exFlangeStandard == null)
                {
                    // no existing flange standard create a new one
                    return UpdateDefinitionAddFlangeStandard(dataRow, spec, hasChanges, ref singlePart);
                }
            }
            // The comment is the only flange standard property the import changes on an existing
            // entry.
            if (exFlangeStandard.Comment != comment)
            {
                exFlangeStandard.Comment = comment;
                hasChanges = true;
            }

            return UpdateDefinitionJoint(dataRow, exFlangeStandard, jointGuid, pressureClassGuid, nominalDiameterGuid, boltPartDefinitionGuid, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Validates the Joint of a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="flangeStandard">The <see cref="BoltPartsFlangeStandard"/>.</param>
        /// <param name="jointGuid">The Joint GUID from the Excel file.</param>
        /// <param name="pressureClassGuid">The Pressure-Class GUID from the Excel file.</param>
        /// <param name="nominalDiameterGuid">The Nominal Diameter GUID from the Excel file.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <param name="hasChanges">Set to true if there where any changes made</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionJoint(
            DataRow dataRow, BoltPartsFlangeStandard flangeStandard, Guid jointGuid,
            Guid pressureClassGuid, Guid nominalDiameterGuid, Guid boltPartDefinitionGuid,
            bool hasChanges, ref BoltPartsPart singlePart)
        {
            // get the existing joint
            BoltPartsJoint exJoint = flangeStandard[jointGuid];
            // Other joint properties from the row are not compared or updated.
            string nameJoint = dataRow["JointName"].ToString();
            if (exJoint == null)
            {
                exJoint = flangeStandard[nameJoint];
            }

            if (exJoint == null)
            {
                // no existing joint create a new one
                return UpdateDefinitionAddJoint(dataRow, flangeStandard, hasChanges, ref singlePart);
            }

            // A GUID match with another joint name is replaced by the name match or by a new
            // joint.
            if (exJoint.Name != nameJoint)
            {
                // checking by name
                exJoint = flangeStandard[nameJoint];
                if (exJoint == null)
                {
                    // no existing joint create a new one
                    return UpdateDefinitionAddJoint(dataRow, flangeStandard, hasChanges, ref singlePart);
                }
            }

            // other properties are not updated

            return UpdateDefinitionPressureClass(dataRow, exJoint, pressureClassGuid, nominalDiameterGuid, boltPartDefinitionGuid, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Validates the Pressure Class of a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="joint">The <see cref="BoltPartsJoint"/>.</param>
        /// <param name="pressureClassGuid">The Pressure-Class GUID from the Excel file.</param>
        /// <param name="nominalDiameterGuid">The Nominal Diameter GUID from the Excel file.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <param name="hasChanges">Set to true if there where any changes made</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
       internal bool UpdateDefinitionPressureClass(
            DataRow dataRow, BoltPartsJoint joint, Guid pressureClassGuid,
            Guid nominalDiameterGuid, Guid boltPartDefinitionGuid,
            bool hasChanges, ref BoltPartsPart singlePart)
        {
            // get the existing pressure class
            BoltPartsPressure exPressureClass = joint[pressureClassGuid];
            string namePressureClass = dataRow["PressureClass"].ToString();
            if (exPressureClass == null)
            {
                exPressureClass = joint[namePressureClass];
            }

            if (exPressureClass == null)
            {
                // no existing pressure class create a new one
                return UpdateDefinitionAddPressureClass(dataRow, joint, hasChanges, ref singlePart);
            }

            // A GUID match with another class name is replaced by the name match or by a new
            // pressure class.
            if (exPressureClass.Name != namePressureClass)
            {
                // checking by name
                exPressureClass = joint[namePressureClass];
                if (exPressureClass == null)
                {
                    // no existing pressure class create a new one
                    return UpdateDefinitionAddPressureClass(dataRow, joint, hasChanges, ref singlePart);
                }
            }

            // other properties are not needed to update

            return UpdateDefinitionNominalDiameter(dataRow, exPressureClass, nominalDiameterGuid, boltPartDefinitionGuid, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Validates the Nominal Diameter of a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="pressureClass">The <see cref="BoltPartsPressure"/>.</param>
        /// <param name="nominalDiameterGuid">The Nominal Diameter GUID from the Excel file.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <param name="hasChanges">Set to true if there where any changes made</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionNominalDiameter(
            DataRow dataRow, BoltPartsPressure pressureClass, Guid nominalDiameterGuid,
            Guid boltPartDefinitionGuid,
            bool hasChanges, ref BoltPartsPart singlePart)
        {
            // get the existing nominal diameter
            BoltPartsDiameter exNominalDiameter = pressureClass[nominalDiameterGuid];
            // The column was checked as a double in IsValidRowDefinitions; the value is compared
            // exactly with the stored diameter below.
            double nominalDiameter = Convert.ToDouble(dataRow["NominalDiameter"]);
            string nominalUnit = dataRow["NominalUnit"].ToString();
            if (exNominalDiameter == null)
            {
                // Diameter and unit are the name-based key for this level.
                exNominalDiameter = pressureClass[nominalDiameter, nominalUnit];
            }

            if (exNominalDiameter == null)
            {
                // no existing nominal diameter create a new one
                return UpdateDefinitionAddNomialDiameter(dataRow, pressureClass, hasChanges, ref singlePart);
            }

            // Diameter and unit together identify the entry, so 2 with "in" and 2 with "mm" are
            // different diameters.
            if ((exNominalDiameter.NominalDiameter != nominalDiameter) ||
                (exNominalDiameter.NominalUnit != nominalUnit))
            {
                // checking by diameter and size
                exNominalDiameter = pressureClass[nominalDiameter, nominalUnit];
                if (exNominalDiameter == null)
                {
                    // no existing nominal diameter create a new one
                    return UpdateDefinitionAddNomialDiameter(dataRow, pressureClass, hasChanges, ref singlePart);
                }
            }

            // other properties are not needed to update

            return UpdateDefinitionNominalSingleBoltPart(dataRow, exNominalDiameter, boltPartDefinitionGuid, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Validates the Nominal Single Bolt Part of a data row.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="nominalDiameter">The <see cref="BoltPartsDiameter"/>.</param>
        /// <param name="boltPartDefinitionGuid">The Bolt Part definition GUID from the Excel file.</param>
        /// <param name="hasChanges">Set to true if there where any changes made</param>
        /// <param name="refSinglePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionNominalSingleBoltPart(
            DataRow dataRow, BoltPartsDiameter nominalDiameter, Guid boltPartDefinitionGuid,
            bool hasChanges, ref BoltPartsPart refSinglePart)
        {
            // Reset so the caller validates formulas only when this row actually created or
            // changed a description.
            refSinglePart = null;
            // get the existing single bolt part
            BoltPartsPart exBoltPart = nominalDiameter[boltPartDefinitionGuid];
            // The part type is the name-based key for a part within one diameter.
            string namePartsType = dataRow["PartType"].ToString();
            if (exBoltPart == null)
            {
                exBoltPart = nominalDiameter[namePartsType];
            }

            if (exBoltPart == null)
            {
                // no existing bolt part create a new one
                return UpdateDefinitionAddSingleBoltPart(dataRow, nominalDiameter, hasChanges, ref refSinglePart);
            }

            // A GUID match with another part type is replaced by the part-type match or by a new
            // part.
            if (exBoltPart.PartType != namePartsType)
            {
                // checking by part type
                exBoltPart = nominalDiameter[namePartsType];
                if (exBoltPart == null)
                {
                    // no existing bolt part create a new one
                    return UpdateDefinitionAddSingleBoltPart(dataRow, nominalDiameter, hasChanges, ref refSinglePart);
                }
            }

            // Each column either carries a part property value or, with the "_Link" suffix,
            // whether that property is linked with the spec.
            foreach (DataColumn dataColumn in dataRow.Table.Columns)
            {
                string column = dataColumn.ColumnName;
                // Columns that are not part properties, such as the hierarchy names and GUIDs, are
                // ignored here.
                if (!column.EndsWith("_Link"))
                {
                    if (exBoltPart.BoltPartPropertyNames.Contains(column))
                    {
                        object exValue = exBoltPart[column].ValueObject;
                        // Values are compared as text, so a DBNull cell and an empty stored value
                        // count as equal and cause no change.
                        string exStrValue = exValue == null ? string.Empty : exValue.ToString();

                        object newValue = dataRow[column];
                        string strNewValue = newValue == null ? string.Empty : newValue.ToString();
                        if (exStrValue != strNewValue)
                        {
                            // Every changed property sets hasChanges, so one row can change
                            // several properties at once.
                            exBoltPart.SetValue(column, newValue, true);
                            hasChanges = true;

                            // Only the two description formulas need re-validation after a change.
                            if (column == "PartFamilyLongDesc" ||
                                column == "PartSizeLongDesc")
                            {
                                refSinglePart = exBoltPart;
                            }
                        }
                    }
                }
                else
                {
                    // E.g. "BoltSize_Link" controls the link flag of "BoltSize".
                    string colName = column.Replace("_Link", string.Empty);
                    if (exBoltPart.BoltPartPropertyNames.Contains(colName))
                    {
                        object linkValueObj = dataRow[column];
                        // An empty link cell leaves the current link state as it is.
                        if (linkValueObj != null && linkValueObj != DBNull.Value)
                        {
                            // The cell must hold a value Convert.ToBoolean accepts, such as
                            // true/false or "True"/"False"; anything else throws and ends the
                            // import.
                            bool isLinkedWithSpec = Convert.ToBoolean(linkValueObj);

                            if (exBoltPart.IsLinkedWithSpec(colName) != isLinkedWithSpec)
                            {
                                exBoltPart.SetIsLinkedWithSpec(colName, isLinkedWithSpec);
                                hasChanges = true;
                            }
                        }
                    }
                }
            }
            // Validated once after all columns of the row are applied.
            nominalDiameter.Validate();
            return hasChanges;
        }

        /// <summary>
        /// Add a new <see cref="BoltPartsSpec"/>.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="boltParts">The <see cref="BoltPartsConfig"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionAddSpec(DataRow dataRow, BoltPartsConfig boltParts, bool hasChanges, ref BoltPartsPart singlePart)
        {
            string specName = dataRow["Spec"].ToString();
            BoltPartsSpec spec = boltParts.AddSpec(specName);
            // IsNew marks entries created by this import; the same is done at every level below.
            spec.IsNew = true;

            return UpdateDefinitionAddFlangeStandard(dataRow, spec, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Add a new <see cref="BoltPartsFlangeStandard"/>.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="spec">The <see cref="BoltPartsSpec"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionAddFlangeStandard(DataRow dataRow, BoltPartsSpec spec, bool hasChanges, ref BoltPartsPart singlePart)
        {
            // The comment is set only on creation here; existing standards get it in
            // UpdateDefinitionFlangeStandard.
            string flangeStdName = dataRow["FlangeStandard"].ToString();
            string comment = dataRow["Comment"].ToString();

            // A new GUID is always generated; GUIDs from the spreadsheet are only used for
            // lookups, never for new entries.
            var flangeStandard = new BoltPartsFlangeStandard(spec, flangeStdName, comment, Guid.NewGuid(), false)
            {
                IsNew = true
            };

            spec.FlangeStandards.Add(flangeStandard);

            return UpdateDefinitionAddJoint(dataRow, flangeStandard, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Add a new <see cref="BoltPartsJoint"/>.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="flangeStandard">The <see cref="BoltPartsFlangeStandard"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionAddJoint(DataRow dataRow, BoltPartsFlangeStandard flangeStandard, bool hasChanges, ref BoltPartsPart singlePart)
        {
            string jointName = dataRow["JointName"].ToString();

            // A joint that is not in the plant joint configuration creates nothing below the
            // flange standard and returns the incoming hasChanges; no part results for this row.
            P3dJoint joint = PlantJointConfigurations.GetJoint(jointName);
            if (joint != null)
            {
                // use the joint name from the pnp configuration 
                // because they might be not in the same order as in the export file.
                string endCon1 = string.Join(BoltPartsJoint.JointListDivider.ToString(), joint.EndConditions1.Cast<string>().ToList());
                string endCon2 = string.Join(BoltPartsJoint.JointListDivider.ToString(), joint.EndConditions2.Cast<string>().ToList());
                // The lug flag also comes from the plant configuration for this joint name.
                bool isLugJoint = PlantJointConfigurations.IsLugJoint(jointName);

                var newJoint = flangeStandard.AddJoint(jointName, endCon1, endCon2, isLugJoint, Guid.NewGuid(), false);
                newJoint.IsNew = true;

                return UpdateDefinitionAddPressureClass(dataRow, newJoint, hasChanges, ref singlePart);
            }

            return hasChanges;
        }

        /// <summary>
        /// Add a new <see cref="BoltPartsPressure"/>.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="joint">The <see cref="BoltPartsJoint"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionAddPressureClass(DataRow dataRow, BoltPartsJoint joint, bool hasChanges, ref BoltPartsPart singlePart)
        {
            string pressureClassName = dataRow["PressureClass"].ToString();
            var pressureClass = new BoltPartsPressure(joint, pressureClassName, Guid.NewGuid(), false)
            {
                IsNew = true
            };

            // The new class is added before its diameter so the diameter's parent chain is
            // complete.
            joint.PressureClasses.Add(pressureClass);

            return UpdateDefinitionAddNomialDiameter(dataRow, pressureClass, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Add a new <see cref="BoltPartsDiameter"/>.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="pressureClass">The <see cref="BoltPartsPressure"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionAddNomialDiameter(DataRow dataRow, BoltPartsPressure pressureClass, bool hasChanges, ref BoltPartsPart singlePart)
        {
            double nominalDiameter = Convert.ToDouble(dataRow["NominalDiameter"]);
            string nominalUnit = dataRow["NominalUnit"].ToString();
            var diameter = new BoltPartsDiameter(pressureClass, nominalDiameter, nominalUnit, Guid.NewGuid(), false)
            {
                IsNew = true
            };

            // Added before the default parts so they attach to a diameter that is already in the
            // list.
            pressureClass.NominalDiameters.Add(diameter);

            // add the default parts
            if (dataRow["PartType"].ToString() != "BoltSet")
            {
                diameter.AddDefaultParts();
            }

            return UpdateDefinitionAddSingleBoltPart(dataRow, diameter, hasChanges, ref singlePart);
        }

        /// <summary>
        /// Add a new <see cref="BoltPartsPart"/>.
        /// </summary>
        /// <param name="dataRow">The data row.</param>
        /// <param name="nominalDiameter">The <see cref="BoltPartsDiameter"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <param name="singlePart">The changed <see cref="BoltPartsPart"/>.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool UpdateDefinitionAddSingleBoltPart(DataRow dataRow, BoltPartsDiameter nominalDiameter, bool hasChanges, ref BoltPartsPart singlePart)
        {
            string partType = dataRow["PartType"].ToString();
            // The new part takes its property values from the data row.
            singlePart = new BoltPartsPart(nominalDiameter, partType, dataRow, Guid.NewGuid(), false, true, false);

            nominalDiameter.SingleBoltParts.Add(singlePart);
            // Validated after adding so the diameter's part list is checked including the new
            // part.
            nominalDiameter.Validate();

            // Adding a part is always a change, whatever hasChanges was passed in.
            return true;
        }

        /// <summary>
        /// Delete a <see cref="BoltPartsPart"/> of all the parents that are empty after the part deletion.
        /// </summary>
        /// <param name="boltParts">The <see cref="BoltPartsConfig"/></param>
        /// <param name="specGuid">The ID of the <see cref="BoltPartsSpec"/>.</param>
        /// <param name="flangeStandardGuid">The ID of the <see cref="BoltPartsFlangeStandard"/>.</param>
        /// <param name="jointGuid">The ID of the <see cref="BoltPartsJoint"/>.</param>
        /// <param name="pressureClassGuid">The ID of the <see cref="BoltPartsPressure"/>.</param>
        /// <param name="nominalDiameterGuid">The ID of the <see cref="BoltPartsDiameter"/>.</param>
        /// <param name="boltPartDefinitionGuid">The ID of the <see cref="BoltPartsPart"/>.</param>
        /// <param name="hasChanges"> Set to true if there where any changes made. set to false otherwise.</param>
        /// <returns>true if there where any changes made</returns>
        internal bool DeleteDefinition(BoltPartsConfig boltParts,
                                               Guid specGuid,
                                               Guid flangeStandardGuid,
                                               Guid jointGuid,
                                               Guid pressureClassGuid,
                                               Guid nominalDiameterGuid,
                                               Guid boltPartDefinitionGuid,
                                               bool hasChanges)
        {
            // Deletion only follows GUIDs; names in the row are not used.
            BoltPartsSpec spec = boltParts[specGuid];
            if (spec != null)
            {
                var flangeStandard = spec[flangeStandardGuid];
                if (flangeStandard != null)
                {
                    var joint = flangeStandard[jointGuid];
                    if (joint != null)
                    {
                        var pressure = joint[pressureClassGuid];
                        if (pressure != null)
                        {
                            var nominalDiameter = pressure[nominalDiameterGuid];
                            if (nominalDiameter != null)
                            {
                                var boltPart = nominalDiameter[boltPartDefinitionGuid];
                                if (boltPart != null)
                                {
                                    // Parts and parents are only marked as deleted; they stay in
                                    // their lists, so the checks below count entries without
                                    // HasDeleted.
                                    boltPart.SetIsDeleted(true, true);
                                    hasChanges = true;
                                }

                                // Runs even when the part GUID was not found, so an already empty
                                // diameter is also removed.
                                var activeBoltParts = nominalDiameter.SingleBoltParts.Where(o => !o.HasDeleted).ToList();
                                if (activeBoltParts.Count == 0)
                                {
                                    // all of the bolt parts where deleted, not needed to keep this nominal diameter
                                    nominalDiameter.SetIsDeleted(true, true);
                                    hasChanges = true;
                                }
                            }

                            // Each level is checked after the level below, so one deleted part can
                            // remove the whole chain up to the spec.
                            var activeNominalDiameters = pressure.NominalDiameters.Where(o => !o.HasDeleted).ToList();
                            if (activeNominalDiameters.Count == 0)
                            {
                                // all of the nominal diameters where deleted, not needed to keep this pressure class
                                pressure.SetIsDeleted(true, true);
                                hasChanges = true;
                            }
                        }

                        var activePressureClasses = joint.PressureClasses.Where(o => !o.HasDeleted).ToList();
                        if (activePressureClasses.Count == 0)
                        {
                            // all of the pressure classes where deleted, not needed to keep this joint
                            joint.SetIsDeleted(true, true);
                            hasChanges = true;
                        }
                    }

                    var activeJoints = flangeStandard.Joints.Where(o => !o.HasDeleted).ToList();
                    if (activeJoints.Count == 0)
                    {
                        // all of the joints where deleted, not needed to keep this flange standard
                        flangeStandard.SetIsDeleted(true, true);
                        hasChanges = true;
                    }
                }

                var activeFlangeStandards = spec.FlangeStandards.Where(o => !o.HasDeleted).ToList();
                // The default spec is never marked deleted, even when it has no flange standards
                // left.
                if (activeFlangeStandards.Count == 0 && spec.Name != BoltPartsSpec.DefaultSpecName) // default spec is provided with plant 3d config library
                {
                    // all of the flange standards where deleted, not needed to keep this spec
                    spec.SetIsDeleted(true, true);
                    hasChanges = true;
                }
            }

            return hasChanges;
        }

        #endregion
    }
}
