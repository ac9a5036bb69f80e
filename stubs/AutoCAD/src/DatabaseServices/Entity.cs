// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A drawing object with layer, linetype, colour and line weight.</summary>
    public class Entity : DBObject
    {
        private string _layer = "0";
        private string _linetype = "ByLayer";

        public string Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        /// <summary>Id of the layer record named by Layer in the entity's database.</summary>
        public ObjectId LayerId
        {
            get { return FindRecord(Database?.LayerTableId ?? ObjectId.Null, _layer); }
            set { _layer = ((SymbolTableRecord)value.GetObject(OpenMode.ForRead)).Name; }
        }

        public string Linetype
        {
            get { return _linetype; }
            set { _linetype = value; }
        }

        public ObjectId LinetypeId
        {
            get { return FindRecord(Database?.LinetypeTableId ?? ObjectId.Null, _linetype); }
            set { _linetype = ((SymbolTableRecord)value.GetObject(OpenMode.ForRead)).Name; }
        }

        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);

        public int ColorIndex
        {
            get { return Color.ColorIndex; }
            set { Color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
        }

        public Transparency Transparency { get; set; } = new Transparency(TransparencyMethod.ByLayer);

        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;

        public double LinetypeScale { get; set; } = 1.0;

        public bool Visible { get; set; } = true;

        public ObjectId BlockId => OwnerId;

        public HyperLinkCollection Hyperlinks { get; } = new HyperLinkCollection();

        /// <summary>The box around the entity; an entity without geometry has none.</summary>
        public virtual Extents3d GeometricExtents
        {
            get { throw new Runtime.Exception(Runtime.ErrorStatus.NullExtents); }
        }

        /// <summary>Marks the graphics as changed (the stand-in draws nothing: it counts as a change of the drawing).</summary>
        public void RecordGraphicsModified(bool setModified)
        {
            if (setModified)
            {
                Database?.MarkModified();
            }
        }

        private static ObjectId FindRecord(ObjectId tableId, string name)
        {
            if (tableId.IsNull)
            {
                return ObjectId.Null;
            }

            var table = (SymbolTable)tableId.Database.Lookup(tableId);
            return table.Has(name) ? table[name] : ObjectId.Null;
        }
    }
}
