/*
 * The questions of one text type, or a fault. Each question element becomes a MeetlatQuestion
 * through its service constructor; the text type id is passed in alongside, because the question
 * element does not carry it. Possible answers end up in a SortedList keyed by their order
 * attribute.
 */
using System;
using System.Xml.Serialization;

namespace BradaRel.model.meetlat.xml.QuestionsResponse {

    /// <summary>
    /// Response of GET text-types/{id}/questions: the questions, or a fault.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    [XmlRoot(Namespace = "http://www.gridline.nl/1.0/meetlat/api", IsNullable = false)]
    public partial class questionsResponse {

        /// <summary>
        /// Item is either questionsResponseQuestions or questionsResponseFault, depending on which
        /// element the root contains.
        /// </summary>
        [XmlElement("fault", typeof(questionsResponseFault))]
        [XmlElement("questions", typeof(questionsResponseQuestions))]
        public object Item { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class questionsResponseQuestions {

        /// <summary>
        /// The question elements repeat with no wrapper; if there are none, the array stays null.
        /// </summary>
        [XmlElement("question")]
        public questionsResponseQuestionsQuestion[] question { get; set; }
    }

    /// <summary>
    /// One question; ktCategories are the annotation types shown with it.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class questionsResponseQuestionsQuestion {

        /// <summary>
        /// Becomes MeetlatQuestion.Id, and stored answers are matched on it. A missing id leaves
        /// null, and such a question is skipped when answers are merged.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }

        public string category { get; set; }

        public string measuringPoint { get; set; }

        public string text { get; set; }

        /// <summary>
        /// Read as an integer element: if it is absent, the weight is 0, while text that is not an
        /// integer makes deserialization throw. The positional MeetlatQuestion constructor instead
        /// turns such text into 0.
        /// </summary>
        public int weight { get; set; }

        public string area { get; set; }

        public string parts { get; set; }

        /// <summary>
        /// If this is absent, it stays false.
        /// </summary>
        public bool useKTOnly { get; set; }

        /// <summary>
        /// Copied into a List by MeetlatQuestion; when it is absent, the question keeps its empty
        /// list.
        /// </summary>
        [XmlArrayItem("ktCategory", IsNullable = false)]
        public string[] ktCategories { get; set; }

        /// <summary>
        /// Each entry becomes a PossibleMeetlatAnswer, with this element's text as Text and its id
        /// as Value, not KT-recommended and not KT-only.
        /// </summary>
        [XmlArrayItem("possibleAnswer", IsNullable = false)]
        public questionsResponseQuestionsQuestionPossibleAnswer[] possibleAnswers { get; set; }
    }

    /// <summary>
    /// &lt;possibleAnswer id="Ja" order="1"&gt;Ja&lt;/possibleAnswer&gt;
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class questionsResponseQuestionsQuestionPossibleAnswer {

        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// Used as the SortedList key, so orders 2 then 1 display as 1, 2. Two answers with the
        /// same order make SortedList.Add throw.
        /// </summary>
        [XmlAttribute]
        public int order { get; set; }

        /// <summary>
        /// The answer text the user sees.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.gridline.nl/1.0/meetlat/api")]
    public partial class questionsResponseFault {

        /// <summary>
        /// The fault's text, read from a message element.
        /// </summary>
        public string message { get; set; }
    }
}
