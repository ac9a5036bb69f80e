using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query
{
    /// <summary>
    /// <para>Defines how classes shall be queried from the database,
    /// which columns are to be displayed and whether the query results shall be filtered and sorted.</para>
    /// <para>Also includes the type of content to pass to the report: Placed objects, Not placed objects or all.</para>
    /// </summary>
    [XmlRoot("QueryDefinition")]
    public class QueryDefinition
    {
        /// <summary>
        /// Holds IncludeRelatedProperties as it was when the query last left QueryType.PIDClasses, so
        /// it can be restored on return. Null means General was never left, and then the current
        /// value is kept.
        /// </summary>
        private bool? _previusIncludeRelatedPropsFlag = null;
        private QueryType _queryType = QueryType.PIDClasses;

        public const string DefaultDrawingNumberDelimiter = ", ";

        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Stores the list of <see cref="QueryDefinitionItem"/>s for all other <see cref="QueryType"/>s other than <see cref="QueryType.PIDClasses"/>.
        /// The primary <see cref="QueryType.PIDClasses"/> list is stored in the actual list.
        /// </summary>
        private readonly Dictionary<QueryType, List<QueryDefinitionItem>> _previousQueryTypeItems =
            new Dictionary<QueryType, List<QueryDefinitionItem>>();

        /// <summary>
        /// The list of classes that shall be queried.
        /// </summary>
        [XmlArray("Definitions")]
        [XmlArrayItem(typeof(QueryDefinitionItem), ElementName = "QueryDefinition")]
        public List<QueryDefinitionItem> Items { get; set; } = new List<QueryDefinitionItem>();

        /// <summary>
        /// Setting for query the placed objects,
        /// non-graphical not placed objects,
        /// graphical not placed objects
        /// or all objects.
        /// Default: Placed objects
        /// </summary>
        [XmlAttribute("objectType")]
        public ObjectTypeFlag ObjectTypeFlag { get; set; } = ObjectTypeFlag.Placed;

        /// <summary>
        /// <para>
        /// If true, will expand the seach-set to include & query related objects.
        /// </para>
        /// <para>
        /// For example if you want to query the properties for for line groups also 'includes' related pipes and reducers, then this
        /// setting will make sure the relationship is followed & that pipe/reducer class definitions will also be queried and added
        /// to the search set. it's up to the html (html_template file) to decide what to do with the values queried for these
        /// related items.
        /// The result set for line groups will have a named test that represents the relationship betweene the line group object and the given class.
        /// In this example: "relation_to_LineGroup_HasPipe" would be the default name.
        /// </para>
        /// <para>
        /// Related components aren't merged into the Batch by default, that need to be done via the 'Batch' element
        /// in located in NamedQuery instances.
        /// </para>
        /// default: false
        /// </summary>
        [XmlAttribute("includeRelatedProperties")]
        public bool IncludeRelatedProperties { get; set; }

        /// <summary>
        /// Controls if the related properties serialized to xml file
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeIncludeRelatedProperties()
        {
            return IncludeRelatedProperties;
        }
        public bool ShouldSerializeObjectTypeFlag()
        {
            // Placed is the default, so it is written to XML only when it differs and is read back
            // as Placed when missing.
            return ObjectTypeFlag != ObjectTypeFlag.Placed;
        }
        public bool ShouldSerializeQueryTypeItems()
        {
            // The parked lists for other query types are never written to XML; only the active
            // type and its Items persist.
            return QueryType != QueryType.PIDClasses;
        }
        public bool ShouldSerializeItems()
        {
            return Items != null && Items.Count > 0;
        }

        /// <summary>
        /// <para>
        /// Defines if the report should query
        /// <see cref="QueryType.PIDClasses"/>?
        /// <see cref="QueryType.Plant3DClasses"/>?
        /// <see cref="QueryType.Drawings"/>? or
        /// <see cref="QueryType.DrawingProtoBatch"/>?
        /// </para>
        /// </summary>
        [XmlAttribute("queryType")]
        public QueryType QueryType
        {
            get
            {
                return _queryType;
            }
            set
            {
                if (this._queryType != value)
                {
                    // Stays null when the target type has no parked list, so a fresh empty list is
                    // installed at the end of the switch.
                    List<QueryDefinitionItem> copyCurrentInfos = null;

                    // The list for the target type must be read before the outgoing list is
                    // parked, because the two keys differ but the dictionary is written in the
                    // next step.
                    if (_previousQueryTypeItems.ContainsKey(value))
                    {
                        copyCurrentInfos = _previousQueryTypeItems[value];
                    }

                    // Parks the outgoing Items under the old type. The list object itself is
                    // stored, not a copy, so edits made before a switch survive a later switch
                    // back. For example, General with 3 items, switch to Model, then back to
                    // General gives the same 3-item list again.
                    if (_previousQueryTypeItems.ContainsKey(_queryType))
                    {
                        _previousQueryTypeItems[_queryType] = Items;
                    }
                    else
                    {
                        _previousQueryTypeItems.Add(_queryType, Items);
                    }

                    // Save the new value
                    if (_queryType == QueryType.PIDClasses)
                    {
                        _previusIncludeRelatedPropsFlag = IncludeRelatedProperties;
                    }
                    if (value == QueryType.PIDClasses)
                    {
                        // With no saved flag the current value stays as it is, which can only
                        // happen before General was ever left.
                        if (_previusIncludeRelatedPropsFlag.HasValue)
                        {
                            IncludeRelatedProperties = _previusIncludeRelatedPropsFlag.Value;
                        }
                    }
                    else
                    {
                        IncludeRelatedProperties = false;
                    }

                    // The new type must be stored before Items is replaced; the order matters for
                    // any reader of QueryType that runs inside the Items setter.
                    this._queryType = value;
                    Items = copyCurrentInfos ?? new List<QueryDefinitionItem>();
                }
            }
        }

        /// <summary>
        /// <para>
        /// Setting for enabling/disabling grouping of line groups in reports for this query definition.
        /// </para>
        /// default: false
        /// </summary>
        [XmlAttribute("groupLineGroups")]
        public bool GroupLineGroups { get; set; }
        public bool ShouldSerializeGroupLineGroups()
        {
            return GroupLineGroups;
        }
        /// <summary>
        /// The delimiter is written only while grouping is on, so a custom delimiter is lost on
        /// save when GroupLineGroups is false and reloads as ", ".
        /// </summary>
        public bool ShouldSerializeLineGroupDrawingNumberDelimiter()
        {
            return GroupLineGroups;
        }
        [XmlAttribute("lineGroupDelimiter")]
        public string LineGroupDrawingNumberDelimiter { get; set; } = DefaultDrawingNumberDelimiter;

        /// <summary>
        /// <para>
        /// Setting for enabling/disabling grouping of symbols in reports for this query definition.
        /// </para>
        /// default: false
        /// </summary>
        [XmlAttribute("groupSymbols")]
        public bool GroupSymbols { get; set; }
        public bool ShouldSerializeGroupSymbols()
        {
            return GroupSymbols;
        }
        /// <summary>
        /// Same rule as the line group delimiter: saved only while GroupSymbols is true.
        /// </summary>
        public bool ShouldSerializeSymbolDrawingNumberDelimiter()
        {
            return GroupSymbols;
        }
        [XmlAttribute("symbolDelimiter")]
        public string SymbolDrawingNumberDelimiter { get; set; } = DefaultDrawingNumberDelimiter;

        /// <summary>
        /// The system shall be able to find each other config from its Guid.
        /// </summary>
        [XmlIgnore]
        public Guid QueryDefinitionGuid { get; set; } = Guid.NewGuid();

        /// <summary>
        /// True when any non-default setting would be written, letting callers skip an element that
        /// would carry only defaults. The delimiters are not checked, since they are only written
        /// alongside their grouping flag anyway.
        /// </summary>
        public bool ShouldBeSerialized()
        {
            return ShouldSerializeQueryTypeItems() ||
                ShouldSerializeItems() ||
                ShouldSerializeIncludeRelatedProperties() ||
                ShouldSerializeObjectTypeFlag() ||
                ShouldSerializeGroupLineGroups() ||
                ShouldSerializeGroupSymbols();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public QueryDefinition()
        {
        }

        /// <summary>
        /// Converts a V2 definition. Grouping settings and delimiters are not in the V2 copy, so
        /// they keep their defaults: no grouping and ", ".
        /// </summary>
        public QueryDefinition(QueryDefinitionV2 source) : this()
        {
            AssignFrom(source, false);
        }

        /// <summary>
        /// Check for the <see cref="ObjectTypeFlag"/> field WITH the <see cref="ObjectTypeFlag.Placed"/> flag
        /// </summary>
        [XmlIgnore]
        public bool IncludePlacedObjects
        {
            get
            {
                // A flags test; true also when other flags are set alongside Placed, for example
                // Placed together with GraphicalNotPlaced.
                return (ObjectTypeFlag & ObjectTypeFlag.Placed) == ObjectTypeFlag.Placed;
            }
            set
            {
                if (value)
                {
                    ObjectTypeFlag |= ObjectTypeFlag.Placed;
                }
                else
                {
                    // Clears only this bit and leaves the other object type bits as they are.
                    // Clearing every bit leaves ObjectTypeFlag.None, which Validate rejects.
                    ObjectTypeFlag &= ~ObjectTypeFlag.Placed;
                }
            }
        }

        /// <summary>
        /// Check for the <see cref="ObjectTypeFlag"/> field WITH the <see cref="ObjectTypeFlag.NonGraphicalNotPlaced"/> flag
        /// </summary>
        [XmlIgnore]
        public bool IncludeNonGraphicalNotPlacedObjects
        {
            get
            {
                return (ObjectTypeFlag & ObjectTypeFlag.NonGraphicalNotPlaced) == ObjectTypeFlag.NonGraphicalNotPlaced;
            }
            set
            {
                if (value)
                {
                    ObjectTypeFlag |= ObjectTypeFlag.NonGraphicalNotPlaced;
                }
                else
                {
                    ObjectTypeFlag &= ~ObjectTypeFlag.NonGraphicalNotPlaced;
                }
            }
        }

        /// <summary>
        /// Check for the <see cref="ObjectTypeFlag"/> field WITH the <see cref="ObjectTypeFlag.GraphicalNotPlaced"/> flag
        /// </summary>
        [XmlIgnore]
        public bool IncludeGraphicalNotPlacedObjects
        {
            get
            {
                return (ObjectTypeFlag & ObjectTypeFlag.GraphicalNotPlaced) == ObjectTypeFlag.GraphicalNotPlaced;
            }
            set
            {
                if (value)
                {
                    ObjectTypeFlag |= ObjectTypeFlag.GraphicalNotPlaced;
                }
                else
                {
                    ObjectTypeFlag &= ~ObjectTypeFlag.GraphicalNotPlaced;
                }
            }
        }

        /// <summary>
        /// Check for the <see cref="ObjectTypeFlag"/> field WITH the <see cref="ObjectTypeFlag.NonGraphicalNotPlaced"/> OR <see cref="ObjectTypeFlag.GraphicalNotPlaced"/> flag
        /// </summary>
        [XmlIgnore]
        public bool IncludeNotPlacedObjects
        {
            get
            {
                // True if either not-placed bit is set; it has no setter because it spans two
                // flags.
                return (ObjectTypeFlag & ObjectTypeFlag.NonGraphicalNotPlaced) == ObjectTypeFlag.NonGraphicalNotPlaced
                    || (ObjectTypeFlag & ObjectTypeFlag.GraphicalNotPlaced) == ObjectTypeFlag.GraphicalNotPlaced;
            }
        }

        /// <summary>
        /// Adds the specified class definition with the matching name
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns></returns>
        public QueryDefinitionItem AddClassDefinition(string className)
        {
            // Class names are unique within Items: a repeat add logs a warning and returns the
            // existing item unchanged.
            var odItem = GetQueryItem(className);
            if (odItem != null)
            {
                Log.Warn("[AddClassDefinition] - ClassDefinition already added: " + className);
                return odItem;
            }
            odItem = new QueryDefinitionItem(className);
            Items.Add(odItem);
            return odItem;
        }

        /// <summary>
        /// Removes the specified class definition 
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        public void RemoveClassDefinition(string className)
        {
            QueryDefinitionItem odItem = GetQueryItem(className);
            if (odItem != null)
            {
                Items.Remove(odItem);
            }
        }

        /// <summary>
        /// Determines whether the the given class has been added to this reporting query.
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns>True or false if the class has been added to this reporting query</returns>
        public bool IsClassAdded(string className)
        {
            return GetQueryItem(className) != null;
        }

        /// <summary>
        /// Swaps the positions of the two specified class definitions
        /// </summary>
        /// <param name="class1">The name of the first class</param>
        /// <param name="class2">The name of the second class</param>
        public void SwitchClassDefOrder(string class1, string class2)
        {
            // Class names are matched by ordinal equality, so case differences count as different
            // classes. An unknown name on either side makes the call do nothing.
            int index1 = GetQueryItemIndex(class1);
            int index2 = GetQueryItemIndex(class2);
            if (index1 == -1 || index2 == -1)
            {
                return;
            }
            QueryDefinitionItem temp = Items[index1];
            Items[index1] = Items[index2];
            Items[index2] = temp;
        }

        /// <summary>
        /// Sets the sort order, filter and index for the specified class and column
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <param name="columnName">The column which to set the information for</param>
        /// <param name="filter">The filter setting</param>
        /// <param name="order">The sort order</param>
        /// <param name="sortIndex">The order index</param>
        public void SetColumnInfo(string className, string columnName, string filter, SortOrderType order, int sortIndex)
        {
            QueryDefinitionItem odItem = GetQueryItem(className);
            if (odItem == null)
            {
                // An unknown class is logged and ignored rather than added.
                Log.Error("[SetColumnFilter] - The given ClassDefinition is not part of the selected classes" + className);
                return;
            }

            // This always appends a new column entry and never replaces one for the same column,
            // so repeated calls for one column build duplicate entries. An empty filter together
            // with SortOrderType.None adds nothing.
            odItem.AddColumnInfo(columnName, filter, order, sortIndex);
        }

        /// <summary>
        /// Gets the internal index of the specified class definition
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns>The index of the class definition, -1 if not found</returns>
        private int GetQueryItemIndex(string className)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ClassName == className)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the first query definition item matching the given class-name.
        /// Returns null if no query definition item is found matching the given class-name.
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns></returns>
        private QueryDefinitionItem GetQueryItem(string className)
        {
            foreach (QueryDefinitionItem item in Items)
            {
                if (item.ClassName == className)
                {
                    return item;
                }
            }
            return null;
        }

        #region IConfigItemFile implementation

        /// <summary>
        /// To be able to make changes to the config data without having to save to disk
        /// a copy of the config data object is stored in this property
        /// </summary>
        [XmlIgnore]
        public QueryDefinition SaveCopy { get; set; }

        /// <summary>
        /// Compare this instance with the save copy to determine if something has been chanced
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Uses the overloaded != operator, which compares contents, not references. A null
            // SaveCopy counts as changed.
            bool changed = this != SaveCopy;
            return changed ? true : AreTablesMissing();
        }

        /// <summary>
        /// Determines if the table classes are set
        /// </summary>
        /// <returns>True if the table class is missing, false if not</returns>
        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// Returns <c>true</c> if the config item has errors, otherwise returns <c>false</c>.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the config item has errors; otherwise, <c>false</c>.
        /// </returns>
        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Checks if the configuration is valid
        /// </summary>
        public void Validate()
        {
            // Every failure is collected first and then thrown together in one exception, so the
            // caller sees all empty fields at once.
            ValidationException validationException = new ValidationException();

            if (Items.Count == 0)
            {
                var exceptionInfo = new ValidationExceptionInfo(PlantToolsResources.QueryDef_IncludedClassesField,
                    PlantToolsResources.Msg_EmptyField);
                validationException.AddValidationExceptionInfo(exceptionInfo);
            }

            if (ObjectTypeFlag == ObjectTypeFlag.None)
            {
                var exceptionInfo = new ValidationExceptionInfo(PlantToolsResources.QueryDef_ObjectTypeField,
                    PlantToolsResources.Msg_EmptyField);
                validationException.AddValidationExceptionInfo(exceptionInfo);
            }

            if (validationException.ValidationExceptionInfos.Count > 0)
            {
                throw validationException;
            }
        }


        /// <summary>
        /// Validates the confing item
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Only ValidationException is turned into false; any other exception from Validate
            // still propagates.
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
        #endregion

        #region Clone

        /// <summary>
        /// Makes a save copy in SaveCopy.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Clones this QueryDefinition instance
        /// </summary>
        /// <param name="makeSaveCopy">Flag if the copy will be used for save copy, see comment on <see cref="QueryDefinitionItem.AssignFrom"/>for details.</param>
        /// <returns>Clone of this QueryDefinition instance</returns>
        public QueryDefinition Clone(bool makeSaveCopy = false)
        {
            QueryDefinition qd = new QueryDefinition();
            qd.AssignFrom(this, makeSaveCopy);
            return qd;
        }

        /// <summary>
        /// Assigns all data from the specified source
        /// </summary>
        /// <param name="src">The source to copy data from</param>
        /// <param name="makeSaveCopy">Flag if the copy will be used for save copy, see comment on <see cref="QueryDefinitionItem.AssignFrom"/>for details.</param>
        public void AssignFrom(QueryDefinition src, bool makeSaveCopy = false)
        {
            // The Guid is copied as it is, so a clone keeps the same identity as its source
            // whatever makeSaveCopy says.
            this.QueryDefinitionGuid = src.QueryDefinitionGuid;
            // QueryType is set before IncludeRelatedProperties and Items on purpose: the QueryType
            // setter resets the flag and swaps Items, and the lines that follow overwrite both
            // with the source values. Reordering would let the setter undo them.
            this.QueryType = src.QueryType;
            this.IncludeRelatedProperties = src.IncludeRelatedProperties;
            this.ObjectTypeFlag = src.ObjectTypeFlag;
            this.GroupLineGroups = src.GroupLineGroups;
            this.LineGroupDrawingNumberDelimiter = src.LineGroupDrawingNumberDelimiter;
            this.GroupSymbols = src.GroupSymbols;
            this.SymbolDrawingNumberDelimiter = src.SymbolDrawingNumberDelimiter;

            // A fresh list is used so the clone never shares a list with the source. Null entries
            // in the source stay null in the copy.
            Items = new List<QueryDefinitionItem>();
            if (src.Items != null)
            {
                foreach (QueryDefinitionItem item in src.Items)
                {
                    Items.Add(item?.Clone(makeSaveCopy));
                }
            }
        }
        public void AssignFrom(QueryDefinitionV2 src, bool makeSaveCopy = false)
        {
            this.QueryDefinitionGuid = src.QueryDefinitionGuid;
            this.QueryType = src.QueryType;
            this.IncludeRelatedProperties = src.IncludeRelatedProperties;
            this.ObjectTypeFlag = src.ObjectTypeFlag;

            Items = new List<QueryDefinitionItem>();
            if (src.Items != null)
            {
                foreach (QueryDefinitionItemV2 item in src.Items)
                {
                    Items.Add(new QueryDefinitionItem(item));
                }
            }
        }

        public override string ToString()
        {
            // Items are not included, so two definitions with equal content and different Guids
            // print differently.
            return $"{base.ToString()} <{QueryDefinitionGuid}> (V3)>";
        }

        /// <summary>
        /// Gets a a list of any additional file, for example a setting file such as those associated with Ducting revisions and pipeline revisions of 4.5 and earlier
        /// </summary>
        /// <param name="additionalSettingFiles">The string list to contain the file names</param>
        /// <returns></returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            bool added = false;
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    // The call is made before the || so every item is visited. Writing added ||
                    // call would skip the remaining items once one returned true.
                    added = item.GetAdditionalSettingFiles(ref additionalSettingFiles) || added;
                }
            }
            return added;
        }
        #endregion

        #region IComparable

        /// <summary>
        /// Compares if the specified QueryDefinition instance contains the same data as this instance
        /// </summary>
        /// <param name="second"></param>
        /// <returns>True if the instances contains the same data</returns>
        public bool Compare(QueryDefinition second)
        {
            // check if the items in this instance differ from the second instance
            if (second == null)
                return false;

            // The Guid is left out of the comparison, so a clone and its source compare equal.
            if (this.QueryType != second.QueryType)
                return false;

            if (this.IncludeRelatedProperties != second.IncludeRelatedProperties)
                return false;

            if (this.ObjectTypeFlag != second.ObjectTypeFlag ||
                this.GroupLineGroups != second.GroupLineGroups ||
                !string.Equals(this.LineGroupDrawingNumberDelimiter, second.LineGroupDrawingNumberDelimiter, StringComparison.Ordinal) ||
                this.GroupSymbols != second.GroupSymbols ||
                !string.Equals(this.SymbolDrawingNumberDelimiter, second.SymbolDrawingNumberDelimiter, StringComparison.Ordinal))
                return false;

            // check if they container items of the same sizes.
            if ((Items != null && second.Items == null) ||
                (Items == null && second.Items != null))
            {
                // One instance has Query Items the other doesn't
                return false;
            }
            else if (Items != null && second.Items != null)
            {
                // Item order matters: the same classes listed in another order compare as
                // different.
                if (Items.Count != second.Items.Count)
                    return false;

                // Now we have instances with list of the samve size, so lets iterate the lists to see if they contain the same values
                for (int i = 0; i < Items.Count; i++)
                {
                    QueryDefinitionItem odItem = Items[i];
                    QueryDefinitionItem otherOdItem = second.Items[i];
                    // Items are compared by content through the item == and != operators.
                    if (otherOdItem == null || odItem != otherOdItem)
                        return false;
                }
            }

            // If we reached here then the instances are identical
            return true;
        }


        /// <summary>
        /// Compares this instance with the specified instance
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>True if they are identical, false if not</returns>
        public static bool Equals(object first, object second)
        {
            // Casts without a type check, so passing objects of another type throws
            // InvalidCastException rather than returning false.
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((QueryDefinition)first).Compare((QueryDefinition)second);
        }

        /// <summary>
        /// Compares this instance with the specified instance
        /// </summary>
        /// <param name="second"></param>
        /// <returns>True if they are identical, false if not</returns>
        public override bool Equals(object second)
        {
            // If parameter is null return false.
            if (second == null)
                return false;

            // If parameter cannot be cast to QueryDefinition return false.
            return second as QueryDefinition != null ? Compare((QueryDefinition)second) : false;
        }

        /// <summary>
        /// Compares this instance with the specified instance
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>True if they are identical, false if not</returns>
        public static bool operator ==(QueryDefinition first, QueryDefinition second)
        {
            return QueryDefinition.Equals(first, second);
        }

        /// <summary>
        /// Compares this instance with the specified instance
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>True if they differs, false if not</returns>
        public static bool operator !=(QueryDefinition first, QueryDefinition second)
        {
            return !QueryDefinition.Equals(first, second);
        }

        /// <summary>
        /// Uses the same fields as Compare, Guid excluded, so equal instances give equal hashes.
        /// The value changes whenever the mutable settings change, so it should not be used as a
        /// key while the object is being edited. With the start value 7 the first step is 7 * 3 =
        /// 21, XORed with the QueryType hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 7;

                hashCode = (hashCode * 3) ^ QueryType.GetHashCode();
                hashCode = (hashCode * 3) ^ IncludeRelatedProperties.GetHashCode();
                hashCode = (hashCode * 3) ^ ObjectTypeFlag.GetHashCode();
                hashCode = (hashCode * 3) ^ GroupLineGroups.GetHashCode();
                hashCode = (hashCode * 3) ^ (LineGroupDrawingNumberDelimiter?.GetHashCode() ?? 0);
                hashCode = (hashCode * 3) ^ GroupSymbols.GetHashCode();
                hashCode = (hashCode * 3) ^ (SymbolDrawingNumberDelimiter?.GetHashCode() ?? 0);
                if (this.Items != null && this.Items.Count > 0)
                {
                    foreach (QueryDefinitionItem item in Items)
                    {
                        hashCode = (hashCode * 3) ^ item.GetHashCode();
                    }
                }
                else
                {
                    // An empty or null Items list still takes one mixing step, so both cases hash
                    // the same, in line with Compare, which also treats an empty list like another
                    // empty list.
                    hashCode = (hashCode * 3) ^ 0;
                }

                return hashCode;
            }
        }

        #endregion
    }
}
