// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnIDObjects
{
    public static class AnnotationUtils
    {
        /// <summary>Whether the drawing object is a P&amp;ID annotation.</summary>
        public static bool IsAnnotation(ObjectId objectId)
        {
            if (objectId.IsNull || objectId.Database == null) return false;
            using (Transaction tr = objectId.Database.TransactionManager.StartTransaction())
            {
                bool isAnnotation = tr.GetObject(objectId, OpenMode.ForRead) is Annotation;
                tr.Commit();
                return isAnnotation;
            }
        }

        /// <summary>Redraws the annotation after its attributes changed.</summary>
        public static void Refresh(ObjectId objectId)
        {
            if (!IsAnnotation(objectId)) return;
            using (Transaction tr = objectId.Database.TransactionManager.StartTransaction())
            {
                ((Entity)tr.GetObject(objectId, OpenMode.ForWrite)).RecordGraphicsModified(true);
                tr.Commit();
            }
        }
    }
}
