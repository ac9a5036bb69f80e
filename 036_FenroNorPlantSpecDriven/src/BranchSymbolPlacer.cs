/*
 * Carries the inputs and the result of one branch symbol placement: the document, the data-links
 * manager, class and style names, catalog flag, position, main line, zoom length and placed symbol
 * id.
 */
using Autodesk.ProcessPower.DataLinks;

namespace FenroNor.PlantSpecDriven
{
    public class BranchSymbolPlacer
    {
        public Autodesk.AutoCAD.ApplicationServices.Document CurrentDocument { get; set; }

        public DataLinksManager PidDataLinksMng { get; set; }

        public string ClassName { get; set; }
        public bool AssignCatalogData { get; set; }
        public string PrimaryStyleName { get; set; }
        public Autodesk.AutoCAD.Geometry.Point3d Position { get; set; }
        public Autodesk.AutoCAD.DatabaseServices.ObjectId MainLineId { get; set; }
        public double ZoomLength { get; set; }
        public Autodesk.AutoCAD.DatabaseServices.ObjectId BranchSymbol { get; set; }
    }
}
