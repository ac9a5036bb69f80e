/*
 * Keeps acquisition-ruled properties of plant objects up to date. A rule, looked up through the
 * database by class and property, derives a value from related objects' columns, from the object's
 * drawings or from the project properties. The result is written back through the changes manager,
 * marked ChangeSource.AcquisitionRule and carrying the source object-property pairs. Recomputation
 * is driven by the changes manager's DataChangesEvent, subscribed in the constructor: edit
 * proposals go to trigger processing, and additions, deletions and relationship changes go to
 * per-object refreshes. Properties in Override acquisition mode are skipped unless a caller passes
 * ignoreAcquisitionMode.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.PlantToolsCommon;

using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.DataCacheLibrary;
using RuleOperator = FenroNor.ElriTor.RuleOperator;
using log4net;

namespace FenroNor.PlantDataManagerCommon
{
    public class AcquisitionManager
    {
        /// <summary>
        /// Takes the database and its ProjectRules from the project part, so the part's database
        /// must already have its rules loaded before this manager is built.
        /// </summary>
        public AcquisitionManager(IProjectPart_ projectPart, IProjectPartChangesManager changesManager)
        {
            _prjPart = projectPart;
            _database = projectPart.Database;
            _rules = _database.ProjectRules;
            _changesMng = changesManager;
            
            // Triggers and rule lookups in ProcessTriggers go through _rules, so construction
            // fails early rather than failing later inside the event handler.
            if (_rules == null )
            {
                throw new Exception("Project part rules not initialized");
            }

            // From here on, every change batch raised by the changes manager re-enters this class
            // through OnChangesManager_DataChangesEvent.
            _changesMng.DataChangesEvent += OnChangesManager_DataChangesEvent;
        }


        /// <summary>
        /// When ignoreAcquisitionMode is true, a value locked by Override is recomputed
        /// and overwritten anyway.
        /// </summary>
        public void UpdateAcquisitionProperty( PlantObjectId objectId, string propertyName,
                                               bool ignoreAcquisitionMode )
        {
            // A property without an acquisition rule makes the internal call return without
            // writing anything.
            string objClassName = _database.GetObjectClassName(objectId);
            
            UpdateAcquisitionPropertyInternal( objectId, propertyName, objClassName, ignoreAcquisitionMode );
        }


        /// <summary>
        /// Refreshes every acquisition property of one object by walking all properties of its
        /// class; properties without a rule are filtered out inside
        /// UpdateAcquisitionPropertyInternal.
        /// </summary>
        public void UpdateAcquisitionProperties( PlantObjectId objectId)
        {
            string objClassName = _database.GetObjectClassName(objectId);
            // An object whose class name cannot be resolved, such as one that no longer exists, is
            // silently skipped.
            if (string.IsNullOrEmpty(objClassName)) return;
            IClassDefinition classDefinition = _database.GetClassDefinition(objClassName);
            if (classDefinition == null) return;
 
            foreach( IClassPropertyDefinition propDef in classDefinition.Properties)
            {
                // Passing false keeps properties in Override mode untouched during bulk refreshes.
                UpdateAcquisitionPropertyInternal(objectId, propDef.Name, objClassName, false);
            }
        }


        /// <summary>
        /// Returns DBNull.Value when the property has no acquisition rule; the out list is null
        /// when no related object supplied a value.
        /// </summary>
        public object GetAcquisitionValue( PlantObjectId objectId, string propertyName,
                                           out List<ObjectPropertyPair> acqSrcObjPropPairList)
        {
            return GetAcquisitionValueInternal( objectId, propertyName, out acqSrcObjPropPairList );
        }

         
        /// <summary>
        /// Unlike the bulk refresh, this writes every acquisition property without reading the
        /// acquisition mode, because a brand-new object has nothing to override yet.
        /// </summary>
        private void UpdateAcquisitionPropertiesForNewlyAddedObject( PlantObjectId plantObjectId)
        {
            string objClassName = _database.GetObjectClassName(plantObjectId);
            if (string.IsNullOrEmpty(objClassName)) return;
            IClassDefinition classDefinition = _database.GetClassDefinition(objClassName);
            if (classDefinition == null) return;

            foreach( IClassPropertyDefinition propDef in classDefinition.Properties )
            {
                if (_database.IsAcquisitionProperty(objClassName, propDef.Name, out IAcquisitionRule acqRule))
                {
                    object val = GetAcquisitionValueInternal(plantObjectId, propDef.Name, out var acqSrcObjPropPairList);
                    _changesMng.SetNewData(plantObjectId, acqRule.ColumnName, val, ChangeSource.AcquisitionRule, acqSrcObjPropPairList);

                    /* deal with InitializeOnly property */
                    if (acqRule.InitializeOnly && !acqRule.NotOverridable)
                    {
                        // An InitializeOnly rule that may be overridden is frozen after its first
                        // value: Override mode makes every later refresh return before
                        // recomputing.
                        _changesMng.SetAcquisitionMode(plantObjectId, propDef.Name, AcquisitionMode.Override);
                    }
                }
            }
        }


        /// <summary>
        /// Shared step for the public update paths: resolve the rule, honour Override unless told
        /// not to, then compute and store the value.
        /// </summary>
        private void UpdateAcquisitionPropertyInternal( PlantObjectId objectId, string propertyName, string objClassName,
                                                        bool ignoreAcquisitionMode)
        {
            if (!_database.IsAcquisitionProperty(objClassName, propertyName, out IAcquisitionRule acqRule))
            {
                return;
            }

            if( !ignoreAcquisitionMode )
            {   
                // The mode is read by the rule's ColumnName, the same key SetNewData writes to.
                var acqMode = _changesMng.GetAcquisitionMode(objectId, acqRule.ColumnName);
                if (acqMode == AcquisitionMode.Override)
                    return;
            }

            object val = GetAcquisitionValueInternal(objectId, propertyName, out var acqSrcObjPropPairList);
            _changesMng.SetNewData(objectId, acqRule.ColumnName, val, ChangeSource.AcquisitionRule, acqSrcObjPropPairList);
        }


        /// <summary>
        /// Computes a rule's value without writing it. The default and every no-result case is
        /// DBNull.Value, and only the two related-column operators fill the source list.
        /// </summary>
        private object GetAcquisitionValueInternal( PlantObjectId objectId, IAcquisitionRule acqRule,
                                                    out List<ObjectPropertyPair> acqSourceObjPropList )
        {
            acqSourceObjPropList = null;
            object val = DBNull.Value;
            
            // Gathers the column from every related object, in any role, whose class is related to
            // the rule's table.
            if (acqRule.Operator is RuleOperator.AnyRelatedTableColumnOperator op1)
            {
                bool first = true;
                bool allEqual = true;
                var objRelationships = _database.GetRelationships( objectId, RelationshipRole.Any, false );
                foreach (var rel in objRelationships)
                {
                    string relObjClassName = _database.GetObjectClassName(rel.RelatedPlantObjectId);
                    if (_database.AreClassesRelated(op1.TableName, relObjClassName))
                    {
                        object relatedValue = _changesMng.GetObjectProperty( rel.RelatedPlantObjectId, op1.ColumnName);

                        // Empty strings count as no value and are neither compared nor listed,
                        // while null or non-string values still take part.
                        if( ! (relatedValue is string relatedText && string.IsNullOrEmpty(relatedText)) )
                        {
                            if (!first)
                            {
                                if (!Equals(val, relatedValue))
                                {
                                    // allEqual turns false as soon as two non-empty values
                                    // differ.
                                    allEqual = false;
                                }
                            }
                            else
                            {
                                first = false;
                            }

                            if (acqSourceObjPropList == null)
                                acqSourceObjPropList = new List<ObjectPropertyPair>();

                            acqSourceObjPropList.Add(new ObjectPropertyPair( rel.RelatedPlantObjectId, op1.ColumnName));
                            // The last non-empty value wins; the comparisons above only decide
                            // whether it is kept.
                            val = relatedValue;
                        }
                    }
                }

                // Example: related values "A", "", "A" give two sources that agree, so "A" is
                // returned with two pairs. Values "A" and "B" give DBNull.Value, but the two
                // source pairs are still returned.
                if (acqSourceObjPropList is {Count: > 1} && !allEqual)
                {
                    val = DBNull.Value;
                }
            }
            else if (acqRule.Operator is RuleOperator.RelatedTableColumnOperator op2)
            {
                // Same gathering as above, but only relationships of the rule's type and role pair
                // contribute.
                bool first = true;
                bool allEqual = true;

                var objRelationships = _database.GetRelationships( objectId, RelationshipRole.Any, false);
                foreach (var rel in objRelationships)
                {
                    /* check if relationship type matches */
                    if (rel.RelationshipName != op2.RelationshipTypeName)
                        continue;

                    /* check if roles match. only supported format f(instance, related) so instance must be source */
                    if (rel.RelatedObjectRole != op2.SourceRole)   
                        continue;

                    // The related object must play the rule's SourceRole and the instance itself
                    // its TargetRole.
                    if (rel.MainObjectRole != op2.TargetRole) 
                        continue;

                    string relObjClassName = _database.GetObjectClassName(rel.RelatedPlantObjectId);
                    if ( _database.AreClassesRelated(op2.TableName, relObjClassName))
                    {  
                        object relatedValue = _changesMng.GetObjectProperty(rel.RelatedPlantObjectId, op2.ColumnName);

                        if( ! (relatedValue is string relatedText && string.IsNullOrEmpty(relatedText)) )
                        {
                            if (!first)
                            {
                                if (!Equals(val, relatedValue))
                                {
                                    allEqual = false;
                                }
                            }
                            else
                            {
                                first = false;
                            }

                            if (acqSourceObjPropList == null)
                                acqSourceObjPropList = new List<ObjectPropertyPair>();

                            acqSourceObjPropList.Add( 
                                new ObjectPropertyPair( rel.RelatedPlantObjectId, op2.ColumnName));
                            val = relatedValue;
                        }
                    }
                }

                if (acqSourceObjPropList is {Count: > 1} && !allEqual)
                {
                    val = DBNull.Value;
                }
            }
            else if (acqRule.Operator is RuleOperator.DrawingPropertyOperator draOp)
            {
                // An object placed on no drawing has no drawing value.
                StringCollection objDraGuids = _database.GetObjectDrawingGuids(objectId);
                if (objDraGuids.Count == 0) return val;  //DBNull.Value

                string val1 = null;
                for (int i = 0; i < objDraGuids.Count; i++)
                {
                    var dragId = objDraGuids[i];
                    CategorizedProperties dragProps = _prjPart.GetDrawingProperties(dragId);
                    string val2 = dragProps.GetPropertyValue( draOp.CategoryName, draOp.PropertyName );
                    // Each drawing is compared with the previous one. Example: "P1", "P1" yields
                    // "P1", while "P1", "P2" clears the result and stops, giving DBNull.Value.
                    if (i > 0)
                    {
                        if (!Equals(val1, val2))
                        {
                            val1 = null;
                            break;
                        }
                    }

                    val1 = val2;
                }

                // A missing or empty drawing property is stored as DBNull.Value, not as an empty
                // string.
                if (string.IsNullOrEmpty(val1))
                {
                    val = DBNull.Value;
                }
                else
                {
                    val = val1;
                }
            }
            else if (acqRule.Operator is RuleOperator.ProjectPropertyOperator ppOp)
            {
                // The value is the same for every object in the project and depends only on
                // category and property name.
                CategorizedProperties projProps = _prjPart.PlantProject.GetProjectProperties();
                
                var projVal = projProps.GetPropertyValue(ppOp.CategoryName, ppOp.PropertyName);
                if( string.IsNullOrEmpty(projVal))
                {
                    val = DBNull.Value;
                }
                else
                {
                    val = projVal;
                }
            }
            else
            {
                // Operators other than the four handled here produce no value.
                return val;  // DBNull.Value
            }

            return val;
        }


        /*
         * Here any attempts to delay or cache acquisition results elsewhere is meaningless 
         * because acq. rule is determined from className and propName and can only
         * result to exactly one relationship based on GetRelationship() results 
         */
         private object GetAcquisitionValueInternal( PlantObjectId objectId, string propertyName,
                                                     out List<ObjectPropertyPair> acqSourceObjPropList)
        {
            // Resolves the rule from the object's class and property name, then defers to the
            // rule-based overload above.
            string objClassName = _database.GetObjectClassName(objectId);
            acqSourceObjPropList = null;
            if (! _database.IsAcquisitionProperty(objClassName, propertyName, out IAcquisitionRule acqRule))
            {
                return DBNull.Value;
            }
 
            return GetAcquisitionValueInternal(objectId, acqRule, out acqSourceObjPropList);
         }


        /*--------------------------------------------------------------------------------------------
         * ProcessChanges
         --------------------------------------------------------------------------------------------*/

        private void ProcessTriggers( PlantObjectEditProposalInfo objEditInfo)
        {
            // For an edited property, finds the Update triggers whose rule reads that property as
            // its source column and refreshes the rule's target on objects related to the edited
            // one.
            var objectId = objEditInfo.PlantObjectId;

            foreach (ITrigger trigger in _rules.Triggers)
            {
                if (trigger.Action != TriggerAction.Update)
                    continue;
                
                IAcquisitionRule acqRule = _rules.GetAcquisitionRule(trigger.RuleName);
                if( acqRule == null )
                     continue;

                // Only related-column rules can match, so drawing and project rules are never
                // re-run by property edits.
                if( !IsAcquisitionTriggeredByPropertyName(acqRule, objEditInfo.PropertyName))
                {
                    continue;
                }

                // The edited object must belong to the trigger's table class for the trigger to
                // fire.
                if (_database.IsObjectOfClassType(objectId, trigger.TableName))
                {
                    /* determine related objects affected by trigger */
                    if (trigger.Target == TriggerTarget.Related)
                    {
                        var relList = _database.GetRelationships( objectId, RelationshipRole.Any, false);
                        foreach (var rel in relList)
                        {
                            // Related objects of other classes are discarded inside
                            // UpdateAcquisitionProperty by the rule's ClassName check, so
                            // iterating every relationship is harmless.
                            UpdateAcquisitionProperty(rel.RelatedPlantObjectId, objectId, acqRule, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when the rule's source column equals the edited property name; for every
        /// other operator it returns false.
        /// </summary>
        private static bool IsAcquisitionTriggeredByPropertyName(IAcquisitionRule acqRule, string propertyName)
        {
            if (acqRule.Operator is RuleOperator.AnyRelatedTableColumnOperator op1)
            {
                return op1.ColumnName == propertyName;
            }
            if (acqRule.Operator is RuleOperator.RelatedTableColumnOperator op2)
            {
                return op2.ColumnName == propertyName;
            }
            return false;
        }


        /// <summary>
        /// Recomputes one rule on one object, returning early for objects without a class name,
        /// objects outside the rule's class, and Override mode unless ignored.
        /// </summary>
        private void UpdateAcquisitionProperty(PlantObjectId poi, PlantObjectId scrPoi, IAcquisitionRule acqRule,
                                               bool ignoreAcquisitionMode)
         {
            if (string.IsNullOrEmpty(_database.GetObjectClassName(poi))) 
            { 
                return;
            }

            if( ! _database.IsObjectOfClassType(poi, acqRule.ClassName) )
            {
                return;
            }

             if( !ignoreAcquisitionMode)
            {
                if (_changesMng.GetAcquisitionMode(poi, acqRule.ColumnName) == AcquisitionMode.Override) 
                {
                    return;
                }
            }

            object val = GetAcquisitionValueInternal( poi, acqRule, out var propList );
            _changesMng.SetNewData(poi, acqRule.ColumnName, val, ChangeSource.AcquisitionRule, propList );
        }


        /*--------------------------------------------------------------------------------------------  
         * DataChangesEvent handler of the changes manager
         --------------------------------------------------------------------------------------------*/
        private void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            // Each change is dispatched by its ChangeType. Types with no branch, such as
            // EditAccepted and NPOTypeChanged, cause no recomputation.
            foreach( var info in e.Changes )
            {
                if (info.ChangeType == ChangeType.EditProposal)
                {
                    // The cast relies on each ChangeType being produced only by its matching info
                    // subclass.
                    var editProposalInfo = (PlantObjectEditProposalInfo)info;

                    /*  process trigers */
                    ProcessTriggers( editProposalInfo );
                }
                else
                {
                    if(info.ChangeType == ChangeType.Added)
                    {
                        var objAddedInfo = (PlantObjectAddedInfo)info;

                        // The new object is filled in first, then its relatives are refreshed,
                        // since their values may read columns of the new object.
                        UpdateAcquisitionPropertiesForNewlyAddedObject(objAddedInfo.PlantObjectId);

                        /* NB: wee need do it because db.CreateRelationship does not trigger EditProposal changes on related objects specifying it as changesource */
                        var relationships = _database.GetRelationships(objAddedInfo.PlantObjectId, RelationshipRole.Any, false);
                        foreach( var rel in relationships  )
                        {
                            UpdateAcquisitionProperties(rel.RelatedPlantObjectId);
                        }
                    }
                    else if (info.ChangeType == ChangeType.Deleted)
                    {
                        var objInfo = (PlantObjectDeletedInfo)info;

                        /* NB: child objects deleted are linkes separately.
                        when object that acquires property is deleted  something needs to be done anyway because 
                        changes are not regenerated
                        */
                        if (objInfo.RelatedObjectIds != null)
                        {
                            // Related ids recorded at deletion may also have been deleted in the
                            // same operation, so only still-valid objects are refreshed.
                            foreach (var poi in objInfo.RelatedObjectIds)
                            {
                                if (_database.IsObjectValid(poi))
                                {
                                    UpdateAcquisitionProperties(poi);
                                }
                            }
                        }
                    }
                    else if (info.ChangeType == ChangeType.RelationshipAdded)
                    {
                        var relInfo = (PlantObjectRelationshipAddedInfo) info;
                        // Both ends of the new link may gain a value source, so each end is
                        // refreshed; the related end only when its id is valid.
                        UpdateAcquisitionProperties(relInfo.PlantObjectId);

                        if (relInfo.RelatedObjectId.IsValid)
                        {
                            UpdateAcquisitionProperties(relInfo.RelatedObjectId);
                        }
                    }
                    else if (info.ChangeType == ChangeType.RelationshipDeleted)
                    {
                        var relInfo = (PlantObjectRelationshipDeletedInfo) info ;
                        // Removing a link can leave the remaining sources unanimous or empty, so
                        // both ends are recomputed.
                        UpdateAcquisitionProperties(relInfo.PlantObjectId);

                        /* this is required for situation when we have 3 related objects and linkes one relationship is removed */
                        if (relInfo.RelatedObjectId.IsValid)
                        {
                            UpdateAcquisitionProperties(relInfo.RelatedObjectId);
                        }
                    }
                }
            }
        }


        /*------------------------------------------------------------------
        fields
        ------------------------------------------------------------------*/
        private static ILog Log => LogHelper.Log ();


        private readonly IProjectPart_ _prjPart;
        /// <summary>
        /// Supplies the triggers and the rule-name lookup used by ProcessTriggers.
        /// </summary>
        private readonly ProjectPartRules _rules;
        private readonly IDatabase_ _database;
        /// <summary>
        /// Used both to read current property values and acquisition modes and to write computed
        /// values.
        /// </summary>
        private readonly IProjectPartChangesManager _changesMng;
    }
}
