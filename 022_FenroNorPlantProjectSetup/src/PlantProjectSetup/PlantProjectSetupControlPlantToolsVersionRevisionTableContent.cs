/*
 * Edits the shared revision table settings: named configurations, frame sizes with width, height
 * and unit, and for each configuration one setup per frame size. The constructor builds and wires
 * the controls, then UpdateData reloads the settings, fills the selector combos and loads the
 * chosen configuration and frame size setup into the controls. User edits go through
 * MarkDirtyFromEdit, which writes every control back into the current setup and raises change
 * notification on the tree data node and the owning setup control. The _isLoadingSetup and
 * _isInitInProgress flags are the shared state that keep programmatic loading from counting as an
 * edit. Block names and attribute tags are read from DWG files through AutoCAD databases, and
 * picking in the drawing hides the setup form; both are skipped in the standalone executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsAllModule;
using RevisionFieldsPropertyConfig = FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using RevisionTablesConfig = FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Setup control for the revision table content box.
    /// Edits named revision table configurations: the drawing property, and per frame size
    /// the table row and header sources, the field-to-attribute mapping, and the insertion
    /// area and options.
    /// </summary>
    public class PlantProjectSetupControlPlantToolsVersionRevisionTableContent : XtraFormWithHelpButton
    {
        #region Member variables

        /// <summary>
        /// Resolved through the logger helper on each access, not cached. It is used for warnings
        /// and errors from DWG reading, drawing property lookup, import and picking.
        /// </summary>
        private static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// The owning setup control. It supplies the current tree data node and module key, it is
        /// the form hidden while picking in the drawing, and it receives change notifications.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        private readonly SplitGroupPanel _viewPanel;

        // Initialized in UpdateData.
        private DataNodeVersionRevisionSetupRevisionTable _dataNode;

        // Set while UpdateData runs; suppresses change notification.
        private bool _isInitInProgress;

        // Managed revision tables configuration, reloaded by LoadConfig.
        private RevisionTablesConfig.RevisionTables _config;

        // Toggled around programmatic loading of the controls to suppress change tracking and selection changed logic.
        private bool _isLoadingSetup;

        // Currently displayed frame size name.
        private string _currentFrameSizeName;

        // The eight placement orientations (four corner starts, each vertical or horizontal).
        private const int OrientationCount = 8;

        /// <summary>
        /// Action keys stored in the Tag of glyph buttons. All glyph buttons share
        /// ButtonPredefines.Glyph, so the click handlers tell them apart only by comparing the tag
        /// text with these constants.
        /// </summary>
        public const string ButtonActionKeyRename = "Rename";
        public const string ButtonActionKeyCopy = "Copy";
        public const string ButtonActionKeyEdit = "Edit";

        /// <summary>
        /// The image options are kept as fields so UpdateConfigNameButtonState can swap the rename
        /// and copy glyphs between their normal and disabled images in place.
        /// </summary>
        private EditorButtonImageOptions _configNameRenameImage;
        private EditorButtonImageOptions _configNameCopyImage;
        /// <summary>
        /// Each button is created once and reused. WireEditorButtons only creates a button when its
        /// field is null, so rewiring rebuilds the combo's button list but keeps the same instances
        /// that UpdateConfigNameButtonState updates.
        /// </summary>
        private EditorButton _configNameAdd;
        private EditorButton _configNameRename;
        private EditorButton _configNameCopy;
        private EditorButton _configNameRemove;
        private EditorButton _configNameImport;
        private EditorButton _frameSizeEdit;

        /// <summary>
        /// Millimetres per inch, used in both directions by FormatDimensionLine: multiplied for
        /// imperial values and divided for metric ones.
        /// </summary>
        private const double MmPerInch = 25.4;

        /// <summary>
        /// The binding source of the mapping grid, with one row per revision field. LoadMappingRows
        /// rebuilds it and SaveControlsIntoSetup reads it back.
        /// </summary>
        private BindingList<FieldMappingRow> _mappingRows;

        #endregion

        #region Constructor and Open

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="plantProjectSetupControl">Setup control.</param>
        /// <param name="viewPanel">View panel.</param>
        public PlantProjectSetupControlPlantToolsVersionRevisionTableContent(PlantProjectSetup plantProjectSetupControl, SplitGroupPanel viewPanel)
        {
            // Read first, because whether the skin change handler is attached depends on whether
            // the module runs as the standalone executable.
            ModuleKey currentModuleKey = plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey;

            _plantProjectSetupControl = plantProjectSetupControl;
            _viewPanel = viewPanel;

            InitializeComponent();

            // Order matters here. The orientation items and the mapping grid must exist before any
            // setup is loaded into them, and _config must be loaded before WireEditorButtons
            // computes the button state from it.
            InitOrientationCombo();
            BuildMappingGrid();
            LoadConfig();

            WireEditorButtons();
            WireSourceRadios();
            WireBrowseButtons();
            WirePickButtons();
            WireEditChangeTracking();
            WireMappingTagRefresh();

            // Localize runs before UpdateData, so orientation descriptions and button tooltips are
            // already in place. UpdateData then fills the controls with _isInitInProgress set, so
            // the change handlers wired above raise no notification.
            Localize();
            UpdateData();

            // Wired last, so the first AdjustInsertionHeight sees the header group after it is
            // filled with loaded content.
            WireInsertionHeight();

            // Removing each handler before adding it keeps exactly one subscription. These are
            // static events, so they keep this instance reachable until Dispose removes the
            // handlers.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            // The skin handler is attached only in the standalone executable; in other hosts it
            // stays removed.
            if (currentModuleKey.IsExe())
            {
                PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
            }
        }

        /// <summary>
        /// Fill the orientation combo with the eight placement orientations, each shown with
        /// the matching direction glyph, and pre-select the first.
        /// </summary>
        private void InitOrientationCombo()
        {
            // The image order must match the description order in LocalizeOrientationItems. Item i
            // shows image i, and the item index is what is stored as the setup's orientation.
            _ilOrientation.Images.Clear();
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_BLTR_Vertical_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_BLTR_Horizontal_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_BRTL_Vertical_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_BRTL_Horizontal_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_TLBR_Vertical_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_TLBR_Horizontal_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_TRBL_Vertical_16x16);
            _ilOrientation.Images.Add(PlantToolResources.Resources.PlantToolsResources.Order_TRBL_Horizontal_16x16);

            _cbeOrientation.Properties.Items.Clear();
            for (int i = 0; i < OrientationCount; i++)
            {
                // The item value and the image index are both i. As a result SelectedIndex, value
                // and glyph all coincide, and SaveControlsIntoSetup can store SelectedIndex
                // directly as setup.Orientation.
                _cbeOrientation.Properties.Items.Add(new ImageComboBoxItem(string.Empty, i, i));
            }
            LocalizeOrientationItems();
            // Gives the combo a defined orientation before any setup is loaded.
            _cbeOrientation.SelectedIndex = 0;
        }

        /// <summary>
        /// Apply the localized orientation descriptions (the combo items must already exist).
        /// </summary>
        private void LocalizeOrientationItems()
        {
            string[] descriptions = new string[]
            {
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_BLTR_Vertical,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_BLTR_Horizontal,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_BRTL_Vertical,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_BRTL_Horizontal,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_TLBR_Vertical,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_TLBR_Horizontal,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_TRBL_Vertical,
                PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation_TRBL_Horizontal
            };
            // Both counts bound the loop, so a mismatch between the items and the descriptions
            // cannot index past either one.
            for (int i = 0; i < _cbeOrientation.Properties.Items.Count && i < descriptions.Length; i++)
            {
                ImageComboBoxItem item = _cbeOrientation.Properties.Items[i];
                if (item != null)
                {
                    item.Description = descriptions[i];
                }
            }
        }

        #endregion

        #region Config, combos, buttons, and per-configuration frame size setups

        /// <summary>Load the managed revision tables configuration from settings.</summary>
        private void LoadConfig()
        {
            // Takes the revision tables instance that the settings manager exposes. Every add,
            // remove, rename and import below changes _config in place, and UpdateData calls this
            // again to pick up the current instance.
            _config = SettingsManager.Instance.RevisionTables;
        }

        /// <summary>Populate the editable drawing property combo from the current project's available drawing property names.</summary>
        private void PopulateDrawingPropertyCombo()
        {
            // The previous flag value is restored instead of cleared. This lets loaders nest, for
            // example LoadSetupIntoControls calling PopulateBlockNames, without the inner call
            // ending the outer loading state early; the other loaders use the same pattern.
            bool wasLoading = _isLoadingSetup;
            _isLoadingSetup = true;
            try
            {
                _cbeDrawingProperty.Properties.Items.Clear();
                try
                {
                    // Only the dictionary keys are used as property names. Any exception is
                    // logged, and the combo keeps whatever was added before the failure, which is
                    // usually nothing.
                    Dictionary<string, string> propertyNames = AcPlant.Project.ProjectUtils.GetDrawingPropertyNames(null, null, null, false);
                    if (propertyNames != null)
                    {
                        List<string> names = new List<string>(propertyNames.Keys);
                        // Sorted case-insensitively in the current culture, so the list order does
                        // not depend on the dictionary order.
                        names.Sort(StringComparer.CurrentCultureIgnoreCase);
                        foreach (string name in names)
                        {
                            _cbeDrawingProperty.Properties.Items.Add(name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn(ex.Message, ex);
                }
            }
            finally
            {
                _isLoadingSetup = wasLoading;
            }
        }

        /// <summary>Whether a frame size with the given name exists in the managed config (null-safe).</summary>
        private bool ContainsFrameSize(string name)
        {
            return _config != null && _config.ContainsFrameSize(name);
        }

        /// <summary>Find a frame size in the managed config by name, or null (null-safe).</summary>
        private RevisionTablesConfig.FrameSize FindFrameSize(string name)
        {
            // Copied to a local so the null check and the lookup use the same reference.
            RevisionTablesConfig.RevisionTables config = _config;
            return config != null ? config.GetFrameSize(name) : null;
        }

        /// <summary>Rebuild the frame-size combo from the managed config and select the given frame size.</summary>
        /// <param name="selectName">Frame size to select; nothing is selected when null or unknown.</param>
        private void RefreshFrameSizeCombo(string selectName)
        {
            bool wasLoading = _isLoadingSetup;
            _isLoadingSetup = true;
            try
            {
                // Rebuilt under the loading flag, so setting EditValue below runs only the tooltip
                // branch of OnFrameSizeSelectionChanged and not its reload.
                _cbeFrameSize.Properties.Items.Clear();
                if (_config != null && _config.FrameSizes != null)
                {
                    foreach (RevisionTablesConfig.FrameSize frameSize in _config.FrameSizes)
                    {
                        _cbeFrameSize.Properties.Items.Add(frameSize.Name);
                    }
                }
                if (!string.IsNullOrEmpty(selectName) && ContainsFrameSize(selectName))
                {
                    _cbeFrameSize.EditValue = selectName;
                }
                else
                {
                    _cbeFrameSize.EditValue = null;
                }
                // _currentFrameSizeName follows the combo, so after this call it holds either the
                // requested name or null. Callers then pass it to LoadSetupIntoControls.
                _currentFrameSizeName = _cbeFrameSize.EditValue as string;
            }
            finally
            {
                _isLoadingSetup = wasLoading;
            }
            // Runs after the flag is restored; it only reads the combo value and the frame size
            // list.
            UpdateFrameSizeTooltip();
        }

        /// <summary>Rebuild the configuration selector from the managed config (empty or unknown field falls back to first configuration).</summary>
        /// <param name="select">Configuration to select; falls back to the first configuration when null or unknown.</param>
        private void RefreshConfigNameCombo(string select)
        {
            bool wasLoading = _isLoadingSetup;
            _isLoadingSetup = true;
            try
            {
                _cbeConfigName.Properties.Items.Clear();
                if (_config != null && _config.Configs != null)
                {
                    foreach (RevisionTablesConfig.RevisionTableConfig cfg in _config.Configs)
                    {
                        _cbeConfigName.Properties.Items.Add(cfg.Name);
                    }
                }
                // The fallback order is: the requested name if it exists, else the first
                // configuration, else nothing. For example, a request for a removed name with
                // configurations [A, B] selects A.
                if (!string.IsNullOrEmpty(@select) && (_config?.ContainsConfig(@select) ?? false))
                {
                    _cbeConfigName.EditValue = @select;
                }
                else if (_config?.Configs?.Count > 0)
                {
                    _cbeConfigName.SelectedIndex = 0;
                }
                else
                {
                    _cbeConfigName.EditValue = null;
                }
                // Taken from the combo rather than from the argument, so the current name always
                // matches what the selector shows.
                CurrentConfigName = _cbeConfigName.EditValue as string;
            }
            finally
            {
                _isLoadingSetup = wasLoading;
            }
        }

        /// <summary>Wire the add/remove/rename/copy/import buttons of the config combo and the edit/add/remove buttons of the frame-size combo.</summary>
        private void WireEditorButtons()
        {
            if (_configNameAdd == null)
            {
                _configNameAdd = new EditorButton(ButtonPredefines.Plus);
            }
            if (_configNameRename == null)
            {
                _configNameRenameImage = new EditorButtonImageOptions { Image = PlantToolResources.Resources.PlantToolsResources.Rename12x12 };
                _configNameRename = MakeGlyphButton(_configNameRenameImage, ButtonActionKeyRename);
            }
            if (_configNameCopy == null)
            {
                _configNameCopyImage = new EditorButtonImageOptions { Image = PlantToolResources.Resources.PlantToolsResources.Copy12x12 };
                _configNameCopy = MakeGlyphButton(_configNameCopyImage, ButtonActionKeyCopy);
            }
            if (_configNameRemove == null)
            {
                _configNameRemove = new EditorButton(ButtonPredefines.Minus);
            }
            if (_configNameImport == null)
            {
                _configNameImport = new EditorButton(ButtonPredefines.Ellipsis);
            }
            // Standard text edit style lets the user type a new name into the selector, and add,
            // rename and copy read that typed text. Auto-complete is off so that a typed prefix of
            // an existing name is not completed to that name.
            _cbeConfigName.Properties.TextEditStyle = TextEditStyles.Standard;
            _cbeConfigName.Properties.AutoComplete = false;
            // Replaces the designer's button list. The order here only sets the visual order,
            // because clicks are dispatched by Kind and Tag, not by position.
            _cbeConfigName.Properties.Buttons.Clear();
            _cbeConfigName.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Combo),
                _configNameAdd,
                _configNameRemove,
                _configNameRename,
                _configNameCopy,
                _configNameImport
            });
            // Each handler is removed before it is added, so calling this method again never
            // doubles a handler.
            _cbeConfigName.Properties.ButtonClick -= OnConfigNameButtonClick;
            _cbeConfigName.Properties.ButtonClick += OnConfigNameButtonClick;
            _cbeConfigName.SelectedIndexChanged -= OnConfigNameSelectionChanged;
            _cbeConfigName.SelectedIndexChanged += OnConfigNameSelectionChanged;
            _cbeConfigName.KeyUp -= OnConfigNameKeyUp;
            _cbeConfigName.KeyUp += OnConfigNameKeyUp;

            if (_frameSizeEdit == null)
            {
                EditorButtonImageOptions frameSizeEditImage = new EditorButtonImageOptions { Image = PlantToolResources.Resources.PlantToolsResources.EditImage12x12 };
                _frameSizeEdit = MakeGlyphButton(frameSizeEditImage, ButtonActionKeyEdit);
            }
            _cbeFrameSize.Properties.Buttons.Clear();
            _cbeFrameSize.Properties.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Combo),
                _frameSizeEdit,
                new EditorButton(ButtonPredefines.Plus),
                new EditorButton(ButtonPredefines.Minus)
            });
            _cbeFrameSize.Properties.ButtonClick -= OnFrameSizeButtonClick;
            _cbeFrameSize.Properties.ButtonClick += OnFrameSizeButtonClick;
            _cbeFrameSize.SelectedIndexChanged -= OnFrameSizeSelectionChanged;
            _cbeFrameSize.SelectedIndexChanged += OnFrameSizeSelectionChanged;

            // Sets the initial enabled state. With no typed text, add, rename and copy start
            // disabled.
            UpdateConfigNameButtonState();
        }

        /// <summary>Create an inline glyph-only button that carries its action key in the Tag.</summary>
        /// <param name="imageOptions">Glyph to display.</param>
        /// <param name="actionKey">Action key stored in the button tag and matched in the click handler.</param>
        private static EditorButton MakeGlyphButton(EditorButtonImageOptions imageOptions, string actionKey)
        {
            // The action key is passed both as the button's tag argument and in Tag, and the click
            // handlers read Tag. The caption is empty and there is no shortcut, so only the glyph
            // shows.
            return new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, imageOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), null, actionKey, null, ToolTipAnchor.Default) { Tag = actionKey };
        }

        /// <summary>Handle a frame-size selection change: load the setup of the newly selected frame size and refresh the tooltip.</summary>
        private void OnFrameSizeSelectionChanged(object sender, EventArgs e)
        {
            // During programmatic loading only the tooltip is refreshed; the loader sets
            // _currentFrameSizeName itself.
            if (_isLoadingSetup)
            {
                UpdateFrameSizeTooltip();
                return;
            }
            string newFrameSizeName = _cbeFrameSize.EditValue as string;
            // Reloads only when the name really changes, compared case-insensitively, so picking
            // the same entry again does not reload the controls.
            if (!string.Equals(newFrameSizeName, _currentFrameSizeName, StringComparison.CurrentCultureIgnoreCase))
            {
                _currentFrameSizeName = newFrameSizeName;
                LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            }
            UpdateFrameSizeTooltip();
        }

        /// <summary>Refresh the frame-size combo tooltip with the selected frame size's width and height, each shown in its own unit with the converted value (e.g. 17" (432 mm) for imperial, 432 (17.01") for metric).</summary>
        private void UpdateFrameSizeTooltip()
        {
            // When no frame size is selected, or both of its dimensions are blank, the tooltip is
            // empty. The title is also empty when nothing is selected.
            RevisionTablesConfig.FrameSize frameSize = FindFrameSize(_cbeFrameSize.EditValue as string);
            string toolTip = string.Empty;
            if (frameSize != null && (!string.IsNullOrWhiteSpace(frameSize.Width) || !string.IsNullOrWhiteSpace(frameSize.Height)))
            {
                List<string> spans = new List<string>();
                spans.Add(FormatDimensionLine(PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_Width, frameSize.Width, frameSize.IsImperial));
                spans.Add(FormatDimensionLine(PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_Height, frameSize.Height, frameSize.IsImperial));
                // Width and height each get their own line. A blank dimension still shows its
                // label alone.
                toolTip = string.Join(Environment.NewLine, spans);
            }
            _cbeFrameSize.ToolTipTitle = frameSize?.Name ?? string.Empty;
            _cbeFrameSize.ToolTip = toolTip;
        }

        /// <summary>Build one tooltip line for a frame size dimension with its converted value; inches (IsImperial true) are shown with " and mm alongside, millimeters (IsImperial false) with inches alongside.</summary>
        /// <param name="label">Localized dimension label (already includes the colon separator).</param>
        /// <param name="rawValue">Persisted dimension value, interpreted in the declared unit per IsImperial.</param>
        /// <param name="isImperial">True when rawValue is in inches, false when it is in millimeters.</param>
        private static string FormatDimensionLine(string label, string rawValue, bool isImperial)
        {
            // There are three cases: a blank value gives the label only, an unparsable value gives
            // the label and the raw text, and a parsable value also gets the converted value.
            if (string.IsNullOrWhiteSpace(rawValue))
            {
                return label;
            }
            double value;
            if (!TryParseDimension(rawValue, out value))
            {
                return label + " " + rawValue;
            }
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (isImperial)
            {
                // Imperial example: "17" parses to 17, and 17 × 25.4 = 431.8. Formatted with "0",
                // that is 432, so the line reads: label 17" (432 mm).
                double mm = value * MmPerInch;
                return label + " " + rawValue + "\" (" + mm.ToString("0", culture) + " mm)";
            }
            // Metric example: "432" gives 432 / 25.4 ≈ 17.008. Formatted with "0.00", that is
            // 17.01, so the line reads: label 432 (17.01"). The raw text is always shown as typed,
            // not reformatted.
            double inches = value / MmPerInch;
            return label + " " + rawValue + " (" + inches.ToString("0.00", culture) + "\")";
        }

        /// <summary>Parse a decimal dimension using the current or invariant culture.</summary>
        private static bool TryParseDimension(string text, out double value)
        {
            // The current culture is tried first, so in a culture with a comma decimal separator
            // "12,5" reads as 12.5. The invariant retry then lets "12.5" parse in that culture
            // too.
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value)
                || double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Dispatch frame-size button clicks: add, remove, or edit.</summary>
        private void OnFrameSizeButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Plus and Minus are recognised by their predefined kind, and only the edit glyph is
            // recognised by its Tag. Combo presses match no branch and do nothing here.
            if (e.Button.Kind == ButtonPredefines.Plus)
            {
                AddFrameSize();
            }
            else if (e.Button.Kind == ButtonPredefines.Minus)
            {
                RemoveFrameSize();
            }
            else if (e.Button.Kind == ButtonPredefines.Glyph)
            {
                if (e.Button.Tag?.ToString() == ButtonActionKeyEdit)
                {
                    EditFrameSize();
                }
            }
        }

        /// <summary>Dispatch configuration-name button clicks: add, remove, rename, copy, or import from an XML file.</summary>
        private void OnConfigNameButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Plus)
            {
                AddConfigName();
            }
            else if (e.Button.Kind == ButtonPredefines.Minus)
            {
                RemoveConfigName();
            }
            else if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                ImportConfigs();
            }
            else if (e.Button.Kind == ButtonPredefines.Glyph)
            {
                // A null tag maps to empty text, so the switch matches no case instead of
                // throwing.
                switch (e.Button.Tag?.ToString() ?? string.Empty)
                {
                    case ButtonActionKeyRename:
                        RenameConfigName();
                        break;
                    case ButtonActionKeyCopy:
                        CopyConfigName();
                        break;
                }
            }
        }

        /// <summary>Collect frame size name, width and height, add it to the managed config (or update an existing one of that name), raise change notification, select it, and reload the controls (null-safe config guard).</summary>
        private void AddFrameSize()
        {
            if (_config == null)
            {
                return;
            }
            // The dialog opens with a blank name and dimensions, in metric (false for IsImperial).
            using (FrameSizeEditForm frameSizeEditForm = new FrameSizeEditForm(PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_Caption, string.Empty, string.Empty, string.Empty, false))
            {
                if (frameSizeEditForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string newFrameSizeName = frameSizeEditForm.FrameSizeName;
                // A blank name after OK is ignored, and nothing changes.
                if (string.IsNullOrWhiteSpace(newFrameSizeName))
                {
                    return;
                }
                // If the name already exists, that entry's width, height and unit are overwritten
                // instead of adding a duplicate. Its setups in the configurations are kept.
                RevisionTablesConfig.FrameSize existing = FindFrameSize(newFrameSizeName);
                if (existing != null)
                {
                    existing.Width = frameSizeEditForm.FrameWidth;
                    existing.Height = frameSizeEditForm.FrameHeight;
                    existing.IsImperial = frameSizeEditForm.IsImperial;
                }
                else
                {
                    _config.FrameSizes.Add(new RevisionTablesConfig.FrameSize(newFrameSizeName, frameSizeEditForm.FrameWidth, frameSizeEditForm.FrameHeight, frameSizeEditForm.IsImperial));
                }
                RaiseNotifyHasChangesEvent();
                // Selecting the new name sets _currentFrameSizeName, so the load that follows
                // shows that frame size's setup. If the configuration has no setup for it yet, an
                // empty setup is shown.
                RefreshFrameSizeCombo(newFrameSizeName);
                LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            }
        }

        /// <summary>Remove the selected frame size from the managed config after confirmation (also drop its setup from every configuration), then select the first remaining, reload the controls, and raise change notification (null-safe config guard).</summary>
        private void RemoveFrameSize()
        {
            if (_config == null)
            {
                return;
            }
            string frameSizeName = _cbeFrameSize.EditValue as string;
            if (string.IsNullOrEmpty(frameSizeName))
            {
                return;
            }
            // The numeric and layout arguments are passed through as given to the shared dialog.
            // The message joins the formatted content, a spacer line and the question.
            GenericDialogForm dialogForm = new GenericDialogForm(1421, GenericDialog.OverallTitle, PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_RemoveTitle, string.Join(Environment.NewLine, new List<string>(new string[] { string.Format(PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_RemoveContent, frameSizeName), " ", PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_RemoveQuestion })), GenericDialogButtons.OKCancel, GenericDialogIcons.Question, PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_RemoveExpandedInfo, null, GenericDialogIcons.Undefined, false, null, 0, null, 0, true, 550, false, null, null, SkipReminderFlagDefinition.SkipReminderFlag.None, false, null, "GenericDialogForm");
            // Cancel gets the focus, so pressing Enter does not remove the frame size.
            dialogForm.FocusCancelButton = true;
            DialogResult result;
            // The form is disposed right after it closes; only the stored DialogResult is used
            // afterwards.
            using (dialogForm)
            {
                result = dialogForm.ShowDialog(this);
            }
            if (result != DialogResult.OK)
            {
                return;
            }
            RevisionTablesConfig.FrameSize frameSizeToRemove = FindFrameSize(frameSizeName);
            if (frameSizeToRemove != null)
            {
                _config.FrameSizes.Remove(frameSizeToRemove);
                // Setups keyed to the removed name are dropped from all configurations, so no
                // configuration keeps settings for a frame size that no longer exists.
                RemoveFrameSetupFromConfigs(frameSizeName);
            }
            // Selects the first remaining frame size, or none when the list is empty; with none
            // selected, the load shows an empty setup.
            RefreshFrameSizeCombo(_config.HasFrameSizes ? _config.FrameSizes[0].Name : null);
            LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>Edit the selected frame size's name and width/height, update the managed config (a rename also renames its setups in every configuration), rebuild the combo, reload the controls, and raise change notification (null-safe config guard).</summary>
        private void EditFrameSize()
        {
            if (_config == null)
            {
                return;
            }
            RevisionTablesConfig.FrameSize frameSize = FindFrameSize(_cbeFrameSize.EditValue as string);
            if (frameSize == null)
            {
                return;
            }
            string oldName = frameSize.Name;
            using (FrameSizeEditForm frameSizeEditForm = new FrameSizeEditForm(PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_Caption, frameSize.Name, frameSize.Width, frameSize.Height, frameSize.IsImperial))
            {
                if (frameSizeEditForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                string newName = frameSizeEditForm.FrameSizeName;
                if (string.IsNullOrWhiteSpace(newName))
                {
                    return;
                }
                RevisionTablesConfig.FrameSize existing = FindFrameSize(newName);
                // Renaming onto a different existing frame size merges the two. The edited entry
                // and its setups are removed, and the existing entry takes the entered dimensions
                // and keeps its own setups. For example, editing "A3" to "A4" when "A4" exists
                // leaves a single "A4" with the new dimensions.
                if (existing != null && !ReferenceEquals(existing, frameSize))
                {
                    _config.FrameSizes.Remove(frameSize);
                    RemoveFrameSetupFromConfigs(oldName);
                    frameSize = existing;
                }
                else if (!string.Equals(oldName, newName, StringComparison.CurrentCultureIgnoreCase))
                {
                    RenameFrameSetupInConfigs(oldName, newName);
                }
                // These values go to whichever entry survives: the edited one, or the existing one
                // after a merge.
                frameSize.Name = newName;
                frameSize.Width = frameSizeEditForm.FrameWidth;
                frameSize.Height = frameSizeEditForm.FrameHeight;
                frameSize.IsImperial = frameSizeEditForm.IsImperial;
                RaiseNotifyHasChangesEvent();
                RefreshFrameSizeCombo(newName);
                LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            }
        }

        /// <summary>Remove a frame size's setup from every configuration (keeps the configurations otherwise unchanged).</summary>
        private void RemoveFrameSetupFromConfigs(string frameSizeName)
        {
            if (_config?.Configs == null || string.IsNullOrEmpty(frameSizeName))
            {
                return;
            }
            foreach (RevisionTablesConfig.RevisionTableConfig cfg in _config.Configs)
            {
                // Null setup lists and null entries are skipped. Matching is case-insensitive in
                // the current culture, the same as in the rename below.
                cfg.FrameSetups?.RemoveAll(o => o != null && string.Equals(o.FrameSizeName, frameSizeName, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        /// <summary>Rename a frame size's setup in every configuration (keeps a renamed frame size aligned with its settings).</summary>
        private void RenameFrameSetupInConfigs(string oldName, string newName)
        {
            if (_config?.Configs == null || string.IsNullOrEmpty(oldName))
            {
                return;
            }
            foreach (RevisionTablesConfig.RevisionTableConfig cfg in _config.Configs)
            {
                if (cfg.FrameSetups == null)
                {
                    continue;
                }
                foreach (RevisionTablesConfig.RevisionTableFrameSetup setup in cfg.FrameSetups)
                {
                    if (setup != null && string.Equals(setup.FrameSizeName, oldName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Every matching setup in a configuration is renamed, not just the first.
                        setup.FrameSizeName = newName;
                    }
                }
            }
        }

        /// <summary>Add the typed configuration name to the managed config (select existing if already present), rebuild the selector, reload controls for the new configuration, and raise change notification (null-safe config guard).</summary>
        private void AddConfigName()
        {
            if (_config == null)
            {
                return;
            }
            // The new name is the typed selector text, trimmed. It is read from the edit text
            // because the selector allows free typing.
            string newName = (_cbeConfigName.Text ?? string.Empty).Trim();
            if (string.IsNullOrWhiteSpace(newName))
            {
                return;
            }
            // An existing name is not added again. It is only selected and loaded, and no change
            // is raised.
            if (!_config.ContainsConfig(newName))
            {
                _config.Configs.Add(new RevisionTablesConfig.RevisionTableConfig(newName));
                // Set before the refresh, which then sets it again from the selector's selection.
                CurrentConfigName = newName;
                RaiseNotifyHasChangesEvent();
            }
            RefreshConfigNameCombo(newName);
            LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            UpdateConfigNameButtonState();
        }

        /// <summary>Rename the current configuration in the managed config to the typed name (null-safe config guard).</summary>
        private void RenameConfigName()
        {
            if (_config == null)
            {
                return;
            }
            string newName = (_cbeConfigName.Text ?? string.Empty).Trim();
            string oldName = CurrentConfigName;
            // Needs a current configuration and a new name that is not already used; typing any
            // existing name, including the current one, does nothing. Case handling of the check
            // depends on ContainsConfig.
            if (string.IsNullOrWhiteSpace(newName) || string.IsNullOrEmpty(oldName) || _config.ContainsConfig(newName))
            {
                return;
            }
            RevisionTablesConfig.RevisionTableConfig cfg = _config.GetConfig(oldName);
            if (cfg != null)
            {
                cfg.Name = newName;
                CurrentConfigName = newName;
                RaiseNotifyHasChangesEvent();
            }
            // The controls are not reloaded, because renaming leaves the configuration's content
            // unchanged.
            RefreshConfigNameCombo(newName);
            UpdateConfigNameButtonState();
        }

        /// <summary>Copy the current configuration under the typed new name (null-safe config guard).</summary>
        private void CopyConfigName()
        {
            if (_config == null)
            {
                return;
            }
            string newName = (_cbeConfigName.Text ?? string.Empty).Trim();
            if (string.IsNullOrWhiteSpace(newName) || string.IsNullOrEmpty(CurrentConfigName) || _config.ContainsConfig(newName))
            {
                return;
            }
            RevisionTablesConfig.RevisionTableConfig source = _config.GetConfig(CurrentConfigName);
            // If the current name is not found, an empty configuration is added under the new name
            // instead of a copy.
            RevisionTablesConfig.RevisionTableConfig clone = (source != null ? source.Clone() : new RevisionTablesConfig.RevisionTableConfig());
            clone.Name = newName;
            _config.Configs.Add(clone);
            CurrentConfigName = newName;
            RaiseNotifyHasChangesEvent();
            RefreshConfigNameCombo(newName);
            LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            UpdateConfigNameButtonState();
        }

        /// <summary>Import configurations from another RevisionTables.xml: missing frame sizes are added, configurations are added under unique names, and the last imported configuration becomes current (null-safe config guard).</summary>
        private void ImportConfigs()
        {
            if (_config == null)
            {
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Opens in the project folder. RestoreDirectory puts the working directory back
                // after the dialog closes.
                dlg.InitialDirectory = AcPlant.Project.PlantProject_.ProjectFolderPath;
                dlg.Filter = string.Format(PlantToolResources.Resources.PlantToolsResources.RevisionTable_Import_FileFilter, "RevisionTables.xml");
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.CheckFileExists = true;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                RevisionTablesConfig.RevisionTables imported;
                try
                {
                    // Loads the chosen file through the RevisionTables instance with the second
                    // argument true. Any exception is logged and the import stops with _config
                    // unchanged.
                    imported = RevisionTablesConfig.RevisionTables.Instance.Load(dlg.FileName, true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    return;
                }
                if (imported == null)
                {
                    return;
                }
                if (imported.FrameSizes != null)
                {
                    foreach (RevisionTablesConfig.FrameSize frameSize in imported.FrameSizes)
                    {
                        // Frame sizes are merged by name. Names that already exist keep their
                        // current dimensions, and only new names are added, as clones.
                        if (frameSize != null && !_config.ContainsFrameSize(frameSize.Name))
                        {
                            _config.FrameSizes.Add(frameSize.Clone());
                        }
                    }
                }
                string firstImported = null;
                if (imported.Configs != null)
                {
                    foreach (RevisionTablesConfig.RevisionTableConfig cfg in imported.Configs)
                    {
                        if (cfg != null)
                        {
                            RevisionTablesConfig.RevisionTableConfig clone = cfg.Clone();
                            // Every imported configuration is added as a clone and renamed if
                            // needed, so existing configurations are never overwritten. For
                            // example, importing "Main" when "Main" and "Main (1)" exist adds
                            // "Main (2)".
                            clone.Name = UniqueConfigName(clone.Name);
                            _config.Configs.Add(clone);
                            // Overwritten on every pass, so after the loop it holds the name of
                            // the last configuration added.
                            firstImported = clone.Name;
                        }
                    }
                }
                if (firstImported != null)
                {
                    CurrentConfigName = firstImported;
                    RaiseNotifyHasChangesEvent();
                    // Rebuilds the frame size combo so any added frame sizes appear. It keeps the
                    // current selection, or falls back to the first frame size when none is
                    // selected.
                    RefreshFrameSizeCombo(_currentFrameSizeName ?? (_config.HasFrameSizes ? _config.FrameSizes[0].Name : null));
                    RefreshConfigNameCombo(firstImported);
                    LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
                    UpdateConfigNameButtonState();
                }
            }
        }

        /// <summary>Produce a configuration name that does not already exist, by appending " (n)" to the base when needed.</summary>
        private string UniqueConfigName(string baseName)
        {
            // A blank base name becomes "Default" before any suffix is added. Suffixes start at 1
            // and count up until a free name is found, so the loop ends once the suffix passes the
            // existing names.
            if (string.IsNullOrWhiteSpace(baseName))
            {
                baseName = "Default";
            }
            if (!_config.ContainsConfig(baseName))
            {
                return baseName;
            }
            int index = 1;
            while (true)
            {
                string candidate = string.Format("{0} ({1})", baseName, index);
                if (!_config.ContainsConfig(candidate))
                {
                    return candidate;
                }
                index++;
            }
        }

        /// <summary>The name of the configuration currently edited in the controls.</summary>
        private string CurrentConfigName
        {
            // Kept separate from the selector text, because the user can type into the selector.
            // It changes only on selection, add, rename, copy, import, remove and UpdateData.
            get;
            set;
        }

        /// <summary>Handle selection of an existing configuration: load the chosen one (null-safe config guard).</summary>
        private void OnConfigNameSelectionChanged(object sender, EventArgs e)
        {
            if (_isLoadingSetup)
            {
                return;
            }
            string chosen = _cbeConfigName.EditValue as string;
            // Only a known name that differs from the current one triggers a reload. Typing in the
            // selector without choosing an item leaves the current configuration as it is.
            if (!string.IsNullOrEmpty(chosen) && (_config?.ContainsConfig(chosen) ?? false) && !string.Equals(chosen, CurrentConfigName, StringComparison.CurrentCultureIgnoreCase))
            {
                CurrentConfigName = chosen;
                LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            }
            UpdateConfigNameButtonState();
        }

        /// <summary>Refresh button availability as the user types a new configuration name.</summary>
        private void OnConfigNameKeyUp(object sender, KeyEventArgs e)
        {
            UpdateConfigNameButtonState();
        }

        /// <summary>Update the enabled state and tooltips of the add/rename/copy/remove buttons from the typed text and current selection (null-safe config guard).</summary>
        private void UpdateConfigNameButtonState()
        {
            string typed = (_cbeConfigName.Text ?? string.Empty).Trim();
            // A typed name counts as valid when it is non-blank and not already a configuration.
            // For example, with configurations [A, B], current A and typed C, add, rename and copy
            // are enabled; with typed A, none of them are.
            bool hasTypedValidNew = !string.IsNullOrWhiteSpace(typed) && !(_config?.ContainsConfig(typed) ?? false);
            bool hasCurrent = !string.IsNullOrEmpty(CurrentConfigName);
            bool canAdd = hasTypedValidNew;
            bool canRename = hasTypedValidNew && hasCurrent;
            bool canCopy = hasTypedValidNew && hasCurrent;
            // Remove needs at least two configurations, so the selector never removes the last
            // one.
            bool canRemove = hasCurrent && (_config?.Configs?.Count ?? 0) > 1;
            if (_configNameAdd != null)
            {
                _configNameAdd.Enabled = canAdd;
            }
            if (_configNameRename != null)
            {
                _configNameRename.Enabled = canRename;
                // The glyph image is swapped together with Enabled, so the disabled look comes
                // from the alternate image.
                _configNameRenameImage.Image = canRename ? PlantToolResources.Resources.PlantToolsResources.Rename12x12 : PlantToolResources.Resources.PlantToolsResources.Rename12x12_Disabled;
            }
            if (_configNameCopy != null)
            {
                _configNameCopy.Enabled = canCopy;
                _configNameCopyImage.Image = canCopy ? PlantToolResources.Resources.PlantToolsResources.Copy12x12 : PlantToolResources.Resources.PlantToolsResources.Copy12x12_Disabled;
            }
            if (_configNameRemove != null)
            {
                _configNameRemove.Enabled = canRemove;
            }
            // Tooltips are re-applied on every state update, so the remove tooltip always reflects
            // whether removal is possible.
            LocalizeSelectorButtons(canRemove);
        }

        /// <summary>Localize tooltips for the config name selector buttons and the frame size edit button.</summary>
        private void LocalizeSelectorButtons(bool isRemovePossible)
        {
            if (_configNameAdd != null)
            {
                _configNameAdd.ToolTip = PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigSelector_Add_ToolTip;
            }
            if (_configNameRename != null)
            {
                _configNameRename.ToolTip = PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigSelector_Rename_ToolTip;
            }
            if (_configNameCopy != null)
            {
                _configNameCopy.ToolTip = PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigSelector_Copy_ToolTip;
            }
            if (_configNameRemove != null)
            {
                // Picks one of two resource texts, depending on whether removal is currently
                // possible.
                _configNameRemove.ToolTip = isRemovePossible
                    ? PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigSelector_Remove_ToolTip
                    : PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigSelector_Remove_One_ToolTip;
            }
            if (_configNameImport != null)
            {
                _configNameImport.ToolTip = PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigSelector_Import_ToolTip;
            }
            if (_frameSizeEdit != null)
            {
                _frameSizeEdit.ToolTip = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize_Edit_ToolTip;
            }
        }

        /// <summary>Remove the current configuration from the managed config after confirmation, then reload; the selector is left empty if the last one is removed (null-safe config guard).</summary>
        private void RemoveConfigName()
        {
            if (_config == null)
            {
                return;
            }
            string configName = CurrentConfigName;
            if (string.IsNullOrEmpty(configName))
            {
                return;
            }
            GenericDialogForm dialogForm = new GenericDialogForm(1422, GenericDialog.OverallTitle, PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigName_RemoveTitle, PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigName_RemoveContent, GenericDialogButtons.OKCancel, GenericDialogIcons.Question, null, null, GenericDialogIcons.Undefined, false, null, 0, null, 0, true, 550, false, null, null, SkipReminderFlagDefinition.SkipReminderFlag.None, false, null, "GenericDialogForm");
            dialogForm.FocusCancelButton = true;
            DialogResult result;
            using (dialogForm)
            {
                result = dialogForm.ShowDialog(this);
            }
            if (result != DialogResult.OK)
            {
                return;
            }
            RevisionTablesConfig.RevisionTableConfig cfg = _config.GetConfig(configName);
            if (cfg != null)
            {
                _config.Configs.Remove(cfg);
            }
            // Cleared before the refresh. If configurations remain, the first one is selected;
            // otherwise the selector is left empty and the controls show an empty setup.
            CurrentConfigName = null;
            RefreshConfigNameCombo(_config.HasConfigs ? _config.Configs[0].Name : null);
            LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
            RaiseNotifyHasChangesEvent();
            UpdateConfigNameButtonState();
        }

        /// <summary>Load the setup for the configuration and frame size names into the controls; an empty setup is shown when none exists.</summary>
        private void LoadSetupIntoControls(string configName, string frameSizeName)
        {
            // Everything below runs under the loading flag, so the change, source and tag handlers
            // neither save back nor raise changes while values are assigned.
            bool wasLoading = _isLoadingSetup;
            _isLoadingSetup = true;
            try
            {
                RevisionTablesConfig.RevisionTableConfig cfg = _config?.GetConfig(configName);
                // An unknown configuration, no frame size, or a configuration with no setup for
                // this frame size all show a fresh setup's defaults. Nothing is added to the
                // configuration here.
                RevisionTablesConfig.RevisionTableFrameSetup setup = (cfg != null && !string.IsNullOrEmpty(frameSizeName))
                    ? (cfg.GetSetup(frameSizeName) ?? new RevisionTablesConfig.RevisionTableFrameSetup())
                    : new RevisionTablesConfig.RevisionTableFrameSetup();

                SetComboValue(_cbeDrawingProperty, cfg != null ? cfg.DrawingProperty : string.Empty);
                // With no configuration, the update on save check box defaults to checked.
                _ceUpdateOnDrawingSave.Checked = (cfg != null ? cfg.UpdateOnDrawingSave : true);

                _ceTableRowFromDrawing.Checked = (setup.TableRowSource == RevisionTablesConfig.RevisionTableRowSourceType.FromDrawing);
                _ceTableRowFromBlock.Checked = (setup.TableRowSource == RevisionTablesConfig.RevisionTableRowSourceType.FromBlock);
                _beTableRowFromDrawing.EditValue = setup.TableRowDrawingValue;
                _beTableRowFromBlock.EditValue = setup.TableRowBlockFile;
                // Block names come from the DWG that the stored formula resolves to. The stored
                // block name stays selectable even when the file does not list it.
                PopulateBlockNames(_cbeTableRowBlockName, ResolveDwgPath(setup.TableRowBlockFile), setup.TableRowBlockName);
                // Mapping rows, and then the attribute tags, are filled while loading is still
                // set. The source controls are already assigned above, so the tags come from this
                // setup's source.
                LoadMappingRows(setup);

                _ceHeaderNone.Checked = (setup.HeaderSource == RevisionTablesConfig.RevisionTableHeaderSourceType.None);
                _ceHeaderFromDrawing.Checked = (setup.HeaderSource == RevisionTablesConfig.RevisionTableHeaderSourceType.FromDrawing);
                _ceHeaderFromBlock.Checked = (setup.HeaderSource == RevisionTablesConfig.RevisionTableHeaderSourceType.FromBlock);
                _beHeaderFromDrawing.EditValue = setup.HeaderDrawingValue;
                _beHeaderFromBlock.EditValue = setup.HeaderBlockFile;
                PopulateBlockNames(_cbeHeaderBlockName, ResolveDwgPath(setup.HeaderBlockFile), setup.HeaderBlockName);
                _ceRepeatTitleBlock.Checked = setup.RepeatTitleBlock;

                _teStartPoint.EditValue = setup.StartPoint;
                _teMaxLength.EditValue = setup.MaxLength;
                _teMaxHeight.EditValue = setup.MaxHeight;
                SetOrientationIndex(setup.Orientation);
                _teGap.EditValue = setup.Gap;
                // Radio value 1 means paper space and 0 means model space, matching the items in
                // InitializeComponent and the reverse mapping in SaveControlsIntoSetup.
                _rgSpace.EditValue = (setup.Space == RevisionTablesConfig.RevisionTableSpaceType.PaperSpace) ? 1 : 0;
                _seMinRows.Value = setup.MinRows;
                _seMaxRows.Value = setup.MaxRows;
                _ceRolling.Checked = setup.Rolling;
                _ceFirstRevision.Checked = setup.FirstRevision;
                _ceIncludeVersions.Checked = setup.IncludeVersions;
                _ceRevertOrder.Checked = setup.RevertOrder;

                // Recomputed after all values are set, so the enabled states follow the loaded
                // radios and selections rather than the previous setup.
                UpdateTableRowEnabledState();
                UpdateHeaderEnabledState();
                UpdateLayoutEnabledState();
            }
            finally
            {
                _isLoadingSetup = wasLoading;
            }
        }

        /// <summary>Enable or disable the drawing property, frame size, and group controls based on the selected configuration, drawing property, and frame size.</summary>
        private void UpdateLayoutEnabledState()
        {
            // Each level requires the one before it: a configuration, then a non-blank drawing
            // property, then a known frame size. For example, with a configuration chosen but a
            // blank drawing property, only the drawing property combo is enabled and all three
            // groups are disabled.
            bool isValidConfigSelected = !string.IsNullOrEmpty(CurrentConfigName) && (_config?.ContainsConfig(CurrentConfigName) ?? false);
            bool isValidDrawingPropertySelected = isValidConfigSelected && !string.IsNullOrWhiteSpace(Convert.ToString(_cbeDrawingProperty.EditValue));
            bool isValidFrameSizeSelected = isValidDrawingPropertySelected && !string.IsNullOrEmpty(_currentFrameSizeName) && (_config?.ContainsFrameSize(_currentFrameSizeName) ?? false);
            
            _cbeDrawingProperty.Enabled = isValidConfigSelected;
            _cbeFrameSize.Enabled = isValidDrawingPropertySelected;
            _ceUpdateOnDrawingSave.Enabled = isValidDrawingPropertySelected;
            _grpTableRow.Enabled = isValidFrameSizeSelected;
            _grpHeader.Enabled = isValidFrameSizeSelected;
            _grpInsertion.Enabled = isValidFrameSizeSelected;
        }

        /// <summary>Write the controls back into the named configuration and frame size setup; a new setup is created only when createIfMissing is set (null-safe config guard).</summary>
        private void SaveControlsIntoSetup(string configName, string frameSizeName, bool createIfMissing)
        {
            RevisionTablesConfig.RevisionTableConfig cfg = _config?.GetConfig(configName);
            if (cfg == null)
            {
                return;
            }
            // Configuration-level values are written even when no frame size is selected.
            cfg.DrawingProperty = Convert.ToString(_cbeDrawingProperty.EditValue);
            cfg.UpdateOnDrawingSave = _ceUpdateOnDrawingSave.Checked;
            if (string.IsNullOrEmpty(frameSizeName))
            {
                return;
            }
            // User edits pass true, which creates the setup on the first change.
            // StoreLastSelections passes false, so leaving the page does not add setups that were
            // never edited.
            RevisionTablesConfig.RevisionTableFrameSetup setup = createIfMissing ? cfg.GetOrCreateSetup(frameSizeName) : cfg.GetSetup(frameSizeName);
            if (setup == null)
            {
                return;
            }
            // Any state other than "from drawing" checked is stored as "from block".
            setup.TableRowSource = _ceTableRowFromDrawing.Checked ? RevisionTablesConfig.RevisionTableRowSourceType.FromDrawing : RevisionTablesConfig.RevisionTableRowSourceType.FromBlock;
            setup.TableRowDrawingValue = Convert.ToString(_beTableRowFromDrawing.EditValue);
            setup.TableRowBlockFile = Convert.ToString(_beTableRowFromBlock.EditValue);
            setup.TableRowBlockName = Convert.ToString(_cbeTableRowBlockName.EditValue);
            // Posts an open cell editor so that a value still being typed is included in the
            // mapping rows read below.
            _gvTableRowMapping?.PostEditor();
            if (_mappingRows != null)
            {
                foreach (FieldMappingRow row in _mappingRows)
                {
                    // Every field is written, including empty tags, so clearing a cell is stored
                    // as an empty mapping.
                    setup.SetMappedAttribute(row.FieldName, (row.AttributeTag ?? string.Empty).Trim());
                }
            }
            // None takes precedence, then "from drawing"; anything else is stored as "from block".
            setup.HeaderSource = _ceHeaderNone.Checked ? RevisionTablesConfig.RevisionTableHeaderSourceType.None
                : (_ceHeaderFromDrawing.Checked ? RevisionTablesConfig.RevisionTableHeaderSourceType.FromDrawing : RevisionTablesConfig.RevisionTableHeaderSourceType.FromBlock);
            setup.HeaderDrawingValue = Convert.ToString(_beHeaderFromDrawing.EditValue);
            setup.HeaderBlockFile = Convert.ToString(_beHeaderFromBlock.EditValue);
            setup.HeaderBlockName = Convert.ToString(_cbeHeaderBlockName.EditValue);
            setup.RepeatTitleBlock = _ceRepeatTitleBlock.Checked;
            setup.StartPoint = Convert.ToString(_teStartPoint.EditValue);
            setup.MaxLength = Convert.ToString(_teMaxLength.EditValue);
            setup.MaxHeight = Convert.ToString(_teMaxHeight.EditValue);
            // No selection is stored as orientation 0.
            setup.Orientation = (_cbeOrientation.SelectedIndex < 0) ? 0 : _cbeOrientation.SelectedIndex;
            setup.Gap = Convert.ToString(_teGap.EditValue);
            setup.Space = Convert.ToInt32(_rgSpace.EditValue) == 1 ? RevisionTablesConfig.RevisionTableSpaceType.PaperSpace : RevisionTablesConfig.RevisionTableSpaceType.ModelSpace;
            // The spin values are decimals cast to int, so any fractional part is dropped.
            setup.MinRows = (int)_seMinRows.Value;
            setup.MaxRows = (int)_seMaxRows.Value;
            setup.Rolling = _ceRolling.Checked;
            setup.FirstRevision = _ceFirstRevision.Checked;
            setup.IncludeVersions = _ceIncludeVersions.Checked;
            setup.RevertOrder = _ceRevertOrder.Checked;
        }

        /// <summary>Pre-select the configured value, adding it as an entry when it is not in the editable drawing property list.</summary>
        private static void SetComboValue(ComboBoxEdit combo, string value)
        {
            // An empty value clears the selection. A value not in the list is appended, so a
            // configured property missing from the current project still shows.
            if (string.IsNullOrEmpty(value))
            {
                combo.EditValue = null;
                return;
            }
            if (!combo.Properties.Items.Contains(value))
            {
                combo.Properties.Items.Add(value);
            }
            combo.EditValue = value;
        }

        /// <summary>Select the orientation combo item by index (clamped to the available items).</summary>
        private void SetOrientationIndex(int index)
        {
            // For example, with 8 items a stored orientation of 9 selects index 7 and −2 selects
            // 0. With no items, nothing is selected.
            int count = _cbeOrientation.Properties.Items.Count;
            if (count <= 0)
            {
                return;
            }
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= count)
            {
                index = count - 1;
            }
            _cbeOrientation.SelectedIndex = index;
        }

        /// <summary>Wire change tracking for the configuration setting controls; handlers only raise change when not loading.</summary>
        private void WireEditChangeTracking()
        {
            // Runs once, from the constructor. These handlers are added without removing them
            // first, unlike the other wiring methods.
            _cbeDrawingProperty.SelectedIndexChanged += OnAnyEditChanged;
            _ceUpdateOnDrawingSave.CheckedChanged += OnAnyEditChanged;
            _beTableRowFromDrawing.EditValueChanged += OnAnyEditChanged;
            _beTableRowFromBlock.EditValueChanged += OnAnyEditChanged;
            _cbeTableRowBlockName.SelectedIndexChanged += OnAnyEditChanged;
            _beHeaderFromDrawing.EditValueChanged += OnAnyEditChanged;
            _beHeaderFromBlock.EditValueChanged += OnAnyEditChanged;
            _cbeHeaderBlockName.SelectedIndexChanged += OnAnyEditChanged;
            _ceRepeatTitleBlock.CheckedChanged += OnAnyEditChanged;
            _teStartPoint.EditValueChanged += OnAnyEditChanged;
            _teMaxLength.EditValueChanged += OnAnyEditChanged;
            _teMaxHeight.EditValueChanged += OnAnyEditChanged;
            _cbeOrientation.SelectedIndexChanged += OnAnyEditChanged;
            _teGap.EditValueChanged += OnAnyEditChanged;
            _rgSpace.SelectedIndexChanged += OnAnyEditChanged;
            _seMinRows.EditValueChanged += OnAnyEditChanged;
            _seMaxRows.EditValueChanged += OnAnyEditChanged;
            _ceRolling.CheckedChanged += OnAnyEditChanged;
            _ceFirstRevision.CheckedChanged += OnAnyEditChanged;
            _ceIncludeVersions.CheckedChanged += OnAnyEditChanged;
            _ceRevertOrder.CheckedChanged += OnAnyEditChanged;
        }

        /// <summary>Handle any setting control value change: save controls back into the model and raise change notification.</summary>
        private void OnAnyEditChanged(object sender, EventArgs e)
        {
            MarkDirtyFromEdit();
        }

        /// <summary>Save controls into the current setup and raise the changes notification for a user edit.</summary>
        private void MarkDirtyFromEdit()
        {
            // Both guards are needed. _isLoadingSetup covers loads triggered by user actions such
            // as selection changes, and _isInitInProgress covers the whole UpdateData run.
            if (_isLoadingSetup || _isInitInProgress)
            {
                return;
            }
            // The full control state is saved, not just the control that changed, so any single
            // edit writes all values of the current setup.
            SaveControlsIntoSetup(CurrentConfigName, _currentFrameSizeName, true);
            RaiseNotifyHasChangesEvent();
            // Recomputed because editing the drawing property can enable or disable the frame size
            // combo and the groups.
            UpdateLayoutEnabledState();
        }

        #endregion

        #region Source selection, browse, mapping, and picking

        /// <summary>Wire the radio group handlers for the table row source and the header source.</summary>
        private void WireSourceRadios()
        {
            _ceTableRowFromDrawing.CheckedChanged += OnTableRowSourceChanged;
            _ceTableRowFromBlock.CheckedChanged += OnTableRowSourceChanged;
            _ceHeaderNone.CheckedChanged += OnHeaderSourceChanged;
            _ceHeaderFromDrawing.CheckedChanged += OnHeaderSourceChanged;
            _ceHeaderFromBlock.CheckedChanged += OnHeaderSourceChanged;
            // Makes the enabled state match the designer defaults before any setup is loaded.
            UpdateTableRowEnabledState();
            UpdateHeaderEnabledState();
        }

        /// <summary>Handle a table row source radio change: update enabled state and mark dirty.</summary>
        private void OnTableRowSourceChanged(object sender, EventArgs e)
        {
            UpdateTableRowEnabledState();
            MarkDirtyFromEdit();
        }

        /// <summary>Handle a header source radio change: update enabled state and mark dirty.</summary>
        private void OnHeaderSourceChanged(object sender, EventArgs e)
        {
            UpdateHeaderEnabledState();
            MarkDirtyFromEdit();
        }

        /// <summary>Enable the drawing file or block file source controls based on the table row radio selection.</summary>
        private void UpdateTableRowEnabledState()
        {
            // The drawing file box is enabled exactly when "from block" is not checked, and the
            // block controls exactly when it is.
            bool block = _ceTableRowFromBlock.Checked;
            _beTableRowFromDrawing.Enabled = !block;
            _beTableRowFromBlock.Enabled = block;
            _lcTableRowBlockName.Enabled = block;
            _cbeTableRowBlockName.Enabled = block;
        }

        /// <summary>Enable the drawing file or block file source controls based on the header radio selection.</summary>
        private void UpdateHeaderEnabledState()
        {
            // With None checked, both file boxes and the block name controls are disabled.
            bool drawing = _ceHeaderFromDrawing.Checked;
            bool block = _ceHeaderFromBlock.Checked;
            _beHeaderFromDrawing.Enabled = drawing;
            _beHeaderFromBlock.Enabled = block;
            _lcHeaderBlockName.Enabled = block;
            _cbeHeaderBlockName.Enabled = block;
        }

        /// <summary>Wire the browse buttons of the source file pickers.</summary>
        private void WireBrowseButtons()
        {
            _beTableRowFromDrawing.ButtonClick -= OnTableRowFromDrawingBrowse;
            _beTableRowFromDrawing.ButtonClick += OnTableRowFromDrawingBrowse;
            _beTableRowFromBlock.ButtonClick -= OnTableRowFromBlockBrowse;
            _beTableRowFromBlock.ButtonClick += OnTableRowFromBlockBrowse;
            _beHeaderFromDrawing.ButtonClick -= OnHeaderFromDrawingBrowse;
            _beHeaderFromDrawing.ButtonClick += OnHeaderFromDrawingBrowse;
            _beHeaderFromBlock.ButtonClick -= OnHeaderFromBlockBrowse;
            _beHeaderFromBlock.ButtonClick += OnHeaderFromBlockBrowse;
        }

        /// <summary>Handle browse click for the table row drawing file.</summary>
        private void OnTableRowFromDrawingBrowse(object sender, ButtonPressedEventArgs e)
        {
            BrowseDrawingFile(_beTableRowFromDrawing);
        }

        /// <summary>Handle browse click for the header drawing file.</summary>
        private void OnHeaderFromDrawingBrowse(object sender, ButtonPressedEventArgs e)
        {
            BrowseDrawingFile(_beHeaderFromDrawing);
        }

        /// <summary>Handle browse click for the table row block file.</summary>
        private void OnTableRowFromBlockBrowse(object sender, ButtonPressedEventArgs e)
        {
            BrowseBlockFile(_beTableRowFromBlock, _cbeTableRowBlockName);
        }

        /// <summary>Handle browse click for the header block file.</summary>
        private void OnHeaderFromBlockBrowse(object sender, ButtonPressedEventArgs e)
        {
            BrowseBlockFile(_beHeaderFromBlock, _cbeHeaderBlockName);
        }

        /// <summary>Choose a source DWG file and store it as a project directory formula.</summary>
        private void BrowseDrawingFile(ButtonEdit fileEdit)
        {
            string path = BrowseForDwg(fileEdit.Text);
            if (path != null)
            {
                // Stored in the formula form returned by GetProjectDirectoryWithFormula;
                // ResolveDwgPath turns it back into a path whenever block names or tags are read.
                // The EditValue change itself is saved through OnAnyEditChanged.
                fileEdit.EditValue = PathVariablesUtilities.GetProjectDirectoryWithFormula(path);
            }
        }

        /// <summary>Choose a source DWG file, store it as a project directory formula, and refresh the block name combo.</summary>
        private void BrowseBlockFile(ButtonEdit fileEdit, ComboBoxEdit blockNameCombo)
        {
            string path = BrowseForDwg(fileEdit.Text);
            if (path != null)
            {
                fileEdit.EditValue = PathVariablesUtilities.GetProjectDirectoryWithFormula(path);
                // The combo is filled from the chosen absolute path, with no name, so the block
                // selection is cleared. MarkDirtyFromEdit then saves the new file and the cleared
                // name, since the fill ran under the loading flag.
                PopulateBlockNames(blockNameCombo, path, null);
                MarkDirtyFromEdit();
            }
        }

        /// <summary>Show the DWG browse dialog starting at the current file or the project folder; returns null when cancelled.</summary>
        private string BrowseForDwg(string currentValue)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = string.Format(PlantToolResources.Resources.PlantToolsResources.FileDialog_Filter, "DWG", "dwg");
                dlg.FilterIndex = 1;
                dlg.Multiselect = false;
                dlg.CheckFileExists = true;
                dlg.RestoreDirectory = true;
                // The stored formula is resolved so the dialog starts at the previously chosen
                // file.
                string currentPath = string.IsNullOrEmpty(currentValue) ? null : PathVariablesUtilities.GetProjectDirectoryFromFormula(currentValue);
                try
                {
                    if (!string.IsNullOrEmpty(currentPath))
                    {
                        dlg.FileName = currentPath;
                        string directory = Path.GetDirectoryName(currentPath);
                        // If the file's folder no longer exists, the dialog starts in the project
                        // folder. Errors while setting the start location are logged, and the
                        // dialog still opens.
                        dlg.InitialDirectory = (!string.IsNullOrEmpty(directory) && Directory.Exists(directory)) ? directory : AcPlant.Project.PlantProject_.ProjectFolderPath;
                    }
                    else
                    {
                        dlg.InitialDirectory = AcPlant.Project.PlantProject_.ProjectFolderPath;
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn(ex.Message, ex);
                }
                // Returns the absolute file name; callers convert it to the formula form.
                return (dlg.ShowDialog(this) == DialogResult.OK) ? dlg.FileName : null;
            }
        }

        /// <summary>Resolve a stored project directory formula to an absolute path.</summary>
        private static string ResolveDwgPath(string stored)
        {
            // Null or empty input gives null, which the extract methods treat as no file.
            return string.IsNullOrEmpty(stored) ? null : PathVariablesUtilities.GetProjectDirectoryFromFormula(stored);
        }

        /// <summary>Populate the block name combo with the block names of the DWG and select the stored name.</summary>
        private void PopulateBlockNames(ComboBoxEdit blockNameCombo, string dwgPath, string selectName)
        {
            bool wasLoading = _isLoadingSetup;
            _isLoadingSetup = true;
            try
            {
                blockNameCombo.Properties.Items.Clear();
                foreach (string name in ExtractBlockNames(dwgPath))
                {
                    blockNameCombo.Properties.Items.Add(name);
                }
                // A stored name that the DWG does not list is still added, so it stays selected
                // and is written back unchanged.
                if (!string.IsNullOrEmpty(selectName) && !blockNameCombo.Properties.Items.Contains(selectName))
                {
                    blockNameCombo.Properties.Items.Add(selectName);
                }
                // An empty name clears the selection rather than picking the first block.
                blockNameCombo.EditValue = string.IsNullOrEmpty(selectName) ? null : selectName;
            }
            finally
            {
                _isLoadingSetup = wasLoading;
            }
        }

        /// <summary>Return the block names of a DWG; empty when running in the standalone executable or when the file does not exist.</summary>
        private List<string> ExtractBlockNames(string dwgPath)
        {
            List<string> result = new List<string>();
            // With no path, in the standalone executable, or with a missing file, the result is
            // empty and AutoCAD is not touched. Read errors are logged and also give an empty
            // list.
            if (string.IsNullOrEmpty(dwgPath) || IsInsideExe || !File.Exists(dwgPath))
            {
                return result;
            }
            try
            {
                result = ReadBlockNamesFromDwg(dwgPath);
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message, ex);
            }
            return result;
        }

        /// <summary>Read named block definitions (and the names of block references inserted anywhere) from a DWG file, opening it read-only through a separate database only when the drawing is not already open (so the open drawing's in-memory changes are reflected).</summary>
        private List<string> ReadBlockNamesFromDwg(string dwgPath)
        {
            List<string> result = new List<string>();
            HashSet<string> seen = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            Autodesk.AutoCAD.ApplicationServices.Document openDocument = null;
            // If a document with the same path is open (compared case-insensitively), its database
            // is used, so its in-memory state is read. Otherwise the file is read into a new
            // database.
            foreach (Autodesk.AutoCAD.ApplicationServices.Document doc in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager)
            {
                if (string.Equals(dwgPath, doc.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    openDocument = doc;
                    break;
                }
            }
            bool ownsDatabase = openDocument == null;
            // Database(false, true) creates an empty database with no document attached, which is
            // then filled by ReadDwgFile.
            Autodesk.AutoCAD.DatabaseServices.Database db = ownsDatabase ? new Autodesk.AutoCAD.DatabaseServices.Database(false, true) : openDocument.Database;
            try
            {
                if (ownsDatabase)
                {
                    // Reads the file with read sharing and no password. Only a database created
                    // here is disposed in finally, never the open document's.
                    db.ReadDwgFile(dwgPath, FileShare.Read, false, string.Empty);
                }
                using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Autodesk.AutoCAD.DatabaseServices.BlockTable blockTable = (Autodesk.AutoCAD.DatabaseServices.BlockTable)tr.GetObject(db.BlockTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId btrId in blockTable)
                    {
                        Autodesk.AutoCAD.DatabaseServices.BlockTableRecord btr = tr.GetObject(btrId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
                        if (btr == null)
                        {
                            continue;
                        }
                        // A definition is listed only when it is neither a layout nor anonymous.
                        // The seen set drops duplicate names case-insensitively.
                        if (!btr.IsLayout && !btr.IsAnonymous && seen.Add(btr.Name))
                        {
                            result.Add(btr.Name);
                        }
                        // Every record, including model space and the paper space layouts, is
                        // scanned for block references. Names of blocks inserted there are listed
                        // too, each only once.
                        foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId entId in btr)
                        {
                            Autodesk.AutoCAD.DatabaseServices.BlockReference br = tr.GetObject(entId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.BlockReference;
                            if (br != null && !string.IsNullOrEmpty(br.Name) && seen.Add(br.Name))
                            {
                                result.Add(br.Name);
                            }
                        }
                    }
                    // Ends the read-only transaction; nothing was opened for write.
                    tr.Commit();
                }
            }
            finally
            {
                if (ownsDatabase)
                {
                    db.Dispose();
                }
            }
            // Sorted at the end, so the order in which names were found does not matter.
            result.Sort(StringComparer.CurrentCultureIgnoreCase);
            return result;
        }

        /// <summary>Build the mapping grid: property column and an editable combo column of the attribute tags.</summary>
        private void BuildMappingGrid()
        {
            _mappingRows = new BindingList<FieldMappingRow>();
            // A BindingList lets the grid follow the Clear, Add and ResetBindings calls made in
            // LoadMappingRows.
            _gcTableRowMapping.DataSource = _mappingRows;
            _gvTableRowMapping.OptionsBehavior.Editable = true;
            // Standard text edit style lets the user type a tag that is not in the list, for
            // example when the DWG cannot be read.
            _riMappingAttribute.TextEditStyle = TextEditStyles.Standard;
            _gvTableRowMapping.CellValueChanged -= OnMappingCellValueChanged;
            _gvTableRowMapping.CellValueChanged += OnMappingCellValueChanged;
        }

        /// <summary>Handle a mapping grid cell edit: mark dirty.</summary>
        private void OnMappingCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            MarkDirtyFromEdit();
        }

        /// <summary>Populate the mapping grid with one row per revision field from the settings, using its display name and the mapped attribute of the setup.</summary>
        private void LoadMappingRows(RevisionTablesConfig.RevisionTableFrameSetup setup)
        {
            if (_mappingRows == null)
            {
                return;
            }
            // List change events are off while rows are replaced; a single ResetBindings then
            // refreshes the grid.
            _mappingRows.RaiseListChangedEvents = false;
            _mappingRows.Clear();
            RevisionFieldsPropertyConfig.RevisionFields revisionFields = SettingsManager.Instance.RevisionFields;
            if (revisionFields?.Properties != null)
            {
                foreach (RevisionFieldsPropertyConfig.RevisionFieldsProperty revisionFieldsProperty in revisionFields.Properties)
                {
                    if (revisionFieldsProperty == null)
                    {
                        continue;
                    }
                    _mappingRows.Add(new FieldMappingRow
                    {
                        FieldName = revisionFieldsProperty.Name,
                        PropertyName = revisionFieldsProperty.DisplayName,
                        AttributeTag = setup?.GetMappedAttribute(revisionFieldsProperty.Name) ?? string.Empty
                    });
                }
            }
            _mappingRows.RaiseListChangedEvents = true;
            _mappingRows.ResetBindings();
            // The tag list is filled last, so the drop-down matches the current table row source
            // controls.
            PopulateAttributeTags();
        }

        /// <summary>Re-read the attribute tags of the current table row source; skipped during programmatic loading.</summary>
        private void RefreshTableRowAttributeTags()
        {
            // Skipped while loading, because LoadSetupIntoControls refills the tags itself once
            // the sources are set.
            if (_isLoadingSetup)
            {
                return;
            }
            PopulateAttributeTags();
        }

        /// <summary>Wire re-reading of attribute tags when the table row source, file, or block name changes.</summary>
        private void WireMappingTagRefresh()
        {
            // These handlers sit on the same controls as the change tracking and source radio
            // handlers, and all of them run on a user change.
            _ceTableRowFromDrawing.CheckedChanged += OnTableRowTagSourceChanged;
            _ceTableRowFromBlock.CheckedChanged += OnTableRowTagSourceChanged;
            _beTableRowFromDrawing.EditValueChanged += OnTableRowTagSourceChanged;
            _beTableRowFromBlock.EditValueChanged += OnTableRowTagSourceChanged;
            _cbeTableRowBlockName.SelectedIndexChanged += OnTableRowTagSourceChanged;
        }

        /// <summary>Handle a change of the table row attribute tag source: re-read the tags.</summary>
        private void OnTableRowTagSourceChanged(object sender, EventArgs e)
        {
            RefreshTableRowAttributeTags();
        }

        /// <summary>Fill the attribute combo items with the tags of the current table row source.</summary>
        private void PopulateAttributeTags()
        {
            // Only the drop-down items change; existing cell values are kept.
            bool wasLoading = _isLoadingSetup;
            _isLoadingSetup = true;
            try
            {
                _riMappingAttribute.Items.Clear();
                foreach (string tag in GetCurrentAttributeTags())
                {
                    _riMappingAttribute.Items.Add(tag);
                }
            }
            finally
            {
                _isLoadingSetup = wasLoading;
            }
        }

        /// <summary>Return the attribute tags for the current source selection: the selected block of the block file, or the model space of the drawing file.</summary>
        private List<string> GetCurrentAttributeTags()
        {
            // With "from block", the chosen block's definition is read from the block file.
            // Otherwise model space of the drawing file is read, with null as the block name.
            if (_ceTableRowFromBlock.Checked)
            {
                string dwg = ResolveDwgPath(Convert.ToString(_beTableRowFromBlock.EditValue));
                string blockName = Convert.ToString(_cbeTableRowBlockName.EditValue);
                return ExtractAttributeTags(dwg, blockName);
            }
            string drawing = ResolveDwgPath(Convert.ToString(_beTableRowFromDrawing.EditValue));
            return ExtractAttributeTags(drawing, null);
        }

        /// <summary>Return attribute tags of the named block definition, or of model space when no block name is given; empty when running in the standalone executable or when the file does not exist.</summary>
        private List<string> ExtractAttributeTags(string dwgPath, string blockName)
        {
            List<string> result = new List<string>();
            // Same guard as for block names: no path, the standalone executable or a missing file
            // gives an empty list. Read errors are logged and also give an empty list.
            if (string.IsNullOrEmpty(dwgPath) || IsInsideExe || !File.Exists(dwgPath))
            {
                return result;
            }
            try
            {
                result = ReadAttributeTagsFromDwg(dwgPath, blockName);
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message, ex);
            }
            return result;
        }

        /// <summary>Read the attribute definition tags of a block definition (or of model space when no block name is given) from a DWG file, opening it read-only through a separate database only when the drawing is not already open (so the open drawing's in-memory edits are reflected).</summary>
        private List<string> ReadAttributeTagsFromDwg(string dwgPath, string blockName)
        {
            List<string> result = new List<string>();
            HashSet<string> seen = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            Autodesk.AutoCAD.ApplicationServices.Document openDocument = null;
            // Same open document check as for block names, so a drawing that is open is read from
            // memory.
            foreach (Autodesk.AutoCAD.ApplicationServices.Document doc in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager)
            {
                if (string.Equals(dwgPath, doc.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    openDocument = doc;
                    break;
                }
            }
            bool ownsDatabase = openDocument == null;
            Autodesk.AutoCAD.DatabaseServices.Database db = ownsDatabase ? new Autodesk.AutoCAD.DatabaseServices.Database(false, true) : openDocument.Database;
            try
            {
                if (ownsDatabase)
                {
                    db.ReadDwgFile(dwgPath, FileShare.Read, false, string.Empty);
                }
                using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                {
                    Autodesk.AutoCAD.DatabaseServices.BlockTable blockTable = (Autodesk.AutoCAD.DatabaseServices.BlockTable)tr.GetObject(db.BlockTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                    Autodesk.AutoCAD.DatabaseServices.BlockTableRecord blockRecord = null;
                    // No block name means model space. A name that is not in the block table
                    // leaves blockRecord null, which gives an empty list.
                    if (string.IsNullOrEmpty(blockName))
                    {
                        blockRecord = tr.GetObject(blockTable[Autodesk.AutoCAD.DatabaseServices.BlockTableRecord.ModelSpace], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
                    }
                    else if (blockTable.Has(blockName))
                    {
                        blockRecord = tr.GetObject(blockTable[blockName], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;
                    }
                    if (blockRecord != null)
                    {
                        foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId entId in blockRecord)
                        {
                            Autodesk.AutoCAD.DatabaseServices.AttributeDefinition attDef = tr.GetObject(entId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.AttributeDefinition;
                            // Constant attribute definitions and blank tags are skipped. Duplicate
                            // tags are kept once, compared case-insensitively.
                            if (attDef == null || attDef.Constant || string.IsNullOrEmpty(attDef.Tag))
                            {
                                continue;
                            }
                            if (seen.Add(attDef.Tag))
                            {
                                result.Add(attDef.Tag);
                            }
                        }
                    }
                    tr.Commit();
                }
            }
            finally
            {
                if (ownsDatabase)
                {
                    db.Dispose();
                }
            }
            result.Sort(StringComparer.CurrentCultureIgnoreCase);
            return result;
        }

        /// <summary>Wire the define-by-picking buttons.</summary>
        private void WirePickButtons()
        {
            // Each handler is removed before it is added, so repeated wiring attaches it only
            // once.
            _btnSelectStartPoint.Click -= OnSelectStartPoint;
            _btnSelectStartPoint.Click += OnSelectStartPoint;
            _btnSelectMaxLength.Click -= OnSelectMaxLength;
            _btnSelectMaxLength.Click += OnSelectMaxLength;
            _btnSelectMaxHeight.Click -= OnSelectMaxHeight;
            _btnSelectMaxHeight.Click += OnSelectMaxHeight;
        }

        /// <summary>Handle Select click for the table start point.</summary>
        private void OnSelectStartPoint(object sender, EventArgs e)
        {
            string start = PickInDrawing(DefineStartPoint);
            if (start != null)
            {
                _teStartPoint.EditValue = start;
            }
        }

        /// <summary>Handle Select click for the maximum length.</summary>
        private void OnSelectMaxLength(object sender, EventArgs e)
        {
            // The lambda fixes the axis: true measures along X and false along Y.
            string value = PickInDrawing(() => DefineLengthOrHeight(true));
            if (value != null)
            {
                _teMaxLength.EditValue = value;
            }
        }

        /// <summary>Handle Select click for the maximum height.</summary>
        private void OnSelectMaxHeight(object sender, EventArgs e)
        {
            string value = PickInDrawing(() => DefineLengthOrHeight(false));
            if (value != null)
            {
                _teMaxHeight.EditValue = value;
            }
        }

        /// <summary>Hide the setup form while picking in the drawing and show it again.</summary>
        private string PickInDrawing(Func<string> pick)
        {
            // Picking needs the AutoCAD editor, so the standalone executable returns null and the
            // field keeps its value.
            if (IsInsideExe)
            {
                return null;
            }
            // The owner form is hidden during the prompt and shown again in finally, even when the
            // pick throws or is cancelled. Exceptions are logged and give null.
            Form owner = _plantProjectSetupControl;
            try
            {
                owner?.Hide();
                return pick();
            }
            catch (Exception ex)
            {
                Log.Warn(ex.Message, ex);
                return null;
            }
            finally
            {
                owner?.Show();
            }
        }

        /// <summary>Pick the table start point in the drawing; returns null when cancelled.</summary>
        private string DefineStartPoint()
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return null;
            }
            // The prompt text starts with a newline so it appears on a fresh command line. Any
            // status other than OK, such as a cancel, gives null.
            Autodesk.AutoCAD.EditorInput.PromptPointResult pointResult = doc.Editor.GetPoint(new Autodesk.AutoCAD.EditorInput.PromptPointOptions("\n" + PlantToolResources.Resources.PlantToolsResources.Msg_PickStartPoint));
            if (pointResult.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                return null;
            }
            // Only X and Y are used; Z is dropped.
            Autodesk.AutoCAD.Geometry.Point3d point = pointResult.Value;
            // For example, the point (750, 200) gives "750.00,200.00" in every culture.
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", point.X) + "," + string.Format(CultureInfo.InvariantCulture, "{0:0.00}", point.Y);
        }

        /// <summary>Pick two opposite corners in the drawing and return the maximum length or height as a number.</summary>
        private string DefineLengthOrHeight(bool isLength)
        {
            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return null;
            }
            Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;
            Autodesk.AutoCAD.EditorInput.PromptPointResult fp = ed.GetPoint(new Autodesk.AutoCAD.EditorInput.PromptPointOptions("\n" + PlantToolResources.Resources.PlantToolsResources.Msg_SpecifyFirstCorner));
            if (fp.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                return null;
            }
            // The corner prompt uses the first point as its base, so the second corner is picked
            // against it.
            Autodesk.AutoCAD.EditorInput.PromptCornerOptions opts = new Autodesk.AutoCAD.EditorInput.PromptCornerOptions("\n" + PlantToolResources.Resources.PlantToolsResources.ExpressToolsUtils_OppositeCorner + ": ", fp.Value);
            Autodesk.AutoCAD.EditorInput.PromptPointResult lp = ed.GetCorner(opts);
            if (lp.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                return null;
            }
            // Absolute differences, so the corners can be picked in any order. For example,
            // corners (100, 50) and (40, 260) give a length of 60 and a height of 210, formatted
            // with two decimals in the current culture.
            double value = isLength ? Math.Abs(lp.Value.X - fp.Value.X) : Math.Abs(lp.Value.Y - fp.Value.Y);
            return string.Format("{0:0.00}", value);
        }

        #endregion

        #region Insertion group height

        /// <summary>Wire tracking of the left column height so the insertion options group ends at the same height.</summary>
        private void WireInsertionHeight()
        {
            // Both size and location changes of the header group move its bottom edge, so both are
            // tracked.
            _grpTableRow.SizeChanged += OnLeftStackSizeChanged;
            _grpHeader.SizeChanged += OnLeftStackSizeChanged;
            _grpHeader.LocationChanged += OnLeftStackSizeChanged;
            AdjustInsertionHeight();
        }

        /// <summary>Keep the insertion group height aligned with the left column height.</summary>
        private void OnLeftStackSizeChanged(object sender, EventArgs e)
        {
            AdjustInsertionHeight();
        }

        /// <summary>Set the insertion group height to the height of the left column (table row plus header groups).</summary>
        private void AdjustInsertionHeight()
        {
            // Bottom is measured within the left column panel, so it covers both groups stacked
            // above it. For example, a header bottom of 390 sets the insertion group height to
            // 390. Zero or less is ignored.
            int bottom = _grpHeader.Bottom;
            if (bottom > 0 && _grpInsertion.Height != bottom)
            {
                _grpInsertion.Height = bottom;
            }
        }

        #endregion

        #region Localize, skin, data, and generic helpers

        /// <summary>Apply localized strings to all controls.</summary>
        private void Localize()
        {
            // The form caption is blanked, since the control is shown borderless inside the setup
            // view.
            Text = string.Empty;

            _lcConfigName.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_ConfigName;

            _grpScope.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Scope;
            _lcDrawingProperty.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_DrawingProperty;
            _lcFrameSize.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FrameSize;
            _ceUpdateOnDrawingSave.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_UpdateOnDrawingSave;

            _grpTableRow.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_TableRow;
            _ceTableRowFromDrawing.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FromDrawing;
            _ceTableRowFromBlock.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FromBlock;
            _lcTableRowBlockName.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_SelectBlockName;
            _lcTableRowMapping.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_PropertyAttributeMapping;
            _colMappingProperty.Caption = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Mapping_PropertyName;
            _colMappingAttribute.Caption = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Mapping_AttributeName;

            _grpHeader.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Header;
            _ceHeaderNone.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_None;
            _ceHeaderFromDrawing.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FromDrawing;
            _ceHeaderFromBlock.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FromBlock;
            _lcHeaderBlockName.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_SelectBlockName;
            _ceRepeatTitleBlock.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_RepeatTitleBlock;

            _grpInsertion.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Insertion;
            _lcArea.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Area;
            _lcStartPoint.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_StartPoint;
            _lcMaxLength.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_MaxLength;
            _lcMaxHeight.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_MaxHeight;
            _lcOrientation.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Orientation;
            // Orientation descriptions are refreshed here too, so a language change updates the
            // existing items.
            LocalizeOrientationItems();
            _lcGap.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Gap;
            _btnSelectStartPoint.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Select;
            _btnSelectMaxLength.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Select;
            _btnSelectMaxHeight.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Select;
            _lcOptions.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Options;
            // Indexes 0 and 1 match radio values 0 (model space) and 1 (paper space) from
            // InitializeComponent.
            _rgSpace.Properties.Items[0].Description = PlantToolResources.Resources.PlantToolsResources.RevisionTable_ModelSpace;
            _rgSpace.Properties.Items[1].Description = PlantToolResources.Resources.PlantToolsResources.RevisionTable_PaperSpace;
            _lcMinRows.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_MinRows;
            _lcMaxRows.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_MaxRows;
            _lcRolling.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_Rolling;
            _lcFirstRevision.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_FirstRevision;
            _lcIncludeVersions.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_IncludeVersions;
            _lcRevertOrder.Text = PlantToolResources.Resources.PlantToolsResources.RevisionTable_RevertOrder;

            // Applies the button tooltips and glyphs through the state update.
            UpdateConfigNameButtonState();
        }

        /// <summary>Handle the change of the language.</summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>Handle the change of the skin.</summary>
        private void OnCurrentSkinChanged(object sender, EventArgs e)
        {
            // Re-runs Localize, which also re-applies the rename and copy glyphs through
            // UpdateConfigNameButtonState.
            Localize();
        }

        /// <summary>
        /// Check if executing in the standalone executable
        /// </summary>
        private bool IsInsideExe
        {
            get
            {
                // Evaluated on every use from the current tree node's module key.
                return _plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey.IsExe();
            }
        }

        /// <summary>
        /// Check for a "Base-only" license
        /// </summary>
        private bool IsBaseOnly
        {
            get
            {
                return _plantProjectSetupControl.IsBaseOnly;
            }
        }

        /// <summary>
        /// Check for errors on the setting controls; the settings have no validation, so none are reported.
        /// </summary>
        private bool CheckHasErrors()
        {
            // No setting is checked, so the result is false. HasErrors is written only when it
            // differs.
            bool hasErrors = false;
            if (HasErrors != hasErrors)
            {
                HasErrors = hasErrors;
            }
            return hasErrors;
        }

        /// <summary>
        /// Indicates when there are changes in the settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get
            {
                // The change state lives on the tree data node, not on this control. With no node,
                // there are no changes and setting the property does nothing.
                return _dataNode != null && _dataNode.GetIsChanged();
            }
            set
            {
                _dataNode?.SetIsChanged(value);
            }
        }

        /// <summary>
        /// Indicates when there are errors in the settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get;
            set;
        }

        /// <summary>
        /// Storage of the current setting controls.
        /// </summary>
        public bool StoreLastSelections()
        {
            // Saves without creating a setup, so a frame size that has no setup still has none
            // afterwards. Configuration-level values are still written.
            SaveControlsIntoSetup(CurrentConfigName, _currentFrameSizeName, false);
            return true;
        }

        /// <summary>
        /// Resets controls.
        /// </summary>
        public bool UpdateData()
        {
            _isInitInProgress = true;
            try
            {
                // Re-read on each call, so the control can follow the current tree node. If the
                // node is of another type, _dataNode becomes null and change state is not stored.
                _dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodeVersionRevisionSetupRevisionTable;
                // The settings are fetched again, and the current selections are kept while they
                // still exist. For example, if configuration B and frame size A3 are both still
                // present they stay selected; if B is gone, the first configuration is used.
                LoadConfig();
                PopulateDrawingPropertyCombo();
                string configToLoad = !string.IsNullOrEmpty(CurrentConfigName) && (_config?.ContainsConfig(CurrentConfigName) ?? false) ? CurrentConfigName : (_config?.HasConfigs ?? false ? _config.Configs[0].Name : null);
                string frameSizeToLoad = !string.IsNullOrEmpty(_currentFrameSizeName) && (_config?.ContainsFrameSize(_currentFrameSizeName) ?? false) ? _currentFrameSizeName : (_config?.HasFrameSizes ?? false ? _config.FrameSizes[0].Name : null);
                // Configuration first, then frame size, then the load. LoadSetupIntoControls reads
                // CurrentConfigName and _currentFrameSizeName, which these refreshes set.
                RefreshConfigNameCombo(configToLoad);
                RefreshFrameSizeCombo(frameSizeToLoad);
                LoadSetupIntoControls(CurrentConfigName, _currentFrameSizeName);
                bool isInExe = !IsInsideExe;
                // The pick buttons are visible only outside the standalone executable, where
                // picking in a drawing is possible.
                _btnSelectStartPoint.Visible = _btnSelectMaxLength.Visible = _btnSelectMaxHeight.Visible = isInExe;
                UpdateConfigNameButtonState();
            }
            finally
            {
                _isInitInProgress = false;
            }
            return true;
        }

        /// <summary>
        /// Raise change notification when there are changes in the settings.
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            // Suppressed during UpdateData. Otherwise the node is marked changed, and the node's
            // change state and this control's error state are passed to the owner.
            if (!_isInitInProgress)
            {
                _dataNode?.SetIsChanged(true);
                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
            }
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tplMain;
        private TableLayoutPanel _tlConfigName;
        private LabelControl _lcConfigName;
        private ComboBoxEdit _cbeConfigName;
        private GroupControl _grpScope;
        private TableLayoutPanel _tlScope;
        private TableLayoutPanel _tlTop;
        private LabelControl _lcDrawingProperty;
        private ComboBoxEdit _cbeDrawingProperty;
        private LabelControl _lcFrameSize;
        private ComboBoxEdit _cbeFrameSize;
        private CheckEdit _ceUpdateOnDrawingSave;
        private TableLayoutPanel _tlBody;
        private TableLayoutPanel _tlLeft;
        private GroupControl _grpTableRow;
        private TableLayoutPanel _tlTableRow;
        private CheckEdit _ceTableRowFromDrawing;
        private ButtonEdit _beTableRowFromDrawing;
        private CheckEdit _ceTableRowFromBlock;
        private ButtonEdit _beTableRowFromBlock;
        private LabelControl _lcTableRowBlockName;
        private ComboBoxEdit _cbeTableRowBlockName;
        private LabelControl _lcTableRowMapping;
        private GridControl _gcTableRowMapping;
        private GridView _gvTableRowMapping;
        private GridColumn _colMappingProperty;
        private GridColumn _colMappingAttribute;
        private RepositoryItemComboBox _riMappingAttribute;
        private GroupControl _grpHeader;
        private TableLayoutPanel _tlHeader;
        private CheckEdit _ceHeaderNone;
        private CheckEdit _ceHeaderFromDrawing;
        private ButtonEdit _beHeaderFromDrawing;
        private CheckEdit _ceHeaderFromBlock;
        private ButtonEdit _beHeaderFromBlock;
        private LabelControl _lcHeaderBlockName;
        private ComboBoxEdit _cbeHeaderBlockName;
        private CheckEdit _ceRepeatTitleBlock;
        private GroupControl _grpInsertion;
        private TableLayoutPanel _tlInsertion;
        private LabelControl _lcArea;
        private TableLayoutPanel _tlArea;
        private LabelControl _lcStartPoint;
        private TextEdit _teStartPoint;
        private SimpleButton _btnSelectStartPoint;
        private LabelControl _lcMaxLength;
        private TextEdit _teMaxLength;
        private SimpleButton _btnSelectMaxLength;
        private LabelControl _lcMaxHeight;
        private TextEdit _teMaxHeight;
        private SimpleButton _btnSelectMaxHeight;
        private LabelControl _lcOrientation;
        private ImageComboBoxEdit _cbeOrientation;
        private ImageList _ilOrientation;
        private LabelControl _lcGap;
        private TextEdit _teGap;
        private LabelControl _lcOptions;
        private TableLayoutPanel _tlOptions;
        private RadioGroup _rgSpace;
        private LabelControl _lcMinRows;
        private SpinEdit _seMinRows;
        private LabelControl _lcMaxRows;
        private SpinEdit _seMaxRows;
        private LabelControl _lcRolling;
        private CheckEdit _ceRolling;
        private LabelControl _lcFirstRevision;
        private CheckEdit _ceFirstRevision;
        private LabelControl _lcIncludeVersions;
        private CheckEdit _ceIncludeVersions;
        private LabelControl _lcRevertOrder;
        private CheckEdit _ceRevertOrder;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removes the static event handlers, so the shared events stop referencing this
            // control.
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a main column with the selector row, the scope group, and a body with
        /// the table row and header groups on the left and the insertion group beside them. The
        /// selector buttons and text style set here are replaced by WireEditorButtons, and the
        /// default values shown apply only until a setup is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _tplMain = new TableLayoutPanel();
            _tlConfigName = new TableLayoutPanel();
            _lcConfigName = new LabelControl();
            _cbeConfigName = new ComboBoxEdit();
            _grpScope = new GroupControl();
            _tlScope = new TableLayoutPanel();
            _tlTop = new TableLayoutPanel();
            _lcDrawingProperty = new LabelControl();
            _cbeDrawingProperty = new ComboBoxEdit();
            _lcFrameSize = new LabelControl();
            _cbeFrameSize = new ComboBoxEdit();
            _ceUpdateOnDrawingSave = new CheckEdit();
            _tlBody = new TableLayoutPanel();
            _tlLeft = new TableLayoutPanel();
            _grpTableRow = new GroupControl();
            _tlTableRow = new TableLayoutPanel();
            _ceTableRowFromDrawing = new CheckEdit();
            _beTableRowFromDrawing = new ButtonEdit();
            _ceTableRowFromBlock = new CheckEdit();
            _beTableRowFromBlock = new ButtonEdit();
            _lcTableRowBlockName = new LabelControl();
            _cbeTableRowBlockName = new ComboBoxEdit();
            _lcTableRowMapping = new LabelControl();
            _gcTableRowMapping = new GridControl();
            _gvTableRowMapping = new GridView();
            _colMappingProperty = new GridColumn();
            _colMappingAttribute = new GridColumn();
            _riMappingAttribute = new RepositoryItemComboBox();
            _grpHeader = new GroupControl();
            _tlHeader = new TableLayoutPanel();
            _ceHeaderNone = new CheckEdit();
            _ceHeaderFromDrawing = new CheckEdit();
            _beHeaderFromDrawing = new ButtonEdit();
            _ceHeaderFromBlock = new CheckEdit();
            _beHeaderFromBlock = new ButtonEdit();
            _lcHeaderBlockName = new LabelControl();
            _cbeHeaderBlockName = new ComboBoxEdit();
            _ceRepeatTitleBlock = new CheckEdit();
            _grpInsertion = new GroupControl();
            _tlInsertion = new TableLayoutPanel();
            _lcArea = new LabelControl();
            _tlArea = new TableLayoutPanel();
            _lcStartPoint = new LabelControl();
            _teStartPoint = new TextEdit();
            _btnSelectStartPoint = new SimpleButton();
            _lcMaxLength = new LabelControl();
            _teMaxLength = new TextEdit();
            _btnSelectMaxLength = new SimpleButton();
            _lcMaxHeight = new LabelControl();
            _teMaxHeight = new TextEdit();
            _btnSelectMaxHeight = new SimpleButton();
            _lcOrientation = new LabelControl();
            _cbeOrientation = new ImageComboBoxEdit();
            _ilOrientation = new ImageList(components);
            _lcGap = new LabelControl();
            _teGap = new TextEdit();
            _lcOptions = new LabelControl();
            _tlOptions = new TableLayoutPanel();
            _rgSpace = new RadioGroup();
            _lcMinRows = new LabelControl();
            _seMinRows = new SpinEdit();
            _lcMaxRows = new LabelControl();
            _seMaxRows = new SpinEdit();
            _lcRolling = new LabelControl();
            _ceRolling = new CheckEdit();
            _lcFirstRevision = new LabelControl();
            _ceFirstRevision = new CheckEdit();
            _lcIncludeVersions = new LabelControl();
            _ceIncludeVersions = new CheckEdit();
            _lcRevertOrder = new LabelControl();
            _ceRevertOrder = new CheckEdit();
            _tplMain.SuspendLayout();
            _tlConfigName.SuspendLayout();
            ((ISupportInitialize)_cbeConfigName.Properties).BeginInit();
            ((ISupportInitialize)_grpScope).BeginInit();
            _grpScope.SuspendLayout();
            _tlScope.SuspendLayout();
            _tlTop.SuspendLayout();
            ((ISupportInitialize)_cbeDrawingProperty.Properties).BeginInit();
            ((ISupportInitialize)_cbeFrameSize.Properties).BeginInit();
            ((ISupportInitialize)_ceUpdateOnDrawingSave.Properties).BeginInit();
            _tlBody.SuspendLayout();
            _tlLeft.SuspendLayout();
            ((ISupportInitialize)_grpTableRow).BeginInit();
            _grpTableRow.SuspendLayout();
            _tlTableRow.SuspendLayout();
            ((ISupportInitialize)_ceTableRowFromDrawing.Properties).BeginInit();
            ((ISupportInitialize)_beTableRowFromDrawing.Properties).BeginInit();
            ((ISupportInitialize)_ceTableRowFromBlock.Properties).BeginInit();
            ((ISupportInitialize)_beTableRowFromBlock.Properties).BeginInit();
            ((ISupportInitialize)_cbeTableRowBlockName.Properties).BeginInit();
            ((ISupportInitialize)_gcTableRowMapping).BeginInit();
            ((ISupportInitialize)_gvTableRowMapping).BeginInit();
            ((ISupportInitialize)_riMappingAttribute).BeginInit();
            ((ISupportInitialize)_grpHeader).BeginInit();
            _grpHeader.SuspendLayout();
            _tlHeader.SuspendLayout();
            ((ISupportInitialize)_ceHeaderNone.Properties).BeginInit();
            ((ISupportInitialize)_ceHeaderFromDrawing.Properties).BeginInit();
            ((ISupportInitialize)_beHeaderFromDrawing.Properties).BeginInit();
            ((ISupportInitialize)_ceHeaderFromBlock.Properties).BeginInit();
            ((ISupportInitialize)_beHeaderFromBlock.Properties).BeginInit();
            ((ISupportInitialize)_cbeHeaderBlockName.Properties).BeginInit();
            ((ISupportInitialize)_ceRepeatTitleBlock.Properties).BeginInit();
            ((ISupportInitialize)_grpInsertion).BeginInit();
            _grpInsertion.SuspendLayout();
            _tlInsertion.SuspendLayout();
            _tlArea.SuspendLayout();
            ((ISupportInitialize)_teStartPoint.Properties).BeginInit();
            ((ISupportInitialize)_teMaxLength.Properties).BeginInit();
            ((ISupportInitialize)_teMaxHeight.Properties).BeginInit();
            ((ISupportInitialize)_cbeOrientation.Properties).BeginInit();
            ((ISupportInitialize)_teGap.Properties).BeginInit();
            _tlOptions.SuspendLayout();
            ((ISupportInitialize)_rgSpace.Properties).BeginInit();
            ((ISupportInitialize)_seMinRows.Properties).BeginInit();
            ((ISupportInitialize)_seMaxRows.Properties).BeginInit();
            ((ISupportInitialize)_ceRolling.Properties).BeginInit();
            ((ISupportInitialize)_ceFirstRevision.Properties).BeginInit();
            ((ISupportInitialize)_ceIncludeVersions.Properties).BeginInit();
            ((ISupportInitialize)_ceRevertOrder.Properties).BeginInit();
            SuspendLayout();
            // 
            // _tplMain
            // 
            _tplMain.ColumnCount = 1;
            _tplMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tplMain.Controls.Add(_tlConfigName, 0, 0);
            _tplMain.Controls.Add(_tlScope, 0, 1);
            _tplMain.Controls.Add(_tlBody, 0, 2);
            _tplMain.Dock = DockStyle.Fill;
            _tplMain.Location = new Point(0, 0);
            _tplMain.Margin = new Padding(10, 10, 10, 0);
            _tplMain.Name = "_tplMain";
            _tplMain.Padding = new Padding(10);
            _tplMain.RowCount = 3;
            _tplMain.RowStyles.Add(new RowStyle());
            _tplMain.RowStyles.Add(new RowStyle());
            _tplMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tplMain.Size = new Size(778, 807);
            _tplMain.TabIndex = 1;
            // 
            // _tlConfigName
            // 
            _tlConfigName.AutoSize = true;
            _tlConfigName.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlConfigName.ColumnCount = 5;
            _tlConfigName.ColumnStyles.Add(new ColumnStyle());
            _tlConfigName.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300F));
            _tlConfigName.ColumnStyles.Add(new ColumnStyle());
            _tlConfigName.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            _tlConfigName.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlConfigName.Controls.Add(_lcConfigName, 0, 0);
            _tlConfigName.Controls.Add(_cbeConfigName, 1, 0);
            _tlConfigName.Controls.Add(_lcDrawingProperty, 2, 0);
            _tlConfigName.Controls.Add(_cbeDrawingProperty, 3, 0);
            _tlConfigName.Dock = DockStyle.Fill;
            _tlConfigName.Location = new Point(10, 10);
            _tlConfigName.Margin = new Padding(0);
            _tlConfigName.Name = "_tlConfigName";
            _tlConfigName.RowCount = 1;
            _tlConfigName.RowStyles.Add(new RowStyle());
            _tlConfigName.Size = new Size(758, 29);
            _tlConfigName.TabIndex = 0;
            // 
            // _lcConfigName
            // 
            _lcConfigName.Anchor = AnchorStyles.Left;
            _lcConfigName.Location = new Point(3, 8);
            _lcConfigName.Margin = new Padding(3, 3, 6, 3);
            _lcConfigName.Name = "_lcConfigName";
            _lcConfigName.Size = new Size(3, 13);
            _lcConfigName.TabIndex = 0;
            // 
            // _cbeConfigName
            // 
            _cbeConfigName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _cbeConfigName.Location = new Point(15, 3);
            _cbeConfigName.Name = "_cbeConfigName";
            _cbeConfigName.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Plus),
                new EditorButton(ButtonPredefines.Minus)});
            _cbeConfigName.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeConfigName.Size = new Size(282, 20);
            _cbeConfigName.TabIndex = 1;
            // 
            // _tlScope
            // 
            _tlScope.AutoSize = true;
            _tlScope.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlScope.ColumnCount = 3;
            _tlScope.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 340F));
            _tlScope.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 340F));
            _tlScope.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlScope.Controls.Add(_grpScope, 0, 0);
            _tlScope.Dock = DockStyle.Fill;
            _tlScope.Location = new Point(10, 45);
            _tlScope.Margin = new Padding(0, 6, 0, 0);
            _tlScope.Name = "_tlScope";
            _tlScope.RowCount = 1;
            _tlScope.RowStyles.Add(new RowStyle());
            _tlScope.Size = new Size(758, 55);
            _tlScope.TabIndex = 1;
            _tlScope.SetColumnSpan(_grpScope, 2);
            // 
            // _grpScope
            // 
            _grpScope.AutoSize = true;
            _grpScope.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _grpScope.Controls.Add(_tlTop);
            _grpScope.Dock = DockStyle.Fill;
            _grpScope.Location = new Point(3, 3);
            _grpScope.Margin = new Padding(3, 0, 3, 0);
            _grpScope.Name = "_grpScope";
            _grpScope.Size = new Size(373, 55);
            _grpScope.TabIndex = 1;
            // 
            // _tlTop
            // 
            _tlTop.AutoSize = true;
            _tlTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlTop.ColumnCount = 3;
            _tlTop.ColumnStyles.Add(new ColumnStyle());
            _tlTop.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            _tlTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlTop.Controls.Add(_lcFrameSize, 0, 0);
            _tlTop.Controls.Add(_cbeFrameSize, 1, 0);
            _tlTop.Controls.Add(_ceUpdateOnDrawingSave, 2, 0);
            _tlTop.Dock = DockStyle.Fill;
            _tlTop.Location = new Point(10, 10);
            _tlTop.Margin = new Padding(0);
            _tlTop.Name = "_tlTop";
            _tlTop.RowCount = 1;
            _tlTop.RowStyles.Add(new RowStyle());
            _tlTop.Size = new Size(758, 29);
            _tlTop.TabIndex = 0;
            // 
            // _lcDrawingProperty
            // 
            _lcDrawingProperty.Anchor = AnchorStyles.Left;
            _lcDrawingProperty.Location = new Point(3, 8);
            _lcDrawingProperty.Margin = new Padding(15, 3, 6, 3);
            _lcDrawingProperty.Name = "_lcDrawingProperty";
            _lcDrawingProperty.Size = new Size(3, 13);
            _lcDrawingProperty.TabIndex = 0;
            // 
            // _cbeDrawingProperty
            // 
            _cbeDrawingProperty.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _cbeDrawingProperty.Location = new Point(15, 3);
            _cbeDrawingProperty.Name = "_cbeDrawingProperty";
            _cbeDrawingProperty.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            _cbeDrawingProperty.Properties.Items.AddRange(new object[] {
                "PlantTools.Format"});
            _cbeDrawingProperty.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeDrawingProperty.SelectedIndex = 0;
            _cbeDrawingProperty.Size = new Size(154, 20);
            _cbeDrawingProperty.TabIndex = 1;
            // 
            // _lcFrameSize
            // 
            _lcFrameSize.Anchor = AnchorStyles.Left;
            _lcFrameSize.Location = new Point(178, 8);
            _lcFrameSize.Margin = new Padding(6, 3, 6, 3);
            _lcFrameSize.Name = "_lcFrameSize";
            _lcFrameSize.Size = new Size(3, 13);
            _lcFrameSize.TabIndex = 2;
            // 
            // _cbeFrameSize
            // 
            _cbeFrameSize.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _cbeFrameSize.Location = new Point(190, 3);
            _cbeFrameSize.Name = "_cbeFrameSize";
            _cbeFrameSize.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Plus),
                new EditorButton(ButtonPredefines.Minus)});
            _cbeFrameSize.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeFrameSize.Size = new Size(124, 20);
            _cbeFrameSize.TabIndex = 3;
            // 
            // _ceUpdateOnDrawingSave
            // 
            _ceUpdateOnDrawingSave.Anchor = AnchorStyles.Left;
            _ceUpdateOnDrawingSave.EditValue = true;
            _ceUpdateOnDrawingSave.Location = new Point(283, 4);
            _ceUpdateOnDrawingSave.Margin = new Padding(6, 3, 3, 3);
            _ceUpdateOnDrawingSave.Name = "_ceUpdateOnDrawingSave";
            _ceUpdateOnDrawingSave.Properties.Caption = "";
            _ceUpdateOnDrawingSave.Size = new Size(220, 19);
            _ceUpdateOnDrawingSave.TabIndex = 4;
            // 
            // _tlBody
            // 
            _tlBody.ColumnCount = 3;
            _tlBody.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 340F));
            _tlBody.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 340F));
            _tlBody.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlBody.Controls.Add(_tlLeft, 0, 0);
            _tlBody.Controls.Add(_grpInsertion, 1, 0);
            _tlBody.Dock = DockStyle.Fill;
            _tlBody.Location = new Point(10, 45);
            _tlBody.Margin = new Padding(0, 6, 0, 0);
            _tlBody.Name = "_tlBody";
            _tlBody.RowCount = 1;
            _tlBody.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlBody.Size = new Size(758, 752);
            _tlBody.TabIndex = 1;
            // 
            // _tlLeft
            // 
            _tlLeft.ColumnCount = 1;
            _tlLeft.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlLeft.Controls.Add(_grpTableRow, 0, 0);
            _tlLeft.Controls.Add(_grpHeader, 0, 1);
            _tlLeft.Dock = DockStyle.Fill;
            _tlLeft.Location = new Point(0, 0);
            _tlLeft.Margin = new Padding(0, 0, 6, 0);
            _tlLeft.Name = "_tlLeft";
            _tlLeft.RowCount = 3;
            _tlLeft.RowStyles.Add(new RowStyle(SizeType.Absolute, 340F));
            _tlLeft.RowStyles.Add(new RowStyle());
            _tlLeft.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlLeft.Size = new Size(184, 752);
            _tlLeft.TabIndex = 0;
            // 
            // _grpTableRow
            // 
            _grpTableRow.Controls.Add(_tlTableRow);
            _grpTableRow.Dock = DockStyle.Fill;
            _grpTableRow.Location = new Point(3, 3);
            _grpTableRow.Name = "_grpTableRow";
            _grpTableRow.Size = new Size(367, 334);
            _grpTableRow.TabIndex = 0;
            // 
            // _tlTableRow
            // 
            _tlTableRow.ColumnCount = 1;
            _tlTableRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlTableRow.Controls.Add(_ceTableRowFromDrawing, 0, 0);
            _tlTableRow.Controls.Add(_beTableRowFromDrawing, 0, 1);
            _tlTableRow.Controls.Add(_ceTableRowFromBlock, 0, 2);
            _tlTableRow.Controls.Add(_beTableRowFromBlock, 0, 3);
            _tlTableRow.Controls.Add(_lcTableRowBlockName, 0, 4);
            _tlTableRow.Controls.Add(_cbeTableRowBlockName, 0, 5);
            _tlTableRow.Controls.Add(_lcTableRowMapping, 0, 6);
            _tlTableRow.Controls.Add(_gcTableRowMapping, 0, 7);
            _tlTableRow.Dock = DockStyle.Fill;
            _tlTableRow.Location = new Point(2, 22);
            _tlTableRow.Name = "_tlTableRow";
            _tlTableRow.Padding = new Padding(8, 6, 8, 8);
            _tlTableRow.RowCount = 8;
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle());
            _tlTableRow.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlTableRow.Size = new Size(363, 312);
            _tlTableRow.TabIndex = 0;
            // 
            // _ceTableRowFromDrawing
            // 
            _ceTableRowFromDrawing.Location = new Point(11, 9);
            _ceTableRowFromDrawing.Margin = new Padding(3, 3, 3, 1);
            _ceTableRowFromDrawing.Name = "_ceTableRowFromDrawing";
            _ceTableRowFromDrawing.Properties.Caption = "";
            _ceTableRowFromDrawing.Properties.CheckStyle = CheckStyles.Radio;
            _ceTableRowFromDrawing.Properties.RadioGroupIndex = 1;
            _ceTableRowFromDrawing.Size = new Size(150, 19);
            _ceTableRowFromDrawing.TabIndex = 0;
            _ceTableRowFromDrawing.TabStop = false;
            // 
            // _beTableRowFromDrawing
            // 
            _beTableRowFromDrawing.Dock = DockStyle.Fill;
            _beTableRowFromDrawing.Location = new Point(29, 31);
            _beTableRowFromDrawing.Margin = new Padding(21, 1, 3, 3);
            _beTableRowFromDrawing.Name = "_beTableRowFromDrawing";
            _beTableRowFromDrawing.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Ellipsis)});
            _beTableRowFromDrawing.Size = new Size(323, 20);
            _beTableRowFromDrawing.TabIndex = 1;
            // 
            // _ceTableRowFromBlock
            // 
            _ceTableRowFromBlock.EditValue = true;
            _ceTableRowFromBlock.Location = new Point(11, 57);
            _ceTableRowFromBlock.Margin = new Padding(3, 3, 3, 1);
            _ceTableRowFromBlock.Name = "_ceTableRowFromBlock";
            _ceTableRowFromBlock.Properties.Caption = "";
            _ceTableRowFromBlock.Properties.CheckStyle = CheckStyles.Radio;
            _ceTableRowFromBlock.Properties.RadioGroupIndex = 1;
            _ceTableRowFromBlock.Size = new Size(150, 19);
            _ceTableRowFromBlock.TabIndex = 2;
            // 
            // _beTableRowFromBlock
            // 
            _beTableRowFromBlock.Dock = DockStyle.Fill;
            _beTableRowFromBlock.EditValue = "[PP]\\Related Files\\RevisionTable.dwg";
            _beTableRowFromBlock.Location = new Point(29, 79);
            _beTableRowFromBlock.Margin = new Padding(21, 1, 3, 3);
            _beTableRowFromBlock.Name = "_beTableRowFromBlock";
            _beTableRowFromBlock.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Ellipsis)});
            _beTableRowFromBlock.Size = new Size(323, 20);
            _beTableRowFromBlock.TabIndex = 3;
            // 
            // _lcTableRowBlockName
            // 
            _lcTableRowBlockName.Location = new Point(29, 108);
            _lcTableRowBlockName.Margin = new Padding(21, 6, 3, 2);
            _lcTableRowBlockName.Name = "_lcTableRowBlockName";
            _lcTableRowBlockName.Size = new Size(3, 13);
            _lcTableRowBlockName.TabIndex = 4;
            // 
            // _cbeTableRowBlockName
            // 
            _cbeTableRowBlockName.Dock = DockStyle.Fill;
            _cbeTableRowBlockName.Location = new Point(29, 125);
            _cbeTableRowBlockName.Margin = new Padding(21, 2, 3, 3);
            _cbeTableRowBlockName.Name = "_cbeTableRowBlockName";
            _cbeTableRowBlockName.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            _cbeTableRowBlockName.Properties.Items.AddRange(new object[] {
                "Revision Line"});
            _cbeTableRowBlockName.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeTableRowBlockName.SelectedIndex = 0;
            _cbeTableRowBlockName.Size = new Size(323, 20);
            _cbeTableRowBlockName.TabIndex = 5;
            // 
            // _lcTableRowMapping
            // 
            _lcTableRowMapping.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            _lcTableRowMapping.Appearance.Options.UseFont = true;
            _lcTableRowMapping.Location = new Point(11, 154);
            _lcTableRowMapping.Margin = new Padding(3, 8, 3, 4);
            _lcTableRowMapping.Name = "_lcTableRowMapping";
            _lcTableRowMapping.Size = new Size(3, 13);
            _lcTableRowMapping.TabIndex = 6;
            // 
            // _gcTableRowMapping
            // 
            _gcTableRowMapping.Dock = DockStyle.Fill;
            _gcTableRowMapping.Location = new Point(11, 175);
            _gcTableRowMapping.MainView = _gvTableRowMapping;
            _gcTableRowMapping.Margin = new Padding(3, 0, 3, 3);
            _gcTableRowMapping.Name = "_gcTableRowMapping";
            _gcTableRowMapping.RepositoryItems.AddRange(new RepositoryItem[] {
                _riMappingAttribute});
            _gcTableRowMapping.Size = new Size(341, 132);
            _gcTableRowMapping.TabIndex = 7;
            _gcTableRowMapping.ViewCollection.AddRange(new BaseView[] {
                _gvTableRowMapping});
            // 
            // _gvTableRowMapping
            // 
            _gvTableRowMapping.Columns.AddRange(new GridColumn[] {
                _colMappingProperty,
                _colMappingAttribute});
            _gvTableRowMapping.GridControl = _gcTableRowMapping;
            _gvTableRowMapping.Name = "_gvTableRowMapping";
            _gvTableRowMapping.OptionsSelection.EnableAppearanceFocusedCell = false;
            _gvTableRowMapping.OptionsView.ColumnAutoWidth = true;
            _gvTableRowMapping.OptionsView.ShowGroupPanel = false;
            _gvTableRowMapping.OptionsView.ShowIndicator = false;
            // 
            // _colMappingProperty
            // 
            _colMappingProperty.FieldName = "PropertyName";
            _colMappingProperty.Name = "_colMappingProperty";
            _colMappingProperty.OptionsColumn.AllowEdit = false;
            _colMappingProperty.OptionsColumn.AllowSort = DefaultBoolean.False;
            _colMappingProperty.OptionsColumn.ReadOnly = true;
            _colMappingProperty.Visible = true;
            _colMappingProperty.VisibleIndex = 0;
            // 
            // _colMappingAttribute
            // 
            _colMappingAttribute.ColumnEdit = _riMappingAttribute;
            _colMappingAttribute.FieldName = "AttributeTag";
            _colMappingAttribute.Name = "_colMappingAttribute";
            _colMappingAttribute.OptionsColumn.AllowSort = DefaultBoolean.False;
            _colMappingAttribute.Visible = true;
            _colMappingAttribute.VisibleIndex = 1;
            // 
            // _riMappingAttribute
            // 
            _riMappingAttribute.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            _riMappingAttribute.Name = "_riMappingAttribute";
            // 
            // _grpHeader
            // 
            _grpHeader.AutoSize = true;
            _grpHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _grpHeader.Controls.Add(_tlHeader);
            _grpHeader.Dock = DockStyle.Fill;
            _grpHeader.Location = new Point(3, 174);
            _grpHeader.Name = "_grpHeader";
            _grpHeader.Size = new Size(367, 211);
            _grpHeader.TabIndex = 1;
            // 
            // _tlHeader
            // 
            _tlHeader.AutoSize = true;
            _tlHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlHeader.ColumnCount = 1;
            _tlHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlHeader.Controls.Add(_ceHeaderNone, 0, 0);
            _tlHeader.Controls.Add(_ceHeaderFromDrawing, 0, 1);
            _tlHeader.Controls.Add(_beHeaderFromDrawing, 0, 2);
            _tlHeader.Controls.Add(_ceHeaderFromBlock, 0, 3);
            _tlHeader.Controls.Add(_beHeaderFromBlock, 0, 4);
            _tlHeader.Controls.Add(_lcHeaderBlockName, 0, 5);
            _tlHeader.Controls.Add(_cbeHeaderBlockName, 0, 6);
            _tlHeader.Controls.Add(_ceRepeatTitleBlock, 0, 7);
            _tlHeader.Dock = DockStyle.Fill;
            _tlHeader.Location = new Point(2, 22);
            _tlHeader.Name = "_tlHeader";
            _tlHeader.Padding = new Padding(8, 6, 8, 8);
            _tlHeader.RowCount = 8;
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.RowStyles.Add(new RowStyle());
            _tlHeader.Size = new Size(363, 187);
            _tlHeader.TabIndex = 0;
            // 
            // _ceHeaderNone
            // 
            _ceHeaderNone.Location = new Point(11, 9);
            _ceHeaderNone.Margin = new Padding(3, 3, 3, 1);
            _ceHeaderNone.Name = "_ceHeaderNone";
            _ceHeaderNone.Properties.Caption = "";
            _ceHeaderNone.Properties.CheckStyle = CheckStyles.Radio;
            _ceHeaderNone.Properties.RadioGroupIndex = 2;
            _ceHeaderNone.Size = new Size(150, 19);
            _ceHeaderNone.TabIndex = 0;
            _ceHeaderNone.TabStop = false;
            // 
            // _ceHeaderFromDrawing
            // 
            _ceHeaderFromDrawing.Location = new Point(11, 33);
            _ceHeaderFromDrawing.Margin = new Padding(3, 3, 3, 1);
            _ceHeaderFromDrawing.Name = "_ceHeaderFromDrawing";
            _ceHeaderFromDrawing.Properties.Caption = "";
            _ceHeaderFromDrawing.Properties.CheckStyle = CheckStyles.Radio;
            _ceHeaderFromDrawing.Properties.RadioGroupIndex = 2;
            _ceHeaderFromDrawing.Size = new Size(150, 19);
            _ceHeaderFromDrawing.TabIndex = 1;
            _ceHeaderFromDrawing.TabStop = false;
            // 
            // _beHeaderFromDrawing
            // 
            _beHeaderFromDrawing.Dock = DockStyle.Fill;
            _beHeaderFromDrawing.Location = new Point(29, 55);
            _beHeaderFromDrawing.Margin = new Padding(21, 1, 3, 3);
            _beHeaderFromDrawing.Name = "_beHeaderFromDrawing";
            _beHeaderFromDrawing.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Ellipsis)});
            _beHeaderFromDrawing.Size = new Size(323, 20);
            _beHeaderFromDrawing.TabIndex = 2;
            // 
            // _ceHeaderFromBlock
            // 
            _ceHeaderFromBlock.EditValue = true;
            _ceHeaderFromBlock.Location = new Point(11, 81);
            _ceHeaderFromBlock.Margin = new Padding(3, 3, 3, 1);
            _ceHeaderFromBlock.Name = "_ceHeaderFromBlock";
            _ceHeaderFromBlock.Properties.Caption = "";
            _ceHeaderFromBlock.Properties.CheckStyle = CheckStyles.Radio;
            _ceHeaderFromBlock.Properties.RadioGroupIndex = 2;
            _ceHeaderFromBlock.Size = new Size(150, 19);
            _ceHeaderFromBlock.TabIndex = 3;
            // 
            // _beHeaderFromBlock
            // 
            _beHeaderFromBlock.Dock = DockStyle.Fill;
            _beHeaderFromBlock.EditValue = "[PP]\\Related Files\\RevisionTable.dwg";
            _beHeaderFromBlock.Location = new Point(29, 103);
            _beHeaderFromBlock.Margin = new Padding(21, 1, 3, 3);
            _beHeaderFromBlock.Name = "_beHeaderFromBlock";
            _beHeaderFromBlock.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Ellipsis)});
            _beHeaderFromBlock.Size = new Size(323, 20);
            _beHeaderFromBlock.TabIndex = 4;
            // 
            // _lcHeaderBlockName
            // 
            _lcHeaderBlockName.Location = new Point(29, 132);
            _lcHeaderBlockName.Margin = new Padding(21, 6, 3, 2);
            _lcHeaderBlockName.Name = "_lcHeaderBlockName";
            _lcHeaderBlockName.Size = new Size(3, 13);
            _lcHeaderBlockName.TabIndex = 5;
            // 
            // _cbeHeaderBlockName
            // 
            _cbeHeaderBlockName.Dock = DockStyle.Fill;
            _cbeHeaderBlockName.Location = new Point(29, 149);
            _cbeHeaderBlockName.Margin = new Padding(21, 2, 3, 3);
            _cbeHeaderBlockName.Name = "_cbeHeaderBlockName";
            _cbeHeaderBlockName.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            _cbeHeaderBlockName.Properties.Items.AddRange(new object[] {
                "Revision Header"});
            _cbeHeaderBlockName.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeHeaderBlockName.SelectedIndex = 0;
            _cbeHeaderBlockName.Size = new Size(323, 20);
            _cbeHeaderBlockName.TabIndex = 6;
            // 
            // _ceRepeatTitleBlock
            // 
            _ceRepeatTitleBlock.Location = new Point(11, 175);
            _ceRepeatTitleBlock.Margin = new Padding(3, 6, 3, 3);
            _ceRepeatTitleBlock.Name = "_ceRepeatTitleBlock";
            _ceRepeatTitleBlock.Properties.Caption = "";
            _ceRepeatTitleBlock.Size = new Size(200, 19);
            _ceRepeatTitleBlock.TabIndex = 7;
            // 
            // _grpInsertion
            // 
            _grpInsertion.Controls.Add(_tlInsertion);
            _grpInsertion.Dock = DockStyle.Top;
            _grpInsertion.Location = new Point(382, 3);
            _grpInsertion.Name = "_grpInsertion";
            _grpInsertion.Size = new Size(184, 385);
            _grpInsertion.TabIndex = 1;
            // 
            // _tlInsertion
            // 
            _tlInsertion.ColumnCount = 1;
            _tlInsertion.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlInsertion.Controls.Add(_lcArea, 0, 0);
            _tlInsertion.Controls.Add(_tlArea, 0, 1);
            _tlInsertion.Controls.Add(_lcOptions, 0, 2);
            _tlInsertion.Controls.Add(_tlOptions, 0, 3);
            _tlInsertion.Dock = DockStyle.Fill;
            _tlInsertion.Location = new Point(2, 22);
            _tlInsertion.Name = "_tlInsertion";
            _tlInsertion.Padding = new Padding(8, 6, 8, 8);
            _tlInsertion.RowCount = 5;
            _tlInsertion.RowStyles.Add(new RowStyle());
            _tlInsertion.RowStyles.Add(new RowStyle());
            _tlInsertion.RowStyles.Add(new RowStyle());
            _tlInsertion.RowStyles.Add(new RowStyle());
            _tlInsertion.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlInsertion.Size = new Size(369, 722);
            _tlInsertion.TabIndex = 0;
            // 
            // _lcArea
            // 
            _lcArea.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            _lcArea.Appearance.Options.UseFont = true;
            _lcArea.Location = new Point(11, 9);
            _lcArea.Margin = new Padding(3, 3, 3, 4);
            _lcArea.Name = "_lcArea";
            _lcArea.Size = new Size(3, 13);
            _lcArea.TabIndex = 0;
            // 
            // _tlArea
            // 
            _tlArea.AutoSize = true;
            _tlArea.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlArea.ColumnCount = 3;
            _tlArea.ColumnStyles.Add(new ColumnStyle());
            _tlArea.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlArea.ColumnStyles.Add(new ColumnStyle());
            _tlArea.Controls.Add(_lcStartPoint, 0, 0);
            _tlArea.Controls.Add(_teStartPoint, 1, 0);
            _tlArea.Controls.Add(_btnSelectStartPoint, 2, 0);
            _tlArea.Controls.Add(_lcMaxLength, 0, 1);
            _tlArea.Controls.Add(_teMaxLength, 1, 1);
            _tlArea.Controls.Add(_btnSelectMaxLength, 2, 1);
            _tlArea.Controls.Add(_lcMaxHeight, 0, 2);
            _tlArea.Controls.Add(_teMaxHeight, 1, 2);
            _tlArea.Controls.Add(_btnSelectMaxHeight, 2, 2);
            _tlArea.Controls.Add(_lcOrientation, 0, 3);
            _tlArea.Controls.Add(_cbeOrientation, 1, 3);
            _tlArea.Controls.Add(_lcGap, 0, 4);
            _tlArea.Controls.Add(_teGap, 1, 4);
            _tlArea.Dock = DockStyle.Fill;
            _tlArea.Location = new Point(11, 29);
            _tlArea.Margin = new Padding(3, 0, 3, 8);
            _tlArea.Name = "_tlArea";
            _tlArea.RowCount = 5;
            _tlArea.RowStyles.Add(new RowStyle());
            _tlArea.RowStyles.Add(new RowStyle());
            _tlArea.RowStyles.Add(new RowStyle());
            _tlArea.RowStyles.Add(new RowStyle());
            _tlArea.RowStyles.Add(new RowStyle());
            _tlArea.Size = new Size(347, 134);
            _tlArea.TabIndex = 1;
            _tlArea.SetColumnSpan(_cbeOrientation, 2);
            _tlArea.SetColumnSpan(_teGap, 2);
            // 
            // _lcStartPoint
            // 
            _lcStartPoint.Anchor = AnchorStyles.Left;
            _lcStartPoint.Location = new Point(3, 8);
            _lcStartPoint.Margin = new Padding(3, 3, 8, 3);
            _lcStartPoint.Name = "_lcStartPoint";
            _lcStartPoint.Size = new Size(3, 13);
            _lcStartPoint.TabIndex = 0;
            // 
            // _teStartPoint
            // 
            _teStartPoint.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _teStartPoint.EditValue = "750,200";
            _teStartPoint.Location = new Point(75, 3);
            _teStartPoint.Name = "_teStartPoint";
            _teStartPoint.Size = new Size(200, 20);
            _teStartPoint.TabIndex = 1;
            // 
            // _btnSelectStartPoint
            // 
            _btnSelectStartPoint.Location = new Point(281, 3);
            _btnSelectStartPoint.Margin = new Padding(3, 3, 0, 3);
            _btnSelectStartPoint.Name = "_btnSelectStartPoint";
            _btnSelectStartPoint.Size = new Size(63, 20);
            _btnSelectStartPoint.TabIndex = 2;
            // 
            // _lcMaxLength
            // 
            _lcMaxLength.Anchor = AnchorStyles.Left;
            _lcMaxLength.Location = new Point(3, 34);
            _lcMaxLength.Margin = new Padding(3, 3, 8, 3);
            _lcMaxLength.Name = "_lcMaxLength";
            _lcMaxLength.Size = new Size(3, 13);
            _lcMaxLength.TabIndex = 3;
            // 
            // _teMaxLength
            // 
            _teMaxLength.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _teMaxLength.EditValue = "200";
            _teMaxLength.Location = new Point(75, 29);
            _teMaxLength.Name = "_teMaxLength";
            _teMaxLength.Size = new Size(200, 20);
            _teMaxLength.TabIndex = 4;
            // 
            // _btnSelectMaxLength
            // 
            _btnSelectMaxLength.Location = new Point(281, 29);
            _btnSelectMaxLength.Margin = new Padding(3, 3, 0, 3);
            _btnSelectMaxLength.Name = "_btnSelectMaxLength";
            _btnSelectMaxLength.Size = new Size(63, 20);
            _btnSelectMaxLength.TabIndex = 5;
            // 
            // _lcMaxHeight
            // 
            _lcMaxHeight.Anchor = AnchorStyles.Left;
            _lcMaxHeight.Location = new Point(3, 60);
            _lcMaxHeight.Margin = new Padding(3, 3, 8, 3);
            _lcMaxHeight.Name = "_lcMaxHeight";
            _lcMaxHeight.Size = new Size(3, 13);
            _lcMaxHeight.TabIndex = 6;
            // 
            // _teMaxHeight
            // 
            _teMaxHeight.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _teMaxHeight.EditValue = "150";
            _teMaxHeight.Location = new Point(75, 55);
            _teMaxHeight.Name = "_teMaxHeight";
            _teMaxHeight.Size = new Size(200, 20);
            _teMaxHeight.TabIndex = 7;
            // 
            // _btnSelectMaxHeight
            // 
            _btnSelectMaxHeight.Location = new Point(281, 55);
            _btnSelectMaxHeight.Margin = new Padding(3, 3, 0, 3);
            _btnSelectMaxHeight.Name = "_btnSelectMaxHeight";
            _btnSelectMaxHeight.Size = new Size(63, 20);
            _btnSelectMaxHeight.TabIndex = 8;
            // 
            // _lcOrientation
            // 
            _lcOrientation.Anchor = AnchorStyles.Left;
            _lcOrientation.Location = new Point(3, 86);
            _lcOrientation.Margin = new Padding(3, 3, 8, 3);
            _lcOrientation.Name = "_lcOrientation";
            _lcOrientation.Size = new Size(3, 13);
            _lcOrientation.TabIndex = 9;
            // 
            // _cbeOrientation
            // 
            _cbeOrientation.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _cbeOrientation.Location = new Point(75, 81);
            _cbeOrientation.Name = "_cbeOrientation";
            _cbeOrientation.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            _cbeOrientation.Properties.SmallImages = _ilOrientation;
            _cbeOrientation.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            _cbeOrientation.Size = new Size(269, 20);
            _cbeOrientation.TabIndex = 10;
            // 
            // _ilOrientation
            // 
            _ilOrientation.ColorDepth = ColorDepth.Depth32Bit;
            _ilOrientation.ImageSize = new Size(16, 16);
            _ilOrientation.TransparentColor = Color.Transparent;
            // 
            // _lcGap
            // 
            _lcGap.Anchor = AnchorStyles.Left;
            _lcGap.Location = new Point(3, 112);
            _lcGap.Margin = new Padding(3, 3, 8, 3);
            _lcGap.Name = "_lcGap";
            _lcGap.Size = new Size(3, 13);
            _lcGap.TabIndex = 11;
            // 
            // _teGap
            // 
            _teGap.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _teGap.EditValue = "0";
            _teGap.Location = new Point(75, 107);
            _teGap.Name = "_teGap";
            _teGap.Size = new Size(269, 20);
            _teGap.TabIndex = 12;
            // 
            // _lcOptions
            // 
            _lcOptions.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            _lcOptions.Appearance.Options.UseFont = true;
            _lcOptions.Location = new Point(11, 179);
            _lcOptions.Margin = new Padding(3, 8, 3, 4);
            _lcOptions.Name = "_lcOptions";
            _lcOptions.Size = new Size(3, 13);
            _lcOptions.TabIndex = 2;
            // 
            // _tlOptions
            // 
            _tlOptions.AutoSize = true;
            _tlOptions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlOptions.ColumnCount = 2;
            _tlOptions.ColumnStyles.Add(new ColumnStyle());
            _tlOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlOptions.Controls.Add(_rgSpace, 0, 0);
            _tlOptions.Controls.Add(_lcMinRows, 0, 1);
            _tlOptions.Controls.Add(_seMinRows, 1, 1);
            _tlOptions.Controls.Add(_lcMaxRows, 0, 2);
            _tlOptions.Controls.Add(_seMaxRows, 1, 2);
            _tlOptions.Controls.Add(_lcRolling, 0, 3);
            _tlOptions.Controls.Add(_ceRolling, 1, 3);
            _tlOptions.Controls.Add(_lcFirstRevision, 0, 4);
            _tlOptions.Controls.Add(_ceFirstRevision, 1, 4);
            _tlOptions.Controls.Add(_lcIncludeVersions, 0, 5);
            _tlOptions.Controls.Add(_ceIncludeVersions, 1, 5);
            _tlOptions.Controls.Add(_lcRevertOrder, 0, 6);
            _tlOptions.Controls.Add(_ceRevertOrder, 1, 6);
            _tlOptions.Dock = DockStyle.Fill;
            _tlOptions.Location = new Point(11, 199);
            _tlOptions.Margin = new Padding(3, 0, 3, 3);
            _tlOptions.Name = "_tlOptions";
            _tlOptions.RowCount = 7;
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.RowStyles.Add(new RowStyle());
            _tlOptions.Size = new Size(347, 156);
            _tlOptions.TabIndex = 3;
            _tlOptions.SetColumnSpan(_rgSpace, 2);
            // 
            // _rgSpace
            // 
            _rgSpace.Anchor = AnchorStyles.Left;
            _rgSpace.EditValue = 0;
            _rgSpace.Location = new Point(3, 3);
            _rgSpace.Name = "_rgSpace";
            _rgSpace.Properties.Appearance.BackColor = Color.Transparent;
            _rgSpace.Properties.Appearance.Options.UseBackColor = true;
            _rgSpace.Properties.BorderStyle = BorderStyles.NoBorder;
            _rgSpace.Properties.Columns = 2;
            _rgSpace.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem(0, ""),
                new RadioGroupItem(1, "")});
            _rgSpace.Size = new Size(200, 24);
            _rgSpace.TabIndex = 0;
            // 
            // _lcMinRows
            // 
            _lcMinRows.Anchor = AnchorStyles.Left;
            _lcMinRows.Location = new Point(3, 38);
            _lcMinRows.Margin = new Padding(3, 3, 8, 3);
            _lcMinRows.Name = "_lcMinRows";
            _lcMinRows.Size = new Size(3, 13);
            _lcMinRows.TabIndex = 1;
            // 
            // _seMinRows
            // 
            _seMinRows.Anchor = AnchorStyles.Left;
            _seMinRows.EditValue = new decimal(new int[] { 3, 0, 0, 0 });
            _seMinRows.Location = new Point(85, 33);
            _seMinRows.Name = "_seMinRows";
            _seMinRows.Properties.IsFloatValue = false;
            _seMinRows.Size = new Size(80, 20);
            _seMinRows.TabIndex = 2;
            // 
            // _lcMaxRows
            // 
            _lcMaxRows.Anchor = AnchorStyles.Left;
            _lcMaxRows.Location = new Point(3, 64);
            _lcMaxRows.Margin = new Padding(3, 3, 8, 3);
            _lcMaxRows.Name = "_lcMaxRows";
            _lcMaxRows.Size = new Size(3, 13);
            _lcMaxRows.TabIndex = 3;
            // 
            // _seMaxRows
            // 
            _seMaxRows.Anchor = AnchorStyles.Left;
            _seMaxRows.EditValue = new decimal(new int[] { 5, 0, 0, 0 });
            _seMaxRows.Location = new Point(85, 59);
            _seMaxRows.Name = "_seMaxRows";
            _seMaxRows.Properties.IsFloatValue = false;
            _seMaxRows.Size = new Size(80, 20);
            _seMaxRows.TabIndex = 4;
            // 
            // _lcRolling
            // 
            _lcRolling.Anchor = AnchorStyles.Left;
            _lcRolling.Location = new Point(3, 87);
            _lcRolling.Margin = new Padding(3, 3, 8, 3);
            _lcRolling.Name = "_lcRolling";
            _lcRolling.Size = new Size(3, 13);
            _lcRolling.TabIndex = 5;
            // 
            // _ceRolling
            // 
            _ceRolling.Anchor = AnchorStyles.Left;
            _ceRolling.EditValue = true;
            _ceRolling.Location = new Point(85, 85);
            _ceRolling.Name = "_ceRolling";
            _ceRolling.Properties.Caption = "";
            _ceRolling.Size = new Size(20, 19);
            _ceRolling.TabIndex = 6;
            // 
            // _lcFirstRevision
            // 
            _lcFirstRevision.Anchor = AnchorStyles.Left;
            _lcFirstRevision.Location = new Point(3, 112);
            _lcFirstRevision.Margin = new Padding(3, 3, 8, 3);
            _lcFirstRevision.Name = "_lcFirstRevision";
            _lcFirstRevision.Size = new Size(3, 13);
            _lcFirstRevision.TabIndex = 7;
            // 
            // _ceFirstRevision
            // 
            _ceFirstRevision.Anchor = AnchorStyles.Left;
            _ceFirstRevision.Location = new Point(85, 110);
            _ceFirstRevision.Name = "_ceFirstRevision";
            _ceFirstRevision.Properties.Caption = "";
            _ceFirstRevision.Size = new Size(20, 19);
            _ceFirstRevision.TabIndex = 8;
            // 
            // _lcIncludeVersions
            // 
            _lcIncludeVersions.Anchor = AnchorStyles.Left;
            _lcIncludeVersions.Location = new Point(3, 137);
            _lcIncludeVersions.Margin = new Padding(3, 3, 8, 3);
            _lcIncludeVersions.Name = "_lcIncludeVersions";
            _lcIncludeVersions.Size = new Size(3, 13);
            _lcIncludeVersions.TabIndex = 9;
            // 
            // _ceIncludeVersions
            // 
            _ceIncludeVersions.Anchor = AnchorStyles.Left;
            _ceIncludeVersions.Location = new Point(85, 135);
            _ceIncludeVersions.Name = "_ceIncludeVersions";
            _ceIncludeVersions.Properties.Caption = "";
            _ceIncludeVersions.Size = new Size(20, 19);
            _ceIncludeVersions.TabIndex = 10;
            // 
            // _lcRevertOrder
            // 
            _lcRevertOrder.Anchor = AnchorStyles.Left;
            _lcRevertOrder.Location = new Point(3, 163);
            _lcRevertOrder.Margin = new Padding(3, 3, 8, 3);
            _lcRevertOrder.Name = "_lcRevertOrder";
            _lcRevertOrder.Size = new Size(3, 13);
            _lcRevertOrder.TabIndex = 11;
            // 
            // _ceRevertOrder
            // 
            _ceRevertOrder.Anchor = AnchorStyles.Left;
            _ceRevertOrder.Location = new Point(85, 161);
            _ceRevertOrder.Name = "_ceRevertOrder";
            _ceRevertOrder.Properties.Caption = "";
            _ceRevertOrder.Size = new Size(20, 19);
            _ceRevertOrder.TabIndex = 12;
            // 
            // PlantProjectSetupControlPlantToolsVersionRevisionTableContent
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(778, 807);
            Controls.Add(_tplMain);
            FormBorderStyle = FormBorderStyle.None;
            Name = "PlantProjectSetupControlPlantToolsVersionRevisionTableContent";
            _tplMain.ResumeLayout(false);
            _tplMain.PerformLayout();
            _tlConfigName.ResumeLayout(false);
            _tlConfigName.PerformLayout();
            ((ISupportInitialize)_cbeConfigName.Properties).EndInit();
            _grpScope.ResumeLayout(false);
            ((ISupportInitialize)_grpScope).EndInit();
            _tlScope.ResumeLayout(false);
            _tlScope.PerformLayout();
            _tlTop.ResumeLayout(false);
            _tlTop.PerformLayout();
            ((ISupportInitialize)_cbeDrawingProperty.Properties).EndInit();
            ((ISupportInitialize)_cbeFrameSize.Properties).EndInit();
            ((ISupportInitialize)_ceUpdateOnDrawingSave.Properties).EndInit();
            _tlBody.ResumeLayout(false);
            _tlLeft.ResumeLayout(false);
            _tlLeft.PerformLayout();
            _grpTableRow.ResumeLayout(false);
            _grpTableRow.PerformLayout();
            ((ISupportInitialize)_grpTableRow).EndInit();
            _tlTableRow.ResumeLayout(false);
            _tlTableRow.PerformLayout();
            ((ISupportInitialize)_ceTableRowFromDrawing.Properties).EndInit();
            ((ISupportInitialize)_beTableRowFromDrawing.Properties).EndInit();
            ((ISupportInitialize)_ceTableRowFromBlock.Properties).EndInit();
            ((ISupportInitialize)_beTableRowFromBlock.Properties).EndInit();
            ((ISupportInitialize)_cbeTableRowBlockName.Properties).EndInit();
            ((ISupportInitialize)_riMappingAttribute).EndInit();
            ((ISupportInitialize)_gvTableRowMapping).EndInit();
            ((ISupportInitialize)_gcTableRowMapping).EndInit();
            _grpHeader.ResumeLayout(false);
            _grpHeader.PerformLayout();
            ((ISupportInitialize)_grpHeader).EndInit();
            _tlHeader.ResumeLayout(false);
            _tlHeader.PerformLayout();
            ((ISupportInitialize)_ceHeaderNone.Properties).EndInit();
            ((ISupportInitialize)_ceHeaderFromDrawing.Properties).EndInit();
            ((ISupportInitialize)_beHeaderFromDrawing.Properties).EndInit();
            ((ISupportInitialize)_ceHeaderFromBlock.Properties).EndInit();
            ((ISupportInitialize)_beHeaderFromBlock.Properties).EndInit();
            ((ISupportInitialize)_cbeHeaderBlockName.Properties).EndInit();
            ((ISupportInitialize)_ceRepeatTitleBlock.Properties).EndInit();
            _grpInsertion.ResumeLayout(false);
            _grpInsertion.PerformLayout();
            ((ISupportInitialize)_grpInsertion).EndInit();
            _tlInsertion.ResumeLayout(false);
            _tlInsertion.PerformLayout();
            _tlArea.ResumeLayout(false);
            _tlArea.PerformLayout();
            ((ISupportInitialize)_teStartPoint.Properties).EndInit();
            ((ISupportInitialize)_teMaxLength.Properties).EndInit();
            ((ISupportInitialize)_teMaxHeight.Properties).EndInit();
            ((ISupportInitialize)_cbeOrientation.Properties).EndInit();
            ((ISupportInitialize)_teGap.Properties).EndInit();
            _tlOptions.ResumeLayout(false);
            _tlOptions.PerformLayout();
            ((ISupportInitialize)_rgSpace.Properties).EndInit();
            ((ISupportInitialize)_seMinRows.Properties).EndInit();
            ((ISupportInitialize)_seMaxRows.Properties).EndInit();
            ((ISupportInitialize)_ceRolling.Properties).EndInit();
            ((ISupportInitialize)_ceFirstRevision.Properties).EndInit();
            ((ISupportInitialize)_ceIncludeVersions.Properties).EndInit();
            ((ISupportInitialize)_ceRevertOrder.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// One row of the field-to-attribute mapping grid.
        /// </summary>
        private sealed class FieldMappingRow
        {
            /// <summary>
            /// FieldName is the key for the setup's mapping. PropertyName and AttributeTag are
            /// bound by name to the read-only and editable grid columns set up in
            /// InitializeComponent.
            /// </summary>
            public string FieldName { get; set; } = string.Empty;

            public string PropertyName { get; set; } = string.Empty;

            public string AttributeTag { get; set; } = string.Empty;
        }
    }

}
