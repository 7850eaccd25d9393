/*
 * Builds a tokensToken whose id and Value are taken directly from the two arguments.
 */
using BradaRel.model.xml.OfficeCheckDocumentRequest;

namespace BradaRel.webservice.messages
{
    internal static class RequestTokenFactory
    {
        public static tokensToken Create(string id, string value)
        {
            return new tokensToken()
            {
                id = id,
                Value = value
            };
        }
    }
}
