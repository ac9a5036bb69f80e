/*
 * Holds the version-1 link settings between a PID class and a P3D class, and reads and writes them
 * as XML. The version-2 class uses it to read older files before converting them. Load
 * deserialises through the lazily created Instance, names the object after its file and snapshots
 * it in SaveCopy. Save writes only when the object differs from that snapshot. Equality covers
 * every field except Name, plus the ordered property map. The static IsLoading flag lets
 * deserialisation set class names without clearing that map.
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

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig.V1
{
    using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1;

    public class NonSpecDrivenLinkConfiguration : SpecDrivenBaseConfiguration
    {
        #region Constructors

        /// <summary>
        /// Every construction, including clones and save copies, replaces the static Instance. A
        /// new object gets a random Id, an empty map and an enabled link.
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
        #endregion

        #region Static

        /// <summary>
        /// The version-2 class routes files whose stored version is below 2 through this class.
        /// </summary>
        public const int ActualSettingsVersion = 1;

        /// <summary>
        /// Fixed identifier for the base constructor, distinct from the version-2 class's
        /// identifier.
        /// </summary>
        public static readonly System.Guid _settingsId = new System.Guid("b0c3f531-1a4b-410a-8222-22d603e70e6a");

        private static NonSpecDrivenLinkConfiguration _settings;

        private static ILog Log => LogHelper.Log();

        private NonSpecDrivenLinkConfiguration _saveCopy;
        #endregion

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
        /// Without an XmlAttribute, Id is read and written as an element.
        /// </summary>
        public override string Id { get; set; }

        /// <summary>
        /// Serialised under the element name Disabled while wrapping the base IsLinkDisabled flag.
        /// </summary>
        [XmlElement(ElementName = "Disabled")]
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
                // During a static load the value is stored directly so the map read from the same
                // file survives; otherwise a changed name clears the map.
                if (IsLoading)
                {
                    _pidClassName = value;
                    return;
                }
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
                // Follows the same rule as PIDClassName.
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
        /// Case-insensitive invariant match; a null PIDClassName gives false.
        /// </summary>
        [XmlIgnore]
        public bool IsEquipmentConfig => String.Equals(PIDClassName, "Equipment", StringComparison.InvariantCultureIgnoreCase);
        [XmlIgnore]
        public bool IsNozzleConfig => String.Equals(PIDClassName, "Nozzles", StringComparison.InvariantCultureIgnoreCase);


        /// <summary>
        /// Excluded from XML, so each loaded object gets a new random value. Because Compare
        /// includes it, two loads of one file are unequal, while a clone, which copies it, stays
        /// equal.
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

        public override bool GetAdditionalSettingFiles(ref List<String> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
        #endregion ISettingsAdditionalFiles

        #region Compare

        /// <summary>
        /// Name is not compared here. The other fields, the data Guid and the map, matched by
        /// position, must agree.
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
                NonSpecDrivenLinkConfigurationDataGuid != second.NonSpecDrivenLinkConfigurationDataGuid)
            {
                return false;
            }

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

                // Pairs are matched by index, so reordering makes the objects unequal. Each pair
                // needs the same PropertyPairGuid and must pass PropertyPair's != test.
                for (int i = 0; i < PIDToP3DPropertiesMap.Count; i++)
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
        /// Both null gives true and one null gives false. Otherwise first is cast, which throws
        /// InvalidCastException for another type.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == (object)null && second == (object)null)
            {
                return true;
            }
            return ((first == (object)null || second == (object)null) ? false : ((NonSpecDrivenLinkConfiguration)first).Compare((NonSpecDrivenLinkConfiguration)second));
        }

        public override bool Equals(object second)
        {
            if (second == (object)null)
            {
                return false;
            }
            return second is NonSpecDrivenLinkConfiguration && Compare(second as NonSpecDrivenLinkConfiguration);
        }
        public static bool operator ==(NonSpecDrivenLinkConfiguration first, NonSpecDrivenLinkConfiguration second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(NonSpecDrivenLinkConfiguration first, NonSpecDrivenLinkConfiguration second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Each step computes (hash * 3) ^ value from the seed 7, so Version 1 gives 21 ^ 1 = 20.
        /// An empty or null map only multiplies by 3.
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
        /// Snapshot excluded from XML; Save skips writing while the object equals it.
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
            // The new object becomes Instance through its constructor before AssignFrom overwrites
            // its Id, data Guid and other fields.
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

            // A null source map keeps the target's current list. Otherwise pairs are cloned one by
            // one, and null entries stay null.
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
        /// Load a Non-SpecDrivenLinkConfiguration.config.xml file
        /// </summary>
        public static NonSpecDrivenLinkConfiguration Load(string fullFileName) 
        {

            try
            {
                // Raised so the class-name setters do not clear the map during deserialisation;
                // the finally block resets it even when an exception propagates.
                IsLoading = true;

                // There is no existence check or catch here, so a missing or malformed file throws
                // to the caller; the version-2 Load catches and logs it.
                NonSpecDrivenLinkConfiguration settings = Instance.FromXmlFile<NonSpecDrivenLinkConfiguration>(fullFileName);
                // Only the last extension is removed, so "Pumps.config.xml" becomes
                // "Pumps.config".
                settings.Name = Path.GetFileNameWithoutExtension(fullFileName);
                settings.IsLoaded = true;
                // The snapshot makes an immediate Save write nothing until a field changes.
                settings.MakeSaveCopy();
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
        public override string Save()
        {
            // The path is returned but, unlike in the version-2 Save, not stored in
            // SettingsFullFileName.
            string xmlFileName = GetFileName(Name);
            // An object with no snapshot compares unequal to null and is written.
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
                    // Logged and rethrown, which leaves SaveCopy unchanged.
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
            return xmlFileName;
        }

        /// <summary>
        /// Create a new configuration with all new Guids
        /// </summary>
        public static NonSpecDrivenLinkConfiguration CreateNew()
        {
            return new NonSpecDrivenLinkConfiguration();
        }

        /// <summary>
        /// The source for the lists is changing (clear it to force new constructed ones)
        /// </summary>
        private void ClearLists()
        {
            // Clears the list in place; the map must not be null.
            PIDToP3DPropertiesMap.Clear();
        }

        /// <summary>
        /// Give it a beautifull name for the logger
        /// </summary>
        public override string ToString()
        {
            // Same layout as the version-2 text but without the version number.
            return $"{base.ToString()} <{NonSpecDrivenLinkConfigurationDataGuid.ToString()}>," +
                    $" <{Name}>, <{LinkDisabled.ToString()}>";
        }

    }
}
