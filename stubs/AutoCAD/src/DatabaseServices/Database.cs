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

            DbMod = 0;
        }

        public void CloseInput(bool closeFile)
        {
        }

        /// <summary>Writes the drawing file (the stand-in writes a marker line) and takes its name.</summary>
        public void SaveAs(string fileName, DwgVersion version)
        {
            File.WriteAllText(fileName, "stand-in drawing, " + _objects.Count + " objects" + Environment.NewLine);
            Filename = Path.GetFullPath(fileName);
            DbMod = 0;
        }

        public void SaveAs(string fileName, bool bBakAndRename) => SaveAs(fileName, DwgVersion.Current);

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
