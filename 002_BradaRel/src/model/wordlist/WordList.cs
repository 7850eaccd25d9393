using System;
using System.Collections.Generic;
using System.Linq;
using BradaRel.model.xml.KTWlbWord;
using BradaRel.model.xml.OfficeWordsResponse;

namespace BradaRel.model.wordlist
{
    /// <summary>
    /// The user's personal word list as the web service returns it, sorted by word.
    /// </summary>
    public class WordList
    {
        public WordList()
        {
            Words = new List<WordListItem>();
        }

        /// <summary>
        /// A response without words gives an empty list.
        /// </summary>
        public WordList(words content)
        {
            Words = (content?.word ?? new word[0])
                .Select(w => new WordListItem(w))
                .OrderBy(i => i.Word, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        public List<WordListItem> Words { get; private set; }
    }
}
