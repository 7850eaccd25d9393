using System;
using System.Xml.Serialization;

namespace BradaRel.model.xml.OfficeCheckDocumentResponse
{
    /// <summary>
    /// Response of POST ms-document-request: the annotations, the assignments (level, problem
    /// sizes) and an optional e-learning module.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("ms-document-response", IsNullable = false)]
    public partial class msdocumentresponse
    {
        [XmlArrayItem("annotation", IsNullable = false)]
        public annotation[] annotations { get; set; }

        [XmlArrayItem("assignment", IsNullable = false)]
        public assignment[] assignments { get; set; }

        public msdocumentresponseElearning elearning { get; set; }
    }

    [Serializable]
    public partial class annotation
    {
        public string annotationType { get; set; }

        public string reason { get; set; }

        [XmlArrayItem("label", IsNullable = false)]
        public label[] labels { get; set; }

        [XmlArrayItem("positionReference", IsNullable = false)]
        public positionReference[] positionReferences { get; set; }
    }

    /// <summary>
    /// An alternative or comment of an annotation, or a value of an assignment.
    /// </summary>
    [Serializable]
    public partial class label
    {
        public string name { get; set; }

        public double score { get; set; }

        [XmlIgnore]
        public bool scoreSpecified { get; set; }

        public string order { get; set; }

        public bool comment { get; set; }
    }

    [Serializable]
    public partial class assignment
    {
        public string assignmentType { get; set; }

        [XmlArrayItem("label", IsNullable = false)]
        public label[] labels { get; set; }
    }

    /// <summary>
    /// A token of the request, by its id, that the annotation covers.
    /// </summary>
    [Serializable]
    public partial class positionReference
    {
        public string idReference { get; set; }

        public string text { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class msdocumentresponseElearning
    {
        public msdocumentresponseElearningElearningModule elearningModule { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class msdocumentresponseElearningElearningModule
    {
        public string title { get; set; }

        public string annotationType { get; set; }

        public string href { get; set; }
    }

    // The types below are only named by using-aliases (Annotation.cs, Label.cs, Labels.cs).

    [Serializable]
    public partial class annotationReason
    {
    }

    [Serializable]
    public partial class annotationType
    {
    }

    [Serializable]
    public partial class labelType
    {
    }

    [Serializable]
    public partial class officecheckdocumentresponse
    {
    }
}
