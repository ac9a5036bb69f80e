// Stand-in for the CAD host's API (Autodesk.AutoCAD.GraphicsInterface): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>Base of everything the host can draw; the stand-in draws nothing, so it has no bounds or draw stream.</summary>
    public class Drawable : Runtime.RXObject
    {
        public virtual ObjectId Id => ObjectId.Null;

        /// <summary>True when the drawable lives in a drawing database.</summary>
        public virtual bool IsPersistent => !Id.IsNull;

        /// <summary>Kind of drawable: the stand-in names its class.</summary>
        public virtual string DrawableType => GetType().Name;

        public virtual Extents3d? Bounds => null;

        public virtual object DrawStream => null;
    }
}
