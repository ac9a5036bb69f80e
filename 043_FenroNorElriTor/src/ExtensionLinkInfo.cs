using System.Collections.Generic;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor {
	/// <summary>
	/// Defines the information required for linking to an external source
	/// </summary>
	public class ExtensionLinkInfo
	{
		/// <summary>
		/// Constructor for objects without external data sources [Databases]
		/// </summary>
		/// <param name="name">name of the class to create property links for</param>
		public ExtensionLinkInfo(string name) {
			// Every other constructor chains down to this one, so Name is the only value all link
			// kinds share; the other properties stay null, false or default here.
			Name = name;
		}

		/// <summary>
		/// Constructor for objects which get source data from another database or an existing data onnection with parameters for object around in a file [Access]
		/// </summary>
		/// <param name="linkHandlerName">link handler company name as specified in the Link handler xml file [FenroNor, etc.]</param>
		/// <param name="name">name of the class to create property links for</param>
		/// <param name="className">external class name in access or in another database</param>
		/// <param name="classType">internal class type</param>
		/// <param name="externalTableName">to brows objects in a given table e.g for access db which table name to brows objects</param>
		/// <param name="linkedFields">column name in source to column name in classDefinition [can be 1 to many]</param>
		/// <param name="extensionFields">column name in source to column name in classDefinition marked as extension [can be 1 to many]</param>
		/// <param name="writeBack">whether user is allowed to modify and new objects in the source DB</param>
		/// <param name="pathVariables">Optional: variable information expanding in path variables e.g if data source is "%Project%\X.mdb" in AC(Equipment.External.xml) we need to expand Project path variable before linking.</param>
		/// <param name="internalFileName">The name of the file that was sent with the template to the data-source app in order for importing missing external data.</param>
		/// <param name="linkConfigId">Special id used to retrieve link-info object from the application tables</param>
		/// <param name="syncModes">Optional: whether to sync local properties with external on new and existing local-cp data</param>
		public ExtensionLinkInfo(string linkHandlerName, string name, string className, ClassType classType, string externalTableName, Dictionary<string, string> linkedFields,
			Dictionary<string, string> extensionFields, bool writeBack, PathVariables pathVariables, string internalFileName, string linkConfigId, Dictionary<string, SyncMode> syncModes) : this(name)
		{
			// LinkedFields, ExtensionFields, SyncModes and PathVariables are stored by reference,
			// so later changes the caller makes to these objects show through this instance.
			LinkHandlerName = linkHandlerName;
			ClassName = className;
			ClassType = classType;
			ExternalTableName = externalTableName;
			LinkedFields = linkedFields;
			ExtensionFields = extensionFields;
			WriteBack = writeBack;
			PathVariables = pathVariables;
			InternalFileName = internalFileName;
			// Id is read-only after construction; it is the only handle for finding this link-info
			// in the application tables again.
			Id = linkConfigId;
			SyncModes = syncModes;
		}

		/// <summary>
		/// Constructor for objects which get source data by connecting to a file using file name [Access].
		/// </summary>
		/// <param name="linkHandlerName">link handler name as specified in the Link handler xml file [FenroNor etc.]</param>
		/// <param name="name">name of the class to create property links for</param>
		/// <param name="dataSourceFileName">name of file that will be used for brows</param>
		/// <param name="className">external class name in access or in another database</param>
		/// <param name="classType">internal class type</param>
		/// <param name="externalTableName">to brows objects in a given table e.g for access db which table name to brows objects</param>
		/// <param name="linkedFields">column name in source to column name in classDefinition [can be 1 to many]</param>
		/// <param name="extensionFields">column name in source to column name in classDefinition marked as extension [can be 1 to many]</param>
		/// <param name="writeBack">whether user is allowed to modify and new objects in the source DB</param>
		/// <param name="pathVariables">Optional: variable information expanding in path variables e.g if data source is "%Project%\X.mdb" in AC(Equipment.External.xml) we need to expand Project path variable before linking.</param>
		/// <param name="internalFileName">The name of the file that was sent with the template to the data-source app in order for importing missing external data.</param>
		/// <param name="linkConfigId">Special id used to retrieve link-info object from the application tables</param>
		/// <param name="syncModes">Optional: whether to sync local properties with external on new and existing local-cp data</param>
		public ExtensionLinkInfo(string linkHandlerName, string name, string dataSourceFileName, string className, ClassType classType,
			string externalTableName, Dictionary<string, string> linkedFields, Dictionary<string, string> extensionFields, bool writeBack, PathVariables pathVariables, string internalFileName,
			string linkConfigId, Dictionary<string, SyncMode> syncModes) : this(linkHandlerName, name, className, classType, externalTableName, linkedFields, extensionFields,
				writeBack, pathVariables, internalFileName, linkConfigId, syncModes)
		{
			// The file-based link differs from the base link only by the data source file name;
			// DataSourceName, the connection string and the parameters stay null.
			DataSourceFileName = dataSourceFileName;
		}

		/// <summary>
		/// Constructor for objects which get source data by connecting to a file using connection information [ConnString, parameters etc.].
		/// </summary>
		/// <param name="linkHandlerName">link handler name as specified in the Link handler xml file [FenroNor etc.]</param>
		/// <param name="name">name of the class to create property links for</param>
		/// <param name="dataSourceName">name of the data source e.g AccessDB, MsXsl,etc.</param>
		/// <param name="dataSourceConnectionString">connection string for the data source</param>
		/// <param name="dataSourceParameters">parameter for the data source [username/password, etc.]</param>
		/// <param name="className">external class name in access or in another database</param>
		/// <param name="classType">internal class type</param>
		/// <param name="externalTableName">to brows objects in a given table e.g for access db which table name to brows objects</param>
		/// <param name="linkedFields">column name in source to column name in classDefinition [can be 1 to many]</param>
		/// <param name="extensionFields">column name in source to column name in classDefinition marked as extension [can be 1 to many]</param>
		/// <param name="writeBack">whether user is allowed to modify and new objects in the source DB</param>
		/// <param name="pathVariables">Optional: variable information expanding in path variables e.g if data source is "%Project%\X.mdb" in AC(Equipment.External.xml) we need to expand Project path variable before linking.</param>
		/// <param name="internalFileName">The name of the file that was sent with the template to the data-source app in order for importing missing external data.</param>
		/// <param name="linkConfigId">Special id used to retrieve link-info object from the application tables</param>
		/// <param name="syncModes">Optional: whether to sync local properties with external on new and existing local-cp data</param>
		public ExtensionLinkInfo(string linkHandlerName, string name, string dataSourceName, string dataSourceConnectionString, Dictionary<string, string> dataSourceParameters,
			string className, ClassType classType, string externalTableName, Dictionary<string, string> linkedFields, Dictionary<string, string> extensionFields, bool writeBack, PathVariables pathVariables,
			string internalFileName, string linkConfigId, Dictionary<string, SyncMode> syncModes) : this(linkHandlerName, name, className, classType, externalTableName, linkedFields, extensionFields,
				writeBack, pathVariables, internalFileName, linkConfigId, syncModes)
		{
			// The connection-based link sets the name, connection string and parameters but leaves
			// DataSourceFileName null, so a consumer can tell the two kinds apart by which of
			// these is set.
			DataSourceName = dataSourceName;
			DataSourceConnectionString = dataSourceConnectionString;
			DataSourceParameters = dataSourceParameters;
		}

		/// <summary>
		/// The identity of the link handler
		/// </summary>
		public string LinkHandlerName { get; }

		/// <summary>
		/// name of the class to create property links for
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// name of the data source as sent from the Company link define file (xml file)
		/// </summary>
		public string DataSourceFileName { get; }

		/// <summary>
		/// external class name in access or in another database
		/// </summary>
		public string ClassName { get; }
		
		/// <summary>
		/// internal class type
		/// </summary>
		public ClassType ClassType { get;}

		/// <summary>
		/// to brows objects in a given table e.g for access db which
		/// table name to browse objects in
		/// </summary>
		public string ExternalTableName { get; }

		/// <summary>
		/// column name in source to column name in classDefinition [can be 1 to many]
		/// </summary>
		public Dictionary<string, string> LinkedFields { get; }

		/// <summary>
		/// column name in source to column name in classDefinition marked as extension[can be 1 to many]
		/// </summary>
		public Dictionary<string, string> ExtensionFields { get; }

		/// <summary>
		/// whether user is allowed to modify and new objects in the source DB
		/// </summary>
		public bool WriteBack { get; }

		/// <summary>
		/// variable information expanding in path variables e.g if data source is "%Project%\X.mdb" in 
		/// AC(Equipment.External.xml) we need to expand Project path variable before linking.
		/// </summary>
		public PathVariables PathVariables { get; }
		
		/// <summary>
		/// The name of the file that was sent with the template to the data-source app in order for
		/// importing missing external data.
		/// </summary>
		public string InternalFileName { get; }

		/// <summary>
		/// Special id used to retrieve link-info object from the application tables
		/// </summary>
		public string Id { get; }

		/// <summary>
		/// Whether to sync local properties with external on new and existing local-cp data
		/// </summary>
		public Dictionary<string, SyncMode> SyncModes { get; }

		/// <summary>
		/// Name of the data source
		/// </summary>
		public string DataSourceName { get; }

		/// <summary>
		/// The connection string required to connect to another data source [db-connection, web-service, etc.]
		/// </summary>
		public string DataSourceConnectionString { get; }

		/// <summary>
		/// Parameters required to connect to a data source or to an external component [username/password, target component, etc.]
		/// </summary>
		public Dictionary<string, string> DataSourceParameters { get; }

		/// <summary>
		/// The text holds the type name, the class name and the link id, for example
		/// "FenroNor.ElriTor.ExtensionLinkInfo: &lt;Pump&gt;, &lt;12&gt;".
		/// </summary>
		public override string ToString() {
			return $"{base.ToString()}: <{Name}>, <{Id}>";
		}
	}
}
