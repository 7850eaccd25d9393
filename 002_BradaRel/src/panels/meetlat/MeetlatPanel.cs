/*
 * Runs a task-pane panel through a Meetlat session: choosing a text type and an optional label,
 * answering questions with KT analysis shown beside them, sending the answers, and browsing the
 * returned scores. The text-type and label steps reuse questionUI with a synthetic question built
 * by setChoice. Once questions are fetched, StartQuestionsAsync either starts the
 * QuestionController at once or first requests a KT analysis, and SetEvaluationResults later
 * starts or refreshes the questions. The navigation buttons route to the controller, and
 * btnCalculate_Click sends the answers and switches to the result screen. The flags
 * ViewingResults, scoreHasBeenSaved and doingRefresh choose the branch each handler takes, and
 * many methods shift controls by pixel deltas that later calls must undo.
 */
using BradaRel.config.ui;
using BradaRel.controllers;
using BradaRel.controllers.meetlat;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.eventhandlers.meetlat;
using BradaRel.forms;
using BradaRel.model;
using BradaRel.model.meetlat;
using BradaRel.panels;
using BradaRel.panels.meetlat.ui;
using BradaRel.panels.problemoverviews;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BradaRel.panels.meetlat
{
    public partial class MeetlatPanel : AbstractPanel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MeetlatPanel));
        private static int MaximumScore = 240;
        /// <summary>
        /// Header texts for tbKTMarkings. getAnalysisHeaderText picks KTOnlyText only while
        /// answering and only when some answer of the question is KTRecommended.
        /// </summary>
        private static readonly string KTHelpingText = "Om u te helpen heeft TorbeRel woorden en zinnen aangestreept.";
        private static readonly string KTOnlyText = "Om u te helpen heeft TorbeRel woorden en zinnen aangestreept. Op basis daarvan heeft TorbeRel ook alvast een antwoord aangevinkt. U kunt dat aanpassen.";
        /// <summary>
        /// getAreaPartsHeaderText joins this pair. With Area "A" and Parts "P" the result is " We
        /// hebben alleen in A P aangestreept."; with empty Parts it is " We hebben alleen in A
        /// aangestreept.".
        /// </summary>
        private static readonly string KTAreaPartsFormatPre = " We hebben alleen in {0}";
        private static readonly string KTAreaPartsFormatPost = "{0} aangestreept.";

        /// <summary>
        /// True while a saved result is browsed rather than answered. It turns btnCalculate_Click
        /// into releasing the document, lets btnNext start the questions from the score screen, and
        /// keeps the document writable in StartQuestionsAsync.
        /// </summary>
        public bool ViewingResults = false;
        /// <summary>
        /// Set while a category or per-point breakdown replaces the total score.
        /// showResultsPerPoint saves the total text only when this is still false;
        /// hideResultsPerPoint and btnNext_Click clear it.
        /// </summary>
        public bool ViewResultsPerPoint = false;
        /// <summary>
        /// When true and no refresh is pending, SetEvaluationResults only adjusts the layout and
        /// does not start the questions.
        /// </summary>
        public bool StartingMeetlatResults = false;
        /// <summary>
        /// Suppresses exactly one RefreshKTAnalysisAsync call; that method resets it whether or not
        /// it skipped.
        /// </summary>
        public bool SkipNextFresh = false;
        /// <summary>
        /// Replaced on every SetQuestions call, after the old instance's handlers have been
        /// detached from this panel.
        /// </summary>
        private QuestionController qController = null;
        private List<MeetlatQuestion> currentQuestions = null;
        /// <summary>
        /// Keyed by category name; each list item's Item1 is printed as a numbered line and its
        /// Item2 in bold beneath it by putScoresPerMeetpunt.
        /// </summary>
        private Dictionary<string, List<Tuple<string, string>>> currentMeasuringPointResults = null;
        /// <summary>
        /// Pairs of category name and score; putScoresPerCategory turns each pair into one link.
        /// </summary>
        private List<Tuple<string, string>> currentCategoryResults = null;
        /// <summary>
        /// Kept equal to qController.ScoreHasBeenSaved by savedScore; SetQuestions also passes it
        /// to each new controller.
        /// </summary>
        private bool scoreHasBeenSaved = false;
        /// <summary>
        /// The height of questionUI before any answer rows are added, and the pixels SetQuestions
        /// added on top of it. The delta is kept so the next SetQuestions can move the lower
        /// controls back before it applies a new one.
        /// </summary>
        private int initialQuestionUIHeight;
        private int currentDeltaQuestionUIHeight;
        /// <summary>
        /// Set by RefreshKTAnalysisAsync so that the next SetEvaluationResults refreshes the
        /// current question instead of starting the questions; that branch clears it again.
        /// </summary>
        private bool doingRefresh = false;
        /// <summary>
        /// Saved by showResultsPerPoint and written back by hideResultsPerPoint when the breakdown
        /// closes.
        /// </summary>
        private string originalScoreHeader;
        private string originalScoreText;
        /// <summary>
        /// Saved by showProblemOverviewInResult; hideProblemOverviewInResults uses them to put the
        /// overview panel back.
        /// </summary>
        private Point originalPOLocation;
        private int originalPOHeight;
        /// <summary>
        /// Chosen in btnSelectKindOfText_Click and sent with the answers by btnCalculate_Click; the
        /// label stays empty when the text type has no labels.
        /// </summary>
        private string selectedTypeOfDocument = string.Empty;
        private string selectedLabel = string.Empty;
        /// <summary>
        /// The total score text that the parameterless GoResultScreen shows.
        /// </summary>
        private string currentScoreText = string.Empty;
        /// <summary>
        /// These tell btnSelectKindOfText_Click which step the checked radio button belongs to.
        /// ShowKindOfText and ShowLabel each set one of them and clear the other.
        /// </summary>
        private bool showingKindOfText = false;
        private bool showingLabelChoice = false;

        private bool _EvaluationInProgress = false;

        /// <summary>
        /// The initial question UI height is captured before GoInitialScreen, because
        /// ShowKindOfText sets the question UI to that height.
        /// </summary>
        public MeetlatPanel()
        {
            this.initialQuestionUIHeight = this.questionUI.Height;
            GoInitialScreen();
        }

        /// <summary>
        /// Setting the flag also shows or hides the marquee progress bar through InvokeMethod, so a
        /// background caller can set it.
        /// </summary>
        public override bool EvaluationInProgress
        {
            get
            {
                return this._EvaluationInProgress;
            }
            set
            {
                this._EvaluationInProgress = value;
                if (this._EvaluationInProgress)
                {
                    InvokeMethod(() =>
                    {
                        ShowProgressBar();
                    });
                }
                else
                {
                    InvokeMethod(() =>
                    {
                        HideProgressBar();
                    });
                }
            }
        }

        /// <summary>
        /// Runs when a KT analysis returns. It stops the progress bar, updates the problem counts
        /// and resizes the overview area for the current questions. It then either refreshes the
        /// current question, when RefreshKTAnalysisAsync asked for it, or starts the questions with
        /// fromEvalutionResults true.
        /// </summary>
        public override void SetEvaluationResults(Dictionary<string, int> annotationTypeCounts, Dictionary<string, double> annotationTypeScores, bool overviewChecked, string languageLevel, IDocumentPanelController dpc)
        {
            log.InfoFormat("SetEvaluationResults doing refresh {0}", doingRefresh);
            this.EvaluationInProgress = false;
            UpdateProblemCounts(annotationTypeCounts, annotationTypeScores);

            InvokeMethod(() =>
            {
                moveControlsForKTAnalysis();
            });

            if (doingRefresh)
            {
                // qController is not null here, because RefreshKTAnalysisAsync only sets
                // doingRefresh when a controller exists.
                qController.RefreshKTAnalysisCurrentQuestion(dpc.Document);
                // The document is read-only while questions are answered and stays writable while
                // results are browsed.
                KTMeetlatWordAddInController.MeetlatInstance.SetDocumentReadOnly(dpc.Document.DocId, !ViewingResults);
                doingRefresh = false;
            }
            else if (!StartingMeetlatResults)
            {
                InvokeMethod(() =>
                {
                    StartQuestionsAsync(true);
                });
            }
        }

        /// <summary>
        /// Sizes the overview panel for the question with the most KT categories and returns the
        /// height change. For example, 3 categories, a row height of 20 and a header of 25 give
        /// 3*20+25 = 85; from a height of 95 the method returns -10.
        /// </summary>
        private int calculateDeltaForKTAnalysis()
        {
            if (ProblemOverviewsPanel != null)
            {
                int currentHeight = ProblemOverviewsPanel.Height;
                int height = ProblemOverviewsPanel.GetRowHeight();
                int highestCount = 0;
                if (currentQuestions != null)
                {
                    currentQuestions.ForEach(q =>
                    {
                        if (q.KTCategories != null && q.KTCategories.Count > highestCount)
                        {
                            highestCount = q.KTCategories.Count;
                        }
                    });
                }
                // When no question has categories the height is kept, so the method returns 0 and
                // nothing moves.
                ProblemOverviewsPanel.Height = highestCount > 0 ? (highestCount * height) + ProblemOverviewsPanel.GetHeaderHeight() : currentHeight;
                return ProblemOverviewsPanel.Height - currentHeight;
            }
            return 0;
        }

        /// <summary>
        /// Shifts each control below questionUI by delta and grows rtbResults by the same amount.
        /// SetQuestions calls it with the negated previous delta before applying the new one, so
        /// repeated calls don't pile up.
        /// </summary>
        private void moveControlsForQuestionUI(int delta)
        {
            moveControl(lbKTMarkings, delta);
            moveControl(tbKTMarkings, delta);
            moveControl(problemOverviewsPanel, delta);
            moveControl(btnCloseResults, delta);
            moveControl(btnPrevious, delta);
            moveControl(btnNext, delta);
            rtbResults.Height = rtbResults.Height + delta;
        }

        /// <summary>
        /// Only btnCloseResults and rtbResults follow the overview panel's height change; the other
        /// controls keep their places.
        /// </summary>
        private void moveControlsForKTAnalysis()
        {
            int delta = calculateDeltaForKTAnalysis();
            moveControl(btnCloseResults, delta);
            rtbResults.Height = rtbResults.Height + delta;
        }

        /// <summary>
        /// Point is a struct, so the location is copied, changed and assigned back; c.Location.Y +=
        /// delta would not compile.
        /// </summary>
        private void moveControl(Control c, int delta)
        {
            Point loc = c.Location;
            loc.Y += delta;
            c.Location = loc;
        }

        public override void InitializeProblemOverviews(List<string> filter = null)
        {
            if (ProblemOverviewsPanel != null)
            {
                InvokeMethod(() =>
                {
                    ProblemOverviewsPanel.InitializeProblemOverviews(filter, false);
                });
            }
        }

        private void ShowProgressBar()
        {
            progressBar.Show();
            // Refresh repaints the bar at once instead of waiting for the next paint message.
            progressBar.Refresh();
        }

        private void HideProgressBar()
        {
            progressBar.Hide();
            progressBar.Refresh();
        }

        protected override ProblemOverviewsPanel ProblemOverviewsPanel
        {
            get { return this.problemOverviewsPanel; }
        }

        public void GoInitialScreen()
        {
            // If a meetlat document has score, go to result page and enable navigation buttons
            if (scoreHasBeenSaved && ViewingResults)
            {
                GoResultScreen();
                return;
            }
            HideQuestionUI();
            HideScore();
            HideCloseResults();
            HidePreviousNextButton();
            // ShowKindOfText subscribes to AnsweredQuestion. The confirm button is hidden again
            // right after, so it shows only once a choice is checked.
            ShowKindOfText();
            this.btnSelectKindOfText.Visible = false;
            // On an empty list, setting SelectedIndex to 0 would throw, hence the count check.
            if (cbTextType.Items.Count > 0)
            {
                this.cbTextType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Clearing both flags stops GoInitialScreen from jumping straight back to the result
        /// screen.
        /// </summary>
        public void ResetResultsForRestart()
        {
            scoreHasBeenSaved = false;
            ViewingResults = false;
        }

        public void GoRetrieveResultsScreen()
        {
            HideKindOfText();
            HideLabel();
            HideQuestionUI();
            HideScore();
        }

        /// <summary>
        /// SetQuestions builds a new controller from currentQuestions, so those must be loaded
        /// before this is called.
        /// </summary>
        public void GoQuestionsScreen()
        {
            HideKindOfText();
            HideLabel();
            HideScore();
            ShowQuestionUI();
            SetQuestions(currentQuestions);
        }

        public void GoResultScreen(string scoreText)
        {
            HideKindOfText();
            HideLabel();
            HideQuestionUI();
            HidePreviousNextButton();
            this.btnClose.Visible = false;
            // Removes child controls, such as category link labels, left in rtbResults by a
            // breakdown before the total text is shown.
            rtbResults.Controls.Clear();

            ShowScore(scoreText);
        }

        public void GoResultScreen()
        {
            GoResultScreen(currentScoreText);
        }

        public void HideScore()
        {
            this.lbScore.Visible = false;
            this.rtbResults.Visible = false;
            this.btnClose.Visible = false;
            this.btnCloseResults.Visible = false;
            HideRestartButton();
        }

        /// <summary>
        /// Stacks btnCloseResults 15 px below the bottom of rtbResults and btnRestart 15 px below
        /// that. For example, rtbResults at Y 49 with height 32 ends at 81, so btnCloseResults goes
        /// to 96 and, being 26 high, btnRestart goes to 137.
        /// </summary>
        public void ShowScore(string scoreText)
        {
            rtbResults.Visible = true;
            rtbResults.Text = scoreText;
            lbScore.Text = "Totaalscore";
            lbScore.Visible = true;
            if (scoreHasBeenSaved && ViewingResults)
            {
                ShowNextButton(true); // Next button only enabled when viewing result and score was saved before
            }
            moveControl(btnCloseResults, rtbResults.Location.Y + rtbResults.Height + 15 - btnCloseResults.Location.Y);
            this.btnCloseResults.Visible = true;
            moveControl(btnRestart, btnCloseResults.Location.Y + btnCloseResults.Height + 15 - btnRestart.Location.Y);
            ShowRestartButton();
        }

        /// <summary>
        /// Also true during the category and per-point breakdowns, which reuse rtbResults, but
        /// false while the language-level overview replaces it.
        /// </summary>
        public bool IsShowingScore()
        {
            return rtbResults.Visible;
        }

        public bool IsShowingQuestions()
        {
            return this.questionUI.Visible;
        }

        /// <summary>
        /// The visibility changes are marshalled through InvokeMethod, but the handler is removed
        /// at once on the calling thread.
        /// </summary>
        public void HideKindOfText()
        {
            InvokeMethod(() =>
            {
                this.btnSelectKindOfText.Visible = false;
                this.showingKindOfText = false;
                this.questionUI.Visible = false;
                this.questionUI.RestoreOriginalTbHeight();
            });
            this.questionUI.AnsweredQuestion -= questionUI_AnsweredQuestion;
        }

        /// <summary>
        /// Each call adds one AnsweredQuestion subscription, which HideKindOfText or HideLabel
        /// removes. The final move puts the top of the confirm button at questionUI's bottom edge;
        /// with the designer's Y 18 and height 153 that is Y 171.
        /// </summary>
        public void ShowKindOfText()
        {
            this.btnSelectKindOfText.Visible = false;
            this.showingKindOfText = true;
            this.showingLabelChoice = false;
            this.questionUI.Height = this.initialQuestionUIHeight;
            this.questionUI.Visible = true;
            this.questionUI.AnsweredQuestion += questionUI_AnsweredQuestion;
            moveControl(this.btnSelectKindOfText, this.questionUI.Location.Y + this.questionUI.Height - this.btnSelectKindOfText.Location.Y);
        }

        public void HideLabel()
        {
            this.btnSelectKindOfText.Visible = false;
            this.showingLabelChoice = false;
            this.questionUI.Visible = false;
            this.questionUI.RestoreOriginalTbHeight();
            this.questionUI.AnsweredQuestion -= questionUI_AnsweredQuestion;
        }

        /// <summary>
        /// Unlike ShowKindOfText it keeps questionUI's current height rather than resetting it.
        /// </summary>
        public void ShowLabel()
        {
            this.btnSelectKindOfText.Visible = false;
            this.showingKindOfText = false;
            this.showingLabelChoice = true;
            this.questionUI.Visible = true;
            this.questionUI.AnsweredQuestion += questionUI_AnsweredQuestion;
            moveControl(this.btnSelectKindOfText, this.questionUI.Location.Y + this.questionUI.Height - this.btnSelectKindOfText.Location.Y);
        }

        /// <summary>
        /// Raised for every radio button that becomes checked, so the confirm button appears only
        /// once a choice exists.
        /// </summary>
        private void questionUI_AnsweredQuestion()
        {
            this.btnSelectKindOfText.Visible = true;
        }

        public void HideQuestionUI()
        {
            this.questionUI.Visible = false;
            this.lbKTMarkings.Visible = false;
            this.tbKTMarkings.Visible = false;
            this.problemOverviewsPanel.Visible = false;
            HidePreviousNextButton();
        }

        public void ShowQuestionUI()
        {
        }

        public void ShowCloseResults()
        {
            InvokeMethod(() =>
            {
                this.btnCloseResults.Visible = true;
            });
        }

        public void HideCloseResults()
        {
            InvokeMethod(() =>
            {
                this.btnCloseResults.Visible = false;
            });
        }

        /// <summary>
        /// SetQuestions hands this method and ShowNextButton to the controller as delegates, so the
        /// controller can toggle navigation itself.
        /// </summary>
        public void ShowPreviousButton(bool show)
        {
            InvokeMethod(() =>
            {
                this.btnPrevious.Visible = show;
            });
        }

        public void ShowNextButton(bool show)
        {
            InvokeMethod(() =>
            {
                this.btnNext.Visible = show;
            });
        }

        public void ShowPreviousNextButton()
        {
            ShowPreviousButton(true);
            ShowNextButton(true);
        }

        public void HidePreviousNextButton()
        {
            ShowPreviousButton(false);
            ShowNextButton(false);
        }

        public void ShowRestartButton()
        {
            this.btnRestart.Visible = true;
        }

        public void HideRestartButton()
        {
            this.btnRestart.Visible = false;
        }

        /// <summary>
        /// Rebuilds the controller for a new question list and resizes questionUI to fit. The
        /// previous delta is undone first, then a new one is computed from the tallest set of
        /// answers and the longest question text, and the lower controls move by that amount.
        /// </summary>
        public void SetQuestions(List<MeetlatQuestion> questions)
        {
            if (qController != null)
            {
                qController.DetachEventHandlers();
                qController.AllAnswered -= qController_AllAnswered;
                qController.ShowKTAnalysis -= qController_ShowKTAnalysis;
                qController.CallKTAnalysis -= qController_CallKTAnalysis;
                InvokeMethod(() =>
                {
                    moveControlsForQuestionUI(-currentDeltaQuestionUIHeight);
                });
            }
            qController = new QuestionController(this.questionUI, questions, scoreHasBeenSaved);
            currentQuestions = questions;
            int maxAnswers = 0;
            questions.ForEach(q =>
            {
                maxAnswers = ((q.PossibleAnswers.Count > maxAnswers) ? q.PossibleAnswers.Count : maxAnswers);
            });
            // At most five answer rows are counted. For example, a question with 7 answers and a
            // radio height of 17 gives 5*17 = 85 px; an empty list gives 0.
            maxAnswers = ((maxAnswers > 5) ? 5 : maxAnswers);
            currentDeltaQuestionUIHeight = maxAnswers * questionUI.GetCBHeight();
            // kk-160 also add extra height if question is too long
            int maxLength = 0;
            MeetlatQuestion longestQuestion = null;
            // Only the question with the most characters is measured, since it needs the tallest
            // text box. If every text is empty, longestQuestion stays null and no extra height is
            // added.
            questions.ForEach(q =>
            {
                string question = q.GetQuestionText();
                if (question.Length > maxLength)
                {
                    maxLength = question.Length;
                    longestQuestion = q;
                }
            });
            InvokeMethod(() =>
            {
                // The measured delta can be negative when the text fits in less than the text
                // box's current height.
                int extraHeight = longestQuestion != null ? questionUI.GetQuestionHeightDelta(longestQuestion.GetQuestionText()) : 0;
                currentDeltaQuestionUIHeight += extraHeight;
                questionUI.Height = initialQuestionUIHeight + currentDeltaQuestionUIHeight;
                moveControlsForQuestionUI(currentDeltaQuestionUIHeight);
            });
            qController.ShowNextNavigationDelegate = ShowNextButton;
            qController.ShowPreviousNavigationDelegate = ShowPreviousButton;
            qController.AllAnswered += qController_AllAnswered;
            qController.ShowKTAnalysis += qController_ShowKTAnalysis;
            qController.CallKTAnalysis += qController_CallKTAnalysis;
        }

        /// <summary>
        /// Asks for a fresh analysis only while questions are shown and no skip is pending.
        /// doingRefresh routes the answer in SetEvaluationResults to the refresh branch.
        /// </summary>
        public async Task RefreshKTAnalysisAsync()
        {
            if (qController != null && !IsShowingScore() && !SkipNextFresh)
            {
                doingRefresh = true;
                await KTMeetlatWordAddInController.MeetlatInstance.CallKTAnalysisAsync(false);
            }
            SkipNextFresh = false;
        }

        private async void qController_CallKTAnalysis(object sender, EventArgs e)
        {
            await KTMeetlatWordAddInController.MeetlatInstance.CallKTAnalysisAsync(false);
        }

        /// <summary>
        /// Unchecks and hides the overview first so that showAnalysis decides its visibility
        /// afresh. Only the first question in the event is shown.
        /// </summary>
        private void qController_ShowKTAnalysis(object sender, QuestionsEventArgs e)
        {
            log.Info("qController_ShowKTAnalysis");
            problemOverviewsPanel.SetProblemOverviewsChecked(false, false);
            problemOverviewsPanel.Visible = false;
            if (e.Questions.Count > 0)
            {
                showAnalysis(e.Questions[0], e.Document, e.MarkAnnotations);
            }
        }

        /// <summary>
        /// Checks the question's KT categories, optionally shows markings for the given or the
        /// current document, and shows the overview only when ShowOnlyTheseAnnotationTypes returns
        /// true. lbKTMarkings and tbKTMarkings follow that visibility.
        /// </summary>
        private void showAnalysis(MeetlatQuestion question, IDocument document, bool doShowMarkings = true)
        {
            log.InfoFormat("showAnalysis {0}", string.Join(", ", question.KTCategories));
            // A new list is built, so later changes to CheckedAnnotationTypes leave
            // question.KTCategories untouched.
            CheckedAnnotationTypes = new List<string>(question.KTCategories);
            if (doShowMarkings)
            {
                if (document != null)
                {
                    KTMeetlatWordAddInController.MeetlatInstance.ShowMarkingsForDocument(document.DocId);
                }
                else
                {
                    KTMeetlatWordAddInController.MeetlatInstance.ShowMarkingsCurrentDocument(null);
                }
            }
            problemOverviewsPanel.Visible = problemOverviewsPanel.ShowOnlyTheseAnnotationTypes(FilterSynonimsWithoutMarkings(CheckedAnnotationTypes, document));
            lbKTMarkings.Visible = problemOverviewsPanel.Visible;
            if (problemOverviewsPanel.Visible)
            {
                tbKTMarkings.Text = getAnalysisHeaderText(question);
            }
            tbKTMarkings.Visible = problemOverviewsPanel.Visible;
        }

        /// <summary>
        /// Drops each type whose name contains "SYNONYM" in any case unless the document counts
        /// more than zero of it; other types always stay. For example, ["X_SYNONYM", "B"] with a
        /// count of 0 for X_SYNONYM gives ["B"]. Without a MeetlatDocument the list comes back
        /// unfiltered.
        /// </summary>
        private List<string> FilterSynonimsWithoutMarkings(List<string> annotationTypes, IDocument document)
        {
            MeetlatDocument doc = document != null ? document as MeetlatDocument : KTMeetlatWordAddInController.MeetlatInstance.GetCurrentMeetlatDocument();
            if (doc != null)
            {
                var synonimsWithValues = doc.AnnotationTypeCounts.Keys.Where(s => s.ToUpper().Contains("SYNONYM") && doc.AnnotationTypeCounts[s] > 0);
                return annotationTypes.Where(s => !s.ToUpper().Contains("SYNONYM") || synonimsWithValues.Contains(s)).ToList();
            }
            return annotationTypes;
        }

        private string getAnalysisHeaderText(MeetlatQuestion question)
        {
            if (!ViewingResults)
            {
                if (question.PossibleAnswers.Values.Any(q => q.KTRecommended))
                {
                    return KTOnlyText + getAreaPartsHeaderText(question);
                }
            }
            return KTHelpingText + getAreaPartsHeaderText(question);
        }

        /// <summary>
        /// Returns an empty string when Area is empty, whatever Parts holds.
        /// </summary>
        private string getAreaPartsHeaderText(MeetlatQuestion question)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(question.Area))
            {
                sb.AppendFormat(KTAreaPartsFormatPre, question.Area);
                if (!string.IsNullOrEmpty(question.Parts))
                {
                    sb.Append(" ");
                    sb.AppendFormat(KTAreaPartsFormatPost, question.Parts);
                }
                else
                {
                    sb.AppendFormat(KTAreaPartsFormatPost, string.Empty);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Lets the user move on, or send the answers from the last question.
        /// </summary>
        private void qController_AllAnswered(object sender, QuestionsEventArgs e)
        {
            ShowNextButton(true);
        }

        /// <summary>
        /// With an evaluation already present, proposed KT answers are merged into the questions
        /// before the controller starts. Otherwise only the analysis is requested;
        /// StartQuestionsAsync runs again later from SetEvaluationResults with fromEvalutionResults
        /// true.
        /// </summary>
        public async Task StartQuestionsAsync(bool fromEvalutionResults = false)
        {
            if (KTMeetlatWordAddInController.MeetlatInstance.CurrentDocumentHasEvaluation())
            {
                KTMeetlatWordAddInController.MeetlatInstance.MergeKTProposedAnswersIntoQuestions(currentQuestions);
                KTMeetlatWordAddInController.MeetlatInstance.SetCurrentDocumentReadOnly(!ViewingResults);
                GoQuestionsScreen();
                qController.Start(fromEvalutionResults);
                // When browsing results, Previous stays visible on the first question so the user
                // can go back to the score screen.
                if (ViewingResults && qController.IsAtFirstQuestion())
                {
                    ShowPreviousButton(true);
                }
            }
            else
            {
                await KTMeetlatWordAddInController.MeetlatInstance.CallKTAnalysisAsync(false);
            }
        }

        /// <summary>
        /// Builds a throwaway question whose answers are the dictionary entries in insertion order,
        /// keyed 0, 1, 2 and so on. QuestionsPerRow 20 lets up to 20 choices share a row.
        /// </summary>
        private void setChoice(string type, OrderedDictionary values)
        {
            MeetlatQuestion question = new MeetlatQuestion(type, "", "", " ", " ", "", "", "", "", "", "", "", "false", "", false, "");
            question.PossibleAnswers = new SortedList<int, PossibleMeetlatAnswer>();
            int counter = 0;
            foreach (DictionaryEntry entry in values)
            {
                question.PossibleAnswers.Add(counter++, new PossibleMeetlatAnswer(entry.Value.ToString(), entry.Key.ToString(), false, false));
            }
            questionUI.QuestionsPerRow = 20;
            questionUI.SetQuestion(question, 1, 1);
            questionUI.ShowCategory(true);
            // Must come after ShowCategory(true): it hides the question counter that ShowCategory
            // just showed, so only the category line and the choices remain.
            questionUI.ShowQuestion(false);
        }

        public void SetKindsOfText(OrderedDictionary kindsOfText)
        {
            setChoice("Tekstsoort", kindsOfText);
        }

        public void SetLabels(OrderedDictionary labels)
        {
            setChoice("Label", labels);
        }

        /// <summary>
        /// Loads a saved result for browsing. The flags are set before GoInitialScreen, which
        /// therefore jumps to the result screen instead of the text-type choice.
        /// </summary>
        public void StartShowingResults(MeetlatDocumentData data, List<MeetlatQuestion> questions)
        {
            currentScoreText = data.ResultText;
            currentMeasuringPointResults = data.MeasuringPointsResults;
            currentCategoryResults = data.CategoryResults;
            savedScore(true);
            ViewingResults = true;
            InvokeMethod(() =>
            {
                SetQuestions(questions);
                moveControlsForKTAnalysis();
                GoInitialScreen();
            });
        }

        public void GoToCurrentQuestion()
        {
            InvokeMethod(() =>
            {
                qController.GoToCurrentQuestion();
            });
        }

        public void SetCheckedTCategoriesForCurrentQuestion()
        {
            if (qController != null)
            {
                this.CheckedAnnotationTypes = qController.GetKTCategoriesForCurrentQuestion();
            }            
        }

        public void ShowPanel()
        {
            InvokeMethod(() =>
            {
                if (TaskPane != null && !TaskPane.Visible)
                {
                    TaskPane.Visible = true;
                }
            });
        }

        public void HidePanel()
        {
            if (TaskPane != null && TaskPane.Visible)
            {
                TaskPane.Visible = false;
            }
        }

        /// <summary>
        /// When browsing results it releases the document and returns to the initial screen.
        /// Otherwise it sends the answers. A null reply leaves scoreHasBeenSaved false and changes
        /// nothing else; on success the result screen is shown and the document is updated.
        /// </summary>
        private async void btnCalculate_Click(object sender, System.EventArgs e)
        {
            // Bij het opnieuw bekijken van resultaten wordt deze knop gebruikt om terug te gaan naar de initial screen i.p.v. meetlat door te sturen.
            if (ViewingResults)
            {
                ReleaseDocumentAndGoInitialScreen();
            }
            else
            {
                MeetlatDocumentData data = await KTMeetlatWordAddInController.MeetlatInstance.SendMeetlatDocumentDataCurrentDocument(selectedTypeOfDocument, selectedLabel, qController.GetQuestions());
                savedScore(data != null);
                if (scoreHasBeenSaved)
                {
                    currentScoreText = data.ResultText;
                    KTMeetlatWordAddInController.MeetlatInstance.MergeLanguageLevelsIntoResultsCurrentDocument(data);
                    currentMeasuringPointResults = data.MeasuringPointsResults;
                    currentCategoryResults = data.CategoryResults;
                    InvokeMethod(() =>
                    {
                        GoResultScreen(currentScoreText);
                    });
                    // Clearing the markings and storing the data id run between the two read-only
                    // calls, so they act on a writable document that is locked again afterwards.
                    KTMeetlatWordAddInController.MeetlatInstance.SetCurrentDocumentReadOnly(false);
                    KTMeetlatWordAddInController.MeetlatInstance.ClearMarkingsCurrentDocument(false);
                    KTMeetlatWordAddInController.MeetlatInstance.SetMeetlatDataIdCurrentDocument(data.MeetlatDataId);
                    KTMeetlatWordAddInController.MeetlatInstance.SetCurrentDocumentReadOnly(true);
                    KTMeetlatWordAddInController.MeetlatInstance.RetrieveAndUpdateDocumentDataCurrentDocument(data);
                    KTMeetlatWordAddInController.MeetlatInstance.UpdateMeetlatRibbonCurrentDocument();
                }
            }
        }

        /// <summary>
        /// Step one picks the text type. If that type has labels, step two picks a label; otherwise
        /// questions are fetched with an empty label. Exceptions are logged and reported to the
        /// user, and a failure leaves the current screen in place.
        /// </summary>
        private async void btnSelectKindOfText_Click(object sender, EventArgs e)
        {
            try
            {
                string strSelected = questionUI.GetAnswer();
                if (showingKindOfText && !string.IsNullOrEmpty(strSelected))
                {
                    selectedTypeOfDocument = strSelected;
                    OrderedDictionary currentLabels = await KTMeetlatWordAddInController.MeetlatInstance.GetLabels(selectedTypeOfDocument);
                    if (currentLabels != null && currentLabels.Count > 0)
                    {
                        InvokeMethod(() =>
                        {
                            HideKindOfText();
                            SetLabels(currentLabels);
                            ShowLabel();
                        });
                        return;
                    }
                    else
                    {
                        selectedLabel = string.Empty;
                        currentQuestions = await KTMeetlatWordAddInController.MeetlatInstance.GetMeetlatQuestions(selectedTypeOfDocument, selectedLabel);
                        InvokeMethod(async () =>
                        {
                            await StartQuestionsAsync(false);
                        });
                    }
                }

                // Skipped after the text-type step, because ShowKindOfText cleared
                // showingLabelChoice.
                if (showingLabelChoice)
                {
                    selectedLabel = strSelected;
                    currentQuestions = await KTMeetlatWordAddInController.MeetlatInstance.GetMeetlatQuestions(selectedTypeOfDocument, selectedLabel);
                    InvokeMethod(async () =>
                    {
                        await StartQuestionsAsync(false);
                    });
                }
            }
            catch(Exception ex)
            {
                log.Error("Exception in btnSelectKindOfText_Click", ex);
                UserFeedBack.ShowMessageBox(UserFeedBack.WebServiceError);
            }
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            KTEventHandlers.restartMeetlatButton_Click();
        }

        /// <summary>
        /// Keeps the panel flag and the controller's copy equal; before any SetQuestions only the
        /// panel flag is set.
        /// </summary>
        private void savedScore(bool saved)
        {
            scoreHasBeenSaved = saved;
            if (qController != null)
            {
                qController.ScoreHasBeenSaved = saved;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            hideResultsPerPoint();
        }

        /// <summary>
        /// Clears the document markings, then replaces the total score with the category list.
        /// </summary>
        private void btnCloseResults_Click(object sender, EventArgs e)
        {
            KTMeetlatWordAddInController.MeetlatInstance.ClearMarkingsCurrentDocument(true);
            showResultsPerPoint();
        }

        private void showResultsPerPoint()
        {
            if (!ViewResultsPerPoint)
            {
                ViewResultsPerPoint = true;
                originalScoreHeader = lbScore.Text;
                originalScoreText = rtbResults.Text;
            }
            lbScore.Text = "Scores per categorie";
            putScoresPerCategory();
            // Puts btnClose 10 px below the bottom of rtbResults.
            moveControl(btnClose, rtbResults.Location.Y + rtbResults.Height + 10 - btnClose.Location.Y);
            btnClose.Visible = true;
            btnCloseResults.Visible = false;
            HideRestartButton();
            // While browsing results, Next is hidden during the breakdown and shown again by
            // hideResultsPerPoint.
            if (ViewingResults)
            {
                ShowNextButton(false);
            }
        }

        /// <summary>
        /// Writes one green link plus one bold score line for each category into rtbResults. The
        /// links are child controls laid over the text, and the language-level overview is hidden
        /// first.
        /// </summary>
        private void putScoresPerCategory()
        {
            bool hasProblemOverview = false;
            // Checked before the links are added. If the box already had a child, the earliest
            // one, which sits at index 0, is removed once the new links are in.
            if (rtbResults.Controls.Count > 0)
            {
                hasProblemOverview = true;
            }
            rtbResults.Text = string.Empty;
            rtbResults.Visible = true;
            hideProblemOverviewInResults();
            // TextChanged is detached so the box is not resized on every append. It is sized from
            // its lines after each category instead, so its text never scrolls and each link lands
            // on its line.
            rtbResults.TextChanged -= resultTextBox_TextChanged;
            Font originalFont = rtbResults.Font;
            Font boldFont = new Font("Lato", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            for (int i = 0; i < currentCategoryResults.Count; i++)
            {
                Tuple<string, string> tuple = currentCategoryResults[i];
                LinkLabel linkLabel = new LinkLabel();
                linkLabel.LinkColor = Color.Green;
                linkLabel.UseMnemonic = false;
                linkLabel.Text = tuple.Item1;
                linkLabel.Padding = new Padding(0);
                linkLabel.Margin = new Padding(0);
                linkLabel.LinkArea = new LinkArea(0, tuple.Item1.Length);
                linkLabel.LinkClicked += linkCategory_LinkClicked;
                // The link carries "category;score", which linkCategory_LinkClicked splits on ';'.
                linkLabel.Links[0].LinkData = tuple.Item1 + ";" + tuple.Item2;
                // GetPositionFromCharIndex at TextLength is where the next character will go, so
                // the link lies over the category name appended just below.
                linkLabel.Location = rtbResults.GetPositionFromCharIndex(rtbResults.TextLength);
                linkLabel.Size = new Size(rtbResults.Width - 5, linkLabel.Size.Height);
                linkLabel.Size = new Size(linkLabel.Size.Width, config.DPI.GetLinkLabelHeight(linkLabel.Text, linkLabel) - 5);
                rtbResults.Controls.Add(linkLabel);
                rtbResults.AppendText(tuple.Item1 + "\n");
                rtbResults.SelectionStart = rtbResults.TextLength;
                rtbResults.SelectionFont = boldFont;
                rtbResults.AppendText(string.Format("  {0}\n\n", tuple.Item2));
                rtbResults.SelectionFont = originalFont;
                rtbResults.Height = config.DPI.GetRichTextBoxHeight(rtbResults.Text, rtbResults);
            }
            rtbResults.TextChanged += resultTextBox_TextChanged;
            if (hasProblemOverview)
            {
                rtbResults.Controls.RemoveAt(0);
            }
            lbScore.Focus();
        }

        /// <summary>
        /// Shows one category's total and then a numbered list of its items with their scores, each
        /// score in bold under its item.
        /// </summary>
        private void putScoresPerMeetpunt(string category, string score)
        {
            rtbResults.Controls.Clear();
            rtbResults.Text = string.Empty;
            rtbResults.Visible = true;
            lbScore.Text = "Categorie: " + category;
            rtbResults.TextChanged -= resultTextBox_TextChanged;
            int count = 1;
            Font originalFont = rtbResults.Font;
            Font boldFont = new Font("Lato", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            Font largeFont = new Font("Lato", 9, FontStyle.Regular, GraphicsUnit.Point, 0);
            rtbResults.SelectionFont = largeFont;
            rtbResults.AppendText("Totaalscore: " + score + "\n\n");
            rtbResults.SelectionFont = originalFont;
            rtbResults.AppendText("Score per vraag\n\n");
            rtbResults.SelectionFont = largeFont;
            for (int i = 0; i < currentMeasuringPointResults[category].Count; i++)
            {
                Tuple<string, string> tuple = currentMeasuringPointResults[category][i];
                rtbResults.SelectionFont = largeFont;
                string countTxt = string.Format("{0}", count++);

                rtbResults.SelectionIndent = 0;
                rtbResults.AppendText(countTxt);
                // The hanging indent is the measured width of the number, so wrapped lines of the
                // item text start under its text; the bold score line uses the same indent. For
                // example, "12" measuring 14 px gives an indent of 14.
                rtbResults.SelectionHangingIndent = TextRenderer.MeasureText(countTxt, rtbResults.SelectionFont, rtbResults.Size, TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding).Width;
                rtbResults.AppendText(string.Format(". {0}\n", tuple.Item1));
                rtbResults.SelectionFont = boldFont;
                rtbResults.SelectionIndent = rtbResults.SelectionHangingIndent;
                rtbResults.AppendText(string.Format("  {0}\n\n", tuple.Item2));
                rtbResults.SelectionFont = largeFont;
            }
            // Resetting the indents and the font after the loop means text appended later starts
            // flush left in the normal font.
            rtbResults.SelectionHangingIndent = 0;
            rtbResults.SelectionIndent = 0;
            rtbResults.SelectionFont = originalFont;
            rtbResults.Height = config.DPI.GetRichTextBoxHeight(rtbResults.Text, rtbResults);
            rtbResults.TextChanged += resultTextBox_TextChanged;
            lbScore.Focus();

            btnCloseResults.Visible = true;
            this.btnCloseResults.BringToFront();
            btnClose.Visible = false;
        }

        private void linkCategory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Determine which link was clicked within the LinkLabel.
            string[] link = e.Link.LinkData.ToString().Split(new char[] { ';' });
            // The category named by this resource opens the problem overview panel instead of a
            // per-point list.
            if (link[0].Equals(Properties.Resources.MeetlatLanguageLevelCategory))
            {
                showProblemOverviewInResult(link[0]);
            }
            else
            {
                putScoresPerMeetpunt(link[0], link[1]);
                moveControl(btnClose, rtbResults.Location.Y + rtbResults.Height + 10 - btnClose.Location.Y);
                moveControl(btnCloseResults, rtbResults.Location.Y + rtbResults.Height + 10 - btnCloseResults.Location.Y);
            }
        }

        /// <summary>
        /// Puts the language-level overview where rtbResults was, sized for the configured
        /// annotation types, and shows their markings. The original panel position and height are
        /// saved for hideProblemOverviewInResults.
        /// </summary>
        private void showProblemOverviewInResult(string category)
        {
            if (!problemOverviewsPanel.Visible)
            {
                rtbResults.Controls.Clear();
                rtbResults.Text = string.Empty;
                rtbResults.Visible = false;
                lbScore.Text = "Categorie: " + category;
                List<string> configuredTypes = KTConfigController.GetConfiguration().GetStandardAnnotationTypesForMeetlat();
                originalPOLocation = new Point(problemOverviewsPanel.Location.X, problemOverviewsPanel.Location.Y);
                originalPOHeight = problemOverviewsPanel.Height;
                moveControl(problemOverviewsPanel, lbScore.Location.Y + lbScore.Height + 10 - problemOverviewsPanel.Location.Y);
                // For example, 4 configured types with a row height of 20 and a header of 25 give
                // 4*20+25 = 105.
                problemOverviewsPanel.Height = configuredTypes.Count * problemOverviewsPanel.GetRowHeight() + ProblemOverviewsPanel.GetHeaderHeight();
                problemOverviewsPanel.ShowOnlyTheseAnnotationTypes(configuredTypes);
                problemOverviewsPanel.Visible = true;
                lbScore.Focus();
                btnCloseResults.Visible = true;
                this.btnCloseResults.BringToFront();
                btnClose.Visible = false;
                moveControl(btnCloseResults, problemOverviewsPanel.Location.Y + problemOverviewsPanel.Height + 20 - btnCloseResults.Location.Y);

                KTMeetlatWordAddInController.MeetlatInstance.ShowMarkingsCurrentDocument(configuredTypes);
            }
        }

        private void hideProblemOverviewInResults()
        {
            if (problemOverviewsPanel.Visible)
            {
                problemOverviewsPanel.Height = originalPOHeight;
                // X 17 is the designer's value. The Y keeps the saved offset from lbScore; with
                // lbScore at its designer Y of 15 the panel returns exactly to
                // originalPOLocation.Y.
                problemOverviewsPanel.Location = new Point(17, lbScore.Location.Y + (originalPOLocation.Y - 15));
                problemOverviewsPanel.Visible = false;
                moveControl(btnCloseResults, rtbResults.Location.Y + rtbResults.Height + 10 - btnCloseResults.Location.Y);
            }
        }

        /// <summary>
        /// Returns from a per-point view to the category list and puts both buttons back under it.
        /// </summary>
        private void linkMeetpunt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            putScoresPerCategory();
            moveControl(btnClose, rtbResults.Location.Y + rtbResults.Height + 10 - btnClose.Location.Y);
            moveControl(btnCloseResults, rtbResults.Location.Y + rtbResults.Height + 10 - btnCloseResults.Location.Y);
        }

        private void hideResultsPerPoint()
        {
            // The overview panel is put back first, so rtbResults and the buttons line up with the
            // restored total.
            hideProblemOverviewInResults();
            ViewResultsPerPoint = false;
            lbScore.Text = originalScoreHeader;
            rtbResults.Controls.Clear();
            rtbResults.Text = originalScoreText;
            btnClose.Visible = false;
            // 452 is btnClose's Y in the designer layout.
            moveControl(btnClose, 452 - btnClose.Location.Y);
            moveControl(btnCloseResults, rtbResults.Location.Y + rtbResults.Height + 10 - btnCloseResults.Location.Y);
            btnCloseResults.Visible = true;
            ShowRestartButton();
            if (ViewingResults)
            {
                ShowNextButton(true);
            }
        }

        private void ReleaseDocumentAndGoInitialScreen()
        {
            KTMeetlatWordAddInController.MeetlatInstance.SetCurrentDocumentReadOnly(false); // release document
            KTMeetlatWordAddInController.MeetlatInstance.RemoveKTAnalysis();
            GoInitialScreen();
        }

        /// <summary>
        /// Closes an open breakdown first. When browsing results on the first question it returns
        /// to the score screen; otherwise it steps back one question.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            if (ViewResultsPerPoint)
            {
                hideResultsPerPoint();
            }
            else if (ViewingResults && qController.IsAtFirstQuestion())
            {
                KTMeetlatWordAddInController.MeetlatInstance.ClearMarkingsCurrentDocument(false);
                GoResultScreen();
            }
            else
            {
                qController.Previous();
                if (ViewingResults && qController.IsAtFirstQuestion())
                {
                    ShowPreviousButton(true);
                }
            }
        }

        /// <summary>
        /// When answering, it sends the answers only from the last question with all of them
        /// answered. Otherwise it steps forward, and on the last question Next shows only when all
        /// are answered. When browsing, the score screen leads to the first question.
        /// </summary>
        private async void btnNext_Click(object sender, EventArgs e)
        {
            ViewResultsPerPoint = false;
            if (!ViewingResults)
            {
                if (qController.IsAtLastQuestion() && qController.AreAllQuestionsAnswered())
                {
                    btnCalculate_Click(sender, e);
                }
                else
                {
                    qController.Next();
                    if (qController.IsAtLastQuestion())
                    {
                        ShowNextButton(qController.AreAllQuestionsAnswered());
                    }
                }
            }
            else if (IsShowingScore())
            {
                await StartQuestionsAsync();
                if (qController.IsAtFirstQuestion())
                {
                    ShowPreviousButton(true);
                }
            }
            else
            {
                qController.Next();
            }

        }

        /// <summary>
        /// Fits the markings text box to its text and moves the overview panel by the height
        /// change. For example, growing from 20 to 44 px moves the panel down 24 px.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            var text = sender as TextBox;
            if (text != null)
            {
                int width = text.Size.Width;
                int height = text.Size.Height;
                Point loc = problemOverviewsPanel.Location;
                text.Size = new Size(width, config.DPI.GetTextBoxHeight(text.Text, text));
                int delta = text.Size.Height - height;
                loc.Y = loc.Y + delta;
                problemOverviewsPanel.Location = loc;
            }
        }

        /// <summary>
        /// Fits the results box to its text; putScoresPerCategory and putScoresPerMeetpunt detach
        /// this while they write.
        /// </summary>
        private void resultTextBox_TextChanged(object sender, EventArgs e)
        {
            var text = sender as RichTextBox;
            if (text != null)
            {
                int width = text.Size.Width;
                text.Size = new Size(width, config.DPI.GetRichTextBoxHeight(text.Text, text));
            }
        }
    }
}
