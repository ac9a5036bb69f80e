/*
 * Holds the tag-property configuration of a project: which P&ID and Plant 3D classes are used,
 * each with its properties, plus switches for the assign-tag dialog and tag-conflict checks. Load
 * reads the XML file under the project folder and detects its settings version. It migrates
 * versions 1 and 2 through the V1 and V2 types, writes the file back in the current format and
 * stores the result in the shared Instance. The snapshot taken by MakeSaveCopy or Save is what
 * HasChanges, ApplyChanges, RevertChanges and Save compare against, using Compare through the
 * overloaded == and != operators. Save writes only when forced or changed, then raises the static
 * change event, except while a load or a clone is running.
 */
namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig
{
    using FenroNor.AcPlant.Project;
    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V1;
    using FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V2;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolsCommon;
    using Autodesk.ProcessPower.ProjectManager;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("UsedClasses")]
    public class UsedClasses : ConfigsBase
    {
        /// <summary>
        /// Snapshot of the last saved or loaded state. HasChanges and Save compare against it,
        /// RevertChanges restores from it, and Save replaces it with a fresh clone after each
        /// write.
        /// </summary>
        private UsedClasses                 _saveCopy;        
        /// <summary>
        /// Shared configuration. Instance creates an empty default on first read. Load replaces it
        /// with what it built, or with null when an exception left nothing built.
        /// </summary>
        private static   UsedClasses        _instance;
        public const     String             AssignTagPropertiesConfigurationFile   = "AssignTagProperties.xml";
        public const     String             AssignTagPropertiesConfigurationFolder = "ACPlantTools\\PlantExpressTools\\ClassesAndProperties";

        /// <summary>
        /// Save stamps this version into every file it writes. Load treats a lower version as old
        /// and migrates or rewrites it; for example, a file with SettingsVersion 2 is read through
        /// V2 and saved again as 4.
        /// </summary>
        public const int ActualSettingsVersion = 4;

        private static String _fileName;

        /// <summary>
        /// Static, so a load in progress affects every instance: IsBaseAction is true on all of
        /// them, and Save raises no change event while it is set.
        /// </summary>
        private static bool _isLoading;
        private        bool _isCloning;
        private        bool _isComparing;

        private bool _isLoaded;

        public static readonly Guid _settingsId = new("B2D679F6-4A61-4132-9F50-7F1E776F91BA");

        private static ILog _log => LogHelper.Log();
      
        private          List<UsedClass>    _pnIdClasses;
        private          List<UsedClass>    _p3dClasses;

        [XmlElement]
        public bool ReloadDataCachesWhenRefreshingTagConflicts { get; set; } = true;

        [XmlElement]
        public bool CacheExistingTags { get; set; } = true;

        /// <summary>
        /// Static and raised with a null sender, so handlers learn only that some configuration was
        /// saved, not which instance.
        /// </summary>
        public static event EventHandler AssignTagPropertiesConfigurationChanged;

        /// <summary>
        /// Passes the base the file path computed from the project folder open at construction, and
        /// starts with empty class lists rather than null.
        /// </summary>
        public UsedClasses() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            PnIdClasses = new List<UsedClass>();
            P3dClasses = new List<UsedClass>();
        }

        /// <summary>
        /// Converts a version 1 configuration by taking over only the two class lists. Every switch
        /// keeps the default set here; for example, CacheExistingTags stays true.
        /// </summary>
        public UsedClasses(V1.UsedClasses src) : this()
        {
            AssignFrom(src);
        }

        /// <summary>
        /// Same conversion for version 2 content; switches are not taken from the source here
        /// either.
        /// </summary>
        public UsedClasses(V2.UsedClasses src) : this()
        {
            AssignFrom(src);
        }

        [XmlIgnore]
        public static UsedClasses Instance
        {
            // Returns an empty default configuration when Load has not run yet; nothing is read
            // from disk here.
            get
            {
                if (_instance == null)
                {
                    _instance = new UsedClasses();
                }

                return _instance;
            }

            internal set => _instance = value;
        }

        [XmlArray("PnIdClasses")]
        [XmlArrayItem("UsedClass")]
        public List<UsedClass> PnIdClasses
        {
            // Each read filters out classes whose ShouldSerializeUsedClass is false, sorts by
            // SortKey, stores that new list in the field and returns it. Items added to the
            // returned list are therefore kept, but the next read may drop or reorder them. A null
            // list stays null.
            get => _pnIdClasses = _pnIdClasses?.Where(o => o.ShouldSerializeUsedClass()).OrderBy(x => x.SortKey).ToList();
            set => _pnIdClasses = value;
        }

        public bool ShouldSerializePnIdClasses()
        {
            // With XmlSerializer this leaves the PnIdClasses element out when the list is null or
            // empty.
            return PnIdClasses is { Count: > 0 };
        }

        [XmlArray("P3dClasses")]
        [XmlArrayItem("UsedClass")]
        public List<UsedClass> P3dClasses
        {
            // Same filtering, sorting and storing as PnIdClasses.
            get => _p3dClasses = _p3dClasses?.Where(o => o.ShouldSerializeUsedClass()).OrderBy(x => x.SortKey).ToList();
            set => _p3dClasses = value;
        }

        public bool ShouldSerializeP3dClasses()
        {
            return P3dClasses is { Count: > 0 };
        }

        [XmlElement]
        public bool OverrideStandardDialog { get; set; }

        public bool ShouldSerializeOverrideStandardDialog()
        {
            // Boolean switches of this kind are written only when true, so a missing element reads
            // back as false.
            return OverrideStandardDialog;
        }

        [XmlElement]
        public bool ExecuteTagConflictCheckOnProjectLoad { get; set; }

        public bool ShouldSerializeExecuteTagConflictCheckOnProjectLoad()
        {
            return ExecuteTagConflictCheckOnProjectLoad;
        }

        public bool ShouldSerializeReloadDataCachesWhenRefreshingTagConflicts()
        {
            // Inverted because the property defaults to true: only false is written, and a file
            // without the element reads back as true.
            return !ReloadDataCachesWhenRefreshingTagConflicts;
        }

        public bool ShouldSerializeCacheExistingTags()
        {
            // Same inverted rule as ReloadDataCachesWhenRefreshingTagConflicts, since this switch
            // also defaults to true.
            return !CacheExistingTags;
        }

        [XmlElement]
        public bool HideExistingTagsButton { get; set; }

        public bool ShouldSerializeHideExistingTagsButton()
        {
            return HideExistingTagsButton;
        }

        [XmlElement]
        public GroupVisibility AdditionalPropertiesVisibility { get; set; }

        public bool ShouldSerializeAdditionalPropertiesVisibility()
        {
            // Written only when the value differs from Visible.
            return AdditionalPropertiesVisibility != GroupVisibility.Visible;
        }

        [XmlElement]
        public GroupVisibility AnnotationVisibility { get; set; }

        public bool ShouldSerializeAnnotationVisibility()
        {
            return AnnotationVisibility != GroupVisibility.Visible;
        }

        [XmlElement]
        public bool AlwaysDeactivateInsert { get; set; }

        public bool ShouldSerializeAlwaysDeactivateInsert()
        {
            return AlwaysDeactivateInsert;
        }

        public static void RaiseAssignTagPropertiesConfigurationChanged()
        {
            AssignTagPropertiesConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Prüft, ob eine Eigenschaft als zusätzliche Tag-Eigenschaft markiert ist
        /// (d.h. es existiert ein UsedProperty-Eintrag mit AdditionalTagFormat für diese Eigenschaft).
        /// </summary>
        /// <param name="clsDef">ClassDefinition, für die Eigenschaft geprüft wird</param>
        /// <param name="propertyName">Name der zu prüfenden Eigenschaft</param>
        /// <param name="isP3D">True für PLANT 3D, False für P&amp;ID</param>
        /// <returns>True, wenn die Eigenschaft als zusätzliche Tag-Eigenschaft markiert ist</returns>
        public static bool IsAdditionalTagProperty(IClassDefinition clsDef, String propertyName, Boolean isP3D)
        {
            if (clsDef == null || String.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            // Reads the configuration held by SettingsManager rather than Instance. Answers false
            // whenever that configuration leaves the standard dialog in place.
            var plantExpressTools = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            if (plantExpressTools == null || !plantExpressTools.OverrideStandardDialog)
            {
                return false;
            }

            // The flag picks the Plant 3D or the P&ID list; a null or empty list means no property
            // is marked.
            var usedClasses = isP3D ? plantExpressTools.P3dClasses : plantExpressTools.PnIdClasses;
            if (usedClasses == null || usedClasses.Count == 0)
            {
                return false;
            }

            // Durchsuche alle Klassen im Vererbungshierarchie
            var hierarchyClass = clsDef;
            // Walks from the class up through BaseClass, so a mark on an ancestor counts for every
            // derived class. For example, if Pump derives from Equipment and Equipment lists Tag2
            // with a format, asking about Pump and "tag2" returns true on the second pass.
            while (hierarchyClass != null)
            {
                foreach (var usedClass in usedClasses)
                {
                    // Class and property names match case-insensitively. Every list entry with a
                    // matching name is searched, not just the first.
                    if (String.Equals(usedClass.Name, hierarchyClass.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        if (usedClass.Properties != null)
                        {
                            foreach (var usedProperty in usedClass.Properties)
                            {
                                // An entry counts only when its AdditionalTagFormat is not empty;
                                // its State is not looked at.
                                if (usedProperty != null &&
                                    String.Equals(usedProperty.Name, propertyName, StringComparison.OrdinalIgnoreCase) &&
                                    !String.IsNullOrEmpty(usedProperty.AdditionalTagFormat))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                hierarchyClass = hierarchyClass.BaseClass;
            }

            return false;
        }

        [XmlIgnore]
        public Boolean IsLoaded
        {
            get => _isLoaded;

            set => _isLoaded = value;
        }

        [XmlIgnore]
        public Boolean HasErrors => false;

        public Boolean HasChanges()
        {
            // Uses the overloaded != operator, so the check runs Compare against the snapshot.
            // With no snapshot yet the result is true.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public Boolean IsValid()
        {
            return true;
        }

        public UsedClasses Clone(Boolean makeSaveCopy = false)
        {
            // In an object initializer, the right-hand IsCloning refers to this instance's
            // property. The source and the copy are therefore both flagged as cloning while fields
            // are copied, and both flags are cleared afterwards.
            UsedClasses copy = new() { IsCloning = IsCloning = true };
            copy.AssignFrom(this, makeSaveCopy);
            // AssignFrom copied the source's version, but the copy is always stamped with the
            // current one.
            copy.SettingsVersion = ActualSettingsVersion;
            copy.IsCloning = IsCloning = false;
            return copy;
        }

        /// <summary>
        /// Converts each entry with CloneAs. A null source list leaves the target list null, and a
        /// null entry stays a null entry.
        /// </summary>
        public void AssignFrom(V1.UsedClasses src, Boolean makeSaveCopy = false)
        {
            PnIdClasses = null;
            if (src.PnIdClasses != null)
            {
                PnIdClasses = new List<UsedClass>();
                foreach (V1.UsedClass item in src.PnIdClasses)
                {
                    PnIdClasses.Add(item?.CloneAs());
                }
            }

            P3dClasses = null;
            if (src.P3dClasses != null)
            {
                P3dClasses = new List<UsedClass>();
                foreach (V1.UsedClass item in src.P3dClasses)
                {
                    P3dClasses.Add(item?.CloneAs());
                }
            }
        }

        public void AssignFrom(V2.UsedClasses src, Boolean makeSaveCopy = false)
        {
            PnIdClasses = null;
            if (src.PnIdClasses != null)
            {
                PnIdClasses = new List<UsedClass>();
                foreach (V2.UsedClass item in src.PnIdClasses)
                {
                    PnIdClasses.Add(item?.CloneAs());
                }
            }

            P3dClasses = null;
            if (src.P3dClasses != null)
            {
                P3dClasses = new List<UsedClass>();
                foreach (V2.UsedClass item in src.P3dClasses)
                {
                    P3dClasses.Add(item?.CloneAs());
                }
            }
        }

        /// <summary>
        /// Copies both lists entry by entry through UsedClass.Clone, plus SettingsVersion and every
        /// switch. A new setting must be copied here and checked in Compare; otherwise Clone, Save
        /// and RevertChanges lose it, or HasChanges misses edits to it.
        /// </summary>
        public void AssignFrom(UsedClasses src, Boolean makeSaveCopy = false)
        {
            PnIdClasses = null;
            if (src.PnIdClasses != null)
            {
                PnIdClasses = new List<UsedClass>();
                foreach (UsedClass item in src.PnIdClasses)
                {
                    PnIdClasses.Add(item?.Clone());
                }
            }

            P3dClasses = null;
            if (src.P3dClasses != null)
            {
                P3dClasses = new List<UsedClass>();
                foreach (UsedClass item in src.P3dClasses)
                {
                    P3dClasses.Add(item?.Clone());
                }
            }

            SettingsVersion = src.SettingsVersion;

            this.OverrideStandardDialog = src.OverrideStandardDialog;

            this.ExecuteTagConflictCheckOnProjectLoad = src.ExecuteTagConflictCheckOnProjectLoad;
            this.ReloadDataCachesWhenRefreshingTagConflicts = src.ReloadDataCachesWhenRefreshingTagConflicts;
            this.CacheExistingTags = src.CacheExistingTags;
            this.HideExistingTagsButton = src.HideExistingTagsButton;

            this.AdditionalPropertiesVisibility = src.AdditionalPropertiesVisibility;
            this.AnnotationVisibility = src.AnnotationVisibility;
            this.AlwaysDeactivateInsert = src.AlwaysDeactivateInsert;
        }

        public Boolean ApplyChanges(Project prj, Boolean isLastPrj, ref Boolean prjDbChanges, Dictionary<String, Object> valueSave)
        {
            // A difference from the snapshot is written through Save, which also refreshes the
            // snapshot, so a later call compares against what was just written.
            Boolean hasChanges = HasChanges();
            Boolean hasLocalChanges = false;
            if (hasChanges)
            {
                Save();
            }

            prjDbChanges |= hasLocalChanges;

            return hasChanges;
        }

        public void RevertChanges()
        {
            // Without a snapshot, the configuration resets to a fresh instance's defaults: empty
            // lists and the property initializers, such as CacheExistingTags = true.
            if (SaveCopy != null)
            {
                AssignFrom(SaveCopy, false);
            }
            else
            {
                AssignFrom(new UsedClasses());
            }
        }

        public override Boolean GetAdditionalSettingFiles(ref List<String> additionalSettingFiles, Boolean forDownload = false)
        {
            return false;
        }

        public Boolean Compare(UsedClasses second)
        {
            // Makes IsBaseAction true for the duration; the finally block clears the flag even on
            // the early returns.
            IsComparing = true;
            Boolean areEqual = false;
            try
            {
                if (second == null)
                {
                    areEqual = false;
                    return areEqual;
                }

                // Two null lists count as equal. Otherwise the counts must match, and each class
                // must find a partner by exact, case-sensitive Name whose UsedClass comparison
                // reports equal. If the second list holds a name twice, only its first entry is
                // compared. Both sides are read through the filtering getters, so filtered-out
                // classes take no part.
                if (PnIdClasses != null && second.PnIdClasses != null)
                {
                    if (PnIdClasses.Count != second.PnIdClasses.Count)
                    {
                        areEqual = false;
                        return areEqual;
                    }

                    foreach (UsedClass basePidClass in PnIdClasses)
                    {
                        UsedClass check = second.PnIdClasses.FirstOrDefault(o => o.Name.Equals(basePidClass.Name));
                        if (check == null || basePidClass != check)
                        {
                            areEqual = false;
                            return areEqual;
                        }
                    }
                }
                else if ((PnIdClasses == null && second.PnIdClasses != null) || (PnIdClasses != null && second.PnIdClasses == null))
                {
                    areEqual = false;
                    return areEqual;
                }

                if (P3dClasses != null && second.P3dClasses != null)
                {
                    if (P3dClasses.Count != second.P3dClasses.Count)
                    {
                        areEqual = false;
                        return areEqual;
                    }

                    foreach (UsedClass baseP3dClass in P3dClasses)
                    {
                        UsedClass check = second.P3dClasses.FirstOrDefault(o => o.Name.Equals(baseP3dClass.Name));
                        if (check == null || baseP3dClass != check)
                        {
                            areEqual = false;
                            return areEqual;
                        }
                    }
                }
                else if ((P3dClasses == null && second.P3dClasses != null) || (P3dClasses != null && second.P3dClasses == null))
                {
                    areEqual = false;
                    return areEqual;
                }

                // The switches are compared one by one; SettingsVersion, IsLoaded and the snapshot
                // take no part.
                if (OverrideStandardDialog != second.OverrideStandardDialog)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (ExecuteTagConflictCheckOnProjectLoad != second.ExecuteTagConflictCheckOnProjectLoad)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (ReloadDataCachesWhenRefreshingTagConflicts != second.ReloadDataCachesWhenRefreshingTagConflicts)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (CacheExistingTags != second.CacheExistingTags)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (HideExistingTagsButton != second.HideExistingTagsButton)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (AdditionalPropertiesVisibility != second.AdditionalPropertiesVisibility)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (AnnotationVisibility != second.AnnotationVisibility)
                {
                    areEqual = false;
                    return areEqual;
                }

                if (AlwaysDeactivateInsert != second.AlwaysDeactivateInsert)
                {
                    areEqual = false;
                    return areEqual;
                }

                areEqual = true;
                return areEqual;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Hides the static object.Equals and backs the == and != operators. Two nulls are equal
        /// and one null is not. Otherwise both arguments are cast to UsedClasses, so other types
        /// throw InvalidCastException.
        /// </summary>
        public static Boolean Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            UsedClasses a = (UsedClasses)first;
            if (!a.Compare((UsedClasses)second))
            {
                return false;
            }

            return true;
        }

        public override Boolean Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (second is not UsedClasses)
            {
                return false;
            }

            UsedClasses b = (UsedClasses)second;
            if (!Compare(b))
            {
                return false;
            }

            return true;
        }

        public static Boolean operator ==(UsedClasses first, UsedClasses second)
        {
            return Equals(first, second);
        }

        public static Boolean operator !=(UsedClasses first, UsedClasses second)
        {
            return !Equals(first, second);
        }

        public override Int32 GetHashCode()
        {
            // Starts at 7; for each class, P&ID first and then Plant 3D, it multiplies by 3 and
            // XORs the class hash, using 0 for null. The switches are not hashed. For example, one
            // P&ID class with hash h and no Plant 3D classes gives (7*3) ^ h = 21 ^ h.
            Int32 num = 7;
            if (PnIdClasses != null)
            {
                foreach (UsedClass item in PnIdClasses)
                {
                    num = ((num * 3) ^ ((item != null) ? item.GetHashCode() : 0));
                }
            }

            if (P3dClasses != null)
            {
                foreach (UsedClass item in P3dClasses)
                {
                    num = ((num * 3) ^ ((item != null) ? item.GetHashCode() : 0));
                }
            }

            return num;
        }

        [XmlIgnore]
        public UsedClasses SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        [XmlIgnore]
        private static String ProjectAsssemblyTagSettingsFolder
        {
            get
            {
                String projectPath = PlantProject_.ProjectFolderPath;
                // Without an open project, the relative folder is returned as it is, so the file
                // path is relative too.
                if (String.IsNullOrEmpty(projectPath))
                {
                    return AssignTagPropertiesConfigurationFolder;
                }

                return Path.Combine(projectPath, AssignTagPropertiesConfigurationFolder);
            }
        }
        
        [XmlIgnore]
        public static String FileName
        {
            get
            {
                try
                {
                    // Rebuilt on every read, so the path follows the project currently open. An
                    // exception from Path.Combine yields null instead of a path.
                    _fileName = Path.Combine(ProjectAsssemblyTagSettingsFolder, AssignTagPropertiesConfigurationFile);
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
        public String InternalFileName
        {
            get => FileName;

            set => _fileName = value;
        }

        /// <summary>
        /// True while this instance is comparing or cloning, or while any Load runs, since
        /// IsLoading is static.
        /// </summary>
        [XmlIgnore]
        public Boolean IsBaseAction => IsComparing || IsLoading || IsCloning;

        [XmlIgnore]
        public Boolean IsComparing
        {
            get => _isComparing;

            set => _isComparing = value;
        }

        [XmlIgnore]
        public static Boolean IsLoading
        {
            get => _isLoading;

            set => _isLoading = value;
        }

        [XmlIgnore]
        internal Boolean IsCloning
        {
            get => _isCloning;

            set => _isCloning = value;
        }

        /// <summary>
        /// Tested one line at a time. It matches a self-closing UsedProperty element whose Name
        /// attribute comes before State, such as &lt;UsedProperty Name="Tag" State="Selected"
        /// /&gt;, and allows at most one character after it, such as a trailing carriage return.
        /// </summary>
        private static readonly Regex _checkForVersion2 = new Regex(@"\A.*<UsedProperty\s*Name\s*=\s*"".*""\s*State\s*=\s*"".*""\s*/>.?\z", RegexOptions.Multiline | RegexOptions.IgnoreCase);

        private Int32 CheckForVersion(out Boolean versionIsChanged)
        {
            // Starts at 1, the value assumed when no document is returned or it has no
            // SettingsVersion element. A non-numeric SettingsVersion makes Int32.Parse throw, and
            // Load logs that exception.
            Int32 version = 1;
            versionIsChanged = false;
            PTZipFileManager zipFm = new(PlantProject_.ProjectFolderPath);
            XmlDocument doc = zipFm.LoadXmlDocument(FileName);
            if (doc != null)
            {
                XmlNode versionNode = doc.SelectSingleNode("./UsedClasses/SettingsVersion");
                if (versionNode != null)
                {
                    version = Int32.Parse(versionNode.InnerText);
                }
            }

            // Any stated version other than 1 is returned as it is; for example, 3 returns 3
            // without setting versionIsChanged.
            if (version != 1)
            {
                return version;
            }

            // For version 1 the raw text is scanned. A closing </UsedProperty> tag before any
            // match keeps 1 for the V1 reader. A line matched by _checkForVersion2 returns the
            // current version with versionIsChanged set, so Load rewrites the file. A file with
            // neither, or empty content, counts as current and is not rewritten.
            Int32 v1 = version;
            version = ActualSettingsVersion;
            String fileContent = zipFm.ReadFileFromZip(FileName);
            if (String.IsNullOrEmpty(fileContent))
            {
                return version;
            }

            using StringReader rd = new StringReader(fileContent);
            String strLine;
            while ((strLine = rd.ReadLine()) != null)
            {
                if (strLine.Contains("</UsedProperty>", StringComparison.InvariantCultureIgnoreCase))
                {
                    version = v1;
                    break;
                }

                if (_checkForVersion2.IsMatch(strLine))
                {
                    version = ActualSettingsVersion;
                    versionIsChanged = true;
                    break;
                }
            }

            return version;
        }

        private static Boolean GetLocalOverrideStandardDialog()
        {
            try
            {
                // Any missing level in the chain gives false, and so does an exception, which is
                // logged.
                return SettingsManager.Instance.PETSettings?.AssignTagSettings?.OverrideStandardDialog ?? false;
            }
            catch (Exception ex)
            {
                _log.Error("[GetLocalOverrideStandardDialog] - ex", ex);
            }

            return false;
        }

        public UsedClasses Load()
        {
            UsedClasses cfg = null;
            try
            {
                // Set first, so the Save calls made during migration raise no change event; it is
                // cleared in the finally block.
                IsLoading = true;
                try
                {
                    String path = FileName;
                    Boolean fail = false;
                    if (FileExists(path))
                    {
                        Int32 version = CheckForVersion(out Boolean versionIsChanged);
                        // Files older than the current version inherit a locally set dialog
                        // override. If the local settings turn it on, the result gets
                        // OverrideStandardDialog = true and is saved.
                        Boolean applyLocalOverrideFromOldSettings = version < ActualSettingsVersion && GetLocalOverrideStandardDialog();
                        if (version <= 1)
                        {
                            // A stated version of 1 or lower is read with the V1 reader, stamped
                            // current and written back at once in the new format.
                            cfg = new UsedClasses(V1.UsedClasses.FromXml(path));
                            cfg.SettingsVersion = ActualSettingsVersion;
                            if (applyLocalOverrideFromOldSettings)
                            {
                                cfg.OverrideStandardDialog = true;
                            }
                            cfg.Save(true);
                            cfg.IsLoaded = true;
                        }
                        else if (version == 2)
                        {
                            // Version 2 is read by the V2 type's own loader, then converted and
                            // written back like version 1.
                            cfg = new UsedClasses(V2.UsedClasses.Instance.Load());
                            cfg.SettingsVersion = ActualSettingsVersion;
                            if (applyLocalOverrideFromOldSettings)
                            {
                                cfg.OverrideStandardDialog = true;
                            }
                            cfg.Save(true);
                            cfg.IsLoaded = true;
                        }
                        else
                        {
                            // Version 3 and up are read directly. The file is rewritten only when
                            // the version scan found the self-closing property format or the local
                            // override was applied.
                            cfg = this.FromXmlFile<UsedClasses>(path);
                            if (applyLocalOverrideFromOldSettings)
                            {
                                cfg.OverrideStandardDialog = true;
                            }
                            if (versionIsChanged || applyLocalOverrideFromOldSettings)
                            {
                                cfg.SettingsVersion = ActualSettingsVersion;
                                cfg.Save(true);
                            }
                            cfg.IsLoaded = true;
                        }

                        // A class without a name is treated as a failed migration: the error is
                        // logged and the whole configuration is replaced by a default below.
                        if (cfg.PnIdClasses != null && cfg.PnIdClasses.Count > 0)
                        {
                            foreach (UsedClass c in cfg.PnIdClasses)
                            {
                                if (String.IsNullOrWhiteSpace(c.Name))
                                {
                                    fail = true;
                                    break;
                                }
                            }
                        }
                        if (!fail && cfg.P3dClasses != null && cfg.P3dClasses.Count > 0)
                        {
                            foreach (UsedClass c in cfg.P3dClasses)
                            {
                                if (String.IsNullOrWhiteSpace(c.Name))
                                {
                                    fail = true;
                                    break;
                                }
                            }
                        }

                        if (fail)
                        {
                            _log.Error($"Migration of \"{path}\" failed. Please restore from your save.");
                        }
                    }
                    else
                    {
                        // A missing file is handled like a failed migration and produces a default
                        // configuration.
                        fail = true;
                    }

                    if (fail)
                    {
                        cfg = new UsedClasses();
                        if (GetLocalOverrideStandardDialog())
                        {
                            cfg.OverrideStandardDialog = true;
                        }
                        // The default is written and marked loaded only when ProjectZipIsReadable
                        // reports true; otherwise it stays unsaved with IsLoaded false.
                        if (ProjectZipIsReadable())
                        {
                            cfg.Save(true);
                            cfg.IsLoaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error("[Load] - ex", ex);
                }

                // Every returned configuration is stamped with the current version and
                // snapshotted, so later edits are measured against the loaded state.
                if (cfg != null)
                {
                    cfg.SettingsVersion = ActualSettingsVersion;
                    cfg?.MakeSaveCopy();
                }

                // Load does not fill this instance: it returns a new object and makes it the
                // shared Instance, even when that object is null.
                _instance = cfg;
                return cfg;

            }
            finally
            {
                IsLoading = false;
            }
        }

        public void Save(Boolean forceSave = false)
        {
            // A missing file forces a write even when nothing differs from the snapshot.
            if (!FileExists(FileName))
            {
                forceSave = true;
            }

            // Stamped before the comparison, so the version never counts as a change and every
            // written file carries the current version.
            SettingsVersion = ActualSettingsVersion;
            Boolean changed = false;
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    this.ToXmlFile(this, FileName);
                }
                catch (Exception ex)
                {
                    // A write error is logged and rethrown, which skips the snapshot update below,
                    // so the changes still count as unsaved.
                    _log.Error("[Save] - ex", ex);
                    throw;
                }

                _saveCopy = Clone();
                changed = true;
            }

            // No event is raised while any load runs or while this instance takes part in a clone,
            // so saves made inside Load stay silent.
            if (changed && !IsLoading && !IsCloning)
            {
                RaiseAssignTagPropertiesConfigurationChanged();
            }
        }

    }
}
