/*
 * Serves the assign-tag dialog for a single object. It reads and writes properties through the
 * project part's change manager, and answers class, picklist, read-only and acquisition queries
 * from the project database. Properties of a related class go to a related object, resolved once
 * per related class name and cached. Tag uniqueness, conflict locations and used part numbers come
 * from the shared PDMTagUniquenessService when the tag manager has one, otherwise from an
 * effective tag map built once per provider. The dialog's property lists come from the
 * AssignTagPropertiesConfiguration over the class hierarchy, merged with the pending picker
 * session so picker edits show before commit. Batched writes put the Tag change last, listing the
 * other written properties as its dependents.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantDataManagerCommon;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.Tag;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using log4net;
using Configs = FenroNor.PlantProjectConfig.Configs;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// PDM implementation of <see cref="IAssignTagDataProvider"/>. Reads properties from PDM's
    /// change manager, resolves related instances once per related class name instead of per
    /// property access, and routes writes through the change manager's batch flow.
    /// </summary>
    internal partial class PDMAssignTagDataProvider : IAssignTagDataProvider, IExistingTagsRowPatcher
    {
        /// <summary>
        /// The logger is fetched through LogHelper on each use; nothing is stored.
        /// </summary>
        private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        private readonly ProjectPartManager _ppm;
        /// <summary>
        /// Every own-property read and write targets this object; related reads and writes go to
        /// the object that ResolveRelated finds from it.
        /// </summary>
        private readonly PlantObjectId _objectId;
        /// <summary>
        /// Read once in the constructor from the object's database class.
        /// </summary>
        private readonly string _className;
        /// <summary>
        /// Null when the class has no definition or no format name.
        /// </summary>
        private readonly TagFormat _primaryTagFormat;
        private readonly string _primaryTagFormatName; // null / "" when the class has no default format

        // "__primary__" is the reserved slot key for the primary Tag format; any non-empty string
        // that is not this constant is an additional per-property format name (multi-format GT).
        private const string PrimarySlotKey = "__primary__";

        // Multi-format GT: effective tag value → every object carrying it and the slot it
        // occupies. Built lazily once per instance from the placed-object registry, unsaved
        // primary/additional edits and pending NPO tasks.
        private Dictionary<string, List<(PlantObjectId Id, string Slot)>> _effectiveTagMap;

        // Pending picker edits between BeginPickerSession and Commit/RollbackPickerSession.
        private PickerSession _pickerSession;

        /// <summary>
        /// Related class name → resolved related PlantObjectId (PlantObjectId.Null cached when no related
        /// instance exists — never retried per call).
        /// </summary>
        private readonly Dictionary<string, PlantObjectId> _relatedCache = new Dictionary<string, PlantObjectId>(StringComparer.Ordinal);

        /// <summary>
        /// The class name, primary format name and primary format are read once here and used for
        /// the provider's lifetime. Without a class definition both format fields stay null, and
        /// with an empty format name no format is loaded.
        /// </summary>
        public PDMAssignTagDataProvider(ProjectPartManager ppm, PlantObjectId objectId)
        {
            _ppm = ppm;
            _objectId = objectId;
            _className = ppm.Database.GetObjectClassName(objectId);

            IClassDefinition classDef = ppm.Database.GetClassDefinition(_className);
            if (classDef != null)
            {
                _primaryTagFormatName = classDef.TagFormatName;
                if (!string.IsNullOrEmpty(_primaryTagFormatName))
                    _primaryTagFormat = ppm.Database.GetClassTagFormat(classDef);
            }
        }

        #region Class / tag info

        public string ClassName => _className;

        /// <summary>
        /// Key for the dialog's tag-format resolution cache — the project folder.
        /// </summary>
        public string ProjectKey
        {
            // Empty string when there is no project folder or the lookup throws.
            get { try { return _ppm?.ProjectManager?.ProjectFolder ?? string.Empty; } catch { return string.Empty; } }
        }

        public string ClassDisplayName
        {
            get
            {
                // Falls back to the class name when there is no definition or display name, and on
                // error.
                try { return _ppm.Database.GetClassDefinition(_className)?.DisplayName ?? _className; }
                catch { return _className; }
            }
        }

        public TagFormat PrimaryTagFormat => _primaryTagFormat;

        public string PrimaryTagFormatName => _primaryTagFormatName;

        /// <summary>
        /// Resolves every distinct non-empty AdditionalTagFormat configured in the
        /// <c>AssignTagPropertiesConfig</c> for this object's class hierarchy. Walks the full
        /// hierarchy, de-duplicates format names (one TagFormat per distinct name, the primary format
        /// excluded). A name that doesn't resolve to a format is skipped but still recorded as seen.
        /// </summary>
        public List<AdditionalTagFormatInfo> GetAdditionalTagFormats()
        {
            List<AdditionalTagFormatInfo> result = new List<AdditionalTagFormatInfo>();
            try
            {
                var cfg = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                if (cfg == null) return result;
                // Piping parts read P3dClasses and every other part type reads PnIdClasses,
                // matching ProjectType.
                var classes = _ppm.PartType == ProjectPartType.Piping ? cfg.P3dClasses : cfg.PnIdClasses;
                if (classes == null) return result;

                HashSet<string> seenFormatNames = new HashSet<string>();
                // Seeding the set with the primary name keeps the primary format out of the result
                // even if a property names it.
                if (!string.IsNullOrEmpty(_primaryTagFormatName)) seenFormatNames.Add(_primaryTagFormatName);
                // Leaf first, so when several classes bind the same format, the leaf's property
                // becomes its TargetPropertyName.
                for (IClassDefinition cur = _ppm.Database.GetClassDefinition(_className); cur != null; cur = cur.BaseClass)
                {
                    foreach (var uc in classes)
                    {
                        if (uc.Name != cur.Name) continue;
                        foreach (var prop in uc.Properties)
                        {
                            string fmtName = prop.AdditionalTagFormat;
                            if (string.IsNullOrEmpty(fmtName)) continue;
                            if (!seenFormatNames.Add(fmtName)) continue;

                            TagFormat fmt = _ppm.Database.GetTagFormatByName(fmtName);
                            if (fmt != null)
                                result.Add(new AdditionalTagFormatInfo { DisplayName = fmtName, TargetPropertyName = prop.Name, TagFormat = fmt });
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetAdditionalTagFormats: " + ex.Message, ex); }
            return result;
        }

        /// <summary>
        /// "Tag" ∪ the Property parts of the class's own tag format ∪ every AssignTagPropertiesConfig
        /// property bound to an AdditionalTagFormat (whole class hierarchy) and that format's Property parts.
        /// A project-type mismatch returns empty.
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<string> GetTagFormatRelatedPropertyNames(string className, PickerProjectType projectType)
        {
            // On a project-type mismatch the result is completely empty, so even Tag is absent.
            if (projectType != ProjectType) return Array.Empty<string>();
            return CollectTagFormatRelatedPropertyNames(className);
        }

        /// <inheritdoc cref="GetTagFormatRelatedPropertyNames"/>
        /// <remarks>
        /// Walks the queried class's definition hierarchy (its own TagFormatName plus every BaseClass step),
        /// not the instance's runtime class.
        /// </remarks>
        private System.Collections.Generic.HashSet<string> CollectTagFormatRelatedPropertyNames(string className)
        {
            System.Collections.Generic.HashSet<string> names = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
            names.Add("Tag"); // explicit invariant, not a template side effect
            if (string.IsNullOrEmpty(className)) return names;
            try
            {
                IClassDefinition rootClassDef = _ppm?.Database?.GetClassDefinition(className);
                if (rootClassDef == null) return names;
                System.Collections.Generic.HashSet<string> fmtNames = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
                string ownFmt = rootClassDef.TagFormatName;
                // Only the queried class's own format contributes Property parts here; base
                // classes contribute only through configured additional formats.
                if (!string.IsNullOrEmpty(ownFmt)) { fmtNames.Add(ownFmt); AddTagFormatPartsToSet(ownFmt, names); }
                var cfg = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (cfg != null)
                {
                    var classes = _ppm.PartType == ProjectPartType.Piping ? cfg.P3dClasses : cfg.PnIdClasses;
                    if (classes != null)
                    {
                        for (IClassDefinition cur = rootClassDef; cur != null; cur = cur.BaseClass)
                        {
                            foreach (var uc in classes)
                            {
                                if (uc.Name != cur.Name) continue;
                                if (uc.Properties == null) continue;
                                foreach (var p in uc.Properties)
                                {
                                    if (string.IsNullOrEmpty(p.AdditionalTagFormat)) continue;
                                    if (string.IsNullOrEmpty(p.Name)) continue;
                                    names.Add(p.Name);
                                    // fmtNames makes each format's parts be read once: two
                                    // properties bound to one format add both property names but
                                    // read its parts once.
                                    if (fmtNames.Add(p.AdditionalTagFormat)) AddTagFormatPartsToSet(p.AdditionalTagFormat, names);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error("CollectTagFormatRelatedPropertyNames(" + className + "): " + ex.Message, ex); }
            return names;
        }

        /// <inheritdoc />
        /// <remarks>
        /// "Tag" plus every AssignTagPropertiesConfig property with a non-empty
        /// AdditionalTagFormat over the class hierarchy. A project-type mismatch returns empty.
        /// </remarks>
        public System.Collections.Generic.IReadOnlyCollection<string> GetTagTargetPropertyNames(string className, PickerProjectType projectType)
        {
            // Unlike GetTagFormatRelatedPropertyNames, no format parts are added, only Tag and the
            // names of format-bound properties.
            if (projectType != ProjectType) return Array.Empty<string>();
            HashSet<string> names = new HashSet<string>(StringComparer.Ordinal);
            names.Add("Tag"); // explicit invariant, never a template side effect
            if (string.IsNullOrEmpty(className)) return names;
            try
            {
                IClassDefinition rootClassDef = _ppm?.Database?.GetClassDefinition(className);
                if (rootClassDef == null) return names;
                var cfg = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (cfg == null) return names;
                var classes = _ppm.PartType == ProjectPartType.Piping ? cfg.P3dClasses : cfg.PnIdClasses;
                if (classes == null) return names;
                for (IClassDefinition cur = rootClassDef; cur != null; cur = cur.BaseClass)
                {
                    foreach (var uc in classes)
                    {
                        if (uc.Name != cur.Name) continue;
                        if (uc.Properties == null) continue;
                        foreach (var p in uc.Properties)
                        {
                            if (string.IsNullOrEmpty(p.AdditionalTagFormat)) continue;
                            if (string.IsNullOrEmpty(p.Name)) continue;
                            names.Add(p.Name);
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetTagTargetPropertyNames(" + className + "): " + ex.Message, ex); }
            return names;
        }

        /// <summary>Adds every part whose TagPartType is Property (named tag parts) to the given set.</summary>
        private void AddTagFormatPartsToSet(string tagFormatName, HashSet<string> set)
        {
            try
            {
                // Only Property parts that name a property are added; other part types are
                // ignored.
                TagFormat fmt = _ppm?.Database?.GetTagFormatByName(tagFormatName);
                if (fmt?.Parts == null) return;
                foreach (var part in fmt.Parts)
                {
                    if (part.TagPartType == TagPartType.Property && !string.IsNullOrEmpty(part.Property))
                        set.Add(part.Property);
                }
            }
            catch (Exception ex) { Log.Error("AddTagFormatPartsToSet(" + tagFormatName + "): " + ex.Message, ex); }
        }

        /// <summary>
        /// Resolved-once per (provider, relatedClassName): returns the object itself when it is of the
        /// related class, else its related object of that type, or PlantObjectId.Null.
        /// </summary>
        private PlantObjectId ResolveRelated(string relatedClassName)
        {
            // An empty related class name gives Null without being cached.
            if (string.IsNullOrEmpty(relatedClassName)) return PlantObjectId.Null;
            if (_relatedCache.TryGetValue(relatedClassName, out PlantObjectId cached)) return cached;

            // Stays Null if the lookup throws, and that Null is cached below like a missing
            // instance.
            PlantObjectId resolved = PlantObjectId.Null;
            try
            {
                // An object that is itself of the related class type serves as its own related
                // instance.
                resolved = _ppm.Database.IsObjectOfClassType(_objectId, relatedClassName)
                    ? _objectId
                    : _ppm.Database.GetRelatedObjectOfType(_objectId, relatedClassName);
            }
            catch (Exception ex) { Log.Warn("ResolveRelated(" + relatedClassName + "): " + ex.Message); }

            _relatedCache[relatedClassName] = resolved; // PlantObjectId.Null cached too — never retried
            return resolved;
        }

        /// <summary>
        /// Synchronous probe for the picker's pre-flight — an empty related class name means the object
        /// itself, which always resolves.
        /// </summary>
        public bool TryResolveRelatedInstance(string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return true;
            // For a non-empty name this is true only when a related object was found, and the
            // result is cached.
            return !ResolveRelated(relatedClassName).IsNull;
        }

        /// <inheritdoc />
        /// <remarks>
        /// Resolved from the class definition's display name, falling back to the localized class
        /// display name and finally the class name itself.
        /// </remarks>
        public string GetRelatedClassDisplayName(string relatedClassName)
        {
            // An empty related name means the object's own class.
            if (string.IsNullOrEmpty(relatedClassName)) return ClassDisplayName;
            try
            {
                var localized = _ppm?.Database?.GetClassDefinition(relatedClassName);
                // The class definition's display name wins, then the database's localized name,
                // then the raw name, which is also returned on error.
                if (!string.IsNullOrEmpty(localized?.DisplayName)) return localized.DisplayName;
                return _ppm?.Database?.GetLocalizedClassDisplayName(relatedClassName) ?? relatedClassName;
            }
            catch { return relatedClassName; }
        }

        #endregion

        #region Property metadata + reads (PDM change cache)

        public string GetPropertyValue(string propertyName)
        {
            // Null values and failures both read as an empty string, so callers always get a
            // string.
            try { return _ppm.ChangesManager.GetObjectProperty(_objectId, propertyName)?.ToString() ?? string.Empty; }
            catch (Exception ex) { Log.Error($"GetPropertyValue({propertyName}): {ex.Message}", ex); return string.Empty; }
        }

        public string GetPropertyValue(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return GetPropertyValue(propertyName);
            try
            {
                PlantObjectId related = ResolveRelated(relatedClassName);
                // With no related instance the value reads as empty, the same as an empty
                // property.
                if (related.IsNull) return string.Empty;
                return _ppm.ChangesManager.GetObjectProperty(related, propertyName)?.ToString() ?? string.Empty;
            }
            catch (Exception ex) { Log.Error($"GetPropertyValue({relatedClassName}.{propertyName}): {ex.Message}", ex); return string.Empty; }
        }

        public string GetPropertyDisplayName(string propertyName)
        {
            try
            {
                // Searches AllProperties, inherited ones included; the first match wins, and a
                // null DisplayName gives the property name.
                IClassDefinition classDef = _ppm.Database.GetClassDefinition(_className);
                if (classDef != null)
                    foreach (var pd in classDef.AllProperties)
                        if (pd.Name == propertyName) return pd.DisplayName ?? propertyName;
            }
            catch { }
            return propertyName;
        }

        public string GetPropertyDisplayName(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return GetPropertyDisplayName(propertyName);
            try
            {
                // The same lookup on the related class's definition; no related instance is
                // needed.
                IClassDefinition classDef = _ppm.Database.GetClassDefinition(relatedClassName);
                if (classDef != null)
                    foreach (var pd in classDef.AllProperties)
                        if (pd.Name == propertyName) return pd.DisplayName ?? propertyName;
            }
            catch { }
            return propertyName;
        }

        public string GetPropertyPickListName(string propertyName)
        {
            // The picklist name is the property name itself whenever the property has a picklist.
            try { return _ppm.Database.IsPicklistProperty(_className, propertyName) ? propertyName : null; }
            catch (Exception ex) { Log.Error($"GetPropertyPickListName({propertyName}): {ex.Message}", ex); return null; }
        }

        public string GetPropertyPickListName(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return GetPropertyPickListName(propertyName);
            // The same rule, checked against the related class.
            try { return _ppm.Database.IsPicklistProperty(relatedClassName, propertyName) ? propertyName : null; }
            catch (Exception ex) { Log.Error($"GetPropertyPickListName({relatedClassName}.{propertyName}): {ex.Message}", ex); return null; }
        }

        public List<KeyValuePair<string, string>> GetPickListItems(string pickListName, string relatedClassName)
        {
            // An empty related name delegates to the own-class overload before the picklist name
            // is checked.
            if (string.IsNullOrEmpty(relatedClassName)) return GetPickListItems(pickListName);
            var items = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(pickListName)) return items;

            try
            {
                // Values come from the related class's picklist, each item pairing the stored
                // value with its description, nulls stored as empty.
                PicklistItemCollection values = _ppm.Database.GetPickListValues(relatedClassName, pickListName);
                if (values != null)
                    foreach (PicklistItem item in values)
                    {
                        string dbValue = item.Value ?? string.Empty;
                        string displayText = item.Description ?? string.Empty;
                        items.Add(new KeyValuePair<string, string>(dbValue, displayText));
                    }
            }
            catch (Exception ex) { Log.Error($"GetPickListItems({relatedClassName}.{pickListName}): {ex.Message}", ex); }
            return items;
        }

        /// <summary>Current value of the palette's RestrictValuesToPickList.</summary>
        public bool RestrictValuesToPickList
        {
            get
            {
                // Any null link in the palette chain gives false, as does an exception.
                try { return Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()?.PaletteConfig?.RestrictValuesToPickList == true; }
                catch { return false; }
            }
        }

        /// <summary>Current value of the palette's AutocompletePickList.</summary>
        public bool AutocompletePickList
        {
            get
            {
                try { return Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()?.PaletteConfig?.AutocompletePickList == true; }
                catch { return false; }
            }
        }

        /// <summary>Current value of the palette's DropDownRows (8 by default).</summary>
        public int DropDownRows
        {
            get
            {
                // 8 when no palette configuration is available, or on error.
                try { return Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler()?.PaletteConfig?.DropDownRows ?? 8; }
                catch { return 8; }
            }
        }

        /// <summary>
        /// Keys the dialog's existing-tags cache by the class's tag table name; an empty table
        /// name falls back to the class name.
        /// </summary>
        public string ExistingTagsClassScopeKey
        {
            get
            {
                try
                {
                    string tagTable = _ppm.Database.GetTagTableName(_className);
                    // Classes sharing one tag table share one cache key, so they can share a
                    // cached table.
                    return string.IsNullOrEmpty(tagTable) ? _className : tagTable;
                }
                catch { return _className; }
            }
        }

        /// <summary>
        /// Whether the dialog may reuse a previously cached existing-tags table
        /// (<c>true</c>) or must build a fresh one each time (<c>false</c>), from the CacheExistingTags setting.
        /// </summary>
        public bool ReuseExistingTagsCache
        {
            get
            {
                // Null settings, like an error, give true, so reuse is the default.
                try { return Manager.Instance.Settings?.CacheExistingTags ?? true; }
                catch { return true; }
            }
        }

        public List<KeyValuePair<string, string>> GetPickListItems(string pickListName)
        {
            var items = new List<KeyValuePair<string, string>>();
            // An empty picklist name yields an empty list without a database call.
            if (string.IsNullOrEmpty(pickListName)) return items;

            try
            {
                // Items keep the database's order as (stored value, description) pairs; null
                // fields become empty strings.
                PicklistItemCollection values = _ppm.Database.GetPickListValues(_className, pickListName);
                if (values != null)
                    foreach (PicklistItem item in values)
                    {
                        string dbValue = item.Value ?? string.Empty;
                        string displayText = item.Description ?? string.Empty;
                        items.Add(new KeyValuePair<string, string>(dbValue, displayText));
                    }
            }
            catch (Exception ex) { Log.Error($"GetPickListItems({pickListName}): {ex.Message}", ex); }
            return items;
        }

        /// <summary>PDM's property metadata has no IPropertyDataType — keep the name-based fallback.</summary>
        public bool IsPropertyNumeric(string propertyName) => false;

        /// <summary>No per-related-class type model in PDM either — parity with the no-type fallback.</summary>
        public bool IsPropertyNumeric(string propertyName, string relatedClassName) => false;

        #endregion

        #region Dialog options / visibility

        public AssignTagDialogOptions DialogOptions
        {
            get
            {
                var opts = new AssignTagDialogOptions { AnnotationVisibility = AssignTagGroupVisibility.Hidden }; // PDM has no annotation model.
                try
                {
                    var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                    // With no config only the annotation setting above applies, and every other
                    // option keeps its default.
                    if (settings == null) return opts;
                    opts.HideExistingTagsButton = settings.HideExistingTagsButton;
                    opts.AlwaysDeactivateInsert = settings.AlwaysDeactivateInsert;
                    // The config's group visibility is mapped through ToPickerVisibility.
                    opts.AdditionalPropertiesVisibility = ToPickerVisibility(settings.AdditionalPropertiesVisibility);
                }
                catch (Exception ex) { Log.Warn("DialogOptions: " + ex.Message); }
                return opts;
            }
        }

        /// <summary>
        /// Hidden, Insert and Edit map directly; any other value gives Both.
        /// </summary>
        private static AssignTagGroupVisibility ToPickerVisibility(Configs.AssignTagPropertiesConfig.GroupVisibility value)
        {
            switch (value)
            {
                case Configs.AssignTagPropertiesConfig.GroupVisibility.Hidden: return AssignTagGroupVisibility.Hidden;
                case Configs.AssignTagPropertiesConfig.GroupVisibility.Insert: return AssignTagGroupVisibility.Insert;
                case Configs.AssignTagPropertiesConfig.GroupVisibility.Edit: return AssignTagGroupVisibility.Edit;
                default: return AssignTagGroupVisibility.Both;
            }
        }

        public bool IsPropertyReadOnly(string propertyName)
        {
            // An error reads as writable.
            try { return _ppm.Database.IsPropertyReadOnly(_className, propertyName); }
            catch { return false; }
        }

        public bool IsPropertyReadOnly(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return IsPropertyReadOnly(propertyName);
            // Read-only is checked on the related class definition, not on a resolved instance.
            try { return _ppm.Database.IsPropertyReadOnly(relatedClassName, propertyName); }
            catch { return false; }
        }

        #endregion

        #region Acquisition mode

        public bool IsAcquisitionProperty(string propertyName)
        {
            // False when there is no database, and on error.
            try { return _ppm?.Database != null && _ppm.Database.IsAcquisitionProperty(_className, propertyName); }
            catch { return false; }
        }

        public bool IsAcquisitionProperty(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return IsAcquisitionProperty(propertyName);
            try { return _ppm?.Database != null && _ppm.Database.IsAcquisitionProperty(relatedClassName, propertyName); }
            catch { return false; }
        }

        public AcquisitionMode GetAcquisitionMode(string propertyName)
        {
            // An error reads as None.
            try { return _ppm.ChangesManager.GetAcquisitionMode(_objectId, propertyName); }
            catch { return AcquisitionMode.None; }
        }

        public AcquisitionMode GetAcquisitionMode(string propertyName, string relatedClassName)
        {
            if (string.IsNullOrEmpty(relatedClassName)) return GetAcquisitionMode(propertyName);
            try
            {
                PlantObjectId related = ResolveRelated(relatedClassName);
                // No related instance gives None, as does an error.
                return related.IsNull ? AcquisitionMode.None : _ppm.ChangesManager.GetAcquisitionMode(related, propertyName);
            }
            catch { return AcquisitionMode.None; }
        }

        public void SetAcquisitionMode(string propertyName, AcquisitionMode mode)
        {
            // None is ignored, so this method never resets a property to None.
            if (mode == AcquisitionMode.None) return;
            try { _ppm.ChangesManager.SetAcquisitionMode(_objectId, propertyName, mode); }
            catch (Exception ex) { Log.Error($"SetAcquisitionMode({propertyName}, {mode}): {ex.Message}", ex); }
        }

        public void SetAcquisitionMode(string propertyName, string relatedClassName, AcquisitionMode mode)
        {
            if (string.IsNullOrEmpty(relatedClassName)) { SetAcquisitionMode(propertyName, mode); return; }
            if (mode == AcquisitionMode.None) return;
            try
            {
                PlantObjectId related = ResolveRelated(relatedClassName);
                // With no related instance the call is logged and skipped.
                if (related.IsNull) { Log.Warn($"SetAcquisitionMode skipped — no {relatedClassName} related to target"); return; }
                _ppm.ChangesManager.SetAcquisitionMode(related, propertyName, mode);
            }
            catch (Exception ex) { Log.Error($"SetAcquisitionMode({relatedClassName}.{propertyName}, {mode}): {ex.Message}", ex); }
        }

        #endregion

        #region Dynamic property lists (additional columns / edit mode)

        /// <summary>
        /// Builds the dialog's extra own-property columns: configured own properties over the class
        /// hierarchy, leaf first, without Tag, the primary format's property parts and the
        /// additional formats' target properties. The result is then merged with the picker
        /// session. On an exception the names gathered so far are returned after logging.
        /// </summary>
        public List<string> GetAdditionalPropertyNames()
        {
            List<string> names = new List<string>();
            try
            {
                HashSet<string> fixedAndFormatNames = new HashSet<string>(StringComparer.Ordinal);
                fixedAndFormatNames.Add("Tag"); // explicit invariant, not a template side effect
                // Every primary-format part that names a property is excluded, whatever its part
                // type.
                if (_primaryTagFormat != null)
                    foreach (var part in _primaryTagFormat.Parts)
                        if (!string.IsNullOrEmpty(part.Property)) fixedAndFormatNames.Add(part.Property);

                // Target properties of additional formats are excluded as well.
                foreach (var fmtInfo in GetAdditionalTagFormats())
                    if (!string.IsNullOrEmpty(fmtInfo.TargetPropertyName)) fixedAndFormatNames.Add(fmtInfo.TargetPropertyName);

                var settings = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                // Without a config the result is empty, even though the exclusions were built.
                if (settings == null) return names;
                var classes = _ppm.PartType == ProjectPartType.Piping ? settings.P3dClasses : settings.PnIdClasses;
                if (classes == null) return names;

                HashSet<string> seenFromConfig = new HashSet<string>();
                for (IClassDefinition cur = _ppm.Database.GetClassDefinition(_className); cur != null; cur = cur.BaseClass)
                    foreach (var uc in classes)
                    {
                        if (uc.Name != cur.Name) continue;
                        foreach (var p in uc.Properties)
                        {
                            string name = p.Name;
                            // Related entries, excluded names and repeats are skipped; the first
                            // class to list a name sets its place.
                            if (string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(p.RelatedClass) || fixedAndFormatNames.Contains(name) || !seenFromConfig.Add(name)) continue;
                            names.Add(name);
                        }
                    }

                // Merge the current picker session over the committed config: session-ticked names are
                // added, session-cleared names removed (fixed and format columns excluded), then the
                // session's tab-0 class orders are applied.
                if (_pickerSession != null)
                {
                    PickerProjectType pt = ProjectType;
                    foreach (var kv in _pickerSession.States)
                    {
                        if (kv.Key.Item1 != pt) continue;
                        // Only session states for this exact class are merged, not those of its
                        // base classes.
                        if (!string.Equals(kv.Key.Item2, _className, StringComparison.Ordinal)) continue;
                        string n = kv.Key.Item3;
                        if (fixedAndFormatNames.Contains(n)) continue;
                        // A session state other than Selected or Mandatory removes the name, but
                        // only if it was listed.
                        if (kv.Value != PickerPropertyState.Selected && kv.Value != PickerPropertyState.Mandatory)
                        { if (seenFromConfig.Remove(n)) names.Remove(n); continue; }
                        // Selected names not yet listed are appended at the end.
                        if (seenFromConfig.Add(n)) names.Add(n);
                    }

                    // Order classes: the class hierarchy first, then any other class reordered on tab 0 this session.
                    List<string> orderClasses = new List<string>();
                    // Orders are taken from the class and its bases, leaf first, then from any
                    // other class with a native-view order this session.
                    HashSet<string> orderClassSeen = new HashSet<string>(StringComparer.Ordinal);
                    try
                    {
                        for (IClassDefinition cur = _ppm?.Database?.GetClassDefinition(_className); cur != null; cur = cur.BaseClass)
                            if (orderClassSeen.Add(cur.Name)) orderClasses.Add(cur.Name);
                    }
                    catch { }
                    foreach (var key in _pickerSession.ClassOrder.Keys)
                        if (key.Item1 == pt && string.IsNullOrEmpty(key.Item3) && orderClassSeen.Add(key.Item2)) orderClasses.Add(key.Item2);

                    // The orders are concatenated with the first occurrence winning: a leaf order
                    // [B, A] and a base order [A, C] give [B, A, C].
                    List<string> combinedDesired = new List<string>();
                    HashSet<string> desiredSeen = new HashSet<string>(StringComparer.Ordinal);
                    foreach (string cls in orderClasses)
                    {
                        if (_pickerSession.ClassOrder.TryGetValue((pt, cls, string.Empty), out var order) && order != null)
                            foreach (string n in order)
                                if (desiredSeen.Add(n)) combinedDesired.Add(n);
                    }

                    Log.Debug($"GetAdditionalPropertyNames: _className={_className} pt={pt} ClassOrder.keys=[{string.Join(",", _pickerSession.ClassOrder.Keys.Select(k => k.Item2 + (string.IsNullOrEmpty(k.Item3) ? "" : ":" + k.Item3)))}] combinedDesired=[{string.Join(",", combinedDesired)}] namesPreReorder=[{string.Join(",", names)}]");
                    // Listed names that appear in the desired order come first in that order, and
                    // the rest follow in their previous order.
                    if (combinedDesired.Count > 0)
                    {
                        List<string> reordered = new List<string>(names.Count);
                        foreach (string n in combinedDesired)
                            if (seenFromConfig.Contains(n)) reordered.Add(n);
                        foreach (string n in names)
                            if (!reordered.Contains(n)) reordered.Add(n);
                        names = reordered;
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetAdditionalPropertyNames: " + ex.Message, ex); }
            return names;
        }

        /// <summary>
        /// Every configured own-class (non-related) property name over the hierarchy of
        /// <paramref name="startClassName"/>, merged with the picker session's states for that hierarchy
        /// and ordered by the session's tab-0 class orders.
        /// </summary>
        private List<string> CollectSelectedPropertiesForClassHierarchy(string startClassName)
        {
            // Unlike GetAdditionalPropertyNames, nothing is excluded for tag formats, and the
            // session states of every class in the hierarchy are merged, not only those of the
            // start class.
            List<string> names = new List<string>();
            if (string.IsNullOrEmpty(startClassName)) return names;
            try
            {
                var settings = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                if (settings == null) return names;
                var classes = _ppm.PartType == ProjectPartType.Piping ? settings.P3dClasses : settings.PnIdClasses;
                if (classes == null) return names;

                HashSet<string> seen = new HashSet<string>();
                for (IClassDefinition cur = _ppm.Database.GetClassDefinition(startClassName); cur != null; cur = cur.BaseClass)
                    foreach (var uc in classes)
                    {
                        if (uc.Name != cur.Name) continue;
                        foreach (var p in uc.Properties)
                        {
                            string name = p.Name;
                            // Related entries and repeats are skipped; the leaf's position wins
                            // for a repeated name.
                            if (string.IsNullOrEmpty(name) || !string.IsNullOrEmpty(p.RelatedClass) || !seen.Add(name)) continue;
                            names.Add(name);
                        }
                    }

                if (_pickerSession != null)
                {
                    PickerProjectType pt = ProjectType;
                    List<string> hierarchyNames = new List<string>();
                    HashSet<string> hierarchySeen = new HashSet<string>(StringComparer.Ordinal);
                    try
                    {
                        for (IClassDefinition cur = _ppm?.Database?.GetClassDefinition(startClassName); cur != null; cur = cur.BaseClass)
                            if (hierarchySeen.Add(cur.Name)) hierarchyNames.Add(cur.Name);
                    }
                    catch { }

                    foreach (var kv in _pickerSession.States)
                    {
                        // Session states of any class in the hierarchy apply, so a Cleared on a
                        // base class removes a name a subclass listed.
                        if (kv.Key.Item1 != pt || !hierarchySeen.Contains(kv.Key.Item2)) continue;
                        string n = kv.Key.Item3;
                        if (kv.Value == PickerPropertyState.Selected || kv.Value == PickerPropertyState.Mandatory)
                        { if (seen.Add(n)) names.Add(n); }
                        else if (seen.Remove(n)) names.Remove(n);
                    }

                    List<string> orderClasses = new List<string>(hierarchyNames);
                    // Starts from the hierarchy so other classes with native orders are appended
                    // after it.
                    HashSet<string> orderClassSeen = new HashSet<string>(hierarchySeen, StringComparer.Ordinal);
                    foreach (var key in _pickerSession.ClassOrder.Keys)
                        if (key.Item1 == pt && string.IsNullOrEmpty(key.Item3) && orderClassSeen.Add(key.Item2)) orderClasses.Add(key.Item2);

                    List<string> combinedDesired = new List<string>();
                    HashSet<string> desiredSeen = new HashSet<string>(StringComparer.Ordinal);
                    foreach (string cls in orderClasses)
                    {
                        if (_pickerSession.ClassOrder.TryGetValue((pt, cls, string.Empty), out var order) && order != null)
                            foreach (string n in order)
                                if (desiredSeen.Add(n)) combinedDesired.Add(n);
                    }

                    // Same reorder as in GetAdditionalPropertyNames: named names first, the rest
                    // after in previous order.
                    if (combinedDesired.Count > 0)
                    {
                        List<string> reordered = new List<string>(names.Count);
                        foreach (string n in combinedDesired)
                            if (seen.Contains(n)) reordered.Add(n);
                        foreach (string n in names)
                            if (!reordered.Contains(n)) reordered.Add(n);
                        names = reordered;
                    }
                }
            }
            catch (Exception ex) { Log.Error("CollectSelectedPropertiesForClassHierarchy(" + startClassName + "): " + ex.Message, ex); }
            return names;
        }

        /// <summary>
        /// Columns for one related view: committed entries bound to relatedClassName with a
        /// Selected or Mandatory state over the object's class hierarchy, leaf first. These are
        /// merged with the session's related states and ordered by the session's orders for that
        /// related view.
        /// </summary>
        public List<string> GetRelatedClassAdditionalPropertyNames(string relatedClassName)
        {
            List<string> names = new List<string>();
            if (string.IsNullOrEmpty(relatedClassName)) return names;
            try
            {
                // Walks the class-definition hierarchy of the object's class (not the runtime instance class).
                PickerProjectType ptG = ProjectType;
                var settingsG = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                List<Configs.AssignTagPropertiesConfig.UsedClass> classesG;
                // The same P3d or PnId choice the rest of this class makes.
                if (ptG == PickerProjectType.P3d) classesG = settingsG?.P3dClasses; else classesG = settingsG?.PnIdClasses;
                List<string> hierarchyNames = new List<string>();
                HashSet<string> seenHier = new HashSet<string>(StringComparer.Ordinal);
                try
                {
                    for (IClassDefinition cur = _ppm?.Database?.GetClassDefinition(_className); cur != null; cur = cur.BaseClass)
                        if (seenHier.Add(cur.Name)) hierarchyNames.Add(cur.Name);
                }
                catch { }
                // If the hierarchy can't be read, the object's class alone is used.
                if (hierarchyNames.Count == 0) hierarchyNames.Add(_className);
                HashSet<string> seenFromConfig = new HashSet<string>(StringComparer.Ordinal);
                if (classesG != null)
                    foreach (var nm in hierarchyNames)
                        foreach (var uc in classesG)
                        {
                            if (!string.Equals(uc.Name, nm, StringComparison.Ordinal)) continue;
                            if (uc.Properties == null) continue;
                            foreach (var p in uc.Properties)
                            {
                                // A null RelatedClass counts as empty and relatedClassName is
                                // non-empty here, so own entries never match.
                                if (!string.Equals(p.RelatedClass ?? string.Empty, relatedClassName, StringComparison.Ordinal)) continue;
                                if (p.State != Configs.AssignTagPropertiesConfig.PropertyStates.Selected
                                    && p.State != Configs.AssignTagPropertiesConfig.PropertyStates.Mandatory) continue;
                                if (seenFromConfig.Add(p.Name)) names.Add(p.Name); // per-column unique name contract
                            }
                        }

                // Merge the session's related states over the committed-config-derived
                // names so a just-toggled related column reaches the grid live, then apply the session's
                // order for this related tab.
                if (_pickerSession != null)
                {
                    foreach (var kv in _pickerSession.RelatedStates)
                    {
                        var key = kv.Key;
                        if (key.Item1 != ptG) continue;
                        if (!string.Equals(key.Item4, relatedClassName, StringComparison.Ordinal)) continue;
                        // Session states recorded on any class in the hierarchy apply.
                        if (!seenHier.Contains(key.Item2)) continue;
                        string n = key.Item3;
                        if (kv.Value == PickerPropertyState.Selected || kv.Value == PickerPropertyState.Mandatory)
                        { if (seenFromConfig.Add(n)) names.Add(n); }
                        else if (seenFromConfig.Remove(n)) names.Remove(n);
                    }

                    List<string> desired = new List<string>();
                    HashSet<string> desiredSeen = new HashSet<string>(StringComparer.Ordinal);
                    foreach (string nm in hierarchyNames)
                    {
                        // Each hierarchy class's order for this related view contributes, leaf
                        // first, with the first occurrence winning.
                        if (_pickerSession.ClassOrder.TryGetValue((ptG, nm, relatedClassName), out var order) && order != null)
                            foreach (string n in order)
                                if (desiredSeen.Add(n)) desired.Add(n);
                    }
                    if (desired.Count > 0)
                    {
                        List<string> reordered = new List<string>(names.Count);
                        foreach (string n in desired)
                            if (seenFromConfig.Contains(n)) reordered.Add(n);
                        foreach (string n in names)
                            if (!reordered.Contains(n)) reordered.Add(n);
                        names = reordered;
                    }
                }
            }
            catch (Exception ex) { Log.Error("GetRelatedClassAdditionalPropertyNames(" + relatedClassName + "): " + ex.Message, ex); }
            return names;
        }

        public List<string> GetAnnotationStyleNames() => new List<string>(); // PDM has no annotation model.

        /// <summary>
        /// With no annotation model, every annotation query answers empty, null or NoAutoInsert.
        /// </summary>
        public string GetClassDefaultAnnotationStyleName() => null;

        public AnnotationAutoInsertMode GetAnnotationAutoInsertMode(string annotationStyleName) => AnnotationAutoInsertMode.NoAutoInsert;

        public AnnotationStylePreviewBase CreateAnnotationStylePreview() => null;

        #endregion

        #region Tag uniqueness / conflicts

        /// <summary>
        /// Checks against the primary format's slot.
        /// </summary>
        public bool IsTagUnique(string tagValue)
        {
            return IsTagUnique(PrimaryTagFormatName, tagValue);
        }

        public bool IsTagUnique(string tagFormatName, string tagValue)
        {
            // Any exception counts as unique.
            try
            {
                // An empty tag is always unique.
                if (string.IsNullOrEmpty(tagValue)) return true;
                // A null or empty format name, or one equal to the primary name ignoring case,
                // means the primary slot.
                bool isPrimary = string.IsNullOrEmpty(tagFormatName) || string.Equals(tagFormatName, PrimaryTagFormatName, StringComparison.OrdinalIgnoreCase);
                PDMTagUniquenessService service = GetUniquenessService();
                if (service != null)
                {
                    string slot = isPrimary ? PrimarySlotKey : tagFormatName;
                    // The shared service answers per slot; a non-primary format named F2 is
                    // checked under slot F2.
                    return service.IsTagUniqueBySlot(_objectId, tagValue, slot);
                }
                // Without the service the effective tag map answers; passing null for the primary
                // lets FindTagHits compose nozzle tags.
                return isPrimary ? FindTagHits(null, tagValue).Count == 0 : FindTagHits(tagFormatName, tagValue).Count == 0;
            }
            catch { return true; }
        }

        private PDMTagUniquenessService GetUniquenessService()
        {
            // Null when there is no tag manager, registry or service, or when the service is of
            // another type.
            return _ppm?.TagManager?.ObjectsTagRegistry?.UniquenessService as PDMTagUniquenessService;
        }

        public bool IsUniquenessReady
        {
            get
            {
                PDMTagUniquenessService service = GetUniquenessService();
                // With no shared service the lazily built map answers instead, so there is nothing
                // to wait for.
                return service == null || service.IsMapBuilt;
            }
        }

        public void EnsureUniquenessReady(Action<int, int> onProgress, CancellationToken cancellationToken)
        {
            // Does nothing without the shared service.
            GetUniquenessService()?.EnsureBuiltWithProgress(onProgress, cancellationToken);
        }

        public List<TagConflictLocation> GetTagConflictLocations(string tagValue)
        {
            return GetTagConflictLocations(PrimaryTagFormatName, tagValue);
        }

        public List<TagConflictLocation> GetTagConflictLocations(string tagFormatName, string tagValue)
        {
            // On an error the locations gathered so far are returned after logging.
            List<TagConflictLocation> result = new List<TagConflictLocation>();
            try
            {
                List<PlantObjectId> hits;
                PDMTagUniquenessService service = GetUniquenessService();
                if (service != null)
                {
                    // Same primary test as IsTagUnique.
                    bool isPrimary = string.IsNullOrEmpty(tagFormatName) || string.Equals(tagFormatName, PrimaryTagFormatName, StringComparison.OrdinalIgnoreCase);
                    string selfSlot = isPrimary ? PrimarySlotKey : tagFormatName;
                    // Row ids compare as int in every self check of this class.
                    int selfRow = (int)_objectId.RowId;
                    hits = new List<PlantObjectId>();
                    // Hits arrive as (object, slot) pairs. This object's own entry in the same
                    // slot is dropped, while its entries in other slots still count as conflicts.
                    foreach (var hit in service.GetHits(_objectId, tagValue, isPrimary))
                    {
                        if ((int)hit.Item1.RowId != selfRow || !string.Equals(hit.Item2, selfSlot, StringComparison.Ordinal))
                            hits.Add(hit.Item1);
                    }
                }
                else
                {
                    hits = FindTagHits(tagFormatName, tagValue);
                }
                if (hits.Count == 0) return result;

                // One location per class and drawing name, ignoring case: two conflicting objects
                // of one class on the same drawing give a single location.
                HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (PlantObjectId hitId in hits)
                {
                    // The id's ClassName is used when set; otherwise the database is asked.
                    string cls = string.IsNullOrWhiteSpace(hitId.ClassName)
                        ? _ppm.Database.GetObjectClassName(hitId) ?? string.Empty
                        : hitId.ClassName;
                    string clsDisplay = !string.IsNullOrEmpty(cls)
                        ? _ppm.Database.GetLocalizedClassDisplayName(cls) ?? cls
                        : string.Empty;
                    bool added = false;
                    // An object on several drawings gives one location per drawing.
                    foreach (string dwgGuid in GetObjectDrawingGuidList(hitId))
                    {
                        string dwgName = ResolveDrawingDisplay(dwgGuid);
                        if (string.IsNullOrEmpty(dwgName)) continue;
                        if (seen.Add(cls + "|" + dwgName))
                        {
                            // IsInOpenDrawing is always false from this provider.
                            result.Add(new TagConflictLocation { ClassName = cls, ClassDisplayName = clsDisplay, DrawingName = dwgName, IsInOpenDrawing = false });
                            added = true;
                        }
                    }
                    // An object with no resolvable drawing still adds one location for its class
                    // with an empty drawing name, once per class.
                    if (!added && seen.Add(cls + "|"))
                        result.Add(new TagConflictLocation { ClassName = cls, ClassDisplayName = clsDisplay, DrawingName = string.Empty, IsInOpenDrawing = false });
                }
            }
            catch (Exception ex) { Log.Error("GetTagConflictLocations(" + tagFormatName + ", " + tagValue + "): " + ex.Message, ex); }
            return result;
        }

        private List<string> GetObjectDrawingGuidList(PlantObjectId objId)
        {
            List<string> guids = new List<string>();
            try
            {
                // Collects all drawing guids of the object, skipping empty ones.
                StringCollection dbGuids = _ppm.Database.GetObjectDrawingGuids(objId);
                if (dbGuids != null)
                    foreach (string g in dbGuids)
                        if (!string.IsNullOrEmpty(g)) guids.Add(g);
                // The single-drawing lookup is tried only when the list is empty.
                if (guids.Count == 0 && _ppm.Database.ACPDatabase != null)
                {
                    string single = _ppm.Database.ACPDatabase.GetObjectDrawingGuid(objId);
                    if (!string.IsNullOrEmpty(single)) guids.Add(single);
                }
            }
            catch (Exception ex) { Log.Warn($"drawing guid lookup for {objId}: {ex.Message}"); }
            // Errors are logged, and any guids found before the error are returned.
            return guids;
        }

        /// <summary>Drawing number of the drawing, else its file name without extension.</summary>
        private string ResolveDrawingDisplay(string dwgGuid)
        {
            // No ACP database or an empty guid gives an empty string.
            IACPDatabase acpDb = _ppm?.Database?.ACPDatabase;
            if (acpDb == null || string.IsNullOrEmpty(dwgGuid)) return string.Empty;
            try
            {
                string display = acpDb.GetDrawingNumber(dwgGuid);
                if (string.IsNullOrWhiteSpace(display))
                {
                    // Falls back to the file name without extension: a drawing stored as P-101.dwg
                    // with no drawing number shows as P-101.
                    string dwgName = acpDb.GetDrawingName(dwgGuid, out string _);
                    if (!string.IsNullOrWhiteSpace(dwgName))
                        display = Path.GetFileNameWithoutExtension(dwgName);
                }
                return display ?? string.Empty;
            }
            catch (Exception ex)
            {
                Log.Warn("drawing name resolve for " + dwgGuid + ": " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>Comma-separated distinct drawing names of the object, resolved through <paramref name="dwgCache"/>.</summary>
        private string ResolveDwgDisplay(PlantObjectId objId, Dictionary<string, string> dwgCache)
        {
            // Results are cached per guid, empty ones too, so an unresolvable drawing is tried
            // once per cache.
            try
            {
                List<string> guids = GetObjectDrawingGuidList(objId);
                if (guids.Count == 0) return string.Empty;
                List<string> displays = new List<string>();
                HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string g in guids)
                {
                    if (string.IsNullOrEmpty(g)) continue;
                    if (!dwgCache.TryGetValue(g, out string display))
                    {
                        display = ResolveDrawingDisplay(g);
                        dwgCache[g] = display;
                    }
                    // Repeated display names are dropped ignoring case, so two drawings with the
                    // same number appear once; the rest are joined with ", ".
                    if (!string.IsNullOrEmpty(display) && seen.Add(display)) displays.Add(display);
                }
                return string.Join(", ", displays);
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Built on first access and then reused by FindTagHits and GetUsedPartNumbersGlobal.
        /// </summary>
        private Dictionary<string, List<(PlantObjectId Id, string Slot)>> EffectiveTagMap
        {
            get
            {
                if (_effectiveTagMap == null) BuildEffectiveTagMap();
                return _effectiveTagMap;
            }
        }

        /// <summary>
        /// Applies layers in order, so a later layer overrides an earlier one for the same row and
        /// slot: committed primary tags, unsaved placed-object primary edits, unsaved non-placed
        /// primary edits, additional-format property values, then pending NPO tasks. The working
        /// map is keyed by row id and slot, so each row holds one tag per slot; at the end it is
        /// inverted into tag → carriers. A layer that throws is logged and skipped.
        /// </summary>
        private void BuildEffectiveTagMap()
        {
            var byRowSlot = new Dictionary<int, Dictionary<string, (string Tag, PlantObjectId Id)>>();
            // Set overwrites the tag and id for that row and slot.
            void Set(int rowId, string slot, string tag, PlantObjectId id)
            {
                if (!byRowSlot.TryGetValue(rowId, out var slots))
                {
                    slots = new Dictionary<string, (string Tag, PlantObjectId Id)>(StringComparer.Ordinal);
                    byRowSlot[rowId] = slots;
                }
                slots[slot] = (tag, id);
            }
            // Clear removes just that slot of the row.
            void Clear(int rowId, string slot)
            {
                if (byRowSlot.TryGetValue(rowId, out var slots)) slots.Remove(slot);
            }

            // Committed primary tags of placed objects.
            try
            {
                // Each registry entry, keyed by tag, becomes the primary slot of its object's row.
                Dictionary<string, PlantObjectId> registryTags = _ppm?.Database?.GetPlacedObjectsRegistryTags();
                if (registryTags != null)
                    foreach (var kv in registryTags)
                        Set((int)kv.Value.RowId, PrimarySlotKey, kv.Key, kv.Value);
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap primary committed: " + ex.Message); }

            // Unsaved primary tag edits of placed objects.
            try
            {
                Dictionary<PlantObjectId, string> poChanges = _ppm?.ChangesManager?.GetPOTagDataCacheChanges();
                if (poChanges != null)
                    foreach (var kv in poChanges)
                    {
                        int rowId = (int)kv.Key.RowId;
                        string tag = kv.Value;
                        // An empty edited tag, or one TagUtils.IsComplete rejects, clears the
                        // primary slot, so such a tag never counts as a carrier.
                        if (string.IsNullOrEmpty(tag) || !TagUtils.IsComplete(tag))
                        {
                            Clear(rowId, PrimarySlotKey);
                            continue;
                        }
                        // Keeps the id already recorded for the row and replaces only the tag.
                        PlantObjectId id = byRowSlot.TryGetValue(rowId, out var slots) && slots.TryGetValue(PrimarySlotKey, out var existing) ? existing.Id : kv.Key;
                        Set(rowId, PrimarySlotKey, tag, id);
                    }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap primary PO: " + ex.Message); }

            // Unsaved primary tag edits of non-placed objects.
            try
            {
                Dictionary<PlantObjectId, string> npoChanges = _ppm?.ChangesManager?.GetNPOTagDataCacheChanges();
                if (npoChanges != null)
                    foreach (var kv in npoChanges)
                    {
                        int rowId = (int)kv.Key.RowId;
                        string tag = kv.Value;
                        // The same rule for non-placed objects, keyed by the edit's own id.
                        if (string.IsNullOrEmpty(tag) || !TagUtils.IsComplete(tag)) Clear(rowId, PrimarySlotKey);
                        else Set(rowId, PrimarySlotKey, tag, kv.Key);
                    }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap primary NPO: " + ex.Message); }

            // Additional-format properties: database values overlaid with cached edits, plus changed objects.
            try
            {
                var cfg = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                // The same P3d or PnId split as elsewhere.
                var classes = cfg == null ? null : (_ppm.PartType == ProjectPartType.Piping ? cfg.P3dClasses : cfg.PnIdClasses);
                if (classes != null)
                    foreach (var uc in classes)
                    {
                        if (uc == null || string.IsNullOrEmpty(uc.Name)) continue;
                        foreach (var p in uc.Properties)
                        {
                            if (p == null) continue;
                            string fmtName = p.AdditionalTagFormat;
                            string propName = p.Name;
                            // Only properties bound to an additional format become slots, each
                            // slot named after its format.
                            if (string.IsNullOrEmpty(fmtName) || string.IsNullOrEmpty(propName)) continue;

                            List<(PlantObjectId, string)> values;
                            // A failing column scan skips just that property.
                            try { values = _ppm.Database.GetAllNonEmptyValuesInClassColumn(uc.Name, propName, true) ?? new List<(PlantObjectId, string)>(); }
                            catch (Exception ex)
                            {
                                Log.Warn("scan " + uc.Name + "." + propName + ": " + ex.Message);
                                continue;
                            }

                            // Rows that have a database value; the changed-object pass below adds
                            // only rows not seen here.
                            HashSet<int> scannedRows = new HashSet<int>();
                            foreach (var (id, dbValue) in values)
                            {
                                int rowId = (int)id.RowId;
                                scannedRows.Add(rowId);
                                string value = dbValue;
                                try
                                {
                                    // A cached edit replaces the database value, and an edit to
                                    // empty clears the slot; a failing read keeps the database
                                    // value.
                                    object cached = _ppm.ChangesManager.GetObjectProperty(id, propName);
                                    if (cached != null) value = cached.ToString();
                                }
                                catch { }
                                if (string.IsNullOrEmpty(value)) Clear(rowId, fmtName);
                                else Set(rowId, fmtName, value, id);
                            }

                            // A null definition makes IsInClassHierarchy return false, so no
                            // changed objects are added for that class.
                            IClassDefinition classDefn = _ppm.Database.GetClassDefinition(uc.Name);
                            try
                            {
                                // Changed objects with no database value in this column are added
                                // when their class is uc.Name or derives from it. This pass runs
                                // once per format-bound property.
                                foreach (PlantObjectId changedId in _ppm.ChangesManager.GetChangedObjectIds())
                                {
                                    int rowId = (int)changedId.RowId;
                                    if (scannedRows.Contains(rowId)) continue;
                                    string cls = _ppm.Database.GetObjectClassName(changedId);
                                    if (string.IsNullOrEmpty(cls) || !IsInClassHierarchy(cls, classDefn)) continue;
                                    string value = _ppm.ChangesManager.GetObjectProperty(changedId, propName)?.ToString();
                                    if (!string.IsNullOrEmpty(value)) Set(rowId, fmtName, value, changedId);
                                }
                            }
                            catch (Exception ex) { Log.Warn("changed-scan " + uc.Name + "." + propName + ": " + ex.Message); }
                        }
                    }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap additional: " + ex.Message); }

            // Pending NPO tasks: adds/changes set additional-format slots, removes clear every slot of the row.
            try
            {
                // This layer runs only when the NPO utilities, the ACP database and the class list
                // are all present.
                INPOUtils npoUtils = _ppm?.NPOxUtils;
                IACPDatabase acpDb = _ppm?.Database?.ACPDatabase;
                var cfg = SettingsManager.Instance.AssignTagPropertiesConfiguration;
                var classes = cfg == null ? null : (_ppm.PartType == ProjectPartType.Piping ? cfg.P3dClasses : cfg.PnIdClasses);
                if (npoUtils != null && acpDb != null && classes != null)
                {
                    foreach (var usedClass in classes)
                    {
                        // For each task, every format-bound property of the class that appears in
                        // the task's Properties sets its slot, or clears it when empty.
                        void ApplyTasks(List<NPOTransferClass> tasks)
                        {
                            if (tasks == null) return;
                            foreach (NPOTransferClass task in tasks)
                            {
                                if (task == null || task.Properties == null) continue;
                                int rowId = (int)task.PlantObjectId.RowId;
                                foreach (var p in usedClass.Properties)
                                {
                                    if (p == null) continue;
                                    string fmtName = p.AdditionalTagFormat;
                                    string propName = p.Name;
                                    if (string.IsNullOrEmpty(fmtName) || string.IsNullOrEmpty(propName)) continue;
                                    // A task that lacks the property leaves that slot as it was.
                                    if (!task.Properties.TryGetValue(propName, out object raw)) continue;
                                    string value = raw?.ToString();
                                    if (string.IsNullOrEmpty(value)) Clear(rowId, fmtName);
                                    else Set(rowId, fmtName, value, task.PlantObjectId);
                                }
                            }
                        }

                        if (usedClass == null || string.IsNullOrEmpty(usedClass.Name)) continue;
                        // Add, then Change, then Remove, so a pending remove clears whatever an
                        // add or change set for that row.
                        try { ApplyTasks(npoUtils.GetRelatedTaskObjectIds(NPOTaskAction.Add, acpDb, usedClass.Name, null, null, DataViewObjectType.All)); }
                        catch (Exception ex) { Log.Warn("NPO Add scan " + usedClass.Name + ": " + ex.Message); }
                        try { ApplyTasks(npoUtils.GetRelatedTaskObjectIds(NPOTaskAction.Change, acpDb, usedClass.Name, null, null, DataViewObjectType.All)); }
                        catch (Exception ex) { Log.Warn("NPO Change scan " + usedClass.Name + ": " + ex.Message); }
                        try
                        {
                            List<NPOTransferClass> removed = npoUtils.GetRelatedTaskObjectIds(NPOTaskAction.Remove, acpDb, usedClass.Name, null, null, DataViewObjectType.All);
                            if (removed != null)
                                foreach (NPOTransferClass task in removed)
                                {
                                    if (task == null) continue;
                                    int rowId = (int)task.PlantObjectId.RowId;
                                    // A remove clears the primary slot and every format slot of
                                    // this class's configured properties.
                                    Clear(rowId, PrimarySlotKey);
                                    foreach (var p in usedClass.Properties)
                                    {
                                        if (p == null) continue;
                                        if (!string.IsNullOrEmpty(p.AdditionalTagFormat)) Clear(rowId, p.AdditionalTagFormat);
                                    }
                                }
                        }
                        catch (Exception ex) { Log.Warn("NPO Remove scan " + usedClass.Name + ": " + ex.Message); }
                    }
                }
            }
            catch (Exception ex) { Log.Warn("BuildEffectiveTagMap NPO XML: " + ex.Message); }

            // Inverts into tag → carriers, compared ordinally, so tags differing only in case are
            // different keys. Row 5 with primary "P-1" and slot F2 "X-9", plus row 7 with primary
            // "P-1", give "P-1" → [(5, primary), (7, primary)] and "X-9" → [(5, F2)].
            var map = new Dictionary<string, List<(PlantObjectId Id, string Slot)>>(StringComparer.Ordinal);
            foreach (var row in byRowSlot)
                foreach (var slot in row.Value)
                {
                    string tag = slot.Value.Tag;
                    if (string.IsNullOrEmpty(tag)) continue;
                    if (!map.TryGetValue(tag, out var entries))
                    {
                        entries = new List<(PlantObjectId Id, string Slot)>();
                        map[tag] = entries;
                    }
                    entries.Add((slot.Value.Id, slot.Key));
                }
            _effectiveTagMap = map;
        }

        /// <summary>
        /// Every other object (or another slot of this object) that carries <paramref name="tagValue"/>
        /// in the effective tag map. Primary nozzle tags are composed with their owner first.
        /// </summary>
        private List<PlantObjectId> FindTagHits(string tagFormatName, string tagValue)
        {
            // An empty tag has no hits.
            List<PlantObjectId> hits = new List<PlantObjectId>();
            if (string.IsNullOrEmpty(tagValue)) return hits;
            bool isPrimary = string.IsNullOrEmpty(tagFormatName) || string.Equals(tagFormatName, PrimaryTagFormatName, StringComparison.OrdinalIgnoreCase);
            string lookupTag = tagValue;
            if (isPrimary)
            {
                try
                {
                    // For a nozzle's primary tag, the lookup uses the tag composed with its owner
                    // by AssembleNozzleTag; a nozzle without a valid owner uses the tag as given.
                    if (_ppm.Database.IsNozzle(_objectId))
                    {
                        PlantObjectId owner = _ppm.Database.GetNozzleOwner(_objectId);
                        if (owner.IsValid) lookupTag = TagUtils.AssembleNozzleTag(tagValue, owner);
                    }
                }
                catch (Exception ex) { Log.Warn($"FindTagHits nozzle composition for {_objectId}: {ex.Message}"); }
            }
            // A tag absent from the map has no carriers.
            if (!EffectiveTagMap.TryGetValue(lookupTag, out var entries) || entries == null || entries.Count == 0) return hits;
            int selfRow = (int)_objectId.RowId;
            string selfSlot = isPrimary ? PrimarySlotKey : tagFormatName;
            foreach (var entry in entries)
            {
                // Only this object's entry in the same slot is skipped; the same tag in another of
                // its slots counts as a hit.
                if ((int)entry.Id.RowId != selfRow || !string.Equals(entry.Slot, selfSlot, StringComparison.Ordinal))
                    hits.Add(entry.Id);
            }
            return hits;
        }

        #endregion

        #region Part numbers

        /// <summary>
        /// The topmost class in <paramref name="className"/>'s base chain that still uses
        /// <paramref name="tagFormatName"/> as its tag format.
        /// </summary>
        public string GetTagFormatAnchorClass(string className, string tagFormatName)
        {
            // Empty inputs return className unchanged.
            if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(tagFormatName)) return className;
            try
            {
                IClassDefinition cur = _ppm?.Database?.GetClassDefinition(className);
                if (cur == null) return className;
                IClassDefinition anchor = cur;
                // Climbs while the base class uses the same format name, compared ordinally; the
                // first base with another or no format stops the climb. For C : B : A with B and A
                // on format F, the anchor is A; if only B uses F, it is B.
                while (cur.BaseClass != null && string.Equals(cur.BaseClass.TagFormatName, tagFormatName, StringComparison.Ordinal))
                {
                    cur = cur.BaseClass;
                    anchor = cur;
                }
                // A null class name falls back to className.
                return anchor.Name ?? className;
            }
            catch (Exception ex)
            {
                Log.Warn("GetTagFormatAnchorClass(" + className + ", " + tagFormatName + "): " + ex.Message);
                return className;
            }
        }

        /// <summary>
        /// Numbers already used in part <paramref name="partIndex"/> of every tag matching the format
        /// (other parts fixed by <paramref name="otherPartValues"/>). Null tells the caller to fall back.
        /// </summary>
        public HashSet<int> GetUsedPartNumbersGlobal(string tagFormatName, int partIndex, IReadOnlyDictionary<string, string> otherPartValues)
        {
            // Null tells the caller to fall back; an empty set means no number is in use.
            if (string.IsNullOrEmpty(tagFormatName) || partIndex < 0 || _ppm?.Database == null) return null;
            HashSet<int> used = new HashSet<int>();
            try
            {
                TagFormat format = _ppm.Database.GetTagFormatByName(tagFormatName);
                string filters = otherPartValues == null ? "null" : string.Join(",", otherPartValues.Select(kv => kv.Key + "=" + kv.Value));
                // An unknown format, or a part index past the last part, also returns null.
                if (format == null || format.Parts == null || partIndex >= format.Parts.Count)
                {
                    Log.Debug(string.Format("[nN-DBG] GetUsedPartNumbersGlobal: format='{0}' partIndex={1} formatNull={2} parts={3} → return null (caller falls back)",
                        tagFormatName, partIndex, format == null, format?.Parts?.Count ?? -1));
                    return null;
                }
                // The pattern is null when the part at partIndex is null.
                string pattern = BuildFormatPatternRegex(format, partIndex, otherPartValues, out int captureGroup);
                // Evaluating EffectiveTagMap for this log call builds the map on first use,
                // whichever path follows.
                Log.Debug(string.Format("[nN-DBG] GetUsedPartNumbersGlobal: format='{0}' partIndex={1} filters=[{2}] pattern='{3}' captureGroup={4} mapCount={5}",
                    tagFormatName, partIndex, filters, pattern, captureGroup, EffectiveTagMap?.Count ?? -1));
                if (pattern == null) return null;

                PDMTagUniquenessService service = GetUniquenessService();
                if (service != null)
                {
                    string servicePattern = pattern;
                    try
                    {
                        // For a nozzle, the owner suffix (AssembleNozzleTag with an empty tag) is
                        // inserted before the end anchor, so only tags ending in this owner's
                        // suffix match.
                        if (_objectId.IsValid && _ppm.Database.IsNozzle(_objectId))
                        {
                            PlantObjectId owner = _ppm.Database.GetNozzleOwner(_objectId);
                            if (owner.IsValid)
                            {
                                string nozzleSuffix = TagUtils.AssembleNozzleTag(string.Empty, owner);
                                servicePattern = servicePattern.TrimEnd('$') + Regex.Escape(nozzleSuffix) + "$";
                            }
                        }
                    }
                    catch (Exception ex) { Log.Warn("GetUsedPartNumbersGlobal nozzle-suffix: " + ex.Message); }

                    Regex serviceRegex = new Regex(servicePattern, RegexOptions.CultureInvariant);
                    // Tag keys of every other row are matched, and the captured digits are parsed
                    // as numbers.
                    foreach (string key in service.EnumerateTagKeysExcludingSelfRow((int)_objectId.RowId))
                    {
                        Match m = serviceRegex.Match(key);
                        // Digit runs too large for int fail TryParse and are ignored.
                        if (m.Success && captureGroup > 0 && captureGroup < m.Groups.Count && int.TryParse(m.Groups[captureGroup].Value, out int n))
                            used.Add(n);
                    }
                    Log.Debug(string.Format("[nN-DBG] GetUsedPartNumbersGlobal (shared service): pattern='{0}' captureGroup={1} resultCount={2}", servicePattern, captureGroup, used.Count));
                    return used;
                }

                bool selfIsNozzle = false;
                PlantObjectId selfOwner = default(PlantObjectId);
                try
                {
                    if (_objectId.IsValid && _ppm.Database.IsNozzle(_objectId))
                    {
                        selfIsNozzle = true;
                        selfOwner = _ppm.Database.GetNozzleOwner(_objectId);
                    }
                }
                catch (Exception ex) { Log.Warn("GetUsedPartNumbersGlobal self-nozzle check: " + ex.Message); }

                // The map path uses the pattern without a suffix; nozzle ownership is checked per
                // carrier below.
                Regex regex = new Regex(pattern, RegexOptions.CultureInvariant);
                int selfRow = (int)_objectId.RowId;
                int matched = 0, skippedSelf = 0, included = 0;
                // Collects roughly 200 characters of non-matching tags for the debug log only.
                StringBuilder sampleNonMatch = new StringBuilder();
                foreach (var entry in EffectiveTagMap)
                {
                    Match m = regex.Match(entry.Key);
                    if (!m.Success)
                    {
                        if (sampleNonMatch.Length < 200) sampleNonMatch.Append(entry.Key).Append("|");
                        continue;
                    }
                    matched++;
                    if (captureGroup <= 0 || captureGroup >= m.Groups.Count) continue;

                    // A tag counts unless its only carriers are this object (or, for a nozzle, nozzles of other owners).
                    bool include = false;
                    int entryCount = 0, selfHits = 0;
                    foreach (var hit in entry.Value)
                    {
                        entryCount++;
                        // This object's own entries never make a tag count.
                        if ((int)hit.Id.RowId == selfRow) { selfHits++; continue; }
                        // When this object is a nozzle, a carrier counts only if it is a nozzle
                        // whose valid owner equals this nozzle's owner. Any other carrier,
                        // including one whose lookup throws, is passed over.
                        if (selfIsNozzle)
                        {
                            try
                            {
                                if (!_ppm.Database.IsNozzle(hit.Id)) continue;
                                PlantObjectId owner = _ppm.Database.GetNozzleOwner(hit.Id);
                                if (!owner.IsValid) continue;
                                if (!selfOwner.IsValid || (int)owner.RowId != (int)selfOwner.RowId) continue;
                            }
                            catch { continue; }
                        }
                        include = true;
                        break;
                    }
                    Log.Debug(string.Format("[nN-DBG]   match tag='{0}' entries={1} selfHits={2} include={3}", entry.Key, entryCount, selfHits, include));
                    // Tags with no counting carrier are tallied in skippedSelf and add no number.
                    if (!include) skippedSelf++;
                    else if (int.TryParse(m.Groups[captureGroup].Value, out int n))
                    {
                        used.Add(n);
                        included++;
                    }
                }
                Log.Debug(string.Format("[nN-DBG] GetUsedPartNumbersGlobal: selfRow={0} selfIsNozzle={1} matched={2} skippedSelf={3} included={4} resultCount={5} sampleNonMatch='{6}'",
                    selfRow, selfIsNozzle, matched, skippedSelf, included, used.Count, sampleNonMatch));
            }
            catch (Exception ex) { Log.Error(string.Format("GetUsedPartNumbersGlobal({0}, {1}): {2}", tagFormatName, partIndex, ex.Message), ex); }
            return used;
        }

        /// <summary>
        /// Anchored regex for the format with a digit capture group at <paramref name="partIndex"/>;
        /// other Property/Input parts with a known value match literally, the rest match anything.
        /// </summary>
        private static string BuildFormatPatternRegex(TagFormat format, int partIndex, IReadOnlyDictionary<string, string> otherPartValues, out int captureGroup)
        {
            // Starts with no capture group; a format without parts gives null.
            captureGroup = 0;
            if (format?.Parts == null) return null;
            StringBuilder sb = new StringBuilder();
            sb.Append('^');
            int group = 0;
            for (int i = 0; i < format.Parts.Count; i++)
            {
                TagPart part = format.Parts[i];
                // A null part adds nothing, not even its separator. If the part at partIndex is
                // null, no group is made and null is returned.
                if (part == null) continue;
                if (i == partIndex)
                {
                    // Only the part at partIndex adds a group, so captureGroup is 1 whenever a
                    // pattern is returned.
                    group++;
                    captureGroup = group;
                    sb.Append(@"(\d+)");
                }
                else
                {
                    string value = null;
                    if ((part.TagPartType == TagPartType.Property || part.TagPartType == TagPartType.Input)
                        && otherPartValues != null && !string.IsNullOrEmpty(part.Property))
                        otherPartValues.TryGetValue(part.Property, out value);
                    // Known values go through GenerateFormattedValue, using the raw value when it
                    // returns null, and are escaped; other parts match any text lazily. Parts
                    // [Area with separator "-", Number] at partIndex 1, with Area = "10" formatted
                    // as "10", give ^10-(\d+)$.
                    if (!string.IsNullOrEmpty(value))
                        sb.Append(Regex.Escape(part.GenerateFormattedValue(value) ?? value));
                    else
                        sb.Append(".*?");
                }
                // Separators follow every part except the last, and only when non-empty.
                if (i < format.Parts.Count - 1 && !string.IsNullOrEmpty(part.Separator))
                    sb.Append(Regex.Escape(part.Separator));
            }
            sb.Append('$');
            return captureGroup == 0 ? null : sb.ToString();
        }

        /// <summary>
        /// Numbers used in <paramref name="numberPropertyName"/> by other objects of
        /// <paramref name="anchorClassName"/> whose filter properties equal <paramref name="otherPartFilters"/>.
        /// </summary>
        public HashSet<int> GetUsedPartNumbersInScope(string numberPropertyName, string anchorClassName, IReadOnlyDictionary<string, string> otherPartFilters)
        {
            HashSet<int> used = new HashSet<int>();
            // Empty inputs return an empty set, not null.
            if (string.IsNullOrEmpty(numberPropertyName) || string.IsNullOrEmpty(anchorClassName)) return used;
            try
            {
                if (_ppm?.Database == null) return used;
                HashSet<int> filterRows = null;
                // Each filter narrows the candidate rows by intersection, matching raw database
                // values ordinally: Area = 10 on rows {1, 2, 3} and Unit = U1 on {2, 3, 4} leave
                // {2, 3}. An empty intersection returns at once.
                if (otherPartFilters != null && otherPartFilters.Count > 0)
                {
                    foreach (var filter in otherPartFilters)
                    {
                        var filterValues = _ppm.Database.GetAllNonEmptyValuesInClassColumn(anchorClassName, filter.Key, true) ?? new List<(PlantObjectId, string)>();
                        HashSet<int> rows = new HashSet<int>();
                        foreach (var (id, value) in filterValues)
                            if (string.Equals(value, filter.Value, StringComparison.Ordinal)) rows.Add((int)id.RowId);
                        filterRows = filterRows == null ? rows : new HashSet<int>(filterRows.Intersect(rows));
                        if (filterRows.Count == 0) return used;
                    }
                }

                // Numbers come from the anchor class's database column values; cached edits are
                // not read here.
                var numbers = _ppm.Database.GetAllNonEmptyValuesInClassColumn(anchorClassName, numberPropertyName, true) ?? new List<(PlantObjectId, string)>();
                int selfRow = (int)_objectId.RowId;
                bool selfIsNozzle = false;
                PlantObjectId selfOwner = default(PlantObjectId);
                try
                {
                    if (_objectId.IsValid && _ppm.Database.IsNozzle(_objectId))
                    {
                        selfIsNozzle = true;
                        selfOwner = _ppm.Database.GetNozzleOwner(_objectId);
                    }
                }
                catch (Exception ex) { Log.Warn("GetUsedPartNumbersInScope self-nozzle check: " + ex.Message); }

                foreach (var (id, value) in numbers)
                {
                    int rowId = (int)id.RowId;
                    // This object's own value never counts.
                    if (rowId == selfRow) continue;
                    if (filterRows != null && !filterRows.Contains(rowId)) continue;
                    // The same nozzle rule as the global scan: only nozzles of this nozzle's owner
                    // count.
                    if (selfIsNozzle)
                    {
                        try
                        {
                            if (!_ppm.Database.IsNozzle(id)) continue;
                            PlantObjectId owner = _ppm.Database.GetNozzleOwner(id);
                            if (!owner.IsValid) continue;
                            if (!selfOwner.IsValid || (int)owner.RowId != (int)selfOwner.RowId) continue;
                        }
                        catch { continue; }
                    }
                    // Values that don't parse as int are ignored.
                    if (int.TryParse(value, out int n)) used.Add(n);
                }
            }
            catch (Exception ex) { Log.Error("GetUsedPartNumbersInScope(" + numberPropertyName + ", " + anchorClassName + "): " + ex.Message, ex); }
            return used;
        }

        /// <summary>PDM keeps no autogen counters.</summary>
        public bool TryGetAutogenCounter(string counterName, bool drawingScoped, out int lastUsed, out int increment)
        {
            lastUsed = 0;
            increment = 0;
            return false;
        }

        /// <summary>
        /// Nothing to advance, since this provider keeps no counters.
        /// </summary>
        public void AdvanceAutogenCounter(string counterName, bool drawingScoped, int lastUsed)
        {
        }

        #endregion

        #region Writes

        /// <summary>
        /// Edit mode offers no further properties, and SaveAdditionalPropertyNames below stores
        /// nothing.
        /// </summary>
        public List<string> GetAvailablePropertiesForEditMode(List<string> currentAdditionalPropertyNames) => new List<string>();

        public void SaveAdditionalPropertyNames(List<string> propertyNames)
        {
        }

        public void SetPropertyValuesBatch(Dictionary<string, string> values, string primaryTagValue)
        {
            // With nothing to write and no tag, this returns without touching the tag manager.
            if ((values == null || values.Count == 0) && string.IsNullOrEmpty(primaryTagValue)) return;
            try
            {
                // If the tag manager marks this object as being tag-edited, the mark is cleared
                // before writing.
                if (_ppm?.TagManager != null && _ppm.TagManager.CurrentlyTagEditedObject == _objectId)
                    _ppm.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;

                List<ObjectPropertyChangeData> changes = new List<ObjectPropertyChangeData>();
                List<ObjectPropertyPair> dependents = new List<ObjectPropertyPair>();
                if (values != null)
                    foreach (var kv in values)
                    {
                        // Each write targets this object, and null values are written as empty.
                        changes.Add(new ObjectPropertyChangeData(_objectId, kv.Key, kv.Value ?? string.Empty, ChangeSource.User, null));
                        dependents.Add(new ObjectPropertyPair(_objectId, kv.Key));
                    }
                // The Tag change is added last and lists every written property as a dependent, or
                // null when there are none.
                if (!string.IsNullOrEmpty(primaryTagValue))
                    changes.Add(new ObjectPropertyChangeData(_objectId, "Tag", primaryTagValue, ChangeSource.Tag, dependents.Count > 0 ? dependents : null));
                // All changes go to the change manager in one SetNewDataBatch call.
                _ppm.ChangesManager.SetNewDataBatch(changes, PlantObjectId.Null);
            }
            catch (Exception ex) { Log.Error("SetPropertyValuesBatch: " + ex.Message, ex); }
        }

        public void SetPropertyValuesBatch(IReadOnlyList<TagFormatPropertyWrite> writes, string primaryTagValue)
        {
            if ((writes == null || writes.Count == 0) && string.IsNullOrEmpty(primaryTagValue)) return;
            try
            {
                if (_ppm?.TagManager != null && _ppm.TagManager.CurrentlyTagEditedObject == _objectId)
                    _ppm.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;

                List<ObjectPropertyChangeData> changes = new List<ObjectPropertyChangeData>();
                List<ObjectPropertyPair> dependents = new List<ObjectPropertyPair>();
                if (writes != null)
                    foreach (TagFormatPropertyWrite write in writes)
                    {
                        // Null writes, and writes without a property name, are skipped.
                        if (write == null || string.IsNullOrEmpty(write.PropertyName)) continue;
                        PlantObjectId target;
                        if (string.IsNullOrEmpty(write.RelatedClassName))
                            target = _objectId;
                        else
                        {
                            // Related writes go to the cached related instance; without one, the
                            // write is skipped with a warning.
                            target = ResolveRelated(write.RelatedClassName);
                            if (target.IsNull)
                            {
                                Log.Warn("SetPropertyValuesBatch skipped " + write.RelatedClassName + "." + write.PropertyName + " — no related instance.");
                                continue;
                            }
                        }
                        changes.Add(new ObjectPropertyChangeData(target, write.PropertyName, write.Value ?? string.Empty, ChangeSource.User, null));
                        dependents.Add(new ObjectPropertyPair(target, write.PropertyName));
                    }
                if (!string.IsNullOrEmpty(primaryTagValue))
                    changes.Add(new ObjectPropertyChangeData(_objectId, "Tag", primaryTagValue, ChangeSource.Tag, dependents.Count > 0 ? dependents : null));
                // If every write was skipped and there is no tag, nothing is sent.
                if (changes.Count == 0) return;
                // This overload sets SkipForceSyncPropagationOnce right before its batch; the
                // dictionary overload does not.
                _ppm.ChangesManager.SkipForceSyncPropagationOnce = true;
                _ppm.ChangesManager.SetNewDataBatch(changes, PlantObjectId.Null);
            }
            catch (Exception ex) { Log.Error("SetPropertyValuesBatch(writes): " + ex.Message, ex); }
        }

        public void SetPropertyValue(string propertyName, string value)
        {
            SetPropertyValue(propertyName, value, null);
        }

        /// <summary>
        /// A single write with no dependents, sent through SetNewData; a related write with no
        /// related instance is skipped.
        /// </summary>
        public void SetPropertyValue(string propertyName, string value, string relatedClassName)
        {
            try
            {
                if (_ppm?.TagManager != null && _ppm.TagManager.CurrentlyTagEditedObject == _objectId)
                    _ppm.TagManager.CurrentlyTagEditedObject = PlantObjectId.Null;

                PlantObjectId target = _objectId;
                if (!string.IsNullOrEmpty(relatedClassName))
                {
                    target = ResolveRelated(relatedClassName);
                    if (target.IsNull)
                    {
                        Log.Warn("SetPropertyValue(" + propertyName + ", " + value + ", related=" + relatedClassName + "): no related instance, skipping");
                        return;
                    }
                }
                // Null is written as an empty string.
                _ppm.ChangesManager.SetNewData(target, propertyName, value ?? string.Empty, ChangeSource.User, null);
            }
            catch (Exception ex) { Log.Error("SetPropertyValue(" + propertyName + ", " + value + ", related=" + relatedClassName + "): " + ex.Message, ex); }
        }

        /// <summary>
        /// Does nothing, since this provider has no annotation model.
        /// </summary>
        public void ApplyAnnotation(string annotationStyleName)
        {
        }

        #endregion

        /// <summary>
        /// Piping parts map to P3d; a null part manager or any other part type maps to PnId. Every
        /// project-type guard in this class compares against this value.
        /// </summary>
        public PickerProjectType ProjectType
        {
            get
            {
                if (_ppm == null || _ppm.PartType != ProjectPartType.Piping) return PickerProjectType.PnId;
                return PickerProjectType.P3d;
            }
        }
    }
}
