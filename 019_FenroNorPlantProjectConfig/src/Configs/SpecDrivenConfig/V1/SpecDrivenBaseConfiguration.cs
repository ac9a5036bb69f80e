/*
 * Base for spec-driven link configurations stored as .sdc files under the project folder. Besides
 * the abstract members subclasses supply (type, name, id and Save), it keeps static state shared
 * by all instances: the current file name, the cached project folder path, the last file passed to
 * GetConfigurationFileType and the IsLoading flag. GetConfigurationFileType reads a file's XML and
 * reports which configuration kind its root element marks.
 */
using System;
using System.IO;
using log4net;
using FenroNor.PlantToolsCommon;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1
{
	public abstract class SpecDrivenBaseConfiguration : ConfigsBase
	{
		private static string _projectFolderPath = null;
		private static string _fileName = null;

		public const String FileExtensionWithDot = ".sdc";
		/// <summary>
		/// Relative path pattern made of the configuration folder, a backslash, a {0} slot for the
		/// name and the .sdc extension; GetFileName fills the slot.
		/// </summary>
		public static string BaseName = SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder + @"\{0}" + FileExtensionWithDot;
		internal static string _settingsFullFileName = null;
	
		public abstract ConfigurationType LinkConfigType { get; }

		[XmlIgnore]
		public abstract string Name { get; set; }
		public abstract string Id { get; set; }


        private bool _isLoaded;
        private bool _isCloning;
		
		[XmlIgnore]
		public bool IsLinkDisabled { get; set; }


		public abstract string Save();
		
		private static ILog Log => LogHelper.Log();

		public SpecDrivenBaseConfiguration(
			Guid settingsId,
			string settingsFullFileName,
			int settingsVersion)
			: base(settingsId, settingsFullFileName, settingsVersion)
		{
		}

		/// <summary>
		/// Records fileName in _settingsFullFileName and loads it through PTZipFileManager from the
		/// project folder. Returns SpecDriven or NonSpecDriven depending on which root element is
		/// present, or null when neither is.
		/// </summary>
		public static ConfigurationType? GetConfigurationFileType(string fileName)
		{
			_settingsFullFileName = fileName;
			var projectFolderPath = string.IsNullOrEmpty(ProjectFolderPath) ? PlantProject_.ProjectFolderPath : ProjectFolderPath;

			var doc = new PTZipFileManager(projectFolderPath).LoadXmlDocument(fileName);

			if (doc.SelectSingleNode("./SpecDrivenLinkConfiguration") != null)
			{
				return ConfigurationType.SpecDriven;
			}
			if (doc.SelectSingleNode("./NonSpecDrivenLinkConfiguration") != null)
			{
				return ConfigurationType.NonSpecDriven;
			}
			return null;
		}
	
		[XmlIgnore]
		public static bool IsLoading { get => _isLoading; set => _isLoading = value; }

		private static bool _isLoading = false;

		/// <summary>
		/// Kept per instance, so cloning one configuration leaves the static IsLoading as it is.
		/// </summary>
		[XmlIgnore]
		public bool IsCloning { get => _isCloning; set => _isCloning = value; }
	

		[XmlIgnore]
		public bool IsLoaded { get => _isLoaded; set => _isLoaded = value; }

		[XmlIgnore]
		public static string ProjectFolderPath
		{
			// Always returns the current PlantProject_.ProjectFolderPath, storing it in
			// _projectFolderPath whenever it changes.
			get
			{
				var tmpProjectFolderPath = PlantProject_.ProjectFolderPath;
				if (tmpProjectFolderPath != _projectFolderPath)
				{
					_projectFolderPath = tmpProjectFolderPath;
				}

				return _projectFolderPath;
			}
		}

		/// <summary>
		/// Static, so every configuration shares one file name; setting it through one instance
		/// changes it for all.
		/// </summary>
		[XmlIgnore]
		public static string FileName { get => _fileName; set => _fileName = value; }

		[XmlIgnore]
		public string InternalFileName
		{
			get { return FileName; }
			// Writes the same static field as FileName.
			set { _fileName = value; }
		}


		/// <summary>
		/// Example: name Main gives Path.Combine(project folder, BaseName) with {0} replaced by
		/// Main, ending in \Main.sdc. The result also becomes the shared FileName.
		/// </summary>
		public string GetFileName(string name)
		{
			_fileName = string.Format(Path.Combine(ProjectFolderPath, BaseName), name);
			return _fileName;
		}
	}
}
