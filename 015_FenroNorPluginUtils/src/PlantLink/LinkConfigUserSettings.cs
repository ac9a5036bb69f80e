/*
 * Holds per-user display settings for a link configuration: a name, column widths and sort levels.
 * These are saved to and loaded from XML with XmlSerializer. Name and Width are written as
 * attributes and the two lists as child elements. XmlSerializer needs the parameterless
 * constructors.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Sort;

namespace FenroNor.PluginUtils.PlantLink
{
    public class ColumnSettings
    {
        private string m_name;
        private int m_width;

        public ColumnSettings()
        {

        }

        public ColumnSettings(string name, int width)
        {
            m_name = name;
            m_width = width;
        }

        [XmlAttribute()]
        public string Name
        {
            get { return m_name;}
            set { m_name = value;}
        }

        [XmlAttribute()]
        public int Width
        {
            get { return m_width;}
            set { m_width = value;}
        }
    }

    public class LinkConfigUserSettings
    {
        private string m_name;
        /// <summary>
        /// Both lists start empty, so a new instance serializes with empty collections rather than
        /// missing ones.
        /// </summary>
        private List<ColumnSettings> m_columnsSettings = new List<ColumnSettings>();
        private List<SortLevel> m_sortLevels = new List<SortLevel>();

        #region Constructor

        public LinkConfigUserSettings()
        {
            
        }

        public LinkConfigUserSettings(string name)
        {
            Name = name;
        }
        #endregion

        [System.Xml.Serialization.XmlAttribute()]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public List<ColumnSettings> ColumnsSettings
        {
            get => m_columnsSettings;
            set => m_columnsSettings = value;
        }

        public List<SortLevel> SortLevels
        {
            get => m_sortLevels;
            set => m_sortLevels = value;
        }

        #region Serzialization/deserialization

        /// <summary>
        /// !!!NEEDS VALID FILE TO LOAD OTHERWISE EXCEPTION WILL BE THROWN!!!
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static LinkConfigUserSettings FromXmlFile(string fileName)
        {
            // FileMode.Open throws when the file is missing, and Deserialize throws
            // InvalidOperationException for malformed or mismatched XML.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LinkConfigUserSettings));
                LinkConfigUserSettings result = serializer.Deserialize(fs) as LinkConfigUserSettings;
                fs.Close();
                return result;
            }
        }

        public void ToXml(string fileName)
        {
            // The target folder is passed to PathHelper.AssurePathExist before the file is opened.
            PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));

            // An existing file is truncated so shorter output leaves no trailing bytes of the old
            // content; otherwise CreateNew makes the file.
            FileMode mode = File.Exists(fileName) ? FileMode.Truncate : FileMode.CreateNew;
            using (FileStream fs = new FileStream(fileName, mode, FileAccess.Write))
            {
                // The runtime type is serialized, so a derived instance is written with its own
                // members.
                var serializer = new XmlSerializer(GetType());
                serializer.Serialize(fs, this);
                fs.Close();
            }
        }
        #endregion
    }
}
