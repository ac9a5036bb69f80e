/*
 * Keeps the project's list of legend configuration file names as bare names and persists it as one
 * XML file in the project's legend configuration folder. A single shared instance is reached
 * through Instance. Load reads the file, or writes an empty one when none exists, installs the
 * result as that instance and snapshots it with MakeSaveCopy. Edits go through Add and Remove, and
 * HasChanges compares the list against the snapshot using the overloaded equality operators. Save
 * and ApplyChanges write the XML and refresh the snapshot, while GetAdditionalSettingFiles turns
 * the stored names back into full paths under the same folder.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows.Forms;
using log4net;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
    [XmlRoot("LegendConfigurationCollection")]
    public class LegendConfigurationCollection : ConfigsBase
    {
        /// <summary>
        /// Resolved through LogHelper on each access, because an expression-bodied property is
        /// evaluated every time it is read.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Instance

        /// <summary>
        /// Snapshot taken after loading or saving; HasChanges compares against it, and while it is
        /// null every call reports a change.
        /// </summary>
        private LegendConfigurationCollection _saveCopy =  null;

        /// <summary>
        /// Backing field of Instance; Load overwrites it, with null when reading fails.
        /// </summary>
        private static LegendConfigurationCollection _instance;

        public const string LegendConfigurationCollectionnFile =
            @"LegendConfiguration.Collection.xml";

        public const string LegendConfigurationCollectionFolder =
            @"ACPlantTools\PlantExpressTools\ListConfigurations";

        /// <summary>
        /// Handed to the base class together with the file name and version in every constructor
        /// call.
        /// </summary>
        public static readonly Guid _settingsId =
            new("0db49c40-963b-4d8a-ba5b-0f7c4da6e119");

        /// <summary>
        /// Stamped into SettingsVersion on every clone, load and save, so a saved file carries this
        /// version.
        /// </summary>
        public const int ActualSettingsVersion = 1;
        
        #endregion

        #region Constructors + Methods

        /// <summary>
        /// FileName is evaluated afresh here, so each new instance, clones included, uses the
        /// folder as it resolves at that moment.
        /// </summary>
        public LegendConfigurationCollection() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            _collection = new List<string>();
        }

        /// <summary>
        /// Passed to StringUtils.NaturalCompare on every comparison that Sort makes.
        /// </summary>
        private Dictionary<string, string[]> _sortDict = new();

        #endregion Constructors + Methods

        #region Event handling

        /// <summary>
        /// Static, so subscribers hear about any instance; it fires only when
        /// RaiseLegendConfigurationChanged is called.
        /// </summary>
        public static event EventHandler LegendConfigurationChanged;

        #endregion
                
        #region Properties

        [XmlIgnore]
        // ReSharper disable once InconsistentNaming
        public static LegendConfigurationCollection Instance
        {
            get
            {
                // Creates an empty collection without reading the file; Load is what fills the
                // shared instance from disk.
                if (_instance == null)
                {
                    _instance = new LegendConfigurationCollection();
                }

                return _instance;
            }
            internal set => _instance = value;
        }

        private static string _fileName;
        
        private bool _isLoaded = false;

        private readonly List<string> _collection;

        public List<string> Collection => _collection;

        /// <summary>
        /// Stores only the file name part, so "C:\x\Legend1.xml" and "D:\y\Legend1.xml" both map to
        /// "Legend1.xml". A name already present (case-sensitive match) is skipped, and each new
        /// entry re-sorts the list.
        /// </summary>
        public void Add(string configurationPath)
        {
            var fileName = Path.GetFileName(configurationPath);
            if (_collection.Contains(fileName))
                return;
            
            _collection.Add(fileName);
            Sort();
        }
        
        /// <summary>
        /// Acts only when the exact file name is present. It then passes the full path to
        /// RemoveFileFromZip and drops every entry equal to that name ignoring case; the remaining
        /// order is kept, so no re-sort is needed.
        /// </summary>
        public void Remove(string configurationPath)
        {
            var fileName = Path.GetFileName(configurationPath);
            var collection = _collection;
            if (collection.Contains(fileName))
            {
                RemoveFileFromZip(configurationPath);
                collection.RemoveAll(item => item.Equals(fileName, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Compares upper-cased names, so the natural order ignores case; the null check covers a
        /// missing list.
        /// </summary>
        public void Sort()
        {
            _collection?.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), _sortDict));
        }

        public static void RaiseLegendConfigurationChanged()
        {
            LegendConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        #endregion Properties

        #region ISettings<LegendConfigurationCollection>

        [XmlIgnore]
        public bool IsLoaded
        {
            get => _isLoaded;
            set => _isLoaded = value;
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get => false;
        }
        

        /// <summary>
        /// The overloaded != routes through Equals and Compare, so this is a content comparison;
        /// with no snapshot yet it returns true.
        /// </summary>
        public bool HasChanges()
        {
            return this != _saveCopy;
        }

        public void MakeSaveCopy()
        {
             _saveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// The returned copy always carries ActualSettingsVersion, whatever version the source had.
        /// </summary>
        public LegendConfigurationCollection Clone(bool makeSaveCopy = false)
        {
            var clone = new LegendConfigurationCollection() {
                    IsCloning = IsCloning = true,
            };
            clone.AssignFrom(this, makeSaveCopy);

            clone.SettingsVersion = ActualSettingsVersion;
            clone.IsCloning = IsCloning =false;
            return clone;
        }

        /// <summary>
        /// A null source list leaves this list untouched. Otherwise this object's own list is
        /// cleared and refilled with StringCopy of each source entry in source order, so the two
        /// objects never share a list instance.
        /// </summary>
        public void AssignFrom(LegendConfigurationCollection src, bool makeSaveCopy = false)
        {
            if (src._collection != null)
            {
                _collection.Clear();
                foreach (var item in src._collection)
                {
                    _collection.Add(item.StringCopy());
                }
            }

            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Writes the file only when the collection differs from its snapshot, and returns whether
        /// it did. prjDbChanges is only ORed here, so a true passed in stays true.
        /// </summary>
        public bool ApplyChanges(
            Autodesk.ProcessPower.ProjectManager.Project prj, 
            bool isLastPrj,
            ref bool prjDbChanges,
            Dictionary<string, object> valueSave
            )
        {
            var projectChanges = HasChanges();
            var projectSettingsChange = false;

            if (projectChanges)
            {
                Save();
            }

            prjDbChanges = prjDbChanges || projectSettingsChange;

            return projectChanges;
        }

        /// <summary>
        /// With no snapshot it assigns from a fresh empty collection, whose empty list clears every
        /// entry.
        /// </summary>
        public void RevertChanges()
        {
            AssignFrom(_saveCopy ?? CreateDefaultLegendConfigurationCollection());
        }


        /// <summary>
        /// Each stored name is joined to ProjectLegendConfigurationFolder, so "L1.xml" becomes that
        /// folder path plus "L1.xml". The list is created if null, and true is returned only when
        /// at least one name was added.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            var hasAdditionalSettings = false;
            if (_collection is not null && _collection.Count > 0)
            {
                additionalSettingFiles ??= new List<string>();
                foreach (var item in _collection)
                {
                    var path = Path.Combine(ProjectLegendConfigurationFolder, item);
                    additionalSettingFiles.Add(path);
                }

                hasAdditionalSettings = true;
            }

            return hasAdditionalSettings;
        }
        
        #endregion ISettings<LegendConfigurationCollection>

        #region IEquatable<LegendConfigurationCollection>

        /// <summary>
        /// Order-insensitive: the lists are equal when they have the same count and every entry of
        /// this list occurs in the other, matched case-sensitively, so ["A","B"] equals ["B","A"].
        /// Two null lists are equal, while exactly one null list is not.
        /// </summary>
        public bool Compare(LegendConfigurationCollection second)
        {
            IsComparing = true;
            try
            {
                if (second is null)
                    return false;

                if (_collection is not null  && second._collection is not null )
                {
                    if (_collection.Count != second._collection.Count)
                        return false;

                    foreach (var item in _collection)
                    {
                        if (!second._collection.Contains(item))
                        {
                            return false;
                        }
                    }
                }
                else if ((_collection is null  && second._collection is not null ) ||
                         (_collection is not null  && second._collection is  null ) )
                {
                    return false;
                }

                return true;
            }
            finally
            {
                // Reset in finally so the flag clears on every early return as well.
                IsComparing = false;
            }
        }

        public static bool Equals(object first, object second)
        {
            // Uses 'is null' rather than == so the overloaded operators, which call this method,
            // are not re-entered. Both arguments must be LegendConfigurationCollection instances
            // because of the casts below.
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;

            return ((LegendConfigurationCollection)first).Compare((LegendConfigurationCollection)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
                return false;
        
            return second is LegendConfigurationCollection && Compare((LegendConfigurationCollection)second);
        }

        public static bool operator ==(LegendConfigurationCollection first, LegendConfigurationCollection second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(LegendConfigurationCollection first, LegendConfigurationCollection second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Overflow is fine, just wrap
            unchecked
            {
                // Folds entries in list order as (hash * 3) XOR entry hash, since * binds tighter
                // than ^; an empty or null list gives 7.
                var hash = 7;

                if (_collection is null)
                {
                    return hash;
                }

                foreach (var item in _collection)
                {
                    hash = hash * 3 ^ (item is not null ? item.GetHashCode() : 0);
                }

                return hash;
            }
        }

        #endregion IEquatable<LegendConfigurationCollection>

        #region Static/Interface

        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }

        
        [XmlIgnore]
        public static string ProjectLegendConfigurationFolder 
        {
            get
            {
                // An explicitly set ProjectFolderPath takes precedence over the path PlantProject_
                // reports.
                var projectFolder = string.IsNullOrEmpty(ProjectFolderPath) ? PlantProject_.ProjectFolderPath : ProjectFolderPath;
                // With no project folder at all, the relative folder constant is returned as it
                // is.
                return string.IsNullOrEmpty(projectFolder) ? LegendConfigurationCollectionFolder : Path.Combine(projectFolder, LegendConfigurationCollectionFolder);
            }
        }
        
        [XmlIgnore]
        public static string FileName
        {
            get
            {
                // Rebuilds the path from the folder on every read and stores it in _fileName; if
                // combining throws, null is returned.
                try
                {
                    _fileName = Path.Combine(ProjectLegendConfigurationFolder, LegendConfigurationCollectionnFile);
                }
                catch (Exception)
                {
                    return null;
                }

                return _fileName;
            }
            internal set
            {
                _fileName = value;
            }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get => FileName;
            set => _fileName=value;
        }

        /// <summary>
        /// True while this instance is comparing or cloning, or while any Load is running, because
        /// IsLoading is static.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

        [XmlIgnore]
        public bool IsComparing { get; set; } = false;

        [XmlIgnore]
        public static bool IsLoading { get; set; } = false;

        [XmlIgnore]
        internal bool IsCloning { get; set; } = false;

        private LegendConfigurationCollection CreateDefaultLegendConfigurationCollection()
        {
            return new LegendConfigurationCollection();
        }

        public LegendConfigurationCollection Load()
        {
            // Ends up holding the deserialized collection, a default one, or null when reading
            // throws.
            LegendConfigurationCollection jsonSettings = null;
            try
            {
                IsLoading = true;

                try
                {
                    var reportSetupFilePath = FileName;
                    if (FileExists(reportSetupFilePath))
                    {
                        jsonSettings = FromXmlFile<LegendConfigurationCollection>(reportSetupFilePath, false);
                        // Sorting after deserialization restores natural order whatever order the
                        // file stored.
                        jsonSettings.Sort();

                        jsonSettings.IsLoaded = true;
                    }
                    else
                    {
                        // No file yet: start empty and, when ProjectZipIsReadable reports true,
                        // force a write so the file exists afterwards. Otherwise the default stays
                        // unsaved and IsLoaded stays false.
                        jsonSettings = CreateDefaultLegendConfigurationCollection();
                        if (ProjectZipIsReadable())
                        {
                            jsonSettings.Save(true);
                            jsonSettings.IsLoaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the caller gets null or an unsaved
                    // default instead of an exception.
                    Log.Error("[Load] - ex", ex);
                }

                if (jsonSettings != null)
                {
                    jsonSettings.SettingsVersion = ActualSettingsVersion;
                }
				// Replaces the shared instance, with null if reading failed; the next read of
				// Instance then creates an empty one.
				_instance = jsonSettings;

                // Snapshotting here makes HasChanges false right after a successful load.
                jsonSettings?.MakeSaveCopy();
                return jsonSettings;
            }
            finally
            {
                IsLoading = false;
            }
        }

		private bool ReadyForSave(bool forceSave = false)
        {
            // Returns false only when nothing changed and no save is forced; an empty list is
            // still written, so clearing every entry reaches the file.
            var hasChanges = forceSave || HasChanges();
            if (!hasChanges)
                return false;
            if (_collection is not null && _collection.Count == 0)
                return hasChanges;
            else
                return true;
        }

        public void Save(bool forceSave = false)
        {
            if (!ReadyForSave(forceSave))
                return;

            try
            {
                // Stamped before writing so the file records the current version.
                SettingsVersion = ActualSettingsVersion;
                ToXmlFile<LegendConfigurationCollection>(this,FileName);
            }
            catch (Exception e)
            {
                Log.Error("[Save] - ex", e);
                // Rethrown after logging, so the snapshot below is not refreshed and HasChanges
                // keeps reporting the unsaved state.
                throw;
            }

            _saveCopy =  Clone();
        }

        public override string ToString()
        {
            // For three entries this gives the base text followed by ": <3>"; a null list shows
            // "<0>".
            return $"{base.ToString()}: <{(_collection?.Count ?? 0)}>";
        }

        #endregion Static/Interface
    }
}
