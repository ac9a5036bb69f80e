/*
 * Compares the file name formats of the source and target P&ID project parts and applies the
 * differences to the target. PreSyncInternal matches the formats by name and records each
 * comparison as a field with a status and a FileNameFormatTag on one SyncItem. SynchronizeInternal
 * later replays those fields against the target project part, so PreSyncInternal must run first.
 * The options object decides which kinds of change are recorded at all: overwriting, removing and
 * adding. After the fields are applied, the target database is flagged as modified.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    internal class FileNameFormatSyncCategory : SyncCategory
    {
        private static ILog Log => LogHelper.Log();

        internal FileNameFormatSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        #region ISyncCategory Properties

        public override string DisplayName
        {
            get { return PlantToolsResources.FileNameFormat; }
        }

        public override bool IsHierarchical
        {
            get { return false; }
        }

        #endregion

        #region SyncCategory Members

        /// <summary>
        /// Builds the preview in two passes. The first pass walks every target format and
        /// classifies it. The second pass runs only when AddMissingItems is set and looks for
        /// source formats that the target lacks. If the options object is not an OptionsSyncInfo,
        /// no item is created.
        /// </summary>
        protected override void PreSyncInternal()
        {
            var optionsSyncInfo = this._syncInfo as OptionsSyncInfo;
            if (optionsSyncInfo == null)
                return;

            var sourceV = this._prjSyncer.SourceProject.PnIdProjectPart;
            var targetV = this._prjSyncer.TargetProject.PnIdProjectPart;

            var sourceFnfs = sourceV.GetFileFormatNames();
            var targetFnfs = targetV.GetFileFormatNames();

            // Every field goes on this one item, and SynchronizeInternal reads it back as
            // _items[0].
            var item = new SyncItem(this.DisplayName);
            this._items.Add(item);

            foreach (var targetFnf in targetFnfs)
            {
                // Cancellation is checked once per format, so a cancel aborts the preview with an
                // exception rather than leaving it half built.
                if (PreSyncCancel)
                    throw new PreSyncCancelException("cancel from FileNameSyncCategory");

                var isChanged = false;

                // A null result means the target format has no source counterpart with the same
                // name.
                var sourceFnf = this.GetFileNameFormat(sourceFnfs, targetFnf.Name);

                if (sourceFnf != null)
                {
                    // Example with all three options on: the target holds A and B, and the source
                    // holds A with a different Length plus C. A becomes Modified and B becomes
                    // Deleted. The second pass then adds C as New.
                    if (optionsSyncInfo.OverwriteExistingItems && !this.AreEqual(sourceFnf, targetFnf))
                    {
                        var tag = new FileNameFormatTag(sourceFnf, targetFnf);
                        item.AddModifiedField(targetFnf.Name,
                            this.GetFnfDisplayValue(targetFnf), 
                            this.GetFnfDisplayValue(sourceFnf), 
                            tag);
                        isChanged = true;
                    }
                }
                else if (optionsSyncInfo.RemoveItemsNotInSource)
                {
                    // A deletion has no source format, so the tag carries null on that side.
                    var tag = new FileNameFormatTag(null, targetFnf);
                    item.AddDeletedField(targetFnf.Name,
                        this.GetFnfDisplayValue(targetFnf),
                        tag);
                    isChanged = true;
                }

                // A field is recorded as not modified in three cases: the format is equal,
                // overwriting is off, or removal is off for a format missing from the source.
                if (!isChanged)
                    item.AddNotModifiedField(targetFnf.Name,
                        this.GetFnfDisplayValue(targetFnf));
            }

            if (!optionsSyncInfo.AddMissingItems)
                return;

            foreach (var sourceFnf in sourceFnfs)
            {
                if (PreSyncCancel)
                    throw new PreSyncCancelException("cancel from FileNameSyncCategory");

                var tgtFnf = this.GetFileNameFormat(targetFnfs, sourceFnf.Name);

                if (tgtFnf != null)
                    continue;
                
                var tag = new FileNameFormatTag(sourceFnf, null);
                // The new field carries only the source format; the target side of the tag is
                // null.
                item.AddNewField(sourceFnf.Name,
                    this.GetFnfDisplayValue(sourceFnf),
                    tag);
            }
        }

        protected override void SynchronizeInternal()
        {
            var targetV = this._prjSyncer.TargetProject.PnIdProjectPart;

            // Fields come from the preview item, and the Tag is cast back to read the formats
            // captured then.
            foreach (var syncItemField in this._items[0].Fields)
            {
                // Fields disabled in the preview are skipped and only logged.
                if (syncItemField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name,
                        syncItemField.DisabledFromPresnc);
                    continue;
                }

                var tag = syncItemField.Tag as FileNameFormatTag;

                switch (syncItemField.Status)
                {
                    case SyncStatus.NotModified:
                        break;
                    case SyncStatus.Modified:
                        // Update the filename format in target project
                        var sourceV1 = tag.SourceFileNameFormat;
                        var targetV1 = tag.TargetFileNameFormat;

                        // The existing target object is changed in place, with four properties
                        // copied, and is then written back through UpdateFileFormatEntry.
                        targetV1.Type = sourceV1.Type;
                        targetV1.Length = sourceV1.Length;
                        targetV1.Delimiter = sourceV1.Delimiter;
                        targetV1.NameType = sourceV1.NameType;

                        targetV.UpdateFileFormatEntry(targetV1);
                        break;
                    case SyncStatus.New:
                        // Add a new file format to the target project
                        try
                        {
                            var v1 = tag.SourceFileNameFormat;
                            // The last constructor argument is a bool taken from the source
                            // NameType compared against FileNameFormatNameType.File.
                            var newFormat = new FileNameFormat(v1.Name, v1.Type, v1.Length, v1.Delimiter, v1.NameType == FileNameFormatNameType.File);
                            targetV.AddFileFormatEntry(newFormat);
                        }
                        catch (Exception ex)
                        {
                            // Any failure while adding is rethrown as a PlantSyncException that
                            // names the format and keeps the original as the inner exception.
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotAddFileFormat,
                                              tag.SourceFileNameFormat.Name), ex);
                        }
                        break;
                    case SyncStatus.Deleted:
                        // Remove the filename format
                        try
                        {
                            targetV.RemoveFileFormatEntry(tag.TargetFileNameFormat);
                        }
                        catch (Exception ex)
                        {
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotRemoveFileFormat,
                                              tag.TargetFileNameFormat.Name), ex);
                        }
                        break;
                }
            }

            // The database is flagged as modified after the loop, even when every field was
            // NotModified.
            _prjSyncer.TargetProject.SetDatabaseModified();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// A linear, case-sensitive search by name that returns the first match, or null when there
        /// is none.
        /// </summary>
        private FileNameFormat GetFileNameFormat(List<FileNameFormat> list, string name)
        {
            foreach (var fnf in list)
            {
                if (fnf.Name == name)
                    return fnf;
            }
            return null;
        }

        /// <summary>
        /// Only Type, Length and Delimiter decide equality.
        /// </summary>
        private bool AreEqual(FileNameFormat srcFnf, FileNameFormat tgtFnf)
        {
            return srcFnf.Type == tgtFnf.Type &&
                   srcFnf.Length == tgtFnf.Length &&
                   srcFnf.Delimiter == tgtFnf.Delimiter;
        }

        /// <summary>
        /// Formats the three compared properties as "Type, Length, Delimiter" for the preview
        /// columns.
        /// </summary>
        private string GetFnfDisplayValue(FileNameFormat fnf)
        {
            return string.Format("{0}, {1}, {2}", fnf.Type, fnf.Length, fnf.Delimiter);    
        }

        /// <summary>
        /// Pairs the source and target formats of one field, with either side null for a New or
        /// Deleted field.
        /// </summary>
        private class FileNameFormatTag
        {
            private readonly FileNameFormat _srcFnf;
            private readonly FileNameFormat _tgtFnf;

            public FileNameFormatTag(FileNameFormat srcFnf, FileNameFormat tgtFnf)
            {
                this._srcFnf = srcFnf;
                this._tgtFnf = tgtFnf;
            }

            public FileNameFormat SourceFileNameFormat => this._srcFnf;

            public FileNameFormat TargetFileNameFormat => this._tgtFnf;
        }

        #endregion
    }
}
