/*
 * Lets the user choose one of eight legend orientation types, using radio buttons beside preview
 * pictures, and enter a gap value. Both choices are written straight into the LegendConfig exposed
 * by the base page. Each time the page is entered, UpdateControls copies the config's gap and type
 * into the controls. After that, every radio CheckedChanged and gap TextChanged writes back to the
 * config and raises the completed-status event. The page reports itself complete at all times and
 * does nothing on leave, so the config is kept current while the user edits. A static
 * language-changed event, subscribed in the constructor and removed in Dispose, re-runs Localize.
 */
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal class LegendOrientationWizardPage : LegendConfigWizardPage
    {
        private System.ComponentModel.IContainer components;
        private Label m_GapLbl;
        private TextBox m_gapTextBox;
        private DBufferedTableLayoutPanel m_tableLayoutPanel;
        private RadioButton m_URToLL_H_rd;
        private PictureBox m_URLR_Horizontal;
        private PictureBox m_ULRL_Horizontal;
        private RadioButton m_ULToLR_H_rd;
        private PictureBox m_DLRL_Horizontal;
        private PictureBox m_DRLR_Horizontal;
        private RadioButton m_LRToUL_H_rd;
        private RadioButton m_LLToUR_H_rd;
        private RadioButton m_LLToUR_V_rd;
        private RadioButton m_ULToLR_V_rd;
        private RadioButton m_URToLL_V_rd;
        private RadioButton m_LRToUL_V_rd;
        private PictureBox m_RDUD_Vertical;
        private PictureBox m_LUDU_Vertical;
        private PictureBox m_LDUD_Vertical;
        private PictureBox m_RUDU_Vertical;

        private static log4net.ILog Log { get { return LogHelper.Log(); } }
        public LegendOrientationWizardPage(LegendConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it keeps it from being attached twice to the
            // static event, which would otherwise run Localize twice per change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // InitializeComponent must run first, because the steps after it set properties on the
            // controls it creates.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            SetVisualStyle();
            ControlUtils.SetControlDoubleBuffer(m_tableLayoutPanel);
        }

        public override bool IsCompleted => true;
        public override string PageName => PlantToolsResources.LegendOrientationPageName;
        /// <summary>
        /// The page number is the constant 3 followed by the localized suffix.
        /// </summary>
        public override string PageNumber => "3 " + PlantToolsResources.PageNumberSuffix;
        public override string PageDescription => PlantToolsResources.LegendOrientationPageDescription;

        public override void OnEnterWizardPage()
        {
            // Assigning the text and Checked values here fires the page's own change handlers, so
            // the config is rewritten from the controls during entry. For example, a Gap of 2.5
            // becomes "2.5" and is parsed back to 2.5.
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            // No check is made on leave because every edit has already been stored in the config.
            return true;
        }
        private void Localize()
        {
            m_GapLbl.Text = PlantToolsResources.OrientaionGapLbl;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }


        internal void SetVisualStyle()
        {
            m_URLR_Horizontal.Image = PlantToolsResources.LegendOrientation_8;
            // StretchImage scales each preview to fill its 155 by 84 box.
            m_URLR_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;
            m_ULRL_Horizontal.Image = PlantToolsResources.LegendOrientation_3;
            m_ULRL_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;
            m_DLRL_Horizontal.Image = PlantToolsResources.LegendOrientation_4;
            m_DLRL_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;
            m_DRLR_Horizontal.Image = PlantToolsResources.LegendOrientation_7;
            m_DRLR_Horizontal.SizeMode = PictureBoxSizeMode.StretchImage;
            m_LDUD_Vertical.Image = PlantToolsResources.LegendOrientation_6;
            m_LDUD_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;
            m_LUDU_Vertical.Image = PlantToolsResources.LegendOrientation_2;
            m_LUDU_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;
            m_RDUD_Vertical.Image = PlantToolsResources.LegendOrientation_1;
            m_RDUD_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;
            m_RUDU_Vertical.Image = PlantToolsResources.LegendOrientation_5;
            m_RUDU_Vertical.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        private void UpdateControls()
        {
            m_gapTextBox.Text = LegendConfig.LegendOrientation.Gap.ToString();
            // Each orientation type maps to exactly one radio button, and UpdateLegendConfig holds
            // the reverse mapping, so a new type must be added to both methods.
            if (LegendConfig.LegendOrientation.Type == LegendOrientationType.HLeftDown)
            {
                m_LLToUR_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.HLeftUp)
            {
                m_ULToLR_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.HRightDown)
            {
                m_LRToUL_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.HRightUp)
            {
                m_URToLL_H_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.VLeftDown)
            {
                m_LLToUR_V_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.VLeftUp)
            {
                m_ULToLR_V_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.VRightDown)
            {
                m_LRToUL_V_rd.Checked = true;
            }
            else if (LegendConfig.LegendOrientation.Type == LegendOrientationType.VRightUp)
            {
                m_URToLL_V_rd.Checked = true;
            }
            else
            {
                // An unrecognised type checks the HRightUp button. If that button was not already
                // checked, its CheckedChanged handler then stores HRightUp in the config.
                m_URToLL_H_rd.Checked = true;
            }
        }
        private void UpdateLegendConfig()
        {
            // If no button is checked, the config's Type is left as it was.
            if (m_LLToUR_H_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.HLeftDown;
            }
            else if (m_ULToLR_H_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.HLeftUp;
            }
            else if (m_LRToUL_H_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.HRightDown;
            }
            else if (m_URToLL_H_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.HRightUp;
            }
            else if (m_LLToUR_V_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.VLeftDown;
            }
            else if (m_ULToLR_V_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.VLeftUp;
            }
            else if (m_LRToUL_V_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.VRightDown;
            }
            else if (m_URToLL_V_rd.Checked)
            {
                LegendConfig.LegendOrientation.Type = LegendOrientationType.VRightUp;
            }
        }

        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // TryParse uses the current culture and sets gap to 0 when parsing fails, so empty or
            // non-numeric text such as "abc" stores a gap of 0.
            double.TryParse(m_gapTextBox.Text, out var gap);
            LegendConfig.LegendOrientation.Gap = gap;
            RaiseCompletedStatusChangedEvent();
        }

        private void OnRadiobutton_CheckedChanged(object sender, EventArgs e)
        {
            // Switching buttons fires this handler twice, once for the button losing its check and
            // once for the button gaining it. Both calls re-read every button, so the stored type
            // ends up the same.
            UpdateLegendConfig();
            RaiseCompletedStatusChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing here lets the static event stop referencing this page once it is
                // disposed.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The nine-column grid places radio buttons in columns 0, 2, 4 and 6, each beside a
        /// picture in the next column that spans three rows. Horizontal choices sit in rows 1 to 3
        /// and vertical choices in rows 5 to 7, with the gap label and box in rows 9 and 10. The
        /// radio buttons have no text, so the pictures are their only labels. All eight buttons
        /// share one parent, so checking any one unchecks the other seven.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new DBufferedTableLayoutPanel();
            this.m_LLToUR_V_rd = new RadioButton();
            this.m_ULToLR_V_rd = new RadioButton();
            this.m_URToLL_V_rd = new RadioButton();
            this.m_LRToUL_V_rd = new RadioButton();
            this.m_RDUD_Vertical = new PictureBox();
            this.m_LUDU_Vertical = new PictureBox();
            this.m_LDUD_Vertical = new PictureBox();
            this.m_RUDU_Vertical = new PictureBox();
            this.m_DLRL_Horizontal = new PictureBox();
            this.m_DRLR_Horizontal = new PictureBox();
            this.m_LRToUL_H_rd = new RadioButton();
            this.m_LLToUR_H_rd = new RadioButton();
            this.m_URLR_Horizontal = new PictureBox();
            this.m_ULRL_Horizontal = new PictureBox();
            this.m_ULToLR_H_rd = new RadioButton();
            this.m_URToLL_H_rd = new RadioButton();
            this.m_gapTextBox = new TextBox();
            this.m_GapLbl = new Label();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_RDUD_Vertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LUDU_Vertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LDUD_Vertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_RUDU_Vertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DLRL_Horizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DRLR_Horizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_URLR_Horizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ULRL_Horizontal)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.ColumnCount = 9;
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.m_LLToUR_V_rd, 6, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_ULToLR_V_rd, 0, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_URToLL_V_rd, 4, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_LRToUL_V_rd, 2, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_RDUD_Vertical, 7, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_LUDU_Vertical, 5, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_LDUD_Vertical, 3, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_RUDU_Vertical, 1, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_DLRL_Horizontal, 7, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_DRLR_Horizontal, 5, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_LRToUL_H_rd, 6, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_LLToUR_H_rd, 4, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_URLR_Horizontal, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_ULRL_Horizontal, 3, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_ULToLR_H_rd, 2, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_URToLL_H_rd, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_gapTextBox, 0, 10);
            this.m_tableLayoutPanel.Controls.Add(this.m_GapLbl, 0, 9);
            this.m_tableLayoutPanel.Dock = DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.Padding = new Padding(10);
            this.m_tableLayoutPanel.RowCount = 12;
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.Size = new Size(849, 493);
            this.m_tableLayoutPanel.TabIndex = 2;
            // 
            // m_LLToUR_V_rd
            // 
            this.m_LLToUR_V_rd.AutoSize = true;
            this.m_LLToUR_V_rd.Location = new Point(556, 183);
            this.m_LLToUR_V_rd.Name = "m_LLToUR_V_rd";
            this.m_LLToUR_V_rd.Size = new Size(14, 13);
            this.m_LLToUR_V_rd.TabIndex = 7;
            this.m_LLToUR_V_rd.TabStop = true;
            this.m_LLToUR_V_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_ULToLR_V_rd
            // 
            this.m_ULToLR_V_rd.AutoSize = true;
            this.m_ULToLR_V_rd.Location = new Point(13, 183);
            this.m_ULToLR_V_rd.Name = "m_ULToLR_V_rd";
            this.m_ULToLR_V_rd.Size = new Size(14, 13);
            this.m_ULToLR_V_rd.TabIndex = 4;
            this.m_ULToLR_V_rd.TabStop = true;
            this.m_ULToLR_V_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_URToLL_V_rd
            // 
            this.m_URToLL_V_rd.AutoSize = true;
            this.m_URToLL_V_rd.Location = new Point(375, 183);
            this.m_URToLL_V_rd.Name = "m_URToLL_V_rd";
            this.m_URToLL_V_rd.Size = new Size(14, 13);
            this.m_URToLL_V_rd.TabIndex = 6;
            this.m_URToLL_V_rd.TabStop = true;
            this.m_URToLL_V_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_LRToUL_V_rd
            // 
            this.m_LRToUL_V_rd.AutoSize = true;
            this.m_LRToUL_V_rd.Location = new Point(194, 183);
            this.m_LRToUL_V_rd.Name = "m_LRToUL_V_rd";
            this.m_LRToUL_V_rd.Size = new Size(14, 13);
            this.m_LRToUL_V_rd.TabIndex = 5;
            this.m_LRToUL_V_rd.TabStop = true;
            this.m_LRToUL_V_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_RDUD_Vertical
            // 
            this.m_RDUD_Vertical.BorderStyle = BorderStyle.FixedSingle;
            this.m_RDUD_Vertical.Location = new Point(576, 153);
            this.m_RDUD_Vertical.Name = "m_RDUD_Vertical";
            this.m_tableLayoutPanel.SetRowSpan(this.m_RDUD_Vertical, 3);
            this.m_RDUD_Vertical.Size = new Size(155, 84);
            this.m_RDUD_Vertical.TabIndex = 13;
            this.m_RDUD_Vertical.TabStop = false;
            // 
            // m_LUDU_Vertical
            // 
            this.m_LUDU_Vertical.BorderStyle = BorderStyle.FixedSingle;
            this.m_LUDU_Vertical.Location = new Point(395, 153);
            this.m_LUDU_Vertical.Name = "m_LUDU_Vertical";
            this.m_tableLayoutPanel.SetRowSpan(this.m_LUDU_Vertical, 3);
            this.m_LUDU_Vertical.Size = new Size(155, 84);
            this.m_LUDU_Vertical.TabIndex = 12;
            this.m_LUDU_Vertical.TabStop = false;
            // 
            // m_LDUD_Vertical
            // 
            this.m_LDUD_Vertical.BorderStyle = BorderStyle.FixedSingle;
            this.m_LDUD_Vertical.Location = new Point(214, 153);
            this.m_LDUD_Vertical.Name = "m_LDUD_Vertical";
            this.m_tableLayoutPanel.SetRowSpan(this.m_LDUD_Vertical, 3);
            this.m_LDUD_Vertical.Size = new Size(155, 84);
            this.m_LDUD_Vertical.TabIndex = 11;
            this.m_LDUD_Vertical.TabStop = false;
            // 
            // m_RUDU_Vertical
            // 
            this.m_RUDU_Vertical.BorderStyle = BorderStyle.FixedSingle;
            this.m_RUDU_Vertical.Location = new Point(33, 153);
            this.m_RUDU_Vertical.Name = "m_RUDU_Vertical";
            this.m_tableLayoutPanel.SetRowSpan(this.m_RUDU_Vertical, 3);
            this.m_RUDU_Vertical.Size = new Size(155, 84);
            this.m_RUDU_Vertical.TabIndex = 10;
            this.m_RUDU_Vertical.TabStop = false;
            // 
            // m_DLRL_Horizontal
            // 
            this.m_DLRL_Horizontal.BorderStyle = BorderStyle.FixedSingle;
            this.m_DLRL_Horizontal.Location = new Point(576, 33);
            this.m_DLRL_Horizontal.Name = "m_DLRL_Horizontal";
            this.m_tableLayoutPanel.SetRowSpan(this.m_DLRL_Horizontal, 3);
            this.m_DLRL_Horizontal.Size = new Size(155, 84);
            this.m_DLRL_Horizontal.TabIndex = 9;
            this.m_DLRL_Horizontal.TabStop = false;
            // 
            // m_DRLR_Horizontal
            // 
            this.m_DRLR_Horizontal.BorderStyle = BorderStyle.FixedSingle;
            this.m_DRLR_Horizontal.Location = new Point(395, 33);
            this.m_DRLR_Horizontal.Name = "m_DRLR_Horizontal";
            this.m_tableLayoutPanel.SetRowSpan(this.m_DRLR_Horizontal, 3);
            this.m_DRLR_Horizontal.Size = new Size(155, 84);
            this.m_DRLR_Horizontal.TabIndex = 8;
            this.m_DRLR_Horizontal.TabStop = false;
            // 
            // m_LRToUL_H_rd
            // 
            this.m_LRToUL_H_rd.AutoSize = true;
            this.m_LRToUL_H_rd.Location = new Point(556, 63);
            this.m_LRToUL_H_rd.Name = "m_LRToUL_H_rd";
            this.m_LRToUL_H_rd.Size = new Size(14, 13);
            this.m_LRToUL_H_rd.TabIndex = 3;
            this.m_LRToUL_H_rd.TabStop = true;
            this.m_LRToUL_H_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_LLToUR_H_rd
            // 
            this.m_LLToUR_H_rd.AutoSize = true;
            this.m_LLToUR_H_rd.Location = new Point(375, 63);
            this.m_LLToUR_H_rd.Name = "m_LLToUR_H_rd";
            this.m_LLToUR_H_rd.Size = new Size(14, 13);
            this.m_LLToUR_H_rd.TabIndex = 2;
            this.m_LLToUR_H_rd.TabStop = true;
            this.m_LLToUR_H_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_URLR_Horizontal
            // 
            this.m_URLR_Horizontal.BorderStyle = BorderStyle.FixedSingle;
            this.m_URLR_Horizontal.Location = new Point(33, 33);
            this.m_URLR_Horizontal.Name = "m_URLR_Horizontal";
            this.m_tableLayoutPanel.SetRowSpan(this.m_URLR_Horizontal, 3);
            this.m_URLR_Horizontal.Size = new Size(155, 84);
            this.m_URLR_Horizontal.TabIndex = 3;
            this.m_URLR_Horizontal.TabStop = false;
            // 
            // m_ULRL_Horizontal
            // 
            this.m_ULRL_Horizontal.BorderStyle = BorderStyle.FixedSingle;
            this.m_ULRL_Horizontal.Location = new Point(214, 33);
            this.m_ULRL_Horizontal.Name = "m_ULRL_Horizontal";
            this.m_tableLayoutPanel.SetRowSpan(this.m_ULRL_Horizontal, 3);
            this.m_ULRL_Horizontal.Size = new Size(155, 84);
            this.m_ULRL_Horizontal.TabIndex = 5;
            this.m_ULRL_Horizontal.TabStop = false;
            // 
            // m_ULToLR_H_rd
            // 
            this.m_ULToLR_H_rd.AutoSize = true;
            this.m_ULToLR_H_rd.Location = new Point(194, 63);
            this.m_ULToLR_H_rd.Name = "m_ULToLR_H_rd";
            this.m_ULToLR_H_rd.Size = new Size(14, 13);
            this.m_ULToLR_H_rd.TabIndex = 1;
            this.m_ULToLR_H_rd.TabStop = true;
            this.m_ULToLR_H_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_URToLL_H_rd
            // 
            this.m_URToLL_H_rd.AutoSize = true;
            this.m_URToLL_H_rd.Location = new Point(13, 63);
            this.m_URToLL_H_rd.Name = "m_URToLL_H_rd";
            this.m_URToLL_H_rd.Size = new Size(14, 13);
            this.m_URToLL_H_rd.TabIndex = 0;
            this.m_URToLL_H_rd.TabStop = true;
            this.m_URToLL_H_rd.CheckedChanged += new EventHandler(this.OnRadiobutton_CheckedChanged);
            // 
            // m_gapTextBox
            // 
            this.m_tableLayoutPanel.SetColumnSpan(this.m_gapTextBox, 2);
            this.m_gapTextBox.Dock = DockStyle.Fill;
            this.m_gapTextBox.Location = new Point(13, 293);
            this.m_gapTextBox.Name = "m_gapTextBox";
            this.m_gapTextBox.RightToLeft = RightToLeft.Yes;
            this.m_gapTextBox.Size = new Size(175, 20);
            this.m_gapTextBox.TabIndex = 8;
            this.m_gapTextBox.TextChanged += new EventHandler(this.OnNameTextBox_TextChanged);
            // 
            // m_GapLbl
            // 
            this.m_GapLbl.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_GapLbl, 2);
            this.m_GapLbl.Dock = DockStyle.Bottom;
            this.m_GapLbl.Location = new Point(13, 277);
            this.m_GapLbl.Name = "m_GapLbl";
            this.m_GapLbl.Size = new Size(175, 13);
            this.m_GapLbl.TabIndex = 0;
            this.m_GapLbl.Text = "ResXX:Gap:";
            // 
            // LegendOrientationWizardPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "LegendOrientationWizardPage";
            this.Size = new Size(849, 493);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_RDUD_Vertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LUDU_Vertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_LDUD_Vertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_RUDU_Vertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DLRL_Horizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_DRLR_Horizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_URLR_Horizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ULRL_Horizontal)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
