using System;
using DevExpress.Utils;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
  partial class WizardPage08_CatalogDataViewerConfig
  {
    private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this._columnsOrder = new System.Windows.Forms.Label();
            this._panel1 = new System.Windows.Forms.Panel();
            this._downBtn = new DevExpress.XtraEditors.SimpleButton();
            this._upBtn = new DevExpress.XtraEditors.SimpleButton();
            this._panel2 = new System.Windows.Forms.Panel();
            this._columnsList = new System.Windows.Forms.ListBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._panel1.SuspendLayout();
            this._panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _columnsOrder
            // 
            this._columnsOrder.AutoSize = true;
            this._columnsOrder.Location = new System.Drawing.Point(3, 3);
            this._columnsOrder.Name = "_columnsOrder";
            this._columnsOrder.Size = new System.Drawing.Size(77, 13);
            this._columnsOrder.TabIndex = 0;
            this._columnsOrder.Text = "Columns order:";
            // 
            // _panel1
            // 
            this._panel1.Controls.Add(this._downBtn);
            this._panel1.Controls.Add(this._upBtn);
            this._panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this._panel1.Location = new System.Drawing.Point(318, 0);
            this._panel1.Name = "_panel1";
            this._panel1.Size = new System.Drawing.Size(34, 242);
            this._panel1.TabIndex = 1;
            // 
            // _downBtn
            // 
            this._downBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._downBtn.Location = new System.Drawing.Point(5, 138);
            this._downBtn.Name = "_downBtn";
            this._downBtn.Size = new System.Drawing.Size(25, 25);
            this._downBtn.TabIndex = 1;
            this._downBtn.Click += new System.EventHandler(this.OnDownBtn_Click);
            // 
            // _upBtn
            // 
            this._upBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._upBtn.Location = new System.Drawing.Point(5, 107);
            this._upBtn.Name = "_upBtn";
            this._upBtn.Size = new System.Drawing.Size(25, 25);
            this._upBtn.TabIndex = 0;
            this._upBtn.Click += new System.EventHandler(this.OnUpBtn_Click);
            // 
            // _panel2
            // 
            this._panel2.Controls.Add(this._columnsOrder);
            this._panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this._panel2.Location = new System.Drawing.Point(0, 0);
            this._panel2.Name = "_panel2";
            this._panel2.Size = new System.Drawing.Size(318, 20);
            this._panel2.TabIndex = 3;
            // 
            // _columnsList
            // 
            this._columnsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._columnsList.FormattingEnabled = true;
            this._columnsList.Location = new System.Drawing.Point(0, 20);
            this._columnsList.Name = "_columnsList";
            this._columnsList.Size = new System.Drawing.Size(318, 222);
            this._columnsList.TabIndex = 4;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // CatalogDataViewerConfigWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._columnsList);
            this.Controls.Add(this._panel2);
            this.Controls.Add(this._panel1);
            this.Name = "CatalogDataViewerConfigWizardPage";
            this.Size = new System.Drawing.Size(352, 242);
            this._panel1.ResumeLayout(false);
            this._panel2.ResumeLayout(false);
            this._panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.Label _columnsOrder;
        private System.Windows.Forms.Panel _panel1;
        private System.Windows.Forms.ListBox _columnsList;
        private System.Windows.Forms.Panel _panel2;
        private DevExpress.XtraEditors.SimpleButton _downBtn;
        private DevExpress.XtraEditors.SimpleButton _upBtn;
  }
}
