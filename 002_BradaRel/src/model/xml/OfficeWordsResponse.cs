using System;
using System.Xml.Serialization;

namespace BradaRel.model.xml.OfficeWordsResponse
{
    /// <summary>
    /// Response of GET words: the personal word list.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot("words", IsNullable = false)]
    public partial class words
    {
        [XmlElement("word")]
        public KTWlbWord.word[] word { get; set; }
    }
}
