/*
 * Compares the regular selection lists (picklists) of the target and source piping projects, then
 * writes the chosen differences into the target project. PreSyncInternal builds one SyncItem per
 * picklist. Each item gets one field per entry value with a Description subfield, and a
 * PickListItemTag on each field that later needs an action. SynchronizeInternal reads back those
 * items, fields and tags, so it must run after PreSyncInternal has filled _items. The
 * OptionsSyncInfo flags decide whether deletions and additions are proposed, and PreSyncCancel is
 * polled in every loop to abort the comparison.
 */
using System;
using System.Collections.Generic;
using Acd = Autodesk.AutoCAD.DatabaseServices;
using APps = Autodesk.ProcessPower.ProjectManager;
using Ap3dPps = Autodesk.ProcessPower.P3dProjectParts;
using FenroNor.PlantSyncCommon;

namespace FenroNor.PlantSync
{
	/// <summary> implements a SyncCategory that syncs selection lists</summary>
	internal class P3DSelectionListsSyncCategory : SyncCategory
	{
        static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

		#region constructor + properties

		/// <summary> constructor </summary>
		/// <param name="syncMng">ProjectSynchronizer object</param>
		/// <param name="syncInfo">User defined sync info</param>
		internal P3DSelectionListsSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo) : base(syncMng, syncInfo)
		{
		}

		public override String DisplayName
		{
			get { return PlantToolResources.Resources.PlantToolsResources.SelectionListsText; }
		}

		/// <summary>
		/// True here, since each SyncItem carries entry fields that in turn carry a Description
		/// subfield.
		/// </summary>
		public override bool IsHierarchical
		{
			get { return true; }
		}

		#endregion

		#region SyncCategory implementation

		protected override void PreSyncInternal()
		{
			// Only an OptionsSyncInfo carries the RemoveItemsNotInSource and AddMissingItems flags
			// used below; with any other info type this method adds nothing.
			if (!(_syncInfo is OptionsSyncInfo syncInfo))
				return;

			var srcProj = (Ap3dPps.PipingProject)_prjSyncer.SourceProject.P3DProjectPart;
			var tgtProj = (Ap3dPps.PipingProject)_prjSyncer.TargetProject.P3DProjectPart;

			APps.PnPPicklistCollection srcPickLists = srcProj.Picklists;
			APps.PnPPicklistCollection tgtPickLists = tgtProj.Picklists;

			// Walks the picklists of the target project (the loop variable is named srcPickList)
			// and looks each one up by name in the source collection; lists found only in the
			// source are handled by the second loop below.
			foreach (APps.PnPPicklist srcPickList in tgtPickLists)
			{
				if (PreSyncCancel) throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

				// skip non-regular and immutable picklist
				if (srcPickList.Type != APps.Project.PicklistRegular ||
					srcPickList.Name == APps.Project.PicklistEndConnection ||
					srcPickList.Type == APps.Project.PicklistEndConnection)
					continue;

				// The list exists in both projects, so the SyncItem itself is created as
				// NotModified and the per-entry differences are recorded as fields under it.
				if (srcPickLists.Contains(srcPickList.Name))
				{
					// add SyncItem for the list
					var item = new SyncItem(SyncStatus.NotModified, srcPickList.Name);
					_items.Add(item);

					// Despite its name, tgtPickList here is the source project's list with the
					// same name.
					APps.PnPPicklist tgtPickList = srcPickLists[srcPickList.Name];

					// compare content		
					foreach (APps.PnPPicklistItem srcItem in srcPickList)
					{
						if (PreSyncCancel) throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

						// The entry value exists on both sides, and the tag keeps the source
						// description so a later Modified field can write it into the target.
						// Example: a target entry "A" with description "x" and a source entry "A"
						// with "y" give a Description subfield x to y with status Modified.
						if (tgtPickList.Contains(srcItem.Value))
						{
							APps.PnPPicklistItem tgtItem = tgtPickList[srcItem.Value];

							var tag = new PickListItemTag(srcItem.Value, tgtItem.Description);
							SyncItemField field = item.AddNotModifiedField(PlantToolResources.Resources.PlantToolsResources.ValueText,
								srcItem.Value, tag);
							SyncStatus status = srcItem.Description != tgtItem.Description
								? SyncStatus.Modified
								: SyncStatus.NotModified;
							field.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, srcItem.Description,
								tgtItem.Description, status);
						}
						else
						{
							// The entry exists only in the target list. It is proposed for removal
							// only when RemoveItemsNotInSource is set; otherwise it is shown as
							// unchanged and gets no tag.
							if (syncInfo.RemoveItemsNotInSource)
							{
								var tag = new PickListItemTag(srcItem.Value, srcItem.Description);

								item.AddDeletedField(PlantToolResources.Resources.PlantToolsResources.ValueText, srcItem.Value, tag)
									.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, srcItem.Value, null,
										SyncStatus.Deleted);
							}
							else
							{
								item.AddNotModifiedField(PlantToolResources.Resources.PlantToolsResources.ValueText, srcItem.Value)
									.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText,
												 srcItem.Description, srcItem.Description, SyncStatus.NotModified);
							}
						}
					}

					// are there additional items in target picklist which are not in source picklist ?
					if (syncInfo.AddMissingItems)
					{
						// Adds a New field for each source entry whose value the target list
						// lacks; the tag carries the source value and description that
						// SynchronizeInternal passes to Add.
						foreach (APps.PnPPicklistItem tgtItem in tgtPickList)
						{
							if (PreSyncCancel) throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

							if (srcPickList.Contains(tgtItem.Value) == false)
							{
								var tag = new PickListItemTag(tgtItem.Value, tgtItem.Description);

								item.AddNewField(PlantToolResources.Resources.PlantToolsResources.ValueText,
										 tgtItem.Value, tag)
									.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, null, 
													   tgtItem.Description, SyncStatus.New);
							}
						}
					}
				}
				else
				{
					// The list exists only in the target. A list the target project still uses is
					// never marked Deleted; it is kept as NotModified with a warning, so
					// SynchronizeInternal leaves it alone.
					if (syncInfo.RemoveItemsNotInSource)
					{
						if (_prjSyncer.TargetProject.IsPickListInUse(srcPickList.Name))
						{
							// cannot delete picklist -> write warning
							var syncItem = new SyncItem(SyncStatus.NotModified, srcPickList.Name)
							{
								Warning = PlantToolResources.Resources.PlantToolsResources.SelectionListInUse
							};
							_items.Add(syncItem);
						}
						else
						{
							var syncItem = new SyncItem(SyncStatus.Deleted, srcPickList.Name);
							_items.Add(syncItem);
						}
					}
					else
					{
						var item = new SyncItem(SyncStatus.NotModified, srcPickList.Name);
						_items.Add(item);
					}
					
				}
			}

			// Without AddMissingItems, lists that exist only in the source are not considered at
			// all.
			if (syncInfo.AddMissingItems == false) return;

			// Walks the source project's picklists (loop variable named tgtPickList) with the same
			// type filter, and proposes each one missing from the target as a New item that lists
			// all of its entries.
			foreach (APps.PnPPicklist tgtPickList in srcPickLists)
			{
				if (PreSyncCancel) throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

				// skip non-regular and immutable picklist
				if (tgtPickList.Type != APps.Project.PicklistRegular ||
					tgtPickList.Name == APps.Project.PicklistEndConnection ||
					tgtPickList.Type == APps.Project.PicklistEndConnection)
					continue;

				if (tgtPickLists.Contains(tgtPickList.Name) == false)
				{
					var syncItem = new SyncItem(SyncStatus.New, tgtPickList.Name);
					_items.Add(syncItem);

					foreach (APps.PnPPicklistItem tgtItem in tgtPickList)
					{
						if (PreSyncCancel) throw new PreSyncCancelException("cancel from SelectionListsSyncCategory");

						var tag = new PickListItemTag(tgtItem.Value, tgtItem.Description);

						syncItem.AddNewField(PlantToolResources.Resources.PlantToolsResources.ValueText, 
										 tgtItem.Value, tag)
								.AddSubField(PlantToolResources.Resources.PlantToolsResources.DescriptionText, null, tgtItem.Description, SyncStatus.New);
					}
				}
			}
		}

		protected override void SynchronizeInternal()
		{
			// Exclusive mode is requested on the target project before any picklist is changed.
			_prjSyncer.TargetProject.SetExclusiveMode(true);
			var tgtPickLists = ((Ap3dPps.PipingProject)_prjSyncer.TargetProject.P3DProjectPart).Picklists;
			
			// Items are applied in the order PreSyncInternal added them; an exception from a
			// failed add or remove ends the loop before SetDatabaseModified is reached.
			foreach (SyncItem item in _items)
			{
				if (item.DisabledFromPresnc)
				{
					Log.DebugFormat("SyncItem: {0} - DisabledFromPresnc == {1}", item.Name, item.DisabledFromPresnc);
					continue;
				}
				
				APps.PnPPicklist picklist = null;
				// NotModified items match no case and are skipped; entry-level changes are applied
				// only for items whose Status is Modified.
				switch (item.Status)
				{
					case SyncStatus.Modified:
						picklist = tgtPickLists[item.Name];
						foreach (SyncItemField field in item.Fields)
						{
							if (field.DisabledFromPresnc)
							{
								Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
								continue;
							}
							
							// Fields without a PickListItemTag, such as unchanged entries added
							// without one, are passed over in the New, Deleted and Modified cases.
							PickListItemTag tag = field.Tag as PickListItemTag;
							switch (field.Status)
							{
								case SyncStatus.NotModified:
									continue;

								case SyncStatus.New:
									// A null result from Add is treated as failure and becomes a
									// PlantSyncException naming both the entry and the list.
									if (tag != null && picklist.Add(tag.Value, tag.Description) == null)
										throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotAddSelectionListEntry, tag.Value, picklist.Name));
									continue;

								case SyncStatus.Deleted:
									if (tag == null || picklist.Remove(tag.Value))
										continue;
									throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotRemoveSelectionListEntry, tag.Value, picklist.Name));
									
								// The tag carries the source description, which replaces the
								// description of the target entry with the same value.
								case SyncStatus.Modified:
									if (tag != null)
										picklist[tag.Value].Description = tag.Description;
									break;
							}
						}
						break;

					case SyncStatus.New:
						// The new list gets the item name as both of its first two arguments; a
						// null result aborts with an exception before any entry is added.
						picklist = tgtPickLists.Add(item.Name, item.Name, false);
						if (picklist == null)
							throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotAddSelectionList, item.Name));
					
						foreach (SyncItemField subItem in item.Fields)
						{
							if (subItem.DisabledFromPresnc)
							{
								Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", subItem.Name, subItem.DisabledFromPresnc);
								continue;
							}
							PickListItemTag tag = subItem.Tag as PickListItemTag;
							if (tag != null && picklist.Add(tag.Value, tag.Description) == null)
								throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotAddSelectionListEntry, tag.Value, picklist.Name));
						}
						break;

					case SyncStatus.Deleted:
						// A false result from Remove aborts the sync with an exception.
						if (tgtPickLists.Remove(item.Name) == false)
							throw new PlantSyncException(String.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotRemoveSelectionList, item.Name));
						break;
				}
			}

			// Reached only when every item was applied without an exception.
			_prjSyncer.TargetProject.SetDatabaseModified();
		}

		#endregion

		#region local classes

		/// <summary> stores display name and description of a picklist item</summary>
		private class PickListItemTag
		{
			private readonly String _value;
			private readonly String _description;

			/// <summary>
			/// Immutable pair. For New fields both parts come from the source; for Deleted fields
			/// both come from the target entry, and only its value is used for Remove.
			/// </summary>
			public PickListItemTag(String value, String description)
			{
				_value = value;
				_description = description;
			}

			public String Value
			{
				get { return _value; }
			}

			public String Description
			{
				get { return _description; }
			}
			
		}

		#endregion
	}
}
