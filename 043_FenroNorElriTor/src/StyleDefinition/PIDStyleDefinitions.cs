/*
 * Holds a set of style definitions, each linking a class name and a style name to a symbol name,
 * and reads and writes that set as XML inside a project's zip archive. A loaded or freshly saved
 * set keeps a deep copy of itself in SaveCopy. HasChanges and the save path compare the live set
 * against that copy through the overloaded != operator, which routes to Compare. As a result, a
 * save writes only when the content differs or the save is forced. Entries are matched by their
 * three name strings, not by their Guid.
 */
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Xml.Serialization;
using System;

namespace FenroNor.ElriTor.StyleDefinition
{
    [XmlRoot("PIDStyleDefinition")]
    public class PIDStyleDefinition
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// The Guid is not written to XML, so every constructed or deserialized definition starts
        /// with a new one. AssignFrom copies it, so a clone shares its source's Guid. Compare and
        /// GetHashCode ignore it.
        /// </summary>
        [XmlIgnore]
        public Guid StyleDefinitionGuid { get; set; } = Guid.NewGuid();

        public PIDStyleDefinition() { }
        public PIDStyleDefinition(string className, string styleName, string symbolName)
        {
            ClassName = className;
            StyleName = styleName;
            SymbolName = symbolName;
        }

        [XmlAttribute("class")]
        public string ClassName { get; set; }

        [XmlAttribute("style")]
        public string StyleName { get; set; }

        [XmlAttribute("symbol")]
        public string SymbolName { get; set; }

        /// <summary>
        /// MakeSaveCopy sets this to a clone holding the same Guid and names. That clone's own
        /// SaveCopy stays null, because AssignFrom does not copy it.
        /// </summary>
        public PIDStyleDefinition SaveCopy { get; set; }

        public bool IsValid()
        {
            try
            {
                return true;
            }
            catch (ValidationException)
            {
                return false;
            }
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public PIDStyleDefinition Clone(bool makeSaveCopy = false)
        {
            var tar = new PIDStyleDefinition();
            tar.AssignFrom(this, makeSaveCopy);
            return tar;
        }

        /// <summary>
        /// Copies the Guid and the three names from src, so src must not be null. This object's
        /// SaveCopy is left untouched.
        /// </summary>
        public void AssignFrom(PIDStyleDefinition src, bool makeSaveCopy = false)
        {
            StyleDefinitionGuid = src.StyleDefinitionGuid;
            ClassName = src.ClassName.StringCopy();
            StyleName = src.StyleName.StringCopy();
            SymbolName = src.SymbolName.StringCopy();
        }

        public override string ToString()
        {
            return $"{base.ToString()} <{ClassName}>, <{StyleName}>, <{SymbolName}> (V1)>";
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;
        }

        /// <summary>
        /// Two definitions match when all three names are equal under ordinal, case-sensitive
        /// comparison. A null argument never matches.
        /// </summary>
        public bool Compare(PIDStyleDefinition second)
        {
            if (second == null) return false;

            if (ClassName != second.ClassName ||
                StyleName != second.StyleName ||
                SymbolName != second.SymbolName)
                return false;

            return true;
        }

        /// <summary>
        /// Backs the == and != operators. Two nulls are equal and one null is unequal. Otherwise
        /// both arguments are cast to PIDStyleDefinition and compared, so passing any other type
        /// throws InvalidCastException.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((PIDStyleDefinition)first).Compare((PIDStyleDefinition)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;
            return second is PIDStyleDefinition && Compare((PIDStyleDefinition)second);
        }
        public static bool operator ==(PIDStyleDefinition first, PIDStyleDefinition second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PIDStyleDefinition first, PIDStyleDefinition second)
        {
            return !(Equals(first, second));
        }

        /// <summary>
        /// Folds the three name hashes into a value that starts at 21. A null name makes the lifted
        /// XOR yield null, and GetValueOrDefault turns that into 0, so the running value restarts
        /// at 0 before the next multiply by 3. For example, with all three names null the result is
        /// 0.
        /// </summary>
        public override int GetHashCode()
        {
            var hashIndex = unchecked(7 * 3);

            hashIndex = unchecked((hashIndex) ^ ClassName?.GetHashCode()).GetValueOrDefault();
            hashIndex *= 3;
            hashIndex = unchecked((hashIndex) ^ StyleName?.GetHashCode()).GetValueOrDefault();
            hashIndex *= 3;
            hashIndex = unchecked((hashIndex) ^ SymbolName?.GetHashCode()).GetValueOrDefault();

            return hashIndex;
        }
    }

    [XmlRoot("PIDStyleDefinitions")]
    public class PIDStyleDefinitions : BaseSettingsRaw
    {
        public const string PIDStyleDefinitionsConfigurationFile = "PIDStyleDefinitions.xml";
        public const string PIDStyleDefinitionsFolder = "BradaTra";

        public static readonly int _settingsVersion = 1;
        public static readonly Guid SettingsId = new Guid("15364978-d2d9-4567-a474-81a6f4f5054a");

        private PIDStyleDefinitions _saveCopy = null;

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        private static PIDStyleDefinitions _instance = null;

        private List<PIDStyleDefinition> _styleDefinitions = new List<PIDStyleDefinition>();

        public PIDStyleDefinitions() { }

        /// <summary>
        /// Creates an empty set on first read. The internal setter lets code in the same assembly
        /// replace the shared set.
        /// </summary>
        public static PIDStyleDefinitions Instance
        {
            get
            {
                if (_instance == null) { _instance = new PIDStyleDefinitions(); }

                return _instance;
            }

            internal set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Neither the getter nor the setter lets the list be null: a null field or a null
        /// assignment becomes an empty list, so callers can add entries without checking.
        /// </summary>
        [XmlElement("PIDStyleDefinition", typeof(PIDStyleDefinition))]
        public List<PIDStyleDefinition> StyleDefinitions
        {
            get
            {
                if (_styleDefinitions == null) { _styleDefinitions = new List<PIDStyleDefinition>(); }

                return _styleDefinitions;
            }

            set
            {
                _styleDefinitions = value ?? new List<PIDStyleDefinition>();
            }
        }

        /// <summary>
        /// Returns the first entry whose ClassName equals className, or null. Every stored entry
        /// needs a non-null ClassName, because Equals is called on it.
        /// </summary>
        public PIDStyleDefinition this[string className] => StyleDefinitions?.FirstOrDefault(o => o.ClassName.Equals(className));

        /// <summary>
        /// Also requires StyleName to match. When several symbols share a class and style, the
        /// first one in list order is returned.
        /// </summary>
        public PIDStyleDefinition this[string className, string styleName] => StyleDefinitions?.FirstOrDefault(o => o.ClassName.Equals(className) && o.StyleName.Equals(styleName));

        /// <summary>
        /// Appends a new entry only if no entry already has exactly these three names, so this
        /// method never creates a duplicate triple. A matching entry is reassigned the same values.
        /// Different symbols for one class and style are kept as separate entries.
        /// </summary>
        public void AddStyleDefinitiont(string className, string styleName, string symbolName)
        {
            var styleDefinition = StyleDefinitions?.FirstOrDefault(o => o.ClassName.Equals(className) && o.StyleName.Equals(styleName) && o.SymbolName.Equals(symbolName));
            if (styleDefinition == null)
            {
                styleDefinition = new PIDStyleDefinition();
                StyleDefinitions.Add(styleDefinition);
            }

            styleDefinition.ClassName = className;
            styleDefinition.StyleName = styleName;
            styleDefinition.SymbolName = symbolName;
        }

        //----------------
        #region more Properties
        //----------------
        [XmlIgnore]
        public PIDStyleDefinitions SaveCopy
        {
            get
            {
                return _saveCopy;
            }

            set
            {
                _saveCopy = value;
            }
        }

        [XmlIgnore]
        public bool HasStyleDefinitions
        {
            get { return StyleDefinitions != null && StyleDefinitions.Count > 0; }
        }
        #endregion more Properties

        //-------------------
        #region Functions
        //-------------------
        public bool HasChanges()
        {
            // A missing SaveCopy counts as a change, because == returns false when only one side
            // is null.
            var hasChanges = this != SaveCopy;
            if (!hasChanges)
            {
                hasChanges = AreTablesMissing();
            }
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

        public PIDStyleDefinitions Clone(bool makeSaveCopy = false)
        {
            var tar = new PIDStyleDefinitions();
            tar.AssignFrom(this, makeSaveCopy);
            return tar;
        }

        /// <summary>
        /// Rebuilds the list through AddStyleDefinitiont, so exact duplicate triples in src
        /// collapse into one entry here. SettingsVersion is set to the current version rather than
        /// copied from src. Any exception is logged and swallowed, which can leave this set holding
        /// only part of src's entries.
        /// </summary>
        public void AssignFrom(PIDStyleDefinitions src, bool makeSaveCopy = false)
        {
            try
            {
                StyleDefinitions = new List<PIDStyleDefinition>();
                if (src.StyleDefinitions != null)
                {
                    foreach (var sd in src.StyleDefinitions)
                    {
                        var styleName = sd.StyleName.StringCopy();
                        var className = sd.ClassName.StringCopy();
                        var symbolName = sd.SymbolName.StringCopy();
                        AddStyleDefinitiont(className, styleName, symbolName);
                    }
                }

                FileName = src.FileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Two sets are equal when they have the same number of entries and every entry of second
        /// has an exact triple match here. Order is ignored: for example, [A,B] and [B,A] compare
        /// equal, so the sorting done on save does not by itself make the set differ.
        /// </summary>
        public bool Compare(PIDStyleDefinitions second)
        {
            if (second == null) return false;

            if (HasStyleDefinitions != second.HasStyleDefinitions) return false;
            if (StyleDefinitions != null && second.StyleDefinitions != null)
            {
                var partnerCount = StyleDefinitions.Count;
                var secondPartnerCount = second.StyleDefinitions.Count;
                if (partnerCount != secondPartnerCount)
                {
                    return false;
                }

                foreach (var secondStyleDefinition in second.StyleDefinitions)
                {
                    var styleDef = StyleDefinitions.FirstOrDefault(o => o.ClassName.Equals(secondStyleDefinition.ClassName) && o.StyleName.Equals(secondStyleDefinition.StyleName) && o.SymbolName.Equals(secondStyleDefinition.SymbolName));
                    if (secondStyleDefinition != styleDef)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((PIDStyleDefinitions)first).Compare((PIDStyleDefinitions)second);
        }

        public override bool Equals(Object second)
        {
            if (second == null) return false;
            var second1 = second as PIDStyleDefinitions;
            return second1 != null && Compare(second1);
        }
        public static bool operator ==(PIDStyleDefinitions first, PIDStyleDefinitions second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PIDStyleDefinitions first, PIDStyleDefinitions second)
        {
            return !(Equals(first, second));
        }

        /// <summary>
        /// Starts at 7 and, for each entry in list order, computes result*3 XOR that entry's hash;
        /// a null entry contributes 0. An empty set hashes to 7.
        /// </summary>
        public override int GetHashCode()
        {
            var result = 7;

            if (StyleDefinitions != null)
            {
                foreach (var styleDefinition in StyleDefinitions)
                {
                    result = (result * 3) ^ (styleDefinition != null ? styleDefinition.GetHashCode() : 0) ; 
                }
            }

            return result;
        }
        #endregion Functions

        //-------------------
        #region Load, Save
        //-------------------

        [XmlIgnore]
        public bool IsLoaded { get; private set; } = false;
        /// <summary>
        /// Reads a new set from the named entry in the project's zip and returns it; this instance
        /// is not changed. Returns null when the entry is absent, so callers must check for null.
        /// The loaded set is marked IsLoaded and given a save copy, so it starts with HasChanges
        /// false.
        /// </summary>
        public PIDStyleDefinitions Load(string fileName, string projectPath)
        {
            PIDStyleDefinitions PIDStyleDefinitions = null;
            string configFilePath = fileName;
            var zipArchiv = new PTZipFileManager(projectPath);
            if (zipArchiv.FileExists(configFilePath))
            {
                PIDStyleDefinitions = zipArchiv.ReadXmlFromZip<PIDStyleDefinitions>(configFilePath);
                PIDStyleDefinitions.IsLoaded = true;
                PIDStyleDefinitions.MakeSaveCopy();
            }

            return PIDStyleDefinitions;
        }
        
        /// <summary>
        /// Does nothing when FileName is null or empty.
        /// </summary>
        public void Save(string projectPath, bool forceSave = false)
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                // Always write back in the same format
                ToXmlFileInternal(FileName, projectPath, false, forceSave);
            }
        }

        public void ToXmlFileInternal(string fileName, string projectPath, bool setAccessToAll, bool forceSave = false)
        {
            SettingsVersion = _settingsVersion;
            // A null _saveCopy counts as different, so a set that was never loaded or saved is
            // written on the first call.
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    // Sorts entries by ClassName, then StyleName, so the file has a stable order.
                    // Compare ignores order, so the reordering alone does not register as a
                    // change.
                    StyleDefinitions = StyleDefinitions.OrderBy(o => o.ClassName).ThenBy(o => o.StyleName).ToList();

                    var zipArchiv = new PTZipFileManager(projectPath);
                    zipArchiv.WriteXmlToZip(fileName, this);
                    // The save copy is refreshed only after a successful write. If the write
                    // fails, the error is logged and rethrown, and the old copy remains, so the
                    // set still compares as it did before the call.
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
        }
        #endregion Load, Save
    }
}
