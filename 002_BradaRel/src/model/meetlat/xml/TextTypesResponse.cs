/*
 * The text types a measuring can use, or a fault; Item holds textTypesResponseTextTypes or
 * textTypesResponseFault, depending on which element the root contains.
 */
using System;
using System.Xml.Serialization;

namespace BradaRel.model.meetlat.xml.TextTypesResponse {

    /// <summary>
    /// Response of GET text-types: the text types, or a fault.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    [XmlRoot(Namespace = "http://www.gridline.nl/1.0/meetlat/api", IsNullable = false)]
    public partial class textTypesResponse {

        /// <summary>
        /// The element name decides Item's type: textTypes or fault.
        /// </summary>
        [XmlElement("fault", typeof(textTypesResponseFault))]
        [XmlElement("textTypes", typeof(textTypesResponseTextTypes))]
        public object Item { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class textTypesResponseTextTypes {

        /// <summary>
        /// The textType elements repeat directly, with no wrapper; if there are none, the array
        /// stays null.
        /// </summary>
        [XmlElement("textType")]
        public textTypesResponseTextTypesTextType[] textType { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class textTypesResponseTextTypesTextType {

        /// <summary>
        /// The id that questions and labels requests are made for and that saved document data
        /// refers to.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// The display name, taken from the element text.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class textTypesResponseFault {

        /// <summary>
        /// The fault's text, from a message child element.
        /// </summary>
        public string message { get; set; }
    }
}
