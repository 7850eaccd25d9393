/*
 * XML shape of one stored measuring inside documentDataGetResponse. The MeetlatDocumentData
 * constructor turns it into the model: it keeps textType and label by id only, and it reads
 * answers and score only when they are present.
 */
namespace BradaRel.model.meetlat.xml.DocumentDataGetResponse {
    using System.Xml.Serialization;

    /// <summary>
    /// The stored data of one measuring; id is assigned by the server.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class documentDataGetResponseDocumentData {

        /// <summary>
        /// This is an attribute of the documentData element, not a child element, and it becomes
        /// MeetlatDataId.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        public documentDataGetResponseDocumentDataTextType textType { get; set; }

        public documentDataGetResponseDocumentDataLabel label { get; set; }

        /// <summary>
        /// The answers sit inside an answers wrapper, one answer element each; an absent wrapper
        /// leaves this null, which the constructor checks.
        /// </summary>
        [XmlArrayItem("answer", IsNullable = false)]
        public documentDataGetResponseDocumentDataAnswer[] answers { get; set; }

        /// <summary>
        /// When this is absent, Score stays 0 and both result collections stay empty.
        /// </summary>
        public documentDataGetResponseDocumentDataScore score { get; set; }
    }
}
