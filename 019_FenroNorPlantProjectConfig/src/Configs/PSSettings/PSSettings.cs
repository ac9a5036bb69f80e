/*
 * Holds the sync settings (template list, project and sync-file paths, backup options and a
 * compare-tool command line), reads them from XML under the common application-data folder and
 * writes them back. Load tries a release-specific file first and falls back to PlantSync.xml.
 * FromXmlFile reads the file's version and converts a version-1 file through PSSettingsV1 and the
 * converting constructor. It then snapshots the result with MakeSaveCopy and makes it the shared
 * Instance. Change detection compares the live object with that snapshot field by field, and a
 * write happens only when they differ or the save is forced. Template paths under the ACC work
 * folder are stored with a %ACCWORKFOLDER% placeholder that ResolveTemplatePath can expand again.
 */
using Autodesk.ProcessPower.ProjectManagerUI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PSSettings
{
    /// <summary>
    /// [PlantSyncSettings]
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Settings")]
    public class PSSettings : BaseSettingsRaw
    {
        #region Constructor
        /// <summary>
        /// Field initializers have already set the defaults. The constructor points FileName at
        /// PlantSync.xml in the settings folder and stamps the format version, which is 2 whether
        /// or not readOnly is set, because both version fields hold the same value.
        /// </summary>
        public PSSettings()
        {
            FileName = CalcFileName;
            SettingsVersion = (readOnly ? _settingsReadOnlyVersion : _settingsVersion);

        }

        /// <summary>
        /// Converts a version-1 object. The chained constructor sets the defaults first, so any
        /// field that AssignFrom(PSSettingsV1) does not copy, such as CompareAppCommandLine, keeps
        /// its default value.
        /// </summary>
        public PSSettings(PSSettingsV1 src)
            : this()         
        {
            AssignFrom(src);
        }

        #endregion

        #region Static Members

        /// <summary>
        /// Path of the release-independent file; Load falls back to it and Save always writes to
        /// it.
        /// </summary>
        public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

        /// <summary>
        /// Creates a default object on first access without reading any file; FromXmlFile replaces
        /// it with what it loaded.
        /// </summary>
        public static PSSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PSSettings();
                }

                return _instance;
            }
            internal set { _instance = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Getter only: the collection is a readonly field initialized at construction, so it is
        /// never null and AssignFrom changes its contents in place rather than replacing it.
        /// </summary>
        public StringCollection Templates => _templates;

        public string ProjectTopDirectory
        {
            get { return _projectTopDirectory; }
            set { _projectTopDirectory = value; }
        }

        public string SyncFilesProjectRelativePath
        {
            get { return _syncFilesProjectRelativePath; }
            set { _syncFilesProjectRelativePath = value; }
        }

        public string SyncFilesCustomPath
        {
            get { return _syncFilesCustomPath; }
            set { _syncFilesCustomPath = value; }
        }

        public SyncFilesLocationType SyncFileLocationType
        {
            get { return _syncFileLocationType; }
            set { _syncFileLocationType = value; }
        }

        public string BackupPath
        {
            get { return _backupPath; }
            set { _backupPath = value; }
        }

        public bool CreateBackupZipFile
        {
            get { return _createBackupZipFile; }
            set { _createBackupZipFile = value; }
        }

        public string CompareAppCommandLine
        {
            get { return _compareAppCommandLine; }
            set { _compareAppCommandLine = value; }
        }

        #endregion

        #region ACC_WORKFOLDER Template Methods

        /// <summary>
        /// [ResolveTemplatePath]
        /// Resolves a template path by replacing the %ACCWORKFOLDER% placeholder with the actual ACC work folder path
        /// </summary>
        /// <param name="template">The template path that may contain %ACCWORKFOLDER% placeholder</param>
        /// <returns>The resolved path with %ACCWORKFOLDER% replaced by the actual work folder path</returns>
        /// <remarks>
        /// Uses Autodesk.ProcessPower.ProjectManagerUI.Commands.P360EnforceWorkingFolder to determine if enforcement is enabled,
        /// then retrieves the work folder path from Commands.P360WorkingFolder if enforced, otherwise uses ServerProjectMappingFile.DefaultLocalWorkspaceLocation
        /// </remarks>
        public static string ResolveTemplatePath(string template)
        {
            // template must not be null, because Contains is called on it directly. A path without
            // the placeholder is returned unchanged and the work folder is never looked up.
            if (!template.Contains(ACCWORKFOLDER))
            {
                return template;
            }

            string workFolderPath = GetAccWorkFolderPath();
            // Example: with the work folder C:\Work, %ACCWORKFOLDER%\Templates\a.dwg becomes
            // C:\Work\Templates\a.dwg; every occurrence of the placeholder is replaced.
            return template.Replace(ACCWORKFOLDER, workFolderPath);
        }

        /// <summary>
        /// [ConvertToTemplatePath]
        /// Converts an actual path back to a template path by replacing the work folder path with %ACCWORKFOLDER%
        /// Used when saving settings to preserve the template notation
        /// </summary>
        /// <param name="fullPath">The actual full path to convert</param>
        /// <returns>The path with %ACCWORKFOLDER% placeholder if it starts with the work folder path, otherwise returns the original path</returns>
        public static string ConvertToTemplatePath(string fullPath)
        {
            // Null or empty input comes back as is, and the work-folder lookup is skipped.
            if (string.IsNullOrEmpty(fullPath))
            {
                return fullPath;
            }

            string workFolderPath = GetAccWorkFolderPath();
            // Inverse of ResolveTemplatePath. The prefix match ignores case, so with the work
            // folder C:\Work the path c:\work\T\a.dwg becomes %ACCWORKFOLDER%\T\a.dwg and the rest
            // keeps its original text.
            if (fullPath.StartsWith(workFolderPath, StringComparison.OrdinalIgnoreCase))
            {
                return ACCWORKFOLDER + fullPath.Substring(workFolderPath.Length);
            }

            return fullPath;
        }

        /// <summary>
        /// [GetAccWorkFolderPath]
        /// Gets the ACC work folder path, respecting P360EnforceWorkingFolder setting
        /// </summary>
        /// <returns>The work folder path, either from P360WorkingFolder (if enforced) or from ServerProjectMappingFile.DefaultLocalWorkspaceLocation</returns>
        public static string GetAccWorkFolderPath()
        {
            // Reads the enforcement flag from the Process Power Commands on each call, so the
            // result follows the current setting rather than a cached one.
            bool isEnforced = Commands.P360EnforceWorkingFolder;
            if (!isEnforced)
            {
                return ServerProjectMappingFile.DefaultLocalWorkspaceLocation;
            }
            else
            {
                // Only the enforced folder is trimmed of surrounding whitespace; the default
                // workspace location is returned as given.
                return Commands.P360WorkingFolder.Trim();
            }
        }

        /// <summary>
        /// [StartsWithAccWorkFolderPath]
        /// Checks if a path starts with the ACC work folder path (case-insensitive)
        /// </summary>
        /// <param name="path">The path to check</param>
        /// <returns>True if the path starts with the work folder path, false otherwise</returns>
        public static bool StartsWithAccWorkFolderPath(string path)
        {
            // Null counts as not under the work folder instead of throwing.
            if (path == null)
            {
                return false;
            }
            string workFolderPath = GetAccWorkFolderPath();
            return path.StartsWith(workFolderPath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Public Methods

        public bool HasChanges()
        {
            // Uses this class's static Equals, so while no snapshot exists (before MakeSaveCopy
            // has run) the object counts as changed.
            bool retVal = !Equals(this, _saveCopy);

            return (retVal
                || AreTablesMissing());
        }

        /// <summary>
        /// Returns false as written, so HasChanges depends only on the snapshot comparison.
        /// </summary>
        public bool AreTablesMissing()
        {
            bool retVal = false;

            return retVal;
        }

        public bool HasErrors()
        {
            return false;
        }


        /// <summary>
        /// The snapshot that HasChanges and ToXmlFileInternal compare against; it is taken after
        /// loading and after each successful write.
        /// </summary>
        public void MakeSaveCopy()
        {
            _saveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool isValid = true;

            return isValid;
        }

        /// <summary>
        /// Builds a fresh default object and copies every compared field into it, so the copy does
        /// not share the Templates collection with this one.
        /// </summary>
        public PSSettings Clone(bool makeSaveCopy = false)
        {
            PSSettings copy = new PSSettings();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        public void AssignFrom(PSSettings src, bool makeSaveCopy = false)
        {
            try
            {                
                // Clears and refills the existing collection so the readonly Templates instance
                // keeps its identity; a null source list leaves it empty.
                Templates.Clear();
                if (src.Templates != null)
                {
                    foreach (string srcStr in src.Templates)
                    {
                        Templates.Add(srcStr);
                    }
                }
                ProjectTopDirectory = src.ProjectTopDirectory.StringCopy();
                SyncFilesProjectRelativePath = src.SyncFilesProjectRelativePath.StringCopy();
                SyncFilesCustomPath = src.SyncFilesCustomPath.StringCopy();
                SyncFileLocationType = src.SyncFileLocationType;
                BackupPath = src.BackupPath.StringCopy();
                CreateBackupZipFile = src.CreateBackupZipFile;
                CompareAppCommandLine = src.CompareAppCommandLine.StringCopy();
                FileName = src.FileName.StringCopy();
                // The version is not copied from src but reset to the current format. An exception
                // anywhere in the try block is only logged, and the fields assigned up to that
                // point stay in place.
                SettingsVersion = readOnly ? _settingsReadOnlyVersion : _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public void AssignFrom(PSSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                // Version-1 files also held the update-check flag and connection settings. These
                // move into the shared PlantToolsSettings only if that object has not loaded its
                // own values yet, so values it has already loaded take precedence over the
                // migrated ones.
                if (!SettingsManager.Instance.PlantToolsSettings.IsLoaded)
                {
                    SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                    SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = src.ConnectionSettings == null? null: (ConnectionSettings)src.ConnectionSettings.Clone(makeSaveCopy);
                }

                Templates.Clear();
                if (src.Templates != null)
                {
                    foreach (string srcStr in src.Templates)
                    {
                        Templates.Add(srcStr);
                    }
                }

                ProjectTopDirectory = src.ProjectTopDirectory.StringCopy();
                SyncFilesProjectRelativePath = src.SyncFilesProjectRelativePath.StringCopy();
                SyncFilesCustomPath = src.SyncFilesCustomPath.StringCopy();
                SyncFileLocationType = src.SyncFileLocationType;
                BackupPath = src.BackupPath.StringCopy();
                CreateBackupZipFile = src.CreateBackupZipFile;
                // CompareAppCommandLine is not part of the version-1 data, so it keeps the value
                // this object already had.
                FileName = ((BaseSettingsRaw)src).FileName.StringCopy();
                SettingsVersion = readOnly ? _settingsReadOnlyVersion : _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Returns the result of HasChanges. prjDbChanges is OR-ed with false, so the caller's
            // flag keeps its value.
            bool hasChange = (this.HasChanges());
            bool ownerChanges = false;

            prjDbChanges |= ownerChanges;
            return (hasChange);
        }

        /// <summary>
        /// Field-by-field comparison behind both Equals methods and the == and != operators.
        /// Strings are compared by value with ==, so null and empty count as different here.
        /// </summary>
        public bool Compare(PSSettings second)
        {
            if (second == null)
                return false;
            if (ProjectTopDirectory != second.ProjectTopDirectory) return false;
            if (SyncFilesProjectRelativePath != second.SyncFilesProjectRelativePath) return false;
            if (SyncFilesCustomPath != second.SyncFilesCustomPath) return false;
            if (SyncFileLocationType != second.SyncFileLocationType) return false;
            if (BackupPath != second.BackupPath) return false;
            if (CreateBackupZipFile != second.CreateBackupZipFile) return false;
            if (CompareAppCommandLine != second.CompareAppCommandLine) return false;
            
            if ((Templates != null && second.Templates == null) || (Templates == null && second.Templates != null)) return false;

            if ((Templates != null && second.Templates != null))
            {
                // Counts must match and every entry of second must be found in this list; the
                // order of entries is not compared.
                if (Templates.Count != second.Templates.Count) return false;

                foreach (string secondStr in second.Templates)
                {
                    if (!Templates.Contains(secondStr)) return false;
                }
            }

            return true;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Hides object.Equals(object, object) within this class, so the unqualified Equals(a, b)
        /// calls here, in HasChanges and in the operators all end in Compare. Two nulls are equal
        /// and one null is not. A non-null argument that is not a PSSettings throws on the cast.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((PSSettings)first).Compare((PSSettings)second);
        }


        #endregion

        #region Standard Methods
        /// <summary>
        /// Unlike the static form, an argument of another type returns false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            PSSettings secondSettings = second as PSSettings;

            if (secondSettings != null)
                return Compare(secondSettings);

            return false;
        }

        /// <summary>
        /// Goes through the static Equals, so comparing with null does not dereference anything,
        /// and the result is true only when both sides are null.
        /// </summary>
        public static bool operator ==(PSSettings first, PSSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PSSettings first, PSSettings second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step computes (hash * 3) ^ value, because * binds tighter than ^. For
                // example, 7 becomes 21 ^ h for the first string's hash h. unchecked lets the
                // multiplication wrap on overflow, and null and empty strings both contribute 0.
                int hash = 7;
                hash = hash * 3 ^ (!string.IsNullOrEmpty(ProjectTopDirectory) ? ProjectTopDirectory.GetHashCode() : 0);
                hash = hash * 3 ^ (!string.IsNullOrEmpty(SyncFilesProjectRelativePath) ? SyncFilesProjectRelativePath.GetHashCode() : 0);
                hash = hash * 3 ^ (!string.IsNullOrEmpty(SyncFilesCustomPath) ? SyncFilesCustomPath.GetHashCode() : 0);
                hash = hash * 3 ^ SyncFileLocationType.GetHashCode();
                hash = hash * 3 ^ (!string.IsNullOrEmpty(BackupPath) ? BackupPath.GetHashCode() : 0);
                hash = hash * 3 ^ CreateBackupZipFile.GetHashCode();
                hash = hash * 3 ^ (!string.IsNullOrEmpty(CompareAppCommandLine) ? CompareAppCommandLine.GetHashCode() : 0);

                if (Templates != null)
                {
                    // The count is mixed in before the entries, and the entries are hashed in list
                    // order.
                    hash = hash * 3 ^ Templates.Count.GetHashCode();
                    foreach (string Str in Templates)
                    {
                        hash = hash * 3 ^ (!string.IsNullOrEmpty(Str) ? Str.GetHashCode() : 0);
                    }
                }

                return hash;
            }
        }
        #endregion

        #region Xml
        /// <summary>
        /// Kept out of the XML so the snapshot is not written into the settings file.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PSSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        #endregion
        #region Load/Save

        /// <summary>
        /// File name for the running release, taken from MyResGlobal.CurrentReleaseNumber.
        /// </summary>
        public static string SettingsFile => GetSettingsFileName(MyResGlobal.CurrentReleaseNumber);

        private static string GetSettingsFileName(int acadVersion)
        {
            // Release numbers 2020, 2022, 2023 and 2027 have their own file names; for example,
            // 2023 gives PlantSync3D2023.xml. Any other number falls back to PlantSync.xml.
            switch (acadVersion)
            {
                case 2023:
                    return $"PlantSync3D2023.xml";
                case 2022:
                    return $"PlantSync3D2022.xml";
                case 2027:
                    return $"PlantSync3D2027.xml";
                case 2020:
                    return $"PlantSync3D2020.xml";
                default:
                    return SetupFileName;
            }
        }


        public PSSettings Load()
        {
            // Prefers the release-specific file and otherwise uses PlantSync.xml, which may not
            // exist yet either.
            string settingsFilePath = Path.Combine(AppDataPath, SettingsFile);
            if (!File.Exists(settingsFilePath))
            {
                //Search for any other settings version
                settingsFilePath = CalcFileName;
            }
            PSSettings retVal;

            if (File.Exists(settingsFilePath))
            {
                // FromXmlFile also sets the shared Instance and takes the snapshot.
                retVal = FromXmlFile(settingsFilePath);
            }
            else
            {
                retVal = new PSSettings { FileName = settingsFilePath };
                // No file was found, so defaults are written. Save replaces FileName with
                // CalcFileName before writing, so the new file is PlantSync.xml. The new object
                // has no snapshot yet, so ToXmlFileInternal always writes and then takes one.
                retVal.Save();
            }

            return retVal;
        }

        /// <summary>
        /// Load file and convert if it is old version
        /// </summary>
        /// <param name="fileName">Name of user settings file</param>
        /// <returns>Converted settings data if version mismatch, otherwise recreates it and returns a settings with default values.</returns>

        public static PSSettings FromXmlFile(string fileName)
        {
            PSSettings retVal = null;

            // Defaults to the current version, so a missing file takes the normal read path with
            // fileName switched to CalcFileName.
            int fileVersion = _settingsVersion;
            if (File.Exists(fileName))
            {
                fileVersion = GetVersion(fileName, _settingsVersion);
            }
            else
            {
                fileName = CalcFileName;
            }


            //Forced to cheange name of the setup file when the version shall be increased
            //Therefore this transformation from V1 to V2, and it transformation will be deleted in later versions!!!
            bool save = false;
            // Version 1 is migrated: PlantSync.xml is backed up, the old data is read through
            // PSSettingsV1 and converted, and the result is marked to be saved back as
            // PlantSync.xml.
            if (fileVersion == 1)
            {
                CreateBakFile(CalcFileName, fileVersion);
                retVal = new PSSettings(PSSettingsV1.FromXmlFile(fileName));
                retVal.FileName = fileName = CalcFileName;
                save = true;

                List<int> acadVersions = new List<int>();
                acadVersions.Add(2020);
                acadVersions.Add(2027);
                acadVersions.Add(2022);
                acadVersions.Add(2023);
                // The release-specific files for these four releases are backed up and deleted, so
                // Load, which prefers them, finds the migrated PlantSync.xml instead.
                foreach (int acadVersion in acadVersions)
                {
                    string oldFilePath = Path.Combine(AppDataPath, GetSettingsFileName(acadVersion));
                    if (File.Exists(oldFilePath))
                    {
                        CreateBakFile(oldFilePath, fileVersion);
                        File.Delete(oldFilePath);
                    }
                }
            }
            else
            {
                // Current-format files are deserialized directly by the generic FromXmlFile.
                retVal = FromXmlFile<PSSettings>(fileName);
            }
            retVal.FileName = fileName;
            // Stamps the current version whatever the file held, so a later save writes version 2.
            retVal.SettingsVersion = (retVal.readOnly ? _settingsReadOnlyVersion : _settingsVersion);

            // Only a migrated object is written back at once; its snapshot is still null at this
            // point, so the write is not skipped.
            if (save)
            {
                retVal.Save();
            }

            // The snapshot is taken last, so a freshly loaded object reports no changes; the
            // object then becomes the shared Instance.
            retVal.MakeSaveCopy();
            _instance = retVal;
            return retVal;
        }


        public void Save(bool forceSave = false)
        {
            // Rewrites every template under the work folder into %ACCWORKFOLDER% form in the live
            // collection, keeping the order, so after Save the object itself holds the placeholder
            // form as well as the file.
            StringCollection curTemplate = new StringCollection();
            foreach (string template in Templates)
            {
                curTemplate.Add(ConvertToTemplatePath(template));
            }
            Templates.Clear();
            foreach (string template in curTemplate)
            {
                Templates.Add(template);
            }
            // The target is always PlantSync.xml in the settings folder, whatever FileName held
            // before, including a release-specific name set during loading.
            FileName = CalcFileName;
            if (!string.IsNullOrEmpty(FileName))
            {
                ToXmlFileInternal(FileName, false, forceSave);
            }
        }

        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            // The version is stamped before the comparison, although Compare does not look at it.
            SettingsVersion = readOnly ? _settingsReadOnlyVersion : _settingsVersion;

            // Writes only when forced or when the values differ from the snapshot, and renews the
            // snapshot after a write. A failed write is logged and rethrown, and the old snapshot
            // stays.
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    base.ToXmlFileInternal(this, fileName, setAccessToAll);
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }            
            // The shared PlantToolsSettings are saved on every call that does not throw, including
            // calls where this object's own write was skipped.
            SettingsManager.Instance.PlantToolsSettings.Save();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Current format; version-1 files are converted during loading in FromXmlFile.
        /// </summary>
        public static readonly int _settingsVersion = 2;
        /// <summary>Format version written for a read-only copy: the current one.</summary>
        public static readonly int _settingsReadOnlyVersion = _settingsVersion;
        /// <summary>
        /// Identity passed to LockUtilities for this settings type.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("81141B0A-2968-466b-96CB-37734D2C7294");
        #endregion


        #region Private Members

        private readonly StringCollection _templates = new StringCollection();

        private PSSettings _saveCopy;

        /// <summary>
        /// HOMEDRIVE plus a separator, so C: gives C:\. If the variable is unset, the null
        /// concatenates as empty and the value is only the separator.
        /// </summary>
        private string _projectTopDirectory = Environment.GetEnvironmentVariable("HOMEDRIVE") + Path.DirectorySeparatorChar;
        private string _syncFilesProjectRelativePath = Path.DirectorySeparatorChar+"SyncConfigs";
        private string _syncFilesCustomPath = Environment.GetEnvironmentVariable("HOMEDRIVE") + Path.DirectorySeparatorChar;
        private SyncFilesLocationType _syncFileLocationType = SyncFilesLocationType.Project;
        /// <summary>
        /// Path.Combine joins the parts with the platform separator; the bracketed tokens stay in
        /// the setting as literal text.
        /// </summary>
        private string _backupPath = Path.Combine("[PP]", "PlantSyncBackups", "[D:YYMMDD]-[T:HHMM]", "[FN]");
        private string _compareAppCommandLine = @"C:\Program Files (x86)\WinMerge\WinMergeU.exe /e /wl /wr /dl ""Source Project"" /dr ""Target Project"" %S %T";
        #endregion

        #region Static Members

        private static PSSettings _instance;

        #endregion

        #region Properties
        private const string SetupFileName = "PlantSync.xml";

        private const string InsulationThicknessProperty = "InsulationThickness";

        private static log4net.ILog Log => LogHelper.Log();
        /// <summary>
        /// CommonApplicationData, then a fixed folder name, then the module and sync folder names
        /// from MyResGlobal; every settings file name in this class is combined with this path.
        /// </summary>
        private static string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", MyResGlobal.ModuleBaseFolder, MyResGlobal.PlantSyncFolder);

        /// <summary>
        /// Created on first use by the LockUtilities property.
        /// </summary>
        private LockUtilities _lockUtilities;


        private bool _createBackupZipFile = false;
        /// <summary>
        /// Placeholder stored in template paths in place of the work folder; Contains and Replace
        /// match it case-sensitively.
        /// </summary>
        private const string ACCWORKFOLDER = "%ACCWORKFOLDER%";

        #endregion

        #region Lock Utilities

        /// <summary>
        /// Gets the lock utilities instance for managing settings protection
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public LockUtilities LockUtilities
        {
            get
            {
                // Built once with the FileName current at first access, so later changes to
                // FileName do not reach it.
                if (_lockUtilities == null)
                {
                    _lockUtilities = new LockUtilities(SettingsId, FileName, readOnly);
                }
                return _lockUtilities;
            }
        }

        /// <summary>
        /// Sets the settings as locked (protected from modification)
        /// </summary>
        public void SetLock()
        {
            LockUtilities.SetLock();
        }

        /// <summary>
        /// Releases the lock on the settings (makes them unprotected)
        /// </summary>
        public void ReleaseLock()
        {
            LockUtilities.ReleaseLock();
        }

        /// <summary>
        /// Checks if the settings are currently locked
        /// </summary>
        /// <returns>Information about the current lock state</returns>
        public LockInfo HasLock()
        {
            return LockUtilities.HasLock();
        }

        #endregion
    }
}
