// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraTreeList
{
    /// <summary>What the tree list is busy with.</summary>
    public enum TreeListState { Regular, Editing }
}
