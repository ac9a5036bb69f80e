// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>What happened to a table of the database schema.</summary>
    public enum PnPTableAction
    {
        None,
        Modify,
        ColumnChanged,
        RemoveColumn,
        ColumnDropped,
    }
}
