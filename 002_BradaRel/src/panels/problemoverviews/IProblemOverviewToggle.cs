using BradaRel.eventhandlers;

namespace BradaRel.panels.problemoverviews
{
    /// <summary>
    /// The all/none check box that belongs to a problem overview.
    /// </summary>
    public interface IProblemOverviewToggle
    {
        event ProblemOverview_ToggleChange ToggleChange;

        void ConnectOverview(IProblemOverview overview);
        void On();
        void Off();
        void Intermediate();
        IPanel GetPanel();
    }
}
