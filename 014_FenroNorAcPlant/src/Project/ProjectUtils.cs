using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.Project
{
    /// <summary>
    /// Finds the host's current Plant project and its parts, and the project events the plug-ins
    /// register with.
    /// </summary>
    public static class ProjectUtils
    {
        /// <summary>Longest name the project database takes for a property or a category (column names).</summary>
        private const int MaxPropertyNameLength = 40;

        /// <summary>The project open in the host, or null.</summary>
        public static PlantProject GetCurrentPlantProject() => PlantApplication.CurrentProject;

        /// <summary>The P&amp;ID part of the current project, or null when no project is open or it has none.</summary>
        public static Autodesk.ProcessPower.ProjectManager.Project GetCurrentProjectPnIdPart() => GetCurrentProjectPart("PnId");

        /// <summary>The Plant 3D (piping) part of the current project, or null.</summary>
        public static Autodesk.ProcessPower.ProjectManager.Project GetCurrentProjectPipingPart() => GetCurrentProjectPart("Piping");

        public static Autodesk.ProcessPower.ProjectManager.Project GetCurrentProjectPart(ProjectPart projectPart)
        {
            switch (projectPart)
            {
                case ProjectPart.PnId:
                    return GetCurrentProjectPnIdPart();
                case ProjectPart.Piping:
                    return GetCurrentProjectPipingPart();
                default:
                    return null;
            }
        }

        private static Autodesk.ProcessPower.ProjectManager.Project GetCurrentProjectPart(string partName)
        {
            PlantProject project = GetCurrentPlantProject();
            return project != null && project.ProjectParts.Contains(partName) ? project.ProjectParts[partName] : null;
        }

        /// <summary>The drawing standard of the project the part belongs to (e.g. "eISO_Standard"), or null.</summary>
        public static string GetProjectStandardType(Autodesk.ProcessPower.ProjectManager.Project projectPart) => projectPart?.OwnerPlantProject?.Standard;

        /// <summary>Length unit of the current project ("mm" or "in"), or an empty string when no project is open.</summary>
        public static string ProjectUnit => GetCurrentPlantProject()?.Unit ?? string.Empty;

        /// <summary>The host's event raised after a project has been opened.</summary>
        public static EventInfo GetProjectOpenedEvent() => typeof(PlantApplication).GetEvent(nameof(PlantApplication.CurrentProjectOpenedEvent));

        /// <summary>The host's event raised before the current project is closed.</summary>
        public static EventInfo GetProjectToBeClosedEvent() => typeof(PlantApplication).GetEvent(nameof(PlantApplication.CurrentProjectToBeClosedEvent));

        /// <summary>Marks the event handlers shared by all modules as attached (once per process).</summary>
        public static void AttachAllModuleEvents()
        {
            FenroNor.PlantToolResources.AllModuleStaticVariableStorage.AreAllModuleEventsSet = true;
        }

        /// <summary>Marks the event handlers shared by all modules as detached.</summary>
        public static void DetachAllModuleEvents()
        {
            FenroNor.PlantToolResources.AllModuleStaticVariableStorage.AreAllModuleEventsSet = false;
        }

        /// <summary>
        /// Adds a class to the part's database, derived from <paramref name="parentClassName"/>;
        /// false when the parent is unknown or a class of that name exists.
        /// </summary>
        public static bool CreateClass(Autodesk.ProcessPower.ProjectManager.Project projectPart, string parentClassName, string newClassName, string displayName, bool isPiping)
        {
            PnPDatabase database = projectPart?.DataLinksManager.GetPnPDatabase();
            if (database == null || string.IsNullOrEmpty(newClassName) || !database.Tables.Contains(parentClassName) || database.Tables.Contains(newClassName))
            {
                return false;
            }

            var table = new PnPTable(newClassName, database.Tables[parentClassName], false);
            database.Tables.Add(table);
            table.SetTableAttribute("DISPLAYNAME", string.IsNullOrEmpty(displayName) ? newClassName : displayName, "String");
            database.AcceptSchemaChanges();
            return true;
        }

        /// <summary>Global id of a project drawing, or null.</summary>
        public static string GetDrawingGuid(PnPProjectDrawing drawing) => drawing?.Guid;

        /// <summary>The drawing of the current project (any part) that the drawing database was read from, or null.</summary>
        public static PnPProjectDrawing FindProjectDrawingByDatabase(Autodesk.AutoCAD.DatabaseServices.Database database)
        {
            PlantProject project = GetCurrentPlantProject();
            if (project == null || database == null || string.IsNullOrEmpty(database.Filename))
            {
                return null;
            }

            return project.ProjectParts.Cast<Autodesk.ProcessPower.ProjectManager.Project>()
                .Select(part => FindDrawing(part, database.Filename))
                .FirstOrDefault(drawing => drawing != null);
        }

        /// <summary>The project drawing of the active document, or null.</summary>
        public static PnPProjectDrawing FindProjectDrawingByActiveDocument()
            => FindProjectDrawingByDatabase(Application.DocumentManager.MdiActiveDocument?.Database);

        /// <summary>True when the document is a drawing of the current project's P&amp;ID part.</summary>
        public static bool DoesDocumentBelongToCurrentProjectPnIdPart(Document document)
        {
            Autodesk.ProcessPower.ProjectManager.Project pnIdPart = GetCurrentProjectPnIdPart();
            return pnIdPart != null && document != null && FindDrawing(pnIdPart, document.Database.Filename) != null;
        }

        /// <summary>
        /// The document of a project drawing, opened (and made active when <paramref name="activate"/>)
        /// unless it is open already, which <paramref name="alreadyOpen"/> tells. Null when the part
        /// has no such drawing or its file is missing.
        /// </summary>
        public static Document OpenDrawing(Autodesk.ProcessPower.ProjectManager.Project projectPart, string drawingGuid, string filePath, bool activate, ref bool alreadyOpen)
            => OpenDrawing(projectPart?.GetDwgFile(drawingGuid), filePath, activate, ref alreadyOpen);

        public static Document OpenDrawing(Autodesk.ProcessPower.ProjectManager.Project projectPart, int drawingId, string filePath, bool activate, ref bool alreadyOpen)
            => OpenDrawing(projectPart?.GetDwgFile(drawingId), filePath, activate, ref alreadyOpen);

        private static Document OpenDrawing(PnPProjectDrawing drawing, string filePath, bool activate, ref bool alreadyOpen)
        {
            string path = !string.IsNullOrEmpty(filePath) ? filePath : drawing?.ResolvedFilePath;
            if (drawing == null || string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            string fullPath = Path.GetFullPath(path);
            Document document = Application.DocumentManager.Cast<Document>()
                .FirstOrDefault(d => string.Equals(d.Database.Filename, fullPath, StringComparison.OrdinalIgnoreCase));
            alreadyOpen = document != null;
            if (document == null)
            {
                document = Application.DocumentManager.Open(fullPath, false);
            }

            if (activate)
            {
                Application.DocumentManager.MdiActiveDocument = document;
            }

            return document;
        }

        private static PnPProjectDrawing FindDrawing(Autodesk.ProcessPower.ProjectManager.Project part, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            string fullPath = Path.GetFullPath(fileName);
            return part.ProjectFiles.OfType<PnPProjectDrawing>()
                .FirstOrDefault(d => d.AbsoluteFileName != null && string.Equals(Path.GetFullPath(d.AbsoluteFileName), fullPath, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsValidPropertyNameLength(string propertyName) => (propertyName ?? string.Empty).Length <= MaxPropertyNameLength;

        public static bool IsValidCategoryNameLength(string categoryName) => (categoryName ?? string.Empty).Length <= MaxPropertyNameLength;

        /// <summary>A drawing property is stored as "Category_Property", which must stay within the same length.</summary>
        public static bool IsValidCatPropertyNameLength(string categoryName, string propertyName)
            => (categoryName ?? string.Empty).Length + 1 + (propertyName ?? string.Empty).Length <= MaxPropertyNameLength;

        /// <summary>
        /// The drawing properties of a project part (the current project's P&amp;ID part when null):
        /// property name to display name, of one category when <paramref name="categoryName"/> is
        /// given, of one property when <paramref name="propertyName"/> is given; with
        /// <paramref name="qualifiedNames"/> the names are "Category_Property" as the drawings table
        /// stores them. Null when there is no project part.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> GetDrawingPropertyNames(Autodesk.ProcessPower.ProjectManager.Project projectPart, string categoryName, string propertyName, bool qualifiedNames)
        {
            projectPart = projectPart ?? GetCurrentProjectPnIdPart();
            if (projectPart == null)
            {
                return null;
            }

            var names = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DrawingCategory category in projectPart.GetDrawingCategoryMetadata())
            {
                if (categoryName != null && !string.Equals(category.Name, categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (DrawingProperty property in projectPart.GetDrawingPropertyMetadata(category.Name))
                {
                    if (propertyName != null && !string.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string name = qualifiedNames ? category.Name + "_" + property.Name : property.Name;
                    names[name] = string.IsNullOrEmpty(property.DisplayName) ? property.Name : property.DisplayName;
                }
            }
            return names;
        }
    }
}
