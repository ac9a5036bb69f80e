// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A named record of a symbol table (block, layer, linetype …).</summary>
    public class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }
}
