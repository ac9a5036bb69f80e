/*
 * Shows a fixed-border dialog that lists the variables available for the export file path, with
 * localized texts replacing the designer placeholders. The OK button closes the dialog, and both
 * F1 and the title-bar help button open the form's help source. Help goes through the shared help
 * viewer first, then falls back to the shell, and any failure is ignored.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantReporter
{
    public class VariablesInfoForm : XtraFormWithHelpButton
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label m_varsLbl;
        private Label m_varsDescripLbl;
        private DevExpress.XtraEditors.SimpleButton m_okBtn;
        private Label m_helpLbl;
        private Label m_helpIntroductionLbl;

        public VariablesInfoForm()
        {
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            // Must run after InitializeComponent, because the labels it fills are created there.
            LocalizeForm();
        }

        internal void LocalizeForm()
        {
            Text = PlantToolsResources.VariablesInfoForm_Title;
            m_helpIntroductionLbl.Text = PlantToolsResources.VariablesInfoForm_HelpIntr;
            m_varsDescripLbl.Text = PlantToolsResources.VariablesInfoForm_VarsDescription;
            m_helpLbl.Text = PlantToolsResources.VariablesInfoForm_Help;
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnVariablesInfoForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnVariablesInfoForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string helpFile = PlantToolsResources.PRVariablesInfoForm_HelpSource;
            try
            {
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpFile);
            }
            catch (Exception)
            {
                // Reached only when the shared help viewer throws.
                try
                {
                    // With shell execute, the operating system opens the help source with its
                    // associated program.
                    Process.Start(new ProcessStartInfo(helpFile) { UseShellExecute = true });
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is null unless the designer created container-owned parts.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.m_varsLbl = new Label();
            this.m_varsDescripLbl = new Label();
            this.m_helpLbl = new Label();
            this.m_helpIntroductionLbl = new Label();
            this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.m_varsLbl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_varsDescripLbl, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_helpLbl, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_helpIntroductionLbl, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(464, 268);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_varsLbl
            // 
            this.m_varsLbl.AutoSize = true;
            this.m_varsLbl.Dock = DockStyle.Fill;
            this.m_varsLbl.Location = new System.Drawing.Point(3, 18);
            this.m_varsLbl.Name = "m_varsLbl";
            this.m_varsLbl.Size = new System.Drawing.Size(64, 182);
            this.m_varsLbl.TabIndex = 0;
            this.m_varsLbl.Text = "[PN]\r\n[PP]\r\n[DT]\r\n[DWG]\r\n[FOLDER]\r\n[DP]\r\n[D:x]\r\n[T:x]\r\n[C]\r\n[RCF]\r\n[PID]\r\n[REV1]\r\n[REV2]\r\n[REVTYPE1]\r\n[REVTYPE2]\r\n[PNO]\r\n[DC]\r\n\r\n%USERPROFILE%\r\n%APPDATA%\r\n%LOCALAPPDATA%\r\n%TEMP%\r\n%PUBLIC%\r\n%DESKTOP%\r\n%DOCUMENTS%\r\n%DOWNLOADS%";
            // 
            // m_varsDescripLbl
            // 
            this.m_varsDescripLbl.AutoSize = true;
            this.m_varsDescripLbl.Dock = DockStyle.Fill;
            this.m_varsDescripLbl.Location = new System.Drawing.Point(70, 18);
            this.m_varsDescripLbl.Margin = new Padding(0, 0, 3, 0);
            this.m_varsDescripLbl.Name = "m_varsDescripLbl";
            this.m_varsDescripLbl.Size = new System.Drawing.Size(391, 182);
            this.m_varsDescripLbl.TabIndex = 1;
            this.m_varsDescripLbl.Text = "Vars Description";
            // 
            // m_helpLbl
            // 
            this.m_helpLbl.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_helpLbl, 2);
            this.m_helpLbl.Dock = DockStyle.Fill;
            this.m_helpLbl.Location = new System.Drawing.Point(3, 205);
            this.m_helpLbl.Margin = new Padding(3, 5, 3, 0);
            this.m_helpLbl.Name = "m_helpLbl";
            this.m_helpLbl.Padding = new Padding(0, 5, 0, 0);
            this.m_helpLbl.Size = new System.Drawing.Size(458, 63);
            this.m_helpLbl.TabIndex = 2;
            this.m_helpLbl.Text = "Help";
            // 
            // m_helpIntroductionLbl
            // 
            this.m_helpIntroductionLbl.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_helpIntroductionLbl, 2);
            this.m_helpIntroductionLbl.Dock = DockStyle.Fill;
            this.m_helpIntroductionLbl.Location = new System.Drawing.Point(3, 0);
            this.m_helpIntroductionLbl.Name = "m_helpIntroductionLbl";
            this.m_helpIntroductionLbl.Padding = new Padding(0, 0, 0, 5);
            this.m_helpIntroductionLbl.Size = new System.Drawing.Size(458, 18);
            this.m_helpIntroductionLbl.TabIndex = 3;
            this.m_helpIntroductionLbl.Text = "Available variables for \uFFFDExport file path\uFFFD are:";
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = AnchorStyles.Bottom;
            this.m_okBtn.AutoSize = false;
            this.m_okBtn.DialogResult = DialogResult.Cancel;
            this.m_okBtn.Location = new System.Drawing.Point(204, 295);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(80, 23);
            this.m_okBtn.TabIndex = 1;
            this.m_okBtn.Text = "OK";
            this.m_okBtn.Click += new EventHandler(this.OnOkBtn_Click);
            // 
            // VariablesInfoForm
            // 
            this.AcceptButton = this.m_okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.CancelButton = this.m_okBtn;
            this.ClientSize = new System.Drawing.Size(484, 328);
            this.Controls.Add(this.m_okBtn);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "VariablesInfoForm";
            this.Padding = new Padding(10, 10, 10, 50);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Variables";
            this.HelpRequested += new HelpEventHandler(this.OnVariablesInfoForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnVariablesInfoForm_HelpButtonClicked);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
