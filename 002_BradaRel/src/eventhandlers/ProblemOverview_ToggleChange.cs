namespace BradaRel.eventhandlers
{
    /// <summary>
    /// The all/none toggle of a problem overview changed state.
    /// </summary>
    public delegate void ProblemOverview_ToggleChange(object toggle, ProblemOverviewToggleEventArgs e);
}
