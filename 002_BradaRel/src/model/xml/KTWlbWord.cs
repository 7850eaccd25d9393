using System;
using System.Xml.Serialization;

namespace BradaRel.model.xml.KTWlbWord
{
    /// <summary>
    /// A word of the personal word list: body of POST words, item of GET words.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("word", IsNullable = false)]
    public partial class word
    {
        public long id { get; set; }

        [XmlIgnore]
        public bool idSpecified { get; set; }

        public string name { get; set; }

        public string wordInText { get; set; }

        public bool isAllowed { get; set; }

        [XmlIgnore]
        public bool isAllowedSpecified { get; set; }

        public string mainCategory { get; set; }

        public string subCategory { get; set; }

        [XmlArrayItem("alternative", IsNullable = false)]
        public string[] alternatives { get; set; }

        public string description { get; set; }
    }
}
