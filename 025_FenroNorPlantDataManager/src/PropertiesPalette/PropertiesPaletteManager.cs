using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpAuthoring;
using FenroNor.PluginUtils.PropertiesPalette;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;
using log4net;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// Interface to the properties palette.
    /// </summary>
    internal class PropertiesPaletteManager : IPropertiesPaletteManager
    {
        ///<summary>registry entry name component for properties palette configuration</summary>
        private const string PropertiesPaletteRegKey = "PropertiesPalette";
        ///<summary>registry entry name component for the last used tab in the properties palette</summary>
        private const string LastUsedTabRegName = "LastUsedTab";
        ///<summary>registry entry name component for the tabbing orientation</summary>
        private const string TabsOrientationRegName = "TabsOrientation";

        /// <summary>The palette</summary>
        private PropertiesPaletteControl _propertiesControl;

        /// <summary>
        /// Cached handler for the current project. Null means the next
        /// GetCurrentPaletteConfigurationHandler call rebuilds and revalidates it. Saving, Refresh
        /// and project closing all reset it.
        /// </summary>
        private PaletteConfigurationHandler _currentPaletteConfigHandler;

        /// <summary>last used tab</summary>
        private string _lastUsedTabName;

        /// <summary>Stores palette tabs orientation: horizontal or vertical</summary>
        private TabsOrientation _tabsOrientation;

        /// <summary>Tag identifying the help button in the dock panel header</summary>
        private const string HelpButtonTag = "PropertiesPalette.Help";

        /// <summary>Logging helper</summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Initializes a new instance of the PropertiesPaletteManager class.
        /// </summary>
        public PropertiesPaletteManager()
        {
            // always unsubscribed before subscribe
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // The event is static, so this subscription keeps the manager reachable. Removing the
            // handler first keeps at most one registration per instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Null when nothing is stored.
            _lastUsedTabName = RegistrySettings.LoadSetting(Resources.ApplicationPDM_Name, PropertiesPaletteRegKey, LastUsedTabRegName);

            string regTabsPageOrientation = RegistrySettings.LoadSetting(Resources.ApplicationPDM_Name, PropertiesPaletteRegKey, TabsOrientationRegName);
            if ( !string.IsNullOrEmpty(regTabsPageOrientation) )
            {
                // If parsing fails, TryParse sets the field to the enum default, so a bad stored
                // value falls back to it without notice. Parsing relies on the enum name written
                // when the project closes.
                Enum.TryParse<TabsOrientation>(regTabsPageOrientation, out _tabsOrientation);
            }
        }

        /// <summary>
        /// Gets the name of the last used tab.
        /// </summary>
        public string LastUsedTabName
        {
            get { return _lastUsedTabName; }
            set { _lastUsedTabName = value; }
        }

        /// <summary>
        /// Gets or sets type of tabs orientation in the palette control.
        /// </summary>
        public TabsOrientation TabPagesOrientation
        {
            get { return _tabsOrientation; }
            set { _tabsOrientation = value; }
        }

        /// <summary>
        /// Saves the current project palette configuration.
        /// </summary>
        /// <param name="handler">Configuration handler.</param>
        public void SaveCurrentProjectPaletteConfiguration(PaletteConfigurationBaseHandler handler)
        {
            // Save first, then drop the cache, so the next lookup reloads the saved configuration.
            // If saving throws, the cached handler stays in place.
            SaveCurrentProjectPaletteConfigurationInternal(handler);
            _currentPaletteConfigHandler = null;
        }

        /// <summary>
        /// Creates the Palette configuration handler.
        /// </summary>
        /// <returns>Initialized configuration handler.</returns>
        public PaletteConfigurationBaseHandler CreatePaletteConfigurationHandlerForSettings()
        {
            PaletteConfigurationHandler handler = null;

            handler = new PaletteConfigurationHandler();
            try
            {
                // This goes through the public save, so the cached handler is also dropped and
                // reloaded on next use.
                if ( handler.ValidateConfiguration() )
                {
                    // initial validation so save the config
                    SaveCurrentProjectPaletteConfiguration(handler);
                }
            }
            catch ( Exception )
            {
            }

            // Validation and save failures are swallowed above. The handler is returned either
            // way.
            return handler;
        }

        /// <summary>
        /// Creates the connector class.
        /// </summary>
        /// <returns>Class definition.</returns>
        public IClassDefinition CreateP3DConnectorClass()
        {
            IDatabase_ Pnpdb;
            PlantDatabase Pdb;
            IClassDefinition classDef;


            Pnpdb = Manager.Instance.CurrentProject.PipingDatabase;
            if ( Pnpdb == null )
                return null;

            // The cast throws InvalidCastException unless the piping database is a PlantDatabase,
            // the type that provides CreateP3DConnectorClassDefinition.
            Pdb = (PlantDatabase) Pnpdb;
            classDef = Pdb.CreateP3DConnectorClassDefinition();
            return classDef;
        }

        /// <summary>
        /// Returns all available properties for a given class with the selected categories.
        /// </summary>
        /// <param name="categories">Palette configuration categories.</param>
        /// <param name="className">Class name, to which the configuration applies.</param>
        /// <returns>The class configuration.</returns>
        public ClassConfiguration GetAvailableClassSettings(PaletteConfigurationCategory categories, string className)
        {
            // Returns null when no project is open, the category is neither PidCategory nor
            // PnpCategory, or no class definition is found.
            if ( Manager.Instance.CurrentProject != null )
            {
                if ( categories == PaletteConfigurationCategory.PnId )
                {
                    var ppm = Manager.Instance.CurrentProject.PidProjectPartManager;
                    var classDef = ppm.Database.GetClassDefinition(className);
                    if ( classDef != null )
                        return PaletteConfigurationBaseHandler.CreateAvailableSettings(ppm.ProjectPart, categories, classDef);
                }
                else if ( categories == PaletteConfigurationCategory.PnId )
                {
                    var ppm = Manager.Instance.CurrentProject.PipingProjectPartManager;
                    if ( ppm != null )
                    {
                        IClassDefinition classDef = null;
                        // "P3dConnector" is not looked up in the database. Its definition is built
                        // on demand, and it is null when there is no piping database.
                        if (className == "P3dConnector")
                        {
                            classDef = CreateP3DConnectorClass();
                        }
                        else
                        {
                            classDef = ppm.Database.GetClassDefinition(className);
                        }
                        if (classDef != null)
                            return PaletteConfigurationBaseHandler.CreateAvailableSettings(ppm.ProjectPart, categories, classDef);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Refreshes the configuration which involves reloading of the configuration file.
        /// </summary>
        public void Refresh()
        {
            // This only drops the cache. Reloading happens lazily on the next
            // GetCurrentPaletteConfigurationHandler call.
            _currentPaletteConfigHandler = null;
        }

        /// <summary>
        /// Closes the active editor of the palette, if any.
        /// </summary>
        public void CloseEditor()
        {
            _propertiesControl?.CloseEditor();
        }

        /// <summary>
        /// Shows the palette content.
        /// </summary>
        /// <param name="dockPanel">Dock panel hosting the palette.</param>
        /// <param name="editable">Whether the objects can be edited.</param>
        /// <param name="objects">List of project objects.</param>
        public void ShowPalette(DockPanel dockPanel, System.Collections.Generic.List<PlantObjectId> objects, bool editable)
        {
            // The control and its ClosingPanel hook are created together. Closing the panel
            // disposes and nulls the control, so the next call builds a new one.
            if ( _propertiesControl == null )
            {
                _propertiesControl = new PropertiesPaletteControl();
                dockPanel.ClosingPanel += OnDockPanel_ClosingPanel;
            }

            if ( !dockPanel.ControlContainer.Contains(_propertiesControl) )
            {
                dockPanel.ControlContainer.Controls.Add(_propertiesControl);
                _propertiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            }

            // Called on every show. The tag check makes repeated calls add nothing.
            EnsureHelpButton(dockPanel);

            _propertiesControl.ShowObjects(objects, editable);
            // An already visible panel only takes focus. Otherwise Show brings it up.
            if ( dockPanel.Visibility == DockVisibility.Visible )
                dockPanel.Focus();
            else
                dockPanel.Show();
        }

        /// <summary>
        /// Adds a "?" help button to the dock panel's title bar if not already present.
        /// </summary>
        public void EnsureHelpButton(DockPanel dockPanel)
        {
            if (dockPanel == null)
                return;

            // Header buttons of other types or tags are skipped. A matching tag means the button
            // and its click handler are already in place.
            foreach (object baseButton in dockPanel.CustomHeaderButtons)
            {
                CustomHeaderButton header = baseButton as CustomHeaderButton;
                if (header?.Tag as string == HelpButtonTag)
                    return;
            }

            CustomHeaderButton helpButton = new CustomHeaderButton
            {
                ImageOptions = { Image = Resources.SysIcon_Question_16x16 },
                UseImage = true,
                UseCaption = false,
                Tag = HelpButtonTag
            };
            dockPanel.CustomHeaderButtons.Add(helpButton);

            // Always unsubscribe before subscribing to avoid duplicate handler registration.
            dockPanel.CustomButtonClick -= OnDockPanel_CustomButtonClick;
            dockPanel.CustomButtonClick += OnDockPanel_CustomButtonClick;
        }

        private void OnDockPanel_CustomButtonClick(object sender, ButtonEventArgs e)
        {
            CustomHeaderButton? button = e.Button as CustomHeaderButton;
            // Clicks on other custom header buttons are ignored.
            if (button?.Tag as string != HelpButtonTag)
                return;

            OpenHelpUrl();
        }

        /// <summary>
        /// Determines the help Url based on the type attribute of the palette control, and then opens it.
        /// </summary>
        internal static void OpenHelpUrl()
        {
            // ?? only replaces null. An empty page URL from CalcPageUrl skips the resource
            // fallback and ends at the return below.
            string url = HelpContextJump.CalcPageUrl(typeof(PaletteControl))
                ?? Resources.PropertiesPalette_HelpSource;
            if (string.IsNullOrEmpty(url))
                return;

            try
            {
                // With no help viewer set, ?. skips the call without an exception, so the browser
                // fallback is not tried either.
                GenericDialog.HelpViewerBase?.ShowHelp(url);
            }
            catch (Exception ex)
            {
                // Help viewer resolution failed (e.g., type not registered with the viewer).
                // Fall back to the system browser so the user still gets help.
                Log.Warn("PropertiesPaletteManager.OpenHelpUrl internal viewer failed for <" + url + ">: " + ex.Message);
                try
                {
                    // On .NET, UseShellExecute must be true for a URL to open in its default
                    // handler.
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception fallbackEx)
                {
                    Log.Warn("PropertiesPaletteManager.OpenHelpUrl browser fallback failed for <" + url + ">: " + fallbackEx.Message);
                }
            }
        }

        /// <summary>
        /// Gets the current palette configuration handler.
        /// </summary>
        /// <returns>Palette configuration handler.</returns>
        public PaletteConfigurationHandler GetCurrentPaletteConfigurationHandler()
        {
            if ( _currentPaletteConfigHandler == null )
            {
                _currentPaletteConfigHandler = new PaletteConfigurationHandler();

                try
                {
                    // This uses the internal save, not the public one, which would null the field
                    // just assigned.
                    if ( _currentPaletteConfigHandler.ValidateConfiguration() )
                    {
                        // initial validation so save the config
                        SaveCurrentProjectPaletteConfigurationInternal(_currentPaletteConfigHandler);
                    }
                }
                catch ( Exception )
                {
                }
            }

            // Failures during validation or save are swallowed, but the handler is still cached.
            // The check is not repeated until the cache is reset.
            return _currentPaletteConfigHandler;
        }

        /// <summary>
        /// Updates the palette content.
        /// </summary>
        /// <param name="dockPanel">Dock panel hosting the palette.</param>
        /// <param name="list">List of project objects.</param>
        /// <param name="editable">Whether the objects can be edited.</param>
        public void UpdatePalette(DockPanel dockPanel, List<PlantObjectId> list, bool editable)
        {
            // Nothing is updated while the panel or its container is hidden. The content stays as
            // it was until ShowPalette or a later visible update.
            if (dockPanel.ControlContainer.Visible && dockPanel.Visibility != DockVisibility.Hidden )
            {
                if (_propertiesControl == null)
                {
                    // With no control yet and nothing to show, no control is created.
                    if (list == null || list.Count == 0)
                    {
                        return;
                    }

                    _propertiesControl = new PropertiesPaletteControl();
                    dockPanel.ClosingPanel += OnDockPanel_ClosingPanel;
                }

                if (!dockPanel.ControlContainer.Contains(_propertiesControl))
                {
                    dockPanel.ControlContainer.Controls.Add(_propertiesControl);
                    _propertiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
                }

                _propertiesControl.ShowObjects(list, editable);
            }
        }

        private static void SaveCurrentProjectPaletteConfigurationInternal(PaletteConfigurationBaseHandler handler)
        {
            // A null handler, or a handler without a configuration, does nothing.
            if ( handler == null )
                return;

            if ( handler.PaletteConfig != null )
            {
                try
                {
                    handler.PaletteConfig.Save(false);
                }
                catch ( Exception ex )
                {
                    // Any save error surfaces as a PTException with a resource message, keeping
                    // the original as the inner exception.
                    throw new PTException(Resources.FailedToSavePropertiesSetup, ex);
                }
            }
        }

        /// <summary>
        /// Ensure the properties palette control is disposed when its dock panel is closed.
        /// </summary>
        private void OnDockPanel_ClosingPanel(object sender, DevExpress.XtraBars.Docking.DockPanelCancelEventArgs e)
        {
            // This only disposes the control. e.Cancel is left alone, so the panel still closes.
            // The field is nulled so ShowPalette and UpdatePalette create a new control.
            if (_propertiesControl != null)
            {
                _propertiesControl.Dispose();
                _propertiesControl = null;
            }
        }

        /// <summary>
        /// Save visual state on close, ensure we don't hold onto a project configuration object
        /// </summary>
        private void OnAppManager_CurrentProjectClosing(object sender, EventArgs e)
        {
            // Dropping the handler keeps the closed project's configuration from being reused. Tab
            // name and orientation are stored as strings and read back by the constructor.
            // Orientation is stored as the enum name so Enum.TryParse can restore it.
            _currentPaletteConfigHandler = null;
            RegistrySettings.SaveSetting(Resources.ApplicationPDM_Name, PropertiesPaletteRegKey, LastUsedTabRegName, _lastUsedTabName);
            RegistrySettings.SaveSetting(Resources.ApplicationPDM_Name, PropertiesPaletteRegKey, TabsOrientationRegName, _tabsOrientation.ToString());
        }

        private void OnCurrentLanguageChanged(object sender, System.EventArgs e)
        {
            // With no control yet, there is nothing to relocalize.
            if ( _propertiesControl != null )
            {
                _propertiesControl.Localize();
            }
        }
    }

    /// <summary>
    /// Converts from a new IObjectId to an old PlantObjectId if ever needed  (there is some logical
    /// overlap of ids in the system).
    /// </summary>
    public class PropertiesPaletteObjectId : IObjectId
    {
        /// <summary>
        /// The wrapped id is the whole identity: Equals, GetHashCode and ToString use nothing else.
        /// </summary>
        readonly PlantObjectId _objId;

        /// <summary>
        /// Convert a PlantObjectId to a PropertiesPaletteObjectId because it implements IObjectId
        /// </summary>
        public PropertiesPaletteObjectId(PlantObjectId objId)
        {
            _objId = objId;
        }

        /// <summary>
        /// Id of the referenced object - and thus the unique id
        /// </summary>
        public PlantObjectId Id
        {
            get { return _objId; }
        }

        /// <summary>
        /// Logical equality
        /// </summary>
        public override bool Equals(Object obj)
        {
            // With an object operand, == here is reference equality.
            if ( this == obj )
                return true;

            var otherObj = obj as PropertiesPaletteObjectId;
            if ( otherObj == null )
                return false;

            // Equality uses PlantObjectId's == while GetHashCode uses its hash. The two must stay
            // consistent for dictionary and set lookups.
            return this.Id == otherObj.Id;
        }

        /// <summary>
        /// Hashing
        /// </summary>
        public override int GetHashCode()
        {
            return _objId.GetHashCode();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // base.ToString() gives the full type name, e.g.
            // "FenroNor.PlantDataManager.PropertiesPalette.PropertiesPaletteObjectId: <id>".
            return $"{base.ToString()}: <{Id}>";
        }
    }

    /// <summary>
    /// List extension methods - conversions to/from Old and New objects used by the properties palette
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// From IObjectId to PlantObjectId
        /// </summary>
        public static List<PropertiesPaletteObjectId> ToPlantObjectIds(this List<IObjectId> list)
        {
            var newList = new List<PropertiesPaletteObjectId>();
            foreach ( var id in list )
            {
                // Null entries and other IObjectId implementations are dropped, so the result can
                // be shorter than the input.
                if ( id != null && id is PropertiesPaletteObjectId )
                {
                    newList.Add((PropertiesPaletteObjectId)id);
                }
            }

            return newList;
        }

        /// <summary>
        /// From PlantObjectId to IObjectId
        /// </summary>
        public static List<IObjectId> ToIObjectIds(this List<PropertiesPaletteObjectId> list)
        {
            var newList = new List<IObjectId>();
            foreach ( var id in list )
            {
                if ( id != null )
                {
                    newList.Add(id);
                }
            }

            return newList;
        }

        /// <summary>
        /// From PlantObjectId to IObjectId
        /// </summary>
        public static List<IObjectId> ToIObjectIds(this List<PlantObjectId> list)
        {
            var newList = new List<IObjectId>();
            foreach ( var id in list )
            {
                // Unlike the overload above, nothing is filtered: every entry, null included, gets
                // a new wrapper. Wrappers compare equal by id.
                newList.Add(new PropertiesPaletteObjectId(id));
            }

            return newList;
        }

        /// <summary>
        /// Determines whether the collection contains the given ID object
        /// </summary>
        public static bool Contains(this List<PropertiesPaletteObjectId> list, PlantObjectId objId)
        {
            // Linear scan using PlantObjectId's ==, the same test Equals uses.
            foreach ( var item in list )
            {
                if ( item.Id == objId )
                    return true;
            }

            return false;
        }
    }
}
