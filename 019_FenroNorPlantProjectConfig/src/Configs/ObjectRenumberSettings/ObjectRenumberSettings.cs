/*
 * Root of the object renumbering settings: two detail blocks, written as the PId and Piping
 * elements of ObjectRenumber.xml in the project's renumber folder. Load reads the file or starts
 * from defaults, relinks the details to their owner and takes a save copy. Save writes only when
 * forced, or when the settings differ from that copy and are worth writing. Equality is by value
 * down through the details and their numbers, and HasChanges compares against the save copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings.BaseData;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings
{
    [XmlRoot("ObjectRenumber")]
    public class ObjectRenumberSettings : ConfigsBase
    {
        #region Internal

        public const string SetupFileName = "ObjectRenumber.xml";

        public static readonly int _settingsVersion = 1;
        public static readonly Guid _settingsId = new Guid("f18af72e-eab8-4d31-a781-93015e421d8b");

        private ObjectRenumberSettings _saveCopy;
        private static ObjectRenumberSettings _instance;

        #endregion

        #region Members

        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        #region Constructors

        /// <summary>
        /// Both detail blocks get this object as their owner, and the link reaches their Numbers
        /// too. The base receives CalcFileName, computed from the current project when the object
        /// is constructed.
        /// </summary>
        public ObjectRenumberSettings() : base(_settingsId, CalcFileName, _settingsVersion)
        {
            PidDetails = new ObjectRenumberSettingsDetail(this);
            P3dDetails = new ObjectRenumberSettingsDetail(this);
            SettingsVersion = _settingsVersion;
        }

        /// <summary>
        /// Copies the other settings' details as clones; the copied details have no owner link to
        /// this object.
        /// </summary>
        public ObjectRenumberSettings(ObjectRenumberSettings objectRenumberSettings) : this()
        {
            AssignFrom(objectRenumberSettings);
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Construction leaves the shared instance alone; only this getter, Load and FromXmlFile
        /// set it.
        /// </summary>
        public static ObjectRenumberSettings Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ObjectRenumberSettings();

                return _instance;
            }

            internal set => _instance = value;
        }

        [XmlElement(ElementName = "PId")]
        public ObjectRenumberSettingsDetail PidDetails { get; set; }
        /// <summary>
        /// The owner's ShouldSerialize is true when either block holds non-default values.
        /// ToXmlFileInternal uses it to skip writing a file that holds only defaults.
        /// </summary>
        public bool ShouldSerializePidDetails() => PidDetails?.ShouldSerialize == true;
        [XmlElement(ElementName = "Piping")]
        public ObjectRenumberSettingsDetail P3dDetails { get; set; }
        public bool ShouldSerializeP3dDetails() => P3dDetails?.ShouldSerialize == true;
        [XmlIgnore]
        public bool ShouldSerialize => ShouldSerializePidDetails() || ShouldSerializeP3dDetails();
        [XmlIgnore]
        public ObjectRenumberSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        #endregion

        #region Methods

        /// <summary>
        /// Compares by value against the save copy, and with no save copy returns true.
        /// </summary>
        public bool HasChanges()
        {
            var hasChanges = this != SaveCopy;
            if (!hasChanges)
                return AreTablesMissing();

            return hasChanges;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public ObjectRenumberSettings Clone(bool makeSaveCopy = false)
        {
            var result = new ObjectRenumberSettings();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        /// <summary>
        /// Details are replaced by clones, so these settings share no detail objects with the
        /// source. Errors are logged and swallowed and may leave a partial copy.
        /// </summary>
        public void AssignFrom(ObjectRenumberSettings src, bool makeSaveCopy = false)
        {
            try
            {
                PidDetails = src.PidDetails?.Clone(makeSaveCopy);
                P3dDetails = src.P3dDetails?.Clone(makeSaveCopy);
                SettingsFullFileName = src.SettingsFullFileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var hasChanges = HasChanges();
            var prjDbChangesLocal = false;

            prjDbChanges = prjDbChanges || prjDbChangesLocal;

            return hasChanges;
        }

        public bool Compare(ObjectRenumberSettings second)
        {
            if (second == null)
                return false;

            // Uses the detail operators, so the blocks are compared by value, down to their
            // Numbers.
            if (PidDetails != second.PidDetails || P3dDetails != second.P3dDetails)
                return false;

            return true;
        }
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((ObjectRenumberSettings)first).Compare((ObjectRenumberSettings)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return second is ObjectRenumberSettings objectRenumberSettings && Compare(objectRenumberSettings);
        }
        public static bool operator ==(ObjectRenumberSettings first, ObjectRenumberSettings second) => Equals(first, second);
        public static bool operator !=(ObjectRenumberSettings first, ObjectRenumberSettings second) => !Equals(first, second);
        /// <summary>
        /// A null PidDetails resets hc to 0 through the ??, and a null P3dDetails makes the whole
        /// result 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hc = unchecked(7 * 3);
            hc = ((hc ^ PidDetails?.GetHashCode()) ?? 0) * 3;
            hc = (hc ^ P3dDetails?.GetHashCode()) ?? 0;

            return hc;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A relative path when no project folder is known; otherwise a path under the project
        /// folder.
        /// </summary>
        [XmlIgnore]
        public static string ObjectRenumberSettingsFolder
        {
            get
            {
                var projectFolderPath = PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(projectFolderPath))
                    return ObjectRenumberSettingsFolderBase;

                return Path.Combine(projectFolderPath, ObjectRenumberSettingsFolderBase);
            }
        }

        public static string ObjectRenumberSettingsFolderBase = Path.Combine("ACPlantTools", "PlantExpressTools", "Renumber");

        private static string _fileName = null;
        /// <summary>
        /// Recomputed on every read. Any exception while building the path makes it null, which
        /// Save treats as nothing to write.
        /// </summary>
        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                try
                {
                    _fileName = Path.Combine(ObjectRenumberSettingsFolder, SetupFileName);
                }
                catch (Exception)
                {
                    return null;
                }

                return _fileName;
            }
            internal set => _fileName = value;
        }
        [XmlIgnore]
        public string InternalFileName { get => SettingsFullFileName; set => SettingsFullFileName = value; }

        /// <summary>
        /// Reports no additional files and leaves the list untouched.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }

        /// <summary>
        /// When the file exists, FromXmlFile already takes a save copy and sets Instance. The
        /// version and save copy set here cover both paths, so a new default object also starts
        /// with no changes.
        /// </summary>
        public ObjectRenumberSettings Load()
        {
            ObjectRenumberSettings result = null;

            var fileName = CalcFileName;
            if (FileExists(fileName))
            {
                result = FromXmlFile(fileName, true);
            }
            else
            {
                result = new ObjectRenumberSettings() { SettingsFullFileName = fileName };
            }

            if (result != null)
            {
                result.SettingsVersion = _settingsVersion;
                result?.MakeSaveCopy();
            }

            _instance = result;

            return result;
        }

        /// <summary>
        /// The owner link is XmlIgnore and so is not in the file; it is restored on both details
        /// after reading. The result's file name is set to the computed project path, not to the
        /// path that was read.
        /// </summary>
        public ObjectRenumberSettings FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            ObjectRenumberSettings result = null;

            var settingsVersion = _settingsVersion;
            if (FileExists(fileName))
            {
                // get the version
                settingsVersion = GetVersion(fileName, _settingsVersion);

                // From Version 19 to 20, we did not have a version number at the root tag. 
                // So version will be 1 in that case
            }

            result = FromXmlFile<ObjectRenumberSettings>(fileName);
            result.PidDetails.ObjectRenumberSettings = result;
            result.P3dDetails.ObjectRenumberSettings = result;
            result.SettingsFullFileName = fileName = CalcFileName;

            result.MakeSaveCopy();

            _instance = result;

            return result;
        }

        public void Save(bool forceSave = false)
        {
            if (!string.IsNullOrEmpty(CalcFileName))
                ToXmlFileInternal(CalcFileName, false, forceSave);
        }

        /// <summary>
        /// A successful write refreshes the save copy, so HasChanges turns false. A failure is
        /// logged and rethrown with the save copy unchanged. Example: the save copy holds PId
        /// StartValue 5 and the user sets it back to 1. The settings now differ but hold only
        /// defaults, so the file is rewritten only if it already exists.
        /// </summary>
        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            SettingsVersion = _settingsVersion;
            // Writes only when forced, or when the settings changed and either hold something
            // besides defaults or a file already exists that must be overwritten.
            if (forceSave || (this != _saveCopy && (ShouldSerialize || FileExists(fileName))))
            {
                try
                {
                    ToXmlFile<ObjectRenumberSettings>(this, fileName);

                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error($"[Save] - ex", ex);
                    throw;
                }
            }
        }

        #endregion

        #region Private methods
        #endregion
    }
}
