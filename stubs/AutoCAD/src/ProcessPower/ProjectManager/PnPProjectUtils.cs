// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>Helpers over the drawings of a project.</summary>
    public static class PnPProjectUtils
    {
        /// <summary>The drawing database of a drawing file, read from disk (<paramref name="opened"/>: it was read here); null when it cannot be read.</summary>
        public static Autodesk.AutoCAD.DatabaseServices.Database GetDatabase(string fileName, out bool opened)
        {
            opened = false;
            try
            {
                var database = new Autodesk.AutoCAD.DatabaseServices.Database(false, true);
                database.ReadDwgFile(fileName, System.IO.FileShare.Read, true, null);
                opened = true;
                return database;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Whether the document is a drawing of the current project; if so, the name of its project part
        /// and its path relative to the project folder, else both null.
        /// </summary>
        public static DocumentProjectMembership DoesDocumentBelongToCurrentProject(Autodesk.AutoCAD.ApplicationServices.Document doc, out string projectPartName, out string itemPath)
        {
            projectPartName = null;
            itemPath = null;
            string fileName = doc?.Database?.Filename;
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = doc?.Name;
            }

            PlantProject project = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            if (project == null || string.IsNullOrEmpty(fileName))
            {
                return DocumentProjectMembership.NotInCurrentProject;
            }

            foreach (Project part in project.ProjectParts)
            {
                PnPProjectFile file = part.FindProjectFileByPath(fileName);
                if (file is PnPProjectDrawing)
                {
                    projectPartName = part.Name;
                    itemPath = file.RelativeFileName;
                    return DocumentProjectMembership.CurrentProject;
                }
            }

            return DocumentProjectMembership.NotInCurrentProject;
        }

        /// <summary>The name of the current project's part that the document is a drawing of, or null.</summary>
        public static string GetDocumentProjectPartType(Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            DoesDocumentBelongToCurrentProject(doc, out string projectPartName, out _);
            return projectPartName;
        }
    }
}
