// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Styles): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.Styles
{
    /// <summary>A Plant style held in the symbol and style drawing: how objects of a class are drawn.</summary>
    public class Style : DBObject
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ClassName { get; set; }
        public Color Color { get; set; }
        public ObjectId LayerId { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
        public ObjectId LinetypeId { get; set; }
        public double LinetypeScale { get; set; } = 1.0;
        public string PlotStyleName { get; set; }
        public string SymbolName { get; set; }
        public string SymbolPath { get; set; }
        public ObjectId BlockTableRecord { get; set; }
        public bool UseDatabaseColor { get; set; }
        public bool UseDatabaseLayer { get; set; }
        public bool UseDatabaseLinetype { get; set; }
        public bool UseDatabaseLinetypeScale { get; set; }
        public bool UseDatabasePlotStyle { get; set; }
        public bool UseDatabaseLineWeight { get; set; }
        public TagType TagType { get; set; }
    }
}
