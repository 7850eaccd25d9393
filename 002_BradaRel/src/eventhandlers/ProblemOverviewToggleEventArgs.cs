using BradaRel.panels.problemoverviews;
using System;

namespace BradaRel.eventhandlers
{
    /// <summary>
    /// Event args for toggle event with the state and the problemoverview.
    /// </summary>
    public class ProblemOverviewToggleEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable after construction. The state travels together with the overview it concerns.
        /// </summary>
        public ProblemOverviewToggleEventArgs(bool state, IProblemOverview problemOverview)
        {
            State = state;
            ProblemOverview = problemOverview;
        }

        public bool State { get; private set; }

        public IProblemOverview ProblemOverview { get; private set; }
    }
}
