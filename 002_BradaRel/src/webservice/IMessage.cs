using System.Collections.Generic;

namespace BradaRel.webservice
{
    /// <summary>
    /// A web service message: typed content, status code and headers.
    /// </summary>
    public interface IMessage<Format>
    {
        Format GetContent();

        int GetStatusCode();
        void SetStatusCode(int code, bool isValid = true);
        bool IsValidStatus();

        Dictionary<string, string> GetHeaderValues();

        string GetRequestId();
        void SetRequestId(string value);

        string GetWwwAuthenticate();
        void SetWwwAuthenticate(string value);

        void SetToken(string token);
    }
}
