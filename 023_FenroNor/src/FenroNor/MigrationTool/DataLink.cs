/*
 * Reads and writes a list of name/value parameters held in an XML file whose root is DatabaseLink,
 * with repeated Parameter elements that each hold a Name and a Value. FromXmlFile replaces the
 * private DatabaseLink with the deserialized one. Lookups and updates act on its parameter list,
 * and ToXmlFile writes the same shape back, so a loaded file can be edited and saved under another
 * path.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.MigrationTool
{
    /// <summary>
    /// Save/Load database link parameters from XML files
    /// </summary>
    public class DataLink : IEnumerable<DatabaseLinkParameter>
    {
        public static DataLink FromXmlFile(string path)
        {
            DataLink result = new DataLink();
            using (Stream streamReader = File.OpenRead(path))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DatabaseLink));
                result.DBLink = (DatabaseLink)serializer.Deserialize(streamReader);
            }
            return result;
        }
        public void ToXmlFile(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DatabaseLink));
            using (Stream writeStreamReader = File.Create(path))
            {
                serializer.Serialize(writeStreamReader, DBLink);
            }
        }
        /// <summary>
        /// Updates the first parameter with a matching name, or appends a new one when none
        /// matches, so this method never adds a second entry for a name already present.
        /// </summary>
        public void SetParameter(string name, object value)
        {
            DatabaseLinkParameter parameter = DBLink.parameters.Where(p => p.name == name).FirstOrDefault();
            if (parameter != null)
            {
                parameter.value = value;
                return;
            }
            parameter = new DatabaseLinkParameter();
            parameter.name = name;
            parameter.value = value;
            DBLink.parameters.Add(parameter);
        }
        /// <summary>
        /// The name must exist; otherwise FirstOrDefault yields null and reading value throws
        /// NullReferenceException.
        /// </summary>
        public object GetParameter(string name)
        {
            return DBLink.parameters.Where(p => p.name == name).FirstOrDefault().value;
        }
        public IEnumerator<DatabaseLinkParameter> GetEnumerator()
        {
            return DBLink.parameters.GetEnumerator();
        }
        /// <summary>
        /// Together with IEnumerable, this lets collection initializer syntax add parameters;
        /// objects of any other type are dropped without error.
        /// </summary>
        public void Add(object o)
        {
            if (o is DatabaseLinkParameter)
                DBLink.parameters.Add(o as DatabaseLinkParameter);
        }
        // Explicit implementation for nongeneric interface
        IEnumerator IEnumerable.GetEnumerator()
        {
            return DBLink.parameters.GetEnumerator();
        }

        private DatabaseLink DBLink = new DatabaseLink();
    }

    [XmlRoot(ElementName = "DatabaseLink")]
    public class DatabaseLink
    {
        [XmlElement(ElementName = "Parameter")]
        public List<DatabaseLinkParameter> parameters = new List<DatabaseLinkParameter>();
    }

    public class DatabaseLinkParameter
    {
        [XmlElement(ElementName = "Name")]
        public string name;

        [XmlElement(ElementName = "Value")]
        public object value;
    }
}
