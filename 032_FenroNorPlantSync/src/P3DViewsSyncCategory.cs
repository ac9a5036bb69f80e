/*
 * Compares the data manager views (ProjectDataView objects) of the source and target piping
 * projects by exact name and applies the selected differences to the target project's view list.
 * PreSyncInternal puts every comparison under one SyncItem with one field per view. It attaches a
 * ViewInfoTag holding the source view, the target view or both to each field that needs action.
 * SynchronizeInternal reads _items[0] and works on the very view objects stored during the
 * comparison. The OptionsSyncInfo flags decide whether overwrites, removals and additions are
 * proposed.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using Ap3dPps = Autodesk.ProcessPower.P3dProjectParts;
using APps = Autodesk.ProcessPower.ProjectManager;
using System.Collections.Generic;

namespace FenroNor.PlantSync
{
	/// <summary>
	/// synchronizes data manager configurations
	/// </summary>
	internal class P3DViewsSyncCategory : SyncCategory
	{
        static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

		#region constructor + properties

		/// <summary>constructor</summary>
		/// <param name="syncMng">ProjectSynchronizer object</param>
		/// <param name="syncInfo">User defined sync info</param>
		internal P3DViewsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
		}

		public override String DisplayName
		{
			get { return PlantToolResources.Resources.PlantToolsResources.DataManagerConfigText; }
		}

		public override Boolean IsHierarchical
		{
			get { return false; }
		}

		#endregion

		#region SyncCategory implementation

		protected override void PreSyncInternal()
		{
			// Only an OptionsSyncInfo carries the flags used below; with any other info type no
			// item is added.
			if (!(_syncInfo is OptionsSyncInfo syncInfo))
				return;

			var srcProj = (Ap3dPps.PipingProject)_prjSyncer.SourceProject.P3DProjectPart;
			var tgtProj = (Ap3dPps.PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			List<APps.ProjectDataView> srcViews = srcProj.Views;
			List<APps.ProjectDataView> tgtViews = tgtProj.Views;

			var item = new SyncItem(PlantToolResources.Resources.PlantToolsResources.ViewText);
			_items.Add(item);

			// Records the names that got a Modified or Deleted field, so that a view is not also
			// added as unchanged. Names are compared exactly, and a repeated name is simply kept
			// once.
			var processedViews = new HashSet<string>(StringComparer.Ordinal);

			// Each target view is matched to the first source view of the same name. With
			// OverwriteExistingItems a match becomes Modified, and with RemoveItemsNotInSource a
			// view found only in the target becomes Deleted.
			foreach (APps.ProjectDataView tgtView in tgtViews)
			{
				if (PreSyncCancel)
					throw new PreSyncCancelException("cancel from P3DSelectionListsSyncCategory");

				APps.ProjectDataView srcView = SearchView(srcViews, tgtView.Name);
				if (srcView != null)
				{
					if (syncInfo.OverwriteExistingItems)
					{
						var viewInfo = new ViewInfoTag(srcView, tgtView);

						item.AddModifiedField(PlantToolResources.Resources.PlantToolsResources.ViewText, tgtView.Name, tgtView.Name, viewInfo);
						processedViews.Add(tgtView.Name);
					}
				}
				else
				{
					if (syncInfo.RemoveItemsNotInSource)
					{
						var viewInfo = new ViewInfoTag(null, tgtView);

						item.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.ViewText, tgtView.Name, viewInfo);
						processedViews.Add(tgtView.Name);
					}
				}

				// Every other view gets a NotModified field without a tag; for example, a view
				// present in both projects with OverwriteExistingItems off ends up here.
				if (processedViews.Contains(tgtView.Name) == false)
				{
					item.AddNotModifiedField(PlantToolResources.Resources.PlantToolsResources.ViewText, tgtView.Name);
				}
			}

			if (syncInfo.AddMissingItems == false)
				return;

			// Source views with no target view of the same name become New fields whose tag has no
			// target view.
			foreach (APps.ProjectDataView srcView in srcViews)
			{
				if (PreSyncCancel)
					throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

				if (SearchView(tgtViews, srcView.Name) != null)
					continue;

				var viewInfo = new ViewInfoTag(srcView, null);

				item.AddNewField(PlantToolResources.Resources.PlantToolsResources.ViewText, srcView.Name, viewInfo);
			}
		}

		protected override void SynchronizeInternal()
		{
			var project = (Ap3dPps.PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			// NotModified fields carry no tag and are skipped by the null check below.
			foreach (SyncItemField field in _items[0].Fields)
			{
				if (field.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
					continue;
				}

				var tag = field.Tag as ViewInfoTag;
				if (tag is null)
					continue;

				switch (field.Status)
				{
					case SyncStatus.NotModified:
						{
							continue;
						}
					case SyncStatus.Modified:
						{
							// Only Levels and Scope are taken from a clone of the source view; the
							// target view object stays in the list and keeps all its other
							// settings.
							APps.ProjectDataView viewToModify = (APps.ProjectDataView)tag.SourceDataView.Clone();

							tag.TargetDataView.Levels = viewToModify.Levels;
							tag.TargetDataView.Scope = viewToModify.Scope;
						}
						break;
					case SyncStatus.New:
						{
							// A clone is added, so the source project's own view object is not
							// inserted into the target list.
							APps.ProjectDataView view = (APps.ProjectDataView)tag.SourceDataView.Clone();
							if (view is null)
								continue;

							project.Views.Add(view);
						}
						break;
					case SyncStatus.Deleted:
						{
							// Removes from the target list the same view object found during the
							// comparison.
							project.Views.Remove(tag.TargetDataView);
						}
						break;
				}
			}
		}


		/// <summary>
		/// Linear search by exact, case-sensitive name that returns the first match or null; for
		/// example, "Pipe" does not match "pipe".
		/// </summary>
		static private APps.ProjectDataView SearchView(List<APps.ProjectDataView> views, String viewName)
		{
			foreach (APps.ProjectDataView view in views)
			{
				if (viewName == view.Name)
					return view;
			}

			return null;
		}

		#endregion
		
		#region local classes

		/// <summary>
		/// Holds the view objects behind a field: both for Modified, only the source for New, only
		/// the target for Deleted.
		/// </summary>
		private class ViewInfoTag
		{
			private readonly APps.ProjectDataView _srcDataView;
			private readonly APps.ProjectDataView _tgtDataView;

			public ViewInfoTag(APps.ProjectDataView srcDataView, APps.ProjectDataView tgtDataView)
			{
				_srcDataView = srcDataView;
				_tgtDataView = tgtDataView;
			}

			public APps.ProjectDataView SourceDataView
			{
				get { return _srcDataView; }
			}

			public APps.ProjectDataView TargetDataView
			{
				get { return _tgtDataView; }
			}
		}
		#endregion
	}
}
