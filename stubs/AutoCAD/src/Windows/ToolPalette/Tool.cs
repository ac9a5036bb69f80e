// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows.ToolPalette): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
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
        /// A line style's tool runs as the SLINE command (see below). A control valve's symbol runs as the CONTROLVALVE command: the valve gets an actuator of the last used
        /// actuator class, related to it (AssetNonEngineeringRelationship).
        /// A piping part tool prompts for its insertion point instead and inserts its spec part there.
        /// </summary>
        public void Execute(int flag, Window window, Point point, int keyState)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
            {
                return;
            }

            string styleName = Xml.Descendants("StyleName").FirstOrDefault()?.Value;
            Style style = doc.Database.Objects.OfType<Style>().FirstOrDefault(s => s.Name == styleName);
            DataLinksManager dataLinks = DataLinksManager.OfDrawing(doc.Database);
            PnPTable table = style == null ? null : dataLinks?.GetPnPDatabase().Tables[style.ClassName];
            string commandName = style is LineStyle ? "SLINE" : table != null && table.IsKindOf("ControlValve") ? "CONTROLVALVE" : CommandName;
            doc.RaiseCommandWillStart(commandName);
            bool placed = false;
            try
            {
                Database db = doc.Database;
                string partFamilyId = Xml.Descendants("PartFamilyId").FirstOrDefault()?.Value;
                if (partFamilyId != null)
                {
                    // A part tool (its Data: PartType, Size, Spec, PartFamilyId, SizeRecordId) asks for the insertion point and inserts its spec part there.
                    Autodesk.AutoCAD.EditorInput.PromptPointResult at = doc.Editor.GetPoint(new Autodesk.AutoCAD.EditorInput.PromptPointOptions("\nSpecify insertion point: "));
                    if (at.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
                    {
                        Autodesk.ProcessPower.PnP3dObjects.SpecPartInserter.Insert(db, Xml.Descendants("Spec").FirstOrDefault()?.Value,
                            Xml.Descendants("PartType").FirstOrDefault()?.Value, partFamilyId, Xml.Descendants("SizeRecordId").FirstOrDefault()?.Value, at.Value);
                        placed = true;
                    }

                    return;
                }

                if (table != null && style is LineStyle)
                {
                    // A line style's tool draws the line (SLINE) through the points typed at its prompts (an empty line ends it); the
                    // line gets a row of the style's class, in a line group of its own (a new PipeLineGroup or SignalLineGroup row related to it).
                    var line = new LineSegment { StyleID = style.ObjectId };
                    for (Autodesk.AutoCAD.EditorInput.PromptPointResult at = doc.Editor.GetPoint(new Autodesk.AutoCAD.EditorInput.PromptPointOptions("\nSpecify start point: "));
                         at.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK;
                         at = doc.Editor.GetPoint(new Autodesk.AutoCAD.EditorInput.PromptPointOptions("\nSpecify next point: ")))
                    {
                        line.Vertices.Add(at.Value);
                    }

                    if (line.Vertices.Count > 1)
                    {
                        ObjectId lineId = ((BlockTableRecord)db.Lookup(db.CurrentSpaceId)).AppendEntity(line);
                        PnPRow lineRow = table.NewRow();
                        table.Rows.Add(lineRow);
                        dataLinks.Link(lineId, lineRow.RowId, dataLinks.GetDrawingId(db));
                        string kind = table.IsKindOf("SignalLines") ? "SignalLine" : "PipeLine";
                        PnPTable groups = dataLinks.GetPnPDatabase().Tables[kind + "Group"];
                        if (groups != null)
                        {
                            PnPRow group = groups.NewRow();
                            groups.Rows.Add(group);
                            dataLinks.Relate(kind + "GroupRelationship", kind, lineRow.RowId, kind + "Group", group.RowId);
                        }

                        placed = true;
                    }
                }
                else if (table != null)
                {
                    var asset = new Asset { ClassName = style.ClassName, StyleId = style.ObjectId, Position = new Point3d(point.X, point.Y, 0) };
                    ObjectId assetId = ((BlockTableRecord)db.Lookup(db.CurrentSpaceId)).AppendEntity(asset);
                    PnPRow row = table.NewRow();
                    table.Rows.Add(row);
                    dataLinks.Link(assetId, row.RowId, dataLinks.GetDrawingId(db));
                    PnPTable actuators = dataLinks.GetPnPDatabase().Tables[PnIdProject.GetLastUsedClassName(Autodesk.ProcessPower.PnIDGUIUtil.ClassType.ActuatorType) ?? string.Empty];
                    if (commandName != CommandName && actuators != null)
                    {
                        PnPRow actuator = actuators.NewRow();
                        actuators.Rows.Add(actuator);
                        dataLinks.Relate("AssetNonEngineeringRelationship", "Asset", row.RowId, "NonEngineering", actuator.RowId);
                    }

                    placed = true;
                }
            }
            finally
            {
                doc.RaiseCommandEnded(commandName, !placed);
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
