// Stand-in for the CAD host's API (Autodesk.AutoCAD.GraphicsInterface): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>Temporary graphics drawn over the drawing in the given viewports (the stand-in keeps the list; it draws nothing).</summary>
    public class TransientManager
    {
        private readonly List<object> _transients = new List<object>();

        private TransientManager()
        {
        }

        public static TransientManager CurrentTransientManager { get; } = new TransientManager();

        public bool AddTransient(object drawable, TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers)
        {
            _transients.Add(drawable);
            return true;
        }

        public bool EraseTransient(object drawable, IntegerCollection viewportNumbers) => _transients.Remove(drawable);

        public void UpdateTransient(object drawable, IntegerCollection viewportNumbers)
        {
        }
    }
}
