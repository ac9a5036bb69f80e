// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.IO;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A project part's drawing members (the host's instance members, here beside the class).</summary>
    public static class ProjectDrawingExtensions
    {
        /// <summary>Accepts the pending changes of the part database (the drawing's row among them).</summary>
        public static bool AcceptDrawingProperties(this Project project, int drawingRowId)
        {
            project.DataLinksManager.AcceptChanges();
            return true;
        }

        /// <summary>Marks the project as written now (the project file's write time).</summary>
        public static void SetWriteTimeToCurrentUtc(this Project project)
        {
            if (File.Exists(project.ProjectXmlFile))
                File.SetLastWriteTimeUtc(project.ProjectXmlFile, DateTime.UtcNow);
        }

        /// <summary>The drawing's name as the project tree shows it (its file name without extension).</summary>
        public static string ComposeDwgName(this Project project, PnPProjectDrawing drawing) =>
            Path.GetFileNameWithoutExtension(drawing.Name);
    }
}
