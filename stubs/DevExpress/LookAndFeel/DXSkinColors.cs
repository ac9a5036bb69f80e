// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Drawing;

namespace DevExpress.LookAndFeel
{
    /// <summary>The colours a skin gives to states.</summary>
    public static class DXSkinColors
    {
        /// <summary>Text colours.</summary>
        public static class ForeColors
        {
            public static Color Critical => Color.Red;
            public static Color Warning => Color.DarkOrange;
            public static Color Question => Color.RoyalBlue;
            public static Color DisabledText => SystemColors.GrayText;
        }
    }
}
