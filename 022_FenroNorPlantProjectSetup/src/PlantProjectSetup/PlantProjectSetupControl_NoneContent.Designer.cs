using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    partial class PlantProjectSetupControl_NoneContent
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
            this.m_NoneCategoryPanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
            this.m_moveLogoTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_NoneCategoryPanel
            // 
            this.m_NoneCategoryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_NoneCategoryPanel.Location = new System.Drawing.Point(0, 0);
            this.m_NoneCategoryPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_NoneCategoryPanel.Name = "m_NoneCategoryPanel";
            this.m_NoneCategoryPanel.Size = new System.Drawing.Size(911, 608);
            this.m_NoneCategoryPanel.TabIndex = 0;
            this.m_NoneCategoryPanel.VisibleChanged += new System.EventHandler(this.OnNoneCategoryPanel_VisibleChanged);
            this.m_NoneCategoryPanel.Click += new System.EventHandler(this.OnNoneCategoryPanel_Click);
            this.m_NoneCategoryPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnNoneCategoryPanel_Paint);
            this.m_NoneCategoryPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnNoneCategoryPanel_MouseMove);
            // 
            // m_moveLogoTimer
            // 
            this.m_moveLogoTimer.Interval = 50;
            this.m_moveLogoTimer.Tick += new System.EventHandler(this.OnMoveLogoTimer_Tick);
            // 
            // PlantProjectSetupControl_NoneContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(911, 608);
            this.Controls.Add(this.m_NoneCategoryPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PlantProjectSetupControl_NoneContent";
            this.Text = "ResXX:PlantProjectSetupControl";
            this.ResumeLayout(false);

        }

        #endregion

        private DBufferedPanel m_NoneCategoryPanel;
        private System.Windows.Forms.Timer m_moveLogoTimer;
    }
}
