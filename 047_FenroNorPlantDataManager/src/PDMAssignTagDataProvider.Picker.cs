/*
 * Backs the Tag-properties picker. It serves the class tree, property lists, related classes and
 * tag format names from the project database, and keeps the user's edits to property states,
 * additional tag formats and property order in a PickerSession. CommitPickerSession later writes
 * those edits into the AssignTagPropertiesConfiguration. Getters look in the session first and
 * fall back to the committed config, so the dialog shows pending edits before they are saved. The
 * expected order is BeginPickerSession, then setters and moves, then Commit or Rollback; setters
 * create a session if none exists, and both ends discard it. Most database-backed queries answer
 * empty or null when the requested project type differs from this provider's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantCommonUI.AssignTag;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon.Cloud;
using Configs = FenroNor.PlantProjectConfig.Configs;

namespace FenroNor.PlantDataManager
{
    // Assign Tag-properties picker support (class tree / TagFormat / class order) for the PDM
    // provider. Edits accumulate in a session and are committed to the project's
    // AssignTagPropertiesConfiguration in one save.
    internal partial class PDMAssignTagDataProvider
    {
        /// <summary>
        /// Holds every pending picker edit. Own-property entries are keyed by (project type, class,
        /// property), and related-container entries add the related class name as a fourth item.
        /// ClassOrder is keyed by (project type, class, related class), with an empty related class
        /// for the native view. In Formats and RelatedFormats, an empty string means the format was
        /// explicitly cleared rather than left unset.
        /// </summary>
        private sealed class PickerSession
        {
            public readonly Dictionary<(PickerProjectType, string, string), PickerPropertyState> States =
                new Dictionary<(PickerProjectType, string, string), PickerPropertyState>();
            public readonly Dictionary<(PickerProjectType, string, string), string> Formats =
                new Dictionary<(PickerProjectType, string, string), string>();
            /// <summary>
            /// Each list is a whole property order captured by MovePickerProperty; a later move on
            /// the same key replaces it.
            /// </summary>
            public readonly Dictionary<(PickerProjectType, string, string), List<string>> ClassOrder =
                new Dictionary<(PickerProjectType, string, string), List<string>>();
            public readonly Dictionary<(PickerProjectType, string, string, string), PickerPropertyState> RelatedStates =
                new Dictionary<(PickerProjectType, string, string, string), PickerPropertyState>();
            public readonly Dictionary<(PickerProjectType, string, string, string), string> RelatedFormats =
                new Dictionary<(PickerProjectType, string, string, string), string>();
        }

        /// <summary>Begins a picker session — subsequent setters accumulate in memory; CommitPickerSession writes once. A fresh session drops any stale pending edits.</summary>
        public void BeginPickerSession()
        {
            // Replaces any existing session, so edits not yet committed are lost.
            _pickerSession = new PickerSession();
        }

        /// <summary>
        /// Applies the set of picker edits accumulated since BeginPickerSession in a single
        /// AssignTagPropertiesConfiguration.Save. Skips the disk write and the
        /// zip checkout/checkin entirely if the config reports no changes.
        /// </summary>
        public void CommitPickerSession()
        {
            // A commit with no session (never begun, or already committed or rolled back) does
            // nothing.
            if (_pickerSession == null)
            {
                Log.Debug("CommitPickerSession: session is null, nothing to commit.");
                return;
            }
            Log.Debug($"CommitPickerSession: States={_pickerSession.States.Count} Formats={_pickerSession.Formats.Count} RelatedStates={_pickerSession.RelatedStates.Count} RelatedFormats={_pickerSession.RelatedFormats.Count} ClassOrder=[{string.Join(",", _pickerSession.ClassOrder.Keys.Select(k => k.Item2 + (string.IsNullOrEmpty(k.Item3) ? "" : ":" + k.Item3)))}]");
            try
            {
                var config = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                // A null config ends the commit, and the finally below still discards the session.
                if (config == null) { Log.Debug("CommitPickerSession: config is null, aborting."); return; }
                // Own states go in first and formats second. Both find or add the same own
                // UsedProperty, so a property with both kinds of edit ends up as one entry.
                foreach (var kvp in _pickerSession.States)
                {
                    var (pt, cls, prop) = kvp.Key;
                    Log.Debug($"CommitPickerSession: ApplyStateToConfig pt={pt} cls={cls} prop={prop} state={kvp.Value}");
                    ApplyStateToConfig(config, pt, cls, prop, kvp.Value);
                }
                foreach (var kvp in _pickerSession.Formats)
                {
                    var (pt, cls, prop) = kvp.Key;
                    Log.Debug($"CommitPickerSession: ApplyTagFormatToConfig pt={pt} cls={cls} prop={prop} format='{kvp.Value}'");
                    ApplyTagFormatToConfig(config, pt, cls, prop, kvp.Value);
                }
                // Related-container entries — state and format applied together per key.
                if (_pickerSession.RelatedStates.Count > 0 || _pickerSession.RelatedFormats.Count > 0)
                {
                    // Keys from both related dictionaries are merged, so an entry with only a
                    // state edit or only a format edit is still applied exactly once.
                    var relatedKeys = new HashSet<(PickerProjectType, string, string, string)>();
                    foreach (var key in _pickerSession.RelatedStates.Keys) relatedKeys.Add(key);
                    foreach (var key in _pickerSession.RelatedFormats.Keys) relatedKeys.Add(key);
                    foreach (var relKey in relatedKeys)
                    {
                        var (pt, cls, prop, relName) = relKey;
                        // A null state tells ApplyRelatedEntryToConfig to keep the entry's state,
                        // and a false explicit flag keeps its format.
                        PickerPropertyState? resolvedState = null;
                        if (_pickerSession.RelatedStates.TryGetValue(relKey, out var relState)) resolvedState = relState;
                        bool resolvedFmtExplicit = _pickerSession.RelatedFormats.TryGetValue(relKey, out var relFmt);
                        ApplyRelatedEntryToConfig(cls, prop, relName, pt, resolvedState, relFmt, resolvedFmtExplicit);
                    }
                }
                // Class order — only write classes the user actually reordered this session.
                foreach (var kvp in _pickerSession.ClassOrder)
                {
                    var (pt, cls, rel) = kvp.Key;
                    Log.Debug($"CommitPickerSession: ApplyClassOrderToConfig(cls={cls}, related={rel}, order=[{string.Join(",", kvp.Value)}])");
                    // Each order is written to its own class first. Only native-view orders, those
                    // with an empty related class, are then copied to subclasses; related-view
                    // orders stay on their own class.
                    ApplyClassOrderToConfig(config, pt, cls, rel, kvp.Value);
                    // Tab-0 moves must also update each descendant's own-class order,
                    // otherwise the dialog reload sees the pre-edit order for subclasses.
                    if (string.IsNullOrEmpty(rel))
                        PropagateClassOrderToDescendants(config, pt, cls, kvp.Value);
                }

                // Nothing is saved when HasChanges is false, so a session whose edits left the
                // config as it was writes nothing and skips the zip handling.
                bool hasChanges = config.HasChanges();
                Log.Debug($"CommitPickerSession: HasChanges={hasChanges}");
                if (!hasChanges)
                {
                    Log.Debug("CommitPickerSession: no changes, skipping Save and zip checkout/checkin.");
                    return;
                }

                var collabUtils = SettingsManager.Instance?.CollaborationUtils;
                // In a collaboration project the console must start, the user must be logged in,
                // and the zip must open before saving. A failure at any of these steps ends the
                // commit without saving, and the finally below still drops the session.
                bool isCollab = collabUtils != null && collabUtils.IsCollaborationProject();
                bool zipOpened = false;
                if (isCollab)
                {
                    try
                    {
                        collabUtils.Start(Manager.Instance.Settings.AutoCADVersion);
                        if (!collabUtils.EnsureProjectLoggedIn())
                        {
                            Log.Warn("CommitPickerSession: cloud project login failed or was cancelled; aborting save.");
                            return;
                        }
                        zipOpened = SettingsManager.Instance.OpenZipFile();
                        if (!zipOpened)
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
                    // Runs only once the zip handling above has succeeded, or in a
                    // non-collaboration project.
                    config.Save(false);
                    Log.Debug("CommitPickerSession: config.Save() returned.");
                }
                finally
                {
                    // The zip is closed only if this commit opened it, including when Save throws.
                    if (zipOpened)
                        SettingsManager.Instance.CloseZipFile();
                }
            }
            catch (Exception ex) { Log.Error("CommitPickerSession: " + ex.Message, ex); }
            finally { _pickerSession = null; }
        }

        /// <summary>Discards session-accumulated picker edits without writing.</summary>
        public void RollbackPickerSession()
        {
            // Drops the pending edits; the committed config is not touched.
            _pickerSession = null;
        }

        /// <summary>
        /// The returned roots are the root class's direct subclasses, and the root class itself is
        /// not listed. A project-type mismatch, a null root or a logged error gives an empty list.
        /// </summary>
        public IReadOnlyList<PickerClassNode> GetPickerClassTree(PickerProjectType projectType)
        {
            var nodes = new List<PickerClassNode>();
            try
            {
                if (projectType != ProjectType) return nodes; // host-mismatch scope rule (1D)
                IClassDefinition root = _ppm?.Database?.GetRootClassDefinition();
                if (root == null) return nodes;
                foreach (IClassDefinition child in root.GetDerivedClasses())
                    nodes.Add(BuildPickerClassNode(child));
            }
            catch (Exception ex) { Log.Error($"GetPickerClassTree({projectType}): {ex.Message}", ex); }
            return nodes;
        }

        /// <summary>
        /// Recursive, so each node carries its whole subtree. DisplayName falls back to the class
        /// name when there is no localized name.
        /// </summary>
        private static PickerClassNode BuildPickerClassNode(IClassDefinition cls)
        {
            var children = new List<PickerClassNode>();
            foreach (IClassDefinition child in cls.GetDerivedClasses())
                children.Add(BuildPickerClassNode(child));
            return new PickerClassNode
            {
                Name = cls.Name,
                DisplayName = cls.LocalizedDisplayName ?? cls.Name,
                Children = children,
            };
        }

        /// <summary>
        /// Returns null for an empty name, a project-type mismatch, an unknown class or a logged
        /// error.
        /// </summary>
        public PickerClassNode GetPickerClassSubtree(string className, PickerProjectType projectType)
        {
            if (string.IsNullOrEmpty(className)) return null;
            if (projectType != ProjectType) return null; // host-mismatch scope rule (1D)
            try
            {
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                return cls != null ? BuildPickerClassNode(cls) : null;
            }
            catch (Exception ex) { Log.Error($"GetPickerClassSubtree({className}, {projectType}): {ex.Message}", ex); return null; }
        }

        /// <summary>
        /// Every class related to <paramref name="leafClassName"/> through its own hierarchy
        /// (itself and all BaseClasses), in either relationship direction, via the database's
        /// relationship types. Classes inside the hierarchy itself are not listed.
        /// </summary>
        public IReadOnlyList<string> GetRelatedClassNames(string leafClassName, PickerProjectType projectType)
        {
            var names = new List<string>();
            if (string.IsNullOrEmpty(leafClassName)) return names;
            if (projectType != ProjectType) return names; // host-mismatch scope rule (1D)
            try
            {
                IDatabase_ db = _ppm?.Database;
                if (db?.ACPDatabase?.RelationshipTypes?.RelationshipTypes == null) return names;
                var mine = new HashSet<string>(StringComparer.Ordinal);
                // mine holds the class and every base class; for C : B : A it is {C, B, A}.
                for (IClassDefinition d = db.GetClassDefinition(leafClassName); d != null; d = d.BaseClass)
                    mine.Add(d.Name);
                var set = new HashSet<string>(StringComparer.Ordinal);
                foreach (ACPRelationshipType rt in db.ACPDatabase.RelationshipTypes.RelationshipTypes)
                {
                    if (rt == null) continue;
                    // A relationship type counts only when exactly one of its ends is in mine, and
                    // the other end is the one added. Types with both ends inside, or with an
                    // empty end, add nothing.
                    if (!string.IsNullOrEmpty(rt.Owner) && mine.Contains(rt.Owner) && !string.IsNullOrEmpty(rt.Owned) && !mine.Contains(rt.Owned)) set.Add(rt.Owned);
                    if (!string.IsNullOrEmpty(rt.Owned) && mine.Contains(rt.Owned) && !string.IsNullOrEmpty(rt.Owner) && !mine.Contains(rt.Owner)) set.Add(rt.Owner);
                }
                // The order follows HashSet enumeration; the list is not sorted.
                names.AddRange(set);
            }
            catch (Exception ex) { Log.Error($"GetRelatedClassNames({leafClassName}, {projectType}): {ex.Message}", ex); }
            return names;
        }

        /// <summary>
        /// Lists every property of the class, inherited ones included and flagged. An empty
        /// DisplayName falls back to the property name.
        /// </summary>
        public IReadOnlyList<PickerPropertyDescriptor> GetPickerPropertiesForClass(string className, PickerProjectType projectType)
        {
            var props = new List<PickerPropertyDescriptor>();
            try
            {
                if (projectType != ProjectType) return props; // host-mismatch scope rule (1D)
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                if (cls == null) return props;
                foreach (IClassPropertyDefinition pd in cls.AllProperties)
                    props.Add(new PickerPropertyDescriptor
                    {
                        Name = pd.Name,
                        DisplayName = string.IsNullOrEmpty(pd.DisplayName) ? pd.Name : pd.DisplayName,
                        IsInherited = pd.IsInherited,
                    });
            }
            catch (Exception ex) { Log.Error($"GetPickerPropertiesForClass({className}, {projectType}): {ex.Message}", ex); }
            return props;
        }

        /// <summary>
        /// The session comes first, then the committed config. For own properties, config entries
        /// with a RelatedClass are passed over. A null config, a null class list, or no matching
        /// class or property reads as Cleared, and so does an error. Every config class entry with
        /// this name is searched, and the first matching property answers.
        /// </summary>
        public PickerPropertyState GetPickerPropertyState(string className, string propertyName, PickerProjectType projectType, string relatedClassName = null)
        {
            if (!string.IsNullOrEmpty(relatedClassName)) // related-container entry
            {
                if (_pickerSession != null && _pickerSession.RelatedStates.TryGetValue((projectType, className, propertyName, relatedClassName), out var sessionRelState))
                    return sessionRelState;
                return GetRelatedEntryStateFromConfig(className, propertyName, relatedClassName, projectType);
            }
            if (_pickerSession != null && _pickerSession.States.TryGetValue((projectType, className, propertyName), out var sessionState))
                return sessionState;
            try
            {
                var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (settings == null) return PickerPropertyState.Cleared;
                // P3d reads P3dClasses; every other type reads PnIdClasses.
                var classes = projectType == PickerProjectType.P3d ? settings.P3dClasses : settings.PnIdClasses;
                if (classes == null) return PickerPropertyState.Cleared;
                foreach (var uc in classes)
                {
                    if (uc.Name != className) continue;
                    foreach (var p in uc.Properties)
                    {
                        if (p.Name != propertyName || !string.IsNullOrEmpty(p.RelatedClass)) continue;
                        return ToPickerState(p.State);
                    }
                }
            }
            catch (Exception ex) { Log.Error($"GetPickerPropertyState({className}, {propertyName}): {ex.Message}", ex); }
            return PickerPropertyState.Cleared;
        }

        public void SetPickerPropertyState(string className, string propertyName, PickerPropertyState state, PickerProjectType projectType, bool propagateToDescendants, string relatedClassName = null)
        {
            EnsurePickerSession();
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                _pickerSession.RelatedStates[(projectType, className, propertyName, relatedClassName)] = state;
                return; // related-container scope: no descendant propagation (1E')
            }
            _pickerSession.States[(projectType, className, propertyName)] = state;

            // Only own-property edits made with propagateToDescendants reach subclasses.
            if (!propagateToDescendants) return;
            try
            {
                if (projectType != ProjectType) return; // host-mismatch scope rule (1D)
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                if (cls == null) return;
                // Selected on a class makes its subclasses Mandatory; Mandatory or Cleared on it
                // makes them Cleared. Selecting X on a class therefore marks X Mandatory on every
                // subclass below it, except subclasses already Selected.
                PickerPropertyState derived = state == PickerPropertyState.Selected ? PickerPropertyState.Mandatory : PickerPropertyState.Cleared;
                foreach (IClassDefinition descendant in EnumerateDescendants(cls))
                {
                    // The subclass's state is read session-first, so a Selected set in this
                    // session or committed in config is kept.
                    PickerPropertyState current = GetPickerPropertyState(descendant.Name, propertyName, projectType);
                    if (current == PickerPropertyState.Selected) continue; // never overwrite an explicit user Selected
                    _pickerSession.States[(projectType, descendant.Name, propertyName)] = derived;
                }
            }
            catch (Exception ex) { Log.Error($"SetPickerPropertyState propagate({className}, {propertyName}): {ex.Message}", ex); }
        }

        /// <summary>
        /// Pre-order depth-first: each child, then all of that child's descendants, before the next
        /// child. cls itself is not yielded.
        /// </summary>
        private static IEnumerable<IClassDefinition> EnumerateDescendants(IClassDefinition cls)
        {
            foreach (IClassDefinition child in cls.GetDerivedClasses())
            {
                yield return child;
                foreach (IClassDefinition d in EnumerateDescendants(child)) yield return d;
            }
        }

        /// <summary>
        /// For related entries the session is read first, where an empty value means cleared and
        /// gives null, then the config. Own entries walk from the class up through its bases. At
        /// each class a non-empty session format wins; an empty session format moves on to the base
        /// without reading that class's config; otherwise a non-empty config format wins. A class
        /// with no format for a property whose base has F1 returns F1.
        /// </summary>
        public string GetPickerPropertyAdditionalTagFormat(string className, string propertyName, PickerProjectType projectType, string relatedClassName = null) // per-property format
        {
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                if (_pickerSession != null && _pickerSession.RelatedFormats.TryGetValue((projectType, className, propertyName, relatedClassName), out var sessionRelFmt))
                    return string.IsNullOrEmpty(sessionRelFmt) ? null : sessionRelFmt;
                return GetRelatedEntryTagFormatFromConfig(className, propertyName, relatedClassName, projectType);
            }
            try
            {
                if (projectType != ProjectType) return null; // host-mismatch scope rule (1D)
                IClassDefinition cls0 = _ppm?.Database?.GetClassDefinition(className);
                if (cls0 == null) return null;
                var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration; // committed config is the baseline under any session Formats entries
                var classes = projectType == PickerProjectType.P3d ? settings?.P3dClasses : settings?.PnIdClasses;
                for (IClassDefinition cur = cls0; cur != null; cur = cur.BaseClass)
                {
                    if (_pickerSession != null && _pickerSession.Formats.TryGetValue((projectType, cur.Name, propertyName), out var sessionAdditionalFmt))
                    {
                        if (string.IsNullOrEmpty(sessionAdditionalFmt)) continue; // fallthrough
                        return sessionAdditionalFmt;
                    }
                    if (classes == null) continue;
                    foreach (var uc in classes)
                    {
                        if (uc.Name != cur.Name) continue;
                        foreach (var p in uc.Properties)
                        {
                            if (p.Name != propertyName || !string.IsNullOrEmpty(p.RelatedClass)) continue;
                            if (string.IsNullOrEmpty(p.AdditionalTagFormat)) break; // fallthrough → base scan continues
                            return p.AdditionalTagFormat;
                        }
                        // Only the first config entry with this class name is read, whether or not
                        // it held the property.
                        break;
                    }
                }
            }
            catch (Exception ex) { Log.Error($"GetPickerPropertyAdditionalTagFormat({className}, {propertyName}): {ex.Message}", ex); }
            return null;
        }

        /// <summary>
        /// A null format is stored as an empty string, which the getters read as cleared; the
        /// config is only updated on commit.
        /// </summary>
        public void SetPickerPropertyAdditionalTagFormat(string className, string propertyName, string formatName, PickerProjectType projectType, string relatedClassName = null)
        {
            EnsurePickerSession();
            if (!string.IsNullOrEmpty(relatedClassName))
            {
                _pickerSession.RelatedFormats[(projectType, className, propertyName, relatedClassName)] = formatName ?? string.Empty;
                return;
            }
            _pickerSession.Formats[(projectType, className, propertyName)] = formatName ?? string.Empty;
        }

        /// <summary>Related-container entry lookup — translates config.PropertyStates to PickerPropertyState.</summary>
        private PickerPropertyState GetRelatedEntryStateFromConfig(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt)
        {
            // No matching entry, or a lookup error, reads as Cleared.
            try
            {
                var up = FindRelatedUsedProperty(containerClass, propertyName, relatedClassName, pt);
                return up == null ? PickerPropertyState.Cleared : ToPickerState(up.State);
            }
            catch (Exception ex) { Log.Error($"GetRelatedEntryStateFromConfig({containerClass}, {propertyName}, {relatedClassName}): {ex.Message}", ex); return PickerPropertyState.Cleared; }
        }

        private string GetRelatedEntryTagFormatFromConfig(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt)
        {
            try
            {
                var up = FindRelatedUsedProperty(containerClass, propertyName, relatedClassName, pt);
                // An empty or null format reads as null.
                return string.IsNullOrEmpty(up?.AdditionalTagFormat) ? null : up.AdditionalTagFormat;
            }
            catch (Exception ex) { Log.Error($"GetRelatedEntryTagFormatFromConfig({containerClass}, {propertyName}, {relatedClassName}): {ex.Message}", ex); return null; }
        }

        /// <summary>
        /// Only the first config class named containerClass is searched; a null property list or no
        /// match gives null. Names compare ordinally, and a null RelatedClass counts as empty.
        /// </summary>
        private static Configs.AssignTagPropertiesConfig.UsedProperty FindRelatedUsedProperty(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt)
        {
            var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            if (settings == null) return null;
            var classes = (pt == PickerProjectType.P3d) ? settings.P3dClasses : settings.PnIdClasses;
            if (classes == null) return null;
            foreach (var uc in classes)
            {
                if (!string.Equals(uc.Name, containerClass, StringComparison.Ordinal)) continue;
                if (uc.Properties == null) return null;
                foreach (var p in uc.Properties)
                    if (string.Equals(p.Name, propertyName, StringComparison.Ordinal)
                        && string.Equals(p.RelatedClass ?? string.Empty, relatedClassName ?? string.Empty, StringComparison.Ordinal))
                        return p;
                return null;
            }
            return null;
        }

        /// <summary>
        /// Creates the class list, the class entry and its property list when absent, then looks
        /// for the entry matching both the property and the related class.
        /// </summary>
        private void ApplyRelatedEntryToConfig(string containerClass, string propertyName, string relatedClassName, PickerProjectType pt, PickerPropertyState? newState, string newTagFormat, bool formatExplicit)
        {
            try
            {
                var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
                if (settings == null) return;
                var classes = (pt == PickerProjectType.P3d) ? settings.P3dClasses : settings.PnIdClasses;
                if (classes == null)
                {
                    classes = new List<Configs.AssignTagPropertiesConfig.UsedClass>();
                    if (pt == PickerProjectType.P3d) settings.P3dClasses = classes; else settings.PnIdClasses = classes;
                }
                Configs.AssignTagPropertiesConfig.UsedClass uc = null;
                foreach (var c in classes) if (string.Equals(c.Name, containerClass, StringComparison.Ordinal)) { uc = c; break; }
                if (uc == null) { uc = new Configs.AssignTagPropertiesConfig.UsedClass { Name = containerClass }; classes.Add(uc); }
                if (uc.Properties == null) uc.Properties = new List<Configs.AssignTagPropertiesConfig.UsedProperty>();
                Configs.AssignTagPropertiesConfig.UsedProperty up = null;
                foreach (var p in uc.Properties)
                    if (string.Equals(p.Name, propertyName, StringComparison.Ordinal)
                        && string.Equals(p.RelatedClass ?? string.Empty, relatedClassName ?? string.Empty, StringComparison.Ordinal))
                    { up = p; break; }
                // Cleared state + no explicit format → drop the related entry.
                if (newState != null && newState.Value == PickerPropertyState.Cleared && !formatExplicit)
                {
                    if (up != null) uc.Properties.Remove(up);
                    return;
                }
                // With an explicit format, a Cleared state does not remove the entry: it is
                // created if needed and then set to Cleared.
                if (up == null)
                {
                    // A new entry starts as Selected, and keeps that state when newState is null.
                    up = new Configs.AssignTagPropertiesConfig.UsedProperty { Name = propertyName, RelatedClass = relatedClassName, State = Configs.AssignTagPropertiesConfig.PropertyStates.Selected };
                    uc.Properties.Add(up);
                }
                // A null newState keeps whatever state the entry already had.
                if (newState != null) up.State = FromPickerState(newState.Value);
                // An explicit empty format stores null; without an explicit format, the stored
                // format is left alone.
                if (formatExplicit)
                    up.AdditionalTagFormat = string.IsNullOrEmpty(newTagFormat) ? null : newTagFormat;
            }
            catch (Exception ex) { Log.Error($"ApplyRelatedEntryToConfig({containerClass}, {propertyName}, {relatedClassName}): {ex.Message}", ex); }
        }

        /// <summary>
        /// Anything other than Selected and Mandatory maps to Cleared.
        /// </summary>
        private static Configs.AssignTagPropertiesConfig.PropertyStates FromPickerState(PickerPropertyState s)
        {
            switch (s)
            {
                case PickerPropertyState.Selected: return Configs.AssignTagPropertiesConfig.PropertyStates.Selected;
                case PickerPropertyState.Mandatory: return Configs.AssignTagPropertiesConfig.PropertyStates.Mandatory;
                default: return Configs.AssignTagPropertiesConfig.PropertyStates.Cleared;
            }
        }

        /// <summary>
        /// Empty list for a project-type mismatch, an unknown class or a logged error.
        /// </summary>
        public IReadOnlyList<string> GetPickerTagFormatNamesForClass(string className, PickerProjectType projectType)
        {
            try
            {
                if (projectType != ProjectType) return new List<string>(); // host-mismatch scope rule (1D)
                IClassDefinition cls = _ppm?.Database?.GetClassDefinition(className);
                if (cls == null) return new List<string>();
                return _ppm.Database.GetTagFormatNamesForClassHierarchy(cls);
            }
            catch (Exception ex) { Log.Error($"GetPickerTagFormatNamesForClass({className}, {projectType}): {ex.Message}", ex); return new List<string>(); }
        }

        /// <summary>
        /// The class's own TagFormatName, which may be null; also null on a mismatch or an error.
        /// </summary>
        public string GetPickerClassPrimaryTagFormatName(string className, PickerProjectType projectType)
        {
            try
            {
                if (projectType != ProjectType) return null; // host-mismatch scope rule (1D)
                return _ppm?.Database?.GetClassDefinition(className)?.TagFormatName;
            }
            catch (Exception ex) { Log.Error($"GetPickerClassPrimaryTagFormatName({className}, {projectType}): {ex.Message}", ex); return null; }
        }

        /// <summary>
        /// Walks the class hierarchy (leaf → base) and returns the FIRST class whose
        /// committed or session-pending state for this property is Selected. If none is Selected,
        /// falls back to <paramref name="leafClassName"/>.
        /// </summary>
        public string FindPickerPropertySelectedClass(string leafClassName, string propertyName, PickerProjectType projectType)
        {
            // Empty inputs return leafClassName unchanged, even when it is null.
            if (string.IsNullOrEmpty(leafClassName) || string.IsNullOrEmpty(propertyName)) return leafClassName;
            try
            {
                if (projectType != ProjectType) return leafClassName; // host-mismatch scope rule (1D)
                // Uses GetPickerPropertyState, so pending session states count as well as
                // committed ones.
                for (IClassDefinition cur = _ppm?.Database?.GetClassDefinition(leafClassName); cur != null; cur = cur.BaseClass)
                    if (GetPickerPropertyState(cur.Name, propertyName, projectType) == PickerPropertyState.Selected)
                        return cur.Name;
            }
            catch (Exception ex) { Log.Error($"FindPickerPropertySelectedClass({leafClassName}, {propertyName}): {ex.Message}", ex); }
            return leafClassName;
        }

        /// <summary>
        /// Returns the names currently Selected or Mandatory, in display order. The native view
        /// walks the class and its bases; a related view reads only className's entries for that
        /// related class. For each owner class, the config entries come first in config order, then
        /// that owner's session states append new names or remove cleared ones. Finally, a session
        /// order for this exact key reorders the result.
        /// </summary>
        public IReadOnlyList<string> GetPickerClassPropertyOrder(string className, PickerProjectType projectType, string relatedClassName = null)
        {
            if (string.IsNullOrEmpty(className)) return new List<string>();
            string relKey = relatedClassName ?? string.Empty;
            bool relatedEnumeration = !string.IsNullOrEmpty(relKey);

            var selected = new List<string>();
            var seen = new HashSet<string>(StringComparer.Ordinal);

            // Single-class enumeration for related-container view; full hierarchy walk for
            // native container view (class hierarchy, not the runtime object class).
            var hierarchy = new List<string>();
            var hierarchySeen = new HashSet<string>(StringComparer.Ordinal);
            // A related view uses className alone, without its base classes.
            if (relatedEnumeration)
            {
                hierarchy.Add(className);
                hierarchySeen.Add(className);
            }
            else
            {
                try
                {
                    // The hierarchy is walked only when the project type matches; otherwise, or on
                    // failure, className alone is used.
                    if (projectType == ProjectType)
                        for (IClassDefinition cur = _ppm?.Database?.GetClassDefinition(className); cur != null; cur = cur.BaseClass)
                            if (hierarchySeen.Add(cur.Name)) hierarchy.Add(cur.Name);
                }
                catch { }
                if (hierarchy.Count == 0)
                    hierarchy.Add(className);
            }

            var settings = SettingsManager.Instance?.AssignTagPropertiesConfiguration;
            var classes = projectType == PickerProjectType.P3d ? settings?.P3dClasses : settings?.PnIdClasses;

            // Leaf first, so a subclass's names come before its bases' and a name already listed
            // keeps its earlier place.
            foreach (var owner in hierarchy)
            {
                if (classes != null)
                {
                    foreach (var uc in classes)
                    {
                        if (uc.Name != owner) continue;
                        foreach (var p in uc.Properties)
                        {
                            string propRel = p.RelatedClass ?? string.Empty;
                            if (!string.Equals(propRel, relKey, StringComparison.Ordinal)) continue;
                            if (p.State != Configs.AssignTagPropertiesConfig.PropertyStates.Selected
                                && p.State != Configs.AssignTagPropertiesConfig.PropertyStates.Mandatory) continue;
                            if (seen.Add(p.Name)) selected.Add(p.Name); // order is name-keyed per class
                        }
                        // Only the first config entry for this owner is read.
                        break;
                    }
                }

                if (_pickerSession != null)
                {
                    if (relatedEnumeration)
                    {
                        foreach (var kv in _pickerSession.RelatedStates)
                        {
                            if (kv.Key.Item1 != projectType) continue;
                            if (!string.Equals(kv.Key.Item2, owner, StringComparison.Ordinal)) continue;
                            if (!string.Equals(kv.Key.Item4, relKey, StringComparison.Ordinal)) continue;
                            string n = kv.Key.Item3;
                            // A session Cleared removes the name even when an earlier owner's
                            // config listed it.
                            if (kv.Value == PickerPropertyState.Selected || kv.Value == PickerPropertyState.Mandatory)
                            { if (seen.Add(n)) selected.Add(n); }
                            else { seen.Remove(n); selected.Remove(n); }
                        }
                        // A related view never reads own-property session states.
                        continue;
                    }
                    foreach (var kv in _pickerSession.States)
                    {
                        if (kv.Key.Item1 != projectType) continue;
                        if (!string.Equals(kv.Key.Item2, owner, StringComparison.Ordinal)) continue;

                        string n = kv.Key.Item3;
                        if (kv.Value == PickerPropertyState.Selected || kv.Value == PickerPropertyState.Mandatory)
                        {
                            if (seen.Add(n)) selected.Add(n);
                        }
                        else
                        {
                            seen.Remove(n);
                            selected.Remove(n);
                        }
                    }
                }
            }

            // A session order for (projectType, className, relatedClassName) wins; names it
            // doesn't mention keep their config/session order at the end. Membership stays as computed above.
            if (_pickerSession != null && _pickerSession.ClassOrder.TryGetValue((projectType, className, relKey), out var overrideOrder))
            {
                // Names in the override that are no longer selected are dropped, and selected
                // names it lacks follow in computed order: override [B, A, C] with selection [A,
                // B, D] gives [B, A, D].
                var reordered = new List<string>(selected.Count);
                foreach (var n in overrideOrder)
                    if (seen.Contains(n)) reordered.Add(n);
                foreach (var n in selected)
                    if (!reordered.Contains(n)) reordered.Add(n);
                selected = reordered;
            }
            return selected;
        }

        /// <summary>
        /// Swaps <paramref name="propertyName"/> with its neighbour in the session order
        /// (refreshed from GetPickerClassPropertyOrder on each move): direction -1 = up, +1 = down.
        /// No-op at the boundary or when the name is not in the order.
        /// </summary>
        public void MovePickerProperty(string className, string propertyName, int direction, PickerProjectType projectType, string relatedClassName = null)
        {
            // Invalid arguments return before any session is created.
            if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(propertyName)) return;
            if (direction != -1 && direction != +1) return;
            EnsurePickerSession();
            string relKey = relatedClassName ?? string.Empty;
            // The order is refreshed from the current computed order, which keeps earlier moves, so
            // every move works on what the user sees, selections made since the last move included.
            var order = new List<string>(GetPickerClassPropertyOrder(className, projectType, relatedClassName));
            // The freshly computed order is stored before the index checks, so even a move that
            // does nothing pins the current order for this key.
            _pickerSession.ClassOrder[(projectType, className, relKey)] = order;
            int from = order.IndexOf(propertyName);
            if (from < 0)
            {
                Log.Debug("MovePickerProperty: propertyName=" + propertyName + " NOT in order for className=" + className + " related=" + relKey + "; order=[" + string.Join(",", order) + "]");
                return;
            }
            int to = from + direction;
            // Moving the first name up or the last name down does nothing.
            if (to < 0 || to >= order.Count) return;
            // The swap happens in the list already stored in the session, so the move is part of
            // what gets committed.
            string tmp = order[from]; order[from] = order[to]; order[to] = tmp;
            Log.Debug($"MovePickerProperty: className={className} related={relKey} moved {propertyName} {from}->{to}; new order=[{string.Join(",", order)}]");
        }

        /// <summary>
        /// Setters and moves call this, so edits are kept even without BeginPickerSession.
        /// </summary>
        private void EnsurePickerSession()
        {
            if (_pickerSession == null)
                _pickerSession = new PickerSession();
        }

        /// <summary>
        /// Maps the config's PropertyStates to the picker's PickerPropertyState
        /// (Cleared/Selected/Mandatory in both enums).
        /// </summary>
        private static PickerPropertyState ToPickerState(Configs.AssignTagPropertiesConfig.PropertyStates ps)
        {
            switch (ps)
            {
                case Configs.AssignTagPropertiesConfig.PropertyStates.Selected: return PickerPropertyState.Selected;
                case Configs.AssignTagPropertiesConfig.PropertyStates.Mandatory: return PickerPropertyState.Mandatory;
                default: return PickerPropertyState.Cleared;
            }
        }

        /// <summary>
        /// Same mapping as FromPickerState: Selected and Mandatory map across, and anything else
        /// maps to Cleared.
        /// </summary>
        private static Configs.AssignTagPropertiesConfig.PropertyStates ToConfigState(PickerPropertyState ps)
        {
            switch (ps)
            {
                case PickerPropertyState.Selected: return Configs.AssignTagPropertiesConfig.PropertyStates.Selected;
                case PickerPropertyState.Mandatory: return Configs.AssignTagPropertiesConfig.PropertyStates.Mandatory;
                default: return Configs.AssignTagPropertiesConfig.PropertyStates.Cleared;
            }
        }

        /// <summary>
        /// Writes the own (non-related) entry, adding class and property entries when absent. A
        /// null list for the project type writes nothing.
        /// </summary>
        private static void ApplyStateToConfig(Configs.AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string className, string propName, PickerPropertyState state)
        {
            var list = GetListForType(config, pt);
            if (list == null) return;
            var up = FindOrAddProperty(FindOrAddClass(list, className), propName);
            up.State = ToConfigState(state);
        }

        private static void ApplyTagFormatToConfig(Configs.AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string className, string propName, string formatName)
        {
            var list = GetListForType(config, pt);
            if (list == null) return;
            var up = FindOrAddProperty(FindOrAddClass(list, className), propName);
            // An empty format name is stored as null.
            up.AdditionalTagFormat = string.IsNullOrEmpty(formatName) ? null : formatName;
        }

        /// <summary>
        /// P3d selects P3dClasses, any other type PnIdClasses; a null config gives null.
        /// </summary>
        private static List<Configs.AssignTagPropertiesConfig.UsedClass> GetListForType(Configs.AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt)
        {
            return pt == PickerProjectType.P3d ? config?.P3dClasses : config?.PnIdClasses;
        }

        /// <summary>
        /// Exact ordinal name match; a new class entry is appended to the end of the list.
        /// </summary>
        private static Configs.AssignTagPropertiesConfig.UsedClass FindOrAddClass(List<Configs.AssignTagPropertiesConfig.UsedClass> list, string className)
        {
            foreach (var uc in list)
                if (uc.Name == className) return uc;
            var newClass = new Configs.AssignTagPropertiesConfig.UsedClass(className);
            list.Add(newClass);
            return newClass;
        }

        /// <summary>
        /// Only entries without a RelatedClass match, so an own entry and a related entry for the
        /// same property stay separate. A new entry starts as Cleared and is appended.
        /// </summary>
        private static Configs.AssignTagPropertiesConfig.UsedProperty FindOrAddProperty(Configs.AssignTagPropertiesConfig.UsedClass uc, string propName)
        {
            foreach (var up in uc.Properties)
                if (up.Name == propName && string.IsNullOrEmpty(up.RelatedClass)) return up;
            var newProp = new Configs.AssignTagPropertiesConfig.UsedProperty(propName, Configs.AssignTagPropertiesConfig.PropertyStates.Cleared);
            uc.Properties.Add(newProp);
            return newProp;
        }

        /// <summary>
        /// After a tab-0 reorder of <paramref name="rootClassName"/>, reorders every
        /// configured descendant class's entries to the same name order; entries not named in
        /// <paramref name="desiredOrder"/> follow in their previous order (one own entry per name).
        /// </summary>
        private void PropagateClassOrderToDescendants(Configs.AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string rootClassName, List<string> desiredOrder)
        {
            try
            {
                // Subclass orders are left alone on a project-type mismatch or when the class has
                // no definition.
                if (pt != ProjectType) return; // host-mismatch scope rule (1D)
                var classDef = _ppm?.Database?.GetClassDefinition(rootClassName);
                if (classDef == null) return;
                var list = GetListForType(config, pt);
                if (list == null) return;
                foreach (var descendant in EnumerateDescendants(classDef))
                {
                    Configs.AssignTagPropertiesConfig.UsedClass descendantUc = null;
                    foreach (var uc in list)
                        if (uc.Name == descendant.Name) { descendantUc = uc; break; }
                    // Subclasses with no config entry are skipped, and none is created for them.
                    if (descendantUc == null) continue;

                    // Only own entries are placed by name; related-class entries follow in their
                    // previous order.
                    var owns = new List<Configs.AssignTagPropertiesConfig.UsedProperty>(descendantUc.Properties);
                    var ownByName = new Dictionary<string, Configs.AssignTagPropertiesConfig.UsedProperty>(StringComparer.Ordinal);
                    foreach (var up in owns)
                        if (string.IsNullOrEmpty(up.RelatedClass) && !ownByName.ContainsKey(up.Name)) ownByName.Add(up.Name, up); // first-wins per name
                    // Desired names come first, then related entries and leftover own entries in
                    // their previous order; a second own entry with an already-used name is
                    // dropped. Entries [R (related), A, B, C] with desired [C, A] become [C, A, R,
                    // B].
                    var reorderedOwns = new List<Configs.AssignTagPropertiesConfig.UsedProperty>(owns.Count);
                    foreach (var n in desiredOrder)
                        if (ownByName.TryGetValue(n, out var u)) { reorderedOwns.Add(u); ownByName.Remove(n); }
                    foreach (var up in owns)
                        if (!string.IsNullOrEmpty(up.RelatedClass)) reorderedOwns.Add(up);
                        else if (ownByName.ContainsKey(up.Name)) { reorderedOwns.Add(up); ownByName.Remove(up.Name); }
                    // The rewritten list replaces the subclass's property list.
                    descendantUc.Properties = reorderedOwns;
                }
            }
            catch (Exception ex) { Log.Error($"PropagateClassOrderToDescendants({rootClassName}): {ex.Message}", ex); }
        }

        private static void ApplyClassOrderToConfig(Configs.AssignTagPropertiesConfig.UsedClasses config, PickerProjectType pt, string className, string relatedClassName, List<string> desiredOrder)
        {
            // A null config, an empty class name or a null order changes nothing.
            if (config == null || string.IsNullOrEmpty(className) || desiredOrder == null) return;
            var list = GetListForType(config, pt);
            if (list == null) return;
            string relKey = relatedClassName ?? string.Empty;
            bool relatedEnum = !string.IsNullOrEmpty(relKey);

            // Partition the class's properties by RelatedClass: only the in-scope
            // partition (RelatedClass == relKey) is reordered; other entries pass through in place.
            var uc = FindOrAddClass(list, className);
            // FindOrAddClass above creates the class entry when absent. Entries are then split:
            // those whose RelatedClass (null as empty) equals relKey are in scope, and all others
            // pass through unchanged.
            var others = new List<Configs.AssignTagPropertiesConfig.UsedProperty>();
            var inScope = new List<Configs.AssignTagPropertiesConfig.UsedProperty>();
            var transit = new List<Configs.AssignTagPropertiesConfig.UsedProperty>(uc.Properties);
            foreach (var up in transit)
            {
                string upRel = up.RelatedClass ?? string.Empty;
                if (string.Equals(upRel, relKey, StringComparison.Ordinal)) inScope.Add(up);
                else others.Add(up);
            }
            // First entry wins per name; later in-scope duplicates never enter the reordered list.
            var inScopeByName = new Dictionary<string, Configs.AssignTagPropertiesConfig.UsedProperty>(StringComparer.Ordinal);
            foreach (var up in inScope)
                if (!inScopeByName.ContainsKey(up.Name)) inScopeByName.Add(up.Name, up);

            var reordered = new List<Configs.AssignTagPropertiesConfig.UsedProperty>(inScope.Count + desiredOrder.Count);
            foreach (var name in desiredOrder)
            {
                // A desired name with no in-scope entry is added as Mandatory in the native view
                // and ignored in a related view.
                if (inScopeByName.TryGetValue(name, out var hit))
                {
                    reordered.Add(hit);
                    inScopeByName.Remove(name); // consumed — leftovers appended below in original order
                }
                else if (!relatedEnum)
                {
                    // Native view: a name missing from the config is added as Mandatory.
                    reordered.Add(new Configs.AssignTagPropertiesConfig.UsedProperty(name, Configs.AssignTagPropertiesConfig.PropertyStates.Mandatory));
                }
            }
            // Leftover in-scope entries not named in the order follow the named ones, in their
            // previous order.
            foreach (var up in inScope)
                if (inScopeByName.ContainsKey(up.Name)) { reordered.Add(up); inScopeByName.Remove(up.Name); }

            // Index-merge back into the original list at in-scope slots — other-container
            // entries keep their exact positions.
            var final = new List<Configs.AssignTagPropertiesConfig.UsedProperty>(transit.Count + desiredOrder.Count);
            // Each in-scope slot of the original list takes the next reordered entry, other-scope
            // entries keep their positions, and extra entries go at the end. With entries [A, r1
            // (related), B], the native scope and desired [B, A, N], the result is [B, r1, A, N].
            int idx = 0;
            foreach (var up in transit)
            {
                string upRel = up.RelatedClass ?? string.Empty;
                if (string.Equals(upRel, relKey, StringComparison.Ordinal))
                {
                    // When dropped duplicates make reordered shorter than the number of in-scope
                    // slots, the later slots write nothing.
                    if (idx < reordered.Count) final.Add(reordered[idx++]);
                }
                else final.Add(up);
            }
            while (idx < reordered.Count) final.Add(reordered[idx++]);

            uc.Properties = final;
        }
    }
}
