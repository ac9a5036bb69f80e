/*
 * Holds a data source's file name and type as an XML-serializable settings group, with value
 * equality, cloning and a saved copy that later edits can be compared against. The file name is
 * kept in two forms, a serialized one and an internal one.
 * PathVariablesUtilities.SetFileNameFormats fills both forms whichever property is set, and a
 * shared change flag is passed to it by ref. A group can be filled from another group or from a
 * SpecDrivenLinkConfig.V9 configuration through AssignFrom, and Clone and MakeSaveCopy build a new
 * default instance and copy into it. Equality, ==, != and the hash depend only on the serialized
 * file name and the data source type, never on the Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.ElriTor.ExternalData;
using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Utilities;


namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Holds the edited DataSource definition
    /// 
    /// </summary>

    [XmlRoot(ElementName = "DataSource")]
    public class DataSourceGroup
    {
        #region Private field declarations

        /// <summary>
        /// Logger obtained from LogHelper on each access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Holds a copy of the saved group
        /// </summary>
        private DataSourceGroup _saveCopy = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Static, so one parent configuration is shared by every DataSourceGroup instance; setting
        /// ParentConfiguration on any instance replaces it for all of them.
        /// </summary>
        private static SpecDrivenLinkConfig.SpecDrivenLinkConfiguration _parentConfiguration = null;

        /// <summary>
        /// Fixed list of two class names; PossibleSpecLinkClasses returns this same list object,
        /// not a copy.
        /// </summary>
        [XmlIgnore]
        private static readonly System.Collections.Generic.List<string>
            _possibleSpecLinkClasses = new List<string>() { "InLineAssets", "InlineInstruments" };

        [XmlIgnore] public static List<string> PossibleSpecLinkClasses => _possibleSpecLinkClasses;

        /// <summary>
        /// Sets the type to Excel, replacing the property initializer of 0, so a new or
        /// deserialized group is Excel until a DataSourceType element or setter changes it.
        /// </summary>
        public DataSourceGroup()
        {
            this.DataSourceType = DataSourceType.Excel;
        }
        /// <summary>
        /// Runs the default constructor first, so the Guid and the Excel default are in place
        /// before the V9 values are copied over.
        /// </summary>
        public DataSourceGroup(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src) : this()
        {
            AssignFrom(src);
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// A new random Guid for each instance; it is not serialized and takes no part in Compare
        /// or GetHashCode.
        /// </summary>
        private System.Guid _dataSourceGroupGuid = System.Guid.NewGuid();

        [XmlIgnore]
        public SpecDrivenLinkConfig.SpecDrivenLinkConfiguration ParentConfiguration
        {
            get { return _parentConfiguration; }
            set { _parentConfiguration = value; }
        }

        /// <summary>
        /// Passed by ref into PathVariablesUtilities on every get and set of the file name, so the
        /// helper can update it there.
        /// </summary>
        private bool _hasFilePathChanges = false;

        private string _dataSourceFileNameInternal = null;

        /// <summary>
        /// The setter sends the value through SetFileNameFormats with the flag true, which writes
        /// both stored forms; the getter returns only the internal form.
        /// </summary>
        [XmlIgnore] public string DataSourceFileNameInternal
        {
            get
            {
                return _dataSourceFileNameInternal;
            }
            set
            {
                PathVariablesUtilities.SetFileNameFormats(
                    value, true, out this._dataSourceFileName, out this._dataSourceFileNameInternal,
                    ref _hasFilePathChanges);
            }
        }

        private string _dataSourceFileName = null;
        
        
        /// <summary>
        /// Serialized form of the file name: the getter converts the stored value with the flag
        /// false, and the setter fills both forms from the serialized side.
        /// </summary>
        [XmlElement(ElementName="DataSourceFileName")]
        public string DataSourceFileName
        {
            get { return PathVariablesUtilities.GetFileNameFormats(this._dataSourceFileName, false, ref _hasFilePathChanges); }
            set
            {
                PathVariablesUtilities.SetFileNameFormats(
                    value, false, out this._dataSourceFileName, out this._dataSourceFileNameInternal,
                    ref _hasFilePathChanges);
            }
        }
        /// <summary>
        /// Not serialized, not compared and not copied by AssignFrom, so a clone starts with null
        /// here.
        /// </summary>
        private Dictionary<string, string> _dataSourceLocalizedProperties = null;

        [XmlIgnore] public Dictionary<string, string> DataSourceLocalizedProperties
        {
            get { return _dataSourceLocalizedProperties; }
            set { _dataSourceLocalizedProperties = value; }
        }

        /// <summary>
        /// The initializer of 0 is overwritten with Excel by the constructor.
        /// </summary>
        [XmlElement(ElementName="DataSourceType")]
        public DataSourceType DataSourceType { get; set; } = 0;

        #endregion

        #region Public Methods

        /// <summary>
        /// Holds the Guid for the data structure and is in encapsulated within a class to preserve the uniqueness of id
        /// </summary>
        public static readonly Guid _settingsId = Guid.Parse("a25dd0c8-3d8b-447c-822c-1b9d4bda68f0");

        [XmlIgnore]
        public Guid DataSourceGroupGuid
        {
            get { return this._dataSourceGroupGuid; }
            set { _dataSourceGroupGuid = value; }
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
            bool result = false;
            // A null list is replaced by a new one, which the ref parameter hands back to the
            // caller.
            if (additionalSettingFiles == null) additionalSettingFiles = new List<string>();
            // Adds the internal file name at most once and returns true only when it was added;
            // for example, an empty list gets one entry and true, and a second call with the same
            // list returns false.
            if (!additionalSettingFiles.Contains(this.DataSourceFileNameInternal))
            {
                additionalSettingFiles.Add(this.DataSourceFileNameInternal);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Compares the serialized file name with ordinal string equality and then the type;
        /// because the Guid is ignored, groups with different Guids can still be equal.
        /// </summary>
        public bool Compare(DataSourceGroup second)
        {
            if ((object)second == null)
                return false;
            if ((this.DataSourceFileName != second.DataSourceFileName) || (this.DataSourceType != second.DataSourceType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object): two nulls are equal and one null is not; otherwise
        /// both arguments are cast to DataSourceGroup, so another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null) return false;
            if (second == null)
                return false;
            return ((DataSourceGroup) first).Compare((DataSourceGroup) second);
        }

        /// <summary>
        /// Returns false for null or for any object that is not a DataSourceGroup, instead of
        /// throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is DataSourceGroup) && this.Compare((DataSourceGroup) second);
        }

        /// <summary>
        /// Goes through the static Equals, so comparing two null references with == is true and
        /// does not dereference either one.
        /// </summary>
        public static bool operator ==(DataSourceGroup first, DataSourceGroup second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(DataSourceGroup first, DataSourceGroup second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes the same two fields that Compare uses, so equal groups hash alike; a null file
        /// name adds 0. Precedence gives ((21 ^ h(name)) * 3) ^ h(type).
        /// </summary>
        public override int GetHashCode()
        {
            return (((7 * 3) ^ (this.DataSourceFileName != null ? this.DataSourceFileName.GetHashCode() : 0)) * 3 ^
                    this.DataSourceType.GetHashCode());
        }

        public DataSourceGroup SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// This will make a copy that can ONLY be used as the origional for comparisons after saving
        /// </summary>
        public void MakeSaveCopy()
        {
            // Stores a fresh clone, so later edits to this instance leave the saved copy unchanged
            // and can be detected by comparing the two.
            this.SaveCopy = Clone(true);
        }

        /// <summary>
        /// Builds a default instance with its own new Guid and copies the file name and type into
        /// it, so the clone equals the source by Compare but has a different DataSourceGroupGuid.
        /// </summary>
        public DataSourceGroup Clone(bool makeSaveCopy = false)
        {
            var newdg = new DataSourceGroup();
            newdg.AssignFrom(this, makeSaveCopy);
            return newdg;
        }

        /// <summary>
        /// Copies only the file name, through the serialized setter so the internal form is
        /// recomputed, and the type; SaveCopy and the localized properties are left as they were.
        /// </summary>
        public void AssignFrom(DataSourceGroup src, bool makeSaveCopy = false)
        {
            this.DataSourceGroupGuid = this.DataSourceGroupGuid;
            this.DataSourceFileName = src.DataSourceFileName.StringCopy();
            this.DataSourceType = src.DataSourceType;
        }

        /// <summary>
        /// Copies the file name and type from the V9 configuration; this is the path used by the
        /// converting constructor.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfig.V9.SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            this.DataSourceFileName = src.DataSourceFileName.StringCopy();
            this.DataSourceType = src.DataSourceType;
        }

        /// <summary>
        /// Type name from object.ToString, followed by the Guid and a fixed (V2) marker.
        /// </summary>
        public override string ToString()
        {
            return
                $"{base.ToString()} <{this.DataSourceGroupGuid}> (V2)>";
        }

        #endregion
    }
}
