/*
 * Builds a request that carries one word entry: its name, text form, category, annotation type,
 * alternatives, description and allowed flag. The constructor fills the content first. It then
 * adds the XML content type and accept headers, basic auth built from the credentials, the session
 * id and the app and host version headers.
 */
using BradaRel.controllers;
using BradaRel.dialogs;
using BradaRel.exceptions;
using BradaRel.model.xml.KTWlbWord;
using BradaRel.util;

namespace BradaRel.webservice.messages
{
    public class KTAddRemoveWordRequest : KTMessage<model.xml.KTWlbWord.word>
    {
        public KTAddRemoveWordRequest(string word, string wordInText, bool isAllowed, string category, string annotationType,
            string[] alternatives, string username, string password, string sessionId,string description = "")
        {
            this.SetContent(this.createRequest(isAllowed, word, wordInText, category, annotationType, alternatives, description));
            this.AddHeaderValue(KTMessage<model.xml.KTWlbWord.word>.HeaderContentType, KTMessage<model.xml.KTWlbWord.word>.HeaderContentXml );
            this.AddHeaderValue(KTMessage<model.xml.KTWlbWord.word>.HeaderAccept, KTMessage<model.xml.KTWlbWord.word>.HeaderContentXml);
            this.AddHeaderValue(KTMessage<model.xml.KTWlbWord.word>.HeaderAuth, this.GetBasicHTTPAuthString(username, password));
            this.AddHeaderValue(KTMessage<model.xml.KTWlbWord.word>.HeaderXSession, sessionId);
            this.SetApplicationVersionHeaders();
        }

        private BradaRel.model.xml.KTWlbWord.word createRequest(bool isAllowed, string word, string wordInText, string category, string annotationType,
            string[] alternatives, string description)
        {
            // isAllowedSpecified is set so XmlSerializer writes isAllowed even when it is false.
            // The category goes to mainCategory and the annotationType to subCategory.
            return new BradaRel.model.xml.KTWlbWord.word()
            {
                isAllowed = isAllowed,
                isAllowedSpecified = true,
                name = word,
                wordInText = wordInText,
                mainCategory = category,
                subCategory = annotationType,
                alternatives = alternatives,
                description = description
            };
        }
    }
}
