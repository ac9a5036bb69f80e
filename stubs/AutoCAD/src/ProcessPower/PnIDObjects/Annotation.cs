// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnIDObjects
{
    /// <summary>A P&amp;ID annotation (tag, label): a block whose attributes show properties of the object it annotates.</summary>
    public class Annotation : BlockReference
    {
        public Annotation(Point3d position, ObjectId blockTableRecord)
            : base(position, blockTableRecord)
        {
        }

        /// <summary>The object the annotation shows.</summary>
        public ObjectId AnnotatedObjectId { get; set; }
    }
}
