/*
 * Keeps one master network license record on disk and moves it between states, either by calling a
 * licensing server or by exchanging files. The constructor loads the record from the given file,
 * or creates and writes a new one. Every operation then reads and changes that single in-memory
 * object. Activate, ImportAndActivate and the offline import end a successful change with
 * SaveToFile on the same path, and Export saves after swapping. LicenseCheck leaves its changes in
 * memory for SaveLicenseToFile to write. The online calls build their HTTP requests from the
 * connection settings current at call time, and the static Is...AllowedForStatus tables state
 * which operations each status permits.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System;
using System.Collections.ObjectModel;
using System.IO;
using FenroNor.PlantToolLogger;

namespace FenroNor.Swp
{
    public class MasterNetworkLicensePTSCommunicator
    {
        /// <summary>
        /// Path the record is loaded from and written back to; every SaveToFile call in this class
        /// uses it.
        /// </summary>
        private readonly string _fileName;
        /// <summary>
        /// The one license record shared by all operations. The reference is fixed after
        /// construction, but activation, import, export and license checks overwrite its fields and
        /// product list in place.
        /// </summary>
        private readonly MasterNetworkLicenseData _licData;
        private readonly string _serverUrl;
        /// <summary>
        /// Read when each HTTP request is prepared, so a value set through ConnectionSettings
        /// affects the next Activate, ImportAndActivate or LicenseCheck, not a request already
        /// sent.
        /// </summary>
        private ConnectionSettings _connSettings;

        /// <summary>
        /// Looked up through LogHelper on each access rather than kept in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Leaves _licData non-null after construction. If the file is missing, or loading returns
        /// null, a new default record is created and written to fileName at once, so the file
        /// exists from then on.
        /// </summary>
        public MasterNetworkLicensePTSCommunicator(string serverUrl, string fileName, ConnectionSettings connectionSettings)
        {
            _serverUrl = serverUrl;
            _connSettings = connectionSettings;
            _fileName = fileName;
            if (File.Exists(fileName))
            {
                _licData = MasterNetworkLicenseData.LoadFromFile(fileName);
            }
            if (_licData == null)
            {
                _licData = new MasterNetworkLicenseData();
                _licData.SaveToFile(_fileName);
            }
        }

        public string SerialNumber => _licData.SerialNumber;
        public StatusCode Status => _licData.Status;
        /// <summary>
        /// AsReadOnly wraps the list that Products holds right now. The wrapper sees later Clear
        /// and Add calls on that list, but after Export assigns a new list, a wrapper taken earlier
        /// still shows the old one.
        /// </summary>
        public ReadOnlyCollection<ProductData> LicensedProducts => _licData.Products.AsReadOnly();
        public ConnectionSettings ConnectionSettings { set => _connSettings = value; get => _connSettings; }
        /// <summary>
        /// Returns the live record object, so changes made through it are seen by every method here
        /// and are written by the next SaveToFile.
        /// </summary>
        public MasterNetworkLicenseData LicenseData => _licData;

        /// <summary>
        /// We should use the -Async methods, for supporting authentication in proxy servers.
        /// </summary>
        /// <param name="importPath"></param>
        /// <exception cref="SwpException"></exception>
        /// <exception cref="SwpExceptionX"></exception>
        public void ImportAndActivate(string importPath)
        {
            // Task.Run moves the async work onto the thread pool, so blocking here cannot deadlock
            // on a caller's synchronization context. GetAwaiter().GetResult() rethrows the
            // original exception instead of an AggregateException.
            Task.Run(() => ImportAndActivateAsync(importPath)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Activates on this machine a license that was exported elsewhere. The preconditions run
        /// outside the main try block, so they reach the caller unwrapped: a disallowed status
        /// throws a plain Exception, a decrypt failure is logged and rethrown unchanged, and a bad
        /// serial format throws SwpException. The server request pairs a new request code for the
        /// imported serial with the old request and activation codes read from the file.
        /// </summary>
        private async Task ImportAndActivateAsync(string importPath)
        {
            if (!IsImportAllowedForStatus(_licData.Status))
            {
                throw new Exception("Import not allowed in current state: " + _licData.Status);
            }
            MasterNetworkLicenseData importedLicData = null;
            Exception exception = null;
            try
            {
                // Reads a file written by Export with the same key and IV, and casts the result
                // directly to MasterNetworkLicenseData.
                importedLicData = (MasterNetworkLicenseData)CryptoHelper.SymDecrypt(importPath, typeof(MasterNetworkLicenseData), SwpKeys.ExportImportSymKey, SwpKeys.ExportImportSymIV);
            }
            catch (Exception ex)
            {
                Log.Error("[ImportAndActivate] - exception when importing", ex);
                throw;
            }

            if (!LicensePattern.IsValidSerialNumberFormat(importedLicData.SerialNumber))
            {
                throw new SwpException(StatusCode.InvalidSerialNumber, importedLicData.SerialNumber);
            }

            try
            {
                // A new request code for this machine. After success its string, not the imported
                // one, is what gets stored on the record.
                RequestCode rc = new RequestCode(importedLicData.SerialNumber, "welririaLicenseManager", "0.0.0.0");
                RequestCode oldRc = new RequestCode(importedLicData.RequestCode);
                ActivationCode oldAc = new ActivationCode(importedLicData.ActivationCode);
                NetworkSwappedActivationServerRequest serverRequest = new NetworkSwappedActivationServerRequest(rc, oldRc, oldAc);
                // The same headers that Activate sends; LicenseCheck adds ResetBorrowedLicenses to
                // them.
                var headers = new Dictionary<string, string>
                {
                    { "RentalDates", "1" },
                    { "RequestVersion", ((int)RequestVersion.V3).ToString()}
                };
                var httpRequest = HttpRequestHelper.PrepareHttpRequest(this._serverUrl, serverRequest, this._connSettings, headers);
                var handler = HttpRequestHelper.CreateHttpClientHandler(this._connSettings);
                // A new handler and client are built for each call. HttpClient(handler) owns the
                // handler by default, so disposing the client also disposes the handler.
                using (HttpClient client = new HttpClient(handler))
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
                    Log.Info("[ImportAndActivate] - activation status code: " + (int)httpResponse.StatusCode);
                    // The server reports its result through the HTTP status code itself, which is
                    // compared as an int against swpServerErrorCodes.
                    switch ((int)httpResponse.StatusCode)
                    {
                        case (int)swpServerErrorCodes.LicenseActivatedOk:
                            string response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // An OK status with an empty body counts as failure, and the local
                            // record is left unchanged.
                            if (string.IsNullOrEmpty(response))
                            {
                                throw new SwpException(StatusCode.ActivationProblem, PlantToolsResources.Msg_ActivationProblem);
                            }

                            SwappedNetworkActivationServerResponse serverResponse;
                            try
                            {
                                serverResponse = new SwappedNetworkActivationServerResponse(response);
                            }
                            catch (Exception ex)
                            {
                                Log.Warn("[ImportAndActivate] - exception when creating server response", ex);
                                throw new SwpException(StatusCode.ProductFailedLicensesToImport, PlantToolsResources.Msg_FailedToImportLicense, ex);
                            }

                            // The record is overwritten only after the response has parsed.
                            // Serial, both codes, status and the whole product list are replaced,
                            // then saved so the activation survives a restart.
                            _licData.ActivationCode = serverResponse.ActivationCode.GetAsString();
                            _licData.RequestCode = serverRequest.RequestCode.GetAsString();
                            _licData.SerialNumber = serverRequest.RequestCode.SerialNumber;
                            _licData.Status = StatusCode.Activated;
                            _licData.Products.Clear();
                            foreach (ProductData product in serverResponse.LicensedProducts)
                            {
                                _licData.Products.Add(product);
                            }
                            _licData.SaveToFile(_fileName);

                            break;
                        case (int)swpServerErrorCodes.SerialNumberNotValid:
                            throw new SwpException(StatusCode.InvalidSerialNumber, httpResponse, importedLicData.SerialNumber);
                        case (int)swpServerErrorCodes.SerialNumberNotRecognized:
                            throw new SwpException(StatusCode.UnknownSerialNumber, httpResponse, importedLicData.SerialNumber);
                        case (int)swpServerErrorCodes.InvalidHardwareId:
                            throw new SwpException(StatusCode.InvalidHardwareId, httpResponse, PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                        case (int)swpServerErrorCodes.HardwareIdNotAllowed:
                            throw new SwpException(StatusCode.InvalidHardwareId, PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                        default:
                            // Unmapped status codes become the enum name plus the reason phrase.
                            // For example, 503 with "Service Unavailable" gives
                            // "ServiceUnavailable:Service Unavailable", and a code that has no
                            // enum name prints as its number.
                            var errorDetail = !string.IsNullOrEmpty(httpResponse.ReasonPhrase)
                                ? $"{httpResponse.StatusCode}:{httpResponse.ReasonPhrase}"
                                : httpResponse.StatusCode.ToString();
                            throw new SwpExceptionX(errorDetail);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // Handles transport failures. An inner WebException with ConnectFailure means the
                // server could not be reached and maps to ServerNotAvailable. Any other transport
                // error is reported as a failed import.
                Log.Warn("[ImportAndActivate] - web exception", ex);
                exception = ex.InnerException;
                if (exception is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new SwpException(StatusCode.ServerNotAvailable, PlantToolsResources.Msg_ServerNotAvailable, ex);
                }

                throw new SwpException(StatusCode.ProductFailedLicensesToImport, PlantToolsResources.Msg_FailedToImportLicense, ex);
            }
            catch (SwpException ex)
            {
                // SwpExceptions raised inside the try, such as the mapped status codes above, are
                // logged and passed through unchanged so the general handler below does not rewrap
                // them.
                Log.Error("[ImportAndActivate] - swp exception", ex);
                throw;
            }
            catch (Exception ex)
            {
                // Anything else, including a failing SaveToFile, becomes a
                // ProductFailedLicensesToImport SwpException, with the original kept as the inner
                // exception.
                Log.Error("[ImportAndActivate] - exception", ex);
                throw new SwpException(StatusCode.ProductFailedLicensesToImport, PlantToolsResources.Msg_FailedToImportLicense, ex);
            }
        }

        /// <summary>
        /// We don't actually export (swap) the license on the server. We do so by putting it on status 'swapped' so the license can no longer be active.
        /// </summary>
        /// <param name="exportFile"></param>
        /// <exception cref="Exception"></exception>
        /// <exception cref="SwpException"></exception>
        public void Export(string exportFile)
        {
            // Only an Activated record may be exported. This check and the borrowed-licenses check
            // throw plain exceptions before the try, so they are not rewrapped as
            // FailedToExportLicense.
            if (!IsExportAllowedForStatus(_licData.Status))
            {
                throw new Exception("Export not allowed in current state");
            }

            // A null BorrowedLicenses list counts as having none.
            if (_licData.BorrowedLicenses != null && _licData.BorrowedLicenses.Count > 0)
            {
                throw new Exception(PlantToolsResources.Msg_ExportWithBorrowedLicensesNotAllowed);
            }

            try
            {
                // The record is encrypted with its current Activated status and products before
                // anything changes, so the exported file carries what ImportAndActivate needs. If
                // encryption throws, the status and products stay as they were.
                CryptoHelper.SymEncrypt(exportFile, _licData, SwpKeys.ExportImportSymKey, SwpKeys.ExportImportSymIV);
                // Marking the record Swapped and emptying its products stops this machine from
                // using the license. It also makes Activate and GenerateOfflineActivationFile
                // reject the same serial afterwards.
                _licData.Status = StatusCode.Swapped;
                _licData.Products = new List<ProductData>();
                _licData.SaveToFile(_fileName);
            }
            catch (Exception ex)
            {
                Log.Error("[Export] - exception", ex);
                throw new SwpException(StatusCode.FailedToExportLicense, PlantToolsResources.Msg_FailedToExportLicense, ex);
            }
        }

        /// <param name="filePath"></param>
        /// <param name="expectedEnvelopeId"></param>
        /// <exception cref="SwpExceptionX"></exception>
        /// <exception cref="SwpException"></exception>
        public void ImportOfflineActivationFile(string filePath, string expectedEnvelopeId)
        {
            // Completes an offline activation from an envelope. The envelope holds the request
            // written by GenerateOfflineActivationFile, plus the server's response, its status
            // code and the response time. Unlike the online paths, this method checks no local
            // status first.
            try
            {
                Envelope envelope = Envelope.FromFile(filePath);
                // The id must equal the one passed when the request file was generated, so a
                // response meant for a different request is rejected.
                if(envelope.Id != expectedEnvelopeId)
                {
                    throw new SwpExceptionX(PlantToolsResources.Msg_InvalidActivationFile);
                }

                //give the user 10 days to import this file
                var minutes = (DateTime.UtcNow - envelope.UtcResponseDateTime).TotalMinutes;
                // 60 * 24 * 10 = 14400 minutes, which is ten days after the server's response
                // time. An envelope answered 9 days 23 hours ago is 14340 minutes old and passes.
                // Exactly 14400 also passes, because the test is strictly greater than, while
                // 14401 fails.
                if (minutes > 60 * 24 * 10)
                {
                    throw new SwpExceptionX("The imported activation file expired (it must be imported within 10 days after activation).");
                }

                NetworkActivationServerRequest serverRequest = new NetworkActivationServerRequest(envelope.Request);
                NetworkActivationServerResponse serverResponse = new NetworkActivationServerResponse(envelope.Response);

                if (serverRequest == null || serverResponse == null)
                {
                    Log.Error("[ImportOfflineActivationFile] - invalid server response");
                    throw new SwpExceptionX(PlantToolsResources.Msg_InvalidActivationFile);
                }
                // ResponseStatusCode holds the server's HTTP status and is mapped the same way as
                // in the online switch. The default branch appends the raw number, giving for
                // example "Failed to activate: 500".
                switch (envelope.ResponseStatusCode)
                {
                    // Applies the same record update as the online Activate, including SaveToFile.
                    case (int)swpServerErrorCodes.LicenseActivatedOk:
                        _licData.SerialNumber = serverRequest.RequestCode.SerialNumber;
                        _licData.ActivationCode = serverResponse.ActivationCode.GetAsString();
                        _licData.RequestCode = serverRequest.RequestCode.GetAsString();
                        _licData.Status = StatusCode.Activated;
                        _licData.Products.Clear();
                        foreach (ProductData product in serverResponse.LicensedProducts)
                        {
                            _licData.Products.Add(product);
                        }
                        _licData.SaveToFile(_fileName);
                        break;
                    case (int)swpServerErrorCodes.SerialNumberNotValid:
                        throw new SwpException(StatusCode.InvalidSerialNumber, serverRequest.RequestCode.SerialNumber);
                    case (int)swpServerErrorCodes.SerialNumberNotRecognized:
                        throw new SwpException(StatusCode.UnknownSerialNumber, serverRequest.RequestCode.SerialNumber);
                    case (int)swpServerErrorCodes.InvalidHardwareId:
                        throw new SwpException(StatusCode.InvalidHardwareId, PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                    case (int)swpServerErrorCodes.HardwareIdNotAllowed:
                        throw new SwpException(StatusCode.InvalidHardwareId, PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                    default:
                        string s = "Failed to activate: " + envelope.ResponseStatusCode;
                        throw new SwpExceptionX(s);
                }
            }
            catch (SwpException)
            {
                // SwpExceptions keep their status code. Any exception that is not an SwpException
                // is wrapped in a new SwpExceptionX, with the original as the inner exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new SwpExceptionX("Failed to import activation file", ex);
            }
        }

        /// <summary>
        /// Writes the first half of an offline activation: an envelope holding the serialized
        /// request, the caller's id and the request time. It neither changes nor saves the license
        /// record. Response, UtcResponseDateTime and ResponseStatusCode are not set here, yet
        /// ImportOfflineActivationFile reads them from the file it is given.
        /// </summary>
        public void GenerateOfflineActivationFile(string serialNumber, string filePath, string envelopeUniqueId)
        {
            // A malformed serial is reported as UnknownSerialNumber, the same as in ActivateAsync.
            if (!LicensePattern.IsValidSerialNumberFormat(serialNumber))
            {
                throw new SwpException(StatusCode.UnknownSerialNumber, serialNumber);
            }
            // A serial that this machine has already exported cannot be requested again. A
            // different serial on a Swapped record is allowed.
            if (_licData.Status == StatusCode.Swapped)
            {
                if (_licData.SerialNumber == serialNumber)
                {
                    throw new SwpException(StatusCode.SerialNumberAlreadyExported, PlantToolsResources.Msg_SNAlreadyExported);
                }
            }

            try
            {     
                RequestCode rc = new RequestCode(serialNumber, "welririaLicenseManager", "0.0.0.0");
                NetworkActivationServerRequest serverRequest = new NetworkActivationServerRequest(rc);
                // The headers are stored inside the envelope rather than sent. They add
                // RequestType to the two headers that the online Activate sends.
                Envelope envelope = new Envelope()
                {
                    Id = envelopeUniqueId,
                    Request = serverRequest.GetAsString(),
                    UtcRequestDateTime = DateTime.UtcNow,
                    RequestHeaders = new SerializableDictionary<string, string>
                    {
                        { "RentalDates", "1" },
                        { "RequestVersion", ((int)RequestVersion.V3).ToString() },
                        { "RequestType", serverRequest.RequestType.ToString() }
                    }
                };

                // Any failure while building or writing the envelope is logged and turned into an
                // SwpExceptionX.
                envelope.ToFile(filePath);
            }
            catch (Exception ex)
            {
                Log.Error("[GenerateOfflineActivationFile] - exception", ex);
                throw new SwpExceptionX("Failed to generate offline activation request file.", ex);
            }
        }

        public void Activate(string serialNumber)
        {
            // Uses the same thread-pool blocking pattern as ImportAndActivate, so callers receive
            // the original exception.
            Task.Run(() => ActivateAsync(serialNumber)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Activates a serial on this machine online. The format check and the already-exported
        /// check run before the try, so their SwpExceptions are not logged here. No other status,
        /// Activated included, stops a new activation in this method.
        /// </summary>
        private async Task ActivateAsync(string serialNumber)
        {
            if (!LicensePattern.IsValidSerialNumberFormat(serialNumber))
            {
                throw new SwpException(StatusCode.UnknownSerialNumber, serialNumber);
            }
            if (_licData.Status == StatusCode.Swapped)
            {
                if (_licData.SerialNumber == serialNumber)
                {
                    throw new SwpException(StatusCode.SerialNumberAlreadyExported, PlantToolsResources.Msg_SNAlreadyExported);
                }
            }

            try
            {
                RequestCode rc = new RequestCode(serialNumber, "welririaLicenseManager", "0.0.0.0");
                NetworkActivationServerRequest serverRequest = new NetworkActivationServerRequest(rc);
                var headers = new Dictionary<string, string>
                {
                    { "RentalDates", "1" },
                    { "RequestVersion", ((int)RequestVersion.V3).ToString() }
                };
                var httpRequest = HttpRequestHelper.PrepareHttpRequest(this._serverUrl, serverRequest, this._connSettings, headers);
                var handler = HttpRequestHelper.CreateHttpClientHandler(this._connSettings);
                using (HttpClient client = new HttpClient(handler))
                {
                    HttpResponseMessage httpResponse = await client.SendAsync(httpRequest).ConfigureAwait(false);
                    Log.Info("[Activate] - activation status code: " + (int)httpResponse.StatusCode);
                    switch ((int)httpResponse.StatusCode)
                    {
                        case (int)swpServerErrorCodes.LicenseActivatedOk:
                            string response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // An empty body on an OK status is treated as ActivationProblem before
                            // any parsing is attempted.
                            if (string.IsNullOrEmpty(response))
                            {
                                throw new SwpException(StatusCode.ActivationProblem, PlantToolsResources.Msg_ActivationProblem);
                            }

                            NetworkActivationServerResponse serverResponse;
                            try
                            {
                                serverResponse = new NetworkActivationServerResponse(response);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("[Activate] - invalid server response", ex);
                                throw new SwpException(StatusCode.ActivationProblem, PlantToolsResources.Msg_ActivationProblem, ex);
                            }

                            // On success, the record takes the serial and request code from the
                            // request that was sent, and the activation code and products from the
                            // response. It is then saved.
                            _licData.SerialNumber = serverRequest.RequestCode.SerialNumber;
                            _licData.ActivationCode = serverResponse.ActivationCode.GetAsString();
                            _licData.RequestCode = serverRequest.RequestCode.GetAsString();
                            _licData.Status = StatusCode.Activated;
                            _licData.Products.Clear();
                            foreach (ProductData product in serverResponse.LicensedProducts)
                            {
                                _licData.Products.Add(product);
                            }
                            _licData.SaveToFile(_fileName);
                            break;
                        case (int)swpServerErrorCodes.SerialNumberNotValid:
                            throw new SwpException(StatusCode.InvalidSerialNumber, serverRequest.RequestCode.SerialNumber);
                        case (int)swpServerErrorCodes.SerialNumberNotRecognized:
                            throw new SwpException(StatusCode.UnknownSerialNumber, serverRequest.RequestCode.SerialNumber);
                        case (int)swpServerErrorCodes.InvalidHardwareId:
                            throw new SwpException(StatusCode.InvalidHardwareId, PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                        case (int)swpServerErrorCodes.HardwareIdNotAllowed:
                            throw new SwpException(StatusCode.InvalidHardwareId, PlantToolsResources.Msg_LicenseActivatedForAnotherHwd);
                        default:
                            var errorDetail = !string.IsNullOrEmpty(httpResponse.ReasonPhrase)
                                ? $"{httpResponse.StatusCode}:{httpResponse.ReasonPhrase}"
                                : httpResponse.StatusCode.ToString();
                            throw new SwpExceptionX(errorDetail);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // A refused connection maps to ServerNotAvailable; other transport errors map to
                // ActivationProblem.
                Log.Warn("[Activate] - web exception", ex);
                var exception = ex.InnerException;
                if (exception is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new SwpException(StatusCode.ServerNotAvailable, PlantToolsResources.Msg_ServerNotAvailable, ex);
                }
                throw new SwpException(StatusCode.ActivationProblem, PlantToolsResources.Msg_ActivationProblem, ex);
            }
            catch (SwpException ex)
            {
                Log.Error("[Activate] - swp exception", ex);
                throw;
            }
            catch (Exception ex)
            {
                // Unexpected failures, including SaveToFile errors, become ActivationProblem with
                // the original as the inner exception.
                Log.Error("[Activate] - exception", ex);
                throw new SwpException(StatusCode.ActivationProblem, PlantToolsResources.Msg_ActivationProblem, ex);
            }
        }

        public bool LicenseCheck(bool saveOnServerIfChanged)
        {
            // Returns true when the server confirms the license. Every other outcome throws, so
            // this never returns false.
            return Task.Run(() => LicenseCheckAsync(saveOnServerIfChanged)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Refreshes an Activated record from the server, using the request code stored at
        /// activation. Status, products and BorrowedLicensesToReset change in memory only. This
        /// method does not call SaveToFile; SaveLicenseToFile writes those changes.
        /// </summary>
        private async Task<bool> LicenseCheckAsync(bool saveOnServerIfChanged)
        {
            bool retval = false;
            if (!IsUpdateLicenseAllowedForStatus(_licData.Status))
            {
                throw new Exception("License update not allowed in current state: " + _licData.Status);
            }

            try
            {
                RequestCode rc = new RequestCode(_licData.RequestCode);
                NetworkLicenseCheckServerRequest serverRequest = new NetworkLicenseCheckServerRequest(rc);
                // ResetBorrowedLicenses is sent only by this request. The server's
                // BorrowedLicensesToReset answer is copied onto the record below.
                var headers = new Dictionary<string, string>
                {
                    { "RentalDates", "1" },
                    { "ResetBorrowedLicenses", "1" },
                    { "RequestVersion", ((int)RequestVersion.V3).ToString() }
                };
                var httpRequest = HttpRequestHelper.PrepareHttpRequest(this._serverUrl, serverRequest, 
                    this._connSettings, headers);
                var handler = HttpRequestHelper.CreateHttpClientHandler(this._connSettings);
                using (HttpClient client = new HttpClient(handler))
                {
                    HttpResponseMessage httpResponse = 
                        await client.SendAsync(httpRequest).ConfigureAwait(false);  
                    Log.InfoFormat("[LicenseCheck] - StatusCode: {0}", (int)httpResponse.StatusCode);
                    switch ((int)httpResponse.StatusCode)
                    {
                        case (int)swpServerErrorCodes.LicenseActivatedOk:
                            // Unlike the activation paths, an empty body is not rejected here. It
                            // goes straight to the parser, and a parse failure ends in
                            // Msg_LicenseUpdateProblem.
                            string response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                            NetworkLicenseUpdateServerResponse serverResponse;
                            try
                            {
                                serverResponse = new NetworkLicenseUpdateServerResponse(response);
                            }
                            catch (Exception ex)
                            {
                                Log.Error("[LicenseCheck] - invalid server response", ex);
                                throw new SwpExceptionX(PlantToolsResources.Msg_LicenseUpdateProblem, ex);
                            }
                            // The product list is replaced wholesale and the status is set back to
                            // Activated.
                            _licData.Products.Clear();
                            _licData.Status = StatusCode.Activated;
                            foreach (ProductData product in serverResponse.LicensedProducts)
                            {
                                _licData.Products.Add(product);
                            }
                            _licData.BorrowedLicensesToReset = serverResponse.BorrowedLicensesToReset;
                            retval = true;
                            break;
                        case (int)swpServerErrorCodes.SerialNumberNotValid:
                            //server don't accept this license anymore
                            _licData.Products.Clear();
                            // Products are cleared and the status set to Disabled before throwing,
                            // so the caller then sees Disabled through Status.
                            // IsActivateAllowedForStatus and IsImportAllowedForStatus accept
                            // Disabled, while further checks and exports are refused.
                            _licData.Status = StatusCode.Disabled;
                            throw new SwpException(StatusCode.InvalidSerialNumber, httpResponse, _licData.SerialNumber);
                        case (int)swpServerErrorCodes.SerialNumberNotRecognized:
                            //server don't recognize this license anymore
                            _licData.Products.Clear();
                            _licData.Status = StatusCode.Disabled;
                            throw new SwpException(StatusCode.UnknownSerialNumber, httpResponse, _licData.SerialNumber);
                        case (int)swpServerErrorCodes.InvalidHardwareId:
                            // A hardware mismatch or a not-activated answer throws without
                            // touching the record, so the status stays Activated.
                            throw new SwpExceptionX(PlantToolsResources.Msg_LicenseCheckInvalidHwdId);
                        case (int)swpServerErrorCodes.LicenseNotActivated:
                            throw new SwpExceptionX(PlantToolsResources.Msg_NwLicenseNotActivated);
                        default:
                            var errorDetail = !string.IsNullOrEmpty(httpResponse.ReasonPhrase)
                                ? $"{httpResponse.StatusCode}:{httpResponse.ReasonPhrase}"
                                : httpResponse.StatusCode.ToString();
                            throw new SwpExceptionX(errorDetail);
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // A refused connection maps to ServerNotAvailable; any other transport error
                // becomes Msg_LicenseUpdateProblem.
                Log.Warn("[LicenseCheck] - web exception", ex);
                var exception = ex.InnerException;
                if (exception is WebException webEx && webEx.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw new SwpException(StatusCode.ServerNotAvailable, PlantToolsResources.Msg_ServerNotAvailable, ex);
                }
                throw new SwpExceptionX(PlantToolsResources.Msg_LicenseUpdateProblem, ex);
            }
            catch (SwpException ex)
            {
                Log.Error("[LicenseCheck] - swp exception", ex);
                throw;
            }
            catch (Exception ex)
            {
                Log.Error("[LicenseCheck] - exception", ex);
                throw new SwpExceptionX(PlantToolsResources.Msg_LicenseUpdateProblem, ex);
            }
            // Reached only through the OK case, so retval is true here.
            return retval;
        }

        public void SaveLicenseToFile()
        {
            // Writes the current in-memory record, for example after LicenseCheck has changed it.
            _licData.SaveToFile(_fileName);
        }

        /// <summary>
        /// Check if the master network license data would allow an ImportAndActivate operation
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool IsImportAllowedForStatus(StatusCode status)
        {
            // Import is allowed in any state that holds no live license on this machine:
            // NotActivated, Swapped or Disabled. Any status not listed returns false.
            switch (status)
            {
                case StatusCode.NotActivated:
                    return true;
                case StatusCode.Activated:
                    return false;
                case StatusCode.Swapped:
                    return true;
                case StatusCode.Disabled:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if the master network license data would allow an ExportAndSwap operation
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool IsExportAllowedForStatus(StatusCode status)
        {
            // Only Activated can be exported. Every other status, listed or not, returns false.
            switch (status)
            {
                case StatusCode.NotActivated:
                    return false;
                case StatusCode.Activated:
                    return true;
                case StatusCode.Swapped:
                    return false;
                case StatusCode.Disabled:
                    return false;
                default:
                    return false;
            }
        }

        public static bool IsUpdateLicenseAllowedForStatus(StatusCode status)
        {
            // Only an Activated record can be checked, because the check needs the stored request
            // code. LicenseCheckAsync throws for every other status.
            switch (status)
            {
                case StatusCode.NotActivated:
                    return false;
                case StatusCode.Activated:
                    return true;
                case StatusCode.Swapped:
                    return false;
                case StatusCode.Disabled:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if the network license data would allow an Activate operation
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool IsActivateAllowedForStatus(StatusCode status)
        {
            // Gives the same answers as IsImportAllowedForStatus: true for NotActivated, Swapped
            // and Disabled, and false for Activated and any unlisted value.
            switch (status)
            {
                case StatusCode.NotActivated:
                    return true;
                case StatusCode.Activated:
                    return false;
                case StatusCode.Swapped:
                    return true;
                case StatusCode.Disabled:
                    return true;
                default:
                    return false;
            }
        }
    }
}
