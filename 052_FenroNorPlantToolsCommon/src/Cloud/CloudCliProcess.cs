namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// One running cloud console: the app process it serves and its own process.
    /// </summary>
    public class CloudCliProcess
    {
        /// <summary>The id of the app process (names the command file).</summary>
        public int App { get; set; }

        /// <summary>The id of the console process.</summary>
        public int Cli { get; set; }

        /// <summary>The AutoCAD version the console runs.</summary>
        public AutoCADVersion AutoCADVersion { get; set; }
    }
}
