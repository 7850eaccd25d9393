/*
 * Wraps the Word editor of an Outlook mail inspector as a Word document and relays the inspector's
 * and mail item's events to OutlookApplicationEventHandlers. The document id comes from the
 * inspector, so each mail window maps to one entry. Saves pass through three events:
 * BeforeAutoSave either flags an automatic save or cancels it, Write reports the save, and
 * AfterWrite reports whether it was automatic and resets the flag. The Word application's
 * selection-change event is hooked once for all instances, on the first activation.
 */
using BradaRel.config;
using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.model.color;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace BradaRel.model
{
    public class KTOutlookDocument : KTWordDocument
    {
        /// <summary>
        /// True only between an allowed autosave and the next AfterWrite, so AfterWrite can tell
        /// automatic saves from manual ones.
        /// </summary>
        private bool DoingAutoSave = false;
        private static readonly object sync = new object();
        /// <summary>
        /// Shared by every instance and set once under sync, so the selection handler is attached a
        /// single time.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Application wordApp = null;
        private static readonly ILog log = LogManager.GetLogger(typeof(KTOutlookDocument));
        public Microsoft.Office.Interop.Outlook.Inspector Inspector { get; private set;}
        public Microsoft.Office.Interop.Outlook.MailItem MailItem { get; private set; }

        public KTOutlookDocument(Outlook.Inspector inspector, KTConfiguration config, IWordColor colorTranslator)
            : base((Microsoft.Office.Interop.Word.Document)inspector.WordEditor, colorTranslator)
        {
            Inspector = inspector;
            MailItem = inspector.CurrentItem as Outlook.MailItem;
            // Lookups go by the inspector, not by the Word document's name.
            DocId = GetDocumentId(inspector);
            Outlook.ItemEvents_10_Event item = MailItem;
            item.BeforeAutoSave += item_BeforeAutoSave;
            item.Write += item_Write;
            item.AfterWrite += item_AfterWrite;
            ((Outlook.InspectorEvents_10_Event)inspector).Deactivate += KTOutlookDocument_Deactivate;
            ((Outlook.InspectorEvents_10_Event)inspector).Close += KTOutlookDocument_Close;
        }

        /// <summary>
        /// Releases the COM objects held by this instance and its base when the object is
        /// finalised.
        /// </summary>
        ~KTOutlookDocument() {
            CleanComObjects();
        }
        public void KTOutlookDocument_Activate() {
            OutlookApplicationEventHandlers.OnDocumentChange(this);
            AttachSelectionChangeEvent();
        }
        private void KTOutlookDocument_Deactivate()
        {
            OutlookApplicationEventHandlers.OnDocumentDeactivate(this);
        }

        private void KTOutlookDocument_Close()
        {
            OutlookApplicationEventHandlers.OnCloseEmail(this);
        }

        /// <summary>
        /// All mail editors share one Word application, so its selection event is hooked once.
        /// </summary>
        private void AttachSelectionChangeEvent()
        {
            lock (sync)
            {
                if (wordApp == null)
                {
                    wordApp = ((Microsoft.Office.Interop.Word.Document)Inspector.WordEditor).Application;
                    wordApp.WindowSelectionChange += OutlookApplicationEventHandlers.Application_WindowSelectionChange;
                }
            }
        }

        public static string GetDocumentId(Microsoft.Office.Interop.Outlook.Inspector inspector) {
            // The id is the decimal text of the inspector's hash code; the static form lets
            // callers build the lookup key from an inspector without an instance.
            return inspector.GetHashCode().ToString();
        }
        public string GetDocumentId() {
            return GetDocumentId(this.Inspector);
        }

        /// <summary>
        /// Releases the mail item and inspector and nulls them so that a repeated call skips them,
        /// then lets the base release its own objects.
        /// </summary>
        protected override void CleanComObjects() {
            if (this.MailItem != null) {
                ComObjectController.Cleanup(MailItem);
                MailItem = null;
            }
            if(this.Inspector != null) {
               ComObjectController.Cleanup(Inspector);
                Inspector = null;
            }
            base.CleanComObjects();
        }
        
        private void item_BeforeAutoSave(ref bool Cancel) {
            if (KTOutlookAddInController.Instance.AutoSave) {
                this.DoingAutoSave = true;
                OutlookApplicationEventHandlers.OnBeforeAutoSaveEmail(this);
            } else {
                // With autosave turned off in the controller, the autosave is cancelled and no
                // event is relayed.
                Cancel = true;
            }
        }

        private void item_Write(ref bool Cancel) {
            OutlookApplicationEventHandlers.OnSaveEmail(this);
        }

        private void item_AfterWrite() {
            OutlookApplicationEventHandlers.OnAfterSaveEmail(this, DoingAutoSave);
            DoingAutoSave = false;
        }
    }
}
