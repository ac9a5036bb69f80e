/*
 * A user control that wraps a DevExpress ButtonEdit for an optional numeric line type scale. The
 * editor's mask accepts doubles in en-US format with four decimals. An empty value means no scale,
 * shown with the same "use current" text as the dropdowns. Scale reads and writes through GetValue
 * and SetValue, and the Clear button empties the value.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.DevExpressUtils
{
    public class PropertyLineTypeScaleEditor : System.Windows.Forms.UserControl
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.ButtonEdit _bteGeneralLineTypeScale;

        public PropertyLineTypeScaleEditor()
        {
            InitializeComponent();
            // Null input must be allowed, or the editor could not be emptied.
            _bteGeneralLineTypeScale.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            _bteGeneralLineTypeScale.ButtonClick -= OnGeneralLinetypeScale_ButtonClick;
            _bteGeneralLineTypeScale.ButtonClick += OnGeneralLinetypeScale_ButtonClick;
            Localize();
        }

        public void Localize()
        {
            _bteGeneralLineTypeScale.Properties.NullText = PlantToolsResources.SymbolProperty_General_UseCurrent;
            _bteGeneralLineTypeScale.Properties.NullValuePrompt = PlantToolsResources.SymbolProperty_General_UseCurrent;
        }

        /// <summary>
        /// Null means no scale is set. The value is read from the editor each time and is not
        /// cached.
        /// </summary>
        public double? Scale
        {
            get
            {
                GetValue(out double? scale);
                return scale;
            }
            set
            {
                SetValue(value);
            }
        }

        public void SetValue(double? scale)
        {
            _bteGeneralLineTypeScale.EditValue = scale;
        }
        public void GetValue(out double? scale)
        {
            scale = null;
            
            object objScale = _bteGeneralLineTypeScale.EditValue;

            // A null, empty or whitespace value gives null. This covers the initial empty-string
            // EditValue set in InitializeComponent.
            if (objScale != null && !String.IsNullOrEmpty(objScale.ToString().Trim()))
            {
                scale = Convert.ToDouble(objScale);
            }
        }
        /// <summary>
        /// Any button click clears the value; the only button added in InitializeComponent is
        /// Clear.
        /// </summary>
        public void OnGeneralLinetypeScale_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            _bteGeneralLineTypeScale.EditValue = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._bteGeneralLineTypeScale = new DevExpress.XtraEditors.ButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this._bteGeneralLineTypeScale.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _bteGeneralLineTypeScale
            // 
            this._bteGeneralLineTypeScale.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteGeneralLineTypeScale.EditValue = "";
            this._bteGeneralLineTypeScale.Location = new System.Drawing.Point(1, 1);
            this._bteGeneralLineTypeScale.Margin = new System.Windows.Forms.Padding(0);
            this._bteGeneralLineTypeScale.MinimumSize = new System.Drawing.Size(90, 20);
            this._bteGeneralLineTypeScale.Name = "_bteGeneralLineTypeScale";
            this._bteGeneralLineTypeScale.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Clear)});
            this._bteGeneralLineTypeScale.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this._bteGeneralLineTypeScale.Properties.MaskSettings.Set("mask", "f4");
            this._bteGeneralLineTypeScale.Properties.MaskSettings.Set("valueType", typeof(double));
            this._bteGeneralLineTypeScale.Properties.MaskSettings.Set("culture", "en-US");
            this._bteGeneralLineTypeScale.Properties.MaskSettings.Set("valueAfterDelete", default(DevExpress.Data.Mask.NumericMaskManager.ValueAfterDelete));
            this._bteGeneralLineTypeScale.Properties.MaskSettings.Set("hideInsignificantZeros", null);
            this._bteGeneralLineTypeScale.Size = new System.Drawing.Size(126, 20);
            this._bteGeneralLineTypeScale.TabIndex = 0;
            // 
            // PropertyLineTypeScaleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._bteGeneralLineTypeScale);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(0, 22);
            this.Name = "PropertyLineTypeScaleEditor";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(128, 22);
            ((System.ComponentModel.ISupportInitialize)(this._bteGeneralLineTypeScale.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
