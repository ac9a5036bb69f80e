/*
 * Adapts one part of a plant project to IProjectPart_ and IObjectDataAccessor, wiring together the
 * Project, its ProjectManager and the project's DataLinksManager. The constructor builds a
 * PlantDatabase over the data-links PnP database, scoped by a table prefix taken from the part
 * type, and most object and guid lookups are forwarded to it. Property reads, row validity checks
 * and acquisition flags go either straight to the raw PnP database or to the Project. Drawing
 * properties and the drawing list are built lazily on first request and then reused. Methods
 * taking a PlantObjectId return null or None, or do nothing, when the id is not placed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// implementation of IProjectPart_ for the plant engineering application.
    /// </summary>
	internal partial class ProjectPartManager : IProjectPart_, IDisposable, IObjectDataAccessor
	{
        private readonly Project _project;
        private readonly PlantDatabase _database;
        private readonly ProjectManager _prjMng;
        private readonly ProjectPartType _partType;
        private readonly DataLinksManager _dlm;
        /// <summary>
        /// Per-drawing cache keyed by drawing guid, created on the first GetDrawingProperties call;
        /// keys use the default case-sensitive string comparison.
        /// </summary>
        private Dictionary<string, AcPlant.Database.DrawingProperties> _dwgProps;
        /// <summary>
        /// Drawing list built once by GetDrawings; null means it has not been built yet.
        /// </summary>
        private Collection<DrawingFileProjectItem> _dwgsCollection;

        /// <summary>
        /// The logger is fetched from the helper on every access rather than stored.
        /// </summary>
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        public ProjectPartManager(ProjectManager prjMng, ProjectPartType partType, Project project)
		{
			this._prjMng = prjMng;
			this._partType = partType;
			this._project = project;
			_dlm = project.DataLinksManager;

            // The prefix depends on the part type, so the PlantDatabase below reads that part's
            // tables.
            string tablePrefix = PlantUtils.GetPartName(partType); 

            this._database = new PlantDatabase(_dlm.GetPnPDatabase(), _prjMng.ProjectLocalizationManager, tablePrefix);
            // The database receives the project manager's NPOxUtils once, here; the interface
            // property further down reads and writes the project manager's value, not the
            // database's.
            _database.NPOxUtils = prjMng.NPOxUtils;
        }

        //  Implement IProjectPart

        public void Dispose()
        {
        }

        public ProjectPartType PartType
        {
            get { return _partType; }
        }

        public string Name
        {
            get { return _project.ProjectName; }
        }

        public string Description
        {
            get { return _project.ProjectDescription; }
        }

        public StandardType ProjectStandard
        {
            get { return PlantUtils.GetStandardTypeFromString(_project.ProjectStandardAsString); }
        }

        public IDatabase_ Database
        {
            get { return _database; }
        }

        public IPlantProject_ PlantProject
        {
            get { return _prjMng; }
        }

        public Project Project
        {
            get { return _project; }
        }

        public bool NullConvert { get; set; }

        public CategorizedProperties GetDrawingProperties(string dwgGuid)
        {
            // The cache is created on demand, so an instance that is never asked for drawing
            // properties holds no dictionary.
            if (_dwgProps == null)
            {
                _dwgProps = new Dictionary<string, AcPlant.Database.DrawingProperties>();
            }
            // did we cache the properties for this drawing?
            if (_dwgProps.ContainsKey(dwgGuid))
            {
                // return cached properties
                return _dwgProps[dwgGuid];
            }

            // A cache miss builds a new DrawingProperties, which reads everything for the guid up
            // front; a second call with the same guid returns that same instance without reading
            // again.
            AcPlant.Database.DrawingProperties prop = new AcPlant.Database.DrawingProperties(Database, dwgGuid); // constructor reads all
            _dwgProps.Add(dwgGuid, prop); // cache the properties for this drawing guid
            return prop;
        }

        public string GetDatabaseFile()
        {
            return _project.DataCacheFile;
        }

        public Collection<DrawingFileProjectItem> GetDrawings()
        {
            // Later calls return the same collection instance, so anything a caller adds or
            // removes is seen by every later caller.
            if (_dwgsCollection != null)
            {
                return _dwgsCollection;
            }

            _dwgsCollection = new Collection<DrawingFileProjectItem>();
            foreach (PnPProjectItem prjItem in _project.ProjectItems)
            {
                CollectDrawings(prjItem, _dwgsCollection);
            }

            return _dwgsCollection;
        }

        /// <summary>
        /// Walks the project tree depth-first, adding drawings in the order they are met. Folders
        /// are descended into, with null Children treated as empty. A Drawing-typed item that is
        /// not a PnPProjectDrawing, and any other item type, is skipped.
        /// </summary>
        private void CollectDrawings(PnPProjectItem prjItem, Collection<DrawingFileProjectItem> dwgsCollection)
        {
            if (prjItem.ItemType == PnPProjectItemType.Drawing)
            {
                if (prjItem is PnPProjectDrawing prjDrgItem)
                {
                    // ResolvedFilePath is passed both as the first argument and as the fifth.
                    DrawingFileProjectItem drg = new DrawingFileProjectItem(this, prjDrgItem.ResolvedFilePath, prjDrgItem.RelativeFileName, prjDrgItem.UniversalFileName, prjDrgItem.ResolvedFilePath, prjDrgItem.Guid, prjDrgItem.Title, prjDrgItem.Name);
                    dwgsCollection.Add(drg);
                }
            }
            else if (prjItem.ItemType == PnPProjectItemType.Folder)
            {
                if (prjItem is PnPProjectFolder folder)
                {
                    if (folder.Children != null)
                    {
                        foreach (PnPProjectItem child in folder.Children)
                        {
                            CollectDrawings(child, dwgsCollection);
                        }
                    }
                }
            }
        }

        public Collection<ReportFileProjectItem> GetReports()
        {
            // Unlike the drawing list, reports are rebuilt from the project on every call.
            Collection<ReportFileProjectItem> coll = new Collection<ReportFileProjectItem>();
            foreach (string repName in _project.GetReportNames())
            {
                string resName = _project.GetReportResolvedPathName(repName);
                ReportFileProjectItem rep = new ReportFileProjectItem(this, resName, repName, _project.IsReportSystem(repName));
                coll.Add(rep);
            }

            return coll;
        }

        public Collection<CustomViewItem> GetCustomViews()
        {
            Collection<CustomViewItem> coll = new Collection<CustomViewItem>();
            foreach (ProjectDataView view in _project.Views)
            {
                Collection<CustomViewItem.Level> levels = new Collection<CustomViewItem.Level>();
                foreach (ProjectDataViewLevel level in view.Levels)
                {
                    CustomViewItem.Level item = new CustomViewItem.Level(level.Object, level.Property);
                    levels.Add(item);
                }

                // Only views with project scope count as system views; any other scope gives
                // false.
                bool isSystem = (view.Scope == ProjectDataViewScope.Project);
                CustomViewItem viewItem = new CustomViewItem(this, view.Name, isSystem, view.Id, levels);
                coll.Add(viewItem);
            }

            return coll;
        }

		#region Objects
		public long GetObjectId(string rowGuid)
		{
			// this will create an ObjectId for the given row. The value of the objectid depends on the type of ID returned by the database and might or might not be the RowId
			return this.Database.GetObjectId(rowGuid);
		}

        public string GetObjectGuid(PlantObjectId plantObjId)
		{
			return this.Database.GetObjectGuid(plantObjId);
		}

        public string GetObjectGuid(int rowId)
		{
			return this.Database.GetObjectGuid(rowId);
		}

        /// <summary>
        /// Returns null when no database is available; otherwise it turns the row id into a
        /// PlantObjectId through the ACP database and asks for the property's type.
        /// </summary>
        public Type GetDataType(int rowId, string propertyName)
        {
            if (Database == null)
            {
                return null;
            }
            PlantObjectId plantId = Database.ACPDatabase.GenerateId(rowId);
            return Database.GetObjectPropertyDataType(plantId, propertyName);
        }

        public string GetDrawingProperty(string dwgGuid, string category, string property)
        {
            string fpv = null;
            // When the lookup reports failure, the out value is ignored and null is returned.
            if (_project.GetDrawingPropertyValue(dwgGuid, category, property, out fpv))
            {
                return fpv;
            }

            return null;
        }

		public string GetProjectProperty(string category, string property)
		{
			ProjectProperty prjProp = new ProjectProperty(category, property);
            return _project.GetProjectPropertyValue(prjProp);
		}

        /// <summary>
        /// Reads a single column for the row. Null is returned when the id is not placed, when no
        /// row comes back, or when the read throws, because every exception is swallowed here.
        /// </summary>
        public object GetObjectProperty(PlantObjectId objId, string propName)
        {
            if (!objId.IsPlaced)
            {
                return null;
            }

            try
            {
                StringCollection propNames = new StringCollection();
                propNames.Add(propName);
                // RowId is narrowed to int, and only the requested property is fetched so the row
                // holds just that column.
                PnPRow row = _dlm.GetPnPDatabase().GetRow((int)objId.RowId, propNames);
                if (row != null)
                {
                    return row[propName];
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public string GetObjectPropertyAsString(PlantObjectId objId, string propName)
        {
            object val = GetObjectProperty(objId, propName);
            if (val != null)
            {
                return val.ToString();
            }

            return null;
        }

        /// <summary>
        /// Maps the stored status to a mode: None gives None, a missing status gives Acquire, and a
        /// status with the PropertySourceDisabled bit gives Override. Any other status gives
        /// Acquire; for example, ValueAcquired alone falls through to Acquire.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName)
        {
            if (!plantObjId.IsPlaced)
            {
                return AcquisitionMode.None;
            }
            AcquisitionStatus? acqStatus = _project.GetAcquisitionStatus((int)plantObjId.RowId, propertyName);
            // A null status is not equal to None, so it passes this check and reaches the null
            // check below.
            if (acqStatus == AcquisitionStatus.None)
            {
                return AcquisitionMode.None;
            }

            // The Acquisition Status flags do not exist but still the property cannot be overridden manually, thus it should be handled as acquired.
            if (acqStatus == null)
            {
                return AcquisitionMode.Acquire;
            }

            // This is a bit test, so Override wins whenever PropertySourceDisabled is set,
            // whatever other flags the status also carries.
            if ((acqStatus & AcquisitionStatus.PropertySourceDisabled) > AcquisitionStatus.None)
            {
                return AcquisitionMode.Override;
            }

            return AcquisitionMode.Acquire;
        }

        /// <summary>
        /// Override only disables the property source. Acquire marks the value as acquired and then
        /// refreshes it from its source. Any other mode, and any unplaced id, leaves the project
        /// untouched.
        /// </summary>
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acquisitionMode)
        {
            if (!plantObjId.IsPlaced)
            {
                return;
            }
            if (acquisitionMode == AcquisitionMode.Override)
            {
                _project.SetAcquisitionStatus((int)plantObjId.RowId, propertyName, AcquisitionStatus.PropertySourceDisabled);
                return;
            }

            if (acquisitionMode == AcquisitionMode.Acquire)
            {
                _project.SetAcquisitionStatus((int)plantObjId.RowId, propertyName, AcquisitionStatus.ValueAcquired);
                // The refresh comes after the status change, so the value is pulled once the
                // property is marked as acquired.
                _project.RefreshAcquisitionValue((int)plantObjId.RowId, propertyName);
            }
        }
        #endregion Objects

        #region Non-interface Methods
        internal ProjectManager ProjectManager
        {
            get { return _prjMng; }
        }

		internal DataLinksManager DataLinksManager
        {
            get { return _dlm; }
        }

        internal Autodesk.AutoCAD.DatabaseServices.Database ProjSymbolStyleDb
        {
            get
            {
                return _project.SymbolAndStyleDwg;
            }
        }

        public string DataCacheFile
        {
            get { return _project.DataCacheFile; }
        }

        /// <summary>
        /// Both the getter and the setter forward to the project manager exposed as PlantProject.
        /// </summary>
        INPOUtils IProjectPart_.NPOxUtils { get { return PlantProject.NPOxUtils; } set { PlantProject.NPOxUtils = value; } }

        /// <summary>
        /// Resolves the object's class name through the data links, then checks that class's table
        /// against className. The Contains test keeps the indexer from being used with a class that
        /// has no table, which then gives false.
        /// </summary>
        internal bool IsObjectOfClassType(ObjectId objId, string className)
        {
            string PIDClassName = _dlm.GetObjectClassname(objId);
            PnPDatabase db = _dlm.GetPnPDatabase();
            return db.Tables.Contains(PIDClassName) && db.Tables[PIDClassName].IsKindOf(className);
        }

        /// <summary>
        /// Fetches only the PnPID column to test whether the row exists; a missing row or any
        /// exception gives false.
        /// </summary>
        internal bool IsObjectValid(int rowId)
        {
            try
            {
                PnPDatabase db = _dlm.GetPnPDatabase();
                StringCollection pnpIds = new StringCollection();
                pnpIds.Add("PnPID");
                return db.GetRow(rowId, pnpIds) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal bool IsObjectValid(int rowId, out string objectClassName)
        {
            // The out value starts as null, so callers see null whenever the method returns false.
            objectClassName = null;
            try
            {
                PnPDatabase db = _dlm.GetPnPDatabase();
                StringCollection pnpIds = new StringCollection();
                pnpIds.Add("PnPID");
                PnPRow row = db.GetRow(rowId, pnpIds);
                if (row != null)
                {
                    objectClassName = row.ClassName;
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal bool IsAcquisitionProperty(string className, string propertyName)
        {
            return _project.IsAcquisitionProperty(className, propertyName);
        }

        /// <summary>
        /// after having updated the project (change symb style, change olf, project reload, etc),
        /// it might be necessary to update the project database.
        /// This method looks into project folder for sql script files and executes them
        /// </summary>
        internal void RunSqlScripts()
        {
            // The script name depends on whether the database is SQLite and whether this is the
            // piping part.
            string scriptName = PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(_database.IsSQLite(), _database.IsPiping);
            string scriptFile = System.IO.Path.Combine(_prjMng.ProjectFolder, scriptName);
            // Reading goes through a zip file manager rooted at the project folder, which is asked
            // both whether the file exists and for its text.
            PTZipFileManager fileMng = new PTZipFileManager(_prjMng.ProjectFolder);
            // A missing or empty script ends the method quietly, so this call is harmless when no
            // script was placed in the project.
            if (!fileMng.FileExists(scriptFile))
            {
                return;
            }
            string scriptString = fileMng.ReadFileFromZip(scriptFile);
            if (string.IsNullOrEmpty(scriptString))
            {
                return;
            }
            // A failing script is logged and not rethrown, so callers continue even if the update
            // did not apply.
            try
            {
                _database.ExecuteNonQuery(scriptString);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        #endregion non-interface methods

        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            // The out parameter is cleared first and then assigned again by the database call.
            return Database.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
        }

        public PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            // The long id is narrowed to int and handled by the int overload.
            return GetPlantObjectId((int)pnpId, out dwgGuid, objTypeString);
        }

        public PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            // The row id is first turned into an object guid, and the lookup then goes through the
            // same guid-based database call as the string overload.
            string objectGuid = GetObjectGuid(pnpId);
            return Database.GetPlantObjectId(objectGuid, out dwgGuid, objTypeString);
        }
	}
}
