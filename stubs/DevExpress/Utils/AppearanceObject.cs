// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>Colours, font and text layout of a visual element; controls copy them onto the WinForms control.</summary>
    public class AppearanceObject
    {
        private Font _font;
        private Color _foreColor = Color.Empty, _backColor = Color.Empty;

        public AppearanceObject() { Options = new AppearanceOptions(); TextOptions = new TextOptions(); }
        /// <summary>Fills the bounds with the back colour (the control's window colour when none is set).</summary>
        public void DrawBackground(DevExpress.Utils.Drawing.GraphicsCache cache, Rectangle bounds)
        {
            // BackColor2 and GradientMode are ignored here, unlike DevExpress, which can fill the
            // bounds with a gradient between the two back colours.
            using (var brush = new SolidBrush(BackColor.IsEmpty ? SystemColors.Window : BackColor)) cache.Graphics.FillRectangle(brush, bounds);
        }
        /// <summary>The string format of the text options: one line, vertically centred, trimmed with an ellipsis.</summary>
        public StringFormat GetStringFormat() => new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };

        public event EventHandler Changed;

        public Font Font { get => _font; set { _font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color ForeColor { get => _foreColor; set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor { get => _backColor; set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Image Image { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public float FontSizeDelta { get; set; }
        public AppearanceOptions Options { get; }
        public TextOptions TextOptions { get; }

        public Font GetFont() => _font ?? Control.DefaultFont;
        /// <summary>
        /// The cache argument is ignored and a new brush is made on each call, which the caller
        /// must dispose; DevExpress takes the brush from the cache instead.
        /// </summary>
        public Brush GetForeBrush(DevExpress.Utils.Drawing.GraphicsCache cache) => new SolidBrush(GetForeColor());

        public Color GetForeColor() => _foreColor.IsEmpty ? SystemColors.ControlText : _foreColor;
        public Color GetBackColor() => _backColor.IsEmpty ? SystemColors.Control : _backColor;

        /// <summary>
        /// Unlike the DevExpress Assign, which copies every appearance setting, this one leaves
        /// GradientMode, FontStyleDelta, FontSizeDelta and the UseImage flag as they were.
        /// </summary>
        public virtual void Assign(AppearanceObject other)
        {
            if (other == null) return;
            _font = other._font; _foreColor = other._foreColor; _backColor = other._backColor;
            BackColor2 = other.BackColor2; BorderColor = other.BorderColor; Image = other.Image;
            TextOptions.Assign(other.TextOptions);
            Options.UseFont = other.Options.UseFont; Options.UseForeColor = other.Options.UseForeColor; Options.UseBackColor = other.Options.UseBackColor;
            Options.UseTextOptions = other.Options.UseTextOptions; Options.UseBorderColor = other.Options.UseBorderColor;
            OnChanged();
        }

        /// <summary>
        /// Only the font and the two main colours are cleared; BackColor2, BorderColor, Image and
        /// the text options keep their values, unlike DevExpress, where Reset restores every
        /// setting.
        /// </summary>
        public void Reset()
        {
            _font = null; _foreColor = Color.Empty; _backColor = Color.Empty;
            Options.UseFont = Options.UseForeColor = Options.UseBackColor = false;
            OnChanged();
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            using (var brush = new SolidBrush(GetForeColor()))
            using (var format = TextOptions.GetStringFormat())
                cache.Graphics.DrawString(text ?? "", GetFont(), brush, bounds, format);
        }

        public void FillRectangle(GraphicsCache cache, Rectangle bounds)
        {
            using (var brush = new SolidBrush(GetBackColor())) cache.Graphics.FillRectangle(brush, bounds);
        }

        /// <summary>Copies the set values onto a WinForms control.</summary>
        public void ApplyTo(Control c)
        {
            if (c == null) return;
            if (_font != null) c.Font = _font;
            if (!_foreColor.IsEmpty) c.ForeColor = _foreColor;
            if (!_backColor.IsEmpty) { try { c.BackColor = _backColor; } catch (ArgumentException) { } }
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}
