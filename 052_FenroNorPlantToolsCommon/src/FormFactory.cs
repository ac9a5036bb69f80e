using System.Drawing;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Sizes of the generated dialogs: a wide task dialog is WidthMultiplier() times 250 pixels
    /// (1250 at 96 dpi), scaled with the screen's dpi.
    /// </summary>
    public static class FormFactory
    {
        private const double BaseMultiplier = 5.0;

        public static double WidthMultiplier()
        {
            using (var g = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return BaseMultiplier * g.DpiX / 96.0;
            }
        }
    }
}
