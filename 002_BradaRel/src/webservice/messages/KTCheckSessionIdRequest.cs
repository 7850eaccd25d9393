/*
 * GET request that passes the session id both as the session header and as its only parameter, and
 * adds an Origin header.
 */
namespace BradaRel.webservice.messages
{
    public class KTCheckSessionIdRequest : KTGetRequest
    {
        public KTCheckSessionIdRequest(string user, string password, string sessionId) : 
            base(user, password, sessionId, sessionId)
        {
            this.AddHeaderValue("Origin", "https://localhost/");
        }
    }
}
