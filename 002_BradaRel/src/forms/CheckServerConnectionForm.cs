using BradaRel.diagnostics;
using BradaRel.Properties;
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using static BradaRel.diagnostics.CheckServerConnection;

namespace BradaRel.forms
{
    public partial class CheckServerConnectionForm : Form
    {
        private static readonly string strResultSucces = "De verbinding met TorbeRel is succesvol gelegd.";
        private static readonly string strResultMaybe = "Helaas, deze controle is onvolledig. Raadpleeg de installatie-instructies.";
        private static readonly string strResultFailure = "De verbinding met TorbeRel kon niet worden gemaakt. Controleer de invoer van de vorige stap.";
        private static readonly string strExternalIp = "Uw externe IP-adres is {0}";


        string url;
        string username;
        string password;
        bool useDefaultCredentials;

        Session session;

        /// <summary>
        /// The list order sets each step's number and its position in the logged results, so it
        /// must match cscStep1 to cscStep5.
        /// </summary>
        List<CheckServerConnectionStep> steps = new List<CheckServerConnectionStep>();

        /// <summary>
        /// Stays "noProxy" only until SetWebserviceData replaces it.
        /// </summary>
        string proxy = "noProxy";

        public CheckServerConnectionForm()
        {
            InitializeComponent();

            steps.Add(cscStep1);
            steps.Add(cscStep2);
            steps.Add(cscStep3);
            steps.Add(cscStep4);
            steps.Add(cscStep5);

            setStepNames();
        }

        /// <summary>
        /// Call this before the form is shown, because the Shown handler starts the checks straight
        /// away with these values.
        /// </summary>
        public void SetWebserviceData(string baseUrl, string proxy, bool useDefaultCredentials, string username, string password)
        {
            this.url = baseUrl;
            this.proxy = proxy;
            this.useDefaultCredentials = useDefaultCredentials;
            this.username = username;
            this.password = password;
        }

        public void SetInstallSession(Session s)
        {
            this.session = s;
        }

        private void setStepNames()
        {
            int cnt = 1;
            // The post-increment numbers the steps "1" to "5" in list order.
            steps.ForEach(step => step.SetStepName((cnt++).ToString()));
        }
        private void resetSteps()
        {
            steps.ForEach(s => s.resetStatusImage());
        }


        /// <summary>
        ///  Zet de steps op visible, zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="visible"></param>
        private void setStepsVisible(bool visible)
        {
            // BeginInvoke only queues the call on the UI thread, so this returns before the steps
            // actually change.
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => setStepsVisible(visible)));
                return;
            }

            steps.ForEach(step => step.Visible = visible);
        }

        /// <summary>
        /// Zet een individuele stap op visible, zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="step"></param>
        /// <param name="visible"></param>
        private void setStepVisible(CheckServerConnectionStep step, bool visible)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => setStepVisible(step, visible)));
                return;
            }

            step.Visible = visible;
        }

        /// <summary>
        /// Enabled of disabled de startknop. Zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="enabled"></param>
        private void enableStartButton(bool enabled)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => enableStartButton(enabled)));
                return;
            }
            btnStart.Enabled = enabled;
        }

        /// <summary>
        /// Zet de resultaat tekst. Zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="text"></param>
        private void setResultText(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => setResultText(text)));
                return;
            }
            tbResult.Text = text;
        }

        /// <summary>
        /// Zet de externen IP-adres tekst. Zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="text"></param>
        private void setExternalIpText(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => setExternalIpText(text)));
                return;
            }
            lbExternalIp.Text = text;
        }

        /// <summary>
        /// The checks run as soon as the form first appears, with no click needed.
        /// </summary>
        private async void frm_Shown(object sender, EventArgs e)
        {
            await StartTests(sender, e);
        }
        private async void btnStart_Click(object sender, EventArgs e)
        {
            await StartTests(sender, e);
        }

        /// <summary>
        /// Start het testen van de stappen, berekent wat het resultaat is en zet dit op het scherm. Ook worden de resultaten eventueel in de installatiesessie gezet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private async Task StartTests(object sender, EventArgs e)
        {
            // Disabled for the whole run so a second run cannot overlap this one; it is enabled
            // again only at the end.
            enableStartButton(false);
            setExternalIpText(string.Empty);
            setResultText(string.Empty);
            resetSteps();
            List<Tristate> results = new List<Tristate>();

            setStepsVisible(true);

            // Every step starts as failed, so any step a branch below does not set is reported as
            // not ok.
            Tristate[] stepResults = { Tristate.False, Tristate.False, Tristate.False, Tristate.False, Tristate.False };
            string externalIP = string.Empty;

            // Stap 5 - controle met credentials
            stepResults[4] = (await CheckConnectionWithCredentialsAsync(url, proxy, useDefaultCredentials, username, password, null)).Item1;
            if (stepResults[4] == Tristate.True)
            { // De controle is geslaagd, dan kunnen alle voorgaande stappen als succesvol worden beschouwd
                stepResults[3] = stepResults[2] = stepResults[1] = stepResults[0] = Tristate.True;
            }
            else
            { // De controle is niet geslaagd, dan stap nr. 4: externe IP-adres controle
                Tuple<Tristate, string, string> t = await CheckIPAddressAsync(url, proxy, useDefaultCredentials);
                stepResults[3] = t.Item1;
                string message = t.Item2;
                externalIP = t.Item3;

                // The IP check counts as passed only when its result is not Maybe and it returned
                // no message; steps 1-3 then pass, but step 5 keeps its failed login result.
                if (stepResults[3] != Tristate.Maybe && string.IsNullOrEmpty(message))
                {
                    stepResults[2] = stepResults[1] = stepResults[0] = Tristate.True;
                }
                else
                { // Het niet kunnen ophalen van een extenal IP adres is niet per sé een fout. Ga door naar de controle van de internetverbinding.
                    // The internet check runs only when the IP check was Maybe or returned a
                    // message.
                    stepResults[0] = await CheckServerConnection.CheckInternetConnectionAsync(proxy, useDefaultCredentials);
                    if (stepResults[0] == Tristate.False)
                    { // Zonder internetverbinding worden alle overige stappen als mislukt beschouwd
                        stepResults[4] = stepResults[3] = stepResults[2] = stepResults[1] = Tristate.False;
                    }
                    else if (CheckServerConnection.ConnectionTimeOut.Equals(message))
                    {
                        stepResults[3] = stepResults[2] = stepResults[1] = Tristate.False;
                    }
                    else if (CheckServerConnection.RequestTimeOut.Equals(message))
                    {
                        stepResults[1] = Tristate.True;
                        stepResults[3] = stepResults[2] = Tristate.False;
                    }
                    else if (CheckServerConnection.ServerError.Equals(message))
                    {
                        stepResults[1] = Tristate.Maybe;
                        stepResults[3] = stepResults[2] = Tristate.False;
                    }
                }
            }

            // SetStatus marshals to the UI thread itself, so it can be called whichever thread
            // this continuation runs on.
            cscStep1.SetStatus(stepResults[0]);
            cscStep2.SetStatus(stepResults[1]);
            cscStep3.SetStatus(stepResults[2]);
            cscStep4.SetStatus(stepResults[3]);
            cscStep5.SetStatus(stepResults[4]);

            results = stepResults.ToList();
            if (!string.IsNullOrEmpty(externalIP))
            {
                setExternalIpText(String.Format(strExternalIp, externalIP));
            }

            // False outranks Maybe. For example, {True, Maybe, True, True, True} gives the
            // incomplete text, and one False anywhere gives the failure text.
            if (results.Any(r => r == Tristate.False))
            {
                setResultText(strResultFailure);
            }
            else if (results.Any(r => r == Tristate.Maybe))
            {
                setResultText(strResultMaybe);
            }
            else
            {
                setResultText(strResultSucces);
            }

            addResultsToLog(results);

            enableStartButton(true);
        }

        /// <summary>
        /// Zet de meegegeven resultaten in de installatiesessie.
        /// </summary>
        /// <param name="results"></param>
        private void addResultsToLog(List<Tristate> results)
        {
            // Without a session, for example when the form is shown outside the installer, nothing
            // is stored.
            if (session != null)
            {
                StringBuilder sb = new StringBuilder();
                int cnt = 1;
                results.ForEach(r => {
                    // Maybe, and any other value that is not True or False, is logged as
                    // "unknown".
                    string res = "unknown";
                    if (r == Tristate.True) { res = "ok"; } else if (r == Tristate.False) { res = "not ok"; }
                    sb.AppendFormat("Stap {0} - {1};", cnt, res);
                    cnt++;
                });
                // Each run overwrites the property with a value such as "Stap 1 - ok;Stap 2 - not
                // ok;Stap 3 - unknown;...".
                session["KT_CONNECTION_RESULTS"] = sb.ToString();
            }
        }
    }
}
