/*
 * Synchronizes import/export mapping definitions (PnPMap) and their XML files from the source
 * project to the target. PreSyncInternal builds a single SyncItem. It first lists target maps as
 * modified (to be overwritten), deleted or not modified, then lists source maps missing from the
 * target as new. Each changed field carries an ImportExportTag with the map name and its file
 * paths. SynchronizeInternal reads the fields of _items[0], copies files, and adds or removes maps
 * in the target's map collection. Files for new maps are placed in _tgtFolder.
 */
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.ProjectManager;
using System;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using System.Collections.Generic;
using log4net;
using FenroNor.PlantToolLogger;
using System.IO;
using System.Collections.Specialized;

namespace FenroNor.PlantSync
{
    internal class ExportImportSyncCategory : SyncCategory
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Folder that receives the XML files of new maps; PreSyncInternal reassigns it on every
        /// run.
        /// </summary>
        private string _tgtFolder;

        /// <summary>
        /// Map name plus source and target file paths for one field; SourcePath is null for
        /// deletions.
        /// </summary>
        private class ImportExportTag
        {
            private string _impExpName;
            private string _sourcePath;
            private string _targetPath;

            public ImportExportTag(string impExpName, string srcPath, string tgtPath)
            {
                _impExpName = impExpName;
                _sourcePath = srcPath;
                _targetPath = tgtPath;
            }

            public string ImpExpName
            {
                get { return _impExpName; }
                set { _impExpName = value; }
            }

            public string SourcePath
            {
                get { return _sourcePath; }
                set { _sourcePath = value; }
            }

            public string TargetPath
            {
                get { return _targetPath; }
                set { _targetPath = value; }
            }
        }
       
        #region ctor

        internal ExportImportSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        #endregion

        #region Public Properties

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.ExportImportSettingsText;
            }
        }

        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Pre-sync

        public void SetTargetFolder(string targetFolder)
        {
            _tgtFolder = targetFolder;
        }

        protected override void PreSyncInternal()
        {
            OptionsSyncInfo optionsSyncInfo = _syncInfo as OptionsSyncInfo;

            if (optionsSyncInfo == null) return;

            Project srcPrj = _prjSyncer.SourceProject.PnIdProjectPart;
            Project tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;

            // Uses the synchronizer's NewImportExportPath when set, else the target project's own
            // import/export settings directory.
            _tgtFolder = _prjSyncer.NewImportExportPath;
            if (string.IsNullOrEmpty(_tgtFolder))
                _tgtFolder = tgtPrj.ImportExportSettingsDirectory;

            SyncItem syncItem = new SyncItem(PlantToolsResources.ExportImportSettingsText);
            _items.Add(syncItem);

            // keep track of already processed import/export maps
            StringDictionary sameItems = new StringDictionary();

            // modified or to delete existing import/export maps
            foreach (PnPMap tgtMap in tgtPrj.ImportExportMaps)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException("cancel from ExportImportSyncCategory");
                
				// A map present in both projects by name is overwritten only when
				// OverwriteExistingItems is set; each path is resolved in its own project.
				if (srcPrj.ImportExportMaps.Contains(tgtMap.Name))
                {
                    if (optionsSyncInfo.OverwriteExistingItems)
                    {
                        string srcPath = _prjSyncer.SourceProject.GetImportExportMapFullFileName(tgtMap.Name);
                        string tgtPath = _prjSyncer.TargetProject.GetImportExportMapFullFileName(tgtMap.Name);

                        ImportExportTag ieTag = new ImportExportTag(tgtMap.Name, srcPath, tgtPath);
                        syncItem.AddModifiedField(PlantToolsResources.ExportImportSettingsText, tgtMap.Name, tgtMap.Name, ieTag);
                        // Records that this map already has a field, so the not-modified fallback
                        // below skips it.
                        sameItems.Add(tgtMap.Name, null);
                    }
                }
                else if (optionsSyncInfo.RemoveItemsNotInSource)
                {
                    string tgtPath = _prjSyncer.TargetProject.GetImportExportMapFullFileName(tgtMap.Name);

                    ImportExportTag ieTag = new ImportExportTag(tgtMap.Name, null, tgtPath);
                    syncItem.AddDeletedField(PlantToolsResources.ExportImportSettingsText, tgtMap.Name, ieTag);
                    sameItems.Add(tgtMap.Name, null);
                }

                // Fallback for maps neither overwritten nor deleted. Example: map X exists in both
                // projects with overwriting off, so it is listed as not modified.
                if (!sameItems.ContainsKey(tgtMap.Name))
                {
                    syncItem.AddNotModifiedField(PlantToolsResources.ExportImportSettingsText, tgtMap.Name);
                }
            }

            // new import/exports
            if (!optionsSyncInfo.AddMissingItems)
                return;

            // Source maps absent from the target become new fields.
            foreach (PnPMap srcMap in srcPrj.ImportExportMaps)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException("cancel from ExportImportSyncCategory");
                
				if (!tgtPrj.ImportExportMaps.Contains(srcMap.Name))
                {
                    string srcPath = _prjSyncer.SourceProject.GetImportExportMapFullFileName(srcMap.Name);
                    // A map whose source XML file does not exist gets no field at all.
                    if (File.Exists(srcPath))
                    {
                        // The target path is built from the target folder and the map's XML file
                        // name, because the target project has no entry for this map yet.
                        string tgtPath = Path.Combine(_tgtFolder, srcMap.XmlFileName);
                        ImportExportTag ieTag = new ImportExportTag(srcMap.Name, srcPath, tgtPath);
                        syncItem.AddNewField(PlantToolsResources.ExportImportSettingsText, srcMap.Name, ieTag);
                    }
                }
            }
        }

        #endregion

        #region Sync

        /// <summary>
        /// Applies each enabled field's status in order; the first failure throws
        /// PlantSyncException and stops the remaining fields.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            Project tgtPrj = _prjSyncer.TargetProject.PnIdProjectPart;
            foreach (SyncItemField syncField in _items[0].Fields)
            {
                if (syncField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
                    continue;
                }
                // Null for not-modified fields, which carry no tag.
                ImportExportTag ieTag = syncField.Tag as ImportExportTag;

                switch (syncField.Status)
                {
                    case SyncStatus.NotModified:
                        continue;

                    case SyncStatus.Modified:
                        // When both paths point to the same file, copying is skipped, because
                        // a file cannot be copied onto itself.
                        if (!PathHelper.AreFilePathsEqual(ieTag.SourcePath, ieTag.TargetPath))
                        {
                            try
                            {
                                // File.Copy with overwrite replaces an existing target file, so the
                                // old target file stays in place if the copy cannot start.
                                File.Copy(ieTag.SourcePath, ieTag.TargetPath, true);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, ieTag.SourcePath, ieTag.TargetPath), ex);
                            }
                        }
                        break;

                    // The target file is deleted and replaced by a copy unless both paths are the
                    // same file. In either case the map is loaded from the target file and added
                    // to the target's collection.
                    case SyncStatus.New:
                        if (ieTag != null)
                        {
                            try
                            {
                                if (!PathHelper.AreFilePathsEqual(ieTag.SourcePath, ieTag.TargetPath))
                                {
                                    if (File.Exists(ieTag.TargetPath))
                                        File.Delete(ieTag.TargetPath);
                                    File.Copy(ieTag.SourcePath, ieTag.TargetPath);
                                }
                                PnPMap newMap = PnPMap.FromXmlFile(ieTag.TargetPath);
                                tgtPrj.ImportExportMaps.Add(newMap);
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, ieTag.SourcePath, ieTag.TargetPath), ex);
                            }
                        }
                        break;

                    // Removes the map from the target's collection by name and throws when Remove
                    // reports failure.
                    case SyncStatus.Deleted:
                        if (!tgtPrj.ImportExportMaps.Remove(ieTag.ImpExpName))
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotDeleteImportExpFile, ieTag.ImpExpName));
                        break;
                }
            }
        }
   
        #endregion
    }
}
