// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A joint between two parts, made of sub-parts, with the tolerances it allows.</summary>
    public class Connector : Part
    {
        public List<SubPart> AllSubParts { get; } = new List<SubPart>();

        public double SlopeTolerance { get; set; }

        public double OffsetTolerance { get; set; }

        public void AddSubPart(SubPart subPart) => AllSubParts.Add(subPart);
    }
}
