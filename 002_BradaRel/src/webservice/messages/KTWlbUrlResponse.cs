using BradaRel.model.xml.OfficeWlbUrlResponse;
using System;

namespace BradaRel.webservice.messages
{
    /// <summary>
    /// Response to the WLB Login URL request
    /// </summary>
    public class KTWlbUrlResponse : KTMessage<wlburl>
    {
        /// <summary>
        /// Create a new KTWlbUrlResponse instance
        /// </summary>
        /// <param name="content">The response from the webservice</param>
        public KTWlbUrlResponse(wlburl content)
        {
            this.SetContent(content);
        }

        public Uri GetWlbUrl()
        {
            try
            {
                // Any missing, relative or malformed url is turned into null instead of an
                // exception, so callers must check for null.
                return new Uri(GetContent().url);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
