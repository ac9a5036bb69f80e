// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>What happened to the database schema.</summary>
    public enum PnPDatabaseAction
    {
        None,
        Modify,
        RemoveTable,
        DropTable,
        DatabaseTableDeleted,
        DatabaseTableDropped,
    }
}
