using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A SplitContainer that paints double-buffered, so that it redraws without flicker.
    /// </summary>
    public class DBufferedSplitContainer : SplitContainer
    {
        public DBufferedSplitContainer()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            DoubleBuffered = true;
        }
    }
}
