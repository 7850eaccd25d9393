/*
 * Fills an about dialog with the version, build date, application-specific title and logo, then
 * wires its links to the manual, the logs, the contact page and an Azure sign-out. The constructor
 * must run InitializeComponent first, because every later step rewrites controls the designer
 * made, such as the placeholders in the version label text. UpdateAzureLink is public and separate
 * from construction, so the sign-out link keeps its designer visibility until a caller awaits it.
 * Both UpdateAzureLink and the sign-out click route their result through setLinkAzureAdVisible,
 * which moves the change to the UI thread when needed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using BradaRel.controllers;
using BradaRel.eventhandlers;
using BradaRel.diagnostics;
using BradaRel.serialization.api_response;
using BradaRel.Properties;

namespace BradaRel.forms
{
    public partial class AboutTorbeRel : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AboutTorbeRel));
        /// <summary>
        /// Chooses what the logs link does; it is set once by setZipFile from the constructor
        /// argument.
        /// </summary>
        private bool showZipLink = false;
        /// <summary>
        /// Filled by GetUserManualURL: argument 0 is the application id, and 1 and 2 are the major
        /// and minor assembly version.
        /// </summary>
        private static readonly string UserManualURLPattern = "http://mijn.vendor.example/handleidingen/Handleiding{0}PluginV{1}-{2}.pdf";
       
       
        public AboutTorbeRel(bool zipFile = false)
        {
            InitializeComponent();
           
            System.Version assemblyVersion = KTAddInController.GetAssemblyVersion();
            // The version label's resource text holds placeholders; for version 3.7.120, "{0}"
            // becomes "3.7" and "{1}" becomes "120", and a placeholder absent from the text is
            // left as it is.
            labelVersion.Text = labelVersion.Text.Replace("{0}", assemblyVersion.Major.ToString() + "." + assemblyVersion.Minor.ToString());
            labelVersion.Text = labelVersion.Text.Replace("{1}", assemblyVersion.Build.ToString());
            // BuildDate is "Builddatum: {0}": the library's file date fills it in.
            String buildDate = String.Format(BradaRel.Properties.Resources.BuildDate, System.IO.File.GetLastWriteTime(typeof(AboutTorbeRel).Assembly.Location).ToString("d"));
            labelVersion.Text = labelVersion.Text.Replace("{2}", buildDate);
            // The window title and the logo both follow the configured application name.
            SetApplicationName(KTConfigController.GetConfiguration().ApplicationName);

            setZipFile(zipFile);
        }
       
        private void SetApplicationName(String applicationName)
        {
            // The title is the about-button resource text formatted with the application name.
            this.Text = string.Format(Resources.RibbonBtnAbout, applicationName);
            // The Lve name and any unknown name both fall back to the torberel logo.
            if (applicationName.Equals(Resources.AppNameKlareTaal))
            {
                
                this.pictureBoxLogo.Image = Properties.Resources.klare_taal_logo;
            
            }
            else if (applicationName.Equals(Resources.AppNameSonaling))
            {
          
                this.pictureBoxLogo.Image = Properties.Resources.sonaling_sidebar_logo;
           
            }
            else if (applicationName.Equals(Resources.AppNameLve))
            {
              
                 this.pictureBoxLogo.Image = Properties.Resources.torberel_logo;
               
            }
            else
                this.pictureBoxLogo.Image = Properties.Resources.torberel_logo;
        }

        private void setZipFile(bool useZipFile)
        {
            showZipLink = useZipFile;
            if (showZipLink)
            {
                linkLogs.Text = "Foutmeldingen? Stuur de zip-file naar ons op.";
                // Only the 11 characters from index 21, "de zip-file", act as the link; the rest
                // of the sentence stays plain text.
                linkLogs.LinkArea = new LinkArea(21, 11);
            }
        }

        public async Task UpdateAzureLink()
        {
            // The sign-out link is offered only when the configuration uses Azure and an account
            // is connected or a token is held; the token is checked only if the connected-account
            // check returns false.
            bool visible = KTConfigController.UsingAzure();
            if (visible)
            {
                visible = await KTAddInController.Instance.WebServiceProxy.HasAzureAccountConnected(false) ||
                          KTAddInController.Instance.WebServiceProxy.HasAzureToken();
            }

            setLinkAzureAdVisible(visible);
        }
        
        private void linkHandleiding_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            log.Info("EVENT: Clicked handleiding link");

            // The Uri constructor throws on a malformed string, so the formatted manual address
            // must stay absolute.
            KTAddInController.Instance.OpenURLInBrowser(
                new Uri(
                    GetUserManualURL()
                )
            );
        }

        private async void linkLogs_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The flag set by setZipFile picks between building a zip file and sending the log
            // file.
            log.InfoFormat("EVENT: Clicked logs link, {0}", showZipLink ? "creating zip file" : "opening log file location");
            if (showZipLink)
            {
                await KTEventHandlers.CreateZipFile(sender);
            }
            else {
                KTEventHandlers.SendLogFile(sender);
            }

        }

        private void linkLabelContact_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            log.Info("EVENT: Clicked torberel link");

            KTAddInController.Instance.OpenURLInBrowser(new Uri("http://www.vendor.example/over"));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            log.Info("EVENT: Clicked OK button, hiding About TorbeRel form");
            // Hide keeps the form and its controls alive for a later Show, unlike Close, which
            // disposes a form shown modelessly.
            this.Hide();
        }

        private String GetUserManualURL()
        {
            System.Version assemblyVersion = KTAddInController.GetAssemblyVersion();

            // Example: application id X with version 3.7 fills the pattern with X, 3 and 7; the
            // build number is not part of the address.
            return string.Format(
                UserManualURLPattern, 
                KTAddInController.Instance.GetApplicationId(), 
                assemblyVersion.Major,
                assemblyVersion.Minor
            );
        }

        private async void linkAzureAd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link is hidden only when sign-out reports success; on failure it stays visible
            // so the user can try again.
            bool success = await KTAddInController.Instance.WebServiceProxy.AzureSignOut();
            if (success)
            {
                setLinkAzureAdVisible(false);
            }
        }

        private void setLinkAzureAdVisible(bool value)
        {
            // Reached after awaited web calls; when the caller is not on the UI thread,
            // BeginInvoke queues the change on the form's thread without waiting for it.
            if (linkAzureAd.InvokeRequired)
            {
                this.BeginInvoke((Action)(() => linkAzureAd.Visible = value));
            }
            else
            {
                linkAzureAd.Visible = value;
            }
        }
    }
}
