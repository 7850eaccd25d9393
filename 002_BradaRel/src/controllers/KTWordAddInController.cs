/*
 * Keeps the add-in's per-document panel entries in step with a running Word application. The
 * constructor caches Word's System, UndoRecord and Documents objects, stores host version data in
 * static base fields, and subscribes to three save events from a WordSaveHandler. CleanComObjects
 * releases the cached objects on Shutdown or finalization. Switching documents goes through
 * SwitchToCurrentDocument and synchronizeDocuments: the active document is added to Items if it is
 * missing, and then entries whose document is no longer open are dropped. After a save, the
 * handlers re-key an entry whose id changed, remove or reapply markings, and re-enable the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.model;
using BradaRel.model.color;
using BradaRel.panels;

namespace BradaRel.controllers
{
    /// <summary>
    /// Word-specific controller. Items maps the ids returned by WordDocument.GetDocumentId to panel
    /// controllers, and CurrentControl is assigned under syncLock.
    /// </summary>
    public class KTWordAddInController : KTAddInController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTWordAddInController));

        /// <summary>
        /// Set once in the constructor. CleanComObjects sets it to null, so members that use it
        /// will fail with a null reference after Shutdown.
        /// </summary>
        protected Microsoft.Office.Interop.Word.Application Application;
        /// <summary>
        /// Released and set to null by CleanComObjects along with the other cached objects, so the
        /// cursor changes in SetApplicationScreenUpdate need the controller to still be live.
        /// </summary>
        protected Microsoft.Office.Interop.Word.System Application_System;
        /// <summary>
        /// Cached so StartUndoRecord and EndUndoRecord work on the same UndoRecord object.
        /// </summary>
        protected Microsoft.Office.Interop.Word.UndoRecord Application_UndoRecord;
        /// <summary>
        /// Read for its count and enumerated when pruning orphaned entries.
        /// </summary>
        protected Microsoft.Office.Interop.Word.Documents Application_Documents;
        /// <summary>
        /// Receives the forwarded DocumentBeforeSave calls from TrackDocumentSave and raises the
        /// three After... events handled at the end of this class.
        /// </summary>
        private WordSaveHandler SaveHandler;
        /// <summary>
        /// Points at ReMark and is invoked through UserDispatcher after an autosave.
        /// </summary>
        private ReMarkDelegate RemarkFunction;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor. Remarking after an autosave is queued
        /// on it, so it runs on that thread and not on the thread that raised the save event.
        /// </summary>
        protected Dispatcher UserDispatcher;
        /// <summary>
        /// Holds Word's SaveInterval as it was when ToggleAutoRecover(false) turned autosave off.
        /// Until that happens it is 0, so turning autosave on first writes 0 and leaves it off.
        /// </summary>
        private int AutoRecoveryInterval;
        
        /// <summary>
        /// Application must be assigned first because every following line reads from it.
        /// </summary>
        public KTWordAddInController(Microsoft.Office.Interop.Word.Application application, IPanelFactory factory) : base(factory)
        {
            Application = application;
            Application_System = Application.System;
            Application_UndoRecord = Application.UndoRecord;
            Application_Documents = Application.Documents;
            log.InfoFormat("Microsoft Word version: {0}", Application.Version);
            KTAddInController.HostApplicationVersion = KTAddInController.ParseVersion(application.Version);
            KTAddInController.HostApplicationFullVersion = Application.BuildFull;
            KTAddInController.HostApplicationName = Application.Name;
            SaveHandler = new WordSaveHandler(application, false);
            SaveHandler.AfterAutoSaveEvent += SaveHandler_AfterAutoSaveEvent;
            SaveHandler.AfterUiSaveEvent += SaveHandler_AfterUiSaveEvent;
            SaveHandler.AfterSaveEvent += SaveHandler_AfterSaveEvent;
            RemarkFunction = ReMark;
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, creating
            // one if needed.
            UserDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Destroys panel entries whose document Word no longer lists, and only when Word reports
        /// fewer documents than Items holds. For example, if Items holds A, B and C and Word lists
        /// A and C, only B is destroyed.
        /// </summary>
        protected void removeOrphanedDocuments()
        {
            // The logged difference is negative when Word lists more documents than Items holds.
            log.InfoFormat("removeOrphanedDocuments - {0}-{1}={2} orphaned documents", Items.Count, Application_Documents.Count, Items.Count - Application_Documents.Count);
            // The second condition stops the pruning when Documents reads as empty while a
            // document is still active. Without it, every entry would be destroyed.
            if (Application_Documents.Count < Items.Count && !HasEmptyDocumentsBug())
            {
                List<string> list = new List<string>(Application_Documents.Count);
                List<string> list2 = new List<string>(Items.Count);
                // Only FullName is kept. Each enumerated document is released right after it is
                // read.
                foreach (Microsoft.Office.Interop.Word.Document document in Application_Documents)
                {
                    list.Add(document.FullName);
                    ComObjectController.Cleanup(document);
                }
                // Keys are copied into a separate list because destroyItem removes entries from
                // Items. Except then enumerates the copy and not the live collection.
                foreach (string key in Items.Keys)
                {
                    list2.Add(key);
                }
                // Except yields the Items keys that do not appear among the FullName values, with
                // duplicates removed.
                foreach (string item in list2.Except(list))
                {
                    log.InfoFormat("removeOrphanedDocuments - Removed orphaned document: {0}", item);
                    destroyItem(item);
                }
            }
        }

        /// <summary>
        /// RemoveItem returns the removed controller, or null when the id is absent. A panel is
        /// destroyed only in the first case, so an unknown or repeated id only logs.
        /// </summary>
        protected override void destroyItem(string documentID)
        {
            IDocumentPanelController documentPanelController = Items.RemoveItem(documentID);
            if (documentPanelController != null)
            {
                log.InfoFormat("destroyItem - destroying panel for document: {0}", documentID);
                PanelFactory.DestroyPanel(documentPanelController.Panel);
            }
            else
            {
                log.InfoFormat("destroyItem - no panel to destroy for document: {0}", documentID);
            }
        }

        /// <summary>
        /// Returns true only when Documents.Count is 0 and Application.ActiveDocument can still be
        /// read. When no document is open, Word throws a COMException from ActiveDocument, which is
        /// caught and gives false. When the count is above 0, ActiveDocument is not touched and the
        /// result is false.
        /// </summary>
        private bool HasEmptyDocumentsBug()
        {
            if (Application_Documents.Count == 0)
            {
                try
                {
                    Microsoft.Office.Interop.Word.Document document = Application.ActiveDocument;
                    log.Warn("HasEmptyDocumentsBug -  Application.Documents collection is empty, while there are open documents.");
                    ComObjectController.Cleanup(document);
                    return true;
                }
                catch (COMException)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Releases the cached COM objects if Shutdown has not already done so. The null checks in
        /// CleanComObjects make a second call do nothing.
        /// </summary>
        ~KTWordAddInController()
        {
            CleanComObjects();
        }

        /// <summary>
        /// Casts the object that Initialize stored in the base class, and throws until Initialize
        /// has run.
        /// </summary>
        [Obsolete]
        public static KTWordAddInController Instance
        {
            get
            {
                if (KTAddInController._Instance != null)
                {
                    return (KTWordAddInController)KTAddInController._Instance;
                }
                throw new InvalidOperationException("Controller not initialized");
            }
        }

        /// <summary>
        /// Each call builds a new controller and stores it in the static base slot that Instance
        /// reads.
        /// </summary>
        public static void Initialize(Microsoft.Office.Interop.Word.Application application, IPanelFactory factory)
        {
            log.Info("Initialize KTWordAddInController");
            KTAddInController._Instance = new KTWordAddInController(application, factory);
        }

        /// <summary>
        /// Base shutdown runs first, then the Word objects are released.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            CleanComObjects();
        }

        /// <summary>
        /// Each object is released and then set to null, so a repeated call skips it. Application
        /// itself is only dropped, not passed to Cleanup.
        /// </summary>
        private void CleanComObjects()
        {
            if (Application_System != null)
            {
                ComObjectController.Cleanup(Application_System);
                Application_System = null;
            }
            if (Application_UndoRecord != null)
            {
                ComObjectController.Cleanup(Application_UndoRecord);
                Application_UndoRecord = null;
            }
            if (Application_Documents != null)
            {
                ComObjectController.Cleanup(Application_Documents);
                Application_Documents = null;
            }
            if (Application != null)
            {
                Application = null;
            }
        }

        /// <summary>
        /// Returns the character position where the selection starts, or -1 when
        /// Application.Selection is null. The range and the selection are released before the value
        /// is returned.
        /// </summary>
        public int CurrentSelectionRangeStart()
        {
            Microsoft.Office.Interop.Word.Selection selection = Application.Selection;
            if (selection != null)
            {
                Microsoft.Office.Interop.Word.Range range = selection.Range;
                int start = range.Start;
                ComObjectController.Cleanup(range);
                ComObjectController.Cleanup(selection);
                return start;
            }
            ComObjectController.Cleanup(selection);
            selection = null;
            return -1;
        }

        public override string GetSelectedWords(bool lowercase)
        {
            return WordDocument.GetSelectedWords(Application, lowercase);
        }

        /// <summary>
        /// A current document that is not a KTWordDocument causes an InvalidCastException. A null
        /// current document is returned as null.
        /// </summary>
        public KTWordDocument GetCurrentKTWordDocument()
        {
            return (KTWordDocument)GetCurrentDocument();
        }

        /// <summary>
        /// Turning updates on refreshes the screen first and restores the normal cursor. Turning
        /// them off shows the wait cursor. IsScreenUpdateBusy reports true while updating stays
        /// off.
        /// </summary>
        public override void SetApplicationScreenUpdate(bool value)
        {
            if (value)
            {
                Application.ScreenRefresh();
                Application_System.Cursor = WdCursorType.wdCursorNormal;
            }
            else
            {
                Application_System.Cursor = WdCursorType.wdCursorWait;
            }
            Application.ScreenUpdating = value;
            log.InfoFormat("SetApplicationScreenUpdate - value: {0}", value);
        }

        public override bool IsScreenUpdateBusy()
        {
            return !Application.ScreenUpdating;
        }

        /// <summary>
        /// Proceeds when Word lists documents or when HasEmptyDocumentsBug finds an active document
        /// anyway. Otherwise it only prunes entries.
        /// </summary>
        public virtual void SwitchToCurrentDocument<DocumentType>() where DocumentType : KTWordDocument
        {
            if (HasEmptyDocumentsBug() || Application_Documents.Count > 0)
            {
                Microsoft.Office.Interop.Word.Document document = Application.ActiveDocument;
                log.InfoFormat("SwitchToCurrentDocument - document name: {0}", document.FullName);
                // Synchronizing before the lookup lets a document that has just become active be
                // found in Items.
                synchronizeDocuments<DocumentType>(document);
                lock (syncLock)
                {
                    CurrentControl = Items.GetItem(WordDocument.GetDocumentId(document));
                    if (CurrentControl != null)
                    {
                        // The key hook's document is reassigned only when it differs from the
                        // current one.
                        if (KeyDownHook.CurrentDocument != (AnnotatedDocument)CurrentControl.Document)
                        {
                            KeyDownHook.CurrentDocument = (AnnotatedDocument)CurrentControl.Document;
                        }
                        UpdateUIForIsKTAllowed(CurrentControl, true);
                    }
                    else
                    {
                        // A missing entry clears the hook's document, so keystrokes are not
                        // applied to the previous document.
                        log.ErrorFormat("SwitchToCurrentDocument - DocumentPanelController missing for document '{0}'", document.FullName);
                        KeyDownHook.CurrentDocument = null;
                    }
                }
            }
            else
            {
                log.Info("SwitchToCurrentDocument - Application has no documents");
                removeOrphanedDocuments();
            }
            // The selected annotation is cleared on every path, including when no document is
            // open.
            SelectedAnnotation = null;
        }

        /// <summary>
        /// Only acts for KTWordDocument. The panel is enabled or disabled from IsAllowedToDoKT
        /// unless the panel reports an evaluation in progress. The ribbons are invalidated whenever
        /// refreshRibbon is set, even when there is no panel.
        /// </summary>
        public void UpdateUIForIsKTAllowed(IDocumentPanelController controller, bool refreshRibbon = true)
        {
            KTWordDocument kTWordDocument = controller.Document as KTWordDocument;
            if (kTWordDocument != null)
            {
                if (controller.Panel != null && !controller.Panel.EvaluationInProgress)
                {
                    bool value = kTWordDocument.IsAllowedToDoKT();
                    controller.Panel.DisableUI(!value, false);
                }
                if (refreshRibbon)
                {
                    KTAddInController.InvalidateRibbons?.Invoke();
                }
            }
        }

        /// <summary>
        /// The order is add, then prune. The active document's entry exists before
        /// removeOrphanedDocuments compares counts.
        /// </summary>
        public void synchronizeDocuments<DocumentType>(Microsoft.Office.Interop.Word.Document document) where DocumentType : KTWordDocument
        {
            log.InfoFormat("synchronizeDocuments - document name: {0}", document.FullName);
            addDocumentIfMissing<DocumentType>(document);
            removeOrphanedDocuments();
        }

        /// <summary>
        /// Passes the selection start so the document can pick the annotation before or after that
        /// position. Nothing happens when the current document has no evaluation.
        /// </summary>
        public override void SelectNeighborAnnotation(bool next, string category = null)
        {
            Microsoft.Office.Interop.Word.Selection selection = Application.Selection;
            if (selection != null)
            {
                Microsoft.Office.Interop.Word.Range range = Application.Selection.Range;
                if (range != null)
                {
                    KTWordDocument kTWordDocument = GetCurrentControl()?.Document as KTWordDocument;
                    if (kTWordDocument != null && kTWordDocument.HasEvaluation)
                    {
                        kTWordDocument.SelectNeighborAnnotation(next, range.Start, category);
                    }
                    ComObjectController.Cleanup(range);
                    range = null;
                }
                ComObjectController.Cleanup(selection);
                selection = null;
            }
        }

        /// <summary>
        /// SaveWithMarkings stays true for the whole modal dialog, so save handling that runs
        /// during Show can see it. It is reset afterwards and Show's return value is passed back.
        /// </summary>
        public override int SaveAsWithMarkings()
        {
            SaveWithMarkings = true;
            Microsoft.Office.Interop.Word.Dialog dialog = Application.Dialogs[WdWordDialog.wdDialogFileSaveAs];
            // The Save As dialog exposes Name only through late binding, so it is read and written
            // with InvokeMember.
            string text = (string)dialog.GetType().InvokeMember("Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, dialog, null);
            // The extension, if any, is dropped and the suffix is added once. For example,
            // "Report.docx" becomes "Report-TorbeRel", and "Report-TorbeRel.docx" stays "Report-TorbeRel".
            string text2 = text.LastIndexOf(".") < 0 ? text : text.Substring(0, text.LastIndexOf("."));
            // This check keeps the suffix from being added twice when the dialog already proposes
            // a marked name.
            if (!text2.EndsWith("-TorbeRel"))
            {
                text2 += "-TorbeRel";
            }
            log.InfoFormat("SaveAsWithMarkings - filename: '{0}'", text2);
            dialog.GetType().InvokeMember("Name", BindingFlags.SetProperty, null, dialog, new object[] { text2 });
            int result = dialog.Show();
            SaveWithMarkings = false;
            return result;
        }

        /// <summary>
        /// A new custom record starts only when none is recording, so a nested call joins the
        /// record that is already open.
        /// </summary>
        public override void StartUndoRecord(string actionName)
        {
            if (!Application_UndoRecord.IsRecordingCustomRecord)
            {
                log.InfoFormat("StartUndoRecord - action name: {0}", actionName);
                Application_UndoRecord.StartCustomRecord(actionName);
            }
        }

        /// <summary>
        /// Ends the custom record that is currently open, whoever started it.
        /// </summary>
        public override void EndUndoRecord()
        {
            log.InfoFormat("EndUndoRecord - action name: {0}", Application.UndoRecord.CustomRecordName);
            Application_UndoRecord.EndCustomRecord();
        }

        public override string GetRegistryPath()
        {
            BradaRel.config.KTConfiguration defaultConfiguration = KTConfigController.GetDefaultConfiguration();
            // Builds the key from the configured short product name under Word's add-in key in the
            // local machine hive.
            return string.Format("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Office\\Word\\AddIns\\{0}", defaultConfiguration.ShortProductName);
        }

        /// <summary>
        /// Sets every panel's task pane to ShowPanelButtonChecked. Panes without a window are
        /// skipped, and a COMException for one panel is logged so the remaining panels are still
        /// updated.
        /// </summary>
        public override void UpdatePanelVisibility()
        {
            log.InfoFormat("UpdatePanelVisibility: set visibillty of all panels to the same value: {0}", ShowPanelButtonChecked);
            foreach (DocumentPanelController value in Items.Values)
            {
                try
                {
                    if (value.Panel.TaskPane.Window != null && value.Panel.TaskPane.Visible != ShowPanelButtonChecked)
                    {
                        value.Panel.TaskPane.Visible = ShowPanelButtonChecked;
                    }
                }
                catch (COMException ex)
                {
                    log.Warn("Failed to update panel visibility for document: " + value.Document.DocId, ex);
                }
            }
        }

        public override string GetApplicationId()
        {
            return "Word";
        }

        /// <summary>
        /// Turning off saves the current interval and sets it to 0. Turning on restores the saved
        /// value only when the interval is 0. Example: with interval 10, off saves 10 and sets 0,
        /// and on sets 10 again. A second off sees 0 and keeps the saved 10.
        /// </summary>
        public override void ToggleAutoRecover(bool on)
        {
            if (on && Application.Options.SaveInterval == 0)
            {
                log.InfoFormat("Turn on autosave with interval {0}", AutoRecoveryInterval);
                Application.Options.SaveInterval = AutoRecoveryInterval;
            }
            if (!on && Application.Options.SaveInterval != 0)
            {
                log.InfoFormat("Turn off autosave, original interval {0}", Application.Options.SaveInterval);
                AutoRecoveryInterval = Application.Options.SaveInterval;
                Application.Options.SaveInterval = 0;
            }
        }

        /// <summary>
        /// Documents that are not WordDocument are ignored here and in RestoreAutoSave. The two
        /// queries below return false for them.
        /// </summary>
        public override void SetAutoSave(IDocument document, bool value)
        {
            (document as WordDocument)?.AutoSaveSetState(value);
        }

        public override void RestoreAutoSave(IDocument document)
        {
            (document as WordDocument)?.RestoreOriginalAutoSaveState();
        }

        public override bool KTChangedAutoSave(IDocument document)
        {
            WordDocument wordDocument = document as WordDocument;
            if (wordDocument == null)
            {
                return false;
            }
            return wordDocument.KTChangedAutoSaveState;
        }

        public override bool UserChangedAutoSave(IDocument document)
        {
            WordDocument wordDocument = document as WordDocument;
            if (wordDocument == null)
            {
                return false;
            }
            return wordDocument.UserChangedAutoSaveState();
        }

        /// <summary>
        /// Collapsing to the end leaves the insertion point just after the selected text.
        /// </summary>
        public override void CollapseCurrentSelectionToEnd()
        {
            Microsoft.Office.Interop.Word.Selection selection = Application.Selection;
            object wdCollapseDirection = WdCollapseDirection.wdCollapseEnd;
            selection.Collapse(ref wdCollapseDirection);
            ComObjectController.Cleanup(selection);
        }

        /// <summary>
        /// Rechecks only readability on the partial evaluation of the current KTWordDocument.
        /// Without one, nothing happens.
        /// </summary>
        public override async System.Threading.Tasks.Task ReCheckCurrentDocumentAsync()
        {
            IDocumentPanelController currentControl = GetCurrentControl();
            KTWordDocument kTWordDocument = (currentControl?.Document) as KTWordDocument;
            if (kTWordDocument != null)
            {
                await KTEventHandlers.CheckDocumentAsync(currentControl, kTWordDocument.GetPartialEvaluation(), DocCheckEventArgs.CheckTypes.readability, true);
            }
        }

        /// <summary>
        /// With no current KTWordDocument this returns true, so the UI is not blocked.
        /// </summary>
        public bool CurrentDocumentIsAllowedToDoKT()
        {
            KTWordDocument kTWordDocument = GetCurrentKTWordDocument();
            if (kTWordDocument == null)
            {
                return true;
            }
            return kTWordDocument.IsAllowedToDoKT();
        }

        /// <summary>
        /// Adds an entry only when the controller is not in a failed state, the id is not in Items
        /// yet, and the active window shows this same document. Otherwise a later call adds it.
        /// </summary>
        protected virtual void addDocumentIfMissing<DocumentType>(Microsoft.Office.Interop.Word.Document document) where DocumentType : KTWordDocument
        {
            string documentId = WordDocument.GetDocumentId(document);
            if (!KTAddInController.InFailedState())
            {
                Microsoft.Office.Interop.Word.Window activeWindow = Application.ActiveWindow;
                Microsoft.Office.Interop.Word.Document document2 = activeWindow.Document;
                string documentId2 = WordDocument.GetDocumentId(document2);
                ComObjectController.Cleanup(document2);
                ComObjectController.Cleanup(activeWindow);
                if (!Items.ContainsItem(documentId) && documentId2.Equals(documentId))
                {
                    log.InfoFormat("addDocumentIfMissing - adding missing document: {0}", documentId);
                    try
                    {
                        // DocumentType needs a constructor that takes the Word document and the
                        // color translator. Any failure is logged and not rethrown.
                        DocumentType val = Activator.CreateInstance(typeof(DocumentType), document, WordColorTranslator.GetTranslator()) as DocumentType;
                        // A null from AddItem is treated as a failed add.
                        if (val == null || Items.AddItem(val, createPanel()) == null)
                        {
                            log.WarnFormat("addDocumentIfMissig - wanted to add document {0}, but adding failed.", documentId);
                        }
                    }
                    catch (Exception exception)
                    {
                        log.Warn(string.Format("addDocumentIfMissig - wanted to add document {0}, but adding failed with exception:", documentId), exception);
                    }
                    return;
                }
                log.InfoFormat("addDocumentIfMissing - Current active window doesn't match the missing document '{0}'. Not adding it yet.", documentId);
            }
        }

        /// <summary>
        /// Every new panel is wired to the shared KTEventHandlers and starts at the configured
        /// default language level.
        /// </summary>
        protected virtual IPanel createPanel()
        {
            log.Info("createPanel");
            IPanel result = PanelFactory.CreatePanel(null);
            result.CheckDocument += KTEventHandlers.CheckCurrentDocument;
            result.ClearMarkings += KTEventHandlers.RemoveAnalysisCurrentDocument;
            result.ReplaceAnnotation += KTEventHandlers.Panel_ReplaceAnnotationText;
            result.ReplaceAllAnnotations += KTEventHandlers.Panel_ReplaceAllAnnotationTexts;
            result.DesiredLanguageLevel = KTConfigController.GetConfiguration().DefaultLangLevel;
            return result;
        }

        /// <summary>
        /// Resolves a ribbon control to the entry for the document in its context. Any other
        /// control type, or any exception along the way, yields null.
        /// </summary>
        public override IDocumentPanelController GetControllerForControl<T>(T control)
        {
            IDocumentPanelController result = null;
            try
            {
                if (typeof(IRibbonControl).IsInstanceOfType(control))
                {
                    IRibbonControl ribbonControl = control as IRibbonControl;
                    Microsoft.Office.Interop.Word.Document document = (Microsoft.Office.Interop.Word.Document)ribbonControl.Context.Document;
                    string documentId = WordDocument.GetDocumentId(document);
                    result = Items.GetItem(documentId);
                    ComObjectController.Cleanup(document);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Replays a selection change for the current document without a triggering Word event.
        /// </summary>
        public override void DoSelectionChange()
        {
            KTWordDocument kTWordDocument = GetCurrentKTWordDocument();
            if (kTWordDocument != null)
            {
                WordApplicationEventHandlers.application_WindowSelectionChange(kTWordDocument.GetCurrentSelection(), kTWordDocument, GetCurrentPanel(), false);
            }
        }

        /// <summary>
        /// Always stores the original formatting. Marking is requested only when the document has
        /// an evaluation and the panel has remembered checks or at least one checked annotation
        /// type.
        /// </summary>
        public void ReMark(IDocument document, IPanel panel)
        {
            if (document != null && panel != null)
            {
                log.Info("StoreOriginalFormattingAndRestoreMarkings");
                document.StoreOriginalFormattingAndMarkSelectedAnnotationTypes(document.HasEvaluation && (panel.HasRememberedChecks() || panel.CheckedAnnotationTypes.Count > 0), panel, true);
            }
        }

        /// <summary>
        /// The arguments are passed by ref, so the save handler can change SaveAsUI or Cancel for
        /// Word.
        /// </summary>
        public void TrackDocumentSave(Microsoft.Office.Interop.Word.Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            SaveHandler.track_DocumentBeforeSave(Doc, ref SaveAsUI, ref Cancel);
        }

        /// <summary>
        /// The panel is disabled when the document is not allowed or disable is requested.
        /// Evaluation stays possible only when the document is allowed and allowEvaluation is set.
        /// Example: not allowed, disable false, allowEvaluation true gives DisableUI(true, false).
        /// </summary>
        public void DisablePanelUI(string docId, bool disable, bool allowEvaluation = false)
        {
            log.InfoFormat("DisablePanelUI: {0} - document: {1}", disable, docId);
            IDocumentPanelController item = Items.GetItem(docId);
            if (item != null)
            {
                KTWordDocument kTWordDocument = item.Document as KTWordDocument;
                bool flag = kTWordDocument == null || kTWordDocument.IsAllowedToDoKT();
                item.Panel?.DisableUI(!flag || disable, flag && allowEvaluation);
            }
        }

        /// <summary>
        /// The delayed enable applies only to allowed documents, and the ribbons are invalidated
        /// either way.
        /// </summary>
        public void EnablePanelUIDelayed(string docId)
        {
            log.InfoFormat("EnablePanelUIDelayed - document: {0}", docId);
            IDocumentPanelController item = Items.GetItem(docId);
            if (item != null)
            {
                IPanel _ = item.Panel;
                KTWordDocument kTWordDocument = item.Document as KTWordDocument;
                if (kTWordDocument == null || kTWordDocument.IsAllowedToDoKT())
                {
                    item.Panel?.EnableUIDelayed(KTEventHandlers.PanelEnableDelay);
                }
                KTAddInController.InvalidateRibbons?.Invoke();
            }
        }

        /// <summary>
        /// Document and panel are captured before queuing, so the queued ReMark uses this entry
        /// even if Items changes meanwhile. The catch covers only the queuing call, not ReMark
        /// itself. The panel is re-enabled whether or not an entry was found.
        /// </summary>
        protected virtual void SaveHandler_AfterAutoSaveEvent(Microsoft.Office.Interop.Word.Document doc, bool isClosed, string originalDocId)
        {
            string documentId = WordDocument.GetDocumentId(doc);
            log.InfoFormat("EVENT: SaveHandler_AfterAutoSaveEvent - document: {0}", documentId);
            IDocumentPanelController item = Items.GetItem(documentId);
            if (item != null)
            {
                IDocument document = item.Document;
                IPanel panel = item.Panel;
                try
                {
                    UserDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
                    {
                        RemarkFunction?.Invoke(document, panel);
                    });
                }
                catch (Exception ex)
                {
                    log.Warn("SaveHandler_AfterAutoSaveEvent - Failed to remark document '" + documentId + "' after after autosave", ex);
                }
            }
            else
            {
                log.WarnFormat("SaveHandler_AfterAutoSaveEvent - no DocumentPanelController for document: {0}", documentId);
            }
            EnablePanelUIDelayed(documentId);
        }

        /// <summary>
        /// When called off the control's thread, it re-enters itself through Invoke, so ClearPanel
        /// always runs on the UI thread.
        /// </summary>
        private void clearPanel(IPanel panel)
        {
            log.Info("clearPanel");
            UserControl userControl = (UserControl)panel;
            if (userControl.InvokeRequired)
            {
                userControl.Invoke((Action)delegate
                {
                    clearPanel(panel);
                });
            }
            else
            {
                panel?.ClearPanel();
            }
        }

        /// <summary>
        /// Handles a save that changed the document id, such as Save As to a new name. If the new
        /// id is unknown but the original id has an entry, that entry is re-keyed. Markings are
        /// then removed with either the kept-markings flags or the full-removal flags.
        /// </summary>
        protected virtual void SaveHandler_AfterUiSaveEvent(Microsoft.Office.Interop.Word.Document doc, bool isClosed, string originalDocId)
        {
            string documentId = WordDocument.GetDocumentId(doc);
            log.InfoFormat("EVENT: SaveHandler_AfterUiSaveEvent - document: '{0}', originalId: '{1}'", documentId, originalDocId);
            if (!Items.ContainsItem(documentId))
            {
                // When nothing matches, FirstOrDefault returns a default pair whose Key is null,
                // which is handled in the else branch.
                string key = Items.FirstOrDefault((KeyValuePair<string, DocumentPanelController> i) => i.Key.Equals(originalDocId)).Key;
                if (key != null)
                {
                    IDocumentPanelController documentPanelController = UpdateDocumentId(originalDocId, documentId);
                    // With KeepMarkingsOnSave set, autosave tracking is reset and the analysis is
                    // removed with false arguments. Otherwise a full removal happens only when the
                    // add-in changed autosave. The flag is cleared afterwards in both cases.
                    if (documentPanelController.KeepMarkingsOnSave)
                    {
                        (documentPanelController.Document as KTWordDocument)?.ResetAutoSaveStateTracking(false);
                        RemoveDocumentAnalysis(documentPanelController, false, false);
                    }
                    else if (KTChangedAutoSave(documentPanelController.Document))
                    {
                        RemoveDocumentAnalysis(documentPanelController, true, true);
                    }
                    documentPanelController.KeepMarkingsOnSave = false;
                }
                else
                {
                    log.WarnFormat("SaveHandler_AfterUiSaveEvent - no DocumentPanelController for remembered id: {0}", originalDocId);
                }
            }
            else
            {
                log.InfoFormat("SaveHandler_AfterUiSaveEvent - document id has not changed: {0}", documentId);
            }
            EnablePanelUIDelayed(documentId);
        }

        /// <summary>
        /// After any save, the analysis is removed when either the add-in or the user changed the
        /// document's autosave state. The panel is re-enabled in every case.
        /// </summary>
        protected virtual void SaveHandler_AfterSaveEvent(Microsoft.Office.Interop.Word.Document doc, bool isClosed, string originalDocId)
        {
            log.InfoFormat("EVENT: SaveHandler_AfterSaveEvent - document: {0}", doc.FullName);
            string documentId = WordDocument.GetDocumentId(doc);
            IDocumentPanelController item = Items.GetItem(documentId);
            if (item != null && (KTChangedAutoSave(item.Document) || UserChangedAutoSave(item.Document)))
            {
                RemoveDocumentAnalysis(item, true, true);
            }
            EnablePanelUIDelayed(documentId);
        }
    }
}
