/*
 * A modal settings dialog reads and edits the link-update, SQL-scripting and drawing-property
 * options kept in Manager.Instance.SharedSettings. The Load handler copies those values into the
 * editors. The OK handler validates the loop count, writes back only the values that changed,
 * saves the personal settings, and saves the shared settings unless ReadOnly is set. The
 * loop-count text box and track bar mirror each other through SetMaxNumberOfLoops. The two edit
 * buttons open an SQL editor on a script file stored through PTZipFileManager under the project
 * folder. Captions come from resources and are re-read whenever the tool language changes.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PLSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using log4net;
using Microsoft.Win32;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Exception = System.Exception;


namespace FenroNor.PlantLink
{
    public class SettingsForm : XtraFormWithHelpButton
    {
        #region Variables

        /// <summary>
        /// The logger is fetched from LogHelper on each access; only the OK handler's save-failure
        /// path writes to it.
        /// </summary>
        static ILog Log => LogHelper.Log();

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private System.Windows.Forms.ToolTip _toolTip;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel2;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel3;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel4;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _languageTableLayoutPanel;
        private FenroNor.PlantToolsCommon.DBufferedPanel _dBufferedPanel1;
        private System.Windows.Forms.Label _label1;
        private System.Windows.Forms.Panel _panel3;
        private System.Windows.Forms.RadioButton _radiom_cancelBtn;
        private System.Windows.Forms.RadioButton _radioButton2;
        private System.Windows.Forms.CheckBox _checkBox1;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _othersPanel;
        private FenroNor.PlantToolsCommon.DBufferedPanel _dBufferedPanel2;
        private System.Windows.Forms.Label _label2;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _dBufferedTableLayoutPanel5;
        private FenroNor.PlantToolsCommon.DBufferedPanel _colorLinePanel;
        private System.Windows.Forms.Label _colorsLbl;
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
        private DevExpress.XtraEditors.CheckEdit _chkAllowUpdateLoop;
        private DevExpress.XtraEditors.CheckEdit _chkSaveDrawingBeforeUpdate;
        private DevExpress.XtraEditors.CheckEdit _chkNoDialogWhenLoopLimitReached;
        private DevExpress.XtraEditors.LabelControl _lblMaxNumberOfLoops;
        /// <summary>
        /// The text box and the track bar below hold the same loop count; SetMaxNumberOfLoops keeps
        /// both in step.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit _txeMaxNumberOfLoops;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private DevExpress.XtraEditors.CheckEdit _chkRunSqlScriptsOnLoad;
        private DevExpress.XtraEditors.SimpleButton _btnEditSqlPid;
        private DevExpress.XtraEditors.SimpleButton _btnEditSqlP3d;
        private DevExpress.XtraEditors.CheckEdit _chkCloseLoadedDwg;
        private DevExpress.XtraEditors.CheckEdit _chkZoomLoadedDwg;
        private DevExpress.XtraEditors.TrackBarControl _tbcMaxNumberOfLoops;

        #endregion Variables

        #region Properties        

        /// <summary>
        /// Set this before the form is shown, because both Load and OK read it. When true, every
        /// editor is disabled and only the personal settings are saved. The Hidden attribute keeps
        /// the designer from writing this property into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get; set; }

        #endregion Properties

        #region Constructor

        public SettingsForm()
        {
            // Removing the handler before adding it means it is attached at most once for this
            // instance. The event is static, so Dispose and the finalizer detach it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // InitializeComponent must run first, because skinning and Localize both touch the
            // controls it creates. Localize then replaces the "ResXX:" placeholder captions.
            InitializeComponent();
            SetCurrentSkin();
            SkinColorHelper.ApplySkinColors(this);

            Localize();

            // Delays are in milliseconds: tips appear after 1 s, switch after 0.5 s and hide after
            // 5 s. ShowAlways lets them appear even when the form is not active.
            _toolTip.InitialDelay = 1000;
            _toolTip.ReshowDelay = 500;
            _toolTip.AutoPopDelay = 5000;
            _toolTip.ShowAlways = true;
        }

        ~SettingsForm()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Every caption that should follow a language switch must be set here, because this method
        /// runs both at construction and on each language change.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolResources.Resources.PlantToolsResources.SettingsTitle;
            _okBtn.Text = PlantToolResources.Resources.PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;

            _grpLinkUpdate.Text = PlantToolResources.Resources.PlantToolsResources.LinkUpdates;
            _chkAllowUpdateLoop.Text = PlantToolResources.Resources.PlantToolsResources.AllowUpdateLoops;
            _lblMaxNumberOfLoops.Text = PlantToolResources.Resources.PlantToolsResources.MaxNoOfLoops;
            _chkSaveDrawingBeforeUpdate.Text = PlantToolResources.Resources.PlantToolsResources.SaveDrawingBeforeUpdateLink;

            _generalTabPage.Text = PlantToolResources.Resources.PlantToolsResources.General;

            _grpLinkDwgPropertyUpdate.Text = PlantToolResources.Resources.PlantToolsResources.LinkDwgPropertyUpdates;
            _chkCloseLoadedDwg.Text = PlantToolResources.Resources.PlantToolsResources.LinkDwgProperty_CloseLoadedDwg;
            _chkZoomLoadedDwg.Text = PlantToolResources.Resources.PlantToolsResources.LinkDwgProperty_ZoomLoadedDwg;
            _chkNoDialogWhenLoopLimitReached.Text = PlantToolResources.Resources.PlantToolsResources.PlantLink_NoDialogWhenLoopLimitReached;

            _grpSqlScripting.Text = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_SQLScripting;
            _chkRunSqlScriptsOnLoad.Text = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_RunSQLScriptsOnProjectLoad;
            _btnEditSqlPid.Text = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_SQLScripting_PId;
            _btnEditSqlP3d.Text = PlantToolResources.Resources.PlantToolsResources.PlantLink_Settings_SQLScripting_P3d;
        }        

        private void OnCurrentLanguageChanged(object sender, LanguageCultureEventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Accepts only integers from 1 to 100, parsed from the text box's Text. An accepted value
        /// is written to SharedSettings at once, before OK copies the other options. For example,
        /// "25" with a stored 10 stores 25 and shows the delay notice, while "10" is stored
        /// silently. "0" or "abc" shows the range message, refocuses the box and returns false. The
        /// method also returns false, silently, if either settings object is missing.
        /// </summary>
        private bool ValidateMaxNumberofLoops()
        {
            PLSettings settings = Manager.Instance.Settings;
            PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;

            if(settings is null || sharedSettings is null)
            {
                return false;
            }

            int value;

            if (int.TryParse(_txeMaxNumberOfLoops.Text, out value) && (value >=1 && value <= 100))
            {
                if (sharedSettings.LinkUpdate.MaximumNumberOfLoops != value)
                {
                    sharedSettings.LinkUpdate.MaximumNumberOfLoops = value;

                    // The notice is informational only; values from 11 to 100 are still stored and
                    // the method returns true.
                    if(value > 10)
                    {
                        string mainInstruction = PlantToolResources.Resources.PlantToolsResources.DelayMessage_MainInstruction;
                        string content0 = PlantToolResources.Resources.PlantToolsResources.DelayMessage_Content0;                        
                        
                        // The list has a single entry, so text equals content0.
                        string text = string.Join("|", new List<string> { content0 });

                        GenericDialog.ShowInfo(656, mainInstruction, text);
                    }
                }
            }
            else
            {
                string mainInstruction = PlantToolResources.Resources.PlantToolsResources.ValueNotInValidRange_MainInstruction;
                string content0 = PlantToolResources.Resources.PlantToolsResources.ValueNotInValidRange_Content0;
               
                string text = string.Join("|", new List<string> { content0 });

                GenericDialog.ShowInfo(657, mainInstruction, text);

                _txeMaxNumberOfLoops.Focus();

                return false;
            }

            return true;
        }

        #endregion Private Methods

        #region Event Handler

        private void OnSettingsForm_Load(object sender, EventArgs e)
        {
            SettingsManager.Instance.PLSettings = null;

            // If either settings object is missing, Load returns before the ReadOnly block runs.
            // The form then keeps the designer defaults: every check box is true, the loop text is
            // "0", and all editors stay enabled.
            PLSettings settings = Manager.Instance.Settings;
            PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;            

            if(settings is null)
            {
                return;
            }

            if(sharedSettings is null)
            {
                return;
            }

            // Setting Checked here raises OnAllowUpdateLoop_CheckedChanged, which enables or
            // disables the loop editors to match.
            _chkAllowUpdateLoop.Checked= sharedSettings.LinkUpdate.AllowUpdateLoops;
            // Setting EditValue raises EditValueChanged, which clamps the value and moves the
            // track bar to it.
            _txeMaxNumberOfLoops.EditValue = sharedSettings.LinkUpdate.MaximumNumberOfLoops;
            _chkSaveDrawingBeforeUpdate.Checked = sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink;
            _chkNoDialogWhenLoopLimitReached.Checked = sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached;

            // This raises OnRunSqlScriptsOnLoad_CheckedChanged, which enables the edit buttons
            // without regard to ReadOnly.
            _chkRunSqlScriptsOnLoad.Checked = sharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad;

            _chkCloseLoadedDwg.Checked = sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg;
            _chkZoomLoadedDwg.Checked = sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg;
            
            // ReadOnly disables the editors and, below, the two SQL edit buttons.
            if (ReadOnly)
            {
                _chkAllowUpdateLoop.Enabled = false;
                _lblMaxNumberOfLoops.Enabled = false;
                _txeMaxNumberOfLoops.Enabled = false;
                _tbcMaxNumberOfLoops.Enabled = false;
                _chkSaveDrawingBeforeUpdate.Enabled = false;
                _chkNoDialogWhenLoopLimitReached.Enabled = false;

                _chkRunSqlScriptsOnLoad.Enabled = false;

                _chkCloseLoadedDwg.Enabled = false;
                _chkZoomLoadedDwg.Enabled = false;
            }

            _btnEditSqlPid.Enabled = !ReadOnly && _chkRunSqlScriptsOnLoad.Checked;
            _btnEditSqlP3d.Enabled = !ReadOnly && _chkRunSqlScriptsOnLoad.Checked;
        }        

        /// <summary>
        /// The OK button carries DialogResult.OK, so the dialog closes after this handler unless
        /// DialogResult is reset to None.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            PLSettings settings = Manager.Instance.Settings;
            if (settings is null)
            {
                return;
            }

            PLSharedSettings sharedSettings = Manager.Instance.SharedSettings;
            if(sharedSettings is null)
            {
                return;
            }

            // The loop count is validated and stored only while loops are allowed. With the box
            // unchecked, whatever is typed is ignored and the stored maximum keeps its old value.
            if(_chkAllowUpdateLoop.Checked)
            {
                if(!ValidateMaxNumberofLoops())
                {
                    // Resetting DialogResult to None keeps the dialog open so the user can correct
                    // the value.
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            // Each option is assigned only when it differs from the stored value.
            if (sharedSettings.LinkUpdate.AllowUpdateLoops !=_chkAllowUpdateLoop.Checked)
            {
                sharedSettings.LinkUpdate.AllowUpdateLoops = _chkAllowUpdateLoop.Checked;
            }

            if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink != _chkSaveDrawingBeforeUpdate.Checked)
            {
                sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink = _chkSaveDrawingBeforeUpdate.Checked;
            }

            if (sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached != _chkNoDialogWhenLoopLimitReached.Checked)
            {
                sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached = _chkNoDialogWhenLoopLimitReached.Checked;
            }

            if (sharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad != _chkRunSqlScriptsOnLoad.Checked)
            {
                sharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad = _chkRunSqlScriptsOnLoad.Checked;
            }

            if (sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg != _chkCloseLoadedDwg.Checked)
            {
                sharedSettings.DrawingPropertiesUpdate.CloseLoadedDwg = _chkCloseLoadedDwg.Checked;
            }

            if (sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg != _chkZoomLoadedDwg.Checked)
            {
                sharedSettings.DrawingPropertiesUpdate.ZoomLoadedDwg = _chkZoomLoadedDwg.Checked;
            }            

            // The personal settings are always saved. The shared settings are saved only when the
            // form is editable.
            try
            {
                settings.Save(false);

                if (!ReadOnly)
                {
                    sharedSettings.Save(false);
                }
            }
            catch (SettingsException ex)
            {
                // Only SettingsException is handled here, and other exceptions propagate. After
                // the error is shown and logged, both settings objects are reloaded, dropping the
                // in-memory edits. Any reload failure is swallowed, and the dialog still closes
                // with OK.
                string mainInstruction = PlantToolResources.Resources.PlantToolsResources.ErrorText;
                string text = ex.Message;

                GenericDialog.ShowError(659, mainInstruction, text, ex);

                Log.Error(ex.Message, ex);

                try
                {
                    Manager.Instance.LoadSettings();
                    Manager.Instance.LoadSharedSettings();
                }
                catch { }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The label, text box and track bar are enabled exactly when loops are allowed.
        /// </summary>
        private void OnAllowUpdateLoop_CheckedChanged(object sender, EventArgs e)
        {
            _txeMaxNumberOfLoops.Enabled = _chkAllowUpdateLoop.Checked;
            _tbcMaxNumberOfLoops.Enabled = _chkAllowUpdateLoop.Checked;
            _lblMaxNumberOfLoops.Enabled = _chkAllowUpdateLoop.Checked;
        }        

        private void OnEditSqlPid_Click(object sender, EventArgs e)
        {
            // The SQLite check on the P&ID part's database selects which script name
            // GetSqlScriptName returns; isPiping is false for this button.
            bool isSQLite = Manager.Instance.CurrentProjectManager.PnIdProjectPart.Database.IsSQLite();
            EditSqlScript(GetSQLScriptFilePath(isSQLite, isPiping: false));
        }

        private void OnEditSqlP3d_Click(object sender, EventArgs e)
        {
            // The same lookup runs for the piping part, with isPiping set to true.
            bool isSQLite = Manager.Instance.CurrentProjectManager.PipingProjectPart.Database.IsSQLite();
            EditSqlScript(GetSQLScriptFilePath(isSQLite, isPiping: true));
        }

        private void OnRunSqlScriptsOnLoad_CheckedChanged(object sender, EventArgs e)
        {
            // This handler ignores ReadOnly, but in that mode the check box is disabled after
            // Load, so the user cannot change it.
            _btnEditSqlPid.Enabled = _chkRunSqlScriptsOnLoad.Checked;
            _btnEditSqlP3d.Enabled = _chkRunSqlScriptsOnLoad.Checked;
        }

        /// <summary>
        /// Existing file content is loaded into the editor; if the file does not exist, the editor
        /// keeps its own initial text. The content is written back through the zip file manager
        /// only when the editor closes with OK, so Cancel leaves the stored script unchanged.
        /// </summary>
        private static void EditSqlScript(string filePath)
        {
            using (var editSqlForm = new EditSqlForm())
            {
                var fileManager = new PTZipFileManager(PlantApplication.CurrentProject.ProjectFolderPath);

                if (fileManager.FileExists(filePath))
                {
                    string content = fileManager.ReadFileFromZip(filePath);
                    editSqlForm.SqlText = content;
                }

                if (editSqlForm.ShowDialog() == DialogResult.OK)
                {
                    fileManager.AddFileToZip(filePath, editSqlForm.SqlText);
                }
            }
        }

        private string GetSQLScriptFilePath(bool isSQLite, bool isPiping)
        {
            // The path combines the project folder with the script name chosen by database type
            // and project part.
            return System.IO.Path.Combine(PlantApplication.CurrentProject.ProjectFolderPath, PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(isSQLite, isPiping));
        }

        private void OnMaxNumberOfLoops_EditValueChanged(object sender, EventArgs e)
        {
            // Typing in the box and leaving it both go through the same clamp-and-sync routine.
            MaxNumberOfLoops_Validating();
        }

        private void OnMaxNumberOfLoops_BarValueChanged(object sender, EventArgs e)
        {
            // SetMaxNumberOfLoops writes both controls, so a track-bar move also passes through
            // the text box's EditValueChanged handler.
            SetMaxNumberOfLoops(_tbcMaxNumberOfLoops.Value);            
        }

        private void OnMaxNumberOfLoops_Validating(object sender, CancelEventArgs e)
        {
            MaxNumberOfLoops_Validating();
        }

        private void SetMaxNumberOfLoops(int maxNumber)
        {
            // Setting either control raises its change event, so the two controls' handlers also
            // run for each other's updates.
            _txeMaxNumberOfLoops.EditValue = maxNumber;
            _tbcMaxNumberOfLoops.Value = maxNumber;
        }

        private void MaxNumberOfLoops_Validating()
        {
            // A null EditValue leaves the value at 0.
            int iValue = 0;

            if (_txeMaxNumberOfLoops.EditValue != null)
            {
                // The value is clamped to 0..100, which matches the track bar's Maximum of 100.
                // For example, typing 250 puts 100 in both controls, and -5 becomes 0. A value of
                // 0 survives here but is rejected by ValidateMaxNumberofLoops on OK.
                iValue = Convert.ToInt32(_txeMaxNumberOfLoops.EditValue);

                if (iValue > 100)
                {
                    iValue = 100;
                    _txeMaxNumberOfLoops.EditValue = iValue;
                }
                else if (iValue < 0)
                {
                    iValue = 0;
                    _txeMaxNumberOfLoops.EditValue = iValue;
                }
            }

            SetMaxNumberOfLoops(iValue);
        }

        /// <summary>
        /// Handles change of current Autocad skin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Sets skin name according to Autocad skin style
        /// </summary>
        private void SetCurrentSkin()
        {
            string skinName;
            // Inside AutoCAD the skin follows AutoCAD's colour scheme. In the standalone
            // executable it uses the preferred skin if one is set, and otherwise the DevExpress
            // skin.
            if (!AllModuleSettings.IsInsideExe)
            {
                skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
            }
            else if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
            {
                skinName = SkinStyleManager.Instance.PreferedSkin;
            }
            else
            {
                skinName = SkinStyle.DevExpress;
            }

            // This changes UserLookAndFeel.Default, which is process-wide, so other DevExpress
            // forms using the default look and feel change too.
            UserLookAndFeel.Default.SetSkinStyle(skinName);

            Refresh();
        }

        #endregion Event Handler

        #region Help        

        private void OnSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// The F1 key and the title-bar help button both land here.
        /// </summary>
        private void ShowHelp()
        {
            string helpSource = PlantToolResources.Resources.PlantToolsResources.PLSettingsForm_HelpSource;
            try
            {
                // If the help viewer throws, helpSource is handed to Process.Start so the shell
                // can open it. A failure there is ignored, so no error is shown.
                HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(helpSource);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion Help

        #region Designer

        /// <summary>
        /// Detaching the language handler here stops the static event from holding a reference to a
        /// disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: _tlpMain places the tab control across three columns with OK and Cancel
        /// beneath it. The General tab stacks the link-update, SQL-scripting and drawing-property
        /// groups. Event handlers are wired here, which is why the assignments in Load trigger
        /// them. The check boxes default to true and the loop text to "0" until Load copies in the
        /// stored values.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _toolTip = new System.Windows.Forms.ToolTip(components);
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
            _dBufferedTableLayoutPanel2 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedTableLayoutPanel3 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedTableLayoutPanel4 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _languageTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedPanel1 = new FenroNor.PlantToolsCommon.DBufferedPanel();
            _label1 = new System.Windows.Forms.Label();
            _panel3 = new System.Windows.Forms.Panel();
            _radiom_cancelBtn = new System.Windows.Forms.RadioButton();
            _radioButton2 = new System.Windows.Forms.RadioButton();
            _checkBox1 = new System.Windows.Forms.CheckBox();
            _othersPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _dBufferedPanel2 = new FenroNor.PlantToolsCommon.DBufferedPanel();
            _label2 = new System.Windows.Forms.Label();
            _dBufferedTableLayoutPanel5 = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _colorLinePanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
            behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(components);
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
            _tlpLinkUpdate.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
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
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpLinkUpdate.RowStyles.Add(new System.Windows.Forms.RowStyle());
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
            _chkAllowUpdateLoop.CheckedChanged += new System.EventHandler(OnAllowUpdateLoop_CheckedChanged);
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
            _txeMaxNumberOfLoops.EditValueChanged += new System.EventHandler(OnMaxNumberOfLoops_EditValueChanged);
            _txeMaxNumberOfLoops.Validating += new System.ComponentModel.CancelEventHandler(OnMaxNumberOfLoops_Validating);
            // 
            // _tbcMaxNumberOfLoops
            // 
            _tbcMaxNumberOfLoops.Dock = System.Windows.Forms.DockStyle.Fill;
            _tbcMaxNumberOfLoops.EditValue = null;
            _tbcMaxNumberOfLoops.Location = new System.Drawing.Point(57, 19);
            _tbcMaxNumberOfLoops.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            _tbcMaxNumberOfLoops.MinimumSize = new System.Drawing.Size(150, 0);
            _tbcMaxNumberOfLoops.Name = "_tbcMaxNumberOfLoops";
            _tbcMaxNumberOfLoops.Properties.AutoSizeMode = (DevExpress.XtraEditors.Repository.TrackBarAutoSizeMode)2;
            _tbcMaxNumberOfLoops.Properties.LabelAppearance.Options.UseTextOptions = true;
            _tbcMaxNumberOfLoops.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _tbcMaxNumberOfLoops.Properties.Maximum = 100;
            _tbcMaxNumberOfLoops.Properties.TickStyle = System.Windows.Forms.TickStyle.None;
            _tbcMaxNumberOfLoops.Size = new System.Drawing.Size(150, 25);
            _tbcMaxNumberOfLoops.TabIndex = 7;
            _tbcMaxNumberOfLoops.TabStop = false;
            _tbcMaxNumberOfLoops.EditValueChanged += new System.EventHandler(OnMaxNumberOfLoops_BarValueChanged);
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
            _tlpSqlScripting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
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
            _tlpSqlScripting.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpSqlScripting.RowStyles.Add(new System.Windows.Forms.RowStyle());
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
            _chkRunSqlScriptsOnLoad.CheckedChanged += new System.EventHandler(OnRunSqlScriptsOnLoad_CheckedChanged);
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
            _btnEditSqlPid.Click += new System.EventHandler(OnEditSqlPid_Click);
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
            _btnEditSqlP3d.Click += new System.EventHandler(OnEditSqlP3d_Click);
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
            _okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            _okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _okBtn.Location = new System.Drawing.Point(429, 330);
            _okBtn.MinimumSize = new System.Drawing.Size(80, 0);
            _okBtn.Name = "_okBtn";
            _okBtn.Size = new System.Drawing.Size(80, 23);
            _okBtn.TabIndex = 1;
            _okBtn.Text = "OK";
            _okBtn.Click += new System.EventHandler(OnOkBtn_Click);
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
            _cancelBtn.Click += new System.EventHandler(OnCancelBtn_Click);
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
            _dBufferedPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            _checkBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            _dBufferedPanel2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            _colorLinePanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
            Load += new System.EventHandler(OnSettingsForm_Load);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(OnSettingsForm_HelpRequested);
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnSettingsForm_HelpButtonClicked);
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

        #endregion Designer
    }
}
