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
    public static partial class ProjectUtils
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

        // The view and highlight state of each drawing that the tools zoomed to (the host keeps the view).
        private static readonly System.Collections.Generic.Dictionary<Document, (Autodesk.AutoCAD.Geometry.Point3d Center, double Height)> _storedViews =
            new System.Collections.Generic.Dictionary<Document, (Autodesk.AutoCAD.Geometry.Point3d, double)>();
        private static readonly System.Collections.Generic.Dictionary<Document, (Autodesk.AutoCAD.Geometry.Point3d Center, double Height)> _currentViews =
            new System.Collections.Generic.Dictionary<Document, (Autodesk.AutoCAD.Geometry.Point3d, double)>();
        private static readonly System.Collections.Generic.Dictionary<Document, (Autodesk.AutoCAD.DatabaseServices.ObjectId Id, int SubIndex)> _lastHighlighted =
            new System.Collections.Generic.Dictionary<Document, (Autodesk.AutoCAD.DatabaseServices.ObjectId, int)>();

        /// <summary>Zooms to the object (its extents) and/or highlights it (selects it); storeView keeps the view to go back to.</summary>
        public static void ZoomToObject(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId objId, bool zoom, bool highlight, int subIndex = -1, bool storeView = false)
        {
            ZoomObjects(doc, objId, zoom, highlight, subIndex, storeView, 1.0);
        }

        /// <summary>As ZoomToObject, the view height being the object's extents times zoomScaleFact.</summary>
        public static void ZoomObjects(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId objId, bool zoom, bool highlight, int subIndex, bool storeView, double zoomScaleFact)
        {
            if (doc == null || objId.IsNull) return;
            if (zoom)
            {
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    if (tr.GetObject(objId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) is Autodesk.AutoCAD.DatabaseServices.Entity entity)
                    {
                        var ext = entity.GeometricExtents;
                        var center = new Autodesk.AutoCAD.Geometry.Point3d((ext.MinPoint.X + ext.MaxPoint.X) / 2, (ext.MinPoint.Y + ext.MaxPoint.Y) / 2, 0);
                        double height = Math.Max(ext.MaxPoint.Y - ext.MinPoint.Y, ext.MaxPoint.X - ext.MinPoint.X) * (zoomScaleFact <= 0 ? 1.0 : zoomScaleFact);
                        SetView(doc, center, height, storeView);
                    }
                    tr.Commit();
                }
            }
            if (highlight)
            {
                doc.Editor.SetImpliedSelection(new[] { objId });
                StoreLastHighlightedEntity(doc, objId, subIndex);
            }
        }

        /// <summary>Zooms to the point, the view being zoomLength high.</summary>
        public static void ZoomToPoint(Document doc, Autodesk.AutoCAD.Geometry.Point3d point, double zoomLength, int subIndex = -1, bool storeView = false)
        {
            if (doc == null) return;
            SetView(doc, point, zoomLength, storeView);
        }

        private static void SetView(Document doc, Autodesk.AutoCAD.Geometry.Point3d center, double height, bool storeView)
        {
            if (storeView && _currentViews.TryGetValue(doc, out var previous) && !_storedViews.ContainsKey(doc))
            {
                _storedViews[doc] = previous;
            }
            _currentViews[doc] = (center, height);
        }

        /// <summary>Keeps the drawing's current view to go back to with <see cref="RestoreView"/>; a view kept already is replaced only with <paramref name="overwrite"/>.</summary>
        public static void StoreCurrentView(Document doc, bool overwrite)
        {
            if (doc != null && _currentViews.TryGetValue(doc, out var current) && (overwrite || !_storedViews.ContainsKey(doc)))
            {
                _storedViews[doc] = current;
            }
        }

        /// <summary>Goes back to the view stored by the last zoom that stored one, and ends the highlight.</summary>
        public static void RestoreView(Document doc)
        {
            if (doc == null) return;
            if (_storedViews.TryGetValue(doc, out var view))
            {
                _currentViews[doc] = view;
                _storedViews.Remove(doc);
            }
            UnhighlightPreviousObjects(doc);
        }

        /// <summary>Remembers the object highlighted last in the drawing, to unhighlight it later.</summary>
        public static void StoreLastHighlightedEntity(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId objId, int subIndex)
        {
            if (doc == null) return;
            _lastHighlighted[doc] = (objId, subIndex);
        }

        /// <summary>Ends the highlight of the object highlighted last in the drawing.</summary>
        public static void UnhighlightPreviousObjects(Document doc)
        {
            if (doc == null || !_lastHighlighted.ContainsKey(doc)) return;
            _lastHighlighted.Remove(doc);
            doc.Editor.SetImpliedSelection(new Autodesk.AutoCAD.DatabaseServices.ObjectId[0]);
        }

        /// <summary>Name of the symbol style of a P&amp;ID asset, or null.</summary>
        public static string GetAssetSymbolName(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId assetId)
        {
            if (doc == null) return null;
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                string name = GetAssetSymbolName(tr, assetId);
                tr.Commit();
                return name;
            }
        }

        public static string GetAssetSymbolName(Autodesk.AutoCAD.DatabaseServices.Transaction tr, Autodesk.AutoCAD.DatabaseServices.ObjectId assetId)
        {
            if (assetId.IsNull || !(tr.GetObject(assetId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) is Autodesk.ProcessPower.PnIDObjects.Asset asset) || asset.StyleId.IsNull) return null;
            return (tr.GetObject(asset.StyleId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.ProcessPower.Styles.Style)?.Name;
        }

        /// <summary>Position and block transform of a P&amp;ID asset; false when the object is no asset.</summary>
        public static bool GetAssetInfo(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId assetId, ref Autodesk.AutoCAD.Geometry.Point3d position, ref Autodesk.AutoCAD.Geometry.Matrix3d blockTransform)
        {
            if (doc == null || assetId.IsNull) return false;
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                bool found = tr.GetObject(assetId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) is Autodesk.ProcessPower.PnIDObjects.Asset asset;
                if (found)
                {
                    var a = (Autodesk.ProcessPower.PnIDObjects.Asset)tr.GetObject(assetId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                    position = a.Position;
                    blockTransform = a.BlockTransform;
                }
                tr.Commit();
                return found;
            }
        }

        /// <summary>Number of the points where lines attach to a P&amp;ID asset (0 for other objects).</summary>
        public static int GetAssetPortCount(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId assetId)
        {
            if (doc == null || assetId.IsNull) return 0;
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                int count = (tr.GetObject(assetId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.ProcessPower.PnIDObjects.Asset)?.AttachmentPoints.Count ?? 0;
                tr.Commit();
                return count;
            }
        }

        /// <summary>Whether the P&amp;ID asset breaks a line segment (a spec break or a reducer-like segment breaker).</summary>
        public static bool IsSegmentBreaker(Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId assetId)
        {
            if (doc == null || assetId.IsNull) return false;
            using (var tr = doc.Database.TransactionManager.StartTransaction())
            {
                var asset = tr.GetObject(assetId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.ProcessPower.PnIDObjects.Asset;
                tr.Commit();
                return asset != null && (asset.Type == Autodesk.ProcessPower.PnIDObjects.AssetType.PipingSpecBreak || asset.Type == Autodesk.ProcessPower.PnIDObjects.AssetType.SpecificationBreak);
            }
        }
    }
}
