/*
 * Runs the Meetlat workflow of the Word add-in on top of KTWordAddInController, routing ribbon and
 * panel actions to the current document's MeetlatDocument and MeetlatPanel, found through Items by
 * document id. Server data comes through a web-service wrapper that is created lazily: kinds of
 * text, labels, questions and stored document data. Only the kinds of text are cached. Marking and
 * clearing follow one pattern: note the read-only state, unlock, change the annotations, then
 * restore that state. Ribbon buttons are refreshed through a delegate set from outside, or by
 * invalidating the ribbons when that delegate is unset. Starting a result session runs a
 * readability check whose callback loads the questions, merges the stored answers and language
 * levels into them, and shows the results.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using BradaRel.config;
using BradaRel.controllers.meetlat;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.model;
using BradaRel.model.meetlat;
using BradaRel.panels;
using BradaRel.panels.meetlat;
using BradaRel.webservice;
using BradaRel.webservice.meetlat;
using BradaRel.webservice.messages;
using Microsoft.Office.Interop.Word;
using Task = System.Threading.Tasks.Task;

namespace BradaRel.controllers.meetlat
{
    public class MeetlatWordAddInController : KTWordAddInController
    {
        /// <summary>
        /// A single logger shared by all instances of this controller.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(MeetlatWordAddInController));

        /// <summary>
        /// UpdateMeetlatRibbon always passes opposite values, so exactly one of the two ribbon
        /// actions is enabled at a time.
        /// </summary>
        public delegate void SetMeetlatRibbonButtons(bool canEvaluate, bool canRetrieveResult);
        public delegate void RemoveDocumentForActiveMeetlatDelegate(string documentID);

        /// <summary>
        /// Set by outside code. When it is null, UpdateMeetlatRibbon falls back to
        /// InvalidateRibbons instead.
        /// </summary>
        public SetMeetlatRibbonButtons SetMeetlatRibbonsDelegate;
        /// <summary>
        /// Invoked from destroyItem with the id of a document whose panel was just destroyed.
        /// Because the call is null-conditional, leaving this unset is allowed.
        /// </summary>
        public RemoveDocumentForActiveMeetlatDelegate RemoveDocumentForActiveMeetlat;

        /// <summary>
        /// Cache for GetKindsOfText. Null means either not fetched yet or the last fetch failed.
        /// </summary>
        private OrderedDictionary kindsOfText = null;

        private MeetlatWebService _meetlatWebService = null;

        public IMeetlatWebService MeetlatWebservice
        {
            get
            {
                // The instance is built on first access, and the service URL is read from the
                // configuration at that moment. The cached instance keeps that URL even if the
                // configuration changes later.
                if (_meetlatWebService == null)
                {
                    _meetlatWebService = new MeetlatWebService(
                        new KTWebService(), 
                        KTConfigController.GetConfiguration().MeetlatWebserviceURL);
                }
                return _meetlatWebService;
            }
        }

        public MeetlatWordAddInController(Application application, IPanelFactory factory) : base(application, factory)
        {
        }

        /// <summary>
        /// Hides the base Instance with a typed one by casting the shared _Instance. It throws
        /// InvalidOperationException before Initialize has run, and the cast throws if a different
        /// controller type was stored there.
        /// </summary>
        public new static MeetlatWordAddInController Instance
        {
            get
            {
                if (_Instance != null)
                {
                    return (MeetlatWordAddInController)_Instance;
                }
                else
                {

                    throw new InvalidOperationException("Controller not initialized");
                }
            }
        }

        /// <summary>
        /// Must run before Instance is read. Each call replaces the shared controller.
        /// </summary>
        public static void Initialize(Application application, IPanelFactory factory)
        {
            log.Info("Initialize MeetlatWordAddInController");
            KTAddInController._Instance = new MeetlatWordAddInController(application, factory);
        }

        /// <summary>
        /// Acts only when the panel is a MeetlatPanel showing questions and docId is registered in
        /// Items. It reapplies the remembered checks if there are any, otherwise the current
        /// question's categories, and then marks the document with those types.
        /// </summary>
        public void ShowKTAnalysisForMeetlat(IPanel panel, string docId, bool storeMarkings)
        {
            IDocumentPanelController documentPanelController = (IDocumentPanelController)Items.GetItem(docId);
            if (panel is MeetlatPanel meetlatPanel && meetlatPanel.IsShowingQuestions() && documentPanelController != null)
            {
                if (meetlatPanel.HasRememberedChecks())
                {
                    meetlatPanel.RestoreRememberedChecks();
                }
                else
                {
                    meetlatPanel.SetCheckedTCategoriesForCurrentQuestion();
                }
                // Marking needs the lock of the questions lifted, as in ShowMarkingsForDocument.
                bool readOnly = (documentPanelController.Document as MeetlatDocument)?.IsReadOnly() == true;
                // The document is unlocked whether or not it was locked, then set back to the
                // captured value after marking.
                SetDocumentReadOnly(docId, false);
                (documentPanelController.Document as MeetlatDocument)?.StoreOriginalFormattingAndMarkSelectedAnnotationTypes(storeMarkings, meetlatPanel, false);
                SetDocumentReadOnly(docId, readOnly);
            }
        }

        /// <summary>
        /// The factory is called with a null argument. setUpPanel only configures the result when
        /// it is a MeetlatPanel; any other panel is returned as created.
        /// </summary>
        protected override IPanel createPanel()
        {
            log.Info("createPanel");
            IPanel panel = PanelFactory.CreatePanel(null);
            setUpPanel(panel as MeetlatPanel);
            return panel;
        }

        private void setUpPanel(MeetlatPanel panel)
        {
            if (panel != null)
            {
                // On first use this blocks while the kinds of text are fetched from the server.
                panel.SetKindsOfText(GetKindsOfText());
                panel.GoInitialScreen();
                KTConfiguration config = KTConfigController.GetConfiguration();
                // With a configuration, the checked annotation types and language level come from
                // it; without one, fixed defaults are used.
                if (config != null)
                {
                    panel.CheckedAnnotationTypes = config.GetAnnotationTypeStrings();
                    panel.DesiredLanguageLevel = config.DefaultLangLevel;
                }
                else
                {
                    // These are the same six names that MergeLanguageLevelsIntoResults treats as
                    // language-level metrics.
                    panel.CheckedAnnotationTypes = new List<string>() { "DUUR_WOORD", "VAKTERM", "PASSIVE_SENTENCE", 
                       "COMPLEX_SENTENCE", "LONGSENTENCE", "LONGPARAGRAPH" };
                    panel.DesiredLanguageLevel = "B1";
                }
            }
        }

        /// <summary>
        /// Runs a readability check on the current document. In result-session mode,
        /// ContinueStartMeetlatResultSession is handed over as the callback, receiving the check's
        /// response and this controller's document entry.
        /// </summary>
        public async Task CallKTAnalysisAsync(bool startMeetlatResultSession = false)
        {
            IDocumentPanelController current = GetCurrentControl();
            if(current != null && current.Document != null)
            {
                if(startMeetlatResultSession)
                {
                    await KTEventHandlers.CheckDocumentAsync(current, ContinueStartMeetlatResultSession,
                        false, DocCheckEventArgs.CheckTypes.readability);

                    // Marking happens after the check has been awaited. Markings are stored only
                    // in result-session mode.
                    ShowKTAnalysisForMeetlat(current.Panel, current.Document.DocId, true);
                }
                else
                {
                    await KTEventHandlers.CheckDocumentAsync(current, false,
                        DocCheckEventArgs.CheckTypes.readability);
                    ShowKTAnalysisForMeetlat(current.Panel, current.Document.DocId, false);
                }
            }
        }

        public void RemoveKTAnalysis()
        {
            // Passes this controller so the handler can locate the current document through it.
            KTEventHandlers.RemoveAnalysisCurrentDocument(this);
        }

        /// <summary>
        /// With toggleReadonly, the document is unlocked for the clear and put back to its previous
        /// state afterwards.
        /// </summary>
        public void ClearMarkingsCurrentDocument(bool toggleReadonly = false)
        {
            MeetlatDocument doc = GetCurrentMeetlatDocument();
            if (doc != null)
            {
                if (toggleReadonly)
                {
                    WordDocument wordDocument = doc;
                    if (wordDocument != null)
                    {
                        bool readOnly = wordDocument.IsReadOnly();
                        if (readOnly)
                        {
                            SetCurrentDocumentReadOnly(false);
                        }
                        doc.ClearAllAnnotations();
                        // Restores the earlier state. When the document was not locked, this
                        // simply writes false again.
                        SetCurrentDocumentReadOnly(readOnly);
                    }
                }
                else
                {
                    doc.ClearAllAnnotations();
                }
            }
        }

        /// <summary>
        /// Fetched once and then served from the cache. Callers never receive null: a failed fetch
        /// yields an empty dictionary.
        /// </summary>
        public OrderedDictionary GetKindsOfText()
        {
            if (kindsOfText == null)
            {
                Task<OrderedDictionary> getKindsOfText = Task.Run(async () =>
               {
                   return await MeetlatWebservice.GetKindsOfText();
               });
                try
                {
                    // Blocking on Result is done on a Task.Run task, so the web call's
                    // continuation does not need the calling UI thread and cannot deadlock against
                    // it. A failed fetch leaves the cache null, so the next call tries the server
                    // again, and gives the panel no kinds of text.
                    kindsOfText = getKindsOfText.Result;
                }
                catch (AggregateException ex)
                {
                    log.Error("GetKindsOfText failed", ex);
                    kindsOfText = null;
                }
            }            
            // On failure a new empty dictionary is created on each call, so a caller that fills it
            // cannot affect the cache.
            return kindsOfText ?? new OrderedDictionary();
        }

        /// <summary>
        /// Not cached: every call goes to the server.
        /// </summary>
        public async Task<OrderedDictionary> GetLabels(string kindOfTextId)
        {
            return await MeetlatWebservice.GetLabels(kindOfTextId);
        }

        public async Task<List<MeetlatQuestion>> GetMeetlatQuestions(string typeOfDocument, string labelId)
        {
            return await MeetlatWebservice.GetQuestions(typeOfDocument, labelId);
        }

        /// <summary>
        /// Requires a current document, because its DocId is read directly.
        /// </summary>
        public async Task<MeetlatDocumentData> SendMeetlatDocumentDataCurrentDocument(string typeOfDocument, string labelId, List<MeetlatQuestion> answeredQuestions)
        {
            KTWordDocument current = GetCurrentKTWordDocument();
            return await SendMeetlatDocumentData(current.DocId, typeOfDocument, labelId, answeredQuestions);
        }


        /// <summary>
        /// The server call's result is passed through unchanged; GetMeetlatDocumentData below does
        /// the same.
        /// </summary>
        public async Task<MeetlatDocumentData> SendMeetlatDocumentData(string documentId, string typeOfDocument, string labelId, List<MeetlatQuestion> answeredQuestions)
        {
            return await MeetlatWebservice.SendDocumentData(documentId, typeOfDocument, labelId, answeredQuestions);
        }


        public async Task<MeetlatDocumentData> GetMeetlatDocumentDataCurrentDocument()
        {
            KTWordDocument current = GetCurrentKTWordDocument();
            return await GetMeetlatDocumentData(current.DocId);
        }


        public async Task<MeetlatDocumentData> GetMeetlatDocumentData(string documentId)
        {
            return await MeetlatWebservice.GetDocumentData(documentId);
        }

        /// <summary>
        /// The optional data is forwarded so that RetrieveAndUpdateDocumentData can skip the server
        /// fetch.
        /// </summary>
        public void RetrieveAndUpdateDocumentDataCurrentDocument(MeetlatDocumentData data = null)
        {
            MeetlatDocument document = GetCurrentMeetlatDocument();
            log.InfoFormat("RetrieveAndUpdateDocumentDataCurrentDocument: {0} {1}", document == null ? "null" : document.DocId, data == null ? "null" : data.MeetlatDataId);
            if (document != null)
            {
                RetrieveAndUpdateDocumentData(document.DocId, data);
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. The ribbon update at the end runs after
        /// any server fetch has completed, and it also runs when the id is not found.
        /// </summary>
        public async void RetrieveAndUpdateDocumentData(string documentId, MeetlatDocumentData data = null)
        {
            log.InfoFormat("RetrieveAndUpdateDocumentData: contains id {0} = {1}", documentId, Items.ContainsKey(documentId));
            IDocumentPanelController documentPanelController = (IDocumentPanelController)Items.GetItem(documentId);
            if (documentPanelController != null)
            {
                MeetlatDocument document = documentPanelController.Document as MeetlatDocument;
                log.InfoFormat("RetrieveAndUpdateDocumentData: MeetlatData = {0}", document != null && document.MeetlatData != null ? document.MeetlatData.MeetlatDataId : "null");
                // Loads data only when none is attached yet. Existing MeetlatData is never
                // replaced here, even when data is passed in.
                if (document != null && document.MeetlatData == null)
                {
                    // The server lookup is keyed by the Meetlat data id stored on the document,
                    // not by documentId.
                    string meetlatDataId = document.GetMeetlatDataId();
                    if (!string.IsNullOrEmpty(meetlatDataId))
                    {                        
                        log.InfoFormat("Retrieve MeetlatData from server {0}", data == null);
                        // Data passed in is used as is. Only a null argument triggers a server
                        // call.
                        MeetlatDocumentData result = data == null ? await GetMeetlatDocumentData(meetlatDataId) : data;
                        document.MeetlatData = result;
                    }                    
                }
            }
            UpdateMeetlatRibbon(documentId);
        }

        public void SetMeetlatDataIdCurrentDocument(string meetlatDataId)
        {
            MeetlatDocument document = GetCurrentMeetlatDocument();
            if (document != null)
            {
                document.SetMeetlatDataId(meetlatDataId);
            }
        }

        /// <summary>
        /// Does nothing when the id is unknown or the document is not a MeetlatDocument.
        /// </summary>
        public void SetMeetlatDataId(string documentId, string meetlatDataId)
        {
            MeetlatDocument document = ((IDocumentPanelController)Items.GetItem(documentId))?.Document as MeetlatDocument;
            if (document != null)
            {
                document.SetMeetlatDataId(meetlatDataId);
            }
        }

        public void UpdateMeetlatRibbonCurrentDocument()
        {
            MeetlatDocument document = GetCurrentMeetlatDocument();
            if(document != null)
            {
                UpdateMeetlatRibbon(document.DocId);
            }
        }

        /// <summary>
        /// Example: a document without MeetlatData gives (true, false), so evaluating is enabled
        /// and retrieving a result is disabled. Once data is attached it gives (false, true).
        /// </summary>
        public void UpdateMeetlatRibbon(string documentId)
        {
            if (SetMeetlatRibbonsDelegate != null)
            {
                MeetlatDocument document = ((IDocumentPanelController)Items.GetItem(documentId))?.Document as MeetlatDocument;
                // With the delegate set but the id not resolving to a MeetlatDocument, nothing is
                // updated.
                if (document != null)
                {
                    SetMeetlatRibbonsDelegate(document.MeetlatData == null, document.MeetlatData != null);
                }
            }
            else
            {
                InvalidateRibbons();
            }
        }

        public bool CurrentDocumentHasMeetlatResults()
        {
            MeetlatDocument document = GetCurrentMeetlatDocument();
            return document != null && document.MeetlatData != null;
        }

        /// <summary>
        /// Order matters. The evaluation is removed, the data is cleared, and the panel is reset.
        /// setUpPanel then reapplies the kinds of text and annotation defaults, and the ribbon
        /// finally reports (true, false).
        /// </summary>
        public void CurrentDocumentResetMeetlatAndRestart()
        {
            IDocumentPanelController current = GetCurrentControl();
            if (current != null)
            {
                MeetlatDocument document = current.Document as MeetlatDocument;
                MeetlatPanel panel = current.Panel as MeetlatPanel;
                if (document != null && panel != null)
                {
                    document.RemoveEvaluation(); // Also removes Meetlat ID
                    document.MeetlatData = null;
                    panel.ResetResultsForRestart();
                    setUpPanel(panel);
                    UpdateMeetlatRibbon(document.DocId);
                }
            }
        }

        /// <summary>
        /// Looks up by id rather than the current document, so it works for any registered
        /// document.
        /// </summary>
        public override bool DocumentHasMeetlatResults(string docId)
        {
            MeetlatDocument document = ((IDocumentPanelController)Items.GetItem(docId))?.Document as MeetlatDocument;
            return document != null && document.MeetlatData != null;
        }

        /// <summary>
        /// Requires a current document, because HasEvaluation is read directly.
        /// </summary>
        public bool CurrentDocumentHasEvaluation()
        {
            KTWordDocument document = GetCurrentKTWordDocument();
            return document.HasEvaluation;
        }

        /// <summary>
        /// A non-null list is copied into the panel's checked types before marking, so later
        /// changes to the caller's list do not reach the panel. Null keeps the panel's current
        /// selection.
        /// </summary>
        public void ShowMarkingsCurrentDocument(List<string> showTheseAnnotationTypes = null)
        {
            IDocumentPanelController current = GetCurrentControl();
            if(current != null && current.Document != null)
            {
                WordDocument wordDocument = current.Document as WordDocument;
                if(wordDocument != null)
                {
                    bool readOnly = wordDocument.IsReadOnly();
                    if (readOnly)
                    {
                        SetCurrentDocumentReadOnly(false);
                    }
                    // Clearing first means only the annotations written by the next call remain.
                    current.Document.ClearAllAnnotations();
                    if(showTheseAnnotationTypes != null)
                    {
                        current.Panel.CheckedAnnotationTypes = new List<string>(showTheseAnnotationTypes);
                    }
                    current.Document.MarkSelectedAnnotationTypes(null);
                    SetCurrentDocumentReadOnly(readOnly);
                }
            }
        }

        /// <summary>
        /// Targets a document by id and leaves the panel's checked types unchanged.
        /// </summary>
        public void ShowMarkingsForDocument(string docId)
        {
            MeetlatDocument document = ((IDocumentPanelController)Items.GetItem(docId))?.Document as MeetlatDocument;
            if (document != null)
            {
                WordDocument wordDocument = document;
                if (wordDocument != null)
                {
                    bool readOnly = wordDocument.IsReadOnly();
                    if (readOnly)
                    {
                        SetDocumentReadOnly(docId, false);
                    }
                    document.ClearAllAnnotations();
                    document.MarkSelectedAnnotationTypes(null);
                    SetDocumentReadOnly(docId, readOnly);
                }
            }
        }

        public void SetCurrentDocumentReadOnly(bool readOnly)
        {
            MeetlatDocument doc = GetCurrentMeetlatDocument();
            // Does nothing when the current document is not a MeetlatDocument.
            doc?.SetReadOnly(readOnly);
        }

        public void SetDocumentReadOnly(string docId, bool readOnly)
        {
            MeetlatDocument doc = ((IDocumentPanelController)Items.GetItem(docId))?.Document as MeetlatDocument;
            doc?.SetReadOnly(readOnly);
        }

        // Called from ribbon, handles the call to start a Meetlat session
        public void StartMeetlatSessionCurrentDocument(object ribbon)
        {
            IDocumentPanelController current = GetCurrentControl();
            if(current != null && current.Document != null && current.Panel != null)
            {
                MeetlatPanel panel = current.Panel as MeetlatPanel;
                panel.ShowPanel();
            }
        }                

        // Called from ribbon, handles the call to start a Meetlat result session
        public async Task StartMeetlatResultSessionCurrentDocument(object ribbon)
        {            
            log.Info("StatMeetlatResultSessionCurrentDocument");
            IDocumentPanelController current = GetCurrentControl();
            if (current != null && current.Document != null && current.Panel != null)
            {
                MeetlatPanel panel = current.Panel as MeetlatPanel;
                // When results are not yet shown, a fresh result session starts with a new
                // analysis. When they are already shown, the panel returns to the current
                // question.
                if (panel != null && !panel.ViewingResults)
                {
                    // ContinueStartMeetlatResultSession clears this flag when the check's callback
                    // runs.
                    panel.StartingMeetlatResults = true;
                    panel.SetProblemOverviewChecked(false, false);
                    // Awaited before hiding the kind-of-text choice and showing the panel.
                    await CallKTAnalysisAsync(true);
                    panel.HideKindOfText();
                    panel.ShowPanel();
                }
                else if (panel != null && panel.ViewingResults)
                {
                    panel.GoToCurrentQuestion();
                    panel.ShowPanel();
                }
                else
                {
                    log.Info("StartMeetlatResultSessionCurrentDocument: no current Meetlat panel found");
                }
            }
            else
            {
                log.Info("StartMeetlatResultSessionCurrentDocument: no current Meetlat controller found");
            }
        }

        // Only used when a Meetlat session is started after an Meetlat analysis was already performed, so any analysis that is performed at
        // this point is the one to wait for.
        private async void ContinueStartMeetlatResultSession(KTEvaluateResponse response, IDocumentPanelController current)
        {
            log.Info("ContinueStartMeetlatResultsSession");
            MeetlatDocument doc = current.Document as MeetlatDocument;
            MeetlatPanel panel = current.Panel as MeetlatPanel;
            if (doc != null && panel != null)
            {
                panel.StartingMeetlatResults = false;
                MeetlatDocumentData docData = doc.MeetlatData;
                if (docData != null)
                {
                    List<MeetlatQuestion> questions = await GetMeetlatQuestions(docData.DocumentType, docData.LabelId);
                    docData.MergeAnswersIntoQuestions(questions);
                    MergeLanguageLevelsIntoResults(doc, docData);
                    panel.StartShowingResults(docData, questions);
                    panel.ShowPanel();

                }
                else
                {
                    log.Info("StartMeetlatResultSessionCurrentDocument: no Meetlat document data found");
                }
            }
            else
            {
                log.Info("StartMeetlatResultSessionCurrentDocument: no Meetlat document or panel found");
            }
            // Reached on each branch, so the UI is released even when no data or panel was found.
            KTEventHandlers.UnbusyUI(current);
        }

        /// <summary>
        /// Fills in suggested language-level and salutation answers on the given questions, based
        /// on the current document.
        /// </summary>
        public void MergeKTProposedAnswersIntoQuestions(List<MeetlatQuestion> questions)
        {
            MeetlatDocument document = GetCurrentMeetlatDocument();
            if (document != null)
            {
                TeltarexRecommendedAnswers.setSuggestedLanguageLevelAnswers(document, questions);
                TeltarexRecommendedAnswers.setSuggestedSalutationAnswers(document, questions);
            }
        }

        public void MergeLanguageLevelsIntoResultsCurrentDocument(MeetlatDocumentData results)
        {
            MeetlatDocument document = GetCurrentMeetlatDocument();
            if (document != null)
            {
                MergeLanguageLevelsIntoResults(document, results);
            }
        }

        /// <summary>
        /// Runs only when the document has a language level and the results lack the language-level
        /// category, so a second call adds nothing. Both arguments must be non-null.
        /// </summary>
        public void MergeLanguageLevelsIntoResults(MeetlatDocument doc, MeetlatDocumentData data)
        {
            string taalNiveau = Properties.Resources.MeetlatLanguageLevelCategory;
            log.InfoFormat("MergeLanguageLevels {0}", doc.DocLanguageLevel);
            log.InfoFormat("MergeLanguageLevels: MeasuringPointsResults.ContainsKey = {0}", data.MeasuringPointsResults.ContainsKey(taalNiveau));
            if (!string.IsNullOrEmpty(doc.DocLanguageLevel) && !data.MeasuringPointsResults.ContainsKey(taalNiveau))
            {
                // The order of this list sets the order of the measuring-point results.
                List<String> METRICS = new List<String> { "DUUR_WOORD", "COMPLEX_SENTENCE", "LONGPARAGRAPH", "LONGSENTENCE",
                        "PASSIVE_SENTENCE", "VAKTERM" };

                Dictionary<string, string> modulesLanguageLevel = doc.GetModulesLanguageLevelsRounded();
                log.InfoFormat("MergeLanguageLevels: modulesLanguageLevel = null? {0}", modulesLanguageLevel == null);
                if (modulesLanguageLevel != null)
                {
                    AnnotationTypeDisplayMap mapping = KTConfigController.GetConfiguration().GetAnnotationTypeDisplayMap();

                    var results = new List<Tuple<string, string>>();
                    METRICS.ForEach(m =>
                    {
                        // Keys match by substring. Example: modules {"VAKTERM": "B2",
                        // "LONGSENTENCE": "B1"} give [(LONGSENTENCE display, B1), (VAKTERM
                        // display, B2)], following the order of METRICS. Keys matching no metric
                        // are dropped.
                        modulesLanguageLevel.Keys.Where(k => k.Contains(m)).ToList().ForEach(k =>
                        {
                            // Uses the display name from the mapping when one exists, otherwise
                            // the raw key.
                            results.Add(Tuple.Create(mapping.ContainsKey(k) ? mapping[k] : k, modulesLanguageLevel[k]));
                        });
                    });

                    // Add would throw on a duplicate key, but the ContainsKey check above rules
                    // that out.
                    data.MeasuringPointsResults.Add(taalNiveau, results);
                    // Inserted at index 0, so the language level comes first among the category
                    // results.
                    data.CategoryResults.Insert(0, Tuple.Create(taalNiveau, doc.DocLanguageLevel));
                }
            }
            log.InfoFormat("MergeLanguageLevels: CategoryResults contains taalniveau {0}", data.CategoryResults.Any(e => e.Item1.Equals(taalNiveau)));
        }

        public MeetlatDocument GetCurrentMeetlatDocument()
        {            
            MeetlatDocument document = GetCurrentDocument() as MeetlatDocument;
            // Logged on every call, including calls from ribbon state checks.
            log.InfoFormat("Getting current MeetlatDocument is not null: {0}", (document != null));
            return document;
        }

        public override void DoSelectionChange()
        {
            MeetlatDocument doc = GetCurrentMeetlatDocument();
            if (doc != null)
            {
                // Forwards the current selection of the current Meetlat document, with its panel,
                // to the shared selection handler.
                WordApplicationEventHandlers.application_WindowSelectionChange(doc.GetCurrentSelection(), doc, GetCurrentPanel(), true);
            }
        }

        protected override void destroyItem(string documentID)
        {
            // The entry is removed before its panel is destroyed, so later lookups by this id no
            // longer find it.
            IDocumentPanelController deleted = Items.RemoveItem(documentID);
            if (deleted != null)
            {
                log.InfoFormat("destroyItem - destroying panel for document: {0}", documentID);
                PanelFactory.DestroyPanel(deleted.Panel);
                // Runs only when an entry existed for the id.
                RemoveDocumentForActiveMeetlat?.Invoke(documentID);
            }
            else
            {
                log.InfoFormat("destroyItem - no panel to destroy for document: {0}", documentID);
            }
        }

        protected override void SaveHandler_AfterSaveEvent(Microsoft.Office.Interop.Word.Document doc, bool isClosed, string originalDocId)
        {
            log.InfoFormat("EVENT: SaveHandler_AfterSaveEvent - document: {0}", doc.FullName);
            // Queued on the dispatcher at Normal priority, so it runs after this handler returns.
            // It acts on whichever document is current at that time, not on the saved doc.
            UserDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate { KTMeetlatWordAddInController.Instance.ChangeToTorbeRelCurrentDocument(); }));
        }
    }
}
