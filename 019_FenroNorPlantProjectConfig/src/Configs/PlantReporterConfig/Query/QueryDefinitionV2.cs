/*
 * Holds a report query as three XML-bound types: a definition with a query type, object-type bit
 * flags and a list of items; items that each name a class, its columns and its related classes;
 * and columns that each carry a name, filter and sort settings. QueryDefinitionV2 and ColumnInfoV2
 * are written by XmlSerializer from their attributes and ShouldSerialize methods, while
 * QueryDefinitionItemV2 writes and parses its own XML. Each type can take a snapshot with
 * MakeSaveCopy, which stores a deep clone, and each defines value equality through Compare, which
 * backs == and !=. HasChanges on the definition and on items compares the live object with that
 * snapshot. AssignFrom copies Guids, but equality and hashing leave them out, so a clone keeps its
 * identity yet is compared only by content.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query
{
    /// <summary>
    /// One column's settings. SortOrder None and SortIndex -1 mean "not sorted", and the
    /// ShouldSerialize methods, which XmlSerializer finds by name, leave those defaults and blank
    /// strings out of the XML.
    /// </summary>
    [XmlRoot("ColumnInfo")]
    public class ColumnInfoV2
    {
        private static ILog Log => LogHelper.Log();

        [XmlElement(ElementName = "ColumnName")]
        public string? ColumnName { get; set; }
        /// <summary>
        /// Whitespace-only names are not written, so after a round trip such a name comes back as
        /// null.
        /// </summary>
        public bool ShouldSerializeColumnName() { return !String.IsNullOrWhiteSpace(ColumnName); }

        [XmlElement(ElementName = "Filter")]
        public string? Filter { get; set; }
        public bool ShouldSerializeFilter() { return !String.IsNullOrWhiteSpace(Filter); }

        [XmlElement(ElementName = "SortOrder")]
        public SortOrderType SortOrder { get; set; } = SortOrderType.None;
        public bool ShouldSerializeSortOrder() { return SortOrder != SortOrderType.None; }

        [XmlElement(ElementName = "SortIndex")]
        public int SortIndex { get; set; } = -1;
        public bool ShouldSerializeSortIndex() { return (SortIndex > -1); }

        [XmlIgnore]
        public Guid ColumnInfoGuid { get; set; } = Guid.NewGuid();
        
        public ColumnInfoV2? SaveCopy { get; set; }

        public Boolean IsValid()
        {
            try
            {
                return true;
            }
            catch (ValidationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces any earlier snapshot with a fresh clone, which Compare and == later test
        /// against.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Builds an empty instance and fills it through AssignFrom, so the clone shares this
        /// column's Guid but not its SaveCopy.
        /// </summary>
        public ColumnInfoV2 Clone(Boolean makeSaveCopy = false)
        {
            ColumnInfoV2 clone = new ColumnInfoV2();

            clone.AssignFrom(this, makeSaveCopy);

            return clone;
        }

        /// <summary>
        /// Copies the Guid and the four serialized values; SaveCopy on the target is left as it
        /// was.
        /// </summary>
        public void AssignFrom(ColumnInfoV2 src, Boolean makeSaveCopy = false)
        {
            ColumnInfoGuid = src.ColumnInfoGuid;

            ColumnName = src.ColumnName.StringCopy();
            Filter = src.Filter.StringCopy();
            SortOrder = src.SortOrder;
            SortIndex = src.SortIndex;
        }

        #region "Object overrides"

        public override string ToString()
        {
            return base.ToString() + " <" + ColumnName + "> (V2)>";
        }

        /// <summary>
        /// Compares only the four serialized values, ignoring the Guid and SaveCopy; strings are
        /// compared with ordinal ==. For example, a clone whose Filter was edited from "A" to "B"
        /// is no longer equal to its source.
        /// </summary>
        public bool Compare(ColumnInfoV2 second)
        {
            if (second is null)
            {
                return false;
            }

            if (ColumnName != second.ColumnName ||
                Filter != second.Filter ||
                SortOrder != second.SortOrder ||
                SortIndex != second.SortIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Backs the == and != operators. The null checks use "is null" rather than == because ==
        /// would call back into this method; two nulls are equal, one null is unequal, and
        /// otherwise Compare decides.
        /// </summary>
        public static bool Equals(object? first, object? second)
        {
            if (first is null && second is null)
            {
                return true;
            }

            if (first is null)
            {
                return false;
            }

            if (second is null)
            {
                return false;
            }

            return ((ColumnInfoV2)first).Compare((ColumnInfoV2)second);
        }

        /// <summary>
        /// Pattern matching makes any object that is not a ColumnInfoV2 unequal.
        /// </summary>
        public override bool Equals(object? second)
        {
            if (second is null)
            {
                return false;
            }

            return second is ColumnInfoV2 info &&
                   this.Compare(info);
        }

        public static bool operator ==(ColumnInfoV2? first, ColumnInfoV2? second)
        {
            return ColumnInfoV2.Equals(first, second);
        }

        public static bool operator !=(ColumnInfoV2? first, ColumnInfoV2? second)
        {
            return !ColumnInfoV2.Equals(first, second);
        }

        /// <summary>
        /// Mixes the same four values that Compare uses, so equal columns always hash equally;
        /// unchecked lets the multiplications wrap on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = unchecked(7 * 3);
            // When ColumnName is null, the lifted XOR is null and GetValueOrDefault yields 0, so
            // hash becomes 0 and the starting 21 no longer counts.
            hash = unchecked((hash ^ ColumnName?.GetHashCode()).GetValueOrDefault() * 3);
            hash = unchecked((hash ^ Filter?.GetHashCode()).GetValueOrDefault() * 3);
            // Multiplication binds tighter than ^, so this evaluates ((hash ^ sortOrderHash) * 3)
            // ^ sortIndexHash.
            hash = unchecked((hash
                ^ SortOrder.GetHashCode()) * 3
                ^ SortIndex.GetHashCode());

            return hash;
        }

        #endregion
    }

    /// <summary>
    /// The top-level query. Changing QueryType through the property swaps the Items list and may
    /// reset IncludeRelatedProperties, while the XML path sets the type without either effect.
    /// </summary>
    [XmlRoot("QueryDefinition")]
    public class QueryDefinitionV2
    {
        /// <summary>
        /// Item lists kept per query type, so that switching back to a type restores what was
        /// entered for it. The lists are stored by reference, not copied.
        /// </summary>
        private readonly Dictionary<QueryType, List<QueryDefinitionItemV2>> _previousQueryTypeItems = new Dictionary<QueryType, List<QueryDefinitionItemV2>>();
        /// <summary>
        /// The IncludeRelatedProperties value that was in effect when the type last left
        /// PIDClasses; it stays null until the first such switch.
        /// </summary>
        private bool? _previusIncludeRelatedPropsFlag;
        /// <summary>
        /// Starting type for new instances, and the value that stands until XML or code sets
        /// another.
        /// </summary>
        private QueryType _queryType = QueryType.PIDClasses;
        private static ILog Log => LogHelper.Log();

        [XmlArray("Items")]
        [XmlArrayItem(typeof(QueryDefinitionItemV2), ElementName = "QueryDefinitionItem")]
        public List<QueryDefinitionItemV2> Items { get; set; } = new List<QueryDefinitionItemV2>();

        // Loading sets the type directly, so items read from the file stay in Items.
        [XmlElement(ElementName = "QueryType")]
        public QueryType XMLQueryType
        {
            get { return _queryType; }
            set { _queryType = value; }
        }

        [XmlIgnore]
        public QueryType QueryType
        {
            // Setting the current value does nothing. Example: with type PIDClasses, Items [A] and
            // IncludeRelatedProperties true, switching to another type X stores [A] under
            // PIDClasses, saves true, sets the flag to false and gives X an empty list; switching
            // back stores X's list and restores [A] and true.
            get { return _queryType; }
            set
            {
                if (this._queryType != value)
                {
                    // Save previous items in a temporary variable that will be returned if the user changes the QueryType back
                    List<QueryDefinitionItemV2>? previousItems = null;
                    // Looked up before the stash below is updated, so a type with no stored list
                    // falls back to a new empty list.
                    if (_previousQueryTypeItems.ContainsKey(value))
                    {
                        previousItems = _previousQueryTypeItems[value];
                    }

                    // Update _previousQueryTypeItems
                    if (_previousQueryTypeItems.ContainsKey(this._queryType))
                    {
                        // The live list object itself is stashed, so later edits to it would show
                        // when its type is restored.
                        _previousQueryTypeItems[this._queryType] = Items;
                    }
                    else
                    {
                        _previousQueryTypeItems.Add(this._queryType, Items);
                    }

                    // Store previously set IncludeRelatedProps (to avoid changing the IncludeRelatedProps to False if we are saving a config using a Basic query type)
                    if (this._queryType == QueryType.PIDClasses)
                    {
                        // Only the value held under PIDClasses is remembered, because every other
                        // type forces the flag to false.
                        _previusIncludeRelatedPropsFlag = IncludeRelatedProperties;
                    }

                    // Restore IncludeRelatedProps (we set to false before serializing Basic QueryType)
                    if (value == QueryType.PIDClasses)
                    {
                        // With nothing saved yet, the current flag is kept as it is.
                        if (_previusIncludeRelatedPropsFlag != null)
                        {
                            IncludeRelatedProperties = (bool)_previusIncludeRelatedPropsFlag;
                        }
                    }
                    else
                    {
                        // A false flag is then left out of the XML by
                        // ShouldSerializeIncludeRelatedProperties.
                        IncludeRelatedProperties = false;
                    }

                    this._queryType = value;

                    // If null, return a new list
                    Items = previousItems ?? new List<QueryDefinitionItemV2>();
                }
            }
        }
        /// <summary>
        /// An empty or null list is not written; on load Items then keeps its initialized empty
        /// list, which Validate reports as an error.
        /// </summary>
        public bool ShouldSerializeItems() { return Items != null && Items.Count > 0; }

        [XmlElement(ElementName = "IncludeRelatedProperties")]
        public bool IncludeRelatedProperties { get; set; } = false;
        /// <summary>
        /// Only true is written; when the element is absent the property keeps its default of
        /// false.
        /// </summary>
        public bool ShouldSerializeIncludeRelatedProperties() { return IncludeRelatedProperties; }

        [XmlElement(ElementName = "ObjectTypeFlag")]
        public int XMLObjectTypeFlag
        {
            get { return ((int)ObjectTypeFlag); }
            // All bits are cleared first, so only the known bits present in the saved value are set.
            set
            {
                ObjectTypeFlag = 0;
                if ((value & (int)ObjectTypeFlag.Placed) != 0)
                {
                    ObjectTypeFlag = ObjectTypeFlag | ObjectTypeFlag.Placed;
                }
                if ((value & (int)ObjectTypeFlag.NonGraphicalNotPlaced) != 0)
                {
                    ObjectTypeFlag = ObjectTypeFlag | ObjectTypeFlag.NonGraphicalNotPlaced;
                }
                if ((value & (int)ObjectTypeFlag.GraphicalNotPlaced) != 0)
                {
                    ObjectTypeFlag = ObjectTypeFlag | ObjectTypeFlag.GraphicalNotPlaced;
                }
            }
        }

        [XmlIgnore]
        public ObjectTypeFlag ObjectTypeFlag { get; set; } = ObjectTypeFlag.Placed;

        [XmlIgnore]
        public bool IncludePlacedObjects
        {
            get { return (ObjectTypeFlag & ObjectTypeFlag.Placed) == ObjectTypeFlag.Placed; }
            set
            {
                if (value)
                {
                    ObjectTypeFlag = ObjectTypeFlag | ObjectTypeFlag.Placed;
                }
                else
                {
                    ObjectTypeFlag = ObjectTypeFlag & ~ObjectTypeFlag.Placed;
                }
            }
        }

        [XmlIgnore]
        public bool IncludeNonGraphicalNotPlacedObjects
        {
            get { return (ObjectTypeFlag & ObjectTypeFlag.NonGraphicalNotPlaced) == ObjectTypeFlag.NonGraphicalNotPlaced; }
            set
            {
                if (value)
                {
                    ObjectTypeFlag = ObjectTypeFlag | ObjectTypeFlag.NonGraphicalNotPlaced;
                }
                else
                {
                    ObjectTypeFlag = ObjectTypeFlag & ~ObjectTypeFlag.NonGraphicalNotPlaced;
                }
            }
        }

        [XmlIgnore]
        public bool IncludeGraphicalNotPlacedObjects
        {
            get { return (ObjectTypeFlag & ObjectTypeFlag.GraphicalNotPlaced) == ObjectTypeFlag.GraphicalNotPlaced; }
            set
            {
                if (value)
                {
                    ObjectTypeFlag = ObjectTypeFlag | ObjectTypeFlag.GraphicalNotPlaced;
                }
                else
                {
                    ObjectTypeFlag = ObjectTypeFlag & ~ObjectTypeFlag.GraphicalNotPlaced;
                }
            }
        }

        [XmlIgnore]
        public bool IncludeNotPlacedObjects
        {
            get
            {
                return ((ObjectTypeFlag & ObjectTypeFlag.NonGraphicalNotPlaced) == ObjectTypeFlag.NonGraphicalNotPlaced) ||
                        ((ObjectTypeFlag & ObjectTypeFlag.GraphicalNotPlaced) == ObjectTypeFlag.GraphicalNotPlaced);
            }
        }

        [XmlIgnore]
        public Guid QueryDefinitionGuid { get; set; } = Guid.NewGuid();

        [XmlIgnore]
        public QueryDefinitionV2? SaveCopy { get; set; }

        /// <summary>
        /// Goes through the overloaded !=, so a missing SaveCopy (MakeSaveCopy never called) counts
        /// as a change. AreTablesMissing returns false here, so the result is the same as the
        /// inequality.
        /// </summary>
        public bool HasChanges()
        {
            var hasChanges = this != SaveCopy;
            if (!hasChanges)
            {
                return AreTablesMissing();
            }
            return hasChanges;
        }

        public bool AreTablesMissing()
        {
            // QuerysV2 doesn't support missing tables.
            return false;
        }

        public bool HasErrors()
        {
            // No IValidatableObject or INotifyDataErrorInfo inherited, therefore no stored error information to check against.
            return false;
        }

        /// <summary>
        /// Collects every problem into one ValidationException and throws only at the end, so the
        /// caller sees all of them together. Example: an empty Items list combined with
        /// ObjectTypeFlag 0 yields two entries, one for the included classes field and one for the
        /// object type field.
        /// </summary>
        public void Validate()
        {
            ValidationException vEx = new ValidationException();

            if (this.Items.Count == 0)
            {
                string propName = PlantToolsResources.QueryDef_IncludedClassesField;
                string errMessage = PlantToolsResources.Msg_EmptyField;
                var vInfo = new ValidationExceptionInfo(propName, errMessage);
                vEx.AddValidationExceptionInfo(vInfo);
            }
            if (this.ObjectTypeFlag == 0)
            {
                string propName = PlantToolsResources.QueryDef_ObjectTypeField;
                string errMessage = PlantToolsResources.Msg_EmptyField;
                var vInfo = new ValidationExceptionInfo(propName, errMessage);
                vEx.AddValidationExceptionInfo(vInfo);
            }

            if (vEx.ValidationExceptionInfos.Count > 0)
            {
                throw vEx;
            }
        }

        /// <summary>
        /// Turns a ValidationException from Validate into false; exceptions of any other type still
        /// propagate.
        /// </summary>
        public bool IsValid()
        {
            try
            {
                Validate();
                return true;
            }
            catch (ValidationException)
            {
                return false;
            }
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Deep copy through AssignFrom; the makeSaveCopy argument is passed on to the item clones.
        /// </summary>
        public QueryDefinitionV2 Clone(bool makeSaveCopy = false)
        {
            QueryDefinitionV2 clone = new QueryDefinitionV2();

            clone.AssignFrom(this, makeSaveCopy);

            return clone;
        }

        /// <summary>
        /// Assigns through the QueryType property, not XMLQueryType. When the types differ, the
        /// setter stashes this object's current Items and adjusts IncludeRelatedProperties, and the
        /// lines that follow then overwrite both with the source values.
        /// </summary>
        public void AssignFrom(QueryDefinitionV2 src, Boolean makeSaveCopy = false)
        {
            QueryDefinitionGuid = src.QueryDefinitionGuid;
            QueryType = src.QueryType;
            IncludeRelatedProperties = src.IncludeRelatedProperties;
            ObjectTypeFlag = src.ObjectTypeFlag;

            // A new list is always built, so the target never shares a list with src. Null entries
            // in the source stay null here, because item?.Clone yields null.
            Items = new List<QueryDefinitionItemV2>();
            if (src.Items != null)
            {
                foreach (var item in src.Items)
                {
                    QueryDefinitionItemV2 clone = item?.Clone(makeSaveCopy);

                    Items.Add(clone);
                }
            }
        }

        #region "Object overrides"

        public override string ToString()
        {
            return $"{base.ToString()} <{QueryDefinitionGuid}> (V2)>";
        }

        /// <summary>
        /// Compares the type, the two flags, and then the items pairwise in order; Guid, SaveCopy
        /// and the per-type stash are ignored. The same items in a different order make the
        /// definitions unequal.
        /// </summary>
        public bool Compare(QueryDefinitionV2? second)
        {
            if (second is null)
            {
                return false;
            }

            if (QueryType != second.QueryType ||
                IncludeRelatedProperties != second.IncludeRelatedProperties ||
                ObjectTypeFlag != second.ObjectTypeFlag)
            {
                return false;
            }

            // A null list and an empty list are treated as different.
            if ((Items != null && second.Items == null) ||
                (Items == null && second.Items != null))
            {
                return false;
            }

            if (Items != null && second.Items != null)
            {
                if (Items.Count != second.Items.Count)
                {
                    return false;
                }

                for (int i = 0; i < Items.Count; i++)
                {
                    QueryDefinitionItemV2? one = Items[i];
                    QueryDefinitionItemV2? two = second.Items[i];

                    // The item's != operator handles a null on the left: a null item paired with a
                    // non-null one counts as unequal.
                    if (two is null || one != two)
                        return false;
                }
            }

            return true;
        }

        public static bool Equals(object? first, object? second)
        {
            if ((first is null) && (second is null))
            {
                return true;
            }
            else if (first is null)
            {
                return false;
            }
            else if (second is null)
            {
                return false;
            }

            return ((QueryDefinitionV2)first).Compare((QueryDefinitionV2)second);
        }

        public override bool Equals(object? second)
        {
            if (second is null)
            {
                return false;
            }

            return second is QueryDefinitionV2 definitionV2 &&
                   Compare(definitionV2);
        }

        public static bool operator ==(QueryDefinitionV2? first, QueryDefinitionV2? second)
        {
            return QueryDefinitionV2.Equals(first, second);
        }

        public static bool operator !=(QueryDefinitionV2? first, QueryDefinitionV2? second)
        {
            return !QueryDefinitionV2.Equals(first, second);
        }

        /// <summary>
        /// Uses the same fields as Compare, with the items folded in order, so equal definitions
        /// hash equally. A null Items list and an empty one give the same hash, which is allowed
        /// even though Compare treats them as different.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ QueryType.GetHashCode();
            hash = (hash * 3) ^ IncludeRelatedProperties.GetHashCode();
            hash = (hash * 3) ^ ObjectTypeFlag.GetHashCode();

            if (Items != null && Items.Count > 0)
            {
                foreach (var item in Items)
                {
                    hash = (hash * 3) ^ item.GetHashCode();
                }
            }
            else
            {
                // An empty list adds only the multiplication by 3.
                hash = (hash * 3) ^ 0;
            }

            return hash;
        }

        #endregion
    }

    /// <summary>
    /// Implements IXmlSerializable, so XmlSerializer calls WriteXml and ReadXml for this type, and
    /// those methods, not the attributes on its properties, decide the element layout.
    /// </summary>
    [XmlRoot("QueryDefinitionItem")]
    public class QueryDefinitionItemV2 : IXmlSerializable
    {
        /// <summary>
        /// Names used by WriteXml and ReadXml. Inside an item the column name is written as "Name",
        /// and each related class is written as "QueryDefinitionItemV2".
        /// </summary>
        private const string ColumnNameElement = "Name";
        private const string FilterElement = "Filter";
        private const string SortOrderElement = "SortOrder";
        private const string ColumnInfoElement = "ColumnInfo";
        private const string ClassNameElement = "ClassName";
        private const string RelatedElement = "RelatedClasses";
        private const string QueryDefinitionElement = "QueryDefinitionItemV2";
        private const string QueryDefinitionFileElement = "QueryDefinitionFile";
        private const string SortIndexElement = "SortIndex";
        private static ILog Log => LogHelper.Log();

        public QueryDefinitionItemV2() { }
        public QueryDefinitionItemV2(string className) : this()
        {
            ClassName = className;
        }

        [XmlElement(ElementName = "ClassName")]
        public string ClassName { get; set; } = string.Empty;

        [XmlArray("ColumnInfos")]
        [XmlArrayItem(typeof(ColumnInfoV2), ElementName = "ColumnInfo")]
        public List<ColumnInfoV2> ColumnInfos { get; set; } = new List<ColumnInfoV2>();

        [XmlArray("RelatedClasses")]
        [XmlArrayItem(typeof(QueryDefinitionItemV2), ElementName = "QueryDefinitionItem")]
        public List<QueryDefinitionItemV2> RelatedClasses { get; set; } = new List<QueryDefinitionItemV2>();

        [XmlElement(ElementName = "QueryDefinitionFile")]
        public string? QueryDefinitionFile { get; set; }

        [XmlIgnore]
        public Guid QueryDefinitionItemGuid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Returns the existing related class when one with the same name is already present and
        /// logs a warning. This way ReadXml merges two related entries named "A" into a single
        /// class that holds both entries' columns.
        /// </summary>
        private QueryDefinitionItemV2 AddRelatedClassDefinition(string className)
        {
            QueryDefinitionItemV2? relatedClass = GetRelatedQueryItem(className);
            if (relatedClass != null)
            {
                Log.Warn($"[AddClassDefinition] - ClassDefinition already added: {className}");
                return relatedClass;
            }
            else
            {
                relatedClass = new QueryDefinitionItemV2(className);
                RelatedClasses.Add(relatedClass);

                return relatedClass;
            }
        }

        /// <summary>
        /// A linear search that returns the first ordinal match on ClassName, or null when there is
        /// none.
        /// </summary>
        private QueryDefinitionItemV2? GetRelatedQueryItem(string className)
        {
            foreach (var relatedClass in RelatedClasses)
            {
                if (relatedClass.ClassName == className)
                {
                    return relatedClass;
                }
            }
            return null;
        }

        [XmlIgnore]
        public QueryDefinitionItemV2? SaveCopy { get; set; }

        /// <summary>
        /// Same rule as the definition: a null SaveCopy counts as a change, and AreTablesMissing
        /// adds nothing.
        /// </summary>
        public bool HasChanges()
        {
            var hasChanges = this != SaveCopy;
            if (!hasChanges)
            {
                return AreTablesMissing();
            }
            return hasChanges;
        }

        public bool AreTablesMissing()
        {
            // QuerysV2 doesn't support missing tables.
            return false;
        }

        public bool HasErrors()
        {
            // No IValidatableObject or INotifyDataErrorInfo inherited, therefore no stored error information to check against.
            return false;
        }

        public bool IsValid()
        {
            // No IValidatableObject or INotifyDataErrorInfo inherited, therefore no stored error information to check against.
            return true;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public QueryDefinitionItemV2 Clone(Boolean makeSaveCopy = false)
        {
            QueryDefinitionItemV2 clone = new QueryDefinitionItemV2();

            clone.AssignFrom(this, makeSaveCopy);

            return clone;
        }

        /// <summary>
        /// Deep-copies the columns and, recursively through Clone, every related class. An
        /// exception is logged and not rethrown, so on failure the target keeps whatever was
        /// already assigned, for example new but empty lists.
        /// </summary>
        public void AssignFrom(QueryDefinitionItemV2 src, Boolean makeSaveCopy = false)
        {
            try
            {
                QueryDefinitionItemGuid = src.QueryDefinitionItemGuid;

                ClassName = src.ClassName.StringCopy();
                QueryDefinitionFile = src.QueryDefinitionFile.StringCopy();

                ColumnInfos = new List<ColumnInfoV2>();

                if (src.ColumnInfos != null)
                {
                    foreach (var item in src.ColumnInfos)
                    {
                        ColumnInfoV2? newItem = item?.Clone(makeSaveCopy);

                        ColumnInfos.Add(newItem);
                    }
                }

                RelatedClasses = new List<QueryDefinitionItemV2>();
                if (src.RelatedClasses != null)
                {
                    foreach (var item in src.RelatedClasses)
                    {
                        QueryDefinitionItemV2? clone = item?.Clone(makeSaveCopy);

                        RelatedClasses.Add(clone);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        #region "Object overrides"

        public override string ToString()
        {
            return $"{base.ToString()} <{QueryDefinitionItemGuid}> (V2)>";
        }

        /// <summary>
        /// Compares ClassName and QueryDefinitionFile, then the columns pairwise in order, then the
        /// related classes pairwise. The related classes are compared with !=, which comes back to
        /// Compare, so the whole related tree is walked.
        /// </summary>
        public bool Compare(QueryDefinitionItemV2? second)
        {
            if (second is null || second is not QueryDefinitionItemV2)
            {
                return false;
            }

            if (ClassName != second.ClassName ||
                QueryDefinitionFile != second.QueryDefinitionFile)
            {
                return false;
            }

            if ((ColumnInfos != null && second.ColumnInfos == null) || 
                (ColumnInfos == null && second.ColumnInfos != null))
            {
                return false;
            }

            if (ColumnInfos != null && second.ColumnInfos != null)
            {
                if (ColumnInfos.Count != second.ColumnInfos.Count)
                {
                    return false;
                }

                for (int i = 0; i < ColumnInfos.Count; i++)
                {
                    ColumnInfoV2? one = ColumnInfos[i];
                    ColumnInfoV2? two = second.ColumnInfos[i];

                    if (two is null || one != two)
                        return false;
                }
            }

            if ((RelatedClasses != null && second.RelatedClasses == null) ||
                (RelatedClasses == null && second.RelatedClasses != null))
            {
                return false;
            }

            if (RelatedClasses != null && second.RelatedClasses != null)
            {
                if (RelatedClasses.Count != second.RelatedClasses.Count)
                {
                    return false;
                }

                for (int i = 0; i < RelatedClasses.Count; i++)
                {
                    QueryDefinitionItemV2? one = RelatedClasses[i];
                    QueryDefinitionItemV2? two = second.RelatedClasses[i];

                    if (two is null || one != two)
                        return false;
                }
            }

            return true;
        }

        public static bool Equals(object? first, object? second)
        {
            if ((first is null) && (second is null))
            {
                return true;
            }
            else if (first is null)
            {
                return false;
            }
            else if (second is null)
            {
                return false;
            }

            return ((QueryDefinitionItemV2)first).Compare((QueryDefinitionItemV2)second);
        }

        public override bool Equals(object? second)
        {
            if (second is null)
            {
                return false;
            }

            return second is QueryDefinitionItemV2 v2 && 
                   Compare(v2);
        }

        public static bool operator ==(QueryDefinitionItemV2? first, QueryDefinitionItemV2? second)
        {
            return QueryDefinitionItemV2.Equals(first, second);
        }

        public static bool operator !=(QueryDefinitionItemV2? first, QueryDefinitionItemV2? second)
        {
            return !QueryDefinitionItemV2.Equals(first, second);
        }

        /// <summary>
        /// Folds in the same fields as Compare, recursing into the related classes, so equal items
        /// hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
            hash = (hash * 3) ^ (QueryDefinitionFile != null ? QueryDefinitionFile.GetHashCode() : 0);
            if (ColumnInfos != null && ColumnInfos.Count > 0)
            {
                foreach (var item in ColumnInfos)
                {
                    hash = (hash * 3) ^ item.GetHashCode();
                }
            }
            else
            {
                hash = (hash * 3) ^ 0;
            }
            if (RelatedClasses != null && RelatedClasses.Count > 0)
            {
                foreach (var relatedQueryItem in RelatedClasses)
                {
                    hash = (hash * 3) ^ relatedQueryItem.GetHashCode();
                }
            }
            else
            {
                hash = (hash * 3) ^ 0;
            }
            return hash;
        }

        #endregion

        #region IXmlSerializable implementation

        /// <summary>
        /// Returns null, which is what IXmlSerializable implementations normally return here.
        /// </summary>
        public XmlSchema? GetSchema()
        {
            return null;
        }

        /// <summary>
        /// XmlSerializer has already written this item's start element, so only child elements are
        /// produced: ClassName, then one ColumnInfo element per column with no wrapper, then a
        /// RelatedClasses wrapper. Each related class in that wrapper is written with only its
        /// ClassName and its columns.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Write basic fields
            writer.WriteStartElement(ClassNameElement);
            writer.WriteString(ClassName);
            writer.WriteEndElement();

            foreach (var item in ColumnInfos)
            {
                writer.WriteStartElement(ColumnInfoElement);

                writer.WriteStartElement(ColumnNameElement);
                writer.WriteString(item.ColumnName);
                writer.WriteEndElement();

                writer.WriteStartElement(FilterElement);
                writer.WriteString(item.Filter);
                writer.WriteEndElement();

                writer.WriteStartElement(SortOrderElement);
                // The enum name is written, and ReadXml parses it back with Enum.Parse.
                writer.WriteString(item.SortOrder.ToString());
                writer.WriteEndElement();

                // Example: SortIndex 2 is written as a SortIndex element containing "2", while -1
                // is left out and ReadXml keeps the default -1.
                if (item.SortIndex != -1)
                {
                    writer.WriteStartElement(SortIndexElement);
                    writer.WriteString(item.SortIndex.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            // The wrapper is written only when there are related classes; when it is absent,
            // ReadXml returns before it reaches the related classes.
            if (RelatedClasses.Count > 0)
            {
                writer.WriteStartElement(RelatedElement);

                foreach (var item in RelatedClasses)
                {
                    writer.WriteStartElement(QueryDefinitionElement);

                    writer.WriteStartElement(ClassNameElement);
                    writer.WriteString(item.ClassName);
                    writer.WriteEndElement();

                    foreach (var columnInfoItem in item.ColumnInfos)
                    {
                        writer.WriteStartElement(ColumnInfoElement);

                        writer.WriteStartElement(ColumnNameElement);
                        writer.WriteString(columnInfoItem.ColumnName);
                        writer.WriteEndElement();

                        writer.WriteStartElement(FilterElement);
                        writer.WriteString(columnInfoItem.Filter);
                        writer.WriteEndElement();

                        writer.WriteStartElement(SortOrderElement);
                        writer.WriteString(columnInfoItem.SortOrder.ToString());
                        writer.WriteEndElement();

                        if (columnInfoItem.SortIndex != -1)
                        {
                            writer.WriteStartElement(SortIndexElement);
                            writer.WriteString(columnInfoItem.SortIndex.ToString());
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                if (!string.IsNullOrEmpty(QueryDefinitionFile))
                {
                    writer.WriteStartElement(QueryDefinitionFileElement);
                    writer.WriteString(QueryDefinitionFile);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// ReadOuterXml consumes this item's whole element and moves the reader past it, which the
        /// outer serializer needs in order to continue with the next sibling. The copy is then
        /// queried with XPath as a standalone document. Parsed values are appended to ColumnInfos
        /// and RelatedClasses, which start empty on a new instance.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            try
            {
                string xml = reader.ReadOuterXml();
                XmlDocument qdItemFile = new XmlDocument();
                qdItemFile.LoadXml(xml);

                XmlNode? className = qdItemFile.DocumentElement!.SelectSingleNode("./ClassName");
                ClassName = className!.InnerText;

                XmlNodeList? columns = qdItemFile.DocumentElement.SelectNodes("./ColumnInfo");
                if (columns is not null && columns.Count > 0)
                {
                    foreach (XmlNode column in columns!)
                    {
                        XmlNode? nameNode = column.SelectSingleNode("./Name");
                        XmlNode? filterNode = column.SelectSingleNode("./Filter");
                        XmlNode? sortOrderNode = column.SelectSingleNode("./SortOrder");
                        XmlNode? sortIndexNode = column.SelectSingleNode("./SortIndex");

                        // A column needs a Name element; Filter, SortOrder and SortIndex are
                        // optional and otherwise keep their defaults.
                        if (nameNode is not null)
                        {
                            string sName = nameNode.InnerText;
                            var columnInfo = new ColumnInfoV2() { ColumnName = sName };

                            if (filterNode is not null)
                            {
                                columnInfo.Filter = filterNode.InnerText;
                            }

                            if (sortOrderNode is not null)
                            {
                                // Enum.Parse is case-sensitive. An unknown name throws
                                // ArgumentException, which is not an XmlException, so it passes
                                // through without being wrapped.
                                SortOrderType sortOrder = (SortOrderType)Enum.Parse(typeof(SortOrderType), sortOrderNode.InnerText);
                                columnInfo.SortOrder = sortOrder;
                            }

                            if (sortIndexNode is not null)
                            {
                                // Non-numeric text throws FormatException, which is also not
                                // wrapped.
                                int sortIndex = int.Parse(sortIndexNode.InnerText);
                                columnInfo.SortIndex = sortIndex;
                            }

                            ColumnInfos.Add(columnInfo);
                        }
                        else
                        {
                            // A column without a name stops the whole read.
                            throw new PRException();
                        }
                    }
                }

                XmlNode? relatedClasses = qdItemFile.DocumentElement.SelectSingleNode("./RelatedClasses");

                if (relatedClasses is null)
                {
                    // Without a RelatedClasses element the method returns here, so
                    // QueryDefinitionFile is read only when that element is present.
                    return;
                }
                // The variable is reused to hold the related item nodes, not column nodes.
                columns = relatedClasses.SelectNodes("./QueryDefinitionItemV2");

                if (columns is null)
                {
                    return;
                }

                foreach (XmlNode queryDefinitionNode in columns!)
                {
                    className = queryDefinitionNode.SelectSingleNode("./ClassName");

                    // Duplicate class names merge into one related class, as described at
                    // AddRelatedClassDefinition.
                    QueryDefinitionItemV2 relatedClass = AddRelatedClassDefinition(className!.InnerText);


                    XmlNodeList? relatedClassColumns = queryDefinitionNode.SelectNodes("./ColumnInfo");
                    if (relatedClassColumns != null && relatedClassColumns.Count > 0)
                    {
                        foreach (XmlNode column in relatedClassColumns!)
                        {
                            XmlNode? nameNode = column.SelectSingleNode("./Name");
                            XmlNode? filterNode = column.SelectSingleNode("./Filter");
                            XmlNode? sortOrderNode = column.SelectSingleNode("./SortOrder");
                            XmlNode? sortIndexNode = column.SelectSingleNode("./SortIndex");

                            if (nameNode is not null)
                            {
                                string sName = nameNode.InnerText;
                                var columnInfo = new ColumnInfoV2() { ColumnName = sName };

                                if (filterNode is not null)
                                {
                                    columnInfo.Filter = filterNode.InnerText;
                                }

                                if (sortOrderNode is not null)
                                {
                                    SortOrderType sortOrder = (SortOrderType)Enum.Parse(typeof(SortOrderType), sortOrderNode.InnerText);
                                    columnInfo.SortOrder = sortOrder;
                                }

                                if (sortIndexNode is not null)
                                {
                                    int sortIndex = int.Parse(sortIndexNode.InnerText);
                                    columnInfo.SortIndex = sortIndex;
                                }

                                relatedClass.ColumnInfos.Add(columnInfo);
                            }
                            else
                            {
                                // Same rule as for top-level columns: a related column without a
                                // name stops the read.
                                throw new PRException();
                            }
                        }
                    }

                }

                XmlNode? qdFile = qdItemFile.DocumentElement.SelectSingleNode("./QueryDefinitionFile");
                if (qdFile is null)
                {
                    return;
                }
                // Reached only after related classes were read, as noted above.
                QueryDefinitionFile = qdFile.InnerText;
            }
            catch (XmlException ex)
            {
                // Only malformed-XML errors are wrapped in PRException, with an empty message and
                // the original as inner exception; other exceptions propagate unchanged.
                throw new PRException("", ex);
            }
        }

        #endregion
    }
}
