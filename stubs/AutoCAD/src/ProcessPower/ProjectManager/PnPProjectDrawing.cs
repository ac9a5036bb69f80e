// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A drawing of a project part, with its custom properties.</summary>
    public class PnPProjectDrawing : PnPProjectFile
    {
        public PnPProjectDrawing()
        {
            ItemType = PnPProjectItemType.Drawing;
        }

        public List<DrawingCustomProperty> DrawingCustomProperties { get; } = new List<DrawingCustomProperty>();

        /// <summary>Fetches the drawing from the project's document server; the stand-in's drawings are all local (nothing to fetch).</summary>
        public void Download(bool force)
        {
        }

        /// <summary>Checks the drawing out of the project's document server; the stand-in has none that grants a check-out, so it is refused unless the drawing is available for it.</summary>
        public bool CheckOutDrawing(bool download) => AvailableForCheckOut;
    }
}
