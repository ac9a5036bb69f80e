/*
 * Singleton that starts the plugin inside AutoCAD Plant, wires project and settings events, and
 * hosts a palette set with three tabs, each backed by a controller. Initialize sets dialog titles
 * and icons, logging, skins, the ribbon (through BaseInit) and language. It then starts several
 * exporters and collectors, each in its own try block so that one failure is only logged.
 * ShowPaletteSet builds the palette set and its controllers on first use, loading settings first
 * if needed. Palette show and hide events initialise ProjectManager or clean up, and tab
 * activation selects the active controller by tab title.
 */
namespace FenroNor.PlantDataManagerPlugin
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    using log4net;

    using DevExpress.UserSkins;
    using DevExpress.Skins;
    using DevExpress.XtraSplashScreen;

    using Autodesk.AutoCAD.Windows;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.Windows;

    using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

    using FenroNor.AcPlant.Project;
    using FenroNor.PlantProjectConfig;
    using FenroNor.PlantProjectConfig.Configs.PDMSettings;
    using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolsCommon.Cloud;
    using FenroNor.PlantToolsCommon.HelpViewer;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsAllModule;
    using FenroNor.AcPlant.AcadRibbon;
    using FenroNor.DataCacheLibrary;
    using FenroNor.DevExpressUtils;

    internal sealed class Manager
    {
        private static Manager _instance;
        private PDMSettingsAPI _settings;
        private PaletteSet _paletteSet;
        /// <summary>
        /// Chosen by matching the activated tab's title in GetControllerFromName. It is null until
        /// a tab is activated, or if the title matches no tab.
        /// </summary>
        private IController _activePaletteController;

        /// <summary>
        /// These three controllers are created together in ShowPaletteSet and stay null before the
        /// first show, which is why CleanUp uses null-conditional calls.
        /// </summary>
        private IController _diController;
        private IController _gnpoController;
        private IController _generalController;

        /// <summary>
        /// Fixed identifier handed to the PaletteSet constructor, so the palette set gets the same
        /// id every time it is created.
        /// </summary>
        private const string PaletteSetGuid = "{2A9C7745-FE5E-46AF-9D85-7E32C19BE1D9}";

        private AssemblyName _assemblyDef;

        /// <summary>
        /// Holds the palette set's visibility captured just before a workspace switch, so it can be
        /// restored after the switch.
        /// </summary>
        private bool _monitorWorkspaceIsPaletteSetVisible;

        /// <summary>
        /// Full path including the machine hive. It is only passed to
        /// RegistrySettings.CheckApplicationFirstStart.
        /// </summary>
        private const string RegKey = "HKEY_LOCAL_MACHINE\\Software\\FenroNor\\PlantTools\\PlantDataManager";
        internal const string UserSettingsRegKey = "Software\\FenroNor\\PlantTools\\PelberaPlantDataManager";

        private static ILog Log => LogHelper.Log();

        internal ImportProgressSession ImportProgress { get; set; }

        internal event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        /// <summary>
        /// Stored in AllModuleSettings rather than in this class, so other modules read and write
        /// the same flag.
        /// </summary>
        internal bool IsPlantDataManagerAPILoaded
        {
            get => AllModuleSettings.IsPlantDataManagerAPILoaded;
            set => AllModuleSettings.IsPlantDataManagerAPILoaded = value;
        }

        internal bool Is2009 => false;

        internal static bool Is3D
        {
            get
            {
                return true;
            }
        }

        internal static Manager Instance
        {
            get
            {
                // Created on the first access, with no locking.
                return _instance ?? (_instance = new Manager());
            }
        }

        internal AssemblyName AssemblyDef
        {
            get
            {
                // The assembly name is looked up once and cached for AssemblyName and
                // AssemblyVersion.
                if (_assemblyDef == null)
                {
                    _assemblyDef = Assembly.GetExecutingAssembly().GetName();
                }
                return _assemblyDef;
            }
        }

        internal string AssemblyKey => PlantToolsResources.ApplicationPDM_Name;

        internal string AssemblyName => AssemblyDef.Name;

        internal Version AssemblyVersion => AssemblyDef.Version;

        /// <summary>
        /// Fetched from SettingsManager on every access, unlike the _settings field, which is
        /// captured in LoadSettings.
        /// </summary>
        internal PDMSettingsAPI Settings => SettingsManager.Instance.PDMSettingsAPI;

        /// <summary>
        /// These localized titles are both the tab captions and the keys that GetControllerFromName
        /// matches against.
        /// </summary>
        public string DataImport { get; } = PlantToolsResources.PDMImport_DataImport;
        public string GNPO { get; } = PlantToolsResources.PDMImport_GNPO;
        public string General { get; } = PlantToolsResources.PDMImport_General;

        internal bool IsUserOpeningDrawing { get; set; } = true;

        /// <summary>
        /// Before the palette set exists, both fields are null, so this reports true.
        /// </summary>
        internal bool IsDIActive => _activePaletteController == _diController;

        public static AutoCADVersion CurrentAutoCadVersion => AutoCADVersionHelper.GetVersionFromMajor(Application.Version);

        //-------------------------------------------------------------
        internal void Initialize()
        {
            // Failures in the steps that are not individually guarded are logged and rethrown to
            // the caller.
            try
            {
                GenericDialog.OverallTitle = PlantToolsResources.ApplicationPDM_Name;
                ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPDM_Name;
                GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPDM;
                ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPDM;
                GenericDialog.HelpViewerBase = new HelpViewerBase();
                LogHelper.SetLocalizedModuleNameImage(this.AssemblyName, PlantToolsResources.ApplicationPDM_Name, PlantToolsResources.ApplicationIconPDM);
                PathVariablesUtilities.Initialize(CurrentAutoCadVersion, AcPlant.LanguageManager.Instance.AutoCADCurrentLanguage);

                Log.Info("Name: <" + AssemblyName + ">");
                Log.Info($"Version: <{AssemblyVersion}>");

                // Register a skin assembly.
                try
                {
                    DevExpress.UserSkins.BonusSkins.Register();
                    var assemblyDarkSkin2020 = typeof(DarkSkin2020).Assembly;
                    bool result = SkinManager.Default.RegisterAssembly(assemblyDarkSkin2020);
                    // The splash screen skin is chosen by its name string, which has to match the
                    // skin registered just above.
                    SplashScreenManager.SkinName = "DarkSkin2020";
                    Log.Debug($"Skin ({nameof(DarkSkin2020)}) registered: {result}");
                }
                catch (Exception e)
                {
                    Log.Error("Skin", e);
                }

                BaseInit();

                LanguageChangeLog.AddEventHandler();
                ((PlantToolsCommon.LanguageManager)AcPlant.LanguageManager.Instance).UpdateLanguage(false);

                // Each of the following startup steps has its own try block, so a failure is
                // logged and the next step still runs.
                try
                {
                    SettingsManager.Instance.AttachAllModuleEvents(true);
                }
                catch (Exception e)
                {
                    Log.Error("[Initialize] - caught away ex while init AllModuleEvents", e);
                }

                try
                {
                    NpoCacheFilesCollector.Initialize();
                }
                catch (Exception e)
                {
                    Log.Error("[Initialize] - caught away ex while init NpoCacheFilesCollector", e);
                }

                try
                {
                    TagFormatExporter.Initialize();
                }
                catch (Exception e)
                {
                    Log.Error("[Initialize] - caught away ex while init TagFormatExporter", e);
                }

                try
                {
                    StyleDefinitionExporter.Initialize();
                }
                catch (Exception e)
                {
                    Log.Error("[Initialize] - caught away ex while init StyleDefinitionExporter", e);
                }

                try
                {
                    SymbolImageExporter.Initialize();
                }
                catch (Exception e)
                {
                    Log.Error("[Initialize] - caught away ex while init SymbolImageExporter", e);
                }

                try
                {
                    DataCacheFilesCollector.Initialize();
                }
                catch (Exception e)
                {
                    Log.Error("[Initialize] - caught away ex while init DataCacheFilesCollector", e);
                }

                // Publishes this module's DLL path through shared static storage for other
                // modules.
                AllModuleStaticVariableStorage.GeneralDllPath = PlantDataManagerExtApp.GeneralDllPath;
                // The installed-module check runs only when automatic update checking is enabled
                // in the shared settings.
                if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
                {
                    ModuleVersion.CheckInstalledModules(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        internal void BaseInit()
        {
            try
            {
                PlantToolsCommon.Utils.InitDefaultWaitFormLocation();
                // Adds the AutoCAD-version-specific library subfolder of the general DLL path to
                // the module search directories.
                PlantDataManagerExtApp.ModuleDirectories.Add(AutoCADVersionHelper.GetGlobalLibAutoCADVersionSubPath(PlantDataManagerExtApp.GeneralDllPath));
                SettingsManager.Instance.CollaborationUtils = new PlantProjectCollaboration.CollaborationUtils();
                SettingsManager.Instance.MiscUtils = new PlantProjectCollaboration.MiscUtils();

                // SetupRibbon is passed as a callback together with the PDM menu name and ribbon
                // tab id.
                RibbonHelper.OnRibbonFound(SetupRibbon, PDMRibbon.MenuName, PDMRibbon.RibbonTabUid);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void SetupRibbon(RibbonControl ribbon)
        {
            PDMRibbon.PDMRibbonInit(ribbon);
            PDMRibbon.PDMRibbonEnable(true);
        }

        internal void LoadSettings()
        {
            // Removing before adding keeps a single subscription even when LoadSettings runs more
            // than once.
            Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProjectOpenedEvent -= OnPlantApplication_CurrentProjectOpenedEvent;
            Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProjectOpenedEvent += OnPlantApplication_CurrentProjectOpenedEvent;

            // Called directly so that a project already open when settings load gets the same
            // handling as one opened later.
            OnPlantApplication_CurrentProjectOpenedEvent();

            Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
            Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProjectToBeClosedEvent += OnPlantApplication_CurrentProjectToBeClosedEvent;

            RegistrySettings.CheckApplicationFirstStart(RegKey);

            // ShowPaletteSet tests this field for null to decide whether LoadSettings still has to
            // run.
            _settings = SettingsManager.Instance.PDMSettingsAPI;
            SettingsManager.Instance.PDMSettingsAPI.SettingsChanged -= OnSettings_SettingsChanged;
            SettingsManager.Instance.PDMSettingsAPI.SettingsChanged += OnSettings_SettingsChanged;
            _settings.SettingsChanged += OnSettings_SettingsChanged;

            ((PlantToolsCommon.LanguageManager)AcPlant.LanguageManager.Instance).UpdateLanguage(false);
        }

        /// <summary>
        /// Turns each status into a colour from the ARGB integers in the colour settings. PcfUpdate
        /// and TagUpdate share the Status007 colour. Any status without a case returns Color.Empty.
        /// </summary>
        internal System.Drawing.Color GetStatusColor(ChangeStatus status)
        {
            switch (status)
            {
                case ChangeStatus.Added:   // Inserted
                    return System.Drawing.Color.FromArgb(Settings.ColorSettings.Status001Color);
                case ChangeStatus.Deleted:   // Deleted
                    return System.Drawing.Color.FromArgb(Settings.ColorSettings.Status002Color);
                case ChangeStatus.Modified:   // Data updated
                    return System.Drawing.Color.FromArgb(Settings.ColorSettings.Status003Color);
                case ChangeStatus.BlockSwap:
                    return System.Drawing.Color.FromArgb(Settings.ColorSettings.Status004Color);
                case ChangeStatus.PcfUpdate:
                case ChangeStatus.TagUpdate:
                    return System.Drawing.Color.FromArgb(Settings.ColorSettings.Status007Color);
                case ChangeStatus.RenumberUpdate:
                    return System.Drawing.Color.FromArgb(Settings.ColorSettings.Status008Color);
                default:
                    return System.Drawing.Color.Empty;
            }
        }

        internal void ShowPaletteSet()
        {
            // create new one, if not visible
            bool firstCreated = false;
            // Only the first call builds the palette set and its controllers; later calls reuse
            // them.
            if (_paletteSet == null)
            {
                firstCreated = true;
                if (_settings == null)
                {
                    this.LoadSettings();
                }

                // 2A9C7745-FE5E-46AF-9D85-7E32C19BE1D9
                _paletteSet = new PaletteSet("PlantDataManager", new Guid(PaletteSetGuid));
                _paletteSet.SetIcon(PlantToolsResources.ApplicationIconPDM);
                _paletteSet.StateChanged += OnPaletteSet_StateChanged;
                _paletteSet.TitleBarLocation = PaletteSetTitleBarLocation.Left;

                _paletteSet.PaletteActivated += OnPaletteSet_PaletteActivated;

                _paletteSet.PaletteSetDestroy += OnPaletteSet_PaletteSetDestroy;

                // The data-import controller must exist first, because the GNPO controller
                // receives it in its constructor.
                _diController = new FenroNor.PlantDataManagerPlugin.DataImport.DIController();
                // Added first, so the Activate(0) call below selects the data-import tab.
                _paletteSet.Add(DataImport, _diController.ViewControl);
                _diController.ViewControl.Dock = DockStyle.Fill;

                _gnpoController = new FenroNor.PlantDataManagerPlugin.GNPO.GNPOController(_diController);
                _paletteSet.Add(GNPO, _gnpoController.ViewControl);
                _gnpoController.ViewControl.Dock = DockStyle.Fill;

                _generalController = new FenroNor.PlantDataManagerPlugin.General.GeneralController();
                _paletteSet.Add(General, _generalController.ViewControl);
                _generalController.ViewControl.Dock = DockStyle.Fill;
            }

            // Colours are refreshed on every show, so colour setting changes take effect the next
            // time the palette is shown.
            _diController.UpdateColors();
            _gnpoController.UpdateColors();
            _generalController.UpdateColors();

            // make palette visible
            _paletteSet.Visible = true;
            _paletteSet.Activate(0);

            _paletteSet.KeepFocus = true;
            _paletteSet.Focus();

            // The workspace handlers are subscribed only on the call that created the palette set;
            // the remove-then-add pattern prevents duplicate subscriptions.
            if (firstCreated)
            {
                _diController.UpdateControlsSizes();
                _gnpoController?.UpdateControlsSizes();
                AcPlant.AcadRibbon.AcadRibbon.WorkspaceAboutToChange -= MonitorWorkspaceAboutToChange;
                AcPlant.AcadRibbon.AcadRibbon.WorkspaceAboutToChange += MonitorWorkspaceAboutToChange;
                AcPlant.AcadRibbon.AcadRibbon.WorkspaceChanged -= MonitorWorkspaceChanged;
                AcPlant.AcadRibbon.AcadRibbon.WorkspaceChanged += MonitorWorkspaceChanged;
            }
        }

        private void MonitorWorkspaceAboutToChange(object sender, EventArgs e)
        {
            // If the palette set was never created, false is recorded.
            _monitorWorkspaceIsPaletteSetVisible = this._paletteSet?.Visible ?? false;
        }

        private void MonitorWorkspaceChanged(object sender, EventArgs e)
        {
            // The visibility recorded before the workspace switch is applied again afterwards.
            if (_paletteSet != null)
            {
                _paletteSet.Visible = _monitorWorkspaceIsPaletteSetVisible;
            }
        }

        /// <summary>
        /// First tries the help viewer with the configured source. If that throws, it starts the
        /// same string as a process. If that also fails, the exception is discarded and no help is
        /// shown.
        /// </summary>
        internal void ShowHelp()
        {
            string helpFileUriString = PlantToolsResources.PDMImportData_HelpSource;

            try
            {
                HelpViewer.ShowHelp(helpFileUriString);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(helpFileUriString);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Marks the remembered controller active. The previous controller is deactivated in
        /// OnPaletteSet_PaletteActivated.
        /// </summary>
        private void UpdateActivePalette()
        {
            if (_activePaletteController != null)
            {
                _activePaletteController.IsActive = true;
            }
        }

        /// <summary>
        /// Counterpart of the Show branch in OnPaletteSet_StateChanged. Controllers are cleaned up,
        /// then ProjectManager is uninitialized, and any exception is logged rather than thrown.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                _diController?.CleanUp();
                _gnpoController?.CleanUp();
                _generalController?.CleanUp();

                ProjectManager.Uninitialize();
            }
            catch (Exception ex)
            {
                Log.Error("[CleanUp] - ex", ex);
            }
        }

        /// <summary>
        /// Compares against the localized tab titles and returns null for any other name.
        /// </summary>
        internal IController GetControllerFromName(string name)
        {
            if (name == DataImport)
            {
                return _diController;
            }
            if (name == GNPO)
            {
                return _gnpoController;
            }
            if (name == General)
            {
                return _generalController;
            }
            return null;
        }

        private void OnPlantApplication_CurrentProjectToBeClosedEvent()
        {
            SettingsManager.Instance.CurrentProjectClosing();
        }

        /// <summary>
        /// Showing the palette set initialises ProjectManager and reactivates the remembered
        /// controller. Hiding it releases controller and ProjectManager state through CleanUp.
        /// </summary>
        private void OnPaletteSet_StateChanged(object sender, PaletteSetStateEventArgs e)
        {
            if (e.NewState == StateEventIndex.Show)
            {
                // Window-Visible
                ProjectManager.Initialize();

                UpdateActivePalette();
            }
            else if (e.NewState == StateEventIndex.Hide)
            {
                // Window-Hide
                this.CleanUp();
            }
        }

        private static void OnPlantApplication_CurrentProjectOpenedEvent()
        {
            // Runs on every project open, so the handler is removed before it is added again to
            // keep a single subscription.
            Application.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
            Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;
        }

        private static void OnDocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
        }

        private void OnPaletteSet_PaletteSetDestroy(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The tab being left is marked inactive first. The new controller is marked active right
        /// away only if the palette set is visible; otherwise the Show branch of
        /// OnPaletteSet_StateChanged activates it later.
        /// </summary>
        private void OnPaletteSet_PaletteActivated(object sender, PaletteActivatedEventArgs e)
        {
            if (e.Deactivated != null)
            {
                var oldController = this.GetControllerFromName(e.Deactivated.Name);
                if (oldController != null)
                {
                    oldController.IsActive = false;
                }
            }

            if (e.Activated == null)
            {
                return;
            }

            _activePaletteController = this.GetControllerFromName(e.Activated.Name);
            if (_paletteSet.Visible)
            {
                UpdateActivePalette();
            }
        }

        private void OnSettings_SettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            // Re-raises the settings event with this Manager as the sender, so listeners can
            // subscribe here instead of on the settings object.
            SettingsChanged?.Invoke(this, e);
        }
    }
}
