/*
 * Keeps object tags in step with property edits. The constructor subscribes to the changes
 * manager's DataChangesEvent, builds a tag registry and records which property names any
 * TargetObject or OtherObject tag part reads. When an edit proposal touches one of those
 * properties, the handler rebuilds the edited object's tag with TagValueBuilder and then checks
 * each object related in the Main role; added objects get their tag rebuilt unconditionally. Each
 * rebuilt tag that is complete but not unique in the registry is turned incomplete before it is
 * written back through SetNewData. The class also lists existing tags of a class and applies tag
 * conflict resolutions.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Tag;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace FenroNor.PlantDataManagerCommon
{
    public class TagManager
    {
        /// <summary>
        /// Resolved through LogHelper on each access rather than cached in a field.
        /// </summary>
        private static ILog Log { get => LogHelper.Log(); }
        private readonly IProjectPart_ _projectPart;
        private readonly IDatabase_ _database;
        private readonly IProjectPartChangesManager _changesManager;
        private readonly ITagPartValueProvider _tagPartValueProvider;
        /// <summary>
        /// While set, edit proposals on this object do not rebuild its own tag in the change
        /// handler; PlantObjectId.Null means no object is being tag-edited.
        /// </summary>
        private PlantObjectId _currentlyTagEditedObject = PlantObjectId.Null;
        /// <summary>
        /// Used as a set of property names; the values are always null. Names are only ever added,
        /// so a later RefreshData keeps names from formats no longer in use.
        /// </summary>
        private readonly Dictionary<string, object> _propertiesUsedInTags = new Dictionary<string, object>();
        private readonly ObjectsTagRegistry _tagRegistry;
        /// <summary>
        /// Starts true even though the constructor has already refreshed, so the first IsTagUnique
        /// call refreshes once more; nothing in this class sets it back to true.
        /// </summary>
        private bool _isRefreshNeeded = true;
        public TagManager(IProjectPart_ projectPart, IProjectPartChangesManager changesManager, ITagPartValueProvider tagPartValueProvider)
        {
            _projectPart = projectPart;
            _database = projectPart.Database;
            _changesManager = changesManager;
            _tagPartValueProvider = tagPartValueProvider;
            // Subscribed before RefreshData runs; if RefreshData throws, the constructor fails
            // after the handler is already attached.
            _changesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;
            _tagRegistry = new ObjectsTagRegistry(_database, changesManager);

            RefreshData();
        }

        /// <summary>
        /// Refreshes the registry first, then adds the properties read by tag parts; any failure is
        /// logged and rethrown unchanged.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                _tagRegistry.RefreshData();

                List<TagFormat> tagFormats = _database.GetAllTagFormatsInUse();
                if (tagFormats != null)
                {
                    foreach (TagFormat tagFormat in tagFormats)
                    {
                        foreach (TagPart tagPart in tagFormat.Parts)
                        {
                            // Only these two part types carry a property that an edit can change;
                            // for example, parts TargetObject "Service" and OtherObject "Number"
                            // add "Service" and "Number".
                            if (tagPart.TagPartType == TagPartType.TargetObject || tagPart.TagPartType == TagPartType.OtherObject)
                            {
                                // The same property may appear in several formats; Dictionary.Add
                                // would throw on the second occurrence without this check.
                                if (!_propertiesUsedInTags.ContainsKey(tagPart.Property))
                                {
                                    _propertiesUsedInTags.Add(tagPart.Property, null);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        public PlantObjectId CurrentlyTagEditedObject
        {
            set { _currentlyTagEditedObject = value; }
            get { return _currentlyTagEditedObject; }
        }

        public ObjectsTagRegistry ObjectsTagRegistry => _tagRegistry;

        /// <summary>
        /// Writes each conflict's new tag value onto every object listed in it, one SetNewData call
        /// per object, then reads the value back for logging only.
        /// </summary>
        public void ResolveTagConflicts(List<TagConflictInfo> conflicts)
        {
            foreach (TagConflictInfo conflict in conflicts)
            {
                foreach (PlantObjectId conflictObject in conflict.Objects)
                {
                    string objectProperty = conflict.GetObjectPropertyName(conflictObject);
                    // A null or empty property name means the conflict is on the Tag property
                    // itself.
                    if (objectProperty == null || objectProperty == string.Empty)
                    {
                        objectProperty = "Tag";
                    }

                    var newPendingTag = conflict.GetNewTagValue(conflictObject);

                    Log.Info($"[ResolveTagConflicts] objId=<{conflictObject}> IsPlaced=<{conflictObject.IsPlaced}> IsGNP=<{conflictObject.IsGraphicalNotPlaced}> IsNGNP=<{conflictObject.IsNonGraphicalNotPlaced}> prop=<{objectProperty}> newValue=<{newPendingTag}>");

                    // The comparison ignores case, so "tag" also takes this path, but
                    // objectProperty keeps its original spelling when passed on.
                    if (string.Equals(objectProperty, "Tag", StringComparison.OrdinalIgnoreCase))
                    {
                        // A Tag write names the object itself as the currently tag-edited object
                        // and uses ChangeSource.Tag.
                        _changesManager.SetNewData(conflictObject,
                            objectProperty,
                            newPendingTag,
                            conflictObject,
                            ChangeSource.Tag,
                            null);
                    }
                    else
                    {
                        // Any other property is written with the enum's zero ChangeSource and no
                        // source list.
                        _changesManager.SetNewData(conflictObject,
                            objectProperty,
                            newPendingTag,
                            default(ChangeSource),
                            null);
                    }

                    // Read-back: verify the property reflects the new value
                    // immediately after SetNewData.
                    try
                    {
                        // A failed read-back is only logged, so the remaining objects and
                        // conflicts are still processed.
                        object check = _changesManager.GetObjectProperty(conflictObject, objectProperty);
                        Log.Info($"[ResolveTagConflicts] read-back objId=<{conflictObject}> prop=<{objectProperty}> value=<{check}>");
                    }
                    catch (Exception ex)
                    {
                        Log.Warn("[ResolveTagConflicts] read-back failed: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Before the first check, the registry and the set of tag properties are refreshed once;
        /// later calls use the registry as it stands.
        /// </summary>
        public bool IsTagUnique(PlantObjectId objId, string tagValue)
        {
            if (_isRefreshNeeded)
            {
                RefreshData();
                _isRefreshNeeded = false;
            }

            return _tagRegistry.IsTagUnique(objId, tagValue);
        }

        /// <summary>
        /// Builds tag entries for every object of the class, optionally leaving out excludedObject,
        /// then merges NPO tag definitions by RowGuid. Result order is database objects in query
        /// order, followed by NPO-only entries.
        /// </summary>
        public List<ObjectTagInfo> GetExistingTags(string className, PlantObjectId excludedObject, bool ignoreCurrent = true)
        {
            List<ObjectTagInfo> result = new List<ObjectTagInfo>();
            Dictionary<string, ObjectTagInfo> dictionary = new Dictionary<string, ObjectTagInfo>();

            List<PlantObjectId> itemList = _database.GetObjectsOfClassType(className);
            if (itemList != null)
            {
                foreach (PlantObjectId item in itemList)
                {
                    // With ignoreCurrent false, excludedObject is not used at all.
                    if (!ignoreCurrent || item != excludedObject)
                    {
                        List<string> dwgNos = _database.GetObjectDrawingNumbers(item);

                        // The tag comes from the changes manager, not straight from the database;
                        // a null value leaves the entry's tag null.
                        object changedObjProp = _changesManager.GetObjectProperty(item, "Tag");
                        string tag = null;

                        if (changedObjProp != null)
                        {
                            tag = changedObjProp.ToString();
                        }

                        string displayName = _database.GetLocalizedClassDisplayName(_database.GetObjectClassName(item));
                        string dwgNumbers = null;
                        // Joins non-empty drawing numbers with commas: ["P-1", "", "P-2"] gives
                        // "P-1,P-2".
                        if (dwgNos != null && dwgNos.Count > 0)
                        {
                            foreach (string dwg in dwgNos)
                            {
                                if (!string.IsNullOrEmpty(dwg))
                                {
                                    if (!string.IsNullOrEmpty(dwgNumbers))
                                    {
                                        dwgNumbers += ",";
                                    }
                                    dwgNumbers += dwg;
                                }
                            }
                        }

                        // With no usable drawing number, the name of the object's drawing, found
                        // by its guid, is formatted as a temporary drawing number; the out value
                        // is not used.
                        if (string.IsNullOrWhiteSpace(dwgNumbers))
                        {
                            string guid = _database.ACPDatabase.GetObjectDrawingGuid(item);
                            string dwgNo = null;
                            dwgNumbers = FormatUtils.FormatTempDrawingNumber(_database.ACPDatabase.GetDrawingName(guid, out dwgNo));
                        }


                        ObjectTagInfo tagInfo = new ObjectTagInfo(item, tag, displayName, dwgNumbers);
                        result.Add(tagInfo);
                        // Indexed by RowGuid so the NPO pass can update an existing entry instead
                        // of adding a duplicate.
                        dictionary[item.RowGuid] = tagInfo;

                    }
                }
            }

            // A null result leaves only the database objects in the list.
            Dictionary<Guid, ObjectTagInfo> npos = _database.NPOxUtils.GetTagDefinitions(_database.ACPDatabase, className);
            if (npos != null)
            {
                foreach (var t in npos)
                {
                    ObjectTagInfo info = t.Value;
                    PlantObjectId objId = info.ObjectId;

                    ObjectTagInfo tagInfo = null;

                    // Exclusion here compares RowGuid only, not the whole id.
                    if (!ignoreCurrent || !objId.RowGuid.Equals(excludedObject.RowGuid))
                    {
                        if (dictionary.ContainsKey(objId.RowGuid))
                        {
                            // The existing entry is already in result; only its tag is replaced,
                            // keeping the display name and drawing numbers taken from the
                            // database.
                            tagInfo = dictionary[objId.RowGuid];
                            tagInfo.Tag = info.Tag;
                        }
                        else
                        {
                            // NPO-only entries take their class display name and drawing number
                            // from the definition.
                            string localizedDisplayName = _database.GetLocalizedClassDisplayName(info.ClassDisplayName);
                            tagInfo = new ObjectTagInfo(objId, info.Tag, localizedDisplayName, info.DwgNumber);
                            result.Add(tagInfo);
                            dictionary[objId.RowGuid] = tagInfo;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the object's tag whenever it has a tag format, whatever property changed, and
        /// writes it with the given change source.
        /// </summary>
        public void UpdateObjectTag(PlantObjectId objId, ChangeSource changeSource = ChangeSource.Tag)
        {
            if (Log.IsDebugEnabled)
                Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(public) ENTRY rowId={objId.RowId} guid={objId.RowGuid} class={objId.ClassName ?? "(null)"} changeSource={changeSource}");

            TagFormat objectTagFormat = _database.GetObjectTagFormat(objId);

            // With no tag format nothing is written, so an existing tag is left as it is.
            if (objectTagFormat == null)
            {
                if (Log.IsDebugEnabled)
                    Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(public) rowId={objId.RowId}: no TagFormat — skipped");
                return;
            }

            object tagProperty = _changesManager.GetObjectProperty(objId, "Tag");
            // A null current tag is passed to the builder as an empty string.
            string currentTag = string.Empty;
            if (tagProperty != null)
            {
                currentTag = tagProperty.ToString();
            }

            // GetTagValue also outputs the properties the tag was built from; they go to
            // SetNewData as the change source list.
            string updatedTagValue = new TagValueBuilder(objId, objectTagFormat, currentTag, _tagPartValueProvider, _projectPart, _changesManager, null).GetTagValue(out var changeSourceObjProps);
            string tagBeforeUniqueness = updatedTagValue;
            // A complete tag that clashes in the registry is stored in its incomplete form.
            updatedTagValue = CheckAssureTagUniqueness(objId, updatedTagValue);

            if (Log.IsDebugEnabled)
                Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(public) rowId={objId.RowId}: current=<{currentTag}> assembled=<{tagBeforeUniqueness}> afterUniqueness=<{updatedTagValue}>");

            _changesManager.SetNewData(objId, "Tag", updatedTagValue, objId, changeSource, changeSourceObjProps);
        }

        /// <summary>
        /// Rebuilds the tag only when the changed property feeds this object's own format: any
        /// TargetObject part with that property, or an OtherObject part with that property whose
        /// class or category the object itself belongs to.
        /// </summary>
        private void UpdateObjectTag(PlantObjectId objId, string changedPropName)
        {
            if (Log.IsDebugEnabled)
                Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(private) ENTRY rowId={objId.RowId} guid={objId.RowGuid} class={objId.ClassName ?? "(null)"} changedPropName={changedPropName}");

            TagFormat objectTagFormat = _database.GetObjectTagFormat(objId);

            if (objectTagFormat == null)
            {
                if (Log.IsDebugEnabled)
                    Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(private) rowId={objId.RowId}: no TagFormat — skipped");
                return;
            }

            bool isUsed = false;
            foreach (TagPart tagPart in objectTagFormat.Parts)
            {
                if (tagPart.TagPartType == TagPartType.TargetObject)
                {
                    if (tagPart.Property == changedPropName)
                    {
                        isUsed = true;
                        break;
                    }
                }
                else if (tagPart.TagPartType == TagPartType.OtherObject)
                {
                    if (tagPart.Property == changedPropName)
                    {
                        // Example: an OtherObject part reading "Number" from class "Pumps" counts
                        // only when objId is itself a Pumps object.
                        if (_database.IsObjectOfClassType(objId, tagPart.ClassOrCategory))
                        {
                            isUsed = true;
                            break;
                        }
                    }
                }
            }

            if (Log.IsDebugEnabled)
                Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(private) rowId={objId.RowId} changedPropName={changedPropName}: isUsed={isUsed}");

            if (isUsed)
            {
                object tagProperty = _changesManager.GetObjectProperty(objId, "Tag");
                string currentTag = string.Empty;
                if (tagProperty != null)
                {
                    currentTag = tagProperty.ToString();
                }

                string updatedTagValue = new TagValueBuilder(objId, objectTagFormat, currentTag, _tagPartValueProvider, _projectPart, _changesManager, null).GetTagValue(out var changeSourceObjProps);
                string tagBeforeUniqueness = updatedTagValue;
                updatedTagValue = CheckAssureTagUniqueness(objId, updatedTagValue);

                if (Log.IsDebugEnabled)
                    Log.Debug($"[TagSpread] TagManager.UpdateObjectTag(private) rowId={objId.RowId}: current=<{currentTag}> assembled=<{tagBeforeUniqueness}> afterUniqueness=<{updatedTagValue}>");

                _changesManager.SetNewData(objId, "Tag", updatedTagValue, objId, ChangeSource.Tag, changeSourceObjProps);
            }
        }

        /// <summary>
        /// Rebuilds a related object's tag when an OtherObject part reads sourcePropName from a
        /// class the source belongs to and the related object does not.
        /// </summary>
        private void UpdateRelatedObjectTag(PlantObjectId sourceObjId, PlantObjectId relatedObjId, string sourcePropName)
        {
            TagFormat tagFormat = _database.GetObjectTagFormat(relatedObjId);

            if (tagFormat == null)
            {
                return;
            }

            // Check if related object's tag is influenced by source object
            bool isUsed = false;
            foreach (TagPart tagPart in tagFormat.Parts)
            {
                // With a null or empty sourcePropName, as the Added branch passes, no part matches
                // and nothing is written.
                if (tagPart.TagPartType == TagPartType.OtherObject &&
                    !string.IsNullOrEmpty(sourcePropName) &&
                    sourcePropName == tagPart.Property &&
                    !_database.IsObjectOfClassType(relatedObjId, tagPart.ClassOrCategory) &&
                    _database.IsObjectOfClassType(sourceObjId, tagPart.ClassOrCategory))
                {
                    isUsed = true;
                    break;
                }
            }

            // If it's used, update tag
            if (isUsed)
            {
                object tagProperty = _changesManager.GetObjectProperty(relatedObjId, "Tag");
                string currentTag = string.Empty;
                if (tagProperty != null)
                {
                    currentTag = tagProperty.ToString();
                }

                string updatedTagValue = new TagValueBuilder(relatedObjId, tagFormat, currentTag, _tagPartValueProvider, _projectPart, _changesManager, null).GetTagValue(out var changeSourceObjProps);
                updatedTagValue = CheckAssureTagUniqueness(relatedObjId, updatedTagValue);

                // Unlike own-tag writes, no currently tag-edited object is named here.
                _changesManager.SetNewData(relatedObjId, "Tag", updatedTagValue, PlantObjectId.Null, ChangeSource.Tag, changeSourceObjProps);
            }
        }

        /// <summary>
        /// Incomplete tags are returned unchanged; only a complete tag is checked, and the check
        /// may trigger the one-time refresh in IsTagUnique.
        /// </summary>
        private string CheckAssureTagUniqueness(PlantObjectId objId, string tagValue)
        {
            string result = tagValue;

            if (TagUtils.IsComplete(tagValue) && !IsTagUnique(objId, tagValue)) // make tag incomplete
            {
                result = TagUtils.MakeTagIncomplete(tagValue);
            }

            return result;
        }

        /// <summary>
        /// Reacts only to edit proposals and added objects; every write it makes goes back through
        /// the changes manager.
        /// </summary>
        private void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            foreach (var change in e.Changes)
            {
                if (change.ChangeType == ChangeType.EditProposal)
                {
                    PlantObjectEditProposalInfo info = (PlantObjectEditProposalInfo)change;
                    // Properties that no tag part reads are ignored, including for related
                    // objects.
                    bool propUsedInTag = _propertiesUsedInTags.ContainsKey(info.PropertyName);

                    if (Log.IsDebugEnabled)
                        Log.Debug($"[TagSpread] TagManager.OnChangesManager_DataChangesEvent EditProposal rowId={info.PlantObjectId.RowId} prop={info.PropertyName} newValue=<{info.NewValue}> isUsedInTags={propUsedInTag} currentlyTagEdited={_currentlyTagEditedObject.RowId}");

                    if (propUsedInTag)
                    {
                        // A Tag edit, or an edit on the object under tag editing, does not rebuild
                        // that object's own tag; related objects are still visited below.
                        if (info.PlantObjectId != _currentlyTagEditedObject && info.PropertyName != "Tag")
                        {
                            UpdateObjectTag(info.PlantObjectId, info.PropertyName);
                        }

                        // Only relationships in which the edited object has the Main role are
                        // followed.
                        foreach (Relationship relationship in _database.GetRelationships(info.PlantObjectId, RelationshipRole.Main, false))
                        {
                            UpdateRelatedObjectTag(info.PlantObjectId, relationship.RelatedPlantObjectId, info.PropertyName);
                        }
                    }
                }
                else if (e.ChangeType == ChangeType.Added)
                {
                    PlantObjectAddedInfo info = (PlantObjectAddedInfo)change;
                    // A new object always gets its tag built, with no check of which property
                    // changed.
                    UpdateObjectTag(info.PlantObjectId, ChangeSource.Tag);
                    foreach (Relationship relationship in _database.GetRelationships(info.PlantObjectId, RelationshipRole.Main, false))
                    {
                        UpdateRelatedObjectTag(info.PlantObjectId, relationship.RelatedPlantObjectId, null);
                    }
                }
            }
        }

    }
}
