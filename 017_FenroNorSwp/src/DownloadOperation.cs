/*
 * Downloads a product file over HTTP to a local path and reports progress while it streams.
 * SendRequestAsync takes one of two paths. A Download request streams the first response straight
 * to disk. Any other request type reads a URL from the first response body, passes it through
 * ProductNameConverter.UpdateUrl and streams the response to a second request. Status codes 210,
 * 211 and 213 become SwpException values with serial-number or version codes, and other failures
 * become SwpExceptionX. Progress goes through the AsyncOperation held in the base class to
 * OnOperationProgress, and the finally block takes _asyncOp under _asyncOpJanitor, removes any
 * incomplete file and posts either the canceled or the completed callback.
 */
using FenroNor.PlantToolResources;
using Resources = FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace FenroNor.Swp
{
    /// <summary>
    /// Represent download operation
    /// </summary>
    internal class DownloadOperation : Operation
    {
        #region attributes

        /// <summary>
        /// Bound to OnOperationProgress in the constructor and handed to the streaming helper, so
        /// every progress post goes through the AsyncOperation and arrives in OnOperationProgress.
        /// </summary>
        protected SendOrPostCallback _onOperationProgressDelegate;
        /// <summary>
        /// Passed to UpdateManager.GetDownloadFileName to choose the local target file; both
        /// request paths write to that same file.
        /// </summary>
        private readonly string _productName;

        #endregion

        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="serverURL">The URL of the license server</param>
        /// <param name="connSettings">The connection settings</param>
        /// <param name="productName">The product name</param>
        internal DownloadOperation(string serverURL, PlantToolsCommon.ConnectionSettings connSettings, string productName)
            : base(serverURL, connSettings)
        {
            _productName = productName;
            _onOperationProgressDelegate = new SendOrPostCallback(OnOperationProgress);
        }
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        #endregion

        #region events

        internal event EventHandler<ProgressEventArgs> OperationProgressEvent;

        #endregion

        #region protected methods

        // Send the request
        protected override ServerResponse SendRequest(ServerRequest serverRequest)
        {
            // Runs the async send on a thread-pool thread and blocks until it finishes, so the
            // awaits inside resume on pool threads rather than on the caller's context; GetResult
            // rethrows the original exception, not an AggregateException.
            return System.Threading.Tasks.Task.Run(() => SendRequestAsync(serverRequest)).GetAwaiter().GetResult();
        }

        // Send the request asynchronous
        protected override async System.Threading.Tasks.Task<ServerResponse> SendRequestAsync(ServerRequest serverRequest)
        {
            // Set only after the whole file has been written; the finally block deletes the file
            // whenever this is still false, so a failed or canceled download leaves no partial
            // file behind.
            bool fileDownloadComplete = false;
            // Stays null when the failure happens before the name is chosen, which tells the
            // finally block there is nothing to delete.
            string filename = null;

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    // Checked before any network traffic, so a cancel that comes before the send
                    // starts ends the operation without contacting the server.
                    if (Canceled) // canceled ?
                        throw new SwpExceptionX(Resources.PlantToolsResources.DownloadCanceled);

                    var httpRequest = HttpRequestHelper.PrepareHttpRequest(_serverURL, serverRequest, _connSettings);
                    filename = UpdateManager.GetDownloadFileName(_productName);

                    // A Download request gets the file in the first response; any other request
                    // type first receives a download address and needs a second request.
                    if (serverRequest.RequestType == RequestType.Download)
                    {
                        var httpResponse = await httpClient.SendAsync(httpRequest);

                        Log.Info($"[DownloadOperation] - response status code: {(int)httpResponse.StatusCode}");

                        switch (httpResponse.StatusCode)
                        {
                            case HttpStatusCode.OK:
                                // Streams the body into filename and posts progress; if the byte
                                // count does not match Content-Length it throws, and the
                                // fileDownloadComplete assignment below is skipped.
                                await HandleBinaryStreamHttpResponseAsync(httpResponse, filename, _asyncOp, _onOperationProgressDelegate);
                                fileDownloadComplete = true;
                                return new DownloadServerResponse(filename);

                            // Codes outside the standard set, matched by cast; each maps to its
                            // own StatusCode so callers can tell serial-number problems from
                            // version problems.
                            case (HttpStatusCode)210:
                                throw new SwpException(StatusCode.InvalidSerialNumber, httpResponse);

                            case (HttpStatusCode)213:
                                throw new SwpException(StatusCode.UnknownSerialNumber, httpResponse);

                            case (HttpStatusCode)211:
                                throw new SwpException(StatusCode.InvalidVersion, httpResponse, Resources.PlantToolsResources.Msg_InvalidVersion);

                            default:
                                // Any other status, including redirects and standard errors,
                                // becomes a generic download error that carries the status name.
                                throw new SwpExceptionX(string.Format(Resources.PlantToolsResources.DownloadErrorCode, httpResponse.StatusCode));
                        }
                    }
                    else
                    {
                        var httpResponse = await httpClient.SendAsync(httpRequest);
                        string downloadUrl;

                        switch (httpResponse.StatusCode)
                        {
                            case HttpStatusCode.OK:
                                // On the two-step path a 200 response carries the download address
                                // as plain text; an empty body counts as a failure because there
                                // is nothing to fetch.
                                downloadUrl = await httpResponse.Content.ReadAsStringAsync();
                                if (string.IsNullOrEmpty(downloadUrl))
                                {
                                    throw new SwpExceptionX(Resources.PlantToolsResources.DownloadError);
                                }
                                break;
                            case (HttpStatusCode)210:
                                throw new SwpException(StatusCode.InvalidSerialNumber, httpResponse);

                            case (HttpStatusCode)213:
                                throw new SwpException(StatusCode.UnknownSerialNumber, httpResponse);

                            case (HttpStatusCode)211:
                                throw new SwpException(StatusCode.InvalidVersion, httpResponse, Resources.PlantToolsResources.Msg_InvalidVersion);

                            default:
                                throw new SwpExceptionX(string.Format(Resources.PlantToolsResources.DownloadErrorCode, httpResponse.StatusCode));
                        }

                        // canceled ?
                        if (Canceled)
                        {
                            throw new SwpExceptionX(Resources.PlantToolsResources.DownloadCanceled);
                        }

                        // Send new request
                        httpRequest = HttpRequestHelper.PrepareHttpRequest(ProductNameConverter.UpdateUrl(downloadUrl), null, _connSettings);

                        // Reuses the same HttpClient for a request built from the rewritten
                        // address with a null ServerRequest; this step has no serial-number codes,
                        // so any status other than 200 is a generic download error.
                        httpResponse = await httpClient.SendAsync(httpRequest);
                        Log.Info($"[DownloadOperation] - response status code: {(int)httpResponse.StatusCode}");

                        switch (httpResponse.StatusCode)
                        {
                            case HttpStatusCode.OK:
                                await HandleBinaryStreamHttpResponseAsync(httpResponse, filename, _asyncOp, _onOperationProgressDelegate);
                                fileDownloadComplete = true;
                                return new DownloadServerResponse(filename);

                            default:
                                throw new SwpExceptionX(string.Format(Resources.PlantToolsResources.DownloadErrorCode, httpResponse.StatusCode));
                        }
                    }


                }
            }
            catch (HttpRequestException ex)
            {
                // Network-level failures of SendAsync are wrapped into the generic download error,
                // with the original kept as the inner exception.
                Log.Error("[DownloadOperation] - HTTP request exception", ex);
                throw new SwpExceptionX(Resources.PlantToolsResources.DownloadError, ex);
            }
            catch (SwpException ex)
            {
                // Logged and rethrown unchanged so that its StatusCode reaches the caller.
                Log.Error("[DownloadOperation] - swp exception", ex);
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception, such as an IO error while writing the file, is wrapped into
                // the generic download error.
                Log.Error("[DownloadOperation] - exception", ex);
                throw new SwpExceptionX(Resources.PlantToolsResources.DownloadError, ex);
            }
            finally
            {
                // Taking _asyncOp and clearing the field under _asyncOpJanitor means this
                // completion post happens once; PostOperationCompleted ends an AsyncOperation, so
                // nothing may be posted to it afterwards.
                AsyncOperation asyncOp;
                lock (_asyncOpJanitor)
                {
                    asyncOp = _asyncOp;
                    _asyncOp = null;
                }

                // Deleting here covers every failure path of both branches, including a throw
                // after the file was opened but before the stream was finished.
                if (!fileDownloadComplete && !string.IsNullOrEmpty(filename))
                {
                    try
                    {
                        if (File.Exists(filename))
                        {
                            File.Delete(filename);
                        }
                    }
                    catch
                    {
                        // silently catch exception
                    }
                }

                // Canceled is checked last, so a cancel that arrives during a download that still
                // succeeds is reported through the canceled callback, not the completed one.
                if (Canceled)
                {
                    asyncOp.PostOperationCompleted(
                        _onOperationCanceledDelegate, null);
                }
                else
                {
                    asyncOp.PostOperationCompleted(
                        _onOperationCompletedDelegate, null);
                }
            }
        }
        #endregion

        #region private static methods

        private static void HandleBinaryStreamHttpResponse(HttpResponseMessage httpResponse, string fileName,
            AsyncOperation asyncOp, SendOrPostCallback progressDelegate)
        {
            // Runs the async version on the thread pool and blocks for its result.
            System.Threading.Tasks.Task.Run(() => HandleBinaryStreamHttpResponseAsync(httpResponse, fileName, asyncOp, progressDelegate)).GetAwaiter().GetResult();
        }

        private static async System.Threading.Tasks.Task HandleBinaryStreamHttpResponseAsync(HttpResponseMessage httpResponse, string fileName,
            AsyncOperation asyncOp, SendOrPostCallback progressDelegate)
        {
            // A response without a Content-Length header gives 0 here.
            long length = httpResponse.Content.Headers.ContentLength ?? 0;
            long receivedBytes = 0;
            // Divides the expected size into about 200 progress steps; for example, a
            // 2,000,000-byte file gives a slice of 10,000 bytes.
            long slice = length / 200; // for progress
            int counter = 0;

            // Posts an initial 0-of-length report before the file is opened, so listeners learn
            // the total size first.
            try
            {
                // report progress
                asyncOp.Post(progressDelegate, new ProgressInfo(length, 0));

                using (FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write))
                using (Stream stream = await httpResponse.Content.ReadAsStreamAsync().ConfigureAwait(false))
                {
                    // 64 KB buffer; each pass writes exactly the bytes read, so a short final read
                    // is not padded.
                    byte[] buffer = new byte[64 * 1024];

                    int bytesRead;
                    while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                    {
                        await fileStream.WriteAsync(buffer, 0, bytesRead).ConfigureAwait(false);

                        receivedBytes += bytesRead;

                        // Posts only when the running total falls strictly inside the window from
                        // counter*slice to (counter+1)*slice, then moves counter on by one, so
                        // reports stay in order and each window is posted at most once.
                        if (receivedBytes > counter * slice && receivedBytes < (counter + 1) * slice)
                        {
                            counter++;
                            // report progress
                            asyncOp.Post(progressDelegate, new ProgressInfo(length, receivedBytes));
                        }
                    }

                }
            }
            finally
            {
                // Runs in finally, so it follows both a normal end of stream and an exception; on
                // a byte mismatch it deletes the file and throws, and on the exception path that
                // new SwpExceptionX replaces the original exception.
                if (receivedBytes != length)
                {
                    try
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                    catch
                    {
                        // silently catch exception
                    }

                    Log.Error("[HandleBinaryStreamHttpResponse] - receivedBytes != length");

                    throw new SwpExceptionX(Resources.PlantToolsResources.DownloadError);
                }
            }
        }
        #endregion

        #region protected methods

        protected void OnOperationProgress(object operationState)
        {
            // The streaming helper posts a ProgressInfo; a state of any other type makes this cast
            // throw.
            ProgressInfo progInfo = (ProgressInfo)operationState;

            // Runs on whatever context the AsyncOperation posts to, so handlers of
            // OperationProgressEvent run there as well.
            if (OperationProgressEvent != null)
            {
                OperationProgressEvent(this, new ProgressEventArgs(progInfo));
            }
        }
        #endregion
    }
}
