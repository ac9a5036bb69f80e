/*
 * Keeps a process-wide instance that loads the network license settings on demand and drops them
 * when the settings file is written, so the next read reloads them. The instance builds its
 * ServerConnectivity from those settings at construction. UpdateNetLicenseNow points that
 * connectivity at a server, checks the local service and runs LicenseUpdate. LicenseUpdate
 * requires a located server, runs the license check under the single-operation lock, stamps the
 * request time and sends a change notification. GeLicensesUpdateIsNeeded uses that shared
 * timestamp to allow a recheck at most once per interval.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.Swp
{
    public class UpdateNetworkLicenses
    {
        internal NetworkLicensesSettings _networkLicensesSettings = null;
        internal string _networkLicensesSettingsFileName = null;
        /// <summary>
        /// Static, so the throttle is shared by all instances; UTC keeps the interval unaffected by
        /// local clock changes.
        /// </summary>
        private static DateTime? _lastLicenseRequest;
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Access in Hide-Managen auf "Netzwerk-Lizenzen Einstellungen" - Do not remove or change, needed for maintenance
        /// </summary>
        public NetworkLicensesSettings NetworkLicensesSettings
        {
            get
            {
                // Null on first use and after the watcher sees a write; the next read parses the
                // XML file again and makes sure the watcher exists.
                if (_networkLicensesSettings == null)
                {
                    _networkLicensesSettings = NetworkLicensesSettings.FromXmlFile(NetworkLicensesSettings.NetworkLicensesSettingsFileName);
                    SetNetworkLicensesSettingsFileWatcher();
                }
                return _networkLicensesSettings;
            }
        }

        internal void SetNetworkLicensesSettingsFileWatcher()
        {
            // The stored file name doubles as a flag, so the watcher is created only once per
            // instance.
            if (String.IsNullOrWhiteSpace(_networkLicensesSettingsFileName))
            {
                _networkLicensesSettingsFileName = NetworkLicensesSettings.NetworkLicensesSettingsFileName;

                FileSystemWatcher productSettingsWatcher = new FileSystemWatcher
                {
                    Path = Path.GetDirectoryName(_networkLicensesSettingsFileName),
                    NotifyFilter = NotifyFilters.LastWrite,
                    Filter = Path.GetFileName(_networkLicensesSettingsFileName)
                };
                // Only last-write changes to this one file reach the handler.
                productSettingsWatcher.Changed += OnNetworkLicensesSettingsFileChanged;

                productSettingsWatcher.EnableRaisingEvents = true;
            }
        }

        internal void OnNetworkLicensesSettingsFileChanged(object source, FileSystemEventArgs e)
        {
            // Only invalidates the cached settings; ServerConnectivity keeps the values it was
            // built with.
            _networkLicensesSettings = null;
        }

        /// <summary>
        /// used by network licenses
        /// </summary>
        private const int _licenseCheckInterval = 900000;        // 15 * 60 * 1000;  // auto check network license every 15 Minutes

        private static UpdateNetworkLicenses _instance;

        public static UpdateNetworkLicenses Instance
        {
            get
            {
                if (_instance == null)
                {
                    //Singleton not Thread safe
                    _instance = new UpdateNetworkLicenses();
                }
                return _instance;
            }
        }

        private readonly ServerConnectivity _serverConnectivity = null;

        /// <summary>
        /// ServerConnectivity
        /// </summary>
        public ServerConnectivity ServerConnectivity
        {
            get { return _serverConnectivity; }
        }

        /// <summary>
        /// UpdateNetworkLicenses
        /// </summary>
        public UpdateNetworkLicenses()
        {
            // Reading NetworkLicensesSettings here loads the settings file and starts the watcher
            // as a side effect.
            _serverConnectivity = new ServerConnectivity(NetworkLicensesSettings.ServerAddress, null, NetworkLicensesSettings.ConnectionSettings);
        }

        public bool UpdateNetLicenseNow(string serverUrl, bool isCallFromManager)
        {
            var licenseUpdated = false;
            try
            {
                // The wait cursor is reset on both the success path and the exception path.
                Cursor.Current = Cursors.WaitCursor;
                ServerConnectivity.welririaServerUrl = serverUrl;
                ServerConnectivity.CheckServiceLocal();
                ServerConnectivity.CheckLicenseAutomatically = ServerConnectivity.CheckLicenseAutomatically;

                licenseUpdated = LicenseUpdate(NetworkLicensesSettings.ConnectionSettings);
                Cursor.Current = Cursors.Default;
                if (isCallFromManager)
                {
                    int id = 1085;
                    var caption = PlantToolsResources.Info;
                    var msg = PlantToolsResources.Msg_NwLicenseUpdateSucceeded;
                    // The success dialog appears whenever no exception occurred, whatever
                    // LicenseUpdate returned.
                    GenericDialog.ShowInfo(id, null, caption, msg);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[UpdateNetLicenseNow] - exception", ex);
                Cursor.Current = Cursors.Default;
                if (isCallFromManager)
                {
                    int id = 1078;
                    var caption = PlantToolsResources.ErrorText;
                    var msg = ex.Message;
                    Exception e = ex;
                    // Errors are logged and, for calls from the manager, shown in a dialog; the
                    // method then returns false instead of throwing.
                    GenericDialog.ShowError(id, null, caption, msg, e);
                }
            }

            return licenseUpdated;
        }

        internal bool LicenseUpdate(ConnectionSettings connectionSettings)
        {
            var licenseUpdated = false;

            // Throws unless the server has been located; UpdateNetLicenseNow turns this into a
            // false result.
            if (ServerConnectivity.ConnectivityStatus != ServerConnectivity.ServerConnectivityStatus.ServerLocated)
            {
                throw new Exception(PlantToolsResources.LicensesServiceUnreachable);
            }

            // The license check and the notification both run inside the lock, so other users of
            // SingleOperationLocker wait until both finish.
            lock (ServerConnectivity.SingleOperationLocker)
            {
                string nwLicFilePath = NetworkLicensesSettings.NetworkLicensesLicenseFileName;

                var masterNetworkPtsCommunicator = new MasterNetworkLicensePTSCommunicator(ServerConnectivity.welririaServerUrl, nwLicFilePath, connectionSettings);
                licenseUpdated = masterNetworkPtsCommunicator.LicenseCheck(true);

                // record the request time, so a failing license check does not cause an endless update loop
                SetlastLicenseRequestTimeNow();

                ServerConnectivity.SendLicenseChangeNotification(masterNetworkPtsCommunicator.LicenseData);
            }

            return licenseUpdated;
        }

        internal static void SetlastLicenseRequestTimeNow()
        {
            _lastLicenseRequest = DateTime.UtcNow;
        }

        internal static bool GeLicensesUpdateIsNeeded()
        {
            var checkNeeded = false;
            // Example: the first call only records the time and returns false, and a call 10
            // minutes later returns false. A call at 16 minutes exceeds 900000 ms, returns true
            // and restarts the interval; LicenseUpdate also restarts it.
            if (_lastLicenseRequest == null)
            {
                SetlastLicenseRequestTimeNow();
            }
            else
            {
                Debug.Assert(_lastLicenseRequest != null, "_lastLicenseRequest != null");
                if ((DateTime.UtcNow - _lastLicenseRequest.Value).TotalMilliseconds > _licenseCheckInterval)
                {
                    Log.Debug($"[GeLicensesUpdateIsNeeded] - recheck licenses (last check was at {_lastLicenseRequest})");
                    checkNeeded = true;
                    SetlastLicenseRequestTimeNow();
                }
                else
                {
                    checkNeeded = false;
                }
            }
            return checkNeeded;
        }
    }
}
