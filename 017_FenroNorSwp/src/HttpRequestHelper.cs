/*
 * Builds POST HttpRequestMessage objects for requests to a server, and the client handler that
 * sends them. Each request first gets any caller headers, then a RequestType header. Then it gets
 * the request's GetAsString text as a UTF-8 body, typed as form-urlencoded. The internal
 * ServerRequest overloads also always add NoEncryption with value "1"; the public PLSRequest
 * overload does not. CreateHttpClientHandler decides proxy and credentials from the connection
 * settings; the caller pairs it with a prepared request.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using FenroNor.PlantToolsCommon;

namespace FenroNor.Swp
{
    public static class HttpRequestHelper
    {
        #region Constants

        /// <summary>
        /// Only NoEncryption and RequestType are written by this class; the other names are public
        /// for code that builds the header dictionary.
        /// </summary>
        public const string HttpHeaderNoEncryption = "NoEncryption";                        //"NoEncryption"
        public const string HttpHeaderRequestType = "RequestType";                          //"RequestType"
        public const string HttpHeaderExpirationDate = "ExpirationDate";                    //"ExpirationDate"
        public const string HttpHeaderRentalDates = "RentalDates";                          //"RentalDates"
        public const string HttpHeaderResetBorrowedLicenses = "ResetBorrowedLicenses";      //"ResetBorrowedLicenses"
        public const string HttpHeaderCurrentProductVersion = "CurrentVersion";             //"CurrentVersion"
        public const string HttpHeaderRequestVersion = "RequestVersion";                    //"RequestVersion"
        public const string HttpHeaderUserName = "UserName";
        public const string HttpHeaderMachineName = "MachineName";

        #endregion Constants

        internal static HttpRequestMessage PrepareHttpRequest(string serverURL, ServerRequest serverRequest, IConnectionSettings connSettings, Dictionary<string, string> headerValueDict)
        {
            // Turn off the `Expect: 100-continue` headers since IIS turns it off anyway.
            // http://msdn.microsoft.com/en-us/library/system.net.httpwebrequest.expect100continue.aspx
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, serverURL);
            // With this off, the body is sent at once instead of after a "100 Continue" reply.
            request.Headers.ExpectContinue = false;

            // Added before the caller's headers; a caller entry with the same name adds a second
            // value instead of replacing it.
            request.Headers.Add(HttpHeaderNoEncryption, "1");

            if (headerValueDict != null)
            {
                foreach (var pair in headerValueDict)
                {
                    // Headers.Add throws for content-only headers such as Content-Type and for
                    // invalid names, so those cannot travel through this dictionary.
                    request.Headers.Add(pair.Key, pair.Value);
                }
            }

            if (serverRequest != null)
            {
                // Added after the caller's headers; a caller-supplied RequestType produces two
                // values.
                request.Headers.Add(HttpHeaderRequestType, serverRequest.RequestType.ToString());
                var str = serverRequest.GetAsString();
                // A null or empty body leaves Content unset, so the POST carries headers only.
                if (!string.IsNullOrEmpty(str))
                {
                    var requestData = Encoding.UTF8.GetBytes(str);
                    request.Content = new ByteArrayContent(requestData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
            }

            return request;
        }

        internal static HttpClientHandler CreateHttpClientHandler(IConnectionSettings connSettings)
        {
            HttpClientHandler handler = new HttpClientHandler();

            // Null settings or type None leave the handler with its default proxy behaviour.
            if (connSettings != null && connSettings.ProxySettingsType != ProxySettingsType.None)
            {
                IWebProxy proxy = null;
                if (connSettings.ProxySettingsType == ProxySettingsType.Custom)
                {
                    // Custom builds a proxy from the configured host name and port.
                    proxy = new WebProxy(connSettings.ProxyServerName, connSettings.ProxyServerPort);
                }
                else
                {
                    // Any other non-None type uses the system default proxy; if that is null, the
                    // handler is returned unchanged.
                    proxy = WebRequest.DefaultWebProxy;
                }

                if (proxy != null)
                {
                    // Either explicit user name and password, or the current Windows user's
                    // credentials.
                    if (connSettings.UseSpecificCredentials)
                    {
                        proxy.Credentials = new NetworkCredential(connSettings.UserName, connSettings.Password);
                    }
                    else
                    {
                        proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }

                    handler.Proxy = proxy;
                    handler.UseProxy = true;
                }
            }

            return handler;
        }

        internal static HttpRequestMessage PrepareHttpRequest(string serverURL, ServerRequest serverRequest, IConnectionSettings connSettings)
        {
            // Same as the dictionary overload, with no extra headers.
            return PrepareHttpRequest(serverURL, serverRequest, connSettings, null);
        }

        /// <summary>
        /// Public entry for PLSRequest objects; it omits the NoEncryption header.
        /// </summary>
        public static HttpRequestMessage PrepareHttpRequest(
                                        string serverURL,
                                        PLSRequest plsRequest,
                                        Dictionary<string, string> headerValueDict = null)
        {
            // Turn off the `Expect: 100-continue` headers since IIS turns it off anyway.
            // http://msdn.microsoft.com/en-us/library/system.net.httpwebrequest.expect100continue.aspx
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, serverURL);
            request.Headers.ExpectContinue = false;

            if (headerValueDict != null)
            {
                foreach (var pair in headerValueDict)
                {
                    request.Headers.Add(pair.Key, pair.Value);
                }
            }

            if (plsRequest != null)
            {
                request.Headers.Add(HttpHeaderRequestType, plsRequest.RequestType.ToString());
                var str = plsRequest.GetAsString();
                if (!string.IsNullOrEmpty(str))
                {
                    var requestData = Encoding.UTF8.GetBytes(str);
                    request.Content = new ByteArrayContent(requestData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
            }

            return request;
        }
    }
}
