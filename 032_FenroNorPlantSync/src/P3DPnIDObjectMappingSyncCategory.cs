/*
 * Keeps the target project's P&ID-to-3D class mapping file in line with the source project's copy.
 * PreSyncInternal adds one root item to _items. When syncing is on, it adds a New field if the
 * target file is missing or a Modified field if the two files differ, and the field's Tag holds
 * both full paths. SynchronizeInternal then replaces the target file with a copy of the source for
 * every enabled field.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.P3dProjectParts;

using log4net;
using System;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
	internal class P3DPnIDObjectMappingSyncCategory : SyncCategory
	{
		private static ILog Log => LogHelper.Log();

		internal P3DPnIDObjectMappingSyncCategory(
			ProjectSynchronizer syncMng,
			SimpleSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
		}

		public override string DisplayName 
			=> PlantToolsResources.PnIDObjectMappingText;

		public override bool IsHierarchical => false;

		protected override void PreSyncInternal()
		{
			if (!(_syncInfo is SimpleSyncInfo syncInfo))
				return;

			string text = string.Format(
				PlantToolsResources.PnIDObjectMappingText,
				PlantToolsResources.PnIDObjectMappingText);

			RaiseStatusEvent(this, text, true);

			SyncPlantProject sourceProject = _prjSyncer.SourceProject;
			SyncPlantProject targetProject = _prjSyncer.TargetProject;

			var item = new SyncItem(PlantToolsResources.PnIDObjectMappingText);
			_items.Add(item);

			// The file is looked up directly in each project's folder. With syncing off the root
			// item stays empty and SynchronizeInternal copies nothing.
			if (syncInfo.Synchronize)
			{
				string src = sourceProject.ProjectPath + "\\PIDTo3dClassMapping.xml";
				string tgt = targetProject.ProjectPath + "\\PIDTo3dClassMapping.xml";
				
				if (!System.IO.File.Exists(tgt))
				{
					item.AddField(PlantToolsResources.PnIDObjectMappingText, "", 
						"PIDTo3dClassMapping.xml", SyncStatus.New,
						new PnIDObjectMappingTag(src, tgt));
					return;
				}

				if (!FilesHaveSameContent(src, tgt))
				{
					var tag = new PnIDObjectMappingTag(src, tgt);

					item.AddModifiedField(PlantToolsResources.PnIDObjectMappingText,
						"PIDTo3dClassMapping.xml", "PIDTo3dClassMapping.xml", tag);
				}
			}
		}

		protected override void SynchronizeInternal()
		{
			_ = (PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			foreach (SyncItemField field in _items[0].Fields)
			{
				if (field.DisabledFromPresnc)
				{
					Log.DebugFormat(
						"SyncItemField: {0} - DisabledFromPresnc == {1}",
						field.Name,
						field.DisabledFromPresnc);

					continue;
				}

				var tag = field.Tag as PnIDObjectMappingTag;

				// Copying is skipped when both paths name the same file, since the delete below
				// would otherwise remove the only copy before it is copied.
				if (!PathHelper.AreFilePathsEqual(tag.SourcePath, tag.TargetPath))
				{
					try
					{
						if (System.IO.File.Exists(tag.TargetPath))
						{
							System.IO.File.Delete(tag.TargetPath);
						}

						System.IO.File.Copy(tag.SourcePath, tag.TargetPath);
					}
					catch (Exception ex)
					{
						// A failure in either the delete or the copy is rethrown as
						// PlantSyncException naming both paths, with the original as inner
						// exception.
						throw new PlantSyncException(
							string.Format(
								PlantToolsResources.SyncEx_CannotCopySourceToTarget, 
								tag.SourcePath,
								tag.TargetPath), 
							ex);
					}
				}
			}
		}

		private class PnIDObjectMappingTag
		{
			private string _sourcePath;
			private string _targetPath;

			public PnIDObjectMappingTag(string srcPath, string tgtPath)
			{
				_sourcePath = srcPath;
				_targetPath = tgtPath;
			}

			public string SourcePath
			{
				get => _sourcePath;
				set => _sourcePath = value;
			}

			public string TargetPath
			{
				get => _targetPath;
				set => _targetPath = value;
			}
		}
	}
}
