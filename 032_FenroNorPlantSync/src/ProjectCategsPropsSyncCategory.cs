/*
 * Builds and applies a plan that aligns the target project's P&ID category and property
 * definitions with the source project's. PreSyncInternal compares category metadata, and then each
 * category's property metadata, from both projects. It records one SyncItem per category in
 * _items, with one field per property, and honours the RemoveItemsNotInSource and AddMissingItems
 * options. SynchronizeInternal later walks _items in that order and adds or removes categories and
 * properties in the target. The 'General' category is skipped on both sides, so it is never
 * planned or changed.
 */
using System.Collections.Generic;

using log4net;

using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;

using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
	internal class ProjectCategsPropsSyncCategory : SyncCategory
	{
		#region Properties

		// log4net
		private static ILog Log { get { return LogHelper.Log(); } }

		#endregion

		internal ProjectCategsPropsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo)
			: base(syncMng, syncInfo)
		{
		}

		public override string DisplayName
		{
			get { return PlantToolsResources.ProjectCategAndPropText; }
		}

		public override bool IsHierarchical
		{
			get { return true; }
		}

		#region SyncCategory Members

		private const string General = "General";

		/// <summary>
		/// The do/while(false) block acts as a breakable scope: each break ends planning early,
		/// leaving whatever _items already holds.
		/// </summary>
		protected override void PreSyncInternal()
		{
			do
			{
				OptionsSyncInfo options = _syncInfo as OptionsSyncInfo;
				// Without OptionsSyncInfo no options can be read, so no items are planned at all.
				if (options == null)
					break;	// we should not get here!

				Project srcProject = _prjSyncer.SourceProject.PnIdProjectPart;
				Project tgtProject = _prjSyncer.TargetProject.PnIdProjectPart;

				List<ProjectCategory> srcMetadata = srcProject.GetProjectCategoryMetadata();
				List<ProjectCategory> tgtMetadata = tgtProject.GetProjectCategoryMetadata();

				foreach (ProjectCategory tgtCateg in tgtMetadata)
				{
					// Cancellation is checked at every loop step, so a cancel can leave _items
					// only partly filled.
					if (SyncCategoryBase.PreSyncCancel)
						throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

					// skip 'General' category - it is read-only!
					if (tgtCateg.Name == General)
						continue;

					List<ProjectProperty> tgtPropsMetadata = tgtProject.GetProjectPropertyMetadata(tgtCateg.Name);

					// Example: target A(p,q) and source A(p,r), with both options set, give one
					// NotModified item "A" with field p not modified, q deleted and r new.
					ProjectCategory srcCateg = FindCategory(tgtCateg.Name, srcMetadata);
					if (srcCateg != null)
					{
						// target category already exists_
						// add it to the 'NotModified' group
						SyncItem cit = new SyncItem(SyncStatus.NotModified, tgtCateg.Name);
						_items.Add(cit);

						List<ProjectProperty> srcPropsMetadata = srcProject.GetProjectPropertyMetadata(srcCateg.Name);

						foreach (ProjectProperty tgtPp in tgtPropsMetadata)
						{
							if (SyncCategoryBase.PreSyncCancel)
								throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

							ProjectProperty srcPp = FindProperty(tgtPp.Name, srcPropsMetadata);
							// A property is marked deleted only when the option allows it;
							// otherwise it is listed as not modified, even when it is absent from
							// the source.
							if (options.RemoveItemsNotInSource && srcPp == null)
								cit.AddDeletedField(PlantToolsResources.ProjectCategsProps_Property, tgtPp.Name);
							else
								cit.AddNotModifiedField(PlantToolsResources.ProjectCategsProps_Property, tgtPp.Name);
						}
						// This second scan finds source properties that the target category lacks;
						// each becomes a new field.
						if (options.AddMissingItems)
						{
							foreach (ProjectProperty srcPp in srcPropsMetadata)
							{
								if (SyncCategoryBase.PreSyncCancel)
									throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

								ProjectProperty found = FindProperty(srcPp.Name, tgtPropsMetadata);
								if (found == null)
								cit.AddNewField(PlantToolsResources.ProjectCategsProps_Property, srcPp.Name);
							}
						}
					}
					else		// target category is not found in the source
					{
						// A category that exists only in the target is marked deleted, with all
						// its properties, or it is kept as not modified.
						if (options.RemoveItemsNotInSource)
						{
							SyncItem cit = new SyncItem(SyncStatus.Deleted, tgtCateg.Name);
							_items.Add(cit);

							foreach (ProjectProperty pp in tgtPropsMetadata)
							{
								if (SyncCategoryBase.PreSyncCancel)
									throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

								cit.AddDeletedField(PlantToolsResources.ProjectCategsProps_Property, pp.Name);
							}
						}
						else
						{
							SyncItem cit = new SyncItem(SyncStatus.NotModified, tgtCateg.Name);
							_items.Add(cit);

							foreach (ProjectProperty pp in tgtPropsMetadata)
							{
								if (SyncCategoryBase.PreSyncCancel)
									throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

								cit.AddNotModifiedField(PlantToolsResources.ProjectCategsProps_Property, pp.Name);
							}
						}
					}
				}
				// Categories that exist only in the source are looked at only when missing items
				// may be added.
				if (!options.AddMissingItems)
					break;

				foreach (ProjectCategory srcCateg in srcMetadata)
				{
					if (SyncCategoryBase.PreSyncCancel)
						throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

					// skip 'General' category - it is read-only!
					if (srcCateg.Name == General)
						continue;

					// Target categories were listed once before this loop, so only names absent
					// from that snapshot become new items.
					if (FindCategory(srcCateg.Name, tgtMetadata) == null)
					{
						SyncItem cit = new SyncItem(SyncStatus.New, srcCateg.Name);
						_items.Add(cit);

						List<ProjectProperty> srcPropsMetadata = srcProject.GetProjectPropertyMetadata(srcCateg.Name);
						foreach (ProjectProperty pp in srcPropsMetadata)
						{
							if (SyncCategoryBase.PreSyncCancel)
								throw new PreSyncCancelException("cancel from ProjectCategsPropsSyncCategory");

							cit.AddNewField(PlantToolsResources.ProjectCategsProps_Property, pp.Name);
						}
					}
				}
			} while (false);
		}

		/// <summary>
		/// Applies the planned items to the target project and runs after PreSyncInternal has
		/// filled _items.
		/// </summary>
		protected override void SynchronizeInternal()
		{
			// Set the target project exclusive - for possibility to change project props!
			_prjSyncer.TargetProject.SetExclusiveMode(true);

			Project project = _prjSyncer.TargetProject.PnIdProjectPart;

			// Items are applied in the order PreSyncInternal added them. Any failed add or remove
			// throws PlantSyncException and stops the loop, and the changes made before it remain.
			foreach (SyncItem it in _items)
			{
				// A disabled item is skipped on its own. Later items are still applied.
				if (it.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", it.Name, it.DisabledFromPresnc);
					continue;
				}

				switch (it.Status)
				{
					// Only the New and Deleted field statuses act here; any other field status
					// falls through the switch unchanged.
					case SyncStatus.Modified:
						foreach (SyncItemField f in it.Fields)
						{
							if (f.DisabledFromPresnc)
							{
								Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", f.Name, f.DisabledFromPresnc);
							}
							else
							{
								switch (f.Status)
								{
									case SyncStatus.New:		// when syncing options are set to add missing properties
										// The field's NewValue, the property name, fills both the
										// second and third constructor arguments; the last
										// argument is empty.
										ProjectProperty pp = new ProjectProperty(it.Name, f.NewValue, f.NewValue, string.Empty);
										if (!project.AddProjectProperty(pp))
											throw new PlantSyncException(
												string.Format(PlantToolsResources.SyncEx_CannotAddProjectProperty, pp.Name));
										break;
									case SyncStatus.Deleted:
										// Metadata is re-read from the target so that the exact
										// ProjectProperty object with the field's ActualValue name
										// is passed to removal.
										List<ProjectProperty> ppList = project.GetProjectPropertyMetadata(it.Name);
										ProjectProperty fnd = FindProperty(f.ActualValue, ppList);
										if (!project.RemoveProjectProperty(fnd))
											throw new PlantSyncException(
												string.Format(PlantToolsResources.SyncEx_CannotRemoveProjectProperty, fnd.Name));
										break;
								}
							}
						}
						break;
					case SyncStatus.New:
						// The category must be added before its properties, because each new
						// property names this category.
						ProjectCategory newCateg = new ProjectCategory(it.Name, it.Name);
						if (!project.AddProjectCategory(newCateg))
							throw new PlantSyncException(
								string.Format(PlantToolsResources.SyncEx_CannotAddProjectCategory, newCateg.Name));

						foreach (SyncItemField f in it.Fields)
						{
							if (f.DisabledFromPresnc)
							{
								Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", f.Name, f.DisabledFromPresnc);
							}
							else
							{
								ProjectProperty pp = new ProjectProperty(newCateg.Name, f.NewValue, f.NewValue, string.Empty);
								if (!project.AddProjectProperty(pp))
									throw new PlantSyncException(
										string.Format(PlantToolsResources.SyncEx_CannotAddProjectProperty, pp.Name));
							}
						}
						break;
					// Only the category itself is removed; its fields are not removed one by one.
					case SyncStatus.Deleted:
						List<ProjectCategory> list = project.GetProjectCategoryMetadata();
						ProjectCategory fcat = FindCategory(it.Name, list);
						if (!project.RemoveProjectCategory(fcat))
							throw new PlantSyncException(
								string.Format(PlantToolsResources.SyncEx_CannotRemoveProjectCategory, fcat.Name));
						break;
					case SyncStatus.NotModified:
						// nothing to do
						break;
				}
			}

			// Runs only when every item applied without an exception.
			_prjSyncer.TargetProject.SetDatabaseModified();
		}

		#endregion

		/// <summary>
		/// Linear, case-sensitive exact match that returns the first category with that name, or
		/// null when there is none.
		/// </summary>
		private static ProjectCategory FindCategory(string name, List<ProjectCategory> list)
		{
			foreach (ProjectCategory cat in list)
			{
				if (name == cat.Name)
					return cat;
			}
			return null;
		}

		/// <summary>
		/// Same lookup as FindCategory, for properties: the first exact-name match, or null.
		/// </summary>
		private static ProjectProperty FindProperty(string name, List<ProjectProperty> list)
		{
			foreach (ProjectProperty prop in list)
			{
				if (name == prop.Name)
					return prop;
			}
			return null;
		}
	}
}
