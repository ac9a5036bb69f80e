// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A connector part drawn by a symbol block (a gasket …).</summary>
    public class BlockSubPart : SubPart
    {
        public ObjectId SymbolId { get; set; }
    }
}
