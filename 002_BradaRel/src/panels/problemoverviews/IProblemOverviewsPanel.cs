namespace BradaRel.panels.problemoverviews
{
    /// <summary>
    /// Marks the container of all problem overviews of a panel. Nothing is called through it.
    /// </summary>
    public interface IProblemOverviewsPanel
    {
    }
}
