/*
 * Reads a settings object from an XML file through XmlSerializer, opening the file read-only.
 */
using FenroNor.PlantToolLogger;
using System.IO;
using System.Xml.Serialization;
using log4net;
using log4net.Repository.Hierarchy;


namespace FenroNor.PlantSync
{
	public class CommonSettings
	{
		public static CommonSettings FromXmlFile(string fileName)
		{
			using (FileStream xmlStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				XmlSerializer x = new XmlSerializer(typeof(CommonSettings));
				// Malformed XML makes Deserialize throw, and the using block still disposes the
				// stream.
				var result = x.Deserialize(xmlStream) as CommonSettings;
				xmlStream.Close();
				return result;
			}
		}
	}
}
