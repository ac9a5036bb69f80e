/*
 * Tracks a set of plant objects whose tag values conflict, keeping a current tag value and a
 * proposed new value for each one. The first object keeps its current value, and each later object
 * starts from TagUtils.MakeTagIncomplete of its own value. Callers read Objects, override
 * proposals with SetNewTagValue and read the results back with GetNewTagValue. Optional per-object
 * maps for property name, display name, drawing number and class display name sit beside the two
 * value maps, each falling back to a global value or null when an object has no entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace FenroNor.ElriTor.Tag
{
    public class TagConflictInfo
    {
        #region Fields
        /// <summary>
        /// Objects in the order they were first seen. Its first element is the object whose
        /// proposal keeps the current value.
        /// </summary>
        private readonly List<PlantObjectId> m_objIds;
        #endregion

        #region Constructor
        /// <summary>
        /// Uses the caller's dictionary itself as the current-value map, not a copy, and leaves
        /// Entries null. Which object counts as first follows the dictionary's key enumeration
        /// order.
        /// </summary>
        public TagConflictInfo(Dictionary<PlantObjectId, string> objs)
        {
            m_objToCurrentTagValueDict = objs;
            m_objIds = new List<PlantObjectId>(m_objToCurrentTagValueDict.Keys);

            // The first object keeps its value; the others get an incomplete tag.
            for (int index = 0; index < m_objIds.Count; index++)
            {
                if (index == 0)
                {
                    m_objToNewTagValueDict.Add(m_objIds[index], m_objToCurrentTagValueDict[m_objIds[index]]);
                }
                else
                {
                    m_objToNewTagValueDict.Add(m_objIds[index], TagUtils.MakeTagIncomplete(m_objToCurrentTagValueDict[m_objIds[index]]));
                }
            }
        }

        /// <summary>
        /// Set only by the entry-based constructor. It keeps every entry given, including entries
        /// skipped as repeats.
        /// </summary>
        private List<TagConflictEntry> m_entries;

        /// <summary>Structured per-picked-entity data from the scan.</summary>
        public IReadOnlyList<TagConflictEntry> Entries { get { return m_entries; } }

        /// <summary>
        /// Constructs info from the structured scan entries. Keeps a first-encountered-wins per-objId
        /// current-value dict used by <see cref="GetCurrentTagValue"/>.
        /// Entries whose <see cref="TagConflictEntry.CurrentTagValue"/>
        /// is null fall back to <paramref name="conflictingValue"/>.
        /// </summary>
        public TagConflictInfo(List<TagConflictEntry> entries, string conflictingValue)
        {
            m_entries = entries ?? new List<TagConflictEntry>();
            m_objIds = new List<PlantObjectId>();
            // Repeats are detected by Id.RowId, while the maps are keyed by the full
            // PlantObjectId. Example: entries A (RowId 5, "P-1"), B (RowId 5) and C (RowId 9,
            // null) with conflictingValue "P-1" give Objects [A, C]. A proposes "P-1", B is
            // skipped, and C's current value becomes "P-1" with a proposal of
            // MakeTagIncomplete("P-1").
            var seenObjIds = new HashSet<long>();
            foreach (var e in m_entries)
            {
                if (!seenObjIds.Add(e.Id.RowId)) continue;
                m_objIds.Add(e.Id);
                string current = e.CurrentTagValue ?? conflictingValue;
                m_objToCurrentTagValueDict[e.Id] = current;
                // Count is read before this assignment, so only the first distinct object keeps
                // its current value.
                m_objToNewTagValueDict[e.Id] = m_objToNewTagValueDict.Count == 0
                    ? current
                    : TagUtils.MakeTagIncomplete(current);
                // Per-object property identity — first entry per id wins.
                SetObjectProperty(e.Id, e.PropertyName, e.PropertyDisplayName);
            }
        }

        #endregion

        #region TagConflictInfo / Methods

        /// <summary>
        /// Global fallbacks, returned when an object has no per-object property registered.
        /// </summary>
        public string PropertyName { get; set; }
        public string PropertyDisplayName { get; set; }

        /// <summary>
        /// Optional per-object property override. When registered, <see cref="GetObjectPropertyName"/>
        /// / <see cref="GetObjectPropertyDisplayName"/> return these instead of the global values.
        /// Lets a single conflict-info instance carry objects of different classes/properties.
        /// </summary>
        public void SetObjectProperty(PlantObjectId id, string name, string displayName)
        {
            // Both property dictionaries are created together on the first call.
            if (m_perObjectPropertyNames == null)
            {
                m_perObjectPropertyNames = new System.Collections.Generic.Dictionary<PlantObjectId, string>();
                m_perObjectPropertyDisplayNames = new System.Collections.Generic.Dictionary<PlantObjectId, string>();
            }
            m_perObjectPropertyNames[id] = name;
            m_perObjectPropertyDisplayNames[id] = displayName;
        }
        public string GetObjectPropertyName(PlantObjectId id)
        {
            if (m_perObjectPropertyNames != null && m_perObjectPropertyNames.TryGetValue(id, out var v))
                return v;
            return PropertyName;
        }
        public string GetObjectPropertyDisplayName(PlantObjectId id)
        {
            if (m_perObjectPropertyDisplayNames != null && m_perObjectPropertyDisplayNames.TryGetValue(id, out var v))
                return v;
            return PropertyDisplayName;
        }

        /// <summary>Per-object drawing number. Falls
        /// through to null when not registered.</summary>
        public void SetObjectDrawingNumber(PlantObjectId id, string drawingNumber)
        {
            if (m_perObjectDrawingNumbers == null)
                m_perObjectDrawingNumbers = new System.Collections.Generic.Dictionary<PlantObjectId, string>();
            // The dictionary supplies GetObjectDrawingNumber. The loop below also writes the value
            // into every entry whose Id is equal, including repeats the constructor skipped.
            m_perObjectDrawingNumbers[id] = drawingNumber;
            // Keep the matching entry's DrawingNumber in sync if entries are populated.
            if (m_entries != null)
                foreach (var e in m_entries)
                    if (e.Id.Equals(id)) e.DrawingNumber = drawingNumber;
        }
        public string GetObjectDrawingNumber(PlantObjectId id)
        {
            if (m_perObjectDrawingNumbers != null && m_perObjectDrawingNumbers.TryGetValue(id, out var v))
                return v;
            return null;
        }

        /// <summary>Per-object class display name. Falls
        /// through to null when not registered.</summary>
        public void SetObjectClassDisplayName(PlantObjectId id, string classDisplayName)
        {
            // Created on first use, so GetObjectClassDisplayName must handle a null dictionary.
            if (m_perObjectClassDisplayNames == null)
                m_perObjectClassDisplayNames = new System.Collections.Generic.Dictionary<PlantObjectId, string>();
            m_perObjectClassDisplayNames[id] = classDisplayName;
        }
        public string GetObjectClassDisplayName(PlantObjectId id)
        {
            if (m_perObjectClassDisplayNames != null && m_perObjectClassDisplayNames.TryGetValue(id, out var v))
                return v;
            return null;
        }
        private System.Collections.Generic.Dictionary<PlantObjectId, string> m_perObjectPropertyNames;
        private System.Collections.Generic.Dictionary<PlantObjectId, string> m_perObjectPropertyDisplayNames;
        private System.Collections.Generic.Dictionary<PlantObjectId, string> m_perObjectDrawingNumbers;
        private System.Collections.Generic.Dictionary<PlantObjectId, string> m_perObjectClassDisplayNames;

        /// <summary>
        /// Read-only view over the internal list, in first-seen order.
        /// </summary>
        public ReadOnlyCollection<PlantObjectId> Objects { get { return m_objIds.AsReadOnly(); } }

        /// <summary>
        /// Ignores ids that were not part of the conflict, so it can never add objects.
        /// </summary>
        public void SetNewTagValue(PlantObjectId objId, string newTagValue)
        {
            if (m_objToNewTagValueDict.ContainsKey(objId))
                m_objToNewTagValueDict[objId] = newTagValue;
        }

        /// <summary>
        /// Returns null for ids that are not in the conflict.
        /// </summary>
        public string GetNewTagValue(PlantObjectId objId)
        {
            if (m_objToNewTagValueDict.ContainsKey(objId))
                return m_objToNewTagValueDict[objId];
            return null;
        }

        /// <summary>
        /// Returns null for ids that are not in the conflict.
        /// </summary>
        public string GetCurrentTagValue(PlantObjectId objId)
        {
            if (m_objToCurrentTagValueDict.ContainsKey(objId))
                return m_objToCurrentTagValueDict[objId];

            return null;
        }

        #endregion
        /// <summary>
        /// Both maps hold the same keys once construction finishes. SetNewTagValue changes only
        /// values in the second map.
        /// </summary>
        readonly Dictionary<PlantObjectId, string> m_objToCurrentTagValueDict = new Dictionary<PlantObjectId, string>();
        readonly Dictionary<PlantObjectId, string> m_objToNewTagValueDict = new Dictionary<PlantObjectId, string>();
        /// <summary>
        /// One picked entity in a tag conflict — a value snapshot of a
        /// conflicting entity's identity, tag, property and drawing ownership.
        /// </summary>
        public sealed class TagConflictEntry
        {
            /// <summary>
            /// Every property except DrawingNumber is fixed here; DrawingNumber is filled later by
            /// SetObjectDrawingNumber.
            /// </summary>
            public TagConflictEntry(PlantObjectId id, string slot, string propertyName, string propertyDisplayName, string currentTagValue)
            {
                Id = id;
                Slot = slot;
                PropertyName = propertyName;
                PropertyDisplayName = propertyDisplayName;
                CurrentTagValue = currentTagValue;
            }
            public PlantObjectId Id { get; }
            public string Slot { get; }
            public string PropertyName { get; }
            public string PropertyDisplayName { get; }
            public string CurrentTagValue { get; }
            public string DrawingNumber { get; set; }
        }
    }
}
