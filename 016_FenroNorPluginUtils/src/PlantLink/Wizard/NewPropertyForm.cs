/*
 * A modal dialog that collects a new property's name, display name and the visible and read-only
 * flags. The display name copies the name as it is typed until the user edits the display name
 * directly. OK is enabled only while both text boxes are non-empty. Clicking OK runs the two
 * injected validators and closes with DialogResult.OK only if neither throws; otherwise the error
 * is shown and logged and the dialog stays open. The form re-localizes its texts whenever the
 * static language-changed event fires, and it unsubscribes from that event in Dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using HelpObjects = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    public class NewPropertyForm : XtraFormWithHelpButton
    {
        readonly IValidator m_nameValidator;
        readonly IValidator m_displayNameValidator;
        /// <summary>
        /// Becomes true the first time the display-name box changes other than through the copy
        /// from the name box. Nothing resets it, so from then on name edits no longer overwrite the
        /// display name.
        /// </summary>
        bool m_userEditedDisplayName;
        /// <summary>
        /// True only while OnPropNameTextBox_TextChanged copies the name into the display-name box,
        /// so that change is not taken for a user edit.
        /// </summary>
        bool m_programaticDisplayNameEditing;

        System.ComponentModel.IContainer components;
        TextBox _propNameTextBox;
        DevExpress.XtraEditors.SimpleButton _okBtn;
        DevExpress.XtraEditors.SimpleButton _cancelBtn;
        Label _propNameLbl;
        DBufferedTableLayoutPanel _tableLayoutPanel;
        CheckBox _visibleChkBox;
        CheckBox _readOnlyChkBox;
        Label _displayNameLbl;
        TextBox _displayNameTextBox;

        static log4net.ILog Log => LogHelper.Log();

        public NewPropertyForm(IValidator nameValidator, IValidator displayNameValidator)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            this.InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            // Localize must run after InitializeComponent because it needs the controls to exist
            // and replaces the designer's literal texts.
            this.Localize();

            m_nameValidator = nameValidator;
            m_displayNameValidator = displayNameValidator;

            // The visible flag defaults to checked and the read-only flag to unchecked.
            _visibleChkBox.Checked = true;
        }

        public string PropertyName => _propNameTextBox.Text;
        public string DisplayName  => _displayNameTextBox.Text;
        public bool   VisibleOption => _visibleChkBox.Checked;
        public bool   ReadOnlyOption=> _readOnlyChkBox.Checked;

        //////////////////////////////////////////////////////////////////////
        void Localize()
        {
            this.Text = HelpObjects.NewPropertyForm_Title;
            _propNameLbl.Text = HelpObjects.NewPropertyForm_Name;
            _displayNameLbl.Text = HelpObjects.NewPropertyForm_DisplayName;
            _visibleChkBox.Text = HelpObjects.NewPropertyForm_VisibleAttribute;
            _readOnlyChkBox.Text = HelpObjects.NewPropertyForm_ReadOnlyAttribute;
            _okBtn.Text = HelpObjects.OK;
            _cancelBtn.Text = HelpObjects.Cancel;
        }

        //////////////////////////////////////////////////////////////////////
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }

        //////////////////////////////////////////////////////////////////////
        void UpdateOkBtnState()
        {
            // A whitespace-only entry counts as non-empty here, so rejecting it is left to the
            // validators.
            _okBtn.Enabled = !string.IsNullOrEmpty(_propNameTextBox.Text)
                &&
                !string.IsNullOrEmpty(_displayNameTextBox.Text);
        }

        [SuppressMessage("CheckIfCodeCanBePortedToOtherPlatforms", "AW0005:Dependency on Windows platform")]
        void OnOkBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Validators report failure by throwing. The name is checked first, so only the
                // first failure is ever reported.
                m_nameValidator.Validate(_propNameTextBox.Text);
                m_displayNameValidator.Validate(_displayNameTextBox.Text);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Because DialogResult is not set and the form is not closed on this path, the
                // user can correct the input and retry.
                GenericDialog.ShowError(
                    233,
                    this,
                    HelpObjects.NewPropertyForm_Title,
                    ex.Message);
                NewPropertyForm.Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        void OnCancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        void OnPropNameTextBox_TextChanged(object sender, EventArgs e)
        {
            this.UpdateOkBtnState();
            // For example, typing "Pump" into an untouched display name makes it "Pump". After the
            // user types "Main pump" into the display box, later name edits leave the display name
            // alone.
            if(!m_userEditedDisplayName)
            {
                try
                {
                    // Setting Text raises TextChanged synchronously. Without this flag, the copy
                    // would mark the display name as edited by the user. The finally block clears
                    // the flag even if the assignment throws.
                    this.m_programaticDisplayNameEditing = true;
                    _displayNameTextBox.Text = _propNameTextBox.Text;
                }
                finally
                {
                    this.m_programaticDisplayNameEditing = false;
                }
            }
        }

        void OnDisplayNameTextBox_TextChanged(object sender, EventArgs e)
        {
            this.UpdateOkBtnState();
            if(!m_programaticDisplayNameEditing)
            {
                this.m_userEditedDisplayName = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Detaching here stops the static event from keeping a reference to this form and
                // calling Localize after it is disposed.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-column, seven-row table. OK is the AcceptButton, so Enter runs
        /// validation, and Cancel is the CancelButton, so Esc closes the form with
        /// DialogResult.Cancel.
        /// </summary>
        void InitializeComponent()
        {
            this._propNameTextBox = new TextBox();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._propNameLbl = new Label();
            this._tableLayoutPanel = new DBufferedTableLayoutPanel();
            this._visibleChkBox = new CheckBox();
            this._readOnlyChkBox = new CheckBox();
            this._displayNameLbl = new Label();
            this._displayNameTextBox = new TextBox();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _propNameTextBox
            // 
            this._tableLayoutPanel.SetColumnSpan(this._propNameTextBox, 3);
            this._propNameTextBox.Dock = DockStyle.Fill;
            this._propNameTextBox.Location = new System.Drawing.Point(13, 29);
            this._propNameTextBox.Name = "_propNameTextBox";
            this._propNameTextBox.Size = new System.Drawing.Size(380, 21);
            this._propNameTextBox.TabIndex = 0;
            this._propNameTextBox.TextChanged += new EventHandler(this.OnPropNameTextBox_TextChanged);
            // 
            // _okBtn
            // 
            this._okBtn.AutoSize = false;
            this._okBtn.Dock = DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(227, 159);
            this._okBtn.MinimumSize = new System.Drawing.Size(80, 0);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(80, 45);
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "OK";
            this._okBtn.Click += new EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.AutoSize = false;
            this._cancelBtn.DialogResult = DialogResult.Cancel;
            this._cancelBtn.Dock = DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(313, 159);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(80, 0);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(80, 45);
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new EventHandler(this.OnCancelBtn_Click);
            // 
            // _propNameLbl
            // 
            this._propNameLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._propNameLbl, 3);
            this._propNameLbl.Dock = DockStyle.Fill;
            this._propNameLbl.Location = new System.Drawing.Point(13, 13);
            this._propNameLbl.Margin = new Padding(3, 3, 3, 0);
            this._propNameLbl.Name = "_propNameLbl";
            this._propNameLbl.Size = new System.Drawing.Size(380, 13);
            this._propNameLbl.TabIndex = 3;
            this._propNameLbl.Text = "Name:";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._cancelBtn, 2, 6);
            this._tableLayoutPanel.Controls.Add(this._propNameTextBox, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._okBtn, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._propNameLbl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._visibleChkBox, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._readOnlyChkBox, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._displayNameLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._displayNameTextBox, 0, 3);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new Padding(10);
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(406, 217);
            this._tableLayoutPanel.TabIndex = 4;
            // 
            // _visibleChkBox
            // 
            this._visibleChkBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._visibleChkBox, 3);
            this._visibleChkBox.Dock = DockStyle.Fill;
            this._visibleChkBox.Location = new System.Drawing.Point(13, 113);
            this._visibleChkBox.Margin = new Padding(3, 10, 3, 3);
            this._visibleChkBox.Name = "_visibleChkBox";
            this._visibleChkBox.Size = new System.Drawing.Size(380, 17);
            this._visibleChkBox.TabIndex = 2;
            this._visibleChkBox.Text = "Visible";
            this._visibleChkBox.UseVisualStyleBackColor = true;
            // 
            // _readOnlyChkBox
            // 
            this._readOnlyChkBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._readOnlyChkBox, 3);
            this._readOnlyChkBox.Dock = DockStyle.Fill;
            this._readOnlyChkBox.Location = new System.Drawing.Point(13, 136);
            this._readOnlyChkBox.Name = "_readOnlyChkBox";
            this._readOnlyChkBox.Size = new System.Drawing.Size(380, 17);
            this._readOnlyChkBox.TabIndex = 3;
            this._readOnlyChkBox.Text = "ReadOnly";
            this._readOnlyChkBox.UseVisualStyleBackColor = true;
            // 
            // _displayNameLbl
            // 
            this._displayNameLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._displayNameLbl, 3);
            this._displayNameLbl.Dock = DockStyle.Fill;
            this._displayNameLbl.Location = new System.Drawing.Point(13, 63);
            this._displayNameLbl.Margin = new Padding(3, 10, 3, 0);
            this._displayNameLbl.Name = "_displayNameLbl";
            this._displayNameLbl.Size = new System.Drawing.Size(380, 13);
            this._displayNameLbl.TabIndex = 6;
            this._displayNameLbl.Text = "DisplayName:";
            // 
            // _displayNameTextBox
            // 
            this._tableLayoutPanel.SetColumnSpan(this._displayNameTextBox, 3);
            this._displayNameTextBox.Dock = DockStyle.Fill;
            this._displayNameTextBox.Location = new System.Drawing.Point(13, 79);
            this._displayNameTextBox.Name = "_displayNameTextBox";
            this._displayNameTextBox.Size = new System.Drawing.Size(380, 21);
            this._displayNameTextBox.TabIndex = 1;
            this._displayNameTextBox.TextChanged += new EventHandler(this.OnDisplayNameTextBox_TextChanged);
            // 
            // NewPropertyForm
            // 
            this.AcceptButton = this._okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.CancelButton = this._cancelBtn;
            this.ClientSize = new System.Drawing.Size(406, 217);
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.Name = "NewPropertyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New property";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
