using System.Collections.Specialized;

using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Provides settings for importing or exporting selection lists.
    /// </summary>
    internal class SLConfiguration
    {
        /// <summary>
        /// Defaults: import, adding and updating values, with no header row expected.
        /// </summary>
        public SLConfiguration()
        {
            OperationType = SLOperationType.Import;
            ImportMode = SLImportMode.AddUpdate;
            HasHeaderRow = false;
        }

        public SLOperationType OperationType { get; set; }

        /// <summary>
        /// Specifies the project the selection lists are to be imported to or exported from.
        /// </summary>
        public Project Project { get; set; }

        /// <summary>
        /// When executing export operation, this specifies the name/path of the selection list to be exported.
        /// When executing the import operation, this specifies the name of the selection list to be updated,
        /// when no selection list is specified, a new selection is created.
        /// </summary>
        public string SelectionListName { get; set; }

        /// <summary>
        /// Specifies the name of the file to be imported from or exported to.
        /// When creating the file (ie export operation), this should be a valid file path name.
        /// When opening the file (ie import operation), file formats *.CSV, *.XLS and *.XLSX are supported.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Specifies how the import operation is to be performed:
        /// - Add only new values
        /// - Add and update values
        /// - Remove all existing values and then add all values present in the current import.
        /// </summary>
        public SLImportMode ImportMode { get; set; }

        /// <summary>
        /// Selection of how pipe specs are copied; it is not read by any of the readers or writers.
        /// </summary>
        public SLCopyPipeSpecsMode CopyPipeSpecsMode { get; set; }

        /// <summary>
        /// Indicates whether the first row contains header information.
        /// </summary>
        public bool HasHeaderRow { get; set; }

        /// <summary>
        /// Names of Plant 3D and P&amp;ID selection lists, kept as separate collections.
        /// </summary>
        public StringCollection P3DSelLists { get; set; }
        public StringCollection PIDSelLists { get; set; }
    }
}
