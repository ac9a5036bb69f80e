// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>Content access of the piping parts; here only the kinds of part image it hands out.</summary>
    public class PnP3dContentAdapter
    {
        public enum imageType
        {
            undefined,
            twoD32,
            twoD64,
            threeDPreview200,
            threeDPreview640
        }
    }
}
