// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>An item of a symbol pick list: a value and the symbol it stands for.</summary>
    public class PnPSymbolPicklistItem : PnPPicklistItem
    {
        public PnPSymbolPicklistItem(string value, string symbolName)
            : base(value, symbolName)
        {
            SymbolName = symbolName;
        }

        public string SymbolName { get; set; }
    }
}
