using BradaRel.diagnostics;
using BradaRel.Properties;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using static BradaRel.diagnostics.CheckServerConnection;

namespace BradaRel.forms
{
    public partial class CheckServerConnectionStep : UserControl
    {
        public CheckServerConnectionStep()
        {
            InitializeComponent();
        }

        public void SetStepName(string name)
        {
            lblName.Text = name;
        }

        /// <summary>
        /// The spinner shows the step as pending again before a new run.
        /// </summary>
        public void resetStatusImage()
        {
            setStatusImage((Image)Resources.spinner16);
        }

        /// <summary>
        /// Zet de status afb. Zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="image"></param>
        private void setStatusImage(Image image)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => setStatusImage(image)));
                return;
            }

            pbStatus.Image = image;
        }

        /// <summary>
        /// Zet de status afb. Zorgt er voor dat het invoken van andere threads gebeurd.
        /// </summary>
        /// <param name="visible"></param>
        private void setStatusVisible(bool visible)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => setStatusVisible(visible)));
                return;
            }

            pbStatus.Visible = visible;
        }

        /// <summary>
        /// Stelt de status afbelding in afhankelijk van het resultaat.
        /// </summary>
        /// <param name="status"></param>
        public void SetStatus(Tristate status)
        {
            setStatusVisible(true);

            // Any value other than True or False, Maybe included, shows the question icon.
            switch(status)
            {
                case Tristate.False:
                    setStatusImage((Image)Resources.redross16);
                    break;
                case Tristate.True:
                    setStatusImage((Image)Resources.greencheck_16);
                    break;
                default:
                    setStatusImage((Image)Resources.orangequestion16);
                    break;
            }
        }

        public async Task<Tristate> RunStepAsync(Task<Tristate> task)
        {
            // The task passed in is already running, and this only awaits it. The icon updates go
            // through BeginInvoke because this body runs on a pool thread.
            return await Task.Run(async () =>
            {
                setStatusImage((Image)Resources.spinner16);
                setStatusVisible(true);
                var tmp = await task;
                SetStatus(tmp);
                return tmp;
            }).ConfigureAwait(false);
        }
    }
}
