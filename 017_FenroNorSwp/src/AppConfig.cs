using System.IO;
using System.Xml.Serialization;

namespace FenroNor.Swp
{
    /// <summary>
    /// A program's licensing settings, read from the XML file beside its assembly
    /// (&lt;program&gt;.config.xml): the address of the activation and licence-info server.
    /// Without a file the default points at this machine, where no licence server listens.
    /// </summary>
    [XmlRoot("AppConfig")]
    public class AppConfig
    {
        public const string DefaultServerURL = "http://127.0.0.1:19800/";

        public string ServerURL { get; set; } = DefaultServerURL;

        /// <summary>
        /// Reads the settings from <paramref name="fileName"/>; a missing or unreadable file throws.
        /// </summary>
        public static AppConfig FromXml(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (AppConfig)new XmlSerializer(typeof(AppConfig)).Deserialize(stream);
            }
        }
    }
}
