// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A skinnable label: a WinForms label.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => { Appearance.ApplyTo(this); if (Appearance.Options.UseTextOptions) TextAlign = Appearance.TextOptions.ToContentAlignment(); };
            ImageOptions = new SimpleButtonImageOptions();
            ImageOptions.Changed += (s, e) => base.Image = ImageOptions.Image;
            LookAndFeel = new UserLookAndFeel(this);
            AutoSize = true;
        }
        public new AppearanceObject Appearance { get; }
        /// <summary>
        /// These appearances are only stored and never applied in this stub, whereas the DevExpress
        /// label switches to them while hovered, pressed or disabled.
        /// </summary>
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public int IndentBetweenImageAndText { get; set; }
        public SimpleButtonImageOptions ImageOptions { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public new LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            set { _autoSizeMode = value; base.AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; if (value == LabelAutoSizeMode.Vertical) UpdateVerticalSize(); }
        }
        public ImageAlignToText ImageAlignToText { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public LineLocation LineLocation { get; set; }
        public bool LineVisible { get; set; }
        public bool AllowHtmlString { get; set; }
        public bool ShowLineShadow { get; set; }
        public string ToolTip { get; set; }
        public IStyleController StyleController { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        /// <summary>
        /// HyperlinkClick is never raised here and AllowHtmlString changes nothing, unlike
        /// DevExpress, where HTML text can hold hyperlinks whose click raises this event.
        /// </summary>
        public event HyperlinkClickEventHandler HyperlinkClick;
        /// <summary>The size the text needs.</summary>
        public Size CalcBestSize() { var s = TextRenderer.MeasureText(Text ?? "", Font); return new Size(s.Width + Padding.Horizontal, s.Height + Padding.Vertical); }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (_autoSizeMode == LabelAutoSizeMode.Vertical) UpdateVerticalSize(); }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (_autoSizeMode == LabelAutoSizeMode.Vertical) UpdateVerticalSize(); }

        private bool _sizing;
        private void UpdateVerticalSize()
        {
            if (_sizing || Width <= 0) return;
            _sizing = true;
            try { Height = TextRenderer.MeasureText(Text ?? "", Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical; }
            finally { _sizing = false; }
        }
    }
}
