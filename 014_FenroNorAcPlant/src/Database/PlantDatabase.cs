using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository.Specification;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.StyleDefinition;
using FenroNor.ElriTor.SymbolImage;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// The product's view of a project part database. The product keeps its own objects (not
    /// placed objects, their relationships) in the project's ACP database,
    /// ACPlantTools/ACPProcessPower.dcf.
    /// </summary>
    public class PlantDatabase : IDatabase_
    {
        public const string ACPProcessPowerFileName = "ACPProcessPower.dcf";

        private static string _acpProcessPowerFile;
        private static PnPDatabase _acpProcessPower;

        public PlantDatabase(PnPDatabase pnpDatabase, StandardType projectStandard, INPOUtils npoxUtils, ProjectPartType partType)
        {
            PnPDatabase = pnpDatabase;
            ProjectStandard = projectStandard;
            NPOxUtils = npoxUtils;
            PartType = partType;
        }

        /// <summary>
        /// The database of the part whose name is <paramref name="tablePrefix"/> (see
        /// <see cref="PlantUtils.GetPartName"/>) of the host's current project, with its not placed
        /// objects and no acquisition rules.
        /// </summary>
        public PlantDatabase(PnPDatabase pnpDatabase, IProjectLocalizationManager localizationManager, string tablePrefix)
            : this(pnpDatabase, localizationManager, tablePrefix, PlantProject_.ProjectFolderPath, true, null, false)
        {
        }

        /// <summary>
        /// The database of the part whose name is <paramref name="tablePrefix"/>, as the plug-ins open
        /// it, with the current project's standard and the given localization manager.
        /// </summary>
        /// <param name="projectFolder">The folder of the part's project: its ACP database and P&amp;ID tag formats are read from its ACPlantTools folder.</param>
        /// <param name="supportsPartACP">Whether the part gets the ACP database of its not placed objects; without it <see cref="ACPDatabase"/> is null.</param>
        /// <param name="projectRules">The acquisition rules and triggers of the part (<see cref="ProjectRules"/>).</param>
        /// <param name="fromDataManager">True where the data manager's plug-in opens the database, false for the spec-driven plug-in; nothing in the code reads which one did.</param>
        public PlantDatabase(PnPDatabase pnpDatabase, IProjectLocalizationManager localizationManager, string tablePrefix, string projectFolder,
            bool supportsPartACP, ProjectPartRules projectRules, bool fromDataManager)
            : this(pnpDatabase, PlantUtils.GetStandardTypeFromString(ProjectUtils.GetCurrentPlantProject()?.Standard), null, PlantUtils.GetPartTypeFromName(tablePrefix))
        {
            ProjectLocalizationManager = localizationManager;
            _projectFolder = projectFolder;
            _supportsPartACP = supportsPartACP;
            ProjectRules = projectRules;
            AssemblePIDTagFormatsFilePath(projectFolder);
        }

        /// <summary>
        /// The ACP database of the host's current project, opened on first use (or once the file is
        /// there) and kept while that project stays current; null when no project is open or the
        /// project has none yet.
        /// </summary>
        public static PnPDatabase ACPProcessPower => ACPProcessPowerOf(PlantProject_.ProjectFolderPath);

        /// <summary>The ACP database of the project in the folder, kept as <see cref="ACPProcessPower"/> is while that folder is asked for.</summary>
        private static PnPDatabase ACPProcessPowerOf(string folder)
        {
            string file = folder == null ? null : Path.Combine(folder, StringConstants.ACPlantToolsFolderName, ACPProcessPowerFileName);
            if (file != _acpProcessPowerFile || (_acpProcessPower == null && file != null && File.Exists(file)))
            {
                _acpProcessPowerFile = file;
                _acpProcessPower = file != null && File.Exists(file) ? PnPDatabase.Open(file) : null;
            }

            return _acpProcessPower;
        }

        private readonly string _projectFolder;

        private readonly bool _supportsPartACP = true;

        /// <summary>The folder of the part's project: the one the database was opened with, else the host's current project's.</summary>
        private string ProjectFolder => _projectFolder ?? PlantProject_.ProjectFolderPath;

        public PnPDatabase PnPDatabase { get; }

        public StandardType ProjectStandard { get; }

        public INPOUtils NPOxUtils { get; set; }

        public ProjectPartType PartType { get; }

        private ACPDatabase _acpDatabase;

        /// <summary>
        /// The product's objects of this part, kept in the ACP database of the part's project
        /// (as <see cref="ACPProcessPower"/>); null while the project has none, or for a part without one.
        /// </summary>
        public ACPDatabase ACPDatabaseInternal
        {
            get
            {
                PnPDatabase acpProcessPower = _supportsPartACP ? ACPProcessPowerOf(ProjectFolder) : null;
                if (_acpDatabase?.PnPDatabase != acpProcessPower)
                {
                    _acpDatabase = acpProcessPower == null ? null : new ACPDatabase(this, acpProcessPower);
                }

                return _acpDatabase;
            }
        }

        public IACPDatabase ACPDatabase => ACPDatabaseInternal;

        public bool IsPiping => PartType == ProjectPartType.Piping;

        public IProjectLocalizationManager ProjectLocalizationManager { get; set; }

        public bool NullConvert { get; set; }

        public bool UseCacheForRelationships
        {
            get => ACPDatabaseInternal?.UseCacheForRelationships ?? false;
            set
            {
                if (ACPDatabaseInternal != null)
                {
                    ACPDatabaseInternal.UseCacheForRelationships = value;
                }
            }
        }

        #region classes

        public bool HasClassDefinition(string className) => PnPDatabase.Tables.Contains(className);

        public bool IsClassDefined(string className) => HasClassDefinition(className);

        /// <summary>The class of the part's database with this name; null for an unknown class.</summary>
        public IClassDefinition GetClassDefinition(string className)
        {
            PnPTable table = className == null ? null : PnPDatabase.Tables[className];
            return table == null ? null : new ClassDefinition(table);
        }

        /// <summary>The graphical style (symbol) of the class: its GraphicalStyleName class attribute or, failing that, its nearest base class's; null when none has one.</summary>
        public string GetClassGraphicalSymbol(string className) =>
            ClassDefinition.ClassAttribute(className == null ? null : PnPDatabase.Tables[className], "GraphicalStyleName");

        public IClassDefinition GetRootClassDefinition() => GetClassDefinition(PnPDatabase.PnPBase);

        public IClassDefinition GetRootClassDefiniton(bool reloadClasses) => GetRootClassDefinition();

        public IClassDefinition GetDrawingsClassDefinition() => GetClassDefinition(PnP3dDatabase.PnPDrawings);

        /// <summary>The class of the piping connectors (P3dConnector) of the part's database; null when it has none.</summary>
        public IClassDefinition CreateP3DConnectorClassDefinition() => GetClassDefinition("P3dConnector");

        /// <summary>Where the P&amp;ID tag formats of the current project are kept (set by <see cref="AssemblePIDTagFormatsFilePath"/>).</summary>
        public static string PIDTagFormatsFilePath { get; private set; }

        /// <summary>Points <see cref="PIDTagFormatsFilePath"/> at PIDTagFormats.xml in the ACPlantTools folder of the project.</summary>
        public static void AssemblePIDTagFormatsFilePath(string projectFolder)
        {
            PIDTagFormatsFilePath = string.IsNullOrEmpty(projectFolder)
                ? null
                : Path.Combine(projectFolder, StringConstants.ACPlantToolsFolderName, "PIDTagFormats.xml");
        }

        public bool AreClassesRelated(string baseClass, string derivedClass) => PnPDatabase.Tables[derivedClass]?.IsKindOf(baseClass) ?? false;

        public bool IsClassPropertyDefined(string className, string propertyName) => PnPDatabase.Tables[className]?.Columns.Contains(propertyName) ?? false;

        public Type GetClassPropertyDataType(string className, string propertyName) => PnPDatabase.Tables[className]?.Columns[propertyName]?.DataType;

        public string GetLocalizedClassDisplayName(string className) => GetClassDefinition(className)?.LocalizedDisplayName ?? className;

        public string GetLocalizedClassPropertyDisplayName(string className, string propertyName) =>
            GetClassDefinition(className)?.GetProperty(propertyName)?.LocalizedDisplayName ?? propertyName;

        /// <summary>The display name of a column of a class; <paramref name="columnName"/> may be qualified ("Class.Column").</summary>
        public string GetLocalizedPropertyDisplayName(string tableName, string columnName, bool isP3D)
        {
            return GetLocalizedClassPropertyDisplayName(tableName, columnName.Substring(columnName.LastIndexOf('.') + 1));
        }

        #endregion classes

        #region objects

        public bool RowExists(int rowId) => PnPDatabase.GetRow(rowId) != null;

        public bool IsObjectValid(PlantObjectId objectId) => objectId.IsNotPlaced ? ACPDatabaseInternal?.GetObjectType(objectId.RowId) > PlantObjectType.Placed : RowExists((int)objectId.RowId);

        public string GetObjectClassName(long rowId) => GetObjectClassName((int)rowId);

        public string GetObjectClassName(int rowId) => PnPDatabase.GetRow(rowId)?.Table.Name;

        public string GetObjectClassName(PlantObjectId objId) =>
            objId.IsNotPlaced ? ACPDatabaseInternal?.GetObjectClassName(objId.RowId) : GetObjectClassName(objId.RowId);

        public IClassDefinition GetObjectClass(PlantObjectId objId) => GetClassDefinition(GetObjectClassName(objId));

        public bool IsObjectOfClassType(PlantObjectId objId, string className)
        {
            string objectClass = GetObjectClassName(objId);
            return objectClass != null && (PnPDatabase.Tables[objectClass]?.IsKindOf(className) ?? ACPDatabaseInternal?.IsKindOf(objectClass, className) ?? false);
        }

        /// <summary>The placed objects of the class (and its derived classes).</summary>
        public List<PlantObjectId> GetObjectsOfClassType(string className)
        {
            PnPTable table = PnPDatabase.Tables[className];
            return table == null
                ? new List<PlantObjectId>()
                : table.Select().Select(r => new PlantObjectId(r.RowId, r.RowGuid.ToString(), PlantObjectType.Placed, r.Table.Name)).ToList();
        }

        public long GetObjectId(string rowGuid) => PnPDatabase.GetRowId(rowGuid);

        public string GetObjectGuid(int rowId) => PnPDatabase.GetRow(rowId)?.RowGuid.ToString();

        public string GetObjectGuid(PlantObjectId plantObjId) =>
            plantObjId.IsNotPlaced ? ACPDatabaseInternal?.RowIdToPlantObjectId(plantObjId.RowId).RowGuid : GetObjectGuid((int)plantObjId.RowId);

        /// <summary>The value of the property of the object (not placed objects: from the ACP database); DBNull (null with NullConvert) when unset.</summary>
        public object GetObjectProperty(PlantObjectId objId, string propName)
        {
            if (objId.IsNotPlaced)
            {
                return ACPDatabaseInternal?.GetObjectProperty(objId, propName);
            }

            PnPRow row = PnPDatabase.GetRow((int)objId.RowId);
            object value = row == null ? DBNull.Value : row[propName];
            return NullConvert && value == DBNull.Value ? null : value;
        }

        public object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames) =>
            propertyNames.Cast<string>().Select(p => GetObjectProperty(objId, p)).ToArray();

        public Collection<object> GetProperties(int rowId, StringCollection pnames) =>
            new Collection<object>(GetObjectProperties(new PlantObjectId(rowId, PlantObjectType.Placed), pnames).ToList());

        public string GetObjectPropertyAsString(PlantObjectId objId, string propName)
        {
            object value = GetObjectProperty(objId, propName);
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }

        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value)
        {
            if (plantObjectId.IsNotPlaced)
            {
                ACPDatabaseInternal.SetObjectProperty(plantObjectId, propertyName, value);
                return;
            }

            PnPRow row = PnPDatabase.GetRow((int)plantObjectId.RowId) ?? throw new ArgumentException("No object with row id " + plantObjectId.RowId);
            row[propertyName] = value;
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values)
        {
            for (int i = 0; i < propNames.Count; i++)
            {
                SetObjectProperty(plantObjectId, propNames[i], values[i]);
            }
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) =>
            SetObjectProperties(plantObjectId, propertiesToChange.Keys.ToList(), propertiesToChange.Values.ToList());

        /// <summary>
        /// The relationships of the object in the role (Main: the first role of a relationship type,
        /// Second: the second, Any: both): those of the part database (placed objects) and those of
        /// the ACP database.
        /// </summary>
        public ReadOnlyCollection<Relationship> GetRelationships(PlantObjectId objId, RelationshipRole objIdRole, bool sort)
        {
            var relationships = (ACPDatabaseInternal?.GetRelationships(objId, objIdRole) ?? new ReadOnlyCollection<Relationship>(new List<Relationship>())).ToList();
            if (objId.ObjectType == PlantObjectType.Placed)
            {
                foreach (PnPRelationshipType type in PnPDatabase.RelationshipTypes)
                {
                    for (int mine = 0; mine < 2; mine++)
                    {
                        if (objIdRole != RelationshipRole.Any && (objIdRole == RelationshipRole.Main) != (mine == 0))
                        {
                            continue;
                        }

                        string role = type.RoleTypes[mine].Name;
                        string otherRole = type.RoleTypes[1 - mine].Name;
                        foreach (int related in type.FindRelatedRows(role, new PnPRowIdArray(new[] { (int)objId.RowId }), otherRole))
                        {
                            PnPRow row = PnPDatabase.GetRow(related);
                            var relatedId = new PlantObjectId(related, row?.RowGuid.ToString(), PlantObjectType.Placed, row?.Table.Name);
                            relationships.Add(new Relationship(objId, relatedId, type.Name, role, otherRole, false));
                        }
                    }
                }
            }

            if (sort)
            {
                relationships = relationships.OrderBy(r => r.RelationshipName).ThenBy(r => r.RelatedPlantObjectId.RowId).ToList();
            }

            return relationships.AsReadOnly();
        }

        public PlantObjectId GetRelatedObjectOfType(PlantObjectId objId, string className) =>
            GetRelationships(objId, RelationshipRole.Any, false).Select(r => r.RelatedPlantObjectId).FirstOrDefault(id => IsObjectOfClassType(id, className));

        public bool CanRelateObjects(PlantObjectId ownerId, PlantObjectId ownedId) =>
            ACPDatabaseInternal?.CanRelateObjects(GetObjectClassName(ownerId), GetObjectClassName(ownedId)) ?? false;

        /// <summary>True when the filter (the condition on the class's columns) can be applied to the class.</summary>
        public bool IsValidFilter(string className, string filter)
        {
            try
            {
                var query = new PnPQueryDefinition
                {
                    QuerySpecification = new PnPTableQuerySpecification(className),
                    SelectList = new StringCollection { PnPDatabase.PnPID },
                    Filter = filter
                };
                using (new PnPDataView(new PnPQuery(PnPDatabase, query)))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsExtensionColumn(string className, string propertyName) => PnPDatabase.Tables[className]?.Columns[propertyName]?.IsExtensionColumn ?? false;

        public bool IsSystemProperty(string className, string propertyName) => PnPDatabase.Tables[className]?.Columns[propertyName]?.IsSystem ?? false;

        public bool IsPropertyReadOnly(string className, string propertyName) => GetClassDefinition(className)?.GetProperty(propertyName)?.ReadOnly ?? false;

        public bool IsPropertyUserVisible(string className, string propertyName) => GetClassDefinition(className)?.GetProperty(propertyName)?.IsUserVisible ?? false;

        public bool IsObjectPropertyReadOnly(PlantObjectId plantObjectId, string propertyName) => IsPropertyReadOnly(GetObjectClassName(plantObjectId), propertyName);

        public Type GetObjectPropertyDataType(PlantObjectId plantObjectId, string propertyName) => GetClassPropertyDataType(GetObjectClassName(plantObjectId), propertyName);

        /// <summary>Whether the class of the object has the property.</summary>
        public bool HasProperty(PlantObjectId plantObjectId, string propertyName) => GetClassDefinition(GetObjectClassName(plantObjectId))?.HasProperty(propertyName) ?? false;

        public bool IsNozzle(PlantObjectId objectId) => IsObjectOfClassType(objectId, PnP3dDatabase.Nozzles);

        public bool IsHandValvesClass(string className) => AreClassesRelated("HandValves", className);

        /// <summary>
        /// The body types a control valve of the project can have (class names), as the body and
        /// actuator selection lists them: the classes derived from HandValves whose class is for the
        /// project's standard, and the classes derived from those.
        /// </summary>
        public StringCollection GetControlValveBodyTypes()
        {
            var result = new StringCollection();
            IEnumerable<IClassDefinition> bodyTypes = GetClassDefinition("HandValves")?.GetDerivedClasses().Where(c => c.IsStandardSupported(ProjectStandard))
                ?? Enumerable.Empty<IClassDefinition>();
            for (var pending = new Queue<IClassDefinition>(bodyTypes); pending.Count > 0;)
            {
                IClassDefinition bodyType = pending.Dequeue();
                result.Add(bodyType.Name);
                foreach (IClassDefinition derived in bodyType.GetDerivedClasses())
                {
                    pending.Enqueue(derived);
                }
            }

            return result;
        }

        /// <summary>The rows of the class with a value in the column, as text by row id.</summary>
        public Dictionary<int, string> GetNonEmptyColumnValuesByRowId(string tableName, string propertyName)
        {
            var result = new Dictionary<int, string>();
            foreach (PnPRow row in PnPDatabase.Tables[tableName]?.Select() ?? new PnPRow[0])
            {
                string value = row[propertyName] == DBNull.Value ? null : Convert.ToString(row[propertyName]);
                if (!string.IsNullOrEmpty(value))
                {
                    result[row.RowId] = value;
                }
            }

            return result;
        }

        /// <summary>The objects of the class with a value in the column (with <paramref name="includeACP"/>, the not placed ones too).</summary>
        public List<(PlantObjectId plantObjectId, string propertyValue)> GetAllNonEmptyValuesInClassColumn(string className, string propertyName, bool includeACP)
        {
            Dictionary<int, string> values = GetNonEmptyColumnValuesByRowId(className, propertyName);
            var result = GetObjectsOfClassType(className).Where(o => values.ContainsKey((int)o.RowId)).Select(o => (o, values[(int)o.RowId])).ToList();
            ACPDatabase acp = ACPDatabaseInternal;
            if (includeACP && acp != null && acp.HasClassPropertyDefined(className, propertyName))
            {
                foreach (PlantObjectId id in acp.GetObjectsOfClassType(className, (object)null))
                {
                    string value = acp.GetObjectPropertyAsString(id, propertyName);
                    if (!string.IsNullOrEmpty(value))
                    {
                        result.Add((id, value));
                    }
                }
            }

            return result;
        }

        /// <summary>The row id of the drawing in PnPDrawings, or -1.</summary>
        public int GetDrawingRowId(string dwgGuid) =>
            PnPDatabase.Tables[PnP3dDatabase.PnPDrawings]?.Select(PnP3dDatabase.PnPDrawingGuid + " = '" + dwgGuid.Replace("'", "''") + "'").FirstOrDefault()?.RowId ?? -1;

        /// <summary>The drawings (PnPDrawings rows) the object is linked to through PnPDataLinks; those of the ACP database for a not placed object.</summary>
        public List<int> GetObjectDrawingIds(PlantObjectId objId)
        {
            PnPDatabase database = objId.IsNotPlaced ? ACPDatabaseInternal?.PnPDatabase : PnPDatabase;
            PnPTable links = database?.Tables[PnP3dDatabase.PnPDataLinks];
            return links == null ? new List<int>() : links.Select("RowId = " + objId.RowId).Select(l => Convert.ToInt32(l["DwgId"])).Distinct().ToList();
        }

        public StringCollection GetObjectDrawingGuids(PlantObjectId objId)
        {
            if (objId.IsNotPlaced)
            {
                return ACPDatabaseInternal?.GetObjectDrawingGuids(objId) ?? new StringCollection();
            }

            var result = new StringCollection();
            foreach (int dwgId in GetObjectDrawingIds(objId))
            {
                object guid = PnPDatabase.GetRow(dwgId)?[PnP3dDatabase.PnPDrawingGuid];
                if (guid != null && guid != DBNull.Value)
                {
                    result.Add(Convert.ToString(guid));
                }
            }

            return result;
        }

        /// <summary>The numbers of the drawings the object is on (the Number of their PnPDrawings rows; null for a drawing without one); those of the ACP database for a not placed object.</summary>
        public List<string> GetObjectDrawingNumbers(PlantObjectId objId)
        {
            if (objId.IsNotPlaced)
            {
                ACPDatabase acp = ACPDatabaseInternal;
                return acp == null ? new List<string>() : acp.GetObjectDrawingGuids(objId).Cast<string>().Select(acp.GetDrawingNumber).ToList();
            }

            bool hasNumbers = PnPDatabase.Tables[PnP3dDatabase.PnPDrawings]?.Columns.Contains("Number") ?? false;
            return GetObjectDrawingIds(objId).Select(PnPDatabase.GetRow).Where(row => row != null)
                .Select(row => !hasNumbers || row["Number"] == DBNull.Value ? null : Convert.ToString(row["Number"])).ToList();
        }

        /// <summary>When the part's data file was last written.</summary>
        public DateTime GetLastWriteTime() => File.GetLastWriteTime(PnPDatabase.FileName);

        /// <summary>The classes are read from the database tables each time, so there is nothing to reload.</summary>
        public void RefreshClassHierarchy()
        {
        }

        public void RefreshCachedData() => _acpDatabase?.RefreshCachedData();

        /// <summary>Whether the part's database is a file database of the SQLite engine (else SQL Server).</summary>
        public bool IsSQLite() => PnPDatabase.GetDatabaseLink().DatabaseEngine == PnPDatabase.SQLiteEngineClass;

        public void Dispose() => _acpDatabase?.Dispose();

        #endregion objects

        #region parts repository, scripts and external links

        /// <summary>The host's parts repository over the part's database, once attached (the piping part's placed parts).</summary>
        public PartsRepository PartsRepository { get; private set; }

        /// <summary>Attaches the host's parts repository to the part's database (once).</summary>
        public void AttachPartsRepository()
        {
            if (PartsRepository == null)
            {
                PartsRepository = PartsRepository.AttachedRepository(PnPDatabase);
            }
        }

        /// <summary>Runs SQL statements (e.g. the project's scripts) against the part's database.</summary>
        public void ExecuteNonQuery(string cmdText) => PnPDatabase.DBEngine.ExecuteNonQuery(cmdText);

        private ExternalLinksManager _externalLinksManager;

        /// <summary>The external extension links of the part's classes.</summary>
        public IExternalLinksManager ExternalLinksManager => _externalLinksManager ?? (_externalLinksManager = new ExternalLinksManager(PnPDatabase));

        #endregion parts repository, scripts and external links

        /// <summary>The acquisition rules and triggers of the part (read from the host's project part by the part that opens the database).</summary>
        public ProjectPartRules ProjectRules { get; set; }

        /// <summary>The host's project part of the database, which keeps the acquisition states of its placed objects (set by the part that opens the database).</summary>
        public Autodesk.ProcessPower.ProjectManager.Project HostPart { get; set; }

        /// <summary>
        /// The mode of a placed object's property, from its acquisition state in the host's part (as 038's
        /// part manager reads it): a property no rule fills or the state None gives None, a disabled source
        /// Override, any other state (or none stored) Acquire. Not placed objects have no state there.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName)
        {
            if (!plantObjId.IsPlaced || !IsAcquisitionProperty(GetObjectClassName(plantObjId), propertyName))
            {
                return AcquisitionMode.None;
            }

            Autodesk.ProcessPower.ProjectManager.AcquisitionStatus? status = HostPart?.GetAcquisitionStatus((int)plantObjId.RowId, propertyName);
            if (status == Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.None)
            {
                return AcquisitionMode.None;
            }

            return status != null && (status & Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.PropertySourceDisabled) > Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.None
                ? AcquisitionMode.Override
                : AcquisitionMode.Acquire;
        }

        /// <summary>Stores a placed object's mode in the host's part: Override disables the property's source, Acquire takes the value from the source again.</summary>
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acqMode)
        {
            if (!plantObjId.IsPlaced)
            {
                return;
            }

            if (acqMode == AcquisitionMode.Override)
            {
                HostPart?.SetAcquisitionStatus((int)plantObjId.RowId, propertyName, Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.PropertySourceDisabled);
            }
            else if (acqMode == AcquisitionMode.Acquire)
            {
                HostPart?.SetAcquisitionStatus((int)plantObjId.RowId, propertyName, Autodesk.ProcessPower.ProjectManager.AcquisitionStatus.ValueAcquired);
                HostPart?.RefreshAcquisitionValue((int)plantObjId.RowId, propertyName);
            }
        }

        #region attached databases and tags

        private readonly Dictionary<string, IDatabase_> _attachedDatabases = new Dictionary<string, IDatabase_>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The databases of other parts attached to this one (the piping part's to the P&amp;ID part's), by part name.</summary>
        public IReadOnlyDictionary<string, IDatabase_> AttachedDatabases => _attachedDatabases;

        /// <summary>Attaches the database of another part under the part's name (a later one replaces it).</summary>
        public void AttachDatabase(string partName, IDatabase_ db) => _attachedDatabases[partName] = db;

        /// <summary>
        /// The P&amp;ID tag formats of the project (PIDTagFormats.xml in the ACPlantTools folder or its
        /// zip, see <see cref="PIDTagFormatsFilePath"/>); null for the other parts or when the file is
        /// missing. A file that can't be read throws.
        /// </summary>
        private PIDTagFormats LoadPIDTagFormats()
        {
            string file = PIDTagFormatsFilePath;
            if (PartType != ProjectPartType.PnId || string.IsNullOrEmpty(file))
            {
                return null;
            }

            string projectFolder = Path.GetDirectoryName(Path.GetDirectoryName(file));
            return new PTZipFileManager(projectFolder).FileExists(file) ? new PIDTagFormats().Load(file, projectFolder) : null;
        }

        /// <summary>
        /// Whether tags can be edited in this part: for the P&amp;ID part the project's tag formats file
        /// must be there, readable and hold formats that parse (the first one that doesn't makes it
        /// NotAllowed, with its class and name); an empty file is incomplete.
        /// </summary>
        public TagEditingStatus TagEditingStatus
        {
            get
            {
                if (PartType != ProjectPartType.PnId)
                {
                    return new TagEditingStatus(TagEditingStatus.Status.Allowed);
                }

                PIDTagFormats formats;
                try
                {
                    formats = LoadPIDTagFormats();
                }
                catch (Exception)
                {
                    return new TagEditingStatus(TagEditingStatus.Status.InvalidPIDTagFormatsFile);
                }

                if (formats == null)
                {
                    return new TagEditingStatus(TagEditingStatus.Status.MissingPIDTagFormatsFile);
                }

                if (!formats.HaTagFormats)
                {
                    return new TagEditingStatus(TagEditingStatus.Status.IncompletePIDTagFormatsFile);
                }

                foreach (PIDTagFormat format in formats.TagFormats)
                {
                    try
                    {
                        _ = new TagFormat(format.Name, format.FormatString);
                    }
                    catch (Exception)
                    {
                        return new TagEditingStatus(TagEditingStatus.Status.NotAllowed, GetLocalizedClassDisplayName(format.ClassName), format.Name);
                    }
                }

                return new TagEditingStatus(TagEditingStatus.Status.Allowed);
            }
        }

        /// <summary>The tag format of this name in the project's tag formats; null when there is none.</summary>
        public TagFormat GetTagFormatByName(string tagFormatName)
        {
            PIDTagFormat format = LoadPIDTagFormats()?.TagFormats.FirstOrDefault(f => f.Name == tagFormatName);
            return format == null ? null : new TagFormat(format.Name, format.FormatString);
        }

        /// <summary>The tag format of the class: the one given for it or, failing that, for its nearest base class; null when none is.</summary>
        public TagFormat GetClassTagFormat(IClassDefinition clsDef)
        {
            List<PIDTagFormat> formats = LoadPIDTagFormats()?.TagFormats;
            for (IClassDefinition cls = clsDef; cls != null && formats != null; cls = cls.BaseClass)
            {
                PIDTagFormat format = formats.FirstOrDefault(f => f.ClassName == cls.Name);
                if (format != null)
                {
                    return new TagFormat(format.Name, format.FormatString);
                }
            }

            return null;
        }

        public TagFormat GetObjectTagFormat(PlantObjectId plantObjectId) => GetClassTagFormat(GetObjectClass(plantObjectId));

        /// <summary>Whether the class has a Tag column, i.e. its objects are held in the tag registry.</summary>
        public bool IsClassTagColumnEnlisted(string className) => className != null && IsClassPropertyDefined(className, "Tag");

        /// <summary>
        /// The class whose objects share the tags of the class: the topmost class above it (or itself)
        /// that has the Tag column; null when the class has none.
        /// </summary>
        public string GetTagTableName(string className)
        {
            PnPTable table = className == null ? null : PnPDatabase.Tables[className];
            if (table == null || !table.Columns.Contains("Tag"))
            {
                return null;
            }

            while (table.BaseTable != null && table.BaseTable.Columns.Contains("Tag"))
            {
                table = table.BaseTable;
            }

            return table.Name;
        }

        /// <summary>The complete tags of the placed objects of the part, each with the (first) object that has it.</summary>
        public Dictionary<string, PlantObjectId> GetPlacedObjectsRegistryTags()
        {
            var tags = new Dictionary<string, PlantObjectId>();
            foreach (PnPTable table in PnPDatabase.Tables)
            {
                if (GetTagTableName(table.Name) != table.Name)
                {
                    continue;
                }

                foreach (PnPRow row in table.Select())
                {
                    string tag = row["Tag"] == DBNull.Value ? null : Convert.ToString(row["Tag"]);
                    if (!string.IsNullOrEmpty(tag) && TagUtils.IsComplete(tag) && !tags.ContainsKey(tag))
                    {
                        tags[tag] = new PlantObjectId(row.RowId, row.RowGuid.ToString(), PlantObjectType.Placed, row.Table.Name);
                    }
                }
            }

            return tags;
        }

        /// <summary>
        /// True when no other object of the tag table of the object's class (placed, or not placed in
        /// the ACP database) has the tag; else <paramref name="rowId"/> is the row of the one that has it (-1 when unique).
        /// </summary>
        public bool IsTagUnique(PlantObjectId objId, string tagValue, out int rowId)
        {
            rowId = -1;
            string tagTable = GetTagTableName(GetObjectClassName(objId));
            if (tagTable == null || string.IsNullOrEmpty(tagValue))
            {
                return true;
            }

            foreach (var (other, value) in GetAllNonEmptyValuesInClassColumn(tagTable, "Tag", true))
            {
                if (value == tagValue && !(other.RowId == objId.RowId && other.IsNotPlaced == objId.IsNotPlaced))
                {
                    rowId = (int)other.RowId;
                    return false;
                }
            }

            return true;
        }

        /// <summary>The project's tag formats given for classes of this part's database.</summary>
        public List<TagFormat> GetAllTagFormatsInUse() =>
            LoadPIDTagFormats()?.TagFormats.Where(f => HasClassDefinition(f.ClassName)).Select(f => new TagFormat(f.Name, f.FormatString)).ToList()
            ?? new List<TagFormat>();

        /// <summary>The names of the tag formats given for the class and its base classes (the class's own first).</summary>
        public List<string> GetTagFormatNamesForClassHierarchy(IClassDefinition classDefinition)
        {
            var names = new List<string>();
            List<PIDTagFormat> formats = LoadPIDTagFormats()?.TagFormats ?? new List<PIDTagFormat>();
            for (IClassDefinition cls = classDefinition; cls != null; cls = cls.BaseClass)
            {
                names.AddRange(formats.Where(f => f.ClassName == cls.Name && !names.Contains(f.Name)).Select(f => f.Name));
            }

            return names;
        }

        public bool IsAcquisitionProperty(string className, string propertyName) => IsAcquisitionProperty(className, propertyName, out _);

        /// <summary>Whether one of the part's acquisition rules fills the property of the class (or of a class it derives from); <paramref name="rule"/> is that rule.</summary>
        public bool IsAcquisitionProperty(string className, string propertyName, out IAcquisitionRule rule)
        {
            rule = ProjectRules?.AcquisitionRules.FirstOrDefault(r => r.ColumnName == propertyName && className != null &&
                (r.ClassName == className || AreClassesRelated(r.ClassName, className)));
            return rule != null;
        }

        /// <summary>The data manager's edit of a property: not placed objects in the ACP database, placed ones in the part's database.</summary>
        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value)
        {
            if (plantObjectId.IsNotPlaced)
            {
                ACPDatabaseInternal.SetObjectProperty_Xml(plantObjectId, propertyName, value);
            }
            else
            {
                SetObjectProperty(plantObjectId, propertyName, value);
            }
        }

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, List<string> propNames, List<object> values)
        {
            for (int i = 0; i < propNames.Count; i++)
            {
                SetObjectProperty_Xml(plantObjectId, propNames[i], values[i]);
            }
        }

        public void SetObjectProperties_Xml(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange) =>
            SetObjectProperties_Xml(plantObjectId, propertiesToChange.Keys.ToList(), propertiesToChange.Values.ToList());

        /// <summary>
        /// The object with this global id, of the kind <paramref name="objTypeString"/> names (PO,
        /// NGNPO, GNPO; placed when empty): a placed one in the part's database, a not placed one in
        /// the ACP database; <paramref name="dwgGuid"/> is (the first of) its drawing(s). Null when there is none.
        /// </summary>
        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            if (!Guid.TryParse(objGuid, out _))
            {
                return PlantObjectId.Null;
            }

            if (objTypeString.ToTypeFromString() != PlantObjectType.Placed)
            {
                PlantObjectId npoId = ACPDatabaseInternal?.GenerateId(objGuid) ?? PlantObjectId.Null;
                return npoId.RowId > 0 ? WithDrawing(npoId, out dwgGuid) : PlantObjectId.Null;
            }

            PnPRow row = PnPDatabase.GetRow((int)PnPDatabase.GetRowId(objGuid));
            return row == null ? PlantObjectId.Null : WithDrawing(new PlantObjectId(row.RowId, objGuid, PlantObjectType.Placed, row.Table.Name), out dwgGuid);
        }

        /// <summary>The object of this row (of the ACP database for a not placed kind), as <see cref="GetPlantObjectId(string, out string, string)"/>.</summary>
        public PlantObjectId GetPlantObjectId(int pnpId, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            if (objTypeString.ToTypeFromString() != PlantObjectType.Placed)
            {
                PlantObjectId npoId = ACPDatabaseInternal?.RowIdToPlantObjectId(pnpId) ?? PlantObjectId.Null;
                return npoId.IsNull ? npoId : WithDrawing(npoId, out dwgGuid);
            }

            PnPRow row = PnPDatabase.GetRow(pnpId);
            return row == null ? PlantObjectId.Null : WithDrawing(new PlantObjectId(row.RowId, row.RowGuid.ToString(), PlantObjectType.Placed, row.Table.Name), out dwgGuid);
        }

        public PlantObjectId GetPlantObjectId(long pnpId, out string dwgGuid, string objTypeString) => GetPlantObjectId((int)pnpId, out dwgGuid, objTypeString);

        private PlantObjectId WithDrawing(PlantObjectId objId, out string dwgGuid)
        {
            StringCollection drawings = GetObjectDrawingGuids(objId);
            dwgGuid = drawings.Count > 0 ? drawings[0] : null;
            return objId;
        }

        #endregion attached databases and tags

        #region graphical classes, lines, nozzles, pick lists and the ACP database

        /// <summary>Whether objects of the class can be drawn: it (or its nearest base class) has a graphical style.</summary>
        public bool IsGraphicalClass(IClassDefinition clsDef) => clsDef != null && IsGraphicalClass(clsDef.Name, GetClassGraphicalSymbol(clsDef.Name));

        /// <summary>Whether objects of the class, drawn with this graphical style, can be drawn: a class of the part with a style.</summary>
        public bool IsGraphicalClass(string className, string graphicalStyleName) => HasClassDefinition(className) && !string.IsNullOrEmpty(graphicalStyleName);

        public bool IsGraphicalClass(PlantObjectId plantObjectId) => IsGraphicalClass(GetObjectClass(plantObjectId));

        /// <summary>True when there are valid objects and the classes of all of them are graphical.</summary>
        public bool IsGraphicalClass(List<PlantObjectId> plantObjectIdCollection)
        {
            List<PlantObjectId> valid = plantObjectIdCollection?.Where(id => id.IsValid).ToList() ?? new List<PlantObjectId>();
            return valid.Count > 0 && valid.All(id => IsGraphicalClass(id));
        }

        /// <summary>
        /// The symbol images of the project's P&amp;ID classes (PIDSymbolImages.xml in the ACPlantTools
        /// folder or its zip, written by the tag formats export); null for the other parts or when the file is missing.
        /// </summary>
        public PIDSymbolImages PIDSymbolImages
        {
            get
            {
                string folder = ProjectFolder;
                return PartType != ProjectPartType.PnId || folder == null
                    ? null
                    : new PIDSymbolImages().Load(Path.Combine(folder, StringConstants.ACPlantToolsFolderName, PIDSymbolImages.PIDSymbolImagesConfigurationFile), folder);
            }
        }

        /// <summary>Whether the object is a line segment of the P&amp;ID (a pipe line or signal line).</summary>
        public bool IsLineSegment(PlantObjectId objectId) => IsObjectOfClassType(objectId, "PipeLines") || IsObjectOfClassType(objectId, "SignalLines");

        /// <summary>Whether the object is a line group of the P&amp;ID (a pipe line group or signal line group).</summary>
        public bool IsLineGroup(PlantObjectId objectId) => IsObjectOfClassType(objectId, "PipeLineGroup") || IsObjectOfClassType(objectId, "SignalLineGroup");

        /// <summary>The line group of a line segment (its PipeLineGroupRelationship or SignalLineGroupRelationship); the null id when it has none.</summary>
        public PlantObjectId GetLineGroupOwner(PlantObjectId segmentId) =>
            RelatedAs(segmentId, r => (r.RelationshipName == "PipeLineGroupRelationship" && r.RelatedObjectRole == "PipeLineGroup")
                || (r.RelationshipName == "SignalLineGroupRelationship" && r.RelatedObjectRole == "SignalLineGroup"));

        /// <summary>The owner of a nozzle: the object it is related to as Owned, that one being the Owner (AssetOwnership, or a not placed owner's relationship); the null id when it has none.</summary>
        public PlantObjectId GetNozzleOwner(PlantObjectId nozzleId) =>
            RelatedAs(nozzleId, r => r.MainObjectRole == ACP.ACPDatabase.OwnedRole && r.RelatedObjectRole == ACP.ACPDatabase.OwnerRole);

        /// <summary>The first object related to the object (a placed one when its kind isn't given) by a relationship that matches; the null id when none is.</summary>
        private PlantObjectId RelatedAs(PlantObjectId objId, Func<Relationship, bool> match)
        {
            PlantObjectId id = objId.IsNotPlaced ? objId : new PlantObjectId(objId.RowId, objId.RowGuid, PlantObjectType.Placed, objId.ClassName);
            return GetRelationships(id, RelationshipRole.Any, false).Where(match).Select(r => r.RelatedPlantObjectId).DefaultIfEmpty(PlantObjectId.Null).First();
        }

        /// <summary>Whether the property of the class takes its values from a pick list (its column names one, attribute PICKLISTNAME).</summary>
        public bool IsPicklistProperty(string className, string propertyName) => !string.IsNullOrEmpty(GetPicklistName(className, propertyName));

        /// <summary>The values of the pick list that the property of the class names, from the host's project part; null when it names none or the part has no such list.</summary>
        public PicklistItemCollection GetPickListValues(string className, string propertyName)
        {
            string listName = GetPicklistName(className, propertyName);
            Autodesk.ProcessPower.ProjectManager.PnPPicklist list = string.IsNullOrEmpty(listName) ? null : HostPart?.Picklists[listName];
            if (list == null)
            {
                return null;
            }

            var values = new PicklistItemCollection();
            foreach (Autodesk.ProcessPower.ProjectManager.PnPPicklistItem item in list)
            {
                values.Add(new PicklistItem(item.Value, item.Description));
            }

            return values;
        }

        private string GetPicklistName(string className, string propertyName) =>
            className == null || !IsClassPropertyDefined(className, propertyName) ? null : PnPDatabase.Tables[className].GetColumnAttribute(propertyName, "PICKLISTNAME");

        /// <summary>
        /// Creates the project's ACP database (ACPlantTools/ACPProcessPower.dcf in <paramref name="projectPath"/>):
        /// the part's classes, with their columns and attributes, below a root that keeps each object's kind
        /// (<see cref="ACP.ACPDatabase.ObjectTypeColumn"/>), and the part's ACPRelationshipTypes table, filled
        /// from the relationship types of <paramref name="relationshipTypesTemplate"/> when that file is there.
        /// </summary>
        public void CreateACPDatabase(string projectPath, string relationshipTypesTemplate)
        {
            var acp = new PnPDatabase();
            PnPTable root = acp.Tables[PnPDatabase.PnPBase];
            root.Columns.Add(new PnPColumn(ACP.ACPDatabase.ObjectTypeColumn, typeof(int)));
            foreach (PnPTable table in PnPDatabase.Tables.OrderBy(Depth).ToList())
            {
                PnPTable copy = acp.Tables[table.Name];
                if (copy == null)
                {
                    acp.Tables.Add(copy = new PnPTable(table.Name, acp.Tables[table.BaseTableName], false));
                }

                foreach (string attribute in table.GetTableAttributeNames())
                {
                    copy.SetTableAttribute(attribute, table.GetTableAttribute(attribute), table.GetTableAttributeType(attribute));
                }

                foreach (PnPColumn column in table.Columns.Where(c => !copy.Columns.Contains(c.Name)).ToList())
                {
                    copy.Columns.Add(new PnPColumn(column.Name, column.DataType, column.DefaultValue));
                    foreach (string attribute in table.GetColumnAttributeNames(column.Name))
                    {
                        copy.SetColumnAttribute(column.Name, attribute, table.GetColumnAttribute(column.Name, attribute));
                    }
                }
            }

            PnPTable relTypes = new PnPTable(ACPRelationshipTypes.TableName, root, false);
            acp.Tables.Add(relTypes);
            relTypes.Columns.Add(new PnPColumn("Owner", typeof(string)));
            relTypes.Columns.Add(new PnPColumn("Owned", typeof(string)));
            relTypes.Columns.Add(new PnPColumn("ReadOnly", typeof(bool)));
            if (!string.IsNullOrEmpty(relationshipTypesTemplate) && File.Exists(relationshipTypesTemplate))
            {
                using (FileStream stream = File.OpenRead(relationshipTypesTemplate))
                {
                    var template = (ACPRelationshipTypes)new System.Xml.Serialization.XmlSerializer(typeof(ACPRelationshipTypes)).Deserialize(stream);
                    foreach (ACPRelationshipType type in template.RelationshipTypes)
                    {
                        PnPRow row = relTypes.NewRow();
                        row["Owner"] = type.Owner;
                        row["Owned"] = type.Owned;
                        row["ReadOnly"] = type.ReadOnly;
                        relTypes.Rows.Add(row);
                    }
                }
            }

            string folder = Path.Combine(projectPath, StringConstants.ACPlantToolsFolderName);
            Directory.CreateDirectory(folder);
            acp.SaveAs(Path.Combine(folder, ACPProcessPowerFileName));
        }

        private static int Depth(PnPTable table)
        {
            int depth = 0;
            for (PnPTable b = table.BaseTable; b != null; b = b.BaseTable)
            {
                depth++;
            }

            return depth;
        }

        /// <summary>Removes the class, the classes derived from it and their objects from the part's database; false when there is no such class.</summary>
        public bool RemoveClassDefinition(string tableName)
        {
            PnPTable table = tableName == null ? null : PnPDatabase.Tables[tableName];
            if (table == null)
            {
                return false;
            }

            foreach (string derived in table.DerivedTables.Cast<string>().ToList())
            {
                RemoveClassDefinition(derived);
            }

            return PnPDatabase.Tables.Remove(table.Name);
        }

        public bool RemoveClassDefinition(IClassDefinition clsDef) => RemoveClassDefinition(clsDef?.Name);

        /// <summary>Whether a class of the part draws its objects with this symbol or line style (its GraphicalStyleName class attribute).</summary>
        public bool IsSymbolLineInUse(string symbolName) => IsClassAttributeInUse("GraphicalStyleName", symbolName);

        /// <summary>Whether a class of the part annotates its objects with this annotation style (its AnnotationStyleName class attribute).</summary>
        public bool IsAnnotationInUse(string annotationName) => IsClassAttributeInUse("AnnotationStyleName", annotationName);

        /// <summary>Whether a class of the part tags its objects with this tag (its TagFormatName class attribute).</summary>
        public bool IsTagInUse(string tagName) => IsClassAttributeInUse("TagFormatName", tagName);

        private bool IsClassAttributeInUse(string attribute, string value) =>
            !string.IsNullOrEmpty(value) && PnPDatabase.Tables.Any(t => string.Equals(t.GetTableAttributeValue(attribute), value, StringComparison.OrdinalIgnoreCase));

        /// <summary>The global id under which the change log knows the placed object of this row (its row's Guid, as the ACP database gives it); null when there is no such row.</summary>
        public string GetPetGuid(int rowId) => ACP.ACPDatabase.GetPetGuidFromPnId(PnPDatabase, rowId);

        #endregion graphical classes, lines, nozzles, pick lists and the ACP database

        #region not written yet

        private static NotSupportedException NotWritten(string member) =>
            new NotSupportedException("PlantDatabase." + member + " is not written yet in this build.");

        public PIDStyleDefinitions PIDStyleDefinitions => throw NotWritten(nameof(PIDStyleDefinitions));
        public long GetObjectIdByLegacyGuid(string petGuid) => throw NotWritten(nameof(GetObjectIdByLegacyGuid));
        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName) => throw NotWritten(nameof(GetAcquisitionMode_Xml));
        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode) => throw NotWritten(nameof(SetAcquisitionMode_Xml));

        #endregion not written yet
    }
}
