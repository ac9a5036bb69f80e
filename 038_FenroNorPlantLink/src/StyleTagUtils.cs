using Autodesk.AutoCAD.DatabaseServices;

namespace FenroNor.PlantLink
{
    /// <summary>Reads the P&amp;ID styles of a drawing (dictionary Autodesk_PNP/PNP_STYLES of its named objects).</summary>
    internal static class StyleTagUtils
    {
        /// <summary>The dictionary of the drawing's P&amp;ID styles by name; an empty one when the drawing has none.</summary>
        internal static DBDictionary GetPIDStylesDictionary(Database db, Transaction tr)
        {
            DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
            if (!namedObjects.Contains("Autodesk_PNP"))
            {
                return new DBDictionary();
            }

            DBDictionary pnpDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
            return pnpDict.Contains("PNP_STYLES")
                ? (DBDictionary)tr.GetObject(pnpDict.GetAt("PNP_STYLES"), OpenMode.ForRead)
                : new DBDictionary();
        }
    }
}
