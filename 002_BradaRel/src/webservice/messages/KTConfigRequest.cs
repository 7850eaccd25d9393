/*
 * GET request with credentials only: it has no session header and no parameters.
 */
namespace BradaRel.webservice.messages
{
    public class KTConfigRequest : KTGetRequest
    {
        public KTConfigRequest(string user, string password) : 
            base(user, password)
        {
        }
    }
}
