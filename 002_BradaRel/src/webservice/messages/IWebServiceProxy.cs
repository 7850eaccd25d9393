using System.Net;
using System.Threading.Tasks;

namespace BradaRel.webservice.messages
{
    /// <summary>
    /// The calls of the spell-check web service. In this namespace so that every user sees it.
    /// </summary>
    public interface IWebServiceProxy
    {
        Task<KTEvaluateResponse> EvaluateDocumentAsync(KTEvaluateRequest request);

        Task<KTConfigResponse> GetConfigurationAsync(KTConfigRequest configRequest = null);

        Task<KTWordsResponse> GetWordsAsync(KTWordsRequest request);

        Task<bool> WordAsync(KTAddRemoveWordRequest request);

        Task<bool> DeleteWordAsync(KTDeleteWordRequest request);

        string GetELearningUrl(string path);

        IWebProxy GetConfiguredProxy();

        Task<bool> AzureSignOut();

        bool HasAzureToken();

        Task<bool> HasAzureAccountConnected(bool trySilentOnly = false);
    }
}
