using BradaRel.model.meetlat.xml.DocumentDataGetResponse;
using BradaRel.webservice.meetlat.messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BradaRel.model.meetlat
{
    /// <summary>
    /// The stored result of a measuring: its id, text type and label, the answers and the score.
    /// </summary>
    public class MeetlatDocumentData
    {
        /// <summary>
        /// Question id to the value of the answer given.
        /// </summary>
        private Dictionary<string, string> answers = new Dictionary<string, string>();

        /// <summary>
        /// From the service's document data.
        /// </summary>
        public MeetlatDocumentData(documentDataGetResponseDocumentData data)
        {
            MeetlatDataId = data.id;
            DocumentType = data.textType?.id;
            LabelId = data.label?.id;
            if (data.answers != null)
            {
                // Questions without an id cannot be matched later.
                foreach (var answer in data.answers.Where(a => a.questionId != null))
                {
                    answers[answer.questionId] = answer.possibleAnswerId;
                }
            }
            if (data.score != null)
            {
                Score = data.score.value;
                ResultText = data.score.resultText;
                if (data.score.measuringPoints != null)
                {
                    // Grouped by category, in the order the service sends them.
                    foreach (var point in data.score.measuringPoints)
                    {
                        string category = point.category ?? string.Empty;
                        if (!MeasuringPointsResults.ContainsKey(category))
                        {
                            MeasuringPointsResults.Add(category, new List<Tuple<string, string>>());
                        }
                        MeasuringPointsResults[category].Add(Tuple.Create(point.description, point.resultText));
                    }
                }
                if (data.score.categories?.category != null)
                {
                    CategoryResults.AddRange(data.score.categories.category.Select(c => Tuple.Create(c.name, c.score)));
                }
            }
        }

        /// <summary>
        /// From a save request; the id, score and results are set afterwards.
        /// </summary>
        public MeetlatDocumentData(MeetlatDocumentDataRequest request)
        {
            var data = request.GetContent().documentData;
            DocumentType = data.textType?.id;
            LabelId = data.label?.id;
            if (data.answers != null)
            {
                // Questions without an id cannot be matched later.
                foreach (var answer in data.answers.Where(a => a.questionId != null))
                {
                    answers[answer.questionId] = answer.possibleAnswerId;
                }
            }
        }

        public string MeetlatDataId { get; set; }

        /// <summary>
        /// The text type id.
        /// </summary>
        public string DocumentType { get; private set; }

        public string LabelId { get; private set; }

        public double Score { get; set; }

        public string ResultText { get; set; }

        /// <summary>
        /// Category to (measuring point, score text).
        /// </summary>
        public Dictionary<string, List<Tuple<string, string>>> MeasuringPointsResults { get; set; } = new Dictionary<string, List<Tuple<string, string>>>();

        /// <summary>
        /// (category, score) in display order.
        /// </summary>
        public List<Tuple<string, string>> CategoryResults { get; private set; } = new List<Tuple<string, string>>();

        /// <summary>
        /// Marks each question with a stored answer as answered with it. Questions without an id,
        /// or whose stored value is not one of their possible answers, stay as they are.
        /// </summary>
        public void MergeAnswersIntoQuestions(List<MeetlatQuestion> questions)
        {
            questions.ForEach(q =>
            {
                if (q.Id != null && answers.TryGetValue(q.Id, out string value))
                {
                    var possibleAnswer = q.PossibleAnswers.Values.FirstOrDefault(a => a.Value == value);
                    if (possibleAnswer != null)
                    {
                        q.Answer = new MeetlatAnswer(possibleAnswer) { Answered = true };
                    }
                }
            });
        }
    }
}
