/*
 * Lets the user pick one of eight legend orientations, shown as radio buttons beside preview
 * images, and enter a gap value, writing both straight into LegendConfig.LegendOrientation.
 * Entering the page runs UpdateControls, which copies the config into the controls; checking a
 * radio button runs OnRadiobutton_CheckedChanged, which maps the checked button back to the enum,
 * and editing the gap text parses it into Gap. Each handler then raises the completed-status
 * event, though IsCompleted is fixed at true. Language changes re-run Localize through a static
 * event that the constructor subscribes to and Dispose unsubscribes from.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.Enums ;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Windows.Forms;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal partial class LegendOrientationWizardPage : LegendConfigWizardPage
    {
        private static ILog Log => LogHelper.Log();

        public LegendOrientationWizardPage(LegendConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it keeps the static event at one subscription for
            // this instance; the event holds a reference to the page until Dispose removes it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // InitializeComponent must run before Localize and SetVisualStyle, since both write to
            // controls it creates.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            SetVisualStyle();

            ControlUtils.SetControlDoubleBuffer(m_tableLayoutPanel);
        }

        #region BaseWizardPage Overrides

        /// <summary>
        /// Gets a value indicating whether this page has everything it needs to complete the wizard.
        /// </summary>
        public override bool IsCompleted => true;

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        public override string PageName => PlantToolResources.Resources.PlantToolsResources.LegendOrientationPageName;

        /// <summary>
        /// Gets the page number.
        /// </summary>
        public override string PageNumber => "3 " + PlantToolResources.Resources.PlantToolsResources.PageNumberSuffix;

        /// <summary>
        /// Gets the description of the page.
        /// </summary>
        public override string PageDescription => PlantToolResources.Resources.PlantToolsResources.LegendOrientationPageDescription;

        /// <summary>
        /// Called when the wizard page is about to be shown.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // Pushing config values into the controls fires their TextChanged and CheckedChanged
            // handlers, so the config is written back from the controls during this call.
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Called when the wizard page is about to go hidden.
        /// </summary>
        /// <returns>True if allowed to exit</returns>
        public override bool OnLeaveWizardPage() => true;

        #endregion

        #region Private Methods

        private void Localize()
        {
            // Replaces the placeholder text set in InitializeComponent; only the gap label carries
            // text, while the radio buttons rely on the images.
            m_GapLbl.Text = PlantToolResources.Resources.PlantToolsResources.OrientaionGapLbl;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        internal void SetVisualStyle()
        {
            // StretchImage scales each resource image to its fixed 155 x 84 picture box.
            m_URLR_Horizontal.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_8;
            m_URLR_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;

            m_ULRL_Horizontal.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_3;
            m_ULRL_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;

            m_DLRL_Horizontal.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_4;
            m_DLRL_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;

            m_DRLR_Horizontal.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_7;
            m_DRLR_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;

            m_LDUD_Vertical.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_6;
            m_LDUD_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;

            m_LUDU_Vertical.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_2;
            m_LUDU_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;

            m_RDUD_Vertical.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_1;
            m_RDUD_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;

            m_RUDU_Vertical.Image = PlantToolResources.Resources.PlantToolsResources.LegendOrientation_5;
            m_RUDU_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        private void UpdateControls()
        {
           
            // Setting the text triggers OnNameTextBox_TextChanged, which parses this string back
            // into Gap using the same current culture.
            m_gapTextBox.Text = LegendConfig.LegendOrientation.Gap.ToString();

            // Each enum value maps to exactly one radio button, and UpdateLegendConfig uses the
            // same mapping in reverse; a new orientation must be added to both chains.
            if (LegendConfig.LegendOrientation.Type == LegendOrientationType.LowerLeftToUpperRight_Horizontal)
            {
                m_LLToUR_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.UpperLeftToLowerRight_Horizontal)
            {
                m_ULToLR_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.LowerRightToUpperLeft_Horizontal)
            {
                m_LRToUL_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.UpperRightToLowerLeft_Horizontal)
            {
                m_URToLL_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.LowerLeftToUpperRight_Vartical)
            {
                m_LLToUR_V_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.UpperLeftToLowerRight_Vertical)
            {
                m_ULToLR_V_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.LowerRightToUpperLeft_Vartical)
            {
                m_LRToUL_V_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.UpperRightToLowerLeft_Vertical)
            {
                m_URToLL_V_rd.Checked = true;
            }
            else
            {
                //Default
                m_URToLL_H_rd.Checked = true;
            }

        }

        private void UpdateLegendConfig()
        {
            // All eight buttons share the table layout panel as parent, so WinForms keeps at most
            // one checked. If none is checked, the chain falls through and Type keeps its previous
            // value.
            if (m_LLToUR_H_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.LowerLeftToUpperRight_Horizontal;
            }
            else if (m_ULToLR_H_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.UpperLeftToLowerRight_Horizontal;
            }
            else if (m_LRToUL_H_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.LowerRightToUpperLeft_Horizontal;
            }
            else if (m_URToLL_H_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.UpperRightToLowerLeft_Horizontal;
            }
            else if (m_LLToUR_V_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.LowerLeftToUpperRight_Vartical;
            }
            else if (m_ULToLR_V_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.UpperLeftToLowerRight_Vertical;
            }
            else if (m_LRToUL_V_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.LowerRightToUpperLeft_Vartical;
            }
            else if (m_URToLL_V_rd.Checked == true)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.UpperRightToLowerLeft_Vertical;
            }
        }

        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            double configGapValue;
            // The return value is ignored, so text that fails to parse, such as an empty box or
            // "abc", leaves configGapValue at 0 and sets Gap to 0.
            double.TryParse(m_gapTextBox.Text, out configGapValue);
            LegendConfig.LegendOrientation.Gap = configGapValue;
            RaiseCompletedStatusChangedEvent();
        }

        private void OnRadiobutton_CheckedChanged(object sender, EventArgs e)
        {
            // Switching buttons raises CheckedChanged on both the button being cleared and the one
            // being checked, so this runs twice. Each run reads whichever button is currently
            // checked rather than using the sender.
            UpdateLegendConfig();
            RaiseCompletedStatusChangedEvent();
        }
        
        #endregion
    }
}
