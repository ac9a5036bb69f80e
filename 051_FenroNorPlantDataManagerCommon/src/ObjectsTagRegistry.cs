/*
 * Keeps two in-memory maps between plant object ids and their tag strings and answers tag
 * uniqueness and conflict queries from them. The maps are built lazily from the database's
 * placed-object registry tags plus the change manager's pending data-cache tag changes. Either map
 * property rebuilds both through InitializeTagRegistry when its backing field is null, so
 * RefreshData only discards them and the next access reloads. The change manager's
 * DataChangesEvent keeps the maps in step with tag edits, deletions and additions through
 * UpdateRegistryEntry. When UniquenessService is set, the query methods forward to it, and the
 * event handler also passes it each distinct changed id, while still updating the local maps.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantDataManagerCommon
{
  public class ObjectsTagRegistry
  {
    IProjectPartChangesManager _prjPartChangesMng = null;
    /// <summary>
    /// Maps each tag to every id that claims it, so a list with two or more ids marks a conflict;
    /// null means the maps must be rebuilt on next access.
    /// </summary>
    MultiValueDictionary<string, PlantObjectId> _tagToIdDict = null;
    /// <summary>
    /// Holds each id's single current tag and is the source from which InitializeTagRegistry
    /// derives the tag-to-id map.
    /// </summary>
    Dictionary<PlantObjectId, string> _idToTagDict = null;

    IDatabase_ _database = null;

    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    /// <summary>
    /// Optional centralized tag-uniqueness service (AC-P2B-003). When set, all uniqueness
    /// queries and change-events are forwarded to it; when null the registry falls back to
    /// its standalone, in-memory implementation.
    /// </summary>
    public ITagUniquenessService UniquenessService { get; set; }

    /// <summary>
    /// Subscribes to the change manager before anything else can use the registry; a null manager
    /// makes the subscription throw, and the exception is logged and rethrown. The maps stay null
    /// so the first query loads them.
    /// </summary>
    public ObjectsTagRegistry(IDatabase_ database, IProjectPartChangesManager prjPartChangesMng)
    {
      try
      {
        this._database = database;
        this._prjPartChangesMng = prjPartChangesMng;
        this._prjPartChangesMng.DataChangesEvent += 
          new EventHandler<PlantObjectChangesEventArgs>(OnDataChangesEvent);
        this._tagToIdDict = null;
        this._idToTagDict = null;
      }
      catch (Exception Ex)
      {
        Log.Error(Ex.Message, Ex);
        throw;
      }
    }

    /// <summary>
    /// Only discards both maps; the reload is deferred until TagToIdDict or IdToTagDict is next
    /// read.
    /// </summary>
    public void RefreshData()
    {
      try
      {
        _tagToIdDict = null;
        _idToTagDict = null;
      }
      catch (Exception Ex)
      {
        Log.Error(Ex.Message, Ex);
        throw;
      }
    }

    /// <summary>
    /// An empty or incomplete tag always counts as unique. A nozzle's tag is combined with its
    /// owner through AssembleNozzleTag before lookup, the same form UpdateRegistryEntry stores for
    /// nozzles.
    /// </summary>
    public bool IsTagUnique(PlantObjectId objId, string tagValue)
    {
      // Centralized service takes precedence when wired up.
      if (UniquenessService != null)
        return UniquenessService.IsTagUnique(objId, tagValue, "Tag");

      if (string.IsNullOrEmpty(tagValue) ||
          TagUtils.IsComplete(tagValue) == false)
        return true;

      if (_database.IsNozzle(objId))
      {
        PlantObjectId parentId = _database.GetNozzleOwner(objId);
        if (parentId.IsValid)
        {
          tagValue = TagUtils.AssembleNozzleTag(tagValue, parentId);
        }
      }

      // The tag is unique when no id holds it or only objId does: with objId A, a list of [A]
      // gives true, while [B] or [A, B] gives false.
      if (TagToIdDict.ContainsKey(tagValue) && 
        TagToIdDict[tagValue] != null && 
        TagToIdDict[tagValue].Count > 0)
      {
        if (TagToIdDict[tagValue].Count > 1)
          return false;

        if (TagToIdDict[tagValue][0] != objId)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Indicates whether any registered tag is claimed by more than one object.
    /// Delegates to the centralized tag-uniqueness service (AC-P2B-003) when wired up,
    /// otherwise falls back to the standalone tag-to-id dictionary.
    /// </summary>
    /// <returns>True when at least one tag conflict exists.</returns>
    public bool HasTagConflicts()
    {
      if (UniquenessService != null)
        return UniquenessService.HasTagConflicts();

      // Reading TagToIdDict builds the maps if needed; the first tag held by two or more ids ends
      // the scan with true.
      foreach (KeyValuePair<string, List<PlantObjectId>> kvp in TagToIdDict)
      {
        if (kvp.Value != null && kvp.Value.Count > 1)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns tags claimed by more than one object as conflicts.
    /// Delegates to the centralized tag-uniqueness service (AC-P2B-003) when wired up,
    /// otherwise builds the conflicts from the standalone tag-to-id registry.
    /// </summary>
    /// <returns>Conflict list.</returns>
    public List<TagConflictInfo> GetTagConflicts()
    {
      if (UniquenessService != null)
        return UniquenessService.GetTagConflicts();

      List<TagConflictInfo> conflicts = new List<TagConflictInfo>();
      foreach (KeyValuePair<string, List<PlantObjectId>> kvp in TagToIdDict)
      {
        if (kvp.Value == null || kvp.Value.Count <= 1)
          continue;

        // Each conflicting tag becomes one TagConflictInfo mapping every claiming id to a tag
        // string; tags held by a single id are skipped.
        Dictionary<PlantObjectId, string> objectIdToTag =
          new Dictionary<PlantObjectId, string>(kvp.Value.Count);
        string tagValue = kvp.Key;

        foreach (PlantObjectId objId in kvp.Value)
        {
          // For a nozzle, the Tag property read from the change manager replaces the registry key
          // as the tag shown for it.
          if (_database.IsNozzle(objId))
          {
            object propTag = _prjPartChangesMng.GetObjectProperty(objId, "Tag");
            if (propTag != null)
              tagValue = propTag.ToString();
          }

          objectIdToTag.Add(objId, tagValue);
        }

        TagConflictInfo tagInfo = new TagConflictInfo(objectIdToTag);
        conflicts.Add(tagInfo);
      }

      return conflicts;
    }

    /// <summary>
    /// Returns null when the object has no registered complete tag.
    /// </summary>
    public string GetTagByObjId(PlantObjectId id)
    {
      if (IdToTagDict.ContainsKey(id))
        return IdToTagDict[id];
      else
        return null;
    }

    /// <summary>
    /// the tag value as the key and the PlantObjectId as the value
    /// </summary>
    public MultiValueDictionary<string, PlantObjectId> TagToIdDict
    {
      get
      {
        if (_tagToIdDict == null)
        {
          // The fresh field is cleared again by InitializeTagRegistry, which fills both maps, so
          // reading either property populates the pair.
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
          _idToTagDict = new Dictionary<PlantObjectId, String>();
          InitializeTagRegistry();
        }
        return _idToTagDict;
      }
    }

    /// <summary>
    /// Builds the maps in a fixed order: stored registry tags first, then pending tag changes for
    /// one group, then pending tag changes for a second group. A later source overwrites an earlier
    /// one for the same id, so pending edits win over stored tags. The tag-to-id map is derived
    /// last, which keeps it consistent with the id-to-tag map.
    /// </summary>
    private void InitializeTagRegistry()
    {
      try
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


        //Preload the registry tags.
        Dictionary<string, PlantObjectId> regTagsDict = 
          _database.GetPlacedObjectsRegistryTags();
        // A null registry result is skipped, leaving only cached changes in the maps.
        if (regTagsDict != null)
        {
          foreach (KeyValuePair<string, PlantObjectId> kvp in regTagsDict)
          {
            _idToTagDict[kvp.Value] = kvp.Key;
          }
        }
        //Then deal with the DataCache.
        foreach (KeyValuePair<PlantObjectId, string> kvp in 
          _prjPartChangesMng.GetPOTagDataCacheChanges())
        {
          PlantObjectId objId = kvp.Key;
          string value = kvp.Value;
          
          string className = _database.GetObjectClassName(objId);
          // Cached changes only affect classes whose tag column is enlisted; changes for other
          // classes are ignored.
          if (_database.IsClassTagColumnEnlisted(className))
          {
            // A cleared or incomplete cached value removes the stored tag: if the database gave id
            // 7 the tag "P-101" and the cache holds "" for id 7, id 7 ends up with no entry.
            if (string.IsNullOrEmpty(value) ||
                TagUtils.IsComplete(value) == false)
            {
              if (_idToTagDict.ContainsKey(objId))
                _idToTagDict.Remove(objId);
            }
            else
            {
              _idToTagDict[objId] = value;
            }
          }
        }

        Dictionary<PlantObjectId, string> npoTagChanges =
          _prjPartChangesMng.GetNPOTagDataCacheChanges();
        // A null or empty change set for this group is skipped.
        if (npoTagChanges != null &&
            npoTagChanges.Count > 0)
        {
          foreach (KeyValuePair<PlantObjectId, string> kvp in
            npoTagChanges)
          {
            PlantObjectId objId = kvp.Key;
            string value = kvp.Value;

            string className = _database.GetObjectClassName(objId);
            if (_database.IsClassTagColumnEnlisted(className))
            {
              if (string.IsNullOrEmpty(value) ||
                  TagUtils.IsComplete(value) == false)
              {
                if (_idToTagDict.ContainsKey(objId))
                  _idToTagDict.Remove(objId);
              }
              else
              {
                _idToTagDict[objId] = value;
              }
            }
          }
        }

        //Complete the construction of the tag-to-id registry.
        foreach (KeyValuePair<PlantObjectId, string> kvp in _idToTagDict)
        {
          // Ids sharing a tag are grouped under one key; the Contains check keeps an id from being
          // listed twice.
          if (_tagToIdDict.ContainsKey(kvp.Value))
          {
            if (_tagToIdDict[kvp.Value].Contains(kvp.Key) == false)
            {
              _tagToIdDict.Add(kvp.Value, kvp.Key);
            }
          }
          else
          {
            _tagToIdDict.Add(kvp.Value, kvp.Key);
          }
        }
      }
      catch (Exception Ex)
      {
        Log.Error(Ex.Message, Ex);
        throw;
      }
    }

    /// <summary>
    /// Applies one object's new tag to both maps. A cleared or incomplete value deletes the entry,
    /// and any other value moves the object from its old tag list to the new one.
    /// </summary>
    private void UpdateRegistryEntry(PlantObjectId objId, string newValue)
    {
      // A cleared or incomplete tag removes the object's old entry and drops the tag key once no
      // object holds it. The id-to-tag entry is removed as well.
      if (string.IsNullOrEmpty(newValue) || TagUtils.IsComplete(newValue) == false)
      {
        // object's tag has just been cleared.
        // remove object's entry in the registry.
        if (IdToTagDict.ContainsKey(objId) == false)
          return;

        // Example: if id 5 held "P-1" and "P-1" listed [5, 9], the list becomes [9] and the key
        // stays; if it listed only [5], the key is removed.
        string oldValue = IdToTagDict[objId];
        IdToTagDict.Remove(objId);
        if (TagToIdDict.ContainsKey(oldValue) == false)
          return;

        if (TagToIdDict[oldValue] == null ||
            TagToIdDict[oldValue].Count <= 0)
          return;

        if (TagToIdDict[oldValue].Contains(objId))
          TagToIdDict[oldValue].Remove(objId);

        if (TagToIdDict[oldValue].Count == 0)
        {
          TagToIdDict.Remove(oldValue);
        }

        return;
      }
      else
      {
        // Nozzle tags are stored in assembled form with the owner id. A nozzle without a valid
        // owner returns early and keeps any earlier entry unchanged.
        if (_database.IsNozzle(objId))
        {
          PlantObjectId parentObjId = _database.GetNozzleOwner(objId);

          if (parentObjId.IsValid)
          {
            newValue = TagUtils.AssembleNozzleTag(newValue, parentObjId);
          }
          else
          {
            return;
          }
        }

        // An existing entry is moved: the id leaves its old tag's list, the old key is dropped if
        // nothing else holds it, and the id is then added under the new tag.
        if (IdToTagDict.ContainsKey(objId))
        {
          string oldValue = IdToTagDict[objId];
          // found it in the registry.
          // update it
          IdToTagDict[objId] = newValue;

          if (TagToIdDict.ContainsKey(oldValue) &&
            TagToIdDict[oldValue] != null &&
            TagToIdDict[oldValue].Count > 0)
          {
            if (TagToIdDict[oldValue].Contains(objId))
              // delete the old one
              TagToIdDict[oldValue].Remove(objId);

            if (TagToIdDict[oldValue].Count == 0)
            {
              TagToIdDict.Remove(oldValue);
            }
          }

          // add the new one
          TagToIdDict.Add(newValue, objId);
        }
        else
        {
          // not in the registry
          IdToTagDict.Add(objId, newValue);
          TagToIdDict.Add(newValue, objId);
        } 
      }
    }

    /// <summary>
    /// Updates the maps from one batch of changes. Only Tag edits, deletions and additions affect
    /// them; other change types pass through without effect.
    /// </summary>
    private void OnDataChangesEvent(object sender, PlantObjectChangesEventArgs e)
    {
      // Forward sync-time changes into the central registry EXACTLY ONCE per sync,
      // regardless of whether any tag/Added/Deleted
      // branch below runs - some syncs are property/geometry changes only.
      if (UniquenessService != null && e.Changes != null && e.Changes.Count > 0)
      {
        // Invalid ids are skipped and ids are deduplicated by RowId, so two changes to the same
        // row yield one entry. A null or empty change list sends no notification.
        List<PlantObjectId> changedIds = new List<PlantObjectId>(e.Changes.Count);
        HashSet<int> seenRowIds = new HashSet<int>();
        foreach (PlantObjectChangeInfo change in e.Changes)
        {
          PlantObjectId changedId = change.PlantObjectId;
          if (!changedId.IsValid)
            continue;
          if (seenRowIds.Add((int)changedId.RowId))
            changedIds.Add(changedId);
        }
        UniquenessService.NotifyObjectsChanged(changedIds);
      }

      // The local maps are updated even when a central service is set, so they stay current if the
      // service is later removed.
      foreach (PlantObjectChangeInfo change in e.Changes)
      {
        if (change.ChangeType == ChangeType.EditProposal)
        {
          // Only Tag edits on classes with an enlisted tag column count; a null new value is
          // passed on as null, which clears the object's entry.
          PlantObjectEditProposalInfo editProposal = (PlantObjectEditProposalInfo)change;
          if (editProposal.PropertyName == "Tag")
          {
            string className = _database.GetObjectClassName(editProposal.PlantObjectId);
            if (_database.IsClassTagColumnEnlisted(className))
            {
              string tagValue = null;
              if (editProposal.NewValue != null)
                tagValue = editProposal.NewValue.ToString();

              UpdateRegistryEntry(editProposal.PlantObjectId, tagValue);
            }
          }
        }
        else if (change.ChangeType == ChangeType.Deleted)
        {
          // A deleted object leaves both maps, and its tag key is dropped once no ids remain under
          // it.
          PlantObjectDeletedInfo deletedInfo = (PlantObjectDeletedInfo)change;
          if (IdToTagDict.ContainsKey(deletedInfo.PlantObjectId))
          {
            string tagValue = IdToTagDict[deletedInfo.PlantObjectId];
            IdToTagDict.Remove(deletedInfo.PlantObjectId);
            if (TagToIdDict.ContainsKey(tagValue))
            {
              List<PlantObjectId> ids = TagToIdDict[tagValue];
              if (ids != null)
                ids.Remove(deletedInfo.PlantObjectId);
              if (ids == null || ids.Count == 0)
                TagToIdDict.Remove(tagValue);
            }
          }
        }
        else if (change.ChangeType == ChangeType.Added)
        {
          // A new object is registered only if its class is enlisted and defines a Tag property. A
          // missing or incomplete tag returns early in UpdateRegistryEntry because the object has
          // no entry yet.
          PlantObjectAddedInfo addedInfo = (PlantObjectAddedInfo)change;
          string className = _database.GetObjectClassName(addedInfo.PlantObjectId);
          if (_database.IsClassTagColumnEnlisted(className))
          {
            IClassDefinition classDef = _database.GetClassDefinition(className);
            if (classDef != null && classDef.HasProperty("Tag", false))
            {
              object oTag = _prjPartChangesMng.GetObjectProperty(
                addedInfo.PlantObjectId, "Tag");
              string tagValue = null;
              if (oTag != null)
                tagValue = oTag.ToString();
              
              UpdateRegistryEntry(addedInfo.PlantObjectId, tagValue);
            }
          }
        }
      }
    }
  }
}
