// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraReports.UI
{
    /// <summary>A group header or footer band; the level is the nesting depth of its group.</summary>
    public abstract class GroupBand : Band
    {
        public int Level { get; set; }
    }
}
