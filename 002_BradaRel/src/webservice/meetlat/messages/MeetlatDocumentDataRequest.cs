/*
 * Builds an XML document-data save message: the constructor turns the document's text type id,
 * label id and question answers into a documentDataSaveRequest body, then declares XML as content
 * type and accepted type and attaches an authorization header built from the username and
 * password. The body is a nested object tree: documentData holds the text type, the label and one
 * answer entry per question.
 */
using System.Collections.Generic;
using BradaRel.model.meetlat;
using BradaRel.model.meetlat.xml.DocumentDataSaveRequest;
using BradaRel.webservice.messages;
using BradaRel.webservice.meetlat;

namespace BradaRel.webservice.meetlat.messages
{
    public class MeetlatDocumentDataRequest : KTMessage<documentDataSaveRequest>
    {
        public MeetlatDocumentDataRequest(string documentId, string typeOfDocument, string labelId, List<MeetlatQuestion> questionsWithAnswers, string username, string password)
        {
            SetContent(this.createRequestContent(documentId, typeOfDocument, labelId, questionsWithAnswers));
            this.AddHeaderValue(KTMessage<documentDataSaveRequest>.HeaderContentType, KTMessage<documentDataSaveRequest>.HeaderContentXml);
            this.AddHeaderValue(KTMessage<documentDataSaveRequest>.HeaderAccept, KTMessage<documentDataSaveRequest>.HeaderContentXml);
            this.AddHeaderValue(KTMessage<documentDataSaveRequest>.HeaderAuth, GetBasicHTTPAuthString(username, password));
        }

        private documentDataSaveRequest createRequestContent(string documentId, string typeOfDocument, string labelId, List<MeetlatQuestion> questionsWithAnswers)
        {
            documentDataSaveRequest content = new documentDataSaveRequest();
            content.documentData = new documentDataSaveRequestDocumentData();
            content.documentData.textType = new documentDataSaveRequestDocumentDataTextType();
            content.documentData.textType.id = typeOfDocument;
            content.documentData.label = new documentDataSaveRequestDocumentDataLabel();
            content.documentData.label.id = labelId;
            List<documentDataSaveRequestDocumentDataAnswer> answers = new List<documentDataSaveRequestDocumentDataAnswer>();
            // questionsWithAnswers must not be null; answers keep the list's order, and an empty
            // list yields an empty answers array rather than null.
            questionsWithAnswers.ForEach(q => {
                var a = new documentDataSaveRequestDocumentDataAnswer();
                a.questionId = q.Id;
                // An unanswered question is still sent, with an empty possibleAnswerId, e.g. a
                // question whose Answer is null becomes an entry with its Id and "".
                a.possibleAnswerId = q.Answer != null ? q.Answer.Value : string.Empty;
                answers.Add(a);
            });
            content.documentData.answers = answers.ToArray();
            return content;
        }
    }
}
