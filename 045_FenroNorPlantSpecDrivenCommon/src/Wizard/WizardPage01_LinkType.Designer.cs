namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    partial class WizardPage01_LinkType
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPage01_LinkType));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._sdcRadioBtn = new System.Windows.Forms.RadioButton();
            this._nsdcRadioBtn = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.tableLayoutPanel1.Controls.Add(this._sdcRadioBtn, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._nsdcRadioBtn, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(506, 175);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _sdcRadioBtn
            // 
            this._sdcRadioBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this._sdcRadioBtn.AutoSize = true;
            this._sdcRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sdcRadioBtn.Location = new System.Drawing.Point(23, 103);
            this._sdcRadioBtn.Name = "_sdcRadioBtn";
            this._sdcRadioBtn.Size = new System.Drawing.Size(466, 54);
            this._sdcRadioBtn.TabIndex = 1;
            this._sdcRadioBtn.Text = resources.GetString("_sdcRadioBtn.Text");
            this._sdcRadioBtn.UseVisualStyleBackColor = true;
            this._sdcRadioBtn.CheckedChanged += new System.EventHandler(this.OnNsdcRadioBtn_CheckedChanged);
            // 
            // _nsdcRadioBtn
            // 
            this._nsdcRadioBtn.AutoSize = true;
            this._nsdcRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nsdcRadioBtn.Location = new System.Drawing.Point(23, 28);
            this._nsdcRadioBtn.Name = "_nsdcRadioBtn";
            this._nsdcRadioBtn.Size = new System.Drawing.Size(466, 44);
            this._nsdcRadioBtn.TabIndex = 0;
            this._nsdcRadioBtn.Tag = "";
            this._nsdcRadioBtn.Text = "Non-Spec driven class (e.g. Equipment)\r\n  Use this option if you want to link objects between P&&ID and 3D which arent spec d" +
    "riven.\r\n";
            this._nsdcRadioBtn.UseVisualStyleBackColor = true;
            this._nsdcRadioBtn.CheckedChanged += new System.EventHandler(this.OnSdcRadioBtn_CheckedChanged);
            // 
            // WizardPage01_LinkType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LinkTypeWizardPage";
            this.Size = new System.Drawing.Size(506, 175);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton _nsdcRadioBtn;
        private System.Windows.Forms.RadioButton _sdcRadioBtn;

    }
}
