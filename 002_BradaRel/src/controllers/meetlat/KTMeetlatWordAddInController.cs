/*
 * Routes Word add-in requests to one of two sub-controllers, a KT controller and an optional
 * Meetlat controller, based on whether the active document is in Meetlat mode. Initialize builds
 * the shared instance and the KT controller, and creates the Meetlat controller only when the
 * configuration enables Meetlat. SwitchToCurrentDocument and changeMode set CurrentDocumentId. The
 * UsingMeetlat and IsMeetlatPane collections record which documents and task panes are in Meetlat
 * mode, and nearly every override checks CurrentDocumentIsUsingMeetlat on each call before
 * delegating. A window remembered in one static field ties the minimize, restore and handle
 * lookups together.
 */
using BradaRel.Analysis;
using BradaRel.controllers.meetlat;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.eventhandlers.meetlat;
using BradaRel.model;
using BradaRel.model.meetlat;
using BradaRel.panels;
using Microsoft.Office.Tools;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Word = Microsoft.Office.Interop.Word;
using System.Linq;
using BradaRel.config;
using BradaRel.panels.meetlat.settings;
using BradaRel.panels.base_panels;

namespace BradaRel.controllers.meetlat
{
    /// <summary>
    /// Keeps the Meetlat-mode state for each document and exposes the same controller surface as
    /// the base class, so callers do not need to know which sub-controller serves the current
    /// document.
    /// </summary>
    public class KTMeetlatWordAddInController : KTAddInController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTMeetlatWordAddInController));

        /// <summary>
        /// Hides the base Instance and casts the shared _Instance to this type; until Initialize
        /// has run, it throws instead of returning null.
        /// </summary>
        public static new KTMeetlatWordAddInController Instance
        {
            get
            {
                if (_Instance != null)
                {
                    return (KTMeetlatWordAddInController)_Instance;
                }
                else
                {
                    throw new InvalidOperationException("Controller not initialized");
                }
            }
        }

        private static KTWordAddInController _KTInstance = null;
        /// <summary>
        /// Set only by Initialize, so any access before that throws InvalidOperationException.
        /// </summary>
        public static KTWordAddInController KTInstance {
            get
            {
                if (_KTInstance != null)
                {
                    return _KTInstance;
                }
                else
                {
                    throw new InvalidOperationException("Controller not initialized");
                }
            }
        }

        private static MeetlatWordAddInController _MeetlatInstance = null;
        /// <summary>
        /// Stays null when configuration lacks Meetlat, and then this getter throws; members that
        /// must work without Meetlat test _MeetlatInstance directly instead.
        /// </summary>
        public static MeetlatWordAddInController MeetlatInstance
        {
            get
            {
                if (_MeetlatInstance != null)
                {
                    return _MeetlatInstance;
                }
                else
                {
                    throw new InvalidOperationException("Controller not initialized");
                }
            }
        }

        /// <summary>
        /// Keyed by document id; setModeDocument only ever stores true and removes the key to leave
        /// Meetlat mode, so having the key is what marks a document as Meetlat.
        /// </summary>
        private Dictionary<string, bool> UsingMeetlat = new Dictionary<string, bool>();
        /// <summary>
        /// Task panes currently showing Meetlat content; UpdatePanelVisibility skips them so the
        /// global show/hide toggle does not affect them.
        /// </summary>
        private List<CustomTaskPane > IsMeetlatPane = new List<CustomTaskPane>();

        /// <summary>
        /// Read and written under syncLock, by SwitchToCurrentDocument and changeMode.
        /// </summary>
        private string CurrentDocumentId;

        protected Word.Application Application;
        protected Word.Documents Application_Documents;

        protected IPanelFactory MeetlatPanelFactory;

        /// <summary>
        /// Shared by GetWinHandle, MinimizeAllWindows and RestoreAllWindows; set by the first two
        /// and cleared only by RestoreAllWindows, which also releases it.
        /// </summary>
        private static Word.Window WindowForHandler = null;

        public override bool ShowPanelButtonChecked
        {
            get
            {
                return _ShowPanelButtonChecked;
            }
            // While the current document is in Meetlat mode the assignment is dropped: the value
            // is not stored, no pane changes and the ribbons are not refreshed.
            set
            {
                log.InfoFormat("Set ShowPanelButtonChecked to {0}", value);
                if (!CurrentDocumentIsUsingMeetlat())
                {
                    _ShowPanelButtonChecked = value;
                    UpdatePanelVisibility();
                    if (InvalidateRibbons != null)
                    {
                        InvalidateRibbons();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the Hwnd property through late-bound reflection on the COM window. It returns 0
        /// when no window is available or when any step throws. Once a window is cached, later
        /// calls keep using that window even if another one becomes active.
        /// </summary>
        public override int GetWinHandle()
        {
            int handle = 0;
            try
            {
                Word.Window window = WindowForHandler != null ? WindowForHandler : Application.ActiveWindow;
                if (window != null)
                {
                    handle = (int)window.GetType().InvokeMember("Hwnd", BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, window, null);
                    WindowForHandler = window;
                }
            }
            catch(Exception)
            {

            }
            return handle;
        }

        public override void MinimizeAllWindows()
        {
            // Remembers the active window before minimizing, so that RestoreAllWindows can bring
            // it back to the front.
            WindowForHandler = Application.ActiveWindow;
            foreach (Word.Window window in Application.Windows)
            {
                if (window.WindowState != Word.WdWindowState.wdWindowStateMinimize)
                {
                    window.WindowState = Word.WdWindowState.wdWindowStateMinimize;
                }
                // Each window obtained from the enumeration is released right after use.
                ComObjectController.Cleanup(window);
            }
        }

        public override void RestoreAllWindows()
        {
           foreach (Word.Window window in Application.Windows)
            {
                if (window.WindowState == Word.WdWindowState.wdWindowStateMinimize)
                {
                    window.WindowState = Word.WdWindowState.wdWindowStateNormal;
                }
                ComObjectController.Cleanup(window);
            }
           // Reactivates the window remembered by MinimizeAllWindows or GetWinHandle, then
           // releases it and clears the field so the next cycle starts fresh.
           if(WindowForHandler != null)
            {
                WindowForHandler.Activate();
                var caption = WindowForHandler.Caption;
                ComObjectController.Cleanup(WindowForHandler);
                WindowForHandler = null;
            }
        }

        /// <summary>
        /// Walks only the KT controller's document panels. It skips panes that have no window and
        /// panes in Meetlat mode, so those keep their own visibility. When showing panels, it
        /// refreshes the KT-allowed UI of the current panel. A COM failure on one document is
        /// logged and the loop goes on.
        /// </summary>
        public override void UpdatePanelVisibility()
        {
            log.InfoFormat("UpdatePanelVisibility: set visibillty of all panels to the same value: {0}", ShowPanelButtonChecked);
            foreach (DocumentPanelController controller in _KTInstance.Items.Values)
            {
                try
                {
                    if (controller.Panel.TaskPane.Window != null && !IsPaneForActiveMeetlat(controller.Panel.TaskPane))
                    {
                        if (controller.Panel.TaskPane.Visible != ShowPanelButtonChecked)
                        {
                            controller.Panel.TaskPane.Visible = ShowPanelButtonChecked;
                        }
                        if(ShowPanelButtonChecked && controller.Panel == _KTInstance.GetCurrentPanel())
                        {
                            _KTInstance.UpdateUIForIsKTAllowed(_KTInstance.GetCurrentControl(), false);
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException exc)
                {
                    log.Warn("Failed to update panel visibility for document: " + controller.Document.DocId, exc);
                }
            }
        }

        public override void UpdateConfigSettings(KTConfiguration config)
        {
            // Runs first so that a configuration which now enables Meetlat creates the Meetlat
            // controller. Whether that happens depends on KTConfigController.GetConfiguration(),
            // not on the config argument, and an existing Meetlat controller is never removed
            // here.
            KTMeetlatWordAddInController.InitialzeMeetlat(this.Application, this.MeetlatPanelFactory);
            if (_KTInstance != null)
            {
                _KTInstance.UpdateConfigSettings(config);
            }
            base.UpdateConfigSettings(config);

        }

        /// <summary>
        /// Order matters: _Instance must be set before InitialzeMeetlat, because it subscribes
        /// through Instance, which throws while _Instance is null.
        /// </summary>
        public static void Initialize(Word.Application application, IPanelFactory ktPanelFactory, IPanelFactory meetlatPanelFactory)
        {
            log.Info("Initialize KTMeetlatWordAddInController");
            KTAddInController._Instance = new KTMeetlatWordAddInController(application, ktPanelFactory, meetlatPanelFactory);
            _KTInstance = new KTWordAddInController(application, ktPanelFactory);
            KTMeetlatWordAddInController.InitialzeMeetlat(application, meetlatPanelFactory);
        }

        /// <summary>
        /// Protected, so instances come only from Initialize.
        /// </summary>
        protected KTMeetlatWordAddInController(Word.Application application, IPanelFactory factory, IPanelFactory meetlatPanelFactory) : base(factory)
        {
            Application = application;
            Application_Documents = Application.Documents;
            MeetlatPanelFactory = meetlatPanelFactory;
        }
        /// <summary>
        /// Releases the COM references if Shutdown has not; CleanComObjects nulls the fields, so a
        /// second call does nothing.
        /// </summary>
        ~KTMeetlatWordAddInController()
        {
            CleanComObjects();
        }

        /// <summary>
        /// Returns false when no configuration is loaded.
        /// </summary>
        public static bool HasMeetlat()
        {
            var config = KTConfigController.GetConfiguration();
            return config != null && config.HasMeetlat;
        }

        /// <summary>
        /// Does nothing once the Meetlat controller exists, so repeated calls from
        /// UpdateConfigSettings create it at most once. The subscription lets the Meetlat
        /// controller take a document out of Meetlat mode through RemoveDocumentForActiveMeetlat.
        /// </summary>
        public static void InitialzeMeetlat(Word.Application application, IPanelFactory meetlatPanelFactory)
        {
            if (HasMeetlat() == true && _MeetlatInstance == null)
            {
                _MeetlatInstance = new MeetlatWordAddInController(application, meetlatPanelFactory);
                _MeetlatInstance.RemoveDocumentForActiveMeetlat += Instance.RemoveDocumentForActiveMeetlat;
            }
        }

        public void SwitchToCurrentDocument()
        {
            // With no open documents nothing changes, and the selected annotation is kept.
            if (Application_Documents.Count > 0)
            {
                // Under the same lock as changeMode, so the document id and key hook target are
                // not updated halfway through a mode switch.
                lock (syncLock)
                {
                    Word.Document document = Application.ActiveDocument;
                    if (document != null)
                    {
                        log.InfoFormat("SwitchToCurrentDocument - document name: {0}", document.FullName);
                        CurrentDocumentId = WordDocument.GetDocumentId(document);
                        
                        setKeyDownHookCurrentDocument(CurrentDocumentId);
                    }
                    else
                    {
                        // If there is no active document, CurrentDocumentId keeps its previous
                        // value and only the key hook is detached.
                        KeyDownHook.CurrentDocument = null;
                    }
                    KTAddInController.Instance.SelectedAnnotation = null;
                }
            }
        }

        /// <summary>
        /// Points the key hook at the Meetlat or KT model of the same document, chosen by that
        /// document's recorded mode.
        /// </summary>
        private void setKeyDownHookCurrentDocument(string documentId)
        {
            if(DocumentIsUsingMeetlat(documentId))
            {
                KeyDownHook.CurrentDocument = MeetlatInstance.GetCurrentMeetlatDocument();
            }else
            {
                KeyDownHook.CurrentDocument = KTInstance.GetCurrentKTWordDocument();
            }
        }

        /// <summary>
        /// Returns false, without calling the Meetlat controller, when Meetlat is disabled or the
        /// controller was never created.
        /// </summary>
        public override bool DocumentHasMeetlatResults(string docId)
        {
            return HasMeetlat() && _MeetlatInstance != null && _MeetlatInstance.DocumentHasMeetlatResults(docId);
        }

        public bool CurrentDocumentIsAllowedToDoKT()
        {
            if (CurrentDocumentIsUsingMeetlat()) //It is safe to say that a Meetlat document is always allowed to do KT
            {
                return true;
            }
            else
            {
                return _KTInstance.CurrentDocumentIsAllowedToDoKT();
            }
        }

        public bool CurrentDocumentIsUsingMeetlat()
        {
            // Without Meetlat configured, every document counts as a KT document, whatever
            // UsingMeetlat holds.
            if(HasMeetlat())
            {
                lock (syncLock)
                {
                    return DocumentIsUsingMeetlat(CurrentDocumentId);
                }
            }
            else
            {
                return false;
            }
        }

        private bool DocumentIsUsingMeetlat(string docId)
        {
            // An id that is null, empty or not recorded means KT mode.
            return !string.IsNullOrEmpty(docId) && UsingMeetlat.ContainsKey(docId) && UsingMeetlat[docId];
        }

        /// <summary>
        /// Like the overrides below it, this delegates to the Meetlat controller when the current
        /// document is in Meetlat mode and otherwise to the KT controller; the check runs on every
        /// call, so it follows whatever CurrentDocumentId holds at that moment.
        /// </summary>
        public override void StartUndoRecord(string actionName)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.StartUndoRecord(actionName);
            }
            else
            {
                _KTInstance.StartUndoRecord(actionName);
            }
        }

        public override void EndUndoRecord()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.EndUndoRecord();
            }
            else
            {
                _KTInstance.EndUndoRecord();
            }
        }

        public override void SetApplicationScreenUpdate(bool value)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.SetApplicationScreenUpdate(value);
            }
            else
            {
                _KTInstance.SetApplicationScreenUpdate(value);
            }
        }

        public override bool IsScreenUpdateBusy()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.IsScreenUpdateBusy();
            }
            else
            {
                return _KTInstance.IsScreenUpdateBusy();
            }
        }

        public override void SelectNeighborAnnotation(bool next, string category = null)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.SelectNeighborAnnotation(next, category);
            }
            else
            {
                _KTInstance.SelectNeighborAnnotation(next, category);
            }
        }

        public override int SaveAsWithMarkings()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.SaveAsWithMarkings();
            }
            else
            {
                return _KTInstance.SaveAsWithMarkings();
            }
        }

        public override string GetSelectedWords(bool lowercase)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.GetSelectedWords(lowercase);
            }
            else
            {
                return _KTInstance.GetSelectedWords(lowercase);
            }
        }

        public override string GetRegistryPath()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.GetRegistryPath();
            }
            else
            {
                return _KTInstance.GetRegistryPath();
            }
        }

        public override void CollapseCurrentSelectionToEnd()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.CollapseCurrentSelectionToEnd();
            }
            else
            {
                _KTInstance.CollapseCurrentSelectionToEnd();
            }
        }

        public override void ToggleAutoRecover(bool on)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.ToggleAutoRecover(on);
            }
            else
            {
                _KTInstance.ToggleAutoRecover(on);
            }
        }

        /// <summary>
        /// The target controller is chosen from the current document's mode, not from the document
        /// argument. The same holds for RestoreAutoSave, KTChangedAutoSave and UserChangedAutoSave.
        /// </summary>
        public override void SetAutoSave(IDocument document, bool value)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.SetAutoSave(document, value);
            }
            else
            {
                _KTInstance.SetAutoSave(document, value);
            }
        }

        public override void RestoreAutoSave(IDocument document)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.RestoreAutoSave(document);
            }
            else
            {
                _KTInstance.RestoreAutoSave(document);
            }
        }

        public override bool KTChangedAutoSave(IDocument document)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.KTChangedAutoSave(document);
            }
            else
            {
                return _KTInstance.KTChangedAutoSave(document);
            }
        }

        public override bool UserChangedAutoSave(IDocument document)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.UserChangedAutoSave(document);
            }
            else
            {
                return _KTInstance.UserChangedAutoSave(document);
            }
        }

        /// <summary>
        /// Shuts down the base, then the KT controller, then the Meetlat controller if it was
        /// created, and releases the COM references last.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            _KTInstance.Shutdown();
            if (_MeetlatInstance != null)
            {
                _MeetlatInstance.Shutdown();
            }
            CleanComObjects();
        }

        private void CleanComObjects()
        {
            // The Documents collection is released before the Application it came from.
            if (Application_Documents != null)
            {
                ComObjectController.Cleanup(Application_Documents);
                Application_Documents = null;
            }
            if (Application != null)
            {
                ComObjectController.Cleanup(Application);
                Application = null;
            }
        }


        public override IDocumentPanelController GetCurrentControl()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.GetCurrentControl();
            }
            else
            {
                return _KTInstance.GetCurrentControl();
            }
        }

        public override IDocumentPanelController GetControllerForControl<T>(T control)
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                return _MeetlatInstance.GetControllerForControl<T>(control);
            }
            else
            {
                return _KTInstance.GetControllerForControl<T>(control);
            }
        }

        public override string GetApplicationId()
        {
            return "Word";
        }

        public void ChangeToMeetlatCurrentDocument()
        {
            // Autosave is turned off on the KT document before the switch; if the document is
            // already in Meetlat mode, nothing happens.
            if (!CurrentDocumentIsUsingMeetlat())
            {
                KTInstance.SetAutoSave(KTInstance.GetCurrentDocument(), false);
                changeMode(true);
            }
        }

        public void ChangeToTorbeRelCurrentDocument()
        {
            // Does nothing unless the current document is in Meetlat mode.
            if (CurrentDocumentIsUsingMeetlat())
            {
                changeMode(false);
            }
        }

        public bool IsPaneForActiveMeetlat(CustomTaskPane pane)
        {
            // Returns false whenever configuration lacks Meetlat, even if panes are still listed.
            return KTMeetlatWordAddInController.HasMeetlat() && IsMeetlatPane.Contains(pane);
        }

        public void RemovePaneForActiveMeetlat(CustomTaskPane pane)
        {
            lock (syncLock)
            {
                // Removes every occurrence, because changeMode can add the same pane twice in one
                // switch.
                IsMeetlatPane.RemoveAll(item => item == pane);
            }
        }

        /// <summary>
        /// Handler for the Meetlat controller's event; a null or empty id is ignored, otherwise the
        /// document goes back to KT mode.
        /// </summary>
        public void RemoveDocumentForActiveMeetlat(string documentID)
        {
            if(!string.IsNullOrEmpty(documentID))
            {
                setModeDocument(documentID,false);
            }
        }

        public override async Task ReCheckCurrentDocumentAsync()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                await _MeetlatInstance.ReCheckCurrentDocumentAsync();
            }
            else
            {
                await _KTInstance.ReCheckCurrentDocumentAsync();
            }
        }
        public override void DoSelectionChange()
        {
            if (CurrentDocumentIsUsingMeetlat())
            {
                _MeetlatInstance.DoSelectionChange();
            }
            else
            {
                _KTInstance.DoSelectionChange();
            }
        }

        /// <summary>
        /// Switches the active document between KT and Meetlat mode under syncLock. It clears the
        /// markings of the mode being left, records the new mode for the id read from the active
        /// document, retargets the key hook, and shows the current pane again. When entering
        /// Meetlat, it then shows the KT analysis for Meetlat. Ribbons are refreshed outside the
        /// lock.
        /// </summary>
        private void changeMode(bool useMeetlat)
        {
            lock (syncLock)
            {
                IPanel currentPanel = this.GetCurrentPanel();
                var currentDocument = this.GetCurrentDocument();
                // Leaving Meetlat: the document's read-only flag is lifted before any markings are
                // cleared.
                if (!useMeetlat && _MeetlatInstance != null && DocumentIsUsingMeetlat(currentDocument.DocId))
                {
                    _MeetlatInstance.SetDocumentReadOnly(currentDocument.DocId, false);
                }

                // The VisibleChanged handler is detached while the pane is hidden, so hiding it
                // here does not trigger that handler; it is attached again once the markings are
                // cleared.
                currentPanel.TaskPane.VisibleChanged -= KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged;
                currentPanel.TaskPane.Visible = false;
                if (useMeetlat)
                {
                    // Entering Meetlat: KT markings are removed and the original formatting is
                    // restored, so the Meetlat analysis starts from an unmarked document.
                    KTInstance.ClearCurrentMarkingsAndRestoreOriginalFormatting(currentDocument.DocId);

                    IsMeetlatPane.Add(currentPanel.TaskPane);

                }
                else
                {
                    IsMeetlatPane.RemoveAll(item => item == currentPanel.TaskPane);
                    MeetlatInstance.SetCurrentDocumentReadOnly(false);
                    MeetlatInstance.ClearCurrentMarkingsAndRestoreOriginalFormatting(currentDocument.DocId);
                }

                currentPanel.TaskPane.VisibleChanged += KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged;
                // The id is read again from the active document, and the mode is recorded under
                // that id.
                CurrentDocumentId = WordDocument.GetDocumentId(Application.ActiveDocument);
                setModeDocument(CurrentDocumentId, useMeetlat);
                setKeyDownHookCurrentDocument(CurrentDocumentId);
                // The panel is fetched again after the mode is recorded, and the pane returned
                // here is the one added to or removed from IsMeetlatPane and then shown.
                currentPanel = GetCurrentPanel();
                if (useMeetlat)
                {
                    IsMeetlatPane.Add(currentPanel.TaskPane);
                }
                else
                {
                    IsMeetlatPane.RemoveAll(item => item == currentPanel.TaskPane);
                }
            currentPanel.TaskPane.Visible = true;

                if (useMeetlat)
                {
                    MeetlatInstance.ShowKTAnalysisForMeetlat(currentPanel, CurrentDocumentId, true);

                }
            }
            if (InvalidateRibbons != null)
            {
                InvalidateRibbons();
            }
        }

        /// <summary>
        /// Adding skips an id already present and removing skips a missing one. For example,
        /// calling it with ("d1", true) twice leaves one entry, and a later ("d1", false) removes
        /// it.
        /// </summary>
        private void setModeDocument(string id, bool useMeetlat)
        {
            if(useMeetlat)
            {
                if(!UsingMeetlat.ContainsKey(id))
                {
                    UsingMeetlat.Add(id, useMeetlat);
                }
            }
            else
            {
                if (UsingMeetlat.ContainsKey(id))
                {
                    UsingMeetlat.Remove(id);
                }
            }
        }
        
    }
}
