using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.TagFormats;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Reads the tag formats that a project's symbol and style drawing holds (dictionary
    /// Autodesk_PNP/PNP_TAGFORMAT of its named objects).
    /// </summary>
    internal static class StyleTagUtils
    {
        /// <summary>
        /// Returns an empty list when the drawing has no Autodesk_PNP or no PNP_TAGFORMAT
        /// dictionary.
        /// </summary>
        internal static List<TagFormat> GetTagFormats(Database db)
        {
            var tagFormats = new List<TagFormat>();
            // The transaction is only read from and is never committed.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!namedObjects.Contains("Autodesk_PNP"))
                {
                    return tagFormats;
                }

                DBDictionary pnpDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                if (!pnpDict.Contains("PNP_TAGFORMAT"))
                {
                    return tagFormats;
                }

                DBDictionary tagFormatDict = (DBDictionary)tr.GetObject(pnpDict.GetAt("PNP_TAGFORMAT"), OpenMode.ForRead);
                foreach (DBDictionaryEntry entry in tagFormatDict)
                {
                    // Entries that are not tag formats are skipped.
                    if (tr.GetObject(entry.Value, OpenMode.ForRead, false) is TagFormat tagFormat)
                    {
                        tagFormats.Add(tagFormat);
                    }
                }
            }

            return tagFormats;
        }
    }
}
