/*
 * Compares five path settings of the target piping project with the source's and then writes the
 * chosen changes to the target: the spec sheet, equipment snapshot, import/export settings and
 * drawing directories, plus the drawing template file. PreSyncInternal computes each expected
 * value and stores it in a private field when it differs from the target. It records one field per
 * enabled setting on a single flat item. SynchronizeInternal must follow it; it assigns the stored
 * values to the target project for fields still marked Modified and creates any missing directory.
 * The public getters return those stored values.
 */
using System;
using System.IO;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.P3dProjectParts;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Flat category: one item whose fields are the individual path settings.
    /// </summary>
    class P3DPathsSyncCategory : SyncCategory
    {
        /// <summary>
        /// Used here only to log skipped fields and unexpected directory creation errors.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Each of these fields holds a computed target value. It is set in pre-sync only when that
        /// path differs, and is read back in synchronization.
        /// </summary>
        private string _tgtP3DImpExpPath;

        private string _tgtP3DDWGDirectory;

        private string _tgtP3DDWTPath;

        private string _tgtP3DSpecSheetDirectory;

        private string _tgtP3DEquipmentTemplateDirectory;
        
        /// <summary>
        /// Constructores
        /// </summary>
        internal P3DPathsSyncCategory(ProjectSynchronizer syncMng, P3DPathsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        
        /// <summary>
        /// Name that this category will be shown in the tree.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.PathsText;
            }
        }

        /// <summary>
        /// False because all path fields sit directly on the single item that PreSyncInternal adds.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// These getters expose the values computed in pre-sync. Each stays null until its setting
        /// is enabled and found to differ.
        /// </summary>
        public string P3DSpecSheetDirectory
        {
            get { return _tgtP3DSpecSheetDirectory; }
        }

        public string P3DEquipmentTemplateDirectory
        {
            get { return _tgtP3DEquipmentTemplateDirectory; }
        }

        public string P3DImportExportPath
        {
            get { return _tgtP3DImpExpPath; }
        }

        public string P3DDWGDirectory
        {
            get { return _tgtP3DDWGDirectory; }
        }

        public string P3DDWTPath
        {
            get { return _tgtP3DDWTPath; }
        }

        /// <summary>
        /// PreSync method that will be called internally in Synchronize() method
        /// </summary>
        protected override void PreSyncInternal()
        {
            P3DPathsSyncInfo syncInfo = _syncInfo as P3DPathsSyncInfo;
            
            // When the settings are of another type, the method returns before adding any item.
            if (syncInfo == null)
            {
                return;
            }

            // cast to P3dProject 
            var srcPipingPrj = (PipingProject)_prjSyncer.SourceProject.P3DProjectPart;
            var tgtPipingPrj = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

            // source project and target project paths
            var srcPrjPath = _prjSyncer.GetSourceProjectPath();
            // These project root paths are used to rebase source paths onto the target project.
            var tgtPrjPath = _prjSyncer.GetTargetProjectPath();

            var pathSyncItem = new SyncItem(PlantToolsResources.PathsText);
            // This is the only entry in _items, and SynchronizeInternal reads it as _items[0].
            _items.Add(pathSyncItem);

            //PxP - An expected difference: P3D SpecSheets directories
            if (syncInfo.P3DSpecSheetDirectory)
            {
                string value;   // value for synchronize result path
                // A source path inside the source project is passed through ReplacePathFirstPart
                // with the two roots only when project name substitution is on. Any other path is
                // proposed as it is. Example: with substitution off, a spec directory under the
                // source root is proposed unchanged even though it lies in the source project.
                if (PathHelper.CheckStartsWithPath(srcPipingPrj.SpecSheetsDirectory, srcPrjPath) &&
                    _prjSyncer.Configuration.SubstituteProjectName)
                {
                    value = PathHelper.ReplacePathFirstPart(srcPipingPrj.SpecSheetsDirectory, srcPrjPath, tgtPrjPath);
                }
                else
                {
                    value = srcPipingPrj.SpecSheetsDirectory;
                }

                //If they are not equal then there is a difference. Add this to difference object)
                bool bHasDifference = !PathHelper.ArePathsEqual(value, tgtPipingPrj.SpecSheetsDirectory);

                SyncStatus status = bHasDifference ? SyncStatus.Modified : SyncStatus.NotModified;

                if (bHasDifference)
                {
                    // The value is stored only on a difference, and SynchronizeInternal writes
                    // only Modified fields, so an unchanged value is never written back.
                    _tgtP3DSpecSheetDirectory = value;
                }

                // The current value is the target's directory and the new value is the computed
                // one.
                pathSyncItem.AddField(PlantToolsResources.P3DSpecSheetText, tgtPipingPrj.SpecSheetsDirectory, value, status);
            }

            //PxP - Another expected difference: P3D Equip Temp directories
            if (syncInfo.P3DEquipmentTemplateDirectory)
            {
                string value;   // value for synchronize result path
                // Same rule as for spec sheets, applied to the equipment snapshot directory.
                if (PathHelper.CheckStartsWithPath(srcPipingPrj.EquipmentSnapshotDirectory, srcPrjPath) &&
                    _prjSyncer.Configuration.SubstituteProjectName)
                {
                    value = PathHelper.ReplacePathFirstPart(srcPipingPrj.EquipmentSnapshotDirectory, srcPrjPath, tgtPrjPath);
                }
                else
                {
                    value = srcPipingPrj.EquipmentSnapshotDirectory;
                }

                //If they are not equal then there is a difference. Add this to difference object)
                bool bHasDifference = !PathHelper.ArePathsEqual(value, tgtPipingPrj.EquipmentSnapshotDirectory);

                SyncStatus status = bHasDifference ? SyncStatus.Modified : SyncStatus.NotModified;

                if (bHasDifference)
                {
                    _tgtP3DEquipmentTemplateDirectory = value;
                }

                pathSyncItem.AddField(PlantToolsResources.P3DEquipmentTemplateText, tgtPipingPrj.EquipmentSnapshotDirectory, value, status);
            }

            //PxP - Another expected difference: P3D Import/Export paths
            if (syncInfo.P3DImportExportPath)
            {
                string value;   // value for synchronize result path
                // Same rule, applied to the import/export settings directory.
                if (PathHelper.CheckStartsWithPath(srcPipingPrj.ImportExportSettingsDirectory, srcPrjPath) &&
                    _prjSyncer.Configuration.SubstituteProjectName)
                {
                    value = PathHelper.ReplacePathFirstPart(srcPipingPrj.ImportExportSettingsDirectory, srcPrjPath, tgtPrjPath);
                }
                else
                {
                    value = srcPipingPrj.ImportExportSettingsDirectory;
                }

                //If they are not equal then there is a difference. Add this to difference object)
                bool bHasDifference = !PathHelper.ArePathsEqual(value, tgtPipingPrj.ImportExportSettingsDirectory);

                SyncStatus status = bHasDifference ? SyncStatus.Modified : SyncStatus.NotModified;

                if(bHasDifference)
                {
                    _tgtP3DImpExpPath = value;
                }

                pathSyncItem.AddField(PlantToolsResources.ExportImportSettingsPathText, tgtPipingPrj.ImportExportSettingsDirectory, value, status);
            }

            //PxP - Another expected difference: P3D DWG Directory
            if (syncInfo.P3DDwgDirectory)
            {
                string value;   // value for synchronize result path
                // Same rule, applied to the drawing directory.
                if (PathHelper.CheckStartsWithPath(srcPipingPrj.ProjectDwgDirectory, srcPrjPath) &&
                    _prjSyncer.Configuration.SubstituteProjectName)
                {
                    value = PathHelper.ReplacePathFirstPart(srcPipingPrj.ProjectDwgDirectory, srcPrjPath, tgtPrjPath);
                }
                else
                {
                    value = srcPipingPrj.ProjectDwgDirectory;
                }

                //If they are not equal then there is a difference. Add this to difference object)
                bool bHasDifference = !PathHelper.ArePathsEqual(value, tgtPipingPrj.ProjectDwgDirectory);

                SyncStatus status = bHasDifference ? SyncStatus.Modified : SyncStatus.NotModified;

                if(bHasDifference)
                {
                    _tgtP3DDWGDirectory = value;
                }

                pathSyncItem.AddField(
                        PlantToolsResources.P3DDWGDirectoryText,
                        tgtPipingPrj.ProjectDwgDirectory,
                        value,
                        status);
            }

            //PxP - Another expected difference: P3D DWT Template File
            if (syncInfo.P3DDwtPath)
            {
                string value;   // value for synchronize result path
                // Same rule for the template file. Unlike the others this is a file path, and
                // SynchronizeInternal creates nothing for it.
                if (PathHelper.CheckStartsWithPath(srcPipingPrj.DwtTemplateFile, srcPrjPath) &&
                    _prjSyncer.Configuration.SubstituteProjectName)
                {
                    value = PathHelper.ReplacePathFirstPart(srcPipingPrj.DwtTemplateFile, srcPrjPath, tgtPrjPath);
                }
                else
                {
                    value = srcPipingPrj.DwtTemplateFile;
                }

                //If they are not equal then there is a difference. Add this to difference object)
                bool bHasDifference = !PathHelper.ArePathsEqual(value, tgtPipingPrj.DwtTemplateFile);

                SyncStatus status = bHasDifference ? SyncStatus.Modified : SyncStatus.NotModified;

                if(bHasDifference)
                {
                    _tgtP3DDWTPath = value;
                }

                pathSyncItem.AddField(PlantToolsResources.P3DDWTPathText, tgtPipingPrj.DwtTemplateFile, value, status);
            }
        }

        /// <summary>
        /// Synchronize method that will be called internally in Synchronize() method
        /// </summary>
        protected override void SynchronizeInternal()
        {
            // cast to P3dProject
            var tgtPipingPrj = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

            // Loop through the sync items and create tasks
            var pathsSyncItem = _items[0];
            // Fields are matched by display name against the resource strings used in pre-sync, so
            // those names act as keys.
            foreach (SyncItemField field in pathsSyncItem.Fields)
            {
                // Fields disabled from pre-sync are logged and skipped, leaving that target
                // setting unchanged.
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }
                
                // Only Modified fields are applied; NotModified fields are left as they are.
                if (field.Status == SyncStatus.Modified)
                {
                    if (field.Name == PlantToolsResources.P3DSpecSheetText)
                    {
                        // The project setting is assigned before the directory check, so a failed
                        // creation still leaves the new path set on the project.
                        tgtPipingPrj.SpecSheetsDirectory = _tgtP3DSpecSheetDirectory;
                        // If directory not exits on project's directory, create it.
                        if (!Directory.Exists(_tgtP3DSpecSheetDirectory))
                        {
                            try
                            {
                                // Directory.CreateDirectory also creates any missing parent
                                // folders along the path.
                                Directory.CreateDirectory(_tgtP3DSpecSheetDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PermisionReqToCreateSpecSheetsDirectory, _tgtP3DSpecSheetDirectory), ex);
                            }
                            catch (DirectoryNotFoundException ex)
                            {
                                // This exception derives from IOException, so it is caught ahead
                                // of that clause and gets its own message about an invalid path.
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidSpecSheetsDirectory, _tgtP3DSpecSheetDirectory), ex);
                            }
                            catch (IOException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FailedToCreateSpecSheetsDirectory, _tgtP3DSpecSheetDirectory), ex);
                            }
                            catch (Exception ex)
                            {
                                // Other exceptions are logged and rethrown with throw;, which
                                // keeps their original type and stack trace.
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }

                    // Same steps for the equipment snapshot directory, with its own messages for
                    // each failure kind.
                    if (field.Name == PlantToolsResources.P3DEquipmentTemplateText)
                    {
                        tgtPipingPrj.EquipmentSnapshotDirectory = _tgtP3DEquipmentTemplateDirectory;
                        if (!Directory.Exists(_tgtP3DEquipmentTemplateDirectory))
                        {
                            try
                            {
                                Directory.CreateDirectory(_tgtP3DEquipmentTemplateDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PermisionReqToCreateEquipmentTempDir, _tgtP3DEquipmentTemplateDirectory), ex);
                            }
                            catch (DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidEquipmentTempDir, _tgtP3DEquipmentTemplateDirectory), ex);
                            }
                            catch (IOException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FailedToCreateEquipmentTempDir, _tgtP3DEquipmentTemplateDirectory), ex);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }

                    // Same steps for the import/export settings directory.
                    if (field.Name == PlantToolsResources.ExportImportSettingsPathText)
                    {
                        tgtPipingPrj.ImportExportSettingsDirectory = _tgtP3DImpExpPath;
                        if(!Directory.Exists(_tgtP3DImpExpPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(_tgtP3DImpExpPath);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PermisionReqToCreateImpExpPath, _tgtP3DImpExpPath), ex);
                            }
                            catch(DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidImpExpPath, _tgtP3DImpExpPath), ex);
                            }
                            catch(IOException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FailedToCreateImpExpPath, _tgtP3DImpExpPath), ex);
                            }
                            catch(Exception ex)
                            {
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }

                    // Same steps for the drawing directory.
                    if (field.Name == PlantToolsResources.P3DDWGDirectoryText)
                    {
                        tgtPipingPrj.ProjectDwgDirectory = _tgtP3DDWGDirectory;
                        if(!Directory.Exists(_tgtP3DDWGDirectory))
                        {
                            try
                            {
                                Directory.CreateDirectory(_tgtP3DDWGDirectory);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PermisionReqToCreateDWGDirectory, _tgtP3DDWGDirectory), ex);
                            }
                            catch(DirectoryNotFoundException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_InvalidDWGDirectory, _tgtP3DDWGDirectory), ex);
                            }
                            catch(IOException ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FailedToCreateDWGDirectory, _tgtP3DDWGDirectory), ex);
                            }
                            catch(Exception ex)
                            {
                                Log.Error("[SynchronizeInternal] - exception", ex);
                                throw;
                            }
                        }
                    }

                    // The template is a file, so only the setting is written; no folder is created
                    // and its existence is not checked.
                    if (field.Name == PlantToolsResources.P3DDWTPathText)
                    {
                        tgtPipingPrj.DwtTemplateFile = _tgtP3DDWTPath;
                    }
                }
            }
        }
    }
}
