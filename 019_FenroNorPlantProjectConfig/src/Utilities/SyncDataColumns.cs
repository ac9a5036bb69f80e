/*
 * Adds missing property columns to Plant data-cache class tables so that a class holds every
 * property named in a check list. SyncNow finds the class table either in the shared
 * ACPProcessPower database (PlantTools) or through the part's data links manager, then runs
 * SyncWorker. After real changes, it accepts metadata changes, saves the project XML and reloads
 * each project part. SyncWorker calls SyncColumn for each missing column, which either copies the
 * column from the class that defines it or creates a special column. Columns rejected because a
 * derived table already defines them are retried on the derived classes. With isChecking set, the
 * same path runs but only reports what would be added.
 */
using Autodesk.ProcessPower.ProjectManager.Acquisition;
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using log4net;
using FenroNor.PlantToolLogger;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;

namespace FenroNor.PlantProjectConfig.Utilities
{
    public class SyncDataColumns
    {
        internal static List<string> BaseColumnNames;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Holds the pick-list columns of the PipeLines table, keyed by column name and shared by
        /// all calls. It is filled on the first PnId call that finds such a column and then
        /// returned for later PnId calls, whatever database is passed.
        /// </summary>
        private static Dictionary<string, PnPProperty> _p2dAcquisitionSource;
        private static Dictionary<string, PnPProperty> GetAcquisitionSource(PnPDatabase pnPDatabase, string projectPartName)
        {
            // Only the PnId part has acquisition sources; any other part name returns null.
            if (projectPartName == "PnId")
            {
                if (_p2dAcquisitionSource == null)
                {
                    var acquisitionSourceTables = new List<string>
                    {
                        "PipeLines",
                    };
                    foreach (var p2dTable in acquisitionSourceTables)
                    {
                        var table = pnPDatabase.Tables[p2dTable];
                        foreach (PnPColumn column in table.AllColumns)
                        {
                            var columnName = column.Name;
                            // Skips unnamed columns, system columns, the AcquisitionProperties
                            // column, and any column whose TYPE attribute is not PnPPickListType.
                            if (!string.IsNullOrEmpty(columnName) && !column.IsSystem && !columnName.Equals("AcquisitionProperties", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var attribute = table.GetColumnAttribute(columnName, "TYPE");
                                if (!string.IsNullOrEmpty(attribute))
                                {
                                    if (attribute.Equals("PnPPickListType", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // The dictionary is created only when the first pick-list
                                        // column is found. A table without one leaves the cache
                                        // null, so the scan repeats on the next call.
                                        if (_p2dAcquisitionSource == null)
                                            _p2dAcquisitionSource = new Dictionary<string, PnPProperty>();
                                        if (!_p2dAcquisitionSource.ContainsKey(columnName))
                                        {
                                            // Each source property points to the PipeLines column
                                            // of the same name, so a target column can only be
                                            // linked to a source column with an identical name.
                                            PnPProperty property = new PnPObjectProperty(p2dTable, columnName);
                                            _p2dAcquisitionSource[columnName] = property;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return _p2dAcquisitionSource;
            }
            return null;
        }

     

        public static bool SyncNow(IClassDefinition iclassToGSync, List<string> columnsForSyncCheck, Dictionary<string, IClassPropertyDefinition> classPropertyDefinitions, string projectPartName, out Dictionary<string, bool> isPropertyUpdated, SplashScreenManager syncPropertiesWaitFormManager = null, bool isChecking = false)
        {
            // Stays null unless at least one column is added, or in checking mode would be added.
            // Its keys are column names.
            isPropertyUpdated = null;
            var baseClassName = iclassToGSync?.Name; // To synchronize properties in this class
            var hasChanges = false;
            var isPlantTools = AcSettings.TYPE_PLANTTOOLS.Equals(projectPartName);  // It is false for P2D, PnId, ARCH and Design Review, true when called from this application.
            // The part is looked up even for PlantTools, where a null result is allowed. For other
            // parts, a missing part or data links manager returns false before any table is read.
            var project = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts[projectPartName];
            if (!isPlantTools && project?.DataLinksManager == null) return false;
            if (!string.IsNullOrWhiteSpace(baseClassName))
            {
                var tableExist = false;
                DataLinksManager dataLinksManager = null;
                PnPDatabase pnPDatabase = null;
                if (isPlantTools)
                {
                    pnPDatabase = PlantDatabase.ACPProcessPower;
                    tableExist = pnPDatabase.Tables.Contains(baseClassName);
                }
                else
                {
                    dataLinksManager = project.DataLinksManager;
                    tableExist = dataLinksManager.HasTable(baseClassName);
                }

                if (tableExist)
                {
                    // Next line triggers several dialog boxes of the PnP data link manager, it is annoying for users. 
                    if (!isPlantTools)
                        pnPDatabase = dataLinksManager.GetPnPDatabase();
                    if (pnPDatabase != null)
                    {
                        // hasChanges is still false here, so the result is just whether SyncWorker
                        // reported an added column.
                        hasChanges = SyncWorker(project, iclassToGSync, columnsForSyncCheck, classPropertyDefinitions, projectPartName, hasChanges, ref isPropertyUpdated, isChecking);
                        if (!isChecking && hasChanges)
                        {
                            // Data links metadata is accepted before the project XML is saved, and
                            // only after both does every part of the current project reload.
                            project.DataLinksManager?.AcceptMetadataChanges();
                            project.ProjectXmlDocument.Save(project.ProjectXmlFile);
                            foreach (Project project1 in Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts)
                            {
                                project1.Reload();
                            }
                        }
                    }
                }
            }
            return hasChanges;
        }

        /// <summary>
        /// Works on one class and is called again for its derived classes. The hasChanges argument
        /// carries the caller's running result and is ORed into the return value.
        /// </summary>
        private static bool SyncWorker(Project project, IClassDefinition iclassToGSync, List<string> columnsForSyncCheck, Dictionary<string, IClassPropertyDefinition> classPropertyDefinitions, string projectPartName, bool hasChanges, ref Dictionary<string, bool> isPropertyUpdated, bool isChecking=false)
        {
            // Base class and derived classes, base 2 classes are Pipelines in P3D and PiplingComponent in P2D. 
            // If a property is added to piping class, it must be added to all derived classes of base classes also. 
            var hasLocalChanges = false;
            var baseClassName = iclassToGSync.Name; // To synchronize properties in this class
            var isPlantTools = AcSettings.TYPE_PLANTTOOLS.Equals(projectPartName);  // It is false for P2D, PnId, ARCH and Design Review, true when called from this application.
            if (!isPlantTools && project?.DataLinksManager == null) return hasChanges;
            if (!string.IsNullOrWhiteSpace(baseClassName))
            {
                var tableExist = false;
                DataLinksManager dataLinksManager = null;
                PnPDatabase pnPDatabase = null;
                if (isPlantTools)
                {
                    pnPDatabase = PlantDatabase.ACPProcessPower;
                    tableExist = pnPDatabase.Tables.Contains(baseClassName);
                }
                else
                {
                    dataLinksManager = project.DataLinksManager;
                    tableExist = dataLinksManager.HasTable(baseClassName);
                }

                if (tableExist)
                {
                    // Next line triggers several dialog boxes of the PnP data link manager, it is annoying for users. 
                    if (!isPlantTools)
                        pnPDatabase = dataLinksManager.GetPnPDatabase();
                    if (pnPDatabase != null)
                    {
                        PnPTable table = pnPDatabase.Tables[baseClassName];
                        // Presence is checked against AllColumns, whereas SyncColumn requires the
                        // column in the base table's own Columns.
                        var columns = table.AllColumns;
                        var derivedClassesProblemList = new List<string>();
                        foreach (var columnName in columnsForSyncCheck)
                        {
                            if (!columns.Contains(columnName))
                            {
                                // A column with no definition entry, or no definitions at all,
                                // goes to SyncColumn with a null base class and is created as a
                                // special column.
                                if (classPropertyDefinitions == null || !classPropertyDefinitions.ContainsKey(columnName))
                                {
                                    if (SyncColumn(project, pnPDatabase, projectPartName, table, columnName, null, false, derivedClassesProblemList, isChecking))
                                    {
                                        hasLocalChanges = true;
                                        if (isPropertyUpdated == null)
                                            isPropertyUpdated = new Dictionary<string, bool>();
                                        isPropertyUpdated[columnName] = true;
                                    }
                                }
                                else
                                {
                                    var classProperty = classPropertyDefinitions[columnName];
                                    // A null definition entry skips the column without any report.
                                    if (classProperty != null)
                                    {
                                        // Example: for a column whose definition belongs to class
                                        // Base, SyncColumn clones the column from the Base table
                                        // into this table and into the tables derived from it.
                                        var baseClass = classProperty.ClassDefinition.Name;
                                        // Add this property to database cache as new property
                                        if (SyncColumn(project, pnPDatabase, projectPartName, table, columnName, baseClass, false, derivedClassesProblemList, isChecking))
                                        {
                                            hasLocalChanges = true;
                                            if (isPropertyUpdated == null)
                                                isPropertyUpdated = new Dictionary<string, bool>();
                                            isPropertyUpdated[columnName] = true;
                                        }
                                    }
                                }
                            }
                        }

                        // SyncColumn fills this list when a derived table already defines a
                        // column. Those columns are then synced on each direct derived class
                        // instead of here.
                        if (derivedClassesProblemList is { Count: > 0 })
                        {
                            var allDerivedClasses = new List<IClassDefinition>();
                            // With addCurrent and deepScan false, only direct children are
                            // collected. A child that meets the same error repeats this step for
                            // its own children.
                            GetDerivedClasses(iclassToGSync, ref allDerivedClasses, false, false, true); // Risky here. Some non-piping design class can be the derived class of this.
                            foreach (var derivedClass in allDerivedClasses)
                            {
                                // Add this property to base class and all derived class.
                                hasLocalChanges = SyncWorker(project, derivedClass, derivedClassesProblemList,
                                    classPropertyDefinitions, projectPartName, hasLocalChanges, ref isPropertyUpdated, isChecking);
                            }
                        }

                        if (hasLocalChanges)
                        {
                            // Commits on the table's database at every level that reported a
                            // column, before SyncNow accepts metadata and saves the project.
                            table.Database.AcceptChanges();
                            table.Database.AcceptSchemaChanges();
                        }
                    }
                }
            }
            return hasChanges || hasLocalChanges;
        }

        /// <summary>
        /// Returns true when the column was, or in checking mode would be, added to classPnpTable.
        /// When nothing is done, it returns the hasChanges passed in, which SyncWorker passes as
        /// false. No exception escapes: a ColumnAlreadyDefinedInDerivedTable error records the
        /// column in derivedClassProblem, and any other error is logged.
        /// </summary>
        internal static bool SyncColumn(Project project, PnPDatabase pnPDatabase, string projectPartName, PnPTable classPnpTable, string columnName, string baseClassName, bool hasChanges, List<string> derivedClassProblem, bool isChecking=false)
        {
            try
            {
                var isPlantTools = "PlantTools".Equals(projectPartName);
                // Returns the passed hasChanges, so during the derived-table recursion below an
                // existing column reports false and stops the add on the parent.
                if (classPnpTable.AllColumns.Contains(columnName))
                    return hasChanges;

                PnPColumn pnpColumn = null;
                if (baseClassName != null)
                {
                    // The column is copied only when the base class table exists and holds the
                    // column in its own Columns.
                    if (!pnPDatabase.Tables.Contains(baseClassName))
                        return hasChanges;

                    // Copy the property in the base class so other classes can use this property.
                    var tableBase = pnPDatabase.Tables[baseClassName];
                    if (!tableBase.Columns.Contains(columnName))
                        return hasChanges;

                    var prolem = false;
                    // Derived tables are handled first, recursively. If any of them reports false,
                    // this table itself is left unchanged.
                    foreach (var d in classPnpTable.DerivedTables)
                    {
                        var derivedClass = pnPDatabase.Tables[d];
                        prolem = !SyncColumn(project, pnPDatabase, projectPartName, derivedClass, columnName, baseClassName, hasChanges, derivedClassProblem, isChecking) || prolem;
                    }

                    if (prolem)
                        return hasChanges;

                    if (!isChecking)
                    {
                        var originalPoiphCol = tableBase.Columns[columnName];
                        // The base column is cloned, and then every column attribute of the base,
                        // such as TYPE, is copied by name onto this table.
                        pnpColumn = originalPoiphCol?.Clone() as PnPColumn;
                        classPnpTable.Columns.Add(pnpColumn);

                        var attributeKeys = tableBase.GetColumnAttributeNames(originalPoiphCol.Name);
                        if (attributeKeys != null)
                            foreach (string key in attributeKeys)
                            {
                                var value = tableBase.GetColumnAttribute(originalPoiphCol.Name, key);
                                classPnpTable.SetColumnAttribute(originalPoiphCol.Name, key, value);
                            }

                        Log.Info($"{projectPartName}: property <{columnName}> added to class <{classPnpTable.Name}> inside <{projectPartName}> ");
                    }
                    // Set even in checking mode, where nothing was added, so a check reports the
                    // columns a real run would add.
                    hasChanges = true;
                }
                else
                {
                    if (!isChecking)
                    {
                        // hasChanges becomes true below even when CreateSpecialColumn returns
                        // null.
                        pnpColumn = AcPlant.AcPlant.CreateSpecialColumn(classPnpTable, columnName);
                        if (pnpColumn != null)
                        {
                            Log.Info($"{projectPartName}: property <{columnName}> added to class <{classPnpTable.Name}> inside <{projectPartName}> ");
                        }
                    }
                    hasChanges = true;
                }

                // pnpColumn is set only by a real add, so checking mode never changes acquisition
                // settings.
                if (pnpColumn != null)
                {
                    if (!isPlantTools && !isChecking)
                    {
                        // Add or remove a new acquisition information
                        var propertySource = GetAcquisitionSource(pnPDatabase, projectPartName);
                        if (propertySource != null)
                        {
                            if (propertySource.ContainsKey(columnName))
                            {
                                var acqDef = new PnPAcquisitionDefinition(new PnPObjectProperty(classPnpTable.Name, columnName), propertySource[columnName]);
                                // Links the new column to the PipeLines pick-list column of the
                                // same name. The target's current initialize-only setting is kept.
                                project.SetAcquisitionSource(acqDef.TargetProperty, acqDef.SourceProperty, project.GetAcquisitionIsInitializeOnly(acqDef.TargetProperty), acqDef.RelationshipConstraint);
                            }
                        }
                    }
                    hasChanges = true;
                }

                return hasChanges;
            }
            catch (Autodesk.ProcessPower.DataObjects.PnPException ex)
            {
                // This error is how columns reach SyncWorker's derived-class retry. The Contains
                // check keeps one entry per column when two base classes raise it.
                if (ex.ErrorCode == PnPCompletionStatus.ColumnAlreadyDefinedInDerivedTable)
                {
                    if (!derivedClassProblem.Contains(columnName))  // In case of two baseclasses
                        derivedClassProblem.Add(columnName);
                }
                return hasChanges;
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the column counts as not added.
                Log.Error($"<{projectPartName}> SpecDriven class <{classPnpTable.Name}> has troubles with column {columnName}", ex);
                return hasChanges;
            }
        }

        internal static bool IsProjectMetricStandard(Project project)
        {
            // Contains is case-sensitive. A standard string holding Metric returns true even if it
            // also holds Imperial; anything else returns false.
            string standardType = project.ProjectStandardAsString;
            if (standardType.Contains("Metric"))
                return true;
            else if (standardType.Contains("Imperial"))
                return false;
            return false;
        }

        /// <summary>
        /// In a deep scan, derivedScan sets both addCurrent and deepScan for the children. Example
        /// for A with child B and grandchild C: the defaults give A, B, C; deepScan false gives A,
        /// B; deepScan true with derivedScan false visits B without adding it or going deeper, so A
        /// and C are added but B is not.
        /// </summary>
        public static void GetDerivedClasses(IClassDefinition baseClass, ref List<IClassDefinition> subclasses, bool addCurrent = true, bool deepScan = true, bool derivedScan = true)
        {
            if (addCurrent)
                subclasses.Add(baseClass);// Add the input base class to this list since it is just base class of itself.

            var derivedClasses = baseClass.GetDerivedClasses();
            foreach (var derivedClass in derivedClasses)
            {
                if (deepScan)
                {
                    GetDerivedClasses(derivedClass, ref subclasses, derivedScan, derivedScan); // Recursive call, class can have several derived class, this collects all.
                }
                else
                {
                    subclasses.Add(derivedClass);
                }
            }
        }
    }
}
