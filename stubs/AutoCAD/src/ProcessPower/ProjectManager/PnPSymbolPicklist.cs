// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A pick list whose items name a symbol (a column's value chooses the symbol drawn).</summary>
    public class PnPSymbolPicklist : PnPPicklist
    {
        public PnPSymbolPicklist(string name, string style)
            : base(name, name, Project.PicklistSymbol)
        {
            Style = style;
        }

        /// <summary>The style whose symbols the items name.</summary>
        public string Style { get; set; }

        protected override PnPPicklistItem CreateItem(string value, string symbolName) => new PnPSymbolPicklistItem(value, symbolName);
    }
}
