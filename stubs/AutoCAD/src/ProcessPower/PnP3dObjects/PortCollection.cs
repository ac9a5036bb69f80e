// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>The ports of a part; also found by name.</summary>
    public class PortCollection : List<Port>
    {
        public PortCollection()
        {
        }

        public PortCollection(IEnumerable<Port> ports) : base(ports)
        {
        }

        public Port this[string name] => this.FirstOrDefault(p => p.Name == name);
    }
}
