// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Names a part of an entity (an edge, a port) by its index.</summary>
    public struct SubentityId
    {
        public SubentityId(IntPtr indexPtr)
        {
            IndexPtr = indexPtr;
        }

        public IntPtr IndexPtr { get; }
    }
}
