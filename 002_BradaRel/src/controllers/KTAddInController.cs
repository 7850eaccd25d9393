/*
 * Core of an Office add-in controller: it keeps one controller per open document in Items, creates
 * the web service proxy on first use, loads configuration, and sends personal word list requests
 * to the web service. The constructor reads the configuration, installs the keyboard hook and
 * picks a session id. LoadConfigAsync then fetches the configuration through the proxy, and
 * UpdateConfigSettings applies new settings to every open panel. Failures go into a static fatal
 * error list. EnterFailedState shows that list once, hides the task panes and destroys every item.
 * Host-specific work is left to the abstract and virtual members, and Instance throws until
 * _Instance has been assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BradaRel.authentication;
using BradaRel.config;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.forms;
using BradaRel.model;
using BradaRel.model.configuration;
using BradaRel.model.documentobjects;
using BradaRel.model.wordlist;
using BradaRel.panels;
using BradaRel.webservice;
using BradaRel.webservice.messages;
using BradaRel.webservice.tokens;

namespace BradaRel.controllers
{
    /// <summary>
    /// Abstract base for the host-specific controllers. The static fields below are shared by every
    /// instance and by the static helpers, so they act as process-wide state.
    /// </summary>
    public abstract class KTAddInController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTAddInController));

        // Indicates whether the host application is Word (or Outlook) 2016, older or newer
        public static double HostApplicationVersion = 1.0;
        public static string HostApplicationName = String.Empty;
        public static string HostApplicationFullVersion = String.Empty;

        /// <summary>
        /// Guards FailedState, so that InFailedState and EnterFailedState see a consistent value
        /// and EnterFailedState runs its body at most once.
        /// </summary>
        protected static readonly object staticSyncLock = new object();

        /// <summary>
        /// Ribbon callbacks supplied by the host. InvalidateRibbons is invoked with a null check,
        /// but GetAssemblyVersion calls GetAddInAssembly directly, so that delegate must be
        /// assigned before it is used.
        /// </summary>
        public static ToggleRibbonButtonDelegate TogglePanelVisibleButton;
        public static ToggleRibbonButtonDelegate ToggleRibbonCheckButtonEnabled;
        public static GetAddInAssemblyDelegate GetAddInAssembly;
        public static InvalidateRibbonsDelegate InvalidateRibbons;

        /// <summary>
        /// Singleton backing field. Instance reads it and throws while it is null, whereas
        /// EnterFailedState and Shutdown test it for null themselves.
        /// </summary>
        protected static KTAddInController _Instance;

        /// <summary>
        /// Per-document controllers keyed by document id. The lookup, rename and removal methods
        /// below all work on this collection.
        /// </summary>
        public DocumentPanelConcurrentCollection Items;
        protected IPanelFactory PanelFactory;
        /// <summary>
        /// GetCurrentControl returns this field; GetCurrentPanel, GetCurrentDocument and the
        /// null-controller fallbacks treat a null value as "no active document".
        /// </summary>
        protected IDocumentPanelController CurrentControl;
        protected ClearSelectedAnnotations KeyDownHook;     // Global registration of keyboard events to determine shortcuts
        private IWebServiceProxy _WebServiceProxy = null;    // The web services for retrieving specific pronounciations, word lists, etc. 
        /// <summary>
        /// Filled by getSessionId, either from the configuration or with a new GUID, in the
        /// constructor and again in UpdateConfigSettings.
        /// </summary>
        private string _SessionId;                          // Used in the web service calls. It tracks the client session.

        private AutoRecoverController _AutoRecoverController;   // Manages the check for if the addin should or should not be used

        /// <summary>
        /// Starts as true, and the constructor and UpdateConfigSettings then overwrite it from
        /// ShowPanelOnStartup.
        /// </summary>
        protected bool _ShowPanelButtonChecked = true;

        /// <summary>
        /// Issue 1313: Ensure all exceptions caught by the EntryPoin are never thrown again by the AddInController,
        /// i.e. it gets stuck in a failed state and the user will get notified.
        /// </summary>
        private static List<string> _FatalErrors = new List<string>();

        #region Propert members
        public bool SaveWithMarkings { get; set; }
        public Annotation SelectedAnnotation { get; set; }
        /// <summary>
        /// The setter stores the value, then asks the derived class to update panel visibility,
        /// then asks the host to redraw the ribbons if InvalidateRibbons is assigned.
        /// </summary>
        public virtual bool ShowPanelButtonChecked
        {
            get { return _ShowPanelButtonChecked; }
            set
            {
                log.InfoFormat($"Set ShowPanelButtonChecked to {value}");
                _ShowPanelButtonChecked = value;
                UpdatePanelVisibility();
                InvalidateRibbons?.Invoke();
            }
        }
        /// <summary>
        /// Created lazily on first read. If the configuration is null or construction throws, a
        /// fatal error is recorded and null is returned. The field then stays null, so the next
        /// read tries again and records another error if it fails again.
        /// </summary>
        public IWebServiceProxy WebServiceProxy
        {
            get
            {
                if (_WebServiceProxy == null)
                {
                    try
                    {
                        KTConfiguration config = KTConfigController.GetConfiguration();

                        if (config != null)
                        {
                            // With StubWebservice set, no URL is read and the stub replaces the
                            // real service.
                            if (config.StubWebservice)
                            {
                                log.Info("WebServiceProxy - creating KTWebServiceProxyStub");
                                // Just for testing as the real webservice is not implemented
                                _WebServiceProxy = new KTWebServiceProxyStub();
                            }
                            else
                            {
                                String webserviceUrl = config.WebserviceURL;

                                // Build the actual webservice
                                log.Info(String.Format("WebServiceProxy - creating KTWebServiceProxy for: {0}",
                                                        webserviceUrl));

                                // The real proxy combines the service, the configured URL and an
                                // Azure AD token service used for authentication.
                                _WebServiceProxy = new KTWebServiceProxy(new KTWebService(),
                                    webserviceUrl, new AzureAdTokenService());
                            }
                        }
                        else
                        {
                            // This is a serious unrecoverable error
                            log.Fatal($"get_WebServiceProxy config is null, cannot recover from this");
                            AddFatalError($"get_WebServiceProxy: config is null, cannot recover from this");
                        }
                    }
                    catch (Exception ex)
                    {
                        // This is a serious unrecoverable error
                        log.Fatal($"get_WebServiceProxy exception occured, cannot recover from this. ", ex);
                        AddFatalError($"get_WebServiceProxy: exception occured, cannot recover from this. ", ex);
                    }
                }

                return _WebServiceProxy;
            }

        }

        /// <summary>
        /// Read-only for callers; only the constructor and UpdateConfigSettings change it.
        /// </summary>
        public string SessionId
        {
            get { return _SessionId; }
        }
        public Uri OurWordListUrl { get; set; }
        /// <summary>
        /// Both accessors forward to the current control, so they need one: with no current control
        /// they dereference null and throw.
        /// </summary>
        public bool SkipRemarking
        {
            get
            {
                return GetCurrentControl().SkipRemarking;
            }
            set
            {
                GetCurrentControl().SkipRemarking = value;
            }
        }


        #endregion

        public delegate void ToggleRibbonButtonDelegate(bool value);
        public delegate System.Reflection.Assembly GetAddInAssemblyDelegate();
        public delegate void InvalidateRibbonsDelegate();
        public delegate void EnteredFailedStateDelegate();

        /// <summary>
        /// Issue 1313: Ensure all exceptions caught by the EntryPoin are never thrown again by the AddInController,
        /// i.e. it gets stuck in a failed state and the user will get notified.
        /// </summary>
        private static bool FailedState = false;
        /// <summary>
        /// Invoked inside the static lock, once, after all items have been destroyed.
        /// </summary>
        public static EnteredFailedStateDelegate EnteredFailedState;

        #region Constructors

        /// <summary>
        /// The order below matters: Items and the factory come first, then the configuration drives
        /// the keyboard hook, the session id and the panel default, and AutoRecoverController
        /// receives this instance last.
        /// </summary>
        protected KTAddInController(IPanelFactory factory)
        {
            Items = new DocumentPanelConcurrentCollection();
            PanelFactory = factory;

            KeyDownHook = new ClearSelectedAnnotations();
            OurWordListUrl = null;

            // Sets the key down hook
            KTConfiguration config = KTConfigController.GetConfiguration();

            // Reduces to "no configuration, or UseKeyboardHandler is set", so the hook is also
            // installed when no configuration exists yet.
            if (config == null || (config != null && config.UseKeyboardHandler))
            {
                WindowsKeyDownHook.SetHook(KeyDownHook);
            }

            _SessionId = getSessionId(config);
            SaveWithMarkings = false;

            log.InfoFormat("SessionId: {0}", _SessionId);

            // Without a configuration the panel defaults to visible.
            _ShowPanelButtonChecked = config != null ? config.ShowPanelOnStartup : true;
            _AutoRecoverController = new AutoRecoverController(this, 5);
        }
        #endregion

        #region AutoRecover controls
        public abstract void ToggleAutoRecover(bool on);
        public abstract void SetAutoSave(IDocument document, bool value);

        /// <summary>
        /// Does nothing for an unknown docId, or when the derived class reports that the add-in did
        /// not change AutoSave for that document.
        /// </summary>
        public void RemoveDocumentAnalysisIfKTChangedAutoSave(string docId, bool clearMarkings, bool restoreAutoSave = false)
        {
            var controller = Items.GetItem(docId);
            if (controller != null && KTChangedAutoSave(controller.Document))
            {
                RemoveDocumentAnalysis(controller, clearMarkings, restoreAutoSave);
            }
        }

        /// <summary>
        /// A null controller falls back to the current control. When that is also null, both
        /// warnings are logged and nothing else happens. Note that restoreAutoSave only takes
        /// effect in the full-removal branch.
        /// </summary>
        public void RemoveDocumentAnalysis(IDocumentPanelController controller, bool clearMarkings, bool restoreAutoSave = false)
        {
            IDocument document = null;
            IPanel panel = null;
            if (controller == null)
            {
                controller = Instance.GetCurrentControl();
            }
            document = controller?.Document;
            panel = controller?.Panel;
            if (document != null)
            {
                log.InfoFormat($"RemoveDocumentAnalysis - document: {document.DocId}");
                // For example, with clearMarkings false but ChangedSelectedLanguageLevel true, the
                // whole evaluation is removed and the flag is reset. The next call with
                // clearMarkings false then only removes annotations.
                if (clearMarkings || (panel != null && panel.ChangedSelectedLanguageLevel))
                {
                    document.RemoveEvaluation();
                    if (panel != null)
                        panel.ChangedSelectedLanguageLevel = false;
                    if (restoreAutoSave)
                    {
                        RestoreAutoSave(document);
                    }
                }
                else
                {
                    document.RemoveAllAnnotations();
                }

            }
            else
            {
                log.Warn($"RemoveDocumentAnalysis - failed to retrieve current document");
            }

            // The panel is reset even when no document was found.
            if (panel != null)
            {
                panel.SetELearning(null);
                panel.SetMeetlat(false, false);
                panel.ClearPanel();
            }
            else
            {
                log.Warn($"RemoveDocumentAnalysis - failed to retrieve current panel");
            }
        }

        /// <summary>
        /// Static helper. A null controller falls back to Instance, which throws if the singleton
        /// is not set.
        /// </summary>
        public static void ClearMarkings(IDocumentPanelController controller)
        {
            IDocument document = null;

            if (controller != null)
            {
                document = controller.Document;
            }
            else
            {
                document = Instance.GetCurrentDocument();
            }
            if (document != null)
            {
                log.InfoFormat($"ClearMarkings - Start for '{document.DocId}'");
                document.ClearAllAnnotations();
                log.Info("ClearMarkings - Finished");
            }
        }
        #endregion

        protected readonly Object syncLock = new Object();

        #region Singleton
        public static KTAddInController Instance
        {
            get
            {
                if (_Instance != null)
                {
                    return _Instance;
                }

                throw new System.InvalidOperationException("Controller not initialized");
            }
        }
        #endregion

        #region Fatal Errors
        /// <summary>
        /// The exception text is appended after a newline, so ShowFatalErrors shows the message and
        /// the stack trace together.
        /// </summary>
        public static void AddFatalError(string message, Exception ex = null)
        {
            if (ex != null)
            {
                message += Environment.NewLine + ex.ToString();
            }
            // Nothing in this class clears the list, so once an entry is added HasFatalErrors
            // stays true.
            _FatalErrors.Add(message);
        }

        public static bool HasFatalErrors()
        {
            return (_FatalErrors.Count > 0);
        }

        public static bool InFailedState()
        {
            lock (staticSyncLock)
            {
                return FailedState;
            }
        }

        /// <summary>
        /// The FailedState check makes the body run only on the first call. It shows the collected
        /// errors, hides every visible task pane, calls destroyItem for every item, and then raises
        /// EnteredFailedState.
        /// </summary>
        public static void EnterFailedState()
        {
            lock (staticSyncLock)
            {
                if (!FailedState)
                {
                    FailedState = true;
                    ShowFatalErrors();

                    if (_Instance != null && _Instance.Items != null && _Instance.Items.Count > 0) 
                    {
                        foreach (var itm in _Instance.Items)
                        {
                            if (itm.Value != null && itm.Value.Panel != null &&
                                itm.Value.Panel.TaskPane != null && itm.Value.Panel.TaskPane.Visible)
                            {
                                itm.Value.Panel.TaskPane.Visible = false;
                            }
                            // destroyItem runs for every item, whether or not its pane was
                            // visible.
                            _Instance.destroyItem(itm.Key);
                        }
                    }

                    if (EnteredFailedState != null)
                    {
                        EnteredFailedState();
                    }
                }
            }
        }

        /// <summary>
        /// Empty by default; the derived controllers supply the per-document cleanup.
        /// </summary>
        protected virtual void destroyItem(string documentID)
        {
        }

        /// <summary>
        /// All collected errors are joined with newlines into one fatal message.
        /// </summary>
        public static void ShowFatalErrors()
        {
            UserFeedBack.ShowFatalMessage(String.Join(Environment.NewLine, _FatalErrors), null);
        }
        #endregion 

        #region Load configuration

        /// <summary>
        /// Uses the derived class's registry path. Any exception, including the one Instance throws
        /// when uninitialised, is recorded as fatal and turned into a false result.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> LoadConfigAsync()
        {
            try
            {
                return await LoadConfigAsync(Instance.GetRegistryPath(), "InstallDateTime");
            }
            catch (Exception ex)
            {
                log.Fatal("Exception in KTAddInController.LoadConfigAsync()", ex);
                AddFatalError("Exception in KTAddInController.LoadConfigAsync()", ex);
            }
            return false;
        }

        /// <summary>
        /// Initializes the config controller first, because UsingAzure and GetConfiguration read
        /// from it.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> LoadConfigAsync(string installDateRegPath, string installDateRegKey = "InstallDateTime")
        {
            log.InfoFormat($"LoadConfigAsync - installDateRegPath='{installDateRegPath}'");

            KTConfigController.Init(installDateRegPath, installDateRegKey);

            // In Azure mode the configuration is fetched only when ShortProductName does not
            // contain "Outlook" and an account is connected; otherwise the result is false. If
            // ShortProductName is null, the ?. chain yields null, null == false is false, and the
            // method returns false without fetching.
            if (KTConfigController.UsingAzure())
            {
                if (KTConfigController.GetConfiguration()?.ShortProductName?.Contains("Outlook") == false)
                {
                    if (await WebServiceProxy.HasAzureAccountConnected(true))
                    {
                        log.Info("LoadConfigAsync - Azure account found with valid credentials, so running config call");
                        return await KTConfigController.GetConfigFromWebserviceAsync(WebServiceProxy);
                    }
                }
                return false;
            }

            // Outside Azure mode the configuration is always fetched from the web service.
            return await KTConfigController.GetConfigFromWebserviceAsync(WebServiceProxy);
        }

        /// <summary>
        /// Session id and panel default are derived exactly as in the constructor. The panel loop
        /// runs under syncLock so the problem overviews are rebuilt with the new settings.
        /// </summary>
        public virtual void UpdateConfigSettings(KTConfiguration config)
        {
            _SessionId = getSessionId(config);
            _ShowPanelButtonChecked = config != null ? config.ShowPanelOnStartup : true;

            log.InfoFormat($"UpdateConfigSettings - Re-initializing SessionId = {_SessionId}, showPanelButtonChecked = {_ShowPanelButtonChecked}");
            lock (syncLock)
            {
                // Issue 1242: Make sure problem oerviews are rebuiles based on the new config settings
                log.InfoFormat($"UpdateConfigSettings - Re-initializing problem overviews for {Items.Count} existing panels");
                foreach (var controller in Items.Values)
                {
                    // Controllers without a panel are skipped. DesiredLanguageLevel is updated
                    // only when a configuration is given, while the overviews and the awareness
                    // notice are refreshed regardless.
                    if (controller.Panel == null)
                        continue;
                    controller.Panel.InitializeProblemOverviews(null);
                    if (config != null)
                        controller.Panel.DesiredLanguageLevel = config.DefaultLangLevel;
                    controller.Panel.SetAwarenessNotice();
                }
            }
        }

        #endregion

        #region Helpers 
        /// <summary>
        /// Keeps only the first two dot-separated parts. For example, "16.0.4266.1001" becomes
        /// "16.0", which parses as 16.0, and "16" is parsed as is. Invariant culture makes "." the
        /// decimal separator on every locale.
        /// </summary>
        public static double ParseVersion(string longVersion)
        {
            String[] verParts = longVersion.Split('.');

            String versionToTest = longVersion;
            if (verParts.Length > 1)
            {
                versionToTest = verParts[0] + '.' + verParts[1];
            }

            double Version_Number = 15; // Assume the latest version if we cannot determine it

            try
            {
                // On a parse failure such as "abc", the default 15 stays in place.
                Version_Number = System.Convert.ToDouble(versionToTest, System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            catch (Exception ex)
            {
                // Just accept the default version
                log.Warn("Failed to parse Office version string", ex);
            }
            return Version_Number;
        }
        #endregion

        #region Abstract members
        public abstract void StartUndoRecord(string actionName);
        public abstract void EndUndoRecord();

        public abstract void SetApplicationScreenUpdate(bool value);

        public abstract bool IsScreenUpdateBusy();
        public abstract void SelectNeighborAnnotation(bool next, string category = null);
        public abstract int SaveAsWithMarkings();
        public abstract string GetSelectedWords(bool lowercase);
        public abstract string GetRegistryPath();
        public abstract void UpdatePanelVisibility();
        public abstract void CollapseCurrentSelectionToEnd();
        public abstract bool KTChangedAutoSave(IDocument document);
        public abstract bool UserChangedAutoSave(IDocument document);
        public abstract void RestoreAutoSave(IDocument document);
        public abstract System.Threading.Tasks.Task ReCheckCurrentDocumentAsync();
        public abstract IDocumentPanelController GetControllerForControl<T>(T control);

        #endregion Abstract members

        #region Shutdown
        /// <summary>
        /// Runs only when the singleton exists: it removes the global keyboard hook and cancels any
        /// auto-recover deactivation interval.
        /// </summary>
        public virtual void Shutdown()
        {
            if (_Instance != null)
            {
                WindowsKeyDownHook.UnHook();
                _AutoRecoverController.CancelDeactive();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Virtual so a derived host can work out the active document's controller instead of using
        /// the stored field.
        /// </summary>
        public virtual IDocumentPanelController GetCurrentControl()
        {
            return CurrentControl;
        }

        /// <summary>
        /// Null when there is no current control; the panel itself may also be null.
        /// </summary>
        public IPanel GetCurrentPanel()
        {
            var controller = GetCurrentControl();
            if (controller == null)
            {
                return null;
            }
            return controller.Panel;
        }

        public IDocument GetCurrentDocument()
        {
            var controller = GetCurrentControl();
            if (controller == null)
            {
                return null;
            }
            return controller.Document;
        }

        /// <summary>
        /// Clears unless checkSaveSettings and KeepMarkingsOnSave are both true. For example, with
        /// checkSaveSettings false the markings are always cleared. An unknown docId does nothing.
        /// </summary>
        public void ClearCurrentMarkingsOnDocument(string docId, bool checkSaveSettings = false)
        {
            var controller = Items.GetItem(docId);

            if (controller != null)
            {
                if ((checkSaveSettings && controller.KeepMarkingsOnSave) == false)
                {
                    ClearMarkings(controller);
                }
            }
        }

        public void ClearCurrentMarkingsAndRestoreOriginalFormatting(string docId)
        {
            var controller = Items.GetItem(docId);

            if (controller != null)
            {
                var document = controller.Document;
                var panel = controller.Panel;
                if (document != null)
                {
                    log.InfoFormat("ClearCurrentMarkingsAndRestoreOriginalFormatting - executing on document: {0}", docId);
                    // Passes true only when neither the document's KeepMarkingsOnSave nor the
                    // global SaveWithMarkings asks to keep markings.
                    document.ClearCurrentMarkingsAndRestoreOriginalFormatting(!controller.KeepMarkingsOnSave && !SaveWithMarkings, panel);
                }
            }
        }

        /// <summary>
        /// Applies only when SaveWithMarkings is off. It clears the markings with the per-document
        /// keep setting respected, then makes the panel remember its checks and uncheck the problem
        /// overview.
        /// </summary>
        public void ClearCurrentMarkingsOnDocumentSave(string docId)
        {
            if (SaveWithMarkings == false)
            {
                ClearCurrentMarkingsOnDocument(docId, true);

                var controller = Items.GetItem(docId);
                if (controller?.Panel != null)
                {
                    controller.Panel.RememberChecks();
                    controller.Panel.SetProblemOverviewChecked(false, true);
                }

            }
        }

        /// <summary>
        /// No-op for an unknown id or a controller without a document.
        /// </summary>
        public void RestoreOriginalTextFormatting(string docId)
        {
            log.InfoFormat("RestoreOriginalTextFormatting - document: {0}", docId);

            var controller = Items.GetItem(docId);
            
            if (controller?.Document != null)
            {
                log.InfoFormat("RestoreOriginalTextFormatting - executing on document: {0}", docId);
                controller.Document.RestoreOriginalTextFormatting();
            }
        }
        
        /// <summary>
        /// Returns null when the ids are equal; otherwise it returns whatever Items.UpdateItemId
        /// returns for the renamed entry.
        /// </summary>
        public IDocumentPanelController UpdateDocumentId(string oldId, string newId)
        {
            IDocumentPanelController controller = null;

            if (oldId != newId)
            {
                log.InfoFormat("UpdateDocumentId - changing Id for document '{0}' to '{1}'", oldId, newId);
                controller = Items.UpdateItemId(oldId, newId);
            }
            return controller;
        }

        #endregion

        #region ??
        /// <summary>
        /// On Unix, xdg-open receives the absolute URI in quotes. Elsewhere Process.Start hands the
        /// URL string to the system's default handler.
        /// </summary>
        public void OpenURLInBrowser(Uri url)
        {
            log.InfoFormat("OpenURLInBrowser - {0}", url.ToString());
            // Mono does not open a URL by itself: the desktop's opener does.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("xdg-open", "\"" + url.AbsoluteUri + "\"");
            else
                System.Diagnostics.Process.Start(url.ToString());
        }

        /// <summary>
        /// The category comes from the configured annotation type, so a configuration must be
        /// loaded. The request carries an empty text word and false as its third argument, where
        /// AddWordRemovedToMyWordListAsync passes the text word and true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AddWordAddedToMyWordListAsync(string word, string annotationType, SortedSet<string> alternatives, string description = "")
        {
            var config = KTConfigController.GetConfiguration();
            var category = config.AnnotationTypeElements[annotationType].Category;

            log.InfoFormat($"AddWordAddedToMyWordListAsync - word: {word}, annotation type: {annotationType}, category: {category}, alternatives: {alternatives}, description: {description}");

            var request = new KTAddRemoveWordRequest(
                word,
                "",
                false,
                category,
                annotationType,
                alternatives.ToArray(),
                config.Username,
                config.GetPassword(),
                SessionId.ToString(),
                description);

            return await WebServiceProxy.WordAsync(request);
        }

        /// <summary>
        /// Works like the add request, with no alternatives and no description.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> AddWordRemovedToMyWordListAsync(string word, string wordInText, string annotationType)
        {
            var config = KTConfigController.GetConfiguration();
            var category = config.AnnotationTypeElements[annotationType].Category;

            // Any category containing "correctness" is sent as exactly "correctness".
            if (category.Contains("correctness"))
            {
                category = "correctness";
            }

            log.InfoFormat($"AddWordRemovedToMyWordListAsync - word: {word}, word in text: {wordInText}, annotation type: {annotationType}, category: {category}");

            var request = new KTAddRemoveWordRequest(
                word,
                wordInText,
                true,
                category,
                annotationType,
                new string[0],
                config.Username,
                config.GetPassword(),
                SessionId.ToString(),
                "");

            return await WebServiceProxy.WordAsync(request);
        }

        /// <summary>
        /// The word id is sent as a string, with the same credentials and session id as the other
        /// word list calls.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DeleteWordFromMyWordListAsync(long wordId)
        {
            log.InfoFormat($"DeleteWordFromMyWordListAsync - wordId: {wordId}");

            var config = KTConfigController.GetConfiguration();
            var request = new KTDeleteWordRequest(
                config.Username,
                config.GetPassword(),
                SessionId.ToString(),
                wordId.ToString());

            return await WebServiceProxy.DeleteWordAsync(request);
        }

        /// <summary>
        /// A null response is logged, and an empty WordList is returned instead of null, so callers
        /// can always enumerate the result.
        /// </summary>
        public async System.Threading.Tasks.Task<WordList> GetMyWordListAsync()
        {
            var config = KTConfigController.GetConfiguration();
            var result = await WebServiceProxy.GetWordsAsync(new KTWordsRequest(config.Username, config.GetPassword(), SessionId.ToString()));
            if (result != null)
            {
                log.InfoFormat($"GetMyWordList - retrieved {result.GetWords().Words.Count} words");

                return result.GetWords();
            }
            log.Error("GetMyWordList - Failed to retreive word list, response is null");

            return new WordList();
        }

        /// <summary>
        /// After the annotations are removed, the panel's problem counts are refreshed from the
        /// document's AnnotationTypeCounts so the panel matches the document.
        /// </summary>
        public void RemoveAnnotationsWithReasonOfTypeOnCurrentDocument(string reason, string annotationType)
        {
            var controller = GetCurrentControl();
            var document = controller?.Document;
            log.InfoFormat($"RemoveAnnotationsWithReasonOfTypeOnCurrentDocument - reason: '{reason}', document: '{document}'");

            if (document != null)
            {
                document.RemoveAnnotationsWithReasonOfType(reason, annotationType);
                var panel = controller?.Panel;
                if (panel != null)
                {
                    panel.UpdateProblemCounts(document.AnnotationTypeCounts, null);
                }
            }
        }

        /// <summary>
        /// Requires GetAddInAssembly to be assigned.
        /// </summary>
        public static Version GetAssemblyVersion()
        {
            return GetAddInAssembly().GetName().Version;
        }

        /// <summary>
        /// Empty by default; derived hosts may return their own identifier.
        /// </summary>
        public virtual string GetApplicationId()
        {
            return string.Empty;
        }

        /// <summary>
        /// Delegates to the AutoRecoverController created in the constructor.
        /// </summary>
        public virtual void DisableAutoRecoverForInterval()
        {
            _AutoRecoverController.StartDeactiveInterval();
        }
        #endregion

        #region Other public methods

        /// <summary>
        /// Allows support for the ribbon button - 'Persoonlijke Woordenlijst'/'wurdlistsjen'
        ///
        /// All checks should have been done in the ribbon controller.
        /// </summary>
        public bool ShowPersonalWordListOptions()
        {
            // Without a configuration this returns true. When the language is "fy", the buttons
            // also need a non-empty SessionId; other languages depend only on ShowWordListButtons.
            KTConfiguration config = KTConfigController.GetConfiguration();
            if (config != null)
            {
                if ("fy".Equals(config.Language))
                {
                    return (config.ShowWordListButtons &&
                            !String.IsNullOrEmpty(config.SessionId));
                }
                else
                {
                    return config.ShowWordListButtons;
                }
            }
            // There is no configuration, so we can't prevent somebody to use it
            return true;
        }

        /// <summary>
        /// Unlike the word list check above, a missing configuration here means false.
        /// </summary>
        public bool ShowReplaceAllInContextMenu()
        {
            KTConfiguration config = KTConfigController.GetConfiguration();
            return (config != null && config.ShowReplaceAllButton);
        }

        /// <summary>
        /// Default implementations below return neutral values (false, the Items lookup, 0) for
        /// derived hosts to override.
        /// </summary>
        public virtual bool DocumentHasMeetlatResults(string docId)
        {
            return false;
        }

        public virtual IDocumentPanelController GetDocumentPanelController(string docId)
        {
            return Items.GetItem(docId);
        }

        public virtual Int32 GetWinHandle()
        {
            return 0;
        }

        #endregion

        #region minimize/restore word 
        /// <summary>
        /// Empty defaults; derived hosts may override.
        /// </summary>
        public virtual void MinimizeAllWindows()
        {
        }
        public virtual void RestoreAllWindows()
        {
        }
        #endregion minimize/restore word

        // No-op in Word, used in Outlook to force a SelectionChanged event
        public virtual void DoSelectionChange()
        {
        }

        /// <summary>
        /// Uses the configured session id when it is non-empty; otherwise each call produces a new
        /// GUID, so repeated updates without one change the id every time.
        /// </summary>
        private string getSessionId(KTConfiguration config)
        {
            return ((config != null && !String.IsNullOrEmpty(config.SessionId)) ? config.SessionId : Guid.NewGuid().ToString());
        }
    }
}
