// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class LayerTableRecord : SymbolTableRecord
    {
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);

        public ObjectId LinetypeObjectId { get; set; }

        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;

        public Transparency Transparency { get; set; } = new Transparency(TransparencyMethod.ByAlpha);

        public bool IsPlottable { get; set; } = true;

        public bool IsFrozen { get; set; }

        public bool IsOff { get; set; }

        public bool IsLocked { get; set; }

        public bool IsHidden { get; set; }

        public string Description { get; set; } = string.Empty;

        /// <summary>Whether the layer is frozen in new viewports.</summary>
        public bool ViewportVisibilityDefault { get; set; }
    }
}
