using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.PlantReporterCommon.Revisions
{
	/// <summary>
	/// Stores generic parameters to connect to a database in XML format
	/// </summary>
	[XmlRoot(ElementName="DatabaseLink")]
	public class DatabaseLink
	{
		/// <summary>
		/// List of parameters to use to connect
		/// </summary>
		[XmlElement("Parameter")]
		public List<DatabaseLinkParameter> parameters;
	}

	/// <summary>
	/// Base class for stored parameter in XML
	/// </summary>
	public class DatabaseLinkParameter
	{
		/// <summary>
		/// Parameter Name
		/// </summary>
		[XmlElement("Name")]
		public string name;
		/// <summary>
		/// Holds any object, so the XmlSerializer can only write and read back values of types it
		/// knows at construction; the read value is not guaranteed to keep its original type.
		/// </summary>
		[XmlElement("Value")]
		public object value;
	}

	/// <summary>
	/// Allows to store XML data on how to connect to a database
	/// </summary>
	public class DataLink:IEnumerable<DatabaseLinkParameter>
	{
		// DB link internal structure
		private DatabaseLink DBLink = new DatabaseLink();

		/// <summary>
		/// Reads XMLfile from path
		/// </summary>
		public static DataLink FromXmlFile(string path)
		{
			// The parameters list starts null and is only filled by deserialization, so
			// SetParameter, GetParameter, Add and enumeration on a new DataLink fail until a file
			// has been read.
			DataLink retVal = new DataLink();
			XmlSerializer xmls = new XmlSerializer(typeof(DatabaseLink));
			using (Stream s = File.OpenRead(path))
				retVal.DBLink = (DatabaseLink)xmls.Deserialize(s);
			return retVal;
		}

		/// <summary>
		/// Writes XML File to disk
		/// </summary>
		/// <param name="path">Path to write file</param>
		public void ToXmlFile(string path)
		{
			XmlSerializer xmls = new XmlSerializer(typeof(DatabaseLink));
			// Create truncates an existing file, so no old tail bytes remain after the new XML.
			using (Stream s = File.Create(path))
				xmls.Serialize(s, DBLink);
		}

		/// <summary>
		/// Sets a parameter for the DB link
		/// </summary>
		public void SetParameter(string name, object value)
		{
			// Names are compared with ordinal, case-sensitive equality; only the first match is
			// updated, so duplicates read from a file stay untouched.
			DatabaseLinkParameter dblp = (from p in DBLink.parameters where p.name == name select p).FirstOrDefault();
			if (dblp != null)
			{
				dblp.value = value;
				return;
			}
			dblp = new DatabaseLinkParameter() { name = name, value = value };
			DBLink.parameters.Add(dblp);
		}

		/// <summary>
		/// Gets a parameter that was stored
		/// </summary>
		public object GetParameter(string name)
		{
			return (from p in DBLink.parameters where p.name == name select p).FirstOrDefault()?.value;
		}
		#region IEnumerable<DatabaseLinkParameter> Members

		public IEnumerator<DatabaseLinkParameter> GetEnumerator()
		{
			return DBLink.parameters.GetEnumerator();
		}

		/// <summary>
		/// Adds a parameter to the structure
		/// </summary>
		public void Add(object o)
		{
			// Objects of any other type are dropped silently, with no exception.
			if (o is DatabaseLinkParameter)
			{
				DBLink.parameters.Add(o as DatabaseLinkParameter);
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return DBLink.parameters.GetEnumerator();
		}
		#endregion
	}
}
