using BradaRel.controllers;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;

namespace BradaRel.model
{
    /// <summary>
    /// An Outlook mail editor, handled through its Word editor document.
    /// </summary>
    public class KTOutlookDocument : KTWordDocument
    {
        private bool DoingAutoSave = false;
        private static readonly object sync = new object();
        private static Microsoft.Office.Interop.Word.Application wordApp = null;
        private static readonly ILog log = LogManager.GetLogger(typeof(KTOutlookDocument));
        public Microsoft.Office.Interop.Outlook.Inspector Inspector { get; private set;}
        public Microsoft.Office.Interop.Outlook.MailItem MailItem { get; private set; }

        /// <summary>
        /// The finalizer runs on the finalizer thread, so COM objects released here are released on
        /// that thread.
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

        public static string GetDocumentId(Microsoft.Office.Interop.Outlook.Inspector inspector) {
            // The id is the hash code of the inspector's runtime wrapper, so it is only stable
            // while the same wrapper object is kept.
            return inspector.GetHashCode().ToString();
        }
        public string GetDocumentId() {
            return GetDocumentId(this.Inspector);
        }

        protected override void CleanComObjects() {
            if (this.MailItem != null) {
                ComObjectController.Cleanup(MailItem);
                MailItem = null;
            }
            if(this.Inspector != null) {
               ComObjectController.Cleanup(Inspector);
                Inspector = null;
            }
            // Outlook objects are released before the base class releases the Word objects.
            base.CleanComObjects();
        }
        
        private void item_BeforeAutoSave(ref bool Cancel) {
            if (KTOutlookAddInController.Instance.AutoSave) {
                this.DoingAutoSave = true;
                OutlookApplicationEventHandlers.OnBeforeAutoSaveEmail(this);
            } else {
                // Cancels Outlook's autosave when the add-in's AutoSave setting is off.
                Cancel = true;
            }
        }

        private void item_Write(ref bool Cancel) {
            OutlookApplicationEventHandlers.OnSaveEmail(this);
        }

        private void item_AfterWrite() {
            // Tells the handler whether this write came from an autosave, then resets the flag for
            // the next save.
            OutlookApplicationEventHandlers.OnAfterSaveEmail(this, DoingAutoSave);
            DoingAutoSave = false;
        }
    }
}
