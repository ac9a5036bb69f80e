/*
 * Stores per-user legend view settings (a name, column widths and sort levels) as XML through
 * XmlSerializer. The serializer needs the parameterless constructors and public setters to rebuild
 * instances. Name, column name and column width become XML attributes, and the two lists become
 * child elements. FromXmlFile reads a settings file, and ToXml writes one to a given path.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;

namespace FenroNor.PluginUtils.Legend
{
    public class ColumnSettings
    {
        private string m_name;
        private int m_width;

        public ColumnSettings() { }

        public ColumnSettings(string name, int width)
        {
            m_name = name;
            m_width = width;
        }

        [XmlAttribute]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        
        [XmlAttribute]
        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }

    }

    public class LegendConfigUserSettings
    {
        private string m_name;
        /// <summary>
        /// Starts as an empty list, so a new settings object can be filled and serialized without
        /// null checks. The setter still lets the whole list be replaced.
        /// </summary>
        private List<ColumnSettings> m_columnsSettings = new List<ColumnSettings>();
        private List<SortLevel> m_sortLevels = new List<SortLevel>();

        public LegendConfigUserSettings()
        {
        }

        public LegendConfigUserSettings(string name)
        {
            Name = name;
        }

        [XmlAttribute]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public List<ColumnSettings> ColumnsSettings
        {
            get { return m_columnsSettings; }
            set { m_columnsSettings = value; }
        }

        public List<SortLevel> SortLevels
        {
            get { return m_sortLevels; }
            set { m_sortLevels = value; }
        }

        /// <summary>
        /// Opens the file read-only. A missing file makes FileStream throw, and XML that doesn't
        /// describe this type makes Deserialize throw InvalidOperationException, so the caller gets
        /// an exception rather than null.
        /// </summary>
        public static LegendConfigUserSettings FromXmlFile(string fileName)
        {
            using (var sr = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {

                XmlSerializer ds = new XmlSerializer(typeof(LegendConfigUserSettings));
                LegendConfigUserSettings instance = ds.Deserialize(sr) as LegendConfigUserSettings;
                sr.Close();
                return instance;
            }
        }

        public void ToXml(string fileName)
        {
            // Makes sure the target folder exists before the stream is opened in it.
            PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));
            // Truncate empties an existing file, so a shorter document leaves no bytes from the
            // previous write. A file that doesn't exist yet is created.
            FileMode fm = File.Exists(fileName) ? FileMode.Truncate : FileMode.Create;
            using (var sw = new FileStream(fileName, fm, FileAccess.Write))
            {
                // GetType() uses the runtime type, so a derived instance writes its own root
                // element, while FromXmlFile reads only this base type.
                XmlSerializer xs = new XmlSerializer(GetType());
                xs.Serialize(sw, this);
                sw.Close();
            }
        } 
    }
}
