using BradaRel.controllers;
using BradaRel.controllers.meetlat;
using BradaRel.diagnostics;
using Microsoft.Office.Tools;
using System;

namespace BradaRel.eventhandlers.meetlat
{
    /// <summary>
    /// Word event handlers that know whether a document is in a meetlat session.
    /// </summary>
    public static class KTMeetlatWordApplicationEventHandlers
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTMeetlatWordApplicationEventHandlers));

        /// <summary>
        /// A meetlat pane does not follow the panel button. When the user closes it, the document
        /// goes back to the normal check, which also unlocks it. Other panes are handled as in
        /// KTEventHandlers.PanelTaskPane_VisibleChanged.
        /// </summary>
        public static void PanelTaskPane_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                CustomTaskPane pane = sender as CustomTaskPane;
                KTMeetlatWordAddInController controller = KTAddInController.Instance as KTMeetlatWordAddInController;
                if (pane?.Window != null && controller != null && controller.IsPaneForActiveMeetlat(pane))
                {
                    if (!pane.Visible)
                    {
                        log.Info("EVENT: Meetlat panel closed - back to the normal check");
                        // The closing must be processed before changeMode shows the other pane.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            controller.ChangeToTorbeRelCurrentDocument();
                        }));
                    }
                    return;
                }
                KTEventHandlers.PanelTaskPane_VisibleChanged(sender, e);
            }
            catch (Exception ex)
            {
                log.Error("Exception in KTMeetlatWordApplicationEventHandlers.PanelTaskPane_VisibleChanged", ex);
            }
        }
    }
}
