using System;
using System.Xml.Serialization;

namespace BradaRel.model.xml.ConnectionCheckResponse
{
    /// <summary>
    /// Response of GET connection-check: the client address as the server sees it.
    /// </summary>
    [Serializable]
    [XmlRoot("connection-check", IsNullable = false)]
    public partial class connectioncheckType
    {
        public string clientIp { get; set; }

        /// <summary>
        /// Any non-empty value means the address is whitelisted.
        /// </summary>
        public string ipInWhitelist { get; set; }
    }
}
