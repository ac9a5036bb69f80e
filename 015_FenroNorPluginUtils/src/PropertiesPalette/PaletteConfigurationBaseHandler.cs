/*
 * Maintains the properties-palette layout (tabs, groups and properties per class) for the PnId and
 * P3d categories. Only each class's own overrides are stored in the shared PaletteConfiguration; a
 * resolved view per class is built by walking the class's base chain and merging each level's
 * stored overrides, then cached per category. Editing methods check the resolved view for clashes
 * or positions, write into the class's stored configuration (creating class, tab and group entries
 * on demand), and clear the category's cache so the next read rebuilds the view. Renames and
 * deletions of groups and tabs also recurse into derived classes. The first read of a freshly
 * loaded configuration runs a one-time cleanup: undefined classes and properties, and the groups
 * and tabs they leave empty, are collected, optionally confirmed in a dialog, removed and saved to
 * the settings zip.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    /// <summary>
    /// Each instance has its own resolved-view caches and cleanup work lists, so an edit clears
    /// only the caches of the instance that made it. Subclasses provide the per-category class
    /// lookup and project part, which every resolution, validation and cleanup step depends on.
    /// </summary>
    public abstract class PaletteConfigurationBaseHandler : IPaletteConfigurationValidator
    {
        /// <summary>
        /// True only while ValidateConfiguration runs. Cleanup and saving read PaletteConfig again,
        /// and this flag stops those reads from starting a nested validation.
        /// </summary>
        private bool _isValidationInProgress = false;
        /// <summary>
        /// Configurations of classes the project database does not define. Like the three lists
        /// below, it starts null, is created on first use by the collect methods, is consumed by
        /// RemoveMissingClassesAndPropertiesNow, and is reset to null when
        /// CleanDefinedClassesAndProperties finishes, so each cleanup starts empty.
        /// </summary>
        private List<PaletteConfigurationMissingDefinitionToRemove> _missingClassesConfigToRemove;
        /// <summary>
        /// Tabs whose every group was marked empty; each entry carries only the class configuration
        /// and the tab.
        /// </summary>
        private List<PaletteConfigurationMissingDefinitionToRemove> _emptyTabDefinitionsToRemove;
        /// <summary>
        /// Groups left with no valid property after missing properties are discounted; each entry
        /// carries class configuration, tab and group.
        /// </summary>
        private List<PaletteConfigurationMissingDefinitionToRemove> _emptyGroupDefinitionToRemove;
        /// <summary>
        /// Class and related-class properties the database no longer defines, including ones found
        /// through a group's RemovedProperties names.
        /// </summary>
        private List<PaletteConfigurationMissingDefinitionToRemove> _notExistingPropertiesToRemove;
        /// <summary>
        /// Guards RemoveMissingClassesAndPropertiesCheck against re-entry while its dialog is up;
        /// reset only in CleanDefinedClassesAndProperties' finally block.
        /// </summary>
        private bool _removeMissingClassesAndPropertiesInProgress = false;
        /// <summary>
        /// Must return null for an unknown class; every caller here treats null as a reason to
        /// stop, return null or false, or skip recursion.
        /// </summary>
        public abstract IClassDefinition GetClassDefinition(PaletteConfigurationCategory category, string className);
        /// <summary>
        /// Supplies the project part whose Database answers class and property lookups for a
        /// category. A null result makes resolution and several edits give up, and makes cleanup
        /// skip that category.
        /// </summary>
        public abstract IProjectPart_ GetProjectPartForCategory(PaletteConfigurationCategory category);
        /// <summary>
        /// Fetched from LogHelper on every access; in this class it is used only for the debug
        /// message in ReorderTabs.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        /// <summary>
        /// Resolved-view cache for PnId, keyed by the exact class name the view was built for;
        /// filled by StoreClassConfigurationInCache and emptied by ClearCache.
        /// </summary>
        protected readonly Dictionary<string, ClassConfiguration> _pnIdClassConfigurations = new Dictionary<string, ClassConfiguration>();
        /// <summary>
        /// Maps an upper-cased class name to the exact key used above, so a lookup that differs
        /// only in letter case still hits. For example, a view cached as "Pump" is found for "PUMP"
        /// through the entry "PUMP" -&gt; "Pump".
        /// </summary>
        protected readonly Dictionary<string, string> _pnIdClassConfigurationsCaseInSensitive = new Dictionary<string, string>();
        /// <summary>
        /// P3d counterpart of the PnId cache. The categories are kept in separate dictionaries so
        /// ClearCache(category) can drop one category without touching the other.
        /// </summary>
        protected readonly Dictionary<string, ClassConfiguration> _p3dClassConfigurations = new Dictionary<string, ClassConfiguration>();
        protected readonly Dictionary<string, string> _p3dClassConfigurationsCaseInSensitive = new Dictionary<string, string>();
        #region Public methods and properties
        protected PaletteConfigurationBaseHandler()
        {}
        /// <summary>
        /// Every public editing and resolving method reads this first and returns without change
        /// when it is null.
        /// </summary>
        public PaletteConfiguration PaletteConfig
        {
            get
            {
                PaletteConfiguration config = SettingsManager.Instance.PropertyPaletteConfiguration;
                // The first read of a freshly loaded configuration triggers cleanup, but only
                // while the project-wide flag is still false. CleanDefinedClassesAndProperties
                // sets that flag in its finally block, so later reads skip this branch. The
                // in-progress check prevents recursion, because validation reads this property
                // itself, for example when saving or removing class configurations.
                if ((!_isValidationInProgress) &&
                    (SettingsManager.Instance.IsPropertyPaletteConfigurationFreshLoaded) &&
                    (!PaletteConfiguration.DidRemoveMissingClassesAndPropertiesRunInProject))
                {
                    ValidateConfiguration();
                }
                return config;
            }
        }
        /// <summary>
        /// Throws a PTException when the tab name is already taken for this class. Callers such as
        /// AddNewClassTab rely on this to run before anything is written.
        /// </summary>
        public void ValidateNewTab(PaletteConfigurationCategory category, string className, string tabName)
        {
            IClassDefinition clsDef = GetClassDefinition(category, className);
            // An unknown class passes without any check or exception.
            if (clsDef == null) return;

            // The resolved view already holds the tabs contributed by base classes as well as the
            // class's own, so this single lookup catches a clash with any of them.
            ClassConfiguration resolvedClsSettings = GetResolvedClassConfiguration(category, className);
            if (resolvedClsSettings.FindTabByName(tabName) != null)
            {
                throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_TabAlreadyExists, clsDef.LocalizedDisplayName));
            }

            IClassDefinition found;
            // The second search covers the stored configuration of this class and, depth first, of
            // every class below it. A tab already added on a subclass therefore blocks the same
            // name on its base, and the message names the class where the clash was found.
            if (IsTabAddedInClassOrDerivedClasses(category, clsDef, tabName, out found))
            {
                throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_TabAlreadyExists, found.LocalizedDisplayName));
            }
        }
        /// <summary>
        /// Same pattern as ValidateNewTab, but the checks run only when the tab exists in the
        /// resolved view. A missing tab passes here and is reported later by AddNewGroup as an
        /// invalid tab.
        /// </summary>
        public void ValidateNewGroup(PaletteConfigurationCategory category, string className, string tabName, string groupName)
        {
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                IClassDefinition clsDef = GetClassDefinition(category, className);
                if (clsDef == null) return;

                ClassConfiguration resolvedClsSettings = GetResolvedClassConfiguration(category, className);
                TabDefinition tabDef = resolvedClsSettings.FindTabByName(tabName);
                if (tabDef != null)
                {
                    if (tabDef.FindGroupByName(groupName) != null)
                    {
                        throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_GroupAlreadyExists, clsDef.LocalizedDisplayName));
                    }

                    IClassDefinition found;
                    // The depth-first search through the stored configurations of the class and
                    // its derived classes returns the first class whose stored tab holds a group
                    // with this name.
                    if (IsGroupDefinitionAddedInClassOrDerivedClasses(category, clsDef, tabName, groupName, out found))
                    {
                        throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_GroupAlreadyExists, found.LocalizedDisplayName));
                    }
                }
            }
        }
        /// <summary>
        /// Builds the catalog of properties a user can pick from, not a stored configuration. It
        /// always has an ACAD tab; PnId and P3d add a category tab with special and class
        /// properties, plus one tab per related class known to the project database. Every group is
        /// named "General".
        /// </summary>
        public static ClassConfiguration CreateAvailableSettings(IProjectPart_ project, PaletteConfigurationCategory category, IClassDefinition classDefinition)
        {
            ClassConfiguration AvailableProperties = new ClassConfiguration() { Tabs = new List<TabDefinition>() };
            TabDefinition AvailableAcadTab = new TabDefinition()
            {
                Name = "ACAD",
                IsInherited = false,
                Groups = new List<GroupDefinition>()
            };
            GroupDefinition AvailableAcadGroup = new GroupDefinition() { Name = "General", Properties = new List<Property>() };

            // One AcadProperty per value of AcadPropertyType, named through the enum's Name and
            // DisplayName extensions, so the ACAD group lists every enum member.
            foreach (AcadPropertyType acpt in Enum.GetValues(typeof(AcadPropertyType)))
            {
                AcadProperty acProp = new AcadProperty()
                {
                    Name = acpt.Name(),
                    DisplayName = acpt.DisplayName()
                };
                AvailableAcadGroup.Properties.Add(acProp);
            }
            AvailableAcadTab.Groups.Add(AvailableAcadGroup);
            AvailableProperties.Tabs.Add(AvailableAcadTab);

            // Other categories return with only the ACAD tab.
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                TabDefinition AvailableTab = new TabDefinition()
                {
                    Name = category == PaletteConfigurationCategory.PnId ? "P&ID" : "P3D",
                    IsInherited = false,
                    Groups = new List<GroupDefinition>()
                };
                AvailableProperties.Tabs.Add(AvailableTab);

                GroupDefinition avGroup = new GroupDefinition()
                {
                    Name = "General",
                    Properties = new List<Property>()
                };
                AvailableTab.Groups.Add(avGroup);

                List<string> relatedClsList = null;
                if (classDefinition != null)
                {
                    // Properties are flagged inherited only when the class is not one of the fixed
                    // roots in IsRootClass and, for database properties, the definition itself is
                    // inherited. Special properties get the inverted root test directly.
                    bool isRootCls = IsRootClass(category, classDefinition.Name);

                    // Special properties
                    if (category == PaletteConfigurationCategory.PnId)
                    {
                        avGroup.Properties.Add(SpecialClassProperty.CreateClassNameProperty(!isRootCls));
                        avGroup.Properties.Add(SpecialClassProperty.CreateGraphicalStyleProperty(!isRootCls));
                        avGroup.Properties.Add(SpecialClassProperty.CreateSymbolNameProperty(!isRootCls));
                    }
                    else if (category == PaletteConfigurationCategory.P3d)
                    {
                        avGroup.Properties.Add(SpecialClassProperty.CreateClassNameProperty(!isRootCls));
                    }

                    foreach (IClassPropertyDefinition cpd in classDefinition.AllProperties)
                    {
                        // The database's ClassName property is skipped because the special
                        // class-name property added above already stands for it.
                        if (cpd.Name != "ClassName")
                        {
                            ClassProperty cProp = new ClassProperty()
                            {
                                Name = cpd.Name,
                                DisplayName = cpd.LocalizedDisplayName,
                                IsInherited = !isRootCls && cpd.IsInherited,
                                Visible = !cpd.Hidden
                            };
                            avGroup.Properties.Add(cProp);
                        }
                    }
                }

                // GetRelatedClassesNames returns an empty list for a null class, so without a
                // class definition the category tab keeps an empty General group and no related
                // tabs are added.
                relatedClsList = GetRelatedClassesNames(classDefinition, category);

                if (relatedClsList != null)
                {
                    foreach (string relClsName in relatedClsList)
                    {
                        // Related names the project database cannot resolve are skipped. Each
                        // known related class gets its own tab, titled with its localized display
                        // name.
                        IClassDefinition relCls = project.Database.GetClassDefinition(relClsName);
                        if (relCls == null) continue;
                        AvailableTab = new TabDefinition()
                        {
                            Name = relCls.LocalizedDisplayName,
                            IsInherited = false,
                            Groups = new List<GroupDefinition>()
                        };
                        AvailableProperties.Tabs.Add(AvailableTab);

                        avGroup = new GroupDefinition()
                        {
                            Name = "General",
                            Properties = new List<Property>()
                        };
                        // Root status is judged for the related class here, not for the class
                        // being configured.
                        bool isRootCls = IsRootClass(category, relClsName);
                        foreach (IClassPropertyDefinition cpd in relCls.AllProperties)
                        {
                            // The related class name is stored on the property, so visibility and
                            // display-name resolution can later look the property up on that class
                            // rather than on the configured one.
                            RelatedClassProperty relProp = new RelatedClassProperty()
                            {
                                Name = cpd.Name,
                                DisplayName = cpd.LocalizedDisplayName,
                                IsInherited = !isRootCls && cpd.IsInherited,
                                Visible = !cpd.Hidden,
                                RelatedClassName = relCls.Name
                            };
                            avGroup.Properties.Add(relProp);
                        }
                        AvailableTab.Groups.Add(avGroup);
                    }
                }
            }

            return AvailableProperties;
        }

        /// <summary>
        /// Builds the view the palette shows for one class: tabs, groups and properties merged from
        /// the stored configurations of the class and its ancestors, with inheritance flags,
        /// display names, visibility, order and tab disabled state applied. Returns null when the
        /// configuration, project part or class is missing, or when the category is not PnId or
        /// P3d.
        /// </summary>
        public ClassConfiguration GetResolvedClassConfiguration(PaletteConfigurationCategory category, string className)
        {
            // This read can trigger the one-time cleanup through the PaletteConfig getter before
            // anything is resolved.
            if (PaletteConfig == null)
            {
                return null;
            }
            // A cache hit returns the same object stored earlier, so later callers get that
            // instance until ClearCache runs, and any change made to it would be seen by them.
            ClassConfiguration clsConfiguration = GetClassConfigurationFromCache(category, className);
            if (clsConfiguration != null)
            {
                return clsConfiguration;
            }

            IProjectPart_ project = GetProjectPartForCategory(category);
            if (project == null)
            {
                return null;
            }
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                IClassDefinition cls = GetClassDefinition(category, className);
                if (cls == null)
                {
                    return null;
                }

                List<IClassDefinition> clsHierarchyList = new List<IClassDefinition>();
                IClassDefinition curDef;
                // The chain is built from the class upward and stops at the first class without a
                // base, which is itself left out. Example: C derives from B, which derives from A,
                // and A has no base. The result is [B, C], with the nearest-to-top ancestor first.
                // A class with no base at all yields an empty list and therefore a view with no
                // tabs.
                for (curDef = cls; curDef.BaseClass != null; curDef = curDef.BaseClass)
                {
                    clsHierarchyList.Insert(0, curDef);
                }
                ClassConfiguration resolvedClsSettings = new ClassConfiguration()
                {
                    ClassName = className,
                    Tabs = new List<TabDefinition>()
                };
                for (int i = 0; i < clsHierarchyList.Count; i++)
                {
                    curDef = clsHierarchyList[i];
                    // True only for the last entry, which is the requested class itself.
                    // Everything contributed at earlier, ancestor levels gets IsInherited = true.
                    bool isRoot = i + 1 == clsHierarchyList.Count;
                    // Go through all the properties in the resolved config and fill the new properties only on the main tab and groups of the class itself
                    foreach (TabDefinition tabDef in resolvedClsSettings.Tabs)
                    {
                        // Entries in the ignore lists were marked by cleanup for removal and
                        // contribute nothing.
                        if (resolvedClsSettings.IgnoreTabs.Contains(tabDef)) continue;
                        foreach (GroupDefinition grpDef in tabDef.Groups)
                        {
                            if (tabDef.IgnoreGroups.Contains(grpDef)) continue;
                            // Only tabs from earlier levels exist at this point, because this
                            // level's stored configuration is merged afterwards. Each include-all
                            // group receives the properties this level declares itself (not
                            // inherited), plus PnPID even if it is inherited. For example, if B's
                            // group is include-all and C declares Size, then at C's level Size is
                            // added with IsInherited = false. Names already present, listed in
                            // RemovedProperties, or equal to ClassName are skipped.
                            if (grpDef.IncludeAllPropertiesByDefault)
                            {
                                foreach (IClassPropertyDefinition cpd in curDef.AllProperties)
                                {
                                    if (cpd.Name == "PnPID" || !cpd.IsInherited)
                                    {
                                        if (grpDef.FindClassPropertyByName(cpd.Name) == null)
                                        {
                                            if (grpDef.RemovedProperties == null || !grpDef.RemovedProperties.Contains(cpd.Name))
                                            {
                                                if (cpd.Name != "ClassName")
                                                {
                                                    ClassProperty prop = new ClassProperty()
                                                    {
                                                        Name = cpd.Name,
                                                        DisplayName = cpd.LocalizedDisplayName,
                                                        IsInherited = !isRoot
                                                    };
                                                    grpDef.Properties.Add(prop);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Now run through the resolved config and check with the config
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, curDef.Name);
                    // A level without a stored configuration only contributes through the
                    // include-all pass above.
                    if (clsConfig != null)
                    {
                        foreach (TabDefinition tabDef in clsConfig.Tabs)
                        {
                            if (clsConfig.IgnoreTabs.Contains(tabDef)) continue;
                            // Tabs are matched by name, so a tab defined on a base class and again
                            // on a derived class merges into one resolved tab.
                            TabDefinition resTabDef = resolvedClsSettings.FindTabByName(tabDef.Name);
                            if (resTabDef != null)
                            {
                                foreach (GroupDefinition grpDef in tabDef.Groups)
                                {
                                    if (tabDef.IgnoreGroups.Contains(grpDef)) continue;
                                    GroupDefinition resGrpDef = resTabDef.FindGroupByName(grpDef.Name);
                                    if (resGrpDef != null)
                                    {
                                        // RemovedProperties only matters for include-all groups.
                                        // Names this level lists there drop the matching class
                                        // properties that earlier levels added automatically.
                                        if (resGrpDef.IncludeAllPropertiesByDefault)
                                        {
                                            if (grpDef.RemovedProperties.Count > 0)
                                            {
                                                foreach (string propName in grpDef.RemovedProperties)
                                                {
                                                    Property resProp = resGrpDef.FindClassPropertyByName(propName);
                                                    if (resProp != null)
                                                    {
                                                        resGrpDef.Properties.Remove(resProp);
                                                    }
                                                }
                                            }
                                        }
                                        // Explicit properties of this level are appended when the
                                        // group does not already show them. Each one is cloned so
                                        // the stored configuration is left unchanged, flagged
                                        // inherited according to the level, and given a display
                                        // name looked up for the requested class.
                                        foreach (Property prop in grpDef.Properties)
                                        {
                                            if (resGrpDef.FindProperty(prop) == null)
                                            {
                                                Property resProp = prop.Clone(false);
                                                resProp.IsInherited = !isRoot;
                                                ResolvePropertyDisplayName(project, className, resProp);
                                                resGrpDef.Properties.Add(resProp);
                                            }
                                        }
                                        // The collapsed state is taken only from the requested
                                        // class's own stored configuration, so collapsing a group
                                        // on a base class does not carry over to derived views.
                                        if (isRoot)
                                        {
                                            resGrpDef.IsCollapsed = grpDef.IsCollapsed;
                                        }
                                    }
                                    else
                                    {
                                        // A group this level adds to a tab that already exists; it
                                        // is filled with clones of the level's explicit
                                        // properties.
                                        GroupDefinition resGrpDef2 = new GroupDefinition()
                                        {
                                            Name = grpDef.Name,
                                            IsInherited = !isRoot
                                        };
                                        if (isRoot)
                                        {
                                            resGrpDef2.IsCollapsed = grpDef.IsCollapsed;
                                        }
                                        resTabDef.Groups.Add(resGrpDef2);
                                        foreach (Property prop in grpDef.Properties)
                                        {
                                            Property resProp = prop.Clone(false);
                                            resProp.IsInherited = !isRoot;
                                            ResolvePropertyDisplayName(project, className, resProp);
                                            resGrpDef2.Properties.Add(resProp);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A tab first introduced at this level is copied with all its
                                // non-ignored groups, keeping each group's include-all setting for
                                // later levels.
                                TabDefinition newTabDef = new TabDefinition()
                                {
                                    Name = tabDef.Name,
                                    Groups = new List<GroupDefinition>(),
                                    IsInherited = !isRoot
                                };
                                resolvedClsSettings.Tabs.Add(newTabDef);
                                foreach (GroupDefinition grpDef in tabDef.Groups)
                                {
                                    if (tabDef.IgnoreGroups.Contains(grpDef)) continue;
                                    GroupDefinition resGrpDef = new GroupDefinition()
                                    {
                                        Name = grpDef.Name,
                                        IncludeAllPropertiesByDefault = grpDef.IncludeAllPropertiesByDefault,
                                        IsInherited = !isRoot
                                    };
                                    if (isRoot)
                                    {
                                        resGrpDef.IsCollapsed = grpDef.IsCollapsed;
                                    }
                                    newTabDef.Groups.Add(resGrpDef);
                                    if (grpDef.Properties != null)
                                    {
                                        foreach (Property prop in grpDef.Properties)
                                        {
                                            Property resProp = prop.Clone(false);
                                            resProp.IsInherited = !isRoot;
                                            ResolvePropertyDisplayName(project, className, resProp);
                                            resGrpDef.Properties.Add(resProp);
                                        }
                                    }
                                    // A newly created include-all group is filled from this
                                    // level's declared properties immediately. Unlike the earlier
                                    // pass, this pass also admits PnPGuid in addition to PnPID.
                                    if (grpDef.IncludeAllPropertiesByDefault)
                                    {
                                        foreach (IClassPropertyDefinition cpd in curDef.AllProperties)
                                        {
                                            if (cpd.Name == "PnPID" || cpd.Name == "PnPGuid" || !cpd.IsInherited)
                                            {
                                                if (resGrpDef.FindClassPropertyByName(cpd.Name) == null)
                                                {
                                                    if (grpDef.RemovedProperties == null ||
                                                        (!grpDef.RemovedProperties.Contains(cpd.Name)))
                                                    {
                                                        if (cpd.Name != "ClassName")
                                                        {
                                                            ClassProperty prop = new ClassProperty()
                                                            {
                                                                Name = cpd.Name,
                                                                DisplayName = cpd.LocalizedDisplayName,
                                                                IsInherited = !isRoot
                                                            };
                                                            resGrpDef.Properties.Add(prop);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // DisabledStatus is nullable, so only levels that set it change
                            // IsDisabled. The loop runs from ancestor to class, so the most
                            // derived level that sets it wins.
                            if (tabDef.DisabledStatus != null)
                            {
                                TabDefinition disabledTabDef = resolvedClsSettings.FindTabByName(tabDef.Name);
                                if (disabledTabDef != null)
                                {
                                    disabledTabDef.IsDisabled = tabDef.DisabledStatus.Value;
                                }
                            }
                            // Group order is applied after this level's merge. A later level with
                            // its own order reorders the same tab again, so the most derived order
                            // is the final one.
                            if ((tabDef.GroupsOrder != null) && (tabDef.GroupsOrder.Count > 0))
                            {
                                TabDefinition orderedTabDef = resolvedClsSettings.FindTabByName(tabDef.Name);
                                if (orderedTabDef != null)
                                {
                                    ReorderGroups(orderedTabDef, tabDef.GroupsOrder);
                                }
                            }
                        }
                        if ((clsConfig.TabsOrder != null) && (clsConfig.TabsOrder.Count > 0))
                        {
                            // Tab order follows the same rule as group order: each level that
                            // stores an order reapplies it, and the most derived order is the
                            // final one.
                            ReorderTabs(resolvedClsSettings, clsConfig.TabsOrder);
                        }
                    }
                }
                // Update the properties visibility
                UpdateClassPropertiesVisibility(project, cls, resolvedClsSettings);

                // The view is cached under ClassName, which is the className argument as passed.
                // The case-insensitive map lets differently cased lookups reuse it.
                StoreClassConfigurationInCache(category, resolvedClsSettings);
                return resolvedClsSettings;
            }
            return null;
        }

        /// <summary>
        /// Runs the cleanup and saves the configuration when the cleanup removed something or
        /// produced a check-in message. Returns whether anything was removed.
        /// </summary>
        public bool ValidateConfiguration()
        {
            bool didClean = false;
            // Set before cleanup so PaletteConfig reads made inside it, including the Save below,
            // do not start validation again. The finally block resets it even when cleanup or
            // saving throws.
            _isValidationInProgress = true;
            try
            {
                // Attempt cleaning
                string checkInMessage;
                // Once the project-wide cleanup flag is set, this returns false with a null
                // message, so nothing is saved.
                didClean = CleanDefinedClassesAndProperties(out checkInMessage);

                // If need to save which is needed when we cleaned...
                if (didClean || !string.IsNullOrWhiteSpace(checkInMessage))
                {
                    // Save to zip file if possible
                    if (SettingsManager.Instance.OpenZipFile(true))
                    {
                        // Saving happens only when the zip could be opened; CloseZipFile sits in a
                        // finally block, so a Save that throws still closes the zip.
                        try
                        {
                            PaletteConfig.Save(false);
                        }
                        finally
                        {
                            SettingsManager.Instance.CloseZipFile();
                        }
                    }
                }
                // else - no need to save since nothing was changed

                // return indicator which means if we cleaned or not...
                return didClean;
            }
            finally
            {
                _isValidationInProgress = false;
            }
        }
        /// <summary>
        /// Adds a tab with one group to the class's stored configuration and returns that stored
        /// tab, not a resolved one. It returns null when the configuration, project part or class
        /// is missing, or when the category is not PnId or P3d.
        /// </summary>
        public TabDefinition AddNewClassTab(PaletteConfigurationCategory category, string className, string tabName, string groupName)
        {
            if (PaletteConfig == null)
            {
                return null;
            }
            IProjectPart_ project = GetProjectPartForCategory(category);
            if (project == null)
            {
                return null;
            }
            IClassDefinition clsDef = GetClassDefinition(category, className);
            if (clsDef == null)
            {
                return null;
            }
            // Throws on a name clash before anything is written.
            ValidateNewTab(category, className, tabName);
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // Empty class configuration for the root
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    // The class gets a stored configuration on first edit; later edits reuse it.
                    if (clsConfig == null)
                    {
                        clsConfig = new ClassConfiguration()
                        {
                            ClassName = className
                        };
                        PaletteConfig.AddClassConfiguration(category, clsConfig);
                    }
                    // Now add the tab and group first group
                    TabDefinition newTabDef = new TabDefinition()
                    {
                        Name = tabName
                    };
                    GroupDefinition newGroupDef = new GroupDefinition()
                    {
                        Name = groupName
                    };
                    newTabDef.Groups.Add(newGroupDef);
                    clsConfig.Tabs.Add(newTabDef);
                    return newTabDef;
                }
            }
            finally
            {
                // The cache is cleared in finally, so the next resolve picks up the new tab even
                // if an exception left the edit half done.
                ClearCache(category);
            }
            return null;
        }
        /// <summary>
        /// Adds a group to a tab that the class's resolved view shows, writing the tab and group
        /// into the class's own stored configuration. Throws when the tab is not in the resolved
        /// view and does nothing when the group is already visible.
        /// </summary>
        public void AddNewGroup(PaletteConfigurationCategory category, string className, string tabName, string groupName)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                if (GetProjectPartForCategory(category) == null) return;
                // Clash checks run before any write, and they run again below only implicitly
                // through the resolved lookup.
                ValidateNewGroup(category, className, tabName, groupName);
                IClassDefinition clsDef = GetClassDefinition(category, className);
                if (clsDef == null)
                {
                    return;
                }
                ClassConfiguration resolvedClsSettings = GetResolvedClassConfiguration(category, className);
                TabDefinition resCsTabDef = resolvedClsSettings.FindTabByName(tabName);
                if (resCsTabDef != null)
                {
                    GroupDefinition resGrpDef = resCsTabDef.FindGroupByName(groupName);
                    // A group already visible in the resolved view, whether inherited or the
                    // class's own, leaves the configuration untouched.
                    if (resGrpDef == null)
                    {
                        // The class in question
                        ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                        if (clsConfig == null)
                        {
                            clsConfig = new ClassConfiguration()
                            {
                                ClassName = className
                            };
                            PaletteConfig.AddClassConfiguration(category, clsConfig);
                        }
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef == null)
                        {
                            // A tab inherited from a base class is re-created here as an override
                            // and keeps the resolved tab's IsInherited value.
                            tabDef = new TabDefinition()
                            {
                                Name = tabName,
                                IsInherited = resCsTabDef.IsInherited
                            };
                            clsConfig.Tabs.Add(tabDef);
                        }
                        GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                        if (grpDef == null)
                        {
                            grpDef = new GroupDefinition()
                            {
                                Name = groupName
                            };
                            tabDef.Groups.Add(grpDef);
                        }
                        // Groups not named in a GroupsOrder list are appended after the ordered
                        // ones when resolving. This call adds the new name only where a class or
                        // derived class already keeps an order list.
                        AddNewGroupToGroupsOrder(category, className, tabName, groupName);
                        ClearCache(category);
                    }
                }
                else
                {
                    throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_InvalidTab, tabName, clsDef.LocalizedDisplayName));
                }
            }
        }
        /// <summary>
        /// Adds a property to a group of the class's stored configuration at a position counted in
        /// the resolved view. Throws when the resolved group already shows the property, or when
        /// the class or a derived class already stores it in that tab and group. Does nothing when
        /// the resolved tab or group is missing.
        /// </summary>
        public void AddNewProperty(PaletteConfigurationCategory category, string className, string tabName, string groupName, Property property, int propertyIndex)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            if (category == PaletteConfigurationCategory.PnId ||
               category == PaletteConfigurationCategory.P3d)
            {
                TabDefinition resTabDef = GetResolvedClassConfiguration(category, className).FindTabByName(tabName);
                if (resTabDef != null)
                {
                    GroupDefinition resGrpDef = resTabDef.FindGroupByName(groupName);
                    if (resGrpDef != null)
                    {
                        // FindProperty is applied to the resolved group's property list, so
                        // inherited entries count as duplicates too.
                        if (resGrpDef.Properties.FindProperty(property) != null)
                        {
                            throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_PropertyAlreadyAdded, property.DisplayName));
                        }
                        IClassDefinition clsDef;
                        // The search begins with the class's own stored configuration and then
                        // goes depth first through derived classes; the message names the class
                        // where the property was found.
                        if (IsPropertyAddedInDerivedClasses(category, className, tabName, groupName, property, out clsDef))
                        {
                            throw new PTException(string.Format(PlantToolsResources.PropertiesPalette_PropertyAlreadyAddedInSubclass, property.DisplayName, clsDef.LocalizedDisplayName));
                        }
                        // The class in question
                        ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                        if (clsConfig == null)
                        {
                            clsConfig = new ClassConfiguration()
                            {
                                ClassName = className
                            };
                            PaletteConfig.AddClassConfiguration(category, clsConfig);
                        }
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef == null)
                        {
                            tabDef = new TabDefinition()
                            {
                                Name = tabName,
                                IsInherited = resTabDef.IsInherited
                            };
                            clsConfig.Tabs.Add(tabDef);
                        }
                        GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                        if (grpDef == null)
                        {
                            grpDef = new GroupDefinition()
                            {
                                Name = groupName
                            };
                            tabDef.Groups.Add(grpDef);
                        }
                        // The property can sit in the stored group yet be absent from the resolved
                        // view, for example when cleanup marked it ignored. In that case the
                        // method returns without clearing the cache.
                        if (grpDef.FindProperty(property) != null) return;

                        // A negative index means append. Only this branch stores a clone; the
                        // positional branches below store the caller's object itself.
                        if (propertyIndex < 0)
                        {
                            grpDef.Properties.Add(property.Clone(false));
                        }
                        else
                        {
                            // Counts the leading inherited entries of the resolved group, stopping
                            // at the first property of the class's own. The stored group holds
                            // only the class's own entries, so indexes are shifted by this count.
                            int count = 0;
                            foreach (Property p in resGrpDef.Properties)
                            {
                                if (!p.IsInherited) break;
                                count++;
                            }

                            // A target inside the inherited prefix cannot be expressed in the
                            // stored list, so the property is appended instead.
                            if (propertyIndex < count)
                            {
                                grpDef.Properties.Add(property);
                            }
                            else
                            {
                                // Example: resolved [a, b, c, d] with a and b inherited, and
                                // stored [c, d]. With propertyIndex 3, count is 2 and actualIndex
                                // is 1, giving stored [c, new, d]. With propertyIndex 9,
                                // actualIndex 7 is out of range, so the property is appended.
                                int actualIndex = propertyIndex - count;
                                if (actualIndex >= 0 && actualIndex < grpDef.Properties.Count)
                                {
                                    grpDef.Properties.Insert(actualIndex, property);
                                }
                                else
                                {
                                    grpDef.Properties.Add(property);
                                }
                            }
                        }
                        // Go back to the child classes and add new property for them too
                        IClassDefinition cls = GetClassDefinition(category, className);
                        if (cls != null)
                        {
                            foreach (IClassDefinition childCls in cls.GetDerivedClasses())
                            {
                                AddNewPropertyToPropertiesOrder(category, childCls.Name, tabName, groupName, property);
                            }
                        }
                        ClearCache(category);
                    }
                }
            }
        }
        /// <summary>
        /// Searches the stored configurations, not the resolved views, starting with the class
        /// itself, so a hit on the class also returns true with subClassDef set to that class.
        /// Returns false with a null subClassDef for unknown classes, missing project parts or
        /// other categories.
        /// </summary>
        public bool IsPropertyAddedInDerivedClasses(PaletteConfigurationCategory category, string className, string tabName, string groupName, Property property, out IClassDefinition subClassDef)
        {
            subClassDef = null;
            if (GetProjectPartForCategory(category) != null)
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    IClassDefinition clsDef = GetClassDefinition(category, className);
                    if (clsDef != null)
                    {
                        return IsPropertyAddedInClassOrDerivedClasses(category, clsDef, tabName, groupName, property, out subClassDef);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Removes a property from the class's stored group and, for class properties in
        /// include-all groups, records its name in RemovedProperties so resolution does not add it
        /// back from the class definition.
        /// </summary>
        public void DeleteProperty(PaletteConfigurationCategory category, string className, string tabName, string groupName, Property property)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig != null)
                    {
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef != null)
                        {
                            GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                            if (grpDef != null)
                            {
                                Property x = grpDef.FindProperty(property);
                                if (x != null)
                                {
                                    grpDef.Properties.Remove(x);
                                }
                            }
                        }
                    }
                    // If this is not a class property, then there's nothing more to do here
                    if (property is ClassProperty)
                    {
                        // Need to add this property to the list of removed properties, go back to the resolved class settings and try to find if the property exist on the group. 
                        ClassConfiguration resClsConfig = GetResolvedClassConfiguration(category, className);
                        if (resClsConfig != null)
                        {
                            TabDefinition resTabDef = resClsConfig.FindTabByName(tabName);
                            if (resTabDef != null)
                            {
                                GroupDefinition resGrpDef = resTabDef.FindGroupByName(groupName);
                                // Without include-all, the property could only have come from an
                                // explicit list, and removing it from the stored list is enough.
                                // With include-all, resolution would re-add it unless it is listed
                                // as removed, so the class, tab and group overrides are created if
                                // needed.
                                if (resGrpDef != null && resGrpDef.IncludeAllPropertiesByDefault)
                                {
                                    if (clsConfig == null)
                                    {
                                        clsConfig = new ClassConfiguration()
                                        {
                                            ClassName = className
                                        };
                                        PaletteConfig.AddClassConfiguration(category, clsConfig);
                                    }
                                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                                    if (tabDef == null)
                                    {
                                        tabDef = new TabDefinition()
                                        {
                                            Name = tabName
                                        };
                                        clsConfig.Tabs.Add(tabDef);
                                    }
                                    GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                                    if (grpDef == null)
                                    {
                                        grpDef = new GroupDefinition()
                                        {
                                            Name = groupName
                                        };
                                        tabDef.Groups.Add(grpDef);
                                    }
                                    // The check keeps the name from being listed twice when the
                                    // same property is deleted again.
                                    if (!grpDef.RemovedProperties.Contains(property.Name))
                                    {
                                        grpDef.RemovedProperties.Add(property.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Batch form of DeleteProperty. Each property is removed from the stored group, and the
        /// names of class properties are recorded in one pass.
        /// </summary>
        public void DeleteProperties(PaletteConfigurationCategory category, string className, string tabName, string groupName, List<Property> properties)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig != null)
                    {
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef != null)
                        {
                            GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                            if (grpDef != null)
                            {
                                foreach (Property p in properties)
                                {
                                    Property x = grpDef.FindProperty(p);
                                    if (x != null)
                                    {
                                        grpDef.Properties.Remove(x);
                                    }
                                }
                            }
                        }
                    }
                    // Only if the group contains any class properties need to do this
                    bool needToRun = false;
                    // The resolved view is consulted at most once, and only if at least one class
                    // property is being deleted.
                    foreach (Property p in properties)
                    {
                        if (p is ClassProperty)
                        {
                            needToRun = true;
                            break;
                        }
                    }
                    if (needToRun)
                    {
                        // Need to add properties to the list of removed properties, go back to the resolved class settings and try to find if the property exist on the group. 
                        ClassConfiguration resClsConfig = GetResolvedClassConfiguration(category, className);
                        if (resClsConfig != null)
                        {
                            TabDefinition resTabDef = resClsConfig.FindTabByName(tabName);
                            if (resTabDef != null)
                            {
                                GroupDefinition resGrpDef = resTabDef.FindGroupByName(groupName);
                                if (resGrpDef != null && resGrpDef.IncludeAllPropertiesByDefault)
                                {
                                    if (clsConfig == null)
                                    {
                                        clsConfig = new ClassConfiguration()
                                        {
                                            ClassName = className
                                        };
                                        PaletteConfig.AddClassConfiguration(category, clsConfig);
                                    }
                                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                                    if (tabDef == null)
                                    {
                                        tabDef = new TabDefinition()
                                        {
                                            Name = tabName
                                        };
                                        clsConfig.Tabs.Add(tabDef);
                                    }
                                    GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                                    if (grpDef == null)
                                    {
                                        grpDef = new GroupDefinition()
                                        {
                                            Name = groupName
                                        };
                                        tabDef.Groups.Add(grpDef);
                                    }
                                    foreach (Property p in properties)
                                    {
                                        // Related, ACAD and special properties are never recorded
                                        // as removed, since include-all only ever adds class
                                        // properties.
                                        if (p is ClassProperty && (!grpDef.RemovedProperties.Contains(p.Name)))
                                        {
                                            grpDef.RemovedProperties.Add(p.Name);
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
                ClearCache(category);
            }
        }
        /// <summary>
        /// Moves one group of the resolved tab to a new position and stores the complete resulting
        /// name list as the GroupsOrder of the class's own tab, including names of inherited
        /// groups. An index of -1 moves the group to the end.
        /// </summary>
        public void SetGroupOrder(PaletteConfigurationCategory category, string className, string tabName, string groupName, int groupNewIndex)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                   category == PaletteConfigurationCategory.P3d)
                {
                    ClassConfiguration clsConfig = GetResolvedClassConfiguration(category, className);
                    if (clsConfig == null)
                    {
                        return;
                    }
                    TabDefinition resTabDef = clsConfig.FindTabByName(tabName);
                    if (resTabDef != null)
                    {
                        GroupDefinition grpDef = resTabDef.FindGroupByName(groupName);
                        if (grpDef != null)
                        {
                            // Names are copied into a new list, so the resolved view, which may be
                            // the cached one, is not reordered here.
                            List<string> groupsNames = new List<string>();
                            foreach (GroupDefinition resGrpDef in resTabDef.Groups)
                            {
                                groupsNames.Add(resGrpDef.Name);
                            }

                            // Example with names [A, B, C, D]. Moving A from 0 to 2 inserts first
                            // and then removes: [A, B, A, C, D] becomes [B, A, C, D], so A lands
                            // in front of the element that held the target slot. Moving D from 3
                            // to 1 removes first and then inserts, giving [A, D, B, C]. An equal
                            // index changes nothing, but the list is still stored.
                            int currentGroupIndex = groupsNames.IndexOf(groupName);
                            if (groupNewIndex == -1)
                            {
                                groupsNames.RemoveAt(currentGroupIndex);
                                groupsNames.Add(groupName);
                            }
                            else if (currentGroupIndex < groupNewIndex)
                            {
                                // Because the insert happens before the old entry is removed, an
                                // index equal to the count is out of range and falls through to
                                // append.
                                if (groupNewIndex >= 0 && groupNewIndex < groupsNames.Count)
                                {
                                    groupsNames.Insert(groupNewIndex, groupName);
                                }
                                else
                                {
                                    groupsNames.Add(groupName);
                                }
                                groupsNames.RemoveAt(currentGroupIndex);
                            }
                            else if (currentGroupIndex > groupNewIndex)
                            {
                                // An index below -1 is out of range here, so the group is moved to
                                // the end.
                                if (groupNewIndex >= 0 && groupNewIndex < groupsNames.Count)
                                {
                                    groupsNames.RemoveAt(currentGroupIndex);
                                    groupsNames.Insert(groupNewIndex, groupName);
                                }
                                else
                                {
                                    groupsNames.RemoveAt(currentGroupIndex);
                                    groupsNames.Add(groupName);
                                }
                            }
                            // The class in question
                            ClassConfiguration clsConfig2 = PaletteConfig.GetClassConfiguration(category, className);
                            if (clsConfig2 == null)
                            {
                                clsConfig2 = new ClassConfiguration()
                                {
                                    ClassName = className
                                };
                                PaletteConfig.AddClassConfiguration(category, clsConfig2);
                            }
                            TabDefinition tabDef = clsConfig2.FindTabByName(tabName);
                            if (tabDef == null)
                            {
                                tabDef = new TabDefinition()
                                {
                                    Name = tabName
                                };
                                clsConfig2.Tabs.Add(tabDef);
                            }
                            // The whole list is stored, so this class's order overrides any order
                            // coming from its ancestors when resolving.
                            tabDef.GroupsOrder = groupsNames;
                        }
                    }
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Replaces the stored group's property list with the given list, creating class, tab and
        /// group overrides as needed. The caller's list object itself is stored, not a copy.
        /// </summary>
        public void SetGroupPropertiesOrder(PaletteConfigurationCategory category, string className, string tabName, string groupName, List<Property> orderdProperties)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // The class in question
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig == null)
                    {
                        clsConfig = new ClassConfiguration()
                        {
                            ClassName = className
                        };
                        PaletteConfig.AddClassConfiguration(category, clsConfig);
                    }
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef == null)
                    {
                        tabDef = new TabDefinition()
                        {
                            Name = tabName
                        };
                        clsConfig.Tabs.Add(tabDef);
                    }
                    GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                    if (grpDef == null)
                    {
                        grpDef = new GroupDefinition()
                        {
                            Name = groupName
                        };
                        tabDef.Groups.Add(grpDef);
                    }
                    grpDef.Properties = orderdProperties;
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Tab counterpart of SetGroupOrder, with the same index rules; the complete list of
        /// resolved tab names becomes the class's TabsOrder.
        /// </summary>
        public void SetTabOrder(PaletteConfigurationCategory category, string className, string tabName, int tabNewIndex)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                   category == PaletteConfigurationCategory.P3d)
                {
                    ClassConfiguration clsConfig = GetResolvedClassConfiguration(category, className);
                    if (clsConfig == null)
                    {
                        return;
                    }
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef != null)
                    {
                        List<string> tabsNames = new List<string>();
                        foreach (TabDefinition curTabDef in clsConfig.Tabs)
                        {
                            tabsNames.Add(curTabDef.Name);
                        }
                        // Example with tabs [ACAD, P&ID, X]. Moving X from 2 to 0 removes and
                        // inserts, giving [X, ACAD, P&ID]. Moving ACAD from 0 to -1 gives [P&ID,
                        // X, ACAD].
                        int currentTabIndex = tabsNames.IndexOf(tabName);
                        if (tabNewIndex == -1)
                        {
                            tabsNames.RemoveAt(currentTabIndex);
                            tabsNames.Add(tabName);
                        }
                        else if (currentTabIndex < tabNewIndex)
                        {
                            if (tabNewIndex >= 0 && tabNewIndex < tabsNames.Count)
                            {
                                tabsNames.Insert(tabNewIndex, tabName);
                            }
                            else
                            {
                                tabsNames.Add(tabName);
                            }
                            tabsNames.RemoveAt(currentTabIndex);
                        }
                        else if (currentTabIndex > tabNewIndex)
                        {
                            if (tabNewIndex >= 0 && tabNewIndex < tabsNames.Count)
                            {
                                tabsNames.RemoveAt(currentTabIndex);
                                tabsNames.Insert(tabNewIndex, tabName);
                            }
                            else
                            {
                                tabsNames.RemoveAt(currentTabIndex);
                                tabsNames.Add(tabName);
                            }
                        }
                        // The class in question
                        ClassConfiguration clsConfig2 = PaletteConfig.GetClassConfiguration(category, className);
                        if (clsConfig2 == null)
                        {
                            clsConfig2 = new ClassConfiguration()
                            {
                                ClassName = className
                            };
                            PaletteConfig.AddClassConfiguration(category, clsConfig2);
                        }
                        // Only the order list is written; tabs themselves are not created here,
                        // because ReorderTabs ignores names it cannot find.
                        clsConfig2.TabsOrder = tabsNames;
                    }
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Renames a group in the class's stored tab, including its entry in GroupsOrder, then
        /// repeats the rename for every derived class. A group defined only on a base class keeps
        /// its name there.
        /// </summary>
        public void RenameGroup(PaletteConfigurationCategory category, string className, string tabName, string oldGroupName, string newGroupName)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // The class in question
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig != null)
                    {
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef != null)
                        {
                            GroupDefinition grpDef = tabDef.FindGroupByName(oldGroupName);
                            if (grpDef != null)
                            {
                                grpDef.Name = newGroupName;
                            }
                            // Update also the tab settings groups order
                            if (tabDef.GroupsOrder != null && tabDef.GroupsOrder.Count > 0)
                            {
                                // The order list is kept in step with the new name; otherwise the
                                // old name would no longer match any group and the renamed group
                                // would drop to the unordered tail.
                                int index = tabDef.GroupsOrder.IndexOf(oldGroupName);
                                if (index >= 0 && index < tabDef.GroupsOrder.Count)
                                {
                                    tabDef.GroupsOrder[index] = newGroupName;
                                }
                            }
                        }
                    }
                    IClassDefinition cls = GetClassDefinition(category, className);
                    if (cls != null)
                    {
                        foreach (IClassDefinition childCls in cls.GetDerivedClasses())
                        {
                            // Each recursive call clears the cache in its own finally block as
                            // well; derived classes without a matching stored group are left
                            // unchanged.
                            RenameGroup(category, childCls.Name, tabName, oldGroupName, newGroupName);
                        }
                    }
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Deletes a group from the class's stored tab and from its GroupsOrder, then does the same
        /// for every derived class. A group defined on a base class stays visible through
        /// inheritance.
        /// </summary>
        public void DeleteGroup(PaletteConfigurationCategory category, string className, string tabName, string groupName)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // The class in question
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig != null)
                    {
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef != null)
                        {
                            GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                            if (grpDef != null)
                            {
                                tabDef.Groups.Remove(grpDef);
                            }
                            // Update the tab settings groups order if needed
                            if (tabDef.GroupsOrder != null && tabDef.GroupsOrder.Count > 0 &&
                                tabDef.GroupsOrder.Contains(groupName))
                            {
                                tabDef.GroupsOrder.Remove(groupName);
                            }
                        }
                    }
                    IClassDefinition cls = GetClassDefinition(category, className);
                    if (cls != null)
                    {
                        foreach (IClassDefinition childCls in cls.GetDerivedClasses())
                        {
                            DeleteGroup(category, childCls.Name, tabName, groupName);
                        }
                    }
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Deletes a tab from the class's stored configuration and from its TabsOrder, then
        /// recurses through derived classes. Only stored overrides are removed, so a tab defined on
        /// a base class still appears through inheritance.
        /// </summary>
        public void DeleteTab(PaletteConfigurationCategory category, string className, string tabName)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // The class in question
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig != null)
                    {
                        TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                        if (tabDef != null)
                        {
                            clsConfig.Tabs.Remove(tabDef);
                        }
                        // Update the tab settings groups order if needed
                        if (clsConfig.TabsOrder != null && clsConfig.TabsOrder.Count > 0 &&
                            clsConfig.TabsOrder.Contains(tabName))
                        {
                            clsConfig.TabsOrder.Remove(tabName);
                        }
                    }
                    IClassDefinition cls = GetClassDefinition(category, className);
                    if (cls != null)
                    {
                        foreach (IClassDefinition childCls in cls.GetDerivedClasses())
                        {
                            DeleteTab(category, childCls.Name, tabName);
                        }
                    }
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Stores an explicit disabled flag on the class's tab override. Resolution copies it onto
        /// the resolved tab, and a more derived class's setting takes precedence.
        /// </summary>
        public void SetTabStatus(PaletteConfigurationCategory category, string className, string tabName, bool isDisabled)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // The class in question
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig == null)
                    {
                        clsConfig = new ClassConfiguration()
                        {
                            ClassName = className
                        };
                        PaletteConfig.AddClassConfiguration(category, clsConfig);
                    }
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef == null)
                    {
                        tabDef = new TabDefinition()
                        {
                            Name = tabName
                        };
                        clsConfig.Tabs.Add(tabDef);
                    }
                    tabDef.DisabledStatus = isDisabled;
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Stores the collapsed state on the class's group override. Resolution copies it only when
        /// resolving this exact class, so derived classes do not inherit it.
        /// </summary>
        public void SetGroupCollapsedStatus(PaletteConfigurationCategory category, string className, string tabName, string groupName, bool isCollapsed)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            try
            {
                if (category == PaletteConfigurationCategory.PnId ||
                    category == PaletteConfigurationCategory.P3d)
                {
                    // The class in question
                    ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                    if (clsConfig == null)
                    {
                        clsConfig = new ClassConfiguration()
                        {
                            ClassName = className
                        };
                        PaletteConfig.AddClassConfiguration(category, clsConfig);
                    }
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef == null)
                    {
                        tabDef = new TabDefinition()
                        {
                            Name = tabName
                        };
                        clsConfig.Tabs.Add(tabDef);
                    }
                    GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                    if (grpDef == null)
                    {
                        grpDef = new GroupDefinition()
                        {
                            Name = groupName
                        };
                        tabDef.Groups.Add(grpDef);
                    }
                    grpDef.IsCollapsed = isCollapsed;
                }
            }
            finally
            {
                ClearCache(category);
            }
        }
        /// <summary>
        /// Must be called after any change to stored configurations, otherwise
        /// GetResolvedClassConfiguration keeps returning the old view. Categories other than PnId
        /// and P3d have no cache, so they are a no-op.
        /// </summary>
        public void ClearCache(PaletteConfigurationCategory category)
        {
            if (category == PaletteConfigurationCategory.PnId)
            {
                _pnIdClassConfigurations.Clear();
                _pnIdClassConfigurationsCaseInSensitive.Clear();
            }
            else if (category == PaletteConfigurationCategory.P3d)
            {
                _p3dClassConfigurations.Clear();
                _p3dClassConfigurationsCaseInSensitive.Clear();
            }
        }
        /// <summary>
        /// Clears both categories' caches at once, for changes that are not tied to a single
        /// category.
        /// </summary>
        public void ClearCache()
        {
            _pnIdClassConfigurations.Clear();
            _pnIdClassConfigurationsCaseInSensitive.Clear();
            _p3dClassConfigurations.Clear();
            _p3dClassConfigurationsCaseInSensitive.Clear();
        }
        /// <summary>
        /// Returns the names of classes whose properties can be shown alongside a class, based on
        /// fixed name rules per category. A rule matches when the class has the given name or
        /// derives from it. Comparisons are exact and case-sensitive.
        /// </summary>
        public static List<string> GetRelatedClassesNames(IClassDefinition classDefinition, PaletteConfigurationCategory category)
        {
            if (classDefinition == null)
                return new List<string>();

            // A set removes duplicates. For example, a PnId class derived from PipeLines that also
            // matched the inline rules would list PipeLineGroup once; the list order follows the
            // set's enumeration.
            HashSet<string> ret = new HashSet<string>();
            string name = classDefinition.Name;
            if (category == PaletteConfigurationCategory.PnId)
            {
                // Simple related
                if (string.Equals(name, "PipeLines") || IsClassDerived(classDefinition, "PipeLines"))
                    ret.Add("PipeLineGroup");
                if (string.Equals(name, "SignalLines") || IsClassDerived(classDefinition, "SignalLines"))
                    ret.Add("SignalLineGroup");
                // Inline assets and inline instruments relate to both line classes and both
                // line-group classes, four names in all.
                if (string.Equals(name, "InLineAssets") || IsClassDerived(classDefinition, "InLineAssets") ||
                    string.Equals(name, "InlineInstruments") || IsClassDerived(classDefinition, "InlineInstruments"))
                {
                    ret.Add("PipeLines");
                    ret.Add("SignalLines");
                    ret.Add("PipeLineGroup");
                    ret.Add("SignalLineGroup");
                }
                // Bi-dir related
                if (string.Equals(name, "Nozzles") || IsClassDerived(classDefinition, "Nozzles"))
                    ret.Add("Equipment");
                if (string.Equals(name, "Equipment") || IsClassDerived(classDefinition, "Equipment"))
                    ret.Add("Nozzles");
                if (string.Equals(name, "ControlValve") || IsClassDerived(classDefinition, "ControlValve"))
                    ret.Add("Actuators");
                if (string.Equals(name, "Actuators") || IsClassDerived(classDefinition, "Actuators"))
                    ret.Add("ControlValve");
            }

            if (category == PaletteConfigurationCategory.P3d)
            {
                // Simple related
                if (string.Equals(name, "Equipment") || IsClassDerived(classDefinition, "Equipment"))
                    ret.Add("Nozzle");
                if (string.Equals(name, "Nozzle") || IsClassDerived(classDefinition, "Nozzle"))
                    ret.Add("Equipment");

                // Pipeline components related to the PipeRunComponent
                if (string.Equals(name, "PipeRunComponent") || IsClassDerived(classDefinition, "PipeRunComponent"))
                    ret.Add("P3dLineGroup");
                if (string.Equals(name, "Fasteners") || IsClassDerived(classDefinition, "Fasteners"))
                    ret.Add("P3dLineGroup");
                if (string.Equals(name, "PipeBendGroup") || IsClassDerived(classDefinition, "PipeBendGroup"))
                    ret.Add("P3dLineGroup");
            }

            return new List<string>(ret);
        }
        /// <summary>
        /// Builds a PnId default: the ACAD tab plus a "P&amp;ID" tab whose General group includes
        /// all class properties by default and starts with the three special properties, none
        /// marked inherited.
        /// </summary>
        private static ClassConfiguration CreateDefaultPidClassSettings(string className)
        {
            ClassConfiguration clsConfig = new ClassConfiguration()
            {
                ClassName = className,
                Tabs = new List<TabDefinition>()
            };

            TabDefinition tabDef = CreateAcadTabDefinition();
            clsConfig.Tabs.Add(tabDef);

            // pnp
            tabDef = new TabDefinition()
            {
                Name = "P&ID",
                Groups = new List<GroupDefinition>()
            };
            clsConfig.Tabs.Add(tabDef);

            GroupDefinition grpDef = new GroupDefinition()
            {
                Name = "General",
                IncludeAllPropertiesByDefault = true
            };
            tabDef.Groups.Add(grpDef);

            // Special properties
            grpDef.Properties.Add(SpecialClassProperty.CreateClassNameProperty(false));
            grpDef.Properties.Add(SpecialClassProperty.CreateGraphicalStyleProperty(false));
            grpDef.Properties.Add(SpecialClassProperty.CreateSymbolNameProperty(false));

            return clsConfig;
        }
        /// <summary>
        /// P3d form of the default: ACAD tab plus a "P3D" tab with an include-all General group
        /// that starts with only the special class-name property.
        /// </summary>
        private static ClassConfiguration CreateDefaultP3dClassSettings(string className)
        {
            ClassConfiguration clsConfig = new ClassConfiguration()
            {
                ClassName = className,
                Tabs = new List<TabDefinition>()
            };

            TabDefinition tabDef = CreateAcadTabDefinition();
            clsConfig.Tabs.Add(tabDef);

            // pnp
            tabDef = new TabDefinition()
            {
                Name = "P3D",
                Groups = new List<GroupDefinition>()
            };
            clsConfig.Tabs.Add(tabDef);

            GroupDefinition grpDef = new GroupDefinition()
            {
                Name = "General",
                IncludeAllPropertiesByDefault = true
            };
            tabDef.Groups.Add(grpDef);

            // Special properties
            grpDef.Properties.Add(SpecialClassProperty.CreateClassNameProperty(false));

            return clsConfig;
        }
        /// <summary>
        /// Walks the base chain starting at the parent, so a class is not reported as derived from
        /// itself; callers test name equality separately. Null arguments give false.
        /// </summary>
        private static bool IsClassDerived(IClassDefinition childClass, string parentClassName)
        {
            if (childClass == null || parentClassName == null)
                return false;

            IClassDefinition curClass = childClass.BaseClass;
            while (curClass != null)
            {
                if (string.Equals(curClass.Name, parentClassName))
                    return true;

                curClass = curClass.BaseClass;
            }
            return false;
        }
        /// <summary>
        /// Same shape as the ACAD tab built in CreateAvailableSettings: one General group with one
        /// AcadProperty per AcadPropertyType value.
        /// </summary>
        private static TabDefinition CreateAcadTabDefinition()
        {
            TabDefinition tabDef = new TabDefinition()
            {
                Name = "ACAD",
                IsInherited = false,
                Groups = new List<GroupDefinition>()
            };
            GroupDefinition grpDef = new GroupDefinition()
            {
                Name = "General",
                Properties = new List<Property>()
            };

            foreach (AcadPropertyType acpt in Enum.GetValues(typeof(AcadPropertyType)))
            {
                AcadProperty acProp = new AcadProperty()
                {
                    Name = acpt.Name(),
                    DisplayName = acpt.DisplayName()
                };
                grpDef.Properties.Add(acProp);
            }
            tabDef.Groups.Add(grpDef);
            return tabDef;
        }
        /// <summary>
        /// Depth-first search of the stored configurations, starting with the class and continuing
        /// through GetDerivedClasses recursively. The first class whose stored tab contains the
        /// group is returned through foundClsDef; when there is no match, foundClsDef is null.
        /// </summary>
        private bool IsGroupDefinitionAddedInClassOrDerivedClasses(PaletteConfigurationCategory category, IClassDefinition clsDef, string tabName, string groupName, out IClassDefinition foundClsDef)
        {
            foundClsDef = null;
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                // Check if tab is defined at the class level
                ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, clsDef.Name);
                if (clsConfig != null)
                {
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef != null)
                    {
                        GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                        if (grpDef != null)
                        {
                            foundClsDef = clsDef;
                            return true;
                        }
                    }
                }
                // OK not found! Go down to check the same class derived...
                foreach (IClassDefinition childDerivedCls in clsDef.GetDerivedClasses())
                {
                    IClassDefinition foundDerivedClsDef;
                    if (IsGroupDefinitionAddedInClassOrDerivedClasses(category, childDerivedCls, tabName, groupName, out foundDerivedClsDef))
                    {
                        foundClsDef = foundDerivedClsDef;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same depth-first search as the group variant, matching on the tab name alone.
        /// </summary>
        private bool IsTabAddedInClassOrDerivedClasses(PaletteConfigurationCategory category, IClassDefinition clsDef, string tabName, out IClassDefinition foundClsDef)
        {
            foundClsDef = null;
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                // Check if tab is defined at the class level
                ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, clsDef.Name);
                if (clsConfig != null)
                {
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef != null)
                    {
                        foundClsDef = clsDef;
                        return true;
                    }
                }
                // OK not found! Go down to check the same class derived...
                foreach (IClassDefinition childDerivedCls in clsDef.GetDerivedClasses())
                {
                    IClassDefinition foundDerivedClsDef;
                    if (IsTabAddedInClassOrDerivedClasses(category, childDerivedCls, tabName, out foundDerivedClsDef))
                    {
                        foundClsDef = foundDerivedClsDef;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Recomputes Visible on the resolved view. A class property is visible only when the
        /// requested class defines it and does not mark it hidden. Related properties are looked up
        /// on their related class; if that class is unknown, their visibility is left as it was.
        /// ACAD and special properties are not touched.
        /// </summary>
        private void UpdateClassPropertiesVisibility(IProjectPart_ prjPart, IClassDefinition clsDef, ClassConfiguration resolvedClsSettings)
        {
            foreach (TabDefinition tabDef in resolvedClsSettings.Tabs)
            {
                if (resolvedClsSettings.IgnoreTabs.Contains(tabDef)) continue;
                foreach (GroupDefinition grpDef in tabDef.Groups)
                {
                    if (tabDef.IgnoreGroups.Contains(grpDef)) continue;
                    foreach (Property prop in grpDef.Properties)
                    {
                        if (grpDef.IgnoreProperties.Contains(prop)) continue;
                        ClassProperty cp = prop as ClassProperty;
                        if (cp != null)
                        {
                            IClassPropertyDefinition pd = clsDef.GetProperty(cp.Name);
                            if (pd == null)
                            {
                                cp.Visible = false;
                            }
                            else
                            {
                                cp.Visible = !pd.Hidden;
                            }
                        }
                        else
                        {
                            RelatedClassProperty rp = prop as RelatedClassProperty;
                            if (rp != null)
                            {
                                IClassDefinition relClsDef = prjPart.Database.GetClassDefinition(rp.RelatedClassName);
                                if (relClsDef != null)
                                {
                                    IClassPropertyDefinition pd = relClsDef.GetProperty(rp.Name);
                                    if (pd == null)
                                    {
                                        rp.Visible = false;
                                    }
                                    else
                                    {
                                        rp.Visible = !pd.Hidden;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Routes to the category's dictionary pair; other categories always miss.
        /// </summary>
        private ClassConfiguration GetClassConfigurationFromCache(PaletteConfigurationCategory category, string className)
        {
            if (category == PaletteConfigurationCategory.PnId)
            {
                return GetClassConfigurationFromCache(className, _pnIdClassConfigurations, _pnIdClassConfigurationsCaseInSensitive);
            }
            else if (category == PaletteConfigurationCategory.P3d)
            {
                return GetClassConfigurationFromCache(className, _p3dClassConfigurations, _p3dClassConfigurationsCaseInSensitive);
            }
            return null;
        }
        private ClassConfiguration GetClassConfigurationFromCache(string className, Dictionary<string, ClassConfiguration> classConfigurations, Dictionary<string, string> configurationsCaseInSensitive)
        {
            ClassConfiguration clsConfig = null;
            string caseIndependentName;
            // An exact-name hit wins. Otherwise the upper-cased name is mapped to the stored key,
            // which is then looked up again. A miss at either step leaves the result null.
            if (!classConfigurations.TryGetValue(className, out clsConfig))
            {
                if (configurationsCaseInSensitive.TryGetValue(className.ToUpper(), out caseIndependentName))
                {
                    classConfigurations.TryGetValue(caseIndependentName, out clsConfig);
                }
            }
            return clsConfig;
        }
        private void StoreClassConfigurationInCache(PaletteConfigurationCategory category, ClassConfiguration clsConfig)
        {
            // Both maps are overwritten for the name, so re-storing a view for the same class
            // replaces the older one.
            if (clsConfig == null) return;
            if (category == PaletteConfigurationCategory.PnId)
            {
                _pnIdClassConfigurations[clsConfig.ClassName] = clsConfig;
                _pnIdClassConfigurationsCaseInSensitive[clsConfig.ClassName.ToUpper()] = clsConfig.ClassName;
            }
            else if (category == PaletteConfigurationCategory.P3d)
            {
                _p3dClassConfigurations[clsConfig.ClassName] = clsConfig;
                _p3dClassConfigurationsCaseInSensitive[clsConfig.ClassName.ToUpper()] = clsConfig.ClassName;
            }
        }
        /// <summary>
        /// Groups named in the order come first in that order; names with no matching group are
        /// skipped, and the remaining groups follow in their existing order. Example: [G1, G2, G3]
        /// with order [G3, X, G1] becomes [G3, G1, G2].
        /// </summary>
        private void ReorderGroups(TabDefinition tabDef, List<string> groupsOrder)
        {
            if (groupsOrder == null || groupsOrder.Count == 0) return;
            List<GroupDefinition> newOrder = new List<GroupDefinition>();
            foreach (string groupName in groupsOrder)
            {
                GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                if (grpDef != null)
                {
                    newOrder.Add(grpDef);
                    tabDef.Groups.Remove(grpDef);
                }
            }
            foreach (GroupDefinition grpDef in tabDef.Groups)
            {
                newOrder.Add(grpDef);
            }
            tabDef.Groups = newOrder;
        }
        /// <summary>
        /// Tab counterpart of ReorderGroups. The tab found by name is moved into the new list; the
        /// fallback below handles the case where List.Remove reports it could not find that tab.
        /// </summary>
        private void ReorderTabs(ClassConfiguration clsConfig, List<string> tabsOrder)
        {
            if (tabsOrder == null || tabsOrder.Count == 0) return;
            List<TabDefinition> newOrder = new List<TabDefinition>();
            foreach (string tabName in tabsOrder)
            {
                TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                if (tabDef != null)
                {
                    newOrder.Add(tabDef);
                    if (!clsConfig.Tabs.Remove(tabDef))
                    {
                        Log.DebugFormat("Could not get removed: <{0}>", tabDef);
                        // When removal fails, the tab list is rebuilt without ignored tabs and
                        // without any tab sharing the moved tab's TabGuid, so the moved tab is not
                        // appended a second time below.
                        List<TabDefinition> newTabs = new List<TabDefinition>();
                        foreach (TabDefinition t in clsConfig.Tabs)
                        {
                            if (clsConfig.IgnoreTabs.Contains(t))
                                continue;
                            if (t.TabGuid == tabDef.TabGuid) continue;
                            newTabs.Add(t);
                        }
                        clsConfig.Tabs.Clear();
                        clsConfig.Tabs = newTabs;
                    }
                }
            }
            foreach (TabDefinition tabDef in clsConfig.Tabs)
            {
                newOrder.Add(tabDef);
            }
            clsConfig.Tabs = newOrder;
        }
        /// <summary>
        /// Reorders a group's properties to follow the given list, matching by FindProperty against
        /// a temporary copy. Unmatched entries in the order are skipped, and properties the order
        /// does not mention are appended in their previous order.
        /// </summary>
        private void ReorderProperties(GroupDefinition grpDef, List<Property> order)
        {
            GroupDefinition grpDef2 = new GroupDefinition();
            foreach (Property p in grpDef.Properties)
            {
                grpDef2.Properties.Add(p);
            }
            grpDef.Properties.Clear();
            foreach (Property p in order)
            {
                Property p2 = grpDef2.FindProperty(p);
                if (p2 != null)
                {
                    grpDef.Properties.Add(p2);
                    grpDef2.Properties.Remove(p2);
                }
            }
            if (grpDef2.Properties.Count > 0)
            {
                foreach (Property p in grpDef2.Properties)
                {
                    grpDef.Properties.Add(p);
                }
            }
        }
        /// <summary>
        /// Sets the display name according to the property's kind. It starts from the raw name, so
        /// every failed lookup leaves a usable name. Lookup exceptions are swallowed on purpose, so
        /// a single unresolvable property never stops resolution.
        /// </summary>
        private void ResolvePropertyDisplayName(IProjectPart_ prj, string className, Property prop)
        {
            prop.DisplayName = prop.Name;
            if (prop as ClassProperty != null)
            {
                try
                {
                    // The name is localized against the class being resolved, not the ancestor
                    // that defined the property.
                    prop.DisplayName = prj.Database.GetLocalizedClassPropertyDisplayName(className, prop.Name);
                }
                catch
                {}
                return;
            }
            RelatedClassProperty relProp = prop as RelatedClassProperty;
            if (relProp != null)
            {
                try
                {
                    prop.DisplayName = prj.Database.GetLocalizedClassPropertyDisplayName(relProp.RelatedClassName, prop.Name);
                    // With the configuration switch on, related properties read
                    // "ClassDisplay.PropertyDisplay". If the lookups fail, the raw names are used
                    // in the same "Class.Property" form.
                    if (PaletteConfig.ShowClassNameForRelatedProperties)
                    {
                        string localizedClassName = prj.Database.GetLocalizedClassDisplayName(relProp.RelatedClassName);
                        prop.DisplayName = string.Format("{0}.{1}", localizedClassName, prop.DisplayName);
                    }
                }
                catch
                {
                    prop.DisplayName = prop.Name;
                    if (PaletteConfig.ShowClassNameForRelatedProperties)
                    {
                        prop.DisplayName = string.Format("{0}.{1}", relProp.RelatedClassName, prop.Name);
                    }
                }
                return;
            }
            AcadProperty acadProp = prop as AcadProperty;
            if (acadProp != null)
            {
                try
                {
                    // FromName maps the stored name back to the enum value; a name that no longer
                    // maps falls back to the raw name.
                    AcadPropertyType propType = AcadPropertiesExtension.FromName(acadProp.Name);
                    prop.DisplayName = propType.DisplayName();
                }
                catch
                {
                    prop.DisplayName = prop.Name;
                }
                return;
            }
            SpecialClassProperty spCp = prop as SpecialClassProperty;
            if (spCp != null)
            {
                try
                {
                    prop.DisplayName = SpecialClassProperty.GetDisplayName(spCp.Name);
                }
                catch (Exception){ prop.DisplayName = prop.Name; }
            }
        }
        /// <summary>
        /// Marks, without removing anything yet, the stored properties the database no longer
        /// defines, plus the groups and tabs left empty by that. Marked items go into the work
        /// lists and the Ignore collections, so resolution and visibility skip them until removal.
        /// Returns true when the missing-properties list holds anything, and that list accumulates
        /// across categories within one cleanup.
        /// </summary>
        private bool CollectMissingProperties(IProjectPart_ projectPart, PaletteConfigurationCategory category, List<ClassConfiguration> classConfigurationList)
        {
            // Collect all the items that we need to remove for later...
            if (classConfigurationList != null)
            {
                foreach (ClassConfiguration classConfig in classConfigurationList)
                {
                    // Configurations already marked as missing classes are skipped, so
                    // CollectMissingClasses has to run first.
                    if (_missingClassesConfigToRemove != null && _missingClassesConfigToRemove.Any(o => o.ClassConfiguration == classConfig))
                    {
                        // Did list the class - move on...
                        continue;
                    }

                    int tabDefCount = classConfig.Tabs?.Count ?? 0;
                    foreach (TabDefinition tabDef in classConfig.Tabs)
                    {
                        // Check the group definitions are valid
                        int grpCount = tabDef.Groups?.Count ?? 0;
                        foreach (GroupDefinition grpDef in tabDef.Groups)
                        {
                            // Starts at the group's property count and is reduced once for each
                            // newly marked property; a group that starts with no properties
                            // therefore counts as empty.
                            int propCount = grpDef.Properties?.Count ?? 0;

                            // Check that all the properties in the configuration exist in the database
                            List<Property> properties = grpDef.Properties;
                            if (properties != null && properties.Count > 0)
                            {
                                foreach (Property property in properties)
                                {
                                    PaletteConfigurationMissingDefinitionToRemove toRemove = null;
                                    // Class properties are checked against the configuration's own
                                    // class; related-class properties are checked against the
                                    // class they name. ACAD and special properties are never
                                    // marked.
                                    if (property is ClassProperty)
                                    {
                                        if (!projectPart.Database.IsClassPropertyDefined(classConfig.ClassName, property.Name))
                                        {
                                            toRemove = new PaletteConfigurationMissingDefinitionToRemove(category, classConfig, tabDef, grpDef, property);
                                        }
                                    }
                                    else if (property is RelatedClassProperty)
                                    {
                                        if (!projectPart.Database.IsClassPropertyDefined(((RelatedClassProperty)property).RelatedClassName, property.Name))
                                        {
                                            toRemove = new PaletteConfigurationMissingDefinitionToRemove(category, classConfig, tabDef, grpDef, property);
                                        }
                                    }
                                    if (toRemove != null)
                                    {
                                        if (_notExistingPropertiesToRemove == null)
                                            _notExistingPropertiesToRemove = new List<PaletteConfigurationMissingDefinitionToRemove>();
                                        // Matching on all four references keeps a repeated run
                                        // from marking the same entry twice or reducing the count
                                        // twice.
                                        if (!_notExistingPropertiesToRemove.Any(o => o.ClassConfiguration == classConfig &&
                                                                                     o.TabDefinition == tabDef &&
                                                                                     o.GroupDefinition == grpDef &&
                                                                                     o.Property == property))
                                        {
                                            _notExistingPropertiesToRemove.Add(toRemove);
                                            grpDef.IgnoreProperties.Add(property);
                                            propCount--;
                                        }
                                    }
                                }
                            }
                            // Verify removed properties exist too
                            List<string> removedProperties = grpDef.RemovedProperties;
                            if (removedProperties != null && removedProperties.Count > 0)
                            {
                                foreach (string removedPropertyName in removedProperties)
                                {
                                    // A removed name counts only when the group also still holds a
                                    // class property with that name, and that property is what
                                    // gets marked.
                                    Property removedProperty = grpDef.FindClassPropertyByName(removedPropertyName);
                                    if (removedProperty != null)
                                    {
                                        PaletteConfigurationMissingDefinitionToRemove toRemove = null;
                                        if (!projectPart.Database.IsClassPropertyDefined(classConfig.ClassName, removedPropertyName))
                                        {
                                            toRemove = new PaletteConfigurationMissingDefinitionToRemove(category, classConfig, tabDef, grpDef, removedProperty);
                                        }

                                        if (toRemove != null)
                                        {
                                            if (_notExistingPropertiesToRemove == null)
                                                _notExistingPropertiesToRemove = new List<PaletteConfigurationMissingDefinitionToRemove>();
                                            if (!_notExistingPropertiesToRemove.Any(o => o.ClassConfiguration == classConfig &&
                                                                                         o.TabDefinition == tabDef &&
                                                                                         o.GroupDefinition == grpDef &&
                                                                                         o.Property == removedProperty))
                                            {
                                                _notExistingPropertiesToRemove.Add(toRemove);
                                                grpDef.IgnoreProperties.Add(removedProperty);
                                                propCount--;
                                            }
                                        }
                                    }
                                }
                            }

                            // Check if count left at 0 for properties - let's mark as class to be removed...
                            if (propCount <= 0)
                            {
                                if (_emptyGroupDefinitionToRemove == null)
                                    _emptyGroupDefinitionToRemove = new List<PaletteConfigurationMissingDefinitionToRemove>();

                                if (!_emptyGroupDefinitionToRemove.Any(o => o.ClassConfiguration == classConfig &&
                                                                            o.TabDefinition == tabDef &&
                                                                            o.GroupDefinition == grpDef))
                                {
                                    _emptyGroupDefinitionToRemove.Add(new PaletteConfigurationMissingDefinitionToRemove(category, classConfig, tabDef, grpDef, null));
                                    tabDef.IgnoreGroups.Add(grpDef);
                                    grpCount--;
                                }
                            }
                        }

                        // Check if count left at 0 for tabs - let's mark as class to be removed...
                        if (grpCount <= 0)
                        {
                            if (_emptyTabDefinitionsToRemove == null)
                                _emptyTabDefinitionsToRemove = new List<PaletteConfigurationMissingDefinitionToRemove>();

                            if (!_emptyTabDefinitionsToRemove.Any(o => o.ClassConfiguration == classConfig &&
                                                                       o.TabDefinition == tabDef))
                            {
                                _emptyTabDefinitionsToRemove.Add(new PaletteConfigurationMissingDefinitionToRemove(category, classConfig, tabDef, null, null));
                                classConfig.IgnoreTabs.Add(tabDef);
                                tabDefCount--;
                            }
                        }
                    }
                }
            }
            return _notExistingPropertiesToRemove != null && _notExistingPropertiesToRemove.Count > 0;
        }
        /// <summary>
        /// Marks every stored class configuration whose class the database does not define. Returns
        /// true only when a class was newly added to the list.
        /// </summary>
        private bool CollectMissingClasses(IProjectPart_ prj, PaletteConfigurationCategory category, List<ClassConfiguration> classConfigurationList)
        {
            bool didMarkClassToRemove = false;
            if (prj != null && classConfigurationList != null && classConfigurationList.Count > 0)
            {
                foreach (ClassConfiguration classConfig in classConfigurationList)
                {
                    // Check that the class definition exists in the database
                    if (!prj.Database.IsClassDefined(classConfig.ClassName))
                    {
                        PaletteConfigurationMissingDefinitionToRemove toRemove = new PaletteConfigurationMissingDefinitionToRemove(category, classConfig, null, null, null);
                        if (_missingClassesConfigToRemove == null)
                            _missingClassesConfigToRemove = new List<PaletteConfigurationMissingDefinitionToRemove>();
                        // Duplicates are detected by reference, so running twice does not list a
                        // configuration twice.
                        if (_missingClassesConfigToRemove.All(o => o.ClassConfiguration != classConfig))
                        {
                            _missingClassesConfigToRemove.Add(toRemove);
                            didMarkClassToRemove = true;
                        }
                    }
                }
            }
            return didMarkClassToRemove;
        }
        /// <summary>
        /// Removes the collected items that the CleanDefinition switches allow, after
        /// RemoveMissingClassesAndPropertiesCheck accepts. It also builds a summary for
        /// checkInMessage and returns whether anything was removed.
        /// </summary>
        private bool RemoveMissingClassesAndPropertiesNow(PaletteConfiguration palettConfig, out string checkInMessage)
        {
            bool didRemove = false;
            checkInMessage = string.Empty;
            // Each kind needs both its switch in CleanDefinition and a non-empty work list; when
            // no kind qualifies, neither the dialog nor any removal happens.
            bool removeClasses = palettConfig.CleanDefinition.RemoveUndefinedClass &&
                                 (_missingClassesConfigToRemove != null && _missingClassesConfigToRemove.Count > 0);
            bool removeTabs = palettConfig.CleanDefinition.RemoveEmptyTab &&
                              (_emptyTabDefinitionsToRemove != null && _emptyTabDefinitionsToRemove.Count > 0);
            bool removeGroups = palettConfig.CleanDefinition.RemoveEmptyGroup &&
                                (_emptyGroupDefinitionToRemove != null && _emptyGroupDefinitionToRemove.Count > 0);
            bool removeProperties = palettConfig.CleanDefinition.RemoveUndefinedProperty &&
                                    (_notExistingPropertiesToRemove != null && _notExistingPropertiesToRemove.Count > 0);
            // We have missing classes to remove - do it right away
            if (removeClasses || removeTabs || removeGroups || removeProperties)
            {
                bool checkInResult = RemoveMissingClassesAndPropertiesCheck(palettConfig, ref checkInMessage);
                // This first compares the answer with the don't-show flag as it stands after the
                // check, which may just have stored the checkbox state; every removal loop below
                // then sets the result to true.
                didRemove = checkInResult != palettConfig.CleanDefinition.DoNotShowRemoveDialog;

                // Check in accepted
                if (checkInResult)
                {
                    string newMessage = string.Empty;
                    // Joins the cleaned kinds with ", " and a final " and ". For example, classes
                    // and groups only give "Undefined Classes and Empty Groups cleaned". When the
                    // dialog was shown, the result is appended to its message: "Do not show
                    // cleanup request again activated, Undefined Classes and Empty Groups
                    // cleaned".
                    newMessage += removeClasses ? "Undefined Classes" : string.Empty;
                    newMessage += removeTabs
                                      ? ((!string.IsNullOrWhiteSpace(newMessage))
                                             ? (removeGroups || removeProperties)
                                                   ? ", "
                                                   : " and "
                                             : string.Empty) + "Empty Tabs"
                                      : string.Empty;
                    newMessage += removeGroups
                                      ? ((!string.IsNullOrWhiteSpace(newMessage))
                                             ? removeProperties
                                                   ? ", "
                                                   : " and "
                                             : string.Empty) + "Empty Groups"
                                      : string.Empty;
                    newMessage += removeProperties
                                      ? ((!string.IsNullOrWhiteSpace(newMessage)) ? " and " : string.Empty) +
                                        "Undefined Properties"
                                      : string.Empty;
                    newMessage += (!string.IsNullOrWhiteSpace(newMessage)) ? " cleaned" : string.Empty;
                    newMessage = newMessage.Trim();
                    checkInMessage = checkInMessage +
                                     (((!string.IsNullOrWhiteSpace(newMessage)) &&
                                       (!string.IsNullOrWhiteSpace(checkInMessage)))
                                          ? ", "
                                          : string.Empty) + newMessage;

                    // Remove properties first as we might switch which list to operate with
                    if (removeProperties)
                    {
                        foreach (PaletteConfigurationMissingDefinitionToRemove setting in _notExistingPropertiesToRemove)
                        {
                            // Besides dropping the property itself, its name is also taken out of
                            // RemovedProperties, which covers entries that were found through a
                            // removed name.
                            List<Property> properties = setting.GroupDefinition.Properties;
                            if (properties.Contains(setting.Property))
                            {
                                properties.Remove(setting.Property);
                            }
                            List<string> removedProperties = setting.GroupDefinition.RemovedProperties;
                            if (removedProperties.Contains(setting.Property.Name))
                            {
                                removedProperties.Remove(setting.Property.Name);
                            }
                            didRemove = true;
                        }
                    }
                    if (removeGroups)
                    {
                        foreach (PaletteConfigurationMissingDefinitionToRemove setting in _emptyGroupDefinitionToRemove)
                        {
                            // Groups are removed from their tab before tabs are removed from their
                            // class configuration.
                            setting.TabDefinition.Groups.Remove(setting.GroupDefinition);
                            didRemove = true;
                        }
                    }
                    if (removeTabs)
                    {
                        foreach (PaletteConfigurationMissingDefinitionToRemove setting in _emptyTabDefinitionsToRemove)
                        {
                            setting.ClassConfiguration.Tabs.Remove(setting.TabDefinition);
                            didRemove = true;
                        }
                    }
                    if (removeClasses)
                    {
                        foreach (PaletteConfigurationMissingDefinitionToRemove setting in _missingClassesConfigToRemove)
                        {
                            // Whole class configurations go last, taken out of the category's list
                            // through PaletteConfig. That read does not start validation again
                            // because the in-progress flag is set.
                            PaletteConfig.GetClassesConfiguration(setting.Category).Remove(setting.ClassConfiguration);
                            didRemove = true;
                        }
                    }
                }
            }
            return didRemove;
        }
        /// <summary>
        /// Runs the cleanup at most once per setting of the project-wide flag: it collects from
        /// PnId and P3d, then removes. The finally block sets the flag and clears the work lists
        /// even on exception, so a failing cleanup is not retried on the next PaletteConfig read.
        /// </summary>
        private bool CleanDefinedClassesAndProperties(out string checkInMessage)
        {
            checkInMessage = null;
            bool didRemove = false;
            try
            {
                if (!PaletteConfiguration.DidRemoveMissingClassesAndPropertiesRunInProject)
                {
                    PaletteConfiguration palettConfig = SettingsManager.Instance.PropertyPaletteConfiguration;
                    // Only these two categories are checked; a category whose project part is null
                    // is skipped.
                    List<PaletteConfigurationCategory> categories = new List<PaletteConfigurationCategory>
                                                                    {
                                                                        PaletteConfigurationCategory.PnId,
                                                                        PaletteConfigurationCategory.P3d
                                                                    };
                    
                    // Collect from all categories
                    foreach (PaletteConfigurationCategory category in categories)
                    {
                        IProjectPart_ projectPart = GetProjectPartForCategory(category);
                        if (projectPart != null)
                        {
                            List<ClassConfiguration> classConfigurationList = palettConfig.GetClassesConfiguration(category);
                            // Classes are collected before properties so the property scan can
                            // skip configurations whose class is already marked missing.
                            CollectMissingClasses(projectPart, category, classConfigurationList);
                            CollectMissingProperties(projectPart, category, classConfigurationList);
                        }
                    }

                    // Clean it up
                    didRemove = RemoveMissingClassesAndPropertiesNow(palettConfig, out checkInMessage);
                }
                
                return didRemove;
            }
            finally
            {
                _missingClassesConfigToRemove = null;
                _emptyTabDefinitionsToRemove = null;
                _emptyGroupDefinitionToRemove = null;
                _notExistingPropertiesToRemove = null;
                _removeMissingClassesAndPropertiesInProgress = false;
                PaletteConfiguration.DidRemoveMissingClassesAndPropertiesRunInProject = true;
            }
        }
        /// <summary>
        /// Returns true when removal may proceed: either the user answered Yes, or the dialog is
        /// suppressed by the don't-show flag. A call made while another is in progress returns
        /// false.
        /// </summary>
        private bool RemoveMissingClassesAndPropertiesCheck(PaletteConfiguration palettConfig, ref string checkInMessage)
        {
            bool ret = false;
            if (!_removeMissingClassesAndPropertiesInProgress)
            {
                _removeMissingClassesAndPropertiesInProgress = true;
                if (!palettConfig.CleanDefinition.DoNotShowRemoveDialog)
                {
                    _removeMissingClassesAndPropertiesInProgress = true;
                    IWin32Window parentDlg = null;
                    string mainInstruction = PlantToolsResources.RemoveMissingClassesAndPropertieCheck_MainInstruction;
                    string description = PlantToolsResources.RemoveMissingClassesAndPropertieCheck_Description;
                    string fileName = string.Format(PlantToolsResources.RemoveMissingClassesAndPropertieCheck_Detail, palettConfig.SettingsFullFileName);
                    // Description and file detail are passed to the dialog as one string joined by
                    // "|".
                    string content = string.Join("|", new List<string>{description, fileName});
                    short lineSkip = 650;
                    Dictionary<GenericDialogButtonKey, string> customButtonNames = null;
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.Yes, PlantToolsResources.RemoveBtn, ref customButtonNames);
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.No, PlantToolsResources.KeepBtn, ref customButtonNames);
                    GenericDialog.ChangeButtonText(GenericDialogButtonKey.VerificationCheckbox, PlantToolsResources.RemoveMissingClassesAndPropertieCheck_VerificationText, ref customButtonNames);
                    bool showVerificationCheckbox = true;
                    // Width = 1250
                    int width = (int)FormFactory.WidthMultiplier() * 250;
                    DoNotShowAgainFlagDialogResult checkResult = GenericDialog.ShowYNQuestion(width, lineSkip, parentDlg, mainInstruction, content, showVerificationCheckbox, customButtonNames);
                    // Only Yes, shown on the Remove button, approves; Keep or closing the dialog
                    // gives false.
                    ret = checkResult.DlgResult == DialogResult.Yes;
                    // The checkbox state is stored in the configuration, so a later cleanup with
                    // the box ticked skips the dialog and proceeds as approved.
                    palettConfig.CleanDefinition.DoNotShowRemoveDialog = checkResult.DoNotShowAgainFlag;
                    // Set whenever the dialog was shown, whatever the answer, so
                    // ValidateConfiguration saves afterwards and the stored checkbox state is
                    // kept.
                    checkInMessage = "Do not show cleanup request again activated";
                }
                else
                {
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Depth-first search of the stored configurations, starting with the class itself and
        /// continuing through derived classes, for a stored tab and group that already hold the
        /// property as matched by FindProperty. The first matching class is returned through
        /// foundClsDef.
        /// </summary>
        private bool IsPropertyAddedInClassOrDerivedClasses(PaletteConfigurationCategory category, IClassDefinition clsDef, string tabName, string groupName, Property property, out IClassDefinition foundClsDef)
        {
            foundClsDef = null;
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                // Check if tab is defined at the class level
                ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, clsDef.Name);
                if (clsConfig != null)
                {
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef != null)
                    {
                        GroupDefinition grpDef = tabDef.FindGroupByName(groupName);
                        if (grpDef != null)
                        {
                            if (grpDef.FindProperty(property) != null)
                            {
                                foundClsDef = clsDef;
                                return true;
                            }
                        }
                    }
                }
                // OK not found! Go down to check the same class derived...
                foreach (IClassDefinition childDerivedCls in clsDef.GetDerivedClasses())
                {
                    IClassDefinition foundDerivedClsDef;
                    if (IsPropertyAddedInClassOrDerivedClasses(category, childDerivedCls, tabName, groupName, property, out foundDerivedClsDef))
                    {
                        foundClsDef = foundDerivedClsDef;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Appends the group name to the GroupsOrder of this class's stored tab, but only when that
        /// tab already has a non-empty order list and lacks the name, then repeats for every
        /// derived class. Classes without an order list need nothing, since unordered groups are
        /// already appended at the end.
        /// </summary>
        private void AddNewGroupToGroupsOrder(PaletteConfigurationCategory category, string className, string tabName, string groupName)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                // The class in question
                ClassConfiguration clsConfig = PaletteConfig.GetClassConfiguration(category, className);
                if (clsConfig != null)
                {
                    TabDefinition tabDef = clsConfig.FindTabByName(tabName);
                    if (tabDef != null && tabDef.GroupsOrder != null && tabDef.GroupsOrder.Count > 0)
                    {
                        if (!tabDef.GroupsOrder.Contains(groupName))
                        {
                            tabDef.GroupsOrder.Add(groupName);
                        }
                    }
                }
                IClassDefinition cls = GetClassDefinition(category, className);
                if (cls != null)
                {
                    foreach (IClassDefinition childCls in cls.GetDerivedClasses())
                    {
                        AddNewGroupToGroupsOrder(category, childCls.Name, tabName, groupName);
                    }
                }
            }
        }

        /// <summary>
        /// Visits every derived class below className recursively, handing each call its own clone
        /// of the property.
        /// </summary>
        private void AddNewPropertyToPropertiesOrder(PaletteConfigurationCategory category, string className, string tabName, string groupName, Property prop)
        {
            if (PaletteConfig == null)
            {
                return;
            }
            if (category == PaletteConfigurationCategory.PnId ||
                category == PaletteConfigurationCategory.P3d)
            {
                IClassDefinition cls = GetClassDefinition(category, className);
                if (cls != null)
                {
                    foreach (IClassDefinition childCls in cls.GetDerivedClasses())
                    {
                        AddNewPropertyToPropertiesOrder(category, childCls.Name, tabName, groupName, prop.Clone(false));
                    }
                }
            }
        }
        /// <summary>
        /// Fixed set of class names per category. Properties and tabs built in
        /// CreateAvailableSettings are never flagged inherited for these classes; other categories
        /// have no roots.
        /// </summary>
        private static bool IsRootClass(PaletteConfigurationCategory category, string className)
        {
            if (category == PaletteConfigurationCategory.PnId)
            {
                return className == "EngineeringItems" ||
                       className == "NonEngineeringItems" ||
                       className == "PipeLineGroup" ||
                       className == "SignalLineGroup";
            }
            else if (category == PaletteConfigurationCategory.P3d)
            {
                return className == "EngineeringItems" ||
                       className == "SteelStructure" ||
                       className == "PipeBendGroup" ||
                       className == "P3dConnector" ||
                       className == "P3dLineGroup";
            }
            return false;
        }
        #endregion
    }
}
