namespace FenroNor.DevExpressUtils
{
    partial class PropertyDimensionStyleDropdown
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.ComboBoxEdit _cbeGeneralDimensionStyle;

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
            this._cbeGeneralDimensionStyle = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this._cbeGeneralDimensionStyle.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _cbeGeneralDimensionStyle
            // 
            this._cbeGeneralDimensionStyle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cbeGeneralDimensionStyle.Location = new System.Drawing.Point(1, 1);
            this._cbeGeneralDimensionStyle.Margin = new System.Windows.Forms.Padding(0);
            this._cbeGeneralDimensionStyle.MinimumSize = new System.Drawing.Size(100, 20);
            this._cbeGeneralDimensionStyle.Name = "_cbeGeneralDimensionStyle";
            this._cbeGeneralDimensionStyle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
            this._cbeGeneralDimensionStyle.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this._cbeGeneralDimensionStyle.Size = new System.Drawing.Size(100, 20);
            this._cbeGeneralDimensionStyle.TabIndex = 0;
            // 
            // PropertyDimensionStyleDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._cbeGeneralDimensionStyle);
            this.MinimumSize = new System.Drawing.Size(100, 22);
            this.Name = "PropertyDimensionStyleDropdown";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(100, 22);
            ((System.ComponentModel.ISupportInitialize)(this._cbeGeneralDimensionStyle.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
