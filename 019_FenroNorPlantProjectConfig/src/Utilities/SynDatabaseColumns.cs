/*
 * Provides a shared object that hands data-cache column sync and derived-class lookup to
 * SyncDataColumns, and spec-column work to SyncSpecColumns. It also resolves Plant class
 * definitions through a cache of databases kept for one project. GetIClassDefinition picks a
 * database by part type, from a passed project or from the application's current project. It
 * caches that database under the part type and asks it for the named class. The cache belongs to
 * the instance and is rebuilt when the owning project object changes.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PartsRepository;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Utilities
{
    public class SynDatabaseColumns
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The getter creates an instance on first use. The constructor also assigns Instance, so
        /// every later construction replaces the shared instance, and its database cache with it.
        /// </summary>
        public static SynDatabaseColumns Instance
        {
            get => _instance ?? (_instance = new SynDatabaseColumns());
            set => _instance = value;
        }

        public SynDatabaseColumns()
        {
            Instance = this;
        }

        public void SyncDataCache(IClassDefinition iclassToGSync, List<string> columnsForSyncCheck, Dictionary<string, IClassPropertyDefinition> classPropertyDefinitions, string projectPartName)
        {
            // Runs a real sync because isChecking keeps its default of false. The per-column
            // update map is discarded, so callers see only the changes made to the data cache.
            SyncDataColumns.SyncNow(iclassToGSync, columnsForSyncCheck, classPropertyDefinitions, projectPartName, out _);
        }

        public void GetDerivedDataCacheClasses(IClassDefinition baseClass, ref List<IClassDefinition> subclasses, bool addCurrent = true, bool deepScan = true)
        {
            // derivedScan keeps its default of true. With deepScan, every level below baseClass is
            // collected; without it, only the direct children are added.
            SyncDataColumns.GetDerivedClasses(baseClass, ref subclasses, addCurrent, deepScan);
        }

        /// <summary>
        /// Maps a part type string to the database found for it. The entries are valid only while
        /// _projectDatabaseOwner is the project in use.
        /// </summary>
        private Dictionary<string, IDatabase_> _projectDatabaseDefinitions;
        private object _projectDatabaseOwner;
        private static SynDatabaseColumns _instance;

        /// <summary>
        /// Resolves a class definition through the cached database for the part type, and returns
        /// null when no database is available. Only databases that were found are cached, and the
        /// cache is cleared when the project changes.
        /// </summary>
        public IClassDefinition GetIClassDefinition(string baseClassName, string projectPartType = AcSettings.TYPE_PNID, IPlantProject_ iProject = null)
        {
            IClassDefinition iClassDefinition = null;

            // projectPartType must not be null, since Equals is called on it. isPlantTools can
            // only be true when isPnId is false.
            var isPnId = projectPartType.Equals(AcSettings.TYPE_PNID);
            var isPlantTools = !isPnId && projectPartType.Equals(AcSettings.TYPE_PLANTTOOLS);
            // If the project part type is not a project part, It reads from plant tools globally.  PlantTools is one of them. 
            // PlantTools section must be last section because it overrides every property in other sections. 

            IDatabase_ database = null;
            // The owner is the passed project, or the current application project when none is
            // passed. If both are null, ReferenceEquals(null, null) is true, so a cache built for
            // a null owner is kept.
            object owner = (object)iProject ?? Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            if (_projectDatabaseDefinitions == null || !ReferenceEquals(_projectDatabaseOwner, owner))
            {
                _projectDatabaseDefinitions = new Dictionary<string, IDatabase_>();
                _projectDatabaseOwner = owner;
            }
            if (_projectDatabaseDefinitions.ContainsKey(projectPartType))
                database = _projectDatabaseDefinitions[projectPartType];

            if (database == null)
            {
                if (iProject != null)
                {
                    // With an explicit project, PnId uses the P&ID part and every other type,
                    // PlantTools included, uses the piping part. A part without a database leaves
                    // database null, and nothing is cached.
                    if (isPnId && iProject.PnIdProjectPart != null && iProject.PnIdProjectPart.Database != null)
                    {
                        database = iProject.PnIdProjectPart.Database;
                    }
                    else if (!isPnId && iProject.PipingProjectPart is { Database: not null })
                    {
                        database = iProject.PipingProjectPart.Database;
                    }
                }
                else
                {
                    var project = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;

                    // Card Inventory calls this code, project can be null in this case, but it is fine.
                    if (project != null)
                    {
                        if (isPlantTools)
                        {
                            // PlantTools takes its standard from the PnId part and opens the
                            // shared ACPProcessPower database with it. Without a PnId part, no
                            // database is found.
                            var pnIdProject = project.ProjectParts[AcSettings.TYPE_PNID];
                            if (pnIdProject != null)
                            {
                                var standard = PlantUtils.GetStandardTypeFromString(ProjectUtils.GetProjectStandardType(pnIdProject));
                                // The type string is parsed case-insensitively into
                                // ProjectPartType and falls back to Unknown when it is not an enum
                                // name.
                                database = new PlantDatabase(PlantDatabase.ACPProcessPower, standard, null, Enum.TryParse(projectPartType, true, out ProjectPartType partType) ? partType : ProjectPartType.Unknown);
                            }
                        }
                        else
                        {
                            // A missing part leaves database null, and nothing is cached, so the
                            // next call repeats the lookup.
                            var projectPartDatabase = project.ProjectParts[projectPartType];
                            if (projectPartDatabase != null)
                            {
                                var standard = PlantUtils.GetStandardTypeFromString(ProjectUtils.GetProjectStandardType(projectPartDatabase));
                                database = new PlantDatabase(projectPartDatabase.DataLinksManager.GetPnPDatabase(), standard, null, Enum.TryParse(projectPartType, true, out ProjectPartType partType) ? partType : ProjectPartType.Unknown);
                            }
                        }
                    }

                }
                // Cached per type for the current project or iProject, only when found.
                if (database != null)
                    _projectDatabaseDefinitions[projectPartType] = database;
            }

            if (database != null)
            {
                // Returns null when neither the cache nor the lookups yield a database.
                iClassDefinition = database.GetClassDefinition(baseClassName);
            }

            return iClassDefinition;
        }


        public bool SyncSpec(string specDataFilePathName, string externalTableName, List<string> externalColumnsForSyncCheck = null)
        {
            // externalColumnsForSyncCheck may be null; it is passed on unchanged together with a
            // fixed false flag.
            return SyncSpecColumns.SyncNow(specDataFilePathName, externalTableName, externalColumnsForSyncCheck, false);
        }

        public Dictionary<string, string> GetSpecColumnDisplayNames(string specDataFilePathName, string externalTableName)
        {
            return SyncSpecColumns.GetColumnDisplayNames(specDataFilePathName, externalTableName);
        }

    }
}
