// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>One file of a project's server copy on the local document service, as its index (an Item element) keeps it.</summary>
    internal class DocumentStoreEntry
    {
        public int Id { get; set; }

        /// <summary>The file's path relative to the project folder, with '/' between its folders.</summary>
        public string Path { get; set; }

        /// <summary>The head version: 1 when added, one more at each check-in.</summary>
        public int Version { get; set; }

        /// <summary>The user who has the file checked out; empty when nobody has.</summary>
        public string CheckedOutBy { get; set; } = string.Empty;

        public string CheckOutMachine { get; set; } = string.Empty;

        public DateTime? CheckedOutTime { get; set; }

        public string CheckedInBy { get; set; } = string.Empty;

        public DateTime CheckedInTime { get; set; }

        public string Comment { get; set; } = string.Empty;

        /// <summary>Whether the head revision is deleted (the file was removed from the server).</summary>
        public bool Deleted { get; set; }

        public bool CheckedOut => !string.IsNullOrEmpty(CheckedOutBy);

        public static DocumentStoreEntry FromXml(XElement item) => new DocumentStoreEntry
        {
            Id = (int)item.Attribute("Id"),
            Path = (string)item.Attribute("Path"),
            Version = (int?)item.Attribute("Version") ?? 1,
            CheckedOutBy = (string)item.Attribute("CheckedOutBy") ?? string.Empty,
            CheckOutMachine = (string)item.Attribute("CheckOutMachine") ?? string.Empty,
            CheckedOutTime = string.IsNullOrEmpty((string)item.Attribute("CheckedOutTime")) ? (DateTime?)null : ParseTime((string)item.Attribute("CheckedOutTime")),
            CheckedInBy = (string)item.Attribute("CheckedInBy") ?? string.Empty,
            CheckedInTime = ParseTime((string)item.Attribute("CheckedInTime")),
            Comment = (string)item.Attribute("Comment") ?? string.Empty,
            Deleted = (bool?)item.Attribute("Deleted") ?? false,
        };

        public XElement ToXml() => new XElement("Item",
            new XAttribute("Id", Id),
            new XAttribute("Path", Path),
            new XAttribute("Version", Version),
            new XAttribute("CheckedOutBy", CheckedOutBy ?? string.Empty),
            new XAttribute("CheckOutMachine", CheckOutMachine ?? string.Empty),
            new XAttribute("CheckedOutTime", CheckedOutTime?.ToString("o", CultureInfo.InvariantCulture) ?? string.Empty),
            new XAttribute("CheckedInBy", CheckedInBy ?? string.Empty),
            new XAttribute("CheckedInTime", CheckedInTime.ToString("o", CultureInfo.InvariantCulture)),
            new XAttribute("Comment", Comment ?? string.Empty),
            new XAttribute("Deleted", Deleted));

        private static DateTime ParseTime(string text) =>
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime time) ? time : DateTime.MinValue;
    }
}
