/*
 * Compares the layer and color automation settings of two Plant 3D projects and writes the
 * differences into the target. PreSyncInternal builds one root SyncItem with up to two children.
 * One is a General item with the automation flag and the current scheme. The other is a Schemes
 * item with one field per scheme that changed, is missing from the target or is to be removed, and
 * its changed and new fields carry a SchemeInfo snapshot of the source scheme. SynchronizeInternal
 * reads the root from _items[0], finds the children by their display names and applies the stored
 * values; the flags in P3dLayerandColorSettingsSyncInfo decide which parts are compared.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.ProcessPower.P3dProjectParts;
using log4net;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections;
using System.Collections.Specialized;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
	/// <summary>
	/// Synchronization category for the layer/color settings.
	/// </summary>
	internal class P3DLayerColorSettingsSyncCategory : SyncCategory
	{
		#region [Private/Protected Fields]

		/// <summary>
		/// Log.
		/// </summary>
		private static ILog Log => PlantToolLogger.LogHelper.Log();

		#endregion

		#region [Constructor]

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="syncMng"></param>
		/// <param name="syncInfo"></param>
		internal P3DLayerColorSettingsSyncCategory(ProjectSynchronizer syncMng, P3dLayerandColorSettingsSyncInfo syncInfo) 
			: base(syncMng, syncInfo)
		{
		}
		#endregion

		/// <summary>
		/// Display name of the category.
		/// </summary>
		public override string DisplayName => PlantToolsResources.LayerAndColorSettingsText;

		/// <summary>
		/// Is this category a hierarchical one?
		/// </summary>
		public override bool IsHierarchical => true;

		#region [Protected Methods]

		/// <summary>
		/// Pre-synchronizes the category.
		/// </summary>
		protected override void PreSyncInternal()
		{
			// Any other sync info type produces no items.
			P3dLayerandColorSettingsSyncInfo cInfo = _syncInfo as P3dLayerandColorSettingsSyncInfo;
			if (cInfo == null)
			{
				return;
			}

			string progressStr = string.Format(PlantToolsResources.LayerAndColorSettingsText,PlantToolsResources.LayerAndColorSettingsText);
			RaiseStatusEvent(this, progressStr, true);

			SyncPlantProject srcPrj = _prjSyncer.SourceProject;
			SyncPlantProject tgtPrj = _prjSyncer.TargetProject;
			PipingProject srcP3dPrj = (PipingProject)srcPrj.P3DProjectPart;
			PipingProject tgtP3dPrj = (PipingProject)tgtPrj.P3DProjectPart;

			SyncItem layColSetsItem = new SyncItem(PlantToolsResources.LayerAndColorSettingsText);
			_items.Add(layColSetsItem);
			
			// General.
			if (cInfo.General.Synchronize)
			{
				SyncItem generalItem = new SyncItem(PlantToolsResources.GeneralText);
				if (cInfo.General.LayerAndColor)
				{
					bool isSrcAutomateL = false;
					bool isTgtAutomateL = false;
					srcP3dPrj.GetAutomateLayerAndColor(ref isSrcAutomateL);
					tgtP3dPrj.GetAutomateLayerAndColor(ref isTgtAutomateL);
					// The flag field keeps the source value as its tag. SynchronizeInternal casts
					// that tag back to bool and applies it, so the tag must stay a boolean.
					SyncStatus layoutUseLayerColorStatus = 
						(isSrcAutomateL != isTgtAutomateL) ? SyncStatus.Modified : SyncStatus.NotModified;
					generalItem.AddField(
						PlantToolsResources.LayerAndColorAssignText, 
						isSrcAutomateL.ToString(), 
						isTgtAutomateL.ToString(), 
						layoutUseLayerColorStatus,
						isSrcAutomateL);
				}

				if (cInfo.General.CurrentSchemes)
				{
					String currentCSScheme = "";
					String currentLScheme = "";
					srcP3dPrj.GetCurrentAutomationScheme(ref currentCSScheme);
					tgtP3dPrj.GetCurrentAutomationScheme(ref currentLScheme);
					// The scheme names are compared with ordinal String.Equals, so names that
					// differ only in letter case are reported as Modified.
					SyncStatus currentCSSchemeStatus = 
						(!String.Equals(currentCSScheme, currentLScheme)) ? SyncStatus.Modified : SyncStatus.NotModified;
					generalItem.AddField(
						PlantToolsResources.CurrentAutomationSchemeText, 
						currentLScheme, 
						currentCSScheme, 
						currentCSSchemeStatus);
				}
				
				// generalItem is added even when neither LayerAndColor nor CurrentSchemes is set;
				// in that case it has no fields.
				layColSetsItem.AddChild(generalItem);
			}

			// Schemes
			if (cInfo.Schemes.Synchronize)
			{
				StringCollection srcSchemes = srcP3dPrj.GetAllSchemes();
				StringCollection tgtSchemes = tgtP3dPrj.GetAllSchemes();

				SyncItem schemesItem = new SyncItem(PlantToolsResources.SchemesText);
				// The Schemes child is attached before the loops, so it is present even if it ends
				// up with no fields.
				layColSetsItem.AddChild(schemesItem);

				// Existing
				foreach (string schemeName in tgtSchemes)
				{
					if (SyncCategoryBase.PreSyncCancel)
					{
						throw new PreSyncCancelException("cancel from LayerColorSettingsSyncCategory");
					}
					
					// A case-sensitive linear search for the target scheme among the source
					// schemes.
					bool foundScheme = false;
					
					foreach (string schName in srcSchemes)
					{
						if (schName != schemeName)
						{
							continue;
						}
						foundScheme = true;
						break;
					}
					
					if (foundScheme)
					{
						// Without OverwriteExistingItems a shared scheme gets no field at all.
						// Unchanged shared schemes also get none, so only differences appear in
						// the list.
						if (!cInfo.Schemes.OverwriteExistingItems)
						{
							continue;
						}
						String srcColorBy = "";
						String srcLayerBy = "";
						String srcPipeSupportLayTemplate = "";
						Hashtable srcSettings = new Hashtable();
						srcP3dPrj.GetColorByProp(schemeName, ref srcColorBy);
						srcP3dPrj.GetLayerByProp(schemeName, ref srcLayerBy);
						srcP3dPrj.GetPipeSupportsLayerTemplateProp(schemeName, ref srcPipeSupportLayTemplate);
						srcP3dPrj.GetColorSettings(schemeName, ref srcSettings);

						String tgtColorBy = "";
						String tgtLayerBy = "";
						String tgtPipeSupportLayTemplate = "";
						Hashtable tgtSettings = new Hashtable();
						tgtP3dPrj.GetColorByProp(schemeName, ref tgtColorBy);
						tgtP3dPrj.GetLayerByProp(schemeName, ref tgtLayerBy);
						tgtP3dPrj.GetPipeSupportsLayerTemplateProp(schemeName, ref tgtPipeSupportLayTemplate);
						tgtP3dPrj.GetColorSettings(schemeName, ref tgtSettings);
						
						// A shared scheme is listed only when its color-by, layer-by, pipe support
						// layer template or color table differs. For example, identical properties
						// with one changed color entry still make it Modified.
						if (String.Equals(srcColorBy, tgtColorBy) && 
							String.Equals(srcLayerBy, tgtLayerBy) && 
							String.Equals(srcPipeSupportLayTemplate, tgtPipeSupportLayTemplate) && 
							AreColorSettingsEqual(srcSettings, tgtSettings))
						{
							continue;
						}

						// The tag holds the source values, which SynchronizeInternal later writes
						// into the target scheme of the same name.
						SchemeInfo itm = new SchemeInfo(schemeName, srcColorBy, srcLayerBy, srcPipeSupportLayTemplate, srcSettings);
						schemesItem.AddModifiedField(PlantToolsResources.SchemesText, schemeName, schemeName, itm);
					}
					else if (cInfo.Schemes.RemoveItemsNotInSource)
					{
						// Deleted fields carry no SchemeInfo; the sync step uses only the field's
						// ActualValue for them.
						schemesItem.AddDeletedField(PlantToolsResources.SchemesText, schemeName, schemeName);
					}
				}

				// This return leaves the whole method, but only after the General item and the
				// existing schemes have been handled, so the scan for new schemes is the only step
				// skipped.
				if (!cInfo.Schemes.AddMissingItems)
				{
					return;
				}
				
				// New
				foreach (string schemeName in srcSchemes)
				{
					if (SyncCategoryBase.PreSyncCancel)
					{
						throw new PreSyncCancelException("cancel from LayerColorSettingsSyncCategory");
					}

					if (tgtSchemes.Contains(schemeName))
					{
						continue;
					}

					String colorBy = "";
					String layerBy = "";
					String pipeSupportLayTemplate = "";
					Hashtable settings = new Hashtable();
					srcP3dPrj.GetColorByProp(schemeName, ref colorBy);
					srcP3dPrj.GetLayerByProp(schemeName, ref layerBy);
					srcP3dPrj.GetPipeSupportsLayerTemplateProp(schemeName, ref pipeSupportLayTemplate);
					srcP3dPrj.GetColorSettings(schemeName, ref settings);

					SchemeInfo itm = new SchemeInfo(schemeName, colorBy, layerBy, pipeSupportLayTemplate, settings);
					schemesItem.AddNewField(PlantToolsResources.SchemesText, schemeName, itm);
				}
			}
		}

		/// <summary>
		/// Writes the General and Schemes fields collected by PreSyncInternal into the target
		/// project. Fields flagged DisabledFromPresnc are logged and skipped, and children with
		/// other names are ignored.
		/// </summary>
		protected override void SynchronizeInternal()
		{
			PipingProject tgtP3dPrj = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			SyncItem layColsItem = _items[0];
			foreach (SyncItem schOrGenItem in layColsItem.Items)
			{
				// Children are recognized by comparing their names with the same resource strings
				// used to create them in PreSyncInternal, so those strings must match between the
				// two phases.
				if (schOrGenItem.Name == PlantToolsResources.GeneralText)
				{
					foreach (SyncItemField field in schOrGenItem.Fields)
					{
						if (field.DisabledFromPresnc)
						{
							Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
							continue;
						}

						// Only Modified general fields are applied; the field's name selects which
						// target setter is called.
						if (field.Status != SyncStatus.Modified)
						{
							continue;
						}
						
						if (field.Name == PlantToolsResources.CurrentAutomationSchemeText)
						{
							tgtP3dPrj.SetCurrentAutomationScheme(field.NewValue);
						}

						if (field.Name == PlantToolsResources.LayerAndColorAssignText)
						{
							bool isAutoLay = (bool)field.Tag;
							tgtP3dPrj.SetAutomateLayerAndColor(isAutoLay);
						}
					}
					continue;
				}
				if (schOrGenItem.Name != PlantToolsResources.SchemesText)
				{
					continue;
				}
				
				foreach (SyncItemField fldSch in schOrGenItem.Fields)
				{
					if (fldSch.DisabledFromPresnc)
					{
						Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", fldSch.Name, fldSch.DisabledFromPresnc);
						continue;
					}
					if (fldSch.Status == SyncStatus.Modified)
					{
						SchemeInfo schItm = fldSch.Tag as SchemeInfo;
						
						// Pre-sync passes the same scheme name for both values, so the rename
						// keeps the name. The source properties and each color entry are then
						// written under NewValue.
						tgtP3dPrj.UpdateSchemeName(fldSch.ActualValue, fldSch.NewValue);
						tgtP3dPrj.UpdateColorByProp(fldSch.NewValue, schItm.ColorBy);
						tgtP3dPrj.UpdateLayerByProp(fldSch.NewValue, schItm.LayerBy);
						tgtP3dPrj.UpdatePipeSupportsLayerTemplateProp(fldSch.NewValue, schItm.PipeSupportLayerTemplate);

						foreach (DictionaryEntry ent in schItm.Settings)
						{
							// Every hashtable value must be an AutoCAD Color; any other type
							// throws an InvalidCastException here.
							Color color = (Color)ent.Value;
							tgtP3dPrj.UpdateColorSetting(fldSch.NewValue, ent.Key.ToString(), color);
						}
					}
					else if (fldSch.Status == SyncStatus.New)
					{
						SchemeInfo schItm = fldSch.Tag as SchemeInfo;

						// A new scheme starts as a copy of the target's "Default" scheme, or of
						// the first scheme the target lists when "Default" is missing. Its
						// properties and colors are then replaced from the source snapshot.
						String srcSchemeName = "Default";

						if (!tgtP3dPrj.CheckSchemeExists(srcSchemeName))
						{
							StringCollection schemes = tgtP3dPrj.GetAllSchemes();
							if (schemes != null)
							{
								srcSchemeName = schemes[0];
							}
						}
						
						tgtP3dPrj.CreateLayerAndColorSchemeCopy(srcSchemeName, fldSch.NewValue);
						tgtP3dPrj.UpdateColorByProp(fldSch.NewValue, schItm.ColorBy);
						tgtP3dPrj.UpdateLayerByProp(fldSch.NewValue, schItm.LayerBy);
						tgtP3dPrj.UpdatePipeSupportsLayerTemplateProp(fldSch.NewValue, schItm.PipeSupportLayerTemplate);

						foreach (DictionaryEntry ent in schItm.Settings)
						{
							Color color = (Color)ent.Value;
							tgtP3dPrj.AddColorSetting(fldSch.NewValue, ent.Key.ToString(), color);
							tgtP3dPrj.UpdateColorSetting(fldSch.NewValue, ent.Key.ToString(), color);
						}
					}
					else if (fldSch.Status == SyncStatus.Deleted)
					{
						// Deletion removes the scheme and then clears its color settings, both by
						// the target scheme name.
						tgtP3dPrj.RemoveScheme(fldSch.ActualValue);
						tgtP3dPrj.ClearColorSettings(fldSch.ActualValue);
					}
				}
			}
		}

		/// <summary>
		/// Tells whether the two hash tables are equal or not.
		/// </summary>
		/// <param name="first">The first hash table.</param>
		/// <param name="second">The second hash table.</param>
		private static bool AreColorSettingsEqual(Hashtable first, Hashtable second)
		{
			// Two null tables count as equal, and exactly one null as unequal.
			if (first == null || second == null)
			{
				return first == second;
			}
			
			if (first.Count != second.Count)
			{
				return false;
			}

			// Equal counts plus every key of first found in second with an equal value means the
			// tables are equal. For example, {A: red} against {A: blue} returns false, and {A:
			// red} against {B: red} fails on the missing key.
			foreach (DictionaryEntry de in first)
			{
				if (!second.ContainsKey(de.Key) || !Equals(de.Value, second[de.Key]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Container for the scheme data.
		/// </summary>
		private class SchemeInfo
		{
			#region [Fields]
			
			private readonly string _name;

			private readonly string _colorBy;

			private readonly string _layerBy;

			private readonly string _pipeSupportLayerTemplate;

			/// <summary>
			/// Stores the reference that was passed in; the constructor makes no copy of the table.
			/// </summary>
			private readonly Hashtable _settings;

			#endregion
			
			#region [Constructor]

			public SchemeInfo(String name, String colorBy, String layerBy, String pipeSupportLayerTemplate, Hashtable settings)
			{
				_name = name;
				_colorBy = colorBy;
				_layerBy = layerBy;
				_pipeSupportLayerTemplate = pipeSupportLayerTemplate;
				_settings = settings;
			}
			#endregion

			#region [Properties]
			
			public string Name => _name;
			public string ColorBy => _colorBy;
			public string LayerBy => _layerBy;
			public string PipeSupportLayerTemplate => _pipeSupportLayerTemplate;
			public Hashtable Settings => _settings;
			#endregion
		}

		#endregion
	}
}
