/*
 * Works out which report files (.rcf, layout and revlayout) differ between a source and a target
 * project and then applies those differences to the target, whether the reports folder sits on
 * disk or inside a project zip. PreSyncInternal compares the two file lists according to the
 * OptionsSyncInfo flags. It records each difference as a New, Deleted or Modified field on one
 * SyncItem and queues affected target files for backup. SynchronizeInternal must run after it,
 * because it walks that item's fields to copy, add, remove or delete files. For collaboration
 * targets it checks files out and in or registers them on the server. It ends by rewriting the
 * target's report collection XML.
 */
namespace FenroNor.PlantSync {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	using log4net;

	using FenroNor.PlantToolLogger;
	using FenroNor.PlantSyncCommon;
	using FenroNor.PlantToolsCommon;
	using FenroNor.PlantToolResources.Resources;
	using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
	using FenroNor.PlantProjectConfig.Configs;

	/// <summary>
	/// Non-hierarchical category whose whole state lives in one SyncItem, held in _items[0] by
	/// PreSyncInternal.
	/// </summary>
	internal class PlantReporterFileSyncCategory : SyncCategory {
		private static ILog Log => LogHelper.Log();

		internal PlantReporterFileSyncCategory( ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo ) : base( syncMng, syncInfo ) { }

		public override string DisplayName => PlantToolsResources.PlantReporterFileText;

		public override bool IsHierarchical => false;

		/// <summary>
		/// Leaves _items empty when the sync info is not an OptionsSyncInfo.
		/// </summary>
		protected override void PreSyncInternal( ) {
			var os = _syncInfo as OptionsSyncInfo;
			if ( os == null ) {
				return;
			}
			var sourceProjectPath = _prjSyncer.GetSourceProjectPath( );
			var targetProjectPath = _prjSyncer.GetTargetProjectPath( );

			var sourceReportsFolder = Path.Combine( sourceProjectPath, ReportConfigurationCollection.ConfigurationCollectionFolder );
			var targetReportsFolder = Path.Combine( targetProjectPath, ReportConfigurationCollection.ConfigurationCollectionFolder );

			var sourceZipManager = new PTZipFileManager( sourceProjectPath );
			var targetZipManager = new PTZipFileManager( targetProjectPath );

			// The source's zip state alone decides whether both source and target folders are
			// listed through zip entries or through the file system.
			var sourceIsZip = sourceZipManager.IsPathInZip( sourceReportsFolder );

			// Get list of all report files.
			//
			var sourceReportLists = sourceIsZip ? GetFileList( sourceZipManager, sourceReportsFolder, "*.rcf" ) : GetFileList( sourceReportsFolder, "*.rcf" );
			// Layout and revlayout files are matched by a middle name part, so a name such as
			// "A.layout.xml" is picked up whatever its extension.
			var sourceLayoutList = sourceIsZip ? GetFileList( sourceZipManager, sourceReportsFolder, "*.layout.*" ) : GetFileList( sourceReportsFolder, "*.layout.*" );
			var sourceRevLayoutList = sourceIsZip ? GetFileList( sourceZipManager, sourceReportsFolder, "*.revlayout.*" ) :  GetFileList( sourceReportsFolder, "*.revlayout.*" );

			// Relative paths from the three patterns are merged and sorted, so fields are added in
			// name order.
			var sourceFiles = sourceIsZip ?
				sourceReportLists.Concat( sourceLayoutList ).Concat( sourceRevLayoutList ).OrderBy( o => o ).ToList( ) :
				sourceReportLists.Concat( sourceLayoutList ).Concat( sourceRevLayoutList ).OrderBy( o => o ).ToList( );

			var targetReportLists = sourceIsZip ? GetFileList( targetZipManager, targetReportsFolder, "*.rcf" ) : GetFileList( targetReportsFolder, "*.rcf" );
			var targetLayoutList = sourceIsZip ? GetFileList( targetZipManager, targetReportsFolder, "*.layout.*" ) : GetFileList( targetReportsFolder, "*.layout.*" );
			var targetRevLayoutList = sourceIsZip ? GetFileList( targetZipManager, targetReportsFolder, "*.revlayout.*" ) : GetFileList( targetReportsFolder, "*.revlayout.*" );

			var targetFiles = sourceIsZip ?
				targetReportLists.Concat( targetLayoutList ).Concat( targetRevLayoutList ).OrderBy( o => o ).ToList( ) :
				targetReportLists.Concat( targetLayoutList ).Concat( targetRevLayoutList ).OrderBy( o => o ).ToList( );


			// Every difference becomes a field of this single item; SynchronizeInternal reads only
			// _items[0].
			var item = new SyncItem( PlantToolsResources.PlantReporterFileText );
			_items.Add( item );

			// If OptionsSyncInfo.AddMissingItems
			if ( os.AddMissingItems ) {
				// New fields have an empty actual value and a new value relative to the project
				// root, e.g. "Sub\A.rcf" becomes the reports folder name combined with
				// "Sub\A.rcf".
				foreach ( var file in sourceFiles ) {
					if ( !targetFiles.Contains( file ) ) {
						item.AddField( PlantToolsResources.PlantReporterFileSettingsText, string.Empty, Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, file ), SyncStatus.New );
					}
				}
			}
			// foreach file in target if OptionsSyncInfo.RemoveItemsNotInSource and not in source then remove file from target
			foreach ( var file in targetFiles ) {
				// Deleted fields keep the path as actual value and an empty new value; the target
				// file is queued for backup before it is removed.
				if ( os.RemoveItemsNotInSource && !sourceFiles.Contains( file ) ) {
					item.AddField( PlantToolsResources.PlantReporterFileSettingsText, Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, file ), string.Empty, SyncStatus.Deleted );
					AddFileToBackup( Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, file ) );
				}
				// if OptionsSyncInfo.OverwriteExistingItems and the file content is different then replace the file in target
				if ( os.OverwriteExistingItems && sourceFiles.Contains( file ) ) {
					// The listed paths are relative to the reports folder, so the full paths are
					// rebuilt from each side's folder.
					var sourceFile = sourceReportsFolder + Path.DirectorySeparatorChar + file;
					var targetFile = targetReportsFolder + Path.DirectorySeparatorChar + file;
					var contentSame = sourceIsZip ?
						FilesHaveSameContent( sourceZipManager, sourceFile, targetZipManager, targetFile ) :
						FilesHaveSameContent( sourceFile, targetFile );
					// Files present on both sides with identical content add no field at all.
					if ( !contentSame ) {
						item.AddField( PlantToolsResources.PlantReporterFileSettingsText, Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, file ), Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, file ), SyncStatus.Modified );
						AddFileToBackup( Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, file ) );
					}
				}
			}
			// sync the folder itself
			var relativePath = Path.Combine( ReportConfigurationCollection.ConfigurationCollectionFolder, "ReportConfiguration.Collection.xml" );
			// The collection XML is regenerated in SynchronizeInternal, so an existing copy is
			// backed up here first.
			var tarPath = Path.Combine( targetProjectPath, relativePath );
			var targetIsZip2 = targetZipManager.IsPathInZip( tarPath );
			var existsInTarget = targetIsZip2 ? targetZipManager.FileExists( tarPath ) : File.Exists( tarPath );
			if ( existsInTarget ) {
				AddFileToBackup( relativePath);
			}
		}

		/// <summary>
		/// Applies each field recorded by PreSyncInternal, then rewrites the report collection XML
		/// for the target.
		/// </summary>
		protected override void SynchronizeInternal( ) {
			var sourceProjectPath = _prjSyncer.GetSourceProjectPath( );
			var targetProjectPath = _prjSyncer.GetTargetProjectPath( );
			var isTargetCollabProject = _prjSyncer.TargetProject.IsCollaborationProject( );

			var sourceZipManager = new PTZipFileManager( sourceProjectPath );
			var targetZipManager = new PTZipFileManager( targetProjectPath );

			foreach ( SyncItemField field in _items [ 0 ].Fields ) {
				// Fields flagged DisabledFromPresnc are logged and left untouched.
				if ( field.DisabledFromPresnc ) {
					Log.DebugFormat( "SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc );
					continue;
				}
				// Field values are relative to the project roots; for New fields the actual value
				// is empty, so the copy code below uses NewValue on both sides.
				var sourceReportFile = sourceProjectPath + Path.DirectorySeparatorChar + field.ActualValue;
				var targetReportFile = targetProjectPath + Path.DirectorySeparatorChar + field.NewValue;

				switch ( field.Status ) {
					case SyncStatus.NotModified:
						// ignore
					break;
					case SyncStatus.Modified:
						try {
							// A `continue` inside this switch moves on to the next field, skipping
							// the file-system path and the check-in below.
							if ( targetZipManager.IsPathInZip( targetReportFile ) ) {
								var bytes = sourceZipManager.ReadFileBytesFromZip( sourceReportFile );
								targetZipManager.AddFileToZip( targetReportFile, bytes );
								continue;
							}
							var bAddedFile = false;
							// A checkout is attempted only for an existing file in a collaboration
							// project, and check-in happens only if that checkout returned true.
							if ( File.Exists( targetReportFile ) && isTargetCollabProject ) {
								bAddedFile = _prjSyncer.TargetProject.CheckOutFile( targetReportFile, "Misc" );
							}
							File.Copy( sourceProjectPath + Path.DirectorySeparatorChar + field.ActualValue,
										targetProjectPath + Path.DirectorySeparatorChar + field.NewValue, true );
							if ( File.Exists( targetReportFile ) ) {
								if ( bAddedFile ) {
									_prjSyncer.TargetProject.CheckInFile( targetReportFile, "Misc" );
								}
							}
						}
						catch ( Exception ex ) {
							// Any failure during the copy is rethrown as a PlantSyncException
							// naming both paths.
							throw new PlantSyncException( string.Format( PlantToolsResources.SyncEx_CannotCopySourceToTarget, sourceReportFile, targetReportFile ), ex );
						}
					break;
					case SyncStatus.New:
						try {
							// An entry that already exists in the target zip is left as it is.
							if ( targetZipManager.IsPathInZip( targetReportFile ) ) {
								if ( !targetZipManager.FileExists( targetReportFile ) ) {
									var bytes = sourceZipManager.ReadFileBytesFromZip( sourceProjectPath + Path.DirectorySeparatorChar + field.NewValue );
									targetZipManager.AddFileToZip( targetReportFile, bytes );
								}
								continue;
							}
							// Creates any missing folders on the way to the new file.
							Directory.CreateDirectory( targetProjectPath + Path.DirectorySeparatorChar + Path.GetDirectoryName( field.NewValue ) );
							if ( !File.Exists( targetReportFile ) ) {
								File.Copy( sourceProjectPath + Path.DirectorySeparatorChar + field.NewValue, targetReportFile );
							}
							if ( File.Exists( targetReportFile ) ) {
								// The copied file is registered in the target only when the source
								// had it in its misc project, on the server for collaboration
								// targets and in the project otherwise.
								if ( _prjSyncer.SourceProject.ExistsInMiscProject( sourceProjectPath + Path.DirectorySeparatorChar + field.NewValue ) ) {
									if ( isTargetCollabProject ) {
										_prjSyncer.TargetProject.AddMiscFileToServer( targetReportFile );
									}
									else {
										_prjSyncer.TargetProject.AddMiscFileToProject( targetReportFile );
									}
								}
							}
						}
						catch ( Exception ex ) {
							throw new PlantSyncException( string.Format( PlantToolsResources.SyncEx_CannotCopySourceToTarget, sourceReportFile, targetReportFile ), ex );
						}
					break;
					case SyncStatus.Deleted:
						// Deleted fields have an empty new value, so the target path is rebuilt
						// from the actual value.
						targetReportFile = targetProjectPath + Path.DirectorySeparatorChar + field.ActualValue;
						if ( targetZipManager.IsPathInZip( targetReportFile ) ) {
							try {
								if ( targetZipManager.FileExists( targetReportFile ) ) {
									targetZipManager.RemoveFileFromZip( targetReportFile, true );
								}
							}
							catch ( Exception ex ) {
								throw new PlantSyncException( string.Format( PlantToolsResources.Msg_FileCannotBeDeleted, field.ActualValue ), ex );
							}
							continue;
						}
						try {
							// The misc-file entry is removed before the file itself is deleted.
							if ( File.Exists( targetReportFile ) ) {
								if ( File.Exists( targetReportFile ) ) {
									if ( isTargetCollabProject ) {
										_prjSyncer.TargetProject.RemoveMiscFileFromServer( targetReportFile );
									}
									else {
										_prjSyncer.TargetProject.RemoveMiscFileFromProject( targetReportFile );
									}
								}
								File.Delete( targetProjectPath + Path.DirectorySeparatorChar + field.ActualValue );
							}
						}
						catch ( Exception ex ) {
							throw new PlantSyncException( string.Format( PlantToolsResources.Msg_FileCannotBeDeleted, field.ActualValue ), ex );
						}
						// Delete Directory if nothing inside it anymore
						var dirName = Path.GetDirectoryName( field.ActualValue );
						var pathNames = dirName.Split( Path.DirectorySeparatorChar );
						try {
							for ( var i = pathNames.Length; i > 0; i-- ) {
								dirName = targetProjectPath + Path.DirectorySeparatorChar + string.Join( Path.DirectorySeparatorChar.ToString( ), pathNames, 0, i );
								if ( Directory.GetFiles( dirName ).Length == 0 && Directory.GetDirectories( dirName ).Length == 0 ) {
									Directory.Delete( dirName );
								}
							}
						}
						catch ( Exception ex ) {
							throw new PlantSyncException( string.Format( PlantToolsResources.Msg_FolderCannotBeDeleted, dirName ), ex );
						}
					break;
				}
			}
			var targetReportsFolder = Path.Combine( targetProjectPath, ReportConfigurationCollection.ConfigurationCollectionFolder );
			var targetReportsConfigFile = Path.Combine( targetReportsFolder, "ReportConfiguration.Collection.xml" );
			// Set to the target root ahead of the Load, Sync and Save calls below.
			ReportConfigurationCollection.ProjectFolderPath = targetProjectPath;
			// sync the folder itself
			if ( targetZipManager.IsPathInZip( targetReportsConfigFile ) ) {
				// In a zip the collection is rebuilt from scratch from every .rcf entry under the
				// reports folder, written back, and the method returns.
				var newConfig = new ReportConfigurationCollection( );
				if ( targetZipManager.DirectoryExists( targetReportsFolder ) ) {
					var paths = targetZipManager.GetEntriesInPath( targetReportsFolder, "*.rcf", SearchOption.AllDirectories );
					foreach ( var path in paths ) {
						newConfig.Add( path );
					}
				}
				targetZipManager.WriteXmlToZip( targetReportsConfigFile, newConfig );
				return;
			}
			var config = ReportConfigurationCollection.Instance.Load( );
			config.Sync( );
			// An existing collection file is saved inside a checkout on collaboration targets; a
			// new one is saved and then registered as a misc file.
			if ( File.Exists( targetReportsConfigFile ) ) {
				var bAddedFile = false;
				if ( isTargetCollabProject ) {
					bAddedFile = _prjSyncer.TargetProject.CheckOutFile( targetReportsConfigFile, "Misc" );
				}
				config.Save( true );
				if ( File.Exists( targetReportsConfigFile ) ) {
					if ( bAddedFile ) {
						_prjSyncer.TargetProject.CheckInFile( targetReportsConfigFile, "Misc" );
					}
				}
			}
			else {
				config.Save( true );
				if ( isTargetCollabProject ) {
					_prjSyncer.TargetProject.AddMiscFileToServer( targetReportsConfigFile );
				}
				else {
					_prjSyncer.TargetProject.AddMiscFileToProject( targetReportsConfigFile );
				}
			}
		}

		/// <summary>
		/// Lists files matching the pattern under the folder, returning paths relative to it, and
		/// returns an empty list when the folder is missing.
		/// </summary>
		private static List<string> GetFileList( string projectPath, string wildCard ) {
			if ( !Directory.Exists( projectPath ) ) {
				return new List<string>( );
			}
			var fileList = new List<string>( );
			var folderCache = new Dictionary<string, bool>( );

			foreach ( var file in Directory.GetFiles( projectPath, wildCard, SearchOption.AllDirectories ) ) {
				// The extra character drops the separator that follows the folder path.
				var relativePath = file.Substring( projectPath.Length + 1 );
				// The first path segment is the top-level subfolder, or the file name itself for a
				// file sitting directly in the folder.
				var targetFolder = relativePath.Split( Path.DirectorySeparatorChar ) [ 0 ];
				// Caches one existence check per first segment; a segment containing
				// "<segment>.backup" excludes every file beneath it.
				if ( !folderCache.TryGetValue( targetFolder, out var hasBackup ) ) {
					hasBackup = !File.Exists( Path.Combine( projectPath, targetFolder, targetFolder + ".backup" ) );
					folderCache [ targetFolder ] = hasBackup;
				}
				if ( hasBackup ) {
					fileList.Add( relativePath );
				}
			}
			return fileList;
		}

		/// <summary>
		/// Zip counterpart of the file-system overload, with the same relative paths and the same
		/// rule for skipping folders that hold a backup marker.
		/// </summary>
		private static List<string> GetFileList( PTZipFileManager zip, string projectPath, string wildCard ) {
			if ( !zip.DirectoryExists( projectPath ) ) {
				return new List<string>( );
			}

			var fileList = new List<string>( );
			var folderCache = new Dictionary<string, bool>( );

			foreach ( var file in zip.GetEntriesInPath( projectPath, wildCard, SearchOption.AllDirectories ) ) {
				var relativePath = file.Substring( projectPath.Length + 1 );
				var targetFolder = relativePath.Split( Path.DirectorySeparatorChar ) [ 0 ];
				if ( !folderCache.TryGetValue( targetFolder, out var hasBackup ) ) {
					var backupFile = Path.Combine( projectPath, targetFolder, targetFolder + ".backup" );
					hasBackup = !zip.FileExists( backupFile );
					folderCache [ targetFolder ] = hasBackup;
				}
				if ( hasBackup ) {
					fileList.Add( relativePath );
				}
			}
			return fileList;
		}
	}
}
