using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Extensions
{
    /// <summary>
    /// Reads and writes object properties and object types through a part's data links manager,
    /// by row id or by drawing object id.
    /// </summary>
    public static class DataLinksManagerExtension
    {
        /// <summary>The id of a placed object for the row, carrying its global id and class name.</summary>
        public static PlantObjectId RowIdToPlantObjectId(this DataLinksManager dlm, int rowId)
        {
            PnPRow row = dlm.GetPnPDatabase().GetRow(rowId);
            if (row == null)
            {
                return PlantObjectId.Null;
            }

            return new PlantObjectId(rowId, row.RowGuid.ToString(), PlantObjectType.Placed, row.Table.Name);
        }

        /// <summary>The id of the placed object for the drawing object's row, or null when the object is not linked.</summary>
        public static PlantObjectId? ObjectIdToPlantObjectId(this DataLinksManager dlm, ObjectId objectId)
        {
            int rowId = dlm.ObjectIdToRowId(objectId);
            return rowId < 0 ? (PlantObjectId?)null : dlm.RowIdToPlantObjectId(rowId);
        }

        /// <summary>True when the object's class is <paramref name="className"/> or derives from it.</summary>
        public static bool IsObjectOfType(this DataLinksManager dlm, int rowId, string className) => dlm.IsObjectOfType(rowId, className);

        /// <summary>True when the drawing object is linked to a row whose class is <paramref name="className"/> or derives from it.</summary>
        public static bool IsObjectOfType(this DataLinksManager dlm, ObjectId objectId, string className)
        {
            int rowId = dlm.ObjectIdToRowId(objectId);
            return rowId > 0 && dlm.IsObjectOfType(rowId, className);
        }

        /// <summary>
        /// The property value as text (null when the row has no value); the row read is handed back
        /// so that further properties can be read from it. An unknown row or property throws.
        /// </summary>
        public static string GetObjectProperty(this DataLinksManager dlm, int rowId, string propertyName, ref PnPRow row)
        {
            row = GetRow(dlm, rowId);
            object value = row[propertyName];
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }

        public static string GetObjectProperty(this DataLinksManager dlm, ObjectId objectId, string propertyName, out PnPRow row)
        {
            row = null;
            return GetObjectProperty(dlm, dlm.ObjectIdToRowId(objectId), propertyName, ref row);
        }

        /// <summary>Sets the property of the object's row (null clears it). An unknown row or property throws.</summary>
        public static void SetObjectProperty(this DataLinksManager dlm, int rowId, string propertyName, object value)
        {
            GetRow(dlm, rowId).SetPropertyValue(propertyName, value);
        }

        public static void SetObjectProperty(this DataLinksManager dlm, ObjectId objectId, string propertyName, object value)
            => SetObjectProperty(dlm, dlm.ObjectIdToRowId(objectId), propertyName, value);

        private static PnPRow GetRow(DataLinksManager dlm, int rowId)
        {
            return dlm.GetPnPDatabase().GetRow(rowId) ?? throw new ArgumentException("No object with row id " + rowId, nameof(rowId));
        }

        /// <summary>Id of the project drawing that holds the row's first linked object, or -1.</summary>
        public static int GetObjectDrawing(this int rowId, DataLinksManager dlm) => dlm.GetObjectDrawing(rowId);

        /// <summary>The property value of a row already read, as text (null when it has no value).</summary>
        public static string GetObjectProperty(this DataLinksManager dlm, PnPRow row, string propertyName)
        {
            object value = row[propertyName];
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }

        /// <summary>True when the object's row class is <paramref name="className"/> or derives from it.</summary>
        public static bool IsObjectOfType(this DataLinksManager dlm, PlantObjectId plantObjectId, string className) =>
            dlm.IsObjectOfType((int)plantObjectId.RowId, className);

        /// <summary>The drawing object linked to the plant object's row, or ObjectId.Null.</summary>
        public static ObjectId PlantObjectIdToObjectId(this DataLinksManager dlm, PlantObjectId plantObjectId) =>
            dlm.RowIdToObjectId((int)plantObjectId.RowId);

        /// <summary>The row's Size as a number, or null when it has none or it is not numeric.</summary>
        public static double? GetSizeProperty(this DataLinksManager dlm, int rowId)
        {
            if (!dlm.HasProperty(rowId, "Size")) return null;
            object value = GetRow(dlm, rowId)["Size"];
            return value != null && value != DBNull.Value && double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double size) ? size : (double?)null;
        }
    }
}
