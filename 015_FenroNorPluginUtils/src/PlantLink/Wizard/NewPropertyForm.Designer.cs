namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    partial class NewPropertyForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._propNameTextBox = new System.Windows.Forms.TextBox();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._propNameLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._visibleChkBox = new System.Windows.Forms.CheckBox();
            this._readOnlyChkBox = new System.Windows.Forms.CheckBox();
            this._displayNameLbl = new System.Windows.Forms.Label();
            this._displayNameTextBox = new System.Windows.Forms.TextBox();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // _propNameTextBox
            // 
            this._tableLayoutPanel.SetColumnSpan(this._propNameTextBox, 3);
            this._propNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propNameTextBox.Location = new System.Drawing.Point(13, 29);
            this._propNameTextBox.Name = "_propNameTextBox";
            this._propNameTextBox.Size = new System.Drawing.Size(380, 21);
            this._propNameTextBox.TabIndex = 0;
            this._propNameTextBox.TextChanged += new System.EventHandler(this.OnPropNameTextBox_TextChanged);

            // 
            // _okBtn
            // 
            this._okBtn.AutoSize = false;
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(227, 159);
            this._okBtn.MinimumSize = new System.Drawing.Size(80, 0);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(80, 45);
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "OK";
            this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.AutoSize = false;
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(313, 159);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(80, 0);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(80, 45);
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _propNameLbl
            // 
            this._propNameLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._propNameLbl, 3);
            this._propNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propNameLbl.Location = new System.Drawing.Point(13, 13);
            this._propNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._propNameLbl.Name = "_propNameLbl";
            this._propNameLbl.Size = new System.Drawing.Size(380, 13);
            this._propNameLbl.TabIndex = 3;
            this._propNameLbl.Text = "Name:";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._cancelBtn, 2, 6);
            this._tableLayoutPanel.Controls.Add(this._propNameTextBox, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._okBtn, 1, 6);
            this._tableLayoutPanel.Controls.Add(this._propNameLbl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._visibleChkBox, 0, 4);
            this._tableLayoutPanel.Controls.Add(this._readOnlyChkBox, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._displayNameLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._displayNameTextBox, 0, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(406, 217);
            this._tableLayoutPanel.TabIndex = 4;
            // 
            // _visibleChkBox
            // 
            this._visibleChkBox.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._visibleChkBox, 3);
            this._visibleChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._visibleChkBox.Location = new System.Drawing.Point(13, 113);
            this._visibleChkBox.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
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
            this._readOnlyChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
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
            this._displayNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._displayNameLbl.Location = new System.Drawing.Point(13, 63);
            this._displayNameLbl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._displayNameLbl.Name = "_displayNameLbl";
            this._displayNameLbl.Size = new System.Drawing.Size(380, 13);
            this._displayNameLbl.TabIndex = 6;
            this._displayNameLbl.Text = "DisplayName:";
            // 
            // _displayNameTextBox
            // 
            this._tableLayoutPanel.SetColumnSpan(this._displayNameTextBox, 3);
            this._displayNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._displayNameTextBox.Location = new System.Drawing.Point(13, 79);
            this._displayNameTextBox.Name = "_displayNameTextBox";
            this._displayNameTextBox.Size = new System.Drawing.Size(380, 21);
            this._displayNameTextBox.TabIndex = 1;
            this._displayNameTextBox.TextChanged += new System.EventHandler(this.OnDisplayNameTextBox_TextChanged);
            // 
            // NewPropertyForm
            // 
            this.AcceptButton = this._okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this._cancelBtn;
            this.ClientSize = new System.Drawing.Size(406, 217);
            this.Controls.Add(this._tableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.Name = "NewPropertyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New property";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox _propNameTextBox;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private System.Windows.Forms.Label _propNameLbl;
        private FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.CheckBox _visibleChkBox;
        private System.Windows.Forms.CheckBox _readOnlyChkBox;
        private System.Windows.Forms.Label _displayNameLbl;
        private System.Windows.Forms.TextBox _displayNameTextBox;
    }
}
