/*
 * Shows a small borderless, always-on-top dialog that asks for a group name within one category,
 * class and tab of the properties palette. The caller may seed it with the current name through
 * OldGroupName and reads the result from NewGroupName after the dialog returns OK. The OK handler
 * rejects blank names and passes changed names to the validator, which rejects a name by throwing.
 * The constructor subscribes to language-change notifications so the captions can be refreshed,
 * and Dispose removes that subscription.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class AddGroupForm : XtraFormWithHelpButton
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Stays null until OldGroupName is set. In that case every name, including an unchanged
        /// one, goes through the validator.
        /// </summary>
        private string _oldGroupName;

        /// <summary>
        /// The category, class name and tab name are only stored so they can be passed to the
        /// validator, which checks the new group against them.
        /// </summary>
        private readonly PaletteConfigurationCategory _category;

        private readonly string _className;

        private readonly string _tabName;

        private readonly IPaletteConfigurationValidator _validator;

        /// <summary>
        /// Reads the text box directly. Leading and trailing spaces are kept, and whitespace-only
        /// input never gets past the OK check.
        /// </summary>
        public string NewGroupName => _groupTextBox.Text;


        /// <summary>
        /// The property is write-only, and hiding it from designer serialization keeps the designer
        /// from writing a value for it into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OldGroupName
        {
            set
            {
                // A null becomes an empty string. Because blank input is rejected first, an empty
                // old name never matches an accepted name.
                _oldGroupName = value ?? string.Empty;
                _groupTextBox.Text = _oldGroupName;
            }
        }

        public AddGroupForm(
            PaletteConfigurationCategory category,
            string className,
            string tabName,
            IPaletteConfigurationValidator validator)
        {
            // Removing the handler before adding it keeps this instance subscribed at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            Localize();

            _category = category;
            _className = className;
            _tabName = tabName;
            _validator = validator;
        }

        private void Localize()
        {
            _groupLabel.Text = PlantToolsResources.GroupNameColon;
            _okButton.Text = PlantToolsResources.OK;
            _cancelButton.Text = PlantToolsResources.Cancel;

            Text = PlantToolsResources.AddGroupForm_Text;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void OnOkButton_Click(object sender, EventArgs e)
        {
            var groupName = _groupTextBox.Text;

            if (string.IsNullOrWhiteSpace(groupName))
            {
                GenericDialog.ShowError(1092, PlantToolsResources.ErrorText, PlantToolsResources.InvalidGroupName);
                return;
            }

            // string.Equals is ordinal and case-sensitive here. Re-confirming the unchanged name
            // skips validation, but "Pipes" edited to "pipes" is validated as a new name.
            if (!string.Equals(_oldGroupName, groupName))
            {
                try
                {
                    // The validator reports a rejected name by throwing. Its message is shown, and
                    // the dialog stays open with the text intact.
                    _validator.ValidateNewGroup(
                        _category,
                        _className,
                        _tabName,
                        groupName);
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(1093, PlantToolsResources.ErrorText, ex.Message, ex);
                    return;
                }
            }

            // DialogResult is set to OK only after both checks pass, so callers can rely on
            // NewGroupName being non-blank and accepted.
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

            // The form has no system border, so a 2-pixel black rectangle is drawn around its edge
            // on every repaint.
            using (var pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 2))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width, Height);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                // The form must detach from the language event on dispose. Otherwise the event
                // would still reference this form and call Localize on disposed controls.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._groupLabel = new System.Windows.Forms.Label();
            this._groupTextBox = new System.Windows.Forms.TextBox();
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // _groupLabel
            // 
            this._groupLabel.AutoSize = true;
            this._groupLabel.Location = new System.Drawing.Point(12, 9);
            this._groupLabel.Name = "_groupLabel";
            this._groupLabel.Size = new System.Drawing.Size(107, 13);
            this._groupLabel.TabIndex = 0;
            this._groupLabel.Text = "ResXX:_groupName:";
            // 
            // _groupTextBox
            // 
            this._groupTextBox.Location = new System.Drawing.Point(10, 34);
            this._groupTextBox.Name = "_groupTextBox";
            this._groupTextBox.Size = new System.Drawing.Size(180, 20);
            this._groupTextBox.TabIndex = 1;
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(10, 65);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "ResXX:_ok";
            this._okButton.Click += new System.EventHandler(this.OnOkButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(116, 65);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "ResXX:_cancel";
            this._cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
            // 
            // AddGroupForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(200, 100);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._groupTextBox);
            this.Controls.Add(this._groupLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.HelpButton = true;
            this.Name = "AddGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ResXX:New group";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label _groupLabel;
        private System.Windows.Forms.TextBox _groupTextBox;
        private DevExpress.XtraEditors.SimpleButton _okButton;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;
    }
}
