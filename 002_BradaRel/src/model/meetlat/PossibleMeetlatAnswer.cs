namespace BradaRel.model.meetlat
{
    /// <summary>
    /// One answer a question offers: the text shown and the value sent to the service.
    /// </summary>
    public class PossibleMeetlatAnswer
    {
        public PossibleMeetlatAnswer(string text, string value, bool ktRecommended, bool useKTOnly)
        {
            Text = text;
            Value = value;
            KTRecommended = ktRecommended;
            UseKTOnly = useKTOnly;
        }

        public string Text { get; private set; }

        public string Value { get; private set; }

        /// <summary>
        /// Suggested from the text analysis.
        /// </summary>
        public bool KTRecommended { get; set; }

        /// <summary>
        /// Set by the text analysis alone; the user cannot change it.
        /// </summary>
        public bool UseKTOnly { get; set; }
    }
}
