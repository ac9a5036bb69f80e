/*
 * The wizard page where the link type is chosen, either a spec-driven class or a class that is not
 * spec driven. On entry the page shows the type of an existing configuration and locks both
 * options; with no configuration it preselects the non-spec-driven option. When the page is left
 * without an existing configuration, the wizard creates a new one of the checked type. Toggling
 * either option raises the page-number event.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using System;
using System.Windows.Forms;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    internal partial class WizardPage01_LinkType : LinkConfigWizardPage
    {
        #region Constructors

        public WizardPage01_LinkType(LinkConfigWizard wizard)
            : base(wizard)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            PlantToolsCommon.SkinColorHelper.ApplySkinColors(this);
            Localize();
        }

        #endregion

        #region Properties

        private static ILog Log => LogHelper.Log();

        public override string PageName => PlantToolsResources.LinkTypeWizardPage_Title;

        public override string PageDescription => PlantToolsResources.LinkTypeWizardPage_Desc;

        public override string PageTitle => null;

        /// <summary>
        /// Refreshes the radio buttons before announcing the completed status. Because IsCompleted
        /// is always true, the user can move on from this page at once.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// An existing configuration is never replaced here. Only when none exists does leaving the
        /// page create one, and the page always allows leaving.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            if (Wizard.Configuration == null && Wizard.Configuration == null)
            {
                if (_sdcRadioBtn.Checked)
                    Wizard.CreateNewConfiguration(ConfigurationType.SpecDrivenClass);
                else
                    Wizard.CreateNewConfiguration(ConfigurationType.NotSpecDrivenClass);
            }

            return true;
        }

        public override bool IsCompleted { get; } = true;

        #endregion

        #region Event handlers

        /// <summary>
        /// With a configuration present, each radio button mirrors its LinkConfigType and both are
        /// disabled, so the type cannot change after creation. Otherwise the non-spec-driven option
        /// is checked by default.
        /// </summary>
        private void UpdateControls()
        {
            if (Wizard.Configuration != null)
            {
                _sdcRadioBtn.Checked = Wizard.Configuration.LinkConfigType == ConfigurationType.SpecDrivenClass;
                _nsdcRadioBtn.Checked = Wizard.Configuration.LinkConfigType == ConfigurationType.NotSpecDrivenClass;
                _sdcRadioBtn.Enabled = false;
                _nsdcRadioBtn.Enabled = false;
            }

            else
            {
                _nsdcRadioBtn.Checked = true;
                _sdcRadioBtn.Checked = false;
            }
        }

        private void Localize()
        {
            _sdcRadioBtn.Text = PlantToolsResources.LinkTypeWizardPage_SDCOption;
            _nsdcRadioBtn.Text = PlantToolsResources.LinkTypeWizardPage_NSDCOption;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }


        /// <summary>
        /// Each CheckedChanged handler only raises the page-number event, so a change of selection
        /// is reported whichever button raised it.
        /// </summary>
        private void OnSdcRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            RaisePageNumberChangedEvent();
        }

        private void OnNsdcRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            RaisePageNumberChangedEvent();
        }

        #endregion
    }
}
