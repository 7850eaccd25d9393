/*
 * The labels of one text type, or a fault. The root holds exactly one of the two elements, and
 * Item takes the matching runtime type, so readers test its type before casting it.
 */
using System;
using System.Xml.Serialization;

namespace BradaRel.model.meetlat.xml.LabelsResponse {

    /// <summary>
    /// Response of GET text-types/{id}/labels: the labels of a text type, or a fault.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    [XmlRoot(Namespace = "http://www.gridline.nl/1.0/meetlat/api", IsNullable = false)]
    public partial class labelsResponse {

        /// <summary>
        /// The element name chooses the type when reading: a labels element gives
        /// labelsResponseLabels and a fault element gives labelsResponseFault; when writing, the
        /// type of Item chooses the name.
        /// </summary>
        [XmlElement("fault", typeof(labelsResponseFault))]
        [XmlElement("labels", typeof(labelsResponseLabels))]
        public object Item { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class labelsResponseLabels {

        /// <summary>
        /// The label elements repeat directly under labels with no wrapper; if there are none, the
        /// array stays null rather than empty.
        /// </summary>
        [XmlElement("label")]
        public labelsResponseLabelsLabel[] label { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class labelsResponseLabelsLabel {

        /// <summary>
        /// For example, &lt;label id="x"&gt;Name&lt;/label&gt; gives id "x" and Value "Name".
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class labelsResponseFault {

        /// <summary>
        /// The fault's text, read from a child element named message.
        /// </summary>
        public string message { get; set; }
    }
}
