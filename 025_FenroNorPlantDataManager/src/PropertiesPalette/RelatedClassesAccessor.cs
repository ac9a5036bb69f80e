/*
 * Finds the plant objects related to given objects for one named related class by walking
 * relationships in the project part's database. The list overload picks a per-class collector from
 * the class name, runs it once per input id, and merges and deduplicates the results. It also
 * records which related ids came from which input id. Each collector pairs a list method, which
 * wraps the found ids, with a single-id method that filters relationships by relationship name, by
 * both roles and, for some classes, by class type. The single-id overload wraps one PlantObjectId
 * and unwraps the merged result. Every query goes through the ProjectPartManager passed to the
 * constructor.
 */
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;
using log4net;
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    class RelatedClassesAccessor : IRelatedObjectsAccessor
    {
        /// <summary>
        /// Supplies the database for every relationship and class-type query; its PartType also
        /// decides the class name used for nozzles.
        /// </summary>
        private ProjectPartManager _prjPartMng = null;

        private static ILog Log { get { return LogHelper.Log(); } }

        public RelatedClassesAccessor(ProjectPartManager prjPartMng)
        {
            _prjPartMng = prjPartMng;
        }

        /// <summary>
        /// Wraps objId in a one-element list, calls the list overload, and unwraps each returned id
        /// back to its PlantObjectId. The result stays null rather than empty when no related id
        /// comes back. relatedIdsPerBaseId is passed through unchanged from the list overload.
        /// </summary>
        public List<PlantObjectId> GetRelatedObjects(PlantObjectId objId, string relatedClassName,
            out Dictionary<IObjectId, List<IObjectId>> relatedIdsPerBaseId)
        {
            relatedIdsPerBaseId = null;
            List<PlantObjectId> plantObjectIdList = null;
            List<PropertiesPaletteObjectId> relList = new List<PropertiesPaletteObjectId>();
            PropertiesPaletteObjectId ppObjId = new PropertiesPaletteObjectId(objId);
            relList.Add(ppObjId);
            List<IObjectId> ppRelIdList = this.GetRelatedObjects(relList.ToIObjectIds(), relatedClassName, out relatedIdsPerBaseId);
            if (ppRelIdList != null)
            {
                foreach (var id in ppRelIdList)
                {
                    if (plantObjectIdList == null)
                    {
                        plantObjectIdList = new List<PlantObjectId>();
                    }
                    // The cast expects each returned id to be a PropertiesPaletteObjectId.
                    PropertiesPaletteObjectId plantId = (PropertiesPaletteObjectId)id;
                    plantObjectIdList.Add(plantId.Id);
                }
            }
            return plantObjectIdList;
        }

        /// <summary>
        /// Class names are compared case-sensitively. An unrecognized name adds nothing, and
        /// relatedIdsPerBaseId then stays null. Each input id is resolved on its own so its related
        /// ids can be recorded under it.
        /// </summary>
        public List<IObjectId> GetRelatedObjects(List<IObjectId> idList, string relatedClassName, 
            out Dictionary<IObjectId, List<IObjectId>> relatedIdsPerBaseId)
        {
            relatedIdsPerBaseId = null;
            List<IObjectId> retVal = null;
            //get the PlantObjectId list of idList
            List<PropertiesPaletteObjectId> objList = new List<PropertiesPaletteObjectId>();
            // Each id goes into its own one-element list because the collectors take lists.
            foreach (PropertiesPaletteObjectId id in idList.ToPlantObjectIds())
            {
                List<PropertiesPaletteObjectId> oneIdList = new List<PropertiesPaletteObjectId>();
                oneIdList.Add(id);
                List<PropertiesPaletteObjectId> relatedObjIds = new List<PropertiesPaletteObjectId>();
                // The singular and the plural nozzle name both select the same collector.
                if (string.Equals(relatedClassName, "Nozzles")
                    || string.Equals(relatedClassName, "Nozzle"))
                {
                    relatedObjIds = this.GetRelatedNozzles(oneIdList);
                }
                else if (string.Equals(relatedClassName, "Equipment"))
                {
                    relatedObjIds = this.GetRelatedEquipments(oneIdList);
                }
                else if (string.Equals(relatedClassName, "PipeLines"))
                {
                    relatedObjIds = this.GetRelatedLines(oneIdList, "PipeLines");
                }
                else if (string.Equals(relatedClassName, "SignalLines"))
                {
                    relatedObjIds = this.GetRelatedLines(oneIdList, "SignalLines");
                }
                else if (string.Equals(relatedClassName, "PipeLineGroup"))
                {
                    // Line groups need the group class for the final filter and the line class for
                    // finding lines connected to non-line inputs.
                    relatedObjIds = this.GetRelatedLineGroups(oneIdList, "PipeLineGroup", "PipeLines");
                }
                else if (string.Equals(relatedClassName, "SignalLineGroup"))
                {
                    relatedObjIds = this.GetRelatedLineGroups(oneIdList, "SignalLineGroup", "SignalLines");
                }
                else if (string.Equals(relatedClassName, "Actuators"))
                {
                    relatedObjIds = this.GetRelatedActuators(oneIdList);
                }
                else if (string.Equals(relatedClassName, "ControlValve"))
                {
                    relatedObjIds = this.GetRelatedControlValves(oneIdList, true);
                }
                else if (string.Equals(relatedClassName, "P3dLineGroup"))
                {
                    relatedObjIds = this.GetRelatedP3dLineGroups(oneIdList);
                }

                // An input id with no related objects gets no dictionary entry, and the dictionary
                // is created only when the first id with related objects appears.
                if (relatedObjIds != null && relatedObjIds.Count > 0)
                {
                    objList.AddRange(relatedObjIds);
                    //Make the object list distinct
                    objList = objList.Distinct().ToList();

                    if (relatedIdsPerBaseId == null)
                    {
                        relatedIdsPerBaseId = new Dictionary<IObjectId, List<IObjectId>>();
                    }
                    // Each base id maps to its own related ids, taken before merging. For example,
                    // bases A and B that are both related to X give A→[X] and B→[X], while the
                    // merged list is passed through Distinct after every addition.
                    relatedIdsPerBaseId[id] = relatedObjIds.ToIObjectIds();
                }
            }
            if (objList != null)
            {
                retVal = objList.ToIObjectIds();
            }
            else
            {
                retVal = null;
            }
            return retVal;
        }

        /// <summary>
        /// Collects the P3D line groups found by GetRelatedP3dLineGroup for each input object and
        /// wraps each found id.
        /// </summary>
        private List<PropertiesPaletteObjectId> GetRelatedP3dLineGroups(List<PropertiesPaletteObjectId> idList)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();
            foreach(PropertiesPaletteObjectId asset in idList)
            {
                List<PlantObjectId> relatedObjIds = this.GetRelatedP3dLineGroup(asset.Id);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Queries relationships in any role and keeps only P3dLineGroupPartRelationship entries
        /// where the input is the Part and the related object is the LineGroup.
        /// </summary>
        private List<PlantObjectId> GetRelatedP3dLineGroup(PlantObjectId id)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();

            var lstRelationships = _prjPartMng.Database.GetRelationships(
                id, RelationshipRole.Any, false);
            foreach (var rel in lstRelationships)
            {
                if (rel.RelationshipName == "P3dLineGroupPartRelationship"
                    && rel.MainObjectRole == "Part" && rel.RelatedObjectRole == "LineGroup")
                {
                    relatedObjIds.Add(rel.RelatedPlantObjectId);
                }
            }

            return relatedObjIds;
        }

        /// <summary>
        /// Collects the control valves found by the single-id overload for each input id and wraps
        /// each found id.
        /// </summary>
        private List<PropertiesPaletteObjectId> GetRelatedControlValves(List<PropertiesPaletteObjectId> idList, bool v)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();
            foreach (PropertiesPaletteObjectId asset in idList)
            {
                List<PlantObjectId> relatedObjIds = this.GetRelatedControlValves(asset.Id);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// This is the reverse of the actuator lookup. The input plays the NonEngineering role of
        /// an AssetNonEngineeringRelationship and the related Asset is returned, with relationships
        /// queried in any role.
        /// </summary>
        private List<PlantObjectId> GetRelatedControlValves(PlantObjectId id)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();

            var lstRelationships = _prjPartMng.Database.GetRelationships(
                id, RelationshipRole.Any, false);
            foreach (var rel in lstRelationships)
            {
                if (rel.RelationshipName == "AssetNonEngineeringRelationship"
                    && rel.MainObjectRole == "NonEngineering" && rel.RelatedObjectRole == "Asset")
                {
                    relatedObjIds.Add(rel.RelatedPlantObjectId);
                }
            }

            return relatedObjIds;
        }

        private List<PropertiesPaletteObjectId> GetRelatedActuators(List<PropertiesPaletteObjectId> idList)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();
            foreach (PropertiesPaletteObjectId asset in idList)
            {
                List<PlantObjectId> relatedObjIds = this.GetRelatedActuators(asset.Id);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// The input is the Asset and the related NonEngineering object is returned. Only
        /// relationships in which the input holds the main role are queried.
        /// </summary>
        private List<PlantObjectId> GetRelatedActuators(PlantObjectId id)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();

            var lstRelationships = _prjPartMng.Database.GetRelationships(
                id, RelationshipRole.Main, false);
            foreach (var rel in lstRelationships)
            {
                if (rel.RelationshipName == "AssetNonEngineeringRelationship"
                    && rel.MainObjectRole == "Asset" && rel.RelatedObjectRole == "NonEngineering")
                {
                    relatedObjIds.Add(rel.RelatedPlantObjectId);
                }
            }

            return relatedObjIds;
        }

        /// <summary>
        /// Resolves line groups in two steps, first lines and then each line's groups. An input of
        /// class Lines is used as it is; any other input is treated as an asset and replaced by its
        /// connected lines of lineClass. For example, a pump passed with PipeLineGroup and
        /// PipeLines is replaced by its connected PipeLines lines, and those lines' PipeLineGroup
        /// groups are returned.
        /// </summary>
        private List<PropertiesPaletteObjectId> GetRelatedLineGroups(List<PropertiesPaletteObjectId> idList,
            string lineGroupClass,string lineClass)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();

            List<PlantObjectId> lineIdList = new List<PlantObjectId>();
            foreach(PropertiesPaletteObjectId assetId in idList)
            {
                if (_prjPartMng.Database.IsObjectOfClassType(assetId.Id, "Lines"))
                {
                    lineIdList.Add(assetId.Id);
                }
                else
                {
                    //Take all lines connected to this asset.
                    //Based on the matching line class, line group will be retrieved.
                    List<PlantObjectId> lines = this.GetRelatedLinesForAsset(assetId.Id, lineClass);
                    lineIdList.AddRange(lines);
                }
            }

            // Groups found through different lines are merged into one list.
            foreach (PlantObjectId lineId in lineIdList)
            {
                List<PlantObjectId> relatedObjIds = this.GetLineGroups(lineId, lineGroupClass);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Accepts either a pipe or a signal group relationship and then keeps only related objects
        /// of lineGroupClass. For example, a pipe line asked for SignalLineGroup yields nothing.
        /// </summary>
        private List<PlantObjectId> GetLineGroups(PlantObjectId lineId, string lineGroupClass)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();

            var lstRelationships = _prjPartMng.Database.GetRelationships(
                lineId, RelationshipRole.Any, false);
            foreach (var rel in lstRelationships)
            {
                if ((rel.RelationshipName == "PipeLineGroupRelationship"
                    && rel.MainObjectRole == "PipeLine" && rel.RelatedObjectRole == "PipeLineGroup")
                    || (rel.RelationshipName == "SignalLineGroupRelationship"
                    && rel.MainObjectRole == "SignalLine" && rel.RelatedObjectRole == "SignalLineGroup"))
                {
                    //Check if the class type is matching
                    if (_prjPartMng.Database.IsObjectOfClassType(rel.RelatedPlantObjectId, lineGroupClass))
                    {
                        relatedObjIds.Add(rel.RelatedPlantObjectId);
                    }
                }
            }

            return relatedObjIds;
        }

        /// <summary>
        /// For each input asset, collects its connected lines of lineClass and wraps each found id.
        /// </summary>
        private List<PropertiesPaletteObjectId> GetRelatedLines(List<PropertiesPaletteObjectId> idList, 
            string lineClass)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();
            foreach (PropertiesPaletteObjectId asset in idList)
            {
                List<PlantObjectId> relatedObjIds = this.GetRelatedLinesForAsset(asset.Id, lineClass);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// An asset can start a line, sit inline on it, or end it, and all three relationships
        /// count, each with the asset in the Asset role and the line in the Line role. The class
        /// check then separates pipe lines from signal lines.
        /// </summary>
        private List<PlantObjectId> GetRelatedLinesForAsset(PlantObjectId assetId, string lineClass)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();

            var lstRelationships = _prjPartMng.Database.GetRelationships(
                assetId, RelationshipRole.Any, false);
            foreach (var rel in lstRelationships)
            {
                if ((rel.RelationshipName == "LineStartAsset"
                    && rel.MainObjectRole == "Asset" && rel.RelatedObjectRole == "Line")
                    || (rel.RelationshipName == "LineInlineAsset"
                    && rel.MainObjectRole == "Asset" && rel.RelatedObjectRole == "Line")
                    || (rel.RelationshipName == "LineEndAsset"
                    && rel.MainObjectRole == "Asset" && rel.RelatedObjectRole == "Line"))
                {//The Role is asset and Line
                    //Check if the class type is matching
                    if (_prjPartMng.Database.IsObjectOfClassType(rel.RelatedPlantObjectId, lineClass))
                    {
                        relatedObjIds.Add(rel.RelatedPlantObjectId);
                    }
                }
            }

            return relatedObjIds;
        }

        /// <summary>
        /// Treats each input as a nozzle and collects its owning equipment.
        /// </summary>
        private List<PropertiesPaletteObjectId> GetRelatedEquipments(List<PropertiesPaletteObjectId> idList)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();
            foreach (PropertiesPaletteObjectId nozzle in idList)
            {
                List<PlantObjectId> relatedObjIds = this.GetRelatedEquipmentsForNozzle(nozzle.Id);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// The nozzle is the Owned side of AssetOwnership and the Owner is returned. No class check
        /// is made, so an owner of any class counts.
        /// </summary>
        private List<PlantObjectId> GetRelatedEquipmentsForNozzle(PlantObjectId nozzleId)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();

            var lstRelationships = _prjPartMng.Database.GetRelationships(
                nozzleId, RelationshipRole.Any, false);
            foreach (var rel in lstRelationships)
            {
                if (rel.RelationshipName == "AssetOwnership"
                    && rel.MainObjectRole == "Owned" && rel.RelatedObjectRole == "Owner")
                {
                    relatedObjIds.Add(rel.RelatedPlantObjectId);
                }
            }

            return relatedObjIds;
        }

        /// <summary>
        /// Treats each input as equipment and collects the nozzles it owns.
        /// </summary>
        private List<PropertiesPaletteObjectId> GetRelatedNozzles(List<PropertiesPaletteObjectId> idList)
        {
            List<PropertiesPaletteObjectId> retVal = new List<PropertiesPaletteObjectId>();
            foreach (PropertiesPaletteObjectId equipment in idList)
            {
                List<PlantObjectId> relatedObjIds = this.GetRelatedNozzlesForEquipment(equipment.Id);
                if (relatedObjIds != null)
                {
                    foreach (PlantObjectId id in relatedObjIds)
                    {
                        if (!retVal.Contains(id))
                        {
                            retVal.Add(new PropertiesPaletteObjectId(id));
                        }
                    }
                }
            }
            return retVal;
        }

        private List<PlantObjectId> GetRelatedNozzlesForEquipment(PlantObjectId id)
        {
            List<PlantObjectId> relatedObjIds = new List<PlantObjectId>();
            // The nozzle class name depends on the part type: "Nozzle" when PartType is Unknown,
            // otherwise "Nozzles".
            string className = this._prjPartMng.PartType == ProjectPartType.Unknown ? "Nozzle" : "Nozzles";
            // Only relationships in which the equipment holds the main role are queried. Owned
            // objects of any class other than the nozzle class are dropped.
            var lstRelationships = _prjPartMng.Database.GetRelationships(
                id, RelationshipRole.Main, false);
            foreach (var rel in lstRelationships)
            {
                if (rel.RelationshipName == "AssetOwnership"
                    && rel.MainObjectRole == "Owner" && rel.RelatedObjectRole == "Owned"
                    && this._prjPartMng.Database.IsObjectOfClassType(rel.RelatedPlantObjectId, className))
                {
                    relatedObjIds.Add(rel.RelatedPlantObjectId);
                }
            }
            return relatedObjIds;
        }

    }
}
