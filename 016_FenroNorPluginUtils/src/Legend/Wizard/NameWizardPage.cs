/*
 * Last wizard page, where the user names the legend configuration and chooses whether it updates
 * on drawing save. Both controls write straight into the shared LegendConfiguration on every
 * change and raise the completion event. The page counts as complete once the name is non-empty.
 * On entry an existing name is shown read-only. On leave, an editable name is checked through the
 * wizard's ExpressToolsUtils, and if that throws, an error dialog appears and navigation is
 * blocked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal class NameWizardPage : LegendConfigWizardPage
    {
        private System.ComponentModel.IContainer components;
        private Label m_nameLbl;
        private TextBox m_nameTextBox;
        private DBufferedTableLayoutPanel m_tableLayoutPanel;
        private CheckBox _UpdateOnDwgSaveCheckBox;

        static private ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        public NameWizardPage(LegendConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it keeps it from being attached twice. Dispose
            // removes it again so the static event no longer points at this page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            // Must follow InitializeComponent, because Localize writes to the controls it creates.
            Localize();
            ControlUtils.SetControlDoubleBuffer(m_tableLayoutPanel);
        }

        public override bool IsCompleted => !string.IsNullOrEmpty(LegendConfig.Name);

        public override string PageName => PlantToolsResources.NamePage_Title;
        /// <summary>
        /// The "5" is fixed text matching this page's last slot in the wizard's list; it does not
        /// use CurrentPageNumber.
        /// </summary>
        public override string PageNumber => "5 " + PlantToolsResources.PageNumberSuffix;

        public override string PageDescription => PlantToolsResources.NamePage_Description;

        /// <summary>
        /// Refreshes the controls from the configuration, then re-raises completion so the host
        /// re-evaluates Next for the current name.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Returning false keeps the wizard on this page. A read-only box holds a name that was
        /// already in the configuration, so validation is skipped.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            if (!m_nameTextBox.ReadOnly)
            {
                try
                {
                    ValidateName();
                }
                catch (Exception ex)
                {
                    ShowError(ex.Message);
                    return false;
                }
            }
            return true;
        }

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

        /// <summary>
        /// Setting Checked or Text fires the change handlers, which write the same values back.
        /// Once ReadOnly is set, nothing on this page clears it.
        /// </summary>
        private void UpdateControls()
        {
            _UpdateOnDwgSaveCheckBox.Checked = LegendConfig.UpdateOnDrawingSave;
            if (!string.IsNullOrEmpty(LegendConfig.Name))
            {
                m_nameTextBox.Text = LegendConfig.Name;
                m_nameTextBox.ReadOnly = true;
            }
        }

        /// <summary>
        /// Clearing the box sets Name to empty, which makes IsCompleted false.
        /// </summary>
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

        /// <summary>
        /// Unhooks the static language event before disposing the components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_tableLayoutPanel = new DBufferedTableLayoutPanel();
            _UpdateOnDwgSaveCheckBox = new CheckBox();
            m_nameTextBox = new TextBox();
            m_nameLbl = new Label();
            m_tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            m_tableLayoutPanel.ColumnCount = 2;
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_tableLayoutPanel.Controls.Add(_UpdateOnDwgSaveCheckBox, 0, 3);
            m_tableLayoutPanel.Controls.Add(m_nameTextBox, 0, 1);
            m_tableLayoutPanel.Controls.Add(m_nameLbl, 0, 0);
            m_tableLayoutPanel.Dock = DockStyle.Fill;
            m_tableLayoutPanel.Location = new Point(0, 0);
            m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            m_tableLayoutPanel.Padding = new Padding(10);
            m_tableLayoutPanel.RowCount = 5;
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_tableLayoutPanel.Size = new Size(301, 150);
            m_tableLayoutPanel.TabIndex = 2;
            // 
            // _UpdateOnDwgSaveCheckBox
            // 
            _UpdateOnDwgSaveCheckBox.AutoSize = true;
            m_tableLayoutPanel.SetColumnSpan(_UpdateOnDwgSaveCheckBox, 2);
            _UpdateOnDwgSaveCheckBox.Dock = DockStyle.Fill;
            _UpdateOnDwgSaveCheckBox.Location = new Point(13, 56);
            _UpdateOnDwgSaveCheckBox.Name = "_UpdateOnDwgSaveCheckBox";
            _UpdateOnDwgSaveCheckBox.Size = new Size(275, 17);
            _UpdateOnDwgSaveCheckBox.TabIndex = 4;
            _UpdateOnDwgSaveCheckBox.Text = "ResXX:Update OnDrawingSave";
            _UpdateOnDwgSaveCheckBox.UseVisualStyleBackColor = true;
            _UpdateOnDwgSaveCheckBox.CheckedChanged += OnUpdateOnDwgSaveCheckBox_CheckedChanged;
            // 
            // m_nameTextBox
            // 
            m_tableLayoutPanel.SetColumnSpan(m_nameTextBox, 2);
            m_nameTextBox.Dock = DockStyle.Fill;
            m_nameTextBox.Location = new Point(13, 26);
            m_nameTextBox.Name = "m_nameTextBox";
            m_nameTextBox.Size = new Size(275, 20);
            m_nameTextBox.TabIndex = 0;
            m_nameTextBox.TextChanged += OnNameTextBox_TextChanged;
            // 
            // m_nameLbl
            // 
            m_nameLbl.AutoSize = true;
            m_nameLbl.Dock = DockStyle.Bottom;
            m_nameLbl.Location = new Point(13, 10);
            m_nameLbl.Name = "m_nameLbl";
            m_nameLbl.Size = new Size(38, 13);
            m_nameLbl.TabIndex = 0;
            m_nameLbl.Text = "ResXX:Name:";
            // 
            // NameWizardPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_tableLayoutPanel);
            Name = "NameWizardPage";
            Size = new Size(301, 150);
            m_tableLayoutPanel.ResumeLayout(false);
            m_tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
