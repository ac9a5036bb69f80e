/*
 * Holds the version-2 settings for a link between a PID class and a P3D class, and reads and
 * writes them as an XML file. Load checks the file's stored version. Older files are read through
 * the V1 class, converted by the private constructor and the V1 AssignFrom overload, then saved
 * once in the new format. Load, Clone and Save all end by refreshing SaveCopy, a deep snapshot
 * that Save compares against so that an unchanged object is not rewritten. Equality is value-based
 * over all fields and the ordered property map. The static IsLoading flag lets deserialisation set
 * class names without clearing that map.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig
{
    public class NonSpecDrivenLinkConfiguration : SpecDrivenBaseConfiguration
    {

        #region Constructors

        /// <summary>
        /// Each construction assigns itself to the static Instance, so the newest object built,
        /// including clones and save copies, is what Instance returns. A new object starts with a
        /// random Id, an empty property map and the link enabled.
        /// </summary>
        public NonSpecDrivenLinkConfiguration()
            : base(_settingsId, _settingsFullFileName, ActualSettingsVersion)
        {
            Instance = _settings = this;
            Version = ActualSettingsVersion;
            SettingsVersion = Version;
            Id = System.Guid.NewGuid().ToString();
            PIDToP3DPropertiesMap = new List<PropertyPair>();
            LinkDisabled = false;
        }
        /// <summary>
        /// Chains to the default constructor first, so defaults exist before AssignFrom overwrites
        /// them. IsCloning is raised on both source and target for the copy and lowered afterwards.
        /// </summary>
        private NonSpecDrivenLinkConfiguration(V1.NonSpecDrivenLinkConfiguration src) : this()
        {
            src.IsCloning = IsCloning = true;
            AssignFrom(src as V1.NonSpecDrivenLinkConfiguration);
            SettingsVersion = ActualSettingsVersion;
            src.IsCloning = IsCloning = false;
        }
        #endregion

        #region Static

        public const int ActualSettingsVersion = 2;

        /// <summary>
        /// Fixed identifier passed to the base constructor; it differs from the identifier of the
        /// V1 class.
        /// </summary>
        public static readonly System.Guid _settingsId = new System.Guid("7683ffef-7290-4d0c-972e-39a0727c93ae");

        private static NonSpecDrivenLinkConfiguration _settings;

        private static ILog Log => LogHelper.Log();

        private NonSpecDrivenLinkConfiguration _saveCopy;
        #endregion

        /// <summary>
        /// The getter creates an object lazily only if no constructor has run yet; any later
        /// construction replaces it.
        /// </summary>
        public static NonSpecDrivenLinkConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NonSpecDrivenLinkConfiguration();
                }
                return _instance;
            }
            internal set => _instance = value;
        }

        private static NonSpecDrivenLinkConfiguration _instance;

        public override ConfigurationType LinkConfigType => ConfigurationType.NonSpecDriven;

        [XmlIgnore]
        public override string Name { get; set; }

        /// <summary>
        /// Id is written as an XML attribute here, while the V1 class reads and writes it as an
        /// element.
        /// </summary>
        [XmlAttribute]
        public override string Id { get; set; }

        /// <summary>
        /// Wraps the base IsLinkDisabled flag. With no XML attribute it is serialised as an element
        /// named LinkDisabled, whereas V1 files use the name Disabled.
        /// </summary>
        public bool LinkDisabled
        {
            get => IsLinkDisabled; set => IsLinkDisabled = value;
        }

        private string _pidClassName;
        public string PIDClassName
        {
            get
            {
                return _pidClassName;
            }
            set
            {
                // During a static load the value is stored as-is, so deserialising a class name
                // does not wipe the property map read from the same file.
                if (IsLoading)
                {
                    _pidClassName = value;
                    return;
                }
                // Outside loading, a different class name empties PIDToP3DPropertiesMap because
                // its pairs belong to the old class; assigning the same value keeps the map.
                if (_pidClassName != value)
                {
                    _pidClassName = value;
                    ClearLists();
                }
            }
        }

        private string _p3dClassName;
        public string P3DClassName
        {
            get
            {
                return _p3dClassName;
            }
            set
            {
                // Follows the same rule as PIDClassName: a load stores the value directly, and any
                // real change clears the property map.
                if (IsLoading)
                {
                    _p3dClassName = value;
                    return;
                }
                if (_p3dClassName != value)
                {
                    _p3dClassName = value;
                    ClearLists();
                }
            }
        }
        public string P3D_PIDPnPIDProperty { get; set; }

        public List<PropertyPair> PIDToP3DPropertiesMap { get; set; }
        public int Version { get; set; }

        /// <summary>
        /// Matches case-insensitively with the invariant culture, so "equipment" gives true and a
        /// null PIDClassName gives false.
        /// </summary>
        [XmlIgnore]
        public bool IsEquipmentConfig => String.Equals(PIDClassName, "Equipment", StringComparison.InvariantCultureIgnoreCase);

        [XmlIgnore]
        public bool IsNozzleConfig => String.Equals(PIDClassName, "Nozzles", StringComparison.InvariantCultureIgnoreCase);


        /// <summary>
        /// This value is not serialised, so each constructed or loaded object gets a new random
        /// value. AssignFrom copies it, so a clone compares equal to its source. Because Compare
        /// includes it, two separate loads of one file compare unequal.
        /// </summary>
        private System.Guid _nonSpecDrivenLinkConfigurationDataGuid = System.Guid.NewGuid();
        [XmlIgnore]
        public System.Guid NonSpecDrivenLinkConfigurationDataGuid
        {
            get => _nonSpecDrivenLinkConfigurationDataGuid;
            set => _nonSpecDrivenLinkConfigurationDataGuid = value;
        }

        [XmlIgnore]
        public bool HasErrors => false;

        #region ISettingsAdditionalFiles

        /// <summary>
        /// Reports no additional files and leaves the passed list unchanged.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<String> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
        #endregion ISettingsAdditionalFiles

        #region Compare

        /// <summary>
        /// Returns true only when the scalar fields, Name and the data Guid match, and both maps
        /// are null or hold equal pairs in the same order. The null test runs through operator ==,
        /// whose both-null case returns true.
        /// </summary>
        public bool Compare(NonSpecDrivenLinkConfiguration second)
        {
            if (second == (NonSpecDrivenLinkConfiguration)null)
            {
                return false;
            }

            if (Version != second.Version || Id != second.Id ||
                PIDClassName != second.PIDClassName ||
                P3DClassName != second.P3DClassName ||
                P3D_PIDPnPIDProperty != second.P3D_PIDPnPIDProperty ||
                P3D_PIDPnPIDProperty != second.P3D_PIDPnPIDProperty ||
                LinkDisabled != second.LinkDisabled ||
                NonSpecDrivenLinkConfigurationDataGuid != second.NonSpecDrivenLinkConfigurationDataGuid ||
                Name != second.Name)
            {
                return false;
            }

            // A null map never equals a non-null one, even an empty one.
            if (PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap == null ||
                PIDToP3DPropertiesMap == null && second.PIDToP3DPropertiesMap != null)
            {
                return false;
            }

            if (PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap != null)
            {
                if (PIDToP3DPropertiesMap.Count != second.PIDToP3DPropertiesMap.Count)
                {
                    return false;
                }

                // The comparison is positional, so the same pairs in a different order make the
                // configurations unequal. Each position needs the same PropertyPairGuid and must
                // pass PropertyPair's != test.
                for (int 
                    i = 0; i < PIDToP3DPropertiesMap.Count; i++)
                {
                    PropertyPair propertyPair = PIDToP3DPropertiesMap[i];
                    PropertyPair other = second.PIDToP3DPropertiesMap[i];
                    
                    if (propertyPair.PropertyPairGuid != other.PropertyPairGuid)
                    {
                        return false;
                    }
                    if (other == (PropertyPair)null
                        || propertyPair != other)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Both null gives true and exactly one null gives false. Otherwise first is cast to this
        /// type, which throws InvalidCastException for any other type, and Compare decides.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == (object)null && second == (object)null)
            {
                return true;
            }
            return ((first == (object)null || second == (object)null) ? false : ((NonSpecDrivenLinkConfiguration)first).Compare((NonSpecDrivenLinkConfiguration)second));
        }

        /// <summary>
        /// A null argument or an object of another type gives false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == (object)null)
            {
                return false;
            }
            return second is NonSpecDrivenLinkConfiguration && Compare(second as NonSpecDrivenLinkConfiguration);
        }
        /// <summary>
        /// Tests value equality, not reference equality, so code that needs identity must use
        /// ReferenceEquals.
        /// </summary>
        public static bool operator ==(NonSpecDrivenLinkConfiguration first, NonSpecDrivenLinkConfiguration second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(NonSpecDrivenLinkConfiguration first, NonSpecDrivenLinkConfiguration second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Each step computes (hash * 3) ^ value, because * binds tighter than ^. From the seed 7,
        /// Version 2 gives 21 ^ 2 = 23. An empty or null map only multiplies by 3. Name is left
        /// out, which still keeps equal objects on equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;

            hash = hash * 3 ^ Version.GetHashCode();
            hash = hash * 3 ^ (Id != null ? Id.GetHashCode() : 0);
            hash = hash * 3 ^ (PIDClassName != null ? PIDClassName.GetHashCode() : 0);
            hash = hash * 3 ^ (P3DClassName != null ? P3DClassName.GetHashCode() : 0);
            hash = hash * 3 ^ (P3D_PIDPnPIDProperty != null ? P3D_PIDPnPIDProperty.GetHashCode() : 0);
            hash = hash * 3 ^ (P3D_PIDPnPIDProperty != null ? P3D_PIDPnPIDProperty.GetHashCode() : 0);
            hash = hash * 3 ^ LinkDisabled.GetHashCode();

            if (PIDToP3DPropertiesMap != null && PIDToP3DPropertiesMap.Count > 0)
            {
                foreach (PropertyPair PIDToP3DProperties in PIDToP3DPropertiesMap)
                {
                    hash = hash * 3 ^ PIDToP3DProperties.GetHashCode();
                }
            }
            else
            {
                hash = hash * 3 ^ 0;
            }

            hash = hash * 3 ^ NonSpecDrivenLinkConfigurationDataGuid.GetHashCode();

            return hash;
        }

        #endregion

        /// <summary>
        /// Holds the snapshot of the last loaded or saved state and is excluded from XML.
        /// </summary>
        [XmlIgnore]
        public NonSpecDrivenLinkConfiguration SaveCopy {  get => _saveCopy; set => _saveCopy = value; }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Create a clone from this
        /// </summary>
        public NonSpecDrivenLinkConfiguration Clone(bool makeSaveCopy = false)
        {
            // Through its constructor the new object also becomes the static Instance before
            // AssignFrom replaces its Id, data Guid and other fields with the source's.
            NonSpecDrivenLinkConfiguration clon = new NonSpecDrivenLinkConfiguration();
            clon.IsCloning = IsCloning = true;
            clon.AssignFrom(this, makeSaveCopy);
            clon.IsCloning = IsCloning = false;
            return clon;
        }

        /// <summary>
        /// Fills itself with values from the given source
        /// </summary>
        public void AssignFrom(NonSpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            Version = src.Version;
            Id = src.Id.StringCopy();
            Name = src.Name.StringCopy();

            PIDClassName = src.PIDClassName.StringCopy();
            P3DClassName = src.P3DClassName.StringCopy();
            P3D_PIDPnPIDProperty = src.P3D_PIDPnPIDProperty.StringCopy();

            LinkDisabled = src.LinkDisabled;

            // When the source map is null, the existing map (an empty list for a new object) is
            // kept rather than set to null. Otherwise each pair is cloned, and null entries stay
            // null.
            if (src.PIDToP3DPropertiesMap != null)
            {
                PIDToP3DPropertiesMap = new List<PropertyPair>();
                foreach (PropertyPair PIDToP3DprtyPair in src.PIDToP3DPropertiesMap)
                {
                    PIDToP3DPropertiesMap.Add(PIDToP3DprtyPair?.Clone());
                }
            }

            NonSpecDrivenLinkConfigurationDataGuid = src.NonSpecDrivenLinkConfigurationDataGuid;
        }

        /// <summary>
        /// Carries each field over by name and turns each V1 PropertyPair into a current
        /// PropertyPair through CloneAs(false). Version keeps the V1 value until Load stamps it to
        /// 2.
        /// </summary>
        public void AssignFrom(V1.NonSpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            Version = src.Version;
            Id = src.Id.StringCopy();
            Name = src.Name.StringCopy();

            PIDClassName = src.PIDClassName.StringCopy();
            P3DClassName = src.P3DClassName.StringCopy();
            P3D_PIDPnPIDProperty = src.P3D_PIDPnPIDProperty.StringCopy();

            LinkDisabled = src.LinkDisabled;

            if (src.PIDToP3DPropertiesMap != null)
            {
                PIDToP3DPropertiesMap = new List<PropertyPair>();
                foreach (SpecDrivenConfig.V1.PropertyPair PIDToP3DprtyPair in src.PIDToP3DPropertiesMap)
                {
                    PIDToP3DPropertiesMap.Add(PIDToP3DprtyPair?.CloneAs(false));
                }
            }

            NonSpecDrivenLinkConfigurationDataGuid = src.NonSpecDrivenLinkConfigurationDataGuid;
            SettingsVersion = ActualSettingsVersion;
        }

        /// <summary>
        /// Load a Non-SpecDrivenLinkConfiguration.config.xml file
        /// The V1.Non-SpecDrivenLinkConfiguration has to be loaded in case of a previous version below 2
        /// </summary>
        public static NonSpecDrivenLinkConfiguration Load(string filePath)
        {
            NonSpecDrivenLinkConfiguration settings = null;
            bool convert = false;

            try
            {
                // Raised for the whole load so the class-name setters keep deserialised values
                // without clearing the map; the finally block lowers it even on return or throw.
                IsLoading = true;
                int previousVersion = -1;
                try
                {
                    // A missing file leaves settings null, so the method returns null.
                    if (ConfigsBase.FileExists(filePath))
                    {
                        // For example, a stored version of 1 is below 2 and takes the conversion
                        // branch, while version 2 or higher is deserialised directly.
                        previousVersion = ConfigsBase.GetVersion(filePath, ActualSettingsVersion);

                        if (previousVersion < ActualSettingsVersion)
                        {
                            V1.NonSpecDrivenLinkConfiguration preConfigs = V1.NonSpecDrivenLinkConfiguration.Load(filePath);

                            if (preConfigs != (V1.NonSpecDrivenLinkConfiguration)null)
                            {
                                settings = new NonSpecDrivenLinkConfiguration(preConfigs);
                                convert = true;
                            }
                        }
                        else
                        {
                            settings = Instance.FromXmlFile<NonSpecDrivenLinkConfiguration>(filePath);
                            settings.IsLoaded = true;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any read or conversion failure is logged and the method carries on, so a
                    // failed load returns null instead of throwing.
                    Log.Error("[Load] - ex", ex);
                }
                if (settings != (NonSpecDrivenLinkConfiguration)null)
                {
                    settings.Version = settings.SettingsVersion = ActualSettingsVersion;

                    // Name comes only from the file name, and only the last extension is removed:
                    // "Pumps.config.xml" gives "Pumps.config".
                    settings.Name = Path.GetFileNameWithoutExtension(filePath);

                    // A converted object has no save copy yet, so Save treats it as changed and
                    // rewrites the file in version-2 format before the snapshot is taken.
                    if (convert)
                    {
                        settings.Save(previousVersion);
                    }

                    settings?.MakeSaveCopy();
                }
                if (settings != (NonSpecDrivenLinkConfiguration)null)
                {
                    settings.IsLoaded = true;
                    settings.MakeSaveCopy();
                }

                return settings;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Save the configuration to a XML- file.
        /// </summary>
        public override string Save(int previousVersion = -1)
        {
            // The path is derived from Name and stored in SettingsFullFileName before the change
            // check, so the returned path is set even when nothing is written.
            string xmlFileName = SettingsFullFileName = GetFileName(Name);
            // With no snapshot yet, comparing against null gives true and the file is written.
            if (this != _saveCopy)
            {

                try
                {
                    SettingsVersion = Version = ActualSettingsVersion;

                    this.ToXmlFile<NonSpecDrivenLinkConfiguration>(this, xmlFileName);
                    MakeSaveCopy();
                }
                catch (System.Exception ex)
                {
                    // The error is logged and rethrown, so SaveCopy keeps its earlier state.
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
            return SettingsFullFileName;
        }

        /// <summary>
        /// Create a new configuration with all new Guids
        /// </summary>
        public static NonSpecDrivenLinkConfiguration CreateNew()
        {
            // Equivalent to the default constructor: the result gets a new Id, a new data Guid and
            // an empty map, and it becomes Instance.
            return new NonSpecDrivenLinkConfiguration();
        }

        /// <summary>
        /// The source for the lists is changing (clear it to force new constructed ones)
        /// </summary>
        private void ClearLists()
        {
            // Clears the list in place, so any other holder of the same list sees it empty; the
            // map must not be null.
            PIDToP3DPropertiesMap.Clear();
        }

        /// <summary>
        /// Give it a beautifull name for the logger
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()} <{NonSpecDrivenLinkConfigurationDataGuid.ToString()}>" +
                    $" (V{ActualSettingsVersion}), <{Name}>, <{LinkDisabled.ToString()}>";
        }

    }
}
