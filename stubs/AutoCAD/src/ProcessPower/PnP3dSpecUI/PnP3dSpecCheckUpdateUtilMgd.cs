// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dSpecUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dSpecUI
{
    /// <summary>The spec viewer's "insert in model" helper.</summary>
    public static class PnP3dSpecCheckUpdateUtilMgd
    {
        /// <summary>
        /// Inserts the part of the spec (its part family and size record, at the size) into the model
        /// space of the working drawing. The host asks for the insertion point; the stand-in has no
        /// pointing device and puts the part at the origin, with the spec part's properties.
        /// </summary>
        public static void InsertInModel(string specName, string className, string partFamilyId, string size, string sizeRecordId)
        {
            SpecPart specPart;
            using (SpecPartReader reader = SpecManager.GetSpecManager().SelectParts(specName, className,
                "[PartFamilyId] = '" + (partFamilyId ?? string.Empty).Replace("'", "''") + "' AND [SizeRecordId] = '" + (sizeRecordId ?? string.Empty).Replace("'", "''") + "'"))
            {
                specPart = reader.Next() ? reader.Current : null;
                if (specPart == null)
                {
                    throw new InvalidSpecPartException("No part " + partFamilyId + "/" + sizeRecordId + " of size " + size + " in spec " + specName);
                }

                Database database = HostApplicationServices.WorkingDatabase;
                using (Transaction tr = database.TransactionManager.StartTransaction())
                {
                    var part = className == "Pipe" ? new Pipe() : (Part)new PipeInlineAsset();
                    new PipingObjectAdder(null, database).Add(specPart, part);
                    part.PartSizeProperties.Spec = specName;
                    part.PartSizeProperties.Type = className;
                    var space = (BlockTableRecord)tr.GetObject(database.CurrentSpaceId, OpenMode.ForWrite);
                    space.AppendEntity(part);
                    tr.AddNewlyCreatedDBObject(part, true);
                    tr.Commit();
                }
            }
        }
    }
}
