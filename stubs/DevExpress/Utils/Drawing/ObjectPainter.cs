// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Utils.Drawing
{
    /// <summary>Draws one element in its default look.</summary>
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
        }

        public virtual System.Drawing.Rectangle CalcObjectMinBounds(ObjectInfoArgs e) => new System.Drawing.Rectangle(0, 0, 16, 16);

        public static void DrawObject(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs info) { info.Cache = cache; info.Graphics = cache.Graphics; painter.DrawObject(info); }
    }
}
