/*
 * Edits the plant link settings that Manager.Instance holds: on Load the shared settings'
 * link-update, SQL scripting and drawing-property values are copied into the controls, and editing
 * is switched off when ReadOnly is set. OK validates the loop count only when update loops are
 * allowed, writes back only the values that differ, saves the local settings and, unless ReadOnly,
 * the shared settings, then closes with DialogResult.OK. The loop count text box and track bar
 * stay in step through SetMaxNumberOfLoops. The two SQL buttons open an editor on a script kept
 * through PTZipFileManager under the project folder. The form re-localizes itself when a static
 * language-changed event fires.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PLSettings;
using FenroNor.PlantToolResources;
using log4net;
using System.ComponentModel;
using System.Collections.Generic;
using FenroNor.PlantToolsCommon;
using System.IO;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantLink
{
    public partial class SettingsForm : PlantToolsCommon.XtraFormWithHelpButton
	{
		#region Fields
		/// <summary>
		/// Container that owns the tool tip and behavior manager created in InitializeComponent;
		/// Dispose releases it.
		/// </summary>
		private IContainer _components = null;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;

        private ToolTip _toolTip;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;

        #endregion

        #region Constructors
        public SettingsForm()
        {

            // Removing the handler before adding it keeps this instance subscribed at most once to
            // the static event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            // Must run before Localize and the tool tip setup below, since both touch controls
            // created here.
            InitializeComponent();

            // The skin is set before SkinColorHelper applies its colors to this form.
            SetCurrentSkin();

            SkinColorHelper.ApplySkinColors(this);
            Localize();

            // Delays are in milliseconds: 1 s before a tip first shows, 0.5 s between tips, and 5
            // s before it hides; ShowAlways shows tips even when the form is inactive.
            this._toolTip.InitialDelay = 1000;
            this._toolTip.ReshowDelay = 500;
            this._toolTip.AutoPopDelay = 5000;
            this._toolTip.ShowAlways = true;

        }
        /// <summary>
        /// The finalizer removes the handler that the constructor added to the static language
        /// event.
        /// </summary>
        ~SettingsForm()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Each access fetches the logger again from LogHelper; nothing is cached here.
        /// </summary>
        static ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Hidden stops the designer from serializing it. The caller sets it before the form loads;
        /// Load and OK read it.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get; set; }

        #endregion

        #region Localization

        /// <summary>
        /// Replaces the "ResXX:" placeholder captions set in InitializeComponent with resource
        /// strings. It runs once from the constructor and again on every language change, and only
        /// the controls listed here are updated.
        /// </summary>
        void Localize()
		{
			this.Text                     = PlantToolResources.Resources.PlantToolsResources.SettingsTitle;
			this._okBtn.Text              = PlantToolResources.Resources.PlantToolsResources.OK;
			this._cancelBtn.Text          = PlantToolResources.Resources.PlantToolsResources.Cancel;

			this._grpLinkUpdate.Text         = PlantToolResources.Resources.PlantToolsResources.LinkUpdates;
            this._chkAllowUpdateLoop.Text	 = PlantToolResources.Resources.PlantToolsResources.AllowUpdateLoops;
            this._lblMaxNumberOfLoops.Text   = PlantToolResources.Resources.PlantToolsResources.MaxNoOfLoops;
            this._chkSaveDrawingBeforeUpdate.Text   = PlantToolResources.Resources.PlantToolsResources.SaveDrawingBeforeUpdateLink;

			this._generalTabPage.Text     = PlantToolResources.Resources.PlantToolsResources.General;

            this._grpLinkDwgPropertyUpdate.Text      = PlantToolResources.Resources.PlantToolsResources.LinkDwgPropertyUpdates;
            this._chkCloseLoadedDwg.Text = PlantToolResources.Resources.PlantToolsResources.LinkDwgProperty_CloseLoadedDwg;
            this._chkZoomLoadedDwg.Text              = PlantToolResources.Resources.PlantToolsResources.LinkDwgProperty_ZoomLoadedDwg;

            this._chkNoDialogWhenLoopLimitReached.Text   = PlantToolResources.Resources.PlantToolsResources.PlantLink_NoDialogWhenLoopLimitReached;

            this._grpSqlScripting.Text                   = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_SQLScripting;
            this._chkRunSqlScriptsOnLoad.Text            = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_RunSQLScriptsOnProjectLoad;
            this._btnEditSqlPid.Text                     = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_SQLScripting_PId;
            this._btnEditSqlP3d.Text                     = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_SQLScripting_P3d;
        }


		#endregion

		#region Event Handlers

        /// <summary>
        /// Raised through the static event, so the captions follow a language switch while the form
        /// is open.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        /// <summary>
        /// Returns true and stores the value when the text parses to an int from 1 to 100
        /// inclusive. A changed value is written to the shared settings at once, before OK writes
        /// the other flags, and a value above 10 shows info dialog 656. For example, "25" stores 25
        /// and shows 656, while "0", "101" or "abc" show dialog 657, focus the box and return
        /// false. An unchanged value returns true with no write and no dialog, and a null settings
        /// object returns false silently.
        /// </summary>
        bool ValidateMaxNumberofLoops()
        {
            //Settings
            PLSettings pLSettings = Manager.Instance.Settings;
            PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;
            if (pLSettings == null)
                return false;

            if (sharedSettings == null)
                return false;

            int number = 0;
            if(int.TryParse(this._txeMaxNumberOfLoops.Text, out number) && number >= 1 && number <= 100)
            {
                if(sharedSettings.LinkUpdate.MaximumNumberOfLoops != number)
                {
                    sharedSettings.LinkUpdate.MaximumNumberOfLoops = number;
                    if(number > 10)
                    {
                        string mainInstruction = PlantToolResources.Resources.PlantToolsResources.DelayMessage_MainInstruction;
                        List<string> contents = new List<string>();
                        
                        string content = PlantToolResources.Resources.PlantToolsResources.DelayMessage_Content0;
                        contents.Add(content);

                        // Joining a one-item list yields that item alone; the "|" separator only
                        // comes into play if more content lines are added.
                        string expandedContent = string.Join("|", contents);

                        GenericDialog.ShowInfo(656, mainInstruction, expandedContent);
                    }
                }
            }else
            {
                string mainInstruction = PlantToolResources.Resources.PlantToolsResources.ValueNotInValidRange_MainInstruction;
                List<string> contents = new List<string>();
                string content = PlantToolResources.Resources.PlantToolsResources.ValueNotInValidRange_Content0;
                contents.Add(content);
                string expandedContent = string.Join("|", contents);

                GenericDialog.ShowInfo(657, mainInstruction, expandedContent);
                this._txeMaxNumberOfLoops.Focus();
                return false;
            }
            return true;
        }


        /// <summary>
        /// Clears SettingsManager.Instance.PLSettings, then fills the controls from
        /// Manager.Instance.SharedSettings.
        /// </summary>
        void OnSettingsForm_Load(object sender, EventArgs e)
        {
            SettingsManager.Instance.PLSettings = null;
            
            //Settings
            PLSettings pLSettings = Manager.Instance.Settings;
            PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;
            // If either settings object is null, the controls keep their designer defaults: every
            // check box checked and the loop text "0".
            if (pLSettings == null)
                return;

            if (sharedSettings == null)
                return;

            //LinkUpdate
            this._chkAllowUpdateLoop.Checked = sharedSettings.LinkUpdate.AllowUpdateLoops;
            // Setting EditValue raises EditValueChanged, which clamps the value and moves the
            // track bar to match.
            this._txeMaxNumberOfLoops.EditValue = sharedSettings.LinkUpdate.MaximumNumberOfLoops;
            this._chkSaveDrawingBeforeUpdate.Checked = sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink;
            this._chkNoDialogWhenLoopLimitReached.Checked = sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached;

            //Sql Scripting
            this._chkRunSqlScriptsOnLoad.Checked = sharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad;

            //Drawing Property
            this._chkCloseLoadedDwg.Checked = sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg;
            this._chkZoomLoadedDwg.Checked = sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg;

            //if readonly then disable all controls
            if (this.ReadOnly == true)
            {
                this._chkAllowUpdateLoop.Enabled = false;
                this._lblMaxNumberOfLoops.Enabled = false;
                this._txeMaxNumberOfLoops.Enabled = false;
                this._tbcMaxNumberOfLoops.Enabled = false;
                this._chkSaveDrawingBeforeUpdate.Enabled = false;
                this._chkNoDialogWhenLoopLimitReached.Enabled = false;
                this._chkRunSqlScriptsOnLoad.Enabled = false;
                this._chkCloseLoadedDwg.Enabled = false;
                this._chkZoomLoadedDwg.Enabled = false;
            }

            //update the readonly things
            this._btnEditSqlPid.Enabled = !this.ReadOnly && this._chkRunSqlScriptsOnLoad.Checked;
            this._btnEditSqlP3d.Enabled = !this.ReadOnly && this._chkRunSqlScriptsOnLoad.Checked;

        }
        /// <summary>
        /// Settings are written only through this handler. It returns early, leaving the form open,
        /// if settings are missing or the loop count is rejected.
        /// </summary>
        void OnOkBtn_Click(object sender, EventArgs e)
		{
            //Settings
            PLSettings pLSettings = Manager.Instance.Settings;
            if (pLSettings == null)
                return;

            PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;
            if (sharedSettings == null)
                return;

            //check the max number of loops
            if (this._chkAllowUpdateLoop.Checked)
                if (!this.ValidateMaxNumberofLoops())
                    return;

            //LinkUpdate
            if (sharedSettings.LinkUpdate.AllowUpdateLoops != this._chkAllowUpdateLoop.Checked)
                sharedSettings.LinkUpdate.AllowUpdateLoops = this._chkAllowUpdateLoop.Checked;
            if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink != this._chkSaveDrawingBeforeUpdate.Checked)
                sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink = this._chkSaveDrawingBeforeUpdate.Checked;
            if (sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached != this._chkNoDialogWhenLoopLimitReached.Checked)
                sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached = this._chkNoDialogWhenLoopLimitReached.Checked;

            //Sql Scripting
            if (sharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad != this._chkRunSqlScriptsOnLoad.Checked)
                sharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad = this._chkRunSqlScriptsOnLoad.Checked;

            //Drawing Property
            if (sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg != this._chkCloseLoadedDwg.Checked)
                sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg = this._chkCloseLoadedDwg.Checked;
            if (sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg != this._chkZoomLoadedDwg.Checked)
                sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg = this._chkZoomLoadedDwg.Checked;

            //save all files
            try
            {
                // The local settings are saved even in ReadOnly mode; the shared settings are
                // saved only when editing was allowed.
                pLSettings.Save(false);

                if (!this.ReadOnly)
                {
                    sharedSettings.Save(false);
                }

            }      
            catch (SettingsException ex)
            {
                GenericDialog.ShowError(659, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);

                //reload Settings
                try
                {
                    Manager.Instance.LoadSettings();
                    Manager.Instance.LoadSharedSettings();
                }catch(Exception) { }
                

            }

			// Set in code because _okBtn.DialogResult is None, which lets validation failures keep
			// the form open.
			DialogResult = DialogResult.OK;
			Close();
        }
        /// <summary>
        /// Writes nothing, so the shared settings stay as loaded; only OK copies control values
        /// into them.
        /// </summary>
        void OnCancelBtn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
        }
		#endregion

		#region LinkUpdate
        /// <summary>
        /// The text box, track bar and label follow the check box, so the count can't be edited
        /// while loops are off.
        /// </summary>
        void OnAllowUpdateLoop_CheckedChanged(object sender, EventArgs e)
        {
            this._txeMaxNumberOfLoops.Enabled = this._chkAllowUpdateLoop.Checked;
            this._tbcMaxNumberOfLoops.Enabled = this._chkAllowUpdateLoop.Checked;
            this._lblMaxNumberOfLoops.Enabled = this._chkAllowUpdateLoop.Checked;
        }
        #endregion

        #region Sql Scripting
        /// <summary>
        /// The P&amp;ID part's database type chooses the script name, with isPiping false.
        /// </summary>
        void OnEditSqlPid_Click(object sender, EventArgs e)
        {
            bool isSqlite = Manager.Instance.CurrentProjectManager.PnIdProjectPart.Database.IsSQLite();

            string filePath = this.GetSQLScriptFilePath(isSqlite, false);

            EditSqlScript(filePath);
        }
        /// <summary>
        /// Same as the P&amp;ID button, but uses the piping part's database and isPiping true.
        /// </summary>
        void OnEditSqlP3d_Click(object sender, EventArgs e)
        {
            bool isSqlite = Manager.Instance.CurrentProjectManager.PipingProjectPart.Database.IsSQLite();

            string filePath = this.GetSQLScriptFilePath(isSqlite, true);

            EditSqlScript(filePath);
        }
        /// <summary>
        /// Does not look at ReadOnly; in ReadOnly mode the check box itself is disabled, so this
        /// can't fire from user input.
        /// </summary>
        void OnRunSqlScriptsOnLoad_CheckedChanged(object sender, EventArgs e)
        {
            this._btnEditSqlPid.Enabled = this._chkRunSqlScriptsOnLoad.Checked;
            this._btnEditSqlP3d.Enabled = this._chkRunSqlScriptsOnLoad.Checked;
        }

        /// <summary>
        /// Loads an existing script into the editor if the zip manager has one at filePath,
        /// otherwise starts empty. The text is saved back, new or overwriting, only when the editor
        /// returns OK, so Cancel leaves the stored script as it was. The using block disposes the
        /// editor form.
        /// </summary>
        static void EditSqlScript(string filePath)
        {
            using (var formEditSql = new EditSqlForm())
            {
                PTZipFileManager ptZipFileManager = new PTZipFileManager(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectFolderPath);

                //load the sql script (if any)
                if (ptZipFileManager.FileExists(filePath) == true)
                {
                    string sqlText = ptZipFileManager.ReadFileFromZip(filePath);
                    formEditSql.SqlText = sqlText;
                }

                DialogResult retVal = formEditSql.ShowDialog();

                //save sql script (if changed)
                if (retVal == DialogResult.OK)
                {
                    //save file as new or overwrite existins file
                    ptZipFileManager.AddFileToZip(filePath, formEditSql.SqlText);
                }
            }
        }

        /// <summary>
        /// Joins the project folder with the name from GetSqlScriptName to form the key passed to
        /// the zip manager. If the name were rooted, Path.Combine would return the name alone.
        /// </summary>
        string GetSQLScriptFilePath(bool isSQLite, bool isPiping)
        {
            string projectPath = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectFolderPath;
            string fileName = PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(isSQLite, isPiping);
            string filePath = Path.Combine(projectPath, fileName);

            return filePath;
        }
        #endregion

        #region NumberOfLoops with trackBar (Start)
        /// <summary>
        /// Every edit is clamped and pushed to the track bar.
        /// </summary>
        void OnMaxNumberOfLoops_EditValueChanged(object sender, EventArgs e)
        {
            this.MaxNumberOfLoops_Validating();
        }
        /// <summary>
        /// Moving the bar writes its value into the text box and back to the bar.
        /// </summary>
        void OnMaxNumberOfLoops_BarValueChanged(object sender, EventArgs e)
        {
            this.SetMaxNumberOfLoops(this._tbcMaxNumberOfLoops.Value);
        }
        void OnMaxNumberOfLoops_Validating(object sender, CancelEventArgs e)
        {
            this.MaxNumberOfLoops_Validating();
        }
        /// <summary>
        /// Keeps the text box and track bar showing the same number.
        /// </summary>
        private void SetMaxNumberOfLoops(int maxNumber)
        {
            this._txeMaxNumberOfLoops.EditValue = maxNumber;
            this._tbcMaxNumberOfLoops.Value = maxNumber;
        }
        /// <summary>
        /// Clamps to 0–100 and writes the clamped value back: 150 becomes 100, -3 becomes 0, and a
        /// null value pushes 0 to both controls. Zero passes here but is rejected on OK, where the
        /// range is 1–100.
        /// </summary>
        private void MaxNumberOfLoops_Validating()
        {
            int number = 0;
            if (this._txeMaxNumberOfLoops.EditValue != null)
            {
                number = Convert.ToInt32(this._txeMaxNumberOfLoops.EditValue);
                if (number > 100)
                {
                    number = 100;
                    this._txeMaxNumberOfLoops.EditValue = number;
                }
                else if (number < 0)
                {
                    number = 0;
                    this._txeMaxNumberOfLoops.EditValue = number;
                }
            }
            this.SetMaxNumberOfLoops(number);
        }
        #endregion
        #region SkinChanges
        /// <summary>
        /// Reapplies the skin through SetCurrentSkin.
        /// </summary>
        void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            this.SetCurrentSkin();
        }
        /// <summary>
        /// Hosted outside the exe, the skin comes from the AutoCAD color scheme. Inside the exe it
        /// uses the preferred skin, or the DevExpress skin when none is set.
        /// UserLookAndFeel.Default is global, so forms that use the default look and feel follow it
        /// too.
        /// </summary>
        private void SetCurrentSkin()
        {
            string skin;
            if (!PlantToolsAllModule.AllModuleSettings.IsInsideExe)
            {
                skin = AcPlantCommon.ColorSchemeExtension.GetSkinName(AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme());
            }else
            {
                if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
                {
                    skin = SkinStyleManager.Instance.PreferedSkin;
                }else
                {
                    skin = DevExpress.LookAndFeel.SkinStyle.DevExpress;
                }
            }

            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skin);
            this.Refresh();
        }
        #endregion

        #region Handling the Help Stuff

        /// <summary>
        /// F1 help and the title-bar help button both go to ShowHelp.
        /// </summary>
        void OnSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }
        void OnSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }


        /// <summary>
        /// Tries the help viewer first and falls back to Process.Start with the same URI; failures
        /// of both attempts are swallowed.
        /// </summary>
        void ShowHelp()
        {
            string helpUri = PlantToolResources.Resources.PlantToolsResources.PLSettingsForm_HelpSource;
            try
            {
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpUri);
            }catch(Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(helpUri);
                }catch(Exception) { }
            }
        }
        #endregion

        #region Disposals

        /// <summary>
        /// Disposes the container, which holds the tool tip and behavior manager, before the base
        /// form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
                if (_components != null) 
                _components.Dispose();
			
            base.Dispose( disposing );
        }

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Builds the General tab, with the link update, SQL scripting and drawing property groups
		/// stacked in _tplGeneralMain, and puts OK and Cancel in the second row of _tlpMain. It
		/// wires the event handlers used above, and its "ResXX:" captions are replaced by Localize.
		/// The loop text box uses a non-null int numeric mask, and the track bar's maximum is 100.
		/// </summary>
		private void InitializeComponent()
		{
            _components = new System.ComponentModel.Container();
            _toolTip = new System.Windows.Forms.ToolTip(_components);
            _colorsLbl = new System.Windows.Forms.Label();
            _tabControl = new DevExpress.XtraTab.XtraTabControl();
            _generalTabPage = new DevExpress.XtraTab.XtraTabPage();
            _tplGeneralMain = new System.Windows.Forms.TableLayoutPanel();
            _grpLinkUpdate = new DevExpress.XtraEditors.GroupControl();
            _tlpLinkUpdate = new System.Windows.Forms.TableLayoutPanel();
            _chkAllowUpdateLoop = new DevExpress.XtraEditors.CheckEdit();
            _chkSaveDrawingBeforeUpdate = new DevExpress.XtraEditors.CheckEdit();
            _chkNoDialogWhenLoopLimitReached = new DevExpress.XtraEditors.CheckEdit();
            _lblMaxNumberOfLoops = new DevExpress.XtraEditors.LabelControl();
            _txeMaxNumberOfLoops = new DevExpress.XtraEditors.TextEdit();
            _tbcMaxNumberOfLoops = new DevExpress.XtraEditors.TrackBarControl();
            _grpSqlScripting = new DevExpress.XtraEditors.GroupControl();
            _tlpSqlScripting = new System.Windows.Forms.TableLayoutPanel();
            _chkRunSqlScriptsOnLoad = new DevExpress.XtraEditors.CheckEdit();
            _btnEditSqlPid = new DevExpress.XtraEditors.SimpleButton();
            _btnEditSqlP3d = new DevExpress.XtraEditors.SimpleButton();
            _grpLinkDwgPropertyUpdate = new DevExpress.XtraEditors.GroupControl();
            _tlpLinkDwgPropertyUpdate = new System.Windows.Forms.TableLayoutPanel();
            _chkCloseLoadedDwg = new DevExpress.XtraEditors.CheckEdit();
            _chkZoomLoadedDwg = new DevExpress.XtraEditors.CheckEdit();
            _okBtn = new DevExpress.XtraEditors.SimpleButton();
            _cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            _tlpMain = new System.Windows.Forms.TableLayoutPanel();
            _dBufferedTableLayoutPanel2 = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedTableLayoutPanel3 = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedTableLayoutPanel4 = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _languageTableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedPanel1 = new PlantToolsCommon.DBufferedPanel();
            _label1 = new System.Windows.Forms.Label();
            _panel3 = new System.Windows.Forms.Panel();
            _radiom_cancelBtn = new System.Windows.Forms.RadioButton();
            _radioButton2 = new System.Windows.Forms.RadioButton();
            _checkBox1 = new System.Windows.Forms.CheckBox();
            _othersPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedPanel2 = new PlantToolsCommon.DBufferedPanel();
            _label2 = new System.Windows.Forms.Label();
            _dBufferedTableLayoutPanel5 = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _colorLinePanel = new PlantToolsCommon.DBufferedPanel();
            behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(_components);
            ((System.ComponentModel.ISupportInitialize)_tabControl).BeginInit();
            _tabControl.SuspendLayout();
            _generalTabPage.SuspendLayout();
            _tplGeneralMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_grpLinkUpdate).BeginInit();
            _grpLinkUpdate.SuspendLayout();
            _tlpLinkUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_chkAllowUpdateLoop.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_chkSaveDrawingBeforeUpdate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_chkNoDialogWhenLoopLimitReached.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_txeMaxNumberOfLoops.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_tbcMaxNumberOfLoops).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_tbcMaxNumberOfLoops.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_grpSqlScripting).BeginInit();
            _grpSqlScripting.SuspendLayout();
            _tlpSqlScripting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_chkRunSqlScriptsOnLoad.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_grpLinkDwgPropertyUpdate).BeginInit();
            _grpLinkDwgPropertyUpdate.SuspendLayout();
            _tlpLinkDwgPropertyUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_chkCloseLoadedDwg.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_chkZoomLoadedDwg.Properties).BeginInit();
            _tlpMain.SuspendLayout();
            _dBufferedTableLayoutPanel4.SuspendLayout();
            _languageTableLayoutPanel.SuspendLayout();
            _panel3.SuspendLayout();
            _othersPanel.SuspendLayout();
            _dBufferedTableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)behaviorManager1).BeginInit();
            SuspendLayout();
            // 
            // _colorsLbl
            // 
            _colorsLbl.AutoSize = true;
            _colorsLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            _colorsLbl.Location = new System.Drawing.Point(2, 0);
            _colorsLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _colorsLbl.Name = "_colorsLbl";
            _colorsLbl.Size = new System.Drawing.Size(88, 13);
            _colorsLbl.TabIndex = 0;
            _colorsLbl.Text = "Change colors";
            // 
            // _tabControl
            // 
            _tlpMain.SetColumnSpan(_tabControl, 3);
            _tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _tabControl.Location = new System.Drawing.Point(3, 3);
            _tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            _tabControl.Name = "_tabControl";
            _tabControl.Padding = new System.Windows.Forms.Padding(5);
            _tabControl.SelectedTabPage = _generalTabPage;
            _tabControl.Size = new System.Drawing.Size(592, 321);
            _tabControl.TabIndex = 0;
            _tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { _generalTabPage });
            // 
            // _generalTabPage
            // 
            _generalTabPage.AutoScroll = true;
            _generalTabPage.Controls.Add(_tplGeneralMain);
            _generalTabPage.Name = "_generalTabPage";
            _generalTabPage.Padding = new System.Windows.Forms.Padding(5);
            _generalTabPage.Size = new System.Drawing.Size(586, 293);
            _generalTabPage.Text = "ResXX:General";
            // 
            // _tplGeneralMain
            // 
            _tplGeneralMain.AutoSize = true;
            _tplGeneralMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tplGeneralMain.ColumnCount = 1;
            _tplGeneralMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tplGeneralMain.Controls.Add(_grpLinkUpdate, 0, 2);
            _tplGeneralMain.Controls.Add(_grpSqlScripting, 0, 3);
            _tplGeneralMain.Controls.Add(_grpLinkDwgPropertyUpdate, 0, 4);
            _tplGeneralMain.Dock = System.Windows.Forms.DockStyle.Fill;
            _tplGeneralMain.Location = new System.Drawing.Point(5, 5);
            _tplGeneralMain.Name = "_tplGeneralMain";
            _tplGeneralMain.RowCount = 6;
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tplGeneralMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tplGeneralMain.Size = new System.Drawing.Size(576, 283);
            _tplGeneralMain.TabIndex = 0;
            // 
            // _grpLinkUpdate
            // 
            _grpLinkUpdate.AutoSize = true;
            _grpLinkUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpLinkUpdate.Controls.Add(_tlpLinkUpdate);
            _grpLinkUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpLinkUpdate.Location = new System.Drawing.Point(0, 0);
            _grpLinkUpdate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            _grpLinkUpdate.Name = "_grpLinkUpdate";
            _grpLinkUpdate.Padding = new System.Windows.Forms.Padding(5);
            _grpLinkUpdate.Size = new System.Drawing.Size(576, 114);
            _grpLinkUpdate.TabIndex = 3;
            _grpLinkUpdate.Text = "ResXX:Link Update";
            // 
            // _tlpLinkUpdate
            // 
            _tlpLinkUpdate.AutoSize = true;
            _tlpLinkUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpLinkUpdate.ColumnCount = 3;
            _tlpLinkUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpLinkUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpLinkUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpLinkUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpLinkUpdate.Controls.Add(_chkAllowUpdateLoop, 0, 0);
            _tlpLinkUpdate.Controls.Add(_chkSaveDrawingBeforeUpdate, 0, 2);
            _tlpLinkUpdate.Controls.Add(_chkNoDialogWhenLoopLimitReached, 0, 3);
            _tlpLinkUpdate.Controls.Add(_lblMaxNumberOfLoops, 2, 1);
            _tlpLinkUpdate.Controls.Add(_txeMaxNumberOfLoops, 0, 1);
            _tlpLinkUpdate.Controls.Add(_tbcMaxNumberOfLoops, 1, 1);
            _tlpLinkUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpLinkUpdate.Location = new System.Drawing.Point(7, 25);
            _tlpLinkUpdate.Margin = new System.Windows.Forms.Padding(0);
            _tlpLinkUpdate.Name = "_tlpLinkUpdate";
            _tlpLinkUpdate.RowCount = 4;
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpLinkUpdate.Size = new System.Drawing.Size(562, 82);
            _tlpLinkUpdate.TabIndex = 0;
            // 
            // _chkAllowUpdateLoop
            // 
            _tlpLinkUpdate.SetColumnSpan(_chkAllowUpdateLoop, 3);
            _chkAllowUpdateLoop.Dock = System.Windows.Forms.DockStyle.Fill;
            _chkAllowUpdateLoop.EditValue = true;
            _chkAllowUpdateLoop.Location = new System.Drawing.Point(0, 0);
            _chkAllowUpdateLoop.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _chkAllowUpdateLoop.MinimumSize = new System.Drawing.Size(0, 21);
            _chkAllowUpdateLoop.Name = "_chkAllowUpdateLoop";
            _chkAllowUpdateLoop.Properties.AutoWidth = true;
            _chkAllowUpdateLoop.Properties.Caption = "ResXX:Allow update loops";
            _chkAllowUpdateLoop.Size = new System.Drawing.Size(552, 21);
            _chkAllowUpdateLoop.TabIndex = 0;
            _chkAllowUpdateLoop.CheckedChanged += OnAllowUpdateLoop_CheckedChanged;
            // 
            // _chkSaveDrawingBeforeUpdate
            // 
            _tlpLinkUpdate.SetColumnSpan(_chkSaveDrawingBeforeUpdate, 3);
            _chkSaveDrawingBeforeUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _chkSaveDrawingBeforeUpdate.EditValue = true;
            _chkSaveDrawingBeforeUpdate.Location = new System.Drawing.Point(0, 44);
            _chkSaveDrawingBeforeUpdate.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _chkSaveDrawingBeforeUpdate.MinimumSize = new System.Drawing.Size(0, 21);
            _chkSaveDrawingBeforeUpdate.Name = "_chkSaveDrawingBeforeUpdate";
            _chkSaveDrawingBeforeUpdate.Properties.AutoWidth = true;
            _chkSaveDrawingBeforeUpdate.Properties.Caption = "ResXX:Save drawing before update links";
            _chkSaveDrawingBeforeUpdate.Size = new System.Drawing.Size(552, 21);
            _chkSaveDrawingBeforeUpdate.TabIndex = 1;
            // 
            // _chkNoDialogWhenLoopLimitReached
            // 
            _tlpLinkUpdate.SetColumnSpan(_chkNoDialogWhenLoopLimitReached, 3);
            _chkNoDialogWhenLoopLimitReached.Dock = System.Windows.Forms.DockStyle.Fill;
            _chkNoDialogWhenLoopLimitReached.EditValue = true;
            _chkNoDialogWhenLoopLimitReached.Location = new System.Drawing.Point(0, 63);
            _chkNoDialogWhenLoopLimitReached.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _chkNoDialogWhenLoopLimitReached.MinimumSize = new System.Drawing.Size(0, 21);
            _chkNoDialogWhenLoopLimitReached.Name = "_chkNoDialogWhenLoopLimitReached";
            _chkNoDialogWhenLoopLimitReached.Properties.AutoWidth = true;
            _chkNoDialogWhenLoopLimitReached.Properties.Caption = "ResXX:Do not show dialog when reaching maximum number of loops";
            _chkNoDialogWhenLoopLimitReached.Size = new System.Drawing.Size(552, 21);
            _chkNoDialogWhenLoopLimitReached.TabIndex = 2;
            // 
            // _lblMaxNumberOfLoops
            // 
            _lblMaxNumberOfLoops.Dock = System.Windows.Forms.DockStyle.Fill;
            _lblMaxNumberOfLoops.Location = new System.Drawing.Point(212, 19);
            _lblMaxNumberOfLoops.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _lblMaxNumberOfLoops.MinimumSize = new System.Drawing.Size(0, 21);
            _lblMaxNumberOfLoops.Name = "_lblMaxNumberOfLoops";
            _lblMaxNumberOfLoops.Size = new System.Drawing.Size(340, 25);
            _lblMaxNumberOfLoops.TabIndex = 4;
            _lblMaxNumberOfLoops.Text = "ResXX:Maximum number of loops (1 - 100)";
            // 
            // _txeMaxNumberOfLoops
            // 
            _txeMaxNumberOfLoops.Dock = System.Windows.Forms.DockStyle.Fill;
            _txeMaxNumberOfLoops.EditValue = "0";
            _txeMaxNumberOfLoops.Location = new System.Drawing.Point(25, 19);
            _txeMaxNumberOfLoops.Margin = new System.Windows.Forms.Padding(25, 0, 2, 0);
            _txeMaxNumberOfLoops.MaximumSize = new System.Drawing.Size(30, 999);
            _txeMaxNumberOfLoops.MinimumSize = new System.Drawing.Size(0, 21);
            _txeMaxNumberOfLoops.Name = "_txeMaxNumberOfLoops";
            _txeMaxNumberOfLoops.Properties.Appearance.Options.UseTextOptions = true;
            _txeMaxNumberOfLoops.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _txeMaxNumberOfLoops.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            _txeMaxNumberOfLoops.Properties.MaskSettings.Set("MaskManagerSignature", "allowNull=False");
            _txeMaxNumberOfLoops.Properties.MaskSettings.Set("valueType", typeof(int));
            _txeMaxNumberOfLoops.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
            _txeMaxNumberOfLoops.Properties.MaskSettings.Set("hideInsignificantZeros", true);
            _txeMaxNumberOfLoops.Properties.MaskSettings.Set("valueAfterDelete", null);
            _txeMaxNumberOfLoops.Properties.UseMaskAsDisplayFormat = true;
            _txeMaxNumberOfLoops.Properties.ValidateOnEnterKey = true;
            _txeMaxNumberOfLoops.Size = new System.Drawing.Size(30, 20);
            _txeMaxNumberOfLoops.TabIndex = 5;
            _txeMaxNumberOfLoops.EditValueChanged += OnMaxNumberOfLoops_EditValueChanged;
            _txeMaxNumberOfLoops.Validating += OnMaxNumberOfLoops_Validating;
            // 
            // _tbcMaxNumberOfLoops
            // 
            _tbcMaxNumberOfLoops.Dock = System.Windows.Forms.DockStyle.Fill;
            _tbcMaxNumberOfLoops.EditValue = null;
            _tbcMaxNumberOfLoops.Location = new System.Drawing.Point(57, 19);
            _tbcMaxNumberOfLoops.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            _tbcMaxNumberOfLoops.MinimumSize = new System.Drawing.Size(150, 0);
            _tbcMaxNumberOfLoops.Name = "_tbcMaxNumberOfLoops";
            _tbcMaxNumberOfLoops.Properties.AutoSizeMode = DevExpress.XtraEditors.Repository.TrackBarAutoSizeMode.Vertical;
            _tbcMaxNumberOfLoops.Properties.LabelAppearance.Options.UseTextOptions = true;
            _tbcMaxNumberOfLoops.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _tbcMaxNumberOfLoops.Properties.Maximum = 100;
            _tbcMaxNumberOfLoops.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            _tbcMaxNumberOfLoops.Size = new System.Drawing.Size(150, 25);
            _tbcMaxNumberOfLoops.TabIndex = 7;
            _tbcMaxNumberOfLoops.TabStop = false;
            _tbcMaxNumberOfLoops.EditValueChanged += OnMaxNumberOfLoops_BarValueChanged;
            // 
            // _grpSqlScripting
            // 
            _grpSqlScripting.AutoSize = true;
            _grpSqlScripting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpSqlScripting.Controls.Add(_tlpSqlScripting);
            _grpSqlScripting.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpSqlScripting.Location = new System.Drawing.Point(0, 119);
            _grpSqlScripting.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            _grpSqlScripting.Name = "_grpSqlScripting";
            _grpSqlScripting.Padding = new System.Windows.Forms.Padding(5);
            _grpSqlScripting.Size = new System.Drawing.Size(576, 73);
            _grpSqlScripting.TabIndex = 4;
            _grpSqlScripting.Text = "ResXX:SQL Scripting";
            // 
            // _tlpSqlScripting
            // 
            _tlpSqlScripting.AutoSize = true;
            _tlpSqlScripting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpSqlScripting.ColumnCount = 3;
            _tlpSqlScripting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpSqlScripting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpSqlScripting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpSqlScripting.Controls.Add(_chkRunSqlScriptsOnLoad, 0, 0);
            _tlpSqlScripting.Controls.Add(_btnEditSqlPid, 0, 1);
            _tlpSqlScripting.Controls.Add(_btnEditSqlP3d, 1, 1);
            _tlpSqlScripting.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpSqlScripting.Location = new System.Drawing.Point(7, 25);
            _tlpSqlScripting.Margin = new System.Windows.Forms.Padding(0);
            _tlpSqlScripting.Name = "_tlpSqlScripting";
            _tlpSqlScripting.RowCount = 2;
            _tlpSqlScripting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpSqlScripting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tlpSqlScripting.Size = new System.Drawing.Size(562, 41);
            _tlpSqlScripting.TabIndex = 0;
            // 
            // _chkRunSqlScriptsOnLoad
            // 
            _tlpSqlScripting.SetColumnSpan(_chkRunSqlScriptsOnLoad, 3);
            _chkRunSqlScriptsOnLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            _chkRunSqlScriptsOnLoad.EditValue = true;
            _chkRunSqlScriptsOnLoad.Location = new System.Drawing.Point(0, 0);
            _chkRunSqlScriptsOnLoad.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _chkRunSqlScriptsOnLoad.Name = "_chkRunSqlScriptsOnLoad";
            _chkRunSqlScriptsOnLoad.Properties.Caption = "ResXX:Run SQL Scripts when loading project";
            _chkRunSqlScriptsOnLoad.Size = new System.Drawing.Size(552, 19);
            _chkRunSqlScriptsOnLoad.TabIndex = 0;
            _chkRunSqlScriptsOnLoad.CheckedChanged += OnRunSqlScriptsOnLoad_CheckedChanged;
            // 
            // _btnEditSqlPid
            // 
            _btnEditSqlPid.AutoSize = false;
            _btnEditSqlPid.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnEditSqlPid.Location = new System.Drawing.Point(25, 19);
            _btnEditSqlPid.Margin = new System.Windows.Forms.Padding(25, 0, 10, 0);
            _btnEditSqlPid.Name = "_btnEditSqlPid";
            _btnEditSqlPid.Size = new System.Drawing.Size(147, 22);
            _btnEditSqlPid.TabIndex = 1;
            _btnEditSqlPid.Text = "ResXX:Edit P&&ID SQL Script";
            _btnEditSqlPid.Click += OnEditSqlPid_Click;
            // 
            // _btnEditSqlP3d
            // 
            _btnEditSqlP3d.AutoSize = false;
            _btnEditSqlP3d.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnEditSqlP3d.Location = new System.Drawing.Point(182, 19);
            _btnEditSqlP3d.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _btnEditSqlP3d.Name = "_btnEditSqlP3d";
            _btnEditSqlP3d.Size = new System.Drawing.Size(135, 22);
            _btnEditSqlP3d.TabIndex = 2;
            _btnEditSqlP3d.Text = "ResXX:Edit P3D SQL Script";
            _btnEditSqlP3d.Click += OnEditSqlP3d_Click;
            // 
            // _grpLinkDwgPropertyUpdate
            // 
            _grpLinkDwgPropertyUpdate.AutoSize = true;
            _grpLinkDwgPropertyUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _grpLinkDwgPropertyUpdate.Controls.Add(_tlpLinkDwgPropertyUpdate);
            _grpLinkDwgPropertyUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _grpLinkDwgPropertyUpdate.Location = new System.Drawing.Point(0, 197);
            _grpLinkDwgPropertyUpdate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            _grpLinkDwgPropertyUpdate.Name = "_grpLinkDwgPropertyUpdate";
            _grpLinkDwgPropertyUpdate.Padding = new System.Windows.Forms.Padding(5);
            _grpLinkDwgPropertyUpdate.Size = new System.Drawing.Size(576, 70);
            _grpLinkDwgPropertyUpdate.TabIndex = 5;
            _grpLinkDwgPropertyUpdate.Text = "ResXX:Drawing Properties Update";
            // 
            // _tlpLinkDwgPropertyUpdate
            // 
            _tlpLinkDwgPropertyUpdate.AutoSize = true;
            _tlpLinkDwgPropertyUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpLinkDwgPropertyUpdate.ColumnCount = 1;
            _tlpLinkDwgPropertyUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpLinkDwgPropertyUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tlpLinkDwgPropertyUpdate.Controls.Add(_chkCloseLoadedDwg, 0, 0);
            _tlpLinkDwgPropertyUpdate.Controls.Add(_chkZoomLoadedDwg, 0, 1);
            _tlpLinkDwgPropertyUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpLinkDwgPropertyUpdate.Location = new System.Drawing.Point(7, 25);
            _tlpLinkDwgPropertyUpdate.Margin = new System.Windows.Forms.Padding(0);
            _tlpLinkDwgPropertyUpdate.Name = "_tlpLinkDwgPropertyUpdate";
            _tlpLinkDwgPropertyUpdate.RowCount = 2;
            _tlpLinkDwgPropertyUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _tlpLinkDwgPropertyUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _tlpLinkDwgPropertyUpdate.Size = new System.Drawing.Size(562, 38);
            _tlpLinkDwgPropertyUpdate.TabIndex = 0;
            // 
            // _chkCloseLoadedDwg
            // 
            _chkCloseLoadedDwg.Dock = System.Windows.Forms.DockStyle.Fill;
            _chkCloseLoadedDwg.EditValue = true;
            _chkCloseLoadedDwg.Location = new System.Drawing.Point(0, 0);
            _chkCloseLoadedDwg.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _chkCloseLoadedDwg.Name = "_chkCloseLoadedDwg";
            _chkCloseLoadedDwg.Properties.AutoWidth = true;
            _chkCloseLoadedDwg.Properties.Caption = "ResXX:Automatic close all new loaded drawings when updating";
            _chkCloseLoadedDwg.Size = new System.Drawing.Size(552, 19);
            _chkCloseLoadedDwg.TabIndex = 0;
            // 
            // _chkZoomLoadedDwg
            // 
            _chkZoomLoadedDwg.Dock = System.Windows.Forms.DockStyle.Fill;
            _chkZoomLoadedDwg.EditValue = true;
            _chkZoomLoadedDwg.Location = new System.Drawing.Point(0, 19);
            _chkZoomLoadedDwg.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            _chkZoomLoadedDwg.Name = "_chkZoomLoadedDwg";
            _chkZoomLoadedDwg.Properties.AutoWidth = true;
            _chkZoomLoadedDwg.Properties.Caption = "ResXX:Zoom all new loaded drawings to extents";
            _chkZoomLoadedDwg.Size = new System.Drawing.Size(552, 19);
            _chkZoomLoadedDwg.TabIndex = 1;
            // 
            // _okBtn
            // 
            _okBtn.AutoSize = false;
            _okBtn.DialogResult = System.Windows.Forms.DialogResult.None;
            _okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _okBtn.Location = new System.Drawing.Point(429, 330);
            _okBtn.MinimumSize = new System.Drawing.Size(80, 0);
            _okBtn.Name = "_okBtn";
            _okBtn.Size = new System.Drawing.Size(80, 23);
            _okBtn.TabIndex = 1;
            _okBtn.Text = "OK";
            _okBtn.Click += OnOkBtn_Click;
            // 
            // _cancelBtn
            // 
            _cancelBtn.AutoSize = false;
            _cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _cancelBtn.Location = new System.Drawing.Point(515, 330);
            _cancelBtn.MinimumSize = new System.Drawing.Size(80, 0);
            _cancelBtn.Name = "_cancelBtn";
            _cancelBtn.Size = new System.Drawing.Size(80, 23);
            _cancelBtn.TabIndex = 2;
            _cancelBtn.Text = "Cancel";
            _cancelBtn.Click += OnCancelBtn_Click;
            // 
            // _tlpMain
            // 
            _tlpMain.AutoSize = true;
            _tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpMain.BackColor = System.Drawing.Color.Transparent;
            _tlpMain.ColumnCount = 3;
            _tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpMain.Controls.Add(_okBtn, 1, 1);
            _tlpMain.Controls.Add(_tabControl, 0, 0);
            _tlpMain.Controls.Add(_cancelBtn, 2, 1);
            _tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpMain.Location = new System.Drawing.Point(10, 10);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.RowCount = 2;
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.Size = new System.Drawing.Size(598, 356);
            _tlpMain.TabIndex = 4;
            // 
            // _dBufferedTableLayoutPanel2
            // 
            _dBufferedTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            _dBufferedTableLayoutPanel2.Name = "_dBufferedTableLayoutPanel2";
            _dBufferedTableLayoutPanel2.Size = new System.Drawing.Size(200, 100);
            _dBufferedTableLayoutPanel2.TabIndex = 0;
            // 
            // _dBufferedTableLayoutPanel3
            // 
            _dBufferedTableLayoutPanel3.ColumnCount = 2;
            _dBufferedTableLayoutPanel4.SetColumnSpan(_dBufferedTableLayoutPanel3, 4);
            _dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36.71875F));
            _dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 63.28125F));
            _dBufferedTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            _dBufferedTableLayoutPanel3.Location = new System.Drawing.Point(2, 130);
            _dBufferedTableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
            _dBufferedTableLayoutPanel3.Name = "_dBufferedTableLayoutPanel3";
            _dBufferedTableLayoutPanel3.RowCount = 1;
            _dBufferedTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _dBufferedTableLayoutPanel3.Size = new System.Drawing.Size(196, 8);
            _dBufferedTableLayoutPanel3.TabIndex = 19;
            // 
            // _dBufferedTableLayoutPanel4
            // 
            _dBufferedTableLayoutPanel4.BackColor = System.Drawing.Color.Transparent;
            _dBufferedTableLayoutPanel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            _dBufferedTableLayoutPanel4.ColumnCount = 4;
            _dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _dBufferedTableLayoutPanel4.Controls.Add(_dBufferedTableLayoutPanel3, 0, 6);
            _dBufferedTableLayoutPanel4.Controls.Add(_languageTableLayoutPanel, 0, 0);
            _dBufferedTableLayoutPanel4.Controls.Add(_panel3, 1, 1);
            _dBufferedTableLayoutPanel4.Controls.Add(_checkBox1, 1, 9);
            _dBufferedTableLayoutPanel4.Controls.Add(_othersPanel, 0, 8);
            _dBufferedTableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
            _dBufferedTableLayoutPanel4.Name = "_dBufferedTableLayoutPanel4";
            _dBufferedTableLayoutPanel4.RowCount = 10;
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel4.Size = new System.Drawing.Size(200, 100);
            _dBufferedTableLayoutPanel4.TabIndex = 0;
            // 
            // _languageTableLayoutPanel
            // 
            _languageTableLayoutPanel.ColumnCount = 2;
            _dBufferedTableLayoutPanel4.SetColumnSpan(_languageTableLayoutPanel, 4);
            _languageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.01881F));
            _languageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.98119F));
            _languageTableLayoutPanel.Controls.Add(_dBufferedPanel1, 1, 0);
            _languageTableLayoutPanel.Controls.Add(_label1, 0, 0);
            _languageTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _languageTableLayoutPanel.Location = new System.Drawing.Point(2, 2);
            _languageTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            _languageTableLayoutPanel.Name = "_languageTableLayoutPanel";
            _languageTableLayoutPanel.RowCount = 1;
            _languageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _languageTableLayoutPanel.Size = new System.Drawing.Size(196, 16);
            _languageTableLayoutPanel.TabIndex = 0;
            // 
            // _dBufferedPanel1
            // 
            _dBufferedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            _dBufferedPanel1.BackColor = System.Drawing.Color.Transparent;
            _dBufferedPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            _dBufferedPanel1.Location = new System.Drawing.Point(60, 7);
            _dBufferedPanel1.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            _dBufferedPanel1.Name = "_dBufferedPanel1";
            _dBufferedPanel1.Size = new System.Drawing.Size(133, 2);
            _dBufferedPanel1.TabIndex = 5;
            // 
            // _label1
            // 
            _label1.AutoSize = true;
            _label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            _label1.Location = new System.Drawing.Point(2, 0);
            _label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _label1.Name = "_label1";
            _label1.Size = new System.Drawing.Size(42, 16);
            _label1.TabIndex = 0;
            _label1.Text = "Language";
            // 
            // _panel3
            // 
            _dBufferedTableLayoutPanel4.SetColumnSpan(_panel3, 3);
            _panel3.Controls.Add(_radiom_cancelBtn);
            _panel3.Controls.Add(_radioButton2);
            _panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            _panel3.Location = new System.Drawing.Point(20, 20);
            _panel3.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            _panel3.Name = "_panel3";
            _panel3.Size = new System.Drawing.Size(180, 10);
            _panel3.TabIndex = 0;
            // 
            // _radiom_cancelBtn
            // 
            _radiom_cancelBtn.AutoSize = true;
            _radiom_cancelBtn.BackColor = System.Drawing.Color.Transparent;
            _radiom_cancelBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            _radiom_cancelBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _radiom_cancelBtn.Location = new System.Drawing.Point(3, 3);
            _radiom_cancelBtn.Name = "_radiom_cancelBtn";
            _radiom_cancelBtn.Size = new System.Drawing.Size(59, 17);
            _radiom_cancelBtn.TabIndex = 0;
            _radiom_cancelBtn.TabStop = true;
            _radiom_cancelBtn.Text = "English";
            _radiom_cancelBtn.UseVisualStyleBackColor = false;
            // 
            // _radioButton2
            // 
            _radioButton2.AutoSize = true;
            _radioButton2.BackColor = System.Drawing.Color.Transparent;
            _radioButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            _radioButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _radioButton2.Location = new System.Drawing.Point(3, 26);
            _radioButton2.Name = "_radioButton2";
            _radioButton2.Size = new System.Drawing.Size(62, 17);
            _radioButton2.TabIndex = 1;
            _radioButton2.TabStop = true;
            _radioButton2.Text = "German";
            _radioButton2.UseVisualStyleBackColor = false;
            // 
            // _checkBox1
            // 
            _checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            _checkBox1.AutoSize = true;
            _dBufferedTableLayoutPanel4.SetColumnSpan(_checkBox1, 3);
            _checkBox1.Location = new System.Drawing.Point(23, 183);
            _checkBox1.Name = "_checkBox1";
            _checkBox1.Size = new System.Drawing.Size(174, 14);
            _checkBox1.TabIndex = 7;
            _checkBox1.Text = "Automatically check for updates";
            _checkBox1.UseVisualStyleBackColor = true;
            // 
            // _othersPanel
            // 
            _othersPanel.ColumnCount = 2;
            _dBufferedTableLayoutPanel4.SetColumnSpan(_othersPanel, 4);
            _othersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.33229F));
            _othersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.66771F));
            _othersPanel.Controls.Add(_dBufferedPanel2, 1, 0);
            _othersPanel.Controls.Add(_label2, 0, 0);
            _othersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _othersPanel.Location = new System.Drawing.Point(2, 170);
            _othersPanel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
            _othersPanel.Name = "_othersPanel";
            _othersPanel.RowCount = 1;
            _othersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _othersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            _othersPanel.Size = new System.Drawing.Size(196, 8);
            _othersPanel.TabIndex = 6;
            // 
            // _dBufferedPanel2
            // 
            _dBufferedPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            _dBufferedPanel2.BackColor = System.Drawing.Color.Transparent;
            _dBufferedPanel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            _dBufferedPanel2.Location = new System.Drawing.Point(61, 5);
            _dBufferedPanel2.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            _dBufferedPanel2.Name = "_dBufferedPanel2";
            _dBufferedPanel2.Size = new System.Drawing.Size(132, 2);
            _dBufferedPanel2.TabIndex = 5;
            // 
            // _label2
            // 
            _label2.AutoSize = true;
            _label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            _label2.Location = new System.Drawing.Point(2, 0);
            _label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            _label2.Name = "_label2";
            _label2.Size = new System.Drawing.Size(44, 13);
            _label2.TabIndex = 0;
            _label2.Text = "Others";
            // 
            // _dBufferedTableLayoutPanel5
            // 
            _dBufferedTableLayoutPanel5.ColumnCount = 2;
            _dBufferedTableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _dBufferedTableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _dBufferedTableLayoutPanel5.Controls.Add(_colorLinePanel, 1, 0);
            _dBufferedTableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            _dBufferedTableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            _dBufferedTableLayoutPanel5.Name = "_dBufferedTableLayoutPanel5";
            _dBufferedTableLayoutPanel5.RowCount = 1;
            _dBufferedTableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _dBufferedTableLayoutPanel5.Size = new System.Drawing.Size(200, 100);
            _dBufferedTableLayoutPanel5.TabIndex = 0;
            // 
            // _colorLinePanel
            // 
            _colorLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            _colorLinePanel.BackColor = System.Drawing.Color.Transparent;
            _colorLinePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            _colorLinePanel.Location = new System.Drawing.Point(10, 49);
            _colorLinePanel.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            _colorLinePanel.Name = "_colorLinePanel";
            _colorLinePanel.Size = new System.Drawing.Size(187, 2);
            _colorLinePanel.TabIndex = 5;
            // 
            // SettingsForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _cancelBtn;
            ClientSize = new System.Drawing.Size(618, 376);
            Controls.Add(_tlpMain);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            IconOptions.ShowIcon = false;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            Padding = new System.Windows.Forms.Padding(10);
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ResXX:Settings";
            Load += OnSettingsForm_Load;
            HelpRequested += OnSettingsForm_HelpRequested;
            HelpButtonClicked += OnSettingsForm_HelpButtonClicked;
            ((System.ComponentModel.ISupportInitialize)_tabControl).EndInit();
            _tabControl.ResumeLayout(false);
            _generalTabPage.ResumeLayout(false);
            _generalTabPage.PerformLayout();
            _tplGeneralMain.ResumeLayout(false);
            _tplGeneralMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_grpLinkUpdate).EndInit();
            _grpLinkUpdate.ResumeLayout(false);
            _grpLinkUpdate.PerformLayout();
            _tlpLinkUpdate.ResumeLayout(false);
            _tlpLinkUpdate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_chkAllowUpdateLoop.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_chkSaveDrawingBeforeUpdate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_chkNoDialogWhenLoopLimitReached.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_txeMaxNumberOfLoops.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_tbcMaxNumberOfLoops.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_tbcMaxNumberOfLoops).EndInit();
            ((System.ComponentModel.ISupportInitialize)_grpSqlScripting).EndInit();
            _grpSqlScripting.ResumeLayout(false);
            _grpSqlScripting.PerformLayout();
            _tlpSqlScripting.ResumeLayout(false);
            _tlpSqlScripting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_chkRunSqlScriptsOnLoad.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_grpLinkDwgPropertyUpdate).EndInit();
            _grpLinkDwgPropertyUpdate.ResumeLayout(false);
            _grpLinkDwgPropertyUpdate.PerformLayout();
            _tlpLinkDwgPropertyUpdate.ResumeLayout(false);
            _tlpLinkDwgPropertyUpdate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_chkCloseLoadedDwg.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_chkZoomLoadedDwg.Properties).EndInit();
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            _dBufferedTableLayoutPanel4.ResumeLayout(false);
            _dBufferedTableLayoutPanel4.PerformLayout();
            _languageTableLayoutPanel.ResumeLayout(false);
            _languageTableLayoutPanel.PerformLayout();
            _panel3.ResumeLayout(false);
            _panel3.PerformLayout();
            _othersPanel.ResumeLayout(false);
            _othersPanel.PerformLayout();
            _dBufferedTableLayoutPanel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)behaviorManager1).EndInit();
            ResumeLayout(false);
            PerformLayout();

		}

        #endregion

        #region Private Fields
        private DevExpress.XtraTab.XtraTabControl _tabControl;
        private DevExpress.XtraTab.XtraTabPage _generalTabPage;
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private System.Windows.Forms.TableLayoutPanel _tplGeneralMain;
        private DevExpress.XtraEditors.GroupControl _grpLinkUpdate;
        private DevExpress.XtraEditors.GroupControl _grpSqlScripting;
        private DevExpress.XtraEditors.GroupControl _grpLinkDwgPropertyUpdate;

        private System.Windows.Forms.TableLayoutPanel _tlpLinkUpdate;
        private System.Windows.Forms.TableLayoutPanel _tlpSqlScripting;
        private System.Windows.Forms.TableLayoutPanel _tlpLinkDwgPropertyUpdate;

        /// <summary>
        /// Its CheckedChanged handler turns the loop-count controls on or off.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkAllowUpdateLoop;
        private DevExpress.XtraEditors.CheckEdit _chkSaveDrawingBeforeUpdate;
        private DevExpress.XtraEditors.CheckEdit _chkNoDialogWhenLoopLimitReached;

        private DevExpress.XtraEditors.LabelControl _lblMaxNumberOfLoops;
        /// <summary>
        /// Holds the loop count as EditValue; OK validation reads its Text.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit _txeMaxNumberOfLoops;

        /// <summary>
        /// Its state decides whether the two SQL edit buttons are enabled.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit _chkRunSqlScriptsOnLoad;
        private DevExpress.XtraEditors.SimpleButton _btnEditSqlPid;
        private DevExpress.XtraEditors.SimpleButton _btnEditSqlP3d;

        private DevExpress.XtraEditors.CheckEdit _chkCloseLoadedDwg;
        private DevExpress.XtraEditors.CheckEdit _chkZoomLoadedDwg;
        /// <summary>
        /// Paired with _txeMaxNumberOfLoops through SetMaxNumberOfLoops; its Maximum is 100.
        /// </summary>
        private DevExpress.XtraEditors.TrackBarControl _tbcMaxNumberOfLoops;
        private PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel2;
        private PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel3;
        private PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel4;
        private PlantToolsCommon.DBufferedTableLayoutPanel _languageTableLayoutPanel;
        private PlantToolsCommon.DBufferedPanel _dBufferedPanel1;
        private System.Windows.Forms.Label _label1;
        private System.Windows.Forms.Panel _panel3;
        private System.Windows.Forms.RadioButton _radiom_cancelBtn;
        private System.Windows.Forms.RadioButton _radioButton2;
        private System.Windows.Forms.CheckBox _checkBox1;
        private PlantToolsCommon.DBufferedTableLayoutPanel _othersPanel;
        private PlantToolsCommon.DBufferedPanel _dBufferedPanel2;
        private System.Windows.Forms.Label _label2;
        private DBufferedTableLayoutPanel _dBufferedTableLayoutPanel5;
        private DBufferedPanel _colorLinePanel;
        private System.Windows.Forms.Label _colorsLbl;
        #endregion
    }
}
