/*
 * Holds a versioned set of options (five status colours stored as ARGB integers, a drawing-number
 * delimiter and a row of flags) and reads it from one XML file in the machine-wide common
 * application data folder. One process-wide instance is created lazily by Instance, and
 * FromXmlFile replaces it each time it reads the file. Change tracking uses a snapshot:
 * MakeSaveCopy stores a clone in SaveCopy, and HasChanges later compares the live object with it
 * through the overloaded operators, which end in Compare. Clone and AssignFrom copy the option
 * values plus FileName and stamp the current version, while Compare and GetHashCode cover the
 * option values only.
 */
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
namespace FenroNor.PlantProjectConfig.Configs.PDMSettings
{
    /// <summary>
    /// XmlSerializer writes and expects a root element named Settings rather than the class name.
    /// </summary>
    [XmlRoot("Settings")]
    public class PDMSettingsAPIV1 : BaseSettings
    {
        #region private members
        
        /// <summary>
        /// Current format version; the constructor and AssignFrom stamp it on instances, and
        /// FromXmlFile passes it to the version query before reading.
        /// </summary>
        public static readonly int _settingsVersion = 1;

        /// <summary>
        /// Fixed identifier for this kind of settings; being static, XmlSerializer never writes it
        /// to the file.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("b0da92af-de0f-4afa-b534-bbbb54577627");

        /// <summary>
        /// Joined to AppDataPath by CalcFileName.
        /// </summary>
        private const string SetupFileName = "PelberaPlantDataManager.xml";
        /// <summary>
        /// Snapshot taken by MakeSaveCopy; while it is null, HasChanges reports true for any
        /// instance.
        /// </summary>
        private PDMSettingsAPIV1 _saveCopy;

        /// <summary>
        /// Backing field of the process-wide instance, written by the Instance getter on first use,
        /// by its internal setter and by FromXmlFile.
        /// </summary>
        private static PDMSettingsAPIV1 _instance;
        /// <summary>
        /// Resolved through LogHelper on every access rather than cached.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// CommonApplicationData is machine-wide, so every user on the machine reads and writes the
        /// same settings file.
        /// </summary>
        private static string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Example Vendor\PlantTools\PlantDataManager");

        /// <summary>
        /// Packed ARGB integers from Color.ToArgb, which serialize as plain numbers; defaults are
        /// Lime, Yellow, Red, Aqua and Green for statuses 001 to 005.
        /// </summary>
        private int _status001Color = System.Drawing.Color.Lime.ToArgb();
        private int _status002Color = System.Drawing.Color.Yellow.ToArgb();
        private int _status003Color = System.Drawing.Color.Red.ToArgb();
        private int _status004Color = System.Drawing.Color.Aqua.ToArgb();
        private int _status005Color = System.Drawing.Color.Green.ToArgb();
        /// <summary>
        /// A fresh instance starts with this single pipe character as the delimiter.
        /// </summary>
        private const string DrawingNumberDefaultDelimiter = @"|";
        private string _drawingNumberDelimiter = DrawingNumberDefaultDelimiter;
       
        private bool _groupPLG;

        /// <summary>
        /// Field initializers are the starting values of a new instance; XmlSerializer builds
        /// through the parameterless constructor and only overwrites elements found in the file, so
        /// a missing element keeps its default.
        /// </summary>
        private bool _autoSaveCloseDwgsAcceptAll;
        private bool _zoom2ExtentsAcceptAll = true;
        private bool _automaticallySelectAllUsers = true;
        private bool _askOnSeveralUsersEditConflict = true;
        private bool _showMsgIfDrawingChangesExist = true;
        private bool _showMsgIfProjectChangesExist = true;
        private bool _considerLinksAndCalculationsRelatedChanges = true;
        private bool _logAcceptedChanges = true;
        private bool _logRejectedChanges = true;
        private bool _hideEmptyColumns;
        private bool _showRevisionClouds = true;
        private bool _zoom = true;
        private bool _showAllObjects = true;
        #endregion


        #region Constructor
        /// <summary>
        /// Runs before deserialization fills properties, so these values are the defaults for
        /// absent elements; ShowAllObjects ends up false here, overriding its field initializer of
        /// true.
        /// </summary>
        public PDMSettingsAPIV1()
        {
            HideEmptyColumns = false;
            ShowRevisionClouds = true;
            ShowAllObjects = false;
            // Marks a new instance with the current version.
            SettingsVersion = _settingsVersion;
        }
        #endregion


        /// <summary>
        /// Rebuilt on each access from the common application data folder, the vendor subfolder and
        /// SetupFileName; Load reads from this path.
        /// </summary>
        public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

        #region Public Properties

        /// <summary>
        /// The first read creates a default instance; later reads return the same object until
        /// FromXmlFile or the internal setter replaces it.
        /// </summary>
        public static PDMSettingsAPIV1 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PDMSettingsAPIV1();
                }

                return _instance;
            }

            internal set => _instance = value;
        }

        /// <summary>
        /// The XML element names, not the property names, are what existing files contain, so
        /// renaming a property is harmless while changing an ElementName stops older files from
        /// filling that value.
        /// </summary>
        [XmlElement(ElementName = "RedStatusColor")]
        public int Status003Color
        {
            get => _status003Color;
            set
            {
                // Assigns only when the value differs; no other action follows a change.
                if (value != _status003Color)
                {
                    _status003Color = value;
                }
            }
        }

        [XmlElement(ElementName = "YellowStatusColor")]
        public int Status002Color
        {
            get => _status002Color;
            set
            {
                if (value != _status002Color)
                {
                    _status002Color = value;
                }
            }
        }

        [XmlElement(ElementName = "GreenStatusColor")]
        public int Status001Color
        {
            get => _status001Color;
            set
            {
                if (value != _status001Color)
                {
                    _status001Color = value;
                }
            }
        }

        /// <summary>
        /// Element name SeveralUsersCangeColor is kept as it stands because files on disk use it.
        /// </summary>
        [XmlElement(ElementName = "SeveralUsersCangeColor")]
        public int Status004Color
        {
            get => _status004Color;
            set
            {
                if (value != _status004Color)
                {
                    _status004Color = value;
                }
            }
        }

        [XmlElement(ElementName = "GNPOColor")]
        public int Status005Color
        {
            get => _status005Color;
            set
            {
                if (value != _status005Color)
                {
                    _status005Color = value;
                }
            }
        }

        /// <summary>
        /// Guarded setter like the colours; its value is copied, compared and hashed with the rest.
        /// </summary>
        [XmlElement(ElementName = "GroupPLG")]
        public bool GroupPLG
        {
            get
            {
                return _groupPLG;
            }
            set
            {
                if (_groupPLG != value)
                {
                    _groupPLG = value;
                }
            }
        }

        /// <summary>
        /// Any string is stored, including null or empty; Compare matches two nulls, and
        /// GetHashCode folds null and empty to 0.
        /// </summary>
        [XmlElement(ElementName = "DrawingNumberDelimiter")]
        public string DrawingNumberDelimiter
        {
            get
            {
                return _drawingNumberDelimiter;
            }
            set
            {
                if (_drawingNumberDelimiter != value)
                {
                    _drawingNumberDelimiter = value;
                }
            }
        }

        /// <summary>
        /// Setter with no guard; adding a new option means adding it to AssignFrom, Compare and
        /// GetHashCode together, or change detection and copies will miss it.
        /// </summary>
        [XmlElement(ElementName = "AutoSaveCloseDwgsAcceptAll")]
        public bool AutoSaveCloseDwgsAcceptAll
        {
            get
            {
                return _autoSaveCloseDwgsAcceptAll;
            }
            set
            {
                _autoSaveCloseDwgsAcceptAll = value;
            }
        }

        [XmlElement(ElementName = "Zoom2ExtentsAcceptAll")]
        public bool Zoom2ExtentsAcceptAll
        {
            get
            {
                return _zoom2ExtentsAcceptAll;
            }
            set
            {
                _zoom2ExtentsAcceptAll = value;
            }
        }

        [XmlElement(ElementName = "AutomaticallySelectAllUsers")]
        public bool AutomaticallySelectAllUsers
        {
            get
            {
                return _automaticallySelectAllUsers;
            }
            set
            {
                _automaticallySelectAllUsers = value;
            }
        }

        [XmlElement(ElementName = "AskOnSeveralUsersEditConflict")]
        public bool AskOnSeveralUsersEditConflict
        {
            get
            {
                return _askOnSeveralUsersEditConflict;
            }
            set
            {
                _askOnSeveralUsersEditConflict = value;
            }
        }

        [XmlElement(ElementName = "ShowMsgIfDrawingChangesExist")]
        public bool ShowMsgIfDrawingChangesExist
        {
            get
            {
                return _showMsgIfDrawingChangesExist;
            }
            set
            {
                if (_showMsgIfDrawingChangesExist != value)
                {
                    _showMsgIfDrawingChangesExist = value;
                }
            }
        }

        [XmlElement(ElementName = "ShowMsgIfProjectChangesExist")]
        public bool ShowMsgIfProjectChangesExist
        {
            get
            {
                return _showMsgIfProjectChangesExist;
            }
            set
            {
                if (_showMsgIfProjectChangesExist != value)
                {
                    _showMsgIfProjectChangesExist = value;
                }
            }
        }

        [XmlElement(ElementName = "ConsiderLinksAndCalculationsRelatedChanges")]
        public bool ConsiderLinksAndCalculationsRelatedChanges
        {
            get
            {
                return _considerLinksAndCalculationsRelatedChanges;
            }
            set
            {
                _considerLinksAndCalculationsRelatedChanges = value;
            }
        }

        [XmlElement(ElementName = "LogAcceptedChanges")]
        public bool LogAcceptedChanges
        {
            get
            {
                return _logAcceptedChanges;
            }
            set
            {
                _logAcceptedChanges = value;
            }
        }

        [XmlElement(ElementName = "LogRejectedChanges")]
        public bool LogRejectedChanges
        {
            get
            {
                return _logRejectedChanges;
            }
            set
            {
                _logRejectedChanges = value;
            }
        }

        /// <summary>
        /// Here and for the next three options the element name carries a Flag suffix that the
        /// property lacks.
        /// </summary>
        [XmlElement(ElementName = "HideEmptyColumnsFlag")]
        public bool HideEmptyColumns
        {
            get
            {
                return _hideEmptyColumns;
            }
            set
            {
                if (_hideEmptyColumns != value)
                {
                    _hideEmptyColumns = value;
                }
            }
        }

        [XmlElement(ElementName = "ShowRevisionCloudsFlag")]
        public bool ShowRevisionClouds
        {
            get
            {
                return _showRevisionClouds;
            }
            set
            {
                if (_showRevisionClouds != value)
                {
                    _showRevisionClouds = value;
                }
            }
        }

        [XmlElement(ElementName = "ZoomFlag")]
        public bool Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                if (_zoom != value)
                {
                    _zoom = value;
                }
            }
        }

        [XmlElement(ElementName = "ShowAllObjectsFlag")]
        public bool ShowAllObjects
        {
            get
            {
                return _showAllObjects;
            }
            set
            {
                if (_showAllObjects != value)
                {
                    _showAllObjects = value;
                }
            }
        }
        #endregion


        /// <summary>
        /// True when the live values differ from SaveCopy or SaveCopy is null; when they match, the
        /// answer comes from AreTablesMissing, which is false. Example: after MakeSaveCopy,
        /// switching Zoom from true to false makes Compare stop at the Zoom check and HasChanges
        /// returns true; switching it back returns false again.
        /// </summary>
        public bool HasChanges()
        {
            // The != operator goes through the static Equals to Compare, so a different FileName
            // or SettingsVersion alone is not a change.
            var result = this != SaveCopy;
            if (result == false)
            {
                return AreTablesMissing();
            }
            return result;
        }

        /// <summary>
        /// Fixed at false, so it never turns matching values into a reported change.
        /// </summary>
        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// Fixed at false; this class checks no error conditions.
        /// </summary>
        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Call after loading or saving so HasChanges means changed since then; each call replaces
        /// the previous snapshot with a new clone.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        /// <summary>
        /// Fixed at true; this class applies no validation rules.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Starts from a default instance and overwrites it through AssignFrom; the clone has no
        /// SaveCopy of its own and the singleton is left alone.
        /// </summary>
        public PDMSettingsAPIV1 Clone(bool makeSaveCopy = false)
        {
            var result = new PDMSettingsAPIV1();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        /// <summary>
        ///     Die folgende Methode kopiert alle Felder aus einem Objekt
        /// </summary>
        /// <param name="src"></param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(PDMSettingsAPIV1 src, bool makeSaveCopy = false)
        {
            // Values pass through the property setters in this order; if any step throws, the
            // exception is logged and swallowed, so the fields before it are copied, the rest keep
            // their old values, and the caller gets no signal.
            try
            {
                Status003Color = src.Status003Color;
                Status002Color = src.Status002Color;
                Status001Color = src.Status001Color;
                Status004Color = src.Status004Color;
                Status005Color = src.Status005Color;

                GroupPLG = src.GroupPLG;
                DrawingNumberDelimiter = src.DrawingNumberDelimiter.StringCopy();

                AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll;
                Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll;
                AutomaticallySelectAllUsers = src.AutomaticallySelectAllUsers;
                AskOnSeveralUsersEditConflict = src.AskOnSeveralUsersEditConflict;
                ShowMsgIfDrawingChangesExist = src.ShowMsgIfDrawingChangesExist;
                ShowMsgIfProjectChangesExist = src.ShowMsgIfProjectChangesExist;
                ConsiderLinksAndCalculationsRelatedChanges = src.ConsiderLinksAndCalculationsRelatedChanges;
                LogAcceptedChanges = src.LogAcceptedChanges;
                LogRejectedChanges = src.LogRejectedChanges;

                HideEmptyColumns = src.HideEmptyColumns;
                ShowRevisionClouds = src.ShowRevisionClouds;
                Zoom = src.Zoom;
                ShowAllObjects = src.ShowAllObjects;

                FileName = src.FileName.StringCopy();
                // Set to the current version rather than read from src, so a copy always reports
                // version 1.
                SettingsVersion = _settingsVersion;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }

        }
      
        /// <summary>
        ///     Die folgende Methode wird für den Spezialfall PnP Projektvorbereitung benötigt
        /// </summary>
        /// <param name="prj"></param>
        /// <param name="isLastPrj"></param>
        /// <param name="prjDbChanges"></param>
        /// <param name="valueSave"></param>
        /// <returns></returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The result depends only on the snapshot comparison in HasChanges.
            var changes = HasChanges();
            var dbChgs = false;


            // dbChgs is false here, so the OR leaves the caller's accumulated flag as it was.
            prjDbChanges = prjDbChanges || dbChgs;

            return changes;

        }

        #region "Equality Stuff"

        /// <summary>
        /// Compares the option values in the same order as AssignFrom and returns false at the
        /// first difference or for a null argument; FileName, SettingsVersion and SaveCopy are not
        /// compared, so two objects read from different paths with equal options compare equal.
        /// </summary>
        public bool Compare(PDMSettingsAPIV1 second)
        {
            // The cast to object makes this a plain reference check instead of a trip through the
            // overloaded operator.
            if ((object)second == null)
                return false;

            if (Status003Color != second.Status003Color) return false;
            if (Status002Color != second.Status002Color) return false;
            if (Status001Color != second.Status001Color) return false;
            if (Status004Color != second.Status004Color) return false;
            if (Status005Color != second.Status005Color) return false;

            if (GroupPLG != second.GroupPLG) return false;
            // String inequality compares contents, so two separately created delimiters with the
            // same characters match.
            if (DrawingNumberDelimiter != second.DrawingNumberDelimiter) return false;

            if (AutoSaveCloseDwgsAcceptAll != second.AutoSaveCloseDwgsAcceptAll) return false;
            if (Zoom2ExtentsAcceptAll != second.Zoom2ExtentsAcceptAll) return false;
            if (AutomaticallySelectAllUsers != second.AutomaticallySelectAllUsers) return false;
            if (AskOnSeveralUsersEditConflict != second.AskOnSeveralUsersEditConflict) return false;
            if (ShowMsgIfDrawingChangesExist != second.ShowMsgIfDrawingChangesExist) return false;
            if (ShowMsgIfProjectChangesExist != second.ShowMsgIfProjectChangesExist) return false;
            if (ConsiderLinksAndCalculationsRelatedChanges != second.ConsiderLinksAndCalculationsRelatedChanges) return false;
            if (LogAcceptedChanges != second.LogAcceptedChanges) return false;
            if (LogRejectedChanges != second.LogRejectedChanges) return false;

            if (HideEmptyColumns != second.HideEmptyColumns) return false;
            if (ShowRevisionClouds != second.ShowRevisionClouds) return false;
            if (Zoom != second.Zoom) return false;
            if (ShowAllObjects != second.ShowAllObjects) return false;



            return true;
        }

        /// <summary>
        /// Backs both operators: two nulls are equal, a single null is not, otherwise both are cast
        /// to PDMSettingsAPIV1 and compared, so an argument of any other type throws
        /// InvalidCastException. Inside this class an unqualified Equals(a, b) binds here rather
        /// than to object.Equals.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
                return true;
            if ((first == null) || (second == null))
                return false;
            return ((PDMSettingsAPIV1)first).Compare((PDMSettingsAPIV1)second);
        }


        /// <summary>
        /// Used by collections and object.Equals; null or any other type gives false before Compare
        /// runs.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null) return false;
            if (second is not PDMSettingsAPIV1 s) return false;
            return Compare(s);
        }

        /// <summary>
        /// Both operators go through the object overload, so a null on either side yields a result
        /// instead of a dereference.
        /// </summary>
        public static bool operator ==(PDMSettingsAPIV1 first, PDMSettingsAPIV1 second)
        {
            return Equals((object)first, (object)second);
        }

        public static bool operator !=(PDMSettingsAPIV1 first, PDMSettingsAPIV1 second)
        {
            return !Equals((object)first, (object)second);
        }

        /// <summary>
        /// Mixes the same values Compare checks, so equal objects hash alike. Each step multiplies
        /// by 3 and XORs the next hash, with unchecked letting overflow wrap. Example: with an
        /// accumulated 21 and a next flag that is true (hash 1), 21 * 3 = 63 and 63 XOR 1 = 62; a
        /// false flag (hash 0) leaves 63.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var result = 7;
                result = (result * 3) ^ Status003Color.GetHashCode();
                result = (result * 3) ^ Status002Color.GetHashCode();
                result = (result * 3) ^ Status001Color.GetHashCode();
                result = (result * 3) ^ Status004Color.GetHashCode();
                result = (result * 3) ^ Status005Color.GetHashCode();
                result = (result * 3) ^ GroupPLG.GetHashCode();
                // Null and empty both add 0, which keeps the hash consistent with Compare since
                // equal strings still hash alike.
                result = (result * 3) ^ (!string.IsNullOrEmpty(DrawingNumberDelimiter) ? DrawingNumberDelimiter.GetHashCode() : 0);
                result = (result * 3) ^ AutoSaveCloseDwgsAcceptAll.GetHashCode();
                result = (result * 3) ^ Zoom2ExtentsAcceptAll.GetHashCode();
                result = (result * 3) ^ AutomaticallySelectAllUsers.GetHashCode();
                result = (result * 3) ^ AskOnSeveralUsersEditConflict.GetHashCode();
                result = (result * 3) ^ ShowMsgIfDrawingChangesExist.GetHashCode();
                result = (result * 3) ^ ShowMsgIfProjectChangesExist.GetHashCode();
                result = (result * 3) ^ ConsiderLinksAndCalculationsRelatedChanges.GetHashCode();
                result = (result * 3) ^ LogAcceptedChanges.GetHashCode();
                result = (result * 3) ^ LogRejectedChanges.GetHashCode();
                result = (result * 3) ^ HideEmptyColumns.GetHashCode();
                result = (result * 3) ^ ShowRevisionClouds.GetHashCode();
                result = (result * 3) ^ Zoom.GetHashCode();
                result = (result * 3) ^ ShowAllObjects.GetHashCode();



                return result;
            }
        }

        #endregion

        #region Lesen und Speichern


        /// <summary>
        /// XmlIgnore keeps the snapshot out of the file, both when writing and when reading.
        /// </summary>
        [XmlIgnore]
        public PDMSettingsAPIV1 SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }
     

        #region "General Serialization and Saving"

        /// <summary>
        ///     Die folgende Methode liest die Setup Datei ein und erstellt (wenn vorhanden) einen aktuellen Satz mit Einstellungen. Existiert die Datei nicht, wird ein neuer Satz mit Standardwerten angelegt.
        /// </summary>
        /// <returns> Setup settings instance </returns>
        public PDMSettingsAPIV1 Load()
        {
            // When the file exists it is read through FromXmlFile, which also replaces the
            // singleton; otherwise a default instance tagged with the path is returned and the
            // singleton stays as it was. Neither branch sets SaveCopy, so MakeSaveCopy must follow
            // before HasChanges is meaningful.
            PDMSettingsAPIV1 result = null;
            var settingsFilePath = CalcFileName;
            if (File.Exists(settingsFilePath))
            {
                result = FromXmlFile(settingsFilePath);
            }
            else
            {
                result = new PDMSettingsAPIV1
                {
                    FileName = settingsFilePath
                };
            }
            return result;
        }

        /// <summary>
        ///     Die folgende Methode erstellt aus einem Setup XML File einen Satz mit Einstellungen
        /// </summary>
        /// <param name="fileName"> Path of the XML file </param>
        /// <returns> Setup settings instance </returns>
        public static PDMSettingsAPIV1 FromXmlFile(string fileName)
        {
            // BaseSettingsRaw is asked for the file's version together with the current one before
            // the file is deserialized.
            BaseSettingsRaw.GetVersion(fileName, _settingsVersion, 1, false);
            var result = BaseSettingsRaw.FromXmlFile<PDMSettingsAPIV1>(fileName);
            // Set after the read so the instance records its source path regardless of what the
            // file contains.
            result.FileName = fileName;
            // After this, Instance returns the newly read object; references to the previous
            // instance no longer match it.
            _instance = result;
            return result;
        }

        #endregion
        #endregion

    }
}
