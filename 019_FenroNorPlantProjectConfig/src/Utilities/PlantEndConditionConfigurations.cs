/*
 * Loads end condition definitions from EndCodesConfig.xml in the Plant support folder, caches them
 * in static fields and hands out filtered subsets by kind: flange, wafer, lug, lapped and special.
 * The full list is read lazily through EndConditions, and each subset and name list is built from
 * it on first use. LoadEndConditions, SaveEndConditions and a FileSystemWatcher (set up when the
 * path is first resolved) clear these caches, so the next access rebuilds them. Callers edit
 * EndConditionsConfiguration and then call SaveEndConditions to write it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.AutoCAD.ApplicationServices.Core;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Utilities
{
	public static class PlantEndConditionConfigurations
	{
		private static List<EndCondition> _endConditions;
		/// <summary>
		/// Resolved once, when the type is first used. If it comes back empty, the path getter
		/// returns null and loading and saving do nothing.
		/// </summary>
		private static readonly string _plantSupportPath = AutoCADRegistryUtil.GetPlantSupportPath(AutoCADVersionHelper.GetVersionFromMajor(Application.Version), PlantType.P3dPlant);
		private static string _endConditionsConfigFileName;

		private static string EndConditionsConfigFilePath
		{
			get
			{
				// The watcher is created only when the path is first built, or rebuilt after a
				// change event has cleared the name.
				if (string.IsNullOrEmpty(_endConditionsConfigFileName) && !string.IsNullOrEmpty(_plantSupportPath))
				{
					var path = _plantSupportPath;
					var fileName = "EndCodesConfig.xml";
					_endConditionsConfigFileName = Path.Combine(path, fileName);
					// Filter limits events to this one file name inside the support folder. Any
					// change, creation, deletion or rename of that file invalidates the caches.
					var watcher = new FileSystemWatcher()
					{
						Path = path,
						NotifyFilter = NotifyFilters.LastAccess
						               | NotifyFilters.LastWrite
						               | NotifyFilters.FileName
						               | NotifyFilters.DirectoryName,
						Filter = fileName
					};
					watcher.Changed += OnEndCodesConfigXmlChanged;
					watcher.Created += OnEndCodesConfigXmlChanged;
					watcher.Deleted += OnEndCodesConfigXmlChanged;
					watcher.Renamed += OnEndCodesConfigXmlChanged;
					watcher.EnableRaisingEvents = true;
				}

				return _endConditionsConfigFileName;
			}
		}

		/// <summary>
		/// Runs on a watcher event. Afterwards, the next EndConditions access reloads the list from
		/// disk.
		/// </summary>
		private static void OnEndCodesConfigXmlChanged(object source, FileSystemEventArgs e)
		{
			_endConditions = null;
			// Clearing the name forces the path getter to run again; the per-type lists are
			// cleared as well so they are rebuilt from the reloaded file.
			_endConditionsConfigFileName = null;
			CleanEndConditionCache();
		}

		private static EndConditionsConfiguration _endConditionsConfiguration;

		/// <summary>
		/// When the path is unknown or the file is missing, the configuration already held is
		/// returned unchanged, and it may be null. In every case the cached lists are dropped, so
		/// they are rebuilt from whatever configuration is returned.
		/// </summary>
		public static EndConditionsConfiguration LoadEndConditions()
		{
			if (!string.IsNullOrEmpty(EndConditionsConfigFilePath))
			{
				if (File.Exists(EndConditionsConfigFilePath))
				{
					var xmlSerializer = new XmlSerializer(typeof(EndConditionsConfiguration));
					using (var fileReader = XmlReader.Create(EndConditionsConfigFilePath))
					{
						_endConditionsConfiguration = (EndConditionsConfiguration)xmlSerializer.Deserialize(fileReader);
					}
				}
			}
			_endConditions = null;
			CleanEndConditionCache();
			return _endConditionsConfiguration;
		}

		public static void SaveEndConditions()
		{
			if (!string.IsNullOrEmpty(EndConditionsConfigFilePath))
			{
				if (File.Exists(EndConditionsConfigFilePath))
				{
					// Keeps the previous file as a .bak beside it, overwriting any older backup.
					File.Copy(EndConditionsConfigFilePath, EndConditionsConfigFilePath + ".bak", true);
				}

				var xmlSerializer = new XmlSerializer(typeof(EndConditionsConfiguration));

				// StreamWriter creates the file or truncates an existing one, so the serialized
				// configuration fully replaces the old content.
				using (var streamWriter = new StreamWriter(EndConditionsConfigFilePath))
				{
					var settings = new XmlWriterSettings { Indent = true, IndentChars = "    " };
					using (var writer = XmlWriter.Create(streamWriter, settings))
					{
						xmlSerializer.Serialize(writer, _endConditionsConfiguration);
					}
				}

				// The in-memory configuration is discarded too, so the next EndConditions access
				// reads back what was just written instead of reusing the edited object.
				_endConditions = null;
				_endConditionsConfiguration = null;
				CleanEndConditionCache();
			}
		}

		public static List<EndCondition> EndConditions
		{
			get
			{
				if (_endConditions == null)
				{
					// An empty list is used if the load returns no configuration, for example when
					// the file does not exist yet.
					_endConditions = LoadEndConditions()?.EndConditions ?? new List<EndCondition>();
					// The subsets are cleared again after the assignment, so none built from an
					// earlier list survive.
					CleanEndConditionCache();
				}
				return _endConditions;
			}
		}

		/// <summary>
		/// The setter replaces the held configuration without clearing the cached lists.
		/// SaveEndConditions writes whatever is held here.
		/// </summary>
		public static EndConditionsConfiguration EndConditionsConfiguration
		{
			get { return _endConditionsConfiguration; }
			set { _endConditionsConfiguration = value; }
		}

		#region Get subset end conditions based on provided attribute
		/// <summary>
		/// Lazy per-kind caches derived from EndConditions. CleanEndConditionCache resets all of
		/// them together, and each is rebuilt on its next access.
		/// </summary>
		private static List<EndCondition> _flangeEndConditions;
		private static List<EndCondition> _waferEndConditions;
		private static List<EndCondition> _lugEndConditions;
		private static List<EndCondition> _lappedEndConditions;
		private static List<EndCondition> _specialEndConditions;
		private static List<string> _flangeEndConditionNames;
		private static List<string> _waferEndConditionNames;
		private static List<string> _lugEndConditionNames;
		private static List<string> _lappedEndConditionNames;
		private static List<string> _specialEndConditionNames;
		private static List<string> _specialEndConditionKeys;

		private static void CleanEndConditionCache()
		{
			_flangeEndConditions = null;
			_waferEndConditions = null;
			_lugEndConditions = null;
			_lappedEndConditions = null;
			_specialEndConditions = null;
			_flangeEndConditionNames = null;
			_waferEndConditionNames = null;
			_lugEndConditionNames = null;
			_lappedEndConditionNames = null;
			_specialEndConditionNames = null;
			_specialEndConditionKeys = null;
		}

		/// <summary>
		/// Matches on Name with an exact, case-sensitive comparison and returns the first hit, or
		/// null when nothing matches.
		/// </summary>
		public static EndCondition GetEndCondition(string jointName)
		{
			var results = EndConditions.Where(o => o.Name == jointName).Distinct().ToList();

			if (results == null || results.Count <= 0)
			{
				return null;
			}

			return results[0];
		}

		public static List<EndCondition> FlangeEndConditions
		{
			get
			{
				if (_flangeEndConditions == null)
				{
					_flangeEndConditions = EndConditions.Where(o => o.IsFlange).Distinct().ToList();
				}
				return _flangeEndConditions;
			}
		}

		public static List<string> FlangeEndConditionNames
		{
			get
			{
				if (_flangeEndConditionNames == null)
				{
					// Name lists take distinct names from the subset, so two entries that share a
					// Name appear once.
					_flangeEndConditionNames = FlangeEndConditions.Select(item => item.Name).Distinct().ToList();
				}
				return _flangeEndConditionNames;
			}
		}

		/// <summary>
		/// Unlike the name lists, the Is...EndCondition checks compare against Key, not Name. A
		/// null or empty argument returns false without building the subset.
		/// </summary>
		public static bool IsFlangedEndCondition(string endCondition)
		{
			return !string.IsNullOrEmpty(endCondition) && FlangeEndConditions.Any(o => o.Key == endCondition);
		}

		public static List<EndCondition> WaferEndConditions
		{
			get
			{
				if (_waferEndConditions == null)
				{
					_waferEndConditions = EndConditions.Where(o => o.IsWafer).Distinct().ToList();
				}
				return _waferEndConditions;
			}
		}

		public static List<string> WaferEndConditionNames
		{
			get
			{
				if (_waferEndConditionNames == null)
				{
					_waferEndConditionNames = WaferEndConditions.Select(item => item.Name).Distinct().ToList();
				}
				return _waferEndConditionNames;
			}
		}

		public static bool IsWaferEndCondition(string endCondition)
		{
			return !string.IsNullOrEmpty(endCondition) && WaferEndConditions.Any(o => o.Key == endCondition);
		}

		public static List<EndCondition> LugEndConditions
		{
			get
			{
				if (_lugEndConditions == null)
				{
					_lugEndConditions = EndConditions.Where(o => o.IsLug).Distinct().ToList();
				}
				return _lugEndConditions;
			}
		}

		public static List<string> LugEndConditionNames
		{
			get
			{
				if (_lugEndConditionNames == null)
				{
					_lugEndConditionNames = LugEndConditions.Select(item => item.Name).Distinct().ToList();
				}
				return _lugEndConditionNames;
			}
		}

		public static bool IsLugEndCondition(string endCondition)
		{
			return !string.IsNullOrEmpty(endCondition) && LugEndConditions.Any(o => o.Key == endCondition);
		}

		public static List<EndCondition> LappedEndConditions
		{
			get
			{
				if (_lappedEndConditions == null)
				{
					_lappedEndConditions = EndConditions.Where(o => o.IsLapped).Distinct().ToList();
				}
				return _lappedEndConditions;
			}
		}

		public static List<string> LappedEndConditionNames
		{
			get
			{
				if (_lappedEndConditionNames == null)
				{
					_lappedEndConditionNames = LappedEndConditions.Select(item => item.Name).Distinct().ToList();
				}
				return _lappedEndConditionNames;
			}
		}

		public static bool IsLappedEndCondition(string endCondition)
		{
			return !string.IsNullOrEmpty(endCondition) && LappedEndConditions.Any(o => o.Key == endCondition);
		}

		public static List<EndCondition> SpecialEndConditions
		{
			get
			{
				if (_specialEndConditions == null)
				{
					_specialEndConditions = EndConditions.Where(o => o.IsSpecial).Distinct().ToList();
				}
				return _specialEndConditions;
			}
		}

		public static List<string> SpecialEndConditionNames
		{
			get
			{
				if (_specialEndConditionNames == null)
				{
					_specialEndConditionNames = SpecialEndConditions.Select(item => item.Name).Distinct().ToList();
				}
				return _specialEndConditionNames;
			}
		}

		public static bool IsSpecialEndCondition(string endCondition)
		{
			return !string.IsNullOrEmpty(endCondition) && SpecialEndConditions.Any(o => o.Key == endCondition);
		}

		public static List<string> SpecialEndConditionKeys
		{
			get
			{
				if (_specialEndConditionKeys == null)
				{
					// Collects the SpecialIdentifier values of the special end conditions, not
					// their names or keys.
					_specialEndConditionKeys = SpecialEndConditions.Select(item => item.SpecialIdentifier).Distinct().ToList();
				}
				return _specialEndConditionKeys;
			}
		}

		/// <summary>
		/// Decides by suffix alone, without consulting the loaded list. With the default
		/// case-sensitive comparison, "XX_ET" gives true and "XX_et" gives false.
		/// </summary>
		public static bool IsSpecialPlantEndCondition(string endCondition)
		{
			return !string.IsNullOrEmpty(endCondition) && endCondition.EndsWith("_ET");
		}
		#endregion
	}
}
