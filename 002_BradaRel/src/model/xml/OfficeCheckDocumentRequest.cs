/*
 * Request body holding a document's full text and its tokens. Each token carries an id attribute
 * with its text as content; annotations in the response point back to those ids through
 * positionReference.idReference.
 */
using System;
using System.Xml.Serialization;

namespace BradaRel.model.xml.OfficeCheckDocumentRequest
{
    /// <summary>
    /// Body of POST ms-document-request: the document text and its tokens.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("ms-document-request", IsNullable = false)]
    public partial class msdocumentrequest
    {
        public string id { get; set; }

        /// <summary>
        /// Client, user and the desired check and language level, sent as child elements.
        /// </summary>
        public msdocumentrequestRequest request { get; set; }

        public string content { get; set; }

        /// <summary>
        /// Written as a tokens wrapper with one token element each; because IsNullable is false,
        /// null entries are left out.
        /// </summary>
        [XmlArrayItem("token", IsNullable = false)]
        public tokensToken[] tokens { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class msdocumentrequestRequest
    {
        public string clientId { get; set; }

        public string username { get; set; }

        public string desiredLanguageLevel { get; set; }

        public string desiredCheck { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class tokensToken
    {
        /// <summary>
        /// This must be unique within the request, because annotations point back to it.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The token's text, as element content.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
