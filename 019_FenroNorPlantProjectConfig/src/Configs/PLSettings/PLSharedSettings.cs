/*
 * Holds the version 2 PlantLink settings for the current plant project, grouped into link update,
 * drawing property and SQL scripting sub-objects that each refer back to this object, and stores
 * them as PlantLink.xml in ACPlantTools\PlantLink below the project folder. Load and FromXmlFile
 * read that file; when it still reports version 1, the flat PLSharedSettingsV1 reader parses it,
 * the values are regrouped, and the file is saved again in this layout. Without a file, values
 * come from SettingsManager.Instance.PLSettings. Each load installs the result as the shared
 * Instance and takes a SaveCopy snapshot, and Save writes only when the live object differs from
 * that snapshot or the save is forced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.PLSettings.BaseData;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PLSettings
{
    [XmlRoot("PlantLink")]
    public class PLSharedSettings : ConfigsBase
    {
        private static ILog Log => LogHelper.Log();
        private const string SetupFileName = "PlantLink.xml";

        /// <summary>
        /// Each instance starts with its own three groups, each handed this instance. The static
        /// id, the computed path and version 2 go to the base constructor; static readonly fields
        /// are set before any constructor runs, even though they are declared at the bottom.
        /// </summary>
        public PLSharedSettings() : base(_settingsId, CalcFileName, _settingsVersion)
        {
            LinkUpdate = new PLSettingsLinkUpdate(this);
            DrawingPropertiesUpdate = new PLSettingsDrawingPropertiesUpdate(this);
            SqlScripting = new PLSettingsSqlScripting(this);
            SettingsVersion = _settingsVersion;
        }

        /// <summary>
        /// Upgrades a flat version 1 object into the grouped layout.
        /// </summary>
        public PLSharedSettings(PLSharedSettingsV1 src) : this()
        {
            AssignFrom(src);
        }

        /// <summary>
        /// Copies the values out of the settings object held by the settings manager.
        /// </summary>
        public PLSharedSettings(PLSettings plSettings) : this()
        {
            AssignFrom(plSettings);
        }

        private PLSharedSettings _saveCopy;

        private static PLSharedSettings _instance;
        public static PLSharedSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PLSharedSettings();
                }

                return _instance;
            }
            internal set => _instance = value;
        }
        
        [XmlElement(ElementName = "LinkUpdate")]
        public PLSettingsLinkUpdate LinkUpdate { get; set; }

        [XmlElement(ElementName = "DrawingPropertiesUpdate")]
        public PLSettingsDrawingPropertiesUpdate DrawingPropertiesUpdate { get; set; }

        [XmlElement(ElementName = "SqlScripting")]
        public PLSettingsSqlScripting SqlScripting { get; set; }

        /// <summary>
        /// XmlIgnore keeps the snapshot out of the file; it is null until MakeSaveCopy, and both
        /// HasChanges and Save treat a null snapshot as a difference.
        /// </summary>
        [XmlIgnore]
        public PLSharedSettings SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        public bool HasChanges()
        {
            // When the snapshot is null, this != null holds, so the result is true.
            var hasChanges = this != SaveCopy;
            if (!hasChanges) hasChanges = AreTablesMissing();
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
            // This runs after every load and after each successful write, so the snapshot follows
            // what was last read or written.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Clone The config
        /// </summary>
        public PLSharedSettings Clone(bool makeSaveCopy = false)
        {
            // Starts from a default instance, whose groups AssignFrom then replaces with clones of
            // the source's groups.
            var newItem = new PLSharedSettings();
            newItem.AssignFrom(this, makeSaveCopy);
            return newItem;
        }

        /// <summary>
        /// Assign a source to this instance
        /// </summary>
        /// <param name="src">The source to be assigned</param>
        public void AssignFrom(PLSharedSettings src, bool makeSaveCopy = false)
        {
            try
            {
                // Groups are cloned, not shared, so editing the copy leaves the source untouched;
                // a null group in the source leaves null here.
                LinkUpdate = src.LinkUpdate?.Clone(makeSaveCopy);
                DrawingPropertiesUpdate = src.DrawingPropertiesUpdate?.Clone(makeSaveCopy);
                SqlScripting = src.SqlScripting?.Clone(makeSaveCopy);
                // Unlike the two conversion overloads, this one keeps the source's path instead of
                // recomputing it.
                SettingsFullFileName = src.SettingsFullFileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public void AssignFrom(PLSharedSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                // The seven flat version 1 values are regrouped into three new groups bound to
                // this instance. The path is recomputed, and an exception is logged and swallowed.
                LinkUpdate = new PLSettingsLinkUpdate(this)
                {
                    AllowUpdateLoops = src.AllowUpdateLoops,
                    MaximumNumberOfLoops = src.MaximumNumberOfLoops,
                    SaveDrawingBeforeUpdatelink = src.SaveDrawingBeforeUpdatelink,
                    NoDialogWhenLoopLimitReached = src.NoDialogWhenLoopLimitReached
                };
                DrawingPropertiesUpdate = new PLSettingsDrawingPropertiesUpdate(this)
                {
                    CloseLoadedDwg = src.CloseLoadedDwg,
                    ZoomLoadedDwg = src.ZoomLoadedDwg
                };
                SqlScripting = new PLSettingsSqlScripting(this)
                    {ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad};
                SettingsFullFileName = CalcFileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }


        public void AssignFrom(PLSettings src, bool makeSaveCopy = false)
        {
            try
            {
                // Same regrouping from the settings manager's object. A null group in the source
                // throws inside the try, is logged, and leaves whatever groups were already
                // assigned.
                LinkUpdate = new PLSettingsLinkUpdate(this)
                {
                    AllowUpdateLoops = src.LinkUpdate.AllowUpdateLoops,
                    MaximumNumberOfLoops = src.LinkUpdate.MaximumNumberOfLoops,
                    SaveDrawingBeforeUpdatelink = src.LinkUpdate.SaveDrawingBeforeUpdatelink,
                    NoDialogWhenLoopLimitReached = src.LinkUpdate.NoDialogWhenLoopLimitReached
                };
                DrawingPropertiesUpdate = new PLSettingsDrawingPropertiesUpdate(this)
                {
                    CloseLoadedDwg = src.DrawingPropertiesUpdate.CloseLoadedDwg,
                    ZoomLoadedDwg = src.DrawingPropertiesUpdate.ZoomLoadedDwg
                };
                SqlScripting = new PLSettingsSqlScripting(this)
                    {ExecuteSqlScriptsOnProjectLoad = src.SqlScripting.ExecuteSqlScriptsOnProjectLoad};
                SettingsFullFileName = CalcFileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Checks whether the config has changes
        /// </summary>
        /// <param name="prj">The Project to be updated</param>
        /// <param name="isLastPrj">Is it the last Project to be updated</param>
        /// <param name="prjDbChanges">If the Project was updated</param>
        /// <param name="valueSave">Dictionary of values between updates</param>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges,
            Dictionary<string, object> valueSave)
        {
            // Only the dirty flag is computed; update is always false, so prjDbChanges keeps its
            // incoming value.
            var isDirty = HasChanges();
            var update = false;
            prjDbChanges = prjDbChanges || update;
            return isDirty;
        }

        //compares each property of all object
        public bool Compare(PLSharedSettings second)
        {
            // The object cast makes this a reference test, so the overloaded == is not entered
            // again.
            if ((object) second == null) return false;

            // Each group is compared with its own type's != operator.
            if (LinkUpdate != second.LinkUpdate ||
                DrawingPropertiesUpdate != second.DrawingPropertiesUpdate ||
                SqlScripting != second.SqlScripting) return false;

            return true;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both arguments are cast, so an
        /// argument of another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;

            if (first == null) return false;

            if (second == null) return false;

            return ((PLSharedSettings) first).Compare((PLSharedSettings) second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;

            return Compare(second as PLSharedSettings);
        }

        public static bool operator ==(PLSharedSettings first, PLSharedSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PLSharedSettings first, PLSharedSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // The running value starts at 21. Because int ^ int? yields int?, a null group makes
            // the expression null and ?? resets the running value to 0. For example, with groups
            // hashing h1, null and h3, the steps give (21 ^ h1) * 3, then 0, then 0 ^ h3.
            var hashCode = unchecked(7 * 3);

            hashCode = ((hashCode ^ LinkUpdate?.GetHashCode()) ?? 0) * 3;
            hashCode = ((hashCode ^ DrawingPropertiesUpdate?.GetHashCode()) ?? 0) * 3;
            hashCode = (hashCode ^ SqlScripting?.GetHashCode()) ?? 0;

            return hashCode;
        }

        [XmlIgnore]
        public static string PlantLinkConfigurationFolderBase = Path.Combine("ACPlantTools", "PlantLink");

        [XmlIgnore]
        public static string PlantLinkConfigurationFolder
        {
            get
            {
                // For example, a project folder P gives P\ACPlantTools\PlantLink, while with no
                // project folder the relative ACPlantTools\PlantLink is returned.
                var prjFolder = PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(prjFolder)) return PlantLinkConfigurationFolderBase;
                return Path.Combine(prjFolder, PlantLinkConfigurationFolderBase);
            }
        }

        /// <summary>
        /// Holds the last computed path; the getter overwrites it on every read, so a value stored
        /// through the internal setter lasts only until the next read.
        /// </summary>
        private static string _fileName = null;

        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                try
                {
                    // If building the path throws, null is returned and Save then writes nothing.
                    _fileName = Path.Combine(PlantLinkConfigurationFolder, SetupFileName);
                }
                catch (Exception)
                {
                    return null;
                }

                return _fileName;
            }
            internal set => _fileName = value;
        }

        /// <summary>
        /// Alias of the inherited SettingsFullFileName, kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get => SettingsFullFileName;
            set => SettingsFullFileName = value;
        }

        /// <summary>
        /// Reports no extra files and leaves the list unchanged.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }

        /// <summary>
        /// Load the config from the setup file
        /// </summary>
        public PLSharedSettings Load()
        {
            PLSharedSettings instance = null;
            var fileName = CalcFileName;
            // With a file, FromXmlFile loads or converts it. Without one, the settings manager's
            // values are written to the computed path at once, because no snapshot exists yet and
            // Save finds this != null.
            if (FileExists(fileName))
            {
                instance = FromXmlFile(fileName, true);
            }
            else
            {
                // loads setting from SettingsManager
                instance = new PLSharedSettings(SettingsManager.Instance.PLSettings) {SettingsFullFileName = fileName};
                instance.Save(false);
            }

            if (instance != null)
            {
                // The version is stamped to 2 before the snapshot, so the stamp never counts as a
                // change.
                instance.SettingsVersion = _settingsVersion;
                instance?.MakeSaveCopy();
            }

            _instance = instance;
            return instance;
        }

        /// <summary>
        /// Load config from XML File
        /// </summary>
        /// <param name="fileName">the File to be loaded</param>
        public PLSharedSettings FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            PLSharedSettings instance = null;
            var version = _settingsVersion;
            // With no file, the version stays 2 and the generic reader handles the rest.
            if (FileExists(fileName)) version = GetVersion(fileName, _settingsVersion, 1);
            var doConvert = false;
            // Version 1 files are parsed by PLSharedSettingsV1, whose FromXmlFile also replaces
            // PLSharedSettingsV1.Instance, and the result is regrouped here.
            if (version == 1)
            {
                if (FileExists(fileName))
                {
                    instance = new PLSharedSettings(
                        PLSharedSettingsV1.Instance.FromXmlFile(
                            fileName, 
                            false));
                }
                else
                {
                    instance = new PLSharedSettings(SettingsManager.Instance.PLSettings)
                    {
                        SettingsFullFileName = CalcFileName
                    };
                }

                doConvert = true;
            }
            else
            {
                instance = FromXmlFile<PLSharedSettings>(fileName);
            }

            // The groups, whether loaded or converted, are pointed back at this instance.
            instance.LinkUpdate.PLSharedSettings = instance;
            instance.DrawingPropertiesUpdate.PLSharedSettings = instance;
            instance.SqlScripting.PLSharedSettings = instance;

            // The path is reset to CalcFileName, whatever fileName was passed.
            instance.SettingsFullFileName = fileName = CalcFileName;

            // A converted instance has no snapshot yet, so Save writes it in the version 2 layout
            // to the computed path.
            if (doConvert)
            {
                instance.Save();
            }

            instance.MakeSaveCopy();
            _instance = instance;
            return instance;
        }

        /// <summary>
        /// Always targets CalcFileName rather than SettingsFullFileName.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (!string.IsNullOrEmpty(CalcFileName))
                ToXmlFileInternal(CalcFileName, false, forceSave);
        }


        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            // The version is stamped before the comparison. The file is written only when the save
            // is forced or Compare finds a difference; the snapshot is then refreshed, so a second
            // Save without edits does nothing. A write failure is logged and rethrown.
            SettingsVersion = _settingsVersion;
            if (forceSave || (this != _saveCopy))
            {
                try
                {
                    ToXmlFile(this, fileName);
                    MakeSaveCopy();
                }
                catch (Exception e)
                {
                    Log.Error("[Save] - ex", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// FromXmlFile assumes 2 when no file exists and compares the file's version against 1 to
        /// decide on conversion.
        /// </summary>
        public static readonly int _settingsVersion = 2; // Version 2
        public static readonly Guid _settingsId = new Guid("d8e47c13-400c-4a34-8e8a-5426c5f721b7");
    }
}
