// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraTreeList
{
    public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);
}
