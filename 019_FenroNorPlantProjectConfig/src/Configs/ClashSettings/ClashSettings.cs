/*
 * Keeps, for each drawing file, the clash pairs a user has chosen to ignore, and stores them as
 * one XML file under the project folder. The add, remove and lookup calls find the drawing's
 * DrawingClashSettings entry by path comparison and pass the handle work to it; only adding
 * creates an entry. Load deserializes the file or starts empty, stamps the current version,
 * snapshots the state and installs it as Instance. Save and ApplyChanges write only when the
 * object differs from that snapshot. Equality compares the drawing lists entry by entry, matched
 * by drawing file name rather than by position.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.ClashSettings
{
    /// <summary>
    /// Fixes the XML root tag as ClashSettings, independent of the class name.
    /// </summary>
    [XmlRoot(ElementName = "ClashSettings")]
    public class ClashSettings : ConfigsBase
    {
        #region private members

        /// <summary>
        /// Backing store for Instance; Load replaces it with whatever it produced, including null
        /// after a read error.
        /// </summary>
        private static ClashSettings _instance;
        public static readonly Guid _settingsId = new Guid("f9a615ad-7bb0-4265-82cf-8d2b5eba9ae4");
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Static, so every instance shares one computed path; each read of CalcFileName refreshes
        /// both fields.
        /// </summary>
        private static string _projectFolderPath;
        private static string _fileName;
        private static bool _isValidFileName;

        /// <summary>
        /// The DrawingClashes getter replaces a null list with an empty one, so reads through the
        /// property never see null.
        /// </summary>
        private List<DrawingClashSettings> _dwgClashes = new List<DrawingClashSettings>();

        #endregion // private members

        #region constants

        public const string ClashSettingsConfigurationFile = "DrawingsClashSettings.xml";
        public const int ActualSettingsVersion = 1;

        #endregion // constants

        /// <summary>
        /// Static but not readonly; CalcFileName combines it under the project folder.
        /// </summary>
        public static string ClashSettingsProjectRelativeFolder =
            Path.Combine("ACPlantTools", "PlantExpressTools", "ClashDetection");

        #region Construction

        /// <summary>
        /// Reading CalcFileName here also marks the static path valid, which Save checks.
        /// </summary>
        public ClashSettings() : base(_settingsId, CalcFileName, ActualSettingsVersion)
        { }

        #endregion // Construction

        #region public properties

        /// <summary>
        /// The properties singleton, to be used for reading *only* (no modifications)
        /// </summary>
        public static ClashSettings Instance
        {
            // Builds an empty default on first use if Load has not run yet.
            get
            {
                if (_instance == null)
                {
                    _instance = new ClashSettings();
                }

                return _instance;
            }
            internal set => _instance = value;
        }

        /// <summary>
        /// The setter accepts null, for example from deserialization; the next read then
        /// substitutes a fresh empty list.
        /// </summary>
        public List<DrawingClashSettings> DrawingClashes
        {
            get
            {
                if (_dwgClashes == null)
                {
                    _dwgClashes = new List<DrawingClashSettings>();
                }

                return _dwgClashes;
            }
            set => _dwgClashes = value;
        }

        #endregion // public properties

        #region XML

        /// <summary>
        /// Reads the file with the system default encoding through XmlSerializer. Any failure is
        /// logged and rethrown; errors while closing the reader or the stream are only logged.
        /// </summary>
        public static ClashSettings FromXmlFile(string fileName)
        {
            FileStream fs = null;
            StreamReader reader = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(fs, Encoding.Default);

                var xs = new XmlSerializer(typeof(ClashSettings));
                var settings = xs.Deserialize(reader) as ClashSettings;

                return settings;
            }
            catch (Exception e)
            {
                Log.Error($"[FromXmlFile] - exception", e);
                throw;
            }
            finally
            {
                try
                {
                    if (reader != null)
                    {
                        // Closing the reader also closes the underlying stream before fs.Close
                        // runs.
                        reader.Close();
                    }

                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                catch (Exception e2)
                {
                    Log.Error($"[FromXmlFile] - caught away exception", e2);
                }
            }
        }

        #endregion // XML

        #region Methods

        /// <summary>
        /// Finds the drawing's entry, or creates and appends one with this file name when none
        /// matches, then records the pair in it. A drawing therefore gets an entry the first time
        /// any clash in it is ignored.
        /// </summary>
        public void AddIgnoredClash(string filename, long handle1, long handle2)
        {
            DrawingClashSettings dwgSettings = GetDrawingSettings(filename);
            if (dwgSettings == null)
            {
                dwgSettings = new DrawingClashSettings();
                DrawingClashSettings newDwgSettings = dwgSettings;
                newDwgSettings.DrawingFileName = filename;
                // _dwgClashes is non-null here because GetDrawingSettings went through the
                // DrawingClashes getter.
                _dwgClashes.Add(dwgSettings);
            }

            dwgSettings.AddIgnoredClash(handle1, handle2);
        }

        /// <summary>
        /// Does nothing when the drawing has no entry; the entry itself is never removed here.
        /// </summary>
        public void RemoveIgnoredClash(string filename, long handle1, long handle2)
        {
            DrawingClashSettings dwgSettings = GetDrawingSettings(filename);
            if (dwgSettings != null)
            {
                dwgSettings.RemoveIgnoredClash(handle1, handle2);
            }
        }

        /// <summary>
        /// A drawing with no entry counts as having no ignored clashes.
        /// </summary>
        public bool IsClashIgnored(string filename, long handle1, long handle2)
        {
            DrawingClashSettings dwgSettings = GetDrawingSettings(filename);
            return (dwgSettings != null) && dwgSettings.IsClashIgnored(handle1, handle2);
        }

        /// <summary>
        /// Returns the first entry whose stored file name matches under
        /// PathHelper.AreFilePathsEqual, or null when none matches.
        /// </summary>
        private DrawingClashSettings GetDrawingSettings(string filename)
        {
            foreach (DrawingClashSettings dwgSettings in DrawingClashes)
            {
                if (PathHelper.AreFilePathsEqual(dwgSettings.DrawingFileNameInternal, filename))
                {
                    return dwgSettings;
                }
            }
            return null;
        }

        #endregion // Methods

        #region ISetting implementation

        [XmlIgnore]
        public ClashSettings SaveCopy { get; set; } = null;

        [XmlIgnore] public bool IsLoaded { get; set; } = false;

        public bool HasChanges()
        {
            // Through the != operator, a null SaveCopy counts as a change.
            bool hasChanges = this != SaveCopy;
            return hasChanges || AreTablesMissing();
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

        /// <summary>
        /// Deep-copies the drawing list and stamps the current version; SaveCopy and IsLoaded start
        /// at their defaults on the copy.
        /// </summary>
        public ClashSettings Clone(bool makeSaveCopy = false)
        {
            var newConfig = new ClashSettings();

            newConfig.AssignFrom(this, makeSaveCopy);

            newConfig.SettingsVersion = ActualSettingsVersion;

            return newConfig;
        }

        public void AssignFrom(ClashSettings src, bool makeSaveCopy = false)
        {
            // Each entry is cloned, so later edits to the copy do not reach the source; null
            // entries are copied as null.
            if (src.DrawingClashes != null)
            {
                DrawingClashes = new List<DrawingClashSettings>();

                foreach (DrawingClashSettings o in src.DrawingClashes)
                {
                    DrawingClashes.Add(o?.Clone());
                }
            }

            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Saves when the object differs from its snapshot and returns whether it did; prjDbChanges
        /// is not changed.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changed = HasChanges();

            if (changed)
            {
                Save();
            }

            return changed;
        }

        /// <summary>
        /// Requires equal counts, then looks up each entry by DrawingFileName rather than by
        /// position and compares the matched entries with the DrawingClashSettings != operator.
        /// </summary>
        public bool Compare(ClashSettings second)
        {
            if (second == null)
            {
                return false;
            }
            else if (DrawingClashes != null && second.DrawingClashes != null)
            {
                if (DrawingClashes.Count != second.DrawingClashes.Count)
                {
                    return false;
                }

                foreach (DrawingClashSettings baseClashSettings in DrawingClashes)
                {
                    DrawingClashSettings compareSettings =
                        second.DrawingClashes.FirstOrDefault(o => o.DrawingFileName.Equals(baseClashSettings.DrawingFileName));

                    if (compareSettings == null || baseClashSettings != compareSettings)
                    {
                        return false;
                    }
                }
            }
            else if (DrawingClashes == null && second.DrawingClashes != null ||
                     DrawingClashes != null && second.DrawingClashes == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Backs the == and != operators; it casts without a type check, so an argument that is not
        /// a ClashSettings throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null)
            {
                if (second == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (second == null)
                {
                    return false;
                }

                return ((ClashSettings)first).Compare((ClashSettings)second);
            }
        }

        /// <summary>
        /// Hides the base Save. The second check also returns when the object equals SaveCopy, so
        /// forceSave does not cause an unchanged object to be written.
        /// </summary>
        public new void Save(bool forceSave = false)
        {
            if (!forceSave && this == SaveCopy)
            {
                return;
            }

            if (!_isValidFileName || this == SaveCopy)
            {
                return;
            }

            try
            {
                var fn = CalcFileName;

                SettingsVersion = ActualSettingsVersion;
                // The version is stamped first, so the file records ActualSettingsVersion.
                this.ToXmlFile(this, fn);

                // The snapshot is refreshed only after a successful write; failures are logged and
                // swallowed, leaving HasChanges true.
                SaveCopy = Clone();
            }
            catch (Exception ex)
            {
                Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToSavePaletteState, ex);
            }
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is ClashSettings ss2 && this.Compare(ss2);
        }

        public static bool operator ==(ClashSettings first, ClashSettings second)
        {
            // Null-aware through the static Equals, so two nulls compare equal.
            return Equals(first, (object)second);
        }

        public static bool operator !=(ClashSettings first, ClashSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Folds each entry's hash into the running value as (hash*3)^entryHash, counting null
        /// entries as 0; an empty list hashes to 7.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;

                if (DrawingClashes != null)
                {
                    foreach (DrawingClashSettings o in DrawingClashes)
                    {
                        hash = hash * 3 ^ (o != null ? o.GetHashCode() : 0);
                    }
                }

                return hash;
            }
        }

        #endregion // ISetting implementation

        #region ConfigsBase implementation

        [XmlIgnore] public static string CalcFileName
        {
            get
            {
                // Every read takes the current project folder, so the path follows the open
                // project; the flag always ends true after a read.
                string prjFolderPath = PlantProject_.ProjectFolderPath;
                _isValidFileName = !string.IsNullOrEmpty(_fileName) && prjFolderPath == _projectFolderPath;

                _projectFolderPath = prjFolderPath;
                // With no project folder the result is the relative
                // ACPlantTools\PlantExpressTools\ClashDetection\DrawingsClashSettings.xml.
                _fileName = Path.Combine(!string.IsNullOrEmpty(_projectFolderPath)
                    ? Path.Combine(_projectFolderPath, ClashSettingsProjectRelativeFolder)
                    : ClashSettingsProjectRelativeFolder, ClashSettingsConfigurationFile);
                _isValidFileName = true;

                return _fileName;
            }
            internal set => _fileName = value;
        }

        [XmlIgnore]
        public string InternalFileName
        {
            // The getter always recomputes, so a value set through this property is overwritten on
            // the next read.
            get => CalcFileName;
            set => _fileName = value;
        }

        /// <summary>
        /// Hides the base Load.
        /// </summary>
        public new ClashSettings Load()
        {
            ClashSettings settings = null;

            try
            {
                string filePath = CalcFileName;

                if (FileExists(filePath))
                {
                    // Goes through the generic FromXmlFile extension, not the static FromXmlFile
                    // above.
                    settings = this.FromXmlFile<ClashSettings>(filePath, false);
                    settings.IsLoaded = true;
                }
                else
                {
                    // Unlike the file case, the default object keeps IsLoaded false.
                    settings = new ClashSettings();
                }
            }
            catch (Exception ex)
            {
                // On a read error settings stays null, and that null becomes the new Instance
                // until the getter recreates a default.
                Log.Error($"[Load] - ex", ex);
            }

            if (settings != null)
            {
                settings.SettingsVersion = ActualSettingsVersion;

                // The snapshot is taken after the version stamp, so a freshly loaded object
                // reports no changes.
                settings?.MakeSaveCopy();
            }

            _instance = settings;

            return settings;
        }

        #endregion // ConfigsBase implementation
    }
}
