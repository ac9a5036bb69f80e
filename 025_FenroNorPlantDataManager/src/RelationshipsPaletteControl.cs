/*
 * Displays a tree of ownership relationships for a list of plant objects chosen by the caller, and
 * lets the user navigate, unlink and relink them. Callers first hand over the project part manager
 * and the database with SetCurrentDatabase. They then pass object ids to ShowObjectsRelationships
 * or AppendObjectsRelationships, either of which rebuilds the whole tree. Each top node gets its
 * owners and owned objects, gathered from database relationships and from the part manager's XML
 * relationships and merged by object id; deeper levels load as nodes expand. Context-menu commands
 * and drag and drop work through the shared OwnerOwnedRelator and the changes manager, and a
 * completed drop rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantDataManager.RelationshipsPalette;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpAuthoring;
using DevExpress.Skins;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// Each tree node's Tag holds a NodeTag with the object id and an owner flag, and column 0
	/// shows the generated object name. The handlers share this state: the displayed id list, the
	/// two database references, four status colors, and drag state that lives from BeginDragDrop
	/// through DragOver and DragDrop to EndDragDrop.
	/// </summary>
	internal class RelationshipsPaletteControl : XtraUserControl
	{
		/// <summary>
		/// Reapplies translated texts to the caption and the four context-menu items. It runs from
		/// the constructor after InitializeComponent, which sets English defaults, and again on
		/// each language change.
		/// </summary>
		internal void Localize()
		{
			Text = PlantToolsResources.Relationships;
			_goToObjectToolStripMenuItem.Text = PlantToolsResources.RelationshipsForm_GotoObject;
			_deleteRelationshipToolStripMenuItem.Text = PlantToolsResources.RelationshipsForm_DeleteRelationWithParent;
			_setAsOwnerToolStripMenuItem.Text = PlantToolsResources.SetAsOwner;
			_setAsOwnedToolStripMenuItem.Text = PlantToolsResources.SetAsOwned;
		}

		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		/// <summary>
		/// Replaces the displayed set, and a null list clears it. The rebuild happens right away,
		/// so SetCurrentDatabase must already have been called or the tree stays empty.
		/// </summary>
		internal void ShowObjectsRelationships(List<PlantObjectId> objectIds)
		{
			_currentlyDisplayedObjects.Clear();
			if (objectIds != null)
			{
				_currentlyDisplayedObjects.AddRange(objectIds);
			}
			UpdateDisplayedRelationships();
		}

		/// <summary>
		/// Adds to the displayed set without removing existing entries, so an id passed twice gets
		/// two top nodes. The whole tree is rebuilt rather than new nodes being appended.
		/// </summary>
		internal void AppendObjectsRelationships(List<PlantObjectId> objectIds)
		{
			if (objectIds != null)
			{
				_currentlyDisplayedObjects.AddRange(objectIds);
			}
			UpdateDisplayedRelationships();
		}

		/// <summary>
		/// Only stores the references; the tree is not rebuilt until the next Show or Append call,
		/// or a drop.
		/// </summary>
		internal void SetCurrentDatabase(ProjectPartManager activePart, IDatabase_ plantDatabase)
		{
			_prjPartMng = activePart;
			_plantDb = plantDatabase;
		}

		/// <summary>
		/// Fills the direct children of one node: first the owners (when includeOwners is set),
		/// then the owned objects. A node that already has children is left as is. A non-top owner
		/// node is never explored, so below the first level only the owned side keeps branching.
		/// Top nodes are explored even when their owner flag is set, because for them that flag
		/// means something else.
		/// </summary>
		private void ExploreNodeObjectRelationships(TreeListNode objNode, bool includeOwners)
		{
			if (_plantDb == null && _prjPartMng == null)
			{
				return;
			}
			if (objNode.Nodes.Count > 0)
			{
				return;
			}
			NodeTag nodeTag = (NodeTag)objNode.Tag;
			if (!nodeTag.IsTopNode && nodeTag.IsOwner)
			{
				return;
			}
			bool showParentheses = true;
			PlantObjectId objectId = nodeTag.ObjectId;
			string text = objectId.RowGuid;
			if (!objectId.IsInXmlDataCache && string.IsNullOrWhiteSpace(text))
			{
				// Objects outside the XML cache that have no GUID get it from the database by row
				// id, because the XML lookups below key on RowGuid.
				text = (objectId.RowGuid = _plantDb.GetObjectGuid((int)objectId.RowId));
			}
			Dictionary<PlantObjectId, string> dictionary = ExploreNodeObjectRelationships_CollectOwner(objectId, includeOwners);
			// The showParentheses flag is passed as the sort argument, so both groups come out
			// ordered by class name.
			ExploreNodeObjectRelationships_AddCollectionToTree(objNode, dictionary, true, showParentheses);
			Dictionary<PlantObjectId, string> dictionary2 = ExploreNodeObjectRelationships_CollectOwned(objectId);
			ExploreNodeObjectRelationships_AddCollectionToTree(objNode, dictionary2, false, showParentheses);
		}

		/// <summary>
		/// Owners are the related objects of relationships in which this object has the Main role,
		/// and objects with a pending remove task are left out. Returns null when owners are not
		/// wanted, the id is invalid or nothing is found. Owners from XML are merged after the
		/// database ones and never replace them.
		/// </summary>
		private Dictionary<PlantObjectId, string> ExploreNodeObjectRelationships_CollectOwner(PlantObjectId objId, bool includeOwners)
		{
			Dictionary<PlantObjectId, string> result = null;
			if (includeOwners && objId.IsValid)
			{
				RelationshipRole ownerRole = RelationshipRole.Main;
				// CleanRelations removes non-ACP duplicates before names are generated, so each
				// relationship yields one entry.
				foreach (Relationship item in CleanRelations(_plantDb.GetRelationships(objId, ownerRole)))
				{
					PlantObjectId relatedPlantObjectId = item.RelatedPlantObjectId;
					if (!_prjPartMng.NPOxUtils.HasRemoveTask(relatedPlantObjectId.RowGuid))
					{
						string text = PlantObjectNameGenerator.GenerateName(relatedPlantObjectId, _plantDb, _prjPartMng.ChangesManager);
						if (result == null)
						{
							result = new Dictionary<PlantObjectId, string>();
						}
						result[relatedPlantObjectId] = text;
					}
				}
				ExploreNodeObjectRelationships_CollectFromXml(getOwners: true, objId.RowGuid, ref result);
			}
			return result;
		}

		/// <summary>
		/// Works like the owner collection but uses the Second role and has no includeOwners flag
		/// or validity check. Returns null when nothing is found.
		/// </summary>
		private Dictionary<PlantObjectId, string> ExploreNodeObjectRelationships_CollectOwned(PlantObjectId objId)
		{
			Dictionary<PlantObjectId, string> result = null;
			RelationshipRole ownedRole = RelationshipRole.Second;
			foreach (Relationship item in CleanRelations(_plantDb.GetRelationships(objId, ownedRole)))
			{
				PlantObjectId relatedPlantObjectId = item.RelatedPlantObjectId;
				if (!_prjPartMng.NPOxUtils.HasRemoveTask(relatedPlantObjectId.RowGuid))
				{
					string text = PlantObjectNameGenerator.GenerateName(relatedPlantObjectId, _plantDb, _prjPartMng.ChangesManager);
					if (result == null)
					{
						result = new Dictionary<PlantObjectId, string>();
					}
					result[relatedPlantObjectId] = text;
				}
			}
			ExploreNodeObjectRelationships_CollectFromXml(getOwners: false, objId.RowGuid, ref result);
			return result;
		}

		/// <summary>
		/// Merges the XML relationships of one direction into the dictionary, creating it at the
		/// first entry. If the XML lookup returns null, the dictionary is left untouched and may
		/// stay null. Keys already present win, so a name taken from the database is never
		/// overwritten.
		/// </summary>
		private void ExploreNodeObjectRelationships_CollectFromXml(bool getOwners, string rowGuid, ref Dictionary<PlantObjectId, string> collectionFromXml)
		{
			Dictionary<PlantObjectId, string> dictionary = null;
			dictionary = (getOwners ? _prjPartMng.NPOxUtils.GetRelationships(rowGuid, FenroNor.ElriTor.ACP.RelationshipGetRole.Owner) : _prjPartMng.NPOxUtils.GetRelationships(rowGuid, FenroNor.ElriTor.ACP.RelationshipGetRole.Child));
			if (dictionary == null)
			{
				return;
			}
			foreach (KeyValuePair<PlantObjectId, string> item in dictionary)
			{
				PlantObjectId key = item.Key;
				string value = item.Value;
				// Project objects get a new id from the ACP database by GUID, so their keys match
				// database ids. Those with a pending removal are skipped. A missing name falls
				// back to the object's Tag property, or to null if reading it throws.
				if (key.ObjectType == PlantObjectType.ProjectPlantObject)
				{
					if (_prjPartMng.NPOxUtils.HasRemoveTask(key.RowGuid))
					{
						continue;
					}
					key = _plantDb.ACPDatabase.GenerateId(key.RowGuid);
					if (string.IsNullOrWhiteSpace(value))
					{
						try
						{
							value = _plantDb.ACPDatabase.GetObjectPropertyAsString(key, "Tag");
						}
						catch (Exception)
						{
							value = null;
						}
					}
				}
				string text = PlantObjectNameGenerator.GenerateName(key, _plantDb, value);
				if (collectionFromXml == null)
				{
					collectionFromXml = new Dictionary<PlantObjectId, string>();
				}
				if (!collectionFromXml.ContainsKey(key))
				{
					collectionFromXml[key] = text;
				}
			}
		}

		/// <summary>
		/// Appends one child under objNode for each entry. A null node or a null or empty
		/// collection adds nothing, and entries whose name is null get no node. isOwner becomes the
		/// NodeTag owner flag, which makes the node bold and blocks both further exploring and
		/// dragging.
		/// </summary>
		private void ExploreNodeObjectRelationships_AddCollectionToTree(TreeListNode objNode, Dictionary<PlantObjectId, string> objectCollection, bool isOwner, bool sort = true)
		{
			if (objNode == null || objectCollection == null || objectCollection.Count <= 0)
			{
				return;
			}
			List<PlantObjectId> list = objectCollection.Keys.ToList();
			if (sort)
			{
				list = list.OrderBy((PlantObjectId o) => o.ClassName).ToList();
			}
			foreach (PlantObjectId item in list)
			{
				string text = objectCollection[item];
				if (text != null)
				{
					TreeListNode treeListNode = _treeView.AppendNode(null, objNode);
					treeListNode[0] = text;
					NodeTag nodeTag = new NodeTag(item, isOwner);
					treeListNode.Tag = nodeTag;
					nodeTag.NodeForeColor = GetNodeForeColorForObjectType(item);
				}
			}
		}

		/// <summary>
		/// Drops each non-ACP relationship whose key matches an ACP relationship, and otherwise
		/// keeps the source order. Example: if an ACP relation and a non-ACP relation both link
		/// main row id 12 to related row id 40 with the same roles, only the ACP one is kept. A
		/// non-ACP relation to row id 41 stays.
		/// </summary>
		private ReadOnlyCollection<Relationship> CleanRelations(ReadOnlyCollection<Relationship> relationsSource)
		{
			List<Relationship> cleaned = new List<Relationship>();
			List<Relationship> acpRelations = relationsSource.Where((Relationship o) => o.IsACPRelationshipType).ToList();
			List<string> acpKeys = new List<string>();
			foreach (Relationship acpRelation in acpRelations)
			{
				acpKeys.Add(RelationCreateCheckStr(acpRelation));
			}
			foreach (Relationship relation in relationsSource)
			{
				string key = RelationCreateCheckStr(relation);
				if (!acpKeys.Contains(key) || acpRelations.Contains(relation))
				{
					cleaned.Add(relation);
				}
			}
			return cleaned.AsReadOnly();
		}

		/// <summary>
		/// Identity key for CleanRelations, built from both roles and both row ids; GUIDs play no
		/// part.
		/// </summary>
		private string RelationCreateCheckStr(Relationship relationship)
		{
			return $"{relationship.MainObjectRole}|{relationship.MainPlantObjectId.RowId}|{relationship.RelatedObjectRole}|{relationship.RelatedPlantObjectId.RowId}";
		}

		/// <summary>
		/// Clears the tree before any check, so a missing database or part manager leaves it empty.
		/// Top nodes are added in list order. Each one takes its owner flag from HasObjectChildren,
		/// measured against the nodes added so far, then has its first level filled and is
		/// expanded.
		/// </summary>
		private void UpdateDisplayedRelationships()
		{
			_treeView.Nodes.Clear();
			if (_plantDb == null || _prjPartMng == null)
			{
				return;
			}
			if (_currentlyDisplayedObjects == null)
			{
				return;
			}
			foreach (PlantObjectId item in _currentlyDisplayedObjects)
			{
				string text = PlantObjectNameGenerator.GenerateName(item, _plantDb, _prjPartMng.ChangesManager);
				TreeListNode treeListNode = _treeView.AppendNode(null, null);
				treeListNode[0] = text;
				// Runs before this node's Tag is set, so GetAllNodeChildren skips the node itself
				// and only earlier nodes count.
				bool hasChildren = HasObjectChildren(item);
				NodeTag nodeTag = new NodeTag(item, hasChildren);
				treeListNode.Tag = nodeTag;
				// IsTopNode lets ExploreNodeObjectRelationships fill this node even when its owner
				// flag is true.
				nodeTag.IsTopNode = true;
				nodeTag.NodeForeColor = GetNodeForeColorForObjectType(item);
				ExploreNodeObjectRelationships(treeListNode, includeOwners: true);
				treeListNode.Expand(false);
			}
		}

		/// <summary>
		/// Returns PlantObjectId.Null when nothing is focused or the focused node has no tag.
		/// </summary>
		private PlantObjectId GetSelectedObjectId()
		{
			if (_treeView.FocusedNode == null || _treeView.FocusedNode.Tag == null)
			{
				return PlantObjectId.Null;
			}
			return ((NodeTag)_treeView.FocusedNode.Tag).ObjectId;
		}

		/// <summary>
		/// Allowed only on an owned (non-owner) node that has at least one ACP owner shown
		/// somewhere in the tree. This is the same owner list the delete handler later passes on.
		/// </summary>
		private bool IsDeleteRelationshipAllowed()
		{
			bool result = false;
			if (_plantDb.ACPDatabase != null && _treeView.FocusedNode != null && _treeView.FocusedNode.Tag != null)
			{
				NodeTag nodeTag = (NodeTag)_treeView.FocusedNode.Tag;
				if (!nodeTag.IsOwner)
				{
					PlantObjectId plantObjectId = nodeTag.ObjectId;
					List<PlantObjectId> objectOwners = GetObjectOwners(plantObjectId);
					result = objectOwners != null && objectOwners.Count > 0;
				}
			}
			return result;
		}

		private bool IsGoToObjectAllowed()
		{
			bool result = false;
			if (_treeView.FocusedNode != null && _treeView.FocusedNode.Tag != null)
			{
				result = ((NodeTag)_treeView.FocusedNode.Tag).ObjectId.IsValid;
			}
			return result;
		}

		/// <summary>
		/// Raises SelectObjectEvent for the focused object when it is valid and has a subscriber;
		/// otherwise does nothing.
		/// </summary>
		private void GoToSelectedObject()
		{
			if (IsGoToObjectAllowed())
			{
				PlantObjectId selectedObjectId = GetSelectedObjectId();
				if (selectedObjectId.IsValid && this.SelectObjectEvent != null)
				{
					this.SelectObjectEvent(this, new PlantObjectSelectionEventArgs(selectedObjectId));
				}
			}
		}

		/// <summary>
		/// With one owner and both ids valid, asks a yes/no confirmation that names both objects.
		/// Otherwise the multi-owner form lets the user pick which owners to unlink. Each chosen
		/// link is removed through the changes manager's XML deletion, and the tree is not rebuilt
		/// here. Failures are shown in an error dialog and logged.
		/// </summary>
		private void DeleteRelationship(List<PlantObjectId> ownersIds, PlantObjectId ownedId)
		{
			try
			{
				if (_plantDb == null || _prjPartMng == null || ownersIds == null || ownersIds.Count == 0 || !(_plantDb.ACPDatabase != null))
				{
					return;
				}
				List<PlantObjectId> list = new List<PlantObjectId>();
				if (ownersIds.Count == 1 && ownersIds[0].IsValid && ownedId.IsValid)
				{
					string plantObjAName = PlantObjectNameGenerator.GenerateName(ownersIds[0], _plantDb, _prjPartMng.ChangesManager);
					string plantObjBName = PlantObjectNameGenerator.GenerateName(ownedId, _plantDb, _prjPartMng.ChangesManager);
					string mainInstruction = PlantToolsResources.Msg_RelationshipDeleteConfirmation_MainInstruction;
					string line0 = string.Format(PlantToolsResources.Msg_RelationshipDeleteConfirmation_Content0_Line0, plantObjAName, plantObjBName);
					string line1 = PlantToolsResources.Msg_RelationshipDeleteConfirmation_Content0_Line1;
					string content = string.Join(Environment.NewLine, new List<string> { line0, line1 });
					string content2 = string.Join("|", new List<string> { content });
					if (GenericDialog.ShowYNQuestion(210, this, mainInstruction, content2) == DialogResult.Yes)
					{
						list.Add(ownersIds[0]);
					}
				}
				else
				{
					using MultipleRelationshipsForRemove multipleRelationshipsForRemove = new MultipleRelationshipsForRemove(ownedId, ownersIds, _plantDb, _prjPartMng.ChangesManager);
					if (multipleRelationshipsForRemove.ShowDialog(null, false) == DialogResult.OK)
					{
						list = multipleRelationshipsForRemove.OwnersForUnlink;
					}
				}
				foreach (PlantObjectId item3 in list)
				{
					_prjPartMng.ChangesManager.DeleteNPORelationship_Xml(item3, ownedId);
				}
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(211, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// True when any object that ACP lists as owned by this one is already in the tree, matched
		/// by row id or equal GUID. Example: owned row ids 7 and 9, and a tree holding row id 9,
		/// gives true.
		/// </summary>
		private bool HasObjectChildren(PlantObjectId plantObjectId)
		{
			bool hasChildInTree = false;
			List<PlantObjectId> ownedObjects = _plantDb.ACPDatabase.GetOwnedObjects(plantObjectId);
			List<PlantObjectId> objectsInTree = ObjectsInTree;
			if (ownedObjects != null && ownedObjects.Count > 0 && objectsInTree != null && objectsInTree.Count > 0)
			{
				foreach (PlantObjectId ownerX in ownedObjects)
				{
					hasChildInTree = objectsInTree.Any((PlantObjectId o) => ownerX.RowId == o.RowId || (ownerX.RowGuid != null && ownerX.RowGuid.Equals(o.RowGuid)));
					if (hasChildInTree)
					{
						break;
					}
				}
			}
			return hasChildInTree;
		}

		/// <summary>
		/// A snapshot of every valid object id in the tree at any depth, without duplicates; null
		/// when the tree has no nodes. Each read walks the whole tree.
		/// </summary>
		private List<PlantObjectId> ObjectsInTree
		{
			get
			{
				List<PlantObjectId> objectsInTree = null;
				GetAllNodeChildren(ref objectsInTree);
				return objectsInTree;
			}
		}

		/// <summary>
		/// Depth-first walk, parent before children, starting from the root collection when node is
		/// null. The list is created at the first node seen, so an empty tree leaves it null.
		/// </summary>
		private void GetAllNodeChildren(ref List<PlantObjectId> objectsInTree, TreeListNode node = null)
		{
			TreeListNodes treeListNodes = ((node != null) ? node.Nodes : _treeView.Nodes);
			if (treeListNodes == null || treeListNodes.Count <= 0)
			{
				return;
			}
			foreach (TreeListNode item in treeListNodes)
			{
				if (objectsInTree == null)
				{
					objectsInTree = new List<PlantObjectId>();
				}
				NodeTag nodeTag = (NodeTag)item.Tag;
				if (nodeTag != null && nodeTag.ObjectId.IsValid && (objectsInTree == null || !objectsInTree.Contains(nodeTag.ObjectId)))
				{
					if (objectsInTree == null)
					{
						objectsInTree = new List<PlantObjectId>();
					}
					objectsInTree.Add(nodeTag.ObjectId);
				}
				GetAllNodeChildren(ref objectsInTree, item);
			}
		}

		/// <summary>
		/// Keeps each ACP owner of the object only if it appears in the tree (by row id or GUID)
		/// and was not collected already. Returns null rather than an empty list when none qualify,
		/// so callers check for both null and a zero count.
		/// </summary>
		private List<PlantObjectId> GetObjectOwners(PlantObjectId plantObjectId)
		{
			List<PlantObjectId> result = null;
			if (_plantDb.ACPDatabase != null)
			{
				List<PlantObjectId> owners = _plantDb.ACPDatabase.GetOwners(plantObjectId);
				List<PlantObjectId> objectsInTree = ObjectsInTree;
				if (owners != null && owners.Count > 0 && objectsInTree != null && objectsInTree.Count > 0)
				{
					foreach (PlantObjectId ownerX in owners)
					{
						if (!objectsInTree.Any((PlantObjectId o) => ownerX.RowId == o.RowId || (ownerX.RowGuid != null && ownerX.RowGuid.Equals(o.RowGuid))))
						{
							continue;
						}
						if (result == null)
						{
							result = new List<PlantObjectId>();
						}
						if (!result.Any((PlantObjectId o) => ownerX.RowId == o.RowId || (ownerX.RowGuid != null && ownerX.RowGuid.Equals(o.RowGuid))))
						{
							result.Add(ownerX);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the owner only when exactly one in-tree owner exists; zero owners and two owners
		/// both give PlantObjectId.Null.
		/// </summary>
		private PlantObjectId GetObjectOwner(PlantObjectId plantObjectId)
		{
			PlantObjectId result = PlantObjectId.Null;
			List<PlantObjectId> objectOwners = GetObjectOwners(plantObjectId);
			if (objectOwners != null && objectOwners.Count == 1)
			{
				result = objectOwners[0];
			}
			return result;
		}

		/// <summary>
		/// Owner nodes are drawn bold, using the font style that NodeTag fixes from its owner flag.
		/// </summary>
		private void OnTreeView_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			if (e.Node.Tag is NodeTag nodeTag)
			{
				e.Appearance.FontStyleDelta = nodeTag.NodeFontStyle;
			}
		}

		/// <summary>
		/// When a node opens, each of its children gets its owned objects loaded, so the next level
		/// is ready before the user reaches it. Owners are not added at this depth.
		/// </summary>
		private void OnTreeView_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			foreach (TreeListNode node in e.Node.Nodes)
			{
				ExploreNodeObjectRelationships(node, includeOwners: false);
			}
		}

		/// <summary>
		/// The text color comes from the object type on every paint, and the focused node uses the
		/// skin's highlight pair instead. Nodes that are not visible are skipped.
		/// </summary>
		private void OnTreeView_DrawNode(object sender, CustomDrawNodeCellEventArgs e)
		{
			try
			{
				if (!e.Node.Visible)
				{
					return;
				}
				Skin skin = CommonSkins.GetSkin(LookAndFeel);
				Color backColor = Color.Transparent;
				Color foreColor = BaseTextColor;
				if (e.Node.Tag is NodeTag nodeTag)
				{
					foreColor = GetNodeForeColorForObjectType(nodeTag.ObjectId);
				}
				if (e.Node.Focused)
				{
					backColor = skin.Colors[CommonColors.Highlight];
					foreColor = skin.Colors[CommonColors.HighlightText];
				}
				e.Appearance.ForeColor = foreColor;
				e.Appearance.BackColor = backColor;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Read from the current skin on each call, so it follows skin changes.
		/// </summary>
		private Color BaseTextColor => CommonSkins.GetSkin(LookAndFeel).Colors[CommonColors.WindowText];

		/// <summary>
		/// The two non-project kinds each have two colors, chosen by whether the id lives in the
		/// XML data cache; every other type uses the skin text color.
		/// </summary>
		private Color GetNodeForeColorForObjectType(PlantObjectId plantObjectId)
		{
			Color result = Color.Transparent;
			if (plantObjectId.ObjectType == PlantObjectType.NotProjectPlantObject)
			{
				result = (plantObjectId.IsInXmlDataCache ? _ngnpoNiColor : _ngnpoColor);
			}
			else if (plantObjectId.ObjectType == PlantObjectType.GenericNotProjectPlantObject)
			{
				result = (plantObjectId.IsInXmlDataCache ? _gnpoNiColor : _gnpoColor);
			}
			else
			{
				result = BaseTextColor;
			}
			return result;
		}

		/// <summary>
		/// Reloads the four status colors from settings, using the same mapping as the constructor.
		/// </summary>
		private void OnSettings_HighlightColorChanged(object sender, EventArgs e)
		{
			_ngnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
			_gnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
			_ngnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status017Color);
			_gnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status016Color);
		}

		/// <summary>
		/// A right-click focuses the node under the pointer, so menu commands, which read
		/// FocusedNode, act on the clicked item.
		/// </summary>
		private void OnTreeView_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeList treeList = sender as TreeList;
				TreeListHitInfo treeListHitInfo = treeList.CalcHitInfo(e.Location);
				if (treeListHitInfo.Node != null)
				{
					_treeView.FocusedNode = treeListHitInfo.Node;
				}
			}
		}

		/// <summary>
		/// The menu opens only when the button is released over a node, and it appears at the
		/// pointer's screen position.
		/// </summary>
		private void OnTreeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && _treeView.GetNodeAt(e.X, e.Y) != null)
			{
				_contextMenuStrip.Show(_treeView.PointToScreen(e.Location));
			}
		}

		private void OnTreeView_NodeMouseClick(object sender, RowCellClickEventArgs e)
		{
			e.Node.Selected = true;
		}

		private void OnTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			GoToSelectedObject();
		}

		private void OnGoToObjectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GoToSelectedObject();
		}

		/// <summary>
		/// Only owners shown in the tree are offered for unlinking; when there are none, nothing
		/// happens.
		/// </summary>
		private void OnDeleteRelationshipToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TreeListNode focusedNode = _treeView.FocusedNode;
			if (focusedNode != null)
			{
				PlantObjectId plantObjectId = ((NodeTag)focusedNode.Tag).ObjectId;
				List<PlantObjectId> objectOwners = GetObjectOwners(plantObjectId);
				if (objectOwners != null && objectOwners.Count > 0)
				{
					DeleteRelationship(objectOwners, plantObjectId);
				}
			}
		}

		/// <summary>
		/// Stores the selected id, or Null when nothing is focused, as the owner on the shared
		/// relator; errors are shown and logged.
		/// </summary>
		private void OnSetAsOwnerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OwnerOwnedRelator.Instance.OwnerId = GetSelectedObjectId();
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(213, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		private void OnSetAsOwnedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OwnerOwnedRelator.Instance.RelateWithOwned(GetSelectedObjectId());
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(214, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Item states are recomputed every time the menu opens, from the focused node and the
		/// relator's current state.
		/// </summary>
		private void OnContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			_goToObjectToolStripMenuItem.Enabled = IsGoToObjectAllowed();
			_deleteRelationshipToolStripMenuItem.Enabled = IsDeleteRelationshipAllowed();
			_setAsOwnerToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanSelectOwner();
			_setAsOwnedToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanRelateOwnerWith(GetSelectedObjectId());
		}

		/// <summary>
		/// Only valid, non-owner nodes can be dragged. The out values are filled whenever the node
		/// has a tag, even when the method returns false.
		/// </summary>
		private bool CanStartDrag(TreeListNode node, out NodeTag nodeTag, out PlantObjectId objId)
		{
			nodeTag = null;
			objId = PlantObjectId.Null;
			if (node != null && node.Tag != null)
			{
				nodeTag = (NodeTag)node.Tag;
				objId = nodeTag.ObjectId;
				if (objId.IsValid && !nodeTag.IsOwner)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when ACP reports at least one owner for the node's object, whether or not that
		/// owner is in the tree.
		/// </summary>
		private bool HasACPOwner(TreeListNode node)
		{
			if (_plantDb.ACPDatabase != null && node != null && node.Tag != null)
			{
				PlantObjectId plantObjectId = ((NodeTag)node.Tag).ObjectId;
				if (plantObjectId.IsValid)
				{
					List<PlantObjectId> owners = _plantDb.ACPDatabase.GetOwners(plantObjectId);
					if (owners != null && owners.Count > 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Every dragged node must pass CanStartDrag, and one failure cancels the whole drag and
		/// clears the drag set. Keys are object ids, so if two nodes show the same object, only the
		/// last one is kept.
		/// </summary>
		private void OnTreeView_DragDropEvents_BeginDragDrop(object sender, BeginDragDropEventArgs e)
		{
			if (!(e.Data is List<TreeListNode> list))
			{
				return;
			}
			_currentDragDropObjects = new Dictionary<PlantObjectId, TreeListNode>();
			foreach (TreeListNode item in list)
			{
				if (CanStartDrag(item, out var nodeTag, out var objId))
				{
					_currentDragDropObjects[objId] = item;
					continue;
				}
				e.Cancel = true;
				_currentDragDropObjects = null;
				break;
			}
		}

		/// <summary>
		/// Always offers Copy; DragOver then narrows the action for each target.
		/// </summary>
		private void OnTreeView_DragDropEvents_DragEnter(object sender, DragEnterEventArgs e)
		{
			e.Action = DragDropActions.Copy;
		}

		/// <summary>
		/// Resolves the drop target on each move. Dropping anywhere other than as a child of a node
		/// targets the parent of that node. The drop is refused if the relator rejects any dragged
		/// object under the target, or if anything throws.
		/// </summary>
		private void OnTreeView_DragDropEvents_DragOver(object sender, DragOverEventArgs e)
		{
			e.Default();
			// The target is reset first, so a target from an earlier move cannot reach DragDrop.
			_destinationNode = null;
			_destObjId = PlantObjectId.Null;
			if (e.InsertType != InsertType.None)
			{
				bool canRelate = true;
				try
				{
					TreeList treeList = e.Target as TreeList;
					_location = e.Location;
					TreeListNode node = treeList.CalcHitInfo(treeList.PointToClient(e.Location)).Node;
					if (node != null && node.Tag != null)
					{
						if (e.InsertType != InsertType.AsChild)
						{
							node = node.ParentNode;
						}
						_destinationNode = node;
						PlantObjectId plantObjectId = (_destObjId = ((NodeTag)node.Tag).ObjectId);
						// Throws when no drag set exists, for example when the drag started
						// outside this tree; the catch turns that into a refusal. Dropping beside
						// a top-level node gives a null parent, and reading its tag throws in the
						// same way.
						foreach (KeyValuePair<PlantObjectId, TreeListNode> currentDragDropObject in _currentDragDropObjects)
						{
							PlantObjectId key = currentDragDropObject.Key;
							canRelate = OwnerOwnedRelator.Instance.CanRelateObjects(plantObjectId, key);
							if (!canRelate)
							{
								break;
							}
						}
					}
				}
				catch (Exception)
				{
					canRelate = false;
				}
				if (!canRelate)
				{
					e.Cursor = Cursors.No;
					e.Action = DragDropActions.None;
				}
			}
			else
			{
				e.Action = DragDropActions.None;
				e.InsertIndicatorSize = new Size(0, 0);
			}
		}

		/// <summary>
		/// For each dragged object, passes its single in-tree owner (or Null) together with the new
		/// owner to the relator. This happens only when the target and source nodes belong to the
		/// same tree. The tree is rebuilt afterwards in every case, so expanded branches are
		/// rebuilt from scratch.
		/// </summary>
		private void OnTreeView_DragDropEvents_DragDrop(object sender, DragDropEventArgs e)
		{
			try
			{
				e.Default();
				if (e.InsertType != InsertType.None && _destinationNode != null && _destinationNode.Tag != null)
				{
					PlantObjectId plantObjectId = _destObjId;
					foreach (KeyValuePair<PlantObjectId, TreeListNode> currentDragDropObject in _currentDragDropObjects)
					{
						PlantObjectId key = currentDragDropObject.Key;
						TreeListNode value = currentDragDropObject.Value;
						// GetObjectOwner returns Null when the object has zero or several owners
						// in the tree.
						PlantObjectId objectOwner = GetObjectOwner(key);
						if (_destinationNode != null && _destinationNode.TreeList == value.TreeList)
						{
							OwnerOwnedRelator.Instance.RelateWithOwned(key, objectOwner, plantObjectId);
						}
						else if (_destinationNode == null && objectOwner.IsValid)
						{
							DeleteRelationship(new List<PlantObjectId> { objectOwner }, key);
						}
					}
				}
				UpdateDisplayedRelationships();
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(212, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Clears the drag set so a later drag cannot reuse it.
		/// </summary>
		private void OnTreeView_DragDropEvents_EndDragDrop(object sender, EndDragDropEventArgs e)
		{
			_currentDragDropObjects = null;
		}

		/// <summary>
		/// Also runs for F1, through the HelpRequested handler added in the constructor.
		/// </summary>
		public void ShowHelp()
		{
			RelationshipsPaletteManager.OpenHelpUrl();
		}

		/// <summary>
		/// Raised with the id to navigate to, from a double-click or from Go to object.
		/// </summary>
		public event EventHandler<PlantObjectSelectionEventArgs> SelectObjectEvent;

		private ProjectPartManager _prjPartMng;

		private IDatabase_ _plantDb;

		private static log4net.ILog Log => LogHelper.Log();

		/// <summary>
		/// Ids whose relationships are shown, in top-node order; duplicates are allowed.
		/// </summary>
		private readonly List<PlantObjectId> _currentlyDisplayedObjects = new List<PlantObjectId>();

		/// <summary>
		/// Status colors for the two non-project kinds; the Ni variants are for ids in the XML data
		/// cache. They are loaded from settings in the constructor and reloaded when the highlight
		/// color changes.
		/// </summary>
		private Color _ngnpoColor;

		private Color _gnpoColor;

		private Color _ngnpoNiColor;

		private Color _gnpoNiColor;

		/// <summary>
		/// Dragged objects mapped to their source nodes; non-null only between a successful
		/// BeginDragDrop and EndDragDrop.
		/// </summary>
		private Dictionary<PlantObjectId, TreeListNode> _currentDragDropObjects;

		/// <summary>
		/// The last target worked out by DragOver, which DragDrop uses as the new owner.
		/// </summary>
		private PlantObjectId _destObjId = PlantObjectId.Null;

		private TreeListNode _destinationNode;

		/// <summary>
		/// The last drag location, written in DragOver.
		/// </summary>
		private Point _location;

		/// <summary>
		/// The language handler is removed before it is added, so the static event holds it only
		/// once for this instance. The colors are read before any painting. Help key presses are
		/// marked handled and open the help page.
		/// </summary>
		public RelationshipsPaletteControl()
		{
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
			InitializeComponent();
			Localize();
			_ngnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
			_gnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
			_ngnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status017Color);
			_gnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status016Color);
			Manager.Instance.Settings.HighlightColorChanged += OnSettings_HighlightColorChanged;
			base.HelpRequested += delegate(object s, HelpEventArgs e)
			{
				e.Handled = true;
				ShowHelp();
			};
			HelpToolTips.Apply(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a one-column tree fills the control, a context menu holds four items,
		/// and a drag-drop behavior on the tree sends its events to the handlers above. Editing is
		/// off and right-click selects nodes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._goToObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._contextToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._deleteRelationshipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._contextToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._setAsOwnerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._setAsOwnedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this._treeView = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
			this._behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
			this.TreeView_DragDropEvents = new DevExpress.Utils.DragDrop.DragDropEvents(this.components);
			this._contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.layoutControl1).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this._treeView).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.Root).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.layoutControlItem3).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._behaviorManager).BeginInit();
			base.SuspendLayout();
			this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this._goToObjectToolStripMenuItem, this._contextToolStripSeparator1, this._deleteRelationshipToolStripMenuItem, this._contextToolStripSeparator2, this._setAsOwnerToolStripMenuItem, this._setAsOwnedToolStripMenuItem });
			this._contextMenuStrip.Name = "contextMenuStrip1";
			this._contextMenuStrip.Size = new System.Drawing.Size(272, 104);
			this._contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(OnContextMenuStrip_Opening);
			this._goToObjectToolStripMenuItem.Name = "_goToObjectToolStripMenuItem";
			this._goToObjectToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
			this._goToObjectToolStripMenuItem.Text = "Go to object";
			this._goToObjectToolStripMenuItem.Click += new System.EventHandler(OnGoToObjectToolStripMenuItem_Click);
			this._contextToolStripSeparator1.Name = "_contextToolStripSeparator1";
			this._contextToolStripSeparator1.Size = new System.Drawing.Size(268, 6);
			this._deleteRelationshipToolStripMenuItem.Name = "_deleteRelationshipToolStripMenuItem";
			this._deleteRelationshipToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
			this._deleteRelationshipToolStripMenuItem.Text = "Delete relationship with parent object";
			this._deleteRelationshipToolStripMenuItem.Click += new System.EventHandler(OnDeleteRelationshipToolStripMenuItem_Click);
			this._contextToolStripSeparator2.Name = "_contextToolStripSeparator2";
			this._contextToolStripSeparator2.Size = new System.Drawing.Size(268, 6);
			this._setAsOwnerToolStripMenuItem.Name = "_setAsOwnerToolStripMenuItem";
			this._setAsOwnerToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
			this._setAsOwnerToolStripMenuItem.Text = "Set as owner";
			this._setAsOwnerToolStripMenuItem.Click += new System.EventHandler(OnSetAsOwnerToolStripMenuItem_Click);
			this._setAsOwnedToolStripMenuItem.Name = "_setAsOwnedToolStripMenuItem";
			this._setAsOwnedToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
			this._setAsOwnedToolStripMenuItem.Text = "Set as owned";
			this._setAsOwnedToolStripMenuItem.Click += new System.EventHandler(OnSetAsOwnedToolStripMenuItem_Click);
			this.layoutControl1.Controls.Add(this._treeView);
			this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutControl1.Location = new System.Drawing.Point(0, 0);
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.Root = this.Root;
			this.layoutControl1.Size = new System.Drawing.Size(282, 336);
			this.layoutControl1.TabIndex = 1;
			this.layoutControl1.Text = "layoutControl1";
			this._behaviorManager.SetBehaviors(this._treeView, new DevExpress.Utils.Behaviors.Behavior[] { DevExpress.Utils.DragDrop.DragDropBehavior.Create(typeof(DevExpress.XtraTreeList.TreeListDragDropSource), sourceObjectNeedsCloningOnEachDragDrop: true, allowSourceDataConversion: true, allowTargetDataConversion: true, allowDoDragDrop: true, this.TreeView_DragDropEvents) });
			this._treeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { this.treeListColumn1 });
			this._treeView.Location = new System.Drawing.Point(12, 12);
			this._treeView.Name = "_treeView";
			this._treeView.OptionsBehavior.Editable = false;
			this._treeView.OptionsMenu.ShowExpandCollapseItems = false;
			this._treeView.OptionsSelection.SelectNodesOnRightClick = true;
			this._treeView.Size = new System.Drawing.Size(258, 312);
			this._treeView.TabIndex = 6;
			this._treeView.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeView;
			this._treeView.RowCellClick += new DevExpress.XtraTreeList.RowCellClickEventHandler(OnTreeView_NodeMouseClick);
			this._treeView.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(OnTreeView_NodeCellStyle);
			this._treeView.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(OnTreeView_BeforeExpand);
			this._treeView.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(OnTreeView_DrawNode);
			this._treeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(OnTreeView_MouseDoubleClick);
			this._treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(OnTreeView_MouseDown);
			this._treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(OnTreeView_MouseUp);
			this.treeListColumn1.Caption = "treeListColumn1";
			this.treeListColumn1.FieldName = "treeListColumn1";
			this.treeListColumn1.Name = "treeListColumn1";
			this.treeListColumn1.Visible = true;
			this.treeListColumn1.VisibleIndex = 0;
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { this.layoutControlItem3 });
			this.Root.Name = "Root";
			this.Root.Size = new System.Drawing.Size(282, 336);
			this.Root.TextVisible = false;
			this.layoutControlItem3.Control = this._treeView;
			this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem3.Name = "layoutControlItem3";
			this.layoutControlItem3.Size = new System.Drawing.Size(262, 316);
			this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem3.TextVisible = false;
			this.TreeView_DragDropEvents.DragEnter += new DevExpress.Utils.DragDrop.DragEnterEventHandler(OnTreeView_DragDropEvents_DragEnter);
			this.TreeView_DragDropEvents.DragOver += new DevExpress.Utils.DragDrop.DragOverEventHandler(OnTreeView_DragDropEvents_DragOver);
			this.TreeView_DragDropEvents.DragDrop += new DevExpress.Utils.DragDrop.DragDropEventHandler(OnTreeView_DragDropEvents_DragDrop);
			this.TreeView_DragDropEvents.BeginDragDrop += new DevExpress.Utils.DragDrop.BeginDragDropEventHandler(OnTreeView_DragDropEvents_BeginDragDrop);
			this.TreeView_DragDropEvents.EndDragDrop += new DevExpress.Utils.DragDrop.EndDragDropEventHandler(OnTreeView_DragDropEvents_EndDragDrop);
			base.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25f);
			base.Appearance.Options.UseFont = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.layoutControl1);
			base.Name = "RelationshipsPaletteControl";
			base.Size = new System.Drawing.Size(282, 336);
			this._contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.layoutControl1).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this._treeView).EndInit();
			((System.ComponentModel.ISupportInitialize)this.Root).EndInit();
			((System.ComponentModel.ISupportInitialize)this.layoutControlItem3).EndInit();
			((System.ComponentModel.ISupportInitialize)this._behaviorManager).EndInit();
			base.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;

		private System.Windows.Forms.ToolStripMenuItem _deleteRelationshipToolStripMenuItem;

		private System.Windows.Forms.ToolStripSeparator _contextToolStripSeparator1;

		private System.Windows.Forms.ToolStripMenuItem _setAsOwnerToolStripMenuItem;

		private System.Windows.Forms.ToolStripMenuItem _setAsOwnedToolStripMenuItem;

		private System.Windows.Forms.ToolStripMenuItem _goToObjectToolStripMenuItem;

		private System.Windows.Forms.ToolStripSeparator _contextToolStripSeparator2;

		private DevExpress.XtraLayout.LayoutControl layoutControl1;

		private DevExpress.XtraLayout.LayoutControlGroup Root;

		/// <summary>
		/// Single read-only column; each node's Tag is a NodeTag.
		/// </summary>
		private DevExpress.XtraTreeList.TreeList _treeView;

		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;

		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;

		private DevExpress.Utils.Behaviors.BehaviorManager _behaviorManager;

		private DevExpress.Utils.DragDrop.DragDropEvents TreeView_DragDropEvents;

		/// <summary>
		/// Per-node data. For child nodes, IsOwner marks an owner of the parent node; for top nodes
		/// it comes from HasObjectChildren instead. The flag also fixes the font: bold when true,
		/// regular otherwise.
		/// </summary>
		private class NodeTag
		{
			public readonly PlantObjectId ObjectId;

			public readonly bool IsOwner;

			public readonly System.Drawing.FontStyle NodeFontStyle;

			public NodeTag(PlantObjectId objId, bool isOwner)
			{
				ObjectId = objId;
				IsOwner = isOwner;
				NodeFontStyle = (isOwner ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
			}

			/// <summary>
			/// Set only on top nodes; it lets exploring ignore the owner flag.
			/// </summary>
			public bool IsTopNode { get; set; }

			public Color NodeForeColor { get; set; }
		}
	}
}
