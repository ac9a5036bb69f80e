// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraEditors
{
    /// <summary>How a lookup's popup filters its rows against the typed text.</summary>
    public enum PopupFilterMode
    {
        Default,
        StartsWith,
        Contains
    }
}
