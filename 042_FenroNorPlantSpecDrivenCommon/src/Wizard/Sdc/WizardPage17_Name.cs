/*
 * Lets the user name a spec-driven configuration. On entry the text box is filled from
 * SpecDrivenConfig.Name and the completed status is raised, and every edit raises it again.
 * Leaving validates the typed name against the project folder, the ".sdc" extension and the
 * current configuration name. Only if no ValidationException is thrown is the name copied to
 * Wizard.Configuration.Name; otherwise the message is shown and the wizard stays on the page.
 */
using System;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal partial class WizardPage17_Name : LinkConfigWizardPage
    {
        #region Construction

        private static ILog Log
        { 
            get { return LogHelper.Log(); } 
        }

        public WizardPage17_Name(LinkConfigWizard wizard)
            : base(wizard)
        {
            // The same detach-then-attach pattern guards against a double subscription, and the
            // detach on Disposed releases the static event's reference to this page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            
            InitializeComponent();
            Localize();
        }
        #endregion

        #region ILinkConfigWizardPage interface implementation

        public override bool IsCompleted
        {
            get
            {
                // Only empty text counts as incomplete here. Any other text, spaces included, is
                // left to the validation on leave.
                return !string.IsNullOrEmpty(_nameTextBox.Text);
            }
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.NamePage_Title;
            }
        }
        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.NamePage_Description;
            }
        }

        public override string PageTitle
        {
            get
            {
                return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";
            }
        }

        public override void OnEnterWizardPage()
        {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            try
            {
                // Runs before the assignment, so a name that fails validation never reaches the
                // configuration.
                ConfigUtils.ValidateLinkConfigName(Wizard.Project.ProjectFolder, _nameTextBox.Text, ".sdc", Wizard.Configuration.Name);
                Wizard.Configuration.Name = _nameTextBox.Text;
            }
            catch (ValidationException ex)
            {
                ShowError(ex.Message);
                return false;
            }
            return true;
        }


        #endregion

        #region Private functions
        private void Localize()
        {
            _nameLbl.Text = PlantToolsResources.NamePage_Name;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateControls()
        {
            // Reloaded on every entry, so going back to this page discards text that was typed but
            // never accepted by leaving.
            _nameTextBox.Text = SpecDrivenConfig.Name;
            _nameTextBox.ReadOnly = false; 
        }
        #endregion

        #region Event handlers

        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Keeps the wizard's completed state in step with IsCompleted as the text goes between
            // empty and non-empty.
            RaiseCompletedStatusChangedEvent();
        }
        #endregion
    }
}
