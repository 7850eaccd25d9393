namespace BradaRel.eventhandlers
{
    /// <summary>
    /// A panel button was pressed; the sender is the panel.
    /// </summary>
    public delegate void KTEventHandler(object sender);
}
