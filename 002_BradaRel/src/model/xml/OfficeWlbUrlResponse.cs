using System;
using System.Xml.Serialization;

namespace BradaRel.model.xml.OfficeWlbUrlResponse
{
    /// <summary>
    /// The login URL of the word list management site.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("wlburl", IsNullable = false)]
    public partial class wlburl
    {
        public string url { get; set; }
    }
}
