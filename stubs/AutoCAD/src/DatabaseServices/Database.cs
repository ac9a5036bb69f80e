// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// A drawing database held in memory: it hands out object ids (handles counted up from 1)
    /// and holds the objects, starting with the block, layer and linetype tables and the named
    /// objects dictionary. Reading a drawing file gives such a fresh drawing named after the file.
    /// </summary>
    public class Database : IDisposable
    {
        private readonly Dictionary<long, DBObject> _objects = new Dictionary<long, DBObject>();

        /// <summary>The objects the drawing holds.</summary>
        internal IEnumerable<DBObject> Objects => _objects.Values;
        private long _nextHandle = 1;

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BlockTableId = AddObject(new BlockTable(), ObjectId.Null);
            LayerTableId = AddObject(new LayerTable(), ObjectId.Null);
            LinetypeTableId = AddObject(new LinetypeTable(), ObjectId.Null);
            NamedObjectsDictionaryId = AddObject(new DBDictionary(), ObjectId.Null);
            if (buildDefaultDrawing)
            {
                BuildDefaultDrawing();
            }

            DbMod = 0;
        }

        public TransactionManager TransactionManager { get; }

        public ObjectId BlockTableId { get; }

        public ObjectId LayerTableId { get; }

        public ObjectId LinetypeTableId { get; }

        public ObjectId NamedObjectsDictionaryId { get; }

        public ObjectId CurrentSpaceId
        {
            get
            {
                var blockTable = (BlockTable)Lookup(BlockTableId);
                return blockTable.Has(BlockTableRecord.ModelSpace) ? blockTable[BlockTableRecord.ModelSpace] : ObjectId.Null;
            }
        }

        public string Filename { get; private set; } = string.Empty;

        /// <summary>The file the drawing was read from (the stand-in keeps one name for it).</summary>
        public string OriginalFileName => Filename;

        public bool TileMode { get; set; } = true;

        /// <summary>Number of changes since the drawing was opened or saved.</summary>
        public int DbMod { get; internal set; }

        public void ReadDwgFile(string fileName, FileShare shareMode, bool allowCPConversion, string password)
        {
            if (!File.Exists(fileName))
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.FileNotFound, "Drawing not found: " + fileName);
            }

            Filename = Path.GetFullPath(fileName);
            if (!((BlockTable)Lookup(BlockTableId)).Has(BlockTableRecord.ModelSpace))
            {
                BuildDefaultDrawing();
            }

            Autodesk.ProcessPower.Styles.SymbolStyleFile.Read(this, fileName);
            DbMod = 0;
        }

        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password) =>
            ReadDwgFile(fileName, FileShare.Read, allowCPConversion, password);

        /// <summary>Resolves the drawing's external references (the stand-in's drawings attach none).</summary>
        public void ResolveXrefs(bool useThreadEngine, bool doNewOnly)
        {
        }

        /// <summary>The graph of referenced drawings: the host drawing alone, as the stand-in attaches none.</summary>
        public XrefGraph GetHostDwgXrefGraph(bool includeGhosts) => new XrefGraph(new XrefGraphNode(this, ObjectId.Null, XrefStatus.NotAnXref));

        /// <summary>Reads a DXF file into the drawing, as ReadDwgFile does a drawing file.</summary>
        public void DxfIn(string fileName, string logFileName) => ReadDwgFile(fileName, FileShare.Read, true, null);

        public void CloseInput(bool closeFile)
        {
        }

        /// <summary>Writes the drawing file (a symbol and style drawing in its plain form, any other a marker line) and takes its name; a drawing of the current project reports the save (DrawingEventType.Save), then its part's changed rows are written to the part's data file.</summary>
        public void SaveAs(string fileName, DwgVersion version)
        {
            if (!Autodesk.ProcessPower.Styles.SymbolStyleFile.Write(this, fileName))
            {
                File.WriteAllText(fileName, "stand-in drawing, " + _objects.Count + " objects" + Environment.NewLine);
            }

            Filename = Path.GetFullPath(fileName);
            DbMod = 0;
            Autodesk.ProcessPower.DataLinks.PlantDrawingEvents.Raise(this, Autodesk.ProcessPower.DataLinks.DrawingEventType.Save);
            // As the host does, the save writes the data changes to the database of the drawing's project part.
            Autodesk.ProcessPower.DataLinks.DataLinksManager links = Autodesk.ProcessPower.DataLinks.DataLinksManager.OfDrawing(this);
            if (links != null && links.GetPnPDatabase().DataSet.HasChanges())
            {
                links.AcceptChanges(links.GetDrawingId(this));
            }
        }

        public void SaveAs(string fileName, bool bBakAndRename) => SaveAs(fileName, DwgVersion.Current);

        public void SaveAs(string fileName, bool bBakAndRename, DwgVersion version, SecurityParameters security) => SaveAs(fileName, version);

        /// <summary>The drawing's password and signing settings (none).</summary>
        public SecurityParameters SecurityParameters => null;

        /// <summary>The handle the next new object gets.</summary>
        public Handle Handseed => new Handle(_nextHandle);

        /// <summary>The viewport of paper space (the stand-in's drawings have no viewports).</summary>
        public ObjectId PaperSpaceVportId => ObjectId.Null;

#if NETFRAMEWORK
        /// <summary>The preview image of the drawing (none).</summary>
        public System.Drawing.Bitmap ThumbnailBitmap => null;
#endif

        /// <summary>The key under which the object stands in its owner dictionary (kept by the copy), or null.</summary>
        private static string KeyInOwnerDictionary(ObjectId source, DBObject original)
        {
            if (original.OwnerId.IsNull || !(source.Database.Lookup(original.OwnerId) is DBDictionary ownerDictionary))
                return null;
            foreach (DBDictionaryEntry entry in ownerDictionary)
                if (entry.Value == source)
                    return entry.Key;
            return null;
        }

        /// <summary>
        /// Copies the objects into the owner (a symbol table, a block or a dictionary) of the
        /// destination database of the mapping, or of this one. A record whose name the
        /// destination table holds is left (Ignore) or overwritten (Replace).
        /// </summary>
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            Database destination = id.Database ?? this;
            mapping.DestinationDatabase = destination;
            DBObject owner = destination.Lookup(id);
            foreach (ObjectId source in identifiers)
            {
                DBObject original = source.Database.Lookup(source);
                var record = original as SymbolTableRecord;
                if (record != null && owner is SymbolTable table && table.Has(record.Name))
                {
                    ObjectId existing = table[record.Name];
                    if (cloning == DuplicateRecordCloning.Replace)
                    {
                        destination.Replace(existing, original.CloneDetached());
                    }

                    mapping.Add(new IdPair(source, existing, cloning == DuplicateRecordCloning.Replace));
                    continue;
                }

                DBObject copy = original.CloneDetached();
                ObjectId copyId = owner is SymbolTable symbolTable && copy is SymbolTableRecord copyRecord ? symbolTable.Add(copyRecord)
                    : owner is BlockTableRecord block && copy is Entity entity ? block.AppendEntity(entity)
                    : owner is DBDictionary dictionary ? dictionary.SetAt(record?.Name ?? KeyInOwnerDictionary(source, original) ?? source.Handle.ToString(), copy)
                    : destination.AddObject(copy, id);
                mapping.Add(new IdPair(source, copyId, true));
            }
        }

        /// <summary>Adds the linetype, described by its line in the .lin file when the file is found.</summary>
        public void LoadLineTypeFile(string ltName, string fileName)
        {
            var linetypes = (LinetypeTable)Lookup(LinetypeTableId);
            if (linetypes.Has(ltName))
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Linetype already loaded: " + ltName);
            }

            string description = File.Exists(fileName)
                ? File.ReadLines(fileName).Where(l => l.StartsWith("*" + ltName + ",", StringComparison.OrdinalIgnoreCase)).Select(l => l.Substring(ltName.Length + 2)).FirstOrDefault()
                : null;
            linetypes.Add(new LinetypeTableRecord { Name = ltName, AsciiDescription = description ?? string.Empty });
        }

        /// <summary>The id of the live object with that handle, or ObjectId.Null.</summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            DBObject obj;
            return _objects.TryGetValue(objHandle.Value, out obj) ? obj.ObjectId : ObjectId.Null;
        }

        public bool TryGetObjectId(Handle objHandle, out ObjectId id)
        {
            id = GetObjectId(false, objHandle, 0);
            return !id.IsNull;
        }

        public void Dispose()
        {
        }

        /// <summary>Gives the object an id in this database, owned by ownerId.</summary>
        internal ObjectId AddObject(DBObject obj, ObjectId ownerId)
        {
            var id = new ObjectId(this, _nextHandle++);
            obj.ObjectId = id;
            obj.OwnerId = ownerId;
            _objects.Add(id.Handle.Value, obj);
            MarkModified();
            return id;
        }

        /// <summary>Puts the object in place of the one with this id.</summary>
        internal void Replace(ObjectId id, DBObject obj)
        {
            DBObject old = _objects[id.Handle.Value];
            obj.ObjectId = id;
            obj.OwnerId = old.OwnerId;
            _objects[id.Handle.Value] = obj;
            MarkModified();
        }

        internal void RemoveObject(ObjectId id)
        {
            _objects.Remove(id.Handle.Value);
        }

        internal DBObject Lookup(ObjectId id)
        {
            DBObject obj;
            return id.Database == this && _objects.TryGetValue(id.Handle.Value, out obj) ? obj : null;
        }

        internal void MarkModified()
        {
            DbMod++;
        }

        private void BuildDefaultDrawing()
        {
            var blockTable = (BlockTable)Lookup(BlockTableId);
            blockTable.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            blockTable.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            ((LayerTable)Lookup(LayerTableId)).Add(new LayerTableRecord { Name = "0" });
            var linetypes = (LinetypeTable)Lookup(LinetypeTableId);
            foreach (string name in new[] { "ByBlock", "ByLayer", "Continuous" })
            {
                linetypes.Add(new LinetypeTableRecord { Name = name });
            }
        }
    }
}
