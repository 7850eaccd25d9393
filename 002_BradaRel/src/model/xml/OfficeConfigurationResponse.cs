/*
 * Server configuration: the word list URL, display and behaviour switches, the default language
 * level, the meetlat URL, and the annotation categories and types. Boolean elements that may be
 * missing each have an XmlIgnore Specified partner, which XmlSerializer sets to true only when the
 * element was present.
 */
using System;
using System.Xml.Serialization;

// In BradaRel, not BradaRel.model.xml: KTConfigController (BradaRel.controllers) and
// KTConfigResponse (BradaRel.webservice.messages) name it without a using.
namespace BradaRel.OfficeConfigurationResponse
{
    /// <summary>
    /// Response of GET configuration: the settings and annotation types the server sets.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("configuration", IsNullable = false)]
    public partial class configuration
    {
        public string wordlistURL { get; set; }

        /// <summary>
        /// Read as a required boolean: if it is absent, it stays false, and there is no Specified
        /// flag to tell that apart from an explicit false.
        /// </summary>
        public bool markAfterEvaluation { get; set; }

        public string languageLevelColors { get; set; }

        public bool elearningEnabled { get; set; }

        /// <summary>
        /// False means the elearningEnabled element was absent, so the false value of
        /// elearningEnabled comes from no element rather than from the server; when the object is
        /// serialized, elearningEnabled is written only if this is true.
        /// </summary>
        [XmlIgnore]
        public bool elearningEnabledSpecified { get; set; }

        public bool showAwarenessNotification { get; set; }

        /// <summary>
        /// Works the same way for showAwarenessNotification: false means the element was absent.
        /// </summary>
        [XmlIgnore]
        public bool showAwarenessNotificationSpecified { get; set; }

        public bool keepPanelOpen { get; set; }

        /// <summary>
        /// Works the same way for keepPanelOpen.
        /// </summary>
        [XmlIgnore]
        public bool keepPanelOpenSpecified { get; set; }

        public string defaultLangLevel { get; set; }

        /// <summary>
        /// If the meetlatURL element is absent, this stays null, so the enabled flag can only be
        /// read when the element is there.
        /// </summary>
        public configurationMeetlatURL meetlatURL { get; set; }

        /// <summary>
        /// The categories come in an annotationCategories wrapper, with one annotationCategory
        /// element per entry.
        /// </summary>
        [XmlArrayItem("annotationCategory", IsNullable = false)]
        public annotationCategoriesAnnotationCategory[] annotationCategories { get; set; }

        /// <summary>
        /// The types come in an annotationTypes wrapper, with one annotationType element per entry.
        /// </summary>
        [XmlArrayItem("annotationType", IsNullable = false)]
        public annotationType[] annotationTypes { get; set; }
    }

    /// <summary>
    /// &lt;meetlatURL enabled="true"&gt;url&lt;/meetlatURL&gt;
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class configurationMeetlatURL
    {
        /// <summary>
        /// An attribute on the meetlatURL element, with the URL itself as the element text.
        /// </summary>
        [XmlAttribute]
        public bool enabled { get; set; }

        /// <summary>
        /// This is true only when the enabled attribute was present; otherwise enabled stays false.
        /// </summary>
        [XmlIgnore]
        public bool enabledSpecified { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class annotationCategoriesAnnotationCategory
    {
        /// <summary>
        /// Unlike most ids here, this is a child element rather than an attribute.
        /// </summary>
        public string id { get; set; }

        public string display { get; set; }

        public string wordCategory { get; set; }
    }

    [Serializable]
    public partial class annotationType
    {
        /// <summary>
        /// A child element naming the annotation type; annotations in the document response carry a
        /// type name in annotationType.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// This refers to an annotation category by its id.
        /// </summary>
        public string annotationCategory { get; set; }

        public annotationTypeDisplay display { get; set; }

        public bool removableWordCategory { get; set; }

        public bool addableWordCategory { get; set; }

        public bool hasAlternatives { get; set; }

        public bool selectOnNext { get; set; }

        public bool hasDescription { get; set; }

        public string wordCategory { get; set; }
    }

    /// <summary>
    /// How an annotation type is shown. The two orders are integers as text.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class annotationTypeDisplay
    {
        public string color { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public string markType { get; set; }

        /// <summary>
        /// Parse this before sorting: compared as strings, "10" would sort before "9".
        /// </summary>
        public string displayOrder { get; set; }

        public string markingOrder { get; set; }
    }
}
