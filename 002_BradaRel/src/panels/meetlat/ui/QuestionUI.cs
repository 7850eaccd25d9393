using BradaRel.config.ui;
using BradaRel.diagnostics;
using BradaRel.eventhandlers;
using BradaRel.model.meetlat;
using BradaRel.panels.ktcontrols;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BradaRel.panels.meetlat.ui
{
    public partial class QuestionUI: UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuestionUI));

        public delegate void QuestionUI_Event();
        /// <summary>
        /// Raised each time an answer's radio button becomes checked.
        /// </summary>
        public event QuestionUI_Event AnsweredQuestion;
        private int ExtraHeightPerQuestionLength = 50;

        private int amountOfQuestionsPerRow = 5;

        private int labelMargin;

        private MeetlatQuestion question;

        private KTCRichTextBox questionTextBox;

        private RadioButton checkedButton;
        // kk-205 Save original height to update when needed
        private int originalHeight;

        private int originalTbHeight;

        public QuestionUI()
        {
            InitializeComponent();
            originalTbHeight = lbCategory.Height;
            originalHeight = this.Height;
        }

        public int QuestionsPerRow {
            get { return amountOfQuestionsPerRow; }
            set { amountOfQuestionsPerRow = value;}
        }

        /// <summary>
        /// curQuestion is 1-based; addQuestion receives it zero-based.
        /// </summary>
        public void SetQuestion(MeetlatQuestion question, int curQuestion, int totalQuestions)
        {
            this.BackColor = Color.Green;
            this.question = question;
            questionTextBox = null;
            checkedButton = null;
            Controls.Clear();
            this.InvokeMethod(() =>
            {
                // A question without a parent shows the generic instruction instead of the "(Vraag
                // x van y)" heading.
                this.lbCategory.Text = !string.IsNullOrEmpty(question.GetParent()) ? question.GetParent() + " (Vraag " + curQuestion + " van " + totalQuestions + ")" : "Klik op het antwoord wat het beste bij het profiel van de student past.";
            });

            labelMargin = 30;
            lbCategory.Margin = new Padding(labelMargin, lbCategory.Margin.Top, labelMargin, lbCategory.Margin.Bottom);

            this.InvokeMethod(() =>
            {
                ShowQuestion(true);
            });

            // Sorting first makes the buttons and tab order follow the sorted answer order.
            question.SortPossibleAnswers();
            addQuestion(curQuestion - 1);
            setQuestionTextHeight();
        }

        public void ShowQuestion(bool show)
        {
            if (questionTextBox != null)
            {
                questionTextBox.Visible = show;
            }
        }

        private void addQuestion(int curQuestion)
        {
            FlowLayoutPanel questionAndAnswers = new FlowLayoutPanel();
            questionAndAnswers.WrapContents = false;
            questionAndAnswers.FlowDirection = FlowDirection.TopDown;
            questionAndAnswers.AutoSize = true;
            questionTextBox = new KTCRichTextBox();
            questionTextBox.SelectionAlignment = HorizontalAlignment.Center;
            questionTextBox.SelectionIndent = 0;
            questionTextBox.Padding = new Padding(0);
            // The text is split on "[KT]" markers. With more than two parts, the parts after the
            // first are added as bulleted lines. Example: "A[KT]B[KT]C" gives A followed by
            // bullets B and C. Two or fewer parts are joined with no line break.
            var messages = question.GetQuestionText().Split(new string[] { "[KT]"}, StringSplitOptions.RemoveEmptyEntries).ToList();
            bool first = true;
            if (messages.Count > 2)
            {
                messages.ForEach(m =>
                {
                    if (!first)
                    {
                        questionTextBox.SelectionBullet = true;
                        questionTextBox.SelectionIndent = 8;
                        questionTextBox.SelectionAlignment = HorizontalAlignment.Left;
                    }
                    first = false;
                    questionTextBox.AppendText(m);
                    questionTextBox.AppendText("\n");
                });
            }
            else
            {
                messages.ForEach(m =>
                {
                    questionTextBox.AppendText(m);
                });
            }

            questionTextBox.SelectAll();
            questionTextBox.SelectionFont = new Font(Font, FontStyle.Bold);
            questionTextBox.SelectionAlignment = HorizontalAlignment.Center;
            questionTextBox.SelectionIndent = 0;
            questionTextBox.DeselectAll();
            questionTextBox.ReadOnly = true;
            questionTextBox.BackColor = Color.White;
            questionTextBox.BorderStyle = BorderStyle.None;
            // "taaluitingen" questions get a narrower text box that is moved further right.
            questionTextBox.Location = question.FunctionalityDescription == "taaluitingen" ? new Point(75, 15) : new Point(30, 15);
            questionTextBox.Size = new Size(153, 20);
            questionTextBox.Size = question.FunctionalityDescription == "taaluitingen" ? new Size(130, 20) : new Size(190, 20);
            questionTextBox.TabStop = false;
            questionTextBox.CausesValidation = false;
            questionAndAnswers.Controls.Add(questionTextBox);

            RadioButton[] buttons = new RadioButton[question.PossibleAnswers.Count];
            int i = 0;
            foreach (PossibleMeetlatAnswer answer in question.PossibleAnswers.Values)
            {
                FlowLayoutPanel questionAndAnswer = new FlowLayoutPanel();
                questionAndAnswer.WrapContents = false;
                questionAndAnswer.FlowDirection = FlowDirection.TopDown;
                questionAndAnswer.AutoSize = true;
                RadioButton rb = new RadioButton();
                questionAndAnswer.Controls.Add(rb);
                Label lbAnswer = new Label();
                lbAnswer.TextAlign = ContentAlignment.MiddleLeft;
                // The "&" is doubled so the Label shows it instead of treating it as a mnemonic
                // prefix.
                lbAnswer.Text = answer.PossibleAnswerText.Replace("&", "&&");
                // The left padding reserves room for the radio button width in the same flow
                // panel.
                lbAnswer.Padding = new Padding(rb.Width, 0, 0, 0);
                lbAnswer.AutoSize = true;
                lbAnswer.Font = new Font("Lato", 7.5f, FontStyle.Regular);
                lbAnswer.Size = new Size(155, GetCBHeight());
                lbAnswer.TextAlign = ContentAlignment.MiddleLeft;
                lbAnswer.Margin = new Padding(lbAnswer.Margin.Left, 5, lbAnswer.Margin.Right, 5);
                lbAnswer.AutoSize = false;
                lbAnswer.Click += new EventHandler(PossibleAnswer_Click);
                questionAndAnswer.Controls.Add(lbAnswer);
                buttons[i] = rb;
                rb.Tag = answer;
                questionAndAnswer.Tag = rb;
                rb.CheckedChanged += new EventHandler(AnswerChanged);
                rb.ImeMode = ImeMode.NoControl;
                rb.AutoSize = false;
                rb.TabIndex = i;
                rb.TabStop = true;
                answer.QuestionsPerRow = amountOfQuestionsPerRow;
                questionAndAnswer.CausesValidation = false;
                Controls.Add(questionAndAnswer);
                AddTextTooltip(lbAnswer, answer.ChoiceDescription);
                if (answer.IsChoice)
                {
                    rb.Checked = true;
                }
                if (curQuestion == (question.Number - 1) && !string.IsNullOrEmpty(question.StudentAnswer) && question.StudentAnswer.Equals(answer.PossibleAnswerText))
                {
                    answer.IsChoice = true;
                    i--;
                }
                else if (curQuestion == question.Number && !string.IsNullOrEmpty(answer.ChosenAnswer) && answer.ChosenAnswer.Equals("true"))
                {
                    answer.IsChoice = true;
                }

                rb.Checked = answer.IsChoice;
                i++;
            }
            // kk-205 slightly different for regular meetlat questions and KT analysis questions, those typically are wider and have fewer rows
            questionAndAnswers.Size = new Size(questionTextBox.Width, questionTextBox.Height + (int)Math.Ceiling(buttons.Length / 4d) * 70);
            questionAndAnswers.Location = new Point(0, lbCategory.Location.Y + lbCategory.Size.Height + 9);
            Controls.Add(questionAndAnswers);
        }

        private void RadioButton_Click(object sender, EventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton != null)
            {
                if (radioButton == checkedButton && radioButton.Checked)
                {
                    radioButton.Checked = false;
                    checkedButton = null;
                    PossibleMeetlatAnswer answer = radioButton.Tag as PossibleMeetlatAnswer;
                    if (answer != null)
                    {
                        answer.IsChoice = false;
                    }
                }

            }
        }

        /// <summary>
        /// Clicking an answer label toggles it. Clicking the already checked answer unchecks it and
        /// clears IsChoice; clicking another checks it.
        /// </summary>
        private void PossibleAnswer_Click(object sender, EventArgs e)
        {
            var answer = sender as Label;
            if (answer != null)
            {
                var flp = answer.Parent as FlowLayoutPanel;
                if (flp != null)
                {
                    var radioButton = flp.Tag as RadioButton;
                    if (radioButton != null)
                    {
                        if (radioButton == checkedButton && radioButton.Checked)
                        {
                            radioButton.Checked = false;
                            checkedButton = null;
                            PossibleMeetlatAnswer possibleAnswer = radioButton.Tag as PossibleMeetlatAnswer;
                            if (possibleAnswer != null)
                            {
                                possibleAnswer.IsChoice = false;
                            }
                        }
                        else if (radioButton != checkedButton)
                        {
                            radioButton.Checked = true;
                            checkedButton = radioButton;
                            PossibleMeetlatAnswer possibleAnswer = radioButton.Tag as PossibleMeetlatAnswer;
                            if (possibleAnswer != null)
                            {
                                possibleAnswer.IsChoice = true;
                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Each radio button sits in its own FlowLayoutPanel, so WinForms does not group them. This
        /// handler keeps IsChoice exclusive across all answers itself. Unchecking does not raise
        /// AnsweredQuestion.
        /// </summary>
        private void AnswerChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            PossibleMeetlatAnswer answer = (PossibleMeetlatAnswer)rb.Tag;
            if (rb.Checked)
            {
                foreach (Control control in Controls)
                {
                    FlowLayoutPanel qaa = control as FlowLayoutPanel;
                    if (qaa != null)
                    {
                        RadioButton button = qaa.Tag as RadioButton;
                        if (button != null)
                        {
                            PossibleMeetlatAnswer a = (PossibleMeetlatAnswer)button.Tag;
                            a.IsChoice = false;
                        }
                    }
                }

                answer.IsChoice = true;
                AnsweredQuestion?.Invoke();
            }
        }

        /// <summary>
        /// Returns the first chosen answer's text, or empty when nothing is chosen; callers treat
        /// empty as no selection.
        /// </summary>
        public string GetAnswer()
        {
            foreach (Control control in Controls)
            {
                FlowLayoutPanel qaa = control as FlowLayoutPanel;
                if (qaa != null)
                {
                    RadioButton button = qaa.Tag as RadioButton;
                    if (button != null)
                    {
                        PossibleMeetlatAnswer a = (PossibleMeetlatAnswer)button.Tag;
                        if (a.IsChoice)
                        {
                            return a.PossibleAnswerText;
                        }
                    }
                }
            }
            return string.Empty;
        }

        public List<string> GetKTCategoriesForCurrentQuestion()
        {
            if (question != null)
            {
                return question.KTCategories;
            }
            return null;
        }

        public void ShowCategory(bool show)
        {
            this.InvokeMethod(() =>
            {
                lbCategory.Visible = show;
            });
        }

        private void setQuestionTextHeight()
        {
            int textWidth = questionTextBox.Width - 10;
            // kk-241
            Font font = new Font(questionTextBox.Font.FontFamily, questionTextBox.Font.SizeInPoints, FontStyle.Bold);
            // The width is reduced by 10 px and the measured height is capped at 500. The text is
            // measured in bold because addQuestion makes all question text bold.
            SizeF sizeText = TextRenderer.MeasureText(questionTextBox.Text, font, new Size(textWidth, 500), TextFormatFlags.WordBreak);
            int paddingTB = config.DPI.GetTextBoxHeight(questionTextBox.Text, questionTextBox) + 1;

            int height = (int)Math.Ceiling(sizeText.Height) + paddingTB;
            this.InvokeMethod(() =>
            {
                questionTextBox.Size = new System.Drawing.Size(questionTextBox.Size.Width, height);
            });
        }

        private void AddTextTooltip(Label label, string tip)
        {
            ToolTip toolTip1 = new ToolTip();

            // Force the ToolTip text to be displayed whether or not the form is active.
            toolTip1.ShowAlways = true;

            toolTip1.SetToolTip(label, tip);
        }


        /// <summary>
        /// Height of one answer row including vertical margins; the panel multiplies it by the
        /// answer count.
        /// </summary>
        public int GetCBHeight()
        {
            return lbAnswer0.Size.Height + lbAnswer0.Margin.Top + lbAnswer0.Margin.Bottom;
        }

        public void RestoreOriginalTbHeight()
        {
            this.Size = new Size(this.Size.Width, originalHeight);
            lbCategory.Size = new System.Drawing.Size(lbCategory.Size.Width, originalTbHeight);
        }

        public int GetQuestionHeightDelta(string question)
        {
            // We can not easily calculate the widh of a control with multiple lines
            // we calculate here how many characters we want on a line
            // and calculate how many lines the question will have and that times
            // height
            int charactersPerLine = 460 / 6; // control width / approximate with of a character in pixels
            int textLenght = question.Length;
            // Integer division: 460 / 6 gives 76 characters per line. Example: 200 characters
            // gives 2 lines, so 100 px extra; under 76 characters adds nothing.
            int lines = textLenght / charactersPerLine;
            return lines * ExtraHeightPerQuestionLength;
        }

    }
}
