using System;
using System.Collections.Generic;
using System.Linq;

using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Tag;
using R = FenroNor.PlantToolResources.Resources;

using log4net;

namespace FenroNor.PlantSpecDriven.Utils {
    public class ACPTagManager : ITagManager {
        private readonly IDatabase_ _database;
        private readonly IObjectDataAccessor _objectDataAccessor;
        private readonly ITagPartValueProvider _tagPartValueProvider;
        /// <summary>
        /// When true, a duplicate tag on a pipe line group is made incomplete like any other tag
        /// instead of raising an exception.
        /// </summary>
        private bool _acceptInvalidPipeLineGroupTag;

        private readonly IProjectPart_ _projectPart;
        private readonly IAutogenPropertyProvider _autogenPropertyProvider;

        private static ILog Log => PlantToolLogger.LogHelper.Log();
        private PlantObjectId _currentlyTagEditedObject = PlantObjectId.Null;

        /// <summary>
        /// Holds the object whose tag is being written. OnACPOperation ignores events for that
        /// object, so writing "Tag" does not start another rebuild of the same object. Only one id
        /// is held at a time, and it is reset in finally blocks.
        /// </summary>
        private PlantObjectId _updatingObjIdTag = PlantObjectId.Null;

        /// <summary>
        /// The ACP operation handler is attached only if the database already exposes an ACP
        /// database at construction.
        /// </summary>
        public ACPTagManager(IProjectPart_ projectPart, IObjectDataAccessor objectDataAccessor, ITagPartValueProvider tagPartValueProvider, IAutogenPropertyProvider autogenPropertyProvider) {
            _projectPart = projectPart;
            _database = projectPart.Database;
            var acpDatabase = _database.ACPDatabase;
            _objectDataAccessor = objectDataAccessor;
            _tagPartValueProvider = tagPartValueProvider;
            _autogenPropertyProvider = autogenPropertyProvider;
            if (acpDatabase != null) {
                acpDatabase.ACPOperation += OnACPOperation;
            }
        }

        #region ITagManager members

        public PlantObjectId CurrentlyTagEditedObject {
            get { return _currentlyTagEditedObject; }
            set { _currentlyTagEditedObject = value; }
        }

        public bool AcceptInvalidPipeLineGroupTag {
            get { return _acceptInvalidPipeLineGroupTag; }
            set { _acceptInvalidPipeLineGroupTag = value; }
        }

        public ITagPartValueProvider TagPartValueProvider {
            get { return _tagPartValueProvider; }
        }

        public IAutogenPropertyProvider AutogenPropertyProvider {
            get { return _autogenPropertyProvider; }
        }

        public void ResolveTagConflicts(List<TagConflictInfo> conflicts) {
            foreach(var conflict in conflicts) {
                foreach(PlantObjectId plantObjId in conflict.Objects) {
                    _objectDataAccessor.SetObjectProperty(plantObjId, "Tag", conflict.GetNewTagValue(plantObjId));
                }
            }
        }

        /// <summary>
        /// The count reported by the database is discarded; only the uniqueness result is returned.
        /// </summary>
        public bool IsTagUnique(PlantObjectId objId, string tagValue) {
            int count;
            return _database.IsTagUnique(objId, tagValue, out count);
        }

        /// <summary>
        /// Builds one entry per object of the class, excluding excludedObject. Each entry holds the
        /// tag text (null when the property is null), the localized class display name, and the
        /// non-empty drawing numbers joined with commas. For example, ["D1", "", "D2"] gives
        /// "D1,D2", and an object with no drawings gets null.
        /// </summary>
        public List<ObjectTagInfo> GetExistingTags(string className, PlantObjectId excludedObject) {
            var tagInfoList = new List<ObjectTagInfo>();
            
            var objList = _database.GetObjectsOfClassType(className);
            foreach(var plantObjId in objList) {
                if(plantObjId != excludedObject) {
                    var drawingNumbers = _database.GetObjectDrawingNumbers(plantObjId);
                    object tagObj = _objectDataAccessor.GetObjectProperty(plantObjId, "Tag");
                    string tagValue = null;
                    if(tagObj != null) {
                        tagValue = tagObj.ToString();
                    }
                    string classDisplayName = _database.GetLocalizedClassDisplayName(_database.GetObjectClassName(plantObjId));
                    string drawingsConcattenated = null;
                    if(drawingNumbers != null && drawingNumbers.Count > 0) {
                        foreach(var drwno in drawingNumbers) {
                            if(!string.IsNullOrEmpty(drwno)) {
                                // Testing the accumulated string instead of the loop position
                                // means that skipped empty numbers never leave a leading or
                                // doubled comma.
                                if(!string.IsNullOrEmpty(drawingsConcattenated)) {
                                    drawingsConcattenated += ",";
                                }
                                drawingsConcattenated += drwno;
                            }
                        }
                    }
                    var tagInfo = new ObjectTagInfo(plantObjId, tagValue, classDisplayName, drawingsConcattenated);
                    tagInfoList.Add(tagInfo);
                }
            }
            
            return tagInfoList;
        }

        public void UpdateObjectTag(PlantObjectId objId) {
            UpdateObjectTagInternal(objId, false);
        }

        #endregion

        #region private methods

        // isNewObject: metodust minden ACP műveletnél meghívjuk, azért hogy kitöltsük, ha hiányoznak az 
        // automatikusan generált mezők. Ez így viszont lassá teszi a programot ezért csak új objektumok
        // létrehozásakor hívjuk meg, a többi estben csak kifejezetten kérésre fut le (pl. tag szerkesztés dialog ablakban)
        private void UpdateObjectTagInternal(PlantObjectId objId, bool isNewObject) {

            try {
                _updatingObjIdTag = objId;

                // Objects without a tag format keep their current tag unchanged.
                var tagFormat = _database.GetObjectTagFormat(objId);
                if(tagFormat != null) {
                    object tagObj = _objectDataAccessor.GetObjectProperty(objId, "Tag");
                    // A missing tag is passed to the builder as an empty original value.
                    string originalTagValue = string.Empty;
                    if(tagObj != null) {
                        originalTagValue = tagObj.ToString();
                    }

                    var tagValueBuilder = new TagValueBuilder(objId, tagFormat, originalTagValue, _tagPartValueProvider, _projectPart, _objectDataAccessor, _autogenPropertyProvider);
                    if(isNewObject) {
                        tagValueBuilder.FillAutogeneratedFields();
                    }
                    List<ObjectPropertyPair> updatedProperties;
                    string tagValue = tagValueBuilder.GetTagValue(out updatedProperties);
                    // This may throw for pipe line groups. The finally block still clears the
                    // guard, and the exception propagates to the caller.
                    tagValue = CheckAssureTagUniqueness(objId, tagValue);
                    _objectDataAccessor.SetObjectProperty(objId, "Tag", tagValue);
                }

            } finally {
                _updatingObjIdTag = PlantObjectId.Null;
            }
        }

        /// <summary>
        /// Rebuilds the tag only if a changed property is used by the format. A TargetObject part
        /// matches on property name alone. An OtherObject part also requires the object itself to
        /// belong to the part's class or category. For example, with a TargetObject part on "Size",
        /// the change ["Size"] rebuilds the tag, but ["Description"] does not.
        /// </summary>
        private void UpdateObjectTag(PlantObjectId objId, List<string> changedProperties) {
            
            try {
                // The guard is set before the early returns, so the finally block clears it on
                // every path.
                _updatingObjIdTag = objId;

                if(changedProperties == null || changedProperties.Count == 0) {
                    return;
                }

                var tagFormat = _database.GetObjectTagFormat(objId);
                if(tagFormat == null) {
                    return;
                }

                bool needUpdate = false;
                foreach(var tagPart in tagFormat.Parts) {
                    
                    if(tagPart.TagPartType == TagPartType.TargetObject) {
                        if(!changedProperties.Contains(tagPart.Property)) {
                            continue;
                        }
                        needUpdate = true;
                        break;
                    }
                    if(tagPart.TagPartType == TagPartType.OtherObject) {
                        if(changedProperties.Contains(tagPart.Property) && _database.IsObjectOfClassType(objId, tagPart.ClassOrCategory)) {
                            needUpdate = true;
                            break;
                        }
                    }
                }

                if(needUpdate) {
                    object tagObj = _objectDataAccessor.GetObjectProperty(objId, "Tag");
                    string originalTagValue = string.Empty;
                    if(tagObj != null) {
                        originalTagValue = tagObj.ToString();
                    }

                    var tagValueBuilder = new TagValueBuilder(objId, tagFormat, originalTagValue, _tagPartValueProvider, _projectPart, _objectDataAccessor, _autogenPropertyProvider);
                    List<ObjectPropertyPair> updatedProperties;
                    string tagValue = tagValueBuilder.GetTagValue(out updatedProperties);
                    tagValue = CheckAssureTagUniqueness(objId, tagValue);
                    _objectDataAccessor.SetObjectProperty(objId, "Tag", tagValue);
                }
            } finally {
                _updatingObjIdTag = PlantObjectId.Null;
            }
        }

        /// <summary>
        /// Rebuilds the related object's tag when the source's changed property feeds an
        /// OtherObject part whose class or category the source belongs to but the related object
        /// does not.
        /// </summary>
        private void UpdateRelatedObjectTag(PlantObjectId sourceObjId, PlantObjectId relatedObjId, string sourcePropName) {

            var tagFormat = _database.GetObjectTagFormat(relatedObjId);
            if(tagFormat == null) {
                return;
            }

            bool needUpdate = false;

            foreach(var tagPart in tagFormat.Parts) {
                if(tagPart.TagPartType == TagPartType.OtherObject) {
                    if(!string.IsNullOrEmpty(sourcePropName) && sourcePropName == tagPart.Property) {
                        if(!_database.IsObjectOfClassType(relatedObjId, tagPart.ClassOrCategory) && _database.IsObjectOfClassType(sourceObjId, tagPart.ClassOrCategory)) {
                            needUpdate = true;
                            break;
                        }
                    }
                }
            }

            if(needUpdate) {
                object tagObj = _objectDataAccessor.GetObjectProperty(relatedObjId, "Tag");
                string originalTagValue = string.Empty;
                if(tagObj != null) {
                    originalTagValue = tagObj.ToString();
                }

                var tagValueBuilder = new TagValueBuilder(relatedObjId, tagFormat, originalTagValue, _tagPartValueProvider, _projectPart, _objectDataAccessor, _autogenPropertyProvider);
                List<ObjectPropertyPair> updatedProperties;
                string tagValue = tagValueBuilder.GetTagValue(out updatedProperties);
                tagValue = CheckAssureTagUniqueness(relatedObjId, tagValue);
                _objectDataAccessor.SetObjectProperty(relatedObjId, "Tag", tagValue);
            }
        }

        private string CheckAssureTagUniqueness(PlantObjectId objId, string tagValue) {
            
            // ennek a hívásnak az a feladata hogy megbizonyosodjon arról hogy a beírt tag egyedi
            // (hiszen AssureUniqueness-nek hívjuk a metódust)
            // ehhez ellenőrizzük a tag egyediségét, ha nem egyedi, 
            //   a csővonal csoportnál hibával elutasítjuk, más esetben a tag-et nem tekintjük komplettnek

            if(TagUtils.IsComplete(tagValue)) {
                bool isTagUnique = IsTagUnique(objId, tagValue);
                // A duplicate complete tag on a pipe line group class is rejected unless
                // AcceptInvalidPipeLineGroupTag is set. In that case it falls through to the
                // incomplete-tag branch.
                if(IsPipeLineGroupTag(objId) && !isTagUnique && !_acceptInvalidPipeLineGroupTag) {
                    string msg = string.Format(R.PlantToolsResources.Msg_TagNotAcceptableForPipeLineGroup, tagValue);
                    throw new AcPlantException(ErrorType.TagNotSetBeforeCreatingLogicalObject, msg);
                } else {
                    if(!isTagUnique) {
                        return TagUtils.MakeTagIncomplete(tagValue);
                    }
                }
            }
            return tagValue;
        }

        /// <summary>
        /// The group class is "P3dLineGroup" in piping databases and "PipeLineGroup" otherwise. The
        /// object counts as a pipe line group when its class is related to that class.
        /// </summary>
        private bool IsPipeLineGroupTag(PlantObjectId objId) {
            string className = _database.GetObjectClassName(objId);
            string plineGroupClassName = "PipeLineGroup";
            if (_database.IsPiping) {
                plineGroupClassName = "P3dLineGroup";
            }

            return _database.AreClassesRelated(plineGroupClassName, className);
        }

        /// <summary>
        /// Only ObjectAdded and ObjectPropertiesChanged are handled; other operation types are
        /// ignored. Exceptions, including the pipe line group rejection, are logged here and do not
        /// reach the code that raised the event.
        /// </summary>
        private void OnACPOperation(object sender, ACPOperationEventArgs e) {

            try {
                if(e.OperationType == ACPOperationType.ObjectAdded) {
                    if(_updatingObjIdTag == e.PlantObjectId) {
                        return;
                    }

                    UpdateObjectTagInternal(e.PlantObjectId, true);

                } else if(e.OperationType == ACPOperationType.ObjectPropertiesChanged) {

                    if(_updatingObjIdTag == e.PlantObjectId) {
                        return;
                    }
                    UpdateObjectTag(e.PlantObjectId, e.Properties);

                }
            } catch(Exception ex) {
                Log.Error("[OnACPOperation] - caught ex", ex);
            }


        }

        #endregion // private methods

    }
}
