using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Gives plain WinForms controls the colours of the active skin (the modules' skin setting,
    /// else the default look and feel): dark skins get dark backgrounds and light text.
    /// </summary>
    public static class SkinColorHelper
    {
        #region Fields

        private static readonly string[] DarkSkinMarkers = { "Dark", "Black", "Bezier", "High Contrast" };

        private static readonly Color DarkBackColor = Color.FromArgb(45, 45, 48);
        private static readonly Color DarkForeColor = Color.FromArgb(241, 241, 241);
        private static readonly Color DarkHeaderBackColor = Color.FromArgb(63, 63, 70);
        private static readonly Color LightBackColor = SystemColors.Control;
        private static readonly Color LightForeColor = SystemColors.ControlText;
        private static readonly Color LightHeaderBackColor = SystemColors.GradientInactiveCaption;

        #endregion

        #region Public methods

        /// <summary>
        /// The colours of the active skin: background, text and header background. False when
        /// no skin is active (the colours are then empty).
        /// </summary>
        public static bool TryGetSkinColors(out Color backColor, out Color foreColor, out Color headerBackColor)
        {
            string skin = GetActiveSkinName();
            if (string.IsNullOrEmpty(skin))
            {
                backColor = Color.Empty;
                foreColor = Color.Empty;
                headerBackColor = Color.Empty;
                return false;
            }
            bool dark = IsDarkSkin(skin);
            backColor = dark ? DarkBackColor : LightBackColor;
            foreColor = dark ? DarkForeColor : LightForeColor;
            headerBackColor = dark ? DarkHeaderBackColor : LightHeaderBackColor;
            return true;
        }

        /// <summary>
        /// Colours <paramref name="control"/> and its plain WinForms children (panels, labels,
        /// check and radio boxes) with the active skin's colours.
        /// </summary>
        public static void ApplySkinColors(this Control control)
        {
            if (control == null || !TryGetSkinColors(out Color backColor, out Color foreColor, out _))
            {
                return;
            }
            ApplyTo(control, backColor, foreColor);
        }

        /// <summary>
        /// A copy of <paramref name="image"/> in which <paramref name="transparentColor"/> is transparent.
        /// </summary>
        public static Image MakeTransparentImage(Image image, Color transparentColor)
        {
            if (image == null)
            {
                return null;
            }
            var bitmap = new Bitmap(image);
            bitmap.MakeTransparent(transparentColor);
            return bitmap;
        }

        #endregion

        #region Private methods

        private static string GetActiveSkinName()
        {
            return !string.IsNullOrEmpty(PlantToolSkins.CurrentSkin) ? PlantToolSkins.CurrentSkin : UserLookAndFeel.Default.ActiveSkinName;
        }

        private static bool IsDarkSkin(string skin)
        {
            foreach (string marker in DarkSkinMarkers)
            {
                if (skin.IndexOf(marker, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static void ApplyTo(Control control, Color backColor, Color foreColor)
        {
            if (control is Panel || control is TableLayoutPanel || control is FlowLayoutPanel || control is SplitContainer
                || control is Label || control is CheckBox || control is RadioButton || control is GroupBox
                || control is UserControl || control is Form)
            {
                control.BackColor = backColor;
                control.ForeColor = foreColor;
            }
            foreach (Control child in control.Controls)
            {
                ApplyTo(child, backColor, foreColor);
            }
        }

        #endregion
    }
}
