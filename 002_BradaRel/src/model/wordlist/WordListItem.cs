using System.ComponentModel;
using BradaRel.controllers;
using BradaRel.model.xml.KTWlbWord;

namespace BradaRel.model.wordlist
{
    /// <summary>
    /// One word of the personal word list, shown as a row of the word list grid: the browsable
    /// properties are its columns, in this order.
    /// </summary>
    public class WordListItem
    {
        public WordListItem(word w)
        {
            Word = w.name;
            Alternatives = w.alternatives == null ? string.Empty : string.Join(", ", w.alternatives);
            // The sub category is the annotation type; the grid shows its display name.
            AnnotationType = w.subCategory;
            Category = string.IsNullOrEmpty(w.subCategory)
                ? w.mainCategory
                : KTConfigController.GetConfiguration()?.GetDisplayNameFromAnnotationType(w.subCategory) ?? w.subCategory;
            WordId = w.id;
        }

        public string Word { get; private set; }

        public string Alternatives { get; private set; }

        public string Category { get; private set; }

        [Browsable(false)]
        public long WordId { get; private set; }

        [Browsable(false)]
        public string AnnotationType { get; private set; }
    }
}
