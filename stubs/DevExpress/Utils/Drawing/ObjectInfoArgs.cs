// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Utils.Drawing
{
    /// <summary>What a painter draws: the state of one painted element.</summary>
    public class ObjectInfoArgs
    {
        public System.Drawing.Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
        public System.Drawing.Graphics Graphics { get; set; }
        public GraphicsCache Cache { get; set; }
    }
}
