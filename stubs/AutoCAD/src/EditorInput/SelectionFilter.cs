// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>Conditions on the objects a selection takes: an object type (DxfCode.Start), a layer (DxfCode.LayerName).</summary>
    public class SelectionFilter
    {
        public SelectionFilter(TypedValue[] value)
        {
            Value = value;
        }

        public TypedValue[] Value { get; }
    }
}
