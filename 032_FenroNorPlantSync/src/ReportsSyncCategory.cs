/*
 * Synchronises report definitions between the source and target projects, including the report
 * files on disk. PreSyncInternal compares the report names of both projects and builds a single
 * SyncItem whose fields are the reports, each carrying a ReportTag with the paths needed later.
 * SynchronizeInternal reads that one item back from _items[0] and copies files, registers reports
 * or erases report entries according to each field's status. The target folder for new report
 * files is settled during pre-sync and kept in _tgtReportsPath.
 */
using System;
using System.Collections.Specialized;
using System.IO;

using log4net;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
	internal class ReportsSyncCategory : SyncCategory
	{
		/// <summary>
		/// Immutable record attached to a field's Tag so that synchronisation knows the report
		/// name, the file paths and the system flag without querying the projects again.
		/// </summary>
		private class ReportTag
		{
			private readonly string _reportName;
			private readonly string _sourcePath;
			private readonly string _targetPath;
			private readonly bool _isSystem;

			public ReportTag(string reportName, string sourcePath, string targetPath, bool isSystem)
			{
				_reportName = reportName;
				_sourcePath = sourcePath;
				_targetPath = targetPath;
				_isSystem = isSystem;
			}

			public string ReportName { get { return _reportName; } }
			public string SourcePath { get { return _sourcePath; } }
			public string TargetPath { get { return _targetPath; } }
			public bool IsSystem { get { return _isSystem; } }
		};

		/// <summary>
		/// Folder for copied new report files: the synchronizer's NewReportsPath when set,
		/// otherwise the target project's report query directory.
		/// </summary>
		private string _tgtReportsPath;

		#region Properties

		// log4net
		private static ILog Log { get { return LogHelper.Log(); } }

		#endregion

		internal ReportsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
		}

		public override string DisplayName
		{
			get { return PlantToolsResources.ProjectReportsText; }
		}

		public override bool IsHierarchical
		{
			get { return false; }
		}

		#region SyncCategory Members

		protected override void PreSyncInternal()
		{
			do
			{
				OptionsSyncInfo options = _syncInfo as OptionsSyncInfo;
				if (options == null)
					break;	// we should not get here!

				Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
				Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

				_tgtReportsPath = _prjSyncer.NewReportsPath;
				if (string.IsNullOrEmpty(_tgtReportsPath))
					_tgtReportsPath = tgtProject.ReportQueriesDirectory;

				StringCollection srcReports = srcProject.GetReportNames();
				StringCollection tgtReports = tgtProject.GetReportNames();

				// All reports share this single item, which is why SynchronizeInternal reads only
				// _items[0].
				SyncItem reports = new SyncItem(PlantToolsResources.ProjectReportsText);
				_items.Add(reports);

				// Names that got a modified or deleted field are recorded here; any target report
				// not recorded falls through to a not-modified field. StringDictionary stores keys
				// in lower case, so the lookup ignores case.
				StringDictionary processedPjtReports = new StringDictionary();

				foreach (string name in tgtReports)
				{
					if (SyncCategoryBase.PreSyncCancel)
						throw new PreSyncCancelException("cancel from ReportsSyncCategory");

					if (srcReports.Contains(name))
					{
						if (options.OverwriteExistingItems)
						{
							string strPathSrc = srcProject.GetReportResolvedPathName(name);
							string strPathTgt = tgtProject.GetReportResolvedPathName(name);

							// A same-named report is marked modified only when overwriting is
							// allowed and the two files' contents differ; identical files stay not
							// modified.
							if (!SyncCategoryBase.FilesHaveSameContent(strPathSrc, strPathTgt))
							{
								ReportTag tag = new ReportTag(name, strPathSrc, strPathTgt, srcProject.IsReportSystem(name));
								reports.AddModifiedField(PlantToolsResources.ReportText, name, name, tag);
								processedPjtReports.Add(name, null);	// mark as processed!
							}
						}
					}
					else
					{
						if (options.RemoveItemsNotInSource)
						{
							string strPath = tgtProject.GetReportResolvedPathName(name);
							// A deletion tag has no source path and a false system flag, since
							// only the report name is used when erasing.
							ReportTag tag = new ReportTag(name, null, strPath, false);
							reports.AddDeletedField(PlantToolsResources.ReportText, name, tag);
							processedPjtReports.Add(name, null);	// mark as processed!
						}
					}

					// Not modified
					if (!processedPjtReports.ContainsKey(name))
						reports.AddNotModifiedField(PlantToolsResources.ReportText, name);
				}

				// Reports that exist only in the source are looked at only when missing items may
				// be added.
				if (!options.AddMissingItems)
					break;

				foreach (string name in srcReports)
				{
					if (SyncCategoryBase.PreSyncCancel)
						throw new PreSyncCancelException("cancel from ReportsSyncCategory");

					if (!tgtReports.Contains(name))
					{
						// Example: with an empty NewReportsPath, a source report whose file name
						// is r.pjt is planned for the target's report query directory joined with
						// r.pjt.
						string strShort = srcProject.GetReportFileName(name);
						string strPathSrc = srcProject.GetReportResolvedPathName(name);
						string strPathTgt = Path.Combine(_tgtReportsPath, strShort);

						// A source report whose resolved file does not exist is left out of the
						// plan without notice.
						if (System.IO.File.Exists(strPathSrc))
						{
							ReportTag tag = new ReportTag(name, strPathSrc, strPathTgt, srcProject.IsReportSystem(name));
							reports.AddNewField(PlantToolsResources.ReportText, strShort, tag);
						}
					}
				}
			} while (false);
		}

		/// <summary>
		/// Runs after PreSyncInternal; it relies on _items[0] being the single reports item that
		/// pre-sync added.
		/// </summary>
		protected override void SynchronizeInternal()
		{
			Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

			foreach (SyncItemField f in _items[0].Fields)
			{
				if (f.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", f.Name, f.DisabledFromPresnc);
				}
				else
				{
					ReportTag rt = f.Tag as ReportTag;
					if (rt != null)
					{
						switch (f.Status)
						{
							case SyncStatus.Modified:
								// The copy is skipped when source and target resolve to the same
								// file, since deleting the target first would also delete the
								// source.
								if (!PathHelper.AreFilePathsEqual(rt.SourcePath, rt.TargetPath))
								{
									try
									{
										// emmediately overwrite the existing file with the new one:
										if (System.IO.File.Exists(rt.TargetPath))
											System.IO.File.Delete(rt.TargetPath);
										// The existing target is deleted first because File.Copy
										// without an overwrite flag throws when the destination
										// exists.
										System.IO.File.Copy(rt.SourcePath, rt.TargetPath);
									}
									catch (Exception ex)
									{
										throw new PlantSyncException(
											string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, rt.SourcePath, rt.TargetPath), ex);
									}
								}
								break;
							case SyncStatus.New:
								if (!PathHelper.AreFilePathsEqual(rt.SourcePath, rt.TargetPath))
								{
									try
									{
										// emmediately overwrite the existing file with the new one:
										if (System.IO.File.Exists(rt.TargetPath))
											System.IO.File.Delete(rt.TargetPath);
										System.IO.File.Copy(rt.SourcePath, rt.TargetPath);
									}
									catch (Exception ex)
									{
										throw new PlantSyncException(
											string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, rt.SourcePath, rt.TargetPath), ex);
									}
								}
								// The report is registered whether or not a copy was needed,
								// pointing at the target path chosen during pre-sync.
								if (!tgtProject.AddReport(rt.ReportName, rt.TargetPath, rt.IsSystem))
									throw new PlantSyncException(
										string.Format(PlantToolsResources.SyncEx_CannotAddReport, rt.ReportName));
								break;
							// If the entry cannot be erased, a PlantSyncException stops the
							// remaining fields.
							case SyncStatus.Deleted:
								// NO deletion of pjt file - only of the prj entity!
								if (!tgtProject.EraseReport(rt.ReportName))
									throw new PlantSyncException(
										string.Format(PlantToolsResources.SyncEx_CannotDeleteReport, rt.ReportName));
								break;
							case SyncStatus.NotModified:
								// nothing to do
								break;
						}
					}
				}
			}
		}

		#endregion
	}
}
