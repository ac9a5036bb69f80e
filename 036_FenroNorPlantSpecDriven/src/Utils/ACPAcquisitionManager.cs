/*
 * Computes acquired property values for Plant objects from the project's acquisition rules and
 * writes them back through an object data accessor. The constructor takes the database, rules and
 * ACP database from the project part and, when an ACP database exists, subscribes OnACPOperation
 * to its operation event. Adding an object, changing its properties, or adding or deleting a
 * relationship then recomputes the affected properties. Every computed value comes from
 * GetAcquisitionValueInternal, which chooses one of four operator-specific methods by the rule's
 * operator type. A property with no matching rule, or an operator of another type, yields DBNull.
 */
using System.Linq;
namespace FenroNor.PlantSpecDriven.Utils
{
    using System;
    using System.Collections.Generic;
    using FenroNor.PlantToolLogger;
    using log4net;
    using FenroNor.ElriTor;
    using FenroNor.ElriTor.RuleOperator;
    using FenroNor.ElriTor.ACP;
    using PlantToolsCommon;
    using System.Collections.Specialized;
    using Autodesk.ProcessPower.PartsRepository;
    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;

    public class ACPAcquisitionManager : IAcquisitionManager
    {
        private readonly IProjectPart_ _prjPart;
        /// <summary>
        /// HasUpdateTriggersForClass iterates its triggers, which is why the constructor rejects a
        /// null value.
        /// </summary>
        private readonly ProjectPartRules _rules;
        private readonly IDatabase_ _database;
        private readonly IObjectDataAccessor _objDataAccessor;
        /// <summary>
        /// Can be null; in that case no event is subscribed, and values change only through the
        /// public update methods.
        /// </summary>
        private readonly IACPDatabase _acpDb;

        private static ILog Log { get {return LogHelper.Log(); } }

        public ACPAcquisitionManager(IProjectPart_ projectPart, IObjectDataAccessor objectDataAccessor)
        {
            _prjPart = projectPart;
            _database = projectPart.Database;
            _acpDb = _database.ACPDatabase;
            _rules = _database.ProjectRules;
            if (_rules == null)
            {
                throw new System.Exception("Project part rules not initialized");
            }
            _objDataAccessor = objectDataAccessor;

            // The handler stays attached for the lifetime of this manager, so object and
            // relationship changes in the ACP database trigger recomputation.
            if (_acpDb != null)
            {
                _acpDb.ACPOperation += OnACPOperation;
            }
        }

        #region AcquisitionManager Implementation

        /// <summary>
        /// Returns true at the first trigger whose action is Update, whose target equals the given
        /// target, and whose table the database reports as related to className. Returns false when
        /// the trigger list is empty or no trigger matches.
        /// </summary>
        public bool HasUpdateTriggersForClass(string className, TriggerTarget target)
        {
            foreach (ITrigger t in _rules.Triggers)
            {
                if (t.Action == TriggerAction.Update && t.Target == target)
                {
                    if (_database.AreClassesRelated(t.TableName, className))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

 
        /// <summary>
        /// A null list is a no-op. The class name is looked up once and reused for every property.
        /// Names that are not acquisition properties are skipped inside the internal method.
        /// </summary>
        public void UpdateAcquisitionProperties(PlantObjectId objectId, List<string> properties, 
            bool ignoreAcquisitionMode)
        {
            if (properties == null)
            {
                return;
            }

            string objClassName = _database.GetObjectClassName(objectId);
            foreach (string propName in properties)
            {
                UpdateAcquisitionPropertyInternal(objectId, propName, objClassName, ignoreAcquisitionMode);
            }
        }

        public void UpdateAcquisitionProperty(PlantObjectId objectId, string propertyName, 
            bool ignoreAcquisitionMode)
        {
            string objClassName = _database.GetObjectClassName(objectId);
            UpdateAcquisitionPropertyInternal(objectId, propertyName, objClassName, ignoreAcquisitionMode);
        }

 
        /// <summary>
        /// Recomputes every property defined for the object's class while honouring Override mode.
        /// Nothing happens when the class has no definition.
        /// </summary>
        public void UpdateAcquisitionProperties(PlantObjectId objectId)
        {
            string objClassName = _database.GetObjectClassName(objectId);

            IClassDefinition classDef = _database.GetClassDefinition(objClassName);
            if (classDef != null)
            {
                foreach (IClassPropertyDefinition prop in classDef.Properties)
                {
                    UpdateAcquisitionPropertyInternal(objectId, prop.Name, objClassName, false);
                }
            }
        }

        /// <summary>
        /// Computes the value without writing it. The out list names the related object and column
        /// pairs the value was read from, and is null for drawing and project property rules.
        /// </summary>
        public object GetAcquisitionValue(PlantObjectId objectId, string propertyName,
            out List<ObjectPropertyPair> acqSrcObjPropPairList)
        {
            return GetAcquisitionValueInternal(objectId, propertyName, out acqSrcObjPropPairList);
        }

        public object GetAcquisitionValue(PlantObjectId objectId, string propertyName)
        {
            List<ObjectPropertyPair> acqSrcObjPropPairList;
            return GetAcquisitionValue(objectId, propertyName, out acqSrcObjPropPairList);
        }

        #endregion

        /// <summary>
        /// Any exception is logged and swallowed, so a failed recomputation does not propagate back
        /// into the code that raised the ACP operation.
        /// </summary>
        private void OnACPOperation(object sender, ACPOperationEventArgs e)
        {
            try
            {
                switch (e.OperationType)
                {
                    case ACPOperationType.ObjectAdded:
                        UpdateAcquisitionPropertiesForNewlyAddedObject(e.PlantObjectId);
                        break;
                    case ACPOperationType.ObjectPropertiesChanged:
                        // Only the properties reported as changed are recomputed, and properties
                        // in Override mode keep their values.
                        UpdateAcquisitionProperties(e.PlantObjectId, e.Properties, false);
                        break;

                    case ACPOperationType.RelationshipAdded:
                    case ACPOperationType.RelationshipDeleted:
                        // After a relationship change, each side is checked separately and
                        // refreshed only when it is not placed. One side, both sides or neither
                        // may be updated.
                        if (e.PlantObjectId.IsNotPlaced)
                        {
                            UpdateAcquisitionProperties(e.PlantObjectId);
                        }

                        if (e.RelatedPlantObjectId.IsNotPlaced)
                        {
                            UpdateAcquisitionProperties(e.RelatedPlantObjectId);
                        }
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnACPOperation] - caught ex", ex);
            }
        }

        /// <summary>
        /// Unlike UpdateAcquisitionPropertyInternal, this path skips the Override check and writes
        /// every acquisition property of a new object.
        /// </summary>
        private void UpdateAcquisitionPropertiesForNewlyAddedObject(PlantObjectId objectId)
        {
            string objClassName = _database.GetObjectClassName(objectId);

            IClassDefinition classDef = _database.GetClassDefinition(objClassName);
            if (classDef != null)
            {
                foreach (IClassPropertyDefinition prop in classDef.Properties)
                {
                    IAcquisitionRule acqRule;
                    if (_database.IsAcquisitionProperty(objClassName, prop.Name, out acqRule))
                    {
                        // new objects we automatically set all acquisition properties
                        // since the object has just been added.
                        List<ObjectPropertyPair> acqSrcObjPropPairList;
                        object acqValue = GetAcquisitionValueInternal(objectId, prop.Name, out acqSrcObjPropPairList);
                        _objDataAccessor.SetObjectProperty(objectId, acqRule.ColumnName, acqValue);

                        // After the initial write, a rule marked InitializeOnly that can be
                        // overridden switches the property to Override mode. The mode is keyed
                        // here by the property name, while UpdateAcquisitionPropertyInternal reads
                        // it by the rule's column name.
                        if (acqRule.InitializeOnly && !acqRule.NotOverridable)
                        {
                            _objDataAccessor.SetAcquisitionMode(objectId, prop.Name, AcquisitionMode.Override);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The value is written to the rule's column name, not to the property name.
        /// </summary>
        private void UpdateAcquisitionPropertyInternal(PlantObjectId objectId, 
            string propertyName, string objClassName, bool ignoreAcquisitionMode)
        {
            IAcquisitionRule acqRule;
            if (!_database.IsAcquisitionProperty(objClassName, propertyName, out acqRule))
            {
                return;
            }

            // With ignoreAcquisitionMode set to false, a property the user has put in Override
            // mode keeps its stored value and is not recomputed.
            if (!ignoreAcquisitionMode)
            {
                AcquisitionMode acqMode = _objDataAccessor.GetAcquisitionMode(objectId, acqRule.ColumnName);
                if (acqMode == AcquisitionMode.Override)
                {
                    return;
                }
            }

            List<ObjectPropertyPair> acqSrcObjPropPairList;
            object acqValue = GetAcquisitionValueInternal(objectId, propertyName,
                out acqSrcObjPropPairList);
            _objDataAccessor.SetObjectProperty(objectId, acqRule.ColumnName, acqValue);
        }
        /// <summary>
        /// The class name is looked up again here, even when callers already have it, so the public
        /// GetAcquisitionValue works on its own.
        /// </summary>
        private object GetAcquisitionValueInternal(PlantObjectId objectId, string propertyName,
            out List<ObjectPropertyPair> acqSourceObjPropList)
        {
            acqSourceObjPropList = null;

            object value = System.DBNull.Value;

            string objClassName = _database.GetObjectClassName(objectId);
            IAcquisitionRule acqRule;
            if (!_database.IsAcquisitionProperty(objClassName, propertyName, out acqRule))
            {
                return System.DBNull.Value;
            }

            if (acqRule.Operator is RelatedTableColumnOperator)
            {
                value = GetAcquisitionValueInternal_RelatedTableColumnOperator(objectId, propertyName,
                    acqRule, out acqSourceObjPropList);
            }
            else if (acqRule.Operator is AnyRelatedTableColumnOperator)
            {
                value = GetAcquisitionValueInternal_AnyRelatedTableColumnOperator(objectId, propertyName,
                    acqRule, out acqSourceObjPropList);
            }
            else if (acqRule.Operator is DrawingPropertyOperator)
            {
                value = GetAcquisitionValueInternal_DrawingPropertyOperator(objectId, propertyName,
                    acqRule, out acqSourceObjPropList);
            }
            else if (acqRule.Operator is ProjectPropertyOperator)
            {
                value = GetAcquisitionValueInternal_ProjectPropertyOperator(objectId, propertyName,
                    acqRule, out acqSourceObjPropList);
            }

            return value;
        }

        /// <summary>
        /// Reads the rule's column from each related object that satisfies three conditions: the
        /// relationship name and both roles match the operator, and the related class belongs to
        /// the operator's table. Examples: one source with "A" gives "A"; two sources with "A" and
        /// "A" give "A"; "A" and "B" give DBNull; no matching source gives DBNull and a null source
        /// list.
        /// </summary>
        private object GetAcquisitionValueInternal_RelatedTableColumnOperator(PlantObjectId objectId,
            string propertyName, IAcquisitionRule acqRule, out List<ObjectPropertyPair> acqSourceObjPropList)
        {
            acqSourceObjPropList = null;

            object value = System.DBNull.Value;

            bool isFirst = true;
            bool valueIsConsistent = true;

            RelatedTableColumnOperator op = (RelatedTableColumnOperator)acqRule.Operator;

            // The relationships are materialised into a list before the loop queries the database
            // further for each one.
            List<Relationship> relationships = _database.GetRelationships(objectId, RelationshipRole.Any, false).ToList();
            foreach (Relationship relationship in relationships)
            {
                if (relationship.RelationshipName == op.RelationshipTypeName &&
                    relationship.RelatedObjectRole == op.SourceRole && relationship.MainObjectRole  == op.TargetRole)
                {
                    string relatedObjClassName = _database.GetObjectClassName(relationship.RelatedPlantObjectId);
                    if (_database.AreClassesRelated(op.TableName, relatedObjClassName))
                    {
                        object relatedValue = _objDataAccessor.GetObjectProperty(relationship.RelatedPlantObjectId,
                            op.ColumnName);

                        // Each value is compared with the previous one using object.Equals. A
                        // single mismatch marks the whole set as inconsistent even if later values
                        // agree again.
                        if (!isFirst)
                        {
                            if (!object.Equals(value, relatedValue))
                            {
                                valueIsConsistent = false;
                            }
                        }
                        else
                        {
                            isFirst = false;
                        }

                        if (acqSourceObjPropList == null)
                        {
                            acqSourceObjPropList = new List<ObjectPropertyPair>();
                        }

                        acqSourceObjPropList.Add(new ObjectPropertyPair(relationship.RelatedPlantObjectId,
                            op.ColumnName));

                        // The last matching value is the one kept, and it is returned only when
                        // all values agreed.
                        value = relatedValue;
                    }
                }
            }

            // A single source cannot be inconsistent, so its value is returned even when it is
            // null or DBNull.
            if ((acqSourceObjPropList != null) && (acqSourceObjPropList.Count > 1))
            {
                if (!valueIsConsistent)
                {
                    value = System.DBNull.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Same consistency rule as the related-table operator, but every relationship counts,
        /// whatever its name or roles, as long as the related class belongs to the operator's
        /// table.
        /// </summary>
        private object GetAcquisitionValueInternal_AnyRelatedTableColumnOperator(PlantObjectId objectId,
            string propertyName, IAcquisitionRule acqRule, out List<ObjectPropertyPair> acqSourceObjPropList)
        {
            acqSourceObjPropList = null;

            object value = System.DBNull.Value;

            bool isFirst = true;
            bool valueIsConsistent = true;

            AnyRelatedTableColumnOperator op = (AnyRelatedTableColumnOperator)acqRule.Operator;

            List<Relationship> relationships = _database.GetRelationships(objectId, RelationshipRole.Any, false).ToList();
            foreach (Relationship relationship in relationships)
            {
                string relatedObjClassName = _database.GetObjectClassName(relationship.RelatedPlantObjectId);
                if (_database.AreClassesRelated(op.TableName, relatedObjClassName))
                {
                    object relatedValue = _objDataAccessor.GetObjectProperty(relationship.RelatedPlantObjectId,
                        op.ColumnName);

                    if (!isFirst)
                    {
                        if (!object.Equals(value, relatedValue))
                        {
                            valueIsConsistent = false;
                        }
                    }
                    else
                    {
                        isFirst = false;
                    }

                    if (acqSourceObjPropList == null)
                    {
                        acqSourceObjPropList = new List<ObjectPropertyPair>();
                    }

                    acqSourceObjPropList.Add(new ObjectPropertyPair(relationship.RelatedPlantObjectId,
                        op.ColumnName));

                    value = relatedValue;
                }
            }

            if ((acqSourceObjPropList != null) && (acqSourceObjPropList.Count > 1))
            {
                if (!valueIsConsistent)
                {
                    value = System.DBNull.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Reads one drawing property from every drawing that contains the object and returns it
        /// only if all drawings agree. For example, "X" and "X" give "X", while "X" and "Y" give
        /// DBNull.
        /// </summary>
        private object GetAcquisitionValueInternal_DrawingPropertyOperator(PlantObjectId objectId, string propertyName,
            IAcquisitionRule acqRule, out List<ObjectPropertyPair> acqSourceObjPropList)
        {
            acqSourceObjPropList = null;

            object value = System.DBNull.Value;

            DrawingPropertyOperator op = (DrawingPropertyOperator)acqRule.Operator;

            StringCollection drawingGuids = _database.GetObjectDrawingGuids(objectId);
            // An object that appears in no drawing keeps the DBNull default.
            if (drawingGuids.Count > 0)
            {
                string drawingPropValue = null;
                for (int i = 0; i < drawingGuids.Count; i++)
                {
                    string drawingGuid = drawingGuids[i];
                    string currentDrawingPropValue = _prjPart.GetDrawingProperties(drawingGuid).
                        GetPropertyValue(op.CategoryName, op.PropertyName);

                    // The first mismatch clears the value and stops the loop, so the remaining
                    // drawings are not read.
                    if (i > 0)
                    {
                        if (!object.Equals(drawingPropValue, currentDrawingPropValue))
                        {
                            drawingPropValue = null;
                            break;
                        }
                    }

                    drawingPropValue = currentDrawingPropValue;
                }

                // A null or empty string is treated the same as no value and becomes DBNull.
                if (string.IsNullOrEmpty(drawingPropValue))
                {
                    value = System.DBNull.Value;
                }
                else
                {
                    value = drawingPropValue;
                }
            }

            return value;
        }

        /// <summary>
        /// Reads the category and property named by the operator from the project properties. The
        /// value is the same for every object, and null or empty text becomes DBNull.
        /// </summary>
        private object GetAcquisitionValueInternal_ProjectPropertyOperator(PlantObjectId objectId, string propertyName,
            IAcquisitionRule acqRule, out List<ObjectPropertyPair> acqSourceObjPropList)
        {
            acqSourceObjPropList = null;

            object value = System.DBNull.Value;

            ProjectPropertyOperator op = (ProjectPropertyOperator)acqRule.Operator;

            string projPropValue = _prjPart.PlantProject.GetProjectProperties().
                GetPropertyValue(op.CategoryName, op.PropertyName);
            if (string.IsNullOrEmpty(projPropValue))
            {
                value = System.DBNull.Value;
            }
            else
            {
                value = projPropValue;
            }

            return value;
        }
    }
}
