/*
 * Shows the change-logging options as a borderless form and writes them back to the shared
 * settings object. On construction it binds to the parent's current tree node, localizes captions,
 * loads the ChangeLoggingSettings held by SettingsManager into the editors and, in locked mode,
 * disables them. Each editor change builds a fresh settings snapshot and compares it with the last
 * loaded or saved one. The result sets the data node's change flag, which is forwarded to the
 * parent control. When the data node raises Saved, the snapshot is copied into the live settings,
 * persisted and kept as the new baseline.
 */
using System;
using System.ComponentModel;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    /// <summary>
    /// Setup page for the change logging settings.
    /// </summary>
    public sealed class ChangeLogSetup : PlantToolsCommon.XtraFormWithHelpButton
    {
        /// <summary>
        /// Owning setup control; supplies the current tree node and the locked-mode flag, and
        /// relays change and error flags to the parent.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        /// <summary>
        /// Node found by UpdateData; holds the flags behind HasChanges and HasErrors, and its Saved
        /// event triggers SaveSettings. Null when the current node is of another type.
        /// </summary>
        private DataNodeChangeLogSetup _dataNode;
        /// <summary>
        /// Baseline for change detection: the settings loaded in the constructor, later replaced by
        /// each snapshot saved in SaveSettings.
        /// </summary>
        private ChangeLoggingSettings _settings;

        private IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.RadioGroup radioGroupOrdering;
        private DevExpress.XtraEditors.CheckEdit checkEditShowHistoryTab;
        private DevExpress.XtraEditors.CheckEdit checkEditShowHistoryToggle;
        private DevExpress.XtraEditors.CheckEdit checkEditShowHistoryIcon;
        private DevExpress.XtraEditors.CheckEdit checkEditWhenUserInitiates;
        private DevExpress.XtraEditors.CheckEdit checkEditWhenSavingDrawing;
        private DevExpress.XtraEditors.CheckEdit checkEditWhenCreatingRevision;
        private DevExpress.XtraEditors.CheckEdit checkEditWhenCreatingVersion;
        private DevExpress.XtraLayout.LayoutControlGroup groupAppearance;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlGroup groupInfo;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlGroup groupTriggers;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxStoring;
        private DevExpress.XtraLayout.LayoutControlItem itemStoring;
        private DevExpress.XtraEditors.CheckEdit checkEditDoNotLogReadOnlyProperties;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraEditors.CheckEdit checkEditWhenClosingDrawing;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraEditors.CheckEdit checkEditShowHistoryIconDataGrid;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;

        /// <summary>
        /// Asks LogHelper for the logger on every access instead of caching it.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="plantProjectSetupControl"> </param>
        public ChangeLogSetup(PlantProjectSetup plantProjectSetupControl)
        {
            try
            {
                // Removing before adding keeps this handler registered at most once on the static
                // language event.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

                // Controls must exist before anything below reads or sets them; Text is then
                // cleared to drop the designer caption.
                InitializeComponent();
                // Must be set before UpdateData, which reads the current tree node from it.
                _plantProjectSetupControl = plantProjectSetupControl;
                Text = string.Empty;

                UpdateData();
                Localize();

                // The baseline is taken before UpdateUI because filling the editors fires their
                // change handlers, which compare the UI against _settings.
                _settings = GetSettings();
                UpdateUI(_settings);
                
                // Runs after UpdateUI, which sets the history icon's Enabled from the toggle
                // setting and would otherwise undo the lock for that box. The storage combo is
                // disabled through its layout item.
                if (plantProjectSetupControl.LockedMode)
                {
                    checkEditShowHistoryTab.Enabled = false;
                    checkEditShowHistoryToggle.Enabled = false;
                    checkEditShowHistoryIcon.Enabled = false;
                    checkEditShowHistoryIconDataGrid.Enabled = false;
                    radioGroupOrdering.Enabled = false;
                    itemStoring.Enabled = false;
                    checkEditDoNotLogReadOnlyProperties.Enabled = false;
                    checkEditWhenCreatingVersion.Enabled = false;
                    checkEditWhenCreatingRevision.Enabled = false;
                    checkEditWhenSavingDrawing.Enabled = false;
                    checkEditWhenClosingDrawing.Enabled = false;
                    checkEditWhenUserInitiates.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the page can appear with only part of this
                // setup done.
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Setting this is enough to also notify parent control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            // Precondition: UpdateData has found a DataNodeChangeLogSetup, because both flags live
            // on that node.
            get { return _dataNode.GetIsChanged(); }
            set
            {
                _dataNode.SetIsChanged(value);
                // Both setters send the current pair of flags, so setting either one reports
                // HasChanges and HasErrors together.
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Setting this is enough to also notify parent control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get { return _dataNode.GetHasError(); }
            set
            {
                _dataNode.SetHasError(value);
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Saves the last settings for each data node. Needs to be called when the form is closed.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        public bool UpdateData()
        {
            try
            {
                // The as cast leaves _dataNode null when the selected node belongs to another
                // page; the method still returns true and returns false only on an exception.
                _dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodeChangeLogSetup;

                if (_dataNode != null)
                {
                    // Unsubscribing first keeps a single Saved subscription when UpdateData runs
                    // again for the same node.
                    _dataNode.Saved -= OnDataNode_Saved;
                    _dataNode.Saved += OnDataNode_Saved;
                }
                return true;
            }

            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return false;
            }
        }

        public void RaiseNotifyHasChangesEvent()
        {
            _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
        }

        /// <summary>
        /// If SaveSettings throws, its finally block has already reset the baseline and the flag,
        /// and the exception reaches whoever raised Saved.
        /// </summary>
        private void OnDataNode_Saved(object sender, EventArgs e)
        {
            SaveSettings();

            HasChanges = false;            
        }
        
        public static bool ShouldLogChangesManually()
        {
            try
            {
                var settings = SettingsManager.Instance.ChangeLoggingSettings;

                // True only for storage index 1, the "Store changed values only" entry, together
                // with the manual trigger. Index 0 gives false whatever the trigger says, and so
                // does any exception.
                return settings.ChangeLogStorage == 1 && settings.LogWhenUserInitiatesItManually;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static ChangeLoggingSettings GetSettings()
        {
            // Returns the live object held by SettingsManager, which SaveSettings changes in
            // place.
            return SettingsManager.Instance.ChangeLoggingSettings;
        }

        private void SaveSettings()
        {
            // Built outside the try, so an error while reading the editors leaves the baseline and
            // the change flag untouched.
            var settingsFromUi = GetSettingsFromUI();

            try
            {
                var liveSettings = GetSettings();
                // Copies the UI values into the shared object rather than replacing it, then
                // persists it.
                liveSettings.AssignFrom(settingsFromUi, false);
                liveSettings.Save();
            }
            finally
            {
                // Runs even if Save throws: the snapshot becomes the baseline and the flag clears,
                // and the exception still propagates.
                _settings = settingsFromUi; // keep a copy
                HasChanges = false;
            }
        }

        private ChangeLoggingSettings GetSettingsFromUI()
        {
            // Returns a new object on each call. The index fields take the selected positions:
            // ChangeLogOrder 0 is new-to-old and 1 is old-to-new. ChangeLogStorage 0 means do not
            // store and 1 means changed values only, matching the item order in
            // InitializeComponent.
            return new ChangeLoggingSettings
            {
                ShowHistoryTabInPropertiesPalette = checkEditShowHistoryTab.Checked,
                ShowHistoryToggleButtonInPropertiesPalette = checkEditShowHistoryToggle.Checked,
                ShowHistoryIconInPropertiesPalette = checkEditShowHistoryIcon.Checked,
                ShowHistoryIconsInDataGrid = checkEditShowHistoryIconDataGrid.Checked,
                LogChangeWhenCreatingAVersion = checkEditWhenCreatingVersion.Checked,
                LogChangeWhenCreatingARevision = checkEditWhenCreatingRevision.Checked,
                LogWhenSavingTheDrawing = checkEditWhenSavingDrawing.Checked,
                LogWhenClosingTheDrawing = checkEditWhenClosingDrawing.Checked,
                LogWhenUserInitiatesItManually = checkEditWhenUserInitiates.Checked,
                DoNotLogReadOnlyProperties = checkEditDoNotLogReadOnlyProperties.Checked,
                ChangeLogOrder = radioGroupOrdering.SelectedIndex,
                ChangeLogStorage = comboBoxStoring.SelectedIndex
            };
        }

        private void UpdateUI(ChangeLoggingSettings settings)
        {
            checkEditShowHistoryTab.Checked = settings.ShowHistoryTabInPropertiesPalette;
            // Setting the toggle false makes its handler clear the icon box, but the icon's
            // Checked is assigned next, so the loaded value wins. Example: toggle false and icon
            // true in the settings show the icon box ticked but greyed out.
            checkEditShowHistoryToggle.Checked = settings.ShowHistoryToggleButtonInPropertiesPalette;
            checkEditShowHistoryIcon.Checked = settings.ShowHistoryIconInPropertiesPalette;
            checkEditShowHistoryIcon.Enabled = settings.ShowHistoryToggleButtonInPropertiesPalette;
            checkEditShowHistoryIconDataGrid.Checked = settings.ShowHistoryIconsInDataGrid;
            checkEditWhenCreatingVersion.Checked = settings.LogChangeWhenCreatingAVersion;
            checkEditWhenCreatingRevision.Checked = settings.LogChangeWhenCreatingARevision;
            checkEditWhenSavingDrawing.Checked = settings.LogWhenSavingTheDrawing;
            checkEditWhenClosingDrawing.Checked = settings.LogWhenClosingTheDrawing;
            checkEditWhenUserInitiates.Checked = settings.LogWhenUserInitiatesItManually;
            checkEditDoNotLogReadOnlyProperties.Checked = settings.DoNotLogReadOnlyProperties;
            // Stored indices go straight into the editors, so they follow the item order defined
            // in InitializeComponent.
            radioGroupOrdering.SelectedIndex = settings.ChangeLogOrder;
            comboBoxStoring.SelectedIndex = settings.ChangeLogStorage;
        }

        private void Localize()
        {
            // Runs from the constructor and again on every language change, so it only assigns
            // texts and tooltips.
            groupAppearance.Text = PlantToolsResources.ChangeLogSetup_General;
            groupTriggers.Text = PlantToolsResources.ChangeLogSetup_EnableTriggers;
            groupInfo.Text= PlantToolsResources.ChangeLogSetup_InfoBox;

            itemStoring.Text = PlantToolsResources.ChangeLogSetup_Storing;

            checkEditShowHistoryTab.Text = PlantToolsResources.ChangeLogSetup_ShowHistoryTab;
            checkEditShowHistoryToggle.Text = PlantToolsResources.ChangeLogSetup_ShowHistoryToggle;
            checkEditShowHistoryIcon.Text = PlantToolsResources.ChangeLogSetup_ShowHistoryIcon;
            checkEditShowHistoryIconDataGrid.Text = PlantToolsResources.ChangeLogSetup_ShowHistoryIcon_DataGrid;
            checkEditWhenCreatingVersion.Text = PlantToolsResources.ChangeLogSetup_LogWhenCreatingAVersion;
            checkEditWhenCreatingRevision.Text = PlantToolsResources.ChangeLogSetup_LogWhenCreatingARevision;
            checkEditWhenSavingDrawing.Text = PlantToolsResources.ChangeLogSetup_LogWhenSavingDrawing;
            checkEditWhenClosingDrawing.Text= PlantToolsResources.ChangeLogSetup_LogWhenClosingDrawing;
            checkEditWhenUserInitiates.Text = PlantToolsResources.ChangeLogSetup_LogWhenUserInitiates;

            // Items are addressed by position, which relies on the two radio items and two combo
            // items created in InitializeComponent.
            radioGroupOrdering.Properties.Items[0].Description = PlantToolsResources.ChangeLogSetup_OrderNewToOld;
            radioGroupOrdering.Properties.Items[1].Description = PlantToolsResources.ChangeLogSetup_OrderOldToNew;

            comboBoxStoring.Properties.Items[0] = PlantToolsResources.ChangeLogSetup_DoNotStoreChanges;
            comboBoxStoring.Properties.Items[1] = PlantToolsResources.ChangeLogSetup_StoreChangesOnly;

            checkEditDoNotLogReadOnlyProperties.Text = PlantToolsResources.ChangeLogSetup_DoNotLogReadOnlyProperties;

            labelControl1.Text = PlantToolsResources.ChangeLogSetup_InfoBox_Text;

            checkEditWhenCreatingRevision.ToolTip = PlantToolsResources.ChangeLogSetup_LogOnRevision_TT;
            checkEditWhenCreatingVersion.ToolTip = PlantToolsResources.ChangeLogSetup_LogOnVersion_TT;
            checkEditWhenSavingDrawing.ToolTip = PlantToolsResources.ChangeLogSetup_LogOnSave_TT;
            checkEditWhenClosingDrawing.ToolTip = PlantToolsResources.ChangeLogSetup_LogOnClose_TT;
            checkEditWhenUserInitiates.ToolTip = PlantToolsResources.ChangeLogSetup_LogManual_TT;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void SetHasChanges()
        {
            var settingsFromUI = GetSettingsFromUI();
            // HasChanges takes the result of the != operator for the fresh snapshot against the
            // baseline, and setting it notifies the parent.
            HasChanges = settingsFromUI != _settings;
        }

        private
             void OnShowHistoryToggle_CheckedChanged(object sender, EventArgs e)
        {
            // The palette icon option depends on the toggle button: unchecking the toggle disables
            // and clears the icon box. The icon box's own handler then runs SetHasChanges as well.
            checkEditShowHistoryIcon.Enabled = checkEditShowHistoryToggle.Checked;
            
            if (!checkEditShowHistoryToggle.Checked)
            {
                checkEditShowHistoryIcon.Checked = false;
            }

            SetHasChanges();
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            // Shared change handler for every editor except the history toggle, as wired in
            // InitializeComponent.
            SetHasChanges();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on explicit disposal, then lets the base form
            // dispose its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 632 by 375 borderless form filled by one layout control with three groups:
        /// General on the left, Enable Triggers on the right, and the info label below at full
        /// width. Captions set here are overwritten by Localize. Every editor's change event goes
        /// to OnDataChanged except the history toggle, which has its own handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.checkEditShowHistoryIconDataGrid = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWhenClosingDrawing = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditDoNotLogReadOnlyProperties = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxStoring = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroupOrdering = new DevExpress.XtraEditors.RadioGroup();
            this.checkEditShowHistoryTab = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowHistoryToggle = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowHistoryIcon = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWhenUserInitiates = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWhenSavingDrawing = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWhenCreatingRevision = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditWhenCreatingVersion = new DevExpress.XtraEditors.CheckEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.groupAppearance = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.itemStoring = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.groupTriggers = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.groupInfo = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            ((ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((ISupportInitialize)(this.checkEditShowHistoryIconDataGrid.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditWhenClosingDrawing.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditDoNotLogReadOnlyProperties.Properties)).BeginInit();
            ((ISupportInitialize)(this.comboBoxStoring.Properties)).BeginInit();
            ((ISupportInitialize)(this.radioGroupOrdering.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditShowHistoryTab.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditShowHistoryToggle.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditShowHistoryIcon.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditWhenUserInitiates.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditWhenSavingDrawing.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditWhenCreatingRevision.Properties)).BeginInit();
            ((ISupportInitialize)(this.checkEditWhenCreatingVersion.Properties)).BeginInit();
            ((ISupportInitialize)(this.Root)).BeginInit();
            ((ISupportInitialize)(this.groupAppearance)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((ISupportInitialize)(this.itemStoring)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((ISupportInitialize)(this.groupTriggers)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((ISupportInitialize)(this.groupInfo)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.checkEditShowHistoryIconDataGrid);
            this.layoutControl1.Controls.Add(this.checkEditWhenClosingDrawing);
            this.layoutControl1.Controls.Add(this.checkEditDoNotLogReadOnlyProperties);
            this.layoutControl1.Controls.Add(this.comboBoxStoring);
            this.layoutControl1.Controls.Add(this.labelControl1);
            this.layoutControl1.Controls.Add(this.radioGroupOrdering);
            this.layoutControl1.Controls.Add(this.checkEditShowHistoryTab);
            this.layoutControl1.Controls.Add(this.checkEditShowHistoryToggle);
            this.layoutControl1.Controls.Add(this.checkEditShowHistoryIcon);
            this.layoutControl1.Controls.Add(this.checkEditWhenUserInitiates);
            this.layoutControl1.Controls.Add(this.checkEditWhenSavingDrawing);
            this.layoutControl1.Controls.Add(this.checkEditWhenCreatingRevision);
            this.layoutControl1.Controls.Add(this.checkEditWhenCreatingVersion);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(632, 375);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // checkEditShowHistoryIconDataGrid
            // 
            this.checkEditShowHistoryIconDataGrid.Location = new System.Drawing.Point(24, 118);
            this.checkEditShowHistoryIconDataGrid.Name = "checkEditShowHistoryIconDataGrid";
            this.checkEditShowHistoryIconDataGrid.Properties.Caption = "Show History Icons in PlantDataManager Data Grid";
            this.checkEditShowHistoryIconDataGrid.Size = new System.Drawing.Size(316, 19);
            this.checkEditShowHistoryIconDataGrid.StyleController = this.layoutControl1;
            this.checkEditShowHistoryIconDataGrid.TabIndex = 24;
            this.checkEditShowHistoryIconDataGrid.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditWhenClosingDrawing
            // 
            this.checkEditWhenClosingDrawing.Location = new System.Drawing.Point(368, 117);
            this.checkEditWhenClosingDrawing.Name = "checkEditWhenClosingDrawing";
            this.checkEditWhenClosingDrawing.Properties.Caption = "When closing and saving the Drawing";
            this.checkEditWhenClosingDrawing.Size = new System.Drawing.Size(240, 19);
            this.checkEditWhenClosingDrawing.StyleController = this.layoutControl1;
            this.checkEditWhenClosingDrawing.TabIndex = 23;
            this.checkEditWhenClosingDrawing.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditDoNotLogReadOnlyProperties
            // 
            this.checkEditDoNotLogReadOnlyProperties.Location = new System.Drawing.Point(24, 193);
            this.checkEditDoNotLogReadOnlyProperties.Name = "checkEditDoNotLogReadOnlyProperties";
            this.checkEditDoNotLogReadOnlyProperties.Properties.Caption = "Do not log read-only properties";
            this.checkEditDoNotLogReadOnlyProperties.Size = new System.Drawing.Size(316, 19);
            this.checkEditDoNotLogReadOnlyProperties.StyleController = this.layoutControl1;
            this.checkEditDoNotLogReadOnlyProperties.TabIndex = 22;
            this.checkEditDoNotLogReadOnlyProperties.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // comboBoxStoring
            // 
            this.comboBoxStoring.Location = new System.Drawing.Point(62, 169);
            this.comboBoxStoring.Name = "comboBoxStoring";
            this.comboBoxStoring.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxStoring.Properties.Items.AddRange(new object[] {
            "Do not store changes",
            "Store changed values only"});
            this.comboBoxStoring.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxStoring.Size = new System.Drawing.Size(278, 20);
            this.comboBoxStoring.StyleController = this.layoutControl1;
            this.comboBoxStoring.TabIndex = 20;
            this.comboBoxStoring.SelectedIndexChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.AllowHtmlString = true;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.Location = new System.Drawing.Point(24, 258);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.labelControl1.Size = new System.Drawing.Size(584, 10);
            this.labelControl1.StyleController = this.layoutControl1;
            this.labelControl1.TabIndex = 17;
            // 
            // radioGroupOrdering
            // 
            this.radioGroupOrdering.Location = new System.Drawing.Point(22, 139);
            this.radioGroupOrdering.Margin = new System.Windows.Forms.Padding(0);
            this.radioGroupOrdering.Name = "radioGroupOrdering";
            this.radioGroupOrdering.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupOrdering.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupOrdering.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupOrdering.Properties.Columns = 2;
            this.radioGroupOrdering.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Order New to Old"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Order Old to New")});
            this.radioGroupOrdering.Properties.ItemsLayout = DevExpress.XtraEditors.RadioGroupItemsLayout.Flow;
            this.radioGroupOrdering.Size = new System.Drawing.Size(320, 28);
            this.radioGroupOrdering.StyleController = this.layoutControl1;
            this.radioGroupOrdering.TabIndex = 16;
            this.radioGroupOrdering.SelectedIndexChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditShowHistoryTab
            // 
            this.checkEditShowHistoryTab.Location = new System.Drawing.Point(24, 43);
            this.checkEditShowHistoryTab.Name = "checkEditShowHistoryTab";
            this.checkEditShowHistoryTab.Properties.Caption = "Show History Tab in PlantProjectManager";
            this.checkEditShowHistoryTab.Size = new System.Drawing.Size(316, 19);
            this.checkEditShowHistoryTab.StyleController = this.layoutControl1;
            this.checkEditShowHistoryTab.TabIndex = 14;
            this.checkEditShowHistoryTab.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditShowHistoryToggle
            // 
            this.checkEditShowHistoryToggle.Location = new System.Drawing.Point(24, 69);
            this.checkEditShowHistoryToggle.Name = "checkEditShowHistoryToggle";
            this.checkEditShowHistoryToggle.Properties.Caption = "Show History Toggle Button in PropertiesPalette";
            this.checkEditShowHistoryToggle.Size = new System.Drawing.Size(316, 19);
            this.checkEditShowHistoryToggle.StyleController = this.layoutControl1;
            this.checkEditShowHistoryToggle.TabIndex = 13;
            this.checkEditShowHistoryToggle.CheckedChanged += new System.EventHandler(this.OnShowHistoryToggle_CheckedChanged);
            // 
            // checkEditShowHistoryIcon
            // 
            this.checkEditShowHistoryIcon.Location = new System.Drawing.Point(24, 94);
            this.checkEditShowHistoryIcon.Name = "checkEditShowHistoryIcon";
            this.checkEditShowHistoryIcon.Properties.Caption = "Show History Icon in PropertiesPalette";
            this.checkEditShowHistoryIcon.Size = new System.Drawing.Size(316, 19);
            this.checkEditShowHistoryIcon.StyleController = this.layoutControl1;
            this.checkEditShowHistoryIcon.TabIndex = 12;
            this.checkEditShowHistoryIcon.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditWhenUserInitiates
            // 
            this.checkEditWhenUserInitiates.Location = new System.Drawing.Point(368, 141);
            this.checkEditWhenUserInitiates.Name = "checkEditWhenUserInitiates";
            this.checkEditWhenUserInitiates.Properties.Caption = "When User initiates it manually";
            this.checkEditWhenUserInitiates.Size = new System.Drawing.Size(240, 19);
            this.checkEditWhenUserInitiates.StyleController = this.layoutControl1;
            this.checkEditWhenUserInitiates.TabIndex = 11;
            this.checkEditWhenUserInitiates.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditWhenSavingDrawing
            // 
            this.checkEditWhenSavingDrawing.Location = new System.Drawing.Point(368, 93);
            this.checkEditWhenSavingDrawing.Name = "checkEditWhenSavingDrawing";
            this.checkEditWhenSavingDrawing.Properties.Caption = "When saving the Drawing";
            this.checkEditWhenSavingDrawing.Size = new System.Drawing.Size(240, 19);
            this.checkEditWhenSavingDrawing.StyleController = this.layoutControl1;
            this.checkEditWhenSavingDrawing.TabIndex = 9;
            this.checkEditWhenSavingDrawing.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditWhenCreatingRevision
            // 
            this.checkEditWhenCreatingRevision.Location = new System.Drawing.Point(368, 68);
            this.checkEditWhenCreatingRevision.Name = "checkEditWhenCreatingRevision";
            this.checkEditWhenCreatingRevision.Properties.Caption = "When creating a Revision";
            this.checkEditWhenCreatingRevision.Size = new System.Drawing.Size(240, 19);
            this.checkEditWhenCreatingRevision.StyleController = this.layoutControl1;
            this.checkEditWhenCreatingRevision.TabIndex = 8;
            this.checkEditWhenCreatingRevision.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // checkEditWhenCreatingVersion
            // 
            this.checkEditWhenCreatingVersion.Location = new System.Drawing.Point(368, 43);
            this.checkEditWhenCreatingVersion.Name = "checkEditWhenCreatingVersion";
            this.checkEditWhenCreatingVersion.Properties.Caption = "When creating a Version";
            this.checkEditWhenCreatingVersion.Size = new System.Drawing.Size(240, 19);
            this.checkEditWhenCreatingVersion.StyleController = this.layoutControl1;
            this.checkEditWhenCreatingVersion.TabIndex = 7;
            this.checkEditWhenCreatingVersion.CheckedChanged += new System.EventHandler(this.OnDataChanged);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.groupAppearance,
            this.groupTriggers,
            this.groupInfo});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(632, 375);
            this.Root.TextVisible = false;
            // 
            // groupAppearance
            // 
            this.groupAppearance.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem8,
            this.layoutControlItem1,
            this.layoutControlItem9,
            this.layoutControlItem11,
            this.itemStoring,
            this.layoutControlItem12,
            this.layoutControlItem10});
            this.groupAppearance.Location = new System.Drawing.Point(0, 0);
            this.groupAppearance.Name = "groupAppearance";
            this.groupAppearance.Size = new System.Drawing.Size(344, 216);
            this.groupAppearance.Text = "General";
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.checkEditShowHistoryIcon;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 51);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem8.Size = new System.Drawing.Size(320, 25);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.checkEditShowHistoryToggle;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem1.Size = new System.Drawing.Size(320, 25);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.checkEditShowHistoryTab;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem9.MaxSize = new System.Drawing.Size(0, 26);
            this.layoutControlItem9.MinSize = new System.Drawing.Size(225, 26);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem9.Size = new System.Drawing.Size(320, 26);
            this.layoutControlItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.radioGroupOrdering;
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 99);
            this.layoutControlItem11.MaxSize = new System.Drawing.Size(320, 28);
            this.layoutControlItem11.MinSize = new System.Drawing.Size(320, 28);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem11.Size = new System.Drawing.Size(320, 28);
            this.layoutControlItem11.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // itemStoring
            // 
            this.itemStoring.Control = this.comboBoxStoring;
            this.itemStoring.Location = new System.Drawing.Point(0, 127);
            this.itemStoring.Name = "itemStoring";
            this.itemStoring.Size = new System.Drawing.Size(320, 24);
            this.itemStoring.Text = "Storing";
            this.itemStoring.TextSize = new System.Drawing.Size(34, 13);
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.checkEditDoNotLogReadOnlyProperties;
            this.layoutControlItem12.Location = new System.Drawing.Point(0, 151);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(320, 23);
            this.layoutControlItem12.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.TextVisible = false;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.checkEditShowHistoryIconDataGrid;
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 76);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(320, 23);
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextVisible = false;
            // 
            // groupTriggers
            // 
            this.groupTriggers.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4,
            this.layoutControlItem2,
            this.layoutControlItem5,
            this.layoutControlItem7,
            this.layoutControlItem6});
            this.groupTriggers.Location = new System.Drawing.Point(344, 0);
            this.groupTriggers.Name = "groupTriggers";
            this.groupTriggers.Size = new System.Drawing.Size(268, 216);
            this.groupTriggers.Text = "Enable Triggers";
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.checkEditWhenCreatingVersion;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem4.Size = new System.Drawing.Size(244, 25);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.checkEditWhenCreatingRevision;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 25);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem2.Size = new System.Drawing.Size(244, 25);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.checkEditWhenSavingDrawing;
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 50);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem5.Size = new System.Drawing.Size(244, 25);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.checkEditWhenUserInitiates;
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 98);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 3, 3);
            this.layoutControlItem7.Size = new System.Drawing.Size(244, 76);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.checkEditWhenClosingDrawing;
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 75);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(244, 23);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // groupInfo
            // 
            this.groupInfo.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3});
            this.groupInfo.Location = new System.Drawing.Point(0, 216);
            this.groupInfo.Name = "groupInfo";
            this.groupInfo.Size = new System.Drawing.Size(612, 139);
            this.groupInfo.Text = "Info Box";
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.labelControl1;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(588, 97);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // ChangeLogSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 375);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChangeLogSetup";
            this.Text = "Form1";
            ((ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.checkEditShowHistoryIconDataGrid.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditWhenClosingDrawing.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditDoNotLogReadOnlyProperties.Properties)).EndInit();
            ((ISupportInitialize)(this.comboBoxStoring.Properties)).EndInit();
            ((ISupportInitialize)(this.radioGroupOrdering.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditShowHistoryTab.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditShowHistoryToggle.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditShowHistoryIcon.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditWhenUserInitiates.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditWhenSavingDrawing.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditWhenCreatingRevision.Properties)).EndInit();
            ((ISupportInitialize)(this.checkEditWhenCreatingVersion.Properties)).EndInit();
            ((ISupportInitialize)(this.Root)).EndInit();
            ((ISupportInitialize)(this.groupAppearance)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((ISupportInitialize)(this.itemStoring)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((ISupportInitialize)(this.groupTriggers)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((ISupportInitialize)(this.groupInfo)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem3)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
