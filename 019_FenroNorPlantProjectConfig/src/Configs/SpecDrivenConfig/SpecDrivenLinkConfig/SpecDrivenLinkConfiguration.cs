/*
 * Keeps one spec-driven link configuration: its settings groups and column mappings, XML load and
 * save with migration from the V9 format, and a database sync that runs each time a configuration
 * is loaded. SyncDb runs three steps in order. SyncSpec adds the mapped external columns to the
 * pipe spec data source. SyncProject adds the linked and mapped properties to the P&ID class
 * definitions. The migration step rewrites the 3D P&ID link property from row ids or PET_GUID text
 * to row GUIDs. In a collaboration project the spec and the project setup are first checked in a
 * dry pass, then checked out, changed and checked in again. Static state is shared by every
 * instance: the current Instance, the IsLoading flag and the cache of external tables whose
 * columns have already been synced.
 */
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using Autodesk.ProcessPower.DataLinks;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig
{
    /// <summary>
    /// Persisted as an XML root element. Members marked XmlIgnore, such as Name and the data GUID,
    /// are not written, so after a load they come from the file name or from a fresh constructor.
    /// </summary>
    [XmlRoot(ElementName = "SpecDrivenLinkConfiguration")]
    public class SpecDrivenLinkConfiguration : SpecDrivenBaseConfiguration
    {
        /// <summary>
        /// Written into SettingsVersion and Version on every construction, load and save. A file
        /// whose stored version is lower than this is read through the V9 type and migrated.
        /// </summary>
        [XmlIgnore]
        public const int ActualSettingsVersion = 10;
        /// <summary>
        /// Set by every constructor call, together with Instance, so it always refers to the most
        /// recently constructed configuration.
        /// </summary>
        private static SpecDrivenLinkConfiguration _settings;
        /// <summary>
        /// Snapshot taken by MakeSaveCopy after a load or save. Save compares the current object
        /// against it and skips writing when the two are equal.
        /// </summary>
        private SpecDrivenLinkConfiguration _saveCopy;

        /// <summary>
        /// Passed to the base constructor as the settings identifier for this configuration kind.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("df8cd6da-15fe-4bf7-bd41-70fc4c43310a");

        /// <summary>
        /// Backing field of Instance. The constructor overwrites it, so clones and deserialised
        /// objects also replace it.
        /// </summary>
        private static SpecDrivenLinkConfiguration _instance;

        /// <summary>
        /// Names of classes already synced into the project by Sync_ProjectClasses on this
        /// instance. A forced SyncProject starts over with an empty list, and a newly loaded
        /// instance starts empty, so each class is synced at most once per instance between forced
        /// syncs.
        /// </summary>
        private List<string> _syncedTables = new List<string>();

        /// <summary>
        /// Placed between a port name and a column name by AssemblePortColumnName, for example "P1"
        /// and "Size" give "P1°Size".
        /// </summary>
        public const string PortColumnNameSplitter = "°";

        #region HasExternalTableColumnsChecked

        /// <summary>
        /// Static, so it lasts across instances and reloads. It holds "localizedFile|table" keys
        /// whose external columns SyncSpec_Classes has already created, and it stays null until the
        /// first successful non-checking sync.
        /// </summary>
        private static List<string> _hasExternalTableColumnsChecked;

        #endregion

        /// <summary>
        /// Shows a wait form and keeps IsLoading true for the whole run so that property setters
        /// such as ClassType take values without side effects. The finally block closes the form
        /// and clears IsLoading even when a step throws; the exception still reaches the caller. A
        /// disabled link only gets the default class list and touches no database.
        /// </summary>
        internal void SyncDb(bool force)
        {
            DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager = new DevExpress.XtraSplashScreen.SplashScreenManager(
                null, typeof(FenroNor.DevExpressUtils.WaitFormDlg),
                true, true, false);

            try
            {
                // The same form is handed to every sync step, and each step rewrites its
                // description to show progress.
                syncPropertiesWaitFormManager.ShowWaitForm();
                syncPropertiesWaitFormManager.SetWaitFormLocation();
                syncPropertiesWaitFormManager.SetWaitFormCaption(FenroNor.PlantToolResources.Resources.PlantToolsResources.UpdatingDatabaseProperties);

                IsLoading = true;

                // An empty or null class list, for example after ClassType has been changed
                // outside loading, falls back to a one-element list holding BaseClassName, so the
                // sync loops below always have at least one class.
                if (ClassSelectedSettings.ClassNames == null ||
                    ClassSelectedSettings.ClassNames.Count == 0)
                {
                    ClassSelectedSettings.ClassNames =
                        new List<string>() { ClassSelectedSettings.BaseClassName };
                }

                // The spec columns are created first, then the project class properties, and the
                // 3D link values are migrated last. The migration reads the project databases
                // directly and does not depend on the first two steps succeeding.
                if (LinkDisabled == false)
                {
                    SyncSpec(syncPropertiesWaitFormManager);

                    SyncProject(syncPropertiesWaitFormManager, force);

                    Migrate_P3D_PIDPnPIDProperty(syncPropertiesWaitFormManager);
                }
            }
            finally
            {
                if (syncPropertiesWaitFormManager.IsSplashFormVisible)
                    syncPropertiesWaitFormManager.CloseWaitForm();

                syncPropertiesWaitFormManager = null;

                IsLoading = false;
            }
        }

        /// <summary>
        /// Builds a name-to-display-name map and, through the out parameter, a name-to-definition
        /// map with the same keys. A null class definition gives two empty dictionaries. With
        /// includeDerivedClasses the derived classes are collected, and the root class is put in
        /// the list through the flags passed; otherwise only clsDef itself is read.
        /// </summary>
        public static Dictionary<string, string> GetAllProperties(FenroNor.ElriTor.IClassDefinition clsDef, out Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition> classPropertyDefinitions, bool includeDerivedClasses = false)
        {
            classPropertyDefinitions = new Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition>();
            var result = new Dictionary<string, string>();

            if (clsDef != null)
            {
                var classDefinitions = new List<FenroNor.ElriTor.IClassDefinition>();

                if (includeDerivedClasses)
                {
                    FenroNor.PlantProjectConfig.Utilities.SyncDataColumns.GetDerivedClasses(clsDef, ref classDefinitions, true, includeDerivedClasses, includeDerivedClasses);
                }
                else
                {
                    classDefinitions.Add(clsDef);
                }

                foreach (var classDefinition in classDefinitions)
                {
                    foreach (var currentDefinition in classDefinition.Properties)
                    {
                        // When the same property name appears in several classes, the first class
                        // in list order wins. Later duplicates are skipped in both dictionaries,
                        // so the two maps always hold the same keys.
                        if (!result.ContainsKey(currentDefinition.Name))
                        {
                            result.Add(currentDefinition.Name, currentDefinition.LocalizedDisplayName);
                            classPropertyDefinitions.Add(currentDefinition.Name, currentDefinition);
                        }
                    }
                }
            }

            return result;
        }

        #region Migrate_P3D_PIDPnPIDProperty

        /// <summary>
        /// Single entry point for the link-property migration, called last in SyncDb.
        /// </summary>
        private void Migrate_P3D_PIDPnPIDProperty(DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            Migrate_P3D_PIDPnPIDProperty_To_PIDGuid(syncPropertiesWaitFormManager);
        }

        /// <summary>
        /// Does nothing when no P3D_PIDPnPIDProperty name is configured. It then needs both the
        /// "Piping" and the "PnId" project parts of the current project; if either is missing,
        /// nothing is migrated. Exceptions are logged and rethrown, so SyncDb's finally block still
        /// closes the wait form.
        /// </summary>
        private void Migrate_P3D_PIDPnPIDProperty_To_PIDGuid(DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            try
            {
                if (string.IsNullOrEmpty(PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
                    return;

                Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;

                if (currentProject is not null)
                {
                    Autodesk.ProcessPower.ProjectManager.Project pip3dProject = currentProject.ProjectParts["Piping"];
                    Autodesk.ProcessPower.ProjectManager.Project pidProject = currentProject.ProjectParts["PnId"];

                    if (pip3dProject is not null && pidProject is not null)
                    {
                        Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase3d = pip3dProject.DataLinksManager.GetPnPDatabase();
                        Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase2d = pidProject.DataLinksManager.GetPnPDatabase();

                        // The process-power database from PlantDatabase is passed as the third,
                        // "NPO" database. Values carrying the "NPO" prefix are resolved against it
                        // instead of the 2D database.
                        Autodesk.ProcessPower.DataObjects.PnPDatabase acpPnpDatabase = FenroNor.AcPlant.Database.PlantDatabase.ACPProcessPower;

                        Migrate_P3D_PIDPnPIDProperty_To_PIDGuid_Data(pnpDatabase3d, pnpDatabase2d, acpPnpDatabase, syncPropertiesWaitFormManager);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Runs once per piping class that owns the link property, and only while the 2D database
        /// is not yet marked as migrated. For each such class it selects the rows to change, opens
        /// multi-edit sessions on all three databases, runs the PET_GUID pass and then the row-id
        /// pass with one shared progress counter, and closes the sessions in a finally block. A
        /// null 3D or 2D database skips everything.
        /// </summary>
        private void Migrate_P3D_PIDPnPIDProperty_To_PIDGuid_Data(
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase3d,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase2d,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabaseNPO,
            DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            try
            {
                if (pnpDatabase3d != null && pnpDatabase2d != null)
                {
                    // The class list starts at the base class of the piping "EngineeringItems"
                    // definition, and the flags passed to GetDerivedClasses control which derived
                    // classes are added.
                    var clsDef = FenroNor.PlantProjectConfig.Utilities.SynDatabaseColumns.Instance.GetIClassDefinition("EngineeringItems", "Piping").BaseClass;

                    List<FenroNor.ElriTor.IClassDefinition> classDefinitions = new List<FenroNor.ElriTor.IClassDefinition>();
                    FenroNor.PlantProjectConfig.Utilities.SyncDataColumns.GetDerivedClasses(clsDef, ref classDefinitions, false, false, true);

                    var isPnPId_MigrationNeeded = false;
                    var isMigratedToPnPGuid = false;
                    var migratedPnpIds = FenroNor.AcPlant.ACP.ACPDatabase.MigratedPnpIds;

                    var migratedPetGuids = new Dictionary<string, string>();

                    // This check runs once before the class loop. Marking the 2D database as
                    // migrated in the finally block below therefore does not stop the remaining
                    // classes in the same run.
                    if (!FenroNor.AcPlant.ACP.ACPDatabase.IsMigrateToPnPGuid(pnpDatabase2d))
                    {
                        foreach (var currentClassDefinition in classDefinitions)
                        {
                            if (currentClassDefinition.PropertiesNames.Contains(PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
                            {
                                Autodesk.ProcessPower.DataObjects.PnPTable pnpTable = pnpDatabase3d.Tables[currentClassDefinition.Name];

                                // Selects non-empty values with at least four hyphens, with or
                                // without a leading "NPO " prefix. For example "a-b-c-d-e" and
                                // "NPO a-b-c-d-e" match, while "123" and "NPO45" do not. These
                                // rows go to the PET_GUID pass.
                                string strFilterExpression =
                                    string.Format("{0} IS NOT NULL AND NOT {0} = '' AND ({0} LIKE '%-%-%-%-%' OR {0} LIKE '{1} %-%-%-%-%')",
                                        PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, "NPO");

                                Autodesk.ProcessPower.DataObjects.PnPRow[] rows = pnpTable.Select(strFilterExpression, null);

                                // The complement of the first filter among non-empty values:
                                // values without four hyphens, such as "123" or "NPO45". These
                                // rows are treated as numeric row ids and go to the row-id pass.
                                string strFilterExpression_NPO =
                                    string.Format("{0} IS NOT NULL AND NOT {0} = '' AND {0} NOT LIKE '%-%-%-%-%' AND {0} NOT LIKE '{1} %-%-%-%-%'",
                                        PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, "NPO");

                                Autodesk.ProcessPower.DataObjects.PnPRow[] rows_NPO = pnpTable.Select(strFilterExpression_NPO, null);

                                bool isPnPId_MigrationNeeded_PnId = rows != null && rows.Length > 0;
                                bool isPnPId_MigrationNeeded_NPO = rows_NPO != null && rows_NPO.Length > 0;

                                // Recomputed for each class rather than accumulated, so a class
                                // with no matching rows opens no edit sessions even if an earlier
                                // class did.
                                isPnPId_MigrationNeeded = isPnPId_MigrationNeeded_PnId || isPnPId_MigrationNeeded_NPO;

                                if (isPnPId_MigrationNeeded)
                                {
                                    // Multi-edit sessions collect the ids of changed rows. Each
                                    // pass appends changed 3D row ids to pnpRowIdArray3d, and the
                                    // finally block ends the sessions with these arrays.
                                    var pnpRowIdArray3d = FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditStart(pnpDatabase3d);
                                    var pnpRowIdArray2d = FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditStart(pnpDatabase2d);
                                    var pnpRowIdArrayNPO = FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditStart(pnpDatabaseNPO);
                                    var migratedPnpIdsUsed = new Autodesk.ProcessPower.DataObjects.PnPRowIdArray();

                                    try
                                    {
                                        // Total shown in the progress text. For example, 150
                                        // hyphenated rows and 50 id rows give 200, and because
                                        // rowCnt is passed by ref and continues from the first
                                        // pass into the second, the form updates at rows 1, 100
                                        // and 200.
                                        int rowsForUpdate = (rows != null ? rows.Length : 0) + (rows_NPO != null ? rows_NPO.Length : 0);
                                        int rowCnt = 1;

                                        // The PET_GUID pass runs on the hyphenated rows and is
                                        // gated by the flag computed from those rows. It reads and
                                        // writes the migratedPetGuids cache, which is shared by
                                        // every class in this run.
                                        Migrate_P3D_PIDPnPIDProperty_To_PIDGuid_Data_PETGuid(
                                            pnpDatabase3d, pnpRowIdArray3d,
                                            pnpDatabase2d, pnpRowIdArray2d,
                                            pnpDatabaseNPO, pnpRowIdArrayNPO,
                                            migratedPetGuids, migratedPnpIdsUsed, isPnPId_MigrationNeeded_PnId,
                                            currentClassDefinition, rows, ref rowCnt, rowsForUpdate,
                                            ref isMigratedToPnPGuid, syncPropertiesWaitFormManager);

                                        // The row-id pass runs on the remaining rows. Old "NPO"
                                        // ids found in the shared migratedPnpIds map are
                                        // redirected to their new ids, and each redirected old id
                                        // is recorded in migratedPnpIdsUsed.
                                        Migrate_P3D_PIDPnPIDProperty_To_PIDGuid_Data_PnId(
                                            pnpDatabase3d, pnpRowIdArray3d,
                                            pnpDatabase2d, pnpRowIdArray2d,
                                            pnpDatabaseNPO, pnpRowIdArrayNPO,
                                            migratedPnpIds, migratedPnpIdsUsed, isPnPId_MigrationNeeded_NPO,
                                            currentClassDefinition, rows_NPO, ref rowCnt, rowsForUpdate,
                                            ref isMigratedToPnPGuid, syncPropertiesWaitFormManager);
                                    }
                                    finally
                                    {
                                        // Once any pass has set the flag, the 2D database is
                                        // marked as migrated inside its still-open edit session.
                                        // The flag is never reset inside the loop, so later
                                        // classes mark it again.
                                        if (isMigratedToPnPGuid)
                                        {
                                            FenroNor.AcPlant.ACP.ACPDatabase.SetIsMigrateToPnPGuid(pnpDatabase2d, pnpRowIdArray2d);
                                        }

                                        // Hands over the "NPO" ids that were redirected in this
                                        // class, so that CleanMigratedPnpIds can act on them
                                        // inside the open NPO session.
                                        FenroNor.AcPlant.ACP.ACPDatabase.CleanMigratedPnpIds(migratedPnpIdsUsed, pnpDatabaseNPO, pnpRowIdArrayNPO);

                                        // Sessions are ended in the reverse order of their start:
                                        // NPO, then 2D, then 3D.
                                        FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditEnd(pnpDatabaseNPO, pnpRowIdArrayNPO);
                                        FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditEnd(pnpDatabase2d, pnpRowIdArray2d);
                                        FenroNor.AcPlant.Database.DatabaseUtils.PnPDatabaseMultiEditEnd(pnpDatabase3d, pnpRowIdArray3d);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Resolves each value either as a row id in the 2D database or, with the "NPO" prefix, as
        /// a row id in the NPO database, after redirecting through migratedPnpIds. It then writes
        /// the resolved row's GUID, keeping an "NPO " prefix where there was one. A value that
        /// resolves to no row is cleared to DBNull. Each changed 3D row id is added to
        /// pnpRowIdArray3d. When a row resolves, the ref flag is set, which tells the caller to
        /// mark the 2D database as migrated.
        /// </summary>
        private void Migrate_P3D_PIDPnPIDProperty_To_PIDGuid_Data_PnId(
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase3d,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray pnpRowIdArray3d,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase2d,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray pnpRowIdArray2d,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabaseNPO,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray pnpRowIdArrayNPO,
            Dictionary<int, int> migratedPnpIds,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray migratedPnpIdsUsed,
            bool isPnPId_MigrationNeeded,
            FenroNor.ElriTor.IClassDefinition icDefinition,
            Autodesk.ProcessPower.DataObjects.PnPRow[]? datalinkRows,
            ref int rowCnt,
            int rowsForUpdate,
            ref bool isPSDPIDPnPID_MigratedToPnPGuid,
            DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            try
            {
                if (isPnPId_MigrationNeeded)
                {
                    Log.Info($"Migrating class <{icDefinition.Name}> with {datalinkRows.Length} items for update (PnPID -> PnPGuid)");

                    foreach (Autodesk.ProcessPower.DataObjects.PnPRow datalinkRow in datalinkRows)
                    {
                        // Updates the description only at the first row and at every hundredth row
                        // (1, 100, 200 and so on), which keeps the form responsive without
                        // redrawing for each row.
                        if (rowCnt <= 1 ||
                            (rowCnt % 100) == 0)
                        {
                            var message = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Migrating2DLinksTo3d,
                                icDefinition.Name, rowCnt, rowsForUpdate);
                            var comment = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProgressBar_Comment + System.Environment.NewLine + System.Environment.NewLine + message;

                            syncPropertiesWaitFormManager.SetWaitFormDescription(comment);
                        }

                        // DBNull, null and whitespace-only values all become null here, so they
                        // fall through to the clearing branch below.
                        object? valObj = datalinkRow[PID3DRelationshipsSettings.P3D_PIDPnPIDProperty];
                        string? val = valObj != DBNull.Value && valObj != null && !string.IsNullOrWhiteSpace(valObj.ToString())
                                        ? valObj.ToString() : null;

                        string? val_new = null;
                        int val_int_unchanged = -1;
                        Autodesk.ProcessPower.DataObjects.PnPRow? datalinkRow_PnId = null;

                        bool isNPO = false;

                        try
                        {
                            if (!string.IsNullOrEmpty(val))
                            {
                                // The prefix is removed without trimming, so "NPO45" parses to 45
                                // while "NPO 45" still parses, because int.TryParse accepts
                                // leading white space by default. When the NPO database is null,
                                // the row stays unresolved and its value is cleared.
                                if (val.StartsWith("NPO"))
                                {
                                    isNPO = true;

                                    if (pnpDatabaseNPO != null)
                                    {
                                        // Text that does not parse resets the id to -1 and no
                                        // lookup is made, so the row's value is cleared below.
                                        if (!int.TryParse(val.Substring("NPO".Length), out val_int_unchanged))
                                            val_int_unchanged = -1;
                                        else
                                        {
                                            // Redirects an old id to its new one. For example,
                                            // with a map entry 45 to 812, "NPO45" is looked up as
                                            // row 812, and 45 is recorded as used for later
                                            // cleanup.
                                            if (migratedPnpIds is not null && migratedPnpIds.ContainsKey(val_int_unchanged))
                                            {
                                                migratedPnpIdsUsed.AddLast(val_int_unchanged);
                                                val_int_unchanged = migratedPnpIds[val_int_unchanged];
                                            }

                                            datalinkRow_PnId = pnpDatabaseNPO.GetRow(val_int_unchanged);
                                        }
                                    }
                                }
                                else
                                {
                                    // Convert.ToInt32 throws on non-numeric text. The exception
                                    // skips both write branches, so the row keeps its value.
                                    val_int_unchanged = Convert.ToInt32(val);
                                    datalinkRow_PnId = pnpDatabase2d.GetRow(val_int_unchanged);
                                }
                            }

                            if (datalinkRow_PnId != null)
                            {
                                // set flag to indicate that at least one row was changed
                                isPSDPIDPnPID_MigratedToPnPGuid = true;
                                // The null check can never fail inside this block, so val_new is
                                // always the resolved row's GUID text.
                                val_new = datalinkRow_PnId != null ? datalinkRow_PnId.RowGuid.ToString() : null;

                                if (!string.IsNullOrEmpty(val_new))
                                {
                                    // For example, NPO row 812 with GUID g is written as "NPO g",
                                    // and 2D row 37 with GUID h is written as "h".
                                    datalinkRow.SetPropertyValue(PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, isNPO ? "NPO " + val_new : val_new);
                                    pnpRowIdArray3d.AddLast(datalinkRow.RowId);
                                }
                            }
                            else
                            {
                                // Rows whose value points at nothing, or whose value is empty or
                                // unparsable, lose their link value.
                                datalinkRow.SetPropertyValue(PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, System.DBNull.Value);
                                pnpRowIdArray3d.AddLast(datalinkRow.RowId);
                            }
                        }
                        catch (Exception) {}

                        // Incremented for every row, including skipped or failed ones, so the
                        // progress count stays in step with rowsForUpdate.
                        rowCnt++;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Replaces PET_GUID text with the GUID of the 2D row whose PET_GUID column holds that
        /// text, keeping an "NPO " prefix where there was one. Results are cached in
        /// migratedPetGuids by original value, so repeated values cost only one search. Unlike the
        /// row-id pass, values that resolve to nothing are left unchanged. The ref flag is set once
        /// the pass runs at all, even when no row was written.
        /// </summary>
        private void Migrate_P3D_PIDPnPIDProperty_To_PIDGuid_Data_PETGuid(
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase3d,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray pnpRowIdArray3d,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase2d,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray pnpRowIdArray2d,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabaseNPO,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray pnpRowIdArrayNPO,
            Dictionary<string, string> migratedPetGuids,
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray migratedPnpIdsUsed,
            bool isPET_GUID_MigrationNeeded,
            FenroNor.ElriTor.IClassDefinition icDefinition,
            Autodesk.ProcessPower.DataObjects.PnPRow[]? datalinkRows,
            ref int rowCnt,
            int rowsForUpdate,
            ref bool isPSDPIDPnPID_MigratedToPnPGuid,
            DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            try
            {
                if (isPET_GUID_MigrationNeeded)
                {
                    Log.Info($"Migrating class <{icDefinition.Name}> with {datalinkRows.Length} items for update (PET_GUID -> PnPGuid)");

                    foreach (Autodesk.ProcessPower.DataObjects.PnPRow datalinkRow in datalinkRows)
                    {
                        if (rowCnt <= 1 ||
                            (rowCnt % 100) == 0)
                        {
                            var message = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Migrating2DLinksTo3d,
                                icDefinition.Name, rowCnt, rowsForUpdate);
                            var comment = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProgressBar_Comment + System.Environment.NewLine + System.Environment.NewLine + message;

                            syncPropertiesWaitFormManager.SetWaitFormDescription(comment);
                        }

                        object? valObj = datalinkRow[PID3DRelationshipsSettings.P3D_PIDPnPIDProperty];
                        string? val = valObj != DBNull.Value && valObj != null && !string.IsNullOrWhiteSpace(valObj.ToString())
                                        ? valObj.ToString() : null;

                        string? val_new = null;

                        bool isNPO = false;
                        // Holds the text to look up and, after a match, the text to write. It
                        // starts as the original value so that the equality check below can tell
                        // whether anything changed.
                        string? val_mod = val;

                        if (!string.IsNullOrEmpty(val))
                        {
                            // A cache hit reuses the stored result. The stored text already
                            // carries any "NPO " prefix, so it is written as it is.
                            if (migratedPetGuids.ContainsKey(val))
                            {
                                val_new = migratedPetGuids[val];
                                val_mod = val_new;
                            }
                            else
                            {
                                // Unlike the row-id pass, the prefix is removed and the rest
                                // trimmed, so "NPO  abc" is looked up as "abc".
                                if (val.StartsWith("NPO"))
                                {
                                    val_mod = val.Substring("NPO".Length).Trim();
                                    isNPO = true;
                                }

                                // A value the 2D database already resolves to a row id of 0 or
                                // more is treated as a valid reference. It is neither searched nor
                                // rewritten.
                                bool isPET_GUID_3D_Valid = pnpDatabase2d.GetRowId(val_mod) >= 0;

                                if (!isPET_GUID_3D_Valid)
                                {
                                    // Single quotes are doubled so the value can sit inside the
                                    // quoted filter. For example, O'x becomes PET_GUID='O''x'.
                                    string strProperyValueFilter = $"PET_GUID='{val_mod.Replace("'", "''")}'";

                                    // Searches the tables derived from the 2D "EngineeringItems"
                                    // base table in their listed order, skipping any table without
                                    // a PET_GUID column. The first matching row in the first
                                    // matching table wins, and both loops stop there.
                                    var derivedTables = pnpDatabase2d.Tables["EngineeringItems"].BaseTable.DerivedTables;
                                    foreach (var derivedTable in derivedTables)
                                    {
                                        var fallsThrough = false;
                                        Autodesk.ProcessPower.DataObjects.PnPTable pnpTable = pnpDatabase2d.Tables[derivedTable];

                                        if (pnpTable.Columns.Contains("PET_GUID"))
                                        {
                                            Autodesk.ProcessPower.DataObjects.PnPRow[] rows = pnpTable.Select(strProperyValueFilter);

                                            foreach (Autodesk.ProcessPower.DataObjects.PnPRow row in rows)
                                            {
                                                val_new = row.RowGuid.ToString();
                                                val_mod = isNPO ? "NPO " + val_new : val_new;

                                                // The cache key is the original value, prefix
                                                // included. The cached text is the final value to
                                                // write, so a later cache hit needs no prefix
                                                // handling.
                                                migratedPetGuids[val] = val_mod;

                                                fallsThrough = true;
                                                break;
                                            }
                                        }

                                        if (fallsThrough)
                                            break;
                                    }
                                }
                            }

                            // Writes only when a new GUID was found and the result differs from
                            // the original, ignoring case. This avoids adding unchanged rows to
                            // the edit session.
                            if (!string.IsNullOrEmpty(val_new) && !val_mod.Equals(val, StringComparison.InvariantCultureIgnoreCase))
                            {
                                datalinkRow.SetPropertyValue(PID3DRelationshipsSettings.P3D_PIDPnPIDProperty, val_mod);
                                pnpRowIdArray3d.AddLast(datalinkRow.RowId);
                            }
                        }

                        rowCnt++;
                    }

                    // Set after the loop whenever this pass ran, so the 2D database is marked as
                    // migrated even if no value was rewritten.
                    isPSDPIDPnPID_MigratedToPnPGuid = true;
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        #endregion Migrate_P3D_PIDPnPIDProperty

        /// <summary>
        /// Syncs the P&amp;ID property definitions for the selected classes. With force, the
        /// synced-class list is cleared, so every class is synced again. In a collaboration
        /// project, a dry pass decides whether to go on; the project setup is then checked out,
        /// synced and checked in. Outside a collaboration project, isCheck_OK stays true and
        /// CheckOutProject returns true without doing anything. Exceptions are logged and rethrown.
        /// </summary>
        internal void SyncProject(DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager, bool force)
        {
            try
            {
                if (LinkDisabled == false)
                {
                    // Built by the first Sync_ProjectClasses call and passed by ref, so the real
                    // pass reuses what the dry pass collected, including the merged pipe-run
                    // component properties.
                    Dictionary<string, string> allProperties = null;
                    Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition> classPropertyDefinitions = null;

                    if (force)
                    {
                        _syncedTables = new();
                    }

                    bool isCheck_OK = true;

                    // In a collaboration project, isCheck_OK starts false, so the real sync only
                    // happens when the dry pass reports true. For example, an empty class list
                    // makes the dry pass return false and nothing is checked out.
                    bool isCollabProj = false;
                    FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils collUtils = SettingsManager.Instance.CollaborationUtils;
                    if (collUtils != null)
                    {
                        isCollabProj = collUtils.IsCollaborationProject();

                        if (isCollabProj)
                        {
                            isCheck_OK = false;
                        }
                    }

                    // Ensure checking of collab. project has worked.
                    if (isCollabProj)
                    {
                        isCheck_OK = Sync_ProjectClasses(
                            syncPropertiesWaitFormManager,
                            ref allProperties, ref classPropertyDefinitions,
                            true);
                    }

                    // Actually sync project property definitions after check-out,
                    // because in case the process is interrupted, the project would be left in an intermediate state.
                    if (isCheck_OK && CheckOutProject(syncPropertiesWaitFormManager))
                    {
                        // Project class sync is only complete if also checked in successfully.
                        // Otherwise it can be interrupted, and the in-memory settings might be inconsistent.
                        Sync_ProjectClasses(
                            syncPropertiesWaitFormManager,
                            ref allProperties, ref classPropertyDefinitions,
                            false);

                        // Runs only after a successful check-out, whatever the sync result. A
                        // failed sync therefore still checks the project setup back in.
                        CheckInProject(syncPropertiesWaitFormManager);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// For each selected class, collects the property names the link needs and asks
        /// SyncDataColumns.SyncNow to create them in the "PnId" part, or only to check them when
        /// isChecking is true. The result is true when at least one class reports true, and false
        /// for an empty class list. Outside checking mode, each class name is recorded in
        /// _syncedTables before it is synced and skipped on later calls.
        /// </summary>
        internal bool Sync_ProjectClasses(
            DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager,
            ref Dictionary<string, string> allProperties,
            ref Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition> classPropertyDefinitions,
            bool isChecking = false)
        {
            bool syncOk = false;

            foreach (var clName in ClassSelectedSettings.ClassNames)
            {
                // Checking passes do not record class names, so a dry pass never stops the
                // following real sync.
                if (!isChecking)
                {
                    if (_syncedTables.Contains(clName))
                    {
                        continue;
                    }
                    else
                    {
                        _syncedTables.Add(clName);
                    }
                }

                // The progress text and the class definition used to fill allProperties both come
                // from the base class, while SyncNow below receives the current class name.
                string className = ClassSelectedSettings.BaseClassName;

                var message = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.UpdatingDatabasePropertiesProperties, className);
                if (isChecking)
                    message = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.CheckingDatabasePropertiesProperties, className);

                var comment = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProgressBar_Comment + System.Environment.NewLine + System.Environment.NewLine + message;

                syncPropertiesWaitFormManager.SetWaitFormDescription(comment);

                FenroNor.ElriTor.IClassDefinition icDefinition = FenroNor.PlantProjectConfig.Utilities.SynDatabaseColumns.Instance.GetIClassDefinition(className, "PnId");

                // Only filled when the caller passes null, so derived-class properties of the base
                // class are gathered once per SyncProject run and shared by every class.
                if (allProperties == null)
                {
                    allProperties = GetAllProperties(icDefinition, out classPropertyDefinitions, true);
                }

                // The list is de-duplicated by name and ordered as follows: the spec column, the
                // linked class-spec columns, the mapped columns, the port-mapped columns, and then
                // any PIDToP3D mapped properties.
                var properties = new List<string>();

                if (!properties.Contains(LinkedFieldsSettings.SpecColumn))
                    properties.Add(LinkedFieldsSettings.SpecColumn);

                foreach (var linkedFieldInfo in LinkedFieldsSettings.ClassSpecColumns)
                {
                    if (!properties.Contains(linkedFieldInfo.ClassColumn))
                        properties.Add(linkedFieldInfo.ClassColumn);
                }

                foreach (var mappedColumnInfo in MappedColumns)
                {
                    if (!properties.Contains(mappedColumnInfo.ClassColumn))
                        properties.Add(mappedColumnInfo.ClassColumn);
                }

                foreach (var portColInfo in MappedPortColumns)
                {
                    foreach (var mappedPortColumn in portColInfo.MappedColumns)
                    {
                        if (!properties.Contains(mappedPortColumn.ClassColumn))
                            properties.Add(mappedPortColumn.ClassColumn);
                    }
                }

                // Caches the property definitions of each pipe-run component class for this call,
                // so that "InLineAssets" and "InlineInstruments", which both use
                // "PipeRunComponent", fetch it only once.
                var pipeRunSubComponentsPropertyAdded = new Dictionary<string, Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition>>();

                foreach (ClassPropertiesMap item in PID3DRelationshipsSettings.PIDToP3DPropertiesMap)
                {
                    // Only the relationship mappings whose P&ID class matches the current class,
                    // ignoring case, contribute properties.
                    if (item.PIDClass.Equals(clName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string? pipeRunSubComponentClass = null;
                        Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition>? pipeRunSubComponentPropertyDefinitions = null;

                        // Only these two class names have a pipe-run component class. Mappings for
                        // other classes add nothing here, not even their mapped P&ID properties.
                        if (item.PIDClass.Equals("InLineAssets", StringComparison.InvariantCultureIgnoreCase))
                        {
                            pipeRunSubComponentClass = "PipeRunComponent";
                        }
                        else if (item.PIDClass.Equals("InlineInstruments", StringComparison.InvariantCultureIgnoreCase))
                        {
                            pipeRunSubComponentClass = "PipeRunComponent";
                        }

                        if (!string.IsNullOrEmpty(pipeRunSubComponentClass))
                        {
                            if (pipeRunSubComponentsPropertyAdded.ContainsKey(pipeRunSubComponentClass))
                            {
                                pipeRunSubComponentPropertyDefinitions = pipeRunSubComponentsPropertyAdded[pipeRunSubComponentClass];
                            }
                            else
                            {
                                FenroNor.ElriTor.IClassDefinition? icPipeRunComponentClass = FenroNor.PlantProjectConfig.Utilities.SynDatabaseColumns.Instance.GetIClassDefinition(pipeRunSubComponentClass, "PnId");
                                GetAllProperties(icPipeRunComponentClass, out pipeRunSubComponentPropertyDefinitions, true);

                                pipeRunSubComponentsPropertyAdded[pipeRunSubComponentClass] = pipeRunSubComponentPropertyDefinitions;
                            }

                            if (pipeRunSubComponentPropertyDefinitions != null)
                            {
                                foreach (var propDef in pipeRunSubComponentPropertyDefinitions)
                                {
                                    // Component properties are added only when the name is not
                                    // already present, so properties from the base class keep
                                    // their definitions. Both shared dictionaries are extended in
                                    // step.
                                    if (!allProperties.ContainsKey(propDef.Key))
                                    {
                                        allProperties[propDef.Key] = propDef.Value.LocalizedDisplayName;
                                        classPropertyDefinitions[propDef.Key] = propDef.Value;
                                    }
                                }

                                // The mapped P&ID property names are added only when component
                                // definitions were found, so that SyncNow has a definition
                                // available for each of them.
                                foreach (PropertyPair propertypair in item.MappedProperties)
                                {
                                    if (!properties.Contains(propertypair.PIDProperty))
                                        properties.Add(propertypair.PIDProperty);
                                }
                            }
                        }
                    }
                }

                // The current result is ORed with the previous one, so a later failure does not
                // hide an earlier success, and SyncNow runs for every class whatever came before.
                syncOk = FenroNor.PlantProjectConfig.Utilities.SyncDataColumns.SyncNow(
                    FenroNor.PlantProjectConfig.Utilities.SynDatabaseColumns.Instance.GetIClassDefinition(clName, "PnId"),
                    properties, classPropertyDefinitions, "PnId", out _, syncPropertiesWaitFormManager, isChecking) || syncOk;
            }

            return syncOk;
        }

        /// <summary>
        /// Returns true when the project setup may be changed: outside a collaboration project,
        /// when there is no document service, or when the current user already holds the check-out.
        /// Another user's check-out shows a warning dialog and returns false. Otherwise the method
        /// checks the setup out and returns true, or logs the exception and returns false if the
        /// check-out throws.
        /// </summary>
        private bool CheckOutProject(DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            bool outcome = false;
            FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils collUtils = SettingsManager.Instance.CollaborationUtils;
            if (collUtils == null || collUtils.IsCollaborationProject() == false)
            {
                outcome = true;
                return outcome;
            }

            Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            Autodesk.ProcessPower.ProjectManager.DocumentServer ds = currentProject?.DocumentService;
            if (ds == null)
            {
                outcome = true;
                return outcome;
            }

            bool isProjectCheckedOutByMe = ds.ProjectCheckedOutByMe(currentProject);
            if (isProjectCheckedOutByMe)
            {
                outcome = true;
                return outcome;
            }

            Autodesk.ProcessPower.ProjectManager.DocProject docProj = ds.GetDocProject(currentProject);
            if (docProj != null && docProj.CheckedOut)
            {
                // Formats docProj.CheckedInTime for the current culture and passes it with
                // docProj.CheckedOutBy to the warning dialog.
                var tm = FenroNor.PlantToolsCommon.StringUtils.FormatDateTimeByCurrentCulture(docProj.CheckedInTime, true, true);
                ShowProjectSetupAlreadyCheckedOutDialog(docProj.CheckedOutBy, tm);
                return false;
            }

            try
            {
                Log.Info("Checking out project...");

                var headerIndicator = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProjectCheckOut;
                var comment = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProgressBar_Comment + System.Environment.NewLine + System.Environment.NewLine + headerIndicator;

                // The null-conditional call allows a caller without a wait form.
                syncPropertiesWaitFormManager?.SetWaitFormDescription(comment);

                ds.CheckOutProject(currentProject);

                outcome = true;
            }
            catch(Exception exc)
            {
                Log.Error(exc);
            }

            return outcome;
        }

        /// <summary>
        /// Does nothing outside a collaboration project or when the project has no document
        /// service. Otherwise it checks the project setup in with an empty change note and no
        /// handler, and does not check the result.
        /// </summary>
        private void CheckInProject(DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils collUtils = SettingsManager.Instance.CollaborationUtils;
            if (collUtils == null || collUtils.IsCollaborationProject() == false)
            {
                return;
            }

            Log.Info("Checking in project...");

            var headerIndicator = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProjectCheckIn;
            var comment = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProgressBar_Comment + System.Environment.NewLine + System.Environment.NewLine + headerIndicator;

            syncPropertiesWaitFormManager?.SetWaitFormDescription(comment);

            Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            Autodesk.ProcessPower.ProjectManager.DocumentServer ds = currentProject?.DocumentService;
            if (ds == null)
            {
                return;
            }

            // plantProject, changeNote, mgfHandler
            ds.CheckInProject(currentProject, string.Empty, null);
        }

        /// <summary>
        /// Builds the warning from resource strings. The first section joins the formatted user and
        /// time with an explanation line (the explanation starts with a newline, which leaves a
        /// blank line). The second section is a further explanation, joined to the first with "|"
        /// before the text is passed to ShowWarning.
        /// </summary>
        private void ShowProjectSetupAlreadyCheckedOutDialog(string user, string dateTime)
        {
            string mainMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProjectSetupCheckedOutDialog_Main;

            string errMsg1_1 = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.ProjectSetupCheckedOutDialog_Content, user, dateTime);
            string errMsg1_2 = System.Environment.NewLine + FenroNor.PlantToolResources.Resources.PlantToolsResources.ProjectCheckedOutDialog_PlantSpecDrivenPropsNotCreated;
            string errMsg1 = string.Join(System.Environment.NewLine, new List<string>() { errMsg1_1, errMsg1_2 });

            string errMsg2 = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProjectCheckedOutDialog_PlantSpecDrivenPropsNotCreatedExplanation;

            string errMsg = string.Join("|", new List<string>() { errMsg1, errMsg2 });

            FenroNor.PlantToolsCommon.GenericDialog.ShowWarning((int)KnownFormErrors.PROJECTSETUP_LINKED_FILE_IS_CHECKED_OUT, null, mainMsg, errMsg);
        }

        #region SyncSpec

        /// <summary>
        /// Creates the mapped external columns in the pipe spec data source. It does nothing when
        /// spec sync is turned off in the shared settings, or when the external table name or the
        /// data source file name is blank. In a collaboration project, the spec file is downloaded
        /// first and then run through a dry pass. The real pass only runs after a successful
        /// check-out, and is checked in on success or has its check-out undone on failure.
        /// Exceptions are logged and rethrown.
        /// </summary>
        private void SyncSpec(DevExpress.XtraSplashScreen.SplashScreenManager syncPropertiesWaitFormManager)
        {
            try
            {
                if (!SettingsManager.Instance.PSDSharedSettings.Synchronize.SyncSpec)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(ExternalTableSettings.ExternalTableName) ||
                    string.IsNullOrWhiteSpace(DataSourceSettings?.DataSourceFileName))
                {
                    return;
                }

                bool isCheck_OK = true;

                // As in SyncProject, a collaboration project starts with isCheck_OK false. A
                // failed download leaves it false, so nothing is checked out.
                bool isCollabProj = false;
                FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils? collUtils = SettingsManager.Instance.CollaborationUtils;
                if (collUtils != null)
                {
                    isCollabProj = collUtils.IsCollaborationProject();

                    if (isCollabProj)
                    {
                        isCheck_OK = false;
                    }
                }

                // Ensure checking of collab. project has worked.
                if (isCollabProj)
                {
                    // Download DataSource files
                    if (DownloadDataSourceFiles(DataSourceSettings.DataSourceFileName))
                    {
                        isCheck_OK = SyncSpec_Classes(
                            DataSourceSettings.DataSourceFileName, ExternalTableSettings.ExternalTableName,
                            syncPropertiesWaitFormManager, true);
                    }
                }

                // Actually sync project definitions after check-out,
                // because in case the process is interrupted, the project would be left in an intermediate state.
                if (isCheck_OK && CheckOutPipeSpec(DataSourceSettings.DataSourceFileName))
                {
                    // Spec sync is only complete if Spec is also checked in successfully.
                    // Otherwise it can be interrupted,
                    // and the Spec and in-memory settings might be inconsistent.
                    // Note: If Spec sync is interrupted, the Project might be changed nevertheless.
                    // We live with this, since otherwise we may have to roll back manually
                    // many Project property definitions.
                    if (SyncSpec_Classes(
                            DataSourceSettings.DataSourceFileName, ExternalTableSettings.ExternalTableName,
                            syncPropertiesWaitFormManager))
                    {
                        // Outside a collaboration project, the check-out, check-in and undo
                        // helpers all return true without contacting the document service, so only
                        // SyncSpec_Classes does any work.
                        CheckInPipeSpec(DataSourceSettings.DataSourceFileName);
                    }
                    else
                    {
                        UndoCheckOutPipeSpec(DataSourceSettings.DataSourceFileName);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Gathers the external column names needed by the linked and mapped fields and, unless
        /// this file and table pair is already cached, lets SyncSpecColumns.SyncNow create them, or
        /// only check them when isChecking is true. Returns true only when SyncNow ran and
        /// succeeded. A blank file or table name, or a cached pair, returns false. Outside checking
        /// mode it also fills the data source's localized column names once, while they are still
        /// null.
        /// </summary>
        public bool SyncSpec_Classes(
            string externalFileName,
            string externalTableName,
            DevExpress.XtraSplashScreen.SplashScreenManager? syncPropertiesWaitFormManager = null,
            bool isChecking = false)
        {
            bool outcome = false;

            if (!string.IsNullOrWhiteSpace(externalFileName) && !string.IsNullOrWhiteSpace(externalTableName))
            {
                List<string> columnsToBeCreated = new List<string>();
                // De-duplicated list ordered as follows: the linked class-spec columns, the mapped
                // columns, and then the port-mapped columns.
                foreach (var colInfo in LinkedFieldsSettings.ClassSpecColumns)
                {
                    if (!columnsToBeCreated.Contains(colInfo.ExternalColumn))
                        columnsToBeCreated.Add(colInfo.ExternalColumn);
                }

                foreach (var mappedColumnInfo in MappedColumns)
                {
                    if (!columnsToBeCreated.Contains(mappedColumnInfo.ExternalColumn))
                        columnsToBeCreated.Add(mappedColumnInfo.ExternalColumn);
                }

                foreach (var portColInfo in MappedPortColumns)
                {
                    foreach (var mappedPortColumnInfo in portColInfo.MappedColumns)
                    {
                        if (!columnsToBeCreated.Contains(mappedPortColumnInfo.ExternalColumn))
                            columnsToBeCreated.Add(mappedPortColumnInfo.ExternalColumn);
                    }
                }

                // The stored file name is a path formula. It is resolved against the project
                // directory before it is used as a file path or as part of the cache key.
                var localizedExternalFileName = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(externalFileName);

                {
                    // For example, resolved file F and table T give the key "F|T".
                    var key = localizedExternalFileName + "|" + externalTableName;

                    // A cached key skips the wait-form update and the column sync, and leaves
                    // outcome false.
                    if (_hasExternalTableColumnsChecked == null ||
                        !_hasExternalTableColumnsChecked.Contains(key))
                    {
                        if (syncPropertiesWaitFormManager != null)
                        {
                            var filename = System.IO.Path.GetFileNameWithoutExtension(localizedExternalFileName);

                            var message =
                                string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.UpdatingDatabasePropertiesProperties,
                                filename);
                            var comment = FenroNor.PlantToolResources.Resources.PlantToolsResources.ProgressBar_Comment + System.Environment.NewLine + System.Environment.NewLine + message;
                            syncPropertiesWaitFormManager.SetWaitFormDescription(comment);
                        }

                        if (FenroNor.PlantProjectConfig.Utilities.SyncSpecColumns.SyncNow(
                                localizedExternalFileName, externalTableName, columnsToBeCreated, isChecking))
                        {
                            outcome = true;
                            // Only real syncs are cached. A successful dry pass therefore does not
                            // stop the real pass that follows it.
                            if (!isChecking)
                            {
                                if (_hasExternalTableColumnsChecked == null)
                                    _hasExternalTableColumnsChecked = new List<string>();

                                _hasExternalTableColumnsChecked.Add(key);
                            }
                        }
                    }

                    // Reads the display names from the table named in ExternalTableSettings, not
                    // from the externalTableName parameter.
                    if (!isChecking &&
                        DataSourceSettings != null && DataSourceSettings.DataSourceLocalizedProperties == null)
                    {
                        DataSourceSettings.DataSourceLocalizedProperties =
                            FenroNor.PlantProjectConfig.Utilities.SyncSpecColumns.GetColumnDisplayNames(
                                localizedExternalFileName, ExternalTableSettings.ExternalTableName);
                    }
                }
            }

            return outcome;
        }

        /// <summary>
        /// Finds the project's "SPEC" item in the "Piping" part whose file name without extension
        /// matches the data source's, ignoring case in the current culture. For example, "Spec1.a"
        /// matches an item file "spec1.b". It also returns the document service and the item's
        /// local file path. Outside a collaboration project, or when the resolved data source path
        /// is blank, all three results are null. CollaborationUtils must be non-null, since it is
        /// used without a check.
        /// </summary>
        private Autodesk.ProcessPower.ProjectManager.PnPProjectSpecItem? GetProjectSpecItem(string dataSourceFileName, out Autodesk.ProcessPower.ProjectManager.DocumentServer documentService, out string localResolvedFilePath)
        {
            documentService = null;
            localResolvedFilePath = null;
            Autodesk.ProcessPower.ProjectManager.PnPProjectSpecItem projectSpecItem = null;

            if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject() &&
                !string.IsNullOrWhiteSpace(FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.GetProjectDirectoryFromFormula(dataSourceFileName)))
            {
                Autodesk.ProcessPower.ProjectManager.Project pip3dProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts["Piping"];

                if (pip3dProject != null)
                {
                    Autodesk.ProcessPower.ProjectManager.PlantProject pp = pip3dProject.OwnerPlantProject;
                    documentService = pp?.DocumentService;

                    if (documentService != null)
                    {
                        var projectSpecItems = pip3dProject.GetProjectItemsByType("SPEC");

                        List<Autodesk.ProcessPower.ProjectManager.PnPProjectSpecItem> projectSpecItemsList = projectSpecItems.OfType<Autodesk.ProcessPower.ProjectManager.PnPProjectSpecItem>().ToList();

                        projectSpecItem = projectSpecItemsList.FirstOrDefault(
                            o => Path.GetFileNameWithoutExtension(o.AbsoluteFileName)
                                    .Equals(Path.GetFileNameWithoutExtension(dataSourceFileName), StringComparison.CurrentCultureIgnoreCase));

                        if (projectSpecItem != null)
                        {
                            // Left null when no spec item matches, so callers that need the path
                            // must check the returned item first.
                            localResolvedFilePath = documentService.LocalResolvedFilePath(projectSpecItem);
                        }
                    }
                }
            }

            return projectSpecItem;
        }

        /// <summary>
        /// Returns true outside a collaboration project. Inside one, it returns true only when a
        /// matching spec item exists and its local file exists after the head revision has been
        /// downloaded, overwriting any local copy.
        /// </summary>
        private bool DownloadDataSourceFiles(string dataSourceFileName)
        {
            bool isDataSourceDownload_OK = true;

            if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
            {
                isDataSourceDownload_OK = false;

                var projectSpecItem = GetProjectSpecItem(
                    dataSourceFileName,
                    out Autodesk.ProcessPower.ProjectManager.DocumentServer documentService,
                    out string localResolvedFilePath);

                if (projectSpecItem is not null)
                {
                    // Always override on client, in case user has changed the pipe spec file.
                    var itemGuids = new System.Collections.Specialized.StringCollection { projectSpecItem.Guid };
                    documentService.DownloadHeadRevision(
                        projectSpecItem.OwnerProject, itemGuids, /*overwrite*/ true, sd: null, out _);

                    isDataSourceDownload_OK = File.Exists(localResolvedFilePath);
                }
            }

            return isDataSourceDownload_OK;
        }

        /// <summary>
        /// Returns true outside a collaboration project. Inside one, it returns false when no spec
        /// item matches. Otherwise it checks the item out with commit, then confirms the check-out
        /// by asking whether the local file is now checked out by the current user. If not, it
        /// shows who holds the file and since when, and returns false.
        /// </summary>
        private bool CheckOutPipeSpec(string dataSourceFileName)
		{
			bool outcome = true;
			FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils? collUtils = SettingsManager.Instance.CollaborationUtils;
			if (collUtils == null || collUtils.IsCollaborationProject() == false)
			{
				return outcome;
			}

			outcome = false;

			var projectSpecItem = GetProjectSpecItem(dataSourceFileName, out Autodesk.ProcessPower.ProjectManager.DocumentServer ds, out string localResolvedFilePath);

			if (projectSpecItem == null)
			{
				return outcome;
			}

			ds.CheckOut(projectSpecItem, sourceFileName: null, bCommit: true, sd: null, out _);

			outcome = collUtils.IsFileCheckedOutByMe(localResolvedFilePath);

			if (!outcome)
			{
				string user = collUtils.GetCheckedOutByUser(localResolvedFilePath);
				string dateTime = collUtils.GetCheckedOutTime(localResolvedFilePath);
				ShowPipeSpecCannotBeCheckedOutDialog(localResolvedFilePath, user, dateTime);
			}

			return outcome;
		}

		/// <summary>
		/// Returns true outside a collaboration project. Inside one, it checks the matching spec
		/// item in with a fixed change note and returns true only when the local file is no longer
		/// checked out by the current user. A missing spec item returns false.
		/// </summary>
		private bool CheckInPipeSpec(string dataSourceFileName)
        {
            bool outcome = true;
            FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils? collUtils = SettingsManager.Instance.CollaborationUtils;
            if (collUtils != null && collUtils.IsCollaborationProject())
            {
                outcome = false;

				var projectSpecItem = GetProjectSpecItem(dataSourceFileName, out Autodesk.ProcessPower.ProjectManager.DocumentServer ds, out string localResolvedFilePath);

				if (projectSpecItem != null)
                {
                    ds.CheckIn(projectSpecItem, "/*NOXLOC*/Modified for PlantSpecDriven", false, null, null, out _);

                    outcome = !collUtils.IsFileCheckedOutByMe(localResolvedFilePath);
                }
            }

            return outcome;
        }

        /// <summary>
        /// Mirrors CheckInPipeSpec, but discards the local changes instead of committing them.
        /// Success again means the file is no longer checked out by the current user.
        /// </summary>
        private bool UndoCheckOutPipeSpec(string dataSourceFileName)
        {
            bool outcome = true;
            FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils? collUtils = SettingsManager.Instance.CollaborationUtils;
            if (collUtils == null || collUtils.IsCollaborationProject() == false)
            {
                return outcome;
            }

            outcome = false;

			var projectSpecItem = GetProjectSpecItem(dataSourceFileName, out Autodesk.ProcessPower.ProjectManager.DocumentServer ds, out string localResolvedFilePath);

			if (projectSpecItem != null)
            {
                ds.UndoCheckOut(projectSpecItem, null, out _, true);

                outcome = !collUtils.IsFileCheckedOutByMe(localResolvedFilePath);
            }

            return outcome;
        }

        /// <summary>
        /// Builds the same two-section, "|"-joined warning as the project setup dialog, here naming
        /// the spec file, and also logs the file, user and time as a warning.
        /// </summary>
        private void ShowPipeSpecCannotBeCheckedOutDialog(string filename, string user, string dateTime)
        {
            string mainMsg = FenroNor.PlantToolResources.Resources.PlantToolsResources.CannotCheckOutSpecDialog_Main;

            string errMsg1_1 = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.CannotCheckOutSpecDialog_Content00, filename, user, dateTime);
            string errMsg1_2 = System.Environment.NewLine + FenroNor.PlantToolResources.Resources.PlantToolsResources.PipeSpecCheckedOutDialog_PlantSpecDrivenPropsNotCreatedExplanation;
            string errMsg1 = string.Join(System.Environment.NewLine, new List<string>() { errMsg1_1, errMsg1_2 });

            string errMsg2 = FenroNor.PlantToolResources.Resources.PlantToolsResources.CannotCheckOutSpecDialog_Content1;

            string errMsg = string.Join("|", new List<string>() { errMsg1, errMsg2 });

            FenroNor.PlantToolsCommon.GenericDialog.ShowWarning((int)KnownFormErrors.PROJECTSETUP_PIPE_SPEC_IS_CHECKED_OUT, null, mainMsg, errMsg);

            Log.Warn($"Pipe Spec cannot be checked out: Pipe Spec <{filename}> checked out by: <{user}> since <{dateTime}>.");
        }

        #endregion SyncSpec

        /// <summary>
        /// Looked up through LogHelper on every access instead of being stored.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        /// <summary>
        /// Gives every new object fresh, empty groups and lists, a new Id, "," as the
        /// multiple-value separator, an enabled link and the current version, then points each
        /// group back at this object. XmlSerializer and Clone both go through this constructor, so
        /// every deserialised object and every clone starts from these defaults.
        /// </summary>
        public SpecDrivenLinkConfiguration()
            : base(_settingsId, _settingsFullFileName, ActualSettingsVersion)
        {
            // Every construction replaces the static Instance and _settings. CreateNew, Clone and
            // deserialisation therefore all change which object Instance returns.
            Instance = _settings = this;

            // A random Id per construction. Loads and AssignFrom overwrite it with the stored or
            // copied value.
            Id = System.Guid.NewGuid().ToString();

            DataSourceSettings = new DataSourceGroup();
            ClassSelectedSettings = new ClassSelectedGroup();
            ExternalTableSettings = new ExternalTableGroup();
            LinkedFieldsSettings = new LinkedFieldsGroup();

            MappedColumns = new List<MappedColumnInfo>();

            ImageSettings = new ImageGroup();
            MiscellaneousSettings = new MiscellaneousGroup();

            ClassesCatalogPorts = new List<ClassCatalogPorts>();

            ColumnsOrder = new List<string>();

            AssignCatalogSettings = new AssignCatalogGroup();

            OpposingFlangesSettings = new OpposingFlangesGroup();

            NotPlacedObjectRulesSettings = new NotPlacedObjectRulesGroup();

            PID3DRelationshipsSettings = new PID3DRelationshipsGroup();

            MappedPortColumns = new List<PortColumnInfo>();

            MultipleValueSeparator = ",";

            LinkDisabled = false;

            AttributeFlowSettings = new AttributeFlowGroup();

            // SettingsVersion and Version both start at ActualSettingsVersion, so a new
            // configuration is never treated as needing migration.
            SettingsVersion = Version = ActualSettingsVersion;

            UpdateParentConfigurations();
        }

        /// <summary>
        /// Builds a current-version object from a V9 one. The this() call sets up the defaults,
        /// AssignFrom converts every group, and the version is then raised to the current one.
        /// IsCloning is true on both objects while the copy runs and is cleared at the end.
        /// </summary>
        private SpecDrivenLinkConfiguration(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            src.IsCloning = IsCloning = true;
            AssignFrom(src);
            SettingsVersion = ActualSettingsVersion;
            src.IsCloning = IsCloning = false;
        }

        /// <summary>
        /// Creates a default configuration on first access when none exists. Since the constructor
        /// assigns Instance itself, Instance usually already refers to the most recently built
        /// object.
        /// </summary>
        public static SpecDrivenLinkConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SpecDrivenLinkConfiguration();
                }

                return _instance;
            }
            internal set { _instance = value; }
        }

        public override FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums.ConfigurationType LinkConfigType
        {
            get
            {
                return ConfigurationType.SpecDriven;
            }
        }

        /// <summary>
        /// Not stored in the XML. Load sets it from the file name, and Save uses it to build the
        /// target path.
        /// </summary>
        [XmlIgnore]
        public override string Name { get; set; }

        [XmlAttribute]
        public override string Id { get; set; }

        /// <summary>
        /// Reads and writes the base class's IsLinkDisabled. When it is true, SyncDb and
        /// SyncProject skip every database step.
        /// </summary>
        public bool LinkDisabled
        {
            get
            {
                return IsLinkDisabled;
            }
            set
            {
                IsLinkDisabled = value;
            }
        }

        #region Properties

        /// <summary>
        /// A static list shared by every caller, naming the two classes that Sync_ProjectClasses
        /// maps to "PipeRunComponent".
        /// </summary>
        private static readonly List<string> _possibleSpecLinkClasses = new List<string>() { "InLineAssets", "InlineInstruments" };
        [XmlIgnore]
        public static List<string> PossibleSpecLinkClasses => _possibleSpecLinkClasses;

        private FenroNor.ElriTor.Enums.ClassType _classType = ClassType.P3D;

        [XmlElement(ElementName = "ClassType")]
        public FenroNor.ElriTor.Enums.ClassType ClassType
        {
            get { return _classType; }
            // While IsLoading is true, the value is stored with no side effect. Outside loading, a
            // real change clears the selected class names, and SyncDb later refills them with
            // BaseClassName. ClassSelectedSettings must therefore be non-null when the type
            // changes outside loading.
            set
            {
                if (IsLoading)
                {
                    _classType = value;
                    return;
                }

                if (_classType != value)
                {
                    _classType = value;
                    ClassSelectedSettings.ClassNames = null;
                }
            }
        }

        [XmlElement(ElementName = "MultipleValueSeparator")]
        public string MultipleValueSeparator { get; set; }

        [XmlElement(ElementName = "DataSource")]
        public DataSourceGroup DataSourceSettings { get; set; }

        [XmlElement(ElementName = "SelectedClasses")]
        public ClassSelectedGroup ClassSelectedSettings { get; set; }

        [XmlElement(ElementName = "ExternalTable")]
        public ExternalTableGroup ExternalTableSettings { get; set; }

        [XmlElement(ElementName = "LinkedFields")]
        public LinkedFieldsGroup LinkedFieldsSettings { get; set; }

        [XmlArray("MappedColumns"), XmlArrayItem(typeof(MappedColumnInfo), ElementName = "MappedColumnInfo")]
        public List<MappedColumnInfo> MappedColumns { get; set; }

        [XmlArray("MappedPortColumns"), XmlArrayItem(typeof(PortColumnInfo), ElementName = "PortColumnInfo")]
        public List<PortColumnInfo> MappedPortColumns { get; set; }

        [XmlArray("ColumnsOrder"), XmlArrayItem(typeof(string), ElementName = "ColumnName")]
        public List<string> ColumnsOrder { get; set; }

        [XmlElement(ElementName = "ImageSettings")]
        public ImageGroup ImageSettings { get; set; }

        [XmlElement(ElementName = "Miscellaneous")]
        public MiscellaneousGroup MiscellaneousSettings { get; set; }

        [XmlArray("ClassesCatalogPorts"), XmlArrayItem(typeof(ClassCatalogPorts), ElementName = "ClassCatalogPorts")]
        public List<ClassCatalogPorts> ClassesCatalogPorts { get; set; }

        [XmlElement(ElementName = "AssignCatalog")]
        public AssignCatalogGroup AssignCatalogSettings { get; set; }

        [XmlElement(ElementName = "OpposingFlanges")]
        public OpposingFlangesGroup OpposingFlangesSettings { get; set; }

        [XmlElement(ElementName = "NotPlacedObjectRules")]
        public NotPlacedObjectRulesGroup NotPlacedObjectRulesSettings { get; set; }

        [XmlElement(ElementName = "PID3DRelationships")]
        public PID3DRelationshipsGroup PID3DRelationshipsSettings { get; set; }

        [XmlElement(ElementName = "AttributeFlow")]
        public AttributeFlowGroup AttributeFlowSettings { get; set; }

        /// <summary>
        /// Overwritten with ActualSettingsVersion on load and save, and compared and hashed like
        /// the other settings.
        /// </summary>
        public int Version { get; set; }

        #endregion

        /// <summary>
        /// Returns the first selected class name, in list order, that the data links manager
        /// reports for the object. It returns null for a null manager, an invalid object id, or an
        /// object that matches no selected class.
        /// </summary>
        public string GetValidClassName(Autodesk.ProcessPower.DataLinks.DataLinksManager dataLinksMng, Autodesk.AutoCAD.DatabaseServices.ObjectId objectId)
        {
            if (dataLinksMng == null ||
                objectId.IsValid == false)
            {
                return null;
            }

            string validClassName = null;

            foreach (var clsName in ClassSelectedSettings.ClassNames)
            {
                if (FenroNor.AcPlant.Extensions.DataLinksManagerExtension.IsObjectOfType(dataLinksMng, objectId, clsName))
                {
                    validClassName = clsName;
                    break;
                }
            }

            return validClassName;
        }

        /// <summary>
        /// Convert.ToInt32 throws OverflowException for row ids outside the int range, for example
        /// 3,000,000,000.
        /// </summary>
        public string GetValidClassName(Autodesk.ProcessPower.DataLinks.DataLinksManager dataLinksMng, FenroNor.ElriTor.PlantObjectId plantObjectId)
        {
            return GetValidClassName(dataLinksMng, Convert.ToInt32(plantObjectId.RowId), plantObjectId.ObjectType);
        }

        /// <summary>
        /// Passes PlantObjectType.None, so the lookup below also tries the process-power database
        /// when no selected class matches.
        /// </summary>
        public string GetValidClassName(Autodesk.ProcessPower.DataLinks.DataLinksManager dataLinksMng, long rowId)
        {
            return GetValidClassName(dataLinksMng, Convert.ToInt32(rowId), FenroNor.ElriTor.PlantObjectType.None);
        }

        /// <summary>
        /// First tries each selected class, in list order. When none matches and the object type is
        /// P3DObject or None, the method falls back to the name of the table that holds the row in
        /// the process-power database. A missing database or row gives null.
        /// </summary>
        public string GetValidClassName(Autodesk.ProcessPower.DataLinks.DataLinksManager dataLinksMng, int rowId, FenroNor.ElriTor.PlantObjectType plantObjectType = FenroNor.ElriTor.PlantObjectType.None)
        {
            if (dataLinksMng == null)
            {
                return null;
            }

            string validClassName = null;

            foreach (var clsName in ClassSelectedSettings.ClassNames)
            {
                if (FenroNor.AcPlant.Extensions.DataLinksManagerExtension.IsObjectOfType(dataLinksMng, rowId, clsName))
                {
                    validClassName = clsName;
                    break;
                }
            }

            if (string.IsNullOrEmpty(validClassName))
            {
                if (plantObjectType == FenroNor.ElriTor.PlantObjectType.P3DObject ||
                    plantObjectType == FenroNor.ElriTor.PlantObjectType.None)
                {
                    Autodesk.ProcessPower.DataObjects.PnPDatabase? acpPnpDatabase = FenroNor.AcPlant.Database.PlantDatabase.ACPProcessPower;

                    if (acpPnpDatabase != null)
                    {
                        Autodesk.ProcessPower.DataObjects.PnPRow? pnPRow = acpPnpDatabase.GetRow(rowId);

                        if (pnPRow != null)
                        {
                            validClassName = pnPRow.Table.Name;
                        }
                    }
                }
            }

            return validClassName;
        }

        /// <summary>
        /// Builds a plain column name with no port part, optionally followed by the display suffix.
        /// </summary>
        public static string AssembleColumnName(string columnName, bool isDisplayColumn = false)
        {
            return AssemblePortColumnName(null, columnName, isDisplayColumn);
        }

        /// <summary>
        /// Joins the port name and the column name with PortColumnNameSplitter, and adds "_Display"
        /// for display columns. For example, "P1", "Size" and true give "P1°Size_Display". A null
        /// or whitespace port name gives just "Size_Display".
        /// </summary>
        public static string AssemblePortColumnName(string portName, string columnName, bool isDisplayColumn = false)
        {
            string resultCol = null;

            if (string.IsNullOrWhiteSpace(portName))
            {
                resultCol = columnName;
            }
            else
            {
                resultCol = portName + PortColumnNameSplitter + columnName;
            }

            if (isDisplayColumn)
            {
                resultCol = resultCol + "_Display";
            }

            return resultCol;
        }

        /// <summary>
        /// A random value for each new object. It is not stored in the XML but is copied by
        /// AssignFrom, so a clone and its source compare equal while two separately loaded objects
        /// do not.
        /// </summary>
        private Guid specDrivenLinkConfigurationGuid = Guid.NewGuid();

        [XmlIgnore]
        public Guid SpecDrivenLinkConfigurationDataGuid
        {
            get
            {
                return specDrivenLinkConfigurationGuid;
            }
            set
            {
                specDrivenLinkConfigurationGuid = value;
            }
        }

        /// <summary>
        /// Only the opposing-flanges group is consulted. A null group counts as no errors.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                bool outcome = false;

                if (OpposingFlangesSettings != null)
                {
                    outcome = OpposingFlangesSettings.HasErrors || outcome;
                }

                return outcome;
            }
        }

        /// <summary>
        /// Lets each non-null group add its extra file paths to the shared list, and returns true
        /// when at least one group reports having any. Every group is asked, even after one has
        /// returned true.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            var hasAdditionalSettings = false;

            if (DataSourceSettings != null)
            {
                hasAdditionalSettings = DataSourceSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (ClassSelectedSettings != null)
            {
                hasAdditionalSettings = ClassSelectedSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (ExternalTableSettings != null)
            {
                hasAdditionalSettings = ExternalTableSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (LinkedFieldsSettings != null)
            {
                hasAdditionalSettings = LinkedFieldsSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (MiscellaneousSettings != null)
            {
                hasAdditionalSettings = MiscellaneousSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (AssignCatalogSettings != null)
            {
                hasAdditionalSettings = AssignCatalogSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (OpposingFlangesSettings != null)
            {
                hasAdditionalSettings = OpposingFlangesSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (NotPlacedObjectRulesSettings != null)
            {
                hasAdditionalSettings = NotPlacedObjectRulesSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (PID3DRelationshipsSettings != null)
            {
                hasAdditionalSettings = PID3DRelationshipsSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            if (AttributeFlowSettings != null)
            {
                hasAdditionalSettings = AttributeFlowSettings.GetAdditionalSettingFiles(ref additionalSettingFiles) || hasAdditionalSettings;
            }

            return hasAdditionalSettings;
        }

        /// <summary>
        /// Returns false for a null argument. Otherwise it compares the scalar settings and the
        /// groups with their own != operators, including Name and the data GUID, and then the four
        /// lists. A list that is null on one side only is unequal. Lists are compared by count,
        /// then position by position, so equal elements in a different order make the objects
        /// unequal.
        /// </summary>
        public bool Compare(SpecDrivenLinkConfiguration second)
        {
            if (second == null)
                return false;

            if (LinkConfigType != second.LinkConfigType ||
                Version != second.Version ||
                Id != second.Id ||
                ClassSelectedSettings != second.ClassSelectedSettings ||
                DataSourceSettings != second.DataSourceSettings ||
                ExternalTableSettings != second.ExternalTableSettings ||
                LinkedFieldsSettings != second.LinkedFieldsSettings ||
                ClassType != second.ClassType ||
                ImageSettings != second.ImageSettings ||
                MiscellaneousSettings != second.MiscellaneousSettings ||
                OpposingFlangesSettings != second.OpposingFlangesSettings ||
                AssignCatalogSettings != second.AssignCatalogSettings ||
                NotPlacedObjectRulesSettings != second.NotPlacedObjectRulesSettings ||
                PID3DRelationshipsSettings != second.PID3DRelationshipsSettings ||
                MultipleValueSeparator != second.MultipleValueSeparator ||
                LinkDisabled != second.LinkDisabled ||
                AttributeFlowSettings != second.AttributeFlowSettings ||
                SpecDrivenLinkConfigurationDataGuid != second.SpecDrivenLinkConfigurationDataGuid ||
                Name != second.Name)
            {
                return false;
            }

            if ((MappedColumns != null && second.MappedColumns == null) ||
                (MappedColumns == null && second.MappedColumns != null))
            {
                return false;
            }

            if ((MappedPortColumns != null && second.MappedPortColumns == null) ||
                (MappedPortColumns == null && second.MappedPortColumns != null))
            {
                return false;
            }

            if ((ColumnsOrder != null && second.ColumnsOrder == null) ||
                (ColumnsOrder == null && second.ColumnsOrder != null))
            {
                return false;
            }

            if ((ClassesCatalogPorts != null && second.ClassesCatalogPorts == null) ||
                (ClassesCatalogPorts == null && second.ClassesCatalogPorts != null))
            {
                return false;
            }

            if (MappedColumns != null && second.MappedColumns != null)
            {
                if (MappedColumns.Count != second.MappedColumns.Count)
                {
                    return false;
                }
                else
                {
                    // Each element's GUID is compared before the element itself, so elements with
                    // equal content but different GUIDs are unequal.
                    for (int i = 0; i < MappedColumns.Count; i++)
                    {
                        MappedColumnInfo firstMappedColumn = MappedColumns[i];
                        MappedColumnInfo secondMappedColumn = second.MappedColumns[i];

                        if (firstMappedColumn.MappedColumnInfoGuid != secondMappedColumn.MappedColumnInfoGuid)
                        {
                            return false;
                        }

                        if (secondMappedColumn == null ||
                            firstMappedColumn != secondMappedColumn)
                        {
                            return false;
                        }
                    }
                }
            }

            if (MappedPortColumns != null && second.MappedPortColumns != null)
            {
                if (MappedPortColumns.Count != second.MappedPortColumns.Count)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < MappedPortColumns.Count; i++)
                    {
                        PortColumnInfo firstMappedPortColumnGroup = MappedPortColumns[i];
                        PortColumnInfo secondMappedPortColumnGroup = second.MappedPortColumns[i];

                        if (firstMappedPortColumnGroup.PortColumnInfoGuid != secondMappedPortColumnGroup.PortColumnInfoGuid)
                        {
                            return false;
                        }

                        if (secondMappedPortColumnGroup == null ||
                            firstMappedPortColumnGroup != secondMappedPortColumnGroup)
                        {
                            return false;
                        }
                    }
                }
            }

            if (ColumnsOrder != null && second.ColumnsOrder != null)
            {
                if (ColumnsOrder.Count != second.ColumnsOrder.Count)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < ColumnsOrder.Count; i++)
                    {
                        string firstColumOrder = ColumnsOrder[i];
                        string secondColumOrder = second.ColumnsOrder[i];

                        if (secondColumOrder == null ||
                            firstColumOrder != secondColumOrder)
                        {
                            return false;
                        }
                    }
                }
            }

            if (ClassesCatalogPorts != null && second.ClassesCatalogPorts != null)
            {
                if (ClassesCatalogPorts.Count != second.ClassesCatalogPorts.Count)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < ClassesCatalogPorts.Count; i++)
                    {
                        ClassCatalogPorts firstClassCatalogPorts = ClassesCatalogPorts[i];
                        ClassCatalogPorts secondClassCatalogPorts = second.ClassesCatalogPorts[i];

                        if (firstClassCatalogPorts.ClassCatalogPortsGuid != secondClassCatalogPorts.ClassCatalogPortsGuid)
                        {
                            return false;
                        }

                        if (secondClassCatalogPorts == null ||
                            firstClassCatalogPorts != secondClassCatalogPorts)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Treats two nulls as equal and one null as unequal, then casts both arguments and calls
        /// Compare. An argument of another type throws InvalidCastException. The == and !=
        /// operators go through this method, so comparing with null never dereferences it.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((SpecDrivenLinkConfiguration)first).Compare((SpecDrivenLinkConfiguration)second);
        }

        /// <summary>
        /// Any object that is not a configuration is unequal. Otherwise equality follows Compare.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            if (!(second is SpecDrivenLinkConfiguration))
                return false;

            return this.Compare((SpecDrivenLinkConfiguration)second);
        }

        public static bool operator ==(SpecDrivenLinkConfiguration first, SpecDrivenLinkConfiguration second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SpecDrivenLinkConfiguration first, SpecDrivenLinkConfiguration second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Combines each member with hashCode = hashCode * 3 ^ value. Multiplication binds tighter
        /// than XOR, so starting from 7 with a member hash of 5, the first step gives 21 ^ 5 = 16.
        /// Name is not included, so objects that differ only in Name share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 7;

            hashCode = hashCode * 3 ^ LinkConfigType.GetHashCode();
            hashCode = hashCode * 3 ^ Version.GetHashCode();
            hashCode = hashCode * 3 ^ (Id != null ? Id.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (ClassSelectedSettings != null ? ClassSelectedSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (DataSourceSettings != null ? DataSourceSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (ExternalTableSettings != null ? ExternalTableSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (LinkedFieldsSettings != null ? LinkedFieldsSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ ClassType.GetHashCode();
            hashCode = hashCode * 3 ^ (ImageSettings != null ? ImageSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (MiscellaneousSettings != null ? MiscellaneousSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (OpposingFlangesSettings != null ? OpposingFlangesSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (AssignCatalogSettings != null ? AssignCatalogSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (NotPlacedObjectRulesSettings != null ? NotPlacedObjectRulesSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (PID3DRelationshipsSettings != null ? PID3DRelationshipsSettings.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ (MultipleValueSeparator != null ? MultipleValueSeparator.GetHashCode() : 0);
            hashCode = hashCode * 3 ^ LinkDisabled.GetHashCode();
            hashCode = hashCode * 3 ^ (AttributeFlowSettings != null ? AttributeFlowSettings.GetHashCode() : 0);

            // Element hashes are folded in list order. A null list and an empty list both fold in
            // 0, giving the same hash, even though Compare treats null and empty as unequal.
            if (MappedColumns != null && MappedColumns.Count > 0)
            {
                foreach (var elem in MappedColumns)
                {
                    hashCode = hashCode * 3 ^ (elem.GetHashCode());
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }

            if (MappedPortColumns != null && MappedPortColumns.Count > 0)
            {
                foreach (var elem in MappedPortColumns)
                {
                    hashCode = hashCode * 3 ^ (elem.GetHashCode());
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }

            if (ColumnsOrder != null && ColumnsOrder.Count > 0)
            {
                foreach (var elem in ColumnsOrder)
                {
                    hashCode = hashCode * 3 ^ (elem.GetHashCode());
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }

            if (ClassesCatalogPorts != null && ClassesCatalogPorts.Count > 0)
            {
                foreach (var elem in ClassesCatalogPorts)
                {
                    hashCode = hashCode * 3 ^ (elem.GetHashCode());
                }
            }
            else
            {
                hashCode = hashCode * 3 ^ 0;
            }

            hashCode = hashCode * 3 ^ SpecDrivenLinkConfigurationDataGuid.GetHashCode();

            return hashCode;
        }

        #region SaveCopy

        /// <summary>
        /// Not stored in the XML. It holds the snapshot taken by MakeSaveCopy, which Save compares
        /// against.
        /// </summary>
        [XmlIgnore]
        public SpecDrivenLinkConfiguration? SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// The snapshot is built by Clone, so it gets a new constructor call and becomes the static
        /// Instance, replacing this object there.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        #endregion

        #region Clone

        /// <summary>
        /// Constructing the clone also makes it the static Instance. It also resets the shared
        /// image directory, which is therefore put back before the copy.
        /// </summary>
        public SpecDrivenLinkConfiguration Clone(bool makeSaveCopy = false)
        {
            string? imageDirectory = ImageSettings?.ImageDirectory;
            SpecDrivenLinkConfiguration clone = new();
            if (imageDirectory != null) clone.ImageSettings.ImageDirectory = imageDirectory;
            clone.AssignFrom(this, makeSaveCopy);

            return clone;
        }

        /// <summary>
        /// Copies every setting from src: strings through StringCopy, groups and list elements
        /// through their own Clone, with null groups and null elements kept as null. A null list in
        /// src leaves this object's list as it was instead of clearing it. IsCloning is true on
        /// both objects during the copy, and the groups are re-pointed at this object at the end.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            src.IsCloning = IsCloning = true;

            Version = src.Version;
            Id = PlantToolsCommon.StringExtensions.StringCopy(src.Id);
            Name = PlantToolsCommon.StringExtensions.StringCopy(src.Name);
            LinkDisabled = src.LinkDisabled;
            // Set before the groups are replaced. When the setter clears ClassNames outside
            // loading, it clears them on the old class group, and the copied group keeps the names
            // from src.
            ClassType = src.ClassType;
            MultipleValueSeparator = PlantToolsCommon.StringExtensions.StringCopy(src.MultipleValueSeparator);

            ClassSelectedSettings = src.ClassSelectedSettings != null ? src.ClassSelectedSettings.Clone() : null;
            DataSourceSettings = src.DataSourceSettings != null ? src.DataSourceSettings.Clone() : null;
            ExternalTableSettings = src.ExternalTableSettings != null ? src.ExternalTableSettings.Clone() : null;
            LinkedFieldsSettings = src.LinkedFieldsSettings != null ? src.LinkedFieldsSettings.Clone() : null;
            ImageSettings = src.ImageSettings != null ? src.ImageSettings.Clone() : null;
            MiscellaneousSettings = src.MiscellaneousSettings != null ? src.MiscellaneousSettings.Clone() : null;
            OpposingFlangesSettings = src.OpposingFlangesSettings != null ? src.OpposingFlangesSettings.Clone() : null;
            AssignCatalogSettings = src.AssignCatalogSettings != null ? src.AssignCatalogSettings.Clone() : null;
            NotPlacedObjectRulesSettings = src.NotPlacedObjectRulesSettings != null ? src.NotPlacedObjectRulesSettings.Clone() : null;
            PID3DRelationshipsSettings = src.PID3DRelationshipsSettings != null ? src.PID3DRelationshipsSettings.Clone() : null;
            AttributeFlowSettings = src.AttributeFlowSettings != null ? src.AttributeFlowSettings.Clone() : null;

            if (src.MappedColumns != null)
            {
                MappedColumns = new();
                foreach (MappedColumnInfo elem in src.MappedColumns)
                {
                    MappedColumns.Add(elem != null ? elem.Clone() : null);
                }
            }

            if (src.MappedPortColumns != null)
            {
                MappedPortColumns = new();
                foreach (PortColumnInfo elem in src.MappedPortColumns)
                {
                    MappedPortColumns.Add(elem != null ? elem.Clone() : null);
                }
            }

            if (src.ColumnsOrder != null)
            {
                ColumnsOrder = new();
                foreach (string elem in src.ColumnsOrder)
                {
                    ColumnsOrder.Add(PlantToolsCommon.StringExtensions.StringCopy(elem));
                }
            }

            if (src.ClassesCatalogPorts != null)
            {
                ClassesCatalogPorts = new();
                foreach (ClassCatalogPorts elem in src.ClassesCatalogPorts)
                {
                    ClassesCatalogPorts.Add(elem != null ? elem.Clone() : null);
                }
            }

            // Copying the data GUID keeps a clone equal to its source under Compare, which is what
            // lets Save detect an unchanged configuration.
            SpecDrivenLinkConfigurationDataGuid = src.SpecDrivenLinkConfigurationDataGuid;

            // The cloned groups still point at their old parent until this call.
            UpdateParentConfigurations();
            src.IsCloning = IsCloning = false;
        }

        /// <summary>
        /// Converts a V9 configuration: each group is rebuilt from the V9 object through its
        /// converting constructor, and the V1 list elements go through CloneAs. As in the
        /// current-version overload, null lists in src leave this object's lists unchanged.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            src.IsCloning = IsCloning = true;

            Version = src.Version;
            Id = PlantToolsCommon.StringExtensions.StringCopy(src.Id);
            Name = PlantToolsCommon.StringExtensions.StringCopy(src.Name);

            ClassSelectedSettings = ClassSelectedSettings = new ClassSelectedGroup(src);
            DataSourceSettings = new DataSourceGroup(src);
            ExternalTableSettings = new ExternalTableGroup(src);
            LinkedFieldsSettings = new LinkedFieldsGroup(src);
            // Set after the class group has been built. Outside loading, a differing value clears
            // the new group's ClassNames. Loads run with IsLoading true, so the setter then just
            // stores the value.
            ClassType = src.ClassType;
            ImageSettings = new ImageGroup(src);
            MiscellaneousSettings = new MiscellaneousGroup(src);
            AssignCatalogSettings = new AssignCatalogGroup(src);
            OpposingFlangesSettings = new OpposingFlangesGroup(src);
            NotPlacedObjectRulesSettings = new NotPlacedObjectRulesGroup(src);
            PID3DRelationshipsSettings = new PID3DRelationshipsGroup(src);

            MultipleValueSeparator = PlantToolsCommon.StringExtensions.StringCopy(src.MultipleValueSeparator);

            LinkDisabled = src.LinkDisabled;

            AttributeFlowSettings = new AttributeFlowGroup(src);

            if (src.MappedColumns != null)
            {
                MappedColumns = new();
                foreach (V1.MappedColumnInfo elem in src.MappedColumns)
                {
                    MappedColumns.Add(elem != null ? elem.CloneAs() : null);
                }
            }

            if (src.MappedPortColumns != null)
            {
                MappedPortColumns = new();
                foreach (V1.PortColumnInfo elem in src.MappedPortColumns)
                {
                    MappedPortColumns.Add(elem != null ? elem.CloneAs() : null);
                }
            }

            if (src.ColumnsOrder != null)
            {
                ColumnsOrder = new();
                foreach (string elem in src.ColumnsOrder)
                {
                    ColumnsOrder.Add(PlantToolsCommon.StringExtensions.StringCopy(elem));
                }
            }

            if (src.ClassesCatalogPorts != null)
            {
                ClassesCatalogPorts = new();
                foreach (V1.ClassCatalogPorts elem in src.ClassesCatalogPorts)
                {
                    ClassesCatalogPorts.Add(elem != null ? elem.CloneAs() : null);
                }
            }

            SpecDrivenLinkConfigurationDataGuid = src.SpecDrivenLinkConfigurationDataGuid;

            UpdateParentConfigurations();
            src.IsCloning = IsCloning = false;
        }

        /// <summary>
        /// Reads a configuration file. A file older than the current version is read as V9,
        /// converted and saved back right away. A current file is deserialised directly. Read
        /// errors are logged and give null. A loaded object gets the current version and its Name
        /// from the file name, a save snapshot, and a forced SyncDb. IsLoading stays true
        /// throughout, except during the migration save, and is cleared in the finally block.
        /// </summary>
        public static SpecDrivenLinkConfiguration? Load(string filePath)
        {
            SpecDrivenLinkConfiguration? settings = null;
            bool hasMigrator = false;

            try
            {
                IsLoading = true;

                int migratedFromVersion = -1;
                try
                {
                    if (FileExists(filePath))
                    {
                        // A version that cannot be read defaults to ActualSettingsVersion, so the
                        // file is then treated as current.
                        var version = GetVersion(filePath, ActualSettingsVersion);
                        if (version < ActualSettingsVersion)
                        {
                            V9.SpecDrivenLinkConfiguration? v9Settings = V9.SpecDrivenLinkConfiguration.Load(filePath);
                            if (v9Settings != null)
                            {
                                settings = new SpecDrivenLinkConfiguration(v9Settings);

                                hasMigrator = true;
                                migratedFromVersion = version;
                            }
                        }
                        else
                        {
                            // Instance is only used to call the deserialiser. The parameterless
                            // constructor that deserialisation runs replaces Instance with the new
                            // object.
                            settings = Instance.FromXmlFile<SpecDrivenLinkConfiguration>(filePath);
                            // The groups read from the file do not know this object yet.
                            settings.UpdateParentConfigurations();
                            settings.IsLoaded = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Errors while reading are logged and swallowed. settings stays null, and the
                    // method returns null without syncing.
                    Log.Error("[Load] - ex", exc);
                }

                if (settings != null)
                {
                    // Normalised after the read, so a file's stored version never reaches callers.
                    settings.Version = settings.SettingsVersion = ActualSettingsVersion;

                    // Name is not stored in XML, since it can conflict with Id across languages!
                    settings.Name = System.IO.Path.GetFileNameWithoutExtension(filePath);

                    if (hasMigrator)
                    {
                        IsLoading = false;

                        // IsLoading is cleared for the save and set again afterwards. No snapshot
                        // exists yet, so != against null is true and the migrated file is always
                        // written. Save(true, ...) does not run SyncDb, which runs once below.
                        settings.Save(true, migratedFromVersion);

                        IsLoading = true;
                    }

                    settings?.MakeSaveCopy();

                    // A forced sync, so every selected class is synced into the project again,
                    // even though this instance's synced-class list would already start empty.
                    settings.SyncDb(true);

                    settings.IsLoaded = true;
                }

                return settings;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Goes through the collection's entries, combined with the collection's folder, in order.
        /// Each existing file is loaded into the collection if it is not there yet, and the first
        /// SpecDriven configuration with an enabled link is returned. Returns null when nothing
        /// qualifies.
        /// </summary>
        public static SpecDrivenLinkConfiguration? LoadFirst(string psdFolder)
        {
            string folderName = SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder;
            SpecDrivenLinkConfigurationCollection collection = SettingsManager.Instance.SpecDrivenLinkConfigurationCollection;
            if (collection.Collection != null &&
                collection.Collection.Count > 0)
            {
                foreach (string? item in collection.Collection)
                {
                    string fullpath = System.IO.Path.Combine(folderName, item);
                    if (FileExists(fullpath))
                    {
                        bool contains = collection.ContainsSetting(fullpath, out ConfigurationType? contType);
                        if (!contains)
                        {
                            _ = collection.LoadConfig(fullpath);
                            contains = collection.ContainsSetting(fullpath, out contType);
                        }

                        if (contains &&
                            contType is not null &&
                            contType is ConfigurationType.SpecDriven)
                        {
                            var link = collection.GetSpecDrivenLinkConfigurationCollection(fullpath);
                            if (link?.LinkDisabled == false)
                            {
                                return link;
                            }
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        public override string Save(int previousVersion = -1)
        {
            return Save(true, previousVersion);
        }

        /// <summary>
        /// Writes the XML to the path built from Name, but only when the object differs from its
        /// snapshot. It then takes a new snapshot and, when isBaseSave is false, runs a forced
        /// SyncDb. Errors are logged and rethrown. SettingsFullFileName is returned in either case.
        /// </summary>
        public string Save(bool isBaseSave, int previousVersion = -1)
        {
            string fullFilename = GetFileName(Name);
            // With no snapshot, != against null is true, so a configuration that has never been
            // snapshotted is always written.
            if (this != _saveCopy)
            {
                try
                {
                    SettingsVersion = Version = ActualSettingsVersion;

                    ToXmlFile(this, fullFilename);

                    // The snapshot is taken after writing, so a failed write leaves the old
                    // snapshot and the next Save tries again.
                    MakeSaveCopy();

                    if (!isBaseSave)
                        SyncDb(true);
                }
                catch (Exception exc)
                {
                    Log.Error("[Save] - ex", exc);
                    throw;
                }
            }
            return SettingsFullFileName;
        }

        /// <summary>
        /// Returns a default configuration, which through its constructor also becomes the static
        /// Instance.
        /// </summary>
        public static SpecDrivenLinkConfiguration CreateNew()
        {
            SpecDrivenLinkConfiguration newInstance = new();

            return newInstance;
        }

        /// <summary>
        /// Empties the lists of the non-null groups, plus MappedColumns and ClassesCatalogPorts.
        /// Those two are used without null checks, so they must not be null (the constructor
        /// creates them). MappedPortColumns and ColumnsOrder are not touched.
        /// </summary>
        public void ClearLists()
        {
            LinkedFieldsSettings?.ClearLists();
            MappedColumns.Clear();
            ClassesCatalogPorts.Clear();
            OpposingFlangesSettings?.ClearLists();
            PID3DRelationshipsSettings?.ClearLists();
            MiscellaneousSettings?.ClearLists();
            AssignCatalogSettings?.ClearLists();
            NotPlacedObjectRulesSettings?.ClearLists();
            AttributeFlowSettings?.ClearLists();
        }

        /// <summary>
        /// Must run whenever the groups are replaced (construction, AssignFrom, deserialisation) so
        /// that each group refers back to this object. Null groups are skipped.
        /// </summary>
        private void UpdateParentConfigurations()
        {
            if (DataSourceSettings != null) { DataSourceSettings.ParentConfiguration = this; }
            if (ClassSelectedSettings != null) { ClassSelectedSettings.ParentConfiguration = this; }
            if (ExternalTableSettings != null) { ExternalTableSettings.ParentConfiguration = this; }
            if (LinkedFieldsSettings != null) { LinkedFieldsSettings.ParentConfiguration = this; }
            if (ImageSettings != null) { ImageSettings.ParentConfiguration = this; }
            if (MiscellaneousSettings != null) { MiscellaneousSettings.ParentConfiguration = this; }
            if (AssignCatalogSettings != null) { AssignCatalogSettings.ParentConfiguration = this; }
            if (OpposingFlangesSettings != null) { OpposingFlangesSettings.ParentConfiguration = this; }
            if (NotPlacedObjectRulesSettings != null) { NotPlacedObjectRulesSettings.ParentConfiguration = this; }
            if (PID3DRelationshipsSettings != null) { PID3DRelationshipsSettings.ParentConfiguration = this; }
            if (AttributeFlowSettings != null) { AttributeFlowSettings.ParentConfiguration = this; }
        }

        /// <summary>
        /// Adds the data GUID, the current version constant, the name and the disabled flag to the
        /// base text, for logging.
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()} <{SpecDrivenLinkConfigurationDataGuid.ToString()}> (V{ActualSettingsVersion}), <{Name}>, <{LinkDisabled.ToString()}>";
        }
    }
}
