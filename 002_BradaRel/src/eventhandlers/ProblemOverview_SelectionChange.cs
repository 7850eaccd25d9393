namespace BradaRel.eventhandlers
{
    /// <summary>
    /// An annotation type was checked or unchecked in a problem overview.
    /// </summary>
    public delegate void ProblemOverview_SelectionChange(object overview, ProblemOverviewSelectionChangeEventArgs e);
}
