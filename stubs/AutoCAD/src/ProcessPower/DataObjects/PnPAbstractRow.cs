// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A row of a Plant data table: its row id and its values by column name.</summary>
    public abstract class PnPAbstractRow
    {
        public abstract int RowId { get; }

        public abstract object this[string columnName] { get; set; }
    }
}
