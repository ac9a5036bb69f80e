// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.IO;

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

        /// <summary>
        /// Fetches the drawing's head revision from the project's document server into its local file; an existing local copy
        /// is replaced only with <paramref name="force"/> (a local project's drawing has no server copy).
        /// </summary>
        public void Download(bool force)
        {
            if (force || !File.Exists(AbsoluteFileName))
            {
                OwnerProject?.OwnerPlantProject?.DocumentService?.DownloadHeadRevision(OwnerProject, Guid, true, null, out _);
            }
        }

        /// <summary>
        /// Checks the drawing out to the user on the project's document server, with <paramref name="download"/> fetching its
        /// head revision first unless the user holds it already; false when it is not on the server or another user has it.
        /// </summary>
        public bool CheckOutDrawing(bool download)
        {
            if (download && AvailableForDownload)
            {
                Download(true);
            }
            return OwnerProject?.OwnerPlantProject?.DocumentService?.CheckOut(this, string.Empty, false, null, out _) ?? false;
        }
    }
}
