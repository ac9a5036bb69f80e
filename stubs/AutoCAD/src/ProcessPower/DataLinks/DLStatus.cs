// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>Why a data links operation failed (<see cref="DLException.ErrorCode"/>).</summary>
    public enum DLStatus
    {
        OK,
        /// <summary>The drawing is not one of the project's (or not loaded).</summary>
        UnknownDrawing,
        /// <summary>The object or row has no data link.</summary>
        NoLink,
        /// <summary>The drawing the operation needs is not open.</summary>
        DOCUMENT_NOT_OPEN,
    }
}
