/*
 * Builds the grid data for a tabbed view of a plant project class. For a tree node whose Tag
 * carries a class view, GetData keeps only the columns the active palette tab lists as class
 * properties. It then appends read-only special and Acad property columns and one column per
 * related-class property, filled from each row's first related object. ActiveTabName is set from
 * outside and drives both the column filter and the added columns, so it has to be set before
 * GetData is called. Related-object selections live on each row's Tag as RelatedPropertiesInfo
 * groups, which rewrite their row cells when SelectedId changes, and a per-class dictionary
 * remembers the last tab used.
 */
using FenroNor.PlantToolsCommon;
namespace FenroNor.PlantDataManager
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Linq;

    using FenroNor.ElriTor;
    using FenroNor.PlantDataManager.PropertiesPalette;
    using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PluginUtils.PropertiesPalette;

    using DevExpress.XtraTreeList.Nodes;

    /// <summary>
    /// Base for view handlers that show class data split into palette tabs; find and replace is
    /// switched off for all of them through the SupportsFindAndReplace override.
    /// </summary>
    abstract class TabbedViewHandler : ViewHandler
    {
        // ------------------ Private members ------------------.
        static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
#pragma warning disable IDE0044
        /// <summary>
        /// Maps a class name, taken from the node view's Name, to the tab last stored for it. The
        /// default comparer makes keys ordinal and case-sensitive, and entries persist for the life
        /// of the handler.
        /// </summary>
        Dictionary<string, string> _classTabDictionary = new Dictionary<string, string>();
#pragma warning restore IDE0044

        // ------------------ Constructors ------------------.
        protected TabbedViewHandler(ProjectPartManager prjPartMng, DataViewType viewType) : base(prjPartMng, viewType) { }

        // ------------------ Overridden methods ------------------.
        internal override bool SupportsFindAndReplace => false;

        /// <summary>
        /// Name of the palette tab currently shown. When it is null, GetData adds no configured
        /// columns and GetSelectedProperties returns no names, so the new table gets the source
        /// rows but none of their columns.
        /// </summary>
        internal string ActiveTabName { get; set; }

        /// <summary>
        /// Resolves the palette class configuration for the node's class name and throws
        /// ArgumentException when the node's Tag is not a TreeNodeTag. Callers treat a null result
        /// as no configuration.
        /// </summary>
        internal ClassConfiguration GetClassConfig(TreeListNode node)
        {
            TreeNodeTag tag = node.Tag as TreeNodeTag;

            if (tag == null)
                throw new ArgumentException();
            string className = tag.NodeView.Name;

            // The category ends up as P3d for every part type here, while GetSelectedProperties
            // returns no names for part types other than Unknown and Piping.
            PaletteConfigurationCategory paletteConfigCategory = PaletteConfigurationCategory.P3d;
            if (PrjPartMng.PartType == ProjectPartType.Unknown)
                paletteConfigCategory = PaletteConfigurationCategory.P3d;

            ClassConfiguration classConfiguration = Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()
                .GetResolvedClassConfiguration(paletteConfigCategory, className);

            return classConfiguration;
        }

        /// <summary>
        /// Builds a fresh PelberaDataView for the node, stores it on the tag and disposes the table
        /// of the previous view. The steps are: fetch the class table and apply pending changes,
        /// copy the selected columns and every row into a new table, then append columns for the
        /// active tab's special, Acad and related properties. AcPlantException is logged and
        /// rethrown as PDMException; other exceptions pass through unchanged.
        /// </summary>
        internal override PelberaDataView GetData(TreeListNode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            TreeNodeTag tag = node.Tag as TreeNodeTag;

            if (tag == null)
                throw new ArgumentException();

            try
            {
                // A null table from the node view is replaced by an empty one, so the copy below
                // still runs and yields an empty view.
                PelberaDataTable tbl = tag.NodeView.GetDataTable();
                if (tbl != null)
                {
                    // We want to keep the original value so we can use this for detecting changes
                    // This feature can be used for the grid-based approach.
                    tbl.BackupOriginalValuesForChangedRows = true;

                    // Applies the values the ChangesManager holds for these rows onto the fetched
                    // table before any copying, so the copy carries them.
                    PrjPartMng.ChangesManager.UpdateTableValues(tbl);
                }
                else
                    tbl = new PelberaDataTable();

                // Only the columns named here survive the copy; with no active tab the collection
                // is empty and no source column is kept.
                StringCollection selectedProperties = GetSelectedProperties(tag.NodeView.Name);

                // Determine actual datatable to use as to make properties appear multiple times in the datatable
                PelberaDataTable dt = new PelberaDataTable();

                // Copy only the required columns
                foreach (PelberaDataColumn column in tbl.Columns)
                {
                    if (!selectedProperties.Contains(column.ColumnName)) continue;
                    // Clone gives the new table its own column object, because a DataColumn can
                    // belong to only one DataTable's collection.
                    dt.Columns.Add(column.Clone());
                }

                // Copy all rows
                foreach (PelberaDataRow row in tbl.Rows)
                {
                    PelberaDataRow newRow = dt.NewRow();
                    foreach (DataColumn col in row.Table.Columns)
                    {
                        // Only values for columns kept in dt are copied. For example, a source row
                        // with Tag, Size and Spec columns and a tab listing Tag and Size gives a
                        // new row holding just Tag and Size.
                        if (!dt.Columns.Contains(col.ColumnName)) continue;
                        newRow[col.ColumnName] = row[col.ColumnName];
                    }
                    // PlantObjectId is not a column value, so it is carried over by hand; the
                    // #ClassName fill and the related-object lookups below find objects through
                    // it.
                    newRow.PlantObjectId = row.PlantObjectId;
                    dt.Rows.Add(newRow);
                }

                // From here on tbl refers to the filtered copy, and the node view's table is not
                // used again.
                tbl = dt;

                // We switch on the CacheForRelationships to increase performance
                bool? previousValueRelationshipsUseCacheForRelationships = null;
                // Null means the flag was never changed, so the finally block leaves that database
                // untouched; this matters when an exception is thrown before the second flag is
                // read.
                bool? previousValueLinkedDatabaseUseCacheForRelationships = null;
                try
                {
                    previousValueRelationshipsUseCacheForRelationships = PrjPartMng.Database.UseCacheForRelationships;
                    PrjPartMng.Database.UseCacheForRelationships = true;

                    // The linked ACP database is optional, and its cache flag is saved and forced
                    // on only when it exists.
                    if (PrjPartMng.Database.ACPDatabase != null)
                    {
                        previousValueLinkedDatabaseUseCacheForRelationships = PrjPartMng.Database.ACPDatabase.UseCacheForRelationships;
                        PrjPartMng.Database.ACPDatabase.UseCacheForRelationships = true;
                    }

                    // The tag was already checked above, so the ArgumentException path in
                    // GetClassConfig cannot fire here.
                    ClassConfiguration classConfig = GetClassConfig(node);
                    // With no configuration or no active tab, the table keeps only the copied
                    // class columns.
                    if (classConfig != null && ActiveTabName != null)
                    {
                        var currentPaletteConfig =
                            classConfig.FindTabByName(ActiveTabName);

                        if (currentPaletteConfig != null)
                        {
                            // Properties are handled in tab group order, so the added columns
                            // follow the copied class columns in the order the tab lists them.
                            foreach (GroupDefinition currentConfigGrp in currentPaletteConfig.Groups)
                            {
                                foreach (Property prop in currentConfigGrp.Properties)
                                {
                                    // Each entry is tested as SpecialClassProperty, then
                                    // AcadProperty, then RelatedClassProperty; entries of any
                                    // other type add nothing in this loop.
                                    SpecialClassProperty specialProperty = prop as SpecialClassProperty;
                                    if (specialProperty != null)
                                    {
                                        #region Special properties
                                        // A special column is added only when no column of that
                                        // name exists yet; an existing column of that name is left
                                        // as it is.
                                        if (!tbl.Columns.Contains(specialProperty.Name))
                                        {
                                            PelberaDataColumn column = new PelberaDataColumn(specialProperty.Name, typeof(String), true) { Caption = specialProperty.DisplayName };
                                            tbl.Columns.Add(column);

                                            // Only #ClassName gets a real value, the localized
                                            // display name of each row object's class. Every other
                                            // special property shows the NotAvailable text. The
                                            // name match is ordinal and case-sensitive.
                                            bool isClassnameProperty = String.Equals(specialProperty.Name, @"#ClassName");
                                            // Set the property value
                                            foreach (PelberaDataRow row in tbl.Rows)
                                            {
                                                if (isClassnameProperty)
                                                {
                                                    string className = PrjPartMng.Database.GetObjectClassName(row.PlantObjectId);
                                                    row[column] = PrjPartMng.Database.GetLocalizedClassDisplayName(className);
                                                }
                                                else
                                                {
                                                    row[column] = PlantToolsResources.NotAvailable;
                                                }
                                            }
                                            // ReadOnly is set only after the rows are filled,
                                            // because assigning to a read-only column of an
                                            // attached row throws.
                                            column.ReadOnly = true;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        AcadProperty acadProperty = prop as AcadProperty;
                                        if (acadProperty != null)
                                        {
                                            #region Acad properties
                                            // Acad properties get a read-only string column
                                            // showing NotAvailable in every row; no Acad value is
                                            // read here.
                                            if (!tbl.Columns.Contains(acadProperty.Name))
                                            {
                                                PelberaDataColumn column = new PelberaDataColumn(acadProperty.Name, typeof(String), true) { Caption = acadProperty.DisplayName };
                                                tbl.Columns.Add(column);
                                                foreach (PelberaDataRow row in tbl.Rows)
                                                    row[column] = PlantToolsResources.NotAvailable;

                                                column.ReadOnly = true;
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            RelatedClassProperty relatedProperty = prop as RelatedClassProperty;
                                            if (relatedProperty != null)
                                            {
                                                #region Related class properties
                                                // Type, acquisition, picklist and read-only flags
                                                // all come from the related class's definition, not
                                                // from the row's own class.
                                                Type propertyValueType =
                                                    PrjPartMng.Database.GetClassPropertyDataType(
                                                        relatedProperty.RelatedClassName, relatedProperty.Name);
                                                bool isAquisition = PrjPartMng.Database.IsAcquisitionProperty(
                                                        relatedProperty.RelatedClassName, relatedProperty.Name);
                                                bool isPicklist = PrjPartMng.Database.IsPicklistProperty(
                                                        relatedProperty.RelatedClassName, relatedProperty.Name);
                                                // Only a property named exactly Tag sets the
                                                // isTagReadonly argument.
                                                bool isTagReadonly = String.Equals(relatedProperty.Name, @"Tag");
                                                bool isUserChentable = false;
                                                var isReadonly = PrjPartMng.Database.IsPropertyReadOnly(
                                                        relatedProperty.RelatedClassName, relatedProperty.Name);

                                                // PnPid is always readonly currently. In future releases it would be nice to enable if the related object follows the normal convention.
                                                if (relatedProperty.Name == "PnPID") isReadonly = false;

                                                // The column name combines the related class and
                                                // property name. UpdatePropertiesValues finds this
                                                // column as RelatedClassName + "." + property, so
                                                // both must produce the same string.
                                                PelberaDataColumn column = new PelberaDataColumn(relatedProperty.GetNameIncludingClassName(), propertyValueType, true,
                                                                isTagReadonly, isAquisition, isUserChentable, null) { Caption = relatedProperty.DisplayName, Tag = relatedProperty };

                                                // Picklist values are queried from the database only
                                                // when the related property is a picklist.
                                                if (isPicklist) column.Picklist = PrjPartMng.Database.GetPickListValues(relatedProperty.RelatedClassName, relatedProperty.Name);

                                                tbl.Columns.Add(column);

                                                foreach (PelberaDataRow row in tbl.Rows)
                                                {
                                                    // GetRelatedObjects also returns the related ids
                                                    // grouped per base id, which the group keeps
                                                    // alongside the flat list.
                                                    RelatedClassesAccessor objRelationshipAccessor = new RelatedClassesAccessor(PrjPartMng);
                                                    List<PlantObjectId> relatedIds = objRelationshipAccessor.GetRelatedObjects(row.PlantObjectId, relatedProperty.RelatedClassName, out Dictionary<IObjectId, List<IObjectId>> relatedIdsPerBaseId);
                                                    // With no related object the cell is DBNull, and no
                                                    // RelatedPropertiesInfo or group is made for that
                                                    // row.
                                                    if (relatedIds == null || relatedIds.Count == 0)
                                                    {
                                                        row[column] = DBNull.Value;
                                                    }
                                                    else
                                                    {
                                                        // Row.Tag holds one RelatedPropertiesInfo per row,
                                                        // shared by all related-class columns of that row
                                                        // and created on first need.
                                                        var relatedProperties = row.Tag as RelatedPropertiesInfo;
                                                        if (relatedProperties == null)
                                                        {
                                                            relatedProperties = new RelatedPropertiesInfo();
                                                            row.Tag = relatedProperties;
                                                        }

                                                        // Properties of the same related class share one
                                                        // group, so one selected related object drives all
                                                        // of their cells. For example, tab entries Size and
                                                        // Spec of one related class on a row reuse the group
                                                        // made for Size.
                                                        var relatedPropertiesGroup = relatedProperties.FindGroup(relatedProperty.RelatedClassName);
                                                        if (relatedPropertiesGroup == null)
                                                        {
                                                            // Initializer order matters here. Ids and
                                                            // RelatedIdsPerBaseId are set before SelectedId,
                                                            // whose setter calls UpdatePropertiesValues, and at
                                                            // that point Properties is still empty, so the
                                                            // setter writes no cells yet.
                                                            relatedPropertiesGroup = new RelatedPropertiesGroup(row,
                                                                            new PropertiesPalette.ObjectPropertyAccessor(PrjPartMng), relatedProperty.RelatedClassName)
                                                                            {
                                                                                Ids = relatedIds,
                                                                                RelatedIdsPerBaseId = relatedIdsPerBaseId,
                                                                                SelectedId = relatedIds[0]
                                                                            };
                                                            relatedProperties.AddGroup(relatedPropertiesGroup);
                                                        }

                                                        // The name is recorded once, so later SelectedId
                                                        // changes also refresh this column.
                                                        if (!relatedPropertiesGroup.Properties.Contains(relatedProperty.Name))
                                                            relatedPropertiesGroup.Properties.Add(relatedProperty.Name);

                                                        // SelectedId is the first related id from when the
                                                        // group was created; an invalid id leaves the cell
                                                        // DBNull.
                                                        if (relatedPropertiesGroup.SelectedId.IsValid)
                                                        {
                                                            // This first value is read through the
                                                            // ChangesManager, whereas later refreshes in
                                                            // UpdatePropertiesValues read through the group's
                                                            // ObjectPropertyAccessor.
                                                            object val = PrjPartMng.ChangesManager.GetObjectProperty(
                                                                    relatedPropertiesGroup.SelectedId, relatedProperty.Name);
                                                            row[column] = val;
                                                        }
                                                        else
                                                        {
                                                            row[column] = DBNull.Value;
                                                        }
                                                    }
                                                }

                                                // Applied after all rows are written, so the
                                                // assignments above are not refused.
                                                column.ReadOnly = isReadonly;
                                                #endregion
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // We put back the original values 
                    if (previousValueRelationshipsUseCacheForRelationships != null)
                        PrjPartMng.Database.UseCacheForRelationships = previousValueRelationshipsUseCacheForRelationships.Value;
                    // Each flag is restored only if it was saved, and the linked database's flag
                    // only while that database is still present.
                    if (previousValueLinkedDatabaseUseCacheForRelationships != null && PrjPartMng.Database.ACPDatabase != null)
                        PrjPartMng.Database.ACPDatabase.UseCacheForRelationships = previousValueLinkedDatabaseUseCacheForRelationships.Value;
                }

                // Dispose previous DataView
                if (tag.DataView != null && tag.DataView.Table != null)
                {
                    // Any exception from disposing the old table is swallowed so it cannot keep
                    // the new view from being stored and returned.
                    try
                    {
                        tag.DataView.Table.Dispose();
                    }
                    catch { }
                }

                tag.DataView = new PelberaDataView(tbl);
                return tag.DataView;
            }
            catch (AcPlantException ex)
            {
                // The original AcPlantException is kept as the inner exception of the
                // PDMException.
                Log.Error("[GetData] - exception", ex);
                throw new PlantDataManagerCommon.PDMException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unlike GetClassConfig, a node without a TreeNodeTag gives null here instead of an
        /// exception; null is also returned for a class with no stored tab.
        /// </summary>
        internal string GetClassLastUsedTab(TreeListNode node)
        {
            TreeNodeTag tag = node.Tag as TreeNodeTag;

            if (tag == null)
                return null;
            string className = tag.NodeView.Name;

            return GetClassLastUsedTab(className);
        }

        /// <summary>
        /// Nodes without a TreeNodeTag are ignored and nothing is stored.
        /// </summary>
        internal void SetClassLastUsedTab(TreeListNode node, string tabName)
        {
            TreeNodeTag tag = node.Tag as TreeNodeTag;
            if (tag == null)
                return;
            string className = tag.NodeView.Name;

            SetClassLastUsedTab(className, tabName);
        }

        /// <summary>
        /// Returns null for a class that was never stored; a null className makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        internal string GetClassLastUsedTab(string className)
        {
            if (_classTabDictionary.ContainsKey(className))
                return _classTabDictionary[className];
            return null;
        }

        /// <summary>
        /// Overwrites any earlier tab for the class; null may be stored and then reads back as
        /// null.
        /// </summary>
        internal void SetClassLastUsedTab(string className, string tabName)
        {
            _classTabDictionary[className] = tabName;
        }

        // ------------------ Private methods ------------------.        
        StringCollection GetSelectedProperties(string className)
        {
            // Collects the names of ClassProperty entries on the active tab. The collection stays
            // empty when there is no active tab, when the part type is neither Unknown nor Piping,
            // or when the class configuration or tab is not found.
            StringCollection selectedProperties = new StringCollection();
            if (String.IsNullOrEmpty(ActiveTabName))
                return selectedProperties;
            PaletteConfigurationCategory paletteConfigurationCategory;
            // Get the class-specific config
            if (PrjPartMng.PartType == ProjectPartType.Unknown)
                paletteConfigurationCategory = PaletteConfigurationCategory.P3d;
            else if (PrjPartMng.PartType == ProjectPartType.Piping)
                paletteConfigurationCategory = PaletteConfigurationCategory.P3d;
            else
                return selectedProperties;
            var tab = Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()
                .GetResolvedClassConfiguration(paletteConfigurationCategory, className)?.FindTabByName(ActiveTabName);
            if (tab == null)
                return selectedProperties;
            foreach (GroupDefinition group in tab.Groups)
            {
                foreach (Property property in group.Properties)
                {
                    // Only ClassProperty instances are collected, in tab group order; a repeated
                    // name is added again, which does not change the Contains checks in GetData.
                    if (property is ClassProperty classProperty)
                    {
                        selectedProperties.Add(classProperty.Name);
                    }
                }
            }

            return selectedProperties;
        }

        /// <summary>
        /// Per-row holder of related-class groups, kept in the row's Tag. FindGroup scans linearly
        /// for an exact class name match, and AddGroup does not check for an existing group, so
        /// GetData calls FindGroup first.
        /// </summary>
        internal class RelatedPropertiesInfo
        {
            public RelatedPropertiesGroup FindGroup(string relatedClassName)
            {
                foreach (var group in _relatedPropertiesGroups)
                {
                    if (group.RelatedClassName == relatedClassName)
                        return group;
                }
                return null;
            }

            public void AddGroup(RelatedPropertiesGroup group)
            {
                _relatedPropertiesGroups.Add(group);
            }

            /// <summary>
            /// Returns the live list itself, not a copy, so changes through it affect this holder.
            /// </summary>
            public List<RelatedPropertiesGroup> Groups => _relatedPropertiesGroups;

            private readonly List<RelatedPropertiesGroup> _relatedPropertiesGroups = new List<RelatedPropertiesGroup>();
        }

        /// <summary>
        /// Ties one data row to the objects of one related class: the candidate ids, the selected
        /// id and the property names whose cells show the selected object's values.
        /// </summary>
        internal class RelatedPropertiesGroup
        {
            public RelatedPropertiesGroup(PelberaDataRow dataRow, IObjectPropertyAccessor objectPropertyAccessor, string relatedClassName)
            {
                _dataRow = dataRow;
                _objectPropertyAccessor = objectPropertyAccessor;
                RelatedClassName = relatedClassName;
                Properties = new List<string>();
            }

            public string RelatedClassName { get; set; }
            public List<PlantObjectId> Ids { get; set; }
            public List<string> Properties { get; private set; }

            /// <summary>
            /// Setting this always rewrites the row's cells for every name in Properties, even when
            /// the id has not changed.
            /// </summary>
            public PlantObjectId SelectedId
            {
                get => _selectedObjId;

                set
                {
                    _selectedObjId = value;
                    UpdatePropertiesValues();
                }
            }

            public Dictionary<IObjectId, List<IObjectId>> RelatedIdsPerBaseId { get; set; }

            /// <summary>
            /// Computed lazily on first read. It stays null when Properties has neither Tag nor
            /// PnPID, so every read then recomputes.
            /// </summary>
            public string TagOrIdListProperty
            {
                get
                {
                    if (_tagOrIdListProperty == null)
                        UpdateTagOrIdList();
                    return _tagOrIdListProperty;
                }
            }

            /// <summary>
            /// Not computed on read; it is null until UpdateTagOrIdList has run, directly or
            /// through TagOrIdListProperty.
            /// </summary>
            public List<ObjectIdValuePair> TagOrIdList => _tagOrIdList;

            /// <summary>
            /// Each column is found by its class-qualified name and made writable just for the
            /// assignment. Its earlier ReadOnly state is then put back, so read-only columns can
            /// still be refreshed from code.
            /// </summary>
            public void UpdatePropertiesValues()
            {
                var selectedIdAccessor = new PropertiesPaletteObjectId(_selectedObjId);
                foreach (var property in Properties)
                {
                    string propertyFullName = RelatedClassName + @"." + property;

                    DataColumn column = _dataRow.Table.Columns[propertyFullName];

                    // We only dirty an item in the data row if we are going to do changes.
                    bool readOnlyTemp = column.ReadOnly;
                    column.ReadOnly = false;

                    // An invalid selection clears the cell to DBNull instead of reading a value.
                    if (_selectedObjId.IsValid)
                        _dataRow[propertyFullName] = _objectPropertyAccessor.GetProperty(selectedIdAccessor, property);
                    else
                        _dataRow[propertyFullName] = DBNull.Value;

                    column.ReadOnly = readOnlyTemp;
                }
            }

            /// <summary>
            /// Tag takes precedence over PnPID, so a group showing both sorts by tag. Both fields
            /// are reset first and stay null when neither property is present.
            /// </summary>
            public void UpdateTagOrIdList()
            {
                _tagOrIdList = null;
                _tagOrIdListProperty = null;
                foreach (var property in Properties)
                {
                    if (property == "Tag")
                    {
                        _tagOrIdList = SortByTags();
                        _tagOrIdListProperty = property;
                        return;
                    }
                }
                foreach (var property in Properties)
                {
                    if (property == "PnPID")
                    {
                        _tagOrIdList = SortByPids();
                        _tagOrIdListProperty = property;
                        return;
                    }
                }
            }

            /// <summary>
            /// Insertion sort by ordinal tag comparison; a null tag counts as empty and sorts
            /// first, and null Ids gives a null list. Equal tags keep Ids order because the scan
            /// moves past equal entries. Example: tags B, A, B build [B], then [A, B], then [A, B,
            /// B], with the second B after the first.
            /// </summary>
            List<ObjectIdValuePair> SortByTags()
            {
                if (Ids == null)
                    return null;
                List<ObjectIdValuePair> tagList = new List<ObjectIdValuePair>();
                foreach (var id in Ids)
                {
                    var accessor = new PropertiesPaletteObjectId(id);
                    object tagObj = _objectPropertyAccessor.GetProperty(accessor, "Tag");
                    string tag = tagObj == null ? string.Empty : tagObj.ToString();
                    int pos = 0;
                    foreach (ObjectIdValuePair tagItem in tagList)
                    {
                        if (string.CompareOrdinal(tag, tagItem.Value) < 0)
                            break;
                        pos++;
                    }
                    tagList.Insert(pos, new ObjectIdValuePair(accessor, tag));
                }
                return tagList;
            }

            /// <summary>
            /// Applies the same stable insertion sort to PnPID parsed as an int; ids whose PnPID is
            /// null or not an integer are left out. Example: PnPIDs 12, 7, x, 12 give 7, 12, 12,
            /// with x dropped.
            /// </summary>
            List<ObjectIdValuePair> SortByPids()
            {
                if (Ids == null)
                    return null;

                List<KeyValuePair<int, IObjectId>> pidList = new List<KeyValuePair<int, IObjectId>>();
                foreach (var id in Ids)
                {
                    var accessor = new PropertiesPaletteObjectId(id);
                    object pidObj = _objectPropertyAccessor.GetProperty(accessor, "PnPID");
                    if (pidObj != null && int.TryParse(pidObj.ToString(), out var pid))
                    {
                        int pos = 0;
                        foreach (var pidItem in pidList)
                        {
                            if (pid < pidItem.Key)
                                break;
                            pos++;
                        }
                        pidList.Insert(pos, new KeyValuePair<int, IObjectId>(pid, accessor));
                    }
                }

                List<ObjectIdValuePair> tagList = new List<ObjectIdValuePair>();
                foreach (var pidItem in pidList)
                {
                    tagList.Add(new ObjectIdValuePair(pidItem.Value, pidItem.Key.ToString()));
                } // after sorting, only pid matters, just write the pid as value.

                return tagList;
            }

            /// <summary>
            /// Debug text in which list and dictionary fields print their type name plus a count,
            /// with 0 shown for null.
            /// </summary>
            public override string ToString()
            {
                return $"{base.ToString()}, {RelatedClassName}, {Ids} ({(Ids?.Count ?? 0)}), " +
                $"{SelectedId}, {Properties} ({(Properties?.Count ?? 0)}), {RelatedIdsPerBaseId} ({(RelatedIdsPerBaseId?.Count ?? 0)})";
            }

            /// <summary>
            /// The row whose cells this group writes; fixed at construction.
            /// </summary>
            readonly PelberaDataRow _dataRow;
            readonly IObjectPropertyAccessor _objectPropertyAccessor;
            /// <summary>
            /// Holds the default value until first set; GetData sets it in the initializer right
            /// after construction.
            /// </summary>
            PlantObjectId _selectedObjId;
            List<ObjectIdValuePair> _tagOrIdList;
            string _tagOrIdListProperty;
        }
    }
}
