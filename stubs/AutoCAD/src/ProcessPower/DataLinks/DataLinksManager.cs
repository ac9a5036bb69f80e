// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>
    /// Joins a project part's database rows with the drawing objects that show them. The
    /// stand-in keeps the links between drawing object ids and row ids in memory.
    /// </summary>
    public class DataLinksManager
    {
        private readonly PnPDatabase _database;
        private readonly Dictionary<ObjectId, int> _rowIdsByObject = new Dictionary<ObjectId, int>();
        private readonly Dictionary<ObjectId, int> _dwgIdsByObject = new Dictionary<ObjectId, int>();

        internal DataLinksManager(Project project, PnPDatabase database)
        {
            Project = project;
            _database = database;
        }

        public Project Project { get; }

        private readonly HashSet<string> _tagRegistry = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Enlists a column of a table in a tag registry, whose values must then be unique; false when it is enlisted already.</summary>
        public bool EnlistColumnInTagRegistry(string registryName, string tableName, string columnName) =>
            _tagRegistry.Add(registryName + "|" + tableName + "." + columnName);

        /// <summary>Raised when a project drawing is saved, closed or checked in.</summary>
        public event DrawingEventHandler DrawingEventOccurred;

        /// <summary>Raised after a data link operation (a link created …).</summary>
        public event EventHandler<DataLinkEventArgs> DataLinkOperationOccurred;

        /// <summary>Reports a drawing event of the project drawing <paramref name="dwgId"/> to the subscribers.</summary>
        public void RaiseDrawingEvent(DrawingEventType type, int dwgId) => DrawingEventOccurred?.Invoke(this, new DrawingEventArgs(type, dwgId));

        /// <summary>The manager of the current project's part that holds <paramref name="database"/> as one of its drawings; null when none does.</summary>
        internal static DataLinksManager OfDrawing(Database database) =>
            PlantInstance.PlantApplication.CurrentProject?.ProjectParts.Cast<Project>()
                .Select(part => part.DataLinksManager).FirstOrDefault(d => d != null && d.GetDrawingId(database) >= 0);

        public PnPDatabase GetPnPDatabase() => _database;

        /// <summary>Links a drawing object to the row it shows.</summary>
        public void Link(ObjectId objectId, int rowId)
        {
            _rowIdsByObject[objectId] = rowId;
            DataLinkOperationOccurred?.Invoke(this, new DataLinkEventArgs(DataLinkAction.Created));
        }

        /// <summary>Links a drawing object of the project drawing <paramref name="dwgId"/> to the row it shows.</summary>
        public void Link(ObjectId objectId, int rowId, int dwgId)
        {
            _rowIdsByObject[objectId] = rowId;
            _dwgIdsByObject[objectId] = dwgId;
        }

        /// <summary>The values (as text) of the properties of the row, in the order asked.</summary>
        public System.Collections.Specialized.StringCollection GetProperties(int rowId, System.Collections.Specialized.StringCollection propertyNames, bool convertNull)
        {
            var values = new System.Collections.Specialized.StringCollection();
            PnPRow row = _database.GetRow(rowId);
            foreach (string name in propertyNames)
            {
                object value = row == null || !HasProperty(rowId, name) ? null : row[name];
                values.Add(value == null || value == DBNull.Value ? (convertNull ? string.Empty : null) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }

            return values;
        }

        /// <summary>Sets the properties of the row to the values (same order).</summary>
        public void SetProperties(int rowId, System.Collections.Specialized.StringCollection propertyNames, System.Collections.Specialized.StringCollection values)
        {
            PnPRow row = _database.GetRow(rowId) ?? throw new ArgumentException("No row " + rowId, nameof(rowId));
            for (int i = 0; i < propertyNames.Count; i++)
            {
                row[propertyNames[i]] = values[i];
            }

            DataLinkOperationOccurred?.Invoke(this, new DataLinkEventArgs(DataLinkAction.PropertiesUpdated));
        }

        /// <summary>Whether the class table of the row has a property (column) of that name.</summary>
        public bool HasProperty(int rowId, string propertyName) => _database.GetRow(rowId)?.Table.DataTable.Columns.Contains(propertyName) ?? false;

        /// <summary>All rows are held in memory here, so they are loaded already.</summary>
        public void EnsureRowsLoaded(PnPRowIdArray rowIds)
        {
        }

        public void AcceptChanges() => _database.AcceptChanges();

        /// <summary>Accepts the changes made through the drawing <paramref name="dwgId"/> (the changes of all drawings here).</summary>
        public void AcceptChanges(int dwgId) => _database.AcceptChanges();

        public void RejectChanges() => _database.DataSet.RejectChanges();

        /// <summary>Rejects the changes made through the drawing <paramref name="dwgId"/> (the changes of all drawings here).</summary>
        public void RejectChanges(int dwgId) => _database.DataSet.RejectChanges();

        /// <summary>The objects linked to the row; <paramref name="includeErased"/> makes no difference here (erased objects are unlinked).</summary>
        public PpObjectIdArray FindAcPpObjectIds(int rowId, bool includeErased) => FindAcPpObjectIds(rowId);

        /// <summary>Id of the project drawing that the drawing database was read from, or -1.</summary>
        public int GetDrawingId(Database database)
        {
            string fileName = database?.Filename;
            PnPProjectDrawing drawing = string.IsNullOrEmpty(fileName) ? null : Project.GetDwgFileByName(fileName);
            return drawing?.Id ?? -1;
        }

        /// <summary>
        /// Guid of the project drawing <paramref name="dwgId"/>; else of the drawing's row <paramref name="dwgId"/> of the part
        /// database (PnPDrawings), as the host numbers its drawings by those rows; or null.
        /// </summary>
        public string GetDrawingGuid(int dwgId)
        {
            string guid = Project.GetDwgFile(dwgId)?.Guid;
            PnPRow row = guid == null ? _database.GetRow(dwgId) : null;
            return row != null && row.Table.Name == "PnPDrawings" && row["PnPDrawingGuid"] != DBNull.Value ? Convert.ToString(row["PnPDrawingGuid"]) : guid;
        }

        /// <summary>The properties of the project drawing <paramref name="dwgId"/> (its guid and its path relative to the project folder); empty for an unknown drawing.</summary>
        public List<KeyValuePair<string, string>> GetDrawingProperties(int dwgId)
        {
            var properties = new List<KeyValuePair<string, string>>();
            PnPProjectDrawing drawing = Project.GetDwgFile(dwgId);
            if (drawing != null)
            {
                properties.Add(new KeyValuePair<string, string>("PnPDrawingGuid", drawing.Guid));
                properties.Add(new KeyValuePair<string, string>("PnPRelativePath", drawing.RelativeFileName));
            }

            return properties;
        }

        /// <summary>The database of the project drawing <paramref name="dwgId"/> when it is open in the host; a drawing of the
        /// project that is not open throws <see cref="DLStatus.DOCUMENT_NOT_OPEN"/>, as the host does; null for no such drawing.</summary>
        public Database GetDrawing(int dwgId)
        {
            PnPProjectDrawing drawing = Project.GetDwgFile(dwgId);
            if (drawing == null)
            {
                return null;
            }

            foreach (Autodesk.AutoCAD.ApplicationServices.Document document in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager)
            {
                if (GetDrawingId(document.Database) == dwgId)
                {
                    return document.Database;
                }
            }

            throw new DLException(DLStatus.DOCUMENT_NOT_OPEN, "The drawing " + drawing.Name + " is not open.");
        }

        /// <summary>Whether any drawing object is linked to the row.</summary>
        public bool HasLinks(int rowId) => AllLinks().Any(l => l.RowId == rowId);

        /// <summary>
        /// The linked sub-objects of a drawing object (its parts linked to rows of their own, with a sub
        /// index above 0). The stand-in links whole objects only (every link has sub index 0), so none.
        /// </summary>
        public PpObjectIdArray SelectObjectSubIds(PpObjectId ppObjectId)
        {
            var ids = new PpObjectIdArray();
            foreach (var link in AllLinks().Where(l => l.DwgId == ppObjectId.DwgId && l.Handle == ppObjectId.dbHandle))
            {
                var id = new PpObjectId(link.DwgId, link.Handle);
                if (id.SubIndex > 0) ids.AddLast(id);
            }

            return ids;
        }

        /// <summary>The drawing objects linked to the row, in the order they were linked.</summary>
        public PpObjectIdArray FindAcPpObjectIds(int rowId)
        {
            var ids = new PpObjectIdArray();
            foreach (var link in AllLinks().Where(l => l.RowId == rowId))
            {
                ids.AddLast(new PpObjectId(link.DwgId, link.Handle));
            }

            return ids;
        }

        /// <summary>The linked drawing object that <paramref name="ppObjectId"/> names, or ObjectId.Null.</summary>
        public ObjectId MakeAcDbObjectId(PpObjectId ppObjectId)
        {
            return _rowIdsByObject.Keys.FirstOrDefault(id => id.Handle.Value == ppObjectId.dbHandle && DwgIdOf(id) == ppObjectId.DwgId);
        }

        /// <summary>Rows of the class (or a class derived from it) linked to objects of the project drawing <paramref name="dwgId"/>.</summary>
        public PnPRowIdArray SelectAcPpRowIds(int dwgId, string className)
        {
            return new PnPRowIdArray(AllLinks().Where(l => l.DwgId == dwgId && IsObjectOfType(l.RowId, className)).Select(l => l.RowId).Distinct().ToArray());
        }

        /// <summary>
        /// The links: those made in this session (Link), then the rows of the part database's
        /// PnPDataLinks table (RowId, DwgId; a drawing object handle where the table has one).
        /// </summary>
        private IEnumerable<(int RowId, int DwgId, long Handle)> AllLinks()
        {
            foreach (KeyValuePair<ObjectId, int> link in _rowIdsByObject)
            {
                yield return (link.Value, DwgIdOf(link.Key), link.Key.Handle.Value);
            }

            PnPTable table = _database.Tables[PnP3dDatabase.PnPDataLinks];
            if (table == null)
            {
                yield break;
            }

            bool hasHandle = table.Columns.Any(c => c.Name == "DwgHandleLow");
            foreach (PnPRow row in table.Select())
            {
                if (row["RowId"] is object rowId && rowId != DBNull.Value && row["DwgId"] is object dwgId && dwgId != DBNull.Value)
                {
                    object handle = hasHandle ? row["DwgHandleLow"] : null;
                    yield return (Convert.ToInt32(rowId), Convert.ToInt32(dwgId), handle == null || handle == DBNull.Value ? 0L : Convert.ToInt64(handle));
                }
            }
        }

        /// <summary>Rows of the class linked to objects of the drawing database <paramref name="database"/>.</summary>
        public PnPRowIdArray SelectAcPpRowIds(Database database, string className) => SelectAcPpRowIds(GetDrawingId(database), className);

        /// <summary>The row id linked to the drawing object, or -1.</summary>
        public int FindAcPpRowId(ObjectId objectId) => ObjectIdToRowId(objectId);

        /// <summary>Whether an undo is being replayed; the stand-in has no undo, so never.</summary>
        public bool IsUndoing => false;

        /// <summary>Name of the class table of the row linked to the drawing object, or null.</summary>
        public string GetObjectClassname(ObjectId objectId) => GetObjectClassname(ObjectIdToRowId(objectId));

        private int DwgIdOf(ObjectId objectId) => _dwgIdsByObject.TryGetValue(objectId, out int dwgId) ? dwgId : -1;

        /// <summary>The row id linked to the drawing object, or -1.</summary>
        public int ObjectIdToRowId(ObjectId objectId) => _rowIdsByObject.TryGetValue(objectId, out int rowId) ? rowId : -1;

        /// <summary>Name of the class table of the row, or null for an unknown row.</summary>
        public string GetObjectClassname(int rowId) => _database.GetRow(rowId)?.Table.Name;

        /// <summary>True when the row's class is <paramref name="className"/> or derives from it.</summary>
        public bool IsObjectOfType(int rowId, string className) => _database.GetRow(rowId)?.Table.IsKindOf(className) ?? false;

        public bool IsObjectOfType(ObjectId objectId, string className) => IsObjectOfType(ObjectIdToRowId(objectId), className);

        /// <summary>Row ids playing <paramref name="resultRole"/> in relationships of the type where <paramref name="rowId"/> plays <paramref name="givenRole"/>; empty for an unknown type.</summary>
        public PnPRowIdArray GetRelatedRowIds(string relationshipType, string givenRole, int rowId, string resultRole)
        {
            PnPRelationshipType type = _database.RelationshipTypes[relationshipType];
            return type == null ? new PnPRowIdArray() : type.FindRelatedRows(givenRole, new PnPRowIdArray(new[] { rowId }), resultRole);
        }

        /// <summary>Relates two rows (<paramref name="rowId1"/> in <paramref name="role1"/>) by a relationship of the type; returns the relationship id.</summary>
        public int Relate(string relationshipType, string role1, int rowId1, string role2, int rowId2)
        {
            PnPRelationshipType type = _database.RelationshipTypes[relationshipType] ?? throw new ArgumentException("Unknown relationship type: " + relationshipType);
            return type.RoleTypes[0].Name == role1 ? type.Relate(rowId1, rowId2) : type.Relate(rowId2, rowId1);
        }

        public void Unrelate(string relationshipType, string role1, int rowId1, string role2, int rowId2)
        {
            _database.RelationshipTypes[relationshipType]?.Unrelate(role1, rowId1, role2, rowId2);
        }

        /// <summary>Whether the database has a table (class) of this name.</summary>
        public bool HasTable(string tableName) => _database.Tables.Contains(tableName);

        /// <summary>Keeps changes to tables and columns.</summary>
        public void AcceptMetadataChanges() => _database.AcceptSchemaChanges();

        /// <summary>
        /// Whether the row is linked to an object of the drawing. The stand-in keeps one link
        /// table for all drawings, so any link counts.
        /// </summary>
        public bool HasLinksInDwg(int rowId, int drawingRowId) => _rowIdsByObject.ContainsValue(rowId);

        /// <summary>The off-page connector related to this one (a row of the same class), or -1.</summary>
        public int GetPairOPC(int opcRowId)
        {
            string className = _database.GetRow(opcRowId)?.Table.Name;
            return className == null ? -1 : RelatedRows(opcRowId).Where(id => id != opcRowId && IsObjectOfType(id, className)).DefaultIfEmpty(-1).First();
        }

        /// <summary>The line related to the row (a row of a class whose name holds "Line"), or -1.</summary>
        public int GetConnectedLine(int rowId)
        {
            return RelatedRows(rowId).Where(id => (_database.GetRow(id)?.Table.Name ?? string.Empty).IndexOf("Line", StringComparison.OrdinalIgnoreCase) >= 0).DefaultIfEmpty(-1).First();
        }

        /// <summary>The rows related to the row by any relationship, in any role.</summary>
        private IEnumerable<int> RelatedRows(int rowId)
        {
            foreach (PnPRelationshipType type in _database.RelationshipTypes)
            {
                foreach (PnPRelationship relationship in type.Select())
                {
                    int[] roles = type.RoleTypes.Select(role => relationship[role.Name]).ToArray();
                    if (roles.Contains(rowId))
                    {
                        foreach (int other in roles.Where(id => id != rowId))
                        {
                            yield return other;
                        }
                    }
                }
            }
        }

        /// <summary>The first drawing object linked to the row, or ObjectId.Null.</summary>
        public ObjectId RowIdToObjectId(int rowId) => _rowIdsByObject.Where(l => l.Value == rowId).Select(l => l.Key).FirstOrDefault();

        /// <summary>The project-wide id (drawing id and handle) of the drawing object.</summary>
        public PpObjectId MakeAcPpObjectId(ObjectId objectId) => new PpObjectId(DwgIdOf(objectId), objectId.Handle.Value);

        /// <summary>Whether the row is gone from the part database.</summary>
        public bool IsDeleted(int rowId) => _database.GetRow(rowId) == null;

        /// <summary>Whether the project drawing is open in the host.</summary>
        public bool IsDrawingOpened(int dwgId) => GetDrawing(dwgId) != null;

        /// <summary>The values (as text) of the properties of the object's row, in the order asked.</summary>
        public System.Collections.Specialized.StringCollection GetProperties(ObjectId objectId, System.Collections.Specialized.StringCollection propertyNames, bool convertNull) =>
            GetProperties(ObjectIdToRowId(objectId), propertyNames, convertNull);

        /// <summary>The database of the drawing that holds the object, when it is open.</summary>
        public Database GetDrawing(PpObjectId ppObjectId) => GetDrawing(ppObjectId.DwgId);

        /// <summary>Id of the project drawing with this guid, or -1.</summary>
        public int GetDrawingId(string drawingGuid) => Project.GetDwgFile(drawingGuid)?.Id ?? -1;

        /// <summary>Id of the project drawing that holds the first object linked to the row, or -1.</summary>
        public int GetObjectDrawing(int rowId) => AllLinks().Where(l => l.RowId == rowId).Select(l => l.DwgId).DefaultIfEmpty(-1).First();

        /// <summary>The id of a sub-object (by index) of a drawing object; the stand-in's objects have none but themselves.</summary>
        public PpObjectId MakeAcPpObjectId(ObjectId objectId, int subIndex) => MakeAcPpObjectId(objectId);

        /// <summary>Whether the class is the base class or derives from it.</summary>
        public bool IsClassDerivedFromBase(string className, string baseClassName) => _database.Tables[className]?.IsKindOf(baseClassName) ?? false;

        /// <summary>Whether a row is linked to the drawing object.</summary>
        public bool HasLinks(ObjectId objectId) => ObjectIdToRowId(objectId) >= 0;

        /// <summary>Whether the class table of the object's row has a property (column) of that name.</summary>
        public bool HasProperty(ObjectId objectId, string propertyName) => HasProperty(ObjectIdToRowId(objectId), propertyName);

        /// <summary>The row id linked to the drawing object that the project-wide id names, or -1.</summary>
        public int FindAcPpRowId(PpObjectId ppObjectId) => ObjectIdToRowId(MakeAcDbObjectId(ppObjectId));

        /// <summary>Whether the object's class is <paramref name="className"/> or derives from it; hands out its own class.</summary>
        public bool IsObjectOfType(ObjectId objectId, string className, out string objectClassName)
        {
            objectClassName = GetObjectClassname(objectId);
            return IsObjectOfType(objectId, className);
        }

        /// <summary>The off-page connectors paired with this one (none or one here).</summary>
        public List<int> GetRelatedOPCs(int opcRowId)
        {
            int pair = GetPairOPC(opcRowId);
            return pair == -1 ? new List<int>() : new List<int> { pair };
        }

        /// <summary>The linked drawing object that <paramref name="ppObjectId"/> names in the drawing database, or ObjectId.Null.</summary>
        public ObjectId MakeAcDbObjectId(PpObjectId ppObjectId, Database database)
        {
            ObjectId id = MakeAcDbObjectId(ppObjectId);
            return id.Database == database ? id : ObjectId.Null;
        }

        /// <summary>Whether the project drawing is open in the host; hands out whether it is open read-only (never here).</summary>
        public bool IsDrawingOpened(int dwgId, out bool readOnly)
        {
            readOnly = false;
            return IsDrawingOpened(dwgId);
        }

        /// <summary>Name of the project part whose links these are.</summary>
        public string Name => Project?.Name;

        /// <summary>Whether the row's class is <paramref name="className"/> or derives from it; hands out the row's own class.</summary>
        public bool IsObjectOfType(int rowId, string className, out string objectClassName)
        {
            objectClassName = GetObjectClassname(rowId);
            return IsObjectOfType(rowId, className);
        }

        /// <summary>The class of the row; false for an unknown row.</summary>
        public bool TryGetObjectClassname(int rowId, out string className)
        {
            className = GetObjectClassname(rowId);
            return className != null;
        }

        /// <summary>The class of the object's row, or null when the object is not linked.</summary>
        public string TryGetObjectClassname(ObjectId objectId) => GetObjectClassname(ObjectIdToRowId(objectId));
    }
}
