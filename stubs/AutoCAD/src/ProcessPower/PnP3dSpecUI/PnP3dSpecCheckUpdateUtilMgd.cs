// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dSpecUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dSpecUI
{
    /// <summary>The spec viewer's "insert in model" helper.</summary>
    public static class PnP3dSpecCheckUpdateUtilMgd
    {
        /// <summary>
        /// Inserts the part of the spec (its part family and size record, at the size) into the model
        /// space of the working drawing, with its row in the drawing's project part. The host asks for
        /// the insertion point; the stand-in has no pointing device and puts the part at the origin.
        /// </summary>
        public static void InsertInModel(string specName, string className, string partFamilyId, string size, string sizeRecordId)
        {
            SpecPartInserter.Insert(HostApplicationServices.WorkingDatabase, specName, className, partFamilyId, sizeRecordId, Point3d.Origin);
        }
    }
}
