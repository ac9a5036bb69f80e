/*
 * Decides whether the spec update settings XML file must be copied from the source project folder
 * to the target project folder, and then copies it. Once past the info type check, PreSyncInternal
 * always adds exactly one SyncItem. That item gets at most one field: New when only the source
 * file exists, Modified when both files exist with different content. SynchronizeInternal reads
 * that item's fields and their SpecUpdateSettingsTag, so it depends on PreSyncInternal having run
 * first. In a collaboration target project, the file is checked out and back in around the copy,
 * or added to the server.
 */
using System;
using System.IO;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
	/// <summary> synchronization of specification update settings (file ProjectSetupSpecUpdateSettings.xml)</summary>
	internal class P3DSpecUpdateSettingsSyncCategory : SyncCategory
	{
        static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

		#region constructor + properties

		internal P3DSpecUpdateSettingsSyncCategory(ProjectSynchronizer syncMng, SimpleSyncInfo syncInfo) : base(syncMng, syncInfo)
		{
		}

		public override String DisplayName
		{
			get { return PlantToolResources.Resources.PlantToolsResources.SpecUpdateSettingsText; }
		}

		public override Boolean IsHierarchical
		{
			get { return false; }
		}

		#endregion
		
		#region SyncCategory implementation

		protected override void PreSyncInternal()
		{
			if (!(_syncInfo is SimpleSyncInfo syncInfo))
				return;

			// The text resource is formatted with itself as the argument before it is raised as a
			// status message.
			String caption = String.Format(PlantToolResources.Resources.PlantToolsResources.SpecUpdateSettingsText, 
												PlantToolResources.Resources.PlantToolsResources.SpecUpdateSettingsText);
			this.RaiseStatusEvent(this, caption, true);
	
			SyncPlantProject source = _prjSyncer.SourceProject;
			SyncPlantProject target = _prjSyncer.TargetProject;

			// The item is added even when syncing is switched off, so SynchronizeInternal still
			// finds _items[0], just with no fields.
			var item = new SyncItem(PlantToolResources.Resources.PlantToolsResources.SpecUpdateSettingsText);
			_items.Add(item);

			if (syncInfo.Synchronize == false)
				return;

			// Both paths are the fixed file name appended to each project's folder with a
			// backslash.
			String srcPath = source.ProjectPath + "\\ProjectSetupSpecUpdateSettings.xml";
			String tgtPath = target.ProjectPath + "\\ProjectSetupSpecUpdateSettings.xml";

			var tag = new SpecUpdateSettingsTag(srcPath: srcPath, tgtPath: tgtPath);

			// A missing source file produces no field, so the target file is left untouched.
			if (File.Exists(srcPath) == false)
				return; // nothing to do
			
			// Files with identical content add no field, so the target keeps its copy.
			if (File.Exists(tgtPath) == false)
				// target file does not exist -> create in target project
				item.AddNewField(PlantToolResources.Resources.PlantToolsResources.SpecUpdateSettingsText, "ProjectSetupSpecUpdateSettings.xml", tag);
			else
			{ 
				// both exist: compare content of the files
				if (!FilesHaveSameContent(srcPath, tgtPath))
					item.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.SpecUpdateSettingsText, "ProjectSetupSpecUpdateSettings.xml",
												"ProjectSetupSpecUpdateSettings.xml", tag);
			}
		}
		
		protected override void SynchronizeInternal()
		{
			// Queried once and reused for every field to choose between check-out/check-in and
			// server or project registration.
			Boolean isCollaborationP = _prjSyncer.TargetProject.IsCollaborationProject();
			
			// Only the first item is read, which is the single item PreSyncInternal creates.
			foreach (SyncItemField field in _items[0].Fields)
			{
				if (field.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
					continue;
				}
				if (!(field.Tag is SpecUpdateSettingsTag info)) continue;

				// both path point to same file: do not sync same file
				if (PathHelper.AreFilePathsEqual(info.SourcePath, info.TargetPath)) continue;
				
				// do the job
				String srcPath = info.SourcePath;
				String tgtPath = info.TargetPath;
				// NotModified and Deleted fields cause no file action.
				switch (field.Status)
				{
					case SyncStatus.NotModified: break;

					case SyncStatus.Deleted: break;

					case SyncStatus.Modified:
						try
						{
							// flag records whether a check-out actually happened, so check-in is
							// attempted only for a file checked out here; a non-collaboration
							// target is overwritten directly.
							bool flag = false;
							if (File.Exists(tgtPath) & isCollaborationP)
								flag = _prjSyncer.TargetProject.CheckOutFile(tgtPath, "Misc");
							// Overwrite is allowed, replacing the target file whose content
							// differed.
							File.Copy(info.SourcePath, info.TargetPath, true);
							if (File.Exists(tgtPath) && flag)
								_prjSyncer.TargetProject.CheckInFile(tgtPath, "Misc");
						}
						catch (Exception ex)
						{
							// Any failure during check-out, copy or check-in is rethrown as
							// PlantSyncException naming both paths, with the original as inner
							// exception.
							throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget,
																	   srcPath, tgtPath), ex);
						}
						break;

					case SyncStatus.New:
						try
						{
							// The target folder is created when missing, so the copy does not fail
							// on a missing directory.
							String parentPath = Path.GetDirectoryName(tgtPath);
							if (!String.IsNullOrEmpty(parentPath) && !Directory.Exists(parentPath))
								Directory.CreateDirectory(parentPath);

							// An existing target file is kept as is in the New case, because
							// File.Copy without overwrite would throw on it.
							if (File.Exists(tgtPath) == false) 
								File.Copy(srcPath, tgtPath);

							// The copied file is registered only when the source project lists it
							// as a misc project file: on the server for a collaboration project,
							// otherwise in the local project.
							if (File.Exists(tgtPath) && _prjSyncer.SourceProject.ExistsInMiscProject(srcPath))
							{
								if (isCollaborationP) 
									_prjSyncer.TargetProject.AddMiscFileToServer(tgtPath);
								else 
									_prjSyncer.TargetProject.AddMiscFileToProject(tgtPath);
							}
						}
						catch (Exception ex)
						{
							throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget,
																	   srcPath, tgtPath), ex);
						}
						break;
				}

			}

		}
		#endregion

		#region local classes
		/// <summary>stores source and target path for sync of specification update settings</summary>
		private class SpecUpdateSettingsTag
		{
			public SpecUpdateSettingsTag(String srcPath, String tgtPath)
			{
				SourcePath = srcPath;
				TargetPath = tgtPath;
			}

			public String SourcePath { get; }

			public String TargetPath { get; }
		}

		#endregion
	}
}
