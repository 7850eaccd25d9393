/*
 * Wraps a remote service reached through IWebService. Each public method formats a relative
 * command path, sends a request carrying the configured user name and password, and maps a success
 * item to a model object. A null message, a fault item or a null item ends in the same result: an
 * empty collection or a null. Faults are only logged and are never thrown to the caller. The
 * constructor makes sure the base URL ends in a slash, and none of the command strings starts with
 * one.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.model.meetlat;
using BradaRel.model.meetlat.xml.DocumentDataGetResponse;
using BradaRel.model.meetlat.xml.DocumentDataSaveRequest;
using BradaRel.model.meetlat.xml.LabelsResponse;
using BradaRel.model.meetlat.xml.QuestionsResponse;
using BradaRel.model.meetlat.xml.TextTypesResponse;
using BradaRel.webservice.messages;
using BradaRel.webservice.meetlat.messages;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace BradaRel.webservice.meetlat
{
    public class MeetlatWebService : IMeetlatWebService
    {
        private static readonly diagnostics.ILog log =
            diagnostics.LogManager.GetLogger(typeof(MeetlatWebService));

        /// <summary>
        /// The command strings below are relative paths. For example, GetQuestions("7", "3")
        /// formats _GetQuestionsCommand into "text-types/7/questions?label=3".
        /// </summary>
        private static readonly string _GetKindsOfTextCommand = "text-types";
        private static readonly string _GetLabelsCommand = _GetKindsOfTextCommand + "/{0}/labels";
        private static readonly string _GetQuestionsCommand = _GetKindsOfTextCommand + "/{0}/questions?label={1}";
        private static readonly string _SaveDocumentDataCommand = "document-data";
        private static readonly string _GetDocumentDataCommand = "document-data/{0}";
		
        private IWebService _webservice;
        private String _baseURL;
        /// <summary>
        /// baseURL must not be null, because EndsWith would throw on it.
        /// </summary>
        public MeetlatWebService(IWebService webservice, String baseURL)
        {
            _webservice = webservice;
            _baseURL = baseURL;
            if (!_baseURL.EndsWith("/"))
            {
                _baseURL += "/";
            }
        }

        /// <summary>
        /// Returns text type ids mapped to their values, in the order the server sent them. The
        /// result is empty when the request or parse yields no success item.
        /// </summary>
        public async Task<OrderedDictionary> GetKindsOfText()
        {
            log.Info("GetKindsOfText");
            OrderedDictionary textTypes = new OrderedDictionary();

            var messageTextTypes = await _webservice.contentRequestAsync<String, textTypesResponse>(_baseURL, GetRequest(), _GetKindsOfTextCommand, "GET");
            if (messageTextTypes != null)
            {
                var responseTextTypes = messageTextTypes.GetContent();
                // IsFault treats a null item, or null content, as a fault. That lets the success
                // branch read responseTextTypes.Item without a null check.
                if (!IsFault<textTypesResponseFault>(responseTextTypes?.Item))
                {
                    // An item that is neither the success type nor the fault type falls through
                    // here and leaves the dictionary empty, with nothing logged.
                    if (responseTextTypes.Item is textTypesResponseTextTypes responseTextTypeSuccess)
                    {
                        // OrderedDictionary.Add throws on a duplicate id, so the server must send
                        // unique ids; a null textType array adds nothing.
                        responseTextTypeSuccess.textType?.ToList().ForEach(e => textTypes.Add(e.id, e.Value));
                    }
                }
                else
                {
                    log.Info("GetKindsOfText request returned a fault");
                    // A null item also reaches this branch, so the type check guards the message
                    // read.
                    if (responseTextTypes?.Item is textTypesResponseFault responseTextTypesFault)
                    {
                        log.Info(responseTextTypesFault.message);
                    }
                }
            }

            return textTypes;
        }

        /// <summary>
        /// Works like GetKindsOfText but for the labels of one text type.
        /// </summary>
        public async Task<OrderedDictionary> GetLabels(String kindOfTextId)
        {
            log.Info("GetLabels");
            OrderedDictionary labels = new OrderedDictionary();
            // For example, a kindOfTextId of "7" gives the path "text-types/7/labels".
            String path = String.Format(_GetLabelsCommand, kindOfTextId);

            var messageLabels = await _webservice.contentRequestAsync<String, labelsResponse>(_baseURL, GetRequest(), path, "GET");
            if (messageLabels != null)
            {
                var labelResponses = messageLabels.GetContent();
                if (!IsFault<labelsResponseFault>(labelResponses?.Item))
                {
                    if (labelResponses.Item is labelsResponseLabels labelsResponseLabels)
                    {
                        // A duplicate label id makes OrderedDictionary.Add throw.
                        labelsResponseLabels.label?.ToList().ForEach(e => labels.Add(e.id, e.Value));
                    }
                }
                else
                {
                    log.Info("GetLabels request returned a fault");
                    if (labelResponses?.Item is labelsResponseFault labelsResponseFault)
                    {
                        log.Info(labelsResponseFault.message);
                    }
                }
            }

            return labels;
        }

        /// <summary>
        /// Each returned question is wrapped together with kindOfTextId, so the MeetlatQuestion
        /// objects keep the text type they were asked for.
        /// </summary>
        public async Task<List<MeetlatQuestion>> GetQuestions(String kindOfTextId, String labelId)
        {
            List<MeetlatQuestion> questions = new List<MeetlatQuestion>();
            String path = String.Format(_GetQuestionsCommand, kindOfTextId, labelId);

            var messageLabels = await _webservice.contentRequestAsync<String, questionsResponse>(_baseURL, GetRequest(), path, "GET");
            if (messageLabels != null)
            {
                var questionResponses = messageLabels.GetContent();
                if (!IsFault<questionsResponseFault>(questionResponses?.Item))
                {
                    if (questionResponses.Item is questionsResponseQuestions questionResponseQuestions)
                    {
                        if (questionResponseQuestions.question != null)
                        {
                            questionResponseQuestions.question.ToList().ForEach(q => questions.Add(new MeetlatQuestion(q, kindOfTextId)));
                        }
                    }
                }
                else
                {
                    log.Info("GetQuestions request returned a fault");
                    if (questionResponses?.Item is questionsResponseFault questionResponsesFault)
                    {
                        log.Info(questionResponsesFault.message);
                    }
                }
            }

            return questions;
        }

        /// <summary>
        /// POSTs the answers for a document and returns the document data from the reply. It
        /// returns null when no success item comes back.
        /// </summary>
        public async Task<MeetlatDocumentData> SendDocumentData(String documentId, String typeOfDocument, String labelId, List<MeetlatQuestion> questionsWithAnswers)
        {
            MeetlatDocumentData documentData = null;
            // Credentials are fetched from KTConfigController on each call and are not stored in
            // the service.
            KTConfiguration config = KTConfigController.GetConfiguration();

            MeetlatDocumentDataRequest _documentDataRequest = new MeetlatDocumentDataRequest(documentId, typeOfDocument, labelId, questionsWithAnswers, config.Username, config.GetPassword());
            // Unlike the GETs, this call sends the request object as the typed save request
            // instead of a KTGetRequest.
            var message = await _webservice.contentRequestAsync<documentDataSaveRequest, documentDataGetResponse>(_baseURL, _documentDataRequest, _SaveDocumentDataCommand, "POST");
            if (message != null)
            {
                var response = message.GetContent();
                if (!IsFault<documentDataGetResponseFault>(response?.Item))
                {
                    if (response.Item is documentDataGetResponseDocumentData responseData)
                    {
                        documentData = new MeetlatDocumentData(responseData);
                    }
                }
                else
                {
                    log.Info("SendDocumentData request returned a fault");
                    if (response?.Item is documentDataGetResponseFault responseFault)
                    {
                        log.Info(responseFault.message);
                    }
                }
            }
            return documentData;
        }

        /// <summary>
        /// Fetches previously stored data for one document, for example from the path
        /// "document-data/abc". It returns null on a fault or when there is no message.
        /// </summary>
        public async Task<MeetlatDocumentData> GetDocumentData(String documentId)
        {
            MeetlatDocumentData documentData = null;

            String path = String.Format(_GetDocumentDataCommand, documentId);
            var messageDocumentData = await _webservice.contentRequestAsync<String, documentDataGetResponse>(_baseURL, GetRequest(), path, "GET");
            if (messageDocumentData != null)
            {
                var response = messageDocumentData.GetContent();
                if (!IsFault<documentDataGetResponseFault>(response?.Item))
                {
                    if (response.Item is documentDataGetResponseDocumentData responseData)
                    {
                        documentData = new MeetlatDocumentData(responseData);
                    }
                }
                else
                {
                    log.Info("GetDocumentData request returned a fault");
                    if (response?.Item is documentDataGetResponseFault responseFault)
                    {
                        log.Info(responseFault.message);
                    }
                }
            }

            return documentData;
        }

        /// <summary>
        /// Takes the content's item; a null item (or content) counts as a fault. Only an exact type
        /// match counts, not subclasses.
        /// </summary>
        private Boolean IsFault<FaultType>(Object messageContent)
        {
            // The null test has to come first. The || short-circuit keeps GetType from being
            // called on null.
            return (messageContent == null || messageContent.GetType() == typeof(FaultType));
        }

        /// <summary>
        /// Builds a fresh credential-only request for each GET, using the current configuration.
        /// </summary>
        private KTGetRequest GetRequest()
        {
            KTConfiguration config = KTConfigController.GetConfiguration();
            return new KTGetRequest(config.Username, config.GetPassword());

        }
    }
}
