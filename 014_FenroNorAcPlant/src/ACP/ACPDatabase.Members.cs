using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.ACP
{
    /// <summary>
    /// The product's objects of one project part (not placed objects, kept as rows of the part
    /// database whose PT_ObjectType column tells their kind) and the owner/owned relationships
    /// between them and the placed objects, one relationship type per pair of classes that the
    /// part's ACP relationship types allow.
    /// </summary>
    public partial class ACPDatabase
    {
        public const string ObjectTypeColumn = "PT_ObjectType";
        public const string OwnerRole = "Owner";
        public const string OwnedRole = "Owned";
        public const string BodyTypeClassNameColumn = "ACPBodyTypeClassName";
        private const string MigratedPnpIdsTableOldCol = "OldPnPId";
        private const string MigratedPnpIdsTableNewCol = "NewPnPId";

        private readonly PnPDatabase _pnpDatabase;
        private readonly PlantDatabase _mainDb;
        private IACPRelationshipTypes _relTypes;
        private Dictionary<PlantObjectId, List<Relationship>> _relationshipsCache;
        private bool _allRelationshipsLoaded;

        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>Raised when the relationship types of a part were reloaded or changed.</summary>
        public static event EventHandler<ACPRelationshipTypesChangedArgs> ACPRelationshipTypesChanged;

        public event EventHandler<ACPOperationEventArgs> ACPOperation;

        /// <param name="mainDb">The part the objects belong to.</param>
        /// <param name="pnpDatabase">The database that holds the objects and their relationships.</param>
        public ACPDatabase(PlantDatabase mainDb, PnPDatabase pnpDatabase)
        {
            _mainDb = mainDb;
            _pnpDatabase = pnpDatabase;
            NPOxUtils = mainDb?.NPOxUtils;
            _relTypes = ACPRelationshipTypes.Instance.Load(mainDb?.PartType ?? ProjectPartType.Unknown, pnpDatabase);
            UpdatePnpRelationShips(_relTypes);
            Instance = this;
        }

        public PnPDatabase PnPDatabase => _pnpDatabase;

        public IACPRelationshipTypes RelationshipTypes => _relTypes;

        public bool HasRelationshipTypesDefined => _relTypes?.HasRelationshipTypes ?? false;

        public INPOUtils NPOxUtils { get; set; }

        public bool NullConvert { get; set; }

        /// <summary>When set, relationships are read once for all objects and then served from memory.</summary>
        public bool UseCacheForRelationships
        {
            get => _useCacheForRelationships;
            set
            {
                _useCacheForRelationships = value;
                RefreshCachedData();
            }
        }

        private bool _useCacheForRelationships;

        public bool HasChanges => _relTypes?.HasChanges() ?? false;

        public static void RaiseACPRelationshipTypesChanged(IACPRelationshipTypes relationshipTypes, ACPRelationshipTypesChangedArgs.CollaborationMode mode, ProjectPartType partType)
        {
            ACPRelationshipTypesChanged?.Invoke(null, new ACPRelationshipTypesChangedArgs(relationshipTypes, mode, partType));
        }

        public void ResetRelationshipTypes()
        {
            _relTypes = ACPRelationshipTypes.Instance.Load(_mainDb?.PartType ?? ProjectPartType.Unknown, _pnpDatabase);
            UpdatePnpRelationShips(_relTypes);
            RefreshCachedData();
        }

        public void RefreshCachedData()
        {
            _relationshipsCache = null;
            _allRelationshipsLoaded = false;
        }

        public void AcceptChanges()
        {
            _relTypes?.AcceptChanges();
            _pnpDatabase.AcceptChanges();
        }

        public void Dispose()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        #region object types and ids

        /// <summary>
        /// The kind of the object of the row: the value of its PT_ObjectType column (not placed
        /// objects; NonGraphicalNotPlaced when unset), Placed for a row of the part database
        /// (negative row id here, as relationships hold them), None for no row.
        /// </summary>
        public PlantObjectType GetObjectType(long rowId)
        {
            if (rowId < 0)
            {
                return MainRow(rowId) == null ? PlantObjectType.None : PlantObjectType.Placed;
            }

            PnPRow row = _pnpDatabase?.GetRow(Convert.ToInt32(rowId));
            if (row == null)
            {
                return PlantObjectType.None;
            }

            if (row.Table.Columns.Contains(ObjectTypeColumn) && row[ObjectTypeColumn] is object value && value != DBNull.Value)
            {
                return (PlantObjectType)Convert.ToInt32(value);
            }

            return PlantObjectType.NonGraphicalNotPlaced;
        }

        /// <summary>The row of the part database that a negative row id of this database stands for.</summary>
        private PnPRow MainRow(long rowId) => _mainDb?.PnPDatabase?.GetRow(Convert.ToInt32(-rowId));

        /// <summary>The row id of the object in this database's relationships: negative for placed objects (rows of the part database).</summary>
        private static int RelationshipRowId(PlantObjectId id) => Convert.ToInt32(id.ObjectType == PlantObjectType.Placed ? -Math.Abs(id.RowId) : id.RowId);

        public PlantObjectType GetObjectType(object rowObj)
        {
            return rowObj is PnPRow row ? GetObjectType(row.RowId) : GetObjectType(Convert.ToInt64(rowObj));
        }

        /// <summary>The id of the object of the row; a negative row id stands for the placed object of that row of the part database.</summary>
        public PlantObjectId RowIdToPlantObjectId(long rowId)
        {
            PnPRow row = rowId < 0 ? MainRow(rowId) : _pnpDatabase?.GetRow(Convert.ToInt32(rowId));
            return row == null ? PlantObjectId.Null : new PlantObjectId(Math.Abs(rowId), row.RowGuid.ToString(), GetObjectType(rowId), row.Table.Name);
        }

        /// <summary>The placed object of this row of the part database (as the data cache and the plug-ins pass them; a row of this database is <see cref="RowIdToPlantObjectId"/>'s).</summary>
        public PlantObjectId GenerateId(long rowId) => RowIdToPlantObjectId(-Math.Abs(rowId));

        /// <summary>The id of the object with this global id; -1 as row id when there is none.</summary>
        public PlantObjectId GenerateId(string pnpGuid)
        {
            int rowId = _pnpDatabase == null || !Guid.TryParse(pnpGuid, out _) ? -1 : (int)_pnpDatabase.GetRowId(pnpGuid);
            return rowId > 0 ? RowIdToPlantObjectId(rowId) : new PlantObjectId(-1, pnpGuid, PlantObjectType.None);
        }

        public string GetObjectClassName(long objId) => (objId < 0 ? MainRow(objId) : _pnpDatabase?.GetRow(Convert.ToInt32(objId)))?.Table.Name;

        /// <summary>True when the class (of this database, or else of the part database) is <paramref name="kindOfClassName"/> or derives from it.</summary>
        public bool IsKindOf(string className, string kindOfClassName)
        {
            PnPTable table = className == null ? null : _pnpDatabase?.Tables[className] ?? _mainDb?.PnPDatabase?.Tables[className];
            return table?.IsKindOf(kindOfClassName) ?? false;
        }

        private string ClassNameOf(PlantObjectId id) => id.ClassName ?? GetObjectClassName(RelationshipRowId(id));

        public bool HasClassDefined(string className) => _pnpDatabase?.Tables.Contains(className) ?? false;

        public bool HasClassPropertyDefined(string className, string propertyName) =>
            HasClassDefined(className) && _pnpDatabase.Tables[className].Columns.Contains(propertyName);

        public List<PlantObjectId> GetObjectsOfClassType(string className, object array = null)
        {
            var result = new List<PlantObjectId>();
            PnPTable table = _pnpDatabase?.Tables[className];
            if (table != null)
            {
                foreach (PnPRow row in table.Select())
                {
                    result.Add(new PlantObjectId(row.RowId, row.RowGuid.ToString(), GetObjectType(row), row.Table.Name));
                }
            }

            return result;
        }

        /// <summary>The objects of the class (and its derived classes) linked to the drawing (PnPDataLinks, PnPDrawings); all of them for no drawing.</summary>
        public List<PlantObjectId> GetObjectsOfClassType(string className, string dwgGuid)
        {
            List<PlantObjectId> objects = GetObjectsOfClassType(className, (object)null);
            if (dwgGuid == null)
            {
                return objects;
            }

            PnPTable drawings = _pnpDatabase.Tables["PnPDrawings"];
            PnPTable links = _pnpDatabase.Tables["PnPDataLinks"];
            if (drawings == null || links == null)
            {
                return new List<PlantObjectId>();
            }

            var linked = new HashSet<long>();
            foreach (PnPRow drawing in drawings.Select(DrawingFilter(dwgGuid)))
            {
                foreach (PnPRow link in links.Select("DwgId = " + drawing.RowId))
                {
                    linked.Add(Convert.ToInt64(link["RowId"]));
                }
            }

            return objects.Where(o => linked.Contains(o.RowId)).ToList();
        }

        public List<PlantObjectId> GetAllObjects() => GetObjectsOfClassType(PnPDatabase.PnPBase, null);

        #endregion object types and ids

        #region properties

        public object GetObjectProperty(PlantObjectId objId, string propName)
        {
            PnPRow row = _pnpDatabase?.GetRow(Convert.ToInt32(objId.RowId));
            object value = row == null ? DBNull.Value : row[propName];
            return NullConvert && value == DBNull.Value ? null : value;
        }

        public object[] GetObjectProperties(PlantObjectId objId, StringCollection propertyNames)
        {
            return propertyNames.Cast<string>().Select(p => GetObjectProperty(objId, p)).ToArray();
        }

        public List<KeyValuePair<string, object>> GetObjectProperties(PlantObjectId objectId)
        {
            PnPRow row = _pnpDatabase?.GetRow(Convert.ToInt32(objectId.RowId));
            return row == null
                ? new List<KeyValuePair<string, object>>()
                : row.Table.AllColumns.Select(c => new KeyValuePair<string, object>(c.Name, row[c.Name])).ToList();
        }

        public string GetObjectPropertyAsString(PlantObjectId objId, string propName)
        {
            object value = GetObjectProperty(objId, propName);
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }

        public void SetObjectProperty(PlantObjectId plantObjectId, string propertyName, object value)
        {
            PnPRow row = _pnpDatabase.GetRow(Convert.ToInt32(plantObjectId.RowId)) ?? throw new ArgumentException("No object with row id " + plantObjectId.RowId);
            if (propertyName == BodyTypeClassNameColumn)
            {
                AddBodyTypeClassNameColumn(row.Table);
            }

            row[propertyName] = value;
            ACPOperation?.Invoke(this, new ACPOperationEventArgs(ACPOperationType.ObjectPropertiesChanged, plantObjectId, propertyName));
        }

        public void SetObjectProperties(PlantObjectId plantObjectId, List<string> propNames, List<object> values)
        {
            for (int i = 0; i < propNames.Count; i++)
            {
                SetObjectProperty(plantObjectId, propNames[i], values[i]);
            }
        }

        /// <summary>Sets the properties; those of an NPO task (049's plug-in passes them) name the object's row id (PnPID) and class (ClassName), which are not set, and give its kind as text (PT_ObjectType), kept as its number.</summary>
        public void SetObjectProperties(PlantObjectId plantObjectId, Dictionary<string, object> propertiesToChange)
        {
            foreach (KeyValuePair<string, object> property in propertiesToChange.Where(p => p.Key != PnPDatabase.PnPID && p.Key != "ClassName"))
            {
                SetObjectProperty(plantObjectId, property.Key, property.Key == ObjectTypeColumn && property.Value is string type ? (int)type.ToTypeFromString() : property.Value);
            }
        }

        #endregion properties

        #region acquisition modes

        private const string AcquisitionModesTable = "ACPAcquisitionModes";

        /// <summary>
        /// The mode of a not placed object's property: the one stored for it (a row of ACPAcquisitionModes,
        /// as the host keeps a placed object's state per row and property); else, as for placed objects,
        /// Acquire for a property one of the part's acquisition rules fills and None for the others.
        /// </summary>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName)
        {
            PnPRow stored = AcquisitionModeRow(plantObjId, propertyName);
            if (stored != null)
            {
                return (AcquisitionMode)Convert.ToInt32(stored["AcquisitionMode"]);
            }

            return _mainDb != null && _mainDb.IsAcquisitionProperty(GetObjectClassName(plantObjId.RowId), propertyName) ? AcquisitionMode.Acquire : AcquisitionMode.None;
        }

        /// <summary>Stores the mode of a not placed object's property (see <see cref="GetAcquisitionMode"/>).</summary>
        public void SetAcquisitionMode(PlantObjectId plantObjId, string propertyName, AcquisitionMode acqMode)
        {
            PnPRow row = AcquisitionModeRow(plantObjId, propertyName);
            if (row == null)
            {
                PnPTable modes = EnsureSystemTable(AcquisitionModesTable,
                    new PnPColumn("RowId", typeof(int)), new PnPColumn("PropertyName", typeof(string)), new PnPColumn("AcquisitionMode", typeof(int)));
                row = modes.NewRow();
                row["RowId"] = Convert.ToInt32(plantObjId.RowId);
                row["PropertyName"] = propertyName;
                modes.Rows.Add(row);
            }

            row["AcquisitionMode"] = (int)acqMode;
            ACPOperation?.Invoke(this, new ACPOperationEventArgs(ACPOperationType.ObjectAcquisitionModeChanged, plantObjId, propertyName));
        }

        private PnPRow AcquisitionModeRow(PlantObjectId plantObjId, string propertyName) =>
            _pnpDatabase?.Tables[AcquisitionModesTable]?.Select("RowId = " + Convert.ToInt32(plantObjId.RowId)).FirstOrDefault(r => string.Equals(Convert.ToString(r["PropertyName"]), propertyName, StringComparison.Ordinal));

        #endregion acquisition modes

        #region relationships

        /// <summary>The relationships of the object in the role (Any: both roles).</summary>
        public ReadOnlyCollection<Relationship> GetRelationships(PlantObjectId objId, RelationshipRole objRole, bool getAll = false)
        {
            var relations = new List<Relationship>();
            if (UseCacheForRelationships)
            {
                if (!_allRelationshipsLoaded)
                {
                    LoadAllRelationships();
                }

                foreach (KeyValuePair<PlantObjectId, List<Relationship>> cached in _relationshipsCache)
                {
                    if (cached.Key.RowId == objId.RowId && cached.Key.IsPlaced == objId.IsPlaced)
                    {
                        relations.AddRange(cached.Value.Where(r => objRole == RelationshipRole.Any || r.MainObjectRole == (objRole == RelationshipRole.Main ? OwnerRole : OwnedRole)));
                    }
                }
            }
            else
            {
                foreach (RelationshipRole role in objRole == RelationshipRole.Any ? new[] { RelationshipRole.Main, RelationshipRole.Second } : new[] { objRole })
                {
                    GetRelationshipsInternal(objId, role, relations, getAll);
                }
            }

            return relations.AsReadOnly();
        }

        public List<PlantObjectId> GetOwners(PlantObjectId objId, bool onlyNotPlacedObjects = false)
        {
            return GetRelationships(objId, RelationshipRole.Second).Select(r => r.RelatedPlantObjectId)
                .Where(id => !onlyNotPlacedObjects || id.IsNotPlaced).Distinct().ToList();
        }

        /// <summary>The owners of the object whose class is <paramref name="ownerClassType"/> or derives from it.</summary>
        public List<PlantObjectId> GetOwners(PlantObjectId objId, string ownerClassType)
        {
            return GetOwners(objId).Where(id => IsKindOf(ClassNameOf(id), ownerClassType)).ToList();
        }

        public List<PlantObjectId> GetOwnedObjects(PlantObjectId objId, bool onlyNotPlacedObjects = false)
        {
            return GetRelationships(objId, RelationshipRole.Main).Select(r => r.RelatedPlantObjectId)
                .Where(id => !onlyNotPlacedObjects || id.IsNotPlaced).Distinct().ToList();
        }

        public List<PlantObjectId> GetOwnedObjects(PlantObjectId objId, string ownedClassType)
        {
            return GetOwnedObjects(objId).Where(id => IsKindOf(ClassNameOf(id), ownedClassType)).ToList();
        }

        /// <summary>The classes that the part's relationship types allow as owners of <paramref name="className"/> (or of a base class of it).</summary>
        public StringCollection GetOwnerClassTypes(string className)
        {
            var result = new StringCollection();
            foreach (ACPRelationshipType relType in _relTypes?.RelationshipTypes ?? new List<ACPRelationshipType>())
            {
                if (IsKindOf(className, relType.Owned) && !result.Contains(relType.Owner))
                {
                    result.Add(relType.Owner);
                }
            }

            return result;
        }

        public bool CanRelateObjects(string ownerClassName, string ownedClassName) =>
            CanRelateObjects(ownerClassName, ownedClassName, out _, out _, out _);

        public bool CanRelateObjects(string ownerClassName, string ownedClassName, out string relationshipType, out string role1, out string role2)
        {
            return GetRelationshipTypeDefinition(ownerClassName, ownedClassName, out relationshipType, out role1, out role2, out _, out _);
        }

        public bool CanRelateObjects(PlantObjectId ownerId, PlantObjectId ownedId, out string relationshipType, out string role1, out string role2)
        {
            return CanRelateObjects(ClassNameOf(ownerId), ClassNameOf(ownedId), out relationshipType, out role1, out role2);
        }

        /// <summary>Relates the owner to the owned object; false when no relationship type allows it.</summary>
        public bool AddRelationship(PlantObjectId ownerId, PlantObjectId ownedId)
        {
            if (!CanRelateObjects(ownerId, ownedId, out string relationshipType, out string role1, out string role2))
            {
                return false;
            }

            CreatePnpRelationShip(_pnpDatabase, ClassNameOf(ownerId), ClassNameOf(ownedId));
            return AddRelationshipInternal(relationshipType, ownerId, role1, ownedId, role2, true);
        }

        public void DeleteRelationshipBetween(PlantObjectId ownerObjId, PlantObjectId ownedObjId)
        {
            foreach (Relationship relationship in GetRelationships(ownerObjId, RelationshipRole.Main).Where(r => r.RelatedPlantObjectId.RowId == ownedObjId.RowId))
            {
                ACPDataLinksManager.Unrelate(relationship.RelationshipName, relationship.MainObjectRole, RelationshipRowId(ownerObjId), relationship.RelatedObjectRole, RelationshipRowId(ownedObjId));
            }

            RefreshCachedData();
            ACPOperation?.Invoke(this, new ACPOperationEventArgs(ACPOperationType.RelationshipDeleted, ownerObjId, ownedObjId));
        }

        /// <summary>The names of the relationship types of the part's ACP relationship types.</summary>
        private IEnumerable<string> InternalRelationshipTypeNames
        {
            get
            {
                var names = new List<string>();
                foreach (ACPRelationshipType relType in _relTypes?.RelationshipTypes ?? new List<ACPRelationshipType>())
                {
                    if (GetRelationshipTypeDefinition(relType.Owner, relType.Owned, out string name, out _, out _, out _, out _) && !names.Contains(name))
                    {
                        names.Add(name);
                    }
                }

                return names;
            }
        }

        /// <summary>
        /// The relationship type that relates objects of the two classes: the first of the part's ACP
        /// relationship types whose owner and owned classes the classes are kinds of, named after
        /// those two classes, with the Owner and Owned roles.
        /// </summary>
        private bool GetRelationshipTypeDefinition(string ownerClass, string ownedClass, out string name, out string role1, out string role2, out string class1, out string class2)
        {
            ACPRelationshipType relType = (_relTypes?.RelationshipTypes ?? new List<ACPRelationshipType>())
                .FirstOrDefault(t => (t.Owner == ownerClass || IsKindOf(ownerClass, t.Owner)) && (t.Owned == ownedClass || IsKindOf(ownedClass, t.Owned)));
            name = relType == null ? null : relType.Owner + relType.Owned + "Ownership";
            role1 = OwnerRole;
            role2 = OwnedRole;
            class1 = relType?.Owner;
            class2 = relType?.Owned;
            return relType != null;
        }

        /// <summary>The roles and classes of a relationship type of the database.</summary>
        private void GetRelationshipRoles(string relationshipName, out string role1, out string role2, out string class1, out string class2)
        {
            PnPRoleTypes roles = _pnpDatabase.RelationshipTypes[relationshipName]?.RoleTypes;
            role1 = roles == null ? OwnerRole : roles[0].Name;
            role2 = roles == null ? OwnedRole : roles[1].Name;
            class1 = roles?[0].ClassName;
            class2 = roles?[1].ClassName;
        }

        private bool AddRelationshipInternal(string relationshipName, PlantObjectId objectId1, string role1, PlantObjectId objectId2, string role2, bool acceptChanges)
        {
            if (!_pnpDatabase.RelationshipTypes.Contains(relationshipName))
            {
                return false;
            }

            ACPDataLinksManager.Relate(relationshipName, role1, RelationshipRowId(objectId1), role2, RelationshipRowId(objectId2));
            if (acceptChanges)
            {
                _pnpDatabase.AcceptChanges();
            }

            RefreshCachedData();
            ACPOperation?.Invoke(this, new ACPOperationEventArgs(ACPOperationType.RelationshipAdded, objectId1, objectId2));
            return true;
        }

        #endregion relationships

        #region not placed objects

        /// <summary>
        /// Adds a not placed object of the class (graphical or not), linked to the drawing when one
        /// is given. A composite object (both <paramref name="bodyClsDef"/> and
        /// <paramref name="actClsDef"/>, such as a control valve) keeps its body's class name in
        /// <see cref="BodyTypeClassNameColumn"/> (added to its class when missing; 049's placer reads
        /// it) and owns its actuator.
        /// </summary>
        public PlantObjectId AddNPO(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, User user)
        {
            PlantObjectId objId = AddObject(clsDef.Name, dwgGuid, addGraphicalObject);
            if (bodyClsDef != null && actClsDef != null)
            {
                SetObjectProperty(objId, BodyTypeClassNameColumn, bodyClsDef.Name);
                AddRelationship(objId, AddObject(actClsDef.Name, dwgGuid, addGraphicalObject));
            }

            _pnpDatabase.AcceptChanges();
            return objId;
        }

        /// <summary>Adds <see cref="BodyTypeClassNameColumn"/> to the class when missing (a control valve's, set by AddNPO or by the NPO task of one the data manager added).</summary>
        private void AddBodyTypeClassNameColumn(PnPTable table)
        {
            if (!table.AllColumns.Contains(BodyTypeClassNameColumn))
            {
                table.Columns.Add(new PnPColumn(BodyTypeClassNameColumn, typeof(string)));
                _pnpDatabase.AcceptSchemaChanges();
            }
        }

        public List<PlantObjectId> AddNPO(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, User user, decimal count) =>
            AddEach(count, () => AddNPO(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, user));

        /// <summary>Adds a not placed object (as <see cref="AddNPO(IClassDefinition, IClassDefinition, IClassDefinition, string, bool, User)"/>) owned by <paramref name="ownerId"/>, in the owner's drawing.</summary>
        public PlantObjectId AddOwnedNPO(PlantObjectId ownerId, IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, User user)
        {
            string dwgGuid = ownerId.ObjectType == PlantObjectType.Placed ? null : GetObjectDrawingGuid(ownerId);
            PlantObjectId objId = AddNPO(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, user);
            AddRelationship(ownerId, objId);
            return objId;
        }

        public List<PlantObjectId> AddOwnedNPO(PlantObjectId ownerId, IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, User user, decimal count) =>
            AddEach(count, () => AddOwnedNPO(ownerId, clsDef, bodyClsDef, actClsDef, addGraphicalObject, user));

        /// <summary>The objects that <paramref name="add"/> adds, called <paramref name="count"/> times.</summary>
        private static List<PlantObjectId> AddEach(decimal count, Func<PlantObjectId> add)
        {
            var result = new List<PlantObjectId>();
            for (int i = 0; i < count; i++)
            {
                result.Add(add());
            }

            return result;
        }

        private PlantObjectId AddObject(string className, string dwgGuid, bool graphical)
        {
            PnPTable table = _pnpDatabase.Tables[className] ?? throw new ArgumentException("No class " + className + " in the ACP database.");
            if (!table.AllColumns.Contains(ObjectTypeColumn))
            {
                CheckTableBaseColumns(_pnpDatabase);
            }

            PnPRow row = table.NewRow();
            row[ObjectTypeColumn] = (int)(graphical ? PlantObjectType.GraphicalNotPlaced : PlantObjectType.NonGraphicalNotPlaced);
            table.Rows.Add(row);
            if (!string.IsNullOrEmpty(dwgGuid) && _pnpDatabase.Tables.Contains("PnPDrawings") && _pnpDatabase.Tables.Contains("PnPDataLinks"))
            {
                PnPTable drawings = _pnpDatabase.Tables["PnPDrawings"];
                PnPRow drawing = DrawingRow(dwgGuid);
                if (drawing == null)
                {
                    drawing = drawings.NewRow();
                    drawing["PnPDrawingGuid"] = dwgGuid;
                    drawings.Rows.Add(drawing);
                }

                PnPTable links = _pnpDatabase.Tables["PnPDataLinks"];
                PnPRow link = links.NewRow();
                link["RowId"] = row.RowId;
                link["DwgId"] = drawing.RowId;
                links.Rows.Add(link);
            }

            PlantObjectId objId = RowIdToPlantObjectId(row.RowId);
            RefreshCachedData();
            ACPOperation?.Invoke(this, new ACPOperationEventArgs(ACPOperationType.ObjectAdded, objId));
            return objId;
        }

        public void DeleteNPO(string objGuid) => DeleteNPO(GenerateId(objGuid));

        public void DeleteNPO(PlantObjectId objId) => DeleteNPO(objId, false);

        /// <summary>Deletes the not placed object with its relationships and drawing links (and, when asked, the not placed objects it owns, down the tree).</summary>
        public void DeleteNPO(PlantObjectId objId, bool deleteOwnedObjectsTree)
        {
            DeleteObject(objId, deleteOwnedObjectsTree);
            _pnpDatabase.AcceptChanges();
        }

        /// <summary>The graphical not placed object is now placed in the drawing as <paramref name="poObjId"/>: its relationships pass to the placed object and it leaves the ACP database.</summary>
        public void HandleGNPOPlaced(string dwgGuid, PlantObjectId gnpoObjId, PlantObjectId poObjId)
        {
            foreach (Relationship relationship in GetRelationships(gnpoObjId, RelationshipRole.Any).ToList())
            {
                ACPDataLinksManager.Relate(relationship.RelationshipName, relationship.MainObjectRole, RelationshipRowId(poObjId), relationship.RelatedObjectRole, RelationshipRowId(relationship.RelatedPlantObjectId));
            }

            DeleteNPO(gnpoObjId);
        }

        /// <summary>The control valve and its actuator are placed: the host relates the two in the drawing, so their ownership leaves the ACP database; the other relationships of each pass to its placed object and both leave the ACP database.</summary>
        public void HandleGNPOControlValvePlaced(string dwgGuid, PlantObjectId gnpoControlValveObjId, PlantObjectId poControlValveObjId, PlantObjectId gnpoActuatorObjId, PlantObjectId poActuatorObjId)
        {
            DeleteRelationshipBetween(gnpoControlValveObjId, gnpoActuatorObjId);
            HandleGNPOPlaced(dwgGuid, gnpoActuatorObjId, poActuatorObjId);
            HandleGNPOPlaced(dwgGuid, gnpoControlValveObjId, poControlValveObjId);
        }

        /// <summary>
        /// The line is placed, in the group <paramref name="newGroupObjId"/> (Null for none): the host relates the
        /// placed line to its group, so the line's ownership by its recorded group leaves the ACP database and its
        /// other relationships pass to the placed line; a recorded group that was not placed is now the placed
        /// group, which takes over its relationships.
        /// </summary>
        public void HandleGNPOLinePlaced(string dwgGuid, bool isSignalLine, PlantObjectId gnpoLineObjId, PlantObjectId poLineObjId, PlantObjectId oldGroupObjId, PlantObjectId newGroupObjId)
        {
            if (oldGroupObjId.IsValid)
            {
                DeleteRelationshipBetween(oldGroupObjId, gnpoLineObjId);
            }

            HandleGNPOPlaced(dwgGuid, gnpoLineObjId, poLineObjId);
            if (oldGroupObjId.IsNotPlaced && newGroupObjId.IsValid)
            {
                HandleGNPOPlaced(dwgGuid, oldGroupObjId, newGroupObjId);
            }
        }

        public void DeleteNPOs(List<PlantObjectId> objIds, bool acceptChanges)
        {
            foreach (PlantObjectId objId in objIds)
            {
                DeleteObject(objId, false);
            }

            if (acceptChanges)
            {
                _pnpDatabase.AcceptChanges();
            }
        }

        private void DeleteObject(PlantObjectId objId, bool deleteOwnedObjectsTree)
        {
            if (objId.RowId <= 0 || _pnpDatabase.GetRow((int)objId.RowId) == null)
            {
                return;
            }

            foreach (Relationship relationship in GetRelationships(objId, RelationshipRole.Any).ToList())
            {
                PlantObjectId other = relationship.RelatedPlantObjectId;
                ACPDataLinksManager.Unrelate(relationship.RelationshipName, relationship.MainObjectRole, RelationshipRowId(objId), relationship.RelatedObjectRole, RelationshipRowId(other));
                if (deleteOwnedObjectsTree && relationship.MainObjectRole == OwnerRole && other.IsNotPlaced)
                {
                    DeleteObject(other, true);
                }
            }

            var rowIds = new PnPRowIdArray(new[] { (int)objId.RowId });
            // Its drawing links and stored acquisition modes go with it.
            foreach (PnPRow dependent in DependentRows(objId.RowId))
            {
                rowIds.AddLast(dependent.RowId);
            }

            _pnpDatabase.DeleteRows(rowIds);
            RefreshCachedData();
            ACPOperation?.Invoke(this, new ACPOperationEventArgs(ACPOperationType.ObjectDeleted, objId));
        }

        /// <summary>Deletes the not placed objects of the classes that no object owns; how many were deleted.</summary>
        public int DeleteOrphanNPOs(List<string> nposClasses, bool acceptChanges)
        {
            List<PlantObjectId> orphans = nposClasses.SelectMany(c => GetObjectsOfClassType(c, (object)null))
                .Where(id => id.IsNotPlaced && GetOwners(id).Count == 0).Distinct().ToList();
            DeleteNPOs(orphans, acceptChanges);
            return orphans.Count;
        }

        /// <summary>Makes a graphical not placed object non-graphical and the other way round.</summary>
        public void ToggleNPOGraphicalProperty(PlantObjectId objId)
        {
            PlantObjectType type = GetObjectType(objId.RowId);
            if (type != PlantObjectType.GraphicalNotPlaced && type != PlantObjectType.NonGraphicalNotPlaced)
            {
                return;
            }

            SetObjectProperty(objId, ObjectTypeColumn, (int)(type == PlantObjectType.GraphicalNotPlaced ? PlantObjectType.NonGraphicalNotPlaced : PlantObjectType.GraphicalNotPlaced));
            _pnpDatabase.AcceptChanges();
        }

        /// <summary>Moves the owned object from its old owner to the new one; false when the new owner may not own it.</summary>
        public bool ChangeRelationship(PlantObjectId ownedObjId, PlantObjectId oldOwnerObjId, PlantObjectId newOwnerObjId)
        {
            if (!CanRelateObjects(newOwnerObjId, ownedObjId, out _, out _, out _))
            {
                return false;
            }

            DeleteRelationshipBetween(oldOwnerObjId, ownedObjId);
            return AddRelationship(newOwnerObjId, ownedObjId);
        }

        public List<PlantObjectId> GetObjectsInDrawing(string dwgGuid) => GetObjectsOfClassType(PnPDatabase.PnPBase, dwgGuid);

        public string GetObjectDrawingGuid(PlantObjectId plantObjectId) => GetObjectDrawingGuid(plantObjectId.RowId);

        public string GetObjectDrawingGuid(int objectRowId) => GetObjectDrawingGuid((long)objectRowId);

        /// <summary>The drawing the object is linked to (the first one), or null.</summary>
        public string GetObjectDrawingGuid(long objectRowId) => DrawingGuids(_pnpDatabase, objectRowId).FirstOrDefault();

        public StringCollection GetObjectDrawingGuids(PlantObjectId objId)
        {
            var result = new StringCollection();
            result.AddRange(DrawingGuids(_pnpDatabase, objId.RowId).ToArray());
            return result;
        }

        private static IEnumerable<string> DrawingGuids(PnPDatabase database, long rowId)
        {
            PnPTable drawings = database?.Tables["PnPDrawings"];
            PnPTable links = database?.Tables["PnPDataLinks"];
            if (drawings == null || links == null)
            {
                yield break;
            }

            foreach (PnPRow link in links.Select("RowId = " + rowId))
            {
                PnPRow drawing = database.GetRow(Convert.ToInt32(link["DwgId"]));
                if (drawing != null && drawing["PnPDrawingGuid"] != DBNull.Value)
                {
                    yield return Convert.ToString(drawing["PnPDrawingGuid"]);
                }
            }
        }

        private static string DrawingFilter(string dwgGuid) => "PnPDrawingGuid = '" + dwgGuid.Replace("'", "''") + "'";

        /// <summary>Removes the object's entries from the tag registry (PnPTagRegistry) at once.</summary>
        public void RemoveTagRegistryEntryNow(long rowId)
        {
            PnPTable registry = _pnpDatabase.Tables["PnPTagRegistry"];
            if (registry == null)
            {
                return;
            }

            _pnpDatabase.DeleteRows(new PnPRowIdArray(registry.Select("RowId = " + rowId).Select(r => r.RowId)));
            _pnpDatabase.AcceptChanges();
        }

        #endregion not placed objects

        #region migration helpers

        /// <summary>Adds the columns that every object of the product carries (PT_ObjectType) to the root table.</summary>
        private static void CheckTableBaseColumns(PnPDatabase database)
        {
            PnPTable root = database.Tables[PnPDatabase.PnPBase];
            bool changed = false;
            foreach (string column in _specialColumns.Where(c => !root.AllColumns.Contains(c)))
            {
                root.Columns.Add(new PnPColumn(column, typeof(int)));
                changed = true;
            }

            if (changed)
            {
                database.AcceptSchemaChanges();
            }
        }

        /// <summary>A table like <paramref name="externalTable"/> (with its base tables) in the database migrated into.</summary>
        private PnPTable CreateNewTable(PnPTable externalTable)
        {
            PnPTable existing = _migrateIntoDbPnPDatabase.Tables[externalTable.Name];
            if (existing != null)
            {
                return existing;
            }

            PnPTable baseTable = externalTable.BaseTable == null ? null : CreateNewTable(externalTable.BaseTable);
            var table = new PnPTable(externalTable.Name, baseTable, false);
            _migrateIntoDbPnPDatabase.Tables.Add(table);
            foreach (PnPColumn column in externalTable.Columns.Where(c => !table.AllColumns.Contains(c.Name)))
            {
                table.Columns.Add(column.Clone());
            }

            return table;
        }

        /// <summary>Links the object to the drawing in the PnPDataLinks table of the database migrated into; the link's row id.</summary>
        private int AddDataLinkRecord(int rowId, int dwgId, string className)
        {
            PnPTable links = _migrateIntoDbPnPDatabase.Tables["PnPDataLinks"] ?? throw new InvalidOperationException("The database has no PnPDataLinks table.");
            PnPRow row = links.NewRow();
            row["RowId"] = rowId;
            row["DwgId"] = dwgId;
            links.Rows.Add(row);
            return row.RowId;
        }

        /// <summary>Registers the tag of the object in the PnPTagRegistry table of the database migrated into.</summary>
        private void SetTagRegistryEntry(int rowId, object tag, PnPRowIdArray rowIds)
        {
            PnPTable registry = _migrateIntoDbPnPDatabase.Tables["PnPTagRegistry"] ?? throw new InvalidOperationException("The database has no PnPTagRegistry table.");
            PnPRow row = registry.NewRow();
            row["RowId"] = rowId;
            row["Tag"] = tag;
            registry.Rows.Add(row);
            rowIds.AddLast(row.RowId);
        }

        /// <summary>Creates the ACPMigratedPnpIds table (old and new row ids) of the database when it is missing.</summary>
        private void EnsureMigratedPnpIdsTable() =>
            EnsureSystemTable("ACPMigratedPnpIds", new PnPColumn(MigratedPnpIdsTableOldCol, typeof(long), -1), new PnPColumn(MigratedPnpIdsTableNewCol, typeof(long), -1));

        /// <summary>The system table of this name (attribute ISSYSTEM), made with these columns when the ACP database has none yet.</summary>
        private PnPTable EnsureSystemTable(string name, params PnPColumn[] columns)
        {
            if (!_pnpDatabase.Tables.Contains(name))
            {
                var table = new PnPTable(name, _pnpDatabase.Tables[PnPDatabase.PnPBase], true);
                _pnpDatabase.Tables.Add(table);
                table.SetTableAttribute("ISSYSTEM", "TRUE", "String");
                foreach (PnPColumn column in columns)
                {
                    table.Columns.Add(column);
                }

                _pnpDatabase.AcceptSchemaChanges();
            }

            return _pnpDatabase.Tables[name];
        }

        #endregion migration helpers

        #region the data manager's edits (_Xml)

        // The data manager's edits of not placed objects are recorded as tasks of the NPO task file of
        // the object's drawing (NPOxUtils), which 049's plug-in runs when the drawing is opened. Without
        // NPOxUtils, or for an object of no drawing (no task file holds it), they go into the ACP database.

        private ElriTor.Enums.ProjectPart TaskPart => (_mainDb?.PartType ?? ProjectPartType.Unknown).AsProjectPart();

        /// <summary>The drawing whose task file takes the edits of the object: an added object's task's, else the drawing it is linked to (a placed object's in the part database); null without NPOxUtils or drawing.</summary>
        private string TaskDrawingGuid(PlantObjectId id) =>
            NPOxUtils == null || id.IsNull ? null
            : id.IsInXmlDataCache ? NPOxUtils.GetDrawingGuid(id.TaskGuid)
            : DrawingGuids(id.IsPlaced ? _mainDb?.PnPDatabase : _pnpDatabase, id.RowId).FirstOrDefault();

        /// <summary>The id with its global id (the tasks name objects by it): as given for an added object or one that has it, else that of its row.</summary>
        private PlantObjectId WithGuid(PlantObjectId id) =>
            id.IsInXmlDataCache || !string.IsNullOrEmpty(id.RowGuid) ? id : RowIdToPlantObjectId(id.IsPlaced ? -Math.Abs(id.RowId) : id.RowId);

        /// <summary>The object an add task stands for until the drawing is opened.</summary>
        private PlantObjectId AddTask(string className, string dwgGuid, PlantObjectType type)
        {
            Guid taskId = NPOxUtils.AddTask(className, dwgGuid, TaskPart);
            var objId = new PlantObjectId(NPOxUtils.GetDummyRowId(taskId), null, type, className, taskId);
            NPOxUtils.SetPlantObjectType(objId, type, dwgGuid, TaskPart);
            return objId;
        }

        public PlantObjectId AddNPO_Xml(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, User user)
        {
            if (NPOxUtils == null || string.IsNullOrEmpty(dwgGuid))
            {
                return AddNPO(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, user);
            }

            PlantObjectType type = addGraphicalObject ? PlantObjectType.GraphicalNotPlaced : PlantObjectType.NonGraphicalNotPlaced;
            PlantObjectId objId = AddTask(clsDef.Name, dwgGuid, type);
            if (bodyClsDef != null && actClsDef != null)
            {
                NPOxUtils.SetObjectProperty(objId, BodyTypeClassNameColumn, bodyClsDef.Name);
                AddRelationship_Xml(objId, AddTask(actClsDef.Name, dwgGuid, type));
            }

            return objId;
        }

        public List<PlantObjectId> AddNPO_Xml(IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, string dwgGuid, bool addGraphicalObject, User user, decimal count) =>
            AddEach(count, () => AddNPO_Xml(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, user));

        /// <summary>Adds a not placed object (as <see cref="AddNPO_Xml(IClassDefinition, IClassDefinition, IClassDefinition, string, bool, User)"/>) owned by <paramref name="ownerId"/>, in the owner's drawing.</summary>
        public PlantObjectId AddOwnedNPO_Xml(PlantObjectId ownerId, IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, User user)
        {
            string dwgGuid = TaskDrawingGuid(ownerId);
            if (dwgGuid == null)
            {
                return AddOwnedNPO(ownerId, clsDef, bodyClsDef, actClsDef, addGraphicalObject, user);
            }

            PlantObjectId objId = AddNPO_Xml(clsDef, bodyClsDef, actClsDef, dwgGuid, addGraphicalObject, user);
            AddRelationship_Xml(ownerId, objId);
            return objId;
        }

        public List<PlantObjectId> AddOwnedNPO_Xml(PlantObjectId ownerId, IClassDefinition clsDef, IClassDefinition bodyClsDef, IClassDefinition actClsDef, bool addGraphicalObject, User user, decimal count) =>
            AddEach(count, () => AddOwnedNPO_Xml(ownerId, clsDef, bodyClsDef, actClsDef, addGraphicalObject, user));

        public void DeleteNPO_Xml(PlantObjectId objId) => DeleteNPO_Xml(objId, false);

        /// <summary>Deletes the not placed object (and, when asked, the not placed objects it owns, down the tree).</summary>
        public void DeleteNPO_Xml(PlantObjectId objId, bool deleteOwnedObjectsTree)
        {
            string dwgGuid = TaskDrawingGuid(objId);
            if (dwgGuid == null)
            {
                DeleteNPO(objId, deleteOwnedObjectsTree);
                return;
            }

            List<PlantObjectId> owned = deleteOwnedObjectsTree ? GetOwnedObjects(objId, true).Where(o => o.IsNotPlaced).ToList() : new List<PlantObjectId>();
            NPOxUtils.RemoveTask(WithGuid(objId), dwgGuid, TaskPart);
            owned.ForEach(o => DeleteNPO_Xml(o, true));
        }

        public void DeleteNPOs_Xml(List<PlantObjectId> objIds)
        {
            List<PlantObjectId> direct = objIds.Where(o => TaskDrawingGuid(o) == null).ToList();
            objIds.Except(direct).ToList().ForEach(o => DeleteNPO_Xml(o));
            DeleteNPOs(direct, true);
        }

        /// <summary>Relates the owner to the owned object (nothing when no relationship type allows it).</summary>
        public void AddRelationship_Xml(PlantObjectId ownerId, PlantObjectId ownedId)
        {
            string dwgGuid = TaskDrawingGuid(ownedId);
            if (dwgGuid != null)
            {
                if (CanRelateObjects(ownerId, ownedId, out string relationshipType, out _, out _))
                {
                    CreatePnpRelationShip(_pnpDatabase, ClassNameOf(ownerId), ClassNameOf(ownedId));
                    NPOxUtils.Relate(relationshipType, WithGuid(ownedId), WithGuid(ownerId), dwgGuid, TaskPart);
                }
            }
            else if (AddRelationship(ownerId, ownedId))
            {
                _pnpDatabase.AcceptChanges();
            }
        }

        public void DeleteRelationshipBetween_Xml(PlantObjectId ownerObjId, PlantObjectId ownedObjId)
        {
            string dwgGuid = TaskDrawingGuid(ownedObjId);
            if (dwgGuid == null)
            {
                DeleteRelationshipBetween(ownerObjId, ownedObjId);
                _pnpDatabase.AcceptChanges();
            }
            else if (CanRelateObjects(ownerObjId, ownedObjId, out string relationshipType, out _, out _))
            {
                NPOxUtils.Unrelate(relationshipType, WithGuid(ownedObjId), WithGuid(ownerObjId), dwgGuid, TaskPart);
            }
        }

        public void SetObjectProperty_Xml(PlantObjectId plantObjectId, string propertyName, object value)
        {
            string dwgGuid = TaskDrawingGuid(plantObjectId);
            if (dwgGuid == null)
            {
                SetObjectProperty(plantObjectId, propertyName, value);
                _pnpDatabase.AcceptChanges();
                return;
            }

            object previous = plantObjectId.IsInXmlDataCache ? null : GetObjectProperty(plantObjectId, propertyName);
            NPOxUtils.SetObjectProperty(WithGuid(plantObjectId), propertyName, value, previous, dwgGuid, TaskPart);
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

        /// <summary>Makes a graphical not placed object non-graphical and the other way round.</summary>
        public void ToggleNPOGraphicalProperty_Xml(PlantObjectId objId)
        {
            string dwgGuid = TaskDrawingGuid(objId);
            if (dwgGuid == null)
            {
                ToggleNPOGraphicalProperty(objId);
                return;
            }

            PlantObjectType stored = objId.IsInXmlDataCache ? PlantObjectType.None : GetObjectType(objId.RowId);
            PlantObjectType type = NPOxUtils.GetPlantObjectType(WithGuid(objId), objId.IsInXmlDataCache ? objId.ObjectType : stored);
            NPOxUtils.SetPlantObjectType(WithGuid(objId), type == PlantObjectType.GraphicalNotPlaced ? PlantObjectType.NonGraphicalNotPlaced : PlantObjectType.GraphicalNotPlaced, dwgGuid, TaskPart, stored);
        }

        /// <summary>Moves the owned object from its old owner to the new one (nothing when the new owner may not own it).</summary>
        public void ChangeRelationship_Xml(PlantObjectId ownedObjId, PlantObjectId oldOwnerObjId, PlantObjectId newOwnerObjId)
        {
            if (CanRelateObjects(newOwnerObjId, ownedObjId, out _, out _, out _))
            {
                DeleteRelationshipBetween_Xml(oldOwnerObjId, ownedObjId);
                AddRelationship_Xml(newOwnerObjId, ownedObjId);
            }
        }

        /// <summary>The mode a pending task gives the property, else the stored one.</summary>
        public AcquisitionMode GetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName)
        {
            AcquisitionMode pending = NPOxUtils?.GetAcquisitionMode(WithGuid(plantObjId), propertyName, out _) ?? AcquisitionMode.None;
            return pending != AcquisitionMode.None || plantObjId.IsInXmlDataCache ? pending : GetAcquisitionMode(plantObjId, propertyName);
        }

        public void SetAcquisitionMode_Xml(PlantObjectId plantObjId, string propertyName, AcquisitionMode newAcquisitionMode)
        {
            string dwgGuid = TaskDrawingGuid(plantObjId);
            if (dwgGuid == null)
            {
                SetAcquisitionMode(plantObjId, propertyName, newAcquisitionMode);
                _pnpDatabase.AcceptChanges();
                return;
            }

            NPOxUtils.ChangeAcquisitionMode(WithGuid(plantObjId), dwgGuid, TaskPart, propertyName, newAcquisitionMode, GetAcquisitionMode_Xml(plantObjId, propertyName));
        }

        /// <summary>The name of the drawing of this part (in the current project) with this Guid, and its file; null when the part has none.</summary>
        public string GetDrawingName(string dwgGuid, out string fullDwgPath)
        {
            Autodesk.ProcessPower.ProjectManager.Project part = _mainDb == null ? null
                : Project.ProjectUtils.GetCurrentProjectPart(_mainDb.PartType.AsProjectPart());
            Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing drawing = string.IsNullOrEmpty(dwgGuid) ? null
                : part?.GetPnPDrawingFiles().FirstOrDefault(d => string.Equals(d.Guid, dwgGuid, StringComparison.OrdinalIgnoreCase));
            fullDwgPath = drawing?.ResolvedFilePath;
            return drawing?.Name;
        }

        /// <summary>The number of the drawing with this Guid (its PnPDrawings row, of this part's database or else of the ACP database); null when none has it.</summary>
        public string GetDrawingNumber(string dwgGuid)
        {
            if (string.IsNullOrEmpty(dwgGuid))
            {
                return null;
            }

            foreach (PnPDatabase database in new[] { _mainDb?.PnPDatabase, _pnpDatabase })
            {
                PnPTable drawings = database?.Tables["PnPDrawings"];
                PnPRow drawing = drawings != null && drawings.Columns.Contains("Number") ? drawings.Select(DrawingFilter(dwgGuid)).FirstOrDefault() : null;
                if (drawing != null)
                {
                    return drawing["Number"] == DBNull.Value ? null : Convert.ToString(drawing["Number"]);
                }
            }

            return null;
        }

        #endregion the data manager's edits (_Xml)

        #region the changes of a drawing

        /// <summary>Keeps the pending changes of the drawing's not placed objects (<see cref="DrawingRowIds"/>), as saving the drawing keeps those of its placed objects.</summary>
        public void AcceptChanges(string dwgGuid) => _pnpDatabase.AcceptChanges(DrawingRowIds(dwgGuid));

        /// <summary>Drops the pending changes of the drawing's not placed objects (<see cref="DrawingRowIds"/>), as closing the drawing unsaved drops those of its placed objects.</summary>
        public void RejectChanges(string dwgGuid)
        {
            _pnpDatabase.RejectChanges(DrawingRowIds(dwgGuid));
            RefreshCachedData();
        }

        /// <summary>
        /// The rows of the drawing's not placed objects: those linked to the drawing here and those that its
        /// placed objects (the part's rows linked to objects of the drawing) own, down the owned tree; with
        /// their drawing links and stored acquisition modes.
        /// </summary>
        private PnPRowIdArray DrawingRowIds(string dwgGuid)
        {
            var objects = new List<PlantObjectId>(GetObjectsInDrawing(dwgGuid));
            var seen = new HashSet<long>(objects.Select(o => o.RowId));
            Autodesk.ProcessPower.DataLinks.DataLinksManager dlm = _mainDb == null ? null
                : Project.ProjectUtils.GetCurrentProjectPart(_mainDb.PartType.AsProjectPart())?.DataLinksManager;
            int dwgId = dlm == null || string.IsNullOrEmpty(dwgGuid) ? -1 : dlm.GetDrawingId(dwgGuid);
            if (dwgId >= 0)
            {
                foreach (int rowId in dlm.SelectAcPpRowIds(dwgId, PnPDatabase.PnPBase))
                {
                    objects.AddRange(OwnedTree(RowIdToPlantObjectId(-rowId), seen));
                }
            }

            var rowIds = new PnPRowIdArray(objects.Select(o => (int)o.RowId));
            foreach (PnPRow dependent in objects.SelectMany(o => DependentRows(o.RowId)))
            {
                rowIds.AddLast(dependent.RowId);
            }

            return rowIds;
        }

        /// <summary>The rows that belong to the object's row: its drawing links and its stored acquisition modes.</summary>
        private IEnumerable<PnPRow> DependentRows(long rowId) =>
            new[] { "PnPDataLinks", AcquisitionModesTable }.SelectMany(t => _pnpDatabase.Tables[t]?.Select("RowId = " + rowId) ?? new PnPRow[0]);

        /// <summary>The not placed objects that the object owns, and those they own, each once.</summary>
        private IEnumerable<PlantObjectId> OwnedTree(PlantObjectId ownerId, HashSet<long> seen)
        {
            foreach (PlantObjectId owned in ownerId.IsValid ? GetOwnedObjects(ownerId, true) : new List<PlantObjectId>())
            {
                if (seen.Add(owned.RowId))
                {
                    yield return owned;
                    foreach (PlantObjectId below in OwnedTree(owned, seen))
                    {
                        yield return below;
                    }
                }
            }
        }

        /// <summary>Whether the ACP database holds the drawing (a PnPDrawings row with its Guid), to which its not placed objects are linked.</summary>
        public bool IsDrawingImported(string dwgGuid) => DrawingRow(dwgGuid) != null;

        /// <summary>
        /// Brings the ACP database's row of the drawing in step with the part's (PnPDrawings): the values of the columns
        /// both have are copied, and a drawing the ACP database does not hold yet is added. A drawing the part no longer
        /// has stays as it is: the caller removes its not placed objects.
        /// </summary>
        public void SyncDrawing(string dwgGuid)
        {
            PnPTable partDrawings = _mainDb?.PnPDatabase?.Tables["PnPDrawings"];
            PnPTable drawings = _pnpDatabase.Tables["PnPDrawings"];
            PnPRow source = string.IsNullOrEmpty(dwgGuid) ? null : partDrawings?.Select(DrawingFilter(dwgGuid)).FirstOrDefault();
            if (source == null || drawings == null)
            {
                return;
            }

            PnPRow row = DrawingRow(dwgGuid);
            if (row == null)
            {
                row = drawings.NewRow();
                row["PnPDrawingGuid"] = dwgGuid;
                drawings.Rows.Add(row);
            }

            foreach (PnPColumn column in partDrawings.AllColumns.Where(c => !c.IsSystem && drawings.AllColumns.Contains(c.Name)))
            {
                row[column.Name] = source[column.Name];
            }

            _pnpDatabase.AcceptChanges(new PnPRowIdArray(new[] { row.RowId }));
        }

        private PnPRow DrawingRow(string dwgGuid) => string.IsNullOrEmpty(dwgGuid) ? null : _pnpDatabase.Tables["PnPDrawings"]?.Select(DrawingFilter(dwgGuid)).FirstOrDefault();

        #endregion the changes of a drawing

        #region not written yet

        private static NotSupportedException NotWritten(string member) =>
            new NotSupportedException("ACPDatabase." + member + " is not written yet in this build.");

        public void RejectChanges() => throw NotWritten(nameof(RejectChanges));
        public Dictionary<string, PlantObjectId> GetObjectsRegistryTags() => throw NotWritten(nameof(GetObjectsRegistryTags));
        public void AttachDatabase(string partName, IDatabase_ db) => throw NotWritten(nameof(AttachDatabase));

        #endregion not written yet
    }
}
