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
    /// <summary>
    /// Presents a dialog which is used to change/add a new tab or group in the project palette configuration
    /// </summary>
    public class AddTabForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// The logger is fetched on every access instead of being cached.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        // The interface for validating user's changes in the configuration
        private readonly IPaletteConfigurationValidator _validator;

        // The category that is in use
        private readonly PaletteConfigurationCategory _category;

        // The name of the class that is edited
        private readonly string _className;

        /// <summary>
        /// Creates a new instance of <see cref="AddTabForm"/> with targeting category and class name
        /// </summary>
        /// <param name="validator">The interface for validating user's changes in the configuration</param>
        /// <param name="category">The configuration category to append/change</param>
        /// <param name="className">The object class name to which the changes are made</param>
        public AddTabForm(IPaletteConfigurationValidator validator, PaletteConfigurationCategory category,
                          string className)
        {
            // Unsubscribing before subscribing keeps the handler from being attached twice to the
            // static event. The form detaches it again in Dispose.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            // Localize runs after InitializeComponent because it overwrites the designer's
            // placeholder texts, which would otherwise stay visible.
            Localize();

            _validator = validator;

            _category = category;

            _className = className;
        }

        /// <summary>
        /// Gets the name of the tab entered by the user
        /// </summary>
        public string TabName => _tabTextBox.Text;

        /// <summary>
        /// Gets the name of the group entered by the user
        /// </summary>
        public string GroupName => _groupTextBox.Text;

        /// <summary>
        /// Localizes the form
        /// </summary>
        private void Localize()
        {
            _tabLabel.Text = PlantToolsResources.TabNameColon;

            _groupLabel.Text = PlantToolsResources.GroupNameColon;

            _okButton.Text = PlantToolsResources.OK;

            _cancelButton.Text = PlantToolsResources.Cancel;

            // not necessary since the form is non-resizable, without the control box
            Text = "GroupNameForm";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Re-applies every resource string, so controls added later need their text set in
            // Localize to follow a language switch.
            Localize();
        }

        private void OnOkButton_Click(object sender, EventArgs e)
        {
            string tabName = _tabTextBox.Text;

            string groupName = _groupTextBox.Text;

            // Whitespace-only names are rejected as well as empty ones. The dialog stays open, so
            // the user can correct the value.
            if (string.IsNullOrWhiteSpace(tabName))
            {
                // Each failure path passes its own numeric id to the error dialog: 1094, 1095 and
                // 1096.
                const int id = 1094;

                string caption = PlantToolsResources.ErrorText;

                string message = PlantToolsResources.InvalidTabName;

                GenericDialog.ShowError(id, caption, message);

                return;
            }

            if (string.IsNullOrWhiteSpace(groupName))
            {
                const int id = 1095;

                string caption = PlantToolsResources.ErrorText;

                string message = PlantToolsResources.InvalidGroupName;

                GenericDialog.ShowError(id, caption, message);

                return;
            }

            // Only the tab name is checked by the validator. The group name is only required to be
            // non-blank.
            try
            {
                // check that such a tab name already exists, if so throw meaningful exception
                _validator.ValidateNewTab(_category, _className, tabName);
            }
            catch (Exception ex)
            {
                const int id = 1096;

                string caption = PlantToolsResources.ErrorText;

                string message = ex.Message;

                GenericDialog.ShowError(id, caption, message, ex);

                Log.Error(ex.Message, ex);

                return;
            }

            // Setting DialogResult to OK is what tells the caller to read TabName and GroupName.
            // The texts are passed on untrimmed.
            DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// The designer also assigns DialogResult.Cancel to this button and makes it the form's
        /// CancelButton, so Escape closes the dialog the same way.
        /// </summary>
        private void OnCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // draw a dark border around the dialog
            using (Pen redPen = new Pen(Brushes.Black, 2))
            {
                // The form has no border style, so this rectangle is its only visible edge. Half
                // of the 2-pixel pen falls outside the client area.
                e.Graphics.DrawRectangle(redPen, 0, 0, Width, Height);
            }
        }

        #region Generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _groupLabel;
        private System.Windows.Forms.TextBox _groupTextBox;
        private DevExpress.XtraEditors.SimpleButton _okButton;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;
        private System.Windows.Forms.TextBox _tabTextBox;
        private System.Windows.Forms.Label _tabLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this._tabTextBox = new System.Windows.Forms.TextBox();
            this._tabLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _groupLabel
            // 
            this._groupLabel.AutoSize = true;
            this._groupLabel.Location = new System.Drawing.Point(12, 63);
            this._groupLabel.Name = "_groupLabel";
            this._groupLabel.Size = new System.Drawing.Size(107, 13);
            this._groupLabel.TabIndex = 0;
            this._groupLabel.Text = "ResXX:_groupName:";
            // 
            // _groupTextBox
            // 
            this._groupTextBox.Location = new System.Drawing.Point(10, 88);
            this._groupTextBox.Name = "_groupTextBox";
            this._groupTextBox.Size = new System.Drawing.Size(180, 20);
            this._groupTextBox.TabIndex = 1;
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(10, 119);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "ResXX:_ok";
            this._okButton.Click += new System.EventHandler(this.OnOkButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(116, 119);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "ResXX:_cancel";
            this._cancelButton.Click += new System.EventHandler(this.OnCancelButton_Click);
            // 
            // _tabTextBox
            // 
            this._tabTextBox.Location = new System.Drawing.Point(10, 36);
            this._tabTextBox.Name = "_tabTextBox";
            this._tabTextBox.Size = new System.Drawing.Size(180, 20);
            this._tabTextBox.TabIndex = 1;
            // 
            // _tabLabel
            // 
            this._tabLabel.AutoSize = true;
            this._tabLabel.Location = new System.Drawing.Point(12, 11);
            this._tabLabel.Name = "_tabLabel";
            this._tabLabel.Size = new System.Drawing.Size(95, 13);
            this._tabLabel.TabIndex = 4;
            this._tabLabel.Text = "ResXX:_tabName:";
            // 
            // AddTabForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(200, 150);
            this.Controls.Add(this._tabTextBox);
            this.Controls.Add(this._tabLabel);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._groupTextBox);
            this.Controls.Add(this._groupLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.HelpButton = true;
            this.Name = "AddTabForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ResXX:GroupNameForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
