// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A file as a document server holds it.</summary>
    public class DocFile : DocItem
    {
        public bool CheckedOut { get; set; }

        public string CheckedOutBy { get; set; }

        public System.DateTime? CheckedOutTime { get; set; }

        public System.DateTime CheckedInTime { get; set; }

        public string CheckOutMachine { get; set; }

        public string CheckedInBy { get; set; }

        public bool StorageDeleted { get; set; }

        public bool IsLocked { get; set; }


        public string CheckOutLocalSpec { get; set; }

        public string Comments { get; set; }

        public System.DateTime ModDate { get; set; }

        public string RevisionName { get; set; }

        public long Size { get; set; }

        public int Version { get; set; }

        public bool IsCloaked { get; set; }

        /// <summary>Where the local document service keeps the head revision.</summary>
        internal string StorePath { get; set; }

        /// <summary>Whether the head revision is deleted on the local document service.</summary>
        internal bool HeadDeleted { get; set; }
}
}
