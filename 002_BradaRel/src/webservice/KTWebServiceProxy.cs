/*
 * Exposes the server's operations as typed calls on top of an IWebService. Each call builds its
 * URL from the base URL and a command template, injects a freshly fetched Azure token when a token
 * service is present, and sends the message. The raw message is then wrapped into a KT response
 * type or reduced to a bool. _gotTokenFromService records the outcome of the latest token fetch or
 * sign-out. Its private contentRequestAsync passes on messages with failing statuses, so the
 * callers decide whether the status is acceptable.
 */
using BradaRel.diagnostics;
using BradaRel.model.xml;
using BradaRel.webservice.messages;
using BradaRel.webservice.tokens;
using System.Net;
using System.Threading.Tasks;

namespace BradaRel.webservice
{
    public class KTWebServiceProxy : IWebServiceProxy
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTWebServiceProxy));

        private IWebService _webservice;
        /// <summary>
        /// Command strings are appended to this by plain concatenation, while GetELearningUrl
        /// resolves paths against it, which requires it to be an absolute URI.
        /// </summary>
        private string _baseURL;

        private IAzureTokenService _tokenService;
        /// <summary>
        /// Set by every GetAzureTokenAsync and AzureSignOut call. Because each request fetches a
        /// token, this reflects the most recent request.
        /// </summary>
        private bool _gotTokenFromService;

        /// <summary>
        /// Every command is passed through string.Format, with placeholders filled from the request
        /// parameters, so a literal brace would have to be doubled.
        /// </summary>
        private static readonly string _EvaluateCommand = "ms-document-request";
        private static readonly string _ConfigurationCommand = "configuration?ms-office=true";
        /// <summary>
        /// The word list and adding a word share one path and differ only by verb, GET and POST.
        /// </summary>
        private static readonly string _WordsCommand = "words";
        private static readonly string _WordCommand = "words";
        private static readonly string _DeleteWordCommand = "words/{0}";
        private static readonly string _CheckLicenseCommand = "codes/{0}";
        public static readonly string _ConnectionCheckCommand = "connection-check";

        /// <summary>
        /// Without a token service no token is ever injected, and HasAzureToken stays false.
        /// </summary>
        public KTWebServiceProxy(IWebService webservice, string baseURL)
        {
            _webservice = webservice;
            _baseURL = baseURL;
            _tokenService = null;
        }
        public KTWebServiceProxy(IWebService webservice, string baseURL, IAzureTokenService tokenService)
        {
            _webservice = webservice;
            _baseURL = baseURL;
            _tokenService = tokenService;
        }

        public async Task<bool> AzureSignOut()
        {
            if (_tokenService != null)
            {
                bool result = await _tokenService.SignOut();
                // A successful sign-out clears the flag. A failed one leaves it marked as still
                // holding a token.
                _gotTokenFromService = !result;

                return result;
            }

            _gotTokenFromService = false;
            return false;
        }

        public async Task<string> GetAzureTokenAsync()
        {
            if (_tokenService != null)
            {
                string token = await _tokenService.GetTokenAsync();
                // Only a non-empty token counts as holding one, although the token is returned as
                // is.
                _gotTokenFromService = !string.IsNullOrEmpty(token);

                return token;
            }
            _gotTokenFromService = false;
            return null;
        }

        public bool HasAzureToken()
        {
            return _gotTokenFromService;
        }

        public async Task<bool> HasAzureAccountConnected(bool trySilentOnly = false)
        {
            // A true result needs a token service and a non-empty account type.
            return _tokenService != null && !string.IsNullOrEmpty(await _tokenService.GetAccountType(trySilentOnly));
        }

        public async Task<KTEvaluateResponse> EvaluateDocumentAsync(KTEvaluateRequest request)
        {
            try
            {
                log.Info("EvaluateDocumentAsync: Send Document evaluation request");

                // The private contentRequestAsync also returns messages with failing statuses, so
                // this response may carry an error code. Its validity is copied through
                // IsValidStatus rather than checked.
                var response = await contentRequestAsync<model.xml.OfficeCheckDocumentRequest.msdocumentrequest, model.xml.OfficeCheckDocumentResponse.msdocumentresponse>(request, _EvaluateCommand, "POST");

                if (response != null)
                {
                    var evaluateResponse = new KTEvaluateResponse(response.GetContent());
                    evaluateResponse.SetRequestId(response.GetRequestId());
                    evaluateResponse.SetStatusCode(response.GetStatusCode(), response.IsValidStatus());
                    evaluateResponse.SetWwwAuthenticate(response.GetWwwAuthenticate());

                    return evaluateResponse;
                }
                else
                {
                    log.Error("EvaluateDocumentAsync: Document evaluation response is null");
                }
            }
            catch (System.Exception ex)
            {
                log.Error("EvaluateDocumentAsync: Document evaluation failed", ex);
            }

            return null;
        }

        public async Task<KTConfigResponse> GetConfigurationAsync(KTConfigRequest configRequest = null)
        {
            log.Info("Call GetConfigurationAsync");

            // The stored configuration is read even when a request is supplied. It is only used to
            // build a default request from the stored username and password.
            var storedConfigs = BradaRel.controllers.KTConfigController.GetConfiguration();
            var requestConfig = configRequest != null ? configRequest : new KTConfigRequest(storedConfigs.Username, storedConfigs.GetPassword());

            try
            {
                var responseMessage = await contentRequestAsync<string, OfficeConfigurationResponse.configuration>(requestConfig, _ConfigurationCommand, "GET");

                // Unlike EvaluateDocumentAsync, a message with a failing status is not wrapped,
                // and the method returns null.
                if (responseMessage != null && responseMessage.IsValidStatus())
                {
                    var serverConfig = new KTConfigResponse(responseMessage.GetContent());
                    return serverConfig;
                }
                else
                {
                    log.Error("GetConfigurationAsync - configuration response is null");
                }
            }
            catch (System.Exception ex)
            {
                log.Error("GetConfigurationAsync - Failed to load configuration from server", ex);
            }

            return null;
        }

        public async Task<KTWordsResponse> GetWordsAsync(KTWordsRequest request)
        {
            try
            {
                var responseMessage = await contentRequestAsync<string, model.xml.OfficeWordsResponse.words>(request, _WordsCommand, "GET");

                if (responseMessage != null && responseMessage.IsValidStatus())
                {
                    return new KTWordsResponse(responseMessage.GetContent());
                }
                else
                {
                    log.Error("GetWords - Word list response is null");
                }
            }
            catch (System.Exception ex)
            {
                log.Error("GetWords - Failed to get Mijn Woordenlijst: ", ex);
            }

            return null;
        }

        public async Task<bool> WordAsync(KTAddRemoveWordRequest request)
        {
            return await validStatusOnlyRequestAsync<model.xml.KTWlbWord.word, model.xml.KTWlbWord.word>(request, _WordCommand, "POST");
        }

        public async Task<bool> DeleteWordAsync(KTDeleteWordRequest request)
        {
            // The request parameters fill the {0} in the delete path. setProxy has to be passed
            // explicitly because the params array follows the optional parameter.
            return await validStatusOnlyRequestAsync<string, model.xml.KTWlbWord.word>(request, _DeleteWordCommand, "DELETE", true, request.Parameters);
        }

        public async Task<bool> CheckSessionIdAsync(KTCheckSessionIdRequest request)
        {
            // setProxy false skips SetProxy, so this check goes out with WebClient's default proxy
            // and not the configured one.
            return await validStatusOnlyRequestAsync<string, string>(request, _CheckLicenseCommand, "GET", false, request.Parameters);
        }

        /// <summary>
        /// Resolves the path against the base URL by relative-URI rules, so a base path /api/ plus
        /// elearn gives /api/elearn, while a base of /api without the slash gives /elearn. It
        /// returns the redirect target of that URL, or an empty string for an empty path or any
        /// exception. No token is injected on this path.
        /// </summary>
        public string GetELearningUrl(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    var baseUri = new System.Uri(_baseURL, System.UriKind.Absolute);
                    var requestUri = new System.Uri(path, System.UriKind.Relative);
                    var uri = new System.Uri(baseUri, requestUri);
                              
                    var config = BradaRel.controllers.KTConfigController.GetConfiguration();
                    var request = new KTGetRequest(config.Username, config.GetPassword(), config.SessionId);

                    return _webservice.GetRedirectLocation(uri.ToString(), request);
                }
                catch (System.Exception ex)
                {
                    log.Warn("GetELearningUrl exception", ex);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// There are three outcomes: a response tuple with a null exception, a bare null when no
        /// message came back, and a tuple with a null response and the exception when something
        /// throws, for example a malformed base URL.
        /// </summary>
        public async Task<System.Tuple<ConnectionCheckResponse, System.Exception>> CheckConnectionToServerAsync(ConnectionCheckRequest request)
        {
            log.Info("CheckConnectionToServerAsync");
            try
            {
                var response = await contentRequestAsync<string, model.xml.ConnectionCheckResponse.connectioncheckType>(request, _ConnectionCheckCommand, "GET");
                if (response != null)
                {
                    var checkResponse = new ConnectionCheckResponse(response.GetContent());
                    // The status is marked true regardless of its value. Only a 200–399 status
                    // reaches here as a stored code, since other messages are still returned by
                    // contentRequestAsync.
                    checkResponse.SetStatusCode(response.GetStatusCode(), true);
                    return System.Tuple.Create(checkResponse, (System.Exception)null);
                }
                else
                {
                    log.Error("CheckConnectionToServerAsync - response is null");
                    return null;
                }
            }
            catch (System.Exception ex)
            {
                log.Error("CheckConnectionToServerAsync - Failed to connect to the server", ex);
                return System.Tuple.Create((ConnectionCheckResponse)null, ex);
            }
        }

        public IWebProxy GetConfiguredProxy()
        {
            return _webservice.GetConfiguredProxy();
        }

        /// <summary>
        /// Returns the message whenever one exists, valid or not, and logs the failing ones. It
        /// returns null only when the web service produced no message.
        /// </summary>
        private async Task<IMessage<ResponseType>> contentRequestAsync<RequestType, ResponseType>(IMessage<RequestType> request, string command, string webRequestType, params string[] parameters)
        {
            // URL
            command = string.Format(command, parameters);
            var url = new System.Uri(_baseURL + command);

            // A token is fetched before every request, which also refreshes _gotTokenFromService.
            await injectTokenInRequestAsync(request);

            // Request
            var response = await _webservice.SendHttpRequestAsync<RequestType, ResponseType>(url.ToString(), request, webRequestType);
            if (responseIsValid(response))
            {
                return response;
            }

            if (response != null)
            {
                log.ErrorFormat("contentRequestAsync - Request {0} for {1} failed with status code {2}", response.GetRequestId(), url.ToString(), response.GetStatusCode());
                return response;
            }

            return null;
        }

        /// <summary>
        /// Reduces a request to whether the final status is in 200–399. Exceptions, a null message
        /// and failing statuses all give false.
        /// </summary>
        private async Task<bool> validStatusOnlyRequestAsync<RequestType, ResponseType>(IMessage<RequestType> request, string command, string webRequestType, bool setProxy  = true, params string[] parameters)
        {
            try
            {
                // URL
                command = string.Format(command, parameters);
                var url = new System.Uri(_baseURL + command);

                await injectTokenInRequestAsync(request);

                // Request
                var response = await _webservice.SendHttpRequestAsync<RequestType, ResponseType>(url.ToString(), request, webRequestType, setProxy);
                return responseIsValid(response);
            }
            catch (System.Exception e)
            {
                log.Error("validStatusOnlyRequestAsync - Exception during Status Request", e);
                return false;
            }
        }

        private bool responseIsValid<ResponseType>(IMessage<ResponseType> response)
        {
            return (response != null && response.GetStatusCode() >= 200 && response.GetStatusCode() < 400);
        }

        private async Task injectTokenInRequestAsync<RequestType>(IMessage<RequestType> message)
        {
            var token = await GetAzureTokenAsync();
            // Only a null token leaves the message untouched, so requests sent without a token
            // service carry no token.
            if (token != null)
            {
                message.SetToken(token);
            }
        }
    }
}
