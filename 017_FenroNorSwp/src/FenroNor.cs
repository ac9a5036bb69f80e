/*
 * Holds the base class for HTTP operations, two request operations built on it and the argument
 * type for the completion event. Operation.Start marks the operation as started and raises
 * OperationStarted. It then runs the subclass's SendRequestAsync on the thread pool, raises
 * OperationCanceled or OperationCompleted from that worker and clears IsStarted. Cancel sets the
 * shared Canceled flag, which each SendRequestAsync checks under _httpRequestLocker before it
 * builds its request. CheckLicenseInfoOperation and CheckUpdateOperation each send one request,
 * map the 210, 211 and 213 status codes to SwpException codes, wrap other failures and dispose the
 * response; CheckUpdateOperation also posts completion through _asyncOp.
 */
using FenroNor.PlantToolResources;
using Resources = FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace FenroNor.Swp
{
    /// <summary>
    /// Check license info operation
    /// </summary>
    internal class CheckLicenseInfoOperation : Operation
    {
        #region attributes
        /// <summary>
        /// When true, the request gets three extra headers: RentalDates and ResetBorrowedLicenses
        /// set to "1", and RequestVersion set to "2". When false, no extra headers are passed.
        /// </summary>
        private readonly bool m_requestRentalDates;
        #endregion

        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="serverURL">The URL of the MSS</param>
        /// <param name="connSettings">The connection settings</param>
        /// <param name="requestRentalDates">Indicates that rental dates are requested</param>
        internal CheckLicenseInfoOperation(string serverURL, PlantToolsCommon.ConnectionSettings connSettings, bool requestRentalDates)
            : base(serverURL, connSettings)
        {
            m_requestRentalDates = requestRentalDates;
        }
        #endregion

        #region protected methods

        // Send the request
        protected override ServerResponse SendRequest(ServerRequest serverRequest)
        {
            // Runs the async send on a thread-pool thread and blocks; exceptions come out
            // unwrapped through GetResult.
            return System.Threading.Tasks.Task.Run(() => SendRequestAsync(serverRequest)).GetAwaiter().GetResult();
        }

        // Send the request asynchronous
        protected override async System.Threading.Tasks.Task<ServerResponse> SendRequestAsync(ServerRequest serverRequest)
        {
            // Declared outside the try so that the finally block can dispose the response on every
            // path, including after a throw inside the switch.
            HttpResponseMessage httpResponse = null;
            try
            {
                // The cancel check and the store into the shared _httpRequest field happen under
                // _httpRequestLocker, the same lock Cancel takes, so a cancel either lands before
                // the request is built, making this throw, or after it has been stored.
                lock (_httpRequestLocker)
                {
                    if (Canceled) // canceled ?
                        throw new SwpExceptionX("Check license info operation canceled");

                    System.Collections.Generic.Dictionary<string, string> headers = null;
                    if (m_requestRentalDates)
                    {
                        // ((int)2).ToString() yields "2", so the version header is sent as the
                        // text "2".
                        headers = new System.Collections.Generic.Dictionary<string, string>()
                        {
                            { "RentalDates", "1" },
                            { "ResetBorrowedLicenses", "1" },
                            { "RequestVersion", ((int)2).ToString() }
                        };
                    }

                    // Kept in the shared _httpRequest field rather than a local, then sent outside
                    // the lock.
                    _httpRequest = HttpRequestHelper.PrepareHttpRequest(_serverURL, serverRequest, _connSettings, headers);
                }

                // use the httpClient to send the request and to get the response
                var handler = HttpRequestHelper.CreateHttpClientHandler(_connSettings);

                using (var client = new HttpClient(handler))
                {
                    // ConfigureAwait(false) lets the rest of the method continue on a pool thread
                    // instead of the caller's context.
                    httpResponse = await client.SendAsync(_httpRequest).ConfigureAwait(continueOnCapturedContext: false);

                    Log.Info("[CheckLicenseInfoOperation] - response status code: " + ((int)httpResponse.StatusCode));

                    // handle response based of status code
                    // https://developer.mozilla.org/en-US/docs/Web/HTTP/Status

                    HttpStatusCode statusCode = httpResponse.StatusCode;

                    // Switching on the numeric value lets the codes 210, 211 and 213 be matched as
                    // plain integers next to 200.
                    switch ((int)statusCode)
                    {
                        case 200:
                            // success
                            var response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // An empty 200 body is treated as a failure with the CheckUpdateError
                            // code; a non-empty body is passed as-is to
                            // CheckLicenseInfoServerResponse.
                            if (string.IsNullOrEmpty(response))
                            {
                                throw new SwpException(StatusCode.CheckUpdateError, Resources.PlantToolsResources.CheckUpdateError);
                            }

                            return new CheckLicenseInfoServerResponse(response);

                        case 210:
                            // InvalidSerialNumber
                            throw new SwpException(StatusCode.InvalidSerialNumber, httpResponse);

                        case 213:
                            // Unknown serial number
                            throw new SwpException(StatusCode.UnknownSerialNumber, httpResponse);

                        case 211:
                            // InvalidVersion
                            throw new SwpException(StatusCode.InvalidVersion, httpResponse, Resources.PlantToolsResources.Msg_InvalidVersion);
                        default:
                            {
                                // Builds detail text from the status name and the reason phrase;
                                // for example, a 503 with the phrase "Service Unavailable" gives
                                // "ServiceUnavailable Service Unavailable".
                                string errorDetails = httpResponse.StatusCode.ToString();
                                if (!string.IsNullOrEmpty(httpResponse.ReasonPhrase))
                                {
                                    errorDetails = errorDetails + " " + httpResponse.ReasonPhrase;
                                }
                                throw new SwpExceptionX(string.Format(Resources.PlantToolsResources.ServerConnectionErrorWithDetails, errorDetails));
                            }
                    }
                }

            }
            catch (HttpRequestException ex)
            {
                Log.Error("[CheckLicenseInfoOperation] - http request exception", ex);

                // When the inner exception is a WebException with ConnectFailure, the result is
                // ServerNotAvailable, so callers can tell an unreachable server from other
                // connection errors; any other HttpRequestException becomes ServerConnectionError.
                var innerException = ex.InnerException as WebException;
                if (innerException != null)
                {
                    var webStatus = innerException.Status;
                    if (webStatus == WebExceptionStatus.ConnectFailure)
                    {
                        throw new SwpException(StatusCode.ServerNotAvailable, Resources.PlantToolsResources.Msg_ServerNotAvailable, ex);
                    }
                }

                throw new SwpException(StatusCode.ServerConnectionError, Resources.PlantToolsResources.ServerConnectionError, ex);
            }
            catch (SwpException ex)
            {
                Log.Error("[CheckLicenseInfoOperation] - swp exception", ex);

                // current code expects these exceptions to be not handled 
                throw;
            }
            catch (Exception ex)
            {
                // indicates connection error or similar
                Log.Error("[CheckLicenseInfoOperation] - exception", ex);

                // Any other exception becomes ServerConnectionError, with the original kept as the
                // inner exception.
                throw new SwpException(StatusCode.ServerConnectionError, Resources.PlantToolsResources.ServerConnectionError, ex);
            }
            finally
            {
                // Disposes the response on every path; on the 200 path the body has already been
                // read into a string, so the returned response does not depend on it.
                if (httpResponse != null)
                {
                    httpResponse.Dispose();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Represent check product update operation
    /// </summary>
    internal class CheckUpdateOperation : Operation
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="serverURL">The URL of the license server</param>
        /// <param name="connSettings">The connection settings</param>
        internal CheckUpdateOperation(string serverURL, PlantToolsCommon.ConnectionSettings connSettings)
            : base(serverURL, connSettings)
        {

        }
        #endregion

        #region protected methods

        // Send the request
        protected override ServerResponse SendRequest(ServerRequest serverRequest)
        {
            return System.Threading.Tasks.Task.Run(() => SendRequestAsync(serverRequest)).GetAwaiter().GetResult();
        }

        // Send the request asynchronous
        protected override async System.Threading.Tasks.Task<ServerResponse> SendRequestAsync(ServerRequest serverRequest)
        {
            // Declared outside the try so that the finally block can dispose it whatever the
            // outcome.
            HttpResponseMessage httpResponse = null;
            try
            {
                HttpRequestMessage httpRequest;
                // Unlike the license-info operation, the request is kept in a local, so it is
                // never visible through _httpRequest.
                lock (_httpRequestLocker)
                {
                    if (Canceled) // canceled ?
                        throw new SwpExceptionX(Resources.PlantToolsResources.CheckUpdateCanceled);

                    httpRequest = HttpRequestHelper.PrepareHttpRequest(_serverURL, serverRequest, _connSettings);
                }

                // use the httpClient to send the request and to get the response
                var handler = HttpRequestHelper.CreateHttpClientHandler(_connSettings);

                // The client and its handler are disposed as soon as SendAsync returns; SendAsync
                // buffers the content by default, so the body is read later from memory.
                using (var client = new HttpClient(handler))
                {
                    httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(continueOnCapturedContext: false);
                }

                Log.Info("[CheckUpdateOperation] - response status code: " + ((int)httpResponse.StatusCode));

                // handle response based of status code
                // https://developer.mozilla.org/en-US/docs/Web/HTTP/Status

                HttpStatusCode statusCode = httpResponse.StatusCode;

                // Same status mapping as the license-info operation, but the fallback and
                // empty-body errors use the check-update messages.
                switch ((int)statusCode)
                {
                    case 200:
                        // we've gotten something - is it UpdateInfo?
                        var response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (string.IsNullOrEmpty(response))
                        {
                            throw new SwpException(StatusCode.CheckUpdateError, Resources.PlantToolsResources.CheckUpdateError);
                        }

                        return new CheckUpdateServerResponse(response);

                    case 210:
                        // InvalidSerialNumber
                        throw new SwpException(StatusCode.InvalidSerialNumber, httpResponse);

                    case 213:
                        // Unknown serial number
                        throw new SwpException(StatusCode.UnknownSerialNumber, httpResponse);

                    case 211:
                        // InvalidVersion
                        throw new SwpException(StatusCode.InvalidVersion, httpResponse, Resources.PlantToolsResources.Msg_InvalidVersion);
                    default:
                        {
                            string errorDetails = httpResponse.StatusCode.ToString();
                            if (!string.IsNullOrEmpty(httpResponse.ReasonPhrase))
                            {
                                errorDetails = errorDetails + " " + httpResponse.ReasonPhrase;
                            }
                            throw new SwpExceptionX(string.Format(Resources.PlantToolsResources.CheckUpdateErrorWithDetails, errorDetails));
                        }
                }
            }
            catch (HttpRequestException ex)
            {
                Log.Error("[CheckUpdateOperation] - exception", ex);

                // A ConnectFailure maps to ServerNotAvailable as in the license-info operation;
                // other HttpRequestExceptions map to CheckUpdateError instead of
                // ServerConnectionError.
                var innerException = ex.InnerException as WebException;
                if (innerException != null)
                {
                    var webStatus = innerException.Status;
                    if (webStatus == WebExceptionStatus.ConnectFailure)
                    {
                        throw new SwpException(StatusCode.ServerNotAvailable, Resources.PlantToolsResources.Msg_ServerNotAvailable, ex);
                    }
                }

                throw new SwpException(StatusCode.CheckUpdateError, Resources.PlantToolsResources.CheckUpdateError, ex);
            }
            catch (SwpException ex)
            {
                Log.Error("[CheckUpdateOperation] - exception", ex);

                // current code expects these exceptions to be not handled 
                throw;
            }
            catch (Exception ex)
            {
                // indicates connection error or similar
                throw new SwpException(StatusCode.CheckUpdateError, Resources.PlantToolsResources.CheckUpdateError, ex);
            }
            finally
            {
                // The response is disposed before completion is posted.
                if (httpResponse != null)
                {
                    httpResponse.Dispose();
                }

                // Completion is posted on every path, including after an exception, and Canceled
                // alone picks the callback; unlike DownloadOperation, _asyncOp is used directly
                // and is not cleared.
                if (Canceled)
                {
                    // canceled 
                    _asyncOp.PostOperationCompleted(
                        _onOperationCanceledDelegate, null);
                }
                else
                {
                    // completed
                    _asyncOp.PostOperationCompleted(
                        _onOperationCompletedDelegate, null);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Argument class for <see cref="Operation.OperationCompleted"/> event
    /// </summary>
    public class OperationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the response of a finished operation; it is set once in the constructor.
        /// </summary>
        private readonly ServerResponse _serverResponse;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="serverResponse"></param>
        public OperationCompletedEventArgs(ServerResponse serverResponse)
        {
            _serverResponse = serverResponse;
        }

        /// <summary>
        /// Get the server response
        /// </summary>
        public ServerResponse ServerResponse
        {
            get { return _serverResponse; }
        }
    }

    /// <summary>
    /// This class represents an operation over HTTP. 
    /// </summary>
    internal abstract class Operation
    {
        #region nested type

        // Helper delegate
        internal delegate ServerResponse SendRequestDelegate(ServerRequest request);

        #endregion

        #region attributes

        /// <summary>The asynchronous sync protecting object</summary>
        protected object _asyncOpJanitor = new object();
        // Synchronization helpers
        protected SendOrPostCallback _onOperationCompletedDelegate;
        /// <summary>
        /// Bound to OnOperationCanceled; subclasses pass it to PostOperationCompleted when Canceled
        /// is set.
        /// </summary>
        protected SendOrPostCallback _onOperationCanceledDelegate;

        /// <summary>
        /// The AsyncOperation through which subclasses post progress and completion;
        /// DownloadOperation clears it under _asyncOpJanitor when it finishes.
        /// </summary>
        protected AsyncOperation _asyncOp;
        /// <summary>
        /// OnOperationCompleted reads the response from this delegate's EndInvoke with
        /// _asyncResult, and both completion callbacks clear these two fields afterwards.
        /// </summary>
        protected SendRequestDelegate _sendRequestDelegate;
        protected IAsyncResult _asyncResult;

        protected string _serverURL;

        /// <summary>
        /// Each flag has its own lock object, so reading IsStarted never waits on Canceled and the
        /// other way round.
        /// </summary>
        private readonly object _canceledLocker = new object();
        private bool _canceled;
        private readonly object _isStartedLocker = new object();
        private bool _isStarted;

        /// <summary>
        /// Cancel calls Cancel on this source under _httpRequestLocker.
        /// </summary>
        protected System.Threading.CancellationTokenSource _cancellationTokenSource = new System.Threading.CancellationTokenSource();
        protected HttpRequestMessage _httpRequest;
        /// <summary>
        /// Guards the cancel check and the building of the request in the subclasses, and the
        /// cancellation in Cancel.
        /// </summary>
        protected object _httpRequestLocker = new object();
        protected PlantToolsCommon.ConnectionSettings _connSettings;

        #endregion

        #region events

        /// <summary>
        /// OperationStarted fires on the caller's thread inside Start; the completion and cancel
        /// events fire from the worker task or from the posted callbacks.
        /// </summary>
        internal event EventHandler OperationStarted;
        internal event EventHandler<OperationCompletedEventArgs> OperationCompleted;
        internal event EventHandler<OperationFailedEventArgs> OperationFailed;
        internal event EventHandler OperationCanceled;

        #endregion

        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="serverURL">The URL of the license server</param>
        /// <param name="connectionSettings">The connection settings</param>
        protected Operation(string serverURL, PlantToolsCommon.ConnectionSettings connectionSettings)
        {
            _serverURL = serverURL;
            _connSettings = connectionSettings;

            // Synchronization
            _onOperationCompletedDelegate = new SendOrPostCallback(OnOperationCompleted);
            // Both callbacks are bound once here, so subclasses can pass them to
            // AsyncOperation.PostOperationCompleted.
            _onOperationCanceledDelegate = new SendOrPostCallback(OnOperationCanceled);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Start the operation
        /// </summary>
        /// <param name="serverRequest">The request</param>
        internal virtual void Start(ServerRequest serverRequest)
        {
            // A second Start while the operation is running throws; IsStarted is reset in the
            // worker's finally, so the same instance can be started again once it has finished.
            if (IsStarted)
            {
                throw new System.InvalidOperationException("Operation already started");
            }

            IsStarted = true;

            // Raised synchronously before any network work starts.
            if (OperationStarted != null)
            {
                OperationStarted(this, EventArgs.Empty);
            }

            // Start returns without waiting and the task is discarded, so the caller learns the
            // outcome only through the events.
            System.Threading.Tasks.Task.Run(async () =>
            {
                ServerResponse response = null;
                try
                {
                    response = await SendRequestAsync(serverRequest).ConfigureAwait(false);
                }
                finally
                {
                    // Canceled takes precedence over a response; when the send threw and no cancel
                    // was requested, no event is raised here.
                    if (Canceled)
                    {
                        OperationCanceled?.Invoke(this, EventArgs.Empty);
                    }
                    else if (response != null)
                    {
                        OperationCompletedEventArgs args = new OperationCompletedEventArgs(response);
                        OperationCompleted?.Invoke(this, args);
                    }

                    // Cleared last, after the events, so handlers still see IsStarted as true.
                    IsStarted = false;
                }
            });
        }

        internal virtual void Cancel()
        {
            // Does nothing unless the operation has started; it sets Canceled, which the
            // subclasses check before sending and again in their finally blocks.
            if (IsStarted)
            {
                Canceled = true;

                lock (_httpRequestLocker)
                {
                    try
                    {
                        if (_cancellationTokenSource != null)
                        {
                            // Exceptions from Cancel, such as one from an already disposed source,
                            // are swallowed.
                            _cancellationTokenSource.Cancel();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion

        #region private properties
        /// <summary>
        /// Every read and write takes the lock, so threads always see the latest value.
        /// </summary>
        internal bool IsStarted
        {
            get { lock (_isStartedLocker) return _isStarted; }
            private set { lock (_isStartedLocker) _isStarted = value; }
        }

        /// <summary>
        /// Set to true by Cancel and read by the subclasses and by Start's worker.
        /// </summary>
        protected bool Canceled
        {
            get { lock (_canceledLocker) return _canceled; }
            set { lock (_canceledLocker) _canceled = value; }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Send a request - overridden in child
        /// </summary>
        /// <param name="serverRequest">The request</param>
        /// <returns>The server response</returns>
        protected abstract ServerResponse SendRequest(ServerRequest serverRequest);
        /// <summary>
        /// The asynchronous form used by Start; DownloadOperation, CheckLicenseInfoOperation and
        /// CheckUpdateOperation implement SendRequest by running this on the thread pool and
        /// blocking.
        /// </summary>
        protected abstract System.Threading.Tasks.Task<ServerResponse> SendRequestAsync(ServerRequest serverRequest);

        // Method executed when the operation is completed.
        protected virtual void OnOperationCompleted(object operationState)
        {
            try
            {
                // EndInvoke returns the response or rethrows the exception the call raised; an
                // SwpException becomes OperationFailed, and other exception types propagate out of
                // this callback.
                ServerResponse serverResponse = _sendRequestDelegate.EndInvoke(_asyncResult);

                // Cleanup
                _sendRequestDelegate = null;
                // Cleared so the finished call's delegate and result are not reused.
                _asyncResult = null;

                // Raise the correct event, passing the context.
                if (OperationCompleted != null)
                {
                    OperationCompletedEventArgs args = new OperationCompletedEventArgs(serverResponse);
                    OperationCompleted(this, args);
                }
            }
            catch (SwpException se)
            {
                if (OperationFailed != null)
                {
                    OperationFailed(this, new OperationFailedEventArgs(se));
                }
            }
        }

        protected virtual void OnOperationCanceled(object operationState)
        {
            // Cleanup
            _sendRequestDelegate = null;
            // Cleared for the same reason as in OnOperationCompleted, but EndInvoke is not called
            // here.
            _asyncResult = null;

            // Raise the correct event, passing the context.
            if (OperationCanceled != null)
            {
                OperationCanceled(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
