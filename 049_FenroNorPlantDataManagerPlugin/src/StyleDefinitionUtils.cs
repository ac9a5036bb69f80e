using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Styles;
using FenroNor.ElriTor.StyleDefinition;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Reads the symbol styles that a project's symbol and style drawing holds (dictionary
    /// Autodesk_PNP/PNP_STYLES of its named objects) as P&amp;ID style definitions.
    /// </summary>
    internal static class StyleDefinitionUtils
    {
        /// <summary>
        /// Returns an empty list when the drawing has no Autodesk_PNP or no PNP_STYLES dictionary.
        /// </summary>
        internal static List<PIDStyleDefinition> GetStyleDefinitions(Database db)
        {
            var definitions = new List<PIDStyleDefinition>();
            // The transaction is only read from and is never committed; disposing it also ends it
            // on the early returns.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary namedObjects = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!namedObjects.Contains("Autodesk_PNP"))
                {
                    return definitions;
                }

                DBDictionary pnpDict = (DBDictionary)tr.GetObject(namedObjects.GetAt("Autodesk_PNP"), OpenMode.ForRead);
                if (!pnpDict.Contains("PNP_STYLES"))
                {
                    return definitions;
                }

                DBDictionary styleDict = (DBDictionary)tr.GetObject(pnpDict.GetAt("PNP_STYLES"), OpenMode.ForRead);
                foreach (DBDictionaryEntry entry in styleDict)
                {
                    // Entries that are not styles are skipped.
                    if (tr.GetObject(entry.Value, OpenMode.ForRead, false) is Style style)
                    {
                        definitions.Add(new PIDStyleDefinition(style.ClassName, style.Name, style.SymbolName));
                    }
                }
            }

            return definitions;
        }
    }
}
