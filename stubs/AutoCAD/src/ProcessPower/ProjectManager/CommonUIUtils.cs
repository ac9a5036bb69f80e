// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Highlights and zooms to the drawing objects named by project-wide ids, in the active drawing.</summary>
    public static class CommonUIUtils
    {
        /// <summary>Selects (highlights) those of the objects that are in the active drawing.</summary>
        public static void acppHighlightEntities(PpObjectIdArray ids, Project project)
        {
            var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (document == null || project?.DataLinksManager == null) return;
            var selected = new List<ObjectId>();
            foreach (PpObjectId id in ids)
            {
                ObjectId objectId = project.DataLinksManager.MakeAcDbObjectId(id, document.Database);
                if (!objectId.IsNull) selected.Add(objectId);
            }
            document.Editor.SetImpliedSelection(selected.ToArray());
        }

        /// <summary>Zooms to the objects; the stand-in host has no view, so only the highlight shows them.</summary>
        public static void acppZoomToEntities(PpObjectIdArray ids, Project project)
        {
        }
    }
}
