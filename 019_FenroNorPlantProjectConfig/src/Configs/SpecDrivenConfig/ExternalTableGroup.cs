/*
 * Holds an external table or entity name and its entity type as an XML-serializable settings
 * group, with value equality, cloning and a saved copy. Both setters read the shared parent
 * configuration. While IsBaseAction is true the value is stored as given; otherwise a changed
 * value is stored and the parent's ClearLists is called. UsedExternalColumns reads the parent's
 * class-spec columns and mapped columns to list the external columns in use. Because the setters
 * dereference ParentConfiguration, a parent must be set before deserializing, cloning or calling
 * AssignFrom.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;


namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Holds the edited ExternalTable definition
    /// 
    /// </summary>
    
    [XmlRoot(ElementName = "ExternalTable")]
    public class ExternalTableGroup
    {
        #region Private field declarations

        /// <summary>
        /// Logger obtained from LogHelper on each access.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Holds a copy of the saved group
        /// </summary>
        private ExternalTableGroup _saveCopy = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Static, so every ExternalTableGroup reads and replaces the same parent configuration.
        /// </summary>
        private static SpecDrivenLinkConfig.SpecDrivenLinkConfiguration _parentConfiguration = null;

        /// <summary>
        /// Leaves the field defaults in place: table name EngineeringItems and entity type Table.
        /// </summary>
        public ExternalTableGroup()
        {
        }
        /// <summary>
        /// AssignFrom runs the property setters, which read the shared parent configuration, so the
        /// parent must already be set before this constructor runs.
        /// </summary>
        public ExternalTableGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            AssignFrom(src);
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// A new random Guid for each instance; it is not serialized and is not part of equality.
        /// </summary>
        private System.Guid _externalTableGroupGuid = System.Guid.NewGuid();

        [XmlIgnore]
        public SpecDrivenLinkConfig.SpecDrivenLinkConfiguration ParentConfiguration
        {
            get { return _parentConfiguration; }
            set { _parentConfiguration = value; }
        }

        /// <summary>
        /// Default table name, used until a value is deserialized or set.
        /// </summary>
        private string _externalTableName = "EngineeringItems";

        [XmlAttribute(AttributeName="ExternalTableName")]
        public string ExternalTableName
        {
            get
            {
                return _externalTableName;
            }
            set
            {
                // While the parent is in a base action, the value is stored with no side effects,
                // so no lists are cleared even if the name changes.
                if (this.ParentConfiguration.IsBaseAction)
                {
                    _externalTableName = value;
                    return;
                }

                // Outside a base action, only a real change has an effect; for example, changing
                // from EngineeringItems to another name calls ClearLists once, while setting the
                // same name again does nothing.
                if (this._externalTableName != value)
                {
                    this._externalTableName = value;
                    this.ParentConfiguration.ClearLists();
                }
            }
        }

        private DataSourceEntityType _externalDbEntityType = DataSourceEntityType.Table;

        [XmlAttribute(AttributeName="ExternalDbEntityType")]
        public DataSourceEntityType ExternalDbEntityType
        {
            get => this._externalDbEntityType;
            set
            {
                // Same rule as ExternalTableName: in a base action the value is stored silently.
                if (this.ParentConfiguration.IsBaseAction)
                {
                    this._externalDbEntityType = value; 
                    return;
                }

                // Outside a base action, a changed entity type is stored and the parent's lists
                // are cleared; an unchanged value is ignored.
                if (this._externalDbEntityType != value)
                {
                    this._externalDbEntityType = value;
                    this.ParentConfiguration.ClearLists();
                }
            }
        }
        
        /// <summary>
        /// Built fresh on each get: first every class-spec column of the parent's linked fields,
        /// each marked true, then every mapped column with its own Visible flag; duplicates are
        /// kept. For example, class-spec column A plus hidden mapped column B gives
        /// (A,true),(B,false).
        /// </summary>
        [XmlIgnore] public List<KeyValuePair<string, bool>> UsedExternalColumns
        {
            get
            {
                List<KeyValuePair<string, bool>> KVPs = new List<KeyValuePair<string, bool>>();
                foreach (var mci in this.ParentConfiguration.LinkedFieldsSettings.ClassSpecColumns)
                {
                    KVPs.Add(new KeyValuePair<string, bool>(mci.ExternalColumn, true) );
                }
                foreach (var mci in this.ParentConfiguration.MappedColumns)
                {
                    KVPs.Add(new KeyValuePair<string, bool>(mci.ExternalColumn, mci.Visible));
                }
                return KVPs;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Holds the Guid for the data structure and is in encapsulated within a class to preserve the uniqueness of id
        /// </summary>
        public static readonly Guid _settingsId = Guid.Parse("6adcd79a-8134-403a-a1b9-8641530ac51c");


        [XmlIgnore]
        public Guid ExternalTableGroupGuid
        {
            get { return this._externalTableGroupGuid; }
            set { _externalTableGroupGuid = value; }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            // Always false, since this group runs no validation.
            get { return false; }
        }

        /// <summary>
        /// This method is used when there is a request for the extra files that are needed for this datasource.
        /// </summary>
        /// <param name="additionalSettingFiles"></param>
        /// <returns></returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            // Always returns false and leaves the list untouched, because this group adds no
            // setting files.
            return false;
        }

        /// <summary>
        /// Compares the entity type and the table name with ordinal string equality; the Guid is
        /// ignored.
        /// </summary>
        public bool Compare(ExternalTableGroup second)
        {
            if ((object)second == null)
                return false;
            if (this.ExternalDbEntityType != second.ExternalDbEntityType ||
                this.ExternalTableName != second.ExternalTableName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object): two nulls are equal and one null is not; otherwise
        /// both arguments are cast, so another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null) return false;
            if (second == null)
                return false;
            return ((ExternalTableGroup) first).Compare((ExternalTableGroup) second);
        }

        /// <summary>
        /// Returns false for null or for a non-ExternalTableGroup instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is ExternalTableGroup) && this.Compare((ExternalTableGroup) second);
        }

        /// <summary>
        /// Goes through the static Equals, so two null references compare equal without being
        /// dereferenced.
        /// </summary>
        public static bool operator ==(ExternalTableGroup first, ExternalTableGroup second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ExternalTableGroup first, ExternalTableGroup second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Uses the same two fields as Compare, giving ((21 ^ h(type)) * 3) ^ h(name), with 0 for a
        /// null name.
        /// </summary>
        public override int GetHashCode()
        {
            return (((7 * 3) ^ this.ExternalDbEntityType.GetHashCode()) * 3 ^
                    (this.ExternalTableName != null ? this.ExternalTableName.GetHashCode() : 0));
        }

        public ExternalTableGroup SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This will make a copy that can ONLY be used as the origional for comparisons after saving
        /// </summary>
        public void MakeSaveCopy()
        {
            // Stores an independent clone so that later edits can be compared against the saved
            // state.
            this.SaveCopy = Clone(true);
        }

        /// <summary>
        /// The new instance has its own Guid; copying goes through the setters, so
        /// ParentConfiguration must be set for Clone to work.
        /// </summary>
        public ExternalTableGroup Clone(bool makeSaveCopy = false)
        {
            var newdg = new ExternalTableGroup();
            newdg.AssignFrom(this, makeSaveCopy);
            return newdg;
        }

        /// <summary>
        /// Sets the entity type before the name; outside a base action each changed value calls
        /// ClearLists on the parent, so one copy can clear the parent's lists twice.
        /// </summary>
        public void AssignFrom(ExternalTableGroup src, bool makeSaveCopy = false)
        {
            this.ExternalTableGroupGuid = this.ExternalTableGroupGuid;
            this.ExternalDbEntityType = src.ExternalDbEntityType;
            this.ExternalTableName = src.ExternalTableName.StringCopy();
        }

        /// <summary>
        /// Copies the same two values from the V9 configuration through the setters, with the same
        /// parent-dependent clearing rules.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            this.ExternalDbEntityType = src.ExternalDbEntityType;
            this.ExternalTableName = src.ExternalTableName.StringCopy();
        }

        /// <summary>
        /// Type name followed by the Guid and a fixed (V2) marker.
        /// </summary>
        public override string ToString()
        {
            return
                $"{base.ToString()} <{this.ExternalTableGroupGuid}> (V2)>";
        }

        #endregion
    }
}
