/*
 * Runs connectivity checks through a freshly built web service whose proxy type and
 * default-credential flag come from the caller, and reduces each outcome to a three-valued
 * Tristate plus optional text. CheckInternetConnectionAsync probes three public sites at once. The
 * two Check*ConnectionWith*Async methods go through KTWebServiceProxy to reach the configured
 * server, with or without a username and password. CheckIPAddressAsync first makes a plain HTTP
 * probe of the connection-check endpoint and only then asks the server whether the caller's
 * address is whitelisted. Failures come back as False or Maybe, with a message or an error-code
 * string, rather than as exceptions.
 */
using BradaRel.config;
using BradaRel.webservice;
using BradaRel.webservice.messages;
using BradaRel.webservice.tokens;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace BradaRel.diagnostics
{
    public static class CheckServerConnection
    {
        /// <summary>
        /// Error codes returned as Item2 of CheckIPAddressAsync: ServerError for a status from 500
        /// up to but not including 599, ConnectionTimeOut when the probe got no HTTP response at
        /// all, and RequestTimeOut when it got any other status.
        /// </summary>
        public static readonly string ServerError = "error";
        public static readonly string ConnectionTimeOut = "connection";
        public static readonly string RequestTimeOut = "request";

        /// <summary>
        /// Maybe marks a mixed or inconclusive result, such as some but not all probes succeeding,
        /// a status outside 2xx and 5xx, or an exception inside CheckIPAddressAsync.
        /// </summary>
        public enum Tristate : byte { False, True, Maybe };
        #region webservice connection tests

        /// <summary>
        /// Each check builds its own service with the proxy type and credential flag passed in, so
        /// the settings under test are set on that instance alone.
        /// </summary>
        private static KTWebService createKTWebserviceWithProxy(string proxy, bool useDefaultCredentials)
        {
            KTWebService.EnsureTlsVersion();
            KTWebService webservice = new KTWebService();
            ProxyConfiguration proxyConfig = new ProxyConfiguration();
            proxyConfig.ProxyType = proxy;
            proxyConfig.UseDefaultCredentials = useDefaultCredentials;
            webservice.OverrideProxyConfiguration(proxyConfig);
            return webservice;
        }

        public static async Task<Tristate> CheckInternetConnectionAsync(string proxy, bool useDefaultCredentials)
        {
            // A null or empty proxy type returns False without making any request.
            if (!String.IsNullOrEmpty(proxy))
            {
                try

                {
                    IWebService webservice = createKTWebserviceWithProxy(proxy, useDefaultCredentials);
                    // All three requests are started before anything is awaited, so they run
                    // concurrently.
                    Task<Tuple<bool, Exception>> checkMicrosoft = ((KTWebService) webservice).CanConnectToUrlHttpAsync(new Uri("http://www.google.com", UriKind.Absolute));
                    Task<Tuple<bool, Exception>> checkBaidu = ((KTWebService) webservice).CanConnectToUrlHttpAsync(new Uri("http://www.microsoft.com", UriKind.Absolute));
                    Task<Tuple<bool, Exception>> checkNu = ((KTWebService) webservice).CanConnectToUrlHttpAsync(new Uri("http://www.nu.nl", UriKind.Absolute));

                    var taskList = new List<Task<Tuple<bool, Exception>>> { checkMicrosoft, checkBaidu, checkNu };

                    // WhenAll keeps the order of taskList; only the success flag of each result is
                    // kept, and any exception carried in Item2 is dropped.
                    var values = (await Task.WhenAll(taskList)).ToList().ConvertAll( item => item.Item1 );

                    // No successes gives False, all successes gives True, and a mix gives Maybe;
                    // for example, flags true, false, true give Maybe.
                    return 
                        values.All( r => !r ) ? Tristate.False : 
                        values.Any( r => !r ) ? Tristate.Maybe : Tristate.True;
                }
                catch (Exception)
                {
                    // ignore it
                    return Tristate.False;
                }
            }
            return Tristate.False;
        }

        /// <summary>
        /// Item2 is null when the request completed, whether or not a configuration came back, and
        /// carries a message when settings were missing or an exception was caught.
        /// </summary>
        public static async Task<Tuple<Tristate, string>> CheckConnectionWithCredentialsAsync(string baseUrl, string proxy, bool useDefaultCredentials, string username, string password, IAzureTokenService tokenService = null)
        {
            // All four values must be non-empty, the proxy type included; otherwise no request is
            // made.
            if (!String.IsNullOrEmpty(baseUrl) && !String.IsNullOrEmpty(proxy) && !String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
            {
                try
                {
                    KTConfigRequest request = new KTConfigRequest(username, password);
                    KTWebService webservice = createKTWebserviceWithProxy(proxy, useDefaultCredentials);
                    KTWebServiceProxy webServiceCaller = new KTWebServiceProxy(webservice, baseUrl, tokenService);
                    // Success means the configuration request with these credentials returned a
                    // non-null response; the tokenService, when given, is handed to the proxy
                    // along with the base URL.
                    return Tuple.Create((await webServiceCaller.GetConfigurationAsync(request) != null) ? Tristate.True : Tristate.False, (String) null);
                }
                catch (Exception ex)
                {
                    // The message names this method, the base URL, proxy type and username, and
                    // appends the full exception text; the password is left out.
                    return Tuple.Create(Tristate.False, String.Format("Something went wrong during {0} {1}, {2}, {3}: {4}", "CheckConnectionWithCredentialsAsync", baseUrl, proxy, username, ex.ToString()));

                }
            }
            else
            {
                return Tuple.Create(Tristate.False, String.Format("Missing some configuration settings."));
            }

        }

        /// <summary>
        /// Returns the state, the client address the server reported, and an exception message;
        /// both strings start empty and stay empty unless set below.
        /// </summary>
        public static async Task<Tuple<Tristate, string, string>> CheckConnectionWithoutCredentialsAsync(string baseUrl, string proxy, bool useDefaultCredentials, IAzureTokenService tokenService = null)
        {
            string exceptionMessage = String.Empty;
            string externalIP = String.Empty;
            // Needs both base URL and proxy type; otherwise it falls through to False with empty
            // strings.
            if (!String.IsNullOrEmpty(baseUrl) && !String.IsNullOrEmpty(proxy))
            {
                try
                {
                    ConnectionCheckRequest request = new ConnectionCheckRequest();
                    KTWebService webservice = createKTWebserviceWithProxy(proxy, useDefaultCredentials);
                    KTWebServiceProxy webserviceCaller = new KTWebServiceProxy(webservice, baseUrl, tokenService);
                    var connectionResponse = (await webserviceCaller.CheckConnectionToServerAsync(request));

                    // A null tuple, or a null response inside it, counts as False.
                    if (connectionResponse?.Item1 != null)
                    {
                        ConnectionCheckResponse response = connectionResponse.Item1;
                        int statusCode = response.GetStatusCode();
                        // The reported client address is captured before the status is judged, so
                        // it is returned with False and Maybe as well.
                        if (response.GetContent() != null && !String.IsNullOrEmpty((response.GetContent().clientIp)))
                        {
                            externalIP = response.GetContent().clientIp;
                        }
                        // Status 204 gives True, 503 gives False, and 404 or 302 fall through to
                        // Maybe.
                        if (200 <= statusCode && statusCode < 300)
                        {
                            return Tuple.Create(Tristate.True, externalIP, exceptionMessage);
                        }
                        else if (500 <= statusCode && statusCode < 600)
                        {
                            return Tuple.Create(Tristate.False, externalIP, exceptionMessage);
                        }
                        return Tuple.Create(Tristate.Maybe, externalIP, exceptionMessage);
                    }
                    else
                    {
                        return Tuple.Create(Tristate.False, externalIP, exceptionMessage);
                    }

                }
                catch (Exception ex)
                {
                    // The exception does not return here; control falls to the final return, which
                    // gives False with this message.
                    exceptionMessage = String.Format("Something went wrong during {0} {1}, {2}: {3}", "CheckConnectionWithoutCredentialsAsync", baseUrl, proxy, ex.ToString());
                }
            }
            return Tuple.Create(Tristate.False, externalIP, exceptionMessage);
        }

        /// <summary>
        /// Tuple order differs from the other checks: Item2 is an error code or null, and Item3 is
        /// the client address.
        /// </summary>
        public static async Task<Tuple<Tristate, string, string>> CheckIPAddressAsync(string baseUrl, string proxy, bool useDefaultCredentials)
        {
            if (!String.IsNullOrEmpty(baseUrl) && !String.IsNullOrEmpty(proxy))
            {
                try
                {
                    ConnectionCheckRequest request = new ConnectionCheckRequest();
                    KTWebService webservice = createKTWebserviceWithProxy(proxy, useDefaultCredentials);
                    // Unlike the other server checks, no token service is passed to the proxy.
                    KTWebServiceProxy webserviceCaller = new KTWebServiceProxy(webservice, baseUrl);

                    // Initial test on http to see if endpoint is alive; ie 500. 404, 200
                    // This is done first because the EPO verification is harder to unpack
                    Exception webEx = (await webservice.CanConnectToUrlHttpAsync(new Uri(baseUrl + KTWebServiceProxy._ConnectionCheckCommand)))?.Item2;
                    // Assigned again before each comparison that reads it; 200 is only an initial
                    // value.
                    int statusCode = 200;

                    // A null Item2 means the plain probe raised no exception, and only then is the
                    // full connection check attempted.
                    if (webEx == null)
                    {

                        // This should only happen if the endpoint is reponding on this test

                        var connectionResponse = (await webserviceCaller.CheckConnectionToServerAsync(request));
                        // When the connection check gives no response, webEx is still null, so the
                        // WebException branch below is skipped and the final Maybe is returned.
                        if (connectionResponse?.Item1 != null)
                        {
                            ConnectionCheckResponse response = connectionResponse.Item1;
                            statusCode = response.GetStatusCode();

                            string externalIP = String.Empty;
                            if (response.GetContent() != null && !String.IsNullOrEmpty(response.GetContent().clientIp))
                            {
                                externalIP = response.GetContent().clientIp;
                            }

                            // Any non-empty ipInWhitelist value counts as whitelisted; it is
                            // checked before the status code, so it wins even over a server-error
                            // status.
                            if (response.GetContent() != null && !String.IsNullOrEmpty(response.GetContent().ipInWhitelist))
                            {
                                return Tuple.Create(Tristate.True, (string) null, externalIP);
                            }
                            else if (statusCode >= 500 && statusCode < 599)
                            {
                                // A server-error status is reported with the ServerError code, and
                                // the client address is dropped.
                                return Tuple.Create(Tristate.False, CheckServerConnection.ServerError, String.Empty);
                            }
                            else
                            {
                                // Any other status means the server was reached but the address is
                                // not whitelisted; the client address is still returned.
                                return Tuple.Create(Tristate.False, (string) null, externalIP);
                            }
                        }
                    }

                    // We only get here when the CanConnectToUrlHttpAsync or CheckConnectionToServerAsync failed
                    if(webEx is WebException wwex)
                    {
                        // A WebException carrying an HTTP response means the server answered, and
                        // its status picks between ServerError and RequestTimeOut.
                        if (wwex.Response is HttpWebResponse response)
                        {
                            statusCode = (int) response.StatusCode;
                            if (statusCode >= 500 && statusCode < 599)
                            {
                                return Tuple.Create(Tristate.False, CheckServerConnection.ServerError, String.Empty);
                            }
                            else
                            {
                                return Tuple.Create(Tristate.False, CheckServerConnection.RequestTimeOut, String.Empty);
                            }
                        }
                        else
                        {
                            // A WebException without a response, such as a failed connect, gives
                            // ConnectionTimeOut.
                            return Tuple.Create(Tristate.False, CheckServerConnection.ConnectionTimeOut, String.Empty);
                        }
                    }

                }
                catch (Exception)
                {
                    // ignore it
                    return Tuple.Create(Tristate.Maybe, (string) null, String.Empty);
                }
            }
            // Reached when the base URL or proxy type is empty, when the probe failed with an
            // exception that is not a WebException, or when the connection check returned nothing.
            return Tuple.Create(Tristate.Maybe, (string) null, String.Empty);
        }

        #endregion
    } // class CheckServerConnection
}
