// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Autodesk.ProcessPower.P3dConnectionManager
{
    /// <summary>
    /// The piping connection rules of a project, read from DefaultConnectorsConfig.xml in the
    /// project folder when it is there: a ConnectorsConfiguration element (Name attribute,
    /// Description and ConnectPipeToBendWithWeld elements) with Joints/Joint elements.
    /// </summary>
    public class ConnectionManager
    {
        public const string ConfigFileName = "DefaultConnectorsConfig.xml";

        internal ConnectionManager(string projectFolder)
        {
            string fileName = Path.Combine(projectFolder, ConfigFileName);
            if (!File.Exists(fileName))
            {
                return;
            }

            XElement root = XDocument.Load(fileName).Root;
            Config.JointsConfiguration.Name = (string)root.Attribute("Name");
            Config.JointsConfiguration.Description = (string)root.Element("Description");
            Config.JointsConfiguration.ConnectPipeToBendWithWeld = (bool?)root.Element("ConnectPipeToBendWithWeld") ?? false;
            var serializer = new XmlSerializer(typeof(P3dJoint), new XmlRootAttribute("Joint"));
            foreach (XElement joint in root.Element("Joints")?.Elements("Joint") ?? new XElement[0])
            {
                using (var reader = joint.CreateReader())
                {
                    Config.Joints.Add((P3dJoint)serializer.Deserialize(reader));
                }
            }
        }

        public P3dConnectorsConfiguration Config { get; } = new P3dConnectorsConfiguration();
    }
}
