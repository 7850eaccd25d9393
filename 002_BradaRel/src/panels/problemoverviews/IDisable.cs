namespace BradaRel.panels.problemoverviews
{
    /// <summary>
    /// A control that can be switched off while the document is being changed.
    /// </summary>
    public interface IDisable
    {
        void DisableUI(bool disable);
    }
}
