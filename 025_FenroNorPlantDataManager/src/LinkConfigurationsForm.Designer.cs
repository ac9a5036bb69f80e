using System.Drawing;
using System.Windows.Forms;
using FenroNor.PluginUtils.PlantLink;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.XtraEditors;

namespace FenroNor.PlantDataManager
{
	partial class LinkConfigurationsForm
	{
		private System.ComponentModel.IContainer components;
		private LinkConfigurationsUserControl _linkConfigurationsUserControl;
		private TableLayoutPanel _tlpMain;
		private SimpleButton _btnClose;
		private WorkspaceManager _workspaceManager;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			PushTransition pushTransition = new PushTransition();
			this._linkConfigurationsUserControl = new LinkConfigurationsUserControl();
			this._tlpMain = new TableLayoutPanel();
			this._btnClose = new SimpleButton();
			this._workspaceManager = new WorkspaceManager(this.components);
			this._tlpMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// _linkConfigurationsUserControl
			// 
			this._linkConfigurationsUserControl.AutoSize = true;
			this._linkConfigurationsUserControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._tlpMain.SetColumnSpan(this._linkConfigurationsUserControl, 2);
			this._linkConfigurationsUserControl.Dock = DockStyle.Fill;
			this._linkConfigurationsUserControl.Location = new Point(0, 0);
			this._linkConfigurationsUserControl.Margin = new Padding(0, 0, 0, 10);
			this._linkConfigurationsUserControl.MinimumSize = new Size(400, 250);
			this._linkConfigurationsUserControl.Name = "_linkConfigurationsUserControl";
			this._linkConfigurationsUserControl.Size = new Size(420, 315);
			this._linkConfigurationsUserControl.TabIndex = 2;
			// 
			// _tlpMain
			// 
			this._tlpMain.ColumnCount = 2;
			this._tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tlpMain.ColumnStyles.Add(new ColumnStyle());
			this._tlpMain.Controls.Add(this._linkConfigurationsUserControl, 0, 0);
			this._tlpMain.Controls.Add(this._btnClose, 1, 1);
			this._tlpMain.Dock = DockStyle.Fill;
			this._tlpMain.Location = new Point(10, 10);
			this._tlpMain.Margin = new Padding(0);
			this._tlpMain.Name = "_tlpMain";
			this._tlpMain.RowCount = 2;
			this._tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this._tlpMain.RowStyles.Add(new RowStyle());
			this._tlpMain.Size = new Size(420, 348);
			this._tlpMain.TabIndex = 3;
			// 
			// _btnClose
			// 
			this._btnClose.Dock = DockStyle.Fill;
			this._btnClose.Location = new Point(345, 325);
			this._btnClose.Margin = new Padding(0);
			this._btnClose.MaximumSize = new Size(100, 23);
			this._btnClose.Name = "_btnClose";
			this._btnClose.Size = new Size(75, 23);
			this._btnClose.TabIndex = 3;
			this._btnClose.Text = "ResXX:Close";
			this._btnClose.Click += new System.EventHandler(this.OnCloseBtn_Click);
			// 
			// _workspaceManager
			// 
			this._workspaceManager.AllowTransitionAnimation = DefaultBoolean.False;
			this._workspaceManager.SaveTargetControlSettings = true;
			this._workspaceManager.TargetControl = this;
			this._workspaceManager.TransitionType = pushTransition;
			// 
			// LinkConfigurationsForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(440, 368);
			this.Controls.Add(this._tlpMain);
			this.DoubleBuffered = true;
			this.HelpButton = true;
			this.IconOptions.ShowIcon = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(450, 400);
			this.Name = "LinkConfigurationsForm";
			this.Padding = new Padding(10);
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Link Configurations";
			this.FormClosed += new FormClosedEventHandler(this.OnLinkConfigurationsForm_FormClosed);
			this.Load += new System.EventHandler(this.OnLinkConfigurationsForm_Load);
			this.HelpRequested += new HelpEventHandler(this.OnLinkConfigurationsForm_HelpRequested);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnLinkConfigurationsForm_HelpButtonClicked);
			this._tlpMain.ResumeLayout(false);
			this._tlpMain.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
