// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>Draws a row indicator as the grid's row header cell; an ImageIndex below zero leaves out the header's glyph.</summary>
    public class IndicatorObjectPainter : ObjectPainter
    {
        private readonly DataGridViewCellPaintingEventArgs _cell;

        public IndicatorObjectPainter(DataGridViewCellPaintingEventArgs cell) { _cell = cell; }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var parts = DataGridViewPaintParts.All;
            if (e is IndicatorObjectInfoArgs info && info.ImageIndex < 0) parts &= ~DataGridViewPaintParts.ContentForeground;
            _cell.Paint(_cell.ClipBounds, parts);
        }
    }
}
