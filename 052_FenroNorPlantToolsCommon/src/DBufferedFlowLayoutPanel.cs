using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A FlowLayoutPanel that paints double-buffered, so that it redraws without flicker.
    /// </summary>
    public class DBufferedFlowLayoutPanel : FlowLayoutPanel
    {
        public DBufferedFlowLayoutPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            DoubleBuffered = true;
        }
    }
}
