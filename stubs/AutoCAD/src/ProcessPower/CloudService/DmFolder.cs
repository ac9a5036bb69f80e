// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.CloudService): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.CloudService
{
    /// <summary>A folder as the cloud service's data management holds it.</summary>
    public class DmFolder
    {
        public A360Link A360Link { get; set; }
    }
}
