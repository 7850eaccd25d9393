/*
 * Asks the user whether to check only the selection or the whole document, then starts a check of
 * the requested type through the shared event handlers. The controller and check type are captured
 * in the constructor and passed to the check unchanged.
 */
using System;
using System.Windows.Forms;
using BradaRel.diagnostics;
using BradaRel.controllers;
using BradaRel.eventhandlers;
using static BradaRel.eventhandlers.DocCheckEventArgs;

namespace BradaRel.forms
{
    public partial class PartialCheckDialog : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PartialCheckDialog));

        IDocumentPanelController dpController;
        CheckTypes evaluationType;

        public PartialCheckDialog(IDocumentPanelController dpController, CheckTypes evaluationType)
        {
            InitializeComponent();
            this.dpController = dpController;
            this.evaluationType = evaluationType;

            // The captions come from resources and replace the designer's texts.
            this.Text = Properties.Resources.PartialCheckTitle;
            label1.Text = Properties.Resources.PartialCheckText;
            cancelBtn.Text = Properties.Resources.PartialCheckCancelBtn;
            evalAllBtn.Text = Properties.Resources.PartialCheckAllBtn;
            evalSelectionBtn.Text = Properties.Resources.PartialCheckEvalSelectionBtn;
        }

        private async void evalSelectionBtn_Click(object sender, EventArgs e)
        {
            log.Info("EVENT: Pressed partial check document");
            // The dialog closes before the check is awaited and is disposed only once the check
            // has finished. This handler differs from the full-check one only in passing true as
            // the second argument.
            Close();
            await KTEventHandlers.CheckDocumentAsync(dpController, true, evaluationType, false);
            Dispose();
        }

        private async void evalAllBtn_Click(object sender, EventArgs e)
        {
            log.Info("EVENT: Pressed full check document");
            Close();
            await KTEventHandlers.CheckDocumentAsync(dpController, false, evaluationType, false);
            Dispose();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            log.Info("EVENT: Pressed cancel check document");
            Close();
            Dispose();
        }
    }
}
