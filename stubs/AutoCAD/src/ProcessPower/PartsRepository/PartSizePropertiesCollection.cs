// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.PartsRepository
{
    /// <summary>The size properties of the parts of a connection (bolts, gasket, weld …).</summary>
    public class PartSizePropertiesCollection : List<PartSizeProperties>
    {
        /// <summary>Adds the size properties of a spec part (all its columns).</summary>
        public void Add(Autodesk.ProcessPower.PnP3dObjects.SpecPart specPart)
        {
            var properties = new PartSizeProperties();
            foreach (string name in specPart.PropNames)
            {
                properties.SetPropValue(name, specPart.PropValue(name));
            }
            Add(properties);
        }
    }
}
