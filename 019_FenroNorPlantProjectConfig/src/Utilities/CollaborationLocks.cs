/*
 * Holds a list of LockInfo entries keyed by their SettingsId, serialized by XmlSerializer as a
 * CollaborationLocks root with a LockInfos array. Add, Set and the indexer replace an entry whose
 * id is already present instead of appending a second one. Merge reconciles this list with a
 * preferred list while keeping ids the caller names as local. Equality is element-wise and
 * order-sensitive through LockInfo's own comparison, and the hash follows the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Utilities {
    [Serializable, XmlRoot(ElementName = "CollaborationLocks")]
    public class CollaborationLocks {


        /// <summary>
        /// An entry with a known id replaces the existing one in place, keeping list order; a new
        /// id is appended.
        /// </summary>
        public void Add(LockInfo settingsLock)
        {
            if (settingsLock == null) return;
            if (Contains(settingsLock.SettingsId))
            {
                Replace(settingsLock);
                return;
            }
            _lockInfos.Add(settingsLock);
        }

        public void Remove(LockInfo settingsLock)
        {
            if (settingsLock == null) return;
            Remove(settingsLock.SettingsId);
        }

        public void Remove(Guid? settingId)
        {
            if (settingId == null) return;
            LockInfo remove = Get(settingId);
            if (remove != null)
            {
                _lockInfos.Remove(remove);
            }
        }

        public void Replace(LockInfo settingsLock)
        {
            if (settingsLock == null) return;

            // Builds a new list, swapping in settingsLock for every entry with the same id. When
            // no entry matches, nothing is added.
            _lockInfos = _lockInfos.Select(o => o.SettingsId == settingsLock.SettingsId ? settingsLock : o).ToList();
        }

        [XmlIgnore]
        public LockInfo this[Guid? settingId]
        {
            get { return Get(settingId); }
            set { Set(settingId, value); }
        }

        public LockInfo Get(Guid? settingId)
        {
            if (settingId != null && Contains(settingId))
            {
                // SingleOrDefault throws InvalidOperationException if the list, for instance one
                // loaded from XML, holds the same id twice.
                return _lockInfos.SingleOrDefault(o => o.SettingsId == settingId);
            }
            return null;
        }

        /// <summary>
        /// A null value removes the id. Otherwise value is stored under its own SettingsId, and
        /// settingId is only checked for null.
        /// </summary>
        public void Set(Guid? settingId, LockInfo value)
        {
            if (settingId != null)
            {
                if (value != null)
                {
                    Add(value);
                }
                else
                {
                    if(Contains(settingId)) Remove(settingId);
                }
            }
        }

        public bool Contains(Guid? settingId)
        {
            return settingId != null && SettingIds.Contains(settingId.Value);
        }

        public bool Contains(LockInfo settingsLock)
        {
            return settingsLock != null && Contains(settingsLock.SettingsId);
        }

        [XmlIgnore]
        public int Count { get { return _lockInfos.Count; } }

        /// <summary>
        /// XmlSerializer reads and writes the entries through this property; the setter takes the
        /// deserialized list as is.
        /// </summary>
        [XmlArray("LockInfos"), XmlArrayItem(typeof(LockInfo), ElementName = "LockInfo")]
        public List<LockInfo> LockInfos { get { return _lockInfos; } set { _lockInfos = value; } }

        private List<LockInfo> _lockInfos = new List<LockInfo>();

        [XmlIgnore]
        public List<Guid> SettingIds { get { return _lockInfos.Select(o => o.SettingsId).ToList(); } }

        public void Clear()
        {
            _lockInfos.Clear();
        }

        /// <summary>
        /// Example: this holds A, B, C; preferedLocks holds A, D; localLocks holds C. A is replaced
        /// by the preferred copy and D appended. B is removed as neither preferred nor local,
        /// giving A, C, D.
        /// </summary>
        public void Merge(CollaborationLocks preferedLocks, List<Guid> localLocks = null)
        {
            if (preferedLocks == null) return;
            if (localLocks == null) localLocks = new List<Guid>();
            // Uses the overloaded operator, so the merge is skipped when both lists already
            // compare equal, in which case it would change nothing.
            if (this != preferedLocks)
            {
                var localSettingIds = SettingIds;
                var serverSettingIds = preferedLocks.SettingIds;
                foreach (var id in serverSettingIds)
                {
                    Add(preferedLocks[id]);
                }
                foreach (var id in localSettingIds)
                {
                    if (!serverSettingIds.Contains(id) && !localLocks.Contains(id))
                    {
                        Remove(id);
                    }
                }
            }
        }


        /// <summary>
        /// The same entries in another order compare unequal, since entries are matched by index
        /// with LockInfo's field-by-field !=.
        /// </summary>
        public bool Compare(CollaborationLocks second)
        {
            if (second == null) return false;
            // count
            if (LockInfos.Count != second.LockInfos.Count) return false;
            for (int i = 0; i < LockInfos.Count; i++)
            {
                if (LockInfos[i] != second.LockInfos[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) inside this class. Arguments that are not
        /// CollaborationLocks make the cast throw InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((CollaborationLocks)first).Compare((CollaborationLocks)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;

            return second is CollaborationLocks && this.Compare((CollaborationLocks)second);
        }

        public static bool operator ==(CollaborationLocks first, CollaborationLocks second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(CollaborationLocks first, CollaborationLocks second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Combines entry hashes in list order, matching the order-sensitive Compare.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            foreach (LockInfo elem in this.LockInfos)
            {
                hash = hash * 3 ^ elem.GetHashCode();
            }
            return hash;
        }
    }
}
