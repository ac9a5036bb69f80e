// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>What zooms a picture edit.</summary>
    public enum ZoomingOperationMode { Default, MouseWheel, ControlMouseWheel }
}
