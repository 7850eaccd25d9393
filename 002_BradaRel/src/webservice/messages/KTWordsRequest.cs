/*
 * A GET request that adds the session id under HeaderXSession, alongside the user credentials.
 */
namespace BradaRel.webservice.messages
{
    public class KTWordsRequest : KTGetRequest
    {
        public KTWordsRequest(string user, string password, string sessionId) : base(user, password)
        {
            AddHeaderValue(HeaderXSession, sessionId);
        }
    }
}
