/*
 * Supplies MSAL with an HttpClient routed through a given proxy. The client is static and built
 * only by the first constructor call; later instances reuse it and ignore their own proxy
 * argument.
 */
using System.Net;
using System.Net.Http;
using Microsoft.Identity.Client;

namespace BradaRel.webservice.tokens
{
    public class HttpClientWithProxyFactory : IMsalHttpClientFactory
    {
        private static HttpClient s_httpClient;

        public HttpClientWithProxyFactory(IWebProxy proxy)
        {
            if (s_httpClient == null)
            {
                HttpClientHandler httpClientHandler = new HttpClientHandler
                {
                    Proxy = proxy,
                    UseProxy = true
                };
  
                // Set up http client
                s_httpClient = new HttpClient(httpClientHandler);
            }
        }

        public HttpClient GetHttpClient()
        {
            return s_httpClient;
        }
    }
}
