/*
 * The text type of a stored measuring, as <textType id="x">text</textType>.
 */
namespace BradaRel.model.meetlat.xml.DocumentDataGetResponse {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class documentDataGetResponseDocumentDataTextType {

        /// <summary>
        /// MeetlatDocumentData keeps only this id, as DocumentType.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The display text is not read there.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
