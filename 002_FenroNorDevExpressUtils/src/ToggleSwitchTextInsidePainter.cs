/*
 * Draws the toggle switch with its state text placed over the switch instead of beside it, and can
 * paint a green highlight for the On state. DrawContent centers the caption and moves its
 * rectangle according to where the glyph sits. It then lets the base painter draw and overlays the
 * highlight. The highlight fills the shrunken glyph area green, whites out its overlap with the
 * switch rectangle and redraws the On text in white.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;
using System.Linq;

namespace FenroNor.DevExpressUtils
{
	internal class ToggleSwitchTextInsidePainter : DevExpress.XtraEditors.Drawing.ToggleSwitchPainter
	{
		private static readonly System.Drawing.Color OnStateTrackColor = System.Drawing.Color.FromArgb(46, 160, 67);
		public ToggleSwitchTextInsidePainter() : base()
		{
		}
		protected override void DrawContent(ControlGraphicsInfoArgs info)
		{
			var checkEditViewInfo = info.ViewInfo as DevExpress.XtraEditors.ViewInfo.BaseCheckEditViewInfo;
			checkEditViewInfo.CheckInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			var toggleObjInfoArgs = checkEditViewInfo.CheckInfo as ToggleObjectInfoArgs;
			// If the glyph shares the switch's left edge, the caption starts at the switch's right
			// edge. For example, SwitchRect X=10, Width=40 gives a caption at X=50, Width=40. If
			// the glyph shares the right edge, the caption starts at the glyph's X.
			if (toggleObjInfoArgs.GlyphRect.X == toggleObjInfoArgs.SwitchRect.X)
				checkEditViewInfo.CheckInfo.CaptionRect = new Rectangle(toggleObjInfoArgs.SwitchRect.Right, toggleObjInfoArgs.SwitchRect.Y, toggleObjInfoArgs.SwitchRect.Width, toggleObjInfoArgs.SwitchRect.Height);
			else if (toggleObjInfoArgs.GlyphRect.Right == toggleObjInfoArgs.SwitchRect.Right)
				checkEditViewInfo.CheckInfo.CaptionRect = new Rectangle(toggleObjInfoArgs.GlyphRect.X, toggleObjInfoArgs.GlyphRect.Y, toggleObjInfoArgs.SwitchRect.Width, toggleObjInfoArgs.SwitchRect.Height);

			// The base draws with the adjusted caption rectangle, and the highlight must follow so
			// it paints over that output.
			base.DrawContent(info);

			DrawOnStateHighlight(info, checkEditViewInfo, toggleObjInfoArgs);
		}
		private static void DrawOnStateHighlight(ControlGraphicsInfoArgs info, DevExpress.XtraEditors.ViewInfo.BaseCheckEditViewInfo viewInfo, ToggleObjectInfoArgs infoArgs)
		{
			var item = viewInfo?.Item as RepositoryItemToggleSwitchTextInside;
			if (item == null || !item.HighlightOnState)
				return;
			var toggleSwitch = viewInfo.OwnerEdit as ToggleSwitch;
			// Switches that are Off or disabled keep the base look.
			if (toggleSwitch == null || !toggleSwitch.IsOn || !toggleSwitch.Enabled)
				return;
			var glyphRect = infoArgs.GlyphRect;
			if (glyphRect.Width <= 0 || glyphRect.Height <= 0)
				return;
			var highlightRect = glyphRect;
			// The rectangle shrinks one pixel per side, so 40x20 becomes 38x18. A glyph 2 pixels
			// wide or less ends up empty and is skipped.
			highlightRect.Inflate(-1, -1);
			if (highlightRect.Width <= 0 || highlightRect.Height <= 0)
				return;
			info.Cache.FillRectangle(info.Cache.GetSolidBrush(OnStateTrackColor), highlightRect);
			// The overlap with the switch rectangle is painted white, and an empty overlap paints
			// nothing.
			var thumbRect = Rectangle.Intersect(infoArgs.SwitchRect, highlightRect);
			if (thumbRect.Width > 0 && thumbRect.Height > 0)
				info.Cache.FillRectangle(info.Cache.GetSolidBrush(System.Drawing.Color.White), thumbRect);
			string text = item.OnText;
			var captionRect = viewInfo.CheckInfo.CaptionRect;
			// The On text is redrawn in the caption rectangle chosen in DrawContent.
			if (!string.IsNullOrEmpty(text) && captionRect.Width > 0 && captionRect.Height > 0)
			{
				// The text is centered on one line, with an ellipsis when it does not fit.
				using (System.Drawing.StringFormat format = new System.Drawing.StringFormat { Alignment = System.Drawing.StringAlignment.Center, LineAlignment = System.Drawing.StringAlignment.Center, FormatFlags = System.Drawing.StringFormatFlags.NoWrap, Trimming = System.Drawing.StringTrimming.EllipsisCharacter })
					info.Cache.DrawString(text, viewInfo.CheckInfo.Appearance.Font, info.Cache.GetSolidBrush(System.Drawing.Color.White), captionRect, format);
			}
		}
	}
}
