/*
 * Polls a network license server every 15 seconds for license status and publishes each result
 * through the static ServerLinkNotification event. The constructor registers itself as Instance
 * and runs a first poll synchronously. Each poll re-arms a one-shot timer, and polling stops once
 * Close is called. If automatic checking is enabled, a single background license check runs after
 * a poll; when it ends, it sends the resulting license data to the server and polls again. The
 * class also decides whether the license service runs on this machine, using a station check, DNS
 * and a host name reported by the service.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace FenroNor.Swp
{
	public class ServerConnectivity
	{
		/// <summary>
		/// Reflects the last poll. It stays LocatingServer until a poll finishes, then becomes
		/// ServerLocated on an HTTP 200 answer or ServerUnreachable on any other status or
		/// exception.
		/// </summary>
		public enum ServerConnectivityStatus
		{
			LocatingServer,
			ServerLocated,
			ServerUnreachable
		}

		/// <summary>
		/// Fallback activation URL used by welririaServerUrl when no URL was given or it is empty.
		/// </summary>
		public const string ServerUrl = "http://licensing.example:80/Activation/";

		public const int ServerPort = 19801;

		/// <summary>
		/// Milliseconds between the end of one poll and the start of the next.
		/// </summary>
		private const int RefreshTimerInterval = 15000;

		/// <summary>
		/// Overwritten by each constructor call, so Instance returns the most recently created
		/// object, or null before any exists.
		/// </summary>
		private static ServerConnectivity _instance = null;
		
		private readonly System.Threading.Timer _refreshTimer;

		private readonly object _connectionSettingsLocker = new object();

		private ConnectionSettings _connectionSettings = null;

		private readonly string _serverAddress = null;

		private string _welririaServerUrl = null;

		/// <summary>
		/// Held during each poll and around the automatic check's setup and follow-up. C# lock is
		/// re-entrant on one thread, so Refresh can be called while already holding it.
		/// </summary>
		private readonly object _singleOperationLocker = new object();

		/// <summary>
		/// Single-slot async gate shared by the license-change notification and the host-name
		/// query, so only one of those requests runs at a time.
		/// </summary>
		private readonly SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Each shared value below has its own lock object, so reads and writes from the timer
		/// thread, the check thread and other callers never wait on an unrelated value.
		/// </summary>
		private readonly object _connectivityStatusLocker = new object();

		private ServerConnectivityStatus _connectivityStatus = ServerConnectivityStatus.LocatingServer;

		private readonly object _networkLicenseStatusLocker = new object();

		private StatusCode _networkLicenseStatus;

		private readonly object _networkLicenseSNLocker = new object();

		private string _networkLicenseSN;

		private readonly object _closedLocker = new object();

		private bool _closed;
		
		private readonly object _checkLicenseAutomaticallyLocker = new object();

		private bool _checkLicenseAutomatically;
		
		private readonly object _automaticLicenseCheckDoneLocker = new object();
		
		private bool _automaticLicenseCheckDone;

		private static ILog Log => LogHelper.Log();

		public static ServerConnectivity Instance => _instance;

		/// <summary>
		/// Rebuilt from ServerAddress and ServerPort on each read; an address of srv01 gives the
		/// host part srv01:19801, followed by the NetworkLicense path.
		/// </summary>
		internal string LicenseServerUri => $"http://{ServerAddress}:{ServerPort}/NetworkLicense/";

		public static event EventHandler<ServerLinkEventArgs> ServerLinkNotification;

		/// <summary>
		/// Handlers run on the caller's thread, which for polls is the timer thread or the thread
		/// that ran the constructor or Refresh.
		/// </summary>
		public static void RaiseServerLinkNotification(object sender, ServerLinkEventArgs eventArgs)
		{
			ServerLinkNotification?.Invoke(sender, eventArgs);
		}

		public ServerConnectivity(string serverAddress, string welririaServerUrl, ConnectionSettings connectionSettings)
		{
			_serverAddress = serverAddress;
			_welririaServerUrl = welririaServerUrl;
			ConnectionSettings = connectionSettings;
			_instance = this;

			// The timer is created disarmed. Change arms it for one tick with no period; Refresh
			// then disarms it, polls synchronously and re-arms it. The constructor can therefore
			// block for up to about the 15-second HTTP timeout.
			_refreshTimer = new System.Threading.Timer(OnRefreshTimer);
			RefreshTimer.Change(RefreshTimerInterval, Timeout.Infinite);
			Refresh();
			_serviceAccessor = new LocalServiceAccessor();
		}

		public ConnectionSettings ConnectionSettings
		{
			get
			{
				lock (_connectionSettingsLocker)
				{
					// Returns null when no settings are stored; otherwise returns the result of
					// Clone on the stored settings.
					if (_connectionSettings != null)
					{
						return _connectionSettings.Clone();
					}
					return null;
				}
			}
			set
			{
				lock (_connectionSettingsLocker)
				{
					_connectionSettings = value;
				}
			}
		}

		public string ServerAddress => _serverAddress;

		public string welririaServerUrl
		{
			get
			{
				// A null or empty URL is replaced by ServerUrl and stored, so later reads return
				// the constant.
				if (string.IsNullOrEmpty(_welririaServerUrl))
				{
					_welririaServerUrl = ServerUrl;
				}
				return _welririaServerUrl;
			}
			set => _welririaServerUrl = value;
		}

		public System.Threading.Timer RefreshTimer => _refreshTimer;

		public object SingleOperationLocker => _singleOperationLocker;

		public ServerConnectivityStatus ConnectivityStatus

		{
			get
			{
				lock (_connectivityStatusLocker)
				{
					return _connectivityStatus;
				}
			}
			set
			{
				lock (_connectivityStatusLocker)
				{
					_connectivityStatus = value;
				}
			}
		}

		public StatusCode NetworkLicenseStatus

		{
			get
			{
				lock (_networkLicenseStatusLocker)
				{
					return _networkLicenseStatus;
				}
			}
			set
			{
				lock (_networkLicenseStatusLocker)
				{
					_networkLicenseStatus = value;
				}
			}
		}

		public string NetworkLicenseSerialNumber

		{
			get
			{
				lock (_networkLicenseSNLocker)
				{
					return _networkLicenseSN;
				}
			}
			set
			{
				lock (_networkLicenseSNLocker)
				{
					_networkLicenseSN = value;
				}
			}
		}

		public void Refresh()
		{
			// Disarms the pending tick so a timer poll does not start right after this manual one;
			// RefreshInternal re-arms the timer when it finishes.
			RefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
			RefreshInternal();
		}

		private bool Closed
		{
			get
			{
				lock (_closedLocker)
				{
					return _closed;
				}
			}
			set
			{
				lock (_closedLocker)
				{
					_closed = value;
				}
			}
		}

		internal void Close()
		{
			// Disarming alone could be undone by a poll already in progress re-arming the timer;
			// the Closed flag makes the next tick return without re-arming.
			RefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
			Closed = true;
		}

		/// <summary>
		/// Used only by polls. Its 15-second timeout surfaces as a TaskCanceledException, caught in
		/// RefreshInternal; the notification and host-name requests create their own clients with
		/// the default timeout.
		/// </summary>
		private static readonly HttpClient HttpClient = new HttpClient
		{
			Timeout = TimeSpan.FromSeconds(15)
		};

	    private void RefreshInternal()
        {
            // Returning here skips the re-arm at the end, which is what stops polling after Close.
            if (Closed)
            {
                return;
            }

            Log.Debug("[RefreshInternal] - Starting refresh operation");
            // Assigned on every path inside the lock, including each catch, so it is set before
            // the notification below.
            ServerLinkEventArgs e;
            lock (SingleOperationLocker)
            {
                try
                {
                    Log.Debug("[RefreshInternal] - Preparing request");
                    GetProductsLicensesStatusPLSRequest request = new GetProductsLicensesStatusPLSRequest();
                    System.Collections.Generic.Dictionary<string, string> httpHeaders = new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "RequestVersion", 2.ToString() }
                    };

                    Log.Debug($"[RefreshInternal] - Creating HTTP request for URI: {LicenseServerUri}");
                    using (HttpRequestMessage httpRequest = HttpRequestHelper.PrepareHttpRequest(LicenseServerUri, request, httpHeaders))
                    {
                        Log.Debug("[RefreshInternal] - Sending HTTP request");
                        // Blocks the polling thread until the response arrives, the timeout
                        // cancels it, or the request fails.
                        using (HttpResponseMessage httpResponse = HttpClient.SendAsync(httpRequest).GetAwaiter().GetResult())
                        {
                            Log.Debug($"[RefreshInternal] - Received response with status code: {(int)httpResponse.StatusCode} ({httpResponse.StatusCode})");

                            switch (httpResponse.StatusCode)
                            {
                                case HttpStatusCode.OK:
                                    Log.Debug("[RefreshInternal] - Reading response content");
                                    string responseString = httpResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                                    Log.Debug("[RefreshInternal] - Parsing response");
                                    // Only a 200 answer is parsed; a parse failure falls to the
                                    // general handler below and is reported as unreachable.
                                    GetProductsLicensesStatusPLSResponse response = new GetProductsLicensesStatusPLSResponse(responseString);

                                    Log.Debug($"[RefreshInternal] - Network License SN: {response.MasterNetworkLicese}");

                                    NetworkLicenseSerialNumber = response.MasterNetworkLicese;
                                    NetworkLicenseStatus = response.MasterNetworkLiceseStatus;
                                    // Passes the per-product license information to subscribers;
                                    // the failure paths pass null instead.
                                    e = new ServerLinkEventArgs(response.ProductsLicensesInfo);
                                    ConnectivityStatus = ServerConnectivityStatus.ServerLocated;
                                    break;

                                default:
                                    Log.Warn($"[RefreshInternal] - Unexpected status code: {httpResponse.StatusCode}");
                                    ConnectivityStatus = ServerConnectivityStatus.ServerUnreachable;
                                    e = new ServerLinkEventArgs(null);
                                    break;
                            }
                        }
                    }
                }
                catch (TaskCanceledException ex)
                {
                    Log.Error($"[RefreshInternal] - Request timeout after {HttpClient.Timeout.TotalSeconds} seconds", ex);
                    ConnectivityStatus = ServerConnectivityStatus.ServerUnreachable;
                    e = new ServerLinkEventArgs(null);
                }
                catch (HttpRequestException httpEx)
                {
                    Log.Error("[RefreshInternal] - HTTP request failed", httpEx);
                    Log.Error($"[RefreshInternal] - Inner exception: {httpEx.InnerException?.Message}");
                    ConnectivityStatus = ServerConnectivityStatus.ServerUnreachable;
                    e = new ServerLinkEventArgs(null);
                }
                catch (Exception ex)
                {
                    Log.Error("[RefreshInternal] - Unexpected exception", ex);
                    Log.Error($"[RefreshInternal] - Exception type: {ex.GetType().Name}");
                    ConnectivityStatus = ServerConnectivityStatus.ServerUnreachable;
                    e = new ServerLinkEventArgs(null);
                }
            }

            Log.Debug("[RefreshInternal] - Raising server link notification");
            // Raised after the lock is released, so handlers run without holding
            // SingleOperationLocker; the timer is re-armed only after every handler returns.
            RaiseServerLinkNotification(this, e);

            Log.Debug($"[RefreshInternal] - Scheduling next refresh in {RefreshTimerInterval}ms");
            RefreshTimer.Change(RefreshTimerInterval, Timeout.Infinite);
        }

        private void OnRefreshTimer(object sender)
		{
			RefreshInternal();
			// The flag is set before the check is attempted, so the check happens at most once per
			// instance, even when AutomaticLicenseCheck returns early because the server was not
			// located.
			if (CheckLicenseAutomatically && !AutomaticLicenseCheckDone)
			{
				AutomaticLicenseCheckDone = true;
				AutomaticLicenseCheck(ConnectionSettings);
			}
		}
		
		public bool CheckLicenseAutomatically

		{
			get
			{
				lock (_checkLicenseAutomaticallyLocker)
				{
					return _checkLicenseAutomatically;
				}
			}
			set
			{
				lock (_checkLicenseAutomaticallyLocker)
				{
					_checkLicenseAutomatically = value;
				}
			}
		}

		private bool AutomaticLicenseCheckDone

		{
			get
			{
				lock (_automaticLicenseCheckDoneLocker)
				{
					return _automaticLicenseCheckDone;
				}
			}
			set
			{
				lock (_automaticLicenseCheckDoneLocker)
				{
					_automaticLicenseCheckDone = value;
				}
			}
		}

		private void AutomaticLicenseCheck(ConnectionSettings connectionSettings)
		{
			if (ConnectivityStatus != ServerConnectivityStatus.ServerLocated)
			{
				return;
			}
			// Runs on its own thread so the timer callback returns without waiting for the check.
			Thread thread = new Thread((ThreadStart)delegate
			{
				MasterNetworkLicensePTSCommunicator mnlPtsCommunicator = null;
				try
				{
					Log.Debug("[AutomaticLicenseCheck] - enter");
					// Reading the license file name and building the communicator happen under the
					// lock so they do not interleave with a poll; LicenseCheck itself runs outside
					// it.
					lock (SingleOperationLocker)
					{
						string text = NetworkLicensesSettings.NetworkLicensesLicenseFileName;
						if (!System.IO.File.Exists(text))
						{
							// With no license file the communicator stays null, so the finally
							// block sends nothing.
							return;
						}
						mnlPtsCommunicator = new MasterNetworkLicensePTSCommunicator(welririaServerUrl, text, connectionSettings);
					}
					// Only an activated license is checked, but any created communicator still
					// leads to the notification and refresh in the finally block.
					if (mnlPtsCommunicator.Status == StatusCode.Activated)
					{
						mnlPtsCommunicator.LicenseCheck(true);
					}
				}
				catch (Exception exception)
				{
					Log.Error("[AutomaticLicenseCheck] - exception", exception);
				}
				finally
				{
					try
					{
						// Runs whenever the communicator exists, even if LicenseCheck threw, so
						// the server receives the current license data and a fresh poll follows.
						if (mnlPtsCommunicator != null)
						{
							lock (SingleOperationLocker)
							{
								SendLicenseChangeNotification(mnlPtsCommunicator.LicenseData);
								// Refresh re-enters SingleOperationLocker on this thread, which
								// lock allows; it also disarms and re-arms the timer.
								Refresh();
							}
						}
					}
					catch (Exception exception2)
					{
						// Catches failures of the notification, which throws on non-200 answers
						// and request errors, so they do not escape the thread.
						Log.Error("[AutomaticLicenseCheck] - finally exception", exception2);
					}
					Log.Debug("[AutomaticLicenseCheck] - leave");
				}
			});
			try
			{
				thread.Start();
			}
			catch (Exception exception)
			{
				Log.Error("[AutomaticLicenseCheck] - exception", exception);
			}
		}

        internal void SendLicenseChangeNotification(MasterNetworkLicenseData licenseData)
        {
            // Runs the async send on the thread pool and blocks until it finishes, so exceptions
            // from the send reach this caller.
            Task.Run(() => SendLicenseChangeNotificationAsync(licenseData)).GetAwaiter().GetResult();
        }

        private async Task SendLicenseChangeNotificationAsync(MasterNetworkLicenseData licenseData)
        {
            try
            {
                // Wait until any other operation using the shared semaphore is complete.
                await _semaphoreSlim.WaitAsync().ConfigureAwait(false);

                var request = new LicenseChangedNotificationPLSRequest(licenseData);
                var httpRequest = HttpRequestHelper.PrepareHttpRequest(LicenseServerUri, request);
                using (var client = new HttpClient())
                {
                    // Uses a fresh client with the default timeout rather than the shared
                    // 15-second one.
                    var httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
                    switch (httpResponse.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            break;
                        default:
                            Log.Debug("[SendLicenseChangeNotification] - error: " +
                                      httpResponse.StatusCode + " " + httpResponse.ReasonPhrase);
                            var errorMsg = PlantToolsResources.Msg_NwLicenseServerInternalError;
                            if (!string.IsNullOrEmpty(httpResponse.ReasonPhrase))
                            {
                                // For example, a reason phrase of Bad Gateway produces the
                                // internal-error text, a newline, then Bad Gateway.
                                errorMsg = errorMsg + "\n" + httpResponse.ReasonPhrase;
                            }
                            // This is not an HttpRequestException, so it bypasses the catch below
                            // and leaves the method after the finally releases the semaphore.
                            throw new Exception(errorMsg);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                Log.Error("[LicenseUpdate] - http request exception", ex);
                var inner = ex.InnerException;
                // A connection failure inside the request exception becomes the
                // service-unreachable message; any other request failure becomes the
                // internal-error message. Both keep the original as the inner exception.
                if (inner is WebException webex &&
                    webex.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new Exception(PlantToolsResources.LicensesServiceUnreachable, ex);
                }
                throw new Exception(PlantToolsResources.Msg_NwLicenseServerInternalError, ex);
            }
            finally
            {
                // Runs on every path, including thrown exceptions, so a failed request does not
                // block later notification or host-name requests.
                _semaphoreSlim.Release();
            }
        }

		private readonly LocalServiceAccessor _serviceAccessor;

		internal LocalServiceAccessor ServiceAccessor => _serviceAccessor;

		private bool _isServiceLocal = false;

		internal bool IsServiceLocal { get => _isServiceLocal; set => _isServiceLocal = value; }

		private string _serviceHostName = null;

		public string ServiceHostName
		{
			get
			{
				// While the name is null or empty, each read queries the server again and blocks
				// the caller; a failed query leaves the name unset.
				if (string.IsNullOrEmpty(_serviceHostName))
				{
					CheckServiceHostName();
				}
				return _serviceHostName;
			}
			set
			{
				_serviceHostName = value;
			}
		}

		private void CheckServiceHostName()
		{
			// Uses the same thread-pool-and-block pattern as the notification, but every exception
			// is logged inside and none reaches the caller.
			Task.Run(CheckServiceHostNameAsync).GetAwaiter().GetResult();
		}

		private async Task CheckServiceHostNameAsync()
		{
			try
			{
				await _semaphoreSlim.WaitAsync().ConfigureAwait(false);

				var request = new GetServiceHostNamePLSRequest();
				var httpRequest = HttpRequestHelper.PrepareHttpRequest(LicenseServerUri, request);
				using (var client = new HttpClient())
				{
					var httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
					switch (httpResponse.StatusCode)
					{
						case HttpStatusCode.OK:
							string responseString = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
							var response = new GetServiceHostNamePLSResponse(responseString);
							ServiceHostName = response.HostName;
							Log.Info("[CheckServiceHostName] - service host name: " + ServiceHostName);
							break;

						default:
							// A non-200 answer leaves the host name unset, so the next read of
							// ServiceHostName tries again.
							Log.Debug("[CheckServiceHostName] - error: " + httpResponse.StatusCode);
							break;
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error("[CheckServiceHostName] - exception", exception);
			}
			finally
			{
				_semaphoreSlim.Release();
			}
		}

		internal bool CheckServiceLocal()
		{
			// The station check comes first; when it finds no service, the method returns false
			// without any DNS lookup.
			IsServiceLocal = ServiceAccessor.IsServiceOnStation();
			if (!IsServiceLocal)
			{
				Log.Info("[CheckServiceLocal] - no local service");
				return IsServiceLocal;
			}
			var localHostName = System.Net.Dns.GetHostName();
			Log.Info("[CheckServiceLocal] - PLM HostName: " + localHostName);

			try
			{
				// Resolves the configured server address; the service counts as local if the
				// resolved host name equals this machine's name or any resolved address is a
				// loopback address.
				System.Net.IPHostEntry ipHostEntry = System.Net.Dns.GetHostEntry(UpdateNetworkLicenses.Instance.NetworkLicensesSettings.ServerAddress);
				Log.Info("[CheckServiceLocal] - GetHostEntry " + ipHostEntry.HostName);
				if (ipHostEntry.HostName == localHostName)
				{
					IsServiceLocal = true;
					return IsServiceLocal;
				}
				foreach (System.Net.IPAddress ip in ipHostEntry.AddressList)
				{
					Log.Info("[CheckServiceLocal] - address: " + ip?.ToString());
					if (System.Net.IPAddress.IsLoopback(ip))
					{
						Log.Info("[CheckServiceLocal] - is loopback address");
						IsServiceLocal = true;
						return IsServiceLocal;
					}
				}
			}
			catch (Exception ex)
			{
				// A DNS failure is only logged; the method goes on to the host-name comparison.
				Log.Error("[CheckServiceLocal] - Dns.GetHostEntry", ex);
			}
			// Last check: compares against the host name reported by the service itself, which may
			// trigger a blocking server query through ServiceHostName.
			if (ServiceHostName == localHostName)
			{
				Log.Info("[CheckServiceLocal] - equal hostNames");
				IsServiceLocal = true;
				return IsServiceLocal;
			}
			Log.Info("[CheckServiceLocal] -- leave: service not local");
			return IsServiceLocal;
		}
	}
}
