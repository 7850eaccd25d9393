/*
 * Ties the add-in's panel to one Outlook inspector. Each time that inspector activates, it asks
 * the controller to attach the panel, and only when that succeeds does it look up the matching
 * document and tell it that it was activated. The subscriptions made in the constructor are
 * removed again when the inspector closes.
 */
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

        public InspectorActivateHandler(Outlook.Inspector inspector)
        {
            Inspector = inspector;
            // The delegate is kept in a field so that the close handler can unsubscribe the same
            // handler that was subscribed here.
            activateHandler = new Outlook.InspectorEvents_ActivateEventHandler(OnInspectorActivate);
            ((Outlook.InspectorEvents_10_Event)inspector).Activate += new Outlook.InspectorEvents_10_ActivateEventHandler(activateHandler);
            ((Outlook.InspectorEvents_10_Event)inspector).Close += OnInspectorClose;
        }

        void OnInspectorClose()
        {
            ((Outlook.InspectorEvents_10_Event)Inspector).Activate -= new Outlook.InspectorEvents_10_ActivateEventHandler(activateHandler);
            ((Outlook.InspectorEvents_10_Event)Inspector).Close -= OnInspectorClose;
        }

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
