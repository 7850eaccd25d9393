namespace BradaRel.model.meetlat
{
    /// <summary>
    /// The answer given to a question. Value is the chosen PossibleMeetlatAnswer's value, null
    /// while unanswered.
    /// </summary>
    public class MeetlatAnswer
    {
        public MeetlatAnswer()
        {
        }

        public MeetlatAnswer(PossibleMeetlatAnswer answer)
        {
            Value = answer.Value;
        }

        public string Value { get; private set; }

        public bool Answered { get; set; }
    }
}
