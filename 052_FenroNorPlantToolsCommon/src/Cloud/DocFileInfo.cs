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

        public string CheckOutMachine { get; set; }

        public string CheckedInBy { get; set; }
    }
}
