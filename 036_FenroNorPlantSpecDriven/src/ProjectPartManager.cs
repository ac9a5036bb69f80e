/*
 * Wraps one plant project part (P&ID or Piping) around its project, data links manager and a
 * PlantDatabase, and serves as the object data accessor that the tag and acquisition helpers call
 * back into. The constructor builds the database. For the PnId part with an ACP database, it also
 * wires drawing save and close events plus the acquisition, tag and event-sync managers. Dispose
 * detaches whatever was wired. Property writes, acquisition modes and type checks split on whether
 * a PlantObjectId is placed: placed objects go through the data links manager or project, the
 * others through the ACP database. Display-name, classification and relationship helpers build on
 * class names and the line-asset and pipe-line-group relationships, while derived classes supply
 * the pipeline-group and equipment queries.
 */
using System;
using FenroNor.ElriTor;
using log4net;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Database;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven {
    /// <summary>
    /// Derived classes must implement the five abstract pipeline-group and equipment queries.
    /// Everything else, including the IObjectDataAccessor routing, is shared here.
    /// </summary>
    internal abstract class ProjectPartManager : IProjectPart_, IDisposable, IObjectDataAccessor {
        protected readonly Autodesk.ProcessPower.ProjectManager.Project _project;
        protected readonly PlantDatabase _database;
        protected readonly ProjectManager _prjMng;
        protected readonly ProjectPartType _partType;
        protected readonly Autodesk.ProcessPower.DataLinks.DataLinksManager _dlm;
        /// <summary>
        /// Cache of drawing properties keyed by drawing GUID. It is created lazily in
        /// GetDrawingProperties, and entries are only added there, never refreshed or removed by
        /// this class.
        /// </summary>
        protected Dictionary<string, DrawingProperties> _dwgProps;
        /// <summary>
        /// This field and the four manager fields below are only assigned in the constructor's
        /// PnId-with-ACP branch, so for other parts they stay null.
        /// </summary>
        protected readonly TagPartValueProvider _tagPartValueProvider;
        protected ACPAcquisitionManager _acqMng;
        protected readonly ACPTagManager _acpTagMng;
        protected readonly ACPDlmEventSync _acpDlmEventSync;
        protected readonly AutogenPropertyProvider _autogenPropProvider;
        /// <summary>
        /// These flags record which handlers the constructor attached, so that Dispose detaches
        /// only those. Each flag is cleared only when its detach succeeds.
        /// </summary>
        protected bool _dlmEventConnected = false;
        protected bool _pnpSchemaChangedEventConnected = false;

        /// <summary>
        /// The logger is fetched from the helper on every access rather than held in a field.
        /// </summary>
        private static ILog Log {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        /// <summary>
        /// Order matters here: the database must exist before the ACP check, and each manager is
        /// created before the object that takes it as an argument.
        /// </summary>
        protected ProjectPartManager(ProjectManager prjMng, ProjectPartType partType, Autodesk.ProcessPower.ProjectManager.Project project, string partName) {
            _prjMng = prjMng;
            _partType = partType;
            _project = project;

            _dlm = project.DataLinksManager;
            var projectPartRules = AcquisitionHelper.CreateProjectPartRules(project);

            // Only PnId is treated as the project database and only Piping as a part database.
            // Either one enables part ACP support in PlantDatabase, while any other part type
            // passes false.
            var isProjectDatabase = (partType == ProjectPartType.PnId);
            var isPartDatabase = (partType == ProjectPartType.Piping);
            var supportsPartACP = isProjectDatabase || isPartDatabase;
            var pnpDb = _dlm.GetPnPDatabase();
            _database = new PlantDatabase(pnpDb, _prjMng.ProjectLocalizationManager, partName, _prjMng.ProjectFolder, supportsPartACP, projectPartRules, false);
            // This copies the project manager's utility object onto the database. The NPOxUtils
            // property of this class is a separate auto-property and is not set here.
            _database.NPOxUtils = prjMng.NPOxUtils;

            // The managers need an ACP database, so they are built only for the PnId part when
            // PlantDatabase produced one. Otherwise TagManager and AcquisitionManager return null.
            if (isProjectDatabase && null != _database.ACPDatabase) {
                // The drawing event keeps the ACP store in step with drawing saves and closes. The
                // flag is set right after subscribing so Dispose knows to unsubscribe.
                _dlm.DrawingEventOccurred += OnDlm_DrawingEventOccurred;
                _dlmEventConnected = true;
                
                // This is passed twice as both the part and the object data accessor. The value
                // provider must exist before ACPTagManager, which receives it.
                _tagPartValueProvider = new TagPartValueProvider(this, this);

                _acqMng = new ACPAcquisitionManager(this, this);
                _autogenPropProvider = new AutogenPropertyProvider(_project);

                _acpTagMng = new ACPTagManager(this, this /* IObjectDataAccessor */, _tagPartValueProvider, _autogenPropProvider);

                // The event sync receives the already-built acquisition and tag managers, so it
                // has to be created last.
                _acpDlmEventSync = new ACPDlmEventSync(DataLinksManager, _database, _acqMng, _acpTagMng);                
            }

            // The schema-change hook depends only on the part type, not on the ACP database, so a
            // PnId part without ACP still refreshes its class hierarchy.
            if (isProjectDatabase) {
                pnpDb.SchemaChanged += OnPnpDb_SchemaChanged;
                _pnpSchemaChangedEventConnected = true;
            }
        }

        /// <summary>
        /// Each teardown step has its own try, so a failure in one is logged and does not stop the
        /// others. The database is disposed first, before the event handlers are detached.
        /// </summary>
        public void Dispose() {
            try {
                _database.Dispose();
            } catch (Exception dbgEx) {
                Log.Error("[Dispose]: " + dbgEx.GetExceptionMessage(), dbgEx);
            }

            if (_dlmEventConnected) {
                try {
                    _dlm.DrawingEventOccurred -= OnDlm_DrawingEventOccurred;
                    _dlmEventConnected = false;
                } catch (Exception dbgEx) {
                    Log.Error("[Dispose]: dlm" + dbgEx.GetExceptionMessage(), dbgEx);
                }
            }

            if (_pnpSchemaChangedEventConnected) {
                try {
                    // The PnP database is fetched again from the data links manager here. The
                    // constructor only held it in a local variable.
                    _dlm.GetPnPDatabase().SchemaChanged -= OnPnpDb_SchemaChanged;
                    _pnpSchemaChangedEventConnected = false;
                } catch (Exception dbgEx) {
                    Log.Error("[Dispose]: pnpDb" + dbgEx.GetExceptionMessage(), dbgEx);
                }
            }
        }

        #region Abstract methods

        /// <summary>
        /// These return plain row ids. Which rows count as pipeline groups or equipment, and in
        /// what order they come, is left to each derived part.
        /// </summary>
        public abstract List<int> GetPipeLineGroupsInProject();
        public abstract List<int> GetPipeLineGroupsInDrawing(int dwgId);
        public abstract List<int> GetPipeLineGroupDrawings(int plgRowId);
        public abstract List<int> GetAllEquipmentInProject();
        public abstract List<int> GetEquipmentInDrawing(int dwgId);

        #endregion

        public ProjectPartType PartType => _partType;

        public string Name => _project.ProjectName;

        public string Description => _project.ProjectDescription;

        /// <summary>
        /// The standard is parsed from the project's standard string on every access, not cached.
        /// </summary>
        public StandardType ProjectStandard => PlantUtils.GetStandardTypeFromString(_project.ProjectStandardAsString);

        /// <summary>
        /// The unit flags are read live from the project manager, so they follow any change made
        /// there.
        /// </summary>
        public bool IsProjectUnitsTypeMetric => _prjMng.IsProjectUnitsTypeMetric;

        public bool IsProjectUnitsTypeInch => _prjMng.IsProjectUnitsTypeInch;
        
        public bool IsProjectUnitsTypeMixedMetric => _prjMng.IsProjectUnitsTypeMixedMetric;
        
        public IDatabase_ Database => _database;

        public IPlantProject_ PlantProject => _prjMng;

        /// <summary>
        /// The first call for a GUID builds a DrawingProperties and caches it, and later calls
        /// return that same instance unchanged. A null GUID makes the dictionary lookup throw
        /// ArgumentNullException.
        /// </summary>
        public CategorizedProperties GetDrawingProperties(string dwgGuid) {
            if (null == _dwgProps)
                _dwgProps = new Dictionary<string, DrawingProperties>();

            if (_dwgProps.ContainsKey(dwgGuid))
                return _dwgProps[dwgGuid];

            var dwgProps = new DrawingProperties(Database, dwgGuid);
            _dwgProps.Add(dwgGuid, dwgProps);

            return dwgProps;
        }

        /// <summary>
        /// Returns the same path as the DataCacheFile property.
        /// </summary>
        public string GetDatabaseFile() {
            return _project.DataCacheFile;
        }

        /// <summary>
        /// Flattens the project tree depth-first through CollectDrawings. Folders contribute only
        /// the drawings under them, not items of their own.
        /// </summary>
        public Collection<DrawingFileProjectItem> GetDrawings() {
            var dwgProjItems = new Collection<DrawingFileProjectItem>();
            foreach (var projectItem in _project.ProjectItems) {
                CollectDrawings(projectItem, dwgProjItems);
            }
            return dwgProjItems;
        }

        /// <summary>
        /// A null result means the project reported no value. This is distinct from a stored empty
        /// string.
        /// </summary>
        public string GetDrawingProperty(string dwgGuid, string category, string property) {
            if (_project.GetDrawingPropertyValue(dwgGuid, category, property, out var value))
                return value;

            return null;
        }

        public string GetProjectProperty(string category, string property) {
            // The category and property name together form the key the project looks the value up
            // by.
            var projProp = new Autodesk.ProcessPower.ProjectManager.ProjectProperty(category, property);
            return _project.GetProjectPropertyValue(projProp);
        }

        public Collection<ReportFileProjectItem> GetReports() {
            var pnpReports = new Collection<ReportFileProjectItem>();
            // For each report name, the resolved path and the system-report flag are asked of the
            // project separately.
            foreach (var name in _project.GetReportNames()) {
                var pathname = _project.GetReportResolvedPathName(name);
                var rfpi = new ReportFileProjectItem(this, pathname, name, _project.IsReportSystem(name));
                pnpReports.Add(rfpi);
            }
            return pnpReports;
        }

        public Collection<CustomViewItem> GetCustomViews() {
            var pnpViews = new Collection<CustomViewItem>();
            // iterate over the ppViews
            foreach (Autodesk.ProcessPower.ProjectManager.ProjectDataView PnPCustomView in _project.Views) {
                // Levels are copied in the view's own order as object and property pairs, so the
                // level sequence of the view is preserved.
                var levels = new Collection<CustomViewItem.Level>();
                // iterate over the PnPDataView levels
                foreach (Autodesk.ProcessPower.ProjectManager.ProjectDataViewLevel PnPCustomViewLevel in PnPCustomView.Levels) {
                    var viL = new CustomViewItem.Level(PnPCustomViewLevel.Object, PnPCustomViewLevel.Property);
                    levels.Add(viL);
                }
                // Only the Project scope counts as project-wide; any other scope yields false.
                var isProjectScope = PnPCustomView.Scope == Autodesk.ProcessPower.ProjectManager.ProjectDataViewScope.Project;
                var viewItem = new CustomViewItem(this, PnPCustomView.Name, isProjectScope, PnPCustomView.Id, levels);
                pnpViews.Add(viewItem);
            }
            return pnpViews;
        }

        #region IObjectDataAccessor

        /// <summary>
        /// The three lookups below go through the Database property, which returns the same
        /// PlantDatabase as _database.
        /// </summary>
        public long GetObjectId(string rowGuid) {
            return Database.GetObjectId(rowGuid);
        }

        public string GetObjectGuid(PlantObjectId plantObjId) {
            return Database.GetObjectGuid(plantObjId);
        }

        public string GetObjectGuid(int rowId) {
            return Database.GetObjectGuid(rowId);
        }

        /// <summary>
        /// The row id is first turned into the ACP object id form, because the data-type lookup
        /// takes an object id rather than a row id.
        /// </summary>
        public Type GetDataType(int rowId, string propertyName) {
            if (null == Database)
                return null;

            var objId = Database.ACPDatabase.GenerateId(rowId);
            return Database.GetObjectPropertyDataType(objId, propertyName);
        }

        /// <summary>
        /// A plain settable flag for the accessor interface. No member of this class reads it.
        /// </summary>
        public bool NullConvert {
            get;
            set;
        }

        /// <summary>
        /// Reads go to PlantDatabase for placed and non-placed objects alike. The write methods
        /// further down split on IsPlaced instead.
        /// </summary>
        public object GetObjectProperty(PlantObjectId objId, string propName) {
            return _database.GetObjectProperty(objId, propName);
        }

        public object[] GetObjectProperties(PlantObjectId objId, System.Collections.Specialized.StringCollection propertyNames) {
            return _database.GetObjectProperties(objId, propertyNames);
        }

        // The _Xml store of IObjectDataAccessor is the plant database's; this plug-in does not call it.
        void IObjectDataAccessor.SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value) => _database.SetObjectProperty_Xml(plantObjectId, propertyName, value);
        /// <summary>
        /// These explicit interface members are reachable only through an IObjectDataAccessor
        /// reference and forward unchanged to the database.
        /// </summary>
        void IObjectDataAccessor.SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values) => _database.SetObjectProperties_Xml(plantObjectId, propNames, values);
        void IObjectDataAccessor.SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) => _database.SetObjectProperties_Xml(plantObjectId, propertiesToChange);
        AcquisitionMode IObjectDataAccessor.GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName) => _database.GetAcquisitionMode_Xml(plantObjId, propertyName);
        void IObjectDataAccessor.SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode) => _database.SetAcquisitionMode_Xml(plantObjId, propertyName, newAcquisitionMode);

        /// <summary>The drawings of the part in their project folders, as a tree.</summary>
        DrawingsAndFoldersProjectItem IProjectPart_.GetDrawingsAndFolders()
        {
            // Each top-level project item is walked recursively, and the resulting tree is wrapped
            // in a single root item for this part.
            var childItems = new Collection<ProjectItem>();
            foreach (Autodesk.ProcessPower.ProjectManager.PnPProjectItem item in _project.ProjectItems)
            {
                CollectDrawingsAndFolders(item, childItems);
            }

            return new DrawingsAndFoldersProjectItem(this, childItems);
        }

        /// <summary>
        /// Unlike CollectDrawings, this keeps folders as nodes. Item types other than drawing and
        /// folder are dropped.
        /// </summary>
        private void CollectDrawingsAndFolders(Autodesk.ProcessPower.ProjectManager.PnPProjectItem prjItem, Collection<ProjectItem> childItems)
        {
            if (prjItem is Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing dwg)
            {
                childItems.Add(new DrawingFileProjectItem(this, dwg.ResolvedFilePath, dwg.RelativeFileName, dwg.UniversalFileName, dwg.ResolvedFilePath, dwg.Guid, dwg.Title, dwg.Name));
            }
            else if (prjItem is Autodesk.ProcessPower.ProjectManager.PnPProjectFolder folder)
            {
                var folderItem = new FolderProjectItem(this, folder.Name, folder.ResolvedFolderPath, folder.RelativeFolderPath, folder.UniversalFileName);
                // A folder with null Children is treated as empty. Its children fill the folder
                // item first, and the folder is then appended to its parent's list.
                foreach (Autodesk.ProcessPower.ProjectManager.PnPProjectItem child in folder.Children ?? new List<Autodesk.ProcessPower.ProjectManager.PnPProjectItem>())
                {
                    CollectDrawingsAndFolders(child, folderItem.ChildItems);
                }

                childItems.Add(folderItem);
            }
        }

        /// <summary>
        /// Null and DBNull both give null. Any other value is returned through ToString, so numbers
        /// take the current culture's formatting.
        /// </summary>
        public string GetObjectPropertyAsString(PlantObjectId objId, string propName) {
            var propValue = GetObjectProperty(objId, propName);
            if ((null != propValue) && (propValue != DBNull.Value))
                return propValue.ToString();

            return null;
        }

        /// <summary>
        /// The value is converted with the invariant culture, so "2.5" gives 2.5, while blank text
        /// gives null. A value such as "DN50" throws FormatException, which is caught, logged with
        /// the property name, the value, its type and the object id, and then returns null.
        /// </summary>
        public double? GetObjectPropertyAsDouble(PlantObjectId objId, string propName) {
            object propValue = null;
            try {
                propValue = GetObjectProperty(objId, propName);
                if (propValue is not null && propValue != DBNull.Value) {
                    if (!String.IsNullOrWhiteSpace($"{propValue}"))
                        return Convert.ToDouble(propValue, System.Globalization.CultureInfo.InvariantCulture);
                }
                return null;
            } catch (Exception ex) {
                var log = Log;
                var msg = $"{ex.Message} (<{propName}>: <{propValue}> ({propValue?.GetType()}), <{objId}>)";
                log.Error(msg, ex);
                return null;
            }
        }

        /// <summary>
        /// Placed objects use the project's acquisition status. No maps to None, ByReferenceData to
        /// Override, any other status to Acquire, and a missing status to None. Non-placed objects
        /// ask PlantDatabase.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjectId, string propName) {
            if (plantObjectId.IsPlaced) {
                var rowId = (int)plantObjectId.RowId;
                var st = _project.GetAcquisitionStatus(rowId, propName);
                if (st is not null) {
                    if (st.Value == Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.No)
                        return AcquisitionMode.None;
                    if (st.Value == Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.ByReferenceData)
                        return AcquisitionMode.Override;

                    return AcquisitionMode.Acquire;
                }
                return AcquisitionMode.None;
            }
            return _database.GetAcquisitionMode(plantObjectId, propName);
        }

        /// <summary>
        /// For placed objects, Override writes ByReferenceData and Acquire writes Yes. None writes
        /// nothing, so the existing status stays. Non-placed objects go to the ACP database and are
        /// silently skipped when there is none.
        /// </summary>
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acquisitionMode) {
            if (plantObjId.IsPlaced) {
                if (acquisitionMode == AcquisitionMode.Override) {
                    _project.SetAcquisitionStatus((int)plantObjId.RowId, propertyName, Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.ByReferenceData);
                } else if (acquisitionMode == AcquisitionMode.Acquire) {
                    _project.SetAcquisitionStatus((int)plantObjId.RowId, propertyName, Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.Yes);
                }
                return;
            }

            var acpDb = _database.ACPDatabase;
            if (null != acpDb)
                acpDb.SetAcquisitionMode(plantObjId, propertyName, acquisitionMode);
        }

        /// <summary>
        /// The data links manager takes only strings, so a placed object's value is passed through
        /// ToString and null is kept as null. The row id is narrowed to int.
        /// </summary>
        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value) {
            if (plantObjectId.IsPlaced) {
                var valuesC = new StringCollection();
                var propC = new StringCollection { propertyName };
                if (null != value)
                    valuesC.Add(value.ToString());
                else
                    valuesC.Add(null);
                _dlm.SetProperties((int)plantObjectId.RowId, propC, valuesC);

                return;
            }

            var acpDb = _database.ACPDatabase;
            if (null != acpDb)
                acpDb.SetObjectProperty(plantObjectId, propertyName, value);
        }

        /// <summary>
        /// Nothing happens unless both lists are non-empty. Names and values are paired by position
        /// in the data links call.
        /// </summary>
        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> properties, List<object> values) {
            if ((properties.Count > 0) && (values.Count > 0)) {
                if (plantObjectId.IsPlaced) {
                    var valuesC = new StringCollection();
                    var propsC = new StringCollection();
                    foreach (var prop in properties)
                        propsC.Add(prop);
                    foreach (var value in values) {
                        if (null != value)
                            valuesC.Add(value.ToString());
                        else
                            valuesC.Add(null);
                    }

                    _dlm.SetProperties((int)plantObjectId.RowId, propsC, valuesC);

                    return;
                }

                var acpDb = _database.ACPDatabase;
                if (null != acpDb)
                    acpDb.SetObjectProperties(plantObjectId, properties, values);
            }
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) {
            // The object id must be valid and the dictionary non-empty. Keys and values are added
            // in the same enumeration pass, which keeps each name aligned with its value.
            if (plantObjectId.IsValid && (null != propertiesToChange) && (propertiesToChange.Count > 0)) {
                if (plantObjectId.IsPlaced) {
                    var valuesC = new StringCollection();
                    var propC = new StringCollection();
                    foreach (var propValue in propertiesToChange) {
                        propC.Add(propValue.Key);
                        if (null != propValue.Value)
                            valuesC.Add(propValue.Value.ToString());
                        else
                            valuesC.Add(null);
                    }

                    _dlm.SetProperties((int)plantObjectId.RowId, propC, valuesC);

                    return;
                }

                var acpDb = _database.ACPDatabase;
                if (null != acpDb)
                    acpDb.SetObjectProperties(plantObjectId, propertiesToChange);
            }
        }

        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString) {
            dwgGuid = null;
            var plantObj = PlantObjectId.Null;
            // dwgGuid is filled by the database lookup. The earlier null assignment only matters
            // if that call throws.
            return Database.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
        }

        public PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString) {
            dwgGuid = null;
            var plantObj = PlantObjectId.Null;
            // The long id is narrowed with an unchecked cast before the int overload is called.
            return GetPlantObjectId((int)pnpId, out dwgGuid, objTypeString);
        }

        public PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid, string objTypeString) {
            dwgGuid = null;
            var plantObj = PlantObjectId.Null;
            return Database.GetPlantObjectId(pnpId, out dwgGuid, objTypeString);
        }

        /// <summary>
        /// Lines are gathered from the start, inline and end asset relationships, in that order. A
        /// line linked to the asset in more than one way appears more than once, because nothing
        /// removes duplicates.
        /// </summary>
        public List<int> GetAssetLines(int assetRowId) {
            var lineIds = new List<int>();
            // line start asset
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray rowIds = _dlm.GetRelatedRowIds("LineStartAsset", "Asset", assetRowId, "Line");
            lineIds.AddRange(rowIds);

            // line inline asset
            rowIds = _dlm.GetRelatedRowIds("LineInlineAsset", "Asset", assetRowId, "Line");
            lineIds.AddRange(rowIds);

            // line end asset
            rowIds = _dlm.GetRelatedRowIds("LineEndAsset", "Asset", assetRowId, "Line");
            lineIds.AddRange(rowIds);

            return lineIds;
        }

        /// <summary>
        /// Placed objects ask the data links manager by row id, and the others ask PlantDatabase.
        /// </summary>
        public bool HasProperty(PlantObjectId plantObjId, string propertyName) {
            if (plantObjId.IsPlaced)
                return _dlm.HasProperty((int)plantObjId.RowId, propertyName);

            return _database.HasProperty(plantObjId, propertyName);
        }

        /// <summary>
        /// Returns null both when the project has no drawing for the row id and when the lookup
        /// throws, which is logged.
        /// </summary>
        public string GetDrawingFilePath(int dwgRowId) {
            try {
                var pnpDwg = _project.GetDwgFile(dwgRowId);
                if (pnpDwg is not null) {
                    return pnpDwg.ResolvedFilePath;
                }
            } catch (Exception ex) {
                Log.Error("[GetDrawingFilePath] - caught ex", ex);
            }
            return null;
        }

        #endregion

        #region internal properties

        /// <summary>
        /// Null whenever PlantDatabase was created without an ACP database.
        /// </summary>
        internal FenroNor.ElriTor.ACP.IACPDatabase ACPDatabase {
            get {
                return _database.ACPDatabase;
            }
        }

        internal ProjectManager ProjectManager {
            get {
                return _prjMng;
            }
        }

        internal Autodesk.ProcessPower.DataLinks.DataLinksManager DataLinksManager {
            get {
                return _dlm;
            }
        }

        /// <summary>
        /// Fetched from the data links manager on each access rather than stored.
        /// </summary>
        internal Autodesk.ProcessPower.DataObjects.PnPDatabase PnPDatabase {
            get {
                return _dlm.GetPnPDatabase();
            }
        }

        internal Autodesk.AutoCAD.DatabaseServices.Database SymbolAndStyleDwg {
            get {
                return _project.SymbolAndStyleDwg;
            }
        }

        internal Autodesk.ProcessPower.ProjectManager.Project Project {
            get {
                return _project;
            }
        }

        /// <summary>
        /// Null unless the constructor's PnId-with-ACP branch ran. The same holds for
        /// AcquisitionManager.
        /// </summary>
        internal ITagManager TagManager {
            get {
                return _acpTagMng;
            }
        }

        internal IAcquisitionManager AcquisitionManager {
            get {
                return _acqMng;
            }
        }

        public string DataCacheFile {
            get {
                return Project.DataCacheFile;
            }
        }

        #endregion

        /// <summary>
        /// Any object the database does not consider valid counts as deleted, including ids it
        /// never knew.
        /// </summary>
        internal bool IsDeleted(PlantObjectId plantObjId) {
            return !_database.IsObjectValid(plantObjId);
        }

        /// <summary>
        /// A row id of -1 means the drawing object has no linked data row, which gives null.
        /// Otherwise the row is wrapped as a placed object id.
        /// </summary>
        internal string GetObjectDisplayName(Autodesk.AutoCAD.DatabaseServices.ObjectId objectId) {
            var rowId = _dlm.ObjectIdToRowId(objectId);
            if (rowId != -1) {
                var pnpObjId = new PlantObjectId(rowId, PlantObjectType.Placed);
                return GetObjectDisplayName(pnpObjId);
            }
            return null;
        }

        internal string GetObjectDisplayName(PlantObjectId plantObjectId) {
            var isSpec = false;
            // The loop only tests whether the configuration lists at least one possible spec link
            // class. If it does, every object gets the inline-asset format.
            foreach (var specLink in PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.PossibleSpecLinkClasses) {
                isSpec = true;
                break;
            }

            if (isSpec) {
                return GetInlineAssetDisplayName(plantObjectId);
            } else {
                // In the non-spec path, tag "P-101" with class display "Centrifugal Pump" gives
                // "P-101 (Centrifugal Pump)". With no tag, row 42 gives "42 (Centrifugal Pump)". A
                // blank class name leaves the part in brackets empty.
                var tagName = GetObjectPropertyAsString(plantObjectId, "Tag");
                var className = _database.GetObjectClassName(plantObjectId);
                string classDispName = null;
                if (!String.IsNullOrWhiteSpace(className)) {
                    try {
                        // A failing or empty display-name lookup falls back to the raw class name.
                        classDispName = _project.GetClassDisplayName(className);
                    } catch (Exception) {
                    }
                    if (String.IsNullOrEmpty(classDispName))
                        classDispName = className;
                }

                if (String.IsNullOrEmpty(tagName))
                    return string.Format("{0} ({1})", plantObjectId.RowId, classDispName);

                return string.Format("{0} ({1})", tagName, classDispName);
            }
        }

        /// <summary>
        /// Unlike GetObjectDisplayName, the class text starts as the raw class name, so a
        /// whitespace-only class name is kept. With no tag, row 42 of class "Valve" gives "PnPID=42
        /// (Valve)".
        /// </summary>
        internal string GenerateDefaultObjectName(PlantObjectId plantObjId) {
            var tagName = GetObjectPropertyAsString(plantObjId, "Tag");
            var className = _database.GetObjectClassName(plantObjId);
            var classDispName = className;
            if (!String.IsNullOrWhiteSpace(className)) {
                try {
                    classDispName = _project.GetClassDisplayName(className);
                } catch (Exception) {
                }
                if (String.IsNullOrEmpty(classDispName))
                    classDispName = className;
            }

            string name;
            if (String.IsNullOrEmpty(tagName))
                name = $"PnPID={plantObjId.RowId} ({classDispName})";
            else
                name = tagName + " (" + classDispName + ")";

            return name;

        }

        /// <summary>
        /// Non-empty values of the listed properties are joined with ", ". For example, Tag "V-1"
        /// and Size "50" give "V-1, 50". Empty values are skipped, and if no value remains, the
        /// default tag-and-class name is used.
        /// </summary>
        internal string GenerateObjectName(PlantObjectId plantObjId, List<string> properties) {
            string name = null;

            if ((null != properties) && (properties.Count > 0)) {
                var propValues = new List<string>();
                foreach (var prop in properties) {
                    var propValue = GetObjectPropertyAsString(plantObjId, prop);
                    if (!String.IsNullOrEmpty(propValue))
                        propValues.Add(propValue);
                }

                if (propValues.Count > 1)
                    name = String.Join(", ", propValues);
                else if (propValues.Count == 1)
                    name = propValues[0];
            }

            if (String.IsNullOrEmpty(name))
                name = GenerateDefaultObjectName(plantObjId);

            return name;
        }

        /// <summary>
        /// Size comes from "Size", or for reducers from the larger of Size and Size2 via the
        /// utility. The item number is read from the property that the active spec configuration's
        /// class link names as its part-family property.
        /// </summary>
        internal string GetInlineAssetDisplayName(PlantObjectId plantObjId, bool isReducer) {
            var className = GetObjectClassname(plantObjId);
            string classDispName = GetClassDisplayName(className);
            string tagName = GetObjectPropertyAsString(plantObjId, "Tag");
            string size1 = GetObjectPropertyAsString(plantObjId, "Size");
            if (isReducer) {
                string size2 = GetObjectPropertyAsString(plantObjId, "Size2");
                size1 = PnIdObjectUtils.GetHighestSize(size1, size2);
            }

            string itemNumber = null;
            string itemNumberClassProp = null;

            var cfg = ProjectManager.ConfigsMng.ActiveSpecConfigHandler;
            // Any failure while reading the class link is swallowed, which leaves the item number
            // unset.
            if (null != cfg && null != cfg.BaseLink) {
                try {
                    if (cfg.BaseLink is SpecDrivenClassLink sdcl)
                        itemNumberClassProp = sdcl.PartFamilyClassProperty;
                } catch (Exception) {
                }
            }
            if (!String.IsNullOrEmpty(itemNumberClassProp))
                itemNumber = GetObjectPropertyAsString(plantObjId, itemNumberClassProp);

            // An item number takes precedence. Tag "V-1", item "IT7", size "50" and class "Ball
            // Valve" give "V-1 (IT7 - 50, Ball Valve)". An empty tag still uses this format, so
            // the result starts with a space.
            if (!String.IsNullOrEmpty(itemNumber))
                return string.Format("{0} ({1} - {2}, {3})", tagName, itemNumber, size1, classDispName);

            // With no tag, the row id is shown, and non-placed objects get the NPO marker. For
            // example, row 42 non-placed with size "50" gives "PnPID = 42 (NPO, 50, Ball Valve)".
            if (String.IsNullOrEmpty(tagName)) {
                if (String.IsNullOrEmpty(size1)) {
                    if (plantObjId.IsPlaced)
                        return string.Format("PnPID = {0} ({1})", plantObjId.RowId, classDispName);

                    return string.Format("PnPID = {0} (NPO, {1})", plantObjId.RowId, classDispName);
                }

                if (plantObjId.IsPlaced)
                    return string.Format("PnPID = {0} ({1}, {2})", plantObjId.RowId, size1, classDispName);

                return string.Format("PnPID = {0} (NPO, {1}, {2})", plantObjId.RowId, size1, classDispName);
            }

            if (String.IsNullOrEmpty(size1))
                return string.Format("{0} ({1})", tagName, classDispName);

            return string.Format("{0} ({1}, {2})", tagName, size1, classDispName);
        }

        internal string GetInlineAssetDisplayName(PlantObjectId plantObjId) {
            // Segment breakers are treated like reducers, so their larger size is shown too.
            var isReducer = IsReducer(plantObjId) || IsSegmentBreaker(plantObjId);
            return GetInlineAssetDisplayName(plantObjId, isReducer);
        }

        /// <summary>
        /// Falls back to the row id in square brackets, for example "[42]".
        /// </summary>
        internal string GetPipeLineGroupDisplayName(PlantObjectId plantObjId) {
            var tagName = GetObjectPropertyAsString(plantObjId, "Tag");
            if (!String.IsNullOrEmpty(tagName))
                return tagName;

            return string.Format("[{0}]", plantObjId.RowId);
        }

        /// <summary>
        /// Without a tag, only the class display name in brackets is returned, for example
        /// "(Pump)".
        /// </summary>
        internal string GetEquipmentDisplayname(PlantObjectId plantObjectId) {
            var tagName = GetObjectPropertyAsString(plantObjectId, "Tag");
            var className = _database.GetObjectClassName(plantObjectId);
            string classDispName = null;
            if (!String.IsNullOrWhiteSpace(className)) {
                try {
                    classDispName = _project.GetClassDisplayName(className);
                } catch (Exception) {
                }
                if (String.IsNullOrEmpty(classDispName))
                    classDispName = className;
            }
            if (!String.IsNullOrEmpty(tagName))
                return string.Format("{0} ({1})", tagName, classDispName);
            else
                return string.Format("({0})", classDispName);
        }

        /// <summary>
        /// Same logic as GetEquipmentDisplayname, applied to nozzles.
        /// </summary>
        internal string GetNozzleDisplayname(PlantObjectId plantObjectId) {
            var tagName = GetObjectPropertyAsString(plantObjectId, "Tag");
            var className = _database.GetObjectClassName(plantObjectId);
            string classDispName = null;
            if (!String.IsNullOrWhiteSpace(className)) {
                try {
                    classDispName = _project.GetClassDisplayName(className);
                } catch (Exception) {
                }
                if (String.IsNullOrEmpty(classDispName))
                    classDispName = className;
            }
            if (!String.IsNullOrEmpty(tagName))
                return string.Format("{0} ({1})", tagName, classDispName);
            else
                return string.Format("({0})", classDispName);
        }

        /// <summary>
        /// Falls back to the id as text when the item is not a drawing or the lookup throws.
        /// </summary>
        internal string GetDrawingDisplayName(int dwgId) {
            try {
                var drw = _project.GetProjectItem(dwgId);
                if (drw is Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing pnpDwg) {
                    return _prjMng.GetDrawingFileName(pnpDwg);
                }
            } catch (Exception ex) {
                Log.Error("[GetDrawingDisplayName] - caught ex", ex);
            }
            return dwgId.ToString();
        }

        /// <summary>
        /// True only when the project item is a drawing. Missing items and exceptions give false.
        /// </summary>
        internal bool IsValidDrawing(int dwgId) {
            try {
                var drw = _project.GetProjectItem(dwgId);
                if (drw is Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing) {
                        return true;
                }
            } catch (Exception ex) {
                Log.Error("[IsValidDrawing] - caught ex", ex);
            }
            return false;
        }

        internal string GetPipeLineSegmentName(PlantObjectId plantObjId) {
            return GetObjectPropertyAsString(plantObjId, "Tag");
        }

        /// <summary>
        /// Any exception from the data links manager is swallowed and gives null.
        /// </summary>
        internal string GetObjectClassname(int pnpId) {
            try {
                return _dlm.GetObjectClassname(pnpId);
            } catch (Exception) {
            }
            return null;
        }

        /// <summary>
        /// Non-placed objects are resolved through PlantDatabase and placed ones through the data
        /// links manager. Exceptions give null.
        /// </summary>
        internal string GetObjectClassname(PlantObjectId plantObjectId) {
            try {
                if (plantObjectId.IsNotPlaced)
                    return _database.GetObjectClassName(plantObjectId);

                return _dlm.GetObjectClassname((int)plantObjectId.RowId);
            } catch (Exception) {
            }
            return null;
        }

        /// <summary>
        /// The raw class name is returned only when the lookup throws. Otherwise whatever the
        /// project returns is passed through.
        /// </summary>
        internal string GetClassDisplayName(string className) {
            try {
                return _project.GetClassDisplayName(className);
            } catch (Exception) {
            }
            return className;
        }

        /// <summary>
        /// Any failure, including a class with no table, returns the property name unchanged.
        /// </summary>
        internal string GetClassPropertyDisplayName(string className, string property) {
            try {
                var pnpTable = _dlm.GetPnPDatabase().Tables[className];
                return _project.GetColumnDisplayName(pnpTable, property);
            } catch (Exception) {
                return property;
            }
        }

        /// <summary>
        /// The parent class is the table's base table name. A class with no table gives null.
        /// </summary>
        internal string GetParentClassName(string className) {
            try {
                var pnpDb = _dlm.GetPnPDatabase();
                if (pnpDb.Tables.Contains(className)) {
                    var pnpTable = pnpDb.Tables[className];
                    return pnpTable.BaseTableName;
                }
            } catch (Exception ex) {
                Log.Error("GetParentClassName - ex", ex);
            }
            return null;
        }

        /// <summary>
        /// Re-read on every access, so a change to the active spec configuration takes effect at
        /// once. The literal name is used when no configuration or no class link is active.
        /// </summary>
        public string FlangeClassName {
            get {
                var cfg = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
                if (null != cfg) {
                    var linkCfg = cfg.BaseLink as SpecDrivenClassLink;
                    if (null != linkCfg)
                        return linkCfg.FlangesClassName;
                }

                // hardcoded
                return "PSD_Flanges";
            }
        }

        /// <summary>
        /// The fallback list is newly created on each access, so a caller changing it does not
        /// affect later calls.
        /// </summary>
        public List<string> BranchClassNames {
            get {
                var cfg = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
                if (null != cfg) {
                    var linkCfg = cfg.BaseLink as SpecDrivenClassLink;
                    if (null != linkCfg)
                        return linkCfg.BranchClassNames;
                }

                // hardcoded
                return new List<string> { "PSD_Tee" };
            }
        }

        /// <summary>
        /// This is separate from the database's NPOxUtils set in the constructor, and no member of
        /// this class reads it.
        /// </summary>
        public INPOUtils NPOxUtils {
            get;
            set;
        }

        /// <summary>
        /// The row-id and drawing-object variants let the data links manager test the type. The
        /// PlantObjectId variant below resolves the class and checks table inheritance, which also
        /// works for non-placed objects.
        /// </summary>
        public bool IsFlange(int rowId) {
            return _dlm.IsObjectOfType(rowId, FlangeClassName);
        }

        public bool IsFlange(PlantObjectId plantObjectId) {
            var className = GetObjectClassname(plantObjectId);
            if (!String.IsNullOrWhiteSpace(className)) {
                var pnpDb = _dlm.GetPnPDatabase();
                if (pnpDb.Tables.Contains(className)) {
                    var table = pnpDb.Tables[className];
                    // IsKindOf also accepts classes derived from the flange class, not just an
                    // exact match.
                    if (table.IsKindOf(FlangeClassName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the object's class derives from any configured branch class. A class with no
        /// table gives false.
        /// </summary>
        public bool IsBranchSymbol(PlantObjectId plantObjectId) {
            var className = GetObjectClassname(plantObjectId);
            if (!String.IsNullOrWhiteSpace(className)) {
                var pnpDb = _dlm.GetPnPDatabase();
                if (pnpDb.Tables.Contains(className)) {
                    var table = pnpDb.Tables[className];
                    foreach (var branchClassName in BranchClassNames) {
                        if (table.IsKindOf(branchClassName))
                            return true;
                    }
                }
            }
            return false;
        }

        public bool IsFlange(Autodesk.AutoCAD.DatabaseServices.ObjectId objId) {
            return _dlm.IsObjectOfType(objId, FlangeClassName);
        }

        /// <summary>
        /// The Reducers checks follow the flange pattern with a fixed class name.
        /// </summary>
        public bool IsReducer(int rowId) {
            return _dlm.IsObjectOfType(rowId, "Reducers");
        }

        public bool IsReducer(PlantObjectId plantObjectId) {
            var className = GetObjectClassname(plantObjectId);
            if (!String.IsNullOrWhiteSpace(className)) {
                var pnpDb = _dlm.GetPnPDatabase();
                if (pnpDb.Tables.Contains(className)) {
                    var table = pnpDb.Tables[className];
                    if (table.IsKindOf("Reducers"))
                        return true;
                }
            }
            return false;
        }

        public bool IsReducer(Autodesk.AutoCAD.DatabaseServices.ObjectId objId) {
            return _dlm.IsObjectOfType(objId, "Reducers");
        }

        public bool IsSegmentBreaker(int rowId) {
            var allRows = _dlm.GetRelatedRowIds("LineStartAsset", "Asset", rowId, "Line");
            if (null != allRows && allRows.Count > 0) {
                allRows = _dlm.GetRelatedRowIds("LineEndAsset", "Asset", rowId, "Line");
                if (null != allRows && allRows.Count > 0)
                    return true;
            }
            return false;
        }

        public bool IsSegmentBreaker(PlantObjectId plantObjectId) {
            // Convert.ToInt32 throws OverflowException for row ids beyond the int range, whereas
            // elsewhere ids are narrowed by a cast.
            return IsSegmentBreaker(Convert.ToInt32(plantObjectId.RowId));
        }

        public bool IsSegmentBreaker(Autodesk.AutoCAD.DatabaseServices.ObjectId objId) {
            // The drawing object is first mapped to its data row, and the row-id test is then
            // applied.
            var rowId = _dlm.FindAcPpRowId(objId);
            return IsSegmentBreaker(rowId);
        }

        /// <summary>
        /// The PipeRunComponent checks follow the same three-variant pattern as the flange and
        /// reducer checks.
        /// </summary>
        public bool IsPipeRunComponent(int rowId) {
            return _dlm.IsObjectOfType(rowId, "PipeRunComponent");
        }

        public bool IsPipeRunComponent(PlantObjectId plantObjectId) {
            var className = GetObjectClassname(plantObjectId);
            if (!String.IsNullOrWhiteSpace(className)) {
                var pnpDb = _dlm.GetPnPDatabase();
                if (pnpDb.Tables.Contains(className)) {
                    var table = pnpDb.Tables[className];
                    if (table.IsKindOf("PipeRunComponent"))
                        return true;
                }
            }
            return false;
        }

        public bool IsPipeRunComponent(Autodesk.AutoCAD.DatabaseServices.ObjectId objId) {
            return _dlm.IsObjectOfType(objId, "PipeRunComponent");
        }

        /// <summary>
        /// The raw Size and Size2 values are handed to the utility, with comparison done on their
        /// string forms and the lowest and highest results as numbers.
        /// </summary>
        internal bool AreSizeAndSize2Equal(PlantObjectId plantObjId) {
            var size = GetObjectProperty(plantObjId, "Size");
            var size2 = GetObjectProperty(plantObjId, "Size2");
            return PnIdObjectUtils.AreSizesEqual(size?.ToString(), size2?.ToString());
        }

        internal double? GetLowestSize(PlantObjectId plantObjId) {
            var size = GetObjectProperty(plantObjId, "Size");
            var size2 = GetObjectProperty(plantObjId, "Size2");
            return PnIdObjectUtils.GetLowestSizeAsValue(size, size2);
        }

        internal double? GetHighestSize(PlantObjectId plantObjId) {
            var size = GetObjectProperty(plantObjId, "Size");
            var size2 = GetObjectProperty(plantObjId, "Size2");
            return PnIdObjectUtils.GetHighestSizeAsValue(size, size2);
        }

        /// <summary>
        /// Only Acquire counts, so Override and None both give false.
        /// </summary>
        internal bool IsAcquisition(PlantObjectId plantObjectId, string propName) {
            return GetAcquisitionMode(plantObjectId, propName) == AcquisitionMode.Acquire;
        }

        internal bool HasChanges() {
            // False when there is no ACP database.
            return (null != _database.ACPDatabase) && _database.ACPDatabase.HasChanges;
        }

        /// <summary>
        /// Commits all pending ACP changes at once. The drawing save handler, by contrast, commits
        /// one drawing's changes by its GUID.
        /// </summary>
        internal void Save() {
            if ((null != _database.ACPDatabase) && HasChanges())
                _database.ACPDatabase.AcceptChanges();
        }

        /// <summary>
        /// Placed objects are tested by the data links manager and others by PlantDatabase. Any
        /// exception is logged and gives false.
        /// </summary>
        internal bool IsObjectOfType(PlantObjectId objId, string className) {
            try {
                if (objId.IsPlaced)
                    return _dlm.IsObjectOfType((int)objId.RowId, className);

                return _database.IsObjectOfClassType(objId, className);
            } catch (Exception ex) {
                Log.Error("[IsObjectOfType] - caught ex: " + ex.GetExceptionMessage(), ex);
            }
            return false;
        }

        /// <summary>
        /// Placed objects use the drawing of their first drawing object. Non-placed objects use
        /// their first drawing GUID, mapped to an id. An id with neither flag, no match or an
        /// exception gives -1.
        /// </summary>
        internal int GetDrawingId(PlantObjectId plantObjId) {
            try {
                if (plantObjId.IsPlaced) {
                    var lsppObjIds = _dlm.FindAcPpObjectIds((int)plantObjId.RowId);
                    if (null != lsppObjIds && lsppObjIds.Count > 0) {
                        var ppObjId = lsppObjIds.First.Value;
                        return ppObjId.DwgId;
                    }
                } else {
                    if (plantObjId.IsNotPlaced) {
                        var acpDb = _database.ACPDatabase;
                        if (null != acpDb) {
                            var dwgGuids = acpDb.GetObjectDrawingGuids(plantObjId);
                            if (null != dwgGuids && dwgGuids.Count > 0) {
                                var dwgGuid = dwgGuids[0];
                                return _dlm.GetDrawingId(dwgGuid);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                Log.Error("[GetDrawingId] - caught ex: " + ex.GetExceptionMessage(), ex);
            }
            return -1;
        }

        /// <summary>
        /// Returns the first pipe line group linked to the segment's row, or -1 when there is none.
        /// </summary>
        internal int GetLineSegmentPLG(Autodesk.AutoCAD.DatabaseServices.ObjectId lineSegmentId) {
            var lineRowId = _dlm.ObjectIdToRowId(lineSegmentId);
            var rowIds = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", lineRowId, "PipeLineGroup");
            if (null == rowIds || rowIds.Count == 0)
                return -1;

            return rowIds.First.Value;
        }

        /// <summary>
        /// The segment's group is found first, and every pipe line in that group is then walked. It
        /// writes a message and returns null when the segment has no group, and returns null when
        /// the group has no lines. A non-null list may still be empty if no related row passes the
        /// filter.
        /// </summary>
        internal List<int> GetAllPLGObjects(Autodesk.AutoCAD.DatabaseServices.ObjectId lineSegmentId, bool includeNozzles, SpecDrivenLinkConfiguration linkConfig) {
            var lineRowId = _dlm.ObjectIdToRowId(lineSegmentId);
            var rowIds = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", lineRowId, "PipeLineGroup");
            if (null == rowIds || rowIds.Count == 0) {
                EditorHelper.WriteMessage(PlantToolsResources.Msg_PipeLineGroupId_invalid);
                return null;
            }
            var plgId = rowIds.First.Value;

            rowIds = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", plgId, "PipeLine");
            if (null != rowIds && rowIds.Count > 0) {
                var lst = new List<int>();
                foreach (int pipeLineId in rowIds) {
                    GetLineAssetsAndNozzles(pipeLineId, includeNozzles, ref lst, linkConfig);
                }

                return lst;
            }

            return null;
        }

        /// <summary>
        /// Same walk as the segment overload, but starting from a known group id and without the
        /// editor message.
        /// </summary>
        internal List<int> GetAllPLGObjects(int plgId, bool includeNozzles, SpecDrivenLinkConfiguration linkConfig) {
            var rowIds = _dlm.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", plgId, "PipeLine");
            if (null != rowIds && rowIds.Count > 0) {
                var lst = new List<int>();
                foreach (int pipeLineId in rowIds) {
                    GetLineAssetsAndNozzles(pipeLineId, includeNozzles, ref lst, linkConfig);
                }

                return lst;
            }

            return null;
        }

        /// <summary>
        /// Appends to the caller's list through CheckAddToList, so rows stay unique across lines
        /// and must pass the link-configuration filter. Nozzles are queried only when requested.
        /// </summary>
        internal void GetLineAssetsAndNozzles(int lineRowId, bool includeNozzles, ref List<int> list, SpecDrivenLinkConfiguration linkConfig) {
            var rowIds = _dlm.GetRelatedRowIds("LineStartAsset", "Line", lineRowId, "Asset");
            CheckAddToList(rowIds, ref list, linkConfig);
            rowIds = _dlm.GetRelatedRowIds("LineInlineAsset", "Line", lineRowId, "Asset");
            CheckAddToList(rowIds, ref list, linkConfig);
            rowIds = _dlm.GetRelatedRowIds("LineEndAsset", "Line", lineRowId, "Asset");
            CheckAddToList(rowIds, ref list, linkConfig);
            if (includeNozzles) {
                rowIds = _dlm.GetRelatedRowIds("LineNozzle", "Line", lineRowId, "Nozzle");
                CheckAddToList(rowIds, ref list, linkConfig);
            }
        }

        /// <summary>
        /// A null relationship result gives an empty list. No class filter is applied.
        /// </summary>
        internal List<int> GetLineNozzles(int lineRowId) {
            var lst = _dlm.GetRelatedRowIds("LineNozzle", "Line", lineRowId, "Nozzle");
            var nozzles = new List<int>();
            if (null != lst) {
                if (lst.Count > 0) {
                    foreach (int nozzle in lst) {
                        nozzles.Add(nozzle);
                    }
                }
                lst = null;
            }
            return nozzles;
        }

        /// <summary>
        /// Start, inline and end assets are concatenated in that order without filtering or
        /// removing duplicates.
        /// </summary>
        internal List<int> GetLineAssets(int plsRowId) {
            var lineAssets = new List<int>();
            var lst = _dlm.GetRelatedRowIds("LineStartAsset", "Line", plsRowId, "Asset");
            lineAssets.AddRange(lst);
            lst = null;
            lst = _dlm.GetRelatedRowIds("LineInlineAsset", "Line", plsRowId, "Asset");
            lineAssets.AddRange(lst);
            lst = null;
            lst = _dlm.GetRelatedRowIds("LineEndAsset", "Line", plsRowId, "Asset");
            lineAssets.AddRange(lst);
            lst = null;
            return lineAssets;
        }

        /// <summary>
        /// Like GetLineAssets but skips inline assets.
        /// </summary>
        internal List<int> GetStartEndLineAssets(int plsRowId) {
            var lineAssets = new List<int>();
            var lst = _dlm.GetRelatedRowIds("LineStartAsset", "Line", plsRowId, "Asset");
            lineAssets.AddRange(lst);
            lst = null;
            lst = _dlm.GetRelatedRowIds("LineEndAsset", "Line", plsRowId, "Asset");
            lineAssets.AddRange(lst);
            lst = null;
            return lineAssets;
        }

        /// <summary>
        /// A row that does not exist gives -1 before the relationship is queried. Errors are logged
        /// and also give -1.
        /// </summary>
        public int GetPartPipeLineGroup(int partRowId) {
            var plgId = -1;
            try {
                if (!PnPDatabase.RowExists(partRowId))
                    return plgId;

                Autodesk.ProcessPower.DataObjects.PnPRowIdArray rowIds = DataLinksManager.GetRelatedRowIds("P3dLineGroupPartRelationship", "Part", partRowId, "LineGroup");
                if (null != rowIds && rowIds.Count > 0) {
                    plgId = rowIds.First.Value;
                    return plgId;
                }

                return plgId;
            } catch (Exception owEx) {
                Log.Error(owEx.Message, owEx);
                return plgId;
            }
        }

        /// <summary>
        /// Same lookup as GetLineSegmentPLG but from a row id instead of a drawing object.
        /// </summary>
        public int GetPipeLinePipeLineGroup(int lineRowId) {
            Autodesk.ProcessPower.DataObjects.PnPRowIdArray rowIds = DataLinksManager.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLine", lineRowId, "PipeLineGroup");
            if ((null != rowIds) && (rowIds.Count > 0)) {
                return rowIds.First.Value;
            }
            return -1;
        }

        private void CollectDrawings(Autodesk.ProcessPower.ProjectManager.PnPProjectItem prjItem, Collection<DrawingFileProjectItem> dwgsCollection) {
            // The item type is checked before each cast. A failed cast, or a folder with null
            // Children, adds nothing.
            if (prjItem.ItemType == Autodesk.ProcessPower.ProjectManager.PnPProjectItemType.Drawing) {
                var pnpDwg = prjItem as Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing;
                if (null != pnpDwg) {
                    var dwgItem = new DrawingFileProjectItem(this, pnpDwg.ResolvedFilePath, pnpDwg.RelativeFileName, pnpDwg.UniversalFileName,
                        pnpDwg.ResolvedFilePath, pnpDwg.Guid, pnpDwg.Title, pnpDwg.Name);

                    dwgsCollection.Add(dwgItem);
                }
            } else if (prjItem.ItemType == Autodesk.ProcessPower.ProjectManager.PnPProjectItemType.Folder) {
                var pnpFolder = prjItem as Autodesk.ProcessPower.ProjectManager.PnPProjectFolder;
                if (null != pnpFolder) {
                    if (null != pnpFolder.Children) {
                        foreach (Autodesk.ProcessPower.ProjectManager.PnPProjectItem child in pnpFolder.Children)
                            CollectDrawings(child, dwgsCollection);
                    }
                }
            }
        }

        /// <summary>
        /// linkConfig must be non-null whenever rows are present. A row is kept when the link
        /// configuration yields a non-blank valid class name for it, or when it is a Nozzles
        /// object. Rows already in the list are skipped, so repeated calls never duplicate.
        /// </summary>
        private void CheckAddToList(Autodesk.ProcessPower.DataObjects.PnPRowIdArray rowIds, ref List<int> list, SpecDrivenLinkConfiguration linkConfig) {
            if ((null == rowIds) || (rowIds.Count == 0))
                return;

            foreach (int rowId in rowIds) {
                if (!list.Contains(rowId)) {
                    if (!String.IsNullOrWhiteSpace(linkConfig.GetValidClassName(_dlm, rowId, PlantObjectType.None)) ||
                        _dlm.IsObjectOfType(rowId, "Nozzles"))
                    list.Add(rowId);
                }
            }
        }

        /// <summary>
        /// On save, the ACP changes tied to that drawing are accepted. On close, they are rejected,
        /// so unsaved non-placed edits for the drawing are discarded. Other event types are
        /// ignored.
        /// </summary>
        private void OnDlm_DrawingEventOccurred(object sender, Autodesk.ProcessPower.DataLinks.DrawingEventArgs e) {
            var isSave = false;
            var isRevert = false;

            try {
                var acpDb = _database.ACPDatabase;
                if (null != acpDb) {
                    if (e.Type == Autodesk.ProcessPower.DataLinks.DrawingEventType.Save) {
                        Log.Debug("[ePpDwgAcceptingChanges]");

                        var drawingGuid = _dlm.GetDrawingGuid(e.DwgId);
                        // Each flag is set after the GUID lookup but before the ACP call. The
                        // catch therefore shows a dialog only for failures in accepting or
                        // rejecting, while a failing GUID lookup is just logged.
                        isSave = true;
                        acpDb.AcceptChanges(drawingGuid);
                    } else if (e.Type == Autodesk.ProcessPower.DataLinks.DrawingEventType.Close) {
                        Log.Debug("[ePpDwgRejectingChanges]");

                        var drawingGuid = _dlm.GetDrawingGuid(e.DwgId);
                        isRevert = true;
                        acpDb.RejectChanges(drawingGuid);
                    }
                }
            } catch (Exception dbgEx) {

                Log.Error("[OnDlm_DrawingEventOccurred] - caught ex", dbgEx);

                // Save and close failures each show their own error dialog carrying the exception
                // message.
                if (isSave) {
                    int dbgId = 907;
                    var dbgTitle = PlantToolsResources.ErrorText;
                    var dbgMsg = string.Format(PlantToolsResources.Msg_FailedToSaveChangesToACPDb, dbgEx.Message);
                    GenericDialog.ShowError(dbgId, dbgTitle, dbgMsg);
                } else if (isRevert) {
                    int dbgId = 908;
                    var dbgTitle = PlantToolsResources.ErrorText;
                    var dbgMsg = string.Format(PlantToolsResources.Msg_FailedToRejectChangesToACPDb, dbgEx.Message);
                    GenericDialog.ShowError(dbgId, dbgTitle, dbgMsg);
                }
            }
        }

        /// <summary>
        /// New or changed classes must be reflected in PlantDatabase's class hierarchy so that
        /// later class-type checks see them.
        /// </summary>
        private void OnPnpDb_SchemaChanged(object sender, Autodesk.ProcessPower.DataObjects.PnPSchemaChangedEventArgs e) {
            _database.RefreshClassHierarchy();
        }
    }
}
