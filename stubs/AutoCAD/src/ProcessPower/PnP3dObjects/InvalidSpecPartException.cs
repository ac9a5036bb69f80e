// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>A spec or part class that the spec does not hold.</summary>
    public class InvalidSpecPartException : Exception
    {
        public InvalidSpecPartException(string message)
            : base(message)
        {
        }
    }
}
