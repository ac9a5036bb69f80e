// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// An external data source of the XDb references, named by its connection string. The stand-in
    /// holds no external database driver: connecting only marks the source as connected.
    /// </summary>
    public class PnPXDbDatasource
    {
        public PnPXDbDatasource(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string ConnectionString { get; set; }

        public bool IsConnected { get; private set; }

        public void Connect(string user, string password) => IsConnected = true;

        public void Disconnect() => IsConnected = false;

        public void Dispose() => Disconnect();
    }
}
