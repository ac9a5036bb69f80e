/*
 * Shows a column of checkboxes, grouped under bold section labels in a scrolling panel, that
 * mirror the Boolean flags of a PlantExpressToolsOptionsSyncInfo object and write each user toggle
 * straight back into it. A caller passes the object to SetSyncInfo. That method loads each box and
 * enables all of them except the change log box, or, for null, unchecks and disables them. After
 * that, each CheckedChanged handler copies its box's state into the shared _syncInfo field. The
 * bolt catalog option depends on the bolt settings option and cannot stay on while bolt settings
 * is off. Captions come from the resource class at construction and again whenever the static
 * language-changed event fires, and Dispose detaches from that event.
 */
using System.Windows.Forms;

namespace FenroNor.PlantSyncCommon {
    /// <summary>
    /// Provides an editor for synchronization info about Plant Express Tools options settings used in the Synchronization proccess
    /// </summary>
    public class PlantExpressToolsOptionsSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl {
        /// <summary>
        /// The object being edited. It is null until SetSyncInfo is first called, or after it is
        /// called with null, and every handler checks for null before writing. Writes go into the
        /// object the caller passed in, so the caller sees each toggle immediately.
        /// </summary>
        private PlantExpressToolsOptionsSyncInfo _syncInfo;
        /// <summary>
        /// Container for designer components, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlantExpressToolsOptionsSyncInfoEditor"/> class.
        /// </summary>
        public PlantExpressToolsOptionsSyncInfoEditor() {
            // Removing first leaves exactly one subscription for this instance after the add
            // below; removing a delegate that is not attached does nothing.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new System.EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            // The event is static, so it holds a reference to this control until Dispose removes
            // the handler; each language change calls Localize.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new System.EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            // The controls must exist before Localize sets their captions, so this call has to
            // come first.
            InitializeComponent();
            // Replaces the designer's hard-coded captions with resource strings for the current
            // language.
            Localize();
        }

        /// <summary>
        /// Sets the synchronization information
        /// </summary>
        /// <param name="syncInfo">An instance of the <see cref="PlantExpressToolsOptionsSyncInfo"/> class which contains synchronization info about Plant Express Tools options settings used in the Synchronization proccess</param>
        public void SetSyncInfo(PlantExpressToolsOptionsSyncInfo syncInfo) {
            // Stored before any box changes, so CheckedChanged handlers raised by the assignments
            // below write into the new object rather than the previous one.
            _syncInfo = syncInfo;

            // Display the options synchronization settings
            bool enabled = _syncInfo != null;

            // Each pair below follows one pattern: a box is enabled only when there is an object,
            // and checked only when there is an object and its flag is true. With null, enabled is
            // false and && stops before reading _syncInfo, so no null dereference occurs and every
            // box ends up unchecked.
            _syncAssemblyChkBox.Enabled = enabled;
            _syncAssemblyChkBox.Checked = enabled && _syncInfo.SyncAssembly;

            // These two values are provisional; the bolt catalog box is computed again below, once
            // the bolt settings box has its state.
            _syncBoltCatalogChkBox.Enabled = enabled;
            _syncBoltCatalogChkBox.Checked = enabled && _syncInfo.SyncBoltCatalog;

            _syncBoltSettingsChkBox.Enabled = enabled;
            // If this moves the box from checked to unchecked, its handler clears the bolt catalog
            // box and sets the object's SyncBoltCatalog to false.
            _syncBoltSettingsChkBox.Checked = enabled && _syncInfo.SyncBoltSettings;
            // The catalog box is editable only while bolt settings is checked.
            _syncBoltCatalogChkBox.Enabled = _syncBoltSettingsChkBox.Checked;
            // It is checked only when both flags are true. Example: SyncBoltSettings false and
            // SyncBoltCatalog true gives a disabled, unchecked box, and if that clears a checked
            // box, its handler writes false into SyncBoltCatalog.
            _syncBoltCatalogChkBox.Checked = enabled && _syncInfo.SyncBoltCatalog && _syncBoltSettingsChkBox.Checked;

            _addCalcConfigFileChkBox.Enabled = enabled;
            _addCalcConfigFileChkBox.Checked = enabled && _syncInfo.AddCalcConfigFile;

            _removeCalcConfigFileChkBox.Enabled = enabled;
            _removeCalcConfigFileChkBox.Checked = enabled && _syncInfo.RemoveCalcConfigFile;

            _overwriteCalcConfigFileChkBox.Enabled = enabled;
            _overwriteCalcConfigFileChkBox.Checked = enabled && _syncInfo.OverwriteCalcConfigFile;

            // Always disabled, even with an object, so this box only displays SyncChangeLog and
            // the user cannot change it here.
            _syncChangeLogChkBox.Enabled = false;
            _syncChangeLogChkBox.Checked = enabled && _syncInfo.SyncChangeLog;

            _syncPropertiesPaletteChkBox.Enabled = enabled;
            _syncPropertiesPaletteChkBox.Checked = enabled && _syncInfo.SyncPropertiesPalette;

            _syncAssignTagChkBox.Enabled = enabled;
            _syncAssignTagChkBox.Checked = enabled && _syncInfo.SyncAssignTag;

            _syncCoordinatesChkBox.Enabled = enabled;
            _syncCoordinatesChkBox.Checked = enabled && _syncInfo.SyncCoordinates;

            _syncDwgExportChkBox.Enabled = enabled;
            _syncDwgExportChkBox.Checked = enabled && _syncInfo.SyncDWGExport;

            _syncFromToChkBox.Enabled = enabled;
            _syncFromToChkBox.Checked = enabled && _syncInfo.SyncFromTo;

            _addListConfigFileChkBox.Enabled = enabled;
            _addListConfigFileChkBox.Checked = enabled && _syncInfo.AddListConfigFile;

            _removeListConfigFileChkBox.Enabled = enabled;
            _removeListConfigFileChkBox.Checked = enabled && _syncInfo.RemoveListConfigFile;

            _overwriteListConfigFileChkBox.Enabled = enabled;
            _overwriteListConfigFileChkBox.Checked = enabled && _syncInfo.OverwriteListConfigFile;

            _overwriteListConfigDataSourceFileChkBox.Enabled = enabled;
            _overwriteListConfigDataSourceFileChkBox.Checked = enabled && _syncInfo.OverwriteListConfigDataSourceFile;

            _syncOpcChkBox.Enabled = enabled;
            _syncOpcChkBox.Checked = enabled && _syncInfo.SyncOPC;

            _syncCategorySettingsChkBox.Enabled = enabled;
            _syncCategorySettingsChkBox.Checked = enabled && _syncInfo.SyncCategorySettings;

            _syncSelectionListSettingsChkBox.Enabled = enabled;
            _syncSelectionListSettingsChkBox.Checked = enabled && _syncInfo.SyncSelectionListSettings;

            _overwriteSelectionListSettingsDataSourceFileChkBox.Enabled = enabled;
            _overwriteSelectionListSettingsDataSourceFileChkBox.Checked = enabled && _syncInfo.OverwriteSelectionListSettingsDataSourceFile;

            _syncRenumberChkBox.Enabled = enabled;
            _syncRenumberChkBox.Checked = enabled && _syncInfo.SyncRenumber;

            _addSlcFileChkBox.Enabled = enabled;
            _addSlcFileChkBox.Checked = enabled && _syncInfo.AddSelectionListConfigFile;

            _removeSlcFileChkBox.Enabled = enabled;
            _removeSlcFileChkBox.Checked = enabled && _syncInfo.RemoveSelectionListConfigFile;

            _overwriteSlcFileChkBox.Enabled = enabled;
            _overwriteSlcFileChkBox.Checked = enabled && _syncInfo.OverwriteSelectionListConfigFile;

            _overwriteSlcDataSourceFileChkBox.Enabled = enabled;
            _overwriteSlcDataSourceFileChkBox.Checked = enabled && _syncInfo.OverwriteSelectionListConfigDataSourceFile;

            _syncSymbolsCategoriesChkBox.Enabled = enabled;
            _syncSymbolsCategoriesChkBox.Checked = enabled && _syncInfo.SyncSymbolsCategories;

            _syncSymbolsCustomClassesChkBox.Enabled = enabled;
            _syncSymbolsCustomClassesChkBox.Checked = enabled && _syncInfo.SyncSymbolsCustomClasses;

            _syncSymbolsStateChkBox.Enabled = enabled;
            _syncSymbolsStateChkBox.Checked = enabled && _syncInfo.SyncSymbolsState;
        }

        /// <summary>
        /// Localizes the strings in the user interface
        /// </summary>
        public void Localize() {
            // Overwrites label Text and CheckEdit Properties.Caption from static resource
            // properties, so the result follows the resource class's current language. Running it
            // again is harmless, and that is how language changes are applied.
            _mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_MainGroupBox_Text;

            _labelAssemblySettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelAssemblySettings;
            _syncAssemblyChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncAssemblyChkBox;

            _labelBoltCalculationSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelBoltCalculationSettings;
            _syncBoltSettingsChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncBoltSettingsChkBox;
            _syncBoltCatalogChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncBoltCatalogChkBox;

            _labelCalcConfigFiles.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelCalcConfigFiles;
            _addCalcConfigFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_AddCalcConfigFileChkBox;
            _removeCalcConfigFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_RemoveCalcConfigFileChkBox;
            _overwriteCalcConfigFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_OverwriteCalcConfigFileChkBox;

            _labelChangeLogSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelChangeLogSettings;
            _syncChangeLogChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncChangeLogChkBox;

            _labelPropertiesPaletteSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelPropertiesPaletteSettings;
            _syncPropertiesPaletteChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncPropertiesPaletteChkBox;

            _labelAssignTagSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelAssignTagSettings;
            _syncAssignTagChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncAssignTagChkBox;

            _labelCoordinatesSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelCoordinatesSettings;
            _syncCoordinatesChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncCoordinatesChkBox;

            _labelDwgExportSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelDwgExportSettings;
            _syncDwgExportChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncDwgExportChkBox;

            _labelFromToSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelFromToSettings;
            _syncFromToChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncFromToChkBox;

            _labelListConfigFiles.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelListConfigFiles;
            _addListConfigFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_AddListConfigFileChkBox;
            _removeListConfigFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_RemoveListConfigFileChkBox;
            _overwriteListConfigFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_OverwriteListConfigFileChkBox;
            // The three data-source overwrite boxes share this one resource string, so only the
            // section label above each box tells them apart.
            _overwriteListConfigDataSourceFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_ChkOverwriteDataSourceFile_Text;

            _labelOpcSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelOpcSettings;
            _syncOpcChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncOpcChkBox;


            _labelPpmCategorySettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelPpmCategorySettings;
            _syncCategorySettingsChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncCategorySettingsChkBox;
            _syncSelectionListSettingsChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncSelectionListSettingsChkBox;
            _overwriteSelectionListSettingsDataSourceFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_ChkOverwriteDataSourceFile_Text; ;

            _labelRenumberSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelRenumberSettings;
            _syncRenumberChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncRenumberChkBox;

            _labelSlcFiles.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelSlcFiles;
            _addSlcFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_AddSlcFileChkBox;
            _removeSlcFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_RemoveSlcFileChkBox;
            _overwriteSlcFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_OverwriteSlcFileChkBox;
            _overwriteSlcDataSourceFileChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_ChkOverwriteDataSourceFile_Text;

            _labelSymbolsPaletteSettings.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelSymbolsPaletteSettings;
            _syncSymbolsCategoriesChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncSymbolsCategoriesChkBox;
            _syncSymbolsCustomClassesChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncSymbolsCustomClassesChkBox;
            _syncSymbolsStateChkBox.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncSymbolsStateChkBox;
        }

        /// <summary>
        /// The method takes EventArgs, which the EventHandler&lt;LanguageCultureEventArgs&gt;
        /// delegate accepts through parameter contravariance. The culture in the args is ignored;
        /// the whole UI is simply re-localized.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, System.EventArgs e) {
            Localize();
        }

        /// <summary>
        /// Each handler below copies its box's new state into the matching flag. Before the first
        /// SetSyncInfo call the boxes keep their default enabled state, so the user can toggle
        /// them; the null check then drops the change, leaving only the box altered.
        /// </summary>
        private void OnSyncAssemblyChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncAssembly = _syncAssemblyChkBox.Checked;
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one also keeps the bolt catalog box consistent with bolt
        /// settings.
        /// </summary>
        private void OnSyncBoltSettingsChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncBoltSettings = _syncBoltSettingsChkBox.Checked;
            }

            // Checking only re-enables the catalog box. It stays unchecked, so a catalog choice
            // cleared by unchecking bolt settings is not restored.
            if (_syncBoltSettingsChkBox.Checked) {
                _syncBoltCatalogChkBox.Enabled = true;
            } else {
                // The box is cleared before it is disabled. Clearing it may itself raise the
                // catalog handler, and the explicit write below also sets SyncBoltCatalog false
                // when the box was already unchecked and no event fired.
                _syncBoltCatalogChkBox.Checked = false;
                _syncBoltCatalogChkBox.Enabled = false;

                if (_syncInfo != null) {
                    _syncInfo.SyncBoltCatalog = false;
                }
            }
        }

        /// <summary>
        /// The user can only set this while bolt settings is checked, because the box is disabled
        /// otherwise.
        /// </summary>
        private void OnSyncBoltCatalogChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncBoltCatalog = _syncBoltCatalogChkBox.Checked;
            }
        }

        private void OnAddCalcConfigFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.AddCalcConfigFile = _addCalcConfigFileChkBox.Checked;
            }
        }

        private void OnRemoveCalcConfigFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.RemoveCalcConfigFile = _removeCalcConfigFileChkBox.Checked;
            }
        }

        private void OnOverwriteCalcConfigFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteCalcConfigFile = _overwriteCalcConfigFileChkBox.Checked;
            }
        }

        /// <summary>
        /// Once SetSyncInfo has run, this box is disabled, so only that method's Checked assignment
        /// reaches this handler.
        /// </summary>
        private void OnSyncChangeLogChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncChangeLog = _syncChangeLogChkBox.Checked;
            }
        }

        private void OnSyncPropertiesPaletteChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncPropertiesPalette = _syncPropertiesPaletteChkBox.Checked;
            }
        }

        private void OnSyncAssignTagChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncAssignTag = _syncAssignTagChkBox.Checked;
            }
        }

        private void OnSyncCoordinatesChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncCoordinates = _syncCoordinatesChkBox.Checked;
            }
        }

        /// <summary>
        /// The box name says Dwg and the flag says DWGExport; they refer to the same option.
        /// </summary>
        private void OnSyncDwgExportChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncDWGExport = _syncDwgExportChkBox.Checked;
            }
        }

        private void OnSyncFromToChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncFromTo = _syncFromToChkBox.Checked;
            }
        }

        private void OnAddListConfigFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.AddListConfigFile = _addListConfigFileChkBox.Checked;
            }
        }

        private void OnRemoveListConfigFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.RemoveListConfigFile = _removeListConfigFileChkBox.Checked;
            }
        }

        private void OnOverwriteListConfigFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteListConfigFile = _overwriteListConfigFileChkBox.Checked;
            }
        }

        private void OnOverwriteListConfigDataSourceFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteListConfigDataSourceFile = _overwriteListConfigDataSourceFileChkBox.Checked;
            }
        }

        /// <summary>
        /// The Opc box maps to the SyncOPC flag.
        /// </summary>
        private void OnSyncOpcChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncOPC = _syncOpcChkBox.Checked;
            }
        }

        private void OnSyncCategorySettingsChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncCategorySettings = _syncCategorySettingsChkBox.Checked;
            }
        }

        private void OnSyncSelectionListSettingsChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncSelectionListSettings = _syncSelectionListSettingsChkBox.Checked;
            }
        }

        /// <summary>
        /// This box belongs to the category section and is independent of the list-configuration
        /// and Slc data-source flags.
        /// </summary>
        private void OnOverwriteSelectionListSettingsDataSourceFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteSelectionListSettingsDataSourceFile = _overwriteSelectionListSettingsDataSourceFileChkBox.Checked;
            }
        }

        private void OnSyncRenumberChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncRenumber = _syncRenumberChkBox.Checked;
            }
        }

        /// <summary>
        /// The Slc handlers map to the SelectionListConfig flags on the object, one box per flag.
        /// </summary>
        private void OnAddSlcFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.AddSelectionListConfigFile = _addSlcFileChkBox.Checked;
            }
        }

        private void OnRemoveSlcFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.RemoveSelectionListConfigFile = _removeSlcFileChkBox.Checked;
            }
        }

        private void OnOverwriteSlcFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteSelectionListConfigFile = _overwriteSlcFileChkBox.Checked;
            }
        }

        private void OnOverwriteSlcDataSourceFileChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.OverwriteSelectionListConfigDataSourceFile = _overwriteSlcDataSourceFileChkBox.Checked;
            }
        }

        private void OnSyncSymbolsCategoriesChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncSymbolsCategories = _syncSymbolsCategoriesChkBox.Checked;
            }
        }

        private void OnSyncSymbolsCustomClassesChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncSymbolsCustomClasses = _syncSymbolsCustomClassesChkBox.Checked;
            }
        }

        private void OnSyncSymbolsStateChkBox_CheckedChanged(object sender, System.EventArgs e) {
            if (_syncInfo != null) {
                _syncInfo.SyncSymbolsState = _syncSymbolsStateChkBox.Checked;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // The handler is detached only when managed resources are being disposed. Without
            // this, the static event would keep this control alive and keep calling Localize on
            // disposed controls.
            if (disposing) {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new System.EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            }

            // The container, if any, is disposed only on the managed path, following the usual
            // disposing pattern.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            // This runs after the handler has been removed, so the base class disposes the child
            // controls only once this editor no longer listens for language changes.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._scrollableContentPanel = new DevExpress.XtraEditors.XtraScrollableControl();
            this._labelAssemblySettings = new DevExpress.XtraEditors.LabelControl();
            this._syncAssemblyChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelBoltCalculationSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncBoltSettingsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._syncBoltCatalogChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelCalcConfigFiles = new DevExpress.XtraEditors.LabelControl();
            this._addCalcConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._removeCalcConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._overwriteCalcConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelChangeLogSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncChangeLogChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelPropertiesPaletteSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncPropertiesPaletteChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelAssignTagSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncAssignTagChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelCoordinatesSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncCoordinatesChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelDwgExportSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncDwgExportChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelFromToSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncFromToChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelListConfigFiles = new DevExpress.XtraEditors.LabelControl();
            this._addListConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._removeListConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._overwriteListConfigFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._overwriteListConfigDataSourceFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelOpcSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncOpcChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelPpmCategorySettings = new DevExpress.XtraEditors.LabelControl();
            this._syncCategorySettingsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._syncSelectionListSettingsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._overwriteSelectionListSettingsDataSourceFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelRenumberSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncRenumberChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelSlcFiles = new DevExpress.XtraEditors.LabelControl();
            this._addSlcFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._removeSlcFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._overwriteSlcFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._overwriteSlcDataSourceFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._labelSymbolsPaletteSettings = new DevExpress.XtraEditors.LabelControl();
            this._syncSymbolsCategoriesChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._syncSymbolsCustomClassesChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._syncSymbolsStateChkBox = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            this._scrollableContentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._syncAssemblyChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncBoltSettingsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncBoltCatalogChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._addCalcConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeCalcConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteCalcConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncChangeLogChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncPropertiesPaletteChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncAssignTagChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncCoordinatesChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncDwgExportChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFromToChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._addListConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeListConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteListConfigFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteListConfigDataSourceFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncOpcChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncCategorySettingsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSelectionListSettingsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSelectionListSettingsDataSourceFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncRenumberChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._addSlcFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeSlcFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSlcFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSlcDataSourceFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSymbolsCategoriesChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSymbolsCustomClassesChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSymbolsStateChkBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Controls.Add(this._scrollableContentPanel);
            this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(450, 1050);
            this._mainGroupBox.TabIndex = 0;
            // 
            // _scrollableContentPanel
            // 
            this._scrollableContentPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._scrollableContentPanel.Appearance.Options.UseBackColor = true;
            this._scrollableContentPanel.Controls.Add(this._labelAssemblySettings);
            this._scrollableContentPanel.Controls.Add(this._syncAssemblyChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelBoltCalculationSettings);
            this._scrollableContentPanel.Controls.Add(this._syncBoltSettingsChkBox);
            this._scrollableContentPanel.Controls.Add(this._syncBoltCatalogChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelCalcConfigFiles);
            this._scrollableContentPanel.Controls.Add(this._addCalcConfigFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._removeCalcConfigFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._overwriteCalcConfigFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelChangeLogSettings);
            this._scrollableContentPanel.Controls.Add(this._syncChangeLogChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelPropertiesPaletteSettings);
            this._scrollableContentPanel.Controls.Add(this._syncPropertiesPaletteChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelAssignTagSettings);
            this._scrollableContentPanel.Controls.Add(this._syncAssignTagChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelCoordinatesSettings);
            this._scrollableContentPanel.Controls.Add(this._syncCoordinatesChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelDwgExportSettings);
            this._scrollableContentPanel.Controls.Add(this._syncDwgExportChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelFromToSettings);
            this._scrollableContentPanel.Controls.Add(this._syncFromToChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelListConfigFiles);
            this._scrollableContentPanel.Controls.Add(this._addListConfigFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._removeListConfigFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._overwriteListConfigFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._overwriteListConfigDataSourceFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelOpcSettings);
            this._scrollableContentPanel.Controls.Add(this._syncOpcChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelPpmCategorySettings);
            this._scrollableContentPanel.Controls.Add(this._syncCategorySettingsChkBox);
            this._scrollableContentPanel.Controls.Add(this._syncSelectionListSettingsChkBox);
            this._scrollableContentPanel.Controls.Add(this._overwriteSelectionListSettingsDataSourceFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelRenumberSettings);
            this._scrollableContentPanel.Controls.Add(this._syncRenumberChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelSlcFiles);
            this._scrollableContentPanel.Controls.Add(this._addSlcFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._removeSlcFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._overwriteSlcFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._overwriteSlcDataSourceFileChkBox);
            this._scrollableContentPanel.Controls.Add(this._labelSymbolsPaletteSettings);
            this._scrollableContentPanel.Controls.Add(this._syncSymbolsCategoriesChkBox);
            this._scrollableContentPanel.Controls.Add(this._syncSymbolsCustomClassesChkBox);
            this._scrollableContentPanel.Controls.Add(this._syncSymbolsStateChkBox);
            this._scrollableContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._scrollableContentPanel.Location = new System.Drawing.Point(2, 23);
            this._scrollableContentPanel.Name = "_scrollableContentPanel";
            this._scrollableContentPanel.Size = new System.Drawing.Size(446, 1025);
            this._scrollableContentPanel.TabIndex = 0;
            // 
            // _labelAssemblySettings
            // 
            this._labelAssemblySettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelAssemblySettings.Appearance.Options.UseFont = true;
            this._labelAssemblySettings.Location = new System.Drawing.Point(7, 13);
            this._labelAssemblySettings.Name = "_labelAssemblySettings";
            this._labelAssemblySettings.Size = new System.Drawing.Size(105, 13);
            this._labelAssemblySettings.TabIndex = 0;
            this._labelAssemblySettings.Text = "Assembly Settings";
            // 
            // _syncAssemblyChkBox
            // 
            this._syncAssemblyChkBox.Location = new System.Drawing.Point(18, 33);
            this._syncAssemblyChkBox.Name = "_syncAssemblyChkBox";
            this._syncAssemblyChkBox.Properties.Caption = "Synchronize (Assemblies.xml)";
            this._syncAssemblyChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncAssemblyChkBox.TabIndex = 1;
            this._syncAssemblyChkBox.CheckedChanged += new System.EventHandler(this.OnSyncAssemblyChkBox_CheckedChanged);
            // 
            // _labelBoltCalculationSettings
            // 
            this._labelBoltCalculationSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelBoltCalculationSettings.Appearance.Options.UseFont = true;
            this._labelBoltCalculationSettings.Location = new System.Drawing.Point(7, 113);
            this._labelBoltCalculationSettings.Name = "_labelBoltCalculationSettings";
            this._labelBoltCalculationSettings.Size = new System.Drawing.Size(137, 13);
            this._labelBoltCalculationSettings.TabIndex = 2;
            this._labelBoltCalculationSettings.Text = "Bolt Calculation Settings";
            // 
            // _syncBoltSettingsChkBox
            // 
            this._syncBoltSettingsChkBox.Location = new System.Drawing.Point(18, 133);
            this._syncBoltSettingsChkBox.Name = "_syncBoltSettingsChkBox";
            this._syncBoltSettingsChkBox.Properties.Caption = "Synchronize Bolt Settings (BoltCalculation.xml)";
            this._syncBoltSettingsChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncBoltSettingsChkBox.TabIndex = 3;
            this._syncBoltSettingsChkBox.CheckedChanged += new System.EventHandler(this.OnSyncBoltSettingsChkBox_CheckedChanged);
            // 
            // _syncBoltCatalogChkBox
            // 
            this._syncBoltCatalogChkBox.Location = new System.Drawing.Point(18, 153);
            this._syncBoltCatalogChkBox.Name = "_syncBoltCatalogChkBox";
            this._syncBoltCatalogChkBox.Properties.Caption = "Synchronize Bolt Catalog (BoltCatalog.db)";
            this._syncBoltCatalogChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncBoltCatalogChkBox.TabIndex = 4;
            this._syncBoltCatalogChkBox.CheckedChanged += new System.EventHandler(this.OnSyncBoltCatalogChkBox_CheckedChanged);
            // 
            // _labelCalcConfigFiles
            // 
            this._labelCalcConfigFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelCalcConfigFiles.Appearance.Options.UseFont = true;
            this._labelCalcConfigFiles.Location = new System.Drawing.Point(7, 183);
            this._labelCalcConfigFiles.Name = "_labelCalcConfigFiles";
            this._labelCalcConfigFiles.Size = new System.Drawing.Size(212, 13);
            this._labelCalcConfigFiles.TabIndex = 5;
            this._labelCalcConfigFiles.Text = "Calculation Configuration files (*.calc)";
            // 
            // _addCalcConfigFileChkBox
            // 
            this._addCalcConfigFileChkBox.Location = new System.Drawing.Point(18, 203);
            this._addCalcConfigFileChkBox.Name = "_addCalcConfigFileChkBox";
            this._addCalcConfigFileChkBox.Properties.Caption = "Add configuration files";
            this._addCalcConfigFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._addCalcConfigFileChkBox.TabIndex = 5;
            this._addCalcConfigFileChkBox.CheckedChanged += new System.EventHandler(this.OnAddCalcConfigFileChkBox_CheckedChanged);
            // 
            // _removeCalcConfigFileChkBox
            // 
            this._removeCalcConfigFileChkBox.Location = new System.Drawing.Point(18, 223);
            this._removeCalcConfigFileChkBox.Name = "_removeCalcConfigFileChkBox";
            this._removeCalcConfigFileChkBox.Properties.Caption = "Remove configuration files";
            this._removeCalcConfigFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._removeCalcConfigFileChkBox.TabIndex = 6;
            this._removeCalcConfigFileChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveCalcConfigFileChkBox_CheckedChanged);
            // 
            // _overwriteCalcConfigFileChkBox
            // 
            this._overwriteCalcConfigFileChkBox.Location = new System.Drawing.Point(18, 243);
            this._overwriteCalcConfigFileChkBox.Name = "_overwriteCalcConfigFileChkBox";
            this._overwriteCalcConfigFileChkBox.Properties.Caption = "Overwrite configuration files";
            this._overwriteCalcConfigFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._overwriteCalcConfigFileChkBox.TabIndex = 7;
            this._overwriteCalcConfigFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteCalcConfigFileChkBox_CheckedChanged);
            // 
            // _labelChangeLogSettings
            // 
            this._labelChangeLogSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelChangeLogSettings.Appearance.Options.UseFont = true;
            this._labelChangeLogSettings.Location = new System.Drawing.Point(7, 273);
            this._labelChangeLogSettings.Name = "_labelChangeLogSettings";
            this._labelChangeLogSettings.Size = new System.Drawing.Size(115, 13);
            this._labelChangeLogSettings.TabIndex = 9;
            this._labelChangeLogSettings.Text = "Change Log Settings";
            // 
            // _syncChangeLogChkBox
            // 
            this._syncChangeLogChkBox.Location = new System.Drawing.Point(18, 293);
            this._syncChangeLogChkBox.Name = "_syncChangeLogChkBox";
            this._syncChangeLogChkBox.Properties.Caption = "Synchronize (ChangeLoggingSettings.xml)";
            this._syncChangeLogChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncChangeLogChkBox.TabIndex = 8;
            this._syncChangeLogChkBox.CheckedChanged += new System.EventHandler(this.OnSyncChangeLogChkBox_CheckedChanged);
            // 
            // _labelPropertiesPaletteSettings
            // 
            this._labelPropertiesPaletteSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelPropertiesPaletteSettings.Appearance.Options.UseFont = true;
            this._labelPropertiesPaletteSettings.Location = new System.Drawing.Point(7, 723);
            this._labelPropertiesPaletteSettings.Name = "_labelPropertiesPaletteSettings";
            this._labelPropertiesPaletteSettings.Size = new System.Drawing.Size(153, 13);
            this._labelPropertiesPaletteSettings.TabIndex = 11;
            this._labelPropertiesPaletteSettings.Text = "Properties Palette Settings";
            // 
            // _syncPropertiesPaletteChkBox
            // 
            this._syncPropertiesPaletteChkBox.Location = new System.Drawing.Point(18, 743);
            this._syncPropertiesPaletteChkBox.Name = "_syncPropertiesPaletteChkBox";
            this._syncPropertiesPaletteChkBox.Properties.Caption = "Synchronize (PropertiesPaletteConfiguration.xml)";
            this._syncPropertiesPaletteChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncPropertiesPaletteChkBox.TabIndex = 18;
            this._syncPropertiesPaletteChkBox.CheckedChanged += new System.EventHandler(this.OnSyncPropertiesPaletteChkBox_CheckedChanged);
            // 
            // _labelAssignTagSettings
            // 
            this._labelAssignTagSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelAssignTagSettings.Appearance.Options.UseFont = true;
            this._labelAssignTagSettings.Location = new System.Drawing.Point(7, 63);
            this._labelAssignTagSettings.Name = "_labelAssignTagSettings";
            this._labelAssignTagSettings.Size = new System.Drawing.Size(111, 13);
            this._labelAssignTagSettings.TabIndex = 13;
            this._labelAssignTagSettings.Text = "Assign Tag Settings";
            // 
            // _syncAssignTagChkBox
            // 
            this._syncAssignTagChkBox.Location = new System.Drawing.Point(18, 83);
            this._syncAssignTagChkBox.Name = "_syncAssignTagChkBox";
            this._syncAssignTagChkBox.Properties.Caption = "Synchronize (AssignTagProperties.xml)";
            this._syncAssignTagChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncAssignTagChkBox.TabIndex = 2;
            this._syncAssignTagChkBox.CheckedChanged += new System.EventHandler(this.OnSyncAssignTagChkBox_CheckedChanged);
            // 
            // _labelCoordinatesSettings
            // 
            this._labelCoordinatesSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelCoordinatesSettings.Appearance.Options.UseFont = true;
            this._labelCoordinatesSettings.Location = new System.Drawing.Point(7, 323);
            this._labelCoordinatesSettings.Name = "_labelCoordinatesSettings";
            this._labelCoordinatesSettings.Size = new System.Drawing.Size(118, 13);
            this._labelCoordinatesSettings.TabIndex = 15;
            this._labelCoordinatesSettings.Text = "Coordinates Settings";
            // 
            // _syncCoordinatesChkBox
            // 
            this._syncCoordinatesChkBox.Location = new System.Drawing.Point(18, 343);
            this._syncCoordinatesChkBox.Name = "_syncCoordinatesChkBox";
            this._syncCoordinatesChkBox.Properties.Caption = "Synchronize (CoordinatesSettings.xml)";
            this._syncCoordinatesChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncCoordinatesChkBox.TabIndex = 9;
            this._syncCoordinatesChkBox.CheckedChanged += new System.EventHandler(this.OnSyncCoordinatesChkBox_CheckedChanged);
            // 
            // _labelDwgExportSettings
            // 
            this._labelDwgExportSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelDwgExportSettings.Appearance.Options.UseFont = true;
            this._labelDwgExportSettings.Location = new System.Drawing.Point(7, 373);
            this._labelDwgExportSettings.Name = "_labelDwgExportSettings";
            this._labelDwgExportSettings.Size = new System.Drawing.Size(117, 13);
            this._labelDwgExportSettings.TabIndex = 17;
            this._labelDwgExportSettings.Text = "DWG Export Settings";
            // 
            // _syncDwgExportChkBox
            // 
            this._syncDwgExportChkBox.Location = new System.Drawing.Point(18, 393);
            this._syncDwgExportChkBox.Name = "_syncDwgExportChkBox";
            this._syncDwgExportChkBox.Properties.Caption = "Synchronize (DWGExport.xml)";
            this._syncDwgExportChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncDwgExportChkBox.TabIndex = 10;
            this._syncDwgExportChkBox.CheckedChanged += new System.EventHandler(this.OnSyncDwgExportChkBox_CheckedChanged);
            // 
            // _labelFromToSettings
            // 
            this._labelFromToSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelFromToSettings.Appearance.Options.UseFont = true;
            this._labelFromToSettings.Location = new System.Drawing.Point(7, 423);
            this._labelFromToSettings.Name = "_labelFromToSettings";
            this._labelFromToSettings.Size = new System.Drawing.Size(99, 13);
            this._labelFromToSettings.TabIndex = 19;
            this._labelFromToSettings.Text = "From/To Settings";
            // 
            // _syncFromToChkBox
            // 
            this._syncFromToChkBox.Location = new System.Drawing.Point(18, 443);
            this._syncFromToChkBox.Name = "_syncFromToChkBox";
            this._syncFromToChkBox.Properties.Caption = "Synchronize (FromToSettings.xml)";
            this._syncFromToChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncFromToChkBox.TabIndex = 11;
            this._syncFromToChkBox.CheckedChanged += new System.EventHandler(this.OnSyncFromToChkBox_CheckedChanged);
            // 
            // _labelListConfigFiles
            // 
            this._labelListConfigFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelListConfigFiles.Appearance.Options.UseFont = true;
            this._labelListConfigFiles.Location = new System.Drawing.Point(7, 473);
            this._labelListConfigFiles.Name = "_labelListConfigFiles";
            this._labelListConfigFiles.Size = new System.Drawing.Size(175, 13);
            this._labelListConfigFiles.TabIndex = 21;
            this._labelListConfigFiles.Text = "List Configuration files (*.lgdcf)";
            // 
            // _addListConfigFileChkBox
            // 
            this._addListConfigFileChkBox.Location = new System.Drawing.Point(18, 493);
            this._addListConfigFileChkBox.Name = "_addListConfigFileChkBox";
            this._addListConfigFileChkBox.Properties.Caption = "Add configuration files";
            this._addListConfigFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._addListConfigFileChkBox.TabIndex = 12;
            this._addListConfigFileChkBox.CheckedChanged += new System.EventHandler(this.OnAddListConfigFileChkBox_CheckedChanged);
            // 
            // _removeListConfigFileChkBox
            // 
            this._removeListConfigFileChkBox.Location = new System.Drawing.Point(18, 513);
            this._removeListConfigFileChkBox.Name = "_removeListConfigFileChkBox";
            this._removeListConfigFileChkBox.Properties.Caption = "Remove configuration files";
            this._removeListConfigFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._removeListConfigFileChkBox.TabIndex = 13;
            this._removeListConfigFileChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveListConfigFileChkBox_CheckedChanged);
            // 
            // _overwriteListConfigFileChkBox
            // 
            this._overwriteListConfigFileChkBox.Location = new System.Drawing.Point(18, 533);
            this._overwriteListConfigFileChkBox.Name = "_overwriteListConfigFileChkBox";
            this._overwriteListConfigFileChkBox.Properties.Caption = "Overwrite configuration files";
            this._overwriteListConfigFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._overwriteListConfigFileChkBox.TabIndex = 14;
            this._overwriteListConfigFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteListConfigFileChkBox_CheckedChanged);
            // 
            // _overwriteListConfigDataSourceFileChkBox
            // 
            this._overwriteListConfigDataSourceFileChkBox.Location = new System.Drawing.Point(18, 553);
            this._overwriteListConfigDataSourceFileChkBox.Name = "_overwriteListConfigDataSourceFileChkBox";
            this._overwriteListConfigDataSourceFileChkBox.Properties.Caption = "Overwrite data source files";
            this._overwriteListConfigDataSourceFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._overwriteListConfigDataSourceFileChkBox.TabIndex = 40;
            this._overwriteListConfigDataSourceFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteListConfigDataSourceFileChkBox_CheckedChanged);
            // 
            // _labelOpcSettings
            // 
            this._labelOpcSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelOpcSettings.Appearance.Options.UseFont = true;
            this._labelOpcSettings.Location = new System.Drawing.Point(7, 583);
            this._labelOpcSettings.Name = "_labelOpcSettings";
            this._labelOpcSettings.Size = new System.Drawing.Size(218, 13);
            this._labelOpcSettings.TabIndex = 25;
            this._labelOpcSettings.Text = "Off-Page Connection Manager Settings";
            // 
            // _syncOpcChkBox
            // 
            this._syncOpcChkBox.Location = new System.Drawing.Point(18, 603);
            this._syncOpcChkBox.Name = "_syncOpcChkBox";
            this._syncOpcChkBox.Properties.Caption = "Synchronize (OPCSettings.xml)";
            this._syncOpcChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncOpcChkBox.TabIndex = 15;
            this._syncOpcChkBox.CheckedChanged += new System.EventHandler(this.OnSyncOpcChkBox_CheckedChanged);
            // 
            // _labelPpmCategorySettings
            // 
            this._labelPpmCategorySettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelPpmCategorySettings.Appearance.Options.UseFont = true;
            this._labelPpmCategorySettings.Location = new System.Drawing.Point(7, 633);
            this._labelPpmCategorySettings.Name = "_labelPpmCategorySettings";
            this._labelPpmCategorySettings.Size = new System.Drawing.Size(231, 13);
            this._labelPpmCategorySettings.TabIndex = 27;
            this._labelPpmCategorySettings.Text = "Plant Project Manager Category Settings";
            // 
            // _syncCategorySettingsChkBox
            // 
            this._syncCategorySettingsChkBox.Location = new System.Drawing.Point(18, 653);
            this._syncCategorySettingsChkBox.Name = "_syncCategorySettingsChkBox";
            this._syncCategorySettingsChkBox.Properties.Caption = "Synchronize Category Settings (CategorySettings.xml)";
            this._syncCategorySettingsChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncCategorySettingsChkBox.TabIndex = 16;
            this._syncCategorySettingsChkBox.CheckedChanged += new System.EventHandler(this.OnSyncCategorySettingsChkBox_CheckedChanged);
            // 
            // _syncSelectionListSettingsChkBox
            // 
            this._syncSelectionListSettingsChkBox.Location = new System.Drawing.Point(18, 673);
            this._syncSelectionListSettingsChkBox.Name = "_syncSelectionListSettingsChkBox";
            this._syncSelectionListSettingsChkBox.Properties.Caption = "Synchronize Selection List Settings (SelectionListSettings.xml)";
            this._syncSelectionListSettingsChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncSelectionListSettingsChkBox.TabIndex = 17;
            this._syncSelectionListSettingsChkBox.CheckedChanged += new System.EventHandler(this.OnSyncSelectionListSettingsChkBox_CheckedChanged);
            // 
            // _overwriteSelectionListSettingsDataSourceFileChkBox
            // 
            this._overwriteSelectionListSettingsDataSourceFileChkBox.Location = new System.Drawing.Point(18, 693);
            this._overwriteSelectionListSettingsDataSourceFileChkBox.Name = "_overwriteSelectionListSettingsDataSourceFileChkBox";
            this._overwriteSelectionListSettingsDataSourceFileChkBox.Properties.Caption = "Overwrite data source files";
            this._overwriteSelectionListSettingsDataSourceFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._overwriteSelectionListSettingsDataSourceFileChkBox.TabIndex = 41;
            this._overwriteSelectionListSettingsDataSourceFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSelectionListSettingsDataSourceFileChkBox_CheckedChanged);
            // 
            // _labelRenumberSettings
            // 
            this._labelRenumberSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelRenumberSettings.Appearance.Options.UseFont = true;
            this._labelRenumberSettings.Location = new System.Drawing.Point(7, 773);
            this._labelRenumberSettings.Name = "_labelRenumberSettings";
            this._labelRenumberSettings.Size = new System.Drawing.Size(109, 13);
            this._labelRenumberSettings.TabIndex = 30;
            this._labelRenumberSettings.Text = "Renumber Settings";
            // 
            // _syncRenumberChkBox
            // 
            this._syncRenumberChkBox.Location = new System.Drawing.Point(18, 793);
            this._syncRenumberChkBox.Name = "_syncRenumberChkBox";
            this._syncRenumberChkBox.Properties.Caption = "Synchronize (ObjectRenumber.xml)";
            this._syncRenumberChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncRenumberChkBox.TabIndex = 19;
            this._syncRenumberChkBox.CheckedChanged += new System.EventHandler(this.OnSyncRenumberChkBox_CheckedChanged);
            // 
            // _labelSlcFiles
            // 
            this._labelSlcFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelSlcFiles.Appearance.Options.UseFont = true;
            this._labelSlcFiles.Location = new System.Drawing.Point(7, 823);
            this._labelSlcFiles.Name = "_labelSlcFiles";
            this._labelSlcFiles.Size = new System.Drawing.Size(222, 13);
            this._labelSlcFiles.TabIndex = 32;
            this._labelSlcFiles.Text = "Selection List Configuration files (*.slcf)";
            // 
            // _addSlcFileChkBox
            // 
            this._addSlcFileChkBox.Location = new System.Drawing.Point(18, 843);
            this._addSlcFileChkBox.Name = "_addSlcFileChkBox";
            this._addSlcFileChkBox.Properties.Caption = "Add configuration files";
            this._addSlcFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._addSlcFileChkBox.TabIndex = 20;
            this._addSlcFileChkBox.CheckedChanged += new System.EventHandler(this.OnAddSlcFileChkBox_CheckedChanged);
            // 
            // _removeSlcFileChkBox
            // 
            this._removeSlcFileChkBox.Location = new System.Drawing.Point(18, 863);
            this._removeSlcFileChkBox.Name = "_removeSlcFileChkBox";
            this._removeSlcFileChkBox.Properties.Caption = "Remove configuration files";
            this._removeSlcFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._removeSlcFileChkBox.TabIndex = 21;
            this._removeSlcFileChkBox.CheckedChanged += new System.EventHandler(this.OnRemoveSlcFileChkBox_CheckedChanged);
            // 
            // _overwriteSlcFileChkBox
            // 
            this._overwriteSlcFileChkBox.Location = new System.Drawing.Point(18, 883);
            this._overwriteSlcFileChkBox.Name = "_overwriteSlcFileChkBox";
            this._overwriteSlcFileChkBox.Properties.Caption = "Overwrite configuration files";
            this._overwriteSlcFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._overwriteSlcFileChkBox.TabIndex = 22;
            this._overwriteSlcFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSlcFileChkBox_CheckedChanged);
            // 
            // _overwriteSlcDataSourceFileChkBox
            // 
            this._overwriteSlcDataSourceFileChkBox.Location = new System.Drawing.Point(18, 903);
            this._overwriteSlcDataSourceFileChkBox.Name = "_overwriteSlcDataSourceFileChkBox";
            this._overwriteSlcDataSourceFileChkBox.Properties.Caption = "Overwrite data source files";
            this._overwriteSlcDataSourceFileChkBox.Size = new System.Drawing.Size(420, 20);
            this._overwriteSlcDataSourceFileChkBox.TabIndex = 42;
            this._overwriteSlcDataSourceFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverwriteSlcDataSourceFileChkBox_CheckedChanged);
            // 
            // _labelSymbolsPaletteSettings
            // 
            this._labelSymbolsPaletteSettings.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._labelSymbolsPaletteSettings.Appearance.Options.UseFont = true;
            this._labelSymbolsPaletteSettings.Location = new System.Drawing.Point(7, 933);
            this._labelSymbolsPaletteSettings.Name = "_labelSymbolsPaletteSettings";
            this._labelSymbolsPaletteSettings.Size = new System.Drawing.Size(142, 13);
            this._labelSymbolsPaletteSettings.TabIndex = 36;
            this._labelSymbolsPaletteSettings.Text = "Symbols Palette Settings";
            // 
            // _syncSymbolsCategoriesChkBox
            // 
            this._syncSymbolsCategoriesChkBox.Location = new System.Drawing.Point(18, 953);
            this._syncSymbolsCategoriesChkBox.Name = "_syncSymbolsCategoriesChkBox";
            this._syncSymbolsCategoriesChkBox.Properties.Caption = "Synchronize Categories (SymbolsPaletteCategories.xml)";
            this._syncSymbolsCategoriesChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncSymbolsCategoriesChkBox.TabIndex = 23;
            this._syncSymbolsCategoriesChkBox.CheckedChanged += new System.EventHandler(this.OnSyncSymbolsCategoriesChkBox_CheckedChanged);
            // 
            // _syncSymbolsCustomClassesChkBox
            // 
            this._syncSymbolsCustomClassesChkBox.Location = new System.Drawing.Point(18, 993);
            this._syncSymbolsCustomClassesChkBox.Name = "_syncSymbolsCustomClassesChkBox";
            this._syncSymbolsCustomClassesChkBox.Properties.Caption = "Synchronize State Settings (SymbolsPaletteState.xml)";
            this._syncSymbolsCustomClassesChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncSymbolsCustomClassesChkBox.TabIndex = 25;
            this._syncSymbolsCustomClassesChkBox.CheckedChanged += new System.EventHandler(this.OnSyncSymbolsCustomClassesChkBox_CheckedChanged);
            // 
            // _syncSymbolsStateChkBox
            // 
            this._syncSymbolsStateChkBox.Location = new System.Drawing.Point(18, 973);
            this._syncSymbolsStateChkBox.Name = "_syncSymbolsStateChkBox";
            this._syncSymbolsStateChkBox.Properties.Caption = "Synchronize Custom Classes (SymbolsPaletteCustomClasses.xml)";
            this._syncSymbolsStateChkBox.Size = new System.Drawing.Size(420, 20);
            this._syncSymbolsStateChkBox.TabIndex = 24;
            this._syncSymbolsStateChkBox.CheckedChanged += new System.EventHandler(this.OnSyncSymbolsStateChkBox_CheckedChanged);
            // 
            // PlantExpressToolsOptionsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "PlantExpressToolsOptionsSyncInfoEditor";
            this.Size = new System.Drawing.Size(450, 1050);
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._scrollableContentPanel.ResumeLayout(false);
            this._scrollableContentPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._syncAssemblyChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncBoltSettingsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncBoltCatalogChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._addCalcConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeCalcConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteCalcConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncChangeLogChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncPropertiesPaletteChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncAssignTagChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncCoordinatesChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncDwgExportChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFromToChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._addListConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeListConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteListConfigFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteListConfigDataSourceFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncOpcChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncCategorySettingsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSelectionListSettingsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSelectionListSettingsDataSourceFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncRenumberChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._addSlcFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._removeSlcFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSlcFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._overwriteSlcDataSourceFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSymbolsCategoriesChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSymbolsCustomClassesChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncSymbolsStateChkBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The outer group control fills the editor. Its Text is the heading set by Localize, and
        /// it hosts the scrolling panel that holds every label and box.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        /// <summary>
        /// Docked inside the group below its caption. It scrolls the fixed column of rows, which
        /// ends near y=1013, when the editor is shorter than that.
        /// </summary>
        private DevExpress.XtraEditors.XtraScrollableControl _scrollableContentPanel;
        /// <summary>
        /// Section labels are bold and sit at x=7. The boxes under them sit at x=18, 20 pixels
        /// apart, with about 30 pixels between sections.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _labelAssemblySettings;
        /// <summary>
        /// Each CheckEdit field is tied to one flag on _syncInfo in two places: SetSyncInfo, which
        /// loads it, and its own CheckedChanged handler, which writes it back.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _syncAssemblyChkBox;
        private DevExpress.XtraEditors.LabelControl _labelBoltCalculationSettings;
        /// <summary>
        /// Controls whether the bolt catalog box below it may be used.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _syncBoltSettingsChkBox;
        /// <summary>
        /// Disabled and cleared whenever the bolt settings box is unchecked.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _syncBoltCatalogChkBox;
        private DevExpress.XtraEditors.LabelControl _labelCalcConfigFiles;
        private DevExpress.XtraEditors.CheckEdit _addCalcConfigFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _removeCalcConfigFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _overwriteCalcConfigFileChkBox;
        private DevExpress.XtraEditors.LabelControl _labelChangeLogSettings;
        /// <summary>
        /// Display-only once SetSyncInfo has run.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _syncChangeLogChkBox;
        /// <summary>
        /// Appears near the bottom at y=723, after the category section, although it is declared
        /// earlier.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _labelPropertiesPaletteSettings;
        private DevExpress.XtraEditors.CheckEdit _syncPropertiesPaletteChkBox;
        /// <summary>
        /// Appears second on screen at y=63, between the assembly and bolt sections.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _labelAssignTagSettings;
        private DevExpress.XtraEditors.CheckEdit _syncAssignTagChkBox;
        private DevExpress.XtraEditors.LabelControl _labelCoordinatesSettings;
        private DevExpress.XtraEditors.CheckEdit _syncCoordinatesChkBox;
        private DevExpress.XtraEditors.LabelControl _labelDwgExportSettings;
        private DevExpress.XtraEditors.CheckEdit _syncDwgExportChkBox;
        private DevExpress.XtraEditors.LabelControl _labelFromToSettings;
        private DevExpress.XtraEditors.CheckEdit _syncFromToChkBox;
        private DevExpress.XtraEditors.LabelControl _labelListConfigFiles;
        private DevExpress.XtraEditors.CheckEdit _addListConfigFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _removeListConfigFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _overwriteListConfigFileChkBox;
        /// <summary>
        /// One of three "overwrite data source files" boxes that share a caption resource.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _overwriteListConfigDataSourceFileChkBox;
        private DevExpress.XtraEditors.LabelControl _labelOpcSettings;
        private DevExpress.XtraEditors.CheckEdit _syncOpcChkBox;
        private DevExpress.XtraEditors.LabelControl _labelPpmCategorySettings;
        private DevExpress.XtraEditors.CheckEdit _syncCategorySettingsChkBox;
        private DevExpress.XtraEditors.CheckEdit _syncSelectionListSettingsChkBox;
        /// <summary>
        /// This box's data-source flag is separate from the list and Slc data-source flags.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _overwriteSelectionListSettingsDataSourceFileChkBox;
        private DevExpress.XtraEditors.LabelControl _labelRenumberSettings;
        private DevExpress.XtraEditors.CheckEdit _syncRenumberChkBox;
        private DevExpress.XtraEditors.LabelControl _labelSlcFiles;
        /// <summary>
        /// The Slc fields map to the AddSelectionListConfigFile, RemoveSelectionListConfigFile,
        /// OverwriteSelectionListConfigFile and OverwriteSelectionListConfigDataSourceFile flags.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _addSlcFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _removeSlcFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _overwriteSlcFileChkBox;
        private DevExpress.XtraEditors.CheckEdit _overwriteSlcDataSourceFileChkBox;
        private DevExpress.XtraEditors.LabelControl _labelSymbolsPaletteSettings;
        /// <summary>
        /// The symbols palette boxes form the last section. On screen the state box (y=973) sits
        /// above the custom classes box (y=993).
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _syncSymbolsCategoriesChkBox;
        private DevExpress.XtraEditors.CheckEdit _syncSymbolsCustomClassesChkBox;
        private DevExpress.XtraEditors.CheckEdit _syncSymbolsStateChkBox;
    }
}
