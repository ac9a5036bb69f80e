/*
 * Shows and edits a set of true/false synchronization choices held in a PDMOptionsSyncInfo object,
 * through check boxes with one box per property. SetSyncInfo attaches the object and copies each
 * property into its box, enabling the boxes only when an object is given. After that, each box's
 * CheckedChanged handler writes the new state straight back into the attached object, so the
 * object changes in place with no separate save step. Localize fills every label and caption from
 * the resource strings; the constructor calls it after InitializeComponent, and it runs again
 * whenever the static language-changed event fires. Dispose removes that static subscription.
 */
using System;
using log4net;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// User control for editing PDM Options synchronization settings
    /// </summary>
    public class PDMOptionsSyncInfoEditor : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Fields

        /// <summary>
        /// PDM Options synchronization information being edited
        /// </summary>
        private PDMOptionsSyncInfo _syncInfo;

        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked to fill the control and parent of every label and check box below; Localize
        /// replaces its caption.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl _mainGroupBox;
        /// <summary>
        /// Each label heads one group of check boxes and is drawn bold; the designer sets its text
        /// first and Localize then overwrites it.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl _lblLinkConfigFiles;
        /// <summary>
        /// Each check box maps to one bool property of _syncInfo: SetSyncInfo reads the property
        /// into the box, and the box's CheckedChanged handler writes it back.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkAddLinkConfig;
        private DevExpress.XtraEditors.CheckEdit _chkRemoveLinkConfig;
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteLinkConfig;
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteLinkDataSource;
        private DevExpress.XtraEditors.LabelControl _lblSqlScriptFile;
        private DevExpress.XtraEditors.CheckEdit _chkSyncSqlScript;
        private DevExpress.XtraEditors.LabelControl _lblCalcConfigFiles;
        private DevExpress.XtraEditors.CheckEdit _chkAddCalcConfig;
        private DevExpress.XtraEditors.CheckEdit _chkRemoveCalcConfig;
        private DevExpress.XtraEditors.CheckEdit _chkOverwriteCalcConfig;
        private DevExpress.XtraEditors.LabelControl _lblPropertiesPalette;
        private DevExpress.XtraEditors.CheckEdit _chkSyncPropertiesPalette;
        private DevExpress.XtraEditors.LabelControl _lblRelationshipTypes;
        private DevExpress.XtraEditors.CheckEdit _chkAddRelTypes;
        private DevExpress.XtraEditors.CheckEdit _chkRemoveRelTypes;

        #endregion Private Fields

        #region Private Properties

        /// <summary>
        /// Gets the logger.
        /// </summary>
        private static ILog Log
        {
            // Resolved through the log helper on every read; this class keeps no field holding a
            // logger.
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        #endregion Private Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PDMOptionsSyncInfoEditor class.
        /// </summary>
        public PDMOptionsSyncInfoEditor()
        {
            // Removing before adding keeps at most one subscription from this instance, since
            // removing a handler that was never added does nothing. The event is static, so the
            // subscription keeps this control alive until Dispose removes it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            // Must run before Localize, which sets text on the controls created here. The designer
            // does not set Enabled or Checked, so every box starts enabled and clear until
            // SetSyncInfo is called.
            InitializeComponent();

            //  Apply localization
            Localize();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Sets the synchronization information to edit.
        /// </summary>
        /// <param name="syncInfo"> PDM Options synchronization information to edit </param>
        public void SetSyncInfo(PDMOptionsSyncInfo syncInfo)
        {
            // The field is set before any box is updated. If a CheckedChanged handler runs during
            // the updates below, it then writes into this same object the value just read from it,
            // instead of copying the new values into the previously attached object.
            _syncInfo = syncInfo;

            // Null detaches the editor: every box is disabled and cleared, and the handlers skip
            // their writes. For example, an object with AddLinkConfigurationFile true and
            // RemoveLinkConfigurationFile false leaves both boxes enabled, the first checked and
            // the second clear; null leaves both disabled and clear.
            bool isValid = _syncInfo != null;

            //  Update Link Configuration files
            _chkAddLinkConfig.Enabled = isValid;
            // The && short-circuits, so the property is never read when _syncInfo is null.
            _chkAddLinkConfig.Checked = isValid && _syncInfo.AddLinkConfigurationFile;

            _chkRemoveLinkConfig.Enabled = isValid;
            _chkRemoveLinkConfig.Checked = isValid && _syncInfo.RemoveLinkConfigurationFile;

            _chkOverwriteLinkConfig.Enabled = isValid;
            _chkOverwriteLinkConfig.Checked = isValid && _syncInfo.OverwriteLinkConfigurationFile;

            _chkOverwriteLinkDataSource.Enabled = isValid;
            // The data source box has its own property, separate from
            // OverwriteLinkConfigurationFile, so the two overwrite choices are kept apart.
            _chkOverwriteLinkDataSource.Checked = isValid && _syncInfo.OverwriteLinkDataSourceFile;

            //  Update SQL Script files
            _chkSyncSqlScript.Enabled = isValid;
            // SQL script files get a single on/off box, with no add, remove or overwrite split.
            _chkSyncSqlScript.Checked = isValid && _syncInfo.SynchronizeSQLScriptFile;

            //  Update Calculation Configuration files
            _chkAddCalcConfig.Enabled = isValid;
            // The calculation group repeats the link group's add, remove and overwrite choices but
            // has no data source box.
            _chkAddCalcConfig.Checked = isValid && _syncInfo.AddCalculationConfigurationFile;

            _chkRemoveCalcConfig.Enabled = isValid;
            _chkRemoveCalcConfig.Checked = isValid && _syncInfo.RemoveCalculationConfigurationFile;

            _chkOverwriteCalcConfig.Enabled = isValid;
            _chkOverwriteCalcConfig.Checked = isValid && _syncInfo.OverwriteCalculationConfigurationFile;

            //  Update Properties Palette
            _chkSyncPropertiesPalette.Enabled = isValid;
            // Like the SQL script, the properties palette is a single on/off choice.
            _chkSyncPropertiesPalette.Checked = isValid && _syncInfo.SynchronizePropertiesPalette;

            //  Update Relationship Types
            _chkAddRelTypes.Enabled = isValid;
            // Relationship types have add and remove boxes but, unlike the two configuration file
            // groups, no overwrite box.
            _chkAddRelTypes.Checked = isValid && _syncInfo.AddRelationshipTypes;
            _chkRemoveRelTypes.Enabled = isValid;
            _chkRemoveRelTypes.Checked = isValid && _syncInfo.RemoveRelationshipTypes;
        }

        /// <summary>
        /// Localizes all text.
        /// </summary>
        public void Localize()
        {
            // Each call only reassigns text, so it can run any number of times. Check and enabled
            // states are untouched, so a language change keeps the user's current choices.
            _mainGroupBox.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_MainGroupBox_Text;

            //  Link Configuration Files
            _lblLinkConfigFiles.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelLinkConfigFiles;
            // Check boxes take their text from Properties.Caption rather than Text, unlike the
            // labels and the group.
            _chkAddLinkConfig.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_AddLinkConfigChkBox;
            _chkRemoveLinkConfig.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_RemoveLinkConfigChkBox;
            _chkOverwriteLinkConfig.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_OverwriteLinkConfigChkBox;
            _chkOverwriteLinkDataSource.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_OverwriteLinkDataSourceChkBox;

            //  SQL Script Files
            _lblSqlScriptFile.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelSqlScriptFile;
            _chkSyncSqlScript.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncSqlScriptChkBox;

            //  Calculation Configuration Files
            _lblCalcConfigFiles.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelCalcConfigFiles;
            _chkAddCalcConfig.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_AddCalcConfigChkBox;
            _chkRemoveCalcConfig.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_RemoveCalcConfigChkBox;
            _chkOverwriteCalcConfig.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_OverwriteCalcConfigChkBox;

            //  Properties Palette
            _lblPropertiesPalette.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelPropertiesPalette;
            _chkSyncPropertiesPalette.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_SyncPropertiesPaletteChkBox;

            //  Relationship Types
            _lblRelationshipTypes.Text = PlantToolResources.Resources.PlantToolsResources.SyncOptions_LabelRelationshipTypes;
            _chkAddRelTypes.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_AddRelTypesChkBox;
            _chkRemoveRelTypes.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.SyncOptions_RemoveRelTypesChkBox;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Called when current language changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // The event data is not used; every label and caption is read again from the resource
            // class.
            Localize();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkAddLinkConfig control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAddLinkConfig_CheckedChanged(object sender, EventArgs e)
        {
            // With no object attached, for example before the first SetSyncInfo call or after
            // SetSyncInfo(null), a click changes only the box and nothing is stored.
            if (_syncInfo != null)
            {
                // Written at once into the attached object, so any other holder of the same
                // PDMOptionsSyncInfo reference sees the change without an apply step.
                _syncInfo.AddLinkConfigurationFile = _chkAddLinkConfig.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkRemoveLinkConfig control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRemoveLinkConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // Same pattern as the add handler: one property per box, behind the same null
                // check.
                _syncInfo.RemoveLinkConfigurationFile = _chkRemoveLinkConfig.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkOverwriteLinkConfig control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOverwriteLinkConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.OverwriteLinkConfigurationFile = _chkOverwriteLinkConfig.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkOverwriteLinkDataSource control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOverwriteLinkDataSource_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // Stored independently of the link configuration overwrite flag; checking one does
                // not change the other.
                _syncInfo.OverwriteLinkDataSourceFile = _chkOverwriteLinkDataSource.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkSyncSqlScript control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSyncSqlScript_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // The single SQL box maps straight to SynchronizeSQLScriptFile.
                _syncInfo.SynchronizeSQLScriptFile = _chkSyncSqlScript.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkAddCalcConfig control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAddCalcConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // The calculation handlers mirror the link ones but write the Calculation
                // properties. Wiring a box to the wrong handler in InitializeComponent would store
                // its state under another property.
                _syncInfo.AddCalculationConfigurationFile = _chkAddCalcConfig.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkRemoveCalcConfig control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRemoveCalcConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                _syncInfo.RemoveCalculationConfigurationFile = _chkRemoveCalcConfig.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkOverwriteCalcConfig control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOverwriteCalcConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // Independent of the add and remove calculation flags; no combination is enforced
                // here.
                _syncInfo.OverwriteCalculationConfigurationFile = _chkOverwriteCalcConfig.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkSyncPropertiesPalette control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSyncPropertiesPalette_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // The only property written for the properties palette group.
                _syncInfo.SynchronizePropertiesPalette = _chkSyncPropertiesPalette.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkAddRelTypes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAddRelTypes_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // The add and remove relationship flags are stored separately.
                _syncInfo.AddRelationshipTypes = _chkAddRelTypes.Checked;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the _chkRemoveRelTypes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRemoveRelTypes_CheckedChanged(object sender, EventArgs e)
        {
            if (_syncInfo != null)
            {
                // Nothing here stops both relationship boxes from being checked at the same time;
                // each flag simply follows its own box.
                _syncInfo.RemoveRelationshipTypes = _chkRemoveRelTypes.Checked;
            }
        }

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container and the static language subscription made in the
            // constructor are released here.
            if (disposing)
            {
                // A new delegate over the same method and instance compares equal to the one added
                // in the constructor, so this removal matches that subscription.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<PlantToolResources.LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            }
            if (disposing && (components != null))
            {
                // Disposes the components registered with the designer container.
                components.Dispose();
            }
            // Lets the base control dispose its child controls and release its window handle.
            base.Dispose(disposing);
        }

        /// <summary>
        /// initialize all components for this control
        /// </summary>
        private void InitializeComponent()
        {
            this._mainGroupBox = new DevExpress.XtraEditors.GroupControl();
            this._lblLinkConfigFiles = new DevExpress.XtraEditors.LabelControl();
            this._chkAddLinkConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkRemoveLinkConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkOverwriteLinkConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkOverwriteLinkDataSource = new DevExpress.XtraEditors.CheckEdit();
            this._lblSqlScriptFile = new DevExpress.XtraEditors.LabelControl();
            this._chkSyncSqlScript = new DevExpress.XtraEditors.CheckEdit();
            this._lblCalcConfigFiles = new DevExpress.XtraEditors.LabelControl();
            this._chkAddCalcConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkRemoveCalcConfig = new DevExpress.XtraEditors.CheckEdit();
            this._chkOverwriteCalcConfig = new DevExpress.XtraEditors.CheckEdit();
            this._lblPropertiesPalette = new DevExpress.XtraEditors.LabelControl();
            this._chkSyncPropertiesPalette = new DevExpress.XtraEditors.CheckEdit();
            this._lblRelationshipTypes = new DevExpress.XtraEditors.LabelControl();
            this._chkAddRelTypes = new DevExpress.XtraEditors.CheckEdit();
            this._chkRemoveRelTypes = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).BeginInit();
            this._mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddLinkConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveLinkConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteLinkConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteLinkDataSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncSqlScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddCalcConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveCalcConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteCalcConfig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncPropertiesPalette.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddRelTypes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveRelTypes.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainGroupBox
            // 
            this._mainGroupBox.Controls.Add(this._lblLinkConfigFiles);
            this._mainGroupBox.Controls.Add(this._chkAddLinkConfig);
            this._mainGroupBox.Controls.Add(this._chkRemoveLinkConfig);
            this._mainGroupBox.Controls.Add(this._chkOverwriteLinkConfig);
            this._mainGroupBox.Controls.Add(this._chkOverwriteLinkDataSource);
            this._mainGroupBox.Controls.Add(this._lblSqlScriptFile);
            this._mainGroupBox.Controls.Add(this._chkSyncSqlScript);
            this._mainGroupBox.Controls.Add(this._lblCalcConfigFiles);
            this._mainGroupBox.Controls.Add(this._chkAddCalcConfig);
            this._mainGroupBox.Controls.Add(this._chkRemoveCalcConfig);
            this._mainGroupBox.Controls.Add(this._chkOverwriteCalcConfig);
            this._mainGroupBox.Controls.Add(this._lblPropertiesPalette);
            this._mainGroupBox.Controls.Add(this._chkSyncPropertiesPalette);
            this._mainGroupBox.Controls.Add(this._lblRelationshipTypes);
            this._mainGroupBox.Controls.Add(this._chkAddRelTypes);
            this._mainGroupBox.Controls.Add(this._chkRemoveRelTypes);
            this._mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this._mainGroupBox.Name = "_mainGroupBox";
            this._mainGroupBox.Size = new System.Drawing.Size(420, 400);
            this._mainGroupBox.TabIndex = 0;
            this._mainGroupBox.Text = "Configuration & Settings files settings";
            // 
            // _lblLinkConfigFiles
            // 
            this._lblLinkConfigFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblLinkConfigFiles.Appearance.Options.UseFont = true;
            this._lblLinkConfigFiles.Location = new System.Drawing.Point(9, 36);
            this._lblLinkConfigFiles.Name = "_lblLinkConfigFiles";
            this._lblLinkConfigFiles.Size = new System.Drawing.Size(164, 13);
            this._lblLinkConfigFiles.TabIndex = 0;
            this._lblLinkConfigFiles.Text = "Link Configuration files (*.lcf)";
            // 
            // _chkAddLinkConfig
            // 
            this._chkAddLinkConfig.Location = new System.Drawing.Point(20, 56);
            this._chkAddLinkConfig.Name = "_chkAddLinkConfig";
            this._chkAddLinkConfig.Properties.Caption = "Add configuration files";
            this._chkAddLinkConfig.Size = new System.Drawing.Size(350, 20);
            this._chkAddLinkConfig.TabIndex = 1;
            this._chkAddLinkConfig.CheckedChanged += new System.EventHandler(this.OnAddLinkConfig_CheckedChanged);
            // 
            // _chkRemoveLinkConfig
            // 
            this._chkRemoveLinkConfig.Location = new System.Drawing.Point(20, 76);
            this._chkRemoveLinkConfig.Name = "_chkRemoveLinkConfig";
            this._chkRemoveLinkConfig.Properties.Caption = "Remove configuration files";
            this._chkRemoveLinkConfig.Size = new System.Drawing.Size(350, 20);
            this._chkRemoveLinkConfig.TabIndex = 2;
            this._chkRemoveLinkConfig.CheckedChanged += new System.EventHandler(this.OnRemoveLinkConfig_CheckedChanged);
            // 
            // _chkOverwriteLinkConfig
            // 
            this._chkOverwriteLinkConfig.Location = new System.Drawing.Point(20, 96);
            this._chkOverwriteLinkConfig.Name = "_chkOverwriteLinkConfig";
            this._chkOverwriteLinkConfig.Properties.Caption = "Overwrite configuration files";
            this._chkOverwriteLinkConfig.Size = new System.Drawing.Size(350, 20);
            this._chkOverwriteLinkConfig.TabIndex = 3;
            this._chkOverwriteLinkConfig.CheckedChanged += new System.EventHandler(this.OnOverwriteLinkConfig_CheckedChanged);
            // 
            // _chkOverwriteLinkDataSource
            // 
            this._chkOverwriteLinkDataSource.Location = new System.Drawing.Point(20, 116);
            this._chkOverwriteLinkDataSource.Name = "_chkOverwriteLinkDataSource";
            this._chkOverwriteLinkDataSource.Properties.Caption = "Overwrite data source files";
            this._chkOverwriteLinkDataSource.Size = new System.Drawing.Size(350, 20);
            this._chkOverwriteLinkDataSource.TabIndex = 4;
            this._chkOverwriteLinkDataSource.CheckedChanged += new System.EventHandler(this.OnOverwriteLinkDataSource_CheckedChanged);
            // 
            // _lblSqlScriptFile
            // 
            this._lblSqlScriptFile.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblSqlScriptFile.Appearance.Options.UseFont = true;
            this._lblSqlScriptFile.Location = new System.Drawing.Point(9, 146);
            this._lblSqlScriptFile.Name = "_lblSqlScriptFile";
            this._lblSqlScriptFile.Size = new System.Drawing.Size(122, 13);
            this._lblSqlScriptFile.TabIndex = 5;
            this._lblSqlScriptFile.Text = "SQL Script files (*.sql)";
            // 
            // _chkSyncSqlScript
            // 
            this._chkSyncSqlScript.Location = new System.Drawing.Point(20, 166);
            this._chkSyncSqlScript.Name = "_chkSyncSqlScript";
            this._chkSyncSqlScript.Properties.Caption = "Synchronize";
            this._chkSyncSqlScript.Size = new System.Drawing.Size(200, 20);
            this._chkSyncSqlScript.TabIndex = 5;
            this._chkSyncSqlScript.CheckedChanged += new System.EventHandler(this.OnSyncSqlScript_CheckedChanged);
            // 
            // _lblCalcConfigFiles
            // 
            this._lblCalcConfigFiles.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblCalcConfigFiles.Appearance.Options.UseFont = true;
            this._lblCalcConfigFiles.Location = new System.Drawing.Point(9, 196);
            this._lblCalcConfigFiles.Name = "_lblCalcConfigFiles";
            this._lblCalcConfigFiles.Size = new System.Drawing.Size(212, 13);
            this._lblCalcConfigFiles.TabIndex = 6;
            this._lblCalcConfigFiles.Text = "Calculation Configuration files (*.calc)";
            // 
            // _chkAddCalcConfig
            // 
            this._chkAddCalcConfig.Location = new System.Drawing.Point(20, 216);
            this._chkAddCalcConfig.Name = "_chkAddCalcConfig";
            this._chkAddCalcConfig.Properties.Caption = "Add configuration files";
            this._chkAddCalcConfig.Size = new System.Drawing.Size(350, 20);
            this._chkAddCalcConfig.TabIndex = 6;
            this._chkAddCalcConfig.CheckedChanged += new System.EventHandler(this.OnAddCalcConfig_CheckedChanged);
            // 
            // _chkRemoveCalcConfig
            // 
            this._chkRemoveCalcConfig.Location = new System.Drawing.Point(20, 236);
            this._chkRemoveCalcConfig.Name = "_chkRemoveCalcConfig";
            this._chkRemoveCalcConfig.Properties.Caption = "Remove configuration files";
            this._chkRemoveCalcConfig.Size = new System.Drawing.Size(350, 20);
            this._chkRemoveCalcConfig.TabIndex = 7;
            this._chkRemoveCalcConfig.CheckedChanged += new System.EventHandler(this.OnRemoveCalcConfig_CheckedChanged);
            // 
            // _chkOverwriteCalcConfig
            // 
            this._chkOverwriteCalcConfig.Location = new System.Drawing.Point(20, 256);
            this._chkOverwriteCalcConfig.Name = "_chkOverwriteCalcConfig";
            this._chkOverwriteCalcConfig.Properties.Caption = "Overwrite configuration files";
            this._chkOverwriteCalcConfig.Size = new System.Drawing.Size(350, 20);
            this._chkOverwriteCalcConfig.TabIndex = 8;
            this._chkOverwriteCalcConfig.CheckedChanged += new System.EventHandler(this.OnOverwriteCalcConfig_CheckedChanged);
            // 
            // _lblPropertiesPalette
            // 
            this._lblPropertiesPalette.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblPropertiesPalette.Appearance.Options.UseFont = true;
            this._lblPropertiesPalette.Location = new System.Drawing.Point(9, 286);
            this._lblPropertiesPalette.Name = "_lblPropertiesPalette";
            this._lblPropertiesPalette.Size = new System.Drawing.Size(316, 13);
            this._lblPropertiesPalette.TabIndex = 9;
            this._lblPropertiesPalette.Text = "Properties Palette (PropertiesPaletteConfiguration.xml)";
            // 
            // _chkSyncPropertiesPalette
            // 
            this._chkSyncPropertiesPalette.Location = new System.Drawing.Point(20, 306);
            this._chkSyncPropertiesPalette.Name = "_chkSyncPropertiesPalette";
            this._chkSyncPropertiesPalette.Properties.Caption = "Synchronize";
            this._chkSyncPropertiesPalette.Size = new System.Drawing.Size(300, 20);
            this._chkSyncPropertiesPalette.TabIndex = 9;
            this._chkSyncPropertiesPalette.CheckedChanged += new System.EventHandler(this.OnSyncPropertiesPalette_CheckedChanged);
            // 
            // _lblRelationshipTypes
            // 
            this._lblRelationshipTypes.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._lblRelationshipTypes.Appearance.Options.UseFont = true;
            this._lblRelationshipTypes.Location = new System.Drawing.Point(9, 336);
            this._lblRelationshipTypes.Name = "_lblRelationshipTypes";
            this._lblRelationshipTypes.Size = new System.Drawing.Size(268, 13);
            this._lblRelationshipTypes.TabIndex = 10;
            this._lblRelationshipTypes.Text = "Relationship Types (PIDRelationshipTypes.xml)";
            // 
            // _chkAddRelTypes
            // 
            this._chkAddRelTypes.Location = new System.Drawing.Point(20, 356);
            this._chkAddRelTypes.Name = "_chkAddRelTypes";
            this._chkAddRelTypes.Properties.Caption = "Add Relationship Types";
            this._chkAddRelTypes.Size = new System.Drawing.Size(350, 20);
            this._chkAddRelTypes.TabIndex = 10;
            this._chkAddRelTypes.CheckedChanged += new System.EventHandler(this.OnAddRelTypes_CheckedChanged);
            // 
            // _chkRemoveRelTypes
            // 
            this._chkRemoveRelTypes.Location = new System.Drawing.Point(20, 376);
            this._chkRemoveRelTypes.Name = "_chkRemoveRelTypes";
            this._chkRemoveRelTypes.Properties.Caption = "Remove Relationship Types";
            this._chkRemoveRelTypes.Size = new System.Drawing.Size(350, 20);
            this._chkRemoveRelTypes.TabIndex = 11;
            this._chkRemoveRelTypes.CheckedChanged += new System.EventHandler(this.OnRemoveRelTypes_CheckedChanged);
            // 
            // PDMOptionsSyncInfoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "PDMOptionsSyncInfoEditor";
            this.Size = new System.Drawing.Size(420, 400);
            ((System.ComponentModel.ISupportInitialize)(this._mainGroupBox)).EndInit();
            this._mainGroupBox.ResumeLayout(false);
            this._mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddLinkConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveLinkConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteLinkConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteLinkDataSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncSqlScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddCalcConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveCalcConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkOverwriteCalcConfig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkSyncPropertiesPalette.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkAddRelTypes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkRemoveRelTypes.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
