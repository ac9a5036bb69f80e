/*
 * Keeps the XML settings that list, for the PnId and the Piping project parts, which classes and
 * properties are assigned, as a ConfigsBase with a fixed settings id, a file name and version 2.
 * FileName is rebuilt on each read from the current project folder; Load reads that file into a
 * new UsedClasses and rewrites stored property names that are display names into the column names
 * of the project part databases. Change tracking follows the SaveCopy pattern: MakeSaveCopy stores
 * a deep clone, HasChanges compares with it through Compare, and RevertChanges copies it back. The
 * IsComparing, IsLoading and IsCloning flags are raised around those steps and combined in
 * IsBaseAction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V2
{
    /// <summary>
    /// Zugewiesene Klasen speichern
    /// </summary>
    [Serializable, XmlRoot("UsedClasses")]
    public class UsedClasses : ConfigsBase
    {
        /// <summary>
        /// Snapshot used by HasChanges and RevertChanges; null until MakeSaveCopy runs.
        /// </summary>
        UsedClasses _saveCopy;

        /// <summary>
        /// Backing field of the shared Instance, created lazily on first read.
        /// </summary>
        static UsedClasses _instance;

        /// <summary>
        /// File name joined to the settings folder to form FileName.
        /// </summary>
        public const string AssignTagPropertiesConfigurationFile = "AssignTagProperties.xml";

        /// <summary>
        /// Relative folder; FileName puts it below the project folder when one is known, otherwise
        /// it is used as it stands.
        /// </summary>
        public const string AssignTagPropertiesConfigurationFolder = "ACPlantTools\\PlantExpressTools\\ClassesAndProperties";

        /// <summary>
        /// Passed to the base constructor and stamped on every clone, whatever version the source
        /// carried.
        /// </summary>
        public const int ActualSettingsVersion = 2;

        /// <summary>
        /// Set to true by Load on the object it returns; a plain new instance keeps false.
        /// </summary>
        bool _isLoaded;

        static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// FileName is read here, so the base gets the path for the project that is current at
        /// construction time; both lists start empty.
        /// </summary>
        public UsedClasses() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            PnIdClasses = new List<UsedClass>();
            P3dClasses = new List<UsedClass>();
        }


        /// <summary>
        /// Configuration-Instance
        /// </summary>
        [XmlIgnore]
        public static UsedClasses Instance
        {
            get
            {
                // Built on first read; the internal setter lets code in this assembly swap the
                // shared object.
                if (_instance == null)
                {
                    _instance = new UsedClasses();
                }

                return _instance;
            }

            internal set => _instance = value;
        }

        /// <summary>
        /// Liste - PnId-Klassen
        /// </summary>
        [XmlArray("PnIdClasses"), XmlArrayItem("UsedClass")]
        public List<UsedClass> PnIdClasses { get; set; }

        /// <summary>
        /// Liste - Object-Klassen
        /// </summary>
        [XmlArray("P3dClasses"), XmlArrayItem("UsedClass")]
        public List<UsedClass> P3dClasses { get; set; }

        #region IPersistable

        /// <summary>
        /// Ist Aktuell geaden?
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set { _isLoaded = value; }
        }

        /// <summary>
        /// Fehler vorhanden
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            // Fixed to false; nothing here records errors.
            get { return false; }
        }


        /// <summary>
        /// Änderungen verhanden
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // True when there is no save copy, because the static Equals returns false for one
            // null argument; otherwise Compare decides.
            return this != SaveCopy;
        }

        /// <summary>
        /// Speicherkopie erstellen
        /// </summary>
        /// <returns></returns>
        public void MakeSaveCopy()
        {
            // The snapshot carries version 2 from Clone and has no SaveCopy of its own.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Ist gültig
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return true;
        }


        /// <summary>
        /// Klon erstellen
        /// </summary>
        /// <returns></returns>
        public UsedClasses Clone(bool makeSaveCopy = false)
        {
            var clone = new UsedClasses();

            // IsCloning is raised on both the source and the clone while AssignFrom runs and
            // lowered on both afterwards.
            clone.IsCloning = IsCloning = true;
            clone.AssignFrom(this, makeSaveCopy);
            // Set after AssignFrom, so it overrides the version copied from the source.
            clone.SettingsVersion = ActualSettingsVersion;
            clone.IsCloning = IsCloning = false;
            return clone;
        }


        /// <summary>
        /// Zuweisen von
        /// </summary>
        public void AssignFrom(UsedClasses src, bool makeSaveCopy = false)
        {
            // Each list is reset to null first, so a null list in src leaves a null list here too.
            PnIdClasses = null;
            if (src.PnIdClasses != null)
            {
                PnIdClasses = new List<UsedClass>();
                // Each class is deep cloned with its properties; null entries stay null.
                foreach (var bkClass in src.PnIdClasses)
                    PnIdClasses.Add(bkClass?.Clone());
            }

            P3dClasses = null;
            if (src.P3dClasses != null)
            {
                P3dClasses = new List<UsedClass>();
                foreach (var bkClass in src.P3dClasses)
                    P3dClasses.Add(bkClass?.Clone());
            }

            // The version is copied from src; Clone replaces it afterwards with
            // ActualSettingsVersion.
            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Alle Änderungen wieder übernehmen
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The return value only tells whether the data differs from the save copy; prj,
            // isLastPrj and valueSave are not read.
            var needDatabase = HasChanges();

            bool changed = false;

            // changed stays false, so prjDbChanges keeps the value passed in.
            prjDbChanges = prjDbChanges || changed;
            return needDatabase;
        }


        /// <summary>
        /// Alle Änderungen wieder verwerfen
        /// </summary>
        public void RevertChanges()
        {
            // Without a save copy, a new instance supplies empty lists and its version, so all
            // entries are cleared.
            if (SaveCopy != null) AssignFrom(SaveCopy);
            else AssignFrom(new UsedClasses());
        }

        /// <summary>
        /// Zusätzliche Quelldateien ermitteln
        /// </summary>
        /// <param name="additionalSettingFiles"></param>
        /// <param name="forDownload"></param>
        /// <returns></returns>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            // Reports no extra files and leaves the list unchanged.
            return false;
        }

        /// <summary>
        /// Vergleichen
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(UsedClasses second)
        {
            try
            {
                // Raised before the null check; the finally block lowers it on every return path.
                IsComparing = true;
                if (second == null) return false;

                if (PnIdClasses != null && second.PnIdClasses != null)
                {
                    // Classes are matched by name, so list order does not matter; each pair is
                    // compared with UsedClass's !=, which goes down to the properties.
                    if (PnIdClasses.Count != second.PnIdClasses.Count) return false;
                    foreach (var basePidClass in PnIdClasses)
                    {
                        // Picks the first class in second whose Name equals this class's Name.
                        var secondEntityClass = second.PnIdClasses.FirstOrDefault(o => o.Name.Equals(basePidClass.Name));
                        if (secondEntityClass == null) return false;
                        if (basePidClass != secondEntityClass) return false;
                    }
                }
                else if (PnIdClasses == null && second.PnIdClasses != null || PnIdClasses != null && second.PnIdClasses == null) return false;

                // The 3D list follows the same rules: both null counts as equal, exactly one null
                // does not.
                if (P3dClasses != null && second.P3dClasses != null)
                {
                    if (P3dClasses.Count != second.P3dClasses.Count) return false;
                    foreach (var baseP3dClass in P3dClasses)
                    {
                        var secondP3dClass = second.P3dClasses.FirstOrDefault(o => o.Name.Equals(baseP3dClass.Name));
                        if (secondP3dClass == null) return false;
                        if (baseP3dClass != secondP3dClass) return false;
                    }
                }
                else if (P3dClasses == null && second.P3dClasses != null || P3dClasses != null && second.P3dClasses == null) return false;

                // Reached when each list pair matched or was null on both sides.
                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static new bool Equals(object first, object second)
        {
            // Hides object.Equals(object, object) for the operators; two nulls are equal, one null
            // is not, otherwise both are cast and compared.
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second == null) return false;
            return ((UsedClasses)first).Compare((UsedClasses)second);
        }
        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            // Arguments of other types return false before any cast.
            if (second == null) return false;
            return second is UsedClasses && Compare((UsedClasses)second);
        }
        /// <summary>
        /// ==
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(UsedClasses first, UsedClasses second) => Equals(first, second);
        /// <summary>
        /// !=
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(UsedClasses first, UsedClasses second) => !Equals(first, second);

        /// <summary>
        /// Hasg ermitteln
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Example: with both lists empty or null the result stays 7.
                var hash = 7;

                if (PnIdClasses != null)
                {
                    // Each class folds in as hash * 3 XOR its hash, P&ID list first, in list
                    // order; null entries add 0 and overflow wraps.
                    foreach (var usedPidClasses in PnIdClasses) hash = (hash * 3) ^ (usedPidClasses != null ? usedPidClasses.GetHashCode() : 0);
                }

                if (P3dClasses != null)
                {
                    foreach (var usedP3dClasses in P3dClasses) hash = (hash * 3) ^ (usedP3dClasses != null ? usedP3dClasses.GetHashCode() : 0);
                }
                return hash;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Speicherkopie
        /// </summary>
        [XmlIgnore]
        public UsedClasses SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        [XmlIgnore]
        private static string ProjectAsssemblyTagSettingsFolder
        {
            get
            {
                // Example: a project folder P gives
                // P\ACPlantTools\PlantExpressTools\ClassesAndProperties; with no project folder
                // the relative folder alone is returned.
                var prjFolder = PlantProject_.ProjectFolderPath;
                return string.IsNullOrEmpty(prjFolder) ? AssignTagPropertiesConfigurationFolder : Path.Combine(prjFolder, AssignTagPropertiesConfigurationFolder);
            }
        }

        /// <summary>
        /// Overwritten on each FileName read, so a value from the setters lasts only until the next
        /// read.
        /// </summary>
        private static string _fileName;

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                try
                {
                    // Any exception while building the path makes FileName return null, and
                    // _fileName keeps its earlier value.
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

        /// <summary>
        /// Reads go to the static FileName and writes go to the static field, so both act for all
        /// instances.
        /// </summary>
        [XmlIgnore] public string InternalFileName { get => FileName; set => _fileName = value; }

        /// <summary>
        /// True while this object compares or clones, or while any instance is loading, since
        /// IsLoading is static.
        /// </summary>
        [XmlIgnore] public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

        bool _isComparing;
        [XmlIgnore] public bool IsComparing { get => _isComparing; set => _isComparing = value; }

        /// <summary>
        /// Static, so one flag is shared by every instance.
        /// </summary>
        static bool _isLoading;
        [XmlIgnore] public static bool IsLoading { get => _isLoading; set => _isLoading = value; }

        bool _isCloning;
        [XmlIgnore] internal bool IsCloning { get => _isCloning; set => _isCloning = value; }


        #endregion

        /// <summary>
        /// Settingsdaten vom Datenträger laden.
        /// </summary>
        public UsedClasses Load()
        {
            // Returns a new object read from the file, or null when the file is missing or cannot
            // be read; this instance itself is not changed.
            UsedClasses loadedSetting = null;
            try
            {
                IsLoading = true;

                var fileName = FileName;
                // When the file does not exist, null is returned without logging.
                if (ConfigsBase.FileExists(fileName))
                {
                    loadedSetting = this.FromXmlFile<UsedClasses>(fileName);

                    if (loadedSetting != null)
                    {
                        // Names are updated before IsLoaded is set; the update lowers the static
                        // IsLoading flag in its own finally, before the finally of Load does.
                        loadedSetting.UpdatePropertyNamesFromDisplayName();
                        loadedSetting.IsLoaded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; the caller then gets whatever loadedSetting
                // held, null if reading failed.
                Log.Error("[Load] - ex", ex);
            }
            finally
            {
                IsLoading = false;
            }

            return loadedSetting;
        }

        /// <summary>
        /// Set PropertyNames from DisplayName
        /// </summary>
        void UpdatePropertyNamesFromDisplayName()
        { 
            try
            {
                // Works on the project PlantApplication reports as current; with none, no names
                // change.
                PlantProject plantProject = PlantApplication.CurrentProject;
                PnPDatabase pnpDatabase = null;
                AppStringTableReader appStringTableReader = null;

                if (plantProject != null)
                {
                    // The PnId part database serves PnIdClasses, and the Piping part database
                    // serves P3dClasses.
                    pnpDatabase = GetPnpDatabase(plantProject, "PnId", out appStringTableReader);
                    if (pnpDatabase != null && PnIdClasses != null && PnIdClasses.Count > 0)
                        foreach (UsedClass pClass in PnIdClasses)
                            UpdatePropertyNamesFromDisplayName(pnpDatabase, appStringTableReader, pClass);

                    pnpDatabase = GetPnpDatabase(plantProject, "Piping", out appStringTableReader);

                    if (pnpDatabase != null && P3dClasses != null && P3dClasses.Count > 0)
                        foreach (UsedClass pClass in P3dClasses)
                            UpdatePropertyNamesFromDisplayName(pnpDatabase, appStringTableReader, pClass);
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception exAcad)
            {
                Log.Error(exAcad.Message, exAcad);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Set PropertyNames from DisplayName
        /// </summary>
        void UpdatePropertyNamesFromDisplayName(PnPDatabase pnpDatabase, AppStringTableReader appStringTableReader, UsedClass pClass)
        {
            // Classes without a name, or without a table of that name in the database, are
            // skipped.
            if (pnpDatabase != null && pClass != null)
            {
                var className = pClass.Name;
                if (!string.IsNullOrWhiteSpace(className) && pnpDatabase.Tables.Contains(className))
                {
                    PnPTable pnpTable = pnpDatabase.Tables[className];

                    List<UsedProperty> classProperties = pClass.Properties;
                    if (classProperties != null && classProperties.Count > 0)
                    {
                        foreach (UsedProperty property in classProperties)
                        {
                            var propertyName = property.Name;
                            // A name that is already a column name is kept; only other names are
                            // looked up as display names.
                            if (!pnpTable.AllColumns.Contains(propertyName))
                            {
                                foreach (PnPColumn pnpColumn in pnpTable.AllColumns)
                                {
                                    // For each column the display name comes from
                                    // AssemblyPropertyCollection with the string table reader; the
                                    // first column whose display name equals the stored name
                                    // supplies the new name. Example: a stored name D, shown as
                                    // display name of column C, becomes C.
                                    var displayName = AssemblyPropertyCollection.GetDisplayName(appStringTableReader, className, pnpColumn.Name, pnpTable);
                                    if (propertyName.Equals(displayName))
                                    {
                                        property.Name = pnpColumn.Name;
                                        // Names that match neither a column name nor a display
                                        // name stay as they are.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Zugriff auf die Datenbank des PnID-Projektoteils
        /// </summary>
        PnPDatabase GetPnpDatabase(PlantProject plantProject, string projectPartKey, out AppStringTableReader appStringTableReader)
        {
            PnPDatabase resultPnpDatabase = null;
            appStringTableReader = null;
            // Returns null with a null reader when the part key is missing or the part has no
            // DataLinksManager.
            if (plantProject.ProjectParts.Contains(projectPartKey))
            {
                Project prj = plantProject.ProjectParts[projectPartKey];
                if (prj != null && prj.DataLinksManager != null)
                {
                    resultPnpDatabase = prj.DataLinksManager.GetPnPDatabase();
                    // The reader comes from the owning plant project, not from the part itself.
                    appStringTableReader = prj.OwnerPlantProject.GetStringTableReader();
                }
            }

            return resultPnpDatabase;
        }
        /// <summary>
        /// Settings id passed to the base constructor; as a static initializer it is set before any
        /// instance is built, even though it is declared last.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("4c715a1d-d548-4c41-9fab-dee58f61d466");
    }
}
