/*
 * Holds one network license for a named product by talking to a license server over HTTP, then
 * keeps it alive with periodic confirmation pings until it is closed. AcquireLicense first asks
 * the server whether a license update should run, then requests a license and maps the reply to a
 * State. On success it arms a one-shot ping timer; on failure it throws SwpException. Each ping
 * confirms the held license and re-arms the timer, and two failed confirmations in a row mark the
 * license lost and raise NetworkLicenseLostEvent through the context captured at acquisition.
 * Close stops the timer, waits for a running ping, resets State and asks the server to release the
 * license.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.Swp
{
    /// <summary>
    /// An instance serves one server, product and version. The license id and data it stores are
    /// overwritten by each 200 or 242 acquire reply and by each 232 confirmation reply.
    /// </summary>
    public class NetworkLicenseAcquirer
    {
        #region Constants

        /// <summary>
        /// Number of consecutive failed confirmations after which the license counts as lost. With
        /// the 5 s delay below, a success at t0 is followed by failures at about t5 and t10, and
        /// the loss is declared at t10 plus request time.
        /// </summary>
        private const int PingRetryCount = 2;
        /// <summary>
        /// Delay in milliseconds before each ping. The timer is one-shot, so this is the gap
        /// between the end of one ping and the start of the next, not a fixed period.
        /// </summary>
        private const int PingIntervalDelay = 5 * 1000; // five seconds

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the settings; no request is sent until AcquireLicense. The Timer(callback)
        /// overload creates the timer disabled, so no ping runs until StartPingTimer gives it a due
        /// time.
        /// </summary>
        public NetworkLicenseAcquirer(string serverIP, int serverPort, string appName, string currentVersion)
        {
            Log.Debug("[NetworkLicenseAcquirer] - " + serverIP + "/" + serverPort + "/" + appName);

            _serverAddress = serverIP;
            _serverPort = serverPort;
            _appName = appName;
            _currentVersion = currentVersion;

            _pingTimer = new Timer(OnPingTimer);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after two failed pings in a row. It is posted through the AsyncOperation created
        /// on acquisition, so handlers run on the synchronization context that was current when
        /// AcquireLicense succeeded. It is not raised once Closing is set.
        /// </summary>
        public event EventHandler NetworkLicenseLostEvent;

        #endregion

        #region Web Services Methods

        /// <summary>
        /// Copies license data from a parsed server reply into the fields behind the public
        /// properties. A missing date becomes DateTime.MinValue, the value the fields start with,
        /// so MinValue reads as not provided.
        /// </summary>
        private void EvaluateLicensePLSResponse(GetLicensePLSResponse response)
        {
            _license = response.License;
            _masterLicense = response.MasterNetworkLicense;

            _expirationDate = response.SubscriptionEndDate ?? DateTime.MinValue;

            _rentalStartDate = response.RentalStartDate ?? DateTime.MinValue;
            _rentalEndDate = response.RentalEndDate ?? DateTime.MinValue;

            _lowestVersion = response.LowestVersion;
            _highestVersion = response.HighestVersion;
            _lowestVersionDescription = response.LowestVersionDescription;
            _highestVersionDescription = response.HighestVersionDescription;
        }

        /// <summary>
        /// Blocking wrapper used from the ping timer thread. Running the async work through
        /// Task.Run keeps its continuations off any captured synchronization context, and
        /// GetAwaiter().GetResult() rethrows an escaping exception unwrapped rather than as
        /// AggregateException.
        /// </summary>
        public StatusCode ConfirmAcquiredLicense()
        {
            return Task.Run(ConfirmAcquiredLicenseAsync).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends the license id held from the last acquire back to the server, and the server's own
        /// status codes decide the result. 200 confirms as is, 232 confirms and sends fresh license
        /// data, and 230, 231, 241 and 242 map to the matching refusal. Any other code or exception
        /// yields ServerError, except a connection failure, which yields ServerUnreachable. Only
        /// Acquired keeps the ping cycle going.
        /// </summary>
        private async Task<StatusCode> ConfirmAcquiredLicenseAsync()
        {
            try
            {
                ConfirmLicensePLSRequest request = new ConfirmLicensePLSRequest(_appName, _license);

                Dictionary<string, string> headers = new Dictionary<string, string>();

                if (!String.IsNullOrEmpty(_currentVersion))
                {
                    headers.Add("CurrentVersion", _currentVersion);
                }
                // The same headers are built for the confirm, acquire, update-check and update-now
                // requests. CurrentVersion is omitted when null or empty, and RequestVersion is
                // always the text 2.
                headers.Add("RequestVersion", 2.ToString());
                headers.Add("UserName", Environment.UserName);
                headers.Add("MachineName", Environment.MachineName);

                HttpRequestMessage httpRequest = HttpRequestHelper.PrepareHttpRequest(GetServerUri(), request, headers);

                // A new HttpClient per request, disposed once the reply has been handled.
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);

                    switch ((int)httpResponse.StatusCode)
                    {
                        case 200:
                            {
                                return StatusCode.Acquired;
                            }
                        // 232 is the only confirmation reply whose body is parsed. It replaces the
                        // stored license id and data, so later pings and ReleaseLicense send the
                        // new id.
                        case 232:
                            {
                                string serverResponse = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

                                GetLicensePLSResponse response = new GetLicensePLSResponse(serverResponse);

                                EvaluateLicensePLSResponse(response);

                                return StatusCode.Acquired;
                            }
                        case 231:
                            {
                                return StatusCode.NoLicenseAvailable;
                            }
                        case 230:
                            {
                                return StatusCode.ProductNotLicensed;
                            }
                        case 241:
                            {
                                return StatusCode.ProductVersionNotLicensed;
                            }
                        case 242:
                            {
                                return StatusCode.RentalExpired;
                            }
                        default:
                            {
                                return StatusCode.ServerError;
                            }
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // Only an inner WebException with status ConnectFailure counts as unreachable. Any
                // other status or inner exception type falls to ServerError.
                var webEx = ex.InnerException as WebException;
                if (webEx != null && webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    Log.Debug("[ConfirmAcquiredLicense] - web exception: " + ex.Message);

                    return StatusCode.ServerUnreachable;
                }
                else
                {
                    return StatusCode.ServerError;
                }

            }
            catch (Exception ex)
            {
                Log.Error("[ConfirmAcquiredLicense] - exception: ", ex);

                return StatusCode.ServerError;
            }
        }

        /// <summary>
        /// Blocking wrapper for the acquire request. The tuple carries the status and, for
        /// failures, the exception that AcquireLicense attaches to the SwpException it throws.
        /// </summary>
        private (StatusCode, Exception) AcquireLicenseInternal()
        {
            return Task.Run(AcquireLicenseInternalAsync).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Requests a license for the product. 200 and 242 both carry license data, which is stored
        /// before the result is chosen, so after a 242 the rental dates are still readable. 238
        /// maps to NoMasterNwLicense. An unlisted status gives ServerError with an exception whose
        /// message is the status name; for example, a 503 reply gives ServiceUnavailable.
        /// </summary>
        private async Task<(StatusCode, Exception)> AcquireLicenseInternalAsync()
        {
            Exception exception;
            try
            {
                GetLicensePLSRequest request = new GetLicensePLSRequest(_appName);

                Dictionary<string, string> headers = new Dictionary<string, string>();

                if (!String.IsNullOrEmpty(_currentVersion))
                {
                    headers.Add("CurrentVersion", _currentVersion);
                }
                headers.Add("RequestVersion", 2.ToString());
                headers.Add("UserName", Environment.UserName);
                headers.Add("MachineName", Environment.MachineName);

                HttpRequestMessage httpRequest = HttpRequestHelper.PrepareHttpRequest(GetServerUri(), request, headers);

                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);

                    Log.Debug("[AcquireLicenseInternal] - status: " + httpResponse.StatusCode);

                    switch ((int)httpResponse.StatusCode)
                    {
                        case 200:
                        case 242:
                            {
                                string serverResponse = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

                                GetLicensePLSResponse response = new GetLicensePLSResponse(serverResponse);

                                EvaluateLicensePLSResponse(response);

                                // The shared case block serves both codes, so the status is
                                // checked again here to choose RentalExpired over Acquired.
                                if (httpResponse.StatusCode == (HttpStatusCode)242)
                                {
                                    return (StatusCode.RentalExpired, null);
                                }
                                else
                                {
                                    return (StatusCode.Acquired, null);
                                }
                            }
                        case 231:
                            {
                                return (StatusCode.NoLicenseAvailable, null);
                            }
                        case 230:
                            {
                                return (StatusCode.ProductNotLicensed, null);
                            }
                        case 241:
                            {
                                return (StatusCode.ProductVersionNotLicensed, null);
                            }
                        case 238:
                            {
                                return (StatusCode.NoMasterNwLicense, null);
                            }
                        default:
                            {
                                exception = new Exception(httpResponse.StatusCode.ToString());

                                return (StatusCode.ServerError, exception);
                            }
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                exception = ex;

                Log.Debug("[AcquireLicenseInternal] - http request exception: " + ex.Message, ex);

                // Same unreachable rule as in ConfirmAcquiredLicenseAsync. The exception is
                // returned in both branches so the caller can chain it into the SwpException.
                var webEx = ex.InnerException as WebException;
                if (webEx != null && webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    return (StatusCode.ServerUnreachable, exception);
                }
                else
                {
                    return (StatusCode.ServerError, exception);
                }
            }
            catch (Exception ex)
            {
                exception = ex;

                Log.Error("[AcquireLicenseInternal] - exception: ", ex);

                return (StatusCode.ServerError, exception);
            }
        }

        #endregion

        #region Ping Methods

        /// <summary>
        /// True for the whole of each ping callback, so Close can wait for a ping already in
        /// progress before releasing the license.
        /// </summary>
        private bool Pinging
        {
            get
            {
                lock (_pingingJanitor)
                {
                    return _pinging;
                }
            }

            set
            {
                lock (_pingingJanitor)
                {
                    _pinging = value;
                }
            }
        }

        /// <summary>
        /// Set to true by Close. Once set, pings stop at entry, the timer is not re-armed and the
        /// lost event is not raised.
        /// </summary>
        private bool Closing
        {
            get
            {
                lock (_closingJanitor)
                {
                    return _closing;
                }
            }

            set
            {
                lock (_closingJanitor)
                {
                    _closing = value;
                }
            }
        }

        /// <summary>
        /// Arms the one-shot timer: period Timeout.Infinite means it fires once after delay
        /// milliseconds and must be re-armed for the next ping. Does nothing while closing, so a
        /// ping finishing during Close cannot restart the cycle.
        /// </summary>
        private void StartPingTimer(int delay)
        {
            if (Closing)
            {
                return;
            }
            _pingTimer.Change(delay, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on the context the AsyncOperation posts to. Closing is checked again because Close
        /// may have started between the post and this call.
        /// </summary>
        private void NotifyLicenseLostEvent(object operationState)
        {
            if (Closing)
            {
                return;
            }

            if (NetworkLicenseLostEvent != null)
            {
                NetworkLicenseLostEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread; because the timer is re-armed only at the
        /// end, two pings never overlap. With PingRetryCount 2, a first failure raises
        /// _retryCounter from 0 to 1 and re-arms. A second failure in a row makes it 2, resets it
        /// to 0, sets State to AcquireLost and posts the lost event without re-arming. Any success
        /// resets the counter to 0.
        /// </summary>
        private void OnPingTimer(object sender)
        {
            if (Closing)
            {
                return;
            }

            Pinging = true;
            try
            {
                StatusCode result = ConfirmAcquiredLicense();

                if (result != StatusCode.Acquired)
                {
                    Log.Debug("[OnPingTimer] - cannot confirm: " + _retryCounter);

                    _retryCounter++;
                    if (_retryCounter == PingRetryCount)
                    {
                        _retryCounter = 0;
                        // AcquireLost makes LicenseAcquired false, so a later AcquireLicense
                        // requests a new license. Close, which acts only on AcquireSucceeded, does
                        // not send a release from this state.
                        State = StatusCode.AcquireLost;

                        // PostOperationCompleted ends the AsyncOperation, so it is dropped here; a
                        // new one is created on the next successful acquire.
                        _asyncOp.PostOperationCompleted(NotifyLicenseLostEvent, null);

                        _asyncOp = null;
                    }
                    else
                    {
                        StartPingTimer(PingIntervalDelay);
                    }
                }
                else
                {
                    _retryCounter = 0;

                    StartPingTimer(PingIntervalDelay);
                }
            }
            finally
            {
                Pinging = false;
            }
        }

        #endregion

        #region License Related Properties

        /// <summary>
        /// Produced by applying the explicit conversion to LicenseManager.LicenseData to this
        /// instance.
        /// </summary>
        public LicenseManager.LicenseData LicenseData
        {
            get
            {
                return (LicenseManager.LicenseData)this;
            }
        }

        public string ProductName
        {
            get
            {
                return _appName;
            }
        }

        public string MasterLicense
        {
            get
            {
                return _masterLicense;
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                return _expirationDate;
            }
        }

        /// <summary>
        /// Backed by the LicenseManager singleton rather than this object, so the flag is shared by
        /// every acquirer.
        /// </summary>
        public bool ExpirationDateInfoShown
        {
            get
            {
                return LicenseManager.Instance.NetworkLicenseExpirationDateInfoShown;
            }
            set
            {
                LicenseManager.Instance.NetworkLicenseExpirationDateInfoShown = value;
            }
        }

        public DateTime RentalStartDate
        {
            get
            {
                return _rentalStartDate;
            }
        }

        public DateTime RentalEndDate
        {
            get
            {
                return _rentalEndDate;
            }
        }

        public string LowestVersion
        {
            get
            {
                return _lowestVersion;
            }
        }

        public string HighestVersion
        {
            get
            {
                return _highestVersion;
            }
        }

        public string LowestVersionDescription
        {
            get
            {
                return _lowestVersionDescription;
            }
        }

        public string HighestVersionDescription
        {
            get
            {
                return _highestVersionDescription;
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// All date fields start at DateTime.MinValue and are changed only by
        /// EvaluateLicensePLSResponse.
        /// </summary>
        private DateTime _expirationDate = DateTime.MinValue;

        private DateTime _rentalStartDate = DateTime.MinValue;
        private DateTime _rentalEndDate = DateTime.MinValue;

        private string _lowestVersion = null;
        private string _highestVersion = null;
        private string _lowestVersionDescription = null;
        private string _highestVersionDescription = null;

        /// <summary>
        /// Starts at None, which Closed reads as closed. Guarded by _stateJanitor because the ping
        /// thread writes AcquireLost while the caller's thread reads and writes it.
        /// </summary>
        private StatusCode _state = StatusCode.None;
        private readonly object _stateJanitor = new object();

        private readonly string _serverAddress;
        private readonly int _serverPort;

        private readonly string _appName;

        private readonly string _currentVersion;

        /// <summary>
        /// License id returned by the server and sent with each confirmation and with the release
        /// request; null until the first reply that carries one.
        /// </summary>
        private string _license;
        private string _masterLicense;

        /// <summary>
        /// Counts consecutive failed confirmations. It is used only inside OnPingTimer, which never
        /// runs concurrently with itself.
        /// </summary>
        private int _retryCounter;

        private readonly Timer _pingTimer;

        private bool _pinging;
        private readonly object _pingingJanitor = new object();

        private bool _closing;
        private readonly object _closingJanitor = new object();

        /// <summary>
        /// Created on a successful acquire, capturing the caller's synchronization context, and
        /// used once to deliver the lost event.
        /// </summary>
        private AsyncOperation _asyncOp;

        #endregion

        #region SonarSwp Access

        /// <summary>
        /// Holds a state value, not a request result. UpdateInternalState maps Acquired to
        /// AcquireSucceeded and both server failures to AcquireFailed, and the ping callback sets
        /// AcquireLost.
        /// </summary>
        public StatusCode State
        {
            get
            {
                lock (_stateJanitor)
                {
                    return _state;
                }
            }

            set
            {
                lock (_stateJanitor)
                {
                    _state = value;
                }
            }
        }

        public bool LicenseAcquired
        {
            get
            {
                return State == StatusCode.AcquireSucceeded;
            }
        }

        public bool Closed
        {
            get
            {
                return State == StatusCode.None;
            }
        }

        public string ServerAddress
        {
            get
            {
                return _serverAddress;
            }
        }

        /// <summary>
        /// Does nothing while a license is held. Otherwise it blocks for the update check (which
        /// may show an information dialog and run an update), then for the acquire request. State
        /// is updated before the result is examined, so it reflects a refusal even though the
        /// method then throws an SwpException carrying the matching status, message and any
        /// exception. Only Acquired returns normally, after starting the ping cycle;
        /// runCheckImmediately skips the update-check request.
        /// </summary>
        public void AcquireLicense(bool runCheckImmediately = false)
        {
            Log.Debug("[AcquireLicense] - state = " + State);

            if (LicenseAcquired == false)
            {
                UpdateNetLicense(runCheckImmediately);
                (StatusCode result, Exception exception) = AcquireLicenseInternal();
                UpdateInternalState(result);

                Log.Debug("[AcquireLicense] - new state = " + State);

                switch (result)
                {
                    case StatusCode.Acquired:
                        {
                            // Created here on the caller's thread so the lost event is later
                            // posted to this thread's context. It must exist before the timer
                            // starts because the ping callback posts through it.
                            _asyncOp = AsyncOperationUtils.CreateOperation(new object());
                            StartPingTimer(PingIntervalDelay);
                            break;
                        }
                    case StatusCode.NoLicenseAvailable:
                        {
                            throw new SwpException(StatusCode.NoLicenseAvailable,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_NoLicenseAvailable,
                                                        exception);
                        }
                    case StatusCode.ProductNotLicensed:
                        {
                            throw new SwpException(StatusCode.ProductNotLicensed,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_ProductNotLicensed,
                                                        exception);
                        }
                    case StatusCode.ProductVersionNotLicensed:
                        {
                            // The message is formatted with the version sent in the CurrentVersion
                            // header.
                            throw new SwpException(StatusCode.ProductVersionNotLicensed,
                                                        string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_ProductVersionNotLicensed, _currentVersion),
                                                        exception);
                        }
                    case StatusCode.ServerError:
                        {
                            throw new SwpException(StatusCode.ServerError,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_AcquireFailed,
                                                        exception);
                        }
                    case StatusCode.ServerUnreachable:
                        {
                            throw new SwpException(StatusCode.ServerUnreachable,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_NwLicensesServerUnreachable,
                                                        exception);
                        }
                    case StatusCode.Lost:
                        {
                            throw new SwpException(StatusCode.Lost,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost,
                                                        exception);
                        }
                    case StatusCode.NoMasterNwLicense:
                        {
                            throw new SwpException(StatusCode.NoMasterNwLicense,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_NoMasterNwLicense,
                                                        exception);
                        }
                    case StatusCode.RentalExpired:
                        {
                            throw new SwpException(StatusCode.RentalExpired,
                                                        PlantToolResources.Resources.PlantToolsResources.Msg_LicenseRentalExpired,
                                                        exception);
                        }
                }
            }
        }

        /// <summary>
        /// Only an acquired license is released. In any other state, including AcquireLost, nothing
        /// is sent and State is left as is.
        /// </summary>
        public void Close()
        {
            Log.Debug("[Close] - state = " + State);

            if (State == StatusCode.AcquireSucceeded)
            {
                // Disable the timer first so no new ping can start while closing.
                _pingTimer.Change(Timeout.Infinite, 0);

                Closing = true;

                DateTime tsOne = DateTime.Now;
                // Polls every 10 ms for a running ping to finish and gives up after 15 seconds, so
                // a hung confirmation request cannot block Close indefinitely; the release still
                // goes ahead after a timeout.
                while (true)
                {
                    DateTime tsTwo = DateTime.Now;

                    // did we wait too long for a reaction ??
                    if (TimeSpan.FromTicks(tsTwo.Ticks - tsOne.Ticks).TotalSeconds > 15)
                    {
                        Log.Error("[Close] - waiting for more the 15 seconds ...");
                        break;
                    }

                    if (Pinging)
                    {
                        Thread.Sleep(10);
                    }
                    else
                    {
                        // Disable again: a ping that read Closing as false just before it was set
                        // may have re-armed the timer.
                        _pingTimer.Change(Timeout.Infinite, 0);
                        break;
                    }
                }

                // Reset before the release so LicenseAcquired and Closed already report the closed
                // state. ReleaseLicense swallows failures, so Close completes even if the server
                // cannot be reached.
                State = StatusCode.None;

                ReleaseLicense();
            }
        }

        #endregion

        #region License Related Methods

        /// <summary>
        /// Blocking wrapper that returns true only when the server reports that licenses were
        /// updated.
        /// </summary>
        private bool UpdateNetLicense(bool runCheckImmediately = false)
        {
            return Task.Run(async () => await UpdateNetLicenseAsync(runCheckImmediately)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Decides whether to run a server-side license update before acquiring. Unless
        /// runCheckImmediately is set, it first sends an update-check request. A 200 reply supplies
        /// whether to update now and the server's protocol version; any other status means no
        /// update and version V1. In finally, an exception or a server version whose numeric value
        /// is below 2 shows the update information dialog and blocks the update. Otherwise the
        /// stored entry for the same dialog id is removed and, if requested, UpdateNetLicenseNow
        /// runs.
        /// </summary>
        private async Task<bool> UpdateNetLicenseAsync(bool runCheckImmediately = false)
        {
            bool isUpdated = false;

            bool runLicenseUpdateNow = runCheckImmediately;
            // Version assumed when no check request is sent, that is, when runCheckImmediately is
            // true.
            PLSRequestVersion currentServerVersion = PLSRequestVersion.V3;

            bool exceptionRaised = false;
            try
            {
                if (!runCheckImmediately)
                {
                    GetProductsLicensesUpdateCheckPLSRequest request = new GetProductsLicensesUpdateCheckPLSRequest(runLicenseUpdateNow, currentServerVersion);

                    Dictionary<string, string> headers = new Dictionary<string, string>();

                    if (!String.IsNullOrEmpty(_currentVersion))
                    {
                        headers.Add("CurrentVersion", _currentVersion);
                    }
                    headers.Add("RequestVersion", 2.ToString());
                    headers.Add("UserName", Environment.UserName);
                    headers.Add("MachineName", Environment.MachineName);

                    HttpRequestMessage httpRequest = HttpRequestHelper.PrepareHttpRequest(GetServerUri(), request, headers);

                    using (var client = new HttpClient())
                    {
                        HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);

                        Log.Debug("[UpdateNetLicense] - status: " + httpResponse.StatusCode);

                        switch ((int)httpResponse.StatusCode)
                        {
                            case 200:
                                {
                                    string serverResponse = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

                                    GetProductsLicensesUpdateCheckPLSResponse response = new GetProductsLicensesUpdateCheckPLSResponse(serverResponse);

                                    runLicenseUpdateNow = response.RunLicenseUpdateNow;
                                    currentServerVersion = response.CurrentServerVersion;

                                    break;
                                }
                            default:
                                {
                                    runLicenseUpdateNow = false;
                                    currentServerVersion = PLSRequestVersion.V1;

                                    break;
                                }
                        }
                    }
                }
            }
            catch (HttpRequestException)
            {
                exceptionRaised = true;
            }
            catch (Exception)
            {
                exceptionRaised = true;
            }
            finally
            {
                bool isServerUpdateNeeded = exceptionRaised;
                bool isUpdatePossible = !exceptionRaised;

                if ((int)currentServerVersion < 2)
                {
                    isServerUpdateNeeded = true;
                }

                // Dialog id shared by ShowInfo and by the stored-result removal below, so both
                // refer to the same dialog.
                int genericDialogBoxCounter = 1109;
                if (isServerUpdateNeeded)
                {
                    string td_mainInstruction = PlantToolResources.Resources.PlantToolsResources.LicenseUpdateInformation_MainInstruction;
                    string td_content0 = PlantToolResources.Resources.PlantToolsResources.LicenseUpdateInformation_Content;
                    // Joining a one-item list yields td_content0 unchanged; further entries would
                    // be separated by |.
                    string td_content = String.Join(
                        "|",
                        new List<string>
                            {
                                td_content0
                            });
                    SkipReminderFlagDefinition.SkipReminderFlag td_skipReminder = SkipReminderFlagDefinition.SkipReminderFlag.None;

                    GenericDialog.ShowInfo(genericDialogBoxCounter,
                                           -1,
                                           null,
                                           null,
                                           td_content,
                                           td_mainInstruction,
                                           null,
                                           GenericDialogIcons.Information,
                                           false,
                                           td_skipReminder);
                }
                else
                {
                    DoNotShowAgainFlagDialogResultStorage.Remove(genericDialogBoxCounter);
                }

                // An update runs only when no exception occurred, the server or caller asked for
                // it, and the server version did not force the information dialog.
                if (isUpdatePossible &&
                    runLicenseUpdateNow &&
                    !isServerUpdateNeeded)
                {
                    isUpdated = UpdateNetLicenseNow();
                }
            }

            return isUpdated;
        }

        private bool UpdateNetLicenseNow()
        {
            return Task.Run(async () => await UpdateNetLicenseNowAsync()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Asks the server to update product licenses now. Returns the server's IsUpdated flag on a
        /// 200 reply; any other status, or any exception, yields false without logging.
        /// </summary>
        private async Task<bool> UpdateNetLicenseNowAsync()
        {
            bool isUpdated = false;

            PLSRequestVersion currentServerVersion = PLSRequestVersion.V3;
            try
            {
                UpdateProductsLicensesNowPLSRequest request = new UpdateProductsLicensesNowPLSRequest();

                Dictionary<string, string> headers = new Dictionary<string, string>();

                if (!String.IsNullOrEmpty(_currentVersion))
                {
                    headers.Add("CurrentVersion", _currentVersion);
                }
                headers.Add("RequestVersion", 2.ToString());
                headers.Add("UserName", Environment.UserName);
                headers.Add("MachineName", Environment.MachineName);

                HttpRequestMessage httpRequest = HttpRequestHelper.PrepareHttpRequest(GetServerUri(), request, headers);

                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);

                    Log.Debug("[UpdateNetLicense] - status: " + httpResponse.StatusCode);

                    switch ((int)httpResponse.StatusCode)
                    {
                        case 200:
                            {
                                string serverResponse = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

                                UpdateProductsLicensesNowPLSResponse response = new UpdateProductsLicensesNowPLSResponse(serverResponse);

                                isUpdated = response.IsUpdated;
                                currentServerVersion = response.CurrentServerVersion;

                                break;
                            }

                        default:
                            {
                                isUpdated = false;
                                currentServerVersion = PLSRequestVersion.V3;

                                break;
                            }
                    }
                }
            }
            catch (HttpRequestException) { }
            catch (Exception) { }

            return isUpdated;
        }

        /// <summary>
        /// Blocking wrapper; the reply status of the release is not examined.
        /// </summary>
        private void ReleaseLicense()
        {
            Task.Run(async () => await ReleaseLicenseAsync()).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Tells the server the held license id is free. The request is sent without headers, and
        /// any exception is logged as a warning and swallowed, so Close cannot fail here.
        /// </summary>
        private async Task ReleaseLicenseAsync()
        {
            try
            {
                ReleaseLicensePLSRequest request = new ReleaseLicensePLSRequest(_appName, _license);

                HttpRequestMessage httpRequest = HttpRequestHelper.PrepareHttpRequest(GetServerUri(), request, null);

                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("[ReleaseLicense] - exception: ", ex);
            }
        }

        /// <summary>
        /// Translates an acquire result into the stored State. Refusals keep their own name, both
        /// server failures become AcquireFailed, and any result not listed, such as
        /// NoMasterNwLicense, resets State to None.
        /// </summary>
        private void UpdateInternalState(StatusCode result)
        {
            switch (result)
            {
                case StatusCode.Acquired:
                    State = StatusCode.AcquireSucceeded;
                    break;
                case StatusCode.RentalExpired:
                    State = StatusCode.RentalExpired;
                    break;
                case StatusCode.NoLicenseAvailable:
                    State = StatusCode.NoLicenseAvailable;
                    break;
                case StatusCode.ProductNotLicensed:
                    State = StatusCode.ProductNotLicensed;
                    break;
                case StatusCode.ProductVersionNotLicensed:
                    State = StatusCode.ProductVersionNotLicensed;
                    break;
                case StatusCode.ServerError:
                case StatusCode.ServerUnreachable:
                    State = StatusCode.AcquireFailed;
                    break;
                case StatusCode.Lost:
                    State = StatusCode.AcquireLost;
                    break;
                default:
                    State = StatusCode.None;
                    break;
            }
        }

        #endregion

        #region HTTP Request Methods

        /// <summary>
        /// Base address for every request: plain HTTP to the configured host and port, with the
        /// fixed path NetworkLicense and a trailing slash.
        /// </summary>
        private string GetServerUri()
        {
            return $"http://{_serverAddress}:{_serverPort}/NetworkLicense/";
        }

        #endregion

        #region Logging

        /// <summary>
        /// Resolved through LogHelper on each access instead of being cached in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion
    }
}
