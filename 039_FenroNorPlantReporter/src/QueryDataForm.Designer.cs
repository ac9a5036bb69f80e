namespace FenroNor.PlantReporter
{
    partial class QueryDataForm
    {
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.m_gridControl = new DevExpress.XtraGrid.GridControl();
            this.m_gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_closeBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridView)).BeginInit();
            this.m_mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gridControl
            // 
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_gridControl, 2);
            this.m_gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gridControl.Location = new System.Drawing.Point(15, 15);
            this.m_gridControl.MainView = this.m_gridView;
            this.m_gridControl.Margin = new System.Windows.Forms.Padding(0);
            this.m_gridControl.Name = "m_gridControl";
            this.m_gridControl.Size = new System.Drawing.Size(751, 485);
            this.m_gridControl.TabIndex = 0;
            this.m_gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_gridView});
            // 
            // m_gridView
            // 
            this.m_gridView.OptionsView.ShowFooter = true;
            this.m_gridControl.UseEmbeddedNavigator = true;
            // 
            // Embedded navigator
            // 
            this.m_gridControl.EmbeddedNavigator.Buttons.First.Visible = true;
            this.m_gridControl.EmbeddedNavigator.Buttons.PrevPage.Visible = true;
            this.m_gridControl.EmbeddedNavigator.Buttons.Prev.Visible = true;
            this.m_gridControl.EmbeddedNavigator.Buttons.Next.Visible = true;
            this.m_gridControl.EmbeddedNavigator.Buttons.NextPage.Visible = true;
            this.m_gridControl.EmbeddedNavigator.Buttons.Last.Visible = true;
            this.m_gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            this.m_gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            this.m_gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            this.m_gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.m_gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.m_gridControl.EmbeddedNavigator.TextLocation = DevExpress.XtraEditors.NavigatorButtonsTextLocation.End;
            this.m_gridControl.EmbeddedNavigator.TextStringFormat = "Record {0} of {1}"; 
            // 
            // m_gridView
            // 
            this.m_gridView.GridControl = this.m_gridControl;
            this.m_gridView.Name = "m_gridView";
            this.m_gridView.OptionsBehavior.Editable = false;
            this.m_gridView.OptionsBehavior.ReadOnly = true;
            this.m_gridView.OptionsFind.AlwaysVisible = true;
            this.m_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_gridView.OptionsView.ShowGroupPanel = false;
            this.m_gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnGridView_RowStyle);
            // 
            // m_closeBtn
            // 
            this.m_closeBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_closeBtn.Location = new System.Drawing.Point(645, 510);
            this.m_closeBtn.Margin = new System.Windows.Forms.Padding(0);
            this.m_closeBtn.Name = "m_closeBtn";
            this.m_closeBtn.Size = new System.Drawing.Size(121, 23);
            this.m_closeBtn.TabIndex = 1;
            this.m_closeBtn.Text = "Close";
            this.m_closeBtn.Click += new System.EventHandler(this.OnCloseBtn_Click);
            // 
            // m_mainTableLayoutPanel
            // 
            this.m_mainTableLayoutPanel.ColumnCount = 2;
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.Controls.Add(this.m_closeBtn, 1, 3);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_gridControl, 0, 0);
            this.m_mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            this.m_mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(15);
            this.m_mainTableLayoutPanel.RowCount = 4;
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.Size = new System.Drawing.Size(781, 548);
            this.m_mainTableLayoutPanel.TabIndex = 3;
            // 
            // QueryDataForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(781, 548);
            this.Controls.Add(this.m_mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MinimizeBox = false;
            this.Name = "QueryDataForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Query Data";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnQueryDataForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnQueryDataForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridView)).EndInit();
            this.m_mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl m_gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_gridView;
        private DevExpress.XtraEditors.SimpleButton m_closeBtn;
        private System.Windows.Forms.TableLayoutPanel m_mainTableLayoutPanel;

    }
}
