// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.Colors;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A dimension style: its dimension variables (the values of a plain metric style unless set).</summary>
    public class DimStyleTableRecord : SymbolTableRecord
    {
        public int Dimadec { get; set; }
        public bool Dimalt { get; set; }
        public int Dimaltd { get; set; } = 2;
        public double Dimaltf { get; set; } = 25.4;
        public double Dimaltrnd { get; set; }
        public int Dimalttd { get; set; } = 2;
        public int Dimalttz { get; set; }
        public int Dimaltu { get; set; } = 2;
        public int Dimaltz { get; set; }
        public string Dimapost { get; set; } = string.Empty;
        public int Dimarcsym { get; set; }
        public double Dimasz { get; set; } = 2.5;
        public int Dimatfit { get; set; } = 3;
        public int Dimaunit { get; set; }
        public int Dimazin { get; set; }
        public ObjectId Dimblk { get; set; }
        public ObjectId Dimblk1 { get; set; }
        public ObjectId Dimblk2 { get; set; }
        public double Dimcen { get; set; } = 2.5;
        public Color Dimclrd { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
        public Color Dimclre { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
        public Color Dimclrt { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
        public int Dimdec { get; set; } = 2;
        public double Dimdle { get; set; }
        public double Dimdli { get; set; } = 3.75;
        public char Dimdsep { get; set; } = '.';
        public double Dimexe { get; set; } = 1.25;
        public double Dimexo { get; set; } = 0.625;
        public int Dimfrac { get; set; }
        public double Dimfxlen { get; set; } = 1.0;
        public bool DimfxlenOn { get; set; }
        public double Dimgap { get; set; } = 0.625;
        public double Dimjogang { get; set; } = 0.785398163397448;
        public int Dimjust { get; set; }
        public ObjectId Dimldrblk { get; set; }
        public double Dimlfac { get; set; } = 1.0;
        public bool Dimlim { get; set; }
        public ObjectId Dimltex1 { get; set; }
        public ObjectId Dimltex2 { get; set; }
        public ObjectId Dimltype { get; set; }
        public int Dimlunit { get; set; } = 2;
        public LineWeight Dimlwd { get; set; } = LineWeight.ByBlock;
        public LineWeight Dimlwe { get; set; } = LineWeight.ByBlock;
        public string Dimpost { get; set; } = string.Empty;
        public double Dimrnd { get; set; }
        public bool Dimsah { get; set; }
        public double Dimscale { get; set; } = 1.0;
        public bool Dimsd1 { get; set; }
        public bool Dimsd2 { get; set; }
        public bool Dimse1 { get; set; }
        public bool Dimse2 { get; set; }
        public bool Dimsoxd { get; set; }
        public int Dimtad { get; set; } = 1;
        public int Dimtdec { get; set; } = 2;
        public double Dimtfac { get; set; } = 1.0;
        public int Dimtfill { get; set; }
        public Color Dimtfillclr { get; set; } = Color.FromColorIndex(ColorMethod.ByBlock, 0);
        public bool Dimtih { get; set; }
        public bool Dimtix { get; set; }
        public double Dimtm { get; set; }
        public int Dimtmove { get; set; }
        public bool Dimtofl { get; set; } = true;
        public bool Dimtoh { get; set; }
        public bool Dimtol { get; set; }
        public int Dimtolj { get; set; } = 1;
        public double Dimtp { get; set; }
        public double Dimtsz { get; set; }
        public double Dimtvp { get; set; }
        public ObjectId Dimtxsty { get; set; }
        public double Dimtxt { get; set; } = 2.5;
        public bool Dimtxtdirection { get; set; }
        public int Dimtzin { get; set; } = 8;
        public bool Dimupt { get; set; }
        public int Dimzin { get; set; } = 8;
    }
}
