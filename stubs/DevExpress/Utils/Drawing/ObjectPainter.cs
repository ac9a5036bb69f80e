// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Utils.Drawing
{
    /// <summary>Draws one element in its default look.</summary>
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
        }
    }
}
