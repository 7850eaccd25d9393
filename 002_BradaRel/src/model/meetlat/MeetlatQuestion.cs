using BradaRel.model.meetlat.xml.QuestionsResponse;
using System.Collections.Generic;
using System.Linq;

namespace BradaRel.model.meetlat
{
    /// <summary>
    /// A question of the meetlat questionnaire: what is measured, its weight, the possible
    /// answers (by order) and the answer given.
    /// </summary>
    public class MeetlatQuestion
    {
        private string questionText;

        /// <summary>
        /// The positional form of the built-in question lists, without an id. Only the arguments
        /// that a property holds are kept.
        /// </summary>
        public MeetlatQuestion(string category, string kindOfText, string principle, string measuringPoint, string questionText,
            string explanation1, string explanation2, string explanation3, string importance, string zero, string points,
            string weight, string yesNo, string explanation, bool useKTOnly, string ktOnlyResultText)
            : this(null, category, kindOfText, principle, measuringPoint, questionText, explanation1, explanation2, explanation3,
                  importance, zero, points, weight, yesNo, explanation, useKTOnly, ktOnlyResultText)
        {
        }

        public MeetlatQuestion(string id, string category, string kindOfText, string principle, string measuringPoint, string questionText,
            string explanation1, string explanation2, string explanation3, string importance, string zero, string points,
            string weight, string yesNo, string explanation, bool useKTOnly, string ktOnlyResultText)
        {
            Id = id;
            Category = category;
            KindOfText = kindOfText;
            MeasuringPoint = measuringPoint;
            this.questionText = questionText;
            // An empty or non-numeric weight counts as 0.
            int.TryParse(weight, out int parsedWeight);
            Weight = parsedWeight;
            UseKTOnly = useKTOnly;
        }

        /// <summary>
        /// A question from the meetlat service. The response does not repeat the text type, so it
        /// is passed in.
        /// </summary>
        public MeetlatQuestion(questionsResponseQuestionsQuestion question, string kindOfTextId)
        {
            Id = question.id;
            Category = question.category;
            KindOfText = kindOfTextId;
            MeasuringPoint = question.measuringPoint;
            questionText = question.text;
            Weight = question.weight;
            Area = question.area;
            Parts = question.parts;
            UseKTOnly = question.useKTOnly;
            if (question.ktCategories != null)
            {
                KTCategories = question.ktCategories.ToList();
            }
            if (question.possibleAnswers != null)
            {
                foreach (var answer in question.possibleAnswers)
                {
                    PossibleAnswers.Add(answer.order, new PossibleMeetlatAnswer(answer.Value, answer.id, false, false));
                }
            }
        }

        /// <summary>
        /// Null for the built-in questions without an id.
        /// </summary>
        public string Id { get; private set; }

        public string Category { get; private set; }

        public string KindOfText { get; private set; }

        public string MeasuringPoint { get; private set; }

        public int Weight { get; private set; }

        /// <summary>
        /// Part of the text the analysis looked at, and the parts of it; shown in the analysis
        /// header when set.
        /// </summary>
        public string Area { get; private set; }

        public string Parts { get; private set; }

        /// <summary>
        /// True when the question is answered by the text analysis alone.
        /// </summary>
        public bool UseKTOnly { get; set; }

        /// <summary>
        /// The annotation types shown with this question.
        /// </summary>
        public List<string> KTCategories { get; set; } = new List<string>();

        public SortedList<int, PossibleMeetlatAnswer> PossibleAnswers { get; set; } = new SortedList<int, PossibleMeetlatAnswer>();

        /// <summary>
        /// Starts as an unanswered answer, never null.
        /// </summary>
        public MeetlatAnswer Answer { get; set; } = new MeetlatAnswer();

        public string GetQuestionText()
        {
            return questionText;
        }
    }
}
