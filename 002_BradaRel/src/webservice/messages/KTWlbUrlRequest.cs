namespace BradaRel.webservice.messages
{
    /// <summary>
    /// Request for the URL to the WLB Login page
    /// </summary>
    public class KTWlbUrlRequest : KTGetRequest
    {
        /// <summary>
        /// Create a new KTWlbUrlRequest instance
        /// </summary>
        /// <param name="user">the WLB user</param>
        /// <param name="password">the WLB password</param>
        public KTWlbUrlRequest(string user, string password) : base(user, password)
        {
        }
    }
}
