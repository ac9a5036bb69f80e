// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    /// <summary>Draws a tree cell the default way: its text in the bounds of its editor.</summary>
    public class TreeListPaintHelper
    {
        public void DrawNodeCell(CustomDrawNodeCellEventArgs e)
        {
            Font font = e.Appearance?.Font ?? Control.DefaultFont;
            TextRenderer.DrawText(e.Graphics, e.CellText ?? string.Empty, font, e.EditViewInfo.Bounds, SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
