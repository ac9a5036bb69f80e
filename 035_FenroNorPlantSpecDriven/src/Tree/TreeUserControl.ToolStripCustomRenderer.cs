/*
 * Toolstrip renderer that keeps the standard system drawing but overrides border painting with an
 * empty method, so no border is drawn.
 */
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        public class ToolStripCustomRenderer : ToolStripSystemRenderer
        {
            public ToolStripCustomRenderer() { }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) { }
        }
    }
}
