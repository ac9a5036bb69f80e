// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>A data links operation that failed.</summary>
    public class DLException : Exception
    {
        public DLException(string message)
            : base(message)
        {
        }

        public DLException(DLStatus errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public DLStatus ErrorCode { get; }
    }
}
