/*
 * Wraps one link configuration and the class link built from it. The configuration is first looked
 * up by file name in the shared settings collection, and added there when it is absent. Initialize
 * then decides a status, loads the per-user .lcfs settings and, for Source or Extension links,
 * builds the class link that does the mapping, import and update work. Most queries forward to
 * that class link and fall back to fixed defaults while it is null. CleanUp, called by Dispose and
 * ReloadLinkConfig, disposes the link, writes the user settings back and clears the configuration,
 * so a following Initialize reloads it by file name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PluginUtils.PlantLink;
using log4net;

namespace FenroNor.PlantDataManager
{

	/// <summary>
	/// Handles link config (.lcfs) file and
	/// provides access to the compare and update utilities.
	/// </summary>
	internal class LinkConfigurationHandler : ILinkConfigurationHandler, IDisposable
	{
		private String _linkConfigFileName;
		private LinkConfiguration _linkConfig;
		private LinkConfigUserSettings _linkUserSettings;
		private ClassLink _classLink;
		private readonly LinkConfigurationsManager _prjLinksMng;
		/// <summary>
		/// Replaced by a new instance in Initialize and LoadLinkConfig; LinkStatus reports it only
		/// while no class link exists.
		/// </summary>
		private DataLinkStatus _status = new DataLinkStatus();
		/// <summary>
		/// Set in the finally block of Initialize, so even a failed run counts as done until
		/// CleanUp resets it.
		/// </summary>
		private Boolean _initialized;

		private static ILog Log => PlantToolLogger.LogHelper.Log();

		#region Constructor

		/// <summary>
		/// LoadLinkConfig keeps the given configuration because _linkConfig is already set; here it
		/// only resets the status and records any error.
		/// </summary>
		public LinkConfigurationHandler(LinkConfigurationsManager prjLinksMng, LinkConfiguration linkConfig)
		{
			_linkConfig = linkConfig;
			_linkConfigFileName = linkConfig.FileName;
			_prjLinksMng = prjLinksMng;
			LoadLinkConfig();
		}

		/// <summary>
		/// The configuration is resolved from the settings collection by the file-name part of this
		/// path.
		/// </summary>
		public LinkConfigurationHandler(LinkConfigurationsManager prjLinksMng, String linkConfigFileName)
		{
			_linkConfigFileName = linkConfigFileName;
			_prjLinksMng = prjLinksMng;
			LoadLinkConfig();
		}

		#endregion Constructor

		public void Dispose()
		{
			CleanUp();
		}

		#region ILinkConfigurationHandler Members

		public String LinkConfigFileName
		{
			get { return _linkConfigFileName; }
			set { _linkConfigFileName = value; }
		}

		// The display name
		public String Name
		{
			get
			{
				// Fallback order is the configuration name, then the file name without extension
				// ("dir\\Pumps.cfg" gives "Pumps"), then the raw stored string, which may be null.
				if (_linkConfig != null)
					return _linkConfig.Name;

				// try the filename
				try
				{
					String fn = Path.GetFileNameWithoutExtension(_linkConfigFileName);
					if (!String.IsNullOrEmpty(fn))
						return fn;
				}
				catch (Exception exc)
				{
					Log.Warn("[Name] - caught away exception", exc);
				}

				return _linkConfigFileName;
			}
		}

		public DataLinkStatus LinkStatus
		{
			get
			{
				// Before Initialize, or when Initialize stopped without building a class link, the
				// handler's own status is reported.
				if (_classLink == null)
					return _status;

				return _classLink.LinkStatus;
			}
		}

		public String ClassName
		{
			get
			{
				LinkConfiguration linkConfig = LinkConfig;
				if (linkConfig == null)
					return null;

				return linkConfig.ClassName;
			}
		}

		public ClassType? LinkConfigClassType
		{
			get
			{
				if (_linkConfig != null)
					return (_linkConfig.ClassType);
				return (null);
			}
		}

		public StringCollection AllExternalColumns
		{
			get { return _classLink?.AllExternalColumns; }
		}

		public StringCollection AllClassColumns
		{
			get { return _classLink?.AllClassColumns; }
		}

		public StringCollection LinkedExternalColumns
		{
			get { return _classLink?.LinkedExternalColumns; }
		}

		public StringCollection LinkedClassColumns
		{
			get { return _classLink?.LinkedClassColumns; }
		}

		public Dictionary<String, String> LinkedColumns
		{
			get { return _classLink?.LinkedColumns; }
		}

		public LinkConfiguration LinkConfig
		{
			get { return _linkConfig; }
			set { _linkConfig = value; }
		}

		public LinkConfigUserSettings UserSettings
		{
			get { return _linkUserSettings; }
		}

		public Boolean IsAcadPropertiesLink
		{
			get
			{
				if (_linkConfig != null)
					return (_linkConfig.LinkType == LinkConfigType.AcadProperties);

				return false;
			}
		}

		public Boolean IsUsingOnlySimpleEqualOperator
		{
			get
			{
				if (_linkConfig != null)
					return (_linkConfig.IsUsingOnlySimpleEqualOperator);

				// With no configuration loaded this reports true.
				return true;
			}
		}

		public LinkConfigType LinkType
		{
			get
			{
				if (_linkConfig != null)
					return (_linkConfig.LinkType);

				// Source is the default when no configuration is loaded.
				return LinkConfigType.Source;
			}
		}

		/// <summary>
		/// Checks run in order: a missing configuration gives Fail; no plant database for the class
		/// type, LinkDisabled, or UseInPDM being false give Disabled. Otherwise a Source or
		/// Extension class link is built. Exceptions, such as a class type other than PID or P3D,
		/// end up in the status Error.
		/// </summary>
		public void Initialize()
		{
			if (_initialized)
				return;

			try
			{
				// A fresh status per run keeps errors from an earlier run from lingering after a
				// reload.
				_status = new DataLinkStatus();

				// Link configuration was not initialized
				// Loading link configuration...
				if (_linkConfig == null)
				{
					// This branch is taken after CleanUp has cleared the configuration, which
					// ReloadLinkConfig does.
					LoadLinkConfig();
				}

				// Check link config, if it exists
				if (_linkConfig == null)
				{
					_status.Status = Status.Fail;
					return;
				}

				// Get the plant database for the given class type
				IDatabase_ plantDatabase = GetPlantDatabaseForClassType(_linkConfig.ClassType);
				if (plantDatabase == null)
				{
					_status.Status = Status.Disabled;
					return;
				}

				// Do not handle disabled link config
				if (_linkConfig.LinkDisabled)
				{
					_status.Status = Status.Disabled;
					return;
				}

				// Load link configuration user settings, if it exists (!.lcfs file)
				try
				{
					// The settings file is named after the configuration Id in the project
					// user-settings folder; a read failure is only logged, so UserSettings can
					// then stay null.
					String userSettingsFileName = AssembleLinkConfigUserSettingsFileName(_linkConfig.Id);
					if (File.Exists(userSettingsFileName))
						_linkUserSettings = LinkConfigUserSettings.FromXmlFile(userSettingsFileName);

					// A missing file gives default settings, which CleanUp later writes out as a
					// new .lcfs file.
					if (_linkUserSettings == null)
						_linkUserSettings = new LinkConfigUserSettings();
				}
				catch (Exception exc)
				{
					Log.Error("[LoadLinkConfig]" + _linkConfig.Name + " settings error", exc);
				}

				// Check if the link is used or not
				if (!_linkConfig.UseInPDM)
				{
					_status.Status = Status.Disabled;
					_status.Description = PlantToolResources.Resources.PlantToolsResources.LinkDisabledInPDM;
					return;
				}

				// Create the corresponding handlers
				if (_linkConfig.LinkType == LinkConfigType.Source)
				{
					// The class link gets this handler, the configuration, and the project part
					// manager chosen by the class type.
					_classLink = new SourceClassLink(this, _linkConfig, GetProjectPartType(_linkConfig.ClassType));
				}
				else if (_linkConfig.LinkType == LinkConfigType.Extension)
				{
					var extClassLink = new ExtensionClassLink(this, _linkConfig, GetProjectPartType(_linkConfig.ClassType));
					// The extension link's event is re-raised from this handler; the subscription
					// lasts until CleanUp disposes the link.
					extClassLink.ExtensionColumnsUpdated += OnExtensionClassLink_ExtensionColumnsUpdated;
					_classLink = extClassLink;
				}
				else if (_linkConfig.LinkType == LinkConfigType.AcadProperties)
				{
					// AcadProperties and DrawingProperties links get no class link, only a
					// Disabled status with a description.
					_status.Status = Status.Disabled;
					_status.Description = PlantToolResources.Resources.PlantToolsResources.Disabled_AcadProps;
					return;
				}
				else if (_linkConfig.LinkType == LinkConfigType.DrawingProperties)
				{
					_status.Status = Status.Disabled;
					_status.Description = PlantToolResources.Resources.PlantToolsResources.Disabled_DrawingProps;
					return;
				}

				// Reached after a Source or Extension class link is built; AcceptChanges and the
				// UpdateLink overloads act only on Success.
				_status.Status = Status.Success;
			}
			catch (Exception exc)
			{
				_status.Error = exc;
			}
			finally
			{
				// Runs on every early return and on exceptions, so repeated calls do nothing until
				// CleanUp.
				_initialized = true;
			}
		}

		public void ReloadLinkConfig(ClassType overrideClassType = ClassType.None)
		{
			// CleanUp saves the user settings and clears the configuration and flag, so Initialize
			// loads everything again from the file name.
			CleanUp();
			Initialize();
		}

		/// <summary>
		/// The class link validates its configuration when it is built; a failure found then is
		/// rethrown here, so that it reaches the caller.
		/// </summary>
		public void Validate()
		{
			if (_status.Error != null)
				throw _status.Error;
		}

		public Boolean IsClassPropertyLinked(String propName)
		{
			// A property counts as linked when its name is in the class link's linked class
			// columns; with no class link the answer is false.
			return _classLink == null ? false : _classLink.LinkedClassColumns.Contains(propName);
		}

		public Boolean IsClassPropertyMapped(String property)
		{
			return _classLink == null ? false : _classLink.IsClassColumnMapped(property);
		}

		public void UpdateObject(int rowId, bool isP3D)
		{
		}

		public void UpdateLink(int rowId)
		{
		}

		public DataView GetExternalDataView()
		{
			return _classLink?.ExternalDataView;
		}

		public DataView GetExternalDataView(PlantObjectId objId, bool includeEmptyValuesInFilter)
		{
			return _classLink?.GetExternalDataView(objId, includeEmptyValuesInFilter);
		}

		public Boolean AreAllLinkedValuesPresent(PlantObjectId objId)
		{
			if (_classLink != null)
				return _classLink.AreAllLinkedValuesPresent(objId);

			return false;
		}

		public Boolean AreAllLinkedValuesPresent(PlantObjectId objId, out List<string> emptyLinkedClassProperties, bool usePropertiesDisplayNames)
		{
			if (_classLink != null)
				return _classLink.AreAllLinkedValuesPresent(objId, out emptyLinkedClassProperties, usePropertiesDisplayNames);

			// With no class link this reports true and an empty list, whereas the one-argument
			// overload reports false.
			emptyLinkedClassProperties = new List<string>();
			return (true);
		}

		/// <returns>
		/// true - if all linked class properties are empty or there is no link <br></br>
		/// false - otherwise
		/// </returns>
		public Boolean AreAllLinkedValuesEmpty(PlantObjectId objId)
		{
			if (_classLink != null)
				return _classLink.AreAllLinkedValuesEmpty(objId);

			return true;
		}

		public void ImportValues(PlantObjectId objId, DataRow selectedExternalRow)
		{
			if (_classLink == null)
				return;
			// Invalid object ids are ignored rather than passed to the class link.
			if (!objId.IsValid)
				return;

			_classLink.ImportValues(objId, selectedExternalRow);
		}

		public DataRow GetMappedDataRow(PlantObjectId objId)
		{
			if (_classLink == null)
				return null;
			if (!objId.IsValid)
				return null;

			return _classLink.GetMappedDataRow(objId);
		}

		public DataRow GetMappedDataRow(PlantObjectId objId, IPropertyAccessor propertyAccessor)
		{
			if (_classLink == null)
				return null;
			if (!objId.IsValid)
				return null;

			return _classLink.GetMappedDataRow(objId, propertyAccessor);
		}

		public Boolean IsSyncModeUsed(SyncMode syncMode)
		{
			return _classLink == null ? false : _classLink.IsSyncModeUsed(syncMode);
		}

		public LinkConfigurationsManager LinkConfigurationsManager { get { return _prjLinksMng; } }

		public override string ToString()
		{
			return Name;
		}

		#endregion ILinkConfigurationHandler Members

		#region Events

		public event EventHandler ExtensionColumnsUpdated;
		public event EventHandler<ObjecRowIdEventArg> ObjectLinkedPropertiesValueChanged;

		#endregion Events

		internal void AcceptChanges()
		{
			// Link-wide actions run only after a successful Initialize.
			if (LinkStatus.Status != Status.Success)
				return;

			_classLink.AcceptChanges();
		}

		public void UpdateLink()
		{
			if (LinkStatus.Status != Status.Success)
				return;

			_classLink.UpdateLink();
		}

		public void UpdateLink(PlantObjectId poi)
		{
			if (LinkStatus.Status != Status.Success)
				return;

			_classLink.UpdateLink(poi);
		}

		internal Boolean HasChanges()
		{
			if (LinkStatus.Status != Status.Success)
				return false;
			// Guards the case where the status is Success but no class link was built.
			if (_classLink == null)
				return false;

			return _classLink.HasChanges();
		}

		#region Private Methods

		/// <summary>
		/// The class link is disposed first. The settings are written while _linkConfig is still
		/// set, because its Id names the file. Only then is the configuration cleared, and a failed
		/// write is logged.
		/// </summary>
		private void CleanUp()
		{
			if (_classLink != null)
			{
				_classLink.Dispose();
				_classLink = null;
			}

			if (_linkUserSettings != null)
			{
				if (_linkConfig != null)
				{
					// Save link config user settings in the .lcfs file
					try
					{
						String userSettingsFileName =
							AssembleLinkConfigUserSettingsFileName(_linkConfig.Id);
						_linkUserSettings.ToXml(userSettingsFileName);
					}
					catch (Exception exc)
					{
						Log.Error("[CleanUp] - caught away exception", exc);
					}
				}
				_linkUserSettings = null;
			}

			_linkConfig = null;
			// Changes the existing status object in place, so LinkStatus reports NotInitialized
			// until the next Initialize.
			_status.Status = Status.NotInitialized;
			_initialized = false;
		}

		private IDatabase_ GetPlantDatabaseForClassType(ClassType classType)
		{
			ProjectPartManager projectPartManager = GetProjectPartType(classType);

			// The plant database comes from the project part manager for the class type; a null
			// manager means null here.
			if (projectPartManager != null)
				return projectPartManager.Database;
			else
				return null;
		}

		private ProjectPartManager GetProjectPartType(ClassType classType)
		{
			ProjectPartType projectType;
			// PID maps to the PnId part and P3D to the Piping part; any other class type throws
			// ArgumentOutOfRangeException.
			switch (classType)
			{
				case ClassType.PID:
					projectType = ProjectPartType.PnId;
					break;
				case ClassType.P3D:
					projectType = ProjectPartType.Piping;
					break;
				default:
					throw new ArgumentOutOfRangeException("classType");
			}

			ProjectPartManager projectPartManager = _prjLinksMng.ProjectManager.GetPartType(projectType);
			return (projectPartManager != null ? projectPartManager : null);
		}

		/// <summary>
		/// The collection key is the file name only ("C:\\cfg\\Pumps.xml" gives "Pumps.xml"). When
		/// that key is absent, the full path is added and the lookup repeated; exceptions are
		/// stored in the status Error.
		/// </summary>
		private void LoadLinkConfig()
		{
			try
			{
				_status = new DataLinkStatus();
				LinkConfigurationCollection linkCfgs = SettingsManager.Instance.LinkConfigurationCollection;
				String ln = System.IO.Path.GetFileName(LinkConfigFileName);

				// Get the linkConfig from collection
				if (_linkConfig == null)
				{
					_linkConfig = linkCfgs[ln];
				}

				// Not exists yet:
				// Add the link configuration 
				// and get it
				if (_linkConfig == null)
				{
					linkCfgs.Add(LinkConfigFileName);
					_linkConfig = linkCfgs[ln];
				}
			}
			catch (Exception exc)
			{
				_status.Error = exc;
			}
		}

		private void OnExtensionClassLink_ExtensionColumnsUpdated(object sender, EventArgs e)
		{
			// Re-raised with this handler as sender and null event arguments.
			ExtensionColumnsUpdated?.Invoke(this, null);
		}

		#endregion Private Methods

		private static String AssembleLinkConfigUserSettingsFileName(String id)
		{
			String path = LinkConfiguration.GetCurrentProjectUserSettingsPath();
			String suffix = ".lcfs";
			// For an Id "abc" this yields "<user settings path>\\abc.lcfs".
			return (Path.Combine(path, id) + suffix);
		}
	}
}
