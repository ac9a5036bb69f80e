using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Extensions;

namespace FenroNor.PlantSpecDriven.Utils
{
    /// <summary>The form of GetObjectProperty (by row id) that this plug-in calls: the row read is handed out.</summary>
    internal static class DataLinksManagerOutExtension
    {
        public static string GetObjectProperty(this DataLinksManager dlm, int rowId, string propertyName, out PnPRow row)
        {
            row = null;
            return dlm.GetObjectProperty(rowId, propertyName, ref row);
        }
    }
}
