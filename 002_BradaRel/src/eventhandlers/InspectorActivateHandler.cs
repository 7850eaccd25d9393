using Outlook = Microsoft.Office.Interop.Outlook;
using BradaRel.model;
using BradaRel.panels;
using BradaRel.controllers;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// This class activates the KT panel in Outlook when an inspector is activated.
    /// </summary>
    public class InspectorActivateHandler
    {
        Outlook.Inspector Inspector;

        Outlook.InspectorEvents_ActivateEventHandler activateHandler;

        /// <summary>
        /// The document is activated only after the panel attaches successfully. It also needs the
        /// controller to return a document for this inspector.
        /// </summary>
        void OnInspectorActivate()
        {
            if (KTOutlookAddInController.Instance.AttachPanelToInspector(Inspector))
            {
                KTOutlookDocument doc = KTOutlookAddInController.Instance.GetDocument(Inspector);
                if (doc != null)
                {
                    doc.KTOutlookDocument_Activate();
                }
            }
        }
    }
}
