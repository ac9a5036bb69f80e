namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using log4net;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Wizard page for selecting type of link config
    /// </summary>
    internal partial class WizardPage01_LinkType : LinkConfigWizardPage
    {
        #region Private Variables

        /// <summary>
        /// Obtain the ILog object
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="wizard">The Wizard</param>
        public WizardPage01_LinkType(LinkConfigWizard wizard) : base(wizard)
        {
            //-------------------------------------------------------
            // Attach events to keep localized strings up to date.
            //

            PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler before adding it keeps exactly one subscription for this page
            // on the static event. The static event also keeps the page referenced for as long as
            // it stays subscribed.
            PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            //
            // Initialize component.
            //
            InitializeComponent();

            //-------------------------------------------------------
            // Apply skin color
            //
            SkinColorHelper.ApplySkinColors(this);

            //-------------------------------------------------------
            // Localize strings.
            //
            Localize();
        }

        #endregion

        #region LinkConfigWizardPage Overrides

        /// <summary>
        /// Gets the name of the wizard page.
        /// </summary>
        /// <value>The name of the page.</value>
        public override string PageName
        {
            get { return PlantToolsResources.LinkTypeWizardPage_Title; }
        }

        /// <summary>
        /// Gets the description for the page.
        /// </summary>
        /// <value>The description.</value>
        public override string PageDescription
        {
            get { return PlantToolsResources.LinkTypeWizardPage_Desc; }
        }

        /// <summary>
        /// Holds the text that should be displayed in the page title area. Used when IsWelcomePage and IsFinishPage return
        /// false.
        /// </summary>
        public override string PageTitle
        {
            // A null title leaves the title area to the wizard, which then shows PageName and
            // PageDescription.
            get { return null; }
        }

        /// <summary>
        /// Called when [enter wizard page].
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // The radio buttons are synced with the configuration before the completed status is
            // raised, so listeners see the final state.
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Called when user leave the wizard page
        /// </summary>
        /// <returns>True if gives permission to leave the page</returns>
        public override bool OnLeaveWizardPage()
        {
            //-------------------------------------------------------
            // If there is no selected configuration file, create a new one based on user selection.
            //
            if ((Wizard.Configuration == null) && (Wizard.Configuration == null))
            {
                //
                // Create Configuration File based on user selection.
                //
                if (_sdcRadioBtn.Checked)
                {
                    // A configuration is created only on the first leave with none selected. Later
                    // leaves reuse it, so the type choice cannot change after that.
                    Wizard.CreateNewConfiguration(PlantProjectConfig.Configs.SpecDrivenConfig.Enums.ConfigurationType
                        .SpecDriven);
                }
                else
                {
                    Wizard.CreateNewConfiguration(PlantProjectConfig.Configs.SpecDrivenConfig.Enums.ConfigurationType
                        .NonSpecDriven);
                }
            }
            // Leaving is never refused; the radio pair always has a selection.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is completed.
        /// </summary>
        public override bool IsCompleted
        {
            // The page is always complete because one of the two options is always preselected.
            get { return true; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Updates the controls.
        /// </summary>
        private void UpdateControls()
        {
            //--------------------------------------------------------
            // if configuration exist, update the controls based on
            // the configuration.
            //
            if (Wizard.Configuration != null)
            {
                //
                // Select radiobox from the configuration.
                //
                _sdcRadioBtn.Checked =
                    (Wizard.Configuration.LinkConfigType ==
                     PlantProjectConfig.Configs.SpecDrivenConfig.Enums.ConfigurationType
                         .SpecDriven);

                // Each button is set from its own comparison. If LinkConfigType matches neither
                // value, both stay unchecked.
                _nsdcRadioBtn.Checked =
                    (Wizard.Configuration.LinkConfigType ==
                     PlantProjectConfig.Configs.SpecDrivenConfig.Enums.ConfigurationType
                         .NonSpecDriven);
                // An existing configuration fixes the link type, so both choices are locked.
                _sdcRadioBtn.Enabled = false;
                _nsdcRadioBtn.Enabled = false;
            }
            else
            {
                //
                // Turn on non-spec driven recommended option.
                //
                _nsdcRadioBtn.Checked = true;
                // New configurations default to the non-spec-driven option.
                _sdcRadioBtn.Checked = false;
            }
        }

        /// <summary>
        /// Localizes this instance.
        /// </summary>
        private void Localize()
        {
            _sdcRadioBtn.Text = PlantToolsResources.LinkTypeWizardPage_SDCOption;
            _nsdcRadioBtn.Text = PlantToolsResources.LinkTypeWizardPage_NSDCOption;
        }

        #endregion

        #region Events

        /// <summary>
        ///  Update the UI to display the new language.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Culture information for the current language</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Raises the <see cref="E:SdcRadioBtnCheckedChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSdcRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // A change of link type can alter which pages follow, so the wizard is told to recount
            // its pages.
            RaisePageNumberChangedEvent();
        }

        /// <summary>
        /// Raises the <see cref="E:NsdcRadioBtnCheckedChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnNsdcRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            RaisePageNumberChangedEvent();
        }
        #endregion
    }
}
