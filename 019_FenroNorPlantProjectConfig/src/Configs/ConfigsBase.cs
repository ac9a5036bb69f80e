using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using PlantToolLogger = FenroNor.PlantToolLogger.LogHelper;

namespace FenroNor.PlantProjectConfig.Configs
{
	/// <summary>
	/// Abstract base class for configuration classes of PlantProject
	/// </summary>
	public abstract class ConfigsBase
	{
		/// <summary>
		/// Actual version of settings
		/// </summary>
		public const int ActualSettingsVersion = 1;

		/// <summary>
		/// Settings version used for checking on loading of a settings file
		/// </summary>
		private static int _checkingSettingsVersion = ActualSettingsVersion;

		/// <summary>
		/// Id of settings
		/// </summary>
		public readonly Guid SettingsId = new Guid();

		/// <summary>
		/// Version of settings
		/// </summary>
		public int SettingsVersion { get; set; }

		/// <summary>
		/// Path and name of internal settings file in project directory. Changed during loading of the file from XML
		/// </summary>
		[XmlIgnore]
		public string SettingsFullFileName { get; set; }

		/// <summary>
		/// Indicates if class is being loaded from XML file
		/// </summary>
		[XmlIgnore]
		public static bool LoadingFromXmlFile = false;

		protected ConfigsBase(Guid settingsId, string settingsFullFileName, int settingsVersion)
		{
			SettingsId = settingsId;
			SettingsFullFileName = settingsFullFileName;
			// The constructor also sets the static _checkingSettingsVersion, so every later
			// version check in any settings class compares against the version passed by the most
			// recently constructed instance, not by the instance doing the loading.
			SettingsVersion = _checkingSettingsVersion = settingsVersion;
			if (PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.RelatedFiles) == null)
				PathVariablesUtilities.PathVariables = null;
		}

		private static ILog Log => PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// Gets version of settings
		/// </summary>
		/// <returns></returns>
		public int GetVersion()
		{
			return GetVersion(SettingsFullFileName);
		}

		/// <summary>
		/// Gets version of settings
		/// </summary>
		/// <param name="fullFileName">Path and name of XML file with settings</param>
		/// <param name="neededVersion">The version of the settings file needed to load from XML file. In the case it is negative the needed version is settings version.</param>
		/// <param name="baseMinVersion">Minimal version of settings if no version is found</param>
		/// <returns>Version of settings</returns>
		protected static int GetVersion(string fullFileName, int neededVersion = -1, int baseMinVersion = ActualSettingsVersion)
		{
			// A missing file name is not an error. The caller gets baseMinVersion, which defaults
			// to the current version.
			if (string.IsNullOrEmpty(fullFileName))
				return baseMinVersion;

			var projectFolderPath = PlantProject_.ProjectFolderPath;
			// Any path under the project folder is treated as an entry of the project archive, and
			// the comparison ignores case. Every other path is read from disk. The same prefix
			// rule routes loading, saving and file queries.
			if (!string.IsNullOrEmpty(projectFolderPath) && fullFileName.StartsWith(projectFolderPath, StringComparison.OrdinalIgnoreCase))
				return GetVersionFromFileInProjectZip(fullFileName, neededVersion, baseMinVersion);

			return GetVersionFromFileOnFileSystem(fullFileName, neededVersion, baseMinVersion);
		}

		/// <summary>
		/// Gets version of settings from a file stored inside the project ZIP.
		/// </summary>
		/// <param name="fullFileName">Absolute path of the XML file (must be located inside the project folder).</param>
		/// <param name="neededVersion">The version of the settings file needed to load from XML file. In the case it is negative the needed version is settings version.</param>
		/// <param name="baseMinVersion">Minimal version of settings if no version is found.</param>
		/// <returns>Version of settings.</returns>
		private static int GetVersionFromFileInProjectZip(string fullFileName, int neededVersion = -1, int baseMinVersion = ActualSettingsVersion)
		{
			var version = baseMinVersion;
			if (string.IsNullOrEmpty(fullFileName))
				return version;

			try
			{
				var projectPath = PlantProject_.ProjectFolderPath;
				var zipManager = new PTZipFileManager(projectPath);
				var zipFilePath = zipManager.GetZipFilePath();
				// The existence check goes through FileExists, which looks inside the archive for
				// paths under the project folder.
				if (!FileExists(fullFileName))
					throw new FileNotFoundException("ZIP file not found: " + zipFilePath);

				var doc = zipManager.LoadXmlDocument(fullFileName);
				// An entry that the zip manager cannot turn into a document counts as having no
				// version, so the caller gets baseMinVersion rather than an error.
				if (doc == null)
					return baseMinVersion;

				version = GetVersionFromXmlDocument(doc, neededVersion, version);
			}
			catch (Exception exception)
			{
				version = -1;
				Log.Error(exception.Message + " (" + fullFileName + ")", exception);
				throw new PTException($"{exception.Message} ({fullFileName})", exception);
			}

			return version;
		}

		/// <summary>
		/// Gets version of settings from a file located on the local file system.
		/// </summary>
		/// <param name="fullFileName">Absolute path of the XML file.</param>
		/// <param name="neededVersion">The version of the settings file needed to load from XML file. In the case it is negative the needed version is settings version.</param>
		/// <param name="baseMinVersion">Minimal version of settings if no version is found.</param>
		/// <returns>Version of settings.</returns>
		private static int GetVersionFromFileOnFileSystem(string fullFileName, int neededVersion = -1, int baseMinVersion = ActualSettingsVersion)
		{
			var version = baseMinVersion;
			if (string.IsNullOrEmpty(fullFileName))
				return version;

			try
			{
				// The stream is closed before the version comparison, so the file is no longer
				// locked when the unsupported-version exception is thrown.
				using (var settingsFile = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
				{
					var isVersionExists = false;
					var doc = new XmlDocument();
					doc.Load(settingsFile);
					foreach (XmlNode topNode in doc.ChildNodes)
					{
						var versionNode = topNode.SelectSingleNode(nameof(SettingsVersion));
						if (versionNode != null)
						{
							version = int.Parse(versionNode.InnerText);
							isVersionExists = true;
						}
						else
						{
							versionNode = topNode.SelectSingleNode("Version");
							if (versionNode !=
								null) // This is for support of older versions od PlantProject because the encoding
							{
								version = int.Parse(versionNode.InnerText);
								isVersionExists = true;
							}
						}

						if (isVersionExists)
							break;
					}
				}

				// This is the same rule as in GetVersionFromXmlDocument. The document is parsed
				// inline here because it is read from a FileStream instead of through the zip
				// manager.
				var checkingVersion = _checkingSettingsVersion;
				if (neededVersion > -1)
					checkingVersion = neededVersion;
				if (version > checkingVersion)
				{
					Log.Error($"{PlantToolsResources.Msg_UnsupportedVersion} ({version} > {_checkingSettingsVersion})");
					throw new PTException(PlantToolsResources.Msg_UnsupportedVersion);
				}
			}
			catch (InvalidOperationException ex)
			{
				version = -1;
				Log.Error(PlantToolsResources.Calculation_InvalidConfigurationFile + " (" + fullFileName + ")", ex);
				throw new PTException(PlantToolsResources.Calculation_InvalidConfigurationFile, ex);
			}
			catch (FileNotFoundException ex)
			{
				version = -1;
				Log.Error(PlantToolsResources.Msg_FileNotFound + " (" + fullFileName + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, fullFileName), ex);
			}
			catch (System.Security.SecurityException ex)
			{
				version = -1;
				Log.Error(PlantToolsResources.Msg_OpenPermissionRequired + " (" + fullFileName + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, fullFileName), ex);
			}
			catch (PathTooLongException ex)
			{
				version = -1;
				Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + fullFileName + ")", ex);
				throw new PTException(PlantToolsResources.Msg_PathTooLong, ex);
			}
			catch (DirectoryNotFoundException ex)
			{
				version = -1;
				Log.Error(PlantToolsResources.Msg_PathNotFound + " (" + fullFileName + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, fullFileName), ex);
			}
			catch (Exception ex)
			{
				version = -1;
				Log.Error(ex.Message + " (" + fullFileName + ")", ex);
				throw new PTException(ex.Message + " (" + fullFileName + ")", ex);
			}

			return version;
		}

		/// <summary>
		/// Gets settings version from an already parsed XML document.
		/// </summary>
		/// <param name="doc">Parsed XML document.</param>
		/// <param name="neededVersion">Maximum supported version. If negative, the current settings version is used.</param>
		/// <param name="version">Current version value used as default.</param>
		/// <returns>Version found in document or provided default.</returns>
		public static int GetVersionFromXmlDocument(XmlDocument doc, int neededVersion, int version)
		{
			// Only the direct children of each top-level node are searched. The loop stops at the
			// first top node that has either element, so a later node can never override the
			// version.
			var isVersionExists = false;
			foreach (XmlNode topNode in doc.ChildNodes)
			{
				// SettingsVersion is preferred over the older Version element when a node has
				// both, because it is tried first.
				var versionNode = topNode.SelectSingleNode(nameof(SettingsVersion));
				if (versionNode != null)
				{
					// int.Parse throws on empty or non-numeric text, so a malformed version
					// element fails the load instead of falling back to the default.
					version = int.Parse(versionNode.InnerText);
					isVersionExists = true;
				}
				else
				{
					versionNode = topNode.SelectSingleNode("Version");
					if (versionNode != null)
					{
						version = int.Parse(versionNode.InnerText);
						isVersionExists = true;
					}
				}

				if (isVersionExists)
					break;
			}

			// A non-negative neededVersion replaces the shared checking version for this call
			// only. With a checking version of 1, a file holding 2 is rejected, but neededVersion
			// 2 accepts it.
			var checkingVersion = _checkingSettingsVersion;
			if (neededVersion > -1)
				checkingVersion = neededVersion;
			// Older and equal versions pass and are returned unchanged. Only a newer file version
			// is refused, because these classes cannot know the layout of a future format.
			if (version <= checkingVersion)
				return version;

			Log.Error($"{PlantToolsResources.Msg_UnsupportedVersion} ({version} > {_checkingSettingsVersion})");

			throw new PTException(PlantToolsResources.Msg_UnsupportedVersion);
		}

		/// <summary>
		/// Saves settings to XML file
		/// </summary>
		/// <param name="settingsObject">Settings object</param>
		/// <param name="filePath">Optional file path. If this parameter is set then the member SettingsFullFileName is changed to value of this parameter</param>
		protected void ToXmlFile<T>(T settingsObject, string filePath = null)
		{
			// With no project open there is nothing to save, and returning silently here keeps the
			// prefix test below from running on a null folder path.
			if (PlantProject_.ProjectFolderPath == null)
				return;

			var path = filePath;
			if (string.IsNullOrEmpty(path))
			{
				if (string.IsNullOrEmpty(SettingsFullFileName))
					return;
				path = SettingsFullFileName;
			}
			else
				SettingsFullFileName = path;

			var projectFolderPath = PlantProject_.ProjectFolderPath;
			if (path.StartsWith(projectFolderPath, StringComparison.OrdinalIgnoreCase))
				ToXmlFileInZip(settingsObject, path);
			else
				ToXmlFileOnDisk(settingsObject, path);
		}

		/// <summary>
		/// Saves settings object to an XML file stored inside the project ZIP.
		/// </summary>
		/// <param name="settingsObject">Settings object.</param>
		/// <param name="filePath">Optional file path. If this parameter is set then the member SettingsFullFileName is changed to value of this parameter.</param>
		private void ToXmlFileInZip<T>(T settingsObject, string filePath = null)
		{
			var openedHere = false;
			try
			{
				var projectPath = PlantProject_.ProjectFolderPath;
				if (projectPath == null)
					return;

				if (string.IsNullOrEmpty(filePath))
				{
					if (string.IsNullOrEmpty(SettingsFullFileName))
						return;
					filePath = SettingsFullFileName;
				}
				else
					SettingsFullFileName = filePath;

				// The archive is opened only if it is not already open, and it is closed in
				// finally only when it was opened here. A caller that holds the archive open keeps
				// it open across this save.
				if (!SettingsManager.Instance.IsZipFileOpened)
				{
					// If the archive cannot be opened for writing, the save is skipped with a
					// warning and no exception.
					if (!SettingsManager.Instance.OpenZipFile(true))
					{
						Log.Warn($"Skipping save of <{filePath}> to zip - zip not available for checkout (collaboration project, read-only).");
						return;
					}
					openedHere = true;
				}

				var zipManager = new PTZipFileManager(projectPath);
				var success = zipManager.WriteXmlToZip(filePath, settingsObject);
				// NotifyZipContentModified is raised only on a successful write. A write that
				// fails without throwing leaves no log entry and sends no notification.
				if (success)
				{
					Log.Info($"File <{filePath}> saved to zip archive");
					SettingsManager.Instance.NotifyZipContentModified();
				}

				return;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message + " (" + filePath + ")", ex);
				// The original exception is rethrown unwrapped, unlike the disk path, which wraps
				// errors in PTException.
				throw;
			}
			finally
			{
				if (openedHere)
					SettingsManager.Instance.CloseZipFile();
			}
		}

		/// <summary>
		/// Saves settings object to an XML file on the local disk.
		/// </summary>
		/// <param name="settingsObject">Settings object.</param>
		/// <param name="filePath">Optional file path. If this parameter is set then the member SettingsFullFileName is changed to value of this parameter.</param>
		private void ToXmlFileOnDisk<T>(T settingsObject, string filePath = null)
		{
			if (PlantProject_.ProjectFolderPath == null)
				return;

			if (string.IsNullOrEmpty(filePath))
			{
				if (string.IsNullOrEmpty(SettingsFullFileName))
					return;
				filePath = SettingsFullFileName;
			}
			else
				SettingsFullFileName = filePath;

			var directoryPath = Path.GetDirectoryName(filePath);

			// Create the directory if doesn't exist
			if (!Directory.Exists(directoryPath))
				try
				{
					// GetDirectoryName returns null for a root path, so creation is skipped in
					// that case.
					if (directoryPath != null)
						Directory.CreateDirectory(directoryPath);
				}
				catch (ArgumentException ex)
				{
					Log.Error(string.Format(PlantToolsResources.Msg_InvalidDirectory, directoryPath), ex);
					throw new PTException(string.Format(PlantToolsResources.Msg_InvalidDirectory, directoryPath), ex);
				}
				catch (UnauthorizedAccessException ex)
				{
					Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + directoryPath + ")", ex);
					throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, ex);
				}
				catch (PathTooLongException ex)
				{
					Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + directoryPath + ")", ex);
					throw new PTException(PlantToolsResources.Msg_PathTooLong, ex);
				}
				catch (DirectoryNotFoundException ex)
				{
					Log.Error(string.Format(PlantToolsResources.Msg_PathNotFound, directoryPath), ex);
					throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, directoryPath), ex);
				}
				catch (IOException ex)
				{
					Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + directoryPath + ")", ex);
					throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
				}
				catch (Exception ex)
				{
					Log.Error(ex.Message + " (" + filePath + ")", ex);
					throw new PTException(ex.Message + " (" + filePath + ")", ex);
				}

			try
			{
				// CreateNew is used for a new file and Truncate for an existing one, so old
				// content longer than the new XML cannot remain at the end of the file.
				var fileMode = FileMode.CreateNew;
				if (File.Exists(filePath))
				{
					// A read-only target is left untouched and the method returns without logging
					// or throwing, so callers cannot tell that the save did not happen.
					if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						// file is read only - cannot be saved, no exception is generated
						return;

					fileMode = FileMode.Truncate;
				}

				XmlSerializer serializer;
				using (var file = new FileStream(filePath, fileMode, FileAccess.Write))
				{
					// Serialization uses the static type T rather than the runtime type of the
					// object, so members that exist only on a derived type are serialized only if
					// T is that type.
					serializer = new XmlSerializer(typeof(T));
					serializer.Serialize(file, settingsObject);
				}

				Log.Info($"File <{filePath}> saved");
			}
			catch (System.Security.SecurityException ex)
			{
				Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, ex);
			}
			catch (InvalidOperationException ex)
			{
				Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
			}
			catch (IOException ex)
			{
				Log.Error(PlantToolsResources.Msg_ErrorDuringFileSaving + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				Log.Error(PlantToolsResources.Msg_SavePermissionRequired + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, ex);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message + " (" + filePath + ")", ex);
				throw new PTException(ex.Message + " (" + filePath + ")", ex);
			}
		}

		/// <summary>
		/// Removes a file from the project ZIP.
		/// </summary>
		/// <param name="filePath">Absolute path of the file to remove.</param>
		public static void RemoveFileFromZip(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				return;

			// Removing a path that is not in the archive does nothing, and no notification is
			// raised.
			if (!FileExists(filePath))
				return;

			var manager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
			manager.RemoveFileFromZip(filePath, true);
			Log.Info($"File <{filePath}> removed from zip");
			SettingsManager.Instance.NotifyZipContentModified();
		}

		/// <summary>
		/// Determines whether a given file exists. Supports both project ZIP files and regular file system files.
		/// </summary>
		/// <param name="filePath">Full file path.</param>
		/// <returns><c>true</c> if the file exists.</returns>
		public static bool FileExists(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				return false;

			var projectPath = PlantProject_.ProjectFolderPath;
			// With no project open, every path is checked on disk.
			if (string.IsNullOrEmpty(projectPath) || !filePath.StartsWith(projectPath, StringComparison.OrdinalIgnoreCase))
				return File.Exists(filePath);

			var manager = new PTZipFileManager(projectPath);
			return manager.FileExists(filePath);
		}

		/// <summary>
		/// Determines whether the expected project ZIP file is currently available for reading.
		/// </summary>
		/// <returns><c>true</c> if the ZIP exists and can be opened for reading; otherwise <c>false</c>.</returns>
		protected static bool ProjectZipIsReadable()
		{
			var projectPath = PlantProject_.ProjectFolderPath;
			if (string.IsNullOrEmpty(projectPath))
				return false;

			var m = new PTZipFileManager(projectPath);
			return m.IsZipReadable();
		}

		/// <summary>
		/// Gets file paths for a folder or project ZIP path. Supports standard directory enumeration plus wildcard patterns.
		/// </summary>
		/// <param name="folderPath">Folder path. Can be a direct file system folder or a project-relative folder under the project ZIP.</param>
		/// <param name="searchPattern">File pattern. Supports patterns such as *, *.dll and *file big*.dll.</param>
		/// <param name="searchOption">Whether to search only the top directory or all sub directories too.</param>
		/// <returns>Array with file paths.</returns>
		public static string[] GetFiles(string folderPath, string searchPattern = "*", SearchOption searchOption = SearchOption.TopDirectoryOnly)
		{
			if (string.IsNullOrEmpty(folderPath))
				return Array.Empty<string>();

			var projectPath = PlantProject_.ProjectFolderPath;
			if (string.IsNullOrEmpty(projectPath) || !folderPath.StartsWith(projectPath, StringComparison.OrdinalIgnoreCase))
			{
				if (!Directory.Exists(folderPath))
					return Array.Empty<string>();
				// Search patterns are handled by Directory.GetFiles here, and by the zip manager
				// for paths inside the project.
				return Directory.GetFiles(folderPath, searchPattern, searchOption);
			}

			var zipManager = new PTZipFileManager(projectPath);
			return zipManager.GetEntriesInPath(folderPath, searchPattern, searchOption);
		}

		/// <summary>
		/// Determines whether a given file path points to a file stored inside the project ZIP.
		/// </summary>
		/// <param name="filePath">Absolute file path.</param>
		/// <returns><c>true</c> if the file is stored in the project ZIP.</returns>
		public static bool IsProjectFile(string filePath)
		{
			var projectPath = PlantProject_.ProjectFolderPath;
			return !string.IsNullOrEmpty(filePath) && !string.IsNullOrEmpty(projectPath) &&
				   filePath.StartsWith(projectPath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Reads file bytes from project or file system.
		/// </summary>
		/// <param name="filePath">File path.</param>
		/// <returns>File content or <c>null</c>.</returns>
		public static byte[] ReadFileBytes(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				return null;

			try
			{
				// If a project path is not found in the archive, the read falls back to the same
				// path on disk.
				if (IsProjectFile(filePath))
				{
					var zipManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
					var bytes = zipManager.ReadFileBytesFromZip(filePath);
					if (bytes != null)
						return bytes;
				}

				if (!File.Exists(filePath))
					return null;

				return File.ReadAllBytes(filePath);
			}
			catch (Exception ex)
			{
				Log.Warn($"Could not read the content of <{filePath}>. {ex.Message}");
				return null;
			}
		}

		/// <summary>
		/// Writes file bytes into project ZIP or file system.
		/// </summary>
		/// <param name="filePath">Target file path.</param>
		/// <param name="content">File content.</param>
		/// <returns><c>true</c> if write was successful.</returns>
		public static bool WriteFileBytes(string filePath, byte[] content)
		{
			if (string.IsNullOrEmpty(filePath) || content == null)
				return false;

			// Project paths always report success here, because the result of AddFileToZip is not
			// checked.
			if (IsProjectFile(filePath))
			{
				var zipManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
				zipManager.AddFileToZip(filePath, content);
				SettingsManager.Instance.NotifyZipContentModified();
				return true;
			}

			var directoryPath = Path.GetDirectoryName(filePath);
			// Disk errors are not caught here, so they reach the caller as exceptions rather than
			// a false result.
			if (!string.IsNullOrEmpty(directoryPath) && !Directory.Exists(directoryPath))
				Directory.CreateDirectory(directoryPath);

			File.WriteAllBytes(filePath, content);
			return true;
		}

		/// <summary>
		/// Gets required files from dcf or pspc directory which are from project directory
		/// </summary>
		/// <param name="filePaths">List with all file paths</param>
		/// <param name="projectFolderPath">Path of project folder</param>
		/// <returns>Filtered list</returns>
		public static List<string> FilterPaths(List<string> filePaths, string projectFolderPath)
		{
			// Empty entries are removed first because FileExists and GetExtension are called on
			// every remaining path.
			filePaths = filePaths.Where(o => !string.IsNullOrEmpty(o)).ToList();
			filePaths = filePaths.Where(FileExists).Where(filePath =>
			{
				var ext = Path.GetExtension(filePath);
				// .pspc and .dcf files are dropped from the list. Only files that still exist are
				// kept.
				return !ext.Equals(".pspc", StringComparison.InvariantCultureIgnoreCase) &&
					   !ext.Equals(".dcf", StringComparison.InvariantCultureIgnoreCase);
			}).ToList();

			// A null or empty projectFolderPath turns off the prefix filter, so existing files
			// from any location are kept.
			if (!string.IsNullOrEmpty(projectFolderPath))
				filePaths = filePaths.Where(filePath =>
									filePath.StartsWith(projectFolderPath, StringComparison.InvariantCultureIgnoreCase))
					.ToList();
			return filePaths;
		}

		/// <summary>
		/// Loads settings from XML file
		/// </summary>
		/// <param name="filePath">Path to XML file</param>
		/// <param name="silent">Silent mode</param>
		/// <returns>Loaded object</returns>
		protected T FromXmlFile<T>(string filePath, bool silent = false)
		{
			var projectFolderPath = PlantProject_.ProjectFolderPath;
			// filePath must not be null, and a project must be open. The prefix test has no null
			// guards, unlike the save path.
			if (filePath.StartsWith(projectFolderPath, StringComparison.OrdinalIgnoreCase))
				return FromXmlFileInZip<T>(filePath, silent);
			return FromXmlFileOnDisk<T>(filePath, silent);
		}

		/// <summary>
		/// Loads settings from an XML file stored inside the project ZIP.
		/// </summary>
		/// <param name="filePath">Absolute file path.</param>
		/// <param name="silent">Silent mode.</param>
		/// <returns>Deserialized object.</returns>
		private T FromXmlFileInZip<T>(string filePath, bool silent = false)
		{
			try
			{
				// The static flag is visible to all instances while deserialization runs, so other
				// classes can tell that they are being created from XML. The finally block resets
				// it even on failure.
				LoadingFromXmlFile = true;
				var projectPath = PlantProject_.ProjectFolderPath;
				var zipManager = new PTZipFileManager(projectPath);
				var obj = zipManager.ReadXmlFromZip<T>(filePath);

				// The file name is recorded on this instance, not on the object that was
				// deserialized.
				SettingsFullFileName = filePath;
				if (silent)
					Log.Debug($"   File <{filePath}> loaded from zip (silent)");
				else
					Log.Info($"File <{filePath}> loaded from zip");
				return (T)obj;
			}
			catch (InvalidOperationException ex)
			{
				Log.Error(PlantToolsResources.Calculation_InvalidConfigurationFile + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Calculation_InvalidConfigurationFile, ex);
			}
			catch (FileNotFoundException ex)
			{
				Log.Error(PlantToolsResources.Msg_FileNotFound + " (" + filePath + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, filePath), ex);
			}
			catch (System.Security.SecurityException ex)
			{
				Log.Error(PlantToolsResources.Msg_OpenPermissionRequired + " (" + filePath + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, filePath), ex);
			}
			catch (PathTooLongException ex)
			{
				Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Msg_PathTooLong, ex);
			}
			catch (DirectoryNotFoundException ex)
			{
				Log.Error(PlantToolsResources.Msg_PathNotFound + " (" + filePath + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, filePath), ex);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message + " (" + filePath + ")", ex);
				throw new PTException(ex.Message + " (" + filePath + ")", ex);
			}
			finally
			{
				LoadingFromXmlFile = false;
			}
		}

		/// <summary>
		/// Loads settings from an XML file located on the local disk.
		/// </summary>
		/// <param name="filePath">Absolute file path.</param>
		/// <param name="silent">Silent mode.</param>
		/// <returns>Deserialized object.</returns>
		private T FromXmlFileOnDisk<T>(string filePath, bool silent = false)
		{
			object obj = null;
			try
			{
				LoadingFromXmlFile = true;
				using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				{
					// The file name is recorded before deserializing, so it stays set even if
					// deserialization fails.
					SettingsFullFileName = filePath;
					var serializer = new XmlSerializer(typeof(T));
					obj = serializer.Deserialize(file);
				}

				if (silent)
					Log.Debug($"   File <{filePath}> loaded (silent)");
				else
					Log.Info($"File <{filePath}> loaded");

				return (T)obj;
			}
			catch (InvalidOperationException ex)
			{
				// XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
				// which is why that exception is reported as an invalid configuration file.
				Log.Error(PlantToolsResources.Calculation_InvalidConfigurationFile + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Calculation_InvalidConfigurationFile, ex);
			}
			catch (FileNotFoundException ex)
			{
				Log.Error(PlantToolsResources.Msg_FileNotFound + " (" + filePath + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, filePath), ex);
			}
			catch (System.Security.SecurityException ex)
			{
				Log.Error(PlantToolsResources.Msg_OpenPermissionRequired + " (" + filePath + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, filePath), ex);
			}
			catch (PathTooLongException ex)
			{
				Log.Error(PlantToolsResources.Msg_PathTooLong + " (" + filePath + ")", ex);
				throw new PTException(PlantToolsResources.Msg_PathTooLong, ex);
			}
			catch (DirectoryNotFoundException ex)
			{
				Log.Error(PlantToolsResources.Msg_PathNotFound + " (" + filePath + ")", ex);
				throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, filePath), ex);
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message + " (" + filePath + ")", ex);
				throw new PTException(ex.Message + " (" + filePath + ")", ex);
			}
			finally
			{
				LoadingFromXmlFile = false;
			}
		}

		/// <summary>
		/// Returns all files from additional setting files (plantsettings and plantconfig) of all categories
		/// </summary>
		/// <param name="additionalSettingFiles">List of all DCF files in additional setting files.</param>
		/// <param name="forDownload">Additional all included project files need to be put in list too.</param>
		/// <returns></returns>
		public abstract bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false);
	}
}
