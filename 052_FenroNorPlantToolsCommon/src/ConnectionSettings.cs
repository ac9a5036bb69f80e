/*
 * Holds the proxy settings as XML attributes, with copying and comparison by value. Clone makes a
 * member-wise copy and serves both the class and the interface. Equals compares all six fields.
 * The == and != operators route through Equals after null and reference checks.
 */
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The user's proxy settings, stored with the plant tools settings (XML) and compared by value.
    /// </summary>
    [Serializable]
    public class ConnectionSettings : IConnectionSettings
    {
        /// <summary>
        /// Defaults to None, so a fresh or deserialized object without this attribute means no
        /// proxy.
        /// </summary>
        [XmlAttribute]
        public ProxySettingsType ProxySettingsType { get; set; } = ProxySettingsType.None;

        [XmlAttribute]
        public string ProxyServerName { get; set; }

        [XmlAttribute]
        public int ProxyServerPort { get; set; }

        [XmlAttribute]
        public bool UseSpecificCredentials { get; set; }

        [XmlAttribute]
        public string UserName { get; set; }

        [XmlAttribute]
        public string Password { get; set; }

        /// <summary>
        /// Member-wise copy; every field is a value type, enum or immutable string, so the copy
        /// shares no state the original can change.
        /// </summary>
        public ConnectionSettings Clone()
        {
            return (ConnectionSettings)MemberwiseClone();
        }

        /// <summary>
        /// A copy; the settings hold no save copy of their own, so <paramref name="makeSaveCopy"/> changes nothing.
        /// </summary>
        public ConnectionSettings Clone(bool makeSaveCopy)
        {
            return Clone();
        }

        /// <summary>
        /// Explicit interface implementation that hands back the same typed copy.
        /// </summary>
        IConnectionSettings IConnectionSettings.Clone()
        {
            return Clone();
        }

        public override bool Equals(object obj)
        {
            // Strings are compared ordinally and case-sensitively, and two nulls count as equal.
            return obj is ConnectionSettings other
                && ProxySettingsType == other.ProxySettingsType
                && string.Equals(ProxyServerName, other.ProxyServerName)
                && ProxyServerPort == other.ProxyServerPort
                && UseSpecificCredentials == other.UseSpecificCredentials
                && string.Equals(UserName, other.UserName)
                && string.Equals(Password, other.Password);
        }

        public override int GetHashCode()
        {
            // Password is left out of the hash. Objects that are equal still hash the same,
            // because every hashed field is also compared in Equals.
            int hash = (int)ProxySettingsType;
            hash = hash * 3 ^ (ProxyServerName?.GetHashCode() ?? 0);
            hash = hash * 3 ^ ProxyServerPort;
            hash = hash * 3 ^ UseSpecificCredentials.GetHashCode();
            hash = hash * 3 ^ (UserName?.GetHashCode() ?? 0);
            return hash;
        }

        public static bool operator ==(ConnectionSettings first, ConnectionSettings second)
        {
            // Two nulls or the same instance give true. A null first operand with a non-null
            // second gives false, and otherwise the call goes to Equals.
            return ReferenceEquals(first, second) || (!ReferenceEquals(first, null) && first.Equals(second));
        }

        public static bool operator !=(ConnectionSettings first, ConnectionSettings second)
        {
            return !(first == second);
        }
    }
}
