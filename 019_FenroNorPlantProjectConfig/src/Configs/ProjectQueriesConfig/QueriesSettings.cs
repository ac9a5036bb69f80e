using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig
{
	[XmlRoot("Settings")]
	public class QueriesSettings : ConfigsBase
	{
		private static QueriesSettings _instance;

		public static readonly Guid _settingsId = new Guid("3f6b8c14-9d27-4a5e-b1c8-7e40f2a9d6b3");

		public const string QueriesConfigurationFile = "ProjectQueries.xml";
		public const string QueriesFolder = @"ACPlantTools\PluginUtils";

		public const string DefaultConfigName = "Data View";

		private static ILog Log => LogHelper.Log();

		public const int ActualSettingsVersion = 1;

		/// <summary>
		/// One entry per configured data view.
		/// </summary>
		public List<ProjectQuery> Configs { get; set; } = new List<ProjectQuery>();

		private static string _fileName;

		/// <summary>
		/// A settings object made while deserializing must not replace the singleton; only a
		/// directly made one becomes Instance.
		/// </summary>
		public QueriesSettings() : base(_settingsId, FileName, ActualSettingsVersion)
		{
			try
			{
				if (!LoadingFromXmlFile)
				{
					// Each new QueriesSettings made outside XML loading becomes the instance;
					// Clone puts the previous instance back afterwards.
					Instance = this;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		public static QueriesSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new QueriesSettings();
				}

				return _instance;
			}
			internal set => _instance = value;
		}

		[XmlIgnore]
		public bool HasConfigs => Configs != null && Configs.Count > 0;

		[XmlIgnore]
		public bool IsFirstVersion { get; set; } = false;

		[XmlIgnore]
		public QueriesSettings SaveCopy { get; set; } = null;

		/// <summary>
		/// True when a data view with the given name exists (case-insensitive).
		/// </summary>
		public bool Contains(string configName) => Get(configName) != null;

		public bool Contains(ProjectQuery query) => query != null && Contains(query.Id);

		public bool Contains(Guid id) =>
			Configs != null && Configs.Any(o => o != null && o.Id == id);

		/// <summary>
		/// Finds a data view by name (case-insensitive); null when unknown.
		/// </summary>
		public ProjectQuery Get(string configName)
		{
			if (string.IsNullOrWhiteSpace(configName) || Configs == null)
			{
				return null;
			}

			return Configs.FirstOrDefault(o => o != null &&
				string.Equals(o.Name, configName, StringComparison.CurrentCultureIgnoreCase));
		}

		public ProjectQuery GetById(Guid id) =>
			Configs?.FirstOrDefault(o => o != null && o.Id == id);

		/// <summary>
		/// Adds a data view, forcing a new id on collision and making the name unique.
		/// </summary>
		public ProjectQuery Add(ProjectQuery query)
		{
			if (query == null)
			{
				return null;
			}

			if (Configs == null)
			{
				Configs = new List<ProjectQuery>();
			}

			if (Contains(query.Id))
			{
				query.Id = Guid.NewGuid();
			}

			// A clash on id gets a fresh Guid, and a clash on name gets a numbered suffix, so the
			// new entry never shadows an existing one.
			query.Name = UniqueName(query.Name);
			Configs.Add(query);
			Sort();
			return query;
		}

		/// <summary>
		/// Creates, adds and returns a new data view with the given name; falls back to
		/// the default name when <paramref name="configName"/> is empty.
		/// </summary>
		public ProjectQuery Add(string configName)
		{
			if (string.IsNullOrWhiteSpace(configName))
			{
				configName = DefaultConfigName;
			}

			return Add(new ProjectQuery(configName));
		}

		public void Remove(string configName) => Remove(Get(configName));

		public void Remove(ProjectQuery query)
		{
			if (query != null && Contains(query))
			{
				Configs.Remove(query);
			}
		}

		/// <summary>
		/// Renames the data view to a unique, non-empty name.
		/// </summary>
		public ProjectQuery Rename(ProjectQuery query, string newName)
		{
			if (query != null && Contains(query) && !string.IsNullOrWhiteSpace(newName))
			{
				// The renamed query is excluded from the name check, so keeping its own name, or
				// changing only its case, does not add a suffix.
				query.Name = UniqueName(newName, query);
				Sort();
			}

			return query;
		}

		/// <summary>
		/// Copies the data view under a new id; the copy gets a unique name.
		/// </summary>
		public ProjectQuery Duplicate(ProjectQuery query)
		{
			if (query == null || !Contains(query))
			{
				return null;
			}

			var copy = query.Clone();
			copy.Id = Guid.NewGuid();
			return Add(copy);
		}

		/// <summary>
		/// Orders the configs by name (case-insensitive); this order is persisted.
		/// </summary>
		public void Sort() =>
			Configs?.Sort((a, b) =>
				string.Compare(a?.Name, b?.Name, StringComparison.CurrentCultureIgnoreCase));

		private string UniqueName(string desiredName, ProjectQuery exclude = null)
		{
			if (string.IsNullOrWhiteSpace(desiredName))
			{
				desiredName = DefaultConfigName;
			}

			bool Taken(string candidate) => Configs != null && Configs.Any(o =>
				o != null && o != exclude && string.Equals(o.Name, candidate,
					StringComparison.CurrentCultureIgnoreCase));

			if (!Taken(desiredName))
			{
				return desiredName;
			}

			var counter = 1;
			string result;
			do
			{
				// For example "Data View" taken gives "Data View (1)", then "(2)" and so on, until
				// a free name is found.
				result = $"{desiredName} ({counter++})";
			} while (Taken(result));

			return result;
		}

		public QueriesSettings Clone()
		{
			var previous = _instance;
			var result = new QueriesSettings();
			_instance = previous;
			result.AssignFrom(this);
			result.SettingsVersion = ActualSettingsVersion;
			return result;
		}

		public void AssignFrom(QueriesSettings src)
		{
			// The list is always replaced, so a null source leaves empty configs and no shared
			// references to the source.
			Configs = new List<ProjectQuery>();
			if (src == null)
			{
				return;
			}

			if (src.Configs != null)
			{
				foreach (var query in src.Configs)
				{
					if (query != null)
					{
						Configs.Add(query.Clone());
					}
				}
			}

			SettingsVersion = src.SettingsVersion;
		}

		public void MakeSaveCopy()
		{
			SaveCopy = Clone();
		}

		public bool HasChanges()
		{
			if (IsFirstVersion)
			{
				return true;
			}

			if (SaveCopy == null)
			{
				return true;
			}

			// Serialized XML as fingerprint, no need to compare the config members by hand.
			return !string.Equals(ToXmlString(this), ToXmlString(SaveCopy), StringComparison.Ordinal);
		}

		private static string ToXmlString(QueriesSettings settings)
		{
			if (settings == null)
			{
				return string.Empty;
			}

			try
			{
				var ser = new XmlSerializer(typeof(QueriesSettings));
				var sb = new StringBuilder();
				using (var writer = System.Xml.XmlWriter.Create(sb, new System.Xml.XmlWriterSettings
				{
					OmitXmlDeclaration = true
				}))
				{
					ser.Serialize(writer, settings);
				}

				return sb.ToString();
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				// A failed serialization gives a unique string, so the two texts differ and the
				// settings count as changed.
				return Guid.NewGuid().ToString();
			}
		}

		public void Reset()
		{
			// Without a save copy, HasChanges is true and AssignFrom(null) empties the configs.
			if (HasChanges())
			{
				AssignFrom(SaveCopy);
			}
		}

		// Default home of the queries file: <project>\<QueriesFolder>. The project
		// folder can change between calls, so the path is resolved dynamically.
		[XmlIgnore]
		private static string ProjectQueriesFolder
		{
			get
			{
				var projectDir = PlantProject_.ProjectFolderPath;
				return string.IsNullOrEmpty(projectDir)
					? QueriesFolder
					: Path.Combine(projectDir, QueriesFolder);
			}
		}

		[XmlIgnore]
		public static string FileName
		{
			get
			{
				// Rebuilt on every read from the current project folder, so a value set earlier is
				// overwritten here.
				_fileName = Path.Combine(ProjectQueriesFolder, QueriesConfigurationFile);
				return _fileName;
			}
			internal set => _fileName = value;
		}

		[XmlIgnore]
		public string InternalFileName
		{
			get => FileName;
			set => _fileName = value;
		}

		/// <summary>
		/// Loads the queries from disc; a missing or unreadable file yields empty settings.
		/// </summary>
		public QueriesSettings Load(string queriesFileName = null, bool ignoreDefault = false)
		{
			QueriesSettings result = null;
			try
			{
				IsFirstVersion = false;
				var fileName = FileName;
				if (!string.IsNullOrWhiteSpace(queriesFileName))
				{
					fileName = queriesFileName;
				}

				try
				{
					// A missing file gives empty settings rather than an error; a corrupt file is
					// logged and also gives empty settings.
					result = FileExists(fileName)
						? FromXmlFile<QueriesSettings>(fileName, false)
						: new QueriesSettings();
				}
				catch (Exception ex)
				{
					Log.Error(ex.Message, ex);
					result = new QueriesSettings();
				}

				if (result != null)
				{
					result.SettingsVersion = ActualSettingsVersion;
					// The snapshot is taken right after loading, so HasChanges starts out false
					// for the loaded data.
					result.MakeSaveCopy();
				}

				if (!ignoreDefault)
				{
					// With ignoreDefault the file is read without replacing the shared instance.
					_instance = result;
				}

				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Saves the queries when changed or when forced; updates the save copy on success.
		/// </summary>
		public void Save(bool force = false, bool raiseChangedEvent = true)
		{
			string fileName = null;
			// HasChanges is checked only when not forced; the save copy is refreshed only after
			// the file was written.
			var saved = force || HasChanges();
			try
			{
				if (saved)
				{
					fileName = FileName;
					SettingsVersion = ActualSettingsVersion;

					ToXmlFile(this, fileName);
					IsFirstVersion = false;
					MakeSaveCopy();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false) => false;

		/// <summary>
		/// Persists the queries file when something changed.
		/// </summary>
		public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			try
			{
				var hasChanges = HasChanges();
				if (hasChanges)
				{
					Save();
				}

				return hasChanges;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		public override string ToString()
		{
			return $"{base.ToString()} <{Configs?.Count ?? 0}>, <{IsFirstVersion}>";
		}
	}
}
