/*
 * Reads and writes the version-1 sync settings layout, which holds the template list, paths and
 * backup options plus the update-check flag and connection settings from BaseSettings. It mirrors
 * PSSettings. A snapshot taken by MakeSaveCopy backs HasChanges, and Compare backs Equals and the
 * == and != operators. FromXmlFile deserializes a file and makes the result the shared Instance.
 * PSSettings.FromXmlFile uses it to read files whose version is 1 before converting them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PSSettings
{
    /// <summary>
    /// [PlantSyncSettings]
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Settings")]
    public class PSSettingsV1 : BaseSettings
    {
        #region Constructor
        /// <summary>
        /// Points FileName at PlantSync.xml; unlike PSSettings, this constructor does not set
        /// SettingsVersion.
        /// </summary>
        public PSSettingsV1()
        {
            FileName = CalcFileName;
        }

        #endregion

        #region Static Members

        /// <summary>
        /// The same PlantSync.xml path that PSSettings uses, so both versions resolve to one file.
        /// </summary>
        public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

        /// <summary>
        /// Created with defaults on first access; FromXmlFile replaces it.
        /// </summary>
        public static PSSettingsV1 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PSSettingsV1();
                }

                return _instance;
            }
            internal set { _instance = value; }
        }

        #endregion

        #region Properties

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
            get { return m_syncFileLocationType; }
            set { m_syncFileLocationType = value; }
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

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares against the snapshot through the static Equals; before MakeSaveCopy the
        /// snapshot is null and any object counts as changed.
        /// </summary>
        public bool HasChanges()
        {
            bool retVal = !Equals(this, _saveCopy);

            return (retVal
                || AreTablesMissing());
        }

        public bool AreTablesMissing()
        {
            bool retVal = false;

            return retVal;
        }

        public bool HasErrors()
        {
            return false;
        }


        public void MakeSaveCopy()
        {
            _saveCopy = Clone(true);
        }

        public bool IsValid()
        {
            bool isValid = true;

            return isValid;
        }

        public PSSettingsV1 Clone(bool makeSaveCopy = false)
        {
            PSSettingsV1 copy = new PSSettingsV1();
            copy.AssignFrom(this, makeSaveCopy);
            return copy;
        }

        public void AssignFrom(PSSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                // Unlike the PSSettings conversion, these base values are copied onto this object
                // directly. If src.ConnectionSettings is null, Clone throws, the catch logs the
                // exception and none of the later fields are copied.
                AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                ConnectionSettings = (ConnectionSettings)src.ConnectionSettings.Clone();                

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
                FileName = src.FileName.StringCopy();
                // Stamps version 1 regardless of what src held.
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChange = (this.HasChanges());
            bool ownerChanges = false;

            prjDbChanges |= ownerChanges;
            return (hasChange);
        }

        /// <summary>
        /// Templates are compared by count and by every entry of second being present, ignoring
        /// order. ConnectionSettings is compared with !=, whose meaning depends on the
        /// ConnectionSettings type.
        /// </summary>
        public bool Compare(PSSettingsV1 second)
        {
            if (second == null)
                return false;
            if (AutomaticUpdateCheck != second.AutomaticUpdateCheck) return false;
            if (ConnectionSettings != second.ConnectionSettings) return false;
            if (ProjectTopDirectory != second.ProjectTopDirectory) return false;
            if (SyncFilesProjectRelativePath != second.SyncFilesProjectRelativePath) return false;
            if (SyncFilesCustomPath != second.SyncFilesCustomPath) return false;
            if (SyncFileLocationType != second.SyncFileLocationType) return false;
            if (BackupPath != second.BackupPath) return false;
            if (CreateBackupZipFile != second.CreateBackupZipFile) return false;

            if ((Templates != null && second.Templates == null) || (Templates == null && second.Templates != null)) return false;

            if ((Templates != null && second.Templates != null))
            {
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
        /// Hides object.Equals(object, object) in this class. Two nulls are equal and one null is
        /// not; a non-null argument of another type throws on the cast.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((PSSettingsV1)first).Compare((PSSettingsV1)second);
        }


        #endregion

        #region Standard Methods
        /// <summary>
        /// Returns false rather than throwing for an argument of another type.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            PSSettingsV1 secondSettings = second as PSSettingsV1;

            if (secondSettings != null)
                return Compare(secondSettings);

            return false;
        }

        /// <summary>
        /// Goes through the static Equals, so comparing with null does not dereference anything.
        /// </summary>
        public static bool operator ==(PSSettingsV1 first, PSSettingsV1 second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PSSettingsV1 first, PSSettingsV1 second)
        {
            return !Equals(first, second);
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step is (hash * 3) ^ value, and the multiplication wraps on overflow inside
                // unchecked.
                int hash = 7;
                hash = hash * 3 ^ AutomaticUpdateCheck.GetHashCode();
                // ConnectionSettings?.GetHashCode() is an int?, so the whole expression is lifted.
                // When ConnectionSettings is null the result is null, ?? turns it into 0, and the
                // hash restarts from 0 before the path fields are mixed in.
                hash = (hash * 3 ^ ConnectionSettings?.GetHashCode()) ?? 0;
                hash = hash * 3 ^ (!string.IsNullOrEmpty(ProjectTopDirectory) ? ProjectTopDirectory.GetHashCode() : 0);
                hash = hash * 3 ^ (!string.IsNullOrEmpty(SyncFilesProjectRelativePath) ? SyncFilesProjectRelativePath.GetHashCode() : 0);
                hash = hash * 3 ^ (!string.IsNullOrEmpty(SyncFilesCustomPath) ? SyncFilesCustomPath.GetHashCode() : 0);
                hash = hash * 3 ^ SyncFileLocationType.GetHashCode();
                hash = hash * 3 ^ (!string.IsNullOrEmpty(BackupPath) ? BackupPath.GetHashCode() : 0);
                hash = hash * 3 ^ CreateBackupZipFile.GetHashCode();
                if (Templates != null)
                {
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
        [System.Xml.Serialization.XmlIgnore]
        public PSSettingsV1 SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        #endregion
        #region Load/Save

        /// <summary>
        /// Reads PlantSync.xml if it exists; otherwise a default object is written there through
        /// the base Save.
        /// </summary>
        public PSSettingsV1 Load()
        {
            string settingsFilePath = Path.Combine(AppDataPath, SetupFileName);
            PSSettingsV1 retVal;

            if (File.Exists(settingsFilePath))
            {
                retVal = FromXmlFile(settingsFilePath);
            }
            else
            {
                retVal = new PSSettingsV1 { FileName = settingsFilePath };
                retVal.Save();
            }

            return retVal;
        }

        /// <summary>
        /// Load file of the old version
        /// </summary>
        /// <param name="fileName">Name of user settings file</param>
        /// <returns>The settings read from the file.</returns>

        public static PSSettingsV1 FromXmlFile(string fileName)
        {
            PSSettingsV1 retVal = null;
            GetVersion(fileName, _settingsVersion);

            // Deserializes with the generic reader, records the source path and makes the result
            // the shared Instance. No snapshot is taken here, so HasChanges reports true until
            // MakeSaveCopy is called.
            retVal = FromXmlFile<PSSettingsV1>(fileName);
            retVal.FileName = fileName;

            _instance = retVal;
            return retVal;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Version 1 is the value that PSSettings.FromXmlFile treats as needing conversion.
        /// </summary>
        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("224f5fc7-2026-4ca2-a5ec-824b0cfc50ca");
        #endregion


        #region Private Members

        private readonly StringCollection _templates = new StringCollection();

        private PSSettingsV1 _saveCopy;

        /// <summary>
        /// Fixed literal defaults, unlike the HOMEDRIVE-based defaults in PSSettings.
        /// </summary>
        private string _projectTopDirectory = @"C:\";
        private string _syncFilesProjectRelativePath = @"\SyncConfigs";
        private string _syncFilesCustomPath = @"C:\";
        /// <summary>
        /// Has no initializer, so the default is the enum value 0.
        /// </summary>
        private SyncFilesLocationType m_syncFileLocationType; 
        private string _backupPath = @"[PP]\PlantSyncBackups\[D:YYMMDD]-[T:HHMM]\[FN]";
        #endregion

        #region Static Members

        private static PSSettingsV1 _instance;

        #endregion

        #region Properties
        private const string SetupFileName = "PlantSync.xml";

        private const string InsulationThicknessProperty = "InsulationThickness";

        private static log4net.ILog Log => LogHelper.Log();
        /// <summary>
        /// Same folder as PSSettings.AppDataPath, so both classes read and write files in one
        /// place.
        /// </summary>
        private static string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", PlantToolsCommon.MyResGlobal.ModuleBaseFolder, PlantToolsCommon.MyResGlobal.PlantSyncFolder);
                
        private bool _createBackupZipFile = false;

        #endregion
    }
}
