// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows.ToolPalette): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Styles;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
    /// <summary>A tool of the tool palettes. The stand-in shows no palettes: running a symbol tool places its symbol (see Execute), and its image is blank.</summary>
    public class Tool : CatalogItem
    {
        internal Tool(XElement xml)
            : base(xml)
        {
        }

        /// <summary>
        /// Runs the tool as the host's EXECUTETOOL command in the active drawing: a symbol tool (its Data names a
        /// StyleName) places an asset of the style's class at the point, with a new row of that class in the data
        /// of the project part the drawing belongs to, linked to it. Without such a style or part the command fails.
        /// </summary>
        public void Execute(int flag, Window window, Point point, int keyState)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return;
            }

            doc.RaiseCommandWillStart(CommandName);
            bool placed = false;
            try
            {
                Database db = doc.Database;
                string styleName = Xml.Descendants("StyleName").FirstOrDefault()?.Value;
                Style style = db.Objects.OfType<Style>().FirstOrDefault(s => s.Name == styleName);
                DataLinksManager dataLinks = PlantApplication.CurrentProject?.ProjectParts.Cast<Project>()
                    .Select(part => part.DataLinksManager).FirstOrDefault(d => d != null && d.GetDrawingId(db) >= 0);
                PnPTable table = style == null ? null : dataLinks?.GetPnPDatabase().Tables[style.ClassName];
                if (table != null)
                {
                    var asset = new Asset { ClassName = style.ClassName, StyleId = style.ObjectId, Position = new Point3d(point.X, point.Y, 0) };
                    ObjectId assetId = ((BlockTableRecord)db.Lookup(db.CurrentSpaceId)).AppendEntity(asset);
                    PnPRow row = table.NewRow();
                    table.Rows.Add(row);
                    dataLinks.Link(assetId, row.RowId, dataLinks.GetDrawingId(db));
                    placed = true;
                }
            }
            finally
            {
                doc.RaiseCommandEnded(CommandName, !placed);
            }
        }

        private const string CommandName = "EXECUTETOOL";

#if NETFRAMEWORK
        /// <summary>Runs the tool in the window that the caller hands on as a WinForms window (a host window).</summary>
        public void Execute(int flag, System.Windows.Forms.IWin32Window window, Point point, int keyState) => Execute(flag, window as Window, point, keyState);

        public Image GetImage(Size size, bool darkTheme) => new Image(new Bitmap(size.Width, size.Height));
#endif
    }
}
