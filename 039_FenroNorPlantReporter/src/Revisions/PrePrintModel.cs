/*
 * A mutable holder passed around for printing: a compare flag, old and new DataTables, settings
 * and two revisions. The constructor sets Compare to false and every other property to null, so a
 * new model starts with no tables, settings or revisions.
 */
using FenroNor.PlantReporterCommon.Revisions;
using System.Data;
using Revision = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Revision;

namespace FenroNor.PlantReporter.Revisions
{
    public class PrePrintModel
    {
        public PrePrintModel()
        {
            Compare = false;
            OldTable = null;
            NewTable = null;
            Settings = null;
            Revision1 = null;
            Revision2 = null;
        }

        public bool Compare { get; set; }

        public DataTable OldTable { get; set; }

        public DataTable NewTable { get; set; }

        public PrePrintSettings Settings { get; set; }

        public Revision Revision1 { get; set; }

        public Revision Revision2 { get; set; }
    }
}
