/*
 * Holds one settings-synchronization configuration as a set of per-category sync items, each with
 * a Synchronize flag and a Changed event. The constructor creates every item through its property
 * setter. Each setter goes through a SetNewSyncInfo overload that detaches OnSyncInfo_ValueChanged
 * from the item being replaced and attaches it to the new one, so changes inside any item reach
 * the configuration. Static helpers build a new unsaved configuration, load one from an XML file,
 * or test whether a file's root element matches this class's XML root name. ValidateData reports
 * whether any category is selected, and GetRequiredMinimumVersion derives 1, 2 or 3 from which
 * categories are selected.
 */
using FenroNor.PlantSyncCommon;

using System;
using System.IO;
using System.Xml;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// The root element name here is the same literal that IsSyncConfigForCurrentAutoCAD compares
    /// against, so changing one without the other makes that check return false for files with this
    /// root.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("SyncConfiguration2027")]
    public class SyncConfiguration : SyncConfigurationBase
    {
        #region Fields

        // current or future version sync items
        OptionsSyncInfo _projectCategsProps;
        /// <summary>
        /// These fields back the public properties and are assigned only through SetNewSyncInfo,
        /// which keeps the event subscription paired with whichever item is currently stored.
        /// </summary>
        OptionsSyncInfo _drawingCategsProps;

        LineSettingsSyncInfo _lineSettings;
        SimpleSyncInfo _workHistoryPrompts;

        PathsSyncInfo _paths;

        // P3D Projects
        P3DPathsSyncInfo _p3Dpaths;
        P3dLayerandColorSettingsSyncInfo _p3DLayerAndColorSettings;
        P3dPipingConnectionSettingsSyncInfo _p3DPipeConnectionSettings;
        SimpleSyncInfo _p3DPnIdObjectMapping;
        SimpleSyncInfo _p3DSpecUpdateSettings;
        P3DMiscellaneousSettingsSyncInfo _p3DMiscellaneousSettings;
        /// <summary>
        /// Field and property names differ in case in places, for example _p3DClasses backs
        /// P3dClasses and _p3Dpaths backs P3DPaths, so trace a setting by its property.
        /// </summary>
        P3DClassesSyncInfo _p3DClasses;


        OptionsSyncInfo _reports;

        OptionsSyncInfo _importExportSettings;
        /// <summary>
        /// _importExportSettings backs ExportImportSettings and _p3DimportExportSettings backs
        /// P3DExportImportSettings; the word order is swapped between field and property.
        /// </summary>
        OptionsSyncInfo _p3DimportExportSettings;

        OptionsSyncInfo _views;
        OptionsSyncInfo _p3dviews;

        OptionsSyncInfo _selectionLists;
        OptionsSyncInfo _p3dselectionLists;

        OptionsSyncInfo _drawingHistoryStatus;

        SimpleSyncInfo _validationSettings;

        OptionsSyncInfo _virtualFolders;
        GenPathsAndFileLocSyncInfo _genPathsAndFileLocations;

        OptionsSyncInfo _fileNameFormats;
        PidClassesSyncInfo _pidClasses;

        /// <summary>
        /// Selecting _plantReporter, _plantReporterFile, _link or _linkFile raises
        /// GetRequiredMinimumVersion to 2, unless a version-3 item is also selected.
        /// </summary>
        OptionsSyncInfo _plantReporter;
        OptionsSyncInfo _plantReporterFile;
        OptionsSyncInfo _link;
        LinkOptionsSyncInfo _linkFile;

        /// <summary>
        /// Selecting _specDriven, _specDrivenFile or _pipeSpecsInPid raises
        /// GetRequiredMinimumVersion to 3.
        /// </summary>
        OptionsSyncInfo _specDriven;
        SpecDrivenOptionsSyncInfo _specDrivenFile;
        PDMOptionsSyncInfo _pdmFile;
        PlantExpressToolsOptionsSyncInfo _petFile;
        OrthoDWGSyncInfo _orthoDWGFile;
        ISOSyncInfo _isoFile;
        PipeSpecsInPidSyncInfo _pipeSpecsInPid;

        #endregion

        #region Ctors

        /// <summary>
        /// Version starts at 1, and each assignment below goes through a property setter, so every
        /// new item is subscribed to OnSyncInfo_ValueChanged as it is stored. The fields start
        /// null, so the detach step in each setter has nothing to remove here.
        /// </summary>
        public SyncConfiguration()
        {
            Version = 1;
            ProjectCategsProps = new OptionsSyncInfo();
            DrawingCategsProps = new OptionsSyncInfo();
            LineSettings = new LineSettingsSyncInfo();
            WorkHistoryPrompts = new SimpleSyncInfo();
            Paths = new PathsSyncInfo();
            // The assignments do not follow the field order, but that has no effect, since each
            // setter touches only its own field.
            P3DPaths = new P3DPathsSyncInfo();
            P3DExportImportSettings = new OptionsSyncInfo();
            P3DLayerAndColorSettings = new P3dLayerandColorSettingsSyncInfo();
            P3DPipeConnectionSettings = new P3dPipingConnectionSettingsSyncInfo();
            P3DPnIDObjectMapping = new SimpleSyncInfo();
            P3DSpecUpdateSettings = new SimpleSyncInfo();
            P3DMiscellaneousSettings = new P3DMiscellaneousSettingsSyncInfo();
            Reports = new OptionsSyncInfo();
            ExportImportSettings = new OptionsSyncInfo();
            Views = new OptionsSyncInfo();
            P3DViews = new OptionsSyncInfo();
            SelectionLists = new OptionsSyncInfo();
            P3DSelectionLists = new OptionsSyncInfo();
            DrawingHistoryStatus = new OptionsSyncInfo();
            ValidationSettings = new SimpleSyncInfo();
            VirtualFolders = new OptionsSyncInfo();
            PidClasses = new PidClassesSyncInfo();
            P3dClasses = new P3DClassesSyncInfo();
            PlantReporter = new OptionsSyncInfo();
            PlantReporterFile = new OptionsSyncInfo();
            Link = new OptionsSyncInfo();
            LinkFile = new LinkOptionsSyncInfo();
            SpecDrivenFile = new SpecDrivenOptionsSyncInfo();
            SpecDriven = new OptionsSyncInfo();
            PDMFile = new PDMOptionsSyncInfo();
            PETFile = new PlantExpressToolsOptionsSyncInfo();
            GenPathsAndFileLocations = new GenPathsAndFileLocSyncInfo();
            FileNameFormats = new OptionsSyncInfo();
            OrthoDWGFile = new OrthoDWGSyncInfo();
            ISOFile = new ISOSyncInfo();
            // After this line every property holds a non-null item. ValidateData relies on that,
            // because it reads Synchronize without null checks.
            PipeSpecsInPid = new PipeSpecsInPidSyncInfo();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setters for OptionsSyncInfo, SimpleSyncInfo, LineSettingsSyncInfo and PidClassesSyncInfo
        /// call base.SetNewSyncInfo, which names the base class's method explicitly. This class
        /// defines no private overload for these types.
        /// </summary>
        public OptionsSyncInfo ProjectCategsProps
        {
            get { return _projectCategsProps; }
            set { base.SetNewSyncInfo(ref _projectCategsProps, value); }
        }
        public OptionsSyncInfo DrawingCategsProps
        {
            get { return _drawingCategsProps; }
            set { base.SetNewSyncInfo(ref _drawingCategsProps, value); }
        }

        public LineSettingsSyncInfo LineSettings
        {
            get { return _lineSettings; }
            set { base.SetNewSyncInfo(ref _lineSettings, value); }
        }


        public SimpleSyncInfo WorkHistoryPrompts
        {
            get { return _workHistoryPrompts; }
            set { base.SetNewSyncInfo(ref _workHistoryPrompts, value); }
        }

        /// <summary>
        /// A setter without the base prefix resolves to the private overload below whose parameter
        /// type matches the field, here the PathsSyncInfo one. A ref argument must match the
        /// parameter type exactly, so a new item type needs its own overload or a matching one in
        /// the base class.
        /// </summary>
        public PathsSyncInfo Paths
        {
            get { return _paths; }
            set { SetNewSyncInfo(ref _paths, value); }
        }

        public P3DPathsSyncInfo P3DPaths
        {
            get { return _p3Dpaths; }
            set { SetNewSyncInfo(ref _p3Dpaths, value); }
        }
        public P3dLayerandColorSettingsSyncInfo P3DLayerAndColorSettings
        {
            get { return _p3DLayerAndColorSettings; }
            set { SetNewSyncInfo(ref _p3DLayerAndColorSettings, value); }
        }
                       
        public P3dPipingConnectionSettingsSyncInfo P3DPipeConnectionSettings
        {
            get { return _p3DPipeConnectionSettings; }
            set { SetNewSyncInfo(ref _p3DPipeConnectionSettings, value); }
        }

        public SimpleSyncInfo P3DPnIDObjectMapping
        {
            get { return _p3DPnIdObjectMapping; }
            set { base.SetNewSyncInfo(ref _p3DPnIdObjectMapping, value); }
        }

        public SimpleSyncInfo P3DSpecUpdateSettings
        {
            get { return _p3DSpecUpdateSettings; }
            set { base.SetNewSyncInfo(ref _p3DSpecUpdateSettings, value); }
        }

        public P3DMiscellaneousSettingsSyncInfo P3DMiscellaneousSettings
        {
            get { return _p3DMiscellaneousSettings; }
            set { SetNewSyncInfo(ref _p3DMiscellaneousSettings, value); }
        }

        /// <summary>
        /// Backed by _p3DClasses and handled by the private P3DClassesSyncInfo overload.
        /// </summary>
        public P3DClassesSyncInfo P3dClasses
        {
            get { return _p3DClasses; }
            set { SetNewSyncInfo(ref _p3DClasses, value); }
        }

        public OptionsSyncInfo Reports
        {
            get { return _reports; }
            set { base.SetNewSyncInfo(ref _reports, value); }
        }

        public OptionsSyncInfo ExportImportSettings
        {
            get { return _importExportSettings; }
            set { base.SetNewSyncInfo(ref _importExportSettings, value); }
        }

        public OptionsSyncInfo P3DExportImportSettings
        {
            get { return _p3DimportExportSettings; }
            set { base.SetNewSyncInfo(ref _p3DimportExportSettings, value); }
        }

        public OptionsSyncInfo Views
        {
            get { return _views; }
            set { base.SetNewSyncInfo(ref _views, value); }
        }

        public OptionsSyncInfo P3DViews
        {
            get { return _p3dviews; }
            set { base.SetNewSyncInfo(ref _p3dviews, value); }
        }

        public OptionsSyncInfo SelectionLists
        {
            get { return _selectionLists; }
            set { base.SetNewSyncInfo(ref _selectionLists, value); }
        }

        public OptionsSyncInfo P3DSelectionLists
        {
            get { return _p3dselectionLists; }
            set { base.SetNewSyncInfo(ref _p3dselectionLists, value); }
        }

        public OptionsSyncInfo DrawingHistoryStatus
        {
            get { return _drawingHistoryStatus; }
            set { base.SetNewSyncInfo(ref _drawingHistoryStatus, value); }
        }

        public SimpleSyncInfo ValidationSettings
        {
            get { return _validationSettings; }
            set { base.SetNewSyncInfo(ref _validationSettings, value); }
        }

        public OptionsSyncInfo VirtualFolders
        {
            get { return _virtualFolders; }
            set { base.SetNewSyncInfo(ref _virtualFolders, value); }
        }

        /// <summary>
        /// Handled by the private GenPathsAndFileLocSyncInfo overload, unlike most neighbouring
        /// OptionsSyncInfo properties.
        /// </summary>
        public GenPathsAndFileLocSyncInfo GenPathsAndFileLocations
        {
            get { return _genPathsAndFileLocations; }
            set { SetNewSyncInfo(ref _genPathsAndFileLocations, value); }
        }

        public OptionsSyncInfo FileNameFormats
        {
            get { return _fileNameFormats; }
            set { base.SetNewSyncInfo(ref _fileNameFormats, value); }
        }

        public PidClassesSyncInfo PidClasses
        {
            get { return _pidClasses; }
            set { base.SetNewSyncInfo(ref _pidClasses, value); }
        }

        public OptionsSyncInfo PlantReporter
        {
            get { return _plantReporter; }
            set { base.SetNewSyncInfo(ref _plantReporter, value); }
        }

        public OptionsSyncInfo PlantReporterFile
        {
            get { return _plantReporterFile; }
            set { base.SetNewSyncInfo(ref _plantReporterFile, value); }
        }

        public OptionsSyncInfo Link
        {
            get { return _link; }
            set { base.SetNewSyncInfo(ref _link, value); }
        }

        /// <summary>
        /// LinkFile goes through the private LinkOptionsSyncInfo overload. Link, just above, is a
        /// plain OptionsSyncInfo handled by the base class.
        /// </summary>
        public LinkOptionsSyncInfo LinkFile
        {
            get { return _linkFile; }
            set { SetNewSyncInfo(ref _linkFile, value); }
        }

        public OptionsSyncInfo SpecDriven
        {
            get { return _specDriven; }
            set { base.SetNewSyncInfo(ref _specDriven, value); }
        }

        /// <summary>
        /// SpecDrivenFile uses the private SpecDrivenOptionsSyncInfo overload, while SpecDriven
        /// goes through the base class. Either one being selected makes the required version 3.
        /// </summary>
        public SpecDrivenOptionsSyncInfo SpecDrivenFile
        {
            get { return _specDrivenFile; }
            set { SetNewSyncInfo(ref _specDrivenFile, value); }
        }

        public PDMOptionsSyncInfo PDMFile
        {
            get { return _pdmFile; }
            set { SetNewSyncInfo(ref _pdmFile, value); }
        }

        public PlantExpressToolsOptionsSyncInfo PETFile
        {
            get { return _petFile; }
            set { SetNewSyncInfo(ref _petFile, value); }
        }

        public OrthoDWGSyncInfo OrthoDWGFile
        {
            get { return _orthoDWGFile; }
            set { SetNewSyncInfo(ref _orthoDWGFile, value); }
        }

        public ISOSyncInfo ISOFile
        {
            get { return _isoFile; }
            set { SetNewSyncInfo(ref _isoFile, value); }
        }
        /// <summary>
        /// Selecting this item makes GetRequiredMinimumVersion return 3.
        /// </summary>
        public PipeSpecsInPidSyncInfo PipeSpecsInPid
        {
            get { return _pipeSpecsInPid; }
            set { SetNewSyncInfo(ref _pipeSpecsInPid, value); }
        }

        #endregion

        /// <summary>
        /// The object initializer runs after the constructor, so the result already has Version 1
        /// and a fresh, subscribed item for every category. Only Name, Path and the two state flags
        /// are set on top. Name comes from the base class's GetDefaultFileName for the given path.
        /// Saved is false and IsNew is true.
        /// </summary>
        public static SyncConfiguration CreateNewSyncConfig(string path)
        {
            string file = GetDefaultFileName(path);
            return new SyncConfiguration()
            {
                Name = file,
                Path = path,
                Saved = false,
                IsNew = true
            };
        }

        /// <summary>
        /// Delegates to the base loader with this type and the value 3. The as cast yields null
        /// rather than throwing if the base returns an object that is not a SyncConfiguration.
        /// </summary>
        public static SyncConfiguration FromXmlFile(string filename)
        {
            return FromXmlFile(filename, typeof(SyncConfiguration), 3) as SyncConfiguration;
        }

        /// <summary>
        /// Returns true only when the file's text parses as XML and its root element is named
        /// exactly SyncConfiguration2027, the name in this class's XmlRoot attribute. Null or empty
        /// text, a null root, and any exception from reading or parsing all give false, so the
        /// result alone does not tell an unreadable file from a different root.
        /// </summary>
        public static bool IsSyncConfigForCurrentAutoCAD(string fileName)
        {
            try
            {
                var xml = ReadConfigFile(fileName);
                if (string.IsNullOrEmpty(xml))
                {
                    return false;
                }

                // The XML is loaded from the string through a StringReader. Disposing the reader
                // right after Load is enough, because XmlDocument keeps the parsed nodes and not
                // the reader.
                var doc = new XmlDocument();
                using (var reader = new StringReader(xml))
                {
                    doc.Load(reader);
                }

                // Name is the qualified name, so a root written with a namespace prefix would not
                // match, while a default namespace without a prefix still would.
                if (doc.DocumentElement != null)
                {
                    return doc.DocumentElement.Name == "SyncConfiguration2027";
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return false;
        }

        /// <summary>
        /// Scans left to right and returns true at the first item whose Synchronize is set. With no
        /// item selected it returns false, so a configuration must select at least one category to
        /// pass. Each property is read directly, so all of them must be non-null here; the
        /// constructor provides that unless a setter was later given null.
        /// </summary>
        public override bool ValidateData()
        {
            // count number of selected option categories
            return WorkHistoryPrompts.Synchronize ||
                    ProjectCategsProps.Synchronize ||
                    DrawingCategsProps.Synchronize ||
                    Reports.Synchronize ||
                    LineSettings.Synchronize ||
                   ExportImportSettings.Synchronize ||
                   Paths.Synchronize ||
                   Views.Synchronize ||
                    SelectionLists.Synchronize ||
                   DrawingHistoryStatus.Synchronize ||
                   ValidationSettings.Synchronize ||
                   VirtualFolders.Synchronize ||
                   GenPathsAndFileLocations.Synchronize ||
                   FileNameFormats.Synchronize ||
                   PidClasses.Synchronize ||
                   PlantReporter.Synchronize ||
                   PlantReporterFile.Synchronize ||
                   Link.Synchronize ||
                   LinkFile.Synchronize ||
                   SpecDriven.Synchronize ||
                   SpecDrivenFile.Synchronize ||
                   PDMFile.Synchronize ||
                   PETFile.Synchronize ||
                   P3DPaths.Synchronize ||
                   P3DExportImportSettings.Synchronize ||
                   P3DLayerAndColorSettings.Synchronize ||
                   P3DViews.Synchronize ||
                   P3DSelectionLists.Synchronize ||
                   P3DPipeConnectionSettings.Synchronize ||
                   P3DPnIDObjectMapping.Synchronize ||
                   P3DSpecUpdateSettings.Synchronize ||
                   P3DMiscellaneousSettings.Synchronize ||
                   P3dClasses.Synchronize ||
                   OrthoDWGFile.Synchronize ||
                   ISOFile.Synchronize || 
                   PipeSpecsInPid.Synchronize;

        }

        /// <summary>
        /// Returns the highest tier that has a selected item. Because &amp;&amp; binds tighter than
        /// ||, each pair reads as "field exists and is selected". Example: only Link selected gives
        /// 2; Link plus SpecDriven gives 3, because the version-3 branch is tested first; nothing
        /// from either list gives 1. Unlike ValidateData, a null field counts as not selected here.
        /// </summary>
        protected override int GetRequiredMinimumVersion()
        {
            if (_specDriven != null && _specDriven.Synchronize ||
                _specDrivenFile != null && _specDrivenFile.Synchronize ||
                _pipeSpecsInPid != null && _pipeSpecsInPid.Synchronize)
            {
                return 3;
            }
            else if (_plantReporter != null && _plantReporter.Synchronize ||
                     _plantReporterFile != null && _plantReporterFile.Synchronize ||
                     _link != null && _link.Synchronize ||
                     _linkFile != null && _linkFile.Synchronize)
            {
                return 2;
            }

            // Every other category, including all P3D ones, needs only version 1.
            return 1;
        }

        #region Helper Methods

        /// <summary>
        /// Each overload swaps the stored item and moves the OnSyncInfo_ValueChanged subscription
        /// with it. The old item is detached before the field is overwritten, because once assigned
        /// the method no longer holds that reference, and the old item would keep raising Changed
        /// into this configuration.
        /// </summary>
        private void SetNewSyncInfo(ref PipeSpecsInPidSyncInfo prevItem, PipeSpecsInPidSyncInfo newValue)
        {
            if (prevItem != null)
            {
                // Assigning the same instance again detaches it and then reattaches it, so the
                // handler is never added twice.
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            // The ref parameter writes straight into the caller's backing field, so the property
            // value changes at this step.
            prevItem = newValue;

            // A null new value is accepted and leaves the field null with nothing subscribed.
            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Same detach, assign, attach sequence for LinkOptionsSyncInfo, used only by the LinkFile
        /// setter.
        /// </summary>
        private void SetNewSyncInfo(ref LinkOptionsSyncInfo prevItem, LinkOptionsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the SpecDrivenFile setter; same ordering rule of detaching the old item before
        /// overwriting the field.
        /// </summary>
        private void SetNewSyncInfo(ref SpecDrivenOptionsSyncInfo prevItem, SpecDrivenOptionsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the PDMFile setter.
        /// </summary>
        private void SetNewSyncInfo(ref PDMOptionsSyncInfo prevItem, PDMOptionsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the PETFile setter.
        /// </summary>
        private void SetNewSyncInfo(ref PlantExpressToolsOptionsSyncInfo prevItem, PlantExpressToolsOptionsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the Paths setter; a null on either side is skipped by the null checks.
        /// </summary>
        private void SetNewSyncInfo(ref PathsSyncInfo prevItem, PathsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the P3DPaths setter, which stores into _p3Dpaths.
        /// </summary>
        private void SetNewSyncInfo(ref P3DPathsSyncInfo prevItem, P3DPathsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the P3DLayerAndColorSettings setter.
        /// </summary>
        private void SetNewSyncInfo(ref P3dLayerandColorSettingsSyncInfo prevItem, P3dLayerandColorSettingsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the P3DPipeConnectionSettings setter.
        /// </summary>
        private void SetNewSyncInfo(ref P3dPipingConnectionSettingsSyncInfo prevItem, P3dPipingConnectionSettingsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the P3DMiscellaneousSettings setter.
        /// </summary>
        private void SetNewSyncInfo(ref P3DMiscellaneousSettingsSyncInfo prevItem, P3DMiscellaneousSettingsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the P3dClasses setter, which stores into _p3DClasses.
        /// </summary>
        private void SetNewSyncInfo(ref P3DClassesSyncInfo prevItem, P3DClassesSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the GenPathsAndFileLocations setter.
        /// </summary>
        private void SetNewSyncInfo(ref GenPathsAndFileLocSyncInfo prevItem, GenPathsAndFileLocSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the OrthoDWGFile setter.
        /// </summary>
        private void SetNewSyncInfo(ref OrthoDWGSyncInfo prevItem, OrthoDWGSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        /// <summary>
        /// Used by the ISOFile setter. Like every overload here, it leaves exactly one subscription
        /// on the stored item, or none when the item is null.
        /// </summary>
        private void SetNewSyncInfo(ref ISOSyncInfo prevItem, ISOSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }

            prevItem = newValue;

            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }

        #endregion
    }
}
