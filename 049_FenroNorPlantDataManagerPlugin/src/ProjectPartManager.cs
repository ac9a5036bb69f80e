/*
 * Wraps one part of a Plant project and serves it through IProjectPart_, reading drawings,
 * folders, reports, custom views and properties from the ProcessPower Project and its
 * DataLinksManager. The constructor builds a PlantDatabase over the part's PnP database, and the
 * object-id, GUID and data-type lookups go through that database. Two caches are filled on first
 * use and then kept: per-drawing DrawingProperties keyed by drawing GUID, and the flat drawing
 * list. Dispose releases the cached DrawingProperties, so it should be called once the part is no
 * longer used. Row-level queries such as class checks, tag uniqueness and property reads call the
 * DataLinksManager directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using Autodesk.ProcessPower.DataLinks;
using LogHelper = FenroNor.PlantToolLogger.LogHelper;
using System.Collections.ObjectModel;
using log4net;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Holds the project, its project manager and the data links manager for one part type, and
    /// adapts them to the IProjectPart_ contract.
    /// </summary>
    internal class ProjectPartManager : IProjectPart_, IDisposable
    {
        #region Private fields

        private readonly Project _project;
        private readonly PlantDatabase _database;
        private readonly ProjectManager _prjMng;
        private readonly FenroNor.ElriTor.ProjectPartType _partType;
        private readonly DataLinksManager _dlm;
        /// <summary>
        /// Lazily created cache of drawing properties by drawing GUID; the entries are owned here
        /// and disposed in Dispose.
        /// </summary>
        private Dictionary<string, DrawingProperties> _dwgProps;
        /// <summary>
        /// Flat drawing list built on the first GetDrawings call and returned unchanged on every
        /// later call.
        /// </summary>
        private Collection<FenroNor.ElriTor.DrawingFileProjectItem> _dwgsCollection;

        /// <summary>
        /// Resolves the logger through LogHelper on each access rather than holding it in a field.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        #endregion

        #region Public methods

        /// <summary>
        /// The class constructor
        /// </summary>
        /// <param name="prjMng"></param>
        /// <param name="partType"></param>
        /// <param name="project"></param>
        /// <param name="partName"></param>
        public ProjectPartManager(ProjectManager prjMng, FenroNor.ElriTor.ProjectPartType partType,
                                  Project project, string partName)
        {
            this._prjMng = prjMng;
            this._partType = partType;
            this._project = project;

            this._dlm = project.DataLinksManager;
            var prjPartRules = AcquisitionHelper.CreateProjectPartRules(project);

            // Only PnId and Piping parts set this flag; every other part type passes false to the
            // PlantDatabase.
            bool fromDwgMgr = partType == ProjectPartType.PnId ||
                              partType == ProjectPartType.Piping;

            // The database wraps the PnP database from the data links manager, together with the
            // project's localization, the part name, the project folder and the part rules built
            // just above.
            this._database = new PlantDatabase(this._dlm.GetPnPDatabase(), _prjMng.ProjectLocalizationMng,
                partName, _prjMng.ProjectFolder, fromDwgMgr,
                prjPartRules, true);
            // Assigned once here; the IProjectPart_.NPOxUtils setter below writes only to the
            // project manager, not to this database.
            _database.NPOxUtils = prjMng.NPOxUtils;
        }

        /// <summary>
        /// Dispose the class instance.
        /// </summary>
        public void Dispose()
        {
            // Any exception while disposing is swallowed, and the loop ends at the first item that
            // throws. The dictionary is not cleared, so disposed entries stay in it.
            try
            {
                if (_dwgProps != null)
                {
                    foreach (var item in _dwgProps)
                    {
                        item.Value.Dispose();
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The Part type
        /// </summary>
        public FenroNor.ElriTor.ProjectPartType PartType
        {
            get { return _partType; }
        }

        /// <summary>
        /// Return the name of the project.
        /// </summary>
        public string Name { get { return _project.ProjectName; } }

        /// <summary>
        /// Return the description of the project.
        /// </summary>
        public string Description { get { return _project.ProjectDescription; } }

        /// <summary>
        /// Return the project standard .
        /// </summary>
        public FenroNor.ElriTor.StandardType ProjectStandard
        {
            get
            {
                // The standard is stored as a string on the project and converted to the enum on
                // every read.
                return FenroNor.ElriTor.PlantUtils.GetStandardTypeFromString(_project.ProjectStandardAsString);
            }
        }

        /// <summary>
        /// Return the plant database object.
        /// </summary>
        public IDatabase_ Database
        {
            get { return _database; }
        }

        /// <summary>
        /// Return the associated PlantProject object instance.
        /// </summary>
        public IPlantProject_ PlantProject
        {
            get { return _prjMng; }
        }

        /// <summary>
        /// Apply a drawing property.
        /// </summary>
        /// <param name="drawingRowId"></param>
        /// <param name="columnNames"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        internal bool ApplyDrawingProperties(int drawingRowId,
                        System.Collections.Specialized.StringCollection columnNames,
                        System.Collections.Specialized.StringCollection values)
        {
            // The values are written through the data links manager first, and only then does the
            // project accept them for that row. The result is the project's acceptance result, not
            // the result of the write.
            this._dlm.SetDrawingProperties(drawingRowId, columnNames, values);
            return _project.AcceptDrawingProperties(drawingRowId);
        }

        internal void MarkProjectWritten()
        {
            // Sets the project's write time to the current UTC time.
            _project.SetWriteTimeToCurrentUtc();
        }

        public FenroNor.ElriTor.CategorizedProperties GetDrawingProperties(string dwgGuid)
        {
            // The cache is created on the first request, so Dispose must handle a null dictionary.
            if (_dwgProps == null)
            {
                _dwgProps = new Dictionary<string, DrawingProperties>();
            }

            // The GUID is matched as an exact string with the default comparer, so the same GUID
            // in different letter case gets a second, separate entry.
            if (_dwgProps.ContainsKey(dwgGuid))
            {
                return _dwgProps[dwgGuid];
            }

            // The new DrawingProperties reads through this part's Database and is kept for reuse
            // until Dispose.
            var drwProps = new DrawingProperties(this.Database, dwgGuid);
            _dwgProps.Add(dwgGuid, drwProps);
            return drwProps;
        }

        /// <summary>
        /// Get the database file associated to the project.
        /// </summary>
        /// <returns></returns>
        public string GetDatabaseFile()
        {
            return _project.DataCacheFile;
        }

        /// <summary>
        /// Get a collection of drawings belonging to the project.
        /// </summary>
        /// <returns></returns>
        public Collection<FenroNor.ElriTor.DrawingFileProjectItem> GetDrawings()
        {
            // Once built, the list does not reflect later changes to the project items, and
            // callers share one instance, so changes one caller makes are seen by the others.
            if (_dwgsCollection != null)
            {
                return _dwgsCollection;
            }

            _dwgsCollection = new Collection<FenroNor.ElriTor.DrawingFileProjectItem>();

            // Each top-level item is walked recursively, and only drawings end up in the flat
            // list.
            foreach (var item in _project.ProjectItems)
            {
                CollectDrawings(item, _dwgsCollection);
            }

            return _dwgsCollection;
        }

        /// <summary>
        /// The drawings of the part in their project folders, as a tree.
        /// </summary>
        public FenroNor.ElriTor.DrawingsAndFoldersProjectItem GetDrawingsAndFolders()
        {
            // Unlike GetDrawings, the tree is rebuilt on every call and is not cached.
            var childItems = new Collection<FenroNor.ElriTor.ProjectItem>();
            foreach (var item in _project.ProjectItems)
            {
                CollectDrawingsAndFolders(item, childItems);
            }

            return new FenroNor.ElriTor.DrawingsAndFoldersProjectItem(this, childItems);
        }

        private void CollectDrawingsAndFolders(PnPProjectItem prjItem, Collection<FenroNor.ElriTor.ProjectItem> childItems)
        {
            // Both the item type and the runtime class must match; an item that fails either test
            // is skipped.
            if (prjItem.ItemType == PnPProjectItemType.Drawing && prjItem is PnPProjectDrawing dwg)
            {
                // ResolvedFilePath is passed in two argument positions, as in CollectDrawings.
                childItems.Add(new FenroNor.ElriTor.DrawingFileProjectItem(
                    this, dwg.ResolvedFilePath, dwg.RelativeFileName,
                    dwg.UniversalFileName, dwg.ResolvedFilePath,
                    dwg.Guid,
                    dwg.Title, dwg.Name));
            }
            else if (prjItem.ItemType == PnPProjectItemType.Folder && prjItem is PnPProjectFolder folder)
            {
                // The children are collected into the folder's own ChildItems before the folder is
                // added to its parent, so the tree follows the project's folder nesting. Empty
                // folders are still added.
                var folderItem = new FenroNor.ElriTor.FolderProjectItem(this, folder.Name, folder.ResolvedFolderPath,
                    folder.RelativeFolderPath, folder.UniversalFileName);
                // A null Children list is treated as empty, so the folder is still added with no
                // children.
                foreach (var item in folder.Children ?? new List<PnPProjectItem>())
                {
                    CollectDrawingsAndFolders(item, folderItem.ChildItems);
                }

                childItems.Add(folderItem);
            }
        }

        /// <summary>
        /// Collect drawings recursively
        /// </summary>
        /// <param name="prjItem"></param>
        /// <param name="dwgsCollection"></param>
        private void CollectDrawings(PnPProjectItem prjItem, 
                        Collection<FenroNor.ElriTor.DrawingFileProjectItem> dwgsCollection)
        {
            // Folders contribute only their drawings. For example, drawing A at the root plus
            // folder F holding drawing B and an empty folder G gives [A, B].
            if (prjItem.ItemType == PnPProjectItemType.Drawing)
            {
                PnPProjectDrawing dwg = prjItem as PnPProjectDrawing;
                if (dwg != null)
                {
                    var drawingProjectItem = new FenroNor.ElriTor.DrawingFileProjectItem(
                        this, dwg.ResolvedFilePath, dwg.RelativeFileName,
                        dwg.UniversalFileName, dwg.ResolvedFilePath,
                        dwg.Guid,
                        dwg.Title, dwg.Name);
                    dwgsCollection.Add(drawingProjectItem);
                }
            }
            else if (prjItem.ItemType == PnPProjectItemType.Folder)
            {
                PnPProjectFolder folder = prjItem as PnPProjectFolder;

                // A folder item that does not cast to PnPProjectFolder, or one with no children
                // list, adds nothing.
                if (folder?.Children == null)
                {
                    return;
                }

                foreach (var item in folder.Children)
                {
                    CollectDrawings(item, dwgsCollection);
                }
            }
        }

        /// <summary>
        /// A collection of report files.
        /// </summary>
        /// <returns></returns>
        public Collection<FenroNor.ElriTor.ReportFileProjectItem> GetReports()
        {
            var reports = new Collection<FenroNor.ElriTor.ReportFileProjectItem>();

            // A new list is built on every call, one entry per report name the project returns.
            var reportNames = _project.GetReportNames();
            foreach (var item in reportNames)
            {
                // The resolved path is looked up per report name, and the IsReportSystem flag is
                // passed along with it.
                string fullName = _project.GetReportResolvedPathName(item);
                var rpt = new FenroNor.ElriTor.ReportFileProjectItem(
                    this, fullName, item, _project.IsReportSystem(item));
                reports.Add(rpt);
            }

            return reports;
        }

        /// <summary>
        /// Returns a collection of custom views.
        /// </summary>
        /// <returns></returns>
        public Collection<CustomViewItem> GetCustomViews()
        {
            var colOfCViews = new Collection<CustomViewItem>();

            var colOfViews = _project.Views;

            foreach (var item in colOfViews)
            {
                var levelOfPropCollected = new Collection<CustomViewItem.Level>();

                // The levels are copied in the order the view lists them, each as an object and
                // property pair.
                foreach (var level in item.Levels)
                {
                    var lvl = new CustomViewItem.Level(level.Object, level.Property);
                    levelOfPropCollected.Add(lvl);
                }

                // A view is marked writeable only when its scope is ReportSet; every other scope
                // is read-only.
                bool isWriteable = (item.Scope == ProjectDataViewScope.ReportSet);

                var cvItem = new CustomViewItem(
                                this, item.Name, isWriteable, 
                                item.Id, levelOfPropCollected);

                colOfCViews.Add(cvItem);
            }

            return colOfCViews;
        }

        /// <summary>
        /// Get a drawing property.
        /// </summary>
        /// <param name="dwgGuid"></param>
        /// <param name="category"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public string GetDrawingProperty(string dwgGuid,
                    string category, string property)
        {
            string stValue;
            // A failed lookup returns null. A successful lookup of an empty value returns that
            // empty string, so the two cases stay distinct.
            bool success = _project.GetDrawingPropertyValue(dwgGuid, category, property, out stValue);

            if (success)
            {
                return stValue;
            }

            return null;
        }

        /// <summary>
        /// Get a project property.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public string GetProjectProperty(string category, string property)
        {
            // The category and property name are wrapped in a ProjectProperty key for the lookup.
            var pp = new ProjectProperty(category, property);
            return _project.GetProjectPropertyValue(pp);
        }

        /// <summary>
        /// The project data link manager.
        /// </summary>
        internal DataLinksManager DataLinksManager { get { return this._dlm; } }

        internal Project Project { get { return this._project; } }

        /// <summary>
        /// Get the project file items.
        /// </summary>
        internal List<Autodesk.ProcessPower.ProjectManager.PnPProjectItem> ProjectItems
        {
            get { return _project.ProjectItems; }
        }

        /// <summary>
        /// Returns the project manager instance.
        /// </summary>
        public ProjectManager ProjectManager { get { return _prjMng; } }

        /// <summary>
        /// The File path to the database cache.
        /// </summary>
        public string DataCacheFile
        {
            get { return this.Project.DataCacheFile; }
        }

        #endregion

        #region IProjectPart_ Members


        /// <summary>
        /// This explicit interface member forwards both reads and writes to the project manager
        /// through PlantProject.
        /// </summary>
        FenroNor.ElriTor.ACP.INPOUtils IProjectPart_.NPOxUtils
        {
            get
            {
                return this.PlantProject.NPOxUtils;
            }
            set
            {
                this.PlantProject.NPOxUtils = value;
            }
        }


        #endregion

        #region Internal Methods 

        /// <summary>
        /// Check if a tag is unique.
        /// </summary>
        /// <param name="tagValue"></param>
        /// <param name="rowId"></param>
        internal bool IsTagUnique(string tagValue, int rowId)
        {
            // The row is first mapped to its linked AcPp object ids. If none exist, the tag is
            // reported as unique without any check.
            var pp_ids = _dlm.FindAcPpObjectIds(rowId);
            if (pp_ids.Count > 0)
            {
                int iNumberItems = 0;
                Autodesk.ProcessPower.PnIDGUIUtil.UniqueStatus ustatus =
                    new Autodesk.ProcessPower.PnIDGUIUtil.UniqueStatus();
                // Only the first linked object is passed to the uniqueness check, as an AcDb
                // object id. The item count and status written back by reference are not used.
                return Autodesk.ProcessPower.PnIDGUIUtil.TagUtil.isUnique(tagValue,
                                                                         ref iNumberItems, ref ustatus,
                                                                         _dlm,
                                                                         _dlm.MakeAcDbObjectId(pp_ids.First.Value));
            }

            return true;
        }

        /// <summary>
        /// Check if an object id is valid.
        /// </summary>
        /// <param name="rowId"></param>
        /// <returns></returns>
        internal bool IsValidObjectId(int rowId)
        {
            // A row id is valid when the PnP database returns a row for it.
            var row = _dlm.GetPnPDatabase().GetRow(rowId);
            return (row != null);
        }

        internal bool IsObjectOfClassType(PlantObjectId objId, string className)
        {
            // An unplaced object is never matched, and no database lookup is made for it.
            if (!objId.IsPlaced)
            {
                return false;
            }

            // RowId is narrowed to int before the row-based overload is called.
            return IsObjectOfClassType((int)objId.RowId, className);
        }

        internal bool IsObjectOfClassType(int rowId, string className)
        {
            // The result is false when the database is missing, when the class name is empty, when
            // no table has that name, or when any call throws. It is true only when that table is
            // of the requested kind.
            var db = _dlm.GetPnPDatabase();
            if (db == null)
            {
                return false;
            }

            try
            {
                string stClassName = _dlm.GetObjectClassname(rowId);

                if (string.IsNullOrEmpty(stClassName))
                {
                    return false;
                }

                if (db.Tables.Contains(stClassName) &&
                    db.Tables[stClassName].IsKindOf(className))
                {
                    return true;
                }
            }
            catch (Exception)
            {return false; }

            return false;
        }

        internal System.Collections.Specialized.StringCollection GetProperties(int rowId, System.Collections.Specialized.StringCollection propNames)
        {
            // An invalid row returns null instead of a collection, so callers must check for null.
            if (!this.IsValidObjectId(rowId))
            {
                return null;
            }

            return this._dlm.GetProperties(rowId, propNames, true);
        }

        internal string GetDbProperty(int rowId, string propName)
        {
            try
            {
                // The property-existence check runs first; only the first value returned is used,
                // and a missing property gives null.
                if (_dlm.HasProperty(rowId, propName))
                {
                    var propNames = new System.Collections.Specialized.StringCollection() { propName };
                    var props = _dlm.GetProperties(rowId, propNames, true);
                    if (props != null && props.Count > 0)
                    {
                        return props[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings with the row id, and the method then returns
                // null.
                Log.Warn("[GetProperty] - ex, RowId: " + rowId.ToString(), ex);
            }

            return null;
        }

        internal void EnsureObjectsAreLoaded(int[] objIds)
        {
            // The int ids are copied, in order, into the row-id array type that EnsureRowsLoaded
            // expects.
            var rowIds = new Autodesk.ProcessPower.DataObjects.PnPRowIdArray();
            foreach (var item in objIds)
            {
                rowIds.AddLast(item);
            }
            try
            {
                // A failure to load is logged and not rethrown, so callers cannot tell whether the
                // rows were loaded.
                this._dlm.EnsureRowsLoaded(rowIds);
            }
            catch (Exception ex)
            {
                Log.Warn("[EnsureObjectsAreLoaded] - caught away exception", ex);
            }
        }


        internal string GetProjectItemDisplayName(PnPProjectItem item)
        {
            // Drawing names are composed by the owning project, and folders use their own Name. An
            // item of drawing type that does not cast, or an item of any other type, gets an empty
            // string.
            if (item.ItemType == PnPProjectItemType.Drawing)
            {
                var dwg = item as PnPProjectDrawing;
                if (dwg != null)
                {
                    return item.OwnerProject.ComposeDwgName(dwg);
                }
            }
            else if (item.ItemType == PnPProjectItemType.Folder)
            {
                return item.Name;
            }

            return string.Empty;
        }
        #endregion

        #region IProjectPart_ Members

        /// <summary>
        /// This lookup and the two GUID lookups below delegate directly to the plant database.
        /// </summary>
        public long GetObjectId(string guid)
        {
            return this.Database.GetObjectId(guid);
        }

        public string GetObjectGuid(PlantObjectId plantObjId)
        {
            return Database.GetObjectGuid(plantObjId);
        }

        public string GetObjectGuid(int rowId)
        {
            return Database.GetObjectGuid(rowId);
        }

        public PlantObjectId
        GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            // The out value is cleared first, and the database call then sets it again.
            dwgGuid = null;

            return this.Database.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
        }

        public PlantObjectId
        GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;

            // The long id is narrowed to int and handled by the int overload.
            return this.GetPlantObjectId((int)pnpId, out dwgGuid, objTypeString);
        }

        public PlantObjectId 
        GetPlantObjectId(int pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;

            // The row id is first turned into an object GUID, and the lookup then runs by GUID.
            return this.Database.GetPlantObjectId(this.GetObjectGuid(pnpId), out dwgGuid, objTypeString);
        }

        public Type GetDataType(int rowId, string propertyName)
        {
            if (Database == null)
            {
                return null;
            }

            // The row id is turned into an object id in the ACP database, which then supplies the
            // property's data type.
            var objId = Database.ACPDatabase.GenerateId(rowId);
            return this.Database.GetObjectPropertyDataType(objId, propertyName);
        }

        #endregion
    }
}
