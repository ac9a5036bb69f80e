using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantLinkCommon
{
    /// <summary>
    /// An object which contains MS SQL connection parameters
    /// </summary>
    public class MsSqlConnectionSettings
    {
        /// <summary>
        /// An instance of an object that describes MS SQL Database link file (.udl)
        /// </summary>
        public class DatabaseLink
        {
            /// <summary>
            /// A collection of settings elements
            /// </summary>
            [XmlElement("Parameter")]
            public List<DatabaseLinkParameter> parameters;
        }

        /// <summary>
        /// An instance of an object that describes settings element
        /// </summary>
        public class DatabaseLinkParameter
        {
            /// <summary>
            /// A settings name
            /// </summary>
            [XmlElement("Name")]
            public string name;

            /// <summary>
            /// A settings value
            /// </summary>
            [XmlElement("Value")]
            public string value;
        }

        private string _dataSource = "";
        /// <summary>
        /// Database server
        /// </summary>
        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        private bool _integratedSequrity = true;
        /// <summary>
        /// Use Windows Authentication
        /// </summary>
        public bool IntegratedSequrity
        {
            get { return _integratedSequrity; }
            set { _integratedSequrity = value; }
        }

        private string _initialCatalog = "";
        /// <summary>
        /// Database name
        /// </summary>
        public string InitialCatalog
        {
            get { return _initialCatalog; }
            set { _initialCatalog = value; }
        }

        private bool _grantPublcRole = true;
        /// <summary>
        /// Grants access for "public" database role
        /// </summary>
        public bool GrantPublcRole
        {
            get { return _grantPublcRole; }
            set { _grantPublcRole = value; }
        }

        /// <summary>
        /// Any failure while reading, including a missing file, malformed XML or a missing
        /// parameter, is rethrown as InvalidDataException naming the path; the original exception
        /// is not kept as the inner exception.
        /// </summary>
        public MsSqlConnectionSettings(string path)
        {
            try
            {
                using(Stream linkFileStream = File.OpenRead(path))
                {
                    // The element names Parameter, Name and Value must match the file exactly, or
                    // the list or its fields stay null.
                    XmlSerializer serializer = new XmlSerializer(typeof(DatabaseLink));
                    DatabaseLink link = (DatabaseLink) serializer.Deserialize(linkFileStream);
                    // FirstOrDefault returns null when a name is absent, so reading .value throws
                    // and the catch turns it into InvalidDataException. All four names must be
                    // present.
                    InitialCatalog = (from item in link.parameters where item.name.Equals("Initial Catalog") select item).FirstOrDefault().value;
                    DataSource = (from item in link.parameters where item.name.Equals("Data Source") select item).FirstOrDefault().value;
                    // A value that does not parse as a boolean sets the field to false through the
                    // out argument, so the default of true holds only when the file was never
                    // read.
                    Boolean.TryParse((from item in link.parameters where item.name.Equals("Integrated Security") select item).FirstOrDefault().value, out _integratedSequrity);
                    Boolean.TryParse((from item in link.parameters where item.name.Equals("GrantPublicRole") select item).FirstOrDefault().value, out _grantPublcRole);
                }
            }
            catch
            {
                throw new InvalidDataException(string.Format("File {0} is not MS SQL connection settings", path));
            }
        }

        /// <summary>
        /// Converts MS SQL connection settings to ADO.NET connection string
        /// </summary>
        /// <returns>ADO.NET connection string</returns>
        public override string ToString()
        {
            // Example: server S and database D give "Provider=SQLOLEDB.1;Data Source=S;Initial
            // Catalog=D;Integrated Security=SSPI;". GrantPublcRole is not part of the string.
            string connectionString = "Provider=SQLOLEDB.1;" +
                                      string.Format("Data Source={0};", DataSource) +
                                      string.Format("Initial Catalog={0};", InitialCatalog);
            // Windows sign-in gives "SSPI", otherwise "False".
            string security = IntegratedSequrity ? "SSPI" : "False";
            connectionString += string.Format("Integrated Security={0};", security);
            return connectionString;
        }
    }
}
