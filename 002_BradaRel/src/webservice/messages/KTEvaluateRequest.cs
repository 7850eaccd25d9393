/*
 * Builds the document-check request: the text of an IDocument and its tokens go into an
 * msdocumentrequest. The options supply the request section and the auth and session headers.
 * Callers must use BuildKTEvaluateRequest, which awaits the tokens first and then runs the private
 * constructor. The constructor stores Document and Options before GetRequestDocument reads them,
 * so that order must stay.
 */
using BradaRel.model;
using BradaRel.model.documentobjects;
using BradaRel.model.xml;
using BradaRel.model.xml.OfficeCheckDocumentRequest;
using BradaRel.diagnostics;
using System;
using BradaRel.controllers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BradaRel.webservice.messages
{
    public class KTEvaluateRequest : KTMessage<msdocumentrequest>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTEvaluateRequest));

        public static async Task<KTEvaluateRequest> BuildKTEvaluateRequest(IDocument document, KTEvaluateRequestOptions options)
        {
            var tokens = await getRequestTokensAsync(document);
            return new KTEvaluateRequest(document, options, tokens);
        }

        private KTEvaluateRequest(IDocument document, KTEvaluateRequestOptions options, tokensToken[] tokens)
        {
            this.Document = document;
            this.Options = options;
            this.SetContent(this.GetRequestDocument(tokens));
            this.AddHeaderValue(KTMessage<msdocumentrequest>.HeaderContentType, KTMessage<msdocumentrequest>.HeaderContentXml);
            this.AddHeaderValue(KTMessage<msdocumentrequest>.HeaderAccept, KTMessage<msdocumentrequest>.HeaderContentXml);
            this.AddHeaderValue(KTMessage<msdocumentrequest>.HeaderAuth, this.GetBasicHTTPAuthString(options.UserName, options.Password));
            this.AddHeaderValue(KTMessage<msdocumentrequest>.HeaderXSession, options.SessionId);
            this.SetApplicationVersionHeaders();
        }

        private IDocument Document
        {
            get;
            set;
        }

        private KTEvaluateRequestOptions Options
        {
            get;
            set;
        }

        private msdocumentrequest GetRequestDocument(tokensToken[] tokens)
        {
            log.Info("GetRequestDocument start");

            msdocumentrequest request = new msdocumentrequest();
            request.id = Document.DocName;
            request.request = this.Options.getRequestOptions();
            // The two replacements leave every \x07 preceded by exactly one \r. "a\r\x07" shrinks
            // to "a\x07" and then grows back to "a\r\x07", and a bare "a\x07" also becomes
            // "a\r\x07", so no \r is doubled.
            String content = Document.Content.Replace("\r\x07", "\x07").Replace("\x07", "\r\x07"); // tables need to end correctly 
            request.content = (CleanInvalidXmlChars(content));
            request.tokens = tokens;

            log.Info("GetRequestDocument end");
            return request;
        }

        private static async Task<tokensToken[]> getRequestTokensAsync(IDocument Document)
        {
            List<Token> tokens = await Document.GetTokensAsync();
            // Tokens with a null Value are dropped before cleaning, because CleanInvalidXmlChars
            // calls Replace on the value.
            tokens.RemoveAll(t => t.Value == null);
           
            return new List<tokensToken>(
                tokens.Select(
                    t => RequestTokenFactory.Create(t.Id, CleanInvalidXmlChars(t.Value))))
                    .ToArray();
        }
    }
}
