/*
 * Shows one question: its text, a category label, a "Vraag n van m" counter and a flowing panel of
 * radio buttons built from the possible answers, with the checked button's Name as the answer
 * value. Each newly checked button raises AnsweredQuestion. The question text box grows with its
 * text and pushes the answers panel down; RestoreOriginalTbHeight and ShowQuestion undo that using
 * the sizes recorded in the constructor.
 */
using BradaRel.config;
using BradaRel.diagnostics;
using BradaRel.model.meetlat;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BradaRel.panels.meetlat.ui
{
    public partial class QuestionUI : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(QuestionUI));

        public delegate void QuestionUI_Event();
        public event QuestionUI_Event AnsweredQuestion;

        public int QuestionsPerRow { get; set; }

        /// <summary>
        /// Recorded after InitializeComponent, so they hold the designer sizes that the restore
        /// methods return to.
        /// </summary>
        int originalPnlAnswersLocationY;
        int originalHeight;
        int originalWidth;

        private MeetlatQuestion question;

        public QuestionUI()
        {
            InitializeComponent();

            QuestionsPerRow = 5;
            originalHeight = tbQuestion.Size.Height;
            originalWidth = tbQuestion.Size.Width;
            originalPnlAnswersLocationY = pnlAnswers.Location.Y;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Under Mono tbQuestion can get its window before this control has one and then stays in
            // the hidden parking window; adding it again places it in this control's window.
            Controls.Remove(tbQuestion);
            Controls.Add(tbQuestion);
        }

        /// <summary>
        /// Measures one answer row with a throwaway radio button in the same font as the real ones;
        /// the caller multiplies it by the number of rows.
        /// </summary>
        public int GetCBHeight()
        {
            RadioButton cb = new RadioButton
            {
                AutoSize = true,
                Font = new Font("Lato", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                Text = "Nvt",
            };

            int result = cb.Height;
            cb.Dispose();
            return result;
        }

        public void RestoreOriginalTbHeight()
        {
            tbQuestion.Size = new Size(tbQuestion.Size.Width, originalHeight);
            pnlAnswers.Location = new Point(pnlAnswers.Location.X, originalPnlAnswersLocationY);
        }

        /// <summary>
        /// Positive when the text needs a taller box than the current one, negative when it needs
        /// less.
        /// </summary>
        public int GetQuestionHeightDelta(string text)
        {
            return DPI.GetTextBoxHeight(text, tbQuestion) - tbQuestion.Size.Height;
        }

        public void SetQuestion(MeetlatQuestion question, int current, int total)
        {
            this.question = question;
            tbQuestion.Text = question.GetQuestionText();

            lbCategory.Text = question.Category;
            lbCurrentQuestion.Text = string.Format("Vraag {0} van {1}", current, total);
            addMeetlatAnswers(question.PossibleAnswers);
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
            InvokeMethod(() =>
            {
                lbCategory.Visible = show;
                lbCurrentQuestion.Visible = show;
            });
        }

        public void ShowQuestion(bool show)
        {
            InvokeMethod(() =>
            {
                tbQuestion.Visible = show;
                lbCurrentQuestion.Visible = show;

                if (!show)
                {
                    // Hiding moves the answers up by the height the text box and counter took;
                    // ShowQuestion(true) resets the position rather than moving it back down.
                    moveControl(pnlAnswers, -(tbQuestion.Height + lbCurrentQuestion.Height));
                }
                else
                {
                    tbQuestion.Text = "";
                    tbQuestion.Size = new Size(originalWidth, originalHeight);
                    pnlAnswers.Location = new Point(pnlAnswers.Location.X, originalPnlAnswersLocationY);
                }
            });
        }

        void moveControl(Control c, int delta)
        {
            Point p = c.Location;
            p.Y += delta;
            c.Location = p;
        }

        /// <summary>
        /// Returns the checked button's Name, the answer value, or null when nothing is checked.
        /// </summary>
        public string GetAnswer()
        {
            RadioButton selectedRadioButton = pnlAnswers.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked);
            if (selectedRadioButton == null) { return null; }
            return selectedRadioButton.Name;
        }

        /// <summary>
        /// All buttons are unchecked first, so an unknown or empty answer leaves none checked.
        /// </summary>
        public void SetAnswer(string answer)
        {
            unselectAllAnswers();
            if (!string.IsNullOrEmpty(answer))
            {
                RadioButton radioButton = pnlAnswers.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Name.Equals(answer));
                if (radioButton != null) { radioButton.Checked = true; }
            }
        }

        public void SetAnswerReadOnly(bool readOnly)
        {
            // With AutoCheck off a click no longer toggles the button, while the checked state
            // already set is kept.
            pnlAnswers.Controls.OfType<RadioButton>().ToList().ForEach(r => r.AutoCheck = !readOnly);
        }

        void unselectAllAnswers()
        {
            pnlAnswers.Controls.OfType<RadioButton>().ToList().ForEach(r => r.Checked = false);
        }

        void addMeetlatAnswers(SortedList<int, PossibleMeetlatAnswer> answers)
        {
            // The old buttons go with their fonts, so their window handles and GDI objects are freed.
            pnlAnswers.Controls.OfType<RadioButton>().ToList().ForEach(r => { r.Dispose(); r.Font.Dispose(); });
            pnlAnswers.Controls.Clear();
            int count = 1;
            // Answers are added in key order, and count starts at 1 for the row breaks.
            answers.ToList().ForEach(a => addRadioButton(a.Value.Text, a.Value.Value, count++));
        }

        void addRadioButton(string text, string value, int count)
        {
            RadioButton rb = new RadioButton();
            rb.AutoSize = true;
            rb.CausesValidation = false;
            rb.Font = new Font("Lato", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rb.Name = value;
            rb.Size = new Size(35, 17);
            rb.UseVisualStyleBackColor = true;
            // CheckedChanged fires on both check and uncheck; only the check raises
            // AnsweredQuestion, and SetAnswer raises it too.
            rb.CheckedChanged += new EventHandler(rb_CheckedChanged);
            rb.Text = text;

            pnlAnswers.Controls.Add(rb);
            // Breaks the row after every QuestionsPerRow-th button; with 5 that is after the 5th
            // and the 10th. A QuestionsPerRow of 0 makes the modulo throw DivideByZeroException.
            pnlAnswers.SetFlowBreak(rb, count % QuestionsPerRow == 0);
        }

        void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                callAnsweredQuestion();
            }
        }


        void callAnsweredQuestion()
        {
            // The null check covers the case where no one has subscribed.
            if (AnsweredQuestion != null)
            {
                AnsweredQuestion();
            }
        }

        /// <summary>
        /// BeginInvoke only queues the action, so work from another thread runs later on the UI
        /// thread rather than before this method returns.
        /// </summary>
        private void InvokeMethod(Action invokeThis)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    invokeThis();
                }));
            }
            else
            {
                invokeThis();
            }
        }

        /// <summary>
        /// Fits the sending text box to its text and moves the answers panel by the height change;
        /// RestoreOriginalTbHeight undoes both.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                int originalWidth = tb.Size.Width;
                int originalHeight = tb.Size.Height;

                Point originalAnswerPanelLocation = pnlAnswers.Location;

                tb.Size = new Size(originalWidth, DPI.GetTextBoxHeight(tb.Text, tb));
                int delta = tb.Size.Height - originalHeight;

                originalAnswerPanelLocation.Y += delta;
                pnlAnswers.Location = originalAnswerPanelLocation;
            }
        }
    }
}
