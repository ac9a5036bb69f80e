using System;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Who holds a lock (or made a change): user, machine and application. Written to and read from
    /// small XML lock files; two infos are equal when they name the same user.
    /// </summary>
    [XmlRoot("LockingInfo")]
    public class LockingInfo
    {
        public LockingInfo()
        {
        }

        public string User { get; set; }

        public string MachineName { get; set; }

        public string ApplicationName { get; set; }

        /// <summary>
        /// The current Windows user on this machine, in this process.
        /// </summary>
        public static LockingInfo Current
        {
            get { return WithApplication(AppDomain.CurrentDomain.FriendlyName); }
        }

        /// <summary>
        /// The current user and machine, with the given application name.
        /// </summary>
        public static LockingInfo WithApplication(string applicationName)
        {
            return new LockingInfo
            {
                User = Environment.UserName,
                MachineName = Environment.MachineName,
                ApplicationName = applicationName
            };
        }

        /// <summary>
        /// The given user on this machine and in this process.
        /// </summary>
        public static LockingInfo WithUser(string user)
        {
            LockingInfo info = Current;
            info.User = user;
            return info;
        }

        public static LockingInfo FromXmlFile(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return (LockingInfo)new XmlSerializer(typeof(LockingInfo)).Deserialize(stream);
            }
        }

        public void ToXmlFile(string fileName)
        {
            PathHelper.AssurePathExist(Path.GetDirectoryName(fileName));
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                new XmlSerializer(typeof(LockingInfo)).Serialize(stream, this);
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as LockingInfo;
            return other != null && string.Equals(User, other.User, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return User == null ? 0 : User.ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return $"{User}@{MachineName} ({ApplicationName})";
        }
    }
}
