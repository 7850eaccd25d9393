using System.Threading.Tasks;

namespace BradaRel.webservice.tokens
{
    /// <summary>
    /// Supplies Azure AD access tokens for the web service calls.
    /// </summary>
    public interface IAzureTokenService
    {
        Task<string> GetTokenAsync();

        Task<string> GetAccountType(bool trySilentOnly = false);

        Task<bool> SignOut();
    }
}
