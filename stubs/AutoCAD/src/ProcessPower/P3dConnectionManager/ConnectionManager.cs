// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dConnectionManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PnP3dObjects;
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

        /// <summary>The connections between ports, kept for the whole session (the host keeps them in the drawings).</summary>
        private static readonly List<Connection> _connections = new List<Connection>();

        /// <summary>A manager of the connections between the piping parts (no joint rules read).</summary>
        public ConnectionManager()
        {
        }

        /// <summary>The connections of the part.</summary>
        public ConnectionCollection GetConnections(ObjectId objectId)
        {
            var connections = new ConnectionCollection();
            lock (_connections)
            {
                connections.AddRange(_connections.Where(c => c.ObjectId1 == objectId || c.ObjectId2 == objectId));
            }
            return connections;
        }

        /// <summary>The port connected to the given one, or null.</summary>
        public Pair GetConnectedPairAt(Pair pair)
        {
            lock (_connections)
            {
                foreach (Connection connection in _connections)
                {
                    if (connection.Pair1.IsSame(pair)) return connection.Pair2;
                    if (connection.Pair2.IsSame(pair)) return connection.Pair1;
                }
            }
            return null;
        }

        /// <summary>Connects two ports.</summary>
        public void Connect(Pair pair1, Pair pair2)
        {
            lock (_connections)
            {
                _connections.Add(new Connection(pair1, pair2));
            }
        }

        /// <summary>Removes the connections between the two parts.</summary>
        public void Disconnect(ObjectId objectId1, ObjectId objectId2)
        {
            lock (_connections)
            {
                _connections.RemoveAll(c => (c.ObjectId1 == objectId1 && c.ObjectId2 == objectId2) || (c.ObjectId1 == objectId2 && c.ObjectId2 == objectId1));
            }
        }

        /// <summary>The connections of the part.</summary>
        public ConnectionCollection GetConnections(Part part) => GetConnections(part.ObjectId);
    }
}
