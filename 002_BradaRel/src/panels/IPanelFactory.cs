namespace BradaRel.panels
{
    /// <summary>
    /// Creates and removes the side panels of the host application.
    /// </summary>
    public interface IPanelFactory
    {
        /// <summary>
        /// The target is the window the panel belongs to (an Outlook inspector), or null for the
        /// active window.
        /// </summary>
        IPanel CreatePanel(object target);

        void DestroyPanel(IPanel panel);
    }
}
