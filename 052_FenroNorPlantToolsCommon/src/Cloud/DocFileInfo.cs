namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The server state of one project file: who has it checked out, since when, on which
    /// machine, and who checked it in last.
    /// </summary>
    public class DocFileInfo
    {
        public string CheckedOutTime { get; set; }

        public string CheckedOutBy { get; set; }

        /// <summary>True while someone holds the file checked out.</summary>
        public bool CheckedOut => !string.IsNullOrEmpty(CheckedOutBy);

        public string CheckOutMachine { get; set; }

        public string CheckedInBy { get; set; }

        public string CheckedInTime { get; set; }
    }
}
