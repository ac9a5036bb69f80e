/*
 * Shows the general settings page of the project setup: language, skin (only inside an exe
 * module), automatic update check and connection settings. The constructor builds the controls,
 * localizes them, loads data from the setup control's current tree node and subscribes to
 * language, skin and connection events. UpdateData takes that node as a DataNodePlantToolsGeneral,
 * clones its settings into a working copy on first load and fills the controls from it.
 * Update-flag and connection edits go into the working copy and are reported to the parent setup
 * control. Language and skin choices are applied at once through global managers instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;
using FenroNor.PlantToolLogger;
using DevExpress.XtraEditors;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolResources;

using FenroNor.AcPlant;
using FenroNor.PlantToolsAllModule;

using Resources = FenroNor.PlantToolResources.Resources;
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// Der Inhalt unter Allgemeines Settings - enthält generelle PlanTools-Einstellungen
    /// </summary>
    public partial class PlantProjectSetupControlPlantToolsGeneralContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Supplies the current tree node and receives change notifications; set once in the
        /// constructor.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        private SplitGroupPanel _viewPanel;
        /// <summary>
        /// Assigned only by UpdateData; HasChanges, HasErrors and every handler read it, so they
        /// need UpdateData to have run first.
        /// </summary>
        private DataNodePlantToolsGeneral _dataNode;
        /// <summary>
        /// True while UpdateData fills controls, so the change handlers this triggers do not report
        /// the page as edited.
        /// </summary>
        private bool _isInitInProgress;


        private static ILog Log => LogHelper.Log();


        //Methods -------------------------------
        #region Constructor
        public PlantProjectSetupControlPlantToolsGeneralContent(PlantProjectSetup plantProjectSetupControl, SplitGroupPanel viewPanel)
        {
            // Read before anything else because it decides below whether the proxy group is shown
            // and whether skin changes are followed.
            ModuleKey currModuleKey = plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey;

            _plantProjectSetupControl = plantProjectSetupControl;
            _viewPanel = viewPanel;

            // Must come before Localize and UpdateData, which both use the controls it creates.
            InitializeComponent();

            Localize();
            UpdateData();

            if (currModuleKey == ModuleKey.None)
            {
                _grpProxySettings.Visible = false;
            }
            else
            {
                _grpProxySettings.Visible = true;

                // Detaching before attaching keeps the handler from being registered twice.
                _connectionSettingsControl.ConnectionSettingsChanged -= OnConnectionSettingsChanged;
                _connectionSettingsControl.ConnectionSettingsChanged += OnConnectionSettingsChanged;
            }

            // This is a static event, so it keeps a reference to this instance for as long as the
            // handler stays attached.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
            // Skin changes are followed only in an exe module, the same case in which the skin
            // group is shown.
            if (currModuleKey.IsExe())
            {
                PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
            }
        }
        #endregion

        #region Localization + Event Handling
        private void Localize()
        {
            // The page is borderless content inside another view, so it gets no caption.
            Text = string.Empty;

            LocalizeLanguageControls();
            LocalizeCheckForUpdatesControls();
            LocalizeSkinStyleControls();
            LocalizeConnectionSettingsControl();

            _grpProxySettings.Text = Resources.PlantToolsResources.ProxySettings;
        }


        private void OnConnectionSettingsChanged(object sender, EventArgs e)
        {
            CheckHasErrors();
            CheckIsChanged();
        }


        //Languages Changed
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        //Skins Changed
        private void OnCurrentSkinChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #endregion


        //Properties & Functions -------------------------------
        #region Properties

        private bool IsInsideExe => _plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey.IsExe();
        private bool IsBaseOnly => _plantProjectSetupControl.IsBaseOnly;


        /// <summary>
        /// Copies the connection control's error state into the node; the setter runs only when the
        /// state actually flips, so a notification is raised only on a real change.
        /// </summary>
        private bool CheckHasErrors()
        {
            bool hasError = _connectionSettingsControl.HasErrors;
            if (HasErrors != hasError)
            {
                HasErrors = hasError;
            }
            return hasError;
        }

        private bool CheckIsChanged()
        {
            // Compares the working copy with the stored settings using whatever != the settings
            // type defines; a difference marks the page as changed.
            bool isChanged = (_dataNode.PlantToolsSettingsWorkData != _dataNode.PlantToolsSettings);
            if (HasChanges != isChanged)
            {
                HasChanges = isChanged;
            }

            return isChanged;
        }

        /// <summary>
        /// Hidden from designer serialization because the getter and setter go through _dataNode,
        /// which is set only by UpdateData.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get
            {
                return _dataNode.GetIsChanged();
            }
            set
            {
                _dataNode.SetIsChanged(value);
                RaiseNotifyHasChangesEvent();
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get
            {
                return _dataNode.GetHasError();
            }
            set
            {
                _dataNode.SetHasError(value);
                RaiseNotifyHasChangesEvent();
            }
        }


        #endregion

        #region Functions incl. GUI
        /// <summary>
        /// Nothing is stored here; it always reports success.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }


        public bool UpdateData()
        {
            _isInitInProgress = true;
            // Precondition: the current tree node must be a DataNodePlantToolsGeneral, since the
            // lines below use _dataNode without a null check.
            this._dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodePlantToolsGeneral;


            if (this._dataNode.PlantToolsSettingsWorkData == null)
            {
                // Cloned only when no working copy exists, so edits survive leaving and reopening
                // the page; a null PlantToolsSettings leaves the working copy null.
                this._dataNode.PlantToolsSettingsWorkData = this._dataNode.PlantToolsSettings?.Clone();
            }
            UpdateLanguageData();
            UpdateSkinStyleData();
            UpdateCheckForUpdatesData();
            // The control gets the working copy's ConnectionSettings, so its edits are made on
            // that working copy.
            _connectionSettingsControl.ConnectionSettings = _dataNode.PlantToolsSettingsWorkData.ConnectionSettings;

            _isInitInProgress = false;
            return true;
        }


        #region Connection Settings


        private void LocalizeConnectionSettingsControl()
        {
            _connectionSettingsControl.LocalizeControl();
        }




        #endregion




        #region Language Groupbox

        private void LocalizeLanguageControls()
        {
            _grpLanguage.Text = Resources.PlantToolsResources.Language;
            _cbtLanguageAcad.Text = Resources.PlantToolsResources.Language_Acad;
            _cbtLanguageAcad.ToolTip = Resources.PlantToolsResources.Language_Acad_ToolTip;
            _cbtLanguageEnglish.Text = Resources.PlantToolsResources.Language_English;
            _cbtLanguageGerman.Text = Resources.PlantToolsResources.Language_German;
        }

        private void UpdateLanguageData()
        {
            _cbtLanguageGerman.Visible = true;
            _cbtLanguageGerman.Visible = true;

            // The AutoCAD language option is offered only outside an exe module.
            _cbtLanguageAcad.Visible = !IsInsideExe;

            // Handlers are removed while Checked is set from the language manager, so loading the
            // current language does not trigger a language update.
            _cbtLanguageEnglish.CheckedChanged -= OnLanguage_CheckedChanged;
            _cbtLanguageGerman.CheckedChanged -= OnLanguage_CheckedChanged;
            _cbtLanguageAcad.CheckedChanged -= OnLanguage_CheckedChanged;

            _cbtLanguageEnglish.Checked = (AcPlant.LanguageManager.Instance.CurrentLanguage == PlantToolResources.Language.English);
            _cbtLanguageGerman.Checked = (AcPlant.LanguageManager.Instance.CurrentLanguage == PlantToolResources.Language.German);
            if (!IsInsideExe)
            {
                _cbtLanguageAcad.Checked = AcPlant.LanguageManager.Instance.UseAcadLanguage;
            }

            _cbtLanguageEnglish.CheckedChanged += OnLanguage_CheckedChanged;
            _cbtLanguageGerman.CheckedChanged += OnLanguage_CheckedChanged;
            // Matches the visibility rule above: the hidden AutoCAD option gets no handler inside
            // an exe.
            if (!IsInsideExe)
            {
                _cbtLanguageAcad.CheckedChanged += OnLanguage_CheckedChanged;
            }
        }


        private void OnLanguage_CheckedChanged(object sender, EventArgs e)
        {
            // The three editors share RadioGroupIndex 1, so one switch raises CheckedChanged for
            // the editor being cleared as well; ignoring the cleared sender makes the update run
            // once.
            if (!(sender as CheckEdit).Checked) return;

            if (_cbtLanguageEnglish.Checked)
            {
                if (!IsInsideExe) 
                {
                    AcPlant.LanguageManager.Instance.UseAcadLanguage = false;
                }
                AcPlant.LanguageManager.Instance.PreferredLanguage = PlantToolResources.Language.English;
            }
            else if (_cbtLanguageGerman.Checked)
            {
                if (!IsInsideExe)
                {
                    AcPlant.LanguageManager.Instance.UseAcadLanguage = false;
                }
                AcPlant.LanguageManager.Instance.PreferredLanguage = PlantToolResources.Language.German;
            }
            else if (_cbtLanguageAcad.Checked)
            {
                AcPlant.LanguageManager.Instance.UseAcadLanguage = true;
            }

            // Applied at once through the language manager, not through the working copy, so this
            // choice does not change HasChanges.
            AcPlant.LanguageManager.Instance.UpdateLanguage(true);
        }
        #endregion

        #region Skin Style Groupbox

        private void LocalizeSkinStyleControls()
        {
            this._grpSkinStyle.Text = Resources.PlantToolsResources.SkinStyle;
        }

        private void UpdateSkinStyleData()
        {
            if (this.IsInsideExe)
            {
                _grpSkinStyle.Visible = true;
                InitializeSkinsComboBox();
            }
            else
            {
                _grpSkinStyle.Visible = false;
            }
        }

        private void InitializeSkinsComboBox()
        {
            // Keeps the first non-empty name in skin manager order; the combo is sorted, so this
            // need not be the first entry shown.
            string firstSkin = null;
            _skinsComboBox.Properties.Items.Clear();
            for (int i = 0; i < DevExpress.Skins.SkinManager.Default.Skins.Count; i++)
            {
                string s = DevExpress.Skins.SkinManager.Default.Skins[i].SkinName;
                _skinsComboBox.Properties.Items.Add(s);
                if (string.IsNullOrEmpty(firstSkin))
                {
                    firstSkin = s;
                }
            }
            if (!string.IsNullOrEmpty(AllModuleSettings.PreferredSkinStyle))
            {
                // Setting SelectedItem can raise SelectedIndexChanged when the index changes, so
                // loading the page may reapply the skin.
                _skinsComboBox.SelectedItem = AllModuleSettings.PreferredSkinStyle;
            }
            else
            {
                _skinsComboBox.SelectedItem = firstSkin;
            }

        }

        private void OnSkinsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            object selectedItem = _skinsComboBox.SelectedItem;

            if (selectedItem != null)
            {
                // The chosen skin goes straight to the skin manager and is applied at once,
                // outside the working copy.
                PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin = selectedItem.ToString();

                PlantToolsCommon.SkinStyleManager.Instance.UpdateSkin(true);
            }
        }


        #endregion

        #region Updates Groupbox


        private void LocalizeCheckForUpdatesControls()
        {
            _grpUpdate.Text = Resources.PlantToolsResources.Update;
            _btnUpdate.Text = Resources.PlantToolsResources.CheckForUpdates;
            _cbtUpdate.Text = Resources.PlantToolsResources.AutomaticUpdateCheck;
        }

        private void UpdateCheckForUpdatesData()
        {
            // In a customer develop version the update group is hidden and the working copy's flag
            // is forced to false.
            if (AllModuleSettings.IsCustomerDevelopVersion)
            {
                _grpUpdate.Visible = false;
                this._dataNode.PlantToolsSettingsWorkData.AutomaticUpdateCheck = false;
            }
            else
            {
                _cbtUpdate.Checked = this._dataNode.PlantToolsSettingsWorkData.AutomaticUpdateCheck;
            }
        }


        /// <summary>
        /// Update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckForUpdatesBtn_Click(object sender, EventArgs e)
        {
            // Checked again here, so the button does nothing in a customer develop version.
            if (!AllModuleSettings.IsCustomerDevelopVersion)
            {
                ModuleVersion.CheckInstalledModules(true, _plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey.AsStringKey());
            }
        }


        private void OnUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Writes into the working copy and then notifies; during UpdateData the notification
            // is suppressed by _isInitInProgress.
            this._dataNode.PlantToolsSettingsWorkData.AutomaticUpdateCheck = _cbtUpdate.Checked;

            RaiseNotifyHasChangesEvent();
        }


        #endregion


        /// <summary>
        ///     Benachrichtigen der Applikation, dass Änderungen auf der View vorgenommen wurden - ermöglicht somit 
        ///     das Speichern (falls irrgendwo andsers geändert)
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            // Suppresses notifications while UpdateData fills the controls.
            if (!_isInitInProgress)
            {
                // damit das NotifyHasChanges auch in View ankommt (auf Settings kommts an, weil das oben in DataNodePlantToolsGeneral zugewiesen wird)
                _dataNode.SetIsChanged(true);
                // Because SetIsChanged(true) ran just before, HasChanges read here is true;
                // HasErrors is passed through unchanged.
                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
            }
        }
        #endregion
    }
}
