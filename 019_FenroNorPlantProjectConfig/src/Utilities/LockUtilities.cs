using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraTreeList;
using log4net;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Each instance is bound to one settings GUID and one file, but the static fields below are
    /// shared: constructing an instance for a different project folder replaces the lock list that
    /// every other instance reads and writes.
    /// </summary>
    public class LockUtilities
    {
        /// <summary>
        /// Fallback GUID for SetLock, ReleaseLock and HasLock when they get no argument; it is
        /// assigned only on the constructor paths that also set _fileToLock.
        /// </summary>
        private readonly Guid _settingsId = Guid.Empty;
        /// <summary>
        /// Absolute path as passed to the constructor; LocalLockFileName derives the ".lock" path
        /// from it.
        /// </summary>
        private readonly string _fileToLock;
        
        // fileToLockRelativePath = _fileToLock (e.g.: <project folder>\18_PnId\My.pnid (Standard))
        // or fileToLockRelativePath = _fileToLock.MakeRelativePath(projectFolderPath) (e.g.: 18_PnId\My.pnid (Standard))
        private readonly string _fileToLockRelativePath;
        /// <summary>
        /// Filled lazily by LocalLockFileName and reused afterwards.
        /// </summary>
        private string _localLockFileName;
        /// <summary>
        /// Fixed by the constructor: true stores the lock in the per-file ".lock" XML, false in the
        /// shared list file of the project.
        /// </summary>
        private readonly bool _isLocalLock;
        /// <summary>
        /// Combined with the project folder and AcLocksFolder by CollaborationLockFileName.
        /// </summary>
        private const string AcLocksFile = "PlantToolsSetup.xml"; // previous name PnIDLock.xml;
        public const string AcLocksFolder = "ACPlantTools"; // new folder
        /// <summary>
        /// Static so that all instances working on the same project see one in-memory list; HasLock
        /// reloads it from disk before each lookup.
        /// </summary>
        private static CollaborationLocks _collaborationLockInfos = null;
        /// <summary>
        /// Project folder recorded by the last constructor call that found a plant project;
        /// compared case-sensitively to detect a project change.
        /// </summary>
        private static string _projectFolderPath = null;
        /// <summary>
        /// Cached full path of the shared lock file; cleared on project change so the getter
        /// rebuilds it for the new folder.
        /// </summary>
        private static string _collaborationLockFileName = null;
        
        /// <summary>
        /// Resolved through LogHelper on every access, not cached.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }
        
        /// <summary>
        /// GUIDs this process has locked: SetLock appends, ReleaseLock removes one occurrence, so a
        /// GUID locked twice needs two releases before it is gone.
        /// </summary>
        private static List<Guid> _ownLocks = new();
        /// <summary>
        /// Forwards to the list held by AllModuleSettings; GUIDs in it are skipped by the fallback
        /// search in HasLock.
        /// </summary>
        public static List<Guid> NonModalLocks => AllModuleSettings.NonModalLocks;
        
        #region constructor
        /// <summary>
        /// The mode follows from the path: a file under the machine-wide application data folder is
        /// local (unless it is PlantExpressTools.xml), a file under the current project folder is
        /// shared, and any other file in an open project is local. For example, with project folder
        /// "P:\Proj", "P:\Proj\a.xml" is shared and "D:\x\a.xml" is local with its full path as
        /// relative path.
        /// </summary>
        public LockUtilities(Guid settingId, string fileToLock, bool isNonModalLock = false)
        {
            try
            {
                var commonApplicationData =
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                
                // Case-insensitive prefix test; the stored relative path is then the full path.
                if (fileToLock.StartsWith(commonApplicationData, StringComparison.CurrentCultureIgnoreCase))
                {
                    _settingsId = settingId;
                    _fileToLock = fileToLock;
                    _fileToLockRelativePath = _fileToLock;
                    _isLocalLock = true;

                    // This file is kept in the shared list, which uses the project folder the
                    // static state last recorded.
                    if (fileToLock.EndsWith(@"PlantExpressTools.xml"))
                    {
                        _isLocalLock = false;
                    }
                }
                else
                {
                    // Without an open plant project, only the non-modal registration below runs.
                    var plantProject = ProjectUtils.GetCurrentPlantProject();
                    if (plantProject != null)
                    {
                        var projectFolderPath = plantProject.ProjectFolderPath;
                        
                        // neues Projekt (Zugriff auf Shared-Drive)
                        if (CollaborationLockInfos == null || !projectFolderPath.Equals(_projectFolderPath))
                        {
                            // Replacing the list drops the in-memory locks of the previous
                            // project, and clearing the cached name makes
                            // CollaborationLockFileName point into the new folder.
                            CollaborationLockInfos = new CollaborationLocks();
                            _projectFolderPath = projectFolderPath;
                            _collaborationLockFileName = null;
                        }

                        _settingsId = settingId;
                        _fileToLock = fileToLock;
                        // Case-sensitive prefix test; a file outside the project folder cannot be
                        // expressed relative to it, so it falls back to a local lock.
                        if (_fileToLock.StartsWith(_projectFolderPath))
                        {
                            _fileToLockRelativePath = _fileToLock.MakeRelativePath(_projectFolderPath);
                        }
                        else
                        {
                            _fileToLockRelativePath = _fileToLock;
                            _isLocalLock = true;
                        }
                    }
                }

                // Runs on every path, including when no project is open.
                UpdateNonModalGuids(settingId, isNonModalLock);
            }
            catch (Exception ex)
            {
                // Most members follow this pattern: log the message together with the exception
                // and rethrow it unchanged, so callers still see the failure.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Only ever adds; the Contains check keeps a GUID from being listed twice, and nothing
        /// here removes it again.
        /// </summary>
        private void UpdateNonModalGuids(Guid settingId, bool isNonModalLock = false)
        {
            try
            {
                if (isNonModalLock && !NonModalLocks.Contains(settingId))
                {
                    NonModalLocks.Add(settingId);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// True when the GUID is in the shared NonModalLocks list.
        /// </summary>
        private bool IsNonModalLock(Guid settingId)
        {
            return NonModalLocks.Contains(settingId);
        }
        #endregion

        #region lock functions
        /// <summary>
        /// A GUID argument overrides the instance GUID. The lock records user, machine and UTC
        /// time. For a local lock the ".lock" file is overwritten with this single entry; for a
        /// shared lock the entry is added to the in-memory list, the whole list is rewritten, and
        /// then the file is marked read-only.
        /// </summary>
        public void SetLock(Guid? settingId = null)
        {
            try
            {
                var settingsGuid = settingId ?? _settingsId;
                
                // https://stackoverflow.com/questions/44654019/file-opened-across-different-processes-throws-io-ioexception
                GC.Collect();    
                // Forcing a collection and waiting for finalizers lets unreferenced streams that
                // still hold the lock file release it before the file is opened again.
                GC.WaitForPendingFinalizers();

                // use UTM Time, e.g.: use UTM in GMT-1 to calculate local time
                SettingsLock = new LockInfo(settingsGuid)
                {
                    LockedFile = _fileToLockRelativePath,
                    LockedByUser = Environment.UserName,
                    LockedByMaschine = Environment.MachineName,
                    LockeSince = DateTime.Now.ToUniversalTime()
                };
                
                // Recorded before writing, so the GUID stays in _ownLocks even if the write
                // throws.
                _ownLocks.Add(settingsGuid);
                if (_isLocalLock)
                {
                    WriteLocalLockInfos();
                }
                else
                {
                    CollaborationLockInfos.Add(SettingsLock);
                    // Must come before SetFileReadonly, because a StreamWriter cannot open a
                    // read-only file.
                    WriteCollaborationLockInfos();

                    var collaborationLockFileName = CollaborationLockFileName;
                    if (!_isLocalLock && !string.IsNullOrEmpty(collaborationLockFileName) && File.Exists(collaborationLockFileName))
                    {
                        // Outside collaboration projects, the read-only flag is what
                        // IsLockedByCheckOut reads as taken.
                        SetFileReadonly(collaborationLockFileName);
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
        /// Reverses SetLock. The read-only flag is cleared first so that the shared file can be
        /// rewritten. A local lock is released by deleting its ".lock" file, and a shared lock by
        /// removing its GUID from the list and rewriting the list. SettingsLock is cleared at the
        /// end.
        /// </summary>
        public void ReleaseLock(Guid? settingId = null)
        {
            try
            {
                var collaborationLockFileName = CollaborationLockFileName;
                if (!_isLocalLock && !string.IsNullOrEmpty(collaborationLockFileName) && File.Exists(collaborationLockFileName))
                {
                    RemoveFileReadonly(collaborationLockFileName);
                }
                
                var settingsGuid = settingId ?? _settingsId;

                // Removes only the first occurrence, matching one earlier SetLock.
                _ownLocks.Remove(settingsGuid);

                // https://stackoverflow.com/questions/44654019/file-opened-across-different-processes-throws-io-ioexception
                GC.Collect();    
                GC.WaitForPendingFinalizers();
                
                if (_isLocalLock)
                {
                    var localLockFileName = LocalLockFileName;
                    if (!string.IsNullOrEmpty(localLockFileName) && File.Exists(localLockFileName))
                    {
                        File.Delete(localLockFileName);
                    }
                }
                else
                {
                    CollaborationLockInfos.Remove(settingsGuid);
                    // The file is left writable here; it becomes read-only again only with the
                    // next SetLock.
                    WriteCollaborationLockInfos();
                }
                
                SettingsLock = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Local locks always give false. For shared locks, the read-only attribute of the shared
        /// file is the signal, set by SetLock outside collaboration projects and, per
        /// SetFileReadonly's comment, by check-in inside them.
        /// </summary>
        public bool IsLockedByCheckOut()
        {
            bool isLockedByCheckOut = false;
            
            try
            {
                var collaborationLockFileName = CollaborationLockFileName;
                if (!_isLocalLock && !string.IsNullOrEmpty(collaborationLockFileName) && File.Exists(collaborationLockFileName))
                {
                    isLockedByCheckOut = (File.GetAttributes(collaborationLockFileName) & FileAttributes.ReadOnly) != 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }

            return isLockedByCheckOut;
        }

        #region private lock functions
        /// <summary>
        /// Returns true when another user has the shared lock file checked out through the
        /// collaboration utilities. In that case the dialog is shown, and cancel becomes true
        /// unless the user answers OK. For example, user "A" since "10:00" and Cancel gives true
        /// with cancel true. Both user and time must be non-empty for this. Otherwise it returns
        /// false, taking the lock first when the shared file is not read-only.
        /// </summary>
        public bool CheckLocked(out bool cancel, string additinalInfo = null, int specialId = -1, bool enableCancel = true)
        {
            cancel = false;

            try
            {
                string lockedByUser = "";
                string lockedSince = "";
                var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
                if (collaborationUtils != null)
                {
                    var collaborationFile = CollaborationLockFileName;
                    // Skipped entirely when the file is checked out by this user, so both strings
                    // stay empty.
                    if (!string.IsNullOrEmpty(collaborationFile) && !collaborationUtils.IsFileCheckedOutByMe(collaborationFile))
                    {
                        lockedByUser = collaborationUtils.GetCheckedOutByUser(collaborationFile);
                        lockedSince = collaborationUtils.GetCheckedOutTime(collaborationFile);
                    }
                }

                if (!string.IsNullOrEmpty(lockedByUser) && !string.IsNullOrEmpty(lockedSince))
                {
                    DialogResult result = ShowSettingsIsLockedDialog(lockedByUser, lockedSince, additinalInfo, specialId, enableCancel);
                    if (result != DialogResult.OK)
                    {
                        cancel = true;
                    }

                    return true;
                }

                // A read-only shared file means the lock is already held, so no automatic lock is
                // attempted and false is still returned.
                if (!IsLockedByCheckOut())
                {
                    EnsureLockExists();
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Reloads from disk before answering. Local mode reads the ".lock" file. Shared mode looks
        /// the GUID up in the reloaded list and, unless the GUID is non-modal, falls back to the
        /// first lock whose GUID is modal. For example, with list [N non-modal, M modal], asking
        /// for an absent modal G returns M, while asking for an absent non-modal GUID returns null.
        /// </summary>
        public LockInfo HasLock(Guid? settingId = null)
        {
            try
            {
                var settingsGuid = settingId ?? _settingsId;

                // https://stackoverflow.com/questions/44654019/file-opened-across-different-processes-throws-io-ioexception
                GC.Collect();
                GC.WaitForPendingFinalizers();

                if (_isLocalLock)
                {
                    // With baseInit false, an in-memory lock is kept as long as its ".lock" file
                    // still exists.
                    LoadLocalLockInfo();
                }
                else
                {
                    LoadCollaborationLockInfos();
                    // When the file is missing, ReadCollaborationLockInfos yields null and the
                    // getter substitutes an empty list, so this lookup runs against an empty list.
                    SettingsLock = CollaborationLockInfos[settingsGuid];

                    if (SettingsLock == null && !IsNonModalLock(settingsGuid))
                    {
                        SettingsLock = GetFirstModalSettingsLock();
                    }
                }

                return SettingsLock;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Walks the list in stored order and keeps the first lock whose GUID is not registered as
        /// non-modal. If none qualifies, SettingsLock is returned unchanged, which is null when
        /// called from HasLock.
        /// </summary>
        private LockInfo GetFirstModalSettingsLock()
        {
            try
            {
                foreach (var collaborationLockInfosLockInfo in CollaborationLockInfos.LockInfos)
                {

                    if (!IsNonModalLock(collaborationLockInfosLockInfo.SettingsId))
                    {
                        SettingsLock = collaborationLockInfosLockInfo;
                        break;
                    }
                }

                return SettingsLock;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region local functions
        public string FileToLock
        {
            get { return _fileToLock; }
        }

        /// <summary>
        /// Holds the lock last set, loaded or found; ReleaseLock resets it to null.
        /// </summary>
        public LockInfo SettingsLock { get; set; }

        /// <summary>
        /// Appends ".lock" to the full file path, e.g. "C:\ProgramData\X\a.xml" becomes
        /// "C:\ProgramData\X\a.xml.lock". Returns null while FileToLock is empty and tries again on
        /// the next access.
        /// </summary>
        public string LocalLockFileName
        {
            get
            {
                try
                {
                    if (String.IsNullOrWhiteSpace(_localLockFileName))
                    {
                        if (!string.IsNullOrEmpty(FileToLock))
                        {
                            _localLockFileName = FileToLock + ".lock";
                        }
                    }

                    return _localLockFileName;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates the directory only when the lock file is missing; the StreamWriter then replaces
        /// any previous content with the current SettingsLock.
        /// </summary>
        private void WriteLocalLockInfos()
        {
            try
            {
                if (!File.Exists(LocalLockFileName))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LocalLockFileName));
                }

                using TextWriter tw = new StreamWriter(LocalLockFileName);
                var serializer = new XmlSerializer(typeof (LockInfo));
                serializer.Serialize(tw, SettingsLock);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        /// <summary>
        /// With baseInit true, the in-memory lock is ignored and the file is read. Otherwise an
        /// existing in-memory lock is kept without re-reading the file, and is dropped only when
        /// its file has disappeared.
        /// </summary>
        private void LoadLocalLockInfo(bool baseInit = false)
        {
            try
            {
                // Casting 
                // https://stackoverflow.com/questions/29738710/casting-derived-class-to-base-class-xml-serialization/29738911
                LockInfo settingsLock = null;

                if (!baseInit)
                {
                    settingsLock = SettingsLock;
                }
                
                if (settingsLock == null)
                {
                    if (!string.IsNullOrEmpty(LocalLockFileName) && File.Exists(LocalLockFileName))
                    {
                        using (var sr = new StreamReader(LocalLockFileName))
                        {
                            var serializer = new XmlSerializer(typeof (LockInfo));
                            settingsLock = (LockInfo)serializer.Deserialize(sr);
                        }
                    }
                }
                else if (string.IsNullOrEmpty(LocalLockFileName) || !File.Exists(LocalLockFileName))
                { 
                    // removed
                    settingsLock = null;
                }

                SettingsLock = settingsLock;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region collaboration functions
        /// <summary>
        /// Returns quietly when there are no utilities, no shared file name, or no copy of the file
        /// on the server. Otherwise the file is downloaded first, so its checked-out state is
        /// current, and then checked out unless it already is or is not available.
        /// </summary>
        public void LoadAndCheckOut(ICollaborationUtils collaborationUtils)
        {
            try
            {
                // Wenn wir in ein VC-Projekt gehen, dann ist das noch nicht eingecheckt, also holen wir das hier.
                
                if (collaborationUtils == null)
                {
                    return;
                }
                
                var collaborationLockFileName = CollaborationLockFileName;
                if (string.IsNullOrEmpty(collaborationLockFileName) ||
                    !collaborationUtils.FileExistsOnServer(collaborationLockFileName))
                {
                    return;
                }

                collaborationUtils.Download(collaborationLockFileName, true);
                if (collaborationUtils.IsFileCheckedOutByMe(collaborationLockFileName))
                {
                    // Datei ist schon auf 'ausgecheckt'
                    return;
                }

                if (collaborationUtils.AvailableForCheckOut(collaborationLockFileName))
                {
                    collaborationUtils.CheckOut(collaborationLockFileName, "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Does nothing outside collaboration projects or without a shared file name; the project
        /// file is created before it is added to the server.
        /// </summary>
        public void AddToServer(ICollaborationUtils collaborationUtils)
        {
            try
            {
                var collaborationLockFileName = CollaborationLockFileName;
                if (string.IsNullOrEmpty(collaborationLockFileName))
                {
                    return;
                }

                if (collaborationUtils == null || !collaborationUtils.IsCollaborationProject())
                {
                    return;
                }

                collaborationUtils.CreateProjectFile(collaborationLockFileName);
                collaborationUtils.AddFileToServer(collaborationLockFileName, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #region check-In/-Out

        /// <summary>
        /// Checks the shared lock file back in only in a collaboration project, only when it exists
        /// in the place ExistsInMisc tests and locally, and only when this user has it checked out.
        /// </summary>
        public void CheckIn(ICollaborationUtils collaborationUtils)
        {
            try
            {
                // CheckIn der Einstellungsdatei erfolgt beim UnLock.
                if (collaborationUtils == null)
                {
                    return;
                }

                if (!collaborationUtils.IsCollaborationProject())
                {
                    return;
                }

                var collaborationFile = CollaborationLockFileName;
                if (string.IsNullOrEmpty(collaborationFile) || !collaborationUtils.ExistsInMisc(collaborationFile))
                {
                    return;
                }

                // Wenn die Datei im "Readonly-Modus" ist,
                // d.h. wenn sie gar nicht ausgecheckt wurde
                // oder ausgecheckt und wieder eingecheckt ist,
                // dann bleibt es bei dem Auschecken
                if (!_isLocalLock && File.Exists(collaborationFile) && (File.GetAttributes(collaborationFile) & FileAttributes.ReadOnly) != 0)
                {
                    return;
                }

                if (File.Exists(collaborationFile) && collaborationUtils.IsFileCheckedOutByMe(collaborationFile))
                {
                    collaborationUtils.CheckIn(collaborationFile, "", false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion


        #region lock functions - collaboration access
        /// <summary>
        /// The getter never returns null: assigning null, as LoadCollaborationLockInfos does when
        /// the file is missing, yields a fresh empty list on the next read.
        /// </summary>
        public static CollaborationLocks CollaborationLockInfos
        {
            get
            {
                if (_collaborationLockInfos == null)
                {
                    _collaborationLockInfos = new CollaborationLocks();
                }
                
                return _collaborationLockInfos;
            }
            set { _collaborationLockInfos = value; }
        }
        /// <summary>
        /// Instance property backed by static fields. For project folder "P:\Proj" it yields
        /// "P:\Proj\ACPlantTools\PlantToolsSetup.xml"; it is null until a constructor has recorded
        /// a project folder.
        /// </summary>
        public string CollaborationLockFileName 
        {
            get
            {
                if (string.IsNullOrEmpty(_collaborationLockFileName))
                {
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(_projectFolderPath))
                        {
                            _collaborationLockFileName = Path.Combine(_projectFolderPath, AcLocksFolder, AcLocksFile);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message, ex);
                        throw;
                    }
                }

                return _collaborationLockFileName;
            }
        }

        /// <summary>
        /// No-op in collaboration projects. Otherwise it sets the flag only when it is missing and
        /// keeps all other attributes through the bitwise OR. File.GetAttributes throws for a
        /// missing file, so callers check File.Exists first.
        /// </summary>
        public static void SetFileReadonly(string filePath)
        {
            try
            {
                var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
                if (collaborationUtils != null && collaborationUtils.IsCollaborationProject())
                {
                    // in collaboration project this operation is not necessary, because the files marked as readonly after a checking
                    return;
                }

                var attributes = File.GetAttributes(filePath);
                if ((attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    File.SetAttributes(filePath, attributes | FileAttributes.ReadOnly);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Mirror of SetFileReadonly: it masks out only the read-only bit and leaves the other
        /// attributes as they were.
        /// </summary>
        public static void RemoveFileReadonly(string filePath)
        {
            try
            {
                var collaborationUtils = SettingsManager.Instance.CollaborationUtils;
                if (collaborationUtils != null && collaborationUtils.IsCollaborationProject())
                {
                    // in collaboration project this operation is not necessary, because the files marked as readonly after a checking
                    return;
                }

                var attributes = File.GetAttributes(filePath);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns silently without a file name. Each call serializes the whole in-memory list over
        /// the file, so the file afterwards holds exactly what this process had loaded plus its own
        /// changes.
        /// </summary>
        private void WriteCollaborationLockInfos()
        {
            try
            {
                var acLockFileName = CollaborationLockFileName;
                if (string.IsNullOrEmpty(acLockFileName))
                {
                    return;
                }

                if (!File.Exists(acLockFileName))
                {
                    var dirName = Path.GetDirectoryName(acLockFileName);
                    if (!string.IsNullOrWhiteSpace(dirName))
                    {
                        Directory.CreateDirectory(dirName);
                    }
                }

                using TextWriter tw = new StreamWriter(acLockFileName);
                var serializer = new XmlSerializer(typeof (CollaborationLocks));
                serializer.Serialize(tw, CollaborationLockInfos);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces the shared in-memory list with the file contents, or with null when the file is
        /// missing, which the getter turns into an empty list.
        /// </summary>
        private void LoadCollaborationLockInfos()
        {
            try
            {
                CollaborationLockInfos = ReadCollaborationLockInfos();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null when there is no file name or no file, and otherwise the deserialized list.
        /// </summary>
        private CollaborationLocks ReadCollaborationLockInfos()
        {
            CollaborationLocks collaborationLockInfos = null;

            try
            {
                var collaborationFileName = CollaborationLockFileName;
                if (!string.IsNullOrEmpty(collaborationFileName) && File.Exists(collaborationFileName))
                {
                    using var sr = new StreamReader(collaborationFileName);
                    var serializer = new XmlSerializer(typeof (CollaborationLocks));
                    collaborationLockInfos = (CollaborationLocks) serializer.Deserialize(sr);
                }

                return collaborationLockInfos;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// HasLock falls back to another modal lock, so a lock is taken automatically only when
        /// neither this GUID nor any modal lock is recorded.
        /// </summary>
        private void EnsureLockExists()
        {
            // if settings are not locked and are not yet edited -> automatic lock that file
            if (HasLock() == null)
            {
                SetLock();
            }
        }

        /// <summary>
        /// Fills the resource template with user and time and appends the additional info on a new
        /// line. Without additional info, the text is that line followed by a trailing line break.
        /// A specialId of -1 or lower is replaced by a fixed default. With cancel enabled, the OK
        /// button is relabelled and an OK/Cancel dialog is shown; otherwise a plain message box is
        /// shown and its result is returned.
        /// </summary>
        private static DialogResult ShowSettingsIsLockedDialog(string lockedByUser, string lockedSince, string additinalInfo = null, int specialId = -1, bool enableCancel = true)
        {
            var title = PlantToolsResources.SettingsDialog_Locked_main;
            var line0 = string.Format(PlantToolsResources.SettingsDialog_Locked_line0, lockedByUser, lockedSince);
            var additionalInfo = string.IsNullOrWhiteSpace(additinalInfo) ? string.Empty : $"{Environment.NewLine}{additinalInfo}";
            var firstRow = string.Join(Environment.NewLine, new List<string>
                                                            {
                                                                line0,
                                                                additionalInfo
                                                            });

            // Joining a one-element list with "|" returns firstRow itself.
            var content = string.Join("|", new List<string>
                                           {
                                               firstRow
                                           });

            var specialType = specialId <= -1 ? 1202 : specialId;

            DialogResult result;
            if (enableCancel)
            {
                Dictionary<GenericDialogButtonKey, string> buttonTexts = null;
                GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK, PlantToolsResources.SettingsDialog_Locked_open, ref buttonTexts);
                result = GenericDialog.ShowOkCancelInfo(specialType, null, title, content, buttonTexts);
            }
            else
            {
                result = GenericDialog.ShowMessageBox(specialType, null, title, content);
            }

            return result;
        }
    
        /// <summary>
        /// The content template receives user, machine and lock time as placeholders 0, 1 and 2;
        /// joining the single row with "|" leaves it unchanged.
        /// </summary>
        public static void ShowLockedInfoDialog(int genericDialogBoxCounter, string title, string content, LockInfo lockData)
        {
            var firstRow = string.Format(content, lockData.LockedByUser, lockData.LockedByMaschine, lockData.LockedSinceAsString);
            var toolTip = string.Join("|", new List<string>()
                                           {
                                               firstRow
                                           });

            GenericDialog.ShowInfo(genericDialogBoxCounter, null, title, toolTip);
        }
        #endregion
    }
}
