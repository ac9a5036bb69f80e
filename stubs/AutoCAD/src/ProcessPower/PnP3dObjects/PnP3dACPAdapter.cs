// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    public class PnP3dACPAdapter
    {
#if NETFRAMEWORK
        /// <summary>
        /// The preview image the content library renders for a part script. The stand-in renders no
        /// part geometry: it has no image (null), and callers fall back to their own image files.
        /// </summary>
        public System.Drawing.Image getImage(string scriptName, PnP3dContentAdapter.imageType imageType) => null;
#endif
    }
}
