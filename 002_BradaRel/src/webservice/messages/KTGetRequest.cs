/*
 * Header-only request with string content: it sends Accept XML, basic auth, an optional session
 * header and the app version headers. Parameters keeps the extra values passed to the constructor.
 */
using System;
namespace BradaRel.webservice.messages
{
    public class KTGetRequest : KTMessage<String>
    {
        public string[] Parameters
        {
            get;
            set;
        }

        public KTGetRequest(string user, string password, string sessionId = null, params string[] parameters)
            : base()
        {
            this.Parameters = parameters;
            this.AddHeaderValue(KTMessage<String>.HeaderAccept, KTMessage<String>.HeaderContentXml);
            this.AddHeaderValue(KTMessage<String>.HeaderAuth, this.GetBasicHTTPAuthString(user, password));
            // A null session id adds no session header, which is how KTConfigRequest leaves it
            // out.
            if (sessionId != null)
            {
                this.AddHeaderValue(KTMessage<String>.HeaderXSession, sessionId);
            }
            this.SetApplicationVersionHeaders();
        }
    }
}
