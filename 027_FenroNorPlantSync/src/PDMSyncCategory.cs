/*
 * Compares a source and a target plant project's link configurations, link data sources, link SQL
 * scripts, calculation configurations, properties palette file and relationship types, then makes
 * the target match. PreSyncInternal scans both projects through PTZipFileManager, falling back to
 * plain disk files in places. It records every difference as a field on one SyncItem with a
 * Missing, Modified or Extra status and project-relative paths, and queues affected target files
 * for backup. SynchronizeInternal then walks those fields, copies or deletes files per status,
 * rebuilds both collection XML files from what the target now holds, and saves the collected
 * relationship-type changes. It depends on the item PreSyncInternal adds to the inherited _items
 * list.
 */
using FenroNor.ElriTor.ACP;
using FenroNor.AcPlant.ACP;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.PlantInstance;
using System.Collections;

namespace FenroNor.PlantSync
{
	/// <summary>
	/// One sync category for these settings, built from PDMOptionsSyncInfo flags; each flag
	/// switches one comparison on in PreSyncInternal.
	/// </summary>
	internal class PDMSyncCategory : SyncCategory
	{
		/// <summary>
		/// The logger is fetched from LogHelper on each access rather than cached in a field.
		/// </summary>
		private static log4net.ILog Log
		{
			get { return LogHelper.Log(); }
		}

		/// <summary>
		/// The options object is stored by the base class and cast back to PDMOptionsSyncInfo in
		/// PreSyncInternal.
		/// </summary>
		internal PDMSyncCategory(ProjectSynchronizer syncMng, PDMOptionsSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
		}

		public override string DisplayName
		{
			get { return PlantToolsResources.PlantDataManagerSettings; }
		}

		/// <summary>
		/// All findings go into a single flat SyncItem, so there is no nesting to report.
		/// </summary>
		public override bool IsHierarchical
		{
			get { return false; }
		}

		protected override void PreSyncInternal()
		{
			// If the stored options are not PDMOptionsSyncInfo, nothing is scanned and no item is
			// added.
			PDMOptionsSyncInfo syncInfo = this._syncInfo as PDMOptionsSyncInfo;
			if (syncInfo == null)
				return;

			string srcProject = _prjSyncer.GetSourceProjectPath();
			string trgProject = _prjSyncer.GetTargetProjectPath();

			// Relative folders use backslash separators and are compared as plain strings against
			// relative entry paths later, so the separator style must stay consistent.
			string linksCfgFolderRelPath = @"ACPlantTools\PlantLink\LinkConfigurations";
			string linksCfgFolderPath = Path.Combine(srcProject, linksCfgFolderRelPath);
			string linksCfgCollectionFilePath = Path.Combine(linksCfgFolderPath, "LinkConfiguration.Collection.xml");

			// A trailing separator makes the StartsWith/Substring trimming below yield a relative
			// path with no leading separator, e.g. root "C:\P" becomes "C:\P\" and
			// "C:\P\ACPlantTools\a.lcf" trims to "ACPlantTools\a.lcf". Paths outside the root stay
			// absolute and so never match the target's relative sets.
			string srcProjectPath = srcProject;
			if (!(srcProjectPath.EndsWith(Path.DirectorySeparatorChar.ToString())))
				srcProjectPath += Path.DirectorySeparatorChar;

			string trgProjectPath = trgProject;
			if (trgProjectPath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
				trgProjectPath += Path.DirectorySeparatorChar;

			// Each manager is rooted at its project; FileExists, DirectoryExists and
			// GetEntriesInPath below take absolute paths under that root.
			PTZipFileManager srcZipfiles = new PTZipFileManager(srcProject);
			PTZipFileManager trgZipfiles = new PTZipFileManager(trgProject);

			// Source-side lists of project-relative paths; they drive both the add/overwrite
			// checks and the keep-list for target removals.
			List<string> srcLinkCfgFiles = new List<string>();
			List<string> srcLinkCfgDataSourceFiles = new List<string>();
			List<string> srcLinkScriptSQLFiles = new List<string>();
			List<string> srcCalculationCfgFiles = new List<string>();

			// Link configurations are read only when the collection file exists through the zip
			// manager; otherwise all link lists stay empty.
			if (srcZipfiles.FileExists(linksCfgCollectionFilePath))
			{
				// The static folder path is set to the source before Instance.Load, so the
				// collection is read from the source project; HandleLinkConfigCollectionSync later
				// switches it to the target.
				LinkConfigurationCollection.ProjectFolderPath = srcProject;
				LinkConfigurationCollection data = LinkConfigurationCollection.Instance.Load();
				foreach (string item in data.Collection)
				{
					LinkConfiguration cfg = LinkConfiguration.Load(item, true);
					string internalFileName = cfg.InternalFileName;
					string internalFileNameRelativePath = internalFileName.StartsWith(srcProjectPath) ? internalFileName.Substring(srcProjectPath.Length) : internalFileName;
					srcLinkCfgFiles.Add(internalFileNameRelativePath);

					List<string> dataSourcePaths = new List<string>();
					cfg.GetAdditionalSettingFiles(ref dataSourcePaths, false);
					// Data source paths may be rooted in the currently open project, so that
					// folder is replaced with the source project folder before
					// SettingsBase.FilterPaths filters them against the source project.
					List<string> filteredIncludedFiles = SettingsBase.FilterPaths(dataSourcePaths.Select(p => p.Replace(PlantApplication.CurrentProject.ProjectFolderPath, srcProject)).ToList(), srcProject);
					foreach (string dataSourcePath in filteredIncludedFiles)
					{
						string dataSourcePathRelativePath = dataSourcePath.StartsWith(srcProjectPath) ? dataSourcePath.Substring(srcProjectPath.Length) : dataSourcePath;
						srcLinkCfgDataSourceFiles.Add(dataSourcePathRelativePath);
					}
				}
			}
			// SQL scripts are looked up one level above the link configuration folder, in its
			// parent, and only at that top level.
			if (srcZipfiles.DirectoryExists(linksCfgFolderPath))
			{
				string scriptSQLSubFolder = Path.GetDirectoryName(linksCfgFolderPath);
				IEnumerable sqlfilepathEntries = srcZipfiles.GetEntriesInPath(scriptSQLSubFolder, "*.sql", SearchOption.TopDirectoryOnly);
				foreach (string sqlFilePath in sqlfilepathEntries)
				{
					string sqlFilePathRelativePath = sqlFilePath.StartsWith(srcProjectPath) ? sqlFilePath.Substring(srcProjectPath.Length) : sqlFilePath;
					srcLinkScriptSQLFiles.Add(sqlFilePathRelativePath);
				}
			}

			string calcConfigFolderRelPath = @"ACPlantTools\PlantExpressTools\Calculations";
			string calcConfigFolderPath = Path.Combine(srcProject, calcConfigFolderRelPath);
			string calcConfigCollectionFilePath = Path.Combine(calcConfigFolderPath, "CalculationConfiguration.Collection.xml");

			if (srcZipfiles.FileExists(calcConfigCollectionFilePath))
			{
				CalculationConfigurationCollection.ProjectFolderPath = srcProject;
				CalculationConfigurationCollection data = CalculationConfigurationCollection.Instance.Load();
				foreach (string item in data.Collection)
				{
					// Calculation collection entries are joined to the calculation folder before
					// loading, whereas link entries are loaded as given.
					CalculationConfiguration cfg = CalculationConfiguration.Load(Path.Combine(calcConfigFolderPath, item), false);
					string internalFileName = cfg.InternalFileName;
					string internalFileNameRelativePath = internalFileName.StartsWith(srcProjectPath) ? internalFileName.Substring(srcProjectPath.Length) : internalFileName;
					srcCalculationCfgFiles.Add(internalFileNameRelativePath);
				}
			}

			// Destination project
			// exclude custom LinkLibrary files
			string linkCfgFolderPath = Path.Combine(trgProject, linksCfgFolderRelPath);
			// Target sets are HashSets for fast Contains checks; only .lcf files are collected
			// here, searched in all subfolders.
			HashSet<string> trgLinkCfgFiles = new HashSet<string>();
			if (trgZipfiles.DirectoryExists(linkCfgFolderPath))
			{
				IEnumerable lcffilepathEntries = trgZipfiles.GetEntriesInPath(linkCfgFolderPath, "*.lcf", SearchOption.AllDirectories);
				foreach (string lcfFilePath in lcffilepathEntries)
				{
					string lcfFilePathRelativePath = lcfFilePath.StartsWith(trgProjectPath) ? lcfFilePath.Substring(trgProjectPath.Length) : lcfFilePath;
					trgLinkCfgFiles.Add(lcfFilePathRelativePath);
				}
			}

			// exclude custom PlantLinkLibrary.SQL files
			HashSet<string> trgLinkCfgSQLFiles = new HashSet<string>();
			// The target SQL search covers all subfolders of the parent folder, while the source
			// search covered only its top level.
			string trgLinkCfgScriptSQLFolder = Path.GetDirectoryName(linkCfgFolderPath);
			if (trgZipfiles.DirectoryExists(trgLinkCfgScriptSQLFolder))
			{
				IEnumerable sqlfilepathEntries = trgZipfiles.GetEntriesInPath(trgLinkCfgScriptSQLFolder, "*.sql", SearchOption.AllDirectories);
				foreach (string lcfFilePath in sqlfilepathEntries)
				{
					string lcfFilePathRelativePath = lcfFilePath.StartsWith(trgProjectPath) ? lcfFilePath.Substring(trgProjectPath.Length) : lcfFilePath;
					trgLinkCfgSQLFiles.Add(lcfFilePathRelativePath);
				}
			}

			// exclude custom Calculation files
			string trgCalcCfgFolderPath = Path.Combine(trgProject, calcConfigFolderRelPath);
			HashSet<string> trgCalcCfgFiles = new HashSet<string>();
			if (trgZipfiles.DirectoryExists(trgCalcCfgFolderPath))
			{
				IEnumerable calcfilepathEntries = trgZipfiles.GetEntriesInPath(trgCalcCfgFolderPath, "*.calc", SearchOption.AllDirectories);
				foreach (string calcFilePath in calcfilepathEntries)
				{
					string calcFilePathRelativePath = calcFilePath.StartsWith(trgProjectPath) ? calcFilePath.Substring(trgProjectPath.Length) : calcFilePath;
					trgCalcCfgFiles.Add(calcFilePathRelativePath);
				}
			}

			// The single item holds every field; SynchronizeInternal reads it back as _items[0].
			SyncItem item_pdm = new SyncItem(PlantToolsResources.PlantDataManagerSettings);
			this._items.Add(item_pdm);

			// *** LinkConfiguration => Add missing files from source project to target ***
			if (syncInfo.AddLinkConfigurationFile)
			{
				// Missing fields carry an empty actual value and the source-relative path as new
				// value.
				foreach (var srcLinkCfgFile in srcLinkCfgFiles)
				{
					if (!trgLinkCfgFiles.Contains(srcLinkCfgFile))
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, "", srcLinkCfgFile, SyncStatus.Missing);
				}
				// A data source counts as present if the target has it either through the zip
				// manager or as a plain file on disk.
				foreach (var srcLinkCfgDataSourceFile in srcLinkCfgDataSourceFiles)
				{
					string fullFilePath = Path.Combine(trgProject, srcLinkCfgDataSourceFile);
					if (trgZipfiles.FileExists(fullFilePath))
						continue;
					if (File.Exists(fullFilePath))
						continue;

					item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, "", srcLinkCfgDataSourceFile, SyncStatus.Missing);
				}
			}

			// *** LinkDataSource => check differences of data source files in source and target ***
			if (syncInfo.OverwriteLinkDataSourceFile)
			{
				// The comparison uses the zip-based overload when the source file is known to the
				// zip manager, and the disk-based overload otherwise.
				foreach (var srcLinkCfgDataSourceFile in srcLinkCfgDataSourceFiles)
				{
					string fullSrcLinkDataSourcePath = Path.Combine(srcProject, srcLinkCfgDataSourceFile);
					string fullTrgLinkDataSourcePath = Path.Combine(trgProject, srcLinkCfgDataSourceFile);
					bool sameFileContent = srcZipfiles.FileExists(fullSrcLinkDataSourcePath)
						? SyncCategoryBase.FilesHaveSameContent(srcZipfiles, fullSrcLinkDataSourcePath, trgZipfiles, fullTrgLinkDataSourcePath)
						: SyncCategoryBase.FilesHaveSameContent(fullSrcLinkDataSourcePath, fullTrgLinkDataSourcePath);

					if (!sameFileContent)
					{
						// Modified fields use the same relative path for both values; the target
						// copy is queued for backup before it is overwritten.
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, srcLinkCfgDataSourceFile, srcLinkCfgDataSourceFile, SyncStatus.Modified);
						AddFileToBackup(srcLinkCfgDataSourceFile);
					}
				}
			}

			// *** LinkConfiguration => check differences of LinkConfiguration.xml in source and target ***
			if (syncInfo.OverwriteLinkConfigurationFile)
			{
				// Link configuration files are always compared through the zip managers, since
				// they were discovered via the source collection.
				foreach (var srcLinkCfgFile in srcLinkCfgFiles)
				{
					string fullSrcLinkPath = Path.Combine(srcProject, srcLinkCfgFile);
					string fullTrgLinkPath = Path.Combine(trgProject, srcLinkCfgFile);

					bool sameFileContent = SyncCategoryBase.FilesHaveSameContent(srcZipfiles, fullSrcLinkPath, trgZipfiles, fullTrgLinkPath);
					if (!sameFileContent)
					{
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, srcLinkCfgFile, srcLinkCfgFile, SyncStatus.Modified);
						AddFileToBackup(srcLinkCfgFile);
					}
				}
			}

			// *** LinkConfiguration => Remove extra files from target project *.lcf ***
			if (syncInfo.RemoveLinkConfigurationFile)
			{
				// A target .lcf is reported Extra only when it is not the collection file, not a
				// .bak file and not named in any of the four source lists.
				string linkcfgCollectionRelativeSrcFilePath = Path.Combine(linksCfgFolderRelPath, "LinkConfiguration.Collection.xml");
				foreach (var trgLinkCfgFile in trgLinkCfgFiles)
				{
					if (trgLinkCfgFile == linkcfgCollectionRelativeSrcFilePath)
						continue;
					if (trgLinkCfgFile.EndsWith(".bak"))
						continue;
					if (srcLinkCfgFiles.Contains(trgLinkCfgFile))
						continue;
					if (srcLinkCfgDataSourceFiles.Contains(trgLinkCfgFile))
						continue;
					if (srcLinkScriptSQLFiles.Contains(trgLinkCfgFile))
						continue;
					if (srcCalculationCfgFiles.Contains(trgLinkCfgFile))
						continue;

					// Extra fields carry the target-relative path as actual value and an empty new
					// value; SynchronizeInternal builds the delete path from that actual value.
					item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, trgLinkCfgFile, "", SyncStatus.Extra);
					AddFileToBackup(trgLinkCfgFile);
				}
			}

			// *** LinkConfiguration => check differences of PlantLinkLibrary.SQL (used by PelberaPlantLink) in source and target ***
			if (syncInfo.SynchronizeSQLScriptFile)
			{
				// A source script absent from the target set is Missing; one present in both is
				// reported only if the contents differ.
				foreach (var srcLinkCfgSQLFile in srcLinkScriptSQLFiles)
				{
					bool isCustomContent = trgLinkCfgSQLFiles.Contains(srcLinkCfgSQLFile);
					string fullSrcLinkPath = Path.Combine(srcProject, srcLinkCfgSQLFile);
					string fullTrgLinkPath = Path.Combine(trgProject, srcLinkCfgSQLFile);

					if (isCustomContent == false)
					{
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, "", srcLinkCfgSQLFile, SyncStatus.Missing);
					}
					else
					{
						bool sameFileContent = SyncCategoryBase.FilesHaveSameContent(srcZipfiles, fullSrcLinkPath, trgZipfiles, fullTrgLinkPath);
						if (!sameFileContent)
						{
							item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, srcLinkCfgSQLFile, srcLinkCfgSQLFile, SyncStatus.Modified);
							AddFileToBackup(srcLinkCfgSQLFile);
						}
					}
				}
			}

			// *** CalculationConfiguration => check differences of CalculationConfiguration.xml in source and target ***
			if (syncInfo.AddCalculationConfigurationFile)
			{
				foreach (var srcCalcCfgFile in srcCalculationCfgFiles)
				{
					// Only names found in the target's .calc set count as present, compared as
					// relative paths.
					if (!trgCalcCfgFiles.Contains(srcCalcCfgFile))
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, "", srcCalcCfgFile, SyncStatus.Missing);
				}
			}
			if (syncInfo.OverwriteCalculationConfigurationFile)
			{
				foreach (var srcCalcCfgFile in srcCalculationCfgFiles)
				{
					// Files missing from the target are skipped here so they are not listed as
					// both Missing and Modified.
					if (!trgCalcCfgFiles.Contains(srcCalcCfgFile))
						continue;

					string fullSrcCalcPath = Path.Combine(srcProject, srcCalcCfgFile);
					string fullTrgCalcPath = Path.Combine(trgProject, srcCalcCfgFile);

					bool sameFileContent = SyncCategoryBase.FilesHaveSameContent(srcZipfiles, fullSrcCalcPath, trgZipfiles, fullTrgCalcPath);
					if (!sameFileContent)
					{
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, srcCalcCfgFile, srcCalcCfgFile, SyncStatus.Modified);
						AddFileToBackup(srcCalcCfgFile);
					}
				}
			}

			// *** CalculationConfiguration => Remove extra files from target project *.calc ***
			if (syncInfo.RemoveCalculationConfigurationFile)
			{
				// Every target .calc file that is not in the source list is reported for removal
				// and backed up.
				foreach (var trgCalcCfgFile in trgCalcCfgFiles)
				{
					if (srcCalculationCfgFiles.Contains(trgCalcCfgFile))
						continue;

					item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, trgCalcCfgFile, "", SyncStatus.Extra);
					AddFileToBackup(trgCalcCfgFile);
				}
			}


			// *** PropertiesPalette => check differences of PropertiesPaletteConfiguration.xml in source and target ***
			if (syncInfo.SynchronizePropertiesPalette)
			{
				string propertiesPalettePath = @"ACPlantTools\PlantExpressTools\ClassesAndProperties";
				string propertiesPaletteFileRelativeSrcFilePath = Path.Combine(propertiesPalettePath, "PropertiesPaletteConfiguration.xml");
				string propertiesPaletteFileSrcFilePath = Path.Combine(srcProject, propertiesPaletteFileRelativeSrcFilePath);
				string propertiesPaletteFileTrgFilePath = Path.Combine(trgProject, propertiesPaletteFileRelativeSrcFilePath);
				bool srcExists = srcZipfiles.FileExists(propertiesPaletteFileSrcFilePath);
				bool trgExists = trgZipfiles.FileExists(propertiesPaletteFileTrgFilePath);
				// The palette file is only added or overwritten, never reported Extra; a
				// target-only palette file is left alone.
				if (srcExists)
				{
					if (!trgExists)
					{
						item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, "", propertiesPaletteFileRelativeSrcFilePath, SyncStatus.Missing);
					}
					else
					{
						bool sameFileContent = SyncCategoryBase.FilesHaveSameContent(srcZipfiles, propertiesPaletteFileSrcFilePath, trgZipfiles, propertiesPaletteFileTrgFilePath);
						if (!sameFileContent)
						{
							item_pdm.AddField(PlantToolsResources.PlantDataManagerSettings, propertiesPaletteFileRelativeSrcFilePath, propertiesPaletteFileRelativeSrcFilePath, SyncStatus.Modified);
							AddFileToBackup(propertiesPaletteFileRelativeSrcFilePath);
						}
					}
				}
			}

			// *** ACP relationship types => add missing type from source to target (XML file and options file) ***
			if (syncInfo.AddRelationshipTypes)
			{
				// Both projects' relationship types are read from file; the "(XML)" suffix yields
				// the field name "ACPRelationshipTypes (XML)", which SynchronizeInternal matches
				// literally, so the two must stay in step.
				var srcRelationshipTypes = this._prjSyncer.SourceProject.GetACPRelationshipTypesFromFile();
				var tgtRelationshipTypes = this._prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();

				ProcessAddRelationshipTypes(srcRelationshipTypes, tgtRelationshipTypes, "(XML)", item_pdm);
			}

			// *** ACP relationship types => remove extra type from target vs source (XML file and options file) ***
			if (syncInfo.RemoveRelationshipTypes)
			{
				var srcRelationshipTypes = this._prjSyncer.SourceProject.GetACPRelationshipTypesFromFile();
				var tgtRelationshipTypes = this._prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();

				ProcessRemoveRelationshipTypes(srcRelationshipTypes, tgtRelationshipTypes, "(XML)", item_pdm);
			}


			// *** Make a backup of target files LinkConfiguration.Collection.xml and CalculationConfiguration.Collection.xml before they are overridden
			string linkCollectionFileRelativePath = Path.Combine(linksCfgFolderRelPath, "LinkConfiguration.Collection.xml");
			string trgLinkCollectionFileAbsoluteSrcFilePath = Path.Combine(trgProject, linkCollectionFileRelativePath);
			if (trgZipfiles.FileExists(trgLinkCollectionFileAbsoluteSrcFilePath))
			{
				base.AddFileToBackup(linkCollectionFileRelativePath);
			}
			string calcCollectionFileRelativePath = Path.Combine(calcConfigFolderRelPath, "CalculationConfiguration.Collection.xml");
			string trgCalcCollectionFileAbsoluteSrcFilePath = Path.Combine(trgProject, calcCollectionFileRelativePath);
			if (trgZipfiles.FileExists(trgCalcCollectionFileAbsoluteSrcFilePath))
			{
				base.AddFileToBackup(calcCollectionFileRelativePath);
			}
		}

		protected override void SynchronizeInternal()
		{
			string srcProject = this._prjSyncer.GetSourceProjectPath();
			string trgProject = this._prjSyncer.GetTargetProjectPath();
			// The collaboration flag decides between check-out/check-in and server calls versus
			// local project calls below.
			bool isTargetCloudProject = this._prjSyncer.TargetProject.IsCollaborationProject();
			PTZipFileManager srcZipfiles = new PTZipFileManager(srcProject);
			PTZipFileManager trgZipfiles = new PTZipFileManager(trgProject);
			// Relationship-type changes are gathered during the loop and applied in one file
			// update after all file operations.
			var toAddRelationshipTypes = new List<ACPRelationshipType>();
			var toRemoveRelationshipTypes = new List<ACPRelationshipType>();

			foreach (var syncField in this._items[0].Fields)
			{
				// Fields the user disabled are skipped and logged at debug level.
				if (syncField.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncField.Name, syncField.DisabledFromPresnc);
					continue;
				}

				// Relationship-type fields hold the type object in Tag, not a path; a Tag of
				// another type is dropped, and continue keeps these fields out of the file
				// handling below.
				if (syncField.Status == SyncStatus.Missing && syncField.Name == "ACPRelationshipTypes (XML)")
				{
					var relType = syncField.Tag as ACPRelationshipType;
					if (relType != null)
						toAddRelationshipTypes.Add(relType);
					continue;
				}
				else if (syncField.Status == SyncStatus.Extra && syncField.Name == "ACPRelationshipTypes (XML)")
				{
					var relType = syncField.Tag as ACPRelationshipType;
					if (relType != null)
						toRemoveRelationshipTypes.Add(relType);
					continue;
				}

				// Paths are built by plain concatenation from project-relative values. For Missing
				// fields ActualValue is empty, so the first path is just the source root plus a
				// separator and serves only in error messages.
				string actualLinkConfigFilePath = srcProject + Path.DirectorySeparatorChar + syncField.ActualValue;
				string newLinkConfigFilePath = trgProject + Path.DirectorySeparatorChar + syncField.NewValue;

				switch (syncField.Status)
				{
					case SyncStatus.Equal:
						break;
					case SyncStatus.Modified:
						try
						{
							// When the target file is known to the zip manager, the source bytes
							// are read through the source manager and written over the target
							// entry.
							if (trgZipfiles.FileExists(newLinkConfigFilePath))
							{
								byte[] bytes = srcZipfiles.ReadFileBytesFromZip(srcProject + Path.DirectorySeparatorChar + syncField.ActualValue);
								trgZipfiles.AddFileToZip(trgProject + Path.DirectorySeparatorChar + syncField.NewValue, bytes);
							}
							else
							{
								// Target file in cloud is checked in and server doesn´t allow to override it
								bool fileCheckedOut = false;
								// On a collaboration project an existing target file is checked
								// out first; it is checked back in only if that check-out returned
								// true.
								if (File.Exists(newLinkConfigFilePath) & isTargetCloudProject)
								{
									fileCheckedOut = this._prjSyncer.TargetProject.CheckOutFile(newLinkConfigFilePath, "Misc");
								}
								File.Copy(srcProject + Path.DirectorySeparatorChar + syncField.ActualValue, trgProject + Path.DirectorySeparatorChar + syncField.NewValue, true);
								// Target file in cloud is checked in again after override file successuflly
								if (File.Exists(newLinkConfigFilePath) & fileCheckedOut)
								{
									this._prjSyncer.TargetProject.CheckInFile(newLinkConfigFilePath, "Misc");
								}
							}
						}
						catch (Exception ex)
						{
							string fileNameTodisplay = actualLinkConfigFilePath;
							string newFileNameToDisplay = newLinkConfigFilePath;
							// Any failure is rethrown as PlantSyncException, which ends the loop,
							// so later fields, the collection rewrites and the relationship-type
							// update do not run.
							throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fileNameTodisplay, newFileNameToDisplay), ex);
						}
						break;
					case SyncStatus.Missing:
						try
						{
							// The following block is needed if there are several files to be copied into Misc. The others would stay only in the ProjectTransaction
							if (srcZipfiles.FileExists(srcProject + Path.DirectorySeparatorChar + syncField.NewValue))
							{
								if (!trgZipfiles.FileExists(newLinkConfigFilePath))
								{
									byte[] bytes = srcZipfiles.ReadFileBytesFromZip(srcProject + Path.DirectorySeparatorChar + syncField.NewValue);
									trgZipfiles.AddFileToZip(newLinkConfigFilePath, bytes);
								}
							}
							else
							{
								// The target folder is created first, since File.Copy cannot
								// create it; the copy does not overwrite an existing file.
								Directory.CreateDirectory(trgProject + Path.DirectorySeparatorChar + Path.GetDirectoryName(syncField.NewValue));
								if (!File.Exists(newLinkConfigFilePath))
								{
									File.Copy(srcProject + Path.DirectorySeparatorChar + syncField.NewValue, newLinkConfigFilePath);
								}
								if (File.Exists(newLinkConfigFilePath))
								{
									// This is needed in case of errors. 
									if (this._prjSyncer.SourceProject.ExistsInMiscProject(srcProject + Path.DirectorySeparatorChar + syncField.NewValue))
									{
										if (isTargetCloudProject)
										{
											this._prjSyncer.TargetProject.AddMiscFileToServer(newLinkConfigFilePath);
										}
										else
										{
											this._prjSyncer.TargetProject.AddMiscFileToProject(newLinkConfigFilePath);
										}
									}
								}
							}
						}
						catch (Exception ex)
						{
							string fileNameTodisplay = actualLinkConfigFilePath;
							string newFileNameToDisplay = newLinkConfigFilePath;
							throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fileNameTodisplay, newFileNameToDisplay), ex);
						}
						break;
					case SyncStatus.Extra:
						try
						{
							// Target path is needed
							newLinkConfigFilePath = trgProject + Path.DirectorySeparatorChar + syncField.ActualValue;
							if (trgZipfiles.FileExists(newLinkConfigFilePath))
							{
								trgZipfiles.RemoveFileFromZip(newLinkConfigFilePath, true);
							}
							else if (File.Exists(newLinkConfigFilePath))
							{
								// A disk-only file is first unregistered from the server or
								// project, then deleted from disk.
								if (isTargetCloudProject)
								{
									this._prjSyncer.TargetProject.RemoveMiscFileFromServer(newLinkConfigFilePath);
								}
								else
								{
									this._prjSyncer.TargetProject.RemoveMiscFileFromProject(newLinkConfigFilePath);
								}
								File.Delete(newLinkConfigFilePath);
							}
						}
						catch (Exception ex)
						{
							// The message shows the relative values; for Extra fields the new
							// value is empty.
							string fileNameTodisplay = syncField.ActualValue;
							string newFileNameToDisplay = syncField.NewValue;
							throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fileNameTodisplay, newFileNameToDisplay), ex);
						}
						break;
					default:
						break;
				}
			}

			// The collections are rebuilt from the target's actual files after all copies and
			// deletions, so they list exactly what remains.
			HandleLinkConfigCollectionSync(trgProject, isTargetCloudProject);
			HandleCalcConfigCollectionSync(trgProject, isTargetCloudProject);
			HandleACPRelationshipTypesFileSync(toAddRelationshipTypes, toRemoveRelationshipTypes);

		}

		private void HandleLinkConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
		{
			string linksCfgFolderRelPath = @"ACPlantTools\PlantLink\LinkConfigurations";
			// The folder layout repeats PreSyncInternal's relative paths and must stay equal to
			// them.
			string linksCfgFolderPath = Path.Combine(tgtProjectPath, linksCfgFolderRelPath);
			string linksCfgCollectionFilePath = Path.Combine(linksCfgFolderPath, "LinkConfiguration.Collection.xml");

			PTZipFileManager trgZipfiles = new PTZipFileManager(tgtProjectPath);

			// *** LinkConfiguration => overrwrite LinkConfiguration.Collection.xml ***
			LinkConfigurationCollection.ProjectFolderPath = tgtProjectPath;
			var options = new LinkConfigurationCollection();
			options.Collection.Clear();
			if (trgZipfiles.DirectoryExists(linksCfgFolderPath))
			{
				// Each .lcf found under the target folder, in any subfolder, is added as returned
				// by GetEntriesInPath.
				IEnumerable trgFilesIterator = trgZipfiles.GetEntriesInPath(linksCfgFolderPath, "*.lcf", SearchOption.AllDirectories);
				foreach (string filePath in trgFilesIterator)
				{
					options.Add(filePath);
				}
			}
			// The collection is written even when the folder is absent, producing an empty
			// collection.
			trgZipfiles.WriteXmlToZip<LinkConfigurationCollection>(linksCfgCollectionFilePath, options);
		}

		private void HandleCalcConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
		{
			string calcConfigFolderRelPath = @"ACPlantTools\PlantExpressTools\Calculations";
			string calcConfigFolderPath = Path.Combine(tgtProjectPath, calcConfigFolderRelPath);
			string calcConfigCollectionFilePath = Path.Combine(calcConfigFolderPath, "CalculationConfiguration.Collection.xml");

			PTZipFileManager trgZipfiles = new PTZipFileManager(tgtProjectPath);

			// *** CalculationConfiguration => overrwrite CalculationConfiguration.Collection.xml ***
			CalculationConfigurationCollection.ProjectFolderPath = tgtProjectPath;
			var options = new CalculationConfigurationCollection();
			options.Collection.Clear();
			if (trgZipfiles.DirectoryExists(calcConfigFolderPath))
			{
				IEnumerable trgFilesIterator = trgZipfiles.GetEntriesInPath(calcConfigFolderPath, "*.calc", SearchOption.AllDirectories);
				foreach (string filePath in trgFilesIterator)
				{
					// Only file names are stored, e.g. "...\Calculations\a.calc" becomes "a.calc",
					// matching how PreSyncInternal joins collection entries with the calculation
					// folder.
					options.Add(Path.GetFileName(filePath));
				}
			}
			// As with link configurations, an absent folder still yields an empty collection
			// written to the target.
			trgZipfiles.WriteXmlToZip<CalculationConfigurationCollection>(calcConfigCollectionFilePath, options);
		}

		/// <summary>
		/// Handles synchronization of relationship types with the project's relationship types file.
		/// Adds new relationship types from source project and removes extra types from target project as specified.
		/// </summary>
		/// <param name="toAdd">Relationship types to add from source to target.</param>
		/// <param name="toRemove">Relationship types to remove from target.</param>
		private void HandleACPRelationshipTypesFileSync(List<ACPRelationshipType> toAdd, List<ACPRelationshipType> toRemove)
		{
			// With nothing to add or remove, the file is neither read nor rewritten.
			if ((toAdd == null || toAdd.Count == 0) && (toRemove == null || toRemove.Count == 0))
				return;

			// Relationship types of the target project
			var trgRelationshipTypes = this._prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();
			// If the target file yields no object, no change is saved.
			if (trgRelationshipTypes == null)
				return;

			// Add new relationship types to the target project
			foreach (var relType in toAdd)
			{
				// Types are appended without a duplicate check; PreSyncInternal only listed types
				// that had no case-insensitive Owner/Owned match in the target.
				trgRelationshipTypes.RelationshipTypes.Add(relType);
			}

			foreach (var removeType in toRemove)
			{
				// Removal matches Owner and Owned case-insensitively and drops every matching
				// entry, so entries differing only in case go together.
				trgRelationshipTypes.RelationshipTypes.RemoveAll(rt => 
					string.Equals(rt.Owner, removeType.Owner, System.StringComparison.OrdinalIgnoreCase)
					&& string.Equals(rt.Owned, removeType.Owned, System.StringComparison.OrdinalIgnoreCase));
			}

			// Save the updated relationship types to the target project
			this._prjSyncer.TargetProject.SaveACPRelationshipTypesToFile(trgRelationshipTypes);
		}

		#region Static helpers

		private static void ProcessAddRelationshipTypes(ACPRelationshipTypes srcRelationshipTypes, ACPRelationshipTypes tgtRelationshipTypes, string suffix, SyncItem item)
		{
			// With no source list there is nothing to add and no fields are created.
			if (srcRelationshipTypes?.RelationshipTypes == null)
				return;

			foreach (var srcRelType in srcRelationshipTypes.RelationshipTypes)
			{
				string detail = PlantToolsResources.Owner + "=" + srcRelType.Owner + ", " + PlantToolsResources.Owned + "=" + srcRelType.Owned;
				// A null target list counts as no match, so every source type is reported Missing.
				// Example: source Owner=Pipe, Owned=Valve against target owner=pipe, owned=valve
				// is a match and adds no field.
				bool existsInTarget = tgtRelationshipTypes?.RelationshipTypes?.Any(tgtRelType =>
					string.Equals(tgtRelType.Owner, srcRelType.Owner, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(tgtRelType.Owned, srcRelType.Owned, StringComparison.OrdinalIgnoreCase)) ?? false;
				if (!existsInTarget)
				{
					// The display detail goes in the new value; the type object rides in the tag
					// for SynchronizeInternal.
					item.AddField("ACPRelationshipTypes " + suffix, "", detail, SyncStatus.Missing, tag: srcRelType);
				}
			}
		}

		private static void ProcessRemoveRelationshipTypes(ACPRelationshipTypes srcRelationshipTypes, ACPRelationshipTypes tgtRelationshipTypes, string suffix, SyncItem item)
		{
			// With no target list there is nothing to remove.
			if (tgtRelationshipTypes?.RelationshipTypes == null)
				return;

			foreach (var tgtRelType in tgtRelationshipTypes.RelationshipTypes)
			{
				string detail = PlantToolsResources.Owner + "=" + tgtRelType.Owner + ", " + PlantToolsResources.Owned + "=" + tgtRelType.Owned;
				// A null source list makes every target type Extra, since Any is never evaluated
				// and the result falls back to false.
				bool existsInSource = srcRelationshipTypes?.RelationshipTypes?.Any(srcRelType =>
					string.Equals(srcRelType.Owner, tgtRelType.Owner, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(srcRelType.Owned, tgtRelType.Owned, StringComparison.OrdinalIgnoreCase)) ?? false;
				if (!existsInSource)
				{
					// Extra fields put the detail in the actual value and leave the new value
					// empty, mirroring the file fields.
					item.AddField("ACPRelationshipTypes " + suffix, detail, "", SyncStatus.Extra, tag: tgtRelType);
				}
			}
		}
		#endregion
	}
}
