/*
 * Declares a chain of asynchronous lookups: kinds of text, then the labels for a chosen kind id,
 * then the questions for a kind and label pair. The answered questions go back through
 * SendDocumentData.
 */
using BradaRel.model.meetlat;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace BradaRel.webservice.meetlat
{
    /// <summary>
    /// The calls of the meetlat web service.
    /// </summary>
    public interface IMeetlatWebService
    {
        Task<OrderedDictionary> GetKindsOfText();

        Task<OrderedDictionary> GetLabels(string kindOfTextId);

        Task<List<MeetlatQuestion>> GetQuestions(string kindOfTextId, string labelId);

        Task<MeetlatDocumentData> SendDocumentData(string documentId, string typeOfDocument, string labelId, List<MeetlatQuestion> questionsWithAnswers);

        Task<MeetlatDocumentData> GetDocumentData(string documentId);
    }
}
