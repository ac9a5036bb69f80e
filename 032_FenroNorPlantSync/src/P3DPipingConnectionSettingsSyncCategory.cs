/*
 * Compares piping connection settings between a source and a target plant project, then writes the
 * chosen differences into the target. PreSyncInternal builds one root SyncItem in _items. Its
 * children are a joint-settings group, built from the Joint elements of each project's connector
 * config XML file, and one group per enabled simple setting such as weld gaps or pipe segments.
 * SynchronizeInternal must run afterwards, since it reads _items[0], matches each child by its
 * display name and applies every field left enabled. Simple values go to target project
 * properties, and joint changes are written back into the target's connector config file.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;

using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.P3dProjectParts;

namespace FenroNor.PlantSync
{
	/// <summary>
	/// Each field's Tag carries the value to apply: the boxed source value for a simple setting, or
	/// a JointInfo wrapping a Joint node for a joint change.
	/// </summary>
	internal class P3DPipingConnectionSettingsSyncCategory : SyncCategory
	{
		private static ILog Log => LogHelper.Log();

		internal P3DPipingConnectionSettingsSyncCategory(
			ProjectSynchronizer syncMng, 
			P3dPipingConnectionSettingsSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
		}

		public override string DisplayName 
			=> PlantToolsResources.PipingConnectionSettingsText;

		/// <summary>
		/// True because the joint group nests simple and compound subgroups below the root item.
		/// </summary>
		public override bool IsHierarchical => true;

		protected override void PreSyncInternal()
		{
			if (!(_syncInfo is P3dPipingConnectionSettingsSyncInfo syncInfo))
				return;

			// Both casts assume each project's 3D part is a PipingProject; any other type throws
			// InvalidCastException.
			PipingProject sourceProject = (PipingProject)_prjSyncer.SourceProject.P3DProjectPart;
			PipingProject targetProject = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			string text = string.Format(
				PlantToolsResources.PipingConnectionSettingsText, 
				PlantToolsResources.PipingConnectionSettingsText);

			RaiseStatusEvent(this, text, true);

			var item = new SyncItem(PlantToolsResources.PipingConnectionSettingsText);
			_items.Add(item);

			// Joints are added before the simple property groups, so their group appears first
			// under the root when present.
			PreSyncJoints(item, syncInfo, sourceProject, targetProject);
			PreSyncSimpleProperties(item, syncInfo, sourceProject, targetProject);
		}

		protected override void SynchronizeInternal()
		{
			var project = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			// Children are matched by display name, so a group whose name matches none of the
			// branches below has no effect.
			foreach (var item in _items[0].Items)
			{
				if (item.Name == PlantToolsResources.WeldGapsText)
				{
					SyncItemField field = item.Fields[0];

					// When the use-weld-gaps field is disabled, this continue also skips the gap
					// size field, because both sit in the same item.
					if (field.DisabledFromPresnc)
					{
						Log.DebugFormat(
							"SyncItemField: {0} - DisabledFromPresnc == {1}", 
							field.Name, 
							field.DisabledFromPresnc);

						continue;
					}

					if (field.Status == SyncStatus.Modified)
					{
						// The casts unbox the Tag that AddSyncField stored from the source
						// project's property, so they only succeed when the stored type is exactly
						// bool or double.
						project.UseWeldGaps = (bool)field.Tag;
					}

					field = item.Fields[1];

					if (field.Status == SyncStatus.Modified)
					{
						project.WeldGapSize = (double)field.Tag;
					}

					continue;
				}

				if (item.Name == PlantToolsResources.WeldDotsText)
				{
					SyncItemField field = item.Fields[0];

					if (field.DisabledFromPresnc)
					{
						Log.DebugFormat(
							"SyncItemField: {0} - DisabledFromPresnc == {1}",
							field.Name,
							field.DisabledFromPresnc);

						continue;
					}

					if (field.Status == SyncStatus.Modified)
					{
						project.WeldDiameter = (double)field.Tag;
					}

					continue;
				}

				if (item.Name == PlantToolsResources.PipeSegmentsText)
				{
					SyncItemField field = item.Fields[0];

					if (field.DisabledFromPresnc)
					{
						Log.DebugFormat(
							"SyncItemField: {0} - DisabledFromPresnc == {1}",
							field.Name,
							field.DisabledFromPresnc);

						continue;
					}

					if (field.Status == SyncStatus.Modified)
					{
						project.MinimumPipeLength = (double)field.Tag;
					}

					continue;
				}

				if (item.Name == PlantToolsResources.WaferBoltsText)
				{
					SyncItemField field = item.Fields[0];

					if (field.DisabledFromPresnc)
					{
						Log.DebugFormat(
							"SyncItemField: {0} - DisabledFromPresnc == {1}",
							field.Name,
							field.DisabledFromPresnc);

						continue;
					}

					if (field.Status == SyncStatus.Modified)
					{
						project.WaferBoltRounding = (double)field.Tag;
					}

					continue;
				}

				if (item.Name == PlantToolsResources.JointSettingsText)
				{
					foreach (SyncItem subItem in item.Items)
					{
						foreach (SyncItemField field in subItem.Fields)
						{
							if (field.DisabledFromPresnc)
							{
								Log.DebugFormat(
									"SyncItemField: {0} - DisabledFromPresnc == {1}",
									field.Name,
									field.DisabledFromPresnc);

								continue;
							}

							if (field.Status == SyncStatus.Modified)
							{
								// Each changed joint reloads and resaves the whole target config
								// file, so every edit starts from the file as the previous field
								// left it.
								var xmlDoc = new XmlDocument();
								if (!File.Exists(project.DefaultConnectorsConfigFile))
									throw new SystemException(
										string.Format(
											PlantToolsResources.Msg_PathNotFound,
											project.DefaultConnectorsConfigFile));

								xmlDoc.Load(project.DefaultConnectorsConfigFile);
								XmlElement element = xmlDoc.DocumentElement;

								var joint = field.Tag as JointInfo;

								// ImportNode with deep set to true copies the source project's
								// node and all its descendants into this document, because a node
								// owned by another XmlDocument cannot be inserted directly.
								XmlNode importedNode = xmlDoc.ImportNode(joint.Node, true);

								foreach (XmlNode node in element.GetElementsByTagName("Joint"))
								{
									// Joints are identified by the value of their first attribute,
									// the same key PreSyncJoints used. Only the first match is
									// replaced, and if none matches the file is saved unchanged.
									if (node.Attributes[0].Value == joint.Node.Attributes[0].Value)
									{
										node.ParentNode.ReplaceChild(importedNode, node);

										break;
									}
								}

								xmlDoc.Save(project.DefaultConnectorsConfigFile);
							}
							else if (field.Status == SyncStatus.New)
							{
								try
								{
									var xmlDoc = new XmlDocument();
									if (!File.Exists(project.DefaultConnectorsConfigFile))
										throw new SystemException(
											string.Format(
												PlantToolsResources.Msg_PathNotFound,
												project.DefaultConnectorsConfigFile));

									xmlDoc.Load(project.DefaultConnectorsConfigFile);
									XmlElement element = xmlDoc.DocumentElement;

									var joint = field.Tag as JointInfo;
									XmlNode importedNode = xmlDoc.ImportNode(joint.Node, true);
									// Appends under the root's "Joints" child. Any failure here,
									// including a missing file, is logged and passed on to the
									// caller.
									xmlDoc.DocumentElement["Joints"].AppendChild(importedNode);
									
									xmlDoc.Save(project.DefaultConnectorsConfigFile);
								}
								catch (Exception ex)
								{
									Log.Error("Adding a joint to the connector config file failed.", ex);
									throw;
								}
							}
							else if (field.Status == SyncStatus.Deleted)
							{
								var xmlDoc = new XmlDocument();
								if (!File.Exists(project.DefaultConnectorsConfigFile))
									throw new SystemException(
										string.Format(
											PlantToolsResources.Msg_PathNotFound,
											project.DefaultConnectorsConfigFile));

								xmlDoc.Load(project.DefaultConnectorsConfigFile);
								XmlElement element = xmlDoc.DocumentElement;

								var joint = field.Tag as JointInfo;

								// For a deleted joint the Tag wraps the target's own node, which
								// is located again here by its first attribute value in the
								// freshly loaded file.
								foreach (XmlNode node in element.GetElementsByTagName("Joint"))
								{
									if (node.Attributes[0].Value == joint.Node.Attributes[0].Value)
									{
										node.ParentNode.RemoveChild(node);

										break;
									}
								}

								xmlDoc.Save(project.DefaultConnectorsConfigFile);
							}
						}
					}

					continue;
				}
			}
		}

		private static void PreSyncJoints(
			SyncItem parentSyncItem,
			P3dPipingConnectionSettingsSyncInfo syncSettings,
			PipingProject srcProject,
			PipingProject tgtProject)
		{
			// Returns before touching any file when joint syncing is off; otherwise both config
			// files must exist or a SystemException stops the pre-sync.
			if (!syncSettings.Joints.Synchronize)
				return;

			EnsureFileExists(srcProject.DefaultConnectorsConfigFile);
			EnsureFileExists(tgtProject.DefaultConnectorsConfigFile);

			var srcDoc = new XmlDocument();
			srcDoc.Load(srcProject.DefaultConnectorsConfigFile);

			var tgtDoc = new XmlDocument();
			tgtDoc.Load(tgtProject.DefaultConnectorsConfigFile);

			// Keys are each Joint's first attribute value, and two joints with the same key make
			// ToDictionary throw ArgumentException. The result is null when the document has no
			// root element.
			Dictionary<string, XmlNode> sourceElements
				= srcDoc.DocumentElement?
					.GetElementsByTagName("Joint")
					.Cast<XmlNode>()
					.ToDictionary(
						node => node.Attributes?[0].Value,
						node => node);

			Dictionary<string, XmlNode> targetElements = 
				tgtDoc.DocumentElement?
					.GetElementsByTagName("Joint")
					.Cast<XmlNode>()
					.ToDictionary(
						node => node.Attributes?[0].Value,
						node => node);

			var syncItemJoints = new SyncItem(PlantToolsResources.JointSettingsText);
			var simpleJoints = new SyncItem(PlantToolsResources.SimpleJointText);
			var compoundJoints = new SyncItem(PlantToolsResources.CompoundJointsText);


			if (sourceElements != null && targetElements != null)
			{
				// Walking the target finds the modified and deleted joints. A key present in both
				// is left alone when OverwriteExistingItems is off, and with it on an equal node
				// is skipped.
				foreach (KeyValuePair<string, XmlNode> pair in targetElements)
				{
					CheckForCancellation();

					string key = pair.Key;
					XmlNode value = pair.Value;

					XmlNode node;

					if (sourceElements.TryGetValue(key, out node))
					{
						if (syncSettings.Joints.OverwriteExistingItems)
						{
							if (AreXmlNodesEqual(node, value))
								continue;

							// The field carries the source node so SynchronizeInternal can copy it
							// over the target's joint of the same key.
							var joint = new JointInfo(node);
							SyncItem syncItem = IsCompoundJoint(node) ? compoundJoints : simpleJoints;
							SyncItemField field = syncItem.AddModifiedField(
								PlantToolsResources.JointText, key, key, joint);

							field.RelPath = GetRelativePath(
								srcProject.OwnerPlantProject.ProjectFolderPath,
								srcProject.DefaultConnectorsConfigFile);
						}
					}
					else if (syncSettings.Joints.RemoveItemsNotInSource)
					{
						var joint = new JointInfo(value);
						SyncItem syncItem = IsCompoundJoint(value) ? compoundJoints : simpleJoints;
						SyncItemField field = syncItem.AddDeletedField(
							PlantToolsResources.JointText, key, joint);

						field.RelPath = GetRelativePath(
							tgtProject.OwnerPlantProject.ProjectFolderPath,
							tgtProject.DefaultConnectorsConfigFile);
					}
				}

				// Only source keys absent from the target become new fields. Example: source keys
				// A and B against target keys B and C give New for A, Modified for B if the nodes
				// differ, and Deleted for C when removal is enabled.
				if (syncSettings.Joints.AddMissingItems)
				{
					foreach (KeyValuePair<string, XmlNode> pair in sourceElements)
					{
						CheckForCancellation();

						string key = pair.Key;
						XmlNode value = pair.Value;

						if (!targetElements.ContainsKey(key))
						{
							var joint = new JointInfo(value);
							SyncItem syncItem = IsCompoundJoint(value) ? compoundJoints : simpleJoints;
							SyncItemField field = syncItem.AddNewField(
								PlantToolsResources.JointText, key, joint);

							field.RelPath = GetRelativePath(
								srcProject.OwnerPlantProject.ProjectFolderPath,
								srcProject.DefaultConnectorsConfigFile);
						}
					}
				}
			}

			// Empty subgroups and an empty joint group are not attached, so a joint section with
			// no differences does not appear.
			if (simpleJoints.Fields.Count > 0)
				syncItemJoints.AddChild(simpleJoints);

			if (compoundJoints.Fields.Count > 0)
				syncItemJoints.AddChild(compoundJoints);

			if (syncItemJoints.Items.Count > 0)
				parentSyncItem.AddChild(syncItemJoints);
		}

		private static void PreSyncSimpleProperties(SyncItem parentSyncItem,
			P3dPipingConnectionSettingsSyncInfo syncSettings,
			PipingProject srcProject, PipingProject tgtProject)
		{
			// Each enabled simple group is attached even when all its fields come out NotModified.
			if (syncSettings.PipeSegments.Synchronize)
			{
				var si = new SyncItem(PlantToolsResources.PipeSegmentsText);

				AddSyncField(si, PlantToolsResources.MinimumLengthText, 
					srcProject.MinimumPipeLength, tgtProject.MinimumPipeLength);

				parentSyncItem.AddChild(si);
			}

			if (syncSettings.WeldGaps.Synchronize)
			{
				var si = new SyncItem(PlantToolsResources.WeldGapsText);

				AddSyncField(si, PlantToolsResources.UseWeldGapsText, 
					srcProject.UseWeldGaps, tgtProject.UseWeldGaps);

				AddSyncField(si, PlantToolsResources.GapSizeText, 
					srcProject.WeldGapSize, tgtProject.WeldGapSize);

				parentSyncItem.AddChild(si);
			}

			if (syncSettings.WeldDots.Synchronize)
			{
				var si = new SyncItem(PlantToolsResources.WeldDotsText);

				AddSyncField(si, PlantToolsResources.DiameterText,
					srcProject.WeldDiameter, tgtProject.WeldDiameter);

				parentSyncItem.AddChild(si);
			}

			if (syncSettings.WaferBolts.Synchronize)
			{
				var si = new SyncItem(PlantToolsResources.WaferBoltsText);

				AddSyncField(si, PlantToolsResources.RoundUpToNearestText,
					srcProject.WaferBoltRounding, tgtProject.WaferBoltRounding);

				parentSyncItem.AddChild(si);
			}
		}

		private static void CheckForCancellation()
		{
			// PreSyncCancel is polled once per joint in both loops, so a cancel request ends the
			// comparison by throwing PreSyncCancelException.
			if (PreSyncCancel)
				throw new PreSyncCancelException("cancel from PipeConnectionSyncCategory");
		}

		private static bool IsCompoundJoint(XmlNode jointNode)
		{
			// A joint counts as compound only when it has a FittingElements child that itself has
			// child nodes; an empty or missing element means simple.
			XmlNode node = jointNode.SelectSingleNode("FittingElements");

			return node != null && node.HasChildNodes;
		}

		private static void AddSyncField<T>(SyncItem item, string fieldName, 
			T sourceValue, T targetValue)
		{
			// object.Equals compares the boxed values, so 0.5 against 0.25 gives Modified while
			// 3.0 against 3.0 gives NotModified. The target value's text is passed before the
			// source value's, and the raw source value becomes the field's Tag.
			SyncStatus status = (object.Equals(sourceValue, targetValue))
				? SyncStatus.NotModified : SyncStatus.Modified;

			item.AddField(fieldName, Convert.ToString(targetValue), 
				Convert.ToString(sourceValue), status, sourceValue);
		}

		private static void EnsureFileExists(string path)
		{
			if (!File.Exists(path))
				throw new SystemException(string.Format(PlantToolsResources.Msg_PathNotFound, path));
		}

		/// <summary>
		/// Wraps a Joint XmlNode so it can travel in a field's Tag. For new and modified fields the
		/// node belongs to the source document, and for deleted ones to the target document.
		/// </summary>
		class JointInfo
		{
			public JointInfo(XmlNode node)
			{
				Node = node;
			}

			public XmlNode Node { get; }
		}
	}
}
