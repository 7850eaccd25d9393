namespace BradaRel.forms
{
    /// <summary>
    /// A plus or minus button of an alternative field was pressed; the sender is the field.
    /// </summary>
    public delegate void AltFieldHandler(AltField sender);
}
