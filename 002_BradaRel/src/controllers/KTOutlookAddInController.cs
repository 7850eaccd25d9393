/*
 * Outlook-side singleton controller that keeps one document-and-panel controller per mail
 * inspector, keyed by an id computed from the inspector, and keeps CurrentControl, the key hook's
 * current document and a dialog fallback in step. AttachPanelToInspector builds a panel and
 * document for outgoing or draft mails edited in Word and stores them in Items.
 * SwitchToCurrentDocument and ReleaseCurrentDocument move CurrentControl under syncLock as windows
 * change, and RemoveDocument drops an entry and destroys its panel. Editor operations such as
 * screen updating, cursor and selection reach Word through the current document's inspector
 * WordEditor. Initialize must run before Instance is read, and COM objects fetched here are
 * released with ComObjectController.Cleanup once used.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BradaRel.model;
using Microsoft.Office.Interop.Outlook;
using BradaRel.diagnostics;
using BradaRel.model.color;
using BradaRel.eventhandlers;
using BradaRel.config;
using BradaRel.panels;
using Microsoft.Office.Core;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using BradaRel.diagnostics.report.action;

namespace BradaRel.controllers
{
    public class KTOutlookAddInController : KTAddInController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTOutlookAddInController));

        /// <summary>
        /// Static inspector remembered by GetWinHandle and MinimizeAllWindows; GetWinHandle prefers
        /// it over the active inspector, and RestoreAllWindows reactivates it, releases it and sets
        /// it back to null.
        /// </summary>
        private static Inspector WindowForHandler = null;


        /// <summary>
        /// Outlook application used for the active inspector, the inspector and explorer
        /// collections and the MAPI namespace.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Application Application;
        
        /// <summary>
        /// Snapshot of CurrentControl taken by BeforeOpeningDialog; GetCurrentControl falls back to
        /// it while CurrentControl is null, until AfterClosingDialog clears it.
        /// </summary>
        private IDocumentPanelController IPCForDialog;

        /// <summary>
        /// Only ToggleAutoRecover sets this; it records the requested state and changes nothing in
        /// Outlook.
        /// </summary>
        public bool AutoSave { get; private set; }

        // create a private constructor for the singelton pattern
        private KTOutlookAddInController(Microsoft.Office.Interop.Outlook.Application application, IPanelFactory factory) : base(factory)
        {
            Application = application;
            // The version string is kept twice: parsed into HostApplicationVersion and unchanged
            // in HostApplicationFullVersion.
            HostApplicationVersion = ParseVersion(application.Version);
            HostApplicationFullVersion = Application.Version;
            HostApplicationName = Application.Name;
        }

        public static void Initialize(Microsoft.Office.Interop.Outlook.Application application, IPanelFactory factory)
        {
            log.Info("Initialize KTOutlookAddInController");
            // Each call replaces any earlier instance with a new controller; nothing prevents a
            // second call.
            _Instance = new KTOutlookAddInController(application, factory);
        }

        /// <summary>
        /// The panel is attached when the new inspector is activated.
        /// </summary>
        public void AddDocument(Inspector inspector)
        {
            // The handler is created and not stored in this class; nothing is added to Items at
            // this point.
            new InspectorActivateHandler(inspector);
        }

        /// <summary>
        /// Returns the single instance of this class.
        /// </summary>
        public new static KTOutlookAddInController Instance
        {
            // Casts the base-class instance to this type; reading Instance before Initialize
            // throws InvalidOperationException.
            get { if (_Instance != null) return (KTOutlookAddInController)_Instance;
                throw new InvalidOperationException("Controller not initialized");
            }
        }

        public static bool IsInspectorUsingWord(Inspector inspector)
        {
            // Both checks must pass: the inspector is a Word mail and its editor type is Word; any
            // other editor type returns false.
            return inspector.IsWordMail() && inspector.EditorType == OlEditorType.olEditorWord;
        }

        public void RemoveDocument(KTOutlookDocument document)
        {
            string docId = document.DocId;
            // RemoveItem returns null for an unknown id, and then no panel is destroyed;
            // CurrentControl is not changed here.
            IDocumentPanelController c = Items.RemoveItem(docId);
            if (c != null)
            {
                PanelFactory.DestroyPanel(c.Panel);
            }
        }

        public KTOutlookDocument GetDocument(Inspector inspector)
        {
            // The id comes from the same GetDocumentId used when attaching, so a lookup only
            // succeeds for an inspector that AttachPanelToInspector registered; an entry whose
            // Document is not a KTOutlookDocument also gives null.
            string docId = BradaRel.model.KTOutlookDocument.GetDocumentId(inspector);
            IDocumentPanelController c = Items.GetItem(docId);
            if (c == null)
                return null;
            return c.Document as KTOutlookDocument;
        }

        public void ClearCurrentMarkingsOnDocumentSave(KTOutlookDocument document)
        {
            // Markings are cleared only when the document has active markings; the work is handed
            // to the base instance by document id.
            if (document != null && document.HasMarkingsActive())
            {
                KTAddInController.Instance.ClearCurrentMarkingsOnDocumentSave(document.GetDocumentId());
            }
        }

        public void RestoreOriginalTextFormattingOnDocumentSave(KTOutlookDocument document)
        {
            if (document != null)
            {
                // A null document is ignored; otherwise restoring is handed to the base instance
                // by document id.
                KTAddInController.Instance.RestoreOriginalTextFormatting(document.GetDocumentId());
            }
        }
        public void SwitchToCurrentDocument(Inspector inspector = null)
        {

            // When no inspector is passed, the active one is fetched here and is the only one
            // released at the end of the method.
            Inspector tmpInspector = inspector != null ? inspector : Application.ActiveInspector();

            lock(syncLock)
            {
                // With no argument, the lookup uses the active inspector fetched above.
                IDocumentPanelController c = GetControllerForInspector(tmpInspector);
                CurrentControl = c;
                if (CurrentControl != null)
                {
                    log.InfoFormat("SwitchToCurrentDocument: setting CurrentDocument to {0}", 
                        CurrentControl.Document != null ? CurrentControl.Document.DocId : "null");
                    // The hook is written only when it holds a different document, so switching to
                    // the current document leaves it as is.
                    if (KeyDownHook.CurrentDocument != CurrentControl.Document)
                    {
                        KeyDownHook.CurrentDocument = (AnnotatedDocument) CurrentControl.Document;
                    }
                }
                else
                {
                    log.Info("SwitchToCurrentDocument: no CurrentControl, setting CurrentDocument to null");
                    KeyDownHook.CurrentDocument = null;
                }
                // The selected annotation is reset on every switch, whether or not a controller
                // was found.
                Instance.SelectedAnnotation = null;
            }

            // A caller-supplied inspector is left for the caller to release; only the one fetched
            // by this method is cleaned up.
            if (inspector == null && tmpInspector != null)
            {
                ComObjectController.Cleanup(tmpInspector);
                tmpInspector = null;
            }

        }

        public void ReleaseCurrentDocument(Inspector inspector)
        {
            lock(syncLock)
            {
                IDocumentPanelController c = GetControllerForInspector(inspector);

                // Nothing changes unless the inspector's controller is the current one, so
                // releasing a background inspector leaves the current document alone.
                if (c != null && CurrentControl == c)
                {
                    // The hook may already point at another document; it is cleared only when it
                    // still holds this one. CurrentControl itself is always cleared.
                    if (KeyDownHook.CurrentDocument == CurrentControl.Document)
                    {
                        log.Info("ReleaseCurrentDocument: setting CurrentDocument and CurrentControl to null");
                        KeyDownHook.CurrentDocument = null;
                    }
                    CurrentControl = null;
                }
            }

        }

        public override IDocumentPanelController GetCurrentControl()
        {
            // CurrentControl wins; while a dialog is open and CurrentControl has been cleared, the
            // snapshot from BeforeOpeningDialog is returned instead.
            if (CurrentControl != null)
                return CurrentControl;
            else if (IPCForDialog != null)
                return IPCForDialog;
            return null;
        }

        public IPanel GetPanelForInspector(Inspector inspector)
        {
            IDocumentPanelController c = GetControllerForInspector(inspector);
            return c == null ? null : c.Panel;
        }

        public KTOutlookDocument GetCurrentKTOutlookDocument()
        {
            // Direct cast of the base result, not an as-cast as elsewhere in this class.
            return (KTOutlookDocument)GetCurrentDocument();
        }

        public List<KTOutlookDocument> GetKTOutlookDocuments()
        {
            List<KTOutlookDocument> result = new List<KTOutlookDocument>();
            // Entries whose Document is null or not a KTOutlookDocument are skipped, so the list
            // can be shorter than Items.
            foreach (KeyValuePair<String, DocumentPanelController> entry in Items)
            {
                if (entry.Value.Document != null)
                {
                    KTOutlookDocument d = entry.Value.Document as KTOutlookDocument;
                    if (d != null)
                    {
                        result.Add(d);
                    }
                }
            }
            return result;
        }

        public void BeforeOpeningDialog()
        {
            // Must run while CurrentControl still points at the document the dialog works on, so
            // that GetCurrentControl can still return it if CurrentControl is cleared meanwhile.
            IPCForDialog = CurrentControl;
        }

        public void AfterClosingDialog()
        {
            IPCForDialog = null;
        }

        public override void SetApplicationScreenUpdate(bool value)
        {
            KTOutlookDocument document = GetCurrentDocument() as KTOutlookDocument;
            if (document != null)
            {
                Microsoft.Office.Interop.Word.Document wordEditor = document.Inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                if (wordEditor != null)
                {
                    // With true the screen is refreshed and the cursor set back to normal before
                    // updating is switched on; with false only the wait cursor is set before
                    // updating is switched off.
                    if (value == true)
                    {
                        wordEditor.Application.ScreenRefresh();
                        wordEditor.Application.System.Cursor = Microsoft.Office.Interop.Word.WdCursorType.wdCursorNormal;
                    }
                    else
                    {
                        wordEditor.Application.System.Cursor = Microsoft.Office.Interop.Word.WdCursorType.wdCursorWait;

                    }
                    wordEditor.Application.ScreenUpdating = value;

                    log.InfoFormat("SetApplicationScreenUpdate - value: {0}", value);

                }

            }

        }

        public override bool IsScreenUpdateBusy()
        {
            BradaRel.model.KTOutlookDocument document = GetCurrentDocument() as KTOutlookDocument;
            if (document != null)
            {
                Microsoft.Office.Interop.Word.Document wordEditor = document.Inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                if (wordEditor != null)
                {
                    // Busy means Word's ScreenUpdating is off, as
                    // SetApplicationScreenUpdate(false) leaves it; without a current Outlook
                    // document or Word editor the answer is false.
                    return wordEditor.Application.ScreenUpdating == false;
                }
            }
            return false;
        }

        public override void SelectNeighborAnnotation(bool next, string category = null)
        {
            KTOutlookDocument document = GetCurrentDocument() as KTOutlookDocument;
            if (document != null && document.Inspector != null)
            {
                Microsoft.Office.Interop.Word.Document wordEditor = document.Inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                if (wordEditor != null)
                {
                    // The search starts from the start position of the current Word selection; the
                    // range is released right after the document has used it.
                    Range startRange = wordEditor.Application.Selection.Range;
                    if (startRange != null)
                    {
                        document.SelectNeighborAnnotation(next, startRange.Start, category);
                        ComObjectController.Cleanup(startRange);
                        startRange = null;
                    }
                }
            }
        }


        /// <summary>
        /// Undo grouping is not recorded for Outlook; both undo methods have empty bodies.
        /// </summary>
        public override void StartUndoRecord(string actionName)
        {
        }

        public override void EndUndoRecord()
        {
        }

        public override int SaveAsWithMarkings()
        {
            // Saving with markings does nothing here and always returns 0.
            return 0;
        }

        public override string GetSelectedWords(bool lowercase)
        {
            // Returns null when there is no current Outlook document or its editor is not a Word
            // document.
            Microsoft.Office.Interop.Word.Application app = GetCurrentApplication();
            if (app != null)
            {
                return WordDocument.GetSelectedWords(app, lowercase);
            }
            return null;
        }

        public override void CollapseCurrentSelectionToEnd()
        {
            Microsoft.Office.Interop.Word.Application app = GetCurrentApplication();

            Microsoft.Office.Interop.Word.Selection selection = app.Selection;

            // collapse the selection to wdCollapseEnd
            object collapseEnd = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd;
            selection.Collapse(ref collapseEnd);

            // Both the selection and the application object are released after collapsing.
            ComObjectController.Cleanup(selection);
            ComObjectController.Cleanup(app);

        }

        public Microsoft.Office.Interop.Word.Application GetCurrentApplication()
        {
            KTOutlookDocument document = GetCurrentKTOutlookDocument();
            if (document != null)
            {
                // The Word application is reached through the inspector's WordEditor; any editor
                // that is not a Word Document gives null.
                Microsoft.Office.Interop.Word.Document wordEditor = document.Inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                if (wordEditor != null)
                {
                    return wordEditor.Application;
                }
            }
            return null;
        }

        public override string GetRegistryPath()
        {
            KTConfiguration config = KTConfigController.GetDefaultConfiguration();
            // For example a ShortProductName of "Checker" gives
            // HKEY_LOCAL_MACHINE\Software\Microsoft\Office\Outlook\AddIns\Checker.
            return String.Format("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Office\\Outlook\\AddIns\\{0}", config.ShortProductName);
        }

        public override void UpdatePanelVisibility()
        {
            foreach (KeyValuePair<String, DocumentPanelController> entry in Items)
            {
                IPanel panel = entry.Value.Panel;
                if (panel != null)
                {
                    // Each task pane is set to match ShowPanelButtonChecked, and only written when
                    // its visibility differs.
                    if (panel.TaskPane.Visible != ShowPanelButtonChecked)
                    {
                        panel.TaskPane.Visible = ShowPanelButtonChecked;
                    }
                }
            }
        }

        public override IDocumentPanelController GetControllerForControl<T>(T control)
        {
            IDocumentPanelController result = null;
            try
            {
                // if the DocumentControllerWithPanel extends T from 
                // Microsoft.Office.Core.IRibbonControl then it contains
                // a 'Context' reference, which is a reference to the
                // Outlook inspector. With this information, we can han-
                // dle multiple inspectors/windows
                if (typeof(IRibbonControl).IsInstanceOfType(control))
                {
                    IRibbonControl irc = control as IRibbonControl;
                    Inspector currentInspector = irc.Context as Inspector;
                    IDocumentPanelController c = GetControllerForInspector(currentInspector);
                    if (c != null)
                        result = c;
                    // The inspector taken from the ribbon Context is released after the lookup;
                    // controls that are not ribbon controls, or any exception, give null.
                    ComObjectController.Cleanup(currentInspector);
                }
            }
            catch (System.Exception)
            { /* something went wrong */ }
            return result;
        }

        // This returns the controller for the given inspector or window.
        // We have already assigned a controller to the inspector, but the 
        // inspector might not want to pop-up, and for that reason we cannot
        // recommand to use SwitchToCurrentDocument() here !!!
        private IDocumentPanelController GetControllerForInspector(Inspector inspector)
        {
            // A null inspector gives null without computing an id.
            if (inspector != null)
            {
                String docId = BradaRel.model.KTOutlookDocument.GetDocumentId(inspector);
                return Items.GetItem(docId);
            }
            return null;
        }

        public bool AttachPanelToInspector(Inspector inspector)
        {
            bool result = false;

            // The mail item has to be in store

            try
            {
                // Items that are not MailItem (meetings, contacts and so on) give null and are
                // only logged.
                MailItem item = inspector.CurrentItem as MailItem;

                if (item != null)
                {
                    // Attaches only when the mail has no ReceivedByEntryID or sits in the Drafts
                    // folder, so received mail opened for reading is skipped.
                    if (String.IsNullOrEmpty(item.ReceivedByEntryID) || isItemInDrafts(item))
                    {
                        string docId = BradaRel.model.KTOutlookDocument.GetDocumentId(inspector);
                        log.InfoFormat("Attach Panel with hash {0}", docId);

                        // A new document and panel are made only for an unknown id; a known id
                        // just makes its existing controller current.
                        if (!Items.ContainsItem(docId))
                        {
                            // Panel and document are created outside the lock; only the Items
                            // update and the CurrentControl assignment happen under syncLock.
                            if (IsInspectorUsingWord(inspector))
                            {
                                IPanel panel = createPanel(inspector);
                                KTOutlookDocument document = new KTOutlookDocument(inspector, KTConfigController.GetConfiguration(), WordColorTranslator.GetTranslator());
                                lock (syncLock)
                                {
                                    CurrentControl = Items.AddItem(document, panel);
                                }
                                // True only when a new entry was created; reusing an existing
                                // entry returns false.
                                result = true;
                            }
                            else
                            {
                                log.Info("Email not using Word as editor. Cannot use TorbeRel.");
                            }

                        }
                        else
                        {
                            log.InfoFormat("Inspector ({0}) already has a Panel", docId);
                            lock (syncLock)
                            {
                                CurrentControl = Items.GetItem(docId);
                            }
                        }

                    }
                    else
                    {
                        log.InfoFormat("Inspector {0}: Email is a received item, not activating TorbeRel.", inspector != null ? inspector.GetHashCode().ToString() : "null");
                    }
                    // The mail item is released on every path that obtained it.
                    ComObjectController.Cleanup(item);
                    item = null;
                }
                else
                {
                    log.InfoFormat("Inspector {0}: Not an email, not activating TorbeRel for this item.", inspector != null ? inspector.GetHashCode().ToString() : "null");
                }
            }
            catch (System.Exception)
            {
                log.Info("No Inspector or CurrentItem found, not activating TorbeRel for this item.");
            }
            return result;
        }

        public override int GetWinHandle()
        {
            int hwnd = 0;
            try
            {
                // Hwnd is read by late-bound reflection on the COM object, and the inspector used
                // is remembered for later calls; any failure leaves 0.
                Inspector currentInspector = WindowForHandler != null ? WindowForHandler : Application.ActiveInspector();
                if (currentInspector != null)
                {
                    hwnd = (int)currentInspector.GetType().InvokeMember("Hwnd",
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.GetProperty,
                        null, currentInspector, null);
                    WindowForHandler = currentInspector;
                }
            }
            catch (System.Exception)
            { /* something went wrong */ }
            return hwnd;
        }

        public override void MinimizeAllWindows()
        {
            // The active inspector is remembered before minimizing so RestoreAllWindows can bring
            // it back to the front.
            WindowForHandler = Application.ActiveInspector();
            foreach (Inspector ins in Application.Inspectors)
            {
                // Every inspector and explorer window is minimized, skipping those already
                // minimized, and each is released as the loop moves on.
                if (ins.WindowState != OlWindowState.olMinimized)
                {
                    ins.WindowState = OlWindowState.olMinimized;
                }
                ComObjectController.Cleanup(ins);
            }

            foreach (Explorer ex in Application.Explorers)
            {
                if (ex.WindowState != OlWindowState.olMinimized)
                {
                    ex.WindowState = OlWindowState.olMinimized;
                }
                ComObjectController.Cleanup(ex);
            }
        }

        public override void RestoreAllWindows()
        {
            foreach (Inspector ins in Application.Inspectors)
            {
                if (ins.WindowState != OlWindowState.olNormalWindow)
                {
                    ins.WindowState = OlWindowState.olNormalWindow;
                }
                ComObjectController.Cleanup(ins);
            }

            foreach (Explorer ex in Application.Explorers)
            {
                if (ex.WindowState != OlWindowState.olNormalWindow)
                {
                    ex.WindowState = OlWindowState.olNormalWindow;
                }
                ComObjectController.Cleanup(ex);
            }

            // After all windows are restored, the remembered inspector is activated, released and
            // forgotten.
            if (WindowForHandler != null)
            {
                WindowForHandler.Activate();
                ComObjectController.Cleanup(WindowForHandler);
                WindowForHandler = null;
            }
        }

        private bool isItemInDrafts(MailItem item)
        {
            try
            {
                // Drafts membership is decided by comparing folder names, not folder identity.
                NameSpace outlookNs = Application.GetNamespace("MAPI");
                MAPIFolder drafts = outlookNs.GetDefaultFolder(OlDefaultFolders.olFolderDrafts);

                Folder parentFolderOfItem = item.Parent as Folder;
                string parentFolderName = parentFolderOfItem != null ? parentFolderOfItem.Name : null;
                string draftsFolderName = drafts.Name;
                ComObjectController.Cleanup(parentFolderOfItem);
                ComObjectController.Cleanup(drafts);
                ComObjectController.Cleanup(outlookNs);
                parentFolderOfItem = null;
                // If the parent is not a Folder its name is null and the comparison is false; for
                // example parent "Drafts" against drafts folder "Drafts" gives true. Any exception
                // is logged and also gives false.
                return draftsFolderName.Equals(parentFolderName);
            }
            catch (System.Exception e)
            {
                log.InfoFormat("Exception checking if item is in Drafs: {0}", e);
                return false;
            }
        }

        private IPanel createPanel(Inspector inspector)
        {
            IPanel panel = PanelFactory.CreatePanel(inspector);
            // Four panel events are wired to static handlers in KTEventHandlers for checking,
            // clearing, replacing one annotation and replacing all.
            panel.CheckDocument += new DocumentCheckEventHandler(KTEventHandlers.CheckCurrentDocument);
            panel.ClearMarkings += new KTEventHandler(KTEventHandlers.RemoveAnalysisCurrentDocument);
            panel.ReplaceAnnotation += new KTEventHandler(KTEventHandlers.Panel_ReplaceAnnotationText);
            panel.ReplaceAllAnnotations += new KTEventHandler(KTEventHandlers.Panel_ReplaceAllAnnotationTexts);
            // setting this to commit will mean that a new checker call will not
            // be initiated when this language level is selected:
            panel.DesiredLanguageLevel = KTConfigController.GetConfiguration().DefaultLangLevel;
            return panel;
        }

        public override string GetApplicationId()
        {
            // Fixed id returned for this host application.
            return "Outlook";
        }

        public override void ToggleAutoRecover(bool on)
        {
            log.InfoFormat("Turn Outlook autosave to {0}", on);
            // Only the flag is stored; Outlook's own autosave setting is not changed.
            AutoSave = on;
        }

        public override void SetAutoSave(IDocument document, bool value)
        {
            // This functionality is not supported for Outlook.
        }

        public override void RestoreAutoSave(IDocument document)
        {
            // This functionality is not supported for Outlook.
        }

        public override bool KTChangedAutoSave(IDocument document)
        {
            // This functionality is not supported for Outlook.
            return false;
        }

        public override bool UserChangedAutoSave(IDocument document)
        {
            // This functionality is not supported for Outlook.
            return false;
        }

        public async override Task ReCheckCurrentDocumentAsync()
        {
            // Uses GetCurrentControl, so the dialog snapshot applies; without a controller or a
            // KTWordDocument nothing is checked.
            IDocumentPanelController c = GetCurrentControl();
            KTWordDocument document = (c != null ? c.Document : null) as KTWordDocument;
            if (document != null)
            {
                // Rechecks readability on the document's partial evaluation, passing true as the
                // last argument.
                await KTEventHandlers.CheckDocumentAsync(c, document.GetPartialEvaluation(), DocCheckEventArgs.CheckTypes.readability, true);
            }
        }

        public override void DoSelectionChange()
        {
            // WordApplicationEventHandlers.application_WindowSelectionChange() is only called
            // after a document is opened, not when the check is complete. For that reason the
            // background color for a sentence is sometimes wrong:
            KTOutlookDocument document = GetCurrentKTOutlookDocument();
            if (document != null)
            {
                // The panel is looked up through the document's own inspector, and nothing is
                // called when no panel is registered for it.
                IPanel panel = GetPanelForInspector(document.Inspector);
                if (panel != null)
                {
                    WordApplicationEventHandlers.application_WindowSelectionChange(
                        document.GetCurrentSelection(),
                        document, 
                        panel,
                        false
                    );
                }
            }
        }
    }
}
