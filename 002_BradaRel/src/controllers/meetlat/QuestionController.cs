/*
 * Drives a QuestionUI through a list of MeetlatQuestion items, one current index at a time. Start
 * shows the first question, and Next and Previous record the view's answer before moving; the
 * view's AnsweredQuestion event also triggers recording. Recording turns the view's answer text
 * into the matching possible answer, unless ScoreHasBeenSaved is set. After recording or moving,
 * AllAnswered fires once every question has an answer, and ShowKTAnalysis is raised for the
 * question shown. The two Show delegates let the host toggle its navigation buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BradaRel.diagnostics;
using BradaRel.eventhandlers.meetlat;
using BradaRel.model;
using BradaRel.model.meetlat;
using BradaRel.panels.meetlat.ui;

namespace BradaRel.controllers.meetlat
{
    public class QuestionController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuestionController));
        public delegate void Show(bool show);
        public event EventHandler<QuestionsEventArgs> AllAnswered;
        public event EventHandler<QuestionsEventArgs> ShowKTAnalysis;
        public event EventHandler CallKTAnalysis;

        /// <summary>
        /// Once true, answers are no longer recorded and shown answers are made read-only.
        /// </summary>
        public bool ScoreHasBeenSaved;
        public Show ShowNextNavigationDelegate;
        public Show ShowPreviousNavigationDelegate;
        private QuestionUI _view;
        private List<MeetlatQuestion> _questions;
        private int currentQuestion;

        /// <summary>
        /// Shows no question yet; Start must be called for that.
        /// </summary>
        public QuestionController(QuestionUI view, List<MeetlatQuestion> questions, bool scoreSaved = false)
        {
            _view = view;
            _questions = questions;
            updateCategoryVisibility(false);
            ScoreHasBeenSaved = scoreSaved;
            view.ShowCategory(true);
            view.ShowQuestion(true);
        }

        /// <summary>
        /// Does nothing if the view is null or the list is empty. Each call adds another
        /// AnsweredQuestion subscription; DetachEventHandlers removes one.
        /// </summary>
        public void Start(bool fromEvaluationResults = false)
        {

            if (isValid())
            {
                currentQuestion = 0;
                AttachEventHandlers();
                showQuestion(0);
                showAnswer(0);
                // fromEvaluationResults reaches the event args inverted, so coming from evaluation
                // results sends false.
                showKTAnalysis(0, null, fromEvaluationResults);
                _view.Visible = true;
                callAllAnswered();
            }
        }

        public void Next()
        {
            // Recording comes before the index changes, so the answer is stored on the question
            // being left.
            RecordAnswer();
            // The bound is checked before moving: with 5 questions at index 4, 4 < 4 is false, so
            // Next records the answer but stays put.
            moveQuestion(currentQuestion < _questions.Count - 1,
                () => { currentQuestion++; }
            );
        }

        public void Previous()
        {
            RecordAnswer();
            moveQuestion(
                currentQuestion > 0,
                () => { currentQuestion--; }
            );
        }


        public void RecordAnswer()
        {
            if (!ScoreHasBeenSaved)
            {
                recordAnswer(currentQuestion);
                callAllAnswered();
            }
        }

        public bool AreAllQuestionsAnswered()
        {
            // A question with a null Answer counts as unanswered; an empty list counts as all
            // answered.
            return _questions.Count(a => a.Answer == null || !a.Answer.Answered) == 0;
        }

        public List<string> GetKTCategoriesForCurrentQuestion()
        {
            if (_questions != null)
            {
                return _questions[currentQuestion].KTCategories;
            }
            return new List<string>();
        }

        public List<MeetlatQuestion> GetQuestions()
        {
            return _questions;
        }

        public void AttachEventHandlers()
        {
            _view.AnsweredQuestion += RecordAnswer;
        }

        public void DetachEventHandlers()
        {
            _view.AnsweredQuestion -= RecordAnswer;
        }

        public bool IsAtFirstQuestion()
        {
            return currentQuestion == 0;
        }

        public bool IsAtLastQuestion()
        {
            return currentQuestion == _questions.Count - 1;
        }

        /// <summary>
        /// Only redraws when the current index is past the first question.
        /// </summary>
        public void GoToCurrentQuestion()
        {
            if (currentQuestion > 0)
            {
                showQuestion(currentQuestion);
                showAnswer(currentQuestion);
                showKTAnalysis(currentQuestion);
            }
        }

        /// <summary>
        /// The all-answered check runs even when the move is refused.
        /// </summary>
        private void moveQuestion(bool condition, Action moveIndex)
        {
            if (isValid())
            {
                callAllAnswered();
                if (condition)
                {
                    moveIndex();
                    showQuestion(currentQuestion);
                    showAnswer(currentQuestion);
                    showKTAnalysis(currentQuestion);
                }
            }
        }

        private void recordAnswer(int index)
        {
            if (!ScoreHasBeenSaved)
            {
                string answer = _view.GetAnswer();
                // Finds possible answers whose text equals the view's answer and takes the first
                // in enumeration order; with no match, the stored Answer is left unchanged.
                var list = _questions[index].PossibleAnswers.Where(a => a.Value.Value.Equals(answer)).ToList();
                if (list.Count > 0)
                {
                    _questions[index].Answer = new MeetlatAnswer(list[0].Value);
                    // Answered is set only for a non-null value, and the buttons are refreshed so
                    // Next can appear.
                    if (_questions[index].Answer.Value != null)
                    {
                        _questions[index].Answer.Answered = true;
                        updateButtonVisibility(index);
                    }
                }
            }
        }

        private void callAllAnswered()
        {
            if (AreAllQuestionsAnswered())
            {
                if (AllAnswered != null)
                {
                    AllAnswered(this, new QuestionsEventArgs(_questions, null, true));
                }
            }
        }

        private void showAnswer(int index)
        {
            if (_questions[index].Answer != null && _questions[index].Answer.Answered)
            {
                _view.SetAnswer(_questions[index].Answer.Value);
                _view.SetAnswerReadOnly(ScoreHasBeenSaved || _questions[index].UseKTOnly);
            }
            else
            {
                // The cast to a nullable pair makes FirstOrDefault return null when no answer is
                // KT-recommended, instead of a default pair.
                var q = _questions[index].PossibleAnswers.Cast<KeyValuePair<int, PossibleMeetlatAnswer>?>().FirstOrDefault(a => a.Value.Value.KTRecommended);
                if (q.HasValue)
                {
                    _view.SetAnswer(q.Value.Value.Value);
                    // This only ever sets read-only to true; no step here clears it.
                    if (q.Value.Value.UseKTOnly)
                    {
                        _view.SetAnswerReadOnly(true);
                    }
                }
            }
        }

        private bool isValid()
        {
            return (_view != null && _questions.Count > 0);
        }

        private void showQuestion(int index)
        {
            var q = _questions[index];
            _view.SetQuestion(q, index + 1, _questions.Count);
            updateButtonVisibility(index);
            updateCategoryVisibility(true);
        }

        /// <summary>
        /// The event carries a one-item list holding just this question; its flag is the inverse of
        /// fromEvaluationResults.
        /// </summary>
        private void showKTAnalysis(int index, IDocument document = null, bool fromEvaluationResults = false)
        {
            if (ShowKTAnalysis != null)
            {
                log.InfoFormat("Call ShowKTAnalysis for index {0}, question '{1}', question.KTCategories {2}",
                    index, _questions[index].GetQuestionText(), string.Join(", ", _questions[index].KTCategories));

                // Alleen huidige vraag analyseren voor KT: anders is hij en masse aan het doorrekenen
                ShowKTAnalysis(this, new QuestionsEventArgs(new List<MeetlatQuestion> { _questions[index] } , document, !fromEvaluationResults));
            }
        }

        public void RefreshKTAnalysisCurrentQuestion(IDocument document)
        {
            log.Info("RefreshKTAnalysisCurrentQuestion");
            showKTAnalysis(currentQuestion, document);
        }

        private void callKTAnalysis()
        {
            if (CallKTAnalysis != null)
            {
                CallKTAnalysis(this, new EventArgs());
            }
        }

        private void updateButtonVisibility(int index)
        {
            if (ShowNextNavigationDelegate != null)
            {
                // Next is offered when the question isn't the last and is answered or KT-only:
                // with 3 questions, index 1 answered gives true, while index 2 always gives false.
                ShowNextNavigationDelegate(index < _questions.Count - 1
                                           && ((_questions[index].Answer != null && _questions[index].Answer.Answered) || _questions[index].UseKTOnly));
            }
            if (ShowPreviousNavigationDelegate != null)
            {
                ShowPreviousNavigationDelegate(index > 0);
            }
        }

        private void updateCategoryVisibility(bool show)
        {
            _view.ShowCategory(show);
        }
    }
}
