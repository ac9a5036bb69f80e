/*
 * Takes a snapshot of the current project's piping joint settings as an object that XmlSerializer
 * can write and read under the ConnectorsConfiguration element name. The parameterless constructor
 * reads the Piping project's connection manager. It deep-copies the joint collection and copies
 * the joint configuration's weld flag, description and name into plain fields, which the
 * properties expose.
 */
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Utilities
{
	[XmlType("ConnectorsConfiguration")]
	public class PlantConnectorsConfiguration
	{
		private P3dJointCollection _joints;
		private bool _connectPipeToBendWithWeld;
		private string _description;
		private string _name;
		private static ILog Log { get { return LogHelper.Log(); } }

		public PlantConnectorsConfiguration()
		{
			ConnectionManager connectionManager = ((Project)(PlantApplication.CurrentProject.ProjectParts["Piping"] as PipingProject)).ConnectionManager as ConnectionManager;
			// When the connection manager is not a ConnectionManager, every field keeps its
			// default: null joints, name and description, and a false weld flag.
			if (connectionManager != null)
			{
				P3dConnectorsConfiguration config = connectionManager.Config;
				P3dJointsConfiguration jointsConfiguration = config.JointsConfiguration;
				// Holds a copy of the project's joint collection, so edits through Joints do not
				// reach the live configuration.
				_joints = CopyJoints(config.Joints);
				_connectPipeToBendWithWeld = jointsConfiguration.ConnectPipeToBendWithWeld;
				_description = jointsConfiguration.Description;
				_name = jointsConfiguration.Name;
			}
		}

		/// <summary>
		/// Makes the deep copy by serializing the collection to an in-memory XML stream and
		/// deserializing it into a new instance. A null collection passes through as null.
		/// </summary>
		private static P3dJointCollection CopyJoints(P3dJointCollection joints)
		{
			if (joints == null)
				return null;
			XmlSerializer serializer = new XmlSerializer(typeof(P3dJointCollection));
			using (MemoryStream stream = new MemoryStream())
			{
				serializer.Serialize(stream, joints);
				// Rewinds the stream so deserialization reads from the start of what was just
				// written.
				stream.Position = 0;
				return (P3dJointCollection)serializer.Deserialize(stream);
			}
		}

		[XmlArray("Joints"), XmlArrayItem("Joint")]
		public P3dJointCollection Joints
		{
			get
			{
				return _joints;
			}
			set
			{
				_joints = value;
			}
		}

		[XmlElement("ConnectPipeToBendWithWeld")]
		public bool ConnectPipeToBendWithWeld
		{
			get
			{
				return _connectPipeToBendWithWeld;
			}
			set
			{
				_connectPipeToBendWithWeld = value;
			}
		}

		[XmlElement("Description")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		[XmlAttribute("Name")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
	}
}
