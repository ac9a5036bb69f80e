/*
 * Shows a borderless, always-on-top dialog that asks for a tab name and a group name and closes
 * with OK only when both are filled in and the injected validator accepts the tab name. The OK
 * handler checks, in order: a blank tab name, then a blank group name, then the validator. Any
 * failure shows an error and leaves the dialog open. Callers read TabName and GroupName after the
 * dialog returns OK. Control texts are refreshed whenever the static language-changed event fires.
 * The handler is detached again in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class AddTabForm : XtraFormWithHelpButton
    {
        #region FIELDS

        /// <summary>
        /// Used only when OK is pressed; the category and class name passed in give the context for
        /// checking the new tab name.
        /// </summary>
        private readonly IPaletteConfigurationValidator _validator;
        private readonly PaletteConfigurationCategory _category;
        private readonly string _className;

        #endregion

        #region DESIGN COMPONENTS NEEDED BY MICROSOFT VISUAL STUDIO DESIGNER

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label _groupLabel;
        private TextBox _groupTextBox;
        private SimpleButton _okButton;
        private SimpleButton _cancelButton;
        private TextBox _tabTextBox;
        private Label _tabLabel;

        #endregion

        private static ILog Log => LogHelper.Log();

        public AddTabForm(IPaletteConfigurationValidator validator, PaletteConfigurationCategory category, string className)
        {
            // Removing before adding keeps at most one subscription for this instance. Dispose
            // removes it again so the static event does not keep the closed form reachable.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            // Must run after InitializeComponent, since it writes to the controls created there,
            // which are null before it.
            Localize();
            _validator = validator;
            _category = category;
            _className = className;
        }

        /// <summary>
        /// Returns the raw text box content, untrimmed, so leading or trailing spaces reach the
        /// caller.
        /// </summary>
        public string TabName => _tabTextBox.Text;

        public string GroupName => _groupTextBox.Text;

        private void Localize()
        {
            _tabLabel.Text = PlantToolsResources.TabNameColon;
            _groupLabel.Text = PlantToolsResources.GroupNameColon;
            _okButton.Text = PlantToolsResources.OK;
            _cancelButton.Text = PlantToolsResources.Cancel;
            Text = "GroupNameForm";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnOkButton_Click(object sender, EventArgs e)
        {
            string tabName = _tabTextBox.Text;
            string groupName = _groupTextBox.Text;

            string headline;
            string text;

            // Because the tab check comes first, leaving both boxes blank reports only the tab
            // error. The return skips setting DialogResult, so the dialog stays open.
            if (string.IsNullOrWhiteSpace(tabName))
            {
                const int id = 1094;
                headline = PlantToolsResources.ErrorText;
                text = PlantToolsResources.InvalidTabName;
                GenericDialog.ShowError(id, headline, text);

                return;
            }

            if (string.IsNullOrWhiteSpace(groupName))
            {
                const int id = 1095;
                text = PlantToolsResources.ErrorText;
                headline = PlantToolsResources.InvalidGroupName;
                GenericDialog.ShowError(id, text, headline);

                return;
            }

            try
            {
                // A rejected tab name is signalled by an exception. Any exception's message is
                // shown and logged, and the dialog stays open. The group name is not passed here.
                _validator.ValidateNewTab(_category, _className, tabName);
            }
            catch (Exception exception)
            {
                const int id = 1096;
                headline = PlantToolsResources.ErrorText;
                text = exception.Message;
                Exception ex = exception;
                GenericDialog.ShowError(id, headline, text, ex);

                Log.Error(exception.Message, exception);

                return;
            }

            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // With FormBorderStyle set to None, the form has no frame of its own, so it draws a
            // black outline around its bounds on every paint.
            const int borderThickness = 2;
            using (Pen pen = new Pen(Brushes.Black, borderThickness))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width, Height);
            }
        }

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

        /// <summary>
        /// AcceptButton and CancelButton map Enter to the OK handler and Escape to cancel.
        /// </summary>
        private void InitializeComponent()
        {
            _groupLabel = new Label();
            _groupTextBox = new TextBox();
            _okButton = new SimpleButton();
            _cancelButton = new SimpleButton();
            _tabTextBox = new TextBox();
            _tabLabel = new Label();
            SuspendLayout();
            //
            // _groupLabel
            //
            _groupLabel.AutoSize = true;
            _groupLabel.Location = new Point(12, 63);
            _groupLabel.Name = "_groupLabel";
            _groupLabel.Size = new Size(107, 13);
            _groupLabel.TabIndex = 0;
            _groupLabel.Text = "ResXX:_groupName:";
            //
            // _groupTextBox
            //
            _groupTextBox.Location = new Point(10, 88);
            _groupTextBox.Name = "_groupTextBox";
            _groupTextBox.Size = new Size(180, 20);
            _groupTextBox.TabIndex = 1;
            //
            // _okButton
            //
            _okButton.Location = new Point(10, 119);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(75, 23);
            _okButton.TabIndex = 2;
            _okButton.Text = "ResXX:_ok";
            _okButton.Click += OnOkButton_Click;
            //
            // _cancelButton
            //
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(116, 119);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "ResXX:_cancel";
            _cancelButton.Click += OnCancelButton_Click;
            //
            // _tabTextBox
            //
            _tabTextBox.Location = new Point(10, 36);
            _tabTextBox.Name = "_tabTextBox";
            _tabTextBox.Size = new Size(180, 20);
            _tabTextBox.TabIndex = 1;
            //
            // _tabLabel
            //
            _tabLabel.AutoSize = true;
            _tabLabel.Location = new Point(12, 11);
            _tabLabel.Name = "_tabLabel";
            _tabLabel.Size = new Size(95, 13);
            _tabLabel.TabIndex = 4;
            _tabLabel.Text = "ResXX:_tabName:";
            //
            // AddTabForm
            //
            AcceptButton = _okButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new Size(200, 150);
            Controls.Add(_tabTextBox);
            Controls.Add(_tabLabel);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(_groupTextBox);
            Controls.Add(_groupLabel);
            FormBorderStyle = FormBorderStyle.None;
            HelpButton = true;
            Name = "AddTabForm";
            StartPosition = FormStartPosition.Manual;
            Text = "ResXX:GroupNameForm";
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
