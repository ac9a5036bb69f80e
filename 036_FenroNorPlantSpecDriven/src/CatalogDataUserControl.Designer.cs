namespace FenroNor.PlantSpecDriven
{
    partial class CatalogDataUserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private DevExpress.XtraGrid.GridControl _gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView _gridView;
        private System.Windows.Forms.Label _statusLbl;
        private System.Windows.Forms.GroupBox _groupBox;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _gridControl = new DevExpress.XtraGrid.GridControl();
            _gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            _statusLbl = new System.Windows.Forms.Label();
            _groupBox = new System.Windows.Forms.GroupBox();
            _tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_gridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_gridView).BeginInit();
            _groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_gridControl, 0, 0);
            _tableLayoutPanel.Controls.Add(_statusLbl, 0, 1);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _tableLayoutPanel.Size = new System.Drawing.Size(597, 151);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _gridControl
            // 
            _gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _gridControl.Location = new System.Drawing.Point(0, 0);
            _gridControl.MainView = _gridView;
            _gridControl.Margin = new System.Windows.Forms.Padding(0);
            _gridControl.Name = "_gridControl";
            _gridControl.Size = new System.Drawing.Size(597, 138);
            _gridControl.TabIndex = 4;
            _gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _gridView });
            // 
            // _gridView
            // 
            _gridView.GridControl = _gridControl;
            _gridView.Name = "_gridView";
            _gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            _gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            _gridView.OptionsBehavior.Editable = false;
            _gridView.OptionsView.ShowGroupPanel = false;
            _gridView.SelectionChanged += OnGridView_SelectionChanged;
            // 
            // _statusLbl
            // 
            _statusLbl.AutoSize = true;
            _statusLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _statusLbl.Location = new System.Drawing.Point(0, 138);
            _statusLbl.Margin = new System.Windows.Forms.Padding(0);
            _statusLbl.Name = "_statusLbl";
            _statusLbl.Size = new System.Drawing.Size(597, 13);
            _statusLbl.TabIndex = 7;
            _statusLbl.Text = "Status";
            // 
            // _groupBox
            // 
            _groupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _groupBox.Controls.Add(_tableLayoutPanel);
            _groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _groupBox.Location = new System.Drawing.Point(0, 0);
            _groupBox.Name = "_groupBox";
            _groupBox.Size = new System.Drawing.Size(603, 170);
            _groupBox.TabIndex = 1;
            _groupBox.TabStop = false;
            _groupBox.Text = "Title";
            // 
            // CatalogDataUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(_groupBox);
            Name = "CatalogDataUserControl";
            Size = new System.Drawing.Size(603, 170);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_gridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)_gridView).EndInit();
            _groupBox.ResumeLayout(false);
            _groupBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
