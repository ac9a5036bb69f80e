/*
 * Holds six property names, each validated as an identifier, plus three flags, as an
 * XML-serialized settings object with one shared instance and a snapshot used to detect unsaved
 * edits. Load reads the XML file under the current project folder, or falls back to the given or
 * default settings and calls Save(true) when ProjectZipIsReadable allows. It then stamps the
 * version, takes a snapshot in SaveCopy and installs the result as Instance. Save writes only when
 * the values differ from SaveCopy, unless forced, and refreshes SaveCopy afterwards. Compare,
 * GetHashCode and HasChanges all work from the same nine values, and the file path is rebuilt from
 * the project folder on every FileName read.
 */
using System;
using System.Xml.Serialization;
using log4net;

using FenroNor.AcPlant.Project;

using FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using System.IO;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// Sets the XML root element name for this type, which Save writes through ToXmlFile and Load
    /// reads back through FromXmlFile.
    /// </summary>
    [XmlRoot("FromToSettings")]
    public class FromToSettings : ConfigsBase
    {
        /// <summary>
        /// Backing field for Instance. Load replaces it with the settings it produces, and Save
        /// compares against it when the saving object has no SaveCopy.
        /// </summary>
        private static FromToSettings _instance;
        /// <summary>
        /// FileName appends this to PlantProject_.ProjectFolderPath, or uses it on its own when
        /// that path is empty.
        /// </summary>
        public const string FromToSettingsProjectRelativeFolder = @"ACPlantTools\PlantExpressTools\FromTo";
        public const string FromToSettingsConfigurationFile = "FromToSettings.xml";
        /// <summary>
        /// The constructor stamps this into SettingsVersion, as do Load and Save before each write.
        /// </summary>
        public const int ActualSettingsVersion = 1;

        /// <summary>
        /// Fetches the logger from LogHelper on every access.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }                      // Application log

        /// <summary>
        /// These defaults apply to every newly constructed object, so an object built by the
        /// parameterless constructor keeps them for any value it is not given. Validate checks all
        /// six names.
        /// </summary>
        public string PipeLineSegmentFromTagName { get; set; } = "PET_From";
        public string PipeLineSegmentToTagName { get; set; } = "PET_To";
        public string PipeLineSegmentFromPnPIdName { get; set; } = "PnPId_From";
        public string PipeLineSegmentToPnPIdName { get; set; } = "PnPId_To";
        public string PipeLineGroupFromTagName { get; set; } = "PET_From";
        public string PipeLineGroupToTagName { get; set; } = "PET_To";
        public bool ShowFromToPendingTasks { get; set; } = true;

        /// <summary>
        /// Reading FileName here recomputes the static path and sets _isValidFileName, so every
        /// construction, including each Clone, consults the current project folder.
        /// </summary>
        public FromToSettings()
            : base(_settingsId, FileName, ActualSettingsVersion)
        {
            SettingsVersion = ActualSettingsVersion;
        }

        /// <summary>
        /// On first read this creates an object holding only the defaults, without touching the
        /// disk; only Load fills the shared instance from the file.
        /// </summary>
        static public FromToSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FromToSettings();
                    
                }
                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Has no initializer, so it is false until set or loaded. Validate does not check it.
        /// </summary>
        public bool IncludeSignalLines { get; set; }

        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int ShowFromToPendingTasksDefault { get; set; }

        /// <summary>
        /// Reading FileName here also recomputes the static path as a side effect.
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}: <{FileName}> " +
                   $"(<{PipeLineSegmentFromTagName}>, <{PipeLineSegmentToTagName}>, <{PipeLineSegmentFromPnPIdName}>, <{PipeLineSegmentToPnPIdName}>, <{PipeLineGroupFromTagName}>, <{PipeLineGroupToTagName}>, {IncludeSignalLines}, {ShowFromToPendingTasks}, {ShowFromToPendingTasksDefault})";
        }
        

        /// <summary>
        /// Load sets this after reading the file, or after calling Save(true) for a newly created
        /// object. XmlIgnore keeps it out of the file.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded { get; set; } = false;
        [XmlIgnore]
        public static bool IsLoading { get; set; } = false;

        /// <summary>
        /// Checks the six names in this order: segment From tag, segment To tag, segment From
        /// PnPId, segment To PnPId, group From tag, group To tag. It throws ValidationException at
        /// the first failure. Each name must be non-empty, contain only letters, digits or
        /// underscore, be at most 255 characters and not start with a numeric character. For
        /// example, "PET-From" fails the character test and "2From" fails the last test.
        /// </summary>
        public void Validate()
        {            
            if (string.IsNullOrEmpty(this.PipeLineSegmentFromTagName))
            {                
                throw new ValidationException($"{PlantToolsResources.FromToUpdate_Error_EmptyPropertyName}");
            }
            if (!CheckValidCharactersForPropertyName(this.PipeLineSegmentFromTagName))
            {                
                throw new ValidationException(string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, this.PipeLineSegmentFromTagName));
            }
            if (this.PipeLineSegmentFromTagName.Length > 255)
            {                
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameTooLong, this.PipeLineSegmentFromTagName));
            }
            // The empty case was already rejected above, so index 0 exists. char.IsNumber accepts
            // any Unicode numeric character, not only 0 to 9.
            if (char.IsNumber(this.PipeLineSegmentFromTagName[0]))
            {                
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameStartsWithNumber, this.PipeLineSegmentFromTagName));
            }
            if (string.IsNullOrEmpty(this.PipeLineSegmentToTagName))
            {                
                throw new ValidationException($"{PlantToolsResources.FromToUpdate_Error_EmptyPropertyName}");
            }
            if (!CheckValidCharactersForPropertyName(this.PipeLineSegmentToTagName))
            {
                throw new ValidationException(string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, this.PipeLineSegmentToTagName));
            }
            if (this.PipeLineSegmentToTagName.Length > 255)
            {             
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameTooLong, this.PipeLineSegmentToTagName));
            }
            if (char.IsNumber(this.PipeLineSegmentToTagName[0]))
            {              
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameStartsWithNumber, this.PipeLineSegmentToTagName));
            }
            if (string.IsNullOrEmpty(this.PipeLineSegmentFromPnPIdName))
            {                
                throw new ValidationException($"{PlantToolsResources.FromToUpdate_Error_EmptyPropertyName}");
            }
            if (!CheckValidCharactersForPropertyName(this.PipeLineSegmentFromPnPIdName))
            {               
                throw new ValidationException(string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, this.PipeLineSegmentFromPnPIdName));
            }
            if (this.PipeLineSegmentFromPnPIdName.Length > 255)
            {               
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameTooLong, this.PipeLineSegmentFromPnPIdName));
            }
            if (char.IsNumber(this.PipeLineSegmentFromPnPIdName[0]))
            {               
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameStartsWithNumber, this.PipeLineSegmentFromPnPIdName));
            }
            if (string.IsNullOrEmpty(this.PipeLineSegmentToPnPIdName))
            {               
                throw new ValidationException($"{PlantToolsResources.FromToUpdate_Error_EmptyPropertyName}");
            }
            if (!CheckValidCharactersForPropertyName(this.PipeLineSegmentToPnPIdName))
            {                
                throw new ValidationException(string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, this.PipeLineSegmentToPnPIdName));
            }
            if (this.PipeLineSegmentToPnPIdName.Length > 255)
            {              
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameTooLong, this.PipeLineSegmentToPnPIdName));
            }
            if (char.IsNumber(this.PipeLineSegmentToPnPIdName[0]))
            {                
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameStartsWithNumber, this.PipeLineSegmentToPnPIdName));
            }
            if (string.IsNullOrEmpty(this.PipeLineGroupFromTagName))
            {               
                throw new ValidationException($"{PlantToolsResources.FromToUpdate_Error_EmptyPropertyName}");
            }
            if (!CheckValidCharactersForPropertyName(this.PipeLineGroupFromTagName))
            {             
                throw new ValidationException(string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, this.PipeLineGroupFromTagName));
            }
            if (this.PipeLineGroupFromTagName.Length > 255)
            {              
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameTooLong, this.PipeLineGroupFromTagName));
            }
            if (char.IsNumber(this.PipeLineGroupFromTagName[0]))
            {              
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameStartsWithNumber, this.PipeLineGroupFromTagName));
            }
            if (string.IsNullOrEmpty(this.PipeLineGroupToTagName))
            {              
                throw new ValidationException($"{PlantToolsResources.FromToUpdate_Error_EmptyPropertyName}");
            }
            if (!CheckValidCharactersForPropertyName(this.PipeLineGroupToTagName))
            {               
                throw new ValidationException(string.Format(PlantToolsResources.Assemblies_Error_ClassNameInvalidChars, this.PipeLineGroupToTagName));
            }
            if (this.PipeLineGroupToTagName.Length > 255)
            {              
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameTooLong, this.PipeLineGroupToTagName));
            }
            if (char.IsNumber(this.PipeLineGroupToTagName[0]))
            {            
                throw new ValidationException(string.Format(PlantToolsResources.FromToUpdate_Error_PropertyNameStartsWithNumber, this.PipeLineGroupToTagName));
            }
        }

        /// <summary>
        /// Returns false for null or empty input. Otherwise it trims the value and accepts only
        /// characters for which char.IsLetterOrDigit holds, plus underscore; non-ASCII letters also
        /// count.
        /// </summary>
        private static bool CheckValidCharactersForPropertyName(string value)
        {
            if (String.IsNullOrEmpty(value)) return false;

            string val = value.Trim();
            for (int i = 0; i < val.Length; i++)
            {
                if (!char.IsLetterOrDigit(val, i))
                {
                    if (val[i] != '_') return false;
                }
            }

            return true;
        }



        /// <summary>
        /// A value that differs from SaveCopy means a change. A null SaveCopy also counts as a
        /// change, because the static Equals returns false when only one side is null. When the
        /// values are equal, the result is AreTablesMissing, which returns false.
        /// </summary>
        public bool HasChanges()
        {
            bool hasChanges = this != SaveCopy;
            return !hasChanges ? AreTablesMissing() : hasChanges;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Clone(true) gives the snapshot its own SaveCopy holding the same values, so the snapshot
        /// itself reports no changes.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Only the branch below acts on makeSaveCopy, so Clone(false) returns an object whose
        /// SaveCopy is null. Exceptions are logged and rethrown.
        /// </summary>
        public FromToSettings Clone(bool makeSaveCopy = false)
        {
            FromToSettings clone = new FromToSettings();
            try
            {
                clone.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    clone.SaveCopy = new FromToSettings();
                    clone.SaveCopy.AssignFrom(this, false);
                }
                return clone;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Copies the nine values that Compare checks; SaveCopy and IsLoaded are not copied.
        /// </summary>
        public void AssignFrom(FromToSettings src, bool makeSaveCopy = false)
        {
            try
            {
                this.PipeLineSegmentFromTagName = src.PipeLineSegmentFromTagName.StringCopy();
                this.PipeLineSegmentToTagName = src.PipeLineSegmentToTagName.StringCopy();
                this.PipeLineSegmentFromPnPIdName = src.PipeLineSegmentFromPnPIdName.StringCopy();
                this.PipeLineSegmentToPnPIdName = src.PipeLineSegmentToPnPIdName.StringCopy();
                this.PipeLineGroupFromTagName = src.PipeLineGroupFromTagName.StringCopy();
                this.PipeLineGroupToTagName = src.PipeLineGroupToTagName.StringCopy();
                this.IncludeSignalLines = src.IncludeSignalLines;
                this.ShowFromToPendingTasks = src.ShowFromToPendingTasks;
                this.ShowFromToPendingTasksDefault = src.ShowFromToPendingTasksDefault;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns HasChanges. prjDbChanges is ORed with false, so it leaves with the value it came
        /// in with.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, System.Collections.Generic.Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool tableUpdates = false;
            prjDbChanges = prjDbChanges || tableUpdates;

            return hasChanges;
        }

        /// <summary>
        /// Compares the nine values field by field. Strings use ordinal ==, so "PET_From" and
        /// "pet_from" differ, and two null strings match.
        /// </summary>
        public bool Compare(FromToSettings second)
        {
            if (second is null) return false;

            return (this.PipeLineSegmentFromTagName == second.PipeLineSegmentFromTagName) &&
                   (this.PipeLineSegmentToTagName == second.PipeLineSegmentToTagName) &&
                    (this.PipeLineSegmentFromPnPIdName == second.PipeLineSegmentFromPnPIdName) &&
                    (this.PipeLineSegmentToPnPIdName == second.PipeLineSegmentToPnPIdName) &&
                    (this.PipeLineGroupFromTagName == second.PipeLineGroupFromTagName) &&
                    (this.PipeLineGroupToTagName == second.PipeLineGroupToTagName) &&
                    (this.IncludeSignalLines == second.IncludeSignalLines) &&
                   (this.ShowFromToPendingTasks == second.ShowFromToPendingTasks) &&
                     (this.ShowFromToPendingTasksDefault == second.ShowFromToPendingTasksDefault);
        }

        /// <summary>
        /// Hides object.Equals(object, object), and the == and != operators call this version. Two
        /// nulls are equal and a single null is not; otherwise both arguments are cast, so an
        /// argument of another type throws InvalidCastException. Because the parameters are typed
        /// object, the null tests compare references and do not recurse into operator ==.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second is null) return false;

            return ((FromToSettings)first).Compare((FromToSettings)second);
        }

        /// <summary>
        /// An argument of another type returns false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null) return false;

            return second is FromToSettings ? this.Compare((FromToSettings)second) : false;
        }

        public static bool operator ==(FromToSettings first, FromToSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(FromToSettings first, FromToSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes the same nine values as Compare, so objects that Compare as equal get equal codes.
        /// It starts at 21 and XORs the first value, then multiplies by 3 and XORs each following
        /// value. With all six strings null, IncludeSignalLines false, ShowFromToPendingTasks true
        /// and the int 0, the steps run 21, 63, 189, 567, 1701, 5103, 15309, 45926, 137778.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashcode = 7 * 3;
                hashcode = hashcode ^ (PipeLineSegmentFromTagName?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (PipeLineSegmentToTagName?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (PipeLineSegmentFromPnPIdName?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (PipeLineSegmentToPnPIdName?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (PipeLineGroupFromTagName?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (PipeLineGroupToTagName?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ IncludeSignalLines.GetHashCode();
                hashcode = hashcode * 3 ^ ShowFromToPendingTasks.GetHashCode();
                hashcode = hashcode * 3 ^ ShowFromToPendingTasksDefault.GetHashCode();
                return hashcode;
            }
        }

        /// <summary>
        /// Snapshot of the last loaded or saved values, used by HasChanges and Save. XmlIgnore
        /// keeps it out of the file.
        /// </summary>
        [XmlIgnore]
        public FromToSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        private FromToSettings _saveCopy;

        /// <summary>
        /// These static fields are shared by all instances: the project folder seen at the last
        /// FileName read, the path built from it, and a flag read by Save.
        /// </summary>
        private static string _projectFolderPath;
        private static string _fileName;
        private static bool _isValidFileName;

        [System.Xml.Serialization.XmlIgnore]
        public static string FileName
        {
            // Rebuilds the path on every read from PlantProject_.ProjectFolderPath. With folder
            // D:\P the result is D:\P\ACPlantTools\PlantExpressTools\FromTo\FromToSettings.xml;
            // with an empty folder it is the relative path
            // ACPlantTools\PlantExpressTools\FromTo\FromToSettings.xml.
            get
            {
                string projectFolderPath = PlantProject_.ProjectFolderPath;

                _isValidFileName = !string.IsNullOrEmpty(_fileName) && projectFolderPath == _projectFolderPath;
                _projectFolderPath = projectFolderPath;
                _fileName = System.IO.Path.Combine(
                    !String.IsNullOrEmpty(_projectFolderPath) ? System.IO.Path.Combine(_projectFolderPath, FromToSettingsProjectRelativeFolder) : FromToSettingsProjectRelativeFolder,                    
                    FromToSettingsConfigurationFile);
                // Leaves the flag true after any read, replacing the value computed above.
                _isValidFileName = true;
                return _fileName;
            }
            // A value set here lasts only until the next read, which rebuilds _fileName from the
            // project folder.
            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Gives instances access to the static FileName. Setting it changes the path shared by
        /// every instance, until the next read rebuilds it.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get
            {
                return FileName;
            }
            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Fixed identifier passed to the ConfigsBase constructor.
        /// </summary>
        private static readonly Guid _settingsId = new Guid("6e8804f7-b6ab-4e5a-bb5a-90e3eb25038f");
        /// <summary>
        /// Returns a separate object rather than filling this one; this serves only as the receiver
        /// for FromXmlFile. When the file is missing, localSettings itself (not a copy) or a
        /// default object is used. Whenever the steps below complete, the version is stamped, a
        /// snapshot is taken and the result is installed as Instance. On an exception the error is
        /// logged and whatever was assigned so far, possibly null, is returned without updating
        /// Instance.
        /// </summary>
        public FromToSettings Load(FromToSettings localSettings)
        {
            FromToSettings settings = null;
            try
            {
                string file = FileName;
                bool created = false;


                if (FileExists(file))
                {
                    settings = this.FromXmlFile<FromToSettings>(file, false);
                    settings.IsLoaded = true;
                }
                else 
                {
                    if (localSettings != null)
                        settings = localSettings;
                    else
                        settings = new FromToSettings();
                    
                    created = true;
                }
                // Stamped after reading, so the snapshot and later saves carry the current version
                // whatever the file held.
                settings.SettingsVersion = ActualSettingsVersion;

                if (created && ProjectZipIsReadable())
                {
                    settings.Save(true);
                    settings.IsLoaded = true;
                }

                // Runs after the possible Save(true), replacing the SaveCopy that Save set with a
                // snapshot that has its own copy.
                settings.MakeSaveCopy();
                _instance = settings;
                return settings;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                return settings;
            }
        }

        /// <summary>
        /// Writes only when the values changed, unless forceSave is set. An object without a
        /// SaveCopy that equals the current Instance's snapshot (or Instance itself when it has
        /// none) adopts a clone of that as its snapshot and returns without writing. Otherwise the
        /// version is stamped, the XML is written to FileName and SaveCopy is refreshed. Write
        /// errors are logged with the path and not rethrown, leaving SaveCopy as it was, so
        /// HasChanges stays true.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            // With SaveCopy null this comparison is false, so a new object falls through to the
            // next check.
            if (!forceSave && (this == this.SaveCopy))
                return;

            if (!forceSave && SaveCopy == null && _instance != null && !ReferenceEquals(_instance, this))
            {
                FromToSettings activeMarkSettings = _instance.SaveCopy ?? _instance;
                if (this == activeMarkSettings)
                {
                    SaveCopy = activeMarkSettings.Clone(false);
                    return;
                }
            }

            if (!_isValidFileName || (!forceSave && this == SaveCopy))
                return;

            string file = FileName;
            try
            {
                SettingsVersion = ActualSettingsVersion;
                this.ToXmlFile<FromToSettings>(this, file);

                // Clone(false) gives a snapshot without its own SaveCopy.
                SaveCopy = Clone(false);
            }
            catch (Exception e)
            {
                Log.Error(e.Message + " (" + file + ")", e);
            }
        }

        /// <summary>
        /// Reports no additional files and leaves the list untouched.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref System.Collections.Generic.List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
    }
}
