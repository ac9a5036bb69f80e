/*
 * A wizard page where the user names the spec-driven link configuration. Entering the page fills
 * the text box from SpecDrivenConfig.Name and raises the completion event. Every edit raises it
 * again, and the page counts as complete while the box is non-empty. Leaving passes the typed name
 * to ConfigUtils.ValidateLinkConfigName and writes it to Wizard.Configuration.Name only if no
 * ValidationException is thrown. Otherwise the error message is shown and the user stays on the
 * page.
 */
#region

using System;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantToolLogger;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using log4net;

#endregion

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
    {
    internal class WizardPage17_Name: LinkConfigWizardPage
        {
        #region Private Fields
        private System.ComponentModel.IContainer components;

        private Label   _nameLbl;
        private TextBox _nameTextBox;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        #endregion

        #region Private Properties
        private static ILog Log
            {
            get
                {
                return LogHelper.Log();
                }
            }
        #endregion

        #region Public Constructors

        public WizardPage17_Name(LinkConfigWizard wizard): base(wizard)
            {
            // Removing before adding keeps this instance's handler subscribed only once to the
            // static language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            Localize();
            }

        #endregion

        #region Public Properties

        /// <summary>
        /// Reads the text box, not the configuration, so any non-empty text (even spaces) counts as
        /// complete; full validation waits for OnLeaveWizardPage.
        /// </summary>
        public override bool IsCompleted
            {
            get
                {
                return !string.IsNullOrEmpty(_nameTextBox.Text);
                }
            }

        public override string PageName
            {
            get
                {
                return Resources.PlantToolsResources.NamePage_Title;
                }
            }

        public override string PageDescription
            {
            get
                {
                return Resources.PlantToolsResources.NamePage_Description;
                }
            }

        public override string PageTitle => $"{Wizard.WizardName} ({Resources.PlantToolsResources.SpecDriven})";
        #endregion

        #region Public Methods

        /// <summary>
        /// The explicit raise after UpdateControls lets the wizard see the loaded name's state even
        /// when setting Text did not change it and so fired no TextChanged.
        /// </summary>
        public override void OnEnterWizardPage()
            {
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
            }

        /// <summary>
        /// The project folder, the ".sdc" extension and the configuration's current name are passed
        /// to the validator. Configuration.Name changes only after validation succeeds. Only
        /// ValidationException is caught, so any other exception escapes this method.
        /// </summary>
        public override bool OnLeaveWizardPage()
            {
            try
                {
                ConfigUtils.ValidateLinkConfigName(Wizard.Project.ProjectFolder,
                                                   _nameTextBox.Text, ".sdc",
                                                   Wizard.Configuration.Name);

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

        #region Private Methods

        private void Localize()
            {
            _nameLbl.Text = Resources.PlantToolsResources.NamePage_Name;
            }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
            {
            Localize();
            }

        /// <summary>
        /// ReadOnly is reset on each entry so the name can always be edited on this page.
        /// </summary>
        private void UpdateControls()
            {
            _nameTextBox.Text   = SpecDrivenConfig.Name;
            _nameTextBox.ReadOnly = false;
            }

        /// <summary>
        /// Re-raised on every keystroke so the wizard can re-check IsCompleted as the box becomes
        /// empty or non-empty.
        /// </summary>
        private void OnNameTextBox_TextChanged(object sender, EventArgs e)
            {
            RaiseCompletedStatusChangedEvent();
            }
        #endregion

        #region Control Events

        #region Overrides
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }
        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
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
            _nameLbl.Location = new System.Drawing.Point(13, 10);
            _nameLbl.Name = "_nameLbl";
            _nameLbl.Size = new System.Drawing.Size(38, 13);
            _nameLbl.TabIndex = 0;
            _nameLbl.Text = "Name:";
            // 
            // _nameTextBox
            // 
            _tableLayoutPanel.SetColumnSpan(_nameTextBox, 2);
            _nameTextBox.Dock = DockStyle.Fill;
            _nameTextBox.Location = new System.Drawing.Point(13, 26);
            _nameTextBox.Name = "_nameTextBox";
            _nameTextBox.Size = new System.Drawing.Size(275, 20);
            _nameTextBox.TabIndex = 1;
            _nameTextBox.TextChanged += OnNameTextBox_TextChanged;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_nameTextBox, 0, 1);
            _tableLayoutPanel.Controls.Add(_nameLbl, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new System.Drawing.Size(301, 150);
            _tableLayoutPanel.TabIndex = 2;
            // 
            // WizardPage17_Name
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name                = "WizardPage17_Name";
            Size                = new System.Drawing.Size(301, 150);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        }
    }
