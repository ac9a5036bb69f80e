/*
 * Holds the PlantReporter settings stored as an XML file in a project's configuration folder, read
 * and written through XmlSerializer attributes and the ConfigsBase helpers. Load and FromXmlFile
 * read that file, or build settings from the user-level PRSettings when the file is missing and
 * save them. They then resolve RevisionDefinitionKey against the VersionsRevisions configurations,
 * point the child settings back at the new object, snapshot it with MakeSaveCopy and publish it as
 * Instance. Change detection and saving compare the object with that snapshot through the
 * overloaded == and != operators, which call Compare. The ShouldSerialize methods keep default
 * values out of the file.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.PRSettings.BaseData;
using FenroNor.PlantProjectConfig.Configs.RevisionSettings;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using static FenroNor.PlantToolResources.Resources.PlantToolsResources;
using StringExtensions = FenroNor.PlantToolsCommon.StringExtensions;

namespace FenroNor.PlantProjectConfig.Configs.PRSettings
{

    /// <summary>
    ///  Settings for PlantReporter dependent from ProjectPath 
    /// </summary>
    [XmlRoot("PlantReporter")]
    public class PRSharedSettings : ConfigsBase
    {



        #region Attributes
        /// <summary>
        /// Written into SettingsVersion by the constructor, both AssignFrom methods, Load and every
        /// save, and passed to GetVersion when a file is read.
        /// </summary>
        public static readonly int _settingsVersion = 1;
        public static readonly Guid _settingsId = new Guid("eeeaa4fe-cd88-4873-a317-b3960a1865ff");

        /// <summary>
        /// Joined with PlantReporterConfigurationFolder in CalcFileName to give the settings file
        /// path.
        /// </summary>
        private const string SetupFileName = "PlantReporter.xml";

        /// <summary>
        /// Null until MakeSaveCopy first runs. Operator != treats a non-null object against null as
        /// different, so an object with no snapshot always counts as changed and is written on the
        /// next Save.
        /// </summary>
        private PRSharedSettings _saveCopy;

        /// <summary>
        /// Load and FromXmlFile replace this with the object they return, so Instance follows the
        /// most recent load.
        /// </summary>
        private static PRSharedSettings _instance;

        /// <summary>
        /// Relative path: it is used alone when no project folder is known, otherwise it is
        /// appended to the project folder.
        /// </summary>
        public static string PlantReporterConfigurationFolderBase = System.IO.Path.Combine("ACPlantTools", "PlantReporter");



        /// <summary>
        /// Static class reference anchor.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        /// <summary>
        /// Holds revision settings assigned through the setter. While it is null, the
        /// RevisionSettings getter tries to build them from RevisionDefinitionKey.
        /// </summary>
        private RevisionsSettings _revisionSettings;
        private string _revisionDefinitionKey;

        [XmlIgnore]
        public const bool UseVersionRevisionKeyDefault = true;

        #endregion Attributes

        #region Events


        /// <summary>
        /// Raised only by RaiseSettingsChanged, and never while IsLoading or IsCloning is set.
        /// </summary>
        public event EventHandler ReportFilesLocationTypeChangedEv;
        public event EventHandler ReportFilesCustomPathChangedEv;
        public event EventHandler ReportFilesProjectPathChangedEv;


        #endregion Events
        #region Properties

        /// <summary>
        /// If true, revision settings are taken from the VersionsRevisions configuration and are not serialized.
        /// </summary>
        [XmlIgnore]
        public bool UseVersionRevisionKey { get; set; } = true;

        #endregion Properties

        #region CTOR

        /// <summary>
        ///  CTOR
        /// </summary>
        public PRSharedSettings()
            : base(_settingsId, CalcFileName, _settingsVersion)
        {
            // The children get this object as their owner. Passing true skips
            // UpdateRevisionDefinitionKey, so a blank instance, such as the one Clone, Instance or
            // the deserializer creates, keeps a null key and does not pick a configuration.
            try
            {
                PlantDataSettings = new PRSettingsPlantData(this);
                ColorSettings = new SettingsColors(this);
                SettingsVersion = _settingsVersion;
                UpdateReferenceForProperties(true);
            }
            catch (Exception x)
            {
                // Logged, then rethrown so the caller still sees the failure.
                Log.Error(x.Message, x);
                throw;
            }
        }


        /// <summary>
        /// Runs the parameterless constructor first so the children exist, then AssignFrom replaces
        /// them with data from the user-level settings.
        /// </summary>
        public PRSharedSettings(PRSettings src)
            : this()
        {
            AssignFrom(src);
        }

        #endregion CTOR

        public static PRSharedSettings Instance
        {
            get
            {
                // The lazily created object has not been through key resolution or MakeSaveCopy.
                // Code that needs the file's content should call Load first.
                if (_instance == null)
                {
                    _instance = new PRSharedSettings();
                }
                return _instance;
            }
            // Lets other code in the assembly install an object without going through Load.
            internal set
            {
                _instance = value;
            }
        }

        [XmlElement(ElementName = "PlantData")]
        public PRSettingsPlantData PlantDataSettings { get; set; }

        #region Revisions
        #region RevisionSettings

        [XmlElement(ElementName = "Revisions")]
        public RevisionsSettings RevisionSettings
        {
            get
            {
                // Starts from the assigned value. If that is null and no configuration matches the
                // key, the getter returns null.
                RevisionsSettings revisionSettings = _revisionSettings;
                try
                {
                    // An explicitly assigned value always wins. Otherwise a new RevisionsSettings
                    // is built on every read and is not stored in _revisionSettings.
                    if (_revisionSettings == null && !string.IsNullOrWhiteSpace(RevisionDefinitionKey))
                    {
                        VersionsRevisionsSettings normalizedSettings = SettingsManager.Instance.VersionsRevisionsSettings;
                        if (normalizedSettings != null && normalizedSettings.Contains(RevisionDefinitionKey))
                        {
                            VersionsRevisions currentConfiguration = normalizedSettings[RevisionDefinitionKey];
                            //Revision settings are taken from the key and are not serialized
                            UseVersionRevisionKey = true;
                            // Writes this object's enabled flag into the configuration object held
                            // by SettingsManager, so the change is visible to everyone who reads
                            // that configuration.
                            currentConfiguration.RevisionDefinition.Enabled = RevisionDefinitionEnabled;
                            revisionSettings = new RevisionsSettings(this, currentConfiguration);
                        }
                    }

                    return revisionSettings;
                }
                catch (Exception x)
                {
                    Log.Error(x.Message, x);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Assigning a non-null value stops the getter from deriving settings from the
                    // key. Assigning null brings the key lookup back.
                    _revisionSettings = value;
                }
                catch (Exception x)
                {
                    Log.Error(x.Message, x);
                    throw;
                }
            }
        }

        /// <summary>
        /// If set Enabled property from RevisionDefinition is used
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeRevisionSettings()
        {
            // The Revisions element is written only when UseVersionRevisionKey is false. It
            // defaults to true, and the getter sets it to true whenever it resolves a key, so the
            // element is normally left out.
            return !UseVersionRevisionKey;
        }

        #endregion RevisionSettings
        #endregion revisions


        #region ColorSettings
        [XmlElement(ElementName = "Colors")]
        public SettingsColors ColorSettings { get; set; }

        /// <summary>
        /// Colors are serialized only if they are set and have to be written
        /// </summary>
        public bool ShouldSerializeColorSettings()
        {
            // Null colors are never written. Otherwise SettingsColors decides for itself whether
            // it has anything to write.
            return ColorSettings != null && ColorSettings.ShouldSerializeColors();
        }
        #endregion ColorSettings
        #region ShowRevisionDefinitionKeyChangedInfo

        /// <summary>
        /// Written only when false, because the default is true. The file therefore records only an
        /// opt-out from the key-changed notice.
        /// </summary>
        [XmlAttribute("showRevisionDefinitionKeyChangedInfo")]
        public bool ShowRevisionDefinitionKeyChangedInfo { get; set; } = true;

        public bool ShouldSerializeShowRevisionDefinitionKeyChangedInfo()
        {
            return !ShowRevisionDefinitionKeyChangedInfo;
        }
        #endregion ShowRevisionDefinitionKeyChangedInfo


        /// <summary>
        /// Written to the file together with the key, and only when a key is present.
        /// </summary>
        public bool RevisionDefinitionEnabled { get; set; } = true;

        public bool ShouldSerializeRevisionDefinitionEnabled()
        {
            return ShouldSerializeRevisionDefinitionKey();
        }

        public string RevisionDefinitionKey
        {
            get
            {
                return _revisionDefinitionKey;
            }
            set
            {
                _revisionDefinitionKey = value;
            }
        }

        /// <summary>
        /// Null, empty and whitespace-only keys are all left out of the XML.
        /// </summary>
        public bool ShouldSerializeRevisionDefinitionKey()
        {
            return !string.IsNullOrWhiteSpace(RevisionDefinitionKey);
        }


        /// <summary>
        /// Updates RevisionDefinitionKey property.
        /// If there are new Revision Definitions, the property relocates to current configured "PlantReporter" Definition (or the first Definition)
        /// </summary>
        /// <param name="saveIsNeeded">Returns, if the updated user setting should be saved to persistent memory (file in projects configuration folder). </param>

        /// <returns>Returns new RevisionDefinitionKey </returns>
        public string UpdateRevisionDefinitionKey(out bool saveIsNeeded)
        {
            // Example: the configurations are "A" and "B", ApplicationPR_Name is "B" and the key
            // is "C". The key becomes "B" and saveIsNeeded becomes true. Then finally sees "C"
            // changed to "B" and may show the notice. If the key was null, it is still replaced
            // and marked for saving, but no notice is shown.
            saveIsNeeded = false;
            string originalRevisionDefinitionKey = null;

            try
            {
                // The old value is copied before any change so that the finally block can tell
                // whether the key moved.
                originalRevisionDefinitionKey = StringExtensions.StringCopy(RevisionDefinitionKey);

                // With no configurations, or an empty set, the key is left as it is even if it
                // names nothing.
                if (Configurations != null && Configurations.Count > 0)
                {

                    if (string.IsNullOrEmpty(RevisionDefinitionKey) || !Configurations.ContainsKey(RevisionDefinitionKey))
                    {
                        // The preferred replacement is the configuration named after the
                        // PlantReporter application resource. If that name is absent, the first
                        // available key is used.
                        string prRevisionDefinitionKey = PlantToolsResources.ApplicationPR_Name;

                        if (string.IsNullOrWhiteSpace(prRevisionDefinitionKey) || !Configurations.ContainsKey(prRevisionDefinitionKey))
                        {

                            // Takes the first key in the dictionary's enumeration. The dictionary
                            // is non-empty here because of the Count check above.
                            RevisionDefinitionKey = Configurations.Keys.First();
                        }
                        else
                        {
                            RevisionDefinitionKey = prRevisionDefinitionKey;
                        }
                        saveIsNeeded = true;


                    }
                }

                return RevisionDefinitionKey;
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
                throw;
            }
            finally
            {
                // Runs on both the return path and the exception path. Because of the null check,
                // a key that starts out null never triggers the notice.
                if (originalRevisionDefinitionKey != null && !originalRevisionDefinitionKey.Equals(RevisionDefinitionKey))
                {
                    if (ShowRevisionDefinitionKeyChangedInfo)
                    {
                        string headerText = PlantReporter_VersionRevisionKey_Updated_Header;
                        string infoText = string.Format(PlantReporter_VersionRevisionKey_Updated_Content, originalRevisionDefinitionKey, RevisionDefinitionKey);
                        bool showCancel = true;
                        // Only the dialog's do-not-show-again flag is used. Whatever the user
                        // answers, the new key stays.
                        DoNotShowAgainFlagDialogResult result = GenericDialog.ShowInfo(1382, null, headerText, infoText, showCancel);
                        // Turning the notice off changes a serialized attribute, and saveIsNeeded
                        // is set below, so the choice reaches the file.
                        ShowRevisionDefinitionKeyChangedInfo = !result.DoNotShowAgainFlag;
                    }
                    saveIsNeeded = true;
                }
            }

        }


        [XmlIgnore]
        private Dictionary<string, VersionsRevisions> Configurations
        {
            get
            {

                // A new dictionary is built on every read, keyed by configuration Name. When names
                // repeat, the first configuration wins. The result is null when SettingsManager
                // supplies no settings or no list.
                Dictionary<string, VersionsRevisions> normalizedConfigurations = null;
                try
                {

                    VersionsRevisionsSettings normalizedSettings = SettingsManager.Instance.VersionsRevisionsSettings;
                    if (normalizedSettings != null && normalizedSettings.Configurations != null)
                    {
                        normalizedConfigurations = new Dictionary<string, VersionsRevisions>();
                        foreach (var item in normalizedSettings.Configurations)
                        {
                            if (!normalizedConfigurations.ContainsKey(item.Name))
                            {
                                normalizedConfigurations.Add(item.Name, item);
                            }
                        }
                    }

                    return normalizedConfigurations;
                }
                catch (Exception x)
                {
                    Log.Error(x.Message, x);
                    throw;
                }
            }
        }

        #region Save-Version
        /// <summary>
        /// Copy of the settings as saved to file.
        /// Used to check, if the settings were changed.
        /// In that case, the settings should be saved
        /// </summary>
        [XmlIgnore]
        public PRSharedSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }


        #endregion Save-Version


       
        #region Methods

        /// <summary>
        /// Returns, if there are any changes in this against SaveSettingsCopy (saved to settings file). 
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Uses the overloaded != operator, so only the fields checked in Compare count. A null
            // SaveCopy makes the result true.
            bool changed = false;

            try
            {



                changed = this != SaveCopy;




                if (!changed)
                {
                    // AreTablesMissing currently returns false, so the result depends only on the
                    // comparison.
                    changed = AreTablesMissing();

                }

                return changed;
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
                throw;
            }
        }


        /// <summary>
        /// Returns, whether or not obsolete or new tables to select from have to be written to Settings file
        /// </summary>
        /// <returns></returns>

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {

            return false;
        }


        /// <summary>
        /// Stores a copy of the current settings as the saved state.
        /// </summary>

        public void MakeSaveCopy()
        {
            // makeSaveCopy is passed on to the children's Clone methods, which is how they know
            // the copy is the saved state.
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public bool IsValid()
        {
            return true;
        }







        /// <summary>
        /// Create a copy of this session
        /// </summary>
        /// <param name="makeSaveCopy">if true, save copy of settings is created.</param>
        /// <returns></returns>
        public PRSharedSettings Clone(bool makeSaveCopy = false)
        {
            // The constructor builds default children, and AssignFrom then replaces them with
            // clones of this object's children.
            PRSharedSettings copiedSettings = new PRSharedSettings();
            try
            {
                copiedSettings.AssignFrom(this, makeSaveCopy);
                return copiedSettings;
            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);
                throw;
            }

        }


        /// <summary>
        ///  Assign properties from another AcPlant settings
        /// </summary>
        /// <param name="src">Source settings.</param>
        /// <param name="makeSaveCopy">if true, save copy of settings is created.</param>

        public void AssignFrom(PRSharedSettings src, bool makeSaveCopy = false)
        {
            // Both objects are marked as cloning so that setters called during the copy do not
            // raise change events. The finally block always clears the flags. src must not be
            // null, because it is used before the try.
            src.IsCloning = IsCloning = true;
            try
            {


                // Each child is deep-copied through its own Clone, and a null child stays null.
                // Explicitly assigned revision settings are not copied: the copy derives them from
                // the key and the enabled flag set below.
                PlantDataSettings = src.PlantDataSettings?.Clone(makeSaveCopy);



                RevisionDefinitionEnabled = src.RevisionDefinitionEnabled;
                RevisionDefinitionKey = StringExtensions.StringCopy(src.RevisionDefinitionKey);

                ColorSettings = src.ColorSettings?.Clone(makeSaveCopy);

                ShowRevisionDefinitionKeyChangedInfo = src.ShowRevisionDefinitionKeyChangedInfo;


                // The copy keeps the source's file name, so a save copy refers to the same file.
                SettingsFullFileName = StringExtensions.StringCopy(src.SettingsFullFileName);


                SettingsVersion = _settingsVersion;


            }
            catch (Exception x)
            {
                // The exception is logged but not rethrown. The caller gets the object with
                // whatever was assigned before the failure.
                Log.Error(x.Message, x);

            }
            finally
            {
                src.IsCloning = IsCloning = false;
            }
        }


        /// <summary>
        ///  Assign properties from PlantReporter settings
        /// </summary>
        /// <param name="src">Source settings.</param>
        /// <param name="makeSaveCopy">if true, save copy of settings is created.</param>

        public void AssignFrom(PRSettings src, bool makeSaveCopy = false)
        {
            // The same cloning guard as the other overload, applied to the user-level settings
            // object.
            src.IsCloning = IsCloning = true;
            try
            {


                PlantDataSettings = src.PlantDataSettings?.Clone(makeSaveCopy);
                // The plant data copied from the user-level settings has its project-relative path
                // normalised before it is stored here.
                PlantDataSettings?.NormalizeProjectRelativePath();


                //Revisions setting are set from VersionsRevisions key, so key have to be set before
                RevisionDefinitionEnabled = src.RevisionSettings.Activated;
                // The source's revision configuration is ignored and the key always starts as the
                // application name. UpdateReferenceForProperties then checks the key against the
                // available configurations and falls back to the first one. Colors and the notice
                // flag are not taken from src and keep the constructor's defaults.
                RevisionDefinitionKey = PlantToolsResources.ApplicationPR_Name;
                UpdateReferenceForProperties();

               

                // The file name comes from the current project path, not from the source object.
                SettingsFullFileName = StringExtensions.StringCopy(CalcFileName);


                SettingsVersion = _settingsVersion;


            }
            catch (Exception x)
            {
                Log.Error(x.Message, x);

            }
            finally
            {
                src.IsCloning = IsCloning = false;
            }
        }


        /// <summary>
        /// Returns, whether the settings have changes; project database changes are passed on in prjDbChanges.
        /// </summary>
        /// <param name="prj">Project that has to be accepted (upgrade accepted).</param>
        /// <param name="isLastPrj">Parameter indicated, that prj is last element of all projects, where the changes are applied to.</param>
        /// <param name="prjDbChanges">prjDbChanges is set to true, if project database should be updated (changes are persistent).</param>
        /// <param name="valueSave">Dictionary which can be used to store values across projects (eg. counter).</param>
        /// <returns>Returns true, if anything was changed, else false.</returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges,
            Dictionary<string, object> valueSave)
        {
            // The result is simply HasChanges. prjDbChanges is OR-ed with a local false, so the
            // caller's value comes back unchanged. prj, isLastPrj and valueSave are not read.
            bool changed = HasChanges();
            bool innerProjectDbChanges = false;


            prjDbChanges |= innerProjectDbChanges;
            return changed;
        }



        #region IsLoading, IsCloning, IsLoadingOrCloning
        /// <summary>
        /// If set, changes are not raised
        /// </summary>
        [XmlIgnore]
        public bool IsLoading { get; set; }

        [XmlIgnore]
        public bool IsCloning { get; set; }

        [XmlIgnore]
        public bool IsLoadingOrCloning
        {
            get
            {
                // RaiseSettingsChanged checks this to suppress events during deserialization or
                // copying.
                return IsLoading || IsCloning;
            }
        }

        #endregion IsLoading, IsCloning, IsLoadingOrCloning


        #region GetAdditionSettingFiles
        /// <summary>
        /// Returns a list of additional settings that belongs to this file (e.g. standard tables)
        /// </summary>
        /// <param name="additionalSettingFiles">List of additional settings to the settings with the give key</param>
        /// <param name="forDownload">If true, additional settings, that were stored in Settings folder are also added</param>
        /// <returns>Returns if list already contained the given Keys </returns>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            // Adds nothing to the list and always reports false.
            return false;
        }


        #endregion


        #region Compare,  Equals,  GetHashCode
        public bool Compare(PRSharedSettings second)
        {
            // The cast to object makes this a reference null check instead of a call to the
            // overloaded operator.
            if ((object)second == null) return false;


            // Child settings are compared with their own types' != operators.
            if (PlantDataSettings != second.PlantDataSettings)
            {
                return false;
            }




            // Keys are compared as ordinal strings, so null and "" count as different.
            // SettingsFullFileName, SaveCopy, UseVersionRevisionKey and assigned revision settings
            // are not compared. Two objects that differ only in file name are therefore equal.
            if (RevisionDefinitionEnabled != second.RevisionDefinitionEnabled ||
                 RevisionDefinitionKey != second.RevisionDefinitionKey)
            {
                return false;
            }
            if (ColorSettings != second.ColorSettings)
            {
                return false;
            }

            if (ShowRevisionDefinitionKeyChangedInfo != second.ShowRevisionDefinitionKeyChangedInfo)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) and serves the == and != operators. Two nulls are
        /// equal and one null is unequal. A non-null argument of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;

            return ((PRSharedSettings)first).Compare((PRSharedSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;

            PRSharedSettings secondProject = second as PRSharedSettings;
            // The object cast again avoids recursing into the overloaded operator.
            if ((object)secondProject == null)
            {
                return false;
            }
            return Compare(secondProject);
        }

        public static bool operator ==(PRSharedSettings first, PRSharedSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PRSharedSettings first, PRSharedSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Mixes the same fields that Compare checks, so objects that compare equal get the
            // same hash.
            int hash = 7 * 3;

            // The lifted ^ on a nullable int gives null when PlantDataSettings is null, and ??
            // then sets hash to 0, discarding the seed. Example: 21 with null plant data becomes
            // 0.
            hash = (hash ^ PlantDataSettings?.GetHashCode()) ?? 0;



            // The enabled flag and key are folded in with multiply-by-3 and XOR. A null, empty or
            // whitespace key contributes 0.
            hash = ((hash * 3 ^ RevisionDefinitionEnabled.GetHashCode()) * 3 ^
                         (string.IsNullOrWhiteSpace(RevisionDefinitionKey) ? 0 : RevisionDefinitionKey.GetHashCode())) * 3;

            // Same null pattern as for plant data: null colors reset the accumulated hash to 0
            // before the last term is added.
            hash = (hash ^ ColorSettings?.GetHashCode()) ?? 0;

            return (hash * 3 ^ ShowRevisionDefinitionKeyChangedInfo.GetHashCode());



        }

        #endregion


        #region Path
        /// <summary>
        /// Returns Path of PlantReporter settings configurationfolder of project
        /// </summary>
        [XmlIgnore]

        public static string PlantReporterConfigurationFolder
        {
            get
            {

                // Read on every access, so the folder follows whatever project folder path is
                // current at that moment.
                string projectFolderPath = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(projectFolderPath))
                    return PlantReporterConfigurationFolderBase;

                return System.IO.Path.Combine(projectFolderPath, PlantReporterConfigurationFolderBase);
            }
        }


        /// <summary>
        /// Set by the getter on each successful computation and by the internal setter.
        /// </summary>
        private static string _fileName = null;

        /// <summary>
        /// Returns full filename of PlantReporter settings
        /// </summary>
        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                // Recomputed on every read. Any exception while combining the path returns null,
                // which Save treats as nothing to write.
                try
                {
                    _fileName = System.IO.Path.Combine(PlantReporterConfigurationFolder, SetupFileName);
                }
                catch (Exception)
                {

                    return null;
                }

                return _fileName;
            }
            internal set
            { _fileName = value; }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get
            {
                // Another name for the base class's SettingsFullFileName.
                return SettingsFullFileName;
            }
            set
            {

                SettingsFullFileName = value;
            }
        }



        #endregion Path


        #region Load-Save


        /// <summary>
        /// Loads SettingsFile 
        /// </summary>
        /// <returns></returns>
        public PRSharedSettings Load(string setupFilePath = null)
        {
            // Returns a new object and installs it as Instance. This object's own properties are
            // not changed.
            PRSharedSettings newSettings = null;


            if (string.IsNullOrWhiteSpace(setupFilePath))
            {
                // With no path given, the project's settings file is used.
                setupFilePath = CalcFileName;
            }


            if (FileExists(setupFilePath))
            {
                // FromXmlFile already saves when needed, snapshots and sets Instance. The lines
                // below repeat the version and snapshot steps.
                newSettings = FromXmlFile(setupFilePath, true);
            }
            else
            {
                // When the file is missing, settings are derived from the user-level PlantReporter
                // settings.
                newSettings = new PRSharedSettings(SettingsManager.Instance.PRSettings)
                {
                    SettingsFullFileName = setupFilePath
                };

                // Save always writes to CalcFileName, not to setupFilePath. With no snapshot yet,
                // the comparison in ToXmlFileInternal forces the write.
                newSettings.Save();
            }



            if (newSettings != null)
            {


                newSettings.SettingsVersion = _settingsVersion;
                // Taking the snapshot after the version is set leaves HasChanges false right after
                // loading.
                newSettings?.MakeSaveCopy();
            }

            _instance = newSettings;
            return newSettings;
        }


        /// <summary>
        /// Deserialize settings from Xml-File to this
        /// </summary>
        /// <param name="fileName">Name of the Xml-File</param>
        public PRSharedSettings FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            PRSharedSettings newSettings = null;


            if (FileExists(fileName))
            {
                // The base class checks the file against the current settings version before it is
                // deserialized.
                GetVersion(fileName, _settingsVersion);
            }



            bool settingsChanged = false;

            if (FileExists(fileName))
            {
                // The generic base reader deserializes the file. The children it creates are then
                // rewired to this new object below.
                newSettings = FromXmlFile<PRSharedSettings>(fileName);
            }
            else
            {

                // A missing file leads to settings built from the user-level PRSettings, and the
                // flag makes sure they are written.
                newSettings = new PRSharedSettings(SettingsManager.Instance.PRSettings);

                if (newSettings == null)
                {
                    newSettings = new PRSharedSettings();
                }
                settingsChanged = true;
            }


            // True when the key was filled in or replaced, so that correction is saved right away.
            settingsChanged |= newSettings.UpdateReferenceForProperties();



            // Whatever file was read, the object is tied to the project's computed path, and later
            // saves go there. calledFromLoad is not read.
            newSettings.SettingsFullFileName = fileName = CalcFileName;
            if (settingsChanged)
            {
                // SaveCopy is still null on a freshly created object, so this write always
                // happens.
                newSettings.Save();
            }
            newSettings.MakeSaveCopy();
            _instance = newSettings;
            return newSettings;
        }



        /// <summary>
        /// Optionally resolves the key, which can show the key-changed dialog, then points each
        /// child's owner at this shared object and clears its PRSettings owner. The returned flag
        /// is the saveIsNeeded result of the key update and is false when ignoreKey is true.
        /// </summary>
        private bool UpdateReferenceForProperties(bool ignoreKey = false)
        {
            bool revisionDefinitioKeyWasNull = false;
            if (!ignoreKey)
            {
                UpdateRevisionDefinitionKey(out revisionDefinitioKeyWasNull);
            }

            if (PlantDataSettings != null)
            {
                PlantDataSettings.PRSettings = null; PlantDataSettings.PRSharedSettings = this;
            }

            if (ColorSettings != null)
            {
                ColorSettings.PRSettings = null; ColorSettings.PRSharedSettings = this;
            }

            // Reading RevisionSettings may build a new object from the key and update the shared
            // configuration's Enabled flag as a side effect.
            if (RevisionSettings != null)
            {
                RevisionSettings.PRSettings = null; RevisionSettings.PRSharedSettings = this;
            }

            return revisionDefinitioKeyWasNull;
        }




        /// <summary>
        /// Always writes to the file path computed from the current project, not to
        /// SettingsFullFileName. It does nothing when no path can be computed.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (!string.IsNullOrEmpty(CalcFileName))
            {
                ToXmlFileInternal(CalcFileName, false, forceSave);
            }
        }




        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            // SettingsVersion is not part of Compare, so setting it here does not by itself make
            // the object differ from the snapshot.
            SettingsVersion = _settingsVersion;


            // Writes only when forced or when the object differs from its snapshot. setAccessToAll
            // is not read.
            if (forceSave
                || this != _saveCopy)
            {
                try
                {
                    ToXmlFile(this, fileName);
                    // Refreshing the snapshot after a successful write makes HasChanges false
                    // until the next edit. If the write fails, the old snapshot is kept.
                    MakeSaveCopy();
                }
                catch (Exception x)
                {
                    Log.Error(@"[Save] - ex", x);

                    throw;
                }
            }
        }



        #endregion Load-Save
        #region RaiseSettingsChanged


        internal void RaiseSettingsChanged(SettingsChangeType changeType)
        {

            // No events are raised while settings are being deserialized or copied.
            if (IsLoadingOrCloning)
            {
                return;
            }


            // Handlers run synchronously with this object as sender. Change types not listed here
            // raise nothing.
            switch (changeType)
            {
                case SettingsChangeType.PlantReportFilesLocationTypeChanged:
                    ReportFilesLocationTypeChangedEv?.Invoke(this, EventArgs.Empty);
                    break;

                case SettingsChangeType.PlantReportFilesProjectPathChanged:
                    ReportFilesProjectPathChangedEv?.Invoke(this, EventArgs.Empty);


                    break;

                case SettingsChangeType.PlantReportFilesCustomPathChanged:
                    ReportFilesCustomPathChangedEv?.Invoke(this, EventArgs.Empty);
                    break;

            }

        }
        #endregion RaiseSettingsChanged

        #endregion Methods



    }
}
