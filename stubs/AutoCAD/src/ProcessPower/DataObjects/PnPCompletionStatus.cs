// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>Outcome of an operation on a project database.</summary>
    public enum PnPCompletionStatus
    {
        OK = 0,
        OPEN_FAILED,
        ColumnAlreadyDefinedInDerivedTable,
    }
}
