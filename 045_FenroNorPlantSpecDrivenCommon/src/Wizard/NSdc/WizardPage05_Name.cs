/*
 * Wizard page that collects the name of a non spec driven link configuration. On entering, it
 * loads the configuration's current name into the text box and reports the page's completion
 * status, which it reports again on every text change. On leaving, it validates the typed name
 * against the project folder, the ".sdc" extension and the current configuration name. Only a name
 * that passes is written back to the configuration.
 */
namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using log4net;

    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;

    /// <summary>
    /// Wizard page where the name of a non spec driven link configuration is entered.
    /// </summary>
    internal class WizardPage05_Name : LinkConfigWizardPage
    {
        private System.ComponentModel.IContainer components;
        private Label _nameLbl;
        private TextBox _nameTextBox;
        private DBufferedTableLayoutPanel _tableLayoutPanel;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public WizardPage05_Name(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it keeps it from being attached twice to the
            // static language event.
            PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            Localize();
        }

        public override bool IsCompleted
        {
            // Whitespace-only text counts as complete here; only an empty box blocks completion.
            get { return !string.IsNullOrEmpty(_nameTextBox.Text); }
        }

        public override string PageName
        {
            get { return PlantToolsResources.NamePage_Title; }
        }

        public override string PageDescription
        {
            get { return PlantToolsResources.NamePage_Description; }
        }

        public override string PageTitle
        {
            get { return Wizard.WizardName + " (" + PlantToolsResources.NonSpecDriven + ")"; }
        }

        public override void OnEnterWizardPage()
        {
            UpdateControls();
            // Raised explicitly because setting the same text again fires no TextChanged, so the
            // wizard would otherwise miss the status of the loaded name.
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            try
            {
                // Any exception thrown here, such as for a rejected name, is caught below. The
                // configuration name then stays unchanged and the method returns false.
                ConfigUtils.ValidateLinkConfigName(Wizard.Project.ProjectFolder, _nameTextBox.Text, ".sdc", Wizard.Configuration.Name);
                Wizard.Configuration.Name = _nameTextBox.Text;
            }
            catch (Exception e)
            {
                ShowError(e.Message);
                return false;
            }

            return true;
        }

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
            _nameTextBox.Text = Wizard.Configuration.Name;
            _nameTextBox.ReadOnly = false;
        }

        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
        {
            RaiseCompletedStatusChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _nameLbl = new Label();
            _nameTextBox = new TextBox();
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            //
            // _nameLbl
            //
            _nameLbl.AutoSize = true;
            _nameLbl.Dock = DockStyle.Bottom;
            _nameLbl.Location = new Point(13, 10);
            _nameLbl.Name = "_nameLbl";
            _nameLbl.Size = new Size(38, 13);
            _nameLbl.TabIndex = 0;
            _nameLbl.Text = "Name:";
            //
            // _nameTextBox
            //
            _tableLayoutPanel.SetColumnSpan(_nameTextBox, 2);
            _nameTextBox.Dock = DockStyle.Fill;
            _nameTextBox.Location = new Point(13, 26);
            _nameTextBox.Name = "_nameTextBox";
            _nameTextBox.Size = new Size(275, 20);
            _nameTextBox.TabIndex = 1;
            _nameTextBox.TextChanged += new EventHandler(OnNameTextBox_TextChanged);
            //
            // _tableLayoutPanel
            //
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_nameTextBox, 0, 1);
            _tableLayoutPanel.Controls.Add(_nameLbl, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(301, 150);
            _tableLayoutPanel.TabIndex = 2;
            //
            // WizardPage05_Name
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "WizardPage05_Name";
            Size = new Size(301, 150);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
