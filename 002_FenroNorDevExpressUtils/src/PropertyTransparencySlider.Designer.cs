using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace FenroNor.DevExpressUtils
{
    partial class PropertyTransparencySlider
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        readonly System.ComponentModel.IContainer _components = null;

        private void OnSetInvisibilyEdit_KeyDown(object sender, KeyEventArgs e)
        {
            _isInEditMode = true;
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this._tlpBase = new System.Windows.Forms.TableLayoutPanel();
            this._tlpSetInvisibily = new System.Windows.Forms.TableLayoutPanel();
            this._icbSelectInvisibilityType = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this._bteSetInvisibilityEditor = new DevExpress.XtraEditors.ButtonEdit();
            this._tbcSetInvisibilitySlider = new DevExpress.XtraEditors.TrackBarControl();
            this._tlpBase.SuspendLayout();
            this._tlpSetInvisibily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._icbSelectInvisibilityType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bteSetInvisibilityEditor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbcSetInvisibilitySlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbcSetInvisibilitySlider.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _tlpBase
            // 
            this._tlpBase.AutoSize = true;
            this._tlpBase.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tlpBase.ColumnCount = 1;
            this._tlpBase.ColumnStyles.Add(new ColumnStyle());
            this._tlpBase.Controls.Add(this._tlpSetInvisibily, 0, 0);
            this._tlpBase.Dock = DockStyle.Fill;
            this._tlpBase.Location = new System.Drawing.Point(1, 1);
            this._tlpBase.Margin = new Padding(0);
            this._tlpBase.Name = "_tlpBase";
            this._tlpBase.RowCount = 1;
            this._tlpBase.RowStyles.Add(new RowStyle());
            this._tlpBase.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._tlpBase.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._tlpBase.Size = new System.Drawing.Size(341, 20);
            this._tlpBase.TabIndex = 0;
            // 
            // _tlpSetInvisibily
            // 
            this._tlpSetInvisibily.AutoSize = true;
            this._tlpSetInvisibily.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tlpSetInvisibily.ColumnCount = 3;
            this._tlpSetInvisibily.ColumnStyles.Add(new ColumnStyle());
            this._tlpSetInvisibily.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tlpSetInvisibily.ColumnStyles.Add(new ColumnStyle());
            this._tlpSetInvisibily.Controls.Add(this._icbSelectInvisibilityType, 0, 0);
            this._tlpSetInvisibily.Controls.Add(this._bteSetInvisibilityEditor, 2, 0);
            this._tlpSetInvisibily.Controls.Add(this._tbcSetInvisibilitySlider, 1, 0);
            this._tlpSetInvisibily.Dock = DockStyle.Fill;
            this._tlpSetInvisibily.Location = new System.Drawing.Point(0, 0);
            this._tlpSetInvisibily.Margin = new Padding(0);
            this._tlpSetInvisibily.Name = "_tlpSetInvisibily";
            this._tlpSetInvisibily.RowCount = 1;
            this._tlpSetInvisibily.RowStyles.Add(new RowStyle());
            this._tlpSetInvisibily.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._tlpSetInvisibily.Size = new System.Drawing.Size(341, 20);
            this._tlpSetInvisibily.TabIndex = 1;
            // 
            // _icbSelectInvisibilityType
            // 
            this._icbSelectInvisibilityType.Dock = DockStyle.Fill;
            this._icbSelectInvisibilityType.Location = new System.Drawing.Point(0, 0);
            this._icbSelectInvisibilityType.Margin = new Padding(0);
            this._icbSelectInvisibilityType.MaximumSize = new System.Drawing.Size(35, 20);
            this._icbSelectInvisibilityType.Name = "_icbSelectInvisibilityType";
            this._icbSelectInvisibilityType.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this._icbSelectInvisibilityType.Properties.DropDownRows = 3;
            this._icbSelectInvisibilityType.Properties.GlyphAlignment = HorzAlignment.Center;
            this._icbSelectInvisibilityType.Size = new System.Drawing.Size(35, 20);
            this._icbSelectInvisibilityType.TabIndex = 0;
            // 
            // _bteSetInvisibilityEditor
            // 
            this._bteSetInvisibilityEditor.Dock = DockStyle.Fill;
            this._bteSetInvisibilityEditor.EditValue = "";
            this._bteSetInvisibilityEditor.Location = new System.Drawing.Point(291, 0);
            this._bteSetInvisibilityEditor.Margin = new Padding(0);
            this._bteSetInvisibilityEditor.MinimumSize = new System.Drawing.Size(50, 20);
            this._bteSetInvisibilityEditor.Name = "_bteSetInvisibilityEditor";
            this._bteSetInvisibilityEditor.Properties.AllowNullInput = DefaultBoolean.True;
            this._bteSetInvisibilityEditor.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Delete)});
            this._bteSetInvisibilityEditor.Size = new System.Drawing.Size(50, 20);
            this._bteSetInvisibilityEditor.TabIndex = 1;
            this._bteSetInvisibilityEditor.EditValueChanged += new System.EventHandler(this.OnSetInvisibilyEdit_EditValueChanged);
            this._bteSetInvisibilityEditor.KeyDown += new KeyEventHandler(this.OnSetInvisibilyEdit_KeyDown);
            // 
            // _tbcSetInvisibilitySlider
            // 
            this._tbcSetInvisibilitySlider.Dock = DockStyle.Fill;
            this._tbcSetInvisibilitySlider.EditValue = null;
            this._tbcSetInvisibilitySlider.Location = new System.Drawing.Point(38, 2);
            this._tbcSetInvisibilitySlider.Margin = new Padding(3, 2, 3, 0);
            this._tbcSetInvisibilitySlider.Name = "_tbcSetInvisibilitySlider";
            this._tbcSetInvisibilitySlider.Properties.AutoSize = false;
            this._tbcSetInvisibilitySlider.Properties.LabelAppearance.Options.UseTextOptions = true;
            this._tbcSetInvisibilitySlider.Properties.LabelAppearance.TextOptions.HAlignment = HorzAlignment.Center;
            this._tbcSetInvisibilitySlider.Properties.Maximum = 90;
            this._tbcSetInvisibilitySlider.Properties.TickStyle = TickStyle.None;
            this._tbcSetInvisibilitySlider.Size = new System.Drawing.Size(250, 18);
            this._tbcSetInvisibilitySlider.TabIndex = 2;
            // 
            // PropertyTransparencySlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._tlpBase);
            this.Margin = new Padding(0);
            this.MinimumSize = new System.Drawing.Size(0, 22);
            this.Name = "PropertyTransparencySlider";
            this.Padding = new Padding(1);
            this.Size = new System.Drawing.Size(343, 22);
            this._tlpBase.ResumeLayout(false);
            this._tlpBase.PerformLayout();
            this._tlpSetInvisibily.ResumeLayout(false);
            this._tlpSetInvisibily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._icbSelectInvisibilityType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bteSetInvisibilityEditor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbcSetInvisibilitySlider.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tbcSetInvisibilitySlider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TableLayoutPanel _tlpBase;
        private DevExpress.XtraEditors.ImageComboBoxEdit _icbSelectInvisibilityType;
        private TableLayoutPanel _tlpSetInvisibily;
        private DevExpress.XtraEditors.TrackBarControl _tbcSetInvisibilitySlider;
        private DevExpress.XtraEditors.ButtonEdit _bteSetInvisibilityEditor;
    }
}
