/*
 * Builds the tab and row layout of a property palette for a selection of objects, where each
 * object in the id list is paired by index with the class configuration at the same index.
 * GenerateTabs either intersects the configurations, keeping only tabs, groups and properties that
 * all of them share and agree on, or, when ShowAllProperties is set, merges all of them into a
 * union with name clustering and owner-class prefixes. Class metadata such as display names,
 * read-only and user-visible flags is read from the project part's database for the category, and
 * lookup failures fall back to default values. GetObjectsAssociatedWithProperty uses the same
 * index pairing to narrow a selection to the objects behind one palette row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public sealed class PropertyTabsGenerator
    {
        private readonly PaletteConfigurationBaseHandler _paletteConfigurationHandler;
        private readonly PaletteConfigurationCategory _category;
        private readonly List<ClassConfiguration> _configurations;
        /// <summary>
        /// Index i here must match index i of _configurations, because IsOfClass and
        /// HasPropertyDisplayName map an id to its configuration through its position in this list.
        /// </summary>
        private readonly List<IObjectId> _ids;
        /// <summary>
        /// Resolved once in the constructor for the fixed category; its Database answers every
        /// display-name, read-only and visibility lookup.
        /// </summary>
        private readonly IProjectPart_ _prj;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Chooses between the merged (true) and intersected (false) layout, and also turns on the
        /// display-name filter in HasPropertyDisplayName.
        /// </summary>
        public bool ShowAllProperties { get; set; } = false;

        public PropertyTabsGenerator(PaletteConfigurationBaseHandler paletteConfigurationHandler, List<ClassConfiguration> configurations, List<IObjectId> ids, PaletteConfigurationCategory category)
        {
            _paletteConfigurationHandler = paletteConfigurationHandler;
            _category = category;
            // Both lists are copied, so later changes to the caller's lists cannot break the index
            // pairing between ids and configurations.
            _configurations = new List<ClassConfiguration>(configurations);
            _ids = new List<IObjectId>(ids);
            _prj = _paletteConfigurationHandler.GetProjectPartForCategory(category);
        }

        public List<CommonPropertyTab> GenerateTabs()
        {
            if (ShowAllProperties)
                return GenerateAllTabs(_configurations);

            return GenerateCommonTabs(_configurations);
        }

        /// <summary>
        /// Tries each configuration's class in list order and returns the first non-null
        /// description, or null when none has one.
        /// </summary>
        public string GetPropertyDescription(string propertyName)
        {
            string ret = null;

            if (string.IsNullOrEmpty(propertyName))
                return ret;

            if (_configurations == null)
                return ret;

            foreach (var configuration in _configurations)
            {
                ret = GetPropertyDescription(configuration.ClassName, propertyName);
                if (ret != null)
                    return ret;
            }

            return ret;
        }

        /// <summary>
        /// Any exception from the class lookup or the description search is logged as a warning,
        /// and the method then returns null instead of throwing.
        /// </summary>
        public string GetPropertyDescription(string className, string propertyName)
        {
            if (string.IsNullOrEmpty(className))
                return null;

            if (string.IsNullOrEmpty(propertyName))
                return null;

            try
            {
                var cls = _paletteConfigurationHandler.GetClassDefinition(_category, className);
                return PlantUtils.FindPropertyDescription(cls, propertyName);
            }
            catch (Exception ex)
            {
                Log.Warn($"PropertyTabsGenerator.GetPropertyDescription <{className}>.<{propertyName}>: {ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// Filters in two passes: first by class ancestry, then by localized display name. Ids that
        /// are not in the generator's own id list pass both filters.
        /// </summary>
        public List<IObjectId> GetObjectsAssociatedWithProperty(List<IObjectId> ids, string className, string propertyName, string propertyDisplayName)
        {
            //Remove all objects not in the search class
            ids = ids.Where(o => IsOfClass(o, className)).ToList();

            ids = ids.Where(o => HasPropertyDisplayName(o, className, propertyName, propertyDisplayName)).ToList();

            return ids;
        }

        private List<CommonPropertyTab> GenerateCommonTabs(List<ClassConfiguration> list)
        {
            var ret = new List<CommonPropertyTab>();

            if (list == null || list.Count == 0)
                return ret;

            // The first configuration sets the tab order. A tab survives only if every other
            // configuration has an enabled tab with the same name. For example, with tabs
            // [General, Process] and [General], only General is kept.
            var firstClass = list[0];

            foreach (var firstTab in firstClass.Tabs)
            {
                if (firstTab.IsDisabled)
                    continue;

                var valid = true;
                var name = firstTab.Name;
                // The tabs are added in configuration order, so tabList[i] belongs to
                // _configurations[i]. GenerateCommonRows depends on this order.
                var tabList = new List<TabDefinition> { firstTab };
                for (var i = 1; i < list.Count; i++)
                {
                    var tab = list[i].FindTabByName(name);
                    if (tab == null || tab.IsDisabled)
                    {
                        valid = false;
                        break;
                    }

                    tabList.Add(tab);
                }

                if (!valid)
                    continue;

                var properties = GenerateCommonRows(tabList);
                ret.Add(new CommonPropertyTab(name, properties));
            }

            return ret;
        }

        /// <summary>
        /// Merges tabs with the same name across all configurations, then groups with the same name
        /// inside each tab. Properties are deduplicated per group by display name.
        /// </summary>
        private List<CommonPropertyTab> GenerateAllTabs(List<ClassConfiguration> configurations)
        {
            if (configurations == null || configurations.Count == 0)
                return new List<CommonPropertyTab>();

            var propertyToOwnerClassMap = new Dictionary<Property, string>();
            //Load property to owner class map
            foreach (var configuration in configurations)
            {
                foreach (var item in CollectProperties(configuration))
                {
                    // If the same property object appears in more than one configuration, the last
                    // configuration's owner class wins. Non-class properties map to an empty
                    // string.
                    propertyToOwnerClassMap[item] = GetOwnerClass(item, configuration.ClassName);
                }
            }


            // Records the configuration class each property was collected from. Later
            // configurations overwrite earlier ones, and this class is used to recompute
            // class-property display names.
            var propertyToClassMap = new Dictionary<Property, string>(); //Property => className
            foreach (var configuration in configurations)
            {
                foreach (var item in CollectProperties(configuration))
                {
                    propertyToClassMap[item] = configuration.ClassName;
                }
            }


            //Create map.
            //TabName -> [List of groups]
            var tabToGroupsMap = configurations.SelectMany(o => o.Tabs).GroupBy(o => o.Name)
                .ToDictionary(o => o.Key, o => o.SelectMany(x => x.Groups).ToList());

            var ret = new List<CommonPropertyTab>();

            //from the map create a disctinct list of properties
            //Process and create tabs
            foreach (var tab in tabToGroupsMap)
            {
                var tabName = tab.Key;

                //Groupname -> [List or properties]
                var groupToPropertiesMap = tab.Value.GroupBy(o => o.Name).ToDictionary(o => o.Key, o => o.SelectMany(x => x.Properties).ToList());

                var rows = new List<CommonPropertyRow>();
                //Create rows
                foreach (var groups in groupToPropertiesMap)
                {
                    var groupName = groups.Key;

                    // Each group starts with a header row that uses the group name as both its
                    // name and its display text.
                    rows.Add(new CommonPropertyRow(groupName, groupName, RowTypes.Group));

                    var temp = new List<Property>();

                    foreach (var property in groups.Value)
                    {
                        if (!property.Visible)
                            continue;

                        //We have to calculate the display name again as it depends on the owner class. 
                        //(in case of a class defn group, the props can have the same names, but diferent displaynames and owners).
                        //If we don't want to recalculate we have to add props wiht the same names twice.
                        if (property is ClassProperty)
                        {
                            // This writes the recomputed name onto the shared Property object
                            // itself, so the value that the de-duplication below sees depends on
                            // the class recorded in propertyToClassMap.
                            property.DisplayName = GetLocalizedClassPropertyDisplayName(propertyToClassMap[property], property.Name);
                        }

                        //Unique
                        if (!temp.Any(o => o.DisplayName == property.DisplayName))
                            temp.Add(property);
                    }

                    foreach (var property in temp)
                    {
                        if (!(property is ClassProperty))
                        {
                            rows.Add(CreatePropertyRow(property));
                        }
                        else
                        {
                            // Names present in every configuration get a plain row. Otherwise the
                            // row is prefixed with its owner class, for example "Owner.Label".
                            var existsInAll = ExistsPropertyNameInAllConfigurations(property);
                            rows.Add(existsInAll ? CreatePropertyRow(property) : CreatePropertyRow(property, propertyToOwnerClassMap[property]));
                        }
                    }
                }

                // Moves rows with equal Name next to each other so that prefixed variants of one
                // property are listed together.
                rows = ClusterByDisplayNames(rows, 0);
                ret.Add(new CommonPropertyTab(tabName, rows));
            }

            return ret;
        }

        /// <summary>
        /// For each position, finds the first later row with the same Name, moves it directly after
        /// the current row, and recurses on the next position. Example: [a, b, a', c] becomes [a,
        /// a', b, c]. With [a, b, a, a], the third a is pulled forward on the next step, giving [a,
        /// a, a, b]. The recursion depth grows with the row count.
        /// </summary>
        private static List<CommonPropertyRow> ClusterByDisplayNames(List<CommonPropertyRow> names, int currentIndex)
        {
            if (names.Count == 0 || names.Count <= currentIndex)
                return names;

            var current = names[currentIndex];
            var result = new List<CommonPropertyRow>(names);
            for (var i = currentIndex + 1; i < names.Count; i++)
            {
                var item = names[i];
                if (item.Name == current.Name)
                {
                    result.Remove(item);
                    result.Insert(currentIndex + 1, item);
                    return ClusterByDisplayNames(result, currentIndex + 1);
                }
            }

            return ClusterByDisplayNames(result, currentIndex + 1);
        }

        /// <summary>
        /// Compares only by Name, across every tab and group of each configuration.
        /// </summary>
        private bool ExistsPropertyNameInAllConfigurations(Property property)
        {
            return _configurations.All(configuration => CollectProperties(configuration).Select(o => o.Name).Contains((property.Name)));
        }

        private sealed class CommonPropertyRowComparer : IComparer<CommonPropertyRow>
        {
            public int Compare(CommonPropertyRow x, CommonPropertyRow y)
            {
                // Null rows or null names compare as equal; all other names are compared with an
                // ordinal string comparison.
                if (x == null || y == null)
                    return 0;

                if (x.Name == null || y.Name == null)
                    return 0;

                return string.CompareOrdinal(x.Name, y.Name);
            }
        }

        /// <summary>
        /// Flattens all properties of all tabs and groups, including invisible ones.
        /// </summary>
        private static List<Property> CollectProperties(ClassConfiguration configuration)
        {
            return configuration.Tabs.SelectMany(o => o.Groups.SelectMany(x => x.Properties)).ToList();
        }

        /// <summary>
        /// Climbs the base-class chain for as long as the parent also has the property, and returns
        /// the highest class in that unbroken run. For C : B : A where only B and C have the
        /// property, the result is B.
        /// </summary>
        private string GetOwnerClass(Property property, string clsDefName)
        {
            if (!(property is ClassProperty))
                return "";

            var cls = _paletteConfigurationHandler.GetClassDefinition(_category, clsDefName);

            while (true)
            {
                var parent = cls.BaseClass;
                if (parent == null || !parent.HasProperty(property.Name))
                    break;

                cls = parent;
            };

            return cls.Name;
        }

        /// <summary>
        /// Keeps a group only if every tab has a group with the same name. A property is kept only
        /// if it is visible and present in each of those groups, and, for class properties, only if
        /// its display name, read-only flag and user-visible flag match the first configuration.
        /// </summary>
        private List<CommonPropertyRow> GenerateCommonRows(List<TabDefinition> tabList)
        {
            var newRows = new List<CommonPropertyRow>();
            if (tabList == null || tabList.Count == 0)
                return newRows;
            var firstTab = tabList[0];

            foreach (var group in firstTab.Groups)
            {
                var name = group.Name;
                var valid = true;
                for (var i = 1; i < tabList.Count; i++)
                {
                    if (tabList[i].FindGroupByName(name) == null)
                    {
                        valid = false;
                        break;
                    }
                }

                if (!valid)
                    continue;

                newRows.Add(new CommonPropertyRow(name, name, RowTypes.Group));

                foreach (var property in group.Properties)
                {
                    var valid2 = true;
                    if (property.Visible)
                    {
                        // The first configuration is the reference. This assumes tabList[i]
                        // belongs to _configurations[i], which GenerateCommonTabs ensures.
                        var firstClassName = _configurations[0].ClassName;
                        var firstDisplayName = GetLocalizedClassPropertyDisplayName(firstClassName, property.Name);
                        var isReadOnly = IsPropertyReadOnly(firstClassName, property.Name);
                        // The stored value is negated, and the comparison below negates again, so
                        // this is a plain equality check on the visibility flag.
                        var userVisible = !IsPropertyUserVisible(firstClassName, property.Name);
                        for (var i = 1; i < tabList.Count; i++)
                        {
                            var grp = tabList[i].FindGroupByName(name);
                            if (grp != null)
                            {
                                var prp = grp.FindProperty(property);
                                if (prp == null)
                                {
                                    valid2 = false;
                                    break;
                                }

                                if (property is ClassProperty)
                                {
                                    var configuration = _configurations[i];
                                    if (firstDisplayName != GetLocalizedClassPropertyDisplayName(configuration.ClassName, prp.Name))
                                    {
                                        valid2 = false;
                                        break;
                                    }

                                    //Check property read only

                                    if (isReadOnly != IsPropertyReadOnly(configuration.ClassName, prp.Name))
                                    {
                                        valid2 = false;
                                        break;
                                    }


                                    // check user visible property
                                    if (userVisible != !IsPropertyUserVisible(configuration.ClassName, prp.Name))
                                    {
                                        valid2 = false;
                                        break;
                                    }

                                }
                            }
                        }


                        if (valid2)
                        {
                            if (property is ClassProperty)
                                property.DisplayName = firstDisplayName;

                            newRows.Add(CreatePropertyRow(property));
                        }
                    }
                }
            }

            return newRows;
        }

        private bool IsPropertyReadOnly(string className, string propertyName)
        {
            try
            {
                return _prj.Database.IsPropertyReadOnly(className, propertyName);
            }
            catch (Exception)
            {
                // A failed lookup counts as read-only.
                return true;
            }
        }

        private bool IsPropertyUserVisible(string className, string propertyName)
        {
            try
            {
                return _prj.Database.IsPropertyUserVisible(className, propertyName);
            }
            catch (Exception)
            {
                // A failed lookup counts as user-visible.
                return true;
            }
        }

        private string GetLocalizedClassPropertyDisplayName(string className, string propertyName)
        {
            try
            {
                return _prj.Database.GetLocalizedClassPropertyDisplayName(className, propertyName);
            }
            catch (Exception)
            {
                // A failed lookup yields an empty name. HasPropertyDisplayName treats an empty
                // name as matching any display name.
                return "";
            }
        }

        /// <summary>
        /// With a non-empty prefix, the display text becomes "prefix.DisplayName" and OwnerClass is
        /// set to the prefix. For a related-class property, the row also carries the related class
        /// name.
        /// </summary>
        private static CommonPropertyRow CreatePropertyRow(Property property, string prefix = null)
        {
            var isRelated = false;
            string related = null;
            if (property is RelatedClassProperty relatedProperty)
            {
                isRelated = true;
                related = relatedProperty.RelatedClassName;
            }

            return new CommonPropertyRow(property.Name, !string.IsNullOrEmpty(prefix) ? $"{prefix}.{property.DisplayName}" : property.DisplayName, RowTypes.Property, isRelated, related)
            {
                OwnerClass = prefix
            };
        }

        /// <summary>
        /// A null class name matches every object. Otherwise the check walks from the object's
        /// configured class through its base classes, looking for a class whose name equals the one
        /// given.
        /// </summary>
        private bool IsOfClass(IObjectId id, string className)
        {
            if (className == null)
                return true;

            var i = _ids.IndexOf(id);
            if (i < 0)
                return true;

            var configuration = _configurations[i];
            var cls = _paletteConfigurationHandler.GetClassDefinition(_category, configuration.ClassName);

            while (true)
            {
                if (cls == null)
                    return false;

                if (cls.Name == className)
                    return true;

                cls = cls.BaseClass;
            }
        }

        private bool HasPropertyDisplayName(IObjectId id, string className, string propertyName, string propertyDisplayName)
        {
            // The filter applies only in merged mode and only when no class name is given, because
            // then the row's display name is the only way to tell same-named properties apart.
            if (!ShowAllProperties || !string.IsNullOrEmpty(className))
                return true;

            var i = _ids.IndexOf(id);
            if (i < 0)
                return true;

            var configuration = _configurations[i];
            var cls = _paletteConfigurationHandler.GetClassDefinition(_category, configuration.ClassName);
            var value = GetLocalizedClassPropertyDisplayName(cls.Name, propertyName);

            switch (value)
            {
                // An empty localized name, which includes a failed lookup, matches any display
                // name.
                case "":
                    return true;
                default:
                    return value == propertyDisplayName;
            }
        }
    }
}
