namespace BradaRel.config
{
    /// <summary>
    /// Language levels from low to high; the difference of two values is the level difference.
    /// </summary>
    public enum LanguageLevel
    {
        A1,
        A2,
        B1,
        B2,
        C1,
        C2
    }
}
