/*
 * Stores settings objects as XML files in a plant project. It reads and checks a file's version
 * number, serializes and deserializes the settings with XmlSerializer, and backs files up before
 * they are overwritten or deleted. It also registers, checks in, checks out or removes the files.
 * At each call, SettingsManager.Instance.CollaborationUtils and its IsCollaborationProject result
 * decide whether a file goes to the local MISC list or to the collaboration server. Derived
 * classes supply related files through GetFiles, which the save, check-in and check-out paths
 * merge with SettingsFullFileName, while two static fields (the version ceiling and
 * LoadingFromXmlFile) are shared by all instances.
 */
using FenroNor.PlantProjectConfig.Exceptions;
namespace FenroNor.PlantProjectConfig.Configs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using DevExpress.Utils;

    using log4net;

    using FenroNor.AcPlant.Project;
    using FenroNor.DevExpressUtils;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolsCommon.Cloud;
    using FenroNor.PlantToolResources.Resources;

    using Debug = System.Diagnostics.Debug;

    public abstract class SettingsBase
    {
        /// <summary>
        /// Shared by every instance: each constructor overwrites it with its settingsVersion, so
        /// GetVersion's default ceiling is the version of the most recently constructed settings
        /// object, whatever its type.
        /// </summary>
        private static int _checkingSettingsVersion = 1;

        /// <summary>
        /// Default for baseMinVersion in GetVersion, so it is the version assumed when the file
        /// name is empty or no version element is found.
        /// </summary>
        public const int ActualSettingsVersion = 1;

        public readonly Guid SettingsId = new Guid(new byte[16]);

        /// <summary>
        /// Finalizer; stops an active file monitor, although StopMonitoring leaves it running while
        /// FileChangeMonitor.Enabled is false.
        /// </summary>
        ~SettingsBase()
        {
            StopMonitoring();
        }

        private LockUtilities _lockUtilities;

        /// <summary>
        /// Static and therefore process-wide: true only while FromXmlFile is deserializing, and
        /// reset in its finally block even when loading fails.
        /// </summary>
        [XmlIgnore]
        public static bool LoadingFromXmlFile;
        /// <summary>
        /// Sets id, file name and version, and also raises or lowers the shared ceiling in
        /// _checkingSettingsVersion. When no related-files project directories can be resolved, the
        /// shared PathVariablesUtilities.PathVariables is cleared to null.
        /// </summary>
        protected SettingsBase(Guid settingsId, string settingsFullFileName, int settingsVersion)
        {
            SettingsId = settingsId;
            SettingsFullFileName = settingsFullFileName;
            SettingsVersion = _checkingSettingsVersion = settingsVersion;

            if (PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.RelatedFiles) == null)
            {
                PathVariablesUtilities.PathVariables = null;
            }
        }

        /// <summary>
        /// Fills the list by reference; EnsureExternalFilesRegisteredInMisc passes a null list and
        /// treats a null or empty result as nothing to register.
        /// </summary>
        public abstract bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false);

        /// <summary>
        /// Returns the files that belong with this settings object. A null result is allowed and
        /// the callers here then use only the main file; a returned list is extended in place with
        /// the main file when it lacks it.
        /// </summary>
        protected abstract List<string> GetFiles(bool includeAllFiles, bool downloadFiles = true);

        /// <summary>
        /// Serialized as the SettingsVersion element, which GetVersion looks for first when reading
        /// a file's version.
        /// </summary>
        public int SettingsVersion { get; set; }
        /// <summary>
        /// Not serialized; set by the constructor, by ToXmlFile when given an explicit path, and by
        /// FromXmlFile once the file is open.
        /// </summary>
        [XmlIgnore]
        public string SettingsFullFileName { get; set; }

        /// <summary>
        /// Fetches the logger on every access instead of caching it.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Checks this object's own file against the shared ceiling; an empty file name yields
        /// ActualSettingsVersion without touching the disk.
        /// </summary>
        public int GetVersion()
        {
            return GetVersion(SettingsFullFileName);
        }

        /// <summary>
        /// In each top-level node, looks for a child SettingsVersion element, then a Version
        /// element, stopping at the first match; without one the result is baseMinVersion. The
        /// ceiling is neededVersion when it is 0 or more, else the shared _checkingSettingsVersion.
        /// Example: SettingsVersion 2 with ceiling 1 logs and throws Msg_UnsupportedVersion, while
        /// neededVersion 2 returns 2. A non-numeric value makes int.Parse throw, which the generic
        /// handler wraps.
        /// </summary>
        protected static int GetVersion(string fullFileName, int neededVersion = -1, int baseMinVersion = ActualSettingsVersion)
        {
            var document = new XmlDocument();
            var version = baseMinVersion;

            if (string.IsNullOrEmpty(fullFileName))
            {
                return version;
            }

            try
            {
                using (var reader = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
                {
                    var versionFound = false;

                    document.Load(reader);

                    // ChildNodes holds only top-level nodes such as the XML declaration and the
                    // root element, so the version element must be a direct child of the root.
                    foreach (XmlNode node in document.ChildNodes)
                    {
                        var settingsVersionNode = node.SelectSingleNode("SettingsVersion");

                        if (settingsVersionNode != null)
                        {
                            version = int.Parse(settingsVersionNode.InnerText);
                            versionFound = true;
                        }
                        else
                        {
                            var versionNode = node.SelectSingleNode("Version");
                            if (versionNode != null)
                            {
                                version = int.Parse(versionNode.InnerText);
                                versionFound = true;
                            }
                        }

                        if (versionFound)
                        {
                            break;
                        }
                    }
                }

                var settingsVersion = _checkingSettingsVersion;

                // Any neededVersion of 0 or more replaces the shared ceiling for this call only;
                // -1 keeps it.
                if (neededVersion > -1)
                {
                    settingsVersion = neededVersion;
                }

                if (version > settingsVersion)
                {
                    Log.Error($"{PlantToolsResources.Msg_UnsupportedVersion} ({version} > {_checkingSettingsVersion})");

                    throw new PTException(PlantToolsResources.Msg_UnsupportedVersion);
                }
            }
            catch (InvalidOperationException ioex)
            {
                version = -1;
                Log.Error(PlantToolsResources.Calculation_InvalidConfigurationFile + " (" + fullFileName + ")", ioex);
                throw new PTException(PlantToolsResources.Calculation_InvalidConfigurationFile, ioex);
            }
            catch (FileNotFoundException fnfex)
            {
                version = -1;
                Log.Error(PlantToolsResources.Msg_FileNotFound + " (" + fullFileName + ")", fnfex);
                throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, fullFileName), fnfex);
            }
            catch (SecurityException sex)
            {
                version = -1;
                Log.Error(PlantToolsResources.Msg_OpenPermissionRequired + " (" + fullFileName + ")", sex);
                throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, fullFileName), sex);
            }
            catch (PathTooLongException ptlex)
            {
                version = -1;
                Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + fullFileName + ")", ptlex);
                throw new PTException(PlantToolsResources.Msg_PathTooLong, ptlex);
            }
            catch (DirectoryNotFoundException dnfex)
            {
                version = -1;
                Log.Error(PlantToolsResources.Msg_PathNotFound + " (" + fullFileName + ")", dnfex);
                throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, fullFileName), dnfex);
            }
            catch (Exception ex)
            {
                version = -1;
                Log.Error(ex.Message + " (" + fullFileName + ")", ex);
                throw new PTException(ex.Message + " (" + fullFileName + ")", ex);
            }

            return version;
        }

        /// <summary>
        /// Created lazily on first read, and only when the id is not Guid.Empty and a file name is
        /// set; otherwise null is returned, and SetLock, ReleaseLock and HasLock then fail with a
        /// null reference. The setter replaces or clears the cached instance.
        /// </summary>
        [XmlIgnore]
        public LockUtilities LockUtilities
        {
            get
            {
                if (_lockUtilities == null && SettingsId != Guid.Empty && !string.IsNullOrEmpty(SettingsFullFileName))
                {
                    _lockUtilities = new LockUtilities(SettingsId,SettingsFullFileName,false);
                }

                return _lockUtilities;
            }
            set => _lockUtilities = value;
        }

        /// <summary>
        /// Takes the lock only when HasLock reports none, so a second call does not lock again.
        /// </summary>
        public void SetLock()
        {
            if (LockUtilities.HasLock() == null)
            {
                LockUtilities.SetLock();
            }
        }

        /// <summary>
        /// Releases only when some lock info is reported; whose lock it is is not checked here.
        /// </summary>
        public void ReleaseLock()
        {
            if (LockUtilities.HasLock() != null)
            {
                LockUtilities.ReleaseLock();
            }
        }

        /// <summary>
        /// Returns the lock info from LockUtilities; SetLock and ReleaseLock treat null as no lock.
        /// </summary>
        public LockInfo HasLock()
        {
            // ReSharper disable once InvertIf
            LockInfo lockInfo = null;
            if (lockInfo == null)
            {
                lockInfo = LockUtilities.HasLock();
            }
            return lockInfo;
        }

        /// <summary>
        /// Copies fileName next to itself as a backup. With previousVersion 3 the target is
        /// "settings.xml.bak.v3" and is written once, never replaced. Without it the target is
        /// "settings.xml.bak", kept as is when its last access time is later than
        /// SettingsManager.SessionStart, so the first backup of a session survives later saves in
        /// that session; with no session start it is overwritten each time.
        /// </summary>
        public static void CreateBakFile(string fileName, int previousVersion = -1)
        {
            var backupFileName = fileName + ".bak";
            // Captured before the copy so the source's access time can be set to this moment
            // afterwards.
            var fileAccessTime = DateTime.UtcNow;
            var willBeSaved = true;

            if (previousVersion > -1)
            {
                backupFileName = $"{backupFileName}.v{previousVersion}";
                willBeSaved = true;

                if (File.Exists(backupFileName))
                {
                    willBeSaved = false;
                }
            }
            else if (File.Exists(backupFileName))
            {
                if (SettingsManager.SessionStart != null)
                {
                    // SessionStart is nullable; the cast relies on the null check above.
                    if (File.GetLastAccessTimeUtc(backupFileName) > (DateTime)SettingsManager.SessionStart)
                    {
                        willBeSaved = false;
                    }
                }
            }

            if (!willBeSaved)
            {
                return;
            }

            // Any failure below is logged (with fileName for a missing source, the backup path
            // otherwise) and rethrown as PTException.
            try
            {
                // File.Copy cannot overwrite a read-only target, so the flag is cleared before
                // copying.
                if (File.Exists(backupFileName))
                {
                    var fileAttributes = File.GetAttributes(backupFileName);

                    if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fileAttributes = fileAttributes & ~FileAttributes.ReadOnly;
                        File.SetAttributes(backupFileName, fileAttributes);
                    }
                }

                File.Copy(fileName, backupFileName, true);

                // The copy can carry over the source's read-only flag, so it is cleared on the
                // backup as well, keeping the next overwrite possible.
                if (File.Exists(backupFileName))
                {
                    var fileAttributes = File.GetAttributes(backupFileName);

                    if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        fileAttributes = fileAttributes & ~FileAttributes.ReadOnly;
                        File.SetAttributes(backupFileName, fileAttributes);
                    }
                }

                // Only an existing, writable source gets its last access time set to the moment
                // captured at the start.
                if (File.Exists(fileName) && (File.GetAttributes(fileName) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    File.SetLastAccessTimeUtc(fileName, fileAccessTime);
                }
            }
            catch (SecurityException sex)
            {
                Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + backupFileName + ")", sex);
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, sex);
            }
            catch (InvalidOperationException ioex)
            {
                Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + backupFileName + ")", ioex);
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioex);
            }
            catch (UnauthorizedAccessException uaex)
            {
                Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + backupFileName + ")", uaex);
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, uaex);
            }
            catch (FileNotFoundException fnfex)
            {
                Log.Error(PlantToolsResources.Msg_FileNotFound_MainInstruction + " (" + fileName + ")", fnfex);
                throw new PTException(PlantToolsResources.Msg_FileNotFound_MainInstruction, fnfex);
            }
            catch (IOException ioex)
            {
                Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + backupFileName + ")", ioex);
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioex);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " (" + backupFileName + ")", ex);
                throw new PTException(ex.Message + " (" + backupFileName + ")", ex);
            }
        }

        /// <summary>
        /// Serializes settingsObject as T and registers the file. Nothing happens when no project
        /// folder is open, or when neither filePath nor SettingsFullFileName is set. An explicit
        /// filePath also becomes the new SettingsFullFileName; isLocal skips registration, and
        /// previousVersion is passed to CreateBakFile to name a versioned backup.
        /// </summary>
        protected void ToXmlFile<T>(T settingsObject, string filePath = null, bool isLocal = false, int previousVersion = -1, bool keepCheckedOut = false, bool checkIn = true)
        {
            if (PlantProject_.ProjectFolderPath == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(filePath))
            {
                // ReSharper disable once PossibleNullReferenceException
                if (string.IsNullOrEmpty(SettingsFullFileName))
                {
                    return;
                }

                // ReSharper disable once AssignNullToNotNullAttribute
                filePath = SettingsFullFileName;
            }
            else
            {
                SettingsFullFileName = filePath;
            }

            // ReSharper disable once AssignNullToNotNullAttribute
            var directory = Path.GetDirectoryName(filePath);
            // Missing parent folders are created; creation errors are logged with the folder and
            // rethrown as PTException.
            if (!Directory.Exists(directory))
            {
                try
                {
                    if (directory != null)
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                catch (ArgumentException aex)
                {
                    Log.Error(string.Format(PlantToolsResources.Msg_InvalidDirectory, directory), aex);
                    throw new PTException(string.Format(PlantToolsResources.Msg_InvalidDirectory, directory), aex);
                }
                catch (UnauthorizedAccessException uaex)
                {
                    Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + directory + ")", uaex);
                    throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, uaex);
                }
                catch (PathTooLongException ptlex)
                {
                    Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + directory + ")", ptlex);
                    throw new PTException(PlantToolsResources.Msg_PathTooLong, ptlex);
                }
                catch (DirectoryNotFoundException dnfex)
                {
                    Log.Error(string.Format(PlantToolsResources.Msg_PathNotFound, directory), dnfex);
                    throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, directory), dnfex);
                }
                catch (IOException ioex)
                {
                    Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + directory + ")", ioex);
                    throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioex);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message + " (" + filePath + ")", ex);
                    throw new PTException(ex.Message + " (" + filePath + ")", ex);
                }
            }

            try
            {
                // CreateNew for a new file; an existing file is backed up and then opened with
                // Truncate so shorter content leaves no old tail behind.
                var fileMode = FileMode.CreateNew;

                if (File.Exists(filePath))
                {
                    var fileWasReadOnly = (File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                    // The backup is made before the read-only check, so a read-only file still
                    // gets a backup although the method then returns without writing or
                    // registering.
                    CreateBakFile(filePath, previousVersion);

                    if (fileWasReadOnly)
                    {
                        return;
                    }

                    fileMode = FileMode.Truncate;
                }

                using (var reader = new FileStream(filePath, fileMode, FileAccess.Write))
                {
                    // The XML layout follows the static type T, not the runtime type of
                    // settingsObject.
                    var serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(reader, settingsObject);
                }

                Log.Info("File <" + filePath + "> saved");

                // Local files stay off the project and server. Otherwise, when checkIn is false
                // the file is not checked in (in a collaboration project it is not added at all).
                if (!isLocal)
                {
                    if (checkIn)
                    {
                        AddFileCollectionToMisc(filePath, keepCheckedOut);
                    }
                    else
                    {
                        AddFileCollectionToMisc(filePath, false, checkIn);
                    }
                }
            }
            catch (SecurityException sex)
            {
                Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + filePath + ")", sex);
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, sex);
            }
            catch (InvalidOperationException ioex)
            {
                Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + filePath + ")", ioex);
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioex);
            }
            catch (IOException ioex)
            {
                Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + filePath + ")", ioex);
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioex);
            }
            catch (UnauthorizedAccessException uaex)
            {
                Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + filePath + ")", uaex);
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, uaex);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " (" + filePath + ")", ex);
                throw new PTException(ex.Message + " (" + filePath + ")", ex);
            }
        }

        /// <summary>
        /// Registers filePath with every file GetFiles(true, false) reports, adding filePath when
        /// missing (exact, case-sensitive Contains). AddFilesToMisc then drops empty, missing,
        /// out-of-project, .pspc and .dcf paths.
        /// </summary>
        protected void AddFileCollectionToMisc(string filePath, bool keepCheckedOut = false, bool checkIn = true)
        {
            var filePaths = GetFiles(true, false);

            if (filePaths == null)
            {
                filePaths = new List<string> { filePath };
            }
            else
            {
                if (!filePaths.Contains(filePath))
                {
                    filePaths.Add(filePath);
                }
            }

            AddFilesToMisc(filePaths, keepCheckedOut, checkIn);
        }

        /// <summary>
        /// Outside a collaboration project the file is backed up, deleted and removed from MISC. In
        /// one it is backed up and deleted locally, then removed from the server directly, without
        /// the progress dialog RemoveFileFromMisc shows. Errors are logged and rethrown unchanged.
        /// </summary>
        public void DeleteFile(string filePath)
        {
            try
            {
                var collaborationUtils = SettingsManager.Instance.CollaborationUtils;

                if (collaborationUtils == null || !collaborationUtils.IsCollaborationProject())
                {
                    DeleteFileLegacy(filePath, true);
                }
                else
                {
                    DeleteFileLegacy(filePath, false);
                    collaborationUtils.RemoveFileFromServer(filePath);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Does nothing when the file is missing. Attributes are reset to Normal first so a
        /// read-only file can be deleted, and the backup follows the plain .bak rule, so an earlier
        /// backup from the same session is kept.
        /// </summary>
        public void DeleteFileLegacy(string filePath, bool removeFromMisc = true)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.SetAttributes(filePath, FileAttributes.Normal);
                    CreateBakFile(filePath);
                    File.Delete(filePath);
                    if (removeFromMisc)
                    {
                        // The file is already deleted here, so RemoveFileFromMisc finds nothing
                        // left to recycle.
                        RemoveFileFromMisc(filePath);
                    }
                }
            }
            catch (SecurityException sex)
            {
                Log.Error(PlantToolsResources.Msg_DeletePermissionRequired + " (" + filePath + ")", sex);
                throw new PTException(PlantToolsResources.Msg_DeletePermissionRequired, sex);
            }
            catch (InvalidOperationException ioex)
            {
                Log.Error(PlantToolsResources.Msg_ErrorDuringFileDelete + " (" + filePath + ")", ioex);
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileDelete, ioex);
            }
            catch (UnauthorizedAccessException uaex)
            {
                Log.Error(PlantToolsResources.Msg_DeletePermissionRequired + " (" + filePath + ")", uaex);
                throw new PTException(PlantToolsResources.Msg_DeletePermissionRequired, uaex);
            }
            catch (FileNotFoundException fnfex)
            {
                Log.Error(PlantToolsResources.Msg_FileNotFound_MainInstruction + " (" + filePath + ")", fnfex);
                throw new PTException(PlantToolsResources.Msg_FileNotFound_MainInstruction, fnfex);
            }
            catch (IOException ioex)
            {
                Log.Error(PlantToolsResources.Msg_ErrorDuringFileDelete + " (" + filePath + ")", ioex);
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileDelete, ioex);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " (" + filePath + ")", ex);
                throw new PTException(ex.Message + " (" + filePath + ")", ex);
            }
        }


        /// <summary>
        /// Filters the list through FilterPaths against the project folder. It then adds each path
        /// to the MISC utilities, or in a collaboration project adds or checks in all of them in
        /// one call with an empty comment. With checkIn false in a collaboration project nothing is
        /// sent, and without MISC utilities nothing is added. A null list throws inside
        /// FilterPaths; errors are logged and rethrown unchanged.
        /// </summary>
        public static void AddFilesToMisc(List<string> filePaths, bool keepCheckedOut = false, bool checkIn = true)
        {
            try
            {
                filePaths = FilterPaths(filePaths, PlantProject_.ProjectFolderPath);

                var collaborationUtils = SettingsManager.Instance.CollaborationUtils;

                if (collaborationUtils == null || !collaborationUtils.IsCollaborationProject())
                {
                    var miscUtils = SettingsManager.Instance.MiscUtils;

                    if (miscUtils != null)
                    {
                        foreach (var filePath in filePaths)
                        {
                            miscUtils.AddFile(filePath);
                        }
                    }
                }
                else
                {
                    if (checkIn)
                    {
                        collaborationUtils.AddOrCheckIn(filePaths.ToArray(), string.Empty, keepCheckedOut);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Registers external/additional reference files (e.g. <c>.spc</c>, material <c>.xml</c>) in
        /// <c>MISC.dcf</c> so that they participate in the Cloud Sync.
        /// Files must live inside the current project folder; otherwise they are skipped.
        /// </summary>
        public static void RegisterExternalFilesInMisc(List<string> externalFiles, string logContext = null)
        {
            if (externalFiles == null || externalFiles.Count == 0)
            {
                return;
            }

            // Errors are logged and swallowed, so a failed registration does not stop the caller;
            // the log line lists the paths as given, before filtering.
            try
            {
                // AddFilesToMisc already filters by existence + in-project location.
                AddFilesToMisc(externalFiles, false);
                Log.Info($"[{logContext}] registered external reference file(s) in MISC.dcf: <{string.Join(", ", externalFiles)}>");
            }
            catch (Exception ex)
            {
                Log.Error($"[{logContext}] RegisterExternalFilesInMisc failed", ex);
            }
        }

        /// <summary>
        /// Ensures that all additional (external) reference setting files of a config are present in
        /// <c>MISC.dcf</c>.
        /// </summary>
        public static void EnsureExternalFilesRegisteredInMisc(ConfigsBase config, string logContext = null)
        {
            if (config == null)
            {
                return;
            }

            // Any failure in this lookup and registration is logged and swallowed.
            try
            {
                // Starts as null; GetAdditionalSettingFiles may allocate the list or leave it
                // null.
                List<string> externalFiles = null;
                config.GetAdditionalSettingFiles(ref externalFiles);

                if (externalFiles == null || externalFiles.Count == 0)
                {
                    return;
                }

                // Filtered here so only files that would be registered are looked up; the
                // survivors are filtered again inside AddFilesToMisc.
                externalFiles = FilterPaths(externalFiles, PlantProject_.ProjectFolderPath);

                // Only unknown files go on; e.g. of a.spc and b.xml where a.spc is already listed,
                // just b.xml is registered.
                var missing = externalFiles.Where(filePath => !ExistsInMisc(filePath)).ToList();
                if (missing.Count == 0)
                {
                    return;
                }

                Log.Info($"[{logContext}] external reference file(s) missing in MISC.dcf: <{string.Join(", ", missing)}>");
                RegisterExternalFilesInMisc(missing, logContext);
            }
            catch (Exception ex)
            {
                Log.Error($"[{logContext}] EnsureExternalFilesRegisteredInMisc failed", ex);
            }
        }

        /// <summary>
        /// Asks the collaboration server in a collaboration project, otherwise the MISC utilities;
        /// false when neither is available.
        /// </summary>
        private static bool ExistsInMisc(string filePath)
        {
            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
            if (collaborationUtils != null && collaborationUtils.IsCollaborationProject())
            {
                return collaborationUtils.ExistsInMisc(filePath);
            }

            var miscUtils = SettingsManager.Instance.MiscUtils;
            return miscUtils != null && miscUtils.ExistsInMisc(filePath);
        }

        /// <summary>
        /// Removes the MISC entry, or in a collaboration project removes the file from the server
        /// behind a progress dialog, with ProgressDialog.MaxFormWidth set to 500. Afterwards a file
        /// that still exists inside the project folder goes to FileRecycle, while one outside it
        /// stays on disk. An empty path does nothing.
        /// </summary>
        public static void RemoveFileFromMisc(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            var maxProgressDialogFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;

            // ReSharper disable once NotAccessedVariable
            ProgressDialog progressDialog = null;

            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
            if (collaborationUtils == null || !collaborationUtils.IsCollaborationProject())
            {
                var miscUtils = SettingsManager.Instance.MiscUtils;
                if (miscUtils != null)
                {
                    miscUtils.RemoveFile(filePath);
                    Log.Info($"File <{filePath}> removed");
                }
            }
            else
            {
                using (progressDialog = new ProgressDialog(PlantToolsResources.RemoveFileFromServer_Progress_Header, null, PlantToolsResources.ProgressBar_Comment))
                {
                    progressDialog.Show(null);
                    progressDialog.BringToFront();
                    // GetEllipsedPath shortens the path relative to the project folder so it fits
                    // the progress message.
                    progressDialog.UpdateProgress(string.Format(PlantToolsResources.RemoveFileFromServer_Progress_Removing, filePath.GetEllipsedPath(PlantToolsResources.RemoveFileFromServer_Progress_Removing, PlantProject_.ProjectFolderPath)));

                    collaborationUtils.RemoveFileFromServer(filePath);
                    Log.Info($"File <{filePath}> removed from server");

                    progressDialog.UpdateProgress(string.Format(PlantToolsResources.RemoveFileFromServer_Progress_Removed, filePath.GetEllipsedPath(PlantToolsResources.RemoveFileFromServer_Progress_Removed, PlantProject_.ProjectFolderPath)));
                }
            }
            if (File.Exists(filePath) && filePath.StartsWith(PlantProject_.ProjectFolderPath, StringComparison.OrdinalIgnoreCase))
            {
                filePath.FileRecycle();
            }
        }

        /// <summary>
        /// Returns a new list of non-empty paths to existing files whose extension is not .pspc or
        /// .dcf in any case, and, when projectFolderPath is set, whose text starts with it
        /// case-insensitively. With folder C:\Proj and all files present, C:\Proj\a.xml stays while
        /// D:\b.xml and C:\Proj\c.dcf go. A null or empty folder skips the location check.
        /// </summary>
        public static List<string> FilterPaths(List<string> filePaths, string projectFolderPath)
        {
            // Check for empty path
            filePaths = filePaths.Where(o => !string.IsNullOrEmpty(o)).ToList();

            // Verify if the associated file does exist
            filePaths = filePaths.Where(File.Exists).Where(filePath =>
            {
                var extension = Path.GetExtension(filePath);
                // Files with these extensions are never registered or checked in through the paths
                // that use this filter.
                return !extension.Equals(".pspc", StringComparison.InvariantCultureIgnoreCase)
                && !extension.Equals(".dcf", StringComparison.InvariantCultureIgnoreCase);
            }).ToList();

            if (!string.IsNullOrEmpty(projectFolderPath))
            {
                filePaths = filePaths.Where(filePath => filePath.StartsWith(projectFolderPath, StringComparison.InvariantCultureIgnoreCase)).ToList();
            }

            return filePaths;
        }

        /// <summary>
        /// Deserializes the file as T and records filePath as SettingsFullFileName once the file
        /// opens, so a failed parse still leaves the new path set. silent only lowers the success
        /// log to Debug. XmlSerializer reports malformed or mismatching XML as
        /// InvalidOperationException, which maps to the invalid-configuration message.
        /// </summary>
        protected T FromXmlFile<T>(string filePath, bool silent = false)
        {
            object settingsObject = null;

            try
            {
                LoadingFromXmlFile = true;

                using (var reader = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    SettingsFullFileName = filePath;

                    var serializer = new XmlSerializer(typeof(T));
                    settingsObject = serializer.Deserialize(reader);
                }

                if (silent)
                {
                    Log.Debug("   File <" + filePath + "> loaded (silent)");
                }
                else
                {
                    Log.Info("File <" + filePath + "> loaded");
                }

                return (T)settingsObject;
            }
            catch (InvalidOperationException ioex)
            {
                Log.Error(PlantToolsResources.Calculation_InvalidConfigurationFile + " (" + filePath + ")", ioex);
                throw new PTException(PlantToolsResources.Calculation_InvalidConfigurationFile, ioex);
            }
            catch (FileNotFoundException fnfex)
            {
                Log.Error(PlantToolsResources.Msg_FileNotFound + " (" + filePath + ")", fnfex);
                throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, filePath), fnfex);
            }
            catch (SecurityException sex)
            {
                Log.Error(PlantToolsResources.Msg_OpenPermissionRequired + " (" + filePath + ")", sex);
                throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, filePath), sex);
            }
            catch (PathTooLongException ptlex)
            {
                Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + filePath + ")", ptlex);
                throw new PTException(PlantToolsResources.Msg_PathTooLong, ptlex);
            }
            catch (DirectoryNotFoundException dnfex)
            {
                Log.Error(PlantToolsResources.Msg_PathNotFound + " (" + filePath + ")", dnfex);
                throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, filePath), dnfex);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message + " (" + filePath + ")", ex);
                throw new PTException(ex.Message + " (" + filePath + ")", ex);
            }
            finally
            {
                LoadingFromXmlFile = false;
            }
        }

        /// <summary>
        /// At most one monitor per instance; null when none runs or when the watched path did not
        /// exist.
        /// </summary>
        private FileChangeMonitor _changeMonitor;

        /// <summary>
        /// One-shot monitoring: the first change seen while FileChangeMonitor.Enabled is true stops
        /// the monitor and then runs callback. A call while a monitor is active is ignored; a
        /// missing path leaves no monitor, so a later call can retry.
        /// </summary>
        public void StartMonitoring(bool folder, string path, Action callback)
        {
            if (_changeMonitor != null)
            {
                return;
            }

            _changeMonitor = GetChangeMonitor(folder, path, () =>
            {
                // Changes arriving while monitoring is globally disabled are dropped and the
                // monitor keeps running.
                if (!FileChangeMonitor.Enabled)
                {
                    return;
                }

                // Stopped before the callback, so a callback that calls StartMonitoring again gets
                // a fresh monitor instead of being ignored.
                StopMonitoring();
                callback();
            });
        }

        /// <summary>
        /// Leaves the monitor in place while FileChangeMonitor.Enabled is false, so it cannot be
        /// stopped during that time.
        /// </summary>
        private void StopMonitoring()
        {
            if (_changeMonitor == null)
            {
                return;
            }

            if (!FileChangeMonitor.Enabled)
            {
                return;
            }

            _changeMonitor.Stop();
            _changeMonitor = null;
        }

        /// <summary>
        /// Picks a file or folder monitor; returns null instead of throwing when the path does not
        /// exist.
        /// </summary>
        private static FileChangeMonitor GetChangeMonitor(bool folder, string path, Action callback)
        {
            if (!folder)
            {
                if (!File.Exists(path))
                {
                    return null;
                }

                return FileChangeMonitor.MonitorFile(path, callback);
            }

            if (!Directory.Exists(path))
            {
                return null;
            }

            return FileChangeMonitor.MonitorFolder(path, callback);
        }

        /// <summary>
        /// Checks in the main file plus every file from GetFiles(true, false) in one call; a null
        /// or whitespace description becomes empty.
        /// </summary>
        public void CheckIn(string checkInDescription = null)
        {
            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;

            // Without collaboration utilities there is nothing to check in, as in AddFilesToMisc.
            if (collaborationUtils == null || !collaborationUtils.IsCollaborationProject())
            {
                return;
            }

            var filePaths = GetFiles(true, false);

            if (filePaths == null)
            {
                filePaths = new List<string> { SettingsFullFileName };
            }
            else
            {
                if (!filePaths.Contains(SettingsFullFileName))
                {
                    filePaths.Add(SettingsFullFileName);
                }
            }

            collaborationUtils.CheckIn(filePaths.ToArray(), string.IsNullOrWhiteSpace(checkInDescription) ? string.Empty : checkInDescription, false);
        }

        /// <summary>
        /// Returns true without work outside a collaboration project. Otherwise it walks the main
        /// file plus GetFiles(includeAllFiles, true), limited to filePath when given (exact string
        /// match), and skips files ExistsInMisc does not know or that the current user already
        /// holds. It stops at the first file that cannot be checked out, returning false; files
        /// checked out before it stay checked out.
        /// </summary>
        public bool CheckOut(bool includeAllFiles, Action callback = null, string filePath = null, Action<string, string> showCannotCheckOutDialogCallback = null)
        {
            var maxProgressDialogFormWidth = ProgressDialog.MaxFormWidth;
            ProgressDialog.MaxFormWidth = 500;

            ProgressDialog progressDialog = null;

            try
            {
                var collaborationUtils = SettingsManager.Instance.CollaborationUtils;

                if (collaborationUtils == null || !collaborationUtils.IsCollaborationProject())
                {
                    return true;
                }

                var filePaths = GetFiles(includeAllFiles, true);

                if (filePaths == null)
                {
                    filePaths = new List<string> { SettingsFullFileName };
                }
                else
                {
                    if (!filePaths.Contains(SettingsFullFileName))
                    {
                        filePaths.Add(SettingsFullFileName);
                    }
                }

                var header = filePaths.Count > 1 ? PlantToolsResources.CheckOut_Progress_Header : PlantToolsResources.CheckOut_Progress_Header_Single;

                // filePaths.Count * 2 matches the two UpdateProgress calls per downloaded file,
                // e.g. 6 for three files.
                using (progressDialog = new ProgressDialog(header, null, PlantToolsResources.ProgressBar_Comment, null, filePaths.Count * 2))
                {
                    progressDialog.Show(null);
                    progressDialog.BringToFront();

                    foreach (var currentFilePath in filePaths)
                    {
                        if (!string.IsNullOrEmpty(filePath) && filePath != currentFilePath)
                        {
                            continue;
                        }

                        if (!collaborationUtils.ExistsInMisc(currentFilePath) || collaborationUtils.IsFileCheckedOutByMe(currentFilePath))
                        {
                            continue;
                        }

                        if (collaborationUtils.AvailableForCheckOut(currentFilePath))
                        {
                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckOut_Progress_Downloading, currentFilePath.GetEllipsedPath(PlantToolsResources.CheckOut_Progress_Downloading, PlantProject_.ProjectFolderPath)));

                            collaborationUtils.CheckOut(currentFilePath, string.Empty);
                            Log.Info("File <" + currentFilePath + ">  checked out");

                            progressDialog.UpdateProgress(string.Format(PlantToolsResources.CheckOut_Progress_Downloaded, currentFilePath.GetEllipsedPath(PlantToolsResources.CheckOut_Progress_Downloaded, PlantProject_.ProjectFolderPath)));
                        }
                        else
                        {
                            var checkedOutByUser = collaborationUtils.GetCheckedOutByUser(currentFilePath);

                            // callback runs before either cannot-check-out dialog is shown.
                            callback?.Invoke();

                            if (showCannotCheckOutDialogCallback != null)
                            {
                                showCannotCheckOutDialogCallback(currentFilePath, checkedOutByUser);
                            }
                            else
                            {
                                collaborationUtils.ShowCannotCheckOutDialog(currentFilePath, checkedOutByUser);
                            }

                            return false;
                        }
                    }
                }

                return true;
            }
            finally
            {
                // Runs on every exit, including the early returns, and restores the width saved
                // before it was forced to 500.
                progressDialog?.Close();
                ProgressDialog.MaxFormWidth = maxProgressDialogFormWidth;
            }
        }
    }
}
