/*
 * Sends HTTP requests through WebClient and turns each outcome into a KTMessage carrying content,
 * status code, request id and WWW-Authenticate value. The public SendHttpRequestAsync retries
 * SendHttpRequestInternalAsync. That method applies the proxy through SetProxy, copies the message
 * headers onto the client, runs one verb helper that serializes and deserializes through
 * WebServiceHelper, and then reads the status through reflection. Failures come back as a
 * message-and-exception tuple rather than being thrown. The defaultProxy override, set by
 * OverrideProxyConfiguration, is read by every SetProxy call. A static constructor and
 * EnsureTlsVersion change process-wide ServicePointManager settings, which affect every connection
 * opened after they run.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.webservice.messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;

namespace BradaRel.webservice
{
    public class KTWebService : IWebService
    {
        /// <summary>
        /// log takes the diagnostic messages, while webLog is a separately named logger that
        /// receives the per-request traces of headers and status codes.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(KTWebService));
        private static readonly ILog webLog = LogManager.GetLogger("WebMessagesLogger");

        /// <summary>
        /// When non-null, this takes precedence over the stored proxy configuration in every
        /// SetProxy call. Null means the configuration is consulted.
        /// </summary>
        private ProxyConfiguration defaultProxy = null;

        /// <summary>
        /// Runs once, before the first use of the class. The callback is added to
        /// ServicePointManager, so it validates HTTPS certificates for all
        /// ServicePointManager-based requests in the AppDomain, not only those sent from here.
        /// </summary>
        static KTWebService()
        {
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
        }

        /// <summary>
        /// Worked examples: version 6.1 gives Major 6 and Minor 1, so the first branch pins Tls12.
        /// Version 6.2 fails Minor &lt; 2, and 10.0 fails Major &lt;= 6, so both take the
        /// AppContext branch instead.
        /// </summary>
        public static void EnsureTlsVersion()
        {
            // Always set TLS 1.2 on older operating systems
            if (Environment.OSVersion.Version.Major <= 6 && Environment.OSVersion.Version.Minor < 2)
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }
            else
            {
                // Enables TLS 1.2 and does not enables "outdated" SSL3, TLSv1 and TLSv1.1  
                var appContextSwitch = "Switch.System.Net.DontEnableSystemDefaultTlsVersions";
                try
                {
                    // TryGetSwitch returns false only when the switch was never set, so a value
                    // already chosen by the host configuration is left alone.
                    if (!AppContext.TryGetSwitch(appContextSwitch, out bool switchValue))
                    {
                        log.InfoFormat("{0} not set, setting it to false", appContextSwitch);
                        AppContext.SetSwitch(appContextSwitch, false);
                    }
                }
                catch (Exception e)
                {
                    log.Warn("Exception on AppContext switch:", e);
                }
            }

            // The enum names are compared. Any value other than SystemDefault, for example a
            // combined Ssl3 and Tls value, is replaced by Tls12 alone. SystemDefault is kept so
            // that the OS picks the version. On the old-OS branch the value is already Tls12, so
            // it stays Tls12.
            if (!SecurityProtocolType.SystemDefault.ToString().Equals(ServicePointManager.SecurityProtocol.ToString()))
            {
                // WE ALSO ENABLE TLS 1.2 AS PER RECOMMENDATION FROM MICROSOFT
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }

            log.InfoFormat("UsingSecurityProtocol = {0}", ServicePointManager.SecurityProtocol.ToString());
        }

        /// <summary>
        /// Passing null restores the configuration lookup in SetProxy.
        /// </summary>
        public void OverrideProxyConfiguration(ProxyConfiguration config)
        {
            this.defaultProxy = config;
        }

        /// <summary>
        /// Runs the SetProxy decision on a throwaway client and returns whatever proxy it ended
        /// with. That is null for a noProxy configuration and the client's default proxy for
        /// systemProxy.
        /// </summary>
        public IWebProxy GetConfiguredProxy()
        {
            using (WebClient client = new WebClient())
            {
                SetProxy(client);
                return client.Proxy;
            }
        }

        /// <summary>
        /// Returns a tuple of message and exception. A completed request gives a content message
        /// and a null exception. An HTTP error response gives a content-less status message with
        /// its WebException. A failure with no HTTP response gives a null message with the
        /// exception. Other exceptions give a null tuple. The overrideConfig parameter is not read
        /// here.
        /// </summary>
        protected async Task<Tuple<IMessage<ResponseFormat>, Exception>> SendHttpRequestInternalAsync<RequestFormat, ResponseFormat>(string url, IMessage<RequestFormat> request, string requestType, bool setProxy = true, ProxyConfiguration overrideConfig = null)
        {
            Exception exception = null;

            try
            {
                log.InfoFormat("SendHttpRequestAsync - Sending HTTP request of type {0} to url '{1}'", requestType, url);
                webLog.InfoFormat("SendHttpRequestAsync - Sending HTTP request of type {0} to url '{1}'", requestType, url);

                // A new client is built for each request, so the proxy and headers must be applied
                // to it before the verb helper runs.
                var client = new WebClient();
                client.Encoding = System.Text.Encoding.UTF8;
                if (setProxy)
                {
                    SetProxy(client);
                }
                AddHeadersToWebClient(client, request.GetHeaderValues());

                foreach (string header in client.Headers.AllKeys)
                {
                    webLog.InfoFormat("RequestHeader {0}", header);
                }

                ResponseFormat response;
                // Verbs are matched exactly and case-sensitively. Anything else, such as "get",
                // throws an InvalidOperationException, which the catch at the end turns into a
                // null result.
                if (requestType.Equals("GET"))
                {
                    response = await GetAsync<ResponseFormat>(client, url);
                }
                else if (requestType.Equals("DELETE"))
                {
                    try
                    {
                        response = await DeleteAsync<ResponseFormat>(client, url);
                    }
                    catch (InvalidOperationException ex)
                    {
                        // Handle response for espected Status Code (No Content)
                        if (ex.InnerException != null && ex.InnerException.GetType() == typeof(System.Xml.XmlException))
                        {
                            IMessage<ResponseFormat> invalidMessage = new KTMessage<ResponseFormat>();
                            // The DELETE reached the server and only reading the body failed, so
                            // the status is read from the client and marked true, as on the
                            // success path.
                            invalidMessage.SetStatusCode(GetStatusCode(client, out string statusDescription1), true);
                            invalidMessage.SetRequestId(GetRequestId<ResponseFormat>(client.ResponseHeaders));
                            invalidMessage.SetWwwAuthenticate(GetWwwAuthenticate<ResponseFormat>(client.ResponseHeaders));
                            exception = ex;

                            return new Tuple<IMessage<ResponseFormat>, Exception>(invalidMessage, exception);
                        }
                        else
                        {
                            // Other InvalidOperationExceptions fall through to the
                            // InvalidOperationException catch below, and the method returns null.
                            throw ex;
                        }
                    }
                }
                else if (requestType.Equals("POST"))
                {
                    response = await PostAsync<RequestFormat, ResponseFormat>(client, url, request);
                }
                else if(requestType.Equals("PUT"))
                {
                    response = await PutAsync<RequestFormat, ResponseFormat>(client, url, request);
                }
                else
                {
                    throw new InvalidOperationException("Invalid http request type: " + requestType);
                }

                // End of request, retrieving http status and request id
                string statusDescription;
                // GetStatusCode yields 0 when the reflected field is unavailable, so a returned
                // message can carry status 0.
                int statusCode = GetStatusCode(client, out statusDescription);
                var validMessage = new KTMessage<ResponseFormat>();
                validMessage.SetContent(response);
                validMessage.SetStatusCode(statusCode, true);
                validMessage.SetRequestId(GetRequestId<ResponseFormat>(client.ResponseHeaders));
                validMessage.SetWwwAuthenticate(GetWwwAuthenticate<ResponseFormat>(client.ResponseHeaders));
                exception = null;

                webLog.InfoFormat("SendHttpRequestAsync - Response code: {0}", statusCode);
                foreach(string header in client.ResponseHeaders.AllKeys)
                {
                    webLog.InfoFormat("ResponseHeader {0} = {1}", header, client.ResponseHeaders[header]);
                }

                return new Tuple<IMessage<ResponseFormat>, Exception>(validMessage, exception);
            }
            catch (WebException ex)
            {
                log.Error("SendHttpRequestAsync - WebException Request failed: ", ex);
                exception = ex;

                // Handle response for failed status codes (No Content, No Found, Unauthorized, etc)
                if (ex.Response != null)
                {
                    HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                    if (errorResponse != null)
                    {
                        var response = new KTMessage<ResponseFormat>();
                        // The flag is false here, where the success paths pass true.
                        response.SetStatusCode((int)errorResponse.StatusCode, false);
                        response.SetRequestId(GetRequestId<ResponseFormat>(errorResponse.Headers));
                        response.SetWwwAuthenticate(GetWwwAuthenticate<ResponseFormat>(errorResponse.Headers));

                        webLog.InfoFormat("SendHttpRequestAsync - Response code: {0} - WwwAuthenticate: {1}", response.GetStatusCode(), response.GetWwwAuthenticate());
                        foreach (string header in errorResponse.Headers.AllKeys)
                        {
                            webLog.InfoFormat("ResponseHeader {0} = {1}", header, errorResponse.Headers[header]);
                        }

                        return new Tuple<IMessage<ResponseFormat>, Exception>(response, exception);
                    }
                }

                // This covers failures with no HTTP response, such as a dropped connection. It is
                // the one shape the retry wrapper inspects for a retry.
                return new Tuple<IMessage<ResponseFormat>, Exception>(null, exception);
            }
            catch (InvalidOperationException ex)
            {
                log.Error("SendHttpRequestAsync - Request failed, invalid operation: ", ex);
                exception = ex;

                // The caller receives a null tuple, so neither a message nor an exception reaches
                // it and no retry follows.
                return null;
            }
            catch (Exception ex)
            {
                exception = ex;
                log.Error("SendHttpRequestAsync - Request failed: ", ex);
                return null;
            }
        }

        /// <summary>
        /// Starts at attempt 1 of 5, so at most five requests are made.
        /// </summary>
        public async Task<IMessage<ResponseFormat>> SendHttpRequestAsync<RequestFormat, ResponseFormat>(string url, IMessage<RequestFormat> request, string requestType, bool setProxy = true)
        {
            return await SendHttpRequestAsync<RequestFormat, ResponseFormat>(url, request, requestType, 1, 5, setProxy);
        }

        /// <summary>
        /// Worked trace: attempts 1 to 5 each call the internal method. A retryable failure on
        /// attempt 5 recurses with currentCall 6, which fails the check, logs the limit and returns
        /// null.
        /// </summary>
        public async Task<IMessage<ResponseFormat>> SendHttpRequestAsync<RequestFormat, ResponseFormat>(string url, IMessage<RequestFormat> request, string requestType, int currentCall, int maxCalls, bool setProxy = true)
        {
            if (currentCall <= maxCalls)
            {
                log.InfoFormat("Calling SendHttpRequestInternalAsync {0} of {1} times.", currentCall, maxCalls);
                var validResponse = await SendHttpRequestInternalAsync<RequestFormat, ResponseFormat>(url, request, requestType, setProxy);
                // Any message is returned at once without retrying, including one with an error
                // status.
                if (validResponse?.Item1 != null)
                {
                    return validResponse.Item1;
                }
                else if (validResponse?.Item2 != null)
                {
                    log.InfoFormat("An exception occured during SendHttpRequestInternalAsync {0}", validResponse.Item2);
                    // The match is on the exception's text, so only this keep-alive closure is
                    // retried. Every other WebException ends with a null result.
                    if (validResponse.Item2 is WebException webEx && webEx.ToString().Contains("The underlying connection was closed: A connection that was expected to be kept alive was closed by the server."))
                    {
                        log.InfoFormat("SendHttpRequestAsync: Underlying connection closed. Trying again."); // to circumvent a .NET problem (there is no actual problem with the connection!)
                        return await SendHttpRequestAsync<RequestFormat, ResponseFormat>(url, request, requestType, ++currentCall, maxCalls);
                    }
                }

                return null;
            }
            else
            {
                log.InfoFormat("Called SendHttpRequest maximum {0} times", maxCalls);
            }

            return null;
        }

        /// <summary>
        /// Sends one request with automatic redirects turned off and returns the Location header of
        /// the reply, so the caller learns where the server would redirect.
        /// </summary>
        public string GetRedirectLocation<RequestFormat>(string url, KTMessage<RequestFormat> requestMessage)
        {
            // base request
            var request = (HttpWebRequest)WebRequest.Create(url);
            foreach (var headerKey in requestMessage.GetHeaderValues().Keys)
            {
                // HttpWebRequest treats Accept as a restricted header that must be set through its
                // property, and Headers.Add throws for it. Other headers that cannot be added are
                // skipped by the empty catch.
                if (!headerKey.Equals(KTMessage<RequestFormat>.HeaderAccept))
                {
                    try
                    {
                        request.Headers.Add(headerKey, requestMessage.GetHeaderValue(headerKey));
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
            // Without this the redirect would be followed, and the Location of the 3xx reply would
            // never be seen.
            request.AllowAutoRedirect = false;

            // proxy
            var client = new WebClient();
            SetProxy(client);
            request.Proxy = client.Proxy;

            // Response
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            string redirectUrl = string.Empty;
            try
            {
                // The indexer yields null when the reply has no Location header, so the result can
                // be null as well as a URL.
                redirectUrl = response.Headers["Location"];
            }
            catch (Exception)
            {

            }

            // Close streams and webclient
            response.Close();
            client.Dispose();

            return redirectUrl;
        }

        /// <summary>
        /// Determines if a HTTP server is available by its URL 
        /// </summary>
        /// <param name="url">Url to check</param>
        /// <param name="ex">The exception that occurred during the check, or null</param>
        /// <returns>True if the server responded with a success or redirect status code</returns>
        public bool CanConnectToUrlHttp(Uri url, out Exception ex)
        {
            ex = null;

            try
            {
                var client = new WebClient();
                client.Encoding = System.Text.Encoding.UTF8;
                SetProxy(client);

                // The body is discarded. 4xx, 5xx and network failures throw here and end in the
                // catch, and redirects are followed, so the status read next is that of the final
                // response.
                client.DownloadString(url);
                // If the status cannot be read it is 0, which fails the range test, so the method
                // returns false even though the download succeeded.
                var statusCode = GetStatusCode(client, out string statusDescription);

                return (statusCode >= 200 && statusCode < 400);
            }
            catch (Exception innerException)
            {
                ex = innerException;
                return false;
            }
        }
        /// <summary>
        /// Async methods cannot have out parameters, so the exception is returned as the second
        /// tuple item instead. Its result rules match CanConnectToUrlHttp.
        /// </summary>
        public async Task<Tuple<bool, Exception>> CanConnectToUrlHttpAsync(Uri url)
        {
            try
            {
                var client = new WebClient();
                client.Encoding = System.Text.Encoding.UTF8;
                SetProxy(client);

                await client.DownloadStringTaskAsync(url);
                var statusCode = GetStatusCode(client, out string statusDescription);

                return Tuple.Create(statusCode >= 200 && statusCode < 400, (Exception)null);
            }
            catch (Exception ex)
            {
                return Tuple.Create(false, ex);
            }
        }

        /// <summary>
        /// Called for every certificate check in the process. A certificate is accepted when there
        /// are no policy errors, or through the narrow self-signed case below. Every other case is
        /// logged and rejected.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            log.Info("Validating SSL certificate");
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }
            // All four conditions must hold: the configuration opts in, chain errors are the only
            // error kind, the chain reports exactly one status, and that status is UntrustedRoot.
            // A name mismatch or an expired self-signed certificate still fails. The configuration
            // is fetched on each check rather than cached here.
            if (KTConfigController.GetConfiguration().TrustSelfSignedCert &&
                sslPolicyErrors == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors &&
                chain.ChainStatus.Length == 1 &&
                chain.ChainStatus[0].Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.UntrustedRoot)
            {
                // in test/accept scenario's we trust the self-signed certificate
                log.Info("Self-signed certificate trusted: " + certificate.Issuer);
                return true;
            }

            log.Error("SSL certificate error: " + sslPolicyErrors.ToString());
            return false;
        }

        private async Task<ResponseFormat> PostAsync<RequestFormat, ResponseFormat>(WebClient webClient, string url, IMessage<RequestFormat> request)
        {
            // The whole message is serialized, not just its content. The response bytes are
            // deserialized straight into ResponseFormat.
            byte[] bytes = WebServiceHelper.Serialize(request);
            var byteResult = await webClient.UploadDataTaskAsync(url, "POST", bytes);
            return WebServiceHelper.Deserialize<ResponseFormat>(byteResult);
        }

        private async Task<ResponseFormat> GetAsync<ResponseFormat>(WebClient client, string url)
        {
            string result = await client.DownloadStringTaskAsync(url);
            // An empty body yields default(ResponseFormat), which is null for reference types,
            // without calling the deserializer.
            if (string.IsNullOrEmpty(result))
            {
                return default(ResponseFormat);
            }
            return WebServiceHelper.Deserialize<ResponseFormat>(result);
        }

        private async Task<ResponseFormat> DeleteAsync<ResponseFormat>(WebClient webClient, string url)
        {
            // An empty array is sent as the body because UploadDataTaskAsync requires a non-null
            // array.
            var byteResult = await webClient.UploadDataTaskAsync(url, "DELETE", new byte[0]);
            return WebServiceHelper.Deserialize<ResponseFormat>(byteResult);
        }

        private async Task<ResponseFormat> PutAsync<RequestFormat, ResponseFormat>(WebClient webClient, string url, IMessage<RequestFormat> request)
        {
            // Same serialize, upload and deserialize sequence as PostAsync, with the verb PUT.
            byte[] bytes = WebServiceHelper.Serialize(request);
            var byteResult = await webClient.UploadDataTaskAsync(url, "PUT", bytes);
            return WebServiceHelper.Deserialize<ResponseFormat>(byteResult);
        }

        /// <summary>
        /// Picks a configuration in this order: the instance override, then the stored proxy
        /// configuration, then, when that is null or its lookup throws, a system proxy with default
        /// credentials. It then applies that configuration to the client.
        /// </summary>
        public void SetProxy(WebClient client)
        {
            // Obtain the configured proxy
            ProxyConfiguration proxyConfig = null;
            if (this.defaultProxy != null)
            {
                proxyConfig = this.defaultProxy;
            }
            else
            {
                bool useSystemProxy = false;
                try
                {
                    proxyConfig = KTConfigController.GetProxyConfiguration();
                    useSystemProxy = proxyConfig == null;
                }
                catch (Exception)
                {
                    useSystemProxy = true;
                }

                if (useSystemProxy)
                {
                    proxyConfig = new ProxyConfiguration();
                    proxyConfig.ProxyType = "systemProxy";
                    proxyConfig.UseDefaultCredentials = true;
                }
            }

            // Proxy me
            if (proxyConfig.ProxyType.Equals("noProxy"))
            {
                log.Info("SetProxy - no proxy");
                client.Proxy = null;
            }
            else if (proxyConfig.ProxyType.Equals("systemProxy"))
            {
                log.InfoFormat("SetProxy - system proxy: default credentials = {0}", proxyConfig.UseDefaultCredentials);

                // Only the credentials of the client's existing default proxy are changed. When
                // the flag is false, the proxy and its credentials stay as WebClient created them.
                if (proxyConfig.UseDefaultCredentials)
                {
                    client.Proxy.Credentials = CredentialCache.DefaultCredentials;
                }
            }
            else if (proxyConfig.ProxyType.Equals("customProxy"))
            {
                var proxy = new WebProxy();
                // Server and Port are joined with a colon and parsed as an absolute Uri, so Server
                // must include a scheme for the parse to succeed.
                proxy.Address = new Uri(proxyConfig.Server + ":" + proxyConfig.Port.ToString());
                log.Info("Proxy server: " + proxy.Address.ToString());
                if (proxyConfig.HasCredentials)
                {
                    // Explicit credentials take precedence, and default credentials are switched
                    // off so that they are not used instead.
                    proxy.Credentials = new NetworkCredential(proxyConfig.Username, proxyConfig.Password);
                    proxy.UseDefaultCredentials = false;
                }
                else
                {
                    proxy.UseDefaultCredentials = proxyConfig.UseDefaultCredentials;
                }

                // Only the address path is logged, and the password never appears in the log.
                log.InfoFormat("SetProxy - custom proxy: address='{0}', username='{1}', default credentials={2}", proxy.Address.PathAndQuery, proxyConfig.Username, proxyConfig.UseDefaultCredentials);

                client.Proxy = proxy;
            }
        }

        /// <summary>
        /// Returns the message only when responseIsValid accepts it. For any other non-null message
        /// it logs the request id and status and returns null instead.
        /// </summary>
        public async Task<IMessage<ResponseType>> contentRequestAsync<RequestType, ResponseType>(string baseURL, IMessage<RequestType> request, string command, string webRequestType, params string[] parameters)
        {
            var contentMessage = await contentRequestWithStatusCodeAsync<RequestType, ResponseType>(baseURL, request, command, webRequestType, parameters);

            if (responseIsValid(contentMessage))
            {
                return contentMessage;
            }

            if (contentMessage != null)
            {
                log.ErrorFormat("contentRequest - Request {0} for {1} {2} failed with status code {3}", contentMessage.GetRequestId(), baseURL.ToString(), command, contentMessage.GetStatusCode());
            }
            return null;
        }

        public async Task<IMessage<ResponseType>> contentRequestWithStatusCodeAsync<RequestType, ResponseType>(string baseURL, IMessage<RequestType> request, string command, string webRequestType, params string[] parameters)
        {
            // URL
            command = string.Format(command, parameters);
            var url = new Uri(baseURL + command);          

            // Request        
            return await SendHttpRequestAsync<RequestType, ResponseType>(url.ToString(), request, webRequestType);
        }

        /// <summary>
        /// The range 200–399 is accepted, so a 302 passes while a 404, or the 0 from an unreadable
        /// status, does not.
        /// </summary>
        private bool responseIsValid<ResponseType>(IMessage<ResponseType> response)
        {
            return (response != null && response.GetStatusCode() >= 200 && response.GetStatusCode() < 400);
        }

        /// <summary>
        /// Update WebClient so that the specified headers are added to 
        /// any request from this client to a remote resource. 
        /// </summary>
        /// <param name="client">A WebClient to update</param>
        /// <param name="headerValues">The headers that need to be added</param>
        private void AddHeadersToWebClient(WebClient client, Dictionary<string, string> headerValues)
        {
            if (headerValues != null)
            {
                log.InfoFormat("AddHeadersToWebClient - headers: [{0}]", string.Join(", ", headerValues.Keys));
                foreach (var item in headerValues)
                {
                    // Assigning through the indexer replaces any existing value for the same
                    // header name rather than adding a second one.
                    client.Headers[item.Key] = item.Value;
                }
            }
        }

        private int GetStatusCode(WebClient client, out string statusDescription)
        {
            // WebClient does not expose the status of the last response, so it is read through
            // reflection from a non-public field (m_WebResponse on .NET Framework, _webResponse on
            // Mono). If the field is absent or is not an HttpWebResponse, this returns 0 with a null
            // description.
            FieldInfo responseField = client.GetType().GetField("m_WebResponse", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? client.GetType().GetField("_webResponse", BindingFlags.Instance | BindingFlags.NonPublic);
            if (responseField != null)
            {
                if (responseField.GetValue(client) is HttpWebResponse response)
                {
                    statusDescription = response.StatusDescription;
                    return (int)response.StatusCode;
                }
            }

            statusDescription = null;
            return 0;
        }

        private string GetRequestId<ResponseFormat>(WebHeaderCollection headers)
        {
            // This placeholder is kept only when headers is null. Get returns null for a missing
            // header, so a response without the request-id header yields null.
            string requestId = "Request id unknown";
            if (headers != null)
            {
                try
                {
                    requestId = headers.Get(KTMessage<ResponseFormat>.HeaderXRequestId);
                }
                catch (Exception) { }
            }
            return requestId;
        }
       
        private string GetWwwAuthenticate<ResponseFormat>(WebHeaderCollection headers)
        {
            // As with GetRequestId, the empty default survives only when headers is null, and a
            // missing header gives null.
            string wwwAuthenticate = "";
            if (headers != null)
            {
                try
                {
                    wwwAuthenticate = headers.Get(KTMessage<ResponseFormat>.HeaderWwwAuthenticate);
                }
                catch (Exception) { }
            }
            return wwwAuthenticate;
        }
    }
}
