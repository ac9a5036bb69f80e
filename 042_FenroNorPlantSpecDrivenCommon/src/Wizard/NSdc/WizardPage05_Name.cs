using System;

using System.Windows.Forms;
using log4net;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
    /// <summary>
    /// Wizard page for the name of a new link config file.
    /// </summary>
    internal partial class WizardPage05_Name : LinkConfigWizardPage
    {
        /// <summary>
        /// Resolved on every access rather than cached in a field, so each use asks LogHelper for
        /// the logger again.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Constructor for WizardPage05_Name.
        /// </summary>
        /// <param name="wizard"></param>
        public WizardPage05_Name(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Subscribe to language changed events
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler before adding it keeps it from ever being attached twice to
            // this static event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Initialize Component and localize
            InitializeComponent();
            // Runs after InitializeComponent, because the controls it relabels only exist once
            // that call has built them.
            Localize();

        }


        /// <summary>
        /// Determines if the page is completed or not.
        /// </summary>
        public override bool IsCompleted
        {
            // Only an empty or null name counts as incomplete; whitespace passes here and is left
            // to the check made on leaving the page.
            get { return !string.IsNullOrEmpty(_nameTextBox.Text); }
        }

        /// <summary>
        /// Gets the next page's name.
        /// </summary>
        public override string PageName
        {
            get { return PlantToolsResources.NamePage_Title; }
        }

        /// <summary>
        /// Gets the page's description.
        /// </summary>
        public override string PageDescription
        {
            get { return PlantToolsResources.NamePage_Description; }
        }
        
        /// <summary>
        /// Gets the page's title.
        /// </summary>
        public override string PageTitle
        {
            get { return this.Wizard.WizardName + " (" + PlantToolsResources.NonSpecDriven + ")"; }
        }

        /// <summary>
        /// Updates page's controls when the page is displayed.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // Fill controls
            UpdateControls();

            // Tells the wizard the completion state right away, since UpdateControls may have
            // loaded a name that was already filled in.
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Validates in/out data before being replaced by the page being left.
        /// </summary>
        /// <returns></returns>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                // Throws when the name is rejected, and the current configuration name is passed
                // so the file being renamed is not counted as a clash.
                ConfigUtils.ValidateLinkConfigName(this.Wizard.Project.ProjectFolder, _nameTextBox.Text, ".sdc", Wizard.Configuration.Name);

                // Written only once validation has passed, so a rejected name never reaches the
                // configuration.
                this.Wizard.Configuration.Name = this._nameTextBox.Text;

            }
            catch (Exception ex)
            {
                // Any exception from validation is shown to the user, and returning false keeps
                // the wizard on this page.
                ShowError(ex.Message);
                return false;
            }

            return true;
        }

        #region Initialization

        private void Localize()
        {
            _nameLbl.Text = PlantToolsResources.NamePage_Name;
        }

        // Page specific event handler
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #endregion

        #region Actions

        /// <summary>
        /// Updates controls.
        /// </summary>
        private void UpdateControls()
        {
            // Fill controls
            _nameTextBox.Text = Wizard.Configuration.Name;
            _nameTextBox.ReadOnly = false;
        }


        /// <summary>
        /// Fires on every keystroke so the wizard can enable or disable navigation as the box
        /// empties or fills.
        /// </summary>
        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            RaiseCompletedStatusChangedEvent();
        }
        #endregion

    }
}
