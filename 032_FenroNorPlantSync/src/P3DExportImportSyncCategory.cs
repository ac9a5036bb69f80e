/*
 * Compares the Plant 3D import/export maps of the target project with those of the source and
 * records each map as modified, deleted, new or unchanged in one SyncItem. Each field that needs
 * action carries an ImportExportTag holding the map name and its file paths. SynchronizeInternal
 * then walks that item's fields and, in the target project, copies map files, registers new maps
 * or unregisters deleted ones. PreSyncInternal must run first because SynchronizeInternal reads
 * _items[0]. m_TgtFolder decides where the files of new maps are written.
 */
using System;
using Exception = System.Exception;
using System.Collections.Specialized;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
	/// <summary>
	/// Synchronization category for the exports / imports settings.
	/// </summary>
	internal class P3DExportImportSyncCategory : SyncCategory
	{
		#region [Private/Protected Fields]

		/// <summary>
		/// Log.
		/// </summary>
		private static ILog Log => PlantToolLogger.LogHelper.Log();

		/// <summary>
		/// Folder that receives the files of maps new to the target. PreSyncInternal fills it from
		/// the synchronizer's import/export path, or falls back to the target project's settings
		/// directory when that path is empty. SetTargetFolder can also set it.
		/// </summary>
		private String m_TgtFolder;

		#endregion

		#region [Constructor]

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="syncMng"></param>
		/// <param name="syncInfo"></param>
		internal P3DExportImportSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo) 
			: base(syncMng, syncInfo)
		{
		}
		#endregion

		#region [Public Methods]

		/// <summary>
		/// Display name of the category.
		/// </summary>
		public override string DisplayName => PlantToolsResources.ExportImportSettingsText;

		/// <summary>
		/// Is this category a hierarchical one?
		/// </summary>
		public override bool IsHierarchical => false;

		/// <summary>
		/// A value set here before PreSyncInternal does not last, because pre-sync reassigns
		/// m_TgtFolder.
		/// </summary>
		public void SetTargetFolder(String targetFolder)
		{
			m_TgtFolder = targetFolder;
		}

		#endregion

		#region [Protected Methods]

		protected override void PreSyncInternal()
		{
			// Any other sync info type returns at once, which leaves _items empty;
			// SynchronizeInternal then has no _items[0] to read.
			if (!(_syncInfo is OptionsSyncInfo cInfo))
			{
				return;
			}
			
			PipingProject srcP3dPrj = (PipingProject)_prjSyncer.SourceProject.P3DProjectPart;
			PipingProject tgtP3dPrj = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			m_TgtFolder = _prjSyncer.P3DImportExportPath;
			if (String.IsNullOrEmpty(m_TgtFolder))
			{
				m_TgtFolder = tgtP3dPrj.ImportExportSettingsDirectory;
			}

			SyncItem importMapItem = new SyncItem(PlantToolsResources.ExportImportSettingsText);
			_items.Add(importMapItem);

			// Names of target maps that already got a Modified or Deleted field, kept so that the
			// same map is not also listed as NotModified below. StringDictionary keys are
			// case-insensitive.
			StringDictionary addedMaps = new StringDictionary();
			
			foreach (PnPMap mMap in tgtP3dPrj.ImportExportMaps)
			{
				if (SyncCategoryBase.PreSyncCancel)
				{
					throw new PreSyncCancelException("cancel from ExportImportSyncCategory");
				}
				
				// A map present in both projects becomes Modified only when overwriting is
				// allowed. The file contents are not compared, so under that option every shared
				// map is copied.
				if (srcP3dPrj.ImportExportMaps.Contains(mMap.Name))
				{
					if (cInfo.OverwriteExistingItems)
					{
						String mapSourcePath = _prjSyncer.SourceProject.GetP3DImportExportMapFullFileName(mMap.Name);
						String mapTargetPath = _prjSyncer.TargetProject.GetP3DImportExportMapFullFileName(mMap.Name);
						var tag = new ImportExportTag(mMap.Name, mapSourcePath, mapTargetPath);
						importMapItem.AddModifiedField(PlantToolsResources.ExportImportSettingsText, mMap.Name, mMap.Name, tag);
						addedMaps.Add(mMap.Name, null);
					}
				}
				else if (cInfo.RemoveItemsNotInSource)
				{
					// A map found only in the target becomes Deleted only with
					// RemoveItemsNotInSource. Its source path stays null because nothing is copied
					// for it.
					String mapTargetPath = _prjSyncer.TargetProject.GetP3DImportExportMapFullFileName(mMap.Name);
					var tag = new ImportExportTag(mMap.Name, null, mapTargetPath);
					importMapItem.AddDeletedField(PlantToolsResources.ExportImportSettingsText, mMap.Name, tag);
					addedMaps.Add(mMap.Name, null);
				}
				
				// Example: with overwrite off, a map "A" present in both projects never enters
				// addedMaps and so gets a NotModified field.
				if (addedMaps.ContainsKey(mMap.Name))
				{
					continue;
				}
				importMapItem.AddNotModifiedField(PlantToolsResources.ExportImportSettingsText, mMap.Name);
			}

			// Without AddMissingItems the source maps are not scanned; every target map has
			// already been classified above.
			if (!cInfo.AddMissingItems)
			{
				return;
			}
			
			foreach (PnPMap mMap in srcP3dPrj.ImportExportMaps)
			{
				if (SyncCategoryBase.PreSyncCancel)
				{
					throw new PreSyncCancelException("cancel from ExportImportSyncCategory");
				}

				if (tgtP3dPrj.ImportExportMaps.Contains(mMap.Name))
				{
					continue;
				}
				String mapSourcePath = _prjSyncer.SourceProject.GetP3DImportExportMapFullFileName(mMap.Name);
				// A source map whose XML file is absent on disk is left out silently, so no New
				// field points at a missing file.
				if (!File.Exists(mapSourcePath))
				{
					continue;
				}
				// For new maps the target path is built from m_TgtFolder and the map's XML file
				// name, not from the target project lookup by name that existing maps use, because
				// the map does not exist in the target yet.
				String mapTargetPath = Path.Combine(m_TgtFolder, mMap.XmlFileName);
				var tag = new ImportExportTag(mMap.Name, mapSourcePath, mapTargetPath);
				importMapItem.AddNewField(PlantToolsResources.ExportImportSettingsText, mMap.Name, tag);
			}
		}

		/// <summary>
		/// Applies the fields collected by PreSyncInternal to the target project; fields flagged
		/// DisabledFromPresnc are only logged and then skipped.
		/// </summary>
		protected override void SynchronizeInternal()
		{
			PipingProject tgtP3dPrj = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			foreach (SyncItemField field in _items[0].Fields)
			{
				if (field.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
					continue;
				}

				ImportExportTag ieTag = field.Tag as ImportExportTag;
				
				switch (field.Status)
				{
					case SyncStatus.NotModified:
					{
						break;
					}
					
					case SyncStatus.Modified:
					{
						// When both projects resolve to the same file, a file cannot be copied
						// onto itself, so the field is skipped.
						if (PathHelper.AreFilePathsEqual(ieTag.SourcePath, ieTag.TargetPath))
						{
							continue;
						}

						try
						{
							// File.Copy with overwrite replaces an existing target file, so the
							// old target file stays in place if the copy cannot start.
							File.Copy(ieTag.SourcePath, ieTag.TargetPath, true);
						}
						catch (Exception ex)
						{
							// A copy failure ends the whole run with a PlantSyncException that
							// names both paths, and the fields after it are not processed.
							throw new PlantSyncException(
								string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget, ieTag.SourcePath, ieTag.TargetPath), ex);
						}
						break;
					}
					
					case SyncStatus.New:
					{
						if (ieTag != null)
						{
							try
							{
								// When the paths differ, any existing target file is deleted
								// first, because File.Copy without overwrite throws if the
								// destination exists. When the paths are equal, the file is
								// already in place and is only loaded.
								if (!PathHelper.AreFilePathsEqual(ieTag.SourcePath, ieTag.TargetPath))
								{
									if (File.Exists(ieTag.TargetPath))
									{
										File.Delete(ieTag.TargetPath);
									}
									File.Copy(ieTag.SourcePath, ieTag.TargetPath);
								}

								// The map is loaded from the target path, so the map registered in
								// the target project is read from the copied file.
								PnPMap newMap = PnPMap.FromXmlFile(ieTag.TargetPath);
								tgtP3dPrj.ImportExportMaps.Add(newMap);
							}
							catch (Exception ex)
							{
								throw new PlantSyncException(
									string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget, ieTag.SourcePath, ieTag.TargetPath), ex);
							}
						}

						break;
					}
					
					case SyncStatus.Deleted:
					{
						// Only the map's registration is removed, by name; this code does not
						// delete the file on disk. A false result from Remove becomes a
						// PlantSyncException.
						if (!tgtP3dPrj.ImportExportMaps.Remove(ieTag.ImpExpName))
						{
							throw new PlantSyncException(
								string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotDeleteImportExpFile, ieTag.ImpExpName));
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Carries per-map data from pre-sync to sync: the map name, the source file path (null for
		/// deletions) and the target file path.
		/// </summary>
		private class ImportExportTag
		{
			public ImportExportTag(String impExpName, String srcPath, String tgtPath)
			{
				m_ImpExpName = impExpName;
				m_SourcePath = srcPath;
				m_TargetPath = tgtPath;
			}

			public String ImpExpName { get => m_ImpExpName; set => m_ImpExpName = value; }
			public String SourcePath { get => m_SourcePath; set => m_SourcePath = value; }
			public String TargetPath { get => m_TargetPath; set => m_TargetPath = value; }

			#region [Fields]

			private String m_ImpExpName;

			private String m_SourcePath;

			private String m_TargetPath;

			#endregion
		}
		#endregion
	}
}
