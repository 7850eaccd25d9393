/*
 * Holds a words reply. Each GetWords call builds a new WordList from that content.
 */
using BradaRel.model.wordlist;
using BradaRel.model.xml.OfficeWordsResponse;

namespace BradaRel.webservice.messages
{
    public class KTWordsResponse : KTMessage<words>
    {
        public KTWordsResponse(words response)
        {
            SetContent(response);
        }

        public WordList GetWords()
        {
            return new WordList(this.GetContent());
        }
    }
}
