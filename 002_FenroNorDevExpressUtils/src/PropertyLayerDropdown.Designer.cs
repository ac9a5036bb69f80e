namespace FenroNor.DevExpressUtils
{
    partial class PropertyLayerDropdown
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.ComboBoxEdit _icbGeneralLayer;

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._icbGeneralLayer = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this._icbGeneralLayer.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _icbGeneralLayer
            // 
            this._icbGeneralLayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._icbGeneralLayer.Location = new System.Drawing.Point(1, 1);
            this._icbGeneralLayer.Margin = new System.Windows.Forms.Padding(0);
            this._icbGeneralLayer.MinimumSize = new System.Drawing.Size(100, 20);
            this._icbGeneralLayer.Name = "_icbGeneralLayer";
            this._icbGeneralLayer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
            this._icbGeneralLayer.Properties.BeforePopup += new System.EventHandler(this.OnGeneralLayer_Properties_BeforePopup);
            this._icbGeneralLayer.Size = new System.Drawing.Size(100, 20);
            this._icbGeneralLayer.TabIndex = 0;
            // 
            // PropertyLayerDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._icbGeneralLayer);
            this.MinimumSize = new System.Drawing.Size(100, 22);
            this.Name = "PropertyLayerDropdown";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(100, 22);
            ((System.ComponentModel.ISupportInitialize)(this._icbGeneralLayer.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
