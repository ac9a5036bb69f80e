/*
 * Shows the properties of a selection of plant objects as a tabbed palette, with one
 * PaletteControl hosted in each tab page and reachable through the page's Tag. ShowObjects groups
 * the selection by localized class name and passes the first group to UpdateControls, which
 * resolves a class configuration for every object, destroys the old tabs and builds new ones. The
 * shared flag _updatingTabControl silences the tab-selection handler while pages are rebuilt.
 * Project data changes, the refresh button and palette edits all refresh the selected palette and
 * set _refreshRequired, so the next tab switch refreshes the newly shown palette. The group combo
 * box, show-all button and history button all rebuild the tabs.
 */
using FenroNor.ElriTor;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantReporterCommon.Revisions;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    /// <summary>
    /// Class which represent properties palette window
    /// </summary>
    public class PropertiesPaletteControl : XtraUserControl
    {
        private static ILog Log => LogHelper.Log();

        #region Private members

        /// <summary>
        /// Selectable groups as (combo label, object ids) pairs. When the selection spans several
        /// classes, entry 0 is the "All" group holding every id.
        /// </summary>
        private List<KeyValuePair<string, List<PlantObjectId>>> _groups;
        /// <summary>
        /// Index into _groups and into each palette's group combo items; -1 means no group is
        /// selected.
        /// </summary>
        private int _selectedGroupIndex;
        /// <summary>
        /// Set while tab pages are removed, added or selected in code, so
        /// OnTabControl_SelectedPageChanged ignores the selection events this raises.
        /// </summary>
        private bool _updatingTabControl;
        /// <summary>
        /// Kept across rebuilds; it is passed to the tab generator and to each new PaletteControl,
        /// and the show-all button flips it.
        /// </summary>
        private bool _showAllProperties;
        /// <summary>
        /// Set after the selected palette is refreshed, so that the next tab switch refreshes or
        /// initializes the newly shown palette too. The switch clears it.
        /// </summary>
        private bool _refreshRequired;
        /// <summary>
        /// -1 means not yet known. It is taken from the first palette built and then follows
        /// HeaderWidthChanged, so the value outlives tab rebuilds.
        /// </summary>
        private int _headerWidth = -1;
        /// <summary>
        /// Last editable flag given to ShowObjects; it is applied to every palette that
        /// UpdateControls creates.
        /// </summary>
        private bool _editable = true;

        private System.ComponentModel.IContainer components;
        private XtraTabControl _tabControl;
        private XtraTabPage xtraTabPage1;
        private XtraTabPage xtraTabPage2;

        #endregion

        #region Public members

        public PropertiesPaletteControl()
        {
            // Removing the handler before adding it keeps one subscription per instance on this
            // static event, even if it was attached before. Removing a handler that is not
            // attached does nothing.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            InitializeComponent();

            Localize();

            _tabControl.SelectedPageChanged += OnTabControl_SelectedPageChanged;

            // The saved orientation picks the header side: Top for horizontal tabs, Right for
            // vertical. OnSettingsButton_Click flips both the side and the saved value.
            if (Manager.Instance.PropertiesPaletteManager.TabPagesOrientation == TabsOrientation.Horizontal)
            {
                _tabControl.HeaderLocation = TabHeaderLocation.Top;
            }
            else
            {
                _tabControl.HeaderLocation = TabHeaderLocation.Right;
            }

            Manager.Instance.CurrentProjectChanged += OnInstance_CurrentProjectChanged;
            Manager.Instance.CurrentProjectClosing += OnInstance_CurrentProjectClosing;

            // This subscribes to the project that is current at construction, so a current project
            // must exist at that point. Later project switches are handled by
            // ConnectCurrentProjectEvents and DisconnectCurrentProjectEvents.
            Manager.Instance.CurrentProject.DataChangesEvent += OnCurrentProject_DataChangesEvent;
            this.HelpRequested += (s, e) =>
            {
                // Marking the request handled keeps it from bubbling to parent controls once the
                // palette help is opened.
                e.Handled = true;
                ShowHelp();
            };
            // At this point the only pages are the two designer pages, which have no
            // PaletteControl in their Tag, so no tooltip is set yet.
            SetToolTips();
        }

        public void ShowHelp()
        {
            PropertiesPaletteManager.OpenHelpUrl();
        }

        #endregion

        #region Internal methods

        internal void Localize()
        {
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Forwards to the palette in the selected tab. The null-conditional chain does nothing
        /// when no tab is selected or its Tag is not a PaletteControl.
        /// </summary>
        public void CloseEditor()
        {
            (_tabControl.SelectedTabPage?.Tag as PaletteControl)?.CloseEditor();
        }

        /// <summary>
        /// Entry point for a new selection. Example: 3 pipes and 1 valve give the groups "All (4)",
        /// "Pipe (3)" and "Valve (1)". The group at index 0, "All (4)", is shown first.
        /// GroupObjects returns an empty list when lookup fails, which leads to ClearControls.
        /// </summary>
        public void ShowObjects(List<PlantObjectId> objects, bool editable)
        {
            _editable = editable;
            if (objects == null || objects.Count == 0)
            {
                ClearControls();
                return;
            }

            _groups = GroupObjects(objects);
            _selectedGroupIndex = _groups.Count > 0 ? 0 : -1;

            if (_selectedGroupIndex >= 0)
            {
                UpdateControls(_groups[_selectedGroupIndex].Value);
            }
            else
            {
                ClearControls();
            }
        }

        /// <summary>
        /// Called when the current project changes, so palette refreshes follow the new project's
        /// data changes.
        /// </summary>
        private void ConnectCurrentProjectEvents()
        {
            if (Manager.Instance.CurrentProject != null)
            {
                Manager.Instance.CurrentProject.DataChangesEvent += OnCurrentProject_DataChangesEvent;
            }
        }

        /// <summary>
        /// Called while the project closes, so the closing project no longer holds a reference to
        /// this control.
        /// </summary>
        private void DisconnectCurrentProjectEvents()
        {
            if (Manager.Instance.CurrentProject != null)
            {
                Manager.Instance.CurrentProject.DataChangesEvent -= OnCurrentProject_DataChangesEvent;
            }
        }

        /// <summary>
        /// Rebuilds every tab for the given objects. Each object needs a resolved class
        /// configuration. If any is missing, the palette is cleared, an info dialog names that
        /// class, and the method stops before any tab is built.
        /// </summary>
        private void UpdateControls(List<PlantObjectId> objects)
        {
            if (objects == null || objects.Count == 0)
            {
                ClearControls();
                return;
            }

            PaletteConfigurationCategory paletteConfigurationCategory =
                    PaletteConfigurationCategory.P3d;

            // Both branches leave the category as P3d, so every configuration lookup below uses
            // P3d.
            if(Manager.Instance.CurrentProject.ActivePart.PartType == FenroNor.ElriTor.ProjectPartType.Unknown)
            {
                paletteConfigurationCategory = PaletteConfigurationCategory.P3d;
            }

            List<PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassConfiguration> retrievedClassConfigs = new List<PlantProjectConfig.Configs.PropertiesPaletteConfig.ClassConfiguration>();
            PlantProjectConfig.Configs.PropertiesPaletteConfig.PaletteConfiguration paletteConfigurationHandler = Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler().PaletteConfig;

            foreach (var obj in objects)
            {
                string clsName = Manager.Instance.CurrentProject.ActivePart.Database.GetObjectClassName(obj);
                var classConfig = Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler().GetResolvedClassConfiguration(paletteConfigurationCategory, clsName);
                if (classConfig == null)
                {
                    ClearControls();
                    string mainMessage = PlantToolsResources.NoClassSetupFoundFormat_MainInstruction;
                    string content0 = string.Format(PlantToolsResources.NoClassSetupFoundFormat_Content0, clsName);
                    string content1 = PlantToolsResources.NoClassSetupFoundFormat_Content1;
                    // The two content lines go to GenericDialog as one string joined with "|".
                    string content = string.Join("|", new List<string>() { content0, content1 });
                    const int width = 208;
                    GenericDialog.ShowInfo(width, mainMessage, content);
                    return;
                }
                retrievedClassConfigs.Add(classConfig);
            }

            ObjectPropertyAccessor _objectPropertyHandler;
            try
            {
                // The clear comes before the flag is set because ClearControls resets
                // _updatingTabControl to false in its own finally block.
                ClearControls();

                _updatingTabControl = true;

                var offlineObjectPropertiesValueRetriever = new ObjectPropertyInfoCreator(Manager.Instance.CurrentProject.ActivePart);
                var objectPropertyAccessor = new ObjectPropertyAccessor(Manager.Instance.CurrentProject.ActivePart);
                var relatedObjectsAccessor = new RelatedClassesAccessor(Manager.Instance.CurrentProject.ActivePart);

                // set events
                _objectPropertyHandler = objectPropertyAccessor;
                // The accessor is new on each rebuild, so the removal has nothing to remove. Its
                // DataChanged events run OnPaletteSetHandler_DataChanged, which sends palette
                // edits through the same refresh path as project changes.
                _objectPropertyHandler.DataChanged -= OnPaletteSetHandler_DataChanged;
                _objectPropertyHandler.DataChanged += OnPaletteSetHandler_DataChanged;

                PropertyTabsGenerator propertyTabGenerator = new PropertyTabsGenerator(
                    Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler(),
                    retrievedClassConfigs, objects.ToIObjectIds(),
                    paletteConfigurationCategory)
                {
                    ShowAllProperties = _showAllProperties
                };

                var tabs = propertyTabGenerator.GenerateTabs();
                var colorScheme = ColorScheme();

                // The history tab comes after the configured tabs, so it is always the last page
                // when visible.
                if (ChangeLoggingSettings.IsHistoryTabVisible)
                {
                    tabs.Add(HistoryTabGenerator.Generate());
                }

                IPropertyChangeInfoCreator changeLogPropertyInfoRetriever = null;
                // Change history appears only when exactly one object is shown. Otherwise, or when
                // the revisions table is missing, the retriever stays null and every palette gets
                // null.
                if (objects.ToIObjectIds().Count == 1)
                {
                    var revisionsTable = GetRevisionsTable(Manager.Instance.CurrentProject);

                    // Don't show change log if the revisions database is unavailable
                    if (revisionsTable != null)
                    {
                        var dbProcessor = GetChangeLogDbProcessor(Manager.Instance.CurrentProject);
                        var projectPart = Manager.Instance.CurrentProject.ActivePart.ProjectPart;

                        changeLogPropertyInfoRetriever = new PropertyChangeInfoCreator(
                            new ObjectChangeInfoProvider(
                                dbProcessor,
                                projectPart,
                                revisionsTable
                            )
                            {
                                SortHistoryNewToOld = ChangeLoggingSettings.ChangeLogOrder == 0
                            }
                        );
                    }
                }

                foreach (var tab in tabs)
                {
                    PaletteControl paletteControl = new PaletteControl(tab,
                        offlineObjectPropertiesValueRetriever, changeLogPropertyInfoRetriever,
                        objectPropertyAccessor, propertyTabGenerator, new OpenTag(),
                        relatedObjectsAccessor, paletteConfigurationHandler.RestrictValuesToPickList,
                        paletteConfigurationHandler.AutocompletePickList, true, ChangeLoggingSettings, colorScheme, _showAllProperties)
                    {
                        Editable = _editable
                    };
                    // Only the first palette ever built sets the shared header width. Later
                    // rebuilds reuse the stored value.
                    if (_headerWidth == -1)
                    {
                        _headerWidth = paletteControl.HeaderWidth;
                    }

                    paletteControl.SettingsButton.Image = PlantToolsResources.PropertiesPalette_FlipTabsImage;
                    paletteControl.IdList = objects.ToIObjectIds();
                    paletteControl.Dock = DockStyle.Fill;

                    XtraTabPage tabPage = new XtraTabPage();
                    // The raw name goes in Name and is matched against LastUsedTabName. The
                    // displayed Text doubles each '&' so it shows literally instead of marking a
                    // mnemonic.
                    tabPage.Name = tab.TabName;
                    tabPage.Text = EscapeText(tab.TabName);
                    // Other handlers reach the page's palette through this Tag.
                    tabPage.Tag = paletteControl;

                    XtraTabPage firstTabPage = tabPage;
                    _tabControl.TabPages.Add(firstTabPage);

                    // Add PaletteControl to the added tabpage
                    firstTabPage.Controls.Add(paletteControl);

                    // Every palette has its own copy of the group list. Each is filled with all
                    // group labels and set to the current group.
                    ComboBoxEdit groupComboBox = paletteControl.SelectionComboBox;
                    groupComboBox.Properties.Items.Clear();
                    foreach (var group in _groups)
                    {
                        groupComboBox.Properties.Items.Add(group.Key);
                    }

                    if (_selectedGroupIndex >= 0 && _selectedGroupIndex < groupComboBox.Properties.Items.Count)
                    {
                        // The index is set before UpdateControlEvents subscribes
                        // OnSelectionComboBox_SelectedIndexChanged, so this assignment does not
                        // start another rebuild.
                        groupComboBox.SelectedIndex = _selectedGroupIndex;
                    }
                    else
                    {
                        groupComboBox.SelectedIndex = -1;
                    }

                    UpdateControlEvents(paletteControl, objects);
                }

                // Tries to reselect the tab the user last viewed, matched by raw name. If no page
                // matches, the selection stays as the tab control left it after the pages were
                // added.
                if (!string.IsNullOrEmpty(Manager.Instance.PropertiesPaletteManager.LastUsedTabName))
                {
                    foreach (XtraTabPage page in _tabControl.TabPages)
                    {
                        if (page.Name == Manager.Instance.PropertiesPaletteManager.LastUsedTabName)
                        {
                            _tabControl.SelectedTabPage = page;
                            break;
                        }
                    }
                }
                else
                {
                    if (_tabControl.TabPages.Count > 0)
                    {
                        _tabControl.SelectedTabPageIndex = 0;
                    }
                }

                // The selection handler was suppressed during the rebuild, so the selected palette
                // is initialized here. Other palettes are initialized when their tab is first
                // selected.
                if (_tabControl.SelectedTabPage != null)
                {
                    var pc = _tabControl.SelectedTabPage.Tag as PaletteControl;
                    pc?.Initialize();
                }
            }
            finally
            {
                // Runs even if building fails, so later tab switches are handled again and
                // tooltips match the pages that exist.
                _updatingTabControl = false;

                SetToolTips();
            }
        }

        /// <summary>
        /// The show-all and history handlers capture this objects list, so their rebuilds redisplay
        /// the same group. Example: toggling show-all on "Pipe (3)" rebuilds with those three ids.
        /// </summary>
        private void UpdateControlEvents(PaletteControl paletteControl, List<PlantObjectId> objects)
        {
            paletteControl.HeaderWidthChanged += OnPaletteControl_HeaderWidthChanged;
            paletteControl.RefreshButton.Click += OnRefreshButton_Click;
            paletteControl.ShowAllButton.Click += (sender, args) =>
            {
                _showAllProperties = !_showAllProperties;
                RefreshData();
                UpdateControls(objects);
            };
            paletteControl.HistoryButton.Click += (o, args) =>
            {
                ToggleShowHistoryIconInPropertiesPalette();
                RefreshData();
                UpdateControls(objects);
            };
            paletteControl.SettingsButton.Click += OnSettingsButton_Click;
            paletteControl.SelectionComboBox.SelectedIndexChanged += OnSelectionComboBox_SelectedIndexChanged;
        }

        private static IADBProcessor GetChangeLogDbProcessor(ProjectManager project)
        {
            // Opens the change-log database with the project's folder and credentials and hands
            // back only its processor.
            var changeLogDatabase = new AcPlant.ChangeLog.ChangeLog(project.ProjectFolder, project.User, project.Password);
            return changeLogDatabase.DbProcessor;
        }

        /// <summary>
        /// Returns null when the revisions handler cannot be created. The handler is disposed after
        /// the table is read, including when the read throws.
        /// </summary>
        private static DataTable GetRevisionsTable(ProjectManager project)
        {
            var revisions = GetRevisionsHandler(project);
            if (revisions == null)
            {
                return null;
            }

            try
            {
                return revisions.GetRevisionsTable();
            }
            finally
            {
                revisions.Dispose();
            }
        }

        private static RevisionsHandler GetRevisionsHandler(ProjectManager project)
        {
            // The revisions database sits in an "ACPlantTools" folder under the project folder.
            var acPlantToolFolder = System.IO.Path.Combine(project.ProjectFolder, "ACPlantTools");

            try
            {
                var revisions = new RevisionsHandler(acPlantToolFolder, null, project.ProjectFolder, project.User, project.Password);
                Manager.RegisterRevisionDatabase(project, true);

                return revisions;
            }
            catch (Exception ex)
            {
                Log.Error("Revisions database unavailable, continuing without change history: " + ex.Message, ex);
            }

            return null;
        }

        /// <summary>
        /// Flips the persisted history-icon setting and saves it at once. The caller then refreshes
        /// and rebuilds so the palettes show the new state.
        /// </summary>
        private static void ToggleShowHistoryIconInPropertiesPalette()
        {
            ChangeLoggingSettings.ShowHistoryIconInPropertiesPalette = !ChangeLoggingSettings.ShowHistoryIconInPropertiesPalette;
            ChangeLoggingSettings.Save();
        }

        /// <summary>
        /// Read from the SettingsManager singleton on each access, so a saved change is seen at the
        /// next use.
        /// </summary>
        public static PlantProjectConfig.Configs.ChangeLoggingConfig.ChangeLoggingSettings ChangeLoggingSettings => PlantProjectConfig.SettingsManager.Instance.ChangeLoggingSettings;

        private FenroNor.ElriTor.ColorScheme ColorScheme()
        {
            // Reads the active skin's "Control" color. A light color picks the Light palette
            // scheme, any other the Dark one.
            var SkinPaletteControl = CommonSkins.GetSkin(LookAndFeel).Colors["Control"];
            return FenroNor.PlantDataManagerCommon.Utils.IsLight(SkinPaletteControl) ? FenroNor.ElriTor.ColorScheme.Light : FenroNor.ElriTor.ColorScheme.Dark;
        }

        private static string EscapeText(string text)
        {
            return text.Replace("&", "&&");
        }

        /// <summary>
        /// Unhooks the named handlers, calls Destroy on each palette, then disposes and removes
        /// every page, the designer placeholders included. Pages are visited from the last index
        /// down, and TabPages.Clear empties whatever remains.
        /// </summary>
        private void ClearControls()
        {
            try
            {
                _updatingTabControl = true;
                // _updatingTabControl stays set during the removal so the selection changes it
                // causes do not reach OnTabControl_SelectedPageChanged.
                for (int i = _tabControl.TabPages.Count - 1; i >= 0; i--)
                {
                    var tab = _tabControl.TabPages[i];
                    foreach (var control in tab.Controls)
                    {
                        var paletteControl = control as PaletteControl;
                        if (paletteControl != null)
                        {
                            if (paletteControl.RefreshButton != null) paletteControl.RefreshButton.Click -= OnRefreshButton_Click;
                            if (paletteControl.SettingsButton != null) paletteControl.SettingsButton.Click -= OnSettingsButton_Click;
                            if (paletteControl.SelectionComboBox != null) paletteControl.SelectionComboBox.SelectedIndexChanged -= OnSelectionComboBox_SelectedIndexChanged;

                            paletteControl.HeaderWidthChanged -= OnPaletteControl_HeaderWidthChanged;
                            paletteControl.Destroy();
                        }
                    }

                    tab.Dispose();
                }

                _tabControl.TabPages.Clear();
            }
            finally
            {
                _updatingTabControl = false;
            }
        }

        /// <summary>
        /// Groups ids by localized class display name. With one class, labels get a count only for
        /// more than one object: one valve gives "Valve" and two give "Valve (2)". With several
        /// classes an "All (n)" entry comes first and every label carries its count.
        /// </summary>
        private static List<KeyValuePair<string, List<PlantObjectId>>> GroupObjects(List<PlantObjectId> idList)
        {
            var list = new List<KeyValuePair<string, List<PlantObjectId>>>();
            try
            {
                Dictionary<string, List<PlantObjectId>> objectsByEntityType = new Dictionary<string, List<PlantObjectId>>();
                foreach (PlantObjectId id in idList)
                {
                    var databaseClassName = Manager.Instance.CurrentProject.ActivePart.Database.GetObjectClassName(id);
                    var localizedClassName = Manager.Instance.CurrentProject.ActivePart.Database.GetLocalizedClassDisplayName(databaseClassName);
                    
                    if (!objectsByEntityType.ContainsKey(localizedClassName))
                    {
                        objectsByEntityType.Add(localizedClassName, new List<PlantObjectId> { id });
                    }
                    else
                    {
                        objectsByEntityType[localizedClassName].Add(id);
                    }
                }

                bool multipleTypes = objectsByEntityType.Count > 1;
                if (multipleTypes)
                {
                    string typeString = PlantToolsResources.All + string.Format(" ({0})", idList.Count);
                    list.Add(new KeyValuePair<string, List<PlantObjectId>>(typeString, idList));
                }

                foreach (var entityGroup in objectsByEntityType)
                {
                    string typeString = entityGroup.Key;
                    // The non-short-circuit '|' gives the same result as '||' here, since both
                    // operands are plain bools.
                    if (entityGroup.Value.Count > 1 | multipleTypes)
                    {
                        typeString += string.Format(" ({0})", entityGroup.Value.Count);
                    }

                    list.Add(new KeyValuePair<string, List<PlantObjectId>>(typeString, entityGroup.Value));
                }
                return list;
            }
            catch
            {
                return list = new List<KeyValuePair<string, List<PlantObjectId>>>();
            }
        }

        /// <summary>
        /// Stores the width a palette reports, so palettes built later start with it.
        /// </summary>
        private void OnPaletteControl_HeaderWidthChanged(object sender, EventArgs e)
        {
            var pc = (PaletteControl)sender;

            _headerWidth = pc.HeaderWidth;
        }

        private void OnTabControlSelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            var pc = e.Page?.Tag as PaletteControl;
            if (pc == null)
            {
                return;
            }

            pc.HeaderWidth = _headerWidth;
        }

        #endregion

        #region Event Handlers

        private void OnInstance_CurrentProjectClosing(object sender, EventArgs e)
        {
            DisconnectCurrentProjectEvents();
        }

        private void OnInstance_CurrentProjectChanged(object sender, EventArgs e)
        {
            ConnectCurrentProjectEvents();
        }

        /// <summary>
        /// Data-change events may arrive on a non-UI thread. BeginInvoke posts the same call to the
        /// control's thread before any control is touched.
        /// </summary>
        private void OnCurrentProject_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnCurrentProject_DataChangesEvent(sender, e)));
                return;
            }

            if (_tabControl.SelectedTabPage != null)
            {
                PaletteControl pc = _tabControl.SelectedTabPage.Tag as PaletteControl;
                if (pc != null)
                {
                    bool isAdded = false;
                    // Refresh-only notifications and any Added change refresh the selected
                    // palette. A batch of only other change types leaves the palette as it is.
                    if (e.RefreshOnly)
                    {
                        isAdded = true;
                    }
                    else
                    {
                        foreach (PlantObjectChangeInfo ci in e.Changes)
                        {
                            if (ci.ChangeType == PlantDataManagerCommon.ChangeType.Added)
                            {
                                isAdded = true;
                                break;
                            }
                        }
                    }

                    if (isAdded)
                    {
                        // Marks the other tabs as stale, so the next tab switch refreshes the
                        // newly shown palette too.
                        _refreshRequired = true;
                        pc.RefreshData();
                    }
                }
            }
        }

        /// <summary>
        /// Handles user tab switches. A pending refresh updates an initialized palette or
        /// initializes a new one, then clears the flag. Otherwise the palette is initialized, so
        /// palettes are set up when first viewed. The chosen tab name is saved for the next
        /// rebuild.
        /// </summary>
        private void OnTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (_updatingTabControl)
            {
                return;            // Do not respond to events while updating tab control contents
            }

            if (_tabControl.SelectedTabPage == null)
            {
                return;
            }

            PaletteControl pc = _tabControl.SelectedTabPage.Tag as PaletteControl;
            if (pc != null)
            {
                if (_refreshRequired)
                {
                    if (pc.IsInitialized)
                    {
                        pc.RefreshData();
                    }
                    else
                    {
                        pc.Initialize();
                    }

                    _refreshRequired = false;
                }
                else
                {
                    pc.Initialize();
                }
            }

            Manager.Instance.PropertiesPaletteManager.LastUsedTabName = _tabControl.SelectedTabPage.Name;
        }

        /// <summary>
        /// Flips the headers between Top and Right, saves the matching orientation for future
        /// palettes, and updates the flip tooltip to describe the next flip.
        /// </summary>
        private void OnSettingsButton_Click(object sender, EventArgs e)
        {
            if (_tabControl.HeaderLocation == TabHeaderLocation.Top)
            {
                _tabControl.HeaderLocation = TabHeaderLocation.Right;
                Manager.Instance.PropertiesPaletteManager.TabPagesOrientation = TabsOrientation.Vertical;
            }
            else
            {
                _tabControl.HeaderLocation = TabHeaderLocation.Top;
                Manager.Instance.PropertiesPaletteManager.TabPagesOrientation = TabsOrientation.Horizontal;
            }

            SetToolTips();
        }

        /// <summary>
        /// Deferring the rebuild with BeginInvoke lets this event finish first, since
        /// UpdateControls destroys the palette that owns this combo box. Out-of-range indices are
        /// ignored, and any exception from the rebuild is swallowed.
        /// </summary>
        private void OnSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var comboBox = sender as ComboBoxEdit;
            if (comboBox == null)
            {
                return;
            }
            comboBox.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
            {
                try
                {
                    int index = comboBox.SelectedIndex;
                    if (index >= 0 && index < _groups.Count)
                    {
                        _selectedGroupIndex = index;
                        UpdateControls(_groups[index].Value);
                    }
                }
                catch (Exception)
                {
                    // Ignore
                }
            });
        }

        private void OnRefreshButton_Click(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Refreshes the manager and the visible palette, and sets _refreshRequired only when a tab
        /// is selected, so the next tab switch refreshes too.
        /// </summary>
        private void RefreshData()
        {
            Manager.Instance.PropertiesPaletteManager.Refresh();
            if (_tabControl.SelectedTabPage != null)
            {
                (_tabControl.SelectedTabPage.Tag as PaletteControl)?.RefreshData();
                _refreshRequired = true;
            }
        }

        /// <summary>
        /// Each tooltip describes what its button will do. Example: with horizontal tabs the flip
        /// button offers vertical tabs, and with show-all on its button offers common properties.
        /// The null guard covers calls before InitializeComponent has created the tab control.
        /// </summary>
        private void SetToolTips()
        {
            if (_tabControl == null)
            {
                return;
            }

            foreach (XtraTabPage tabPage in _tabControl.TabPages)
            {
                PaletteControl pc = tabPage.Tag as PaletteControl;
                pc?.SetToolTip(pc.SettingsButton, Manager.Instance.PropertiesPaletteManager.TabPagesOrientation == TabsOrientation.Horizontal ?
                    PlantToolsResources.PropertiesPalette_FlipToVerticalTabs : PlantToolsResources.PropertiesPalette_FlipToHorizontalTabs);
                pc?.SetToolTip(pc.ShowAllButton, pc.ShowAllProperties ?
                    PlantToolsResources.PropertiesPalette_ShowCommonProperties : PlantToolsResources.PropertiesPalette_ShowAllProperties);
                pc?.SetToolTip(pc.HistoryButton, pc.ShowHistoryIcon ?
                    PlantToolsResources.ChangeLogSetup_HideHistoryIcon : PlantToolsResources.ChangeLogSetup_ShowHistoryIcon);
            }
        }

        /// <summary>
        /// Builds a new change args with the value true and sends it through the project
        /// data-change handler, so palette edits use the same thread marshalling and refresh logic.
        /// </summary>
        private void OnPaletteSetHandler_DataChanged(object sender, EventArgs e)
        {
            OnCurrentProject_DataChangesEvent(null, new PlantObjectChangesEventArgs(true));
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer component container. Tab pages and palettes are released by
        /// ClearControls, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tab control and two placeholder pages. ClearControls removes the
        /// placeholders on the first ShowObjects or UpdateControls call.
        /// </summary>
        private void InitializeComponent()
        {
            _tabControl = new XtraTabControl();
            xtraTabPage1 = new XtraTabPage();
            xtraTabPage2 = new XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)_tabControl).BeginInit();
            _tabControl.SuspendLayout();
            SuspendLayout();
            // 
            // _tabControl
            // 
            _tabControl.Dock = DockStyle.Fill;
            _tabControl.Location = new Point(0, 0);
            _tabControl.Name = "_tabControl";
            _tabControl.SelectedTabPage = xtraTabPage1;
            _tabControl.Size = new Size(238, 442);
            _tabControl.TabIndex = 1;
            _tabControl.TabPages.AddRange(new XtraTabPage[] { xtraTabPage1, xtraTabPage2 });
            // 
            // xtraTabPage1
            // 
            xtraTabPage1.Name = "xtraTabPage1";
            xtraTabPage1.Size = new Size(232, 414);
            xtraTabPage1.Text = "xtraTabPage1";
            // 
            // xtraTabPage2
            // 
            xtraTabPage2.Name = "xtraTabPage2";
            xtraTabPage2.Size = new Size(373, 613);
            xtraTabPage2.Text = "xtraTabPage2";
            // 
            // PropertiesPaletteControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tabControl);
            Name = "PropertiesPaletteControl";
            Size = new Size(238, 442);
            ((System.ComponentModel.ISupportInitialize)_tabControl).EndInit();
            _tabControl.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
