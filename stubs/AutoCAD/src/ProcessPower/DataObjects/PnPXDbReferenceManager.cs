// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// The external-data references (XDb) of a database: the external data sources, the references
    /// of the project (per class) and the references in force, which extend class tables with
    /// columns of an external table. Kept in memory.
    /// </summary>
    public class PnPXDbReferenceManager
    {
        internal PnPXDbReferenceManager(PnPDatabase database)
        {
            Database = database;
            References = new PnPXDbReferenceCollection(this);
            ProjectReference = new PnPXDbProjectReference(string.Empty) { Manager = this };
        }

        public PnPDatabase Database { get; }

        public PnPXDbDatasourceCollection Datasources { get; } = new PnPXDbDatasourceCollection();

        /// <summary>The project's references, one set per class.</summary>
        public PnPXDbProjectReferenceCollection ProjectReferences { get; } = new PnPXDbProjectReferenceCollection();

        /// <summary>The project reference of the database itself.</summary>
        public PnPXDbProjectReference ProjectReference { get; }

        /// <summary>The references in force.</summary>
        public PnPXDbReferenceCollection References { get; }
    }
}
