/*
 * Runs the Data View page of the project setup dialog. A combo box lists the named query
 * configurations in SettingsManager.Instance.Queries and can add, remove, rename, copy or import
 * them. Below it, a panel of five editing areas is bound to the selected configuration. The parent
 * setup control supplies its current tree node through UpdateData, which refills the combo box.
 * Selecting or typing in the combo box works out which buttons apply and rebinds the areas. The
 * areas are built once, on the first selection that resolves to a query, and they share one
 * project context that is disposed with the page.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ProjectQueriesConfig = FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Content of the 'Queries' configuration page.
    /// </summary>
    public class PlantProjectSetupControlPlantToolsQueriesContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Parent setup control; it supplies the current tree node and receives the has-changes and
        /// has-errors notifications.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        /// <summary>
        /// True only while UpdateData runs. It keeps the HasChanges and HasErrors setters from
        /// notifying the parent during that repopulation.
        /// </summary>
        private bool _isInitInProgress;
        /// <summary>
        /// Tree node that stores the page's change and error flags. It is null when the parent's
        /// current node is not a DataNodeQueriesSetup, and then both flags read false and their
        /// setters do nothing.
        /// </summary>
        private DataNodeQueriesSetup _dataNode;

        /// <summary>
        /// Tag values that tell the rename and copy buttons apart, because both are created with
        /// the same Glyph kind.
        /// </summary>
        public const string ButtonActionKeyRename = "Rename";
        public const string ButtonActionKeyCopy = "Copy";
        /// <summary>
        /// Kept so UpdateConfigurationSelectorButtonState can swap between the normal and disabled
        /// images of the rename and copy buttons.
        /// </summary>
        private EditorButtonImageOptions? _renameImageOptions;
        private EditorButtonImageOptions? _copyImageOptions;

        private EditorButton? _configurationSelectorAdd;
        private EditorButton? _configurationSelectorRemove;
        private EditorButton? _configurationSelectorRename;
        private EditorButton? _configurationSelectorCopy;
        private EditorButton? _configurationSelectorImport;
        /// <summary>
        /// Lazily built lookup of configurations by name, read through Configurations.
        /// FillConfigurationSelector resets it to null so it is rebuilt from the settings after
        /// each add, remove, rename, copy or import.
        /// </summary>
        private Dictionary<string, ProjectQueriesConfig.ProjectQuery>? _configurations;
        /// <summary>
        /// One context shared by the classes, properties, link and table setup areas. It is created
        /// in EnsureAreasBuilt and disposed in OnControlDisposed.
        /// </summary>
        private QueriesProjectContext? _projectContext;
        /// <summary>
        /// Set at the end of EnsureAreasBuilt. Until then the area fields are null, so any code
        /// that dereferences them checks this flag or runs only after the build.
        /// </summary>
        private bool _areasBuilt;
        private QueriesClassesArea? _areaClasses;
        private QueriesFilterArea? _areaFilter;
        private QueriesPropertiesArea? _areaProperties;
        private QueriesLinkArea? _areaLink;
        private QueriesTableSetupArea? _areaTableSetup;
        /// <summary>
        /// Kept as a field, unlike the other splitters, because UpdateLinkAreaVisibility toggles
        /// its second panel.
        /// </summary>
        private SplitContainerControl? _splitMiddle;

        private IContainer? components;
        private TableLayoutPanel? _tplMain;
        private TableLayoutPanel? _tlpConfigurationSelector;
        private LabelControl? _lbcConfigurationSelector;
        private ComboBoxEdit? _cbeConfigurationSelector;
        private PanelControl? _pnlAreas;
        private LabelControl? _lblAreasHint;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The order matters. InitializeComponent creates the controls that
        /// InitConfigurationSelector adds buttons to, Localize then sets texts and tooltips, and
        /// UpdateData loads the current node and fills the selector.
        /// </summary>
        public PlantProjectSetupControlPlantToolsQueriesContent(PlantProjectSetup plantProjectSetupControl, SplitGroupPanel viewPanel)
        {
            try
            {
                _plantProjectSetupControl = plantProjectSetupControl;
                InitializeComponent();
                InitConfigurationSelector();
                Localize();
                UpdateData();
                Disposed += OnControlDisposed;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Queries settings. 
        /// </summary>
        private ProjectQueriesConfig.QueriesSettings QueriesSettings => SettingsManager.Instance.Queries;

        /// <summary>
        /// Replaces the designer's placeholder texts with resource strings and refreshes the
        /// selector button tooltips.
        /// </summary>
        private void Localize()
        {
            Text = string.Empty;
            _lbcConfigurationSelector!.Text = PlantToolsResources.Queries_Setup_ConfigurationSelector_Label;
            _lblAreasHint!.Text = PlantToolsResources.Queries_Setup_SelectConfigHint;
            LocalizeConfigurationSelector();
        }

        /// <summary>
        /// Reads the flag from the data node. Setting it writes the node and notifies the parent,
        /// and does nothing when there is no node.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get => _dataNode != null && _dataNode.GetIsChanged();
            set
            {
                if (_dataNode != null)
                {
                    _dataNode.SetIsChanged(value);
                    RaiseNotifyHasChangesEvent();
                }
            }
        }

        /// <summary>
        /// Reads the error flag from the data node. Setting it follows the same
        /// node-write-then-notify path as HasChanges.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get => _dataNode != null && _dataNode.GetHasError();
            set
            {
                if (_dataNode != null)
                {
                    _dataNode.SetHasError(value);
                    RaiseNotifyHasChangesEvent();
                }
            }
        }

        /// <summary>
        /// Passes the page and both current flags to the parent. This is skipped while
        /// _isInitInProgress is set, so UpdateData itself produces no notifications.
        /// </summary>
        private void RaiseNotifyHasChangesEvent()
        {
            if (!_isInitInProgress)
            {
                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
            }
        }

        /// <summary>
        /// Method which shall be called before the dialog fields are queried for getting the dialog field values.
        /// </summary>
        public bool StoreLastSelections()
        {
            try
            {
                if (_areasBuilt)
                {
                    _areaFilter!.CommitPendingEdits();
                    _areaLink!.CommitPendingEdits();
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Method which shall be called in constructor and after the tree selection changed to update all fields.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                _isInitInProgress = true;
                _dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodeQueriesSetup;

                FillConfigurationSelector();

                _isInitInProgress = false;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Name of the selected configuration, used to look up the query in the settings. It can
        /// differ from the combo box text while the user is typing, because only
        /// SelectedIndexChanged copies the text into it.
        /// </summary>
        private string? CurrentConfiguration { get; set; }

        /// <summary>
        /// The `??=` and null checks keep the same button instances on repeated calls. Removing
        /// each handler before adding it keeps any handler from being attached twice.
        /// </summary>
        private void InitConfigurationSelector()
        {
            try
            {
                _configurationSelectorAdd ??= new EditorButton(ButtonPredefines.Plus);
                _configurationSelectorRemove ??= new EditorButton(ButtonPredefines.Delete);
                _configurationSelectorImport ??= new EditorButton(ButtonPredefines.Ellipsis);
                if (_configurationSelectorRename == null)
                {
                    _renameImageOptions = new EditorButtonImageOptions { Image = PlantToolsResources.Rename12x12 };
                    // A Glyph button with the rename image; this is also the button whose image
                    // UpdateConfigurationSelectorButtonState swaps. Tag carries the action key
                    // that OnConfigurationSelector_ButtonClick switches on.
                    _configurationSelectorRename = new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, _renameImageOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), null, ButtonActionKeyRename, null, ToolTipAnchor.Default)
                    {
                        Tag = ButtonActionKeyRename
                    };
                }
                if (_configurationSelectorCopy == null)
                {
                    _copyImageOptions = new EditorButtonImageOptions { Image = PlantToolsResources.Copy12x12 };
                    _configurationSelectorCopy = new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, _copyImageOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), null, ButtonActionKeyCopy, null, ToolTipAnchor.Default)
                    {
                        Tag = ButtonActionKeyCopy
                    };
                }

                LocalizeConfigurationSelector();
                // The five buttons are appended after the Combo button added in
                // InitializeComponent, so the drop-down arrow stays first.
                _cbeConfigurationSelector!.Properties.Buttons.AddRange(new[] { _configurationSelectorAdd, _configurationSelectorRemove, _configurationSelectorRename, _configurationSelectorCopy, _configurationSelectorImport });

                _cbeConfigurationSelector.SelectedIndexChanged -= OnConfigurationSelector_SelectedIndexChanged;
                _cbeConfigurationSelector.SelectedIndexChanged += OnConfigurationSelector_SelectedIndexChanged;
                _cbeConfigurationSelector.ButtonClick -= OnConfigurationSelector_ButtonClick;
                _cbeConfigurationSelector.ButtonClick += OnConfigurationSelector_ButtonClick;
                _cbeConfigurationSelector.KeyUp -= OnConfigurationSelector_KeyUp;
                _cbeConfigurationSelector.KeyUp += OnConfigurationSelector_KeyUp;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Each button gets a null check because the buttons are created in
        /// InitConfigurationSelector, and this method can run from Localize or from the state
        /// update.
        /// </summary>
        private void LocalizeConfigurationSelector()
        {
            if (_configurationSelectorAdd != null)
            {
                _configurationSelectorAdd.ToolTip = PlantToolsResources.Queries_Setup_ConfigurationSelector_Add_ToolTip;
            }

            if (_configurationSelectorRemove != null)
            {
                _configurationSelectorRemove.ToolTip = PlantToolsResources.Queries_Setup_ConfigurationSelector_Remove_ToolTip;
            }

            if (_configurationSelectorRename != null)
            {
                _configurationSelectorRename.ToolTip = PlantToolsResources.Queries_Setup_ConfigurationSelector_Rename_ToolTip;
            }

            if (_configurationSelectorCopy != null)
            {
                _configurationSelectorCopy.ToolTip = PlantToolsResources.Queries_Setup_ConfigurationSelector_Copy_ToolTip;
            }

            if (_configurationSelectorImport != null)
            {
                _configurationSelectorImport.ToolTip = PlantToolsResources.Queries_Setup_ConfigurationSelector_Import_ToolTip;
            }
        }

        /// <summary>
        /// Builds the name-to-query map from the settings on first read after a reset. When two
        /// configurations share a name, the first one in the settings list is kept and later ones
        /// are skipped. Returns null when there are no settings or no config list.
        /// </summary>
        private Dictionary<string, ProjectQueriesConfig.ProjectQuery>? Configurations
        {
            get
            {
                if (_configurations == null)
                {
                    if (QueriesSettings?.Configs != null)
                    {
                        _configurations = new Dictionary<string, ProjectQueriesConfig.ProjectQuery>();

                        foreach (ProjectQueriesConfig.ProjectQuery config in QueriesSettings.Configs)
                        {
                            if (config != null && !_configurations.ContainsKey(config.Name))
                            {
                                _configurations.Add(config.Name, config);
                            }
                        }
                    }
                }

                return _configurations;
            }
        }

        /// <summary>
        /// Resolves the selection through QueriesSettings.Get rather than the cached map. It
        /// returns null for a missing settings object or a blank name without calling Get.
        /// </summary>
        private ProjectQueriesConfig.ProjectQuery? GetCurrentQuery()
        {
            if (QueriesSettings == null || string.IsNullOrWhiteSpace(CurrentConfiguration))
                return null;

            return QueriesSettings.Get(CurrentConfiguration);
        }

        /// <summary>
        /// Decides from the typed combo box text, not from CurrentConfiguration. Example: with
        /// configurations A and B, current A: typing "C" gives add, rename and copy enabled and
        /// remove disabled. Typing "B" gives only remove enabled. A blank text disables all four.
        /// Rename and copy also need a resolvable current query. Returns that query, which the
        /// caller here discards.
        /// </summary>
        private ProjectQueriesConfig.ProjectQuery? CalculateConfigurationSelectorButtonState(out bool isRemovePossible, out bool isAddPossible, out bool isRenamePossible, out bool isCopyPossible)
        {
            isRemovePossible = false;
            isAddPossible = false;
            isRenamePossible = false;
            isCopyPossible = false;

            ProjectQueriesConfig.ProjectQuery? configuration = GetCurrentQuery();
            string configurationName = _cbeConfigurationSelector!.EditValue as string ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(configurationName))
            {
                isRemovePossible = Configurations != null && Configurations.ContainsKey(configurationName);
                isAddPossible = !isRemovePossible;

                if (configuration != null)
                {
                    isRenamePossible = isAddPossible;
                    isCopyPossible = isAddPossible;
                }
            }

            return configuration;
        }

        /// <summary>
        /// Applies the computed states. Import is always enabled. The rename and copy images are
        /// switched as well as Enabled. The tooltips are reapplied, and validation runs so the
        /// parent sees the current change state.
        /// </summary>
        private void UpdateConfigurationSelectorButtonState()
        {
            try
            {
                _ = CalculateConfigurationSelectorButtonState(out bool isRemovePossible, out bool isAddPossible, out bool isRenamePossible, out bool isCopyPossible);

                _configurationSelectorAdd!.Enabled = isAddPossible;
                _configurationSelectorRemove!.Enabled = isRemovePossible;
                _configurationSelectorImport!.Enabled = true;
                _renameImageOptions!.Image = isRenamePossible ? PlantToolsResources.Rename12x12 : PlantToolsResources.Rename12x12_Disabled;
                _configurationSelectorRename!.Enabled = isRenamePossible;
                _copyImageOptions!.Image = isCopyPossible ? PlantToolsResources.Copy12x12 : PlantToolsResources.Copy12x12_Disabled;
                _configurationSelectorCopy!.Enabled = isCopyPossible;
                LocalizeConfigurationSelector();

                ValidateForOk();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Without a data node there is nothing to store the flags on. Otherwise errors are cleared
        /// and the change flag is taken from the settings' own HasChanges. Each setter notifies the
        /// parent separately unless init is in progress.
        /// </summary>
        private void ValidateForOk()
        {
            if (_dataNode == null)
                return;

            HasErrors = false;
            HasChanges = QueriesSettings?.HasChanges() ?? false;
        }

        /// <summary>
        /// Clears the items and the cached map, then lists every configuration name. Example: after
        /// removing the current configuration, CurrentConfiguration is null, so the first key the
        /// rebuilt map enumerates becomes the selection. With no configurations left, the edit
        /// value is set to null.
        /// </summary>
        private void FillConfigurationSelector()
        {
            try
            {
                _cbeConfigurationSelector!.Properties.Items.Clear();
                _configurations = null;

                if (Configurations != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, ProjectQueriesConfig.ProjectQuery> config in Configurations)
                    {
                        _ = _cbeConfigurationSelector.Properties.Items.Add(new ComboBoxItem(config.Key));
                    }

                    if (string.IsNullOrEmpty(CurrentConfiguration) && Configurations.Count > 0)
                    {
                        CurrentConfiguration = Configurations.Keys.First();
                    }
                }

                _cbeConfigurationSelector.EditValue = CurrentConfiguration;
                UpdateConfigurationSelectorButtonState();
                UpdateAreasEnabled();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Enables the areas and binds the query whenever a Data View is selected.
        /// </summary>
        private void UpdateAreasEnabled()
        {
            // With no resolvable query the panel is disabled. The hint label is shown only while
            // the areas have never been built; once they exist they stay visible but disabled.
            ProjectQueriesConfig.ProjectQuery? query = GetCurrentQuery();
            _pnlAreas!.Enabled = query != null;
            _lblAreasHint!.Visible = query == null && !_areasBuilt;

            if (query == null)
                return;

            // The areas are built on the first query that resolves. Only the classes and table
            // setup areas are bound here; the filter, properties and link areas receive the query
            // when a class is shown.
            EnsureAreasBuilt();
            _areaClasses!.BindQuery(query);
            _areaTableSetup!.BindQuery(query);
            UpdateLinkAreaVisibility(query);
        }

        /// <summary>
        /// Builds all area userconrols and connects their model changed events.
        /// </summary>
        private void EnsureAreasBuilt()
        {
            if (_areasBuilt)
                return;

            // Only the filter area is not given the shared context.
            _projectContext = new QueriesProjectContext();

            _areaClasses = new QueriesClassesArea() { Dock = DockStyle.Fill };
            _areaFilter = new QueriesFilterArea() { Dock = DockStyle.Fill };
            _areaProperties = new QueriesPropertiesArea() { Dock = DockStyle.Fill };
            _areaLink = new QueriesLinkArea() { Dock = DockStyle.Fill };
            _areaTableSetup = new QueriesTableSetupArea() { Dock = DockStyle.Fill };

            _areaClasses.Initialize(_projectContext);
            _areaProperties.Initialize(_projectContext);
            _areaLink.Initialize(_projectContext);
            _areaTableSetup.Initialize(_projectContext);

            // classes area above the filter area (left)
            SplitContainerControl splitTop = new SplitContainerControl { Dock = DockStyle.Fill, Horizontal = false };
            // Left column: classes on top and filter below, stacked vertically with the splitter
            // 340 pixels from the top.
            splitTop.Panel1.Controls.Add(WrapInGroup(PlantToolsResources.Queries_Setup_Area_Classes, _areaClasses));
            splitTop.Panel2.Controls.Add(WrapInGroup(PlantToolsResources.Queries_Setup_Area_Filter, _areaFilter));
            splitTop.SplitterPosition = 340;

            // properties area above the mapping area (middle, used in link mode)
            _splitMiddle = new SplitContainerControl { Dock = DockStyle.Fill, Horizontal = false };
            _splitMiddle.Panel1.Controls.Add(WrapInGroup(PlantToolsResources.Queries_Setup_Area_Properties, _areaProperties));
            _splitMiddle.Panel2.Controls.Add(WrapInGroup(PlantToolsResources.Queries_Setup_Area_Link, _areaLink));
            _splitMiddle.SplitterPosition = 340;

            // table setup area right of the middle areas
            SplitContainerControl splitContainer = new SplitContainerControl { Dock = DockStyle.Fill, Horizontal = true };
            // Right-hand split: the middle properties/link stack on the left and the table preview
            // on the right, with the splitter 380 pixels in.
            splitContainer.Panel1.Controls.Add(_splitMiddle);
            splitContainer.Panel2.Controls.Add(WrapInGroup(PlantToolsResources.Queries_Setup_Area_TablePreview, _areaTableSetup));
            splitContainer.SplitterPosition = 380;

            // Outer split: the left column against everything else, with the splitter 300 pixels
            // from the left.
            SplitContainerControl splitMain = new SplitContainerControl { Dock = DockStyle.Fill, Horizontal = true };
            splitMain.Panel1.Controls.Add(splitTop);
            splitMain.Panel2.Controls.Add(splitContainer);
            splitMain.SplitterPosition = 300;

            _lblAreasHint!.Visible = false;
            _pnlAreas!.Controls.Add(splitMain);
            // Brought to the front so it is laid out above the hint label that shares the panel.
            splitMain.BringToFront();

            // Handlers are attached after construction and layout. Setting _areasBuilt last means
            // code guarded by that flag only sees fully built areas.
            _areaClasses.ModelChanged += OnAreas_ModelChanged;
            _areaClasses.SelectedClassChanged += OnClasses_SelectedClassChanged;
            _areaFilter.ModelChanged += OnAreas_ModelChanged;
            _areaProperties.ModelChanged += OnAreas_ModelChanged;
            _areaLink.ModelChanged += OnAreas_ModelChanged;
            _areaTableSetup.ModelChanged += OnAreas_ModelChanged;
            _areaTableSetup.PreviewRefreshing += OnTableSetup_PreviewRefreshing;
            _areasBuilt = true;
        }

        /// <summary>
        /// Wraps an area control in a captioned group control.
        /// </summary>
        private static GroupControl WrapInGroup(string caption, Control content)
        {
            // Doubles each ampersand so that a single '&' in a resource caption displays as a
            // literal ampersand instead of acting as a mnemonic prefix.
            return new GroupControl { Dock = DockStyle.Fill, Text = caption.Replace("&", "&&"), Controls = { content } };
        }

        /// <summary>
        /// Toggles the link area by the class mode of the query.
        /// </summary>
        private void UpdateLinkAreaVisibility(ProjectQueriesConfig.ProjectQuery? query)
        {
            if (_splitMiddle != null)
            {
                // In P3d mode only Panel1 (properties) is shown and the link area is hidden. Any
                // other mode, or a null query, shows both panels.
                _splitMiddle.PanelVisibility = (query != null && query.Mode == ProjectQueriesConfig.ProjectQueryClassMode.P3d)
                    ? SplitPanelVisibility.Panel1
                    : SplitPanelVisibility.Both;
            }
        }

        /// <summary>
        /// Shows the selected class of the currently configured Data View in the filter, properties and link areas.
        /// </summary>
        private void ShowSelectedClassInAreas()
        {
            // Reads the class currently selected in the classes area and hands it, with the
            // resolved query, to the three dependent areas.
            ProjectQueriesConfig.ProjectQuery? query = GetCurrentQuery();
            IClassDefinition? classDef = _areaClasses!.SelectedClass;
            _areaFilter!.ShowClass(query, classDef);
            _areaProperties!.ShowClass(query, classDef);
            _areaLink!.ShowClass(query, classDef);
        }

        /// <summary>
        /// Flushes unfinished filter edits before the table setup area refreshes its preview, so
        /// the preview uses the latest filter.
        /// </summary>
        private void OnTableSetup_PreviewRefreshing(object? sender, EventArgs e)
        {
            try
            {
                _areaFilter!.CommitPendingEdits();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnClasses_SelectedClassChanged(object? sender, EventArgs e)
        {
            try
            {
                ShowSelectedClassInAreas();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Every area change first revalidates, so the parent's change flag follows the settings.
        /// Class changes then rebind the dependent areas, link visibility and the table setup. Link
        /// changes refresh the properties view and mark the preview stale. Filter changes only mark
        /// it stale. Properties and table setup changes only revalidate.
        /// </summary>
        private void OnAreas_ModelChanged(object? sender, EventArgs e)
        {
            try
            {
                ValidateForOk();

                if (sender == _areaClasses)
                {
                    ShowSelectedClassInAreas();
                    UpdateLinkAreaVisibility(GetCurrentQuery());
                    _areaTableSetup!.BindQuery(GetCurrentQuery());
                }
                else if (sender == _areaLink)
                {
                    _areaProperties!.ShowClass(GetCurrentQuery(), _areaClasses!.SelectedClass);
                    _areaTableSetup!.MarkPreviewStale();
                }
                else if (sender == _areaFilter)
                {
                    _areaTableSetup!.MarkPreviewStale();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The shared context is disposed here, outside Dispose(bool). The areas themselves are
        /// children of the panel, so they are disposed through the control tree.
        /// </summary>
        private void OnControlDisposed(object? sender, EventArgs e)
        {
            _projectContext?.Dispose();
            _projectContext = null;
        }

        /// <summary>
        /// Only a list selection moves CurrentConfiguration to the combo box text. Typing alone
        /// only updates the button states through KeyUp.
        /// </summary>
        private void OnConfigurationSelector_SelectedIndexChanged(object? sender, EventArgs e)
        {
            CurrentConfiguration = _cbeConfigurationSelector!.EditValue as string;
            UpdateConfigurationSelectorButtonState();
            UpdateAreasEnabled();
        }

        /// <summary>
        /// The button states depend on the typed text, so they are recomputed on every key release.
        /// </summary>
        private void OnConfigurationSelector_KeyUp(object? sender, KeyEventArgs e)
        {
            UpdateConfigurationSelectorButtonState();
        }

        private void OnConfigurationSelector_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                // Add, remove and import are identified by their predefined kind. The two Glyph
                // buttons are split by their Tag. The Combo button matches no case and is ignored.
                switch (e.Button.Kind)
                {
                    case ButtonPredefines.Delete:
                        OnConfigurationSelector_Remove();
                        break;
                    case ButtonPredefines.Plus:
                        OnConfigurationSelector_Add();
                        break;
                    case ButtonPredefines.Ellipsis:
                        OnConfigurationSelector_Import();
                        break;
                    case ButtonPredefines.Glyph:
                        switch (e.Button.Tag?.ToString())
                        {
                            case ButtonActionKeyRename:
                                OnConfigurationSelector_Rename();
                                break;
                            case ButtonActionKeyCopy:
                                OnConfigurationSelector_Duplicate();
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Passes the trimmed typed text to the settings as the new name. If Add returns null,
        /// CurrentConfiguration becomes null and FillConfigurationSelector falls back to the first
        /// configuration.
        /// </summary>
        private void OnConfigurationSelector_Add()
        {
            string? newName = (_cbeConfigurationSelector!.EditValue as string)?.Trim();
            ProjectQueriesConfig.ProjectQuery? configurationNew = QueriesSettings!.Add(newName);
            CurrentConfiguration = configurationNew?.Name;
            FillConfigurationSelector();
        }

        /// <summary>
        /// Removes the configuration named by CurrentConfiguration, not by the typed text. Clearing
        /// the name lets the refill select the first remaining configuration.
        /// </summary>
        private void OnConfigurationSelector_Remove()
        {
            if (string.IsNullOrWhiteSpace(CurrentConfiguration))
                return;

            QueriesSettings!.Remove(CurrentConfiguration);
            CurrentConfiguration = null;
            FillConfigurationSelector();
        }

        /// <summary>
        /// Renames the current query to the trimmed typed text. With no query or a blank text
        /// nothing is renamed, and the refill resets the combo box to CurrentConfiguration.
        /// </summary>
        private void OnConfigurationSelector_Rename()
        {
            string newName = (_cbeConfigurationSelector!.EditValue as string)?.Trim() ?? string.Empty;
            ProjectQueriesConfig.ProjectQuery? query = GetCurrentQuery();

            if (query != null && !string.IsNullOrWhiteSpace(newName))
            {
                ProjectQueriesConfig.ProjectQuery? configurationNew = QueriesSettings!.Rename(query, newName);
                CurrentConfiguration = configurationNew?.Name;
            }

            FillConfigurationSelector();
        }

        /// <summary>
        /// Duplicates the current query. The copy is renamed to the typed text only when that text
        /// is non-blank and no configuration of that name exists; otherwise it keeps the name
        /// Duplicate gave it.
        /// </summary>
        private void OnConfigurationSelector_Duplicate()
        {
            ProjectQueriesConfig.ProjectQuery? query = GetCurrentQuery();

            if (query != null)
            {
                ProjectQueriesConfig.ProjectQuery? configurationNew = QueriesSettings!.Duplicate(query);

                //rename to configured name
                string duplicateName = (_cbeConfigurationSelector!.EditValue as string)?.Trim() ?? string.Empty;
                if (configurationNew != null && !string.IsNullOrWhiteSpace(duplicateName) && !QueriesSettings!.Contains(duplicateName))
                {
                    _ = QueriesSettings!.Rename(configurationNew, duplicateName);
                }

                // Takes the name of the object Duplicate returned, read after the rename attempt.
                CurrentConfiguration = configurationNew?.Name;
            }

            FillConfigurationSelector();
        }

        /// <summary>
        /// Imports Data View(s) from an external 'ProjectQueries.xml' file into current settings.
        /// </summary>
        private void OnConfigurationSelector_Import()
        {
            try
            {
                using OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = PlantToolsResources.Queries_Setup_ConfigurationSelector_Import_ToolTip;
                openFileDialog.Filter = "Project Queries (ProjectQueries.xml)|ProjectQueries.xml|XML files (*.xml)|*.xml|All files (*.*)|*.*";
                openFileDialog.CheckFileExists = true;

                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // Loads the chosen file as a separate settings object. An empty or missing config
                // list ends the import without touching the current settings.
                ProjectQueriesConfig.QueriesSettings? imported = ProjectQueriesConfig.QueriesSettings.Instance.Load(openFileDialog.FileName, true);
                if (imported?.Configs == null || imported.Configs.Count == 0)
                    return;

                ProjectQueriesConfig.ProjectQuery? first = null;
                foreach (ProjectQueriesConfig.ProjectQuery query in imported.Configs)
                {
                    if (query != null)
                    {
                        // Each imported query is cloned before it is added. The variable is
                        // overwritten on every pass, so afterwards it holds the result of the last
                        // Add, and the selection moves to the query added last.
                        first = QueriesSettings!.Add(query.Clone());
                    }
                }

                if (first != null)
                {
                    CurrentConfiguration = first.Name;
                }

                FillConfigurationSelector();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Disposes the designer's component container; the shared context is handled by
        /// OnControlDisposed.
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
        /// Designer layout: a padded one-column table whose auto-sized first row holds the label
        /// and the combo box (in a 380-pixel column), and whose second row fills the rest with the
        /// areas panel. The hint label and label texts set here are replaced by Localize.
        /// AutoComplete is off, so typed text stays as entered for the add, rename and copy actions
        /// that read it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _tplMain = new TableLayoutPanel();
            _tlpConfigurationSelector = new TableLayoutPanel();
            _lbcConfigurationSelector = new LabelControl();
            _cbeConfigurationSelector = new ComboBoxEdit();
            _pnlAreas = new PanelControl();
            _lblAreasHint = new LabelControl();
            _tplMain.SuspendLayout();
            _tlpConfigurationSelector.SuspendLayout();
            ((ISupportInitialize)_cbeConfigurationSelector.Properties).BeginInit();
            ((ISupportInitialize)_pnlAreas).BeginInit();
            _pnlAreas.SuspendLayout();
            SuspendLayout();
            // 
            // _tplMain
            // 
            _tplMain.ColumnCount = 1;
            _tplMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tplMain.Controls.Add(_tlpConfigurationSelector, 0, 0);
            _tplMain.Controls.Add(_pnlAreas, 0, 1);
            _tplMain.Dock = DockStyle.Fill;
            _tplMain.Location = new Point(0, 0);
            _tplMain.Name = "_tplMain";
            _tplMain.Padding = new Padding(10);
            _tplMain.RowCount = 2;
            _tplMain.RowStyles.Add(new RowStyle());
            _tplMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tplMain.Size = new Size(819, 613);
            _tplMain.TabIndex = 0;
            // 
            // _tlpConfigurationSelector
            // 
            _tlpConfigurationSelector.AutoSize = true;
            _tlpConfigurationSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpConfigurationSelector.ColumnCount = 3;
            _tlpConfigurationSelector.ColumnStyles.Add(new ColumnStyle());
            _tlpConfigurationSelector.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 380F));
            _tlpConfigurationSelector.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpConfigurationSelector.Controls.Add(_lbcConfigurationSelector, 0, 0);
            _tlpConfigurationSelector.Controls.Add(_cbeConfigurationSelector, 1, 0);
            _tlpConfigurationSelector.Dock = DockStyle.Fill;
            _tlpConfigurationSelector.Location = new Point(10, 10);
            _tlpConfigurationSelector.Margin = new Padding(0, 0, 0, 10);
            _tlpConfigurationSelector.Name = "_tlpConfigurationSelector";
            _tlpConfigurationSelector.RowCount = 1;
            _tlpConfigurationSelector.RowStyles.Add(new RowStyle());
            _tlpConfigurationSelector.Size = new Size(799, 33);
            _tlpConfigurationSelector.TabIndex = 0;
            // 
            // _lbcConfigurationSelector
            // 
            _lbcConfigurationSelector.Dock = DockStyle.Fill;
            _lbcConfigurationSelector.Location = new Point(0, 0);
            _lbcConfigurationSelector.Margin = new Padding(0, 0, 5, 0);
            _lbcConfigurationSelector.MinimumSize = new Size(0, 23);
            _lbcConfigurationSelector.Name = "_lbcConfigurationSelector";
            _lbcConfigurationSelector.Size = new Size(129, 23);
            _lbcConfigurationSelector.TabIndex = 0;
            _lbcConfigurationSelector.Text = "Data View Name";
            // 
            // _cbeConfigurationSelector
            // 
            _cbeConfigurationSelector.Dock = DockStyle.Fill;
            _cbeConfigurationSelector.Location = new Point(134, 0);
            _cbeConfigurationSelector.Margin = new Padding(0);
            _cbeConfigurationSelector.MinimumSize = new Size(0, 23);
            _cbeConfigurationSelector.Name = "_cbeConfigurationSelector";
            _cbeConfigurationSelector.Properties.AutoComplete = false;
            _cbeConfigurationSelector.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            _cbeConfigurationSelector.Properties.ButtonsStyle = BorderStyles.NoBorder;
            _cbeConfigurationSelector.Size = new Size(665, 20);
            _cbeConfigurationSelector.TabIndex = 1;
            // 
            // _pnlAreas
            // 
            _pnlAreas.Controls.Add(_lblAreasHint);
            _pnlAreas.Dock = DockStyle.Fill;
            _pnlAreas.Location = new Point(13, 56);
            _pnlAreas.Name = "_pnlAreas";
            _pnlAreas.Size = new Size(793, 544);
            _pnlAreas.TabIndex = 1;
            // 
            // _lblAreasHint
            // 
            _lblAreasHint.Appearance.Options.UseTextOptions = true;
            _lblAreasHint.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            _lblAreasHint.Appearance.TextOptions.VAlignment = VertAlignment.Center;
            _lblAreasHint.Dock = DockStyle.Fill;
            _lblAreasHint.Location = new Point(2, 2);
            _lblAreasHint.Name = "_lblAreasHint";
            _lblAreasHint.Size = new Size(789, 540);
            _lblAreasHint.TabIndex = 0;
            _lblAreasHint.Text = "Select or create a Data View to begin.";
            // 
            // PlantProjectSetupControlPlantToolsQueriesContent
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(819, 613);
            Controls.Add(_tplMain);
            FormBorderStyle = FormBorderStyle.None;
            Name = "PlantProjectSetupControlPlantToolsQueriesContent";
            Text = "PlantProjectSetupControlPlantToolsQueriesContent";
            _tplMain.ResumeLayout(false);
            _tplMain.PerformLayout();
            _tlpConfigurationSelector.ResumeLayout(false);
            _tlpConfigurationSelector.PerformLayout();
            ((ISupportInitialize)_cbeConfigurationSelector.Properties).EndInit();
            ((ISupportInitialize)_pnlAreas).EndInit();
            _pnlAreas.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
