/*
 * Declares generic HTTP calls whose request and response content types are chosen per call.
 * Sending and content requests are asynchronous; the redirect lookup and the proxy query are not.
 */
using System.Net;
using System.Threading.Tasks;
using BradaRel.webservice.messages;

namespace BradaRel.webservice
{
    /// <summary>
    /// Sends messages over HTTP as XML.
    /// </summary>
    public interface IWebService
    {
        Task<IMessage<ResponseFormat>> SendHttpRequestAsync<RequestFormat, ResponseFormat>(string url, IMessage<RequestFormat> request, string requestType, bool setProxy = true);

        /// <summary>
        /// Takes the concrete KTMessage, not IMessage.
        /// </summary>
        string GetRedirectLocation<RequestFormat>(string url, KTMessage<RequestFormat> requestMessage);

        IWebProxy GetConfiguredProxy();

        Task<IMessage<ResponseType>> contentRequestAsync<RequestType, ResponseType>(string baseURL, IMessage<RequestType> request, string command, string webRequestType, params string[] parameters);
    }
}
