using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Utilities
{
	/// <summary>
	/// Snapshot of the current project's piping joint settings, shaped for XML serialization.
	/// </summary>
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
			// Needs an open project with a "Piping" part; if the connection manager is missing,
			// all fields keep their defaults.
			ConnectionManager connectionManager = ((Project)(PlantApplication.CurrentProject.ProjectParts["Piping"] as PipingProject)).ConnectionManager as ConnectionManager;
			if (connectionManager != null)
			{
				P3dConnectorsConfiguration config = connectionManager.Config;
				P3dJointsConfiguration jointsConfiguration = config.JointsConfiguration;
				// Holds the project's own joint collection object, so edits through Joints may
				// reach the live configuration.
				_joints = config.Joints;
				_connectPipeToBendWithWeld = jointsConfiguration.ConnectPipeToBendWithWeld;
				_description = jointsConfiguration.Description;
				_name = jointsConfiguration.Name;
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
