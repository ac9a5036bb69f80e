/*
 * Builds the small 16x16 link-status icons for plant objects. Each method creates a new bitmap,
 * draws one or more filled circles on it and returns it undisposed, so the caller owns it. Colors
 * come from the matching PaletteSettings property as packed ARGB values. If settings is null, the
 * PaletteSettings default is used instead.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using System.Drawing;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon
{
	public static class ObjectLocationBitmapCreator
	{
		/// <summary>
		/// Creates multi colored bitmap with four circles, one in each of the four link status colors (PID, P3D, PID and P3D, inconsistent)
		/// </summary>
		public static Bitmap CreateObjectLocationAllBitmap(PaletteSettings settings)
		{
			// A new bitmap starts fully transparent, so every pixel not covered by a circle stays
			// see-through.
			Bitmap bitmap = new Bitmap(16, 16);
			// The Graphics is disposed before the bitmap is returned, which flushes all drawing
			// into the bitmap.
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Each status color gets its own brush, and each brush is disposed as soon as its
				// circle is drawn.
				using (Brush PIDBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusPIDColor ?? PaletteSettings.DefaultLinkStatusPIDColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// The 5x5 box spans x 4..8 and y 0..4, giving the top point of a diamond of
					// four small dots.
					g.FillEllipse(PIDBrush, new Rectangle(4, 0, 5, 5)); // upper
				}

				using (Brush P3DBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusP3DColor ?? PaletteSettings.DefaultLinkStatusP3DColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// Covers x 9..13 and y 4..8. No dot reaches columns 14 and 15, so those stay
					// transparent.
					g.FillEllipse(P3DBrush, new Rectangle(9, 4, 5, 5)); // right
				}

				using (Brush PIDP3DBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusPIDP3DColor ?? PaletteSettings.DefaultLinkStatusPIDP3DColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// Covers x 4..8 and y 9..13, directly below the upper dot.
					g.FillEllipse(PIDP3DBrush, new Rectangle(4, 9, 5, 5)); // bottom
				}


				using (Brush InconsistentBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusInconsistentColor ?? PaletteSettings.DefaultLinkStatusInconsistentColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// Covers x 0..4 and y 5..9, one row lower than the right dot, so the diamond
					// is not exactly symmetric.
					g.FillEllipse(InconsistentBrush, new Rectangle(0, 5, 5, 5)); // left
				}
			}

			// The caller must dispose the returned bitmap.
			return bitmap;
		}

		/// <summary>
		/// Creates bitmap with circle in the middle. PID link status color only.
		/// </summary>
		public static Bitmap CreateObjectLocationPIDBitmap(PaletteSettings settings)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				using (Brush PIDBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusPIDColor ?? PaletteSettings.DefaultLinkStatusPIDColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// The 13x13 circle spans pixels 2..14, leaving two transparent columns and
					// rows on the left and top but only one on the right and bottom.
					g.FillEllipse(PIDBrush, new Rectangle(2, 2, 13, 13));
				}
			}

			return bitmap;
		}

		/// <summary>
		/// Creates bitmap with circle in the middle. P3D link status color only.
		/// </summary>
		public static Bitmap CreateObjectLocationP3DBitmap(PaletteSettings settings)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// The drawing is the same as the PID icon; only the color source differs.
				using (Brush P3DBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusP3DColor ?? PaletteSettings.DefaultLinkStatusP3DColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					g.FillEllipse(P3DBrush, new Rectangle(2, 2, 13, 13));
				}
			}

			return bitmap;
		}

		/// <summary>
		/// Creates bitmap with circle in the middle. Link status color for PID and P3D.
		/// </summary>
		public static Bitmap CreateObjectLocationPIDP3DBitmap(PaletteSettings settings)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// This uses the combined PID-and-P3D color, the one drawn as the bottom dot in the
				// four-dot icon.
				using (Brush PIDP3DBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusPIDP3DColor ?? PaletteSettings.DefaultLinkStatusPIDP3DColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					g.FillEllipse(PIDP3DBrush, new Rectangle(2, 2, 13, 13));
				}
			}

			return bitmap;
		}

		/// <summary>
		/// Creates bitmap with circle in the middle. Inconsistent link status color only.
		/// </summary>
		public static Bitmap CreateObjectLocationInconsistentBitmap(PaletteSettings settings)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// A single large circle in the inconsistent color; compare the three-dot variant
				// below.
				using (Brush InconsistentBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusInconsistentColor ?? PaletteSettings.DefaultLinkStatusInconsistentColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					g.FillEllipse(InconsistentBrush, new Rectangle(2, 2, 13, 13));
				}
			}

			return bitmap;
		}

		/// <summary>
		/// Creates bitmap with three circles. Inconsistent link status color only.
		/// </summary>
		public static Bitmap CreateObjectLocationInconsistenciesBitmap(PaletteSettings settings)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				using (Brush InconsistentBrush = new SolidBrush(Color.FromArgb(settings?.LinkStatusInconsistentColor ?? PaletteSettings.DefaultLinkStatusInconsistentColor)))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

					// The dot is at x 5..9 and y 0..4. All three dots share one brush, and there
					// is no right-hand dot.
					g.FillEllipse(InconsistentBrush, new Rectangle(5, 0, 5, 5)); // upper
					// The bottom dot is at x 5..9 and y 8..12, 8 pixels below the upper one.
					g.FillEllipse(InconsistentBrush, new Rectangle(5, 8, 5, 5)); // bottom
					// The left dot is at x 0..4 and y 4..8, vertically centred between the upper
					// and bottom dots.
					g.FillEllipse(InconsistentBrush, new Rectangle(0, 4, 5, 5)); // left
				}
			}

			return bitmap;
		}
	}
}
