namespace FenroNor.PlantDataManager.Tags
{
    partial class UpdateTagsResultsForm
    {
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.SimpleButton _btnClose;
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private DevExpress.XtraEditors.LabelControl _lblStatus;
        private DevExpress.XtraGrid.GridControl _gcc;
        private DevExpress.XtraGrid.Views.Grid.GridView _gcv;
        private DevExpress.XtraGrid.Columns.GridColumn _colPnPID;
        private DevExpress.XtraGrid.Columns.GridColumn _colDrawing;
        private DevExpress.XtraGrid.Columns.GridColumn _colClass;
        private DevExpress.XtraGrid.Columns.GridColumn _colTagFormat;
        private DevExpress.XtraGrid.Columns.GridColumn _colOldTag;
        private DevExpress.XtraGrid.Columns.GridColumn _colNewTag;
        private DevExpress.XtraGrid.Columns.GridColumn _colStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _btnClose = new DevExpress.XtraEditors.SimpleButton();
            _tlpMain = new System.Windows.Forms.TableLayoutPanel();
            _lblStatus = new DevExpress.XtraEditors.LabelControl();
            _gcc = new DevExpress.XtraGrid.GridControl();
            _gcv = new DevExpress.XtraGrid.Views.Grid.GridView();
            _colPnPID = new DevExpress.XtraGrid.Columns.GridColumn();
            _colDrawing = new DevExpress.XtraGrid.Columns.GridColumn();
            _colClass = new DevExpress.XtraGrid.Columns.GridColumn();
            _colTagFormat = new DevExpress.XtraGrid.Columns.GridColumn();
            _colOldTag = new DevExpress.XtraGrid.Columns.GridColumn();
            _colNewTag = new DevExpress.XtraGrid.Columns.GridColumn();
            _colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            _tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_gcc).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_gcv).BeginInit();
            SuspendLayout();
            // 
            // _btnClose
            // 
            _btnClose.AutoSize = false;
            _btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            _btnClose.Location = new System.Drawing.Point(430, 375);
            _btnClose.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            _btnClose.MinimumSize = new System.Drawing.Size(100, 23);
            _btnClose.Name = "_btnClose";
            _btnClose.Size = new System.Drawing.Size(100, 23);
            _btnClose.TabIndex = 1;
            _btnClose.Text = "ResXX:Close"; // localized at runtime
            _btnClose.Click += OnCloseBtn_Click;
            // 
            // _tlpMain
            // 
            _tlpMain.ColumnCount = 2;
            _tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tlpMain.Controls.Add(_btnClose, 1, 2);
            _tlpMain.Controls.Add(_lblStatus, 0, 0);
            _tlpMain.Controls.Add(_gcc, 0, 1);
            _tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            _tlpMain.Location = new System.Drawing.Point(10, 10);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.RowCount = 3;
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tlpMain.Size = new System.Drawing.Size(530, 398);
            _tlpMain.TabIndex = 0;
            // 
            // _lblStatus
            // 
            _tlpMain.SetColumnSpan(_lblStatus, 2);
            _lblStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            _lblStatus.Location = new System.Drawing.Point(0, 0);
            _lblStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            _lblStatus.Name = "_lblStatus";
            _lblStatus.Size = new System.Drawing.Size(530, 13);
            _lblStatus.TabIndex = 2;
            _lblStatus.Text = "ResXX:Status"; // localized at runtime
            // 
            // _gcc
            // 
            _tlpMain.SetColumnSpan(_gcc, 2);
            _gcc.Dock = System.Windows.Forms.DockStyle.Fill;
            _gcc.Location = new System.Drawing.Point(0, 16);
            _gcc.MainView = _gcv;
            _gcc.Margin = new System.Windows.Forms.Padding(0);
            _gcc.Name = "_gcc";
            _gcc.Size = new System.Drawing.Size(530, 349);
            _gcc.TabIndex = 3;
            _gcc.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            _gcv});
            // 
            // _gcv
            // 
            _gcv.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            _colPnPID,
            _colDrawing,
            _colClass,
            _colTagFormat,
            _colOldTag,
            _colNewTag,
            _colStatus});
            _gcv.GridControl = _gcc;
            _gcv.Name = "_gcv";
            _gcv.OptionsBehavior.Editable = false;
            _gcv.OptionsView.ColumnAutoWidth = false;
            _gcv.OptionsView.ShowGroupPanel = false;
            // 
            // _colPnPID
            // 
            _colPnPID.Caption = "ResXX:PnPID"; // localized at runtime
            _colPnPID.FieldName = "PnPID";
            _colPnPID.Name = "_colPnPID";
            _colPnPID.Visible = true;
            _colPnPID.VisibleIndex = 0;
            // 
            // _colDrawing
            // 
            _colDrawing.Caption = "ResXX:Drawing"; // localized at runtime
            _colDrawing.FieldName = "DrawingNumber";
            _colDrawing.Name = "_colDrawing";
            _colDrawing.Visible = true;
            _colDrawing.VisibleIndex = 1;
            // 
            // _colClass
            // 
            _colClass.Caption = "ResXX:Class Name"; // localized at runtime
            _colClass.FieldName = "ClassName";
            _colClass.Name = "_colClass";
            _colClass.Visible = true;
            _colClass.VisibleIndex = 2;
            // 
            // _colTagFormat
            // 
            _colTagFormat.Caption = "ResXX:Tag Format"; // localized at runtime
            _colTagFormat.FieldName = "TagFormat";
            _colTagFormat.Name = "_colTagFormat";
            _colTagFormat.Visible = true;
            _colTagFormat.VisibleIndex = 3;
            // 
            // _colOldTag
            // 
            _colOldTag.Caption = "ResXX:Old Tag"; // localized at runtime
            _colOldTag.FieldName = "OldTag";
            _colOldTag.Name = "_colOldTag";
            _colOldTag.Visible = true;
            _colOldTag.VisibleIndex = 4;
            // 
            // _colNewTag
            // 
            _colNewTag.Caption = "ResXX:New Tag"; // localized at runtime
            _colNewTag.FieldName = "NewTag";
            _colNewTag.Name = "_colNewTag";
            _colNewTag.Visible = true;
            _colNewTag.VisibleIndex = 5;
            // 
            // _colStatus
            // 
            _colStatus.Caption = "ResXX:Status"; // localized at runtime
            _colStatus.FieldName = "Status";
            _colStatus.Name = "_colStatus";
            _colStatus.Visible = true;
            _colStatus.VisibleIndex = 6;
            // 
            // UpdateTagsResultsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(550, 418);
            Controls.Add(_tlpMain);
            HelpButton = true;
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(560, 450);
            Name = "UpdateTagsResultsForm";
            Padding = new System.Windows.Forms.Padding(10);
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ResXX:Results"; // localized at runtime
            HelpRequested += OnHelpRequested;
            HelpButtonClicked += OnHelpButtonClicked;
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_gcc).EndInit();
            ((System.ComponentModel.ISupportInitialize)_gcv).EndInit();
            ResumeLayout(false);
        }
    }
}
