/*
 * Converts legacy equipment (.edc) and nozzle (.ndc) XML link configurations in one folder into
 * NonSpecDrivenLinkConfiguration objects and deletes each original once its replacement is saved.
 * Migrate scans the folder and hands each file to one of two per-file methods that differ only in
 * class names, XML root and name suffix. Each method copies the PnPID property, every parsable
 * property pair and the LinkDisabled flag, then picks a name that avoids an existing .sdc file in
 * the folder. Property pairs with any missing or invalid field are logged and skipped rather than
 * aborting the file.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace FenroNor.PlantSpecDrivenCommon
{
	public static class MigrateOldEquipmentAndNozzleConfigs
	{
		/// <summary>
		/// Calls LogHelper.Log() again on every access instead of caching the logger.
		/// </summary>
		private static ILog Log { get { return LogHelper.Log(); } }

		/// <summary>
		/// A missing folder is ignored silently. GetFiles lists only top-level files and returns an
		/// array, so deleting files during the loop does not disturb it. The extension match is
		/// exact and case-sensitive, so ".EDC" is skipped. An exception thrown for one file stops
		/// the loop, and files migrated before it stay migrated and deleted.
		/// </summary>
		public static void Migrate(string folder)
		{
			if (Directory.Exists(folder))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(folder);
				foreach (FileInfo fileInfo in dirInfo.GetFiles())
				{
					if (fileInfo.Extension == ".edc")
					{
						MigrateEquipmentFile(folder, fileInfo);
					}
					else if (fileInfo.Extension == ".ndc")
					{
						MigrateNozzleFile(folder, fileInfo);
					}
				}
			}
		}

		/// <summary>
		/// All six child elements are required. The first one that is missing, empty or unparsable
		/// is logged, and the method returns null so the caller drops the whole pair.
		/// </summary>
		private static PropertyPair ParsePropertyPair(XmlNode node)
		{
			PropertyPair propertyPair = new PropertyPair();
			XmlNode nodeToRead = node.SelectSingleNode("./PIDProperty");
			if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
			{
				propertyPair.PIDProperty = nodeToRead.InnerText;
			}
			else
			{
				Log.Error("Node PIDProperty not found or empty");
				return null;
			}
			nodeToRead = node.SelectSingleNode("./P3DProperty");
			if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
			{
				propertyPair.P3DProperty = nodeToRead.InnerText;
			}
			else
			{
				Log.Error("Node P3DProperty not found or empty");
				return null;
			}
			nodeToRead = node.SelectSingleNode("./MapProperty");
			if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
			{
				bool mapProperty;
				// Boolean.TryParse ignores case and surrounding whitespace, so "True" and " false
				// " are both accepted.
				if (Boolean.TryParse(nodeToRead.InnerText, out mapProperty))
				{
					propertyPair.MapProperty = mapProperty;
				}
				else
				{
					Log.Error("Could not parse MapProperty value:" + nodeToRead.InnerText);
					return null;
				}
			}
			else
			{
				Log.Error("Node MapProperty not found or empty");
				return null;
			}
			nodeToRead = node.SelectSingleNode("./UseForInconsistencyCheck");
			if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
			{
				bool usePropertyForInconsistencyCheck;
				if (Boolean.TryParse(nodeToRead.InnerText, out usePropertyForInconsistencyCheck))
				{
					propertyPair.UseForInconsistencyCheck = usePropertyForInconsistencyCheck;
				}
				else
				{
					Log.Error("Could not parse UseForInconsistencyCheck value:" + nodeToRead.InnerText);
					return null;
				}
			}
			else
			{
				Log.Error("Node UseForInconsistencyCheck not found or empty");
				return null;
			}
			nodeToRead = node.SelectSingleNode("./InconsistencyUpdateType");
			if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
			{
				InconsistencyUpdateType inconsistencyUpdateType;
				// This Enum.TryParse overload is case-sensitive, and it also accepts numeric text
				// such as "2" whether or not that value is a defined member.
				if (Enum.TryParse(nodeToRead.InnerText, out inconsistencyUpdateType))
				{
					propertyPair.InconsistencyUpdateType = inconsistencyUpdateType;
				}
				else
				{
					Log.Error("Could not parse InconsistencyUpdateType value:" + nodeToRead.InnerText);
					return null;
				}
			}
			else
			{
				Log.Error("Node InconsistencyUpdateType not found or empty");
				return null;
			}
			nodeToRead = node.SelectSingleNode("./AllowIgnoringInconsistency");
			if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
			{
				bool allowIgnoringInconsistency;
				if (Boolean.TryParse(nodeToRead.InnerText, out allowIgnoringInconsistency))
				{
					propertyPair.AllowIgnoringInconsistency = allowIgnoringInconsistency;
				}
				else
				{
					Log.Error("Could not parse AllowIgnoringInconsistency value:" + nodeToRead.InnerText);
					return null;
				}
			}
			else
			{
				Log.Error("Node AllowIgnoringInconsistency not found or empty");
				return null;
			}
			return propertyPair;
		}

		/// <summary>
		/// Maps the legacy EquipmentLinkConfiguration root onto a link between the PID and P3D
		/// classes, which are both named "Equipment".
		/// </summary>
		private static void MigrateEquipmentFile(string folder, FileInfo fileInfo)
		{
			NonSpecDrivenLinkConfiguration config = NonSpecDrivenLinkConfiguration.CreateNew();
			config.PIDClassName = "Equipment";
			config.P3DClassName = "Equipment";
			// The using block must close the stream before the final File.Delete, which could
			// otherwise fail on the still-open handle.
			using (FileStream configStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlDocument configDocument = new XmlDocument();
				configDocument.Load(configStream);
				XmlNode nodeToRead = configDocument.SelectSingleNode("./EquipmentLinkConfiguration/P3D_PIDPnPIDProperty");
				// Unlike the other fields, an empty PnPID property is copied as it is.
				if (nodeToRead != null)
				{
					config.P3D_PIDPnPIDProperty = nodeToRead.InnerText;
				}
				XmlNodeList nodeList = configDocument.SelectNodes("./EquipmentLinkConfiguration/PIDToP3DPropertiesMap/ClassPropertiesMap_Equip/MappedProperties/Equipment_PropertyPair");
				// SelectNodes returns an empty list when nothing matches, so a file without pairs
				// still migrates with an empty map.
				if (nodeList != null && nodeList.Count > 0)
				{
					foreach (XmlNode propertyPairNode in nodeList)
					{
						PropertyPair propertyPair = ParsePropertyPair(propertyPairNode);
						if (propertyPair != null)
						{
							config.PIDToP3DPropertiesMap.Add(propertyPair);
						}

					}
				}
				nodeToRead = configDocument.SelectSingleNode("./EquipmentLinkConfiguration/LinkDisabled");
				if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
				{
					bool linkDisabled;
					// Text that does not parse as a boolean is ignored silently, and LinkDisabled
					// keeps whatever value CreateNew gave it.
					if (Boolean.TryParse(nodeToRead.InnerText, out linkDisabled))
					{
						config.LinkDisabled = linkDisabled;
					}
				}
			}
			// For example, "Pumps.edc" becomes "Pumps". If Pumps.sdc exists, it becomes
			// "Pumps_Equipment". If that also exists, a GUID is appended, and that final name is
			// not checked again.
			string configNameWIthoutExtension = Path.GetFileNameWithoutExtension(fileInfo.FullName);
			string newConfigName = configNameWIthoutExtension;
			if (File.Exists(Path.Combine(folder, newConfigName + ".sdc")))
			{
				newConfigName = configNameWIthoutExtension + "_Equipment";
				if (File.Exists(Path.Combine(folder, newConfigName + ".sdc")))
				{
					newConfigName = configNameWIthoutExtension + "_Equipment_" + Guid.NewGuid().ToString();
				}
			}
			config.Name = newConfigName;
			config.Save(-1);
			// The original is deleted only after Save returns, so if Save throws, the .edc file
			// stays for a later run.
			File.Delete(fileInfo.FullName);
		}

		/// <summary>
		/// Mirrors MigrateEquipmentFile for the NozzleLinkConfiguration root. Note that the PID
		/// class name is the plural "Nozzles" while the P3D class name is the singular "Nozzle".
		/// </summary>
		private static void MigrateNozzleFile(string folder, FileInfo fileInfo)
		{
			NonSpecDrivenLinkConfiguration config = NonSpecDrivenLinkConfiguration.CreateNew();
			config.PIDClassName = "Nozzles";
			config.P3DClassName = "Nozzle";
			using (FileStream configStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.ReadWrite))
			{
				XmlDocument configDocument = new XmlDocument();
				configDocument.Load(configStream);
				XmlNode nodeToRead = configDocument.SelectSingleNode("./NozzleLinkConfiguration/P3D_PIDPnPIDProperty");
				if (nodeToRead != null)
				{
					config.P3D_PIDPnPIDProperty = nodeToRead.InnerText;
				}
				XmlNodeList nodeList = configDocument.SelectNodes("./NozzleLinkConfiguration/PIDToP3DPropertiesMap/ClassPropertiesMap_Nozzle/MappedProperties/Nozzle_PropertyPair");
				if (nodeList != null && nodeList.Count > 0)
				{
					foreach (XmlNode propertyPairNode in nodeList)
					{
						PropertyPair propertyPair = ParsePropertyPair(propertyPairNode);
						if (propertyPair != null)
						{
							config.PIDToP3DPropertiesMap.Add(propertyPair);
						}

					}
				}
				nodeToRead = configDocument.SelectSingleNode("./NozzleLinkConfiguration/LinkDisabled");
				if (nodeToRead != null && !String.IsNullOrEmpty(nodeToRead.InnerText))
				{
					bool linkDisabled;
					if (Boolean.TryParse(nodeToRead.InnerText, out linkDisabled))
					{
						config.LinkDisabled = linkDisabled;
					}
				}
			}
			string configNameWIthoutExtension = Path.GetFileNameWithoutExtension(fileInfo.FullName);
			string newConfigName = configNameWIthoutExtension;
			if (File.Exists(Path.Combine(folder, newConfigName + ".sdc")))
			{
				// Collisions are resolved the same way, with a "_Nozzle" suffix and then a GUID,
				// so "Pumps.ndc" can become "Pumps_Nozzle".
				newConfigName = configNameWIthoutExtension + "_Nozzle";
				if (File.Exists(Path.Combine(folder, newConfigName + ".sdc")))
				{
					newConfigName = configNameWIthoutExtension + "_Nozzle_" + Guid.NewGuid().ToString();
				}
			}
			config.Name = newConfigName;
			config.Save(-1);
			File.Delete(fileInfo.FullName);
		}
	}
}
