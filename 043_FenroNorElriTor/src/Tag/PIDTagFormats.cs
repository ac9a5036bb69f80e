/*
 * Holds a list of tag format entries, each tying a name and a class name to a format string, and
 * reads and writes that list as XML inside the project's zip archive through PTZipFileManager.
 * Load returns a filled instance, creating and force-saving an empty file when none exists, and
 * then snapshots it with MakeSaveCopy. Save and ToXmlFileInternal write only when forced or when
 * the content differs from that snapshot, and then take a new snapshot. Equality is by content:
 * the == and != operators route through Compare, which matches entries regardless of order.
 * PIDTagFormatsV1 and PIDTagFormatV1 form a separate layout that is read and written through
 * symmetric encryption, and the constructor taking PIDTagFormatsV1 converts one into this form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
namespace FenroNor.ElriTor.Tag
{
    [XmlRoot("PIDTagFormats")]
    public class PIDTagFormats : BaseSettingsRaw
    {
        public const string PIDTagFormatsConfigurationFile = "PIDTagFormats.xml";

        public const string PIDTagFormatsFolder = "BelvoViaTools";

        /// <summary>
        /// Snapshot taken by MakeSaveCopy. It is null until the first snapshot, and while it is
        /// null `this != _saveCopy` is true, so everything counts as changed.
        /// </summary>
        private PIDTagFormats _saveCopy = null;

        private static PIDTagFormats _instance;

        private static log4net.ILog Log { get { return LogHelper.Log(); } }
        #region TagFormats
        private List<PIDTagFormat> _tagFormats = new List<PIDTagFormat>();
        public PIDTagFormats() : base()
        { }

        public PIDTagFormats( PIDTagFormatsV1 source)
        {
            AssignFrom(source);
        }
        /// <summary>
        /// Lazily creates an empty instance on the first read. The internal setter lets code in
        /// this assembly replace it.
        /// </summary>
        public static   PIDTagFormats Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PIDTagFormats();
                }

                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }
        
        /// <summary>
        /// Serialized as repeated PIDTagFormat elements directly under the root. The getter
        /// recreates the list if it is null and the setter turns null into an empty list, so
        /// callers never get null back.
        /// </summary>
        [XmlElement("PIDTagFormat", typeof(PIDTagFormat))]
        public List<PIDTagFormat> TagFormats
        {
            get { if (_tagFormats == null) { _tagFormats = new List<PIDTagFormat>(); } return _tagFormats; }
            set { _tagFormats = value != null ? value : new List<PIDTagFormat>(); }
        }
        /// <summary>
        /// Upsert keyed by Name and ClassName using case-sensitive string Equals. Calling it with
        /// ("Pump", "Equip", "A") and then ("Pump", "Equip", "B") leaves one entry whose format is
        /// "B"; a different class name adds a second entry instead.
        /// </summary>
        public void AddTagFormat(string name, string className, string format)
        {
            PIDTagFormat obj = this.TagFormats?.FirstOrDefault(o => o.Name.Equals(name) &&  o.ClassName.Equals(className));
            if (obj == null)
            {
                obj = new PIDTagFormat();
                this.TagFormats.Add(obj);

            }
            obj.ClassName = className;
            obj.Name = name;
            obj.FormatString = format;
        }

        #region Save/Copy
        [XmlIgnore]
        public PIDTagFormats SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        /// <summary>
        /// True only when the list holds at least one entry.
        /// </summary>
        [XmlIgnore]
        public bool HaTagFormats { get { return TagFormats != null && TagFormats.Count > 0; } }
        #endregion
        #endregion
        #region validations
        /// <summary>
        /// Compares the content with the snapshot through the overloaded !=. AreTablesMissing
        /// returns false, so the result is that comparison alone. Before any MakeSaveCopy the
        /// snapshot is null, so this returns true.
        /// </summary>
        public bool HasChanges()
        {
            bool hasChanges = this != SaveCopy;
            if (!hasChanges)
                return AreTablesMissing();
            else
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
        /// <summary>
        /// The snapshot is built by Clone, which creates new entry objects through AddTagFormat, so
        /// later edits to this instance's entries do not reach it.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = this.Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Builds a new instance through AssignFrom. The copy's own SaveCopy stays null.
        /// </summary>
        public PIDTagFormats Clone(bool makeSaveCopy = false)
        {
            PIDTagFormats obj = new PIDTagFormats();
            obj.AssignFrom(this, makeSaveCopy);
            return obj;
        }
        /// <summary>
        /// Replaces the entry list with new entries built through AddTagFormat, so source entries
        /// that share Name and ClassName collapse into one entry holding the last format string. It
        /// also copies FileName and stamps the current settings version. Any exception is logged
        /// and swallowed, which can leave this instance partly assigned.
        /// </summary>
        public void AssignFrom(PIDTagFormats src, bool makeSaveCopy = false)
        {
            try
            {
                this.TagFormats = new List<PIDTagFormat>();
                if (src.TagFormats != null)
                {
                    foreach (PIDTagFormat oSrccond in src.TagFormats)
                    {
                        string name = oSrccond.Name.StringCopy();
                        string className = oSrccond.ClassName.StringCopy();
                        string format = oSrccond.FormatString.StringCopy();
                        this.AddTagFormat(name, className, format);
                    }
                }
                this.FileName = src.FileName.StringCopy();
                this.SettingsVersion = _settingsVersion;
               }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Same conversion for PIDTagFormatsV1 entries. Duplicates by Name and ClassName merge, the
        /// version is stamped with this class's current value, and failures are logged rather than
        /// thrown.
        /// </summary>
        public void AssignFrom(PIDTagFormatsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                this.TagFormats = new List<PIDTagFormat>();
                if (src.TagFormats != null)
                {
                    foreach (PIDTagFormatV1 oSrccond in src.TagFormats)
                    {
                        string name = oSrccond.Name.StringCopy();
                        string className = oSrccond.ClassName.StringCopy();
                        string format = oSrccond.FormatString.StringCopy();
                        
                        AddTagFormat(name, className, format);
                    }
                }
                this.FileName = src.FileName.StringCopy();
                this.SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #region Compare
        /// <summary>
        /// Order-independent content match. Both sides must agree on having entries and on their
        /// count. Each entry of second must then find an entry here with equal Name, ClassName and
        /// FormatString that also compares equal to it through !=. A null second gives false.
        /// </summary>
        public bool Compare(PIDTagFormats second)
        {
            if ((object)second == null)
                return false;

            if (this.HaTagFormats != second.HaTagFormats)
                return false;
            if (TagFormats != null && second.TagFormats != null)
            {
                if (TagFormats.Count != second.TagFormats.Count)
                    return false;
                foreach (PIDTagFormat secondPIidTagFormat in second.TagFormats)
                {
                    PIDTagFormat firstCategory = TagFormats.FirstOrDefault(o =>
                         o.Name.Equals(secondPIidTagFormat.Name) &&
                        o.ClassName.Equals(secondPIidTagFormat.ClassName) &&
                        o.FormatString.Equals(secondPIidTagFormat.FormatString));
                    if (secondPIidTagFormat != firstCategory)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Static helper used by the operators. Two nulls are equal and one null is not; otherwise
        /// both arguments are cast and compared with Compare, so an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null || second == null) return false;
            return (((PIDTagFormats)first).Compare((PIDTagFormats)second));
        }
        /// <summary>
        /// Instance override: null or an object of another type gives false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            PIDTagFormats secondObjClass = second as PIDTagFormats;
            return (object)secondObjClass != null && Compare(secondObjClass);
        }
        /// <summary>
        /// Casting to object before calling Equals keeps the null checks from recursing back into
        /// this operator.
        /// </summary>
        public static bool operator ==(PIDTagFormats first, PIDTagFormats second)
        {
            return Equals((object)first, (object)second);
        }
        public static bool operator !=(PIDTagFormats first, PIDTagFormats second)
        {
            return !Equals((object)first, (object)second);
        }
        /// <summary>
        /// Folds the entry hashes in list order as (hash * 3) ^ entryHash, starting from 7. An
        /// empty list gives 7; a single entry whose hash is 10 gives (7 * 3) ^ 10 = 21 ^ 10 = 31.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            if (this.TagFormats != null)
            {
                foreach (PIDTagFormat obj in this.TagFormats)
                {
                    hash = hash * 3 ^ (obj != null ? obj.GetHashCode() : 0);
                }
            }
            return hash;
        }
        #endregion
        #region Load / Save

        /// <summary>
        /// Set only by Load, on the instance Load returns.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Returns a new instance rather than filling this one. When the archive at projectPath has
        /// no entry named fileName, an empty instance carrying that name is force-saved, so the
        /// entry exists afterwards. In both cases the result is marked loaded and snapshotted with
        /// MakeSaveCopy.
        /// </summary>
        public PIDTagFormats Load(string fileName, string projectPath)
        {
            PIDTagFormats ret;
            string file = fileName;
            PTZipFileManager ZipFileManager = new PTZipFileManager(projectPath);
            if (ZipFileManager.FileExists(file))
            {
                ret = ZipFileManager.ReadXmlFromZip<PIDTagFormats>(file);
            }
            else
            {
                ret = new PIDTagFormats() { FileName = file };
                // File doesn't exist: save an empty list
                
                ret.Save(projectPath, true);
            }
            ret.IsLoaded = true;
            ret.MakeSaveCopy();
            return ret;
        }
        /// <summary>
        /// Does nothing when FileName is null or empty, so an instance that never got a file name
        /// is never written.
        /// </summary>
        public void Save(string projectPath, bool forceSave=false)
        {
            if (!string.IsNullOrEmpty(FileName))
                ToXmlFileInternal(this.FileName, projectPath, false, forceSave);
        }
        /// <summary>
        /// Stamps the current settings version before comparing and writing. It writes only when
        /// forceSave is set or the content differs from the snapshot, and then refreshes the
        /// snapshot. Write failures are logged and rethrown, leaving the old snapshot in place.
        /// </summary>
        public void ToXmlFileInternal(string fileName, string projectPath, bool setAccessToAll, bool forceSave = false)
        {
            this.SettingsVersion = _settingsVersion;
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    PTZipFileManager ZipFileManager = new PTZipFileManager(projectPath);
                    ZipFileManager.WriteXmlToZip( fileName, this);
                      MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }

        }

        #endregion
        /// <summary>
        /// Version written into SettingsVersion by both AssignFrom overloads and by
        /// ToXmlFileInternal.
        /// </summary>
        public static readonly int _settingsVersion = 2;
        public static readonly Guid SettingsId = new Guid("4ab027b8-39e5-4261-b03e-003f961668a0");

    }
    #region V1
    /// <summary>
    /// One entry of the V1 layout: ClassName, Name and FormatString, with value equality on all
    /// three strings.
    /// </summary>
    [XmlRoot("PIDTagFormat")]
    public class PIDTagFormatV1
    {
        private PIDTagFormatV1 _saveCopy = null;
        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        public string ClassName { get; set; }
        public string Name { get; set; }
        public string FormatString { get; set; }

        #region Save/Copy
        [XmlIgnore]
        public PIDTagFormatV1 SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }
        #endregion
        #region validations
        /// <summary>
        /// True when the content differs from the snapshot, including when no snapshot exists yet.
        /// </summary>
        public bool HasChanges()
        {
            bool hasChanges = this != SaveCopy;
            if (!hasChanges)
                return AreTablesMissing();
            else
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
            SaveCopy = this.Clone(true);
        }
        public bool IsValid()
        {
            return true;
        }

        #endregion
        public PIDTagFormatV1 Clone(bool makeSaveCopy = false)
        {
            PIDTagFormatV1 obj = new PIDTagFormatV1();
            obj.AssignFrom(this, makeSaveCopy);
            return obj;
        }
        /// <summary>
        /// Copies the three strings. An exception is logged and leaves only the fields assigned
        /// before it.
        /// </summary>
        public void AssignFrom(PIDTagFormatV1 src, bool makeSaveCopy = false)
        {
            try
            {
                this.ClassName = src.ClassName.StringCopy();
                this.Name = src.Name.StringCopy();
                this.FormatString = src.FormatString.StringCopy();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        #region Compare
        /// <summary>
        /// Uses string == on all three fields, so null and empty count as different here.
        /// </summary>
        public bool Compare(PIDTagFormatV1 second)
        {
            if ((object)second == null)
                return false;
            bool result = this.ClassName == second.ClassName &&
                this.Name == second.Name &&
                this.FormatString == second.FormatString;
            return result;
        }
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null || second == null) return false;
            return (((PIDTagFormatV1)first).Compare((PIDTagFormatV1)second));
        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            PIDTagFormatV1 secondObjClass = second as PIDTagFormatV1;
            return (object)secondObjClass != null && Compare(secondObjClass);
        }
        public static bool operator ==(PIDTagFormatV1 first, PIDTagFormatV1 second)
        {
            return Equals((object)first, (object)second);
        }
        public static bool operator !=(PIDTagFormatV1 first, PIDTagFormatV1 second)
        {
            return !Equals((object)first, (object)second);
        }
        /// <summary>
        /// Mixes the three strings in a fixed order, with null and empty both contributing 0. An
        /// entry whose fields are all empty hashes to (((7 * 3) ^ 0) * 3 ^ 0) * 3 ^ 0 = 189.
        /// </summary>
        public override int GetHashCode()
        {
            return (((7 * 3)
                       ^ (!string.IsNullOrEmpty(ClassName) ? ClassName.GetHashCode() : 0)) * 3
                       ^ (!string.IsNullOrEmpty(Name) ? Name.GetHashCode() : 0)) * 3
                       ^ (!string.IsNullOrEmpty(FormatString) ? FormatString.GetHashCode() : 0);
        }
        #endregion
    }
    /// <summary>
    /// Container for the V1 layout. FileName is kept out of the XML and is set from the path used
    /// in FromXmlFile or ToXml.
    /// </summary>
    [XmlRoot("PIDTagFormats")]
    public class PIDTagFormatsV1
    {

        /// <summary>
        /// Key and IV constants passed to CryptoHelper for both decrypting and encrypting.
        /// </summary>
        private const string SymKey = @"REPLACE_WITH_SYM_KEY";
        private const string SymIV = @"REPLACE_WITH_SYM_IV";
        #region TagFormats
        private List<PIDTagFormatV1> _tagFormats = new List<PIDTagFormatV1>();
        [XmlElement("PIDTagFormat", typeof(PIDTagFormatV1))]
        public List<PIDTagFormatV1> TagFormats
        {
            get { return _tagFormats; }
            set { _tagFormats = value != null ? value : new List<PIDTagFormatV1>(); }
        }
        [XmlIgnore]
        public string FileName { get; set; }
        /// <summary>
        /// Always appends, unlike PIDTagFormats.AddTagFormat, so repeated name and class pairs stay
        /// as separate entries.
        /// </summary>
        public void AddTagFormat(string name, string className, string format)
        {
            PIDTagFormatV1 pIDTagFormatV1 = new PIDTagFormatV1();
            pIDTagFormatV1.ClassName = className;
            pIDTagFormatV1.Name = name;
            pIDTagFormatV1.FormatString = format;
            this.TagFormats.Add(pIDTagFormatV1);
        }

        /// <summary>
        /// Decrypts and deserializes the file through CryptoHelper, then records fileName on the
        /// result.
        /// </summary>
        public static PIDTagFormatsV1 FromXmlFile( string fileName)
        {
            PIDTagFormatsV1 ret = (CryptoHelper.SymDecrypt(fileName, typeof(PIDTagFormatsV1), SymKey, SymIV)) as PIDTagFormatsV1;
            ret.FileName = fileName;

            return ret;
        }
        /// <summary>
        /// Records the target path and creates its directory before CryptoHelper writes the
        /// encrypted XML.
        /// </summary>
        public void ToXml(string fileName)
        {
            this.FileName = fileName;
            PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));

            CryptoHelper.SymEncrypt(fileName, this, SymKey, SymIV);
        }
        #endregion
    }
    #endregion
}
