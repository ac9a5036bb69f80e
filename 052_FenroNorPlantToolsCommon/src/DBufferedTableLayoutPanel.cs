using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A TableLayoutPanel that paints double-buffered, so that it redraws without flicker.
    /// </summary>
    public class DBufferedTableLayoutPanel : TableLayoutPanel
    {
        public DBufferedTableLayoutPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            DoubleBuffered = true;
        }
    }
}
