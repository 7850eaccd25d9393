namespace BradaRel.model.meetlat.xml.DocumentDataGetResponse {
    using System.Xml.Serialization;

    /// <summary>
    /// Response of document-data (GET and POST): the stored document data, or a fault.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    [XmlRoot(Namespace = "http://www.gridline.nl/1.0/meetlat/api", IsNullable = false)]
    public partial class documentDataGetResponse {

        [XmlElement("documentData", typeof(documentDataGetResponseDocumentData))]
        [XmlElement("fault", typeof(documentDataGetResponseFault))]
        public object Item { get; set; }
    }
}
