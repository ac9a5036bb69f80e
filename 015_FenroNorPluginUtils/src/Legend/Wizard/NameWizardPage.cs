/*
 * Final wizard page, where the user names the legend configuration and chooses whether it updates
 * on drawing save. Both controls write straight into the shared LegendConfiguration and raise the
 * completion event, and the page counts as complete once the name is non-empty. On entry the
 * controls are filled from the configuration. On leave, an editable name is checked by the
 * utilities object, and a rejected name makes the leave call return false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal partial class NameWizardPage : LegendConfigWizardPage
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        public NameWizardPage(LegendConfigWizard wizard) : base(wizard)
        {
            // Removing before adding keeps exactly one subscription on the static event; removing
            // a handler that is not attached does nothing.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);
            Localize();

            ControlUtils.SetControlDoubleBuffer(m_tableLayoutPanel);
        }

        public override bool IsCompleted { get { return !string.IsNullOrEmpty(LegendConfig.Name); } }

        public override string PageName { get { return PlantToolsResources.NamePage_Title; } }

        /// <summary>
        /// Hard-coded as page 5, which matches this page's last place in the wizard's five-page
        /// list.
        /// </summary>
        public override string PageNumber { get { return "5 " + PlantToolsResources.PageNumberSuffix; } }

        public override string PageDescription { get { return PlantToolsResources.NamePage_Description; } }

        #region Public Methods
        public override void OnEnterWizardPage()
        {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            // A read-only box holds a name loaded from the configuration, and that name is not
            // validated again.
            if (!m_nameTextBox.ReadOnly)
            {
                try
                {
                    ValidateName();
                }
                catch (System.Exception ex)
                {
                    // ValidateLegendConfigName reports a bad name by throwing; the exception's
                    // message is shown and false is returned.
                    ShowError(ex.Message);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Private Methods

        private void Localize()
        {
            m_nameLbl.Text = PlantToolsResources.NamePage_Name;
            _UpdateOnDwgSaveCheckBox.Text = PlantToolsResources.UpdateOnDrawingSaveText;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void ValidateName()
        {
            Wizard.ExpressToolsUtils.ValidateLegendConfigName(LegendConfig.Name);
        }

        private void UpdateControls()
        {
            _UpdateOnDwgSaveCheckBox.Checked = LegendConfig.UpdateOnDrawingSave;

            // With an existing name the box becomes read-only, and nothing here sets ReadOnly back
            // to false. Setting Text fires OnNameTextBox_TextChanged, which writes the same name
            // back into the configuration.
            if (!string.IsNullOrEmpty(LegendConfig.Name))
            {
                m_nameTextBox.Text = LegendConfig.Name;
                m_nameTextBox.ReadOnly = true;
            }
        }

        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            LegendConfig.Name = m_nameTextBox.Text;
            RaiseCompletedStatusChangedEvent();
        }

        private void OnUpdateOnDwgSaveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            LegendConfig.UpdateOnDrawingSave = _UpdateOnDwgSaveCheckBox.Checked;
            RaiseCompletedStatusChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this, the static event would keep a reference to the disposed page and
                // keep calling its handler.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
