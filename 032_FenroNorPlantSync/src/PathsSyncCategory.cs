/*
 * Compares five path settings of a source project with those of a target project and then writes
 * the differing ones onto the target: the reports, import/export settings and DWG directories, and
 * the symbol and style cache and DWT template files. PreSyncInternal builds a single SyncItem with
 * one field per setting enabled in PathsSyncInfo and works out each proposed value from the source
 * project's setting. It keeps a proposed value in a private field only when that value differs
 * from the target's. SynchronizeInternal then walks that item's fields, applies the kept values to
 * the target project, and creates any of the three directories that are missing. Both methods read
 * only the P&ID part of each project, and SynchronizeInternal depends on values that
 * PreSyncInternal stored in the same instance.
 */
using System;
using System.IO;

using log4net;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
	class PathsSyncCategory : SyncCategory
	{
		/// <summary>
		/// Pending values for the target project. PreSyncInternal sets each one only when its
		/// setting is selected and differs from the target, so null means either not selected or
		/// already equal.
		/// </summary>
		private string _tgtNewImpExpPath = null;
		private string _tgtSymbolStyleFile = null;
		private string _tgtNewReportsPath = null;
		private string _tgtNewDWGDirectory = null;
		private string _tgtNewDWTPath = null;
		
		/// <summary>
		/// Resolved through LogHelper on every access rather than cached in a field.
		/// </summary>
		static ILog Log
		{
			get { return LogHelper.Log(); }
		}

		internal PathsSyncCategory(ProjectSynchronizer syncMng, PathsSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
			
		}

		public override string DisplayName
		{
			get { return PlantToolsResources.PathsText; }
		}

		/// <summary>
		/// The category yields one flat item of path fields, not a tree.
		/// </summary>
		public override bool IsHierarchical
		{
			get { return false; }
		}

		/// <summary>
		/// These getters expose the pending values, which are null until PreSyncInternal finds a
		/// difference.
		/// </summary>
		public string NewSymbolAndStyleCacheFile
		{
			get { return _tgtSymbolStyleFile; }
		}

		public string NewReportsPath
		{
			get { return _tgtNewReportsPath; }
		}

		public string NewImportExportPath
		{
			get { return _tgtNewImpExpPath; }
		}

		public string NewDWGDirectory
		{
			get { return _tgtNewDWGDirectory; }
		}

		public string NewDWTPath
		{
			get { return _tgtNewDWTPath; }
		}

		protected override void PreSyncInternal()
		{
			// A syncInfo of another type returns before the paths item is added.
			PathsSyncInfo syncInfo = _syncInfo as PathsSyncInfo;
			if (syncInfo == null)
				return;

			Project sourceProject = _prjSyncer.SourceProject.PnIdProjectPart;
			Project targetProject = _prjSyncer.TargetProject.PnIdProjectPart;

			string srcProjPath = _prjSyncer.GetSourceProjectPath();
			string tgtProjPath = _prjSyncer.GetTargetProjectPath();

			// Every path field goes on this one item, which SynchronizeInternal later reads as
			// _items[0].
			var item = new SyncItem(PlantToolsResources.PathsText);
			_items.Add(item);

			// Project reports path
			if (syncInfo.ReportsPath)
			{
				string newReportsPath;
				// The path is rebuilt from the two project paths only when it starts with the
				// source project path and SubstituteProjectName is on. Otherwise the source value
				// is used unchanged, for example a reports folder outside the project folder.
				if (PathHelper.CheckStartsWithPath(sourceProject.ReportQueriesDirectory, srcProjPath) && _prjSyncer.Configuration.SubstituteProjectName)
				{
					newReportsPath = PathHelper.ReplacePathFirstPart(sourceProject.ReportQueriesDirectory, srcProjPath, tgtProjPath);
				}
				else
				{
					newReportsPath = sourceProject.ReportQueriesDirectory;
				}

				// The comparison uses PathHelper.ArePathsEqual rather than string equality, so the
				// status reflects whether the two values name the same path.
				bool pathsNotEqual = !PathHelper.ArePathsEqual(newReportsPath, targetProject.ReportQueriesDirectory);
				SyncStatus status = (pathsNotEqual) ? SyncStatus.Modified : SyncStatus.NotModified;

				// An equal path leaves the pending field null, and its NotModified status keeps
				// SynchronizeInternal from reading it.
				if (pathsNotEqual)
				{
					this._tgtNewReportsPath = newReportsPath;
				}

				// The field is added even when nothing changed, so the current target value
				// appears next to the proposed value along with its status.
				item.AddField(PlantToolsResources.ProjectReportsPathText,
					targetProject.ReportQueriesDirectory,
					newReportsPath,
					status);
			}

			// Project Import/Export Settings path
			if (syncInfo.ImportExportPath)
			{
				// The import/export settings directory follows the same substitute, compare and
				// store steps as the reports path.
				string newImpExpPath;
				if (PathHelper.CheckStartsWithPath(sourceProject.ImportExportSettingsDirectory, srcProjPath) && _prjSyncer.Configuration.SubstituteProjectName)
				{
					newImpExpPath = PathHelper.ReplacePathFirstPart(sourceProject.ImportExportSettingsDirectory, srcProjPath, tgtProjPath);
				}
				else
				{
					newImpExpPath = sourceProject.ImportExportSettingsDirectory;
				}

				bool pathsNotEqual = !PathHelper.ArePathsEqual(newImpExpPath, targetProject.ImportExportSettingsDirectory);
				SyncStatus status = (pathsNotEqual) ? SyncStatus.Modified : SyncStatus.NotModified;

				if (pathsNotEqual)
				{
					this._tgtNewImpExpPath = newImpExpPath;
				}

				item.AddField(PlantToolsResources.ExportImportSettingsPathText,
					targetProject.ImportExportSettingsDirectory,
					newImpExpPath,
					status);
			}

			// The symbol and style cache file follows the same pattern, but SynchronizeInternal
			// creates nothing on disk for it.
			if (syncInfo.PrjSymbolStylePath)
			{
				string newSymStyleFile;
				if (PathHelper.CheckStartsWithPath(sourceProject.SymbolAndStyleCacheFile, srcProjPath) && _prjSyncer.Configuration.SubstituteProjectName)
				{
					newSymStyleFile = PathHelper.ReplacePathFirstPart(sourceProject.SymbolAndStyleCacheFile, srcProjPath, tgtProjPath);
				}
				else
				{
					newSymStyleFile = sourceProject.SymbolAndStyleCacheFile;
				}

				bool pathsNotEqual = !PathHelper.ArePathsEqual(newSymStyleFile, targetProject.SymbolAndStyleCacheFile);
				SyncStatus status = (pathsNotEqual) ? SyncStatus.Modified : SyncStatus.NotModified;
				if (pathsNotEqual)
					_tgtSymbolStyleFile = newSymStyleFile;

				item.AddField(PlantToolsResources.ProjectSymbolsStyleText,
					targetProject.SymbolAndStyleCacheFile,
					newSymStyleFile,
					status);
			}

			// The DWG directory follows the same pattern, and SynchronizeInternal creates it on
			// disk if it is missing.
			if (syncInfo.DwgDirectory)
			{
				string newDwgDirectory;
				if (PathHelper.CheckStartsWithPath(sourceProject.ProjectDwgDirectory, srcProjPath) && _prjSyncer.Configuration.SubstituteProjectName)
				{
					newDwgDirectory = PathHelper.ReplacePathFirstPart(sourceProject.ProjectDwgDirectory, srcProjPath, tgtProjPath);
				}
				else
				{
					newDwgDirectory = sourceProject.ProjectDwgDirectory;
				}

				bool pathsNotEqual = !PathHelper.ArePathsEqual(newDwgDirectory, targetProject.ProjectDwgDirectory);
				SyncStatus status = (pathsNotEqual) ? SyncStatus.Modified : SyncStatus.NotModified;
				if (pathsNotEqual)
					_tgtNewDWGDirectory = newDwgDirectory;

				item.AddField(PlantToolsResources.DWGDirectoryText,
					targetProject.ProjectDwgDirectory,
					newDwgDirectory,
					status);
			}

			// The DWT template file follows the same pattern, with no disk work later.
			if (syncInfo.DwtPath)
			{
				string newDwtPath;
				if (PathHelper.CheckStartsWithPath(sourceProject.DwtTemplateFile, srcProjPath) && _prjSyncer.Configuration.SubstituteProjectName)
				{
					newDwtPath = PathHelper.ReplacePathFirstPart(sourceProject.DwtTemplateFile, srcProjPath, tgtProjPath);
				}
				else
				{
					newDwtPath = sourceProject.DwtTemplateFile;
				}

				bool pathsNotEqual = !PathHelper.ArePathsEqual(newDwtPath, targetProject.DwtTemplateFile);
				SyncStatus status = (pathsNotEqual) ? SyncStatus.Modified : SyncStatus.NotModified;
				if (pathsNotEqual)
					_tgtNewDWTPath = newDwtPath;

				item.AddField(PlantToolsResources.DWTPathText,
					targetProject.DwtTemplateFile,
					newDwtPath,
					status);
			}
		}

		protected override void SynchronizeInternal()
		{
			Project targetProject = _prjSyncer.TargetProject.PnIdProjectPart;

			foreach (var field in _items[0].Fields)
			{
				// Fields flagged DisabledFromPresnc are logged and left unapplied even when they
				// are Modified.
				if (field.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
					continue;
				}

				// Only fields that PreSyncInternal marked Modified get through here, so each field
				// handled below has a non-null pending value.
				if (field.Status != SyncStatus.Modified)
					continue;

				// Project reports path

				if (field.Name == PlantToolsResources.ProjectReportsPathText)
				{
					// The target setting is assigned before the directory is created, so a failure
					// below leaves the target already pointing at the new path.
					targetProject.ReportQueriesDirectory = this._tgtNewReportsPath;
					// Each expected failure from creating the directory is wrapped in a
					// PlantSyncException with its own message that includes the path.
					try
					{
						if (!Directory.Exists(_tgtNewReportsPath))
							Directory.CreateDirectory(_tgtNewReportsPath);
					}
					catch (UnauthorizedAccessException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_PermisionReqToCreateReportsPath, _tgtNewReportsPath), ex);
					}
					catch (DirectoryNotFoundException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_InvalidReportsPath, _tgtNewReportsPath), ex);
					}
					catch (IOException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_FailedToCreateReportsPath, _tgtNewReportsPath), ex);
					}
					catch (Exception ex)
					{
						// Any other exception is logged and rethrown with its stack trace intact.
						Log.Error("[SynchronizeInternal] - exception", ex);
						throw;
					}
				}

				if (field.Name == PlantToolsResources.ExportImportSettingsPathText)
				{
					targetProject.ImportExportSettingsDirectory = this._tgtNewImpExpPath;
					try
					{
						if (!Directory.Exists(_tgtNewImpExpPath))
							Directory.CreateDirectory(_tgtNewImpExpPath);
					}
					catch (UnauthorizedAccessException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_PermisionReqToCreateImpExpPath, _tgtNewImpExpPath), ex);
					}
					catch (DirectoryNotFoundException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_InvalidImpExpPath, _tgtNewImpExpPath), ex);
					}
					catch (IOException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_FailedToCreateImpExpPath, _tgtNewImpExpPath), ex);
					}
					catch (Exception ex)
					{
						Log.Error("[SynchronizeInternal] - exception", ex);
						throw;
					}
				}

				if (field.Name == PlantToolsResources.ProjectSymbolsStyleText)
				{
					// This is a file path, so only the project setting changes.
					targetProject.SymbolAndStyleCacheFile = this._tgtSymbolStyleFile;
				}

				if (field.Name == PlantToolsResources.DWGDirectoryText)
				{
					targetProject.ProjectDwgDirectory = this._tgtNewDWGDirectory;
					try
					{
						if (!Directory.Exists(_tgtNewDWGDirectory))
							Directory.CreateDirectory(_tgtNewDWGDirectory);
					}
					catch (UnauthorizedAccessException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_PermisionReqToCreateDWGDirectory, _tgtNewDWGDirectory), ex);
					}
					catch (DirectoryNotFoundException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_InvalidDWGDirectory, _tgtNewDWGDirectory), ex);
					}
					catch (IOException ex)
					{
						throw new PlantSyncException(
							string.Format(PlantToolsResources.Msg_FailedToCreateDWGDirectory, _tgtNewDWGDirectory), ex);
					}
					catch (Exception ex)
					{
						Log.Error("[SynchronizeInternal] - exception", ex);
						throw;
					}
				}

				// The template is a file, so no directory is created for it.
				if (field.Name == PlantToolsResources.DWTPathText)
				{
					targetProject.DwtTemplateFile = this._tgtNewDWTPath;
				}
			}
		}
	}
}
