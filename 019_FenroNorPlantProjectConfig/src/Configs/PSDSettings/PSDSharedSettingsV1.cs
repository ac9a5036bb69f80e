/*
 * Keeps the project-wide shared options for the feature in one flat Settings XML file,
 * PlantSpecDriven.xml, under the project folder. Load reads that file, or, if it is missing,
 * builds the values from SettingsManager.Instance.PSDSettings by mapping each grouped setting onto
 * a flat property. It then takes a snapshot and publishes the result through the static Instance.
 * Change tracking follows the same snapshot pattern as the other settings groups: MakeSaveCopy,
 * HasChanges, RevertChanges, with Compare behind == and !=. The file path comes from the static
 * CalcFileName, which is computed again from the current project folder every time it is read.
 */
using System;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using System.IO;
using System.Collections.Generic;
using static FenroNor.PlantToolsCommon.StringExtensions;
using PlantToolsCommon = FenroNor.PlantToolsCommon;
using log4net;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings
{
    [XmlRoot("Settings")]
    public class PSDSharedSettingsV1 : ConfigsBase
    {
        static ILog Log { get { return LogHelper.Log(); } }

        public static readonly int _settingsVersion = 2;
        public static readonly Guid _settingsId = new Guid("5ef993eb-853c-4d10-b8d6-e2b10041e7bb");
        /// <summary>
        /// Relative folder, placed under the project folder when one is known; on its own it
        /// resolves against the process working directory.
        /// </summary>
        public static string PlantSpecDrivenConfigurationFolderBase = Path.Combine(
            "ACPlantTools",
            "PlantSpecDriven");
        /// <summary>
        /// File name joined to the configuration folder by CalcFileName.
        /// </summary>
        const string SetupFileName = "PlantSpecDriven.xml";

        /// <summary>
        /// Snapshot for HasChanges and RevertChanges; it is null until MakeSaveCopy runs.
        /// </summary>
        PSDSharedSettingsV1 _saveCopy;

        /// <summary>
        /// Notifications starts as true, so a new or reverted instance has notifications on unless
        /// a file or source says otherwise.
        /// </summary>
        [XmlElement(ElementName = "Notifications")]
        public bool Notifications { get; set; } = true;
        /// <summary>
        /// Starts at 2 when no file or source supplies a value; RevertChanges with no snapshot also
        /// returns it to 2.
        /// </summary>
        [XmlElement(ElementName = "AttributeFlowDialogResult")]
        public int AttributeFlowDialogResult { get; set; } = 2;

        #region Autopipe
        [XmlElement(ElementName = "AutoSaveCloseDwgsAcceptAll")]
        public bool AutoSaveCloseDwgsAcceptAll { get; set; }

        [XmlElement(ElementName = "Zoom2ExtentsAcceptAll")]
        public bool Zoom2ExtentsAcceptAll { get; set; }

        [XmlElement(ElementName = "RunAutopipeFlangeOnDwgSave")]
        public bool RunAutopipeFlangeOnDwgSave { get; set; }

        [XmlElement(ElementName = "RunAutopipeBranchOnDwgSave")]
        public bool RunAutopipeBranchOnDwgSave { get; set; }
        #endregion

        #region Preferences
        [XmlElement(ElementName = "DoNotShowSpecMissingBoxWhileAutopipe")]
        public bool DoNotShowSpecMissingBoxWhileAutopipe { get; set; }

        [XmlElement(ElementName = "DoNotShowPartSelectionDialog")]
        public bool DoNotShowPartSelectionDialog { get; set; }

        [XmlElement(ElementName = "DoNotShowAutoPipeDialogForDefaultFlanges")]
        public bool DoNotShowAutoPipeDialogForDefaultFlanges { get; set; }

        [XmlElement(ElementName = "DoNotShowAutoPipeDialogForFlanges")]
        public bool DoNotShowAutoPipeDialogForFlanges { get; set; }

        [XmlElement(ElementName = "DoNotShowNoNoCatalogDataFoundDialog")]
        public bool DoNotShowNoCatalogDataFoundDialog { get; set; }

        [XmlElement(ElementName = "NoDialogWhenPropagatingAttributeFlow")]
        public bool NoDialogWhenPropagatingAttributeFlow { get; set; }

        [XmlElement(ElementName = "NoDialogWhenExecutingStoredTasks")]
        public bool NoDialogWhenExecutingStoredTasks { get; set; }

        /// <summary>
        /// Stored as a plain int and compared by value; it starts at 0.
        /// </summary>
        [XmlElement(ElementName = "StoredTasksExecutionDialogResult")]
        public int StoredTasksExecutionDialogResult { get; set; }
        #endregion

        #region CopyPaste
        [XmlElement(ElementName = "DeactivatePSDWhenCopyingDrawingToProject")]
        public bool DeactivatePSDWhenCopyingDrawingToProject { get; set; }

        [XmlElement(ElementName = "DeactivatePSDWhenPasting")]
        public bool DeactivatePSDWhenPasting { get; set; }
        #endregion

        #region File
        /// <summary>
        /// Both sync options start as true, unlike the other flags, which start as false.
        /// </summary>
        [XmlElement(ElementName = "SyncSpec")]
        public bool SyncSpec { get; set; } = true;

        [XmlElement(ElementName = "SyncCatalog")]
        public bool SyncCatalog { get; set; } = true;
        #endregion

        //GENERAL
        [XmlElement(ElementName = "ShowPSDPalette")]
        public bool ShowPSDPalette
        {
            get { return _showPSDPalette; }
            // The event fires only on an actual change, so assigning the same value twice raises
            // it at most once.
            set
            {
                if (value == _showPSDPalette)
                    return;
                _showPSDPalette = value;
                // Fires during AssignFrom and during XML loading too, whenever the incoming value
                // differs.
                ShowPSDPaletteSettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default true; a file without ShowPSDPalette leaves the palette setting on.
        /// </summary>
        bool _showPSDPalette = true;
        public event EventHandler ShowPSDPaletteSettingChanged;

        /// <summary>
        /// Passes the path CalcFileName computes at construction time, so each new instance points
        /// at the folder of the project that is current then.
        /// </summary>
        public PSDSharedSettingsV1() : base (_settingsId, CalcFileName, _settingsVersion) { }

        /// <summary>
        /// Builds the flat copy from the grouped settings; see the PSDSettings overload of
        /// AssignFrom for what it requires.
        /// </summary>
        public PSDSharedSettingsV1(PSDSettings psdSettings) : this() { AssignFrom(psdSettings); }

        [XmlIgnore]
        public PSDSharedSettingsV1 SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        [XmlIgnore]
        public bool IsLoaded
        { get; set; }

        [XmlIgnore]
        public bool HasErrors => false;

        public bool HasChanges()
        {
            // Unequal, and so true, when no snapshot exists yet.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            // The snapshot gets its own file name through AssignFrom, but it has no SaveCopy of
            // its own and no event subscribers.
            SaveCopy = this.Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PSDSharedSettingsV1 Clone(bool makeSaveCopy = false)
        {
            // The right-hand IsCloning is this source instance's flag, so the source and the clone
            // are both marked while the copy runs.
            PSDSharedSettingsV1 clone = new PSDSharedSettingsV1() { IsCloning = IsCloning = true };
            clone.AssignFrom(this, makeSaveCopy);
            clone.IsCloning = IsCloning = false;
            return clone;
        }

        /// <summary>
        /// Copies the same 19 values that Compare and GetHashCode use, so a clone always compares
        /// equal to its source. makeSaveCopy is not read.
        /// </summary>
        public void AssignFrom(PSDSharedSettingsV1 src, bool makeSaveCopy = false)
        {
            Notifications = src.Notifications;

            #region Autopipe
            AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll;
            Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll;
            RunAutopipeFlangeOnDwgSave = src.RunAutopipeFlangeOnDwgSave;
            RunAutopipeBranchOnDwgSave = src.RunAutopipeBranchOnDwgSave;
            #endregion

            #region Preferences
            DoNotShowSpecMissingBoxWhileAutopipe = src.DoNotShowSpecMissingBoxWhileAutopipe;
            DoNotShowPartSelectionDialog = src.DoNotShowPartSelectionDialog;
            DoNotShowAutoPipeDialogForDefaultFlanges = src.DoNotShowAutoPipeDialogForDefaultFlanges;
            DoNotShowAutoPipeDialogForFlanges = src.DoNotShowAutoPipeDialogForFlanges;
            DoNotShowNoCatalogDataFoundDialog = src.DoNotShowNoCatalogDataFoundDialog;
            NoDialogWhenPropagatingAttributeFlow = src.NoDialogWhenPropagatingAttributeFlow;
            AttributeFlowDialogResult = src.AttributeFlowDialogResult;
            NoDialogWhenExecutingStoredTasks = src.NoDialogWhenExecutingStoredTasks;
            StoredTasksExecutionDialogResult = src.StoredTasksExecutionDialogResult;
            #endregion
            #region CopyPaste
            DeactivatePSDWhenCopyingDrawingToProject = src.DeactivatePSDWhenCopyingDrawingToProject;
            DeactivatePSDWhenPasting = src.DeactivatePSDWhenPasting;
            #endregion

            // Goes through the ShowPSDPalette setter, so subscribers on this instance are told
            // when the value differs.
            ShowPSDPalette = src.ShowPSDPalette;

            #region File
            SyncSpec = src.SyncSpec;
            SyncCatalog = src.SyncCatalog;
            #endregion

            SettingsFullFileName = src.SettingsFullFileName.StringCopy();
            // The version is always set to the current one, 2, whatever the source holds.
            SettingsVersion = _settingsVersion;
        }

        /// <summary>
        /// src must be non-null, and so must each group read here: Autopipe, Preferences with
        /// DoNotShow, AttributeFlowDialog and StoredTasksExecution, CopyPaste and Synchronize. Any
        /// null one throws NullReferenceException.
        /// </summary>
        public void AssignFrom(PSDSettings src, bool makeSaveCopy = false)
        {
            Notifications = src.Notifications;

            #region Autopipe
            AutoSaveCloseDwgsAcceptAll = src.Autopipe.AutoSaveCloseDwgsAcceptAll;
            Zoom2ExtentsAcceptAll = src.Autopipe.Zoom2ExtentsAcceptAll;
            RunAutopipeFlangeOnDwgSave = src.Autopipe.RunAutopipeFlangeOnDwgSave;
            RunAutopipeBranchOnDwgSave = src.Autopipe.RunAutopipeBranchOnDwgSave;
            #endregion

            #region Preferences
            DoNotShowSpecMissingBoxWhileAutopipe = src.Preferences.DoNotShow.DoNotShowSpecMissingBoxWhileAutopipe;
            DoNotShowPartSelectionDialog = src.Preferences.DoNotShow.DoNotShowPartSelectionDialog;
            DoNotShowAutoPipeDialogForDefaultFlanges = src.Preferences.DoNotShow.DoNotShowAutoPipeDialogForDefaultFlanges;
            DoNotShowAutoPipeDialogForFlanges = src.Preferences.DoNotShow.DoNotShowAutoPipeDialogForFlanges;
            DoNotShowNoCatalogDataFoundDialog = src.Preferences.DoNotShow.DoNotShowNoCatalogDataFoundDialog;
            NoDialogWhenPropagatingAttributeFlow = src.Preferences.AttributeFlowDialog.NoDialogWhenPropagatingAttributeFlow;
            AttributeFlowDialogResult = src.Preferences.AttributeFlowDialog.AttributeFlowDialogResult;
            NoDialogWhenExecutingStoredTasks = src.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks;
            StoredTasksExecutionDialogResult = src.Preferences.StoredTasksExecution.StoredTasksExecutionDialogResult;
            #endregion
            #region CopyPaste
            DeactivatePSDWhenCopyingDrawingToProject = src.CopyPaste.DeactivatePSDWhenCopyingDrawingToProject;
            DeactivatePSDWhenPasting = src.CopyPaste.DeactivatePSDWhenPasting;
            #endregion

            ShowPSDPalette = src.ShowPSDPalette;

            #region File
            SyncSpec = src.Synchronize.SyncSpec;
            SyncCatalog = src.Synchronize.SyncCatalog;
            #endregion

            // The path is computed fresh from the current project folder instead of being taken
            // from src.
            SettingsFullFileName = CalcFileName.StringCopy();
            SettingsVersion = _settingsVersion;
        }

        /// <summary>
        /// Returns the HasChanges result. prjDbChanges is left as passed because nothing is written
        /// to the project database here.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool change = HasChanges();
            bool wrotePrj = false;
            prjDbChanges = prjDbChanges || wrotePrj;

            return change;
        }

        /// <summary>
        /// With no snapshot this returns to a new instance's values: Notifications, SyncSpec,
        /// SyncCatalog and ShowPSDPalette on, AttributeFlowDialogResult 2, everything else off.
        /// </summary>
        public void RevertChanges() { AssignFrom(SaveCopy != null ? SaveCopy : new PSDSharedSettingsV1()); }

        public bool Compare(PSDSharedSettingsV1 second)
        {
            // IsComparing makes IsBaseAction true while the fields are read. The finally block
            // clears it on every early return.
            IsComparing = true;
            try
            {

                if (second == null)
                    return false;

                // Checks stop at the first difference. SettingsFullFileName and SettingsVersion
                // are not compared, so changing only the path does not count as a change.
                if (Notifications != second.Notifications)
                    return false;

                #region Autopipe
                if (AutoSaveCloseDwgsAcceptAll != second.AutoSaveCloseDwgsAcceptAll ||
                    Zoom2ExtentsAcceptAll != second.Zoom2ExtentsAcceptAll ||
                    RunAutopipeFlangeOnDwgSave != second.RunAutopipeFlangeOnDwgSave ||
                    RunAutopipeBranchOnDwgSave != second.RunAutopipeBranchOnDwgSave)
                    return false;
                #endregion

                #region Preferences
                if (DoNotShowSpecMissingBoxWhileAutopipe != second.DoNotShowSpecMissingBoxWhileAutopipe ||
                    DoNotShowPartSelectionDialog != second.DoNotShowPartSelectionDialog ||
                    DoNotShowAutoPipeDialogForDefaultFlanges != second.DoNotShowAutoPipeDialogForDefaultFlanges ||
                    DoNotShowAutoPipeDialogForFlanges != second.DoNotShowAutoPipeDialogForFlanges ||
                    DoNotShowNoCatalogDataFoundDialog != second.DoNotShowNoCatalogDataFoundDialog)
                    return false;
                if (NoDialogWhenPropagatingAttributeFlow != second.NoDialogWhenPropagatingAttributeFlow ||
                    AttributeFlowDialogResult != second.AttributeFlowDialogResult)
                    return false;
                if (NoDialogWhenExecutingStoredTasks != second.NoDialogWhenExecutingStoredTasks ||
                    StoredTasksExecutionDialogResult != second.StoredTasksExecutionDialogResult)
                    return false;
                #endregion
                #region CopyPaste
                if (DeactivatePSDWhenCopyingDrawingToProject != second.DeactivatePSDWhenCopyingDrawingToProject ||
                    DeactivatePSDWhenPasting != second.DeactivatePSDWhenPasting)
                    return false;
                #endregion
                #region File
                if (SyncSpec != second.SyncSpec ||
                    SyncCatalog != second.SyncCatalog)
                    return false;
                #endregion

                //GENERAL
                if (ShowPSDPalette != second.ShowPSDPalette)
                    return false;

                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Hides object.Equals(object, object). Non-null arguments are cast directly, so both must
        /// be PSDSharedSettingsV1.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((PSDSharedSettingsV1)first).Compare((PSDSharedSettingsV1)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return (second is PSDSharedSettingsV1) && Compare((PSDSharedSettingsV1)second);
        }

        public static bool operator ==(PSDSharedSettingsV1 first, PSDSharedSettingsV1 second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(PSDSharedSettingsV1 first, PSDSharedSettingsV1 second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // The 19 values are folded in a different order from the declarations, which is
            // harmless because only Compare's field set matters. After 18 multiplications by 3 the
            // value grows toward about 21·3^18, roughly 8.1 billion, past the int limit of about
            // 2.1 billion; unchecked lets it wrap instead of throwing in a checked build.
            // AttributeFlowDialogResult and StoredTasksExecutionDialogResult add their int values,
            // and the flags add 1 or 0.
            return unchecked(((((((((((((((((((7 * 3
                ^ Notifications.GetHashCode())

                #region Autopipe
                * 3 ^ AutoSaveCloseDwgsAcceptAll.GetHashCode())
                * 3 ^ Zoom2ExtentsAcceptAll.GetHashCode())
                * 3 ^ RunAutopipeFlangeOnDwgSave.GetHashCode())
                * 3 ^ RunAutopipeBranchOnDwgSave.GetHashCode())
                #endregion

                #region Preferences
                * 3 ^ DoNotShowSpecMissingBoxWhileAutopipe.GetHashCode())
                * 3 ^ DoNotShowPartSelectionDialog.GetHashCode())
                * 3 ^ DoNotShowAutoPipeDialogForDefaultFlanges.GetHashCode())
                * 3 ^ DoNotShowAutoPipeDialogForFlanges.GetHashCode())
                * 3 ^ DoNotShowNoCatalogDataFoundDialog.GetHashCode())
                * 3 ^ NoDialogWhenPropagatingAttributeFlow.GetHashCode())
                * 3 ^ AttributeFlowDialogResult.GetHashCode())
                * 3 ^ NoDialogWhenExecutingStoredTasks.GetHashCode())
                * 3 ^ StoredTasksExecutionDialogResult.GetHashCode())
                #endregion
                #region CopyPaste
                * 3 ^ DeactivatePSDWhenCopyingDrawingToProject.GetHashCode())
                * 3 ^ DeactivatePSDWhenPasting.GetHashCode())
                #endregion

                    * 3 ^ ShowPSDPalette.GetHashCode())
                #region File
                    * 3 ^ SyncSpec.GetHashCode())
                    * 3 ^ SyncCatalog.GetHashCode()
                #endregion
                );
        }

        [XmlIgnore]
        public static string PlantSpecDrivenConfigurationFolder
        {
            get
            {
                // For a project folder P the result is P joined with ACPlantTools and
                // PlantSpecDriven. With no project folder, only the relative base is returned.
                string projectFolder = PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(projectFolder))
                    return PlantSpecDrivenConfigurationFolderBase; 
                else
                    return Path.Combine(projectFolder, PlantSpecDrivenConfigurationFolderBase);
            }
        }

        /// <summary>
        /// Holds the last path computed or assigned; the CalcFileName getter overwrites it on every
        /// read that succeeds.
        /// </summary>
        static string _fileName = null;
        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                // If Path.Combine throws, for example on invalid path characters, the getter
                // returns null and _fileName keeps its earlier value.
                try
                {
                    _fileName = Path.Combine(PlantSpecDrivenConfigurationFolder, SetupFileName);
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileName;
            }
            internal set
            { _fileName = value; }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get { return SettingsFullFileName; }
            // Sets both this instance's path and the shared static path cache.
            set { _fileName = SettingsFullFileName = value; }
        }

        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
        [XmlIgnore]
        public bool IsComparing { get; set; }
        /// <summary>
        /// Static, so one loading flag is shared by every instance.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get; set; }
        [XmlIgnore]
        internal bool IsCloning { get; set; }

        /// <summary>
        /// Declares no extra files for upload or download; the list is left untouched.
        /// </summary>
        override public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles,
            bool forDownload = false)
        {
            return false;
        }

        /// <summary>
        /// Reads the settings file if it exists, otherwise builds the values from PSDSettings.
        /// Either way the result becomes the shared Instance.
        /// </summary>
        public PSDSharedSettingsV1 Load()
        {
            PSDSharedSettingsV1 instance = null;

            string fileName = CalcFileName;
            // FromXmlFile already takes a snapshot and sets _instance; Load then sets the version
            // and takes a fresh snapshot.
            if (FileExists(fileName))
                instance = FromXmlFile(fileName, true);
            else
                instance =
                    new PSDSharedSettingsV1(SettingsManager.Instance.PSDSettings)
                    {
                        SettingsFullFileName = fileName
                    };

            if (instance != null)
            {
                // The version is set before the snapshot is taken, so the snapshot matches, and
                // HasChanges is false straight after Load.
                instance.SettingsVersion = _settingsVersion;
                instance?.MakeSaveCopy();
            }
            _instance = instance;

            return instance;
        }

        /// <summary>
        /// fileName only chooses which file is read. The stored path always ends up as
        /// CalcFileName, whatever was passed in, and calledFromLoad is not read.
        /// </summary>
        public PSDSharedSettingsV1 FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            PSDSharedSettingsV1 instance = null;
            if (!FileExists(fileName))
            {
                instance =
                    new PSDSharedSettingsV1(SettingsManager.Instance.PSDSettings)
                    {
                        SettingsFullFileName = CalcFileName
                    };
            }
            else
                instance = FromXmlFile<PSDSharedSettingsV1>(fileName, false);

            // This replaces the path that deserialization or the initializer set with the path
            // computed now, and also overwrites the local fileName.
            instance.SettingsFullFileName =
                fileName = CalcFileName;

            instance?.MakeSaveCopy();

            _instance = instance;
            return instance;
        }

        private static PSDSharedSettingsV1 _instance;
        public static PSDSharedSettingsV1 Instance
        {
            get
            {
                // If nothing has been loaded, a default instance is created without reading any
                // file; Load or FromXmlFile later replaces it.
                if (_instance == null)
                {
                    _instance = new PSDSharedSettingsV1();
                }
                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }
    }
}
