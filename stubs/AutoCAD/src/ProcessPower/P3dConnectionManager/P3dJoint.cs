// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections;

namespace Autodesk.ProcessPower.P3dConnectionManager
{
    /// <summary>
    /// A joint of the piping connection rules: the end conditions that may meet on each side, and
    /// the fittings it puts in between (none for a plain joint, some for a compound one).
    /// </summary>
    public class P3dJoint
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public ArrayList EndConditions1 { get; set; } = new ArrayList();

        public ArrayList EndConditions2 { get; set; } = new ArrayList();

        public ArrayList FittingElements { get; set; } = new ArrayList();

        /// <summary>Classes of the parts the joint may join on its first and second side (empty: any).</summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<string> PartTypes1 { get; set; } = new System.Collections.Generic.List<string>();

        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<string> PartTypes2 { get; set; } = new System.Collections.Generic.List<string>();

        /// <summary>The parts the joint is made of (bolt set, gasket, weld …), by part type.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<P3dJointElement> JointElements { get; set; } = new System.Collections.Generic.List<P3dJointElement>();

        public double SlopeTolerance { get; set; }

        public double OffsetTolerance { get; set; }

        public bool IsImperialMetric { get; set; }

        /// <summary>True when one end condition is on one side and the other on the other side.</summary>
        internal bool Joins(string endCondition1, string endCondition2) =>
            (EndConditions1.Contains(endCondition1) && EndConditions2.Contains(endCondition2))
            || (EndConditions1.Contains(endCondition2) && EndConditions2.Contains(endCondition1));
    }
}
