// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.XtraEditors
{
    /// <summary>The effect drawn around a form's border (the stand-in draws none).</summary>
    public enum FormBorderEffect { Default, None, Shadow, Glow }
}
