/*
 * Supplies the AssignTag dialog with data for one plant object: class and tag-format metadata,
 * property values, display names, pick lists, read-only and acquisition flags, an existing-tags
 * table, tag uniqueness answers and batched property writes through the changes manager.
 * Configuration lookups pick the P3d or PnId class list by part type and walk the class hierarchy
 * from leaf to ancestor. Picker edits are staged in a session between BeginPickerSession and
 * CommitPickerSession or RollbackPickerSession. Getters read that session before the
 * configuration, and only the commit writes and saves the configuration. Most public members catch
 * and log their errors and then return a neutral default.
 */
using AssignTagPropertiesConfig = FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// PlantDataManager implementation of the AssignTag data provider.
    /// Speaks the plant domain types directly; the dialog renders the result.
    /// </summary>
    internal partial class PDMAssignTagDataProvider : IAssignTagDataProvider, IExistingTagsRowPatcher
    {
        /// <summary>
        /// Every database read, ChangesManager write and tag-manager access goes through this
        /// project part manager. The constructor dereferences it without a null check, so a null
        /// manager fails at construction.
        /// </summary>
        private readonly ProjectPartManager _ppm;
        /// <summary>
        /// The object the dialog edits. It is the target of local reads and writes, the anchor for
        /// related-object resolution, and the object passed to the uniqueness service.
        /// </summary>
        private readonly PlantObjectId _objectId;
        /// <summary>
        /// Resolved once in the constructor. Class-scoped lookups such as display names, pick lists
        /// and read-only flags use this cached name and do not re-query the object.
        /// </summary>
        private readonly string _className;
        // Primary TagFormat cached up-front alongside its name.
        private readonly TagFormat _primaryTagFormat;
        /// <summary>
        /// Holds the class definition's TagFormatName even when the format lookup returns null.
        /// Both primary fields stay null when the class definition itself is missing.
        /// </summary>
        private readonly string _primaryTagFormatName;

        /// <summary>
        /// Uniqueness slot key for the object's primary TagFormat. A fixed
        /// sentinel keeps every uniqueness check addressing the same slot.
        /// </summary>
        private const string PrimarySlotKey = "__primary__";

        /// <summary>
        /// Maps a tag value to the (object id, slot key) pairs that currently hold it. The tuple's
        /// second field carries the slot key (PrimarySlotKey or an additional format name), not a
        /// tag value. It stays null until the EffectiveTagMap getter first builds it.
        /// </summary>
        private Dictionary<string, List<(PlantObjectId RowId, string Value)>> _effectiveTagMap;

        private static ILog Log
        {
            // The logger is fetched from LogHelper on every access rather than stored in a field.
            get { return LogHelper.Log(); }
        }

        // Related-class object resolved once per related class name.
        private readonly Dictionary<string, PlantObjectId> _relatedCache = new Dictionary<string, PlantObjectId>(StringComparer.Ordinal);

        public PDMAssignTagDataProvider(ProjectPartManager ppm, PlantObjectId objectId)
        {
            // The class name and primary tag format are resolved eagerly here. A database failure
            // in these calls therefore propagates to the caller, unlike most members, which catch
            // their own errors.
            _ppm = ppm;
            _objectId = objectId;
            _className = ppm.Database.GetObjectClassName(objectId);

            // Capture primary TagFormat metadata once.
            IClassDefinition primaryDef = ppm.Database.GetClassDefinition(_className);
            // A missing class definition leaves both primary fields null. PrimaryTagFormat then
            // returns null, and IsTagUnique treats only an empty format name as the primary
            // format.
            if (primaryDef != null)
            {
                _primaryTagFormatName = primaryDef.TagFormatName;
                // The TagFormat is only looked up when the class names a format, so no lookup by
                // an empty name is made.
                if (!string.IsNullOrEmpty(_primaryTagFormatName))
                    _primaryTagFormat = ppm.Database.GetClassTagFormat(primaryDef);
            }
        }

        // ================================================================
        //  Identification
        // ================================================================
        public string ClassName { get { return _className; } }

        /// <summary>
        /// Per-project key for the session uniqueness cache: the project folder.
        /// </summary>
        public string ProjectKey
        {
            get
            {
                // Every link in the chain may be null. A null link or a throwing getter yields an
                // empty string, so callers get a non-null key either way.
                try { return _ppm?.ProjectManager?.ProjectFolder ?? string.Empty; }
                catch { return string.Empty; }
            }
        }

        /// <summary>
        /// Human-readable class name from IClassDefinition.DisplayName, falling
        /// back to the raw class name when no display name is available.
        /// </summary>
        public string ClassDisplayName
        {
            get
            {
                try
                {
                    // The class definition is re-read on every access. A null definition or a null
                    // DisplayName falls back to the raw class name, and so does any exception.
                    return _ppm.Database.GetClassDefinition(_className)?.DisplayName ?? _className;
                }
                catch { return _className; }
            }
        }
        /// <summary>
        /// Null when the class has no tag format name or when the database returned no format for
        /// that name.
        /// </summary>
        public TagFormat PrimaryTagFormat { get { return _primaryTagFormat; } }
        public string PrimaryTagFormatName { get { return _primaryTagFormatName; } }

        public List<AdditionalTagFormatInfo> GetAdditionalTagFormats()
        {
            // Lists the secondary tag formats configured for the object's class and its ancestors.
            // Each property with an AdditionalTagFormat that resolves to a TagFormat yields one
            // entry. For example, if the leaf maps property A to F1 and the base maps B to F1 and
            // C to F2, the result is [F1→A, F2→C], because F1 was already taken at the leaf.
            List<AdditionalTagFormatInfo> results = new List<AdditionalTagFormatInfo>();
            try
            {
                AssignTagPropertiesConfig.UsedClasses usedClasses = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                // A missing configuration yields an empty list, not null.
                if (usedClasses == null) return results;

                // P3d parts read P3dClasses. Every other part type reads PnIdClasses. The other
                // configuration walks in this class use the same rule.
                List<AssignTagPropertiesConfig.UsedClass> classList = _ppm.PartType == ProjectPartType.P3d
                    ? usedClasses.P3dClasses
                    : usedClasses.PnIdClasses;
                if (classList == null) return results;

                // Don't repeat the primary format if it's also mapped
                // as an "additional" format in the XML.
                HashSet<string> seenFormats = new HashSet<string>();
                // Seeding the set with the primary name keeps an XML entry that points at the
                // primary format out of the additional list.
                if (!string.IsNullOrEmpty(_primaryTagFormatName)) seenFormats.Add(_primaryTagFormatName);

                IClassDefinition cls = _ppm.Database.GetClassDefinition(_className);
                // An unknown class gives a null definition, so the loop does not run and the
                // result is empty.
                while (cls != null)
                {
                    foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                    {
                        // Class names are matched with ordinal, case-sensitive equality.
                        if (uc.Name != cls.Name) continue;
                        // Unlike the later walks, this loop does not check Properties for null. A
                        // null list throws, and the outer catch logs it and returns whatever was
                        // collected before.
                        foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                        {
                            string fmt = up.AdditionalTagFormat;
                            if (string.IsNullOrEmpty(fmt)) continue;
                            // The first occurrence wins. A format reached at the leaf keeps the
                            // leaf's target property, and a second property with the same format
                            // in the same class is dropped.
                            if (!seenFormats.Add(fmt)) continue; // dedupe across hierarchy walk

                            // The format name is marked as seen before this lookup. A name with no
                            // TagFormat in the database is therefore skipped, and an ancestor
                            // mapping the same name is not tried again.
                            TagFormat tf = _ppm.Database.GetTagFormatByName(fmt);
                            if (tf == null) continue;

                            results.Add(new AdditionalTagFormatInfo
                            {
                                DisplayName = fmt,
                                TargetPropertyName = up.Name,
                                TagFormat = tf
                            });
                        }
                    }
                    // Climbs one level. The loop ends above the root class, whose BaseClass is
                    // null.
                    cls = cls.BaseClass;
                }
            }
            catch (Exception ex) { Log.Error("GetAdditionalTagFormats: " + ex.Message, ex); }
            // After an exception, the entries gathered before the failure are still returned.
            return results;
        }

        // ================================================================
        //  Tag-format related property names: "Tag", the parts of the
        //  class's primary format and of every additional format declared
        //  in the XML for the class or its ancestors.
        // ================================================================
        public IReadOnlyCollection<string> GetTagFormatRelatedPropertyNames(string className, PickerProjectType projectType)
        {
            // Answers only for this provider's own project type. A request for the other type gets
            // an empty array, not null.
            if (projectType != ProjectType) return Array.Empty<string>();
            return CollectTagFormatRelatedPropertyNames(className);
        }

        /// <summary>
        /// Gathers every property that feeds a tag: "Tag", the ObjectProperty parts of the class's
        /// own format, each configured target property that has an additional format, and the
        /// ObjectProperty parts of those formats. Example: own format F has parts Area and Number,
        /// and the leaf maps LoopTag to format L, whose part is Loop. The result is {Tag, Area,
        /// Number, LoopTag, Loop}.
        /// </summary>
        private HashSet<string> CollectTagFormatRelatedPropertyNames(string className)
        {
            HashSet<string> names = new HashSet<string>(StringComparer.Ordinal);
            names.Add("Tag"); // Primary is implicit — always format-driven.
            // An empty class name still returns {"Tag"}, so the set is never empty.
            if (string.IsNullOrEmpty(className)) return names;

            try
            {
                // Uses the className argument rather than the object's class, so the picker can
                // ask about any class.
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                if (cls == null) return names;

                // Track format names already drilled into.
                HashSet<string> formatNames = new HashSet<string>(StringComparer.Ordinal);

                string own = cls.TagFormatName;
                if (!string.IsNullOrEmpty(own))
                {
                    formatNames.Add(own);
                    AddTagFormatPartsToSet(own, names);
                }

                // Without a configuration, the result holds "Tag" and the own format's parts only.
                AssignTagPropertiesConfig.UsedClasses usedClasses = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (usedClasses != null)
                {
                    List<AssignTagPropertiesConfig.UsedClass> classList =
                        _ppm.PartType == ProjectPartType.P3d ? usedClasses.P3dClasses : usedClasses.PnIdClasses;
                    if (classList != null)
                    {
                        // Walk leaf → ancestor, consulting the XML for each level.
                        for (IClassDefinition walker = cls; walker != null; walker = walker.BaseClass)
                        {
                            foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                            {
                                if (uc.Name != walker.Name) continue;
                                // Null property lists are skipped here, where
                                // GetAdditionalTagFormats would throw.
                                if (uc.Properties == null) continue;
                                foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                                {
                                    if (string.IsNullOrEmpty(up.AdditionalTagFormat)) continue;
                                    if (string.IsNullOrEmpty(up.Name)) continue;
                                    // The target property is added even when its format name does
                                    // not resolve. AddTagFormatPartsToSet then simply adds
                                    // nothing.
                                    names.Add(up.Name);
                                    // HashSet.Add returns false for a format that was already
                                    // expanded, including the class's own format. Its parts are
                                    // then not read a second time.
                                    if (formatNames.Add(up.AdditionalTagFormat))
                                        AddTagFormatPartsToSet(up.AdditionalTagFormat, names);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error("CollectTagFormatRelatedPropertyNames(" + className + "): " + ex.Message, ex); }
            return names;
        }

        // ================================================================
        //  Tag-target property names.
        //  Returns "Tag" plus every property name that carries an
        //  AdditionalTagFormat entry in AssignTagPropertiesConfiguration,
        //  walking the class hierarchy leaf → ancestor.
        // ================================================================
        public IReadOnlyCollection<string> GetTagTargetPropertyNames(string className, PickerProjectType projectType)
        {
            // Performs the same leaf-to-ancestor walk as CollectTagFormatRelatedPropertyNames but
            // keeps only the target property names, not the parts of the formats they use. Each
            // early return below yields {"Tag"}.
            if (projectType != ProjectType) return Array.Empty<string>();

            HashSet<string> names = new HashSet<string>(StringComparer.Ordinal);
            names.Add("Tag"); // Primary tag is always a tag-target.
            if (string.IsNullOrEmpty(className)) return names;

            try
            {
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                // An unknown class stops the walk with only "Tag" in the set.
                if (cls == null) return names;

                AssignTagPropertiesConfig.UsedClasses usedClasses = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (usedClasses == null) return names;

                List<AssignTagPropertiesConfig.UsedClass> classList =
                    _ppm.PartType == ProjectPartType.P3d ? usedClasses.P3dClasses : usedClasses.PnIdClasses;
                // A missing class list for the part type also leaves only "Tag".
                if (classList == null) return names;

                for (IClassDefinition walker = cls; walker != null; walker = walker.BaseClass)
                {
                    foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                    {
                        if (uc.Name != walker.Name) continue;
                        if (uc.Properties == null) continue;
                        foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                        {
                            if (string.IsNullOrEmpty(up.AdditionalTagFormat)) continue;
                            if (string.IsNullOrEmpty(up.Name)) continue;
                            // Names repeated across levels collapse in the set. The enumeration
                            // order of the returned set is not defined.
                            names.Add(up.Name);
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetTagTargetPropertyNames(" + className + "): " + ex.Message, ex); }
            return names;
        }

        private void AddTagFormatPartsToSet(string tagFormatName, HashSet<string> set)
        {
            // Adds the Property of every ObjectProperty part of the named format. Static and other
            // part kinds contribute nothing. An unknown format or a null Parts list adds nothing,
            // and a failure keeps whatever was added before it.
            try
            {
                TagFormat tf = _ppm?.Database?.GetTagFormatByName(tagFormatName);
                if (tf?.Parts == null) return;
                foreach (TagPart part in tf.Parts)
                {
                    if (part.TagPartType == TagPartType.ObjectProperty && !string.IsNullOrEmpty(part.Property))
                        set.Add(part.Property);
                }
            }
            catch (Exception ex) { Log.Error("AddTagFormatPartsToSet(" + tagFormatName + "): " + ex.Message, ex); }
        }

        // ================================================================
        //  Related-class resolution. The object itself counts when it is
        //  of the related class type; otherwise the related object is
        //  looked up once per related class name and cached.
        // ================================================================
        private PlantObjectId ResolveRelated(string relatedClassName)
        {
            // An empty name means a local property. It returns Null without touching the cache.
            if (string.IsNullOrEmpty(relatedClassName)) return PlantObjectId.Null;
            // Null results are cached too, so a related class that could not be resolved is not
            // looked up again for this provider's lifetime. The cache compares names ordinally.
            if (_relatedCache.TryGetValue(relatedClassName, out PlantObjectId cached)) return cached;

            PlantObjectId resolved = PlantObjectId.Null;
            try
            {
                // If the edited object is itself of the related class type, it counts as its own
                // related object. Otherwise the database is asked for a related object of that
                // type.
                resolved = _ppm.Database.IsObjectOfClassType(_objectId, relatedClassName)
                    ? _objectId
                    : _ppm.Database.GetRelatedObjectOfType(_objectId, relatedClassName);
            }
            catch (Exception ex) { Log.Warn("ResolveRelated(" + relatedClassName + "): " + ex.Message); }
            // The cache is written after the try, so a lookup that threw is also remembered as
            // Null.
            _relatedCache[relatedClassName] = resolved;
            return resolved;
        }

        public bool TryResolveRelatedInstance(string relatedClassName)
        {
            // An empty related class name means a local property, which resolves to the edited
            // object itself, so the answer is true.
            if (string.IsNullOrEmpty(relatedClassName)) return true;
            return !ResolveRelated(relatedClassName).IsNull;
        }

        public string GetRelatedClassDisplayName(string relatedClassName)
        {
            // An empty related class name falls back to the edited object's own class display
            // name.
            if (string.IsNullOrEmpty(relatedClassName)) return ClassDisplayName;
            try
            {
                IClassDefinition cd = _ppm?.Database?.GetClassDefinition(relatedClassName);
                // A null definition also reaches the localized lookup, because cd?.DisplayName is
                // then null. The raw class name is the last fallback.
                if (!string.IsNullOrEmpty(cd?.DisplayName)) return cd.DisplayName;
                return _ppm?.Database?.GetLocalizedClassDisplayName(relatedClassName) ?? relatedClassName;
            }
            catch { return relatedClassName; }
        }

        // ================================================================
        //  Property reads — class-scoped or related-class-scoped.
        // ================================================================
        public string GetPropertyValue(string propertyName)
        {
            // A null property value and a failed read both become an empty string, so a missing
            // value and an error look the same to the caller.
            try { return _ppm.ChangesManager.GetObjectProperty(_objectId, propertyName)?.ToString() ?? string.Empty; }
            catch (Exception ex) { Log.Error("GetPropertyValue(" + propertyName + "): " + ex.Message, ex); return string.Empty; }
        }

        public string GetPropertyValue(string propertyName, string relatedClassName)
        {
            // An empty related class name sends the read to the local overload.
            if (string.IsNullOrEmpty(relatedClassName))
                return GetPropertyValue(propertyName);
            try
            {
                PlantObjectId rel = ResolveRelated(relatedClassName);
                // No related object gives an empty string, the same answer as an empty value.
                if (rel.IsNull) return string.Empty;
                return _ppm.ChangesManager.GetObjectProperty(rel, propertyName)?.ToString() ?? string.Empty;
            }
            catch (Exception ex) { Log.Error($"GetPropertyValue({relatedClassName}.{propertyName}): {ex.Message}", ex); return string.Empty; }
        }

        // ================================================================
        //  Display names — IClassPropertyDefinition.DisplayName; falls back
        //  to the property name when null.
        // ================================================================
        public string GetPropertyDisplayName(string propertyName)
        {
            try
            {
                // Scans AllProperties of the object's class for an ordinal name match. The first
                // match wins. No match, a null DisplayName or any exception falls back to the
                // property name, and the catch logs nothing.
                IClassDefinition cls = _ppm.Database.GetClassDefinition(_className);
                if (cls != null)
                {
                    foreach (IClassPropertyDefinition pd in cls.AllProperties)
                    {
                        if (pd.Name == propertyName) return pd.DisplayName ?? propertyName;
                    }
                }
            }
            catch { }
            return propertyName;
        }

        public string GetPropertyDisplayName(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName))
                return GetPropertyDisplayName(propertyName);
            try
            {
                // Same scan, but against the related class's definition instead of the edited
                // object's class.
                IClassDefinition cls = _ppm.Database.GetClassDefinition(relatedClassName);
                if (cls != null)
                {
                    foreach (IClassPropertyDefinition pd in cls.AllProperties)
                    {
                        if (pd.Name == propertyName) return pd.DisplayName ?? propertyName;
                    }
                }
            }
            catch { }
            return propertyName;
        }

        // ================================================================
        //  Pick-list (combobox) support
        // ================================================================
        public string GetPropertyPickListName(string propertyName)
        {
            try
            {
                // The property name itself serves as the pick-list name. GetPickListItems later
                // passes it back together with the class name, and non-pick-list properties get
                // null.
                return _ppm.Database.IsPicklistProperty(_className, propertyName) ? propertyName : null;
            }
            catch (Exception ex) { Log.Error("GetPropertyPickListName(" + propertyName + "): " + ex.Message, ex); return null; }
        }

        public string GetPropertyPickListName(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName))
                return GetPropertyPickListName(propertyName);
            try
            {
                // The pick-list test is made against the related class, and GetPickListItems with
                // the same related class name reads the list from there.
                return _ppm.Database.IsPicklistProperty(relatedClassName, propertyName) ? propertyName : null;
            }
            catch (Exception ex) { Log.Error($"GetPropertyPickListName({relatedClassName}.{propertyName}): {ex.Message}", ex); return null; }
        }

        public List<KeyValuePair<string, string>> GetPickListItems(string pickListName, string relatedClassName)
        {
            // An empty related class name sends the call to the local overload, which reads the
            // pick list from the object's class.
            if (string.IsNullOrEmpty(relatedClassName))
                return GetPickListItems(pickListName);

            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            // An empty pick-list name returns an empty list without a database call.
            if (string.IsNullOrEmpty(pickListName)) return items;
            try
            {
                // For related-class entries the pick list lives on the related class.
                PicklistItemCollection picklist = _ppm.Database.GetPickListValues(relatedClassName, pickListName);
                if (picklist != null)
                {
                    foreach (PicklistItem pi in picklist)
                    {
                        // Each item becomes Value→Description, with null parts replaced by empty
                        // strings. The list keeps the collection's order.
                        string key = pi.Value ?? string.Empty;
                        string value = pi.Description ?? string.Empty;
                        items.Add(new KeyValuePair<string, string>(key, value));
                    }
                }
            }
            catch (Exception ex) { Log.Error($"GetPickListItems({relatedClassName}.{pickListName}): {ex.Message}", ex); }
            return items;
        }

        // ================================================================
        //  Restricted combobox / dropdown rows (PaletteConfig passthrough)
        // ================================================================
        public bool RestrictValuesToPickList
        {
            get
            {
                // Reads the setting from the current properties-palette configuration. Any null
                // link or exception yields false.
                try { return Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()?.PaletteConfig?.RestrictValuesToPickList ?? false; }
                catch { return false; }
            }
        }

        public bool AutocompletePickList
        {
            get
            {
                // Follows the same palette pass-through as RestrictValuesToPickList, with false as
                // the fallback.
                try { return Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()?.PaletteConfig?.AutocompletePickList ?? false; }
                catch { return false; }
            }
        }

        public int DropDownRows
        {
            get
            {
                // Falls back to 8 rows when no palette configuration is reachable or reading it
                // throws.
                try { return Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()?.PaletteConfig?.DropDownRows ?? 8; }
                catch { return 8; }
            }
        }

        // ================================================================
        //  Existing Tags cache reuse
        //  The scope key is the class's tag table name (falls back to the
        //  class name), so classes sharing one tag table share one cache.
        // ================================================================
        public string ExistingTagsClassScopeKey
        {
            get
            {
                try
                {
                    // An empty table name or an exception falls back to the class name, so a class
                    // without a tag table gets a cache scope of its own.
                    string table = _ppm.Database.GetTagTableName(_className);
                    return !string.IsNullOrEmpty(table) ? table : _className;
                }
                catch { return _className; }
            }
        }

        public bool ReuseExistingTagsCache
        {
            get
            {
                // Defaults to true when Settings is null or throws, so the cache is reused unless
                // the setting turns it off.
                try { return Manager.Instance.Settings?.CacheExistingTags ?? true; }
                catch { return true; }
            }
        }

        public List<KeyValuePair<string, string>> GetPickListItems(string pickListName)
        {
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            // Same mapping as the related overload: Value→Description with nulls turned into empty
            // strings, but read from the object's own class.
            if (string.IsNullOrEmpty(pickListName)) return items;
            try
            {
                PicklistItemCollection picklist = _ppm.Database.GetPickListValues(_className, pickListName);
                if (picklist != null)
                {
                    foreach (PicklistItem pi in picklist)
                    {
                        string key = pi.Value ?? string.Empty;
                        string value = pi.Description ?? string.Empty;
                        items.Add(new KeyValuePair<string, string>(key, value));
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetPickListItems(" + pickListName + "): " + ex.Message, ex); }
            return items;
        }

        public bool IsPropertyNumeric(string propertyName)
        {
            // No property is reported numeric, and the related overload below gives the same
            // answer.
            return false;
        }

        public bool IsPropertyNumeric(string propertyName, string relatedClassName)
        {
            return false;
        }

        // ================================================================
        //  Annotation support — not provided by PDM.
        // ================================================================
        public List<string> GetAnnotationStyleNames()
        {
            // Annotations are not supported here. There are no style names, no default style, the
            // auto-insert mode is Never and no preview is created.
            return new List<string>();
        }

        public string GetClassDefaultAnnotationStyleName()
        {
            return null;
        }

        public AnnotationAutoInsertMode GetAnnotationAutoInsertMode(string annotationStyleName)
        {
            return AnnotationAutoInsertMode.Never;
        }

        public AnnotationStylePreviewBase CreateAnnotationStylePreview()
        {
            return null;
        }

        public AssignTagDialogOptions DialogOptions
        {
            get
            {
                // A fresh options object is built on every read. The annotation group is always
                // HiddenButPresent, and the other options keep their initializer values unless the
                // configuration supplies them.
                AssignTagDialogOptions opts = new AssignTagDialogOptions
                {
                    AnnotationVisibility = AssignTagGroupVisibility.HiddenButPresent
                };
                try
                {
                    AssignTagPropertiesConfig.UsedClasses uc = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                    // Without a configuration, only the annotation visibility is set.
                    if (uc == null) return opts;
                    opts.HideExistingTagsButton = uc.HideExistingTagsButton;
                    opts.AlwaysDeactivateInsert = uc.AlwaysDeactivateInsert;
                    opts.AdditionalPropertiesVisibility = ToPickerVisibility(uc.AdditionalPropertiesVisibility);
                }
                catch (Exception ex) { Log.Warn("DialogOptions: " + ex.Message); }
                // After a failure, any options copied before it stay in the returned object.
                return opts;
            }
        }

        private static AssignTagGroupVisibility ToPickerVisibility(AssignTagPropertiesConfig.GroupVisibility value)
        {
            // Three named values map one to one. Every other value, including Expanded and any
            // unknown value, becomes Expanded.
            switch (value)
            {
                case AssignTagPropertiesConfig.GroupVisibility.HiddenButPresent: return AssignTagGroupVisibility.HiddenButPresent;
                case AssignTagPropertiesConfig.GroupVisibility.HiddenCompletely: return AssignTagGroupVisibility.HiddenCompletely;
                case AssignTagPropertiesConfig.GroupVisibility.Collapsed:        return AssignTagGroupVisibility.Collapsed;
                default:                                                          return AssignTagGroupVisibility.Expanded;
            }
        }

        // ================================================================
        //  Read-only / Acquisition config look-ups
        // ================================================================
        public bool IsPropertyReadOnly(string propertyName)
        {
            // Any exception reports the property as writable (false).
            try { return _ppm.Database.IsPropertyReadOnly(_className, propertyName); }
            catch { return false; }
        }

        public bool IsPropertyReadOnly(string propertyName, string relatedClassName)
        {
            // An empty related class name falls back to the object's own class.
            if (string.IsNullOrEmpty(relatedClassName)) return IsPropertyReadOnly(propertyName);
            try { return _ppm.Database.IsPropertyReadOnly(relatedClassName, propertyName); }
            catch { return false; }
        }

        public bool IsAcquisitionProperty(string propertyName)
        {
            // A null manager or database yields false without a call. The && short-circuits before
            // the lookup.
            try { return _ppm?.Database != null && _ppm.Database.IsAcquisitionProperty(_className, propertyName); }
            catch { return false; }
        }

        public bool IsAcquisitionProperty(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return IsAcquisitionProperty(propertyName);
            // Same check, made against the related class.
            try { return _ppm?.Database != null && _ppm.Database.IsAcquisitionProperty(relatedClassName, propertyName); }
            catch { return false; }
        }

        // ================================================================
        //  AcquisitionMode — Read / Write
        // ================================================================
        public AcquisitionMode GetAcquisitionMode(string propertyName)
        {
            // The mode is read per object through the changes manager. Any exception yields Auto.
            try { return _ppm.ChangesManager.GetAcquisitionMode(_objectId, propertyName); }
            catch { return AcquisitionMode.Auto; }
        }

        public AcquisitionMode GetAcquisitionMode(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return GetAcquisitionMode(propertyName);
            try
            {
                PlantObjectId rel = ResolveRelated(relatedClassName);
                // When no related object exists, the mode is reported as Auto.
                if (rel.IsNull) return AcquisitionMode.Auto;
                return _ppm.ChangesManager.GetAcquisitionMode(rel, propertyName);
            }
            catch { return AcquisitionMode.Auto; }
        }

        public void SetAcquisitionMode(string propertyName, AcquisitionMode mode)
        {
            // Because Auto returns early, passing Auto leaves any Read or Write mode already
            // stored for the property unchanged.
            if (mode == AcquisitionMode.Auto) return; // Default state — Auto cells don't have a backing entry.
            try { _ppm.ChangesManager.SetAcquisitionMode(_objectId, propertyName, mode); }
            catch (Exception ex) { Log.Error($"SetAcquisitionMode({propertyName}, {mode}): {ex.Message}", ex); }
        }

        public void SetAcquisitionMode(string propertyName, string relatedClassName, AcquisitionMode mode)
        {
            // The Auto check for the local case happens inside the delegated overload.
            if (string.IsNullOrEmpty(relatedClassName)) { SetAcquisitionMode(propertyName, mode); return; }
            if (mode == AcquisitionMode.Auto) return;
            try
            {
                PlantObjectId rel = ResolveRelated(relatedClassName);
                // Without a resolvable related object nothing is written, and the skip is logged
                // as a warning.
                if (rel.IsNull) { Log.Warn($"SetAcquisitionMode skipped — no {relatedClassName} related to target"); return; }
                _ppm.ChangesManager.SetAcquisitionMode(rel, propertyName, mode);
            }
            catch (Exception ex) { Log.Error($"SetAcquisitionMode({relatedClassName}.{propertyName}, {mode}): {ex.Message}", ex); }
        }

        // ================================================================
        //  Additional-property columns
        //  XML-driven per-class entry list, leaf-up accumulating. Excludes
        //  Tag, the primary format's parts and every additional-format
        //  target property; the picker session then adds/removes entries
        //  and reorders them by the session's class order.
        // ================================================================
        public List<string> GetAdditionalPropertyNames()
        {
            // Builds the ordered extra local columns in four steps: an exclusion set, the XML
            // walk, session states for this class, and the session's class orders. Example: the
            // XML walk gives [A, B] and the session has B=None and C=Used, so the list becomes [A,
            // C]. A session order of [C, A] then leaves [C, A].
            List<string> names = new List<string>();
            try
            {
                HashSet<string> exclude = new HashSet<string>(StringComparer.Ordinal);
                exclude.Add("Tag"); // Primary property — never an extra column entry.

                // Every part with a non-empty Property is excluded, whatever its TagPartType.
                // AddTagFormatPartsToSet, by contrast, takes only ObjectProperty parts.
                if (_primaryTagFormat != null)
                {
                    foreach (TagPart p in _primaryTagFormat.Parts)
                    {
                        if (!string.IsNullOrEmpty(p.Property)) exclude.Add(p.Property);
                    }
                }

                // GetAdditionalTagFormats re-walks the configuration. Only formats that resolve in
                // the database add their target property to the exclusions.
                foreach (AdditionalTagFormatInfo info in GetAdditionalTagFormats())
                {
                    if (!string.IsNullOrEmpty(info.TargetPropertyName)) exclude.Add(info.TargetPropertyName);
                }

                AssignTagPropertiesConfig.UsedClasses usedClasses =
                    SettingsManager.Instance.AssignTagPropertiesConfiguration;
                // A missing configuration returns before the session step, so session-selected
                // names are not listed either.
                if (usedClasses == null) return names;

                List<AssignTagPropertiesConfig.UsedClass> classList =
                    _ppm.PartType == ProjectPartType.P3d ? usedClasses.P3dClasses : usedClasses.PnIdClasses;
                if (classList == null) return names;

                // Mirrors the names list so membership tests stay cheap. Uses the default
                // comparer, which is ordinal.
                HashSet<string> added = new HashSet<string>();
                for (IClassDefinition cls = _ppm.Database.GetClassDefinition(_className); cls != null; cls = cls.BaseClass)
                {
                    foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                    {
                        if (uc.Name != cls.Name) continue;
                        foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                        {
                            string t = up.Name;
                            if (string.IsNullOrEmpty(t)) continue;
                            // Entries with a RelatedClass belong to
                            // GetRelatedClassAdditionalPropertyNames and are not columns here.
                            if (!string.IsNullOrEmpty(up.RelatedClass)) continue;
                            if (exclude.Contains(t)) continue;
                            // The XML entry's State is not consulted. Any configured local entry
                            // is taken, and only the session step below filters by state.
                            if (added.Add(t)) names.Add(t);
                        }
                    }
                }

                if (_pickerSession != null)
                {
                    PickerProjectType pt = ProjectType;
                    foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop), PickerPropertyState> kv in _pickerSession.States)
                    {
                        if (kv.Key.Pt != pt) continue;
                        // Only session states recorded for the object's exact class apply here.
                        // Ancestor-level states are ignored, unlike in
                        // CollectSelectedPropertiesForClassHierarchy.
                        if (!string.Equals(kv.Key.Class, _className, StringComparison.Ordinal)) continue;
                        string pn = kv.Key.Prop;
                        // Excluded names stay out even when the session marks them Used.
                        if (exclude.Contains(pn)) continue;
                        // Used and UsedIfMoreThanOneClass both count as selected. Any other state
                        // removes the name, even if the XML listed it.
                        if (kv.Value == PickerPropertyState.Used || kv.Value == PickerPropertyState.UsedIfMoreThanOneClass)
                        {
                            if (added.Add(pn)) names.Add(pn);
                        }
                        else if (added.Remove(pn)) names.Remove(pn);
                    }

                    // The class order list starts with the leaf and its ancestors. Every other
                    // class with a direct session order for this project type is then appended.
                    List<string> classOrder = new List<string>();
                    HashSet<string> classSeen = new HashSet<string>(StringComparer.Ordinal);
                    try
                    {
                        for (IClassDefinition c = _ppm?.Database?.GetClassDefinition(_className); c != null; c = c.BaseClass)
                        {
                            if (classSeen.Add(c.Name)) classOrder.Add(c.Name);
                        }
                    }
                    catch { }
                    foreach (KeyValuePair<(PickerProjectType Pt, string Class, string RelatedClass), List<string>> kv in _pickerSession.ClassOrder)
                    {
                        if (kv.Key.Pt != pt) continue;
                        // Orders recorded for related-class lists do not affect local columns.
                        if (!string.IsNullOrEmpty(kv.Key.RelatedClass)) continue;
                        if (classSeen.Add(kv.Key.Class)) classOrder.Add(kv.Key.Class);
                    }

                    // Concatenates the session orders in class-order sequence, first occurrence
                    // winning. Example: leaf order [C, A] and base order [A, D] give [C, A, D].
                    List<string> combinedDesired = new List<string>();
                    HashSet<string> desiredSeen = new HashSet<string>(StringComparer.Ordinal);
                    foreach (string cn in classOrder)
                    {
                        // Direct-class orders are keyed with an empty related class, matching how
                        // MovePickerProperty normalizes a null related name.
                        if (!_pickerSession.ClassOrder.TryGetValue((pt, cn, string.Empty), out List<string> list) || list == null) continue;
                        foreach (string pn in list)
                        {
                            if (desiredSeen.Add(pn)) combinedDesired.Add(pn);
                        }
                    }

                    Log.Debug($"GetAdditionalPropertyNames: _className={_className} pt={pt} ClassOrder.keys=[{string.Join(",", _pickerSession.ClassOrder.Keys.Select(k => k.Class + (string.IsNullOrEmpty(k.RelatedClass) ? "" : ":" + k.RelatedClass)))}] combinedDesired=[{string.Join(",", combinedDesired)}] namesPreReorder=[{string.Join(",", names)}]");
                    // With no session order at all, the names keep their XML-then-session
                    // sequence.
                    if (combinedDesired.Count > 0)
                    {
                        // Names named in the desired order come first, in that order, followed by
                        // the rest in their current order. Example: names [A, B, C] and desired
                        // [C, X, A] give [C, A, B]. X is ignored because it was never added.
                        List<string> reordered = new List<string>(names.Count);
                        foreach (string cn in combinedDesired)
                        {
                            if (added.Contains(cn)) reordered.Add(cn);
                        }
                        foreach (string n in names)
                        {
                            if (!reordered.Contains(n)) reordered.Add(n);
                        }
                        names = reordered;
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetAdditionalPropertyNames: " + ex.Message, ex); }
            return names;
        }

        /// <summary>
        /// Walks AssignTagPropertiesConfiguration for <paramref name="startClassName"/>
        /// and every ancestor, accumulating the configured local property names, then
        /// applies the picker session's states and class order for that hierarchy.
        /// </summary>
        private List<string> CollectSelectedPropertiesForClassHierarchy(string startClassName)
        {
            List<string> names = new List<string>();
            // Unlike GetAdditionalPropertyNames, nothing is excluded here. Session states from any
            // class in the start class's hierarchy apply, not only from the start class.
            if (string.IsNullOrEmpty(startClassName)) return names;
            try
            {
                AssignTagPropertiesConfig.UsedClasses usedClasses = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                // A missing configuration returns an empty list before any session state is
                // applied.
                if (usedClasses == null) return names;
                List<AssignTagPropertiesConfig.UsedClass> classList =
                    _ppm.PartType == ProjectPartType.P3d ? usedClasses.P3dClasses : usedClasses.PnIdClasses;
                if (classList == null) return names;

                HashSet<string> added = new HashSet<string>();
                for (IClassDefinition cls = _ppm.Database.GetClassDefinition(startClassName); cls != null; cls = cls.BaseClass)
                {
                    foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                    {
                        if (uc.Name != cls.Name) continue;
                        // The XML State is not checked. Every local entry on the hierarchy is
                        // collected, first occurrence winning.
                        foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                        {
                            string t = up.Name;
                            if (string.IsNullOrEmpty(t)) continue;
                            // Related-class properties are handled separately.
                            if (!string.IsNullOrEmpty(up.RelatedClass)) continue;
                            if (added.Add(t)) names.Add(t);
                        }
                    }
                }
                // Apply picker session state after the XML walk.
                if (_pickerSession != null)
                {
                    PickerProjectType pt = ProjectType;
                    List<string> hierarchy = new List<string>();
                    HashSet<string> hierarchySeen = new HashSet<string>(StringComparer.Ordinal);
                    try
                    {
                        for (IClassDefinition cls = _ppm?.Database?.GetClassDefinition(startClassName); cls != null; cls = cls.BaseClass)
                        {
                            if (hierarchySeen.Add(cls.Name)) hierarchy.Add(cls.Name);
                        }
                    }
                    catch { }
                    foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop), PickerPropertyState> kv in _pickerSession.States)
                    {
                        if (kv.Key.Pt != pt) continue;
                        // A state set on an ancestor counts as well. For example, Base.P=None in
                        // the session removes P even if the leaf's XML lists it. When several
                        // levels hold a state for the same name, the one enumerated last decides.
                        if (!hierarchySeen.Contains(kv.Key.Class)) continue;
                        string pn = kv.Key.Prop;
                        if (kv.Value == PickerPropertyState.Used || kv.Value == PickerPropertyState.UsedIfMoreThanOneClass)
                        {
                            if (added.Add(pn)) names.Add(pn);
                        }
                        else
                        {
                            if (added.Remove(pn)) names.Remove(pn);
                        }
                    }
                    // The order list is seeded with the hierarchy, and seenOrder starts from the
                    // same names so they are not appended twice.
                    List<string> order = new List<string>(hierarchy);
                    HashSet<string> seenOrder = new HashSet<string>(hierarchySeen, StringComparer.Ordinal);
                    foreach (KeyValuePair<(PickerProjectType Pt, string Class, string RelatedClass), List<string>> kv in _pickerSession.ClassOrder)
                    {
                        if (kv.Key.Pt != pt) continue;
                        if (!string.IsNullOrEmpty(kv.Key.RelatedClass)) continue;
                        if (seenOrder.Add(kv.Key.Class)) order.Add(kv.Key.Class);
                    }
                    List<string> desired = new List<string>();
                    HashSet<string> seenDirect = new HashSet<string>(StringComparer.Ordinal);
                    foreach (string cls in order)
                    {
                        if (!_pickerSession.ClassOrder.TryGetValue((pt, cls, string.Empty), out List<string> list) || list == null)
                            continue;
                        foreach (string pn in list)
                        {
                            if (seenDirect.Add(pn)) desired.Add(pn);
                        }
                    }
                    // Uses the same reorder rule as GetAdditionalPropertyNames: desired names that
                    // are present go first, and the rest keep their sequence after them.
                    if (desired.Count > 0)
                    {
                        List<string> reordered = new List<string>(names.Count);
                        foreach (string pn in desired)
                        {
                            if (added.Contains(pn)) reordered.Add(pn);
                        }
                        foreach (string n in names)
                        {
                            if (!reordered.Contains(n)) reordered.Add(n);
                        }
                        names = reordered;
                    }
                }
            }
            catch (Exception ex) { Log.Error("CollectSelectedPropertiesForClassHierarchy(" + startClassName + "): " + ex.Message, ex); }
            return names;
        }

        /// <summary>
        /// Selected properties of <paramref name="relatedClassName"/> configured on the
        /// object's class hierarchy, with the picker session's related states and
        /// class order applied.
        /// </summary>
        public List<string> GetRelatedClassAdditionalPropertyNames(string relatedClassName)
        {
            List<string> names = new List<string>();
            // Unlike the local lists, XML entries here must carry the Used or
            // UsedIfMoreThanOneClass state, and must name exactly this related class.
            if (string.IsNullOrEmpty(relatedClassName)) return names;
            try
            {
                PickerProjectType pt = ProjectType;
                AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                List<AssignTagPropertiesConfig.UsedClass> classList =
                    pt != PickerProjectType.PnId ? config?.P3dClasses : config?.PnIdClasses;

                List<string> hierarchy = new List<string>();
                HashSet<string> hierarchySeen = new HashSet<string>(StringComparer.Ordinal);
                try
                {
                    for (IClassDefinition c = _ppm?.Database?.GetClassDefinition(_className); c != null; c = c.BaseClass)
                    {
                        if (hierarchySeen.Add(c.Name)) hierarchy.Add(c.Name);
                    }
                }
                catch { }
                // If the class chain cannot be read, the object's class name alone stands in as
                // the hierarchy, so config and session lookups still run.
                if (hierarchy.Count == 0) hierarchy.Add(_className);

                HashSet<string> added = new HashSet<string>(StringComparer.Ordinal);
                if (classList != null)
                {
                    foreach (string cn in hierarchy)
                    {
                        foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                        {
                            if (!string.Equals(uc.Name, cn, StringComparison.Ordinal) || uc.Properties == null) continue;
                            foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                            {
                                // A null RelatedClass compares as empty. An empty relatedClassName
                                // has already returned, so local entries never match here.
                                if (!string.Equals(up.RelatedClass ?? string.Empty, relatedClassName, StringComparison.Ordinal)) continue;
                                if (up.State != AssignTagPropertiesConfig.PropertyStates.Used && up.State != AssignTagPropertiesConfig.PropertyStates.UsedIfMoreThanOneClass) continue;
                                if (added.Add(up.Name)) names.Add(up.Name);
                            }
                        }
                    }
                }

                if (_pickerSession != null)
                {
                    // Session states count only when their container class lies in the object's
                    // hierarchy and their related class matches.
                    foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop, string RelatedClass), PickerPropertyState> kv in _pickerSession.RelatedStates)
                    {
                        (PickerProjectType kpt, string cls, string prop, string rel) = kv.Key;
                        if (kpt != pt) continue;
                        if (!string.Equals(rel, relatedClassName, StringComparison.Ordinal)) continue;
                        if (!hierarchySeen.Contains(cls)) continue;
                        if (kv.Value == PickerPropertyState.Used || kv.Value == PickerPropertyState.UsedIfMoreThanOneClass)
                        {
                            if (added.Add(prop)) names.Add(prop);
                        }
                        else if (added.Remove(prop)) names.Remove(prop);
                    }

                    // Only orders from the object's own hierarchy are used, keyed by this related
                    // class. Classes outside the hierarchy do not contribute, unlike in the local
                    // column list.
                    List<string> desired = new List<string>();
                    HashSet<string> desiredSeen = new HashSet<string>(StringComparer.Ordinal);
                    foreach (string cn in hierarchy)
                    {
                        if (!_pickerSession.ClassOrder.TryGetValue((pt, cn, relatedClassName), out List<string> list) || list == null) continue;
                        foreach (string pn in list)
                        {
                            if (desiredSeen.Add(pn)) desired.Add(pn);
                        }
                    }
                    // Desired names that are present come first, and the others follow in their
                    // current sequence.
                    if (desired.Count > 0)
                    {
                        List<string> reordered = new List<string>(names.Count);
                        foreach (string pn in desired)
                        {
                            if (added.Contains(pn)) reordered.Add(pn);
                        }
                        foreach (string n in names)
                        {
                            if (!reordered.Contains(n)) reordered.Add(n);
                        }
                        names = reordered;
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetRelatedClassAdditionalPropertyNames(" + relatedClassName + "): " + ex.Message, ex); }
            return names;
        }

        // ================================================================
        //  Existing Tags table
        // ================================================================
        /// <summary>
        /// Returns the EXISTING TAGS table per the picker mode:
        ///   0 — the class's own tag table; columns are the properties of
        ///       the class's base class (or the class itself).
        ///   1 — every enlisted tag table; columns are the properties
        ///       shared by every class found.
        ///   otherwise — every enlisted tag table; columns are the union of
        ///       the properties of every class found.
        /// </summary>
        public DataTable GetExistingTagsTable(int mode)
        {
            // Runs without progress reports and with a token that cannot be cancelled.
            return GetExistingTagsTable(mode, null, CancellationToken.None);
        }

        public DataTable GetExistingTagsTable(int mode, IProgress<(int Current, int Total)> progress, CancellationToken cancellationToken)
        {
            // Collects every object with a non-empty Tag from the chosen tag tables and reconciles
            // them with pending NPO tasks. It then picks property columns per mode and fills a
            // string DataTable row by row, reporting progress. Cancellation breaks the loops, so a
            // cancelled call returns the partial table. Any other unhandled exception returns
            // null.
            Log.Debug($"[ExTags] PDMAssignTagDataProvider.GetExistingTagsTable ENTRY: mode={mode} className={_className} progressNull={(progress == null)}");
            try
            {
                IClassDefinition classDef = _ppm.Database.GetClassDefinition(_className);
                // The base class name, or the object's own class name for a class without a base.
                // It is used only to pick the mode 0 columns.
                string columnClassName = classDef?.BaseClass?.Name ?? _className;

                HashSet<string> tagTablesToQuery = new HashSet<string>();
                // Mode 0 queries only the object's tag table. If that name is empty, the set stays
                // empty and the table has columns but no rows.
                if (mode == 0)
                {
                    string table = _ppm.Database.GetTagTableName(_className);
                    if (!string.IsNullOrEmpty(table)) tagTablesToQuery.Add(table);
                }
                else
                {
                    // Every other mode walks the whole class tree from the root.
                    CollectTagTableNames(_ppm.Database.GetRootClassDefinition(), tagTablesToQuery);
                }
                Log.Debug($"[ExTags] GetExistingTagsTable mode={mode}: tagTablesToQuery=[{string.Join(",", tagTablesToQuery)}]");

                // Parallel lists: index i in raw and in rawClassNames describe the same object.
                List<KeyValuePair<PlantObjectId, string>> raw = new List<KeyValuePair<PlantObjectId, string>>();
                List<string> rawClassNames = new List<string>();
                HashSet<string> classesSeen = new HashSet<string>();
                INPOUtils npo = _ppm.ChangesManager?.NPOxUtils;
                // NPO reconciliation runs only when the utilities exist and report tasks.
                // Otherwise the pending-remove filter and the add injection are both skipped.
                bool npoReady = npo != null && npo.HasTasks();
                int npoRemoveSkipCount = 0;

                // These stopwatches only feed the log. Start and Stop accumulate time across all
                // iterations.
                Stopwatch swEnum = new Stopwatch();
                Stopwatch swTag = new Stopwatch();
                Stopwatch swClass = new Stopwatch();
                foreach (string tableName in tagTablesToQuery)
                {
                    // The token is polled, not thrown on. Breaking here still lets the method
                    // build and return a table from what was gathered.
                    if (cancellationToken.IsCancellationRequested) break;
                    swEnum.Start();
                    // The tag table name is passed as a class type, and the objects of that type
                    // are enumerated.
                    List<PlantObjectId> classObjIds = _ppm.Database.GetObjectsOfClassType(tableName);
                    swEnum.Stop();
                    if (classObjIds == null) continue;
                    foreach (PlantObjectId objId in classObjIds)
                    {
                        if (cancellationToken.IsCancellationRequested) break;
                        // Skip rows with a pending NPO remove task.
                        if (npoReady && npo.HasRemoveTask(objId.RowGuid))
                        {
                            // Objects with a pending remove task are matched by RowGuid and only
                            // counted for the log.
                            npoRemoveSkipCount++;
                            continue;
                        }

                        try
                        {
                            swTag.Start();
                            string t = _ppm.ChangesManager.GetObjectProperty(objId, "Tag")?.ToString();
                            swTag.Stop();
                            // Objects without a Tag value are left out entirely.
                            if (string.IsNullOrEmpty(t)) continue;
                            swClass.Start();
                            string cls = _ppm.Database.GetObjectClassName(objId);
                            swClass.Stop();
                            // Objects whose class name cannot be read are left out as well,
                            // keeping the two parallel lists aligned.
                            if (string.IsNullOrEmpty(cls)) continue;
                            raw.Add(new KeyValuePair<PlantObjectId, string>(objId, t));
                            rawClassNames.Add(cls);
                            classesSeen.Add(cls);
                        }
                        catch { /* skip rows that can't be read */ }
                    }
                }
                Log.Info($"[ExTags] GetExistingTagsTable mode={mode}: setup collected {raw.Count} objs — enumerate {swEnum.ElapsedMilliseconds} ms, Tag {swTag.ElapsedMilliseconds} ms, class {swClass.ElapsedMilliseconds} ms");

                // Add injection — objects added through pending NPO tasks whose
                // tag table is in the queried set.
                int addInjected = 0;
                if (npoReady && !cancellationToken.IsCancellationRequested)
                {
                    List<NPOTransferClass> addTasks = null;
                    // If fetching the add tasks fails, the table is still built from the committed
                    // objects alone.
                    try { addTasks = npo.GetRelatedTaskObjectIds(NPOTaskAction.OBJ_ADD); }
                    catch (Exception ex) { Log.Warn($"[ExTags][NPO] GetRelatedTaskObjectIds(Add) failed: {ex.Message}"); }
                    if (addTasks != null)
                    {
                        foreach (NPOTransferClass task in addTasks)
                        {
                            if (cancellationToken.IsCancellationRequested) break;
                            if (task == null) continue;
                            try
                            {
                                PlantObjectId objId = task.PlantObjectId;
                                // Here the class name comes from the object id itself, not from
                                // GetObjectClassName as in the committed loop.
                                string cls = objId.ClassName;
                                if (string.IsNullOrEmpty(cls)) continue;
                                string tableName = _ppm.Database.GetTagTableName(cls);
                                // A pending object is injected only when its class's tag table is
                                // among the queried tables. In mode 0, that means the object's own
                                // table.
                                if (string.IsNullOrEmpty(tableName) || !tagTablesToQuery.Contains(tableName)) continue;
                                string t = _ppm.ChangesManager.GetObjectProperty(objId, "Tag")?.ToString();
                                if (string.IsNullOrEmpty(t)) continue;
                                raw.Add(new KeyValuePair<PlantObjectId, string>(objId, t));
                                rawClassNames.Add(cls);
                                classesSeen.Add(cls);
                                addInjected++;
                            }
                            catch { }
                        }
                    }
                }
                if (npoReady)
                {
                    Log.Info($"[ExTags][NPO] GetExistingTagsTable mode={mode}: NPO reconcile — added {addInjected} new NPO row(s), skipped {npoRemoveSkipCount} removed-NPO row(s)");
                }

                // Discover property columns per mode.
                List<string> additionalProps = new List<string>();
                Dictionary<string, string> propertyDisplayNames = new Dictionary<string, string>();
                Stopwatch swColumns = Stopwatch.StartNew();
                // Mode 0 takes every non-reserved property of the column class in definition
                // order. Other modes compute an intersection or union across the classes found and
                // sort it by display name, ignoring case.
                if (mode == 0)
                {
                    // Falls back to the object's own class definition when the base class name
                    // does not resolve.
                    IClassDefinition columnClass = _ppm.Database.GetClassDefinition(columnClassName) ?? classDef;
                    if (columnClass != null)
                    {
                        foreach (IClassPropertyDefinition pd in columnClass.AllProperties)
                        {
                            if (IsSystemOrPnPColumn(pd.Name)) continue;
                            additionalProps.Add(pd.Name);
                            propertyDisplayNames[pd.Name] = pd.DisplayName ?? pd.Name;
                        }
                    }
                }
                else
                {
                    // Starts as null so that the first class seeds it. That class's own set is
                    // then narrowed in place.
                    HashSet<string> intersection = null;
                    HashSet<string> union = new HashSet<string>();
                    foreach (string cn in classesSeen)
                    {
                        IClassDefinition def = _ppm.Database.GetClassDefinition(cn);
                        // A class without a definition affects neither the intersection nor the
                        // union.
                        if (def == null) continue;
                        HashSet<string> own = new HashSet<string>();
                        foreach (IClassPropertyDefinition pd in def.AllProperties)
                        {
                            if (IsSystemOrPnPColumn(pd.Name)) continue;
                            own.Add(pd.Name);
                            union.Add(pd.Name);
                            // The first class that defines a property supplies its caption.
                            if (!propertyDisplayNames.ContainsKey(pd.Name))
                                propertyDisplayNames[pd.Name] = pd.DisplayName ?? pd.Name;
                        }
                        if (intersection == null) intersection = own;
                        else intersection.IntersectWith(own);
                    }
                    // Example: class X has {A, B, C} and class Y has {B, C, D}. Mode 1 keeps {B,
                    // C} and mode 2 keeps {A, B, C, D}. With no classes found, mode 1 yields no
                    // property columns.
                    HashSet<string> chosen = mode == 1 ? (intersection ?? new HashSet<string>()) : union;
                    List<string> sorted = new List<string>(chosen);
                    // Sorts by display name where known, else by name, ordinal and ignoring case.
                    sorted.Sort((a, b) => string.Compare(
                        propertyDisplayNames.TryGetValue(a, out string da) ? da : a,
                        propertyDisplayNames.TryGetValue(b, out string db) ? db : b,
                        StringComparison.OrdinalIgnoreCase));
                    additionalProps.AddRange(sorted);
                }
                swColumns.Stop();
                Log.Info($"[ExTags] GetExistingTagsTable mode={mode}: column discovery {additionalProps.Count} props in {swColumns.ElapsedMilliseconds} ms ({classesSeen.Count} classes)");

                DataTable table = new DataTable();
                // The fixed columns are Tag, ClassName, PnID (drawing display), PnPID (row id)
                // and, after the properties, PnPGuid. The ClassName and PnID captions come from
                // resources.
                table.Columns.Add("Tag", typeof(string));
                table.Columns.Add("ClassName", typeof(string)).Caption = PlantToolsResources.ClassName;
                table.Columns.Add("PnID", typeof(string)).Caption = PlantToolsResources.DWGNumber;
                table.Columns.Add("PnPID", typeof(string));
                foreach (string pn in additionalProps)
                {
                    // A property named like a fixed column is skipped. IsSystemOrPnPColumn has
                    // normally kept such names out already.
                    if (table.Columns.Contains(pn)) continue;
                    table.Columns.Add(pn, typeof(string)).Caption = propertyDisplayNames.TryGetValue(pn, out string caption) ? caption : pn;
                }
                if (!table.Columns.Contains("PnPGuid"))
                    table.Columns.Add("PnPGuid", typeof(string));

                int total = raw.Count;
                int filled = 0;
                // Reports roughly every 1% of rows. Math.Max keeps the step at least 1: 250 rows
                // give a step of 2, so reports come at 2, 4, … 250, while 37 rows report after
                // every row.
                int reportStep = Math.Max(1, total / 100);
                Log.Debug($"[ExTags] GetExistingTagsTable mode={mode}: about to fill {total} rows ({additionalProps.Count} properties)");
                // An initial (0, total) report lets the caller size its progress display before
                // any row is filled.
                progress?.Report((0, total));

                // Built in the same order as additionalProps, so the batched result can be indexed
                // by the same j.
                StringCollection allPropsList = new StringCollection();
                foreach (string pn in additionalProps) allPropsList.Add(pn);
                // Shared across all rows, so each drawing guid is resolved only once per table.
                // Guid keys compare case-insensitively.
                Dictionary<string, string> dwgCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                Stopwatch swFill = Stopwatch.StartNew();
                for (int i = 0; i < raw.Count; i++)
                {
                    if (cancellationToken.IsCancellationRequested) break;
                    KeyValuePair<PlantObjectId, string> kv = raw[i];
                    DataRow row = table.NewRow();
                    row["Tag"] = kv.Value;
                    // A guard on the parallel list. In practice both lists always get the same
                    // number of entries.
                    row["ClassName"] = i < rawClassNames.Count ? (rawClassNames[i] ?? string.Empty) : string.Empty;
                    // PnPID holds the object's RowId as text.
                    row["PnPID"] = kv.Key.RowId.ToString();
                    row["PnID"] = ResolveDwgDisplay(kv.Key, dwgCache);
                    // Placed objects are read in one batched call.
                    object[] rowProps = null;
                    // Placed objects read all columns in one call. A failed call, or a result of
                    // the wrong length, falls back to per-property reads so that index j stays
                    // aligned with the column.
                    if (kv.Key.IsPlaced)
                    {
                        try { rowProps = _ppm.ChangesManager.GetObjectProperties(kv.Key, allPropsList); }
                        catch { rowProps = null; }
                        if (rowProps != null && rowProps.Length != additionalProps.Count) rowProps = null;
                    }
                    for (int j = 0; j < additionalProps.Count; j++)
                    {
                        try
                        {
                            // A failing cell becomes an empty string without dropping the row.
                            object val = rowProps != null ? rowProps[j] : _ppm.ChangesManager.GetObjectProperty(kv.Key, additionalProps[j]);
                            row[additionalProps[j]] = val?.ToString() ?? string.Empty;
                        }
                        catch { row[additionalProps[j]] = string.Empty; }
                    }
                    row["PnPGuid"] = kv.Key.RowGuid ?? string.Empty;
                    table.Rows.Add(row);
                    filled++;
                    // Reports on each step multiple and at the last row. A cancelled run stops
                    // reporting before the total is reached.
                    if (filled % reportStep == 0 || filled == total)
                        progress?.Report((filled, total));
                }
                swFill.Stop();
                Log.Info($"[ExTags] GetExistingTagsTable mode={mode}: filled {filled}/{total} rows × {additionalProps.Count} props in {swFill.ElapsedMilliseconds} ms (batched placed reads)");

                // Resets the captions and moves the fixed columns into place.
                ReorderAndFixColumns(table);
                Log.Debug($"[ExTags] GetExistingTagsTable mode={mode}: returning {table.Rows.Count} rows (cancelled={cancellationToken.IsCancellationRequested})");
                return table;
            }
            catch (OperationCanceledException) { return null; }
            catch (Exception ex) { Log.Error($"GetExistingTagsTable({mode}): {ex.Message}", ex); return null; }
        }

        private static bool IsSystemOrPnPColumn(string name)
        {
            // Reserved names are null or empty, Tag, ClassName and PnID (ignoring case), plus
            // anything starting with "PnP". So "PnPGuid" and "pnpclass" are excluded, while
            // "PnIDNumber" is kept, because it starts with "PnI".
            if (string.IsNullOrEmpty(name)) return true;
            if (string.Equals(name, "Tag", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(name, "ClassName", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(name, "PnID", StringComparison.OrdinalIgnoreCase)) return true;
            // PnPID / PnPGuid and every other PnP column.
            if (name.StartsWith("PnP", StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        private static void ReorderAndFixColumns(DataTable table)
        {
            // Tag, PnPID and PnPGuid get their own names as captions, and ClassName and PnID get
            // their resource captions again. Then the fixed columns are moved into place.
            if (table == null) return;
            Dictionary<string, string> translatedHeaders = new Dictionary<string, string>();
            translatedHeaders.Add("Tag", "Tag");
            translatedHeaders.Add("PnPID", "PnPID");
            translatedHeaders.Add("PnPGuid", "PnPGuid");
            foreach (KeyValuePair<string, string> kv in translatedHeaders)
            {
                if (table.Columns.Contains(kv.Key)) table.Columns[kv.Key].Caption = kv.Value;
            }
            if (table.Columns.Contains("ClassName"))
                table.Columns["ClassName"].Caption = PlantToolsResources.ClassName;
            if (table.Columns.Contains("PnID"))
                table.Columns["PnID"].Caption = PlantToolsResources.DWGNumber;
            // Reorder system columns first.
            int ordinal = 0;
            string[] systemOrder = new[] { "Tag", "ClassName", "PnID", "PnPID" };
            foreach (string name in systemOrder)
            {
                if (table.Columns.Contains(name))
                {
                    // The ordinal advances only for columns that exist, so a missing fixed column
                    // leaves no gap.
                    table.Columns[name].SetOrdinal(ordinal++);
                }
            }
            // Keep the guid column behind the user-visible columns.
            if (table.Columns.Contains("PnPGuid"))
            {
                // Moves PnPGuid to the last position, behind all property columns.
                table.Columns["PnPGuid"].SetOrdinal(table.Columns.Count - 1);
            }
        }

        private bool IsInClassHierarchy(string className, IClassDefinition rootDefn)
        {
            // True when rootDefn's name appears anywhere on className's chain, the class itself
            // included. Names compare ordinally. A null root or an empty class name gives false,
            // and an unknown class gives false after an empty walk.
            if (rootDefn == null || string.IsNullOrEmpty(className)) return false;
            for (IClassDefinition c = _ppm.Database.GetClassDefinition(className); c != null; c = c.BaseClass)
            {
                if (string.Equals(c.Name, rootDefn.Name, StringComparison.Ordinal)) return true;
            }
            return false;
        }

        /// <summary>
        /// Walks the class hierarchy downward from <paramref name="clsDef"/> and
        /// collects the tag table name of every class with enlisted tag columns.
        /// </summary>
        private void CollectTagTableNames(IClassDefinition clsDef, HashSet<string> result)
        {
            if (clsDef == null) return;
            try
            {
                // Depth-first, pre-order. A class whose checks throw is skipped, but its derived
                // classes are still visited. The set drops tables that several classes share.
                bool hasTagColumns = _ppm.Database.IsClassTagColumnEnlisted(clsDef.Name);
                // Only add tables for classes that have actual tag columns.
                if (hasTagColumns)
                {
                    string templateTable = _ppm.Database.GetTagTableName(clsDef.Name);
                    if (!string.IsNullOrEmpty(templateTable)) result.Add(templateTable);
                }
            }
            catch { /* swallow per-class failures, continue walking */ }

            if (clsDef.HasDerivedClasses)
            {
                foreach (var derived in clsDef.GetDerivedClasses())
                {
                    CollectTagTableNames(derived, result);
                }
            }
        }

        // ================================================================
        //  Tag uniqueness check
        // ================================================================
        public bool IsTagUnique(string tagValue)
        {
            // Checks the value against the primary format's slot.
            return IsTagUnique(PrimaryTagFormatName, tagValue);
        }

        /// <summary>
        /// Per-format uniqueness: a secondary format's value is checked against
        /// its own slot, the primary format against the primary slot.
        /// </summary>
        public bool IsTagUnique(string tagFormatName, string tagValue)
        {
            try
            {
                // An empty value counts as unique, so a blank tag never reports a conflict.
                if (string.IsNullOrEmpty(tagValue)) return true;
                // The format is primary when the name is empty or equals the primary name,
                // ignoring case. With no primary format name, only an empty name counts as
                // primary.
                bool isPrimary = string.IsNullOrEmpty(tagFormatName)
                    || string.Equals(tagFormatName, PrimaryTagFormatName, StringComparison.OrdinalIgnoreCase);

                // Cache-first: the uniqueness service answers in memory.
                PDMTagUniquenessService svc = GetUniquenessService();
                if (svc != null)
                {
                    // The primary format maps to the fixed PrimarySlotKey. Any other format name
                    // is passed as its own slot key.
                    string slotKey = isPrimary ? PrimarySlotKey : tagFormatName;
                    return svc.IsTagUniqueBySlot(_objectId, tagValue, slotKey);
                }

                // Fallback: no service available.
                return isPrimary
                    ? FindTagHits(null, tagValue).Count == 0
                    : FindTagHits(tagFormatName, tagValue).Count == 0;
            }
            catch { return true; }
        }

        private PDMTagUniquenessService GetUniquenessService()
        {
            // The cast yields null for a missing service or one of another type. Callers then take
            // their no-service paths.
            return _ppm?.TagManager?.ObjectsTagRegistry?.UniquenessService as PDMTagUniquenessService;
        }

        public bool IsUniquenessReady
        {
            get
            {
                PDMTagUniquenessService svc = GetUniquenessService();
                // No service ⇒ report 'ready'; otherwise ready once the map is built.
                return svc == null || svc.IsMapBuilt;
            }
        }

        public void EnsureUniquenessReady(Action<int, int> onProgress, CancellationToken cancellationToken)
        {
            PDMTagUniquenessService svc = GetUniquenessService();
            // Does nothing when there is no service. IsUniquenessReady already reports ready in
            // that case.
            svc?.EnsureBuiltWithProgress(onProgress, cancellationToken);
        }

        // ================================================================
        //  Tag-conflict location lookup
        // ================================================================
        public List<TagConflictLocation> GetTagConflictLocations(string tagValue)
        {
            // Uses the primary format's name for the lookup.
            return GetTagConflictLocations(PrimaryTagFormatName, tagValue);
        }

        private List<string> GetObjectDrawingGuidList(PlantObjectId objId)
        {
            // Collects the non-empty guids from the multi-drawing query. Only when that yields
            // none is the ACP database asked for a single drawing guid. Failures are logged, and
            // whatever was gathered is returned.
            List<string> guids = new List<string>();
            try
            {
                StringCollection dwgGuids = _ppm.Database.GetObjectDrawingGuids(objId);
                if (dwgGuids != null)
                {
                    foreach (string g in dwgGuids)
                    {
                        if (!string.IsNullOrEmpty(g)) guids.Add(g);
                    }
                }
                if (guids.Count == 0 && _ppm.Database.ACPDatabase != null)
                {
                    string single = _ppm.Database.ACPDatabase.GetObjectDrawingGuid(objId);
                    if (!string.IsNullOrEmpty(single)) guids.Add(single);
                }
            }
            catch (Exception ex) { Log.Warn($"drawing guid lookup for {objId}: {ex.Message}"); }
            return guids;
        }

        private string ResolveDrawingDisplay(string dwgGuid)
        {
            IACPDatabase acp = _ppm?.Database?.ACPDatabase;
            // Without an ACP database or a guid, the result is an empty string.
            if (acp == null || string.IsNullOrEmpty(dwgGuid)) return string.Empty;
            try
            {
                // The drawing number is preferred. If it is blank, the file name without extension
                // from the drawing path is used, so a path ending in "Unit1-Pumps.dwg" shows
                // "Unit1-Pumps".
                string display = acp.GetDrawingNumber(dwgGuid);
                if (string.IsNullOrWhiteSpace(display))
                {
                    string path = acp.GetDrawingName(dwgGuid, out string _);
                    if (!string.IsNullOrWhiteSpace(path)) display = System.IO.Path.GetFileNameWithoutExtension(path);
                }
                return display ?? string.Empty;
            }
            catch (Exception ex)
            {
                Log.Warn("drawing name resolve for " + dwgGuid + ": " + ex.Message);
                return string.Empty;
            }
        }

        // Resolves the drawing display names of an object, caching each
        // drawing guid's display string in the passed-in cache.
        private string ResolveDwgDisplay(PlantObjectId objId, Dictionary<string, string> dwgCache)
        {
            try
            {
                // Resolves each guid once per cache and joins the distinct display names with ",
                // ". Empty results are cached too, so a guid that fails is not retried. Example:
                // g1→"D-01", g2→"d-01", g3→"" gives "D-01".
                List<string> guids = GetObjectDrawingGuidList(objId);
                if (guids.Count == 0) return string.Empty;

                List<string> displayNames = new List<string>();
                // Despite its name, this set holds display names. Two drawings showing the same
                // name, ignoring case, appear once.
                HashSet<string> guidsSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string dwgGuid in guids)
                {
                    if (string.IsNullOrEmpty(dwgGuid)) continue;

                    if (!dwgCache.TryGetValue(dwgGuid, out string cachedDisplay))
                    {
                        cachedDisplay = ResolveDrawingDisplay(dwgGuid);
                        dwgCache[dwgGuid] = cachedDisplay;
                    }

                    if (!string.IsNullOrEmpty(cachedDisplay) && guidsSeen.Add(cachedDisplay))
                        displayNames.Add(cachedDisplay);
                }

                return string.Join(", ", displayNames);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Effective tag-value map: tag value → (row id, slot) list. Lazily
        /// built on first reference.
        /// </summary>
        private Dictionary<string, List<(PlantObjectId RowId, string Value)>> EffectiveTagMap
        {
            get
            {
                // Built on first read. Later reads return the same map.
                if (_effectiveTagMap == null) BuildEffectiveTagMap();
                return _effectiveTagMap;
            }
        }

        // Surfaces walked here:
        //   (1) committed primary tags (placed-objects registry)
        //   (2) PO primary cache changes
        //   (2b) NPO primary cache changes
        //   (3) additional-format property values per configured class
        //   (4) NPO add/change/remove task overlay
        private void BuildEffectiveTagMap()
        {
            // Gathers every row's current tag values per slot, then inverts them into a value
            // lookup. Later steps overwrite or clear earlier ones for the same row and slot, so
            // the order matters: committed primary tags, then the PO cache, the NPO cache,
            // additional-format values, and finally the NPO task overlay. Keys are RowIds cast to
            // int.
            Dictionary<int, Dictionary<string, (string TagValue, PlantObjectId RowId)>> byRowSlot =
                new Dictionary<int, Dictionary<string, (string, PlantObjectId)>>();

            void Set(int rowId, string slot, string tag, PlantObjectId rowId2)
            {
                // Creates the row's slot dictionary on first use. A later Set for the same slot
                // replaces the value and the stored id.
                if (!byRowSlot.TryGetValue(rowId, out Dictionary<string, (string, PlantObjectId)> slots))
                {
                    slots = new Dictionary<string, (string, PlantObjectId)>(StringComparer.Ordinal);
                    byRowSlot[rowId] = slots;
                }
                slots[slot] = (tag, rowId2);
            }

            // Remove any prior entry for (rowId, slot).
            void Clear(int rowId, string slot)
            {
                // Clearing a row or slot that was never set does nothing.
                if (byRowSlot.TryGetValue(rowId, out Dictionary<string, (string, PlantObjectId)> slots))
                    slots.Remove(slot);
            }

            // (1) Committed PRIMARY.
            try
            {
                // The registry is keyed by tag value. Each entry fills the primary slot of its
                // row.
                Dictionary<string, PlantObjectId> committedPrim = _ppm?.Database?.GetPlacedObjectsRegistryTags();
                if (committedPrim != null)
                {
                    foreach (KeyValuePair<string, PlantObjectId> kv in committedPrim)
                    {
                        PlantObjectId rid0 = kv.Value;
                        Set((int)rid0.RowId, PrimarySlotKey, kv.Key, kv.Value);
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap primary committed: " + ex.Message); }

            // (2) PO primary cache changes.
            try
            {
                Dictionary<PlantObjectId, string> poP = _ppm?.ChangesManager?.GetPOTagDataCacheChanges();
                if (poP != null)
                {
                    foreach (KeyValuePair<PlantObjectId, string> kv in poP)
                    {
                        PlantObjectId id0 = kv.Key;
                        int rid = (int)id0.RowId;
                        string val = kv.Value;
                        // An empty or incomplete cached tag clears the primary slot. A row being
                        // re-tagged with a partial value no longer claims its committed tag.
                        if (string.IsNullOrEmpty(val) || !TagUtils.IsComplete(val))
                        {
                            Clear(rid, PrimarySlotKey);
                            continue;
                        }
                        // Keeps the registry's object id when the row already has a committed
                        // primary entry, and otherwise uses the cache key. The value always comes
                        // from the cache.
                        PlantObjectId reg = byRowSlot.TryGetValue(rid, out Dictionary<string, (string, PlantObjectId)> sl)
                            && sl.TryGetValue(PrimarySlotKey, out (string, PlantObjectId) ex) ? ex.Item2 : kv.Key;
                        Set(rid, PrimarySlotKey, val, reg);
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap primary PO: " + ex.Message); }

            // (2b) NPO primary cache changes.
            try
            {
                Dictionary<PlantObjectId, string> npoP = _ppm?.ChangesManager?.GetNPOTagDataCacheChanges();
                if (npoP != null)
                {
                    foreach (KeyValuePair<PlantObjectId, string> kv in npoP)
                    {
                        int rid = (int)kv.Key.RowId;
                        string val = kv.Value;
                        // Follows the same clearing rule as the PO cache, but the stored id is
                        // always the cache key.
                        if (string.IsNullOrEmpty(val) || !TagUtils.IsComplete(val)) { Clear(rid, PrimarySlotKey); continue; }
                        Set(rid, PrimarySlotKey, val, kv.Key);
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap primary NPO: " + ex.Message); }

            // (3) Additional-format property values: for each configured
            // (property, AdditionalTagFormat) pair, read the class column and
            // then the changed objects of the class hierarchy.
            try
            {
                AssignTagPropertiesConfig.UsedClasses usedClasses = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                // A missing configuration skips the additional-format step, and the primary slots
                // stay as built.
                List<AssignTagPropertiesConfig.UsedClass> classList = usedClasses == null
                    ? null
                    : (_ppm.PartType == ProjectPartType.P3d ? usedClasses.P3dClasses : usedClasses.PnIdClasses);
                if (classList != null)
                {
                    foreach (AssignTagPropertiesConfig.UsedClass uc in classList)
                    {
                        if (uc == null || string.IsNullOrEmpty(uc.Name)) continue;
                        foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                        {
                            if (up == null) continue;
                            string propertyAT = up.AdditionalTagFormat;
                            string propName = up.Name;
                            if (string.IsNullOrEmpty(propertyAT)) continue;
                            if (string.IsNullOrEmpty(propName)) continue;

                            List<(PlantObjectId, string)> csVals;
                            // A null result counts as no values. A failing scan skips just this
                            // property, with a warning.
                            try { csVals = _ppm.Database.GetAllNonEmptyValuesInClassColumn(uc.Name, propName, true) ?? new List<(PlantObjectId, string)>(); }
                            catch (Exception ex) { Log.Warn($"scan {uc.Name}.{propName}: {ex.Message}"); continue; }

                            // Records the rows taken from the column, so the changed-object pass
                            // below does not read them again.
                            HashSet<int> rowsScanned = new HashSet<int>();
                            foreach (var (rid0, csVal) in csVals)
                            {
                                PlantObjectId rid = rid0;
                                int ridInt = (int)rid.RowId;
                                rowsScanned.Add(ridInt);
                                string formattedValue = csVal;

                                try
                                {
                                    // A non-null value from the changes manager overrides the
                                    // column value. If the read fails, the column value stays.
                                    object cacheObj = _ppm.ChangesManager.GetObjectProperty(rid, propName);
                                    if (cacheObj != null) formattedValue = cacheObj.ToString();
                                }
                                catch { /* keep the column-read value */ }

                                // An empty effective value clears the slot for this row.
                                if (string.IsNullOrEmpty(formattedValue))
                                {
                                    Clear(ridInt, propertyAT);
                                    continue;
                                }

                                // The slot key is the format name. Two properties mapped to the
                                // same format share one slot per row, and the later one overwrites
                                // the earlier.
                                Set(ridInt, propertyAT, formattedValue, rid);
                            }

                            IClassDefinition cls = _ppm.Database.GetClassDefinition(uc.Name);
                            try
                            {
                                // Changed objects missing from the column scan, for instance ones
                                // whose value exists only as a change, are added when the value is
                                // non-empty. Empty values here do not clear the slot.
                                foreach (PlantObjectId rid in _ppm.ChangesManager.GetChangedObjectIds())
                                {
                                    int ridInt = (int)rid.RowId;
                                    if (rowsScanned.Contains(ridInt)) continue;
                                    string rowClass = _ppm.Database.GetObjectClassName(rid);
                                    // A null class definition makes IsInClassHierarchy false, so
                                    // no changed objects are taken for that class.
                                    if (string.IsNullOrEmpty(rowClass) || !IsInClassHierarchy(rowClass, cls)) continue;
                                    object raw = _ppm.ChangesManager.GetObjectProperty(rid, propName);
                                    string s = raw?.ToString();
                                    if (!string.IsNullOrEmpty(s)) Set(ridInt, propertyAT, s, rid);
                                }
                            }
                            catch (Exception ex) { Log.Warn($"changed-scan {uc.Name}.{propName}: {ex.Message}"); }
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap additional: " + ex.Message); }

            // (4) NPO overlay: add and change tasks set the additional-format
            // values they carry; remove tasks wipe the row's slots.
            {
                try
                {
                    INPOUtils npoUtils = _ppm?.NPOxUtils;
                    IACPDatabase acpDb = _ppm?.Database?.ACPDatabase;
                    var usedClasses = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                    var classList = usedClasses == null
                        ? null
                        : (_ppm.PartType == ProjectPartType.P3d ? usedClasses.P3dClasses : usedClasses.PnIdClasses);
                    // The overlay needs the NPO utilities, the ACP database and a class list.
                    // Without any one of them, the map keeps the state of the earlier steps.
                    if (npoUtils != null && acpDb != null && classList != null)
                    {
                        foreach (var usedClass in classList)
                        {
                            if (usedClass == null) continue;
                            if (string.IsNullOrEmpty(usedClass.Name)) continue;

                            // For each task, each configured format property that the task carries
                            // either sets its slot or clears it when empty. Properties that the
                            // task does not carry leave the slot untouched.
                            void ApplyTasks(List<NPOTransferClass> tasks)
                            {
                                if (tasks == null) return;
                                foreach (NPOTransferClass task in tasks)
                                {
                                    if (task == null || task.Properties == null) continue;
                                    int rid = (int)task.PlantObjectId.RowId;
                                    foreach (AssignTagPropertiesConfig.UsedProperty up in usedClass.Properties)
                                    {
                                        if (up == null) continue;
                                        string propertyAT = up.AdditionalTagFormat;
                                        string propName = up.Name;
                                        if (string.IsNullOrEmpty(propertyAT) || string.IsNullOrEmpty(propName)) continue;
                                        if (!task.Properties.TryGetValue(propName, out object v)) continue;
                                        string valStr = v?.ToString();
                                        if (string.IsNullOrEmpty(valStr)) { Clear(rid, propertyAT); continue; }
                                        Set(rid, propertyAT, valStr, task.PlantObjectId);
                                    }
                                }
                            }

                            // Add tasks run before change tasks, so a change to the same row and
                            // slot overwrites the added value.
                            try { ApplyTasks(npoUtils.GetRelatedTaskObjectIds(NPOTaskAction.OBJ_ADD, acpDb, usedClass.Name, null, null, DataViewObjectType.All)); }
                            catch (Exception ex) { Log.Warn("NPO Add scan " + usedClass.Name + ": " + ex.Message); }
                            try { ApplyTasks(npoUtils.GetRelatedTaskObjectIds(NPOTaskAction.OBJ_CHANGE, acpDb, usedClass.Name, null, null, DataViewObjectType.All)); }
                            catch (Exception ex) { Log.Warn("NPO Change scan " + usedClass.Name + ": " + ex.Message); }
                            try
                            {
                                // Remove tasks run last, so they mask any value that the add or
                                // change tasks set for the row.
                                List<NPOTransferClass> rems = npoUtils.GetRelatedTaskObjectIds(NPOTaskAction.OBJ_REMOVE, acpDb, usedClass.Name, null, null, DataViewObjectType.All);
                                if (rems != null)
                                {
                                    foreach (NPOTransferClass rt in rems)
                                    {
                                        if (rt == null) continue;
                                        PlantObjectId tid = rt.PlantObjectId;
                                        int tidExt = (int)tid.RowId;
                                        // Wipe primary + every additional-format slot so remove masks the row.
                                        Clear(tidExt, PrimarySlotKey);
                                        foreach (AssignTagPropertiesConfig.UsedProperty up in usedClass.Properties)
                                        {
                                            if (up == null) continue;
                                            string pAT = up.AdditionalTagFormat;
                                            if (!string.IsNullOrEmpty(pAT)) Clear(tidExt, pAT);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { Log.Warn("NPO Remove scan " + usedClass.Name + ": " + ex.Message); }
                        }
                    }
                }
                catch (Exception ex) { Log.Warn("BuildEffectiveTagMap NPO XML: " + ex.Message); }
            }

            // Invert the (row, slot) → value map into value → (row, slot) list.
            Dictionary<string, List<(PlantObjectId RowId, string Value)>> buf =
                new Dictionary<string, List<(PlantObjectId RowId, string Value)>>(StringComparer.Ordinal);
            // Every non-empty value becomes a bucket of (object id, slot) pairs, compared
            // ordinally and case-sensitively. Example: row 5's primary "P-1" and row 9's F2 slot
            // "P-1" share one bucket.
            foreach (KeyValuePair<int, Dictionary<string, (string TagValue, PlantObjectId RowId)>> rs in byRowSlot)
            {
                foreach (KeyValuePair<string, (string TagValue, PlantObjectId RowId)> se in rs.Value)
                {
                    string val = se.Value.TagValue;
                    PlantObjectId id = se.Value.RowId;
                    string slot = se.Key;
                    if (!string.IsNullOrEmpty(val))
                    {
                        if (!buf.TryGetValue(val, out List<(PlantObjectId, string)> bucket))
                        {
                            bucket = new List<(PlantObjectId, string)>();
                            buf[val] = bucket;
                        }
                        bucket.Add((id, slot));
                    }
                }
            }
            // The field is assigned only after all steps, so readers never see a half-built map.
            _effectiveTagMap = buf;
        }

        /// <summary>
        /// Resolves the tag-format anchor class for a (className, formatName) pair:
        /// walks the BaseClass chain and returns the last ancestor whose
        /// TagFormatName matches; returns className when no ancestor shares it.
        /// </summary>
        public string GetTagFormatAnchorClass(string className, string tagFormatName)
        {
            // Example: Pump (format F) derives from Equipment (F), which derives from Asset (G).
            // (Pump, F) returns Equipment. The leaf's own format is not compared, and names
            // compare ordinally. Empty arguments, an unknown class or an exception return
            // className.
            if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(tagFormatName)) return className;
            try
            {
                IClassDefinition cur = _ppm?.Database?.GetClassDefinition(className);
                if (cur == null) return className;
                IClassDefinition anchor = cur;
                while (cur.BaseClass != null && string.Equals(cur.BaseClass.TagFormatName, tagFormatName, StringComparison.Ordinal))
                {
                    cur = cur.BaseClass;
                    anchor = cur;
                }
                // A null anchor name falls back to className.
                return anchor.Name ?? className;
            }
            catch (Exception ex) { Log.Warn($"GetTagFormatAnchorClass({className}, {tagFormatName}): {ex.Message}"); return className; }
        }

        /// <summary>
        /// Builds a regex for a tag format with a numeric capture group at
        /// <paramref name="partIndex"/>; other parts are matched literally when
        /// their property value is known, otherwise via lazy wildcards.
        /// Returns null when no part matched partIndex.
        /// </summary>
        private static string BuildFormatPatternRegex(TagFormat format, int partIndex, IReadOnlyDictionary<string, string> otherPartValues, out int captureGroup)
        {
            // Example: parts Area (ObjectProperty "Area", separator "-"), Code (ObjectProperty
            // "Code", separator "-") and Number, with partIndex 2 and values {Area: "100"}.
            // Assuming Area renders "100" unchanged, the pattern is "^100-.*?-(\d+)$" with
            // captureGroup 1.
            captureGroup = 0;
            if (format?.Parts == null) return null;

            StringBuilder sb = new StringBuilder();
            sb.Append('^');
            int captureCount = 0;
            for (int i = 0; i < format.Parts.Count; i++)
            {
                TagPart part = format.Parts[i];
                // Null parts are skipped together with their separators.
                if (part == null) continue;
                if (i == partIndex)
                {
                    captureCount++;
                    // Only one index can equal partIndex, so the group number is always 1 when
                    // found.
                    captureGroup = captureCount;
                    sb.Append("(\\d+)");
                }
                else
                {
                    // Prefer the actual property value if provided; fall
                    // back to a wildcard so the regex still matches.
                    string literal = null;
                    // Only ObjectProperty and Static parts can become literals, and only when the
                    // map holds a non-empty value under the part's Property.
                    if (part.TagPartType == TagPartType.ObjectProperty || part.TagPartType == TagPartType.Static)
                    {
                        if (otherPartValues != null && !string.IsNullOrEmpty(part.Property))
                            otherPartValues.TryGetValue(part.Property, out literal);
                    }
                    if (!string.IsNullOrEmpty(literal))
                    {
                        string renderedLiteral = part.GenerateFormattedValue(literal) ?? literal;
                        sb.Append(Regex.Escape(renderedLiteral));
                    }
                    else
                    {
                        sb.Append(".*?");
                    }
                }
                // Separators are escaped and never appended after the last part.
                if (i < format.Parts.Count - 1 && !string.IsNullOrEmpty(part.Separator))
                    sb.Append(Regex.Escape(part.Separator));
            }
            sb.Append('$');

            // A partIndex outside the parts, or pointing at a null part, yields null. Callers must
            // treat that as no pattern.
            if (captureGroup == 0) return null;
            return sb.ToString();
        }

        // ================================================================
        //  Auto-gen counter — not provided by PDM.
        // ================================================================
        public bool TryGetAutogenCounter(string counterName, bool drawingScoped, out int lastUsed, out int increment)
        {
            lastUsed = 0; increment = 0;
            return false;
        }

        public void AdvanceAutogenCounter(string counterName, bool drawingScoped, int lastUsed)
        {
        }

        public List<string> GetAvailablePropertiesForEditMode(List<string> currentAdditionalPropertyNames)
        {
            // Edit mode offers no extra properties, and SaveAdditionalPropertyNames does nothing.
            return new List<string>();
        }

        public void SaveAdditionalPropertyNames(List<string> propertyNames)
        {
        }

        // ================================================================
        //  Batched property writer: all property values and the primary
        //  Tag land in one SetNewDataBatch call. Empty primaryTagValue ->
        //  skip Tag.
        // ================================================================
        public void SetPropertyValuesBatch(Dictionary<string, string> values, string primaryTagValue)
        {
            // With nothing to write, the method returns before touching the tag manager.
            if ((values == null || values.Count == 0) && string.IsNullOrEmpty(primaryTagValue)) return;
            try
            {
                // If the tag manager marks this object as being tag-edited, that mark is cleared
                // before anything is written.
                if (_ppm?.TagManager != null && _ppm.TagManager.CurrentlyTagEditedObject == _objectId)
                    _ppm.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;
                List<ObjectPropertyChangeData> changeBuffer = new List<ObjectPropertyChangeData>();
                List<ObjectPropertyPair> otherPropPairs = new List<ObjectPropertyPair>();

                if (values != null)
                {
                    foreach (KeyValuePair<string, string> kv in values)
                    {
                        // Each value becomes a JOB-source change, with null written as an empty
                        // string. Example: {A:"1", B:null} with primary "P-1" gives [A="1", B="",
                        // Tag="P-1" linked to A and B].
                        changeBuffer.Add(new ObjectPropertyChangeData(
                            _objectId,
                            kv.Key,
                            kv.Value ?? string.Empty,
                            DataCacheLibrary.ChangeSource.JOB,
                            null));
                        otherPropPairs.Add(new ObjectPropertyPair(_objectId, kv.Key));
                    }
                }

                // Tag is appended last, with TAG source. An empty primaryTagValue leaves Tag
                // untouched.
                if (!string.IsNullOrEmpty(primaryTagValue))
                {
                    // The Tag write carries the other written properties as linked properties.
                    ObjectPropertyChangeData childData = new ObjectPropertyChangeData(
                        _objectId,
                        "Tag",
                        primaryTagValue,
                        DataCacheLibrary.ChangeSource.TAG,
                        otherPropPairs.Count > 0 ? otherPropPairs : null);
                    changeBuffer.Add(childData);
                }

                // All changes go out in one call. No linking object is passed.
                _ppm.ChangesManager.SetNewDataBatch(changeBuffer, PlantObjectId.Null);
            }
            catch (Exception ex) { Log.Error("SetPropertyValuesBatch: " + ex.Message, ex); }
        }

        /// <summary>
        /// Batched writer for mixed local and related-class property writes
        /// plus the primary Tag, in one SetNewDataBatch call. Related-class
        /// writes without a resolvable related object are skipped.
        /// </summary>
        public void SetPropertyValuesBatch(IReadOnlyList<TagFormatPropertyWrite> writes, string primaryTagValue)
        {
            // Writes may target related objects. Entries that are null or have no property name
            // are skipped silently.
            if ((writes == null || writes.Count == 0) && string.IsNullOrEmpty(primaryTagValue)) return;
            try
            {
                if (_ppm?.TagManager != null && _ppm.TagManager.CurrentlyTagEditedObject == _objectId)
                    _ppm.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;
                List<ObjectPropertyChangeData> changeBuffer = new List<ObjectPropertyChangeData>();
                List<ObjectPropertyPair> otherPropPairs = new List<ObjectPropertyPair>();
                if (writes != null)
                {
                    foreach (TagFormatPropertyWrite w in writes)
                    {
                        if (w == null || string.IsNullOrEmpty(w.PropertyName)) continue;
                        PlantObjectId target;
                        if (string.IsNullOrEmpty(w.RelatedClassName)) target = _objectId;
                        else
                        {
                            target = ResolveRelated(w.RelatedClassName);
                            // An unresolvable related class drops just that write. The remaining
                            // writes and the Tag still go through.
                            if (target.IsNull) { Log.Warn($"SetPropertyValuesBatch skipped {w.RelatedClassName}.{w.PropertyName} — no related instance."); continue; }
                        }
                        changeBuffer.Add(new ObjectPropertyChangeData(target,
                            w.PropertyName,
                            w.Value ?? string.Empty,
                            DataCacheLibrary.ChangeSource.JOB,
                            null));
                        // The Tag change is linked to every written pair, including pairs on
                        // related objects.
                        otherPropPairs.Add(new ObjectPropertyPair(target, w.PropertyName));
                    }
                }
                if (!string.IsNullOrEmpty(primaryTagValue))
                {
                    ObjectPropertyChangeData childData = new ObjectPropertyChangeData(
                        _objectId,
                        "Tag",
                        primaryTagValue,
                        DataCacheLibrary.ChangeSource.TAG,
                        otherPropPairs.Count > 0 ? otherPropPairs : null);
                    changeBuffer.Add(childData);
                }
                // When every write was skipped and no Tag was given, nothing is sent.
                if (changeBuffer.Count == 0) return;
                // Unlike the dictionary overload, this overload sets the changes manager's
                // one-shot SkipForceSyncPropagationOnce flag just before the batch.
                _ppm.ChangesManager.SkipForceSyncPropagationOnce = true;
                _ppm.ChangesManager.SetNewDataBatch(changeBuffer, PlantObjectId.Null);
            }
            catch (Exception ex) { Log.Error("SetPropertyValuesBatch(writes): " + ex.Message, ex); }
        }

        // ================================================================
        //  Single-property write.
        // ================================================================
        public void SetPropertyValue(string propertyName, string value)
        {
            // A null related class makes this a write to the edited object.
            SetPropertyValue(propertyName, value, null);
        }

        /// <summary>
        /// Related-class-scoped write. When <paramref name="relatedClassName"/> is provided but
        /// no related object can be resolved, the write is skipped.
        /// </summary>
        public void SetPropertyValue(string propertyName, string value, string relatedClassName)
        {
            try
            {
                if (_ppm?.TagManager != null && _ppm.TagManager.CurrentlyTagEditedObject == _objectId)
                    _ppm.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;

                // Defaults to the edited object. A non-empty related class replaces it with the
                // resolved related object.
                PlantObjectId target = _objectId;
                if (!string.IsNullOrEmpty(relatedClassName))
                {
                    target = ResolveRelated(relatedClassName);
                    if (target.IsNull)
                    {
                        Log.Warn($"SetPropertyValue({propertyName}, {value}, related={relatedClassName}): no related instance, skipping");
                        return;
                    }
                }

                // A single JOB-source write with no linked properties. A null value is written as
                // an empty string.
                _ppm.ChangesManager.SetNewData(target, propertyName, value ?? string.Empty, DataCacheLibrary.ChangeSource.JOB, null);
            }
            catch (Exception ex) { Log.Error($"SetPropertyValue({propertyName}, {value}, related={relatedClassName}): {ex.Message}", ex); }
        }

        /// <summary>
        /// Annotations are not applied by this provider.
        /// </summary>
        public void ApplyAnnotation(string annotationStyleName)
        {
        }

        // ================================================================
        //  Picker project type: P3D for 3D project parts, PnId otherwise.
        // ================================================================
        public PickerProjectType ProjectType
        {
            get
            {
                // A null manager reports PnId.
                if (_ppm == null) return PickerProjectType.PnId;
                return _ppm.PartType == ProjectPartType.P3d ? PickerProjectType.P3d : PickerProjectType.PnId;
            }
        }

        // Picker mutations between Begin and Commit/Rollback land in this session.
        private PickerSession _pickerSession;

        /// <summary>
        /// Any earlier session's staged changes are discarded without being applied.
        /// </summary>
        public void BeginPickerSession()
        {
            // Fresh session each invocation; any prior session is replaced.
            _pickerSession = new PickerSession();
        }

        /// <summary>
        /// End-of-session pass: apply the accumulated picker state to the
        /// configuration and save it when it has changes. Collaboration
        /// projects check the settings zip out for the save and back in after.
        /// </summary>
        public void CommitPickerSession()
        {
            // Applies staged states, then formats, related entries and class orders to the
            // in-memory configuration, then saves when HasChanges is true. Orders run after
            // states, so entries that ApplyStateToConfig just created are reordered too. The
            // session is cleared on every path.
            if (_pickerSession == null)
            {
                Log.Debug("CommitPickerSession: session is null, nothing to commit.");
                return;
            }
            Log.Debug($"CommitPickerSession: States={_pickerSession.States.Count} Formats={_pickerSession.Formats.Count} RelatedStates={_pickerSession.RelatedStates.Count} RelatedFormats={_pickerSession.RelatedFormats.Count} ClassOrder=[{string.Join(",", _pickerSession.ClassOrder.Keys.Select(k => k.Class + (string.IsNullOrEmpty(k.RelatedClass) ? "" : ":" + k.RelatedClass)))}]");
            try
            {
                AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                // A missing configuration aborts, and the finally block still drops the session,
                // so its staged changes are lost.
                if (config == null) { Log.Debug("CommitPickerSession: config is null, aborting."); return; }
                foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop), PickerPropertyState> kv in _pickerSession.States)
                {
                    (PickerProjectType pt, string cls, string prop) = kv.Key;
                    Log.Debug($"CommitPickerSession: ApplyStateToConfig pt={pt} cls={cls} prop={prop} state={kv.Value}");
                    // Creates the class and property entries when missing.
                    ApplyStateToConfig(config, pt, cls, prop, kv.Value);
                }
                foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop), string> kv in _pickerSession.Formats)
                {
                    (PickerProjectType pt, string cls, string prop) = kv.Key;
                    Log.Debug($"CommitPickerSession: ApplyTagFormatToConfig pt={pt} cls={cls} prop={prop} format='{kv.Value}'");
                    // An empty staged format clears the entry's AdditionalTagFormat to null.
                    ApplyTagFormatToConfig(config, pt, cls, prop, kv.Value);
                }
                if (_pickerSession.RelatedStates.Count > 0 || _pickerSession.RelatedFormats.Count > 0)
                {
                    // The union of both key sets applies an entry once, even when only its state
                    // or only its format was staged. The missing half is passed as a null state or
                    // as formatExplicit false.
                    HashSet<(PickerProjectType Pt, string Class, string Prop, string Related)> seen =
                        new HashSet<(PickerProjectType, string, string, string)>();
                    foreach ((PickerProjectType, string, string, string) key in _pickerSession.RelatedStates.Keys)
                        seen.Add(key);
                    foreach ((PickerProjectType, string, string, string) key in _pickerSession.RelatedFormats.Keys)
                        seen.Add(key);
                    foreach ((PickerProjectType pei, string cls, string prop, string related) in seen)
                    {
                        PickerPropertyState? state = null;
                        if (_pickerSession.RelatedStates.TryGetValue((pei, cls, prop, related), out PickerPropertyState sv)) state = sv;
                        bool formatExplicit = _pickerSession.RelatedFormats.TryGetValue((pei, cls, prop, related), out string fv);
                        ApplyRelatedEntryToConfig(cls, prop, related, pei, state, fv, formatExplicit);
                    }
                }
                foreach (KeyValuePair<(PickerProjectType Pt, string Class, string RelatedClass), List<string>> kv in _pickerSession.ClassOrder)
                {
                    (PickerProjectType pt, string cls, string related) = kv.Key;
                    Log.Debug($"CommitPickerSession: ApplyClassOrderToConfig(cls={cls}, related={related}, order=[{string.Join(",", kv.Value)}])");
                    // Each order is applied to its own class entry. Related orders only reorder
                    // that related class's entries.
                    ApplyClassOrderToConfig(config, pt, cls, related, kv.Value);
                    // Direct-class orders are also written to every configured descendant class.
                    if (string.IsNullOrEmpty(related))
                    {
                        // Direct-class orders also reach every descendant that already has a
                        // configuration entry. No descendant entries are created here.
                        PropagateClassOrderToDescendants(config, pt, cls, kv.Value);
                    }
                }
                // An unchanged configuration skips the save and all collaboration work.
                bool hasChanges = config.HasChanges();
                Log.Debug($"CommitPickerSession: HasChanges={hasChanges}");
                if (!hasChanges)
                {
                    Log.Debug("CommitPickerSession: no changes, skipping Save and zip checkout/checkin.");
                    return;
                }

                // Collaboration projects need the settings zip checked out for the save.
                ICollaborationUtils collab = SettingsManager.Instance?.CollaborationUtils;
                // Only collaboration projects need the login and the zip checkout before saving.
                bool zipAvailable = collab != null && collab.IsCollaborationProject();
                bool zipCheckedOut = false;
                if (zipAvailable)
                {
                    try
                    {
                        collab.Start(Manager.Instance.Settings.AutoCADVersion);
                        // A failed login returns without saving. The in-memory configuration keeps
                        // the applied changes, while the session is still cleared.
                        if (!collab.EnsureProjectLoggedIn())
                        {
                            Log.Warn("CommitPickerSession: cloud project login failed or was cancelled; aborting save.");
                            return;
                        }
                        // If the zip cannot be checked out, the save is aborted.
                        zipCheckedOut = SettingsManager.Instance.OpenZipFile();
                        if (!zipCheckedOut)
                        {
                            Log.Warn("CommitPickerSession: zip not available for checkout; aborting save.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("CommitPickerSession: failed to start collaboration console / open zip: " + ex.Message, ex);
                        return;
                    }
                }

                try
                {
                    Log.Debug("CommitPickerSession: calling config.Save(forceSave:false)...");
                    config.Save(false);
                    Log.Debug("CommitPickerSession: config.Save() returned.");
                }
                finally
                {
                    // The zip is closed only when it was opened, even if Save throws. The
                    // exception then reaches the outer catch.
                    if (zipCheckedOut)
                    {
                        // Always check the zip back in, success or failure.
                        SettingsManager.Instance.CloseZipFile();
                    }
                }
            }
            catch (Exception ex) { Log.Error("CommitPickerSession: " + ex.Message, ex); }
            finally { _pickerSession = null; }
        }

        /// <summary>
        /// Drop the picker session without applying any of its accumulated changes.
        /// </summary>
        public void RollbackPickerSession()
        {
            // Setters only write to the session, so discarding it leaves the configuration
            // untouched.
            _pickerSession = null;
        }

        public IReadOnlyList<PickerClassNode> GetPickerClassTree(PickerProjectType projectType)
        {
            // The nodes are the root class's direct derived classes. The root itself is not a
            // node. The other project type or a missing root gives an empty list.
            List<PickerClassNode> roots = new List<PickerClassNode>();
            try
            {
                if (projectType != ProjectType) return roots;
                IClassDefinition def = _ppm?.Database?.GetRootClassDefinition();
                if (def == null) return roots;
                foreach (IClassDefinition child in def.GetDerivedClasses())
                    roots.Add(BuildPickerClassNode(child));
            }
            catch (Exception ex) { Log.Error($"GetPickerClassTree({projectType}): {ex.Message}", ex); }
            return roots;
        }

        private static PickerClassNode BuildPickerClassNode(IClassDefinition cls)
        {
            // Builds the whole subtree recursively. The display name is the localized name, or the
            // class name when that is null.
            List<PickerClassNode> children = new List<PickerClassNode>();
            foreach (IClassDefinition child in cls.GetDerivedClasses())
                children.Add(BuildPickerClassNode(child));
            return new PickerClassNode
            {
                Name = cls.Name,
                DisplayName = cls.LocalizedDisplayName ?? cls.Name,
                Children = children
            };
        }

        public PickerClassNode GetPickerClassSubtree(string className, PickerProjectType projectType)
        {
            // Returns null for an empty name, the other project type or an unknown class.
            if (string.IsNullOrEmpty(className)) return null;
            if (projectType != ProjectType) return null;
            try
            {
                IClassDefinition def = _ppm?.Database?.GetClassDefinition(className);
                return def == null ? null : BuildPickerClassNode(def);
            }
            catch (Exception ex) { Log.Error($"GetPickerClassSubtree({className}, {projectType}): {ex.Message}", ex); return null; }
        }

        public IReadOnlyList<string> GetRelatedClassNames(string leafClassName, PickerProjectType projectType)
        {
            // Finds relationship types with the class or an ancestor on one side and a class
            // outside that chain on the other, in either direction. Example: with Owner Equipment
            // and Owned Nozzle, Pump (derived from Equipment) yields Nozzle. A mapping with both
            // sides in the chain is skipped.
            List<string> results = new List<string>();
            if (string.IsNullOrEmpty(leafClassName)) return results;
            if (projectType != ProjectType) return results;
            try
            {
                IDatabase_ db = _ppm?.Database;
                // Missing relationship data gives an empty list. The result order follows set
                // enumeration and is not sorted.
                if (db?.ACPDatabase?.RelationshipTypes?.RelationshipTypes == null) return results;
                HashSet<string> selfAndAncestors = new HashSet<string>(StringComparer.Ordinal);
                for (IClassDefinition c = db.GetClassDefinition(leafClassName); c != null; c = c.BaseClass)
                    selfAndAncestors.Add(c.Name);
                HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
                foreach (ACPRelationshipType mapping in db.ACPDatabase.RelationshipTypes.RelationshipTypes)
                {
                    if (mapping == null) continue;
                    // Forward: leaf is the owner; the related class is owned.
                    if (!string.IsNullOrEmpty(mapping.Owner) && selfAndAncestors.Contains(mapping.Owner)
                        && !string.IsNullOrEmpty(mapping.Owned) && !selfAndAncestors.Contains(mapping.Owned))
                    {
                        seen.Add(mapping.Owned);
                    }
                    // Reverse: leaf is owned; the related class is the owner.
                    if (!string.IsNullOrEmpty(mapping.Owned) && selfAndAncestors.Contains(mapping.Owned)
                        && !string.IsNullOrEmpty(mapping.Owner) && !selfAndAncestors.Contains(mapping.Owner))
                    {
                        seen.Add(mapping.Owner);
                    }
                }
                results.AddRange(seen);
            }
            catch (Exception ex) { Log.Error($"GetRelatedClassNames({leafClassName}, {projectType}): {ex.Message}", ex); }
            return results;
        }

        public IReadOnlyList<PickerPropertyDescriptor> GetPickerPropertiesForClass(string className, PickerProjectType projectType)
        {
            // Lists all properties, inherited ones included and flagged. An empty display name
            // falls back to the name.
            List<PickerPropertyDescriptor> results = new List<PickerPropertyDescriptor>();
            try
            {
                if (projectType != ProjectType) return results;
                IClassDefinition def = _ppm?.Database?.GetClassDefinition(className);
                if (def == null) return results;
                foreach (IClassPropertyDefinition propDef in def.AllProperties)
                {
                    results.Add(new PickerPropertyDescriptor
                    {
                        Name = propDef.Name,
                        DisplayName = string.IsNullOrEmpty(propDef.DisplayName) ? propDef.Name : propDef.DisplayName,
                        IsInherited = propDef.IsInherited
                    });
                }
            }
            catch (Exception ex) { Log.Error($"GetPickerPropertiesForClass({className}, {projectType}): {ex.Message}", ex); }
            return results;
        }

        public PickerPropertyState GetPickerPropertyState(string className, string propertyName, PickerProjectType projectType, string relatedClassName = null)
        {
            // Related entries are read from the session first and then from the config entry that
            // FindRelatedUsedProperty finds.
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                if (_pickerSession != null && _pickerSession.RelatedStates.TryGetValue((projectType, className, propertyName, relatedClassName), out PickerPropertyState state))
                    return state;
                return GetRelatedEntryStateFromConfig(className, propertyName, relatedClassName, projectType);
            }
            // Session-first read; the configuration is the fallback for
            // properties not yet touched this session.
            if (_pickerSession != null && _pickerSession.States.TryGetValue((projectType, className, propertyName), out PickerPropertyState sessionState))
                return sessionState;
            try
            {
                AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                // No configuration means None.
                if (config == null) return PickerPropertyState.None;
                List<AssignTagPropertiesConfig.UsedClass> list =
                    projectType == PickerProjectType.P3d ? config.P3dClasses : config.PnIdClasses;
                if (list == null) return PickerPropertyState.None;
                foreach (AssignTagPropertiesConfig.UsedClass uc in list)
                {
                    // Only the exact class is consulted here, not its ancestors.
                    if (uc.Name != className) continue;
                    foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                    {
                        if (up.Name != propertyName) continue;
                        // Only the local-property entry (RelatedClass empty) carries the picker state.
                        if (!string.IsNullOrEmpty(up.RelatedClass)) continue;
                        // The first local entry for the property decides.
                        return ToPickerState(up.State);
                    }
                }
            }
            catch (Exception ex) { Log.Error($"GetPickerPropertyState({className}, {propertyName}): {ex.Message}", ex); }
            return PickerPropertyState.None;
        }

        public void SetPickerPropertyState(string className, string propertyName, PickerPropertyState state, PickerProjectType projectType, bool propagateToDescendants, string relatedClassName = null)
        {
            // Every UI gesture goes to the session; persistence happens only
            // at CommitPickerSession.
            EnsurePickerSession();
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                // Related states are stored as given and never propagate to descendants.
                _pickerSession.RelatedStates[(projectType, className, propertyName, relatedClassName)] = state;
                return;
            }
            _pickerSession.States[(projectType, className, propertyName)] = state;
            if (!propagateToDescendants) return;

            // Descendants get UsedIfMoreThanOneClass for Used, None otherwise;
            // descendants already Used are left alone.
            try
            {
                // Propagation runs only for this provider's project type.
                if (projectType != ProjectType) return;
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                if (cls == null) return;
                // Used makes descendants UsedIfMoreThanOneClass, and any other state makes them
                // None. Example: Base.A=Used with Derived.A at None gives
                // Derived.A=UsedIfMoreThanOneClass.
                PickerPropertyState newState = (state == PickerPropertyState.Used) ? PickerPropertyState.UsedIfMoreThanOneClass : PickerPropertyState.None;
                foreach (IClassDefinition desc in EnumerateDescendants(cls))
                {
                    // The current state is read session-first, so a descendant made Used earlier
                    // in the session is kept.
                    PickerPropertyState cur = GetPickerPropertyState(desc.Name, propertyName, projectType);
                    if (cur == PickerPropertyState.Used) continue;
                    _pickerSession.States[(projectType, desc.Name, propertyName)] = newState;
                }
            }
            catch (Exception ex) { Log.Error($"SetPickerPropertyState propagate({className}, {propertyName}): {ex.Message}", ex); }
        }

        private static IEnumerable<IClassDefinition> EnumerateDescendants(IClassDefinition cls)
        {
            // Lazy depth-first pre-order: each child is yielded before its own subtree, then the
            // next child follows.
            foreach (IClassDefinition child in cls.GetDerivedClasses())
            {
                yield return child;
                foreach (IClassDefinition deeper in EnumerateDescendants(child))
                    yield return deeper;
            }
        }

        public string GetPickerPropertyAdditionalTagFormat(string className, string propertyName, PickerProjectType projectType, string relatedClassName = null)
        {
            // Related formats come from the session, where empty means cleared and returns null,
            // and otherwise from the config entry.
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                if (_pickerSession != null && _pickerSession.RelatedFormats.TryGetValue((projectType, className, propertyName, relatedClassName), out string v))
                    return string.IsNullOrEmpty(v) ? null : v;
                return GetRelatedEntryTagFormatFromConfig(className, propertyName, relatedClassName, projectType);
            }
            // Walks the class and its ancestors; at each level the session
            // entry wins over the configuration.
            try
            {
                // The format is inherited: the first level up the chain with a non-empty format
                // wins. Example: a session entry "" on Pump and config "F2" on Equipment give
                // "F2". The other project type gives null.
                if (projectType != ProjectType) return null;
                IClassDefinition leafCls = _ppm?.Database?.GetClassDefinition(className);
                if (leafCls == null) return null;
                AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                List<AssignTagPropertiesConfig.UsedClass> list =
                    projectType == PickerProjectType.P3d ? config?.P3dClasses : config?.PnIdClasses;
                for (IClassDefinition cls = leafCls; cls != null; cls = cls.BaseClass)
                {
                    // At each level, a session entry outranks the configuration.
                    if (_pickerSession != null && _pickerSession.Formats.TryGetValue((projectType, cls.Name, propertyName), out string sv))
                    {
                        if (string.IsNullOrEmpty(sv)) continue; // explicitly cleared — move to parent class
                        return sv;
                    }
                    if (list != null)
                    {
                        foreach (AssignTagPropertiesConfig.UsedClass uc in list)
                        {
                            if (uc.Name != cls.Name) continue;
                            foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                            {
                                if (up.Name != propertyName) continue;
                                if (!string.IsNullOrEmpty(up.RelatedClass)) continue;
                                // This break leaves only the property loop. The break after it
                                // then leaves the class loop, and the walk moves to the parent.
                                if (string.IsNullOrEmpty(up.AdditionalTagFormat)) break; // no format here — move up
                                return up.AdditionalTagFormat;
                            }
                            // Only the first config entry with the class's name is examined.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error($"GetPickerPropertyAdditionalTagFormat({className}, {propertyName}): {ex.Message}", ex); }
            return null;
        }

        public void SetPickerPropertyAdditionalTagFormat(string className, string propertyName, string formatName, PickerProjectType projectType, string relatedClassName = null)
        {
            // A session is created on demand. Null is stored as an empty string, which the getters
            // read as cleared.
            EnsurePickerSession();
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                _pickerSession.RelatedFormats[(projectType, className, propertyName, relatedClassName)] = formatName ?? string.Empty;
                return;
            }
            _pickerSession.Formats[(projectType, className, propertyName)] = formatName ?? string.Empty;
        }

        // ------------------------------------------------------------
        //  Related-entry helpers. Related entries carry their own state
        //  and AdditionalTagFormat.
        // ------------------------------------------------------------
        private PickerPropertyState GetRelatedEntryStateFromConfig(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt)
        {
            try
            {
                AssignTagPropertiesConfig.UsedProperty up = FindRelatedUsedProperty(containerClass, propertyName, relatedClassName, pt);
                // A missing entry reads as None.
                return up == null ? PickerPropertyState.None : ToPickerState(up.State);
            }
            catch (Exception ex) { Log.Error($"GetRelatedEntryStateFromConfig({containerClass}, {propertyName}, {relatedClassName}): {ex.Message}", ex); return PickerPropertyState.None; }
        }

        private string GetRelatedEntryTagFormatFromConfig(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt)
        {
            try
            {
                AssignTagPropertiesConfig.UsedProperty up = FindRelatedUsedProperty(containerClass, propertyName, relatedClassName, pt);
                // An empty or missing format is reported as null.
                return string.IsNullOrEmpty(up?.AdditionalTagFormat) ? null : up.AdditionalTagFormat;
            }
            catch (Exception ex) { Log.Error($"GetRelatedEntryTagFormatFromConfig({containerClass}, {propertyName}, {relatedClassName}): {ex.Message}", ex); return null; }
        }

        private static AssignTagPropertiesConfig.UsedProperty FindRelatedUsedProperty(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt)
        {
            // PnId reads PnIdClasses, and any other type reads P3dClasses. Only the first class
            // entry with the name is searched, so a later duplicate class entry is never
            // consulted.
            AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            if (config == null) return null;
            List<AssignTagPropertiesConfig.UsedClass> list = pt == PickerProjectType.PnId ? config.PnIdClasses : config.P3dClasses;
            if (list == null) return null;
            foreach (AssignTagPropertiesConfig.UsedClass uc in list)
            {
                if (!string.Equals(uc.Name, containerClass, StringComparison.Ordinal)) continue;
                // A class entry without properties yields null.
                if (uc.Properties == null) return null;
                foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                {
                    if (!string.Equals(up.Name, propertyName, StringComparison.Ordinal)) continue;
                    // Null RelatedClass values compare as empty, so a null or empty related name
                    // finds the local entry.
                    if (!string.Equals(up.RelatedClass ?? string.Empty, relatedClassName ?? string.Empty, StringComparison.Ordinal)) continue;
                    return up;
                }
                return null;
            }
            return null;
        }

        private void ApplyRelatedEntryToConfig(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt, PickerPropertyState? newState, string newTagFormat, bool formatExplicit)
        {
            try
            {
                // Creates the list, class and entry as needed. A state of None with no explicit
                // format deletes the entry. Example: None with an explicit format "F" keeps the
                // entry with State None and format F. A format alone creates an entry that starts
                // as Used.
                AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (config == null) return;
                List<AssignTagPropertiesConfig.UsedClass> list = pt == PickerProjectType.PnId ? config.PnIdClasses : config.P3dClasses;
                if (list == null)
                {
                    list = new List<AssignTagPropertiesConfig.UsedClass>();
                    // A missing list for the type is created and attached to the configuration, so
                    // later lookups find it.
                    if (pt == PickerProjectType.PnId) config.PnIdClasses = list; else config.P3dClasses = list;
                }
                AssignTagPropertiesConfig.UsedClass uc = null;
                foreach (AssignTagPropertiesConfig.UsedClass c in list)
                {
                    if (string.Equals(c.Name, containerClass, StringComparison.Ordinal)) { uc = c; break; }
                }
                if (uc == null) { uc = new AssignTagPropertiesConfig.UsedClass { Name = containerClass }; list.Add(uc); }
                if (uc.Properties == null) uc.Properties = new List<AssignTagPropertiesConfig.UsedProperty>();
                AssignTagPropertiesConfig.UsedProperty existing = null;
                foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                {
                    if (string.Equals(up.Name, propertyName, StringComparison.Ordinal)
                        && string.Equals(up.RelatedClass ?? string.Empty, relatedClassName ?? string.Empty, StringComparison.Ordinal))
                    { existing = up; break; }
                }
                // A staged None without a format removes the related entry entirely instead of
                // keeping one with State None.
                if (newState.HasValue && newState.Value == PickerPropertyState.None && !formatExplicit)
                {
                    if (existing != null) uc.Properties.Remove(existing);
                    return;
                }
                if (existing == null)
                {
                    existing = new AssignTagPropertiesConfig.UsedProperty
                    {
                        Name = propertyName,
                        RelatedClass = relatedClassName,
                        State = AssignTagPropertiesConfig.PropertyStates.Used
                    };
                    uc.Properties.Add(existing);
                }
                // An absent state leaves the existing State unchanged, or the Used default on a
                // fresh entry.
                if (newState.HasValue) existing.State = FromPickerState(newState.Value);
                // An empty explicit format is stored as null.
                if (formatExplicit) existing.AdditionalTagFormat = string.IsNullOrEmpty(newTagFormat) ? null : newTagFormat;
            }
            catch (Exception ex) { Log.Error($"ApplyRelatedEntryToConfig({containerClass}, {propertyName}, {relatedClassName}): {ex.Message}", ex); }
        }

        private static AssignTagPropertiesConfig.PropertyStates FromPickerState(PickerPropertyState s)
        {
            // Unknown picker states map to None.
            switch (s)
            {
                case PickerPropertyState.Used:                  return AssignTagPropertiesConfig.PropertyStates.Used;
                case PickerPropertyState.UsedIfMoreThanOneClass: return AssignTagPropertiesConfig.PropertyStates.UsedIfMoreThanOneClass;
                default:                                         return AssignTagPropertiesConfig.PropertyStates.None;
            }
        }

        public IReadOnlyList<string> GetPickerTagFormatNamesForClass(string className, PickerProjectType projectType)
        {
            try
            {
                // The other project type or an unknown class yields an empty list, not null.
                if (projectType != ProjectType) return new List<string>();
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                if (cls == null) return new List<string>();
                return _ppm.Database.GetTagFormatNamesForClassHierarchy(cls);
            }
            catch (Exception ex) { Log.Error($"GetPickerTagFormatNamesForClass({className}, {projectType}): {ex.Message}", ex); return new List<string>(); }
        }

        public string GetPickerClassPrimaryTagFormatName(string className, PickerProjectType projectType)
        {
            try
            {
                if (projectType != ProjectType) return null;
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                // Null for an unknown class or a class without a format.
                return cls?.TagFormatName;
            }
            catch (Exception ex) { Log.Error($"GetPickerClassPrimaryTagFormatName({className}, {projectType}): {ex.Message}", ex); return null; }
        }

        public string FindPickerPropertySelectedClass(string leafClassName, string propertyName, PickerProjectType projectType)
        {
            // Finds the nearest class, from the leaf upward, whose state is exactly Used. Example:
            // Derived.A=UsedIfMoreThanOneClass and Base.A=Used give Base. With no match, the leaf
            // name is returned.
            if (string.IsNullOrEmpty(leafClassName) || string.IsNullOrEmpty(propertyName)) return leafClassName;
            try
            {
                if (projectType != ProjectType) return leafClassName;
                for (IClassDefinition c = _ppm?.Database?.GetClassDefinition(leafClassName); c != null; c = c.BaseClass)
                {
                    if (GetPickerPropertyState(c.Name, propertyName, projectType) == PickerPropertyState.Used)
                        return c.Name;
                }
            }
            catch (Exception ex) { Log.Error($"FindPickerPropertySelectedClass({leafClassName}, {propertyName}): {ex.Message}", ex); }
            return leafClassName;
        }

        public IReadOnlyList<string> GetPickerClassPropertyOrder(string className, PickerProjectType projectType, string relatedClassName = null)
        {
            // Builds the selected names class by class, XML first and then session states, and
            // finally applies the session order recorded for exactly this class. An empty class
            // name yields an empty list.
            if (string.IsNullOrEmpty(className)) return new List<string>();
            string relatedNorm = relatedClassName ?? string.Empty;
            bool isRelated = !string.IsNullOrEmpty(relatedNorm);
            List<string> selected = new List<string>();
            HashSet<string> selectedSet = new HashSet<string>(StringComparer.Ordinal);
            // Leaf first, then ancestors.
            List<string> hierarchyRootToLeaf = new List<string>();
            HashSet<string> hierarchySelf = new HashSet<string>(StringComparer.Ordinal);
            // A related list uses only the given class, without its ancestors.
            if (isRelated)
            {
                hierarchyRootToLeaf.Add(className);
                hierarchySelf.Add(className);
            }
            else
            {
                try
                {
                    if (projectType == ProjectType)
                    {
                        for (IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className); cls != null; cls = cls.BaseClass)
                            if (hierarchySelf.Add(cls.Name)) hierarchyRootToLeaf.Add(cls.Name);
                    }
                }
                catch { }
                // If the chain could not be read, or the project type differs, the class alone
                // stands in.
                if (hierarchyRootToLeaf.Count == 0) hierarchyRootToLeaf.Add(className);
            }
            AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            List<AssignTagPropertiesConfig.UsedClass> configList = projectType == PickerProjectType.P3d ? config?.P3dClasses : config?.PnIdClasses;
            foreach (string cls in hierarchyRootToLeaf)
            {
                if (configList != null)
                {
                    foreach (AssignTagPropertiesConfig.UsedClass uc in configList)
                    {
                        // Only the first config entry with the class's name counts. The break
                        // after the loop ends the search.
                        if (uc.Name != cls) continue;
                        // Only entries of the requested related class (empty for local properties).
                        foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                        {
                            if (!string.Equals(up.RelatedClass ?? string.Empty, relatedNorm, StringComparison.Ordinal)) continue;
                            if (up.State != AssignTagPropertiesConfig.PropertyStates.Used && up.State != AssignTagPropertiesConfig.PropertyStates.UsedIfMoreThanOneClass) continue;
                            if (selectedSet.Add(up.Name)) selected.Add(up.Name);
                        }
                        break;
                    }
                }
                // Session states are applied after each class's XML. So an ancestor's XML can
                // re-add a name that the leaf's session removed: leaf XML A, then leaf session
                // A=None, then base XML A ends with A selected.
                if (_pickerSession != null)
                {
                    if (isRelated)
                    {
                        foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop, string RelatedClass), PickerPropertyState> kv in _pickerSession.RelatedStates)
                        {
                            if (kv.Key.Pt != projectType) continue;
                            if (!string.Equals(kv.Key.Class, cls, StringComparison.Ordinal)) continue;
                            if (!string.Equals(kv.Key.RelatedClass, relatedNorm, StringComparison.Ordinal)) continue;
                            string pn = kv.Key.Prop;
                            if (kv.Value == PickerPropertyState.Used || kv.Value == PickerPropertyState.UsedIfMoreThanOneClass)
                            { if (selectedSet.Add(pn)) selected.Add(pn); }
                            else
                            { if (selectedSet.Remove(pn)) selected.Remove(pn); }
                        }
                        // Related lists skip the local session states.
                        continue;
                    }
                    foreach (KeyValuePair<(PickerProjectType Pt, string Class, string Prop), PickerPropertyState> kv in _pickerSession.States)
                    {
                        if (kv.Key.Pt != projectType) continue;
                        if (!string.Equals(kv.Key.Class, cls, StringComparison.Ordinal)) continue;
                        string pn = kv.Key.Prop;
                        if (kv.Value == PickerPropertyState.Used || kv.Value == PickerPropertyState.UsedIfMoreThanOneClass)
                        {
                            if (selectedSet.Add(pn)) selected.Add(pn);
                        }
                        else
                        {
                            if (selectedSet.Remove(pn)) selected.Remove(pn);
                        }
                    }
                }
            }
            // Only the order stored for this exact class and related class is used. Ancestors'
            // orders are not.
            if (_pickerSession != null && _pickerSession.ClassOrder.TryGetValue((projectType, className, relatedNorm), out List<string> orderList))
            {
                // Only entries that are still selected keep their session order.
                List<string> filtered = new List<string>(selected.Count);
                // Example: selected [A, B, C] with order [C, X, A] gives [C, A, B]. X is dropped
                // because it is not selected.
                foreach (string pn in orderList)
                {
                    if (selectedSet.Contains(pn)) filtered.Add(pn);
                }
                foreach (string n in selected)
                {
                    if (!filtered.Contains(n)) filtered.Add(n);
                }
                selected = filtered;
            }
            return selected;
        }

        // Writes the same desired order to every configured descendant class
        // of rootClassName.
        private void PropagateClassOrderToDescendants(AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string rootClassName, List<string> desiredOrder)
        {
            try
            {
                // Only descendants that already have a configuration entry are touched, and none
                // are created. Example: current [A, R1(related), B, C] with desired [C, A] gives
                // [C, A, R1, B].
                if (pt != ProjectType) return;
                IClassDefinition root = _ppm?.Database?.GetClassDefinition(rootClassName);
                if (root == null) return;
                List<AssignTagPropertiesConfig.UsedClass> list = GetListForType(config, pt);
                if (list == null) return;
                foreach (IClassDefinition desc in EnumerateDescendants(root))
                {
                    AssignTagPropertiesConfig.UsedClass descUC = null;
                    foreach (AssignTagPropertiesConfig.UsedClass c in list)
                    {
                        if (c.Name == desc.Name) { descUC = c; break; }
                    }
                    if (descUC == null) continue;
                    // Copied, so the original list can be replaced without affecting the
                    // enumeration.
                    List<AssignTagPropertiesConfig.UsedProperty> current = new List<AssignTagPropertiesConfig.UsedProperty>(descUC.Properties);
                    // Existing entries are reordered, never recreated.
                    Dictionary<string, AssignTagPropertiesConfig.UsedProperty> existingByName = new Dictionary<string, AssignTagPropertiesConfig.UsedProperty>(StringComparer.Ordinal);
                    foreach (AssignTagPropertiesConfig.UsedProperty up in current)
                    {
                        // Only local entries are placed by the desired order. When a local name is
                        // duplicated, later duplicates are dropped from the reordered list.
                        if (string.IsNullOrEmpty(up.RelatedClass) && !existingByName.ContainsKey(up.Name)) existingByName.Add(up.Name, up);
                    }
                    List<AssignTagPropertiesConfig.UsedProperty> reordered = new List<AssignTagPropertiesConfig.UsedProperty>(current.Count);
                    foreach (string pn in desiredOrder)
                    {
                        AssignTagPropertiesConfig.UsedProperty hit;
                        if (existingByName.TryGetValue(pn, out hit)) { reordered.Add(hit); existingByName.Remove(pn); }
                    }
                    foreach (AssignTagPropertiesConfig.UsedProperty up in current)
                    {
                        // Related entries and unordered local entries keep their relative order
                        // behind the desired ones.
                        if (!string.IsNullOrEmpty(up.RelatedClass)) reordered.Add(up);
                        else if (existingByName.ContainsKey(up.Name)) { reordered.Add(up); existingByName.Remove(up.Name); }
                    }
                    descUC.Properties = reordered;
                }
            }
            catch (Exception ex) { Log.Error($"PropagateClassOrderToDescendants({rootClassName}): {ex.Message}", ex); }
        }

        // Reorders the class's entries of the given related class (empty for
        // local entries) to the desired order; entries not in the desired list
        // keep their relative order at the end, other entries keep their slots.
        private static void ApplyClassOrderToConfig(AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string className, string relatedClassName, List<string> desiredOrder)
        {
            // "localProps" holds the entries of the requested related class, or the local entries
            // when that class is empty. Example with an empty related class: current [A, R1, B, C]
            // and desired [C, X, A] give [C, R1, X, A, B]. X is new with state
            // UsedIfMoreThanOneClass.
            if (config == null || string.IsNullOrEmpty(className) || desiredOrder == null) return;
            List<AssignTagPropertiesConfig.UsedClass> list = GetListForType(config, pt);
            if (list == null) return;
            string relatedNorm = relatedClassName ?? string.Empty;
            bool isRelated = !string.IsNullOrEmpty(relatedNorm);
            // The class entry is created when missing, even if no property ends up in it.
            AssignTagPropertiesConfig.UsedClass uc = FindOrAddClass(list, className);
            List<AssignTagPropertiesConfig.UsedProperty> current = new List<AssignTagPropertiesConfig.UsedProperty>(uc.Properties);
            List<AssignTagPropertiesConfig.UsedProperty> localProps = new List<AssignTagPropertiesConfig.UsedProperty>();
            List<AssignTagPropertiesConfig.UsedProperty> relatedProps = new List<AssignTagPropertiesConfig.UsedProperty>();
            foreach (AssignTagPropertiesConfig.UsedProperty up in current)
            {
                if (string.Equals(up.RelatedClass ?? string.Empty, relatedNorm, StringComparison.Ordinal)) localProps.Add(up);
                else relatedProps.Add(up);
            }
            Dictionary<string, AssignTagPropertiesConfig.UsedProperty> byName2 = new Dictionary<string, AssignTagPropertiesConfig.UsedProperty>(StringComparer.Ordinal);
            foreach (AssignTagPropertiesConfig.UsedProperty up in localProps)
            {
                // Only the first entry per name is tracked, so later duplicates fall out of the
                // result.
                if (!byName2.ContainsKey(up.Name)) byName2.Add(up.Name, up);
            }
            List<AssignTagPropertiesConfig.UsedProperty> reordered = new List<AssignTagPropertiesConfig.UsedProperty>(localProps.Count + desiredOrder.Count);
            foreach (string pn in desiredOrder)
            {
                AssignTagPropertiesConfig.UsedProperty hit;
                if (byName2.TryGetValue(pn, out hit))
                {
                    reordered.Add(hit);
                    byName2.Remove(pn);
                } else if (!isRelated)
                {
                    // Local property in the desired order without a config entry yet.
                    reordered.Add(new AssignTagPropertiesConfig.UsedProperty(pn, AssignTagPropertiesConfig.PropertyStates.UsedIfMoreThanOneClass));
                }
            }
            foreach (AssignTagPropertiesConfig.UsedProperty up in localProps)
            {
                if (byName2.ContainsKey(up.Name)) { reordered.Add(up); byName2.Remove(up.Name); }
            }
            List<AssignTagPropertiesConfig.UsedProperty> newAll = new List<AssignTagPropertiesConfig.UsedProperty>(current.Count + desiredOrder.Count);
            int localIdx = 0;
            foreach (AssignTagPropertiesConfig.UsedProperty up in current)
            {
                if (string.Equals(up.RelatedClass ?? string.Empty, relatedNorm, StringComparison.Ordinal))
                {
                    // Matching slots are refilled in the new order. Any extra reordered entries
                    // are appended at the end.
                    if (localIdx < reordered.Count) newAll.Add(reordered[localIdx++]);
                }
                else
                {
                    newAll.Add(up);
                }
            }
            while (localIdx < reordered.Count) newAll.Add(reordered[localIdx++]);
            uc.Properties = newAll;
        }

        // Moves a property one step up (-1) or down (+1) in the session's
        // class order, seeding the order from the current effective order.
        public void MovePickerProperty(string className, string propertyName, int direction, PickerProjectType projectType, string relatedClassName = null)
        {
            // Empty names or a direction other than -1 or +1 do nothing.
            if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(propertyName)) return;
            if (direction != -1 && direction != 1) return;
            EnsurePickerSession();
            string relatedNorm = relatedClassName ?? string.Empty;
            if (!_pickerSession.ClassOrder.TryGetValue((projectType, className, relatedNorm), out List<string> desired))
            {
                // The order is seeded from the current effective order, session states included.
                // The stored list is then mutated in place by later moves.
                desired = new List<string>(GetPickerClassPropertyOrder(className, projectType, relatedClassName));
                _pickerSession.ClassOrder[(projectType, className, relatedNorm)] = desired;
            }
            int idx = desired.IndexOf(propertyName);
            if (idx < 0)
            {
                Log.Debug($"MovePickerProperty: propertyName={propertyName} NOT in order for className={className} related={relatedNorm}; order=[{string.Join(",", desired)}]");
                return;
            }
            int swap = idx + direction;
            // Moving past either end does nothing. Example: in [A, B, C], moving B by -1 gives [B,
            // A, C].
            if (swap < 0 || swap >= desired.Count) return;
            string t = desired[idx]; desired[idx] = desired[swap]; desired[swap] = t;
            Log.Debug($"MovePickerProperty: className={className} related={relatedNorm} moved {propertyName} {idx}->{swap}; new order=[{string.Join(",", desired)}]");
        }

        // ----------------------------------------------------------------
        //  Session staging: states/formats keyed by (Pt, Class, Prop),
        //  related entries by (Pt, Class, Prop, RelatedClass) and class
        //  order by (Pt, Class, RelatedClass).
        // ----------------------------------------------------------------
        private void EnsurePickerSession()
        {
            // Unlike BeginPickerSession, an existing session is kept.
            if (_pickerSession == null) _pickerSession = new PickerSession();
        }

        private sealed class PickerSession
        {
            /// <summary>
            /// Tuple keys use default string equality, so class and property names match ordinally
            /// and case-sensitively.
            /// </summary>
            public readonly Dictionary<(PickerProjectType Pt, string Class, string Prop), PickerPropertyState> States
                = new Dictionary<(PickerProjectType, string, string), PickerPropertyState>();
            public readonly Dictionary<(PickerProjectType Pt, string Class, string Prop), string> Formats
                = new Dictionary<(PickerProjectType, string, string), string>();
            /// <summary>
            /// Local lists are keyed with an empty related class name.
            /// </summary>
            public readonly Dictionary<(PickerProjectType Pt, string Class, string RelatedClass), List<string>> ClassOrder
                = new Dictionary<(PickerProjectType, string, string), List<string>>();
            // Related-class-property entries are kept separate from local
            // states/formats so local and related rows don't share keys.
            public readonly Dictionary<(PickerProjectType Pt, string Class, string Prop, string RelatedClass), PickerPropertyState> RelatedStates
                = new Dictionary<(PickerProjectType, string, string, string), PickerPropertyState>();
            public readonly Dictionary<(PickerProjectType Pt, string Class, string Prop, string RelatedClass), string> RelatedFormats
                = new Dictionary<(PickerProjectType, string, string, string), string>();
        }

        // ----------------------------------------------------------------
        //  Helpers: state/format applied to the in-memory config; the single
        //  end-of-session HasChanges+Save call flushes the model.
        // ----------------------------------------------------------------
        private static PickerPropertyState ToPickerState(AssignTagPropertiesConfig.PropertyStates ps)
        {
            // Unknown configuration states map to None.
            switch (ps)
            {
                case AssignTagPropertiesConfig.PropertyStates.Used:                  return PickerPropertyState.Used;
                case AssignTagPropertiesConfig.PropertyStates.UsedIfMoreThanOneClass: return PickerPropertyState.UsedIfMoreThanOneClass;
                default:                                                              return PickerPropertyState.None;
            }
        }

        private static AssignTagPropertiesConfig.PropertyStates ToConfigState(PickerPropertyState ps)
        {
            switch (ps)
            {
                // Mirrors FromPickerState. Any state other than the two used states maps to None.
                case PickerPropertyState.Used:                  return AssignTagPropertiesConfig.PropertyStates.Used;
                case PickerPropertyState.UsedIfMoreThanOneClass: return AssignTagPropertiesConfig.PropertyStates.UsedIfMoreThanOneClass;
                default:                                         return AssignTagPropertiesConfig.PropertyStates.None;
            }
        }

        private static void ApplyStateToConfig(AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string className, string propName, PickerPropertyState state)
        {
            // A missing list for the type means nothing is applied. Unlike
            // ApplyRelatedEntryToConfig, no list is created here. A None state keeps the entry,
            // with State None.
            List<AssignTagPropertiesConfig.UsedClass> lst = GetListForType(config, pt);
            if (lst == null) return;
            var uc = FindOrAddClass(lst, className);
            var up = FindOrAddProperty(uc, propName);
            up.State = ToConfigState(state);
        }

        private static void ApplyTagFormatToConfig(AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string className, string propName, string formatName)
        {
            List<AssignTagPropertiesConfig.UsedClass> lst = GetListForType(config, pt);
            if (lst == null) return;
            var uc = FindOrAddClass(lst, className);
            var up = FindOrAddProperty(uc, propName);
            // An empty format is stored as null, which clears it.
            up.AdditionalTagFormat = string.IsNullOrEmpty(formatName) ? null : formatName;
        }

        /// <summary>
        /// Returns null when the configuration is null.
        /// </summary>
        private static List<AssignTagPropertiesConfig.UsedClass> GetListForType(AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt)
            => pt == PickerProjectType.P3d ? config?.P3dClasses : config?.PnIdClasses;

        private static AssignTagPropertiesConfig.UsedClass FindOrAddClass(List<AssignTagPropertiesConfig.UsedClass> list, string className)
        {
            // Matches names with ordinal equality and appends new class entries at the end.
            foreach (var uc in list) if (uc.Name == className) return uc;
            var fresh = new AssignTagPropertiesConfig.UsedClass(className);
            list.Add(fresh);
            return fresh;
        }

        private static AssignTagPropertiesConfig.UsedProperty FindOrAddProperty(AssignTagPropertiesConfig.UsedClass uc, string propName)
        {
            // Only local entries match. New entries start with State None and are appended.
            foreach (var up in uc.Properties) if (up.Name == propName && string.IsNullOrEmpty(up.RelatedClass)) return up;
            var fresh = new AssignTagPropertiesConfig.UsedProperty(propName, AssignTagPropertiesConfig.PropertyStates.None);
            uc.Properties.Add(fresh);
            return fresh;
        }
    }
}
