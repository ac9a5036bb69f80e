/*
 * Copies the tags of a line's start and end assets into the line's From and To properties.
 * UpdateObjectToFromProperties fills both properties of one line-class object on request, from the
 * first LineStartAsset and LineEndAsset relationships whose related object defines Tag. After
 * construction, each Tag edit proposal is pushed into From or To of every object linked to the
 * edited object by those relationships. All reads and writes go through the changes manager, and
 * each write records the source object's Tag as its change source.
 */
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using System.Collections.Generic;

namespace FenroNor.PlantDataManagerCommon
{
    public class ToFromUpdater
    {
        /// <summary>
        /// Used for class, property and relationship lookups; values are read and written through
        /// m_changesMng instead.
        /// </summary>
        private readonly IDatabase_ m_database;
        private readonly IProjectPartChangesManager m_changesMng;

        public ToFromUpdater(IDatabase_ database, IProjectPartChangesManager changesManager)
        {
            m_database = database;
            m_changesMng = changesManager;

            // The subscription is made in the constructor, so propagation begins as soon as the
            // instance exists.
            m_changesMng.DataChangesEvent += OnChangesManager_DataChangesEvent;
        }

        public void UpdateObjectToFromProperties(PlantObjectId objId)
        {
            string objClassName = m_database.GetObjectClassName(objId);

            // Only objects whose class is related to "Lines" are handled; any other class returns
            // without writing.
            if (!m_database.AreClassesRelated("Lines", objClassName))
            {
                return;
            }

            bool objHasToProperty = m_database.IsClassPropertyDefined(objClassName, "To");
            bool objHasFromProperty = m_database.IsClassPropertyDefined(objClassName, "From");

            // Both To and From must be defined; a class with only one of them gets neither.
            if (objHasToProperty && objHasFromProperty)
            {
                bool toPropertyAssigned = false;
                bool fromPropertyAssigned = false;

                // Walks relationships where this object has the Second role; the flags keep only
                // the first usable start and end assets, so later ones are ignored.
                foreach (Relationship relationship in m_database.GetRelationships(objId, RelationshipRole.Second, false))
                {
                    if (!fromPropertyAssigned && relationship.RelationshipName == "LineStartAsset")
                    {
                        string relatedObjClassName = m_database.GetObjectClassName(relationship.RelatedPlantObjectId);
                        bool relatedObjHasTagProperty = m_database.IsClassPropertyDefined(relatedObjClassName, "Tag");

                        // A related object without a Tag property is skipped, and a later
                        // relationship of the same name may supply the value instead.
                        if (relatedObjHasTagProperty)
                        {
                            // The value is written as read, including null when the related object
                            // has no tag value.
                            object newFromValue = m_changesMng.GetObjectProperty(relationship.RelatedPlantObjectId, "Tag");
                            var changeSourceObjProps = new List<ObjectPropertyPair>
                            {
                                new ObjectPropertyPair(relationship.RelatedPlantObjectId, "Tag")
                            };

                            m_changesMng.SetNewData(objId, "From", newFromValue, ChangeSource.Tag, changeSourceObjProps);
                            fromPropertyAssigned = true;
                        }
                    }
                    else if (!toPropertyAssigned && relationship.RelationshipName == "LineEndAsset")
                    {
                        string relatedObjClassName = m_database.GetObjectClassName(relationship.RelatedPlantObjectId);
                        bool relatedObjHasTagProperty = m_database.IsClassPropertyDefined(relatedObjClassName, "Tag");

                        if (relatedObjHasTagProperty)
                        {
                            object newToValue = m_changesMng.GetObjectProperty(relationship.RelatedPlantObjectId, "Tag");
                            var changeSourceObjProps = new List<ObjectPropertyPair>
                            {
                                new ObjectPropertyPair(relationship.RelatedPlantObjectId, "Tag")
                            };

                            m_changesMng.SetNewData(objId, "To", newToValue, ChangeSource.Tag, changeSourceObjProps);
                            toPropertyAssigned = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When a tag changes, copies it into From or To of each related object linked by
        /// LineStartAsset or LineEndAsset, in either role, that defines the property. Every such
        /// related object is written for each change.
        /// </summary>
        private void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            foreach (var change in e.Changes)
            {
                // Only edit proposals on Tag are propagated; additions and other properties are
                // ignored.
                if (change.ChangeType == ChangeType.EditProposal)
                {
                    PlantObjectEditProposalInfo changeInfo = (PlantObjectEditProposalInfo)change;
                    if (changeInfo.PropertyName == "Tag")
                    {
                        // The Any role is used here, and unlike UpdateObjectToFromProperties the
                        // related object's class is not checked against "Lines", only whether it
                        // defines the target property.
                        foreach (Relationship relationship in m_database.GetRelationships(changeInfo.PlantObjectId, RelationshipRole.Any, false))
                        {
                            if (relationship.RelationshipName == "LineStartAsset")
                            {
                                string relatedObjClassName = m_database.GetObjectClassName(relationship.RelatedPlantObjectId);
                                if (m_database.IsClassPropertyDefined(relatedObjClassName, "From"))
                                {
                                    var changeSourceObjProps = new List<ObjectPropertyPair>
                                    {
                                        new ObjectPropertyPair(changeInfo.PlantObjectId, "Tag")
                                    };
                                    // The proposed new tag is copied as is, without reading it
                                    // back from the changes manager.
                                    m_changesMng.SetNewData(relationship.RelatedPlantObjectId, "From", changeInfo.NewValue, ChangeSource.Tag, changeSourceObjProps);
                                }
                            }
                            else if (relationship.RelationshipName == "LineEndAsset")
                            {
                                string relatedObjectClassName = m_database.GetObjectClassName(relationship.RelatedPlantObjectId);
                                if (m_database.IsClassPropertyDefined(relatedObjectClassName, "To"))
                                {
                                    var changeSourceObjProps = new List<ObjectPropertyPair>
                                    {
                                        new ObjectPropertyPair(changeInfo.PlantObjectId, "Tag")
                                    };
                                    m_changesMng.SetNewData(relationship.RelatedPlantObjectId, "To", changeInfo.NewValue, ChangeSource.Tag, changeSourceObjProps);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
