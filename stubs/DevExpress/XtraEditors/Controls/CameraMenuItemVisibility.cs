// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>When a picture editor offers to take a picture with a camera in its context menu.</summary>
    public enum CameraMenuItemVisibility
    {
        Auto,
        Always,
        Never
    }
}
