// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager.SymbolPicklists): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager.SymbolPicklists
{
    /// <summary>Names the symbol pick list of a class's column.</summary>
    public static class PnPSymbolPicklistHelper
    {
        public static string GetPicklistName(string className, string columnName) => className + "." + columnName;
    }
}
