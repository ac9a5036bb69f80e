/*
 * Replays queued change notifications from the P&ID and Plant 3D data-link managers into the tree
 * of DataNodes, which are looked up by identifier string in _idToNodeDict. HandleCachedEvents
 * dispatches each cached EventInfo by its runtime type to a handler. Each handler checks whether
 * the row was deleted and then removes, refreshes or creates the matching node, raising name or
 * location change events only when a value actually changed. Helpers classify a PlantObjectId into
 * a PidObjectType or P3dObjectType by the kind of its database table. New child nodes are only
 * created under parents that are already explored, and the handlers here log and swallow
 * exceptions so one failing event does not stop the rest.
 */
using System;
using System.Collections.Generic;

using log4net;

using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantSpecDriven;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.P3dProjectParts;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;

using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.PlantSpecDriven.Tree
{
	internal partial class TreeDataModel: IDisposable
	{
		/// <summary>
		/// Returns the tree node for a placed P&amp;ID equipment row under the equipment group of
		/// the given drawing. It returns null when equipments are hidden, when the group node is
		/// missing, or when no node with the generated identifier exists.
		/// </summary>
		private DataNode FindLoadPIDEquipment(int rowId, int dwgId)
		{
			if (!ShowEquipments)
				return null;

			DataNode pid_eqgroupnode = FindEquipmentGroupNode(dwgId, false);
			if (pid_eqgroupnode == null)
				return null;

			// The group must be explored before the lookup, so that its equipment children have
			// been added to _idToNodeDict.
			pid_eqgroupnode.Explore();

			PlantObjectId poi = GeneratePlantObjectId(rowId, PlantObjectType.Placed, ClassType.PID);
			var eqnodeId = GenerateIdentifierForObject(poi, false);

			if (_idToNodeDict.ContainsKey(eqnodeId))
				return _idToNodeDict[eqnodeId];

			return null;
		}

	
		/// <summary>
		/// Drawings and folders are both recognised by the "PnPDrawings" table kind.
		/// </summary>
		private bool IsPIDDrawingOrFolderObject(int rowId)
		{
			return PidPrjMng.DataLinksManager.IsObjectOfType(rowId, "PnPDrawings");
		}

		/// <summary>
		/// Unlike the P&amp;ID check, this returns false when no P3D project manager is loaded.
		/// </summary>
		private bool IsP3DDrawingOrFolderObject(int rowId)
		{
			if(P3dPrjMng == null)
				return false;

			return P3dPrjMng.DataLinksManager.IsObjectOfType(rowId, "PnPDrawings");
		}

		#region Event handling

		/// <summary>
		/// Resolves the class name of the object, fetches its table from the P&amp;ID database and
		/// tests IsKindOf. It returns Other when the table is missing or matches none of the kinds,
		/// and None only when an exception was thrown, so callers can tell a failed lookup from an
		/// unclassified object.
		/// </summary>
		private PidObjectType GetPIDObjectType(PlantObjectId poi)
		{
			PidObjectType objectType = PidObjectType.Other;

			try
			{
				var className = PidPrjMng.GetObjectClassname(poi);
				PnPTable pnPTable = PidDlm.GetPnPDatabase().Tables[className];

				if (pnPTable != null)
				{
					// The first matching kind wins, so the order of these tests decides the result
					// for a table that is a kind of more than one of them.
					if (pnPTable.IsKindOf("InLineAssets"))
						objectType = PidObjectType.InlineAsset;
					else if (pnPTable.IsKindOf("InlineInstruments"))
						objectType = PidObjectType.InlineInstrument;
					else if (pnPTable.IsKindOf("PipeLineGroup"))
						objectType = PidObjectType.PipeLineGroup;
					else if (pnPTable.IsKindOf("PipeLines"))
						objectType = PidObjectType.PipeLineSegment;
					else if (pnPTable.IsKindOf("Equipment"))
						objectType = PidObjectType.Equipment;
					else if (pnPTable.IsKindOf("Nozzles"))
						objectType = PidObjectType.Nozzle;
				}

				return objectType;
			}
			catch (System.Exception exc)
			{
				Log.Error("[GetObjectType] - caught away ex", exc);
			}

			return PidObjectType.None;
		}

		/// <summary>
		/// Unplaced objects, or a missing P3D project or data-link manager, give Other. Otherwise
		/// the row is tested as Nozzle, then PipeRunComponent, then Equipment. Unlike the P&amp;ID
		/// variant, a thrown exception also ends in Other rather than None.
		/// </summary>
		private P3dObjectType GetP3dObjectType(PlantObjectId poi)
		{
			if (poi.IsNotPlaced)
				return P3dObjectType.Other;

			if (P3dPrjMng == null || P3dDlm == null)
				return P3dObjectType.Other;

			try
			{
				DataLinksManager dlm = P3dDlm;
				if (dlm.IsObjectOfType((int)poi.RowId, "Nozzle"))
					return P3dObjectType.Nozzle;
				else if (dlm.IsObjectOfType((int)poi.RowId, "PipeRunComponent"))
					return P3dObjectType.PipeRunComponent;
				else if (dlm.IsObjectOfType((int)poi.RowId, "Equipment"))
					return P3dObjectType.Equipment;
			}
			catch (System.Exception exc)
			{
				Log.Error("[GetP3dObjectType] - caught away ex", exc);
			}

			return P3dObjectType.Other;
		}

		/// <summary>
		/// True when at least one event is waiting to be replayed.
		/// </summary>
		private bool HasCachedEvents()
		{
			return (_cachedEvents.Count > 0);
		}

		/// <summary>
		/// Processes the cached events in enumeration order, so several events for the same row are
		/// applied one after another and the last one decides the final node state.
		/// </summary>
		private void HandleCachedEvents()
		{
			if (_cachedEvents != null)
			{
				foreach(EventInfo info in _cachedEvents)
				{
					// Each event goes to the first handler whose type test matches. Events of any
					// other type are logged and skipped.
					if (info is PidObjectEventInfo)
						HandlePidObjectEvent((PidObjectEventInfo)info);
					else if (info is PidRelationshipEventInfo)
						HandlePidRelationshipEvent((PidRelationshipEventInfo)info);
					else if (info is PidPipeLineGroupEventInfo)
						HandlePipeLineGroupEvent((PidPipeLineGroupEventInfo)info);
					else if (info is ACPEventInfo)
						HandleACPEvent((ACPEventInfo)info);
					else if (info is P3dObjectEventInfo)
						HandleP3dObjectEvent((P3dObjectEventInfo)info);
					else if (info is P3dLineGroupEventInfo)
						HandleP3dLineGroupEvent((P3dLineGroupEventInfo)info);
					else if (info is DrawingFolderEventInfo)
						HandleDrawingFolderEventInfo((DrawingFolderEventInfo)info);
					else
						Log.Error("[HandleCachedEvents] - unknown event: " + info.GetType());
				}
			}

			// The list is emptied after the loop, so every event, including unknown or failed
			// ones, is handled at most once and is not kept for a retry.
			_cachedEvents.Clear();
		}

		/// <summary>
		/// Chooses the P3D or P&amp;ID data-link manager according to IsP3D. A deleted row removes
		/// its node if one exists; any other change goes to the matching HandleChanged method. P3D
		/// events are ignored when no P3D data-link manager is loaded.
		/// </summary>
		private void HandleDrawingFolderEventInfo(DrawingFolderEventInfo info)
		{
			try
			{
				if (info.IsP3D)
				{
					if (P3dDlm == null)
						return;

					bool deleted = P3dDlm.IsDeleted(info.RowId);
					// The identifier flag is true on the P3D side and false on the P&ID side,
					// matching how this file builds identifiers for each source.
					string nodeId = GenerateIdentifierForDrawingOrFolderNode(info.RowId, true);

					if (deleted)
					{
						if (_idToNodeDict.ContainsKey(nodeId))
							DeleteNode(nodeId);
					}
					else
					{
						HandleChangedP3dDrawingFolder(info.RowId);
					}
				}
				else
				{
					bool deleted = PidDlm.IsDeleted(info.RowId);
					string nodeId = GenerateIdentifierForDrawingOrFolderNode(info.RowId, false);

					if (deleted)
					{
						if (_idToNodeDict.ContainsKey(nodeId))
							DeleteNode(nodeId);
					}
					else
					{
						HandleChangedPidDrawingFolder(info.RowId);
					}
				}
			}
			catch (Exception exc)
			{
				Log.Error(exc.Message, exc);
			}
		}

		/// <summary>
		/// Handles three parent/child pairs: pipeline group to segment, segment to inline
		/// instrument or asset, and equipment to nozzle. Other pairs are ignored. In each case
		/// nothing happens unless the parent already has a node in the tree.
		/// </summary>
		private void HandlePidRelationshipEvent(PidRelationshipEventInfo info)
		{
			try
			{
				if (info.ObjType1 == PidObjectType.PipeLineGroup && info.ObjType2 == PidObjectType.PipeLineSegment)
				{
					PlantObjectId segmentPoi = GeneratePlantObjectId(info.RowId2, PlantObjectType.Placed, ClassType.PID);
					string segmentNodeId = GenerateIdentifierForObject(segmentPoi, false);

					PlantObjectId plgPoi = GeneratePlantObjectId(info.RowId1, PlantObjectType.Placed, ClassType.PID);
					string plgNodeId = GenerateIdentifierForPLG(plgPoi, info.DwgId, false);

					// The group identifier includes the drawing id, so only the group node for the
					// drawing named in the event is affected.
					if (!_idToNodeDict.ContainsKey(plgNodeId))
					{
						return;
					}

					// Группа была удалена
					if (PidDlm.IsDeleted(info.RowId1))
					{
						DeleteNode(plgNodeId);
					}
					else
					{
						DataNode plgDataNode = _idToNodeDict[plgNodeId];
						if (plgDataNode.IsExplored)
						{
							List<int> allGroupLineSegments;
							// In CurrentDrawing mode only the segments of the group on this
							// drawing count. For example, a segment joined to the group on another
							// drawing is missing from the list, so its node here is deleted
							// instead of added.
							if (_modelDataSource != TreeDataModelSource.CurrentDrawing)
								allGroupLineSegments = PidPrjMng.GetAllGroupLineSegments(info.RowId1);
							else
								allGroupLineSegments = PidPrjMng.GetGroupLineSegmentsInDrawing(info.RowId1, info.DwgId);

							if (allGroupLineSegments.Contains(info.RowId2))
							{
								// An existing child means the relationship is already shown, so no
								// duplicate is created and no re-sort is needed.
								if (plgDataNode.GetChildNode(segmentNodeId) != null)
									return;

								CreatePipeLineSegmentNode(plgDataNode, segmentNodeId, segmentPoi, true);
								SortPipeLineGroupDataNodeChildren(plgDataNode);
							}
							else
							{
								DeleteNode(segmentNodeId);

								// The group node is removed once its last segment leaves, so an
								// empty group is never left in the tree.
								if (plgDataNode.ChildCount == 0)
									DeleteNode(plgNodeId);
							}
						}
					}
				}
				else if (info.ObjType1 == PidObjectType.PipeLineSegment &&
							(info.ObjType2 == PidObjectType.InlineInstrument || info.ObjType2 == PidObjectType.InlineAsset))
				{
					#region Inline objects

					DataLinksManager dlm = PidDlm;
					PlantObjectId pipelinesegmentPoi = GeneratePlantObjectId(info.RowId1, PlantObjectType.Placed, ClassType.PID);
					string pipelinesegmentNodeId = GenerateIdentifierForObject(pipelinesegmentPoi, false);

					PlantObjectId inlineobjectPoi = GeneratePlantObjectId(info.RowId2, PlantObjectType.Placed, ClassType.PID);
					string inlineobjectNodeId = GenerateIdentifierForObject(inlineobjectPoi, false);

					if (!_idToNodeDict.ContainsKey(pipelinesegmentNodeId))
					{
						return;
					}

					DataNode psdataNode = _idToNodeDict[pipelinesegmentNodeId];

					// Reducers are flagged because GetInlineObjectPLS and the node creators take
					// this flag when they resolve the owning segment.
					bool isReducer = dlm.IsObjectOfType(info.RowId2, "Reducers");
					int inLinePLSPart = PidPrjMng.GetInlineObjectPLS(info.RowId2, isReducer, false);

					// If the inline object is already shown under a segment that no longer owns
					// it, its node is deleted so it can be re-created below. If its parent is not
					// a segment node, that parent is cast to InlineAssetDataNode and used as the
					// container for the rest of this branch.
					if (_idToNodeDict.ContainsKey(inlineobjectNodeId))
					{
						DataNode tmppsDataNode = _idToNodeDict[inlineobjectNodeId].ParentNode;

						if (tmppsDataNode is PipeLineSegmentDataNode)
						{
							PipeLineSegmentDataNode psNode = (PipeLineSegmentDataNode)tmppsDataNode;
							if (inLinePLSPart != (int)psNode.PlantObjectId.RowId)
								DeleteNode(inlineobjectNodeId);
						}
						else
						{
							psdataNode = (InlineAssetDataNode)tmppsDataNode;
						}
					}

					if (psdataNode.IsExplored)
					{
						// check if inline object is still in pipeline, create it if this is the case
						if (PidPrjMng.GetLineAssets(info.RowId1).Contains(info.RowId2) && inLinePLSPart == info.RowId1)
						{
							if (psdataNode.GetChildNode(inlineobjectNodeId) != null)
								return;

							if (inLinePLSPart != info.RowId1)
								return;

							if (info.ObjType2 == PidObjectType.InlineInstrument)
								CreateInlineInstrumentDataNode(psdataNode, inlineobjectNodeId, inlineobjectPoi, isReducer, true);
							else if (info.ObjType2 == PidObjectType.InlineAsset)
								CreateInlineAssetDataNode(psdataNode, inlineobjectNodeId, inlineobjectPoi, isReducer, true);
						}
						else if (psdataNode.HasChild(inlineobjectNodeId))
						{
							DeleteNode(inlineobjectNodeId);
						}
					}

					#endregion
				}
				else if (info.ObjType1 == PidObjectType.Equipment && info.ObjType2 == PidObjectType.Nozzle)
				{
					#region Nozzles

					PlantObjectId equipmentPoi = GeneratePlantObjectId(info.RowId1, PlantObjectType.Placed, ClassType.PID);
					string equipmentNodeId = GenerateIdentifierForObject(equipmentPoi, false);

					PlantObjectId nozzlePoi = GeneratePlantObjectId(info.RowId2, PlantObjectType.Placed, ClassType.PID);
					string nozzleNodeId = GenerateIdentifierForObject(nozzlePoi, false);

					if (!_idToNodeDict.ContainsKey(equipmentNodeId))
					{
						return;
					}

					DataNode equDataNode = _idToNodeDict[equipmentNodeId];

					// -1 is treated as "no owning equipment". In that case nothing is created,
					// although a node shown under different equipment is still removed just below.
					int nozzleEquipment = PidPrjMng.GetNozzleEquipment(info.RowId2);

					if (_idToNodeDict.ContainsKey(nozzleNodeId))
					{
						// Nozzle nodes are expected to sit directly under an equipment node, so
						// the parent is cast without a check.
						EquipmentDataNode equNode = (EquipmentDataNode)_idToNodeDict[nozzleNodeId].ParentNode;
						if (nozzleEquipment != (int)equNode.PlantObjectId.RowId)
							DeleteNode(nozzleNodeId);
					}

					// A nozzle is created only when it is both listed on this equipment and
					// reports this equipment as its owner. Otherwise any existing child node for
					// it is removed.
					if (nozzleEquipment != -1 && equDataNode.IsExplored)
					{
						// check if nozzle is still on equipment, create it if this is the case
						if (PidPrjMng.GetEquipmentNozzles(info.RowId1).Contains(info.RowId2) && nozzleEquipment == info.RowId1)
						{
							if (equDataNode.GetChildNode(nozzleNodeId) == null)
								CreateNozzleDataNode(equDataNode, nozzleNodeId, nozzlePoi, true);
						}
						else if (equDataNode.HasChild(nozzleNodeId))
						{
							DeleteNode(nozzleNodeId);
						}
					}

					#endregion
				}
			}
			catch (System.Exception exc)
			{
				Log.Error(exc.Message, exc);
			}
		}

		/// <summary>
		/// Routes by object type. Pipeline groups and unclassified types get no handling here.
		/// </summary>
		private void HandlePidObjectEvent(PidObjectEventInfo info)
		{
			try
			{
				if (info.ObjType == PidObjectType.PipeLineSegment)
				{
					HandlePipeLineSegment(info);
				}
				else if (info.ObjType == PidObjectType.InlineAsset)
				{
					HandleInlineObject(info, PidObjectType.InlineAsset);
				}
				else if (info.ObjType == PidObjectType.InlineInstrument)
				{
					HandleInlineObject(info, PidObjectType.InlineInstrument);
				}
				else if (info.ObjType == PidObjectType.Equipment)
				{
					HandleEquipment(info);
				}
				else if (info.ObjType == PidObjectType.Nozzle)
				{
					HandleNozzle(info);
				}
			}
			catch (System.Exception exc)
			{
				Log.Error(exc.Message, exc);
			}
		}

		/// <summary>
		/// Routes by object type. Other gets no handling here.
		/// </summary>
		private void HandleP3dObjectEvent(P3dObjectEventInfo info)
		{
			try
			{
				if (info.ObjType == P3dObjectType.PipeRunComponent)
				{
					HandlePipeRunComponent(info);
				}
				else if (info.ObjType == P3dObjectType.Equipment)
				{
					HandleP3dEquipment(info);
				}
				else if (info.ObjType == P3dObjectType.Nozzle)
				{
					HandleP3dNozzle(info);
				}
			}
			catch (System.Exception exc)
			{
				Log.Error(exc.Message, exc);
			}
		}

		private void HandlePipeRunComponent(P3dObjectEventInfo info)
		{
			if (info.ObjType != P3dObjectType.PipeRunComponent)
				return;

			DataLinksManager dlm = P3dDlm;
			PlantObjectId prcPoi = GeneratePlantObjectId(info.RowId, PlantObjectType.Placed, ClassType.P3D);
			string prcNodeId = GenerateIdentifierForObject(prcPoi, true);

			// In these modes the tree shows P3D objects directly. A deleted component loses its
			// node and an existing node is refreshed, but no new component node is created here.
			if (_modelDataSource == TreeDataModelSource.P3d ||
				(_modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingP3D) ||
				_modelDataSource == TreeDataModelSource.Project)
			{
				#region all change is handled in P3D

				if (dlm.IsDeleted(info.RowId))
				{
					if (_idToNodeDict.ContainsKey(prcNodeId))
					{
						DeleteNode(prcNodeId);
					}
				}
				else if (_idToNodeDict.ContainsKey(prcNodeId))
				{
					P3DPartDataNode prcDataNode = (P3DPartDataNode)_idToNodeDict[prcNodeId];
					UpdatePipeRunComponentNode(prcDataNode);
				}

				#endregion
			}
			else
			{
				#region P3D change affects PID

				// In the remaining modes a P3D change only refreshes the linked P&ID node. The
				// link comes from the event, or is resolved through GetP3dObjectLocation when the
				// event carries none.
				PlantObjectId pidPoi = info.CorrespondingPIDObject;
				if (!info.CorrespondingPIDObject.IsValid)
				{
					List<InconsistencyData> inconsistencies;
					GetP3dObjectLocation(prcPoi, P3dObjectType.PipeRunComponent, out pidPoi, out inconsistencies);
				}
				if (!pidPoi.IsValid)
					return;

				string pidNodeId = GenerateIdentifierForObject(pidPoi, false);

				if (!_idToNodeDict.ContainsKey(pidNodeId))
					return;

				DataNode pidDataNode = _idToNodeDict[pidNodeId];

				// Only inline object and segment nodes are refreshed; any other linked node type
				// is left alone.
				if (pidDataNode is InlineAssetDataNode || pidDataNode is InlineInstrumentDataNode)
				{
					InlineObjectDataNode inlineObjNode = (InlineObjectDataNode)pidDataNode;
					UpdateInlineObjectNode(inlineObjNode);
				}
				else if (pidDataNode is PipeLineSegmentDataNode)
				{
					PipeLineSegmentDataNode plsNode = (PipeLineSegmentDataNode)pidDataNode;
					UpdatePipeLineSegmentNode(plsNode);
				}

				#endregion
			}
		}

		/// <summary>
		/// Applies only in the P3D-backed modes; in the others, P3D equipment events are ignored. A
		/// deleted row drops its node, an existing node is refreshed, and a new one is placed under
		/// the equipment group of its parent.
		/// </summary>
		private void HandleP3dEquipment(P3dObjectEventInfo info)
		{
			if (info.ObjType != P3dObjectType.Equipment)
				return;

			DataLinksManager dlm = P3dDlm;
			PlantObjectId equPoi = GeneratePlantObjectId(info.RowId, PlantObjectType.Placed, ClassType.P3D);
			string equNodeId = GenerateIdentifierForObject(equPoi, true);

			if (_modelDataSource == TreeDataModelSource.P3d ||
				(_modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingP3D) ||
				_modelDataSource == TreeDataModelSource.Project)
			{
				#region all change is handled in P3D

				if (dlm.IsDeleted(info.RowId))
				{
					if (_idToNodeDict.ContainsKey(equNodeId))
					{
						DeleteNode(equNodeId);
					}
				}
				else if (_idToNodeDict.ContainsKey(equNodeId))
				{
					P3DEquipmentDataNode equDataNode = _idToNodeDict[equNodeId] as P3DEquipmentDataNode;

					if (equDataNode != null)
						UpdateP3dEquipmentNode(equDataNode);
				}
				else
				{
					DataNode parentDataNode = null;
					// The parent is the drawing node when drawings are shown and the event names a
					// drawing, otherwise the root. With drawings shown but DwgId -1 or no loaded
					// drawing node, the event is dropped.
					if (ShowDrawingsInModel)
					{
						if (info.DwgId != -1)
						{
							string parentNodeId = GenerateIdentifierForDrawingOrFolderNode(info.DwgId, true);
							if (_idToNodeDict.ContainsKey(parentNodeId))
								parentDataNode = _idToNodeDict[parentNodeId];
						}
					}
					else
					{
						parentDataNode = _rootNode;
					}

					if (parentDataNode == null)
						return;

					if (parentDataNode.IsExplored)
					{
						string eqGroupNodeId = GenerateIdentifierForEquipmentGroup(parentDataNode);
						DataNode equGroupDataNode = parentDataNode.GetChildNode(eqGroupNodeId);

						// The equipment group is created on demand, so the first equipment under a
						// parent also creates its group.
						if(equGroupDataNode == null)
							equGroupDataNode = CreateEquipmentGroupDataNode(parentDataNode, true);

						P3DEquipmentDataNode equDataNode = equGroupDataNode.GetChildNode(equNodeId) as P3DEquipmentDataNode;
						if(equDataNode != null)
							UpdateP3dEquipmentNode(equDataNode);
						else
							CreateP3dEquipmentDataNode(equGroupDataNode, equNodeId, equPoi, true);
					}
					else
					{
						// An unexplored parent is explored as a whole instead of getting a single
						// node added.
						parentDataNode.Explore();
					}
				}

				#endregion
			}
		}

		/// <summary>
		/// Handles nozzle deletion, refresh, creation and moves between equipment, but only in the
		/// P3D-backed modes. Unlike the sibling handlers, it does not check info.ObjType.
		/// </summary>
		private void HandleP3dNozzle(P3dObjectEventInfo info)
		{
			DataLinksManager dlm = P3dDlm;
			if (dlm == null)
				return;

			PlantObjectId nozzlePoi = GeneratePlantObjectId(info.RowId, PlantObjectType.Placed, ClassType.P3D);
			string nozzleNodeId = GenerateIdentifierForObject(nozzlePoi, true);

			if (_modelDataSource == TreeDataModelSource.P3d ||
				(_modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingP3D) ||
				_modelDataSource == TreeDataModelSource.Project)
			{
				if (dlm.IsDeleted(info.RowId))
				{
					if (_idToNodeDict.ContainsKey(nozzleNodeId))
					{
						DeleteNode(nozzleNodeId);
					}
				}
				else
				{
					int nozzleEquipment = P3dPrjMng.GetNozzleEquipment(info.RowId);

					if (_idToNodeDict.ContainsKey(nozzleNodeId))
					{
						P3DNozzleDataNode nozzleDataNode = (P3DNozzleDataNode)_idToNodeDict[nozzleNodeId];

						// handled marks the case where the nozzle was re-created under its new
						// equipment. For example, a nozzle moved from equipment 3 to equipment 5,
						// whose node is explored, loses its node under 3 and gets a new one under
						// 5.
						bool handled = false;
						P3DEquipmentDataNode existingEquDataNode = (P3DEquipmentDataNode)nozzleDataNode.ParentNode;
						if (nozzleEquipment != (int)existingEquDataNode.PlantObjectId.RowId)
						{
							DeleteNode(nozzleNodeId);

							if (nozzleEquipment != -1)
							{
								PlantObjectId equPoi = GeneratePlantObjectId(nozzleEquipment, PlantObjectType.Placed, ClassType.P3D);
								string equNodeId = GenerateIdentifierForObject(equPoi, true);

								if (_idToNodeDict.ContainsKey(equNodeId))
								{
									DataNode equDataNode = _idToNodeDict[equNodeId];
									if (equDataNode.IsExplored)
									{
										CreateP3dNozzleDataNode(equDataNode, nozzleNodeId, nozzlePoi, true);
										handled = true;
									}
								}
							}
						}

						// If the node was not re-created, UpdateP3dNozzleNode runs on the node
						// object found at the start.
						if (!handled)
							UpdateP3dNozzleNode(nozzleDataNode);
					}
					else
					{
						// A nozzle without a node can only be added when its owning equipment node
						// exists and is explored; otherwise the event is dropped silently.
						if (nozzleEquipment != -1)
						{
							PlantObjectId equPoi = GeneratePlantObjectId(nozzleEquipment, PlantObjectType.Placed, ClassType.P3D);
							string equNodeId = GenerateIdentifierForObject(equPoi, true);

							if (!_idToNodeDict.ContainsKey(equNodeId))
								return;

							DataNode equDataNode = _idToNodeDict[equNodeId];
							if (!equDataNode.IsExplored)
								return;

							P3DNozzleDataNode nozzleDataNode = equDataNode.GetChildNode(nozzleNodeId) as P3DNozzleDataNode;
							if (nozzleDataNode != null)
								UpdateP3dNozzleNode(nozzleDataNode);
							else
								CreateP3dNozzleDataNode(equDataNode, nozzleNodeId, nozzlePoi, true);
						}
						else
						{
							// A new nozzle that reports no owning equipment (-1) is only logged.
							Log.Error("[HandleP3dNozzle] - Equipment not found for " + info.RowId);
						}
					}
				}
			}
		}

		#endregion

		#region Nodes

		/// <summary>
		/// Re-applies filtering first and stops if the node is no longer valid. The name and
		/// location are then recomputed, and each change event is raised only when its value
		/// differs. The inconsistency list is replaced every time without raising an event.
		/// </summary>
		private void UpdatePipeRunComponentNode(P3DPartDataNode dataNode)
		{
			CheckObjectFilteredStatus(dataNode);
			if (!IsNodeValid(dataNode))
			{
				return;
			}

			string partName = CreatePartName(dataNode.PlantObjectId);
			if (dataNode.Name != partName)
			{
				dataNode.Name = partName;
				RaiseNameChangedEvent(dataNode);
			}

			PlantObjectId parentPoi;
			List<InconsistencyData> parentInconsistencies;
			ObjectLocation location = GetP3dObjectLocation(dataNode.PlantObjectId, P3dObjectType.PipeRunComponent, out parentPoi, out parentInconsistencies);
			dataNode.Inconsistencies = parentInconsistencies;
			if (location != dataNode.ObjectLocation)
			{
				dataNode.ObjectLocation = location;
				RaiseObjectLocationChangedEvent(dataNode);
			}
		}

		/// <summary>
		/// Same refresh as for pipe run components, but using the line group location.
		/// </summary>
		private void UpdateP3dLineGroupNode(P3DLineGroupDataNode dataNode)
		{
			CheckObjectFilteredStatus(dataNode);
			if (!IsNodeValid(dataNode))
			{
				return;
			}

			string partName = CreatePartName(dataNode.PlantObjectId);
			// The current name is upper-cased before comparing. For example, a node named "abc"
			// with part name "ABC" counts as unchanged and is not renamed.
			if (!dataNode.Name.ToUpper().Equals(partName))
			{
				dataNode.Name = partName;
				RaiseNameChangedEvent(dataNode);
			}

			PlantObjectId parentPoi;
			List<InconsistencyData> parentInconsistencies;
			ObjectLocation location = GetP3dObjectLocation(dataNode.PlantObjectId, P3dObjectType.P3DLineGroup, out parentPoi, out parentInconsistencies);
			dataNode.Inconsistencies = parentInconsistencies;
			if (location != dataNode.ObjectLocation)
			{
				dataNode.ObjectLocation = location;
				RaiseObjectLocationChangedEvent(dataNode);
			}
		}

		/// <summary>
		/// In the P3D-backed modes a line group can have one node per drawing in info.DwgIds, and
		/// each is deleted or refreshed. Otherwise the linked P&amp;ID object is resolved through
		/// GetP3dObjectLocation and must be a pipeline group before its nodes are refreshed.
		/// </summary>
		private void HandleP3dLineGroupEvent(P3dLineGroupEventInfo info)
		{
			try
			{
				DataLinksManager dlm = P3dDlm;
				PlantObjectId plgPoi = GeneratePlantObjectId(info.RowId, PlantObjectType.Placed, ClassType.P3D);
				string plgNodeId;

				if (_modelDataSource == TreeDataModelSource.P3d ||
					(_modelDataSource == TreeDataModelSource.CurrentDrawing && IsCurrentDrawingP3D) ||
					_modelDataSource == TreeDataModelSource.Project)
				{
					#region all change is handled in P3D

					if (dlm.IsDeleted(info.RowId))
					{
						// Because group identifiers include the drawing id, deletion has to visit
						// every drawing listed in the event.
						foreach (int dwgId in info.DwgIds)
						{
							plgNodeId = GenerateIdentifierForPLG(plgPoi, dwgId, true);

							if (_idToNodeDict.ContainsKey(plgNodeId))
							{
								DeleteNode(plgNodeId);
							}
						}
					}
					else
					{
						foreach (int dwgId in info.DwgIds)
						{
							plgNodeId = GenerateIdentifierForPLG(plgPoi, dwgId, true);

							if (_idToNodeDict.ContainsKey(plgNodeId))
							{
								P3DLineGroupDataNode plgDataNode = (P3DLineGroupDataNode)_idToNodeDict[plgNodeId];
								UpdateP3dLineGroupNode(plgDataNode);
							}
						}
					}

					#endregion
				}
				else
				{
					#region P3D change affects PID

					PlantObjectId pidPoi;
					List<InconsistencyData> inconsistencies;
					GetP3dObjectLocation(plgPoi, P3dObjectType.P3DLineGroup, out pidPoi, out inconsistencies);
					if (!pidPoi.IsValid)
						return;

					if (!PidPrjMng.IsObjectOfType(pidPoi, "PipeLineGroup"))
						return;

					// The P&ID group may appear on several drawings, and each drawing with a
					// loaded node for it gets refreshed.
					List<int> drawingIds = PidPrjMng.GetPipeLineGroupDrawings((int)pidPoi.RowId);
					foreach (int dwgId in drawingIds)
					{
						plgNodeId = GenerateIdentifierForPLG(pidPoi, dwgId, false);

						if (!_idToNodeDict.ContainsKey(plgNodeId))
							continue;

						// The as-cast skips a node under this identifier that is not a
						// PipeLineGroupDataNode, instead of throwing.
						PipeLineGroupDataNode pipeDataNode = _idToNodeDict[plgNodeId] as PipeLineGroupDataNode;

						if (pipeDataNode != null)
							UpdatePipeLineGroupNode(pipeDataNode);
					}

					#endregion
				}
			}
			catch (System.Exception exc)
			{
				Log.Error(exc.Message, exc);
			}
		}

		#endregion
	}
}
