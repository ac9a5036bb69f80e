// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.CloudService): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.CloudService
{
    /// <summary>The link of a cloud item to its data management record.</summary>
    public class A360Link
    {
        /// <summary>The item's id (its URN).</summary>
        public string ItemInfo { get; set; }
    }
}
