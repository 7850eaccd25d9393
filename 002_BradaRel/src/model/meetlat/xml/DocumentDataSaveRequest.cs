/*
 * XML body for saving a measuring: text type and label by id, plus one answer per question. Its
 * fields are the ones MeetlatDocumentData reads from a save request. Unlike the get response, it
 * has no id or score, so that model's id, score and results are filled in afterwards.
 */
using System;
using System.Xml.Serialization;

namespace BradaRel.model.meetlat.xml.DocumentDataSaveRequest {

    /// <summary>
    /// Body of POST document-data: text type, label and the answers given.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    [XmlRoot(Namespace = "http://www.gridline.nl/1.0/meetlat/api", IsNullable = false)]
    public partial class documentDataSaveRequest {

        /// <summary>
        /// This is the only child of the root, and the root's namespace applies to it.
        /// </summary>
        public documentDataSaveRequestDocumentData documentData { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class documentDataSaveRequestDocumentData {

        /// <summary>
        /// Only the id attribute is sent; no display text goes with it.
        /// </summary>
        public documentDataSaveRequestDocumentDataTextType textType { get; set; }

        public documentDataSaveRequestDocumentDataLabel label { get; set; }

        /// <summary>
        /// Written as an answers wrapper with one answer element per entry; because IsNullable is
        /// false, null entries are left out.
        /// </summary>
        [XmlArrayItem("answer", IsNullable = false)]
        public documentDataSaveRequestDocumentDataAnswer[] answers { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class documentDataSaveRequestDocumentDataTextType {

        [XmlAttribute]
        public string id { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class documentDataSaveRequestDocumentDataLabel {

        [XmlAttribute]
        public string id { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class documentDataSaveRequestDocumentDataAnswer {

        /// <summary>
        /// The stored answers are keyed by this value; questions whose Id matches it get their
        /// answer back in MergeAnswersIntoQuestions.
        /// </summary>
        [XmlAttribute]
        public string questionId { get; set; }

        /// <summary>
        /// This holds a possibleAnswer id from the questions response. MeetlatQuestion stores that
        /// id as PossibleMeetlatAnswer.Value, and the merge compares against Value.
        /// </summary>
        [XmlAttribute]
        public string possibleAnswerId { get; set; }
    }
}
