using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.AcPlant.Database
{
    /// <summary>Helpers over the drawing database (layers, linetypes) and the Plant project database.</summary>
    public static class DatabaseUtils
    {
        /// <summary>The layer of this name; with <paramref name="create"/>, a missing layer is added. Null id when missing otherwise.</summary>
        public static ObjectId GetLayerId(Autodesk.AutoCAD.DatabaseServices.Database db, Transaction tr, string layerName, bool create)
        {
            var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
            if (layers.Has(layerName))
            {
                return layers[layerName];
            }

            if (!create || string.IsNullOrEmpty(layerName))
            {
                return ObjectId.Null;
            }

            layers.UpgradeOpen();
            var layer = new LayerTableRecord { Name = layerName };
            ObjectId layerId = layers.Add(layer);
            tr.AddNewlyCreatedDBObject(layer, true);
            return layerId;
        }

        /// <summary>The linetype of this name loaded in the drawing, or the null id.</summary>
        public static ObjectId GetLineTypeId(Autodesk.AutoCAD.DatabaseServices.Database db, Transaction tr, string lineTypeName)
        {
            var linetypes = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);
            return !string.IsNullOrEmpty(lineTypeName) && linetypes.Has(lineTypeName) ? linetypes[lineTypeName] : ObjectId.Null;
        }

        /// <summary>The name of the layer <paramref name="layerId"/>, or null when it is no layer.</summary>
        public static string GetLayerName(Autodesk.AutoCAD.DatabaseServices.Database db, Transaction tr, ObjectId layerId) =>
            layerId.IsNull ? null : (tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord)?.Name;

        /// <summary>The name of the linetype <paramref name="lineTypeId"/>, or null when it is no linetype.</summary>
        public static string GetLineTypeName(Autodesk.AutoCAD.DatabaseServices.Database db, Transaction tr, ObjectId lineTypeId) =>
            lineTypeId.IsNull ? null : (tr.GetObject(lineTypeId, OpenMode.ForRead) as LinetypeTableRecord)?.Name;

        /// <summary>
        /// Starts editing many rows at once: the changes are kept until
        /// <see cref="PnPDatabaseMultiEditEnd"/>. The returned list collects the ids of the rows
        /// changed meanwhile.
        /// </summary>
        public static PnPRowIdArray PnPDatabaseMultiEditStart(PnPDatabase pnpDatabase)
        {
            pnpDatabase?.StartTransaction();
            return new PnPRowIdArray();
        }

        /// <summary>Ends editing started by <see cref="PnPDatabaseMultiEditStart"/>, committing the changes.</summary>
        public static void PnPDatabaseMultiEditEnd(PnPDatabase pnpDatabase, PnPRowIdArray changedRowIds)
        {
            if (pnpDatabase != null && pnpDatabase.IsInTransaction)
            {
                pnpDatabase.CommitTransaction();
            }
        }

        /// <summary>
        /// A row value read as null (or DBNull) becomes the empty value of the column's type (empty
        /// text, zero, false), so that it compares as an unset property value; <paramref name="changed"/>
        /// tells whether it was replaced.
        /// </summary>
        public static object ConvertNullToObjectPropertyValue(object value, PnPRow row, string propertyName, out bool changed)
        {
            changed = false;
            if (value != null && value != DBNull.Value)
            {
                return value;
            }

            Type type = row?.Table.Columns[propertyName]?.DataType ?? typeof(string);
            changed = true;
            if (type == typeof(string))
            {
                return string.Empty;
            }

            if (type == typeof(bool))
            {
                return false;
            }

            if (type.IsValueType && type != typeof(DateTime) && type != typeof(Guid))
            {
                return Convert.ChangeType(0, type);
            }

            changed = false;
            return value;
        }

        /// <summary>
        /// Makes sure that a drawing a tool wrote to counts as changed, so that it is saved: its
        /// model space is opened for write inside a transaction, which marks the drawing modified.
        /// </summary>
        public static void ForceTouchedDrawingChanged(Autodesk.AutoCAD.ApplicationServices.Document doc, bool isDocAdded)
        {
            if (doc?.Database == null) return;
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                tr.Commit();
            }
        }

        /// <summary>
        /// The names of the line styles (slines) of the active drawing's P&amp;ID styles; with
        /// <paramref name="writeToCommandLine"/>, each is also written to its command line.
        /// </summary>
        public static System.Collections.Specialized.StringCollection GetSLines(bool writeToCommandLine)
        {
            var names = new System.Collections.Specialized.StringCollection();
            Autodesk.AutoCAD.DatabaseServices.Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database;
            if (db == null)
            {
                return names;
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (namedObjects.Contains("Autodesk_PNP"))
                {
                    var pnpDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                    if (pnpDict.Contains("PNP_STYLES"))
                    {
                        var styles = (DBDictionary)tr.GetObject(pnpDict.GetAt("PNP_STYLES"), OpenMode.ForRead);
                        foreach (DBDictionaryEntry entry in styles)
                        {
                            if (tr.GetObject(entry.Value, OpenMode.ForRead) is Autodesk.ProcessPower.Styles.LineStyle lineStyle)
                            {
                                names.Add(lineStyle.Name);
                            }
                        }
                    }
                }

                tr.Commit();
            }

            if (writeToCommandLine)
            {
                foreach (string name in names)
                {
                    EditorHelper.WriteMessage(name);
                }
            }

            return names;
        }
    }
}
