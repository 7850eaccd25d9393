namespace BradaRel.config
{
    /// <summary>
    /// How an annotation type is shown in the text; parsed from markingType in the configuration.
    /// </summary>
    public enum MarkingType
    {
        underline,
        highlight
    }
}
