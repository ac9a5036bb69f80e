// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dPartsManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.P3dPartsManager
{
    /// <summary>Base of the property sets of a 3D part.</summary>
    public class P3dPartProperties
    {
        /// <summary>The part's nominal size; a plain property set has none.</summary>
        public virtual NominalDiameter GetNominalDiameter()
        {
            return default(NominalDiameter);
        }
    }
}
