// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The external data sources of a database, by name.</summary>
    public class PnPXDbDatasourceCollection : PnPXDbNamedCollection<PnPXDbDatasource>
    {
        public PnPXDbDatasourceCollection() : base(d => d.Name) { }
    }
}
