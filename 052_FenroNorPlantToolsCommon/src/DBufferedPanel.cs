using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A Panel that paints double-buffered, so that it redraws without flicker.
    /// </summary>
    public class DBufferedPanel : Panel
    {
        public DBufferedPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            DoubleBuffered = true;
        }
    }
}
