/*
 * Builds and drives the side panel where a document's readability is checked: a check button, a
 * desired-level selector, the measured language level, problem overviews, and optional warning,
 * e-learning, Meetlat and awareness-notice elements. The public overrides may be called from
 * threads other than the UI thread, so they route control changes through InvokeMethod or
 * BeginInvoke. Optional controls are created on demand, and each has a field that stays null while
 * it is not shown; the positioning methods read those fields to stack the e-learning button, the
 * Meetlat button and the notice under the problem overviews. Every change to these stacked
 * controls repositions the ones below it, and the panel then scrolls back to the logo at the top.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using BradaRel.config;
using BradaRel.diagnostics;
using BradaRel.controllers;
using BradaRel.eventhandlers;
using BradaRel.panels;
using BradaRel.panels.problemoverviews;

namespace BradaRel
{
    /// <summary>
    /// Works as the concrete panel behind AbstractPanel. The base class supplies InvokeMethod,
    /// UpdateProblemCounts, CheckedAnnotationTypes, ChangedSelectedLanguageLevel and the event
    /// raised by OnCheckDocument.
    /// </summary>
    public class KTPanel : AbstractPanel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(KTPanel));

        /// <summary>
        /// Backing field for EvaluationInProgress; the UI state is changed only through the
        /// property's setter.
        /// </summary>
        private bool _EvaluationInProgress = false;

        /// <summary>
        /// URL opened by the e-learning click handler; it is empty whenever _ELearningButton is
        /// null.
        /// </summary>
        private string _ELearningTarget = string.Empty;
        /// <summary>
        /// Null while no e-learning button is shown; setMeetlatButtonBounds and
        /// setAwarenessNoticePanelBounds test it to decide how far down to move.
        /// </summary>
        private Button _ELearningButton = null;

        /// <summary>
        /// Null while no Meetlat button is shown; when it is present, the awareness notice is
        /// placed below it.
        /// </summary>
        private Button _MeetlatStartButton = null;

        /// <summary>
        /// Null until the first level change, so the first change always counts as a change in
        /// setChangedSelectedLanguageLevel.
        /// </summary>
        private string _PreviousSelectedLanguageLevel;

        private Panel _AwarenessNoticePanel;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox2;
        private Button btnCheckDocument;
        private Label lblLanguageLevel;
        private Label lblDisplayLanguageLevel;
        private Label desiredLevelLabel;
        private ComboBox desiredLevelComboBox;
        private ProgressBar progressBar;
        private ProblemOverviewsPanel problemOverviewsPanel;
        private FlowLayoutPanel pnlLangLevel;
        private Panel pnlWarning;
        private Label lblWarning;

        /// <summary>
        /// The designer controls must already exist here, since every step below reads them.
        /// </summary>
        public KTPanel()
        {
            SetPanelLogo();
            PreviousScrollBarVisible = VerticalScroll.Visible;

            // 120 DPI is 125% of the standard 96, so the larger check icon is used only above 125%
            // scaling.
            bool UseLargeIcon = config.DPI.GetDPIX() > 120;
            log.InfoFormat("CurrentAutoScaleDimensions {0}, AutoScaleDimensions {1}, AutoScaleFactor {2}", CurrentAutoScaleDimensions, AutoScaleDimensions, AutoScaleFactor);
            log.InfoFormat("Going to set large icon {0}", UseLargeIcon);
            if (UseLargeIcon)
            {
                btnCheckDocument.Image = Properties.Resources.icon_evaluate_text;
            }

            // Widen the desiredLevelComboBox if needed for the current language
            int desiredWidth = desiredLevelComboBox.Items.Cast<string>().Max(x => TextRenderer.MeasureText(x, desiredLevelComboBox.Font).Width) + 16;
            log.InfoFormat("DesiredLevelComboBox current width: {0}, desired width: {1}", desiredLevelComboBox.Width, desiredWidth);
            if (desiredWidth > desiredLevelComboBox.Width)
            {
                desiredLevelComboBox.Width = desiredWidth;
            }

            // Remove the Check button's image if image and text together don't fit in the button
            if (btnCheckDocument.Image.Width + TextRenderer.MeasureText(btnCheckDocument.Text, btnCheckDocument.Font).Width >= btnCheckDocument.Width)
            {
                btnCheckDocument.Image = null;
            }

            // Subscribes so the buttons and notice stacked under the overviews move when the
            // overviews grow or shrink.
            problemOverviewsPanel.SizeChanged += new EventHandler(problemOverviewsPanel_SizeChanged);

            setWarningMessage();
            SetAwarenessNotice();
        }

        /// <summary>
        /// Hides the warning first, then shows it only when a configuration exists and its
        /// credential check fails, with the message that check returns. A null configuration leaves
        /// the warning hidden.
        /// </summary>
        private void setWarningMessage()
        {
            string msg = string.Empty;
            pnlWarning.Visible = false;
            var config = KTConfigController.GetConfiguration();
            if (config != null && !EncodeValue.AreCredentialsValid(config.Username, config.GetPassword(), out msg, config.LicenseKey))
            {
                lblWarning.Text = msg;
                lblWarning.AccessibleDescription = msg;
                pnlWarning.Visible = true;
            }
        }

        /// <summary>
        /// The notice appears only when a configuration exists and both the general and the
        /// per-user notification flags are true; in every other case it is removed.
        /// </summary>
        public override void SetAwarenessNotice()
        {
            var config = KTConfigController.GetConfiguration();
            if (config != null && config.ShowAwarenessNotification && config.ShowAwarenessNotificationUser)
            {
                ShowAwarenessNotice();
            }
            else
            {
                HideAwarenessNotice();
            }
        }

        private void problemOverviewsPanel_SizeChanged(object sender, EventArgs e)
        {
            log.Info("problemOverviewsPanel_SizeChanged: moving buttons");
            // The order matters: the Meetlat button and the notice take their tops from the
            // e-learning button, so it must be placed first.
            InvokeMethod(() =>
            {
                setELearningButtonBounds(_ELearningButton);
                setMeetlatButtonBounds(_MeetlatStartButton);
                setAwarenessNoticePanelBounds(_AwarenessNoticePanel);
            });
        }

        /// <summary>
        /// Setting true disables the check controls, shows the marquee bar and scrolls to the top;
        /// setting false reverses this.
        /// </summary>
        public override bool EvaluationInProgress
        {
            get
            {
                return _EvaluationInProgress;
            }
            set
            {
                _EvaluationInProgress = value;
                InvokeMethod(() =>
                {
                    btnCheckDocument.Enabled = !value;
                    if (value)
                    {
                        ShowProgressBar();
                    }
                    else
                    {
                        HideProgressBar();
                    }
                    // DisableUI queues its own update of btnCheckDocument and the combo with the
                    // same value, so the button state set just above is repeated, not overridden.
                    DisableUI(value);
                    ScrollToTop();
                });
            }
        }

        public override string DesiredLanguageLevel
        {
            get
            {
                // When called from a worker thread, Invoke runs the read on the UI thread and
                // blocks until the text comes back.
                if (desiredLevelComboBox.InvokeRequired)
                {
                    Func<string> func = () => desiredLevelComboBox.Text;
                    return (string)this.Invoke(func);
                }
                return desiredLevelComboBox.Text;
            }
            set
            {
                InvokeMethod(() =>
                {
                    desiredLevelComboBox.SelectedItem = value;
                });
            }
        }

        protected override ProblemOverviewsPanel ProblemOverviewsPanel { get { return problemOverviewsPanel; } }

        /// <summary>
        /// pictureBox2 holds the logo at the top of the panel, so bringing it into view scrolls to
        /// the top.
        /// </summary>
        public void ScrollToTop()
        {
            InvokeMethod(() => ScrollControlIntoView(pictureBox2));
        }

        public override void ClearPanel()
        {
            base.ClearPanel();
            ScrollToTop();
        }

        /// <summary>
        /// Unlike setWarningMessage, this sets the label directly without marshalling, and it
        /// leaves AccessibleDescription unchanged.
        /// </summary>
        public override void ShowWarning(string warning)
        {
            lblWarning.Text = warning;
            pnlWarning.Visible = true;
        }

        public override void SetEvaluationResults(Dictionary<string, int> annotationTypeCounts, Dictionary<string, double> annotationTypeScores, bool markAfterEvaluation, string languageLevel, IDocumentPanelController dpc)
        {
            InvokeMethod(() =>
            {
                log.Info("SetEvaluationResults: updating the problem counts and language level");
                // When marking is requested but no annotation type is checked, all overviews are
                // checked and CheckedAnnotationTypes is replaced with every configured type, so
                // marking has something to act on.
                if (markAfterEvaluation && (problemOverviewsPanel.CountCheckedAnnotationTypes() <= 0))
                {
                    problemOverviewsPanel.SetProblemOverviewsChecked(true, true);
                    CheckedAnnotationTypes = new List<string>(KTConfigController.GetConfiguration().GetAnnotationTypeStrings());
                }
                UpdateProblemCounts(annotationTypeCounts, annotationTypeScores);
                FillLanguageLevel(languageLevel);
                ProblemOverviewVisible = true;
            });
        }

        public override void SetMeetlat(bool hasMeetlat, bool hasMeetlatScore)
        {
            // The Meetlat button is offered only when Meetlat is available and no score exists
            // yet; every other combination removes it.
            if (hasMeetlat && !hasMeetlatScore)
            {
                InvokeMethod(() =>
                {
                    showMeetlatButton();
                });
            }
            else
            {
                InvokeMethod(() =>
                {
                    hideMeetlatButton();
                });
            }
            // The notice sits below the Meetlat button, so it follows the button's coming or going.
            InvokeMethod(() => setAwarenessNoticePanelBounds(_AwarenessNoticePanel));
            ScrollToTop();
        }

        /// <summary>
        /// BeginInvoke queues the enable change on the UI thread and returns at once, so
        /// base.DisableUI may run before it. allowEvaluation keeps the check button and level combo
        /// usable even while disable is true.
        /// </summary>
        public override void DisableUI(bool disable, bool allowEvaluation = false)
        {
            this.BeginInvoke(new Action(() =>
            {
                btnCheckDocument.Enabled = allowEvaluation || !disable;
                desiredLevelComboBox.Enabled = allowEvaluation || !disable;
            }));
            base.DisableUI(disable, allowEvaluation);
        }

        /// <summary>
        /// Does nothing if the button already exists, so repeated calls add only one button.
        /// </summary>
        private void showMeetlatButton()
        {
            if (_MeetlatStartButton == null)
            {
                _MeetlatStartButton = createMeetlatButton();
                Controls.Add(_MeetlatStartButton);
            }
        }

        /// <summary>
        /// Disposing and clearing the field means the next show builds a new button, and the
        /// positioning code sees it as absent.
        /// </summary>
        private void hideMeetlatButton()
        {
            if (_MeetlatStartButton != null)
            {
                Controls.Remove(_MeetlatStartButton);
                _MeetlatStartButton.Dispose();
                _MeetlatStartButton = null;
            }
        }

        private void setMeetlatButtonBounds(Button btn)
        {
            if (btn != null)
            {
                // Sits 20 px below the overviews, and a further button height plus 20 px lower
                // when the e-learning button is present. For example, overviews with Top 200 and
                // Height 300 give 520, or 573 with a 33 px e-learning button. The width runs from
                // the check button's left edge to the combo's right edge.
                int top = problemOverviewsPanel.Top + problemOverviewsPanel.Height + 20;
                if (_ELearningButton != null)
                {
                    top += _ELearningButton.Height + 20;
                }
                btn.SetBounds(btnCheckDocument.Left, top, desiredLevelComboBox.Left + desiredLevelComboBox.Width - btnCheckDocument.Left, 33);
            }
        }

        /// <summary>
        /// Positions the button before it is added to Controls, so it appears in place on the first
        /// layout.
        /// </summary>
        private Button createMeetlatButton()
        {
            Button btn = new Button();
            btn.Text = "Start Meetlat";
            btn.ForeColor = SystemColors.ControlText;
            btn.BackColor = SystemColors.ControlLightLight;
            btn.FlatStyle = FlatStyle.Flat;
            btn.UseVisualStyleBackColor = false;
            btn.Image = Properties.Resources.lve_logo_small;
            btn.ImageAlign = ContentAlignment.MiddleLeft;
            btn.TextAlign = ContentAlignment.MiddleRight;
            btn.Font = new Font("Lato", 8.9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btn.Name = "btnMeetlat";
            btn.AutoSize = false;
            setMeetlatButtonBounds(btn);
            btn.Click += new EventHandler(btnMeetlat_Click);
            return btn;
        }

        private void btnMeetlat_Click(object sender, EventArgs e)
        {
            log.Info("EVENT: Clicked Meetlat button");
            KTEventHandlers.startMeetlatButton_Click();
        }

        /// <summary>
        /// Logs the annotation type being highlighted, or notes that none is available, before the
        /// button is shown or removed.
        /// </summary>
        public override void SetELearning(ELearningParams eLearning)
        {
            log.InfoFormat("SetELearning: {0}", eLearning == null ? "no eLearning available" : string.Format("highlighting {0}", eLearning.AnnotationType));
            if (eLearning != null)
            {
                InvokeMethod(() =>
                {
                    showELearningButton(eLearning);
                });
            }
            else
            {
                InvokeMethod(() =>
                {
                    hideELearningButton();
                });
            }
            // This runs after the show/hide step so the Meetlat button and the notice are
            // positioned against the current button. It runs on every call, including when
            // eLearning is null.
            InvokeMethod(() =>
            {
                setELearningPanel(eLearning);
                setMeetlatButtonBounds(_MeetlatStartButton);
                setAwarenessNoticePanelBounds(_AwarenessNoticePanel);
            });
            ScrollToTop();
        }

        /// <summary>
        /// Passes eLearning on to the overviews, including null when no e-learning is available.
        /// </summary>
        private void setELearningPanel(ELearningParams eLearning)
        {
            if (ProblemOverviewsPanel != null)
            {
                ProblemOverviewsPanel.SetELearning(eLearning);
            }
        }

        private void showELearningButton(ELearningParams eLearning)
        {
            // An existing button is kept as is, so its title, color and target stay those of the
            // first call until hideELearningButton runs.
            if (_ELearningButton == null)
            {
                _ELearningButton = createELearningButton(eLearning.Title, eLearning.color);
                Controls.Add(_ELearningButton);
                _ELearningTarget = eLearning.Url;
            }
        }

        private void hideELearningButton()
        {
            if (_ELearningButton != null)
            {
                Controls.Remove(_ELearningButton);
                _ELearningButton.Dispose();
                _ELearningButton = null;
                _ELearningTarget = string.Empty;
            }
        }

        /// <summary>
        /// Always placed 20 px below the overviews, with the same width as the Meetlat button.
        /// </summary>
        private void setELearningButtonBounds(Button btn)
        {
            if (btn != null)
            {
                btn.SetBounds(btnCheckDocument.Left, problemOverviewsPanel.Top + problemOverviewsPanel.Height + 20, desiredLevelComboBox.Left + desiredLevelComboBox.Width - btnCheckDocument.Left, 33);
            }
        }

        /// <summary>
        /// The title is appended after the fixed prefix only when it is non-empty. The background
        /// uses the color from the e-learning parameters, with white text on top.
        /// </summary>
        private Button createELearningButton(string title, Color color)
        {
            Button btn = new Button();
            btn.Text = "E-learning ";
            if (!string.IsNullOrEmpty(title))
            {
                btn.Text += title;
            }
            btn.ForeColor = Color.White;
            btn.BackColor = color;
            btn.FlatStyle = FlatStyle.Flat;
            btn.UseVisualStyleBackColor = false;
            btn.Image = Properties.Resources.lve_logo_small;
            btn.ImageAlign = ContentAlignment.MiddleLeft;
            btn.TextAlign = ContentAlignment.MiddleRight;
            btn.Font = new Font("Lato", 8.9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btn.Name = "btnELearning";
            btn.AutoSize = false;
            setELearningButtonBounds(btn);
            btn.Click += new EventHandler(btn_Click);
            return btn;
        }

        /// <summary>
        /// Opens whatever target was stored when the button was created.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            KTEventHandlers.eLearningButton_Click(_ELearningTarget);
        }

        /// <summary>
        /// Only the first call creates and adds the panel; later calls leave it in place.
        /// </summary>
        public void ShowAwarenessNotice()
        {
            InvokeMethod(() =>
            {
                if (_AwarenessNoticePanel == null)
                {
                    _AwarenessNoticePanel = createAwarenessNoticePanel();
                    Controls.Add(_AwarenessNoticePanel);
                }
            });
        }

        public void HideAwarenessNotice()
        {
            InvokeMethod(() =>
            {
                if (_AwarenessNoticePanel != null)
                {
                    Controls.Remove(_AwarenessNoticePanel);
                    _AwarenessNoticePanel.Dispose();
                    _AwarenessNoticePanel = null;
                }
            });
        }

        /// <summary>
        /// Takes the lowest present element among the overviews, the e-learning button and the
        /// Meetlat button, then adds 20 px. The Meetlat check runs last, so it wins whenever that
        /// button exists. For example, with the Meetlat button at Top 573 and Height 33, the notice
        /// goes to 626. The width is one pixel less than the overviews', and the height is left to
        /// the panel's autosize.
        /// </summary>
        private void setAwarenessNoticePanelBounds(Panel awarenessNoticePanel)
        {
            if (awarenessNoticePanel != null)
            {
                int Top = ProblemOverviewsPanel.Top + ProblemOverviewsPanel.Height;

                if (_ELearningButton != null)
                    Top = _ELearningButton.Top + _ELearningButton.Height;
                if (_MeetlatStartButton != null)
                    Top = _MeetlatStartButton.Top + _MeetlatStartButton.Height;

                Top += 20;

                awarenessNoticePanel.SetBounds(0, Top, ProblemOverviewsPanel.Width - 1, awarenessNoticePanel.Height);
            }
        }

        /// <summary>
        /// The text box and its panel share the same background color, so the notice reads as one
        /// colored block. The panel grows and shrinks to fit the text box.
        /// </summary>
        private Panel createAwarenessNoticePanel()
        {
            Panel panel_awarenessNotice = new Panel();
            var tb_awarenessNotice = new TextBox();
            tb_awarenessNotice.Multiline = true;
            tb_awarenessNotice.ReadOnly = true;
            tb_awarenessNotice.WordWrap = true;
            tb_awarenessNotice.AutoCompleteMode = AutoCompleteMode.None;
            tb_awarenessNotice.ScrollBars = ScrollBars.None;
            tb_awarenessNotice.BorderStyle = BorderStyle.None;
            tb_awarenessNotice.BackColor = Color.FromArgb(255, 86, 123, 189);
            tb_awarenessNotice.ForeColor = Color.White;
            tb_awarenessNotice.Font = new Font("Lato", 8.9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tb_awarenessNotice.Name = "tbAwarenessNotice";
            tb_awarenessNotice.Text = Properties.Resources.AwarenessWarning;
            tb_awarenessNotice.AccessibleDescription = Properties.Resources.AwarenessWarning;
            tb_awarenessNotice.AutoSize = true;
            // The 10 px reduction plus the 5 px left offset leaves a 5 px margin on each side.
            // The height is that of the text wrapped at this width.
            tb_awarenessNotice.Width = ProblemOverviewsPanel.Width - 10;
            tb_awarenessNotice.Height = config.DPI.GetTextBoxHeight(tb_awarenessNotice.Text, tb_awarenessNotice);
            tb_awarenessNotice.Top += 5;
            tb_awarenessNotice.Left += 5;
            tb_awarenessNotice.Cursor = Cursors.Arrow;

            panel_awarenessNotice.BackColor = Color.FromArgb(255, 86, 123, 189);
            panel_awarenessNotice.CausesValidation = false;
            panel_awarenessNotice.AutoSize = true;
            panel_awarenessNotice.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel_awarenessNotice.Controls.Add(tb_awarenessNotice);
            panel_awarenessNotice.Name = "pnlAwarenessNotice";

            setAwarenessNoticePanelBounds(panel_awarenessNotice);

            return panel_awarenessNotice;
        }


        /// <summary>
        /// The label's color shows how the measured level compares with the desired level chosen in
        /// the combo. The resource value meaning no level is shown in black. The accessible
        /// description adds a fixed prefix to the level for screen readers.
        /// </summary>
        protected override void FillLanguageLevel(string levelString)
        {
            lblDisplayLanguageLevel.Text = levelString;
            lblDisplayLanguageLevel.AccessibleName = levelString;
            lblDisplayLanguageLevel.AccessibleDescription = "Gemeten taalniveau " + levelString;
            if (levelString.Equals(Properties.Resources.NoLanguageLevel))
            {
                lblDisplayLanguageLevel.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                lblDisplayLanguageLevel.ForeColor = config.LanguageLevelParser.GetLevelLabelColor(levelString, desiredLevelComboBox.Text);
            }
            log.InfoFormat("Set measured language level - level: '{0}', color: '{1}'", levelString, lblDisplayLanguageLevel.ForeColor);
        }

        /// <summary>
        /// Refresh repaints the bar at once, so it shows before a long evaluation starts.
        /// </summary>
        private void ShowProgressBar()
        {
            log.Debug("ShowProgressBar");
            ScrollToTop();
            progressBar.Show();
            progressBar.Refresh();
        }

        private void HideProgressBar()
        {
            log.Debug("HideProgressBar");
            ScrollToTop();
            progressBar.Hide();
            progressBar.Refresh();
        }

        /// <summary>
        /// Falls back to the default application name when there is no configuration or it has no
        /// name. A name that matches none of the three known names keeps the logo set in
        /// InitializeComponent.
        /// </summary>
        private void SetPanelLogo()
        {
            var appName = KTConfigController.GetConfiguration()?.ApplicationName;
            if (appName == null)
            {
                appName = Properties.Resources.AppNameLve;
            }

            log.InfoFormat("SetPanelLogo - for application '{0}'", appName);
            if (appName.Equals(Properties.Resources.AppNameKlareTaal))
            {
                pictureBox2.Image = global::BradaRel.Properties.Resources.klare_taal_logo;
            }
            else if (appName.Equals(Properties.Resources.AppNameSonaling))
            {
                pictureBox2.Image = global::BradaRel.Properties.Resources.sonaling_sidebar_logo;
            }  
            else if (appName.Equals(Properties.Resources.AppNameLve))
            {
                pictureBox2.Image = global::BradaRel.Properties.Resources.torberel_logo;
            }
        }

        #region Event Handling

        /// <summary>
        /// Asks for a readability check; the check itself runs in whatever handles OnCheckDocument.
        /// </summary>
        private void btnCheckDocument_Click(object sender, System.EventArgs e)
        {
            log.Info("EVENT: Pressed check document button");
            OnCheckDocument(this, new DocCheckEventArgs(DocCheckEventArgs.CheckTypes.readability));
        }

        private void desiredLevelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            log.InfoFormat("EVENT: Desired language level changed to {0}", desiredLevelComboBox.Text);
            setChangedSelectedLanguageLevel();
        }

        /// <summary>
        /// Marks a change when there was no earlier level or the text differs from it, then stores
        /// the new text. For example, changing from empty to a level gives true, and selecting that
        /// same level again gives false.
        /// </summary>
        private void setChangedSelectedLanguageLevel()
        {
            ChangedSelectedLanguageLevel = string.IsNullOrEmpty(_PreviousSelectedLanguageLevel) || !_PreviousSelectedLanguageLevel.Equals(desiredLevelComboBox.Text);
            _PreviousSelectedLanguageLevel = desiredLevelComboBox.Text;
        }

        /// <summary>
        /// Both the warning panel and its label are wired to this handler, so a click on either
        /// hides the warning.
        /// </summary>
        private void pnlWarning_Click(object sender, EventArgs e)
        {
            log.Info("EVENT: Warning message clicked, going to hide it");
            if (pnlWarning != null)
            {
                pnlWarning.Visible = false;
            }
        }

        #endregion Event Handling

        /// <summary>
        /// Disposes the designer component container when there is one, then lets the base class
        /// dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the designer controls and applies their localized layout and text from the class
        /// resources; layout stays suspended until all are added. The combo offers six localized
        /// levels as a drop-down list, and the progress bar runs as a marquee. The check button
        /// starts with the small icon, which the constructor may change later.
        /// </summary>
        protected override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KTPanel));
            this.btnCheckDocument = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblLanguageLevel = new System.Windows.Forms.Label();
            this.lblDisplayLanguageLevel = new System.Windows.Forms.Label();
            this.desiredLevelLabel = new System.Windows.Forms.Label();
            this.desiredLevelComboBox = new System.Windows.Forms.ComboBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.problemOverviewsPanel = new BradaRel.panels.problemoverviews.ProblemOverviewsPanel();
            this.pnlLangLevel = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlWarning = new System.Windows.Forms.Panel();
            this.lblWarning = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlLangLevel.SuspendLayout();
            this.pnlWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCheckDocument
            // 
            resources.ApplyResources(this.btnCheckDocument, "btnCheckDocument");
            this.btnCheckDocument.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCheckDocument.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnCheckDocument.Image = global::BradaRel.Properties.Resources.icon_evaluate_text_small;
            this.btnCheckDocument.Name = "btnCheckDocument";
            this.btnCheckDocument.UseVisualStyleBackColor = false;
            this.btnCheckDocument.Click += new System.EventHandler(this.btnCheckDocument_Click);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = global::BradaRel.Properties.Resources.torberel_logo;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Tag = "TorbeRel";
            // 
            // lblLanguageLevel
            // 
            resources.ApplyResources(this.lblLanguageLevel, "lblLanguageLevel");
            this.lblLanguageLevel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.lblLanguageLevel.Name = "lblLanguageLevel";
            // 
            // lblDisplayLanguageLevel
            // 
            resources.ApplyResources(this.lblDisplayLanguageLevel, "lblDisplayLanguageLevel");
            this.lblDisplayLanguageLevel.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.lblDisplayLanguageLevel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblDisplayLanguageLevel.Name = "lblDisplayLanguageLevel";
            // 
            // desiredLevelLabel
            // 
            resources.ApplyResources(this.desiredLevelLabel, "desiredLevelLabel");
            this.desiredLevelLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.desiredLevelLabel.Name = "desiredLevelLabel";
            // 
            // desiredLevelComboBox
            // 
            resources.ApplyResources(this.desiredLevelComboBox, "desiredLevelComboBox");
            this.desiredLevelComboBox.AccessibleRole = System.Windows.Forms.AccessibleRole.DropList;
            this.desiredLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.desiredLevelComboBox.FormattingEnabled = true;
            this.desiredLevelComboBox.Items.AddRange(new object[] {
            resources.GetString("desiredLevelComboBox.Items"),
            resources.GetString("desiredLevelComboBox.Items1"),
            resources.GetString("desiredLevelComboBox.Items2"),
            resources.GetString("desiredLevelComboBox.Items3"),
            resources.GetString("desiredLevelComboBox.Items4"),
            resources.GetString("desiredLevelComboBox.Items5")});
            this.desiredLevelComboBox.Name = "desiredLevelComboBox";
            this.desiredLevelComboBox.SelectedIndexChanged += new System.EventHandler(this.desiredLevelComboBox_SelectedIndexChanged);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MarqueeAnimationSpeed = 30;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // problemOverviewsPanel
            // 
            resources.ApplyResources(this.problemOverviewsPanel, "problemOverviewsPanel");
            this.problemOverviewsPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.problemOverviewsPanel.Name = "problemOverviewsPanel";
            this.problemOverviewsPanel.TabStop = true;
            // 
            // pnlLangLevel
            // 
            resources.ApplyResources(this.pnlLangLevel, "pnlLangLevel");
            this.pnlLangLevel.Controls.Add(this.lblLanguageLevel);
            this.pnlLangLevel.Controls.Add(this.lblDisplayLanguageLevel);
            this.pnlLangLevel.Name = "pnlLangLevel";
            // 
            // pnlWarning
            // 
            resources.ApplyResources(this.pnlWarning, "pnlWarning");
            this.pnlWarning.BackColor = System.Drawing.SystemColors.Info;
            this.pnlWarning.CausesValidation = false;
            this.pnlWarning.Controls.Add(this.lblWarning);
            this.pnlWarning.Name = "pnlWarning";
            this.pnlWarning.Click += new System.EventHandler(this.pnlWarning_Click);
            // 
            // lblWarning
            // 
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Click += new System.EventHandler(this.pnlWarning_Click);
            // 
            // KTPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pnlWarning);
            this.Controls.Add(this.pnlLangLevel);
            this.Controls.Add(this.problemOverviewsPanel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.desiredLevelComboBox);
            this.Controls.Add(this.desiredLevelLabel);
            this.Controls.Add(this.btnCheckDocument);
            this.Controls.Add(this.pictureBox2);
            this.Name = "KTPanel";
            this.SizeChanged += new System.EventHandler(this.KTPanel_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnlLangLevel.ResumeLayout(false);
            this.pnlLangLevel.PerformLayout();
            this.pnlWarning.ResumeLayout(false);
            this.pnlWarning.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
