namespace FenroNor.PlantReporter
{
    partial class NewReportForm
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
            this.components = new System.ComponentModel.Container();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tblButtonRow = new System.Windows.Forms.TableLayoutPanel();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._grpChooseReportType = new DevExpress.XtraEditors.GroupControl();
            this._tlpChooseReportType = new System.Windows.Forms.TableLayoutPanel();
            this._templateReportRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._blankReportRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._repConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this._repNameTextBox = new DevExpress.XtraEditors.TextEdit();
            this._repNameLabel = new DevExpress.XtraEditors.LabelControl();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this._mainTableLayoutPanel.SuspendLayout();
            this._tblButtonRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpChooseReportType)).BeginInit();
            this._grpChooseReportType.SuspendLayout();
            this._tlpChooseReportType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._templateReportRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._blankReportRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._repConfigCmbBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._repNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // _mainTableLayoutPanel
            //
            this._mainTableLayoutPanel.AutoSize = true;
            this._mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._tblButtonRow, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._grpChooseReportType, 0, 0);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(10, 10);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 3;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(384, 138);
            this._mainTableLayoutPanel.TabIndex = 0;
            //
            // _tblButtonRow
            //
            this._tblButtonRow.AutoSize = true;
            this._tblButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tblButtonRow.ColumnCount = 3;
            this._mainTableLayoutPanel.SetColumnSpan(this._tblButtonRow, 2);
            this._tblButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tblButtonRow.Controls.Add(this._cancelBtn, 2, 0);
            this._tblButtonRow.Controls.Add(this._okBtn, 1, 0);
            this._tblButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblButtonRow.Location = new System.Drawing.Point(0, 110);
            this._tblButtonRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._tblButtonRow.Name = "_tblButtonRow";
            this._tblButtonRow.RowCount = 1;
            this._tblButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tblButtonRow.Size = new System.Drawing.Size(384, 23);
            this._tblButtonRow.TabIndex = 5;
            //
            // _cancelBtn
            //
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(284, 0);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(100, 23);
            this._cancelBtn.TabIndex = 0;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            //
            // _okBtn
            //
            this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(174, 0);
            this._okBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._okBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(100, 23);
            this._okBtn.TabIndex = 2;
            this._okBtn.Text = "ResXX:OK";
            this._okBtn.Click += new System.EventHandler(this.OnOKBtn_Click);
            //
            // _grpChooseReportType
            //
            this._grpChooseReportType.AutoSize = true;
            this._grpChooseReportType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mainTableLayoutPanel.SetColumnSpan(this._grpChooseReportType, 2);
            this._grpChooseReportType.Controls.Add(this._tlpChooseReportType);
            this._grpChooseReportType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpChooseReportType.Location = new System.Drawing.Point(0, 0);
            this._grpChooseReportType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpChooseReportType.Name = "_grpChooseReportType";
            this._grpChooseReportType.Padding = new System.Windows.Forms.Padding(5);
            this._grpChooseReportType.Size = new System.Drawing.Size(384, 101);
            this._grpChooseReportType.TabIndex = 6;
            this._grpChooseReportType.Text = "ResXX:Choose report type:";
            //
            // _tlpChooseReportType
            //
            this._tlpChooseReportType.AutoSize = true;
            this._tlpChooseReportType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpChooseReportType.ColumnCount = 2;
            this._tlpChooseReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpChooseReportType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpChooseReportType.Controls.Add(this._templateReportRadioBtn, 0, 1);
            this._tlpChooseReportType.Controls.Add(this._blankReportRadioBtn, 0, 0);
            this._tlpChooseReportType.Controls.Add(this._repConfigCmbBox, 1, 1);
            this._tlpChooseReportType.Controls.Add(this._repNameTextBox, 1, 2);
            this._tlpChooseReportType.Controls.Add(this._repNameLabel, 0, 2);
            this._tlpChooseReportType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpChooseReportType.Location = new System.Drawing.Point(7, 28);
            this._tlpChooseReportType.Margin = new System.Windows.Forms.Padding(0);
            this._tlpChooseReportType.Name = "_tlpChooseReportType";
            this._tlpChooseReportType.RowCount = 3;
            this._tlpChooseReportType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpChooseReportType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpChooseReportType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpChooseReportType.Size = new System.Drawing.Size(370, 66);
            this._tlpChooseReportType.TabIndex = 0;
            //
            // _templateReportRadioBtn
            //
            this._templateReportRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._templateReportRadioBtn.EditValue = true;
            this._templateReportRadioBtn.Location = new System.Drawing.Point(0, 23);
            this._templateReportRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._templateReportRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._templateReportRadioBtn.Name = "_templateReportRadioBtn";
            this._templateReportRadioBtn.Properties.AutoWidth = true;
            this._templateReportRadioBtn.Properties.Caption = "ResXX:From existing report";
            this._templateReportRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._templateReportRadioBtn.Properties.RadioGroupIndex = 1001;
            this._templateReportRadioBtn.Size = new System.Drawing.Size(154, 21);
            this._templateReportRadioBtn.TabIndex = 1;
            this._templateReportRadioBtn.CheckedChanged += new System.EventHandler(this.OnTemplateReportRadioBtn_CheckedChanged);
            //
            // _blankReportRadioBtn
            //
            this._blankReportRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._blankReportRadioBtn.Location = new System.Drawing.Point(0, 0);
            this._blankReportRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._blankReportRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._blankReportRadioBtn.Name = "_blankReportRadioBtn";
            this._blankReportRadioBtn.Properties.AutoWidth = true;
            this._blankReportRadioBtn.Properties.Caption = "ResXX:New blank report";
            this._blankReportRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._blankReportRadioBtn.Properties.RadioGroupIndex = 1001;
            this._blankReportRadioBtn.Size = new System.Drawing.Size(154, 21);
            this._blankReportRadioBtn.TabIndex = 0;
            this._blankReportRadioBtn.TabStop = false;
            //
            // _repConfigCmbBox
            //
            this._repConfigCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._repConfigCmbBox.Location = new System.Drawing.Point(164, 23);
            this._repConfigCmbBox.Margin = new System.Windows.Forms.Padding(0);
            this._repConfigCmbBox.MinimumSize = new System.Drawing.Size(200, 0);
            this._repConfigCmbBox.Name = "_repConfigCmbBox";
            this._repConfigCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            this._repConfigCmbBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._repConfigCmbBox.Size = new System.Drawing.Size(206, 20);
            this._repConfigCmbBox.TabIndex = 7;
            this._repConfigCmbBox.SelectedValueChanged += new System.EventHandler(this.OnRepConfigCmbBox_SelectedValueChanged);
            //
            // _repNameTextBox
            //
            this._repNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._repNameTextBox.Location = new System.Drawing.Point(164, 46);
            this._repNameTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._repNameTextBox.Name = "_repNameTextBox";
            this._repNameTextBox.Size = new System.Drawing.Size(206, 20);
            this._repNameTextBox.TabIndex = 8;
            this._repNameTextBox.EditValueChanged += new System.EventHandler(this.OnRepConfigNameTextBox_EditValueChanged);
            //
            // _repNameLabel
            //
            this._repNameLabel.Location = new System.Drawing.Point(3, 49);
            this._repNameLabel.Name = "_repNameLabel";
            this._repNameLabel.Size = new System.Drawing.Size(27, 13);
            this._repNameLabel.TabIndex = 9;
            this._repNameLabel.Text = "Name";
            //
            // dxErrorProvider
            //
            this.dxErrorProvider.ContainerControl = this;
            //
            // NewReportForm
            //
            this.AcceptButton = this._okBtn;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this._cancelBtn;
            this.ClientSize = new System.Drawing.Size(404, 158);
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(406, 173);
            this.Name = "NewReportForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Report Configuration";
            this.Load += new System.EventHandler(this.OnNewReportForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnNewReportForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnNewReportForm_HelpButtonClicked);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._tblButtonRow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grpChooseReportType)).EndInit();
            this._grpChooseReportType.ResumeLayout(false);
            this._grpChooseReportType.PerformLayout();
            this._tlpChooseReportType.ResumeLayout(false);
            this._tlpChooseReportType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._templateReportRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._blankReportRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._repConfigCmbBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._repNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private DevExpress.XtraEditors.CheckEdit _blankReportRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _templateReportRadioBtn;
        private DevExpress.XtraEditors.SimpleButton _okBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private System.Windows.Forms.TableLayoutPanel _tblButtonRow;
        private DevExpress.XtraEditors.GroupControl _grpChooseReportType;
        private System.Windows.Forms.TableLayoutPanel _tlpChooseReportType;
        private DevExpress.XtraEditors.ComboBoxEdit _repConfigCmbBox;
        private DevExpress.XtraEditors.TextEdit _repNameTextBox;
        private DevExpress.XtraEditors.LabelControl _repNameLabel;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
    }
}
