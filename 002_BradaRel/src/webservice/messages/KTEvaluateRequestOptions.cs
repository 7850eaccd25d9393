/*
 * Carries credentials, session and check settings for one evaluate request. KTEvaluateRequest puts
 * UserName, Password and SessionId into headers and calls getRequestOptions for the request
 * section of the XML body.
 */
using BradaRel.model.xml.OfficeCheckDocumentRequest;

namespace BradaRel.webservice.messages
{
    public class KTEvaluateRequestOptions
    {
        public KTEvaluateRequestOptions(string userName, string password, string clientId, string sessionId,
            string desiredLanguageLevel, string desiredCheck)
        {
            this.UserName = userName;
            this.Password = password;
            this.ClientId = clientId;
            this.SessionId = sessionId;
            this.DesiredLanguageLevel = desiredLanguageLevel;
            this.DesiredCheck = desiredCheck;
        }

        public string UserName
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public string ClientId
        {
            get;
            set;
        }

        public string SessionId
        {
            get;
            set;
        }

        public string DesiredLanguageLevel
        {
            get;
            set;
        }

        public string DesiredCheck
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new request section on each call from ClientId, UserName, DesiredLanguageLevel
        /// and DesiredCheck. Password and SessionId are left out here; they travel only in headers.
        /// </summary>
        public msdocumentrequestRequest getRequestOptions()
        {
            return new msdocumentrequestRequest()
            {
                clientId = this.ClientId,
                username = this.UserName,
                desiredLanguageLevel = this.DesiredLanguageLevel,
                desiredCheck = this.DesiredCheck
            };
        }
    }
}
