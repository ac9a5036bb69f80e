/*
 * Describes one lock on a setting: the setting's Guid, the locked file, the user and machine
 * holding it, and since when. XmlSerializer writes the Guid as the id attribute. Equality compares
 * all five values through the public getters, and the hash uses the same getters, so the two
 * agree.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Utilities {

    [Serializable]
    public class LockInfo
    {

        public LockInfo() {

        }

        public LockInfo(Guid lockId) {
            _lockId = lockId;
        }

        [XmlAttribute("id")]
        public Guid SettingsId { get { return _lockId; } set { _lockId = value; } }


        public string LockedFile { get { return _lockedFile; } set { _lockedFile = value; } }
        /// <summary>
        /// A null or empty name reads as "???", so Compare and GetHashCode treat null and empty
        /// names as the same value.
        /// </summary>
        public string LockedByUser { get { return string.IsNullOrEmpty(_lockedByUser) ? "???" : _lockedByUser; } set { _lockedByUser = value; } }
        public string LockedByMaschine { get { return string.IsNullOrEmpty(_lockedByMaschine) ? "???" : _lockedByMaschine; } set { _lockedByMaschine = value; } }
        public DateTime LockeSince { get { return _lockeSince; } set { _lockeSince = value; } }

        [XmlIgnore]
        public string LockedSinceAsString {
            // A Kind of Local stays as is, while Utc and Unspecified values are converted to local
            // time. The result is written with the current culture's full date and time pattern.
            get { return _lockeSince.ToLocalTime().ToString("F", CultureInfo.CurrentCulture); }
        }

        private Guid _lockId;

        private string _lockedFile;

        private string _lockedByUser;

        private string _lockedByMaschine;

        private DateTime _lockeSince;

        public bool Compare(LockInfo second)
        {
            if (second == null) return false;
            // DateTime == compares ticks only, so two times with equal ticks but different Kind
            // count as equal.
            return this.SettingsId == second.SettingsId &&
                    this.LockedFile == second.LockedFile &&
                    this.LockedByUser == second.LockedByUser &&
                    this.LockedByMaschine == second.LockedByMaschine &&
                    this.LockeSince == second.LockeSince;
        }

        /// <summary>
        /// Handles null on either side before casting. A non-LockInfo argument makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((LockInfo)first).Compare((LockInfo)second);
        }


        public override bool Equals(object second)
        {
            if (second == null) return false;

            return second is LockInfo && this.Compare((LockInfo)second);
        }

        public static bool operator ==(LockInfo first, LockInfo second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(LockInfo first, LockInfo second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hash = 7;
            // Null strings contribute 0, and unchecked lets the repeated multiply wrap instead of
            // throwing in a checked build.
            unchecked
            {
                hash = hash * 3 ^ SettingsId.GetHashCode();
                hash = hash * 3 ^ (LockedFile != null ? LockedFile.GetHashCode() : 0);
                hash = hash * 3 ^ (LockedByUser != null ? LockedByUser.GetHashCode() : 0);
                hash = hash * 3 ^ (LockedByMaschine != null ? LockedByMaschine.GetHashCode() : 0);
                hash = hash * 3 ^ LockeSince.GetHashCode();
            }

            return hash;
        }
    }
}
