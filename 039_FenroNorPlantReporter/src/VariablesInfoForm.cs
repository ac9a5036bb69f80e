/*
 * Shows a fixed-size dialog that lists the placeholder variables allowed in report export paths.
 * The designer code lays out the labels in a table, and the constructor then replaces their
 * placeholder texts with localized resources. OK, Enter and Esc all close it. F1 and the title-bar
 * help button both go through ShowHelp.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Form that shows info about the variables supported in reports.
    /// </summary>
    public class VariablesInfoForm : XtraFormWithHelpButton
	{
		#region Private Fields
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private TableLayoutPanel tableLayoutPanel1;
		private Label m_varsLbl;
		private Label m_varsDescripLbl;
		private SimpleButton m_okBtn;
		private Label m_helpLbl;
		private Label m_helpIntroductionLbl;
		#endregion

		public VariablesInfoForm()
		{
			// Must run first so the labels exist before LocalizeForm sets their text.
			InitializeComponent();
			SkinColorHelper.ApplySkinColors(this);
			// Only the title and three labels are localized; m_varsLbl keeps its designer-defined
			// list of variable tokens.
			LocalizeForm();
		}

		/// <summary>
		/// Loads the localized strings from the resources.
		/// </summary>
		internal void LocalizeForm()
		{
			Text = PlantToolsResources.VariablesInfoForm_Title;

			m_helpIntroductionLbl.Text = PlantToolsResources.VariablesInfoForm_HelpIntr;

			m_varsDescripLbl.Text = PlantToolsResources.VariablesInfoForm_VarsDescription;

			m_helpLbl.Text = PlantToolsResources.VariablesInfoForm_Help;
		}

		#region Event Handlers
		/// <summary>
		/// Called after the OK button in the form is clicked.
		/// </summary>
		private void OnOkBtn_Click(object sender, EventArgs e)
		{
			// Needed when the form is shown modeless; the button's DialogResult alone only closes
			// a modal dialog.
			Close();
		}

		/// <summary>
		/// Called when help is asked, e.g. by pressing F1.
		/// </summary>
		private void OnVariablesInfoForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void OnVariablesInfoForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		/// <summary>
		/// Shows help from the resources.
		/// </summary>
		private void ShowHelp()
		{
			string page = PlantToolsResources.PRVariablesInfoForm_HelpSource;
			try
			{
				// If the help viewer throws, the same resource string is passed to Process.Start.
				// A second failure is swallowed, so asking for help never crashes the dialog.
				HelpViewer.ShowHelp(page);
			}
			catch (Exception)
			{
				try
				{
					Process.Start(page);
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region Cleanup
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_varsLbl = new System.Windows.Forms.Label();
			this.m_varsDescripLbl = new System.Windows.Forms.Label();
			this.m_helpLbl = new System.Windows.Forms.Label();
			this.m_helpIntroductionLbl = new System.Windows.Forms.Label();
			this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.m_varsLbl, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.m_varsDescripLbl, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.m_helpLbl, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.m_helpIntroductionLbl, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(464, 268);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// m_varsLbl
			// 
			this.m_varsLbl.AutoSize = true;
			this.m_varsLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_varsLbl.Location = new System.Drawing.Point(3, 18);
			this.m_varsLbl.Name = "m_varsLbl";
			this.m_varsLbl.Size = new System.Drawing.Size(64, 182);
			this.m_varsLbl.TabIndex = 0;
			this.m_varsLbl.Text = "[PN]\r\n[PP]\r\n[DT]\r\n[DWG]\r\n[FOLDER]\r\n[DP]\r\n[D:x]\r\n[T:x]\r\n[C]\r\n[RCF]\r\n[PID]\r\n[REV1]\r" +
    "\n[REV2]\r\n[REVTYPE1]\r\n[REVTYPE2]\r\n[PNO]\r\n[DC]\r\n\r\n%USERPROFILE%\r\n%APPDATA%\r\n%LOCALAPPDATA" +
    "%\r\n%TEMP%\r\n%PUBLIC%\r\n%DESKTOP%\r\n%DOCUMENTS%\r\n%DOWNLOADS%";
			// 
			// m_varsDescripLbl
			// 
			this.m_varsDescripLbl.AutoSize = true;
			this.m_varsDescripLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_varsDescripLbl.Location = new System.Drawing.Point(70, 18);
			this.m_varsDescripLbl.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_varsDescripLbl.Name = "m_varsDescripLbl";
			this.m_varsDescripLbl.Size = new System.Drawing.Size(391, 182);
			this.m_varsDescripLbl.TabIndex = 1;
			this.m_varsDescripLbl.Text = "Vars Description";
			// 
			// m_helpLbl
			// 
			this.m_helpLbl.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.m_helpLbl, 2);
			this.m_helpLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_helpLbl.Location = new System.Drawing.Point(3, 205);
			this.m_helpLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.m_helpLbl.Name = "m_helpLbl";
			this.m_helpLbl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.m_helpLbl.Size = new System.Drawing.Size(458, 63);
			this.m_helpLbl.TabIndex = 2;
			this.m_helpLbl.Text = "Help";
			// 
			// m_helpIntroductionLbl
			// 
			this.m_helpIntroductionLbl.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.m_helpIntroductionLbl, 2);
			this.m_helpIntroductionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_helpIntroductionLbl.Location = new System.Drawing.Point(3, 0);
			this.m_helpIntroductionLbl.Name = "m_helpIntroductionLbl";
			this.m_helpIntroductionLbl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.m_helpIntroductionLbl.Size = new System.Drawing.Size(458, 18);
			this.m_helpIntroductionLbl.TabIndex = 3;
			this.m_helpIntroductionLbl.Text = "Available variables for “Export file path” are:";
			// 
			// m_okBtn
			// 
			this.m_okBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.m_okBtn.AutoSize = false;
			this.m_okBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_okBtn.Location = new System.Drawing.Point(204, 295);
			this.m_okBtn.Name = "m_okBtn";
			this.m_okBtn.Size = new System.Drawing.Size(80, 23);
			this.m_okBtn.TabIndex = 1;
			this.m_okBtn.Text = "OK";
			this.m_okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
			// 
			// VariablesInfoForm
			// 
			this.AcceptButton = this.m_okBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.CancelButton = this.m_okBtn;
			this.ClientSize = new System.Drawing.Size(484, 328);
			this.Controls.Add(this.m_okBtn);
			this.Controls.Add(this.tableLayoutPanel1);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Name = "VariablesInfoForm";
			this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 50);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Variables";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnVariablesInfoForm_HelpRequested);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnVariablesInfoForm_HelpButtonClicked);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
