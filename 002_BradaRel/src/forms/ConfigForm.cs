/*
 * Edits a handful of add-in settings in a dialog that is hidden rather than closed, so one
 * instance can be shown again. FillForm copies the stored configuration into the controls and
 * should run before each showing. Save builds a new configuration from the controls, stores it,
 * applies the logging choice at once and hides the form, while Cancel only hides it and leaves the
 * stored values untouched.
 */
using System;
using System.Windows.Forms;
using BradaRel.controllers;
using BradaRel.config;
using BradaRel.model;
using BradaRel.diagnostics;
using BradaRel.model.wordlist;

namespace BradaRel.forms
{
    public partial class ConfigForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfigForm));

        public ConfigForm()
        {
            InitializeComponent();
        }

        public void FillForm()
        {
            KTConfiguration ktConfig = KTConfigController.GetConfiguration();
            ProxyConfiguration proxyConfig = KTConfigController.GetProxyConfiguration();

            // The level label and combo are always hidden, yet their text is still loaded here and
            // saved back by GetKtConfig.
            lblDefaultLevel.Visible = false;
            comboBoxLangLevel.Visible = false;
            // The user's own awareness choice is only offered when the configuration enables the
            // notice at all.
            cbAwarenessNotice.Visible = ktConfig.ShowAwarenessNotification;
            cbShowPanel.Checked = ktConfig.ShowPanelOnStartup;

            comboBoxLangLevel.Text = ktConfig.DefaultLangLevel;
            cbExtendedLogging.Checked = ktConfig.ExtendedLogging;
            cbAwarenessNotice.Checked = ktConfig.ShowAwarenessNotificationUser;
        }

        public void ShowSpecificLanguage(string language)
        {
            // Only "fy" changes the captions; any other value keeps the resource texts set by
            // InitializeComponent.
            if ("fy".Equals(language))
            {
                this.Text = "Ynstellingen";
                cbExtendedLogging.Text = "Wiidweidige logging";
                cbShowPanel.Text = "Lit Staveringshifker sydbalke sjen by starten";
                this.btnSave.Text = "Bewarje";
                this.btnCancel.Text = "Annulearje";
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            log.InfoFormat("EVENT: Clicked Cancel on ConfigForm");

            this.Hide();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            log.InfoFormat("EVENT: Clicked Save on ConfigForm");

            KTConfigController.SaveKTConfig(GetKtConfig());
            
            diagnostics.LogFileConfiguration.ToggleExtendedLogging(cbExtendedLogging.Checked);

            this.Hide();
        }

        /// <summary>
        /// Only these four values are set; every other property stays as a new KTConfiguration
        /// holds it.
        /// </summary>
        private KTConfiguration GetKtConfig()
        {
            KTConfiguration config = new KTConfiguration();

            config.ShowPanelOnStartup = cbShowPanel.Checked;
            config.DefaultLangLevel = comboBoxLangLevel.Text;
            config.ExtendedLogging = cbExtendedLogging.Checked;
            config.ShowAwarenessNotificationUser = cbAwarenessNotice.Checked;

            return config;
        }
    }
}
