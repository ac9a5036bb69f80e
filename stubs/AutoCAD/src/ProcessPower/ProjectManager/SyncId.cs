// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>The id by which a synchronized item is known on both sides: the row GUID of the local item.</summary>
    public class SyncId
    {
        public string RawGuid { get; set; }
    }
}
