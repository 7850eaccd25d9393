using System.Collections.Generic;

namespace BradaRel.webservice
{
    /// <summary>
    /// A web service message: typed content, status code and headers.
    /// </summary>
    public interface IMessage<Format>
    {
        Format GetContent();
        void SetContent(Format content);

        bool HasStatusCode();
        int GetStatusCode();
        void SetStatusCode(int code, bool isValid = true);
        bool IsValidStatus();

        void AddHeaderValue(string name, string value);
        string GetHeaderValue(string name);
        Dictionary<string, string> GetHeaderValues();

        string GetRequestId();
        void SetRequestId(string value);

        string GetWwwAuthenticate();
        void SetWwwAuthenticate(string value);

        void SetToken(string token);
    }
}
