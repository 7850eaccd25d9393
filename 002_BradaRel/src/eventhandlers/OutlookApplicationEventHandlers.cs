/*
 * Static entry points for Outlook and Word events that log each event and route it to the shared
 * add-in controller singleton. Opening and closing an email add and remove the controller's
 * document for that inspector. Saving, autosaving and sending all clear the current markings and
 * restore the original text formatting through one helper, so the stored or sent content carries
 * no markings. After an autosave, the panel's remembered checks and the markings are put back.
 * Activation changes switch or release the controller's current document, and Word selection
 * changes are forwarded together with the current document and its panel.
 */
using System;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;
using BradaRel.model;
using BradaRel.controllers;
using BradaRel.panels;
using BradaRel.diagnostics;

namespace BradaRel.eventhandlers
{
    public static class OutlookApplicationEventHandlers
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OutlookApplicationEventHandlers));

        public static void OnOpenEmail(Outlook.Inspector inspector)
        {
            log.InfoFormat("EVENT: OnOpenEmail with inspector {0}", inspector != null ? inspector.GetHashCode().ToString() : "null");
            if (inspector != null)
            {
                KTOutlookAddInController.Instance.AddDocument(inspector);
            }
        }

        public static void OnCloseEmail(KTOutlookDocument document)
        {
            log.InfoFormat("EVENT: OnCloseEmail with document {0}", document != null ? document.DocId : "null");
            if (document != null)
            {
                KTOutlookAddInController.Instance.RemoveDocument(document);
            }
        }

        public static void OnSaveEmail(KTOutlookDocument document)
        {
            log.InfoFormat("EVENT: OnSaveEmail with document {0}", document != null ? document.DocId : "null");
            RemoveMarkingsRestoreOriginal(document);
        }

        public static void OnBeforeAutoSaveEmail(KTOutlookDocument document)
        {
            log.InfoFormat("EVENT: OnBeforeAutoSaveEmail with document {0}", document != null ? document.DocId : "null");
            // When autosaving, we temporarily remove the markings; they are restored after the save.
            RemoveMarkingsRestoreOriginal(document);
        }

        public static void OnAfterSaveEmail(KTOutlookDocument document, bool autoSave)
        {
            log.InfoFormat("EVENT: OnAfterSaveEmail with document {0}, autosave = {1}", document != null ? document.DocId : "null", autoSave);
            // Only an autosave is followed by re-marking; a manual save leaves the document
            // without its markings.
            if (autoSave && document != null)
            {
                var panel = KTOutlookAddInController.Instance.GetPanelForInspector(document.Inspector);
                try
                {
                    // The panel's remembered checks are restored before the document is re-marked
                    // from that panel.
                    panel.RestoreRememberedChecks();
                    log.InfoFormat("OnAfterSaveEmail: remark - document: {0}", document.DocId);
                    if (document.HasEvaluation)
                    {
                        // The original formatting is stored again only when the document has an
                        // evaluation and at least one annotation type is checked; the marking
                        // below happens either way.
                        if (panel.CheckedAnnotationTypes.Count > 0)
                        {
                            document.StoreOriginalTextFormatting();
                        }
                    }
                    document.MarkSelectedAnnotationTypes(panel);
                }
                catch (Exception ex)
                {
                    log.Error("OnAfterSaveEmail - Failed to remark document '" + document.DocId + "' after autosave", ex);
                }
            }
        }

        private static void RemoveMarkingsRestoreOriginal(KTOutlookDocument document)
        {
            // This helper is shared by save, autosave and send, so all three leave the document in
            // the same unmarked state.
            KTOutlookAddInController.Instance.ClearCurrentMarkingsOnDocumentSave(document);
            KTOutlookAddInController.Instance.RestoreOriginalTextFormattingOnDocumentSave(document);
        }

        public static void OnSendEmail(object  Item, ref bool Cancel)
        {
            log.InfoFormat("EVENT: OnSendEmail with item {0}", Item != null ? Item.ToString() + ".MailItem=" + (Item is Outlook.MailItem) : "null");
            // Check whether the item being sent is a MailItem. You can send other forms,
            // such as contacts, from Outlook, which do not implement the MailItem interface.
            // Clear the markings and restore the original formatting before sending.
            if (Item is Outlook.MailItem)
            {
                Outlook.MailItem oMsg = Item as Outlook.MailItem;
                // The mail's inspector is the key used to find the add-in's document for this
                // item.
                Outlook.Inspector oInspector = oMsg.GetInspector;
                if (oInspector != null)
                {
                    var doc = KTOutlookAddInController.Instance.GetDocument(oInspector);
                    RemoveMarkingsRestoreOriginal(doc);
                    // The COM references obtained here are released explicitly through the cleanup
                    // helper, and the locals are set to null afterwards.
                    ComObjectController.Cleanup(oInspector);
                    oInspector = null;
                }
                if (oMsg != null)
                {
                    ComObjectController.Cleanup(oMsg);
                    oMsg = null;
                }
            }
        }

        public static void OnDocumentChange(KTOutlookDocument document)
        {
            log.InfoFormat("EVENT: OnDocumentChange with document {0}", document != null ? document.DocId : "null");
            // The controller is given the document's inspector rather than the document itself.
            KTOutlookAddInController.Instance.SwitchToCurrentDocument(document.Inspector);
        }

        public static void OnDocumentDeactivate(KTOutlookDocument document)
        {
            log.InfoFormat("EVENT: OnDocumentDeactivate with document {0}", document != null ? document.DocId : "null");
            KTOutlookAddInController.Instance.ReleaseCurrentDocument(document.Inspector);
        }

        public static void Application_WindowSelectionChange(Word.Selection Sel)
        {
            KTOutlookDocument doc = KTOutlookAddInController.Instance.GetCurrentKTOutlookDocument();
            // Selection changes are ignored when there is no current document or no panel for its
            // inspector.
            if (doc != null)
            {
                IPanel panel = KTOutlookAddInController.Instance.GetPanelForInspector(doc.Inspector);
                if (panel != null)
                {
                    WordApplicationEventHandlers.application_WindowSelectionChange(Sel, doc, panel, false);
                }
            }
        }
    }
}
