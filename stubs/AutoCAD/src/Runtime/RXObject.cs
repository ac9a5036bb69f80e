// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Base of the host's runtime objects.</summary>
    public class RXObject
    {
        public static RXClass GetClass(Type type) => RXClass.For(type);
    }
}
