/*
 * Holds one revision's inputs as plain settable properties: its type, number, identifiers, query
 * and layout tables, name and custom field values. Nothing is validated, defaulted or computed
 * here, so any property may still be null.
 */
using System.Collections.Generic;
using System.Data;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;

namespace FenroNor.PlantReporterCommon.Revisions
{
    /// <summary>
    /// Used for preparing objects for revisions creation
    /// </summary>
    public class RevisionCreationUnit
    {
        public RevisionTypes RevisionType { get; set; }
        public string Number { get; set; }
        public string PnPDrawingGuid { get; set; }
        public string RecordGuid { get; set; }
        public string ParentGuid { get; set; }
        public DataTable QueryTable { get; set; }
        public DataTable LayoutTable { get; set; }
        public string Name { get; set; }
        public Dictionary<string, object> CustomFieldValues { get; set; } // Custom field name -> Value map
    }
}
