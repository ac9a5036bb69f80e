using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Tells the user of a palette that F1 opens the help on it: a tool tip on the palette with the
    /// help hint, kept in the palette's components so that it goes when the palette goes.
    /// </summary>
    internal static class HelpToolTips
    {
        public static void Apply(Control control)
        {
            if (control == null)
                return;
            var toolTip = new ToolTip { ToolTipTitle = PlantToolsResources.HelpToolTips_HelpOnThisMenu };
            toolTip.SetToolTip(control, PlantToolsResources.HelpToolTips_LearnMore);
            control.Disposed += (s, e) => toolTip.Dispose();
        }
    }
}
