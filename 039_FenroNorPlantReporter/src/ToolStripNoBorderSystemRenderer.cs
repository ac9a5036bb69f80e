using System.Windows.Forms;

namespace FenroNor.PlantReporter
{
	/// <summary>
	/// Custom system renderer that prevents the toolstrip border from being drawn.
	/// </summary>
	public class ToolStripNoBorderSystemRenderer : ToolStripSystemRenderer
	{
		public ToolStripNoBorderSystemRenderer()
		{
		}

		/// <summary>
		/// Leaving out the base call skips the system renderer's border drawing, while every other
		/// part of the strip still renders as usual.
		/// </summary>
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			// Do nothing - prevents the border from being drawn
		}
	}
}
