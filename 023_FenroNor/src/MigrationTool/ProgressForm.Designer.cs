namespace MigrationTool
{
    partial class ProgressForm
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
            this._migratingProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this._operationLabel = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this._migratingProgressBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _migratingProgressBar
            // 
            this._migratingProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._migratingProgressBar.Location = new System.Drawing.Point(12, 50);
            this._migratingProgressBar.Name = "_migratingProgressBar";
            this._migratingProgressBar.Size = new System.Drawing.Size(453, 23);
            this._migratingProgressBar.TabIndex = 0;
            // 
            // _operationLabel
            // 
            this._operationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._operationLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._operationLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._operationLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._operationLabel.Location = new System.Drawing.Point(12, 9);
            this._operationLabel.Name = "_operationLabel";
            this._operationLabel.Size = new System.Drawing.Size(453, 38);
            this._operationLabel.TabIndex = 1;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 85);
            this.ControlBox = false;
            this.Controls.Add(this._operationLabel);
            this.Controls.Add(this._migratingProgressBar);
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Migrating progress";
            this.Activated += new System.EventHandler(this.ProgressForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this._migratingProgressBar.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ProgressBarControl _migratingProgressBar;
        private DevExpress.XtraEditors.LabelControl _operationLabel;
    }
}
