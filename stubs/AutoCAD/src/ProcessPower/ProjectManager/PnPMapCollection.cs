// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The import/export maps of a project part, found by name.</summary>
    public class PnPMapCollection : List<PnPMap>
    {
        public bool Contains(string name) => Exists(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Remove(string name) => RemoveAll(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)) > 0;
    }
}
