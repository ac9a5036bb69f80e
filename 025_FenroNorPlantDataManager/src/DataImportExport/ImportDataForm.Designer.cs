using System.Windows.Forms;

namespace FenroNor.PlantDataManager.DataImportExport
{
    partial class ImportDataForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel _tlpMain;
        private DevExpress.XtraEditors.SimpleButton _btnOk;
        private DevExpress.XtraEditors.CheckEdit _chkAllWorkSheets;
        private DevExpress.XtraEditors.CheckEdit _chkSelectedWorksheets;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private DevExpress.XtraEditors.GroupControl _grpSelectWorksheets;
        private TableLayoutPanel _tlpSelectWorksheets;
        private DevExpress.XtraEditors.CheckedListBoxControl _clvSelectWorksheets;
        private DevExpress.XtraTreeList.TreeList _tlsSelectWorksheets;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcIsChecked;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcIsName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDataForm));
            _tlpMain = new System.Windows.Forms.TableLayoutPanel();
            _lpInfo = new System.Windows.Forms.TableLayoutPanel();
            _description = new DevExpress.XtraEditors.LabelControl();
            _header = new DevExpress.XtraEditors.LabelControl();
            _btnOk = new DevExpress.XtraEditors.SimpleButton();
            _btnCancel = new DevExpress.XtraEditors.SimpleButton();
            _grpSelectWorksheets = new DevExpress.XtraEditors.GroupControl();
            _tlpSelectWorksheets = new System.Windows.Forms.TableLayoutPanel();
            _chkAllWorkSheets = new DevExpress.XtraEditors.CheckEdit();
            _chkSelectedWorksheets = new DevExpress.XtraEditors.CheckEdit();
            _clvSelectWorksheets = new DevExpress.XtraEditors.CheckedListBoxControl();
            _tlsSelectWorksheets = new DevExpress.XtraTreeList.TreeList();
            _tlcIsChecked = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            _tlcIsName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            _tlpMain.SuspendLayout();
            _lpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_grpSelectWorksheets).BeginInit();
            _grpSelectWorksheets.SuspendLayout();
            _tlpSelectWorksheets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_chkAllWorkSheets.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_chkSelectedWorksheets.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_clvSelectWorksheets).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_tlsSelectWorksheets).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEdit1).BeginInit();
            SuspendLayout();
            // 
            // _tlpMain
            // 
            _tlpMain.AutoSize = true;
            _tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpMain.ColumnCount = 3;
            _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tlpMain.Controls.Add(_lpInfo, 0, 0);
            _tlpMain.Controls.Add(_btnOk, 1, 2);
            _tlpMain.Controls.Add(_btnCancel, 2, 2);
            _tlpMain.Controls.Add(_grpSelectWorksheets, 0, 1);
            _tlpMain.Dock = DockStyle.Fill;
            _tlpMain.Location = new System.Drawing.Point(0, 0);
            _tlpMain.Margin = new Padding(0);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.Padding = new Padding(0, 0, 0, 10);
            _tlpMain.RowCount = 3;
            _tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _tlpMain.Size = new System.Drawing.Size(448, 318);
            _tlpMain.TabIndex = 0;
            // 
            // _lpInfo
            // 
            _lpInfo.AutoSize = true;
            _lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _lpInfo.BackColor = System.Drawing.SystemColors.Window;
            _lpInfo.ColumnCount = 1;
            _tlpMain.SetColumnSpan(_lpInfo, 3);
            _lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _lpInfo.Controls.Add(_description, 0, 1);
            _lpInfo.Controls.Add(_header, 0, 0);
            _lpInfo.Dock = DockStyle.Fill;
            _lpInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            _lpInfo.Location = new System.Drawing.Point(0, 0);
            _lpInfo.Margin = new Padding(0);
            _lpInfo.Name = "_lpInfo";
            _lpInfo.Padding = new Padding(10);
            _lpInfo.RowCount = 2;
            _lpInfo.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _lpInfo.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _lpInfo.Size = new System.Drawing.Size(448, 71);
            _lpInfo.TabIndex = 14;
            // 
            // _description
            // 
            _description.Appearance.Options.UseTextOptions = true;
            _description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            _description.Dock = System.Windows.Forms.DockStyle.Fill;
            _description.Location = new System.Drawing.Point(10, 38);
            _description.Margin = new Padding(0, 5, 0, 10);
            _description.Name = "_description";
            _description.Padding = new Padding(10, 0, 0, 0);
            _description.Size = new System.Drawing.Size(428, 13);
            _description.TabIndex = 3;
            _description.Text = "ResXX:Imports the data of the selected Excel file (xlsx) sheets ...";
            // 
            // _header
            // 
            _header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _header.Appearance.Options.UseFont = true;
            _header.Appearance.Options.UseTextOptions = true;
            _header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _header.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _header.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            _header.Dock = System.Windows.Forms.DockStyle.Fill;
            _header.Location = new System.Drawing.Point(13, 10);
            _header.Margin = new Padding(3, 0, 10, 0);
            _header.Name = "_header";
            _header.Size = new System.Drawing.Size(415, 23);
            _header.TabIndex = 2;
            _header.Text = "ResXX:Import Data";
            // 
            // _btnOk
            // 
            _btnOk.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnOk.Location = new System.Drawing.Point(228, 284);
            _btnOk.Margin = new Padding(10, 0, 0, 0);
            _btnOk.MinimumSize = new System.Drawing.Size(100, 23);
            _btnOk.Name = "_btnOk";
            _btnOk.Size = new System.Drawing.Size(100, 24);
            _btnOk.TabIndex = 6;
            _btnOk.Text = "ResXX:OK";
            _btnOk.Click += OnOk_Click;
            // 
            // _btnCancel
            // 
            _btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            _btnCancel.Location = new System.Drawing.Point(338, 284);
            _btnCancel.Margin = new Padding(10, 0, 10, 0);
            _btnCancel.MinimumSize = new System.Drawing.Size(100, 23);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new System.Drawing.Size(100, 24);
            _btnCancel.TabIndex = 7;
            _btnCancel.Text = "ResXX:Cancel";
            _btnCancel.Click += OnCancel_Click;
            // 
            // _grpSelectWorksheets
            // 
            _grpSelectWorksheets.AutoSize = true;
            _grpSelectWorksheets.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tlpMain.SetColumnSpan(_grpSelectWorksheets, 3);
            _grpSelectWorksheets.Controls.Add(_tlpSelectWorksheets);
            _grpSelectWorksheets.Dock = DockStyle.Fill;
            _grpSelectWorksheets.Location = new System.Drawing.Point(10, 81);
            _grpSelectWorksheets.Margin = new Padding(10);
            _grpSelectWorksheets.Name = "_grpSelectWorksheets";
            _grpSelectWorksheets.Padding = new Padding(5);
            _grpSelectWorksheets.Size = new System.Drawing.Size(428, 193);
            _grpSelectWorksheets.TabIndex = 13;
            _grpSelectWorksheets.Text = "ResXX:Select worksheets";
            // 
            // _tlpSelectWorksheets
            // 
            _tlpSelectWorksheets.AutoSize = true;
            _tlpSelectWorksheets.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSelectWorksheets.ColumnCount = 3;
            _tlpSelectWorksheets.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _tlpSelectWorksheets.ColumnStyles.Add(new ColumnStyle());
            _tlpSelectWorksheets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpSelectWorksheets.Controls.Add(_chkAllWorkSheets, 0, 0);
            _tlpSelectWorksheets.Controls.Add(_chkSelectedWorksheets, 1, 0);
            _tlpSelectWorksheets.Controls.Add(_clvSelectWorksheets, 0, 1);
            _tlpSelectWorksheets.Controls.Add(_tlsSelectWorksheets, 0, 2);
            _tlpSelectWorksheets.Dock = DockStyle.Fill;
            _tlpSelectWorksheets.Location = new System.Drawing.Point(7, 28);
            _tlpSelectWorksheets.Margin = new Padding(0);
            _tlpSelectWorksheets.Name = "_tlpSelectWorksheets";
            _tlpSelectWorksheets.RowCount = 3;
            _tlpSelectWorksheets.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _tlpSelectWorksheets.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _tlpSelectWorksheets.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _tlpSelectWorksheets.Size = new System.Drawing.Size(414, 158);
            _tlpSelectWorksheets.TabIndex = 0;
            // 
            // _chkAllWorkSheets
            // 
            _chkAllWorkSheets.Dock = DockStyle.Fill;
            _chkAllWorkSheets.Location = new System.Drawing.Point(0, 0);
            _chkAllWorkSheets.Margin = new Padding(0, 0, 10, 5);
            _chkAllWorkSheets.Name = "_chkAllWorkSheets";
            _chkAllWorkSheets.Properties.AutoWidth = true;
            _chkAllWorkSheets.Properties.Caption = "ResXX:Import all worksheets";
            _chkAllWorkSheets.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio;
            _chkAllWorkSheets.Properties.RadioGroupIndex = 10002;
            _chkAllWorkSheets.Size = new System.Drawing.Size(160, 20);
            _chkAllWorkSheets.TabIndex = 10;
            _chkAllWorkSheets.TabStop = false;
            _chkAllWorkSheets.CheckedChanged += OnAllWorkSheetsRadioBtn_CheckedChanged;
            // 
            // _chkSelectedWorksheets
            // 
            _chkSelectedWorksheets.Dock = DockStyle.Fill;
            _chkSelectedWorksheets.Location = new System.Drawing.Point(170, 0);
            _chkSelectedWorksheets.Margin = new Padding(0, 0, 0, 5);
            _chkSelectedWorksheets.Name = "_chkSelectedWorksheets";
            _chkSelectedWorksheets.Properties.AutoWidth = true;
            _chkSelectedWorksheets.Properties.Caption = "ResXX:Import selected worksheets";
            _chkSelectedWorksheets.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio;
            _chkSelectedWorksheets.Properties.RadioGroupIndex = 10002;
            _chkSelectedWorksheets.Size = new System.Drawing.Size(190, 20);
            _chkSelectedWorksheets.TabIndex = 11;
            _chkSelectedWorksheets.TabStop = false;
            _chkSelectedWorksheets.CheckedChanged += OnSelectedWorksheetsRadioBtn_CheckedChanged;
            // 
            // _clvSelectWorksheets
            // 
            _clvSelectWorksheets.CheckOnClick = true;
            _tlpSelectWorksheets.SetColumnSpan(_clvSelectWorksheets, 3);
            _clvSelectWorksheets.Dock = DockStyle.Fill;
            _clvSelectWorksheets.ItemAutoHeight = true;
            _clvSelectWorksheets.Location = new System.Drawing.Point(0, 25);
            _clvSelectWorksheets.Margin = new Padding(0);
            _clvSelectWorksheets.Name = "_clvSelectWorksheets";
            _clvSelectWorksheets.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            _clvSelectWorksheets.Size = new System.Drawing.Size(414, 66);
            _clvSelectWorksheets.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            _clvSelectWorksheets.TabIndex = 12;
            // 
            // _tlsSelectWorksheets
            // 
            _tlsSelectWorksheets.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { _tlcIsChecked, _tlcIsName });
            _tlpSelectWorksheets.SetColumnSpan(_tlsSelectWorksheets, 3);
            _tlsSelectWorksheets.Dock = DockStyle.Fill;
            _tlsSelectWorksheets.Location = new System.Drawing.Point(0, 91);
            _tlsSelectWorksheets.Margin = new Padding(0);
            _tlsSelectWorksheets.Name = "_tlsSelectWorksheets";
            _tlsSelectWorksheets.OptionsView.ShowButtons = false;
            _tlsSelectWorksheets.OptionsView.ShowHorzLines = false;
            _tlsSelectWorksheets.OptionsView.ShowIndicator = false;
            _tlsSelectWorksheets.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.False;
            _tlsSelectWorksheets.OptionsView.ShowVertLines = false;
            _tlsSelectWorksheets.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemCheckEdit1 });
            _tlsSelectWorksheets.Size = new System.Drawing.Size(414, 67);
            _tlsSelectWorksheets.TabIndex = 14;
            // 
            // _tlcIsChecked
            // 
            _tlcIsChecked.Caption = "treeListColumn1";
            _tlcIsChecked.ColumnEdit = repositoryItemCheckEdit1;
            _tlcIsChecked.FieldName = "treeListColumn1";
            _tlcIsChecked.Name = "_tlcIsChecked";
            _tlcIsChecked.Visible = true;
            _tlcIsChecked.VisibleIndex = 0;
            _tlcIsChecked.Width = 86;
            // 
            // repositoryItemCheckEdit1
            // 
            repositoryItemCheckEdit1.AutoHeight = false;
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // _tlcIsName
            // 
            _tlcIsName.Caption = "treeListColumn2";
            _tlcIsName.FieldName = "treeListColumn2";
            _tlcIsName.Name = "_tlcIsName";
            _tlcIsName.Visible = true;
            _tlcIsName.VisibleIndex = 1;
            _tlcIsName.Width = 421;
            // 
            // ImportDataForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _btnCancel;
            ClientSize = new System.Drawing.Size(448, 318);
            Controls.Add(_tlpMain);
            HelpButton = true;
            IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ImportDataForm.IconOptions.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(450, 350);
            Name = "ImportDataForm";
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Import Data";
            HelpRequested += OnImportDataForm_HelpRequested;
            HelpButtonClicked += OnImportDataForm_HelpButtonClicked;
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            _lpInfo.ResumeLayout(false);
            _lpInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_grpSelectWorksheets).EndInit();
            _grpSelectWorksheets.ResumeLayout(false);
            _grpSelectWorksheets.PerformLayout();
            _tlpSelectWorksheets.ResumeLayout(false);
            _tlpSelectWorksheets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_chkAllWorkSheets.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_chkSelectedWorksheets.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_clvSelectWorksheets).EndInit();
            ((System.ComponentModel.ISupportInitialize)_tlsSelectWorksheets).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEdit1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
