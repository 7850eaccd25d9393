/*
 * Marks answers to Meetlat questionnaire questions as KT-recommended, based on a document's
 * analysis results. Language-level questions are matched to the rounded language level of each
 * relevant module, and salutation questions to whether salutation or valediction annotations were
 * counted. Both paths end in setSuggestedAnswer, which finds the answer by its lowercased text and
 * sets the recommendation flags.
 */
using BradaRel.model.meetlat;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BradaRel.controllers.meetlat
{
    public static class TeltarexRecommendedAnswers
    {
        /// <summary>
        /// Finds the first possible answer whose lowercased text equals selectAnswer exactly. If
        /// none matches, First throws, the exception is caught, and the question is left unchanged.
        /// ktOnly is written to both the answer and the question.
        /// </summary>
        private static void setSuggestedAnswer(MeetlatQuestion q, string selectAnswer, bool ktOnly = false)
        {
            try
            {
                var meetlatAnswer = q.PossibleAnswers.First(e => e.Value.Text.ToLower().Equals(selectAnswer));
                meetlatAnswer.Value.KTRecommended = true;
                meetlatAnswer.Value.UseKTOnly = ktOnly;
                q.UseKTOnly = ktOnly;
            }
            catch (Exception exc)
            {

            }
        }
        /// <summary>
        /// Only unanswered questions with at least one KT category are considered, and only
        /// categories that appear in the filtered module levels.
        /// </summary>
        public static void setSuggestedLanguageLevelAnswers(MeetlatDocument doc, List<MeetlatQuestion> questions)
        {
            var moduleLanguageLevels = doc.GetModulesLanguageLevelsRounded();
            if (moduleLanguageLevels != null && questions != null)
            {
                // Keeps only the four long-paragraph, long-sentence, word and term module types,
                // so other module levels never pick an answer.
                moduleLanguageLevels = moduleLanguageLevels.Where(e => isRelevantTypeForRecommendedAnswersByLanguageLevel(e.Key)).ToDictionary(e => e.Key, e => e.Value);
                questions.ForEach(q =>
                {
                    if (q.Answer != null && !q.Answer.Answered && q.KTCategories != null && q.KTCategories.Count > 0)
                    {
                        // Each matching category calls setSuggestedAnswer in turn, and nothing
                        // clears an earlier mark, so two categories with different levels can
                        // recommend two different answers.
                        q.KTCategories.ForEach(k =>
                        {
                            if (moduleLanguageLevels.ContainsKey(k))
                            {
                                var lvl = moduleLanguageLevels[k] != null ? moduleLanguageLevels[k] : string.Empty;
                                var selectAnswer = "";
                                // Maps the level to an answer text. For example, a level of "B2"
                                // selects "gaat aardig", while A1, A2 and B1 all select "heel
                                // goed".
                                switch (lvl)
                                {
                                    case "A1":
                                    case "A2":
                                    case "B1":
                                        selectAnswer = "heel goed";
                                        break;
                                    case "B2":
                                        selectAnswer = "gaat aardig";
                                        break;
                                    case "C1":
                                        selectAnswer = "niet zo best";
                                        break;
                                    case "C2":
                                        selectAnswer = "helemaal niet goed";
                                        break;
                                }

                                setSuggestedAnswer(q, selectAnswer, isReadOnlyType(k));
                            }
                        });
                    }
                });
            }
        }
        /// <summary>
        /// Runs the per-type overload once for the salutation type and once for the valediction
        /// type.
        /// </summary>
        public static void setSuggestedSalutationAnswers(MeetlatDocument doc, List<MeetlatQuestion> questions)
        {
            if (doc != null && questions != null)
            {
                var salutationTypes = new List<string>() {"SALUTATION_MEETLAT_TELTAREX", "VALEDICTION_MEETLAT_TELTAREX"};
                salutationTypes.ForEach(t => setSuggestedSalutationAnswers(t, doc, questions));
            }
        }
        private static void setSuggestedSalutationAnswers(string salutationType, MeetlatDocument doc, List<MeetlatQuestion> questions)
        {
            if (doc != null && questions != null)
            {
                // Questions are touched only when the type was counted. A count above zero selects
                // the first answer text, and a count of zero selects the second. Unlike the
                // language-level path, answered questions are not skipped.
                if (doc.AnnotationTypeCounts != null && doc.AnnotationTypeCounts.ContainsKey(salutationType))
                {
                    var selectAnswer = "helemaal niet goed";
                    if (doc.AnnotationTypeCounts[salutationType] > 0)
                    {
                        selectAnswer = "heel goed";
                    }
                    // is the salutationType in this question ==> get the right question
                    questions.Where(q => q != null && q.KTCategories != null && q.KTCategories.Contains(salutationType)).ToList().ForEach(q =>
                    {
                        setSuggestedAnswer(q, selectAnswer, false);
                    });
                }
            }
        }
        private static bool isReadOnlyType(string type)
        {
            return new List<string>().Any(s => s.Equals(type));
        }
        private static bool isRelevantTypeForRecommendedAnswersByLanguageLevel(string type)
        {
            return new List<string>() { "LONGPARAGRAPH_MEETLAT_TELTAREX", "LONGSENTENCE_MEETLAT_TELTAREX", "DUUR_WOORD_MEETLAT_TELTAREX", "VAKTERM_MEETLAT_TELTAREX" }.Any(s => s.Equals(type));
        }
    }
}
