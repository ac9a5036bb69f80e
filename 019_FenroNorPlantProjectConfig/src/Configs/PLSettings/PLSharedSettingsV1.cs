/*
 * Reads and writes the older flat PlantLink layout, with root element SharedSettings and seven
 * options held directly on the object, at the same project-relative PlantLink.xml path that
 * PLSharedSettings uses. PLSharedSettings calls FromXmlFile on the shared Instance when a file
 * reports version 1, and then regroups the result. FromXmlFile deserializes the file, or builds
 * values from SettingsManager.Instance.PLSettings when no file exists, then replaces the shared
 * Instance and takes a SaveCopy snapshot. HasChanges, Compare and the equality operators work as
 * in the grouped type, but compare the flat options.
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
    [XmlRoot("SharedSettings")]
    public class PLSharedSettingsV1 : ConfigsBase
    {
        private static ILog Log => LogHelper.Log();
        public static readonly int _settingsVersion = 1; // Version 1
        public static readonly Guid _settingsId = new Guid("802b1c2d-be93-492c-b68b-f1155545b923");
        private const string SetupFileName = "PlantLink.xml";

        /// <summary>
        /// The base constructor receives this layout's own id, the computed path and version 1; the
        /// property initializers supply the defaults.
        /// </summary>
        public PLSharedSettingsV1() : base(_settingsId, CalcFileName, _settingsVersion)
        {
        }

        /// <summary>
        /// Flattens the grouped settings into this layout.
        /// </summary>
        public PLSharedSettingsV1(PLSettings plSettings) : this()
        {
            AssignFrom(plSettings);
        }

        #region Properties

        /// <summary>
        /// Without XmlElement attributes, the XML serializer names each element after its property.
        /// The defaults allow loops up to 10 and turn on both drawing options and SQL scripts; the
        /// other two flags start false.
        /// </summary>
        public bool AllowUpdateLoops { get; set; } = true;

        public int MaximumNumberOfLoops { get; set; } = 10;

        public bool SaveDrawingBeforeUpdatelink { get; set; }

        public bool NoDialogWhenLoopLimitReached { get; set; }

        public bool CloseLoadedDwg { get; set; } = true;

        public bool ZoomLoadedDwg { get; set; } = true;

        public bool ExecuteSqlScriptsOnProjectLoad { get; set; } = true;

        #endregion Properties

        /// <summary>
        /// HasChanges compares against this snapshot; while it is null, HasChanges returns true.
        /// </summary>
        private PLSharedSettingsV1 _saveCopy;

        #region some private static

        private static PLSharedSettingsV1 _instance;
        /// <summary>
        /// If nothing has been loaded, the first read creates a default instance; FromXmlFile
        /// replaces it.
        /// </summary>
        public static PLSharedSettingsV1 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PLSharedSettingsV1();
                }

                return _instance;
            }
            internal set => _instance = value;
        }

        #endregion

        [XmlIgnore]
        public PLSharedSettingsV1 SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }


        public bool HasChanges()
        {
            // With a null snapshot, this != null holds, so the result is true.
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
            // The snapshot is a plain value copy of the seven options, and its own SaveCopy stays
            // null.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Clone The config
        /// </summary>
        public PLSharedSettingsV1 Clone(bool makeSaveCopy = false)
        {
            // A default instance is filled by AssignFrom; because failures there are only logged,
            // the clone may keep some defaults.
            var newItem = new PLSharedSettingsV1();
            newItem.AssignFrom(this, makeSaveCopy);
            return newItem;
        }

        /// <summary>
        /// Assign a source to this instance
        /// </summary>
        /// <param name="src">The source to be assigned</param>
        public void AssignFrom(PLSharedSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                // All seven values and the source's path are copied, and the version is forced to
                // 1; an exception is logged and swallowed.
                AllowUpdateLoops = src.AllowUpdateLoops;
                MaximumNumberOfLoops = src.MaximumNumberOfLoops;
                SaveDrawingBeforeUpdatelink = src.SaveDrawingBeforeUpdatelink;
                NoDialogWhenLoopLimitReached = src.NoDialogWhenLoopLimitReached;
                CloseLoadedDwg = src.CloseLoadedDwg;
                ZoomLoadedDwg = src.ZoomLoadedDwg;
                ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;
                SettingsFullFileName = src.SettingsFullFileName.StringCopy();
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
                // If a source group is null, the exception is logged and the options from that
                // group onward keep their previous values.
                AllowUpdateLoops = src.LinkUpdate.AllowUpdateLoops;
                MaximumNumberOfLoops = src.LinkUpdate.MaximumNumberOfLoops;
                SaveDrawingBeforeUpdatelink = src.LinkUpdate.SaveDrawingBeforeUpdatelink;
                NoDialogWhenLoopLimitReached = src.LinkUpdate.NoDialogWhenLoopLimitReached;

                CloseLoadedDwg = src.DrawingPropertiesUpdate.CloseLoadedDwg;
                ZoomLoadedDwg = src.DrawingPropertiesUpdate.ZoomLoadedDwg;

                ExecuteSqlScriptsOnProjectLoad = src.SqlScripting.ExecuteSqlScriptsOnProjectLoad;
                // The path is recomputed rather than taken from the source.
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
            // Only the dirty flag is computed; _update is always false, so prjDbChanges keeps its
            // incoming value.
            var isDirty = HasChanges();
            var _update = false;

            prjDbChanges = prjDbChanges || _update;
            return isDirty;
        }


        //compares each property of all object
        public bool Compare(PLSharedSettingsV1 second)
        {
            // Here == routes to the static Equals, which tests its arguments as object, so the
            // check does not recurse.
            if (second == null) return false;

            if (AllowUpdateLoops != second.AllowUpdateLoops ||
                MaximumNumberOfLoops != second.MaximumNumberOfLoops ||
                SaveDrawingBeforeUpdatelink != second.SaveDrawingBeforeUpdatelink ||
                NoDialogWhenLoopLimitReached != second.NoDialogWhenLoopLimitReached
            ) return false;

            if (CloseLoadedDwg != second.CloseLoadedDwg ||
                ZoomLoadedDwg != second.ZoomLoadedDwg) return false;

            if (ExecuteSqlScriptsOnProjectLoad != second.ExecuteSqlScriptsOnProjectLoad) return false;

            return true;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both arguments are cast, so
        /// another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;

            if (first == null) return false;

            if (second == null) return false;

            return ((PLSharedSettingsV1) first).Compare((PLSharedSettingsV1) second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;

            return Compare(second as PLSharedSettingsV1);
        }

        public static bool operator ==(PLSharedSettingsV1 first, PLSharedSettingsV1 second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PLSharedSettingsV1 first, PLSharedSettingsV1 second)
        {
            return !Equals(first, second);
        }

        // Override the GetHashCode() method to obtain
        // a nonrandom hash of this object.
        public override int GetHashCode()
        {
            // With the defaults, 21 ^ 1 gives 20, 20 * 3 ^ 10 gives 54, and 54 * 3 ^ 0 gives 162;
            // each later value is folded in the same way.
            var hashCode=unchecked(7 * 3);
            hashCode = hashCode ^ AllowUpdateLoops.GetHashCode();
            hashCode = hashCode * 3 ^ MaximumNumberOfLoops.GetHashCode();
            hashCode = hashCode * 3 ^ SaveDrawingBeforeUpdatelink.GetHashCode();
            hashCode = hashCode * 3 ^ NoDialogWhenLoopLimitReached.GetHashCode();

            hashCode = hashCode * 3 ^ CloseLoadedDwg.GetHashCode();
            hashCode = hashCode * 3 ^ ZoomLoadedDwg.GetHashCode();

            hashCode = hashCode * 3 ^ ExecuteSqlScriptsOnProjectLoad.GetHashCode();

            return hashCode;
        }

        #region Internal files handling methods

        [XmlIgnore]
        public static string PlantLinkConfigurationFolderBase = Path.Combine("ACPlantTools", "PlantLink");

        [XmlIgnore]
        public static string PlantLinkConfigurationFolder
        {
            get
            {
                // A project folder P gives P\ACPlantTools\PlantLink; without one, the relative
                // ACPlantTools\PlantLink is used.
                var prjFolder = PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(prjFolder)) return PlantLinkConfigurationFolderBase;
                return Path.Combine(prjFolder, PlantLinkConfigurationFolderBase);
            }
        }

        /// <summary>
        /// Holds the last computed path; every read of CalcFileName overwrites it, including a
        /// value set through the internal setter.
        /// </summary>
        private static string _fileName = null;

        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                try
                {
                    // If building the path throws, null is returned instead.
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

        [XmlIgnore]
        public string InternalFileName
        {
            get => SettingsFullFileName;
            set => SettingsFullFileName = value;
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }

        #endregion Internal files handling methods



        /// <summary>
        /// Load config from XML File
        /// </summary>
        /// <param name="fileName">the File to be loaded</param>
        public PLSharedSettingsV1 FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            PLSharedSettingsV1 instance = null;
            var version = _settingsVersion;
            if (FileExists(fileName)) GetVersion(fileName, _settingsVersion, 1);
            {
                // When no file exists, the values come from the settings manager and the computed
                // path is used; otherwise the inherited generic reader below deserializes the
                // file.
                if (!FileExists(fileName)) instance = new PLSharedSettingsV1(SettingsManager.Instance.PLSettings) {SettingsFullFileName = CalcFileName};
            }

            if (instance == null) instance = FromXmlFile<PLSharedSettingsV1>(fileName);
            // The path is reset to CalcFileName, whatever fileName was passed.
            instance.SettingsFullFileName = fileName = CalcFileName;

            // The snapshot makes HasChanges false right after loading, and the result becomes the
            // shared Instance, replacing the object this was called on.
            instance.MakeSaveCopy();
            _instance = instance;
            return instance;
        }
    }
}
