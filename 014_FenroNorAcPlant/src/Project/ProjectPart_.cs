/*
 * Wraps one host project part for a program outside the CAD host. Names, descriptions, properties
 * and the data cache file are read straight from the host part, and the project standard comes
 * from the owning PlantProject_. Drawing, folder, report and view items are built fresh from the
 * host part on each call. A PlantDatabase over the part's PnP database is opened on first read of
 * Database and cached. All object id lookups go through that database, and Dispose releases it, so
 * a later read opens a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;

namespace FenroNor.AcPlant.Project
{
    /// <summary>
    /// One part (P&amp;ID, Piping, Iso, Ortho, Misc) of a project opened by a program
    /// (<see cref="PlantProject_"/>): its drawings and folders, its properties and its database.
    /// </summary>
    public class ProjectPart_ : IProjectPart_
    {
        private readonly Autodesk.ProcessPower.ProjectManager.Project _part;
        private readonly PlantProject_ _owner;
        /// <summary>
        /// Null until Database is first read, and again after Dispose.
        /// </summary>
        private PlantDatabase _database;

        public ProjectPart_(PlantProject_ owner, Autodesk.ProcessPower.ProjectManager.Project part, ProjectPartType partType)
        {
            _owner = owner;
            _part = part;
            PartType = partType;
        }

        public string Name => _part.Name;

        public ProjectPartType PartType { get; }

        public string Description => _part.ProjectDescription;

        public StandardType ProjectStandard => _owner.ProjectStandard;

        public IPlantProject_ PlantProject => _owner;

        /// <summary>The part's database, opened on first use (null when the part has none).</summary>
        public IDatabase_ Database
        {
            get
            {
                // The host database is fetched twice, once to test and once to wrap. When the part
                // has no data links manager or no PnP database, nothing is cached, so each later
                // read asks the host again.
                if (_database == null && _part.DataLinksManager?.GetPnPDatabase() != null)
                {
                    // NPOxUtils is copied in at creation, so setting it afterwards does not reach
                    // a database that is already open.
                    _database = new PlantDatabase(_part.DataLinksManager.GetPnPDatabase(), ProjectStandard, NPOxUtils, PartType)
                    {
                        ProjectRules = FenroNor.PlantDataManagerPlugin.AcquisitionHelper.CreateProjectPartRules(_part),
                        HostPart = _part,
                    };
                }

                return _database;
            }
        }

        public string DataCacheFile => _part.DataCacheFile;

        public INPOUtils NPOxUtils { get; set; }

        /// <summary>
        /// A new DrawingProperties is built on each call; the database handed over is null when the
        /// part has none.
        /// </summary>
        public CategorizedProperties GetDrawingProperties(string dwgGuid) =>
            new DrawingProperties(_part.DataLinksManager?.GetPnPDatabase(), dwgGuid);

        /// <summary>
        /// A failed lookup in the host gives null instead of an empty value.
        /// </summary>
        public string GetDrawingProperty(string guid, string category, string property) =>
            _part.GetDrawingPropertyValue(guid, category, property, out string value) ? value : null;

        public string GetProjectProperty(string category, string property)
        {
            // The metadata is looked up first, so an unknown category or property gives null
            // without asking the host for a value.
            ProjectProperty metadata = _part.GetProjectPropertyMetadata(category, property);
            return metadata == null ? null : _part.GetProjectPropertyValue(metadata);
        }

        public string GetDatabaseFile() => _part.DataCacheFile;

        public DrawingsAndFoldersProjectItem GetDrawingsAndFolders()
        {
            var childItems = new Collection<ProjectItem>();
            // Only top-level items are walked here; CollectDrawingsAndFolders descends into
            // folders.
            foreach (PnPProjectItem item in _part.ProjectItems)
            {
                CollectDrawingsAndFolders(item, childItems);
            }

            return new DrawingsAndFoldersProjectItem(this, childItems);
        }

        public Collection<DrawingFileProjectItem> GetDrawings()
        {
            var drawings = new Collection<DrawingFileProjectItem>();
            // Unlike GetDrawingsAndFolders, this gives a flat list of the part's drawings with no
            // folders.
            foreach (PnPProjectDrawing dwg in _part.GetPnPDrawingFiles())
            {
                drawings.Add(CreateDrawingItem(dwg));
            }

            return drawings;
        }

        /// <summary>The reports of the part (their definition files resolved in the project).</summary>
        public Collection<ReportFileProjectItem> GetReports()
        {
            var reports = new Collection<ReportFileProjectItem>();
            foreach (string name in _part.GetReportNames())
            {
                // Each report gets its resolved definition path and a flag telling whether the
                // host marks it as a system report.
                reports.Add(new ReportFileProjectItem(this, _part.GetReportResolvedPathName(name), name, _part.IsReportSystem(name)));
            }

            return reports;
        }

        /// <summary>The part's custom data views with their class levels (a view of the whole project is not drawing scoped).</summary>
        public Collection<CustomViewItem> GetCustomViews()
        {
            var views = new Collection<CustomViewItem>();
            foreach (ProjectDataView view in _part.Views)
            {
                var levels = new Collection<CustomViewItem.Level>();
                foreach (ProjectDataViewLevel level in view.Levels)
                {
                    levels.Add(new CustomViewItem.Level(level.Object, level.Property));
                }

                // A view counts as drawing scoped for any scope other than Project.
                views.Add(new CustomViewItem(this, view.Name, view.Scope != ProjectDataViewScope.Project, view.Id, levels));
            }

            return views;
        }

        /// <summary>
        /// This and the GetObjectGuid and GetPlantObjectId lookups use Database without a null
        /// check, so they require the part to have a database.
        /// </summary>
        public long GetObjectId(string rowGuid) => Database.GetObjectId(rowGuid);

        public string GetObjectGuid(PlantObjectId plantObjId) => Database.GetObjectGuid(plantObjId);

        public string GetObjectGuid(int rowId) => Database.GetObjectGuid(rowId);

        /// <summary>
        /// Here a part without a database gives null; the row id is turned into a host object id by
        /// ACPDatabase.GenerateId before the type lookup.
        /// </summary>
        public Type GetDataType(int rowId, string propertyName) =>
            Database?.GetObjectPropertyDataType(Database.ACPDatabase.GenerateId(rowId), propertyName);

        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString = null) =>
            Database.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);

        /// <summary>
        /// The id is narrowed to int and handed to the int overload, so it must fit in an int, e.g.
        /// 5 stays 5.
        /// </summary>
        public PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString = null) =>
            GetPlantObjectId((int)pnpId, out dwgGuid, objTypeString);

        public PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid, string objTypeString = null) =>
            Database.GetPlantObjectId(pnpId, out dwgGuid, objTypeString);

        public void Dispose()
        {
            _database?.Dispose();
            _database = null;
        }

        private DrawingFileProjectItem CreateDrawingItem(PnPProjectDrawing dwg) =>
            new DrawingFileProjectItem(this, dwg.ResolvedFilePath, dwg.RelativeFileName, dwg.UniversalFileName,
                dwg.ResolvedFilePath, dwg.Guid, dwg.Title, dwg.Name);

        /// <summary>
        /// Drawings become drawing items and folders become folder items filled recursively; any
        /// other item type is skipped.
        /// </summary>
        private void CollectDrawingsAndFolders(PnPProjectItem item, Collection<ProjectItem> childItems)
        {
            if (item is PnPProjectDrawing dwg)
            {
                childItems.Add(CreateDrawingItem(dwg));
            }
            else if (item is PnPProjectFolder folder)
            {
                var folderItem = new FolderProjectItem(this, folder.Name, folder.ResolvedFolderPath,
                    folder.RelativeFolderPath, folder.UniversalFileName);
                // A folder with null Children is treated as empty, and it is added to its parent
                // only after its own children are collected.
                foreach (PnPProjectItem child in folder.Children ?? new List<PnPProjectItem>())
                {
                    CollectDrawingsAndFolders(child, folderItem.ChildItems);
                }

                childItems.Add(folderItem);
            }
        }
    }
}
