using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query
{
    /// <summary>
    /// This class defines which columns to display, if the data of the receiving ClassDataRow shall be filtered and/or sorted.
    /// </summary>
    [XmlRoot("QueryDefinitionItem")]
    public class QueryDefinitionItem
    {
        /// <summary>
        /// The class name.
        /// </summary>
        [XmlAttribute("className")]
        public string ClassName { get; set; } = string.Empty;
        /// <summary>
        /// The column settings (filter, sort order and sort index) for the queried class.
        /// </summary>
        [XmlArray("ColumnInfos")]
        [XmlArrayItem(typeof(ColumnInfo), ElementName = "ColumnInfo")]
        public List<ColumnInfo> ColumnInfos { get; set; } = new List<ColumnInfo>();
        /// <summary>
        /// <para>
        /// If related objects shall be queried a list of <see cref="QueryDefinitionItem"/> instances can be set here.
        /// Related objects are selected by following an AutoCAD relation.
        /// OBSERVE: Related here refers to related to an object. If a query is for a line group, all line groups are queried
        /// and then their relations are traversed and found objects are added to the query results.
        /// </para>
        /// </summary>
        [XmlArray("RelatedClasses")]
        [XmlArrayItem(typeof(QueryDefinitionItem), ElementName = "QueryDefinitionItem")]
        public List<QueryDefinitionItem> RelatedClasses { get; set; } = new List<QueryDefinitionItem>();

        /// <summary>
        /// The system shall be able to find each reporting config "item" from its Guid.
        /// </summary>
        [XmlIgnore]
        public Guid QueryDefinitionItemGuid { get; set; } = Guid.NewGuid(); 


        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Default constructor
        /// </summary>
        public QueryDefinitionItem()
        {
        }

        /// <summary>
        /// Converts a V2 item through AssignFrom. That method catches and logs its own errors, so a
        /// bad source can leave the item half filled instead of throwing.
        /// </summary>
        public QueryDefinitionItem(QueryDefinitionItemV2 source)
        {
            AssignFrom(source, false);
        }

        public QueryDefinitionItem(string className) : this()
        {
            ClassName = className;
        }

        public bool ShouldSerializeColumnInfos()
        {
            // Empty lists are left out of the XML; when read back they come back as the empty
            // default list, not null.
            return ColumnInfos != null && ColumnInfos.Count > 0;
        }

        [XmlIgnore]
        public List<FenroNor.ElriTor.ColumnInfo> ColumnInfosAsAcPlantCommon
        {
            get
            {
                List<FenroNor.ElriTor.ColumnInfo> acInfos = new List<FenroNor.ElriTor.ColumnInfo>();
                foreach (var info in this.ColumnInfos)
                {
                    acInfos.Add(info.AsAcPlantCommonColumnInfo());
                }
                return acInfos;
            }
        }

        public bool ShouldSerializeRelatedClasses()
        {
            return RelatedClasses != null && RelatedClasses.Count > 0;
        }

        /// <summary>
        /// <para>This setting is an optional alternative to specifying the class-name(s) for queries completly.</para>
        /// <para>Specifies a file containing a copy of the top element of class-name(s) that can be used for queries.</para>
        /// </summary>
        [XmlElement("QueryDefinitionFile")]
        public string QueryDefinitionFile
        {
            get
            {
                return this._queryDefinitionFile;
            }
            set
            {
                this._queryDefinitionFile = value;
                // Changing the file resets the internal path, so the next read of
                // QueryDefinitionFileInternal follows the new value again.
                this._queryDefinitionFileInternal = null;
            }
        }
        private string _queryDefinitionFile;
        public bool ShouldSerializeQueryDefinitionFile()
        {
            return !string.IsNullOrWhiteSpace(QueryDefinitionFile);
        }

        [XmlIgnore]
        public string QueryDefinitionFileInternal
        {
            get
            {
                // The internal path falls back to QueryDefinitionFile while it is null or blank.
                // An override set with a blank value therefore has no effect.
                if (string.IsNullOrWhiteSpace(_queryDefinitionFileInternal))
                {
                    _queryDefinitionFileInternal = QueryDefinitionFile;
                }

                return _queryDefinitionFileInternal;
            }
            set
            {
                _queryDefinitionFileInternal = value;
            }
        }
        private string _queryDefinitionFileInternal;

        /// <summary>
        /// Adds the specified class definition as a related class to this reporting query.
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns>The added, or already existing, related query definition item</returns>
        public QueryDefinitionItem AddRelatedClassDefinition(string className)
        {
            // Related class names are unique within this item; a repeat add logs and returns the
            // existing entry.
            var odItem = GetRelatedQueryItem(className);
            if (odItem != null)
            {
                Log.Warn("[AddClassDefinition] - ClassDefinition already added: " + className);
                return odItem;
            }
            odItem = new QueryDefinitionItem(className);
            RelatedClasses.Add(odItem);
            return odItem;
        }

        /// <summary>
        /// Removes the specified class definition as a related class from this reporting query.
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        public void RemoveRelatedClassDefinition(string className)
        {
            QueryDefinitionItem odItem = GetRelatedQueryItem(className);
            if (odItem != null)
            {
                RelatedClasses.Remove(odItem);
            }
        }

        /// <summary>
        /// Determines whether the the given class has been added as a related class to this reporting query.
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns>True or false if the class has been added to this reporting query</returns>
        public bool IsClassAdded(string className)
        {
            return GetRelatedQueryItem(className) != null;
        }

        /// <summary>
        /// Sets the sort order, filter and index for the specified class and column
        /// </summary>
        /// <param name="column">The column which to set the information for</param>
        /// <param name="filter">The filter setting</param>
        /// <param name="sortOrder">The sort order</param>
        /// <param name="sortIndex">The order index</param>
        public void AddColumnInfo(string column, string filter, SortOrderType sortOrder, int sortIndex)
        {
            // A column with no filter and no sort changes nothing, so it is not stored. This keeps
            // ColumnInfos down to the columns that actually carry settings.
            if (String.IsNullOrEmpty(filter) && sortOrder == SortOrderType.None)
            {
                // Have no effect, no need to add it.
                return;
            }

            ColumnInfo info = new ColumnInfo();
            info.ColumnName = column;
            info.Filter = filter;
            info.SortOrder = sortOrder;
            info.SortIndex = sortIndex;
            ColumnInfos.Add(info);
        }


        /// <summary>
        /// Sets the sort order, filter and index for the specified class and column
        /// </summary>
        /// <param name="column">The column which to set the information for</param>
        /// <param name="filter">The filter setting</param>
        /// <param name="sortOrder">The sort order</param>
        /// <param name="sortIndex">The order index</param>
        public void SetColumnInfo(string column, string filter, SortOrderType sortOrder, int sortIndex)
        {
            for (int i = 0; i < ColumnInfos.Count; i++)
            {
                ColumnInfo info = ColumnInfos[i];
                if (info.ColumnName == column)
                {
                    // Clearing both the filter and the sort removes the entry, which keeps the
                    // same rule as AddColumnInfo: nothing without an effect is stored.
                    if (String.IsNullOrEmpty(filter) && sortOrder == SortOrderType.None)
                    {
                        // Have no effect, remove it.
                        ColumnInfos.RemoveAt(i);
                        return;
                    }
                    info.Filter = filter;
                    info.SortOrder = sortOrder;
                    info.SortIndex = sortIndex;
                    return;
                }
            }

            // Only reached when no entry for the column exists, so this path creates at most one
            // entry per call.
            AddColumnInfo(column, filter, sortOrder, sortIndex);
        }

        /// <summary>
        /// Removes all column related configurations for this querry definition item
        /// </summary>
        public void RemoveAllColumnInfo()
        {
            ColumnInfos.Clear();
        }

        /// <summary>
        /// Removes all related class related configurations for this querry definition item
        /// </summary>
        public void RemoveAllRelatedClasses()
        {
            RelatedClasses.Clear();
        }

        /// <summary>
        /// Swaps the positions of the two specified column infos
        /// </summary>
        /// <param name="column1">The name of the first column</param>
        /// <param name="column2">The name of the second column</param>
        public void SwitchClassDefOrder(string column1, string column2)
        {
            int index1 = GetColumnInfoIndex(column1);
            int index2 = GetColumnInfoIndex(column2);
            if (index1 == -1 || index2 == -1)
            {
                return;
            }
            ColumnInfo temp = ColumnInfos[index1];
            ColumnInfos[index1] = ColumnInfos[index2];
            ColumnInfos[index2] = temp;
        }

        /// <summary>
        /// Gets the internal index of the specified column info
        /// </summary>
        /// <param name="column">The name of the column</param>
        /// <returns>The index of the column info, -1 if not found</returns>
        private int GetColumnInfoIndex(string column)
        {
            for (int i = 0; i < ColumnInfos.Count; i++)
            {
                if (ColumnInfos[i].ColumnName == column)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the index from where to sort for the specified column
        /// </summary>
        /// <param name="column">The column to get the index for</param>
        /// <returns></returns>
        public int GetSortIndex(string column)
        {
            for (int i = 0; i < ColumnInfos.Count; i++)
            {
                ColumnInfo info = ColumnInfos[i];
                if (info.ColumnName == column)
                {
                    return info.SortIndex;
                }
            }
            // -1 means the column has no entry at all, which is different from a stored index.
            return -1;
        }

        /// <summary>
        /// Sets the index from where to sort for the specified column
        /// </summary>
        /// <param name="column">The column to set the index for</param>
        /// <param name="index">The index to set for the column</param>
        public void SetSortIndex(string column, int index)
        {
            for (int i = 0; i < ColumnInfos.Count; i++)
            {
                ColumnInfo info = ColumnInfos[i];
                if (info.ColumnName == column)
                {
                    info.SortIndex = index;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the sort order for the specified column
        /// </summary>
        /// <param name="column">The column to get the sort order for</param>
        /// <returns></returns>
        public SortOrderType GetSortOrder(string column)
        {
            for (int i = 0; i < ColumnInfos.Count; i++)
            {
                ColumnInfo info = ColumnInfos[i];
                if (info.ColumnName == column)
                {
                    return info.SortOrder;
                }
            }
            return SortOrderType.None;
        }

        /// <summary>
        /// Clones this instance of <see cref="QueryDefinitionItem"/>
        /// </summary>
        /// <returns>Copy of this instance</returns>
        public QueryDefinitionItem Clone()
        {
            // The parameterless Clone rebuilds the columns through AddColumnInfo, so entries with
            // no filter and no sort are dropped. QueryDefinitionFile and the Guid are not copied,
            // and the copy gets a new Guid.
            QueryDefinitionItem copy = new QueryDefinitionItem() { ClassName = ClassName };

            foreach (ColumnInfo info in ColumnInfos)
            {
                copy.AddColumnInfo(info.ColumnName, info.Filter, info.SortOrder, info.SortIndex);
            }

            foreach (QueryDefinitionItem relatedOdItem in RelatedClasses)
            {
                copy.RelatedClasses.Add(relatedOdItem.Clone());
            }

            return copy;
        }

        public QueryDefinitionItem GetRelatedQueryItem(string className)
        {
            foreach (QueryDefinitionItem item in RelatedClasses)
            {
                if (item.ClassName == className)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the related query definition item matching the given class-name.
        /// Returns null if no related query definition item is found matching the given class-name.
        /// </summary>
        /// <param name="className">The related class' name</param>
        /// <returns></returns>
        public QueryDefinitionItem this[string className]
        {
            get
            {
                foreach (QueryDefinitionItem item in RelatedClasses)
                {
                    if (item.ClassName == className)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the query definition item matching the given class-name.
        /// Returns null if no query definition item is found matching the given class-name.
        /// If class-name are the same as <see cref="ClassName"/> then this is returned.
        /// </summary>
        /// <param name="className">The actual name of the class as it appears in the original drawing</param>
        /// <returns></returns>
        private QueryDefinitionItem GetQueryDefItem(string className)
        {
            // Matches this item itself before its related classes, so a related class with the
            // same name as ClassName is never returned.
            if (className == ClassName)
            {
                return this;
            }
            foreach (QueryDefinitionItem item in RelatedClasses)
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
        public QueryDefinitionItem SaveCopy { get; set; }

        /// <summary>
        /// Compare this instance with the save copy to determine if something has been chanced
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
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
        public bool IsValid()
        {
            return true;
        }

        #endregion

        #region IConfigItemSavable
        /// <summary>
        /// Makes a save copy.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }
        #endregion

        #region Clone

        /// <summary>
        /// Clones this QueryDefinitionItem instance
        /// </summary>
        /// <param name="makeSaveCopy">If true the instance is initiated to be saved.
        /// Object Identities will NOT be regenerated.</param>
        /// <returns>Clone of this QueryDefinitionItem instance</returns>
        public QueryDefinitionItem Clone(bool makeSaveCopy = false)
        {
            QueryDefinitionItem odItem = new QueryDefinitionItem();
            odItem.AssignFrom(this, makeSaveCopy);
            return odItem;
        }

        /// <summary>
        /// Assigns all data from the specified source
        /// </summary>
        /// <param name="src">The source to copy data from</param>
        /// <param name="makeSaveCopy">If true the instance is initiated to be saved.
        /// Object Identities will NOT be regenerated.</param>
        public void AssignFrom(QueryDefinitionItem src, bool makeSaveCopy = false)
        {
            try
            {
                this.QueryDefinitionItemGuid = src.QueryDefinitionItemGuid;
                // StringCopy is called on the source values directly. A null ClassName or
                // QueryDefinitionFile that makes it throw ends up in the catch, which leaves the
                // copy only partly assigned.
                this.ClassName = src.ClassName.StringCopy();
                this.QueryDefinitionFile = src.QueryDefinitionFile.StringCopy();
                ColumnInfos = new List<ColumnInfo>();
                if (src.ColumnInfos != null)
                {
                    foreach (ColumnInfo columnInfo in src.ColumnInfos)
                    {
                        // Null column entries are kept as null so positions still line up for
                        // Compare.
                        ColumnInfos.Add(columnInfo?.Clone(makeSaveCopy));
                    }
                }
                RelatedClasses = new List<QueryDefinitionItem>();
                if (src.RelatedClasses != null)
                {
                    foreach (QueryDefinitionItem odItem in src.RelatedClasses)
                    {
                        RelatedClasses.Add(odItem?.Clone(makeSaveCopy));
                    }
                }
            }
            catch (Exception Ex)
            {
                // Errors are logged and swallowed; callers get a partial copy and no exception.
                Log.Error(Ex.Message, Ex);
            }
        }
        public void AssignFrom(QueryDefinitionItemV2 src, bool makeSaveCopy = false)
        {
            try
            {
                this.QueryDefinitionItemGuid = src.QueryDefinitionItemGuid;
                this.ClassName = src.ClassName.StringCopy();
                this.QueryDefinitionFile = src.QueryDefinitionFile.StringCopy();
                ColumnInfos = new List<ColumnInfo>();
                if (src.ColumnInfos != null)
                {
                    foreach (ColumnInfoV2 columnInfo in src.ColumnInfos)
                    {
                        ColumnInfos.Add(new ColumnInfo(columnInfo));
                    }
                }
                RelatedClasses = new List<QueryDefinitionItem>();
                if (src.RelatedClasses != null)
                {
                    foreach (QueryDefinitionItemV2 odItem in src.RelatedClasses)
                    {
                        RelatedClasses.Add(new QueryDefinitionItem(odItem));
                    }
                }
            }
            catch (Exception Ex)
            {
                Log.Error(Ex.Message, Ex);
            }
        }

        public override string ToString()
        {
            return $"{base.ToString()} <{QueryDefinitionItemGuid}> (V3)>";
        }
        /// <summary>
        /// Gets a a list of any additional file, for example a setting file such as those associated with Ducting revisions and pipeline revisions of 4.5 and earlier
        /// </summary>
        /// <param name="additionalSettingFiles">The string list to contain the file names</param>
        /// <returns></returns>
        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            bool added = false;
            // The test reads the public QueryDefinitionFile, but the value added is
            // QueryDefinitionFileInternal. An internal override is therefore listed only when a
            // public file is also set.
            if (!string.IsNullOrEmpty(this.QueryDefinitionFile))
            {
                // Creates the list for the caller if needed, which is why it is passed by ref.
                if (additionalSettingFiles == null)
                {
                    additionalSettingFiles = new List<string>();
                }
                additionalSettingFiles.Add(QueryDefinitionFileInternal);
                added = true;
            }

            if (ColumnInfos != null)
            {
                foreach (var colInfo in ColumnInfos)
                {
                    // The call is made before the || so that every column and related class adds
                    // its files, even after an earlier one already returned true.
                    added = colInfo.GetAdditionalSettingFiles(ref additionalSettingFiles) || added;
                }
            }
            if (RelatedClasses != null)
            {
                foreach(var item in RelatedClasses)
                {
                    added = item.GetAdditionalSettingFiles(ref additionalSettingFiles) || added;
                }
            }
            return added;
        }
        #endregion

        #region IComparable

        /// <summary>
        /// Compares if the specified instance contains the same data as this instance
        /// </summary>
        /// <param name="second"></param>
        /// <returns>True if the instances contains the same data</returns>
        public bool Compare(QueryDefinitionItem second)
        {
            // check if the items in this instance differ from the second instance
            if (second == null)
                return false;
            // Ordinal comparison of the class name and file. QueryDefinitionFileInternal and the
            // Guid are not compared.
            if (this.ClassName != second.ClassName ||
                this.QueryDefinitionFile != second.QueryDefinitionFile)
                return false;

            // if we reach here both instances has the same class name.
            // check if they container items of the same sizes.
            if ((this.ColumnInfos != null && second.ColumnInfos == null) ||
                (this.ColumnInfos == null && second.ColumnInfos != null))
            {
                // One instance has Column Infos the other doesn't
                return false;
            }
            else if (this.ColumnInfos != null && second.ColumnInfos != null)
            {
                if (this.ColumnInfos.Count != second.ColumnInfos.Count)
                    return false;

                // Now we have instances with list of the samve size, so lets iterate the lists to see if they contain the same values
                for (int i = 0; i < ColumnInfos.Count; i++)
                {
                    ColumnInfo columnInfo = ColumnInfos[i];
                    ColumnInfo otherColumnInfo = second.ColumnInfos[i];
                    // Entries are compared in their stored order, so the same columns in another
                    // order compare as different.
                    if (otherColumnInfo == null || columnInfo != otherColumnInfo)
                        return false;
                }
            }

            if (this.RelatedClasses != null && second.RelatedClasses == null ||
                this.RelatedClasses == null && second.RelatedClasses != null)
            {
                // One instance has Related Classes the other doesn't
                return false;
            }
            else if (this.RelatedClasses != null && second.RelatedClasses != null)
            {
                if (this.RelatedClasses.Count != second.RelatedClasses.Count)
                    return false;

                // Now we have instances with list of the samve size, so lets iterate the lists to see if they contain the same values
                for (int i = 0; i < RelatedClasses.Count; i++)
                {
                    QueryDefinitionItem relatedQueryDefItem = RelatedClasses[i];
                    QueryDefinitionItem otherRelatedQueryDefItem = second.RelatedClasses[i];
                    if (otherRelatedQueryDefItem == null || relatedQueryDefItem != otherRelatedQueryDefItem)
                        return false;
                }
            }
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
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            // Casts without a type check, so arguments of another type throw instead of returning
            // false.
            return ((QueryDefinitionItem)first).Compare((QueryDefinitionItem)second);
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

            // If parameter cannot be cast to QueryDefinitionItem return false.
            return second as QueryDefinitionItem != null ? Compare((QueryDefinitionItem)second) : false;
        }

        /// <summary>
        /// Compares this instance with the specified instance
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>True if they are identical, false if not</returns>
        public static bool operator ==(QueryDefinitionItem first, QueryDefinitionItem second)
        {
            return QueryDefinitionItem.Equals(first, second);
        }

        /// <summary>
        /// Compares this instance with the specified instance
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>True if they differs, false if not</returns>
        public static bool operator !=(QueryDefinitionItem first, QueryDefinitionItem second)
        {
            return !QueryDefinitionItem.Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 7;

                // Hashes the same fields Compare checks, so items that compare equal hash equal.
                // The result changes with any edit.
                hashCode = (hashCode * 3) ^ (ClassName != null ? ClassName.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (QueryDefinitionFile != null ? QueryDefinitionFile.GetHashCode() : 0);
                if (ColumnInfos != null && ColumnInfos.Count > 0)
                {
                    foreach (ColumnInfo info in ColumnInfos)
                    {
                        hashCode = (hashCode * 3) ^ info.GetHashCode();
                    }
                }
                else
                {
                    hashCode = (hashCode * 3) ^ 0;
                }
                if (RelatedClasses != null && RelatedClasses.Count > 0)
                {
                    foreach (QueryDefinitionItem item in RelatedClasses)
                    {
                        hashCode = (hashCode * 3) ^ item.GetHashCode();
                    }
                }
                else
                {
                    hashCode = (hashCode * 3) ^ 0;
                }
                return hashCode;
            }
        }
        #endregion
    }
}
