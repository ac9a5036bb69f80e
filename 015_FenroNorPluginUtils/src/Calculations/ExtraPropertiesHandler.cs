/*
 * Reads drawing-side attributes of a data row (colour, layer and layer state, linetype,
 * lineweight, scale, first hyperlink, transparency, linetype scale) from the AutoCAD entity that
 * the row is linked to. GetPropertyType turns a property name into an ExtraProperties member.
 * GetProperty rejects the members that are not read from an entity and passes the rest to
 * GetProperty_FromEntity. That method locks the document and opens a transaction. It takes the
 * first live entity linked to the row id and picks the value with a switch on the property. When
 * no entity, layer record or scale applies, the result is null.
 */
namespace FenroNor.PluginUtils.Calculations {
    using System;
    using System.Windows.Forms;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.PnIDObjects;
    using Autodesk.ProcessPower.ProjectManager;
    using log4net;
    using PlantProjectConfig.Configs.CalculationConfig.Enums;

    public class ExtraPropertiesHandler
    {
		/// <summary>
		/// Expression-bodied, so the logger is fetched from the helper on every access rather than
		/// cached in a field.
		/// </summary>
		private static ILog Log => PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// Scans every enum value in declaration order and compares its Name(true) to the given
		/// name with an ordinal, case-sensitive comparison, so "layer" does not match "Layer". The
		/// first match wins, and null means the name is not an extra property, which callers treat
		/// as "look elsewhere".
		/// </summary>
		public static ExtraProperties? GetPropertyType(string propertyName)
        {
            foreach (var item in Enum.GetValues(typeof(ExtraProperties)))
            {
                if (string.Equals(((ExtraProperties) item).Name(true), propertyName))
                {
                    return (ExtraProperties?) item;
                }
            }

            return null;
        }

        /// <summary>
        /// GraphicalStyleName and default-value properties are not read from the entity; for them this
        /// logs an error and returns null instead of throwing.
        /// </summary>
        public static object GetProperty(Project project, Document document, int rowId, ExtraProperties property)
        {
            object result = null;
            var dataLinksManager = project.DataLinksManager;
            if (property != ExtraProperties.GraphicalStyleName &&
                !property.IsDefaultValueProperty())
            {
                result = GetProperty_FromEntity(project, document, rowId, property);
            }
            else
            {
                Log.Error("Unsupported property \"" + property.Name(false) + "\" used");
            }

            return result;
        }

        /// <summary>
        /// Maps the row id to its linked plant object ids and uses only the first one that resolves
        /// to a valid, non-erased Entity; later ids are ignored. Returns a boxed value, or null
        /// when the id list is null, no entity is found or the entity lacks the requested data.
        /// </summary>
        public static object GetProperty_FromEntity(Project project, Document document, int rowId,
            ExtraProperties property)
        {
            object result = null;
            var dataLinksManager = project.DataLinksManager;
            var ppObjectIds = dataLinksManager.FindAcPpObjectIds(rowId);
            if (ppObjectIds != null && ppObjectIds.Count >= 0)
            {
                // Both the lock and the transaction are released by their using blocks, even when
                // the switch below throws.
                using (document.LockDocument())
                {
                    var dwg = document.Database;
                    using (var trans = dwg.TransactionManager.StartTransaction())
                    {
                        Entity entity = null;
                        foreach (PpObjectId ppObjectId in ppObjectIds)
                        {
                            if (!ppObjectId.IsNull)
                            {
                                var id = dataLinksManager.MakeAcDbObjectId(ppObjectId);
                                // IsEffectivelyErased also skips objects that are not erased
                                // themselves but whose owner is, so ids that point at deleted
                                // geometry are passed over.
                                if (id.IsValid && !id.IsErased && !id.IsEffectivelyErased)
                                {
                                    // The as-cast yields null for non-entity objects, and the loop
                                    // then moves on to the next id instead of stopping.
                                    entity = trans.GetObject(id, OpenMode.ForRead) as Entity;
                                    if (entity != null)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // With no usable entity, the switch is skipped, the transaction is still
                        // committed and null is returned.
                        if (entity != null)
                        {
                            switch (property)
                            {
                                case ExtraProperties.ColorIndex:
                                    result = entity.ColorIndex;
                                    break;
                                case ExtraProperties.Layer:
                                    result = entity.Layer;
                                    break;
                                case ExtraProperties.LayerIsVisible:
                                case ExtraProperties.LayerIsOff:
                                case ExtraProperties.LayerIsFrozen:
                                case ExtraProperties.LayerIsLocked:
                                    // The four layer-state cases share one lookup of the entity's
                                    // layer record by name. A blank layer name, or a name missing
                                    // from the layer table, leaves the result null rather than
                                    // false.
                                    LayerTableRecord layerTableRecord = null;
                                    var layerName = entity.Layer;
                                    if (!string.IsNullOrWhiteSpace(layerName))
                                    {
                                        var layerTable =
                                          (LayerTable) trans.GetObject(dwg.LayerTableId, OpenMode.ForRead);

                                        if (layerTable.Has(layerName))
                                        {
                                            layerTableRecord =
                                                trans.GetObject(layerTable[layerName], OpenMode.ForRead) as
                                                    LayerTableRecord;
                                        }
                                    }

                                    if (layerTableRecord != null)
                                    {
                                        switch (property)
                                        {
                                            case ExtraProperties.LayerIsVisible:
                                                // Visible needs all three flags clear, for example a
                                                // layer that is on but frozen gives false.
                                                result = !layerTableRecord.IsOff
                                                         && !layerTableRecord.IsFrozen
                                                         && !layerTableRecord.IsHidden;
                                                break;
                                            case ExtraProperties.LayerIsOff:
                                                result = layerTableRecord.IsOff;
                                                break;
                                            case ExtraProperties.LayerIsFrozen:
                                                result = layerTableRecord.IsFrozen;
                                                break;
                                            case ExtraProperties.LayerIsLocked:
                                                result = layerTableRecord.IsLocked;
                                                break;
                                        }
                                    }

                                    break;
                                case ExtraProperties.LineType:
                                    result = entity.Linetype;
                                    break;
                                case ExtraProperties.LineWeight:
                                    result = entity.LineWeight;
                                    break;
                                case ExtraProperties.ScaleX:
                                case ExtraProperties.ScaleY:
                                case ExtraProperties.ScaleZ:
                                {
                                    // Nullable, so an entity that is neither a BlockReference nor
                                    // an Asset leaves the result null instead of reporting a
                                    // default scale.
                                    Scale3d? scale3D = null;
                                    // BlockReference is tested first, so an entity that matches
                                    // both patterns takes its factors from the BlockReference
                                    // branch.
                                    if (entity is BlockReference br)
                                    {
                                        scale3D = br.ScaleFactors;
                                    }
                                    else if (entity is Asset asset)
                                    {
                                        scale3D = asset.ScaleFactors;
                                    }

                                    if (scale3D != null)
                                    {
                                        if (property == ExtraProperties.ScaleX)
                                        {
                                            result = scale3D.Value.X;
                                        }
                                        else if (property == ExtraProperties.ScaleY)
                                        {
                                            result = scale3D.Value.Y;
                                        }
                                        else if (property == ExtraProperties.ScaleZ)
                                        {
                                            result = scale3D.Value.Z;
                                        }
                                    }

                                    break;
                                }
                                case ExtraProperties.HyperlinkUrl:
                                    // Only the first hyperlink is read. Its Name is taken as the
                                    // URL, and the HyperlinkText case below takes its Description.
                                    // An entity without hyperlinks gives null.
                                    if (entity.Hyperlinks.Count > 0)
                                    {
                                        result = entity.Hyperlinks[0].Name;
                                    }

                                    break;
                                case ExtraProperties.HyperlinkText:
                                    if (entity.Hyperlinks.Count > 0)
                                    {
                                        result = entity.Hyperlinks[0].Description;
                                    }

                                    break;
                                case ExtraProperties.Transparency:
                                    // Returned as the AutoCAD Transparency value boxed, not as a
                                    // plain number.
                                    result = entity.Transparency;
                                    break;
                                case ExtraProperties.LineTypeScale:
                                    result = entity.LinetypeScale;
                                    break;
                                // Any member without a case here throws. The exception leaves
                                // through the using blocks, which dispose the transaction without
                                // a commit and release the document lock.
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }

                        // Only read access took place, so the commit just ends the transaction;
                        // nothing in the drawing is changed.
                        trans.Commit();
                    }
                }
            }

            return result;
        }
    }
}
