// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>How a project database is opened: shared, or held by one user alone.</summary>
    public enum PnPDatabaseMode
    {
        PLANT_PPR,
        PLANT_EXCLUSIVE
    }
}
