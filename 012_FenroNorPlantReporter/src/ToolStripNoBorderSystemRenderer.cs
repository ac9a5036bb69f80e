using System.Windows.Forms;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Custom ToolStripRenderer to remove borders from ToolStrip and ContextMenuStrip.
    /// </summary>
    public class ToolStripNoBorderSystemRenderer : ToolStripSystemRenderer
    {
        /// <summary>
        /// Parameterless so it can be assigned as a ToolStrip renderer; everything except the
        /// border is drawn by the system renderer.
        /// </summary>
        public ToolStripNoBorderSystemRenderer() { }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Leave this method empty to avoid drawing any border
        }
    }
}
