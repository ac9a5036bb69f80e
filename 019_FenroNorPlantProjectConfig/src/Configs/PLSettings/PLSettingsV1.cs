/*
 * Holds the version 1 PlantLink options under the XML root element Settings and keeps them in
 * PlantLink.xml below the machine-wide common application data folder. Load reads that file
 * through FromXmlFile, or writes a default file when none exists; FromXmlFile then replaces the
 * shared Instance. After a load, MakeSaveCopy stores a field-by-field clone as SaveCopy, and
 * HasChanges compares the live object with that snapshot through the overloaded != operator, which
 * runs Compare. Clone and AssignFrom copy the options together with the inherited update-check,
 * connection and file name values, and always stamp version 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PLSettings
{
    [XmlRoot("Settings")]
    public class PLSettingsV1 : BaseSettings
    {
        private static ILog Log => LogHelper.Log();

        private const string SetupFileName = "PlantLink.xml";
        /// <summary>
        /// AssignFrom writes this value into SettingsVersion, so a clone or snapshot reports
        /// version 1 whatever the source held.
        /// </summary>
        public static readonly int _settingsVersion = 1;
        
        /// <summary>
        /// The folder is common application data, then FenroNor, PlantTools and PlantLink;
        /// CalcFileName appends PlantLink.xml to it.
        /// </summary>
        private static string AppDataPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "FenroNor",
                "PlantTools",
                "PlantLink");

        public PLSettingsV1()
        {
        }

        /// <summary>
        /// The property initializers give a new instance its defaults: loops allowed, at most 10
        /// loops, drawings not saved first, the dialog shown at the limit, loaded drawings closed
        /// and zoomed, and SQL scripts run on project load.
        /// </summary>
        [XmlElement(ElementName = "AllowUpdateLoops")]
        public bool AllowUpdateLoops { get; set; } = true;

        [XmlElement(ElementName = "MaximumNumberOfLoops")]
        public int MaximumNumberOfLoops { get; set; } = 10;

        [XmlElement(ElementName = "SaveDrawingBeforeUpdatelink")]
        public bool SaveDrawingBeforeUpdatelink { get; set; } = false;

        [XmlElement(ElementName = "NoDialogWhenLoopLimitReached")]
        public bool NoDialogWhenLoopLimitReached { get; set; } = false;

        [XmlElement(ElementName = "CloseLoadedDwg")]
        public bool CloseLoadedDwg { get; set; } = true;

        [XmlElement(ElementName = "ZoomLoadedDwg")]
        public bool ZoomLoadedDwg { get; set; } = true;

        [XmlElement(ElementName = "ExecuteSqlScriptsOnProjectLoad")]
        public bool ExecuteSqlScriptsOnProjectLoad { get; set; } = true;


        public static readonly Guid SettingsId = new Guid("560b049a-0ae9-490a-b23b-8c0cb61f0abf");

        public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

        /// <summary>
        /// Backing field for the lazy Instance; FromXmlFile also overwrites it directly.
        /// </summary>
        private static PLSettingsV1 _instance;
        /// <summary>
        /// If nothing has been loaded, the first read creates a default instance; the internal
        /// setter lets the assembly install a loaded one.
        /// </summary>
        public static PLSettingsV1 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PLSettingsV1();
                }

                return _instance;
            }
            internal set => _instance = value;
        }


        /// <summary>
        /// XmlIgnore keeps the snapshot out of the settings file; it stays null until MakeSaveCopy
        /// runs.
        /// </summary>
        [XmlIgnore]
        public PLSettingsV1 SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        private PLSettingsV1 _saveCopy;

        /// <summary>
        /// With no snapshot, this != null is true, so an instance that was never snapshotted always
        /// reports changes; otherwise any difference found by Compare counts, and AreTablesMissing
        /// is checked only when the values match.
        /// </summary>
        public bool HasChanges()
        {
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
            // Clone(true) passes the flag on to the connection settings clone; the snapshot's own
            // SaveCopy stays null.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Clone The config
        /// </summary>
        public PLSettingsV1 Clone(bool makeSaveCopy = false)
        {
            // A fresh default instance is filled by AssignFrom, which only logs its failures, so
            // after an error the clone may still hold some default values.
            var newItem = new PLSettingsV1();
            newItem.AssignFrom(this, makeSaveCopy);
            return newItem;
        }

        /// <summary>
        /// Assign a source to this instance
        /// </summary>
        /// <param name="src">The source to be assigned</param>
        public void AssignFrom(PLSettingsV1 src, bool makeSaveCopy = false)
        {
            // An exception is logged and swallowed, so fields assigned before the failing line
            // take the new values and the rest keep their old ones.
            try
            {
                AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                // Nested connection settings are cloned rather than shared; a null source stays
                // null.
                ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
                AllowUpdateLoops = src.AllowUpdateLoops;
                MaximumNumberOfLoops = src.MaximumNumberOfLoops;
                SaveDrawingBeforeUpdatelink = src.SaveDrawingBeforeUpdatelink;
                NoDialogWhenLoopLimitReached = src.NoDialogWhenLoopLimitReached;
                CloseLoadedDwg = src.CloseLoadedDwg;
                ZoomLoadedDwg = src.ZoomLoadedDwg;
                ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;
                FileName = src.FileName.StringCopy();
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
            // Only the dirty flag is computed: _update is always false, so prjDbChanges leaves
            // with the value it came in with.
            var isDirty = HasChanges();
            // ReSharper disable once InconsistentNaming
            var _update = false;
            prjDbChanges = prjDbChanges || _update;
            return isDirty;
        }


        //compares each property of all object
        public bool Compare(PLSettingsV1 second)
        {
            // Here == goes through the static Equals, which tests its arguments as object, so this
            // null check does not call back into Compare.
            if (second == null) return false;

            // Inherited values are compared first; ConnectionSettings uses the != of its own type.
            if (base.AutomaticUpdateCheck != second.AutomaticUpdateCheck ||
                base.ConnectionSettings != second.ConnectionSettings) return false;

            if (AllowUpdateLoops != second.AllowUpdateLoops ||
                MaximumNumberOfLoops != second.MaximumNumberOfLoops ||
                SaveDrawingBeforeUpdatelink != second.SaveDrawingBeforeUpdatelink ||
                NoDialogWhenLoopLimitReached != second.NoDialogWhenLoopLimitReached
            ) return false;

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
        /// This is the entry point for == and !=: two nulls are equal and a single null is not;
        /// otherwise both arguments are cast, so an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;

            if (first == null) return false;

            if (second == null) return false;

            return ((PLSettingsV1) first).Compare((PLSettingsV1) second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;

            // The as cast turns an object of another type into null, which Compare reports as not
            // equal.
            return Compare(second as PLSettingsV1);
        }

        public static bool operator ==(PLSettingsV1 first, PLSettingsV1 second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PLSettingsV1 first, PLSettingsV1 second)
        {
            return !Equals(first, second);
        }

        // Override the GetHashCode() method to obtain
        // a nonrandom hash of this object.
        public override int GetHashCode()
        {
            // The seed is 21, and each value is folded in as hash * 3 ^ value, because
            // multiplication binds tighter than xor. For example, with AutomaticUpdateCheck true,
            // 21 ^ 1 gives 20, which the next step turns into 60 before xoring in the connection
            // settings hash.
            var hashCode=unchecked(7 * 3);

            hashCode = hashCode ^ AutomaticUpdateCheck.GetHashCode();
            hashCode = hashCode * 3 ^ base.ConnectionSettings.GetHashCode();

            hashCode = hashCode * 3 ^ AllowUpdateLoops.GetHashCode();
            hashCode = hashCode * 3 ^ MaximumNumberOfLoops.GetHashCode();
            hashCode = hashCode * 3 ^ SaveDrawingBeforeUpdatelink.GetHashCode();
            hashCode = hashCode * 3 ^ NoDialogWhenLoopLimitReached.GetHashCode();

            hashCode = hashCode * 3 ^ CloseLoadedDwg.GetHashCode();
            hashCode = hashCode * 3 ^ ZoomLoadedDwg.GetHashCode();

            hashCode = hashCode * 3 ^ ExecuteSqlScriptsOnProjectLoad.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// Load the config from the setup file
        /// </summary>
        public PLSettingsV1 Load()
        {
            PLSettingsV1 instance = null;
            string fileName = CalcFileName;
            // Only the existing-file branch replaces the shared Instance, through FromXmlFile; the
            // default instance is saved through the inherited Save and returned without a
            // snapshot.
            if (File.Exists(fileName))
            {
                instance = FromXmlFile(fileName);
            }
            else
            {
                instance = new PLSettingsV1() { FileName = fileName};
                instance.Save();
            }

            return instance;
        }

        /// <summary>
        /// Load config from XML File
        /// </summary>
        /// <param name="fileName">the File to be loaded</param>
        public static PLSettingsV1 FromXmlFile(string fileName)
        {
            PLSettingsV1 instance = null;
            var version = _settingsVersion;
            if (File.Exists(fileName)) version = GetVersion(fileName, _settingsVersion, 1);

            {
                // The inherited generic reader builds the object from the XML.
                instance = FromXmlFile<PLSettingsV1>(fileName);
            }

            // The stored name is reset to CalcFileName, so an instance read from any other path
            // reports the standard path.
            instance.FileName = fileName = CalcFileName;

            // The snapshot is taken right after loading, so HasChanges stays false until a value
            // is edited.
            instance.MakeSaveCopy();
            _instance = instance;
            return instance;
        }

    }
}
