/*
 * Keeps extra tag-valued properties on plant objects in step with the additional tag formats
 * configured per class. The manager listens to the changes manager's data-change event, and when
 * an object is added or an edit proposal arrives it recomputes the affected formats. For each
 * format it builds the tag value with a TagValueBuilder, turns a complete but non-unique tag into
 * an incomplete one, and writes the value only if it differs from the stored one. Per-class format
 * entries are built lazily from the settings and cached until the configuration-changed event
 * clears them. A set of row keys blocks nested updates of a row whose writes are still in
 * progress.
 */
using AssignTagPropertiesConfig = FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Must be disposed to unhook its handler from the static configuration event, which otherwise
    /// keeps this instance reachable.
    /// </summary>
    public class AdditionalTagManager:IDisposable
    {
        /// <summary>
        /// One additional tag to maintain: the format that computes the value and the object
        /// property that receives it.
        /// </summary>
        private class AdditionalFormatEntry
        {
            public string DestinationPropertyName;
            public string TagFormatName;
            public TagFormat Format;
        }
        private readonly IProjectPart_ _projectPart;
        private readonly IDatabase_ _database;
        private readonly IProjectPartChangesManager _changesManager;
        private readonly ITagPartValueProvider _tagPartValueProvider;
        private readonly TagManager _tagManager;
        /// <summary>
        /// True only for a Piping part; BuildEntries then reads P3dClasses instead of PnIdClasses.
        /// </summary>
        private readonly bool _isP3D;
        /// <summary>
        /// Also caches null for classes with no applicable formats, so those classes are not
        /// rebuilt until Reinitialize clears the cache.
        /// </summary>
        private readonly Dictionary<string, List<AdditionalFormatEntry>> _entriesByClass =
            new Dictionary<string, List<AdditionalFormatEntry>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Holds RowGuid keys; objects without a RowGuid all share the empty key, so only one of
        /// them can be updated at a time.
        /// </summary>
        private readonly HashSet<string> _rowsBeingUpdated =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool _disposed;

        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// The tag manager may be null; later code reaches it only through null checks.
        /// </summary>
        public AdditionalTagManager(IProjectPart_ projectPart, IProjectPartChangesManager changesManager,
            ITagPartValueProvider tagPartValueProvider, TagManager tagManager)
        {
            _projectPart = projectPart ?? throw new ArgumentNullException(nameof(projectPart));
            _changesManager = changesManager ?? throw new ArgumentNullException(nameof(changesManager));
            _tagPartValueProvider = tagPartValueProvider ?? throw new ArgumentNullException(nameof(tagPartValueProvider));
            _tagManager = tagManager;
            _database = projectPart.Database;
            _isP3D = projectPart.PartType == ProjectPartType.Piping;

            _changesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;

            // Removing before adding leaves at most one subscription of this handler on the static
            // event.
            AssignTagPropertiesConfig.UsedClasses.AssignTagPropertiesConfigurationChanged -= OnAssignTagConfigurationChanged;
            AssignTagPropertiesConfig.UsedClasses.AssignTagPropertiesConfigurationChanged += OnAssignTagConfigurationChanged;
        }

        public void Dispose()
        {
            // Repeat calls do nothing, and failures while unhooking are ignored so the caches are
            // still cleared.
            if (_disposed) return;
            _disposed = true;

            try { _changesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent; } catch { }
            try
            {
                AssignTagPropertiesConfig.UsedClasses.AssignTagPropertiesConfigurationChanged -= OnAssignTagConfigurationChanged;
            }
            catch { }

            _entriesByClass.Clear();
            _rowsBeingUpdated.Clear();
        }

        /// <summary>
        /// Clears only the entry cache, so the next lookup rebuilds entries from the current
        /// settings; rows in progress are untouched.
        /// </summary>
        public void Reinitialize()
        {
            if (_disposed) return;
            _entriesByClass.Clear();
        }

        private void OnAssignTagConfigurationChanged(object sender, System.EventArgs e)
        {
            Reinitialize();
        }

        private void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            if (_disposed) return;

            try
            {
                var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                // With the override switched off, every change is ignored.
                if (settings == null || !settings.OverrideStandardDialog) return;

                foreach (var change in e.Changes)
                {
                    // Each change has its own try, so one failing object does not stop the rest of
                    // the batch.
                    try
                    {
                        if (change.ChangeType == ChangeType.EditProposal)
                        {
                            var proposal = (PlantObjectEditProposalInfo)(object)change;

                            // Skip the object currently being edited via the standard tag editing dialog
                            if (_tagManager != null && change.PlantObjectId == _tagManager.CurrentlyTagEditedObject) continue;

                            // Passing the property name limits recomputation to formats whose
                            // parts read that property.
                            UpdateAdditionalTagsForObject(settings, change.PlantObjectId, proposal.PropertyName);
                        }
                        else if (change.ChangeType == ChangeType.Added)
                        {
                            var added = (PlantObjectAddedInfo)(object)change;
                            // A null property name makes every entry of the new object recompute.
                            UpdateAdditionalTagsForObject(settings, added.PlantObjectId, null);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error("[AdditionalTagManager] per-change", ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[AdditionalTagManager.OnChangesManager_DataChangesEvent]", ex);
            }
        }

        /// <summary>
        /// Shared path for event-driven and explicit recomputation; the settings object decides
        /// which class list and formats apply.
        /// </summary>
        private void UpdateAdditionalTagsForObject(
            AssignTagPropertiesConfig.UsedClasses settings,
            PlantObjectId objId,
            string changedPropName,
            ChangeSource changeSource = ChangeSource.User)
        {
            string rowKey = GetRowKey(objId);

            // Avoid requeue: if this row is already being updated, skip
            if (_rowsBeingUpdated.Contains(rowKey)) return;

            string className = _database.GetObjectClassName(objId);
            if (string.IsNullOrEmpty(className)) return;

            var entries = GetOrBuildEntries(settings, className);
            if (entries == null || entries.Count == 0) return;

            // The key is added only once there is work to do, and the finally block removes it
            // even if a write throws.
            _rowsBeingUpdated.Add(rowKey);
            try
            {
                foreach (var entry in entries)
                {
                    // If changedPropName known, only recompute if this format uses that property
                    if (!string.IsNullOrEmpty(changedPropName) && !IsPropertyUsedInFormat(entry.Format, changedPropName))
                        continue;

                    RecomputeAndWrite(objId, entry, changeSource);
                }
            }
            finally
            {
                _rowsBeingUpdated.Remove(rowKey);
            }
        }

        private void RecomputeAndWrite(PlantObjectId objId, AdditionalFormatEntry entry,
            ChangeSource changeSource = ChangeSource.User)
        {
            try
            {
                // Use a temporary TagValueBuilder
                var builder = new TagValueBuilder(objId, entry.Format, string.Empty,
                    _tagPartValueProvider, _projectPart, (IObjectDataAccessor)_changesManager, (IAutogenPropertyProvider)null);

                // The properties the builder read are passed on with the write in SetNewData.
                string value = builder.GetTagValue(out List<ObjectPropertyPair> usedProperties);

                // Apply uniqueness processing for complete tags only
                if (!string.IsNullOrEmpty(value) && TagUtils.IsComplete(value))
                {
                    var uniquenessService = _tagManager?.ObjectsTagRegistry?.UniquenessService;
                    if (uniquenessService != null &&
                        !uniquenessService.IsTagUnique(objId, value, entry.DestinationPropertyName))
                    {
                        // A clash with another object leaves the value stored in incomplete form
                        // instead of as a duplicate.
                        value = TagUtils.MakeTagIncomplete(value);
                    }
                }

                // Only write if value changed
                string currentValue = _changesManager.GetObjectProperty(objId, entry.DestinationPropertyName)?.ToString()
                                      ?? string.Empty;
                // Null on either side counts as empty, so a stored null and a computed empty
                // string cause no write.
                if (string.Equals(currentValue, value ?? string.Empty, StringComparison.Ordinal))
                    return;

                _changesManager.SetNewData(objId, entry.DestinationPropertyName, value ?? string.Empty, objId,
                    changeSource, usedProperties);
            }
            catch (System.Exception ex)
            {
                // Errors are logged with object, destination property and format name and are not
                // rethrown.
                Log.Error($"[AdditionalTagManager.RecomputeAndWrite] obj={objId} prop={entry.DestinationPropertyName} fmt={entry.TagFormatName}", ex);
            }
        }

        /// <summary>
        /// Only AutogenProperty and ITEMTAG1Prop parts are compared, case-insensitively; an edit to
        /// a property used by other part types triggers no recompute.
        /// </summary>
        private static bool IsPropertyUsedInFormat(TagFormat format, string changedPropName)
        {
            if (format?.Parts == null || string.IsNullOrEmpty(changedPropName)) return false;

            foreach (var part in format.Parts)
            {
                if (part.TagPartType == TagPartType.AutogenProperty || part.TagPartType == TagPartType.ITEMTAG1Prop)
                {
                    if (string.Equals(part.Property, changedPropName, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        public bool AdditionalFormatsEnabled =>
            SettingsManager.Instance?.AssignTagPropertiesConfiguration?.OverrideStandardDialog ?? false;

        /// <summary>
        /// Recomputes every entry for the object whatever changed, still subject to the override
        /// setting and the row guard.
        /// </summary>
        public void RecomputeAllForObject(PlantObjectId objId,
            ChangeSource changeSource = ChangeSource.User)
        {
            var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            if (settings == null || !settings.OverrideStandardDialog) return;
            UpdateAdditionalTagsForObject(settings, objId, null, changeSource);
        }

        /// <summary>
        /// Reads the stored values without recomputing them; the result maps format name to
        /// destination property and value, and it is empty when the override is off or the class is
        /// unknown.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, string>> GetAdditionalTagValues(PlantObjectId objId)
        {
            var result = new Dictionary<string, KeyValuePair<string, string>>(StringComparer.OrdinalIgnoreCase);

            var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            if (settings == null || !settings.OverrideStandardDialog)
                return result;

            var className = _database.GetObjectClassName(objId);
            if (string.IsNullOrEmpty(className)) return result;

            var entries = GetOrBuildEntries(settings, className);
            if (entries == null) return result;

            foreach (var entry in entries)
            {
                var value = _changesManager.GetObjectProperty(objId, entry.DestinationPropertyName);
                result[entry.TagFormatName] = new KeyValuePair<string, string>(
                    entry.DestinationPropertyName,
                    value?.ToString() ?? string.Empty);
            }

            return result;
        }

        /// <summary>
        /// A cached null is returned as is, so callers must handle null as well as an empty list.
        /// </summary>
        private List<AdditionalFormatEntry> GetOrBuildEntries(
            AssignTagPropertiesConfig.UsedClasses settings, string className)
        {
            if (_entriesByClass.TryGetValue(className, out var cached))
                return cached;

            var entries = BuildEntries(settings, className);
            _entriesByClass[className] = entries;
            return entries;
        }

        /// <summary>
        /// Collects formats from the object's class and each base class in turn, so a format named
        /// at a more derived level wins. For example, if both Pump and its base Equipment list
        /// format F, only Pump's property receives F.
        /// </summary>
        private List<AdditionalFormatEntry> BuildEntries(
            AssignTagPropertiesConfig.UsedClasses settings, string className)
        {
            var classList = _isP3D ? settings.P3dClasses : settings.PnIdClasses;
            // No configured classes for this part type means no additional tags at all.
            if (classList == null || classList.Count == 0) return null;

            var classDef = _database.GetClassDefinition(className);
            if (classDef == null) return null;

            var result = new List<AdditionalFormatEntry>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Mark the main tag format name as seen — it must never appear in additional entries
            var mainTagFormatName = classDef.TagFormatName;
            if (!string.IsNullOrEmpty(mainTagFormatName))
                seen.Add(mainTagFormatName);

            // Walk from the object's actual class up through its base classes
            for (IClassDefinition cd = classDef; cd != null; cd = cd.BaseClass)
            {
                foreach (var uc in classList)
                {
                    // Configured classes are matched to the hierarchy by name, ignoring case.
                    if (!string.Equals(uc.Name, cd.Name, StringComparison.OrdinalIgnoreCase)) continue;
                    if (uc.Properties == null) continue;

                    foreach (var prop in uc.Properties)
                    {
                        var formatName = prop?.AdditionalTagFormat;
                        if (string.IsNullOrEmpty(formatName)) continue;
                        // A format name is used only once per class chain, and the main tag format
                        // is never added.
                        if (!seen.Add(formatName)) continue; // dedup by TagFormatName, also skips the main tag format name

                        var format = _database.GetTagFormatByName(formatName);
                        // An unknown format is skipped, and its name stays in the seen set, so
                        // base classes cannot add it either.
                        if (format == null) continue;

                        result.Add(new AdditionalFormatEntry
                        {
                            DestinationPropertyName = prop!.Name,
                            TagFormatName = formatName,
                            Format = format
                        });
                    }
                }
            }

            // An empty result becomes null, which callers treat as nothing to do.
            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// Row keys come from the RowGuid alone, with null mapped to an empty string.
        /// </summary>
        private static string GetRowKey(PlantObjectId objId)
        {
            // Use the row GUID as rowKey
            return objId.RowGuid ?? string.Empty;
        }
    }
}
