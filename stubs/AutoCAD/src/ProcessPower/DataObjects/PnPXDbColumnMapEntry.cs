// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A local (class) column that shows an external column.</summary>
    public class PnPXDbColumnMapEntry
    {
        public PnPXDbColumnMapEntry(string localColumn, string externalColumn)
        {
            LocalColumn = localColumn;
            ExternalColumn = externalColumn;
        }

        public string LocalColumn { get; }

        public string ExternalColumn { get; }

        public override bool Equals(object obj) => obj is PnPXDbColumnMapEntry other && other.LocalColumn == LocalColumn && other.ExternalColumn == ExternalColumn;

        public override int GetHashCode() => (LocalColumn ?? string.Empty).GetHashCode() ^ (ExternalColumn ?? string.Empty).GetHashCode();
    }
}
