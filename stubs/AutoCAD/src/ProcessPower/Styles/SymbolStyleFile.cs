// Stand-in for the CAD host's Plant add-on: the stand-in's own plain form of a symbol and style drawing file (no drawing file format is rebuilt); a plain replacement so the plug-ins run without the CAD host.
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.TagFormats;

namespace Autodesk.ProcessPower.Styles
{
    /// <summary>
    /// A symbol and style drawing kept as XML: a SymbolStyleDrawing element with a TagFormat element for each tag format
    /// (Name, ClassName, Description, FormatString, FlagValue) and a Style element for each style (Dictionary: PNP_STYLES,
    /// PNP_ANNOTATIONSTYLES or PNP_3DANNOTATIONSTYLES; Type: Style, AssetStyle, AnnotationStyle or LineStyle; Name,
    /// ClassName, Description, SymbolName). Read in, they stand under Autodesk_PNP in the drawing's named objects
    /// dictionary (PNP_TAGFORMAT and the style dictionaries, each by its name).
    /// </summary>
    internal static class SymbolStyleFile
    {
        private const string RootElement = "SymbolStyleDrawing";
        private const string PlantDictionary = "Autodesk_PNP";
        private const string TagFormatDictionary = "PNP_TAGFORMAT";
        private static readonly string[] StyleDictionaries = { "PNP_STYLES", "PNP_ANNOTATIONSTYLES", "PNP_3DANNOTATIONSTYLES" };

        /// <summary>Writes an empty symbol and style drawing (the one a new project's P&amp;ID part gets).</summary>
        internal static void CreateEmpty(string fileName) => new XDocument(new XElement(RootElement)).Save(fileName);

        /// <summary>Reads the tag formats and styles of the file into the drawing, when the file is in this form.</summary>
        internal static void Read(Database db, string fileName)
        {
            XElement root;
            try
            {
                root = XDocument.Load(fileName).Root;
            }
            catch (System.Xml.XmlException)
            {
                return;
            }

            if (root?.Name.LocalName != RootElement)
            {
                return;
            }

            var namedObjects = (DBDictionary)db.Lookup(db.NamedObjectsDictionaryId);
            var plant = new DBDictionary();
            namedObjects.SetAt(PlantDictionary, plant);
            var tagFormats = new DBDictionary();
            plant.SetAt(TagFormatDictionary, tagFormats);
            foreach (string name in StyleDictionaries)
            {
                plant.SetAt(name, new DBDictionary());
            }

            foreach (XElement tag in root.Elements("TagFormat"))
            {
                tagFormats.SetAt((string)tag.Attribute("Name"), new TagFormat
                {
                    Name = (string)tag.Attribute("Name"),
                    ClassName = (string)tag.Attribute("ClassName"),
                    Description = (string)tag.Attribute("Description"),
                    FormatString = (string)tag.Attribute("FormatString"),
                    FlagValue = (int?)tag.Attribute("FlagValue") ?? 0,
                });
            }

            foreach (XElement element in root.Elements("Style"))
            {
                Style style;
                switch ((string)element.Attribute("Type"))
                {
                    case nameof(AssetStyle): style = new AssetStyle(); break;
                    case nameof(AnnotationStyle): style = new AnnotationStyle(); break;
                    case nameof(LineStyle): style = new LineStyle(); break;
                    default: style = new Style(); break;
                }

                style.Name = (string)element.Attribute("Name");
                style.ClassName = (string)element.Attribute("ClassName");
                style.Description = (string)element.Attribute("Description");
                style.SymbolName = (string)element.Attribute("SymbolName");
                var dictionary = (DBDictionary)db.Lookup(plant.GetAt((string)element.Attribute("Dictionary") ?? StyleDictionaries[0]));
                dictionary.SetAt(style.Name, style);
            }
        }

        /// <summary>Writes the drawing's tag formats and styles to the file in this form; false (nothing written) when the drawing holds no Autodesk_PNP dictionary.</summary>
        internal static bool Write(Database db, string fileName)
        {
            var namedObjects = (DBDictionary)db.Lookup(db.NamedObjectsDictionaryId);
            if (!namedObjects.Contains(PlantDictionary))
            {
                return false;
            }

            var plant = (DBDictionary)db.Lookup(namedObjects.GetAt(PlantDictionary));
            var root = new XElement(RootElement);
            foreach (TagFormat tag in Entries(db, plant, TagFormatDictionary).OfType<TagFormat>())
            {
                root.Add(new XElement("TagFormat", new XAttribute("Name", tag.Name ?? string.Empty), new XAttribute("ClassName", tag.ClassName ?? string.Empty),
                    new XAttribute("Description", tag.Description ?? string.Empty), new XAttribute("FormatString", tag.FormatString ?? string.Empty), new XAttribute("FlagValue", tag.FlagValue)));
            }

            foreach (string name in StyleDictionaries)
            {
                foreach (Style style in Entries(db, plant, name).OfType<Style>())
                {
                    root.Add(new XElement("Style", new XAttribute("Dictionary", name), new XAttribute("Type", style.GetType().Name), new XAttribute("Name", style.Name ?? string.Empty),
                        new XAttribute("ClassName", style.ClassName ?? string.Empty), new XAttribute("Description", style.Description ?? string.Empty), new XAttribute("SymbolName", style.SymbolName ?? string.Empty)));
                }
            }

            new XDocument(root).Save(fileName);
            return true;
        }

        private static DBObject[] Entries(Database db, DBDictionary plant, string name) =>
            plant.Contains(name) && db.Lookup(plant.GetAt(name)) is DBDictionary dictionary
                ? dictionary.Select(e => db.Lookup(e.Value)).Where(o => o != null && !o.IsErased).ToArray()
                : new DBObject[0];
    }
}
