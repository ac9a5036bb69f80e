/*
 * Lets the user choose one of four link types for the wizard's LinkConfig using radio buttons.
 * When the page is entered, UpdateControls sets the buttons from the config's data source type and
 * its current link type. A CheckedChanged on any of the four buttons runs UpdateLinkConfig, which
 * writes the checked button back to LinkConfig.LinkType. The page subscribes to a static
 * language-changed event so it can re-run Localize, and the designer's Dispose removes that
 * subscription.
 */
using System;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.ElriTor.ExternalData;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    partial class LinkTypeWizardPage : LinkConfigWizardPage
    {
        #region Private Properties

        private static ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        #endregion

        #region Constructors

        public LinkTypeWizardPage(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it leaves this instance with one subscription, so
            // Localize does not run twice for a single language change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            // InitializeComponent must run before Localize, because Localize assigns text to the
            // controls it creates.
            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Any state of the buttons maps to some link type, so this page never holds the wizard
        /// back.
        /// </summary>
        public override bool IsCompleted
        {
            get { return true; }
        }

        public override string PageName
        {
            get { return PlantToolResources.Resources.PlantToolsResources.LinkTypePage_Title; }
        }

        public override string PageNumber
        {
            get { return string.Empty; }
        }

        public override string PageDescription
        {
            get { return PlantToolResources.Resources.PlantToolsResources.LinkTypePage_Description; }
        }

        /// <summary>
        /// The controls are resynced from LinkConfig each time the page is shown, so changes made
        /// to LinkConfig on other pages show up here.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        public override bool OnLeaveWizardPage()
        {
            return true;
        }

        #endregion

        #region Private Method

        private void Localize()
        {
            _extensionRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_ExtensionLinkType;
            _extensionDescLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_ExtensionLinkTypeDescription;
            _sourceRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_SourceLinkType;
            _sourceDescrLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_SourceLinkTypeDescription;


            _acadPropsRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_AcadPropertiesLinkType;
            _acadPropsDescrLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_AcadPropertiesLinkTypeDescription;
            _dwgPropsRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_DrawingPropertiesLinkType;
            _dwgPropsDescrLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkTypePage_DrawingPropertiesLinkTypeDescription;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateControls()
        {
            // Only P3dPnid and Excel sources set the radio buttons; for any other source type the
            // buttons keep whatever state they had. Only Excel disables the extension button.
            _extensionRadioBtn.Enabled = true;
            // Assigning Checked raises CheckedChanged, which runs UpdateLinkConfig, so
            // LinkConfig.LinkType can be rewritten from the buttons while these lines execute.
            switch (this.LinkConfig.DataSource.DataSourceType)
            {
                case DataSourceType.P3dPnid:
                    _extensionRadioBtn.Checked = this.LinkConfig.LinkType == LinkConfigType.Extension;
                    _sourceRadioBtn.Checked = this.LinkConfig.LinkType == LinkConfigType.Source;
                    _acadPropsRadioBtn.Checked = this.LinkConfig.LinkType == LinkConfigType.AcadProperties;
                    _dwgPropsRadioBtn.Checked = this.LinkConfig.LinkType == LinkConfigType.DrawingProperties;
                    break;

                case DataSourceType.Excel:
                    _extensionRadioBtn.Enabled = false;
                    // Any link type other than AcadProperties or DrawingProperties selects the
                    // source button. For example, a stored Extension type on an Excel source shows
                    // Source checked.
                    if (this.LinkConfig.LinkType == LinkConfigType.AcadProperties)
                    {
                        _acadPropsRadioBtn.Checked = true;
                    }
                    else if (this.LinkConfig.LinkType == LinkConfigType.DrawingProperties)
                    {
                        _dwgPropsRadioBtn.Checked = true;
                    }
                    else
                    {
                        _sourceRadioBtn.Checked = true;
                    }
                    break;
                default:
                    break;
            }
        }

        private void UpdateLinkConfig()
        {
            // Source is the result when no button is checked.
            LinkConfigType linkConfigType = LinkConfigType.Source;
            if (_extensionRadioBtn.Checked)
            {
                linkConfigType = LinkConfigType.Extension;
            }
            else if (_sourceRadioBtn.Checked)
            {
                linkConfigType = LinkConfigType.Source;
            }
            else if (_acadPropsRadioBtn.Checked)
            {
                linkConfigType = LinkConfigType.AcadProperties;
            }
            else if (_dwgPropsRadioBtn.Checked)
            {
                linkConfigType = LinkConfigType.DrawingProperties;
            }

            // The setter is called only when the type actually differs, so an unchanged selection
            // leaves LinkConfig untouched.
            if (linkConfigType != LinkConfig.LinkType)
            {
                LinkConfig.LinkType = linkConfigType;
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// All four buttons share this handler. Clicking one button can raise the event for both
        /// the unchecked and the checked button, but UpdateLinkConfig reads all four buttons rather
        /// than the sender, so the outcome is the same whichever button raised it.
        /// </summary>
        private void OnLinkTypeRadioBtn_Checked_Changed(object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }

        #endregion
    }
}
