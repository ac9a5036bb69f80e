/*
 * Wizard page where the user names a link configuration and sets its UseInPDM flag. Entering the
 * page copies the name and the flag from the wizard's LinkConfig into the controls. Typing copies
 * the text into _linkConfigName and re-raises the completed status, which is true whenever the
 * name isn't empty. Leaving the page validates the name against the project folder, unless an edit
 * kept the original name. Only when that succeeds are both values written back to LinkConfig.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolsCommon;
using log4net;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    internal partial class NameWizardPage : LinkConfigWizardPage
    {
        #region Attributes

        /// <summary>
        /// Mirrors the text box. It is kept in step by OnNameTextBox_TextChanged and
        /// UpdateControls, and OnLeaveWizardPage writes it to LinkConfig.Name.
        /// </summary>
        private string _linkConfigName;

        #endregion

        #region Properties

        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion

        /// <summary>
        /// Creates the wizard page and sets the correct field when the page decides its
        /// completed.
        /// </summary>
        /// <param name="wizard">Wizard to which the page belongs</param>
        public NameWizardPage(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it leaves this instance with at most one
            // subscription to the language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // The controls must exist before skinning and Localize set their colours and text.
            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);
            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        #region Base class (LinkConfigWizardPage) related

        public override bool IsCompleted
        {
            get
            {
                // Only emptiness counts here. Whether the name is valid is checked when the user
                // leaves the page.
                return !string.IsNullOrEmpty(_linkConfigName);
            }
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.NamePage_Title;
            }
        }

        public override string PageNumber
        {
            get
            {
                return string.Empty;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.NamePage_Description;
            }
        }

        public override void OnEnterWizardPage()
        {
            //Initialize the page from the LinkConfig object
            UpdateControls();
            // Raised after UpdateControls, so the wizard sees a name that was loaded from
            // LinkConfig as completed.
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            // When the box is read-only, the name is taken as it is and no validation runs.
            if (_nameTextBox.ReadOnly == false)
            {
                //Validate the Name!
                try
                {
                    //check if nothing is editted at the Name!
                    //if something changed then make sure that it is valid!
                    bool needToCheckNameValidity = true;
                    if (Wizard.IsEdit)
                    {
                        needToCheckNameValidity = false;
                        // In edit mode the name is checked again only if it changed or either side
                        // is empty. Editing "A" and leaving it as "A" skips the check, while
                        // renaming it to "B" validates "B".
                        if (string.IsNullOrEmpty(LinkConfig.Name) || string.IsNullOrEmpty(_linkConfigName) || LinkConfig.Name.Equals(_linkConfigName) == false)
                        {
                            needToCheckNameValidity = true;
                        }
                    }

                    if (needToCheckNameValidity)
                    {
                        ValidateName();
                    }
                }
                catch (ValidationException ex)
                {
                    // Returns false to keep the user on this page. The writes below are skipped,
                    // so LinkConfig stays unchanged.
                    ShowError(ex.Message);
                    return false;
                }
            }

            LinkConfig.UseInPDM = _chkUseInPDM.Checked;
            LinkConfig.Name = _linkConfigName;
            return true;
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Localizes the control
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
        private void Localize()
        {
            _nameLbl.Text = PlantToolResources.Resources.PlantToolsResources.NamePage_Name;
        }

        /// <summary>
        /// Handles the language changed event
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #endregion

        #region Logic

        /// <summary>
        /// Validates the name.
        /// </summary>
        /// <exception cref="ValidationException">If name is invalid.</exception>
        private void ValidateName()
        {
            // Throws ValidationException for an invalid name. OnLeaveWizardPage catches it and
            // shows the message.
            LinkConfiguration.ValidateLinkConfigName(Wizard.Project.ProjectFolder, _linkConfigName);
        }

        /// <summary>
        /// Update controls
        /// </summary>
        private void UpdateControls()
        {
            // When LinkConfig has no name, the controls keep what they have, so the check box
            // stays at its designer default of checked.
            if(string.IsNullOrEmpty(LinkConfig.Name) == false)
            {
                // Setting Text fires TextChanged, which assigns _linkConfigName again and raises
                // the completed event.
                _nameTextBox.Text = _linkConfigName = LinkConfig.Name;
                _nameTextBox.ReadOnly = false;
                _chkUseInPDM.Checked = LinkConfig.UseInPDM;
            }
        }

        #endregion

        #region Control Event handling

        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            _linkConfigName = _nameTextBox.Text;
            RaiseCompletedStatusChangedEvent();
        }

        #endregion
    }
}
