/*
 * Keeps a two-way index between plant object ids and their tags, loaded lazily from the database.
 * IdToTagDict gives each object one tag, and TagToIdDict gives each tag the list of objects that
 * carry it. Reading either property while its field is null rebuilds both maps through
 * InitializeTagRegistry, and Refresh clears both fields so the next read reloads them.
 * UpdateRegistryEntry and IsTagUnique both run a nozzle's tag through TagUtils.AssembleNozzleTag
 * with its owner's id. A tag mapped to more than one id counts as a conflict.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.ElriTor.Tag
{
    public class ObjectsTagRegistry
    {
        #region private fields
        private readonly IDatabase_ _database;
        /// <summary>
        /// Both stay null until first read and are reset by Refresh; InitializeTagRegistry adds
        /// each id to a tag's list at most once.
        /// </summary>
        private MultiValueDictionary<string, PlantObjectId> _tagToIdDict;
        private Dictionary<PlantObjectId, string> _idToTagDict;
        #endregion

        #region properties
        private static ILog Log => LogHelper.Log();
        #endregion

        public ObjectsTagRegistry(IDatabase_ database)
        {
            _database = database;
            _tagToIdDict = null;
            _idToTagDict = null;
        }

        /// <summary>
        /// An empty or incomplete tag removes the object from its old tag's list, and drops the tag
        /// key once the list is empty, but keeps the IdToTagDict entry. A complete tag on a nozzle
        /// is first passed through AssembleNozzleTag; if the owner id is invalid, nothing changes.
        /// Otherwise the object moves from its old tag's list to the new one, or is added to both
        /// maps if it had no entry.
        /// </summary>
        private void UpdateRegistryEntry(PlantObjectId objId, string newValue)
        {
            if (string.IsNullOrEmpty(newValue) || !TagUtils.IsComplete(newValue))
            {
                if (IdToTagDict.ContainsKey(objId))
                {
                    var oldTag = IdToTagDict[objId];
                    if (TagToIdDict.ContainsKey(oldTag) && TagToIdDict[oldTag] != null && TagToIdDict[oldTag].Count > 0)
                    {
                        if (TagToIdDict[oldTag].Contains(objId))
                        {
                            TagToIdDict[oldTag].Remove(objId);
                        }

                        if (TagToIdDict[oldTag].Count == 0)
                        {
                            TagToIdDict.Remove(oldTag);
                        }
                    }
                }
            }
            else
            {
                if (_database.IsNozzle(objId))
                {
                    PlantObjectId nozzleOwnerObjId = _database.GetNozzleOwner(objId);
                    if (nozzleOwnerObjId.IsValid)
                    {
                        newValue = TagUtils.AssembleNozzleTag(newValue, nozzleOwnerObjId);
                    }
                    else
                    {
                        return;
                    }
                }


                if (IdToTagDict.ContainsKey(objId))
                {
                    var oldTag = IdToTagDict[objId];
                    IdToTagDict[objId] = newValue;
                    if (TagToIdDict.ContainsKey(oldTag) && TagToIdDict[oldTag] != null && TagToIdDict[oldTag].Count > 0)
                    {
                        if (TagToIdDict[oldTag].Contains(objId))
                        {
                            TagToIdDict[oldTag].Remove(objId);
                        }

                        if (TagToIdDict[oldTag].Count == 0)
                        {
                            TagToIdDict.Remove(oldTag);
                        }
                    }

                    TagToIdDict.Add(newValue, objId);

                }
                else
                {
                    IdToTagDict.Add(objId, newValue);
                    TagToIdDict.Add(newValue, objId);
                }
            }
        }

        /// <summary>
        /// Only discards the cached maps; the database is read again on the next access to either
        /// property.
        /// </summary>
        public void Refresh()
        {
            try
            {
                _tagToIdDict = null;
                _idToTagDict = null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Empty or incomplete tags always count as unique. A nozzle with a valid owner is checked
        /// under its assembled tag, and one with an invalid owner under its raw tag. With
        /// TagToIdDict["T1"] = [A], IsTagUnique(A, "T1") is true and IsTagUnique(B, "T1") is false;
        /// two holders make it false for every id.
        /// </summary>
        public bool IsTagUnique(PlantObjectId objId, string tagValue)
        {
            if (string.IsNullOrEmpty(tagValue) || !TagUtils.IsComplete(tagValue))
            {
                return true;
            }

            if (_database.IsNozzle(objId))
            {
                PlantObjectId nozzleOwnerObjId = _database.GetNozzleOwner(objId);
                if (nozzleOwnerObjId.IsValid)
                {
                    tagValue = TagUtils.AssembleNozzleTag(tagValue, nozzleOwnerObjId);
                }
            }

            if (TagToIdDict.ContainsKey(tagValue) && TagToIdDict[tagValue] != null &&
                TagToIdDict[tagValue].Count > 0)
            {
                if (TagToIdDict[tagValue].Count > 1)
                {
                    return false;
                }

                if (TagToIdDict[tagValue][0] != objId)
                {
                    return false;
                }
            }

            return true;
        }

        public bool HasTagConflicts()
        {
            foreach (KeyValuePair<string, List<PlantObjectId>> item in TagToIdDict)
            {
                if (item.Value != null && item.Value.Count > 1)
                {
                    return true;
                }
            }
            return false;
        }

        #region properties

        /// <summary>
        /// The first read of either property loads both maps, because InitializeTagRegistry fills
        /// both fields; the other property then finds its field set and skips loading.
        /// </summary>
        public MultiValueDictionary<string, PlantObjectId> TagToIdDict
        {
            get
            {
                if (_tagToIdDict == null)
                {
                    _tagToIdDict = new MultiValueDictionary<string, PlantObjectId>();
                    InitializeTagRegistry();
                }
                return _tagToIdDict;
            }
        }

        public Dictionary<PlantObjectId, string> IdToTagDict
        {
            get
            {
                if (_idToTagDict == null)
                {
                    _idToTagDict = new Dictionary<PlantObjectId, string>();
                    InitializeTagRegistry();
                }
                return _idToTagDict;
            }
        }

        #endregion

        private void InitializeTagRegistry()
        {
            if (_tagToIdDict == null)
            {
                _tagToIdDict = new MultiValueDictionary<string, PlantObjectId>();
            }
            else
            {
                _tagToIdDict.Clear();
            }

            if (_idToTagDict == null)
            {
                _idToTagDict = new Dictionary<PlantObjectId, string>();
            }
            else
            {
                _idToTagDict.Clear();
            }

            // The database result is keyed by tag with the id as value. It is inverted into
            // id-to-tag, so when one id appears under several tags, the last one enumerated wins.
            var allIdToTagDict = _database.GetPlacedObjectsRegistryTags();

            if (allIdToTagDict != null)
            {
                foreach (KeyValuePair<string, PlantObjectId> item in allIdToTagDict)
                {
                    _idToTagDict[item.Value] = item.Key;
                }
            }

            // The reverse map is built from the id map alone, so each id sits under exactly one
            // tag, and a tag's list gathers every id that shares it.
            foreach (KeyValuePair<PlantObjectId, string> item in _idToTagDict)
            {
                if (_tagToIdDict.ContainsKey(item.Value))
                {
                    if (!_tagToIdDict[item.Value].Contains(item.Key))
                    {
                        _tagToIdDict.Add(item.Value, item.Key);
                    }
                }
                else
                {
                    _tagToIdDict.Add(item.Value, item.Key);
                }
            }
        }
    }
}
