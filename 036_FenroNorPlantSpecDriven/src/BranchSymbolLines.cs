
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;


using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantToolLogger;



namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Carries a main line and branch line pair with its data link options; Key lets instances be
    /// stored and looked up in a dictionary.
    /// </summary>
    class BranchSymbolLines
    {
        /// <summary>
        /// MainLine of branch toolset.
        /// </summary>
        public int MainLine { get; set; }

        /// <summary>
        /// BranchLine of branch toolset.
        /// </summary>
        public int BranchLine { get; set; }

        /// <summary>
        /// Action of select reference file.
        /// </summary>
        public DataLinkAction Action { get; set; }

        /// <summary>
        /// IsDirectionFrom of select reference file.
        /// </summary>
        public bool IsDirectionFrom { get; set; }

        /// <summary>
        /// IsDirectionTo of select reference file.
        /// </summary>
        public bool IsDirectionTo { get; set; }

        /// <summary>
        /// Dictionary key.
        /// </summary>
        public string Key => GetKey(MainLine, BranchLine);

        /// <summary>
        /// The separator keeps the pairs distinct: main 12 with branch 3 gives "12|3", while main 1
        /// with branch 23 gives "1|23".
        /// </summary>
        public static string GetKey(int mainLine, int branchLine) => $"{mainLine}|{branchLine}";
    }
}
