/*
 * Tri-state checkbox that sets or clears every check in a connected problem overview and raises
 * ToggleChange when the user changes it. The overview drives it back through On, Off and
 * Intermediate, which change the state with the CheckStateChanged handler detached, so only user
 * changes reach the overview and listeners. previousState holds the last state seen, and
 * disabledUI stops both the row update and the event.
 */
using System.Windows.Forms;
using BradaRel.eventhandlers;
using BradaRel.diagnostics;

namespace BradaRel.panels.problemoverviews
{
    public class ProblemsGridToggle: CheckBox, IProblemOverviewToggle, IDisable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProblemsGridToggle));
        
        private IProblemOverview ProblemOverview;
        private CheckState previousState;
        
        private bool disabledUI;

        public ProblemsGridToggle()
        {
            CheckStateChanged += ProblemsGridToggle_CheckStateChanged;
        }
        
        public event ProblemOverview_ToggleChange ToggleChange;

        #region IProblemListToggle

        /// <summary>
        /// Called from the grid's ConnectOverviewToggle; the current state becomes the starting
        /// previousState.
        /// </summary>
        public void ConnectOverview(IProblemOverview overview)
        {
            this.ProblemOverview = overview;
            previousState = CheckState;
        }

        public void On()
        {
            toggleState(CheckState.Checked);
        }

        public void Off()
        {
            toggleState(CheckState.Unchecked);
        }

        public void Intermediate()
        {
            toggleState(CheckState.Indeterminate);
        }

        public void DisableUI(bool disable)
        {
            log.DebugFormat("DisableUI {0}", disable);
            disabledUI = disable;
        }

        public IPanel GetPanel()
        {
            Control parent = ProblemOverview?.ParentPanel?.Parent;

            if (parent != null)
            {
                if (parent is ProblemOverviewsPanel && parent.Parent is IPanel)
                {
                    return parent.Parent as IPanel;
                }

                if (parent is IPanel)
                {
                    return parent as IPanel;
                }
            }
            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Detaching the handler around the assignment keeps an overview-driven change from calling
        /// SetChecked and ToggleChange again; asking for the current state does nothing.
        /// </summary>
        private void toggleState(CheckState value)
        {
            if (CheckState != value)
            {
                log.InfoFormat("toggleState - changing CheckState to '{0}' without triggering event", value);
                CheckStateChanged -= ProblemsGridToggle_CheckStateChanged;
                CheckState = value;
                this.previousState = value;
                CheckStateChanged += ProblemsGridToggle_CheckStateChanged;
            }
        }
        
        /// <summary>
        /// No event while disabled or without subscribers; the args carry the new Checked value and
        /// the overview.
        /// </summary>
        private void callToggleChange()
        {
            if (ToggleChange != null && !disabledUI)
            {
                ToggleChange(this, new ProblemOverviewToggleEventArgs(Checked, this.ProblemOverview));
            }
        }
        
        private void ProblemsGridToggle_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!disabledUI)
            {
                // Coming from Intermediate, On forces Checked, so a click on a partly checked set
                // checks every row.
                if (previousState == CheckState.Indeterminate)
                {
                    this.On();
                }
                // SetChecked calls back into On or Off, which find the state already equal and do
                // nothing.
                ProblemOverview.SetChecked(CheckState == CheckState.Checked);
                log.InfoFormat("ProblemsGridToggle_CheckStateChanged - Triggering event handler. Old state: '{0}', new state: '{1}'", previousState, this.CheckState);
                this.previousState = this.CheckState;
                callToggleChange();
            }
            else
            {
                // A click while disabled changes no rows, but the next click is compared against it.
                this.previousState = this.CheckState;
            }
        }

        #endregion
    }
}
