// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>An error of a project database, with its completion status.</summary>
    public class PnPException : Exception
    {
        public PnPException(PnPCompletionStatus errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public PnPCompletionStatus ErrorCode { get; }
    }
}
