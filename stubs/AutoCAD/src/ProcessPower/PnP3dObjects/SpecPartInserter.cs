// Stand-in for the CAD host's Plant add-on (Autodesk.ProcessPower.PnP3dObjects): the piping part insertion that its part tools and the spec viewer's "insert in model" share; a plain replacement so the plug-ins run without the CAD host.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>
    /// Inserts a part of a spec into the model space of a model drawing: the part of the class whose part family and
    /// size record (its part guid) are given, as a part entity at the point with the spec part's size properties, and
    /// its row in the class table of the project part the drawing belongs to, linked to it, holding the spec part's
    /// values of the columns the class has (its SizeRecordId the part guid, its Spec the spec's name).
    /// </summary>
    internal static class SpecPartInserter
    {
        public static ObjectId Insert(Database database, string specName, string className, string partFamilyId, string sizeRecordId, Point3d position)
        {
            SpecPart specPart = null;
            using (SpecPartReader reader = SpecManager.GetSpecManager().SelectParts(specName, className,
                "[PartFamilyId] = '" + (partFamilyId ?? string.Empty).Replace("'", "''") + "'"))
            {
                while (specPart == null && reader.Next())
                {
                    if (string.Equals(reader.Current.PartGuid, sizeRecordId, StringComparison.OrdinalIgnoreCase))
                    {
                        specPart = reader.Current;
                    }
                }

                if (specPart == null)
                {
                    throw new InvalidSpecPartException("No part " + partFamilyId + "/" + sizeRecordId + " in spec " + specName);
                }

                var part = className == "Pipe" ? new Pipe() : (Part)new PipeInlineAsset();
                part.Position = position;
                return Add(database, specName, specPart, part, null);
            }
        }

        /// <summary>
        /// Adds the part, prepared with its geometry, of the spec part to the drawing's model space, with the spec part's size
        /// properties, and its row in the class table (the spec part's class) of the drawing's project part, linked to it;
        /// <paramref name="values"/> are further values of the row's columns that the class has (e.g. a pipe's Length).
        /// </summary>
        internal static ObjectId Add(Database database, string specName, SpecPart specPart, Part part, System.Collections.Generic.IDictionary<string, object> values)
        {
            string className = specPart.Type;
            DataLinksManager dataLinks = DataLinksManager.OfDrawing(database);
            PnPTable table = dataLinks?.GetPnPDatabase().Tables[className]
                ?? throw new InvalidOperationException("The drawing's project part has no class " + className);

            new PipingObjectAdder(null, database).Add(specPart, part);
            part.PartSizeProperties.PartGuid = specPart.PartGuid;
            part.PartSizeProperties.Spec = specName;
            part.PartSizeProperties.Type = className;
            ObjectId partId;
            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(database.CurrentSpaceId, OpenMode.ForWrite);
                partId = space.AppendEntity(part);
                tr.AddNewlyCreatedDBObject(part, true);
                tr.Commit();
            }

            PnPRow row = table.NewRow();
            table.Rows.Add(row);
            foreach (string name in specPart.PropNames)
            {
                if (!name.StartsWith("PnP", StringComparison.Ordinal) && table.AllColumns.Contains(name))
                {
                    row[name] = specPart.PropValue(name);
                }
            }

            if (table.AllColumns.Contains("SizeRecordId"))
            {
                row["SizeRecordId"] = specPart.PartGuid;
            }

            if (table.AllColumns.Contains("Spec"))
            {
                row["Spec"] = specName;
            }

            foreach (var value in values ?? new System.Collections.Generic.Dictionary<string, object>())
            {
                if (table.AllColumns.Contains(value.Key))
                {
                    row[value.Key] = value.Value;
                }
            }

            dataLinks.Link(partId, row.RowId, dataLinks.GetDrawingId(database));
            return partId;
        }
    }
}
