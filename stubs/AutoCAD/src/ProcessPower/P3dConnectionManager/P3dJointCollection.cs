// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.ProcessPower.P3dConnectionManager
{
    /// <summary>The joints of the piping connection rules, by name (case-insensitive).</summary>
    public class P3dJointCollection : Collection<P3dJoint>
    {
        public P3dJoint this[string name] => this.FirstOrDefault(j => string.Equals(j.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string name) => this[name] != null;

        /// <summary>The joints that join the two end conditions, in either order.</summary>
        public ArrayList FindJointsForEndConditions(string endCondition1, string endCondition2) =>
            new ArrayList(this.Where(j => j.Joins(endCondition1, endCondition2)).ToList());
    }
}
