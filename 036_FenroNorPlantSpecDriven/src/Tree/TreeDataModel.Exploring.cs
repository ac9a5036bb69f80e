/*
 * Fills the tree model with P&ID and Plant 3D project content, one level at a time. The top-level
 * methods add the drawing folder, pipeline groups and equipment groups. Each Explore*Node method
 * takes an existing node, checks its runtime type and NodeType, and adds children read from
 * PidPrjMng, P3dPrjMng, PidDlm or the P&ID ACP database. A child is always built the same way: a
 * row id is wrapped by GeneratePlantObjectId, turned into a string key by a GenerateIdentifierFor*
 * method, and passed with the parent to a Create*Node helper. Plant 3D work is skipped when
 * P3dPrjMng is null, and the ShowEquipments, ShowNozzles, MustShowPLS and ShowProjectFolders flags
 * decide which levels appear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantSpecDrivenCommon;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeDataModel : IDisposable
    {
        /// <summary>
        /// Recursively mirrors one project item. A drawing becomes a drawing node keyed by its
        /// data-links drawing id. A folder becomes a folder node whose children are visited depth
        /// first with the same isP3D flag. Items of any other ItemType, or whose runtime type does
        /// not match their ItemType, add nothing.
        /// </summary>
        private void CreateNodeForProjectItem(DataNode parentNode, PnPProjectItem prjItem, bool isP3D)
        {
            if (prjItem.ItemType == PnPProjectItemType.Drawing) // It's a drawing.
            {
                if (prjItem is not PnPProjectDrawing drawing)
                    return;
                // The item's Guid is mapped to a row id in the matching data-links manager. That
                // id builds the unique key and is also stored on the node, where
                // ExploreDrawingNode later reads it back.
                int drawingId = isP3D ? P3dDlm.GetDrawingId(drawing.Guid) : PidDlm.GetDrawingId(drawing.Guid);
                string uniqId = GenerateIdentifierForDrawingOrFolderNode(drawingId, isP3D);
                string drwFileName = _prjMng.GetDrawingFileName(drawing);
                DrawingDataNode.DrawingType type = isP3D ? DrawingDataNode.DrawingType.P3d : DrawingDataNode.DrawingType.Pid;
                CreateDrawingNode(parentNode, uniqId, drwFileName, drawingId, false, type, drawing.ResolvedFilePath);
            }
            if (prjItem.ItemType == PnPProjectItemType.Folder) // It's a folder
            {
                if (prjItem is not PnPProjectFolder aFolder)
                    return;
                // Folders are keyed by their project folder id through the same generator used for
                // drawings, with the same isP3D flag.
                string uniqId = GenerateIdentifierForDrawingOrFolderNode(aFolder.Id, isP3D);
                DataNode folderNode = CreateFolderNode(parentNode, uniqId, aFolder.Name, false);
                foreach (PnPProjectItem child in aFolder.Children)
                {
                    CreateNodeForProjectItem(folderNode, child, isP3D);
                }
            }
        }

        /// <summary>
        /// Adds the P&amp;ID folder under the root and fills it in one of two ways. With
        /// ShowProjectFolders it copies the project's folder hierarchy; otherwise it lists every
        /// P&amp;ID drawing flat. The folder is registered in the node dictionary right after it is
        /// attached to the root.
        /// </summary>
        private void ExplorePidDrawings()
        {
            DataNode pidFolder = new PIDFolderDataNode(this, _rootNode);
            _rootNode.AddNode(pidFolder);
            AddNodeToDictionary(pidFolder);
            if (ShowProjectFolders)
            {
                foreach (PnPProjectItem prjItem in PidPrjMng.Project.ProjectItems)
                {
                    CreateNodeForProjectItem(pidFolder, prjItem, false);
                }
            }
            else
            {
                // In flat mode a null drawing collection leaves the P&ID folder in place but
                // empty.
                Collection<DrawingFileProjectItem> allPidDrawings = PidPrjMng.GetDrawings();
                if (allPidDrawings == null)
                    return;
                foreach (DrawingFileProjectItem drw in allPidDrawings)
                {
                    // The drawing id is resolved through PidDlm and then looked up again as a
                    // project item. Entries that do not come back as a PnPProjectDrawing are
                    // skipped instead of producing a node.
                    int     drawingId            = PidDlm.GetDrawingId(drw.Id);
                    string  uniqId               = GenerateIdentifierForDrawingOrFolderNode(drawingId, false);
                    if (PidPrjMng.Project.GetProjectItem(drawingId) is not PnPProjectDrawing drawing)
                        continue;
                    string drwFileName = _prjMng.GetDrawingFileName(drawing); 
                    CreateDrawingNode(pidFolder, uniqId, drwFileName, drawingId, false, DrawingDataNode.DrawingType.Pid, drawing.ResolvedFilePath);
                }
            }
        }

        /// <summary>
        /// Only a DrawingDataNode whose NodeType is Drawing is accepted. Anything else throws
        /// ArgumentException before any project query runs.
        /// </summary>
        private void ExploreDrawingNode(DataNode node)
        {
            if (node is not DrawingDataNode aNode || node.NodeType!=DataNodeType.Drawing)
                throw new ArgumentException("Unexpected node type");
            ExploreDrawing(aNode.DwgId, aNode.DwgType, node);
        }

        /// <summary>
        /// Adds one drawing's content under parentNode: an optional equipment group with the
        /// drawing's equipment, then one pipeline group node per group found in the drawing. The
        /// drawing id goes into each pipeline group's key and node. Later exploration of that group
        /// therefore limits segments or parts to this drawing. A P3D drawing adds nothing when
        /// P3dPrjMng is null, and any other drawing type adds nothing at all.
        /// </summary>
        private void ExploreDrawing(int dwgId, DrawingDataNode.DrawingType dwgType, DataNode parentNode)
        {
            if (dwgType == DrawingDataNode.DrawingType.Pid)
            {
                if (ShowEquipments)
                {
                    // The equipment group node is created before the equipment query, so a drawing
                    // without equipment still gets the group node.
                    DataNode eqpGroup = CreateEquipmentGroupDataNode(parentNode, false);
                    List<int> eqpIds = PidPrjMng.GetEquipmentInDrawing(dwgId);
                    foreach (int eqpId in eqpIds)
                    {
                        PlantObjectId       plantObjJId  = GeneratePlantObjectId(eqpId, PlantObjectType.Placed, ClassType.PID);
                        string              uniqId       = GenerateIdentifierForObject(plantObjJId, false);
                        CreateEquipmentDataNode(eqpGroup, uniqId, plantObjJId, false);
                    }
                }
                // Pipeline groups are attached straight to the drawing node, not to a group node,
                // and are added whatever the equipment setting is.
                List<int> plgIds = PidPrjMng.GetPipeLineGroupsInDrawing(dwgId);
                foreach (int plgId in plgIds)
                {
                    PlantObjectId       plantObjJId  = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.PID);
                    string              uniqId       = GenerateIdentifierForPLG(plantObjJId, dwgId, false);
                    CreatePipeLineGroupNode(parentNode, uniqId, plantObjJId, dwgId, false);
                }
            }
            else if (dwgType == DrawingDataNode.DrawingType.P3d && P3dPrjMng != null)
            {
                if (ShowEquipments)
                {
                    DataNode eqpGroup = CreateEquipmentGroupDataNode(parentNode, false);
                    List<int> eqpIds = P3dPrjMng.GetEquipmentInDrawing(dwgId);
                    foreach (int eqpId in eqpIds)
                    {
                        PlantObjectId       plantObjJId  = GeneratePlantObjectId(eqpId, PlantObjectType.Placed, ClassType.P3D);
                        string              uniqId       = GenerateIdentifierForObject(plantObjJId, true);
                        CreateP3dEquipmentDataNode(eqpGroup, uniqId, plantObjJId, false);
                    }

                }
                List<int> plgIds = P3dPrjMng.GetPipeLineGroupsInDrawing(dwgId);
                foreach (int plgId in plgIds)
                {
                    PlantObjectId       plantObjJId = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.P3D);
                    string              uniqId      = GenerateIdentifierForPLG(plantObjJId, dwgId, true);
                    CreateP3DPipeLineGroupNode(parentNode, uniqId, plantObjJId, dwgId, false);
                }
            }
        }

        /// <summary>
        /// Adds every P&amp;ID pipeline group in the project. The null drawing id makes later
        /// exploration of each group load all of its segments rather than those of one drawing.
        /// </summary>
        private void ExplorePidPLGs(DataNode parentNode)
        {
            List<int> plgIds = PidPrjMng.GetPipeLineGroupsInProject();
            foreach (int plgId in plgIds)
            {
                PlantObjectId       plantObjJId  = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.PID);
                string              uniqId       = GenerateIdentifierForPLG(plantObjJId, null, false);
                CreatePipeLineGroupNode(parentNode, uniqId, plantObjJId, null, false);
            }
        }

        /// <summary>
        /// Adds all P&amp;ID equipment in the project under a new equipment group node. When
        /// equipment is hidden, it returns before the group node is created.
        /// </summary>
        private void ExplorePidEquipmentGroup(DataNode parentNode)
        {
            if (!ShowEquipments) return;
            DataNode eqpGroup    = CreateEquipmentGroupDataNode(parentNode, false);
            List<int> equipments = PidPrjMng.GetAllEquipmentInProject();
            foreach (int eqpId in equipments)
            {
                PlantObjectId       plantObjJId  = GeneratePlantObjectId(eqpId, PlantObjectType.Placed, ClassType.PID);
                string              uniqId       = GenerateIdentifierForObject(plantObjJId, false);
                CreateEquipmentDataNode(eqpGroup, uniqId, plantObjJId, false);
            }
        }

        /// <summary>
        /// Plant 3D counterpart of ExplorePidPLGs. With no Plant 3D project manager it adds
        /// nothing.
        /// </summary>
        private void ExploreP3dPLGs(DataNode parentNode)
        {
            if (P3dPrjMng == null)
                return;
            List<int> plgIds = P3dPrjMng.GetPipeLineGroupsInProject();
            foreach (int plgId in plgIds)
            {
                PlantObjectId       plantObjJId  = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.P3D);
                string              uniqId       = GenerateIdentifierForPLG(plantObjJId, null, true);
                CreateP3DPipeLineGroupNode(parentNode, uniqId, plantObjJId, null, false);
            }

        }

        /// <summary>
        /// Both guards return before the equipment group node is created, so neither case leaves an
        /// empty group.
        /// </summary>
        private void ExploreP3dEquipmentGroup(DataNode parentNode)
        {
            if (P3dPrjMng == null)
                return;
            if (!ShowEquipments) return;
            DataNode eqpGroup    = CreateEquipmentGroupDataNode(parentNode, false);
            List<int> equipments = P3dPrjMng.GetAllEquipmentInProject();
            foreach (int eqpId in equipments)
            {
                PlantObjectId       plantObjJId  = GeneratePlantObjectId(eqpId, PlantObjectType.Placed, ClassType.P3D);
                string              uniqId       = GenerateIdentifierForObject(plantObjJId, true);
                CreateP3dEquipmentDataNode(eqpGroup, uniqId, plantObjJId, false);

            }
        }

        /// <summary>
        /// Lists pipeline groups for the whole project: every P&amp;ID group, then a filtered
        /// subset of Plant 3D groups. A Plant 3D group is shown when its location is ObjectInP3D.
        /// It is also shown when its location is ObjectInPIDAndP3D, its linked P&amp;ID object id
        /// is valid, and IsObjectIncluded returns false for that id. Any other location hides it.
        /// Exceptions are logged and rethrown with a bare throw, so callers keep the original stack
        /// trace.
        /// </summary>
        private void ExploreProjectPLGs(DataNode parentNode)
        {
            try
            {
                List<int> plgIds = PidPrjMng.GetPipeLineGroupsInProject();
                foreach (int plgId in plgIds)
                {
                    PlantObjectId       plantObjJId  = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.PID);
                    string              uniqId       = GenerateIdentifierForPLG(plantObjJId, null, false);
                    CreatePipeLineGroupNode(parentNode, uniqId, plantObjJId, null, false);
                }

                if (P3dPrjMng == null)
                    return;
                plgIds = P3dPrjMng.GetPipeLineGroupsInProject();
                foreach (int plgId in plgIds)
                {
                    PlantObjectId       plantObjJId             = GeneratePlantObjectId(plgId, PlantObjectType.Placed, ClassType.P3D);
                    // GetP3dObjectLocation also returns the linked P&ID object id through
                    // pidObjId, which is consulted only in the both-location case. For example, a
                    // group in both whose P&ID id is valid and reported as included is skipped,
                    // while the same group reported as not included is shown.
                    ObjectLocation      objLocation             = GetP3dObjectLocation(plantObjJId, P3dObjectType.P3DLineGroup, out PlantObjectId pidObjId);
                    bool                displayInRunTimeTree    = false;

                    if (objLocation == ObjectLocation.ObjectInP3D)
                        displayInRunTimeTree = true;
                    else if (objLocation == ObjectLocation.ObjectInPIDAndP3D)
                    {
                        if (pidObjId.IsValid && !IsObjectIncluded(pidObjId, false))
                            displayInRunTimeTree = true;
                    }
                    if (!displayInRunTimeTree)
                        continue;
                    string uniqId = GenerateIdentifierForPLG(plantObjJId, null, true);
                    CreateP3DPipeLineGroupNode(parentNode, uniqId, plantObjJId, null, false);

                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Applies the same rule to equipment. All P&amp;ID equipment goes into one group node,
        /// followed by the Plant 3D equipment that passes the location and IsObjectIncluded test
        /// used in ExploreProjectPLGs. Unlike that method, there is no logging try/catch here.
        /// </summary>
        private void ExploreProjectEquipmentGroup(DataNode parentNode)
        {
            if (!ShowEquipments) return;
            DataNode eqpGroup    = CreateEquipmentGroupDataNode(parentNode, false);
            List<int> equipments = PidPrjMng.GetAllEquipmentInProject();
            foreach (int eqpId in equipments)
            {
                PlantObjectId       plantObjJId  = GeneratePlantObjectId(eqpId, PlantObjectType.Placed, ClassType.PID);
                string              uniqId       = GenerateIdentifierForObject(plantObjJId, false);
                CreateEquipmentDataNode(eqpGroup, uniqId, plantObjJId, false);
            }
            if (P3dPrjMng == null)
                return;
            equipments = P3dPrjMng.GetAllEquipmentInProject();
            foreach (int eqpId in equipments)
            {
                PlantObjectId       plantObjJId             = GeneratePlantObjectId(eqpId, PlantObjectType.Placed, ClassType.P3D);
                ObjectLocation      objLocation             = GetP3dObjectLocation(plantObjJId, P3dObjectType.Equipment, out PlantObjectId pidObjId);
                bool                displayInRunTimeTree    = false;

                if (objLocation == ObjectLocation.ObjectInP3D)
                    displayInRunTimeTree = true;
                else if (objLocation == ObjectLocation.ObjectInPIDAndP3D)
                {
                    if (pidObjId.IsValid && !IsObjectIncluded(pidObjId, false))
                        displayInRunTimeTree = true;
                }
                if (!displayInRunTimeTree)
                    continue;

                string uniqId = GenerateIdentifierForObject(plantObjJId, true);
                CreateP3dEquipmentDataNode(eqpGroup, uniqId, plantObjJId, false);

            }
        }

        /// <summary>
        /// Orders pipeline segment row ids by following the assets linked to their start and end.
        /// Segments are placed one at a time into a working list that holds segment ids and asset
        /// ids together, each asset sitting next to the segments it joins. The asset ids are
        /// removed at the end, leaving only segment ids. Example: segment 1 runs from asset 10 to
        /// 20 and segment 2 from 20 to 30. From input [2, 1] the list grows to [20, 2, 30], then
        /// [10, 1, 20, 2, 30], and the result is [1, 2].
        /// </summary>
        private List<int> SortPls(List<int> plsIds)
        {
            // Zero or one id is returned as the same list instance, not a copy.
            if (plsIds.Count <= 1) return plsIds;
            List<int> sortedPlsIds = new List<int>();
            List<int> assetPlsIds = new List<int>();
            // Working copy, so the caller's list is not shrunk. Each pass places one id and
            // removes it, giving one pass per input id.
            List<int> plsIdsToSort = new List<int>(plsIds);
            bool hasFirst = false;
            bool hasLast = false;
            while (plsIdsToSort.Count > 0)
            {
                int id = SortPlsSub(plsIdsToSort, sortedPlsIds, assetPlsIds, ref hasFirst, ref hasLast);
                plsIdsToSort.Remove(id);
            }
            // Asset ids served only as anchors for placement. Removing them leaves the segment ids
            // in their placed order.
            foreach (int assetId in assetPlsIds)
            {
                sortedPlsIds.Remove(assetId);
            }
            return sortedPlsIds;
        }

        /// <summary>
        /// Places the first id of plsIds into sortedPlsIds and returns it. Every branch returns
        /// during the first loop iteration, so later entries wait for later calls. The case is
        /// chosen by which of the segment's start and end assets exist in PidDlm, and only the
        /// first related asset at each end is used.
        /// </summary>
        private int SortPlsSub(List<int> plsIds, List<int> sortedPlsIds, List<int> assetPlsIds, ref bool hasFirst, ref bool hasLast)
        {
            int id;
            foreach (int plsId in plsIds)
            {
                LinkedList<int> startAssetIds = PidDlm.GetRelatedRowIds("LineStartAsset", "Line", plsId, "Asset");
                LinkedList<int> endAssetIds = PidDlm.GetRelatedRowIds("LineEndAsset", "Line", plsId, "Asset");
                bool hasAssets = startAssetIds.Count > 0 && endAssetIds.Count > 0;
                bool hasLeftAsset = !hasAssets && startAssetIds.Count > 0;
                bool hasRightAsset = !hasAssets && endAssetIds.Count > 0;
                bool hasNoAsset = !hasAssets && !hasLeftAsset && !hasRightAsset;
                // Only an end asset exists, so the segment and then its end asset go to the front
                // of the list (insert index 0).
                if (hasRightAsset)
                {
                    id = 0;
                    int leftAssetId = endAssetIds.First.Value;
                    int rightAssetId = -1;
                    SortPlsSub(sortedPlsIds, assetPlsIds, id, leftAssetId, plsId, rightAssetId);
                    hasFirst = true;
                    return plsId;
                }
                // Only a start asset exists, so the start asset and then the segment are appended
                // at the back (insert index -1).
                if (hasLeftAsset)
                {
                    id = -1;
                    int leftAssetId = startAssetIds.First.Value;
                    int rightAssetId = -1;
                    SortPlsSub(sortedPlsIds, assetPlsIds, id, leftAssetId, plsId, rightAssetId);
                    hasLast = true;
                    return plsId;
                }
                // No linked asset: the segment alone is appended at the back.
                if (hasNoAsset)
                {
                    id = -1;
                    int leftAssetId = -1;
                    int rightAssetId = -1;
                    SortPlsSub(sortedPlsIds, assetPlsIds, id, leftAssetId, plsId, rightAssetId);
                    hasLast = true;
                    return plsId;
                }
                // Both assets exist. leftAssetIdFromPls holds the end asset and
                // rightAssetIdFromPls the start asset. The static overload writes the right id
                // first, so the result reads start asset, segment, end asset.
                int leftAssetIdFromPls = endAssetIds.First.Value;
                int rightAssetIdFromPls = startAssetIds.First.Value;
                // The segment is anchored at the last occurrence of its end asset if that asset is
                // already placed, otherwise at its start asset. If neither is placed, the segment
                // and both assets are appended.
                int leftAssetIdPlsIndex = sortedPlsIds.LastIndexOf(leftAssetIdFromPls);
                int rightAssetIdPlsIndex = sortedPlsIds.LastIndexOf(rightAssetIdFromPls);
                if (leftAssetIdPlsIndex > -1)
                {
                    id = leftAssetIdPlsIndex;
                    SortPlsSub(sortedPlsIds, assetPlsIds, id, leftAssetIdFromPls, plsId, rightAssetIdFromPls);
                    return plsId;
                }
                if (rightAssetIdPlsIndex > -1)
                {
                    id = rightAssetIdPlsIndex;
                    SortPlsSub(sortedPlsIds, assetPlsIds, id, leftAssetIdFromPls, plsId, rightAssetIdFromPls);
                    return plsId;
                }
                if (leftAssetIdPlsIndex == -1 && rightAssetIdPlsIndex == -1)
                {
                    id = sortedPlsIds.Count;
                    SortPlsSub(sortedPlsIds, assetPlsIds, id, leftAssetIdFromPls, plsId, rightAssetIdFromPls);
                    return plsId;
                }
            }
            return -1;

        }

        /// <summary>
        /// Writes a segment and up to two asset ids into sortedPlsIds at insertIdx. Asset ids of
        /// -1, or ones already present, are skipped, and newly added assets are also recorded in
        /// assetPlsIds. When insertIdx is -1, the ids are appended as leftAssetId, segment,
        /// rightAssetId. When insertIdx is the last index or beyond, they are appended as
        /// rightAssetId, segment, leftAssetId.
        /// </summary>
        private static void SortPlsSub(List<int> sortedPlsIds, List<int> assetPlsIds, int insertIdx, int leftAssetId, int pipeSegmentId, int rightAssetId)
        {
            if (insertIdx == -1 || insertIdx + 1 >= sortedPlsIds.Count)
            {
                int leftId = insertIdx == -1 ? leftAssetId : rightAssetId;
                int rightId = insertIdx == -1 ? rightAssetId : leftAssetId;
                if (leftId > -1 && !sortedPlsIds.Contains(leftId))
                {
                    sortedPlsIds.Add(leftId);
                    assetPlsIds.Add(leftId);
                }
                sortedPlsIds.Add(pipeSegmentId);
                if (rightId > -1 && !sortedPlsIds.Contains(rightId))
                {
                    sortedPlsIds.Add(rightId);
                    assetPlsIds.Add(rightId);
                }
            }
            else
            {
                // Each Insert at the same index pushes the earlier ones right. The final order at
                // insertIdx is therefore rightAssetId, pipeSegmentId, leftAssetId, the reverse of
                // the call order.
                if (leftAssetId > -1 && !sortedPlsIds.Contains(leftAssetId))
                {
                    sortedPlsIds.Insert(insertIdx, leftAssetId);//push
                    assetPlsIds.Add(leftAssetId);
                }
                sortedPlsIds.Insert(insertIdx, pipeSegmentId);//push
                if (rightAssetId > -1 && !sortedPlsIds.Contains(rightAssetId))
                {
                    sortedPlsIds.Insert(insertIdx, rightAssetId);//push
                    assetPlsIds.Add(rightAssetId);
                }
            }
        }

        /// <summary>
        /// Gives each child with a valid plant object id a SortIndex equal to its position in the
        /// order computed by SortPls, keyed by row id. Children with invalid ids keep their current
        /// SortIndex. The indexes are always written, but the re-sort event is raised only when the
        /// flow sort order setting is on.
        /// </summary>
        private void SortPipeLineGroupDataNodeChildren(DataNode plgNode)
        {
            List<DataNode> children = plgNode.ChildNodes;
            if (children == null || children.Count == 0)
                return;
            List<int> allPlsIds = new List<int>();
            foreach (DataNode childNode in children)
            {
                if (!childNode.PlantObjId.IsValid)
                    continue;
                allPlsIds.Add(Convert.ToInt32(childNode.PlantObjId.RowId));
            }
            allPlsIds = SortPls(allPlsIds);
            foreach (DataNode childNode in children)
            {
                if (!childNode.PlantObjId.IsValid)
                    continue;
                int idx = allPlsIds.IndexOf(Convert.ToInt32(childNode.PlantObjId.RowId));
                childNode.SortIndex = idx;
            }
            if (SettingsManager.Instance.PaletteSettingsConfiguration.UseFlowSortOrder)
            {
                RaiseReSortedChangedEvent(plgNode);
            }
        }

        /// <summary>
        /// Expands a P&amp;ID pipeline group. Segments come from the whole group when the node has
        /// no drawing id, otherwise only from that drawing. With MustShowPLS each segment becomes a
        /// child node and the children are then sorted. Otherwise each segment's start, inline and
        /// end assets are hung directly on the group node. In project mode without drawings, Plant
        /// 3D pipe run components are added afterwards.
        /// </summary>
        private void ExplorePipeLineGroupNode(DataNode node)
        {
            if (node is not PipeLineGroupDataNode aNode || node.NodeType != DataNodeType.PipeLineGroup)
                throw new ArgumentException("Unexpected node type");
            List<int> plsIds = aNode.DwgId == null ? PidPrjMng.GetAllGroupLineSegments((int)aNode.PlantObjectId.RowId) : PidPrjMng.GetGroupLineSegmentsInDrawing((int)aNode.PlantObjectId.RowId, aNode.DwgId.Value);
            if (MustShowPLS)  // Show classes PLS, only if the user has selected this option in the options. 
            {
                foreach (int plsId in plsIds)
                {
                    PlantObjectId       plantObjJId         = GeneratePlantObjectId(plsId, PlantObjectType.Placed, ClassType.PID);
                    string              uniqId              = GenerateIdentifierForObject(plantObjJId, false);
                    CreatePipeLineSegmentNode(node, uniqId, plantObjJId, false, 0);
                }
                SortPipeLineGroupDataNodeChildren(node);
            }
            else // PLS has been removed. Add inline objects directly to the PLG node.
            { 
                DataLinksManager dlm = PidDlm;
                foreach (int plsId in plsIds)
                {
                    // Start and end assets are passed with true and inline assets with false. The
                    // three queries run in start, inline, end order for each segment.
                    PnPRowIdArray relObjId = dlm.GetRelatedRowIds("LineStartAsset", "Line", plsId, "Asset");
                    AddInlineObject(dlm, node, relObjId, true, plsId, false);

                    relObjId = dlm.GetRelatedRowIds("LineInlineAsset", "Line", plsId, "Asset");
                    AddInlineObject(dlm, node, relObjId, false, plsId, false);

                    relObjId = dlm.GetRelatedRowIds("LineEndAsset", "Line", plsId, "Asset");
                    AddInlineObject(dlm, node, relObjId, true, plsId, false);
                }
            }

            if (_modelDataSource == TreeDataModelSource.Project && !ShowDrawingsInModel)
            {
                if (P3dPrjMng == null)
                    return;
                // Each id returned through pidObjIds is queried for its PipeRunComponent parts.
                // Only parts whose own location is ObjectInP3D are kept, so parts located in both
                // P&ID and Plant 3D are left out. ExplorePipeRunComponents runs once per id.
                GetPidObjectLocation(aNode.PlantObjectId, PidObjectType.PipeLineGroup, out List<int> pidObjIds);
                if (pidObjIds == null)
                    return;
                foreach (int pidObjId in pidObjIds)
                {
                    List<int> parts = P3dPrjMng.GetPipeLineGroupParts(pidObjId, "PipeRunComponent");
                    List<int> partIds3D = new List<int>();
                    foreach (int partId in parts)
                    {
                        PlantObjectId partObjectId = GeneratePlantObjectId(partId, PlantObjectType.Placed, ClassType.P3D);
                        ObjectLocation loc = GetP3dObjectLocation(partObjectId, P3dObjectType.PipeRunComponent, out PlantObjectId _);
                        if (loc == ObjectLocation.ObjectInP3D)
                            partIds3D.Add(partId);
                    }
                    ExplorePipeRunComponents(aNode, partIds3D);
                }

            }
        }

        /// <summary>
        /// Adds one child node per part under parentNode, then hangs the sub-objects of each part's
        /// connectors under that part's node. Flanges are handled in a first pass and all other
        /// parts in a second. Both passes skip keys already in _idToNodeDict, so flanges get the
        /// first chance at connector sub-objects that other parts also reach. Parts whose node
        /// creation returned null get no connector children.
        /// </summary>
        private void ExplorePipeRunComponents(DataNode parentNode, List<int> partIds)
        {
            Dictionary<int, DataNode> p3DPartIdToNode = new Dictionary<int, DataNode>();
            foreach (int partId in partIds)
            {
                PlantObjectId       partObjId            = GeneratePlantObjectId(partId, PlantObjectType.Placed, ClassType.P3D);
                string              uniqId               = GenerateIdentifierForObject(partObjId, true);
                DataNode            partNode             = CreatePipeRunComponentDataNode(parentNode, uniqId, partObjId, false);
                if (partNode != null)
                {
                    // Dictionary.Add throws ArgumentException if partIds lists the same id twice.
                    p3DPartIdToNode.Add(partId, partNode);
                }
            }
            // Flange ids are remembered so that the second pass leaves them out.
            List<int> flanges = new List<int>();
            foreach (int partId in partIds)
            {
                if (p3DPartIdToNode.ContainsKey(partId))
                {
                    PlantObjectId partObjId = GeneratePlantObjectId(partId, PlantObjectType.Placed, ClassType.P3D);
                    if (P3dPrjMng.IsObjectOfType(partObjId, "Flange"))
                    {
                        flanges.Add(partId);
                        foreach (int connectorId in P3dPrjMng.GetPartConnectors(partId))
                        {
                            foreach (int subObjId in P3dPrjMng.GetConnectorSubIds(connectorId))
                            {
                                PlantObjectId connectorObjId    = GeneratePlantObjectId(subObjId, PlantObjectType.Placed, ClassType.P3D);
                                string        uniqId            = GenerateIdentifierForObject(connectorObjId, true);
                                if (!_idToNodeDict.ContainsKey(uniqId))
                                {
                                    CreatePipeRunComponentDataNode(p3DPartIdToNode[partId], uniqId, connectorObjId, false);
                                }
                            }
                        }
                    }
                }
            }
            foreach (int partId in partIds)
            {
                if (p3DPartIdToNode.ContainsKey(partId) && !flanges.Contains(partId))
                {
                    foreach (int connectorId in P3dPrjMng.GetPartConnectors(partId))
                    {
                        foreach (int subconnectorId in P3dPrjMng.GetConnectorSubIds(connectorId))
                        {
                            PlantObjectId connectorObjId    = GeneratePlantObjectId(subconnectorId, PlantObjectType.Placed, ClassType.P3D);
                            string        uniqId            = GenerateIdentifierForObject(connectorObjId, true);
                            if (!_idToNodeDict.ContainsKey(uniqId))
                            {
                                CreatePipeRunComponentDataNode(p3DPartIdToNode[partId], uniqId, connectorObjId, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands a Plant 3D pipeline group into its PipeRunComponent parts, covering the whole
        /// group or one drawing when the node carries a drawing id. Wrong node types throw, and
        /// with no Plant 3D project manager nothing is added.
        /// </summary>
        private void ExploreP3dPipeLineGroup(DataNode dataNode)
        {
            if (dataNode is not P3DLineGroupDataNode aNode || dataNode.NodeType != DataNodeType.P3DPipeLineGroup)
                throw new ArgumentException("Unexpected node type");
            if (P3dPrjMng == null) return;
            List<int> parts = aNode.DwgId == null ? P3dPrjMng.GetPipeLineGroupParts((int)aNode.PlantObjectId.RowId, "PipeRunComponent") : P3dPrjMng.GetPipeLineGroupPartsInDrawing((int)aNode.PlantObjectId.RowId, aNode.DwgId.Value, "PipeRunComponent");
            ExplorePipeRunComponents(dataNode, parts);
        }

        /// <summary>
        /// Hangs a segment's start, inline and end assets under the segment node, in that order.
        /// Start and end assets are passed with true and inline assets with false.
        /// </summary>
        private void ExplorePipeLineSegmentNode(DataNode node)
        {
            if (node is not PipeLineSegmentDataNode aNode || node.NodeType != DataNodeType.PipeLineSegment)
                throw new ArgumentException("Unexpected node type");
            DataLinksManager dlm = PidDlm;
            int pidPlsId = (int)aNode.PlantObjectId.RowId;

            PnPRowIdArray relObjId = dlm.GetRelatedRowIds("LineStartAsset", "Line", pidPlsId, "Asset");
            AddInlineObject(dlm, node, relObjId, true, pidPlsId, false);

            relObjId = dlm.GetRelatedRowIds("LineInlineAsset", "Line", pidPlsId, "Asset");
            AddInlineObject(dlm, node, relObjId, false, pidPlsId, false);

            relObjId = dlm.GetRelatedRowIds("LineEndAsset", "Line", pidPlsId, "Asset");
            AddInlineObject(dlm, node, relObjId, true, pidPlsId, false);
        }

        /// <summary>
        /// Adds P&amp;ID nozzles under an equipment node, skipping keys already in _idToNodeDict.
        /// In project mode without drawings it also adds the Plant 3D nozzles of the linked
        /// equipment. The ShowNozzles check comes before the type check, so with nozzles hidden any
        /// node returns without error.
        /// </summary>
        private void ExplorePidEquipmentNode(DataNode node)
        {
            if (!ShowNozzles)
                return;
            if (node is not EquipmentDataNode aNode || node.NodeType != DataNodeType.Equipment)
                throw new ArgumentException("Unexpected node type");

            int pidEqpId = (int)aNode.PlantObjectId.RowId;
            List<int> eqpNozzles = PidPrjMng.GetEquipmentNozzles(pidEqpId);
            foreach (int nozzleId in eqpNozzles)
            {
                PlantObjectId       nozzleObjId = GeneratePlantObjectId(nozzleId, PlantObjectType.Placed, ClassType.PID);
                string              uniqId      = GenerateIdentifierForObject(nozzleObjId, false);
                if (!_idToNodeDict.ContainsKey(uniqId))
                {
                    CreateNozzleDataNode(aNode, uniqId, nozzleObjId, false);
                }
            }

            if (_modelDataSource == TreeDataModelSource.Project && !ShowDrawingsInModel)
            {
                if (P3dPrjMng == null)
                    return;
                // Only the first id returned through pidObjIds is used. A Plant 3D nozzle is kept
                // when its location is ObjectInP3D. It is also kept when its location is
                // ObjectInPIDAndP3D, its P&ID id is valid, and that id is not included. These
                // nozzles are created without the _idToNodeDict check used above.
                GetPidObjectLocation(aNode.PlantObjectId, PidObjectType.Equipment, out List<int> pidObjIds);
                if (pidObjIds == null || pidObjIds.Count <= 0)
                    return;
                int pidEqpId3D = pidObjIds[0];
                List<int> nozzles = P3dPrjMng.GetEquipmentNozzles(pidEqpId3D);
                List<int> nozzleIds3D = new List<int>();
                foreach (int nozzleId in nozzles)
                {
                    PlantObjectId nozzleObjId = GeneratePlantObjectId(nozzleId, PlantObjectType.Placed, ClassType.P3D);
                    ObjectLocation nozzleLocation = GetP3dObjectLocation(nozzleObjId, P3dObjectType.Nozzle, out PlantObjectId plantObjectId);
                    bool displayInRunTimeTree = false;

                    if (nozzleLocation == ObjectLocation.ObjectInP3D)
                        displayInRunTimeTree = true;
                    else if (nozzleLocation == ObjectLocation.ObjectInPIDAndP3D)
                    {
                        if (plantObjectId.IsValid && !IsObjectIncluded(plantObjectId, false))
                            displayInRunTimeTree = true;
                    }
                    if (displayInRunTimeTree)
                        nozzleIds3D.Add(nozzleId);
                }
                foreach (int nozzleId3D in nozzleIds3D)
                {
                    PlantObjectId nozzleObjId = GeneratePlantObjectId(nozzleId3D, PlantObjectType.Placed, ClassType.P3D);
                    string uniqId = GenerateIdentifierForObject(nozzleObjId, true);
                    CreateP3dNozzleDataNode(aNode, uniqId, nozzleObjId, false);
                }
            }
        }

        /// <summary>
        /// Adds a Plant 3D equipment's nozzles as children, skipping keys already in _idToNodeDict.
        /// It returns silently, before the type check, when nozzles are hidden or there is no Plant
        /// 3D project manager.
        /// </summary>
        private void ExploreP3DEquipmentNode(DataNode node)
        {
            if (!ShowNozzles || P3dPrjMng == null)
                return;
            if (node is not P3DEquipmentDataNode aNode || node.NodeType != DataNodeType.P3DEquipment)
                throw new ArgumentException("Unexpected node type");

            int p3dEqpId = (int)aNode.PlantObjectId.RowId;
            List<int> eqpNozzles = P3dPrjMng.GetEquipmentNozzles(p3dEqpId);
            foreach (int nozzleId in eqpNozzles)
            {
                PlantObjectId nozzleObjId = GeneratePlantObjectId(nozzleId, PlantObjectType.Placed, ClassType.P3D);
                string uniqId = GenerateIdentifierForObject(nozzleObjId, true);
                if (!_idToNodeDict.ContainsKey(uniqId))
                {
                    CreateP3dNozzleDataNode(node, uniqId, nozzleObjId, false);
                }
            }
        }

        /// <summary>
        /// Expands an inline asset into the objects related to it in the P&amp;ID ACP database,
        /// using relationships in which this asset plays the Second role. Each related object
        /// becomes a nested inline asset node. An unplaced asset or a null ACP database adds
        /// nothing.
        /// </summary>
        private void ExploreInlineAssetNode(DataNode node)
        {
            if (node is not InlineAssetDataNode aNode || node.NodeType != DataNodeType.InlineAsset)
                throw new ArgumentException("Unexpected node type");
           
            if (aNode.PlantObjectId.IsNotPlaced)
            { // Node is not placed. Won't be related to anything.

                return;
            }
            IACPDatabase acpDb = PidPrjMng.Database.ACPDatabase;
            if (acpDb == null)
                return;
            foreach (Relationship rel in acpDb.GetRelationships(aNode.PlantObjectId, RelationshipRole.Second, false))
            {
                string uniqId = GenerateIdentifierForObject(rel.RelatedPlantObjectId, false);
                CreateInlineAssetDataNode(node, uniqId, rel.RelatedPlantObjectId, false, false);
            }
        }
    }
}
