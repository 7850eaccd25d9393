/*
 * Emulates the evaluation web service locally without any network call. EvaluateDocumentAsync
 * places random annotations over the request's tokens for every configured annotation type. It
 * adds a language-level assignment fixed at B1 and random problem-size scores, then wraps
 * everything in a KTEvaluateResponse. The other members return fixed values such as true, false,
 * null, an empty string or a single word, and the Task-returning members use Task.FromResult. A
 * single static Random drives all the random choices, so repeated evaluations of the same text
 * give different results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BradaRel.controllers;
using BradaRel.model.xml;
using BradaRel.webservice.messages;
using KTWlbWord = BradaRel.model.xml.KTWlbWord;
using OfficeCheckDocumentRequest = BradaRel.model.xml.OfficeCheckDocumentRequest;
using OfficeCheckDocumentResponse = BradaRel.model.xml.OfficeCheckDocumentResponse;
using OfficeWlbUrlResponse = BradaRel.model.xml.OfficeWlbUrlResponse;
using OfficeWordsResponse = BradaRel.model.xml.OfficeWordsResponse;

namespace BradaRel.webservice
{
    /// <summary>
    /// More advanced stub that emulates parts of the API.
    /// </summary>
    public class KTWebServiceProxyStub : IWebServiceProxy
    {
        /// <summary>
        /// Shared by every instance and every call, so annotation positions and scores change from
        /// one evaluation to the next.
        /// </summary>
        private static Random rnd = new Random();

        public async Task<KTEvaluateResponse> EvaluateDocumentAsync(KTEvaluateRequest request)
        {
            var content = request.GetContent().content;
            // Only the tokens drive the generated annotations; each annotation refers to tokens by
            // their id and text.
            var tokens = request.GetContent().tokens;

            var annotations = this.createAnnotations(tokens);
            var response = new OfficeCheckDocumentResponse.msdocumentresponse
            {
                annotations = annotations,
                assignments = new OfficeCheckDocumentResponse.assignment[2]
            };
            // Slot 0 carries the language-level assignment, with one label "B1" scored 0.0. Slot 1
            // carries the problem-size assignment, with one label per configured annotation type.
            response.assignments[0] = this.createAssignment(
                KTEvaluateResponse.LanguageLevelAssignment,
                this.createLabels(new List<Tuple<string, double>> { new Tuple<string, double>("B1", 0.0) })
                );
            response.assignments[1] = this.createAssignment(
                KTEvaluateResponse.ProblemSizesAssignment,
                this.createRandomScores()
                );

            return await Task.FromResult(new KTEvaluateResponse(response));
        }

        private OfficeCheckDocumentResponse.assignment createAssignment(string type, OfficeCheckDocumentResponse.label[] labels)
        {
            return new OfficeCheckDocumentResponse.assignment()
            {
                assignmentType = type,
                labels = labels
            };
        }

        private OfficeCheckDocumentResponse.label[] createLabels(List<Tuple<string, double>> labels)
        {
            // Keeps the order of the input tuples in the resulting array.
            return labels.Select(t => this.createLabel(t.Item1, t.Item2)).ToArray();
        }

        private OfficeCheckDocumentResponse.label createLabel(string name, double score)
        {
            // scoreSpecified is set to true so that the score counts as present, following the XML
            // serializer's "Specified" convention.
            return new OfficeCheckDocumentResponse.label()
            {
                name = name,
                score = score,
                scoreSpecified = true
            };
        }

        private OfficeCheckDocumentResponse.label[] createRandomScores()
        {
            return KTConfigController.GetConfiguration()
                .GetAnnotationTypeStrings()
                .Select(t => this.createLabel(t, rnd.NextDouble() * 2.0))
                .ToArray();
        }

        private OfficeCheckDocumentResponse.annotation[] createAnnotations(OfficeCheckDocumentRequest.tokensToken[] tokens)
        {
            var annotations = new List<OfficeCheckDocumentResponse.annotation>();

            foreach (var annotationType in KTConfigController.GetConfiguration().GetAnnotationTypeStrings())
            {
                // For each type the walk starts at a random token index between 1 and 19, so token
                // 0 is never annotated.
                var offset = rnd.Next(1, 20);
                while (offset < tokens.Length)
                {
                    var length = rnd.Next(1, 20);
                    // A span is added only if it ends before the last token. For example, with 50
                    // tokens, offset 10 and length 15, the check 15 < 40 passes and tokens 10 to
                    // 24 are annotated. A span that does not fit is skipped, but the offset still
                    // advances, which ends the loop.
                    if (length < tokens.Length - offset)
                    {
                        annotations.Add(this.createAnnotation(tokens, annotationType, offset, length));
                    }
                    offset += length;
                    // Leaves a random gap of 1 to 79 tokens before the next span, so spans of the
                    // same type never overlap.
                    offset += rnd.Next(1, 80);
                }
            }

            return annotations.ToArray();
        }

        private OfficeCheckDocumentResponse.annotation createAnnotation(OfficeCheckDocumentRequest.tokensToken[] tokens, string type, int offset, int length)
        {
            var annotation = new OfficeCheckDocumentResponse.annotation();
            annotation.annotationType = type;
            annotation.labels = new OfficeCheckDocumentResponse.label[0];
            // Holds one position reference per covered token, copying that token's id and text,
            // and the annotation carries no labels.
            annotation.positionReferences = new OfficeCheckDocumentResponse.positionReference[length];

            for (var i = 0; i < length; i++)
            {
                var positionReference = new OfficeCheckDocumentResponse.positionReference();
                positionReference.idReference = tokens[offset + i].id;
                positionReference.text = tokens[offset + i].Value;
                annotation.positionReferences[i] = positionReference;
            }
            return annotation;
        }

        public async Task<KTConfigResponse> GetConfigurationAsync(KTConfigRequest request = null)
        {
            // Reports no configuration by completing with a null response.
            return await Task.FromResult<KTConfigResponse>(null);
        }

        /// <summary>Add a word and get a response object.</summary>
        /// <param name="request">The request object.</param>
        /// <returns>A response object.</returns>
        public async Task<bool> WordAsync(KTAddRemoveWordRequest request)
        {
            // Adding a word always reports success.
            return await Task.FromResult(true);
        }

        /// <summary>Delete a word and get a response object.</summary>
        /// <param name="request">The request object.</param>
        /// <returns>A response object.</returns>
        public async Task<bool> DeleteWordAsync(KTDeleteWordRequest request)
        {
            // Deleting a word always reports success.
            return await Task.FromResult(true);
        }

        public async Task<KTWordsResponse> GetWordsAsync(KTWordsRequest request)
        {
            var request2 = new OfficeWordsResponse.words();
            request2.word = new KTWlbWord.word[1];
            request2.word[0] = new KTWlbWord.word();
            // The word list always holds exactly one entry named "test".
            request2.word[0].name = "test";

            var response = new KTWordsResponse(request2);
            return await Task.FromResult(response);
        }

        public KTWlbUrlResponse GetWlbUrl()
        {
            // Returns synchronously with a fixed address rather than a Task.
            var request1 = new OfficeWlbUrlResponse.wlburl();
            request1.url = "http://woordenlijstbeheer.example/";

            var response = new KTWlbUrlResponse(request1);
            return response;
        }

        public string GetELearningUrl(string path)
        {
            // The path is ignored and the result is always empty.
            return string.Empty;
        }

        public IWebProxy GetConfiguredProxy()
        {
            return null;
        }

        public Task<bool> AzureSignOut()
        {
            // Sign-out reports false.
            return Task.FromResult(false);
        }

        public async Task<string> GetAzureTokenAsync()
        {
            return await Task.FromResult<string>(null);
        }

        public bool HasAzureToken()
        {
            // No token is ever held, matching GetAzureTokenAsync, which completes with null.
            return false;
        }

        /// <summary>
        /// Check if we have an Azure account.
        /// </summary>
        /// <param name="trySilentOnly">Only try silently.</param>
        public async Task<bool> HasAzureAccountConnected(bool trySilentOnly = false)
        {
            // No account is ever connected, whatever trySilentOnly is.
            return await Task.FromResult(false);
        }
    }
}
